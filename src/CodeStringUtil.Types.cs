/// <summary>
/// Numbers.cs's name for the string helpers (shared_names.md §3.1b).
/// </summary>
internal static partial class CodeStringUtil
{
    /// <summary>
    /// Tests for a word at the end of the text through StringFunctions.EndsWithWord, not for a
    /// plain suffix, and passes anywhere and matchCase through unchanged.
    /// </summary>
    public static bool EndsWithText(string text, string end, bool anywhere, bool matchCase) { return StringFunctions.EndsWithWord(text, end, anywhere, matchCase); }
    public static bool ContainsCharsOutside(string text, string allowed) { return StringFunctions.ContainsCharNotIn(text, allowed); }
    /// <summary>
    /// Both IndexOf overloads search through IndexOfOutsideStrings; this char form takes only a
    /// start position and no matching options.
    /// </summary>
    public static int IndexOf(string text, char find, int start) { return StringFunctions.IndexOfOutsideStrings(text, find, start); }
    public static int IndexOf(string text, string find, int start, bool anywhere, bool matchCase) { return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase); }
    public static char PreviousNonSpaceChar(string text, int start) { return StringFunctions.PreviousNonWhiteChar(text, start); }
    public static void ReplaceRange(ref string text, int start, int length, string replacement) { StringFunctions.ReplaceAt(ref text, start, length, replacement); }
    /// <summary>
    /// Split goes to StringFunctions.SplitOutsideGroups rather than string.Split.
    /// </summary>
    public static string[] Split(string text, char separator) { return StringFunctions.SplitOutsideGroups(text, separator); }
}
