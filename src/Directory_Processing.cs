static partial class Directory_Processing
{
    /// <summary>
    /// Mirrors the source tree into the destination tree one directory per call and recurses into
    /// every subdirectory. When App.countProgrammingStatements is set, it also adds the code lines
    /// of each directory's source code files to the running total passed by ref. The total counts
    /// only files that sit directly in each visited directory, because subdirectories are reached
    /// through the recursion below.
    /// </summary>
    internal static void CreateDirectoriesAndCountStatements(string sourceDirPath, string destinationDirPath, string fullPath2delete, string fullPath2add, ref int numProgrammingStatements)
    {
        // A destination directory that already exists is left as it is, so calling this again on
        // the same tree only creates what is missing.
        if (!System.IO.Directory.Exists(destinationDirPath))
            System.IO.Directory.CreateDirectory(destinationDirPath);

        if (App.countProgrammingStatements)
        {
            const string searchPattern = "*.*";

            // GetFiles here lists only the files directly in this directory, and the recursion at
            // the end reaches the rest of the tree.
            string[] filePaths = System.IO.Directory.GetFiles(sourceDirPath, searchPattern);
            if (filePaths != null && filePaths.Length > 0)
            {
                for (int fileCounter = 0; fileCounter < filePaths.Length; fileCounter++)
                {
                    // Only files whose path ends with the source code extension are read. Other
                    // files are not counted.
                    bool isCodeFile = StringFunctions.EndsWithInsensitive(filePaths[fileCounter], App._sourceCodeFileExtension, false, false);

                    if (isCodeFile)
                    {
                        string fileContent;
                        IO_Utilities.ReadTextFromFile(filePaths[fileCounter], out fileContent);

                        string[] fileLines = StringFunctions.StringToLines(fileContent);

                        int numStatements = 0;
                        for (int i = 0; i < fileLines.Length; i++)
                        {
                            // A line counts when it has any non-whitespace text and its trimmed
                            // start does not begin with App._commentStarter. For example, a file
                            // made of a blank line, a whole-line comment and one assignment counts
                            // 1. Comments placed after code on the same line do not stop that line
                            // from counting.
                            if (fileLines[i].Trim().Length > 0 && !StringSearch.StartsWithInsensitive(fileLines[i].TrimStart(), App._commentStarter))
                                numStatements++;
                        }

                        // Adds this file's count to the total that is shared across the whole
                        // recursion through the ref parameter.
                        if (isCodeFile)
                            numProgrammingStatements += numStatements;
                    }
                }
            }
        }

        // Recursion happens whether or not counting is enabled, so the directory mirroring always
        // covers the whole tree.
        string[] directories = System.IO.Directory.GetDirectories(sourceDirPath);
        for (int directoryCounter = 0; directoryCounter < directories.Length; directoryCounter++)
        {
            // The destination path of a subdirectory comes from its source path with
            // fullPath2delete swapped for fullPath2add. For example, C:\In\Proj\Sub with delete
            // C:\In and add C:\Out becomes C:\Out\Proj\Sub. string.Replace swaps every occurrence,
            // not only the leading one.
            string destinationDirectory = directories[directoryCounter].Replace(fullPath2delete, fullPath2add);
            CreateDirectoriesAndCountStatements(directories[directoryCounter], destinationDirectory, fullPath2delete, fullPath2add, ref numProgrammingStatements);
        }
    }

    /// <summary>
    /// Walks the tree depth first and rewrites, in place, every file with the target code
    /// extension. Each file's text goes through CodeCleanup.FinalizeCode and is saved back with the
    /// encoding detected when it was read. The walk stops as soon as App.cancellingProcess is set.
    /// </summary>
    internal static void FinalizeConvertedCodeFiles(string directoryPath)
    {
        string[] filePaths = System.IO.Directory.GetFiles(directoryPath, "*" + App._targetCodeFileExtension);
        if (filePaths != null && filePaths.Length > 0)
        {
            for (int fileCounter = 0; fileCounter < filePaths.Length; fileCounter++)
            {
                string fileContent;
                System.Text.Encoding encoding;
                IO_Utilities.ReadTextFromFile(filePaths[fileCounter], out fileContent, out encoding);
                fileContent = CodeCleanup.FinalizeCode(fileContent);
                // Cancellation is checked after the cleanup and before the write, so a file whose
                // cleanup was interrupted keeps its previous content on disk.
                if (App.cancellingProcess)
                    return;

                // Only leading newline and carriage-return characters are stripped, so leading
                // spaces or tabs on the first code line survive.
                IO_Utilities.WriteTextToFile(filePaths[fileCounter], fileContent.TrimStart('\n', '\r'), encoding);
            }
        }

        foreach (string subdirectory in System.IO.Directory.GetDirectories(directoryPath))
        {
            FinalizeConvertedCodeFiles(subdirectory);
            // Checked after each subdirectory, so a cancellation raised deep in the tree also
            // stops the remaining sibling folders.
            if (App.cancellingProcess)
                return;
        }
    }

    /// <summary>
    /// Handles the App_Code part of a web site. Folders inside App_Code get their non-code files
    /// copied and their code files queued. When the call for the App_Code folder itself unwinds, it
    /// converts all queued files in one batch. sourceFilesList and rootNamespacesList are parallel
    /// lists shared across the recursion and are filled in the same order. isPartOfWebSite is also
    /// shared by ref and carries the App_Code state down to subfolders.
    /// </summary>
    internal static void ConvertWebSiteCodeFiles(string sourceDirPath, string destinationDirPath, string fullPath2delete, string fullPath2add, ref int numProgrammingStatements, ref bool isPartOfWebSite, System.Collections.Generic.List<string> sourceFilesList, System.Collections.Generic.List<string> rootNamespacesList)
    {
        bool isAppCodeFolder = false;
        // Entering a folder whose path ends in App_Code marks it, and everything below it, as web
        // site code. A path such as ...\App_Code\Data contains App_Code but does not end with it,
        // so it keeps the value inherited from its parent. A path with no App_Code segment at all
        // resets the flag to false.
        if (StringFunctions.EndsWithInsensitive(sourceDirPath, System.IO.Path.DirectorySeparatorChar + "App_Code", true, false))
        {
            isPartOfWebSite = true;
            isAppCodeFolder = true;
        }
        else if (StringFunctions.IndexOfInsensitive(sourceDirPath, System.IO.Path.DirectorySeparatorChar + "App_Code", 0, true, false) == -1)
            isPartOfWebSite = false;

        const string searchPattern = "*.*";

        if (isPartOfWebSite)
        {
            string[] filePaths = System.IO.Directory.GetFiles(sourceDirPath, searchPattern);
            for (int fileCounter = 0; fileCounter < filePaths.Length; fileCounter++)
            {
                string fileName = System.IO.Path.GetFileName(filePaths[fileCounter]);
                if (!StringFunctions.EndsWithInsensitive(fileName, App._sourceCodeFileExtension, false, false))
                {
                    // Non-code files are copied with their attributes straight into the
                    // destination folder. That folder is expected to exist already, because
                    // nothing here creates it.
                    IO_Utilities.CopyWithAttributes(filePaths[fileCounter], destinationDirPath + System.IO.Path.DirectorySeparatorChar + fileName);
                }
            }

            string[] codeFilePaths = System.IO.Directory.GetFiles(sourceDirPath, "*" + App._sourceCodeFileExtension);
            if (codeFilePaths.Length > 0)
            {
                // Code files are only queued here. The actual conversion happens once, in the call
                // for the App_Code folder, after its whole subtree has been visited.
                sourceFilesList.AddRange(codeFilePaths);

                string rootNamespace = "";
                if (isAppCodeFolder)
                    rootNamespace = "";
                else
                {
                    // The path is upper-cased so the App_Code segment is found in any letter case.
                    // The offset stays valid for the original path because the uppercase and
                    // mixed-case segments have the same length. For example,
                    // C:\Site\App_Code\Data\Sql gives the root namespace Data\Sql, with the
                    // separator left in.
                    int position = StringSearch.IndexOfCaseSensitive(sourceDirPath.ToUpper(), System.IO.Path.DirectorySeparatorChar + "APP_CODE" + System.IO.Path.DirectorySeparatorChar);
                    if (position > -1)
                        rootNamespace = sourceDirPath.Substring(position + (System.IO.Path.DirectorySeparatorChar + "App_Code" + System.IO.Path.DirectorySeparatorChar).Length);
                }

                // Adds one root namespace entry per queued file so that index i of
                // rootNamespacesList always belongs to index i of sourceFilesList.
                string[] rootNamespaces = new string[codeFilePaths.Length];
                for (int i = 0; i < rootNamespaces.Length; i++)
                    rootNamespaces[i] = rootNamespace;

                rootNamespacesList.AddRange(rootNamespaces);
            }
        }

        // Subfolders are visited before the conversion below. This order matters: when the
        // App_Code call reaches the batch step, the lists already hold the files of App_Code and
        // of every folder beneath it.
        string[] directories = System.IO.Directory.GetDirectories(sourceDirPath);
        for (int counter = 0; counter < directories.Length; counter++)
        {
            string destinationDirectory = directories[counter].Replace(fullPath2delete, fullPath2add);
            ConvertWebSiteCodeFiles(directories[counter], destinationDirectory, fullPath2delete, fullPath2add, ref numProgrammingStatements, ref isPartOfWebSite, sourceFilesList, rootNamespacesList);
            if (App.cancellingProcess)
                return;
        }

        // Only the call made for the App_Code folder itself converts the batch. Calls for its
        // subfolders only add to the lists.
        if (isAppCodeFolder && sourceFilesList.Count > 0)
        {
            int numStatements;
            FileConversionProcess.ConvertMainProjectFiles(sourceFilesList, destinationDirPath, out numStatements, rootNamespacesList, true);
            if (App.cancellingProcess)
                return;

            // Both lists are emptied together after a batch, so they stay aligned and a later
            // App_Code folder elsewhere in the tree starts from empty lists.
            sourceFilesList.Clear();
            rootNamespacesList.Clear();
            // The statement count is added only after a batch completes without cancellation.
            numProgrammingStatements += numStatements;
        }
    }

    /// <summary>
    /// Returns true exactly when web.config exists directly in the given folder. As a side effect,
    /// it registers the namespaces and the assembly references that the file declares. A parsing
    /// failure in the assembly loop is swallowed and the method still returns true. The namespace
    /// pass runs outside the try block, so an exception there reaches the caller.
    /// </summary>
    internal static bool IsWebSite(string projWebFilePath)
    {
        string webConfigPathName = projWebFilePath + System.IO.Path.DirectorySeparatorChar + "web.config";
        if (System.IO.File.Exists(webConfigPathName))
        {
            string webConfigContent = "";
            IO_Utilities.ReadTextFromFile(webConfigPathName, out webConfigContent);

            AddNamespaceReferences(webConfigContent);

            try
            {
                int namespaceStart = -1;
                // The search starts at namespaceStart + 1, which is 0 on the first pass. Each
                // later pass starts just past the previous match, so every occurrence is visited
                // once and the loop ends when none is left.
                while ((namespaceStart = StringFunctions.IndexOfInsensitive(webConfigContent, "add assembly=\"", namespaceStart + 1, false, false)) > -1)
                {
                    // This index points at the opening quote of the attribute value.
                    int firstQuoteIndex = namespaceStart + "add assembly=".Length;
                    string nameString = StringFunctions.StringBufferBeforeChar(webConfigContent.Substring(firstQuoteIndex));
                    // The first and last characters are dropped on the assumption that the
                    // extracted text is the quoted value with both quotes. Text shorter than two
                    // characters makes Substring throw, and the empty catch then ends the whole
                    // loop.
                    nameString = nameString.Substring(1, nameString.Length - 2);
                    string sourceAssemblySuffix = Directory_Detection.GetSourceAssemblyPathSuffix(nameString);
                    // PathExists may rewrite the suffix through ref, and the possibly changed
                    // suffix is what gets registered. A name that matches neither a known source
                    // assembly nor an existing folder is ignored.
                    if (Directory_Detection.SourceAssemblies.PathExists(ref sourceAssemblySuffix))
                    {
                        ProjectFile_Processing.AddSingleFilePathName(sourceAssemblySuffix);
                    }
                    else if (Directory_Detection.FolderPathExists(nameString))
                    {
                        Directory_Detection.References.AddReferencePath(nameString, false);
                    }
                }
            }
            catch
            {
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Registers each value of an add namespace= attribute found in the config text. It uses the
    /// same quote-stripping scan as the assembly loop in IsWebSite, but with no exception handling
    /// of its own.
    /// </summary>
    private static void AddNamespaceReferences(string webConfigContent)
    {
        int namespaceStart = -1;
        while ((namespaceStart = StringFunctions.IndexOfInsensitive(webConfigContent, "add namespace=\"", namespaceStart + 1, false, false)) > -1)
        {
            int firstQuoteIndex = namespaceStart + "add namespace=".Length;
            string nameString = StringFunctions.StringBufferBeforeChar(webConfigContent.Substring(firstQuoteIndex));
            nameString = nameString.Substring(1, nameString.Length - 2);

            NamespaceImports.AddNamespaceReference(nameString);
        }
    }

    /// <summary>
    /// Adds every .dll found directly in the bin folder, not in its subfolders, as a reference
    /// path. A missing bin folder adds nothing, and any exception is ignored.
    /// </summary>
    internal static void AddBinAssemblyReferences(string projWebFilePath)
    {
        try
        {
            string binDirectoryPath = projWebFilePath + System.IO.Path.DirectorySeparatorChar + "bin";
            if (System.IO.Directory.Exists(binDirectoryPath))
            {
                string[] assemblyPaths = System.IO.Directory.GetFiles(binDirectoryPath, "*.dll");
                for (int i = 0; i < assemblyPaths.Length; i++)
                    Directory_Detection.References.AddReferencePath(assemblyPaths[i], false);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Converts or copies everything except code conversion of App_Code: designer and code-behind
    /// files, .config and .webinfo files, and plain resources. It relies on the destination tree
    /// already existing. A folder with no destination counterpart is skipped together with its
    /// whole subtree.
    /// </summary>
    internal static void ConvertOtherFiles(string sourceDirPath, string destinationDirPath, string fullPath2delete, string fullPath2add)
    {
        if (!System.IO.Directory.Exists(destinationDirPath))
        {
            return;
        }

        // bin, obj and App_Code folders return before the recursion, so nothing beneath them is
        // processed here. App_Code is covered by ConvertWebSiteCodeFiles.
        if (StringFunctions.EndsWithInsensitive(sourceDirPath, System.IO.Path.DirectorySeparatorChar + "bin", true, false) || StringFunctions.EndsWithInsensitive(sourceDirPath, System.IO.Path.DirectorySeparatorChar + "obj", true, false))
        {
            return;
        }

        if (StringFunctions.EndsWithInsensitive(sourceDirPath, System.IO.Path.DirectorySeparatorChar + "App_Code", true, false))
        {
            return;
        }

        // Two passes run over the same array. The first pass gathers code files and control
        // metadata and blanks out files to skip. The second pass converts or copies what is left.
        // Blanking an entry instead of removing it keeps the indexes equal to the progress
        // counter.
        string[] filePaths = System.IO.Directory.GetFiles(sourceDirPath, "*.*");
        if (filePaths != null && filePaths.Length > 0)
        {
            var designerCodeFilesList = new System.Collections.Generic.List<string>();
            var designerCodeFilesPathNames = new System.Collections.Generic.List<string>();
            int fileCounter;

            for (fileCounter = 0; fileCounter < filePaths.Length; fileCounter++)
            {
                if (FileConversionProcess.MayBeCodeOrDesignerFileToSkip(filePaths[fileCounter]))
                {
                    filePaths[fileCounter] = "";
                    continue;
                }

                if (StringFunctions.EndsWithInsensitive(filePaths[fileCounter], App._sourceCodeFileExtension, false, false))
                {
                    designerCodeFilesList.Add(filePaths[fileCounter]);
                    // Each queued code file gets an empty entry in the list that is passed to
                    // ConvertMainProjectFiles as the root namespaces, keeping the two lists the
                    // same length.
                    designerCodeFilesPathNames.Add("");
                    // Removing the code extension gives the markup file the code belongs to. For
                    // example, Default.aspx followed by the code extension maps back to
                    // Default.aspx. Its controls are only scanned if that file exists.
                    string fileName = filePaths[fileCounter].Substring(0, filePaths[fileCounter].Length - App._sourceCodeFileExtension.Length);
                    if (System.IO.File.Exists(fileName))
                    {
                        string aspxCsFileContent;
                        IO_Utilities.ReadTextFromFile(fileName, out aspxCsFileContent);
                        int inheritsIndex = StringSearch.IndexOfInsensitive(aspxCsFileContent, "Inherits=\"");
                        if (inheritsIndex > -1)
                        {
                            // Searching for a quote from the start of the Inherits=" match lands
                            // on the quote inside that match. So Inherits="MyApp.Default" yields
                            // MyApp.Default as the class name.
                            int startIndex = StringSearch.IndexOfInsensitive(aspxCsFileContent, "\"", inheritsIndex);
                            int endIndex = StringSearch.IndexOfInsensitive(aspxCsFileContent, "\"", startIndex + 1);
                            if (endIndex > -1)
                            {
                                string inheritsValue = aspxCsFileContent.Substring(startIndex + 1, endIndex - startIndex - 1).Trim();

                                int tagPosition = -1;
                                const string tagStarter = "<asp:";
                                // Every <asp: tag in the markup is visited. The search restarts
                                // just after the previous tag start, and an empty type name skips
                                // that tag.
                                while ((tagPosition = StringSearch.IndexOfInsensitive(aspxCsFileContent, tagStarter, tagPosition + 1)) > -1)
                                {
                                    int tagNamePosition = tagPosition + tagStarter.Length;
                                    string serverControlType = Web_Server_Controls_Conversion.StringBufferBeforeChar(aspxCsFileContent.Substring(tagNamePosition));
                                    if (serverControlType.Length > 0)
                                    {
                                        string fullServerControlType;
                                        // A bare name such as Button becomes
                                        // System.Web.UI.WebControls.Button. A name that already
                                        // contains a dot is used unchanged.
                                        if (serverControlType.IndexOf('.') > -1)
                                            fullServerControlType = serverControlType;
                                        else
                                            fullServerControlType = "System.Web.UI.WebControls." + serverControlType;

                                        // The id is searched after the tag name and only counts
                                        // if it lies before the end of this tag.
                                        int idStartPosition = StringFunctions.IndexOfWholeWordInsensitive(aspxCsFileContent, "id=\"", tagNamePosition + serverControlType.Length, false, false);
                                        int tagEndPosition = aspxCsFileContent.IndexOf('>', tagNamePosition);
                                        // When no '>' follows the tag name at all, an id found
                                        // anywhere after the tag is still accepted.
                                        if (idStartPosition > -1 && (tagEndPosition == -1 || idStartPosition < tagEndPosition))
                                        {
                                            int idValueStartIndex = StringSearch.IndexOfInsensitive(aspxCsFileContent, "\"", idStartPosition);
                                            int idValueEndIndex = StringSearch.IndexOfInsensitive(aspxCsFileContent, "\"", idValueStartIndex + 1);
                                            if (idValueEndIndex > -1)
                                            {
                                                string idValue = aspxCsFileContent.Substring(idValueStartIndex + 1, idValueEndIndex - idValueStartIndex - 1).Trim();
                                                // Each control is recorded with its id, the page
                                                // class from Inherits and its full type. An id value
                                                // without a closing quote registers nothing.
                                                WebServerControls.AddWebServerControl(idValue, inheritsValue, fullServerControlType);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // All code files of this folder are converted together into the destination folder.
            // The statement count returned here is not added to any total.
            if (designerCodeFilesList.Count > 0)
            {
                int numStatements;
                FileConversionProcess.ConvertMainProjectFiles(designerCodeFilesList, destinationDirPath, out numStatements, designerCodeFilesPathNames, true);
                if (App.cancellingProcess)
                    return;
            }

            try
            {
                // The progress loop is sized to the whole array, blanked entries included.
                // DoWorkLoopEnd sits in finally so the progress display is closed even if an
                // exception escapes the loop.
                AppUI.MainForm.DoWorkLoopIndeterminate(filePaths.Length);
                for (fileCounter = 0; fileCounter < filePaths.Length; fileCounter++)
                {
                    AppUI.MainForm.DoWorkIteration(filePaths[fileCounter], fileCounter + 1);
                    if (filePaths[fileCounter].Length > 0)
                    {
                        // Only .config and .webinfo files are converted as text. Every other
                        // surviving file falls through to the copy branch.
                        if (StringFunctions.EndsWithInsensitive(filePaths[fileCounter], ".config", true, false) || StringFunctions.EndsWithInsensitive(filePaths[fileCounter], ".webinfo", true, false))
                        {
                            string fileContent = "";
                            System.Text.Encoding encoding;
                            try
                            {
                                IO_Utilities.ReadTextFromFile(filePaths[fileCounter], out fileContent, out encoding);
                            }
                            catch
                            {
                                AppUI.DisplayToMessageBoxOrConsole("The file " + filePaths[fileCounter] + " could not be accessed. You'll have to copy and modify this file manually.");
                                // A file that cannot be read is reported and skipped, and nothing
                                // is written for it.
                                continue;
                            }

                            string convertedSourceFilePath = "";
                            // web.config is tested before the general .config case because it also
                            // ends in .config and needs its own conversion.
                            if (StringFunctions.EndsWithInsensitive(filePaths[fileCounter], System.IO.Path.DirectorySeparatorChar + "web.config", true, false))
                            {
                                FileConversionProcess.ConvertWebConfig(ref fileContent);
                            }
                            else if (StringFunctions.EndsWithInsensitive(filePaths[fileCounter], ".config", true, false))
                            {
                                Config_Conversion.ConvertConfig(ref fileContent);
                            }
                            else if (StringFunctions.EndsWithInsensitive(filePaths[fileCounter], ".webinfo", true, false))
                            {
                                // ConvertWebInfo may change the file path through ref. The output
                                // name built next comes from that possibly changed path.
                                Config_Conversion.ConvertWebInfo(ref fileContent, out convertedSourceFilePath, ref filePaths[fileCounter], sourceDirPath, destinationDirPath);
                            }

                            string convertedFilePath = destinationDirPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(filePaths[fileCounter]);
                            try
                            {
                                // Resetting the attributes to Normal clears a read-only flag on an
                                // earlier output, so the write below can replace it.
                                if (System.IO.File.Exists(convertedFilePath))
                                    System.IO.File.SetAttributes(convertedFilePath, System.IO.FileAttributes.Normal);
                                IO_Utilities.WriteTextToFile(convertedFilePath, fileContent, encoding);
                            }
                            catch
                            {
                                AppUI.DisplayToMessageBoxOrConsole("The file " + filePaths[fileCounter] + " could not be converted. You'll have to copy and modify this file manually.");
                                continue;
                            }
                        }
                        else
                        {
                            // Solution files, source code files, user settings and project files
                            // are left out of the copy. Code files were converted above, and
                            // solution and project files are converted by
                            // ConvertSolutionAndProjectFiles.
                            if (!StringFunctions.EndsWithInsensitive(filePaths[fileCounter], ".sln", true, false) && !StringFunctions.EndsWithInsensitive(filePaths[fileCounter], App._sourceCodeFileExtension, true, false) && !StringFunctions.EndsWithInsensitive(filePaths[fileCounter], ".user", true, false) && !StringFunctions.EndsWithInsensitive(filePaths[fileCounter], App._sourceProjectFileExtension, true, false) && !StringFunctions.EndsWithInsensitive(filePaths[fileCounter], ".vbdproj", true, false) && !StringFunctions.EndsWithInsensitive(filePaths[fileCounter], ".csdproj", true, false))
                                IO_Utilities.CopyWithAttributes(filePaths[fileCounter], destinationDirPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(filePaths[fileCounter]));
                        }
                    }
                }
            }
            finally
            {
                AppUI.MainForm.DoWorkLoopEnd();
            }
        }

        string[] directories = System.IO.Directory.GetDirectories(sourceDirPath);
        for (int directoryCounter = 0; directoryCounter < directories.Length; directoryCounter++)
        {
            string destinationDirectory = directories[directoryCounter].Replace(fullPath2delete, fullPath2add);
            // Each subfolder's destination is derived the same way as in
            // CreateDirectoriesAndCountStatements. Cancellation is checked after every subfolder.
            ConvertOtherFiles(directories[directoryCounter], destinationDirectory, fullPath2delete, fullPath2add);
            if (App.cancellingProcess)
                return;
        }
    }

    /// <summary>
    /// For one folder and then, recursively, each subfolder, it converts solution files, shared
    /// item files, shared project files and project files, in that order. Project conversions add
    /// their statement counts to the ref total. isWebSite is passed unchanged to every level.
    /// </summary>
    internal static void ConvertSolutionAndProjectFiles(string sourceDirPath, string destinationDirPath, string fullPath2delete, string fullPath2add, ref int numProgrammingStatements, bool isWebSite)
    {
        string[] solutionFilePaths = System.IO.Directory.GetFiles(sourceDirPath, "*.sln");
        for (int fileCounter = 0; fileCounter < solutionFilePaths.Length; fileCounter++)
        {
            string fileContent = "";
            System.Text.Encoding encoding;
            try
            {
                IO_Utilities.ReadTextFromFile(solutionFilePaths[fileCounter], out fileContent, out encoding);
            }
            catch
            {
                AppUI.DisplayToMessageBoxOrConsole("The file " + solutionFilePaths[fileCounter] + " could not be accessed. You'll have to copy and modify this file manually.");
                continue;
            }

            string sourcePathEnd;
            string destinationPathEnd;
            // The two root paths are reduced to their differing trailing parts, which are then
            // used to retarget localhost web site URLs. Replacement is skipped when the source
            // part has at most one character.
            IO_Utilities.GetDistinctPathEnds(fullPath2delete, fullPath2add, out sourcePathEnd, out destinationPathEnd);
            if (sourcePathEnd.Length > 1)
            {
                // Backslashes become forward slashes to match URL form. If the ends were \SiteVB
                // and \SiteCS, then localhost/SiteVB becomes localhost/SiteCS.
                fileContent = fileContent.Replace("localhost" + sourcePathEnd.Replace("\\", "/"), "localhost" + destinationPathEnd.Replace("\\", "/"));
                // This covers a URL written without a trailing slash right before its closing
                // quote, which the first replacement misses when the path end finishes with a
                // separator.
                fileContent = fileContent.Replace("localhost" + sourcePathEnd.Replace("\\", "/").TrimEnd('/') + "\"", "localhost" + destinationPathEnd.Replace("\\", "/").TrimEnd('/') + "\"");
            }

            // Only an extension directly followed by a quote is renamed, which matches project
            // paths quoted inside the solution.
            fileContent = fileContent.Replace(App._sourceProjectFileExtension + "\"", App._targetProjectFileExtension + "\"");
            Config_Conversion.ConvertSolution(ref fileContent);

            // The web site language entry is rewritten to whichever language the conversion
            // targets.
            if (App.targetLanguage == CodeLanguage.CSharpCode)
                fileContent = fileContent.Replace("DefaultWebSiteLanguage = \"Visual Basic\"", "DefaultWebSiteLanguage = \"Visual C#\"");
            else
                fileContent = fileContent.Replace("DefaultWebSiteLanguage = \"Visual C#\"", "DefaultWebSiteLanguage = \"Visual Basic\"");

            fileContent = fileContent.TrimStart();

            // A write failure is reported, and the next solution file is still processed.
            try
            {
                string convertedFilePath = destinationDirPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(solutionFilePaths[fileCounter]);
                if (System.IO.File.Exists(convertedFilePath))
                    System.IO.File.SetAttributes(convertedFilePath, System.IO.FileAttributes.Normal);
                IO_Utilities.WriteTextToFile(convertedFilePath, fileContent, encoding);
            }
            catch
            {
                AppUI.DisplayToMessageBoxOrConsole("The file " + solutionFilePaths[fileCounter] + " could not be converted. You'll have to copy and modify this file manually.");
            }
        }

        // Shared item and shared project files are read and written without a try block, so an I/O
        // failure on them reaches the caller.
        string[] sharedItemsFilePaths = System.IO.Directory.GetFiles(sourceDirPath, "*.projitems");
        for (int fileCounter = 0; fileCounter < sharedItemsFilePaths.Length; fileCounter++)
        {
            string fileContent;
            System.Text.Encoding encoding;
            IO_Utilities.ReadTextFromFile(sharedItemsFilePaths[fileCounter], out fileContent, out encoding);
            Config_Conversion.ConvertProjItems(ref fileContent);

            string convertedFilePath = destinationDirPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(sharedItemsFilePaths[fileCounter]);
            if (System.IO.File.Exists(convertedFilePath))
                System.IO.File.SetAttributes(convertedFilePath, System.IO.FileAttributes.Normal);
            IO_Utilities.WriteTextToFile(convertedFilePath, fileContent, encoding);
        }

        string[] sharedProjectFilePaths = System.IO.Directory.GetFiles(sourceDirPath, "*.shproj");
        for (int fileCounter = 0; fileCounter < sharedProjectFilePaths.Length; fileCounter++)
        {
            string fileContent;
            System.Text.Encoding encoding;
            IO_Utilities.ReadTextFromFile(sharedProjectFilePaths[fileCounter], out fileContent, out encoding);
            Config_Conversion.ConvertSharedProject(ref fileContent);

            string convertedFilePath = destinationDirPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(sharedProjectFilePaths[fileCounter]);
            if (System.IO.File.Exists(convertedFilePath))
                System.IO.File.SetAttributes(convertedFilePath, System.IO.FileAttributes.Normal);
            IO_Utilities.WriteTextToFile(convertedFilePath, fileContent, encoding);
        }

        string[] projectFilePaths;
        // The wildcard also matches zero characters, so *.vb*proj picks up both .vbproj and
        // .vbdproj, and likewise for the C# patterns.
        if (App.sourceLanguage == CodeLanguage.VBCode)
            projectFilePaths = System.IO.Directory.GetFiles(sourceDirPath, "*.vb*proj");
        else
            projectFilePaths = System.IO.Directory.GetFiles(sourceDirPath, "*.cs*proj");

        for (int fileCounter = 0; fileCounter < projectFilePaths.Length; fileCounter++)
        {
            string projectFileName = System.IO.Path.GetFileName(projectFilePaths[fileCounter]);
            // The output name swaps the project extension first and then the d-project extension.
            // For example, Web.vbdproj becomes Web.csdproj when converting from VB.
            projectFileName = StringFunctions.ReplaceInsensitive(projectFileName, App._sourceProjectFileExtension, App._targetProjectFileExtension, false, false, false);
            if (App.sourceLanguage == CodeLanguage.VBCode)
                projectFileName = StringFunctions.ReplaceInsensitive(projectFileName, ".vbdproj", ".csdproj", false, false, false);
            else
                projectFileName = StringFunctions.ReplaceInsensitive(projectFileName, ".csdproj", ".vbdproj", false, false, false);

            string convertedProjectFilePath = destinationDirPath + System.IO.Path.DirectorySeparatorChar + projectFileName;

            int numStatements;
            // The project is treated as a web site when either the caller detected one or the UI
            // option asks for it. Two outputs of the call are discarded.
            ProjectFile_Processing.ConvertProjectFile(sourceDirPath, projectFilePaths[fileCounter], destinationDirPath, convertedProjectFilePath, true, false, out numStatements, out string _, isWebSite || AppUI.convertAsWebSite, out int _);
            if (App.cancellingProcess)
                return;

            // The count is added only after the cancellation check, so a cancelled project adds
            // nothing to the total.
            numProgrammingStatements += numStatements;
        }

        string[] directories = System.IO.Directory.GetDirectories(sourceDirPath);
        for (int counter = 0; counter < directories.Length; counter++)
        {
            string destinationDirectory = directories[counter].Replace(fullPath2delete, fullPath2add);
            // Recursion into subfolders, with cancellation checked after each one.
            ConvertSolutionAndProjectFiles(directories[counter], destinationDirectory, fullPath2delete, fullPath2add, ref numProgrammingStatements, isWebSite);
            if (App.cancellingProcess)
                return;
        }
    }
}
