/*
 * Drives conversions from the UI or the command line. It validates the source and target chosen on
 * AppUI.MainForm, confirms overwrites, resets the shared conversion state and statistics, then
 * hands the work to ProjectConverter, FolderConverter or CodeConverter and reports the outcome.
 * ProcessCommandLineArguments picks the route from the argument shape and writes the paths into
 * MainForm first, because ConvertProject, ConvertSolution and ConvertFolder read their inputs back
 * from MainForm rather than from parameters. Solution conversion first rewrites the solution text
 * through ProcessSolutionContents, which also collects the project paths and target subfolders
 * that drive the per-project loop. Controls disabled during a run are re-enabled in finally
 * blocks, so cancellation returns leave them usable.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;

internal static class Conversion
{
	public const string GlobalStartMarker = "GaldaFenStart";
	public const string GlobalEndMarker = "GaldaFenEnd";

	/// <summary>
	/// Does nothing for an empty path. An existing file is handed to Process.Start, and a missing
	/// one produces a message instead.
	/// </summary>
	public static void OpenFile(string filePath)
	{
		if (filePath.Length > 0)
		{
			if (File.Exists(filePath))
			{
				System.Diagnostics.Process.Start(filePath);
			}
			else
			{
				AppUI.DisplayMessageBox("The file " + filePath + " was not found.");
			}
		}
	}

	/// <summary>
	/// Gathers the files matching "*" plus the source file extension and shows them in a
	/// FileSelectionForm. For a project file the search starts from the project's folder, otherwise
	/// from the given folder itself. A missing path only shows a message.
	/// </summary>
	public static void SelectFilesToConvert(string path, bool isProjectFile)
	{
		if (isProjectFile)
		{
			if (File.Exists(path))
			{
				BusyIndicator.Add();
				string strFolderPath = Path.GetDirectoryName(path);
				List<string> aListOfChosenFiles = new List<string>();
				FileUtilities.AddFiles(strFolderPath, "*" + App.SourceFileExtension, aListOfChosenFiles);

				new FileSelectionForm(AppUI.MainForm, aListOfChosenFiles);
				BusyIndicator.Remove();
			}
			else
			{
				AppUI.DisplayMessageBox("The file " + path + " was not found.");
			}
		}
		else
		{
			if (Directory.Exists(path))
			{
				BusyIndicator.Add();
				List<string> aListOfChosenFiles = new List<string>();
				FileUtilities.AddFiles(path, "*" + App.SourceFileExtension, aListOfChosenFiles);

				new FileSelectionForm(AppUI.MainForm, aListOfChosenFiles);
				BusyIndicator.Remove();
			}
			else
			{
				AppUI.DisplayMessageBox("The folder " + path + " was not found.");
			}
		}
	}

	public static void ProcessCommandLineArguments(string[] args, bool hasExtraArgument)
	{
		// hasExtraArgument removes one argument from the count, so three arguments with the flag
		// set take the two-argument form. Only args[0] and args[1] are ever read, and any other
		// count does nothing.
		int intArgumentCount;
		if (hasExtraArgument)
			intArgumentCount = args.Length - 1;
		else
			intArgumentCount = args.Length;

		// Two arguments mean source then target. The checks run in this order, so a path ending in
		// the project extension or .sln is handled as such before the directory and plain-file
		// tests.
		if (intArgumentCount == 2)
		{
			if (StringFunctions.EndsWithText(args[0].Trim(), App.SourceProjectExtension, false, false))
			{
				AppUI.MainForm.SourcePath = Path.GetFullPath(args[0].Trim());
				AppUI.MainForm.TargetFolder = Path.GetFullPath(args[1].Trim());
				ConvertProject(false);
			}
			else if (StringFunctions.EndsWithText(args[0].Trim(), ".sln", false, false))
			{
				AppUI.MainForm.SourcePath = Path.GetFullPath(args[0].Trim());
				AppUI.MainForm.TargetFolder = Path.GetFullPath(args[1].Trim());
				ConvertSolution(false);
			}
			else if (Directory.Exists(args[0].Trim()))
			{
				AppUI.MainForm.SourceFolder = Path.GetFullPath(args[0].Trim());
				AppUI.MainForm.TargetFolder = Path.GetFullPath(args[1].Trim());
				string strTargetFolder;
				ConvertFolder(false, out strTargetFolder);
			}
			else if (File.Exists(args[0].Trim()))
			{
				// A single file is converted directly. The source folder is stored in
				// ConversionPaths before ConvertCode runs, and the code passes through
				// MainForm.SourceCode and MainForm.TargetCode.
				string strSourceFilePath = Path.GetFullPath(args[0].Trim());
				string strTargetFilePath = Path.GetFullPath(args[1].Trim());
				ConversionPaths.SourceFileFolder = Path.GetDirectoryName(strSourceFilePath);
				string strSourceCode;
				FileUtilities.ReadFile(strSourceFilePath, out strSourceCode);
				AppUI.MainForm.SourceCode = strSourceCode;
				CodeConverter.ConvertCode(strSourceFilePath, false);
				FileUtilities.SaveTextFile(strTargetFilePath, AppUI.MainForm.TargetCode);
			}
		}
		else if (intArgumentCount == 1)
		{
			// With one argument, a project path is only loaded into the form and command-line mode
			// is switched off, so no conversion starts here. Anything else is looked up as a
			// project group through TorbeLio.
			string strArgument = args[0].Trim();
			if (StringSearch.EndsWithText(strArgument, App.SourceProjectExtension))
			{
				AppUI.MainForm.SourcePath = Path.GetFullPath(strArgument);
				AppUI.IsCommandLineMode = false;
			}
			else if (TorbeLio.ProjectGroupExists(strArgument))
			{
				CodeConverter.ConvertProjectGroup(strArgument);
			}
			else
			{
				AppUI.IsCommandLineMode = false;
				AppUI.DisplayMessageBox("The project group specified does not exist.");
			}
		}
	}

	/// <summary>
	/// Converts the project at MainForm.SourcePath into MainForm.TargetFolder. silentProject
	/// suppresses the overwrite prompt, the results view and the summary, and like command-line
	/// mode it is passed on to ProjectConverter.
	/// </summary>
	public static void ConvertProject(bool silentProject)
	{
		// Remember, we're using this method in the console version too!

		string strFilePath = AppUI.MainForm.SourcePath;
		string strTargetFolder = AppUI.MainForm.TargetFolder;

		// Clearing command-line mode before reporting means every later IsCommandLineMode check
		// treats this run as interactive.
		if (strFilePath.Length == 0)
		{
			// fail silently:
			if (AppUI.IsCommandLineMode)
				AppUI.IsCommandLineMode = false;

			AppUI.DisplayMessageBox("Select a " + App.SourceLanguageName + " project to convert.");
			AppUI.MainForm.SetProjectMarkupLabels();
			return;
		}
		else if (!File.Exists(strFilePath))
		{
			// fail silently:
			if (AppUI.IsCommandLineMode)
				AppUI.IsCommandLineMode = false;

			AppUI.DisplayMessageBox("The " + App.SourceLanguageName + " project specified does not exist.");
			AppUI.MainForm.SetProjectMarkupLabels();
			return;
		}

		System.IO.FileInfo objFileInfo = new System.IO.FileInfo(strFilePath);
		// Despite its name this holds the source project's folder, which is passed as the source
		// folder to IsValidTargetFolder and ProjectConverter.
		string strFileName = objFileInfo.DirectoryName;
		// The target file name swaps the source project extension for the target one, then
		// separately swaps .csdproj and .vbdproj. For example, with C# as the source, Foo.csdproj
		// becomes Foo.vbdproj.
		string strTargetProjectFileName = StringFunctions.ReplaceText(objFileInfo.Name, App.SourceProjectExtension, App.TargetProjectExtension, false, false, false);
		if (App.SourceLanguage == App.Language.CSharp)
		{
			strTargetProjectFileName = StringFunctions.ReplaceText(strTargetProjectFileName, ".csdproj", ".vbdproj", false, false, false);
		}
		else
		{
			strTargetProjectFileName = StringFunctions.ReplaceText(strTargetProjectFileName, ".vbdproj", ".csdproj", false, false, false);
		}

		string strTargetProjectPath = strTargetFolder + System.IO.Path.DirectorySeparatorChar + strTargetProjectFileName;

		if (FileUtilities.IsValidTargetFolder(strTargetFolder, strFileName) == false)
		{
			AppUI.MainForm.SetTargetFolderMarkupLabels();
			return;
		}

		// The overwrite prompt appears only in interactive, non-silent runs when the target
		// project file already exists. Declining ends the method before any state is reset.
		if (!silentProject && !AppUI.IsCommandLineMode && File.Exists(strTargetProjectPath))
		{
			if (AppUI.Confirm(AppUI.MainForm, "The converted " + App.TargetLanguageName + " project has already been written to the target directory. Overwrite these files with a new conversion?", true))
			{
				AppUI.DoEvents();
			}
			else
			{
				return;
			}
		}

		// Controls are disabled only in interactive mode, and the finally block re-enables them
		// under the same test, including after the cancellation return.
		if (!AppUI.IsCommandLineMode)
			AppUI.MainForm.ProjectControlsEnabled = false;
		try
		{
			AppUI.MainForm.ClearOutput();
			AppUI.MainForm.ConversionSucceeded = false;

			// Shared conversion state, cached settings and statistics are reset before each run so
			// that figures from an earlier conversion do not carry into this one.
			ConversionState.Reset();
			SettingsCache.Refresh();
			ConversionStatistics.Reset();

			int intTotalFilesConverted;
			int intStartSystemTickCount;
			string workingProject = "";
			ProjectConverter.ConvertProject(strFileName, strFilePath, strTargetFolder, strTargetProjectPath, false, false, out intTotalFilesConverted, out workingProject, silentProject || AppUI.IsCommandLineMode, out intStartSystemTickCount);

			if (App.Cancelled)
			{
				AppUI.DisplayMessageBox("The project conversion was cancelled.");
				return;
			}

			if (intTotalFilesConverted > 0)
			{
				if (App.ShouldShowReminder)
				{
					App.ShowReminder();
				}

				// In command-line mode the statistics summary is printed and the console is
				// exited, which skips the success flag and the launch link.
				if (AppUI.IsCommandLineMode && !silentProject)
				{
					Console.WriteLine(ConversionStatistics.Summary);
					AppUI.ExitConsole();
					return;
				}

				AppUI.MainForm.ConversionSucceeded = true;

				// ProjectConverter may report a separate working project. When it does, that path
				// is offered for launch instead of the target project file.
				if (workingProject.Length > 0)
				{
					AppUI.MainForm.LaunchConvertedItem(workingProject, "Launch converted project");
				}
				else
				{
					AppUI.MainForm.LaunchConvertedItem(strTargetProjectPath, "Launch converted project");
				}

				if (!silentProject && !AppUI.IsCommandLineMode)
					AppUI.MainForm.ShowConversionResults();
			}
			// The summary is shown for any non-silent run, including one that converted no files.
			if (!silentProject)
				AppUI.MainForm.ShowConversionSummary(intStartSystemTickCount, intTotalFilesConverted);
		}
		finally
		{
			if (!AppUI.IsCommandLineMode)
				AppUI.MainForm.ProjectControlsEnabled = true;
		}
	}

	/// <summary>
	/// Converts every project listed in the solution at MainForm.SourcePath and keeps the
	/// solution's file name in the target folder.
	/// </summary>
	public static void ConvertSolution(bool silentProject)
	{
		// Remember, we're using this method in the console version too!

		string strFilePath = AppUI.MainForm.SourcePath;
		string strTargetFolder = AppUI.MainForm.TargetFolder;

		if (strFilePath.Length == 0)
		{
			// fail silently:
			if (AppUI.IsCommandLineMode)
				AppUI.IsCommandLineMode = false;

			AppUI.DisplayMessageBox("Select a solution to convert.");
			AppUI.MainForm.SetProjectMarkupLabels();
			return;
		}
		else if (!File.Exists(strFilePath))
		{
			// fail silently:
			if (AppUI.IsCommandLineMode)
				AppUI.IsCommandLineMode = false;

			AppUI.DisplayMessageBox("The solution specified does not exist.");
			AppUI.MainForm.SetProjectMarkupLabels();
			return;
		}

		System.IO.FileInfo objFileInfo = new System.IO.FileInfo(strFilePath);
		string strFileName = objFileInfo.DirectoryName;
		string strTargetSolutionPath = strTargetFolder + System.IO.Path.DirectorySeparatorChar + objFileInfo.Name;

		if (FileUtilities.IsValidTargetFolder(strTargetFolder, strFileName) == false)
		{
			AppUI.MainForm.SetTargetFolderMarkupLabels();
			return;
		}

		if (File.Exists(strTargetSolutionPath) && !AppUI.IsCommandLineMode && !silentProject)
		{
			if (AppUI.Confirm(AppUI.MainForm, "The converted " + App.TargetLanguageName + " solution has already been written to the target directory. Overwrite these files with a new conversion?", true))
			{
				AppUI.DoEvents();
			}
			else
			{
				return;
			}
		}

		if (!AppUI.IsCommandLineMode)
			AppUI.MainForm.ProjectControlsEnabled = false;

		try
		{
			Encoding objEncoding;
			string strFileContents;
			FileUtilities.ReadFile(strFilePath, out strFileContents, out objEncoding);

			List<string> aFileNames = new List<string>();
			List<string> aFolderPaths = new List<string>();
			ProcessSolutionContents(ref strFileContents, aFileNames, aFolderPaths);

			// The rewritten solution is saved in the encoding it was read with, before any project
			// is converted, so a later cancellation still leaves the new solution file in place.
			FileUtilities.WriteFile(strTargetSolutionPath, strFileContents, objEncoding);

			AppUI.MainForm.ClearOutput();
			AppUI.MainForm.ConversionSucceeded = false;

			// Timing and statistics are started once and cover the whole solution, while
			// ConversionState is reset for each project.
			int intStartSystemTickCount = Environment.TickCount;

			int intTotalFilesConverted = 0;
			SettingsCache.Refresh();
			ConversionStatistics.Reset();

			// ProcessSolutionContents fills aFileNames and aFolderPaths in step, so index i pairs
			// a project's path as written in the solution with the target subfolder derived from
			// it.
			for (int i = 0; i < aFileNames.Count; i++)
			{
				string strProjectPath = strFileName + System.IO.Path.DirectorySeparatorChar + aFileNames[i];

				if (File.Exists(strProjectPath))
				{
					// A folder path "Lib" gives the target folder, a separator, "Lib" and another
					// separator. An empty folder path gives the target folder plus a separator, so
					// the renamed project file name can be appended directly.
					string strTargetFolderPath = strTargetFolder + System.IO.Path.DirectorySeparatorChar + (aFolderPaths[i].Length > 0 ? aFolderPaths[i] + System.IO.Path.DirectorySeparatorChar : "");

					System.IO.FileInfo objProjectFileInfo = new System.IO.FileInfo(strProjectPath);
					string strTargetProjectFileName = strTargetFolderPath + StringFunctions.ReplaceText(objProjectFileInfo.Name, App.SourceProjectExtension, App.TargetProjectExtension, false, false, false);
					if (App.SourceLanguage == App.Language.CSharp)
					{
						strTargetProjectFileName = StringFunctions.ReplaceText(strTargetProjectFileName, ".csdproj", ".vbdproj", false, false, false);
					}
					else
					{
						strTargetProjectFileName = StringFunctions.ReplaceText(strTargetProjectFileName, ".vbdproj", ".csdproj", false, false, false);
					}

					ConversionState.Reset();

					string strWorkingProject = "";
					// The per-project target subfolder may not exist yet, so it is created before
					// ProjectConverter writes into it.
					if (!System.IO.Directory.Exists(strTargetFolderPath))
					{
						System.IO.Directory.CreateDirectory(strTargetFolderPath);
					}

					int intFilesConverted;
					int intProjectStartTickCount;
					ProjectConverter.ConvertProject(objProjectFileInfo.DirectoryName, strProjectPath, strTargetFolderPath, strTargetProjectFileName, false, true, out intFilesConverted, out strWorkingProject, silentProject || AppUI.IsCommandLineMode, out intProjectStartTickCount);
					intTotalFilesConverted += intFilesConverted;

					if (App.Cancelled)
					{
						AppUI.DisplayMessageBox("The solution conversion was cancelled.");
						return;
					}
				}
				else
				{
					// A missing project does not stop the loop. Command-line mode is cleared, the
					// message is shown, and the next project is processed.
					if (AppUI.IsCommandLineMode)
						AppUI.IsCommandLineMode = false;
					AppUI.DisplayMessageBox("The project file " + strProjectPath + " was not found.");
				}
			}

			ConversionPaths.TargetFolder = strTargetFolder;
			ConversionPaths.SourceRootFolder = strFileName;

			if (intTotalFilesConverted > 0)
			{
				if (App.ShouldShowReminder)
				{
					App.ShowReminder();
				}

				if (AppUI.IsCommandLineMode && !silentProject)
				{
					Console.WriteLine(ConversionStatistics.Summary);
					AppUI.ExitConsole();
					return;
				}

				AppUI.MainForm.ConversionSucceeded = true;
				AppUI.MainForm.LaunchConvertedItem(strTargetSolutionPath, "Launch converted solution");

				if (!silentProject && !AppUI.IsCommandLineMode)
					AppUI.MainForm.ShowConversionResults();
			}

			if (!silentProject)
				AppUI.MainForm.ShowConversionSummary(intStartSystemTickCount, intTotalFilesConverted);
		}
		finally
		{
			if (!AppUI.IsCommandLineMode)
				AppUI.MainForm.ProjectControlsEnabled = true;
		}
	}

	/// <summary>
	/// Rewrites solution text line by line for the target language and records each project it
	/// references. Lines are split on '\n' and end-trimmed, which also drops a trailing '\r', and
	/// are then rejoined with StringFunctions.NewLine.
	/// </summary>
	public static void ProcessSolutionContents(ref string strSolutionContents, List<string> aFileNames, List<string> aFolderPaths)
	{
		StringBuilder stbFixedText = new StringBuilder();

		string[] aLines = strSolutionContents.Split('\n');
		for (int j = 0; j < aLines.Length; j++)
		{
			string strLineText = aLines[j].TrimEnd();
			string strBackup = strLineText;

			try
			{
				if (App.TargetLanguage == App.Language.CSharp)
				{
					strLineText = strLineText.Replace("Visual Basic", "Visual C#");
				}
				else
				{
					strLineText = strLineText.Replace("Visual C#", "Visual Basic");
				}

				// Only lines whose text starts with Project("{ after leading space are treated as
				// project declarations.
				if (StringSearch.StartsWithText(StringSearch.TrimLeadingSpace(strLineText), "Project(\"{"))
				{
					// parse out the path to the project
					string strFileExtension = App.SourceProjectExtension;

					// Matching upper-cased text makes the extension test case-insensitive, and the
					// trailing quote ensures the extension ends the quoted path. If no match is
					// found, the other extension is tried: .vbdproj when the target is C#,
					// otherwise .csdproj.
					int intFileNameENDIndex = StringSearch.IndexOfText(strLineText.ToUpper(), strFileExtension.ToUpper() + "\"");
					if (intFileNameENDIndex == -1)
					{
						// try the opposite file format
						if (App.TargetLanguage == App.Language.CSharp)
						{
							strFileExtension = ".vbdproj";
						}
						else
						{
							strFileExtension = ".csdproj";
						}

						intFileNameENDIndex = StringSearch.IndexOfText(strLineText.ToUpper(), strFileExtension.ToUpper() + "\"");
					}

					if (intFileNameENDIndex > -1)
					{
						// parse out the path to the project
						string strFileName = StringFunctions.GetLastToken(strLineText.Substring(0, intFileNameENDIndex + strFileExtension.Length + 1)); // + 1 to account for the closing '"'
						string strProjectPath = strFileName.Substring(1, strFileName.Length - 2);

						// the Project declaration may specify a relative path that reaches
						// outside of the folder containing the solution file
						int intLightWeightRelativeBackIndex = StringSearch.LastIndexOfText(strProjectPath, "..\\");
						if (intLightWeightRelativeBackIndex == -1)
						{
							int intLightWeightRelativeForwardIndex = StringSearch.LastIndexOfText(strProjectPath, "../");
							if (intLightWeightRelativeForwardIndex > -1)
							{
								intLightWeightRelativeBackIndex = intLightWeightRelativeForwardIndex;
							}
						}

						string strProjectPathWithoutRelativeBacking;
						if (intLightWeightRelativeBackIndex > -1)
						{
							strProjectPathWithoutRelativeBacking = strProjectPath.Substring(intLightWeightRelativeBackIndex + 3);
						}
						else
						{
							strProjectPathWithoutRelativeBacking = strProjectPath;
						}

						string strConvertedFilePath;
						// The extension is cut off by length and re-added with every "vb" replaced
						// by "cs" (or the reverse), case-sensitively. For example, .vbdproj
						// becomes .csdproj.
						if (App.TargetLanguage == App.Language.CSharp)
						{
							strConvertedFilePath = strProjectPathWithoutRelativeBacking.Substring(0, strProjectPathWithoutRelativeBacking.Length - strFileExtension.Length) + strFileExtension.Replace("vb", "cs");
						}
						else
						{
							strConvertedFilePath = strProjectPathWithoutRelativeBacking.Substring(0, strProjectPathWithoutRelativeBacking.Length - strFileExtension.Length) + strFileExtension.Replace("cs", "vb");
						}

						// The rewritten line points at the converted file. aFileNames below keeps
						// the original path, relative prefix included, because the caller resolves
						// it against the solution folder.
						strLineText = strLineText.Replace(strProjectPath, strConvertedFilePath);

						// A backslash is preferred as the folder separator, and a forward slash is
						// used only when no backslash is present. A path with neither gives an
						// empty folder.
						int intLastBackSlash = strConvertedFilePath.LastIndexOf('\\');
						if (intLastBackSlash == -1)
							intLastBackSlash = strConvertedFilePath.LastIndexOf('/');
						string strFolderPath;
						if (intLastBackSlash == -1)
						{
							strFolderPath = "";
						}
						else
						{
							strFolderPath = strConvertedFilePath.Substring(0, intLastBackSlash);
						}

						aFileNames.Add(strProjectPath);
						aFolderPaths.Add(strFolderPath);

						ProjectTypeGuids.Convert(ref strLineText);
					}
				}

				// The first line gets no leading newline, so the output does not begin with an
				// empty line.
				if (j == 0)
				{
					stbFixedText.Append(strLineText);
				}
				else
				{
					stbFixedText.Append(StringFunctions.NewLine + strLineText);
				}
			}
			catch
			{
				// On any failure the original trimmed line, before the language-name replacements,
				// is kept. Entries already added to the lists for that line stay in them.
				stbFixedText.Append(StringFunctions.NewLine + strBackup);
			}
		}

		strSolutionContents = stbFixedText.ToString();
	}

	/// <summary>
	/// Converts every file under MainForm.SourceFolder into MainForm.TargetFolder. targetFolder
	/// stays empty unless validation passes, so callers can tell whether the conversion started.
	/// </summary>
	public static void ConvertFolder(bool isSilentProject, out string targetFolder)
	{
		// Remember, we're using this method in the console version too!

		targetFolder = "";
		string strDirPath = AppUI.MainForm.SourceFolder;

		if (strDirPath.Length == 0)
		{
			// fail silently:
			if (AppUI.IsCommandLineMode)
				AppUI.IsCommandLineMode = false;

			AppUI.DisplayMessageBox("Select a source folder.");
			AppUI.MainForm.SetSourceFolderMarkupLabels();
			return;
		}
		else if (!Directory.Exists(strDirPath))
		{
			// fail silently:
			if (AppUI.IsCommandLineMode)
				AppUI.IsCommandLineMode = false;

			AppUI.DisplayMessageBox("The source folder specified does not exist.");
			AppUI.MainForm.SetSourceFolderMarkupLabels();
			return;
		}

		string projectPath = AppUI.MainForm.TargetFolder;
		if (FileUtilities.IsValidTargetFolder(projectPath, strDirPath) == false)
		{
			AppUI.MainForm.SetTargetFolderMarkupLabels();
			return;
		}

		if (!AppUI.IsCommandLineMode)
			AppUI.MainForm.FolderControlsEnabled = false;
		try
		{
			// The busy indicator is added inside try and removed in finally under the same
			// command-line test, so it stays balanced on every return.
			if (!AppUI.IsCommandLineMode)
				BusyIndicator.Add();

			ConversionPaths.SourceFolder = strDirPath;
			ConversionPaths.TargetFolder = projectPath;

			AppUI.MainForm.ConversionSucceeded = false;

			targetFolder = projectPath;
			int intTotalItemsConverted = 0;

			ConversionState.Reset();
			SettingsCache.Refresh();
			ConversionStatistics.Reset();

			int intTotalFileCount = 0;
			// The steps run in a fixed order. Files are counted and converted, then scanned into a
			// freshly reset CodeModel whose types are resolved before ProcessFolder uses them, and
			// project files are created last. Cancellation is checked after each long step.
			FolderConverter.CountFiles(strDirPath, projectPath, strDirPath, projectPath, ref intTotalFileCount);
			if (App.Cancelled)
			{
				AppUI.DisplayMessageBox("The folder conversion was cancelled.");
				return;
			}

			ProjectConverter.PrepareFolder(strDirPath);
			FolderConverter.ConvertFiles(strDirPath, projectPath, strDirPath, projectPath, ref intTotalItemsConverted, isSilentProject);
			if (App.Cancelled)
			{
				AppUI.DisplayMessageBox("The folder conversion was cancelled.");
				return;
			}

			CodeModel.Reset();
			FolderConverter.ScanFolder(strDirPath);
			ProjectConverter.ResolveTypes();

			// Project references and option initialization depend on whether the source folder
			// contains a project file.
			bool boolContainsProjectFile = FolderConverter.ContainsProjectFile(strDirPath);
			if (boolContainsProjectFile)
			{
				CodeModel.Project.AddProjectReferences();
			}

			CodeModel.Options.Initialize(boolContainsProjectFile);

			bool boolMetaDataContainsIndentedPragmas = false;
			FolderConverter.ProcessFolder(strDirPath, projectPath, strDirPath, projectPath, ref intTotalItemsConverted, ref boolMetaDataContainsIndentedPragmas, new List<string>(), new List<string>());
			if (App.Cancelled)
			{
				AppUI.DisplayMessageBox("The folder conversion was cancelled.");
				return;
			}

			// Create solution and project files
			FolderConverter.CreateProjectFiles(strDirPath, projectPath, strDirPath, projectPath);
			if (App.Cancelled)
			{
				AppUI.DisplayMessageBox("The folder conversion was cancelled.");
				return;
			}

			// A report is written only when a report file name is configured. The run is saved to
			// history either way.
			if (ConversionOptions.ReportFileName.Length > 0)
			{
				FolderConverter.WriteReportFile(projectPath);
			}

			TorbeLio.SaveHistoryItem(strDirPath, projectPath, ConversionStatistics.LineCount, ConversionStatistics.FileCount, ConversionStatistics.ProblemCount);

			// Command-line runs print the summary and exit before ConversionSucceeded is set.
			if (AppUI.IsCommandLineMode && !isSilentProject)
			{
				Console.WriteLine(ConversionStatistics.Summary);
				AppUI.ExitConsole();
				return;
			}

			if (!isSilentProject)
			{
				if (!AppUI.IsCommandLineMode)
					AppUI.MainForm.ShowConversionResults();

				AppUI.DisplayToMessageBoxOrConsole("The conversion to " + App.TargetLanguageName + " is complete.");
			}

			// Unlike project and solution conversion, success is flagged here no matter how many
			// items were converted.
			AppUI.MainForm.ConversionSucceeded = true;
			if (App.ShouldShowReminder)
			{
				App.ShowReminder();
			}
		}
		finally
		{
			if (!AppUI.IsCommandLineMode)
				BusyIndicator.Remove();

			if (!AppUI.IsCommandLineMode)
				AppUI.MainForm.FolderControlsEnabled = true;
		}
	}
}
