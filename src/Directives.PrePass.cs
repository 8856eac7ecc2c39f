using System.Collections.Generic;

/// <summary>
/// CleanupPass's checks of #region and conditional directives. Visual Basic refuses a region or a
/// conditional block that is not closed (or a close without its opening), so such a directive is
/// reported as handled and left out of the output; a balanced directive is not handled here and goes
/// on to the later passes. No file in the tree holds these checks; they are written here.
/// </summary>
internal static partial class Directives
{
    public static void HandleRegion(string line, List<string> lines, int index, out bool handled)
    {
        handled = false;
        string directive = Compact(line);
        if (StringFunctions.StartsWithWord(directive, "#region", false, true))
        {
            handled = !HasPartner(lines, index, 1, "#region", "#endregion");
        }
        else if (StringFunctions.StartsWithWord(directive, "#endregion", false, true))
        {
            handled = !HasPartner(lines, index, -1, "#endregion", "#region");
        }
    }

    public static void HandleConditional(string line, List<string> lines, int index, out bool handled)
    {
        handled = false;
        string directive = Compact(line);
        if (StringFunctions.StartsWithWord(directive, "#if", false, true))
        {
            handled = !HasPartner(lines, index, 1, "#if", "#endif");
        }
        else if (StringFunctions.StartsWithWord(directive, "#endif", false, true))
        {
            handled = !HasPartner(lines, index, -1, "#endif", "#if");
        }
        else if (StringFunctions.StartsWithWord(directive, "#elif", false, true) || StringFunctions.StartsWithWord(directive, "#else", false, true))
        {
            handled = !HasPartner(lines, index, -1, "#endif", "#if");
        }
    }

    /// <summary>
    /// The trimmed line with any spaces between '#' and the directive name removed ("# if X" gives
    /// "#if X").
    /// </summary>
    private static string Compact(string line)
    {
        string text = line.Trim();
        if (StringExtensions.StartsWith(text, '#'))
        {
            return "#" + text.Substring(1).TrimStart();
        }
        return text;
    }

    /// <summary>
    /// Walks from index in direction step (1 down, -1 up) for the partner directive at the same
    /// nesting depth: same opens a nested level and partner closes one; other directives are passed
    /// over. The directive at index itself is not counted.
    /// </summary>
    private static bool HasPartner(List<string> lines, int index, int step, string same, string partner)
    {
        int depth = 0;
        for (int i = index + step; i >= 0 && i < lines.Count; i += step)
        {
            string directive = Compact(lines[i]);
            if (!StringExtensions.StartsWith(directive, '#'))
            {
                continue;
            }
            if (StringFunctions.StartsWithWord(directive, partner, false, true))
            {
                if (depth == 0)
                {
                    return true;
                }
                depth--;
            }
            else if (StringFunctions.StartsWithWord(directive, same, false, true))
            {
                depth++;
            }
        }
        return false;
    }
}
