/// <summary>
/// ObjectInfo.cs's name for the bracket helpers: DelimiterHelper (shared_names.md §3.2).
/// </summary>
internal static partial class ConversionClass
{
    /// <summary>
    /// FindCloseBracket and ReverseFindOpenBracket go to DelimiterHelper's FindClosing and
    /// FindOpening, and kind chooses the bracket pair to match.
    /// </summary>
    public static int FindCloseBracket(string text, int start, BracketType kind) { return DelimiterHelper.FindClosing(text, start, kind); }
    public static int ReverseFindOpenBracket(string text, int start, BracketType kind) { return DelimiterHelper.FindOpening(text, start, kind); }
    public static bool IsWithin(string text, int index, BracketType kind) { return DelimiterHelper.IsWithinDelimiters(text, index, kind); }
    /// <summary>
    /// The two GetTextWithinBrackets overloads differ in how the end is found: this one by bracket
    /// kind from start, the next one at an end index the caller already holds.
    /// </summary>
    public static string GetTextWithinBrackets(string text, int start, BracketType kind) { return DelimiterHelper.GetDelimitedContent(text, start, kind); }
    public static string GetTextWithinBrackets(string text, int start, int end) { return DelimiterHelper.GetDelimitedContent(text, start, end); }
    /// <summary>
    /// The generic pair works from the index of an angle bracket the caller already has: the open
    /// one to find its close, or the close one to find its open.
    /// </summary>
    public static int FindGenericCloseBrace(string text, int openIndex) { return DelimiterHelper.FindGenericClose(text, openIndex); }
    public static int FindGenericOpenBrace(string text, int closeIndex) { return DelimiterHelper.FindGenericOpen(text, closeIndex); }
    /// <summary>
    /// Goes to FindClosingOfChain rather than FindClosing, so a run of bracket groups is followed
    /// as one chain.
    /// </summary>
    public static int FindCloseBracketOfSequence(string text, int start, BracketType kind) { return DelimiterHelper.FindClosingOfChain(text, start, kind); }
}
