/*
 * Static helpers that scan a list of Visual Basic source lines to find where a block, method or
 * type ends, to find or collect matching lines, and to rewrite conversion and cast calls on a
 * single line. Every scanner follows the same pattern: it trims a line, skips blank and comment
 * lines, strips any trailing comment with CodeParser.StripComment, and then tests the line against
 * keywords through TextHelper. The scanners return a line index or -1, and none of them edits the
 * list. The scanners that work at method level share one piece of per-call state, a lambda stack
 * that TrackLambdaScopes creates and fills. While that stack is non-null the scanner is inside a
 * multi-line lambda, so IsMethodEnd ignores End Sub and End Function lines.
 * ConvertConversionFunctions edits one line in place: it hands each conversion or cast call to
 * CastConverter, taking target type names from the mapping switches and lists at the bottom of the
 * class.
 */
using System;
using System.Collections.Generic;

internal static class CommonVB
{
    /// <summary>
    /// List.Contains uses default string equality, so the match is case-sensitive: "CInt" matches
    /// and "cint" does not.
    /// </summary>
    public static bool IsConversionFunction(string name)
    {
        return ConversionFunctions.Contains(name);
    }

    /// <summary>
    /// Returns block openings minus block closings over the inclusive range startIndex..endIndex,
    /// so endIndex must be a valid index. Else, Catch and Finally add nothing because IsBlockStart
    /// is called with includeContinuations false. Example: "If x Then", "For i = 1 To 3", "Next"
    /// gives +1 +1 -1 = 1.
    /// </summary>
    public static int GetScopeDepthChange(List<string> lines, int startIndex, int endIndex)
    {
        int depth = 0;
        for (int lineIndex = startIndex; lineIndex <= endIndex; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            // Unlike the other scanners, this one skips lines that start with
            // App.SourceCommentMarker or "#", and it doesn't strip trailing comments before
            // testing the keywords.
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.SourceCommentMarker) && !LineHelper.StartsWith(line, "#"))
            {
                if (IsBlockStart(line, false))
                {
                    depth++;
                }
                else if (IsBlockEnd(line))
                {
                    depth--;
                }
            }
        }
        return depth;
    }

    public static bool IsCastOperator(string name)
    {
        return CastOperators.Contains(name);
    }

    /// <summary>
    /// Assumes startIndex is the Class line itself, so depth starts at 1 and scanning begins on the
    /// next line. Returns the matching End Class line, or -1 if End Namespace or the end of the
    /// list comes first.
    /// </summary>
    public static int FindEndClass(List<string> lines, int startIndex)
    {
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                // The closing test runs before the nested-opening test, so a closing line never
                // reaches the "Class " check in the else branch.
                if (TextHelper.StartsWithWord(line, "End Class", false, true))
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (TextHelper.IndexOfWord(line, "Class ", 0, false, true) > -1)
                {
                    depth++;
                    continue;
                }
                // An exact match after trimming and stripping the comment; reaching End Namespace
                // means the class never closed inside its namespace.
                if (line == "End Namespace")
                    return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Works like FindEndClass but also gives up with -1 at an exact "End Class" line, so the
    /// search never runs past the enclosing class.
    /// </summary>
    public static int FindEndStructure(List<string> lines, int startIndex)
    {
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (TextHelper.StartsWithWord(line, "End Structure", false, true))
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (TextHelper.IndexOfWord(line, "Structure ", 0, false, true) > -1)
                {
                    depth++;
                    continue;
                }
                if (line == "End Namespace" || line == "End Class")
                    return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Has no depth counter: the first End Module line after startIndex is returned, and End
    /// Namespace or End Class ends the search with -1.
    /// </summary>
    public static int FindEndModule(List<string> lines, int startIndex)
    {
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (TextHelper.StartsWithWord(line, "End Module", false, true))
                    return lineIndex;
                if (line == "End Namespace" || line == "End Class")
                    return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same depth scheme as FindEndStructure, with nested "Interface " lines raising depth.
    /// </summary>
    public static int FindEndInterface(List<string> lines, int startIndex)
    {
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (TextHelper.StartsWithWord(line, "End Interface", false, true))
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (TextHelper.IndexOfWord(line, "Interface ", 0, false, true) > -1)
                {
                    depth++;
                    continue;
                }
                if (line == "End Namespace" || line == "End Class")
                    return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same depth scheme as FindEndStructure, with nested "Enum " lines raising depth.
    /// </summary>
    public static int FindEndEnum(List<string> lines, int startIndex)
    {
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (TextHelper.StartsWithWord(line, "End Enum", false, true))
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (TextHelper.IndexOfWord(line, "Enum ", 0, false, true) > -1)
                {
                    depth++;
                    continue;
                }
                if (line == "End Namespace" || line == "End Class")
                    return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the first method-end line that lies outside any multi-line lambda, or -1 if the
    /// enclosing type ends first. Example: after "Dim f = Function(x As Integer)" the stack holds
    /// "Function", so that lambda's End Function is not returned and the next End Function is.
    /// </summary>
    public static int FindEndMethod(List<string> lines, int startIndex)
    {
        System.Collections.Generic.Stack<string> lambdaScopes = null;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                // IsMethodEnd must run before TrackLambdaScopes. If tracking ran first, it would
                // pop the lambda's own End Function line and empty the stack, and that line would
                // then be taken as the method's end.
                if (IsMethodEnd(line, lambdaScopes != null))
                    return lineIndex;
                bool preParsedScopingUsed;
                TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
                if (IsTypeEnd(line))
                    return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Unlike the other finders, it doesn't strip trailing comments before testing. It returns the
    /// first End Event line, or -1 at the end of a type.
    /// </summary>
    public static int FindEndEvent(List<string> lines, int startIndex)
    {
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                if (TextHelper.StartsWithWord(line, "End Event", false, true))
                    return lineIndex;
                if (IsTypeEnd(line))
                    return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Expects startIndex to be a Do line and returns the matching "Loop While" line. Only a line
    /// that is exactly "Do" counts as a nested opening. Reaching the end of the method outside a
    /// lambda gives -1.
    /// </summary>
    public static int FindLoopWhile(List<string> lines, int startIndex)
    {
        System.Collections.Generic.Stack<string> lambdaScopes = null;
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                // The closing test comes first, so a "Loop While" line is never also counted as an
                // opening.
                if (TextHelper.StartsWithWord(line, "Loop While", false, true))
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (line == "Do")
                {
                    depth++;
                    continue;
                }
                if (IsMethodEnd(line, lambdaScopes != null))
                    return -1;
                bool preParsedScopingUsed;
                TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
            }
        }
        return -1;
    }

    /// <summary>
    /// Depth starts at 1 for the Using at startIndex. Each later line that starts with Using adds
    /// one, and each exact "End Using" removes one. The matching line is returned when depth
    /// reaches 0.
    /// </summary>
    public static int FindEndUsing(List<string> lines, int startIndex)
    {
        System.Collections.Generic.Stack<string> lambdaScopes = null;
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (line == "End Using")
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (TextHelper.StartsWithWord(line, "Using", false, true))
                {
                    depth++;
                    continue;
                }
                if (IsMethodEnd(line, lambdaScopes != null))
                    return -1;
                bool preParsedScopingUsed;
                TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
            }
        }
        return -1;
    }

    /// <summary>
    /// Any line starting with Select, such as "Select Case x", opens a nested level. Only an exact
    /// "End Select" closes one.
    /// </summary>
    public static int FindEndSelect(List<string> lines, int startIndex)
    {
        System.Collections.Generic.Stack<string> lambdaScopes = null;
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (line == "End Select")
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (TextHelper.StartsWithWord(line, "Select", false, true))
                {
                    depth++;
                    continue;
                }
                if (IsMethodEnd(line, lambdaScopes != null))
                    return -1;
                bool preParsedScopingUsed;
                TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
            }
        }
        return -1;
    }

    /// <summary>
    /// Every line beginning with If raises depth, and only an exact "End If" lowers it. The search
    /// gives up with -1 at the end of the method.
    /// </summary>
    public static int FindEndIf(List<string> lines, int startIndex)
    {
        System.Collections.Generic.Stack<string> lambdaScopes = null;
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (line == "End If")
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (TextHelper.StartsWithWord(line, "If", false, true))
                {
                    depth++;
                    continue;
                }
                if (IsMethodEnd(line, lambdaScopes != null))
                    return -1;
                bool preParsedScopingUsed;
                TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
            }
        }
        return -1;
    }

    /// <summary>
    /// Either "Loop" or "End While" closes a level, and lines starting with While, Do While or Do
    /// Until open one. This lets the same finder serve both While...End While and Do
    /// While/Until...Loop.
    /// </summary>
    public static int FindEndWhile(List<string> lines, int startIndex)
    {
        Stack<string> lambdaScopes = null;
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (line == "Loop" || line == "End While")
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (TextHelper.StartsWithWord(line, "While", false, true) || TextHelper.StartsWithWord(line, "Do While", false, true) || TextHelper.StartsWithWord(line, "Do Until", false, true))
                {
                    depth++;
                    continue;
                }
                if (IsMethodEnd(line, lambdaScopes != null))
                    return -1;
                bool preParsedScopingUsed;
                TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
            }
        }
        return -1;
    }

    /// <summary>
    /// Lines starting with Next close a level and lines starting with For open one, so For Each
    /// loops nest the same way.
    /// </summary>
    public static int FindNext(List<string> lines, int startIndex)
    {
        Stack<string> lambdaScopes = null;
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (TextHelper.StartsWithWord(line, "Next", false, true))
                {
                    depth--;
                    if (depth == 0)
                        return lineIndex;
                }
                else if (TextHelper.StartsWithWord(line, "For", false, true))
                {
                    depth++;
                    continue;
                }
                if (IsMethodEnd(line, lambdaScopes != null))
                    return -1;
                bool preParsedScopingUsed;
                TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
            }
        }
        return -1;
    }

    // Loop, Next, End If, End Select, End With, End While, End Using, End SyncLock
    public static bool IsBlockEnd(string line)
    {
        const bool ignoreWholeWord = false;
        // A word-start test on Loop also accepts "Loop While" and "Loop Until". Every "End ..."
        // form is gated by the plain End test first, so lines that don't start with End skip the
        // six specific checks.
        if (TextHelper.StartsWithWord(line, "Loop", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "Next", false, !ignoreWholeWord))
        {
            return true;
        }
        else if (TextHelper.StartsWithWord(line, "End", false, !ignoreWholeWord))
        {
            if (TextHelper.StartsWithWord(line, "End If", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End Select", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End With", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End While", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End Using", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End SyncLock", false, !ignoreWholeWord))
            {
                return true;
            }
        }
        return false;
    }

    // End Sub, End Function, End Property, End Event, End Operator
    public static bool IsMethodEnd(string line, bool insideLambda)
    {
        // ignoreWholeWord is false, and each call passes its negation, so every StartsWithWord
        // call here receives true.
        const bool ignoreWholeWord = false;
        // Inside a multi-line lambda, an End Sub or End Function closes the lambda, so nothing
        // counts as the end of the method.
        if (insideLambda)
            return false;
        if (TextHelper.StartsWithWord(line, "End", false, !ignoreWholeWord))
        {
            if (TextHelper.StartsWithWord(line, "End Sub", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End Function", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End Property", false, !ignoreWholeWord))
            {
                return true;
            }
            else if (App.SourceLanguage != CodeLanguage.JavaCode)
            {
                if (TextHelper.StartsWithWord(line, "End Event", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End Operator", false, !ignoreWholeWord))
                {
                    return true;
                }
            }
        }
        return false;
    }

    // Class, Structure, Module, Enum, Interface
    public static bool IsTypeEnd(string line)
    {
        const bool ignoreWholeWord = false;
        // End Namespace is not included, so callers that must stop there test for it separately.
        return TextHelper.StartsWithWord(line, "End", false, !ignoreWholeWord) && (TextHelper.StartsWithWord(line, "End Class", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End Structure", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End Module", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End Enum", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "End Interface", false, !ignoreWholeWord));
    }

    /// <summary>
    /// Searches from startIndex itself, including that line, and sets foundIndex to the first match
    /// or leaves it at -1. With exactMatch, the whole trimmed, comment-stripped line must equal
    /// searchText. With matchAtStart, the line must start with searchText and must not start with
    /// excludedStart. Otherwise searchText may appear anywhere. Parent scope stops at the method
    /// end or at the block end that closes the starting block. Global scans to the end of the list,
    /// and any other scope stops at the end of a type.
    /// </summary>
    public static bool FindLine(List<string> lines, string searchText, SearchScope scope, int startIndex, bool exactMatch, bool matchAtStart, out int foundIndex, string excludedStart)
    {
        foundIndex = -1;
        const bool ignoreWholeWord = false;
        int depth = 0;
        System.Collections.Generic.Stack<string> lambdaScopes = null;
        for (int lineIndex = startIndex; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (scope == SearchScope.Parent)
                {
                    // The method-end test comes before the match, so in Parent scope a method-end
                    // line ends the search with false even if it would have matched.
                    if (IsMethodEnd(line, lambdaScopes != null))
                    {
                        return false;
                    }
                    else
                    {
                        bool preParsedScopingUsed;
                        TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
                    }
                }
                if (exactMatch)
                {
                    if (line == searchText)
                    {
                        foundIndex = lineIndex;
                        return true;
                    }
                }
                else if (matchAtStart)
                {
                    if (TextHelper.StartsWithWord(line, searchText, false, !ignoreWholeWord))
                    {
                        // excludedStart must not be null because its Length is read. Example: with
                        // searchText "If" and excludedStart "If Not", the line "If Not x Then" is
                        // passed over and "If x Then" is found.
                        if (excludedStart.Length > 0)
                        {
                            if (!TextHelper.StartsWithWord(line, excludedStart, false, !ignoreWholeWord))
                            {
                                foundIndex = lineIndex;
                                return true;
                            }
                        }
                        else
                        {
                            foundIndex = lineIndex;
                            return true;
                        }
                    }
                }
                else if (TextHelper.IndexOfText(line, searchText, 0, false, !ignoreWholeWord) > -1)
                {
                    foundIndex = lineIndex;
                    return true;
                }
                // Depth is updated after the match test, so the line that closes the block can
                // still be returned as a match. Example: starting inside an If body at depth 0, a
                // nested For raises depth to 1 and its Next lowers it to 0. The following "End If"
                // then finds depth 0 and returns false.
                if (scope == SearchScope.Parent)
                {
                    if (IsBlockStart(line, false))
                    {
                        depth++;
                    }
                    else if (IsBlockEnd(line))
                    {
                        if (depth == 0)
                            return false;
                        depth--;
                    }
                }
                else if (scope != SearchScope.Global && IsTypeEnd(line))
                {
                    return false;
                }
            }
        }
        return false;
    }

    // Regions and Preprocessor #Directives are not handled.
    public static int FindEndOfScope(List<string> lines, int startIndex)
    {
        const bool ignoreWholeWord = false;
        int depth = 0;
        System.Collections.Generic.Stack<string> lambdaScopes = null;
        for (int lineIndex = startIndex; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                // As in FindEndMethod, the method-end test runs before lambda tracking, so a
                // lambda's closing line is not taken as the method's end.
                if (IsMethodEnd(line, lambdaScopes != null))
                {
                    return lineIndex;
                }
                else
                {
                    bool preParsedScopingUsed;
                    TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
                }
                // Example: lines[start] = "If a Then" sets depth 1, a nested "For" raises it to 2,
                // and its "Next" lowers it to 1. A following "Else" is then returned as the end of
                // the If branch.
                if (depth <= 1)
                {
                    if (TextHelper.StartsWithWord(line, "Else", false, !ignoreWholeWord))
                    {
                        return lineIndex;
                    }
                    else if (TextHelper.StartsWithWord(line, "Catch", false, !ignoreWholeWord))
                    {
                        return lineIndex;
                    }
                    else if (TextHelper.StartsWithWord(line, "Finally", false, !ignoreWholeWord))
                    {
                        return lineIndex;
                    }
                }
                // IsBlockStart is called with includeContinuations false, so Else, Catch and
                // Finally only act through the checks above and never change depth.
                if (IsBlockStart(line, false))
                {
                    depth++;
                }
                else if (IsBlockEnd(line))
                {
                    if (depth <= 1)
                        return lineIndex;
                    depth--;
                }
                else if (IsTypeEnd(line) || line == "End Namespace")
                {
                    return lineIndex;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Appends to results without clearing it, so repeated calls add duplicates. The whole
    /// inclusive range is scanned with no stop at method or type ends. The untrimmed original line
    /// is added, not the stripped one that was tested.
    /// </summary>
    public static void CollectLines(List<string> lines, string searchText, int startIndex, int endIndex, bool exactMatch, bool matchAtStart, List<string> results)
    {
        for (int lineIndex = startIndex; lineIndex <= endIndex; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                // Trailing comments are stripped only when matchAtStart is false. An exact match
                // with matchAtStart true is therefore compared against the line with its comment
                // still attached.
                if (!matchAtStart)
                {
                    string comment;
                    CodeParser.StripComment(ref line, out comment, false);
                }
                if (exactMatch)
                {
                    if (line == searchText)
                    {
                        results.Add(lines[lineIndex]);
                    }
                }
                else if (matchAtStart)
                {
                    if (TextHelper.StartsWithWord(line, searchText, false, true))
                    {
                        results.Add(lines[lineIndex]);
                    }
                }
                else if (TextHelper.IndexOfText(line, searchText, 0, false, true) > -1)
                {
                    results.Add(lines[lineIndex]);
                }
            }
        }
    }

    /// <summary>
    /// Searches only the trailing comment text that StripComment returns. Lines that start with
    /// App.CommentMarker are skipped, so a comment on a line of its own is never matched.
    /// </summary>
    public static bool FindInComment(List<string> lines, string searchText, SearchScope scope, int startIndex, out int foundIndex)
    {
        foundIndex = -1;
        System.Collections.Generic.Stack<string> lambdaScopes = null;
        for (int lineIndex = startIndex; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length != 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (scope == SearchScope.Parent)
                {
                    if (IsMethodEnd(line, lambdaScopes != null))
                    {
                        return false;
                    }
                    else
                    {
                        bool preParsedScopingUsed;
                        TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
                    }
                }
                // These end checks run before the comment test, so outside Global scope a comment
                // on an End Class or End Namespace line is never found.
                if (scope != SearchScope.Global)
                {
                    if (TextHelper.StartsWithWord(line, "End Class", false, true) || TextHelper.StartsWithWord(line, "End Namespace", false, true))
                    {
                        return false;
                    }
                }
                if (TextHelper.IndexOfText(comment, searchText, 0, false, true) > -1)
                {
                    foundIndex = lineIndex;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Moves firstLine and every line after startIndex up to and including the method end into
    /// movedLines, in order. Each source slot it empties is overwritten with "ignore".
    /// lines[startIndex] is not touched; the ref parameter firstLine is overwritten instead. Blank
    /// and comment lines are moved too. If no method end is found, everything to the end of the
    /// list is moved.
    /// </summary>
    public static void MoveMethodLines(ref string firstLine, List<string> lines, int startIndex, List<string> movedLines)
    {
        movedLines.Add(firstLine);
        firstLine = "ignore";
        System.Collections.Generic.Stack<string> lambdaScopes = null;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length > 0 && !LineHelper.StartsWith(line, App.CommentMarker))
            {
                string comment;
                CodeParser.StripComment(ref line, out comment, false);
                if (IsMethodEnd(line, lambdaScopes != null))
                {
                    // The method-end line is moved as well, and the method returns at once, so no
                    // line after it is touched.
                    movedLines.Add(lines[lineIndex]);
                    lines[lineIndex] = "ignore";
                    return;
                }
                else
                {
                    bool preParsedScopingUsed;
                    TrackLambdaScopes(line, ref lambdaScopes, out preParsedScopingUsed);
                }
            }
            movedLines.Add(lines[lineIndex]);
            lines[lineIndex] = "ignore";
        }
    }

    // If, Else, Catch, Try, Finally, Select, For, With, Using, SyncLock, Do, While
    public static bool IsBlockStart(string line, bool includeContinuations)
    {
        const bool ignoreWholeWord = false;
        if (TextHelper.StartsWithWord(line, "If", false, !ignoreWholeWord))
        {
            return true;
        }
        else if (TextHelper.StartsWithWord(line, "Else", false, !ignoreWholeWord))
        {
            if (includeContinuations)
                return true;
            return false;
        }
        else if (TextHelper.StartsWithWord(line, "Catch", false, !ignoreWholeWord))
        {
            if (includeContinuations)
                return true;
            return false;
        }
        else if (line == "Try")
        {
            return true;
        }
        else if (line == "Finally")
        {
            if (includeContinuations)
                return true;
            return false;
        }
        if (TextHelper.StartsWithWord(line, "Select", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "For", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "With", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "Do", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "While", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "Using", false, !ignoreWholeWord) || TextHelper.StartsWithWord(line, "SyncLock", false, !ignoreWholeWord))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when text at position is the last argument of a call to a name in
    /// CastOperators. Example: in "CType(x, Integer)" with text "Integer" at 9, ')' follows at 16
    /// and ',' precedes. The matching '(' is found at 5, and the trailing identifier "CType" is in
    /// the list, so the result is true.
    /// </summary>
    public static bool IsCastTypeArgument(string line, string text, int position)
    {
        // The tests run left to right and stop at the first false one, so position > 0 is checked
        // before position - 1 is used.
        if (line.Length > position + text.Length && TextHelper.NextNonSpaceChar(line, position + text.Length) == ')' && position > 0 && TextHelper.PreviousNonSpaceChar(line, position - 1) == ',')
        {
            int openIndex = BracketHelper.FindOpening(line, position + text.Length, BracketType.Round);
            if (openIndex > -1)
            {
                string identifier = IdentifierHelper.GetTrailingIdentifier(line.Substring(0, openIndex));
                foreach (var castOperator in CastOperators)
                {
                    if (identifier == castOperator)
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Maps a conversion function to the Visual Basic type name that CastConverter uses as the
    /// target. CDate gives "System.DateTime", and any name not listed gives "". Keep this switch,
    /// GetConversionType and ConversionFunctions in step.
    /// </summary>
    public static string GetConversionTypeName(string function)
    {
        switch (function)
        {
            case "CInt":
                return "Integer";
            case "CUInt":
                return "UInteger";
            case "CLng":
                return "Long";
            case "CULng":
                return "ULong";
            case "CShort":
                return "Short";
            case "CUShort":
                return "UShort";
            case "CBool":
                return "Boolean";
            case "CStr":
                return "String";
            case "CDbl":
                return "Double";
            case "CSng":
                return "Single";
            case "CChar":
                return "Char";
            case "CDate":
                return "System.DateTime";
            case "CByte":
                return "Byte";
            case "CSByte":
                return "SByte";
            case "CDec":
                return "Decimal";
        }
        return "";
    }

    /// <summary>
    /// Gives the BasicType enum value for the same function names; CSng maps to Float, and any
    /// other name gives BasicType.None.
    /// </summary>
    public static BasicType GetConversionType(string function)
    {
        switch (function)
        {
            case "CInt":
                return BasicType.Int;
            case "CUInt":
                return BasicType.UnsignedInt;
            case "CLng":
                return BasicType.Long;
            case "CULng":
                return BasicType.UnsignedLong;
            case "CShort":
                return BasicType.Short;
            case "CUShort":
                return BasicType.UnsignedShort;
            case "CBool":
                return BasicType.Boolean;
            case "CStr":
                return BasicType.String;
            case "CDbl":
                return BasicType.Double;
            case "CSng":
                return BasicType.Float;
            case "CChar":
                return BasicType.Char;
            case "CDate":
                return BasicType.Date;
            case "CByte":
                return BasicType.Byte;
            case "CSByte":
                return BasicType.SByte;
            case "CDec":
                return BasicType.Decimal;
        }
        return BasicType.None;
    }

    /// <summary>
    /// Rewrites line in two passes. The first pass handles each function in ConversionFunctions in
    /// list order, with single-argument calls only. The second pass handles CType and DirectCast
    /// calls with exactly two arguments. Before a call is converted, redundant outer parentheses
    /// around it are removed, as long as a member access, index or call follows them.
    /// App.CancelRequested stops either pass midway, and the line keeps the edits made so far.
    /// </summary>
    public static void ConvertConversionFunctions(ref string line, ConversionContext context, string scopeName)
    {
        // Every pattern searched below ends in '(', so a line without one cannot change.
        if (line.IndexOf('(') == -1)
            return;
        var functions = new List<string>();
        functions.AddRange(ConversionFunctions);
        foreach (var function in functions)
        {
            int position = -1;
            // The search resumes at position + 1 so the same occurrence is not found again.
            // ConvertCast moves position through its ref parameter.
            while ((position = TextHelper.IndexOfWord(line, function + "(", position + 1, false, true)) > -1)
            {
                if (App.CancelRequested)
                    return;
                // Example: in "x = (CInt(y)).ToString()", CInt is at 5 and its brackets are at 9
                // and 11, with outer brackets at 4 and 12. '.' follows the outer pair, and '='
                // precedes it. The outer pair is removed, which leaves "x = CInt(y).ToString()"
                // with position 4.
                if (position > 0 && TextHelper.PreviousNonSpaceChar(line, position - 1) == '(')
                {
                    int openIndex = line.IndexOf('(', position);
                    int closeIndex = BracketHelper.FindClosing(line, openIndex, BracketType.Round);
                    if (closeIndex > -1)
                    {
                        int outerOpenIndex = line.LastIndexOf('(', position);
                        int outerCloseIndex = BracketHelper.FindClosing(line, outerOpenIndex, BracketType.Round);
                        if (outerCloseIndex == closeIndex + 1)
                        {
                            char following = TextHelper.NextNonSpaceChar(line, outerCloseIndex + 1);
                            if (following == '.' || following == '[' || following == '(')
                            {
                                char preceding = TextHelper.PreviousNonSpaceChar(line, outerOpenIndex - 1);
                                bool precededByIdentifier = IdentifierHelper.IsIdentifierChar(preceding);
                                // When an identifier comes before the outer '(', that bracket
                                // belongs to a call such as "Foo(CInt(y)).Bar" and stays. An
                                // exception is made when the text before it ends in a keyword, as
                                // in "Return (CInt(y)).X", where the brackets are removed.
                                if (precededByIdentifier)
                                {
                                    string leadingText = line.Substring(0, outerOpenIndex).Trim();
                                    if (KeywordHelper.EndsWithKeyword(leadingText))
                                    {
                                        precededByIdentifier = false;
                                    }
                                }
                                if (!precededByIdentifier && !char.IsDigit(preceding) && preceding != ')' && preceding != '>')
                                {
                                    // The closing bracket is removed first so the earlier index of
                                    // the opening bracket stays valid. position then moves back
                                    // one for the removed '('.
                                    line = line.Remove(outerCloseIndex, 1);
                                    line = line.Remove(outerOpenIndex, 1);
                                    position--;
                                }
                            }
                        }
                    }
                }
                int argumentsOpen = line.IndexOf('(', position);
                int argumentsClose = BracketHelper.FindClosing(line, argumentsOpen, BracketType.Round);
                // -1 means the brackets are unbalanced. A call whose closing bracket is the last
                // character of the line ends the search for this function.
                if (argumentsClose == -1 || argumentsClose == line.Length - 1)
                    break;
                int endPosition = argumentsClose + 1;
                string arguments = BracketHelper.GetContents(line, argumentsOpen, argumentsClose).Trim();
                // An empty call such as "CInt()" is passed over, and the loop goes on to the next
                // occurrence.
                if (arguments.Length == 0)
                    continue;
                var argumentList = TextHelper.SplitTopLevel(arguments, ',');
                // SplitTopLevel splits only on top-level commas, so "CInt(f(a, b))" has one
                // argument. A call with two or more top-level arguments is left unchanged.
                if (argumentList.Length != 1)
                    continue;
                string targetType;
                if (function.IndexOf('.') > -1)
                {
                    targetType = GetConvertMethodTypeName(function);
                }
                else
                {
                    targetType = GetConversionTypeName(function);
                }
                // The converter receives only the target type name, with empty generic and array
                // parts. ConvertCast rewrites line and updates position and endPosition through
                // its ref parameters.
                var converter = new CastConverter(targetType, "", "", new CastSettings(), false);
                converter.ConvertCast(ref line, "", ref position, ref endPosition, "", context, scopeName);
            }
        }
        int searchStart = -1;
        int ctypeIndex = -1;
        int directCastIndex = -1;
        // CType( and DirectCast( are both searched on each pass, and whichever comes first on the
        // line is converted first.
        while ((ctypeIndex = TextHelper.IndexOfWord(line, "CType(", searchStart + 1, false, true)) > -1 | (directCastIndex = TextHelper.IndexOfWord(line, "DirectCast(", searchStart + 1, false, true)) > -1)
        {
            if (App.CancelRequested)
                break;
            int castIndex;
            // The earlier match is converted first. Example: in "DirectCast(a, B) + CType(c, D)"
            // DirectCast is at 0, so it is converted first.
            if (ctypeIndex > -1 && (directCastIndex == -1 || ctypeIndex < directCastIndex))
                castIndex = ctypeIndex;
            else if (directCastIndex > -1)
                castIndex = directCastIndex;
            else
                break;
            // Uses the same rule for unwrapping redundant parentheses as the first pass, adjusting
            // castIndex for the removed '('.
            if (castIndex > 0 && TextHelper.PreviousNonSpaceChar(line, castIndex - 1) == '(')
            {
                int openIndex = line.IndexOf('(', castIndex);
                int closeIndex = BracketHelper.FindClosing(line, openIndex, BracketType.Round);
                if (closeIndex > -1)
                {
                    int outerOpenIndex = line.LastIndexOf('(', castIndex);
                    int outerCloseIndex = BracketHelper.FindClosing(line, outerOpenIndex, BracketType.Round);
                    if (outerCloseIndex == closeIndex + 1)
                    {
                        char following = TextHelper.NextNonSpaceChar(line, outerCloseIndex + 1);
                        if (following == '.' || following == '[' || following == '(')
                        {
                            char preceding = TextHelper.PreviousNonSpaceChar(line, outerOpenIndex - 1);
                            bool precededByIdentifier = IdentifierHelper.IsIdentifierChar(preceding);
                            if (precededByIdentifier)
                            {
                                string leadingText = line.Substring(0, outerOpenIndex).Trim();
                                if (KeywordHelper.EndsWithKeyword(leadingText))
                                {
                                    precededByIdentifier = false;
                                }
                            }
                            if (!precededByIdentifier && !char.IsDigit(preceding) && preceding != ')' && preceding != '>')
                            {
                                line = line.Remove(outerCloseIndex, 1);
                                line = line.Remove(outerOpenIndex, 1);
                                castIndex--;
                            }
                        }
                    }
                }
            }
            int argumentsOpen = line.IndexOf('(', castIndex);
            int argumentsClose = BracketHelper.FindClosing(line, argumentsOpen, BracketType.Round);
            // Unlike the first pass, which stops only the current function, an unbalanced or
            // line-ending call ends the whole method here.
            if (argumentsClose == -1)
                return;
            if (argumentsClose == line.Length - 1)
                return;
            int endPosition = argumentsClose + 1;
            string arguments = BracketHelper.GetContents(line, argumentsOpen, argumentsClose).Trim();
            if (arguments.Length != 0)
            {
                var argumentList = TextHelper.SplitTopLevel(arguments, ',');
                // The target type is the second top-level argument. A call with any other argument
                // count is left as it is, and the scan moves past it.
                if (argumentList.Length == 2)
                {
                    string typeText = argumentList[1].Trim();
                    // Square brackets in the type text become round ones before SplitTypeName
                    // divides it into base, generic and array parts. Only the base part goes
                    // through TypeMapper.MapTypeName.
                    TextHelper.ReplaceText(ref typeText, "[", "(", true, false, true);
                    TextHelper.ReplaceText(ref typeText, "]", ")", true, false, true);
                    string baseType;
                    string genericPart;
                    string arrayPart;
                    CodeParser.SplitTypeName(typeText, out baseType, out genericPart, out arrayPart);
                    TypeSyntax.NormalizeParts(ref genericPart, ref arrayPart);
                    string targetType = TypeMapper.MapTypeName(baseType);
                    var converter = new CastConverter(targetType, genericPart, arrayPart, new CastSettings(), false);
                    converter.ConvertCast(ref line, "", ref castIndex, ref endPosition, "", context, scopeName);
                }
            }
            // The next pass searches from castIndex + 1, where castIndex is the position
            // ConvertCast left after its rewrite.
            searchStart = castIndex;
        }
    }

    // Stack is empty and isn't allocated memory if it is not used.
    public static void TrackLambdaScopes(string line, ref System.Collections.Generic.Stack<string> lambdaScopes, out bool preParsedScopingUsed)
    {
        preParsedScopingUsed = false;
        // TrimStart with an empty array trims whitespace. Only a closer for the innermost keyword
        // pops: "End Sub" pops a "Sub" on top but not a "Function".
        if (lambdaScopes != null && lambdaScopes.Count > 0 && TextHelper.StartsWithWord(line.TrimStart(new char[] { }), "End " + lambdaScopes.Peek(), false, true))
        {
            lambdaScopes.Pop();
            if (lambdaScopes.Count == 0)
            {
                lambdaScopes = null;
            }
        }
        foreach (string keyword in LambdaKeywords)
        {
            int position = -1;
            while ((position = TextHelper.IndexOfWord(line, keyword, position + 1, false, true)) > -1)
            {
                if (App.CancelRequested)
                    return;
                // Only a keyword followed directly by '(' can start a lambda header.
                if (TextHelper.NextNonSpaceChar(line, position + keyword.Length) == '(')
                {
                    int openIndex = line.IndexOf('(', position);
                    int closeIndex = BracketHelper.FindClosing(line, openIndex, BracketType.Round);
                    if (closeIndex > -1)
                    {
                        bool isIterator = TextHelper.EndsWithWord(line.Substring(0, openIndex).TrimEnd(new char[] { }), "Iterator Function", false, true);
                        // "Iterator" is removed only from this method's copy of line, since the
                        // parameter is not ref. The three indexes move back by its length so they
                        // still point at the same characters.
                        if (isIterator)
                        {
                            int iteratorIndex = TextHelper.LastIndexOfWord(line, "Iterator", openIndex, false, true);
                            line = line.Remove(iteratorIndex, "Iterator".Length);
                            position -= "Iterator".Length;
                            openIndex -= "Iterator".Length;
                            closeIndex -= "Iterator".Length;
                        }
                        // A lambda counts as multi-line only when its closing bracket is the last
                        // character of the line, with the body on the lines that follow. Example:
                        // "Dim f = Function(x As Integer)" pushes "Function", while "Dim g =
                        // Function(x) x * 2" pushes nothing.
                        if (closeIndex == line.Length - 1)
                        {
                            preParsedScopingUsed = true;
                            if (lambdaScopes == null)
                            {
                                lambdaScopes = new System.Collections.Generic.Stack<string>();
                            }
                            lambdaScopes.Push(keyword);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// String.Replace removes every "System." so qualified and unqualified spellings reach the same
    /// case. Example: "System.Int32.Parse" becomes "Int32.Parse" and maps through
    /// TypeNames.GetName(BasicType.Int). Any other name gives "".
    /// </summary>
    public static string GetConvertMethodTypeName(string method)
    {
        method = method.Replace("System.", "");
        switch (method)
        {
            case "Convert.ToInt32":
            case "Int32.Parse":
            case "int.Parse":
                return TypeNames.GetName(BasicType.Int);
            case "Convert.ToUInt32":
            case "UInt32.Parse":
            case "uint.Parse":
                return TypeNames.GetName(BasicType.UnsignedInt);
            case "Convert.ToInt64":
            case "Int64.Parse":
            case "long.Parse":
                return TypeNames.GetName(BasicType.Long);
            case "Convert.ToUInt64":
            case "UInt64.Parse":
            case "ulong.Parse":
                return TypeNames.GetName(BasicType.UnsignedLong);
            case "Convert.ToInt16":
            case "Int16.Parse":
            case "short.Parse":
                return TypeNames.GetName(BasicType.Short);
            case "Convert.ToUInt16":
            case "UInt16.Parse":
            case "ushort.Parse":
                return TypeNames.GetName(BasicType.UnsignedShort);
            case "Convert.ToBoolean":
            case "Boolean.Parse":
            case "bool.Parse":
                return TypeNames.GetName(BasicType.Boolean);
            case "Convert.ToString":
                return TypeNames.GetName(BasicType.String);
            case "Convert.ToDouble":
            case "Double.Parse":
            case "double.Parse":
                return TypeNames.GetName(BasicType.Double);
            case "Convert.ToSingle":
            case "Single.Parse":
            case "float.Parse":
                return TypeNames.GetName(BasicType.Float);
            case "Convert.ToChar":
            case "Char.Parse":
            case "char.Parse":
                return TypeNames.GetName(BasicType.Char);
            case "Convert.ToDateTime":
            case "DateTime.Parse":
                return TypeNames.GetName(BasicType.Date);
            case "Convert.ToByte":
            case "Byte.Parse":
            case "byte.Parse":
                return TypeNames.GetName(BasicType.Byte);
            case "Convert.ToSByte":
            case "SByte.Parse":
            case "sbyte.Parse":
                return TypeNames.GetName(BasicType.SByte);
            case "Convert.ToDecimal":
            case "Decimal.Parse":
            case "decimal.Parse":
                return TypeNames.GetName(BasicType.Decimal);
            default:
                return "";
        }
    }

    /// <summary>
    /// Matched exactly and case-sensitively by IsCastOperator and IsCastTypeArgument.
    /// </summary>
    public static readonly List<string> CastOperators = new List<string>() { "CType", "CTypeDynamic", "DirectCast", "TryCast" };
    /// <summary>
    /// The list order sets the order of the first pass in ConvertConversionFunctions. Each entry
    /// needs a case in GetConversionTypeName and GetConversionType.
    /// </summary>
    private static readonly List<string> ConversionFunctions = new List<string>() { "CInt", "CUInt", "CLng", "CULng", "CShort", "CUShort", "CBool", "CStr", "CDbl", "CSng", "CChar", "CDate", "CByte", "CSByte", "CDec" };
    /// <summary>
    /// Each entry is pushed onto the lambda stack, and "End " plus the entry is the line that pops
    /// it.
    /// </summary>
    private static readonly List<string> LambdaKeywords = new List<string>() { "Function", "Sub" };
    /// <summary>
    /// Each entry, once "System." is removed, has a case in GetConvertMethodTypeName.
    /// </summary>
    public static readonly List<string> ConvertMethods = new List<string>() { "Convert.ToInt32", "Convert.ToUInt32", "Convert.ToInt64", "Convert.ToUInt64", "Convert.ToInt16", "Convert.ToUInt16", "Convert.ToBoolean", "Convert.ToString", "Convert.ToDouble", "Convert.ToSingle", "Convert.ToChar", "Convert.ToDateTime", "Convert.ToByte", "Convert.ToSByte", "Convert.ToDecimal", "System.Convert.ToInt32", "System.Convert.ToUInt32", "System.Convert.ToInt64", "System.Convert.ToUInt64", "System.Convert.ToInt16", "System.Convert.ToUInt16", "System.Convert.ToBoolean", "System.Convert.ToString", "System.Convert.ToDouble", "System.Convert.ToSingle", "System.Convert.ToChar", "System.Convert.ToDateTime", "System.Convert.ToByte", "System.Convert.ToSByte", "System.Convert.ToDecimal", "int.Parse", "uint.Parse", "long.Parse", "ulong.Parse", "short.Parse", "ushort.Parse", "bool.Parse", "double.Parse", "float.Parse", "char.Parse", "byte.Parse", "sbyte.Parse", "decimal.Parse", "Int32.Parse", "UInt32.Parse", "Int64.Parse", "UInt64.Parse", "Int16.Parse", "UInt16.Parse", "Boolean.Parse", "Double.Parse", "Single.Parse", "Char.Parse", "DateTime.Parse", "Byte.Parse", "SByte.Parse", "Decimal.Parse", "System.Int32.Parse", "System.UInt32.Parse", "System.Int64.Parse", "System.UInt64.Parse", "System.Int16.Parse", "System.UInt16.Parse", "System.Boolean.Parse", "System.Double.Parse", "System.Single.Parse", "System.Char.Parse", "System.DateTime.Parse", "System.Byte.Parse", "System.SByte.Parse", "System.Decimal.Parse" };
}
