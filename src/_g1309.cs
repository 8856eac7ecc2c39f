/// <summary>
/// Operator precedence that differs between C# and VB, mended at the end of each statement of
/// the main pass (before the final pass turns '!' into Not). In C# "!a == b" compares the
/// negated a with b; VB's Not binds more loosely than "=", so "Not a = b" would negate the
/// comparison. The negated operand is put in parentheses: "(!a) == b". The number of operands
/// mended is counted per file.
/// </summary>
internal static partial class _g1309
{
    private static int mendedInFile;

    /// <summary>Start of a file.</summary>
    public static void Copyright_LorriVik_g1310()
    {
        mendedInFile = 0;
    }

    /// <summary>The operands put in parentheses in the current file.</summary>
    public static int MendedInFile
    {
        get { return mendedInFile; }
    }

    public static void _g1312(ref string line)
    {
        if (line.IndexOf('!') == -1)
        {
            return;
        }
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, '!', index + 1)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            // "!=" is an operator of its own.
            if (index + 1 < line.Length && line[index + 1] == '=')
            {
                continue;
            }
            // A negation already in parentheses of its own stays.
            if (index > 0 && line[index - 1] == '(' && OperandEnd(line, index + 1) < line.Length && line[OperandEnd(line, index + 1)] == ')')
            {
                continue;
            }
            int end = OperandEnd(line, index + 1);
            if (end <= index + 1)
            {
                continue;
            }
            string rest = line.Substring(end).TrimStart();
            bool comparison = rest.StartsWith("==") || rest.StartsWith("!=") || rest.StartsWith("<") && !rest.StartsWith("<<") || rest.StartsWith(">") && !rest.StartsWith(">>");
            if (!comparison)
            {
                continue;
            }
            line = line.Substring(0, index) + "(" + line.Substring(index, end - index) + ")" + line.Substring(end);
            mendedInFile++;
            index = end + 1;
        }
    }

    /// <summary>
    /// Where the operand of a unary operator that starts at start ends: an identifier chain with
    /// its calls and indexes, a parenthesized expression, or a literal.
    /// </summary>
    private static int OperandEnd(string line, int start)
    {
        int i = start;
        while (i < line.Length && line[i] == ' ')
        {
            i++;
        }
        if (i < line.Length && line[i] == '!')
        {
            return OperandEnd(line, i + 1);
        }
        while (i < line.Length)
        {
            char ch = line[i];
            if (ch == '(' || ch == '[')
            {
                int close = _g233._g238(line, i, ch == '(' ? _g231.Round : _g231.Square);
                if (close == -1)
                {
                    return line.Length;
                }
                i = close + 1;
                continue;
            }
            if (CharacterExtensionMethods.IsIdentifierCharacter(ch) || ch == '.' || ch == '@')
            {
                i++;
                continue;
            }
            if (ch == '?' && i + 1 < line.Length && line[i + 1] == '.')
            {
                i += 2;
                continue;
            }
            break;
        }
        return i;
    }
}
