/*
 * Rewrites single lines of source text, already partly turned into VB syntax, so that more C#
 * forms become their VB equivalents: conversion and Parse calls become VB conversion keywords,
 * enum bodies are split into one member per line, event `+=`/`-=` and null-checked event calls are
 * reshaped, method names used as values gain AddressOf, and resource and settings references are
 * remapped. Most methods take the line by ref and rewrite it in place, reporting through `handled`
 * flags or return values whether they consumed it. They read shared state from Options.Current,
 * TypeRegistry.Current and ProjectInfo.Current, and the looping methods stop early when
 * App.CancelRequested is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace InstantVB
{
    internal static partial class StatementConverter
    {
        /// <summary>
        /// Maps each Convert.ToX call to its VB conversion keyword, so a Convert.ToInt32 call
        /// becomes a CInt call. For every target type the System-qualified spelling is tried before
        /// the short one, so a qualified call is rewritten as a whole before the shorter pattern is
        /// looked for; the 30 replacements run in a fixed sequence on the same line.
        /// </summary>
        public static void ConvertConvertCalls(ref string line)
        {
            // Every pattern below contains a dot, so a line without one cannot match and all
            // replacements are skipped.
            if (line.IndexOf('.') == -1)
            {
                return;
            }
            // Second cheap guard: both spellings share the Convert.To text, so if it is absent
            // none of the calls can be present.
            if (TextSearch.Find(line, "Convert.To") == -1)
            {
                return;
            }
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToBoolean", "CBool", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToBoolean", "CBool", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToByte", "CByte", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToByte", "CByte", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToChar", "CChar", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToChar", "CChar", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToDateTime", "CDate", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToDateTime", "CDate", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToDecimal", "CDec", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToDecimal", "CDec", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToDouble", "CDbl", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToDouble", "CDbl", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToInt16", "CShort", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToInt16", "CShort", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToInt32", "CInt", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToInt32", "CInt", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToInt64", "CLng", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToInt64", "CLng", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToSingle", "CSng", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToSingle", "CSng", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToString", "CStr", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToString", "CStr", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToSByte", "CSByte", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToSByte", "CSByte", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToUInt16", "CUShort", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToUInt16", "CUShort", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToUInt32", "CUInt", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToUInt32", "CUInt", 1);
            CallRewriter.ReplaceCall(ref line, "System.Convert.ToUInt64", "CULng", 1);
            CallRewriter.ReplaceCall(ref line, "Convert.ToUInt64", "CULng", 1);
        }

        /// <summary>
        /// Maps TypeName.Parse calls to VB conversion keywords in the same way. Besides the .NET
        /// type names it also lists the VB keyword spellings (Date, Short, Integer, Long, UShort,
        /// UInteger, ULong), so a line whose type names were already turned into VB still matches.
        /// Unlike the Convert method there is no text guard beyond the dot check, so every pattern
        /// is tried on any line that contains a dot.
        /// </summary>
        public static void ConvertParseCalls(ref string line)
        {
            if (line.IndexOf('.') == -1)
            {
                return;
            }
            CallRewriter.ReplaceCall(ref line, "System.Boolean.Parse", "CBool", 1);
            CallRewriter.ReplaceCall(ref line, "Boolean.Parse", "CBool", 1);
            CallRewriter.ReplaceCall(ref line, "System.Byte.Parse", "CByte", 1);
            CallRewriter.ReplaceCall(ref line, "Byte.Parse", "CByte", 1);
            CallRewriter.ReplaceCall(ref line, "System.Char.Parse", "CChar", 1);
            CallRewriter.ReplaceCall(ref line, "Char.Parse", "CChar", 1);
            CallRewriter.ReplaceCall(ref line, "System.DateTime.Parse", "CDate", 1);
            CallRewriter.ReplaceCall(ref line, "DateTime.Parse", "CDate", 1);
            CallRewriter.ReplaceCall(ref line, "Date.Parse", "CDate", 1);
            CallRewriter.ReplaceCall(ref line, "System.Decimal.Parse", "CDec", 1);
            CallRewriter.ReplaceCall(ref line, "Decimal.Parse", "CDec", 1);
            CallRewriter.ReplaceCall(ref line, "System.Double.Parse", "CDbl", 1);
            CallRewriter.ReplaceCall(ref line, "Double.Parse", "CDbl", 1);
            CallRewriter.ReplaceCall(ref line, "System.Int16.Parse", "CShort", 1);
            CallRewriter.ReplaceCall(ref line, "Int16.Parse", "CShort", 1);
            CallRewriter.ReplaceCall(ref line, "Short.Parse", "CShort", 1);
            CallRewriter.ReplaceCall(ref line, "System.Int32.Parse", "CInt", 1);
            CallRewriter.ReplaceCall(ref line, "Int32.Parse", "CInt", 1);
            CallRewriter.ReplaceCall(ref line, "Integer.Parse", "CInt", 1);
            CallRewriter.ReplaceCall(ref line, "System.Int64.Parse", "CLng", 1);
            CallRewriter.ReplaceCall(ref line, "Int64.Parse", "CLng", 1);
            CallRewriter.ReplaceCall(ref line, "Long.Parse", "CLng", 1);
            CallRewriter.ReplaceCall(ref line, "System.Single.Parse", "CSng", 1);
            CallRewriter.ReplaceCall(ref line, "Single.Parse", "CSng", 1);
            CallRewriter.ReplaceCall(ref line, "System.SByte.Parse", "CSByte", 1);
            CallRewriter.ReplaceCall(ref line, "SByte.Parse", "CSByte", 1);
            CallRewriter.ReplaceCall(ref line, "System.UInt16.Parse", "CUShort", 1);
            CallRewriter.ReplaceCall(ref line, "UInt16.Parse", "CUShort", 1);
            CallRewriter.ReplaceCall(ref line, "UShort.Parse", "CUShort", 1);
            CallRewriter.ReplaceCall(ref line, "System.UInt32.Parse", "CUInt", 1);
            CallRewriter.ReplaceCall(ref line, "UInt32.Parse", "CUInt", 1);
            CallRewriter.ReplaceCall(ref line, "UInteger.Parse", "CUInt", 1);
            CallRewriter.ReplaceCall(ref line, "System.UInt64.Parse", "CULng", 1);
            CallRewriter.ReplaceCall(ref line, "UInt64.Parse", "CULng", 1);
            CallRewriter.ReplaceCall(ref line, "ULong.Parse", "CULng", 1);
        }

        /// <summary>
        /// Turns one line of an enum body into VB enum members, writing each comma-separated member
        /// on its own output line at the line's indentation. Blank lines and lines holding only a
        /// brace are left untouched with handled false, so the caller must deal with them;
        /// otherwise handled becomes true and the caller's trailingComment is consumed.
        /// </summary>
        public static void SplitEnumMembers(string line, StringBuilder output, ref string trailingComment, bool addPrefix, string prefix, out bool handled)
        {
            handled = false;
            if (line.Trim().Length > 0 && line.Trim() != "{" && line.Trim() != "}")
            {
                string indenting = CodeText.GetIndent(line);
                // The prefix is written first on its own line; without implicit line continuation
                // it needs a trailing " _" so the next output line is read as part of the same
                // statement.
                if (addPrefix)
                {
                    if (Options.Current.ImplicitLineContinuation)
                    {
                        output.Append("\r\n" + indenting + prefix);
                    }
                    else
                    {
                        output.Append("\r\n" + indenting + prefix + " _");
                    }
                }
                bool isLineIf;
                // The line passes through the general line preparation and operator conversion
                // before it is split, so the member names and values seen below are already in
                // converted form.
                LineConverter.PrepareLine(ref line, out isLineIf);
                ExpressionConverter.ConvertOperators(ref line, isLineIf);
                // Trailing commas and spaces are trimmed first so the final member of the enum
                // does not leave an empty item after the split.
                foreach (string attribute in CodeText.Split(line.TrimEnd(new char[] { ',', ' ' }), ',', false))
                { //can't call StringSplitOptions as I will lose "" on empty items
                    string addition = attribute.Trim();
                    string comment, variableName;
                    // A member starting with '[' carries an attribute; ExtractAttribute strips it
                    // from the member text and hands back the text to emit in `comment`, while its
                    // other outputs are not used here.
                    if (TextSearch.StartsWith(addition, '['))
                    {
                        string csComment;
                        bool hasCSComment;
                        string csVariableName;
                        ExtractAttribute(ref addition, out comment, out csComment, out hasCSComment, out csVariableName);
                    }
                    else
                    {
                        comment = "";
                    }
                    // Literals and casts in the member's value are converted before the '=' is
                    // located, so the char-literal test below sees the converted literal form.
                    ExpressionConverter.ConvertLiterals(ref addition);
                    ExpressionConverter.ConvertCasts(ref addition, null, -1, true);
                    int i = addition.IndexOf('=');
                    if (i > -1)
                    {
                        variableName = addition.Substring(0, i).Trim();
                        string className = addition.Substring(i + 1).Trim();
                        // A member whose value is a character literal gets the literal wrapped in
                        // AscW, giving the enum member the character's numeric code instead of a
                        // Char value; for example "Tab = <char literal>" becomes "Tab = AscW(<char
                        // literal>)". The text before '=' is kept as it was, but any spacing after
                        // '=' is replaced by a single space.
                        if (CodeText.IsCharLiteral(className))
                        {
                            addition = addition.Substring(0, i) + "= AscW(" + className + ")";
                        }
                    }
                    else
                    {
                        variableName = addition;
                    }
                    // Only the member name is tested, so a keyword appearing in the value part
                    // does not trigger the escape.
                    if (Keywords.IsKeyword(variableName))
                    {
                        //Escape keyword:
                        addition = CodeText.ReplaceWord(addition, variableName, "@" + variableName, false, true);
                    }
                    // The attribute text goes on its own line above its member, again with " _"
                    // when continuation must be explicit.
                    if (comment.Length > 0)
                    {
                        output.Append("\r\n" + indenting + comment + (Options.Current.ImplicitLineContinuation ? "" : " _"));
                    }
                    // Every piece written starts with a line break, so the output for this line
                    // begins on a new line after whatever the builder already holds.
                    output.Append("\r\n" + indenting + addition);
                }
                // The trailing comment is attached after the last member and then cleared through
                // the ref parameter, so the caller does not write it a second time.
                if (trailingComment.Length > 0)
                {
                    output.Append(" " + App.CommentMarker + trailingComment);
                    trailingComment = "";
                }
                handled = true;
            }
        }
        /// <summary>
        /// Rewrites one reference to an event member at `position`, where `variable` is the member
        /// with its optional qualifier. Handles `+=` and `-=` as AddHandler and RemoveHandler,
        /// removes a null test on the event when the guarded statement only invokes it (which may
        /// blank out neighbouring lines in `lines`), and otherwise renames the reference to
        /// memberName plus VbSyntax.EventSuffix. Lines that already start with AddHandler,
        /// RemoveHandler or RaiseEvent are left as they are. `position` may move when a surrounding
        /// New expression is collapsed.
        /// </summary>
        public static void ConvertEventReference(ref string line, string eventName, string memberName, string qualifier, ref int position, TypeScanner.TypeBlock typeBlock, List<string> lines, int lineIndex, out bool handled)
        {
            handled = false;
            string variable;
            if (qualifier.Length > 0)
            {
                variable = (qualifier + ("." + memberName));
            }
            else
            {
                variable = memberName;
            }
            if (!CodeText.MatchesAt(line, 0, VbSyntax.AddHandler, true, false, true) && (!CodeText.MatchesAt(line, 0, VbSyntax.RemoveHandler, true, false, true) && !CodeText.MatchesAt(line, 0, VbSyntax.RaiseEvent, true, false, true)))
            {
                int ispace;
                int ispace2;
                // The subscription must be the start of the statement: "    obj.Changed +=
                // OnChanged" becomes "    AddHandler obj.Changed, OnChanged", keeping the indent
                // and everything after the operator, trimmed.
                if (CodeText.MatchesAt(line, 0, variable + " +=", true, true, true))
                {
                    //Delegate Support:
                    ispace = CodeText.IndexOfCode(line, "+=", position, false, true);

                    line = CodeText.GetIndent(line) + VbSyntax.AddHandler + " " + variable + ", " + line.Substring(ispace + 2).Trim();
                    // When the type block has a pending event, the subscribed name is recorded as
                    // HandledEvent so that other code working on the same type block can see which
                    // event was wired.
                    if (typeBlock.PendingEvent.Length > 0)
                    {
                        typeBlock.HandledEvent = variable;
                    }
                    handled = true;
                    return;
                }
                else if (CodeText.MatchesAt(line, 0, variable + " -=", true, true, true))
                {
                    //Delegate Support:

                    ispace2 = CodeText.IndexOfCode(line, "-=", position, false, true);
                    line = CodeText.GetIndent(line) + VbSyntax.RemoveHandler + " " + variable + ", " + line.Substring(ispace2 + 2).Trim();
                    handled = true;
                    return;
                }
                else if (CodeText.MatchesAt(line, position + memberName.Length, "As", true, false, true))
                {
                    return;
                }
                string find;

                // The null-check path only runs when the line contains both "!=" and Nothing; the
                // first test is a quick character check before the two text searches.
                if (line.IndexOf('!') > -1 && TextSearch.Find(line, "!=") > -1 && TextSearch.Find(line, "Nothing") > -1)
                {
                    // Reversed comparisons in four spacings are normalised to "variable !=
                    // Nothing", and "If(" to "If (", so the exact string comparisons below catch
                    // every form.
                    line = CodeText.ReplaceWord(line, "Nothing != " + variable, variable + " != Nothing", true, true);
                    line = CodeText.ReplaceWord(line, "Nothing!=" + variable, variable + " != Nothing", true, true);
                    line = CodeText.ReplaceWord(line, "Nothing!= " + variable, variable + " != Nothing", true, true);
                    line = CodeText.ReplaceWord(line, "Nothing !=" + variable, variable + " != Nothing", true, true);
                    line = CodeText.ReplaceWord(line, "If(", "If (", true, true);

                    bool onSameLine = false;
                    bool rightSide = false;
                    bool leftSide = false;
                    string code = line.TrimStart();
                    // onSameLine means the whole If tests just this event; otherwise the test may
                    // be one operand of an && chain, on its right (rightSide) or on its left
                    // (leftSide).
                    if (TextSearch.StartsWithText(code, "If") || TextSearch.StartsWithText(code, "If ("))
                    {
                        onSameLine = code == "If " + variable + " != Nothing Then" ||
                                code == "If (" + variable + " != Nothing) Then";
                        if (!onSameLine)
                        {
                            rightSide = line.Contains(" && " + variable + " != Nothing");
                            leftSide = line.Contains(variable + " != Nothing && ");
                        }
                    }
                    if (onSameLine || rightSide || leftSide)
                    {
                        bool curlies = false;
                        int openCurly = -1;
                        int closeCurly = -1;
                        // The statements after the If are examined before anything changes: the
                        // guarded statement must be a single line, either bare or alone inside
                        // braces, and no Else or else-if may follow it, because removing the guard
                        // would leave that branch without its condition.
                        int iLine = LineList.NextCodeLine(lines, lineIndex + 1);
                        if (iLine > -1)
                        {
                            bool bail = false;
                            // With braces, the guarded statement is the first code line after "{"
                            // and the very next code line must be "}"; a block with more
                            // statements, or a missing statement, sets bail.
                            if (CodeText.MatchesAt(lines[iLine], 0, '{', true))
                            {
                                openCurly = iLine;
                                iLine = LineList.NextCodeLine(lines, iLine + 1);
                                if (iLine > -1)
                                {
                                    closeCurly = LineList.NextCodeLine(lines, iLine + 1);
                                    if (closeCurly > -1 && CodeText.MatchesAt(lines[closeCurly], 0, '}', true))
                                    {
                                        int endIf = LineList.NextCodeLine(lines, closeCurly + 1);
                                        if (endIf > -1)
                                        {
                                            if (CodeText.MatchesAt(lines[endIf], 0, CsSyntax.Else, true, true, true) || CodeText.MatchesAt(lines[endIf], 0, CsSyntax.ElseIf, true, true, true))
                                            {
                                                bail = true;
                                            }
                                        }
                                        // curlies is set even when an Else follows, but bail then
                                        // keeps the braces from being touched.
                                        curlies = true;
                                    }
                                    else
                                    {
                                        bail = true;
                                    }
                                }
                                else
                                {
                                    bail = true;
                                }
                            }
                            else
                            {
                                // Without braces the guarded statement is the line right after the
                                // If, and only the line after that is checked for Else.
                                int nextLine = LineList.NextCodeLine(lines, iLine + 1);
                                if (nextLine > -1)
                                {
                                    if (CodeText.MatchesAt(lines[nextLine], 0, CsSyntax.Else, true, true, true) || CodeText.MatchesAt(lines[nextLine], 0, CsSyntax.ElseIf, true, true, true))
                                    {
                                        bail = true;
                                    }
                                }
                            }
                            if (!bail)
                            {
                                // The guarded line must invoke the event: a direct call or .Invoke
                                // call through either the event name or the qualified variable, or
                                // an assignment from a call to either (spaces are removed before
                                // that test).
                                if (CodeText.MatchesAt(lines[iLine], 0, eventName + "(", true, true, true) ||
                                     CodeText.MatchesAt(lines[iLine], 0, eventName + ".Invoke(", true, true, true) ||
                                     CodeText.MatchesAt(lines[iLine], 0, variable + "(", true, true, true) ||
                                     CodeText.MatchesAt(lines[iLine], 0, variable + ".Invoke(", true, true, true) ||
                                     TextSearch.RemoveSpaces(lines[iLine]).Contains("=" + eventName + "(") ||
                                     TextSearch.RemoveSpaces(lines[iLine]).Contains("=" + variable + "("))
                                {
                                    if (onSameLine)
                                    {
                                        // A lone null test is dropped entirely: the If line and,
                                        // for a braced block, both brace lines are overwritten
                                        // with the text "ignore", leaving only the invoking
                                        // statement.
                                        line = "ignore";
                                        //Get rid of Dynamic Keyword
                                        if (TextSearch.StartsWithText(lines[iLine], Markers.Dynamic))
                                        {
                                            lines[iLine] = lines[iLine].Substring(Markers.Dynamic.Length);
                                        }
                                        if (curlies)
                                        {
                                            lines[openCurly] = "ignore";
                                            lines[closeCurly] = "ignore";
                                        }
                                    }
                                    else if (rightSide)
                                    {
                                        // In an && chain only this clause is removed; for example
                                        // "If (x != Nothing && Changed != Nothing) Then" becomes
                                        // "If (x != Nothing) Then".
                                        line = line.Replace(" && " + variable + " != Nothing", "");
                                    }
                                    else if (leftSide)
                                    {
                                        line = line.Replace(variable + " != Nothing && ", "");
                                    }
                                    handled = true;
                                    return;
                                }
                            }
                        }
                    }
                }

                // Any reference not handled above falls through to here, including null tests
                // whose following lines did not qualify: the name at `position` is replaced by the
                // name plus the event suffix, and the rest of the line keeps its place.
                find = memberName + VbSyntax.EventSuffix;
                line = CodeText.ReplaceRange(line, position, memberName.Length, find);
                // When the suffixed name is the only content of a round-bracket group and the word
                // before that group is preceded by New, the whole "New Word(name)" expression
                // collapses to the suffixed name alone, and `position` moves to where New began so
                // the caller's index stays on the rewritten text.
                if (Brackets.IsInside(line, position, BracketType.Round))
                {
                    int iOpenParens = Brackets.FindEnclosingOpen(line, position, BracketType.Round);
                    if (iOpenParens == -1)
                    {
                        return;
                    }

                    int iCloseParense = Brackets.FindClose(line, iOpenParens);
                    if (iCloseParense == -1)
                    {
                        return;
                    }

                    if (Brackets.GetContents(line, iOpenParens, iCloseParense) == find)
                    {
                        string word = Words.WordEndingAt(line, iOpenParens - 1);
                        if (word.Length > -1)
                        {
                            int iWord = TextSearch.LastIndexBefore(line, word, iOpenParens);
                            if (CodeText.MatchesBefore(line, iWord - 1, "New", true, false, true))
                            {
                                int iNew = TextSearch.LastIndexBefore(line, "New", iWord);
                                position = iNew;
                                line = CodeText.ReplaceRange(line, iNew, 1 + iCloseParense - iNew, find);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds AddressOf in front of methodName wherever the line uses it as a value rather than
        /// calling or declaring it. "=name" is first spaced to "= name" so the end-of-line test
        /// below and the checks in InsertAddressOf see a uniform form.
        /// </summary>
        public static void AddAddressOf(ref string line, string methodName, bool checkType, string typeName, Scope scope)
        {
            line = CodeText.ReplaceAll(line, "=" + methodName, "= " + methodName, false, false, true);
            line = CodeText.ReplaceAll(line, "=" + VbSyntax.Me + "." + methodName, "= " + VbSyntax.Me + "." + methodName, false, false, true);
            int i;
            // At class level, a line that ends by assigning the bare or Me-qualified method name,
            // such as a field initialiser "... = Run", gets "AddressOf " inserted two characters
            // after the last '=', skipping the "= " that was just normalised. This case always
            // returns, even when the name is a known type and nothing is inserted.
            if ((scope == Scope.ClassLevel))
            {
                if ((TextSearch.EndsWithText(line, "= " + methodName) || TextSearch.EndsWithText(line, ("= " + (VbSyntax.Me + ("." + methodName))))))
                {
                    if ((!TypeRegistry.Current.IsKnownType(methodName)))
                    {
                        int equalsSign = line.LastIndexOf('=');
                        line = line.Insert((equalsSign + 2), (VbSyntax.AddressOf + " "));
                    }
                    return;
                }
            }
            // Otherwise every code occurrence of the name is offered to InsertAddressOf in turn;
            // it moves `i` past any inserted keyword so the next search starts after the name just
            // handled, not back on it.
            i = -1;
            while (((i = CodeText.IndexOfCode(line, methodName, (i + 1), false, true)) > -1))
            {
                if (App.CancelRequested)
                {
                    return;
                }
                InsertAddressOf(ref line, ref i, methodName, scope, checkType, typeName);
            }
        }

        /// <summary>
        /// Decides whether the method name at `position` is a reference to a method used as a value
        /// and, if so, inserts "AddressOf " before the name or before its qualifier or cast.
        /// Returns true only when it inserted the keyword, and then advances `position` by the
        /// keyword length plus one so it still points at the name. `scope` controls which forms are
        /// considered: Global needs a qualified name, Local an unqualified one, and ClassLevel
        /// takes both and also accepts a Me qualifier.
        /// </summary>
        public static bool InsertAddressOf(ref string line, ref int position, string methodName, Scope scope, bool checkType, string typeName)
        {
            char luckyCharacter = CodeText.NextNonSpace(line, position + methodName.Length);
            // A following '[' or '.' means the name is being indexed or a member is being read
            // from it, so it is not a bare method reference.
            if (luckyCharacter == '[' || luckyCharacter == '.')
            {
                return false;
            }
            // A following '(' normally means a call, which is rejected. The one exception is a
            // generic argument list "(Of ...)": after it, a further '(' is again a call, and a ')'
            // that closes a CType, DirectCast, TryCast or CTypeDynamic call is also rejected.
            if (luckyCharacter == '(')
            {
                int x = line.IndexOf('(', position + methodName.Length);
                if (CodeText.MatchesAt(line, x, "(Of ", false, true, true))
                {
                    int closeParen = Brackets.FindClose(line, x);
                    if (closeParen == -1)
                    {
                        return false;
                    }
                    if (closeParen + 1 < line.Length)
                    {
                        char nextChar = CodeText.NextNonSpace(line, closeParen + 1);
                        if (nextChar == '(')
                        {
                            return false;
                        }
                        else if (nextChar == ')')
                        {
                            int iLastParen = line.IndexOf(')', closeParen + 1);
                            int openParen = Brackets.FindOpen(line, iLastParen);
                            string castword = openParen > 0 ? line.Substring(0, openParen).TrimEnd() : "";
                            if (openParen > 0
                                && (CodeText.MatchesBefore(castword, -1, "CType", false, false, true)
                                || CodeText.MatchesBefore(castword, -1, "DirectCast", false, false, true)
                                || CodeText.MatchesBefore(castword, -1, "TryCast", false, false, true)
                                || CodeText.MatchesBefore(castword, -1, "CTypeDynamic", false, false, true)))
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            string reservedText;
            int imod = position;

            // bStatic is true when the name is preceded by a qualifier; the checks for that case
            // assume the dot sits right before the name, so the qualifier ends at position - 2.
            bool bStatic = Words.IsQualified(line, position);
            if (scope == Scope.Global && !bStatic)
            {
                return false;
            }
            if (scope == Scope.Local && bStatic)
            {
                return false;
            }

            if (bStatic)
            {
                reservedText = Words.WordEndingAt(line, (position - 2));
                if (reservedText.Length > 0)
                {
                    // A qualifier accepted as the expected type, as Me at class level, or as a
                    // variable whose registered type matches typeName, makes imod point at the
                    // start of that qualifier, so the keyword goes before "Qualifier.Name" rather
                    // than between them. A variable of unknown or different type rejects the
                    // occurrence.
                    if (checkType && (reservedText == typeName ||
                        TypeNames.AreEquivalent(reservedText, typeName)))
                    {
                        imod = position - reservedText.Length - 1;
                    }
                    else if (scope == Scope.ClassLevel && reservedText == VbSyntax.Me)
                    {
                        imod = position - reservedText.Length - 1;
                    }
                    else
                    {
                        string type = TypeRegistry.Current.GetVariableType(reservedText);
                        if (type.Length > 0)
                        {
                            if (type == typeName || TypeNames.AreEquivalent(type, typeName))
                            {
                                imod = position - reservedText.Length - 1;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else if (line[position - 2] == ')' && !checkType)
                {
                    int iOpeningParen = Brackets.FindOpen(line, (position - 2));
                    if (iOpeningParen > -1)
                    {
                        if (iOpeningParen > 0)
                        {
                            string preceding = line.Substring(0, iOpeningParen);
                            if (CodeText.MatchesBefore(preceding, -1, "CType", false, false, true))
                            {
                                imod = iOpeningParen - "CType".Length;
                            }
                            else if (CodeText.MatchesBefore(preceding, -1, "DirectCast", false, false, true))
                            {
                                imod = iOpeningParen - "DirectCast".Length;
                            }
                            else if (CodeText.MatchesBefore(preceding, -1, "TryCast", false, false, true))
                            {
                                imod = iOpeningParen - "TryCast".Length;
                            }
                            else if (CodeText.MatchesBefore(preceding, -1, "CTypeDynamic", false, false, true))
                            {
                                imod = iOpeningParen - "CTypeDynamic".Length;
                            }
                            else
                            {
                                return false;
                            }
                            if (imod > -1)
                            {
                                string[] iArgs = CodeText.Split(Brackets.GetContents(line, iOpeningParen), ',', false);
                                if (iArgs.Length == 2)
                                {
                                    if (iArgs[1].Trim() != typeName && !TypeNames.AreEquivalent(iArgs[1].Trim(), typeName))
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                // A qualified name that begins the line is the start of the statement itself, such
                // as a call statement, not a value being passed.
                if (CodeText.MatchesAt(line, 0, reservedText + "." + methodName, true, false, true))
                {
                    return false;
                }
            }
            else
            {
                // An unqualified name at the very start of the line is likewise a statement, not a
                // value.
                if (CodeText.MatchesAt(line, 0, methodName, true, false, true))
                {
                    return false;
                }
                // A name that matches a keyword is still accepted when directly followed by ')' or
                // ',', that is when it stands as an argument; in any other position it is taken as
                // the keyword and skipped.
                switch (luckyCharacter)
                {
                    case ')':
                    case ',':
                        break;
                    default:
                        if (Keywords.IsKeyword(methodName))
                        {
                            return false;
                        }
                        break;
                }
                // A name that is also a known type is treated as the type, not as a method.
                if (TypeRegistry.Current.IsKnownType(methodName))
                {
                    return false;
                }
            }
            // The insertion needs at least two characters before imod, so a name at index 0 or 1
            // never gets the keyword.
            if ((imod - 1) > 0)
            {
                string previous = line.Substring(0, imod).TrimEnd();
                if (!CodeText.MatchesBefore(previous, -1, VbSyntax.AddressOf, false, false, true))
                {
                    // The keyword is withheld when it is already there, or when the surrounding
                    // text marks a declaration or type use: New, "(Of", " As" before the name or
                    // directly after it, an access modifier, or a NameOf( argument.
                    if (!(CodeText.MatchesBefore(previous, -1, "New", false, false, true) || TextSearch.EndsWithText(previous, "(Of") || TextSearch.EndsWithText(previous, " As") || CodeText.MatchesAt(line, position + methodName.Length, " As", false, true, true) || TextSearch.EndsWithText(previous, "Private") || TextSearch.EndsWithText(previous, "Public") || TextSearch.EndsWithText(previous, "Friend") || TextSearch.EndsWithText(previous, "Protected") || CodeText.MatchesBefore(previous, -1, "NameOf(", false, false, true)))
                    {
                        // Example: for an unqualified local name Bar in "Foo(x, Bar)", the
                        // following character is ')', nothing before it blocks the insertion, and
                        // the line becomes "Foo(x, AddressOf Bar)".
                        line = line.Insert(imod, (VbSyntax.AddressOf + " "));
                        position = position + (VbSyntax.AddressOf.Length + 1);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the round-bracket group that ends right before the assignment operator at
        /// assignmentIndex and returns it in `trailing`; for example "x(3) = y" becomes "x = y"
        /// with trailing "(3)". If the line still has a line comment after the cut, that comment
        /// moves into `trailing` with its placeholders restored, and the line is cut before it.
        /// When nothing is removed, trailing stays empty and the line is unchanged.
        /// </summary>
        public static void ExtractTrailingParentheses(ref string line, ref int assignmentIndex, Dictionary<string, string> placeholders, out string trailing)
        {
            trailing = "";
            if ((assignmentIndex > -1) &&
                (CodeText.PreviousNonSpace(line, (assignmentIndex - 1)) == ')'))
            {
                // PreviousNonSpace has already confirmed that ')' is the last non-space character
                // before the operator, so the last ')' at or before that point is the one that
                // closes the group.
                int closeParen = line.LastIndexOf(')', (assignmentIndex - 1));
                int openParen = Brackets.FindOpen(line, closeParen);
                if ((openParen > -1))
                {
                    trailing = line.Substring(openParen, ((1 + closeParen) - openParen));
                    line = (line.Substring(0, openParen) + line.Substring((closeParen + 1)));
                    int comment = CodeText.IndexOfCodeText(line, CsSyntax.LineComment, 0, true);
                    if (comment > -1)
                    {
                        trailing = (trailing + (" " + line.Substring(comment)));
                        RestorePlaceholders(ref trailing, placeholders);
                        line = line.Substring(0, comment).TrimEnd();
                    }
                    // Cutting the group shifts everything after it to the left, so the operator
                    // index is computed again rather than adjusted by hand.
                    assignmentIndex = Assignments.IndexOfAssignment(line);
                }
            }
        }
        /// <summary>
        /// Remaps Properties.Resources and Properties.Settings references to the VB My.Resources
        /// and My.Settings forms. The root-namespace-qualified spellings are replaced first, so the
        /// whole prefix is absorbed by a single replacement. Bare "Resources." and "Settings." are
        /// remapped only when implicitProperties is set and a root namespace is known. Inside a
        /// namespace named Properties or containing ".Properties", the Culture, ResourceManager and
        /// Settings.Default members are remapped as well.
        /// </summary>
        public static void ConvertMyNamespace(ref string line, TypeScanner.TypeBlock typeBlock, bool implicitProperties)
        {
            // Every pattern ends with a dot, so a line without a dot is left unchanged.
            if ((line.IndexOf('.') > -1))
            {
                if (ProjectInfo.Current.RootNamespace.Length > 0)
                {
                    line = CodeText.ReplaceWord(line, (ProjectInfo.Current.RootNamespace + ".Properties.Resources."), "My.Resources.", true, true);
                    line = CodeText.ReplaceWord(line, (ProjectInfo.Current.RootNamespace + ".Properties.Settings."), "My.Settings.", true, true);
                    if (implicitProperties)
                    {
                        line = CodeText.ReplaceWord(line, "Resources.", "My.Resources.", true, true);
                        line = CodeText.ReplaceWord(line, "Settings.", "My.Settings.", true, true);
                    }
                }
                line = CodeText.ReplaceWord(line, "Properties.Resources.", "My.Resources.", true, true);
                line = CodeText.ReplaceWord(line, "Properties.Settings.", "My.Settings.", true, true);
                if (typeBlock != null)
                {
                    if ((typeBlock.Namespace == "Properties" || CodeText.IndexOfCode(typeBlock.Namespace, ".Properties", 0, false, true) > -1))
                    {
                        line = CodeText.ReplaceWord(line, "Resources.Culture.", "My.Resources.Culture.", true, true);
                        line = CodeText.ReplaceWord(line, "Resources.ResourceManager.", "My.Resources.ResourceManager.", true, true);
                        line = CodeText.ReplaceWord(line, "Settings.Default.", "My.Settings.Default.", true, true);
                    }
                }
            }
        }
        /// <summary>
        /// Finds array initialisers, a '{' whose previous non-space character is ']', and hands
        /// each one to ConvertInitializer with the word before the matching '[' as the element
        /// type. The search resumes after the brace just handled on the line as ConvertInitializer
        /// left it, and it stops at the first '{' not preceded by ']'.
        /// </summary>
        public static void ConvertArrayInitializers(ref string line)
        {
            int i = -1;
            while (((i = CodeText.IndexOfCode(line, "{", (i + 1), false, true)) > -1) && (CodeText.PreviousNonSpace(line, (i - 1)) == ']'))
            {
                if (App.CancelRequested)
                {
                    return;
                }
                //Array initialiser:
                int iCloseBracket = line.LastIndexOf(']', (i - 1));
                int iOpenBracket = Brackets.FindOpenSquare(line, iCloseBracket);
                if ((iOpenBracket > -1))
                {
                    // If no word ends right before '[', no element type is known and that brace is
                    // left unconverted.
                    string arrayType = Words.WordEndingAt(line, (iOpenBracket - 1)).TrimEnd();
                    if (arrayType.Length > 0)
                    {
                        int iClosingCurly = Brackets.FindClose(line, i);
                        LineConverter.ConvertInitializer(ref line, arrayType,
 InitializerKind.ArrayType, i, ref iClosingCurly);
                    }
                }
            }
        }
        /// <summary>
        /// Shortens resource names written as string literals. A ResourceManager constructor with
        /// at least two arguments whose first argument is a string literal keeps only the text
        /// after that literal's last dot; for example a first argument "App.Strings" becomes
        /// "Strings" and the remaining arguments are written back separated by ", ". The root
        /// namespace is then removed from the start of a GetManifestResourceStream name.
        /// </summary>
        public static void ConvertResourceNames(ref string line, string rootNamespace)
        {
            if (TextSearch.Find(line, "ResourceManager") > -1)
            {
                int iNewRM = CodeText.IndexOfCode(line, "New ResourceManager", 0, false, true);
                //Watch out for fully qualified System.Resources.ResourceManager with a "." namespace:
                if (iNewRM == -1)
                {
                    iNewRM = CodeText.IndexOfCode(line, "New System.Resources.ResourceManager", 0, false, true);
                }
                if (iNewRM > -1)
                {
                    int iOpenParen = line.IndexOf('(', iNewRM);
                    if (iOpenParen > -1)
                    {
                        string[] args = CodeText.Split(Brackets.GetArguments(line, iOpenParen), ',', false);
                        if (args.Length > 1)
                        {
                            string firstParam = args[0].Trim();
                            // Only a literal is shortened; a base name built from an expression is
                            // left alone.
                            if (firstParam[0] == '"')
                            {
                                int iLastDot = firstParam.LastIndexOf('.');
                                if (iLastDot > -1)
                                {
                                    // The substring after the last dot still ends with the closing
                                    // quote, so adding only the opening quote rebuilds a complete
                                    // literal.
                                    string converted = "\"" + firstParam.Substring(iLastDot + 1);
                                    for (int i = 1; (i < args.Length); i++)
                                    {
                                        converted = (converted + (", " + args[i].Trim()));
                                    }
                                    int iClose = Brackets.FindClose(line, iOpenParen);
                                    // The whole argument text between the parentheses is replaced,
                                    // so spacing in the original argument list is normalised.
                                    line = CodeText.ReplaceRange(line, (iOpenParen + 1), (iClose - iOpenParen - 1), converted);
                                }
                            }
                        }
                    }
                }
            }
            if (rootNamespace.Length > 0)
            {
                //GetManifestResourceStream("WindowsApplication1.Red-Ball.png") -> GetManifestResourceStream("Red-Ball.png")
                int iMRS = CodeText.IndexOfCode(line, ".GetManifestResourceStream(", 0, false, true);
                if (iMRS > -1)
                {
                    int iOpenParen = line.IndexOf('(', iMRS);
                    if (iOpenParen > -1)
                    {
                        // Only the first GetManifestResourceStream call on the line is checked,
                        // and only a literal that starts exactly with the root namespace followed
                        // by a dot.
                        if ((CodeText.MatchesAt(line, (iOpenParen + 1), ("\"" + (rootNamespace + ".")), false, true, true)))
                        {
                            // Removal starts one past the opening quote and covers the namespace
                            // plus its dot; for example, with a root namespace of three
                            // characters, four characters are removed and the quote is kept.
                            line = line.Remove((iOpenParen + 2), 1 + rootNamespace.Length);
                        }
                    }
                }
            }
        }
    }
}
