/*
 * Rewrites single source lines into Visual Basic text, working on strings passed by reference and
 * checking App.CancelRequested inside each loop. ConvertConditionalOperator scans '?' from right
 * to left and turns each conditional into an If( or IIf( call. When a branch needs statement form
 * and inlining is not forced, it restores the line from ConversionState.CurrentLine and builds
 * If/Else lines in expandedLines. InsertExpandedLines then places those lines into the output list
 * after insertIndex, retargeting assignments for declarations. The remaining methods convert
 * character literals, swap placeholders through EscapedCharPlaceholders, look ahead for later uses
 * of an expression, and replace + with & in string concatenation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

internal static partial class Copyright_LorriVik_g1645
{
    /// <summary>
    /// Converts conditional (?:) expressions to an inline If/IIf call, or to an If/Else block
    /// when a branch cannot be written inline.
    /// </summary>
    /// <param name="line">The input/output string</param>
    /// <param name="expandedLines">Receives the If/Else block lines, if one is needed.</param>
    /// <param name="forceInline">When true, the conditional is always converted inline.</param>
    public static void ConvertConditionalOperator(ref string line, ref List<string> expandedLines, Boolean forceInline)
    {
        // A line with no '?' returns at once, leaving both line and expandedLines as the caller
        // passed them.
        if (CodeString.IndexOf(line, '?', 0) == -1)
            return; // doesn't contain

        // Set only when some branch needs statement form; together with forceInline it decides
        // whether the block-building second pass runs.
        Boolean containsConditionalOperator = false;
        // Both the restore on break and the second pass use this text, so any inline rewrites the
        // first loop already made are discarded when the block form is chosen.
        string original = ConversionState.CurrentLine;

        // iterate from the end of the code to the beginning of the code
        for (int index = line.Length;
            index > 0 && (index = CodeString.LastIndexOf(line, "?", index - 1, true, true)) > -1;)
        {
            // Cancelling returns with line possibly part-rewritten and no block built.
            if (App.CancelRequested) { return; }

            // A '?' directly before ')' is skipped, since no conditional can end right there.
            if (index + 1 < line.Length && CodeString.CharAt(line, index + 1) == ')')
                continue;

            int startIndex;
            // FindConditionStart reports where the condition text begins, to the left of the '?'.
            FindConditionStart(line, index, out startIndex);

            // A condition that begins with VbSyntax.AssertKeyword and a space is left alone in
            // this pass.
            if (CodeString.StartsWith(line.Substring(startIndex).TrimStart(), VbSyntax.AssertKeyword + " ", false, true))
                continue;

            // With no condition text before the '?', the whole method returns, so any '?' further
            // left stays unconverted.
            if (startIndex >= index)
                return; // cannot be a ternary If, it should occur after the question mark

            // Taking the first ':' after the '?' works because scanning runs right to left: in a ?
            // b ? c : d : e the inner b ? c : d is rewritten first, and the outer conditional then
            // sees that call as one branch.
            int colon = CodeString.IndexOf(line, ":", index, true, false);
            if (colon == -1)
                return; // not found

            int endIndex;
            // endIndex is the inclusive last character of the false branch; a value not past the
            // colon means there is no false branch.
            FindConditionalEnd(line, colon, out endIndex);
            if (endIndex <= colon)
                continue; // not a valid ternary.

            // The condition runs from startIndex up to the '?', outer parentheses removed, so (x >
            // 0) ? a : b gives the condition x > 0.
            String conditionStr = line.Substring(startIndex, index - startIndex).Trim();
            conditionStr = Expressions.RemoveOuterParentheses(conditionStr);
            string trueStr = line.Substring(index + 1, colon - index - 1).Trim();
            // The false branch runs from just after the colon through endIndex inclusive.
            string falseStr = line.Substring(colon + 1, endIndex - colon).Trim();

            // When either branch needs statement form, the flag is raised; without forceInline the
            // line is restored and scanning stops, and with forceInline the conditional is still
            // written inline below.
            if (Expressions.NeedsStatementForm(trueStr) || Expressions.NeedsStatementForm(falseStr))
            {
                containsConditionalOperator = true;

                if (!forceInline)
                {
                    line = original;
                    break;
                }
            }

            if (ConversionOptions.UseIIf)
            {
                // The span from startIndex through endIndex is replaced. For x = c ? 1 : 2; with
                // startIndex 4 and endIndex 12, nine characters are replaced, giving x = If(c, 1,
                // 2); and text to the right of index no longer affects the leftward scan.
                CodeString.ReplaceAt(ref line, startIndex, 1 + endIndex - startIndex, ("IIf(" + conditionStr + ", " + trueStr + ", " + falseStr + ")"));
            }
            else
            {
                CodeString.ReplaceAt(ref line, startIndex, 1 + endIndex - startIndex, (VbSyntax.IfOperator + "(" + conditionStr + ", " + trueStr + ", " + falseStr + ")"));
            }
        }

        // This second pass runs on the untouched original text and builds an If/Else block.
        if (containsConditionalOperator && !forceInline)
        {
            // The If and Else lines get the original indentation, and each branch line gets
            // CodeLine.ExtraIndent in front of it.
            string indent = CodeString.GetIndentation(original);

            int index = original.Length;
            while (index > 0 && (index = CodeString.LastIndexOf(original, "?", index - 1, true, true)) > -1)
            {
                if (App.CancelRequested) { return; }

                int startIndex;
                FindConditionStart(original, index, out startIndex);

                // Unlike the first pass, an Assert-keyword start is skipped only when this '?'
                // sits directly after the first identifier following the keyword and is the first
                // '?' after that identifier.
                if (CodeString.StartsWith(original.Substring(startIndex).TrimStart(), VbSyntax.AssertKeyword + " ", false, true))
                {
                    String declaredVar = Identifiers.GetFirstIdentifier(original.Substring(startIndex).TrimStart());

                    int declRemovedIndex = TextSearch.IndexOf(original, declaredVar, startIndex);
                    if (CodeString.CharAt(original, declRemovedIndex + declaredVar.Length) == '?' && original.IndexOf('?', declRemovedIndex) == index)
                        continue;
                }

                if (startIndex >= index)
                    return; // cannot be a ternary If, it should occur after the question mark

                // Here a missing colon moves on to the next '?' rather than ending the method.
                int colon = CodeString.IndexOf(original, ":", index, true, false);
                if (colon == -1)
                    continue; // not found

                int endIndex;
                FindConditionalEnd(original, colon, out endIndex);
                if (endIndex <= colon)
                    continue; // not a valid ternary.

                // While another '?' remains to the left, this conditional is not expanded; its
                // colon becomes the _g1646 marker so the outer conditional's colon search passes
                // over it, and the leftmost conditional is the one turned into a block.
                if (index <= 0 || CodeString.LastIndexOf(original, "?", index - 1, true, true) != -1)
                {
                    // an earlier conditional remains: mark this colon so it is skipped
                    CodeString.ReplaceAt(ref original, colon, 1, _g1646);
                    continue;
                }

                // Condition and both branches lose their outer parentheses, since each branch
                // becomes a statement of its own.
                String conditionStr = original.Substring(startIndex, index - startIndex).Trim();
                conditionStr = Expressions.RemoveOuterParentheses(conditionStr);
                string trueStr = original.Substring(index + 1, colon - index - 1).Trim();
                trueStr = Expressions.RemoveOuterParentheses(trueStr);
                string falseStr = original.Substring(colon + 1, endIndex - colon).Trim();
                falseStr = Expressions.RemoveOuterParentheses(falseStr);
                string trueContainer = original;
                string falseContainer = original;

                // Each copy of the line has the whole conditional span replaced by one branch, so
                // x = c ? f() : g(); yields x = f(); and x = g();
                CodeString.ReplaceAt(ref trueContainer, startIndex, 1 + endIndex - startIndex, trueStr);
                CodeString.ReplaceAt(ref falseContainer, startIndex, 1 + endIndex - startIndex, falseStr);

                // Marker colons from inner conditionals are turned back into ':' in both branch
                // lines.
                CodeString.ReplaceAll(ref trueContainer, _g1646, ":", true, true, true);
                CodeString.ReplaceAll(ref falseContainer, _g1646, ":", true, true, true);

                // Each branch line is made to end with ';' before it is added.
                if (!TextSearch.EndsWith(falseContainer, ';'))
                    falseContainer += ";";

                // A new list replaces whatever the caller passed; inserting each line at position
                // 0 in reverse builds the order If (condition), true line, Else, false line.
                expandedLines = new List<String>();
                expandedLines.Insert(0, CodeLine.ExtraIndent + falseContainer);
                expandedLines.Insert(0, indent + VbSyntax.ElseKeyword); // else
                if (!TextSearch.EndsWith(trueContainer, ';'))
                    trueContainer += ";";
                expandedLines.Insert(0, CodeLine.ExtraIndent + trueContainer);
                expandedLines.Insert(0, indent + VbSyntax.IfKeyword + " (" + conditionStr + ")"); // if
                // Only one block is produced per call, so the method returns right after building
                // it.
                return;
            }
        }
    }

    /// <summary>
    /// Inserts the lines produced for a conditional into the output, after the earlier inserted ones.
    /// For a variable declaration, each assignment is made to the declared variable.
    /// </summary>
    public static void InsertExpandedLines(ref string line, string originalLine, List<string> expandedLines, Boolean isDeclaration, List<string> output, ref int insertIndex)
    {
        // A null list means no block was built, so nothing is inserted and line is unchanged.
        if (expandedLines == null)
            return;

        // Receives the result of Identifiers.GetVariableName on the declaration's left side and
        // becomes the assignment target in each expanded line.
        string type = "";

        if (isDeclaration) // a variable declaration, may contain assignment.
        {
            int equalsIndex = originalLine.IndexOf('=');
            if (equalsIndex > -1)
            {
                // The caller's line is cut to the declaration before '=', and only the text before
                // " As " goes to GetVariableName: for Dim s As String = ..., line becomes Dim s As
                // String and GetVariableName gets Dim s.
                line = originalLine.Substring(0, equalsIndex).TrimEnd();
                int asIndex = TextSearch.IndexOf(line, " As ");
                type = Identifiers.GetVariableName(asIndex > -1 ? line.Substring(0, asIndex) : line);
            }
        }

        for (int ternaryResultIndex = 0; ternaryResultIndex < expandedLines.Count; ternaryResultIndex++)
        {
            if (isDeclaration) // a variable declaration, may contain assignment.
            {
                // Only the first '=' is checked, and it is skipped when it lies inside round
                // brackets, so If (a == b) stays as it is while a branch line such as Dim s As
                // String = a; becomes s = a; with its indentation kept.
                int equalsIndex = expandedLines[ternaryResultIndex].IndexOf('=');
                if (equalsIndex > -1 && !Brackets.IsInside(expandedLines[ternaryResultIndex], equalsIndex, BracketType.Round))
                    expandedLines[ternaryResultIndex] = CodeString.GetIndentation(expandedLines[ternaryResultIndex]) + type + " = " + expandedLines[ternaryResultIndex].Substring(equalsIndex + 1).TrimStart();
            }

            // Pre-incrementing places the first line right after the current insertIndex and
            // leaves insertIndex on the last inserted line; with insertIndex 5 and four lines,
            // they land at 6 through 9 and insertIndex ends at 9.
            insertIndex++; // next time we move around a ternary, we place it after the earlier output.
            output.Insert(insertIndex, expandedLines[ternaryResultIndex]);
        }
    }

    /// <summary>
    /// Each key of EscapedCharPlaceholders is replaced by its value; RestoreEscapedCharStrings
    /// applies the same pairs in reverse.
    /// </summary>
    public static void ReplaceEscapedCharStrings(ref string line)
    {
        foreach (string character in EscapedCharPlaceholders.Keys)
        {
            CodeString.ReplaceWhole(ref line, character, EscapedCharPlaceholders[character], true, false, true);
        }
    }

    public static void RestoreEscapedCharStrings(ref string line)
    {
        foreach (var pair in EscapedCharPlaceholders)
        {
            CodeString.ReplaceWhole(ref line, pair.Value, pair.Key, true, false, true);
        }
    }

    /// <summary>
    /// Converts character literals to their Visual Basic form.
    /// </summary>
    /// <param name="line">The input string, which will have modifications.</param>
    public static void ConvertCharLiterals(ref string line)
    {
        // Lines containing :base or :this once whitespace is removed skip the literal conversions,
        // but casts and comparisons below are still converted.
        Boolean member = TextSearch.IndexOf(TextSearch.RemoveWhitespace(line), ":base") > -1 || TextSearch.IndexOf(TextSearch.RemoveWhitespace(line), ":this") > -1;

        if (!member)
        {
            // A char literal holding a double quote, escaped or not, becomes the Visual Basic form
            // """"c before the general passes run.
            CodeString.ReplaceAll(ref line, "'\\\"'", "\"\"\"\"c", true, false, true);
            CodeString.ReplaceAll(ref line, "'\"'", "\"\"\"\"c", true, false, true);

            ConvertEscapedChars(ref line);
            ConvertQuotedChars(ref line);
        }

        // Casts and comparisons are converted on every line, whether or not the literal passes
        // ran.
        ConvertCharCasts(ref line);

        ConvertCharComparisons(ref line);
    }

    /// <summary>
    /// Converts single-quoted character literals, including escaped and unicode ones.
    /// </summary>
    /// <param name="line">Input/output string.</param>
    private static void ConvertQuotedChars(ref string line)
    {
        // Each search starts one past the last handled position, and the branches below move index
        // past replaced text so new quotes are not rescanned.
        int index = -1;
        while ((index = CodeString.IndexOf(line, "'", index + 1, true, true)) > -1)
        {
            if (App.CancelRequested) { return; }

            // The comment position is found again on each pass because replacements shift the
            // line; a quote after it ends the method.
            int commentIndex = CodeString.IndexOf(line, App.CommentToken, 0, false, true);
            if (commentIndex > -1 && index > commentIndex) return;
            else
            {
                // A quote as the last character cannot open a literal.
                if (index == line.Length - 1) return;
                else
                    if (line[index + 1] == '\\')
                {
                    // require these many indexes to exist
                    if (line.Length > index + 3 && line[index + 3] == '\'')
                    {
                        // In the four-character form the backslash is at index+1, the escaped
                        // character at index+2 and the closing quote at index+3.
                        char escapedChar = line[index + 2];

                        if (escapedChar == '\\')
                        {
                            // A backslash needs no escaping in Visual Basic, so the literal
                            // becomes "\"c.
                            CodeString.ReplaceAt(ref line, index, 4, "\"\\\"c");
                            index += 4;
                        }
                        else if (escapedChar == '\'')
                        {
                            CodeString.ReplaceAt(ref line, index, 4, ("\"" + '\'' + "\"" + "c"));
                            index += 4;
                        }
                        else if (escapedChar == '"')
                        {
                            // The replacement is five characters long, hence the step of five
                            // rather than four.
                            CodeString.ReplaceAt(ref line, index, 4, "\"\"\"\"c");
                            index += 5;
                        }
                        else
                        {
                            // An empty result from GetCharExpression leaves the literal in place
                            // and the search moves on one character.
                            string tempvar = GetCharExpression(escapedChar, false);
                            if (tempvar.Length > 0) // successful
                            {
                                CodeString.ReplaceAt(ref line, index, 4, tempvar);
                                index += tempvar.Length;
                            }
                        }
                    }
                    else if (line.Length > index + 4 && (line[index + 2] == 'u' || (App.SourceLanguage != CodeKind.CSharpCode && line[index + 2] == '0' || App.SourceLanguage != CodeKind.JavaCode && line[index + 2] == 'x' || line[index + 2] == 'U')))
                    {
                        bool converted = false;

                        // unicode char case
                        string chrhex = GetHexDigits(line, index + 3);

                        if (chrhex.Length == 4)
                        {
                            string hexChars = line.Substring(index + 3, 4);
                            char result = HexParser.ParseChar(hexChars);
                            string tempvar2 = GetCharExpression(result, false);
                            if (tempvar2.Length > 0)
                            {
                                CodeString.ReplaceAt(ref line, index, 8, tempvar2);
                                converted = true;
                            }
                        }

                        if (!converted)
                        {
                            // The span is quote, backslash and letter, the digits, then the
                            // closing quote, so a literal for \x41 (six characters) becomes
                            // ChrW(&H41).
                            CodeString.ReplaceAt(ref line, index, 4 + chrhex.Length, "ChrW(&H" + chrhex + ")");
                        }
                    }
                }
                else if (line.Length > index + 2 && line[index + 2] == '\'')
                {
                    // A plain three-character literal such as 'a', whose closing quote is at
                    // index+2.
                    char character = line[index + 1];

                    if (character == '"')
                    {
                        CodeString.ReplaceAt(ref line, index, 3, "\"\"\"\"c");
                        index += 5;
                    }
                    else
                    {
                        CodeString.ReplaceAt(ref line, index, 1, "\"");
                        // The opening quote becomes " and the closing quote "c, so 'a' turns into
                        // "a"c.
                        CodeString.ReplaceAt(ref line, index + 2, 1, "\"c");
                        index += 4;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks the following lines for a use of the expression as a variable:
    /// member access, a method argument, or an assignment.
    /// </summary>
    public static bool IsUsedAsVariableLater(List<string> lines, string expression, int lineIndex)
    {
        // A numeric literal can never be a variable.
        if (CodeLine.IsNumericLiteral(expression))
            return false;
        // For an expression using .Count, .Length, .GetUpperBound or .GetLength, checked in that
        // order, the operand before that member is tested instead, so items.Count tests items.
        int ArrayMethodIndex = CodeString.IndexOf(expression, ".Count", 0, false, true);
        if (ArrayMethodIndex == -1)
            ArrayMethodIndex = CodeString.IndexOf(expression, ".Length", 0, false, true);
        if (ArrayMethodIndex == -1)
            ArrayMethodIndex = CodeString.IndexOf(expression, ".GetUpperBound", 0, false, true);
        if (ArrayMethodIndex == -1)
            ArrayMethodIndex = CodeString.IndexOf(expression, ".GetLength", 0, false, true);

        string left = "";
        if (ArrayMethodIndex > -1)
            left = Expressions.GetOperandBefore(expression, ArrayMethodIndex, OperandOptions.None).Trim();
        else
            left = expression;

        // Anything that is not a plain identifier answers true without scanning further.
        if (!Identifiers.IsIdentifier(left))
            return true;

        BlockCommentTracker commentTracker = new BlockCommentTracker();
        // Every later line is scanned until a use is found or the list ends.
        for (int next = lineIndex + 1; next < lines.Count; next++)
        {
            string nextline = lines[next].Trim();
            // Blank lines and lines starting with App.CommentStart are skipped, and trailing
            // comments are split off before the search.
            if (nextline.Length == 0 || TextSearch.StartsWith(nextline, App.CommentStart))
                continue;

            String str;
            Expressions.SplitTrailingComment(ref nextline, out str, false);

            Boolean inComment;
            // Reaching a line inside a block comment stops the scan, which then answers false.
            if (commentTracker.Track(nextline, out inComment))
                if (inComment)
                    break;

            // Only the first whole-word occurrence on each line is checked.
            var position = CodeString.IndexOfWord(nextline, left, 0, false, true);
            if (position > -1)
            {
                // The use counts as member access when the line begins with the name and a dot.
                if (TextSearch.StartsWith(nextline, left + "."))
                    return true; // member access
                else if (Brackets.IsInside(nextline, position, BracketType.Round))
                {
                    char beforeChar = CodeString.CharBefore(nextline, position - 1);
                    // Inside round brackets the name counts only as a bare argument: Foo(a, items)
                    // answers true, Foo(items + 1) does not and the scan moves to the next line.
                    if (beforeChar == '(' || beforeChar == ',') // parameter 
                    {
                        char afterChar = CodeString.CharAt(nextline, position + left.Length);
                        if (afterChar == ',' || afterChar == ')')
                            return true;
                    }
                }
                else if (nextline.IndexOf('=') > -1)
                {
                    // Whitespace is removed so x = 1 and x=1 both match the assignment prefixes.
                    String nlb = TextSearch.RemoveWhitespace(nextline);
                    if (CodeString.StartsWith(nlb, left + "=", false, true)
                    || CodeString.StartsWith(nlb, left + "+=", false, true)
                    || CodeString.StartsWith(nlb, left + "-=", false, true)
                    || CodeString.StartsWith(nlb, left + "*=", false, true)
                    || CodeString.StartsWith(nlb, left + "/=", false, true))
                        return true;
                }
            }
        }
        // No qualifying use was found in any following line.
        return false;
    }

    /// <summary>
    /// Replaces + by & after calls of string-returning methods.
    /// </summary>
    public static void ConvertStringMethodConcatenation(ref string line)
    {
        // Without both a '+' and a "()" there is nothing to rewrite.
        if (!(line.Contains("+") && line.Contains("()")))
            return;

        foreach (string methodName in StringMethods.Names)
        {
            // Six spacing variants of Name() + are all normalized to Name() & , so s.Trim()+x
            // becomes s.Trim() & x.
            CodeString.ReplaceAll(ref line, methodName + "() + ", methodName + "() & ", true, false, true);
            CodeString.ReplaceAll(ref line, methodName + " () + ", methodName + "() & ", true, false, true);
            CodeString.ReplaceAll(ref line, methodName + "()+ ", methodName + "() & ", true, false, true);
            CodeString.ReplaceAll(ref line, methodName + " ()+ ", methodName + "() & ", true, false, true);
            CodeString.ReplaceAll(ref line, methodName + "()+", methodName + "() & ", true, false, true);
            CodeString.ReplaceAll(ref line, methodName + " ()+", methodName + "() & ", true, false, true);
        }
    }

    /// <summary>
    /// Replaces + by & where strings are concatenated.
    /// </summary>
    public static void ConvertStringConcatenation(ref string line)
    {
        // Lines without '+' are returned unchanged.
        if (!line.Contains("+"))
            return;

        foreach (string c in _g1647)
        {
            // Each _g1647 entry turns an adjacent '+' on either side into '&', padding with a
            // space where none was.
            CodeString.ReplaceAll(ref line, c + " + ", c + " & ", true, false, true);
            CodeString.ReplaceAll(ref line, c + "+ ", c + " & ", true, false, true);
            CodeString.ReplaceAll(ref line, c + "+", c + " & ", true, false, true);
            CodeString.ReplaceAll(ref line, " + " + c, " & " + c, true, false, true);
            CodeString.ReplaceAll(ref line, " +" + c, " & " + c, true, false, true);
            CodeString.ReplaceAll(ref line, "+" + c, " & " + c, true, false, true);
        }

        foreach (string g in ControlCharNames)
        {
            // ControlCharNames entries are handled the same way.
            CodeString.ReplaceAll(ref line, g + " + ", g + " & ", true, false, true);
            CodeString.ReplaceAll(ref line, g + "+ ", g + " & ", true, false, true);
            CodeString.ReplaceAll(ref line, g + "+", g + " & ", true, false, true);
            CodeString.ReplaceAll(ref line, " + " + g, " & " + g, true, false, true);
            CodeString.ReplaceAll(ref line, " +" + g, " & " + g, true, false, true);
            CodeString.ReplaceAll(ref line, "+" + g, " & " + g, true, false, true);
        }

        if (line.Contains("Environment.NewLine"))
        {
            CodeString.ReplaceAll(ref line, "Environment.NewLine + ", "Environment.NewLine & ", true, false, true);
            CodeString.ReplaceAll(ref line, "Environment.NewLine+ ", "Environment.NewLine & ", true, false, true);
            CodeString.ReplaceAll(ref line, "Environment.NewLine+", "Environment.NewLine & ", true, false, true);
            CodeString.ReplaceAll(ref line, " + Environment.NewLine", " & Environment.NewLine", true, false, true);
            CodeString.ReplaceAll(ref line, " +Environment.NewLine", " & Environment.NewLine", true, false, true);
            CodeString.ReplaceAll(ref line, "+Environment.NewLine", " & Environment.NewLine", true, false, true);
            // Only the right-hand side needs a System. form, since the left-hand patterns already
            // match inside System.Environment.NewLine + .
            CodeString.ReplaceAll(ref line, " + System.Environment.NewLine", " & System.Environment.NewLine", true, false, true);
            CodeString.ReplaceAll(ref line, " +System.Environment.NewLine", " & System.Environment.NewLine", true, false, true);
            CodeString.ReplaceAll(ref line, "+System.Environment.NewLine", " & System.Environment.NewLine", true, false, true);
        }

        // A compound += followed by a string literal becomes &=.
        CodeString.ReplaceAll(ref line, " += \"", " &= \"", false, false, true);
        CodeString.ReplaceAll(ref line, "+= \"", " &= \"", false, false, true);
        CodeString.ReplaceAll(ref line, " +=\"", " &= \"", false, false, true);
        CodeString.ReplaceAll(ref line, "+=\"", " &= \"", false, false, true);

        {
            int index = -1;
            int methodendingbracket, operInd;

            while ((index = CodeString.IndexOf(line, "+ (\"", index + 1, false, true)) > -1)
            {
                if (App.CancelRequested) { return; }

                // The '(' at or after the '+' is matched to its closing bracket; a closing bracket
                // followed by '.' leaves the '+' alone, since the member result may not be a
                // string.
                methodendingbracket = line.IndexOf('(', index);

                operInd = Brackets.FindClosing(line, methodendingbracket, BracketType.Round);
                if (operInd > -1)
                {
                    if ((operInd + 1) >= line.Length || CodeString.CharAt(line, operInd + 1) != '.')
                    {
                        // not followed by member access on the parenthesized expression
                        CodeString.ReplaceAt(ref line, index, 1, "&");
                        // A space is inserted before the new '&' when the previous character is
                        // not one, and index moves with it.
                        if (index > 0 && line[index - 1] != ' ')
                        {
                            line = line.Insert(index, " ");
                            index++;
                        }
                    }
                }

                // next instance
                index = CodeString.NextNonSpace(line, index + 2);
                if (index == -1) { break; }
            }

            int position = -1;
            while ((position = CodeString.IndexOf(line, "+ \"", position + 1, false, true)) > -1)
            {
                if (App.CancelRequested) { return; }
                // + "literal" becomes & "literal", keeping a space on each side.
                CodeString.ReplaceAt(ref line, position, 1, "&");
                if (position > 0 && line[position - 1] != ' ')
                {
                    line = line.Insert(position, " ");
                    position++;
                }
                position = CodeString.NextNonSpace(line, position + 2);
                if (position == -1) { break; }
            }

            position = -1;
            while ((position = CodeString.IndexOf(line, "+\"", position + 1, false, true)) > -1)
            {
                if (App.CancelRequested) { return; }
                // The replacement "& " also adds the space missing between operator and literal.
                CodeString.ReplaceAt(ref line, position, 1, "& ");
                if (position > 0 && line[position - 1] != ' ')
                {
                    line = line.Insert(position, " ");
                    position++;
                }
                position = CodeString.NextNonSpace(line, position + 2);
                if (position == -1) { break; }
            }

            // A '+' ending the line (a continued expression) becomes '&', but a trailing ++ does
            // not.
            if (TextSearch.EndsWith(line, '+') && !TextSearch.EndsWith(line, "++"))
            {
                int lastaddend = line.LastIndexOf('+');
                CodeString.ReplaceAt(ref line, lastaddend, 1, "&");
            }
            // A leading '+' on a continuation line is handled the same way.
            if (TextSearch.StartsWith(line.TrimStart(), '+') && !TextSearch.StartsWith(line.TrimStart(), "++"))
            {
                int firstaddend = line.IndexOf('+');
                CodeString.ReplaceAt(ref line, firstaddend, 1, "&");
            }

            int literalIndex = -1, plusIndex;
            // "literal" + 
            while ((literalIndex = TextSearch.IndexOf(line, "\" + ", literalIndex + 1)) > -1)
            {
                // The '+' after a closing quote is replaced only when it is not inside a string
                // literal; once replaced the pattern no longer matches, so the loop moves on.
                plusIndex = line.IndexOf('+', literalIndex + 1);
                if (!CodeString.IsInStringLiteral(line, plusIndex))
                    CodeString.ReplaceAt(ref line, plusIndex, 1, "&");
            }

            literalIndex = -1;
            // "x"c + 
            while ((literalIndex = TextSearch.IndexOf(line, "\"c + ", literalIndex + 1)) > -1)
            {
                plusIndex = line.IndexOf('+', literalIndex + 1);
                if (!CodeString.IsInStringLiteral(line, plusIndex))
                    CodeString.ReplaceAt(ref line, plusIndex, 1, "&");
            }

            literalIndex = -1;
            while ((literalIndex = TextSearch.IndexOf(line, "\"+ ", literalIndex + 1)) > -1)
            {
                if (!CodeString.IsInStringLiteral(line, literalIndex + 1))
                    CodeString.ReplaceAt(ref line, literalIndex + 1, 2, " & ");
            }

            literalIndex = -1;
            while ((literalIndex = TextSearch.IndexOf(line, "\" +", literalIndex + 1)) > -1)
            {
                // The check uses the '+' position, one past the space that follows the quote.
                if (!CodeString.IsInStringLiteral(line, literalIndex + 2))
                    CodeString.ReplaceAt(ref line, literalIndex + 1, 2, " & ");
            }

            literalIndex = -1;
            while ((literalIndex = TextSearch.IndexOf(line, "\"+", literalIndex + 1)) > -1)
            {
                // "+ with no spaces becomes " & .
                if (!CodeString.IsInStringLiteral(line, literalIndex + 1))
                    CodeString.ReplaceAt(ref line, literalIndex + 1, 1, " & ");
            }
        }
    }
}
