global using LevelBehavior = BracketType;

/// <summary>
/// The names that Settings.cs gives the shared string, bracket and indent helpers; each member
/// forwards to the helper that does the work.
/// </summary>
internal static partial class HelpClass
{
    public static string NL { get { return StringFunctions.NewLine; } }

    public static string[] SplitLines(string text)
    {
        return StringFunctions.SplitLines(text);
    }
    public static string GetWhiteSpaceStart(string text)
    {
        return StringFunctions.LeadingWhitespace(text);
    }
    public static int FindIndex(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
    public static int FindIndex(string text, char find, int start)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start);
    }
    public static string[] Split(string text, char separator)
    {
        return StringFunctions.SplitOutsideGroups(text, separator);
    }
}

internal static partial class StringH
{
    public static bool StartsWith(string text, char start)
    {
        return StringExtensions.StartsWith(text, start);
    }
    public static bool StartsWith(string text, string start)
    {
        return StringExtensions.StartsWithExact(text, start);
    }
    public static bool EndsWith(string text, string ending)
    {
        return StringExtensions.EndsWithExact(text, ending);
    }
    public static string TrimWhiteSpace(string text)
    {
        return StringExtensions.TrimAndRemoveSpaces(text);
    }
}

internal static partial class ParserStack
{
    public static int GetStringLevel(string text, int index)
    {
        return DelimiterHelper.GetNestingDepth(text, index);
    }
    public static int MatchingParenIndex(string text, int openIndex, BracketType bracket)
    {
        return DelimiterHelper.FindClosing(text, openIndex, bracket);
    }
    public static string Copy(string text, int openIndex, int closeIndex)
    {
        return DelimiterHelper.GetDelimitedContent(text, openIndex, closeIndex);
    }
}

/// <summary>
/// The tokens that the long-condition breaker splits at: a condition ends with "Then", and its
/// parts are joined by "AndAlso" or "OrElse".
/// </summary>
internal static partial class ReplacementH
{
    public const string ConditionalBlockEndingToken = "Then";
    public const string ConditionalLoopStartingToken = "AndAlso";
    public const string ConditionalLoopEndingToken = "OrElse";
}

internal static partial class VBSettings
{
    public enum ConvertTo
    {
        VB
    }

    /// <summary>With implicit line continuations a line that ends with an operator needs no " _".</summary>
    public static bool OverflowLogicalOperatorToBeginningOfLine { get { return PseudoCommentOptions.ImplicitLineContinuations; } }
}

internal static partial class SettingVB
{
    /// <summary>One level of indentation in the converted code.</summary>
    public static string TabEquivalent
    {
        get { return _g1561.Copyright_LorriVik_g1585; }
        set { _g1561.Copyright_LorriVik_g1585 = value; }
    }
}

/// <summary>The name ExpressionHelper gives the implicit line continuation option.</summary>
internal static partial class Options
{
    public static bool ImplicitLineContinuation { get { return PseudoCommentOptions.ImplicitLineContinuations; } }
}
