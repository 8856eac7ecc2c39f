/*
 * Drives code conversion from the command line and the main form for a single file, a project, a
 * solution or a whole folder tree, and shows or opens the results. Folder conversion runs
 * recursive passes over the same source tree in a fixed order. The first pass creates the mirrored
 * output folders, and the last pass relies on them. The later passes convert solutions and
 * projects, then App_Code folders, then the remaining files. The static _folderProjectFailed flag
 * and App.CancelRequested let a deep recursive pass stop the whole run. MainFormHost.MainForm
 * receives the paths and flags, which are reset in finally blocks so the UI is re-enabled even
 * when a step throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

internal static class ConversionRunner
{
	/// <summary>
	/// Set by ConvertSolutionsAndProjects when a project conversion fails, and checked after each
	/// recursive call so the whole recursion unwinds. ConvertFolder clears it before that pass,
	/// because it would otherwise keep a failure from an earlier run.
	/// </summary>
	private static bool _folderProjectFailed;

	/// <summary>
	/// An empty path is ignored without a message. An existing file is handed to the shell with
	/// UseShellExecute, so the operating system opens it with its associated program rather than
	/// running it as a process image.
	/// </summary>
	public static void OpenFile(string filePath)
	{
			if (filePath.Length > 0)
			{
				if (File.Exists(filePath))
				{
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filePath) {UseShellExecute = true});
				}
				else
				{
					Messages.ShowMessage("The file " + filePath + " was not found.");
				}
			}
	}

	/// <summary>
	/// Gathers every messages file matching App.MessagesFileExtension from the folder that holds
	/// filePath, not just the file itself, and shows them together in one dialog.
	/// </summary>
	public static void ShowConversionMessages(string filePath)
	{
		if (File.Exists(filePath))
		{
			// EndWait sits in the finally block so the wait state is cleared even if reading the
			// files or building the form throws.
			MainFormHost.BeginWait();
			try
			{
				string _path = System.IO.Path.GetDirectoryName(filePath);
				List<string> _converterMessages = new List<string>();
				FileHelper.GetFiles(_path, "*" + App.MessagesFileExtension, _converterMessages);

				// The form's constructor reports through _noMessages whether anything is left to
				// show, so an empty list gives a plain notice instead of an empty dialog.
				using (ConversionMessagesForm _converterMessageView = new ConversionMessagesForm(_converterMessages, out var _noMessages))
					if (_noMessages)
						Messages.ShowMessage((Form) MainFormHost.MainForm, "There are no remaining conversion messages for this item.");
					else
						_converterMessageView.ShowDialog(owner: MainFormHost.MainForm);
			}
			finally { MainFormHost.EndWait(); }
		}
		else
		{
			Messages.ShowMessage("The file " + filePath + " was not found.");
		}
	}

	/// <summary>
	/// hasExtraArgument means the last element of args is not a path, so it is left out of the
	/// count. Two paths mean source and output. One path means a project or a project group. Any
	/// other count does nothing.
	/// </summary>
	public static void ProcessCommandLine(string[] args, bool hasExtraArgument)
	{
		int _length;
		if (hasExtraArgument)
		{
			_length = args.Length - 1;
		}
		else
		{
			_length = args.Length;
		}

		// The branches are tried in order: project extension, .sln, existing directory, existing
		// file. A source path that matches none of them is silently ignored.
		if (_length == 2)
		{
			if (TextHelper.MatchesBackward(args[0], args[0].Length - 1, App.SourceProjectExtension, true, false))
			{
				string _projectFile = System.IO.Path.GetFullPath(args[0].Trim());
				string _outputFolder = System.IO.Path.GetFullPath(args[1].Trim());

				// The paths are stored on the main form before converting, so the form shows what
				// the command line asked for.
				MainFormHost.MainForm.ProjectPath = _projectFile;
				MainFormHost.MainForm.OutputFolderPath = _outputFolder;

				ProjectConversion.ConvertProject(_projectFile, _outputFolder, false);
			}
			else if (TextHelper.MatchesBackward(args[0], args[0].Length - 1, ".sln", true, false))
			{
				string _solutionFile = System.IO.Path.GetFullPath(args[0].Trim());
				string _outputFolder = System.IO.Path.GetFullPath(args[1].Trim());

				MainFormHost.MainForm.ProjectPath = _solutionFile;
				MainFormHost.MainForm.OutputFolderPath = _outputFolder;

				ConvertSolution(_solutionFile, _outputFolder, false);
			}
			else if (Directory.Exists(args[0].Trim()))
			{
				string _inputFolder = System.IO.Path.GetFullPath(args[0].Trim());
				string _outputFolder = System.IO.Path.GetFullPath(args[1].Trim());

				MainFormHost.MainForm.SourceFolderPath = _inputFolder;
				MainFormHost.MainForm.OutputFolderPath = _outputFolder;

				ConvertFolder(_inputFolder, _outputFolder, false);
			}
			else if (File.Exists(args[0].Trim()))
			{
				string _filename = System.IO.Path.GetFullPath(args[0].Trim());
				string _outputFile = System.IO.Path.GetFullPath(args[1].Trim());

				// A single-file conversion writes its result to the main form's ConvertedCode, and
				// that text is then saved to the second argument, which is treated as a file path
				// rather than a folder.
				RecentPaths.LastFileFolder = System.IO.Path.GetDirectoryName(_filename);
				FileHelper.ReadFile(_filename, out string _sourceCode);
				MainFormHost.MainForm.SourceCode = _sourceCode;
				CodeConverter.Convert(MainFormHost.MainForm.SourceCode, System.IO.Path.GetFileName(_filename), System.IO.Path.GetDirectoryName(_filename), false);
				// Whitespace-only output counts as no result, so nothing is written to the output
				// file.
				if (MainFormHost.MainForm.ConvertedCode.Trim().Length == 0)
				{
					Console.WriteLine("There are no conversion results to save at this time.");
				}
				else
				{
					TextFileWriter.Write(_outputFile, MainFormHost.MainForm.ConvertedCode);
					Console.WriteLine(ConversionStatistics.SavedMessage);
				}
			}
		}
		else if (_length == 1)
		{
			// With one argument, a project file is only loaded into the form and not converted. A
			// project group file is converted at once.
			string _filePath = args[0].Trim();

			if (StringComparisons.EndsWithIgnoreCase(_filePath, App.SourceProjectExtension))
			{
				MainFormHost.MainForm.ProjectPath = System.IO.Path.GetFullPath(_filePath);
			}
			else if (ProjectGroup.IsProjectGroupFile(_filePath))
			{
				ProjectConversion.ConvertProjectGroup(_filePath);
			}
			else
			{
				Messages.ShowMessage("The project group specified does not exist.");
			}
		}
	}

	/// <summary>
	/// Converts a solution file and then each project it lists, one after another. batchMode
	/// suppresses the overwrite prompt, the finish notification and the summary. Any failure, or a
	/// cancel request, ends the whole run early.
	/// </summary>
	public static void ConvertSolution(string solutionFile, string outputFolder, bool batchMode)
	{
			if (solutionFile.Length == 0)
			{
				Messages.ShowMessage("Select a solution to convert.");

				MainFormHost.MainForm.FocusSolutionPath();
				return;
			}

			if (!File.Exists(solutionFile))
			{
				Messages.ShowMessage("The solution specified does not exist.");

				MainFormHost.MainForm.FocusSolutionPath();
				return;
			}

			var _fileInfo = new FileInfo(solutionFile);

			string _solutionFolder = _fileInfo.DirectoryName;
			// Despite its name, this is the path of the converted solution file: outputFolder plus
			// the solution's own file name. It is used for the overwrite check, the write, and the
			// launch target.
			string _convertedSolutionFolder = outputFolder + System.IO.Path.DirectorySeparatorChar + _fileInfo.Name;
			if (!FileHelper.ValidateOutputFolder(outputFolder, _solutionFolder, out var _message))
			{
				Messages.ShowMessage(_message);

				MainFormHost.MainForm.FocusOutputFolder();
				return;
			}

			// The user is asked before overwriting only outside batch mode. Declining returns
			// before anything is disabled or written.
			if (File.Exists(_convertedSolutionFolder) && !batchMode &&
				!Messages.Confirm(MainFormHost.MainForm, "The converted " + App.TargetLanguageName + " solution has already been written to the target directory. Overwrite these files with a new conversion?", true))
				return;

			// Re-enabled in the finally block, so every early return below leaves the button
			// usable again.
			MainFormHost.MainForm.SolutionConversionEnabled = false;

			try
			{
				string _fileText;
				System.Text.Encoding _fileEncoding;

				FileHelper.ReadFile(solutionFile, out _fileText, out _fileEncoding);

				List<string> _projectGUIDs = new List<string>();
				List<string> _projectFolders = new List<string>();
				// ConvertSolution rewrites the solution text in place and fills the two lists in
				// step. Entry i of _projectGUIDs is a project path relative to the solution
				// folder, and entry i of _projectFolders is its sub-folder, which may be empty.
				ProjectFileConverter.ConvertSolution(ref _fileText, _projectGUIDs, _projectFolders);

				List<string> _projectNames = new List<string>();
				// Builds the bare project file names passed to each project conversion. The cut is
				// after the last backslash, or after the last forward slash when there is no
				// backslash, so "Lib\Lib.csproj" gives "Lib.csproj" and a path with no separator
				// is kept whole.
				foreach (string _projPath in _projectGUIDs)
				{
					string _name;
					int _pos = _projPath.LastIndexOf('\\');
					if (_pos == -1)
						_pos = _projPath.LastIndexOf('/');
					if (_pos > -1)
						_name = _projPath.Substring(_pos + 1);
					else
						_name = _projPath;
					_projectNames.Add(_name);
				}

				// The rewritten solution is saved with the encoding it was read with, before any
				// project is converted.
				FileHelper.WriteFile(_convertedSolutionFolder, _fileText, _fileEncoding);

				MainFormHost.MainForm.ClearLaunchTarget();
				MainFormHost.MainForm.ConversionSucceeded = false;

				int _startTickCount = System.Environment.TickCount;
				int _totFileCount = 0;

				// Web-site and statistics state is shared by all projects, so it is reset once
				// here rather than per project.
				WebSiteConversion.Current.Reset();
				ConversionStatistics.Reset();

				for (int _curProject = 0; _curProject < _projectGUIDs.Count; _curProject++)
				{
					string _fullProjPath = _solutionFolder + System.IO.Path.DirectorySeparatorChar + _projectGUIDs[_curProject];
					if (File.Exists(_fullProjPath))
					{
						// With outputFolder "C:\out" and project folder "Lib" this gives
						// "C:\out\Lib\", and with an empty folder it gives "C:\out\". The trailing
						// separator lets the file name be appended directly.
						string _outputFolder = outputFolder + System.IO.Path.DirectorySeparatorChar + (_projectFolders[_curProject].Length <= 0 ? "" : _projectFolders[_curProject] + System.IO.Path.DirectorySeparatorChar);

						FileInfo _fInfo = new FileInfo(_fullProjPath);
						// The first ReplaceEnding swaps the source project extension for the
						// target one. The second maps the .csdproj/.vbdproj variants to the target
						// language's form.
						string _destFilePath = _outputFolder + TextHelper.ReplaceEnding(_fInfo.Name, App.SourceProjectExtension, App.TargetProjectExtension, false, false);
						if (App.ConvertsToVB)
						{
							_destFilePath = TextHelper.ReplaceEnding(_destFilePath, ".csdproj", ".vbdproj", false, false);
						}
						else
						{
							_destFilePath = TextHelper.ReplaceEnding(_destFilePath, ".vbdproj", ".csdproj", false, false);
						}

						// Cleared for each project so references resolved for one project are not
						// reused for the next.
						ReferenceCache.Clear();
						if (!Directory.Exists(_outputFolder))
							Directory.CreateDirectory(_outputFolder);

						int _newTotFileCount;
						string _appInfoMessage;
						bool _failed;
						ProjectFileConversion.Convert(_fInfo.DirectoryName, _fullProjPath, _outputFolder, _destFilePath, false, true, out _newTotFileCount, out _appInfoMessage, batchMode, out _failed, _projectNames);

						// One failed project stops the whole solution run. Later projects are
						// skipped and no summary is shown, though the finally block still
						// re-enables the form.
						if (_failed)
						{
							Messages.ShowMessage(ProjectConversion.ConversionFailedMessage);
							return;
						}

						_totFileCount += _newTotFileCount;

						if (App.CancelRequested)
						{
							Messages.ShowInformation("The solution conversion was cancelled.");
							return;
						}

						string _finalMessage;
						// The web control summary is only available when converting to VB. It is
						// shown after each project that produced one.
						if (App.ConvertsToVB && WebControlRegistry.TryGetSummary(out _finalMessage))
						{
							Messages.ShowMessage(_finalMessage);
						}
					}
						else
						{
							Messages.ShowMessage("The project file " + _fullProjPath + " was not found.");
						}
				}

				RecentPaths.LastOutputFolder = outputFolder;
				RecentPaths.LastSolutionFolder = _solutionFolder;

				// The run counts as successful, and gets a launch target, only if at least one
				// file was converted across all projects.
				if (_totFileCount > 0)
				{

					if (Edition.IsFreeEdition)
						Messages.ShowFreeEditionNotice();

					MainFormHost.MainForm.ConversionSucceeded = true;
					MainFormHost.MainForm.SetLaunchTarget(_convertedSolutionFolder, "Launch converted solution");

					if (!batchMode)
					{
						MainFormHost.MainForm.ConversionFinished();
					}
				}
				if (!batchMode)
				{
					MainFormHost.ShowConversionSummary(_startTickCount, _totFileCount);
				}
			}
			finally
			{
				MainFormHost.MainForm.SolutionConversionEnabled = true;
			}
	}

	/// <summary>
	/// Returns false on bad input, a failed project, or cancellation, and true after a full run.
	/// The passes below must keep their order, because later ones depend on folders and shared
	/// state set up by earlier ones.
	/// </summary>
	public static bool ConvertFolder(string sourceFolder, string outputFolder, bool batchMode)
	{
		if (sourceFolder.Length == 0)
		{
			Messages.ShowMessage("Select a source folder.");

			MainFormHost.MainForm.FocusSourceFolder();
			return false;
		}

		if (!Directory.Exists(sourceFolder))
		{
			Messages.ShowMessage("The source folder specified does not exist.");

			MainFormHost.MainForm.FocusSourceFolder();
			return false;
		}

		if (!FileHelper.ValidateOutputFolder(outputFolder, sourceFolder, out var _message))
		{
			Messages.ShowMessage(_message);

			MainFormHost.MainForm.FocusOutputFolder();
			return false;
		}

		MainFormHost.MainForm.FolderConversionEnabled = false;
		MainFormHost.BeginWait();
		// Reset up front so an early return leaves the form reporting failure. The finally block
		// restores the wait state and the button either way.
		MainFormHost.MainForm.ConversionSucceeded = false;

		try
		{
			RecentPaths.LastSourceFolder = sourceFolder;
			RecentPaths.LastOutputFolder = outputFolder;

			int _totFileCount = 0;

			ReferenceCache.Clear();

			WebSiteConversion.Current.Reset();
			ConversionStatistics.Reset();

			// Count source lines
			int _totNonConvFileCount = 0;
			// Besides counting lines, this pass creates the whole mirrored output folder tree.
			// ConvertFolderFiles skips any folder whose output folder does not exist, so this pass
			// must come first.
			CountSourceLines(sourceFolder, outputFolder, sourceFolder, outputFolder, ref _totNonConvFileCount);
			if (App.CancelRequested)
			{
				Messages.ShowInformation("The folder conversion was cancelled.");
				return false;
			}

			// Convert solutions and projects
			int _totConvFileCount = 0;
			// Must be cleared before the recursive pass, since only that pass sets it and it
			// survives between runs.
			_folderProjectFailed = false;
			ConvertSolutionsAndProjects(sourceFolder, outputFolder, sourceFolder, outputFolder, ref _totFileCount, batchMode, ref _totConvFileCount);
			if (_folderProjectFailed)
				return false;
			if (App.CancelRequested)
			{
				Messages.ShowInformation("The folder conversion was cancelled.");
				return false;
			}

			// Settings and page-name state are cleared after the project pass and before the web
			// page and App_Code passes, which rebuild them from the source folder.
			SettingsConversion.Current.Reset();
			WebSiteConversion.Current.PageNames.Clear();

			bool _codePagesExist = ProjectFileConverter.FindPagesWithInlineCode(sourceFolder, out var _codeBehindPages);
			if (_codePagesExist)
			{
				foreach (string _pageName in _codeBehindPages)
				{
					Messages.ShowMessage(_pageName);
				}
			}

			if (_codePagesExist || FileHelper.FilesExist(sourceFolder, "*.aspx"))
				WebSiteConversion.Current.ConvertWebPages();

			// ConvertToSettings reports through _fileOutput any text to show, and an empty string
			// means there is nothing to report.
			SettingsConversion.Current.AppConfig.ConvertToSettings(out string _fileOutput);
			if (_fileOutput.Length > 0)
			{
				Messages.ShowMessage(_fileOutput);
			}

			ProjectConversion.ResetFolderState();

			SettingsConversion.Current.Resources.Convert();

			ProjectConversion.PrepareAppCodeConversion();
			bool _usingsWithoutUsings = false;
			// The two fresh lists collect App_Code source files and their paths relative to
			// App_Code across the recursion. The ref flag tracks whether the current folder is
			// inside an App_Code tree.
			ConvertAppCodeFolders(sourceFolder, outputFolder, sourceFolder, outputFolder, ref _totFileCount, ref _usingsWithoutUsings, new List<string>(), new List<string>());
			if (App.CancelRequested)
			{
				Messages.ShowInformation("The folder conversion was cancelled.");
				return false;
			}

			List<string> _csFilesInPROJPath = new List<string>();
			FileHelper.GetFiles(sourceFolder, "*" + App.SourceFileExtension, _csFilesInPROJPath);
			for (int i = 0; i < _csFilesInPROJPath.Count; i++)
			{
				if (WebSiteConversion.Current.IsGeneratedFile(_csFilesInPROJPath[i]))
					_csFilesInPROJPath.RemoveAt(i);
			}
			// Converts the remaining source files and copies or converts the other files, skipping
			// bin, obj and App_Code folders.
			ConvertFolderFiles(sourceFolder, outputFolder, sourceFolder, outputFolder);
			if (App.CancelRequested)
			{
				Messages.ShowInformation("The folder conversion was cancelled.");
				return false;
			}

			if (App.ConvertsToVB && WebControlRegistry.TryGetSummary(out var _finalMessage))
			{
				Messages.ShowMessage(_finalMessage);
			}

			// The counts accumulated by ConversionStatistics during all the passes are written
			// into the report at the source and output roots.
			ConversionStatistics.GetCounts(out var _filesConverted, out var _filesFailedConversion, out var _filesWithConversionWarnings);
			ConversionReport.Write(sourceFolder, outputFolder, _filesConverted, _filesFailedConversion, _filesWithConversionWarnings);

			if (!batchMode)
			{
				MainFormHost.MainForm.ConversionFinished();
				Messages.ShowInformation("The conversion to " + App.TargetLanguageName + " is complete.");
			}
			MainFormHost.MainForm.ConversionSucceeded = true;

			if (Edition.IsFreeEdition)
				Messages.ShowFreeEditionNotice();
		}
		finally
		{
			MainFormHost.EndWait();
			MainFormHost.MainForm.FolderConversionEnabled = true;
		}
		return true;
	}

	/// <summary>
	/// Mirrors each source folder into the output tree, creating missing output folders. Only in
	/// the free edition does it also add up, in lineCount, the source lines that are neither blank
	/// nor comments. Recursion covers every subfolder whatever the edition.
	/// </summary>
	private static void CountSourceLines(string folder, string outputFolder, string sourceRoot, string outputRoot, ref int lineCount)
	{
		if (!Directory.Exists(outputFolder))
			Directory.CreateDirectory(outputFolder);

		if (Edition.IsFreeEdition)
		{
			string[] _fileNames = Directory.GetFiles(folder, "*.*");

			if (_fileNames != null && _fileNames.Length != 0)
			{
				for (int i = 0; i < _fileNames.Length; i++)
				{
					bool _visualBasicFile = StringComparisons.EndsWithExact(_fileNames[i], "." + App.SourceFileExtension);

					if (_visualBasicFile)
					{
						FileHelper.ReadFile(_fileNames[i], out var _code);
						string[] _codeLines = TextHelper.SplitLines(_code);

						int _fileTotNonConvLOC = 0;
						for (int j = 0; j < _codeLines.Length; j++)
						{
							// A line counts if its trimmed text is non-empty and it does not begin
							// with SourceSyntax.CommentMarker at position zero.
							if (_codeLines[j].Trim().Length > 0 && !TextHelper.MatchesAt(_codeLines[j], 0, SourceSyntax.CommentMarker, true, true))
								_fileTotNonConvLOC++;
						}
						if (_visualBasicFile)
						{
							lineCount += _fileTotNonConvLOC;
						}
					}
				}
			}
		}

		string[] _directories = Directory.GetDirectories(folder);

		for (int i = 0; i < _directories.Length; i++)
		{
			// Maps a source subfolder into the output tree by text replacement. With sourceRoot
			// "C:\src" and outputRoot "D:\out", "C:\src\a" becomes "D:\out\a".
			string _newDirPath = _directories[i].Replace(sourceRoot, outputRoot);

			CountSourceLines(_directories[i], _newDirPath, sourceRoot, outputRoot, ref lineCount);
		}
	}

	/// <summary>
	/// Walks the tree and collects source files from each App_Code folder and its subfolders into
	/// codeFiles, with their paths relative to App_Code in relativePaths at the same index.
	/// Non-source files there are copied straight across. The collected files are converted once
	/// the App_Code folder's own call has finished with all its subfolders, which keeps each
	/// App_Code subtree in one batch.
	/// </summary>
	private static void ConvertAppCodeFolders(string folder, string outputFolder, string sourceRoot, string outputRoot, ref int convertedCount, ref bool insideAppCode, List<string> codeFiles, List<string> relativePaths)
	{
		bool _appCode = false;

		// Entering an App_Code folder turns the shared flag on. A folder with no App_Code anywhere
		// in its path turns it off. A folder below App_Code leaves the flag as its parent set it,
		// so it stays on.
		if (StringComparisons.EndsWithExact(folder, System.IO.Path.DirectorySeparatorChar + "App_Code"))
		{
			insideAppCode = true;
			_appCode = true;
		}
		else if (TextHelper.IndexOf(folder, System.IO.Path.DirectorySeparatorChar + "App_Code", 0, false) == -1)
		{
			insideAppCode = false;
		}

		if (insideAppCode)
		{
			string[] _nonCSFiles = Directory.GetFiles(folder, "*.*");

			for (int i = 0; i < _nonCSFiles.Length; i++)
			{
				string _filename = System.IO.Path.GetFileName(_nonCSFiles[i]);

				if (!StringComparisons.EndsWithExact(_filename, App.SourceFileExtension))
				{
					FileHelper.CopyFile(_nonCSFiles[i], outputFolder + System.IO.Path.DirectorySeparatorChar + _filename);
				}
			}

			var _filesWithinFolder = Directory.GetFiles(folder, "*" + App.SourceFileExtension);

			if (_filesWithinFolder.Length != 0)
			{
				codeFiles.AddRange(_filesWithinFolder);

				string _relFilePath = "";
				if (_appCode)
				{
					_relFilePath = "";
				}
				else
				{
					// For a folder below App_Code, the relative path is whatever follows
					// "\App_Code\", matched case-insensitively through ToUpper.
					// "C:\site\App_Code\Data" gives "Data". Files directly in App_Code get an
					// empty relative path.
					int _idx = StringComparisons.IndexOfOrdinal(folder.ToUpper(), System.IO.Path.DirectorySeparatorChar + "APP_CODE" + System.IO.Path.DirectorySeparatorChar);
					if (_idx > -1)
					{
						_relFilePath = folder.Substring(_idx + (System.IO.Path.DirectorySeparatorChar + "App_Code" + System.IO.Path.DirectorySeparatorChar).Length);
					}
				}
				// Every file in this folder shares the same relative path, so the array is filled
				// with one value to keep relativePaths aligned with codeFiles.
				string[] _relativeFilePath = new string[_filesWithinFolder.Length];
				for (int i = 0; i < _relativeFilePath.Length; i++)
				{
					_relativeFilePath[i] = _relFilePath;
				}
				relativePaths.AddRange(_relativeFilePath);
			}
		}

		string[] _directories = Directory.GetDirectories(folder);
		for (int i = 0; i < _directories.Length; i++)
		{
			string _newDirPath = _directories[i].Replace(sourceRoot, outputRoot);

			ConvertAppCodeFolders(_directories[i], _newDirPath, sourceRoot, outputRoot, ref convertedCount, ref insideAppCode, codeFiles, relativePaths);

			if (App.CancelRequested)
				return;
		}

		// This runs only in the call for the App_Code folder itself, after the loop above has
		// gathered its subfolders. The lists are cleared afterwards so a later App_Code folder
		// starts a fresh batch.
		if (_appCode && codeFiles.Count > 0)
		{
			var _csConvertOperation = new CodeFilesConversion(true, codeFiles, outputFolder, relativePaths);
			OperationRunner.Run(_csConvertOperation);

			int _newTotServerFilesConvertedCount = _csConvertOperation.ConvertedFileCount;
			if (App.CancelRequested)
				return;

			codeFiles.Clear();
			relativePaths.Clear();
			convertedCount += _newTotServerFilesConvertedCount;
		}
	}

	/// <summary>
	/// Handles the non-App_Code part of a folder conversion. It converts the source files in each
	/// folder and registers the web controls found in their matching markup files. It then converts
	/// config and webinfo files and copies other files. bin, obj and App_Code folders return before
	/// the recursion, so their subfolders are never visited here.
	/// </summary>
	private static void ConvertFolderFiles(string folder, string outputFolder, string sourceRoot, string outputRoot)
	{
		if (!Directory.Exists(outputFolder))
			return;

		if (StringComparisons.EndsWithIgnoreCase(folder, System.IO.Path.DirectorySeparatorChar + "bin") ||
			StringComparisons.EndsWithIgnoreCase(folder, System.IO.Path.DirectorySeparatorChar + "obj"))
			return;

		if (StringComparisons.EndsWithIgnoreCase(folder, System.IO.Path.DirectorySeparatorChar + "App_Code"))
			return;

		string[] _filesWithinFolder = Directory.GetFiles(folder, "*.*");

		if (_filesWithinFolder != null && _filesWithinFolder.Length != 0)
		{
			List<string> _csFilesWithoutUsingsInFolder = new List<string>();
			List<string> _csFilesWithoutUsingsPathsInFolder = new List<string>();

			for (int i = 0; i < _filesWithinFolder.Length; i++)
			{
				// Generated files are blanked rather than removed, so the copy loop below skips
				// them while the progress total still counts them.
				if (WebSiteConversion.Current.IsGeneratedFile(_filesWithinFolder[i]))
				{
					_filesWithinFolder[i] = "";
				}
				else if (StringComparisons.EndsWithExact(_filesWithinFolder[i], App.SourceFileExtension))
				{
					// These source files are converted with an empty relative path, so their
					// output lands directly in this folder's output folder.
					_csFilesWithoutUsingsInFolder.Add(_filesWithinFolder[i]);
					_csFilesWithoutUsingsPathsInFolder.Add("");
					// The markup file that goes with a source file is found by cutting the source
					// extension's length off the end of the source file's path.
					string _referenceFile = _filesWithinFolder[i].Substring(0, _filesWithinFolder[i].Length - App.SourceFileExtension.Length);

					if (File.Exists(_referenceFile))
					{
						FileHelper.ReadFile(_referenceFile, out var _referenceFileCSharpContent);

						int _idx = StringComparisons.IndexOfIgnoreCase(_referenceFileCSharpContent, "Inherits=\"");
						if (_idx > -1)
						{
							// The first quote found is the one that closes Inherits=", so the
							// class name lies between it and the next quote. For example,
							// Inherits="Site.Default" gives "Site.Default".
							int _quoteCh1Pos = _referenceFileCSharpContent.IndexOf('"', _idx);
							int _quoteCh2Pos = _referenceFileCSharpContent.IndexOf('"', _quoteCh1Pos + 1);
							if (_quoteCh2Pos > -1)
							{
								string _fullClassName = _referenceFileCSharpContent.Substring(_quoteCh1Pos + 1, _quoteCh2Pos - _quoteCh1Pos - 1).Trim();

								int _startIndex = -1;
								// Visits each <asp: tag in the markup in turn. Each search starts
								// one character past the previous match.
								while ((_startIndex = StringComparisons.IndexOfIgnoreCase(_referenceFileCSharpContent, "<asp:", _startIndex + 1)) > -1)
								{
									int _tagNameStartIndex = _startIndex + "<asp:".Length;
									string _tagPrefix = MarkupParser.ReadTagName(_referenceFileCSharpContent, _tagNameStartIndex);

									if (_tagPrefix.Length > 0)
									{
										string _controlNamespace;
										// A tag name with a dot is taken as already qualified. A
										// bare name such as Button becomes
										// System.Web.UI.WebControls.Button.
										if (_tagPrefix.IndexOf('.') > -1)
										{
											_controlNamespace = _tagPrefix;
										}
										else
										{
											_controlNamespace = "System.Web.UI.WebControls." + _tagPrefix;
										}

										// The id is looked for from the end of the tag name
										// onward, and the quoted value after id=" becomes the
										// control name registered against the page class.
										int _controlIdStartIndex = TextHelper.FindText(_referenceFileCSharpContent, "id=\"", _tagNameStartIndex + _tagPrefix.Length, false);
										if (_controlIdStartIndex > -1)
										{
											int _controlIdQuoteCh1Pos = _referenceFileCSharpContent.IndexOf('"', _controlIdStartIndex);
											int _controlIdQuoteCh2Pos = _referenceFileCSharpContent.IndexOf('"', _controlIdQuoteCh1Pos + 1);
											if (_controlIdQuoteCh2Pos > -1)
											{
												string _controlName = _referenceFileCSharpContent.Substring(_controlIdQuoteCh1Pos + 1, _controlIdQuoteCh2Pos - _controlIdQuoteCh1Pos - 1)
												    .Trim();

												WebControlRegistry.Register(_controlName, _fullClassName, _controlNamespace);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Source files are converted before the copy loop. A cancel request here skips both
			// the copying and the subfolders.
			if (_csFilesWithoutUsingsInFolder.Count > 0)
			{
				var _csConvertOperation =
					new CodeFilesConversion(true, _csFilesWithoutUsingsInFolder, outputFolder, _csFilesWithoutUsingsPathsInFolder);
				OperationRunner.Run(_csConvertOperation);

				if (App.CancelRequested)
				{
					return;
				}
			}

			try
			{
				MainFormHost.MainForm.StartProgress(_filesWithinFolder.Length);

				for (int i = 0; i < _filesWithinFolder.Length; i++)
				{
					MainFormHost.MainForm.SetProgressFile(_filesWithinFolder[i]);
					MainFormHost.MainForm.SetProgressValue(i + 1);
					if (_filesWithinFolder[i].Length > 0)
					{
						// web.config is tested before the general .config case, so it gets the
						// web-specific conversion instead of the plain config one.
						if (StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], ".config") || StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], ".webinfo"))
						{
							string _fileText = "";
							System.Text.Encoding _charEncoding;
							try
							{
								FileHelper.ReadFile(_filesWithinFolder[i], out _fileText, out _charEncoding);
							}
							catch
							{
								// An unreadable file is reported and skipped, so the rest of the
								// folder still gets processed.
								Messages.ShowMessage("The file " + _filesWithinFolder[i] + " could not be accessed. You'll have to copy and modify this file manually.");
								continue;
							}

							if (StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], "web.config"))
							{
								WebSiteConversion.Current.ConvertWebConfig(ref _fileText);
							}
							else if (StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], ".config"))
							{
								ProjectFileConverter.ConvertConfigFile(ref _fileText);
							}
							else if (StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], ".webinfo"))
							{
								ProjectFileConverter.ConvertWebInfoFile(ref _fileText, out string _webInfoResult, ref _filesWithinFolder[i], folder, outputFolder);
							}

							string _outputPath = outputFolder + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(_filesWithinFolder[i]);
							try
							{
								if (File.Exists(_outputPath))
								{
									// Clears attributes such as read-only on an existing output
									// file so the write can overwrite it.
									File.SetAttributes(_outputPath, FileAttributes.Normal);
								}
								FileHelper.WriteFile(_outputPath, _fileText, _charEncoding);
							}
							catch
							{
								Messages.ShowMessage("The file " + _filesWithinFolder[i] + " could not be converted. You'll have to copy and modify this file manually.");
							}
						}
						else if (!StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], ".sln") &&
								 !StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], App.SourceFileExtension) &&
								 !StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], ".user") &&
								 !StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], App.SourceProjectExtension) &&
								 !StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], ".vbdproj") &&
								 !StringComparisons.EndsWithIgnoreCase(_filesWithinFolder[i], ".csdproj"))
						{
							FileHelper.CopyFile(_filesWithinFolder[i], outputFolder + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(_filesWithinFolder[i]));
						}
					}
				}
			}
			finally
			{
				MainFormHost.MainForm.EndProgress();
			}
		}

		string[] _directories = Directory.GetDirectories(folder);

		for (int i = 0; i < _directories.Length; i++)
		{
			string _newDirPath = _directories[i].Replace(sourceRoot, outputRoot);

			ConvertFolderFiles(_directories[i], _newDirPath, sourceRoot, outputRoot);

			if (App.CancelRequested)
				return;
		}
	}

	/// <summary>
	/// Converts, in one folder, the solution files, shared-items files, shared projects and project
	/// files, then recurses into subfolders. A failed project sets _folderProjectFailed and
	/// returns, and each parent call checks that flag after its child returns, so the whole
	/// recursion stops.
	/// </summary>
	private static void ConvertSolutionsAndProjects(string folder, string outputFolder, string sourceRoot, string outputRoot, ref int convertedCount, bool batchMode, ref int projectFileCount)
	{
			int _length;
			string[] _files = Directory.GetFiles(folder, "*.sln");

			// convert all solution files
			for (_length = 0; _length < _files.Length; _length++)
			{
				string _fileText = "";
				System.Text.Encoding _charEncoding;

				try
				{
					FileHelper.ReadFile(_files[_length], out _fileText, out _charEncoding);
				}
				catch
				{
					Messages.ShowMessage("The file " + _files[_length] + " could not be accessed. You'll have to copy and modify this file manually.");
					continue;
				}

				// When a web project path is found, localhost URLs in the solution that point at
				// the source path are redirected to the target path. The second replacement covers
				// the form with no trailing slash that ends in a quote.
				FileHelper.GetWebProjectPaths(sourceRoot, outputRoot, out string _projectPathCSharp, out string _projectPathVB);
				if (_projectPathCSharp.Length > 1)
				{
					_fileText = _fileText.Replace("localhost" + _projectPathCSharp.Replace("\\", "/"), "localhost" + _projectPathVB.Replace("\\", "/"));
					_fileText = _fileText.Replace("localhost" + _projectPathCSharp.Replace("\\", "/").TrimEnd('/') + "\"", "localhost" + _projectPathVB.Replace("\\", "/").TrimEnd('/') + "\"");
				}

				// Matching the extension only when a quote follows limits the change to quoted
				// project references.
				_fileText = _fileText.Replace(App.SourceProjectExtension + "\"", App.TargetProjectExtension + "\"");

				ProjectFileConverter.ConvertSolutionFile(ref _fileText);

				if (App.ConvertsToCSharp)
				{
					_fileText = _fileText.Replace("DefaultWebSiteLanguage = \"Visual Basic\"", "DefaultWebSiteLanguage = \"Visual C#\"");
				}
				else
				{
					_fileText = _fileText.Replace("DefaultWebSiteLanguage = \"Visual C#\"", "DefaultWebSiteLanguage = \"Visual Basic\"");
				}

				_fileText = _fileText.TrimStart();

				try
				{
					string _outputPath = outputFolder + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(_files[_length]);
					if (File.Exists(_outputPath))
					{
						File.SetAttributes(_outputPath, FileAttributes.Normal);
					}
					FileHelper.WriteFile(_outputPath, _fileText, _charEncoding);
				}
				catch
				{
					Messages.ShowMessage("The file " + _files[_length] + " could not be converted. You'll have to copy and modify this file manually.");
				}

			}

			_files = Directory.GetFiles(folder, "*.projitems");
			for (_length = 0; _length < _files.Length; _length++)
			{
				FileHelper.ReadFile(_files[_length], out var _fileText, out var _charEncoding);
				ProjectFileConverter.ConvertSharedItems(ref _fileText);
				string _outputPath = outputFolder + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(_files[_length]);
				if (File.Exists(_outputPath))
				{
					File.SetAttributes(_outputPath, FileAttributes.Normal);
				}
				FileHelper.WriteFile(_outputPath, _fileText, _charEncoding);
			}

			_files = Directory.GetFiles(folder, "*.shproj");
			for (_length = 0; _length < _files.Length; _length++)
			{
				FileHelper.ReadFile(_files[_length], out var _fileText, out var _charEncoding);
				ProjectFileConverter.ConvertSharedProject(ref _fileText);
				string _outputPath = outputFolder + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(_files[_length]);
				if (File.Exists(_outputPath))
				{
					File.SetAttributes(_outputPath, FileAttributes.Normal);
				}
				FileHelper.WriteFile(_outputPath, _fileText, _charEncoding);
			}

			// The "*.cs*proj" and "*.vb*proj" patterns also match ".csdproj" and ".vbdproj", which
			// is why the second ReplaceEnding below maps them to the other kind.
			string[] _projFiles = Directory.GetFiles(folder, App.ConvertsToVB ? "*.cs*proj" : "*.vb*proj");
			// Adds the number of project files found, counted before conversion, so projects that
			// fail or are cancelled are included.
			projectFileCount += _projFiles.Length;

			for (_length = 0; _length < _projFiles.Length; _length++)
			{
				string filename = System.IO.Path.GetFileName(_projFiles[_length]);
				filename = TextHelper.ReplaceEnding(filename, App.SourceProjectExtension, App.TargetProjectExtension, false, false);
				if (App.ConvertsToVB)
					filename = TextHelper.ReplaceEnding(filename, ".csdproj", ".vbdproj", false, false);
				else
					filename = TextHelper.ReplaceEnding(filename, ".vbdproj", ".csdproj", false, false);

				int _newConversionsCount;
				string _conversionMessages;
				bool _failed;
				// The project path passed to the conversion is the output folder plus the renamed
				// project file. The null argument means no list of project names is passed, unlike
				// a solution conversion, which passes one.
				ProjectFileConversion.Convert(folder, _projFiles[_length], outputFolder, outputFolder + System.IO.Path.DirectorySeparatorChar + filename, true, false, out _newConversionsCount, out _conversionMessages, batchMode, out _failed, null);
				if (_failed)
				{
					Messages.ShowMessage(ProjectConversion.ConversionFailedMessage);
					_folderProjectFailed = true;
					return;
				}

				if (App.CancelRequested)
					return;

				convertedCount += _newConversionsCount;
			}

			string[] _dirsInFolder = Directory.GetDirectories(folder);

			for (int i = 0; i < _dirsInFolder.Length; i++)
			{
				string _newDirPath = _dirsInFolder[i].Replace(sourceRoot, outputRoot);

				ConvertSolutionsAndProjects(_dirsInFolder[i], _newDirPath, sourceRoot, outputRoot, ref convertedCount, batchMode, ref projectFileCount);

				if (App.CancelRequested || _folderProjectFailed)
					return;
			}
	}

	/// <summary>
	/// files and relativePaths are parallel lists, so entry i of relativePaths places entry i of
	/// files. A null or empty relative path puts the file in outputFolder itself. A relative path
	/// such as "Data" gives outputFolder\Data\name, and the folder is created when missing.
	/// </summary>
	public static void CopyFiles(List<string> files, string outputFolder, List<string> relativePaths)
	{
		if (files.Count > 0)
		{
			try
			{
				MainFormHost.MainForm.StartProgress(files.Count);
				MainFormHost.MainForm.SetProgressAction("Copying");

				for (int i = 0; i < files.Count; i++)
				{
					string _fromFn = files[i];

					MainFormHost.MainForm.SetProgressFile(_fromFn);
					MainFormHost.MainForm.SetProgressValue(i + 1);

					var _fromFNInfo = new FileInfo(_fromFn);
					string _toFn;

					if (relativePaths[i] == null || relativePaths[i].Length == 0)
					{
						// Copy to root
						_toFn = outputFolder + System.IO.Path.DirectorySeparatorChar + _fromFNInfo.Name;
					}
					else
					{
						string _destinationFolder = outputFolder + System.IO.Path.DirectorySeparatorChar + relativePaths[i];
						_toFn = _destinationFolder + System.IO.Path.DirectorySeparatorChar + _fromFNInfo.Name;
						if (!Directory.Exists(_destinationFolder))
							Directory.CreateDirectory(_destinationFolder);
					}

					FileHelper.CopyFile(_fromFn, _toFn);
				}
			}
			finally
			{
				MainFormHost.MainForm.EndProgress();
			}
		}
	}

	/// <summary>
	/// Copies every file FileHelper.GetFiles returns under sourceFolder, apart from those in any of
	/// the three exclusion lists or those IgnoredFiles marks as ignored, into the same relative
	/// place under outputFolder.
	/// </summary>
	public static void CopyRemainingFiles(string sourceFolder, string outputFolder, List<string> excludedFiles1, List<string> excludedFiles2, List<string> excludedFiles3)
	{
		List<string> _files = new List<string>();
		FileHelper.GetFiles(sourceFolder, "*.*", _files);

		for (int i = 0; i < _files.Count; i++)
		{
			string _file = _files[i];
			if (!FileHelper.ListContainsFile(excludedFiles1, _file) && !FileHelper.ListContainsFile(excludedFiles2, _file) && !FileHelper.ListContainsFile(excludedFiles3, _file) && !IgnoredFiles.IsIgnored(_file))
			{
				string _copyToPath;
				// The destination replaces the first case-insensitive match of sourceFolder in the
				// path. With source "C:\src" and output "D:\out", "C:\src\img\a.png" becomes
				// "D:\out\img\a.png". A file whose path does not contain sourceFolder is not
				// copied.
				int _idx = StringComparisons.IndexOfIgnoreCase(_file, sourceFolder);
				if (_idx > -1)
				{
					_copyToPath = StringComparisons.ReplaceRange(_file, _idx, sourceFolder.Length, outputFolder);

					// If the mapped path equals the source path, ignoring case, nothing is copied,
					// so a file is never copied onto itself.
					if (!string.Equals(_copyToPath, _files[i], StringComparison.OrdinalIgnoreCase))
					{
						var _fileInfo = new FileInfo(_copyToPath);
						_fileInfo.Directory.Create();

						FileHelper.CopyFile(_file, _copyToPath);
					}
				}
			}
		}
	}
}
