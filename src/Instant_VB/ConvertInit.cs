/*
 * Converts a whole project. It parses the source project file into lists of source, resource and
 * extra files, and the designer step and file-list building can each end the run. It then converts
 * the code through ConversionRunner.Run and converts the remaining files and the project file. The
 * lists made at the start are filled by ParseProjectFile, then extended and consumed by later
 * calls, with FilesAndProjectPathsList and FilesWhichAlsoNeedToBeConvertedList grown in step.
 * Shared state lives on the CSharpProjToVbProjConverter singleton and IsolationHelper, and the
 * finally block resets the singleton once the try block is entered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Instant_VB.Controller;

namespace Instant_VB
{
    internal static class ConvertInit
    {
        #region CoreConvert

        /// <summary>
        /// The ErrorCount and ConvertedCode outputs are set first so every early return leaves them
        /// defined; CategoriesList may be null and is passed on to UpdateCodeForTargetFile.
        /// </summary>
        public static void CoreConvert(string SourceFolderOrFileName, string ProjectFileName, string TargetPath, string TargetProjectFileName, bool MakeExpressWeb, bool IgnoreErrors, out int ErrorCount, out string ConvertedCode, bool GetCodeOnly, out bool HadCriticalErrors, List<string> CategoriesList = null)
        {
            ConvertedCode = "";
            ErrorCount = 0;
            // Target path, source setting and OperatorReplacer are initialised only outside
            // CoreConvert mode.
            if (! IsolationHelper.CoreConvertCalled)
            {
                UserSettings.TargetPath = TargetPath;
                UserSettings.SourceFolderOrFileName = SourceFolderOrFileName;
                OperatorReplacer.Init();
            }
            CSharpProjToVbProjConverter.Instance.CriticalErrorsRaised = true;

            System.Collections.Generic.List<string> SourceFilesList = new List<string>();
            System.Collections.Generic.List<string> ResourceFilesList = new List<string>();
            System.Collections.Generic.List<string> FilesAndProjectPathsList = new List<string>();
            System.Collections.Generic.List<string> FilesWhichAlsoNeedToBeConvertedList = new List<string>();
            System.Collections.Generic.List<string> SubProjectFilesList = new List<string>();
            System.Collections.Generic.List<string> SubProjectFoldersWithMultipleProjectsList = new List<string>();

            string ProjFileContentsStart;
            string ProjFileContents;
            string ProjectFileNameAndPath;
            System.Text.Encoding ProjFileEncoding;

            CSharpProjToVbProjConverter.Instance.ParseProjectFile(SourceFolderOrFileName, ProjectFileName,
                    out ProjFileContentsStart, out ProjFileContents,
                    out ProjFileEncoding,
                    SourceFilesList, ResourceFilesList, FilesAndProjectPathsList, FilesWhichAlsoNeedToBeConvertedList,
                    SubProjectFilesList, SubProjectFoldersWithMultipleProjectsList, out HadCriticalErrors);
            // Parse failures end the run before anything is written; this return and the two below
            // come before the try, so ResetConvertToDefaults is not called for them.
            if (HadCriticalErrors)
            {
                return;
            }

            bool AreSubProjectFilesPresent;
            List<string> WhichSubProjectsHadLostResources;
            AreSubProjectFilesPresent = ConvertCsToVB.GetSubProjects(SourceFolderOrFileName, out WhichSubProjectsHadLostResources);
            // Each sub-project reported as having lost resources gets its own warning.
            if (AreSubProjectFilesPresent)
            {
                foreach (string SubProject in WhichSubProjectsHadLostResources)
                {
                    MessageBoxFunctions.DisplayWarning(SubProject);
                }
            }

            // Sub-projects, or any .aspx file in the source, clear the files-to-convert tracking
            // before the designer step.
            if (AreSubProjectFilesPresent || TextFileHandling.ContainsFiles(SourceFolderOrFileName, "*.aspx"))
            {
                CSharpProjToVbProjConverter.Instance.ClearFilesToConvertTracking();
            }

            ProjectFileNameAndPath = ProjectFileName + ".user";

            bool UserDesignCancelled;
            // The user may cancel the designer step, which ends the run with no output.
            DesignerFunctions.CallResXGenDesigner(SourceFolderOrFileName, ProjFileContents, ProjectFileNameAndPath, GetCodeOnly, ProjectFileName, out UserDesignCancelled);
            if (UserDesignCancelled)
            {
                return;
            }

            // compile the list of files to convert:
            if (! DesignerFunctions.BuildListsOfSourceFilesToConvert(TargetPath, SourceFilesList, SourceFolderOrFileName, ResourceFilesList))
            {
                return;
            }

            // Outside CoreConvert mode the console command line is processed only after the file
            // lists have been built.
            if (! IsolationHelper.CoreConvertCalled)
            {
                IsolationHelper.ProcessConsoleCommandLine();
            }

            try
            {
                // Every extra file added to FilesAndProjectPathsList gets an empty entry in
                // FilesWhichAlsoNeedToBeConvertedList, so the two lists stay index-aligned for
                // ConvertFiles.
                if (File.Exists(ProjectFileNameAndPath))
                {
                    FilesAndProjectPathsList.Add(ProjectFileNameAndPath);
                    FilesWhichAlsoNeedToBeConvertedList.Add("");
                }
                string AppManifestFile = ProjectFileName + ".webinfo";
                if (File.Exists(AppManifestFile))
                {
                    FilesAndProjectPathsList.Add(AppManifestFile);
                    FilesWhichAlsoNeedToBeConvertedList.Add("");
                }

                // Also add configuration files, if present.
                string[] WebConFigsList = Directory.GetFiles(Directory.Exists(SourceFolderOrFileName) ? SourceFolderOrFileName : Path.GetDirectoryName(Path.GetFullPath(SourceFolderOrFileName)), "*.config");
                if (WebConFigsList != null)
                {
                    for (int Index = 0; Index < WebConFigsList.Length; Index++)
                        if (! FilesAndProjectPathsList.Contains(WebConFigsList[Index]))
                        {
                            FilesAndProjectPathsList.Add(WebConFigsList[Index]);
                            FilesWhichAlsoNeedToBeConvertedList.Add("");
                        }
                }

                int RootNamespaceStartIndex;
                // Takes the text between the first <RootNamespace> and the next </RootNamespace>,
                // trimmed. For example "<RootNamespace> MyApp </RootNamespace>" gives "MyApp";
                // without a closing tag RootNamespace is left as it was.
                RootNamespaceStartIndex = StringFunctions.IndexOf(ProjFileContents, "<RootNamespace>");
                if (RootNamespaceStartIndex > -1)
                {
                    int EndIndex;
                    EndIndex = StringFunctions.IndexOf(ProjFileContents, "</RootNamespace>", RootNamespaceStartIndex);
                    if (EndIndex > -1)
                    {
                        int Index;
                        Index = RootNamespaceStartIndex + "<RootNamespace>".Length;
                        CSharpProjToVbProjConverter.Instance.RootNamespace = ProjFileContents.Substring(Index, EndIndex - Index).Trim();
                    }
                }
                if (Options.Current.GenerateDesignerFilesInsteadOfAspx && ! CSharpProjToVbProjConverter.Instance.IsWebProject)
                {
                    CSharpProjToVbProjConverter.Instance.UpdateAspProperties(ProjFileContents);
                }

                int ProjectNumber, FolderNumber, FileNumber;
                // These counts are subtracted from the ones taken after conversion, so
                // WriteProjectFile gets only what this run added; 3 files before and 10 after
                // gives 7.
                InstantVBHelpers.GetFolderAndFileCount(out ProjectNumber, out FolderNumber, out FileNumber);

                if (CSharpProjToVbProjConverter.Instance.IsWebProject)
                {
                    WebConfigUpdater.Start(ProjFileContentsStart);
                }

                // Code conversion runs only when there are source files; XAML files in the list
                // are read first so their contents update the project converter before the run.
                if (SourceFilesList.Count > 0)
                {
                    TempFile ReportFile;
                    for (int Index = 0; Index < FilesAndProjectPathsList.Count; Index++)
                    {
                        if (StringFunctions.EndsWithIgnoreCase(Path.GetFileName(FilesAndProjectPathsList[Index]), ".xaml"))
                        {
                            string XamlContents;
                            TextFileHandling.Read(FilesAndProjectPathsList[Index], out XamlContents);
                            CSharpProjToVbProjConverter.Instance.UpdateXamlProperties(XamlContents);
                        }
                    }

                    // The TempFile is the converter handed to Run, and afterwards it carries the
                    // error count.
                    ReportFile = new TempFile(MakeExpressWeb, SourceFilesList, TargetPath, ResourceFilesList);
                    ConversionRunner.Run(ReportFile);

                    ErrorCount = ReportFile.ErrorCount;
                    // When App.HadUserCode is set after the run, the method stops here and skips
                    // the project file and remaining file output.
                    if (App.HadUserCode)
                    {
                        return;
                    }

                }
                else if (! MakeExpressWeb)
                {
                    MessageBoxFunctions.DisplayWarning("No " + App.SourceCodeFileType + " code files were found for the project (" + Path.GetFileName(ProjectFileName) + ").");
                }

                // MakeExpressWeb and IgnoreErrors are combined into one flag for rewriting the
                // project text.
                CSharpProjToVbProjConverter.Instance.UpdateCodeForTargetFile(ref ProjFileContentsStart, MakeExpressWeb || IgnoreErrors, CategoriesList);

                // The project file is written with the encoding read from the source project file.
                TextFileHandling.Write(TargetProjectFileName, ProjFileContentsStart, ProjFileEncoding);

                // Converts the remaining listed files and produces the ConvertedCode output.
                ConvertCsToVB.ConvertFiles(FilesAndProjectPathsList, TargetPath, SourceFolderOrFileName, FilesWhichAlsoNeedToBeConvertedList, out ConvertedCode);

                if (SubProjectFilesList.Count > 0)
                {
                    // Sub-project files are updated first, then a ResX file is written for each
                    // one.
                    ResourceFileUpdater.UpdateFiles(SubProjectFilesList, TargetPath, SubProjectFoldersWithMultipleProjectsList);
                    if (SubProjectFilesList.Count > 0)
                    {
                        for (int Index = 0; Index < SubProjectFilesList.Count; Index++)
                        {
                            CSharpProjToVbProjConverter.Instance.WriteResXFile(SubProjectFilesList[Index]);
                        }
                    }
                }

                ResourceFileUpdater.AdjustResourcesDesignerFile(SourceFolderOrFileName, TargetPath, SourceFilesList, FilesAndProjectPathsList, SubProjectFilesList);

                int ProjectNumber2, FolderNumber2, FileNumber2;
                InstantVBHelpers.GetFolderAndFileCount(out ProjectNumber2, out FolderNumber2, out FileNumber2);

                OperatorReplacer.WriteProjectFile(ProjectFileName, TargetProjectFileName, ProjectNumber2 - ProjectNumber, FolderNumber2 - FolderNumber, FileNumber2 - FileNumber);
            }
            finally
            {
                // Runs on every exit from the try, including the HadUserCode return and
                // exceptions; IsolationHelper cleanup happens only outside CoreConvert mode.
                CSharpProjToVbProjConverter.Instance.ResetConvertToDefaults();
                if (! IsolationHelper.CoreConvertCalled)
                {
                    IsolationHelper.Cleanup();
                }
            }
        }
        #endregion

    }
}
