/*
 * Converts a C# project into a Visual Basic one: the project file text is rewritten line by line,
 * the code files go through seven passes, and other files are copied across.
 * ConvertSolutionOrProject drives each run: it reads the project, checks the destination, scans
 * XAML files for window classes, hands the code files to ConvertCodeFiles, then rewrites and
 * writes the project file and copies the rest. The code passes run on a BackgroundWorker while the
 * UI thread pumps messages, or inline on the command line, and converted files are written only
 * after the last pass. The single Instance keeps state across calls: the source files seen,
 * reference-to-namespace flags, unsupported references and WPF window details, with
 * ResetControlsToRender clearing the per-project parts. SetAllowedReferences must run before
 * ConvertProjectFileText reads the flags, and window details are gathered before any code file is
 * converted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using LorriVik.Common.Functions.System;

namespace LorriVik_CS_To_VB_Converter
{
    /// <summary>
    /// Sealed with a private constructor, so Instance is the only object; the worker handlers and
    /// reference flags are set up once and reused for every project converted in the process.
    /// </summary>
    internal sealed class ConvertProject : ProjectConversionBase
    {
        /// <summary>
        /// ConversionWork.LoadCodeFiles reaches back through this field to resolve destination
        /// paths and record source files.
        /// </summary>
        public static readonly ConvertProject Instance = new ConvertProject();

        /// <summary>
        /// Holds full paths upper-cased, so SourceProjectFiles_Contains matches "c:\App\Main.cs"
        /// against "C:\APP\MAIN.CS". Filled from each code file loaded for conversion and each
        /// linked file; only SourceProjectFiles_Clear empties it, not ResetControlsToRender.
        /// </summary>
        List<string> SourceProjectFiles = new List<string>();

        /// <summary>
        /// Maps each namespace name from the four reference lists to whether an Import element for
        /// it goes into a non-SDK project file. SetAllowedReferences sets flags to true, and
        /// ResetControlsToRender sets them back to false between projects.
        /// </summary>
        Dictionary<string, bool> AllowedReferences = new Dictionary<string, bool>();

        /// <summary>
        /// Kept free of duplicates by AddUnsupportedReference; comparisons are case-sensitive.
        /// Cleared for each project by ResetControlsToRender.
        /// </summary>
        List<string> UnsupportedReferences = new List<string>();

        /// <summary>
        /// One entry per XAML file whose text has a prefixed Class attribute, collected before the
        /// code passes run.
        /// </summary>
        List<WindowInfo> WpfWindowInfos = new List<WindowInfo>();

        /// <summary>
        /// Used only when not running from the command line; its three handlers are attached once
        /// in the constructor.
        /// </summary>
        BackgroundWorker ConvertFilesWorker = new BackgroundWorker();

        /// <summary>
        /// Written by the completed handler and rethrown by ConvertCodeFiles on the calling thread,
        /// so a failure inside a pass surfaces as an exception from ConvertCodeFiles instead of
        /// staying on the worker.
        /// </summary>
        Exception ConvertFilesError;

        private ConvertProject()
        {
            // Progress reports carry both pass titles and file indexes; see
            // ConvertFilesWorker_ProgressChanged for how they are told apart.
            ConvertFilesWorker.WorkerReportsProgress = true;
            ConvertFilesWorker.WorkerSupportsCancellation = true;
            ConvertFilesWorker.DoWork += ConvertFilesWorker_DoWork;
            ConvertFilesWorker.ProgressChanged += ConvertFilesWorker_ProgressChanged;
            ConvertFilesWorker.RunWorkerCompleted += ConvertFilesWorker_RunWorkerCompleted;

            // The four lists can name the same namespace, and Dictionary.Add throws on a duplicate
            // key, so each name is added only the first time it is seen, flagged false.
            foreach (string reference in mscorlibReferences)
            {
                if (!AllowedReferences.ContainsKey(reference))
                    AllowedReferences.Add(reference, false);
            }
            foreach (string reference in systemReferences)
            {
                if (!AllowedReferences.ContainsKey(reference))
                    AllowedReferences.Add(reference, false);
            }
            foreach (string reference in dotNetWinFormsReferences)
            {
                if (!AllowedReferences.ContainsKey(reference))
                    AllowedReferences.Add(reference, false);
            }
            foreach (string reference in dotNetWpfReferences)
            {
                if (!AllowedReferences.ContainsKey(reference))
                    AllowedReferences.Add(reference, false);
            }
        }

        /// <summary>
        /// Upper-casing here and in SourceProjectFiles_Contains makes lookups ignore case; a path
        /// added twice is stored twice.
        /// </summary>
        public void SourceProjectFiles_Add(string projectFile)
        {
            SourceProjectFiles.Add(projectFile.ToUpper());
        }

        public bool SourceProjectFiles_Contains(string projectFile)
        {
            return SourceProjectFiles.Contains(projectFile.ToUpper());
        }

        public void SourceProjectFiles_Clear()
        {
            SourceProjectFiles.Clear();
        }

        /// <summary>
        /// Clears per-project state before the next project. The reference flags are reset only in
        /// the same case where SetAllowedReferences sets them (option on, non-SDK project);
        /// otherwise flags from an earlier project stay as they were.
        /// </summary>
        public void ResetControlsToRender()
        {
            ResetProjectSettings();

            UnsupportedReferences.Clear();

            if (Options.ConvertOptions.ImportNamespacesFromReferences && !IsSdkStyleProject)
            {
                // The keys are copied to an array first because assigning values while enumerating
                // the live Keys collection throws InvalidOperationException on .NET Framework.
                string[] references = new string[AllowedReferences.Keys.Count];
                AllowedReferences.Keys.CopyTo(references, 0);
                foreach (string reference in references)
                {
                    AllowedReferences[reference] = false;
                }
            }

            WpfWindowInfos.Clear();
        }

        /// <summary>
        /// A linear Contains keeps the list unique; "System.Data" and "system.data" count as two
        /// entries.
        /// </summary>
        public void AddUnsupportedReference(string unsupportedReference)
        {
            if (!UnsupportedReferences.Contains(unsupportedReference))
                UnsupportedReferences.Add(unsupportedReference);
        }

        /// <summary>
        /// Appends into the caller's list, skipping names it already holds, so calling this for
        /// several projects builds one merged list.
        /// </summary>
        public void GetUnsupportedReferences(List<string> unsupportedReferences)
        {
            foreach (string unsupportedReference in UnsupportedReferences)
            {
                if (!unsupportedReferences.Contains(unsupportedReference))
                    unsupportedReferences.Add(unsupportedReference);
            }
        }

        public bool ContainsUnsupportedReference(string unsupportedReference)
        {
            return UnsupportedReferences.Contains(unsupportedReference);
        }

        /// <summary>
        /// Converts one project from the source folder to the destination folder. Outputs are
        /// zeroed first so every early return leaves them defined: a cancelled read or an
        /// unwritable code file returns with startTickCount 0, while a declined overwrite sets it
        /// to the current tick. Past those checks all work runs in a try whose finally resets
        /// project settings and removes the wait cursor whatever happens. conversionCount comes
        /// from the code passes and destinationText from copying the other files.
        /// </summary>
        public void ConvertSolutionOrProject(string sourceFolder, string projectFile, 
            string destinationFolder, string destinationProjectFile, 
            bool isPartOfSolution, bool isSolutionConversion,
            out int conversionCount, out string destinationText, 
            bool promptWhenOverwriting, out int startTickCount, out bool cancelled)
        {
            cancelled = false;
            destinationText = "";
            conversionCount = 0;
            startTickCount = 0;

            IsConvertingProject = true;

            ConversionFolders.DestinationFolder = destinationFolder;
            ConversionFolders.SourceFolder = sourceFolder;

            DorbevoSettings.Save();

            FileInfo fileInfo = new FileInfo(projectFile);

            string projectNameWithoutExtension = "";
            // Stays empty when the file name doesn't end with App.ProjectExtension; if that
            // extension were ".csproj", "Demo.csproj" would give "Demo".
            if (StringFunctions.EndsWithIgnoreCase(fileInfo.Name, App.ProjectExtension))
                projectNameWithoutExtension = fileInfo.Name.Substring(0, fileInfo.Name.Length - App.ProjectExtension.Length);

            // Each file list is paired with a subfolder list and the two are read by index, so
            // every Add to one must be matched by an Add to the other, as done for the user,
            // webinfo and config files below.
            List<string> codeFiles = new List<string>();
            List<string> codeFileSubfolders = new List<string>();
            List<string> otherFiles = new List<string>();
            List<string> otherFileSubfolders = new List<string>();
            List<string> linkedFiles = new List<string>();
            List<string> linkedFileSubfolders = new List<string>();

            string projectText, originalProjectText;
            Encoding encoding;
            ReadProjectFile(sourceFolder, projectFile, 
                out projectText, out originalProjectText, out encoding,
                codeFiles, codeFileSubfolders, otherFiles, otherFileSubfolders,
                linkedFiles, linkedFileSubfolders, out cancelled);

            // Nothing has been written yet, and the outputs keep their zero values.
            if (cancelled)
                return;

            // ASP.NET handling is switched on when the folder is a web project folder or holds any
            // .aspx file.
            if (WebProjects.IsWebProjectFolder(sourceFolder) || FileFunctions.FolderContainsFiles(sourceFolder, "*.aspx"))
                AspNetConversion.Enable();

            // The per-user settings file sits beside the project file, e.g. "Demo.csproj.user".
            string userFile = projectFile + ".user";
            bool userFileExists = File.Exists(userFile);
            bool conversionDeclined;
            CheckDestinationFolder(sourceFolder, destinationFolder, projectNameWithoutExtension, originalProjectText,
                userFileExists, userFile, promptWhenOverwriting, projectFile, out conversionDeclined);

            // The caller still gets a start tick, so an elapsed time can be computed even though
            // nothing was converted.
            if (conversionDeclined)
            {
                startTickCount = Environment.TickCount;
                return;
            }

            if (!CheckCodeFilesCanBeWritten(destinationFolder, codeFiles, sourceFolder, codeFileSubfolders))
                return;

            // Paired with the WaitCursor.Remove in finally under the same condition, so the cursor
            // count stays balanced on every exit path after this point.
            if (!ConverterHost.IsCommandLine)
                WaitCursor.Add();

            // Timing starts after the checks, so time spent in overwrite prompts is not counted.
            startTickCount = Environment.TickCount;

            try
            {
                CreateDestinationFolders(sourceFolder, destinationFolder);

                if (userFileExists)
                {
                    // An empty subfolder places the file at the destination root.
                    otherFiles.Add(userFile);
                    otherFileSubfolders.Add("");
                }

                string webInfoFile = projectFile + ".webinfo";
                if (File.Exists(webInfoFile))
                {
                    otherFiles.Add(webInfoFile);
                    otherFileSubfolders.Add("");
                }

                // Only config files directly in the source folder are picked up, since GetFiles
                // searches the top directory by default; one already in otherFiles under the exact
                // same path string is not added again.
                string[] configFiles = Directory.GetFiles(sourceFolder, "*.config");
                int linesBefore, charactersBefore, notesBefore;
                int linesAfter, charactersAfter, notesAfter;
                if (configFiles != null)
                {
                    for (int index = 0; index < configFiles.Length; index++)
                    {
                        if (!otherFiles.Contains(configFiles[index]))
                        {
                            otherFiles.Add(configFiles[index]);
                            otherFileSubfolders.Add("");
                        }
                    }
                }

                // The value is found case-insensitively in the untouched project text and trimmed,
                // so "<RootNamespace> Demo.App </RootNamespace>" sets RootNamespace to "Demo.App".
                // Without both tags RootNamespace is not touched here; ConvertProjectFileText and
                // ConvertXamlFile read it later.
                int rootNamespaceStart = StringFunctions.IndexOfIgnoreCase(originalProjectText, "<RootNamespace>");
                if (rootNamespaceStart > -1)
                {
                    int rootNamespaceEnd = StringFunctions.IndexOfIgnoreCase(originalProjectText, "</RootNamespace>", rootNamespaceStart);
                    if (rootNamespaceEnd > -1)
                    {
                        int valueStart = rootNamespaceStart + "<RootNamespace>".Length;
                        RootNamespace = originalProjectText.Substring(valueStart, rootNamespaceEnd - valueStart).Trim();
                    }
                }

                // Must run before ConvertProjectFileText, which writes an Import element for each
                // flag set here.
                if (Options.ConvertOptions.ImportNamespacesFromReferences && !IsSdkStyleProject)
                    SetAllowedReferences(originalProjectText);

                // Totals taken before and after are subtracted below to record this project's own
                // lines, characters and notes.
                ConversionStatistics.GetTotals(out linesBefore, out charactersBefore, out notesBefore);

                if (IsSdkStyleProject)
                    TypeInfo.ReadGlobalUsings(projectText);

                // XAML files are scanned first so window class details exist before any code file
                // is converted; with no code files, no XAML is scanned.
                if (codeFiles.Count > 0)
                {
                    for (int index = 0; index < otherFiles.Count; index++)
                    {
                        if (StringFunctions.EndsWithIgnoreCase(Path.GetFileName(otherFiles[index]), ".xaml"))
                        {
                            string xamlText;
                            FileFunctions.ReadFile(otherFiles[index], out xamlText);
                            AddWpfWindowInfo(xamlText);
                        }
                    }

                    ConvertCodeFiles(codeFiles, destinationFolder, out conversionCount, codeFileSubfolders, isPartOfSolution);

                    // Leaves without writing the project file or copying other files; the finally
                    // block still runs.
                    if (App.ConversionCancelled)
                        return;
                }
                else if (!isPartOfSolution)
                {
                    // Inside a solution an empty project is passed over silently; converted on its
                    // own, the user is told.
                    ConverterHost.ShowMessage("No " + App.SourceLanguageName + " code files were found for the project (" + Path.GetFileName(projectFile) + ").");
                }

                // The non-short-circuit | on two bools gives the same result as ||. The project
                // file is written in the encoding it was read with.
                ConvertProjectFileText(ref projectText, isPartOfSolution | isSolutionConversion);
                FileFunctions.WriteFile(destinationProjectFile, projectText, encoding);

                ProjectFiles.CopyOtherFiles(otherFiles, destinationFolder, sourceFolder, otherFileSubfolders, out destinationText);

                if (linkedFiles.Count > 0)
                {
                    // Linked files are converted into the destination and then recorded,
                    // upper-cased, as source files of this conversion.
                    ConvertLinkedFiles(linkedFiles, destinationFolder, linkedFileSubfolders);
                    if (linkedFiles.Count > 0)
                    {
                        for (int index = 0; index < linkedFiles.Count; index++)
                        {
                            SourceProjectFiles_Add(linkedFiles[index]);
                        }
                    }
                }

                ProjectConversionBase.FinishProjectConversion(sourceFolder, destinationFolder, codeFiles, otherFiles, linkedFiles);

                ConversionStatistics.GetTotals(out linesAfter, out charactersAfter, out notesAfter);
                // Records this project's differences of the statistic totals against its source
                // and destination project files.
                DorbevoSettings.AddProjectStatistics(projectFile, destinationProjectFile,
                    linesAfter - linesBefore, charactersAfter - charactersBefore, notesAfter - notesBefore);
            }
            finally
            {
                // Runs on success, cancellation and exception alike.
                ResetProjectSettings();

                if (!ConverterHost.IsCommandLine)
                    WaitCursor.Remove();
            }
        }

        /// <summary>
        /// Turns C# overflow checking into the VB RemoveIntegerChecks setting. Every conditional
        /// PropertyGroup is handled, and the first plain one when it contains
        /// CheckForOverflowUnderflow: that element is replaced, or for a conditional group a new
        /// one is inserted before the closing tag. If no conditional group exists, the first plain
        /// group gets the setting unless "RemoveIntegerChecks" already appears in it. A missing
        /// closing tag stops the method with any earlier edits kept.
        /// </summary>
        private void SetRemoveIntegerChecks(ref string projectText)
        {
            bool foundConditionalGroup = false;
            bool foundPlainGroup = false;
            int groupStart = -1;
            // Each search starts one past the previous group start; edits only touch text after
            // that start, so the walk neither misses nor repeats a group.
            while ((groupStart = StringFunctions.IndexOfOrdinal(projectText, "<PropertyGroup", groupStart + 1)) > -1)
            {
                int afterTagName = groupStart + "<PropertyGroup".Length;
                // A plain group is exactly "<PropertyGroup>"; a tag with an attribute other than
                // Condition counts as neither kind and is skipped.
                bool isPlainGroup = projectText[afterTagName] == '>';
                bool isConditionalGroup = !isPlainGroup && TextFunctions.MatchesAt(projectText, afterTagName, " Condition", false, false, false);

                if (isConditionalGroup)
                {
                    foundConditionalGroup = true;
                }
                else if (isPlainGroup)
                {
                    // Later plain groups are skipped; with two "<PropertyGroup>" tags only the
                    // first is edited in this loop.
                    if (foundPlainGroup)
                        continue;
                    foundPlainGroup = true;
                }

                if (isPlainGroup || isConditionalGroup)
                {
                    int groupEnd = StringFunctions.IndexOfOrdinal(projectText, "</PropertyGroup>", groupStart);
                    if (groupEnd == -1)
                        return;

                    bool checksOverflow = false;
                    // The search runs over the rest of the text, so a match past groupEnd belongs
                    // to a later group and is ignored for this one.
                    int checkStart = StringFunctions.IndexOfOrdinal(projectText, "<CheckForOverflowUnderflow>", groupStart);
                    int checkEnd = -1;
                    string replacement;
                    if (checkStart > -1)
                    {
                        if (checkStart > groupEnd)
                        {
                            checkStart = -1;
                        }
                        else
                        {
                            checkEnd = StringFunctions.IndexOfOrdinal(projectText, "</CheckForOverflowUnderflow>", checkStart);
                            if (checkEnd > -1 && checkEnd < groupEnd)
                            {
                                int valueStart = checkStart + "<CheckForOverflowUnderflow>".Length;
                                // Compared case-sensitively after trimming, so only lowercase
                                // "true" counts as checking overflow.
                                if (projectText.Substring(valueStart, checkEnd - valueStart).Trim() == "true")
                                    checksOverflow = true;
                            }
                            else
                            {
                                // An unclosed element inside the group stops the whole method.
                                return;
                            }
                        }
                    }

                    // Integer checks are removed only when the group did not check overflow and
                    // the option asks for removal;
                    // "<CheckForOverflowUnderflow>true</CheckForOverflowUnderflow>" always yields
                    // false.
                    if (checksOverflow || !Options.ConvertOptions.RemoveIntegerChecks)
                        replacement = "<RemoveIntegerChecks>false</RemoveIntegerChecks>";
                    else
                        replacement = "<RemoveIntegerChecks>true</RemoveIntegerChecks>";

                    if (checkStart > -1)
                    {
                        // The '>' after checkEnd ends the closing tag, so the replaced range spans
                        // from the opening '<' to the end of the closing tag; with checkStart 40
                        // and that '>' at 105, 66 characters are replaced.
                        int closingBracket = projectText.IndexOf('>', checkEnd);
                        projectText = TextFunctions.ReplaceRange(projectText, checkStart, 1 + closingBracket - checkStart, replacement);
                    }
                    else if (isConditionalGroup)
                    {
                        // The added spaces and line break leave the new element indented and the
                        // closing tag on its own line.
                        projectText = projectText.Insert(groupEnd, "  " + replacement + "\r\n  ");
                    }
                }
            }

            // Reached with no conditional group found, so the setting lands in the first plain
            // group instead.
            if (!foundConditionalGroup)
            {
                int plainGroupStart = StringFunctions.IndexOfOrdinal(projectText, "<PropertyGroup>", 0);
                if (plainGroupStart > -1)
                {
                    int plainGroupEnd = StringFunctions.IndexOfOrdinal(projectText, "</PropertyGroup>", plainGroupStart);
                    if (plainGroupEnd == -1)
                        return;

                    // A plain substring search, so an element already written by the loop above
                    // counts as existing and isn't added twice.
                    int existingSetting = StringFunctions.IndexOfOrdinal(projectText, "RemoveIntegerChecks", plainGroupStart);
                    if (existingSetting == -1 || existingSetting > plainGroupEnd)
                    {
                        if (Options.ConvertOptions.RemoveIntegerChecks)
                        {
                            projectText = projectText.Insert(plainGroupEnd, "  <RemoveIntegerChecks>true</RemoveIntegerChecks>\r\n  ");
                            return;
                        }
                        projectText = projectText.Insert(plainGroupEnd, "  <RemoveIntegerChecks>false</RemoveIntegerChecks>\r\n  ");
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the project file text one line at a time into result, joining lines with
        /// "\r\n". A line is dropped by continue, changed in place, or gets elements written before
        /// or after it. Some elements spanning two or three lines are joined onto their first line,
        /// and the lines taken are blanked in lines, so they come out as empty lines. If rewriting
        /// a line throws, the line as read, with trailing whitespace trimmed, is written instead.
        /// </summary>
        private void ConvertProjectFileText(ref string projectText, bool renameProjectReferences)
        {
            SetRemoveIntegerChecks(ref projectText);

            // && binds tighter than ||: imports are added for SDK-style projects with global
            // usings, or for other projects when importing namespaces from references is on.
            bool addImports = IsSdkStyleProject && GlobalUsings.HasGlobalUsings || !IsSdkStyleProject && Options.ConvertOptions.ImportNamespacesFromReferences;
            bool inEmbeddedResource = false;
            bool inNoneItem = false;
            bool resourcesDesignerFound = false;
            bool settingsDesignerFound = false;
            bool otherDesignerFound = false;
            bool optionsAdded = false;
            string previousIndentation = "";
            bool hasRootNamespace = StringFunctions.IndexOfIgnoreCase(projectText, "<RootNamespace") > -1;
            StringBuilder result = new StringBuilder();
            string[] lines = TextFunctions.SplitLines(projectText);

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                string line = lines[lineIndex].TrimEnd();
                string originalLine = line;
                try
                {
                    // These closing tags are dropped when they start a line; their elements are
                    // handled whole where the opening tag appears, which pulls in up to two
                    // following lines.
                    if (TextFunctions.MatchesAt(line, 0, "</DefineConstants>", true, true, false))
                        continue;
                    if (TextFunctions.MatchesAt(line, 0, "</RootNamespace>", true, true, false))
                        continue;
                    if (TextFunctions.MatchesAt(line, 0, "</StartupObject>", true, true, false))
                        continue;

                    line = TextFunctions.ReplaceText(line, "ResXFileCodeGenerator", "VbMyResourcesResXFileCodeGenerator", false, false, false);
                    string trimmedLine = StringFunctions.TrimWhitespace(line);

                    // Self-closing C# Using items are dropped from the project.
                    if (StringFunctions.StartsWithOrdinal(line.TrimStart(), "<Using Include=") && StringFunctions.EndsWithOrdinal(trimmedLine, "/>"))
                        continue;

                    if (StringFunctions.TrimWhitespace(line) == "<ImplicitUsings>enable</ImplicitUsings>")
                        continue;

                    // Any LangVersion value becomes latest, keeping the line's indentation.
                    if (TextFunctions.MatchesAt(line, 0, "<LangVersion>", true, false, true) && TextFunctions.MatchesAtEnd(line, -1, "</LangVersion>", true, false, true))
                        line = TextFunctions.LeadingWhitespace(line) + "<LangVersion>latest</LangVersion>";

                    // Tracks whether the current line lies inside a multi-line EmbeddedResource
                    // element; a self-closing one never sets the flag.
                    if (line.Contains("<EmbeddedResource") && !StringFunctions.EndsWithOrdinal(line, "/>"))
                        inEmbeddedResource = true;
                    if (line.Contains("</EmbeddedResource>"))
                        inEmbeddedResource = false;

                    // Marks that a CustomToolNamespace line is appended after this line is
                    // written: My.Resources for the Resources designer file, or RootNamespace plus
                    // ".Properties" for any other generated output when a root namespace is known.
                    if (inEmbeddedResource && StringFunctions.StartsWithIgnoreCase(trimmedLine, "<LastGenOutput>"))
                    {
                        if (TextFunctions.EqualsIgnoreCase(trimmedLine, "<LastGenOutput>Resources.Designer.cs</LastGenOutput>") || TextFunctions.EqualsIgnoreCase(trimmedLine, "<LastGenOutput>Resources1.Designer.cs</LastGenOutput>"))
                        {
                            resourcesDesignerFound = true;
                        }
                        else if (RootNamespace.Length > 0)
                        {
                            if (StringFunctions.EndsWithIgnoreCase(trimmedLine, "</LastGenOutput>") || StringFunctions.EndsWithIgnoreCase(trimmedLine, "/>"))
                                otherDesignerFound = true;
                        }
                    }

                    if (line.Contains("<None Include") && !StringFunctions.EndsWithOrdinal(line, "/>"))
                        inNoneItem = true;
                    if (line.Contains("</None>"))
                        inNoneItem = false;

                    // A Settings designer inside a multi-line None item gets My as its custom tool
                    // namespace.
                    if (inNoneItem && TextFunctions.EqualsIgnoreCase(trimmedLine, "<LastGenOutput>Settings.Designer.cs</LastGenOutput>"))
                        settingsDesignerFound = true;

                    // The first line containing "<ItemGroup>" or "</Project>" gets a new ItemGroup
                    // of Import elements written before it, once per project. An SDK global using
                    // with alias "Json" for "System.Text.Json" gives <Import Include="Json =
                    // System.Text.Json" />. The triggering line is then written as it stands,
                    // skipping every later rewrite for that line.
                    if (addImports)
                    {
                        if (trimmedLine.Contains("<ItemGroup>") || trimmedLine.Contains("</Project>"))
                        {
                            addImports = false;
                            string indentation = TextFunctions.LeadingWhitespace(line);
                            result.Append("\r\n" + indentation + "<ItemGroup>");
                            if (IsSdkStyleProject)
                            {
                                foreach (GlobalUsing globalUsing in GlobalUsings.Items)
                                {
                                    if (globalUsing.Alias.Length > 0)
                                        result.Append("\r\n" + indentation + "  <Import Include=\"" + globalUsing.Alias + " = " + globalUsing.Namespace + "\" />");
                                    else
                                        result.Append("\r\n" + indentation + "  <Import Include=\"" + globalUsing.Namespace + "\" />");
                                }
                            }
                            else if (Options.ConvertOptions.ImportNamespacesFromReferences)
                            {
                                // Only namespaces flagged true by SetAllowedReferences become
                                // Import elements.
                                foreach (string reference in AllowedReferences.Keys)
                                {
                                    if (AllowedReferences[reference])
                                        result.Append("\r\n" + indentation + "  <Import Include=\"" + reference + "\" />");
                                }
                            }
                            result.Append("\r\n" + indentation + "</ItemGroup>");
                            result.Append("\r\n" + line);
                            continue;
                        }
                    }

                    // WarningLevel lines are dropped, whether they hold the opening or the closing
                    // tag.
                    if (TextFunctions.MatchesAt(line, 0, "<WarningLevel>", true, true, false) || TextFunctions.MatchesAt(line, 0, "</WarningLevel>", true, true, false))
                        continue;

                    if (TextFunctions.MatchesAt(line, 0, "<AppDesignerFolder>", true, true, false) || TextFunctions.MatchesAt(line, 0, "</AppDesignerFolder>", true, true, false))
                        continue;

                    // A DefineConstants value becomes DefineDebug and DefineTrace elements written
                    // before the line, with any other symbols kept in VB form. valueEnd is the
                    // index of the last value character; a missing closing tag gives -1 minus 1 =
                    // -2, which triggers the join with the next one or two lines. For
                    // "<DefineConstants>DEBUG;TRACE;BETA</DefineConstants>" both flags come out
                    // true and the line becomes "<DefineConstants>BETA=True</DefineConstants>".
                    int defineStart = StringFunctions.IndexOfOrdinal(line, "<DefineConstants>", 0);
                    if (defineStart > -1)
                    {
                        int valueStart = defineStart + "<DefineConstants>".Length;
                        int valueEnd = StringFunctions.IndexOfOrdinal(line, "</DefineConstants>", valueStart) - 1;
                        if (valueEnd < 0)
                        {
                            if (lineIndex + 1 < lines.Length && StringFunctions.IndexOfOrdinal(lines[lineIndex + 1], "</DefineConstants>") > -1)
                            {
                                // Joined without a separator after trimming, so "DEBUG;" and
                                // "TRACE</DefineConstants>" become
                                // "DEBUG;TRACE</DefineConstants>".
                                line += lines[lineIndex + 1].Trim();
                                lines[lineIndex + 1] = "";
                                valueEnd = StringFunctions.IndexOfOrdinal(line, "</DefineConstants>", defineStart) - 1;
                            }
                            else if (lineIndex + 2 < lines.Length && StringFunctions.IndexOfOrdinal(lines[lineIndex + 2], "</DefineConstants>") > -1)
                            {
                                line += lines[lineIndex + 1].Trim();
                                line += lines[lineIndex + 2].Trim();
                                lines[lineIndex + 1] = "";
                                lines[lineIndex + 2] = "";
                                valueEnd = StringFunctions.IndexOfOrdinal(line, "</DefineConstants>", defineStart) - 1;
                            }
                        }

                        if (valueEnd > -1)
                        {
                            // For an empty "<DefineConstants></DefineConstants>", valueEnd is
                            // valueStart - 1, so the length is 0 and both flags come out false.
                            int valueLength = 1 + valueEnd - valueStart;
                            string constants = line.Substring(valueStart, valueLength).Trim();
                            bool hasOtherConstants, defineDebug, defineTrace;
                            string convertedConstants = GetDefineConstants(constants, out hasOtherConstants, out defineDebug, out defineTrace);

                            string debugValue;
                            if (defineDebug)
                                debugValue = "true";
                            else
                                debugValue = "false";

                            string traceValue;
                            if (defineTrace)
                                traceValue = "true";
                            else
                                traceValue = "false";

                            result.Append("\r\n" + TextFunctions.LeadingWhitespace(line) + "<DefineDebug>" + debugValue + "</DefineDebug>");
                            result.Append("\r\n" + TextFunctions.LeadingWhitespace(line) + "<DefineTrace>" + traceValue + "</DefineTrace>");

                            // With only DEBUG and TRACE the DefineConstants line is dropped, since
                            // the two elements written above already carry them.
                            if (hasOtherConstants)
                                line = TextFunctions.ReplaceRange(line, valueStart, valueLength, convertedConstants);
                            else
                                continue;
                        }
                    }

                    // Unless KeepRootNamespace is set, the value is cut out and the empty element
                    // left, so "<RootNamespace>Demo</RootNamespace>" becomes
                    // "<RootNamespace></RootNamespace>"; the same one-or-two-line join as for
                    // DefineConstants applies.
                    if (hasRootNamespace)
                    {
                        int rootNamespaceStart = StringFunctions.IndexOfOrdinal(line, "<RootNamespace>", 0);
                        if (rootNamespaceStart > -1)
                        {
                            int rootNamespaceEnd = StringFunctions.IndexOfOrdinal(line, "</RootNamespace>", rootNamespaceStart);
                            if (rootNamespaceEnd == -1)
                            {
                                if (lineIndex + 1 < lines.Length && StringFunctions.IndexOfOrdinal(lines[lineIndex + 1], "</RootNamespace>") > -1)
                                {
                                    line += lines[lineIndex + 1].Trim();
                                    lines[lineIndex + 1] = "";
                                    rootNamespaceEnd = StringFunctions.IndexOfOrdinal(line, "</RootNamespace>", rootNamespaceStart);
                                }
                                else if (lineIndex + 2 < lines.Length && StringFunctions.IndexOfOrdinal(lines[lineIndex + 2], "</RootNamespace>") > -1)
                                {
                                    line += lines[lineIndex + 1].Trim();
                                    line += lines[lineIndex + 2].Trim();
                                    lines[lineIndex + 1] = "";
                                    lines[lineIndex + 2] = "";
                                    rootNamespaceEnd = StringFunctions.IndexOfOrdinal(line, "</RootNamespace>", rootNamespaceStart);
                                }
                            }

                            if (rootNamespaceEnd > -1)
                            {
                                int valueStart = rootNamespaceStart + "<RootNamespace>".Length;
                                string rootNamespace = line.Substring(valueStart, rootNamespaceEnd - valueStart).Trim();
                                if (rootNamespace.Length > 0 && !Options.ConvertOptions.KeepRootNamespace)
                                    line = TextFunctions.ReplaceRange(line, valueStart, rootNamespace.Length, "");
                            }
                        }
                    }

                    if (TextFunctions.MatchesAt(line, 0, "<ProjectTypeGuids>", true, true, false))
                        ProjectFiles.ConvertProjectTypeGuids(ref line);

                    // A documentation path starting with $(SolutionDir) is cut to its file name:
                    // "$(SolutionDir)docs\Demo.xml" becomes "Demo.xml", and
                    // "$(SolutionDir)Demo.xml" with no slash keeps the text after the ')'. A
                    // backslash is looked for first, then a forward slash.
                    if (StringFunctions.StartsWithIgnoreCase(trimmedLine, "<DocumentationFile>$(SolutionDir)"))
                    {
                        int documentationEnd = StringFunctions.IndexOfOrdinal(line, "</DocumentationFile>", 0);
                        if (documentationEnd == -1)
                        {
                            if (lineIndex + 1 < lines.Length && StringFunctions.IndexOfOrdinal(lines[lineIndex + 1], "</DocumentationFile>") > -1)
                            {
                                line += lines[lineIndex + 1].Trim();
                                lines[lineIndex + 1] = "";
                                documentationEnd = StringFunctions.IndexOfOrdinal(line, "</DocumentationFile>", 0);
                            }
                            else if (lineIndex + 2 < lines.Length && StringFunctions.IndexOfOrdinal(lines[lineIndex + 2], "</DocumentationFile>") > -1)
                            {
                                line += lines[lineIndex + 1].Trim();
                                line += lines[lineIndex + 2].Trim();
                                lines[lineIndex + 1] = "";
                                lines[lineIndex + 2] = "";
                                documentationEnd = StringFunctions.IndexOfOrdinal(line, "</DocumentationFile>", 0);
                            }
                        }

                        if (documentationEnd > -1)
                        {
                            // The first '$' on the line starts the path; the StartsWith check
                            // above guarantees one right after the opening tag.
                            int pathStart = StringFunctions.IndexOfIgnoreCase(line, "$");
                            string documentationPath = line.Substring(pathStart, documentationEnd - pathStart);
                            int macroEnd = documentationPath.IndexOf(')');
                            if (macroEnd > -1)
                            {
                                string documentationFileName;
                                int slashIndex = documentationPath.LastIndexOf('\\');
                                if (slashIndex == -1)
                                    slashIndex = documentationPath.LastIndexOf('/');

                                if (slashIndex == -1)
                                    documentationFileName = documentationPath.Substring(macroEnd + 1).Trim();
                                else
                                    documentationFileName = documentationPath.Substring(slashIndex + 1).Trim();

                                line = TextFunctions.ReplaceRange(line, pathStart, documentationEnd - pathStart, documentationFileName);
                            }
                        }
                    }

                    // An empty or "Not Set" startup object becomes "Sub Main", so
                    // "<StartupObject></StartupObject>" becomes "<StartupObject>Sub
                    // Main</StartupObject>"; any other value is kept. A self-closing element has
                    // no closing tag and is left alone.
                    int startupStart = StringFunctions.IndexOfOrdinal(line, "<StartupObject>", 0);
                    if (startupStart > -1)
                    {
                        int startupEnd = StringFunctions.IndexOfOrdinal(line, "</StartupObject>", startupStart);
                        if (startupEnd == -1)
                        {
                            if (lineIndex + 1 < lines.Length && StringFunctions.IndexOfOrdinal(lines[lineIndex + 1], "</StartupObject>") > -1)
                            {
                                line += lines[lineIndex + 1].Trim();
                                lines[lineIndex + 1] = "";
                                startupEnd = StringFunctions.IndexOfOrdinal(line, "</StartupObject>", startupStart);
                            }
                            else if (lineIndex + 2 < lines.Length && StringFunctions.IndexOfOrdinal(lines[lineIndex + 2], "</StartupObject>") > -1)
                            {
                                line += lines[lineIndex + 1].Trim();
                                line += lines[lineIndex + 2].Trim();
                                lines[lineIndex + 1] = "";
                                lines[lineIndex + 2] = "";
                                startupEnd = StringFunctions.IndexOfOrdinal(line, "</StartupObject>", startupStart);
                            }
                        }

                        if (startupEnd > -1)
                        {
                            int valueStart = startupStart + "<StartupObject>".Length;
                            string startupObject = line.Substring(valueStart, startupEnd - valueStart).Trim();
                            if (startupObject.Length == 0)
                                line = line.Insert(valueStart, "Sub Main");
                            else if (TextFunctions.EqualsIgnoreCase(startupObject, "Not Set"))
                                line = TextFunctions.ReplaceRange(line, valueStart, startupObject.Length, "Sub Main");
                        }
                    }

                    // Ordinal replacements turn C# targets imports into VB ones, e.g.
                    // "Microsoft.CSharp.targets" into "Microsoft.VisualBasic.targets", and move
                    // paths under Properties to My Project, whether the path opens an attribute
                    // value or element text.
                    line = line.Replace(".CSharp.", ".VisualBasic.");
                    line = line.Replace(".CSHARP.", ".VisualBasic.");
                    line = line.Replace("CSharp.Targets", "VisualBasic.Targets");
                    line = line.Replace("CSHARP.Targets", "VisualBasic.Targets");
                    line = line.Replace(">Properties\\", ">My Project\\");
                    line = line.Replace(">Properties/", ">My Project/");
                    line = line.Replace("\"Properties\\", "\"My Project\\");
                    line = line.Replace("\"Properties/", "\"My Project/");

                    if (IsWpfProject)
                    {
                        // The ".cs" forms must be replaced before the plain "App.xaml" ones;
                        // otherwise "\"App.xaml.cs" would turn into "\"Application.xaml.cs" and no
                        // longer match.
                        line = line.Replace("\"App.xaml.cs", "\"Application.xaml.vb");
                        line = line.Replace("\"App.xaml.CS", "\"Application.xaml.vb");
                        line = line.Replace("\"App.xaml", "\"Application.xaml");
                        line = line.Replace(">App.xaml", ">Application.xaml");
                        line = line.Replace("> App.xaml", ">Application.xaml");
                    }

                    // Each occurrence of the source language name is replaced by the target name
                    // when it ends the line or the next character is not a hyphen, dot, letter,
                    // underscore or digit, so a name followed by a space or '<' changes while one
                    // followed by '.' or more letters stays. Each search starts one past the last
                    // hit.
                    int languageIndex = -1;
                    while ((languageIndex = StringFunctions.IndexOfOrdinal(line, App.SourceLanguageName, languageIndex + 1)) > -1)
                    {
                        int nameLength = App.SourceLanguageName.Length;
                        if (line.Length <= languageIndex + nameLength || (renameProjectReferences && StringFunctions.StartsWithIgnoreCase(line.Substring(languageIndex), ".csproj") || line[languageIndex + nameLength] != '-' && line[languageIndex + nameLength] != '.' && !CharFunctions.IsLetterOrUnderscore(line[languageIndex + nameLength]) && !char.IsDigit(line[languageIndex + nameLength])))
                            line = TextFunctions.ReplaceRange(line, languageIndex, nameLength, App.TargetLanguageName);
                    }

                    // Before the first line holding "</PropertyGroup>", non-SDK projects get the
                    // four Option settings and any project without a RootNamespace gets an empty
                    // one, indented like the previous line written.
                    if (!optionsAdded && StringFunctions.IndexOfOrdinal(line, "</PropertyGroup>", 0) > -1)
                    {
                        optionsAdded = true;
                        if (!IsSdkStyleProject)
                            result.Append("\r\n" + previousIndentation + "<OptionExplicit>On</OptionExplicit>\r\n" + previousIndentation + "<OptionCompare>Binary</OptionCompare>\r\n" + previousIndentation + "<OptionStrict>Off</OptionStrict>\r\n" + previousIndentation + "<OptionInfer>On</OptionInfer>");
                        if (!hasRootNamespace)
                            result.Append("\r\n" + previousIndentation + "<RootNamespace />");
                    }

                    // The first line has no leading break, so the output does not start with a
                    // blank line.
                    if (lineIndex == 0)
                        result.Append(line);
                    else
                        result.Append("\r\n" + line);

                    // At most one CustomToolNamespace is appended per line, and the flag is
                    // cleared so it is not repeated on the next line.
                    if (resourcesDesignerFound)
                    {
                        result.Append("\r\n" + TextFunctions.LeadingWhitespace(line) + "<CustomToolNamespace>My.Resources</CustomToolNamespace>");
                        resourcesDesignerFound = false;
                    }
                    else if (otherDesignerFound)
                    {
                        if (RootNamespace.Length > 0)
                        {
                            string customToolNamespace = "<CustomToolNamespace>" + RootNamespace + ".Properties</CustomToolNamespace>";
                            result.Append("\r\n" + TextFunctions.LeadingWhitespace(line) + customToolNamespace);
                        }
                        otherDesignerFound = false;
                    }
                    else if (settingsDesignerFound)
                    {
                        result.Append("\r\n" + TextFunctions.LeadingWhitespace(line) + "<CustomToolNamespace>My</CustomToolNamespace>");
                        settingsDesignerFound = false;
                    }

                    // Only lines that reach this point update the indentation used by the Option
                    // block.
                    previousIndentation = TextFunctions.LeadingWhitespace(line);
                }
                catch
                {
                    // Falls back to the line as read; anything already appended for this line
                    // before the exception stays in the result.
                    result.Append("\r\n" + originalLine);
                }
            }

            projectText = result.ToString();
        }

        /// <summary>
        /// Flags which namespaces get Import elements. The mscorlib set is always on; with
        /// ImportAllWpfNamespaces the whole WPF set is turned on and the file isn't scanned.
        /// Otherwise Reference lines are matched by exact assembly name followed by a closing
        /// quote, so a reference carrying version text after the name does not match. Assigning
        /// through the indexer adds a missing key rather than throwing.
        /// </summary>
        private void SetAllowedReferences(string projectText)
        {
            foreach (string reference in mscorlibReferences)
            {
                AllowedReferences[reference] = true;
            }

            if (ImportAllWpfNamespaces)
            {
                foreach (string reference in dotNetWpfReferences)
                {
                    AllowedReferences[reference] = true;
                }
                return;
            }

            bool referencesFound = false;
            // Splitting on '\n' leaves any '\r' at line ends, which TrimEnd removes.
            foreach (string projectLine in projectText.Split('\n'))
            {
                string line = projectLine.TrimEnd();
                try
                {
                    if (line.Contains("<Reference Include") || line.Contains("< Reference Include"))
                    {
                        referencesFound = true;
                        // Removes a space before '=' so the Contains checks below match either
                        // spelling.
                        line = line.Replace("Reference Include =", "Reference Include=");
                        try
                        {
                            // A project marked as WinForms is checked only for WinForms
                            // assemblies, even if it is also marked as WPF.
                            if (IsWinFormsProject)
                            {
                                if (line.Contains("Reference Include=\"System.Data\""))
                                    AllowedReferences["System.Data"] = true;
                                else if (line.Contains("Reference Include=\"System.Drawing\""))
                                    AllowedReferences["System.Drawing"] = true;
                                else if (line.Contains("Reference Include=\"System.Windows.Forms\""))
                                    AllowedReferences["System.Windows.Forms"] = true;
                            }
                            else if (IsWpfProject)
                            {
                                if (line.Contains("Reference Include=\"System.Data\""))
                                {
                                    AllowedReferences["System.Data"] = true;
                                }
                                else if (line.Contains("Reference Include=\"PresentationFramework\""))
                                {
                                    AllowedReferences["System.Windows.Controls"] = true;
                                    AllowedReferences["System.Windows.Data"] = true;
                                    AllowedReferences["System.Windows.Shapes"] = true;
                                }
                                else if (line.Contains("Reference Include=\"PresentationCore\""))
                                {
                                    AllowedReferences["System.Windows"] = true;
                                    AllowedReferences["System.Windows.Documents"] = true;
                                    AllowedReferences["System.Windows.Input"] = true;
                                    AllowedReferences["System.Windows.Media"] = true;
                                    AllowedReferences["System.Windows.Media.Imaging"] = true;
                                    AllowedReferences["System.Windows.Navigation"] = true;
                                }
                            }
                        }
                        catch
                        {
                        }
                        continue;
                    }

                    // The scan ends at the first "</ItemGroup>" after a reference line, so
                    // references in later item groups are not read.
                    if (referencesFound && StringFunctions.TrimWhitespace(line).Contains("</ItemGroup>"))
                        break;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Splits a C# define list into the DEBUG and TRACE flags plus the other symbols in VB
        /// form. "DEBUG;TRACE;BETA;X64" gives both flags true, hasOtherConstants true and
        /// "BETA=True, X64=True". Debug and Trace match ignoring case; empty entries such as from
        /// "DEBUG;;" are skipped; an empty list gives "" with all flags false.
        /// </summary>
        private string GetDefineConstants(string constants, out bool hasOtherConstants, out bool defineDebug, out bool defineTrace)
        {
            hasOtherConstants = false;
            defineDebug = false;
            defineTrace = false;

            // A leading quote is removed, and a trailing one is removed only when a leading one
            // was.
            if (StringFunctions.StartsWithOrdinal(constants, "\""))
            {
                constants = constants.Substring(1);
                if (StringFunctions.EndsWithOrdinal(constants, "\""))
                    constants = constants.Substring(0, constants.Length - 1);
            }

            string result = "";
            string[] symbols = TextFunctions.SplitText(constants, ';', false);
            for (int index = 0; index < symbols.Length; index++)
            {
                if (symbols[index].Trim().Length != 0)
                {
                    if (TextFunctions.EqualsIgnoreCase(symbols[index].Trim(), "Debug"))
                    {
                        defineDebug = true;
                    }
                    else if (TextFunctions.EqualsIgnoreCase(symbols[index].Trim(), "Trace"))
                    {
                        defineTrace = true;
                    }
                    else
                    {
                        // The first other symbol has no separator before it; later ones are joined
                        // with ", ".
                        if (hasOtherConstants)
                            result += ", ";
                        else
                            hasOtherConstants = true;

                        result = result + symbols[index].Trim() + "=True";
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Raised on the thread that started the worker. A ProgressPercentage of -1 carries a pass
        /// title; any other value is the index of the file being processed, not a percentage.
        /// </summary>
        private void ConvertFilesWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == -1)
            {
                ConverterHost.ProgressForm.SetPassTitle((string)e.UserState);
                return;
            }
            ConverterHost.ProgressForm.ShowFileProgress((string)e.UserState, e.ProgressPercentage);
        }

        /// <summary>
        /// Keeps the worker's exception, null on success, for ConvertCodeFiles to rethrow.
        /// </summary>
        private void ConvertFilesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ConvertFilesError = e.Error;
        }

        /// <summary>
        /// On the command line "Second" prints "Second pass..."; in the UI the form gets "Second
        /// pass:" through the -1 marker.
        /// </summary>
        private void ReportPass(string passName)
        {
            if (ConverterHost.IsCommandLine)
                Console.WriteLine(passName + " pass...");
            else
                ConvertFilesWorker.ReportProgress(-1, passName + " pass:");
        }

        /// <summary>
        /// Command-line runs report passes only, not files.
        /// </summary>
        private void ReportFile(int fileIndex, CodeFile codeFile)
        {
            if (!ConverterHost.IsCommandLine)
                ConvertFilesWorker.ReportProgress(fileIndex, codeFile.DisplayName);
        }

        /// <summary>
        /// Runs one type-information pass over every file, numbering files from 0 for progress.
        /// Returns false as soon as conversion is cancelled, so the caller stops before the next
        /// pass.
        /// </summary>
        private bool CollectTypeInformation(Dictionary<string, CodeFile> codeFiles, string passName, TypeInfoPass pass)
        {
            ReportPass(passName);
            int fileIndex = -1;
            foreach (string key in codeFiles.Keys)
            {
                fileIndex++;
                ReportFile(fileIndex, codeFiles[key]);
                TypeInfo.CollectTypeInformation(codeFiles[key].Text, pass, false, Path.GetFileName(codeFiles[key].DestinationPath), "");
                if (App.ConversionCancelled)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the seven passes over all code files, each pass finishing for every file before the
        /// next begins: preprocessing, four type-information passes in a fixed order, conversion,
        /// then finishing. Cancellation after any file returns at once, and because files are
        /// written only in the last loop, a cancelled run writes no converted file. On the command
        /// line it is called directly, with a null sender, on the calling thread.
        /// </summary>
        private void ConvertFilesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ConversionWork work = e.Argument as ConversionWork;
            App.CurrentPhase = App.PreprocessPhase;

            Dictionary<string, CodeFile> codeFiles = new Dictionary<string, CodeFile>();
            // Keyed by destination path, so the passes below see each destination file once.
            work.LoadCodeFiles(codeFiles);

            ReportPass("First");
            int fileIndex = -1;
            foreach (string key in codeFiles.Keys)
            {
                fileIndex++;
                ReportFile(fileIndex, codeFiles[key]);
                int count;
                // Each file's text is replaced by the preprocessed text, and the count it reports
                // adds to the run's conversion count.
                codeFiles[key].SetText(Preprocessor.Process(codeFiles[key].Text, out count, false, false, codeFiles[key].SourcePath, false));
                work.AddConversionCount(count);
                if (App.ConversionCancelled)
                    return;
            }

            App.CurrentPhase = App.ConvertPhase;

            if (!CollectTypeInformation(codeFiles, "Second", TypeInfoPass.TypesIndexersStaticsAndAssemblyBaseClassMembers))
                return;
            if (!CollectTypeInformation(codeFiles, "Third", TypeInfoPass.BaseClasses))
                return;
            if (!CollectTypeInformation(codeFiles, "Fourth", TypeInfoPass.Members))
                return;
            if (!CollectTypeInformation(codeFiles, "Fifth", TypeInfoPass.UserBaseClassMembers))
                return;

            ReportPass("Sixth");
            fileIndex = -1;
            foreach (string key in codeFiles.Keys)
            {
                fileIndex++;
                ReportFile(fileIndex, codeFiles[key]);
                // Conversion and finishing each replace the file's text, so each pass reads the
                // output of the pass before.
                codeFiles[key].SetText(CodeConverter.ConvertCode(codeFiles[key].Text, false, false, null, false, Path.GetFileName(codeFiles[key].DestinationPath)));
                if (App.ConversionCancelled)
                    return;
            }

            ReportPass("Seventh");
            fileIndex = -1;
            foreach (string key in codeFiles.Keys)
            {
                fileIndex++;
                ReportFile(fileIndex, codeFiles[key]);
                codeFiles[key].SetText(CodeConverter.FinishConversion(codeFiles[key].Text, codeFiles[key].SourcePath, false));
                if (App.ConversionCancelled)
                    return;
            }

            foreach (string key in codeFiles.Keys)
            {
                // Leading line breaks are trimmed and each file is written in the encoding it was
                // read with.
                FileFunctions.WriteFile(codeFiles[key].DestinationPath, codeFiles[key].Text.TrimStart('\n', '\r'), codeFiles[key].Encoding);
            }
        }

        /// <summary>
        /// Converts the given code files. In the UI the worker runs the passes while this thread
        /// calls Application.DoEvents until IsBusy clears; that pumping lets the progress form
        /// update and raises the completed event on this thread, which is how a worker exception
        /// reaches ConvertFilesError to be rethrown here. On the command line the passes run
        /// directly. The finally clears App.ConvertingFiles and ends progress even when an
        /// exception or cancellation ends the run.
        /// </summary>
        public void ConvertCodeFiles(List<string> codeFiles, string destinationFolder, out int conversionCount, List<string> codeFileSubfolders, bool isPartOfSolution)
        {
            App.ConvertingFiles = true;
            try
            {
                conversionCount = 0;

                if (!ConverterHost.IsCommandLine)
                    ConverterHost.ProgressForm.StartProgress(codeFiles.Count);

                ConversionWork work = new ConversionWork(isPartOfSolution, codeFiles, destinationFolder, codeFileSubfolders);
                if (ConverterHost.IsCommandLine)
                {
                    ConvertFilesWorker_DoWork(null, new DoWorkEventArgs(work));
                }
                else
                {
                    // Cleared before each run so a failure from an earlier run is not thrown
                    // again.
                    ConvertFilesError = null;
                    ConvertFilesWorker.RunWorkerAsync(work);
                    while (ConvertFilesWorker.IsBusy)
                    {
                        Application.DoEvents();
                    }
                    if (ConvertFilesError != null)
                        throw ConvertFilesError;
                }

                // Read only after the passes have ended, when the worker no longer changes the
                // count.
                conversionCount = work.ConversionCount;
            }
            finally
            {
                App.ConvertingFiles = false;

                if (!ConverterHost.IsCommandLine)
                    ConverterHost.ProgressForm.EndProgress();
            }
        }

        public void ConvertSolutionFileText(ref string solutionText)
        {
            ProjectFiles.ConvertSolutionFileText(ref solutionText);
        }

        /// <summary>
        /// Adapts a XAML file for the VB project. When KeepRootNamespace is set, the root namespace
        /// is dropped from the Class attribute: with RootNamespace "Demo",
        /// x:Class="Demo.MainWindow" becomes x:Class="MainWindow". App.xaml is renamed to
        /// Application.xaml, and every "App.xaml" in filePath changes with it. C# access modifiers
        /// in Modifier attributes become VB keywords.
        /// </summary>
        public void ConvertXamlFile(ref string xamlText, ref string fileName, ref string filePath)
        {
            if (Options.ConvertOptions.KeepRootNamespace && RootNamespace.Length > 0)
                xamlText = xamlText.Replace(":Class=\"" + RootNamespace + ".", ":Class=\"");

            StringBuilder result;
            if (TextFunctions.EqualsIgnoreCase(fileName, "App.xaml"))
            {
                string oldFileName = fileName;
                fileName = "Application.xaml";
                filePath = filePath.Replace(oldFileName, fileName);
            }

            result = new StringBuilder();
            foreach (string xamlLine in TextFunctions.SplitLines(xamlText))
            {
                // Trailing carriage returns are trimmed so the "\r\n" joins below do not double
                // them.
                string line = xamlLine.TrimEnd('\r');
                // The check ignores case but the replacements don't, so only lowercase modifier
                // values are converted. Each pattern includes the closing quote, so "protected"
                // does not match inside "protected internal", and both orders of the combined
                // modifier become "Protected Friend".
                if (StringFunctions.IndexOfIgnoreCase(line, "Modifier=") > -1)
                {
                    line = line.Replace("Modifier=\"public\"", "Modifier=\"Public\"");
                    line = line.Replace("Modifier=\"private\"", "Modifier=\"Private\"");
                    line = line.Replace("Modifier=\"internal\"", "Modifier=\"Friend\"");
                    line = line.Replace("Modifier=\"protected\"", "Modifier=\"Protected\"");
                    line = line.Replace("Modifier=\"protected internal\"", "Modifier=\"Protected Friend\"");
                    line = line.Replace("Modifier=\"internal protected\"", "Modifier=\"Protected Friend\"");
                }

                if (result.Length == 0)
                    result.Append(line);
                else
                    result.Append("\r\n" + line);
            }
            xamlText = result.ToString();
        }

        /// <summary>
        /// Records the class named by the first Class attribute in a XAML file, its ClassModifier
        /// ("public" when that attribute is missing, "" when its value is unclosed) and a base type
        /// from the root element. "&lt;Window x:Class=\"Demo.MainWindow\"&gt;" gives
        /// "Demo.MainWindow", "public" and, if the type name comes back as "Window",
        /// "System.Windows.Window". A file without a Class attribute or without its closing quote
        /// adds nothing.
        /// </summary>
        private void AddWpfWindowInfo(string xamlText)
        {
            // ":Class=\"" needs '=' right after Class, so it does not match ":ClassModifier=\"".
            int classIndex = StringFunctions.IndexOfIgnoreCase(xamlText, ":Class=\"");
            if (classIndex > -1)
            {
                // The quote found here is the one ending the matched pattern, so openingQuote is
                // always a valid index.
                int openingQuote = xamlText.IndexOf('"', classIndex);
                int closingQuote = xamlText.IndexOf('"', openingQuote + 1);
                if (closingQuote > -1)
                {
                    string className = xamlText.Substring(openingQuote + 1, closingQuote - openingQuote - 1);
                    string classModifier = "";
                    int modifierIndex = StringFunctions.IndexOfIgnoreCase(xamlText, ":ClassModifier=\"");
                    int rootElementStart, tagStart;
                    if (modifierIndex > -1)
                    {
                        int modifierOpeningQuote = xamlText.IndexOf('"', modifierIndex);
                        int modifierClosingQuote = xamlText.IndexOf('"', modifierOpeningQuote + 1);
                        if (modifierClosingQuote > -1)
                            classModifier = xamlText.Substring(modifierOpeningQuote + 1, modifierClosingQuote - modifierOpeningQuote - 1);
                    }
                    else
                    {
                        classModifier = "public";
                    }

                    rootElementStart = -1;
                    tagStart = -1;
                    // The root element is the first '<' followed by a letter or underscore, which
                    // skips an XML declaration "<?xml" and comments "<!--".
                    while (rootElementStart == -1)
                    {
                        tagStart = xamlText.IndexOf('<', tagStart + 1);
                        if (tagStart == -1)
                            break;
                        if (tagStart + 1 < xamlText.Length && CharFunctions.IsLetterOrUnderscore(xamlText[tagStart + 1]))
                            rootElementStart = tagStart;
                    }

                    if (rootElementStart > -1)
                    {
                        string baseType;
                        string elementName = CharFunctions.GetIdentifier(xamlText.Substring(rootElementStart + 1), 0);
                        if (elementName.Length > 0)
                        {
                            baseType = TypeNameFunctions.GetTypeName(elementName, 0);
                            if (baseType == "Window")
                                baseType = "System.Windows.Window";
                        }
                        else
                        {
                            baseType = "";
                        }
                        WpfWindowInfos.Add(new WindowInfo(className, classModifier, baseType));
                    }
                }
            }
        }

        /// <summary>
        /// Linear search in insertion order; the first WindowInfo that recognises className wins.
        /// On a miss both outputs are "" and the result is false.
        /// </summary>
        public bool GetWpfWindowInfo(string className, out string classModifier, out string baseType)
        {
            foreach (WindowInfo windowInfo in WpfWindowInfos)
            {
                if (windowInfo.TryGetInfo(className, out classModifier, out baseType))
                    return true;
            }
            classModifier = "";
            baseType = "";
            return false;
        }

        /// <summary>
        /// Carries one run's inputs to the worker and totals the counts the preprocessing pass
        /// reports.
        /// </summary>
        private class ConversionWork
        {
            private readonly List<string> codeFiles;
            private readonly List<string> codeFileSubfolders;
            private readonly string destinationFolder;
            public readonly bool IsPartOfSolution;

            public int ConversionCount { get; private set; }

            public ConversionWork(bool isPartOfSolution, List<string> codeFiles, string destinationFolder, List<string> codeFileSubfolders)
            {
                IsPartOfSolution = isPartOfSolution;
                this.codeFiles = codeFiles;
                this.destinationFolder = destinationFolder;
                this.codeFileSubfolders = codeFileSubfolders;
            }

            public void AddConversionCount(int count)
            {
                ConversionCount += count;
            }

            /// <summary>
            /// Reads each code file with its encoding and keys it by the destination path from
            /// GetDestinationFilePath; codeFiles and codeFileSubfolders are read by the same index
            /// and must be the same length. Two sources mapping to the same destination leave only
            /// the later one. Each source path is also recorded in the singleton's upper-cased
            /// source file set.
            /// </summary>
            public void LoadCodeFiles(Dictionary<string, CodeFile> loadedFiles)
            {
                for (int index = 0; index < codeFiles.Count; index++)
                {
                    string text;
                    Encoding encoding;
                    FileFunctions.ReadFile(codeFiles[index], out text, out encoding);
                    string destinationFile = ConvertProject.Instance.GetDestinationFilePath(Path.GetFileName(codeFiles[index]), destinationFolder, codeFileSubfolders[index], true);
                    loadedFiles[destinationFile] = new CodeFile(text, encoding, codeFiles[index], destinationFile);
                    ConvertProject.Instance.SourceProjectFiles_Add(codeFiles[index]);
                }
            }
        }
    }
}
