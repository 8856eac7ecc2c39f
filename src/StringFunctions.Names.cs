using System.Collections.Generic;

/// <summary>
/// Other spellings of StringFunctions members that the readable files use; each forwards to the
/// member that does the work.
/// </summary>
internal static partial class StringFunctions
{
    public static void ReplaceAll(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }
    public static string ReplaceText(string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        return WithWordReplaced(text, find, replacement, all, anywhere, matchCase);
    }
    public static string[] Split(string text, char separator)
    {
        return SplitOutsideGroups(text, separator);
    }
    public static bool StartsWith(string text, string start, bool anywhere, bool matchCase)
    {
        return StartsWithWord(text, start, anywhere, matchCase);
    }
    public static bool EndsWithText(string text, string ending, bool anywhere, bool matchCase)
    {
        return EndsWithWord(text, ending, anywhere, matchCase);
    }
}
