/*
 * Reads a .NET project file, works out which code, XAML, RESX and other files it includes,
 * resolves its assembly references, then converts the code files into a target folder and writes
 * an updated project file there. ConvertProject drives everything. ReadProject loads the text,
 * inlines local imports and hands off to CollectMSBuildProjectFiles or CollectLegacyProjectFiles,
 * which fill parallel lists of paths and relative output folders. References are looked up in
 * reference paths, obj and bin output, the folder in _g537.ElvaLin_g550 and a remembered path; any
 * still missing go into requiredAssemblies. The static fields are shared state that carries across
 * calls until Reset or ClearSystemReferences empties them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

static partial class ProjectConverter
{
	/// <summary>
	/// ReadProject sets this by matching text in the raw project file. GetOutputFilePath reads it
	/// to rename App.xaml.vb, and ResolveMSBuildReferences reads it before testing for a Universal
	/// Windows project.
	/// </summary>
	public static bool IsWpfProject = false;
	public static bool IsUniversalWindowsProject = false;
	/// <summary>
	/// SetProjectFormat writes this flag and IsLegacyProject together, so after that call exactly
	/// one of the two is true.
	/// </summary>
	public static bool IsMSBuildProject = false;
	public static bool IsLegacyProject = false;
	/// <summary>
	/// Holds reference names that _g537.ElvaLin_g540._g202 accepted during reference resolution.
	/// Both resolve methods empty it first, so it reflects only the last project resolved.
	/// </summary>
	private static HashSet<string> systemReferences = new HashSet<string>();
	/// <summary>
	/// Maps an assembly name to the newVersion of its redirect, read from the project folder's
	/// *.config files. The first redirect found for a name is kept and later ones are ignored.
	/// </summary>
	public static Dictionary<string, string> BindingRedirects = new Dictionary<string, string>();
	/// <summary>
	/// Maps a reference name (the Include value up to its first comma) to a HintPath that existed
	/// on disk when it was read. The first entry for a name wins.
	/// </summary>
	public static Dictionary<string, string> HintPaths = new Dictionary<string, string>();
	public static string RootNamespace = "";

	/// <summary>
	/// Clears the format flags, both dictionaries and RootNamespace. It leaves systemReferences
	/// untouched; ClearSystemReferences handles that set.
	/// </summary>
	public static void Reset()
	{
		IsWpfProject = false;
		IsUniversalWindowsProject = false;
		IsMSBuildProject = false;
		IsLegacyProject = false;
		BindingRedirects.Clear();
		HintPaths.Clear();
		RootNamespace = "";
	}

	public static void ClearSystemReferences()
	{
		systemReferences.Clear();
	}

	public static HashSet<string> SystemReferences { get { return systemReferences; } }


	/// <summary>
	/// A name that is already present is skipped, so the set never holds duplicates.
	/// </summary>
	public static void AddSystemReference(string referenceName)
	{
		if (!systemReferences.Contains(referenceName))
		{
			systemReferences.Add(referenceName);
		}
	}


	public static void LoadBindingRedirects(string projectFolder)
	{
		string[] files = Directory.GetFiles(projectFolder, "*.config");
		if (files != null)
		{
			for (int i = 0; i < files.Length; i++)
			{
				ElvaLin_g645._g652(files[i], out string content);
				int pos = -1;
				// The search is case-insensitive and starts one character past the last match or
				// block end, so every block is visited once.
				while ((pos = content.IndexOf("assemblyIdentity name=\"", pos + 1, StringComparison.OrdinalIgnoreCase)) > -1)
				{
					// start points at the opening quote, because the search text stops just before
					// it. The value read below therefore begins and ends with a quote, and
					// Substring(1, Length - 2) strips both.
					int start = pos + "assemblyIdentity name=".Length;
					string name = ElvaLin_g1155.ElvaLin_g1180(content.Substring(start));
					name = name.Substring(1, name.Length - 2);
					int end = ElvaLin_g1145._g1152(content, "/dependentAssembly", pos);
					// If a block has no closing text, the rest of this config file is abandoned
					// and the next file is processed.
					if (end <= -1)
					{
						break;
					}
					int newVersionPos = ElvaLin_g1145._g1152(content, "newVersion=\"", pos);
					// Requiring newVersionPos < end stops a newVersion from a later block being
					// credited to this assembly name.
					if (newVersionPos > -1 && newVersionPos < end)
					{
						int newVersionStart = newVersionPos + "newVersion=".Length;
						string newVersion = ElvaLin_g1155.ElvaLin_g1180(content.Substring(newVersionStart));
						newVersion = newVersion.Substring(1, newVersion.Length - 2);
						if (!BindingRedirects.ContainsKey(name))
						{
							BindingRedirects.Add(name, newVersion);
						}
					}
					// Resuming from the block end skips everything inside the block that was just
					// handled.
					pos = end;
				}
			}
		}
	}

	/// <summary>
	/// Only projectModern decides the flags; the content argument is not consulted.
	/// </summary>
	private static void SetProjectFormat(string xmlProjectContent, bool projectModern)
	{
		IsMSBuildProject = projectModern;
		IsLegacyProject = !projectModern;
	}


	/// <summary>
	/// Reverses percent-escapes for a fixed set of characters. %25 is replaced last so that a
	/// doubly escaped "%2528" becomes "%28" rather than "(".
	/// </summary>
	private static string UnescapePath(string path)
	{
		return path.Replace("%27", "'").Replace("%28", "(").Replace("%29", ")").
			Replace("%3b", ";").Replace("%40", "@").Replace("%24", "$").Replace("%25", "%");
	}


	/// <summary>
	/// Checks obj, obj\Debug, obj\Release, bin, bin\Debug and bin\Release in that order for
	/// assemblyFileName, keeping whichever existing copy has the latest write time. Only the winner
	/// goes to _g537._g557, and the result is true only when that call reports assemblyExists. An
	/// empty projectFolder, or no file in any of the six places, returns false.
	/// </summary>
	private static bool ResolveFromBuildOutput(string projectFolder, string referenceName, string assemblyFileName, List<_g1077> requiredAssemblies)
	{
		if (projectFolder.Length > 0)
		{
			// An empty path means no candidate yet, so IsNewerFile accepts the first file that
			// exists.
			string path = "";

			string possProjObjPath = projectFolder + Path.DirectorySeparatorChar + "obj";
			bool hasOBJ = Directory.Exists(possProjObjPath);
			if (hasOBJ)
			{
				string possAssemblyPath = possProjObjPath + Path.DirectorySeparatorChar + assemblyFileName;
				// Each later folder replaces the current choice only if its file is strictly
				// newer. If obj\Debug\A.dll and bin\Debug\A.dll have the same time, the obj copy
				// is kept.
				if (IsNewerFile(possAssemblyPath, path))
				{
					path = possAssemblyPath;
				}

				string objDebugPath = projectFolder + Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar + "Debug";
				bool hasObjDebug = Directory.Exists(objDebugPath);
				if (hasObjDebug)
				{
					possAssemblyPath = objDebugPath + Path.DirectorySeparatorChar + assemblyFileName;
					if (IsNewerFile(possAssemblyPath, path))
					{
						path = possAssemblyPath;
					}
				}

				string objReleasePath = projectFolder + Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar + "Release";
				bool hasObjRelease = Directory.Exists(objReleasePath);
				if (hasObjRelease)
				{
					possAssemblyPath = objReleasePath + Path.DirectorySeparatorChar + assemblyFileName;
					if (IsNewerFile(possAssemblyPath, path))
					{
						path = possAssemblyPath;
					}
				}
			}

			string possProjBinPath = projectFolder + Path.DirectorySeparatorChar + "bin";
			bool hasBIN = Directory.Exists(possProjBinPath);
			if (hasBIN)
			{
				string possAssemblyPath = possProjBinPath + Path.DirectorySeparatorChar + assemblyFileName;
				if (IsNewerFile(possAssemblyPath, path))
				{
					path = possAssemblyPath;
				}

				string binDebugPath = projectFolder + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "Debug";
				bool hasBinDebug = Directory.Exists(binDebugPath);
				if (hasBinDebug)
				{
					possAssemblyPath = binDebugPath + Path.DirectorySeparatorChar + assemblyFileName;
					if (IsNewerFile(possAssemblyPath, path))
					{
						path = possAssemblyPath;
					}
				}

				string binReleasePath = projectFolder + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "Release";
				bool hasBinRelease = Directory.Exists(binReleasePath);
				if (hasBinRelease)
				{
					possAssemblyPath = binReleasePath + Path.DirectorySeparatorChar + assemblyFileName;
					if (IsNewerFile(possAssemblyPath, path))
					{
						path = possAssemblyPath;
					}
				}
			}

			// When nothing was found, _g557 is not called at all.
			if (path.Length > 0)
			{
				_g537._g557(path, referenceName, requiredAssemblies, out bool assemblyExists, false);
				if (assemblyExists)
				{
					return true;
				}
			}
		}

		return false;
	}


	/// <summary>
	/// Returns true when candidatePath exists and either nothing has been chosen yet or its UTC
	/// last-write time is strictly later. A missing candidate always returns false.
	/// </summary>
	private static bool IsNewerFile(string candidatePath, string currentPath)
	{
		if (File.Exists(candidatePath))
		{
			if (currentPath.Length == 0)
			{
				return true;
			}
			DateTime date1 = File.GetLastWriteTimeUtc(candidatePath);
			DateTime date2 = File.GetLastWriteTimeUtc(currentPath);
			if (date1 > date2)
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// For each &lt;Reference Include element that has a &lt;/Reference&gt; before any "/&gt;",
	/// reads the HintPath inside it. Paths beginning with ".." are resolved through
	/// ElvaLin_g645._g662 against projectFolder. The entry is recorded only if the file exists. Any
	/// exception ends the scan silently, but entries added before it stay.
	/// </summary>
	private static void LoadHintPaths(string xmlProjectContent, string projectFolder)
	{
		try
		{
			int pos = -1;
			while ((pos = ElvaLin_g1145._g1152(xmlProjectContent, "<Reference Include", pos + 1)) > -1)
			{
				int selfEnd = ElvaLin_g1145._g1152(xmlProjectContent, "/>", pos);
				int end = ElvaLin_g1145._g1152(xmlProjectContent, "</Reference>", pos);
				if (end > -1)
				{
					// Skips a self-closing element: when "/>" comes before </Reference>, a
					// HintPath found later belongs to some other reference.
					if (selfEnd == -1 || end < selfEnd)
					{
						int hintPathPos = ElvaLin_g1145._g1152(xmlProjectContent, "<HintPath>", pos);
						// The HintPath must start before this element's closing tag, or it belongs
						// to a later reference.
						if (hintPathPos > -1 && hintPathPos < end)
						{
							int hintPathStart = hintPathPos + "<HintPath>".Length;
							int hintPathEnd = ElvaLin_g1145._g1152(xmlProjectContent, "</HintPath>", hintPathPos);
							// This test rejects a missing closing tag (-1) and an empty element.
							if (hintPathEnd > hintPathStart)
							{
								string hintPath = xmlProjectContent.Substring(hintPathStart, hintPathEnd - hintPathStart).Trim();
								if (hintPath.Length > 0)
								{
									if (ElvaLin_g1145._g1149(hintPath, ".."))
									{
										hintPath = ElvaLin_g645._g662(projectFolder, hintPath);
									}
									if (File.Exists(hintPath))
									{
										string include = GetAttributeValue(xmlProjectContent, "<Reference Include", pos);
										if (include.Length > 0)
										{
											string includeName;
											int commaPos = include.IndexOf(',');
											if (commaPos > -1)
											{
												includeName = include.Substring(0, commaPos).TrimEnd();
											}
											else
											{
												includeName = include;
											}

											if (!HintPaths.ContainsKey(includeName))
											{
												HintPaths.Add(includeName, hintPath);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Reads only the first &lt;ReferencePath&gt; in the .user file and splits it on ';' with
	/// ElvaLin_g1155.ElvaLin_g1190. Each entry is trimmed of spaces and trailing slashes and added
	/// only if the directory exists and is not already listed. Example: "C:\Libs\;D:\Other" adds
	/// "C:\Libs" and "D:\Other". Read errors are swallowed, leaving the list as it was.
	/// </summary>
	private static void LoadUserReferencePaths(string userFilePath, List<string> referencePaths)
	{
		try
		{
			ElvaLin_g645._g652(userFilePath, out string fileContent);
			int pos = ElvaLin_g1145._g1152(fileContent, "<ReferencePath>");
			if (pos > -1)
			{
				int start = pos + "<ReferencePath>".Length;
				int end = ElvaLin_g1145._g1152(fileContent, "</ReferencePath>", pos);
				if (end > start)
				{
					string referencePathList = fileContent.Substring(start, end - start).Trim();
					if (referencePathList.Length > 0)
					{
						string[] paths = ElvaLin_g1155.ElvaLin_g1190(referencePathList, ';');
						foreach (string path in paths)
						{
							string trimPath = path.Trim();
							string finalPath = trimPath.TrimEnd('\\').TrimEnd('/');
							if (Directory.Exists(finalPath) && !referencePaths.Contains(finalPath))
							{
								referencePaths.Add(finalPath);
							}
						}
					}
				}
			}
		}
		catch
		{
		}
	}


	/// <summary>
	/// baseLength is the number of separators in targetFolder; '/' is used if the path contains
	/// one, otherwise '\\'. Example: "C:\Out\Proj" gives 2. Each code file's folder is scored by
	/// ElvaLin_g1155._g1204 with "..". The first score above baseLength shows a message naming that
	/// file and returns false.
	/// </summary>
	private static bool IsTargetDeepEnough(string targetFolder, List<string> codeFiles, List<string> codeFolders)
	{
		int baseLength;
		if (targetFolder.IndexOf('/') > -1)
		{
			baseLength = targetFolder.Split('/').Length - 1;
		}
		else
		{
			baseLength = targetFolder.Split('\\').Length - 1;
		}
		for (int i = 0; i < codeFiles.Count; i++)
		{
			// codeFolders is indexed by the codeFiles index, which relies on the two lists being
			// filled in step.
			int relativePathLength = ElvaLin_g1155._g1204(codeFolders[i], "..", false, false, true);
			if (relativePathLength > baseLength)
			{
				AppUI.DisplayToMessageBoxOrConsole("The target path must be deep enough to contain the relative paths of the converted files (original file: " + codeFiles[i] + ").");
				return false;
			}
		}
		return true;
	}


	/// <summary>
	/// Fills four pairs of parallel lists, where each path added gets exactly one output folder at
	/// the same index. For SDK projects, wildcard Compile and EmbeddedResource items are put in
	/// temporarily so that implicit files go through the normal Include handling, and they are
	/// taken out at the end. Shared .projitems files are followed recursively. The signing key file
	/// and then every Include= value are collected. content is edited by reference and later
	/// written out as the new project file.
	/// </summary>
	private static void CollectMSBuildProjectFiles(ref string content, string projectFolder, bool isSdkProject, List<string> codeFiles, List<string> codeFolders, List<string> projectFiles, List<string> projectFileFolders, List<string> otherFiles, List<string> otherFileFolders)
	{
		if (isSdkProject)
		{
			// The language chosen by App._g43 decides whether the temporary wildcard covers .vb or
			// .cs files; the .resx wildcard is added either way.
			if (App._g43 == ElvaLin_g0.VBCode)
			{
				content = "<Compile Include=\"**\\*.vb\" />" + ElvaLin_g1155.ElvaLin_g1160 + content;
			}
			else if (App._g43 == ElvaLin_g0.CSharpCode)
			{
				content = "<Compile Include=\"**\\*.cs\" />" + ElvaLin_g1155.ElvaLin_g1160 + content;
			}
			content = "<EmbeddedResource Include=\"**\\*.resx\" />" + ElvaLin_g1155.ElvaLin_g1160 + content;
		}

		int pos = -1;
		// Matches the closing quote of a value ending in .projitems. end is the next quote from
		// that match, and start is the quote _g1154 reports for the same position; the text
		// between them is the projitems path.
		while ((pos = ElvaLin_g1145._g1152(content, ".projitems\"", pos + 1)) > -1)
		{
			int end = ElvaLin_g1145._g1152(content, "\"", pos);
			int start = ElvaLin_g1145._g1154(content, "\"", pos);
			if (start == -1)
			{
				break;
			}
			string path1 = content.Substring(start + 1, end - start - 1);

			string useInclude = "";
			string dir1, file1;
			int slashPos = path1.LastIndexOf('\\');
			if (slashPos == -1)
			{
				slashPos = path1.LastIndexOf('/');
			}
			if (slashPos > -1)
			{
				dir1 = path1.Substring(0, slashPos);
				file1 = path1.Substring(slashPos + 1);
				useInclude = projectFolder + Path.DirectorySeparatorChar + dir1;
			}
			else
			{
				dir1 = "";
				file1 = path1;
				useInclude = projectFolder;
			}
			// The two branches differ only in whether a separator goes between useInclude and
			// file1, so a folder that already ends in one is not doubled.
			if (ElvaLin_g1145._g1148(useInclude, Path.DirectorySeparatorChar))
			{
				path1 = useInclude + file1;
			}
			else
			{
				path1 = useInclude + Path.DirectorySeparatorChar + file1;
			}
			// GetFullPath collapses ".." segments, giving an absolute path whose existence can be
			// checked and whose extension can be swapped below.
			path1 = Path.GetFullPath(path1);

			if (File.Exists(path1))
			{
				ElvaLin_g645._g652(path1, out string sharedProjContent);
				ElvaLin_g1315._g1336(ref sharedProjContent, "Include");
				string secondPath;
				if (dir1.Length > 0)
				{
					secondPath = dir1;
				}
				else
				{
					secondPath = ".";
				}
				int pos2 = -1;
				// Rewrites the shared file's Include values so they are relative to projectFolder.
				// A $(MSBuildThisFileDirectory) prefix is replaced by the projitems folder. A
				// plain value gets that folder put in front. Values starting with ".." or "$" are
				// left alone. Example on Windows: Shared\S.projitems with
				// Include="$(MSBuildThisFileDirectory)A.cs" becomes "Shared\A.cs".
				while ((pos2 = ElvaLin_g1145._g1152(sharedProjContent, "Include=\"", pos2 + 1)) > -1)
				{
					int includeStart = pos2 + "Include=\"".Length;
					string include = sharedProjContent.Substring(includeStart);
					if (ElvaLin_g1145._g1149(include, "$(MSBuildThisFileDirectory)"))
					{
						sharedProjContent = sharedProjContent.Remove(includeStart, "$(MSBuildThisFileDirectory)".Length);
						sharedProjContent = sharedProjContent.Insert(includeStart, secondPath + Path.DirectorySeparatorChar);
					}
					else if (!ElvaLin_g1145._g1149(include, "..") && !ElvaLin_g1145._g1149(include, "$"))
					{
						sharedProjContent = sharedProjContent.Insert(includeStart, secondPath + Path.DirectorySeparatorChar);
					}
				}
				// The recursion shares the same lists, so shared files are appended after those
				// already collected. Passing false means no second set of wildcards is added.
				CollectMSBuildProjectFiles(ref sharedProjContent, projectFolder, false, codeFiles, codeFolders, projectFiles, projectFileFolders, otherFiles, otherFileFolders);
				if (projectFiles != null)
				{
					int lastSlashPos = path1.LastIndexOf(Path.DirectorySeparatorChar);
					string outputRelPath;
					if (lastSlashPos > -1)
					{
						string dir = Path.GetDirectoryName(path1);
						outputRelPath = ElvaLin_g645._g661(projectFolder, dir).TrimEnd(Path.DirectorySeparatorChar);
					}
					else
					{
						outputRelPath = "";
					}
					projectFiles.Add(path1);
					projectFileFolders.Add(outputRelPath);
					// The .projitems extension is swapped for .shproj and .sln; any sibling file
					// that exists is copied along into the same relative folder.
					string possShProj = path1.Substring(0, path1.Length - ".projitems".Length) + ".shproj";
					if (File.Exists(possShProj))
					{
						projectFiles.Add(possShProj);
						projectFileFolders.Add(outputRelPath);
					}
					string possSln = path1.Substring(0, path1.Length - ".projitems".Length) + ".sln";
					if (File.Exists(possSln))
					{
						projectFiles.Add(possSln);
						projectFileFolders.Add(outputRelPath);
					}
				}
			}
		}

		// Only the first AssemblyOriginatorKeyFile element is read. Its value is taken relative to
		// projectFolder, and the file is listed only if it exists there.
		if (otherFiles != null)
		{
			int sgnPos = ElvaLin_g1145._g1152(content, "<AssemblyOriginatorKeyFile>");
			if (sgnPos > -1)
			{
				int sgnEnd = ElvaLin_g1145._g1152(content, "</AssemblyOriginatorKeyFile>", sgnPos + 1);
				if (sgnEnd > -1)
				{
					int sgnStart = sgnPos + "<AssemblyOriginatorKeyFile>".Length;
					string sgnFile = content.Substring(sgnStart, sgnEnd - sgnStart).Trim();
					string possSgnFile = projectFolder + Path.DirectorySeparatorChar + sgnFile;
					if (File.Exists(possSgnFile))
					{
						int lastSlashPos = possSgnFile.LastIndexOf(Path.DirectorySeparatorChar);
						if (lastSlashPos > -1)
						{
							string dir = Path.GetDirectoryName(possSgnFile);
							string sgnPath = ElvaLin_g645._g661(projectFolder, dir).TrimEnd(Path.DirectorySeparatorChar);
							otherFiles.Add(possSgnFile);
							otherFileFolders.Add(sgnPath);
						}
					}
				}
			}
		}

		int pos3 = -1;
		// Visits every Include= attribute, case-insensitively. This includes the temporary
		// wildcard items and any Include values rewritten by AdjustParentFolder.
		while ((pos3 = content.IndexOf("Include=", pos3 + 1, StringComparison.OrdinalIgnoreCase)) > -1)
		{
			// If the text from _g786._g791 for everything before the attribute matches one of
			// these element names, the attribute is skipped and no files are gathered from it.
			string precedingText = _g786._g791(content.Substring(0, pos3));
			if (precedingText == "Reference" || precedingText == "PackageReference" || precedingText == "Folder" || precedingText == "WebReferenceUrl" || precedingText == "Import" || precedingText == "AppDesigner" || precedingText == "BinFile" || precedingText == "ProjectReference" || precedingText == "BootstrapperPackage")
			{
				continue;
			}
			// includeStart is the first character inside the value. Values not opened by a double
			// quote right after "Include=" are skipped.
			int includeStart = pos3 + "Include=".Length + 1;
			if (includeStart - 1 != ElvaLin_g1145._g1152(content, "\"", includeStart - 1))
			{
				continue;
			}
			int includeEnd = ElvaLin_g1145._g1152(content, "\"", includeStart);
			int includeLength = includeEnd - includeStart;
			string include = content.Substring(includeStart, includeLength);
			// &amp; is decoded before splitting, and one attribute may list several items
			// separated by ';'.
			include = include.Replace("&amp;", "&");
			string[] includes = include.Split(';');
			foreach (string rawInclude in includes)
			{
				string useInclude = rawInclude.Trim();
				// The prefix is dropped so the rest resolves against projectFolder, as an ordinary
				// relative Include does.
				if (ElvaLin_g1145._g1149(useInclude, "$(MSBuildThisFileDirectory)"))
				{
					useInclude = useInclude.Substring("$(MSBuildThisFileDirectory)".Length);
				}
				string folder, file;
				string startPath = "";
				int slashPos = useInclude.LastIndexOf('\\');
				if (slashPos == -1)
				{
					slashPos = useInclude.LastIndexOf('/');
				}
				if (slashPos > -1)
				{
					folder = useInclude.Substring(0, slashPos);
					file = useInclude.Substring(slashPos + 1);
					startPath = projectFolder + Path.DirectorySeparatorChar + folder;
				}
				else
				{
					file = useInclude;
					startPath = projectFolder;
				}
				// A bare "*" is widened to "*.*" so it works as a search pattern.
				if (file == "*")
				{
					file = "*.*";
				}
				List<string> files = new List<string>();
				// A folder ending in "\**" (or "/**") means a recursive search under the part before it.
				if (ElvaLin_g1145.ElvaLin_g1150(startPath, Path.DirectorySeparatorChar + "**"))
				{
					// Removing three characters drops the separator and "**". Example:
					// "C:\P\src\**" becomes "C:\P\src", and ElvaLin_g645._g657 receives that
					// folder and the file pattern.
					string startFolder = startPath.Substring(0, startPath.Length - 3);
					ElvaLin_g645._g657(startFolder, file, files);
				}
				else if (file.IndexOf('*') > -1)
				{
					// A wildcard without "**" searches only startPath itself, with no subfolders.
					string[] moreFiles = Directory.GetFiles(startPath, file);
					files.AddRange(moreFiles);
				}
				else
				{
					string fullPath = "";
					if (ElvaLin_g1145._g1148(startPath, Path.DirectorySeparatorChar))
					{
						fullPath = startPath + file;
					}
					else
					{
						fullPath = startPath + Path.DirectorySeparatorChar + file;
					}
					// An explicit path is added unchecked; its existence is tested after
					// unescaping below.
					files.Add(fullPath);
				}
				for (int i = 0; i < files.Count; i++)
				{
					// A failure on one file skips only that file.
					try
					{
						string path1 = files[i];
						path1 = Path.GetFullPath(path1);
						string outputRelPath;
						int lastSlashPos = path1.LastIndexOf(Path.DirectorySeparatorChar);
						if (lastSlashPos > -1)
						{
							string dir = Path.GetDirectoryName(path1);
							outputRelPath = ElvaLin_g645._g661(projectFolder, dir).TrimEnd(Path.DirectorySeparatorChar);
						}
						else
						{
							outputRelPath = "";
						}

						// When the literal path is missing, the escaped form is decoded and the
						// later existence check is made on the decoded path.
						if (!File.Exists(path1))
						{
							path1 = UnescapePath(path1);
							outputRelPath = UnescapePath(outputRelPath);
						}

						// Properties, whether as the whole folder or as its first segment, is
						// mapped to "My Project".
						if (outputRelPath == "Properties")
						{
							outputRelPath = "My Project";
						}
						else if (ElvaLin_g1145._g1149(outputRelPath, "Properties" + Path.DirectorySeparatorChar))
						{
							outputRelPath = outputRelPath.Replace("Properties" + Path.DirectorySeparatorChar, "My Project" + Path.DirectorySeparatorChar);
						}

						if (File.Exists(path1))
						{
							string fileName = Path.GetFileName(path1);
							// The checks run in a fixed order: code files, then XAML, then RESX,
							// then everything else. A file therefore lands in one list only. Code
							// files and RESX files are skipped if already present; XAML files are
							// not deduplicated.
							if (ElvaLin_g1155._g1168(fileName, App.ElvaLin_g45, true, false))
							{
								if (!codeFiles.Contains(path1))
								{
									codeFiles.Add(path1);
									// AdjustParentFolder may rename the folder in both
									// outputRelPath and content before the folder is recorded, so
									// the list entry matches the edited project text.
									AdjustParentFolder(path1, includeStart, ref outputRelPath, ref content);
									codeFolders.Add(outputRelPath);
								}
							}
							else if (projectFiles != null && ElvaLin_g1155._g1168(fileName, ".XAML", true, false))
							{
								projectFiles.Add(path1);
								AdjustParentFolder(path1, includeStart, ref outputRelPath, ref content);
								projectFileFolders.Add(outputRelPath);
							}
							else if (projectFiles != null && ElvaLin_g1155._g1168(fileName, ".RESX", true, false))
							{
								if (!projectFiles.Contains(path1))
								{
									projectFiles.Add(path1);
									AdjustParentFolder(path1, includeStart, ref outputRelPath, ref content);
									projectFileFolders.Add(outputRelPath);
								}
							}
							else if (otherFiles != null)
							{
								if (!otherFiles.Contains(path1))
								{
									// A file already held in projectFiles is not also copied as an
									// other file.
									if (projectFiles == null || !projectFiles.Contains(path1))
									{
										otherFiles.Add(path1);
										AdjustParentFolder(path1, includeStart, ref outputRelPath, ref content);
										otherFileFolders.Add(outputRelPath);
									}
								}
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		// Takes out the temporary wildcard lines added at the start, matching them including the
		// ElvaLin_g1155.ElvaLin_g1160 suffix, so they do not appear in the written project.
		if (isSdkProject)
		{
			if (App._g43 == ElvaLin_g0.VBCode)
			{
				int vbIncPos = ElvaLin_g1145._g1152(content, "<Compile Include=\"**\\*.vb\" />" + ElvaLin_g1155.ElvaLin_g1160);
				if (vbIncPos > -1)
				{
					content = content.Remove(vbIncPos, ("<Compile Include=\"**\\*.vb\" />" + ElvaLin_g1155.ElvaLin_g1160).Length);
				}
			}
			else if (App._g43 == ElvaLin_g0.CSharpCode)
			{
				int csIncPos = ElvaLin_g1145._g1152(content, "<Compile Include=\"**\\*.cs\" />" + ElvaLin_g1155.ElvaLin_g1160);
				if (csIncPos > -1)
				{
					content = content.Remove(csIncPos, ("<Compile Include=\"**\\*.cs\" />" + ElvaLin_g1155.ElvaLin_g1160).Length);
				}
			}

			int resxIncPos = ElvaLin_g1145._g1152(content, "<EmbeddedResource Include=\"**\\*.resx\" />" + ElvaLin_g1155.ElvaLin_g1160);
			if (resxIncPos > -1)
			{
				content = content.Remove(resxIncPos, ("<EmbeddedResource Include=\"**\\*.resx\" />" + ElvaLin_g1155.ElvaLin_g1160).Length);
			}
		}
	}

	/// <summary>
	/// Applies only when outputRelPath starts with "..". If the Include value at includeStart
	/// begins with outputRelPath, that span in content is rewritten with the last folder name
	/// followed by _g604._g606, and outputRelPath is changed to match. Example: "..\Common" becomes
	/// "..\Common" plus that suffix, in both places. A path with no separator, or one ending in a
	/// separator, is left as it is.
	/// </summary>
	private static void AdjustParentFolder(string filePath, int includeStart, ref string outputRelPath, ref string content)
	{
		if (ElvaLin_g1145._g1149(outputRelPath, ".."))
		{
			int slashPos = outputRelPath.LastIndexOf(Path.DirectorySeparatorChar);
			if (slashPos > -1)
			{
				string lastFolder = outputRelPath.Substring(slashPos + 1);
				if (lastFolder.Length > 0)
				{
					if (ElvaLin_g1145._g1149(content.Substring(includeStart), outputRelPath))
					{
						string newFolderName = lastFolder + _g604._g606;
						ElvaLin_g1155.ElvaLin_g1185(ref content, includeStart, outputRelPath.Length, outputRelPath.Replace(lastFolder, newFolderName));

						string newFolderPath = outputRelPath.Substring(0, slashPos);
						outputRelPath = newFolderPath + Path.DirectorySeparatorChar + newFolderName;
					}
				}
			}
		}
	}


	/// <summary>
	/// Resolves Reference and COMReference items through ResolveReference, then handles
	/// ProjectReference items here. The finally block calls _g537.ElvaLin_g540._g206(false) even if
	/// parsing throws.
	/// </summary>
	private static void ResolveMSBuildReferences(string projectFolder, string xmlProjectContent, List<_g1077> requiredAssemblies, List<string> referencePaths)
	{
		ClearSystemReferences();

		try
		{
			// Reads IsMSBuildProject, so SetProjectFormat must run before this method.
			if (IsMSBuildProject && !systemReferences.Contains("System.Core"))
			{
				systemReferences.Add("System.Core");
			}
			// Depends on IsWpfProject, which ReadProject has already set. A WPF project is never
			// treated as Universal Windows, and otherwise the test is a match on a fixed
			// identifier string.
			IsUniversalWindowsProject = (!IsWpfProject && ElvaLin_g1145._g1151(xmlProjectContent, "A5A43C5B-DE2A-4C0C-9213-0A381AF9435A") > -1);

			int pos = -1;
			while ((pos = xmlProjectContent.IndexOf("<Reference Include", pos + 1, StringComparison.OrdinalIgnoreCase)) > -1)
			{
				ResolveReference(xmlProjectContent, pos, false, projectFolder, referencePaths, requiredAssemblies);
			}

			pos = -1;
			while ((pos = xmlProjectContent.IndexOf("<COMReference Include", pos + 1, StringComparison.OrdinalIgnoreCase)) > -1)
			{
				ResolveReference(xmlProjectContent, pos, true, projectFolder, referencePaths, requiredAssemblies);
			}

			pos = -1;
			// The reference name comes from a <Name> child when the element has a closing tag.
			// Otherwise it comes from the file name between the last backslash or quote and
			// .vbproj/.csproj, so Include="..\Lib\Lib.csproj" /> gives "Lib". References that
			// produce no name are skipped.
			while ((pos = xmlProjectContent.IndexOf("<ProjectReference Include", pos + 1, StringComparison.OrdinalIgnoreCase)) > -1)
			{
				string name = "";
				int projEnd = xmlProjectContent.IndexOf("</ProjectReference>", pos, StringComparison.OrdinalIgnoreCase);
				string projReference;
				if (projEnd > -1)
				{
					projReference = xmlProjectContent.Substring(pos, projEnd - pos);
					int namePos = projReference.IndexOf("<Name>", 0, StringComparison.OrdinalIgnoreCase);
					if (namePos > -1)
					{
						int nameEnd = projReference.IndexOf("</Name>", namePos, StringComparison.OrdinalIgnoreCase);
						// A <Name> without a closing tag skips this reference entirely.
						if (nameEnd == -1)
						{
							continue;
						}
						int nameStart = namePos + "<Name>".Length;
						name = projReference.Substring(nameStart, nameEnd - nameStart);
					}
				}
				else
				{
					projEnd = xmlProjectContent.IndexOf("/>", pos, StringComparison.OrdinalIgnoreCase);
					projReference = xmlProjectContent.Substring(pos, projEnd - pos);
					int projFilePos = ElvaLin_g1145._g1152(projReference, ".vbproj");
					if (projFilePos == -1)
					{
						projFilePos = ElvaLin_g1145._g1152(projReference, ".csproj");
					}
					if (projFilePos > -1)
					{
						int slashPos = projReference.LastIndexOfAny(new char[] { '\\', '\"' }, projFilePos);
						if (slashPos > -1)
						{
							name = projReference.Substring(slashPos + 1, projFilePos - slashPos - 1);
						}
					}
				}
				if (name.Length == 0)
				{
					continue;
				}

				string refName = name;
				// The first quote in the element opens the Include value, so the text up to the
				// next quote is the referenced project's path.
				int tickStartPos = ElvaLin_g1145._g1152(projReference, "\"");
				if (tickStartPos > -1)
				{
					int tickEndPos = ElvaLin_g1145._g1152(projReference, "\"", tickStartPos + 1);
					if (tickEndPos > -1)
					{
						int length = tickEndPos - tickStartPos - 1;
						string projPath = projReference.Substring(tickStartPos + 1, length);
						// Only relative paths containing ".." are resolved against projectFolder,
						// and only their folder part goes through ElvaLin_g645._g662.
						if (projPath.Contains(".."))
						{
							int slashLastPos = projPath.LastIndexOf('\\');
							if (slashLastPos == -1)
							{
								slashLastPos = projPath.LastIndexOf('/');
							}
							if (slashLastPos > -1)
							{
								string relProjPath = projPath.Substring(0, slashLastPos);
								string projFile = projPath.Substring(slashLastPos + 1);
								string fullProjPath = ElvaLin_g645._g662(projectFolder, relProjPath);
								projPath = fullProjPath + Path.DirectorySeparatorChar + projFile;
							}
						}
						// If the referenced project exists and declares <AssemblyName>, that name
						// replaces the reference name in the dll and exe file names searched for.
						// name is still used as the label.
						if (File.Exists(projPath))
						{
							ElvaLin_g645._g652(projPath, out string projFileContent);
							int assemblyNamePos = ElvaLin_g1145._g1152(projFileContent, "<AssemblyName>");
							if (assemblyNamePos > -1)
							{
								int assemblyNameEnd = ElvaLin_g1145._g1152(projFileContent, "</AssemblyName", assemblyNamePos);
								if (assemblyNameEnd > -1)
								{
									int assemblyNameStart = assemblyNamePos + "<AssemblyName>".Length;
									refName = projFileContent.Substring(assemblyNameStart, assemblyNameEnd - assemblyNameStart).Trim();
								}
							}
						}
					}
				}

				// The search order is .dll then .exe in this project's own obj and bin folders,
				// then both in ElvaLin_g550, then the remembered path; the first hit ends the
				// search.
				if (!ResolveFromBuildOutput(projectFolder, name, refName + ".dll", requiredAssemblies) && !ResolveFromBuildOutput(projectFolder, name, refName + ".exe", requiredAssemblies))
				{
					if (_g537.ElvaLin_g550.Length > 0 && Directory.Exists(_g537.ElvaLin_g550))
					{
						string framework4Path = _g537.ElvaLin_g550 + Path.DirectorySeparatorChar + refName + ".dll";
						_g537._g557(framework4Path, name, requiredAssemblies, out bool assemblyExists, false);
						if (assemblyExists)
						{
							continue;
						}
						framework4Path = _g537.ElvaLin_g550 + Path.DirectorySeparatorChar + refName + ".exe";
						_g537._g557(framework4Path, name, requiredAssemblies, out assemblyExists, false);
						if (assemblyExists)
						{
							continue;
						}
					}

					string lastResolvedReference = DorbevoSettings.LastResolvedAssemblyPath(projectFolder, name);
					if (lastResolvedReference.Length > 0)
					{
						_g537._g557(lastResolvedReference, name, requiredAssemblies, out bool assemblyExists, false);
						if (assemblyExists)
						{
							continue;
						}
					}

					// An unresolved project reference is recorded with its name in the second
					// constructor slot. ResolveReference uses the first slot instead.
					_g1077 af = new _g1077("", name, false);
					requiredAssemblies.Add(af);
				}
			}
		}
		finally
		{
			_g537.ElvaLin_g540._g206(false);
		}
	}


	/// <summary>
	/// A name accepted by _g537.ElvaLin_g540._g202 is recorded only as a system reference. refName
	/// is passed by ref, so that call can change it. Otherwise the method returns early when _g552
	/// is true or when both _g558 and _g556 are true. After that it tries each reference path, the
	/// build output, the ElvaLin_g550 folder and the remembered path, in that order. If all fail,
	/// one unresolved entry is added.
	/// </summary>
	private static void ResolveReference(string xmlProjectContent, int pos, bool isComReference, string projectFolder, List<string> referencePaths, List<_g1077> requiredAssemblies)
	{
		string include;
		if (isComReference)
		{
			include = GetAttributeValue(xmlProjectContent, "<COMReference Include", pos);
		}
		else
		{
			include = GetAttributeValue(xmlProjectContent, "<Reference Include", pos);
		}
		string refName = _g537._g559(include);
		if (_g537.ElvaLin_g540._g202(ref refName))
		{
			if (!systemReferences.Contains(refName))
			{
				systemReferences.Add(refName);
			}
		}
		else
		{
			if (_g537._g552(include))
			{
				return;
			}
			if (_g537._g558(include))
			{
				if (_g537._g556(include, isComReference))
				{
					return;
				}
			}

			string assemblyName;
			if (isComReference)
			{
				// COM references are looked up under an "Interop." prefixed file name but are
				// reported under the plain refName.
				assemblyName = "Interop." + refName;
			}
			else
			{
				assemblyName = refName;
			}

			bool assemblyExists = false;
			// Inside each reference path, .dll is tried before .exe, and the first path that holds
			// either one stops the loop.
			foreach (string path in referencePaths)
			{
				string possAssemblyPath = path + Path.DirectorySeparatorChar + assemblyName + ".dll";
				_g537._g557(possAssemblyPath, refName, requiredAssemblies, out assemblyExists, isComReference);
				if (assemblyExists)
				{
					break;
				}
				possAssemblyPath = path + Path.DirectorySeparatorChar + assemblyName + ".exe";
				_g537._g557(possAssemblyPath, refName, requiredAssemblies, out assemblyExists, isComReference);
				if (assemblyExists)
				{
					break;
				}
			}
			if (assemblyExists)
			{
				return;
			}

			if (ResolveFromBuildOutput(projectFolder, refName, assemblyName + ".dll", requiredAssemblies))
			{
				return;
			}
			if (ResolveFromBuildOutput(projectFolder, refName, assemblyName + ".exe", requiredAssemblies))
			{
				return;
			}

			if (_g537.ElvaLin_g550.Length > 0 && Directory.Exists(_g537.ElvaLin_g550))
			{
				string framework4Path = _g537.ElvaLin_g550 + Path.DirectorySeparatorChar + assemblyName + ".dll";
				_g537._g557(framework4Path, refName, requiredAssemblies, out assemblyExists, isComReference);
				if (assemblyExists)
				{
					return;
				}
				framework4Path = _g537.ElvaLin_g550 + Path.DirectorySeparatorChar + assemblyName + ".exe";
				_g537._g557(framework4Path, refName, requiredAssemblies, out assemblyExists, isComReference);
				if (assemblyExists)
				{
					return;
				}
			}

			string lastResolvedReference = DorbevoSettings.LastResolvedAssemblyPath(projectFolder, refName);
			if (lastResolvedReference.Length > 0)
			{
				_g537._g557(lastResolvedReference, refName, requiredAssemblies, out assemblyExists, isComReference);
				if (assemblyExists)
				{
					return;
				}
			}

			// An unresolved reference records refName in the first slot, together with the COM
			// flag.
			_g1077 af = new _g1077(refName, "", isComReference);
			requiredAssemblies.Add(af);
		}
	}


	/// <summary>
	/// Reads a legacy project in which files are listed as RelPath = "..." attributes. The main
	/// code first applies ElvaLin_g1315.ElvaLin_g1335 to the RelPath and Link names. Only files
	/// that exist are kept. Code files go to codeFiles without a duplicate check; everything else
	/// goes to otherFiles. projectFiles is checked here but never added to.
	/// </summary>
	private static void CollectLegacyProjectFiles(ref string content, string projectFolder, List<string> codeFiles, List<string> codeFolders, List<string> projectFiles, List<string> projectFileFolders, List<string> otherFiles, List<string> otherFileFolders)
	{
		ElvaLin_g1315.ElvaLin_g1335(ref content, "RelPath");
		ElvaLin_g1315.ElvaLin_g1335(ref content, "Link");

		int pos = -1;
		while ((pos = content.IndexOf("RelPath = ", pos + 1, StringComparison.OrdinalIgnoreCase)) > -1)
		{
			// The extra 1 skips the opening quote, and the value runs to the next quote.
			int start = pos + "RelPath = ".Length + 1;
			int end = ElvaLin_g1145._g1152(content, "\"", start);
			int length = end - start;
			string path1 = content.Substring(start, length);

			string dir1 = "", file1 = "";
			string useInclude = "";
			int slashPos = path1.LastIndexOf('\\');
			if (slashPos == -1)
			{
				slashPos = path1.LastIndexOf('/');
			}
			if (slashPos > -1)
			{
				dir1 = path1.Substring(0, slashPos);
				file1 = path1.Substring(slashPos + 1);
				useInclude = projectFolder + Path.DirectorySeparatorChar + dir1;
			}
			else
			{
				file1 = path1;
				// A Link is used only if it appears after this RelPath and before the next one, so
				// that it belongs to this entry.
				int nextRelPathPos = content.IndexOf("RelPath = ", pos + 1, StringComparison.OrdinalIgnoreCase);
				int linkPos = content.IndexOf("Link = ", pos, StringComparison.OrdinalIgnoreCase);
				bool useLinkDir = false;
				if (linkPos > -1)
				{
					if (nextRelPathPos == -1)
					{
						useLinkDir = true;
					}
					else
					{
						if (linkPos < nextRelPathPos)
						{
							useLinkDir = true;
						}
					}
					if (useLinkDir)
					{
						// "LINK = " has the same length as "Link = "; the added 1 skips the quote.
						int linkStart = linkPos + "LINK = ".Length + 1;
						int linkEnd = ElvaLin_g1145._g1152(content, "\"", linkStart);
						int linkLength = linkEnd - linkStart;
						string linkContent = content.Substring(linkStart, linkLength);
						int linkSlashPos = linkContent.LastIndexOf('\\');
						if (linkSlashPos == -1)
						{
							linkSlashPos = linkContent.LastIndexOf('/');
						}
						string newLink = linkContent.Substring(0, linkSlashPos);
						// The file is looked for in the link's folder, resolved by
						// ElvaLin_g645._g662 against projectFolder, instead of in projectFolder
						// itself.
						useInclude = ElvaLin_g645._g662(projectFolder, newLink);

						if (App._g43 == ElvaLin_g0.VBCode)
						{
							// Text is inserted after the four letters of the Link name, which
							// renames that attribute in the project text that is later written
							// out.
							content = content.Insert(linkPos + "LINK".Length, " FROM OLD VB PROJECT");
						}
						else if (App._g43 == ElvaLin_g0.CSharpCode)
						{
							content = content.Insert(linkPos + "LINK".Length, " FROM OLD C# PROJECT");
						}
					}
				}

				if (!useLinkDir)
				{
					useInclude = projectFolder;
				}
			}

			string newPath = "";
			if (ElvaLin_g1145._g1148(useInclude, Path.DirectorySeparatorChar))
			{
				newPath = useInclude + file1;
			}
			else
			{
				newPath = useInclude + Path.DirectorySeparatorChar + file1;
			}

			if (File.Exists(newPath))
			{
				if (ElvaLin_g1155._g1168(file1, App.ElvaLin_g45, true, false))
				{
					codeFiles.Add(newPath);
					// dir1 is empty for files found through a Link, so those files are written to
					// the target root.
					codeFolders.Add(dir1);
				}
				else if (otherFiles != null)
				{
					if (!otherFiles.Contains(newPath))
					{
						if (projectFiles == null || !projectFiles.Contains(newPath))
						{
							otherFiles.Add(newPath);
							otherFileFolders.Add(dir1);
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Reads only the first &lt;References&gt; ... &lt;/References&gt; block. Each &lt;Reference
	/// .../&gt; entry is sorted by its attributes. AssemblyName marks an assembly reference;
	/// Project without Guid marks a project reference; Guid without Project marks a COM reference
	/// under "Interop." plus its Name. Entries with both or neither are skipped. Each kind is
	/// searched in obj, bin, bin\Debug, ElvaLin_g550 and the remembered path, always as .dll.
	/// </summary>
	private static void ResolveLegacyReferences(string projectFolder, string content, List<_g1077> requiredAssemblies)
	{
		ClearSystemReferences();

		try
		{
			int referencesPos = content.IndexOf("<References>", 0, StringComparison.OrdinalIgnoreCase);
			if (referencesPos == -1)
			{
				return;
			}
			int referencesPosEnd = content.IndexOf("</References>", referencesPos, StringComparison.OrdinalIgnoreCase);
			if (referencesPosEnd == -1)
			{
				return;
			}
			string assemblyFolder = projectFolder + Path.DirectorySeparatorChar + "bin";
			bool hasOutputPath = Directory.Exists(assemblyFolder);
			string assemblyFolderDebug = projectFolder + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "Debug";
			// bin\Debug is considered only when bin exists.
			bool hasOutputPathDebug = (hasOutputPath && Directory.Exists(assemblyFolderDebug));
			string objFolder = projectFolder + Path.DirectorySeparatorChar + "obj";
			bool hasObjFolder = Directory.Exists(objFolder);
			string reqRefs = content.Substring(referencesPos, referencesPosEnd - referencesPos);
			ElvaLin_g1315.ElvaLin_g1335(ref reqRefs, "AssemblyName");
			ElvaLin_g1315.ElvaLin_g1335(ref reqRefs, "Name");
			int pos = -1;
			while ((pos = reqRefs.IndexOf("<Reference", pos + 1, StringComparison.OrdinalIgnoreCase)) > -1)
			{
				int end = reqRefs.IndexOf("/>", pos, StringComparison.OrdinalIgnoreCase);
				// An entry with no "/>" after it is skipped. The loop then moves on one character
				// and finds the next <Reference.
				if (end == -1)
				{
					continue;
				}
				string req = reqRefs.Substring(pos, end - pos);
				if (req.IndexOf("AssemblyName", 0, StringComparison.OrdinalIgnoreCase) > -1)
				{
					string match = "AssemblyName = \"";
					int matchPos = req.IndexOf(match, 0, StringComparison.OrdinalIgnoreCase);
					if (matchPos > -1)
					{
						// start is the index of the opening quote, one before the end of the match
						// text, and the value ends at the next quote.
						int start = matchPos + match.Length - 1;
						int end2 = ElvaLin_g1145._g1152(req, "\"", start + 1);
						string name = req.Substring(start + 1, end2 - start - 1);
						string refName = _g537._g559(name);
						// System references are recorded and not searched for on disk. A reference
						// for which _g558 and then _g556 both return true is dropped with no
						// entry.
						if (_g537.ElvaLin_g540._g202(ref refName))
						{
							if (!systemReferences.Contains(refName))
							{
								systemReferences.Add(refName);
							}
							continue;
						}
						else if (_g537._g558(name))
						{
							if (_g537._g556(name, false))
							{
								continue;
							}
						}

						string fileName = refName + ".dll";

						if (hasObjFolder)
						{
							string possAssemblyPath1 = objFolder + Path.DirectorySeparatorChar + fileName;
							_g537._g557(possAssemblyPath1, name, requiredAssemblies, out bool assemblyExists, false);
							if (assemblyExists)
							{
								continue;
							}
						}

						if (hasOutputPath)
						{
							string possAssemblyPath2 = assemblyFolder + Path.DirectorySeparatorChar + fileName;
							_g537._g557(possAssemblyPath2, refName, requiredAssemblies, out bool assemblyExists, false);
							if (assemblyExists)
							{
								continue;
							}
							if (hasOutputPathDebug)
							{
								possAssemblyPath2 = assemblyFolderDebug + Path.DirectorySeparatorChar + fileName;
								_g537._g557(possAssemblyPath2, refName, requiredAssemblies, out assemblyExists, false);
								if (assemblyExists)
								{
									continue;
								}
							}
						}

						if (_g537.ElvaLin_g550.Length > 0 && Directory.Exists(_g537.ElvaLin_g550))
						{
							string framework4Path = _g537.ElvaLin_g550 + Path.DirectorySeparatorChar + fileName;
							_g537._g557(framework4Path, refName, requiredAssemblies, out bool assemblyExists, false);
							if (assemblyExists)
							{
								continue;
							}
						}

						string lastResolvedReference = DorbevoSettings.LastResolvedAssemblyPath(projectFolder, refName);
						if (lastResolvedReference.Length > 0)
						{
							_g537._g557(lastResolvedReference, refName, requiredAssemblies, out bool assemblyExists, false);
							if (assemblyExists)
							{
								continue;
							}
						}

						// Unresolved assembly references go in the first slot.
						_g1077 af = new _g1077(refName, "", false);
						requiredAssemblies.Add(af);
					}
				}
				else if (req.IndexOf("Project", 0, StringComparison.OrdinalIgnoreCase) > -1 && req.IndexOf("Guid", 0, StringComparison.OrdinalIgnoreCase) == -1)
				{
					string match = "Name = \"";
					int matchPos = req.IndexOf(match, 0, StringComparison.OrdinalIgnoreCase);
					if (matchPos > -1)
					{
						int start = matchPos + match.Length - 1;
						int end2 = ElvaLin_g1145._g1152(req, "\"", start + 1);
						string name = req.Substring(start + 1, end2 - start - 1);
						string refName = name;
						string fileName = refName + ".dll";

						if (hasObjFolder)
						{
							string possAssemblyPath1 = objFolder + Path.DirectorySeparatorChar + fileName;
							_g537._g557(possAssemblyPath1, name, requiredAssemblies, out bool assemblyExists, false);
							if (assemblyExists)
							{
								continue;
							}
						}

						if (hasOutputPath)
						{
							string possAssemblyPath2 = assemblyFolder + Path.DirectorySeparatorChar + fileName;
							_g537._g557(possAssemblyPath2, refName, requiredAssemblies, out bool assemblyExists, false);
							if (assemblyExists)
							{
								continue;
							}
							if (hasOutputPathDebug)
							{
								possAssemblyPath2 = assemblyFolderDebug + Path.DirectorySeparatorChar + fileName;
								_g537._g557(possAssemblyPath2, refName, requiredAssemblies, out assemblyExists, false);
								if (assemblyExists)
								{
									continue;
								}
							}
						}

						if (_g537.ElvaLin_g550.Length > 0 && Directory.Exists(_g537.ElvaLin_g550))
						{
							string framework4Path = _g537.ElvaLin_g550 + Path.DirectorySeparatorChar + fileName;
							_g537._g557(framework4Path, refName, requiredAssemblies, out bool assemblyExists, false);
							if (assemblyExists)
							{
								continue;
							}
						}

						string lastResolvedReference = DorbevoSettings.LastResolvedAssemblyPath(projectFolder, refName);
						if (lastResolvedReference.Length > 0)
						{
							_g537._g557(lastResolvedReference, refName, requiredAssemblies, out bool assemblyExists, false);
							if (assemblyExists)
							{
								continue;
							}
						}

						// Unresolved project references go in the second slot, matching
						// ResolveMSBuildReferences.
						_g1077 af = new _g1077("", refName, false);
						requiredAssemblies.Add(af);
					}
				}
				else if (req.IndexOf("Project", 0, StringComparison.OrdinalIgnoreCase) == -1 && req.IndexOf("Guid", 0, StringComparison.OrdinalIgnoreCase) > -1)
				{
					string match = "Name = \"";
					int matchPos = req.IndexOf(match, 0, StringComparison.OrdinalIgnoreCase);
					if (matchPos > -1)
					{
						int start = matchPos + match.Length - 1;
						int end2 = ElvaLin_g1145._g1152(req, "\"", start + 1);
						string name = req.Substring(start + 1, end2 - start - 1);
						string refName = "Interop." + name;
						string fileName = refName + ".dll";

						if (hasObjFolder)
						{
							string possAssemblyPath1 = objFolder + Path.DirectorySeparatorChar + fileName;
							_g537._g557(possAssemblyPath1, refName, requiredAssemblies, out bool assemblyExists, true);
							if (assemblyExists)
							{
								continue;
							}
						}

						if (hasOutputPath)
						{
							string possAssemblyPath2 = assemblyFolder + Path.DirectorySeparatorChar + fileName;
							_g537._g557(possAssemblyPath2, refName, requiredAssemblies, out bool assemblyExists, true);
							if (assemblyExists)
							{
								continue;
							}
							if (hasOutputPathDebug)
							{
								possAssemblyPath2 = assemblyFolderDebug + Path.DirectorySeparatorChar + fileName;
								_g537._g557(possAssemblyPath2, refName, requiredAssemblies, out assemblyExists, true);
								if (assemblyExists)
								{
									continue;
								}
							}
						}

						if (_g537.ElvaLin_g550.Length > 0 && Directory.Exists(_g537.ElvaLin_g550))
						{
							string framework4Path = _g537.ElvaLin_g550 + Path.DirectorySeparatorChar + fileName;
							_g537._g557(framework4Path, refName, requiredAssemblies, out bool assemblyExists, true);
							if (assemblyExists)
							{
								continue;
							}
						}

						string lastResolvedReference = DorbevoSettings.LastResolvedAssemblyPath(projectFolder, refName);
						if (lastResolvedReference.Length > 0)
						{
							_g537._g557(lastResolvedReference, refName, requiredAssemblies, out bool assemblyExists, true);
							if (assemblyExists)
							{
								continue;
							}
						}

						// Unresolved COM references keep the Interop prefix in their name and set
						// the COM flag.
						_g1077 af = new _g1077(refName, "", true);
						requiredAssemblies.Add(af);
					}
				}
			}
		}
		finally
		{
			_g537.ElvaLin_g540._g206(false);
		}
	}


	/// <summary>
	/// The file name is first transformed by ElvaLin_g1155._g1189 with App.ElvaLin_g45 and
	/// App._g47. In WPF projects a resulting "App.xaml.vb", in any letter case, is renamed
	/// Application.xaml.vb. A null or empty relativeFolder puts the file directly in targetFolder.
	/// Example: target "C:\Out", folder "My Project" gives "C:\Out\My Project\" plus the file name,
	/// and the folder is created only when createFolder is true.
	/// </summary>
	public static string GetOutputFilePath(string fileName, string targetFolder, string relativeFolder, bool createFolder)
	{
		string file = ElvaLin_g1155._g1189(fileName, App.ElvaLin_g45, App._g47, true, false, false);
		if (IsWpfProject && string.Equals(file, "App.xaml.vb", StringComparison.OrdinalIgnoreCase))
		{
			file = "Application.xaml.vb";
		}

		if (relativeFolder == null || relativeFolder.Length == 0)
		{
			return targetFolder + Path.DirectorySeparatorChar + file;
		}

		string newOutputPath = targetFolder + Path.DirectorySeparatorChar + relativeFolder;
		if (createFolder && !Directory.Exists(newOutputPath))
		{
			Directory.CreateDirectory(newOutputPath);
		}

		return newOutputPath + Path.DirectorySeparatorChar + file;
	}

	/// <summary>
	/// The '=' must fall within two characters after elementStart, and the opening quote within two
	/// characters after '='. Example: for &lt;Reference Include="Foo, Version=1.0" with pos at
	/// '&lt;', the '=' is at pos + 18 and "Foo, Version=1.0" is returned. If any piece is missing,
	/// the result is "".
	/// </summary>
	public static string GetAttributeValue(string content, string elementStart, int pos)
	{
		int equalsPos = content.IndexOf('=', pos + elementStart.Length, 2);
		if (equalsPos > -1)
		{
			int firstTickPos = ElvaLin_g1145._g1152(content, "\"", equalsPos + 1, 2);
			if (firstTickPos > -1)
			{
				int secondTickPos = ElvaLin_g1145._g1152(content, "\"", firstTickPos + 1);
				if (secondTickPos > -1)
				{
					return content.Substring(firstTickPos + 1, secondTickPos - firstTickPos - 1).Trim();
				}
			}
		}

		return "";
	}


	/// <summary>
	/// files and folders are parallel. Each file is copied to targetFolder plus its folder, or to
	/// the root when the folder is empty, and missing folders are created. The progress calls on
	/// AppUI.MainForm get the total count, then a 1-based index for each file, and _g733 runs in
	/// finally even when a copy fails.
	/// </summary>
	private static void CopyOtherFiles(List<string> files, string targetFolder, List<string> folders)
	{
		if (files.Count > 0)
		{
			try
			{
				AppUI.MainForm._g732(files.Count);
				AppUI.MainForm.ElvaLin_g735("Copying:");

				for (int i = 0; i < files.Count; i++)
				{
					string path = files[i];
					AppUI.MainForm._g736(path, i + 1);
					FileInfo fi = new FileInfo(path);
					string outputPath;
					string folder = folders[i];
					if (folder == null || folder.Length == 0)
					{
						outputPath = targetFolder + Path.DirectorySeparatorChar + fi.Name;
					}
					else
					{
						string outputPathFolder = targetFolder + Path.DirectorySeparatorChar + folder;
						outputPath = outputPathFolder + Path.DirectorySeparatorChar + fi.Name;
						if (!Directory.Exists(outputPathFolder))
						{
							Directory.CreateDirectory(outputPathFolder);
						}
					}

					// The upper-cased source path is added to _g1911._g1912 before the copy is
					// attempted.
					_g1911._g1912.Add(path.ToUpper());
					ElvaLin_g645.ElvaLin_g655(path, outputPath);
				}
			}
			finally
			{
				AppUI.MainForm._g733();
			}
		}
	}

	/// <summary>
	/// Deletes any existing target bin folder recursively before copying the project's bin into it.
	/// Any exception is swallowed, so conversion goes on without a bin copy.
	/// </summary>
	private static void CopyBinFolder(string projectFolder, string targetFolder)
	{
		try
		{
			if (Directory.Exists(targetFolder + Path.DirectorySeparatorChar + "bin"))
			{
				Directory.Delete(targetFolder + Path.DirectorySeparatorChar + "bin", true);
			}
			if (Directory.Exists(projectFolder + Path.DirectorySeparatorChar + "bin"))
			{
				ElvaLin_g645._g656(projectFolder + Path.DirectorySeparatorChar + "bin", targetFolder + Path.DirectorySeparatorChar + "bin");
			}
		}
		catch
		{
		}
	}



	/// <summary>
	/// Evaluated on every read from the current value of _g1911._g1924.
	/// </summary>
	public static bool IsConvertingDesignerFile { get { return IsFormDesignerFile(_g1911._g1924); } }
	private static bool IsFormDesignerFile(string path)
	{
		// True only for a non-empty path that _g1168 matches against ".designer" plus App._g47 and
		// that is not one of the Application, Settings or Resources designer names.
		return path.Length > 0 && ((ElvaLin_g1155._g1168(path, ".designer" + App._g47, false, false) && !ElvaLin_g1155._g1168(path, "Application.Designer" + App._g47, false, false) && !ElvaLin_g1155._g1168(path, "Settings.Designer" + App._g47, false, false) && !ElvaLin_g1155._g1168(path, "Resources.Designer" + App._g47, false, false)));
	}

	/// <summary>
	/// Runs only ReadProject: no reference resolution and no writing. Each code file is then mapped
	/// to its output path without creating any folder. ReadProject also sets IsWpfProject, which
	/// GetOutputFilePath depends on.
	/// </summary>
	public static void GetCodeFilePaths(string projectFolder, string projectPath, string targetFolder, out List<string> codeFiles, out List<string> outputPaths)
	{
		ReadProject(projectFolder, projectPath, targetFolder, out string content, out string xmlProjectContent, out bool projectModern, out bool isSdkProject, out Encoding encoding, out codeFiles, out List<string> codeFolders, out List<string> projectFiles, out List<string> projectFileFolders, out List<string> otherFiles, out List<string> otherFileFolders);
		outputPaths = new List<string>();
		for (int i = 0; i < codeFiles.Count; i++)
		{
			outputPaths.Add(GetOutputFilePath(Path.GetFileName(codeFiles[i]), targetFolder, codeFolders[i], false));
		}
	}

	/// <summary>
	/// content keeps the project text as read, while xmlProjectContent also has each &lt;Import
	/// Project=.../&gt; replaced by the imported file's text. Imports whose path fails the
	/// ElvaLin_g1145._g1147 check with '$', or that do not exist, are left in place. encoding is
	/// returned so the project can be written back the same way.
	/// </summary>
	private static void ReadProject(string projectFolder, string projectPath, string targetFolder, out string content, out string xmlProjectContent, out bool projectModern, out bool isSdkProject, out Encoding encoding, out List<string> codeFiles, out List<string> codeFolders, out List<string> projectFiles, out List<string> projectFileFolders, out List<string> otherFiles, out List<string> otherFileFolders)
	{
		ElvaLin_g645._g652(projectPath, out content, out encoding);
		xmlProjectContent = content;

		int pos = -1;
		while ((pos = xmlProjectContent.IndexOf("<Import Project=", pos + 1, StringComparison.OrdinalIgnoreCase)) > -1)
		{
			// When App._g21 is set, inlining stops and the remaining imports stay as they are.
			if (App._g21)
			{
				break;
			}
			int end = xmlProjectContent.IndexOf("/>", pos);
			if (end > -1)
			{
				string relSettingsPath = GetAttributeValue(xmlProjectContent, "<Import Project", pos);
				if (!ElvaLin_g1145._g1147(relSettingsPath, '$'))
				{
					string absSettingsPath = ElvaLin_g645._g662(projectFolder, relSettingsPath);
					if (File.Exists(absSettingsPath))
					{
						ElvaLin_g645._g652(absSettingsPath, out string settingsContent);
						int cutterEnd = end + "/>".Length;
						// The search resumes at pos + 1, which lies inside the inserted text, so
						// imports nested in an imported file are inlined too. They are resolved
						// against projectFolder.
						ElvaLin_g1155.ElvaLin_g1185(ref xmlProjectContent, pos, cutterEnd - pos, settingsContent);
					}
				}
			}
		}

		// The test uses content, not the inlined text, so references that appear only in imported
		// files do not make a project WPF.
		IsWpfProject = ElvaLin_g1145._g1152(content, "WindowsBase") > -1 || ElvaLin_g1145._g1152(content, "PresentationCore") > -1 || ElvaLin_g1145._g1152(content, "PresentationFramework") > -1 || ElvaLin_g1145._g1151(content, "60dc8134-eba5-43b8-bcc9-bb4bc16c2548") > -1;
		// _g537._g551 decides whether the project uses the modern format and, through its out
		// parameter, whether it is an SDK project.
		projectModern = _g537._g551(content, out isSdkProject);
		codeFiles = new List<string>();
		codeFolders = new List<string>();
		projectFiles = new List<string>();
		projectFileFolders = new List<string>();
		otherFiles = new List<string>();
		otherFileFolders = new List<string>();

		if (projectModern)
		{
			ElvaLin_g1315._g1336(ref content, "Include");
			CollectMSBuildProjectFiles(ref content, projectFolder, isSdkProject, codeFiles, codeFolders, projectFiles, projectFileFolders, otherFiles, otherFileFolders);
		}
		else
		{
			CollectLegacyProjectFiles(ref content, projectFolder, codeFiles, codeFolders, projectFiles, projectFileFolders, otherFiles, otherFileFolders);
		}
	}

	/// <summary>
	/// Runs the whole conversion: read, resolve references, possibly ask about missing assemblies,
	/// copy bin, convert code, write the project, then copy project and other files. startTicks is
	/// set on every path, including an early return from the dialog. _g1911._g1923 always runs at
	/// the end of the main try.
	/// </summary>
	public static void ConvertProject(string projectFolder, string projectPath, string targetFolder, string targetProjectPath, bool batchMode, bool alwaysUpdateProject, out int convertedCount, out string resultMessage, bool skipAssemblyDialog, out int startTicks)
	{
		resultMessage = "";
		convertedCount = 0;

		ReadProject(projectFolder, projectPath, targetFolder, out string content, out string xmlProjectContent, out bool projectModern, out bool isSdkProject, out Encoding encoding, out List<string> codeFiles, out List<string> codeFolders, out List<string> projectFiles, out List<string> projectFileFolders, out List<string> otherFiles, out List<string> otherFileFolders);

		// Hint paths come from the inlined text, so references declared in imported files are
		// included.
		LoadHintPaths(xmlProjectContent, projectFolder);

		LoadBindingRedirects(projectFolder);

		ElvaLin_g670._g674(projectFolder);

		string userFilePath = projectPath + ".user";
		bool hasUserFile = File.Exists(userFilePath);

		List<_g1077> requiredAssemblies = new List<_g1077>();

		// Must precede ResolveMSBuildReferences, which reads IsMSBuildProject.
		SetProjectFormat(xmlProjectContent, projectModern);

		if (projectModern)
		{
			List<string> userFileReferencePaths = new List<string>();
			if (hasUserFile)
			{
				LoadUserReferencePaths(userFilePath, userFileReferencePaths);
			}
			ResolveMSBuildReferences(projectFolder, xmlProjectContent, requiredAssemblies, userFileReferencePaths);

			string oldPackagesFolder;
			string newPackagesFolder;
			// The first of four relative packages locations quoted in the project decides the
			// source folder. The same relative path from targetFolder is the destination. Example:
			// targetFolder "C:\Out\App" with "..\packages" targets "C:\Out\packages". The copy
			// happens only if the source exists and the destination does not.
			if (xmlProjectContent.Contains("\"..\\..\\..\\packages\\"))
			{
				oldPackagesFolder = ElvaLin_g645._g662(projectFolder, "..\\..\\..\\packages");
				newPackagesFolder = ElvaLin_g645._g662(targetFolder.TrimEnd(Path.DirectorySeparatorChar), "..\\..\\..\\packages");
			}
			else if (xmlProjectContent.Contains("\"..\\..\\packages\\"))
			{
				oldPackagesFolder = ElvaLin_g645._g662(projectFolder, "..\\..\\packages");
				newPackagesFolder = ElvaLin_g645._g662(targetFolder.TrimEnd(Path.DirectorySeparatorChar), "..\\..\\packages");
			}
			else if (xmlProjectContent.Contains("\"..\\packages\\"))
			{
				oldPackagesFolder = ElvaLin_g645._g662(projectFolder, "..\\packages");
				newPackagesFolder = ElvaLin_g645._g662(targetFolder.TrimEnd(Path.DirectorySeparatorChar), "..\\packages");
			}
			else if (xmlProjectContent.Contains("\"packages\\"))
			{
				oldPackagesFolder = ElvaLin_g645._g662(projectFolder, "packages");
				newPackagesFolder = ElvaLin_g645._g662(targetFolder.TrimEnd(Path.DirectorySeparatorChar), "packages");
			}
			else
			{
				oldPackagesFolder = "";
				newPackagesFolder = "";
			}
			if (oldPackagesFolder.Length > 0 && Directory.Exists(oldPackagesFolder) && newPackagesFolder.Length > 0 && !Directory.Exists(newPackagesFolder))
			{
				ElvaLin_g645._g656(oldPackagesFolder, newPackagesFolder);
			}

			bool hasPackageReferenceInclude = (oldPackagesFolder.Length > 0 || xmlProjectContent.Contains("PackageReference Include"));
			if (hasPackageReferenceInclude)
			{
				// Searches bin\x86\Debug, then bin\x64\Debug, then the Debug folder of any other
				// bin subfolder. The first folder holding at least one .dll is used. files always
				// belongs to that chosen folder, because it is overwritten only on each attempt
				// and the loop stops at the first success.
				string objFolder = projectFolder + Path.DirectorySeparatorChar + "bin";
				if (Directory.Exists(objFolder))
				{
					string assemblyFolder = "";
					string assemblyFolderX64 = objFolder + Path.DirectorySeparatorChar + "x86" + Path.DirectorySeparatorChar + "Debug";
					string assemblyFolderDebug = objFolder + Path.DirectorySeparatorChar + "x64" + Path.DirectorySeparatorChar + "Debug";
					string[] files = null;
					if (Directory.Exists(assemblyFolderX64))
					{
						files = Directory.GetFiles(assemblyFolderX64, "*.dll");
						if (files.Length > 0)
						{
							assemblyFolder = assemblyFolderX64;
						}
					}
					if (assemblyFolder.Length == 0 && Directory.Exists(assemblyFolderDebug))
					{
						files = Directory.GetFiles(assemblyFolderDebug, "*.dll");
						if (files.Length > 0)
						{
							assemblyFolder = assemblyFolderDebug;
						}
					}
					if (assemblyFolder.Length == 0)
					{
						string[] folders = Directory.GetDirectories(objFolder);
						if (folders.Length > 0)
						{
							foreach (string folder in folders)
							{
								if (folder != assemblyFolderX64 && folder != assemblyFolderDebug)
								{
									string farbigFolder = folder + Path.DirectorySeparatorChar + "Debug";
									if (Directory.Exists(farbigFolder))
									{
										files = Directory.GetFiles(farbigFolder, "*.dll");
										if (files.Length > 0)
										{
											assemblyFolder = farbigFolder;
											break;
										}
									}
								}
							}
						}
					}
					if (assemblyFolder.Length > 0)
					{
						foreach (string file in files)
						{
							FileInfo fi = new FileInfo(file);
							string fileName = fi.Name;
							// Each dll is passed to _g537._g557 with a null list, unless its name
							// starts with a lower-case letter or is Microsoft.CSharp.dll.
							if (!char.IsLower(fileName[0]) && fileName != "Microsoft.CSharp.dll")
							{
								_g537._g557(file, fileName, null, out bool _, false);
							}
						}
					}
				}
			}
		}
		else
		{
			ResolveLegacyReferences(projectFolder, content, requiredAssemblies);
		}

		if (requiredAssemblies.Count > 0)
		{
			// When AppUI.ElvaLin_g1470 is set, the missing assemblies go to _g537._g568. Otherwise
			// a _g679 dialog may be shown, and it can clear okayToContinue, which stops before
			// anything is copied or converted.
			if (AppUI.ElvaLin_g1470)
			{
				_g537._g568(requiredAssemblies);
			}
			else if (!skipAssemblyDialog && !_g604.ElvaLin_g605)
			{
				bool okayToContinue = true;
				string projName = Path.GetFileName(projectPath);
				new _g679(AppUI.MainForm, projectFolder, projName, requiredAssemblies, ref okayToContinue);
				if (!okayToContinue)
				{
					startTicks = Environment.TickCount;
					return;
				}
			}
		}

		// Add here is paired with Remove in the finally block under the same condition.
		if (!AppUI.ElvaLin_g1470)
		{
			_g1499.Add();
		}

		startTicks = Environment.TickCount;
		_g537._g539._g197();

		try
		{
			_g262._g266 = targetFolder;
			_g262._g267 = projectFolder;

			CopyBinFolder(projectFolder, targetFolder);

			// Called again so the format flags match this project just before conversion starts.
			SetProjectFormat(xmlProjectContent, projectModern);

			// The .user file, a .webinfo file next to the project and the top-level *.config files
			// are added to projectFiles with an empty folder, so they land in the target root.
			if (hasUserFile)
			{
				projectFiles.Add(userFilePath);
				projectFileFolders.Add("");
			}
			string js2jsPath = projectPath + ".webinfo";
			if (File.Exists(js2jsPath))
			{
				projectFiles.Add(js2jsPath);
				projectFileFolders.Add("");
			}
			string[] configFiles = Directory.GetFiles(projectFolder, "*.config");
			if (configFiles != null)
			{
				for (int i = 0; i < configFiles.Length; i++)
				{
					projectFiles.Add(configFiles[i]);
					projectFileFolders.Add("");
				}
			}

			if (projectModern)
			{
				// Only modern projects have their target depth checked. A failure returns after
				// bin has already been copied, and the finally block still runs.
				if (!IsTargetDeepEnough(targetFolder, codeFiles, codeFolders))
				{
					return;
				}
			}

			if (projectModern)
			{
				// Modern projects take RootNamespace from the element text. Legacy projects take
				// it from the RootNamespace attribute through GetAttributeValue.
				int namespacePos = ElvaLin_g1145._g1152(xmlProjectContent, "<RootNamespace>");
				if (namespacePos > -1)
				{
					int namespaceEnd = ElvaLin_g1145._g1152(xmlProjectContent, "</RootNamespace>", namespacePos);
					if (namespaceEnd < 0)
					{
						namespaceEnd = ElvaLin_g1145._g1152(xmlProjectContent, "</RootNamespace>", namespacePos);
					}
					if (namespaceEnd > -1)
					{
						int namespaceStart = namespacePos + "<RootNamespace>".Length;
						RootNamespace = xmlProjectContent.Substring(namespaceStart, namespaceEnd - namespaceStart).Trim();
					}
				}
				_g1911._g1926(xmlProjectContent);
			}
			else
			{
				int xmlNamespacePos = ElvaLin_g1145._g1152(xmlProjectContent, "RootNamespace");
				if (xmlNamespacePos > -1)
				{
					RootNamespace = GetAttributeValue(xmlProjectContent, "RootNamespace", xmlNamespacePos);
				}
			}

			// The three _g857 counters are captured here, and the differences are saved in the
			// history entry once conversion finishes.
			int startTabsDefined = _g857._g861;
			int startTabOverflows = _g857._g862;
			int startTabPrefixed = _g857._g863;

			if (codeFiles.Count > 0)
			{
				// Every XAML project file is read and passed to _g1911._g1931 before any code file
				// is converted.
				for (int i = 0; i < projectFiles.Count; i++)
				{
					string file = Path.GetFileName(projectFiles[i]);
					if (ElvaLin_g1155._g1168(file, ".XAML", true, false))
					{
						ElvaLin_g645._g652(projectFiles[i], out string userFileContent);
						_g1911._g1931(userFileContent);
					}
				}

				_g1911._g1928(codeFiles, targetFolder, out convertedCount, codeFolders, batchMode);
				// If App._g21 is set after conversion, the method returns without writing the
				// project or copying files.
				if (App._g21)
				{
					return;
				}
			}
			else if (!batchMode)
			{
				AppUI.DisplayToMessageBoxOrConsole("No " + App.ElvaLin_g45 + " code files were found in the project file (" + Path.GetFileName(projectPath) + ").");
			}

			// content already carries the edits made during collection, such as renamed parent
			// folders and Link attributes, and is updated further by reference before it is
			// written with the original encoding.
			if (projectModern)
			{
				_g1911.ElvaLin_g1925(ref content, batchMode || alwaysUpdateProject, isSdkProject);
			}
			else
			{
				_g1911._g1927(ref content);
			}

			ElvaLin_g645._g653(targetProjectPath, content, encoding);

			// _g1708._g1709 handles the project files with their parallel folders and supplies
			// resultMessage.
			_g1708._g1709(projectFiles, targetFolder, projectFolder, projectFileFolders, out resultMessage);

			if (otherFiles.Count > 0)
			{
				CopyOtherFiles(otherFiles, targetFolder, otherFileFolders);
			}

			DorbevoSettings.SaveHistoryItem(projectPath, targetProjectPath, _g857._g861 - startTabsDefined, _g857._g862 - startTabOverflows, _g857._g863 - startTabPrefixed);
		}
		finally
		{
			// Runs even after an early return or exception, and undoes the _g1499.Add made above
			// when that was called.
			_g1911._g1923();

			if (!AppUI.ElvaLin_g1470)
			{
				_g1499.Remove();
			}
		}
	}
}
