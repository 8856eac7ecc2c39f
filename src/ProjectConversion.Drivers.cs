global using _g1911 = ProjectConversion;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The main version's project code passes (g1911) are the readable ProjectConversion
/// (ProjectConversion.CodePasses.cs, member for member). Below: the numbered names the project driver and
/// the session reset call, then the names ProjectConversion.CodePasses.cs gives to the engine and to the
/// shared helpers, each forwarding to the main version's member that does that work. They are
/// nested here, so they reach only this class and cannot clash with other readable files' names.
/// </summary>
internal static partial class ProjectConversion
{
    /// <summary>The source files of the project run, in upper case (copied and converted files).</summary>
    public static List<string> _g1912 { get { return ConvertedFiles; } }

    public static void _g1923()
    {
        Reset();
    }

    /// <summary>The name of the file being converted; "" between files.</summary>
    public static string _g1924 { get { return CurrentFileName; } }

    public static void ElvaLin_g1925(ref string projectText, bool convertProjectReferences, bool reserved)
    {
        ConvertProject(ref projectText, convertProjectReferences, reserved);
    }

    public static void _g1926(string projectText)
    {
        CollectImports(projectText);
    }

    public static void _g1927(ref string projectText)
    {
        ConvertLegacyProject(ref projectText);
    }

    /// <summary>
    /// Converts the code files of a project (or of a web site's App_Code) through all passes and
    /// writes them; convertedCount receives the number of files converted (the project driver
    /// reports it as "N files converted"), the statistics the code lines too. Files the
    /// user unchecked in the file picker (FileSelectionForm) are left out. The main version's
    /// final pass (_g1872.RunFinalPass) already applies the user's post-conversion replacements to
    /// every file, so the worker's own replacement step is skipped here, whatever the caller's
    /// batch flag; otherwise a rule would be applied twice.
    /// </summary>
    public static void _g1928(List<string> filePaths, string targetFolder, out int convertedCount, List<string> relativeFolders, bool batchMode)
    {
        List<string> selectedFiles = new List<string>();
        List<string> selectedFolders = new List<string>();
        for (int i = 0; i < filePaths.Count; i++)
        {
            if (!FileSelectionForm.IsExcluded(filePaths[i]))
            {
                selectedFiles.Add(filePaths[i]);
                selectedFolders.Add(relativeFolders[i]);
            }
        }
        convertedCount = 0;
        if (selectedFiles.Count == 0)
            return;
        ConvertFiles(selectedFiles, targetFolder, out int lineCount, selectedFolders, true);
        convertedCount = App._g21 ? 0 : selectedFiles.Count;
        ConversionStatistics.AddFiles(convertedCount, lineCount);
        if (!App._g21)
            ConversionStatistics.AddFilePaths(selectedFiles, selectedFolders, targetFolder);
    }

    public static void _g1931(string xamlText)
    {
        RegisterXamlClass(xamlText);
    }

    // ---- the engine, under the names ProjectConversion.CodePasses.cs uses ----

    /// <summary>One code file of the run: its text as it goes through the passes.</summary>
    private partial class ConversionFile
    {
        public string Code;
        public Encoding Encoding;
        public string SourcePath;
        public string OutputPath;

        public ConversionFile(string code, Encoding encoding, string sourcePath, string outputPath)
        {
            Code = code;
            Encoding = encoding;
            SourcePath = sourcePath;
            OutputPath = outputPath;
        }

        /// <summary>
        /// The name the pre-pass and the final pass log and time the file under: the converted
        /// file's name, as the symbol and main passes get it (CurrentFileName).
        /// </summary>
        public string FileSettings { get { return Path.GetFileName(OutputPath); } }
    }

    /// <summary>The pre-pass (_g322).</summary>
    private static partial class Preprocessor
    {
        public static string Process(string code, out int codeLineCount, bool snippetMode, bool option, string fileName)
        {
            return _g322.Copyright_LorriVik_g325(code, out codeLineCount, snippetMode, option, fileName);
        }
    }

    /// <summary>The four symbol passes (g405).</summary>
    private static partial class SymbolCollector
    {
        public static void Collect(List<string> lines, SymbolScanPass pass, bool startsInsideBody, string fileName)
        {
            Copyright_LorriVik_g405._g419(lines, pass, startsInsideBody, fileName);
        }
    }

    private static partial class SymbolScope
    {
        public const SymbolScanPass TypesIndexersAndAssemblyBaseClassMembers = SymbolScanPass.TypesIndexersAndAssemblyBaseClassMembers;
        public const SymbolScanPass BaseClasses = SymbolScanPass.BaseClasses;
        public const SymbolScanPass Members = SymbolScanPass.Members;
        public const SymbolScanPass UserBaseClassMembers = SymbolScanPass.UserBaseClassMembers;
    }

    /// <summary>The engine's main pass (_g1872._g1879) and final pass (_g1872.RunFinalPass).</summary>
    private static partial class CodeConverter
    {
        public static string Convert(string code, bool nested, bool inner, _g1882 passState, bool hasMarkers, string fileName)
        {
            return _g1872._g1879(code, nested, inner, passState, hasMarkers, fileName);
        }
        public static string Finish(string code, string fileName, bool suppressProgress)
        {
            return _g1872.RunFinalPass(code, fileName, suppressProgress);
        }
    }

    /// <summary>The user's custom find/replace rules (_g1137).</summary>
    private static partial class ReplacementSettings
    {
        public static CustomStringReplacement[] Replacements { get { return _g1137.Replacements.ToArray(); } }
    }

    private static partial class CustomReplacer
    {
        public static string Apply(string code)
        {
            _g1137._g1144(ref code);
            return code;
        }
    }

    /// <summary>The project being converted (ProjectConverter, the main version's project driver).</summary>
    private static partial class ConversionContext
    {
        public static string RootNamespace { get { return ProjectConverter.RootNamespace; } }
        /// <summary>A WPF project: App.xaml becomes Application.xaml (as GetOutputFilePath names it).</summary>
        public static bool HasXaml { get { return ProjectConverter.IsWpfProject; } }
        /// <summary>LINQ is in System.Core, which every MSBuild project references.</summary>
        public static bool UsesLinq { get { return ProjectConverter.SystemReferences.Contains("System.Core"); } }

        public static string GetOutputPath(string fileName, string targetFolder, string relativeFolder, bool createFolder)
        {
            return ProjectConverter.GetOutputFilePath(fileName, targetFolder, relativeFolder, createFolder);
        }
        public static string GetAttributeValue(string content, string elementStart, int pos)
        {
            return ProjectConverter.GetAttributeValue(content, elementStart, pos);
        }
        public static void Reset()
        {
            ProjectConverter.Reset();
        }
    }

    /// <summary>The types the symbol passes registered (g405); cleared after each project.</summary>
    private static partial class TypeRegistry
    {
        public static void Clear()
        {
            Copyright_LorriVik_g405._g409();
        }
    }

    private static partial class FileStore
    {
        public static void Read(string path, out string contents, out Encoding encoding)
        {
            FileUtilities.ReadFile(path, out contents, out encoding);
        }
        public static void Write(string path, string contents, Encoding encoding)
        {
            FileUtilities.WriteFile(path, contents, encoding);
        }
    }

    // ---- the shared text helpers, under the names ProjectConversion.CodePasses.cs uses ----

    private static partial class TextUtil
    {
        public static string NewLine { get { return StringFunctions.NewLine; } }
        public static bool StartsWith(string text, string start, bool anywhere, bool matchCase)
        {
            return StringFunctions.StartsWithWord(text, start, anywhere, matchCase);
        }
        public static bool EndsWith(string text, string ending, bool anywhere, bool matchCase)
        {
            return StringFunctions.EndsWithWord(text, ending, anywhere, matchCase);
        }
        public static string GetIndentation(string line)
        {
            return StringFunctions.LeadingWhitespace(line);
        }
        public static void ReplaceAt(ref string text, int start, int length, string replacement)
        {
            StringFunctions.ReplaceAt(ref text, start, length, replacement);
        }
        public static void ReplaceText(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
        {
            StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
        }
        public static void ReplaceWord(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
        {
            StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
        }
        public static string[] SplitLines(string text)
        {
            return StringFunctions.SplitLines(text);
        }
        /// <summary>Splits at separators outside quotes and brackets.</summary>
        public static string[] SplitUnquoted(string text, char separator)
        {
            return StringFunctions.SplitOutsideGroups(text, separator);
        }
    }

    private static partial class TextSearch
    {
        public static int IndexOfIgnoreCase(string text, string find)
        {
            return StringExtensions.IndexOfIgnoringCase(text, find);
        }
        public static int LastIndexOfIgnoreCase(string text, string find)
        {
            return text.LastIndexOf(find, StringComparison.OrdinalIgnoreCase);
        }
        public static bool StartsWithIgnoreCase(string text, string start)
        {
            return text.StartsWith(start, StringComparison.OrdinalIgnoreCase);
        }
        public static bool EndsWithIgnoreCase(string text, string ending)
        {
            return text.EndsWith(ending, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>The text without spaces (as StringExtensions.TrimAndRemoveSpaces).</summary>
        public static string RemoveWhitespace(string text)
        {
            return StringExtensions.TrimAndRemoveSpaces(text);
        }
    }

    /// <summary>Legacy project attributes written as Name = "value" (ExpressionHelper, g1315).</summary>
    private static partial class AttributeFormatter
    {
        public static void NormalizeAttribute(ref string line, string attributeName)
        {
            ExpressionHelper.ElvaLin_g1335(ref line, attributeName);
        }
    }

    private static partial class CharClass
    {
        public static bool IsIdentifierChar(char ch)
        {
            return CharacterExtensionMethods.IsIdentifierCharacter(ch);
        }
        public static string ReadIdentifier(string text)
        {
            return CharacterExtensionMethods.FirstIdentifier(text);
        }
    }

    /// <summary>The (qualified) type name at position start, e.g. the root element name of a XAML file.</summary>
    private static partial class TypeNameMapper
    {
        public static string MapTypeName(string text, int start)
        {
            return CharacterExtensionMethods.FirstQualifiedIdentifier(text.Substring(start));
        }
    }
}

/// <summary>ProjectConversion.CodePasses.cs names the engine's namespace in a using directive.</summary>
namespace ConversionEngine
{
}
