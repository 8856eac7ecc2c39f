/// <summary>
/// CleanupPass's first rewrite of a code line: each control keyword written directly against its
/// parenthesis gets the one space the later passes match ("if(x)" becomes "if (x)", likewise for
/// while, for, foreach, switch, using, lock, fixed and catch). No file in the tree holds it; it is
/// written here.
/// </summary>
internal static partial class StatementRewriter
{
    private static readonly string[] ControlKeywords = { "if", "while", "for", "foreach", "switch", "using", "lock", "fixed", "catch" };

    public static void Rewrite(ref string line)
    {
        if (line.IndexOf('(') == -1)
        {
            return;
        }
        foreach (string keyword in ControlKeywords)
        {
            StringFunctions.ReplaceWord(ref line, keyword + "(", keyword + " (", true, false, true);
        }
    }
}
