using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The statement and declaration converters of the main version (g1738) that no file holds,
/// written from their call sites; the readable part MiscConversion.cs is reached through
/// forwarders (ConvertKeywordStatement = g1761 ... ConvertNamedArguments = g1765).
/// </summary>
internal static partial class _g1738
{
    #region Readable part (MiscConversion)

    public static void _g1761(ref string line, Stack<_g1852> blocks, out bool isBlockStatement, ref bool isTry, ref bool isCatch, ref bool isFinally, ref bool isGet, ref bool isSet, ref bool isElse, ref bool isDoWhile, ref bool isChecked, ref bool isUnchecked, ref bool isUnsafe, ref bool isOpeningBrace, ref bool isClosingBrace, ref bool isBreak, ref bool usesEnclosingBlock, ref string keyword, ref int counter, ref bool isAddAccessor, ref bool isRemoveAccessor)
    {
        MiscConversion.ConvertKeywordStatement(ref line, blocks, out isBlockStatement, ref isTry, ref isCatch, ref isFinally, ref isGet, ref isSet, ref isElse, ref isDoWhile, ref isChecked, ref isUnchecked, ref isUnsafe, ref isOpeningBrace, ref isClosingBrace, ref isBreak, ref usesEnclosingBlock, ref keyword, ref counter, ref isAddAccessor, ref isRemoveAccessor);
    }

    /// <summary>Generic argument lists: List&lt;int&gt; becomes List(Of int).</summary>
    public static void _g1762(ref string line)
    {
        MiscConversion.ConvertGenericTypeArguments(ref line);
    }

    /// <summary>The as operator: TryCast or CType.</summary>
    public static void _g1763(ref string line)
    {
        MiscConversion.ConvertAsOperator(ref line);
    }

    /// <summary>typeof(T) becomes GetType(T).</summary>
    public static void _g1764(ref string line)
    {
        MiscConversion.ConvertTypeOf(ref line);
    }

    /// <summary>Named arguments: "name: value" becomes "name:=value".</summary>
    public static void Copyright_LorriVik_g1765(ref string line)
    {
        MiscConversion.ConvertNamedArguments(ref line);
    }

    public static bool _g1766(ref string line, bool hasReturnValue, _g1882 state)
    {
        return MiscConversion.ConvertLambda(ref line, hasReturnValue, state);
    }

    #endregion

    #region Modifiers

    /// <summary>
    /// C# modifiers become VB modifiers. For a type header (isType) abstract and sealed become
    /// MustInherit and NotInheritable; for members MustOverride and NotOverridable.
    /// </summary>
    internal static void ConvertModifiers(ref string line, bool isType, bool hasModifiers)
    {
        StringFunctions.ReplaceWord(ref line, "protected internal", "Protected Friend", false, false, true);
        StringFunctions.ReplaceWord(ref line, "private protected", "Private Protected", false, false, true);
        string[,] table = new string[,]
        {
            { "public", "Public" }, { "private", "Private" }, { "protected", "Protected" }, { "internal", "Friend" },
            { "static", "Shared" }, { "override", "Overrides" }, { "virtual", "Overridable" }, { "readonly", "ReadOnly" },
            { "const", "Const" }, { "async", "Async" }, { "volatile", "" }, { "unsafe", "" },
            { "partial", "Partial" },
        };
        for (int i = 0; i < table.GetLength(0); i++)
        {
            string replacement = table[i, 1];
            StringFunctions.ReplaceWord(ref line, table[i, 0] + " ", replacement.Length > 0 ? replacement + " " : "", false, false, true);
        }
        StringFunctions.ReplaceWord(ref line, "abstract ", isType ? "MustInherit " : "MustOverride ", false, false, true);
        StringFunctions.ReplaceWord(ref line, "sealed ", isType ? "NotInheritable " : "NotOverridable ", false, false, true);
        StringFunctions.ReplaceWord(ref line, "new ", "Shadows ", false, false, true);
    }

    #endregion

    /// <summary>
    /// Splits leading attributes "[A][B(x)]" from a line. leading holds them in VB form "&lt;A, B(x)&gt;";
    /// trailing (the attributes a member header takes inline) stays empty.
    /// </summary>
    public static void _g1741(ref string line, out string leading, out string trailing, out bool hasAttributes, out string target)
    {
        leading = "";
        trailing = "";
        target = "";
        hasAttributes = false;
        string indent = StringFunctions.LeadingWhitespace(line);
        string rest = line.TrimStart();
        List<string> attributes = new List<string>();
        while (rest.StartsWith("[", StringComparison.Ordinal))
        {
            int close = DelimiterHelper.FindClosing(rest, 0, _g231.Square);
            if (close == -1)
                break;
            string content = rest.Substring(1, close - 1).Trim();
            int colon = content.IndexOf(':');
            if (colon > 0 && CharacterExtensionMethods.IsValidIdentifier(content.Substring(0, colon).Trim()) && (colon + 1 >= content.Length || content[colon + 1] != ':'))
            {
                string attributeTarget = content.Substring(0, colon).Trim();
                content = content.Substring(colon + 1).Trim();
                if (attributeTarget == "assembly" || attributeTarget == "module")
                {
                    target = StringFunctions.Capitalize(attributeTarget);
                    content = target + ": " + content;
                }
                else if (attributeTarget == "return")
                {
                    target = "return";
                }
            }
            foreach (string part in StringFunctions.SplitOutsideGroups(content, ','))
            {
                string attribute = part.Trim();
                if (attribute.Length > 0)
                    attributes.Add(ArgumentsInVBForm(attribute.Replace("typeof(", "GetType(").Replace("==", "=").Replace("!=", "<>")));
            }
            rest = rest.Substring(close + 1).TrimStart();
        }
        if (attributes.Count == 0)
            return;
        hasAttributes = true;
        leading = indent + "<" + string.Join(", ", attributes) + ">";
        line = rest.Length > 0 ? indent + rest : "";
    }

    /// <summary>
    /// The arguments of an attribute in VB form: a named argument takes ":=" ("Obsolete(\"x\",
    /// Error = true)" gives "Obsolete(\"x\", Error:=true)") and flags combine with Or.
    /// </summary>
    private static string ArgumentsInVBForm(string attribute)
    {
        int open = attribute.IndexOf('(');
        if (open == -1 || !attribute.EndsWith(")", StringComparison.Ordinal))
            return attribute;
        List<string> arguments = new List<string>();
        foreach (string argument in StringFunctions.SplitOutsideGroups(attribute.Substring(open + 1, attribute.Length - open - 2), ','))
        {
            string vbArgument = System.Text.RegularExpressions.Regex.Replace(argument.Trim(), @"^([A-Za-z_]\w*)\s*=(?!=)\s*", "$1:=");
            StringFunctions.ReplaceWordAnywhere(ref vbArgument, "|", " Or ", true, true, true);
            StringFunctions.CollapseDoubleSpaces(ref vbArgument);
            arguments.Add(vbArgument);
        }
        return attribute.Substring(0, open + 1) + string.Join(", ", arguments) + ")";
    }

    /// <summary>
    /// A field declaration: "private int a = 1, b;" becomes "Private a As Integer = 1, b As Integer".
    /// </summary>
    public static void _g1742(ref string line, string currentType, bool isConstant, List<string> lines, int lineIndex)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string text = line.Trim().TrimEnd(';', ' ');
        string modifiers, type, declarators;
        if (!SplitDeclaration(text, out modifiers, out type, out declarators))
            return;
        ConvertModifiers(ref modifiers, false, modifiers.Length > 0);
        modifiers = modifiers.Trim();
        bool isConst = StringFunctions.StartsWithWord(modifiers, "Const", true, true) || modifiers.Contains("Const");
        if (modifiers.Length == 0)
            modifiers = "Private";
        else if (isConst && !(modifiers.Contains("Public") || modifiers.Contains("Private") || modifiers.Contains("Protected") || modifiers.Contains("Friend")))
            modifiers = "Private " + modifiers;
        line = indent + modifiers + " " + BuildDeclarators(declarators, type);
    }

    /// <summary>
    /// A local declaration: "int a = 1;" becomes "Dim a As Integer = 1"; var gives "Dim a = 1"
    /// (type inference), const gives Const. renames: the current member's rename map (the main
    /// pass's map, cleared with each member; old name to new name): a declared local listed there
    /// takes its new name.
    /// </summary>
    public static void _g1743(ref string line, string currentType, string memberName, int depth, List<string> lines, ref int insertionIndex, bool inMember, Dictionary<string, string> renames)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string text = line.Trim().TrimEnd(';', ' ');
        string modifiers, type, declarators;
        if (!SplitDeclaration(text, out modifiers, out type, out declarators))
            return;
        declarators = RenameDeclarators(declarators, renames);
        string keyword = modifiers.Trim() == "const" ? "Const" : "Dim";
        if (type == "var")
        {
            _g1823._g1827 = true;
            StringBuilder result = new StringBuilder();
            foreach (string declarator in StringFunctions.SplitOutsideGroups(declarators, ','))
            {
                if (result.Length > 0)
                    result.Append(", ");
                result.Append(declarator.Trim());
            }
            line = indent + keyword + " " + result;
            return;
        }
        line = indent + keyword + " " + BuildDeclarators(declarators, type);
    }

    /// <summary>
    /// The declarators "a = 1, b" with each declared name that the rename map lists replaced by its
    /// new name (the initial values are left as they are).
    /// </summary>
    private static string RenameDeclarators(string declarators, Dictionary<string, string> renames)
    {
        if (renames == null || renames.Count == 0)
            return declarators;
        StringBuilder result = new StringBuilder();
        foreach (string part in StringFunctions.SplitOutsideGroups(declarators, ','))
        {
            string declarator = part.Trim();
            int equals = StringFunctions.IndexOfOutsideStrings(declarator, '=', 0);
            string name = (equals > -1 ? declarator.Substring(0, equals) : declarator).Trim();
            string newName;
            if (renames.TryGetValue(name.TrimStart('@'), out newName) && newName.Length > 0)
                declarator = newName + (equals > -1 ? " " + declarator.Substring(equals) : "");
            if (result.Length > 0)
                result.Append(", ");
            result.Append(declarator);
        }
        return result.ToString();
    }

    /// <summary>
    /// Splits "modifiers Type a = 1, b" into its parts. False when the text is not a declaration.
    /// </summary>
    private static bool SplitDeclaration(string text, out string modifiers, out string type, out string declarators)
    {
        modifiers = "";
        type = "";
        declarators = "";
        string[] modifierWords = new string[] { "public", "private", "protected", "internal", "static", "readonly", "const", "volatile", "new", "unsafe", "fixed" };
        string rest = text;
        bool found = true;
        while (found)
        {
            found = false;
            foreach (string word in modifierWords)
            {
                if (StringFunctions.StartsWithWord(rest, word, false, true))
                {
                    modifiers += word + " ";
                    rest = rest.Substring(word.Length).TrimStart();
                    found = true;
                }
            }
        }
        // the type runs to the first blank outside generic brackets
        int depth = 0, i = 0;
        for (; i < rest.Length; i++)
        {
            char ch = rest[i];
            if (ch == '<' || ch == '[' || ch == '(') depth++;
            else if (ch == '>' || ch == ']' || ch == ')') depth--;
            else if (ch == ' ' && depth == 0)
            {
                string after = rest.Substring(i).TrimStart();
                if (after.StartsWith("[", StringComparison.Ordinal) || after.StartsWith("?", StringComparison.Ordinal) || after.StartsWith("*", StringComparison.Ordinal))
                    continue;
                break;
            }
        }
        if (i >= rest.Length)
            return false;
        type = rest.Substring(0, i).Replace(" ", "").Replace("(Of", "(Of ").Replace(",", ", ");
        declarators = rest.Substring(i).Trim();
        if (declarators.Length == 0 || !CharacterExtensionMethods.IsIdentifierStartCharacter(declarators[0]) && declarators[0] != '@')
            return false;
        return type.Length > 0;
    }

    /// <summary>
    /// "a = 1, b" with type int gives "a As Integer = 1, b As Integer"; an array initializer
    /// "{1, 2}" keeps its braces, and "new T[n]" sizes become upper bounds.
    /// </summary>
    private static string BuildDeclarators(string declarators, string type)
    {
        string vbType = _g1823._g1839(type);
        StringBuilder result = new StringBuilder();
        foreach (string part in StringFunctions.SplitOutsideGroups(declarators, ','))
        {
            string declarator = part.Trim();
            if (declarator.Length == 0)
                continue;
            if (result.Length > 0)
                result.Append(", ");
            int equals = StringFunctions.IndexOfOutsideStrings(declarator, '=', 0);
            string name = equals > -1 ? declarator.Substring(0, equals).Trim() : declarator;
            string value = equals > -1 ? declarator.Substring(equals + 1).Trim() : "";
            name = name.TrimStart('@');
            result.Append(name + " As " + vbType);
            if (value.Length > 0)
                result.Append(" = " + value);
        }
        return result.ToString();
    }

    /// <summary>
    /// lock (x) becomes SyncLock x.
    /// </summary>
    public static void _g1744(ref string line)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string trimmed = line.Trim().TrimEnd('{', ' ');
        int open = trimmed.IndexOf('(');
        int close = open > -1 ? DelimiterHelper.FindClosing(trimmed, open, _g231.Round) : -1;
        if (close == -1)
            return;
        line = indent + Keywords.VBSyncLock + " " + trimmed.Substring(open + 1, close - open - 1).Trim();
    }

    /// <summary>
    /// An enum header: "public enum Color : byte" becomes "Public Enum Color As Byte". A top-level
    /// enum without access modifier is Friend.
    /// </summary>
    public static void _g1749(ref string line, bool isTopLevel)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string text = line.Trim().TrimEnd('{', ' ', ';');
        string baseType = "";
        int colon = text.IndexOf(':');
        if (colon > -1)
        {
            baseType = text.Substring(colon + 1).Trim();
            text = text.Substring(0, colon).Trim();
        }
        ConvertModifiers(ref text, false, true);
        StringFunctions.ReplaceWord(ref text, "enum", "Enum", false, false, true);
        if (!(text.StartsWith("Public", StringComparison.Ordinal) || text.StartsWith("Private", StringComparison.Ordinal) || text.StartsWith("Protected", StringComparison.Ordinal) || text.StartsWith("Friend", StringComparison.Ordinal)))
            text = (isTopLevel ? "Friend " : "Private ") + text;
        line = indent + text + (baseType.Length > 0 ? " As " + _g1823._g1839(baseType) : "");
    }

    /// <summary>
    /// A using directive: "using A.B;" becomes "Imports A.B", "using X = A.B;" becomes
    /// "Imports X = A.B", "using static A.B;" becomes "Imports A.B" (VB imports a type's shared
    /// members the same way). The main pass's maps (_g1872.cs: aliasPairs, extendedAliasPairs),
    /// which _g1242._g1244 applies to each later line: an alias the directive declares is added to
    /// addedAliases ("X" to "A.B"; the caller tells an alias declaration by that map's growth),
    /// unless one of the two maps holds it already. ignored: nothing is left to import.
    /// </summary>
    public static void Copyright_LorriVik_g1750(ref string line, Dictionary<string, string> aliases, Dictionary<string, string> addedAliases, out bool ignored, out string namespaceName, out string extraText)
    {
        ignored = false;
        extraText = "";
        string indent = StringFunctions.LeadingWhitespace(line);
        string text = line.Trim().TrimEnd(';', ' ');
        if (StringFunctions.StartsWithWord(text, "global", false, true))
            text = text.Substring("global".Length).Trim();
        text = text.Substring(Math.Min(text.Length, Keywords.CSUsing.Length)).Trim();
        if (StringFunctions.StartsWithWord(text, Keywords.CSStatic, false, true))
            text = text.Substring(Keywords.CSStatic.Length).Trim();
        text = text.Replace("global::", "").Replace("::", ".");
        int equals = text.IndexOf('=');
        if (equals > -1)
        {
            string alias = text.Substring(0, equals).Trim();
            string target = _g1823._g1839(text.Substring(equals + 1).Trim());
            namespaceName = target;
            if (addedAliases != null && !addedAliases.ContainsKey(alias) && (aliases == null || !aliases.ContainsKey(alias)))
                addedAliases.Add(alias, target);
            line = indent + "Imports " + alias + " = " + target;
            return;
        }
        namespaceName = text;
        if (text.Length == 0)
        {
            ignored = true;
            return;
        }
        line = indent + "Imports " + text;
    }

    /// <summary>
    /// C# type keywords become VB type names as whole words outside literals: int becomes Integer,
    /// string becomes String.
    /// </summary>
    public static void _g1751(ref string line)
    {
        string[] keywords = new string[] { "int", "long", "short", "byte", "sbyte", "uint", "ulong", "ushort", "double", "float", "decimal", "bool", "char", "string", "object" };
        foreach (string keyword in keywords)
        {
            if (StringFunctions.IndexOfOutsideStringsNotMember(line, keyword, 0, false, true) > -1)
                StringFunctions.ReplaceWordNotMember(ref line, keyword, _g1823.VbTypeKeyword(keyword), true, false, true);
        }
        // A query expression ("from x in ...") takes VB's query keywords.
        int from = StringFunctions.IndexOfOutsideStringsNotMember(line, "from", 0, false, true);
        if (from > -1 && StringFunctions.StartsWithWord(line.Substring(from + 4).TrimStart().Substring(CharacterExtensionMethods.FirstIdentifier(line.Substring(from + 4).TrimStart()).Length).TrimStart(), "in", false, true))
        {
            string[,] queryKeywords = { { "from", "From" }, { "in", "In" }, { "where", "Where" }, { "select", "Select" }, { "orderby", "Order By" }, { "ascending", "Ascending" }, { "descending", "Descending" }, { "group", "Group" }, { "by", "By" }, { "into", "Into" }, { "join", "Join" }, { "on", "On" }, { "equals", "Equals" }, { "let", "Let" } };
            string query = line.Substring(from);
            for (int k = 0; k < queryKeywords.GetLength(0); k++)
            {
                StringFunctions.ReplaceWordNotMember(ref query, queryKeywords[k, 0], queryKeywords[k, 1], true, false, true);
            }
            line = line.Substring(0, from) + query;
        }
        // Operators that VB spells with a capital letter.
        foreach (string keyword in new string[] { "await", "new" })
        {
            if (StringFunctions.IndexOfOutsideStringsNotMember(line, keyword, 0, false, true) > -1)
                StringFunctions.ReplaceWordNotMember(ref line, keyword, StringFunctions.Capitalize(keyword), true, false, true);
        }
        // Statement keywords that VB spells with a capital letter.
        string statement = line.TrimStart();
        if (StringFunctions.StartsWithWord(statement, "yield", false, true))
        {
            string rest = statement.Substring("yield".Length).TrimStart();
            string yieldIndent = line.Substring(0, line.Length - statement.Length);
            if (StringFunctions.StartsWithWord(rest, Keywords.CSReturn, false, true))
                line = yieldIndent + "Yield " + rest.Substring(Keywords.CSReturn.Length).TrimStart();
            else if (StringFunctions.StartsWithWord(rest, "break", false, true))
                line = yieldIndent + "Return";
            return;
        }
        foreach (string keyword in new string[] { Keywords.CSReturn, "throw", "goto" })
        {
            if (StringFunctions.StartsWithWord(statement, keyword, false, true))
            {
                string vbKeyword = keyword == "goto" ? "GoTo" : StringFunctions.Capitalize(keyword);
                line = line.Substring(0, line.Length - statement.Length) + vbKeyword + statement.Substring(keyword.Length);
                break;
            }
        }
    }

    /// <summary>
    /// checked(x) and unchecked(x) expressions have no VB form: the wrapper is removed.
    /// </summary>
    public static void _g1754(ref string line, List<string> lines, int lineIndex)
    {
        foreach (string wrapper in new string[] { "unchecked(", "checked(" })
        {
            int index = -1;
            while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, wrapper, index + 1, false, true)) > -1)
            {
                int open = index + wrapper.Length - 1;
                int close = DelimiterHelper.FindClosing(line, open, _g231.Round);
                if (close == -1)
                    break;
                StringFunctions.ReplaceAt(ref line, close, 1, ")");
                StringFunctions.ReplaceAt(ref line, index, wrapper.Length, "(");
            }
        }
    }

    /// <summary>
    /// foreach (Type x in items) becomes "For Each x As Type In items"; var gives "For Each x In items".
    /// </summary>
    public static void _g1757(ref string line, int depth, out string loopVariable, out string loopVariableDeclaration)
    {
        loopVariable = "";
        loopVariableDeclaration = "";
        string indent = StringFunctions.LeadingWhitespace(line);
        string text = line.Trim().TrimEnd('{', ' ');
        int open = text.IndexOf('(');
        int close = open > -1 ? DelimiterHelper.FindClosing(text, open, _g231.Round) : -1;
        if (close == -1)
            return;
        string inner = text.Substring(open + 1, close - open - 1).Trim();
        int inIndex = StringFunctions.IndexOfOutsideStrings(inner, " in ", 0, true, true);
        if (inIndex == -1)
            return;
        string declaration = inner.Substring(0, inIndex).Trim();
        string collection = inner.Substring(inIndex + 4).Trim();
        loopVariable = CharacterExtensionMethods.LastIdentifier(declaration);
        string type = declaration.Substring(0, declaration.Length - loopVariable.Length).Trim();
        string typed = type.Length > 0 && type != "var" ? loopVariable + " As " + _g1823._g1839(type) : "";
        // The name that "Next" repeats; the type stays on the For Each line only.
        loopVariableDeclaration = typed.Length > 0 ? loopVariable : "";
        line = indent + "For Each " + (typed.Length > 0 ? typed : loopVariable) + " In " + collection;
    }

    /// <summary>
    /// catch (Type e) becomes "Catch e As Type"; a catch without a name gets a numbered one; a
    /// bare catch stays Catch; "when (c)" becomes "When c".
    /// </summary>
    public static void Copyright_LorriVik_g1760(ref string line, ref int counter, int depth, List<string> lines, int lineIndex)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string text = line.Trim().TrimEnd('{', ' ');
        string filter = "";
        int when = StringFunctions.IndexOfOutsideStringsNotMember(text, "when", 0, false, true);
        if (when > -1)
        {
            filter = text.Substring(when + 4).Trim();
            filter = Expressions.RemoveOuterParentheses(filter);
            text = text.Substring(0, when).Trim();
        }
        int open = text.IndexOf('(');
        int close = open > -1 ? DelimiterHelper.FindClosing(text, open, _g231.Round) : -1;
        string result = "Catch";
        if (close > open && open > -1)
        {
            string inner = text.Substring(open + 1, close - open - 1).Trim();
            string[] parts = inner.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length >= 2)
                result = "Catch " + parts[parts.Length - 1] + " As " + _g1823._g1839(parts[0]);
            else if (parts.Length == 1)
            {
                counter++;
                result = "Catch " + (counter == 1 ? "e" : "e" + counter) + " As " + _g1823._g1839(parts[0]);
            }
        }
        if (filter.Length > 0)
            result += " When " + filter;
        line = indent + result;
    }

    /// <summary>
    /// Final-pass option: "Dim x As T = New T(...)" becomes "Dim x As New T(...)".
    /// </summary>
    public static void _g1767(ref string line)
    {
        int asIndex = StringFunctions.IndexOfOutsideStrings(line, " As ", 0, true, true);
        if (asIndex == -1 || !StringFunctions.StartsWithWord(line.TrimStart(), "Dim", false, true))
            return;
        int equals = StringFunctions.IndexOfOutsideStrings(line, " = New ", asIndex, true, true);
        if (equals == -1)
            return;
        string type = line.Substring(asIndex + 4, equals - asIndex - 4).Trim();
        string created = line.Substring(equals + " = New ".Length);
        if (created.StartsWith(type + "(", StringComparison.Ordinal) || created.Trim() == type)
            line = line.Substring(0, asIndex) + " As New " + created;
    }

    /// <summary>
    /// Final-pass option: "Not x Is y" becomes "x IsNot y".
    /// </summary>
    public static void _g1768(ref string line)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, "Not ", index + 1, false, true)) > -1)
        {
            int isIndex = StringFunctions.IndexOfOutsideStrings(line, " Is ", index, true, true);
            if (isIndex == -1)
                break;
            string between = line.Substring(index + 4, isIndex - index - 4);
            if (!CharacterExtensionMethods.IsValidIdentifier(between.Replace(".", "")))
                continue;
            StringFunctions.ReplaceAt(ref line, isIndex, 4, " IsNot ");
            StringFunctions.ReplaceAt(ref line, index, 4, "");
        }
    }

    /// <summary>
    /// Final-pass option: in the conditions of If, ElseIf, While and Loop While lines And and Or
    /// become the short-circuit AndAlso and OrElse.
    /// </summary>
    public static void _g1769(ref string line)
    {
        string trimmed = line.TrimStart();
        if (!(trimmed.StartsWith("If ", StringComparison.Ordinal) || trimmed.StartsWith("ElseIf ", StringComparison.Ordinal) || trimmed.StartsWith("While ", StringComparison.Ordinal) || trimmed.StartsWith("Loop While ", StringComparison.Ordinal) || trimmed.StartsWith("Do While ", StringComparison.Ordinal)))
            return;
        StringFunctions.ReplaceWord(ref line, " And ", " AndAlso ", true, true, true);
        StringFunctions.ReplaceWord(ref line, " Or ", " OrElse ", true, true, true);
    }

    /// <summary>
    /// Writes an enum member line: "A = 1," becomes "A = 1". written is true when the member was
    /// written to the output here.
    /// </summary>
    public static void Copyright_LorriVik_g1770(string line, StringBuilder output, ref string trailingComment, bool hasAttributes, string attributes, out bool written)
    {
        written = false;
        string trimmed = line.Trim();
        if (trimmed.Length == 0 || trimmed == "{" || trimmed == "}" || trimmed.StartsWith("#", StringComparison.Ordinal))
            return;
        string indent = StringFunctions.LeadingWhitespace(line);
        string[] members = StringFunctions.SplitOutsideGroups(trimmed.TrimEnd(',', ';', ' '), ',');
        StringBuilder text = new StringBuilder();
        foreach (string member in members)
        {
            string name = member.Trim();
            if (name.Length == 0)
                continue;
            if (text.Length > 0)
                text.Append(StringFunctions.NewLine);
            text.Append(indent + (hasAttributes && text.Length == 0 && attributes.Length > 0 ? attributes.Trim() + " " : "") + name);
        }
        if (text.Length == 0)
            return;
        if (output.Length > 0)
            output.Append(StringFunctions.NewLine);
        output.Append(text.ToString());
        if (!string.IsNullOrEmpty(trailingComment))
        {
            output.Append(" " + trailingComment);
            trailingComment = "";
        }
        written = true;
    }

    /// <summary>
    /// An event subscription "x.E += h;" becomes "AddHandler x.E, AddressOf h" (and -= gives
    /// RemoveHandler); a lambda or delegate handler is kept without AddressOf.
    /// </summary>
    public static void _g1771(ref string line, string eventName, string memberName, string qualifier, ref int position, _g1882 state, List<string> existingNames, int lineIndex, out bool converted)
    {
        converted = false;
        string indent = StringFunctions.LeadingWhitespace(line);
        string text = line.Trim().TrimEnd(';', ' ');
        foreach (string op in new string[] { "+=", "-=" })
        {
            int index = StringFunctions.IndexOfOutsideStrings(text, op, 0, true, true);
            if (index == -1)
                continue;
            string target = text.Substring(0, index).Trim();
            if (target != eventName && !target.EndsWith("." + eventName, StringComparison.Ordinal))
                continue;
            string handler = text.Substring(index + 2).Trim();
            if (handler.StartsWith("new ", StringComparison.Ordinal))
            {
                int open = handler.IndexOf('(');
                int close = open > -1 ? DelimiterHelper.FindClosing(handler, open, _g231.Round) : -1;
                if (close == handler.Length - 1)
                    handler = handler.Substring(open + 1, close - open - 1).Trim();
            }
            bool isLambda = handler.IndexOf("=>", StringComparison.Ordinal) > -1 || handler.StartsWith("delegate", StringComparison.Ordinal) || handler.StartsWith("Function(", StringComparison.Ordinal) || handler.StartsWith("Sub(", StringComparison.Ordinal);
            string keyword = op == "+=" ? Keywords.VBAddHandler : Keywords.VBRemoveHandler;
            line = indent + keyword + " " + target + ", " + (isLambda || handler.StartsWith("AddressOf ", StringComparison.Ordinal) ? handler : "AddressOf " + handler);
            converted = true;
            position = indent.Length;
            return;
        }
    }

    /// <summary>
    /// The last statement rewrite of the main pass: "is null" becomes "Is Nothing", "is not null"
    /// becomes "IsNot Nothing".
    /// </summary>
    public static void _g1772(ref string line)
    {
        StringFunctions.ReplaceWord(ref line, "is not null", "IsNot Nothing", true, false, true);
        StringFunctions.ReplaceWord(ref line, "is null", "Is Nothing", true, false, true);
    }

    /// <summary>
    /// A method passed as a value (a method group, as in "list.ForEach(Print)") gets AddressOf.
    /// </summary>
    public static void _g1773(ref string line, string methodName, bool isStatic, string declaringType, _g1549 scope)
    {
        if (string.IsNullOrEmpty(methodName))
            return;
        int index = -1;
        while ((index = StringFunctions.IndexOfWord(line, methodName, index + 1, false, true)) > -1)
        {
            int end = index + methodName.Length;
            char after = StringFunctions.NextNonWhiteChar(line, end);
            if (after == '(' || after == '.' || after == '=')
                continue;
            // include a qualifier
            int start = index;
            while (start > 0 && (line[start - 1] == '.' || CharacterExtensionMethods.IsIdentifierCharacter(line[start - 1])))
                start--;
            char before = StringFunctions.PreviousNonWhiteChar(line, start - 1);
            // A qualified name is the method only when its qualifier is the declaring type.
            string qualifier = line.Substring(start, index - start).TrimEnd('.');
            if (qualifier.Length > 0 && !string.IsNullOrEmpty(declaringType) && qualifier != declaringType
                && !declaringType.EndsWith("." + qualifier, StringComparison.Ordinal))
                continue;
            if ((before == '(' || before == ',') && (after == ')' || after == ','))
            {
                string preceding = line.Substring(0, start).TrimEnd();
                if (preceding.EndsWith("AddressOf", StringComparison.Ordinal))
                    continue;
                line = line.Insert(start, "AddressOf ");
                index += "AddressOf ".Length;
            }
        }
    }
}

internal static partial class MiscConversion
{
    /// <summary>Forwards to the type-name conversion of the same class in its numbered form.</summary>
    private static void _g1751(ref string typeName)
    {
        _g1738._g1751(ref typeName);
    }
}
