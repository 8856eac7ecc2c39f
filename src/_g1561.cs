using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Layout and preprocessor helpers of the main pass (readable twin: Formatting in
/// ConversionPasses.cs: IndentUnit = Copyright_LorriVik_g1585, TempVariablePrefix = _g1587,
/// ConvertDirective = _g1598; SnippetAnalyzer.Analyze = _g1572). It also keeps the names the
/// conversion has seen (_g1571, _g1572), so that the temporary variables the conversion writes
/// ("tempVar", "tempVar2", ...) never take a name the code already uses.
/// </summary>
internal static partial class _g1561
{
    private const string DefaultIndent = "    ";

    private static string indentUnit;

    /// <summary>Names seen in the code being converted (type names, parameter and local names).</summary>
    private static readonly HashSet<string> usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>How many temporary names were handed out in this conversion.</summary>
    private static int tempCounter;

    /// <summary>
    /// The unit of indentation of the written VB code: as many spaces as the saved indent size
    /// ("Tab Size", default four). The formatting options set it (SettingVB.TabEquivalent); an empty
    /// value falls back to the default.
    /// </summary>
    public static string Copyright_LorriVik_g1585
    {
        get
        {
            if (indentUnit == null)
            {
                indentUnit = "".PadLeft(ConverterSettings.TabSize, ' ');
            }
            return indentUnit;
        }
        set { indentUnit = string.IsNullOrEmpty(value) ? DefaultIndent : value; }
    }

    /// <summary>
    /// The first part of every temporary variable name the conversion writes (a do-while loop whose
    /// condition is a flag of this name gets the flag declared before the loop).
    /// </summary>
    public const string _g1587 = "tempVar";

    /// <summary>
    /// Start of a snippet conversion: the names seen before are forgotten.
    /// </summary>
    public static void Copyright_LorriVik_g1570()
    {
        usedNames.Clear();
        tempCounter = 0;
    }

    /// <summary>
    /// Records a name used by the code (a type, type parameter, parameter or local name).
    /// </summary>
    public static void _g1571(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        string trimmed = name.Trim().TrimStart('@');
        // "List<int>" and "int[]" are recorded by their name.
        int cut = trimmed.IndexOfAny(new char[] { '<', '(', '[', ' ', '?' });
        if (cut > -1)
        {
            trimmed = trimmed.Substring(0, cut);
        }
        int dot = trimmed.LastIndexOf('.');
        if (dot > -1)
        {
            trimmed = trimmed.Substring(dot + 1);
        }
        if (trimmed.Length > 0)
        {
            usedNames.Add(trimmed);
        }
    }

    /// <summary>
    /// Records every identifier of a snippet line outside string and character literals (the
    /// readable twin's SnippetAnalyzer.Analyze).
    /// </summary>
    public static void _g1572(string line)
    {
        if (string.IsNullOrEmpty(line))
        {
            return;
        }
        int i = 0;
        while (i < line.Length)
        {
            char ch = line[i];
            if (ch == '"' || ch == '\'')
            {
                int end = ch == '"' ? StringFunctions.StringLiteralEnd(line, i) : StringFunctions.CharLiteralEnd(line, i);
                i = end > i ? end + 1 : i + 1;
                continue;
            }
            if (CharacterExtensionMethods.IsIdentifierStartCharacter(ch) || ch == '@')
            {
                int start = i;
                i++;
                while (i < line.Length && CharacterExtensionMethods.IsIdentifierCharacter(line[i]))
                {
                    i++;
                }
                _g1571(line.Substring(start, i - start));
                continue;
            }
            i++;
        }
    }

    /// <summary>
    /// The next temporary variable name: "tempVar", then "tempVar2", "tempVar3"..., passing over
    /// names the code uses.
    /// </summary>
    public static string NextTempVariableName()
    {
        string name;
        do
        {
            tempCounter++;
            name = _g1587 + (tempCounter > 1 ? tempCounter.ToString() : "");
        }
        while (usedNames.Contains(name));
        usedNames.Add(name);
        return name;
    }

    /// <summary>
    /// End of a conversion: the temporary names start again from "tempVar".
    /// </summary>
    public static void _g1589()
    {
        tempCounter = 0;
    }

    /// <summary>
    /// References to members of the current type through this ("this.name"), when the member was
    /// renamed for VB (VB names ignore case, so a field and a property that differ only in case
    /// cannot both keep their names): the reference takes the member's new name.
    /// </summary>
    public static void _g1593(ref string line, _g1882 state, string typeName)
    {
        if (line.IndexOf("this", StringComparison.Ordinal) == -1)
        {
            return;
        }
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, "this.", index + 1, false, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            int nameStart = index + "this.".Length;
            string memberName = CharacterExtensionMethods.FirstIdentifier(line.Substring(nameStart));
            if (memberName.Length == 0)
            {
                continue;
            }
            string newName;
            if (_g2191.TryGetMemberRename(typeName, memberName, out newName))
            {
                StringFunctions.ReplaceAt(ref line, nameStart, memberName.Length, newName);
            }
        }
    }

    /// <summary>
    /// One '#' line of the main pass (readable twin: Formatting.ConvertDirective). The branches of
    /// a conditional region are alternatives: each starts from the pass state the region was
    /// entered with. So "#if" saves a copy of the state, "#elif" and "#else" go back to that copy
    /// (keeping the state reached at the end of the first branch for after the region), and
    /// "#endif" continues with the state the first branch ended with. The line itself is left
    /// in lines[lineIndex] in its VB spelling, where later lines look for "#If", "#Else" and
    /// "#End If".
    /// </summary>
    public static void _g1598(string directive, List<string> lines, int lineIndex, Stack<_g1882> directiveStates, ref _g1882 state)
    {
        if (string.IsNullOrEmpty(directive))
        {
            return;
        }
        string text = directive.Trim();
        if (text.Length < 2 || text[0] != '#')
        {
            return;
        }
        string body = text.Substring(1).TrimStart();
        string keyword = DirectiveKeyword(body).ToLowerInvariant();
        string rest = body.Substring(keyword.Length).Trim();

        switch (keyword)
        {
            case "if":
                // Entry state of the region, and (filled at the first #elif/#else) the state
                // the first branch ended with.
                directiveStates.Push(state.Copy);
                directiveStates.Push(null);
                break;
            case "elif":
            case "elseif":
            case "else":
                if (directiveStates.Count >= 2)
                {
                    _g1882 firstBranchEnd = directiveStates.Pop();
                    _g1882 entry = directiveStates.Peek();
                    directiveStates.Push(firstBranchEnd ?? state);
                    state = entry.Copy;
                }
                break;
            case "endif":
            case "end":
                if (keyword == "end" && !rest.StartsWith("If", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                if (directiveStates.Count >= 2)
                {
                    _g1882 firstBranchEnd = directiveStates.Pop();
                    directiveStates.Pop();
                    if (firstBranchEnd != null)
                    {
                        state = firstBranchEnd;
                    }
                }
                break;
        }

        if (lines != null && lineIndex > -1 && lineIndex < lines.Count)
        {
            string converted = StringFunctions.LeadingWhitespace(lines[lineIndex]) + text;
            ConvertDirectiveText(ref converted);
            lines[lineIndex] = converted;
        }
    }

    /// <summary>
    /// The VB spelling of a C# preprocessor line (readable twins: ConvertPreprocessorDirective in
    /// LorriVik/Globals.cs and GLOBAL_MODULE.cs): #If ... Then, #ElseIf ... Then, #Else, #End If,
    /// #Const X = True/False, #Region "name", #End Region, #Disable/#Enable Warning BCnnn. #error,
    /// #warning and #line have no VB form: they are noted and commented out. A line already in VB
    /// spelling is left as it is.
    /// </summary>
    public static void ConvertDirectiveText(ref string line)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string text = line.Trim();
        if (text.Length < 2 || text[0] != '#')
        {
            return;
        }
        string body = text.Substring(1).TrimStart();
        string keyword = DirectiveKeyword(body);
        string rest = body.Substring(keyword.Length).Trim();

        switch (keyword)
        {
            case "if":
                line = indent + "#If " + DirectiveCondition(rest) + " " + CSharpVisualBasic.Keywords.VBThen;
                return;
            case "elif":
                line = indent + "#ElseIf " + DirectiveCondition(rest) + " " + CSharpVisualBasic.Keywords.VBThen;
                return;
            case "else":
                line = indent + "#Else" + TrailingComment(rest);
                return;
            case "endif":
                line = indent + "#End If" + TrailingComment(rest);
                return;
            case "define":
                line = indent + "#Const " + rest.TrimEnd(';', ' ') + " = True";
                return;
            case "undef":
                line = indent + "#Const " + rest.TrimEnd(';', ' ') + " = False";
                return;
            case "error":
                _g857._g873(ConversionIssue.NoEquivalentToPreprocessorError);
                line = indent + App._g16 + text;
                return;
            case "warning":
                _g857._g873(ConversionIssue.NoEquivalentToPreprocessorWarning);
                line = indent + App._g16 + text;
                return;
            case "line":
                _g857._g873(ConversionIssue.NoEquivalentToPreprocessorLine);
                line = indent + App._g16 + text;
                return;
            case "nullable":
                line = indent + App._g16 + text;
                return;
            case "region":
                {
                    string name = rest.TrimEnd(';').Trim();
                    if (name.IndexOf('"') == -1)
                    {
                        name = "\"" + name + "\"";
                    }
                    line = indent + "#Region " + name;
                    return;
                }
            case "endregion":
                // VB's End Region takes no label: a label becomes a comment.
                line = indent + "#End Region" + (rest.Length > 0 ? " " + App._g16 + rest : "");
                return;
            case "pragma":
                {
                    if (!rest.StartsWith("warning", StringComparison.Ordinal))
                    {
                        line = indent + App._g16 + text;
                        return;
                    }
                    string action = rest.Substring("warning".Length).Trim();
                    string vbDirective;
                    if (action.StartsWith("disable", StringComparison.Ordinal))
                    {
                        vbDirective = "#Disable Warning";
                        action = action.Substring("disable".Length).Trim();
                    }
                    else if (action.StartsWith("restore", StringComparison.Ordinal))
                    {
                        vbDirective = "#Enable Warning";
                        action = action.Substring("restore".Length).Trim();
                    }
                    else
                    {
                        line = indent + App._g16 + text;
                        return;
                    }
                    // "disable 168, 219" becomes "#Disable Warning BC168, BC219"; empty entries keep
                    // their commas.
                    StringBuilder codes = new StringBuilder();
                    string[] codeList = action.Length > 0 ? action.Split(',') : new string[0];
                    for (int i = 0; i < codeList.Length; i++)
                    {
                        if (i > 0)
                        {
                            codes.Append(", ");
                        }
                        string code = codeList[i].Trim();
                        if (code.Length > 0)
                        {
                            codes.Append(char.IsDigit(code[0]) ? "BC" + code : code);
                        }
                    }
                    line = indent + vbDirective + (codes.Length > 0 ? " " + codes.ToString() : "");
                    return;
                }
        }
    }

    /// <summary>
    /// The directive name at the start of the text after '#': "if", "elif", "End" ...
    /// </summary>
    internal static string DirectiveKeyword(string body)
    {
        int end = 0;
        while (end < body.Length && char.IsLetter(body[end]))
        {
            end++;
        }
        return body.Substring(0, end);
    }

    /// <summary>
    /// A directive condition in VB syntax: ! becomes Not, &amp;&amp; AndAlso, || OrElse, == =, != &lt;&gt;,
    /// true and false True and False. A condition already in VB syntax stays as it is; a trailing
    /// comment is dropped.
    /// </summary>
    internal static string DirectiveCondition(string condition)
    {
        string text = condition ?? "";
        int comment = text.IndexOf("//", StringComparison.Ordinal);
        if (comment > -1)
        {
            text = text.Substring(0, comment);
        }
        text = text.Trim();
        if (text.EndsWith(" Then", StringComparison.OrdinalIgnoreCase))
        {
            text = text.Substring(0, text.Length - " Then".Length).TrimEnd();
        }
        StringBuilder result = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            char next = i + 1 < text.Length ? text[i + 1] : '\0';
            if (ch == '&' && next == '&')
            {
                result.Append(" AndAlso ");
                i++;
            }
            else if (ch == '|' && next == '|')
            {
                result.Append(" OrElse ");
                i++;
            }
            else if (ch == '=' && next == '=')
            {
                result.Append(" = ");
                i++;
            }
            else if (ch == '!' && next == '=')
            {
                result.Append(" <> ");
                i++;
            }
            else if (ch == '!')
            {
                result.Append("Not ");
            }
            else
            {
                result.Append(ch);
            }
        }
        string converted = result.ToString();
        StringFunctions.ReplaceWord(ref converted, "true", "True", true, false, true);
        StringFunctions.ReplaceWord(ref converted, "false", "False", true, false, true);
        StringFunctions.CollapseDoubleSpaces(ref converted);
        return converted.Trim();
    }

    private static string TrailingComment(string rest)
    {
        string text = rest.Trim();
        if (text.StartsWith("//", StringComparison.Ordinal))
        {
            return " " + App._g16 + text.Substring(2);
        }
        return "";
    }
}
