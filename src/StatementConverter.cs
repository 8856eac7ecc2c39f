/*
 * Rewrites one source line held as text, turning C-style constructs into Basic-style ones.
 * Increments and decrements become "+= 1" or "-= 1" statements. Character operands used in
 * arithmetic or numeric comparisons are wrapped in AscW(...). While and do-while headers lose
 * their brackets and take keyword text from Keywords, and ".ToString()[" indexing becomes
 * ".Chars[". Each public method takes the line by ref and edits it in place, so any position found
 * earlier must be re-searched or shifted after each edit. Increments inside larger expressions are
 * moved to a separate statement before or after the line, with a ConversionNotes entry recording
 * either the move or that the code was left as is. Loop conversion shares state through the block
 * stack and a block's pending comments.
 */
using System.Collections.Generic;
using System.Text;

internal static partial class StatementConverter
{
    /// <summary>
    /// Runs three passes in a fixed order. The first pass rewrites bracketed "(x += 1)" and "(x -=
    /// 1)" into "++x" and "--x", so the "++" and "--" passes that follow also handle them as prefix
    /// operators. After each of the later passes, a doubled space left by the postfix rewrite is
    /// collapsed. Cancellation returns at once and leaves the line partly converted.
    /// </summary>
    public static void ConvertIncrementsAndDecrements(ref string line, List<string> lines, int lineIndex, StringBuilder output, string indentation)
    {
        string[] operators = {"+", "-"};
        foreach (string op in operators)
        {
            int index = -1;
            // The search text includes the closing bracket, so only an assignment of exactly 1
            // that ends a bracket group matches. Each later search starts one past the last hit on
            // the already edited line.
            while ((index = StringSearch.IndexOfOutsideLiterals(line, op + "= 1)", index + 1, false, true)) > -1)
            {
                if (App.IsCancelled)
                {
                    return;
                }
                // The first ')' after the match is the one that ends the "+= 1)" text, and the
                // matching '(' is then searched backwards from it.
                int close = line.IndexOf(')', index);

                int open = Brackets.FindOpening(line, close, BracketKind.Round);
                if (open > -1)
                {
                    // The operand is the text between '(' and the operator. It is rewritten only
                    // when it is a single identifier, so "(a[i] += 1)" or "(x.y += 1)" is left
                    // alone.
                    string operand = line.Substring(open + 1, index - open - 1).Trim();
                    if (Identifiers.IsIdentifier(operand))
                    {
                        // A letter, digit or underscore just before '(' means the brackets are a
                        // call's argument list. Example: "f(i += 1)" becomes "f(++i)", while "y =
                        // (i += 1) * 2" becomes "y = ++i * 2".
                        char beforeOpen = open > 0 ? StringSearch.PreviousNonSpaceChar(line, open - 1) : ' ';
                        if (char.IsLetterOrDigit(beforeOpen) || beforeOpen == '_')
                        {
                            // The brackets belong to a call, so they stay around the argument.
                            StringSearch.ReplaceRange(ref line, open + 1, close - open - 1, op + op + operand);
                        }
                        else
                        {
                            StringSearch.ReplaceRange(ref line, open, 1 + close - open, op + op + operand);
                        }
                    }
                }
            }
        }

        int plusPosition = -1;
        while ((plusPosition = StringSearch.IndexOfOutsideLiterals(line, "++", plusPosition + 1, false, true)) > -1)
        {
            if (App.IsCancelled)
            {
                return;
            }
            // A "++" that is neither prefix nor postfix is skipped, and the search moves past it.
            GetIncrementKind(line, plusPosition, out bool isPrefix, out bool isPostfix);
            if (isPrefix)
            {
                ConvertPrefixOperator(ref line, plusPosition, '+', lines, lineIndex, output);
            }
            else if (isPostfix)
            {
                ConvertPostfixOperator(ref line, plusPosition, '+', lines, lineIndex, indentation);
            }
        }

        // A postfix rewrite of "i ++" replaces only the "++", which gives "i  += 1". This line
        // brings the spacing back to one space.
        StringSearch.ReplaceAll(ref line, "  += 1", " += 1", true, false, true);

        for (int minusPosition = -1; (minusPosition = StringSearch.IndexOfOutsideLiterals(line, "--", minusPosition + 1, false, true)) > -1; )
        {
            if (App.IsCancelled)
            {
                return;
            }
            GetIncrementKind(line, minusPosition, out bool isPrefix, out bool isPostfix);
            if (isPrefix)
            {
                ConvertPrefixOperator(ref line, minusPosition, '-', lines, lineIndex, output);
            }
            else if (isPostfix)
            {
                ConvertPostfixOperator(ref line, minusPosition, '-', lines, lineIndex, indentation);
            }
        }

        StringSearch.ReplaceAll(ref line, "  -= 1", " -= 1", true, false, true);
    }

    /// <summary>
    /// Handles "++x" or "--x" starting at position, where position is the first operator character
    /// and the operand starts after the second. An empty operand leaves the line unchanged.
    /// </summary>
    private static void ConvertPrefixOperator(ref string line, int position, char op, List<string> lines, int lineIndex, StringBuilder output)
    {
        string operand = ExpressionParser.GetOperandAfter(line, position + 1, OperandOptions.None).Trim();
        if (operand.Length <= 0)
        {
            return;
        }
        string trimmedLine = line.TrimStart();

        string doubledOperator = op.ToString() + op;

        // Spaces are removed on both sides, so "++ i" alone on a line still counts as a whole
        // statement. It becomes the indentation plus "i += 1".
        if (doubledOperator + TextCompare.RemoveSpaces(operand) == TextCompare.RemoveSpaces(trimmedLine))
        {
            line = StringSearch.GetIndentation(line) + (operand + " " + op + "= 1");
            return;
        }
        if (StringSearch.StartsWithKeyword(trimmedLine, Keywords.ForStatement, false, true))
        {
            // In a For header, " += 1" is inserted after the operand first. That text lies beyond
            // position, so position still points at the "++" that is removed next.
            int operandIndex = TextCompare.IndexOfIdentifierAfter(line, operand, position);
            if (operandIndex > -1)
            {
                line = line.Insert(operandIndex + operand.Length, " " + op + "= 1");
                line = line.Remove(position, 2);
                return;
            }
        }
        else
        {
            bool extract = false;
            // The "y = ++x" shape, where the increment ends the line right after an '='. It is
            // safe to hoist the increment into a statement of its own.
            if (TextCompare.EndsWithText(TextCompare.RemoveSpaces(trimmedLine), doubledOperator + operand) && StringSearch.PreviousNonSpaceChar(line, position - 1) == '=')
            {
                extract = true;
            }
            else
            {
                int operandIndex = TextCompare.IndexOfIdentifierAfter(line, operand, position);
                if (operandIndex > -1)
                {
                    // The increment is hoisted only if this is the first use of the operand on the
                    // line. An earlier read would otherwise see the already incremented value. If
                    // it is not the first use, the line is left unchanged and a note is recorded.
                    if (StringSearch.IndexOfWord(line, operand, 0, false, true) == operandIndex)
                    {
                        extract = true;
                    }
                    else
                    {
                        ConversionNotes.Add(ConversionNote.AssignmentsWithinExpressions);
                    }
                }
            }
            if (extract)
            {
                bool inserted = false;
                // The hoisted statement text has no trailing ';', unlike the postfix path, which
                // appends "x += 1;".
                string assignment = operand + " " + op + "= 1";
                StatementType statementType = ExpressionParser.GetStatementType(line);
                ExpressionParser.InsertStatementBefore(ref line, statementType, output, assignment, lines, lineIndex, ref inserted, assignment);
                // After the statement is inserted before the line, the two operator characters are
                // removed. This leaves the plain operand in the expression, so "y = ++x" reads "y
                // = x".
                line = line.Remove(position, 2);
                ConversionNotes.Add(ConversionNote.ExtractedAssignmentWithinExpression);
            }
        }
    }

    /// <summary>
    /// Handles "x++" or "x--" where position is the first operator character. The operand is read
    /// backwards from there. Extraction to a following statement happens only when lines is not
    /// null. Otherwise only the whole-statement and For cases are rewritten.
    /// </summary>
    private static void ConvertPostfixOperator(ref string line, int position, char op, List<string> lines, int lineIndex, string indentation)
    {
        string operand = ExpressionParser.GetOperandBefore(line, position, OperandOptions.None).Trim();
        if (operand.Length <= 0)
        {
            return;
        }
        string trimmedLine = line.TrimStart();

        string doubledOperator = op.ToString() + op.ToString();

        if (TextCompare.RemoveSpaces(operand) + doubledOperator == TextCompare.RemoveSpaces(trimmedLine))
        {
            // Example: "i++" becomes "i += 1". "i ++" becomes "i  += 1", and the caller collapses
            // the doubled space.
            StringSearch.ReplaceRange(ref line, position, 2, " " + op + "= 1");
            return;
        }
        if (StringSearch.StartsWithKeyword(trimmedLine, Keywords.ForStatement, false, true))
        {
            StringSearch.ReplaceRange(ref line, position, 2, " " + op + "= 1");
            return;
        }
        if (lines != null)
        {
            bool extract = false;
            // This is the last whole-word occurrence of the operand before the operator, which is
            // the operand the "++" applies to.
            int operandIndex = StringSearch.LastIndexOfWord(line, operand, position, false, true);
            // The "y = x++" shape, where the increment ends the line and an '=' comes just before
            // the operand. The read happens before the increment, so the increment can follow as
            // its own statement.
            if (operandIndex > 0 && TextCompare.EndsWithText(TextCompare.RemoveSpaces(trimmedLine), operand + doubledOperator) && StringSearch.PreviousNonSpaceChar(line, operandIndex - 1) == '=')
            {
                extract = true;
            }
            else if (StringSearch.StartsWithKeyword(trimmedLine, Keywords.LoopWhile, false, true) || StringSearch.StartsWithKeyword(trimmedLine, Keywords.LoopUntil, false, true))
            {
                ConversionNotes.Add(ConversionNote.AssignmentsWithinExpressions);
            }
            else if (operandIndex > -1)
            {
                // The increment is moved after the line only if the operand is not used again
                // later on the line, because a later use would see the incremented value.
                if (StringSearch.IndexOfWord(line, operand, operandIndex + operand.Length, false, true) == -1)
                {
                    extract = true;
                }
                else
                {
                    ConversionNotes.Add(ConversionNote.AssignmentsWithinExpressions);
                }
            }
            if (extract)

            {
                // The "++" is removed before the "x += 1;" statement is inserted after the line,
                // so the current line keeps the plain operand.
                line = line.Remove(position, 2);
                bool inserted = false;
                StatementType statementType = ExpressionParser.GetStatementType(line);
                ExpressionParser.InsertStatementAfter(ref line, statementType, lines, lineIndex, operand + " " + op + "= 1;", indentation, ref inserted, true);
                ConversionNotes.Add(ConversionNote.ExtractedAssignmentWithinExpression);
            }
        }
    }

    /// <summary>
    /// Replaces the closing-until keyword text and strips the brackets around the condition, making
    /// sure there is a space before it. The line must contain a '(' after its first character with
    /// a matching ')'. For example, a footer ending "(done)" ends up with " done".
    /// </summary>
    public static void ConvertLoopUntil(ref string line)
    {
        StringSearch.ReplaceAll(ref line, Keywords.ClosingUntil, Keywords.LoopUntil, false, false, true);

        int open = line.IndexOf('(');
        if (line[open - 1] != ' ')
        {
            line = line.Insert(open, " ");
            open++;
        }

        // The ')' is removed before the '(' because it comes later in the line, so removing it
        // does not shift open.
        int close = Brackets.FindClosing(line, open, BracketKind.Round);

        line = line.Remove(close, 1);
        if (line[open - 1] == ' ')
        {
            line = line.Remove(open, 1);
        }
        else
        {
            StringSearch.ReplaceRange(ref line, open, 1, " ");
        }
    }

    /// <summary>
    /// start and end delimit one occurrence of name in line, with end one past its last character.
    /// A line that is only "name += 1" or "name -= 1" becomes "name = ChrW(AscW(name) + 1)" or
    /// "name = ChrW(AscW(name) - 1)". Any other line is checked for an operator around the
    /// occurrence that needs a numeric value, and if one is found the occurrence is wrapped in
    /// AscW(...). start and end are then updated to point at the name inside the wrapper. An
    /// occurrence at position 0 is never wrapped.
    /// </summary>
    public static void ConvertCharArithmetic(ref string line, string name, ref int start, ref int end)
    {
        string compact = TextCompare.RemoveSpaces(line);

        if (compact == TextCompare.RemoveSpaces(name) + "+=1")
        {
            line = StringSearch.GetIndentation(line) + name + " = ChrW(AscW(" + name + ") + 1)";
            return;
        }
        if (compact == TextCompare.RemoveSpaces(name) + "-=1")
        {
            line = StringSearch.GetIndentation(line) + name + " = ChrW(AscW(" + name + ") - 1)";
            return;
        }

        bool needsAscW = false;
        if (start > 0)
        {
            // In a For header, the name just before " To" is the loop's start value, so it needs
            // its numeric code.
            if (TextCompare.StartsWithText(line.TrimStart(), "For ") && TextCompare.EndsWithText(line.Substring(0, start).TrimEnd(), " To"))
            {
                needsAscW = true;
            }
            else
            {
                char previous = StringSearch.PreviousNonSpaceChar(line, start - 1);
                switch (previous)
                {
                    case '=':

                        {
                            // This is the last '=' at or before the name. The character before it
                            // tells an assignment or compound assignment apart from "==" and "!=".
                            int operatorIndex = line.LastIndexOf(previous, start);
                            if (operatorIndex <= 0)
                            {
                                break;
                            }

                            // For "==" or "!=", the name is compared with the operand on the other
                            // side. It is wrapped only if that operand is a numeric literal or a
                            // variable whose type TypeInference reports as numeric.
                            if (line[operatorIndex - 1] == '=' || line[operatorIndex - 1] == '!')
                            {
                                string operand = ExpressionParser.GetOperandBefore(line, operatorIndex - 1, OperandOptions.None);
                                if (TypeInference.IsNumericLiteral(operand))
                                {
                                    needsAscW = true;
                                    break;
                                }
                                if (!TypeInference.TryGetVariableType(operand, true, out string typeName, out string variableName, out string qualifier) || !TypeInference.IsNumericType(typeName, variableName))
                                {
                                    break;
                                }
                                else
                                {
                                    needsAscW = true;
                                    break;
                                }
                            }
                            // This covers compound assignments into a target: "+=" and "-=" wrap
                            // unless a '.' follows the name, which marks member access. "&=" and
                            // "|=" wrap only when the operator is a single character. A plain "="
                            // or "," matches no case and is not wrapped.
                            switch (line[operatorIndex - 1])
                            {
                                case ',':
                                    break;
                                case '+':

                                    {
                                        if (end < line.Length && TextCompare.StartsWithChar(line.Substring(end), '.'))
                                        {
                                            break;
                                        }

                                        operatorIndex = line.LastIndexOf('+', start);

                                        // "before" is the target text to the left of "+=". If it
                                        // is inferred as String, "+=" is concatenation and the
                                        // char stays as it is.
                                        string before = line.Substring(0, operatorIndex).Trim();
                                        if (before.Length > 0 && TypeInference.InferType(before) != InferredType.String)
                                        {
                                            needsAscW = true;
                                            break;
                                        }
                                        break;
                                    }

                                case '-':
                                    if (end < line.Length && TextCompare.StartsWithChar(line.Substring(end), '.'))
                                    {
                                        break;
                                    }

                                    needsAscW = true;
                                    break;

                                case '&':

                                    operatorIndex = line.LastIndexOf('&', start);

                                    if (operatorIndex > 0 && line[operatorIndex - 1] != '&')
                                    {
                                        needsAscW = true;
                                        break;
                                    }
                                    break;

                                case '|':

                                    operatorIndex = line.LastIndexOf('|', start);

                                    if (operatorIndex > 0 && line[operatorIndex - 1] != '|')
                                    {
                                        needsAscW = true;
                                        break;
                                    }
                                    break;
                            }
                            break;
                        }

                    case '|':

                        {
                            // A single '|' is a bitwise operator on numbers, which needs AscW. A
                            // "||" is logical and is left alone.
                            int operatorIndex = line.LastIndexOf('|', start);

                            if (operatorIndex > 0 && line[operatorIndex - 1] != '|')
                            {
                                needsAscW = true;
                                break;
                            }
                            break;
                        }

                    case '^':

                        needsAscW = true;
                        break;
                    case '+':
                        {
                            // A '.' right after the name means a member is read from it, such as a
                            // method call, so the char itself is not used as a number.
                            if (end < line.Length && TextCompare.StartsWithChar(line.Substring(end), '.'))
                            {
                                break;
                            }

                            int operatorIndex = line.LastIndexOf(previous, start);

                            // The left operand of '+' decides the meaning. Example: in "x = n + c"
                            // with n not inferred as String, the line becomes "x = n + AscW(c)".
                            string operand = ExpressionParser.GetOperandBefore(line, operatorIndex, OperandOptions.None).Trim();
                            if (operand.Length > 0 && TypeInference.InferType(operand) != InferredType.String)
                            {
                                needsAscW = true;
                                break;
                            }
                            break;
                        }
                    case '-':

                        if (end < line.Length && TextCompare.StartsWithChar(line.Substring(end), '.'))
                        {
                            break;
                        }
                        needsAscW = true;
                        break;

                    case '&':

                        {
                            int operatorIndex = line.LastIndexOf('&', start);

                            if (operatorIndex > 0 && line[operatorIndex - 1] != '&')
                            {
                                needsAscW = true;
                            }
                            break;
                        }

                    case '>':
                        {
                            int operatorIndex = line.LastIndexOf('>', start);

                            // ">>" is a shift, which always wraps. For a plain '>' comparison, the
                            // left side must be a numeric literal or a numeric-typed variable.
                            if (operatorIndex > 0 && line[operatorIndex - 1] == '>')
                            {
                                needsAscW = true;
                                break;
                            }

                            int operandIndex = line.LastIndexOf('>', start);
                            string operand = ExpressionParser.GetOperandBefore(line, operandIndex, OperandOptions.None);
                            if (TypeInference.IsNumericLiteral(operand))
                            {
                                needsAscW = true;
                                break;
                            }
                            if (!TypeInference.TryGetVariableType(operand, true, out string typeName, out string variableName, out string qualifier) || !TypeInference.IsNumericType(typeName, variableName))
                            {
                                break;
                            }
                            else
                            {
                                needsAscW = true;
                                break;
                            }
                        }

                    case '<':
                        {
                            int operatorIndex = line.LastIndexOf('<', start);

                            if (operatorIndex > 0 && line[operatorIndex - 1] == '<')
                            {
                                needsAscW = true;
                                break;
                            }

                            int operandIndex = line.LastIndexOf('<', start);
                            string operand = ExpressionParser.GetOperandBefore(line, operandIndex, OperandOptions.None);
                            if (TypeInference.IsNumericLiteral(operand))
                            {
                                needsAscW = true;
                                break;
                            }
                            if (!TypeInference.TryGetVariableType(operand, true, out string typeName, out string variableName, out string qualifier) || !TypeInference.IsNumericType(typeName, variableName))
                            {
                                break;
                            }
                            else
                            {
                                needsAscW = true;
                                break;
                            }
                        }
                }
            }

            // The following context is checked only if the preceding context did not already
            // decide, and only when something follows the name.
            if (needsAscW == false && end < line.Length)
            {
                if (TextCompare.StartsWithText(line.TrimStart(), "For ") && TextCompare.StartsWithText(line.Substring(end).TrimStart(), "To "))
                {
                    needsAscW = true;
                }
                else
                {
                    char next = StringSearch.NextNonSpaceChar(line, end);
                    switch (next)
                    {
                        case '!':
                        case '=':

                            {
                                // This is the first '!' or '=' after the name. Only "==" and "!="
                                // are checked here. A single '=' or '!' followed by something else
                                // is not wrapped.
                                int operatorIndex = line.IndexOf(next, start);

                                if (operatorIndex < line.Length - 1 && line[operatorIndex + 1] == '=')
                                {
                                    char following = StringSearch.NextNonSpaceChar(line, operatorIndex + 2);
                                    // A digit, or a '&', right after the comparison operator is
                                    // treated as a numeric operand without parsing it.
                                    if (following == '&' || char.IsDigit(following))
                                    {
                                        needsAscW = true;
                                        break;
                                    }
                                    string operand = ExpressionParser.GetOperandAfter(line, operatorIndex + 1, OperandOptions.None);
                                    if (operand.Length <= 0)
                                    {
                                        break;
                                    }
                                    if (TypeInference.IsNumericLiteral(operand))
                                    {
                                        needsAscW = true;
                                        break;
                                    }
                                    if (!TypeInference.TryGetVariableType(operand, true, out string typeName, out string variableName, out string qualifier) || !TypeInference.IsNumericType(typeName, variableName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        needsAscW = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        case '|':
                            {
                                int operatorIndex = line.IndexOf('|', start);

                                if (operatorIndex < line.Length - 1 && line[operatorIndex + 1] != '|')
                                {
                                    needsAscW = true;
                                }
                                break;
                            }
                        case '^':
                            needsAscW = true;
                            break;
                        case '+':
                            {
                                // The right operand of '+' decides the meaning, as on the left
                                // side. An operand inferred as String means concatenation, and the
                                // char is left unwrapped.
                                int operatorIndex = line.IndexOf(next, start);

                                string operand = ExpressionParser.GetOperandAfter(line, operatorIndex, OperandOptions.None).Trim();
                                if (operand.Length > 0 && TypeInference.InferType(operand) != InferredType.String)
                                {
                                    needsAscW = true;
                                }
                                break;
                            }
                        case '-':

                            needsAscW = true;
                            break;

                        case '&':

                            {
                                int operatorIndex = line.IndexOf('&', start);

                                if (operatorIndex < line.Length - 1 && line[operatorIndex + 1] != '&')
                                {
                                    needsAscW = true;
                                }
                                break;
                            }
                        case '>':
                            {
                                int operatorIndex = line.IndexOf('>', start);

                                if (operatorIndex < line.Length - 1 && line[operatorIndex + 1] == '>')
                                {
                                    needsAscW = true;
                                    break;
                                }

                                // For ">=", the operand is read starting at the '=', one character
                                // on, which assumes '=' directly follows '>'. Example: "c >= 65"
                                // reads the operand "65", a numeric literal, so the occurrence is
                                // wrapped. "c > 65" is already wrapped by the digit check.
                                char following = StringSearch.NextNonSpaceChar(line, operatorIndex + 1);
                                if (following == '&' || char.IsDigit(following))
                                {
                                    needsAscW = true;
                                    break;
                                }
                                int offset;
                                if (following == '=')
                                {
                                    offset = 2;
                                }
                                else
                                {
                                    offset = 1;
                                }
                                string operand = ExpressionParser.GetOperandAfter(line, operatorIndex + (offset - 1), OperandOptions.None);
                                if (operand.Length <= 0)
                                {
                                    break;
                                }
                                if (TypeInference.IsNumericLiteral(operand))
                                {
                                    needsAscW = true;
                                    break;
                                }
                                if (!TypeInference.TryGetVariableType(operand, true, out string typeName, out string variableName, out string qualifier) || !TypeInference.IsNumericType(typeName, variableName))
                                {
                                    break;
                                }
                                else
                                {
                                    needsAscW = true;
                                    break;
                                }
                            }

                        case '<':
                            {
                                int operatorIndex = line.IndexOf('<', start);

                                if (operatorIndex < line.Length - 1 && line[operatorIndex + 1] == '<')
                                {
                                    needsAscW = true;
                                    break;
                                }

                                char following = StringSearch.NextNonSpaceChar(line, operatorIndex + 1);
                                if (following == '&' || char.IsDigit(following))
                                {
                                    needsAscW = true;
                                    break;
                                }
                                int offset;
                                if (following == '=')
                                {
                                    offset = 2;
                                }
                                else
                                {
                                    offset = 1;
                                }
                                string operand = ExpressionParser.GetOperandAfter(line, operatorIndex + (offset - 1), OperandOptions.None);
                                if (operand.Length <= 0)
                                {
                                    break;
                                }
                                if (TypeInference.IsNumericLiteral(operand))
                                {
                                    needsAscW = true;
                                    break;
                                }
                                if (!TypeInference.TryGetVariableType(operand, true, out string typeName, out string variableName, out string qualifier) || !TypeInference.IsNumericType(typeName, variableName))
                                {
                                    break;
                                }
                                else
                                {
                                    needsAscW = true;
                                    break;
                                }
                            }
                    }
                }
            }

            if (needsAscW)
            {
                // The ")" goes in first, at end, so start is still correct for the "AscW(" insert
                // that follows.
                if (end == line.Length)
                {
                    line += ")";
                }
                else
                {
                    line = line.Insert(end, ")");
                }
                line = line.Insert(start, "AscW(");
                // With start and end moved, the caller's span covers the name inside the wrapper.
                // Example: start 8 becomes 13 and end becomes 14 for a one-character name.
                start += "AscW(".Length;
                end = start + name.Length;
            }
        }
    }

    /// <summary>
    /// Turns a while header into the DoWhile keyword form. It replaces the keyword and its opening
    /// bracket, with or without a space, and drops the last ')' on the line. It then pushes a
    /// WhileBlock with the line's indentation onto state.OpenBlocks, which must later be popped
    /// when the block closes.
    /// </summary>
    public static void ConvertWhileStart(ref string line, ConversionState state, ref bool handled)
    {
        string doWhile = Keywords.DoWhile + " ";

        StringSearch.ReplaceAll(ref line, Keywords.While + " (", doWhile, false, false, true);
        StringSearch.ReplaceAll(ref line, Keywords.While + "(", doWhile, false, false, true);

        StringSearch.RemoveLast(ref line, ')');

        BlockInfo block = new BlockInfo(BlockType.WhileBlock, StringSearch.GetIndentation(line), null);

        state.OpenBlocks.Push(block);
    }

    /// <summary>
    /// Converts the footer of a do-while loop. When afterBrace is set, the closing brace and the
    /// While keyword are replaced together, with or without a space between them. The condition's
    /// brackets are removed, ')' before '(' so the index of '(' stays valid. The block's pending
    /// comments are then written to output and cleared, so they are written only once.
    /// </summary>
    public static void ConvertLoopWhile(ref string line, bool afterBrace, BlockInfo block, StringBuilder output)
    {
        if (afterBrace)
        {
            StringSearch.ReplaceAll(ref line, "} " + Keywords.While, Keywords.LoopWhile, false, false, true);
            StringSearch.ReplaceAll(ref line, "}" + Keywords.While, Keywords.LoopWhile, false, false, true);
        }
        else
        {
            StringSearch.ReplaceAll(ref line, Keywords.While, Keywords.LoopWhile, false, false, true);
        }

        int open = line.IndexOf('(');
        // This throws if the line has no '(' or has one at position 0, so a bracketed condition
        // after the keyword is a precondition.
        if (line[open - 1] != ' ')
        {
            line = line.Insert(open, " ");
            open++;
        }

        int close = Brackets.FindClosing(line, open, BracketKind.Round);

        line = line.Remove(close, 1);
        line = line.Remove(open, 1);

        if (block.PendingComments.Length > 0)
        {
            output.Append(block.PendingComments);
            block.PendingComments = "";
        }
    }

    /// <summary>
    /// Adds the comment to the pending text with each line on its own new line, prefixed by the
    /// indentation and the comment marker. Every entry starts with a newline, so non-empty pending
    /// text always begins with one. A trailing '\r' left by the split is dropped, and each line's
    /// leading spaces are trimmed.
    /// </summary>
    public static void AppendComment(string comment, ref string pendingComments, string indentation)
    {
        if (comment.Contains(StringSearch.NewLine))
        {
            foreach (var commentLine in StringSearch.SplitLines(comment))
            {
                string trimmed = commentLine.TrimEnd('\r');
                pendingComments += StringSearch.NewLine + indentation + CommentSyntax.Marker + trimmed.TrimStart();
            }
        }
        else
        {
            pendingComments += StringSearch.NewLine + indentation + CommentSyntax.Marker + comment.TrimStart();
        }
    }

    /// <summary>
    /// Rewrites "x.ToString()[i]" as "x.ToString().Chars[i]". The spacing is normalised first so a
    /// space before '[' still matches.
    /// </summary>
    public static void ConvertStringIndexers(ref string line)
    {
        StringSearch.ReplaceAll(ref line, ".ToString() [", ".ToString()[", true, false, true);

        for (int index = -1; (index = StringSearch.IndexOfOutsideLiterals(line, ".ToString()[", index + 1, false, true)) > -1; )
        {
            if (App.IsCancelled)
            {
                return;
            }
            int bracket = index + ".ToString()".Length;

            // The '[' is replaced only when a matching ']' exists. The rewritten text no longer
            // contains ".ToString()[" at that spot, so the next search, starting one past it, does
            // not find it again.
            int close = Brackets.FindClosing(line, bracket, BracketKind.Square);
            if (close > -1)
            {
                StringSearch.ReplaceRange(ref line, bracket, 1, ".Chars[");
            }
        }
    }
}
