using System.Collections.Generic;

// The names that ExpressionHelper.cs gives the shared string, bracket, identifier, number and
// keyword helpers. Each member forwards to the helper that does the work (shared_names.md §3.1b,
// §3.2). BlockOps, StatementOps and ModifierOps have no helper elsewhere in the tree and are
// written here.

internal static partial class TextMethods
{
    public static bool StartsWithText(string text, string start)
    {
        return StringExtensions.StartsWithExact(text, start);
    }
    public static bool EndsWithText(string text, string ending)
    {
        return StringExtensions.EndsWithExact(text, ending);
    }
    public static bool StartsWithChar(string text, char start)
    {
        return StringExtensions.StartsWith(text, start);
    }
    public static bool EndsWithChar(string text, char ending)
    {
        return StringExtensions.EndsWith(text, ending);
    }
    public static string RemoveSpaces(string text)
    {
        return StringExtensions.TrimAndRemoveSpaces(text);
    }
    public static int IndexOfText(string text, string find)
    {
        return StringExtensions.IndexOfExact(text, find);
    }
    public static int IndexOfText(string text, string find, int start)
    {
        return StringExtensions.IndexOfExact(text, find, start);
    }
    public static int LastIndexOfText(string text, string find, int start)
    {
        return StringExtensions.LastIndexOfExact(text, find, start);
    }
}

internal static partial class MiscMethods
{
    /// <summary>Starts a new output line: the line break that the output builders put before each line.</summary>
    public static string OpenLineContinue { get { return StringFunctions.NewLine; } }

    public static char NextNonSpaceChar(string text, int start)
    {
        return StringFunctions.NextNonWhiteChar(text, start);
    }
    public static char PrevNonSpaceChar(string text, int start)
    {
        return StringFunctions.PreviousNonWhiteChar(text, start);
    }
    public static int IndexOfCode(string text, char find, int start)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start);
    }
    public static int IndexOfCode(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
    public static bool ContainsOutsideLiterals(string text, string find)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, 0, true, true) > -1;
    }
    public static int IndexOfWord(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfWord(text, find, start, anywhere, matchCase);
    }
    public static bool StartsWithWord(string text, string word, bool anywhere, bool matchCase)
    {
        return StringFunctions.StartsWithWord(text, word, anywhere, matchCase);
    }
    public static bool EndsWithWord(string text, string word, bool anywhere, bool matchCase)
    {
        return StringFunctions.EndsWithWord(text, word, anywhere, matchCase);
    }
    public static void ReplaceCode(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }
    public static void ReplaceWord(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }
    public static void ReplaceAt(ref string text, int start, int length, string replacement)
    {
        StringFunctions.ReplaceAt(ref text, start, length, replacement);
    }
    public static string GetIndent(string text)
    {
        return StringFunctions.LeadingWhitespace(text);
    }
    /// <summary>The indentation of the given nesting level: that many indent units.</summary>
    public static string IndentOf(int level)
    {
        return StringFunctions.RepeatIndent(level);
    }
    /// <summary>text on a new line, indented to the given nesting level.</summary>
    public static string Indented(int level, string text)
    {
        return StringFunctions.NewLine + StringFunctions.RepeatIndent(level) + text;
    }
    public static void RemoveIndent(ref string text, int length)
    {
        StringFunctions.RemoveIndent(ref text, length);
    }
    public static string[] SplitLines(string text)
    {
        return StringFunctions.SplitLines(text);
    }
    public static string[] SplitCode(string text, char separator)
    {
        return StringFunctions.SplitOutsideGroups(text, separator);
    }
    public static bool IsInLiteral(string text, int position)
    {
        return StringFunctions.IsInStringOrCharLiteral(text, position);
    }
    /// <summary>
    /// Inside a string literal, or on a quote of a C# char literal (which the main pass must not
    /// take for a VB comment).
    /// </summary>
    public static bool IsInsideString(string text, int position)
    {
        if (StringFunctions.IsInString(text, position))
        {
            return true;
        }
        if (text[position] != '\'')
        {
            return false;
        }
        if (StringFunctions.CharLiteralEnd(text, position) > -1)
        {
            return true;
        }
        // The closing quote: a char literal, escapes included, opens at most nine characters before.
        for (int open = position - 1; open >= 0 && open >= position - 9; open--)
        {
            if (text[open] == '\'' && StringFunctions.CharLiteralEnd(text, open) == position)
            {
                return true;
            }
        }
        return false;
    }
    public static bool IsInsideStringExtended(string text, int position)
    {
        return StringFunctions.IsInStringIgnoringEscapes(text, position);
    }
    public static bool IsStringLiteral(string text)
    {
        return StringFunctions.IsSingleStringLiteral(text);
    }
    public static bool IsCharLiteral(string text)
    {
        return StringFunctions.IsCharLiteral(text);
    }
    public static bool IsKeywordLiteral(string text)
    {
        return StringFunctions.IsSpecialLiteral(text);
    }
    public static string GetStringLiteralBefore(string text)
    {
        return StringFunctions.TrailingStringLiteral(text);
    }
    public static string GetStringLiteralAfter(string text)
    {
        return StringFunctions.LeadingStringLiteral(text);
    }
    public static int FindCharLiteralStart(string text, int position)
    {
        return StringFunctions.LastCharLiteralStart(text, position);
    }
    public static int FindCharLiteralEnd(string text, int position)
    {
        return StringFunctions.CharLiteralEnd(text, position);
    }

    /// <summary>
    /// Removes a comment token (C# "//" or VB "'") that starts the text after its indentation, so
    /// that the text can be given a new token. Text that does not start with one is returned as it
    /// is.
    /// </summary>
    public static string StripCommentMarker(string text)
    {
        string indent = StringFunctions.LeadingWhitespace(text);
        string rest = text.Substring(indent.Length);
        if (StringExtensions.StartsWithExact(rest, App.Copyright_LorriVik_g15))
        {
            return indent + rest.Substring(App.Copyright_LorriVik_g15.Length);
        }
        if (StringExtensions.StartsWithExact(rest, App._g16))
        {
            return indent + rest.Substring(App._g16.Length);
        }
        return text;
    }
}

internal static partial class BracketMethods
{
    public static int FindClosing(string text, int start, BracketKind kind)
    {
        return DelimiterHelper.FindClosing(text, start, kind);
    }
    public static int FindClosingInCode(string text, int start, BracketKind kind)
    {
        return DelimiterHelper.FindClosing(text, start, kind);
    }
    public static int FindOpening(string text, int start, BracketKind kind)
    {
        return DelimiterHelper.FindOpening(text, start, kind);
    }
    public static int FindOpeningInCode(string text, int start, BracketKind kind)
    {
        return DelimiterHelper.FindOpening(text, start, kind);
    }
    public static int FindClosingAngle(string text, int start)
    {
        return DelimiterHelper.FindClosingAngle(text, start);
    }
    public static int FindOpeningAngle(string text, int start)
    {
        return DelimiterHelper.FindGenericOpen(text, start);
    }
    public static string GetContents(string text, int start, BracketKind kind)
    {
        return DelimiterHelper.GetDelimitedContent(text, start, kind);
    }
    public static bool IsInside(string text, int index, BracketKind kind)
    {
        return DelimiterHelper.IsWithinDelimiters(text, index, kind);
    }
    public static int NestingLevel(string text, int index)
    {
        return DelimiterHelper.GetNestingDepth(text, index);
    }
}

internal static partial class CharOps
{
    /// <summary>The name the text starts with, dots included ("a.b" of "a.b + c").</summary>
    public static string GetIdentifierAtStart(string text)
    {
        return StringFunctions.LeadingIdentifier(text);
    }
    /// <summary>The name the text ends with, dots included.</summary>
    public static string GetIdentifierAtEnd(string text)
    {
        return StringFunctions.TrailingIdentifier(text);
    }
    /// <summary>The single identifier the text starts with, without qualifiers.</summary>
    public static string GetNameAtStart(string text)
    {
        return CharacterExtensionMethods.FirstIdentifier(text);
    }
    public static string GetLastIdentifier(string text)
    {
        return CharacterExtensionMethods.LastIdentifier(text);
    }
    public static bool IsIdentifier(string text)
    {
        return CharacterExtensionMethods.IsValidIdentifier(text);
    }
    public static bool IsIdentifierChar(char ch)
    {
        return CharacterExtensionMethods.IsIdentifierCharacter(ch);
    }
    public static bool IsIdentifierStart(char ch)
    {
        return CharacterExtensionMethods.IsIdentifierStartCharacter(ch);
    }
    public static bool IsLetter(char ch)
    {
        return CharacterExtensionMethods.IsLetter(ch);
    }
}

internal static partial class NumberOps
{
    public static bool IsNumber(string text)
    {
        return Numbers.IsNumber(text);
    }
    /// <summary>Length of the C-style "0x" literal the text starts with.</summary>
    public static int HexLength(string text)
    {
        return Numbers.GetCStyleHexLength(text);
    }
    /// <summary>Length of the VB "&amp;H" literal the text starts with.</summary>
    public static int VbHexLength(string text)
    {
        return Numbers.GetVbHexLength(text);
    }
    /// <summary>Length of the VB "&amp;O" literal the text starts with.</summary>
    public static int OctalLength(string text)
    {
        return Numbers.GetVbOctalLength(text);
    }
    /// <summary>Length of the VB "&amp;B" literal the text starts with.</summary>
    public static int BinaryLength(string text)
    {
        return Numbers.GetVbBinaryLength(text);
    }
    public static string GetNumberAtStart(string text)
    {
        return Numbers.GetLeadingNumber(text);
    }
    public static string GetNumberAtEnd(string text)
    {
        return Numbers.GetTrailingNumber(text);
    }
}

internal static partial class KeywordOps
{
    /// <summary>
    /// A reserved word of the converted language. Its test ignores case, so the C# words that VB
    /// shares (new, return, if...) count too.
    /// </summary>
    public static bool IsKeyword(string word)
    {
        return VariousModule.IsTargetKeyword(word);
    }
    /// <summary>A keyword that names a built-in type, such as Integer or String.</summary>
    public static bool IsTypeKeyword(string word)
    {
        return ObjectInfo.IsPrimitiveTypeName(word);
    }
    /// <summary>A C# query clause word (from, where, select, orderby...).</summary>
    public static bool IsQueryKeyword(string word)
    {
        return VariousModule.IsCSQueryKeyword(word);
    }
    /// <summary>A VB query operator word (Aggregate, Distinct, Skip, Take...).</summary>
    public static bool IsQueryOperator(string word)
    {
        return VariousModule.IsVBKeywordNotUsedInCS(word);
    }
}

/// <summary>
/// Removes the modifier words that may precede a declaration, so that the type comes first.
/// </summary>
internal static partial class ModifierOps
{
    private static readonly string[] MemberModifiers =
    {
        Keywords.CSPublic, Keywords.CSPrivate, Keywords.CSProtected, Keywords.CSInternal, Keywords.CSStatic,
        Keywords.CSReadOnly, Keywords.CSVirtual, Keywords.CSOverride, Keywords.CSAbstract, Keywords.CSSealed,
        Keywords.CSNew, Keywords.CSPartial, "unsafe", "async", "required"
    };

    private static readonly string[] LocalModifiers =
    {
        Keywords.CSRef, Keywords.CSReadOnly, "scoped", Keywords.CSStatic, "async", "unsafe"
    };

    /// <summary>
    /// Removes the member modifiers at the start of the line (access, static, readonly, virtual,
    /// override...), in any order. "const", "volatile" and "extern" are left for the caller.
    /// </summary>
    public static void RemoveModifiers(ref string line)
    {
        RemoveLeadingWords(ref line, MemberModifiers);
    }

    /// <summary>
    /// Removes the modifiers that may start a local declaration ("ref", "ref readonly", "scoped",
    /// and "static"/"async"/"unsafe" of a local function). "const" is left for the caller.
    /// </summary>
    public static void RemoveLocalModifiers(ref string line)
    {
        RemoveLeadingWords(ref line, LocalModifiers);
    }

    private static void RemoveLeadingWords(ref string line, string[] words)
    {
        string indent = StringFunctions.LeadingWhitespace(line);
        string rest = line.Substring(indent.Length);
        bool removed;
        do
        {
            removed = false;
            foreach (string word in words)
            {
                // Only a whole word followed by more text counts, so a name such as "newValue" or
                // a line that is only "static" stays as it is.
                if (rest.Length > word.Length && StringFunctions.StartsWithWord(rest, word, false, true) && char.IsWhiteSpace(rest[word.Length]))
                {
                    rest = rest.Substring(word.Length).TrimStart();
                    removed = true;
                }
            }
        } while (removed);
        line = indent + rest;
    }
}

/// <summary>
/// Block statements of the (C#) lines that the converter works on.
/// </summary>
internal static partial class StatementOps
{
    /// <summary>
    /// True for a statement that opens a block other than if/else if/for/while/do/switch: foreach,
    /// using, lock, fixed, try, checked, unchecked and unsafe. With includeBranches, the words that
    /// continue a block already open (else, catch, finally) count too.
    /// </summary>
    public static bool IsBlockStatement(string line, bool includeBranches)
    {
        string code = BlockOps.CodePart(line);
        if (code.Length == 0)
        {
            return false;
        }

        if (StringFunctions.StartsWithWord(code, "foreach", false, true)
            || IsUsingHeader(code)
            || StringFunctions.StartsWithWord(code, "await", false, true) && IsUsingHeader(code.Substring("await".Length).TrimStart())
            || StringFunctions.StartsWithWord(code, Keywords.CSLock, false, true)
            || StringFunctions.StartsWithWord(code, Keywords.CSFixed, false, true) && NextCharIs(code, Keywords.CSFixed, '('))
        {
            // A header that ends with ';' has an empty body and opens no block.
            return !StringExtensions.EndsWith(code, ';');
        }

        if (IsWordAlone(code, Keywords.CSTry) || IsWordAlone(code, "checked") || IsWordAlone(code, "unchecked") || IsWordAlone(code, "unsafe"))
        {
            return true;
        }

        if (includeBranches)
        {
            if (StringFunctions.StartsWithWord(code, Keywords.CSElse, false, true) || IsWordAlone(code, Keywords.CSFinally))
            {
                return true;
            }
            if (StringFunctions.StartsWithWord(code, Keywords.CSCatch, false, true) && !StringExtensions.EndsWith(code, ';'))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>The code is the word alone, or the word followed by its opening brace.</summary>
    internal static bool IsWordAlone(string code, string word)
    {
        return code == word || StringFunctions.StartsWithWord(code, word, false, true) && code.Substring(word.Length).Trim() == "{";
    }

    private static bool IsUsingHeader(string code)
    {
        return StringFunctions.StartsWithWord(code, Keywords.CSUsing, false, true) && NextCharIs(code, Keywords.CSUsing, '(');
    }

    private static bool NextCharIs(string code, string word, char ch)
    {
        return code.Length > word.Length && StringFunctions.NextNonWhiteChar(code, word.Length) == ch;
    }
}

/// <summary>
/// Finds and completes the blocks of the line list, in which (after the pre-pass) each line holds
/// at most one statement or one brace.
/// </summary>
internal static partial class BlockOps
{
    /// <summary>The line without its indentation and trailing comment.</summary>
    internal static string CodePart(string line)
    {
        string code = line.Trim();
        ExpressionHelper.SeparateComment(ref code, out _, false);
        return code.Trim();
    }

    /// <summary>
    /// True for a line that opens a nested block: a lone '{' or a block statement header (if,
    /// for, foreach, while, do, switch, using, lock, fixed, try...). The branch lines else, else
    /// if, catch and finally are not counted, as they continue a block already open.
    /// </summary>
    public static bool IsBlockStart(string line)
    {
        string code = CodePart(line);
        if (code.Length == 0)
        {
            return false;
        }
        if (code[0] == '{')
        {
            return true;
        }
        if (StringFunctions.StartsWithWord(code, Keywords.CSElse, false, true))
        {
            return false;
        }
        if (IsHeader(code, Keywords.CSIf) || IsHeader(code, Keywords.CSFor) || IsHeader(code, Keywords.CSWhile) || IsHeader(code, Keywords.CSSwitch))
        {
            return true;
        }
        if (StatementOps.IsWordAlone(code, Keywords.CSDo))
        {
            return true;
        }
        return StatementOps.IsBlockStatement(code, false);
    }

    /// <summary>True for an "else if" line.</summary>
    public static bool IsElseIf(string line)
    {
        string code = CodePart(line);
        return StringFunctions.StartsWithWord(code, Keywords.CSElse, false, true) && StringFunctions.StartsWithWord(code.Substring(Keywords.CSElse.Length).TrimStart(), Keywords.CSIf, false, true);
    }

    /// <summary>
    /// Gives the body of the block statement at index braces of its own, when it has none: a
    /// '{' line goes before the body and a '}' line after it, both at the statement's indent.
    /// A body that is itself a braceless block statement is taken whole, with its else, catch or
    /// finally branches.
    /// </summary>
    public static void EnsureBraces(List<string> lines, int index)
    {
        if (index < 0 || index >= lines.Count)
        {
            return;
        }

        string code = CodePart(lines[index]);
        // A header with its brace on the same line, or with an empty body, needs nothing.
        if (code.Length == 0 || StringExtensions.EndsWith(code, '{') || StringExtensions.EndsWith(code, ';') || StringExtensions.EndsWith(code, '}'))
        {
            return;
        }

        int bodyStart = ExpressionHelper.NextCodeLine(lines, index + 1);
        if (bodyStart == -1 || StringExtensions.StartsWith(CodePart(lines[bodyStart]), '{'))
        {
            return;
        }

        int bodyEnd = FindStatementEnd(lines, bodyStart);
        if (bodyEnd == -1)
        {
            return;
        }

        string indent = StringFunctions.LeadingWhitespace(lines[index]);
        lines.Insert(bodyEnd + 1, indent + "}");
        lines.Insert(bodyStart, indent + "{");
    }

    /// <summary>
    /// The index of the last line of the block that starts at index, or -1: for a '{' line its
    /// matching '}'; for a block statement the end of its body, and for if, else if, try and
    /// catch also the end of the branches that follow (else, catch, finally); for "do" the line
    /// with its closing "while".
    /// </summary>
    public static int FindBlockEnd(List<string> lines, int index)
    {
        if (index < 0 || index >= lines.Count)
        {
            return -1;
        }

        string code = CodePart(lines[index]);
        if (code.Length > 0 && code[0] == '{')
        {
            return FindMatchingBrace(lines, index);
        }

        int end;
        if (StringExtensions.EndsWith(code, '{'))
        {
            end = FindMatchingBrace(lines, index);
        }
        else if (StringExtensions.EndsWith(code, ';') || StringExtensions.EndsWith(code, '}'))
        {
            // The statement and its body end on this line.
            end = index;
        }
        else
        {
            int bodyStart = ExpressionHelper.NextCodeLine(lines, index + 1);
            if (bodyStart == -1)
            {
                return -1;
            }
            end = FindStatementEnd(lines, bodyStart);
        }
        if (end == -1)
        {
            return -1;
        }

        if (StatementOps.IsWordAlone(code, Keywords.CSDo))
        {
            // The closing "while (...);" stands on the brace line or on the next code line.
            if (!StringFunctions.StartsWithWord(CodePart(lines[end]).TrimStart('}').TrimStart(), Keywords.CSWhile, false, true))
            {
                int next = ExpressionHelper.NextCodeLine(lines, end + 1);
                if (next > -1 && StringFunctions.StartsWithWord(CodePart(lines[next]), Keywords.CSWhile, false, true))
                {
                    end = next;
                }
            }
            return end;
        }

        bool isIf = IsHeader(code, Keywords.CSIf) || IsElseIf(code);
        bool isTry = StatementOps.IsWordAlone(code, Keywords.CSTry) || StringFunctions.StartsWithWord(code, Keywords.CSCatch, false, true);
        if (isIf || isTry)
        {
            int next = ExpressionHelper.NextCodeLine(lines, end + 1);
            if (next > -1)
            {
                string nextCode = CodePart(lines[next]);
                if (isIf && StringFunctions.StartsWithWord(nextCode, Keywords.CSElse, false, true)
                    || isTry && (StringFunctions.StartsWithWord(nextCode, Keywords.CSCatch, false, true) || StatementOps.IsWordAlone(nextCode, Keywords.CSFinally)))
                {
                    int branchEnd = FindBlockEnd(lines, next);
                    if (branchEnd > -1)
                    {
                        end = branchEnd;
                    }
                }
            }
        }

        return end;
    }

    /// <summary>The index of the closing '}' of the while loop that starts at index, or -1.</summary>
    public static int FindWhileEnd(List<string> lines, int index)
    {
        if (index < 0 || index >= lines.Count || !IsHeader(CodePart(lines[index]), Keywords.CSWhile))
        {
            return -1;
        }
        return FindBlockEnd(lines, index);
    }

    /// <summary>The index of the closing '}' of the for or foreach loop that starts at index, or -1.</summary>
    public static int FindForEnd(List<string> lines, int index)
    {
        string code = index < 0 || index >= lines.Count ? "" : CodePart(lines[index]);
        if (!IsHeader(code, Keywords.CSFor) && !IsHeader(code, "foreach"))
        {
            return -1;
        }
        return FindBlockEnd(lines, index);
    }

    /// <summary>
    /// A header of the word with its parenthesised part, whose body follows: "while (x)" but not
    /// the "while (x);" that ends a do loop.
    /// </summary>
    private static bool IsHeader(string code, string word)
    {
        return StringFunctions.StartsWithWord(code, word, false, true)
            && code.Length > word.Length && StringFunctions.NextNonWhiteChar(code, word.Length) == '('
            && !StringExtensions.EndsWith(code, ';');
    }

    /// <summary>
    /// The last line of the statement that starts at index: a nested block statement with all of
    /// its block, a '{' line to its matching '}', or else the first line at which the braces
    /// opened since index are closed and the code ends with ';' or '}'.
    /// </summary>
    private static int FindStatementEnd(List<string> lines, int index)
    {
        string code = CodePart(lines[index]);
        if (IsBlockStart(code))
        {
            return FindBlockEnd(lines, index);
        }

        int depth = 0;
        for (int i = index; i < lines.Count; i++)
        {
            if (App._g21)
            {
                return -1;
            }
            string lineCode = CodePart(lines[i]);
            if (lineCode.Length == 0 || lines[i] == "ignore")
            {
                continue;
            }
            depth += CountBraces(lineCode);
            if (depth <= 0 && (StringExtensions.EndsWith(lineCode, ';') || StringExtensions.EndsWith(lineCode, '}')))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>The index of the line whose '}' closes the first '{' on the line at index, or -1.</summary>
    private static int FindMatchingBrace(List<string> lines, int index)
    {
        int depth = 0;
        for (int i = index; i < lines.Count; i++)
        {
            if (App._g21)
            {
                return -1;
            }
            string lineCode = CodePart(lines[i]);
            if (lineCode.Length == 0 || lines[i] == "ignore")
            {
                continue;
            }
            depth += CountBraces(lineCode);
            if (depth <= 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>Opening minus closing curly braces in the code, not counting those in literals.</summary>
    private static int CountBraces(string code)
    {
        int count = 0;
        for (int i = 0; i < code.Length; i++)
        {
            if ((code[i] == '{' || code[i] == '}') && !StringFunctions.IsInStringOrCharLiteral(code, i))
            {
                count += code[i] == '{' ? 1 : -1;
            }
        }
        return count;
    }
}
