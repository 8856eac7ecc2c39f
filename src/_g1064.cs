/*
 * Matches #if and #elif lines against two semicolon-separated symbol lists and rewrites the line
 * list in place. One entry point sets a matched branch to the text "ignore"; the other prefixes
 * each line of the matched branch with a marker and sets the remaining branches to "ignore".
 * _g1068 later removes that marker from a line. Both entry points use _g1067 for the condition and
 * _g1069 for the closing line.
 */
using System;
using System.Collections.Generic;
internal static class _g1064
{
    private const string CopyWithoutConversionMarker = "DorbevoCopyWithoutConversion";
    /// <summary>
    /// Returns early unless the symbol list is non-empty and the line is #if or #elif. One listed
    /// symbol is enough to ignore the branch; fullyMatched needs every symbol listed.
    /// </summary>
    public static void Copyright_LorriVik_g1065(string line, List<string> lines, int lineIndex, out bool fullyMatched)
    {
        fullyMatched = false;
        if (_g271._g289.Length == 0)
        {
            return;
        }
        string text = line.Trim();
        bool isElif;
        if (Copyright_LorriVik_g1145._g1149(text, "#elif"))
        {
            isElif = true;
        }
        else
        {
            if (!Copyright_LorriVik_g1145._g1149(text, "#if"))
            {
                return;
            }
            isElif = false;
        }
        string[] conditions = _g271._g289.Split(new char[]
        {
            ';'
        });
        bool anyMatched;
        bool allMatched;
        _g1064._g1067(text, conditions, out anyMatched, out allMatched);
        fullyMatched = (anyMatched && allMatched);
        if (anyMatched)
        {
            _g1064.IgnoreConditionalBlock(isElif, lines, lineIndex, fullyMatched);
        }
    }
    public static void _g1066(string line, List<string> lines, int lineIndex, out bool fullyMatched)
    {
        fullyMatched = false;
        if (_g271.Copyright_LorriVik_g290.Length == 0)
        {
            return;
        }
        string text = line.Trim();
        bool isElif;
        if (Copyright_LorriVik_g1145._g1149(text, "#elif"))
        {
            isElif = true;
        }
        else
        {
            if (!Copyright_LorriVik_g1145._g1149(text, "#if"))
            {
                return;
            }
            isElif = false;
        }
        string[] conditions = _g271.Copyright_LorriVik_g290.Split(new char[]
        {
            ';'
        });
        bool anyMatched;
        bool allMatched;
        _g1064._g1067(text, conditions, out anyMatched, out allMatched);
        // An #elif is never reported as fully matched here.
        fullyMatched = (!isElif && anyMatched && allMatched);
        if (anyMatched)
        {
            _g1064.MarkConditionalBlockForCopy(isElif, lines, lineIndex, fullyMatched);
        }
    }
    /// <summary>
    /// Splits the condition on '|' and compares each trimmed symbol exactly with the list; any
    /// '&amp;' returns with no match. allMatched starts false if the line holds '=' and turns false
    /// at the first unlisted symbol, ending the loop once something matched. With list [A], "#if A
    /// || B" gives any true and all false; "#if A" gives both true.
    /// </summary>
    public static void _g1067(string directive, string[] symbols, out bool anyMatched, out bool allMatched)
    {
        anyMatched = false;
        allMatched = (directive.IndexOf('=') == -1);
        if (directive.IndexOf('&') > -1)
        {
            return;
        }
        string text;
        if (Copyright_LorriVik_g1145._g1149(directive, "#if"))
        {
            text = directive.Substring("#if".Length).Trim();
        }
        else
        {
            if (!Copyright_LorriVik_g1145._g1149(directive, "#elif"))
            {
                return;
            }
            text = directive.Substring("#elif".Length).Trim();
        }
        foreach (string part in Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(text, '|'))
        {
            // Strips any '|' left at either end of a part before comparing.
            string symbol = part.Trim().Trim(new char[]
            {
                '|'
            }).Trim();
            bool found = false;
            for (int i = 0; i < symbols.Length; i++)
            {
                if (symbol == symbols[i])
                {
                    anyMatched = true;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                allMatched = false;
                if (anyMatched)
                {
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Acts only while the second list is set and the line, ignoring leading whitespace, begins
    /// with App._g16 plus the marker; that prefix is removed wherever it occurs before line and
    /// remainder go to _g1341.
    /// </summary>
    public static void _g1068(ref string line, ref string remainder)
    {
        if (_g271.Copyright_LorriVik_g290.Length == 0)
        {
            return;
        }
        if (!Copyright_LorriVik_g1145._g1149(line.TrimStart(new char[0]), App._g16 + _g1064.CopyWithoutConversionMarker))
        {
            return;
        }
        line = line.Replace(App._g16 + _g1064.CopyWithoutConversionMarker, "");
        Copyright_LorriVik_g1315._g1341(ref line, out remainder, false);
    }
    /// <summary>
    /// Counts nested #if/#If against #endif/#End If from the line after startIndex; lines #if, #if,
    /// #endif, #endif at 0 to 3 return 3, and -1 means the list ended first.
    /// </summary>
    public static int _g1069(List<string> lines, int startIndex)
    {
        int depth = 1;
        for (int i = startIndex + 1; i < lines.Count; i++)
        {
            string text = lines[i].Trim();
            if (Copyright_LorriVik_g1145._g1149(text, "#If") || Copyright_LorriVik_g1145._g1149(text, "#if"))
            {
                depth++;
            }
            else
            {
                if (Copyright_LorriVik_g1145._g1149(text, "#End If") || Copyright_LorriVik_g1145._g1149(text, "#endif"))
                {
                    depth--;
                    if (depth == 0)
                    {
                        return i;
                    }
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Does nothing without a closing line. Sets the lines between the directive and the next
    /// #elif, #else or closing line to "ignore", leaving the directive. For a fully matched #if,
    /// the #else and closing line are ignored too, or only the closing line. A following #elif is
    /// instead rewritten to #if, so it and the shared closing line form a block of their own.
    /// </summary>
    private static void IgnoreConditionalBlock(bool isElif, List<string> lines, int lineIndex, bool fullyMatched)
    {
        int endIndex = _g1064._g1069(lines, lineIndex);
        if (endIndex == -1)
        {
            return;
        }
        int elseIndex;
        int elifIndex;
        if (Copyright_LorriVik_g1315._g1343(lines, lineIndex + 1, out elseIndex, out elifIndex))
        {
            if (elifIndex > -1)
            {
                if (!isElif)
                {
                    if (fullyMatched)
                    {
                        lines[elifIndex] = lines[elifIndex].Replace("#elif", "#if");
                    }
                }
                for (int i = lineIndex + 1; i < elifIndex; i++)
                {
                    lines[i] = "ignore";
                }
            }
            else
            {
                if (!isElif)
                {
                    if (fullyMatched)
                    {
                        lines[endIndex] = "ignore";
                        lines[elseIndex] = "ignore";
                    }
                }
                for (int j = lineIndex + 1; j < elseIndex; j++)
                {
                    lines[j] = "ignore";
                }
            }
            return;
        }
        if (!isElif)
        {
            if (fullyMatched)
            {
                lines[endIndex] = "ignore";
            }
        }
        for (int k = lineIndex + 1; k < endIndex; k++)
        {
            lines[k] = "ignore";
        }
    }
    /// <summary>
    /// Prefixes each line of the first branch with App's prefix, the marker and the line passed
    /// through _g1219, and sets any #else or #elif branch to "ignore". After an #if this runs
    /// through the closing line; after an #elif the closing line is kept for the rest of the chain.
    /// </summary>
    private static void MarkConditionalBlockForCopy(bool isElif, List<string> lines, int lineIndex, bool fullyMatched)
    {
        int endIndex = _g1064._g1069(lines, lineIndex);
        if (endIndex == -1)
        {
            return;
        }
        int elseIndex;
        int elifIndex;
        if (!Copyright_LorriVik_g1315._g1343(lines, lineIndex + 1, out elseIndex, out elifIndex))
        {
            if (!isElif)
            {
                if (fullyMatched)
                {
                    lines[endIndex] = "ignore";
                }
            }
            for (int i = lineIndex + 1; i < endIndex; i++)
            {
                lines[i] = App.Copyright_LorriVik_g15 + _g1064.CopyWithoutConversionMarker + Copyright_LorriVik_g1155._g1219(lines[i]);
            }
            return;
        }
        if (elifIndex > -1)
        {
            int lastIgnored;
            int j;
            if (isElif)
            {
                lastIgnored = endIndex - 1;
            }
            else
            {
                lastIgnored = endIndex;
            }
            for (j = elifIndex; j <= lastIgnored; j++)
            {
                lines[j] = "ignore";
            }
            for (int k = lineIndex + 1; k < elifIndex; k++)
            {
                lines[k] = App.Copyright_LorriVik_g15 + _g1064.CopyWithoutConversionMarker + Copyright_LorriVik_g1155._g1219(lines[k]);
            }
            return;
        }
        int lastIgnoredLine;
        if (isElif)
        {
            lastIgnoredLine = endIndex - 1;
        }
        else
        {
            lastIgnoredLine = endIndex;
        }
        for (int l = elseIndex; l <= lastIgnoredLine; l++)
        {
            lines[l] = "ignore";
        }
        for (int m = lineIndex + 1; m < elseIndex; m++)
        {
            lines[m] = App.Copyright_LorriVik_g15 + _g1064.CopyWithoutConversionMarker + Copyright_LorriVik_g1155._g1219(lines[m]);
        }
    }
}
