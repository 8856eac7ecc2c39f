using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// The main version's numbered names for the expression converter (g1645): the readable head part
/// (Copyright_LorriVik_g1645.cs) is reached through forwarders, and the members that no file holds
/// are written here from their call sites and the readable twins.
/// </summary>
internal static partial class Copyright_LorriVik_g1645
{
    #region Fields of the head part

    /// <summary>
    /// Stands in for a ':' of a conditional that is not expanded yet, so later colon searches skip it.
    /// </summary>
    public static readonly string _g1646 = "DorbevoConditionalColon";

    /// <summary>
    /// VB string values: a '+' next to one of them is a string concatenation.
    /// </summary>
    public static readonly string[] _g1647 = new string[] { "vbCrLf", "vbNewLine", "vbCr", "vbLf", "vbTab", "vbNullString", "vbNullChar", "vbBack", "vbFormFeed", "vbVerticalTab", "String.Empty" };

    /// <summary>
    /// ControlChars values: a '+' next to one of them is a string concatenation as well.
    /// </summary>
    private static readonly string[] ControlCharNames = new string[] { "ControlChars.CrLf", "ControlChars.NewLine", "ControlChars.Cr", "ControlChars.Lf", "ControlChars.Tab", "ControlChars.NullChar", "ControlChars.Back", "ControlChars.FormFeed", "ControlChars.VerticalTab", "ControlChars.Quote" };

    /// <summary>
    /// C# character literals that confuse the quote scans, with the placeholders they are hidden
    /// behind while other rewrites run.
    /// </summary>
    private static readonly Dictionary<string, string> EscapedCharPlaceholders = new Dictionary<string, string>
    {
        { "'\\''", "DorbevoEscapedSingleQuoteChar" },
        { "'\\\"'", "DorbevoEscapedDoubleQuoteChar" },
        { "'\\\\'", "DorbevoEscapedBackslashChar" },
    };

    /// <summary>
    /// Characters that, just before an operand, show that it already belongs to another comparison.
    /// </summary>
    private static readonly char[] ComparisonOperatorChars = new char[] { '=', '!', '<', '>' };

    /// <summary>
    /// Lines starting with this text (preprocessor directives) keep their comparison operators.
    /// </summary>
    private static readonly string DirectivePrefix = "#";

    #endregion

    #region Numbered names of the readable head part

    public static void _g1654(ref string line, ref List<string> expandedLines, bool forceInline)
    {
        ConvertConditionalOperator(ref line, ref expandedLines, forceInline);
    }

    public static void Copyright_LorriVik_g1655(ref string line, string originalLine, List<string> expandedLines, bool isDeclaration, List<string> output, ref int insertIndex)
    {
        InsertExpandedLines(ref line, originalLine, expandedLines, isDeclaration, output, ref insertIndex);
    }

    /// <summary>
    /// String concatenation after calls of string-returning methods (final pass).
    /// </summary>
    public static void _g1659(ref string line)
    {
        ConvertStringMethodConcatenation(ref line);
    }

    /// <summary>
    /// String concatenation: '+' next to string values becomes '&amp;' (final pass).
    /// </summary>
    public static void Copyright_LorriVik_g1660(ref string line)
    {
        ConvertStringConcatenation(ref line);
    }

    /// <summary>
    /// Character literals: 'c' becomes "c"c (main pass, after the operator rewrites).
    /// </summary>
    public static void _g1673(ref string line)
    {
        ConvertCharLiterals(ref line);
    }

    #endregion

    #region Private helpers of the head part

    /// <summary>
    /// Finds where the condition of the conditional whose '?' is at questionIndex begins: the scan
    /// goes left over balanced brackets and stops after an assignment, an opening bracket, a comma,
    /// a lambda arrow or a keyword such as return.
    /// </summary>
    private static void FindConditionStart(string line, int questionIndex, out int startIndex)
    {
        int depth = 0;
        int i = questionIndex - 1;
        for (; i >= 0; i--)
        {
            char ch = line[i];
            if (ch == '"' || ch == '\'')
            {
                // skip back over a literal
                int open = line.LastIndexOf(ch, Math.Max(i - 1, 0));
                while (open > 0 && line[open - 1] == '\\' && ch == '\'')
                    open = line.LastIndexOf(ch, open - 1);
                if (open < 0)
                    break;
                i = open;
                continue;
            }
            if (ch == ')' || ch == ']' || ch == '}')
            {
                depth++;
                continue;
            }
            if (ch == '(' || ch == '[' || ch == '{')
            {
                if (depth == 0)
                    break;
                depth--;
                continue;
            }
            if (depth > 0)
                continue;
            if (ch == ',' || ch == ';')
                break;
            if (ch == '>' && i > 0 && line[i - 1] == '=')
                break; // lambda arrow
            if (ch == '=')
            {
                char before = i > 0 ? line[i - 1] : '\0';
                char after = i + 1 < line.Length ? line[i + 1] : '\0';
                // comparison operators belong to the condition
                if (after == '=' || before == '=' || before == '!' || before == '<' || before == '>')
                    continue;
                break; // assignment (also compound assignments)
            }
            if (ch == '?' && i + 1 < line.Length && line[i + 1] == '?')
                break;
            if (ch == ':' )
                break;
            if (ch == '?')
                break; // an enclosing conditional's '?'
        }
        int start = i + 1;
        // a keyword that starts the statement is not part of the condition
        string rest = line.Substring(start);
        string trimmed = rest.TrimStart();
        foreach (string keyword in new string[] { "return", "yield return", "throw", "await", "Return", "Throw", "Await" })
        {
            if (trimmed.StartsWith(keyword + " ", StringComparison.Ordinal))
            {
                start += rest.Length - trimmed.Length + keyword.Length;
                break;
            }
        }
        while (start < questionIndex && line[start] == ' ')
            start++;
        startIndex = start;
    }

    /// <summary>
    /// Finds the last character (inclusive) of the false branch of a conditional whose ':' is at
    /// colonIndex: the branch ends before an unmatched closing bracket, a comma or semicolon at its
    /// own level, or at the end of the line.
    /// </summary>
    private static void FindConditionalEnd(string line, int colonIndex, out int endIndex)
    {
        int depth = 0;
        int i = colonIndex + 1;
        for (; i < line.Length; i++)
        {
            char ch = line[i];
            if (ch == '"')
            {
                int end = StringFunctions.StringLiteralEnd(line, i);
                if (end > i)
                {
                    i = end;
                    continue;
                }
            }
            if (ch == '\'')
            {
                int end = StringFunctions.CharLiteralEnd(line, i);
                if (end > i)
                {
                    i = end;
                    continue;
                }
            }
            if (ch == '(' || ch == '[' || ch == '{')
            {
                depth++;
                continue;
            }
            if (ch == ')' || ch == ']' || ch == '}')
            {
                if (depth == 0)
                    break;
                depth--;
                continue;
            }
            if (depth == 0 && (ch == ',' || ch == ';'))
                break;
        }
        int last = i - 1;
        while (last > colonIndex && line[last] == ' ')
            last--;
        endIndex = last;
    }


    /// <summary>
    /// Returns the VB expression for an escaped character (given by its escape letter, as in \n, or
    /// as the control character itself). In a string (isString) the VB string constants are used,
    /// otherwise the ControlChars members, which are of type Char. Returns "" when there is none.
    /// </summary>
    private static string GetCharExpression(char character, bool isString)
    {
        switch (character)
        {
            case 'n':
            case '\n':
                return isString ? "vbLf" : "ControlChars.Lf";
            case 'r':
            case '\r':
                return isString ? "vbCr" : "ControlChars.Cr";
            case 't':
            case '\t':
                return isString ? "vbTab" : "ControlChars.Tab";
            case '0':
            case '\0':
                return isString ? "vbNullChar" : "ControlChars.NullChar";
            case 'b':
            case '\b':
                return isString ? "vbBack" : "ControlChars.Back";
            case 'f':
            case '\f':
                return isString ? "vbFormFeed" : "ControlChars.FormFeed";
            case 'v':
            case '\v':
                return isString ? "vbVerticalTab" : "ControlChars.VerticalTab";
            case 'a':
            case '\a':
                return isString ? "ChrW(7).ToString()" : "ChrW(7)";
        }
        return "";
    }


    /// <summary>
    /// Reads the hex digits of a \u, \x or \U escape.
    /// </summary>
    private static string GetHexDigits(string line, int startIndex)
    {
        return _g1662(line, startIndex);
    }

    /// <summary>
    /// Numeric character codes in conversion calls to Char become ChrW: CChar(65) gives ChrW(65).
    /// </summary>
    private static void ConvertCharCasts(ref string line)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, "CChar(", index + 1, false, true)) > -1)
        {
            if (App._g21)
                return;
            int open = index + "CChar".Length;
            int close = DelimiterHelper.FindClosing(line, open, _g231.Round);
            if (close == -1)
                continue;
            string argument = line.Substring(open + 1, close - open - 1).Trim();
            if (argument.Length > 0 && (char.IsDigit(argument[0]) || argument.StartsWith("&H", StringComparison.Ordinal)))
            {
                StringFunctions.ReplaceAt(ref line, index, "CChar".Length, "ChrW");
            }
        }
    }

    /// <summary>
    /// Character arithmetic: a VB character literal next to '+' or '-' with a number on the other
    /// side is turned into its code with AscW, since VB does not do arithmetic on Char values.
    /// </summary>
    private static void ConvertCharComparisons(ref string line)
    {
        int index = -1;
        while ((index = line.IndexOf("\"c", index + 1, StringComparison.Ordinal)) > -1)
        {
            if (App._g21)
                return;
            int end = index + 1; // the 'c'
            if (end + 1 < line.Length && CharacterExtensionMethods.IsIdentifierCharacter(line[end + 1]))
                continue;
            // find the opening quote of the literal
            int open = line.LastIndexOf('"', index - 1);
            if (open < 0)
                continue;
            if (open > 0 && line[open - 1] == '"')
                open = line.LastIndexOf('"', open - 2); // """"c
            if (open < 0)
                continue;
            string literal = line.Substring(open, end - open + 1);
            char before = StringFunctions.PreviousNonWhiteChar(line, open - 1);
            char after = StringFunctions.NextNonWhiteChar(line, end + 1);
            bool arithmetic = false;
            if (after == '+' || after == '-')
            {
                int operand = StringFunctions.NextNonWhiteIndex(line, line.IndexOfAny(new[] { '+', '-' }, end + 1) + 1);
                arithmetic = operand > -1 && char.IsDigit(line[operand]);
            }
            if (!arithmetic && (before == '+' || before == '-'))
            {
                int opIndex = line.LastIndexOfAny(new[] { '+', '-' }, open - 1);
                int operandEnd = opIndex - 1;
                while (operandEnd >= 0 && line[operandEnd] == ' ')
                    operandEnd--;
                arithmetic = operandEnd >= 0 && char.IsDigit(line[operandEnd]);
            }
            if (arithmetic && !(open >= 5 && line.Substring(0, open).TrimEnd().EndsWith("AscW(", StringComparison.Ordinal)))
            {
                StringFunctions.ReplaceAt(ref line, open, literal.Length, "AscW(" + literal + ")");
                index = open + literal.Length + 5;
            }
        }
    }

    #endregion

    #region Members no file holds

    /// <summary>
    /// The last rewrite of the final pass: C# keywords left in the VB text are given their VB
    /// spelling (null, true, false, this, base).
    /// </summary>
    public static void _g1649(ref string line)
    {
        if (line.Trim().Length == 0)
            return;
        StringFunctions.ReplaceWordNotMember(ref line, Keywords.CSNull, "Nothing", true, false, true);
        StringFunctions.ReplaceWordNotMember(ref line, "true", "True", true, false, true);
        StringFunctions.ReplaceWordNotMember(ref line, "false", "False", true, false, true);
        StringFunctions.ReplaceWordNotMember(ref line, Keywords.CSThis + ".", "Me.", true, false, true);
        StringFunctions.ReplaceWordNotMember(ref line, "base.", "MyBase.", true, false, true);
    }

    /// <summary>
    /// True when the VB line uses a member of Microsoft.VisualBasic (the VB runtime functions and
    /// constants the conversion writes), so the Imports statement is needed.
    /// </summary>
    public static bool _g1652(string line)
    {
        string[] names = new string[] { "ChrW", "AscW", "Chr", "Asc", "vbCrLf", "vbCr", "vbLf", "vbTab", "vbNewLine", "vbNullChar", "vbNullString", "vbBack", "vbFormFeed", "vbVerticalTab", "ControlChars", "Strings", "Len", "Mid", "IIf", "Conversion", "Information", "Interaction", "DateAndTime", "VBMath" };
        foreach (string name in names)
        {
            int index = StringFunctions.IndexOfOutsideStringsNotMember(line, name, 0, false, true);
            if (index > -1)
            {
                char next = StringFunctions.NextNonWhiteChar(line, index + name.Length);
                bool isConstant = name.StartsWith("vb", StringComparison.Ordinal);
                if (isConstant || next == '(' || next == '.')
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Converts the type keywords and the this/base references of a non-header line: int becomes
    /// Integer, this becomes Me, base becomes MyBase.
    /// </summary>
    public static void _g1653(ref string line, string currentTypeName)
    {
        _g1738._g1751(ref line);
        StringFunctions.ReplaceWordNotMember(ref line, Keywords.CSThis, "Me", true, false, true);
        StringFunctions.ReplaceWordNotMember(ref line, "base", "MyBase", true, false, true);
    }

    /// <summary>
    /// A one-line embedded statement after an if header, "if (x) y;", becomes the VB single-line
    /// form "If x Then y".
    /// </summary>
    public static void _g1667(ref string line, List<string> lines, int lineIndex, StringBuilder builder, string contextName)
    {
        string trimmed = line.TrimStart();
        if (!(trimmed.StartsWith("if (", StringComparison.Ordinal) || trimmed.StartsWith("if(", StringComparison.Ordinal)))
            return;
        int open = line.IndexOf('(');
        int close = DelimiterHelper.FindClosing(line, open, _g231.Round);
        if (close == -1 || close == line.TrimEnd().Length - 1)
            return; // a block header, or not a complete condition
        string condition = line.Substring(open + 1, close - open - 1).Trim();
        string statement = line.Substring(close + 1).Trim().TrimEnd(';', ' ');
        if (statement.Length == 0 || statement.StartsWith("{", StringComparison.Ordinal))
            return;
        line = StringFunctions.LeadingWhitespace(line) + "If " + condition + " Then " + statement;
    }

    /// <summary>
    /// switch (x) becomes Select Case x.
    /// </summary>
    public static void _g1668(ref string line)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string trimmed = line.Trim().TrimEnd('{', ' ');
        int open = trimmed.IndexOf('(');
        if (open == -1)
        {
            line = indent + Keywords.VBSelectCase + " " + trimmed.Substring(Keywords.CSSwitch.Length).Trim();
            return;
        }
        int close = DelimiterHelper.FindClosing(trimmed, open, _g231.Round);
        string subject = close > open ? trimmed.Substring(open + 1, close - open - 1).Trim() : trimmed.Substring(open + 1).Trim();
        line = indent + Keywords.VBSelectCase + " " + subject;
    }

    /// <summary>
    /// A loop header: while (c) becomes While c, do becomes Do, and for (init; cond; step) becomes
    /// For v = a To b [Step s] when it counts over an integer range, or else the initializer, a
    /// While loop and the step kept on the block for its end. The block is pushed.
    /// </summary>
    public static void Copyright_LorriVik_g1670(ref string line, _g1882 state, ref bool closeBlocks)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string trimmed = line.Trim().TrimEnd(';', ' ');
        if (trimmed.StartsWith("while", StringComparison.Ordinal))
        {
            int open = trimmed.IndexOf('(');
            int close = DelimiterHelper.FindClosing(trimmed, open, _g231.Round);
            string condition = close > open ? trimmed.Substring(open + 1, close - open - 1).Trim() : trimmed.Substring(open + 1).Trim();
            line = indent + "While " + condition;
            state._g1884.Push(new _g1852(_g1846.WhileBlock, indent, (Copyright_LorriVik_g1070)null));
            return;
        }
        if (trimmed == Keywords.CSDo)
        {
            line = indent + "Do";
            state._g1884.Push(new _g1852(_g1846.DoWhileBlock, indent, (Copyright_LorriVik_g1070)null));
            return;
        }
        if (trimmed.StartsWith("for", StringComparison.Ordinal))
        {
            int open = trimmed.IndexOf('(');
            int close = DelimiterHelper.FindClosing(trimmed, open, _g231.Round);
            if (open == -1 || close == -1)
                return;
            string inner = trimmed.Substring(open + 1, close - open - 1);
            string[] parts = SplitForParts(inner);
            string init = parts[0].Trim(), condition = parts[1].Trim(), step = parts[2].Trim();
            string forLine;
            if (TryBuildForNext(init, condition, step, out forLine))
            {
                line = indent + forLine;
                state._g1884.Push(new _g1852(_g1846.ForBlock, indent, (Copyright_LorriVik_g1070)null));
                return;
            }
            // general form: initializer before a While loop; the step is kept for the end of the block
            StringBuilder text = new StringBuilder();
            foreach (string initPart in StringFunctions.SplitOutsideGroups(init, ','))
            {
                if (initPart.Trim().Length > 0)
                    text.Append(indent + initPart.Trim() + ";" + StringFunctions.NewLine);
            }
            text.Append(indent + "While " + (condition.Length > 0 ? condition : "true"));
            line = text.ToString();
            _g1852 block = new _g1852(_g1846.WhileBlock, indent, (Copyright_LorriVik_g1070)null);
            if (step.Length > 0)
            {
                // The text kept on the block closes it: the step statements, then End While.
                StringBuilder closing = new StringBuilder();
                foreach (string stepPart in StringFunctions.SplitOutsideGroups(step, ','))
                {
                    string stepLine = indent + stepPart.Trim();
                    _g1692(ref stepLine);
                    closing.Append(stepLine.Trim() + StringFunctions.NewLine + indent);
                }
                block._g1857 = closing.ToString() + "End While";
            }
            state._g1884.Push(block);
        }
    }

    private static string[] SplitForParts(string inner)
    {
        string[] result = new string[] { "", "", "" };
        int part = 0;
        int depth = 0;
        StringBuilder current = new StringBuilder();
        for (int i = 0; i < inner.Length; i++)
        {
            char ch = inner[i];
            if (ch == '"')
            {
                int end = StringFunctions.StringLiteralEnd(inner, i);
                if (end > i)
                {
                    current.Append(inner, i, end - i + 1);
                    i = end;
                    continue;
                }
            }
            if (ch == '(' || ch == '[' || ch == '{') depth++;
            if (ch == ')' || ch == ']' || ch == '}') depth--;
            if (ch == ';' && depth == 0 && part < 2)
            {
                result[part++] = current.ToString();
                current.Clear();
                continue;
            }
            current.Append(ch);
        }
        result[part] = current.ToString();
        return result;
    }

    /// <summary>
    /// Builds a VB For header from a counting C# for loop: "int i = 0", "i &lt; n", "i++".
    /// </summary>
    private static bool TryBuildForNext(string init, string condition, string step, out string forLine)
    {
        forLine = "";
        if (init.IndexOf(',') > -1 || condition.Length == 0 || step.Length == 0 || step.IndexOf(',') > -1)
            return false;
        int equals = init.IndexOf('=');
        if (equals == -1)
            return false;
        string left = init.Substring(0, equals).Trim();
        string start = init.Substring(equals + 1).Trim();
        string variable = CharacterExtensionMethods.LastIdentifier(left);
        string type = left.Length > variable.Length ? left.Substring(0, left.Length - variable.Length).Trim() : "";
        if (variable.Length == 0 || !CharacterExtensionMethods.IsValidIdentifier(variable))
            return false;
        string stepValue;
        string compactStep = StringExtensions.TrimAndRemoveSpaces(step);
        if (compactStep == variable + "++" || compactStep == "++" + variable || compactStep == variable + "+=1")
            stepValue = "1";
        else if (compactStep == variable + "--" || compactStep == "--" + variable || compactStep == variable + "-=1")
            stepValue = "-1";
        else if (compactStep.StartsWith(variable + "+=", StringComparison.Ordinal))
            stepValue = compactStep.Substring(variable.Length + 2);
        else if (compactStep.StartsWith(variable + "-=", StringComparison.Ordinal))
            stepValue = "-" + compactStep.Substring(variable.Length + 2);
        else
            return false;
        string compactCondition = condition.Trim();
        string bound;
        string[] operators = stepValue.StartsWith("-", StringComparison.Ordinal) ? new[] { ">=", ">" } : new[] { "<=", "<" };
        string op = null;
        bound = null;
        foreach (string candidate in operators)
        {
            string prefix = variable + " " + candidate;
            string prefixTight = variable + candidate;
            if (compactCondition.StartsWith(prefix, StringComparison.Ordinal))
            {
                op = candidate;
                bound = compactCondition.Substring(prefix.Length).Trim();
                break;
            }
            if (compactCondition.StartsWith(prefixTight, StringComparison.Ordinal) && !compactCondition.StartsWith(prefixTight + "=", StringComparison.Ordinal))
            {
                op = candidate;
                bound = compactCondition.Substring(prefixTight.Length).Trim();
                break;
            }
        }
        if (op == null || bound.Length == 0 || bound.IndexOf("&&", StringComparison.Ordinal) > -1 || bound.IndexOf("||", StringComparison.Ordinal) > -1)
            return false;
        if (op == "<")
            bound = bound + " - 1";
        else if (op == ">")
            bound = bound + " + 1";
        string declared = type.Length > 0 && type != "var" ? variable + " As " + _g1823._g1839(type) : variable;
        if (type == "var")
            declared = variable;
        forLine = "For " + declared + " = " + start + " To " + bound + (stepValue == "1" ? "" : " Step " + stepValue);
        return true;
    }

    /// <summary>
    /// The end of a do-while loop, "} while (c);" or "while (c);", becomes "Loop While c".
    /// </summary>
    public static void _g1671(ref string line, bool closesBrace, _g1852 block, StringBuilder builder)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string trimmed = line.Trim().TrimEnd(';', ' ');
        if (trimmed.StartsWith("}", StringComparison.Ordinal))
            trimmed = trimmed.Substring(1).Trim();
        int open = trimmed.IndexOf('(');
        int close = open > -1 ? DelimiterHelper.FindClosing(trimmed, open, _g231.Round) : -1;
        string condition = close > open && open > -1 ? trimmed.Substring(open + 1, close - open - 1).Trim() : trimmed.Substring(Keywords.CSWhile.Length).Trim();
        line = indent + "Loop While " + condition;
    }

    /// <summary>
    /// A compound null-coalescing assignment "x ??= y" becomes "If x Is Nothing Then x = y".
    /// </summary>
    public static void Copyright_LorriVik_g1685(ref string line)
    {
        int index = StringFunctions.IndexOfOutsideStrings(line, "??=", 0, true, true);
        if (index == -1)
            return;
        string target = line.Substring(0, index).Trim();
        string value = line.Substring(index + 3).Trim().TrimEnd(';', ' ');
        if (target.Length == 0 || value.Length == 0)
            return;
        line = StringFunctions.LeadingWhitespace(line) + "If " + target + " Is Nothing Then " + target + " = " + value;
    }

    /// <summary>
    /// Records that a member was renamed (the rename list of the conversion) and adds a note.
    /// </summary>
    public static void _g1686(string memberName, bool isHandler, _g1644 kind)
    {
        if (string.IsNullOrEmpty(memberName))
            return;
        renamedMembers[memberName] = kind;
    }

    private static readonly Dictionary<string, _g1644> renamedMembers = new Dictionary<string, _g1644>();

    /// <summary>
    /// Resolves a member name (a handler name) against the renamed members of the conversion.
    /// kind is None when the name is not a renamed member.
    /// </summary>
    public static void _g1687(bool qualified, string name, bool isHandler, string currentMember, bool isStatic, int argumentCount, out _g1644 kind)
    {
        kind = _g1644.None;
        if (string.IsNullOrEmpty(name))
            return;
        if (renamedMembers.TryGetValue(name, out kind))
            return;
        string newName;
        if (_g2191._g1262(name, out newName, out kind))
            return;
        kind = _g1644.None;
    }

    /// <summary>
    /// The null-coalescing operator: "a ?? b" becomes "If(a, b)".
    /// </summary>
    public static void Copyright_LorriVik_g1690(ref string line)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, "??", index + 1, true, true)) > -1)
        {
            if (App._g21)
                return;
            if (index + 2 < line.Length && line[index + 2] == '=')
                continue;
            string left = Copyright_LorriVik_g1315._g1354(line, index, _g1306.None).Trim();
            string right = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(line, index + 1, _g1306.None).Trim();
            if (left.Length == 0 || right.Length == 0)
                continue;
            int leftStart = StringExtensions.LastIndexOfExact(line, left, index);
            int rightStart = StringExtensions.IndexOfExact(line, right, index + 2);
            if (leftStart == -1 || rightStart == -1)
                continue;
            int length = rightStart + right.Length - leftStart;
            StringFunctions.ReplaceAt(ref line, leftStart, length, "If(" + left + ", " + right + ")");
            index = leftStart;
        }
    }

    /// <summary>
    /// dynamic becomes Object; the conversion then needs Option Strict Off.
    /// </summary>
    public static void _g1691(ref string line)
    {
        if (StringFunctions.IndexOfOutsideStringsNotMember(line, "dynamic", 0, false, true) > -1)
        {
            _g1823._g1828 = true;
            StringFunctions.ReplaceWordNotMember(ref line, "dynamic", "Object", true, false, true);
        }
    }

    /// <summary>
    /// Increment and decrement statements left in the VB text: "x++" and "++x" become "x += 1",
    /// "x--" and "--x" become "x -= 1".
    /// </summary>
    public static void _g1692(ref string line)
    {
        string trimmed = line.Trim();
        if (trimmed.Length < 3)
            return;
        string indent = StringFunctions.LeadingWhitespace(line);
        string target = null, op = null;
        if (trimmed.EndsWith("++", StringComparison.Ordinal) || trimmed.EndsWith("--", StringComparison.Ordinal))
        {
            target = trimmed.Substring(0, trimmed.Length - 2).Trim();
            op = trimmed.EndsWith("++", StringComparison.Ordinal) ? "+=" : "-=";
        }
        else if (trimmed.StartsWith("++", StringComparison.Ordinal) || trimmed.StartsWith("--", StringComparison.Ordinal))
        {
            target = trimmed.Substring(2).Trim();
            op = trimmed.StartsWith("++", StringComparison.Ordinal) ? "+=" : "-=";
        }
        if (target == null || target.Length == 0 || target.IndexOf(' ') > -1 && !target.Contains("("))
            return;
        if (StringFunctions.IsInString(line, line.Length - 1))
            return;
        line = indent + target + " " + op + " 1";
    }

    /// <summary>
    /// True when a default label falls into following case labels: the default label is moved
    /// below them (VB's Case Else must come last), so the line is to be read again.
    /// </summary>
    public static bool _g1693(List<string> lines, int lineIndex)
    {
        int next = Copyright_LorriVik_g1315._g1344(lines, lineIndex + 1);
        int lastLabel = -1;
        while (next > -1 && IsCaseLabel(lines[next]))
        {
            lastLabel = next;
            next = Copyright_LorriVik_g1315._g1344(lines, next + 1);
        }
        if (lastLabel == -1)
            return false;
        string defaultLine = lines[lineIndex];
        lines.RemoveAt(lineIndex);
        lines.Insert(lastLabel, defaultLine);
        return true;
    }

    /// <summary>
    /// Case labels falling straight into a default label are dropped: Case Else covers them.
    /// </summary>
    public static void _g1694(List<string> lines, int lineIndex)
    {
        int previous = Copyright_LorriVik_g1315._g1348(lines, lineIndex - 1);
        while (previous > -1 && IsCaseLabel(lines[previous]))
        {
            lines[previous] = "";
            previous = Copyright_LorriVik_g1315._g1348(lines, previous - 1);
        }
    }

    private static bool IsCaseLabel(string line)
    {
        string trimmed = line.Trim();
        return trimmed.StartsWith(Keywords.CSCase + " ", StringComparison.Ordinal) && trimmed.EndsWith(":", StringComparison.Ordinal);
    }

    /// <summary>
    /// Final-pass keyword rewrites: default(T) and default become Nothing, nameof becomes NameOf.
    /// </summary>
    public static void Copyright_LorriVik_g1695(ref string line)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, "default(", index + 1, false, true)) > -1)
        {
            int open = index + "default".Length;
            int close = DelimiterHelper.FindClosing(line, open, _g231.Round);
            if (close == -1)
                break;
            StringFunctions.ReplaceAt(ref line, index, close - index + 1, "Nothing");
        }
        StringFunctions.ReplaceWordNotMember(ref line, "nameof(", "NameOf(", true, false, true);
        string trimmed = line.TrimEnd();
        if (trimmed.EndsWith(" = default", StringComparison.Ordinal) || trimmed.EndsWith("Return default", StringComparison.Ordinal))
            line = trimmed.Substring(0, trimmed.Length - "default".Length) + "Nothing";
    }

    /// <summary>
    /// The VB conversion function for a cast to the given type, or "" when the type has none here
    /// (the unsigned types are chosen by the caller).
    /// </summary>
    private static string ConversionFunctionFor(string targetType)
    {
        switch (targetType.Trim())
        {
            case "int": case "Integer": case "System.Int32": case "Int32": return "CInt";
            case "long": case "Long": case "System.Int64": case "Int64": return "CLng";
            case "short": case "Short": case "System.Int16": case "Int16": return "CShort";
            case "byte": case "Byte": case "System.Byte": return "CByte";
            case "sbyte": case "SByte": case "System.SByte": return "CSByte";
            case "double": case "Double": case "System.Double": return "CDbl";
            case "float": case "Single": case "System.Single": return "CSng";
            case "decimal": case "Decimal": case "System.Decimal": return "CDec";
            case "bool": case "Boolean": case "System.Boolean": return "CBool";
            case "char": case "Char": case "System.Char": return "CChar";
            case "string": case "String": case "System.String": return "CStr";
            case "object": case "Object": case "System.Object": return "CObj";
            case "DateTime": case "System.DateTime": case "Date": return "CDate";
        }
        return "";
    }

    #endregion
}
