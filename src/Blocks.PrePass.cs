using System.Collections.Generic;

/// <summary>
/// CleanupPass's block helpers over the line list. IsFollowedByBlock and FindLine forward to the main
/// version's statement helpers (_g432.g441, g446); the others have no member in the tree and are
/// written here from CleanupPass's calls and comments.
/// </summary>
internal static partial class Blocks
{
    public static bool IsFollowedByBlock(string line, List<string> lines, int index)
    {
        return _g432._g441(line, lines, index);
    }

    /// <summary>
    /// IsFollowedByBlock (_g432.g441) that also tells where the block opens: blockLine is index when
    /// the line itself ends with '{', the next code line when that line starts with '{', and -1 when
    /// no block follows.
    /// </summary>
    public static bool IsFollowedByBlock(string line, List<string> lines, int index, out int blockLine)
    {
        blockLine = -1;
        if (!_g432._g441(line, lines, index))
        {
            return false;
        }
        blockLine = StringExtensions.EndsWith(line.TrimEnd(), '{') ? index : ExpressionHelper.NextCodeLine(lines, index + 1);
        return true;
    }

    /// <summary>
    /// Comments out the block that follows the line at index: from the line that opens it with '{'
    /// through the line where its braces balance. The lines are marked with the source comment token,
    /// which the pass turns into the target token when it reaches them.
    /// </summary>
    public static void CommentOutBlock(List<string> lines, int index)
    {
        int start = ExpressionHelper.NextCodeLine(lines, index + 1);
        if (start == -1 || !StringExtensions.StartsWith(lines[start].TrimStart(), '{'))
        {
            return;
        }
        int depth = 0;
        for (int i = start; i < lines.Count; i++)
        {
            string text = lines[i];
            if (text == "ignore")
            {
                continue;
            }
            string trimmed = text.TrimStart();
            if (StringExtensions.StartsWithExact(trimmed, App.SourceComment) || trimmed.Length == 0)
            {
                continue;
            }
            string code = text;
            ExpressionHelper.SeparateComment(ref code, out string comment, true);
            depth += StringFunctions.CountChar(code, '{', false) - StringFunctions.CountChar(code, '}', false);
            lines[i] = StringFunctions.LeadingWhitespace(text) + App.SourceComment + " " + trimmed;
            if (depth <= 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// The statement on line leaves the initializer brace at openBraceIndex open. The following lines
    /// are appended to it, without their comments, until that brace closes; the joined line replaces
    /// line index, the appended lines become "ignore", and index steps back one so the caller's loop
    /// handles the joined line again. A directive line or the end of the list gives up and changes
    /// nothing.
    /// </summary>
    public static bool TryJoinInitializer(string line, List<string> lines, ref int index, int openBraceIndex)
    {
        string joined = line;
        for (int i = index + 1; i < lines.Count; i++)
        {
            if (App.CancelRequested)
            {
                return false;
            }
            if (lines[i] == "ignore")
            {
                continue;
            }
            string part = lines[i].Trim();
            if (StringExtensions.StartsWith(part, '#'))
            {
                return false;
            }
            ExpressionHelper.SeparateComment(ref part, out string comment, true);
            part = part.Trim();
            if (part.Length > 0)
            {
                joined = joined.TrimEnd() + " " + part;
            }
            if (DelimiterHelper.FindClosing(joined, openBraceIndex, BracketType.Curly) > -1)
            {
                lines[index] = joined;
                for (int j = index + 1; j <= i; j++)
                {
                    lines[j] = "ignore";
                }
                index--;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Splits a block-bodied lambda whose braces open and close on this line ("x =&gt; { a(); b(); }"
    /// inside an initializer or argument list) into the head up to '{', one line per statement of the
    /// body, and a line with the closing '}' and the rest of the original line. The new lines are
    /// inserted after insertIndex, which moves past them.
    /// </summary>
    public static void ConvertEmbeddedBlocks(ref string line, List<string> lines, ref int insertIndex)
    {
        int arrowIndex = -1;
        while ((arrowIndex = StringFunctions.IndexOfOutsideStrings(line, "=>", arrowIndex + 1, true, true)) > -1)
        {
            int afterArrow = arrowIndex + 2;
            if (StringFunctions.NextNonWhiteChar(line, afterArrow) != '{')
            {
                continue;
            }
            int openBrace = line.IndexOf('{', afterArrow);
            int closeBrace = DelimiterHelper.FindClosing(line, openBrace, BracketType.Curly);
            if (closeBrace == -1)
            {
                return;
            }
            string body = line.Substring(openBrace + 1, closeBrace - openBrace - 1).Trim();
            if (body.Length == 0 || body.IndexOf(';') == -1)
            {
                continue;
            }
            string indent = StringFunctions.LeadingWhitespace(line);
            List<string> statements = new List<string>();
            foreach (string piece in StringFunctions.SplitOutsideGroups(body, ';'))
            {
                if (piece.Trim().Length > 0)
                {
                    statements.Add(piece.Trim() + ";");
                }
            }
            // The text after the last ';' is not a statement of its own ("a(); b()" has none).
            if (!StringExtensions.EndsWith(body, ';') && statements.Count > 0)
            {
                string lastStatement = statements[statements.Count - 1];
                statements[statements.Count - 1] = lastStatement.Substring(0, lastStatement.Length - 1);
            }
            string rest = line.Substring(closeBrace);
            line = line.Substring(0, openBrace + 1).TrimEnd();
            foreach (string statement in statements)
            {
                insertIndex++;
                lines.Insert(insertIndex, indent + Indentation.Unit + statement);
            }
            insertIndex++;
            lines.Insert(insertIndex, indent + rest);
            return;
        }
    }

    /// <summary>
    /// Finds the first line from start that holds text outside literals (_g432.g446: anywhere and
    /// matchCase as in StringFunctions.IndexOfOutsideStrings). With stopText or stopAtCode the search
    /// gives up, without a result, at the first line holding stopText or at the first other code line.
    /// </summary>
    public static bool FindLine(List<string> lines, string text, int start, bool anywhere, bool matchCase, out int lineIndex, string stopText = "", bool stopAtCode = false)
    {
        if (stopText.Length == 0 && !stopAtCode)
        {
            return _g432._g446(lines, text, start, anywhere, matchCase, out lineIndex);
        }
        lineIndex = -1;
        for (int i = start; i < lines.Count; i++)
        {
            if (StringFunctions.IndexOfOutsideStrings(lines[i], text, 0, anywhere, matchCase) > -1)
            {
                lineIndex = i;
                return true;
            }
            string trimmed = lines[i].Trim();
            if (stopText.Length > 0 && StringFunctions.IndexOfOutsideStrings(trimmed, stopText, 0, anywhere, matchCase) > -1)
            {
                return false;
            }
            if (stopAtCode && trimmed.Length > 0 && trimmed != "ignore" && !StringExtensions.StartsWith(trimmed, '#') && !StringExtensions.StartsWithExact(trimmed, App.SourceComment))
            {
                return false;
            }
        }
        return false;
    }
}
