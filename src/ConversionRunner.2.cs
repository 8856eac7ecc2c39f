/*
 * Runs conversions started from the command line or the main window: a single file, a project, a
 * solution, a project group, or a whole folder tree. Command-line arguments are dispatched by
 * their count and by what the first path names. A solution run rewrites the solution file and then
 * converts each listed project in order. A folder run walks the source tree several times in a
 * fixed order: it counts lines and creates target folders, then handles solutions, shared and
 * project files, then App_Code batches, then the remaining code files and other files. State is
 * shared through AppState, App, ConversionSettings and the WebConversion and TypeCatalog
 * singletons, and App.ConversionCancelled is checked after each stage so that a cancel stops the
 * run at the next boundary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;

/// <summary>
/// Static entry points for the conversion commands; the private helpers below are recursive walks
/// over a source tree that mirror each folder into the matching target folder.
/// </summary>
static class ConversionRunner
{
	/// <summary>
	/// Opens an existing file with the shell's associated program. An empty path does nothing at
	/// all, and a missing file only shows an information message; the else belongs to the inner if,
	/// so it is never reached for an empty path.
	/// </summary>
	public static void OpenFile(string path)
	{
		if (path.Length > 0)
			if (File.Exists(path))
				Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });

			else
				Messages.ShowInformation("The file " + path + " was not found.");

	}

	/// <summary>
	/// Looks for files with the messages extension in the folder that holds path and shows them in
	/// a dialog. Busy state is held for the whole lookup, and the finally block releases it even
	/// when building the form throws.
	/// </summary>
	public static void ShowRemainingMessages(string path)
	{
		if (File.Exists(path))
		{
			AppState.BeginBusy();
			try
			{
				var folder = Path.GetDirectoryName(path);

				List<string> messageFiles = new List<string>();
				FileUtility.CollectFiles(folder, "*" + App.MessagesExtension, messageFiles);
				bool noMessages;
				// The form reads the collected files while it is being built and reports through
				// noMessages whether there is anything to show, so the check below comes after
				// construction.
				RemainingMessagesForm messagesForm = new RemainingMessagesForm(messageFiles, out noMessages);
				try
				{
					if (noMessages)
						Messages.ShowInformation(AppState.MainForm, "There are no remaining conversion messages for this item.");

					else
						messagesForm.ShowDialog(AppState.MainForm);

				}
				finally
				{
					// Disposal sits in the finally block, so the form is released whether the
					// dialog was shown or only the information box was.
					if (messagesForm is IDisposable)
						((IDisposable)messagesForm).Dispose();

				}

			}
			finally
			{
				AppState.EndBusy();
			}
		}
		else
			Messages.ShowInformation("The file " + path + " was not found.");

	}

	/// <summary>
	/// Only argumentCount is adjusted for a leading program path; for example, three entries with
	/// includesProgramPath true count as two arguments.
	/// </summary>
	public static void ProcessCommandLine(string[] args, bool includesProgramPath)
	{
		int argumentCount;

		if (includesProgramPath)
			argumentCount = args.Length - 1;

		else
			argumentCount = args.Length;

		// With two arguments, the first is matched in this order: project extension, .sln,
		// existing folder, existing file. The first match wins, and a first argument that matches
		// none of them does nothing.
		if (argumentCount == 2)
		{
			if (TextUtility.HasSuffix(args[0], -1, App.SourceProjectExtension, true, false, false))
			{
				var projectPath = Path.GetFullPath(args[0].Trim());

				var targetPath = Path.GetFullPath(args[1].Trim());

				AppState.MainForm.ProjectPath = projectPath;
				AppState.MainForm.TargetPath = targetPath;
				ProjectConversion.ConvertProject(projectPath, targetPath, false);
			}
			else if (TextUtility.HasSuffix(args[0], -1, ".sln", true, false, false))
			{
				var solutionPath = Path.GetFullPath(args[0].Trim());

				var targetPath = Path.GetFullPath(args[1].Trim());

				AppState.MainForm.ProjectPath = solutionPath;
				AppState.MainForm.TargetPath = targetPath;
				ConvertSolution(solutionPath, targetPath, false);
			}
			else if (Directory.Exists(args[0].Trim()))
			{
				var sourceFolder = Path.GetFullPath(args[0].Trim());

				var targetFolder = Path.GetFullPath(args[1].Trim());

				AppState.MainForm.SourceFolderPath = sourceFolder;
				AppState.MainForm.TargetPath = targetFolder;
				ConvertFolderContents(sourceFolder, targetFolder, false);
			}
			else if (File.Exists(args[0].Trim()))
			{
				var sourceFile = Path.GetFullPath(args[0].Trim());

				var targetFile = Path.GetFullPath(args[1].Trim());

				// A single file goes through the main form: SourceText is filled, Convert runs,
				// and Save then writes whatever ConvertedText holds, so Convert has to leave its
				// result there before Save is called.
				ConversionSettings.CurrentFolder = Path.GetDirectoryName(sourceFile);
				string sourceText;
				FileUtility.ReadText(sourceFile, out sourceText);
				AppState.MainForm.SourceText = sourceText;
				SingleFileConversion.Convert(Path.GetFileName(sourceFile), Path.GetDirectoryName(sourceFile), false);
				SingleFileConversion.Save(targetFile, AppState.MainForm.ConvertedText);
			}
		}
		else if (argumentCount == 1)
		{
			// With one argument, a project path is only loaded into the form and command-line mode
			// is switched off, so nothing converts and the window stays interactive; any other
			// value is treated as a project group.
			var path = args[0].Trim();

			if (StringUtility.HasExtension(path, App.SourceProjectExtension))
			{
				AppState.MainForm.ProjectPath = Path.GetFullPath(path);
				AppState.CommandLineMode = false;
			}
			else
			{
				var groupPath = path;

				if (ProjectGroups.Exists(groupPath))
					ProjectConversion.ConvertProjectGroup(groupPath);

				else
				{
					AppState.CommandLineMode = false;
					Messages.ShowInformation("The project group specified does not exist.");

				}
			}
		}
	}

	/// <summary>
	/// Converts every project listed in a solution. An empty or missing solution path, or a
	/// rejected target folder, shows a message and moves focus back to the form without converting.
	/// Otherwise the solution file is rewritten into the target folder and each project is
	/// converted into a target subfolder that mirrors its own folder.
	/// </summary>
	public static void ConvertSolution(string solutionPath, string targetFolder, bool batchMode)
	{
		if (solutionPath.Length == 0)
		{
			if (AppState.CommandLineMode)
				AppState.CommandLineMode = false;

			Messages.ShowInformation("Select a solution to convert.");

			AppState.MainForm.FocusProjectPath();
		}
		else if (!File.Exists(solutionPath))
		{
			if (AppState.CommandLineMode)
				AppState.CommandLineMode = false;

			Messages.ShowInformation("The solution specified does not exist.");

			AppState.MainForm.FocusProjectPath();
		}
		else
		{
			FileInfo solutionFile = new FileInfo(solutionPath);
			string solutionFolder = solutionFile.DirectoryName;
			// Built by concatenation: target "C:\out" and solution "C:\src\App.sln" give
			// "C:\out\App.sln".
			string targetSolution = targetFolder + Path.DirectorySeparatorChar + solutionFile.Name;
			if (!AppState.CheckTargetFolder(targetFolder, solutionFolder))
			{
				AppState.MainForm.FocusTargetPath();
			}
			else
			{
				// Because of short-circuiting, the overwrite question is asked only when that file
				// already exists and neither command-line nor batch mode is on. Answering No
				// returns before the UI is disabled or anything is written.
				if (File.Exists(targetSolution) && !AppState.CommandLineMode && batchMode == false && !Messages.AskYesNo(AppState.MainForm, "The converted " + App.TargetLanguageName + " solution has already been written to the target directory. Overwrite these files with a new conversion?", true))
					return;

				// The finally block below turns solution conversion back on, also only outside
				// command-line mode.
				if (AppState.CommandLineMode == false)
					AppState.MainForm.SolutionConversionEnabled = false;

				try
				{
					string solutionText;
					Encoding solutionEncoding;
					FileUtility.ReadText(solutionPath, out solutionText, out solutionEncoding);

					List<string> projectPaths = new List<string>();
					List<string> projectFolders = new List<string>();
					// The loop further down reads projectFolders[i] together with projectPaths[i],
					// so the two lists are expected to line up index by index. solutionText is
					// passed by ref, and the text written to the target is whatever this call
					// leaves in it.
					ProjectFileUpdater.ReadSolutionProjects(ref solutionText, projectPaths, projectFolders);

					List<string> projectNames = new List<string>();
					// Each name is the text after the last separator: "Lib\Core\Core.vbproj" gives
					// "Core.vbproj", and a path with no separator is used whole. The complete list
					// is passed to every project conversion.
					for (int i = 0; i < projectPaths.Count; i++)
					{
						string projectName;
						// A forward slash is searched for only when there is no backslash at all,
						// so "a/b\c.vbproj" yields "c.vbproj".
						int separatorPos = projectPaths[i].LastIndexOf('\\');
						if (separatorPos == -1)
							separatorPos = projectPaths[i].LastIndexOf('/');

						if (separatorPos > -1)
							projectName = projectPaths[i].Substring(separatorPos + 1);

						else
							projectName = projectPaths[i];

						projectNames.Add(projectName);
					}

					// The solution is written before any project converts, so it stays in place
					// even if a later project fails or the run is cancelled.
					FileUtility.WriteText(targetSolution, solutionText, solutionEncoding);

					AppState.MainForm.ClearLaunchTargets();
					AppState.MainForm.ResultsReady = false;
					// The start time is kept for ReportElapsed at the end of the run.
					int startTicks = Environment.TickCount;
					int convertedCount = 0;
					// Web-conversion state and statistics are reset once here, so the totals cover
					// all projects of this solution together.
					WebConversion.Instance.Reset();
					ConversionStatistics.Reset();
					for (int i = 0; i < projectPaths.Count; i++)
					{
						// Project paths from the solution are relative to the solution's folder.
						string projectPath = solutionFolder + Path.DirectorySeparatorChar + projectPaths[i];
						if (File.Exists(projectPath))
						{
							// With target "C:\out", a project folder "Lib" gives "C:\out\Lib\" and
							// an empty one gives "C:\out\". The trailing separator matters because
							// the project file name is appended directly.
							string projectTargetFolder = targetFolder + Path.DirectorySeparatorChar + (projectFolders[i].Length > 0 ? projectFolders[i] + Path.DirectorySeparatorChar : "");
							FileInfo projectFile = new FileInfo(projectPath);
							string targetProject = projectTargetFolder + TextUtility.ReplaceText(projectFile.Name, App.SourceProjectExtension, App.TargetProjectExtension, false, false, false);
							// Changes the extensions of *.vbdproj and *.csdproj if necessary
							if (App.ToVisualBasic == true)
								targetProject = TextUtility.ReplaceText(targetProject, ".csdproj", ".vbdproj", false, false, false);

							else
								targetProject = TextUtility.ReplaceText(targetProject, ".vbdproj", ".csdproj", false, false, false);

							// Cleared once per project, so each ProjectFileConverter.Convert call
							// starts with an empty cache.
							SymbolCache.Clear();
							if (!Directory.Exists(projectTargetFolder))
								Directory.CreateDirectory(projectTargetFolder);

							int projectConvertedCount;
							string projectMessage;
							bool failed;
							ProjectFileConverter.Convert(projectFile.DirectoryName, projectPath, projectTargetFolder, targetProject, false, true, out projectConvertedCount, out projectMessage, batchMode || AppState.CommandLineMode, out failed, projectNames);
							// Exit if there was an error found
							if (failed)
							{
								// A failed project ends the whole solution run. Later projects,
								// the saved folders, the results and the elapsed-time report are
								// all skipped, and only the finally block runs.
								Messages.AddWarning(ProjectConversion.LastError);
								return;
							}
							else
							{
								convertedCount = convertedCount + projectConvertedCount;
							}

							// Cancellation is checked after each project; projects that are
							// already converted remain in the target.
							if (App.ConversionCancelled == true)
							{
								if (AppState.CommandLineMode)
									Console.WriteLine("The solution conversion was cancelled.");

								else
									Messages.ShowStatus("The solution conversion was cancelled.");

								return;
							}

							if (App.ToVisualBasic)
								Messages.ShowResults();

						}
						else
						{
							// A missing project turns command-line mode off, shows a message, and
							// the loop goes on with the next project.
							if (AppState.CommandLineMode)
								AppState.CommandLineMode = false;

							Messages.ShowInformation("The project file " + projectPath + " was not found.");

						}

					}
					// The folders are remembered only for interactive runs.
					if (!AppState.CommandLineMode)
					{
						ConversionSettings.LastTargetFolder = targetFolder;
						ConversionSettings.LastSolutionFolder = solutionFolder;
					}

					// When no file was converted, no launch target is added and ResultsReady stays
					// false.
					if (convertedCount > 0)
					{
						if (App.TrackMessages)
							Messages.ShowMessageList();

						// command line mode: report and exit
						if (AppState.CommandLineMode && batchMode == false)
						{
							// In this branch the application is asked to exit and the method
							// returns, so ReportElapsed is skipped; the finally block still runs.
							Console.WriteLine(ConversionStatistics.Summary);
							System.Windows.Forms.Application.Exit();
							return;
						}

						AppState.MainForm.ResultsReady = true;
						AppState.MainForm.AddLaunchTarget(targetSolution, "Launch converted solution");
						if (batchMode == false && !AppState.CommandLineMode)
							AppState.MainForm.ActivateMainWindow();

					}
					// The elapsed time is reported even when nothing was converted, unless this is
					// a batch run.
					if (batchMode == false)
						AppState.ReportElapsed(startTicks, convertedCount);
				}
				finally
				{
					if (AppState.CommandLineMode == false)
						AppState.MainForm.SolutionConversionEnabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Converts a whole folder tree into targetFolder. The output folder on the form is cleared
	/// first and set to the target only after the checks pass, so a rejected run leaves it empty.
	/// The stages run in a fixed order, and a cancel is checked between them.
	/// </summary>
	public static void ConvertFolderContents(string sourceFolder, string targetFolder, bool batchMode)
	{
		AppState.MainForm.SetOutputFolder("");

		if (sourceFolder.Length == 0)
		{
			if (AppState.CommandLineMode)
				AppState.CommandLineMode = false;

			Messages.ShowInformation("Select a source folder.");

			AppState.MainForm.FocusSourceFolder();
		}
		else if (!Directory.Exists(sourceFolder))
		{
			if (AppState.CommandLineMode)
				AppState.CommandLineMode = false;

			Messages.ShowInformation("The source folder specified does not exist.");

			AppState.MainForm.FocusSourceFolder();
		}
		else if (!AppState.CheckTargetFolder(targetFolder, sourceFolder))
		{
			AppState.MainForm.FocusTargetPath();
		}
		else
		{
			// Folder conversion is turned off in the UI and busy state is taken for the run; the
			// finally block undoes both under the same command-line condition.
			if (AppState.CommandLineMode == false)
				AppState.MainForm.FolderConversionEnabled = false;

			try
			{
				if (AppState.CommandLineMode == false)
					AppState.BeginBusy();

				ConversionSettings.LastSourceFolder = sourceFolder;
				ConversionSettings.LastTargetFolder = targetFolder;
				AppState.MainForm.ResultsReady = false;

				AppState.MainForm.SetOutputFolder(targetFolder);

				int convertedCount = 0;
				SymbolCache.Clear();
				WebConversion.Instance.Reset();
				ConversionStatistics.Reset();

				int lineCount = 0;
				// This walk also creates every target folder that mirrors a source folder.
				// CopyOtherFiles depends on that, because it returns for any target folder that
				// does not exist.
				CountSourceLines(sourceFolder, targetFolder, sourceFolder, targetFolder, ref lineCount);

				if (App.ConversionCancelled == true)
				{
					if (AppState.CommandLineMode)
						Console.WriteLine("The folder conversion was cancelled.");

					else
						Messages.ShowStatus("The folder conversion was cancelled.");

					return;
				}

				int projectCount = 0;
				// Rewrites solution and shared-project files and converts every project file found
				// anywhere in the tree; projectCount ends up holding the number of project files
				// found.
				ConvertProjects(sourceFolder, targetFolder, sourceFolder, targetFolder, ref convertedCount, batchMode, ref projectCount);
				if (App.ConversionCancelled == true)
				{
					if (AppState.CommandLineMode)
						Console.WriteLine("The folder conversion was cancelled.");

					else
						Messages.ShowStatus("The folder conversion was cancelled.");

					return;
				}

				// These two calls run once, after the project pass and before web pages and
				// App_Code are handled.
				TypeCatalog.Instance.Complete();
				WebConversion.Instance.Prepare();

				List<string> webSiteMessages;
				// Every web-site message becomes a warning. Pages are converted when there are
				// issues or when any .aspx file is found under the source folder.
				bool hasWebSiteIssues = ProjectFileUpdater.FindWebSiteIssues(sourceFolder, out webSiteMessages);
				if (hasWebSiteIssues)
				{
					foreach (string message in webSiteMessages)
						Messages.AddWarning(message);
				}

				if (hasWebSiteIssues || FileUtility.ContainsFiles(sourceFolder, "*.aspx"))
					WebConversion.Instance.ConvertPages();

				string namespaceWarnings;
				TypeCatalog.Instance.Namespaces.GetWarnings(out namespaceWarnings);
				if (namespaceWarnings.Length > 0)
					Messages.AddWarning(namespaceWarnings);

				// The first pass is closed, types are resolved, and the second pass begins before
				// the App_Code files are converted, in that order.
				ProjectConversion.CompleteFirstPass();
				TypeCatalog.Instance.Types.Resolve();
				ProjectConversion.BeginSecondPass();
				bool inAppCode = false;
				// New, empty lists are passed in; the recursion fills them and empties them again
				// for each App_Code root.
				ConvertAppCodeFolders(sourceFolder, targetFolder, sourceFolder, targetFolder, ref convertedCount, ref inAppCode, new List<string>(), new List<string>());

				if (App.ConversionCancelled == true)
				{
					if (AppState.CommandLineMode)
						Console.WriteLine("The folder conversion was cancelled.");

					else
						Messages.ShowStatus("The folder conversion was cancelled.");

					return;
				}

				List<string> sourceFiles = new List<string>();
				FileUtility.CollectFiles(sourceFolder, "*" + App.SourceCodeExtension, sourceFiles);
				for (int i = 0; i < sourceFiles.Count; i++)
				{
					if (WebConversion.Instance.IsGeneratedFile(sourceFiles[i]))
						sourceFiles.RemoveAt(i);
				}

				// Copy any other files that possibly play a part in the converted solution
				CopyOtherFiles(sourceFolder, targetFolder, sourceFolder, targetFolder);
				if (App.ConversionCancelled == true)
				{
					if (AppState.CommandLineMode)
						Console.WriteLine("The folder conversion was cancelled.");

					else
						Messages.ShowStatus("The folder conversion was cancelled.");

					return;
				}

				if (App.ToVisualBasic == true)
					Messages.ShowResults();

				int totalTime;
				int totalFiles;
				int totalLines;
				// The totals are written to the conversion log for every run that gets this far,
				// batch runs included.
				ConversionStatistics.GetTotals(out totalTime, out totalFiles, out totalLines);
				ConversionLog.WriteFolderEntry(sourceFolder, targetFolder, totalTime, totalFiles, totalLines);
				// A batch run neither prints, exits nor activates the window. A command-line run
				// prints the summary and exits before ResultsReady is set, while an interactive
				// run brings the window forward and shows a completion status.
				if (batchMode == false)
				{
					if (AppState.CommandLineMode)
					{
						Console.WriteLine(ConversionStatistics.Summary);
						System.Windows.Forms.Application.Exit();
						return;
					}

					AppState.MainForm.ActivateMainWindow();
					Messages.ShowStatus("The conversion to " + App.TargetLanguageName + " is complete.");

				}

				AppState.MainForm.ResultsReady = true;
				if (App.TrackMessages)
					Messages.ShowMessageList();
			}
			finally
			{
				// This runs on every exit path, including the returns for cancelled runs.
				if (AppState.CommandLineMode == false)
					AppState.EndBusy();

				if (AppState.CommandLineMode == false)
					AppState.MainForm.FolderConversionEnabled = true;
			}
		}
	}

	/// <summary>
	/// Walks the tree and creates each mirrored target folder, even when TrackMessages is off. When
	/// it is on, lines in code files are added to lineCount if they are not blank and do not begin
	/// with the comment marker. For example, a line of code, a line of spaces and a comment line
	/// add 1.
	/// </summary>
	static void CountSourceLines(string sourceFolder, string targetFolder, string sourceRoot, string targetRoot, ref int lineCount)
	{
		if (Directory.Exists(targetFolder) == false)
			Directory.CreateDirectory(targetFolder);

		if (App.TrackMessages)
		{
			string[] files = Directory.GetFiles(sourceFolder, "*.*");
			if (files != null)
			{
				if (files.Length > 0)
				{
					for (int i = 0; i < files.Length; i++)
					{
						bool isSourceFile = TextUtility.HasSuffix(files[i], -1, App.SourceCodeExtension, false, false, false);
						if (isSourceFile)
						{
							string fileText;
							FileUtility.ReadText(files[i], out fileText);
							string[] lines = TextUtility.SplitLines(fileText);
							int fileLineCount = 0;
							for (int j = 0; j < lines.Length; j++)
							{
								if (lines[j].Trim().Length > 0)
								{
									// Don't count comment lines
									if (!TextUtility.HasPrefix(lines[j], 0, LanguageSyntax.CommentMarker, true, true, true))
										fileLineCount++;

								}

							}

							if (isSourceFile)
								lineCount = lineCount + fileLineCount;

						}

					}

				}

			}

		}
		string[] subFolders = Directory.GetDirectories(sourceFolder);
		for (int i = 0; i < subFolders.Length; i++)
		{
			// The target subfolder comes from swapping the roots in the path string: "C:\src\Lib"
			// with roots "C:\src" and "C:\out" gives "C:\out\Lib".
			string subTargetFolder = subFolders[i].Replace(sourceRoot, targetRoot);
			CountSourceLines(subFolders[i], subTargetFolder, sourceRoot, targetRoot, ref lineCount);
		}
	}

	/// <summary>
	/// Finds App_Code folders and converts all of their code files as one batch for each App_Code
	/// root. inAppCode is shared by ref across the recursion. appCodeFiles and appCodeSubFolders
	/// collect entries from the root and all of its subfolders, and they are run and cleared when
	/// the root's own call finishes.
	/// </summary>
	static void ConvertAppCodeFolders(string sourceFolder, string targetFolder, string sourceRoot, string targetRoot, ref int convertedCount, ref bool inAppCode, List<string> appCodeFiles, List<string> appCodeSubFolders)
	{
		bool isAppCodeRoot = false;
		// A folder ending in "\App_Code" starts a root. A folder whose path does not contain
		// "\App_Code" anywhere clears the flag. Deeper folders inside App_Code leave the flag as
		// an ancestor set it.
		if (TextUtility.HasSuffix(sourceFolder, -1, Path.DirectorySeparatorChar + "App_Code", false, true, false))
		{
			inAppCode = true;
			isAppCodeRoot = true;
		}
		else if (TextUtility.FindText(sourceFolder, Path.DirectorySeparatorChar + "App_Code", 0, true, false) == -1)
			inAppCode = false;

		if (inAppCode)
		{
			// Non-code files inside App_Code are copied straight to the matching target folder;
			// only code files go into the batch.
			string[] files = Directory.GetFiles(sourceFolder, "*.*");
			foreach (string file in files)
			{
				string fileName = Path.GetFileName(file);
				if (!TextUtility.HasSuffix(fileName, -1, App.SourceCodeExtension, false, true, false))
				{
					FileUtility.CopyFile(file, targetFolder + Path.DirectorySeparatorChar + fileName);
				}

			}

			string[] sourceFiles = Directory.GetFiles(sourceFolder, "*" + App.SourceCodeExtension);
			if (sourceFiles.Length != 0)
			{
				appCodeFiles.AddRange(sourceFiles);
				string subFolder = "";
				if (isAppCodeRoot)
					subFolder = "";

				else
				{
					// The search uses the upper-cased path, and the uppercase and mixed-case
					// markers have the same length, so the offset still fits the original string.
					// For example, "C:\site\App_Code\Data\Sql" gives the subfolder "Data\Sql".
					int appCodePos = StringUtility.IndexOfOrdinal(sourceFolder.ToUpper(), Path.DirectorySeparatorChar + "APP_CODE" + Path.DirectorySeparatorChar);
					if (appCodePos > -1)
					{
						subFolder = sourceFolder.Substring(appCodePos + (Path.DirectorySeparatorChar + "App_Code" + Path.DirectorySeparatorChar).Length);
					}

				}
				// One subfolder entry is added for each file, so appCodeSubFolders[i] stays paired
				// with appCodeFiles[i].
				string[] subFolders = new string[sourceFiles.Length];
				for (int i = 0; i < subFolders.Length; i++)
					subFolders[i] = subFolder;

				appCodeSubFolders.AddRange(subFolders);
			}

		}

		string[] folders = Directory.GetDirectories(sourceFolder);
		for (int i = 0; i < folders.Length; i++)
		{
			string subTargetFolder = folders[i].Replace(sourceRoot, targetRoot);
			ConvertAppCodeFolders(folders[i], subTargetFolder, sourceRoot, targetRoot, ref convertedCount, ref inAppCode, appCodeFiles, appCodeSubFolders);
			if (App.ConversionCancelled)
				return;
		}

		// This runs only in the root's own call, after all of its subfolders have been walked, so
		// the batch gets every App_Code file at once and writes into the root's target folder
		// using the relative subfolders.
		if (isAppCodeRoot && appCodeFiles.Count > 0)
		{
			ConversionBatch batch = new ConversionBatch(true, appCodeFiles, targetFolder, appCodeSubFolders);
			BatchRunner.Run(batch);
			int batchCount = batch.ConvertedCount;
			if (App.ConversionCancelled)
				return;

			// The lists are cleared only when the run was not cancelled, so the next App_Code root
			// starts empty.
			appCodeFiles.Clear();
			appCodeSubFolders.Clear();
			convertedCount = convertedCount + batchCount;
		}

	}

	/// <summary>
	/// Converts the remaining code files and copies or updates the other files in each folder. The
	/// returns for bin, obj and App_Code come before the recursion, so every folder below those is
	/// skipped as well.
	/// </summary>
	static void CopyOtherFiles(string sourceFolder, string targetFolder, string sourceRoot, string targetRoot)
	{
		if (Directory.Exists(targetFolder) == false)
			return;

		// dont copy excluded folders
		if (TextUtility.HasSuffix(sourceFolder, -1, Path.DirectorySeparatorChar + "bin", false, true, false) || TextUtility.HasSuffix(sourceFolder, -1, Path.DirectorySeparatorChar + "obj", false, true, false))
			return;

		// dont copy App_Code - these items are handled in the main conversion method
		if (TextUtility.HasSuffix(sourceFolder, -1, Path.DirectorySeparatorChar + "App_Code", false, true, false))
			return;

		// Copy the files

		string[] files = Directory.GetFiles(sourceFolder, "*.*");
		if (files != null)
		{
			if (files.Length > 0)
			{
				List<string> sourceFiles = new List<string>();
				List<string> sourceSubFolders = new List<string>();
				for (int i = 0; i < files.Length; i++)
				{
					// Generated files are blanked to "" instead of being removed, so they still
					// count in the progress total but the copy loop skips them.
					if (WebConversion.Instance.IsGeneratedFile(files[i]))
						files[i] = "";

					else if (TextUtility.HasSuffix(files[i], -1, App.SourceCodeExtension, false, false, false))
					{
						// An empty subfolder means the converted file goes straight into
						// targetFolder.
						sourceFiles.Add(files[i]);
						sourceSubFolders.Add("");
						string sourceFile = files[i];
						// The page file is the code file's name without the code extension; for
						// example, "Default.aspx" followed by that extension maps to
						// "Default.aspx".
						string pageFile = sourceFile.Substring(0, sourceFile.Length - App.SourceCodeExtension.Length);
						if (File.Exists(pageFile))
						{
							string pageText;
							FileUtility.ReadText(pageFile, out pageText);
							// The quoted Inherits value becomes the page class. Each "<asp:" tag
							// then gives a control name, and a name without a dot gets the
							// WebControls namespace. For example, <asp:Button id="Save"> registers
							// "Save" under that class as "System.Web.UI.WebControls.Button".
							int inheritsPos = StringUtility.IndexOfIgnoreCase(pageText, "Inherits=\"");
							if (inheritsPos > -1)
							{
								int quoteStart = pageText.IndexOf('"', inheritsPos);
								int quoteEnd = pageText.IndexOf('"', quoteStart + 1);
								if (quoteEnd > -1)
								{
									string pageClass = pageText.Substring(quoteStart + 1, quoteEnd - quoteStart - 1).Trim();
									int controlPos = -1;
									// controlPos starts at -1, so the first search begins at
									// offset 0, and each later search begins one character past
									// the last match.
									while ((controlPos = StringUtility.IndexOfIgnoreCase(pageText, "<asp:", controlPos + 1)) > -1)
									{
										int nameStart = controlPos + "<asp:".Length;
										string controlName = ParseUtility.ReadName(pageText, nameStart);
										if (controlName.Length > 0)
										{
											string controlType;

											if (controlName.IndexOf('.') > -1)
												controlType = controlName;

											else
												controlType = "System.Web.UI.WebControls." + controlName;

											// The id is the first "id=\"" found after the control
											// name.
											int idPos = TextUtility.FindTextFrom(pageText, "id=\"", nameStart + controlName.Length, false);
											if (idPos > -1)
											{
												int idStart = pageText.IndexOf('"', idPos);
												int idEnd = pageText.IndexOf('"', idStart + 1);
												if (idEnd > -1)
												{
													string controlId = pageText.Substring(idStart + 1, idEnd - idStart - 1).Trim();
													WebControlTypes.Register(controlId, pageClass, controlType);
												}

											}

										}

									}

								}

							}

						}

					}

				}

				if (sourceFiles.Count > 0)
				{
					// The folder's code files are converted as a batch before the other files are
					// copied; a cancel here also skips the copying and the subfolders.
					BatchRunner.Run(new ConversionBatch(true, sourceFiles, targetFolder, sourceSubFolders));
					if (App.ConversionCancelled)
						return;
				}

				try
				{
					AppState.MainForm.BeginProgress(files.Length);
					for (int i = 0; i < files.Length; i++)
					{
						AppState.MainForm.SetProgressItem(files[i]);
						AppState.MainForm.SetProgressValue(i + 1);

						if (files[i].Length > 0)
						{
							// .config and .webinfo files are read, updated and written back with
							// their original encoding. web.config is tested before the general
							// .config case because it also ends in ".config".
							if (TextUtility.HasSuffix(files[i], -1, ".config", false, true, false) || TextUtility.HasSuffix(files[i], -1, ".webinfo", false, true, false))
							{
								string fileText = "";
								Encoding fileEncoding;
								try
								{
									FileUtility.ReadText(files[i], out fileText, out fileEncoding);
								}
								catch
								{
									Messages.AddWarning("The file " + files[i] + " could not be accessed. You'll have to copy and modify this file manually.");

									// An unreadable file gets a warning and no target file is
									// written for it.
									continue;
								}

								if (TextUtility.HasSuffix(files[i], -1, "web.config", false, true, false))
									WebConversion.Instance.UpdateWebConfig(ref fileText);

								else if (TextUtility.HasSuffix(files[i], -1, ".config", false, true, false))
									ProjectFileUpdater.UpdateConfig(ref fileText);

								else if (TextUtility.HasSuffix(files[i], -1, ".webinfo", false, true, false))
								{
									string webInfoMessage;
									ProjectFileUpdater.UpdateWebInfo(ref fileText, out webInfoMessage, ref files[i], sourceFolder, targetFolder);
								}

								// Write the changed contents to the file
								string targetFile = targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(files[i]);
								try
								{
									// Setting the attributes to Normal clears read-only on an
									// existing target before it is overwritten.
									if (File.Exists(targetFile))
										File.SetAttributes(targetFile, FileAttributes.Normal);

									FileUtility.WriteText(targetFile, fileText, fileEncoding);

								}
								catch
								{
									Messages.AddWarning("The file " + files[i] + " could not be converted. You'll have to copy and modify this file manually.");

								}

							}
							// dont copy solution, user or conversion files
							else if (!TextUtility.HasSuffix(files[i], -1, ".sln", false, true, false) && !TextUtility.HasSuffix(files[i], -1, App.SourceCodeExtension, false, true, false) && !TextUtility.HasSuffix(files[i], -1, ".user", false, true, false) && !TextUtility.HasSuffix(files[i], -1, App.SourceProjectExtension, false, true, false) && !TextUtility.HasSuffix(files[i], -1, ".vbdproj", false, true, false) && !TextUtility.HasSuffix(files[i], -1, ".csdproj", false, true, false))
								FileUtility.CopyFile(files[i], targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(files[i]));
						}

					}

				}
				finally
				{
					AppState.MainForm.EndProgress();
				}
			}

		}

		// Subfolders are processed after this folder's files, and the walk stops at the first
		// cancel.
		string[] subFolders = Directory.GetDirectories(sourceFolder);
		for (int i = 0; i < subFolders.Length; i++)
		{
			string subTargetFolder = subFolders[i].Replace(sourceRoot, targetRoot);
			CopyOtherFiles(subFolders[i], subTargetFolder, sourceRoot, targetRoot);
			if (App.ConversionCancelled)
				return;
		}

	}

	/// <summary>
	/// For each folder, rewrites .sln files, updates .projitems and .shproj files, and converts
	/// project files of the source language, then recurses into subfolders. A failed project
	/// returns from this call only, so the caller carries on with its next subfolder unless the run
	/// was cancelled.
	/// </summary>
	static void ConvertProjects(string sourceFolder, string targetFolder, string sourceRoot, string targetRoot, ref int convertedCount, bool batchMode, ref int projectCount)
	{
		string[] solutionFiles = Directory.GetFiles(sourceFolder, "*.sln");
		foreach (string solutionFile in solutionFiles)
		{
			string solutionText;
			System.Text.Encoding solutionEncoding;

			try
			{
				FileUtility.ReadText(solutionFile, out solutionText, out solutionEncoding);
			}
			catch
			{
				Messages.AddWarning("The file " + solutionFile + " could not be accessed. You'll have to copy and modify this file manually.");

				continue;
			}

			string sourceWebPath;
			string targetWebPath;
			FileUtility.GetWebPaths(sourceRoot, targetRoot, out sourceWebPath, out targetWebPath);
			// Local web URLs are swapped twice: once as the full path with forward slashes, and
			// once with the trailing slash removed and followed by a quote. For example, "\Site\"
			// becomes "localhost/Site/" and "localhost/Site\"".
			if (sourceWebPath.Length >= 2)
			{
				solutionText = solutionText.Replace("localhost" + sourceWebPath.Replace("\\", "/"), "localhost" + targetWebPath.Replace("\\", "/"));
				solutionText = solutionText.Replace("localhost" + sourceWebPath.Replace("\\", "/").TrimEnd(new char[] {'/'}) + "\"", "localhost" + targetWebPath.Replace("\\", "/").TrimEnd(new char[] {'/'}) + "\"");
			}

			// Project references are renamed only where the source extension is directly followed
			// by a quote.
			solutionText = solutionText.Replace(App.SourceProjectExtension + "\"", App.TargetProjectExtension + "\"");
			ProjectFileUpdater.UpdateSolution(ref solutionText);
			if (App.ToCSharp)
				solutionText = solutionText.Replace("DefaultWebSiteLanguage = \"Visual Basic\"", "DefaultWebSiteLanguage = \"Visual C#\"");
			else
				solutionText = solutionText.Replace("DefaultWebSiteLanguage = \"Visual C#\"", "DefaultWebSiteLanguage = \"Visual Basic\"");
			// Passing an empty array to TrimStart trims leading white space.
			solutionText = solutionText.TrimStart(new char[] {});

			try
			{
				string targetFile = targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(solutionFile);
				if (File.Exists(targetFile))
					File.SetAttributes(targetFile, FileAttributes.Normal);

				FileUtility.WriteText(targetFile, solutionText, solutionEncoding);
			}
			catch
			{
				Messages.AddWarning("The file " + solutionFile + " could not be converted. You'll have to copy and modify this file manually.");

			}

		}

		// Unlike the solution files, the shared-items and shared-project files have no try/catch,
		// so a read or write failure here propagates to the caller.
		string[] sharedItemsFiles = Directory.GetFiles(sourceFolder, "*.projitems");
		for (int i = 0; i < sharedItemsFiles.Length; i++)
		{
			string fileText;
			System.Text.Encoding fileEncoding;
			FileUtility.ReadText(sharedItemsFiles[i], out fileText, out fileEncoding);
			ProjectFileUpdater.UpdateSharedItems(ref fileText);
			string targetFile = targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(sharedItemsFiles[i]);
			if (File.Exists(targetFile))
				File.SetAttributes(targetFile, FileAttributes.Normal);

			FileUtility.WriteText(targetFile, fileText, fileEncoding);
		}

		string[] sharedProjectFiles = Directory.GetFiles(sourceFolder, "*.shproj");
		for (int i = 0; i < sharedProjectFiles.Length; i++)
		{
			string fileText;
			System.Text.Encoding fileEncoding;
			FileUtility.ReadText(sharedProjectFiles[i], out fileText, out fileEncoding);
			ProjectFileUpdater.UpdateSharedProject(ref fileText);
			string targetFile = targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(sharedProjectFiles[i]);
			if (File.Exists(targetFile))
				File.SetAttributes(targetFile, FileAttributes.Normal);

			FileUtility.WriteText(targetFile, fileText, fileEncoding);
		}

		// Process projects in the root folder
		string[] projectFiles = Directory.GetFiles(sourceFolder, App.ToVisualBasic == true ? "*.cs*proj" : "*.vb*proj");
		// This counts every project file found, including ones after a failure that are never
		// converted.
		projectCount = projectCount + projectFiles.Length;
		for (int pCounter = 0; pCounter < projectFiles.Length; pCounter++)
		{
			string projectMessage;
			int projectConvertedCount;
			string targetName = Path.GetFileName(projectFiles[pCounter]);
			targetName = TextUtility.ReplaceText(targetName, App.SourceProjectExtension, App.TargetProjectExtension, false, false, false);
			// This runs after the general extension swap so that a .csdproj or .vbdproj name, which
			// the first replacement leaves alone, still ends up with the target language's extension.
			if (App.ToVisualBasic == true)
				targetName = TextUtility.ReplaceText(targetName, ".csdproj", ".vbdproj", false, false, false);
			else
				targetName = TextUtility.ReplaceText(targetName, ".vbdproj", ".csdproj", false, false, false);
			string targetProject = targetFolder + Path.DirectorySeparatorChar + targetName;
			bool failed;
			// A failed project adds a warning and leaves convertedCount without that project's
			// files. The remaining projects and subfolders of this folder are then skipped.
			ProjectFileConverter.Convert(sourceFolder, projectFiles[pCounter], targetFolder, targetProject, true, false, out projectConvertedCount, out projectMessage, batchMode || AppState.CommandLineMode, out failed, null);
			if (failed)
			{
				Messages.AddWarning(ProjectConversion.LastError);
				return;
			}

			if (App.ConversionCancelled)
				return;

			convertedCount = convertedCount + projectConvertedCount;
		}

		// Process projects in the sub folders
		string[] subFolders = Directory.GetDirectories(sourceFolder);
		for (int i = 0; i < subFolders.Length; i++)
		{
			string subTargetFolder = subFolders[i].Replace(sourceRoot, targetRoot);
			ConvertProjects(subFolders[i], subTargetFolder, sourceRoot, targetRoot, ref convertedCount, batchMode, ref projectCount);
			if (App.ConversionCancelled)
				return;

		}

	}

	/// <summary>
	/// Copies each file into targetFolder or into the subfolder at the same index in subFolders,
	/// which must have at least as many entries as files. A null or empty subfolder means the file
	/// is copied flat.
	/// </summary>
	public static void CopyFiles(List<string> files, string targetFolder, List<string> subFolders)
	{
		if (files.Count > 0)
		{
			try
			{
				AppState.MainForm.BeginProgress(files.Count);
				AppState.MainForm.SetProgressCaption("Copying");
				for (int i = 0; i < files.Count; i++)
				{
					string file = files[i];
					AppState.MainForm.SetProgressItem(file);
					AppState.MainForm.SetProgressValue(i + 1);

					FileInfo fileInfo = new FileInfo(file);
					string targetFile;

					string subFolder = subFolders[i];
					if (subFolder == null || subFolder.Length == 0)
					{
						targetFile = targetFolder + Path.DirectorySeparatorChar + fileInfo.Name;
					}
					else
					{
						// For example, target "C:\out" and subfolder "Data" give "C:\out\Data\"
						// followed by the file name; the folder is created if it is missing.
						string targetSubFolder = targetFolder + Path.DirectorySeparatorChar + subFolder;
						targetFile = targetSubFolder + Path.DirectorySeparatorChar + fileInfo.Name;
						if (Directory.Exists(targetSubFolder) == false)
							Directory.CreateDirectory(targetSubFolder);

					}

					FileUtility.CopyFile(file, targetFile);
				}

			}
			finally
			{
				AppState.MainForm.EndProgress();
			}
		}

	}

	/// <summary>
	/// Copies every file under sourceFolder that is not in any of the three lists and that
	/// ProjectConversion does not exclude, placing it at the same relative path under targetFolder.
	/// </summary>
	public static void CopyRemainingFiles(string sourceFolder, string targetFolder, List<string> convertedFiles, List<string> projectFiles, List<string> otherFiles)
	{
		List<string> allFiles = new List<string>();
		FileUtility.CollectFiles(sourceFolder, "*.*", allFiles);

		for (int i = 0; i < allFiles.Count; i++)
		{
			string file = allFiles[i];
			if (!FileUtility.ContainsPath(convertedFiles, file) && !FileUtility.ContainsPath(projectFiles, file) && !FileUtility.ContainsPath(otherFiles, file) && !ProjectConversion.IsExcluded(file))
			{
				string targetFile = TextUtility.ReplaceText(file, sourceFolder, targetFolder, false, true, true);
				// When the replacement leaves the path unchanged, the target would be the file
				// itself, so that file is not copied.
				if (!TextUtility.SamePath(targetFile, allFiles[i]))
				{
					FileInfo targetInfo = new FileInfo(targetFile);
					// DirectoryInfo.Create also creates any missing parent folders, so deep
					// relative paths can be copied.
					targetInfo.Directory.Create();
					FileUtility.CopyFile(file, targetFile);

				}

			}

		}

	}
}
