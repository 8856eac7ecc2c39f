global using _g262 = ConversionPaths;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The folders of the current project, solution or folder run, as the drivers set them.
/// </summary>
internal static partial class ConversionPaths
{
    public static string SourceFileFolder = "";
    public static string SourceFolder = "";
    public static string SourceRootFolder = "";
    public static string TargetFolder = "";
}

/// <summary>
/// Settings are read from the settings file again before each run, so a run sees what the option
/// dialogs saved.
/// </summary>
internal static partial class SettingsCache
{
    public static void Refresh()
    {
        TorbeLio.Reload();
    }
}

/// <summary>
/// The project type GUIDs of the solution file's Project(...) lines: each C# project type becomes
/// the VB project type of the same kind.
/// </summary>
internal static partial class ProjectTypeGuids
{
    private static readonly Dictionary<string, string> CSharpToVB = new Dictionary<string, string>
    {
        { "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}" },
        { "{9A19103F-16F7-4668-BE54-9A1E7A4F7556}", "{778DAE3C-4631-46EA-AA77-85C1314464D9}" }
    };

    public static void Convert(ref string line)
    {
        foreach (KeyValuePair<string, string> guids in CSharpToVB)
            line = line.Replace(guids.Key, guids.Value).Replace(guids.Key.ToLowerInvariant(), guids.Value);
    }

    /// <summary>The project type GUIDs of a whole solution text.</summary>
    public static void ConvertSolution(ref string solutionText)
    {
        Convert(ref solutionText);
    }
}

internal static partial class StringSearch
{
    public static bool StartsWithText(string text, string start)
    {
        return StringExtensions.StartsWithExact(text, start);
    }
    public static bool EndsWithText(string text, string ending)
    {
        return StringExtensions.EndsWithExact(text, ending);
    }
    public static int IndexOfText(string text, string find)
    {
        return StringExtensions.IndexOfExact(text, find);
    }
    public static int LastIndexOfText(string text, string find)
    {
        return StringExtensions.LastIndexOfExact(text, find);
    }
    public static string TrimLeadingSpace(string text)
    {
        return text.TrimStart();
    }
}

internal static partial class StringFunctions
{
    /// <summary>The text after the last comma, trimmed: the last item of a list such as a solution's Project(...) line.</summary>
    public static string GetLastToken(string text)
    {
        return text.Substring(text.LastIndexOf(',') + 1).Trim();
    }
}

namespace LorriVik
{
    internal static partial class FileUtilities
    {
        public static bool IsValidTargetFolder(string targetFolder, string sourceFolder)
        {
            return ValidateTargetFolder(targetFolder, sourceFolder);
        }
        public static void AddFiles(string folder, string searchPattern, List<string> files)
        {
            GetFilesRecursively(folder, searchPattern, files);
        }
        public static void SaveTextFile(string path, string contents)
        {
            WriteFile(path, contents, Encoding.UTF8);
        }
    }
}

/// <summary>The main version's numbered names (g262) for the folders of the current project run.</summary>
internal static partial class ConversionPaths
{
    public static string _g266 { get { return TargetFolder; } set { TargetFolder = value; } }
    public static string _g267 { get { return SourceFolder; } set { SourceFolder = value; } }
}
