/*
 * Walks a source folder tree recursively and mirrors each subfolder into a target tree: each
 * target path is the source path with every occurrence of the old root replaced by the new root.
 * One walker counts lines in code files, one gathers App_Code files and converts them in one batch
 * per App_Code folder, one copies or rewrites page, config and other loose files, and one rewrites
 * solution, shared-project and project files. Two helpers read namespace and assembly entries from
 * every web.config, and load the DLLs in a bin folder. Totals come back through ref counters, and
 * several walkers stop as soon as App._g84 is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

static class _g1049
{
	/// <summary>
	/// Adds to lineCount, without converting anything, the number of lines to be handled in every
	/// file matched by App._g125 under sourceFolder.
	/// </summary>
	public static void _g1050(string sourceFolder, string targetFolder, string oldRootFolder, string newRootFolder, ref int lineCount)
	{
		// The target folder is created even when App._g0 is off and nothing is counted.
		if (!Directory.Exists(targetFolder))
			Directory.CreateDirectory(targetFolder);
		if (App._g0)
		{
			string[] files = Directory.GetFiles(sourceFolder, "*.*");
			if (files != null && files.Length != 0)
			{
				for (int x = 0; x < files.Length; x++)
				{
					bool isCodeFile = _g2539._g2563(files[x], -1, App._g125, false, false, false);
					if (isCodeFile)
					{
						string source;
						_g1018._g1028(files[x], out source);
						string[] lines = _g2539._g2559(source);
						int removeCount = 0;
						for (int g = 0; g < lines.Length; g++)
						{
							// A line counts only if it is not blank and _g2562 rejects it against
							// App._g7. For example, a 10-line file with 2 blank lines and 3 lines
							// accepted by _g2562 adds 5.
							if (lines[g].Trim().Length > 0 && !_g2539._g2562(lines[g], 0, App._g7, true, true, true))
							   removeCount++;
						}
						if (isCodeFile)
							lineCount = lineCount + removeCount;
					}
				}
			}
		}

		string[] subfolders = Directory.GetDirectories(sourceFolder);
		for (int x1 = 0; x1 < subfolders.Length; x1++)
		{
			// For example, with old root C:\a and new root C:\b, the subfolder C:\a\x maps to
			// C:\b\x.
			string NewSubDir = subfolders[x1].Replace(oldRootFolder, newRootFolder);
			_g1050(subfolders[x1], NewSubDir, oldRootFolder, newRootFolder, ref lineCount);
		}
	}

	/// <summary>
	/// appCodeFolderExists is passed by ref down the recursion, so once a walk enters App_Code
	/// every folder below it is treated as inside it. csFileList and fileSubNamespaceList are
	/// parallel lists that collect one entry per code file until the App_Code folder itself
	/// converts them.
	/// </summary>
	public static void Copyright_LorriVik_g1051(string sourceFolder, string targetFolder, string oldRootFolder, string newRootFolder, ref int lineCount, ref bool appCodeFolderExists, List<string> csFileList, List<string> fileSubNamespaceList)
	{
		bool isInAppCode = false;
		// A folder that matches \App_Code is the batch root. A folder with no \App_Code in its
		// path clears the flag. Any other folder keeps whatever value its parent left.
		if (_g2539._g2563(sourceFolder, -1, Path.DirectorySeparatorChar + "App_Code", false, true, false))
		{
			appCodeFolderExists = true;
			isInAppCode = true;
		}
		else if (_g2539._g2584(sourceFolder, Path.DirectorySeparatorChar + "App_Code", 0, true, false) == -1)
		   appCodeFolderExists = false;

		if (appCodeFolderExists)
		{
			string[] filesList = Directory.GetFiles(sourceFolder, "*.*");
			for (int x = 0; x < filesList.Length; x++)
			{
				string filename = Path.GetFileName(filesList[x]);
				// Inside App_Code, every non-code file is copied unchanged; only App._g125 files
				// go on to conversion.
				if (!_g2539._g2563(filename, -1, App._g125, false, true, false))
					_g1018.Copyright_LorriVik_g1031(filesList[x], targetFolder + Path.DirectorySeparatorChar + filename);
			}

			string[] csFiles = Directory.GetFiles(sourceFolder, "*" + App._g125);
			if (csFiles.Length > 0)
			{
				csFileList.AddRange(csFiles);
				string subNamespace = "";
				if (isInAppCode)
					subNamespace = "";
				else
				{
					// Upper-casing the path makes the search ignore case. Because the marker has
					// the same length in either case, the index can still cut the original path.
					// For example, C:\s\App_Code\Data\Sql gives Data\Sql.
					int index = _g2507._g2518(sourceFolder.ToUpper(), Path.DirectorySeparatorChar + "APP_CODE" + Path.DirectorySeparatorChar);
					if (index > -1)
						subNamespace = sourceFolder.Substring(index + (Path.DirectorySeparatorChar + "App_Code" + Path.DirectorySeparatorChar).Length);
				}
				// Every file in this folder gets the same sub-namespace, which keeps both lists
				// the same length.
				string[] extraSubNamespacesForFilesInFolder = new string[csFiles.Length];
				for (int x = 0; x < extraSubNamespacesForFilesInFolder.Length; x++)
					extraSubNamespacesForFilesInFolder[x] = subNamespace;
				fileSubNamespaceList.AddRange(extraSubNamespacesForFilesInFolder);
			}
		}

		string[] subfolders = Directory.GetDirectories(sourceFolder);
		for (int x1 = 0; x1 < subfolders.Length; x1++)
		{
			string NewSubDir = subfolders[x1].Replace(oldRootFolder, newRootFolder);
			Copyright_LorriVik_g1051(subfolders[x1], NewSubDir, oldRootFolder, newRootFolder, ref lineCount, ref appCodeFolderExists, csFileList, fileSubNamespaceList);
			// If App._g84 is set during a subfolder, the walk returns before converting, and the
			// lists are left uncleared.
			if (App._g84)
				return;
		}

		// Conversion runs only at the App_Code root, after all its subfolders have added their
		// files, so the whole tree goes into one call to _g3962.
		if (isInAppCode && csFileList.Count > 0)
		{
			int linesConverted;
			_g3934._g3549._g3962(csFileList, targetFolder, out linesConverted, fileSubNamespaceList, true);
			if (App._g84)
				return;
			// The lists are cleared only after a conversion that App._g84 did not stop, so a later
			// App_Code folder starts from empty lists.
			csFileList.Clear();
			fileSubNamespaceList.Clear();
			lineCount = lineCount + linesConverted;
		}
	}

	/// <summary>
	/// Reads every web.config under folder and hands each namespace entry, and each assembly entry
	/// that resolves, to the converter. Returns true whenever at least one web.config path was
	/// found, even if none of them could be read.
	/// </summary>
	public static bool _g1052(string folder)
	{
		List<string> webConfigFileList = new List<string>();
		_g1018._g1033(folder, "web.config", webConfigFileList);
		if (webConfigFileList.Count > 0)
		{
			foreach (string webConfigFile in webConfigFileList)
			{
				if (File.Exists(webConfigFile))
				{
					string ContentToSet;
					_g1018._g1028(webConfigFile, out ContentToSet);

					int searchFrom = -1;
					while ((searchFrom = _g2539._g2584(ContentToSet, "add namespace=\"", searchFrom + 1, false, false)) > -1)
					{
						// The index lands on the opening quote, so the token from _g2574 should be
						// quoted, and Substring drops its first and last characters. Each search
						// restarts one past the last match.
						int namespaceIndex = searchFrom + "add namespace=".Length;
						string namespaceName = _g2539._g2574(ContentToSet.Substring(namespaceIndex));
						namespaceName = namespaceName.Substring(1, namespaceName.Length - 2);
						_g3934._g3549._g3952(namespaceName);
					}
					// The first exception ends the assembly scan for this file without notice, and
					// the remaining assembly entries are skipped.
					try
					{
						searchFrom = -1;
						while ((searchFrom = _g2539._g2584(ContentToSet, "add assembly=\"", searchFrom + 1, false, false)) > -1)
						{
							int assemblyStartIndex = searchFrom + "add assembly=".Length;
							string assemblyName = _g2539._g2574(ContentToSet.Substring(assemblyStartIndex));
							assemblyName = assemblyName.Substring(1, assemblyName.Length - 2);
							string lFrom = DotNetReflection._g897(assemblyName);
							// The name resolved by _g897 goes to _g2440 if either check accepts
							// it; both checks may change it through ref. Otherwise the raw name is
							// tried through _g896 and _g249.
							if (DotNetReflection._g872(ref lFrom) || DotNetReflection.Copyright_LorriVik_g876(ref lFrom))
								_g3934._g3549._g2440(lFrom);
							else if (DotNetReflection.Copyright_LorriVik_g896(assemblyName))
								_g3548._g3549.Copyright_LorriVik_g146._g249(assemblyName, false);
						}
					}
					catch
					{
					}
				}
			}
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Passes each DLL in folder\bin to _g249. Any exception stops the loop without notice.
	/// </summary>
	public static void _g1053(string folder)
	{
		try
		{
			string binFolder;
			binFolder = folder + Path.DirectorySeparatorChar + "bin";
			if (Directory.Exists(binFolder))
			{
				string[] files = Directory.GetFiles(binFolder, "*.dll");
				for (int x = 0; x < files.Length; x++)
				{
					_g3548._g3549.Copyright_LorriVik_g146._g249(files[x], false);
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Converts or copies the loose files of one folder, then recurses. It returns at once when the
	/// target folder is missing, and skips bin, obj and App_Code together with everything beneath
	/// them.
	/// </summary>
	public static void _g1054(string sourceFolder, string targetFolder, string oldRootFolder, string newRootFolder)
	{
		if (!Directory.Exists(targetFolder))
			return;

		if (_g2539._g2563(sourceFolder, -1, Path.DirectorySeparatorChar + "bin", false, true, false) || _g2539._g2563(sourceFolder, -1, Path.DirectorySeparatorChar + "obj", false, true, false))
			return;
		if (_g2539._g2563(sourceFolder, -1, Path.DirectorySeparatorChar + "App_Code", false, true, false))
			return;

		string[] files = Directory.GetFiles(sourceFolder, "*.*");
		if (files != null && files.Length != 0)
		{
			List<string> inheritsAspxList = new List<string>();
			List<string> namespaceToUseList = new List<string>();
			for (int x = 0; x < files.Length; x++)
			{
				// A file accepted by _g3949 is blanked rather than removed, so the progress count
				// below still includes it while the copy step skips it.
				if (_g3934._g3549._g3949(files[x]))
					files[x] = "";
				else if (_g2539._g2563(files[x], -1, App._g125, false, false, false))
				{
					inheritsAspxList.Add(files[x]);
					namespaceToUseList.Add("");
					// The companion page is the same path with the App._g125 suffix removed. Its
					// Inherits value and the asp controls that carry an id are recorded before the
					// batch conversion.
					string aspxPath = files[x].Substring(0, files[x].Length - App._g125.Length);
					if (File.Exists(aspxPath))
					{
						string fileContent;
						_g1018._g1028(aspxPath, out fileContent);
						int inheritsIndex = _g2507.Copyright_LorriVik_g2516(fileContent, "Inherits=\"");
						if (inheritsIndex > -1)
						{
							int openingQuoteIndex = fileContent.IndexOf('\"', inheritsIndex);
							int closingQuoteIndex = fileContent.IndexOf('\"', openingQuoteIndex + 1);
							if (closingQuoteIndex > -1)
							{
								string inheritsFullName = fileContent.Substring(openingQuoteIndex + 1, closingQuoteIndex - openingQuoteIndex - 1).Trim();
								int searchIndex = -1;
								// Every <asp: tag in the page is examined, and each one with an id
								// inside its own tag records id, Inherits name and full control
								// type.
								while ((searchIndex = _g2507.Copyright_LorriVik_g2516(fileContent, "<asp:", searchIndex + 1)) > -1)
								{
									int aspControlIndex = searchIndex + "<asp:".Length;
									string controlType = _g2055._g2065(fileContent, aspControlIndex);

									if (controlType.Length > 0)
									{
										string controlFullName;
										// A type without a dot gets the web controls namespace.
										// For example, if _g2065 yields Label, the result is
										// System.Web.UI.WebControls.Label.
										if (controlType.IndexOf('.') > -1)
											controlFullName = controlType;
										else
											controlFullName = "System.Web.UI.WebControls." + controlType;

										// The id search starts just past the control type name,
										// and only an id found before the end of the control's own tag is used.
										int idIndex = _g2539._g2585(fileContent, "id=\"", aspControlIndex + controlType.Length, false);
										int tagEndIndex = fileContent.IndexOf('>', aspControlIndex);
										if (idIndex > -1 && (tagEndIndex == -1 || idIndex < tagEndIndex))
										{
											int idOpeningQuoteIndex = fileContent.IndexOf('\"', idIndex);
											int idClosingQuoteIndex = fileContent.IndexOf('\"', idOpeningQuoteIndex + 1);
											if (idClosingQuoteIndex > -1)
											{
												string idValue = fileContent.Substring(idOpeningQuoteIndex + 1, idClosingQuoteIndex - idOpeningQuoteIndex - 1).Trim();
												Copyright_LorriVik_g4096._g3549.Copyright_LorriVik_g4116(idValue, inheritsFullName, controlFullName);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			if (inheritsAspxList.Count > 0)
			{
				int linesConverted;
				// The code files were given empty namespaces, one per file, to keep them parallel
				// to inheritsAspxList.
				_g3934._g3549._g3962(inheritsAspxList, targetFolder, out linesConverted, namespaceToUseList, true);
				if (App._g84)
					return;
			}

			try
			{
				// The finally block closes the progress display that _g1633 opens, even when a
				// file is skipped or an exception escapes.
				_g3065._g3082._g1633(files.Length);
				for (int x = 0; x < files.Length; x++)
				{
					_g3065._g3082._g1637(files[x], x + 1);
					// Blanked entries are skipped. Entries that are neither config nor webinfo are
					// copied as they are, except .sln and App._g127 files (rewritten by _g1055),
					// App._g125 files (converted above), and .user, .vbdproj and .csdproj files.
					if (files[x].Length > 0)
					{
						if (_g2539._g2563(files[x], -1, ".config", false, true, false) || _g2539._g2563(files[x], -1, ".webinfo", false, true, false))
						{
							string FileExistingContent = "";
							Encoding fileEncoding;
							try
							{
								_g1018._g1028(files[x], out FileExistingContent, out fileEncoding);
							}
							catch
							{
								_g3065._g3090("The file " + files[x] + " could not be accessed. You'll have to copy and modify this file manually.");
								continue;
							}

							string fileWebConfigDestination;

							// web.config also ends in .config, so it must be tested first to get
							// its own transform.
							if (_g2539._g2563(files[x], -1, "web.config", false, true, false))
								_g3934._g3549._g3963(ref FileExistingContent);
							else if (_g2539._g2563(files[x], -1, ".config", false, true, false))
								Copyright_LorriVik_g3501._g3507(ref FileExistingContent);
							else if (_g2539._g2563(files[x], -1, ".webinfo", false, true, false))
							{
								string webInfoOutput;
								// files[x] goes by ref, so _g3505 can change the name used for the
								// destination below.
								Copyright_LorriVik_g3501._g3505(ref FileExistingContent, out webInfoOutput, ref files[x], sourceFolder, targetFolder);
							}

							fileWebConfigDestination = targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(files[x]);
							try
							{
								// Resetting the attributes to Normal clears a read-only flag, so
								// the write can replace an existing copy. The content is written
								// back in the encoding it was read with.
								if (File.Exists(fileWebConfigDestination))
									File.SetAttributes(fileWebConfigDestination, FileAttributes.Normal);
								_g1018._g1029(fileWebConfigDestination, FileExistingContent, fileEncoding);
							}
							catch
							{
								_g3065._g3090("The file " + files[x] + " could not be converted. You'll have to copy and modify this file manually.");
								continue;
							}
						}
						else if (!_g2539._g2563(files[x], -1, ".sln", false, true, false) && !_g2539._g2563(files[x], -1, App._g125, false, true, false) && !_g2539._g2563(files[x], -1, ".user", false, true, false) && !_g2539._g2563(files[x], -1, App._g127, false, true, false) && !_g2539._g2563(files[x], -1, ".vbdproj", false, true, false) && !_g2539._g2563(files[x], -1, ".csdproj", false, true, false))
						   _g1018.Copyright_LorriVik_g1031(files[x], targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(files[x]));
					}
				}
			}
			finally
			{
				_g3065._g3082._g1634();
			}
		}

		// Subfolders are visited only after this folder's files are done, and App._g84 stops the
		// walk after any subfolder.
		string[] subfolders = Directory.GetDirectories(sourceFolder);
		for (int x1 = 0; x1 < subfolders.Length; x1++)
		{
			string NewSubDir = subfolders[x1].Replace(oldRootFolder, newRootFolder);
			_g1054(subfolders[x1], NewSubDir, oldRootFolder, newRootFolder);
			if (App._g84)
				return;
		}
	}

	/// <summary>
	/// Rewrites the solution, shared-project and project files of each folder. lineCount gains the
	/// lines each project conversion reports, and projectCount gains the number of project files
	/// found.
	/// </summary>
	public static void _g1055(string sourceFolder, string targetFolder, string oldRootFolder, string newRootFolder, ref int lineCount, bool forceConversion, ref int projectCount)
	{
		string[] slnFiles = Directory.GetFiles(sourceFolder, "*.sln");
		string[] projitemsFiles, shprojFiles, projectFiles;
		for (int x = 0; x < slnFiles.Length; x++)
		{
			string slnFileExistingContent = "";
			Encoding fileEncoding;
			try
			{
				_g1018._g1028(slnFiles[x], out slnFileExistingContent, out fileEncoding);
			}
			catch
			{
				_g3065._g3090("The file " + slnFiles[x] + " could not be accessed. You'll have to copy and modify this file manually.");
				continue;
			}

			_g1018._g1048(oldRootFolder, newRootFolder, out string OldSolutionLocalHostUriPath, out string NewSolutionLocalHostUriPath);
			// Only old URI paths longer than one character are rewritten. The second Replace
			// covers the form whose trailing slash is trimmed and which is followed by a quote,
			// such as localhost/Site" for the old path \Site\.
			if (OldSolutionLocalHostUriPath.Length > 1)
			{
				slnFileExistingContent = slnFileExistingContent.Replace("localhost" + OldSolutionLocalHostUriPath.Replace("\\", "/"), "localhost" + NewSolutionLocalHostUriPath.Replace("\\", "/"));
				slnFileExistingContent = slnFileExistingContent.Replace("localhost" + OldSolutionLocalHostUriPath.Replace("\\", "/").TrimEnd('/') + "\"", "localhost" + NewSolutionLocalHostUriPath.Replace("\\", "/").TrimEnd('/') + "\"");
			}
			// Only references ending in App._g127 directly before a quote are renamed to
			// App._g128.
			slnFileExistingContent = slnFileExistingContent.Replace(App._g127 + "\"", App._g128 + "\"");
			Copyright_LorriVik_g3501.Copyright_LorriVik_g3506(ref slnFileExistingContent);
			// The default web site language is set to match the direction chosen by the App flag
			// tested here.
			if (App.Copyright_LorriVik_g31)
				slnFileExistingContent = slnFileExistingContent.Replace("DefaultWebSiteLanguage = \"Visual Basic\"", "DefaultWebSiteLanguage = \"Visual C#\"");
			else
				slnFileExistingContent = slnFileExistingContent.Replace("DefaultWebSiteLanguage = \"Visual C#\"", "DefaultWebSiteLanguage = \"Visual Basic\"");

			slnFileExistingContent = slnFileExistingContent.TrimStart();

			try
			{
				string fileSLNDestination = targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(slnFiles[x]);
				if (File.Exists(fileSLNDestination))
					File.SetAttributes(fileSLNDestination, FileAttributes.Normal);
				_g1018._g1029(fileSLNDestination, slnFileExistingContent, fileEncoding);
			}
			catch
			{
				_g3065._g3090("The file " + slnFiles[x] + " could not be converted. You'll have to copy and modify this file manually.");
			}
		}

		// Unlike the solution files, failures while reading or writing .projitems and .shproj
		// files are not caught here and reach the caller.
		projitemsFiles = Directory.GetFiles(sourceFolder, "*.projitems");
		for (int x1 = 0; x1 < projitemsFiles.Length; x1++)
		{
			string projitemsFileExistingContent;
			Encoding fileEncoding;
			_g1018._g1028(projitemsFiles[x1], out projitemsFileExistingContent, out fileEncoding);
			Copyright_LorriVik_g3501._g3504(ref projitemsFileExistingContent);
			string fileProjItemsDestination = targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(projitemsFiles[x1]);
			if (File.Exists(fileProjItemsDestination))
				File.SetAttributes(fileProjItemsDestination, FileAttributes.Normal);
			_g1018._g1029(fileProjItemsDestination, projitemsFileExistingContent, fileEncoding);
		}

		shprojFiles = Directory.GetFiles(sourceFolder, "*.shproj");
		for (int x1 = 0; x1 < shprojFiles.Length; x1++)
		{
			string shProjFileExistingContent;
			Encoding fileEncoding;
			_g1018._g1028(shprojFiles[x1], out shProjFileExistingContent, out fileEncoding);
			Copyright_LorriVik_g3501._g3503(ref shProjFileExistingContent);
			string fileSHProjDestination = targetFolder + Path.DirectorySeparatorChar + Path.GetFileName(shprojFiles[x1]);
			if (File.Exists(fileSHProjDestination))
				File.SetAttributes(fileSHProjDestination, FileAttributes.Normal);
			_g1018._g1029(fileSHProjDestination, shProjFileExistingContent, fileEncoding);
		}

		// The wildcard * can match nothing, so this pattern finds names such as .csproj as well as
		// .csdproj.
		projectFiles = Directory.GetFiles(sourceFolder, "*.cs*proj");
		// The count includes every project found, even if the loop below returns early.
		projectCount = projectCount + projectFiles.Length;
		for (int x = 0; x < projectFiles.Length; x++)
		{
			string projFileExistingContent = "";
			int lines;
			string filename = Path.GetFileName(projectFiles[x]);
			// The destination name swaps the App._g127 extension for App._g128, and .csdproj for
			// .vbdproj.
			filename = _g2539._g2580(filename, App._g127, App._g128, false, false, false);
			filename = _g2539._g2580(filename, ".csdproj", ".vbdproj", false, false, false);
			string mergFileNameWithPath = targetFolder + Path.DirectorySeparatorChar + filename;
			int convertType;

			_g3934._g3549._g3955(sourceFolder, projectFiles[x], targetFolder, mergFileNameWithPath, true, false, out lines, out projFileExistingContent, forceConversion || _g3065._g3084, out convertType, out bool foundGuidConverted);

			// When foundGuidConverted is set, the message is shown and the whole walk stops. This
			// project's lines are not added, and no later project or subfolder is processed.
			if (foundGuidConverted)
			{
				_g3065._g3090(_g3934._g3549._g2454);
				return;
			}
			else if (App._g84)
				return;

			lineCount = lineCount + lines;
		}

		string[] subfolders = Directory.GetDirectories(sourceFolder);
		for (int x1 = 0; x1 < subfolders.Length; x1++)
		{
			string NewSubDir = subfolders[x1].Replace(oldRootFolder, newRootFolder);
			_g1055(subfolders[x1], NewSubDir, oldRootFolder, newRootFolder, ref lineCount, forceConversion, ref projectCount);
			if (App._g84)
				return;
		}
	}
}
