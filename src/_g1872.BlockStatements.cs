internal static partial class _g1872
{
    /// <summary>
    /// Sorts the line into a block-statement kind, then either handles it fully (braces, some
    /// breaks) or updates the block stack state._g1884 and rewrites line for the caller. handled
    /// becomes true only on the early returns that write or drop the line. Every other path returns
    /// with handled false and the possibly rewritten line. isBlockStatement reports the
    /// classification whether or not anything was written.
    /// </summary>
    private static void ConvertBlockStatement(ref string line, _g1882 state, out bool isBlockStatement, out bool handled, bool skipFlush, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, ref int position, ref _g1861 currentType, ref string trailingComment, ref bool continued, System.Collections.Generic.Dictionary<string, string> replacements, Copyright_LorriVik_g1070 directives)
    {
        // Default for all fall-through paths: the caller still owns the line and writes it.
        handled = false;

        // Each kind flag starts false. In brace-only mode only the two brace flags can be set, so
        // every keyword branch below is skipped.
        bool isGet = false;
        bool isSet = false;
        bool isAddAccessor = false;
        bool isRemoveAccessor = false;
        bool isTry = false;
        bool isCatch = false;
        bool isFinally = false;
        bool isElse = false;
        bool isDoWhile = false;
        bool isChecked = false;
        bool isUnchecked = false;
        bool isUnsafe = false;
        bool isOpeningBrace = false;
        bool isClosingBrace = false;
        bool isBreak = false;
        bool usesEnclosingBlock = false;

        string keyword = "";

        // When this state flag is set, only a bare brace counts as a block statement and the
        // classifier call is skipped.
        if (state.Copyright_LorriVik_g1895)
        {
            // Trailing semicolons and spaces are removed before comparing, so "};" and "} ;" both
            // count as a closing brace.
            string trimmed = line.TrimEnd(new char[] { ';', ' ' }).Trim();

            if (trimmed == "{")
            {
                isOpeningBrace = true;
                isBlockStatement = true;
            }
            else if (trimmed == "}")
            {
                isClosingBrace = true;
                isBlockStatement = true;
            }
            else
            {
                isBlockStatement = false;
            }
        }
        else
        {
            // The classifier sets isBlockStatement and the kind flags, may rewrite line and
            // keyword, and gets the block stack and state._g1897 by reference.
            _g1738._g1761(ref line, state._g1884, out isBlockStatement,
                ref isTry, ref isCatch, ref isFinally, ref isGet, ref isSet, ref isElse, ref isDoWhile, ref isChecked, ref isUnchecked, ref isUnsafe, ref isOpeningBrace, ref isClosingBrace, ref isBreak, ref usesEnclosingBlock,
                ref keyword, ref state._g1897, ref isAddAccessor, ref isRemoveAccessor);
        }

        if (isBlockStatement)
        {
            // Removes trailing semicolons and spaces from the kept line, so "break;" becomes
            // "break" before the keyword rewrites below.
            line = line.TrimEnd(new char[] { ';', ' ' });

            if (isOpeningBrace) // {
            {
                _g1852 currentBlock;

                if (state._g1884.Count > 0)
                {
                    currentBlock = state._g1884.Peek();
                }
                else
                {
                    // With an empty stack, a placeholder UnknownBlock is created only so the tests
                    // below can read its fields. It is never pushed.
                    currentBlock = new _g1852(_g1846.UnknownBlock, "", null as Copyright_LorriVik_g1070);
                }

                // A checked, unchecked or fixed block that is not yet waiting for its closing
                // brace takes this brace as its own. No new entry is pushed, so the later closing
                // brace pairs with that entry.
                if (state._g1884.Count > 0 && currentBlock._g1854 != _g428.WaitingForClosingBrace &&
                    (currentBlock._g1853 == _g1846.CheckedBlock || currentBlock._g1853 == _g1846.UncheckedBlock ||
                    currentBlock._g1853 == _g1846.FixedBlock))
                {
                    currentBlock._g1854 = _g428.WaitingForClosingBrace;
                }
                else if (state._g1884.Count == 0 || currentBlock._g1854 != _g428.WaitingOpeningBrace)
                {
                    // When state._g1888 is clear, or the top entry is a switch, the brace gets a
                    // plain UnknownBlock entry carrying the line's indent, and nothing is written.
                    if (!state._g1888 || (state._g1884.Count > 0 && currentBlock._g1853 == _g1846.SwitchBlock))
                    {
                        state._g1884.Push(new _g1852(_g1846.UnknownBlock, _g428.WaitingForClosingBrace, Copyright_LorriVik_g1155._g1162(line)));
                    }
                    else if (state._g1888)
                    {
                        // Otherwise an IfBlock entry is pushed and a line built from three keyword
                        // constants is written at the brace's indent. The matching closing brace
                        // then ends that construct.
                        string indent = Copyright_LorriVik_g1155._g1162(line);
                        state._g1884.Push(new _g1852(_g1846.IfBlock, _g428.WaitingForClosingBrace, indent));

                        output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + 
                            indent + Copyright_LorriVik_g1950.Copyright_LorriVik_g2110 + " " + 
                            Copyright_LorriVik_g1950._g2118 + " " + 
                            Copyright_LorriVik_g1950._g2092);
                    }
                }
                else if (currentBlock._g1854 == _g428.WaitingOpeningBrace)
                {
                    currentBlock._g1854 = _g428.WaitingForClosingBrace;
                }

                // A comment that trailed the brace is attached to the output and cleared, so it is
                // not written a second time by the caller.
                if (trailingComment.Length > 0)
                {
                    output.Append(" " + App._g16 + trailingComment);
                    trailingComment = "";
                }

                // An opening brace never produces a line of its own.
                handled = true;
                return;
            }
            else if (isClosingBrace) // }
            {
                if (state._g1884.Count > 0)
                {
                    // The call below fills pendingOutput. The first queued entry belongs to this
                    // brace, and any further entries are written after it.
                    System.Collections.Generic.Queue<_g1847> pendingOutput = new System.Collections.Generic.Queue<_g1847>();

                    // Given the brace's indent and the surrounding lines, this reports which kinds
                    // of scope the brace ends through the out flags.
                    _g1852.Copyright_LorriVik_g1860(Copyright_LorriVik_g1155._g1162(line),
                            lines, lineIndex, true, pendingOutput,
                            out bool endsType, out bool endsOtherType, out bool endsMember, out bool endsNamespace, out bool endsNestedScope, out bool endsCustomEvent, state);

                    // Leaving a member resets per-member state through ResetState before any
                    // generated text is written.
                    if (endsMember)
                    {
                        ResetState(state, replacements);

                        // For a custom event, a block of lines is generated from the strings in
                        // state._g1892, _g1893 and _g1894. All three are cleared afterwards.
                        if (endsCustomEvent)
                        {
                            // The position of "(" plus a keyword constant plus a space splits
                            // _g1892 into its leading text and an argument suffix. With -1, the
                            // whole string is used and the suffix stays empty.
                            int argumentsPosition = Copyright_LorriVik_g1155._g1191(state._g1892, "(" + Copyright_LorriVik_g1950._g2056 + " ", 0, false, true);
                            string argumentsSuffix, parameters;

                            if (argumentsPosition > -1)
                            {
                                argumentsSuffix = state._g1892.Substring(argumentsPosition);
                                parameters = _g1823._g106(state._g1892.Substring(0, argumentsPosition), _g756._g766(argumentsSuffix));
                            }
                            else
                            {
                                argumentsSuffix = "";
                                parameters = _g1823._g106(state._g1892, 0);
                            }

                            // Generated lines sit one level deeper than the closing brace: the
                            // brace's indent plus the _g1561 indent unit.
                            string indent = Copyright_LorriVik_g1155._g1162(line) + _g1561.Copyright_LorriVik_g1585;

                            // When no parameter list can be derived, a fixed sender/EventArgs pair
                            // is used and no suffix is appended.
                            if (parameters == null)
                            {
                                parameters = "ByVal sender As Object, ByVal e As EventArgs";
                            }
                            else
                            {
                                bool replaced = false;

                                // When the suffix ends in "EventArgs)", everything after the " As
                                // " found by _g1154 is replaced by the converted suffix minus its
                                // ")". If that is the last " As " in "ByVal sender As Object,
                                // ByVal e As X", the result is "ByVal sender As Object, ByVal e As
                                // " followed by the converted type.
                                if (argumentsSuffix.Length > 0 && Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(argumentsSuffix, "EventArgs)"))
                                {
                                    string argumentsType = _g786._g792(argumentsSuffix.Substring(0, argumentsSuffix.Length - 1));
                                    int asPosition = Copyright_LorriVik_g1145._g1154(parameters, " As ");

                                    if (asPosition > -1)
                                    {
                                        replaced = true;
                                        parameters = parameters.Substring(0, asPosition) + " As " + argumentsType;
                                    }
                                }

                                // If no " As " was found, or the suffix did not qualify, the
                                // suffix is appended unchanged.
                                if (!replaced)
                                {
                                    parameters += argumentsSuffix;
                                }
                            }

                            // Header line: the _g2072 keyword constant followed by the
                            // parenthesised parameter list.
                            output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 +
                                indent + Copyright_LorriVik_g1950._g2072 + "(" + parameters + ")");

                            // A body is generated only when one of the two target strings is
                            // non-empty; otherwise the header is followed directly by its End
                            // line.
                            if (state._g1893.Length > 0 || state._g1894.Length > 0)
                            {
                                string[] parameterList = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(parameters, ',');
                                string arguments = "";
                                string argumentsAfterSender = "";

                                // Builds two argument lists from the split parameters. arguments
                                // holds every name, and argumentsAfterSender leaves out the first.
                                // With three parameters, separators go before the 2nd and 3rd
                                // names in arguments, but only before the 3rd in
                                // argumentsAfterSender.
                                for (int index = 0; index < parameterList.Length; index++)
                                {
                                    if (index > 0)
                                    {
                                        arguments += ", ";
                                    }

                                    if (index > 1)
                                    {
                                        argumentsAfterSender += ", ";
                                    }

                                    // A name is taken from the text before " As ", passed through
                                    // _g786._g791. A parameter without " As " adds no name.
                                    int asIndex = Copyright_LorriVik_g1145._g1152(parameterList[index], " As ");
                                    if (asIndex > -1)
                                    {
                                        string parameterName = _g786._g791(parameterList[index].Substring(0, asIndex));
                                        arguments += parameterName;
                                        if (index > 0)
                                        {
                                            argumentsAfterSender += parameterName;
                                        }
                                    }
                                }

                                // _g1893 takes priority. _g1894 is used only when _g1893 is empty.
                                if (state._g1893.Length > 0)
                                {
                                    // When _g1893 starts with the keyword constant and a dot, a
                                    // call is written to "On" plus the text after the first dot,
                                    // without the first argument. For example, prefix plus
                                    // ".Changed" yields prefix plus ".OnChanged(...)".
                                    if (Copyright_LorriVik_g1145._g1149(state._g1893, Copyright_LorriVik_g1950.Copyright_LorriVik_g2045 + "."))
                                    {
                                        int dotPosition = state._g1893.IndexOf('.');
                                        string methodCall = Copyright_LorriVik_g1950.Copyright_LorriVik_g2045 + ".On" + state._g1893.Substring(dotPosition + 1);

                                        output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + 
                                            indent + _g1561.Copyright_LorriVik_g1585 + methodCall + "(" + argumentsAfterSender + ")");
                                    }
                                    else if ((state._g1893.IndexOf('.') == -1) || Copyright_LorriVik_g1145._g1149(state._g1893, Copyright_LorriVik_g1950._g2042 + "."))
                                    {
                                        // A name with no dot, or with the other prefix, is written
                                        // as a _g2072 statement naming the event and passing every
                                        // argument.
                                        string eventName = _g786._g791(state._g1893);

                                        output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 +
                                            indent + _g1561.Copyright_LorriVik_g1585 + Copyright_LorriVik_g1950._g2072 + " " + eventName + "(" + arguments + ")");
                                    }
                                }
                                else if (state._g1894.Length > 0)
                                {
                                    // The handler name is looked up through _g1687. If it resolves
                                    // to a member kind, its name is transformed by _g271._g294,
                                    // keeping any qualifier before the last dot. Otherwise the
                                    // text is used as stored.
                                    string handlerName = _g786._g791(state._g1894);
                                    _g1644 memberKind;

                                    Copyright_LorriVik_g1645._g1687(true, handlerName, true,
                                        state.Copyright_LorriVik_g1805, false, 0, out memberKind);

                                    string target;
                                    if (memberKind != _g1644.None)
                                    {
                                        int lastDot = state._g1894.LastIndexOf('.');
                                        if (lastDot > -1)
                                        {
                                            target = state._g1894.Substring(0, lastDot) + "." + _g271._g294(handlerName);
                                        }
                                        else
                                        {
                                            target = _g271._g294(handlerName);
                                        }
                                    }
                                    else
                                    {
                                        target = state._g1894;
                                    }

                                    // Writes a null-guarded call: an If line testing target, an
                                    // Invoke with every argument one level deeper, and End If.
                                    output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 +
                                        indent + _g1561.Copyright_LorriVik_g1585 + "If " + target + " IsNot Nothing Then");

                                    output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 +
                                        indent + _g1561.Copyright_LorriVik_g1585 + _g1561.Copyright_LorriVik_g1585 + target + ".Invoke(" + arguments +
                                        ")");

                                    output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + indent + _g1561.Copyright_LorriVik_g1585 + "End If");
                                }
                            }

                            // The generated block is closed with "End " plus the same keyword used
                            // in the header.
                            output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + indent + "End " + Copyright_LorriVik_g1950._g2072);

                            // Cleared so that the next custom event starts from empty strings.
                            state._g1892 = "";
                            state._g1893 = "";
                            state._g1894 = "";
                        }
                    }

                    // The first queued entry is the closing output for this brace itself.
                    _g1847 closing = pendingOutput.Dequeue();

                    // Scope bookkeeping runs only for entries flagged by _g1848 that carry
                    // non-empty text.
                    if (closing._g1848 && closing._g1849.Length > 0)
                    {
                        // For an "End If" entry, a nearby directive line found by _g1680 is
                        // written right after it and replaced with "ignore", so the main loop
                        // skips it. An "#End If" is also passed to directives._g1076, and the
                        // entry is adjusted through _g1850.
                        if (closing._g1849.Trim() == "End If")
                        {
                            if (Copyright_LorriVik_g1645.Copyright_LorriVik_g1680(lines, lineIndex, out int directiveLine))
                            {
                                output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + lines[directiveLine]);

                                if (lines[directiveLine].Trim() == "#End If")
                                {
                                    directives._g1076(lines[directiveLine].Trim());
                                    closing.Copyright_LorriVik_g1850();
                                }

                                lines[directiveLine] = "ignore";
                            }
                        }
                        else if (endsNamespace)
                        {
                            // Leaving a namespace clears the stored namespace field and calls
                            // _g1010._g1049.
                            state.Copyright_LorriVik_g1885 = "";
                            Copyright_LorriVik_g1010._g1049();
                        }
                        else if (endsType || endsOtherType)
                        {
                            // Leaving a type pops the type stack _g1883. currentType becomes the
                            // enclosing type, or null when none is left.
                            _g252._g256();
                            currentType = null;

                            if (state._g1883.Count > 0)
                            {
                                state._g1883.Pop();

                                if (state._g1883.Count > 0)
                                {
                                    currentType = state._g1883.Peek();
                                }
                            }

                            Copyright_LorriVik_g1010._g1049();
                        }
                        else if (endsNestedScope)
                        {
                            // _g1052 runs only while the _g1010 counter is above zero, so the
                            // counter is not driven below zero by this call.
                            if (Copyright_LorriVik_g1010.Copyright_LorriVik_g1050 > 0)
                            {
                                Copyright_LorriVik_g1010._g1052();
                            }
                        }
                    }

                    // With skipFlush set, _g857._g867 is not run on output before the closing text
                    // is written.
                    if (!skipFlush)
                    {
                        _g857._g867(output);
                    }

                    // Order matters: the closing text is written first, then the trailing comment
                    // is attached to it, then any remaining queued entries.
                    closing._g1851(output, directives);

                    if (trailingComment.Length > 0)
                    {
                        output.Append(" " + App._g16 + trailingComment);
                        trailingComment = "";
                    }

                    while (pendingOutput.Count > 0)
                    {
                        _g1847 next = pendingOutput.Dequeue();
                        next._g1851(output, directives);
                    }

                    // Both closing branches pass the stack count plus one to _g2191._g472.
                    _g2191._g472(state._g1884.Count + 1);

                    handled = true;
                    return;
                }
                else
                {
                    // A closing brace with an empty stack writes nothing and returns with handled
                    // false.
                    _g2191._g472(state._g1884.Count + 1);
                    return;
                }
            }
            else if (state._g1884.Count > 0)
            {
                // For kinds that use the enclosing block, that block's _g1858 text is written
                // first at this line's indent, when _g346._g387 finds a block and the text is
                // non-empty.
                if (usesEnclosingBlock)
                {
                    _g1852 enclosingBlock = _g346._g387(state._g1884);

                    if (enclosingBlock != null && enclosingBlock._g1858.Length > 0)
                    {
                        output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 +
                            Copyright_LorriVik_g1155._g1162(line) + enclosingBlock._g1858.TrimStart(new char[0]));
                    }
                }

                // A break is examined against its neighbours: _g1346 and _g1348 return an index at
                // or after or before the given one, or -1 when there is none.
                if (isBreak)
                {
                    int nextLine = Copyright_LorriVik_g1315._g1346(lines, lineIndex + 1);

                    if (nextLine > -1)
                    {
                        // If the next line starts with either of two keyword constants, and the
                        // previous line starts with neither of two others, the break is dropped
                        // entirely.
                        if (Copyright_LorriVik_g1155._g1167(lines[nextLine].Trim(), Copyright_LorriVik_g1950._g1974, false, true) ||
                            Copyright_LorriVik_g1155._g1167(lines[nextLine].Trim(), Copyright_LorriVik_g1950._g1983, false, true))
                        {
                            int previousLine = Copyright_LorriVik_g1315._g1348(lines, lineIndex - 1);

                            if (previousLine > -1 &&
                            !(Copyright_LorriVik_g1155._g1167(lines[previousLine].Trim(), Copyright_LorriVik_g1950._g2028, false, true) ||
                            Copyright_LorriVik_g1155._g1167(lines[previousLine].Trim(), Copyright_LorriVik_g1950._g1989, false, true)))
                            {
                                handled = true;
                                return;
                            }
                        }
                        else
                        {
                            // A break that directly precedes the closing brace of an open switch
                            // is also dropped. Any other break has its keyword replaced through
                            // _g1187.
                            if (state._g1884.Peek()._g1853 == _g1846.SwitchBlock && state._g1884.Peek()._g1854 == _g428.WaitingForClosingBrace &&
                            Copyright_LorriVik_g1145._g1147(lines[nextLine].TrimStart(new char[0]), '}'))
                            {
                                handled = true;
                                return;
                            }

                            Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g1970,
                                    Copyright_LorriVik_g1950._g2014, false, false, true);
                        }
                    }
                }
            }

            if (isElse) // else
            {
                // An else right after an "#If " line is pushed without the directives object.
                // Otherwise the entry receives it.
                int previousLine = Copyright_LorriVik_g1315._g1348(lines, lineIndex - 1);

                if (previousLine > -1 && Copyright_LorriVik_g1145._g1149(lines[previousLine].TrimStart(new char[0]), "#If "))
                {
                    state._g1884.Push(new _g1852(_g1846.ElseBlock, Copyright_LorriVik_g1155._g1162(line)));
                }
                else
                {
                    state._g1884.Push(new _g1852(_g1846.ElseBlock, Copyright_LorriVik_g1155._g1162(line), directives));
                }
            }
            else if (isTry) // try
            {
                // Setting state._g1888 makes the next unclaimed opening brace, unless the top
                // entry is a switch, push an IfBlock and write its header.
                state._g1888 = true;
                state._g1884.Push(new _g1852(_g1846.TryBlock, Copyright_LorriVik_g1155._g1162(line)));
            }
            else if (isCatch) // catch
            {
                state._g1884.Push(new _g1852(_g1846.CatchBlock, Copyright_LorriVik_g1155._g1162(line)));
            }
            else if (isFinally) // finally
            {
                state._g1884.Push(new _g1852(_g1846.FinallyBlock, Copyright_LorriVik_g1155._g1162(line)));
            }
            else if (isGet)
            {
                state._g1888 = true;
                state._g1884.Push(new _g1852(_g1846.GetBlock, Copyright_LorriVik_g1155._g1162(line)));
            }
            else if (isSet)
            {
                // A setter also declares its implicit value parameter, using the property type
                // text stored in state._g1891.
                state._g1888 = true;
                state._g1884.Push(new _g1852(_g1846.SetBlock, Copyright_LorriVik_g1155._g1162(line)));

                string arraySuffix = "";
                string typeName;

                // A trailing [...] is split off, using the matching '[' found by _g240 from the
                // last character. If _g240 returns that index, "int[]" gives typeName "int" and
                // arraySuffix "[]". With -1, the whole text is kept.
                if (Copyright_LorriVik_g1145._g1148(state._g1891, ']'))
                {
                    int bracketPosition = _g233.Copyright_LorriVik_g240(state._g1891, state._g1891.Length - 1, _g231.Square);

                    if (bracketPosition > -1)
                    {
                        arraySuffix = state._g1891.Substring(bracketPosition);
                        typeName = state._g1891.Substring(0, bracketPosition).TrimEnd(new char[0]);
                    }
                    else
                    {
                        typeName = state._g1891;
                    }
                }
                else
                {
                    typeName = state._g1891;
                }

                string typeArguments = "";
                string baseTypeName;

                // A generic part is separated out. If _g238 returns the index of the ")" matching
                // "(Of ", "List(Of String)" gives baseTypeName "List" and typeArguments "(Of
                // String)", both parentheses included.
                int ofPosition = Copyright_LorriVik_g1145._g1152(typeName, "(Of ");

                if (ofPosition > -1)
                {
                    baseTypeName = typeName.Substring(0, ofPosition).TrimEnd(new char[0]);
                    int closePosition = _g233._g238(typeName, ofPosition, _g231.Round);

                    if (closePosition > -1)
                    {
                        typeArguments = typeName.Substring(ofPosition, 1 + closePosition - ofPosition);
                    }
                }
                else
                {
                    baseTypeName = typeName;
                }

                // Registers the value parameter with its split type pieces at the current stack
                // depth, under currentType._g1529. This reads currentType, so a setter is expected
                // inside a type.
                _g2191._g2206(Copyright_LorriVik_g1950.Copyright_LorriVik_g2100, false, false, true, currentType._g1529, baseTypeName,
                    state._g1884.Count, false, false, typeArguments, arraySuffix, false, "", false, false, false);

                // A parameter list is appended to the setter line only when the type is known. The
                // _g1699 flag decides whether the leading _g1972 constant is included.
                if (state._g1891.Length > 0)
                {
                    if (_g1699.Copyright_LorriVik_g1700)
                    {
                        line = line + "(" +
                            Copyright_LorriVik_g1950.Copyright_LorriVik_g2100 + " " +
                            Copyright_LorriVik_g1950._g2102 + " " + state._g1891 + ")";
                    }
                    else
                    {
                        line = line + "(" + Copyright_LorriVik_g1950._g1972 + " " +
                            Copyright_LorriVik_g1950.Copyright_LorriVik_g2100 + " " + Copyright_LorriVik_g1950._g2102 +
                            " " + state._g1891 + ")";
                    }
                }
            }
            else if (isDoWhile)
            {
                state._g1888 = true;
                // _g432._g481 is given the line list and index before the DoWhileBlock entry is
                // pushed.
                _g432._g481(lines, lineIndex);
                state._g1884.Push(new _g1852(_g1846.DoWhileBlock, Copyright_LorriVik_g1155._g1162(line)));
            }
            else if (isChecked)
            {
                state._g1888 = true;
                state._g1884.Push(new _g1852(_g1846.CheckedBlock, Copyright_LorriVik_g1155._g1162(line)));
                // Checked and unchecked blocks register a marker with _g857._g873 and have their
                // line rewritten by _g1331.
                _g857._g873(Copyright_LorriVik_g855.CheckedBlock);
                line = Copyright_LorriVik_g1315._g1331(line);
            }
            else if (isUnchecked)
            {
                state._g1888 = true;
                state._g1884.Push(new _g1852(_g1846.UncheckedBlock, Copyright_LorriVik_g1155._g1162(line)));
                _g857._g873(Copyright_LorriVik_g855.UncheckedBlock);
                line = Copyright_LorriVik_g1315._g1331(line);
            }
            else if (isUnsafe)
            {
                // Unlike the other kinds here, unsafe pushes no stack entry. It registers a marker
                // and lets _g432._g437 rewrite the line.
                state._g1888 = true;
                _g857._g873(Copyright_LorriVik_g855.CSharpUnsafeCode);
                _g432._g437(ref line, lines, lineIndex);
            }
            else if (isAddAccessor || isRemoveAccessor)
            {
                // Add and remove accessors build a value parameter from the event type in
                // state._g1892, the same way the setter does, and register it at depth 0 with no
                // containing type. An empty _g1892 gives an empty parameter list.
                state._g1888 = true;
                string valueParameter;

                if (state._g1892.Length > 0)
                {
                    if (_g1699.Copyright_LorriVik_g1700)
                    {
                        valueParameter = "(" + Copyright_LorriVik_g1950.Copyright_LorriVik_g2100 + " " +
                            Copyright_LorriVik_g1950._g2102 + " " + state._g1892 + ")";
                    }
                    else
                    {
                        valueParameter = "(" + Copyright_LorriVik_g1950._g1972 + " " + Copyright_LorriVik_g1950.Copyright_LorriVik_g2100 + " " +
                            Copyright_LorriVik_g1950._g2102 + " " + state._g1892 + ")";
                    }

                    _g2191._g2206(Copyright_LorriVik_g1950.Copyright_LorriVik_g2100, false, false, true, "", state._g1892, 0, false, false, 
                        "", "", false, "", false, false, false);
                }
                else
                {
                    valueParameter = "";
                }

                if (isAddAccessor)
                {
                    // The accessor keyword is replaced by its constant followed by the parameter
                    // list, then the matching event block entry is pushed.
                    Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g1965,
                                Copyright_LorriVik_g1950._g1964 + valueParameter, false, false, true);
                    state._g1884.Push(new _g1852(_g1846.EventAddHandlerBlock, Copyright_LorriVik_g1155._g1162(line)));
                }
                else if (isRemoveAccessor)
                {
                    Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g2076,
                                Copyright_LorriVik_g1950.Copyright_LorriVik_g2075 + valueParameter, false, false, true);
                    state._g1884.Push(new _g1852(_g1846.EventRemoveHandlerBlock, Copyright_LorriVik_g1155._g1162(line)));
                }
            }
        }
    }

    /// <summary>
    /// Rewrites a namespace line, records its name in state and in _g1010, and pushes a
    /// NamespaceBlock entry. Setting state._g1901 changes where ConvertUsingDirective places later
    /// imports. handled is always left false, so the caller writes the rewritten line.
    /// </summary>
    private static void ConvertNamespace(ref string line, _g1882 state, System.Collections.Generic.List<string> lines, int lineIndex,
        out bool handled)
    {
        handled = false;

        state._g1901 = true;
        Copyright_LorriVik_g1155._g1186(ref line, "namespace", "Namespace", false, false, true);
        // The name is cut at the keyword's length, which is the same for both spellings. For
        // example, "namespace Foo.Bar" yields "Foo.Bar".
        state.Copyright_LorriVik_g1900 = line.Trim().Substring("namespace".Length).Trim();

        Copyright_LorriVik_g1010._g1051(state.Copyright_LorriVik_g1900);

        // A namespace named exactly "Properties", or containing ".Properties", is renamed when a
        // Resources or Settings class is found from this line on. Resources is checked first, so
        // at most one rename happens.
        if (state.Copyright_LorriVik_g1900 == "Properties" ||
            Copyright_LorriVik_g1155._g1191(state.Copyright_LorriVik_g1900, ".Properties", 0, false, true) > -1)
        {
            if (_g432._g446(lines, "class Resources", lineIndex, false, false, out int resourcesLine))
            {
                Copyright_LorriVik_g1155._g1186(ref line, state.Copyright_LorriVik_g1900, "My.Resources", false, false, true);
            }
            else if (_g432._g446(lines, "class Settings", lineIndex, false, false, out int settingsLine))
            {
                Copyright_LorriVik_g1155._g1186(ref line, state.Copyright_LorriVik_g1900, "My", false, false, true);
            }
        }

        state._g1884.Push(new _g1852(_g1846.NamespaceBlock, Copyright_LorriVik_g1155._g1162(line)));
    }


    /// <summary>
    /// Handles a using line by parsing it through _g1750, which may add to addedAliases. The alias
    /// case is detected by the growth in the count. A repeated plain import is dropped. After a
    /// namespace has been seen, the import is moved to the front of output, and an unresolved name
    /// is first tried against enclosing namespaces.
    /// </summary>
    private static void ConvertUsingDirective(ref string line, _g1882 state, System.Text.StringBuilder output,
        System.Collections.Generic.Dictionary<string, string> aliases, System.Collections.Generic.Dictionary<string, string> addedAliases,
        System.Collections.Generic.HashSet<string> importedNamespaces, ref bool importsProperties, out bool handled)
    {
        handled = false;

        bool ignored;
        string namespaceName;
        int aliasCount = addedAliases.Count;
        string extraText;

        _g1738.Copyright_LorriVik_g1750(ref line, aliases, addedAliases,
            out ignored, out namespaceName, out extraText);

        // Importing the root namespace's Properties namespace only sets importsProperties. The
        // line itself is left unwritten by this method.
        if (Copyright_LorriVik_g1080._g1087.Length > 0 && namespaceName == Copyright_LorriVik_g1080._g1087 + ".Properties")
        {
            importsProperties = true;
            handled = true;
            return;
        }
        else if (ignored)
        {
            line = "ignore";
            handled = true;
            return;
        }

        // The dictionary grows only when the parse added an alias, so comparing counts identifies
        // alias lines.
        bool isAlias = addedAliases.Count > aliasCount;

        // A namespace already imported is dropped unless the line contains '=', so aliased forms
        // are kept.
        if (importedNamespaces.Contains(namespaceName) && line.IndexOf('=') == -1)
        {
            handled = true;
            return;
        }
        else if (!importedNamespaces.Contains(namespaceName))
        {
            importedNamespaces.Add(namespaceName);
        }

        // Once a namespace has been seen, the import is placed at the front of output instead of
        // being left in place.
        if (state._g1901)
        {
            _g857._g867(output);

            if (isAlias)
            {
                output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + line);
            }
            else
            {
                if (!isAlias && !_g482._g486(namespaceName))
                {
                    // Tries the name under each enclosing namespace, longest first. With outer
                    // "A.B" and name "C", it checks "A.B.C", then "A.C", and stops once no dot
                    // remains. On a match, the line and the _g482 registrations switch to the
                    // qualified name.
                    string outerNamespace = Copyright_LorriVik_g1010._g1058;

                    bool found = false;

                    while (!found)
                    {
                        // When App._g21 is set, the method returns at once, with handled false and
                        // nothing inserted.
                        if (App._g21)
                        {
                            return;
                        }

                        string candidate = outerNamespace + "." + namespaceName;

                        if (_g482._g486(candidate))
                        {
                            Copyright_LorriVik_g1155._g1187(ref line, namespaceName, candidate, false, false, true);
                            _g482._g498(namespaceName);
                            _g482._g496(candidate);
                            found = true;
                        }
                        else
                        {
                            int dotPosition = outerNamespace.LastIndexOf('.');

                            if (dotPosition > -1)
                            {
                                outerNamespace = outerNamespace.Substring(0, dotPosition);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                // If output already starts with an Imports line, one separator follows the
                // inserted import. Otherwise two are written.
                if (Copyright_LorriVik_g1145._g1149(output.ToString().TrimStart(new char[0]), "Imports "))
                {
                    output.Insert(0, line.TrimStart(new char[0]) + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
                }
                else
                {
                    output.Insert(0, line.TrimStart(new char[0]) + 
                        Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 +  Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
                }
            }

            handled = true;
            return;
        }
        else if (extraText.Length > 0)
        {
            // Before any namespace, only extraText is appended here. The using line itself is
            // returned unhandled to the caller.
            output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + extraText);
        }
    }
}
