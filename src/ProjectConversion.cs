/*
 * Drives whole-project, solution, folder and single-file conversions from either the UI or the
 * command line, and small helpers open result files and show leftover conversion messages. Each
 * entry point reads its source and target paths from the main form, validates them, and may ask
 * before overwriting. It then resets the shared conversion engine and results, runs the conversion
 * and reports the outcome either to the console or through the form. The MainModule.IsCommandLine
 * flag is shared state that every entry point reads: it decides between console output and
 * dialogs, whether the form's conversion controls get disabled, and whether the program exits once
 * a non-batch run finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

internal static class ProjectConversion
{
	/// <summary>
	/// Tells code-behind files apart from the page files they belong to by looking for an ASP.NET
	/// page extension followed by another dot. For example, "Default.aspx.cs" contains ".aspx." and
	/// returns true, while "Default.aspx" has no dot after the extension and returns false. An
	/// empty name returns false without searching.
	/// </summary>
	public static bool IsAspNetCodeFile(string fileName)
	{
		if (fileName.Length == 0)
		{
			return false;
		}

		if (StringUtilities.IndexOf(fileName, ".aspx.", 0, false, false) > -1 || StringUtilities.IndexOf(fileName, ".asax.", 0, false, false) > -1 || StringUtilities.IndexOf(fileName, ".ashx.", 0, false, false) > -1 || StringUtilities.IndexOf(fileName, ".asmx.", 0, false, false) > -1 || StringUtilities.IndexOf(fileName, ".ascx.", 0, false, false) > -1 || StringUtilities.IndexOf(fileName, ".master.", 0, false, false) > -1)
		{
			return true;
		}

		return false;
	}

	public static void OpenFile(string path)
	{
		// An empty path does nothing at all, not even a message.
		if (path.Length > 0)
		{
			if (File.Exists(path))
			{
				// Shell execution hands the path to whatever program the operating system
				// associates with the file type, so this works for projects, solutions and plain
				// files alike.
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(path) {UseShellExecute = true});
			}
			else
			{
				MainModule.ShowMessage("The file " + path + " was not found.");
			}
		}
	}

	public static void ShowConversionMessages(string filePath)
	{
		// Looks for message files in the folder that contains the given file, not in a folder
		// named by the caller.
		if (File.Exists(filePath))
		{
			// Shows the wait cursor while the message files are gathered and the form is built;
			// the matching Remove comes after the form is disposed.
			WaitCursor.Add();
			string folder = Path.GetDirectoryName(filePath);
			List<string> messageFiles = new List<string>();
			FileHelper.GetFiles(folder, "*" + App.MessageFileExtension, messageFiles);
			bool noMessages;
			// The form constructor reports through noMessages whether the gathered files hold
			// anything to show, so the dialog only opens when they do.
			using (ConversionMessagesForm messagesForm = new ConversionMessagesForm(messageFiles, out noMessages))
			{
				if (noMessages)
					MainModule.ShowMessage(MainModule.MainForm, "There are no remaining conversion messages for this item.");
				else
					messagesForm.ShowDialog(MainModule.MainForm);
			}

			WaitCursor.Remove();
		}
		else
		{
			MainModule.ShowMessage("The file " + filePath + " was not found.");
		}
	}

	/// <summary>
	/// With hasExtraArgument set, the last element of args is left out of the count, so the same
	/// two-argument and one-argument forms are recognised either way.
	/// </summary>
	public static void ProcessCommandLine(string[] args, bool hasExtraArgument)
	{
		int argumentCount;
		if (hasExtraArgument)
		{
			argumentCount = args.Length - 1;
		}
		else
		{
			argumentCount = args.Length;
		}

		// With two arguments the first is the source and the second the target, and the first test
		// that matches wins: project extension, then ".sln", then an existing directory, then an
		// existing file.
		if (argumentCount == 2)
		{
			// The -1 position makes MatchesAt test the end of the argument, so this branch is
			// picked by the project extension.
			if (StringUtilities.MatchesAt(args[0], -1, App.SourceProjectExtension, true, false, false))
			{
				string sourceProject = Path.GetFullPath(args[0].Trim());
				string targetFolder = Path.GetFullPath(args[1].Trim());
				MainModule.MainForm.SourceProjectPath = sourceProject;
				MainModule.MainForm.TargetFolderPath = targetFolder;
				ConvertProject(false);
			}
			else if (StringUtilities.MatchesAt(args[0], -1, ".sln", true, false, false))
			{
				string sourceSolution = Path.GetFullPath(args[0].Trim());
				string targetFolder = Path.GetFullPath(args[1].Trim());
				MainModule.MainForm.SourceProjectPath = sourceSolution;
				MainModule.MainForm.TargetFolderPath = targetFolder;
				ConvertSolution(false);
			}
			else if (Directory.Exists(args[0].Trim()))
			{
				string sourceFolder = Path.GetFullPath(args[0].Trim());
				string targetFolder = Path.GetFullPath(args[1].Trim());
				MainModule.MainForm.SourceFolderPath = sourceFolder;
				MainModule.MainForm.TargetFolderPath = targetFolder;
				ConvertFolder(false);
			}
			else if (File.Exists(args[0].Trim()))
			{
				string sourceFile = Path.GetFullPath(args[0].Trim());
				string targetFile = Path.GetFullPath(args[1].Trim());
				// ConvertFile may depend on ConversionPaths.SourceFileFolder, which is why it is
				// set before the file is converted.
				ConversionPaths.SourceFileFolder = Path.GetDirectoryName(sourceFile);
				string sourceText;
				FileHelper.ReadFile(sourceFile, out sourceText);
				MainModule.MainForm.SourceText = sourceText;
				FileConverter.ConvertFile(Path.GetFileName(sourceFile), Path.GetDirectoryName(sourceFile), false);
				FileHelper.WriteFile(targetFile, MainModule.MainForm.ConvertedText);
			}
		}
		else if (argumentCount == 1)
		{
			string argument = args[0].Trim();
			if (TextMatching.EndsWith(argument, App.SourceProjectExtension))
			{
				MainModule.MainForm.SourceProjectPath = Path.GetFullPath(argument);
				MainModule.IsCommandLine = false;
			}
			else
			{
				// Any other single argument is taken as the name of a saved project group.
				string projectGroup = argument;
				if (ConverterSettings.ProjectGroupExists(projectGroup))
				{
					ProjectGroups.Convert(projectGroup);
				}
				else
				{
					MainModule.IsCommandLine = false;
					MainModule.ShowMessage("The project group specified does not exist.");
				}
			}
		}
	}

	/// <summary>
	/// Converts the project named in the form into the target folder. With batch set, the overwrite
	/// prompt, the results view and the timing report are skipped, and on success the program does
	/// not exit, which lets several conversions run one after another.
	/// </summary>
	public static void ConvertProject(bool batch)
	{
		string sourceProject = MainModule.MainForm.SourceProjectPath;
		string targetFolder = MainModule.MainForm.TargetFolderPath;
		if (sourceProject.Length == 0)
		{
			// When validation fails, IsCommandLine is cleared before the message, so from here on
			// the run is treated as interactive.
			if (MainModule.IsCommandLine)
			{
				MainModule.IsCommandLine = false;
			}

			MainModule.ShowMessage("Select a " + App.SourceLanguage + " project to convert.");
			MainModule.MainForm.FocusSourceProject();
		}
		else if (!File.Exists(sourceProject))
		{
			if (MainModule.IsCommandLine)
			{
				MainModule.IsCommandLine = false;
			}

			MainModule.ShowMessage("The " + App.SourceLanguage + " project specified does not exist.");
			MainModule.MainForm.FocusSourceProject();
		}
		else
		{
			FileInfo projectInfo = new FileInfo(sourceProject);
			string sourceFolder = projectInfo.DirectoryName;
			// Swaps the project extension and then the ".csdproj"/".vbdproj" pair in the direction
			// of the target language. For example, with Visual Basic as the target, "App.csdproj"
			// becomes "App.vbdproj".
			string targetName = StringUtilities.ReplaceText(projectInfo.Name, App.SourceProjectExtension, App.TargetProjectExtension, false, false, false);
			if (App.ToVisualBasic)
			{
				targetName = StringUtilities.ReplaceText(targetName, ".csdproj", ".vbdproj", false, false, false);
			}
			else
			{
				targetName = StringUtilities.ReplaceText(targetName, ".vbdproj", ".csdproj", false, false, false);
			}

			string targetProject = targetFolder + Path.DirectorySeparatorChar + targetName;
			// CheckTargetFolder decides on its own whether the target is usable; on failure this
			// method only moves focus, and any message has to come from the helper.
			if (!FileHelper.CheckTargetFolder(targetFolder, sourceFolder))
			{
				MainModule.MainForm.FocusTargetFolder();
			}
			else
			{
				// Only interactive, non-batch runs ask before overwriting. Declining returns
				// before the convert button is disabled, so there is nothing to restore.
				if (!batch && !MainModule.IsCommandLine && File.Exists(targetProject))
				{
					if (MainModule.Confirm(MainModule.MainForm, "The converted " + App.TargetLanguage + " project has already been written to the target directory. Overwrite these files with a new conversion?", true))
					{
						// Lets the form handle pending messages after the confirmation dialog
						// closes and before the long conversion starts.
						Application.DoEvents();
					}
					else
					{
						return;
					}
				}

				if (!MainModule.IsCommandLine)
				{
					// Disabled here and enabled again in the finally block, so a failure or an
					// early return still leaves the control usable.
					MainModule.MainForm.ProjectConversionEnabled = false;
				}

				try
				{
					MainModule.MainForm.ClearLaunchLink();
					MainModule.MainForm.ResultsAvailable = false;
					Housekeeping.Collect();
					// The engine and result store are singletons shared by every entry point, so
					// they are reset before each run to drop the previous run's state.
					ConversionEngine.Instance.Reset();
					ConversionResults.Clear();
					int filesConverted;
					string launchPath;
					int startTicks;
					bool failed;
					// Suppressing prompts is requested both for batch and for command-line runs.
					// filesConverted, launchPath, startTicks and failed all come back from the
					// engine.
					ConversionEngine.Instance.ConvertProject(sourceFolder, sourceProject, targetFolder, targetProject, false, false, out filesConverted, out launchPath, batch || MainModule.IsCommandLine, out startTicks, out failed);
					// A failure shows the engine's last error and skips both the cancel check and
					// the results.
					if (failed)
					{
						MainModule.ShowError(ConversionEngine.Instance.LastError);
					}
					else
					{
						if (App.Cancelled)
						{
							if (MainModule.IsCommandLine)
							{
								Console.WriteLine("The project conversion was cancelled.");
							}
							else
							{
								MainModule.ShowInformation("The project conversion was cancelled.");
							}
						}
						else
						{
							if (App.ShowSummaryAfterConversion)
							{
								FileConverter.ShowSummary();
							}

							// If no file was converted, results are not marked as available and no
							// launch link is set, but the time is still reported.
							if (filesConverted > 0)
							{
								if (App.TrackUsage)
								{
									App.UpdateUsage();
								}

								// A non-batch command-line run prints the summary and exits right
								// here; the finally block still runs on the way out.
								if (MainModule.IsCommandLine && !batch)
								{
									Console.WriteLine(ConversionResults.Summary);
									MainModule.ExitApplication();
									return;
								}
								else
								{
									MainModule.MainForm.ResultsAvailable = true;
									// The engine may return its own launch path; if it is empty,
									// the link points at the converted project file instead.
									if (launchPath.Length > 0)
									{
										MainModule.MainForm.SetLaunchLink(launchPath, "Launch converted project");
									}
									else
									{
										MainModule.MainForm.SetLaunchLink(targetProject, "Launch converted project");
									}

									if (!batch && !MainModule.IsCommandLine)
									{
										MainModule.MainForm.ShowResults();
									}
								}
							}

							if (!batch)
							{
								MainModule.MainForm.ReportConversionTime(startTicks, filesConverted);
							}
						}
					}
				}
				finally
				{
					if (!MainModule.IsCommandLine)
					{
						MainModule.MainForm.ProjectConversionEnabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Converts a solution file and then each project it lists, placing every project in a
	/// subfolder of the target that mirrors its relative folder. It follows the same validation,
	/// overwrite prompt and enable/disable pattern as ConvertProject.
	/// </summary>
	public static void ConvertSolution(bool batch)
	{
		string sourceSolution = MainModule.MainForm.SourceProjectPath;
		string targetFolder = MainModule.MainForm.TargetFolderPath;
		if (sourceSolution.Length == 0)
		{
			if (MainModule.IsCommandLine)
			{
				MainModule.IsCommandLine = false;
			}

			MainModule.ShowMessage("Select a solution to convert.");
			MainModule.MainForm.FocusSourceProject();
		}
		else if (!File.Exists(sourceSolution))
		{
			if (MainModule.IsCommandLine)
			{
				MainModule.IsCommandLine = false;
			}

			MainModule.ShowMessage("The solution specified does not exist.");
			MainModule.MainForm.FocusSourceProject();
		}
		else
		{
			FileInfo solutionInfo = new FileInfo(sourceSolution);
			string sourceFolder = solutionInfo.DirectoryName;
			// The solution keeps its own file name in the target folder; only the project entries
			// inside it are renamed.
			string targetSolution = targetFolder + Path.DirectorySeparatorChar + solutionInfo.Name;
			if (!FileHelper.CheckTargetFolder(targetFolder, sourceFolder))
			{
				MainModule.MainForm.FocusTargetFolder();
			}
			else
			{
				if (File.Exists(targetSolution) && !MainModule.IsCommandLine && !batch)
				{
					if (MainModule.Confirm(MainModule.MainForm, "The converted " + App.TargetLanguage + " solution has already been written to the target directory. Overwrite these files with a new conversion?", true))
					{
						Application.DoEvents();
					}
					else
					{
						return;
					}
				}

				if (!MainModule.IsCommandLine)
				{
					MainModule.MainForm.ProjectConversionEnabled = false;
				}

				try
				{
					// The converted solution text is saved with the encoding it was read in,
					// before any project is converted.
					FileHelper.ReadFile(sourceSolution, out string solutionText, out Encoding encoding);
					List<string> projectPaths = new List<string>();
					List<string> projectFolders = new List<string>();
					// Fills projectPaths with the original relative project paths and
					// projectFolders with the matching target subfolders, index for index.
					ConvertSolutionText(ref solutionText, projectPaths, projectFolders);
					FileHelper.SaveFile(targetSolution, solutionText, encoding);
					MainModule.MainForm.ClearLaunchLink();
					MainModule.MainForm.ResultsAvailable = false;
					int startTicks = Environment.TickCount;
					int totalConverted = 0;
					ConversionEngine.Instance.Reset();
					ConversionResults.Clear();
					// The engine and results are reset once for the whole solution, so results
					// pile up across its projects and totalConverted adds up their file counts.
					for (int index = 0; index < projectPaths.Count; index++)
					{
						// Project paths are resolved against the source solution's folder, using
						// the path as it appears in the original solution.
						string projectPath = sourceFolder + Path.DirectorySeparatorChar + projectPaths[index];
						if (File.Exists(projectPath))
						{
							// An empty folder entry puts the project straight into the target
							// folder; otherwise the subfolder is appended with a trailing
							// separator.
							string projectTargetFolder = targetFolder + Path.DirectorySeparatorChar + (projectFolders[index].Length > 0 ? projectFolders[index] + Path.DirectorySeparatorChar : "");
							FileInfo projectInfo = new FileInfo(projectPath);
							string targetProject = projectTargetFolder + StringUtilities.ReplaceText(projectInfo.Name, App.SourceProjectExtension, App.TargetProjectExtension, false, false, false);
							if (App.ToVisualBasic)
							{
								targetProject = StringUtilities.ReplaceText(targetProject, ".csdproj", ".vbdproj", false, false, false);
							}
							else
							{
								targetProject = StringUtilities.ReplaceText(targetProject, ".vbdproj", ".csdproj", false, false, false);
							}

							Housekeeping.Collect();

							if (!Directory.Exists(projectTargetFolder))
							{
								Directory.CreateDirectory(projectTargetFolder);
							}

							// The sixth argument is true here but false in ConvertProject. The
							// launch path and start ticks are thrown away because the solution has
							// its own link and its own timer.
							ConversionEngine.Instance.ConvertProject(projectInfo.DirectoryName, projectPath, projectTargetFolder, targetProject, false, true, out int filesConverted, out _, batch || MainModule.IsCommandLine, out _, out bool failed);
							if (failed)
							{
								// The first failing project stops the whole solution; projects
								// after it are not converted.
								MainModule.ShowError(ConversionEngine.Instance.LastError);
								return;
							}

							totalConverted += filesConverted;
							if (App.Cancelled)
							{
								if (MainModule.IsCommandLine)
								{
									Console.WriteLine("The solution conversion was cancelled.");
								}
								else
								{
									MainModule.ShowInformation("The solution conversion was cancelled.");
								}

								return;
							}

							if (App.ShowSummaryAfterConversion)
							{
								FileConverter.ShowSummary();
							}
						}
						else
						{
							if (MainModule.IsCommandLine)
							{
								MainModule.IsCommandLine = false;
							}

							MainModule.ShowMessage("The project file " + projectPath + " was not found.");
						}
					}

					// Records the solution and target folders for later use once every project has
					// been handled.
					ConversionPaths.TargetFolder = targetFolder;
					ConversionPaths.SolutionFolder = sourceFolder;
					if (totalConverted > 0)
					{
						if (App.TrackUsage)
						{
							App.UpdateUsage();
						}

						if (MainModule.IsCommandLine && !batch)
						{
							Console.WriteLine(ConversionResults.Summary);
							MainModule.ExitApplication();
							return;
						}
						else
						{
							MainModule.MainForm.ResultsAvailable = true;
							MainModule.MainForm.SetLaunchLink(targetSolution, "Launch converted solution");
							if (!batch && !MainModule.IsCommandLine)
							{
								MainModule.MainForm.ShowResults();
							}
						}
					}

					if (!batch)
					{
						MainModule.MainForm.ReportConversionTime(startTicks, totalConverted);
					}
				}
				finally
				{
					if (!MainModule.IsCommandLine)
					{
						MainModule.MainForm.ProjectConversionEnabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rewrites solution text line by line: it swaps the language name in each line and, for each
	/// "Project(" entry, points the path at the converted project file and records where that
	/// project belongs. Lines come back joined with "\r\n" and without trailing whitespace.
	/// </summary>
	public static void ConvertSolutionText(ref string solutionText, List<string> projectPaths, List<string> projectFolders)
	{
		StringBuilder result = new StringBuilder();
		string[] lines = StringUtilities.SplitLines(solutionText);
		for (int index = 0; index < lines.Length; index++)
		{
			string line = lines[index].TrimEnd();
			string originalLine = line;
			try
			{
				if (App.ToCSharp)
				{
					line = line.Replace("Visual Basic", "Visual C#");
				}
				else
				{
					line = line.Replace("Visual C#", "Visual Basic");
				}

				// Only project entry lines are rewritten; all other lines get the language-name
				// swap and nothing more.
				if (TextMatching.StartsWith(TextMatching.TrimLeft(line), "Project(\"{"))
				{
					string extension = App.SourceProjectExtension;
					int extensionPosition = TextMatching.IndexOf(line, extension + "\"");
					// If the source project extension is not found, it falls back to the other
					// language's ".vbdproj"/".csdproj" extension.
					if (extensionPosition == -1)
					{
						extension = App.ToCSharp ? ".vbdproj" : ".csdproj";
						extensionPosition = TextMatching.IndexOf(line, extension + "\"");
					}

					if (extensionPosition > -1)
					{
						// Cuts the line just after the extension's closing quote, so the last
						// quoted text is the project path.
						string quotedPath = StringUtilities.GetLastQuotedText(line.Substring(0, extensionPosition + extension.Length + 1));
						string projectPath = quotedPath.Substring(1, quotedPath.Length - 2);
						int parentPosition = TextMatching.IndexOfText(projectPath, "..\\");
						if (parentPosition == -1)
						{
							parentPosition = TextMatching.IndexOfText(projectPath, "../");
						}

						// Everything up to and including the first parent-folder marker is dropped
						// so the project lands inside the target folder. For example,
						// "..\Lib\Lib.vbdproj" becomes "Lib\Lib.vbdproj", which turns into
						// "Lib\Lib.csdproj" when converting to C#, giving the folder "Lib".
						string newPath = parentPosition > -1 ? projectPath.Substring(parentPosition + "..\\".Length) : projectPath;
						newPath = App.ToCSharp ? newPath.Substring(0, newPath.Length - extension.Length) + extension.Replace("vb", "cs") : newPath.Substring(0, newPath.Length - extension.Length) + extension.Replace("cs", "vb");
						line = line.Replace(projectPath, newPath);
						int separatorPosition = newPath.LastIndexOf('\\');
						if (separatorPosition == -1)
						{
							separatorPosition = newPath.LastIndexOf('/');
						}

						string projectFolder = separatorPosition == -1 ? "" : newPath.Substring(0, separatorPosition);
						// Records the original, unshortened path so ConvertSolution can find the
						// source project.
						projectPaths.Add(projectPath);
						projectFolders.Add(projectFolder);
						// Converts the project type GUIDs on the line after the path has been
						// replaced.
						ProjectGuids.Convert(ref line);
					}
				}

				if (index == 0)
					result.Append(line);
				else
					result.Append("\r\n" + line);
			}
			catch
			{
				result.Append("\r\n" + originalLine);
			}
		}

		solutionText = result.ToString();
	}

	/// <summary>
	/// Converts every file under a source folder in fixed phases: prepare, convert project files,
	/// load and resolve types, build the type model, convert code files and copy other files.
	/// Cancellation is checked between phases, and a cancelled run returns through the finally
	/// block, which restores the cursor and the button.
	/// </summary>
	public static void ConvertFolder(bool batch)
	{
		// Clears the target link first, so a failed validation does not leave the previous run's
		// link showing.
		MainModule.MainForm.SetTargetFolderLink("");
		string sourceFolder = MainModule.MainForm.SourceFolderPath;
		if (sourceFolder.Length == 0)
		{
			if (MainModule.IsCommandLine)
			{
				MainModule.IsCommandLine = false;
			}

			MainModule.ShowMessage("Select a source folder.");
			MainModule.MainForm.FocusSourceFolder();
		}
		else if (!Directory.Exists(sourceFolder))
		{
			if (MainModule.IsCommandLine)
			{
				MainModule.IsCommandLine = false;
			}

			MainModule.ShowMessage("The source folder specified does not exist.");
			MainModule.MainForm.FocusSourceFolder();
		}
		else
		{
			string targetFolder = MainModule.MainForm.TargetFolderPath;
			if (!FileHelper.CheckTargetFolder(targetFolder, sourceFolder))
			{
				MainModule.MainForm.FocusTargetFolder();
			}
			else
			{
				if (!MainModule.IsCommandLine)
				{
					MainModule.MainForm.FolderConversionEnabled = false;
				}

				try
				{
					if (!MainModule.IsCommandLine)
					{
						WaitCursor.Add();
					}

					// Shared path state is set before the phases, which may read these folders.
					ConversionPaths.SourceFolder = sourceFolder;
					ConversionPaths.TargetFolder = targetFolder;
					MainModule.MainForm.ResultsAvailable = false;
					MainModule.MainForm.SetTargetFolderLink(targetFolder);
					int fileCount = 0;
					Housekeeping.Collect();
					ConversionEngine.Instance.Reset();
					ConversionResults.Clear();
					int preparedCount = 0;
					// Each folder helper gets the two roots twice: once as the current folders and
					// once as the roots. The count from Prepare is not used afterwards.
					FolderConverter.Prepare(sourceFolder, targetFolder, sourceFolder, targetFolder, ref preparedCount);
					if (App.Cancelled)
					{
						if (MainModule.IsCommandLine)
						{
							Console.WriteLine("The folder conversion was cancelled.");
							return;
						}

						MainModule.ShowInformation("The folder conversion was cancelled.");
						return;
					}

					int projectCount = 0;
					FolderConverter.ConvertProjectFiles(sourceFolder, targetFolder, sourceFolder, targetFolder, ref fileCount, batch, ref projectCount);
					if (App.Cancelled)
					{
						if (MainModule.IsCommandLine)
						{
							Console.WriteLine("The folder conversion was cancelled.");
							return;
						}

						MainModule.ShowInformation("The folder conversion was cancelled.");
						return;
					}

					// The code model is cleared and then rebuilt from every type found under the
					// source folder, so that ConvertFiles can resolve names across files.
					CodeModel.Instance.Clear();
					FolderConverter.LoadTypes(sourceFolder);
					ConversionEngine.Instance.ResolveTypes();
					bool isWebSite = FolderConverter.IsWebSite(sourceFolder);
					if (isWebSite)
					{
						CodeModel.Instance.WebSettings.Enable();
					}

					// ASP.NET imports are added for a detected web site, or for any folder
					// containing .aspx pages, even when web settings stay off.
					if (isWebSite || FileHelper.HasFiles(sourceFolder, "*.aspx"))
					{
						AddAspNetImports();
					}

					// Types are built only after the web settings and imports are in place,
					// because those can change how names are resolved.
					CodeModel.Instance.Types.Build(false);
					bool converted = false;
					FolderConverter.ConvertFiles(sourceFolder, targetFolder, sourceFolder, targetFolder, ref fileCount, ref converted, new List<string>(), new List<string>());
					if (App.Cancelled)
					{
						if (MainModule.IsCommandLine)
						{
							Console.WriteLine("The folder conversion was cancelled.");
							return;
						}

						MainModule.ShowInformation("The folder conversion was cancelled.");
						return;
					}

					var sourceFiles = new List<string>();
					FileHelper.GetFiles(sourceFolder, "*" + App.SourceFileExtension, sourceFiles);
					for (int index = 0; index < sourceFiles.Count; index++)
					{
						if (ConversionEngine.Instance.IsExcluded(sourceFiles[index]))
						{
							sourceFiles.RemoveAt(index);
						}
					}

					FolderConverter.CopyOtherFiles(sourceFolder, targetFolder, sourceFolder, targetFolder);
					if (App.Cancelled)
					{
						if (MainModule.IsCommandLine)
						{
							Console.WriteLine("The folder conversion was cancelled.");
							return;
						}

						MainModule.ShowInformation("The folder conversion was cancelled.");
						return;
					}

					if (App.ShowSummaryAfterConversion)
					{
						FileConverter.ShowSummary();
					}

					// The counts come from the shared results store, not from fileCount, and are
					// saved with the folder pair.
					ConversionResults.GetCounts(out int filesConverted, out int linesConverted, out int messageCount);
					ConverterSettings.SaveFolderConversion(sourceFolder, targetFolder, filesConverted, linesConverted, messageCount);
					// Batch runs skip the console output and dialogs but still mark results as
					// available and update usage.
					if (!batch)
					{
						if (MainModule.IsCommandLine)
						{
							Console.WriteLine(ConversionResults.Summary);
							MainModule.ExitApplication();
							return;
						}
						else
						{
							MainModule.MainForm.ShowResults();
							MainModule.ShowInformation("The conversion to " + App.TargetLanguage + " is complete.");
						}
					}

					MainModule.MainForm.ResultsAvailable = true;
					if (App.TrackUsage)
					{
						App.UpdateUsage();
					}
				}
				finally
				{
					if (!MainModule.IsCommandLine)
					{
						WaitCursor.Remove();
					}

					if (!MainModule.IsCommandLine)
					{
						MainModule.MainForm.FolderConversionEnabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Registers the namespaces that ASP.NET code-behind usually relies on as imports on the shared
	/// engine, so that names from them resolve during conversion.
	/// </summary>
	public static void AddAspNetImports()
	{
		ConversionEngine.Instance.AddImport("System");
		ConversionEngine.Instance.AddImport("System.Collections");
		ConversionEngine.Instance.AddImport("System.Collections.Specialized");
		ConversionEngine.Instance.AddImport("System.Configuration");
		ConversionEngine.Instance.AddImport("System.IO");
		ConversionEngine.Instance.AddImport("System.Text");
		ConversionEngine.Instance.AddImport("System.Text.RegularExpressions");
		ConversionEngine.Instance.AddImport("System.Web");
		ConversionEngine.Instance.AddImport("System.Web.Caching");
		ConversionEngine.Instance.AddImport("System.Web.Security");
		ConversionEngine.Instance.AddImport("System.Web.SessionState");
		ConversionEngine.Instance.AddImport("System.Web.UI");
		ConversionEngine.Instance.AddImport("System.Web.UI.HtmlControls");
		ConversionEngine.Instance.AddImport("System.Web.UI.WebControls");
	}
}
