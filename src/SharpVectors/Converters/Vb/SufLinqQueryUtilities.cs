/*
 * Turns C# LINQ query text into Visual Basic query syntax and lays queries out one clause per
 * line. RearrangeQueryClauses first rewrites select ... into, then, for each from that opens a
 * range, merges consecutive from clauses, rewrites group ... by ... into, moves the range type
 * after the variable, and finally gives every C# query keyword its Visual Basic spelling.
 * ConvertLinqQueries looks for From or Aggregate, breaks the line before the query and before each
 * clause keyword, then moves every line after the first into the statement list. Both check
 * App.Cancelling inside their search loops and return at once, leaving the text as rewritten so
 * far.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharpVectors.Converters.Vb
{
    internal static class SufLinqQueryUtilities
    {
        #region Private Fields

        /// <summary>
        /// C# keyword and Visual Basic spelling pairs; the C# forms drive the keyword searches
        /// below and each pair is used by the final renaming pass, where orderby becomes the two
        /// words Order By.
        /// </summary>
        private static readonly String csAscending = "ascending";
        private static readonly String vbAscending = "Ascending";
        private static readonly String csBy = "by";
        private static readonly String vbBy = "By";
        private static readonly String csDescending = "descending";
        private static readonly String vbDescending = "Descending";
        private static readonly String csEquals = "equals";
        private static readonly String vbEquals = "Equals";
        private static readonly String csFrom = "from";
        private static readonly String vbFrom = "From";
        private static readonly String csGroup = "group";
        private static readonly String vbGroup = "Group";
        private static readonly String csIn = "in";
        private static readonly String vbIn = "In";
        private static readonly String csInto = "into";
        private static readonly String vbInto = "Into";
        private static readonly String csJoin = "join";
        private static readonly String vbJoin = "Join";
        private static readonly String csLet = "let";
        private static readonly String vbLet = "Let";
        private static readonly String csOn = "on";
        private static readonly String vbOn = "On";
        private static readonly String csOrderBy = "orderby";
        private static readonly String vbOrderBy = "Order By";
        private static readonly String csSelect = "select";
        private static readonly String vbSelect = "Select";
        private static readonly String csWhere = "where";
        private static readonly String vbWhere = "Where";

        /// <summary>
        /// Clause keywords ConvertLinqQueries puts on their own lines, searched in this order; Skip
        /// and Take appear only here, so they are split but never renamed by RearrangeQueryClauses.
        /// </summary>
        private static readonly String[] linqClauseKeywords = new String[] { "Where", "From", "Select", "Group", "Join", "Order By", "Let", "Skip", "Take" };

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Rewrites query in place. Clauses are matched only at the same bracket level as their
        /// from, as judged by CurlyBracketHelper.IsAtSameLevel.
        /// </summary>
        public static void RearrangeQueryClauses(ref String query)
        {
            // select ... into is rewritten first so the into handling below no longer meets that
            // form.
            ConvertSelectInto(ref query);

            bool foundQuery = false;
            // Numbers generated group keys across every query in the string: GroupKey, then
            // GroupKey2, GroupKey3 and so on.
            int groupKeyCount = 0;

            int searchIndex;
            // When the text begins with from, the search starts past that occurrence, so only
            // later from keywords are examined; otherwise it starts at index 0.
            if (ConversionHelper.StartsWith(query, 0, csFrom, true, false, true))
            {
                searchIndex = ConversionHelper.IndexOfKeyword(query, csFrom, 0, true) + 1;
            }
            else
            {
                searchIndex = -1;
            }

            int fromIndex;
            while ((fromIndex = ConversionHelper.IndexOfKeyword(query, csFrom, searchIndex + 1, true)) > -1)
            {
                if (App.Cancelling)
                    return;

                int afterFromIndex = fromIndex + csFrom.Length;
                // A from at the very end of the text ends processing at once, without the keyword
                // renaming at the end.
                if (query.Length == afterFromIndex)
                    return;

                // A from already followed by As, or not followed by an identifier, does not open a
                // range here.
                if (ConversionHelper.StartsWith(query, afterFromIndex, " As ", false, true, true))
                {
                    searchIndex++;
                }
                else if (!IdentifierHelper.IsIdentifierStart(ConversionHelper.CharAt(query, afterFromIndex)))
                {
                    searchIndex++;
                }
                else
                {
                    foundQuery = true;

                    // Later clauses are bounded by the first same-level select; searchIndex moves
                    // there so the outer search does not revisit this query's own from clauses.
                    int selectIndex = FindSelectIndex(query, fromIndex);
                    searchIndex = selectIndex > -1 ? selectIndex : fromIndex;

                    #region Merge further range variables into one From clause

                    // Runs only when a select exists, since nestedFromIndex < selectIndex fails
                    // for -1. Each same-level from before select first has its range rewritten
                    // from "Type x" to "x As Type" when the declaration holds exactly one space.
                    int nestedFromIndex = fromIndex + 1;
                    while ((nestedFromIndex = ConversionHelper.IndexOfKeyword(query, csFrom, nestedFromIndex + 1, true)) > -1 && nestedFromIndex < selectIndex)
                    {
                        if (App.Cancelling)
                            return;

                        if (!CurlyBracketHelper.IsAtSameLevel(query, fromIndex, nestedFromIndex))
                            continue;

                        int rangeStartIndex = nestedFromIndex + csFrom.Length;
                        int rangeInIndex = ConversionHelper.IndexOfKeyword(query, csIn, rangeStartIndex, true);
                        if (rangeInIndex > -1)
                        {
                            String rangeDeclaration = query.Substring(rangeStartIndex, rangeInIndex - rangeStartIndex).Trim();
                            if (ConversionHelper.CountOf(rangeDeclaration, ' ') == 1)
                            {
                                int spaceIndex = ConversionHelper.IndexOf(rangeDeclaration, ' ', 0);
                                String typeName = rangeDeclaration.Substring(0, spaceIndex);
                                String variableName = rangeDeclaration.Substring(spaceIndex + 1);
                                query = StringExtensions.Splice(query, rangeStartIndex, rangeInIndex - rangeStartIndex,
                                    " " + variableName + " " + Keywords.As + " " + typeName + " ");
                            }
                        }

                        int joinIndex = ConversionHelper.IndexOfKeyword(query, csJoin, fromIndex, true);
                        int whereIndex = ConversionHelper.IndexOfKeyword(query, csWhere, fromIndex, true);
                        int letIndex = ConversionHelper.IndexOfKeyword(query, csLet, fromIndex, true);

                        // The from is merged only if no join, where or let lies between the first
                        // from and it, and it does not follow (. So "from a in A from b in B
                        // select a" becomes "from a in A, b in B select a": from turns into a
                        // comma and the space before it is removed.
                        if ((joinIndex == -1 || joinIndex > nestedFromIndex) &&
                            (whereIndex == -1 || whereIndex > nestedFromIndex) &&
                            (letIndex == -1 || letIndex > nestedFromIndex))
                        {
                            if (ConversionHelper.SafeCharAt(query, nestedFromIndex - 1) != '(')
                            {
                                query = StringExtensions.Splice(query, nestedFromIndex, csFrom.Length, ",");
                                if (query[nestedFromIndex - 1] == ' ')
                                {
                                    query = query.Remove(nestedFromIndex - 1, 1);
                                }
                                // The splice shortened the text, so select is located again.
                                selectIndex = FindSelectIndex(query, fromIndex);
                            }
                        }
                    }

                    #endregion // Merge range variables

                    #region Convert 'group ... by ... into' clauses

                    if (selectIndex > -1)
                    {
                        int lastJoinIndex = -1;
                        int intoIndex = fromIndex;
                        // Each same-level into between from and select is treated as group ... by
                        // ... into name.
                        while ((intoIndex = ConversionHelper.IndexOfKeyword(query, csInto, intoIndex + 1, true)) > -1 && intoIndex < selectIndex)
                        {
                            if (App.Cancelling)
                                return;

                            if (!CurlyBracketHelper.IsAtSameLevel(query, fromIndex, intoIndex))
                                continue;

                            // The group's name is rewritten to name = Group; a name that was
                            // itself Group collapses back to plain Group.
                            String groupName = IdentifierHelper.GetIdentifierAfter(query, intoIndex + csInto.Length);
                            query = ConversionHelper.Replace(query, groupName, groupName + " = Group", false, true);
                            query = ConversionHelper.Replace(query, "Group = Group", "Group", false, true);

                            String keyName = "";
                            String keyAlias = "";
                            // The key is the text between the last by before into and into. When
                            // it is not a plain identifier, a generated name and == are inserted
                            // one character after by, and into and select are shifted or found
                            // again to match.
                            int byIndex = ConversionHelper.LastIndexOfKeyword(query, csBy, intoIndex, true);
                            if (byIndex > fromIndex)
                            {
                                int keyStartIndex = byIndex + csBy.Length;
                                if (!IdentifierHelper.IsIdentifier(query.Substring(keyStartIndex, intoIndex - keyStartIndex).Trim()))
                                {
                                    groupKeyCount++;
                                    if (groupKeyCount == 1)
                                    {
                                        keyName = "GroupKey";
                                    }
                                    else
                                    {
                                        keyName = "GroupKey" + groupKeyCount.ToString();
                                    }
                                    keyAlias = keyName;

                                    String keyAssignment = keyName + " == ";
                                    query = query.Insert(keyStartIndex + 1, keyAssignment);
                                    intoIndex += keyAssignment.Length;
                                    selectIndex = FindSelectIndex(query, fromIndex);
                                }
                            }

                            // For an identifier key, the key is the identifier just before into
                            // and its alias is the simple name given by
                            // IdentifierHelper.GetSimpleName.
                            if (keyName.Length == 0)
                            {
                                keyName = IdentifierHelper.GetIdentifierBefore(query, intoIndex - 1);
                                keyAlias = IdentifierHelper.GetSimpleName(keyName, -1);
                            }

                            // References to name.Key become the alias, and a let that would only
                            // assign the alias to itself is removed.
                            query = ConversionHelper.Replace(query, groupName + ".Key", keyAlias, true, true);
                            query = ConversionHelper.Replace(query, "let " + keyAlias + " = " + keyAlias + " ", "", true, true);

                            // When the nearest join before into lies after any join already
                            // handled and no group stands between it and into, group is inserted
                            // before it to form group join, and into moves on by the six inserted
                            // characters.
                            int joinIndex = ConversionHelper.LastIndexOfKeyword(query, csJoin, intoIndex, true);
                            if (joinIndex > -1 && joinIndex > lastJoinIndex)
                            {
                                int groupIndex = ConversionHelper.IndexOfKeyword(query, csGroup, joinIndex, true);
                                if (groupIndex == -1 || groupIndex > intoIndex)
                                {
                                    lastJoinIndex = joinIndex;
                                    query = query.Insert(joinIndex, csGroup + " ");
                                    intoIndex += csGroup.Length + 1;
                                }
                            }

                            selectIndex = FindSelectIndex(query, fromIndex);
                        }
                    }

                    #endregion // Convert group clauses

                    #region Rearrange the range variable, e.g. from Type x in -> From x As Type In

                    // The range's in is the first same-level in after from; without one, the group
                    // and range handling below is skipped.
                    int inIndex = -1;
                    int inCandidateIndex = fromIndex;
                    while ((inCandidateIndex = ConversionHelper.IndexOfKeyword(query, csIn, inCandidateIndex + 1, true)) > -1)
                    {
                        if (App.Cancelling)
                            return;

                        if (CurlyBracketHelper.IsAtSameLevel(query, fromIndex, inCandidateIndex))
                        {
                            inIndex = inCandidateIndex;
                            break;
                        }
                    }

                    if (inIndex > -1)
                    {
                        // With no select, a query whose group ... by key ends the text gets " Into
                        // Group" after trailing ; and spaces are trimmed: "from p in ps group p by
                        // k;" ends as "... group p by k Into Group".
                        if (selectIndex == -1)
                        {
                            int groupIndex = -1;
                            int groupCandidateIndex = inIndex;
                            while ((groupCandidateIndex = ConversionHelper.IndexOfKeyword(query, csGroup, groupCandidateIndex + 1, true)) > -1)
                            {
                                if (App.Cancelling)
                                    return;

                                if (CurlyBracketHelper.IsAtSameLevel(query, fromIndex, groupCandidateIndex))
                                {
                                    groupIndex = groupCandidateIndex;
                                    break;
                                }
                            }

                            if (groupIndex > -1)
                            {
                                int byIndex = ConversionHelper.IndexOfKeyword(query, csBy, groupIndex, true);
                                if (byIndex > -1)
                                {
                                    int keyStartIndex = byIndex + csBy.Length;
                                    String key = IdentifierHelper.GetIdentifierAfter(query, keyStartIndex);
                                    if (key.Length > 0)
                                    {
                                        int keyIndex = StringExtensions.IndexOfToken(query, key, keyStartIndex);
                                        if (query.Substring(keyIndex) == key)
                                        {
                                            query = query.TrimEnd(';', ' ') + " Into Group";
                                        }
                                    }
                                }
                            }
                        }

                        // afterFromIndex is recomputed because the text may have changed above.
                        // "from Person p in people" yields "Person p" with one space and is
                        // spliced to " p As Person "; a declaration without a type, or with more
                        // spaces, is left alone.
                        afterFromIndex = fromIndex + csFrom.Length;
                        String rangeVariable = query.Substring(afterFromIndex, inIndex - afterFromIndex).Trim();
                        if (ConversionHelper.CountOf(rangeVariable, ' ') == 1)
                        {
                            int spaceIndex = ConversionHelper.IndexOf(rangeVariable, ' ', 0);
                            String typeName = rangeVariable.Substring(0, spaceIndex);
                            String variableName = rangeVariable.Substring(spaceIndex + 1);
                            query = StringExtensions.Splice(query, afterFromIndex, inIndex - afterFromIndex,
                                " " + variableName + " " + Keywords.As + " " + typeName + " ");
                        }
                    }

                    #endregion // Rearrange the range variable
                }
            }

            // Renaming runs only if at least one range was found, and only after all positional
            // rewriting is done.
            if (foundQuery)
            {
                query = ConversionHelper.Replace(query, csAscending, vbAscending, true, true);
                query = ConversionHelper.Replace(query, csBy, vbBy, true, true);
                query = ConversionHelper.Replace(query, csDescending, vbDescending, true, true);
                query = ConversionHelper.Replace(query, csEquals, vbEquals, true, true);
                query = ConversionHelper.Replace(query, csFrom, vbFrom, true, true);
                query = ConversionHelper.Replace(query, csGroup, vbGroup, true, true);
                query = ConversionHelper.Replace(query, csIn, vbIn, true, true);
                query = ConversionHelper.Replace(query, csInto, vbInto, true, true);
                query = ConversionHelper.Replace(query, csJoin, vbJoin, true, true);
                query = ConversionHelper.Replace(query, csLet, vbLet, true, true);
                query = ConversionHelper.Replace(query, csOn, vbOn, true, true);
                query = ConversionHelper.Replace(query, csOrderBy, vbOrderBy, true, true);
                query = ConversionHelper.Replace(query, csSelect, vbSelect, true, true);
                query = ConversionHelper.Replace(query, csWhere, vbWhere, true, true);
            }
        }

        /// <summary>
        /// Splits a query inside header over several lines, inserting them into statements right
        /// after thisIndex and leaving header with the first line. Nothing happens when no From or
        /// Aggregate is found, or when header itself starts with one. An exception, or finding no
        /// clause keyword, restores header to its original text.
        /// </summary>
        public static void ConvertLinqQueries(ref String header, List<String> statements, int thisIndex)
        {
            // omitLineContinuation drops the " _" marker at each break; alignClauses also forces
            // the break before the query even when it follows =.
            bool omitLineContinuation = Options.Features.UseImplicitLineContinuation;
            bool alignClauses = Options.LegacyFeatures.AlignLinqClauses;

            #region Step 1 - Find the start of the query

            String linqMethodIdentifier = "";
            int selectQueryStartIndex = ConversionHelper.IndexOfKeyword(header, "From", 0, true); // must search ignoring case
            if (selectQueryStartIndex > -1)
            {
                linqMethodIdentifier = "From";
            }
            else
            {
                selectQueryStartIndex = ConversionHelper.IndexOfKeyword(header, "Aggregate", 0, true); // must search ignoring case
                if (selectQueryStartIndex > -1)
                    linqMethodIdentifier = "Aggregate";
            }

            #endregion // Find the start of the query

            #region Step 2 - Put each query clause on its own line

            if (selectQueryStartIndex > -1 && !ConversionHelper.StartsWith(header, 0, linqMethodIdentifier, true, false, true))
            {
                String headerTemplate = header;

                try
                {
                    String indent = ConversionHelper.GetRunningIndent(header);
                    int queryColumn = CurlyBracketHelper.GetColumn(header, selectQueryStartIndex);

                    char charJustBeforeFromOrAggregate = ConversionHelper.SafeCharAt(header, selectQueryStartIndex - 1);

                    // The query moves to its own line one indent step deeper, unless it follows =
                    // without alignment or the header starts with Return and the query keyword.
                    // The marker is kept when the character before the query is ), even with
                    // implicit continuation.
                    if (alignClauses || charJustBeforeFromOrAggregate != '=')
                    {
                        if (!ConversionHelper.StartsWith(header, 0, "Return " + linqMethodIdentifier, true, true, true))
                        {
                            header = header.Substring(0, selectQueryStartIndex).TrimEnd() +
                                        ((omitLineContinuation && charJustBeforeFromOrAggregate != ')')
                                            ? ""
                                            : " _") + "\r\n" + indent + IndentationEngine.IndentString + header.Substring(
                                            selectQueryStartIndex);

                            selectQueryStartIndex = ConversionHelper.IndexOfKeyword(header, linqMethodIdentifier, 0, true);
                        }
                    }

                    // Set by any clause keyword after the query start, even when SplitLinqClauses
                    // is off; in that case only a break already made before the query is split
                    // off.
                    bool replacedOne = false;

                    for (int i = 0; i < linqClauseKeywords.Length; i++)
                    {
                        int queryIndex = selectQueryStartIndex;
                        // Each keyword is searched from the query start through the whole
                        // rewritten header; the checks below skip uses that are not clauses.
                        while ((queryIndex = ConversionHelper.IndexOfKeyword(header, linqClauseKeywords[i], queryIndex + 1, true)) > -1)
                        {
                            if (App.Cancelling)
                                return;

                            replacedOne = true;

                            if (!Options.LegacyFeatures.SplitLinqClauses)
                                continue;

                            if (linqClauseKeywords[i] == "From")
                            {
                                int afterFromIndex = queryIndex + linqClauseKeywords[i].Length;
                                if (afterFromIndex < header.Length && ConversionHelper.CharAt(header, afterFromIndex) == '{')
                                {
                                    continue; // collection initializer, not a query clause
                                }
                            }
                            else if (linqClauseKeywords[i] == "Group")
                            {
                                // Group right after = is a value, not a clause, and stays on its
                                // line, as does Group after into, Key, select, let or in.
                                if (ConversionHelper.SafeCharAt(header, queryIndex - 1) == '=')
                                {
                                    queryIndex++;
                                    continue;
                                }

                                String textBeforeGroup = header.Substring(0, queryIndex).TrimEnd();

                                if (ConversionHelper.EndsWith(textBeforeGroup, -1, csInto, false, false, false) ||
                                    ConversionHelper.EndsWith(textBeforeGroup, -1, "Key", false, false, false) ||
                                    ConversionHelper.EndsWith(textBeforeGroup, -1, csSelect, false, false, false) ||
                                    ConversionHelper.EndsWith(textBeforeGroup, -1, csLet, false, false, false) ||
                                    ConversionHelper.EndsWith(textBeforeGroup, -1, csIn, false, false, false))
                                {
                                    // 'Group' used as a value here, not as a clause
                                    queryIndex++;
                                    continue;
                                }
                            }
                            else if (linqClauseKeywords[i] == "Join")
                            {
                                // Join inside Group Join stays on the Group line, so the pair is
                                // never split.
                                if (queryIndex - "Group ".Length > 0 &&
                                    ConversionHelper.StartsWith(header, queryIndex - "Group ".Length, "Group Join", true, true, true))
                                {
                                    queryIndex++;
                                    continue;
                                }
                            }

                            // The fragment depends on the clause's column relative to the query's
                            // column, both measured with CurlyBracketHelper.GetColumn.
                            int clauseColumn = CurlyBracketHelper.GetColumn(header, queryIndex);
                            String fragmentToReplace;
                            if (alignClauses)
                            {
                                fragmentToReplace = ConversionHelper.Repeat(clauseColumn + 1 - queryColumn, IndentationEngine.IndentString);
                            }
                            else
                            {
                                fragmentToReplace = IndentationEngine.IndentString +
                                    ConversionHelper.Repeat(clauseColumn - queryColumn, IndentationEngine.IndentString);
                            }

                            header = header.Substring(0, queryIndex).TrimEnd() +
                                 (omitLineContinuation ? "" : " _") +
                                 "\r\n" + indent + fragmentToReplace + header.Substring(queryIndex);

                            // queryIndex moves past the inserted marker, break, indent and
                            // fragment, so the next search starts beyond this keyword and does not
                            // find it again.
                            queryIndex += linqClauseKeywords[i].Length + (omitLineContinuation ? 0 : 2) +
                                        "\r\n".Length + indent.Length + fragmentToReplace.Length;
                        }
                    }

                    if (replacedOne)
                    {
                        // split Linq query multi-line
                        int i = header.Length;
                        // Breaks are handled from the last one back, each tail inserted at
                        // thisIndex + 1, so later tails are pushed down: "a CRLF b CRLF c" inserts
                        // c, then b before it, and leaves header as a.
                        while ((i = ConversionHelper.LastIndexOf(header, "\r\n", i - 1, true)) > -1)
                        {
                            if (App.Cancelling)
                                return;

                            statements.Insert(thisIndex + 1, header.Substring(i + "\r\n".Length));
                            header = header.Substring(0, i);
                        }
                    }
                    else
                    {
                        // No clause keyword was found, so even the break before the query is
                        // undone.
                        header = headerTemplate;
                    }
                }
                catch
                {
                    header = headerTemplate;
                }
            }

            #endregion // Put each query clause on its own line
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns the first select after fromIndex at the same bracket level as fromIndex, or -1
        /// when there is none or conversion is being cancelled.
        /// </summary>
        private static int FindSelectIndex(String query, int fromIndex)
        {
            int selectIndex = fromIndex;
            while ((selectIndex = ConversionHelper.IndexOfKeyword(query, csSelect, selectIndex + 1, true)) > -1)
            {
                if (App.Cancelling)
                    return -1;

                if (CurlyBracketHelper.IsAtSameLevel(query, fromIndex, selectIndex))
                    return selectIndex;
            }

            return -1;
        }

        /// <summary>
        /// Rewrites each "select expr into alias" as "select alias = expr": "select p.Name into n
        /// where ..." becomes "select n = p.Name where ...". The selection is read with
        /// ExpressionReader.GetExpression right after select.
        /// </summary>
        private static void ConvertSelectInto(ref String query)
        {
            int selectIndex = -1;
            while ((selectIndex = ConversionHelper.IndexOfKeyword(query, csSelect, selectIndex + 1, true)) > -1)
            {
                if (App.Cancelling)
                    return;

                int selectionSearchIndex = selectIndex + csSelect.Length;
                String selection = ExpressionReader.GetExpression(query, selectionSearchIndex, ExpressionOptions.None);
                if (selection.Length > 0)
                {
                    int selectionIndex = StringExtensions.IndexOfToken(query, selection, selectionSearchIndex);

                    // A New With { ... } selection is cut at its closing brace, so text the reader
                    // took after it is not moved into the assignment.
                    if (ConversionHelper.StartsWith(selection, 0, "New With {", true, true, true))
                    {
                        int openingBraceIndex = selection.IndexOf('{');
                        int closingBraceIndex = CurlyBracketHelper.GetClosingBracketFor(selection, openingBraceIndex);
                        if (closingBraceIndex < selection.Length - 1)
                        {
                            selection = selection.Substring(0, closingBraceIndex + 1);
                        }
                    }

                    int afterSelectionIndex = selectionIndex + selection.Length;
                    // Only an into directly after the selection, with a space on each side, is
                    // rewritten.
                    if (afterSelectionIndex < query.Length &&
                        ConversionHelper.StartsWith(query, afterSelectionIndex, " " + csInto + " ", false, true, true))
                    {
                        int aliasSearchIndex = StringExtensions.IndexOfToken(query, csInto, afterSelectionIndex) + csInto.Length;
                        if (aliasSearchIndex < query.Length)
                        {
                            String alias = ExpressionReader.GetExpression(query, aliasSearchIndex, ExpressionOptions.None);
                            if (alias.Length > 0)
                            {
                                int afterAliasIndex = StringExtensions.IndexOfToken(query, alias, aliasSearchIndex) + alias.Length;
                                query = StringExtensions.Splice(query, selectionIndex, afterAliasIndex - selectionIndex, alias + " = " + selection);
                            }
                        }
                    }
                }
            }
        }

        #endregion Private Methods
    }
}
