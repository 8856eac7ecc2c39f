using System.Collections.Generic;

/// <summary>Type-name helpers of the readable dialect (GenericTypeArguments, AttributeHelper).</summary>
internal static partial class CodeText
{
    public static int TypeParameterCount(string typeArgumentList)
    {
        return GenericTypeArguments.CountTypeArguments(typeArgumentList);
    }
    /// <summary>The type arguments of a generic type, e.g. "Base&lt;int, T&gt;" gives "int" and "T".</summary>
    public static List<string> GetTypeArguments(string typeText)
    {
        string name, typeArguments;
        GenericTypeArguments.SplitTypeName(typeText.Trim(), out name, out typeArguments);
        if (StringExtensions.StartsWith(typeArguments, '<'))
        {
            return GenericTypeArguments.GetCSharpTypeArguments(typeArguments);
        }
        return GenericTypeArguments.GetVbTypeArguments(typeArguments);
    }
    public static void SplitGenericName(string typeText, out string name, out string typeArguments)
    {
        GenericTypeArguments.SplitTypeName(typeText, out name, out typeArguments);
    }
    /// <summary>The type text without the attribute groups before it, e.g. "[return: X] int" gives "int".</summary>
    public static string RemoveAttributes(string typeText)
    {
        string text = typeText;
        AttributeText.RemoveAttribute(ref text);
        return text.Trim();
    }
    /// <summary>
    /// Takes the converter's own placeholder words out of a line before it is classified: the
    /// temporary "DorbevoTemp..." tokens and the "DorbevoGlobalScope." qualifier that the pre-pass
    /// put in for "global::".
    /// </summary>
    public static void RemoveApplicationSpecificText(ref string line)
    {
        if (line.IndexOf("Dorbevo", System.StringComparison.Ordinal) == -1)
        {
            return;
        }
        line = line.Replace("DorbevoGlobalScope.", "");
        int start;
        while ((start = line.IndexOf("DorbevoTemp", System.StringComparison.Ordinal)) > -1)
        {
            int end = start + "DorbevoTemp".Length;
            while (end < line.Length && CharacterExtensionMethods.IsIdentifierCharacter(line[end]))
            {
                end++;
            }
            line = line.Remove(start, end - start);
        }
    }
    /// <summary>
    /// A keyword written with leading underscores ("__static") is read as the keyword itself, so the
    /// classifier sees the modifier it stands for.
    /// </summary>
    public static void RemoveLeadingUnderscoresFromKeywords(ref string line)
    {
        if (line.IndexOf('_') == -1)
        {
            return;
        }
        string[] keywords = { Keywords.CSPublic, Keywords.CSPrivate, Keywords.CSProtected, Keywords.CSInternal, Keywords.CSStatic, Keywords.CSAbstract, Keywords.CSVirtual, Keywords.CSOverride, Keywords.CSSealed, Keywords.CSExtern, Keywords.CSPartial, Keywords.CSReadOnly, Keywords.CSClass, Keywords.CSStruct, Keywords.CSInterface, Keywords.CSEnum, Keywords.CSEvent, Keywords.CSDelegate };
        foreach (string keyword in keywords)
        {
            int index;
            while ((index = StringFunctions.IndexOfOutsideStrings(line, "_" + keyword, 0, true, true)) > -1)
            {
                int start = index;
                while (start > 0 && line[start - 1] == '_')
                {
                    start--;
                }
                int end = index + 1 + keyword.Length;
                bool wordStart = start == 0 || !CharacterExtensionMethods.IsIdentifierCharacter(line[start - 1]);
                bool wordEnd = end >= line.Length || !CharacterExtensionMethods.IsIdentifierCharacter(line[end]);
                if (!wordStart || !wordEnd)
                {
                    break;
                }
                line = line.Remove(start, index + 1 - start);
            }
        }
    }
}
