/// <summary>
/// CleanupPass's name for the bracket helpers of DelimiterHelper (_Code.cs); each member forwards to
/// the member that does the work (shared_names.md §3.2). FindClosingSkippingLiterals has no
/// DelimiterHelper member and is written here.
/// </summary>
internal static partial class Brackets
{
    public static int FindClosing(string text, int openIndex, BracketType kind)
    {
        return DelimiterHelper.FindClosing(text, openIndex, kind);
    }
    public static int FindClosingAngle(string text, int openIndex)
    {
        return DelimiterHelper.FindClosingAngle(text, openIndex);
    }
    public static int FindOpening(string text, int closeIndex, BracketType kind)
    {
        return DelimiterHelper.FindOpening(text, closeIndex, kind);
    }
    public static int FindOpeningAngle(string text, int closeIndex)
    {
        return DelimiterHelper.FindOpening(text, closeIndex, BracketType.Angle);
    }
    public static string GetContents(string text, int openIndex, int closeIndex)
    {
        return DelimiterHelper.GetDelimitedContent(text, openIndex, closeIndex);
    }
    public static bool IsInside(string text, int index, BracketType kind)
    {
        return DelimiterHelper.IsWithinDelimiters(text, index, kind);
    }

    /// <summary>
    /// Returns the index of the bracket that closes the one at openIndex, counting only brackets of
    /// the same kind and jumping over string and char literals whole, so "[Foo(']')]" closes at its
    /// last character. Returns -1 when a literal or the group is not closed on the line.
    /// </summary>
    public static int FindClosingSkippingLiterals(string text, int openIndex, BracketType kind)
    {
        char open;
        char close;
        switch (kind)
        {
            case BracketType.Round:
                open = '('; close = ')';
                break;
            case BracketType.Square:
                open = '['; close = ']';
                break;
            case BracketType.Curly:
                open = '{'; close = '}';
                break;
            case BracketType.Angle:
                open = '<'; close = '>';
                break;
            default:
                return -1;
        }
        int depth = 0;
        for (int i = openIndex; i < text.Length; i++)
        {
            char ch = text[i];
            if (ch == '"')
            {
                i = StringFunctions.StringLiteralEnd(text, i);
                if (i == -1)
                {
                    return -1;
                }
            }
            else if (ch == '\'')
            {
                int end = StringFunctions.CharLiteralEnd(text, i);
                if (end == -1)
                {
                    return -1;
                }
                i = end;
            }
            else if (ch == open)
            {
                depth++;
            }
            else if (ch == close)
            {
                depth--;
                if (depth == 0)
                {
                    return i;
                }
            }
        }
        return -1;
    }
}
