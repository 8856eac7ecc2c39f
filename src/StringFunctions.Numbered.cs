/*
 * Makes StringFunctions reachable under two more type names through global using aliases, which
 * apply in every file of the project. It also adds further member names that forward, with
 * arguments unchanged, to its line, word, literal-aware search and replace helpers. NewLine,
 * ReplaceAt and SplitOutsideGroups each have two names here. The _g1163 property reads and writes
 * the shared StoredText, so a value set through either name is seen through the other.
 */
global using Copyright_LorriVik_g1155 = StringFunctions;
global using ElvaLin_g1155 = StringFunctions;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// The main version's numbered names (g1155) for the members of StringFunctions; each forwards to the member
/// that its number stands for.
/// </summary>
internal static partial class StringFunctions
{
    /// <summary>
    /// Both names read NewLine each time they are used; neither keeps a copy.
    /// </summary>
    public static string Copyright_LorriVik_g1160 { get { return NewLine; } }
    public static string ElvaLin_g1160 { get { return NewLine; } }
    public static string _g1162(string text)
    {
        return LeadingWhitespace(text);
    }
    public static string _g1163 { get { return StoredText; } set { StoredText = value; } }
    public static string[] _g1164(string text)
    {
        return SplitLines(text);
    }
    public static bool _g1167(string text, string word, bool anywhere, bool matchCase)
    {
        return StartsWithWord(text, word, anywhere, matchCase);
    }
    public static bool _g1168(string text, string word, bool anywhere, bool matchCase)
    {
        return EndsWithWord(text, word, anywhere, matchCase);
    }
    /// <summary>
    /// text is passed by ref, so RemoveTrailingChar's change lands in the caller's variable.
    /// </summary>
    public static void _g1174(ref string text, char trailing)
    {
        RemoveTrailingChar(ref text, trailing);
    }
    public static string Copyright_LorriVik_g1175(string text)
    {
        return Capitalize(text);
    }
    public static string ElvaLin_g1180(string text)
    {
        return LeadingStringLiteral(text);
    }
    public static string _g1181(List<string> lines, int index)
    {
        return GetCodeLine(lines, index);
    }
    public static void Copyright_LorriVik_g1185(ref string text, int start, int length, string replacement)
    {
        ReplaceAt(ref text, start, length, replacement);
    }
    public static void ElvaLin_g1185(ref string text, int start, int length, string replacement)
    {
        ReplaceAt(ref text, start, length, replacement);
    }
    /// <summary>
    /// _g1186 and _g1187 take the same arguments but reach different replacers, ReplaceWord and
    /// ReplaceWordNotMember, so swapping one name for the other swaps the target method.
    /// </summary>
    public static void _g1186(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }
    public static void _g1187(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        ReplaceWordNotMember(ref text, find, replacement, all, anywhere, matchCase);
    }
    public static string _g1189(string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        return WithWordReplaced(text, find, replacement, all, anywhere, matchCase);
    }
    public static string[] Copyright_LorriVik_g1190(string text, char separator)
    {
        return SplitOutsideGroups(text, separator);
    }
    public static string[] ElvaLin_g1190(string text, char separator)
    {
        return SplitOutsideGroups(text, separator);
    }
    /// <summary>
    /// The char overload takes only a start index, while the string overload adds the anywhere and
    /// matchCase flags. Both go to IndexOfOutsideStrings.
    /// </summary>
    public static int _g1191(string text, char find, int start)
    {
        return IndexOfOutsideStrings(text, find, start);
    }
    public static int _g1191(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
    /// <summary>
    /// Takes the same arguments as the string _g1191 overload but has a different target,
    /// IndexOfOutsideStringsNotMember. _g1196 pairs with the backward search overloads in the same
    /// way.
    /// </summary>
    public static int _g1192(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return IndexOfOutsideStringsNotMember(text, find, start, anywhere, matchCase);
    }
    public static void _g1194(ref string text)
    {
        CollapseDoubleSpaces(ref text);
    }
    public static int Copyright_LorriVik_g1195(string text, char find, int start)
    {
        return LastIndexOfOutsideStrings(text, find, start);
    }
    public static int Copyright_LorriVik_g1195(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return LastIndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
    public static int _g1196(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return LastIndexOfOutsideStringsNotMember(text, find, start, anywhere, matchCase);
    }
    /// <summary>
    /// The two-argument form tests one position. The four-argument form passes start and invert on
    /// to IsInString unchanged.
    /// </summary>
    public static bool _g1198(string text, int position)
    {
        return IsInString(text, position);
    }
    public static bool _g1198(string text, int position, int start, bool invert)
    {
        return IsInString(text, position, start, invert);
    }
    public static int _g1202(string text, int position)
    {
        return CharLiteralEnd(text, position);
    }
    public static int _g1203(string text, int position)
    {
        return StringLiteralEnd(text, position);
    }
    /// <summary>
    /// A call that passes only text and find uses anywhere false, includeStrings false and
    /// matchCase true, which C# writes into each call site at compile time.
    /// </summary>
    public static int _g1204(string text, string find, bool anywhere = false, bool includeStrings = false, bool matchCase = true)
    {
        return CountOccurrences(text, find, anywhere, includeStrings, matchCase);
    }
    /// <summary>
    /// _g1207 looks forward and _g1209 backward from start, and each returns a char rather than an
    /// index.
    /// </summary>
    public static char _g1207(string text, int start)
    {
        return NextNonWhiteChar(text, start);
    }
    public static char _g1209(string text, int start)
    {
        return PreviousNonWhiteChar(text, start);
    }
    /// <summary>
    /// Takes and returns a single line; the caller keeps the result.
    /// </summary>
    public static string _g1219(string line)
    {
        return IndentToTabs(line);
    }
}
