using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Statement rewrites of the main pass that work on the text of one statement (readable twin:
/// StatementConverter and LineConverter in ConversionPasses.cs): interpolated strings (_g914),
/// object creation with initializers (Copyright_LorriVik_g915), raw string literals (_g919),
/// checked/unchecked expressions (Copyright_LorriVik_g920), default values of type parameters
/// (_g921) and type patterns (_g926). It also lists the static members of a class of the code for
/// the import registry (_g916).
/// </summary>
internal static partial class _g912
{
    #region Interpolated strings

    /// <summary>
    /// C# interpolated strings keep their VB form ($"..."), but a C# escape sequence cannot stay in
    /// one: the control characters become holes with the VB constants ("\n" gives "{vbLf}"), and
    /// the C# operators inside the holes get their VB spelling ("{a ?? b}" gives "{If(a, b)}",
    /// "{(c ? x : y)}" gives "{If(c, x, y)}"). "\\" and "\"" are left for the final pass, which
    /// handles them in every string.
    /// </summary>
    public static void _g914(ref string line)
    {
        int start = -1;
        while ((start = line.IndexOf("$\"", start + 1, StringComparison.Ordinal)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            if (start > 0 && StringFunctions.IsInStringOrCharLiteral(line, start - 1) && line[start - 1] != '@')
            {
                continue;
            }
            int open = start + 1;
            int close = InterpolatedStringEnd(line, open);
            if (close == -1)
            {
                return;
            }
            string content = line.Substring(open + 1, close - open - 1);
            string converted = ConvertInterpolatedContent(content);
            line = line.Substring(0, open + 1) + converted + line.Substring(close);
            start = open + converted.Length;
        }
    }

    private static string ConvertInterpolatedContent(string content)
    {
        StringBuilder result = new StringBuilder();
        int i = 0;
        while (i < content.Length)
        {
            char ch = content[i];
            if (ch == '{')
            {
                if (i + 1 < content.Length && content[i + 1] == '{')
                {
                    result.Append("{{");
                    i += 2;
                    continue;
                }
                int holeEnd = HoleEnd(content, i);
                if (holeEnd == -1)
                {
                    result.Append(content.Substring(i));
                    break;
                }
                result.Append('{').Append(ConvertHole(content.Substring(i + 1, holeEnd - i - 1))).Append('}');
                i = holeEnd + 1;
                continue;
            }
            if (ch == '\\' && i + 1 < content.Length)
            {
                string constant = ControlConstant(content, i, out int length);
                if (constant.Length > 0)
                {
                    result.Append('{').Append(constant).Append('}');
                    i += length;
                    continue;
                }
                // "\\" and "\"" stay for the final pass.
                result.Append(ch).Append(content[i + 1]);
                i += 2;
                continue;
            }
            result.Append(ch);
            i++;
        }
        return result.ToString();
    }

    /// <summary>
    /// The VB constant for the escape sequence at index ("\r\n" as one), or "" when it is not a
    /// control character escape.
    /// </summary>
    private static string ControlConstant(string text, int index, out int length)
    {
        length = 2;
        char next = text[index + 1];
        switch (next)
        {
            case 'r':
                if (index + 3 < text.Length && text[index + 2] == '\\' && text[index + 3] == 'n')
                {
                    length = 4;
                    return "vbCrLf";
                }
                return "vbCr";
            case 'n':
                return "vbLf";
            case 't':
                return "vbTab";
            case '0':
                return "vbNullChar";
            case 'b':
                return "vbBack";
            case 'f':
                return "vbFormFeed";
            case 'v':
                return "vbVerticalTab";
            case 'a':
                return "ChrW(7)";
            case 'u':
            case 'x':
                {
                    int digits = 0;
                    while (digits < 4 && index + 2 + digits < text.Length && Uri.IsHexDigit(text[index + 2 + digits]))
                    {
                        digits++;
                    }
                    if (digits == 0 || next == 'u' && digits != 4)
                    {
                        return "";
                    }
                    length = 2 + digits;
                    return "ChrW(&H" + text.Substring(index + 2, digits).ToUpperInvariant() + ")";
                }
        }
        return "";
    }

    /// <summary>
    /// The VB form of the expression in a hole, keeping its alignment and format parts.
    /// </summary>
    private static string ConvertHole(string hole)
    {
        // The format part starts at the first ':' outside brackets and strings that is not part of
        // a conditional operator.
        string expression = hole;
        string suffix = "";
        int depth = 0;
        for (int i = 0; i < hole.Length; i++)
        {
            char ch = hole[i];
            if (ch == '"' || ch == '\'')
            {
                int end = ch == '"' ? StringFunctions.StringLiteralEnd(hole, i) : StringFunctions.CharLiteralEnd(hole, i);
                if (end > i)
                {
                    i = end;
                }
                continue;
            }
            if (ch == '(' || ch == '[')
            {
                depth++;
            }
            else if (ch == ')' || ch == ']')
            {
                depth--;
            }
            else if (depth == 0 && (ch == ':' || ch == ','))
            {
                expression = hole.Substring(0, i);
                suffix = hole.Substring(i);
                break;
            }
        }
        return ConvertExpression(expression.Trim()) + suffix;
    }

    /// <summary>
    /// The C# operators of a small expression in VB spelling.
    /// </summary>
    private static string ConvertExpression(string expression)
    {
        string text = expression;
        // "(c ? x : y)" needs its parentheses in C#; VB writes If(c, x, y).
        if (text.StartsWith("(", StringComparison.Ordinal) && _g233._g238(text, 0, _g231.Round) == text.Length - 1)
        {
            string inner = text.Substring(1, text.Length - 2);
            int question = IndexAtLevel0(inner, '?');
            if (question > 0 && question + 1 < inner.Length && inner[question + 1] != '?' && inner[question + 1] != '.' && inner[question + 1] != '[')
            {
                int colon = IndexAtLevel0(inner, ':', question + 1);
                if (colon > question)
                {
                    text = "If(" + ConvertExpression(inner.Substring(0, question).Trim()) + ", " + ConvertExpression(inner.Substring(question + 1, colon - question - 1).Trim()) + ", " + ConvertExpression(inner.Substring(colon + 1).Trim()) + ")";
                    return text;
                }
            }
        }
        int coalesce = StringFunctions.IndexOfOutsideStrings(text, "??", 0, true, true);
        if (coalesce > 0)
        {
            return "If(" + ConvertExpression(text.Substring(0, coalesce).Trim()) + ", " + ConvertExpression(text.Substring(coalesce + 2).Trim()) + ")";
        }
        StringFunctions.ReplaceWordAnywhere(ref text, "==", " = ", true, true, true);
        StringFunctions.ReplaceWordAnywhere(ref text, "!=", " <> ", true, true, true);
        StringFunctions.ReplaceWordAnywhere(ref text, "&&", " AndAlso ", true, true, true);
        StringFunctions.ReplaceWordAnywhere(ref text, "||", " OrElse ", true, true, true);
        StringFunctions.ReplaceWordNotMember(ref text, "null", "Nothing", true, false, true);
        StringFunctions.ReplaceWordNotMember(ref text, "true", "True", true, false, true);
        StringFunctions.ReplaceWordNotMember(ref text, "false", "False", true, false, true);
        StringFunctions.ReplaceWordNotMember(ref text, "this", "Me", true, false, true);
        StringFunctions.CollapseDoubleSpaces(ref text);
        return text.Trim();
    }

    private static int IndexAtLevel0(string text, char find, int start = 0)
    {
        int depth = 0;
        for (int i = start; i < text.Length; i++)
        {
            char ch = text[i];
            if (ch == '"' || ch == '\'')
            {
                int end = ch == '"' ? StringFunctions.StringLiteralEnd(text, i) : StringFunctions.CharLiteralEnd(text, i);
                if (end > i)
                {
                    i = end;
                }
                continue;
            }
            if (depth == 0 && ch == find)
            {
                return i;
            }
            if (ch == '(' || ch == '[' || ch == '{')
            {
                depth++;
            }
            else if (ch == ')' || ch == ']' || ch == '}')
            {
                depth--;
            }
        }
        return -1;
    }

    /// <summary>
    /// The closing quote of the interpolated string whose opening quote is at open (holes and
    /// escaped quotes are passed over), or -1.
    /// </summary>
    private static int InterpolatedStringEnd(string line, int open)
    {
        int i = open + 1;
        while (i < line.Length)
        {
            char ch = line[i];
            if (ch == '\\')
            {
                i += 2;
                continue;
            }
            if (ch == '{')
            {
                if (i + 1 < line.Length && line[i + 1] == '{')
                {
                    i += 2;
                    continue;
                }
                int holeEnd = HoleEnd(line, i);
                if (holeEnd == -1)
                {
                    return -1;
                }
                i = holeEnd + 1;
                continue;
            }
            if (ch == '"')
            {
                // A doubled quote is a quote inside a verbatim-style string.
                if (i + 1 < line.Length && line[i + 1] == '"')
                {
                    i += 2;
                    continue;
                }
                return i;
            }
            i++;
        }
        return -1;
    }

    /// <summary>
    /// The '}' that closes the hole opened at index (strings and nested brackets inside are
    /// passed over), or -1.
    /// </summary>
    private static int HoleEnd(string text, int index)
    {
        return IndexAtLevel0(text, '}', index + 1);
    }

    #endregion

    #region Object creation

    /// <summary>
    /// Object creation (readable twin: LineConverter.ConvertObjectCreation): "new" becomes "New",
    /// an object initializer "new T { A = 1 }" becomes "New T With {.A = 1}", a collection
    /// initializer "new List&lt;int&gt; { 1, 2 }" becomes "New List&lt;int&gt; From {1, 2}", an
    /// anonymous object "new { A = 1 }" becomes "New With {.A = 1}" and an implicitly typed array
    /// "new[] { 1, 2 }" becomes "{1, 2}". Initializers that go on past the line are left for the
    /// lines that hold them.
    /// </summary>
    public static void Copyright_LorriVik_g915(ref string line, StringBuilder output, List<string> lines, int lineIndex, ref int insertionIndex)
    {
        int index = -1;
        while ((index = NextNew(line, index + 1)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            int afterNew = index + 3;
            int typeStart = StringFunctions.NextNonWhiteIndex(line, afterNew);
            if (typeStart < 0)
            {
                line = line.Substring(0, index) + CSharpVisualBasic.Keywords.VBNew + line.Substring(afterNew);
                return;
            }

            // "new[] { ... }": the array's type is inferred in VB.
            if (line[typeStart] == '[')
            {
                int closeBracket = _g233._g238(line, typeStart, _g231.Square);
                int braceStart = closeBracket > -1 ? StringFunctions.NextNonWhiteIndex(line, closeBracket + 1) : -1;
                if (closeBracket > -1 && line.Substring(typeStart + 1, closeBracket - typeStart - 1).Trim().Replace(",", "").Length == 0 && braceStart > -1 && line[braceStart] == '{')
                {
                    int braceEnd = _g233._g238(line, braceStart, _g231.Curly);
                    if (braceEnd > -1)
                    {
                        string items = line.Substring(braceStart + 1, braceEnd - braceStart - 1).Trim();
                        line = line.Substring(0, index) + "{" + items + "}" + line.Substring(braceEnd + 1);
                        continue;
                    }
                }
                line = line.Substring(0, index) + CSharpVisualBasic.Keywords.VBNew + line.Substring(afterNew);
                continue;
            }

            // Anonymous object.
            if (line[typeStart] == '{')
            {
                int braceEnd = _g233._g238(line, typeStart, _g231.Curly);
                if (braceEnd == -1)
                {
                    line = line.Substring(0, index) + CSharpVisualBasic.Keywords.VBNew + " With" + line.Substring(afterNew);
                    continue;
                }
                string members = MemberInitializers(line.Substring(typeStart + 1, braceEnd - typeStart - 1), true);
                string replacement = CSharpVisualBasic.Keywords.VBNew + " With {" + members + "}";
                line = line.Substring(0, index) + replacement + line.Substring(braceEnd + 1);
                index += replacement.Length - 1;
                continue;
            }

            // "new T", "new T(args)", "new T[n]", each maybe followed by an initializer.
            int typeEnd = TypeEnd(line, typeStart);
            int next = typeEnd;
            int afterType = StringFunctions.NextNonWhiteIndex(line, typeEnd);
            if (afterType > -1 && line[afterType] == '(')
            {
                int closeParen = _g233._g238(line, afterType, _g231.Round);
                next = closeParen > -1 ? closeParen + 1 : typeEnd;
            }
            int initializerStart = StringFunctions.NextNonWhiteIndex(line, next);
            string head = CSharpVisualBasic.Keywords.VBNew + line.Substring(afterNew, next - afterNew);
            if (initializerStart > -1 && line[initializerStart] == '{' && line.Substring(typeStart, typeEnd - typeStart).IndexOf('[') == -1)
            {
                int braceEnd = _g233._g238(line, initializerStart, _g231.Curly);
                if (braceEnd > -1)
                {
                    string inner = line.Substring(initializerStart + 1, braceEnd - initializerStart - 1);
                    string replacement;
                    if (IsObjectInitializer(inner))
                    {
                        replacement = head.TrimEnd() + " With {" + MemberInitializers(inner, false) + "}";
                    }
                    else
                    {
                        replacement = head.TrimEnd() + " From {" + CollectionItems(inner) + "}";
                    }
                    line = line.Substring(0, index) + replacement + line.Substring(braceEnd + 1);
                    index += replacement.Length - 1;
                    continue;
                }
            }
            line = line.Substring(0, index) + CSharpVisualBasic.Keywords.VBNew + line.Substring(afterNew);
        }
    }

    /// <summary>
    /// The next C# "new" operator (a whole word outside strings, not a member name) from start.
    /// </summary>
    private static int NextNew(string line, int start)
    {
        int index = start - 1;
        while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, "new", index + 1, false, true)) > -1)
        {
            // "where T : new()" is a constraint, and "new" as a modifier starts a declaration.
            char next = StringFunctions.NextNonWhiteChar(line, index + 3);
            if (next == '(' && StringFunctions.PreviousNonWhiteChar(line, index - 1) == ':')
            {
                continue;
            }
            return index;
        }
        return -1;
    }

    /// <summary>
    /// Where the type name that starts at start ends: after its qualified name, generic arguments
    /// and array brackets.
    /// </summary>
    private static int TypeEnd(string line, int start)
    {
        int i = start;
        while (i < line.Length)
        {
            char ch = line[i];
            if (CharacterExtensionMethods.IsIdentifierCharacter(ch) || ch == '.' || ch == '@' || ch == ':' && i + 1 < line.Length && line[i + 1] == ':')
            {
                i += ch == ':' ? 2 : 1;
                continue;
            }
            if (ch == '<')
            {
                int close = AngleEnd(line, i);
                if (close == -1)
                {
                    return i;
                }
                i = close + 1;
                continue;
            }
            if (ch == '[')
            {
                int close = _g233._g238(line, i, _g231.Square);
                if (close == -1)
                {
                    return i;
                }
                i = close + 1;
                continue;
            }
            if (ch == '?')
            {
                i++;
                continue;
            }
            break;
        }
        return i;
    }

    /// <summary>
    /// The '&gt;' that closes the type-argument list opened at index, or -1 when the text there is
    /// not a type-argument list.
    /// </summary>
    private static int AngleEnd(string line, int index)
    {
        int depth = 0;
        for (int i = index; i < line.Length; i++)
        {
            char ch = line[i];
            if (ch == '<')
            {
                depth++;
            }
            else if (ch == '>')
            {
                depth--;
                if (depth == 0)
                {
                    return i;
                }
            }
            else if (!CharacterExtensionMethods.IsIdentifierCharacter(ch) && ch != '.' && ch != ',' && ch != ' ' && ch != '[' && ch != ']' && ch != '?' && ch != '(' && ch != ')')
            {
                return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Whether an initializer sets members ("A = 1, B = x") rather than listing items.
    /// </summary>
    private static bool IsObjectInitializer(string inner)
    {
        string[] parts = StringFunctions.SplitOutsideGroups(inner, ',');
        foreach (string part in parts)
        {
            string item = part.Trim();
            if (item.Length == 0)
            {
                continue;
            }
            int equals = IndexAtLevel0(item, '=');
            if (equals <= 0 || equals + 1 < item.Length && item[equals + 1] == '=')
            {
                return false;
            }
            string name = item.Substring(0, equals).Trim();
            return CharacterExtensionMethods.IsValidIdentifier(name.TrimStart('@'));
        }
        return false;
    }

    /// <summary>
    /// "A = 1, B = x" gives ".A = 1, .B = x"; in an anonymous object a bare "x" or "p.Name" stays
    /// (VB infers its name).
    /// </summary>
    private static string MemberInitializers(string inner, bool anonymous)
    {
        List<string> result = new List<string>();
        foreach (string part in StringFunctions.SplitOutsideGroups(inner, ','))
        {
            string item = part.Trim();
            if (item.Length == 0)
            {
                continue;
            }
            int equals = IndexAtLevel0(item, '=');
            if (equals > 0 && (equals + 1 >= item.Length || item[equals + 1] != '='))
            {
                string name = item.Substring(0, equals).Trim();
                if (CharacterExtensionMethods.IsValidIdentifier(name.TrimStart('@')))
                {
                    item = "." + name + " = " + item.Substring(equals + 1).Trim();
                }
            }
            result.Add(item);
        }
        return string.Join(", ", result.ToArray());
    }

    /// <summary>
    /// The items of a collection initializer; a C# index initializer "[k] = v" becomes "{k, v}".
    /// </summary>
    private static string CollectionItems(string inner)
    {
        List<string> result = new List<string>();
        foreach (string part in StringFunctions.SplitOutsideGroups(inner, ','))
        {
            string item = part.Trim();
            if (item.Length == 0)
            {
                continue;
            }
            if (item.StartsWith("[", StringComparison.Ordinal))
            {
                int close = _g233._g238(item, 0, _g231.Square);
                int equals = close > -1 ? IndexAtLevel0(item.Substring(close + 1), '=') : -1;
                if (equals > -1)
                {
                    item = "{" + item.Substring(1, close - 1).Trim() + ", " + item.Substring(close + 1 + equals + 1).Trim() + "}";
                }
            }
            result.Add(item);
        }
        return string.Join(", ", result.ToArray());
    }

    #endregion

    #region Members of a class

    /// <summary>
    /// The static members (fields, properties, methods) that the code declares in the class
    /// namespaceName.className with the given arity: what a using of the class makes usable
    /// without qualification. Empty when the code declares no such class.
    /// </summary>
    public static List<string> _g916(string namespaceName, int arity, string className)
    {
        List<string> result = new List<string>();
        string fullName = string.IsNullOrEmpty(namespaceName) ? className : namespaceName + "." + className;
        _g2176 type = _g2191.FindType(fullName, arity);
        if (type == null)
        {
            return result;
        }
        foreach (MethodDetails method in MemberRegistry.GetMethods(type._g216))
        {
            if (method.IsShared && !method.IsConstructor && !result.Contains(method.Name))
            {
                result.Add(method.Name);
            }
        }
        foreach (string field in _g2191.GetSharedFields(type))
        {
            if (!result.Contains(field))
            {
                result.Add(field);
            }
        }
        return result;
    }

    #endregion

    #region String literals

    /// <summary>
    /// C# raw string literals (readable twin: StatementConverter.ConvertStringLiterals):
    /// """text""" becomes the VB string "text" with its quotes doubled. A raw literal that opens
    /// at the end of the line takes the following lines up to its closing """ (each taken line
    /// becomes "ignore"), joined with vbCrLf, its common indentation removed; a comment after the
    /// closing quotes becomes the line's trailing comment.
    /// </summary>
    public static void _g919(ref string line, List<string> lines, int lineIndex, ref string trailingComment)
    {
        int start = -1;
        while ((start = line.IndexOf("\"\"\"", start + 1, StringComparison.Ordinal)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            if (start > 0 && (line[start - 1] == '"' || StringFunctions.IsInString(line, start)))
            {
                continue;
            }
            int quoteCount = 0;
            while (start + quoteCount < line.Length && line[start + quoteCount] == '"')
            {
                quoteCount++;
            }
            string delimiter = new string('"', quoteCount);
            int contentStart = start + quoteCount;
            int close = line.IndexOf(delimiter, contentStart, StringComparison.Ordinal);
            if (close > -1)
            {
                string content = line.Substring(contentStart, close - contentStart);
                string literal = "\"" + content.Replace("\"", "\"\"") + "\"";
                line = line.Substring(0, start) + literal + line.Substring(close + quoteCount);
                start += literal.Length - 1;
                continue;
            }
            if (line.Substring(contentStart).Trim().Length > 0 || lines == null)
            {
                return;
            }
            // Multi-line raw literal: its lines up to the closing delimiter.
            List<string> contentLines = new List<string>();
            int closingLine = -1;
            for (int i = lineIndex + 1; i < lines.Count; i++)
            {
                int end = lines[i].IndexOf(delimiter, StringComparison.Ordinal);
                if (end > -1)
                {
                    closingLine = i;
                    break;
                }
                contentLines.Add(lines[i]);
            }
            if (closingLine == -1)
            {
                return;
            }
            string closing = lines[closingLine];
            int closeIndex = closing.IndexOf(delimiter, StringComparison.Ordinal);
            // The indentation of the closing delimiter is removed from every content line.
            string commonIndent = closing.Substring(0, closeIndex);
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < contentLines.Count; i++)
            {
                string contentLine = contentLines[i];
                if (commonIndent.Trim().Length == 0 && contentLine.StartsWith(commonIndent, StringComparison.Ordinal))
                {
                    contentLine = contentLine.Substring(commonIndent.Length);
                }
                if (i > 0)
                {
                    text.Append("\" & vbCrLf & \"");
                }
                text.Append(contentLine.Replace("\"", "\"\""));
            }
            string rest = closing.Substring(closeIndex + quoteCount);
            string restComment;
            _g1315._g1341(ref rest, out restComment, false);
            if (restComment.Length > 0)
            {
                trailingComment = trailingComment.Length > 0 ? trailingComment + " " + restComment : restComment;
            }
            line = line.Substring(0, start) + "\"" + text.ToString() + "\"" + rest.TrimEnd();
            for (int i = lineIndex + 1; i <= closingLine; i++)
            {
                lines[i] = "ignore";
            }
            return;
        }
    }

    #endregion

    #region checked and unchecked

    /// <summary>
    /// checked(...) and unchecked(...) expressions (readable twin:
    /// StatementConverter.ConvertUncheckedExpressions): VB has neither, so the expression stands
    /// alone and a note tells that overflow checking differs; isUnchecked reports an unchecked
    /// expression (its numeric conversions must then wrap around).
    /// </summary>
    public static void Copyright_LorriVik_g920(ref string line, out bool isUnchecked)
    {
        isUnchecked = false;
        foreach (string keyword in new string[] { "unchecked", "checked" })
        {
            int index = -1;
            while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, keyword, index + 1, false, true)) > -1)
            {
                int open = StringFunctions.NextNonWhiteIndex(line, index + keyword.Length);
                if (open < 0 || line[open] != '(')
                {
                    continue;
                }
                int close = _g233._g238(line, open, _g231.Round);
                if (close == -1)
                {
                    continue;
                }
                string inner = line.Substring(open + 1, close - open - 1).Trim();
                string replacement = IsSimpleOperand(inner) ? inner : "(" + inner + ")";
                line = line.Substring(0, index) + replacement + line.Substring(close + 1);
                if (keyword == "unchecked")
                {
                    isUnchecked = true;
                    _g857._g873(ConversionIssue.NoEquivalentToUnchecked);
                }
                else
                {
                    _g857._g873(ConversionIssue.NoEquivalentToChecked);
                }
                index += replacement.Length - 1;
            }
        }
    }

    private static bool IsSimpleOperand(string text)
    {
        foreach (char ch in text)
        {
            if (!CharacterExtensionMethods.IsIdentifierCharacter(ch) && ch != '.')
            {
                return false;
            }
        }
        return text.Length > 0;
    }

    #endregion

    #region default of type parameters

    /// <summary>
    /// default(T) of a type parameter of the current type or method is Nothing in VB, which is
    /// the default value of any type.
    /// </summary>
    public static void _g921(ref string line, string typeParameters)
    {
        if (line.IndexOf("default", StringComparison.Ordinal) == -1)
        {
            return;
        }
        List<string> parameterNames = new List<string>();
        foreach (string part in (typeParameters ?? "").Trim('<', '>', '(', ')').Replace("Of ", "").Split(','))
        {
            string name = part.Trim();
            if (name.StartsWith("in ", StringComparison.Ordinal) || name.StartsWith("out ", StringComparison.Ordinal))
            {
                name = name.Substring(name.IndexOf(' ') + 1).Trim();
            }
            if (name.Length > 0)
            {
                parameterNames.Add(name);
            }
        }
        List<string> methodParameters = Copyright_LorriVik_g1010._g1026;
        if (methodParameters != null)
        {
            parameterNames.AddRange(methodParameters);
        }
        if (parameterNames.Count == 0)
        {
            return;
        }
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, "default", index + 1, false, true)) > -1)
        {
            int open = StringFunctions.NextNonWhiteIndex(line, index + "default".Length);
            if (open < 0 || line[open] != '(')
            {
                continue;
            }
            int close = _g233._g238(line, open, _g231.Round);
            if (close == -1)
            {
                continue;
            }
            string typeName = line.Substring(open + 1, close - open - 1).Trim();
            if (parameterNames.Contains(typeName))
            {
                line = line.Substring(0, index) + "Nothing" + line.Substring(close + 1);
            }
        }
    }

    #endregion

    #region Type patterns

    /// <summary>
    /// Type patterns of a statement (readable twin: StatementConverter.ConvertPatternStatements):
    /// "x is null" and "x is not null" become "x Is Nothing" and "x IsNot Nothing"; "x is Foo f"
    /// declares f before the statement ("Dim f As Foo = TryCast(x, Foo)") and tests
    /// "f IsNot Nothing".
    /// </summary>
    public static void _g926(ref string line, StringBuilder output, List<string> lines, int lineIndex)
    {
        if (StringFunctions.IndexOfOutsideStrings(line, "is", 0, false, true) == -1)
        {
            return;
        }
        StringFunctions.ReplaceWordAnywhere(ref line, "is not null", "IsNot Nothing", true, false, true);
        StringFunctions.ReplaceWordAnywhere(ref line, "is null", "Is Nothing", true, false, true);

        string indent = StringFunctions.LeadingWhitespace(line);
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, "is", index + 1, false, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            int typeStart = StringFunctions.NextNonWhiteIndex(line, index + 2);
            if (typeStart < 0 || !CharacterExtensionMethods.IsIdentifierStartCharacter(line[typeStart]))
            {
                continue;
            }
            int typeEnd = TypeEnd(line, typeStart);
            string typeName = line.Substring(typeStart, typeEnd - typeStart).Trim();
            int nameStart = StringFunctions.NextNonWhiteIndex(line, typeEnd);
            if (nameStart < 0 || nameStart == typeEnd || !CharacterExtensionMethods.IsIdentifierStartCharacter(line[nameStart]))
            {
                continue;
            }
            string variableName = CharacterExtensionMethods.FirstIdentifier(line.Substring(nameStart));
            if (variableName.Length == 0 || variableName == "and" || variableName == "or" || typeName == "not")
            {
                continue;
            }
            // TryCast needs a reference type; a value type keeps a plain type test.
            if (IsValueTypeKeyword(typeName))
            {
                continue;
            }
            string operand = OperandBefore(line, index);
            if (operand.Length == 0)
            {
                continue;
            }
            string vbType = _g756._g771(typeName);
            _g1738._g1751(ref vbType);
            if (output != null)
            {
                output.Append(StringFunctions.NewLine + indent + CSharpVisualBasic.Keywords.VBDim + " " + variableName + " " + CSharpVisualBasic.Keywords.VBAs + " " + vbType + " = TryCast(" + operand.Trim() + ", " + vbType + ")");
            }
            int operandStart = index - operand.Length;
            string test = variableName + " IsNot Nothing";
            line = line.Substring(0, operandStart) + test + line.Substring(nameStart + variableName.Length);
            index = operandStart + test.Length;
        }
    }

    private static bool IsValueTypeKeyword(string typeName)
    {
        switch (typeName)
        {
            case "int":
            case "long":
            case "short":
            case "byte":
            case "sbyte":
            case "uint":
            case "ulong":
            case "ushort":
            case "double":
            case "float":
            case "decimal":
            case "bool":
            case "char":
            case "DateTime":
            case "TimeSpan":
            case "Guid":
            case "Integer":
            case "Boolean":
            case "Double":
            case "Single":
            case "Decimal":
                return true;
        }
        return false;
    }

    /// <summary>
    /// The operand in front of an "is" (with its leading space): an identifier chain, possibly
    /// with calls and indexes, back to an operator, bracket or the start of the condition.
    /// </summary>
    private static string OperandBefore(string line, int isIndex)
    {
        int end = isIndex;
        int i = isIndex - 1;
        while (i >= 0 && line[i] == ' ')
        {
            i--;
        }
        int depth = 0;
        while (i >= 0)
        {
            char ch = line[i];
            if (ch == ')' || ch == ']')
            {
                depth++;
            }
            else if (ch == '(' || ch == '[')
            {
                if (depth == 0)
                {
                    break;
                }
                depth--;
            }
            else if (depth == 0 && !CharacterExtensionMethods.IsIdentifierCharacter(ch) && ch != '.' && ch != '@')
            {
                break;
            }
            i--;
        }
        string operand = line.Substring(i + 1, end - i - 1);
        return operand.Trim().Length == 0 ? "" : operand;
    }

    #endregion
}
