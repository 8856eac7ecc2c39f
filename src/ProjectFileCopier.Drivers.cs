global using _g1708 = ProjectFileCopyStep;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The main version's project-file copy (g1708): after the code files, the project driver hands
/// over the project's other project files (.user, .webinfo, *.config, XAML, RESX, .shproj,
/// .projitems) and their folders. Each is recorded as handled by this run (_g1911._g1912, so a
/// folder run does not copy it again) and copied with its text rewritten for VB by the readable
/// ProjectFileCopier. url receives the web project address of a .webinfo file, or "".
/// </summary>
internal static partial class ProjectFileCopyStep
{
    public static void _g1709(List<string> files, string targetFolder, string projectFolder, List<string> folders, out string url)
    {
        foreach (string file in files)
        {
            if (!_g1911._g1912.Contains(file.ToUpper()))
                _g1911._g1912.Add(file.ToUpper());
        }
        ProjectFileCopier.CopyProjectFiles(files, targetFolder, projectFolder, folders, out url);
    }
}

/// <summary>
/// The names ProjectFileCopier.cs gives to the shared helpers; each forwards to the member that does
/// the work. Nested, so they reach only this class.
/// </summary>
internal static partial class ProjectFileCopier
{
    private static partial class StringMatching
    {
        /// <summary>
        /// The text has find at position (-1: at its end). The first flag is not used by the
        /// copier's calls; anywhere drops the whole-word condition.
        /// </summary>
        public static bool MatchesAt(string text, int position, string find, bool outsideStrings, bool anywhere, bool matchCase)
        {
            if (position == -1)
                return StringFunctions.EndsWithWord(text, find, anywhere, matchCase);
            if (position < 0 || position > text.Length)
                return false;
            return StringFunctions.StartsWithWord(text.Substring(position), find, anywhere, matchCase);
        }
        /// <summary>Replaces text outside string literals (paths and file names).</summary>
        public static string ReplaceText(string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
        {
            return StringFunctions.ReplaceText(text, find, replacement, all, anywhere, matchCase);
        }
        /// <summary>Replaces text wherever it stands, quoted attribute values included.</summary>
        public static string ReplaceToken(string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
        {
            StringFunctions.ReplaceWordAnywhere(ref text, find, replacement, all, anywhere, matchCase);
            return text;
        }
        public static int IndexOfText(string text, string find, int start, bool anywhere, bool matchCase)
        {
            return StringFunctions.IndexOfWord(text, find, start, anywhere, matchCase);
        }
    }

    private static partial class StringSearch
    {
        public static bool EndsWithIgnoreCase(string text, string ending)
        {
            return text.EndsWith(ending, StringComparison.OrdinalIgnoreCase);
        }
        public static int IndexOfIgnoreCase(string text, string find)
        {
            return StringExtensions.IndexOfIgnoringCase(text, find);
        }
    }

    private static partial class TextFileIO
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

    private static partial class UserMessages
    {
        public static void ShowMessage(string message)
        {
            AppUI.DisplayToMessageBoxOrConsole(message);
        }
    }
}

internal static partial class ProjectConversion
{
    /// <summary>The project-file helpers ProjectFileCopier.cs reaches through ProjectConversion.</summary>
    internal static partial class ProjectFileHelper
    {
        private const string ConvertXamlKey = "Convert XAML files";

        /// <summary>Clears the read-only attribute of the file, so it can be read and replaced.</summary>
        public static void RemoveReadOnly(string path)
        {
            if (File.Exists(path))
            {
                FileInfo info = new FileInfo(path);
                if (info.IsReadOnly)
                    info.IsReadOnly = false;
            }
        }

        /// <summary>
        /// web.config: the language and code-provider settings of compilation and code-DOM, as in
        /// every other .config file.
        /// </summary>
        public static void ConvertWebConfig(ref string text)
        {
            ProjectFileCopier.CONFIG(ref text);
        }

        /// <summary>XAML files get their x:ClassModifier values and App.xaml name in VB form (on unless turned off).</summary>
        public static bool ConvertXaml
        {
            get { return System.Convert.ToBoolean(TorbeLio.GetOptionValue(ConvertXamlKey, "true")); }
            set { TorbeLio.SetOptionValue(ConvertXamlKey, value.ToString().ToLower()); }
        }

        public static void ConvertXamlFile(ref string xamlText, ref string fileName, ref string filePath)
        {
            ProjectConversion.ConvertXaml(ref xamlText, ref fileName, ref filePath);
        }
    }
}
