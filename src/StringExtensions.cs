#region using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;

#endregion

internal static partial class StringExtensions
{

    // This method uses the string's Trim method to remove white space (including tabs, new-lines and carriage returns)
    // from each end of the string, and then removes every remaining space.
    [DebuggerStepThrough]
    public static string TrimAndRemoveSpaces(this string str)
    {
        return str.Trim().Replace(" ", "");
    }

    [DebuggerStepThrough]
    public static bool StartsWith(this string str, char ch)
    {
        // The length check returns false for an empty string instead of indexing past its end.
        return str.Length > 0 && str[0] == ch;
    }

    [DebuggerStepThrough]
    public static bool EndsWith(this string str, char ch)
    {
        return str.Length > 0 && str[str.Length - 1] == ch;
    }

    [DebuggerStepThrough]
    public static bool StartsWithExact(this string str, string beginning)
    {
        return str.Length >= beginning.Length && str.StartsWith(beginning, StringComparison.Ordinal);
    }

    [DebuggerStepThrough]
    public static bool EndsWithExact(this string str, string ending)
    {
        return str.Length >= ending.Length && str.EndsWith(ending, StringComparison.Ordinal);
    }

    [DebuggerStepThrough]
    public static int IndexOfIgnoringCase(this string str, string find)
    {
        // A search term longer than the string cannot match, so the search is skipped.
        if (str.Length < find.Length)
            return -1;
        return str.IndexOf(find, StringComparison.OrdinalIgnoreCase);
    }

    [DebuggerStepThrough]
    public static int IndexOfExact(this string str, string find)
    {
        if (str.Length < find.Length)
            return -1;
        return str.IndexOf(find, StringComparison.Ordinal);
    }

    [DebuggerStepThrough]
    public static int IndexOfExact(this string str, string find, int start)
    {
        // Returns -1 when find cannot fit between start and the end of the string. For example,
        // with a length of 5, start 4 and "ab", 4 + 2 > 5.
        if (str.Length < start + find.Length)
            return -1;
        return str.IndexOf(find, start, StringComparison.Ordinal);
    }

    [DebuggerStepThrough]
    public static int IndexOfExact(this string str, string find, int start, int count)
    {
        if (str.Length < start + find.Length)
            return -1;
        return str.IndexOf(find, start, count, StringComparison.Ordinal);
    }

    // This method searches in the string (starting at the start index) for any item in the list
    // and returns the lowest index of any such item found (or -1 if none is found).
    // The item that caused the lowest index is returned through the out argument.
    [DebuggerStepThrough]
    public static int IndexOf(this string str, int start, List<string> items, out string item)
    {
        item = "";

        int position = -1;
        int testLocation;
        foreach (string test in items)
        {
            // Uses the culture-sensitive IndexOf overload, unlike the ordinal helpers in this
            // class.
            testLocation = str.IndexOf(test, start);
            if (testLocation > -1)
            {
                // Nothing can be found lower than 0, so the remaining items are skipped.
                if (testLocation == 0)
                {
                    item = test;
                    return 0;
                }
                // The strict comparison means that when items tie, the earliest one in the list
                // wins. An empty list leaves -1 and an empty item.
                if (position == -1 || testLocation < position)
                {
                    position = testLocation;
                    item = test;
                }
            }
        }

        return position;
    }

    [DebuggerStepThrough]
    public static int LastIndexOfExact(this string str, string find)
    {
        if (str.Length == 0)
            return -1;
        return str.LastIndexOf(find, StringComparison.Ordinal);
    }

    [DebuggerStepThrough]
    public static int LastIndexOfExact(this string str, string find, int start)
    {
        // The search runs backwards from start, so a match must end at or before start. For
        // example, "ab" with start 0 cannot fit, so -1 is returned.
        if (start < find.Length - 1)
            return -1;
        if (str.Length < start)
            return -1;
        return str.LastIndexOf(find, start, StringComparison.Ordinal);
    }
}
