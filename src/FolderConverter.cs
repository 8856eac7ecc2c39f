global using ElvaLin_g670 = WebProjectSupport;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The folder walkers of a folder run (Conversion.ConvertFolder), in the order the driver calls
/// them. Their bodies are the readable Directory_Processing (twin of the other version's _g1049):
/// 1 CountFiles: creates the target folders and counts the code lines of the source files;
/// 2 ConvertFiles: converts each .sln, .projitems, .shproj and C# project of the tree (a project
/// through ProjectConverter.ConvertProject);
/// 3 ScanFolder / ContainsProjectFile: the references of a web site (bin\*.dll, web.config);
/// 4 ProcessFolder: converts each App_Code folder through the project code passes;
/// 5 CreateProjectFiles: converts the code-behind files of the .aspx pages and the .config and
/// .webinfo files, and copies the other files no project has handled;
/// 6 WriteReportFile: the run's report, when the options name a report file.
/// </summary>
internal static partial class FolderConverter
{
    public static void CountFiles(string sourceFolder, string targetFolder, string sourceRoot, string targetRoot, ref int lineCount)
    {
        Directory_Processing.CreateDirectoriesAndCountStatements(sourceFolder, targetFolder, sourceRoot, targetRoot, ref lineCount);
    }

    /// <summary>skipAssemblyDialogs: projects do not ask for unresolved assemblies (silent runs).</summary>
    public static void ConvertFiles(string sourceFolder, string targetFolder, string sourceRoot, string targetRoot, ref int convertedCount, bool skipAssemblyDialogs)
    {
        Directory_Processing.ConvertSolutionAndProjectFiles(sourceFolder, targetFolder, sourceRoot, targetRoot, ref convertedCount, skipAssemblyDialogs);
    }

    /// <summary>Loads the assemblies of the folder's bin folder into the project references.</summary>
    public static void ScanFolder(string folder)
    {
        Directory_Processing.AddBinAssemblyReferences(folder);
    }

    /// <summary>
    /// True for a web site (the folder holds a web.config); its namespaces and assemblies are
    /// registered on the way.
    /// </summary>
    public static bool ContainsProjectFile(string folder)
    {
        return Directory_Processing.IsWebSite(folder);
    }

    public static void ProcessFolder(string sourceFolder, string targetFolder, string sourceRoot, string targetRoot, ref int convertedCount, ref bool isPartOfWebSite, List<string> codeFiles, List<string> relativeFolders)
    {
        Directory_Processing.ConvertWebSiteCodeFiles(sourceFolder, targetFolder, sourceRoot, targetRoot, ref convertedCount, ref isPartOfWebSite, codeFiles, relativeFolders);
    }

    public static void CreateProjectFiles(string sourceFolder, string targetFolder, string sourceRoot, string targetRoot)
    {
        Directory_Processing.ConvertOtherFiles(sourceFolder, targetFolder, sourceRoot, targetRoot);
    }

    /// <summary>
    /// Writes the report of the run into the target folder, under the file name the options give
    /// (ConversionOptions.ReportFileName): the totals and the files the run converted or copied.
    /// </summary>
    public static void WriteReportFile(string targetFolder)
    {
        string fileName = ConversionOptions.ReportFileName.Trim();
        if (fileName.Length == 0)
            return;
        StringBuilder report = new StringBuilder();
        report.Append(App.ProductName + " conversion report" + StringFunctions.NewLine);
        report.Append("Source folder: " + ConversionPaths.SourceFolder + StringFunctions.NewLine);
        report.Append("Target folder: " + targetFolder + StringFunctions.NewLine);
        report.Append("Date: " + DateTime.Now.ToString("s") + StringFunctions.NewLine);
        report.Append(ConversionStatistics.Summary + StringFunctions.NewLine);
        report.Append(StringFunctions.NewLine + "Files converted or copied:" + StringFunctions.NewLine);
        foreach (string file in _g1911._g1912)
            report.Append(file + StringFunctions.NewLine);
        string path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(targetFolder, fileName);
        try
        {
            FileUtilities.WriteFile(path, report.ToString(), Encoding.UTF8);
        }
        catch (Exception ex)
        {
            AppUI.DisplayToMessageBoxOrConsole("The report file " + path + " could not be written: " + ex.Message);
        }
    }
}

/// <summary>The folder run's reference model (the assembly sets of _g537) and its options.</summary>
internal static partial class CodeModel
{
    /// <summary>
    /// The references of the folder's own code start empty: the project references set (_g539)
    /// and the system references that the last converted project left.
    /// </summary>
    public static void Reset()
    {
        _g537._g539._g158();
        ProjectConverter.ClearSystemReferences();
        IsWebSite = false;
    }

    /// <summary>The folder being converted is a web site (it has a web.config).</summary>
    public static bool IsWebSite { get; private set; }

    public static partial class Project
    {
        /// <summary>
        /// A web site: ASP.NET support is turned on (WebProjectSupport.Enable), and the framework
        /// assemblies its code refers to, with those its web.config names, are loaded.
        /// </summary>
        public static void AddProjectReferences()
        {
            WebProjectSupport.Enable();
            foreach (string assemblyName in WebProjectSupport.WebAssemblies)
            {
                string name = assemblyName;
                if (_g537.ElvaLin_g540._g202(ref name))
                    ProjectConverter.AddSystemReference(name);
            }
            _g537.ElvaLin_g540._g206(false);
        }
    }

    public static partial class Options
    {
        /// <summary>
        /// The project flags for the folder's own code: no project file holds its options, so they
        /// start from their defaults (ProjectConverter.Reset); isWebSite is kept for the run.
        /// </summary>
        public static void Initialize(bool isWebSite)
        {
            ProjectConverter.Reset();
            IsWebSite = isWebSite;
            if (!isWebSite)
                WebProjectSupport.IsWebProject = false;
        }
    }
}

/// <summary>
/// ASP.NET support of a project or folder (the main version's g670): a project folder that holds a
/// web.config or .aspx pages is a web project (_g674). Its web.config namespaces and assemblies are
/// registered, and the namespaces ASP.NET imports into every page become project-level imports of
/// the converted project.
/// </summary>
internal static partial class WebProjectSupport
{
    /// <summary>The namespaces ASP.NET imports into every page.</summary>
    public static readonly string[] PageNamespaces = new string[]
    {
        "System", "System.Collections", "System.Collections.Specialized", "System.Configuration", "System.IO", "System.Text",
        "System.Text.RegularExpressions", "System.Web", "System.Web.Caching", "System.Web.Security", "System.Web.SessionState",
        "System.Web.UI", "System.Web.UI.HtmlControls", "System.Web.UI.WebControls"
    };

    /// <summary>The framework assemblies ASP.NET compiles every page against.</summary>
    public static readonly string[] WebAssemblies = new string[]
    {
        "System", "System.Configuration", "System.Data", "System.Drawing", "System.Web", "System.Web.Services", "System.Xml"
    };

    /// <summary>The project or folder being converted is a web project.</summary>
    public static bool IsWebProject { get; set; }

    public static void Enable()
    {
        IsWebProject = true;
        foreach (string namespaceName in PageNamespaces)
            ProjectConversion.ProjectImports[namespaceName] = true;
    }

    /// <summary>Checks the project folder and turns ASP.NET support on for a web project.</summary>
    public static void _g674(string projectFolder)
    {
        IsWebProject = false;
        if (!Directory.Exists(projectFolder))
            return;
        bool isWebProject = Directory_Processing.IsWebSite(projectFolder);
        if (!isWebProject)
        {
            try
            {
                isWebProject = Directory.GetFiles(projectFolder, "*.aspx", SearchOption.AllDirectories).Length > 0;
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        if (isWebProject)
            Enable();
    }
}

/// <summary>The folder run's steps of the project driver.</summary>
static partial class ProjectConverter
{
    /// <summary>
    /// Before the projects of a folder are converted: the run's list of handled files starts
    /// empty (the walkers skip the files a project has converted or copied), and so does the list
    /// of the web pages' server controls.
    /// </summary>
    public static void PrepareFolder(string folder)
    {
        _g1911.ClearConvertedFiles();
        WebServerControlRegistry.Clear();
        ConversionPaths.SourceRootFolder = folder;
    }

    /// <summary>Reads the references loaded for the folder's own code (the project references set, _g539).</summary>
    public static void ResolveTypes()
    {
        _g537._g539._g197();
    }
}
