/*
 * Reads, writes, copies and deletes files and folders and works on path strings for the
 * conversion. The settings properties at the top read their values through TorbeLio, and ReadFile,
 * WriteFile and AppendToFile consult them on every call to choose encodings and BOM handling.
 * CreateFolderStructure and DeleteEmptyFolders share a createdFolders list so that cleanup removes
 * only folders the run made. Several helpers report their own checks through AppUI message boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace LorriVik
{
	internal static partial class FileUtilities
	{
		#region User Settings

		private const string DefaultFileEncodingInitializedKey = "Default File Encoding Initialized";

		public static bool DefaultFileEncodingInitialized
		{
			get
			{
				// True when either the user value or the option value parses as true; the setter
				// writes only the user value, so setting false cannot cancel an option value of
				// true.
				return Convert.ToBoolean(TorbeLio.GetUserValue(DefaultFileEncodingInitializedKey, "false")) || Convert.ToBoolean(TorbeLio.GetOptionValue(DefaultFileEncodingInitializedKey, "false"));
			}
			set
			{
				TorbeLio.SetUserValue(DefaultFileEncodingInitializedKey, value.ToString().ToLower());
			}
		}

		public const int Utf8CodePage = 65001;

		public const int Windows1252CodePage = 1252;

		private const string InputFileEncodingDefaultKey = "Input File Encoding Default";

		public static int InputFileEncodingDefault
		{
			get
			{
				// Lookup order is user value, then option value, then the UTF-8 code page, with
				// "missing" marking an absent value; int.Parse throws FormatException on
				// non-numeric text.
				string UserSetting = TorbeLio.GetUserValue(InputFileEncodingDefaultKey, "missing");
				if (UserSetting == "missing")
					UserSetting = TorbeLio.GetOptionValue(InputFileEncodingDefaultKey, "missing");
				if (UserSetting == "missing")
					UserSetting = Utf8CodePage.ToString();
				return int.Parse(UserSetting);
			}
			set
			{
				TorbeLio.SetUserValue(InputFileEncodingDefaultKey, value.ToString());
			}
		}


		private const string IncludeUtf8BomKey = "Include UTF8 BOM";

		public static bool IncludeUtf8Bom
		{
			get
			{
				// The option value acts as a master switch: if it parses false the result is
				// false, otherwise the user value decides.
				if (!Convert.ToBoolean(TorbeLio.GetOptionValue(IncludeUtf8BomKey, "true")))
					return false;
				return Convert.ToBoolean(TorbeLio.GetUserValue(IncludeUtf8BomKey, "true"));
			}
			set
			{
				TorbeLio.SetUserValue(IncludeUtf8BomKey, value.ToString().ToLower());
			}
		}

		#endregion

		public static string GetFileNameWithoutExtension(string filePath)
		{
			string FileName;

			// Only the platform separator is searched, and trimming applies only after one is
			// found; cutting at the last period turns "C:\src\a.b.cs" into "a.b" and ".gitignore"
			// into an empty string.
			int finalSlash = filePath.LastIndexOf(Path.DirectorySeparatorChar);
			if (finalSlash > -1)
				FileName = filePath.Substring(finalSlash + 1).Trim();
			else
				FileName = filePath;

			int finalPeriod = FileName.LastIndexOf('.');
			if (finalPeriod > -1)
				return FileName.Substring(0, finalPeriod);
			return FileName;
		}

		public static void ReadFile(string path, out string contents, out Encoding encoding)
		{
			// A byte order mark in the file overrides the default code page; CurrentEncoding is
			// read after ReadToEnd because detection happens only once reading starts.
			using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding(InputFileEncodingDefault), true))
			{
				contents = sr.ReadToEnd();
				encoding = sr.CurrentEncoding;
			}
		}

		public static void ReadFile(string path, out string contents)
		{
			using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding(InputFileEncodingDefault), true))
			{
				contents = sr.ReadToEnd();
			}
		}

		public static void WriteFile(string path, string contents, Encoding encoding)
		{
			// A read-only target is made writable and deleted so StreamWriter can recreate it; a
			// writable one is truncated by the non-append writer, and a new file gets its parent
			// folder created.
			if (File.Exists(path))
			{
				FileInfo file = new FileInfo(path);
				if (file.IsReadOnly)
				{
					file.IsReadOnly = false;
					File.Delete(path);
				}
			}
			else
			{
				string directory = Path.GetDirectoryName(path);
				if (!Directory.Exists(directory))
					Directory.CreateDirectory(directory);
			}

			Encoding enc;
			// UTF-8 is rebuilt so that the BOM setting, not the passed encoding's own preamble,
			// decides; any other encoding is used as given.
			if (encoding.CodePage == Utf8CodePage)
				enc = new UTF8Encoding(IncludeUtf8Bom);
			else
				enc = encoding;

			using (StreamWriter sw = new StreamWriter(path, false, enc))
			{
				if (OutputSettings.UseUnixLineEndings)
					StringFunctions.ReplaceAll(ref contents, "\r\n", "\n", true, false, true);
				sw.Write(contents);
			}
		}

		public static void AppendToFile(string path, string text, Encoding encoding)
		{
			// StreamWriter writes a preamble only at stream position zero, so in append mode a BOM
			// can appear only when the file is new or empty.
			Encoding enc;
			if (encoding.CodePage == Utf8CodePage)
				enc = new UTF8Encoding(IncludeUtf8Bom);
			else
				enc = encoding;

			using (StreamWriter sw = new StreamWriter(path, true, enc))
			{
				sw.Write(text);
			}
		}

		/// <summary>
		/// The full-path test catches one file spelled two ways, such as "C:\a\..\x.cs" and
		/// "C:\x.cs", which both normalise to "C:\x.cs".
		/// </summary>
		public static void CopyFile(string inputPath, string outputPath)
		{
			// exit if the file was not specified or doesn't exist
			if (inputPath.Length == 0 || outputPath.Length == 0 || inputPath == outputPath || !File.Exists(inputPath))
				return;

			// exit if the input and output files are the same file
			if (Path.GetFullPath(inputPath) == Path.GetFullPath(outputPath))
				return;

			// File.Copy cannot overwrite a read-only file, so such a target is unlocked and
			// deleted first; a writable one is simply overwritten.
			if (File.Exists(outputPath))
			{
				FileInfo fileInfo = new FileInfo(outputPath);
				if (fileInfo.IsReadOnly)
				{
					fileInfo.IsReadOnly = false;
					File.Delete(outputPath);
				}
			}

			File.Copy(inputPath, outputPath, true);  // always overwrite when copying
		}

		/// <summary>
		/// Unlike CopyFile, File.Copy here does not overwrite, so a same-named file already in the
		/// destination throws IOException.
		/// </summary>
		public static void CopyFolder(string sourceFolder, string destinationFolder)
		{
			// exit if the source or destination folder was not specified,
			// or the source and destination folders are the same folder
			if (sourceFolder.Length == 0 || destinationFolder.Length == 0 || sourceFolder == destinationFolder || !Directory.Exists(sourceFolder))
				return;

			// check if the destination folder exists and if not create it
			if (!Directory.Exists(destinationFolder))
				Directory.CreateDirectory(destinationFolder);

			//Copy the files
			foreach (string f in Directory.GetFiles(sourceFolder))
			{
				string newDestinationFilename = Path.Combine(destinationFolder, Path.GetFileName(f));
				File.Copy(f, newDestinationFilename);
			}

			// Copy the subdirectories
			foreach (string d in Directory.GetDirectories(sourceFolder))
			{
				string newDestinationDirectoryName = Path.Combine(destinationFolder, Path.GetFileName(d));
				CopyFolder(d, newDestinationDirectoryName);
			}
		}

		/// <summary>
		/// Appends into the caller's list: a folder's own matches come first, then each subfolder's
		/// in turn; a missing folder adds nothing.
		/// </summary>
		public static void GetFilesRecursively(string folder, string searchPattern, List<string> files)
		{
			if (!Directory.Exists(folder))
				return;

			string[] filesOfDirectory = Directory.GetFiles(folder, searchPattern);
			files.AddRange(filesOfDirectory);

			foreach (string subdirectory in Directory.GetDirectories(folder))
			{
				GetFilesRecursively(subdirectory, searchPattern, files);
			}
		}

		/// <summary>
		/// Destination subfolders come from replacing oldText with newText in each source
		/// subfolder's full path, so destinationFolder matters only at the top level: with
		/// "C:\Proj" to "C:\Out", "C:\Proj\Lib" maps to "C:\Out\Lib".
		/// </summary>
		public static void CreateFolderStructure(string sourceFolder, string destinationFolder, string oldText, string newText)
		{
			// check if the destination folder exists and if not create it
			if (!Directory.Exists(destinationFolder))
				Directory.CreateDirectory(destinationFolder);

			// Create the subdirectories
			string[] subdirectories = Directory.GetDirectories(sourceFolder);
			for (int i = 0; i < subdirectories.Length; i++)
			{
				string sourceDirectoryName = subdirectories[i];
				string newDestinationDirectoryName = sourceDirectoryName.Replace(oldText, newText);
				CreateFolderStructure(sourceDirectoryName, newDestinationDirectoryName, oldText, newText);
			}
		}

		/// <summary>
		/// Records each folder it actually creates, so the matching DeleteEmptyFolders overload can
		/// limit deletion to those folders.
		/// </summary>
		public static void CreateFolderStructure(string sourceFolder, string destinationFolder, string oldText, string newText, List<string> createdFolders)
		{
			// check if the destination folder exists and if not create it
			if (!Directory.Exists(destinationFolder))
			{
				Directory.CreateDirectory(destinationFolder);
				createdFolders.Add(destinationFolder);
			}

			// Create the subdirectories
			string[] subdirectories = Directory.GetDirectories(sourceFolder);
			for (int i = 0; i < subdirectories.Length; i++)
			{
				string sourceDirectoryName = subdirectories[i];
				string newDestinationDirectoryName = sourceDirectoryName.Replace(oldText, newText);
				CreateFolderStructure(sourceDirectoryName, newDestinationDirectoryName, oldText, newText, createdFolders);
			}
		}

		/// <summary>
		/// A tree with no files anywhere beneath it is deleted whole, ignoring errors; otherwise
		/// each subfolder is checked. With A holding a.txt and an empty B, A stays and B goes.
		/// </summary>
		public static void DeleteEmptyFolders(string folder)
		{
			if (Directory.Exists(folder))
			{
				string[] files = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories);
				if (files.Length == 0)
				{
					try
					{
						Directory.Delete(folder, true);
					}
					catch { }
				}
				else
				{
					foreach (string p in Directory.GetDirectories(folder))
					{
						DeleteEmptyFolders(p);
					}
				}
			}
		}

		/// <summary>
		/// An empty tree is deleted only if its exact path string is in createdFolders; an empty
		/// folder not in the list is kept, and its subfolders are not visited.
		/// </summary>
		public static void DeleteEmptyFolders(string folder, List<string> createdFolders)
		{
			if (Directory.Exists(folder))
			{
				string[] files = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories);
				if (files.Length == 0)
				{
					if (createdFolders.Contains(folder))
					{
						try
						{
							Directory.Delete(folder, true);
						}
						catch { }
					}
				}
				else
				{
					foreach (string p in Directory.GetDirectories(folder))
					{
						DeleteEmptyFolders(p, createdFolders);
					}
				}
			}
		}

		/// <summary>
		/// Whitespace-only results are refused with a message; an empty path asks AppUI for one,
		/// and an empty answer ends the method.
		/// </summary>
		public static void SaveResults(string filePath, string contents)
		{
			if (contents.Trim().Length == 0)
			{
				AppUI.DisplayMessageBox("There are no conversion results to save at this time");
				return;
			}
			// Use a default file extension if none was provided
			if (filePath.Length == 0)
			{
				string extension = App.TargetFileExtension;
				filePath = AppUI.SaveFileSelected("Save " + App.TargetLanguageName + " Results", App.TargetLanguageName + " Code Files (*" + extension + ")|*" + extension + "|All Files (*.*)|*.*", extension, FolderSettings.LastResultsFolder, "", AppUI.MainForm);
				if (filePath.Length == 0)
					return; // The user chose to cancel the file save.
			}

			// If the specified file already exists, back it up
			if (File.Exists(filePath))
			{
				// The existing file moves to name.bak, or to the first free name.bakN: with
				// a.cs.bak and a.cs.bak1 present, a.cs becomes a.cs.bak2.
				if (!File.Exists(filePath + ".bak"))
				{
					File.Move(filePath, filePath + ".bak");
				}
				else
				{
					// Number the backup files
					int num = 1;
					while (File.Exists(filePath + ".bak" + num))
						num++;
					File.Move(filePath, filePath + ".bak" + num);
				}
			}

			FolderSettings.LastResultsFolder = Path.GetDirectoryName(filePath);
			// Turning CRLF into LF before every LF becomes StringFunctions.NewLine keeps CRLF
			// input from ending up with doubled carriage returns; WriteFile then applies the BOM
			// setting and any Unix line endings.
			WriteFile(filePath, contents.Trim().Replace("\r\n", "\n").Replace("\n", StringFunctions.NewLine), new UTF8Encoding(IncludeUtf8Bom));

			if (AppUI.CommandLineMode)
			{
				Console.WriteLine(CommandLineMessages.ResultsSaved);
				AppUI.ExitCommandLineMode();
			}
		}

		/// <summary>
		/// Both paths must be absolute for the Uri constructor, and a trailing separator marks
		/// folders. From "C:\a\b" to "C:\a\c\d.txt", MakeRelativeUri gives "../c/d.txt", which
		/// becomes "..\c\d.txt"; paths with different schemes return toPath unchanged.
		/// </summary>
		public static string GetRelativePath(string fromPath, string toPath)
		{
			if (String.IsNullOrEmpty(fromPath) || String.IsNullOrEmpty(toPath))
			{
				return "";
			}

			Uri pathUri = new Uri(AppendDirectorySeparatorChar(fromPath));
			Uri folderUri = new Uri(AppendDirectorySeparatorChar(toPath));
			if (pathUri.Scheme != folderUri.Scheme)
				return toPath;
			Uri relativeUri = pathUri.MakeRelativeUri(folderUri);
			string relativePath = Uri.UnescapeDataString(relativeUri.ToString());
			if (string.Equals(folderUri.Scheme, Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase))
				relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
			return relativePath;
		}

		private static string AppendDirectorySeparatorChar(string value)
		{
			// && binds tighter than ||: a value that looks like a file (has an extension and is
			// not an existing folder) or already ends with a separator is left as is.
			if (Path.HasExtension(value) && !Directory.Exists(value) || value.EndsWith(Path.DirectorySeparatorChar.ToString()))
				return value;
			return value + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Each ".." pass drops the first three characters and climbs one folder, from basePath the
		/// first time and from rts after that; a null parent leaves rts unchanged. Base "C:\a\b\c"
		/// with "..\..\x\y.cs" gives "C:\a\b", then "C:\a", then "C:\a\x\y.cs".
		/// </summary>
		public static string GetAbsolutePath(string basePath, string relativePath)
		{
			string rts = "";

			while (relativePath.IndexOf("..", 0, StringComparison.Ordinal) > -1)
			{
				if (relativePath == "..")
					relativePath = ""; // we've reached the top of the relative filepath
				else
					relativePath = relativePath.Substring("..\\".Length);
				DirectoryInfo parent = null;
				if (rts.Length == 0)
					parent = Directory.GetParent(basePath);
				else
					parent = Directory.GetParent(rts);
				if (parent != null)
					rts = parent.FullName;
			}

			if (relativePath.Length == 0)
				return rts;
			return rts + Path.DirectorySeparatorChar + relativePath;
		}

		public static string GetFileName(string filePath)
		{
			int finalSlash = filePath.LastIndexOf(Path.DirectorySeparatorChar);
			if (finalSlash == -1)
				return filePath;
			return filePath.Substring(finalSlash + 1);
		}

		/// <summary>
		/// Splits at the last platform separator, as GetFileName does: "C:\a\b.cs" gives "C:\a",
		/// while "x.cs" comes back unchanged.
		/// </summary>
		public static string GetFolderPath(string filePath)
		{
			int finalSlash = filePath.LastIndexOf(Path.DirectorySeparatorChar);
			if (finalSlash == -1)
				return filePath;
			return filePath.Substring(0, finalSlash);
		}

		public static void OpenFolder(string folder)
		{
			if (Directory.Exists(folder))
			{
				Process p = new Process();
				p.StartInfo = new ProcessStartInfo(folder);  // open in file explorer
				p.Start();
			}
			else
			{
				AppUI.DisplayMessageBox("The path " + folder + " was not found.");
			}
		}

		public static void OpenContainingFolder(string filePath)
		{
			if (File.Exists(filePath))
			{
				string folder = Path.GetDirectoryName(filePath);
				if (Directory.Exists(folder))
				{
					Process p = new Process();
					p.StartInfo = new ProcessStartInfo(folder);  // open in file explorer
					p.Start();
				}
				else
				{
					AppUI.DisplayMessageBox("The path " + folder + " was not found.");
				}
			}
			else
			{
				AppUI.DisplayMessageBox("The file " + filePath + " was not found.");
			}
		}

		/// <summary>
		/// Each failed check turns off AppUI.CommandLineMode before showing its message; folder
		/// creation errors are swallowed, and the second Directory.Exists call decides the result.
		/// </summary>
		public static bool ValidateTargetFolder(string targetFolder, string sourceFolder)
		{
			if (targetFolder.Length == 0)
			{
				if (AppUI.CommandLineMode)
					AppUI.CommandLineMode = false;
				AppUI.DisplayMessageBox("A folder was not selected for the converted files.");
				return false;
			}

			// The equality test is an exact string compare; the containment test after it appends
			// a separator to sourceFolder, so a target of "C:\src2" does not count as inside
			// "C:\src", while "C:\src\out" is rejected.
			if (sourceFolder.Length > 0 && targetFolder == sourceFolder)
			{
				if (AppUI.CommandLineMode)
					AppUI.CommandLineMode = false;
				AppUI.DisplayMessageBox("The target folder cannot be the same as the " + App.SourceLanguageName + " folder.");
				return false;
			}

			// don't allow the conversion to take place inside the existing source code folder
			if (sourceFolder.Length > 0 && StringFunctions.StartsWith(targetFolder, sourceFolder + Path.DirectorySeparatorChar, true, false))
			{
				if (AppUI.CommandLineMode)
					AppUI.CommandLineMode = false;
				AppUI.DisplayMessageBox("The target folder cannot be within the " + App.SourceLanguageName + " folder.");
				return false;
			}

			if (!Directory.Exists(targetFolder))
			{
				try
				{
					Directory.CreateDirectory(targetFolder);
				}
				catch { }
				if (!Directory.Exists(targetFolder))
				{
					if (AppUI.CommandLineMode)
						AppUI.CommandLineMode = false;
					AppUI.DisplayMessageBox("The target folder specified could not be created.");
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Keeps the longest prefix of path ending in '/' that otherPath also starts with, stopping
		/// at the first mismatch: "a/bc/x" and "a/bd/x" give "a/", and a path without '/' gives an
		/// empty string.
		/// </summary>
		public static string GetCommonPrefix(string path, string otherPath)
		{
			string rts = "";
			int i = -1;
			while ((i = path.IndexOf('/', i + 1)) > -1)
			{
				if (StringFunctions.StartsWith(otherPath, path.Substring(0, i + 1), false, false))
					rts = path.Substring(0, i + 1);
				else
					return rts;
			}
			return rts;
		}

		/// <summary>
		/// Paths that are equal ignoring case, or a path with neither '\' nor '/', give two empty
		/// strings; the separator is taken from path alone, with '\' preferred.
		/// </summary>
		public static void GetDivergentPaths(string path, string otherPath, out string pathRemainder, out string otherRemainder)
		{
			pathRemainder = "";
			otherRemainder = "";

			// exit if the two paths are equivalent
			if (path.ToUpper() == otherPath.ToUpper())
				return;

			char separator = '\0';
			if (path.IndexOf('\\') > -1)
				separator = '\\';
			else if (path.IndexOf('/') > -1)
				separator = '/';

			if (separator != '\0')
			{
				string[] pathFolders = StringFunctions.Split(path, separator);
				string[] otherFolders = StringFunctions.Split(otherPath, separator);

				// Each remainder starts with the platform separator and gets each leftover piece
				// followed by one; pieces compare case-sensitively, unlike the earlier equality
				// test.
				pathRemainder = Path.DirectorySeparatorChar.ToString();
				otherRemainder = Path.DirectorySeparatorChar.ToString();

				for (int i = 0; i < pathFolders.Length; i++)
				{
					// All of otherPath matched: on Windows, pieces a, b, c against a, b give "\c\"
					// and "\".
					if (i == otherFolders.Length)
					{
						// branched farther down path
						for (int j = i; j < pathFolders.Length; j++)
						{
							pathRemainder += pathFolders[j] + Path.DirectorySeparatorChar;
						}
						return;
					}

					// Pieces a, b, c against a, d give "\b\c\" and "\d\".
					if (pathFolders[i] != otherFolders[i])
					{
						// branched on path
						for (int j = i; j < pathFolders.Length; j++)
						{
							pathRemainder += pathFolders[j] + Path.DirectorySeparatorChar;
						}
						for (int j = i; j < otherFolders.Length; j++)
						{
							otherRemainder += otherFolders[j] + Path.DirectorySeparatorChar;
						}
						return;
					}

					// Pieces a, b against a, b, c give "\" and "\c\"; identical piece lists leave
					// both as a lone separator.
					if (i == pathFolders.Length - 1 && i < otherFolders.Length - 1)
					{
						// farther down file path
						for (int j = i + 1; j < otherFolders.Length; j++)
						{
							otherRemainder += otherFolders[j] + Path.DirectorySeparatorChar;
						}
						return;
					}
				}
			}
		}
	}
}
