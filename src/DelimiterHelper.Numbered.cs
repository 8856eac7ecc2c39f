/*
 * Makes _g233 a global alias of DelimiterHelper, so code written against either name calls the
 * same static members. The methods below do no work of their own: each passes its arguments
 * unchanged to one DelimiterHelper method and returns that method's result.
 */
global using _g233 = DelimiterHelper;
using System.Collections.Generic;

/// <summary>
/// The main version's numbered names (g233) for the members of DelimiterHelper; each forwards to the member
/// that its number stands for.
/// </summary>
internal static partial class DelimiterHelper
{
    public static string _g234(string str, int startIndex, _g231 delimiter)
    {
        return GetDelimitedContent(str, startIndex, delimiter);
    }
    /// <summary>
    /// This _g234 overload takes an end index in place of a delimiter kind.
    /// </summary>
    public static string _g234(string str, int startIndex, int endIndex)
    {
        return GetDelimitedContent(str, startIndex, endIndex);
    }
    /// <summary>
    /// This forwards to FindEnclosingOpen, not to FindOpening, which _g239 reaches.
    /// </summary>
    public static int Copyright_LorriVik_g235(string str, int startIndex, _g231 delimiter)
    {
        return FindEnclosingOpen(str, startIndex, delimiter);
    }
    public static int _g238(string str, int startIndex, _g231 delimiter)
    {
        return FindClosing(str, startIndex, delimiter);
    }
    public static int _g239(string str, int startIndex, _g231 delimiter)
    {
        return FindOpening(str, startIndex, delimiter);
    }
    public static int Copyright_LorriVik_g240(string str, int startIndex, _g231 delimiter)
    {
        return FindChainStart(str, startIndex, delimiter);
    }
    public static bool _g241(string str, int index, _g231 delimiter)
    {
        return IsWithinDelimiters(str, index, delimiter);
    }
    public static int _g249(string str, int startIndex, _g231 delimiter)
    {
        return FindClosingOfChain(str, startIndex, delimiter);
    }
    /// <summary>
    /// This pair takes no delimiter argument and works from a single open or close index.
    /// </summary>
    public static int Copyright_LorriVik_g250(string str, int openIndex)
    {
        return FindGenericClose(str, openIndex);
    }
    public static int _g251(string str, int closeIndex)
    {
        return FindGenericOpen(str, closeIndex);
    }
}
