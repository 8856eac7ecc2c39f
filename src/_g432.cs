using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Statement-level helpers of the main version (g432): block bodies and braces, control-statement
/// headers, casts and hexadecimal escapes.
/// </summary>
internal static partial class _g432
{
    /// <summary>
    /// Comments out an unsupported line; when it opens a block, the whole block to its closing
    /// brace is commented out too.
    /// </summary>
    public static void _g437(ref string line, List<string> lines, int lineIndex)
    {
        bool hasBody = _g441(line, lines, lineIndex);
        line = Copyright_LorriVik_g1315._g1331(line);
        if (!hasBody || lines == null)
            return;
        int depth = CountBraces(line);
        for (int index = lineIndex + 1; index < lines.Count; index++)
        {
            string current = lines[index];
            depth += CountBraces(current);
            lines[index] = Copyright_LorriVik_g1315._g1331(current);
            if (depth <= 0 && current.IndexOf('}') > -1)
                break;
        }
    }

    private static int CountBraces(string line)
    {
        int count = 0;
        for (int i = 0; i < line.Length; i++)
        {
            if (line[i] == '"')
            {
                int end = StringFunctions.StringLiteralEnd(line, i);
                if (end > i) { i = end; continue; }
            }
            if (line[i] == '\'')
            {
                int end = StringFunctions.CharLiteralEnd(line, i);
                if (end > i) { i = end; continue; }
            }
            if (line[i] == '/' && i + 1 < line.Length && line[i + 1] == '/')
                break;
            if (line[i] == '{') count++;
            else if (line[i] == '}') count--;
        }
        return count;
    }

    /// <summary>
    /// True when the line opens a block: it ends with '{', or the next code line is '{'.
    /// </summary>
    public static bool _g441(string line, List<string> lines, int lineIndex)
    {
        if (line.TrimEnd().EndsWith("{", StringComparison.Ordinal))
            return true;
        if (lines == null)
            return false;
        int next = Copyright_LorriVik_g1315._g1344(lines, lineIndex + 1);
        return next > -1 && lines[next].TrimStart().StartsWith("{", StringComparison.Ordinal);
    }

    /// <summary>
    /// True when the line closes a block.
    /// </summary>
    public static bool _g442(string line)
    {
        return line.TrimStart().StartsWith("}", StringComparison.Ordinal);
    }

    /// <summary>
    /// Searches the lines from startIndex on for the text; index is the line found, or -1.
    /// </summary>
    public static bool _g446(List<string> lines, string text, int startIndex, bool anywhere, bool matchCase, out int index)
    {
        for (int i = Math.Max(startIndex, 0); i < lines.Count; i++)
        {
            if (StringFunctions.IndexOfOutsideStrings(lines[i], text, 0, anywhere, matchCase) > -1)
            {
                index = i;
                return true;
            }
        }
        index = -1;
        return false;
    }

    /// <summary>
    /// The index of the line holding the unmatched '{' that opens the block around lineIndex, or -1.
    /// </summary>
    public static int _g457(List<string> lines, int lineIndex)
    {
        int depth = 0;
        for (int index = lineIndex; index >= 0; index--)
        {
            string line = lines[index];
            for (int i = line.Length - 1; i >= 0; i--)
            {
                if (line[i] == '}')
                    depth++;
                else if (line[i] == '{')
                {
                    if (depth == 0)
                        return index;
                    depth--;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// The character of a hexadecimal escape's digits, or '\0' when they are not hexadecimal.
    /// </summary>
    public static char _g458(string hexDigits)
    {
        int value;
        if (int.TryParse(hexDigits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value) && value >= 0 && value <= char.MaxValue)
            return (char)value;
        return '\0';
    }

    /// <summary>
    /// True when word, at index, is the type argument of a conversion call: "DirectCast(x, Foo)".
    /// </summary>
    public static bool Copyright_LorriVik_g465(string line, string word, int index)
    {
        return Copyright_LorriVik_g1645.Copyright_LorriVik_g465(line, word, index);
    }

    private static bool IsHeader(string line, string keyword)
    {
        string trimmed = line.Trim();
        if (!StringFunctions.StartsWithWord(trimmed, keyword, false, true))
            return false;
        int open = trimmed.IndexOf('(', keyword.Length);
        if (open == -1 || trimmed.Substring(keyword.Length, open - keyword.Length).Trim().Length > 0)
            return false;
        int close = DelimiterHelper.FindClosing(trimmed, open, _g231.Round);
        if (close == -1)
            return false;
        string after = trimmed.Substring(close + 1).Trim();
        return after.Length == 0 || after == "{";
    }

    /// <summary>
    /// True for an if header whose statement is a block: "if (x)".
    /// </summary>
    public static bool _g466(string line)
    {
        return IsHeader(line, Keywords.CSIf);
    }

    /// <summary>
    /// True for an else-if header: "else if (x)".
    /// </summary>
    public static bool _g467(string line)
    {
        string trimmed = line.Trim();
        if (!StringFunctions.StartsWithWord(trimmed, Keywords.CSElse, false, true))
            return false;
        return IsHeader(trimmed.Substring(Keywords.CSElse.Length), Keywords.CSIf);
    }

    /// <summary>
    /// True for a fixed statement header: "fixed (int* p = a)".
    /// </summary>
    public static bool _g469(string line)
    {
        return IsHeader(line, "fixed");
    }

    /// <summary>
    /// Recognizes loop lines: a while or for header, a lone do, or the "while (c);" that ends a do
    /// loop whose block is on top of the stack (closesBrace when written as "} while (c);").
    /// </summary>
    public static bool _g468(string line, bool endsWithSemicolon, Stack<_g1852> blocks, out bool startsLoop, out bool endsDoLoop, out bool closesBrace)
    {
        startsLoop = false;
        endsDoLoop = false;
        closesBrace = false;
        string trimmed = line.Trim();
        string compact = StringExtensions.TrimAndRemoveSpaces(trimmed);
        if (compact.StartsWith("}while(", StringComparison.Ordinal))
        {
            endsDoLoop = true;
            closesBrace = true;
            return true;
        }
        bool isWhile = compact.StartsWith("while(", StringComparison.Ordinal);
        if (isWhile && endsWithSemicolon && blocks != null && blocks.Count > 0 && blocks.Peek()._g1853 == _g1846.DoWhileBlock)
        {
            endsDoLoop = true;
            return true;
        }
        if (isWhile || compact.StartsWith("for(", StringComparison.Ordinal) || trimmed == Keywords.CSDo)
        {
            startsLoop = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Trims the line and reports whether a control header carries its statement on the same line
    /// ("if (x) y;"), which is then converted as an embedded statement.
    /// </summary>
    public static void _g471(ref string line, out bool hasEmbeddedStatement)
    {
        hasEmbeddedStatement = false;
        line = line.TrimEnd();
        string trimmed = line.Trim();
        foreach (string keyword in new string[] { Keywords.CSIf, Keywords.CSWhile, "for", "foreach", "lock", "using", "fixed" })
        {
            if (StringFunctions.StartsWithWord(trimmed, keyword, false, true))
            {
                int open = trimmed.IndexOf('(');
                int close = open > -1 ? DelimiterHelper.FindClosing(trimmed, open, _g231.Round) : -1;
                if (close > -1)
                {
                    string after = trimmed.Substring(close + 1).Trim();
                    hasEmbeddedStatement = after.Length > 0 && after != "{" && after != ";";
                }
                return;
            }
        }
    }

    /// <summary>
    /// Finds a cast at the '(' at position: "(Type)operand". castEnd is the index of the closing
    /// parenthesis, typeName the text inside it and operand the text of the cast operand (with its
    /// leading blanks). An empty parameter list followed by a lambda arrow counts too, with empty
    /// texts.
    /// </summary>
    public static bool _g479(ref string line, int position, out int castEnd, out string typeName, out string operand)
    {
        castEnd = -1;
        typeName = "";
        operand = "";
        if (position < 0 || position >= line.Length || line[position] != '(')
            return false;
        int close = DelimiterHelper.FindClosing(line, position, _g231.Round);
        if (close == -1)
            return false;
        string inner = line.Substring(position + 1, close - position - 1);
        string after = line.Substring(close + 1);
        if (inner.Trim().Length == 0)
        {
            if (after.TrimStart().StartsWith("=>", StringComparison.Ordinal) || after.TrimStart().StartsWith("->", StringComparison.Ordinal))
            {
                castEnd = close;
                return true;
            }
            return false;
        }
        if (!IsTypeText(inner.Trim()))
            return false;
        // a call or keyword before the '(' means these are arguments or a condition
        string before = line.Substring(0, position).TrimEnd();
        if (before.Length > 0)
        {
            char last = before[before.Length - 1];
            if (CharacterExtensionMethods.IsIdentifierCharacter(last))
            {
                string word = CharacterExtensionMethods.LastIdentifier(before);
                if (!IsOperatorKeyword(word))
                    return false;
            }
            else if (last == ')' || last == ']' || last == '>' && !before.EndsWith("=>", StringComparison.Ordinal))
            {
                return false;
            }
        }
        int operandStart = close + 1;
        while (operandStart < line.Length && line[operandStart] == ' ')
            operandStart++;
        if (operandStart >= line.Length)
            return false;
        char first = line[operandStart];
        bool keywordType = IsKeywordType(inner.Trim());
        bool startsOperand = CharacterExtensionMethods.IsIdentifierStartCharacter(first) || char.IsDigit(first) || first == '(' || first == '"' || first == '\'' || first == '@' || first == '!' || first == '~'
            || keywordType && (first == '-' || first == '+');
        if (!startsOperand)
            return false;
        if (CharacterExtensionMethods.IsIdentifierStartCharacter(first))
        {
            string word = CharacterExtensionMethods.FirstIdentifier(line.Substring(operandStart));
            if (word == Keywords.CSIs || word == "as" || word == "and" || word == "or")
                return false;
        }
        int operandEnd = FindOperandEnd(line, operandStart);
        if (operandEnd < operandStart)
            return false;
        castEnd = close;
        typeName = inner;
        operand = line.Substring(close + 1, operandEnd - close);
        return true;
    }

    private static bool IsOperatorKeyword(string word)
    {
        switch (word)
        {
            case "return": case "Return": case "yield": case "await": case "throw": case "in": case "else": case "case":
            case "And": case "Or": case "AndAlso": case "OrElse": case "Not": case "Xor": case "Mod":
                return true;
        }
        return false;
    }

    private static bool IsKeywordType(string type)
    {
        string trimmed = type.TrimEnd('?', '*', ' ');
        return _g1823.VbTypeKeyword(trimmed) != trimmed || trimmed == "object" || trimmed == "string";
    }

    /// <summary>
    /// True when the text reads as a type: qualified identifiers with optional generic arguments,
    /// array brackets, '?' or '*'.
    /// </summary>
    private static bool IsTypeText(string text)
    {
        int i = 0;
        bool expectName = true;
        while (i < text.Length)
        {
            char ch = text[i];
            if (expectName)
            {
                if (!CharacterExtensionMethods.IsIdentifierStartCharacter(ch) && ch != '@')
                    return false;
                while (i < text.Length && (CharacterExtensionMethods.IsIdentifierCharacter(text[i]) || text[i] == '@'))
                    i++;
                expectName = false;
                continue;
            }
            if (ch == '.')
            {
                expectName = true;
                i++;
                continue;
            }
            if (ch == '<')
            {
                int close = DelimiterHelper.FindGenericClose(text, i);
                if (close == -1)
                    return false;
                i = close + 1;
                continue;
            }
            if (ch == '[')
            {
                int close = text.IndexOf(']', i);
                if (close == -1 || text.Substring(i + 1, close - i - 1).Trim(',', ' ').Length > 0)
                    return false;
                i = close + 1;
                continue;
            }
            if (ch == '?' || ch == '*' || ch == ' ' && i + 1 < text.Length && (text[i + 1] == '*' || text[i + 1] == '['))
            {
                i++;
                continue;
            }
            return false;
        }
        if (expectName)
            return false;
        string name = CharacterExtensionMethods.FirstIdentifier(text);
        // a lone lower-case word that is no type keyword is taken for a variable: "(x) - 1"
        return true && !(name == text && char.IsLower(name[0]) && !IsKeywordType(name) && name != "var");
    }

    /// <summary>
    /// The index of the last character of the operand that starts at start: unary signs, a primary
    /// (identifier, literal or parenthesized part, which may itself be a cast) and its member,
    /// call and index suffixes.
    /// </summary>
    private static int FindOperandEnd(string line, int start)
    {
        int i = start;
        while (i < line.Length && (line[i] == '-' || line[i] == '+' || line[i] == '!' || line[i] == '~' || line[i] == ' '))
            i++;
        if (i >= line.Length)
            return -1;
        char ch = line[i];
        int end;
        if (ch == '(')
        {
            string copy = line;
            int innerEnd;
            string innerType, innerOperand;
            if (_g479(ref copy, i, out innerEnd, out innerType, out innerOperand) && innerType.Length > 0)
                return innerEnd + innerOperand.Length;
            end = DelimiterHelper.FindClosing(line, i, _g231.Round);
            if (end == -1)
                return -1;
        }
        else if (ch == '"' || ch == '@' && i + 1 < line.Length && line[i + 1] == '"')
        {
            end = StringFunctions.StringLiteralEnd(line, ch == '@' ? i + 1 : i);
            if (end == -1)
                return -1;
        }
        else if (ch == '\'')
        {
            end = StringFunctions.CharLiteralEnd(line, i);
            if (end == -1)
                return -1;
        }
        else if (char.IsDigit(ch))
        {
            end = i;
            while (end + 1 < line.Length && (char.IsLetterOrDigit(line[end + 1]) || line[end + 1] == '.' && end + 2 < line.Length && char.IsDigit(line[end + 2])))
                end++;
            return end;
        }
        else if (CharacterExtensionMethods.IsIdentifierStartCharacter(ch) || ch == '@')
        {
            end = i;
            while (end + 1 < line.Length && (CharacterExtensionMethods.IsIdentifierCharacter(line[end + 1]) || line[end + 1] == '@'))
                end++;
            if (line.Substring(i, end - i + 1) == Keywords.CSNew)
            {
                // new Type(...) or new Type[...]
                int next = end + 1;
                while (next < line.Length && line[next] != '(' && line[next] != '[' && line[next] != '{' && line[next] != ';' && line[next] != ',' && line[next] != ')')
                    next++;
                if (next < line.Length && (line[next] == '(' || line[next] == '['))
                {
                    end = DelimiterHelper.FindClosing(line, next, line[next] == '(' ? _g231.Round : _g231.Square);
                    if (end == -1)
                        return -1;
                }
                else
                    end = next - 1;
            }
        }
        else
        {
            return -1;
        }
        // member access, calls and indexers
        while (end + 1 < line.Length)
        {
            char next = line[end + 1];
            if (next == '.' && end + 2 < line.Length && CharacterExtensionMethods.IsIdentifierStartCharacter(line[end + 2]))
            {
                end += 2;
                while (end + 1 < line.Length && CharacterExtensionMethods.IsIdentifierCharacter(line[end + 1]))
                    end++;
            }
            else if (next == '(' || next == '[')
            {
                int close = DelimiterHelper.FindClosing(line, end + 1, next == '(' ? _g231.Round : _g231.Square);
                if (close == -1)
                    break;
                end = close;
            }
            else if (next == '+' && end + 2 < line.Length && line[end + 2] == '+' || next == '-' && end + 2 < line.Length && line[end + 2] == '-')
            {
                end += 2;
            }
            else
                break;
        }
        return end;
    }

    /// <summary>
    /// Makes sure the statement of the control header at lineIndex has braces: a single statement on
    /// the following line is wrapped in "{" and "}".
    /// </summary>
    public static void _g481(List<string> lines, int lineIndex)
    {
        if (lines == null || lineIndex < 0 || lineIndex >= lines.Count)
            return;
        string header = lines[lineIndex];
        if (header.TrimEnd().EndsWith("{", StringComparison.Ordinal) || header.TrimEnd().EndsWith(";", StringComparison.Ordinal))
            return;
        int next = Copyright_LorriVik_g1315._g1344(lines, lineIndex + 1);
        if (next == -1)
            return;
        string statement = lines[next].TrimStart();
        if (statement.StartsWith("{", StringComparison.Ordinal))
            return;
        int last = next;
        bool hasEmbedded;
        string copy = lines[next];
        _g471(ref copy, out hasEmbedded);
        if (!copy.TrimEnd().EndsWith(";", StringComparison.Ordinal) && !hasEmbedded)
        {
            // a nested header: brace it first, then close after its block
            _g481(lines, next);
            int open = Copyright_LorriVik_g1315._g1344(lines, next + 1);
            if (open > -1 && lines[open].TrimStart().StartsWith("{", StringComparison.Ordinal))
            {
                int depth = 0;
                for (int i = open; i < lines.Count; i++)
                {
                    depth += CountBraces(lines[i]);
                    if (depth <= 0)
                    {
                        last = i;
                        break;
                    }
                }
            }
            // an else part belongs to the nested statement
            int following = Copyright_LorriVik_g1315._g1344(lines, last + 1);
            if (following > -1 && StringFunctions.StartsWithWord(lines[following].Trim(), Keywords.CSElse, false, true))
            {
                _g481(lines, following);
                int elseOpen = Copyright_LorriVik_g1315._g1344(lines, following + 1);
                int depth = 0;
                for (int i = elseOpen; i > -1 && i < lines.Count; i++)
                {
                    depth += CountBraces(lines[i]);
                    if (depth <= 0)
                    {
                        last = i;
                        break;
                    }
                }
            }
        }
        string indent = StringFunctions.LeadingWhitespace(header);
        lines.Insert(last + 1, indent + "}");
        lines.Insert(lineIndex + 1, indent + "{");
        // An else or else-if branch of this statement is braced the same way; the closing brace
        // now stands at last + 2.
        int branch = Copyright_LorriVik_g1315._g1344(lines, last + 3);
        if (branch > -1 && StringFunctions.StartsWithWord(lines[branch].Trim(), Keywords.CSElse, false, true))
        {
            _g481(lines, branch);
        }
    }
}
