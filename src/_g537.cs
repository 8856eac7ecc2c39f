using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// The main version's reflection and assembly helper (g537). Its body is the readable
/// CSharp_Support; each numbered member forwards to the member its number stands for there. The
/// two assembly sets are CSharp_Support's two converters: _g539 is the project's own references
/// (SourceFileSet), g540 the framework assemblies (_g198). The framework folder (g550) and the
/// loading of framework assemblies by name are kept here: on Windows the .NET Framework 4 folder
/// and its GAC, under Mono the runtime's own folder and its GAC.
/// </summary>
internal static partial class _g537
{
    public static SourceFileSet _g539
    {
        get { return CSharp_Support._TypeConverter; }
    }

    public static _g198 Copyright_LorriVik_g540
    {
        get { return CSharp_Support._CSharpTypeConverter; }
    }

    public static _g198 ElvaLin_g540
    {
        get { return Copyright_LorriVik_g540; }
    }

    public static bool _g547(Type type)
    {
        return CSharp_Support.IsReallyAClass(type);
    }

    public static bool _g548(Type type, string fullName, int genericCount, string targetFullName, int targetGenericCount)
    {
        return CSharp_Support.InheritsFromOrImplements(type, fullName, genericCount, targetFullName, targetGenericCount);
    }

    public static bool _g549(ParameterInfo parameter)
    {
        return CSharp_Support.IsParamArrayParameter(parameter);
    }

    /// <summary>
    /// The folder of the framework assemblies ("" when there is none): on Windows the .NET
    /// Framework 4 folder, under Mono the folder of the running runtime's class libraries.
    /// </summary>
    public static string ElvaLin_g550
    {
        get
        {
            if (frameworkFolder == null)
            {
                frameworkFolder = FindFrameworkFolder();
            }
            return frameworkFolder;
        }
    }
    private static string frameworkFolder;

    public static bool _g551(string projectText, out bool isSdkStyleProject)
    {
        return CSharp_Support.IsVisualBasicOpenProjectFileInformation(projectText, out isSdkStyleProject);
    }

    public static bool _g552(string referenceName)
    {
        return CSharp_Support.IgnoredSystemReferencedAssemblyName(referenceName);
    }

    public static Assembly Copyright_LorriVik_g555(string assemblyPath)
    {
        return CSharp_Support.ResolveAndLoadAssemblyForType(assemblyPath);
    }

    public static bool _g556(string assemblyPath, bool mapTypeNames)
    {
        return CSharp_Support.CanLoadContainingFileData(assemblyPath, mapTypeNames);
    }

    public static void _g557(string assemblyPath, string assemblyName, List<_g1077> problems, out bool exists, bool mapTypeNames)
    {
        CSharp_Support.CanLoadContainingFileData(assemblyPath, assemblyName, problems, out exists, mapTypeNames);
    }

    public static bool _g558(string assemblyDetails)
    {
        return CSharp_Support._AssemblyMatches(assemblyDetails);
    }

    public static string _g559(string assemblyDetails)
    {
        return CSharp_Support._AssemblyNameFromAssemblyFullName(assemblyDetails);
    }

    public static string Copyright_LorriVik_g560(string typeName)
    {
        return CSharp_Support.ReplaceOneNestedTypeQualifierWithDot(typeName);
    }

    public static bool _g561(Type type, string baseType)
    {
        return CSharp_Support.IsDotNetFramework2EnumType(type, baseType);
    }

    public static bool _g562(Type type, string typeName, string fullName, out string newTypeName, out string newFullName)
    {
        return CSharp_Support.CreateInterfaceDotNetFramework4ClassNameBrandName(type, typeName, fullName, out newTypeName, out newFullName);
    }

    public static void _g563(Type type, out string typeName, out string typeArguments, out string arraySuffix)
    {
        CSharp_Support.TypeToStringHelperFullAndName(type, out typeName, out typeArguments, out arraySuffix);
    }

    public static bool _g564(string name)
    {
        return CSharp_Support.IsNestedTypeCharacter(name);
    }

    public static string _g567(ParameterInfo parameter)
    {
        return CSharp_Support.GetParameterDefaultValueInformation(parameter);
    }

    public static void _g568(List<_g1077> problems)
    {
        CSharp_Support.DisplayAssemblyResolutionFailureMessagesToConsole(problems);
    }

    public static HashSet<string> _g569
    {
        get { return CSharp_Support.EnglishCOMMethodsNamesThatShouldNotBeMadeIntoMethods; }
    }

    public static MethodInfo _g571(PropertyInfo property)
    {
        return CSharp_Support.GetPropertyGetterSetter(property);
    }

    public static BindingFlags _g572
    {
        get { return CSharp_Support.BindingFlags_Default_SearchInheritanceChain; }
    }

    public static BindingFlags _g573
    {
        get { return CSharp_Support.BindingFlags_InstanceDeclCannotShareName; }
    }

    public static BindingFlags _g574
    {
        get { return CSharp_Support.BindingFlags_InstanceDeclOrParameterCanShareName; }
    }

    public static bool _g577(MethodInfo method)
    {
        return CSharp_Support.GetterMethodIsPrivateOrInternal(method);
    }

    public static bool _g578(FieldInfo field)
    {
        return CSharp_Support.FieldIsPrivateOrInternal(field);
    }

    public static void Copyright_LorriVik_g580(Type type, out string typeName, out string fullName)
    {
        CSharp_Support.TypeNameAndFullName(type, out typeName, out fullName);
    }

    public static bool _g582(string fullName)
    {
        return CSharp_Support.IsNonGenericCollectionTypeName(fullName);
    }

    public static void Copyright_LorriVik_g585(ParameterInfo parameter, out bool isByRef, out bool isOut)
    {
        CSharp_Support.GetParameterPassingMode(parameter, out isByRef, out isOut);
    }

    public static void _g588(ref string line)
    {
        CSharp_Support.ConvertInterpolatedStrings(ref line);
    }

    public static void Copyright_LorriVik_g590(ref string line)
    {
        CSharp_Support.ConvertStringFormatToInterpolatedStrings(ref line);
    }

    /// <summary>Starts a snippet conversion: WPF use is read from the snippet itself.</summary>
    public static void _g594(string code)
    {
        ConversionMode.IsSnippetConversion = true;
        CSharp_Support.DetermineWpfUsage(code);
    }

    public static void _g598(ref string line)
    {
        CSharp_Support.RemoveLinqMethodTypeArguments(ref line);
    }

    public static bool Copyright_LorriVik_g170(Type type)
    {
        return CSharp_Support.ImplementsGenericIEnumerable(type);
    }

    /// <summary>
    /// True when the loader belongs to one of the two sets of the current conversion; the
    /// extension catalogue (_g152) also holds loaders of earlier conversions.
    /// </summary>
    public static bool _g179(_g1733 loader)
    {
        return _g539.Contains(loader) || Copyright_LorriVik_g540.Contains(loader);
    }

    /// <summary>True when one of the two sets knows the delegate type.</summary>
    public static bool IsLibraryDelegate(string fullName, int genericCount)
    {
        return Copyright_LorriVik_g540.IsDelegate(fullName, genericCount) || _g539.IsDelegate(fullName, genericCount);
    }

    /// <summary>The indexers of the type from the framework set, else the project references; null for none.</summary>
    public static List<_g519> LibraryIndexers(string fullName, int genericCount)
    {
        return Copyright_LorriVik_g540.Indexers(fullName, genericCount) ?? _g539.Indexers(fullName, genericCount);
    }

    #region Framework assemblies

    private static bool IsWindows
    {
        get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
    }

    private static bool IsMono
    {
        get { return Type.GetType("Mono.Runtime") != null; }
    }

    private static string FindFrameworkFolder()
    {
        try
        {
            string runtimeFolder = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory().TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (IsWindows && !IsMono)
            {
                // The running runtime of .NET Framework 4.x is the v4.0.30319 folder itself.
                string windowsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                string framework4 = Path.Combine(windowsFolder, "Microsoft.NET", "Framework", "v4.0.30319");
                if (Directory.Exists(framework4))
                {
                    return framework4;
                }
            }
            if (Directory.Exists(runtimeFolder))
            {
                return runtimeFolder;
            }
        }
        catch (Exception)
        {
        }
        return "";
    }

    /// <summary>The GAC folders to search: the Windows .NET 4 GAC, or Mono's gac beside its runtime folder.</summary>
    private static List<string> GacFolders()
    {
        List<string> folders = new List<string>();
        try
        {
            if (IsWindows && !IsMono)
            {
                string windowsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                string assemblyFolder = Path.Combine(windowsFolder, "Microsoft.NET", "assembly");
                foreach (string gac in CSharp_Support.GACRelativeFolderPaths)
                {
                    if (gac == "GAC_64" && !Environment.Is64BitProcess || gac == "GAC_32" && Environment.Is64BitProcess)
                    {
                        continue;
                    }
                    string folder = Path.Combine(assemblyFolder, gac);
                    if (Directory.Exists(folder))
                    {
                        folders.Add(folder);
                    }
                }
            }
            else if (ElvaLin_g550.Length > 0)
            {
                // Mono keeps its GAC in lib/mono/gac, next to lib/mono/4.5.
                string monoLibFolder = Path.GetDirectoryName(ElvaLin_g550);
                if (monoLibFolder != null)
                {
                    string folder = Path.Combine(monoLibFolder, "gac");
                    if (Directory.Exists(folder))
                    {
                        folders.Add(folder);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return folders;
    }

    /// <summary>
    /// The file of the framework assembly with this simple name: in the framework folder, else in
    /// the GAC (the newest version folder). "" when it is not there.
    /// </summary>
    public static string FindFrameworkAssembly(string name)
    {
        if (name == null || name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
        {
            return "";
        }
        if (ElvaLin_g550.Length > 0)
        {
            string path = Path.Combine(ElvaLin_g550, name + ".dll");
            if (File.Exists(path))
            {
                return path;
            }
        }
        foreach (string gac in GacFolders())
        {
            string assemblyFolder = Path.Combine(gac, name);
            if (!Directory.Exists(assemblyFolder))
            {
                continue;
            }
            string[] versionFolders = Directory.GetDirectories(assemblyFolder);
            Array.Sort(versionFolders, StringComparer.OrdinalIgnoreCase);
            for (int i = versionFolders.Length - 1; i >= 0; i--)
            {
                string path = Path.Combine(versionFolders[i], name + ".dll");
                if (File.Exists(path))
                {
                    return path;
                }
            }
        }
        return "";
    }

    /// <summary>
    /// Loads the framework assembly of this simple name for reading its types; the core library
    /// is the one the program itself runs on. Null when it cannot be found or loaded.
    /// </summary>
    public static Assembly LoadFrameworkAssembly(string name)
    {
        if (name == _g198.CoreLibrary)
        {
            return typeof(object).Assembly;
        }
        string path = FindFrameworkAssembly(name);
        if (path.Length == 0)
        {
            return null;
        }
        return CSharp_Support.ResolveAndLoadAssemblyForType(path);
    }

    #endregion
}
