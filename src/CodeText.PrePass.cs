using System.Collections.Generic;

/// <summary>
/// CleanupPass's name for the literal-aware text helpers of StringFunctions; each member forwards to
/// the StringFunctions member that does the work (shared_names.md §3.1b). Only IsInStringOrComment
/// has no single StringFunctions member and is written here over them.
/// </summary>
internal static partial class CodeText
{
    public static string NewLine { get { return StringFunctions.NewLine; } }

    public static string[] SplitLines(string text)
    {
        return StringFunctions.SplitLines(text);
    }
    public static string GetIndentation(string text)
    {
        return StringFunctions.LeadingWhitespace(text);
    }
    public static bool IsInLiteral(string text, int position)
    {
        return StringFunctions.IsInStringOrCharLiteral(text, position);
    }
    public static void ReplaceOutsideLiterals(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }
    public static void ReplaceWords(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }
    public static void ReplaceAt(ref string text, int start, int length, string replacement)
    {
        StringFunctions.ReplaceAt(ref text, start, length, replacement);
    }
    public static void CollapseWhitespace(ref string text)
    {
        StringFunctions.CollapseDoubleSpaces(ref text);
    }
    public static int IndexOfOutsideLiterals(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
    public static int IndexOfOutsideLiterals(string text, char find, int start)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start);
    }
    public static int IndexOfWordOutsideLiterals(string text, string word, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, word, start, anywhere, matchCase);
    }
    public static int LastIndexOfWordOutsideLiterals(string text, string word, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.LastIndexOfOutsideStrings(text, word, start, anywhere, matchCase);
    }
    public static bool StartsWithWord(string text, string word, bool anywhere, bool matchCase)
    {
        return StringFunctions.StartsWithWord(text, word, anywhere, matchCase);
    }
    /// <summary>
    /// CleanupPass asks this of a declaration before "=&gt;" ("get", "private set") and of a line
    /// before a block ("var r = x switch"), so the word closes the text: a switch statement
    /// "switch (x)" must not answer true. That is StringFunctions.EndsWithWord.
    /// </summary>
    public static bool ContainsWord(string text, string word, bool anywhere, bool matchCase)
    {
        return StringFunctions.EndsWithWord(text, word, anywhere, matchCase);
    }
    public static char NextNonSpaceChar(string text, int start)
    {
        return StringFunctions.NextNonWhiteChar(text, start);
    }
    public static char PreviousNonSpaceChar(string text, int start)
    {
        return StringFunctions.PreviousNonWhiteChar(text, start);
    }
    public static void RemoveLeading(ref string text, int length)
    {
        StringFunctions.RemoveIndent(ref text, length);
    }
    public static string[] SplitOutsideBrackets(string text, char separator)
    {
        return StringFunctions.SplitOutsideGroups(text, separator);
    }
    public static int FindStringEnd(string text, int position)
    {
        return StringFunctions.StringLiteralEnd(text, position);
    }
    public static int FindCharLiteralEnd(string text, int position)
    {
        return StringFunctions.CharLiteralEnd(text, position);
    }

    /// <summary>
    /// True when position lies in a string or char literal, after a line comment that starts outside
    /// literals, or inside a block comment ("/*" before position with no "*/" between).
    /// </summary>
    public static bool IsInStringOrComment(string text, int position)
    {
        if (StringFunctions.IsInStringOrCharLiteral(text, position))
        {
            return true;
        }
        int lineComment = ExpressionHelper.FindCommentStart(text, true);
        if (lineComment > -1 && lineComment < position)
        {
            return true;
        }
        if (position > 1)
        {
            int blockStart = StringFunctions.LastIndexOfOutsideStrings(text, "/*", position - 1, true, true);
            if (blockStart > -1)
            {
                int blockEnd = text.IndexOf("*/", blockStart + 2, System.StringComparison.Ordinal);
                if (blockEnd == -1 || blockEnd + 1 >= position)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
