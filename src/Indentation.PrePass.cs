/// <summary>
/// CleanupPass's indentation helpers. Unit is the main version's one indent step (_g1561.g1585, which
/// StringFunctions.RepeatIndent and IndentToTabs use too).
/// </summary>
internal static partial class Indentation
{
    public static string Unit
    {
        get { return _g1561.Copyright_LorriVik_g1585; }
    }

    /// <summary>
    /// Turns every whitespace character in the line's indentation that is neither a space nor a tab
    /// (no-break space, form feed, vertical tab, zero-width marks) into a space, so the indentation
    /// is what StringFunctions.LeadingWhitespace measures. Tabs are left for the caller, which
    /// widens them to Unit.
    /// </summary>
    public static void NormalizeLine(ref string line)
    {
        int length = 0;
        while (length < line.Length && (char.IsWhiteSpace(line[length]) || line[length] == '\u200b' || line[length] == '\ufeff'))
        {
            length++;
        }
        if (length == 0)
        {
            return;
        }
        char[] indent = line.Substring(0, length).ToCharArray();
        bool changed = false;
        for (int i = 0; i < indent.Length; i++)
        {
            if (indent[i] != ' ' && indent[i] != '\t')
            {
                indent[i] = ' ';
                changed = true;
            }
        }
        if (changed)
        {
            line = new string(indent) + line.Substring(length);
        }
    }
}
