/*
 * Rewrites C# query syntax on one line of text into VB query syntax, then splits a VB query across
 * several lines, one clause per line. ConvertQueryExpression first calls ConvertSelectInto. It
 * then walks each from clause that is followed by an identifier, using FindSelectAtSameLevel and
 * VBBlockTracker nesting checks so that a nested query is handled on its own pass. For each clause
 * it rewrites typed range variables, merges consecutive from clauses, names group keys and marks
 * group joins, and at the end it capitalizes the query keywords. SplitQueryClauses looks for a
 * capitalized From or Aggregate, inserts breaks before each clause word, and moves the extra
 * pieces into the caller's list. Both methods edit the line through ref and return early when
 * App.CancelRequested is set.
 */
using System;
using System.Collections.Generic;

namespace Dorbevo.Developer.CSharp.Utilities
{
    internal static class VBDoWhileBracketReplacer
    {
        /// <summary>
        /// These are the clause-starting words that SplitQueryClauses breaks before. Each word is
        /// searched over the whole line in turn, starting from the query keyword. "Order By" is
        /// matched as a two-word phrase.
        /// </summary>
        private static readonly string[] CommandWords = {"Where", "From", "Select", "Group", "Join", "Order By", "Let", "Skip", "Take" };

        /// <summary>
        /// Edits the line in place. Each pass of the outer loop handles one from clause, and the
        /// later from clauses are found by moving searchStart forward. The line is only changed
        /// where a clause is at the same nesting level as the from it belongs to.
        /// </summary>
        public static void ConvertQueryExpression(ref string line)
        {
            // Query continuations are rewritten before any from is examined, so select x into y
            // already reads select y = x here.
            ConvertSelectInto(ref line);

            // This becomes true at the first from that is followed by an identifier. Only then are
            // the keywords capitalized at the end, so a line with no query keeps its casing.
            bool queryFound = false;
            // The counter is shared by every from clause on the line, so the generated key names
            // stay distinct: GroupKey, then GroupKey2, GroupKey3.
            int groupKeyCount = 0;
            // When the line itself begins with from, the search starts just past that keyword; the
            // loop adds one more, so the leading from is skipped, while a line without a leading
            // from starts at -1 + 1 = 0.
            int searchStart;
            if (StringHelper.StartsWithWord(line.TrimStart(), CSharpQueryKeywords.FromKeyword, false, true))
                searchStart = StringHelper.IndexOfWord(line, CSharpQueryKeywords.FromKeyword, 0, false, true) + 1;
            else
                searchStart = -1;

            int fromLocation = -1;
            while ((fromLocation = StringHelper.IndexOfWord(line, CSharpQueryKeywords.FromKeyword, searchStart + 1, false, true)) > -1)
            {
                // On cancel the line keeps whatever edits were made up to this point.
                if (App.CancelRequested) { return; }

                var afterFrom = fromLocation + CSharpQueryKeywords.FromKeyword.Length;
                // A from at the very end of the line has nothing after it to parse, so the method
                // stops.
                if (line.Length == afterFrom)
                    return;

                // A from followed by " As " is a declaration using that word, not a query, so the
                // search start moves on by one character and this occurrence is tried again until
                // the start passes it.
                if (TextSearch.StartsWithText(line.Substring(afterFrom), " As "))
                {
                    searchStart++;
                    continue;
                }

                var nextCharacter = StringHelper.NextNonBlankChar(line, afterFrom);
                // The next non-blank character must begin an identifier, as in from x. A from
                // followed by something like '(' or '=' is not treated as a clause.
                if (!IdentifierHelper.IsIdentifierCharacter(nextCharacter))
                {
                    searchStart++;
                    continue;
                }

                queryFound = true;
                // The next outer pass resumes after the matching select, or after this from when
                // there is none. Any nested from clauses in the select's expression are then
                // handled by later passes.
                var selectLocation = FindSelectAtSameLevel(line, fromLocation);
                if (selectLocation > -1)
                    searchStart = selectLocation;
                else
                    searchStart = fromLocation;

                var nextFrom = fromLocation + 1;
                // When selectLocation is -1, the condition nextFrom < -1 fails, so a query with no
                // select at its level has no extra from clauses merged.
                while ((nextFrom = StringHelper.IndexOfWord(line, CSharpQueryKeywords.FromKeyword, nextFrom + 1, false, true)) > -1 && nextFrom < selectLocation)
                {
                    if (App.CancelRequested) { return; }

                    // A from inside brackets or a subquery is at a different level and is left for
                    // its own outer pass.
                    if (VBBlockTracker.AreAtSameLevel(line, fromLocation, nextFrom))
                    {
                        var rangeStart = nextFrom + CSharpQueryKeywords.FromKeyword.Length;
                        var inLocation = StringHelper.IndexOfWord(line, CSharpQueryKeywords.InKeyword, rangeStart, false, true);
                        if (inLocation > -1)
                        {
                            var rangeVariable = line.Substring(rangeStart, inLocation - rangeStart).Trim();
                            // A range variable with exactly one inner space is read as Type Name.
                            // For example, "int x" becomes " x As int ".
                            if (StringHelper.CountOccurrences(rangeVariable, " ", false, false, true) == 1)
                            {
                                var spaceLocation = StringHelper.IndexOfChar(rangeVariable, ' ', 0);
                                var typeName = rangeVariable.Substring(0, spaceLocation);
                                var variableName = rangeVariable.Substring(spaceLocation + 1);
                                // The replaced range lies after nextFrom, so nextFrom still points
                                // at the from keyword after this edit.
                                StringHelper.ReplaceRange(ref line, rangeStart, inLocation - rangeStart, " " + variableName + " " + CSharpQueryKeywords.AsKeyword + " " + typeName + " ");
                            }
                        }

                        // These searches start from the outer from. If a join, where or let comes
                        // before nextFrom, the second from starts a later clause and is kept as a
                        // separate From.
                        var joinLocation = StringHelper.IndexOfWord(line, CSharpQueryKeywords.JoinKeyword, fromLocation, false, true);
                        var whereLocation = StringHelper.IndexOfWord(line, CSharpQueryKeywords.WhereKeyword, fromLocation, false, true);
                        var letLocation = StringHelper.IndexOfWord(line, CSharpQueryKeywords.LetKeyword, fromLocation, false, true);
                        if ((joinLocation == -1 || joinLocation > nextFrom)
                         && (whereLocation == -1 || whereLocation > nextFrom)
                         && (letLocation == -1 || letLocation > nextFrom))
                        {
                            var previousCharacter = StringHelper.PreviousNonBlankChar(line, nextFrom - 1);
                            // A '(' just before the from marks the start of a subquery, which
                            // keeps its own from.
                            if (previousCharacter != '(')
                            {
                                // Merges the clauses the VB way. "from a in xs from b in ys"
                                // becomes "from a in xs, b in ys" once the space before the comma
                                // is removed.
                                StringHelper.ReplaceRange(ref line, nextFrom, CSharpQueryKeywords.FromKeyword.Length, ",");
                                if (line[nextFrom - 1] == ' ')
                                    line = line.Remove(nextFrom - 1, 1);
                                selectLocation = FindSelectAtSameLevel(line, fromLocation); // Recalculate after changes to the string
                            }
                        }
                    }
                }

                // The into clauses handled here lie between this from and its select. These are
                // group or join continuations, because select into was already rewritten.
                if (selectLocation > -1)
                {
                    var lastJoinLocation = -1;
                    var intoLocation = fromLocation;
                    while ((intoLocation = StringHelper.IndexOfWord(line, CSharpQueryKeywords.IntoKeyword, intoLocation + 1, false, true)) > -1 && intoLocation < selectLocation)
                    {
                        if (App.CancelRequested) { return; }

                        if (!VBBlockTracker.AreAtSameLevel(line, fromLocation, intoLocation))
                            continue;

                        // The identifier after into becomes an assignment from Group, so into g
                        // becomes into g = Group. A group named Group collapses back to just
                        // Group.
                        var groupName = IdentifierHelper.GetFirstIdentifier(line.Substring(intoLocation + CSharpQueryKeywords.IntoKeyword.Length));
                        StringHelper.ReplaceWord(ref line, groupName, groupName + " = Group", false, false, true);
                        StringHelper.ReplaceWord(ref line, "Group = Group", "Group", false, false, true);

                        var keyName = "";
                        var keyReplacement = "";
                        // This finds the nearest by before the into. It only counts when it lies
                        // after this from, so a by from an earlier query on the same line is
                        // ignored.
                        var byLocation = StringHelper.LastIndexOfWord(line, CSharpQueryKeywords.ByKeyword, intoLocation, false, true);
                        if (byLocation > fromLocation)
                        {
                            var keyStart = byLocation + CSharpQueryKeywords.ByKeyword.Length;
                            var keyExpression = line.Substring(keyStart, intoLocation - keyStart).Trim();
                            // A key expression that is not a plain identifier gets a generated
                            // name. For example, by x % 2 into g becomes by GroupKey == x % 2 into
                            // g. intoLocation is moved by the inserted length so it still points
                            // at into.
                            if (!IdentifierHelper.IsIdentifier(keyExpression))
                            {
                                groupKeyCount++;
                                if (groupKeyCount == 1)
                                    keyName = "GroupKey";
                                else
                                    keyName = "GroupKey" + groupKeyCount.ToString();
                                keyReplacement = keyName;
                                var toInsert = keyName + " == ";
                                line = line.Insert(keyStart + 1, toInsert);
                                intoLocation += toInsert.Length;
                                selectLocation = FindSelectAtSameLevel(line, fromLocation); // Recalculate after changes to the string
                            }
                        }

                        if (keyName.Length == 0)
                        {
                            // For a plain key, or when no by belongs to this query, the key name
                            // is the last identifier before into, for example c in by c into g.
                            keyName = IdentifierHelper.GetLastIdentifier(line.Substring(0, intoLocation));
                            keyReplacement = IdentifierHelper.GetSimpleName(keyName);
                        }

                        var groupKeyReference = groupName + ".Key";
                        // References such as g.Key become the key's name. A let that would now
                        // read let c = c is then removed, because it is redundant.
                        StringHelper.ReplaceWord(ref line, groupKeyReference, keyReplacement, true, false, true);
                        StringHelper.ReplaceWord(ref line, "let " + keyReplacement + " = " + keyReplacement + " ", "", true, false, true);

                        // An into that follows a join with no group between them is a group join,
                        // so Group is inserted before the join. lastJoinLocation stops the same
                        // join from being marked twice when several into clauses follow it.
                        var joinLocation = StringHelper.LastIndexOfWord(line, CSharpQueryKeywords.JoinKeyword, intoLocation, false, true);
                        if (joinLocation > -1 && joinLocation > lastJoinLocation)
                        {
                            var groupLocation = StringHelper.IndexOfWord(line, CSharpQueryKeywords.GroupKeyword, joinLocation, false, true);
                            if (groupLocation == -1 || groupLocation > intoLocation)
                            {
                                lastJoinLocation = joinLocation;
                                line = line.Insert(joinLocation, CSharpQueryKeywords.GroupKeyword + " ");
                                intoLocation += CSharpQueryKeywords.GroupKeyword.Length + 1;
                            }
                        }

                        selectLocation = FindSelectAtSameLevel(line, fromLocation); // Recalculate after changes to the string
                    }
                }

                // This is the first in at the same level as this from. It ends the from's range
                // variable and is also the starting point for finding a trailing group.
                var firstInLocation = -1;
                var searchIn = fromLocation;
                while ((searchIn = StringHelper.IndexOfWord(line, CSharpQueryKeywords.InKeyword, searchIn + 1, false, true)) > -1)
                {
                    if (App.CancelRequested) { return; }

                    if (VBBlockTracker.AreAtSameLevel(line, fromLocation, searchIn))
                    {
                        firstInLocation = searchIn;
                        break;
                    }
                }

                if (firstInLocation > -1)
                {
                    // With no select at this level, a query that ends in group ... by key gets "
                    // Into Group" appended. This only happens when the key is the last text on the
                    // line, ignoring trailing ';' and spaces, which are trimmed off. For example,
                    // group x by k; becomes group x by k Into Group.
                    if (selectLocation == -1)
                    {
                        var groupLocation = -1;
                        var searchGroup = firstInLocation;
                        while ((searchGroup = StringHelper.IndexOfWord(line, CSharpQueryKeywords.GroupKeyword, searchGroup + 1, false, true)) > -1)
                        {
                            if (App.CancelRequested) { return; }

                            if (VBBlockTracker.AreAtSameLevel(line, fromLocation, searchGroup))
                            {
                                groupLocation = searchGroup;
                                break;
                            }
                        }

                        if (groupLocation > -1)
                        {
                            var byLocation = StringHelper.IndexOfWord(line, CSharpQueryKeywords.ByKeyword, groupLocation, false, true);
                            if (byLocation > -1)
                            {
                                var keyStart = byLocation + CSharpQueryKeywords.ByKeyword.Length;
                                var keyName = IdentifierHelper.GetFirstIdentifier(line.Substring(keyStart));
                                if (keyName.Length > 0)
                                {
                                    var keyLocation = TextSearch.IndexOfText(line, keyName, keyStart);
                                    if (line.Substring(keyLocation).TrimEnd(';', ' ') == keyName)
                                        line = line.TrimEnd(';', ' ') + " Into Group";
                                }
                            }
                        }
                    }

                    // fromLocation is still valid here because every edit so far lies after the
                    // keyword itself. The first range variable gets the same Type Name to Name As
                    // Type rewrite as the merged clauses.
                    afterFrom = fromLocation + CSharpQueryKeywords.FromKeyword.Length;
                    var rangeVariable = line.Substring(afterFrom, firstInLocation - afterFrom).Trim();
                    if (StringHelper.CountOccurrences(rangeVariable, " ", false, false, true) == 1)
                    {
                        var spaceLocation = StringHelper.IndexOfChar(rangeVariable, ' ', 0);
                        var typeName = rangeVariable.Substring(0, spaceLocation);
                        var variableName = rangeVariable.Substring(spaceLocation + 1);
                        StringHelper.ReplaceRange(ref line, afterFrom, firstInLocation - afterFrom, " " + variableName + " " + CSharpQueryKeywords.AsKeyword + " " + typeName + " ");
                    }
                }
            }

            if (queryFound)
            {
                // Each query keyword is replaced by its capitalized VB spelling across the whole
                // line. orderby is mapped to the separate VB form instead.
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.AscendingKeyword, StringHelper.Capitalize(CSharpQueryKeywords.AscendingKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.ByKeyword, StringHelper.Capitalize(CSharpQueryKeywords.ByKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.DescendingKeyword, StringHelper.Capitalize(CSharpQueryKeywords.DescendingKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.EqualsKeyword, StringHelper.Capitalize(CSharpQueryKeywords.EqualsKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.FromKeyword, StringHelper.Capitalize(CSharpQueryKeywords.FromKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.GroupKeyword, StringHelper.Capitalize(CSharpQueryKeywords.GroupKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.InKeyword, StringHelper.Capitalize(CSharpQueryKeywords.InKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.IntoKeyword, StringHelper.Capitalize(CSharpQueryKeywords.IntoKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.JoinKeyword, StringHelper.Capitalize(CSharpQueryKeywords.JoinKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.LetKeyword, StringHelper.Capitalize(CSharpQueryKeywords.LetKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.OnKeyword, StringHelper.Capitalize(CSharpQueryKeywords.OnKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.OrderByKeyword, CSharpQueryKeywords.VBOrderByKeyword, true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.SelectKeyword, StringHelper.Capitalize(CSharpQueryKeywords.SelectKeyword), true, false, true);
                StringHelper.ReplaceWord(ref line, CSharpQueryKeywords.WhereKeyword, StringHelper.Capitalize(CSharpQueryKeywords.WhereKeyword), true, false, true);
            }
        }

        /// <summary>
        /// Scans each select after the from and returns the first one at the same nesting level. It
        /// returns -1 when there is none, or on cancel, and callers treat both cases as having no
        /// select.
        /// </summary>
        private static int FindSelectAtSameLevel(string line, int fromLocation)
        {
            var selectLocation = fromLocation;
            while ((selectLocation = StringHelper.IndexOfWord(line, CSharpQueryKeywords.SelectKeyword, selectLocation + 1, false, true)) > -1)
            {
                if (App.CancelRequested) { return -1; }

                if (VBBlockTracker.AreAtSameLevel(line, fromLocation, selectLocation))
                    return selectLocation;
            }
            return -1;
        }

        /// <summary>
        /// Works on a line that already uses VB keywords. When the query does not start the line,
        /// the line is broken before the query and before each clause word. Every piece after the
        /// first is inserted into lines just after lineIndex. The line keeps only the first piece.
        /// </summary>
        public static void SplitQueryClauses(ref string line, List<string> lines, int lineIndex)
        {
            bool implicitLineContinuation = VBSettings.ImplicitLineContinuation;
            bool indentClauses = LINQSettings.IndentClauses;
            var queryKeyword = "";
            // From is tried first. Aggregate is only used when no From word is present.
            var queryLocation = StringHelper.IndexOfWord(line, StringHelper.Capitalize(CSharpQueryKeywords.FromKeyword), 0, false, true);
            if (queryLocation > -1)
                queryKeyword = StringHelper.Capitalize(CSharpQueryKeywords.FromKeyword);
            else
            {
                queryLocation = StringHelper.IndexOfWord(line, "Aggregate", 0, false, true);
                if (queryLocation > -1)
                    queryKeyword = "Aggregate";
            }

            // A line that already starts with the query keyword is left alone.
            if (queryLocation > -1 && !StringHelper.StartsWithWord(line.TrimStart(), queryKeyword, false, true))
            {
                // The unchanged line is kept so it can be restored if no clause is found or an
                // exception occurs.
                var converted = line;
                try
                {
                    var indent = StringHelper.GetIndentation(line);
                    var queryLevel = VBBlockTracker.GetNestingLevel(line, queryLocation);
                    var previousCharacter = StringHelper.PreviousNonBlankChar(line, queryLocation - 1);
                    // With clause indenting off, a query assigned with '=' stays on the same line
                    // as the assignment. A line that returns the query also keeps the query
                    // keyword on the same line.
                    if (indentClauses || previousCharacter != '=')
                    {
                        if (!TextSearch.StartsWithText(line.TrimStart(), "Return " + queryKeyword))
                        {
                            // A " _" continuation is added when implicit continuation is off. It
                            // is also added when the text before the query ends in ')'.
                            line = line.Substring(0, queryLocation).TrimEnd() + (implicitLineContinuation && previousCharacter != ')' ? "" : " _") + StringHelper.NewLine + indent + IndentSettings.IndentUnit + line.Substring(queryLocation);
                            queryLocation = StringHelper.IndexOfWord(line, queryKeyword, 0, false, true); // Recalculate after changes to the string
                        }
                    }

                    var clauseFound = false;
                    foreach (var commandWord in CommandWords)
                    {
                        var index = queryLocation;
                        // Each search starts at the query keyword and moves forward after every
                        // break, so earlier breaks are never split again.
                        while ((index = StringHelper.IndexOfWord(line, commandWord, index + 1, false, true)) > -1)
                        {
                            if (App.CancelRequested) { return; }

                            clauseFound = true;

                            if (LINQSettings.SplitClauses)
                            {
                                // From followed by '{' is a collection initializer, not a clause.
                                if (commandWord == "From")
                                {
                                    var endLocation = index + commandWord.Length;
                                    if (endLocation < line.Length && StringHelper.NextNonBlankChar(line, endLocation) == '{')
                                        continue;
                                }
                                else if (commandWord == "Group")
                                {
                                    // Group after '=', or after Into, Key, Select, Let or In, is
                                    // used as a value, so it is not a clause.
                                    if (StringHelper.PreviousNonBlankChar(line, index - 1) == '=')
                                    {
                                        index += 1;
                                        continue; //Group was used as a variable
                                    }
                                    var textBeforeGroup = line.Substring(0, index).TrimEnd();
                                    if (StringHelper.EndsWithWord(textBeforeGroup, CSharpQueryKeywords.IntoKeyword, false, false)
                                     || StringHelper.EndsWithWord(textBeforeGroup, "Key", false, false)
                                     || StringHelper.EndsWithWord(textBeforeGroup, CSharpQueryKeywords.SelectKeyword, false, false)
                                     || StringHelper.EndsWithWord(textBeforeGroup, CSharpQueryKeywords.LetKeyword, false, false)
                                     || StringHelper.EndsWithWord(textBeforeGroup, CSharpQueryKeywords.InKeyword, false, false))
                                    {
                                        //Group was used as a variable
                                        index += 1;
                                        continue;
                                    }
                                }
                                else if (commandWord == "Join")
                                {
                                    // Join preceded by "Group " belongs to Group Join. That clause
                                    // is split at Group, so Join stays on the same line.
                                    if (index - "Group ".Length > 0)
                                    {
                                        if (TextSearch.StartsWithText(line.Substring(index - "Group ".Length).TrimStart(), "Group Join"))
                                        {
                                            index += 1;
                                            continue;
                                        }
                                    }
                                }

                                // The indent is based on nesting relative to the query. A clause
                                // one level deeper than the query gets two indent units, and a
                                // clause at the query's level gets one.
                                var clauseLevel = VBBlockTracker.GetNestingLevel(line, index);
                                string clauseIndent;
                                if (indentClauses)
                                    clauseIndent = StringHelper.Repeat(clauseLevel + 1 - queryLevel, IndentSettings.IndentUnit);
                                else
                                    clauseIndent = IndentSettings.IndentUnit + StringHelper.Repeat(clauseLevel - queryLevel, IndentSettings.IndentUnit);

                                line = line.Substring(0, index).TrimEnd() + (implicitLineContinuation ? "" : " _") + StringHelper.NewLine + indent + clauseIndent + line.Substring(index);
                                // Moves index past the word and the text just inserted: the 2
                                // characters of " _" when used, the newline, the base indent and
                                // the clause indent.
                                index += commandWord.Length + (implicitLineContinuation ? 0 : 2) + StringHelper.NewLine.Length + indent.Length + clauseIndent.Length;
                            }
                        }
                    }

                    // This runs even when SplitClauses is off, so the break made before the query
                    // keyword is still split out. The pieces are cut from the end, and each is
                    // inserted at lineIndex + 1, so they end up in their original order.
                    if (clauseFound)
                    {
                        var splitLocation = line.Length;
                        while ((splitLocation = StringHelper.LastIndexOfText(line, StringHelper.NewLine, splitLocation - 1, true, true)) > -1)
                        {
                            if (App.CancelRequested) { return; }

                            lines.Insert(lineIndex + 1, line.Substring(splitLocation + StringHelper.NewLine.Length));
                            line = line.Substring(0, splitLocation);
                        }
                    }
                    else
                        line = converted;
                }
                catch
                {
                    // Any failure leaves the line exactly as it was passed in.
                    line = converted;
                }
            }
        }

        /// <summary>
        /// Rewrites each select expression followed by into name as select name = expression. For
        /// example, select x into y becomes select y = x.
        /// </summary>
        private static void ConvertSelectInto(ref string line)
        {
            int searchIndex = -1;
            while ((searchIndex = StringHelper.IndexOfWord(line, CSharpQueryKeywords.SelectKeyword, searchIndex + 1, false, true)) > -1)
            {
                if (App.CancelRequested) { return; }
                int afterSelect = searchIndex + CSharpQueryKeywords.SelectKeyword.Length;
                // The selected expression is the expression right after select. Its start is found
                // again by searching for its text from just after the keyword.
                string selection = ExpressionParser.GetNextExpression(line, afterSelect, ExpressionOptions.None);
                if (selection.Length > 0)
                {
                    var selectionStart = TextSearch.IndexOfText(line, selection, afterSelect);
                    // For an anonymous type, the selection is cut at the brace that closes the
                    // "New With {" block, so the check for into looks just past that brace.
                    if (TextSearch.StartsWithText(selection.TrimStart(), "New With {"))
                    {
                        var anonClosure = selection.IndexOf('{');
                        var newClosureEnd = VBBlockTracker.FindMatchingClose(selection, anonClosure, BracketKind.Curly);
                        if (newClosureEnd < selection.Length - 1)
                            selection = selection.Substring(0, newClosureEnd + 1);
                    }
                    var selectionEnd = selectionStart + selection.Length;
                    // Only an into right after the selection, separated by single spaces, counts
                    // as a continuation.
                    if (selectionEnd < line.Length && TextSearch.StartsWithText(line.Substring(selectionEnd), " " + CSharpQueryKeywords.IntoKeyword + " "))
                    {
                        var intoLocation = TextSearch.IndexOfText(line, CSharpQueryKeywords.IntoKeyword, selectionEnd);
                        var continuationStart = intoLocation + CSharpQueryKeywords.IntoKeyword.Length;
                        if (continuationStart < line.Length)
                        {
                            var continuationName = ExpressionParser.GetNextExpression(line, continuationStart, ExpressionOptions.None);
                            if (continuationName.Length > 0)
                            {
                                var continuationNameStart = TextSearch.IndexOfText(line, continuationName, continuationStart);
                                var continuationNameEnd = continuationNameStart + continuationName.Length;
                                // The range from the selection through the continuation name is
                                // replaced as a whole. This replaces the into keyword together
                                // with both expressions.
                                StringHelper.ReplaceRange(ref line, selectionStart, continuationNameEnd - selectionStart, continuationName + " = " + selection);
                            }
                        }
                    }
                }
            }
        }
    }
}
