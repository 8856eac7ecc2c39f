/*
 * Replaces the body of each lambda in a converted statement with a numbered token and keeps the
 * body lines in a shared static dictionary under that token. PrepareLambdaStatements finds the
 * bodies: either a brace block on the same line, or a block that starts on the lines after a
 * trailing "=>", which it takes out of the caller's line list. CleanBrackets later finds the
 * tokens, runs each stored body through Beautify and writes the shortened statement, followed by
 * the bodies, into the defines buffer. Reset clears the counter and the dictionary between runs.
 */
using System;
using System.Collections.Generic;
using System.Text;



internal static class Lambda
{

    /// <summary>
    /// Maps each token to the lines it replaced; CleanBrackets removes an entry once it has
    /// expanded it, so entries that are never expanded stay until Reset.
    /// </summary>
    private static Dictionary<string, List<string>> lambdaStatements = new Dictionary<string, List<string>>();
    public const string LAMBDA_TOKEN = "DorbevoLambdaToken";
    /// <summary>
    /// Every user increments this before building a token, so ids start at 1 after Reset and keep
    /// rising until the next Reset.
    /// </summary>
    private static int lambdaTokenId = 0;

    public static void Reset()
    {
        lambdaTokenId = 0;
        lambdaStatements.Clear();
    }

    /// <summary>
    /// The list is stored by reference, so later changes the caller makes to it also appear when
    /// the token is expanded.
    /// </summary>
    public static void CreateLambdaToken(List<string> lambdaStatements, out string token)
    {
        lambdaTokenId++;
        token = LAMBDA_TOKEN + lambdaTokenId;
        if (!Lambda.lambdaStatements.ContainsKey(token))
            Lambda.lambdaStatements.Add(token, lambdaStatements);
    }

    public static void PrepareLambdaStatements(ref string statement, List<string> lines, int index, ConversionData result)
    {
        string token = "=>";

        // Starting at -1 makes the first search begin at offset 0; each later pass resumes one
        // character past the previous match.
        int start = -1;

        while ((start = Common.ProgramText.Find(statement, token, start + 1, false, true)) > -1)
        {
            int pos = start + token.Length;
            // Example: "Foo(x =>" has "=>" at 6, so pos is 8, equal to the trimmed length, and the
            // body must come from the following lines. An arrow followed by a plain expression
            // matches neither branch and is left as it is.
            bool endOfStatement = pos == statement.TrimEnd().Length;
            bool multilineLambda = !endOfStatement && pos < statement.Length && Common.ProgramText.CharAt(statement, pos) == '{';

            if (App.abortConversion)
                return;

            if (multilineLambda)
            {
                // multiline lambda expression statement
                int temp1 = statement.IndexOf('{', pos);
                // With no matching close brace temp2 is -1, the statement is left unchanged and
                // the search moves on to the next arrow.
                int temp2 = Parentheses.GetCloseBrace(statement, temp1, ParenCounter.Curly);

                if (temp2 > -1)
                {
                    lambdaTokenId++;
                    string token1 = LAMBDA_TOKEN + lambdaTokenId;

                    string str = statement.Substring(temp1 + 1, temp2 - temp1 - 1).Trim();
                    // Replaces the braces together with the body text by the token, e.g. "x => {
                    // a; }" becomes "x => DorbevoLambdaToken3".
                    Common.ProgramText.Replace(ref statement, temp1, 1 + temp2 - temp1, token1);

                    Common.TabStrings(ref str);
                    // The body is converted on its own here, so the stored lines are already
                    // output text and are not converted again at this point.
                    str = Conversion.ConvertBlock(str, out _, true, false, "");

                    List<string> bodyLines = new List<string>();
                    bodyLines.AddRange(Common.ProgramText.GetArray(str));

                    List<string> t1 = new List<string>();
                    // The prefix from GetPreceding goes before both braces, and each body line
                    // gets one Options.indent more.
                    string tb1 = Common.ProgramText.GetPreceding(statement);
                    t1.Add(tb1 + "{");

                    foreach (string t2 in bodyLines)
                        t1.Add(tb1 + Options.indent + t2);

                    t1.Add(tb1 + "}");
                    lambdaStatements.Add(token1, t1);
                }
            }
            else if (endOfStatement)
            {
                // its a multiline lambda
                List<string> lambdaStatements = new List<string>();

                // Set from the first body lines: declare means a bare Symbols.declare or an await
                // of a known sub function, complex means Symbols.declare followed by more text,
                // and awaitCall means any other await. Together they choose lambdaOffset.
                bool declare = false;
                bool complex = false;
                bool awaitCall = false;
                string complexLine = "";
                bool beginCurlyFound = false;

                // move forward thru the lines for the statements in the lambda expression
                for (int h = index + 1; h < lines.Count; h++)
                {
                    string lambdaLine = lines[h].TrimEnd();

                    // Skip to counting curly braces only after you have found the first open one.
                    if (!beginCurlyFound && lambdaLine.TrimStart().StartsWith("{"))
                        beginCurlyFound = true;

                    // Lines before the first line that starts with "{" are copied as they are and
                    // skip brace matching.
                    if (!beginCurlyFound)
                    {
                        lambdaStatements.Add(lambdaLine);
                        continue;
                    }

                    // Blank lines, comment lines, lines starting with '#' and "ignore" lines are
                    // stored unprocessed and do not count toward brace matching.
                    if (lambdaLine.Length > 0 && !lambdaLine.TrimStart().StartsWith(App.lineComment) && lambdaLine.TrimStart()[0] != '#' && lambdaLine != "ignore")
                    {
                        Comments.Process(ref lambdaLine, out string tailingComments, false);

                        if (App.abortConversion)
                            return;
                        // The recursive call replaces nested lambdas inside this body line first,
                        // and it may remove lines after h.
                        PrepareLambdaStatements(ref lambdaLine, lines, h, result);
                        // complexLine joins all processed body lines so the braces match across
                        // lines. Example: "{" then "a(); })" gives "{a(); })" with the close brace
                        // at 6; start1 is 1, so relativeTokenLocation is 5, the '}' in lambdaLine.
                        int start1 = complexLine.Length;
                        complexLine += lambdaLine;
                        int closeBrace = Parentheses.GetCloseBrace(complexLine, complexLine.IndexOf('{'), ParenCounter.Curly);

                        if (closeBrace > -1)
                        {
                            lambdaTokenId++;
                            string token1 = LAMBDA_TOKEN + lambdaTokenId;

                            bool lambdaOffset;
                            if (declare)
                                lambdaOffset = false;
                            else
                            if (complex || awaitCall)
                                lambdaOffset = true;
                            else
                                lambdaOffset = false;

                            // This resolves the sub/function type of the opening statement before
                            // the token is appended.
                            LambdaTypes.ResolveSubFunctionType(ref statement, lambdaOffset, result);

                            int relativeTokenLocation = closeBrace - start1;

                            // Text after the closing brace, such as ")", stays on the statement
                            // after the token, so the statement reads on as one line.
                            if (relativeTokenLocation + 1 < lambdaLine.Length)
                                statement += " " + token1 + lambdaLine.Substring(relativeTokenLocation + 1);
                            else
                                statement += " " + token1;

                            // if lambdaLine is not an ending statement then add to this one
                            if (!Unsorted.LogicalEnd(statement) && !statement.EndsWith(";"))
                                for (int h1 = h + 1; h1 < lines.Count;)
                                {
                                    string lambdaLine1 = lines[h1].TrimEnd();
                                    Comments.Process(ref lambdaLine1, out string tailingComments1, false);

                                    if (App.abortConversion)
                                        return;
                                    PrepareLambdaStatements(ref lambdaLine1, lines, h1, result);
                                    statement += lambdaLine1.TrimStart();
                                    lines.RemoveAt(h1);

                                    if (lambdaLine1.EndsWith(";"))
                                    {
                                        if (tailingComments1.Length > 0)
                                            statement += " " + App.tokenCommentStart + tailingComments1;
                                        break;
                                    }
                                }

                            // remove the multiline statement from the list
                            for (int h1 = h; h1 >= index + 1; h1--)
                                lines.RemoveAt(h1);

                            // The stored last line is cut right after its closing brace, and its
                            // trailing comment is added back behind App.tokenCommentStart.
                            if (tailingComments.Length > 0)
                                lambdaStatements.Add(lambdaLine.Substring(0, relativeTokenLocation + 1) + " " + App.tokenCommentStart + tailingComments);
                            else
                                lambdaStatements.Add(lambdaLine.Substring(0, relativeTokenLocation + 1));

                            Lambda.lambdaStatements.Add(token1, lambdaStatements);

                            break;
                        }
                        else if (tailingComments.Length > 0)
                                lambdaStatements.Add(lambdaLine + " " + App.tokenCommentStart + tailingComments);
                            else
                                lambdaStatements.Add(lambdaLine);

                        // Classification stops once declare or complex is set; awaitCall alone
                        // lets later lines still set declare or complex.
                        if (!declare && !complex)
                        {
                            if (lambdaLine.TrimStart().StartsWith(Symbols.declare))
                            {
                                if (lambdaLine.Trim().TrimEnd(';') == Symbols.declare)
                                    declare = true;
                                else
                                    complex = true;
                            }
                            else
                            if (lambdaLine.TrimStart().StartsWith("await "))
                            {
                                int temp1 = Common.Find.FindWord(lambdaLine, "await");
                                int temp2 = temp1 + "await".Length;
                                string value = Comments.GetUpto(lambdaLine, temp2, Arrow.None).Trim();

                                if (Lists.Contains(value, result.subFunctionList))
                                {
                                    declare = true;
                                }
                                else
                                {
                                    awaitCall = true;
                                }
                            }
                        }
                    }
                    else
                        lambdaStatements.Add(lambdaLine);
                }
            }
        }
    }

    /// <summary>
    /// Expands tokens from right to left and returns true when at least one was expanded. A token
    /// that cannot be read or is not registered stops the loop with false.
    /// </summary>
    public static bool CleanBrackets(ref string statement, StringBuilder defines, ConversionData result)
    {
        Stack<List<string>> statements = null;

        int start = statement.Length;
        // Each pass cuts the statement in front of the token it found, so the next LastIndexOf
        // finds the token before it.
        while ((start = statement.LastIndexOf(LAMBDA_TOKEN, statement.Length - 1)) > -1)
        {
            if (App.abortConversion)
                return false;

            string token = Common.JumbleId.Get(statement.Substring(start));

            if (token.Length == 0)
                return false;

            if (!lambdaStatements.ContainsKey(token))
                return false;

            int pos = start + token.Length;

            string tailingText;
            if (pos < statement.Length)
                tailingText = statement.Substring(pos);
            else
                tailingText = "";

            // The text after the token is appended to the last body line after Beautify, so a
            // closing ")" follows the body's "}".
            statement = statement.Substring(0, start).TrimEnd();

            List<string> lines = lambdaStatements[token];

            // When a parenthesised list comes just before the token, a LambdaBlock is pushed: a
            // FunctionLambdaBlock if that list follows "Function", otherwise a SubLambdaBlock.
            if (statement.EndsWith(")"))
            {
                int temp1 = Parentheses.GetOpenParen(statement, statement.Length - 1, ParenCounter.Round);
                if (temp1 > -1)
                {
                    if (statement.Substring(0, temp1).TrimEnd().EndsWith("Function"))
                    {
                        result.inLambdaFunction.Push(new LambdaBlock(InLambda.FunctionLambdaBlock, HeaderMode.HeaderState, Common.ProgramText.GetPreceding(statement)));
                    }
                    else
                    {
                        result.inLambdaFunction.Push(new LambdaBlock(InLambda.SubLambdaBlock, HeaderMode.HeaderState, Common.ProgramText.GetPreceding(statement)));
                    }
                }
            }

            // inLambda is set only when it was false and is cleared afterwards, so an outer
            // caller's true value is kept.
            bool setInLambda = false;
            if (!result.inLambda)
            {
                result.inLambda = true;
                setInLambda = true;
            }

            Beautify(lines, result);

            if (tailingText.Length > 0)
                lines[lines.Count - 1] += tailingText;

            if (setInLambda)
                result.inLambda = false;

            if (statements == null)
                statements = new Stack<List<string>>();

            // Tokens are found right to left and pushed, so popping emits them left to right.
            // Example: with tokens 1 and 2 in that order, 2 is pushed first and 1 last, so 1's
            // body comes out first.
            statements.Push(lines);
            lambdaStatements.Remove(token);
        }

        if (statements != null)
        {
            // What remains of the statement is written ahead of the bodies, and each line gets
            // ProgramText.indent.
            if (statement.Length > 0)
                defines.Append(Common.ProgramText.indent + statement);

            while (statements.Count > 0)
            {
                List<string> lines = statements.Pop();
                for (int h = 0; h < lines.Count; h++)
                    defines.Append(Common.ProgramText.indent + lines[h]);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Joins the lines with ProgramText.indent, converts the text once through StatementExecute
    /// after resetting ConversionState, and writes the resulting lines back into the caller's list.
    /// </summary>
    public static void Beautify(List<string> lines, ConversionData result)
    {
        string statement = "";

        for (int h = 0; h < lines.Count; h++)
        {
            string line1 = lines[h];

            if (h > 0)
                statement += Common.ProgramText.indent;

            statement += line1;
        }

        ConversionState.Reset();

        string text = StatementExecute.Instance(statement, true, true, result, result.inLambda, "").TrimEnd();

        statement = text.TrimStart('\n', '\r');

        lines.Clear();
        lines.AddRange(Common.ProgramText.GetArray(statement));
    }
}
