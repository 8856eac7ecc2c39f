/*
 * Converts a set of C# source files, plus their project, solution and XAML files, for a Visual
 * Basic project. ConvertFiles packs its inputs into ConversionArguments and runs OnWorkerDoWork,
 * either directly in console mode or on a BackgroundWorker while it pumps UI events. The worker
 * reads every file, preprocesses it, runs four symbol-collection passes over all files, then
 * converts and finishes each file, and writes output only after every pass is done. ConvertProject
 * and ConvertLegacyProject rewrite project text line by line and share ParseDefineConstants.
 * CollectImports must run before ConvertProject for its import flags to be written, and Reset
 * clears those flags; RegisterXamlClass fills a list that TryGetXamlClass searches.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using ConversionEngine;
using System.Collections.Generic;
internal static partial class ProjectConversion
{
	 /// <summary>
	 /// Holds what RegisterXamlClass read from one XAML file: the class name, its access modifier
	 /// text and a mapped base type name, so TryGetXamlClass can return them later.
	 /// </summary>
	 private class XamlClassInfo
	{
		 public string ClassName, Modifier, BaseType;
		 public XamlClassInfo(string className, string modifier, string baseType)
		{
			ClassName = className;
			Modifier = modifier;
			BaseType = baseType;
		}
	}

	 /// <summary>
	 /// Carries the inputs of one ConvertFiles call into the worker, and carries the issue total
	 /// back out. FilePaths and RelativeFolders are read by the same index, so each folder entry
	 /// belongs to the file at that position.
	 /// </summary>
	 private class ConversionArguments
	{
		 public bool SkipCustomReplacements;
		 public List<string> FilePaths;
		 public string TargetFolder;
		 public List<string> RelativeFolders;
		 /// <summary>
		 /// Sums the issue counts that Preprocessor.Process reports in the first pass; ConvertFiles
		 /// copies it to its issueCount output once the worker has finished.
		 /// </summary>
		 public int IssueCount;
		 public ConversionArguments(bool skipCustomReplacements, List<string> filePaths, string targetFolder, List<string> relativeFolders)
		{
			SkipCustomReplacements = skipCustomReplacements;
			FilePaths = filePaths;
			TargetFolder = targetFolder;
			RelativeFolders = relativeFolders;
		}
	}

	 /// <summary>
	 /// Holds the output file name of the file being collected or converted in passes two to six,
	 /// and is set back to "" after each file, so CurrentFileName is empty outside those calls.
	 /// </summary>
	 static private string currentFileName = "";
	 /// <summary>
	 /// Holds upper-cased source paths so IsConvertedFile can match paths without regard to case.
	 /// It only grows until ClearConvertedFiles is called.
	 /// </summary>
	 static public List<string> ConvertedFiles = new List<string>();
	 /// <summary>
	 /// Maps each namespace that ConvertProject can write as a project-level Import to whether it
	 /// should be written. The static constructor adds every key; CollectImports sets flags and
	 /// Reset clears them.
	 /// </summary>
	 static private Dictionary<string, bool> projectImports = new Dictionary<string, bool>();
	 static private BackgroundWorker worker = new BackgroundWorker();
	 /// <summary>
	 /// Holds the exception the worker ended with, so ConvertFiles can rethrow it on the calling
	 /// thread after the worker stops being busy.
	 /// </summary>
	 static private Exception workerError;
	 static private List<ProjectConversion.XamlClassInfo> xamlClasses = new List<ProjectConversion.XamlClassInfo>();
	 static private void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e) {
		// A progress value of -1 is used as a signal that UserState holds a pass heading; any
		// other value is the zero-based position of the file being processed, out of the count
		// given to BeginProgress.
		if (e.ProgressPercentage == -1) {
			AppUI.MainForm.SetProgressHeading((string)e.UserState);
		}
		else {
			AppUI.MainForm.SetProgressItem((string)e.UserState, e.ProgressPercentage);
		}
	}

	 static private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
		workerError = e.Error;
	}

	 /// <summary>
	 /// Runs every conversion pass over all files. The passes run in this order because passes two
	 /// to five collect symbols from every file before pass six converts any file, so each
	 /// conversion can use symbols from all the others. A cancel request returns between files, and
	 /// since nothing is written until after the last pass, a cancelled run writes no output.
	 /// </summary>
	 static private void OnWorkerDoWork(object sender, DoWorkEventArgs e) {
		ProjectConversion.ConversionArguments arguments = e.Argument as ProjectConversion.ConversionArguments;
		App.Stage = App.StagePreparation;
		Dictionary<string, ConversionFile> files = new Dictionary<string, ConversionFile>();
		int index;
		string code;
		Encoding encoding;
		string outputPath;
		// Reads each source file with its encoding and keys it by its computed output path. Two
		// inputs that map to the same output path leave only the later one in the dictionary,
		// though both source paths are added to ConvertedFiles.
		for (index = 0; index < arguments.FilePaths.Count; index++) {
			FileStore.Read(arguments.FilePaths[index], out code, out encoding);
			outputPath = ConversionContext.GetOutputPath(System.IO.Path.GetFileName(arguments.FilePaths[index]), arguments.TargetFolder, arguments.RelativeFolders[index], true);
			files[outputPath] = new ConversionFile(code, encoding, arguments.FilePaths[index], outputPath);
			ConvertedFiles.Add(arguments.FilePaths[index].ToUpper());
		}
		if (AppUI.IsConsoleMode) {
			Console.WriteLine("First pass...");
		}
		else {
			worker.ReportProgress(-1, "First pass:");
		}
		// Position starts at -1 and is raised before each report, so the first file reports 0;
		// each pass below resets it the same way.
		int position = -1;
		int count;
		foreach (string key in files.Keys) {
			position++;
			if (!AppUI.IsConsoleMode) {
				worker.ReportProgress(position, files[key].SourcePath);
			}
			// First pass: each file's code is replaced by the preprocessed text, and the issues it
			// reports are added to the running total.
			files[key].Code = Preprocessor.Process(files[key].Code, out count, false, false, files[key].FileSettings);
			arguments.IssueCount += count;
			if (App.CancelRequested) {
				return;
			}
		}
		App.Stage = App.StageConversion;
		if (AppUI.IsConsoleMode) {
			Console.WriteLine("Second pass...");
		}
		else {
			worker.ReportProgress(-1, "Second pass:");
		}
		position = -1;
		List<string> typeLines;
		foreach (string key in files.Keys) {
			position++;
			if (!AppUI.IsConsoleMode) {
				worker.ReportProgress(position, files[key].SourcePath);
			}
			currentFileName = System.IO.Path.GetFileName(files[key].OutputPath);
			typeLines = new List<string>();
			// Each collection pass splits the current code into a fresh list of lines, so
			// SymbolCollector works on its own copy and the stored code is left unchanged.
			typeLines.AddRange(TextUtil.SplitLines(files[key].Code));
			// Second pass collects types, indexers and assembly base class members; the third,
			// fourth and fifth passes collect base classes, members and user base class members in
			// that order.
			SymbolCollector.Collect(typeLines, SymbolScope.TypesIndexersAndAssemblyBaseClassMembers, false, currentFileName);
			currentFileName = "";
			if (App.CancelRequested) {
				return;
			}
		}
		if (AppUI.IsConsoleMode) {
			Console.WriteLine("Third pass...");
		}
		else {
			worker.ReportProgress(-1, "Third pass:");
		}
		position = -1;
		List<string> baseClassLines;
		foreach (string key in files.Keys) {
			position++;
			if (!AppUI.IsConsoleMode) {
				worker.ReportProgress(position, files[key].SourcePath);
			}
			currentFileName = System.IO.Path.GetFileName(files[key].OutputPath);
			baseClassLines = new List<string>();
			baseClassLines.AddRange(TextUtil.SplitLines(files[key].Code));
			SymbolCollector.Collect(baseClassLines, SymbolScope.BaseClasses, false, currentFileName);
			currentFileName = "";
			if (App.CancelRequested) {
				return;
			}
		}
		if (AppUI.IsConsoleMode) {
			Console.WriteLine("Fourth pass...");
		}
		else {
			worker.ReportProgress(-1, "Fourth pass:");
		}
		position = -1;
		List<string> memberLines;
		foreach (string key in files.Keys) {
			position++;
			if (!AppUI.IsConsoleMode) {
				worker.ReportProgress(position, files[key].SourcePath);
			}
			currentFileName = System.IO.Path.GetFileName(files[key].OutputPath);
			memberLines = new List<string>();
			memberLines.AddRange(TextUtil.SplitLines(files[key].Code));
			SymbolCollector.Collect(memberLines, SymbolScope.Members, false, currentFileName);
			currentFileName = "";
			if (App.CancelRequested) {
				return;
			}
		}
		if (AppUI.IsConsoleMode) {
			Console.WriteLine("Fifth pass...");
		}
		else {
			worker.ReportProgress(-1, "Fifth pass:");
		}
		position = -1;
		List<string> userBaseClassLines;
		foreach (string key in files.Keys) {
			position++;
			if (!AppUI.IsConsoleMode) {
				worker.ReportProgress(position, files[key].SourcePath);
			}
			currentFileName = System.IO.Path.GetFileName(files[key].OutputPath);
			userBaseClassLines = new List<string>();
			userBaseClassLines.AddRange(TextUtil.SplitLines(files[key].Code));
			SymbolCollector.Collect(userBaseClassLines, SymbolScope.UserBaseClassMembers, false, currentFileName);
			currentFileName = "";
			if (App.CancelRequested) {
				return;
			}
		}
		if (AppUI.IsConsoleMode) {
			Console.WriteLine("Sixth pass...");
		}
		else {
			worker.ReportProgress(-1, "Sixth pass:");
		}
		position = -1;
		foreach (string key in files.Keys) {
			position++;
			if (!AppUI.IsConsoleMode) {
				worker.ReportProgress(position, files[key].SourcePath);
			}
			currentFileName = System.IO.Path.GetFileName(files[key].OutputPath);
			// Sixth pass: converts each file's code, with currentFileName set so code that reads
			// CurrentFileName during the call sees this file.
			files[key].Code = CodeConverter.Convert(files[key].Code, false, false, null, false, currentFileName);
			currentFileName = "";
			if (App.CancelRequested) {
				return;
			}
		}
		if (AppUI.IsConsoleMode) {
			Console.WriteLine("Seventh pass...");
		}
		else {
			worker.ReportProgress(-1, "Seventh pass:");
		}
		position = -1;
		foreach (string key in files.Keys) {
			position++;
			if (!AppUI.IsConsoleMode) {
				worker.ReportProgress(position, files[key].SourcePath);
			}
			// Seventh pass finishes each file and then applies custom replacements, but only when
			// the caller did not ask to skip them and at least one replacement is defined.
			files[key].Code = CodeConverter.Finish(files[key].Code, files[key].FileSettings, false);
			if (!arguments.SkipCustomReplacements && ReplacementSettings.Replacements.Length > 0) {
				files[key].Code = CustomReplacer.Apply(files[key].Code);
			}
			if (App.CancelRequested) {
				return;
			}
		}
		// Output is written only here, after every pass has finished for all files.
		foreach (string key in files.Keys) {
			string path = files[key].OutputPath;
			string convertedCode = files[key].Code;
			// Leading line breaks are trimmed so a converted file does not start with blank lines.
			FileStore.Write(path, convertedCode.TrimStart('\n', '\r'), files[key].Encoding);
		}
	}

	 /// <summary>
	 /// Wires the worker's events once for the type and seeds every import name with false, so
	 /// later calls can set flags through the indexer on keys that already exist.
	 /// </summary>
	 static ProjectConversion() {
		worker.WorkerReportsProgress = true;
		worker.WorkerSupportsCancellation = true;
		worker.DoWork += OnWorkerDoWork;
		worker.ProgressChanged += OnWorkerProgressChanged;
		worker.RunWorkerCompleted += OnWorkerCompleted;
		projectImports.Add("Microsoft.VisualBasic", false);
		projectImports.Add("System.Collections.Generic", false);
		projectImports.Add("System.Collections", false);
		projectImports.Add("System.Diagnostics", false);
		projectImports.Add("System.Linq", false);
		projectImports.Add("System.Xml.Linq", false);
		projectImports.Add("System.Data", false);
		projectImports.Add("System.Drawing", false);
		projectImports.Add("System.Windows.Forms", false);
		projectImports.Add("System.Windows.Controls", false);
		projectImports.Add("System.Windows.Data", false);
		projectImports.Add("System.Windows.Shapes", false);
		projectImports.Add("System.Windows.Documents", false);
		projectImports.Add("System.Windows.Input", false);
		projectImports.Add("System.Windows.Media.Imaging", false);
		projectImports.Add("System.Windows.Media", false);
		projectImports.Add("System.Windows.Navigation", false);
		projectImports.Add("System.Windows", false);
		projectImports.Add("System.Web", false);
		projectImports.Add("System", false);
	}

 /// <summary>
 /// Exposes the same dictionary instance, so a caller can read or change the flags that
 /// ConvertProject writes out.
 /// </summary>
 static public Dictionary<string, bool> ProjectImports {
		get {
			return projectImports;
		}
	}
	 /// <summary>
	 /// Upper-cases the path to match how OnWorkerDoWork stores converted paths; for example
	 /// "c:\src\Form1.cs" matches a stored "C:\SRC\FORM1.CS".
	 /// </summary>
	 static public bool IsConvertedFile(string filePath) {
		return ConvertedFiles.Contains(filePath.ToUpper());
	}

	 static public void ClearConvertedFiles() {
		ConvertedFiles.Clear();
	}

	 /// <summary>
	 /// Clears every import flag only when project imports are being generated, then resets the
	 /// shared conversion context and type registry. The keys are copied to an array first so the
	 /// loop does not enumerate the dictionary while it writes to it.
	 /// </summary>
	 static public void Reset() {
		if (ConversionOptions.GenerateProjectImports) {
			string[] importNames = new string[projectImports.Keys.Count];
			projectImports.Keys.CopyTo(importNames, 0);
			foreach (string importName in importNames) {
				projectImports[importName] = false;
			}
		}
		ConversionContext.Reset();
		TypeRegistry.Clear();
	}

 static public string CurrentFileName {
		get {
			return currentFileName;
		}
	}
	 /// <summary>
	 /// Rewrites a C# project file's text as a Visual Basic project, one line at a time, and
	 /// returns the result through projectText. Flags such as inEmbeddedResource, inNone and
	 /// isPocketPC carry element context from line to line, and the add...Namespace flags ask for
	 /// an extra line to be written right after the current one. If any step throws, the original
	 /// line is written unchanged and processing goes on with the next line.
	 /// </summary>
	 static public void ConvertProject(ref string projectText, bool convertProjectReferences, bool reserved) {
		bool isPocketPC = false;
		bool importsWritten = false;
		bool inEmbeddedResource = false;
		bool inNone = false;
		bool addResourcesNamespace = false;
		bool addSettingsNamespace = false;
		bool optionsWritten = false;
		string previousIndent = "";
		bool addPropertiesNamespace = false;
		// Taken from the whole text up front, so the first </PropertyGroup> line knows whether an
		// empty <RootNamespace /> element must be added there.
		bool hasRootNamespace = TextSearch.IndexOfIgnoreCase(projectText, "<RootNamespace") > -1;
		StringBuilder result = new StringBuilder();
		string text = projectText;
		string[] lines;
		int lineIndex;
		string line, originalLine, compactLine, indent;
		int defineStart, valueStart, valueEnd, valueLength;
		string constants;
		bool hasOtherConstants, defineDebug, defineTrace;
		string convertedConstants, debugValue, traceValue;
		int rootStart, rootEnd, rootValueStart;
		string rootNamespace;
		int docEnd, docStart;
		string docPath;
		int closeParen;
		string docFileName;
		int separator, startupStart, startupEnd, startupValueStart;
		string startupValue;
		int extensionIndex;
		string customToolNamespace;
		// Lines are split on '\n' and right-trimmed, which also removes a trailing '\r', and are
		// joined again with TextUtil.NewLine.
		lines = text.Split('\n');
		for (lineIndex = 0; lineIndex < lines.Length; lineIndex++) {
			line = lines[lineIndex].TrimEnd();
			originalLine = line;
			compactLine = TextSearch.RemoveWhitespace(line);
			try {
				// When a DefineConstants, RootNamespace or StartupObject element does not close on
				// its own line, the next line is appended to it further down. A following line
				// that starts with the closing tag is dropped here so it is not written a second
				// time.
				if (TextUtil.StartsWith(line.TrimStart(), "</DEFINECONSTANTS>", false, false)) {
					continue;
				}
				else if (TextUtil.StartsWith(line.TrimStart(), "</RootNamespace>", false, false)) {
					continue;
				}
				else if (TextUtil.StartsWith(line.TrimStart(), "</StartupObject>", false, false)) {
					continue;
				}
				// Changes the resource generator's name to the Visual Basic one before the
				// LastGenOutput checks below run on the same line.
				TextUtil.ReplaceWord(ref line, "ResXFileCodeGenerator", "VbMyResourcesResXFileCodeGenerator", false, false, false);
				if (line.Contains("<EmbeddedResource")) {
					inEmbeddedResource = true;
				}
				if (line.Contains("</EmbeddedResource>")) {
					inEmbeddedResource = false;
				}
				// These names are compared before the ".cs" to ".vb" rewrite further down, so they
				// still hold the C# file names. Resources.Designer.cs or Resources1.Designer.cs
				// asks for a My.Resources namespace; any other generated output asks for a
				// RootNamespace.Properties namespace, but only when a root namespace is known.
				if (inEmbeddedResource && TextUtil.StartsWith(line.TrimStart(), "<LastGenOutput>", false, false)) {
					if (String.Equals((TextSearch.RemoveWhitespace(line)).Trim(), "<LastGenOutput>Resources.Designer.cs</LastGenOutput>", StringComparison.OrdinalIgnoreCase) || String.Equals((TextSearch.RemoveWhitespace(line)).Trim(), "<LastGenOutput>Resources1.Designer.cs</LastGenOutput>", StringComparison.OrdinalIgnoreCase)) {
						addResourcesNamespace = true;
					}
					else if (ConversionContext.RootNamespace.Length > 0 && TextUtil.EndsWith(line, "</LastGenOutput>", false, false)) {
						addPropertiesNamespace = true;
					}
				}
				if (line.Contains("<None Include")) {
					inNone = true;
				}
				if (line.Contains("</None>")) {
					inNone = false;
				}
				// A None item whose generated output is Settings.Designer.cs asks for a My
				// namespace line after this one.
				if (inNone && TextUtil.StartsWith(line.TrimStart(), "<LastGenOutput>", false, false) && String.Equals((TextSearch.RemoveWhitespace(line)).Trim(), "<LastGenOutput>Settings.Designer.cs</LastGenOutput>", StringComparison.OrdinalIgnoreCase)) {
					addSettingsNamespace = true;
				}
				// Once a PocketPC platform family has been seen, each later line whose
				// whitespace-free form is exactly a reference to mscorlib is dropped.
				if (TextUtil.StartsWith(line.TrimStart(), "<PlatformFamilyName>", false, false)) {
					if (line.IndexOf("PocketPC", 0, StringComparison.OrdinalIgnoreCase) > -1) {
						isPocketPC = true;
					}
				}
				else if (isPocketPC && compactLine == "<ReferenceInclude=\"mscorlib\"/>") {
					continue;
				}
				// Just before the first ItemGroup, a new ItemGroup is written with one Import for
				// each namespace whose flag is true, then the original line. This happens only
				// once, and the flags come from earlier CollectImports calls.
				if (ConversionOptions.GenerateProjectImports && !importsWritten && compactLine.Contains("<ItemGroup>")) {
					importsWritten = true;
					indent = TextUtil.GetIndentation(line);
					result.Append(TextUtil.NewLine + indent + "<ItemGroup>");
					foreach (string importName in projectImports.Keys) {
						if (projectImports[importName]) {
							result.Append(TextUtil.NewLine + indent + "  <Import Include=\"" + importName + "\" />");
						}
					}
					result.Append(TextUtil.NewLine + indent + "</ItemGroup>");
					result.Append(TextUtil.NewLine + line);
					continue;
				}
				else if (TextUtil.StartsWith(line.TrimStart(), "<WarningLevel>", false, false) || TextUtil.StartsWith(line.TrimStart(), "</WarningLevel>", false, false)) {
					continue;
				}
				else if (TextUtil.StartsWith(line.TrimStart(), "<AppDesignerFolder>", false, false) || TextUtil.StartsWith(line.TrimStart(), "</AppDesignerFolder>", false, false)) {
					continue;
				}
				// valueEnd is the index of the last character of the value, one before the closing
				// tag. For example, "DEBUG;TRACE;MYFLAG" writes DefineDebug true and DefineTrace
				// true above the line and changes the value to "MYFLAG=True". With only DEBUG and
				// TRACE, the constants line itself is dropped.
				if (line.IndexOf("<DefineConstants>", 0, StringComparison.OrdinalIgnoreCase) > -1) {
					defineStart = line.IndexOf("<DefineConstants>", 0, StringComparison.OrdinalIgnoreCase);
					valueStart = defineStart + "<DefineConstants>".Length;
					valueEnd = line.IndexOf("</DefineConstants>", 0, StringComparison.OrdinalIgnoreCase) - 1;
					if (valueEnd < 0) {
						// The closing tag is on the next line, so that line is trimmed and
						// appended and the search is done again on the joined text.
						line = line + lines[lineIndex + 1].Trim();
						valueEnd = line.IndexOf("</DefineConstants>", 0, StringComparison.OrdinalIgnoreCase) - 1;
					}
					if (valueEnd > -1) {
						valueLength = 1 + valueEnd - valueStart;
						constants = line.Substring(valueStart, valueLength).Trim();
						hasOtherConstants = false;
						defineDebug = false;
						defineTrace = false;
						convertedConstants = ParseDefineConstants(constants, out hasOtherConstants, out defineDebug, out defineTrace);
						if (defineDebug) {
							debugValue = "true";
						}
						else {
							debugValue = "false";
						}
						if (defineTrace) {
							traceValue = "true";
						}
						else {
							traceValue = "false";
						}
						result.Append(TextUtil.NewLine + TextUtil.GetIndentation(line) + "<DefineDebug>" + debugValue + "</DefineDebug>");
						result.Append(TextUtil.NewLine + TextUtil.GetIndentation(line) + "<DefineTrace>" + traceValue + "</DefineTrace>");
						if (hasOtherConstants) {
							TextUtil.ReplaceAt(ref line, valueStart, valueLength, convertedConstants);
						}
						else {
							continue;
						}
					}
				}
				// Empties the root namespace value while keeping the element, so
				// "<RootNamespace>MyApp</RootNamespace>" becomes
				// "<RootNamespace></RootNamespace>". Like DefineConstants, the value may be joined
				// from the next line first.
				if (hasRootNamespace) {
					rootStart = line.IndexOf("<RootNamespace>", 0, StringComparison.OrdinalIgnoreCase);
					if (rootStart > -1) {
						rootEnd = line.IndexOf("</RootNamespace>", rootStart, StringComparison.OrdinalIgnoreCase);
						if (rootEnd < 0) {
							line = line + lines[lineIndex + 1].Trim();
							rootEnd = line.IndexOf("</RootNamespace>", rootStart, StringComparison.OrdinalIgnoreCase);
						}
						if (rootEnd > -1) {
							rootValueStart = rootStart + "<RootNamespace>".Length;
							rootNamespace = line.Substring(rootValueStart, rootEnd - rootValueStart).Trim();
							if (rootNamespace.Length > 0) {
								TextUtil.ReplaceAt(ref line, rootValueStart, rootNamespace.Length, "");
							}
						}
					}
				}
				if (TextUtil.StartsWith(line.TrimStart(), "<ProjectTypeGuids>", true, false)) {
					ProjectTypeGuids.Convert(ref line);
				}
				// Shortens a documentation path that starts with $(SolutionDir) to its bare file
				// name. The path from '$' to the closing tag is cut after the last backslash, or
				// else the last slash, or else the ')'. For example, "$(SolutionDir)docs\App.xml"
				// becomes "App.xml".
				if (TextUtil.StartsWith(compactLine, "<DocumentationFile>$(SolutionDir)", false, false)) {
					docEnd = line.IndexOf("</DocumentationFile>", 0, StringComparison.OrdinalIgnoreCase);
					if (docEnd > -1) {
						docStart = TextSearch.IndexOfIgnoreCase(line, "$");
						docPath = line.Substring(docStart, docEnd - docStart);
						closeParen = docPath.IndexOf(')');
						if (closeParen > -1) {
							separator = docPath.LastIndexOf('\\');
							if (separator == -1) {
								separator = docPath.LastIndexOf('/');
							}
							if (separator == -1) {
								docFileName = docPath.Substring(closeParen + 1).Trim();
							}
							else {
								docFileName = docPath.Substring(separator + 1).Trim();
							}
							TextUtil.ReplaceAt(ref line, docStart, docEnd - docStart, docFileName);
						}
					}
				}
				// An empty StartupObject gets "Sub Main" inserted, and the value "Not set", in any
				// case, is replaced by "Sub Main"; any other value is kept.
				startupStart = line.IndexOf("<StartupObject>", 0, StringComparison.OrdinalIgnoreCase);
				if (startupStart > -1) {
					startupEnd = line.IndexOf("</StartupObject>", startupStart, StringComparison.OrdinalIgnoreCase);
					if (startupEnd < 0) {
						line = line + lines[lineIndex + 1].Trim();
						startupEnd = line.IndexOf("</StartupObject>", startupStart, StringComparison.OrdinalIgnoreCase);
					}
					if (startupEnd > -1) {
						startupValueStart = startupStart + "<StartupObject>".Length;
						startupValue = line.Substring(startupValueStart, startupEnd - startupValueStart).Trim();
						if (startupValue.Length == 0) {
							line = line.Insert(startupValueStart, "Sub Main");
						}
						else if (startupValue.ToLower() == "not set") {
							TextUtil.ReplaceAt(ref line, startupValueStart, startupValue.Length, "Sub Main");
						}
					}
				}
				// Swaps C# names for Visual Basic ones. The two Compatibility and PowerPacks lines
				// then undo that swap for those names: for example,
				// "Microsoft.CSharp.Compatibility" first becomes
				// "Microsoft.VisualBasic.Compatibility" and is then set back.
				line = line.Replace(".CSharp.", ".VisualBasic.");
				line = line.Replace(".CSHARP.", ".VisualBasic.");
				line = line.Replace("CSharp.Targets", "VisualBasic.Targets");
				line = line.Replace("CSHARP.Targets", "VisualBasic.Targets");
				line = line.Replace("Microsoft.VisualBasic.Compatibility", "Microsoft.CSharp.Compatibility");
				line = line.Replace("Microsoft.VisualBasic.PowerPacks", "Microsoft.CSharp.PowerPacks");
				// Moves paths under the C# Properties folder to the My Project folder. The spaced
				// " Include = " forms are also collapsed to " Include=".
				line = line.Replace(" Include=\"Properties\\", " Include=\"My Project\\");
				line = line.Replace(" Include=\"Properties/", " Include=\"My Project/");
				line = line.Replace(" Include = \"Properties\\", " Include=\"My Project\\");
				line = line.Replace(" Include = \"Properties/", " Include=\"My Project/");
				line = line.Replace("Properties\\AppManifest.xml", "My Project\\AppManifest.xml");
				line = line.Replace("Properties/AppManifest.xml", "My Project/AppManifest.xml");
				line = line.Replace("Properties\\app.manifest", "My Project\\app.manifest");
				line = line.Replace("Properties/app.manifest", "My Project/app.manifest");
				line = line.Replace(">Properties\\", ">My Project\\");
				line = line.Replace(">Properties/", ">My Project/");
				// The App.xaml renames run only when the project holds XAML, matching the App.xaml
				// to Application.xaml rename done in ConvertXaml.
				if (ConversionContext.HasXaml) {
					line = line.Replace("\"App.xaml", "\"Application.xaml");
					line = line.Replace("\"App.xaml.cs", "\"Application.xaml.vb");
					line = line.Replace("\"App.xaml.CS", "\"Application.xaml.vb");
					line = line.Replace(">App.xaml", ">Application.xaml");
					line = line.Replace("> App.xaml", ">Application.xaml");
				}
				// Each ".cs" found without regard to case becomes ".vb" when it ends the line or
				// is followed by a character that cannot continue a name. With
				// convertProjectReferences set, ".csproj" is also changed. So Include="Form1.cs"
				// becomes Include="Form1.vb", while "Form1.csproj" is kept when references are not
				// converted. The replacement has the same length, so the next search start stays
				// valid.
				extensionIndex = -1;
				while ((extensionIndex = line.IndexOf(".cs", extensionIndex + 1, StringComparison.OrdinalIgnoreCase)) > -1) {
					if (line.Length <= extensionIndex + 3 || (convertProjectReferences && TextSearch.StartsWithIgnoreCase(line.Substring(extensionIndex).ToUpper(), ".CSPROJ")) || (line[extensionIndex + 3] != '-' && line[extensionIndex + 3] != '.' && !CharClass.IsIdentifierChar(line[extensionIndex + 3]) && !Char.IsDigit(line[extensionIndex + 3]))) {
						TextUtil.ReplaceAt(ref line, extensionIndex, 3, ".vb");
					}
				}
				// Just before the first line holding </PropertyGroup>, the Visual Basic option
				// elements are written using the indentation of the line before it, and an empty
				// RootNamespace element is added if the project had none.
				if (!optionsWritten && line.IndexOf("</PropertyGroup>", 0, StringComparison.OrdinalIgnoreCase) > -1) {
					optionsWritten = true;
					result.Append(TextUtil.NewLine + previousIndent + "<OptionExplicit>On</OptionExplicit>" + TextUtil.NewLine + previousIndent + "<OptionCompare>Binary</OptionCompare>" + TextUtil.NewLine + previousIndent + "<OptionStrict>Off</OptionStrict>" + TextUtil.NewLine + previousIndent + "<OptionInfer>On</OptionInfer>");
					if (!hasRootNamespace) {
						result.Append(TextUtil.NewLine + previousIndent + "<RootNamespace />");
					}
				}
				// The first line is written with no leading line break, and every later line gets
				// one before it.
				if (lineIndex == 0) {
					result.Append(line);
				}
				else {
					result.Append(TextUtil.NewLine + line);
				}
				// Only one of the pending namespace lines is written after a given line, and each
				// flag is cleared once it has been handled.
				if (addResourcesNamespace) {
					result.Append(TextUtil.NewLine + TextUtil.GetIndentation(line) + "<CustomToolNamespace>My.Resources</CustomToolNamespace>");
					addResourcesNamespace = false;
				}
				else if (addPropertiesNamespace) {
					if (ConversionContext.RootNamespace.Length > 0) {
						customToolNamespace = "<CustomToolNamespace>" + ConversionContext.RootNamespace + ".Properties</CustomToolNamespace>";
						result.Append(TextUtil.NewLine + TextUtil.GetIndentation(line) + customToolNamespace);
					}
					addPropertiesNamespace = false;
				}
				else if (addSettingsNamespace) {
					result.Append(TextUtil.NewLine + TextUtil.GetIndentation(line) + "<CustomToolNamespace>My</CustomToolNamespace>");
					addSettingsNamespace = false;
				}
				// Kept as the indentation for the options block, which is written before the next
				// </PropertyGroup> line.
				previousIndent = TextUtil.GetIndentation(line);
			}
			catch {
				result.Append(TextUtil.NewLine + originalLine);
			}
		}
		projectText = result.ToString();
	}

	 /// <summary>
	 /// Removes one pair of surrounding quotes, splits the rest on ';' outside quotes and sorts
	 /// each non-empty part. DEBUG and TRACE, matched without regard to case, only set their flags;
	 /// every other name is written as "name=True", with ", " between names. For example,
	 /// "A;debug;B" gives "A=True, B=True" with defineDebug true and hasOtherConstants true. An
	 /// empty input gives "" with all flags false.
	 /// </summary>
	 static private string ParseDefineConstants(string constants, out bool hasOtherConstants, out bool defineDebug, out bool defineTrace) {
		hasOtherConstants = false;
		defineDebug = false;
		defineTrace = false;
		if (TextSearch.StartsWithIgnoreCase(constants, "\"")) {
			constants = constants.Substring(1);
			if (TextSearch.EndsWithIgnoreCase(constants, "\"")) {
				constants = constants.Substring(0, constants.Length - 1);
			}
		}
		string converted = "";
		string[] parts = TextUtil.SplitUnquoted(constants, ';');
		for (int index = 0; index < parts.Length; index++) {
			if (parts[index].Trim().Length != 0) {
				if (parts[index].Trim().ToUpper() == ("debug").ToUpper()) {
					defineDebug = true;
				}
				else if (parts[index].Trim().ToUpper() == ("trace").ToUpper()) {
					defineTrace = true;
				}
				else {
					if (hasOtherConstants) {
						converted = converted + ", ";
					}
					else {
						hasOtherConstants = true;
					}
					converted = converted + (parts[index].Trim() + "=True");
				}
			}
		}
		return converted;
	}

	 /// <summary>
	 /// Sets the import flags that ConvertProject later writes. Five core namespaces are always
	 /// set, and System.Linq is set when the code uses LINQ. The rest depend on references in the
	 /// project text; the scan stops at the first &lt;/ItemGroup&gt; after a reference line has
	 /// been seen.
	 /// </summary>
	 static public void CollectImports(string projectText) {
		if (!ConversionOptions.GenerateProjectImports) {
			return;
		}
		projectImports["Microsoft.VisualBasic"] = true;
		projectImports["System"] = true;
		projectImports["System.Collections"] = true;
		projectImports["System.Collections.Generic"] = true;
		projectImports["System.Diagnostics"] = true;
		if (ConversionContext.UsesLinq) {
			projectImports["System.Linq"] = true;
		}
		bool inReferences = false;
		string[] lines = projectText.Split('\n');
		foreach (string rawLine in lines) {
			string line = rawLine.TrimEnd();
			// Whitespace is removed first, so "<Reference Include=" is matched as
			// "<ReferenceInclude=". Only a bare assembly name followed by its closing quote
			// matches: "System.Data, Version=..." does not set the System.Data flag.
			string compactLine = TextSearch.RemoveWhitespace(line);
			try {
				if (compactLine.Contains("<ReferenceInclude=")) {
					inReferences = true;
					if (compactLine.Contains("ReferenceInclude=\"System.Data\"")) {
						projectImports["System.Data"] = true;
					}
					else if (compactLine.Contains("ReferenceInclude=\"System.Drawing\"")) {
						projectImports["System.Drawing"] = true;
					}
					else if (compactLine.Contains("ReferenceInclude=\"System.Windows.Forms\"")) {
						projectImports["System.Windows.Forms"] = true;
					}
					else if (compactLine.Contains("ReferenceInclude=\"System.Xml.Linq\"")) {
						projectImports["System.Xml.Linq"] = true;
					}
					else if (compactLine.Contains("ReferenceInclude=\"System.Web\"")) {
						projectImports["System.Web"] = true;
					}
					else if (compactLine.Contains("ReferenceInclude=\"PresentationFramework\"")) {
						projectImports["System.Windows.Controls"] = true;
						projectImports["System.Windows.Data"] = true;
						projectImports["System.Windows.Shapes"] = true;
					}
					else if (compactLine.Contains("ReferenceInclude=\"PresentationCore\"")) {
						projectImports["System.Windows"] = true;
						projectImports["System.Windows.Documents"] = true;
						projectImports["System.Windows.Input"] = true;
						projectImports["System.Windows.Media"] = true;
						projectImports["System.Windows.Media.Imaging"] = true;
						projectImports["System.Windows.Navigation"] = true;
					}
				}
				else if (inReferences && compactLine.Contains("</ItemGroup>")) {
					break;
				}
			}
			catch {
			}
		}
	}

	 /// <summary>
	 /// Rewrites the attribute-style project format one line at a time. Config elements are tracked
	 /// so a Release configuration can get DefineDebug false. DefineDebug, DefineTrace and the
	 /// option attributes are added to the line being written, or after it on new lines. Pending
	 /// flags stay set across lines until a line writes them, and a line that throws is written
	 /// unchanged.
	 /// </summary>
	 static public void ConvertLegacyProject(ref string projectText) {
		bool inConfig = false;
		bool isReleaseConfig = false;
		bool defineDebug = false;
		bool defineTrace = false;
		bool addDebugFalse = false;
		bool addOptions = false;
		StringBuilder result = new StringBuilder();
		string[] lines = projectText.Split('\n');
		for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++) {
			string line = lines[lineIndex].TrimEnd();
			string originalLine = line;
			try {
				// A line ending in "/>" closes its element, so new attributes are placed before
				// those two characters. endsTag marks a line ending in a plain ">", where options
				// are placed before that character.
				bool selfClosing = TextUtil.EndsWith(line, "/>", false, true);
				bool endsTag;
				if (selfClosing) {
					endsTag = false;
				}
				else {
					endsTag = TextUtil.EndsWith(line, ">", false, true);
				}
				if (line.IndexOf("<Config", 0, StringComparison.OrdinalIgnoreCase) > -1) {
					inConfig = true;
					isReleaseConfig = false;
				}
				// The checks after each NormalizeAttribute call search for the spaced form "Name =
				// ", so they depend on that call running first on the same line.
				AttributeFormatter.NormalizeAttribute(ref line, "Name");
				if (line.IndexOf("Name = \"Debug", 0, StringComparison.OrdinalIgnoreCase) <= -1 && line.IndexOf("Name = \"Release", 0, StringComparison.OrdinalIgnoreCase) > -1) {
					if (inConfig) {
						isReleaseConfig = true;
					}
				}
				AttributeFormatter.NormalizeAttribute(ref line, "DefineConstants");
				// The value runs from just after "DefineConstants =" to the last quote on the
				// line, or to the end of the line if it has no quote. It is replaced by the
				// converted constants in quotes, and defineDebug and defineTrace are set again
				// from this value.
				if (line.IndexOf("DefineConstants =", 0, StringComparison.OrdinalIgnoreCase) > -1) {
					int nameIndex = line.IndexOf("DefineConstants =", 0, StringComparison.OrdinalIgnoreCase);
					int valueStart = nameIndex + "DefineConstants =".Length;
					int valueEnd;
					if (TextSearch.IndexOfIgnoreCase(line, "\"") > -1) {
						valueEnd = TextSearch.LastIndexOfIgnoreCase(line, "\"");
					}
					else {
						valueEnd = line.Length - 1;
					}
					int valueLength = 1 + valueEnd - valueStart;
					string constants = line.Substring(valueStart, valueLength).Trim();
					bool hasOtherConstants = false;
					string convertedConstants = ParseDefineConstants(constants, out hasOtherConstants, out defineDebug, out defineTrace);
					TextUtil.ReplaceAt(ref line, valueStart, valueLength, " \"" + convertedConstants + "\"");
					if (isReleaseConfig) {
						addDebugFalse = true;
					}
				}
				// AllowUnsafeBlocks lines are left out of the output.
				if (line.IndexOf("AllowUnsafeBlocks", 0, StringComparison.OrdinalIgnoreCase) > -1 && TextUtil.StartsWith(line.TrimStart(), "AllowUnsafeBlocks", true, false)) {
					continue;
				}
				AttributeFormatter.NormalizeAttribute(ref line, "WarningLevel");
				// Sets any warning level from "0" to "4" to "1"; for example, WarningLevel = "4"
				// becomes WarningLevel = "1".
				if (line.IndexOf("WarningLevel = ", 0, StringComparison.OrdinalIgnoreCase) > -1) {
					int warningLevel = 1;
					string warningText = "WarningLevel = \"" + warningLevel.ToString() + "\"";
					for (int level = 0; level <= 4; level++) {
						line = line.Replace("WarningLevel = \"" + level.ToString() + "\"", warningText);
					}
				}
				// A self-closing line ends the current configuration, so a later DefineConstants
				// line is not taken as Release.
				if (selfClosing) {
					inConfig = false;
					isReleaseConfig = false;
				}
				AttributeFormatter.NormalizeAttribute(ref line, "OutputType");
				if (line.IndexOf("OutputType =", 0, StringComparison.OrdinalIgnoreCase) > -1) {
					addOptions = true;
				}
				// Empties the RootNamespace value, starting just after the first quote that
				// follows the attribute name.
				int rootIndex = line.IndexOf("RootNamespace", 0, StringComparison.OrdinalIgnoreCase);
				if (rootIndex > -1) {
					string rootNamespace = ConversionContext.GetAttributeValue(line, "RootNamespace", rootIndex);
					if (rootNamespace.Length > 0) {
						int rootValueStart = line.IndexOf("\"", rootIndex, StringComparison.OrdinalIgnoreCase) + 1;
						TextUtil.ReplaceAt(ref line, rootValueStart, rootNamespace.Length, "");
					}
				}
				AttributeFormatter.NormalizeAttribute(ref line, "StartupObject");
				if (line.IndexOf("StartupObject = ", 0, StringComparison.OrdinalIgnoreCase) > -1 && line.IndexOf("StartupObject = \"Not set\"", 0, StringComparison.OrdinalIgnoreCase) > -1) {
					TextUtil.ReplaceText(ref line, "StartupObject = \"Not set\"", "StartupObject = \"Sub Main\"", false, false, false);
				}
				// Renames the C# and ECSHARP element tags to their Visual Basic forms, both
				// opening and closing.
				line = line.Replace("<CSHARP", "<VisualBasic").Replace("<ECSHARP", "<EVisualBasic");
				line = line.Replace("</CSHARP", "</VisualBasic").Replace("</ECSHARP", "</EVisualBasic");
				int extensionIndex = -1;
				// Same ".cs" to ".vb" rule as in ConvertProject, except that a digit after ".cs"
				// does not block the change and ".csproj" is never changed.
				while ((extensionIndex = line.IndexOf(".cs", extensionIndex + 1, StringComparison.OrdinalIgnoreCase)) > -1) {
					if (line.Length <= extensionIndex + 3 || (line[extensionIndex + 3] != '-' && line[extensionIndex + 3] != '.' && !CharClass.IsIdentifierChar(line[extensionIndex + 3]))) {
						TextUtil.ReplaceAt(ref line, extensionIndex, 3, ".vb");
					}
				}
				string output = line;
				// The options take priority: on a line that sets them, pending define flags wait
				// for a later line. For example, on a line ending in /> with both flags set, the
				// text becomes '... DefineDebug = "true" DefineTrace = "true" />', and each step
				// trims "/>" again before adding its attribute.
				if (addOptions) {
					addOptions = false;
					if (endsTag) {
						output = output.Substring(0, output.Length - 1) + " OptionCompare = \"Binary\" OptionExplicit = \"On\">";
					}
					else {
						output = output + TextUtil.NewLine + TextUtil.GetIndentation(line) + "OptionCompare = \"Binary\"";
						output = output + TextUtil.NewLine + TextUtil.GetIndentation(line) + "OptionExplicit = \"On\"";
					}
				}
				else {
					if (defineDebug) {
						defineDebug = false;
						if (selfClosing) {
							output = output.Substring(0, output.Length - 2) + "DefineDebug = \"true\" />";
						}
						else {
							output = output + TextUtil.NewLine + TextUtil.GetIndentation(line) + "DefineDebug = \"true\"";
						}
					}
					else if (addDebugFalse) {
						addDebugFalse = false;
						if (selfClosing) {
							output = output.Substring(0, output.Length - 2) + "DefineDebug = \"false\" />";
						}
						else {
							output = output + TextUtil.NewLine + TextUtil.GetIndentation(line) + "DefineDebug = \"false\"";
						}
					}
					if (defineTrace) {
						defineTrace = false;
						if (selfClosing) {
							output = output.Substring(0, output.Length - 2) + "DefineTrace = \"true\" />";
						}
						else {
							output = output + TextUtil.NewLine + TextUtil.GetIndentation(line) + "DefineTrace = \"true\"";
						}
					}
				}
				if (lineIndex == 0) {
					result.Append(output);
				}
				else {
					result.Append(TextUtil.NewLine + output);
				}
			}
			catch {
				result.Append(TextUtil.NewLine + originalLine);
			}
		}
		projectText = result.ToString();
	}

	 /// <summary>
	 /// App.IsConverting is set for the whole run, and the finally block clears it and ends
	 /// progress even if conversion throws. In console mode the worker method runs on the calling
	 /// thread. Otherwise the BackgroundWorker runs it while UI events are pumped until it is no
	 /// longer busy, and any error it caught is rethrown here.
	 /// </summary>
	 static public void ConvertFiles(List<string> filePaths, string targetFolder, out int issueCount, List<string> relativeFolders, bool skipCustomReplacements) {
		App.IsConverting = true;
		try {
			issueCount = 0;
			if (!AppUI.IsConsoleMode) {
				AppUI.MainForm.BeginProgress(filePaths.Count);
			}
			ProjectConversion.ConversionArguments arguments = new ProjectConversion.ConversionArguments(skipCustomReplacements, filePaths, targetFolder, relativeFolders);
			if (AppUI.IsConsoleMode) {
				OnWorkerDoWork(null, new DoWorkEventArgs(arguments));
			}
			else {
				workerError = null;
				worker.RunWorkerAsync(arguments);
				while (worker.IsBusy) {
					AppUI.DoEvents();
				}
				if (workerError != null) {
					throw workerError;
				}
			}
			issueCount = arguments.IssueCount;
		}
		finally {
			App.IsConverting = false;
			if (!AppUI.IsConsoleMode) {
				AppUI.MainForm.EndProgress();
			}
		}
	}

	 static public void ConvertSolutionFile(ref string solutionText) {
		ProjectTypeGuids.ConvertSolution(ref solutionText);
	}

	 /// <summary>
	 /// Maps C# access modifiers in Modifier attributes to Visual Basic keywords. Each pattern
	 /// includes the closing quote, so "protected" does not match "protected internal". A file
	 /// named App.xaml, in any case, is renamed to Application.xaml, and the same rename is applied
	 /// inside filePath.
	 /// </summary>
	 static public void ConvertXaml(ref string xamlText, ref string fileName, ref string filePath) {
		xamlText = xamlText.Replace("Modifier=\"public\"", "Modifier=\"Public\"");
		xamlText = xamlText.Replace("Modifier=\"private\"", "Modifier=\"Private\"");
		xamlText = xamlText.Replace("Modifier=\"internal\"", "Modifier=\"Friend\"");
		xamlText = xamlText.Replace("Modifier=\"protected\"", "Modifier=\"Protected\"");
		xamlText = xamlText.Replace("Modifier=\"protected internal\"", "Modifier=\"Protected Friend\"");
		xamlText = xamlText.Replace("Modifier=\"internal protected\"", "Modifier=\"Protected Friend\"");
		if (fileName.ToUpper() == ("App.xaml").ToUpper()) {
			string oldFileName = fileName;
			fileName = "Application.xaml";
			filePath = filePath.Replace(oldFileName, fileName);
		}
	}

	 /// <summary>
	 /// Records the class named by the first ":Class" attribute, together with its ClassModifier
	 /// value, or "public" when that attribute is absent, and a base type taken from the root
	 /// element. If ClassModifier opens but its quote never closes, the modifier stays "". Nothing
	 /// is recorded when the Class value is unterminated or no root element is found.
	 /// </summary>
	 static public void RegisterXamlClass(string xamlText) {
		int classIndex = TextSearch.IndexOfIgnoreCase(xamlText, ":Class=\"");
		if (classIndex > -1) {
			int openQuote = xamlText.IndexOf('"', classIndex);
			int closeQuote = xamlText.IndexOf('"', openQuote + 1);
			if (closeQuote > -1) {
				string className = xamlText.Substring(openQuote + 1, closeQuote - openQuote - 1);
				string modifier = "";
				int modifierIndex = TextSearch.IndexOfIgnoreCase(xamlText, ":ClassModifier=\"");
				if (modifierIndex > -1) {
					int modifierOpen = xamlText.IndexOf('"', modifierIndex);
					int modifierClose = xamlText.IndexOf('"', modifierOpen + 1);
					if (modifierClose > -1) {
						modifier = xamlText.Substring(modifierOpen + 1, modifierClose - modifierOpen - 1);
					}
				}
				else {
					modifier = "public";
				}
				int rootElementIndex = -1;
				int searchIndex = -1;
				// The root element is the first '<' followed by a character that
				// CharClass.IsIdentifierChar accepts; any '<' followed by another character is
				// skipped.
				while (rootElementIndex == -1) {
					searchIndex = xamlText.IndexOf('<', searchIndex + 1);
					if (searchIndex == -1) {
						break;
					}
					else if (searchIndex + 1 < xamlText.Length && CharClass.IsIdentifierChar(xamlText[searchIndex + 1])) {
						rootElementIndex = searchIndex;
					}
				}
				if (rootElementIndex > -1) {
					string baseType;
					string elementName = CharClass.ReadIdentifier(xamlText.Substring(rootElementIndex + 1));
					if (elementName.Length > 0) {
						// The element name goes through the type name mapping, and a plain
						// "Window" result is widened to System.Windows.Window; an empty element
						// name gives an empty base type.
						baseType = TypeNameMapper.MapTypeName(elementName, 0);
						if (baseType == "Window") {
							baseType = "System.Windows.Window";
						}
					}
					else {
						baseType = "";
					}
					xamlClasses.Add(new ProjectConversion.XamlClassInfo(className, modifier, baseType));
				}
			}
		}
	}

	 /// <summary>
	 /// Searches the recorded classes in the order they were added and returns the first one whose
	 /// name matches exactly, case included. On a miss both outputs are "" and the result is false.
	 /// </summary>
	 static public bool TryGetXamlClass(string className, out string modifier, out string baseType) {
		foreach (ProjectConversion.XamlClassInfo info in xamlClasses) {
			if (info.ClassName == className) {
				modifier = info.Modifier;
				baseType = info.BaseType;
				return true;
			}
		}
		modifier = "";
		baseType = "";
		return false;
	}
}
