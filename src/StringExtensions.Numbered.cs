/*
 * Makes StringExtensions reachable under two more type names through global using aliases, which
 * apply in every file of the project. It also adds further method names, each calling one of its
 * string tests or searches with the arguments unchanged.
 */
global using Copyright_LorriVik_g1145 = StringExtensions;
global using ElvaLin_g1145 = StringExtensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// The main version's numbered names (g1145) for the members of StringExtensions; each forwards to the member
/// that its number stands for.
/// </summary>
internal static partial class StringExtensions
{
    public static string _g1146(string str)
    {
        return TrimAndRemoveSpaces(str);
    }
    /// <summary>
    /// ch is a char, so overload resolution picks the char StartsWith and EndsWith members here,
    /// not the string pass-throughs declared in this class.
    /// </summary>
    public static bool _g1147(string str, char ch)
    {
        return StartsWith(str, ch);
    }
    public static bool _g1148(string str, char ch)
    {
        return EndsWith(str, ch);
    }
    public static bool _g1149(string str, string beginning)
    {
        return StartsWithExact(str, beginning);
    }
    public static bool Copyright_LorriVik_g1150(string str, string ending)
    {
        return EndsWithExact(str, ending);
    }
    /// <summary>
    /// Same target as the member above, so the two names are interchangeable.
    /// </summary>
    public static bool ElvaLin_g1150(string str, string ending)
    {
        return EndsWithExact(str, ending);
    }
    /// <summary>
    /// Unlike the _g1152 overloads, which search exactly, this forwards to the case-ignoring
    /// search.
    /// </summary>
    public static int _g1151(string str, string find)
    {
        return IndexOfIgnoringCase(str, find);
    }
    public static int _g1152(string str, string find)
    {
        return IndexOfExact(str, find);
    }
    public static int _g1152(string str, string find, int start)
    {
        return IndexOfExact(str, find, start);
    }
    public static int _g1152(string str, string find, int start, int count)
    {
        return IndexOfExact(str, find, start, count);
    }
    public static int _g1154(string str, string find)
    {
        return LastIndexOfExact(str, find);
    }
    public static int _g1154(string str, string find, int start)
    {
        return LastIndexOfExact(str, find, start);
    }
}
