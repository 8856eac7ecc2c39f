/// <summary>
/// BracketMatcher members used by GenericTypeArguments.cs; each forwards to DelimiterHelper
/// (shared_names.md §3.2).
/// </summary>
internal static partial class BracketMatcher
{
    /// <summary>
    /// Each member passes its arguments to DelimiterHelper unchanged and returns its result as is.
    /// </summary>
    public static int FindClosing(string text, int start, BracketKind kind)
    {
        return DelimiterHelper.FindClosing(text, start, kind);
    }
    public static int FindClosingAngle(string text, int start)
    {
        return DelimiterHelper.FindClosingAngle(text, start);
    }
    public static int FindOpening(string text, int start, BracketKind kind)
    {
        return DelimiterHelper.FindOpening(text, start, kind);
    }
    /// <summary>
    /// Makes the same call as FindOpening, so both names return the same index for the same
    /// arguments.
    /// </summary>
    public static int FindOpeningFromEnd(string text, int start, BracketKind kind)
    {
        return DelimiterHelper.FindOpening(text, start, kind);
    }
    /// <summary>
    /// Calls DelimiterHelper.FindGenericOpen rather than FindOpening with an angle kind.
    /// </summary>
    public static int FindOpeningAngle(string text, int start)
    {
        return DelimiterHelper.FindGenericOpen(text, start);
    }
    /// <summary>
    /// Takes the opening index and a bracket kind, not an end index.
    /// </summary>
    public static string GetInnerText(string text, int start, BracketKind kind)
    {
        return DelimiterHelper.GetDelimitedContent(text, start, kind);
    }
    /// <summary>
    /// This overload takes the closing index itself, so the caller must find it before calling.
    /// </summary>
    public static string GetInnerText(string text, int start, int end)
    {
        return DelimiterHelper.GetDelimitedContent(text, start, end);
    }
}
