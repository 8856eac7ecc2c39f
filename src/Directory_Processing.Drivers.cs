using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The names Directory_Processing.cs (the folder and web-site walkers, FolderConverter's body)
/// gives to the project driver, the assembly sets, the file helpers and the string helpers. Each
/// forwards to the main version's member that does that work. They are nested, so they reach only
/// this class; the ones that share a name with a shared class (StringFunctions, StringSearch) hold
/// every member the walkers use under that name.
/// </summary>
static partial class Directory_Processing
{
    private static partial class IO_Utilities
    {
        public static void ReadTextFromFile(string path, out string contents)
        {
            FileUtilities.ReadFile(path, out contents);
        }
        public static void ReadTextFromFile(string path, out string contents, out Encoding encoding)
        {
            FileUtilities.ReadFile(path, out contents, out encoding);
        }
        public static void WriteTextToFile(string path, string contents, Encoding encoding)
        {
            FileUtilities.WriteFile(path, contents, encoding);
        }
        /// <summary>Copies a file over any read-only copy at the target.</summary>
        public static void CopyWithAttributes(string sourcePath, string targetPath)
        {
            FileUtilities.CopyFile(sourcePath, targetPath);
        }
        /// <summary>The parts in which two paths differ after their common beginning.</summary>
        public static void GetDistinctPathEnds(string path, string otherPath, out string pathEnd, out string otherPathEnd)
        {
            FileUtilities.GetDivergentPaths(path, otherPath, out pathEnd, out otherPathEnd);
        }
    }

    private static partial class StringFunctions
    {
        public static bool EndsWithInsensitive(string text, string ending, bool anywhere, bool matchCase)
        {
            return global::StringFunctions.EndsWithWord(text, ending, anywhere, matchCase);
        }
        public static int IndexOfInsensitive(string text, string find, int start, bool anywhere, bool matchCase)
        {
            return global::StringFunctions.IndexOfWord(text, find, start, anywhere, matchCase);
        }
        public static int IndexOfWholeWordInsensitive(string text, string find, int start, bool anywhere, bool matchCase)
        {
            return global::StringFunctions.IndexOfWord(text, find, start, anywhere, matchCase);
        }
        public static string ReplaceInsensitive(string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
        {
            return global::StringFunctions.ReplaceText(text, find, replacement, all, anywhere, matchCase);
        }
        /// <summary>The quoted value at the start of the text, quotes included.</summary>
        public static string StringBufferBeforeChar(string text)
        {
            return global::StringFunctions.LeadingStringLiteral(text);
        }
        public static string[] StringToLines(string text)
        {
            return global::StringFunctions.SplitLines(text);
        }
    }

    private static partial class StringSearch
    {
        public static bool StartsWithInsensitive(string text, string start)
        {
            return text.StartsWith(start, StringComparison.OrdinalIgnoreCase);
        }
        public static int IndexOfInsensitive(string text, string find)
        {
            return StringExtensions.IndexOfIgnoringCase(text, find);
        }
        public static int IndexOfInsensitive(string text, string find, int start)
        {
            return text.IndexOf(find, start, StringComparison.OrdinalIgnoreCase);
        }
        public static int IndexOfCaseSensitive(string text, string find)
        {
            return StringExtensions.IndexOfExact(text, find);
        }
    }

    /// <summary>Reads the server control type after "&lt;asp:", e.g. "Button" or a qualified name.</summary>
    private static partial class Web_Server_Controls_Conversion
    {
        public static string StringBufferBeforeChar(string text)
        {
            return CharacterExtensionMethods.FirstQualifiedIdentifier(text);
        }
    }

    /// <summary>The assembly sets (_g537): the framework set (g540) and the project's references (_g539).</summary>
    private static partial class Directory_Detection
    {
        /// <summary>The simple name of an assembly given by its full name.</summary>
        public static string GetSourceAssemblyPathSuffix(string assemblyDetails)
        {
            return _g537._g559(assemblyDetails);
        }
        /// <summary>A full assembly name (with version, culture and key), as a GAC reference gives it.</summary>
        public static bool FolderPathExists(string assemblyDetails)
        {
            return _g537._g558(assemblyDetails);
        }

        public static partial class SourceAssemblies
        {
            /// <summary>True when the framework set knows the assembly; name becomes its simple name.</summary>
            public static bool PathExists(ref string name)
            {
                return _g537.ElvaLin_g540._g202(ref name);
            }
        }

        public static partial class References
        {
            /// <summary>Loads the assembly (a file or a full assembly name) into the project's references.</summary>
            public static bool AddReferencePath(string assemblyPathOrName, bool mapTypeNames)
            {
                return _g537._g556(assemblyPathOrName, mapTypeNames);
            }
        }
    }

    /// <summary>The project driver (ProjectConverter).</summary>
    private static partial class ProjectFile_Processing
    {
        public static void AddSingleFilePathName(string referenceName)
        {
            ProjectConverter.AddSystemReference(referenceName);
        }
        public static void ConvertProjectFile(string projectFolder, string projectPath, string targetFolder, string targetProjectPath, bool batchMode, bool alwaysUpdateProject, out int convertedCount, out string resultMessage, bool skipAssemblyDialog, out int startTicks)
        {
            ProjectConverter.ConvertProject(projectFolder, projectPath, targetFolder, targetProjectPath, batchMode, alwaysUpdateProject, out convertedCount, out resultMessage, skipAssemblyDialog, out startTicks);
        }
    }

    /// <summary>The project code passes (_g1911) and the project-file rewrites (ProjectFileCopier).</summary>
    private static partial class FileConversionProcess
    {
        public static void ConvertMainProjectFiles(List<string> filePaths, string targetFolder, out int convertedCount, List<string> relativeFolders, bool batchMode)
        {
            _g1911._g1928(filePaths, targetFolder, out convertedCount, relativeFolders, batchMode);
        }
        /// <summary>A file a project of this run has already converted or copied, or one the user left out in the file picker.</summary>
        public static bool MayBeCodeOrDesignerFileToSkip(string filePath)
        {
            return ProjectConversion.IsConvertedFile(filePath) || FileSelectionForm.IsExcluded(filePath);
        }
        public static void ConvertWebConfig(ref string text)
        {
            ProjectConversion.ProjectFileHelper.ConvertWebConfig(ref text);
        }
    }

    private static partial class Config_Conversion
    {
        public static void ConvertConfig(ref string text)
        {
            ProjectFileCopier.CONFIG(ref text);
        }
        public static void ConvertWebInfo(ref string text, out string url, ref string filePath, string sourceFolder, string targetFolder)
        {
            ProjectFileCopier.WEBINFO(ref text, out url, ref filePath, sourceFolder, targetFolder);
        }
        public static void ConvertSolution(ref string text)
        {
            ProjectFileCopier.ReplaceProjectTypeGuids(ref text);
        }
        public static void ConvertProjItems(ref string text)
        {
            ProjectFileCopier.PROJITEMS(ref text);
        }
        public static void ConvertSharedProject(ref string text)
        {
            ProjectFileCopier.SHPROJ(ref text);
        }
    }

    /// <summary>The engine's final pass, for a converted file on its own.</summary>
    private static partial class CodeCleanup
    {
        public static string FinalizeCode(string code)
        {
            return _g1872.RunFinalPass(code, "", true);
        }
    }

    /// <summary>A namespace a web site's web.config imports into all its pages: a project-level import.</summary>
    private static partial class NamespaceImports
    {
        public static void AddNamespaceReference(string namespaceName)
        {
            ProjectConversion.ProjectImports[namespaceName] = true;
        }
    }

    private static partial class WebServerControls
    {
        public static void AddWebServerControl(string controlId, string pageClass, string controlType)
        {
            WebServerControlRegistry.Add(controlId, pageClass, controlType);
        }
    }
}

/// <summary>
/// The server controls the .aspx pages of a web site declare (id and type per page class), as the
/// folder walker reads them before the pages' code-behind files are converted.
/// </summary>
internal static partial class WebServerControlRegistry
{
    private static readonly Dictionary<string, Dictionary<string, string>> controls = new Dictionary<string, Dictionary<string, string>>(StringComparer.Ordinal);

    public static void Add(string controlId, string pageClass, string controlType)
    {
        Dictionary<string, string> pageControls;
        if (!controls.TryGetValue(pageClass, out pageControls))
        {
            pageControls = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            controls.Add(pageClass, pageControls);
        }
        pageControls[controlId] = controlType;
    }

    /// <summary>The type of a control of the page class, e.g. "System.Web.UI.WebControls.Button".</summary>
    public static bool TryGetControlType(string pageClass, string controlId, out string controlType)
    {
        Dictionary<string, string> pageControls;
        if (controls.TryGetValue(pageClass, out pageControls) && pageControls.TryGetValue(controlId, out controlType))
            return true;
        controlType = "";
        return false;
    }

    public static void Clear()
    {
        controls.Clear();
    }
}
