using System;
using System.Collections.Generic;

/// <summary>
/// CleanupPass's line helpers. The comment, next-line and operand helpers forward to ExpressionHelper
/// (g1315), which has them under the same shapes; the rest has no member in the tree and is written
/// here from CleanupPass's calls and comments.
/// </summary>
internal static partial class LineParser
{
    public static void ExtractComment(ref string line, out string comment, bool extendedStringCheck)
    {
        ExpressionHelper.SeparateComment(ref line, out comment, extendedStringCheck);
    }
    public static int NextCodeLineIndex(List<string> lines, int start)
    {
        return ExpressionHelper.NextCodeLine(lines, start);
    }
    public static int NextNonBlankLineIndex(List<string> lines, int start)
    {
        return ExpressionHelper.NextNonEmptyLine(lines, start);
    }
    public static string GetExpressionBefore(string line, int index, OperatorPrecedence precedence)
    {
        return ExpressionHelper.GetLeftPart(line, index, precedence);
    }
    public static bool IsConditionalOperator(string line, int questionIndex)
    {
        return ExpressionHelper.IfReplaceQuestion(line, questionIndex);
    }

    /// <summary>
    /// The line as a target-language comment at its own indentation. The line goes straight to the
    /// output, past the pass's own comment-marker rewrite, so it takes the target marker.
    /// </summary>
    public static string CommentOut(string line)
    {
        return StringFunctions.LeadingWhitespace(line) + App.TargetComment + " " + line.TrimStart();
    }

    /// <summary>
    /// Removes the blank and comment lines first..last that stand between a line and the code line it
    /// continues, so that code line follows at first. Their comment text is kept as a trailing comment
    /// of that code line.
    /// </summary>
    public static void JoinLines(List<string> lines, int first, int last)
    {
        if (first < 0 || first >= lines.Count || last < first)
        {
            return;
        }
        last = Math.Min(last, lines.Count - 1);
        string carried = "";
        for (int i = first; i <= last; i++)
        {
            string text = lines[i].Trim();
            if (text != "ignore" && StringExtensions.StartsWithExact(text, App.SourceComment))
            {
                string commentText = text.Substring(App.SourceComment.Length).Trim();
                if (commentText.Length > 0)
                {
                    carried += (carried.Length > 0 ? " " : "") + commentText;
                }
            }
        }
        lines.RemoveRange(first, last - first + 1);
        if (carried.Length > 0 && first < lines.Count)
        {
            lines[first] = lines[first].TrimEnd() + " " + App.SourceComment + " " + carried;
        }
    }

    /// <summary>
    /// Looks for a directive line (compared without its spaces, so "# endif" counts) among the count
    /// lines from start. anywhere lets the directive be followed directly by other text; matchCase
    /// compares case-sensitively.
    /// </summary>
    public static bool FindDirective(List<string> lines, string directive, int start, int count, bool anywhere, bool matchCase, out int lineIndex)
    {
        lineIndex = -1;
        int end = Math.Min(lines.Count, start + count);
        for (int i = Math.Max(start, 0); i < end; i++)
        {
            string compact = StringExtensions.TrimAndRemoveSpaces(lines[i]);
            if (StringFunctions.StartsWithWord(compact, directive, anywhere, matchCase))
            {
                lineIndex = i;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Evens out the spacing just inside parentheses and square brackets and before commas, outside
    /// literals: "f( a , b )" becomes "f(a, b)", so later passes match one spelling.
    /// </summary>
    public static void NormalizeStatement(ref string line)
    {
        if (line.IndexOf(' ') == -1)
        {
            return;
        }
        string indent = StringFunctions.LeadingWhitespace(line);
        string code = line.Substring(indent.Length);
        StringFunctions.ReplaceWord(ref code, "( ", "(", true, true, true);
        StringFunctions.ReplaceWord(ref code, " )", ")", true, true, true);
        StringFunctions.ReplaceWord(ref code, "[ ", "[", true, true, true);
        StringFunctions.ReplaceWord(ref code, " ]", "]", true, true, true);
        StringFunctions.ReplaceWord(ref code, " ,", ",", true, true, true);
        line = indent + code;
    }

    /// <summary>
    /// In a snippet, an empty statement (a line that is only ";") has nothing to convert: the line is
    /// emptied and true is returned.
    /// </summary>
    public static bool IsRemovable(ref string line)
    {
        if (line.Trim() == ";")
        {
            line = "";
            return true;
        }
        return false;
    }

    /// <summary>
    /// Readies a split line for the checks that look at its end (a trailing "switch", a constructor
    /// initializer): trailing whitespace left by the split is removed.
    /// </summary>
    public static void PrepareLine(ref string line)
    {
        line = line.TrimEnd();
    }
}
