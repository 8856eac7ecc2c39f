/// <summary>
/// VariousModule.cs's name for the string helpers (shared_names.md §3.1b).
/// </summary>
internal static partial class SupportingModules
{
    /// <summary>
    /// Despite its name, InString returns an index from IndexOfOutsideStrings, not a bool.
    /// </summary>
    public static int InString(string text, char find, int start) { return StringFunctions.IndexOfOutsideStrings(text, find, start); }
    public static int InString(string text, string find, int start, bool anywhere, bool matchCase) { return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase); }
    /// <summary>
    /// Both ReplaceIgnoreCaseInPreserveCase overloads and ReplaceTheString pass their arguments
    /// through unchanged. The span form goes to ReplaceAt, and the find form, like
    /// ReplaceTheString, goes to ReplaceWord.
    /// </summary>
    public static void ReplaceIgnoreCaseInPreserveCase(ref string text, int start, int length, string replacement) { StringFunctions.ReplaceAt(ref text, start, length, replacement); }
    public static void ReplaceIgnoreCaseInPreserveCase(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase) { StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase); }
    public static void ReplaceTheString(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase) { StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase); }
    /// <summary>
    /// Uses ToLower() with the current culture, and throws NullReferenceException when text is
    /// null.
    /// </summary>
    public static string TheLower(string text) { return text.ToLower(); }
}
