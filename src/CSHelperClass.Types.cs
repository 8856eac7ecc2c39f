/// <summary>
/// ObjectInfo.cs's name for the string helpers (shared_names.md §3.1b), plus the few text tests it
/// needs that no other class holds.
/// </summary>
internal static partial class CSHelperClass
{
    public static char GetNextNonWhitespaceChar(string text, int start) { return StringFunctions.NextNonWhiteChar(text, start); }
    public static char GetPreviousNonWhitespaceChar(string text, int start) { return StringFunctions.PreviousNonWhiteChar(text, start); }
    public static int IndexOf(string text, char find, int start) { return StringFunctions.IndexOfOutsideStrings(text, find, start); }
    public static int IndexOf(string text, string find, int start, bool anywhere, bool matchCase) { return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase); }
    public static int IndexOfWord(string text, string find, int start, bool anywhere, bool matchCase) { return StringFunctions.IndexOfWord(text, find, start, anywhere, matchCase); }
    public static int LastIndexOf(string text, char find, int start) { return StringFunctions.LastIndexOfOutsideStrings(text, find, start); }
    public static string KeepOnly(string text, string allowed) { return StringFunctions.KeepOnlyChars(text, allowed); }
    public static string Repeat(int count, string value) { return StringFunctions.Repeat(count, value); }
    public static string[] Split(string text, char separator) { return StringFunctions.SplitOutsideGroups(text, separator); }
    public static bool StartsWithWord(string text, string word, bool anywhere, bool matchCase) { return StringFunctions.StartsWithWord(text, word, anywhere, matchCase); }
    public static bool IsStringLiteral(string text) { return StringFunctions.IsSingleStringLiteral(text); }

    /// <summary>
    /// Replaces only the first match. The first flag stands where the other replace helpers take
    /// "all"; by its name this member always stops after one replacement.
    /// </summary>
    public static void ReplaceFirstInstance(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, false, anywhere, matchCase);
    }

    /// <summary>A ';' or ',' separated list, split outside brackets and quotes.</summary>
    public static string[] SplitList(string text)
    {
        return StringFunctions.SplitOutsideGroups(text.Replace(';', ','), ',');
    }

    /// <summary>
    /// A Java "x.charAt(i)" call that covers the whole text.
    /// </summary>
    public static bool IsCharAt(string text)
    {
        text = text.Trim();
        if (!StringExtensions.EndsWith(text, ')'))
        {
            return false;
        }

        int open = DelimiterHelper.FindOpening(text, text.Length - 1, BracketType.Round);
        return open > 0 && StringExtensions.EndsWithExact(text.Substring(0, open).TrimEnd(), ".charAt");
    }

    /// <summary>
    /// A dereferenced pointer sum, "*(p + i)", which gives one element (a character for a char
    /// pointer) and covers the whole text.
    /// </summary>
    public static bool IsCharPointerIndexed(string text)
    {
        text = text.Trim();
        if (text.Length < 4 || text[0] != '*')
        {
            return false;
        }

        string operand = text.Substring(1).TrimStart();
        if (operand.Length == 0 || operand[0] != '(')
        {
            return false;
        }

        int close = DelimiterHelper.FindClosing(operand, 0, BracketType.Round);
        return close == operand.Length - 1 && StringFunctions.IndexOfOutsideStrings(operand.Substring(1, close - 1), '+', 0) > -1;
    }

    /// <summary>
    /// Text that is a boolean by its form: a boolean literal, a negation, or an "&amp;&amp;"/"||"
    /// (VB "AndAlso"/"OrElse") outside brackets and strings.
    /// </summary>
    public static bool IsBooleanExpression(string text)
    {
        text = text.Trim();
        if (text.Length == 0)
        {
            return false;
        }

        if (text == "true" || text == "false" || text == "True" || text == "False")
        {
            return true;
        }

        if ((text[0] == '!' && (text.Length == 1 || text[1] != '=')) || StringFunctions.StartsWithWord(text, "Not", false, false))
        {
            return true;
        }

        foreach (string op in new string[] { "&&", "||", "AndAlso", "OrElse" })
        {
            int index = -1;
            while ((index = StringFunctions.IndexOfOutsideStrings(text, op, index + 1, op[0] == '&' || op[0] == '|', true)) > -1)
            {
                if (!DelimiterHelper.IsWithinDelimiters(text, index, BracketType.Round) && !DelimiterHelper.IsWithinDelimiters(text, index, BracketType.Square))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
