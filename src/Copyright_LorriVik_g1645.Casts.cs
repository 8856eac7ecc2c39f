using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

internal static partial class Copyright_LorriVik_g1645
{

    private static void MoveAssignmentsOutOfExpressions(ref string line, StringBuilder builder, List<string> lines, ref int lineIndex, string contextName)
    {

        // Set when some '=' stays inside an expression without being extracted. It is read only
        // after the loop, and only paths that did not return early reach that check.
        bool assignmentsRemain = false;

            // Special case, tried before the general scan, for an assignment wrapped in
            // parentheses and then followed by member access or indexing.
            if (line.Contains("="))
            {
                if (Copyright_LorriVik_g1145._g1147(line.TrimStart(), '(')) // SPECIAL CASE
                {
                    // For a line such as "(x = y).Count", these indices enclose "x = y". The
                    // character after the closing ')' is '.', so the case applies.
                    int openingRoundBracket = line.IndexOf('(');
                    int closingRoundBracket = _g233._g238(line, openingRoundBracket, _g231.Round);

                    // The closing bracket must exist and must not be the last character, so that
                    // there is a following character to inspect.
                    if (closingRoundBracket > -1 && closingRoundBracket < line.Length - 1)
                    {
                        char nextCharacter = Copyright_LorriVik_g1155._g1207(line, closingRoundBracket + 1);
                        if (nextCharacter == '.' || nextCharacter == '[')
                        {
                            int equalsIndex = line.IndexOf('=');
                            // IndexOf finds the first '=' only. If that first '=' belongs to "=="
                            // or "!=", or lies after the closing bracket, the whole special case
                            // is skipped.
                            if (equalsIndex < closingRoundBracket && line[equalsIndex + 1] != '=' && line[equalsIndex - 1] != '!')
                            {
                                string leftSide = line.Substring(openingRoundBracket + 1, equalsIndex - openingRoundBracket - 1).Trim();
                                string rightSide = line.Substring(equalsIndex + 1, closingRoundBracket - equalsIndex - 1).Trim();
                                if (_g786.Copyright_LorriVik_g790(leftSide) && _g786.Copyright_LorriVik_g790(rightSide))
                                {
                                    string assignment = leftSide + " = " + rightSide;
                                    bool isDeclaration = false;
                                    Copyright_LorriVik_g1305 assignmentType = Copyright_LorriVik_g1315._g1368(line);
                                    Copyright_LorriVik_g1315._g1369(ref line, assignmentType, builder, assignment, lines, lineIndex, ref isDeclaration, assignment);

                                    // Keeps the prefix from _g1162, puts the assigned value where
                                    // the parenthesized assignment was, and appends the text after
                                    // ')'. The example becomes that prefix followed by "y.Count".
                                    // The indices used here were computed before the _g1369 call.
                                    line = Copyright_LorriVik_g1155._g1162(line) + rightSide + line.Substring(closingRoundBracket + 1);
                                    _g857._g873(Copyright_LorriVik_g855.ExtractedAssignmentWithinExpression);
                                    return; // ****** DONE: statement handled as assignmentWithinExpression
                                }
                            }
                        }
                    }
                }
            }

            // Becomes true at the rightmost plain '=' that reaches the final else-if. Only then
            // are '=' characters further left treated as candidates for nested assignments.
            bool assignmentMightOccur = false;
            // Starts at line.Length so the first backward search begins at the last index. Each
            // later search begins one position left of the previous hit.
            int posOfAssignment = line.Length;
            // Position of the rightmost accepted plain '=', or of the operator character in front
            // of it for a compound assignment. It stays -1 when no '=' was accepted.
            int lastAssignmentPos = -1;
            while (posOfAssignment > 0 && (posOfAssignment = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(line, '=', posOfAssignment - 1)) > -1)
            {
                // App._g21 is checked on every pass. When it is set, the method returns without
                // reporting anything.
                if (App._g21)
                    return;

                char prevCharacter = '\0';
                if (posOfAssignment > 0)
                {
                    // For "a == b" the hit is the second '=' at index 3. Decrementing to 2 makes
                    // the next search start at index 1, so both characters of the comparison are
                    // skipped.
                    if (line.Substring(posOfAssignment - 1, 2) == "==")
                    {
                        posOfAssignment--;
                        continue; // It's '==' logical equality check instead of '='
                    }

                    prevCharacter = Copyright_LorriVik_g1155._g1209(line, posOfAssignment - 1);

                    if (prevCharacter == ':')
                        continue; // WARNING: this is *NOT* an assignment, but instead something like: '[ObsoleteAttribute("Message", error: true)]'

                    // Skips "<=" and ">=" and any other '=' preceded by an angle bracket.
                    if (prevCharacter == '<' || prevCharacter == '>')
                        continue; // defensive programming

                    // '!' covers "!=". Only for C++ source, a '[' or ',' directly before '=' is
                    // skipped as well.
                    if (prevCharacter == '!' || (App._g43 == Copyright_LorriVik_g0.CPlusCode && (prevCharacter == '[' || prevCharacter == ',')))
                        continue; // It is a logical negation '= !true' operator or part of a class construtor
                }

                // In C# an '=' followed by '>' is a lambda arrow. An '=' that _g241 places inside
                // curly braces is also left alone.
                if (App._g43 == Copyright_LorriVik_g0.CSharpCode && (line.Length > posOfAssignment + 1 && line[posOfAssignment + 1] == '>' || _g233._g241(line, posOfAssignment, _g231.Curly)))
                    continue; // It's a lambda function

                if (App._g43 == Copyright_LorriVik_g0.CPlusCode && _g233._g241(line, posOfAssignment, _g231.Curly))
                    continue; // might be inline defined std::initializer_list

                if (App._g43 == Copyright_LorriVik_g0.CSharpCode)
                {
                    // When either keyword followed by '(' occurs anywhere in the line, every '='
                    // is skipped and assignmentsRemain is cleared. As a result, nothing in such a
                    // line is ever extracted or flagged from here.
                    if (Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2024 + "(", 0, false, true) > -1 || Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2089 + "(", 0, false, true) > -1)
                    {
                        assignmentsRemain = false;
                        continue; // Note: WEIRD SPECIAL CASE:  lock(a = b)  or  using(a = b)
                    }
                }

                // This branch applies only to C#. It is used when _g1192 finds _g2023 in the line
                // and _g1167 rejects it at the start of the trimmed line. The branch never
                // extracts anything; it only skips or flags.
                if (App._g43 == Copyright_LorriVik_g0.CSharpCode && Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2023, 0, false, false) > -1 && !Copyright_LorriVik_g1155._g1167(line.TrimStart(), Copyright_LorriVik_g1950._g2023, false, false))
                {
                    // Text after '=' beginning with "(From", or a first word of "Group" or "From",
                    // marks a query expression rather than an assignment.
                    if (Copyright_LorriVik_g1145._g1149(line.Substring(posOfAssignment + 1).TrimStart(), "(From")) // SPECIAL CASE for LINQ from
                        continue;

                    string wordAfter = _g786.Copyright_LorriVik_g795(line.Substring(posOfAssignment + 1));
                    if (wordAfter == "Group" || wordAfter == "From")
                        continue; // Insure that this is not a linq Select From Where Join statement.

                    // Insure that Select Case is not immediately followed by the '{' character. Some algorithms produce 'Select Case' that way.
                    int posOfSelectCase = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2023, 0, false, false);
                    char selectCasePostCharacter = Copyright_LorriVik_g1155._g1207(line, posOfSelectCase + Copyright_LorriVik_g1950._g2023.Length);
                    if (selectCasePostCharacter == '{')
                        continue;

                    string wordBefore = _g786._g792(line.Substring(0, posOfAssignment));
                    if (wordBefore.Length > 0)
                    {
                        // Finds the word before the word that precedes '='. If that word equals
                        // "LET" ignoring case, the '=' belongs to a query clause and is skipped.
                        int statementBegin = Copyright_LorriVik_g1145._g1154(line, wordBefore, posOfAssignment);
                        string word = _g786._g792(line.Substring(0, statementBegin));
                        if (word.ToUpper() == "LET") // Insure that this is not a linq 'Let' clause.
                            continue;
                    }

                    // Flags only when a plain '=' further right was already accepted.
                    if (assignmentMightOccur)
                        assignmentsRemain = true;
                }
                else if (_g233._g241(line, posOfAssignment, _g231.Square))
                {
                    // An '=' inside square brackets is never extracted; it is only flagged.
                    assignmentsRemain = true;
                }
                else if (_g233._g241(line, posOfAssignment, _g231.Round))
                {
                    // Finds the '(' enclosing this '=' and its matching ')'. The text between that
                    // '(' and the '=' is the assigned target.
                    int openingParentheses = _g233.Copyright_LorriVik_g235(line, posOfAssignment, _g231.Round);
                    if (openingParentheses > -1)
                    {
                        int closingParentheses = _g233._g238(line, openingParentheses, _g231.Round);
                        if (closingParentheses > -1)
                        {
                            string lhsExpression = line.Substring(openingParentheses + 1, posOfAssignment - openingParentheses - 1).Trim();

                            // When _g1362 accepts the target, nothing is extracted and the '=' is
                            // flagged at the end of this branch.
                            if (!Copyright_LorriVik_g1315._g1362(lhsExpression))
                            {
                                string statement = _g233._g234(line, openingParentheses, closingParentheses).Trim();

                                bool isDeclaration = false;
                                Copyright_LorriVik_g1305 assignmentType = Copyright_LorriVik_g1315._g1368(line);
                                Copyright_LorriVik_g1315._g1369(ref line, assignmentType, builder, statement, lines, lineIndex, ref isDeclaration, statement);
                                // Replaces the whole parenthesized assignment with its target. For
                                // example, "(x = Read())" becomes "x" once the assignment has been
                                // emitted. The else branch covers a ')' that is the last
                                // character, where Substring after it would be out of range.
                                if (closingParentheses + 1 < line.Length)
                                    line = line.Substring(0, openingParentheses) + lhsExpression + line.Substring(closingParentheses + 1);
                                else
                                    line = line.Substring(0, openingParentheses) + lhsExpression; // WARNING: closingParentheses is last character in string

                                if (App._g21)
                                    return;

                                // Recurses on the shortened line so that further nested
                                // assignments are handled too. The recursive call does its own
                                // reporting before this call reports the extraction.
                                MoveAssignmentsOutOfExpressions(ref line, builder, lines, ref lineIndex, contextName);


                                _g857._g873(Copyright_LorriVik_g855.ExtractedAssignmentWithinExpression);
                                return; // ****** DONE: statement handled as assignmentWithinExpression
                            }
                        }
                    }

                    assignmentsRemain = true;
                }
                else if (Copyright_LorriVik_g1145._g1149(line.TrimStart(), Copyright_LorriVik_g1950._g2079))
                {
                    // Insure the Case doesn't have an assignment (it is still a Select Case, but should be an If)
                    string caseExpression = line.Substring(0, posOfAssignment).Trim();
                    // The text between the _g2079 prefix and the '=' is taken as the target t. The
                    // code emits "t = rest of line" and rewrites the line to the _g1162 prefix
                    // plus "Select Case t".
                    string assignedExpression = caseExpression.Substring(Copyright_LorriVik_g1950._g2079.Length).Trim();
                    if (!Copyright_LorriVik_g1315._g1362(assignedExpression))
                    {
                        string assignmentStatement = assignedExpression + " = " + line.Substring(posOfAssignment + 1).TrimStart();
                        bool isDeclaration = false;
                        Copyright_LorriVik_g1305 assignmentType = Copyright_LorriVik_g1315._g1368(line);
                        Copyright_LorriVik_g1315._g1369(ref line, assignmentType, builder, assignmentStatement, lines, lineIndex, ref isDeclaration, assignmentStatement);

                        line = Copyright_LorriVik_g1155._g1162(line) + "Select Case " + assignedExpression;

                        _g857._g873(Copyright_LorriVik_g855.ExtractedAssignmentWithinExpression);
                        return; // ****** DONE: statement handled as assignmentWithinExpression

                    }
                    assignmentsRemain = true;
                }
                else if (assignmentMightOccur)
                {
                    // The first word of the whole line, as _g786._g794 returns it, is compared
                    // with the keyword constants below.
                    string wordBefore = _g786._g794(line);

                    bool wordBeforeIsFunctionKeyword = wordBefore == Copyright_LorriVik_g1950.Copyright_LorriVik_g1985 || wordBefore == Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950.Copyright_LorriVik_g2085)/*handles template functions*/ || wordBefore == Copyright_LorriVik_g1950._g2083 || wordBefore == Copyright_LorriVik_g1950._g2104 || wordBefore == Copyright_LorriVik_g1950._g2113 || wordBefore == Copyright_LorriVik_g1950.Copyright_LorriVik_g2115 || wordBefore == Copyright_LorriVik_g1950._g2022 || wordBefore == Copyright_LorriVik_g1950._g2114 || wordBefore == Copyright_LorriVik_g1950._g2116;
                    // A line that starts with one of these keywords and whose ',' split from
                    // _g1190 has more than one element is neither extracted nor flagged.
                    bool isLastAssignment = wordBeforeIsFunctionKeyword && Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(line, ',').Length > 1;

                    if (!isLastAssignment)
                    {
                        // Without a lines list, nothing is extracted; the '=' is only flagged.
                        if (lines != null)
                        {
                            string leftSide = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(line, posOfAssignment, _g1306.None);
                            if (leftSide.Length > 0)
                            {
                                int rightSideStart = Copyright_LorriVik_g1155._g1191(line, leftSide, posOfAssignment, false, true);
                                if (rightSideStart > -1)
                                {
                                    // declaration is the text before the rightmost accepted '='
                                    // (lastAssignmentPos). assignment runs from where leftSide
                                    // starts to the end of the line. The line then keeps only the
                                    // assignment text behind the _g1162 prefix.
                                    string declaration = line.Substring(0, lastAssignmentPos).Trim();
                                    string assignment = line.Substring(rightSideStart).Trim();
                                    line = Copyright_LorriVik_g1155._g1162(line) + assignment;

                                    int declarationAssignment = declaration.IndexOf('=');
                                    // The declaration is emitted only if it still contains '=' and
                                    // its two sides differ as text, so a line such as "x = x" is
                                    // not emitted.
                                    if (declarationAssignment > -1 && declaration.Substring(0, declarationAssignment).Trim() != declaration.Substring(declarationAssignment + 1).Trim())
                                    {
                                        // The isDeclaration result from this call is not used
                                        // afterwards.
                                        bool DummyIsDeclaration = false;
                                        Copyright_LorriVik_g1305 assignmentType = Copyright_LorriVik_g1315._g1368(line);
                                        Copyright_LorriVik_g1315.Copyright_LorriVik_g1370(ref line, assignmentType, lines, lineIndex, declaration, contextName, ref DummyIsDeclaration, true);
                                    }

                                    _g857._g873(Copyright_LorriVik_g855.ExtractedAssignmentWithinExpression);
                                    return; // ****** DONE: statement handled as assignmentWithinExpression
                                }
                            }
                        }
                        assignmentsRemain = true;
                    }
                }
                else if (Copyright_LorriVik_g1155._g1191(line, "Operator", 0, false, true) == -1)
                {
                    // Might be an assignment within an expression:
                    assignmentMightOccur = true;

                    // For a compound operator the recorded position points at the operator
                    // character. For "a += 1" the '=' is at index 3, so lastAssignmentPos becomes
                    // 2, the '+'.
                    switch (prevCharacter)
                    {
                        case '+':
                        case '-':
                        case '*':
                        case '/':
                        case '%':
                        case '&':
                        case '|':
                            lastAssignmentPos = posOfAssignment - 1;
                            break;
                        default:
                            lastAssignmentPos = posOfAssignment;
                            break;
                    }
                }
            }

        // Splits a line that starts with _g2117 followed by a space and has an accepted
        // assignment. With lineIndex 4, trailingPart goes to index 5 and leadingPart to index 6,
        // and lineIndex ends at 6. line is set to the "ignore" marker, which _g1664 checks for.
        if (lastAssignmentPos > -1 && Copyright_LorriVik_g1145._g1149(line.TrimStart(), Copyright_LorriVik_g1950._g2117 + " "))
        {
            // leadingPart is everything before the recorded assignment position. trailingPart is
            // the _g1162 prefix plus the trimmed line without its first _g2077.Length characters.
            string leadingPart = line.Substring(0, lastAssignmentPos).TrimEnd();
            string trailingPart = Copyright_LorriVik_g1155._g1162(line) + line.TrimStart().Substring(Copyright_LorriVik_g1950._g2077.Length).TrimStart();
            lineIndex = lineIndex + 1;
            lines.Insert(lineIndex, trailingPart);
            lineIndex = lineIndex + 1;
            lines.Insert(lineIndex, leadingPart);
            line = "ignore";
            return;
        }

        if (assignmentsRemain)
        {
            _g857._g873(Copyright_LorriVik_g855.AssignmentsWithinExpressions);
        }
    }

    /// <summary>
    /// Per-line entry point. Lines matching DirectivePrefix skip both the assignment extraction and
    /// the operator rewrites, but still reach _g1663. A line left as "ignore" returns before _g1663
    /// runs.
    /// </summary>
    public static void _g1664(ref string line, Copyright_LorriVik_g345 statementType, StringBuilder builder, _g1882 context, List<string> lines, ref int lineIndex)
    {
        if (!Copyright_LorriVik_g1145._g1149(line, DirectivePrefix))
        {
            switch (statementType)
            {
                case Copyright_LorriVik_g345.MethodHeader:
                case Copyright_LorriVik_g345.AbstractMethodHeader:
                    break; // These should have no assignments within expression or logical operators
                default:
                    MoveAssignmentsOutOfExpressions(ref line, builder, lines, ref lineIndex, context._g1891);
                    // MoveAssignmentsOutOfExpressions sets "ignore" when it has moved the content into lines. The operator
                    // rewrites must then be skipped.
                    if (line == "ignore")
                        return;
                    break;
            }

            // This must run after MoveAssignmentsOutOfExpressions, which tells '=' apart from "==" and "!=". Converting first
            // would make comparisons look like assignments.
            Copyright_LorriVik_g1155._g1186(ref line, "!=", "<>", true, false, true);
            // After this step, "a == b" reads "a = b", which is equality in VB. Any '=' left from
            // extraction stays as an assignment.
            Copyright_LorriVik_g1155._g1186(ref line, "==", "=", true, false, true);
        }

        // Runs last, so it sees the line with operators already rewritten.
        _g1663(ref line);
    }

    /// <summary>
    /// Walks each '(' from left to right. _g432._g479 decides whether the '(' opens a cast and can
    /// change line. Its remainingText output is passed to _g1666 as the target type, and its cast
    /// output as the expression to convert. Every accepted cast is replaced in place, and the
    /// search then resumes inside the generated call.
    /// </summary>
    public static void Copyright_LorriVik_g1665(ref string line, List<string> lines, int lineIndex, bool forceCharacterConversion)
    {
        int parenthesesAfter = -1;
        while ((parenthesesAfter = Copyright_LorriVik_g1155._g1191(line, '(', parenthesesAfter + 1)) > -1)
        {
            if (App._g21)
                return;

            int statementCompleted;
            string remainingText, cast;
            if (_g432._g479(ref line, parenthesesAfter, out statementCompleted, out remainingText, out cast))
            {
                // castEnd uses the untrimmed expression length, so it marks the last character of
                // the expression in line. The trimming that follows does not move it.
                int castEnd = statementCompleted + cast.Length;
                cast = cast.Trim();
                cast = Copyright_LorriVik_g1315._g1361(cast);
                if (App._g43 == Copyright_LorriVik_g0.CPlusCode)
                {
                    // In C++, an expression starting with "([&" is removed from '(' through
                    // statementCompleted, not converted. The next search starts one character
                    // after the same index in the shortened line.
                    if (Copyright_LorriVik_g1145._g1149(cast, "([&"))
                    {
                        // C++11 rvalue lambda [&] (){ };  or   afunc([&var](){ });
                        line = line.Remove(parenthesesAfter, 1 + statementCompleted - parenthesesAfter);
                        continue;
                    }
                }
                else
                {
                    // An empty expression followed by "=>" in C# or "->" in Java is an empty
                    // lambda parameter list. It is removed the same way as above.
                    if (cast.Trim().Length == 0 && castEnd + 1 < line.Length)
                    {
                        string afterParenthesesCast = line.Substring(castEnd + 1).TrimStart();
                        if (App._g43 == Copyright_LorriVik_g0.CSharpCode && Copyright_LorriVik_g1145._g1149(afterParenthesesCast, "=>") ||
                            App._g43 == Copyright_LorriVik_g0.JavaCode && Copyright_LorriVik_g1145._g1149(afterParenthesesCast, "->"))
                        {
                            // C# lambda () => { };   Java lambda: () -> { };
                            line = line.Remove(parenthesesAfter, 1 + statementCompleted - parenthesesAfter);
                            continue;
                        }
                    }
                }

                bool isLambdaParameters = false;
                // True when the '(' being examined sits one character after the line's leading
                // whitespace, assuming there is no trailing whitespace, and the trimmed line
                // starts with '('. In "    ((x) => x)", this is the '(' at index 5.
                if (parenthesesAfter == 1 + line.Length - line.Trim().Length &&
                    Copyright_LorriVik_g1145._g1147(line.TrimStart(), '('))
                    isLambdaParameters = true;

                string conversionCall = _g1666(remainingText, cast, forceCharacterConversion);

                // When _g2050 is found to start three characters before the '(', a space is
                // inserted at the '(' position. The index and castEnd then move right by one.
                if (Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2050, parenthesesAfter, false, true) == parenthesesAfter - 3) // precedes cast with a space
                {
                    line = line.Insert(parenthesesAfter, " ");
                    parenthesesAfter++;
                    castEnd++;
                }

                int startSection = parenthesesAfter;
                Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, startSection, 1 + castEnd - startSection, conversionCall);
                // Moves the search point onto the '(' of the generated call, so casts inside the
                // converted expression are found next. For "CInt(x)" the offset is 4.
                parenthesesAfter += conversionCall.IndexOf('(');

                if (isLambdaParameters)
                {
                    // The line's first non-blank '(' and its match are removed. The closing one
                    // goes first so that the opening index stays valid, and parenthesesAfter steps
                    // back by one for the removed character.
                    int openingParentheses = line.Length - line.Trim().Length;
                    int closingParentheses = _g233._g238(line, openingParentheses, _g231.Round);

                    // remove opening and closing parenthesis, because VB doesn't use parentheses around lambda parameter lists
                    line = line.Remove(closingParentheses, 1);
                    line = line.Remove(openingParentheses, 1);
                    parenthesesAfter--;
                }
            }
        }
    }

    /// <summary>
    /// Builds VB conversion text from a target type and an expression, and returns "" if either is
    /// empty. It first checks shortcuts that return DirectCast or CType. It then chooses a
    /// conversion function from the object kinds that _g1378._g1418 derives for the target type and
    /// for the expression's variable, with ConversionFunctionFor as the fallback. When no function
    /// results, it handles unsigned targets, then further DirectCast checks, and finally a _g1981
    /// call.
    /// </summary>
    public static string _g1666(string targetType, string expression, bool forceCharacterConversion)
    {
        if (expression.Length == 0 || targetType.Length == 0)
            return "";

        // When both settings are true, every DirectCast shortcut guarded by !resolveToDirectCast
        // is disabled.
        bool resolveToDirectCast = Copyright_LorriVik_g1080._g1083 && Copyright_LorriVik_g1080._g1101;

        if (expression == Copyright_LorriVik_g1950._g2051 && !resolveToDirectCast)
            return "DirectCast(" + expression + ", " + targetType + ")";

        // A "dynamic" target sets _g1823._g1828 and converts to _g2055 with CType.
        if (targetType == "dynamic")
        {
            _g1823._g1828 = true;
            return "CType(" + expression + ", " + Copyright_LorriVik_g1950.Copyright_LorriVik_g2055 + ")";
        }

        string variableName, variableDeclarationShift, variableInitializerShift;
        // Splits the expression into a variable name and the declaration and initializer text
        // around it. objectType stays None when no name is found.
        bool isInvalidNameOrVariableDeclaration = _g1378._g149(expression, true, out variableName, out variableDeclarationShift, out variableInitializerShift);

        Copyright_LorriVik_g1375 objectType;
        if (variableName.Length > 0)
            objectType = _g1378._g1418(variableName);
        else
            objectType = Copyright_LorriVik_g1375.None;

        int bracketCount = 0;
        if (variableDeclarationShift.Length > 0)
            bracketCount = _g756._g766(variableDeclarationShift);

        if (objectType == Copyright_LorriVik_g1375.Object && !resolveToDirectCast)
            return "DirectCast(" + expression + ", " + targetType + ")";

        Copyright_LorriVik_g1375 targetObjectType = _g1378._g1418(targetType);
        if (targetObjectType == Copyright_LorriVik_g1375.Object && !resolveToDirectCast)
            return "DirectCast(" + expression + ", " + targetType + ")";

        string translationFunction = "";

        bool isPointer = false;

            // Integral target kinds, as decided by _g1394. A Char source becomes AscW. A type that
            // _g1372 reports and _g139 accepts picks the matching function and sets isPointer,
            // which later disables the Truncate wrapping. Target kinds missing from the switch
            // leave translationFunction empty, so the ConversionFunctionFor fallback applies.
            if (_g1378._g1394(targetObjectType))
            {
                if (objectType == Copyright_LorriVik_g1375.Char)
                    translationFunction = "AscW";
                else
                {
                    string type = Copyright_LorriVik_g1315._g1372(expression);
                    if (type.Length > 0 && _g1823._g139(type))
                    {
                        switch (targetObjectType)
                        {
                            case Copyright_LorriVik_g1375.SByte: translationFunction = "CSByte"; break;
                            case Copyright_LorriVik_g1375.Short: translationFunction = "CShort"; break;
                            case Copyright_LorriVik_g1375.Int: translationFunction = "CInt"; break;
                            case Copyright_LorriVik_g1375.Long: translationFunction = "CLng"; break;
                            case Copyright_LorriVik_g1375.Byte: translationFunction = "CByte"; break;
                            case Copyright_LorriVik_g1375.UnsignedShort: translationFunction = "CUShort"; break;
                            case Copyright_LorriVik_g1375.UnsignedInt: translationFunction = "CUInt"; break;
                            case Copyright_LorriVik_g1375.UnsignedLong: translationFunction = "CULng"; break;
                        }
                        isPointer = true;
                    }
                    else if (variableName.Length > 0)
                    {
                        if (_g1378._g1404(variableName, variableDeclarationShift))
                        {
                            translationFunction = "AscW";
                        }
                        else if (objectType == Copyright_LorriVik_g1375.String)
                        {
                            // A String variable gets AscW only when character conversion is forced
                            // or _g1148 accepts the expression with ']'.
                            if (forceCharacterConversion)
                            {
                                translationFunction = "AscW";
                            }
                            else if (Copyright_LorriVik_g1145._g1148(expression, ']'))
                            {
                                translationFunction = "AscW";
                            }
                        }
                    }

                }
            }
            else if (targetObjectType == Copyright_LorriVik_g1375.Char)
            {
                // For a Char target, a variable accepted by _g1407 turns "v" into
                // "ChrW(v.ToInt32())". ChrW is not in the integral list below, so the result comes
                // from the final return of this block.
                if (variableName.Length > 0 && _g1378._g1407(variableName, variableDeclarationShift))
                {
                    translationFunction = "ChrW";

                    expression += ".ToInt32()";
                }
                else if (variableName.Length > 0 && _g1378._g1408(variableName, variableDeclarationShift))
                {
                    translationFunction = "ChrW";

                    expression += ".ToUInt32()";
                }
            }
            else if (targetObjectType == Copyright_LorriVik_g1375.IntPtr || targetObjectType == Copyright_LorriVik_g1375.UIntPtr)
            {
                // An Int or Long source gives "New IntPtr(expr)" when the target text is "IntPtr".
                // A Char source gives "New IntPtr(AscW(c))". Other source kinds fall through to
                // ConversionFunctionFor.
                switch (objectType)
                {
                    case Copyright_LorriVik_g1375.Int:
                    case Copyright_LorriVik_g1375.Long:
                        translationFunction = "New " + targetType;
                        break;
                    case Copyright_LorriVik_g1375.Char:
                        translationFunction = "New " + targetType;
                        expression = "AscW(" + expression + ")";
                        break;
                    default:
                        break;
                }
            }

        if (translationFunction.Length == 0)
            translationFunction = ConversionFunctionFor(targetType);

        if (translationFunction.Length > 0)
        {
            // CChar is replaced by ChrW when the expression already contains "AscW(", when one of
            // the _g964 checks accepts it, or when _g1402 accepts the variable's word.
            if (translationFunction == "CChar")
            {
                if (Copyright_LorriVik_g1155._g1192(expression, "AscW(", 0, false, true) > -1)
                {
                    translationFunction = "ChrW";
                }
                else if (_g964._g966(expression))
                    translationFunction = "ChrW";
                else if (_g964._g982(expression))
                    translationFunction = "ChrW";
                else if (_g964._g983(expression))
                    translationFunction = "ChrW";
                else if (_g964._g984(expression))
                    translationFunction = "ChrW";
                else if (variableName.Length > 0)
                {
                    string lhsWord = _g786.Copyright_LorriVik_g795(variableName);
                    if (_g1378._g1402(lhsWord, variableDeclarationShift))
                        translationFunction = "ChrW";
                }
            }

            // Integral conversion functions are wrapped in Truncate unless _g1147 accepts the
            // expression with '&', character conversion is forced, or the choice came from the
            // pointer path. For a Double variable d and an int target, the result is
            // "CInt(System.Math.Truncate(d))".
            if (!Copyright_LorriVik_g1145._g1147(expression, '&') && !forceCharacterConversion && !isPointer && (translationFunction == "CSByte" || translationFunction == "CShort" || translationFunction == "CInt" || translationFunction == "CLng" || translationFunction == "CByte" || translationFunction == "CUShort" || translationFunction == "CUInt" || translationFunction == "CULng"))
            {
                if (targetObjectType != Copyright_LorriVik_g1375.IntPtr && targetObjectType != Copyright_LorriVik_g1375.UIntPtr)
                {
                    // For C++ source, the exact expressions "Handle" and "Me->Handle" get
                    // ".ToInt32()" and no conversion function.
                    if (App._g43 == Copyright_LorriVik_g0.CPlusCode && (expression == "Handle" || expression == "Me->Handle"))
                    {
                        return (expression + ".ToInt32()");
                    }
                    if (!isInvalidNameOrVariableDeclaration || objectType == Copyright_LorriVik_g1375.Double || objectType == Copyright_LorriVik_g1375.Float || objectType == Copyright_LorriVik_g1375.Decimal)
                    {
                        return translationFunction + "(System.Math.Truncate(" + expression + "))";
                    }
                    else
                    {
                        return translationFunction + "(" + expression + ")";
                    }
                }
            }
            return translationFunction + "(" + expression + ")";
        }

        // Reached only when ConversionFunctionFor gave no function. _g1084 chooses between CType and the VB
        // shorthand.
        if (targetObjectType == Copyright_LorriVik_g1375.UnsignedShort)
        {
            if (Copyright_LorriVik_g1080._g1084)
                return "CType(" + expression + ", System.UInt16)";
            return "CUShort(" + expression + ")";
        }
        if (targetObjectType == Copyright_LorriVik_g1375.UnsignedInt)
        {
            if (Copyright_LorriVik_g1080._g1084)
                return "CType(" + expression + ", System.UInt32)";
            return "CUInt(" + expression + ")";
        }
        if (targetObjectType == Copyright_LorriVik_g1375.UnsignedLong)
        {
            if (Copyright_LorriVik_g1080._g1084)
                return "CType(" + expression + ", System.UInt64)";
            return "CULng(" + expression + ")";
        }

        // The target kind is the enum default here. DirectCast is chosen when _g172 accepts the
        // target type or the variable name.
        if (targetObjectType == default(Copyright_LorriVik_g1375) && !resolveToDirectCast)
        {
            if (_g1823._g172(targetType, 0))
                return "DirectCast(" + expression + ", " + targetType + ")";
            if (variableName.Length > 0 && _g1823._g172(variableName, 0))
                return "DirectCast(" + expression + ", " + targetType + ")";
        }

        if (targetObjectType == default(Copyright_LorriVik_g1375) && !resolveToDirectCast)
        {
            string lhsWord, lhsBracket, lhsRight;
            Copyright_LorriVik_g1315._g1326(targetType, out lhsWord, out lhsBracket, out lhsRight);
            // _g1544 compares the variable and the target's base word in both directions, passing
            // bracket counts and whether each side has brackets. A match in either direction
            // yields DirectCast.
            if (variableName.Length > 0 && _g1528._g1544(variableName, bracketCount, variableDeclarationShift.Length > 0, lhsWord, lhsBracket.Length > 0))
                return "DirectCast(" + expression + ", " + targetType + ")";
            int lhsDimCount = _g756._g766(variableDeclarationShift);
            if (variableName.Length > 0 && _g1528._g1544(lhsWord, lhsDimCount, lhsBracket.Length > 0, variableName, variableDeclarationShift.Length > 0))
                return "DirectCast(" + expression + ", " + targetType + ")";
        }
        // Final fallback. Trailing '*' and spaces are trimmed from the target, so "Foo *" becomes
        // "Foo" inside the _g1981 call.
        return Copyright_LorriVik_g1950._g1981 + "(" + expression + ", " + targetType.TrimEnd('*', ' ') + ")";
    }

    /// <summary>
    /// Classifies the text that starts two characters after position, which skips a two-character
    /// token at position. Exactly one of the two outputs ends up true. For "a-&gt;b" with position
    /// 1 the examined word is "b". For "a-&gt;" the text is too short, so followedByOther is set.
    /// </summary>
    private static void CheckTextAfterToken(string text, int position, out bool followedByName, out bool followedByOther)
    {
        followedByOther = false;
        followedByName = false;

        if (position + 2 >= text.Length)
        {
            followedByOther = true;
            return;
        }

        string word = text.Substring(position + 2).Trim();
        if (word.Length == 0)
        {
            followedByOther = true;
            return;
        }
        char firstChar = word[0];
        // A first character accepted by _g786._g787 starts a word. That word counts as other when
        // _g807._g811 accepts it, and as a name otherwise.
        if (_g786._g787(firstChar))
        {
            string notFunctionName = _g786.Copyright_LorriVik_g795(word);
            if (_g807._g811(notFunctionName))
            {
                followedByOther = true;
            }
            else
                followedByName = true;
        }
        else
            followedByOther = true;
    }
}
