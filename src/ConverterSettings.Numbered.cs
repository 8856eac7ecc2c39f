/*
 * Gives ConverterSettings the second name _g271 throughout the program and maps each numbered
 * member onto the named member it forwards to. Every property reads and writes that same named
 * member, so a value set through either name is seen through the other. Each method passes its
 * arguments through in order and returns the named method's result. The class holds no state of
 * its own.
 */
global using _g271 = ConverterSettings;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// The main version's numbered names (g271) for the members of ConverterSettings; each forwards to the member
/// that its number stands for.
/// </summary>
static partial class ConverterSettings
{
    public static string _g274 { get { return AboutTag; } set { AboutTag = value; } }
    public static string _g289 { get { return OmitRemoveLines; } set { OmitRemoveLines = value; } }
    public static string Copyright_LorriVik_g290 { get { return CopyUnconvertedLines; } set { CopyUnconvertedLines = value; } }
    public static bool _g292 { get { return LeadingWhiteSpaceTabs; } set { LeadingWhiteSpaceTabs = value; } }
    /// <summary>
    /// Returns AddWordToDecl's result for the identifier unchanged.
    /// </summary>
    public static string _g294(string vbIdentifier)
    {
        return AddWordToDecl(vbIdentifier);
    }
    public static bool _g304 { get { return BreakLongConditions; } set { BreakLongConditions = value; } }
    public static bool _g305 { get { return BreakOpBegin; } set { BreakOpBegin = value; } }
    public static int _g309 { get { return ConditionsMinimum; } set { ConditionsMinimum = value; } }
    public static int _g310 { get { return ConditionsMinimumLength; } set { ConditionsMinimumLength = value; } }
    public static bool _g311 { get { return ConditionsMinimumLengthBoth; } set { ConditionsMinimumLengthBoth = value; } }
    /// <summary>
    /// The four arguments are handed to ConditionSample by position, not by name, so the order must
    /// match if either signature changes.
    /// </summary>
    public static string _g312(bool filtersBreakfConditions, bool tabPreferences, int _breakConditionsInitial, int _breakConditionsMinimum)
    {
        return ConditionSample(filtersBreakfConditions, tabPreferences, _breakConditionsInitial, _breakConditionsMinimum);
    }
    public static bool _g313 { get { return BreakMethodParameters; } set { BreakMethodParameters = value; } }
    public static bool _g314 { get { return BreakMethodFirstNewLine; } set { BreakMethodFirstNewLine = value; } }
    public static bool _g315 { get { return BreakMethodNewLine; } set { BreakMethodNewLine = value; } }
    public static bool _g316 { get { return BreakMethodParenTab; } set { BreakMethodParenTab = value; } }
    public static int _g317 { get { return MethodMinimum; } set { MethodMinimum = value; } }
    public static int _g318 { get { return MethodMinimumLength; } set { MethodMinimumLength = value; } }
    public static bool _g319 { get { return MethodMinimumLengthBoth; } set { MethodMinimumLengthBoth = value; } }
    /// <summary>
    /// The six arguments go to MethodSample1 by position as well; the two bool pairs sit side by
    /// side, so swapping them would still compile.
    /// </summary>
    public static string _g320(bool filtersBreakMethods, bool tabPreferences, bool _breakParenthesisOpenLine, bool _breakParenthesisOpenTab, int _breakMinimumInitial, int _breakMinimumLengthInitial)
    {
        return MethodSample1(filtersBreakMethods, tabPreferences, _breakParenthesisOpenLine, _breakParenthesisOpenTab, _breakMinimumInitial, _breakMinimumLengthInitial);
    }
    /// <summary>
    /// line is passed on by ref, so whatever BreakLine writes to it reaches this method's caller;
    /// lines and lineIndex are passed on unchanged.
    /// </summary>
    public static void _g321(ref string line, List<string> lines, int lineIndex)
    {
        BreakLine(ref line, lines, lineIndex);
    }
}
