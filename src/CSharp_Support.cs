/*
 * Supports code conversion with reflection-based type lookup and text rewrites of source code.
 * Assemblies are loaded into the reflection-only context in two ways: directly by the
 * ResolveAndLoadAssemblyForType overloads, or through the staged
 * CurrentDomain_ReflectionOnlyAssemblyResolve handler that the static constructor registers. Those
 * loads are cached in CacheOfLoadedAssemblies, and every load moves
 * _SystemLibraryLocationFolderPath to the loaded file's folder. Reflected Type objects are turned
 * into name strings by TypeToStringHelperFullAndName and its helpers, with results cached per
 * Type. Separate string passes rewrite code text: nameof calls, interpolated strings to
 * String.Format and back through a marker argument, and LINQ type-argument lists, all sharing
 * static state across calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Linq;

internal static partial class CSharp_Support
{
  #region Constants

  /// <summary>
  /// Matched as a prefix of assembly full names: the static constructor and
  /// ResolveAlreadyLoadedSystemLibraryAssembly both use StartsWith against it, so any name
  /// beginning with these characters counts.
  /// </summary>
  public const string SystemLibrary = "mscorlib";

  public const string EXTRACTING_DOT_NET_FRAMEWORK_TYPE_INFORMATION = "Extracting .NET Framework Type Information...";
  public const string PLEASE_WAIT_FOR_THE_EXTRACTION_TYPE_INFORMATION = "Please wait for the extraction of .NET Framework type information";

  /// <summary>
  /// Key under which LastAssemblyResolutionFolder is stored in the user settings; it is a settings
  /// key, not a folder path itself.
  /// </summary>
  private const string AssemblyResolutionFolderPath = "Last Assembly Resolution Folder";

  /// <summary>
  /// Appended by ConvertInterpolatedStrings as the last String.Format argument.
  /// ConvertStringFormatToInterpolatedStrings turns a call back into an interpolated string only
  /// when its last argument equals this text, so the identifier must reach that pass unchanged.
  /// </summary>
  public const string DorbevoStringInterpolationMarker = "DorbevoStringInterpolationMarker";


  #endregion

  #region Fields/Properties

  /// <summary>
  /// Shared converter used by CanLoadContainingFileData and IsKnownTypeName; ResetTypeConverter
  /// swaps it for a fresh instance, and code that kept the old reference keeps using the old one.
  /// </summary>
  public static TypeConverter _TypeConverter = new TypeConverter();

  public static CSharpTypeConverter _CSharpTypeConverter = new CSharpTypeConverter();

  public static readonly HashSet<string> Copy_COM_MethodNamesToNotConvertToParentheses = new HashSet<string>() { "Clone", "GetObject", "MemberwiseClone" };

  /// <summary>
  /// Folder of the most recently loaded assembly, whatever that assembly is; empty until the first
  /// load, and stage 2 of the resolve handler is skipped while it is empty.
  /// </summary>
  private static string _SystemLibraryLocationFolderPath = "";

  /// <summary>
  /// Set once by the static constructor to the first loaded assembly whose full name starts with
  /// SystemLibrary; stays null if none is found.
  /// </summary>
  private static Assembly SystemLibraryAssembly = null;

  /// <summary>
  /// Subfolders searched in this order under each reference folder by the five-argument
  /// ResolveAndLoadAssemblyForType, which skips either GAC_64 or GAC_32 depending on its bitness
  /// flag.
  /// </summary>
  public static string[] GACRelativeFolderPaths = new string[]
  {
    "GAC_MSIL",
    "GAC_64",
    "GAC_32",
    "GAC"
  };

  /// <summary>
  /// Reflection-only assemblies keyed by full display name: the resolve handler keys by the
  /// policy-applied requested name, the loader overloads by Assembly.FullName. Lookups by simple
  /// name scan the keys for an exact match or a prefix followed by a comma.
  /// </summary>
  private static Dictionary<string, Assembly> CacheOfLoadedAssemblies = new Dictionary<string, Assembly>();

  /// <summary>
  /// Memo for TypeToStringHelperFullAndName keyed by Type object; entries are added once and never
  /// removed, so repeated lookups of the same Type return the first result.
  /// </summary>
  private static Dictionary<Type, ConvertedTypeInformation> CACHE_OF_Type_ConverActions = new Dictionary<Type, ConvertedTypeInformation>();

  /// <summary>
  /// Holds the file path being loaded in stage 3 of the resolve handler and is cleared in a finally
  /// block afterwards; ManuallyAddedAssemblyFileResolution compares the requested name against it
  /// before looking anything up.
  /// </summary>
  private static string LastDefaultAssemblyResolutionInformationLine = "";

  /// <summary>
  /// Names of members declared on System.Object; handed out to callers through
  /// EnglishCOMMethodsNamesThatShouldNotBeMadeIntoMethods.
  /// </summary>
  private static readonly HashSet<string> SystemObjectMethodNames = new HashSet<string>() { "GetType", "GetHashCode", "ToString", "ReferenceEquals", "Equals", "MemberwiseClone" };

  /// <summary>
  /// Full type names tested by IsNonGenericCollectionTypeName; the match is exact, so shortened or
  /// differently qualified names do not match.
  /// </summary>
  private static readonly HashSet<string> NonGenericCollectionTypeNames = new HashSet<string>()
  {
    "System.Xml.XmlAttributeCollection",
    "System.Xml.XmlNodeList",
    "System.Security.Cryptography.Xml.ReferenceList",
    "System.Security.Cryptography.Xml.EncryptionPropertyCollection"
  };

  /// <summary>
  /// Set by DetermineWpfUsage from the current code text and read by IsWpfCode only in snippet
  /// conversions; project conversions use the project reference flag instead.
  /// </summary>
  public static bool FileUsesWpf;

  // Minimum and maximum argument counts of the LINQ extension methods.
  private static readonly List<LinqMethodArgumentCount> LinqMethods = new List<LinqMethodArgumentCount>()
  {
    new LinqMethodArgumentCount("Aggregate", 1, 3),
    new LinqMethodArgumentCount("All", 1, 1),
    new LinqMethodArgumentCount("Any", 0, 1),
    new LinqMethodArgumentCount("AsEnumerable", 0, 0),
    new LinqMethodArgumentCount("Concat", 1, 1),
    new LinqMethodArgumentCount("Contains", 1, 2),
    new LinqMethodArgumentCount("Count", 0, 1),
    new LinqMethodArgumentCount("DefaultIfEmpty", 0, 1),
    new LinqMethodArgumentCount("Distinct", 0, 1),
    new LinqMethodArgumentCount("ElementAt", 1, 1),
    new LinqMethodArgumentCount("ElementAtOrDefault", 1, 1),
    new LinqMethodArgumentCount("Except", 1, 2),
    new LinqMethodArgumentCount("First", 0, 1),
    new LinqMethodArgumentCount("FirstOrDefault", 0, 1),
    new LinqMethodArgumentCount("GroupBy", 1, 4),
    new LinqMethodArgumentCount("GroupJoin", 5, 5),
    new LinqMethodArgumentCount("Intersect", 1, 2),
    new LinqMethodArgumentCount("Join", 4, 5),
    new LinqMethodArgumentCount("Last", 0, 1),
    new LinqMethodArgumentCount("LastOrDefault", 0, 1),
    new LinqMethodArgumentCount("LongCount", 0, 1),
    new LinqMethodArgumentCount("Max", 1, 1),
    new LinqMethodArgumentCount("Min", 1, 1),
    new LinqMethodArgumentCount("OrderBy", 1, 2),
    new LinqMethodArgumentCount("OrderByDescending", 1, 2),
    new LinqMethodArgumentCount("Reverse", 0, 0),
    new LinqMethodArgumentCount("Select", 1, 1),
    new LinqMethodArgumentCount("SelectMany", 1, 2),
    new LinqMethodArgumentCount("SequenceEqual", 1, 2),
    new LinqMethodArgumentCount("Single", 0, 1),
    new LinqMethodArgumentCount("SingleOrDefault", 0, 1),
    new LinqMethodArgumentCount("Skip", 1, 1),
    new LinqMethodArgumentCount("SkipWhile", 1, 1),
    new LinqMethodArgumentCount("Sum", 1, 1),
    new LinqMethodArgumentCount("Take", 1, 1),
    new LinqMethodArgumentCount("TakeWhile", 1, 1),
    new LinqMethodArgumentCount("ThenBy", 1, 2),
    new LinqMethodArgumentCount("ThenByDescending", 1, 2),
    new LinqMethodArgumentCount("ToArray", 0, 0),
    new LinqMethodArgumentCount("ToDictionary", 1, 3),
    new LinqMethodArgumentCount("ToList", 0, 0),
    new LinqMethodArgumentCount("ToLookup", 1, 3),
    new LinqMethodArgumentCount("Union", 1, 2),
    new LinqMethodArgumentCount("Where", 1, 1)
  };

  /// <summary>
  /// Matched by IsAspNetBaseType exactly or as a dotted suffix, so the UI.Control entry also
  /// matches System.Web.UI.Control.
  /// </summary>
  private static readonly List<string> AspNetBaseTypeNames = new List<string>() { "Page", "MasterPage", "DataBoundLiteralControl", "DataSourceControl", "UI.Control", "UI.UserControl" };

  /// <summary>
  /// Persists a folder between runs through DorbevoSettings under the AssemblyResolutionFolderPath
  /// key; returns an empty string when nothing has been stored.
  /// </summary>
  public static string LastAssemblyResolutionFolder
  {
    get
    {
      return DorbevoSettings.GetUserValue(AssemblyResolutionFolderPath, "");
    }
    set
    {
      DorbevoSettings.SetUserValue(AssemblyResolutionFolderPath, value);
    }
  }

  #endregion

  #region Support

  /// <summary>
  /// Runs once, before the first use of any member of the class, so the resolve handlers are in
  /// place before any reflection-only load made here. It also captures the already loaded system
  /// library for ResolveAndLoadAssemblyForType's sibling ResolveAlreadyLoadedSystemLibraryAssembly.
  /// </summary>
  static CSharp_Support()
  {
    // Reflection-only loads do not load their dependencies on their own; this event is raised when
    // a reflection-only assembly needs another one, and the handler's result, or null, decides
    // whether that dependency resolves.
    AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += CurrentDomain_ReflectionOnlyAssemblyResolve;

    if (Environment.OSVersion.Platform == PlatformID.Win32NT) // Windows Runtime metadata exists only on Windows.
      WindowsRuntimeMetadata.ReflectionOnlyNamespaceResolve += WindowsRuntimeMetadata_ReflectionOnlyNamespaceResolve;

    // Takes the first match and stops; SystemLibraryAssembly stays null if no loaded assembly's
    // full name starts with mscorlib.
    foreach (var LoadedReferencedAssembly in AppDomain.CurrentDomain.GetAssemblies())
    {
      if (LoadedReferencedAssembly.FullName.StartsWith(SystemLibrary))
      {
        SystemLibraryAssembly = LoadedReferencedAssembly;
        break;
      }
    }
  }

  /// <summary>
  /// Replaces the shared converter, so later callers start from a new instance instead of whatever
  /// state the previous one held.
  /// </summary>
  public static void ResetTypeConverter()
  {
    _TypeConverter = new TypeConverter();
  }

  /// <summary>
  /// In metadata a C# static class is emitted as both abstract and sealed, so this returns true for
  /// static classes and false for ordinary, abstract-only or sealed-only classes.
  /// </summary>
  public static bool IsReallyAClass(Type TypeObject)
  {
    return TypeObject.IsClass && TypeObject.IsSealed && TypeObject.IsAbstract; // Some hacked notation is required.
  }

  /// <summary>
  /// Decides by name and generic arity rather than Type identity. The type's own name is checked
  /// first, then each base class up to but excluding System.Object, then every interface
  /// GetInterfaces reports. For example, a type deriving from List&lt;int&gt; matches target
  /// System.Collections.Generic.List with arity 1, because TypeNameAndFullName strips the `1 suffix
  /// and the closed base still has one generic argument.
  /// </summary>
  public static bool InheritsFromOrImplements(Type TypeObject, string TypeNameFull, int FormalTypeArgumentCount,
    string TargetTypeNameFull, int TargetFormalTypeArgumentCount)
  {
    if (TypeNameFull == TargetTypeNameFull && FormalTypeArgumentCount == TargetFormalTypeArgumentCount)
    {
      return true;
    }

    // The base walk stops at a type with no base, at System.Object, or when a base name cannot be
    // produced.
    for (Type CurrentType = TypeObject; CurrentType.BaseType != null; CurrentType = CurrentType.BaseType)
    {
      if (CurrentType.BaseType.FullName != null && CurrentType.BaseType.FullName == "System.Object")
      {
        break;
      }

      string BaseTypeName;
      string BaseTypeNameFull;
      TypeNameAndFullName(CurrentType.BaseType, out BaseTypeName, out BaseTypeNameFull);

      // An empty name comes from ReplaceOneNestedTypeQualifierWithDot, which returns empty for a
      // type nested inside a generic type; the base walk gives up there and falls through to the
      // interface check.
      if (BaseTypeNameFull.Length <= 0)
      {
        break;
      }

      // Open and closed generics both count their parameters or arguments here, so List<T> and
      // List<int> both give 1.
      int BaseTypeFormalTypeArgumentCount;
      if (CurrentType.BaseType.IsGenericType)
      {
        BaseTypeFormalTypeArgumentCount = CurrentType.BaseType.GetGenericArguments().Length;
      }
      else
      {
        BaseTypeFormalTypeArgumentCount = 0;
      }

      if (BaseTypeNameFull == TargetTypeNameFull && BaseTypeFormalTypeArgumentCount == TargetFormalTypeArgumentCount)
      {
        return true;
      }
    }

    // GetInterfaces includes interfaces inherited from base types, so a matching interface
    // anywhere in the hierarchy is found here.
    Type[] InterfaceTypes = TypeObject.GetInterfaces();

    if (InterfaceTypes != null)
    {
      foreach (Type InterfaceType in InterfaceTypes)
      {
        string InterfaceName;
        string InterfaceNameFull;
        TypeNameAndFullName(InterfaceType, out InterfaceName, out InterfaceNameFull);

        if (InterfaceNameFull.Length > 0)
        {
          int InterfaceFormalTypeArgumentCount;
          if (InterfaceType.IsGenericType)
          {
            InterfaceFormalTypeArgumentCount = InterfaceType.GetGenericArguments().Length;
          }
          else
          {
            InterfaceFormalTypeArgumentCount = 0;
          }

          if (InterfaceNameFull == TargetTypeNameFull && InterfaceFormalTypeArgumentCount == TargetFormalTypeArgumentCount)
          {
            return true;
          }
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Detects a params parameter from attribute metadata instead of instantiating attributes, which
  /// a reflection-only load does not allow; any exception while reading the metadata yields false.
  /// </summary>
  public static bool IsParamArrayParameter(ParameterInfo InputParameterInfo)
  {
    try
    {
      foreach (CustomAttributeData AttributeData in InputParameterInfo.GetCustomAttributesData())
      {
        if (AttributeData.AttributeType == typeof(ParamArrayAttribute))
        {
          return true;
        }
      }
    }
    catch
    {
    }

    return false;
  }

  /// <summary>
  /// Keeps the text before the last directory separator of the assembly's Location; a Location with
  /// no separator, such as an empty one, leaves the previous folder in place. Example:
  /// C:\ref\Foo.dll gives C:\ref on Windows.
  /// </summary>
  private static void UpdateSystemLibraryAssemblyLocationFolder(Assembly LoadedAssembly)
  {
    string SystemLibraryAssemblyLocation = LoadedAssembly.Location;

    int AssemblyLocationFolderLength = SystemLibraryAssemblyLocation.LastIndexOf(Path.DirectorySeparatorChar);

    if (AssemblyLocationFolderLength > -1)
    {
      _SystemLibraryLocationFolderPath = SystemLibraryAssemblyLocation.Substring(0, AssemblyLocationFolderLength);
    }
  }

  /// <summary>
  /// Answers Windows Runtime namespace requests for reflection-only loads by resolving the
  /// namespace to metadata files and loading the first one; when there are none, or anything
  /// throws, nothing is added and the namespace stays unresolved.
  /// </summary>
  private static void WindowsRuntimeMetadata_ReflectionOnlyNamespaceResolve(object sender, NamespaceResolveEventArgs e)
  {
    try
    {
      string[] ResolvedFilePaths = (string[])WindowsRuntimeMetadata.ResolveNamespace(e.NamespaceName, Enumerable.Empty<string>());
      if (ResolvedFilePaths != null && ResolvedFilePaths.Length > 0)
      {
        var ReflectionOnlyAssembly = Assembly.ReflectionOnlyLoadFrom(ResolvedFilePaths[0]);
        e.ResolvedAssemblies.Add(ReflectionOnlyAssembly);

        if (ReflectionOnlyAssembly != null)
        {
          UpdateSystemLibraryAssemblyLocationFolder(ReflectionOnlyAssembly);
        }
      }
    }
    catch (Exception)
    {
    }

  }

  /// <summary>
  /// Resolves a reflection-only dependency, returning the first assembly found: a cache hit by
  /// policy-applied name, then a load by that name, then a file named after the simple name in the
  /// folder of the last loaded assembly, then a manually added file path, and finally a load of the
  /// same name with its version replaced. Any exception in the outer body ends the search with
  /// null.
  /// </summary>
  private static Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(Object sender, ResolveEventArgs args)
  {
    try
    {
      // Applying binding policy first means the cache key and the stage 1 load use the redirected
      // name, so two requests redirected to the same name share one cache entry.
      string AssemblyName = AppDomain.CurrentDomain.ApplyPolicy(args.Name);

      if (CacheOfLoadedAssemblies.ContainsKey(AssemblyName))
      {
        return CacheOfLoadedAssemblies[AssemblyName];
      }

      // Stage 1:

      // Load the assembly by its name after applying the policy.
      Assembly ReflectionOnlyLoadedAssembly = null;
      // A failed load by name is ignored so that the file-based stages below can still run.
      try
      {
        ReflectionOnlyLoadedAssembly = Assembly.ReflectionOnlyLoad(AssemblyName);
      }
      catch (Exception)
      {
      }

      // Each successful stage records the assembly's folder for stage 2 of later requests and
      // caches it; the ContainsKey check keeps Add from throwing on a key that already exists.
      if (ReflectionOnlyLoadedAssembly != null)
      {
        UpdateSystemLibraryAssemblyLocationFolder(ReflectionOnlyLoadedAssembly);

        if (!CacheOfLoadedAssemblies.ContainsKey(AssemblyName))
        {
          CacheOfLoadedAssemblies.Add(AssemblyName, ReflectionOnlyLoadedAssembly);
        }

        return ReflectionOnlyLoadedAssembly;
      }

      int CommaIndex;

      // Stage 2:

      // Check the folder of the last loaded assembly.

      // Sample Assembly Name: HtmlRenderer, Version=1.5.0.4, Culture=neutral, PublicKeyToken=9622479fea47f04c

      if (_SystemLibraryLocationFolderPath.Length > 0)
      {
        CommaIndex = AssemblyName.IndexOf(','); // , Version=1.5.0.4, Culture=neutral, PublicKeyToken=9622479fea47f04c
        if (CommaIndex > -1)
        {
          string AssemblyFilePath = _SystemLibraryLocationFolderPath + Path.DirectorySeparatorChar + AssemblyName.Substring(0, CommaIndex) + ".dll";

          if (File.Exists(AssemblyFilePath))
          {
            ReflectionOnlyLoadedAssembly = Assembly.ReflectionOnlyLoadFrom(AssemblyFilePath);

            if (ReflectionOnlyLoadedAssembly != null)
            {
              UpdateSystemLibraryAssemblyLocationFolder(ReflectionOnlyLoadedAssembly);

              if (!CacheOfLoadedAssemblies.ContainsKey(AssemblyName))
              {
                CacheOfLoadedAssemblies.Add(AssemblyName, ReflectionOnlyLoadedAssembly);
              }

              return ReflectionOnlyLoadedAssembly;
            }
          }
        }
      }

      // Stage 3:

      // Check manually added assembly file paths.

      string AssemblyResolutionInformation = ManuallyAddedAssemblyFileResolution(args);

      // ManuallyAddedAssemblyFileResolution returns either an existing file path or an empty
      // string.
      if (AssemblyResolutionInformation.Length > 0)
      {
        // Recorded while the load below runs, where ManuallyAddedAssemblyFileResolution compares
        // incoming names against it, and reset by the finally block whether the load succeeds,
        // returns null or throws; a throw then reaches the outer catch.
        LastDefaultAssemblyResolutionInformationLine = AssemblyResolutionInformation;

        try
        {
          ReflectionOnlyLoadedAssembly = Assembly.ReflectionOnlyLoadFrom(AssemblyResolutionInformation);

          if (ReflectionOnlyLoadedAssembly != null)
          {
            UpdateSystemLibraryAssemblyLocationFolder(ReflectionOnlyLoadedAssembly);

            if (!CacheOfLoadedAssemblies.ContainsKey(AssemblyName))
            {
              CacheOfLoadedAssemblies.Add(AssemblyName, ReflectionOnlyLoadedAssembly);
            }

            return ReflectionOnlyLoadedAssembly;
          }
        }
        finally
        {
          LastDefaultAssemblyResolutionInformationLine = "";
        }
      }

      // Stage 4:

      // Check for version differences.

      AssemblyResolutionInformation = VersionDifferenceAssemblyResolution(args);

      // Stage 4 applies only to full display names whose simple name has a configured replacement
      // version.
      if (AssemblyResolutionInformation.Length > 0)
      {
        // While the rewritten name is loading, a nested resolve request whose name equals that
        // text makes VersionDifferenceAssemblyResolution return empty, so stage 4 cannot recurse
        // on its own output; the finally block clears the guard afterwards.
        LastVersionDifferenceAssemblyResolutionInformation = AssemblyResolutionInformation;

        try
        {

          // Policy is applied to the rewritten name too, and that result becomes both the load
          // name and the cache key, so the assembly is cached under the substituted version rather
          // than the requested one.
          AssemblyName = AppDomain.CurrentDomain.ApplyPolicy(AssemblyResolutionInformation);

          ReflectionOnlyLoadedAssembly = Assembly.ReflectionOnlyLoad(AssemblyName);

          if (ReflectionOnlyLoadedAssembly != null)
          {
            UpdateSystemLibraryAssemblyLocationFolder(ReflectionOnlyLoadedAssembly);

            if (!CacheOfLoadedAssemblies.ContainsKey(AssemblyName))
            {
              CacheOfLoadedAssemblies.Add(AssemblyName, ReflectionOnlyLoadedAssembly);
            }

            return ReflectionOnlyLoadedAssembly;
          }
        }
        finally
        {
          LastVersionDifferenceAssemblyResolutionInformation = "";
        }
      }
    }

    catch (Exception)
    {
    }

    // Reached when every stage misses or something throws; returning null tells the runtime the
    // dependency could not be resolved.
    return null;
  }

  private static string ManuallyAddedAssemblyFileResolution(ResolveEventArgs args)
  {
    if (args.Name != LastDefaultAssemblyResolutionInformationLine && ToSystemTypes.ManuallyAddedAssemblyFilePaths.Count > 0)
    {
      string AssemblyNameWithoutVersionCultureTokenInformation;

      int CommaIndex = args.Name.IndexOf(',');
      if (CommaIndex > -1)
      {
        AssemblyNameWithoutVersionCultureTokenInformation = args.Name.Substring(0, CommaIndex).TrimEnd();
      }
      else
      {
        AssemblyNameWithoutVersionCultureTokenInformation = args.Name;
      }

      string AssemblyFilePath;

      if (ToSystemTypes.ManuallyAddedAssemblyFilePaths.TryGetValue(AssemblyNameWithoutVersionCultureTokenInformation, out AssemblyFilePath) &&
        File.Exists(AssemblyFilePath))
      {
        return AssemblyFilePath;
      }
    }

    return "";
  }

  /// <summary>
  /// Guard for stage 4 of the resolve handler: holds the rewritten name while it loads and is empty
  /// otherwise.
  /// </summary>
  private static string LastVersionDifferenceAssemblyResolutionInformation = "";

  private static string VersionDifferenceAssemblyResolution(ResolveEventArgs args)
  {
    if ((args.Name != LastVersionDifferenceAssemblyResolutionInformation) &&
      ToSystemTypes.ManuallyAddedSystemAssemblyNameTypes.Count > 0 &&
      _AssemblyMatches(args.Name))
    {
      int CommaIndex = args.Name.IndexOf(',');
      if (CommaIndex > -1)
      {
        // e.g. HtmlRenderer, Version=1.6.0.4, Culture=neutral, PublicKeyToken=9622479fea47f04c
        string AssemblyNameWithoutVersionCultureTokenInformation = args.Name.Substring(0, CommaIndex).TrimEnd();

        if (ToSystemTypes.ManuallyAddedSystemAssemblyNameTypes.ContainsKey(AssemblyNameWithoutVersionCultureTokenInformation))
        {
          int VersionEqualSignIndex = StringMatching.IndexOf(args.Name, "Version=");
          if (VersionEqualSignIndex > -1)
          {
            // The version text ends at the next comma; a Version part at the very end of the name
            // has no comma after it and yields no substitution.
            int VersionNumberEnd = args.Name.IndexOf(',', VersionEqualSignIndex);

            if (VersionNumberEnd > -1)
            {
              string Version = ToSystemTypes.ManuallyAddedSystemAssemblyNameTypes[AssemblyNameWithoutVersionCultureTokenInformation];
              // Text up to Version= and from the comma onward is kept verbatim, so culture and
              // public key token are unchanged.
              return args.Name.Substring(0, VersionEqualSignIndex) + "Version=" + Version + args.Name.Substring(VersionNumberEnd);
            }
          }
        }
      }
    }

    return ""; // No substitution of assembly found.
  }

  /// <summary>
  /// Returns false as soon as the text contains the &lt;VisualStudioProject marker, leaving the SDK
  /// flag false; for any other text it returns true and reports whether Project Sdk appears
  /// anywhere in it.
  /// </summary>
  public static bool IsVisualBasicOpenProjectFileInformation(string FileText, out bool IsSdkStyleProject)
  {
    IsSdkStyleProject = false;

    if (StringFunction.IndexOf(FileText, @"<VisualStudioProject", 0, true, false) > -1)
    {
      return false;
    }

    IsSdkStyleProject = StringMatching.IndexOf(FileText, "Project Sdk") > -1;
    return true;
  }

  /// <summary>
  /// Treats a name as ignorable when it starts with one of the listed tooling prefixes, starts with
  /// the application's product name with any slash turned into a space, or contains CSharp
  /// anywhere. Both ResolveAndLoadAssemblyForType overloads return null for such names before
  /// touching the cache.
  /// </summary>
  public static bool IgnoredSystemReferencedAssemblyName(string ReferencedAssemblyName)
  {
    return
      ReferencedAssemblyName.StartsWith("Microsoft.VisualStudio") ||
      ReferencedAssemblyName.StartsWith("vshost") ||
      ReferencedAssemblyName.StartsWith("Microsoft.Build") ||
      ReferencedAssemblyName.StartsWith(App.ProductName.Replace('/', ' ')) ||
      ReferencedAssemblyName.Contains("CSharp");
  }

  /// <summary>
  /// Only consults what is already loaded and never loads anything. A name starting with mscorlib
  /// returns the assembly captured by the static constructor even if the name carries another
  /// version; any other name needs an exact cache key, typically a full display name, and otherwise
  /// gives null.
  /// </summary>
  public static Assembly ResolveAlreadyLoadedSystemLibraryAssembly(string PossibleAssemblyName)
  {
    if (PossibleAssemblyName.StartsWith(SystemLibrary))
    {
      // Always return mscorlib, even when passed by parameter.
      return SystemLibraryAssembly;
    }

    if (CacheOfLoadedAssemblies.ContainsKey(PossibleAssemblyName))
    {
      return CacheOfLoadedAssemblies[PossibleAssemblyName];
    }

    return null;
  }

  /// <summary>
  /// Finds an assembly by simple name, first in the cache and then in a folder layout of
  /// &lt;reference folder&gt;/&lt;GAC subfolder&gt;/&lt;name&gt;/&lt;version
  /// folder&gt;/&lt;name&gt;.dll, trying the reference folder and then the alternate one under each
  /// subfolder. The first existing .dll ends the search. Empty or ignored names give null, and
  /// exceptions during the search are swallowed.
  /// </summary>
  public static Assembly ResolveAndLoadAssemblyForType(string PossibleAssemblyName, string ReferenceAssemblyFolderPath,
    string AlternateReferenceAssemblyFolderPath, string AssemblyVersion, bool Use64BitFolderAssemblies)
  {
    if (PossibleAssemblyName.Length == 0)
    {
      return null;
    }

    if (IgnoredSystemReferencedAssemblyName(PossibleAssemblyName))
    {
      return null;
    }

    // A key matches when it equals the simple name or starts with the name plus a comma, so
    // System.Data matches System.Data, Version=... but not System.Data.Linq, Version=....
    foreach (var CacheOfLoadedAssemblyKey in CacheOfLoadedAssemblies.Keys)
    {
      // e.g. "System.Windows.Forms"
      // e.g. "System.Windows.Forms, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"
      if (CacheOfLoadedAssemblyKey == PossibleAssemblyName || CacheOfLoadedAssemblyKey.StartsWith(PossibleAssemblyName + ","))
      {
        return CacheOfLoadedAssemblies[CacheOfLoadedAssemblyKey];
      }
    }

    Assembly LoadedAssembly = null;

    try
    {
      bool LoadAnAssemblyCompletedSuccessfully = false;

      for (int GACFolderIndex = 0; GACFolderIndex < GACRelativeFolderPaths.Length; GACFolderIndex++)
      {
        // With Use64BitFolderAssemblies true the GAC_64 subfolder is passed over, and with it
        // false the GAC_32 subfolder is; GAC_MSIL and GAC are searched in both cases.
        if (Use64BitFolderAssemblies && GACRelativeFolderPaths[GACFolderIndex] == "GAC_64")
        {
          continue;
        }

        if (!Use64BitFolderAssemblies && GACRelativeFolderPaths[GACFolderIndex] == "GAC_32")
        {
          continue;
        }

        List<string> AssemlbyFolderPaths;

        // Equal reference folders are searched once instead of twice.
        if (AlternateReferenceAssemblyFolderPath != ReferenceAssemblyFolderPath)
        {
          AssemlbyFolderPaths = new List<string> { ReferenceAssemblyFolderPath, AlternateReferenceAssemblyFolderPath };
        }
        else
        {
          AssemlbyFolderPaths = new List<string> { ReferenceAssemblyFolderPath };
        }

        foreach (string AssemlbyFolderPath in AssemlbyFolderPaths)
        {
          // An example of GACRelativeFolderPath: "GAC\System.Windows.Forms"
          string GACFolderPath = AssemlbyFolderPath + Path.DirectorySeparatorChar + GACRelativeFolderPaths[GACFolderIndex] +
            Path.DirectorySeparatorChar + PossibleAssemblyName;

          if (Directory.Exists(GACFolderPath))
          {
            string[] FolderPaths = Directory.GetDirectories(GACFolderPath);

            if (FolderPaths != null && FolderPaths.Length >= 1)
            {
              string AssemblyFolderPath = "";

              if (FolderPaths.Length > 1 && AssemblyVersion.Length > 0)
              {
                foreach (var Folderpath in FolderPaths)
                {
                  // Special one-off handling of the Visual Basic compatibility assembly:
                  //   version 4.0.0.0 is matched by the 10.0.0.0 folder.
                  if (PossibleAssemblyName == "Microsoft.VisualBasic.Compatibility")
                  {
                    if (AssemblyVersion == "4.0.0.0" && Folderpath.Contains("10.0.0.0"))
                    {
                      AssemblyFolderPath = Folderpath;
                      break;
                    }
                  }
                  else
                  {
                    if (Folderpath.Contains(AssemblyVersion))
                    {
                      AssemblyFolderPath = Folderpath;
                      break;
                    }
                  }
                }
              }

              // No folder matched the version, so the first one listed is used.
              if (AssemblyFolderPath.Length == 0)
              {
                AssemblyFolderPath = FolderPaths[0];
              }

              // The .dll must sit directly in the chosen version folder and carry the simple name;
              // if it does not, the next reference folder or subfolder is tried.
              string AssemblyFilePath = AssemblyFolderPath + Path.DirectorySeparatorChar + PossibleAssemblyName + ".dll";
              if (File.Exists(AssemblyFilePath))
              {
                LoadedAssembly = Assembly.ReflectionOnlyLoadFrom(AssemblyFilePath);
                if (LoadedAssembly != null)
                {
                  UpdateSystemLibraryAssemblyLocationFolder(LoadedAssembly);

                  if (!CacheOfLoadedAssemblies.ContainsKey(LoadedAssembly.FullName))
                  {
                    CacheOfLoadedAssemblies.Add(LoadedAssembly.FullName, LoadedAssembly);
                  }
                }

                // The search counts as finished once the file exists, even if the load returned
                // null, so no other folder is tried.
                LoadAnAssemblyCompletedSuccessfully = true;
                break;
              }
            }
          }
        }

        if (LoadAnAssemblyCompletedSuccessfully)
        {
          break; // No reason to search other folders.
        }
      }
    }
    catch (Exception)
    {
    }

    return LoadedAssembly;
  }

  /// <summary>
  /// Resolves one string that may be a simple name, a full display name or a file path. The cache
  /// is checked first; then a full display name, with Version, Culture and PublicKeyToken all
  /// present, is loaded by name after binding policy, while a string with a slash or backslash is
  /// loaded from that file if it exists. A bare simple name that is not cached yields null.
  /// </summary>
  public static Assembly ResolveAndLoadAssemblyForType(string PossibleAssemblyPath)
  {
    if (PossibleAssemblyPath.Length == 0)
    {
      return null;
    }

    if (IgnoredSystemReferencedAssemblyName(PossibleAssemblyPath))
    {
      return null;
    }

    // Besides key matches, a cached assembly matches a path by identical Location or by a Location
    // ending in the same file name, so C:\ref\System.Xml.dll returns a cached System.Xml loaded
    // from any folder.
    foreach (var CacheOfLoadedAssemblyKey in CacheOfLoadedAssemblies.Keys)
    {
      // e.g. "System.Windows.Forms"
      // e.g. "System.Windows.Forms, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"
      // e.g. "C:\Program Files (x86)\Reference Assemblies\Microsoft\Framework\.NETFramework\v4.0\System.Windows.Forms.dll"

      if (CacheOfLoadedAssemblyKey == PossibleAssemblyPath ||
        CacheOfLoadedAssemblyKey.StartsWith(PossibleAssemblyPath + ",") ||
        CacheOfLoadedAssemblies[CacheOfLoadedAssemblyKey].Location == PossibleAssemblyPath ||
        CacheOfLoadedAssemblies[CacheOfLoadedAssemblyKey].Location.EndsWith(Path.DirectorySeparatorChar + Path.GetFileName(PossibleAssemblyPath)))
      {
        return CacheOfLoadedAssemblies[CacheOfLoadedAssemblyKey];
      }
    }

    Assembly LoadedAssembly = null;

    try
    {
      // Failures of the load by name are swallowed here, while exceptions from the file load below
      // reach the message in the outer catch.
      if (_AssemblyMatches(PossibleAssemblyPath))
      {
        try
        {
          PossibleAssemblyPath = AppDomain.CurrentDomain.ApplyPolicy(PossibleAssemblyPath);
          LoadedAssembly = Assembly.ReflectionOnlyLoad(PossibleAssemblyPath);
          if (LoadedAssembly != null)
          {
            UpdateSystemLibraryAssemblyLocationFolder(LoadedAssembly);

            if (!CacheOfLoadedAssemblies.ContainsKey(LoadedAssembly.FullName))
            {
              CacheOfLoadedAssemblies.Add(LoadedAssembly.FullName, LoadedAssembly);
            }
          }
        }
        catch
        {
        }
      }
      else
      {
        if (PossibleAssemblyPath.Contains(@"\") || PossibleAssemblyPath.Contains("/"))
        {
          if (File.Exists(PossibleAssemblyPath))
          {
            LoadedAssembly = Assembly.ReflectionOnlyLoadFrom(PossibleAssemblyPath);
            if (LoadedAssembly != null)
            {
              UpdateSystemLibraryAssemblyLocationFolder(LoadedAssembly);

              if (!CacheOfLoadedAssemblies.ContainsKey(LoadedAssembly.FullName))
              {
                CacheOfLoadedAssemblies.Add(LoadedAssembly.FullName, LoadedAssembly);
              }
            }
          }
        }
      }
    }
    catch (Exception ex)
    {
      // The message is suppressed when console options hide message boxes; the method still
      // returns whatever was loaded before the failure.
      if (!ConsoleOptions.HideMsgBoxes)
      {
        AppUI.DisplayToMessageBoxOrConsole("Assembly loading failed for " + PossibleAssemblyPath + " with exception: " + ex.Message);
      }
    }

    return LoadedAssembly;
  }

  /// <summary>
  /// Thin wrapper around the shared _TypeConverter; its result is exactly what
  /// LoadContainingFileData reports.
  /// </summary>
  public static bool CanLoadContainingFileData( string ContainingFilePath, bool ContainingFileIsVisualBasic )
  {
    if (_TypeConverter.LoadContainingFileData(ContainingFilePath, ContainingFileIsVisualBasic))
    {
      return true;
    }

    return false;
  }


  /// <summary>
  /// result only reports whether the file exists: it is true for an existing file even when loading
  /// its data fails. A failed load is recorded as an AssemblyResolutionProblem for
  /// ContainingAssemblyName when a list is supplied, and a missing file adds no problem.
  /// </summary>
  public static void CanLoadContainingFileData(string ContainingFilePath, string ContainingAssemblyName,
    List<AssemblyResolutionProblem> AssemblyResolutionProblems, out bool result, bool ContainingFileIsVisualBasic)
  {
    if (File.Exists( ContainingFilePath ))
    {
      result = true;

      if( !CanLoadContainingFileData( ContainingFilePath, ContainingFileIsVisualBasic ) )
      {
        AssemblyResolutionProblem NewAssemblyResolutionProblem = new AssemblyResolutionProblem( ContainingAssemblyName, "", false );

        if (AssemblyResolutionProblems != null)
        {
          AssemblyResolutionProblems.Add(NewAssemblyResolutionProblem);
        }
      }
    }
    else
    {
      result = false;
    }
  }

  // Sample Strings:
  // HtmlRenderer, Version=1.5.0.4, Culture=neutral, PublicKeyToken=9622479fea47f04c
  // System.Data.OracleClient, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089
  public static bool _AssemblyMatches(string PossibleAssemblyDetails)
  {
    // Tests for a full display name: all three keywords must appear, in any position or order,
    // with case-sensitive matching. A simple name like Foo, or a file path without these words,
    // returns false.
    return
      PossibleAssemblyDetails.Contains("Version") &&
      PossibleAssemblyDetails.Contains("Culture") &&
      PossibleAssemblyDetails.Contains("PublicKeyToken");
  }

  // Sample Strings:
  // HtmlRenderer, Version=1.5.0.4, Culture=neutral, PublicKeyToken=9622479fea47f04c
  // System.Data.OracleClient, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089
  public static string _AssemblyNameFromAssemblyFullName(string PossibleAssemblyDetails)
  {
    int CommaIndex = PossibleAssemblyDetails.IndexOf(',');
    if (CommaIndex > -1)
    {
      return PossibleAssemblyDetails.Substring(0, CommaIndex).TrimEnd();
    }
    return PossibleAssemblyDetails;
  }


  /// <summary>
  /// Reduces a reflection type name to its generic-free form with nested-type '+' turned into '.'.
  /// The text before the backtick is kept: List`1[[System.Int32, ...]] gives List and Outer+Inner
  /// gives Outer.Inner. An empty string comes back for null and for a generic name whose text after
  /// the backtick continues with '+' or '.' before any '[', as with Outer`1+Inner.
  /// </summary>
  public static string ReplaceOneNestedTypeQualifierWithDot(string FullableDotNetTypeName)
  {
    try
    {
      if (FullableDotNetTypeName == null)
      {
        return "";
      }

      int tickIndex = FullableDotNetTypeName.IndexOf('`');

      if (tickIndex > -1)
      {
        int SquareBracketIndex = FullableDotNetTypeName.IndexOf('[', tickIndex);

        if (SquareBracketIndex > -1)
        {
          // The text between the backtick and the first following '[' is normally just the arity
          // digits; a nested type name after it shows up here as '+' or '.'.
          string TypesVariableNumberInformation = FullableDotNetTypeName.Substring(tickIndex + 1, SquareBracketIndex - tickIndex - 1);

          if (TypesVariableNumberInformation.IndexOf('+') > -1 || TypesVariableNumberInformation.IndexOf('.') > -1)
          {
            return "";
          }
        }
        else if (FullableDotNetTypeName.Substring(tickIndex).IndexOf('+') > -1 || FullableDotNetTypeName.Substring(tickIndex).IndexOf('.') > -1)
        {
          return "";
        }

        // Everything from the backtick on, including the argument list, is dropped here.
        return FullableDotNetTypeName.Substring(0, tickIndex).TrimEnd().Replace('+', '.');
      }

      return FullableDotNetTypeName.Replace('+', '.');
    }
    catch
    {
      throw;
    }
  }

  /// <summary>
  /// Turns a reflection full name into a C#-style base name and argument list, recursing into each
  /// type argument. Example: System.Collections.Generic.Dictionary`2[[System.String, mscorlib,
  /// ...],[System.Int32, mscorlib, ...]] gives TypeName System.Collections.Generic.Dictionary,
  /// FormalTypeArgumentNames &lt;System.String, System.Int32&gt; and count 2. TypeName and
  /// FormalTypeArgumentNames stay empty when the bracket never closes, when arguments are left
  /// over, or on cancellation.
  /// </summary>
  private static void SplitFullNameIntoTypeNameAndFormalTypeArgumentNames(string FullTypeName, out string TypeName, out string FormalTypeArgumentNames, out int FormalTypeArgumentCount)
  {
    TypeName = "";
    FormalTypeArgumentNames = "";
    FormalTypeArgumentCount = 0;

    try
    {
      int SquareBracketIndex = FullTypeName.IndexOf('[');

      // Only generic names with an argument list take the parsing path; an array name such as
      // System.Int32[] or an unbound List`1 goes to the else branch, changed only by '+' becoming
      // '.'.
      if (SquareBracketIndex > -1 && FullTypeName.IndexOf('`') > -1)
      {
        // The argument list runs from the first '[' to its matching ']', so array brackets after
        // it are not part of Type2Section.
        int BracketEndIndex = BracketSupport.FindMatchingBracketIndex(FullTypeName, SquareBracketIndex, BracketType.Square);

        if (BracketEndIndex == -1)
        {
          return;
        }

        string Type2Section = FullTypeName.Substring(SquareBracketIndex,
          1 + BracketEndIndex - SquareBracketIndex);

        string Type1Section =
          FullTypeName.Substring(0, SquareBracketIndex).TrimEnd();

        // Strips the outer brackets, leaving the comma-separated arguments, each of which may
        // itself be bracketed and assembly qualified.
        string ReducedType2Section =
          BracketSupport.StringBetween(Type2Section, 0, Type2Section.Length - 1).Trim();

        string[] Type2Elements = StringFunction.Split(ReducedType2Section, ',');
        // Splitting on '+' separates nesting levels, so Outer`1+Inner`1 gives two segments that
        // each take their own share of the type arguments, in order.
        string[] Type1Elements = StringFunction.Split(Type1Section, '+');

        int Type2ElementIndex = 0;

        string ConvertedTypeName = "";
        string NewFormalTypeArgumentNames = "";

        // Arguments are handed out left to right: a segment with arity n consumes the next n
        // elements of Type2Elements. Arguments of outer segments are written into the name, as in
        // Outer<A>.Inner, while those of the last segment go to FormalTypeArgumentNames.
        for (int Type1ElementIndex = 0; Type1ElementIndex < Type1Elements.Length; Type1ElementIndex++)
        {
          string Type1Element = Type1Elements[Type1ElementIndex].Trim();

          if (ConvertedTypeName.Length > 0)
          {
            ConvertedTypeName += ".";
          }

          int GraveAccentIndex = Type1Element.IndexOf('`');

          // e.g., List`1, Dictionary`2.
          if (GraveAccentIndex > -1)
          {
            // The arity is the number after the backtick, e.g. 2 for Dictionary`2; text here that
            // Convert cannot parse throws out of the method.
            int FormalArgumentVariableCount = Convert.ToInt32(Type1Element.Substring(GraveAccentIndex + 1));
            string TypeReferencesString = "<";

            for (int FormalArgumentVariableIndex = 1; FormalArgumentVariableIndex <= FormalArgumentVariableCount; FormalArgumentVariableIndex++)
            {
              Type2ElementIndex += 1;
              if (FormalArgumentVariableIndex > 1)
              {
                TypeReferencesString += ", ";
              }

              string FormalArgument = Type2Elements[Type2ElementIndex - 1].Trim();

              // A formal argument can be an assembly qualified type name:
              //   [System.Int32, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]
              int CommaIndex;
              int OpenSquareBracketIndex;
              // Example: [System.Int32, mscorlib, Version=...] becomes System.Int32. The assembly
              // part is cut only if the first comma comes before any '[', so a generic argument
              // like [List`1[[...]], mscorlib] keeps its own argument list for the recursive call.
              if (FormalArgument.StartsWith("["))
              {
                FormalArgument = FormalArgument.Substring(1, FormalArgument.Length - 2);

                CommaIndex = FormalArgument.IndexOf(',');
                OpenSquareBracketIndex = FormalArgument.IndexOf('[');

                if (CommaIndex > -1)
                {
                  if (OpenSquareBracketIndex == -1 || CommaIndex < OpenSquareBracketIndex)
                  {
                    FormalArgument = FormalArgument.Substring(0, CommaIndex).TrimEnd();
                  }
                }
              }

              if (App.HaveBeenCanceled) { TypeName = ""; FormalTypeArgumentNames = ""; return; }

              string AddedTypeName;
              string AddedFormalTypeArgumentNames;
              int ReturnedFormalTypeArgumentCount;

              // Recursion handles nested generics; only the name and argument text of the inner
              // result are used, not its count.
              SplitFullNameIntoTypeNameAndFormalTypeArgumentNames(FormalArgument,
                out AddedTypeName, out AddedFormalTypeArgumentNames, out ReturnedFormalTypeArgumentCount);
              TypeReferencesString += AddedTypeName + AddedFormalTypeArgumentNames;
            }

            TypeReferencesString += ">";

            ConvertedTypeName += Type1Element.Substring(0, GraveAccentIndex).TrimEnd();

            // Only the last '+' segment, the innermost nested type, reports its arity through
            // FormalTypeArgumentCount.
            if (Type1ElementIndex == Type1Elements.Length - 1)
            {
              NewFormalTypeArgumentNames = TypeReferencesString;
              FormalTypeArgumentCount = FormalArgumentVariableCount; // e.g., 2 in the Dictionary`2 case.
            }
            else
            {
              ConvertedTypeName += TypeReferencesString;
            }
          }
          else
          {
            ConvertedTypeName += Type1Element;
          }
        }

        // Every listed argument must have been consumed; leftover arguments leave TypeName and
        // FormalTypeArgumentNames empty.
        if (Type2ElementIndex != Type2Elements.Length)
        {
          return;
        }

        TypeName = ConvertedTypeName;

        // e.g., <System.String, System.String>
        FormalTypeArgumentNames = NewFormalTypeArgumentNames;
      }
      else
      {
        // Covers non-generic names and generic definitions without arguments;
        // System.Collections.Generic.List`1, for instance, keeps its backtick suffix here.
        TypeName = FullTypeName.Replace('+', '.');
      }
    }
    catch
    {
      throw;
    }
  }

  /// <summary>
  /// True for a class whose direct base type is named MulticastDelegate, or for any class when the
  /// caller passes Delegate as BaseType; structs, enums and interfaces give false because only
  /// classes are examined.
  /// </summary>
  public static bool IsDotNetFramework2EnumType(Type TypeObject, string BaseType)
  {
    if (TypeObject.IsClass)
    {
      BaseTypeNameAndFullName(TypeObject, out var TypeBaseName, out var TypeBaseNameFull);
      return TypeBaseName == "MulticastDelegate" || BaseType == "Delegate";
    }

    return false;
  }

  /// <summary>
  /// For an interface whose name starts with an underscore, produces the name without it and a full
  /// name rebuilt from the namespace part. Example: _Foo with full name N._Foo gives Foo and N.Foo.
  /// A full name without a period gives an empty full name yet still returns true; other types and
  /// names return false with empty outputs.
  /// </summary>
  public static bool CreateInterfaceDotNetFramework4ClassNameBrandName(Type InputType, string ActualTypeReference,
    string ActualTypeReferenceFull, out string NewActualTypeReference, out string NewActualTypeReferenceFull)
  {
    if (InputType.IsInterface && ActualTypeReference.StartsWith("_"))
    {
      NewActualTypeReference = ActualTypeReference.Substring(1); // Strip leading underscore.

      int LastPeriodIndex = ActualTypeReferenceFull.LastIndexOf('.');
      if (LastPeriodIndex > -1)
      {
        NewActualTypeReferenceFull = ActualTypeReferenceFull.Substring(0, LastPeriodIndex) + "." + NewActualTypeReference;
      }
      else
      {
        NewActualTypeReferenceFull = "";
      }

      return true;
    }

    NewActualTypeReference = "";
    NewActualTypeReferenceFull = "";
    return false;
  }

  /// <summary>
  /// Produces three strings for a Type and caches them per Type object: TypeName is the
  /// namespace-qualified name without generic arguments, TypeNameFull receives the formal type
  /// argument text such as &lt;System.String&gt;, and TypeNameFullAndSpecifications receives array
  /// brackets. Example: System.Int32[] gives System.Int32, an empty string, and []. A trailing
  /// by-ref '&amp;' is trimmed.
  /// </summary>
  public static void TypeToStringHelperFullAndName(Type TypeObject, out string TypeName, out string TypeNameFull, out string TypeNameFullAndSpecifications)
  {
    ConvertedTypeInformation CachedTypeInformation;
    if (CACHE_OF_Type_ConverActions.TryGetValue(TypeObject, out CachedTypeInformation))
    {
      TypeName = CachedTypeInformation.TypeName;
      TypeNameFull = CachedTypeInformation.TypeNameFull;
      TypeNameFullAndSpecifications = CachedTypeInformation.TypeNameFullAndSpecifications;
      return;
    }

    TypeNameFull = "";
    TypeNameFullAndSpecifications = "";

    string FullNamespaceTypeName;

    int FormalTypeArgumentCount;

    // Generic types skip the array handling; their text comes entirely from
    // SplitFullNameIntoTypeNameAndFormalTypeArgumentNames, so TypeNameFullAndSpecifications stays
    // empty for them.
    if (TypeObject.IsGenericType)
    {
      // e.g., ICollection`1[System.Xml.XmlAttribute]

      if (TypeObject.FullName != null)
      {
        // FullName can be null for a generic type that involves generic parameters, so ToString
        // supplies the name in that case.
        SplitFullNameIntoTypeNameAndFormalTypeArgumentNames(TypeObject.FullName,
          out FullNamespaceTypeName, out TypeNameFull, out FormalTypeArgumentCount);
      }
      else
      {
        SplitFullNameIntoTypeNameAndFormalTypeArgumentNames(TypeObject.ToString(),
          out FullNamespaceTypeName, out TypeNameFull, out FormalTypeArgumentCount);
      }

      // Strips any backtick remainder the split left, as with an unbound definition, and drops a
      // trailing by-ref '&'.
      TypeName = ReplaceOneNestedTypeQualifierWithDot(FullNamespaceTypeName).TrimEnd('&');
      CACHE_OF_Type_ConverActions.Add(TypeObject, new ConvertedTypeInformation(TypeName, TypeNameFull, TypeNameFullAndSpecifications));
      return;
    }

    FullNamespaceTypeName = TypeObject.ToString().Replace('+', '.').TrimEnd('&');

    // A name ending in ']' may be an array; the matching '[' marks where the bracket suffix would
    // begin.
    if (FullNamespaceTypeName[FullNamespaceTypeName.Length - 1] == ']')
    {
      int OpenSquareBracketIndex = BracketSupport.FindMatchingOpenBracketIndex(FullNamespaceTypeName, FullNamespaceTypeName.Length - 1, BracketType.Square);

      if (OpenSquareBracketIndex > -1)
      {
        bool IsArrayType = true;

        // While the character after the current '[' is whitespace, the scan moves on to the next
        // '[' if another bracket group follows, and otherwise treats the name as non-array. A '['
        // followed directly by ']' or ',' ends the scan at once, and the suffix counts as array
        // brackets. Cancellation here returns without caching.
        int IndexOfBracketBeforeNextFormalTypeArgument = OpenSquareBracketIndex;
        while (CharacterFunction.IsWhiteSpace(FullNamespaceTypeName[IndexOfBracketBeforeNextFormalTypeArgument + 1]))
        {
          if (App.HaveBeenCanceled) { TypeName = ""; return; }
          int ClosingSquareBracketIndex = BracketSupport.FindMatchingBracketIndex(FullNamespaceTypeName, IndexOfBracketBeforeNextFormalTypeArgument, BracketType.Square);

          if (ClosingSquareBracketIndex > -1)
          {
            if (ClosingSquareBracketIndex + 1 < FullNamespaceTypeName.Length && StringFunction.NextNonWhiteSpaceCharacter(FullNamespaceTypeName, ClosingSquareBracketIndex + 1) == '[')
            {
              IndexOfBracketBeforeNextFormalTypeArgument = FullNamespaceTypeName.IndexOf('[', ClosingSquareBracketIndex + 1);
            }
            else
            {
              IsArrayType = false;
              break;
            }
          }
        }

        if (IsArrayType)
        {
          int AssumedOpenSquareBracketIndex = IndexOfBracketBeforeNextFormalTypeArgument;

          // Everything from the chosen '[' to the end, such as [] or [,], is the array
          // specification; the part before it is parsed as the element type.
          TypeNameFullAndSpecifications = FullNamespaceTypeName.Substring(AssumedOpenSquareBracketIndex);

          string TypeNameFullString = FullNamespaceTypeName.Substring(0, AssumedOpenSquareBracketIndex).TrimEnd();

          SplitFullNameIntoTypeNameAndFormalTypeArgumentNames(TypeNameFullString,
            out string SplitTypeName, out TypeNameFull, out FormalTypeArgumentCount);

          TypeName = ReplaceOneNestedTypeQualifierWithDot(SplitTypeName);
        }
        else
        {
          // Not an array, so the whole name goes through the generic split.
          SplitFullNameIntoTypeNameAndFormalTypeArgumentNames(FullNamespaceTypeName,
            out string SplitTypeName, out TypeNameFull, out FormalTypeArgumentCount);

          TypeName = ReplaceOneNestedTypeQualifierWithDot(SplitTypeName);
        }
      }
      else
      {
        TypeName = FullNamespaceTypeName;
      }
    }
    else
    {
      TypeName = FullNamespaceTypeName;
    }

    // Results are cached even when empty, so a later call for the same Type returns the same
    // strings.
    CACHE_OF_Type_ConverActions.Add(TypeObject, new ConvertedTypeInformation(TypeName, TypeNameFull, TypeNameFullAndSpecifications));
  }

  /// <summary>
  /// Tests only the first character: a code above 122 ('z') counts, which covers '{', '|', '}', '~'
  /// and every non-ASCII character; letters, digits and other ASCII punctuation do not, and an
  /// empty name gives false.
  /// </summary>
  public static bool IsNestedTypeCharacter(string TypeName)
  {
    if (TypeName.Length > 0 && Convert.ToInt32(TypeName[0]) > 122) // Threshhold of Letter 'z' in ASCII.
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Removes the text partial followed by a space from Code through StringFunction.Replace; the
  /// last flag passed is true unless the source project language is VB code.
  /// </summary>
  public static void HandleTypesUnderConstruction(ref string Code, string FilePath)
  {
    StringFunction.Replace(ref Code, "partial ", "", false, false, App._SourceProjectLanguage != UserDefinedOption_Language_Choice.VBCode);
  }

  /// <summary>
  /// Renders a parameter's default value as source text. A null raw default gives the
  /// AlreadySpecifiedNothing constant; strings and chars are wrapped in double quotes, so a char
  /// default x comes out as "x"; a DateTime becomes a DateTime.Parse call unless the source
  /// language is Java; other values use their ToString text. Any exception also gives
  /// AlreadySpecifiedNothing.
  /// </summary>
  public static string GetParameterDefaultValueInformation(ParameterInfo InputParameterInfo)
  {
    try
    {
      if (InputParameterInfo.RawDefaultValue == null)
      {
        return TranslationConstant.AlreadySpecifiedNothing;
      }

      string ParameterTypeInformation;

      // The type text is only compared with three non-generic names below, so generic types are
      // simply reduced to their base name here.
      if (InputParameterInfo.ParameterType.IsGenericType)
      {
        // e.g., System.Collections.Generic.List`1[System.Xml.XmlAttribute]
        ParameterTypeInformation = ReplaceOneNestedTypeQualifierWithDot(InputParameterInfo.ParameterType.ToString().Replace('+', '.')).TrimEnd('&');
      }
      else
      {
        ParameterTypeInformation = InputParameterInfo.ParameterType.ToString().Replace('+', '.').TrimEnd('&');
      }

      if (ParameterTypeInformation == "System.String" || ParameterTypeInformation == "System.Char")
      {
        return "\"" + InputParameterInfo.RawDefaultValue.ToString() + "\"";
      }
      else if (InputParameterInfo.RawDefaultValue.ToString() == "System.Reflection.Missing")
      {
        // A raw default whose text is System.Reflection.Missing is rendered as a reference to the
        // Missing.Value field rather than the type name.
        return "System.Reflection.Missing.Value";
      }
      else if (App.SourceLanguage != UserDefinedOption_Language_Choice.JavaCode && ParameterTypeInformation == "System.DateTime")
      {
        return "System.DateTime.Parse(\"" + InputParameterInfo.RawDefaultValue.ToString() + "\")";
      }

      // Example: a bool default of true arrives as True from ToString and leaves as true; a
      // numeric default such as 5 passes through as 5.
      string RawDefaultValue = InputParameterInfo.RawDefaultValue.ToString();

      // Fix-ups for C# keyword case-sensitivity.
      if (RawDefaultValue == "True") RawDefaultValue = "true";
      else if (RawDefaultValue == "False") RawDefaultValue = "false";

      return RawDefaultValue;
    }
    catch 
    {
      return TranslationConstant.AlreadySpecifiedNothing;
    }
  }

  /// <summary>
  /// Lets each problem print itself, and only when loading messages are enabled; any failure,
  /// including a null list, prints one generic line in place of the remaining messages.
  /// </summary>
  public static void DisplayAssemblyResolutionFailureMessagesToConsole(List<AssemblyResolutionProblem> AssemblyResolutionProblems)
  {
    if (AppUI.DisplayLoadingMessageBox)
    {
      try
      {
        foreach (AssemblyResolutionProblem CurrentAssemblyLoadingProblem in AssemblyResolutionProblems)
        {
          CurrentAssemblyLoadingProblem.DisplayAssemblyResolutionFailureMessageToConsole();
        }
      }
      catch
      {
        Console.WriteLine("Error displaying assembly resolution failure messages to console.");
      }
    }
  }

  /// <summary>
  /// Returns the SystemObjectMethodNames set itself rather than a copy, so a change made through
  /// this property is seen by every other reader.
  /// </summary>
  public static HashSet<string> EnglishCOMMethodsNamesThatShouldNotBeMadeIntoMethods => SystemObjectMethodNames;

  /// <summary>
  /// Exact comparison against generic-free names, simple or fully qualified; names written with
  /// type arguments, such as Dictionary&lt;K, V&gt;, return false.
  /// </summary>
  public static bool IsDictionaryType(string TypeName)
  {
    switch (TypeName)
    {
      case "Dictionary":
      case "System.Collections.Generic.Dictionary":
      case "IDictionary":
      case "System.Collections.Generic.IDictionary":
      case "SortedDictionary":
      case "System.Collections.Generic.SortedDictionary":
        return true;

      default:
        return false;
    }
  }


  /// <summary>
  /// Returns the accessor used to inspect a property: the getter if the property is readable, else
  /// the setter. A private or internal getter yields null without falling back to the setter, while
  /// protected accessors are returned. A property with neither accessor gives null.
  /// </summary>
  public static MethodInfo GetPropertyGetterSetter(PropertyInfo InputPropertyInfo)
  {
    if (InputPropertyInfo.CanRead)
    {
      MethodInfo GetterMethodInfo = InputPropertyInfo.GetGetMethod(true);
      if (GetterMethodInfo is null || GetterMethodIsPrivateOrInternal(GetterMethodInfo))
      {
        return null;
      }
      else
      {
        return GetterMethodInfo;
      }
    }
    else if (InputPropertyInfo.CanWrite)
    {
      MethodInfo SetterMethodInfo = InputPropertyInfo.GetSetMethod(true);
      if (SetterMethodInfo is null || GetterMethodIsPrivateOrInternal(SetterMethodInfo))
      {
        return null;
      }
      else
      {
        return SetterMethodInfo;
      }
    }

    return null;
  }

  /// <summary>
  /// Instance and static members of any visibility, plus public and protected static members
  /// inherited from base types through FlattenHierarchy.
  /// </summary>
  public static BindingFlags BindingFlags_Default_SearchInheritanceChain => BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
  /// <summary>
  /// Instance members only; FlattenHierarchy affects only static members, and inherited instance
  /// members are returned without it.
  /// </summary>
  public static BindingFlags BindingFlags_InstanceDeclCannotShareName => BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
  /// <summary>
  /// Static members only, of any visibility; without FlattenHierarchy, static members of base types
  /// are not included.
  /// </summary>
  public static BindingFlags BindingFlags_InstanceDeclOrParameterCanShareName => BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

  public static BindingFlags BindingFlags_ListHelpMethodsRetrieval => BindingFlags.Public | BindingFlags.NonPublic;

  /// <summary>
  /// Counts internal nested types as private too; protected and protected internal nested types
  /// return false.
  /// </summary>
  public static bool IsNestedPrivate(Type TypeObject)
  {
    return TypeObject.IsNestedPrivate || TypeObject.IsNestedAssembly;
  }

  /// <summary>
  /// Used for setters as well as getters; internal counts as private, while protected and protected
  /// internal accessors do not.
  /// </summary>
  public static bool GetterMethodIsPrivateOrInternal(MethodInfo MethodInfoObject)
  {
    return MethodInfoObject.IsPrivate || MethodInfoObject.IsAssembly;
  }

  public static bool FieldIsPrivateOrInternal(FieldInfo FieldInfoObject)
  {
    return FieldInfoObject.IsPrivate || FieldInfoObject.IsAssembly;
  }

  /// <summary>
  /// Reads the text inside the curly braces found from StartIndex, takes the first comma-separated
  /// part as StringFunction.Split divides it, and lets TypeNameParser split that into name, type
  /// arguments and array specification. Empty brace content leaves all three outputs empty.
  /// </summary>
  public static void NormalizeTypeName(string Code, int StartIndex, out string TypeName, out string FormalTypeArgumentNames, out string ArraySpecification)
  {
    TypeName = "";
    FormalTypeArgumentNames = "";
    ArraySpecification = "";

    string SpecifiedType = BracketSupport.StringBetween(Code, StartIndex, BracketType.Curly).Trim();

    if (SpecifiedType.Length > 0)
    {
      string[] ReducedDecompiledConstructorCallParameters = StringFunction.Split(SpecifiedType, ',');

      TypeNameParser.SplitTypeName(ReducedDecompiledConstructorCallParameters[0].Trim(), true, out TypeName, out FormalTypeArgumentNames, out ArraySpecification);
    }
  }

  /// <summary>
  /// Generic names lose their backtick suffix, so List`1 gives List. When FullName is null, as for
  /// generic parameters, the full name is built from Namespace and the short name, or is the short
  /// name alone when there is no namespace.
  /// </summary>
  public static void TypeNameAndFullName(Type TypeObject, out string TypeName, out string TypeNameFull)
  {
    if (TypeObject.IsGenericType)
    {
      TypeName = ReplaceOneNestedTypeQualifierWithDot(TypeObject.Name);
    }
    else
    {
      TypeName = TypeObject.Name;
    }

    if (TypeObject.FullName == null)
    {
      if (TypeObject.Namespace != null && TypeObject.Namespace.Length > 0)
      {
        TypeNameFull = TypeObject.Namespace + "." + TypeName;
        return;
      }

      TypeNameFull = TypeName;
      return;
    }

    // Nested generic types come back empty here, since '+' has already become '.' and
    // ReplaceOneNestedTypeQualifierWithDot rejects a '.' after the backtick.
    if (TypeObject.IsGenericType)
    {
      TypeNameFull = ReplaceOneNestedTypeQualifierWithDot(TypeObject.FullName.Replace('+', '.'));
      return;
    }

    TypeNameFull = TypeObject.FullName.Replace('+', '.');
  }

  /// <summary>
  /// Types without a base, such as System.Object and interfaces, give empty strings.
  /// </summary>
  public static void BaseTypeNameAndFullName(Type TypeObject, out string BaseTypeName, out string BaseTypeNameFull)
  {
    if (TypeObject.BaseType != null)
    {
      TypeNameAndFullName(TypeObject.BaseType, out BaseTypeName, out BaseTypeNameFull);
      return;
    }

    BaseTypeName = "";
    BaseTypeNameFull = "";
  }

  public static bool IsNonGenericCollectionTypeName(string TypeNameFull)
  {
    return NonGenericCollectionTypeNames.Contains(TypeNameFull);
  }

  public static bool IsWindowsFormsFormOrControl(string TypeNameFull)
  {
    return TypeNameFull == "System.Windows.Forms.Form" || TypeNameFull == "System.Windows.Forms.Control";
  }

  /// <summary>
  /// Matches by interface name, so any generic interface named IEnumerable`1 counts whatever its
  /// namespace. Only implemented interfaces are inspected, so passing IEnumerable&lt;T&gt; itself
  /// returns false.
  /// </summary>
  public static bool ImplementsGenericIEnumerable(Type TypeObject)
  {
    foreach (Type InterfaceType in TypeObject.GetInterfaces())
    {
      if (InterfaceType.IsGenericType && InterfaceType.Name == "IEnumerable`1")
      {
        return true;
      }
    }

    return false;
  }

  public static bool ImplementsGenericIQueryable(Type TypeObject)
  {
    foreach (Type InterfaceType in TypeObject.GetInterfaces())
    {
      if (InterfaceType.IsGenericType && InterfaceType.Name == "IQueryable`1")
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Checks the intrinsic types first, then the C# converter, then the shared _TypeConverter,
  /// stopping at the first that recognizes the name.
  /// </summary>
  public static bool IsKnownTypeName(string TypeName)
  {
    if (IntrinsicTypes.IsKnownTypeName(TypeName))
    {
      return true;
    }

    if (_CSharpTypeConverter.IsKnownTypeName(TypeName))
    {
      return true;
    }

    if (_TypeConverter.IsKnownTypeName(TypeName))
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// A parameter marked out but not in is reported as out with IsByRef false even though its type
  /// is by-ref; a ref parameter, or one marked both in and out, reports IsByRef from its type.
  /// Example: out int x gives IsOut true and IsByRef false; ref int x gives false and true.
  /// </summary>
  public static void GetParameterPassingMode(ParameterInfo InputParameterInfo, out bool IsByRef, out bool IsOut)
  {
    if (InputParameterInfo.IsOut && !InputParameterInfo.IsIn)
    {
      IsOut = true;
      IsByRef = false;
      return;
    }

    IsOut = false;
    IsByRef = InputParameterInfo.ParameterType.IsByRef;
  }

  /// <summary>
  /// Rewrites each nameof call with exactly one argument. When the target supports it, only the
  /// keyword is recased to NameOf; otherwise the whole call becomes a string literal of the last
  /// name part, so nameof(order.Customer.Name) becomes "Name". Nothing changes when the code has no
  /// '(' or when a user-defined name nameof exists.
  /// </summary>
  public static void ConvertNameOf(ref string Code)
  {
    if (Code.IndexOf('(') == -1)
    {
      return;
    }

    int NameOfIndex = -1;
    // The search restarts one character past the last match, so a call already recased at the same
    // position is not found again.
    while ((NameOfIndex = StringFunction.IndexOfIdentifier(Code, "nameof(", NameOfIndex + 1, false, true)) > -1)
    {
      if (App.HaveBeenCanceled)
      {
        return;
      }

      int OpenParenthesisIndex = Code.IndexOf('(', NameOfIndex);
      int CloseParenthesisIndex = BracketSupport.FindMatchingBracketIndex(Code, OpenParenthesisIndex, BracketType.Round);

      if (CloseParenthesisIndex > -1)
      {
        string NameOfArgument = BracketSupport.StringBetween(Code, OpenParenthesisIndex, CloseParenthesisIndex).Trim();

        // Calls with more than one comma-separated argument, or an empty one, are left as they
        // are.
        if (NameOfArgument.Length > 0 && StringFunction.Split(NameOfArgument, ',').Length == 1 && !UserDefinedNames.Contains("nameof"))
        {
          if (TargetFramework.SupportsNameOf)
          {
            StringFunction.ReplaceAt(ref Code, NameOfIndex, "nameof".Length, "NameOf");
          }
          else
          {
            // LastQualifiedNamePart supplies the text after the last qualifier; an empty result
            // leaves the call in place.
            string MemberName = IdentifierFunction.LastQualifiedNamePart(NameOfArgument);
            if (MemberName.Length > 0)
            {
              StringFunction.ReplaceAt(ref Code, NameOfIndex, 1 + CloseParenthesisIndex - NameOfIndex, "\"" + MemberName + "\"");
            }
          }
        }
      }
    }
  }

  // Converts interpolated strings to String.Format calls which end with the interpolation marker argument.
  public static void ConvertInterpolatedStrings(ref string Code)
  {
    // Each pass handles the leftmost remaining $" occurrence from the search position;
    // interpolated strings nested inside holes move into the argument list and are found by later
    // passes.
    int DollarSignIndex = -1;
    while ((DollarSignIndex = StringFunction.IndexOf(Code, "$\"", DollarSignIndex + 1, false, true)) > -1)
    {
      if (App.HaveBeenCanceled)
      {
        return;
      }

      int OpeningQuoteIndex = DollarSignIndex + 1;
      // An unterminated string stops the whole conversion, leaving any later strings untouched.
      int ClosingQuoteIndex = FindInterpolatedStringClosingQuoteIndex(Code, OpeningQuoteIndex);
      if (ClosingQuoteIndex == -1)
      {
        return;
      }

      // Holes are numbered from zero in order of appearance, which is also the order their
      // expressions are added to Arguments.
      int ArgumentNumber = -1;
      List<string> Arguments = new List<string>();
      int OpeningBraceIndex = DollarSignIndex;

      // The closing quote is located again on every pass because each replacement below changes
      // the string's length.
      while ((OpeningBraceIndex = Code.IndexOf('{', OpeningBraceIndex + 1)) > -1 &&
        OpeningBraceIndex < FindInterpolatedStringClosingQuoteIndex(Code, OpeningQuoteIndex))
      {
        if (App.HaveBeenCanceled)
        {
          return;
        }

        // A doubled brace is a literal brace; stepping past both keeps it as it is, and
        // String.Format reads it the same way.
        if (Code[OpeningBraceIndex + 1] == '{')
        {
          OpeningBraceIndex++;
        }
        else
        {
          int ClosingBraceIndex = FindInterpolationHoleClosingBraceIndex(Code, OpeningBraceIndex);
          if (ClosingBraceIndex == -1)
          {
            return;
          }

          ArgumentNumber++;

          string Hole = BracketSupport.StringBetween(Code, OpeningBraceIndex, ClosingBraceIndex).Trim();
          string Expression;
          string Placeholder;

          // A comma takes priority over a colon, so {value,10:N2} splits into the expression value
          // and the suffix ,10:N2, giving {0,10:N2} for the first hole; {price:C} gives {0:C}.
          string[] CommaParts = StringFunction.Split(Hole, ',');
          if (CommaParts.Length == 1)
          {
            string[] ColonParts = StringFunction.Split(Hole, ':');
            if (ColonParts.Length == 1)
            {
              Expression = Hole;
              Placeholder = ArgumentNumber.ToString();
            }
            else
            {
              Expression = ColonParts[0].Trim();
              Placeholder = ArgumentNumber.ToString() + Hole.Substring(Expression.Length).TrimStart();
            }
          }
          else
          {
            Expression = CommaParts[0].Trim();
            Placeholder = ArgumentNumber.ToString() + Hole.Substring(Expression.Length).TrimStart();
          }

          // Only the hole's contents change; the braces stay, so the literal becomes a composite
          // format string.
          StringFunction.ReplaceAt(ref Code, OpeningBraceIndex + 1, ClosingBraceIndex - OpeningBraceIndex - 1, Placeholder);
          // Moves the search to the new closing brace so the next hole is looked for after this
          // placeholder.
          OpeningBraceIndex = FindInterpolationHoleClosingBraceIndex(Code, OpeningBraceIndex);
          Arguments.Add(Expression);
        }
      }

      string ArgumentList = "";
      foreach (string Argument in Arguments)
      {
        ArgumentList = ArgumentList + ", " + Argument;
      }
      // With holes x and y the list becomes , x, y, DorbevoStringInterpolationMarker, inserted
      // right after the closing quote together with the closing parenthesis.
      ArgumentList += ", " + DorbevoStringInterpolationMarker;

      // Found again because the hole rewrites shifted the closing quote.
      ClosingQuoteIndex = FindInterpolatedStringClosingQuoteIndex(Code, OpeningQuoteIndex);
      Code = Code.Insert(ClosingQuoteIndex + 1, ArgumentList + ")");

      // Inserts happen from right to left: first the argument list after the closing quote, then
      // "Format(" before the opening quote, then the '$' is removed. This order keeps
      // DollarSignIndex and OpeningQuoteIndex valid between steps. For example, $"a{x}b" becomes
      // String.Format("a{0}b", x, DorbevoStringInterpolationMarker).
      if (App._SourceProjectLanguage == UserDefinedOption_Language_Choice.CSharpCode)
      {
        Code = Code.Insert(OpeningQuoteIndex, "string.Format(");
      }
      else
      {
        Code = Code.Insert(OpeningQuoteIndex, "String.Format(");
      }

      Code = Code.Remove(DollarSignIndex, 1);
    }
  }

  /// <summary>
  /// Scans from the opening quote for the first double quote that lies outside every hole and is
  /// not reported escaped by StringFunction.IsEscapedCharacter. A hole is skipped up to its first
  /// '}' not followed by another '}', so quotes inside expressions are ignored. Returns -1 if no
  /// closing quote is found.
  /// </summary>
  private static int FindInterpolatedStringClosingQuoteIndex(string Code, int OpeningQuoteIndex)
  {
    int CharacterIndex = OpeningQuoteIndex;
    while ((CharacterIndex = Code.IndexOfAny(new char[] { '"', '{' }, CharacterIndex + 1)) > -1)
    {
      if (Code[CharacterIndex] == '{')
      {
        // The first brace of a doubled pair is passed over here, and the scan resumes at the
        // second brace.
        if (CharacterIndex + 1 < Code.Length && Code[CharacterIndex + 1] == '{')
        {
          continue;
        }

        // Skip the interpolation hole.
        while ((CharacterIndex = Code.IndexOf('}', CharacterIndex + 1)) > -1)
        {
          if (CharacterIndex + 1 >= Code.Length || Code[CharacterIndex + 1] != '}')
          {
            break;
          }
        }
      }
      else if (!StringFunction.IsEscapedCharacter(Code, CharacterIndex))
      {
        return CharacterIndex;
      }
    }

    return -1;
  }

  /// <summary>
  /// Returns the first '}' after the opening brace that is not followed by another '}'; an inner
  /// '{' is first skipped past its own first closing brace that is not doubled. Returns -1 if none
  /// is found.
  /// </summary>
  private static int FindInterpolationHoleClosingBraceIndex(string Code, int OpeningBraceIndex)
  {
    int CharacterIndex = OpeningBraceIndex;
    while ((CharacterIndex = Code.IndexOfAny(new char[] { '{', '}' }, CharacterIndex + 1)) > -1)
    {
      if (Code[CharacterIndex] == '{')
      {
        if (CharacterIndex + 1 < Code.Length && Code[CharacterIndex + 1] == '{')
        {
          continue;
        }

        // Skip the nested braces.
        while ((CharacterIndex = Code.IndexOf('}', CharacterIndex + 1)) > -1)
        {
          if (CharacterIndex + 1 >= Code.Length || Code[CharacterIndex + 1] != '}')
          {
            break;
          }
        }
      }
      else if (CharacterIndex + 1 >= Code.Length || Code[CharacterIndex + 1] != '}')
      {
        return CharacterIndex;
      }
    }

    return -1;
  }

  // Converts String.Format calls ending with the interpolation marker argument back to interpolated strings.
  public static void ConvertStringFormatToInterpolatedStrings(ref string Code)
  {
    // Undoes ConvertInterpolatedStrings: each String.Format call whose last argument is
    // DorbevoStringInterpolationMarker becomes an interpolated string, with each numbered
    // placeholder replaced by its argument expression. Example: String.Format("{0:C} due", total,
    // DorbevoStringInterpolationMarker) becomes $"{total:C} due". Calls without the marker are
    // left alone.
    string StringFormatMethod = "String.Format";
    int StringFormatIndex = -1;
    while ((StringFormatIndex = StringMatching.IndexOf(Code, StringFormatMethod + "(", StringFormatIndex + 1)) > -1)
    {
      if (App.HaveBeenCanceled)
      {
        return;
      }

      // A match preceded by a period, as in System.String.Format, is skipped.
      if (StringFormatIndex <= 0 || Code[StringFormatIndex - 1] != '.')
      {
        int OpenParenthesisIndex = Code.IndexOf('(', StringFormatIndex);
        int CloseParenthesisIndex = BracketSupport.FindMatchingBracketIndex(Code, OpenParenthesisIndex, BracketType.Round);
        if (CloseParenthesisIndex == -1)
        {
          return;
        }

        string ArgumentList = BracketSupport.StringBetween(Code, OpenParenthesisIndex, CloseParenthesisIndex).Trim();
        string[] Arguments = StringFunction.Split(ArgumentList, ',');

        // Only calls that carry the marker as the last of at least two arguments are rewritten.
        if (Arguments.Length > 1 && Arguments[Arguments.Length - 1].Trim() == DorbevoStringInterpolationMarker)
        {
          string FormatString = Arguments[0].Trim();
          int OpeningBraceIndex = -1;
          while ((OpeningBraceIndex = FormatString.IndexOf('{', OpeningBraceIndex + 1)) > -1)
          {
            if (App.HaveBeenCanceled)
            {
              return;
            }

            // Doubled braces are literal and are stepped over.
            if (FormatString[OpeningBraceIndex + 1] == '{')
            {
              OpeningBraceIndex++;
            }
            else
            {
              // The placeholder ends at the first '}' after its opening brace; a missing one ends
              // placeholder processing for this call, which is still rewritten.
              int ClosingBraceIndex = FormatString.IndexOf('}', OpeningBraceIndex + 1);
              if (ClosingBraceIndex == -1)
              {
                break;
              }

              int FormatSpecificationIndex;
              string ArgumentNumberText;
              string Placeholder = BracketSupport.StringBetween(FormatString, OpeningBraceIndex, ClosingBraceIndex).Trim();

              // Same priority as the forward conversion: a comma, else a colon, marks the start of
              // the alignment or format suffix that is kept after the expression.
              string[] CommaParts = StringFunction.Split(Placeholder, ',');
              if (CommaParts.Length == 1)
              {
                string[] ColonParts = StringFunction.Split(Placeholder, ':');
                ArgumentNumberText = ColonParts[0].Trim();
                if (ColonParts.Length > 1)
                {
                  FormatSpecificationIndex = Placeholder.IndexOf(':');
                }
                else
                {
                  FormatSpecificationIndex = -1;
                }
              }
              else
              {
                ArgumentNumberText = CommaParts[0].Trim();
                FormatSpecificationIndex = Placeholder.IndexOf(',');
              }

              try
              {
                // Placeholder n maps to Arguments[n + 1], since Arguments[0] is the format string.
                // A number beyond the argument list leaves the placeholder unchanged, and any
                // exception here ends processing of this call's placeholders through the catch.
                int ArgumentNumber = NumberFunction.ToInteger(ArgumentNumberText);
                if (Arguments.Length > ArgumentNumber + 1)
                {
                  string Expression = Arguments[ArgumentNumber + 1].Trim();
                  string Hole;
                  if (FormatSpecificationIndex > -1)
                  {
                    Hole = Expression + Placeholder.Substring(FormatSpecificationIndex);
                  }
                  else
                  {
                    Hole = Expression;
                  }

                  StringFunction.ReplaceAt(ref FormatString, OpeningBraceIndex + 1, ClosingBraceIndex - OpeningBraceIndex - 1, Hole);
                  // Skipping past the inserted expression keeps braces inside it from being read
                  // as placeholders.
                  OpeningBraceIndex += Hole.Length;
                }
              }
              catch
              {
                break;
              }
            }
          }

          // The whole call, from String.Format to its closing parenthesis, becomes $ followed by
          // the rewritten format string; the other arguments and the marker disappear with it.
          StringFunction.ReplaceAt(ref Code, StringFormatIndex, 1 + CloseParenthesisIndex - StringFormatIndex, "$" + FormatString);
        }
      }
    }
  }

  /// <summary>
  /// Snippet conversions decide from FileUsesWpf, so DetermineWpfUsage must have run on the snippet
  /// first; otherwise the project's WPF reference flag decides.
  /// </summary>
  public static bool IsWpfCode
  {
    get
    {
      if (ConversionMode.IsSnippetConversion)
      {
        return FileUsesWpf;
      }

      return ToSystemTypes.ProjectReferencesWpf;
    }
  }

  /// <summary>
  /// Requires IsWpfCode, so the same names give false in code not using WPF; only the listed short
  /// and qualified forms match.
  /// </summary>
  public static bool IsWpfWindowBaseType(string TypeName)
  {
    return TypeName.Length > 0 && IsWpfCode &&
      (TypeName == "Window" || TypeName == "System.Windows.Window" ||
      TypeName == "Control" || TypeName == "System.Windows.Controls.Control" ||
      TypeName == "ContentControl" || TypeName == "System.Windows.Controls.ContentControl");
  }

  /// <summary>
  /// Sets FileUsesWpf for the current code; the Contains test lets the namespace scan be skipped
  /// when System. never appears.
  /// </summary>
  public static void DetermineWpfUsage(string Code)
  {
    bool ContainsSystemQualifier = Code.Contains("System.");
    FileUsesWpf = ContainsWpfNamespace(Code, ContainsSystemQualifier);
  }

  /// <summary>
  /// True as soon as one System.Windows identifier is not the start of System.Windows.Forms, so
  /// System.Windows.Controls or System.Windows alone counts, while code mentioning only
  /// System.Windows.Forms gives false.
  /// </summary>
  private static bool ContainsWpfNamespace(string Code, bool ContainsSystemQualifier)
  {
    if (ContainsSystemQualifier)
    {
      int NamespaceIndex = -1;
      while ((NamespaceIndex = StringFunction.IndexOfIdentifier(Code, "System.Windows", NamespaceIndex + 1, false, true)) > -1)
      {
        if (!StringMatching.StartsWith(Code.Substring(NamespaceIndex), "System.Windows.Forms"))
        {
          return true;
        }
      }
    }

    return false;
  }

  // Removes the type arguments of LINQ method calls when the argument count fits the method.
  public static void RemoveLinqMethodTypeArguments(ref string Code)
  {
    // Works on VB-style calls written as .Name(Of T)(arguments). For each method in LinqMethods,
    // the (Of ...) list is removed when the written argument count lies within the method's range,
    // so .Select(Of Order, Int32)(Function(o) o.Id) becomes .Select(Function(o) o.Id), while
    // .Take(Of Order)(1, 2) keeps its type list. Code without '(' or '.' is left untouched.
    if (Code.IndexOf('(') == -1 || Code.IndexOf('.') == -1)
    {
      return;
    }

    foreach (LinqMethodArgumentCount LinqMethod in LinqMethods)
    {
      // Normalizes a space before (Of so the dotted search below finds the call.
      StringFunction.ReplaceAll(ref Code, LinqMethod.Name + " (Of ", LinqMethod.Name + "(Of ", true, false, true);

      int MethodIndex = -1;
      // The receiver is not counted: only arguments inside the parentheses that follow the type
      // list are compared with the range.
      while ((MethodIndex = StringFunction.IndexOf(Code, "." + LinqMethod.Name + "(Of ", MethodIndex + 1, false, true)) > -1)
      {
        if (App.HaveBeenCanceled)
        {
          return;
        }

        int TypeArgumentsOpenIndex = Code.IndexOf('(', MethodIndex);
        int TypeArgumentsCloseIndex = BracketSupport.FindMatchingBracketIndex(Code, TypeArgumentsOpenIndex, BracketType.Round);
        if (TypeArgumentsCloseIndex == -1)
        {
          return;
        }

        // A type list not followed by an argument list is left unchanged.
        if (TypeArgumentsCloseIndex < Code.Length - 1 && StringFunction.NextNonWhiteSpaceCharacter(Code, TypeArgumentsCloseIndex + 1) == '(')
        {
          int ArgumentsOpenIndex = Code.IndexOf('(', TypeArgumentsCloseIndex + 1);
          int ArgumentsCloseIndex = BracketSupport.FindMatchingBracketIndex(Code, ArgumentsOpenIndex, BracketType.Round);
          if (ArgumentsCloseIndex == -1)
          {
            return;
          }

          string MethodArguments = BracketSupport.StringBetween(Code, ArgumentsOpenIndex, BracketType.Round).Trim();
          // Empty parentheses qualify only methods whose minimum is zero, so .ToList(Of Order)()
          // becomes .ToList().
          if (MethodArguments.Length == 0)
          {
            if (LinqMethod.MinimumArgumentCount == 0)
            {
              Code = Code.Remove(TypeArgumentsOpenIndex, 1 + TypeArgumentsCloseIndex - TypeArgumentsOpenIndex);
            }
          }
          else
          {
            int ArgumentCount = StringFunction.Split(MethodArguments, ',').Length;
            if (ArgumentCount >= LinqMethod.MinimumArgumentCount && ArgumentCount <= LinqMethod.MaximumArgumentCount)
            {
              Code = Code.Remove(TypeArgumentsOpenIndex, 1 + TypeArgumentsCloseIndex - TypeArgumentsOpenIndex);
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Matches names where a page-type extension is followed by another extension, such as
  /// Default.aspx.cs or Site.master.vb; the markup files Default.aspx and Site.master themselves
  /// give false, as does an empty path.
  /// </summary>
  public static bool IsAspNetCodeBehindFile(string FilePath)
  {
    if (FilePath.Length == 0)
    {
      return false;
    }

    if (StringFunction.IndexOf(FilePath, ".aspx.", 0, false, false) > -1 ||
      StringFunction.IndexOf(FilePath, ".asax.", 0, false, false) > -1 ||
      StringFunction.IndexOf(FilePath, ".ashx.", 0, false, false) > -1 ||
      StringFunction.IndexOf(FilePath, ".asmx.", 0, false, false) > -1 ||
      StringFunction.IndexOf(FilePath, ".ascx.", 0, false, false) > -1 ||
      StringFunction.IndexOf(FilePath, ".master.", 0, false, false) > -1)
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Matches a listed base name exactly, as the last dotted part (System.Web.UI.Page ends with
  /// .Page), or wherever TypeNameComparison.IsTypeNameAt reports it at the start of the name; empty
  /// names give false.
  /// </summary>
  public static bool IsAspNetBaseType(string TypeName)
  {
    if (TypeName.Length == 0)
    {
      return false;
    }

    foreach (string BaseTypeName in AspNetBaseTypeNames)
    {
      if (TypeName == BaseTypeName || StringFunction.EndsWith(TypeName, "." + BaseTypeName, false, true))
      {
        return true;
      }

      if (TypeNameComparison.IsTypeNameAt(TypeName, 0, false, BaseTypeName, false))
      {
        return true;
      }
    }

    return false;
  }

  #endregion

  /// <summary>
  /// Allowed argument range for one LINQ method as written in a call, excluding the receiver;
  /// RemoveLinqMethodTypeArguments removes type arguments only when the count falls inside this
  /// range.
  /// </summary>
  private class LinqMethodArgumentCount
  {
    public string Name;
    public int MinimumArgumentCount;
    public int MaximumArgumentCount;

    public LinqMethodArgumentCount(string Name, int MinimumArgumentCount, int MaximumArgumentCount)
    {
      this.Name = Name;
      this.MinimumArgumentCount = MinimumArgumentCount;
      this.MaximumArgumentCount = MaximumArgumentCount;
    }
  }

}
