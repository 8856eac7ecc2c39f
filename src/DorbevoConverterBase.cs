/*
 * Helpers that rewrite one statement string during conversion to VB. They register note texts and
 * pick VB literals for default values and control characters. They also rewrite fixed-array
 * initializers, replace '+' next to a conditional operator with a marker word, and turn '/' into
 * '\' when both operand types are known integers. Two more locate where a ternary condition starts
 * and where a following operand ends. The rewriting methods take the statement by ref, edit it
 * through REPLACE and stop early when the shared Canceled flag is set, so the statement can be
 * left partly rewritten.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static App;
using static ConversionOptions;
using static ExpressionOptions;
using static FormattingOptions;
using static TargetKeywords;
using static CodeStringFunctions;
using static IdentifierFunctions;
using static BlockPositions;
using static OperandFunctions;
using static VariableTypeFunctions;
using static ConvertNotes;

static partial class DorbevoConverterBase
{
    public const string TempConditionalFlagPrefix = "VBTargetg_cTempConditionalFlag_";
    /// <summary>
    /// Marker text that AdjustTernaryConditionAndConditionalOperator puts in place of a '+' that
    /// touches a conditional operator.
    /// </summary>
    public const string TempAmpersand = "ConverterTempAmpersand";
    private const string SampleNewAssignment = "foo = New ";

    // -------------------------------------------------------------------------------------------------------

    public static void PopulateConvertNotes(Dictionary<Note, ConvertNote> notes)
    {
        // Dictionary.Add throws when a key is already present, so each notes dictionary can be
        // filled only once by this method.
        notes.Add(Note.UnderscoreIdentifier, new ConvertNote("An underscore by itself is not a valid identifier in VB:", NoteType.Note, true));
        notes.Add(Note.AssignmentsWithinExpressions, new ConvertNote("The following line contains an assignment within expression that was not extracted by " + App.ProductName + ":", NoteType.ToDo, true));
        notes.Add(Note.ExtractedAssignmentWithinExpression, new ConvertNote("An assignment within expression was extracted from the following statement:", NoteType.Warning, true));
        notes.Add(Note.PossibleIntegerDivision, new ConvertNote(App.ProductName + " cannot determine whether both operands of this division are integer types - if they are then you should use the VB integer division operator:", NoteType.Warning, false));
    }

    /// <summary>
    /// Returns VB source text for a type's default value. The D, R and F suffixes keep a zero typed
    /// as Decimal, Double or Single, while every integer kind shares a plain "0". Any type not
    /// listed falls back to defaultDefaultValue.
    /// </summary>
    public static string GetPrimitiveDefaultValue(VariableType type)
    {
        switch (type)
        {
            case VariableType.Boolean: return "False";
            case VariableType.Char: return "ControlChars.NullChar";
            case VariableType.Int:
            case VariableType.Long:
            case VariableType.Short:
            case VariableType.Byte:
            case VariableType.SByte:
            case VariableType.UnsignedInt:
            case VariableType.UnsignedLong:
            case VariableType.UnsignedShort: return "0";
            case VariableType.Decimal: return "0D";
            case VariableType.Double: return "0R";
            case VariableType.Float: return "0F";
            case VariableType.Date: return "System.DateTime.MinValue";
            default: return defaultDefaultValue;
        }
    }

    //----------------------------------------------------------------------------

    public static void AdjustFixedArraysForMultipleDimensions(ref string stmt)
    {
        // The whole rewrite runs only when PerformAssignmentExtraction is set; otherwise stmt is
        // returned unchanged.
        if (PerformAssignmentExtraction)
        {
            int nextIndex = -1;
            // Each search starts one past the previous match, beginning at 0, so every "= " +
            // fixedArraysInit occurrence is visited in turn, including in text already changed by
            // REPLACE.
            while ((nextIndex = FindCodeString(stmt, "= " + fixedArraysInit, nextIndex + 1, false, true)) > -1)
            {
                if (Canceled)
                    return;

                // pos is the first character after the marker; a match at 10 with a marker word of
                // length k gives pos = 10 + 2 + k.
                int pos = nextIndex + ("= ").Length + fixedArraysInit.Length;
                string fixedArrayName = GetLongestIdentifier(stmt.Substring(pos));
                if (fixedArrayName.Length > 0)
                {
                    // The name is searched for again from pos to get its real offset in stmt,
                    // since GetLongestIdentifier only sees the substring.
                    int arrayNameStart = stmt.IndexOf(fixedArrayName, pos, StringComparison.Ordinal);
                    int arrayNameEnd = arrayNameStart + fixedArrayName.Length;
                    // Only a name followed right away by '(' carries a size group; any other shape
                    // leaves this occurrence alone.
                    if (PeekChar(stmt, arrayNameEnd) == '(')
                    {
                        int firstParenthesis = stmt.IndexOf('(', arrayNameEnd);

                        string varName;
                        int initBegin;
                        // With a generic "(Of ...)" group, three shapes follow it: a second '('
                        // size group, a '.' member access, or nothing more. varName and initBegin
                        // differ for each shape.
                        if (stmt.Substring(firstParenthesis).StartsWith("(Of "))
                        {
                            int closingParenthesis = Find_Closing_Pos(stmt, firstParenthesis, CodeBlockCharacters.Round);
                            if (closingParenthesis < 0)
                                return;
                            if (PeekChar(stmt, closingParenthesis + 1) == '(')
                            {
                                // firstParenthesis moves to the size group so that the closing
                                // search further down matches that group, not the type-argument
                                // group.
                                firstParenthesis = stmt.IndexOf('(', closingParenthesis + 1);
                                varName = stmt.Substring(arrayNameStart, firstParenthesis - arrayNameStart).TrimEnd();
                                initBegin = firstParenthesis;
                            }
                            else if (PeekChar(stmt, closingParenthesis + 1) == '.')
                            {
                                int dotAfter = stmt.IndexOf('.', closingParenthesis + 1);
                                // A trailing "()" is dropped so end lands just after the member
                                // name; with dotAfter 20 and "Foo" this gives 20 + 3 + 1 = 24.
                                string extractFuncName = NextOperand(stmt, dotAfter, OperandTypes.UnaryOps);
                                if (extractFuncName.EndsWith("()"))
                                    extractFuncName = extractFuncName.Substring(0, extractFuncName.Length - "()".Length);
                                int end = dotAfter + extractFuncName.Length + 1;
                                varName = stmt.Substring(arrayNameStart, end - arrayNameStart);
                                initBegin = end;
                            }
                            else
                            {
                                varName = stmt.Substring(arrayNameStart, (1 + closingParenthesis) - arrayNameStart);
                                initBegin = closingParenthesis + 1;
                            }
                        }
                        else
                        {
                            varName = stmt.Substring(arrayNameStart, firstParenthesis - arrayNameStart).TrimEnd();
                            initBegin = firstParenthesis;
                        }

                        // In the '.' and plain generic cases firstParenthesis still points at
                        // "(Of", so this closes the type-argument group.
                        int closingPos = Find_Closing_Pos(stmt, firstParenthesis, CodeBlockCharacters.Round);
                        if (closingPos > -1)
                        {
                            // The rewrite applies when the group ends the statement, is followed
                            // by "From ", or is not directly followed by '{'.
                            if (closingPos == stmt.Length - 1
                                || stmt.Substring(closingPos + 1).TrimStart().StartsWith("From ")
                                || PeekChar(stmt, closingPos + 1) != '{')
                            {
                                // The text before the marker must end with newKeyword and varName,
                                // but not with a "?" before newKeyword.
                                if (stmt.Substring(0, nextIndex).TrimEnd().EndsWith(" " + newKeyword + " " + varName)
                                    && !stmt.Substring(0, nextIndex).TrimEnd().EndsWith("? " + newKeyword + " " + varName))
                                {
                                    // Walks back through earlier newKeyword occurrences until one
                                    // ends its clause at the same place as the marker. That
                                    // occurrence is the one rewritten.
                                    int prevNewInStmt = Find_End_Of_Clause(stmt, nextIndex);
                                    int prevNew = nextIndex;
                                    while ((prevNew = FindCodeStringBackwards(stmt, newKeyword, prevNew - 1, false, true)) > -1)
                                    {
                                        if (Canceled)
                                            return;
                                        if (Find_End_Of_Clause(stmt, prevNew) == prevNewInStmt)
                                            break;
                                    }
                                    // Text from that newKeyword up to initBegin becomes
                                    // newKeyword, fixedArraysInit and varName. The size group and
                                    // everything after it stay as they were.
                                    REPLACE(ref stmt, prevNew, initBegin - prevNew, newKeyword + " " + fixedArraysInit + " " + varName);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    //----------------------------------------------------------------------------

    public static void AdjustTernaryConditionAndConditionalOperator(ref string stmt, string firstOperand, ref int operatorPos, ref int secondOperandStart)
    {
        // The replaced '+' lies at or after secondOperandStart, so operatorPos and
        // secondOperandStart still point at the same text after this edit.
        if (secondOperandStart < stmt.Length && stmt.Substring(secondOperandStart).StartsWith(" +")
            && stmt.Substring(0, operatorPos).Trim() != helpRequestedKeyword)
        {
            int plusPos = stmt.IndexOf('+', secondOperandStart);
            REPLACE(ref stmt, plusPos, 1, TempAmpersand);
        }
        // The second operand must not start with '.', because that would make it a member access.
        if (PeekCharBefore(stmt, operatorPos - 1) == '+')
        {
            if (secondOperandStart == stmt.Length || stmt.Substring(secondOperandStart).StartsWith(".") == false)
            {
                // The '+' taken is the last one at or before operatorPos.
                int plusPosBefore = stmt.LastIndexOf('+', operatorPos);
                REPLACE(ref stmt, plusPosBefore, 1, " " + TempAmpersand + " ");
                REMVE_space_if(ref stmt);
                REMVE_space_if(ref stmt);
                // The edit before operatorPos moved the text, so both positions are found again.
                // If firstOperand "a" is now found at 15, the second operand starts at 16.
                operatorPos = FindCodeWord(stmt, firstOperand, plusPosBefore, false, true);
                secondOperandStart = operatorPos + firstOperand.Length;
            }
        }
    }

    //----------------------------------------------------------------------------

    public static bool ContainsConvTargetCode(string stmt)
    {
        // Checking for '(' first is a cheap filter, since every word searched in this block ends
        // with '('. Any single match is enough to return true.
        if (ExtractAssignmentsWithinExpression && stmt.IndexOf('(') > -1)
        {
            if (FindCodeWord(stmt, "Trim(", 0, false, true) > -1)
                return true;
            else if (FindCodeWord(stmt, "LTrim(", 0, false, true) > -1)
                return true;
            else if (FindCodeWord(stmt, "RTrim(", 0, false, true) > -1)
                return true;
            else if (FindCodeWord(stmt, "UCase(", 0, false, true) > -1)
                return true;
            else if (FindCodeWord(stmt, "LCase(", 0, false, true) > -1)
                return true;
            else if (FindCodeWord(stmt, "Len(", 0, false, true) > -1)
                return true;
        }

        // string.Contains is case-sensitive here. When "vb" appears, only the _g1647 entries are
        // tried and the ControlChars branch is skipped, even if that text is also present.
        if (stmt.Contains("vb"))
        {
            foreach (string ignoreValue in _g1647)
            {
                if (FindCodeWord(stmt, ignoreValue, 0, false, true) > -1)
                {
                    return true;
                }
            }
        }
        else if (FindCodeWord(stmt, "ControlChars.", 0, false, true) > -1)
        {
            foreach (string s in _m1)
            {
                if (FindCodeWord(stmt, s, 0, false, true) > -1)
                {
                    return true;
                }
            }
        }

        // Reached when no listed word is found, including on an empty statement.
        return false;
    }

    //----------------------------------------------------------------------------

    public static void ExtractAndMarkPonteniallyIntegerDivision(ref string stmt, string variableName)
    {
        // Each '/' is visited left to right. Replacing it with '\' keeps the length, so nextIndex
        // stays valid across edits.
        int nextIndex = -1;
        while ((nextIndex = FindCodeString(stmt, '/', nextIndex + 1)) > -1)
        {
            if (Canceled)
                return;

            string before = PreviousOperand(stmt, nextIndex, OperandTypes.None).Trim();
            if (before.Length != 0)
            {
                string beforeType;
                string beforeBaseType;
                string beforeTypeChar;
                // A left operand of known non-integer type leaves '/' as is. An undetermined type
                // stores the note and also leaves it, so only known integer types on both sides
                // lead to a rewrite.
                if (DetermineVarType(before, true, out beforeType, out beforeBaseType, out beforeTypeChar) == true)
                {
                    if (!IsIntegerType(beforeType))
                        continue;
                }
                else
                {
                    StoreConvertNote(Note.PossibleIntegerDivision);
                    continue;
                }

                string after;
                // For "/=" the right operand is read after the '=' so that the '=' is not taken as
                // part of it.
                if (stmt[nextIndex + 1] == '=')
                    after = NextOperand(stmt, nextIndex + 1, OperandTypes.None).Trim();
                else
                    after = NextOperand(stmt, nextIndex, OperandTypes.None).Trim();

                if (after.Length != 0)
                {
                    string afterType;
                    string afterBaseType;
                    string afterTypeChar;
                    if (DetermineVarType(after, true, out afterType, out afterBaseType, out afterTypeChar) == true)
                    {
                        if (!IsIntegerType(afterType))
                            continue;
                    }
                    else
                    {
                        StoreConvertNote(Note.PossibleIntegerDivision);
                        continue;
                    }

                    // Reached only when both sides are known integer types; VB '\' performs
                    // integer division.
                    REPLACE(ref stmt, nextIndex, 1, "\\");
                }
            }
        }
    }

    // -------------------------------------------------------------------------------------------

    private static string GetVbControlCharConstant(char c, bool vb6)
    {
        // Maps an escape letter to a VB expression in one of three styles; vb6 takes priority over
        // ExplicitConstantValues. 'a' has no named constant in any style and always maps to
        // ChrW(7). Any other letter returns "", which callers must read as no mapping.
        if (vb6)
        {
            switch (c)
            {
                case '0':
                    return "vbNullChar";
                case 'a':
                    return "ChrW(7)";
                case 'b':
                    return "vbBack";
                case 'r':
                    return "vbCr";
                case 'n':
                    return "vbLf";
                case 't':
                    return "vbTab";
                case 'v':
                    return "vbVerticalTab";
                case 'f':
                    return "vbFormFeed";
                default:
                    return "";
            }
        }
        else if (ExplicitConstantValues)
        {
            switch (c)
            {
                case '0':
                    return "ChrW(0)";
                case 'a':
                    return "ChrW(7)";
                case 'b':
                    return "ChrW(8)";
                case 'r':
                    return "ChrW(13)";
                case 'n':
                    return "ChrW(10)";
                case 't':
                    return "ChrW(9)";
                case 'v':
                    return "ChrW(11)";
                case 'f':
                    return "ChrW(12)";
                default:
                    return "";
            }
        }
        else
        {
            switch (c)
            {
                case '0':
                    return "ControlChars.NullChar";
                case 'a':
                    return "ChrW(7)";
                case 'b':
                    return "ControlChars.Back";
                case 'r':
                    return "ControlChars.Cr";
                case 'n':
                    return "ControlChars.Lf";
                case 't':
                    return "ControlChars.Tab";
                case 'v':
                    return "ControlChars.VerticalTab";
                case 'f':
                    return "ControlChars.FormFeed";
                default:
                    return "";
            }
        }
    }

    //----------------------------------------------------------------------------

    private static void FindBestGuessForTernaryBooleanExpression(string stmt, int before, out int operatorPos)
    {
        // Walks back from `before` to find where the condition starts. Every path sets
        // operatorPos, and it stays -1 only on cancel.
        operatorPos = -1;
        int temp = before;
        char[] breakSearch = { ']', ')', '[', '(', ',', '?', ':', '{', '}', '=' };
        int nextStart = temp;
        // Each backward search begins one before the last stopping point, so the same character is
        // never seen twice.
        while (nextStart > 0 && (temp = stmt.LastIndexOfAny(breakSearch, nextStart - 1)) > -1)
        {
            if (Canceled)
                return;

            if (temp >= nextStart)
                break;

            // If "Select" appears between the break character and the current stop, the condition
            // starts after "Select" and one space. ("select").Length is 6, the same as "Select".
            int selectPos = FindCodeWord(stmt, "Select", temp, false, true);
            int posAfter;
            if ((selectPos > -1) && (selectPos < nextStart))
            {
                posAfter = selectPos + ("select").Length;
                if (stmt[posAfter] == ' ')
                    operatorPos = posAfter + 1;
                else
                    operatorPos = posAfter;
                return;
            }

            char c = stmt[temp];
            // An '=' preceded by '!', '=', '<' or '>' is part of a comparison inside the
            // condition, so the search steps past both characters.
            if (c == '=')
            {
                if (temp > 0)
                {
                    if (stmt[temp - 1] == '!' || stmt[temp - 1] == '=' || stmt[temp - 1] == '<' || stmt[temp - 1] == '>')
                    {
                        --temp;
                        nextStart = temp;
                        continue;
                    }
                }

                // For "y = c ? a : b", '=' is at 2 and stmt[3] is a space, so operatorPos is 4,
                // the 'c'.
                if (stmt[temp + 1] == ' ')
                    operatorPos = temp + 2;
                else
                    operatorPos = temp + 1;
                return;
            }
            else if (c == ')' || c == ']')
            {
                // A closing bracket is jumped back to its opening partner, so a bracketed group
                // stays inside the condition. A ')' closing a Function or Sub header instead ends
                // the search just after it.
                if (c == ')')
                {
                    int openParen = Find_Opening_Pos(stmt, temp, CodeBlockCharacters.Round);
                    if (openParen < 0)
                        break;
                    string precedingIdentifier = GetExtendedBeforeIdentifier(stmt.Substring(0, openParen));
                    if (precedingIdentifier == "Function" || precedingIdentifier == "Sub")
                    {
                        operatorPos = temp + 1;
                        return;
                    }
                    temp = openParen;
                }
                else if (c == ']')
                    temp = Find_Opening_Pos(stmt, temp, CodeBlockCharacters.Square);

                // A group that opens at index 0 leaves nothing before it to search.
                if (temp == 0)
                    break;
                nextStart = temp;
            }
            else
            {
                // Any other break character (an unmatched '[' or '(', ',', '?', ':', '{' or '}')
                // ends the search; the condition begins just after it.
                operatorPos = temp + 1;
                return;
            }
        }

        // When no break character decides it, a leading keyword is skipped together with the
        // leading whitespace and one space. "    yield return c ? a : b" gives 4 + 12 + 1 = 17,
        // the 'c'.
        if (StatementBeginsWith(stmt.TrimStart(), "yield return", false, false))
        {
            operatorPos = stmt.Length - stmt.TrimStart().Length + "yield return".Length + 1;
            return;
        }

        if (StatementBeginsWith(stmt.TrimStart(), condIfStmt, false, false))
        {
            operatorPos = stmt.Length - stmt.TrimStart().Length + condIfStmt.Length + 1;
            return;
        }

        if (StatementBeginsWith(stmt.TrimStart(), condElseIfStmt, false, false))
        {
            operatorPos = stmt.Length - stmt.TrimStart().Length + condElseIfStmt.Length + 1;
            return;
        }

        if (StatementBeginsWith(stmt.TrimStart(), condDoWhileStmt, false, false))
        {
            operatorPos = stmt.Length - stmt.TrimStart().Length + condDoWhileStmt.Length + 1;
            return;
        }

        if (StatementBeginsWith(stmt.TrimStart(), "else if", false, true))
        {
            operatorPos = stmt.Length - stmt.TrimStart().Length + ("else if").Length + 1;
            return;
        }

        if (StatementBeginsWith(stmt.TrimStart(), condWhileLoopStmt, false, true))
        {
            operatorPos = stmt.Length - stmt.TrimStart().Length + condWhileLoopStmt.Length + 1;
            return;
        }

        if (StatementBeginsWith(stmt.TrimStart(), condLoopUntilStmt, false, true))
        {
            operatorPos = stmt.Length - stmt.TrimStart().Length + condLoopUntilStmt.Length + 1;
            return;
        }

        if (StatementBeginsWith(stmt.TrimStart(), condLoopWhileStmt, false, true))
        {
            operatorPos = stmt.Length - stmt.TrimStart().Length + condLoopWhileStmt.Length + 1;
            return;
        }

        // Otherwise the condition starts at the first non-whitespace character.
        operatorPos = stmt.Length - stmt.TrimStart().Length;
    }

    //----------------------------------------------------------------------------

    private static void FindBestGuessForConditionalOperatorNotParenthesized(string stmt, int after, out int operandStart)
    {
        // Scans forward from `after` for the end of the operand. operandStart receives the index
        // of the operand's last character, or -1 on cancel.
        operandStart = -1;
        int temp = after;
        char[] breakSearch = { '[', '(', ']', ')', ',', '"', '{', '}', ':' };
        int nextStart = temp;
        // The condition `> nextStart` also ends the loop when IndexOfAny returns -1.
        while ((stmt.Length > nextStart + 1) && (temp = stmt.IndexOfAny(breakSearch, nextStart + 1)) > nextStart)
        {
            if (Canceled)
                return;

            char c = stmt[temp];
            // Opening brackets and quotes are skipped to their closing partner so that nested
            // content stays in the operand; '{' is skipped only when defaultLanguage is
            // CSharpCode.
            if (c == '[' || c == '(' || c == '"' || (c == '{' && defaultLanguage == Language.CSharpCode))
            {
                if (c == '(')
                {
                    int posAfterClosingParen = Find_Closing_Pos(stmt, temp, CodeBlockCharacters.Round);
                    temp = posAfterClosingParen;
                }
                else if (c == '[')
                    temp = Find_Closing_Pos(stmt, temp, CodeBlockCharacters.Square);
                else if (c == '"')
                    temp += GetBeforeQuotedStringLiteral(stmt.Substring(temp)).Length - 1;
                else if (c == '{')
                    temp = Find_Closing_Pos(stmt, temp, CodeBlockCharacters.Curly);

                // An unmatched group gives a negative position; the scan then stops and the
                // fallbacks below decide.
                if (temp < 0 || temp >= stmt.Length)
                    break;
                nextStart = temp;
            }
            else
            {
                // A closing bracket, ',', '}', ':' or an unskipped '{' ends the operand; with ','
                // at 12 the result is 11.
                operandStart = temp - 1;
                return;
            }
        }

        if (stmt.TrimEnd().EndsWith(" Then"))
        {
            // For "If x Then" (length 9) this gives 9 - 5 - 1 = 3, the index of 'x'. The count
            // uses the trimmed length.
            operandStart = stmt.TrimEnd().Length - (" Then").Length - 1;
            return;
        }

        // Without a stopping character or a " Then" ending, the operand runs to the last character
        // of the statement.
        operandStart = stmt.Length - 1;
    }
}
