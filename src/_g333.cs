using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Statement conversions of the main version (g333) that no file holds; written from the main
/// pass's calls (_g1872.cs) and the readable twins, StatementConverter*.cs as ConversionPasses.cs
/// calls them:
///   _g339 = ConvertCollectionInitializers(ref line, kind): C# collection expressions
///           ("[1, 2]"); the brace initializers are the object creation's (_g912);
///   _g341 = AnalyzeSwitch(lines, index, ref state.SwitchCounter): the switch body's "goto case"
///           and "goto default" jumps, which VB has no form for, become jumps to labels;
///   _g342 = ConvertIncrementsAndDecrements (StatementConverter.cs): ++ and -- inside expressions;
///   _g343 = ConvertArrayCreation (StatementConverter.Expressions.cs): array sizes become upper bounds.
/// The line is C# text part way through the main pass: generic lists are already "(Of ...)",
/// "new" is still lowercase.
/// </summary>
internal static partial class _g333
{
    #region Collection expressions (_g339)

    /// <summary>
    /// C# collection expressions ("[1, 2, 3]", C# 12), which VB has no form for, become VB array
    /// literals or collection initializers, by the type the value is for: an array type, or an
    /// interface an array implements (IEnumerable, IList, IReadOnlyList...), takes the array
    /// literal "{1, 2, 3}"; any other declared type (List(Of Integer), HashSet...) a created
    /// collection, "New List(Of Integer) From {1, 2, 3}" ("New List(Of Integer)()" when empty). A
    /// value whose type the line does not tell (an argument, a plain assignment) becomes the array
    /// literal. lineType tells where the declared type stands: a field declaration is still in C#
    /// form here ("List(Of int) items = [1, 2]"), a local declaration in VB form ("Dim items As
    /// List(Of int) = [1, 2]"). A spread element ("..other") has no VB form: the expression is
    /// left as written. Object, collection and anonymous initializers in braces are the object
    /// creation's (_g912.Copyright_LorriVik_g915).
    /// </summary>
    public static void _g339(ref string line, Copyright_LorriVik_g345 lineType)
    {
        if (line.IndexOf('[') == -1)
        {
            return;
        }
        int open = -1;
        while ((open = StringFunctions.IndexOfOutsideStrings(line, '[', open + 1)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            if (!StartsExpression(line, open))
            {
                continue;
            }
            int close = DelimiterHelper.FindClosing(line, open, _g231.Square);
            if (close == -1)
            {
                return;
            }
            string content = line.Substring(open + 1, close - open - 1).Trim();
            List<string> elements = new List<string>();
            bool hasSpread = false;
            foreach (string part in StringFunctions.SplitOutsideGroups(content, ','))
            {
                string element = part.Trim();
                if (element.Length == 0)
                {
                    continue;
                }
                if (element.StartsWith("..", StringComparison.Ordinal))
                {
                    hasSpread = true;
                }
                elements.Add(element);
            }
            if (hasSpread)
            {
                continue;
            }
            string items = "{" + string.Join(", ", elements) + "}";
            string targetType = DeclaredTypeOf(line, open, lineType);
            string replacement;
            if (targetType.Length == 0 || IsArrayOrArrayInterface(targetType))
            {
                replacement = items;
            }
            else if (elements.Count == 0)
            {
                replacement = Keywords.CSNew + " " + targetType + "()";
            }
            else
            {
                replacement = Keywords.CSNew + " " + targetType + " From " + items;
            }
            line = line.Substring(0, open) + replacement + line.Substring(close + 1);
            open += replacement.Length - 1;
        }
    }

    /// <summary>
    /// Whether the '[' at index starts an expression (a collection expression) rather than an
    /// index, an array type or an attribute: it follows '=', '(', ',', '{', '?', ':', "=>" or
    /// return, and is not the first thing on the line.
    /// </summary>
    private static bool StartsExpression(string line, int index)
    {
        int previousIndex = index - 1;
        while (previousIndex >= 0 && line[previousIndex] == ' ')
        {
            previousIndex--;
        }
        if (previousIndex < 0)
        {
            return false;
        }
        char previous = line[previousIndex];
        if (previous == '=')
        {
            // "==", "!=", "<=" and ">=" compare; a plain '=' assigns.
            char before = previousIndex > 0 ? line[previousIndex - 1] : ' ';
            return before != '=' && before != '!' && before != '<' && before != '>';
        }
        if (previous == '>')
        {
            return previousIndex > 0 && line[previousIndex - 1] == '=';
        }
        if (previous == '(' || previous == ',' || previous == '{')
        {
            return true;
        }
        if (previous == '?' || previous == ':')
        {
            // "c ? [1] : [2]"; but "int?[]" is a type and "x?[0]" a null-conditional index.
            return previousIndex < index - 1;
        }
        string before2 = line.Substring(0, previousIndex + 1).TrimEnd();
        return StringFunctions.EndsWithWord(before2, "return", false, true) || StringFunctions.EndsWithWord(before2, "Return", false, true);
    }

    /// <summary>
    /// The type that the value at valueIndex is assigned to, when the line declares it: "Dim x As
    /// T = [" (VB form) gives T; for a field declaration in C# form, "T x = [" gives T. "" when
    /// the line does not tell.
    /// </summary>
    private static string DeclaredTypeOf(string line, int valueIndex, Copyright_LorriVik_g345 lineType)
    {
        string before = line.Substring(0, valueIndex).TrimEnd();
        if (!before.EndsWith("=", StringComparison.Ordinal) || before.EndsWith("==", StringComparison.Ordinal))
        {
            return "";
        }
        before = before.Substring(0, before.Length - 1).TrimEnd();
        // An assignment of its own inside the expression ("f(x = [1])") is no declaration.
        if (StringFunctions.IndexOfOutsideStrings(before, '=', 0) > -1 || StringFunctions.IndexOfOutsideStrings(before, '(', 0) > -1 && before.IndexOf("(Of ", StringComparison.Ordinal) == -1)
        {
            return "";
        }
        int asIndex = StringFunctions.LastIndexOfOutsideStrings(before, " As ", before.Length - 1, true, true);
        if (asIndex > -1)
        {
            return before.Substring(asIndex + " As ".Length).Trim();
        }
        if (lineType != Copyright_LorriVik_g345.FieldDeclaration)
        {
            return "";
        }
        // C# form: "modifiers Type name".
        string name = CharacterExtensionMethods.LastIdentifier(before);
        if (name.Length == 0 || name.Length == before.Length)
        {
            return "";
        }
        string head = before.Substring(0, before.Length - name.Length).TrimEnd();
        int typeStart = head.Length;
        int depth = 0;
        while (typeStart > 0)
        {
            char c = head[typeStart - 1];
            if (c == ')' || c == ']' || c == '>')
            {
                depth++;
            }
            else if (c == '(' || c == '[' || c == '<')
            {
                depth--;
            }
            else if (c == ' ' && depth == 0)
            {
                break;
            }
            typeStart--;
        }
        return _g1823._g1839(head.Substring(typeStart).Trim());
    }

    /// <summary>An array type ("Integer()", "int[]") or an interface that arrays implement.</summary>
    private static bool IsArrayOrArrayInterface(string typeName)
    {
        string text = typeName.Trim();
        if (text.EndsWith("()", StringComparison.Ordinal) || text.EndsWith("]", StringComparison.Ordinal) || text.EndsWith(",)", StringComparison.Ordinal))
        {
            return true;
        }
        int genericStart = text.IndexOf("(Of ", StringComparison.Ordinal);
        if (genericStart == -1)
        {
            genericStart = text.IndexOf('<');
        }
        string name = CharacterExtensionMethods.LastIdentifier(genericStart > -1 ? text.Substring(0, genericStart) : text);
        switch (name)
        {
            case "IEnumerable":
            case "ICollection":
            case "IList":
            case "IReadOnlyCollection":
            case "IReadOnlyList":
                return true;
        }
        return false;
    }

    #endregion

    #region Switch analysis (_g341)

    /// <summary>
    /// Reads the body of the switch at lines[index] (its own cases, not those of a nested switch)
    /// for "goto case X;" and "goto default;". VB has no such jump, so each target case gets a
    /// label as its first statement and the jumps go to that label: "goto case 2;" becomes "goto
    /// SwitchLabel1;" with "SwitchLabel1:" inserted after the "case 2:" label line (the final pass
    /// writes GoTo). The counter numbers the labels within the member (the main pass resets it
    /// with each member), so the names do not clash. A target with no case line is left alone.
    /// </summary>
    public static void _g341(List<string> lines, int index, ref int counter)
    {
        int open = FindOpeningBraceLine(lines, index);
        if (open == -1)
        {
            return;
        }
        // The switch's own case labels and jumps: the lines at brace depth 1 inside the body,
        // and deeper ones (braced case bodies) that are not inside a nested switch.
        List<int> caseLines = new List<int>();
        List<int> jumpLines = new List<int>();
        int depth = 0;
        int nestedSwitchDepth = -1;
        int end = -1;
        for (int i = open; i < lines.Count; i++)
        {
            string code = CodePart(lines[i]);
            string trimmed = code.Trim();
            if (nestedSwitchDepth == -1 && i > open)
            {
                if (StringFunctions.StartsWithWord(trimmed, Keywords.CSSwitch, false, true))
                {
                    nestedSwitchDepth = depth;
                }
                else if (StringFunctions.StartsWithWord(trimmed, Keywords.CSCase, false, true) || StringExtensions.TrimAndRemoveSpaces(trimmed) == Keywords.CSDefault + ":")
                {
                    caseLines.Add(i);
                }
                else if (StringFunctions.StartsWithWord(trimmed, "goto", false, true))
                {
                    string target = trimmed.Substring("goto".Length).Trim();
                    if (StringFunctions.StartsWithWord(target, Keywords.CSCase, false, true) || StringFunctions.StartsWithWord(target, Keywords.CSDefault, false, true))
                    {
                        jumpLines.Add(i);
                    }
                }
            }
            foreach (char c in BraceChars(code))
            {
                if (c == '{')
                {
                    depth++;
                }
                else
                {
                    depth--;
                    if (nestedSwitchDepth > -1 && depth == nestedSwitchDepth)
                    {
                        nestedSwitchDepth = -1;
                    }
                }
            }
            if (depth == 0 && i >= open)
            {
                end = i;
                break;
            }
        }
        if (end == -1 || jumpLines.Count == 0)
        {
            return;
        }

        // The labels, one per target case line.
        Dictionary<int, string> labels = new Dictionary<int, string>();
        foreach (int jumpLine in jumpLines)
        {
            string code = CodePart(lines[jumpLine]);
            string trimmed = code.Trim();
            string target = trimmed.Substring("goto".Length).Trim().TrimEnd(';', ' ');
            bool isDefault = StringFunctions.StartsWithWord(target, Keywords.CSDefault, false, true);
            string value = isDefault ? "" : target.Substring(Keywords.CSCase.Length).Trim();
            int caseLine = FindCaseLine(lines, caseLines, value, isDefault);
            if (caseLine == -1)
            {
                continue;
            }
            string label;
            if (!labels.TryGetValue(caseLine, out label))
            {
                counter++;
                label = "SwitchLabel" + counter;
                labels.Add(caseLine, label);
            }
            int gotoIndex = StringFunctions.IndexOfWord(lines[jumpLine], "goto", 0, false, true);
            int semicolon = StringFunctions.IndexOfOutsideStrings(lines[jumpLine], ';', gotoIndex);
            int stop = semicolon > -1 ? semicolon : gotoIndex + code.Substring(gotoIndex).TrimEnd().Length;
            string jump = lines[jumpLine];
            StringFunctions.ReplaceAt(ref jump, gotoIndex, stop - gotoIndex, "goto " + label);
            lines[jumpLine] = jump;
        }

        // Inserted bottom up, so the earlier line numbers stay right. A label goes after the
        // last of the case labels that share the section (they are merged into one Case).
        List<int> targets = new List<int>(labels.Keys);
        targets.Sort();
        for (int t = targets.Count - 1; t >= 0; t--)
        {
            int caseLine = targets[t];
            int last = caseLine;
            for (int next = caseLine + 1; next < end; next++)
            {
                string trimmed = CodePart(lines[next]).Trim();
                if (trimmed.Length == 0)
                {
                    continue;
                }
                if (caseLines.Contains(next))
                {
                    last = next;
                    continue;
                }
                break;
            }
            string indent = StringFunctions.LeadingWhitespace(lines[caseLine]) + _g1561.Copyright_LorriVik_g1585;
            lines.Insert(last + 1, indent + labels[caseLine] + ":");
        }
    }

    /// <summary>The line of the switch's opening brace (the switch line itself or a later one).</summary>
    private static int FindOpeningBraceLine(List<string> lines, int index)
    {
        for (int i = index; i < lines.Count && i <= index + 2; i++)
        {
            if (CodePart(lines[i]).IndexOf('{') > -1 && !StringFunctions.IsInString(CodePart(lines[i]), CodePart(lines[i]).IndexOf('{')))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The case line whose labels hold value ("case 1: case 2:" on one line too); the default
    /// label for isDefault.
    /// </summary>
    private static int FindCaseLine(List<string> lines, List<int> caseLines, string value, bool isDefault)
    {
        string wanted = StringExtensions.TrimAndRemoveSpaces(value);
        foreach (int caseLine in caseLines)
        {
            string trimmed = CodePart(lines[caseLine]).Trim();
            foreach (string label in trimmed.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string text = label.Trim();
                if (isDefault)
                {
                    if (text == Keywords.CSDefault)
                    {
                        return caseLine;
                    }
                }
                else if (StringFunctions.StartsWithWord(text, Keywords.CSCase, false, true) && StringExtensions.TrimAndRemoveSpaces(text.Substring(Keywords.CSCase.Length)) == wanted)
                {
                    return caseLine;
                }
            }
        }
        return -1;
    }

    /// <summary>The line without a trailing "//" comment.</summary>
    private static string CodePart(string line)
    {
        int comment = StringFunctions.IndexOfOutsideStrings(line, "//", 0, true, true);
        return comment > -1 ? line.Substring(0, comment) : line;
    }

    /// <summary>The braces of the code, outside string and character literals, in order.</summary>
    private static IEnumerable<char> BraceChars(string code)
    {
        for (int i = 0; i < code.Length; i++)
        {
            char c = code[i];
            if (c == '"')
            {
                bool verbatim = i > 0 && code[i - 1] == '@';
                for (i++; i < code.Length; i++)
                {
                    if (!verbatim && code[i] == '\\')
                    {
                        i++;
                    }
                    else if (code[i] == '"')
                    {
                        if (verbatim && i + 1 < code.Length && code[i + 1] == '"')
                        {
                            i++;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            else if (c == '\'')
            {
                for (i++; i < code.Length; i++)
                {
                    if (code[i] == '\\')
                    {
                        i++;
                    }
                    else if (code[i] == '\'')
                    {
                        break;
                    }
                }
            }
            else if (c == '{' || c == '}')
            {
                yield return c;
            }
        }
    }

    #endregion

    #region Increments and decrements (_g342)

    /// <summary>
    /// ++ and -- inside an expression (StatementConverter.ConvertIncrementsAndDecrements): a
    /// statement made only of "x++" becomes "x += 1"; in a for header the operator becomes
    /// "+= 1" in place; otherwise a prefix operator is extracted to a statement written before
    /// the line (output) and a postfix one to a statement inserted after it (lines), when no other
    /// read of the operand on the line would see the changed value; else a note is added.
    /// "(x += 1)" is read as "++x".
    /// </summary>
    public static void _g342(ref string line, StringBuilder output, List<string> lines, int lineIndex)
    {
        string indentation = StringFunctions.LeadingWhitespace(line);
        string[] operators = { "+", "-" };
        foreach (string op in operators)
        {
            int index = -1;
            while ((index = StringFunctions.IndexOfOutsideStrings(line, op + "= 1)", index + 1, false, true)) > -1)
            {
                if (App._g21)
                {
                    return;
                }
                int close = line.IndexOf(')', index);
                int open = DelimiterHelper.FindOpening(line, close, _g231.Round);
                if (open > -1)
                {
                    string operand = line.Substring(open + 1, index - open - 1).Trim();
                    if (CharacterExtensionMethods.IsValidIdentifier(operand))
                    {
                        // The brackets of a call stay around its argument: "Foo(x += 1)" gives "Foo(++x)".
                        if (CharacterExtensionMethods.IsIdentifierCharacter(StringFunctions.PreviousNonWhiteChar(line, open - 1)))
                            StringFunctions.ReplaceAt(ref line, open + 1, close - open - 1, op + op + operand);
                        else
                            StringFunctions.ReplaceAt(ref line, open, 1 + close - open, op + op + operand);
                    }
                }
            }
        }

        foreach (char op in new[] { '+', '-' })
        {
            string doubled = new string(op, 2);
            int position = -1;
            while ((position = StringFunctions.IndexOfOutsideStrings(line, doubled, position + 1, false, true)) > -1)
            {
                if (App._g21)
                {
                    return;
                }
                bool isPrefix, isPostfix;
                GetIncrementKind(line, position, out isPrefix, out isPostfix);
                if (isPrefix)
                {
                    ConvertPrefixOperator(ref line, position, op, lines, lineIndex, output);
                }
                else if (isPostfix)
                {
                    ConvertPostfixOperator(ref line, position, op, lines, lineIndex, indentation);
                }
            }
            // "x ++" gives "x  += 1": the doubled space is collapsed.
            StringFunctions.ReplaceWord(ref line, "  " + op + "= 1", " " + op + "= 1", true, true, true);
        }
    }

    /// <summary>
    /// Whether the "++" or "--" at position is a prefix operator (an operand follows, none comes
    /// before) or a postfix one (an operand ends right before it).
    /// </summary>
    private static void GetIncrementKind(string line, int position, out bool isPrefix, out bool isPostfix)
    {
        isPrefix = false;
        isPostfix = false;
        char before = position > 0 ? StringFunctions.PreviousNonWhiteChar(line, position - 1) : '\0';
        char after = position + 2 < line.Length ? StringFunctions.NextNonWhiteChar(line, position + 2) : '\0';
        bool operandBefore = CharacterExtensionMethods.IsIdentifierCharacter(before) || before == ')' || before == ']';
        bool operandAfter = CharacterExtensionMethods.IsIdentifierStartCharacter(after) || after == '(' || after == '@';
        // "a+++b" and the like: a third sign next to the pair is a binary operator's.
        if ((position > 0 && line[position - 1] == line[position]) || (position + 2 < line.Length && line[position + 2] == line[position]))
        {
            return;
        }
        if (operandBefore)
        {
            isPostfix = true;
        }
        else if (operandAfter)
        {
            isPrefix = true;
        }
    }

    private static void ConvertPrefixOperator(ref string line, int position, char op, List<string> lines, int lineIndex, StringBuilder output)
    {
        string operand = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(line, position + 1).Trim();
        if (operand.Length <= 0)
        {
            return;
        }
        string trimmedLine = line.TrimStart();
        string doubledOperator = op.ToString() + op;

        // A statement made only of "++x", spaces ignored, becomes "x += 1".
        if (doubledOperator + StringExtensions.TrimAndRemoveSpaces(operand) == StringExtensions.TrimAndRemoveSpaces(trimmedLine).TrimEnd(';'))
        {
            line = StringFunctions.LeadingWhitespace(line) + operand + " " + op + "= 1";
            return;
        }
        if (StringFunctions.StartsWithWord(trimmedLine, Keywords.CSFor, false, true) || StringFunctions.StartsWithWord(trimmedLine, "For", false, true))
        {
            // In a for header the increment stays in place: " += 1" goes in after the operand
            // first (past position), then the "++" at position is removed.
            int operandIndex = StringFunctions.IndexOfOutsideStrings(line, operand, position + 2, true, true);
            if (operandIndex > -1)
            {
                line = line.Insert(operandIndex + operand.Length, " " + op + "= 1");
                line = line.Remove(position, 2);
            }
            return;
        }
        bool extract = false;
        // The value changes before it is read, so a separate "x += 1" written before the line
        // keeps the meaning, unless the operand is read earlier on the line.
        if (StringExtensions.EndsWithExact(StringExtensions.TrimAndRemoveSpaces(trimmedLine).TrimEnd(';'), doubledOperator + StringExtensions.TrimAndRemoveSpaces(operand)) && StringFunctions.PreviousNonWhiteChar(line, position - 1) == '=')
        {
            extract = true;
        }
        else
        {
            int operandIndex = StringFunctions.IndexOfOutsideStrings(line, operand, position + 2, true, true);
            if (operandIndex > -1)
            {
                if (IndexOfOperand(line, operand, 0) == operandIndex)
                {
                    extract = true;
                }
                else
                {
                    _g857._g873(ConversionIssue.AssignmentsWithinExpressions);
                }
            }
        }
        if (extract)
        {
            bool inserted = false;
            string assignment = operand + " " + op + "= 1";
            BlockType statementType = Copyright_LorriVik_g1315._g1368(line);
            string unchanged = line;
            Copyright_LorriVik_g1315._g1369(ref line, statementType, output, assignment, lines, lineIndex, ref inserted, assignment);
            // An else-if header is rewritten at its start, which moves the operator by the
            // change in length.
            int operatorIndex = position + line.Length - unchanged.Length;
            if (operatorIndex >= 0 && operatorIndex + 2 <= line.Length && line.Substring(operatorIndex, 2) == doubledOperator)
            {
                line = line.Remove(operatorIndex, 2);
            }
            _g857._g873(ConversionIssue.ExtractedAssignmentWithinExpression);
        }
    }

    private static void ConvertPostfixOperator(ref string line, int position, char op, List<string> lines, int lineIndex, string indentation)
    {
        string operand = Copyright_LorriVik_g1315._g1354(line, position).Trim();
        if (operand.Length <= 0)
        {
            return;
        }
        string trimmedLine = line.TrimStart();
        string doubledOperator = op.ToString() + op;

        if (StringExtensions.TrimAndRemoveSpaces(operand) + doubledOperator == StringExtensions.TrimAndRemoveSpaces(trimmedLine).TrimEnd(';'))
        {
            StringFunctions.ReplaceAt(ref line, position, 2, " " + op + "= 1");
            return;
        }
        if (StringFunctions.StartsWithWord(trimmedLine, Keywords.CSFor, false, true) || StringFunctions.StartsWithWord(trimmedLine, "For", false, true))
        {
            StringFunctions.ReplaceAt(ref line, position, 2, " " + op + "= 1");
            return;
        }
        if (lines == null)
        {
            return;
        }
        bool extract = false;
        int operandIndex = LastIndexOfOperand(line, operand, position);
        // The old value is read first, so the increment moves to a statement after the line,
        // unless the operand is read again later on the line.
        if (operandIndex > 0 && StringExtensions.EndsWithExact(StringExtensions.TrimAndRemoveSpaces(trimmedLine).TrimEnd(';'), StringExtensions.TrimAndRemoveSpaces(operand) + doubledOperator) && StringFunctions.PreviousNonWhiteChar(line, operandIndex - 1) == '=')
        {
            extract = true;
        }
        else if (StringFunctions.StartsWithWord(trimmedLine, "Loop While", false, true) || StringFunctions.StartsWithWord(trimmedLine, "Loop Until", false, true) || StringFunctions.StartsWithWord(trimmedLine, Keywords.CSWhile, false, true) && trimmedLine.TrimEnd().EndsWith(";", StringComparison.Ordinal))
        {
            // A statement after a loop's closing condition would run once after the loop.
            _g857._g873(ConversionIssue.AssignmentsWithinExpressions);
        }
        else if (operandIndex > -1)
        {
            if (IndexOfOperand(line, operand, position + 2) == -1)
            {
                extract = true;
            }
            else
            {
                _g857._g873(ConversionIssue.AssignmentsWithinExpressions);
            }
        }
        if (extract)
        {
            line = line.Remove(position, 2);
            bool inserted = false;
            BlockType statementType = Copyright_LorriVik_g1315._g1368(line);
            Copyright_LorriVik_g1315.Copyright_LorriVik_g1370(ref line, statementType, lines, lineIndex, operand + " " + op + "= 1;", indentation, ref inserted, true);
            _g857._g873(ConversionIssue.ExtractedAssignmentWithinExpression);
        }
    }

    /// <summary>The first whole-word occurrence of operand at or after start, outside literals.</summary>
    private static int IndexOfOperand(string line, string operand, int start)
    {
        int index = start - 1;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, operand, index + 1, true, true)) > -1)
        {
            if (IsWholeOperandAt(line, operand, index))
            {
                return index;
            }
        }
        return -1;
    }

    /// <summary>The last whole-word occurrence of operand that starts before position.</summary>
    private static int LastIndexOfOperand(string line, string operand, int position)
    {
        int found = -1;
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, operand, index + 1, true, true)) > -1 && index < position)
        {
            if (IsWholeOperandAt(line, operand, index))
            {
                found = index;
            }
        }
        return found;
    }

    private static bool IsWholeOperandAt(string line, string operand, int index)
    {
        bool startOk = index == 0 || !(CharacterExtensionMethods.IsIdentifierCharacter(line[index - 1]) || line[index - 1] == '.');
        int after = index + operand.Length;
        bool endOk = after >= line.Length || !CharacterExtensionMethods.IsIdentifierCharacter(line[after]);
        return startOk && endOk;
    }

    #endregion

    #region Array creation (_g343)

    /// <summary>
    /// Array creation in VB form (StatementConverter.ConvertArrayCreation): each size becomes an
    /// upper bound and an initializer is ensured, "new int[5]" becomes "new int[4]{}" (a size 0
    /// gives empty bounds, "new int[n]" gives "new int[n - 1]{}"). Empty brackets before an
    /// initializer ("new int[] {1, 2}") take their sizes from it and stay. The main version has no
    /// option to move the bounds onto the declared variable (the readable twin's
    /// ArrayOptions), so the creation keeps them.
    /// </summary>
    public static void _g343(ref string line)
    {
        int newIndex = -1;
        while ((newIndex = StringFunctions.IndexOfWord(line, Keywords.CSNew + " ", newIndex + 1, false, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            string rest = line.Substring(newIndex + Keywords.CSNew.Length + 1);
            string typeName = CharacterExtensionMethods.FirstIdentifier(rest);
            int boundsStart;
            // For a generic type the bounds start after the "(Of ...)" list, or right after the
            // type name when that list has no closing bracket.
            if (StringExtensions.StartsWithExact(StringExtensions.TrimAndRemoveSpaces(rest), typeName + "(Of"))
            {
                int typeArgumentsOpen = StringExtensions.IndexOfExact(rest, "(Of ");
                int typeArgumentsClose = typeArgumentsOpen > -1 ? DelimiterHelper.FindClosing(rest, typeArgumentsOpen, _g231.Round) : -1;
                boundsStart = typeArgumentsClose > -1 ? typeArgumentsClose + 1 : typeName.Length;
            }
            else
            {
                boundsStart = typeName.Length;
            }
            if (boundsStart > rest.Length)
            {
                continue;
            }
            string afterType = rest.Substring(boundsStart);
            if (!(StringExtensions.StartsWith(afterType, '[') || StringExtensions.StartsWithExact(afterType, " [")))
            {
                continue;
            }
            int bracketIndex = line.IndexOf('[', newIndex);
            int bracketClose = DelimiterHelper.FindClosing(line, bracketIndex, _g231.Square);
            if (bracketClose == -1)
            {
                continue;
            }
            string sizeText = line.Substring(bracketIndex + 1, bracketClose - bracketIndex - 1);
            // Empty brackets, as in "new int[] {1, 2}", take their sizes from the initializer.
            if (sizeText.Trim().Length == 0)
            {
                continue;
            }
            // VB needs braces after an array creation with bounds: "{}" is appended when the
            // brackets end the line and inserted when no '{' follows; the ranks of a jagged
            // array ("new int[3][]") come before them.
            int ranksEnd = bracketClose + 1;
            int rankClose;
            while (ranksEnd < line.Length && line[ranksEnd] == '[' && (rankClose = DelimiterHelper.FindClosing(line, ranksEnd, _g231.Square)) > -1
                && line.Substring(ranksEnd + 1, rankClose - ranksEnd - 1).Trim(',', ' ').Length == 0)
            {
                ranksEnd = rankClose + 1;
            }
            if (ranksEnd == line.Length)
            {
                line = line + "{}";
            }
            else if (StringFunctions.NextNonWhiteChar(line, ranksEnd) != '{')
            {
                line = line.Insert(ranksEnd, "{}");
            }
            string[] sizes = StringFunctions.SplitOutsideGroups(sizeText, ',');
            StringBuilder upperBounds = new StringBuilder();
            for (int i = 0; i < sizes.Length; i++)
            {
                string size = sizes[i].Trim();
                string bound;
                NumericType literalType;
                if (Numbers.IsInteger(size, out literalType) && (literalType == NumericType.Int || literalType == NumericType.Long) && size.Trim() == "0")
                {
                    // A size of 0 gives an empty bound rather than -1.
                    bound = "";
                }
                else if (size.Length > 0)
                {
                    // "5" gives "4", "n" gives "n - 1", "n + 1" gives "n".
                    bound = Numbers.SubtractOne(size);
                }
                else
                {
                    bound = "";
                }
                if (i > 0)
                {
                    upperBounds.Append(", ");
                }
                upperBounds.Append(bound);
            }
            // sizeText is the untrimmed inner text, so its length covers everything between the
            // brackets.
            StringFunctions.ReplaceAt(ref line, bracketIndex + 1, sizeText.Length, upperBounds.ToString());
        }
    }

    #endregion
}
