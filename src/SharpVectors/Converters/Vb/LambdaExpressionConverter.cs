/*
 * Lifts block lambdas out of a C# statement so the rest of the statement can be converted on its
 * own, then converts each lifted body and writes it back as Visual Basic lines.
 * ReplaceVarInferredLambdas swaps each block body for a numbered placeholder key and stores the
 * body's lines in a static dictionary under that key. PutVarInferredLambdasBack later finds the
 * keys, converts each stored block through StatementConverter.ConvertLambdaBlock and appends the
 * results to a continuation buffer. The dictionary and token counter are shared by all calls;
 * Clear empties both, after which any key still left in text can no longer be resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SharpVectors.Converters.Vb
{
    internal static class LambdaExpressionConverter
    {
        #region Private Fields

        /// <summary>
        /// Maps each placeholder key to the lines of the body it stands for; entries are added when
        /// a body is lifted and removed as soon as PutVarInferredLambdasBack restores them.
        /// </summary>
        private static readonly Dictionary<String, List<String>> lambdaDictionary = new Dictionary<String, List<String>>();

        /// <summary>
        /// Prefix of every placeholder key; a key is this prefix followed by the current token
        /// number, so the third lifted body gets the prefix plus "3".
        /// </summary>
        private const String placeholder = "ZephyrLambdaToken";

        /// <summary>
        /// Last number handed out; it is incremented before each new key, so after Clear the first
        /// key ends in 1. Keys stay unique only while the dictionary is cleared together with this
        /// counter, since Dictionary.Add throws on a repeated key.
        /// </summary>
        private static int lambdaToken = 0;

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Resets the shared state between conversions; stored bodies that were not yet put back
        /// are discarded.
        /// </summary>
        public static void Clear()
        {
            lambdaToken = 0;
            lambdaDictionary.Clear();
        }

        /// <summary>
        /// Scans header for each =&gt; and lifts block bodies. A { ... } following on the same line
        /// is replaced in place, while a =&gt; that ends the line takes its body from the following
        /// entries of statements, which are consumed and removed. Expression lambdas (anything else
        /// after =&gt;) are left untouched. Body lines are passed back through this method, so
        /// inner lambdas get their own keys first.
        /// </summary>
        public static void ReplaceVarInferredLambdas(ref String header,
            List<String> statements, int statementIndex, ref int sourceSpaces, StatementConverter.ConversionState indentationState, StringBuilder continuation)
        {
            String lambdaOperator = "=>";

            int lambdaOperatorIndex = -1;
            // The search restarts one past the last operator on the possibly rewritten header, so
            // a body already replaced by a key is not seen again.
            while ((lambdaOperatorIndex = ConversionHelper.IndexOf(header, lambdaOperator, lambdaOperatorIndex + 1, false, true)) > -1)
            {
                int indexAfter = lambdaOperatorIndex + lambdaOperator.Length;

                // A trailing => means the body starts on a later statement: for "var f = x => "
                // indexAfter equals the length of the trimmed text.
                bool isMultiLineSubOrFunction = indexAfter == header.TrimEnd().Length;
                bool isSingleLineBlockLambda = !isMultiLineSubOrFunction && indexAfter < header.Length && header.Substring(indexAfter).TrimStart().StartsWith("{", StringComparison.Ordinal);

                if (App.Cancelling)
                    return;

                if (isSingleLineBlockLambda)
                {
                    #region Convert Single-Line Block Lambda

                    int beginningBraceIndex = header.IndexOf('{', indexAfter);

                    int closingBraceIndex = CurlyBracketHelper.GetClosingBracketFor(header, beginningBraceIndex);

                    // If the braces do not close on this line, the header is left as is and the
                    // search moves on to the next =>.
                    if (closingBraceIndex > -1)
                    {
                        lambdaToken++;
                        String lambdaKey = placeholder + lambdaToken.ToString();

                        // The body is taken without its braces; the splice then replaces
                        // everything from { to } inclusive with the key, so "f(x => { a; })"
                        // becomes "f(x => " + key + ")".
                        String lambdaBody = header.Substring(beginningBraceIndex + 1, closingBraceIndex - beginningBraceIndex - 1).Trim();

                        header = StringExtensions.Splice(header, beginningBraceIndex, 1 + closingBraceIndex - beginningBraceIndex, lambdaKey);

                        SpacingHelper.TrimStart(ref lambdaBody);
                        lambdaBody = CommentHelper.RemoveComments(lambdaBody, out _, true, false, "", true);

                        List<String> lambdaBodyStatements = new List<String>(
                            ConversionHelper.GetLines(lambdaBody)
                        );

                        List<String> lambdaBodyLines = new List<String>();

                        // The body is rewrapped as its own block: {, each statement one indent
                        // step deeper than the header's running indent, then }.
                        String indent = ConversionHelper.GetRunningIndent(header);
                        lambdaBodyLines.Add(indent + "{");

                        foreach (String statement in lambdaBodyStatements)
                        {
                            lambdaBodyLines.Add(indent + IndentationEngine.IndentString + statement);
                        }

                        lambdaBodyLines.Add(indent + "}");

                        lambdaDictionary.Add(lambdaKey, lambdaBodyLines);
                    }

                    #endregion // Convert Single-Line Block Lambda
                }
                else if (isMultiLineSubOrFunction)
                {
                    #region Handle Multiline Sub/Function

                    // lines collects every following statement up to and including the one that
                    // closes the body; lines before the first { line are kept verbatim, as are
                    // comment, directive and "ignore" lines inside the body.
                    List<String> lines = new List<String>();
                    bool isSub = false;
                    bool isFunction = false;
                    bool isAwaitedFunction = false;
                    // newHeader accumulates the significant body text so the brace match can span
                    // several statements; the three flags are set once, from the first line that
                    // classifies the body.
                    String newHeader = "";
                    bool isInLambda = false;
                    for (int i = statementIndex + 1; i < statements.Count; i++)
                    {
                        String statement = statements[i].TrimEnd();

                        if (!isInLambda && ConversionHelper.StartsWith(statement, 0, '{', true))
                        {
                            isInLambda = true;
                        }

                        if (isInLambda)
                        {
                            if (statement.Length > 0 &&
                                !ConversionHelper.StartsWith(statement, 0, StatementComment.Initiator, true, true, true) &&
                                statement.TrimStart()[0] != '#' &&
                                statement != "ignore") // ignore comment lines and preprocessor directives.
                            {
                                String comment;
                                // The end-of-line comment is taken out here and added back after
                                // the stored line with StatementComment.Start.
                                StatementComment.CommentOutEndOfLineComment(ref statement, out comment);

                                if (App.Cancelling)
                                    return;

                                // Remove all occurrences of this line's C# line end.
                                StringHelper.Replace(ref statement, indentationState.CsLineEnd);
                                StringHelper.Replace(ref statement, indentationState.CsLineEndRemainder);

                                // Replace nested lambdas.
                                ReplaceVarInferredLambdas(ref statement, statements, i, ref sourceSpaces, indentationState, continuation);

                                // The length before appending maps the closing brace back into
                                // this statement: if newHeader held 10 characters and the match is
                                // at 14, endOfMethodSignatureIndex is 4.
                                int statementLengthBefore = newHeader.Length;

                                newHeader += statement;

                                // Matching from the first { in the accumulated text finds the line
                                // where the whole body closes; until then each statement is only
                                // stored.
                                int indexOfOpeningBrace = newHeader.IndexOf('{');
                                int closingBraceIndex = CurlyBracketHelper.GetClosingBracketFor(newHeader, indexOfOpeningBrace);
                                if (closingBraceIndex > -1)
                                {
                                    lambdaToken++;
                                    String lambdaKey = placeholder + lambdaToken.ToString();

                                    // True when isFunction is unset and the body was classed as
                                    // Sub or as an await of a non-Task expression.
                                    bool isSubOrAwaitedFunction = !isFunction && (isSub || isAwaitedFunction);

                                    LambdaHeaderConverter.InsertLambdaKeyword(ref header, isSubOrAwaitedFunction, indentationState);

                                    int endOfMethodSignatureIndex = closingBraceIndex - statementLengthBefore;
                                    // Text after the closing brace on this line, such as ");",
                                    // stays on the header after the key.
                                    if (endOfMethodSignatureIndex + 1 < statement.Length)
                                    {
                                        header += " " + lambdaKey + statement.Substring(endOfMethodSignatureIndex + 1);
                                    }
                                    else
                                    {
                                        header += " " + lambdaKey;
                                    }

                                    // While the header lacks a terminator, following statements
                                    // are appended and removed one by one until one ends with ;.
                                    // If none does, every remaining statement is consumed.
                                    if (!StatementTerminator.IsTerminated(header) && !StringExtensions.EndsWithChar(header, ';'))
                                    {
                                        int nextIndex = i + 1;
                                        while (nextIndex < statements.Count)
                                        {
                                            String statementJ = statements[nextIndex].TrimEnd();

                                            if (statementJ.Length > 0 &&
                                                !ConversionHelper.StartsWith(statementJ, 0, StatementComment.Initiator, true, true, true) &&
                                                statementJ.TrimStart()[0] != '#' &&
                                                statementJ != "ignore")
                                            {
                                                StatementComment.CommentOutEndOfLineComment(ref statementJ, out _);

                                                if (App.Cancelling)
                                                    return;

                                                // Replace nested lambdas.
                                                ReplaceVarInferredLambdas(ref statementJ, statements, nextIndex, ref sourceSpaces, indentationState, continuation);
                                            }

                                            // Comment and directive lines are appended as well,
                                            // only without lambda replacement.
                                            header += statementJ.TrimStart();

                                            // Removing at nextIndex shifts the next statement into
                                            // the same slot, so nextIndex never needs to advance.
                                            statements.RemoveAt(nextIndex);

                                            if (StringExtensions.EndsWithChar(statementJ, ';'))
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    // Body statements are removed from the highest index down so
                                    // lower indices stay valid; the header statement at
                                    // statementIndex is kept.
                                    for (int k = i; k >= statementIndex + 1; k--)
                                    {
                                        statements.RemoveAt(k);
                                    }

                                    if (comment.Length > 0)
                                    {
                                        // Only the text up to and including the closing brace goes
                                        // into the block; the rest was moved to the header above.
                                        lines.Add(statement.Substring(0, endOfMethodSignatureIndex + 1) + " " + StatementComment.Start + comment);
                                    }
                                    else
                                    {
                                        lines.Add(statement.Substring(0, endOfMethodSignatureIndex + 1));
                                    }

                                    lambdaDictionary.Add(lambdaKey, lines);

                                    // Only the first complete body is taken here; any later => on
                                    // the header is picked up by the outer search.
                                    break;
                                }
                                else
                                {
                                    if (comment.Length > 0)
                                    {
                                        lines.Add(statement + " " + StatementComment.Start + comment);
                                    }
                                    else
                                    {
                                        lines.Add(statement);
                                    }
                                }

                                // Classification happens once: a line that is just Function
                                // (ignoring a trailing ;) sets isFunction, any other line starting
                                // with Function sets isSub, and a leading await sets isFunction
                                // when the awaited expression starts with a known Task type name,
                                // isAwaitedFunction otherwise.
                                if (!isSub && !isFunction)
                                {
                                    if (ConversionHelper.StartsWith(statement, 0, Keywords.Function, true, false, true))
                                    {
                                        if (statement.Trim().TrimEnd(';') == Keywords.Function)
                                            isFunction = true;
                                        else
                                            isSub = true;
                                    }
                                    else if (ConversionHelper.StartsWith(statement, 0, "await ", true, false, false))
                                    {
                                        int awaitedExpressionIndex = StringExtensions.IndexOfToken(statement, "await") + "await".Length;

                                        String awaitedExpression = ExpressionReader.GetExpression(statement, awaitedExpressionIndex, ExpressionOptions.None).Trim();

                                        if (TypeNameMatcher.StartsWithAny(awaitedExpression, KnownTypes.TaskTypes.ToNameArray()))
                                        {
                                            isFunction = true;
                                        }
                                        else
                                        {
                                            isAwaitedFunction = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                lines.Add(statement);
                            }
                        }
                        else
                        {
                            lines.Add(statement);
                        }
                    }

                    #endregion // Handle Sub/Function
                }
            }
        }

        /// <summary>
        /// Replaces every placeholder in statement with its converted block, working from the last
        /// key to the first. The text before the first key and each block's lines go into
        /// continuation, each after a CRLF, and statement is left as that prefix. Returns true when
        /// at least one block was written; returns false with continuation untouched when there was
        /// no key, or when a key is unreadable or not in the dictionary.
        /// </summary>
        public static bool PutVarInferredLambdasBack(ref String statement, StringBuilder continuation, StatementConverter.ConversionState restoringModel)
        {
            Stack<List<String>> replacementBlocks = null;

            int lambdaKeyIndex;

            // Keys are taken right to left: for "a K1 b K2 c" the first pass cuts K2 with
            // remainder " c" and leaves "a K1 b", and the second cuts K1 with remainder " b" and
            // leaves "a". Each remainder is appended to the last line of its own block.
            while ((lambdaKeyIndex = StringExtensions.LastIndexOf(statement, placeholder, statement.Length - 1)) > -1)
            {
                if (App.Cancelling)
                    return false;

                String lambdaKey = IdentifierHelper.GetPlaceholderIdentifier(statement, lambdaKeyIndex);

                if (lambdaKey.Length == 0)
                    return false;

                if (!lambdaDictionary.ContainsKey(lambdaKey))
                    return false;

                String remainder;

                int lambdaKeyEndIndex = lambdaKeyIndex + lambdaKey.Length;

                if (lambdaKeyEndIndex < statement.Length)
                {
                    remainder = statement.Substring(lambdaKeyEndIndex);
                }
                else
                {
                    remainder = "";
                }

                statement = statement.Substring(0, lambdaKeyIndex).TrimEnd();

                List<String> replacementBlock = lambdaDictionary[lambdaKey];

                // Set when the text before the key ends in a parenthesised list preceded by
                // Function, as in "Function(x)".
                bool isFunctionFollows = false;
                if (StringExtensions.EndsWithChar(statement, ')'))
                {
                    int charIndex = CurlyBracketHelper.GetOpeningBracketFor(statement, statement.Length - 1);
                    if (charIndex > -1 && ConversionHelper.EndsWith(statement, charIndex - 1, "Function", true, true, true))
                    {
                        isFunctionFollows = true;
                    }
                }

                bool isFirstLambdaPlaceholder;
                // IsMultiline is forced on while the block converts; only the call that switched
                // it on switches it off again, so a state that was already multiline keeps it.
                if (restoringModel.IsMultiline)
                {
                    isFirstLambdaPlaceholder = false;
                }
                else
                {
                    restoringModel.IsMultiline = true;
                    isFirstLambdaPlaceholder = true;
                }

                InsertSubToFindTheVisualBasicVersion(
                    replacementBlock, restoringModel, isFunctionFollows, ConversionHelper.GetRunningIndent(statement));

                if (remainder.Length > 0)
                {
                    replacementBlock[replacementBlock.Count - 1] += remainder; // Appended on the last line.
                }

                if (isFirstLambdaPlaceholder)
                {
                    // We were the first lambda placeholder of a multiline sub/function.
                    restoringModel.IsMultiline = false;
                }

                if (replacementBlocks == null)
                {
                    replacementBlocks = new Stack<List<String>>();
                }

                // The stack reverses the right-to-left discovery, so blocks come out in source
                // order: in the example above K1's block is written before K2's.
                replacementBlocks.Push(replacementBlock);
                lambdaDictionary.Remove(lambdaKey);
            }

            if (replacementBlocks != null)
            {
                // An empty prefix is skipped; otherwise it goes first, so the output reads a, then
                // K1's block ending in " b", then K2's block ending in " c".
                if (statement.Length > 0)
                {
                    continuation.Append("\r\n" + statement);
                }

                while(replacementBlocks.Count > 0)
                {
                    List<String> block = replacementBlocks.Pop();
                    for (int i = 0; i < block.Count; i++)
                    {
                        continuation.Append("\r\n" + block[i]);
                    }
                }

                return true;
            }

            return false;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Joins the block's lines with CRLF, converts them as one lambda block using the running
        /// indent of the text before the key, and replaces the list's contents in place with the
        /// result's lines, so the caller's reference to the same list sees the converted lines.
        /// Leading line breaks and trailing white space are trimmed from the result first.
        /// </summary>
        private static void InsertSubToFindTheVisualBasicVersion(List<String> replacementBlock,
            StatementConverter.ConversionState restoringState, bool isFunctionFollows, String runningIndent)
        {
            // ReSharper disable once RedundantStringBuilderCapacity
            StringBuilder sb = new StringBuilder(2048);

            for (int j = 0; j < replacementBlock.Count; j++)
            {
                String statement = replacementBlock[j];

                if (j > 0)
                    sb.Append("\r\n");
                sb.Append(statement);
            }

            ConversionProgress.Update();

            String function = StatementConverter.ConvertLambdaBlock(sb.ToString(), restoringState, isFunctionFollows, runningIndent)
                .TrimEnd().TrimStart('\n', '\r');

            replacementBlock.Clear();
            replacementBlock.AddRange(
                ConversionHelper.GetLines(function)
            );
        }

        #endregion Private Methods
    }
}
