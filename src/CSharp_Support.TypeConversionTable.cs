using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Linq;

/// <summary>
/// Type-conversion-table members of another version: they use a type conversion table that this
/// version does not have, and nothing in this version calls them. Left out of the build.
/// </summary>
internal static partial class CSharp_Support
{
  public static bool ConvertTypeReference(TypeReferenceInformation TypeReference)
  {
    if (TypeReference.IsCSharp)
    {
      return _CSharpTypeConverter.ConvertTypeReference(TypeReference);
    }

    return _TypeConverter.ConvertTypeReference(TypeReference);
  }

  public static void CreateTypeConversionTableEntries(string FullFilePath, string GenericTypeArgumentList, int CodePage)
  {
    List<TypeReferenceExtendedTypeInformation> FileAllFullAndPartialyQualifiedTypes =
      TypeReferenceExtendedTypeInformations.GetAllTypesInformation<TypeReferenceExtendedTypeInformation>(CStrUTF16.MakeString(FullFilePath, CodePage), null);

    if( FileAllFullAndPartialyQualifiedTypes != null)
    {
      foreach( var FileAllFullAndPartialyQualifiedType in FileAllFullAndPartialyQualifiedTypes)
      {
        string ConvertedTypeName = FileAllFullAndPartialyQualifiedType.ConvertedTypeNamePossiblyFullyQualifiedPortion;

        // The converted type can be taken from the generic type arguments.
        if (FileAllFullAndPartialyQualifiedType.GenericTypeArgumentIndex > -1 && GenericTypeArgumentList.Length > 0)
        {
          // The argument list is split again for each type entry. An index beyond the list keeps
          // the converted name from the file.
          List<string> GenericTypeArguments = GenericTypeArgumentFunction.SplitTypeArguments(GenericTypeArgumentList);

          if (GenericTypeArguments.Count > FileAllFullAndPartialyQualifiedType.GenericTypeArgumentIndex)
          {
            ConvertedTypeName = GenericTypeArguments[FileAllFullAndPartialyQualifiedType.GenericTypeArgumentIndex];
          }
        }

        TypeConversionTable.AddEntry(FileAllFullAndPartialyQualifiedType.OriginalTypeName, FileAllFullAndPartialyQualifiedType.OriginalNamespace,
          FileAllFullAndPartialyQualifiedType.Name, ConvertedTypeName, FileAllFullAndPartialyQualifiedType.ConversionOptions);
      }
    }
  }
}
