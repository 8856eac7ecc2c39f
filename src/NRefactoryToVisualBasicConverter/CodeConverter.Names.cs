global using CodeConverter = NRefactoryToVisualBasicConverter.ProjectConverter;

/// <summary>
/// The names that the snippet and project-group driver (CodeConverter) gives the engine, the
/// project driver and the shared helpers; each forwards to the class that does the work.
/// </summary>
internal static partial class ConvertCSToVB
{
    public static string ConvertCode(string code, bool suppressProgress, string fileName)
    {
        return _g1872.Convert(code, suppressProgress, fileName);
    }
}

internal static partial class ProjectFileConverter
{
    public static void ConvertProject(bool silentProject)
    {
        Conversion.ConvertProject(silentProject);
    }
}

internal static partial class TrialMessages
{
    /// <summary>The tag whose doc-comment contents are converted as code.</summary>
    public static string MessageHtmlTagToAppend { get { return ConverterSettings.CodeInCommentsTag; } }
}

/// <summary>
/// The block switch's triggers and message are hidden and not in this tree: each is empty, so the
/// switch never fires (shared/MAP.md §4).
/// </summary>
internal static partial class Settings
{
    public static string FlagKey() { return ""; }
    public static string OldFlagKey() { return ""; }
    public static string FlagCode() { return ""; }
    public static string AltFlagCode() { return ""; }
    public static string FlagMessage() { return ""; }
    public static string XmlEndTag { get { return ""; } }
}

internal static partial class StringUtils
{
    public static string NewLine { get { return StringFunctions.NewLine; } }

    public static string[] SplitLines(string text)
    {
        return StringFunctions.SplitLines(text);
    }
    public static string GetLeadingWhiteSpace(string text)
    {
        return StringFunctions.LeadingWhitespace(text);
    }
    public static int IndexOfText(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
}

internal static partial class TextSearch
{
    public static bool StartsWith(string text, string start)
    {
        return StringExtensions.StartsWithExact(text, start);
    }
    public static int IndexOf(string text, string find)
    {
        return StringExtensions.IndexOfExact(text, find);
    }
}
