/// <summary>
/// StringSearch members used by GenericTypeArguments.cs; each forwards to the string helper that
/// does the work (shared_names.md §3.1b).
/// </summary>
internal static partial class StringSearch
{
    /// <summary>
    /// Forwards to StartsWithWord with the anywhere and matchCase flags unchanged.
    /// </summary>
    public static bool BeginsWith(string text, string start, bool anywhere, bool matchCase)
    {
        return StringFunctions.StartsWithWord(text, start, anywhere, matchCase);
    }
    /// <summary>
    /// True when IndexOfExact finds find at any index, including 0. A miss gives -1, which fails
    /// the &gt; -1 test.
    /// </summary>
    public static bool Contains(string text, string find)
    {
        return StringExtensions.IndexOfExact(text, find) > -1;
    }
    /// <summary>
    /// Same target and arguments as the five-argument IndexOfOutsideStrings below, so the two names
    /// give the same result.
    /// </summary>
    public static int IndexOfKeyword(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
    public static int IndexOfOutsideStrings(string text, char find, int start)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start);
    }
    public static int IndexOfOutsideStrings(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
    /// <summary>
    /// Forwards to NextNonWhiteChar, and the next member forwards to PreviousNonWhiteChar, so which
    /// characters are skipped is decided by those helpers, not by the member names.
    /// </summary>
    public static char NextNonSpaceChar(string text, int start)
    {
        return StringFunctions.NextNonWhiteChar(text, start);
    }
    public static char PreviousNonSpaceChar(string text, int start)
    {
        return StringFunctions.PreviousNonWhiteChar(text, start);
    }
    /// <summary>
    /// text is passed by ref, so CollapseDoubleSpaces' change lands in the caller's variable.
    /// </summary>
    public static void NormalizeSpaces(ref string text)
    {
        StringFunctions.CollapseDoubleSpaces(ref text);
    }
    public static void ReplaceAt(ref string text, int start, int length, string replacement)
    {
        StringFunctions.ReplaceAt(ref text, start, length, replacement);
    }
    public static string[] SplitOutsideBrackets(string text, char separator)
    {
        return StringFunctions.SplitOutsideGroups(text, separator);
    }
}
