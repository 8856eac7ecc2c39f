/*
 * Rewrites C# source text into Visual Basic-style output text, one line at a time, and returns the
 * result as a single string. The code is split into a mutable list of lines, and an index walks
 * that list. Helpers may insert lines ahead of the index, and the loop visits those too. For each
 * line, the local function ConvertCodeLine classifies the text and rewrites it through a long
 * chain of helpers. The main loop then appends the result to a StringBuilder, together with any
 * attributes, the trailing comment, suffixes and block endings. The _g1882 state object carries
 * the open-block stack _g1884, the enclosing-type stack _g1883 and many flags from line to line.
 * Whether that state is reused is decided by the nested flag.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static partial class _g1872
{
    /// <summary>
    /// Returns the converted text, or an empty string as soon as App._g21 is seen set at the start
    /// of a line, in which case all output built so far is discarded. When nested is true,
    /// passState is reused and the shared helpers are not reset, so the call carries on from a
    /// surrounding conversion. When inner is also true, the per-line value _g1163 is still
    /// refreshed. An exception thrown while handling one line is passed with sb to _g857._g909 and
    /// does not stop the remaining lines.
    /// </summary>
    public static string _g1879(string code, bool nested, bool inner, _g1882 passState, bool hasMarkers, string fileName)
    {
        // Elapsed time is measured from here and logged under "MP" just before returning.
        // Subtracting two int TickCount readings in the default unchecked context still gives the
        // right elapsed value if the counter wraps between them.
        int startTime = Environment.TickCount;

        // _fClass is the current class that the converter is working within.
        // Initialize it to null since the converter begins each file not yet within any class declaration.
        _g1861 _fClass = null;

        // Collects namespaces seen by ConvertUsingDirective during this one call; it is never
        // shared with other calls.
        HashSet<string> namespaces = new HashSet<string>();
        // Passed by ref to ConvertUsingDirective and read later by ConvertMyNamespaceReferences,
        // so a flag set by a directive line affects how every later line's namespace references
        // are rewritten.
        bool foundEOFDirectives = false;

        // Handed to ConvertBlockStatement, ProcessMemberHeader and the local-declaration converter
        // so they share one dictionary for the whole call.
        Dictionary<string, string> OptionConverter = new Dictionary<string, string>();

        StringBuilder sb = new StringBuilder();

        // Both alias maps are filled by ConvertUsingDirective and applied to every later line,
        // extended pairs first and plain pairs second. They are created fresh on every call, even
        // a nested one, so unlike state they never carry over from a surrounding call. Only
        // aliasPairs takes part in the second alias pass that runs after a line has been
        // converted.
        Dictionary<string, string> extendedAliasPairs = new Dictionary<string, string>();
        Dictionary<string, string> aliasPairs = new Dictionary<string, string>();

        // A passed-in state is honoured only when nested is true. With nested false, or passState
        // null, every call starts from a new state.
        _g1882 state = nested && passState != null ? passState : new _g1882();
        // Stack handed with ref state to the directive handler so that nested directive sections
        // can save and restore state objects.
        Stack<_g1882> directiveStates = new Stack<_g1882>();
        // Stays false for nested calls, because it is only read from _g2191._g2194 in the
        // non-nested branch below; while false, every converted statement has get_Item replaced by
        // Item.
        bool preserveGetItem = false;
        // Filled by ConvertClassDeclaration while a line is converted, then written after that
        // line's output followed by one separator. It is also cleared at the start of every
        // iteration, so nothing left by a line whose conversion ended early leaks into the next
        // line.
        List<string> pendingLines = new List<string>();
        // The list is edited while it is being walked: empty lines, closing lines and split
        // declarations are inserted into it. The loop condition re-reads lines.Count on every
        // pass, so inserted lines are converted like original ones.
        List<string> lines = new List<string>();
        lines.AddRange(Copyright_LorriVik_g1155._g1164(code));
        // While _g1888 is set, classification is skipped and every line is treated as Other.
        // Region directive lines are also rewritten through _g1331 only while it is set. Fixed
        // statements, explicit events and every Other line set it to true.
        state._g1888 = hasMarkers;

        // Receives each directive line and is later handed to IfBlock and ElseIfBlock entries and
        // to every block ending as it is written, so block endings can use what it has read.
        Copyright_LorriVik_g1070 _fcommentReader = new Copyright_LorriVik_g1070();

        // All resetting of shared helper state happens only when nested is false, so a call with nested
        // true keeps what an earlier call left behind.
        if (nested == false)
        {
            // Clears the shared converter helpers that would otherwise keep type, member and
            // notice data from the previous file.
            _fClass = null;
            Copyright_LorriVik_g1010.Copyright_LorriVik_g1025();

            preserveGetItem = _g2191._g2194;

            _g252._g254();
            _g252._g256();
            _g252._g258();

            // When _g1019 is set, an empty-named type entry is pushed on the enclosing-type stack
            // before any line is read. That is why the enum header check below treats a stack
            // count of 1 as top level in this mode.
            if (Copyright_LorriVik_g1010._g1019)
            {
                _fClass = new _g1861("", "", false, new List<string>(), false, "", 0);
                state._g1883.Push(_fClass);
                Copyright_LorriVik_g1010._g1043("", null, null);
            }
        }

        // Declared outside the loop so the value is still visible to the catch block and after the
        // loop; each pass overwrites it.
        string trimLine = "";
        // Starts at -1 because the index is incremented at the top of each pass, before the line
        // is read. That ordering also makes the label handling work: it decrements the index so
        // the same position is read again on the next pass.
        int lineIndex = -1;

        // Runs while a next line exists; for an empty list of lines the body never runs and the
        // result is an empty string.
        while (lineIndex < lines.Count - 1)
        {
            if (App._g21)
            {
                return "";
            }

            if (nested == false)
            {
                // Called at the start of each line; the _g857._g867(sb) call after the block check
                // is its counterpart, and both run only when nested is false.
                _g857._g866();
            }

            // These per-line values are declared inside the loop so every line starts with them
            // cleared. ConvertCodeLine captures and sets them, and the main body reads them after
            // it returns to decide what else to append.
            string trailingComment = "";
            bool isUnchecked = false;
            bool hasAttributes = false;
            string attributes = "";
            string attributeSuffix = "";
            string pendingAttributes = "";
            bool isExtensionMethod = false;
            string typeHeaderSuffix = "";
            bool skipBlockCheck = false;
            string partialMethodSuffix = "";
            string apiDeclarationSuffix = "";

            try
            {
                // The index moves before any check, so a continue from the ignore test, a continue
                // from ConvertCodeLine returning false, or an exception all still advance to the
                // next line.
                lineIndex++;
                // Starts at the current line. Each helper that inserts into lines moves it forward
                // by ref, so several insertions made for one line keep their order right after it.
                int insertionIndex = lineIndex;
                string line = lines[lineIndex];

                trimLine = line.TrimEnd('\r');

                // A line whose whole text is "ignore" produces no output at all, not even a blank
                // line.
                if (trimLine == "ignore")
                {
                    continue;
                }

                Copyright_LorriVik_g510._g517(trimLine, "MainPass", fileName, nested);

                if (nested == false || inner)
                {
                    Copyright_LorriVik_g1155._g1163 = Copyright_LorriVik_g1155._g1162(trimLine);
                }

                bool closeBlocks = false;
                pendingLines.Clear();

                // Lines that already begin with the App._g16 prefix skip all conversion and are
                // appended as they are. The same prefix is placed before re-attached trailing
                // comments further down.
                if (!Copyright_LorriVik_g1145._g1149(trimLine.TrimStart(), App._g16))
                {
                    // Directive lines are those whose first non-blank character is '#'. The cheap
                    // IndexOf test runs before the prefix check.
                    if (trimLine.IndexOf('#') > -1 && Copyright_LorriVik_g1145._g1147(trimLine.TrimStart(), '#'))
                    {
                        _fcommentReader._g1076(trimLine);

                        if (state._g1888 && (Copyright_LorriVik_g1145._g1149(trimLine.TrimStart(), "#Region") || Copyright_LorriVik_g1145._g1149(trimLine.TrimStart(), "#End Region")))
                        {
                            trimLine = Copyright_LorriVik_g1315._g1331(trimLine);
                        }
                        else if (state._g1887)
                        {
                            closeBlocks = true;
                            state._g1887 = false;
                        }

                        // Runs for every directive line, including a region line that was just
                        // rewritten, and may replace the state object itself through ref state.
                        _g1561._g1598(trimLine.TrimStart(), lines, lineIndex, directiveStates, ref state);
                    }
                    else if (trimLine.Trim().Length != 0)
                    {
                        // A statement starting with the fixed keyword constant followed by "("
                        // opens a FixedBlock. It also raises its notice and sets _g1888, so the
                        // lines that follow are treated as Other.
                        if (trimLine.IndexOf('(') > -1 && Copyright_LorriVik_g1145._g1149(Copyright_LorriVik_g1145._g1146(trimLine), Copyright_LorriVik_g1950.Copyright_LorriVik_g2020 + "("))
                        {
                            state._g1888 = true;
                            state._g1884.Push(new _g1852(_g1846.FixedBlock, Copyright_LorriVik_g1155._g1162(trimLine), (Copyright_LorriVik_g1070)null));
                            _g857._g873(Copyright_LorriVik_g855.FixedBlock);
                            trimLine = Copyright_LorriVik_g1315._g1331(trimLine);
                        }
                        else if (Copyright_LorriVik_g1145._g1149(trimLine.TrimStart(), "extern alias"))
                        {
                            _g857._g873(Copyright_LorriVik_g855.ExternAlias);
                        }
                        else if (!ConvertCodeLine())
                        {
                            continue;
                        }
                    }
                }

                if (!skipBlockCheck && !state._g1909)
                {
                    if (state._g1904)
                    {
                        // With no current type, _fClass?._g1866 is null and string concatenation
                        // turns it into nothing. For example, with _fClass null, typeName is just
                        // the suffix from _g1561. The emitted text starts with two separators,
                        // giving a blank line before it.
                        if (_fClass == null || !_fClass._g1868)
                        {
                            string typeName = _fClass?._g1866 + _g1561.Copyright_LorriVik_g1585;
                            sb.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160
                                      + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160
                                      + typeName + Copyright_LorriVik_g1950._g2113 + " "
                                      + Copyright_LorriVik_g1950._g2089 + " "
                                      + Copyright_LorriVik_g1950._g2111 + "()"
                                      + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160
                                      + typeName + Copyright_LorriVik_g1950._g2006);

                            // Adds one more separator only when a following line exists and is not
                            // blank, so no extra empty line is written before a blank line or at
                            // the end of the text.
                            if (lineIndex + 1 < lines.Count && lines[lineIndex + 1].Trim().Length > 0)
                            {
                                sb.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
                            }
                        }
                    }

                    state.Copyright_LorriVik_g1910();
                }

                if (nested == false)
                {
                    _g857._g867(sb);
                }

                // Each attribute becomes its own output line ahead of the member, prefixed by
                // _g1162 of the line like every rebuilt line here. Unless _g1699._g1702 is set,
                // each one ends with " _" so it continues onto the member line.
                if (hasAttributes)
                {
                    List<string> attributeLines = Copyright_LorriVik_g225._g227(attributes);
                    foreach (string attributeLine in attributeLines)
                    {
                        if (_g1699._g1702)
                        {
                            sb.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + Copyright_LorriVik_g1155._g1162(trimLine) + attributeLine);
                        }
                        else
                        {
                            sb.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + Copyright_LorriVik_g1155._g1162(trimLine) + attributeLine + " _");
                        }
                    }
                }

                // isExtensionMethod is set by the member converters reached from ConvertCodeLine;
                // the extension attribute line is written before the member itself.
                if (isExtensionMethod)
                {
                    sb.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + Copyright_LorriVik_g1155._g1162(trimLine) + "<System.Runtime.CompilerServices.Extension> _");
                }

                // When the helper returns true it has already written the line into sb. Otherwise
                // the line is appended, with a separator only when sb already holds text, so the
                // output never begins with an empty line.
                if (!Copyright_LorriVik_g830.Copyright_LorriVik_g835(ref trimLine, sb, state))
                {
                    if (sb.Length == 0)
                    {
                        sb.Append(trimLine);
                    }
                    else
                    {
                        sb.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + trimLine);
                    }
                }

                // The comment split off at the start of ConvertCodeLine is put back after the
                // converted code, behind a space and the App._g16 prefix.
                if (trailingComment.Length > 0)
                {
                    sb.Append(" " + App._g16 + trailingComment);
                }

                // At most one suffix is written: an API declaration suffix wins over a partial
                // method suffix.
                if (apiDeclarationSuffix.Length > 0)
                {
                    sb.Append(apiDeclarationSuffix);
                }
                else if (partialMethodSuffix.Length > 0)
                {
                    sb.Append(partialMethodSuffix);
                }

                // Block endings are produced only when a directive or a do-loop ending asked for
                // them and at least one block is open. The queue is drained in the order the
                // endings were added, and each ending writes itself into sb using the comment
                // reader.
                if (closeBlocks && state._g1884.Count > 0)
                {
                    Queue<_g1847> blockEndings = new Queue<_g1847>();
                    _g1852.Copyright_LorriVik_g1860(Copyright_LorriVik_g1155._g1162(trimLine), lines, lineIndex, false, blockEndings,
                        out bool closedMember, out bool closedAccessor, out _, out bool clearPending, out _, out _, state);

                    while (blockEndings.Count > 0)
                    {
                        _g1847 blockEnding = blockEndings.Dequeue();
                        blockEnding._g1851(sb, _fcommentReader);
                    }

                    // Clearing the pending text takes priority. Only when it is not requested does
                    // closing a member or accessor reset the _g252 helper, as is done once at the
                    // start of each file.
                    if (clearPending)
                    {
                        state.Copyright_LorriVik_g1885 = "";
                    }
                    else if (closedMember || closedAccessor)
                    {
                        _g252._g256();
                    }

                    // Receives the number of open blocks plus one, after the closings above have
                    // been applied to the stack.
                    _g2191._g472(state._g1884.Count + 1);
                }

                // A separator follows the type header suffix only in this layout: the next line is
                // an opening brace and the one after it is not blank. For lines "class A", "{",
                // "int x;" the suffix is followed by a separator; if the third line is blank, it
                // is not.
                if (typeHeaderSuffix.Length > 0)
                {
                    bool addNewLine = false;
                    if (lineIndex + 2 < lines.Count && Copyright_LorriVik_g1145._g1147(lines[lineIndex + 1].TrimStart(), '{') && lines[lineIndex + 2].Trim().Length > 0)
                    {
                        addNewLine = true;
                    }

                    if (addNewLine)
                    {
                        sb.Append(typeHeaderSuffix + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
                    }
                    else
                    {
                        sb.Append(typeHeaderSuffix);
                    }
                }

                if (pendingLines.Count > 0)
                {
                    foreach (string pendingLine in pendingLines)
                    {
                        sb.Append(pendingLine);
                    }

                    sb.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
                    pendingLines.Clear();
                }

                // Returns false when the line is finished and nothing more is to be appended for it.
                bool ConvertCodeLine()
                {
                    // The trailing comment is removed first so no rewrite below can change it; it
                    // is re-attached after the converted code.
                    Copyright_LorriVik_g1315._g1341(ref trimLine, out trailingComment, false);
                    // Runs for every line that reaches conversion, before any classification.
                    _g252._g257();

                    // Spacing rules apply only when _g1699._g1704 is set. A lone "{" between two
                    // non-blank lines gets an empty line inserted after it, unless the line above
                    // equals one of two keyword constants. The inserted line is converted on a
                    // later pass and comes out blank.
                    if (_g1699._g1704)
                    {
                        if (trimLine.Trim() == "{")
                        {
                            if (lineIndex < lines.Count - 1 && lines[lineIndex + 1].Trim().Length > 0 && lineIndex > 0 && lines[lineIndex - 1].Trim().Length > 0
                                && lines[lineIndex - 1].Trim() != Copyright_LorriVik_g1950.Copyright_LorriVik_g2025
                                && lines[lineIndex - 1].Trim() != Copyright_LorriVik_g1950._g1986)
                            {
                                insertionIndex++;
                                lines.Insert(insertionIndex, "");
                            }
                        }
                        else if (trimLine.Trim() == "}" || trimLine.Trim() == "};")
                        {
                            // For a closing "}" or "};", a separator is added before the line when
                            // the line above is not blank, which leaves an empty line in the
                            // output.
                            if (lineIndex > 0 && lines[lineIndex - 1].Trim().Length > 0)
                            {
                                sb.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
                            }
                        }
                    }

                    _g1242._g1244(ref trimLine, extendedAliasPairs);
                    _g1242._g1244(ref trimLine, aliasPairs);
                    _g912._g919(ref trimLine, lines, lineIndex, ref trailingComment);
                    _g1738._g1762(ref trimLine);
                    Copyright_LorriVik_g830._g834(ref trimLine, lines, lineIndex, state);
                    _g432._g471(ref trimLine, out _);

                    // A line starting with '[' has its leading attributes split off into
                    // hasAttributes, attributes, pendingAttributes and attributeSuffix. If nothing
                    // but attributes was on the line, the method returns true, so whatever text
                    // remains in trimLine is still appended.
                    if (trimLine.IndexOf('[') > -1 && Copyright_LorriVik_g1145._g1147(trimLine.TrimStart(), '['))
                    {
                        SplitLeadingAttributes(ref trimLine, state, sb, lines, lineIndex, out hasAttributes, out attributes, out pendingAttributes, out bool attributeOnly, out attributeSuffix);

                        if (attributeOnly)
                        {
                            return true;
                        }
                    }

                    if (nested == false)
                    {
                        // Holds the line text after alias, attribute and early rewrites. The
                        // underscore-marker handling near the end rewrites this stored copy so
                        // notices show "_" instead of the marker.
                        _g857._g877 = trimLine;
                    }

                    _g912._g914(ref trimLine);
                    // The two flags end the line early: skipLine drops it without output, and
                    // alreadyConverted appends trimLine as ConvertBlockStatement left it.
                    ConvertBlockStatement(ref trimLine, state, out bool alreadyConverted, out bool skipLine, nested, sb, lines, lineIndex, ref insertionIndex, ref _fClass, ref trailingComment, ref closeBlocks, OptionConverter, _fcommentReader);

                    if (skipLine)
                    {
                        return false;
                    }

                    if (alreadyConverted)
                    {
                        return true;
                    }

                    bool interfaceMember = false;

                    if (state.Copyright_LorriVik_g1895)
                    {
                        _g1738.Copyright_LorriVik_g1770(trimLine, sb, ref trailingComment, hasAttributes, attributes, out bool enumMemberWritten);

                        if (enumMemberWritten)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        interfaceMember = state._g1886;
                    }

                    // Interface members lose their trailing ';' and spaces first. A method header
                    // is converted by _g437 and gets one notice. The static-methods notice is
                    // picked if the first keyword constant is present, otherwise the
                    // private-methods notice if the second is present, otherwise the
                    // default-methods notice.
                    if (interfaceMember)
                    {
                        trimLine = trimLine.TrimEnd(';', ' ');
                        Copyright_LorriVik_g345 memberType = _g346._g349(trimLine, _g432._g441(trimLine, lines, lineIndex), "");

                        if (memberType == Copyright_LorriVik_g345.MethodHeader)
                        {
                            _g432._g437(ref trimLine, lines, lineIndex);

                            if (Copyright_LorriVik_g1155._g1192(trimLine, Copyright_LorriVik_g1950.Copyright_LorriVik_g2085, 0, false, true) > -1)
                            {
                                _g857._g873(Copyright_LorriVik_g855.NoEquivalentToInterfaceStaticMethods);
                            }
                            else if (Copyright_LorriVik_g1155._g1192(trimLine, Copyright_LorriVik_g1950._g2068, 0, false, true) > -1)
                            {
                                _g857._g873(Copyright_LorriVik_g855.NoEquivalentToInterfacePrivateMethods);
                            }
                            else
                            {
                                _g857._g873(Copyright_LorriVik_g855.NoEquivalentToInterfaceDefaultMethods);
                            }

                            return true;
                        }

                        if (_g346.Copyright_LorriVik_g400(trimLine))
                        {
                            trimLine = Copyright_LorriVik_g1315._g1331(trimLine);
                            return true;
                        }

                        if (memberType == Copyright_LorriVik_g345.EventDeclaration)
                        {
                            _g1738.Copyright_LorriVik_g1755(ref trimLine, null, true, "", false, out _);
                        }
                        else if (_g346._g359(trimLine))
                        {
                            _g857._g873(Copyright_LorriVik_g855._g359);
                            trimLine = Copyright_LorriVik_g1315._g1331(trimLine);
                            return true;
                        }
                        else
                        {
                            Copyright_LorriVik_g1010._g1028(Copyright_LorriVik_g1155._g1181(lines, lineIndex));
                            _g1738._g1756(ref trimLine, lines, lineIndex, sb, out _, "", false, memberType == Copyright_LorriVik_g345.ShortHandProperty, true, out _,
                                pendingAttributes, null, "", 0, out _, false, null, out _, out isExtensionMethod, false, null, out _, out _);
                            Copyright_LorriVik_g1010._g1029();
                            pendingAttributes = "";
                        }
                    }
                    else
                    {
                        // Only the trailing ';' and spaces are removed here. If nothing remains,
                        // as for a line holding only ";", true is returned and an empty line is
                        // appended.
                        bool endsWithSemicolon = Copyright_LorriVik_g1145._g1148(trimLine, ';');
                        if (endsWithSemicolon)
                        {
                            trimLine = trimLine.TrimEnd(';', ' ');
                        }

                        if (trimLine.Trim().Length == 0)
                        {
                            return true;
                        }

                        bool isFieldOrEvent = false;
                        bool isLocalDeclaration = false;
                        Copyright_LorriVik_g345 lineType;

                        // Classification is skipped while _g1888 is set. Because Other lines set
                        // it themselves, lines after a statement keep being treated as statements
                        // until it is cleared.
                        if (state._g1888)
                        {
                            lineType = Copyright_LorriVik_g345.Other;
                        }
                        else
                        {
                            bool inCodeBlock = _g432._g441(trimLine, lines, lineIndex);
                            lineType = _g346._g349(trimLine, inCodeBlock, state._g1903);
                            bool finished;

                            // Each converter reports finished when it has completed the line;
                            // returning true then appends the current trimLine. Cases that do not
                            // finish fall through to the shared steps below, which are chosen by
                            // lineType.
                            switch (lineType)
                            {
                                case Copyright_LorriVik_g345.PartialMethodDefinition:
                                    ConvertPartialMethod(ref trimLine, lines, lineIndex, sb, ref pendingAttributes, out isExtensionMethod, out partialMethodSuffix, out finished);
                                    if (finished)
                                    {
                                        return true;
                                    }
                                    break;

                                case Copyright_LorriVik_g345.AbstractMethodHeader:
                                    ConvertAbstractMethod(ref trimLine, state, lines, lineIndex, sb, ref pendingAttributes, out isExtensionMethod, out finished);
                                    if (finished)
                                    {
                                        return true;
                                    }
                                    break;

                                case Copyright_LorriVik_g345.ShortHandProperty:
                                    ConvertAutoProperty(ref trimLine, state, sb, lines, lineIndex, hasAttributes, attributes, ref pendingAttributes, out isExtensionMethod, out bool propertyWritten, out finished);
                                    if (finished)
                                    {
                                        return true;
                                    }
                                    // A property written straight into sb has its notices flushed
                                    // with _g857._g867 before the line ends. The false result
                                    // keeps trimLine from being written a second time.
                                    if (propertyWritten)
                                    {
                                        _g857._g867(sb);
                                        return false;
                                    }
                                    break;

                                case Copyright_LorriVik_g345.APIDeclaration:
                                    ConvertApiDeclaration(ref trimLine, lines, lineIndex, sb, state, attributeSuffix, ref hasAttributes, ref attributes, ref pendingAttributes, out isExtensionMethod, out apiDeclarationSuffix, out finished);
                                    if (finished)
                                    {
                                        return true;
                                    }
                                    break;

                                case Copyright_LorriVik_g345.DelegateDeclaration:
                                    ConvertDelegate(ref trimLine, state, lines, lineIndex, sb, ref pendingAttributes, out isExtensionMethod, out finished);
                                    if (finished)
                                    {
                                        return true;
                                    }
                                    break;

                                case Copyright_LorriVik_g345.MethodHeader:
                                    ProcessMemberHeader(ref trimLine, state, inCodeBlock, sb, lines, lineIndex, ref insertionIndex, _fClass, out isExtensionMethod,
                                        ref hasAttributes, ref attributes, ref pendingAttributes, out bool methodSkipped, out finished, OptionConverter);
                                    if (methodSkipped)
                                    {
                                        return false;
                                    }
                                    if (finished)
                                    {
                                        return true;
                                    }
                                    break;

                                case Copyright_LorriVik_g345.ClassHeader:
                                    ConvertClassDeclaration(ref trimLine, state, ref _fClass, lines, lineIndex, ref typeHeaderSuffix, pendingLines, ref hasAttributes, ref attributes, ref skipBlockCheck, out finished);
                                    if (finished)
                                    {
                                        return true;
                                    }
                                    break;

                                case Copyright_LorriVik_g345.StructureHeader:
                                    ConvertStructureDeclaration(ref trimLine, state, ref _fClass, lines, lineIndex, ref typeHeaderSuffix, out finished);
                                    if (finished)
                                    {
                                        return true;
                                    }
                                    break;

                                case Copyright_LorriVik_g345.InterfaceHeader:
                                    ConvertInterfaceDeclaration(ref trimLine, state, lines, lineIndex, ref typeHeaderSuffix, out finished);
                                    if (finished)
                                    {
                                        return true;
                                    }
                                    break;

                                case Copyright_LorriVik_g345.EnumHeader:
                                    // The enum flags are set before _g1749 runs. Its boolean is
                                    // true at top level: no enclosing types, or, when _g1019 is
                                    // set, only the empty entry pushed at the start of the file.
                                    // An EnumBlock is pushed so that a later closing can end it.
                                    state._g1901 = true;
                                    state.Copyright_LorriVik_g1895 = true;
                                    _g1738._g1749(ref trimLine, state._g1883.Count == 0 || Copyright_LorriVik_g1010._g1019 && state._g1883.Count == 1);
                                    state._g1884.Push(new _g1852(_g1846.EnumBlock, Copyright_LorriVik_g1155._g1162(trimLine), (Copyright_LorriVik_g1070)null));
                                    break;

                                case Copyright_LorriVik_g345.EventDeclaration:
                                    if (_g346.Copyright_LorriVik_g400(trimLine))
                                    {
                                        trimLine = Copyright_LorriVik_g1315._g1331(trimLine);
                                        return true;
                                    }

                                    _g1738.Copyright_LorriVik_g1755(ref trimLine, state._g1908, false, state._g1903, false, out _);
                                    _g346._g382(trimLine);
                                    isFieldOrEvent = true;

                                    // A NonSerialized attribute on an event gets a notice, and the
                                    // event line is written at once with attributeSuffix. Clearing
                                    // hasAttributes and attributes here stops the main loop from
                                    // writing the attributes above the member again.
                                    if (hasAttributes && attributes.Contains("NonSerialized"))
                                    {
                                        _g857._g874(sb, Copyright_LorriVik_g855.NonSerializedAttributeOnEvents);
                                        sb.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + Copyright_LorriVik_g1315._g1331(Copyright_LorriVik_g1155._g1162(trimLine) + attributeSuffix));
                                        hasAttributes = false;
                                        attributes = "";
                                    }
                                    break;

                                case Copyright_LorriVik_g345.ExplicitEventHeader:
                                    if (_g346.Copyright_LorriVik_g400(trimLine))
                                    {
                                        _g432._g437(ref trimLine, lines, lineIndex);
                                        return true;
                                    }

                                    // An explicit event header resets the three counters _g1897 to
                                    // _g1899 to zero. _g1892 receives a value from the event
                                    // converter, and an ExplicitEventBlock is pushed for the
                                    // accessor lines that follow.
                                    state._g1888 = true;
                                    state._g1897 = 0;
                                    state._g1898 = 0;
                                    state._g1899 = 0;
                                    _g1738.Copyright_LorriVik_g1755(ref trimLine, state._g1908, false, state._g1903, true, out state._g1892);
                                    state._g1884.Push(new _g1852(_g1846.ExplicitEventBlock, Copyright_LorriVik_g1155._g1162(trimLine), (Copyright_LorriVik_g1070)null));
                                    break;

                                case Copyright_LorriVik_g345.FieldDeclaration:
                                    if (_g346.Copyright_LorriVik_g400(trimLine))
                                    {
                                        trimLine = Copyright_LorriVik_g1315._g1331(trimLine);
                                        return true;
                                    }

                                    // A field that contains the fixed keyword constant and ends in
                                    // ']' after trimming ';' and spaces is a fixed-size buffer.
                                    // For example, "fixed byte buf[16];" only raises a notice and
                                    // is appended otherwise unchanged.
                                    if (Copyright_LorriVik_g1155._g1192(trimLine, Copyright_LorriVik_g1950.Copyright_LorriVik_g2020, 0, false, true) > -1
                                        && Copyright_LorriVik_g1145._g1148(trimLine.TrimEnd(';', ' '), ']'))
                                    {
                                        _g857._g873(Copyright_LorriVik_g855.FixedSizeBuffers);
                                        return true;
                                    }

                                    _g912.Copyright_LorriVik_g920(ref trimLine, out isUnchecked);
                                    _g1738._g1742(ref trimLine, state._g1903, false, lines, lineIndex);
                                    isFieldOrEvent = true;
                                    break;

                                case Copyright_LorriVik_g345.UsingDirective:
                                    ConvertUsingDirective(ref trimLine, state, sb, aliasPairs, extendedAliasPairs, namespaces, ref foundEOFDirectives, out bool usingHandled);
                                    // Using directives and namespace statements end here. A
                                    // handled line returns false and produces no output; an
                                    // unhandled one is appended as trimLine.
                                    return !usingHandled;

                                case Copyright_LorriVik_g345.NamespaceStatement:
                                    ConvertNamespace(ref trimLine, state, lines, lineIndex, out bool namespaceHandled);
                                    return !namespaceHandled;
                            }
                        }

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration)
                        {
                            ConvertMyNamespaceReferences(ref trimLine, state, foundEOFDirectives);
                        }

                        if (lineType == Copyright_LorriVik_g345.Other)
                        {
                            _g346.Copyright_LorriVik_g360(ref trimLine);
                        }

                        bool simpleDeclaration = false;
                        // Only Other lines can be local declarations. simpleDeclaration picks the
                        // discard conversion over the full local-declaration converter below.
                        isLocalDeclaration = lineType == Copyright_LorriVik_g345.Other && Copyright_LorriVik_g1315._g1358(trimLine, out simpleDeclaration);

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration)
                        {
                            ConvertLambdaArrows(ref trimLine, isLocalDeclaration, state);
                            _g537._g588(ref trimLine);

                            if (Copyright_LorriVik_g1010._g1019)
                            {
                                _g1561._g1572(trimLine);
                            }
                        }

                        if (lineType == Copyright_LorriVik_g345.Other)
                        {
                            // Treating this line as a statement sets _g1888, so the classification
                            // above is bypassed for the following lines. isUnchecked records an
                            // unchecked marker for the overflow step further down.
                            state._g1888 = true;
                            _g912.Copyright_LorriVik_g920(ref trimLine, out isUnchecked);

                            if (isLocalDeclaration)
                            {
                                if (simpleDeclaration)
                                {
                                    ConvertDiscard(ref trimLine);
                                }
                                else
                                {
                                    _g1738._g1743(ref trimLine, state._g1903, state.Copyright_LorriVik_g1805, state._g1884.Count, lines, ref insertionIndex, state._g1891.Length > 0, OptionConverter);
                                }
                            }
                            else if (_g432._g466(trimLine))
                            {
                                _g432._g481(lines, lineIndex);
                                Copyright_LorriVik_g1155._g1186(ref trimLine, Copyright_LorriVik_g1950._g2028 + " (", Copyright_LorriVik_g1950.Copyright_LorriVik_g2110 + " ", false, false, true);
                                Copyright_LorriVik_g1155._g1186(ref trimLine, Copyright_LorriVik_g1950._g2028 + "(", Copyright_LorriVik_g1950.Copyright_LorriVik_g2110 + " ", false, false, true);
                                Copyright_LorriVik_g1155._g1174(ref trimLine, ')');
                                trimLine = trimLine + " " + Copyright_LorriVik_g1950._g2092;

                                int previousIndex = Copyright_LorriVik_g1315._g1348(lines, lineIndex - 1);
                                _g1852 ifBlock;
                                if (previousIndex > -1 && Copyright_LorriVik_g1145._g1149(lines[previousIndex].TrimStart(), "#Else"))
                                {
                                    ifBlock = new _g1852(_g1846.IfBlock, Copyright_LorriVik_g1155._g1162(trimLine), (Copyright_LorriVik_g1070)null);
                                }
                                else
                                {
                                    ifBlock = new _g1852(_g1846.IfBlock, Copyright_LorriVik_g1155._g1162(trimLine), _fcommentReader);
                                }

                                state._g1884.Push(ifBlock);
                            }
                            else if (_g432._g467(trimLine))
                            {
                                Copyright_LorriVik_g1155._g1186(ref trimLine, Copyright_LorriVik_g1950.Copyright_LorriVik_g1990 + " (", Copyright_LorriVik_g1950._g2107 + " ", false, false, true);
                                Copyright_LorriVik_g1155._g1186(ref trimLine, Copyright_LorriVik_g1950.Copyright_LorriVik_g1990 + "(", Copyright_LorriVik_g1950._g2107 + " ", false, false, true);
                                Copyright_LorriVik_g1155._g1174(ref trimLine, ')');
                                trimLine = trimLine + " " + Copyright_LorriVik_g1950._g2092;

                                int previousIndex = Copyright_LorriVik_g1315._g1348(lines, lineIndex - 1);
                                if (previousIndex > -1 && Copyright_LorriVik_g1145._g1149(lines[previousIndex].TrimStart(), "#If "))
                                {
                                    state._g1884.Push(new _g1852(_g1846.ElseIfBlock, Copyright_LorriVik_g1155._g1162(trimLine), (Copyright_LorriVik_g1070)null));
                                }
                                else
                                {
                                    state._g1884.Push(new _g1852(_g1846.ElseIfBlock, Copyright_LorriVik_g1155._g1162(trimLine), _fcommentReader));
                                }
                            }
                            else if (_g432._g469(trimLine))
                            {
                                _g432._g481(lines, lineIndex);
                                ConvertForStatement(ref trimLine, state, sb, lines, lineIndex);
                            }
                            else if (Copyright_LorriVik_g1145._g1149(trimLine.TrimStart(), Copyright_LorriVik_g1950._g2021 + Copyright_LorriVik_g1950._g1988 + " (")
                                     || Copyright_LorriVik_g1145._g1149(trimLine.TrimStart(), Copyright_LorriVik_g1950._g2021 + Copyright_LorriVik_g1950._g1988 + "("))
                            {
                                _g432._g481(lines, lineIndex);
                                _g1738._g1757(ref trimLine, state._g1884.Count, out string loopVariable, out string loopVariableDeclaration);

                                // The text stored in _g1857 goes with the ForEachBlock onto the
                                // stack. When _g1699._g1703 is set, it names the loop variable,
                                // preferring the full declaration from _g1757 if one was returned.
                                _g1852 forEachBlock = new _g1852(_g1846.ForEachBlock, Copyright_LorriVik_g1155._g1162(trimLine), (Copyright_LorriVik_g1070)null);
                                if (_g1699._g1703)
                                {
                                    if (loopVariableDeclaration.Length > 0)
                                    {
                                        forEachBlock._g1857 = Copyright_LorriVik_g1950._g2049 + " " + loopVariableDeclaration;
                                    }
                                    else
                                    {
                                        forEachBlock._g1857 = Copyright_LorriVik_g1950._g2049 + " " + loopVariable;
                                    }
                                }
                                else
                                {
                                    forEachBlock._g1857 = Copyright_LorriVik_g1950._g2049;
                                }

                                state._g1884.Push(forEachBlock);
                            }
                            else if (_g432._g468(trimLine, endsWithSemicolon, state._g1884, out bool startsLoop, out bool endsDoLoop, out bool loopCondition))
                            {
                                // A loop header that ends in ';' has an empty body, so a closing
                                // line, built from _g1162 of the line, the _g1561 suffix and ';',
                                // is inserted right after it. endsWithSemicolon is then cleared so
                                // the header is treated as having a body.
                                if (startsLoop)
                                {
                                    if (endsWithSemicolon)
                                    {
                                        lines.Insert(lineIndex + 1, Copyright_LorriVik_g1155._g1162(trimLine) + _g1561.Copyright_LorriVik_g1585 + ";");
                                        endsWithSemicolon = false;
                                    }

                                    _g432._g481(lines, lineIndex);
                                    Copyright_LorriVik_g1645.Copyright_LorriVik_g1670(ref trimLine, state, ref closeBlocks);
                                }
                                else if (endsDoLoop && state._g1884.Count > 0)
                                {
                                    _g1852 topBlock = state._g1884.Peek();
                                    if (topBlock._g1853 == _g1846.DoWhileBlock)
                                    {
                                        Copyright_LorriVik_g1645._g1671(ref trimLine, loopCondition, topBlock, sb);
                                        closeBlocks = true;
                                    }
                                }
                            }
                            else if (Copyright_LorriVik_g1155._g1167(trimLine.TrimStart(), Copyright_LorriVik_g1950._g2117, false, true))
                            {
                                // This keyword gets special handling only while state._g1902 is
                                // set. The text after the keyword, with trailing ';' and spaces
                                // trimmed, is offered to _g2141, and the line is rebuilt as
                                // keyword plus remainder only when that call accepts it.
                                if (state._g1902 != null)
                                {
                                    int keywordIndex = Copyright_LorriVik_g1145._g1152(trimLine, Copyright_LorriVik_g1950._g2117);
                                    if (keywordIndex > -1)
                                    {
                                        string remainder = trimLine.Substring(keywordIndex + Copyright_LorriVik_g1950._g2117.Length).TrimStart().TrimEnd(';', ' ');
                                        if (state._g1902._g2141(ref remainder))
                                        {
                                            trimLine = Copyright_LorriVik_g1155._g1162(trimLine) + Copyright_LorriVik_g1950._g2117 + " " + remainder;
                                        }
                                    }
                                }
                            }
                            else if (Copyright_LorriVik_g1155._g1167(trimLine.TrimStart(), Copyright_LorriVik_g1950.Copyright_LorriVik_g1975, false, true))
                            {
                                // The shared counter _g1898 is passed by ref so numbering
                                // continues across every block of this kind in the file; a
                                // CatchBlock is then pushed.
                                _g1738.Copyright_LorriVik_g1760(ref trimLine, ref state._g1898, state._g1884.Count, lines, lineIndex);
                                state._g1884.Push(new _g1852(_g1846.CatchBlock, Copyright_LorriVik_g1155._g1162(trimLine), (Copyright_LorriVik_g1070)null));
                            }
                            else if (Copyright_LorriVik_g1155._g1167(trimLine.TrimStart(), Copyright_LorriVik_g1950._g2094, false, true))
                            {
                                Copyright_LorriVik_g1155._g1186(ref trimLine, Copyright_LorriVik_g1950._g2094, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2094), false, false, true);
                            }
                            else if (Copyright_LorriVik_g1155._g1167(trimLine.TrimStart(), Copyright_LorriVik_g1950._g1974, false, true))
                            {
                                ConvertCaseStatement(ref trimLine, state, lines, lineIndex, out bool statementHandled);
                                if (statementHandled)
                                {
                                    return false;
                                }
                            }
                            else if (Copyright_LorriVik_g1155._g1167(trimLine.TrimStart(), Copyright_LorriVik_g1950.Copyright_LorriVik_g2090, false, true))
                            {
                                Copyright_LorriVik_g1645._g1668(ref trimLine);
                                state._g1884.Push(new _g1852(_g1846.SwitchBlock, Copyright_LorriVik_g1155._g1162(trimLine), (Copyright_LorriVik_g1070)null));
                                // The switch counter _g1899 is shared by ref across the file; the
                                // explicit event header resets it, together with _g1897 and
                                // _g1898.
                                _g333._g341(lines, lineIndex, ref state._g1899);
                            }
                            else if (Copyright_LorriVik_g1145._g1146(trimLine) == Copyright_LorriVik_g1950._g1983 + ":")
                            {
                                Copyright_LorriVik_g1645._g1694(lines, lineIndex);
                                if (Copyright_LorriVik_g1645._g1693(lines, lineIndex))
                                {
                                    lineIndex--;
                                    return false;
                                }

                                Copyright_LorriVik_g1155._g1186(ref trimLine, Copyright_LorriVik_g1950._g1983, Copyright_LorriVik_g1950._g1973, false, false, true);
                                trimLine = trimLine.TrimEnd(':');
                                // Receives the current open-block count without the +1 used after
                                // closing blocks.
                                _g2191._g472(state._g1884.Count);
                            }
                            else if (Copyright_LorriVik_g1155._g1167(trimLine.TrimStart(), Copyright_LorriVik_g1950._g2128, false, true))
                            {
                                // Both the form followed by "Return" and the form followed by
                                // "break" are rewritten; the break form becomes the _g2117
                                // keyword.
                                Copyright_LorriVik_g1155._g1187(ref trimLine, Copyright_LorriVik_g1950._g2128 + " Return", Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2128), false, false, true);
                                Copyright_LorriVik_g1155._g1187(ref trimLine, Copyright_LorriVik_g1950._g2128 + " break", Copyright_LorriVik_g1950._g2117, false, false, true);
                            }
                            else if (Copyright_LorriVik_g1155._g1167(trimLine.TrimStart(), Copyright_LorriVik_g1950._g2039, false, true))
                            {
                                _g432._g481(lines, lineIndex);
                                _g1738._g1744(ref trimLine);
                                state._g1884.Push(new _g1852(_g1846.LockBlock, Copyright_LorriVik_g1155._g1162(trimLine), (Copyright_LorriVik_g1070)null));
                            }
                            else if (Copyright_LorriVik_g1155._g1167(trimLine.TrimStart(), Copyright_LorriVik_g1950._g2099, false, true))
                            {
                                ConvertUsingStatement(ref trimLine, state, lines, lineIndex, sb, out bool blockHandled);
                                // As with using directives, a using statement that is fully
                                // handled produces no output for this line.
                                return !blockHandled;
                            }
                            else if (_g432._g441(trimLine, lines, lineIndex) && _g346._g357(trimLine, ""))
                            {
                                _g857._g873(Copyright_LorriVik_g855.LocalFunction);
                                _g432._g437(ref trimLine, lines, lineIndex);
                                return true;
                            }

                            // When this check passes, the rest of the statement rewriting is
                            // skipped and the line is appended as it stands.
                            if (_g346._g402(trimLine))
                            {
                                return true;
                            }

                            Copyright_LorriVik_g1645._g1667(ref trimLine, lines, lineIndex, sb, state._g1891);
                            // The matches must be whole words because of the first true flag. For
                            // example, the call named by _g1964 followed by "(" becomes the
                            // qualifier _g2045, a dot, then the same call. "Stop(" gets the
                            // qualifier _g2042 in the same way.
                            Copyright_LorriVik_g1155._g1187(ref trimLine, Copyright_LorriVik_g1950._g1964 + "(", Copyright_LorriVik_g1950.Copyright_LorriVik_g2045 + "." + Copyright_LorriVik_g1950._g1964 + "(", true, false, true);
                            Copyright_LorriVik_g1155._g1187(ref trimLine, Copyright_LorriVik_g1950.Copyright_LorriVik_g2075 + "(", Copyright_LorriVik_g1950.Copyright_LorriVik_g2045 + "." + Copyright_LorriVik_g1950.Copyright_LorriVik_g2075 + "(", true, false, true);
                            Copyright_LorriVik_g1155._g1187(ref trimLine, Copyright_LorriVik_g1950._g2072 + "(", Copyright_LorriVik_g1950.Copyright_LorriVik_g2045 + "." + Copyright_LorriVik_g1950._g2072 + "(", true, false, true);
                            Copyright_LorriVik_g1155._g1187(ref trimLine, "Stop(", Copyright_LorriVik_g1950._g2042 + ".Stop(", true, false, true);

                            if (!preserveGetItem)
                            {
                                Copyright_LorriVik_g1155._g1186(ref trimLine, "get_Item", "Item", true, false, true);
                            }

                            Copyright_LorriVik_g1645.Copyright_LorriVik_g1685(ref trimLine);
                            ConvertCompoundStatements(ref trimLine);

                            // Only the first '=' is checked. When both tests accept the target, a
                            // '+' goes in before it, so "total = 5" becomes "total += 5".
                            int equalsIndex = trimLine.IndexOf('=');
                            if (equalsIndex > -1)
                            {
                                string assignmentTarget = trimLine.Substring(0, equalsIndex).Trim();
                                if (_g786.Copyright_LorriVik_g790(assignmentTarget) && _g2191._g2192(assignmentTarget))
                                {
                                    trimLine = trimLine.Insert(equalsIndex, "+");
                                }
                            }

                            // AddHandler conversion may write the line into sb itself, in which
                            // case the line ends with nothing more appended; RemoveHandler lines
                            // always continue with the rewritten trimLine.
                            if (_g346._g377(trimLine, _g344.AddHandlerStatement, state.Copyright_LorriVik_g1890, sb))
                            {
                                ConvertAddHandler(ref trimLine, state, sb, out bool handlerWritten);
                                if (handlerWritten)
                                {
                                    return false;
                                }
                            }
                            else if (_g346._g377(trimLine, _g344.RemoveHandlerStatement, false, sb))
                            {
                                ConvertRemoveHandler(ref trimLine);
                            }

                            _g346._g382(trimLine);
                            _g912._g921(ref trimLine, state._g1906);
                        }

                        // Declarations cover fields, events and local declarations; the flag
                        // changes how the later type, operator and collection helpers rewrite the
                        // line.
                        bool isDeclaration = isFieldOrEvent || isLocalDeclaration;

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration
                            || lineType == Copyright_LorriVik_g345.AbstractMethodHeader || lineType == Copyright_LorriVik_g345.MethodHeader
                            || lineType == Copyright_LorriVik_g345.DelegateDeclaration)
                        {
                            // The same five line types get _g503 here and _g504 near the end, so
                            // every step in between runs on text prepared by _g503 before _g504
                            // finishes it.
                            _g482._g503(ref trimLine, isDeclaration);
                        }

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration)
                        {
                            _g346._g361(trimLine);
                            _g1738._g1754(ref trimLine, lines, lineIndex);
                            _g333._g343(ref trimLine);
                            _g333._g339(ref trimLine, lineType);
                        }

                        if (lineType == Copyright_LorriVik_g345.Other)
                        {
                            _g1719.Copyright_LorriVik_g1720(ref trimLine);
                        }

                        AdjustResourceNames(ref trimLine, state.Copyright_LorriVik_g1900);

                        if (Copyright_LorriVik_g1155._g1191(trimLine, "Assembly.GetManifestResourceNames", 0, false, true) > -1)
                        {
                            _g857._g873(Copyright_LorriVik_g855.DifferentFormatsForEmbeddedResourceNames);
                        }

                        if (Copyright_LorriVik_g1155._g1192(trimLine, "stackalloc", 0, false, true) > -1)
                        {
                            _g857._g873(Copyright_LorriVik_g855.StackAlloc);
                        }

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.EventDeclaration)
                        {
                            if (lineType == Copyright_LorriVik_g345.Other)
                            {
                                _g537._g539._g164(ref trimLine, isDeclaration, state, lines, lineIndex, state._g1903);
                                _g537.Copyright_LorriVik_g540._g164(ref trimLine, isDeclaration, state, lines, lineIndex, state._g1903);
                            }

                            _g2191._g2242(ref trimLine, lineType, state, lines, lineIndex, state._g1903);

                            // A helper marks the line for removal by setting trimLine to "ignore".
                            // If the innermost open block is an IfBlock, it is popped before the
                            // line is dropped, so no ending is later written for it.
                            if (trimLine == "ignore")
                            {
                                if (state._g1884.Count > 0 && state._g1884.Peek()._g1853 == _g1846.IfBlock)
                                {
                                    state._g1884.Pop();
                                }

                                return false;
                            }
                        }

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration)
                        {
                            InsertAddressOfInDelegateCreations(ref trimLine);
                            Copyright_LorriVik_g1155._g1187(ref trimLine, "GetType(", "Me.GetType(", true, false, true);
                            _g912.Copyright_LorriVik_g915(ref trimLine, sb, lines, lineIndex, ref insertionIndex);
                            _g1738._g1763(ref trimLine);
                            _g1738._g1764(ref trimLine);
                            // The comparisons with Nothing below look for VB's Nothing, which the pre-pass leaves as C#'s null.
                            StringFunctions.ReplaceWordNotMember(ref trimLine, Keywords.CSNull, Keywords.VBNothing, true, false, true);

                            if (Copyright_LorriVik_g1145._g1152(trimLine, "==") > -1 || Copyright_LorriVik_g1145._g1152(trimLine, "!=") > -1)
                            {
                                // The comparison rewrite is told whether the current type has
                                // _g1864 set or is accepted by _g2244. With no current type, the
                                // flag is false.
                                Copyright_LorriVik_g1645._g1679(ref trimLine, _fClass != null && (_fClass._g1864 || _g2191._g2244(_fClass._g1529)), state._g1903);
                            }

                            Copyright_LorriVik_g1645.Copyright_LorriVik_g1690(ref trimLine);
                            Copyright_LorriVik_g1645.Copyright_LorriVik_g1665(ref trimLine, lines, lineIndex, false);
                            _g537._g539._g191(ref trimLine, isDeclaration, state._g1903, sb, lines, lineIndex);
                            _g537.Copyright_LorriVik_g540._g191(ref trimLine, isDeclaration, state._g1903, sb, lines, lineIndex);
                            _g537._g539._g193(ref trimLine, state._g1903, isDeclaration, state);
                            _g537.Copyright_LorriVik_g540._g193(ref trimLine, state._g1903, isDeclaration, state);
                            _g1561._g1593(ref trimLine, state, state._g1903);
                            _g1616.Copyright_LorriVik_g1640(ref trimLine, state, state._g1903);
                        }

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration
                            || lineType == Copyright_LorriVik_g345.MethodHeader)
                        {
                            _g2191._g2227(ref trimLine, state._g1903, isDeclaration, state);

                            if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration)
                            {
                                _g2191._g2228(ref trimLine, isDeclaration, state);
                                _g2191.Copyright_LorriVik_g2230(ref trimLine, isDeclaration, state);
                                _g2191._g2229(ref trimLine, isDeclaration, state);
                                _g2191._g2231(ref trimLine, lines, lineIndex, sb, state._g1903, isDeclaration, state);
                                _g2191._g2232(ref trimLine, lines, lineIndex, sb, isDeclaration, state);
                                _g2191._g2233(ref trimLine, lines, lineIndex, sb, isDeclaration, state);
                            }
                        }

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration)
                        {
                            _g537._g598(ref trimLine);
                            _g537._g539._g177(ref trimLine);
                            _g333._g342(ref trimLine, sb, lines, lineIndex);

                            List<string> splitDeclarations = null;
                            // The text before splitting is kept for _g1655. Field declarations
                            // that split into several return false, so this line writes nothing
                            // itself. Local declarations go on with the rewritten trimLine.
                            string originalLine = trimLine;
                            Copyright_LorriVik_g1645._g1654(ref trimLine, ref splitDeclarations, isFieldOrEvent);

                            if (splitDeclarations != null)
                            {
                                Copyright_LorriVik_g1645.Copyright_LorriVik_g1655(ref trimLine, originalLine, splitDeclarations, isLocalDeclaration, lines, ref insertionIndex);

                                if (!isLocalDeclaration)
                                {
                                    return false;
                                }
                            }
                        }

                        // For every line type except Other, the keyword constant _g2083 and its
                        // space are removed inside a type marked _g1868, or when _g1019 is set and
                        // an extension method was found.
                        if (lineType != Copyright_LorriVik_g345.Other)
                        {
                            if (_fClass != null && _fClass._g1868 || Copyright_LorriVik_g1010._g1019 && isExtensionMethod)
                            {
                                Copyright_LorriVik_g1155._g1187(ref trimLine, Copyright_LorriVik_g1950._g2083 + " ", "", false, false, true);
                            }
                        }

                        Copyright_LorriVik_g1645._g1664(ref trimLine, lineType, sb, state, lines, ref insertionIndex);

                        // The "ignore" marker can also come from _g1664; such a line is dropped
                        // without output.
                        if (trimLine == "ignore")
                        {
                            return false;
                        }

                        if (lineType != Copyright_LorriVik_g345.MethodHeader)
                        {
                            Copyright_LorriVik_g1645._g1653(ref trimLine, state._g1903);
                        }

                        // The placeholder is turned back into '&' only after the steps above, so
                        // none of them rewrite the ampersand.
                        trimLine = trimLine.Replace("ConverterTempAmpersand", "&");
                        Copyright_LorriVik_g1645._g1673(ref trimLine);

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration)
                        {
                            _g1738.Copyright_LorriVik_g1765(ref trimLine);
                        }

                        // The line counts as unchecked if it carried its own unchecked marker or
                        // the innermost open block is an UncheckedBlock; && binds before ||.
                        bool uncheckedContext = isUnchecked || state._g1884.Count > 0 && state._g1884.Peek()._g1853 == _g1846.UncheckedBlock;
                        Copyright_LorriVik_g1645._g1681(ref trimLine, Copyright_LorriVik_g0.CSharpCode, uncheckedContext);

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration)
                        {
                            ConvertStringConcatenation(ref trimLine);
                            ConvertCharComparisons(ref trimLine);
                        }

                        if (lineType == Copyright_LorriVik_g345.Other || lineType == Copyright_LorriVik_g345.FieldDeclaration
                            || lineType == Copyright_LorriVik_g345.AbstractMethodHeader || lineType == Copyright_LorriVik_g345.MethodHeader
                            || lineType == Copyright_LorriVik_g345.DelegateDeclaration)
                        {
                            _g482._g504(ref trimLine);
                        }

                        if (nested == false && lineType == Copyright_LorriVik_g345.Other)
                        {
                            _g2191.Copyright_LorriVik_g2210();
                        }

                        if (lineType == Copyright_LorriVik_g345.Other)
                        {
                            _g912._g926(ref trimLine, sb, lines, lineIndex);
                        }

                        // A marker token left by earlier steps becomes "_" in the stored original
                        // text and the word "underscore" in the output. The notice is about an
                        // identifier when _g2191 matches the token either way, and otherwise about
                        // a discard, but only for Other lines.
                        if (Copyright_LorriVik_g1155._g1192(trimLine, "Dorbevo_underscore", 0, false, true) > -1)
                        {
                            string originalText = _g857._g877;
                            Copyright_LorriVik_g1155._g1187(ref originalText, "Dorbevo_underscore", "_", true, false, true);
                            _g857._g877 = originalText;
                            Copyright_LorriVik_g1155._g1187(ref trimLine, "Dorbevo_underscore", "underscore", true, false, true);

                            if (_g2191._g1256("Dorbevo_underscore") || _g2191._g1258("Dorbevo_underscore"))
                            {
                                _g857._g873(Copyright_LorriVik_g855.UnderscoreIdentifier);
                            }
                            else if (lineType == Copyright_LorriVik_g345.Other)
                            {
                                _g857._g873(Copyright_LorriVik_g855.UnderscoreDiscard);
                            }
                        }
                    }

                    // Restores aliases only from aliasPairs. It runs for every line that gets this
                    // far, including interface members and enum lines not written by the enum
                    // converter.
                    _g1242.Copyright_LorriVik_g1245(ref trimLine, aliasPairs);
                    Copyright_LorriVik_g1645._g1691(ref trimLine);

                    // Length-property and parameterless-call rewriting runs only when
                    // _g1777._g1786 is set.
                    if (_g1777._g1786)
                    {
                        ConvertLengthProperty(ref trimLine);
                        ConvertParameterlessMethodCalls(ref trimLine);
                    }

                    _g1738._g1772(ref trimLine);
                    _g1309._g1312(ref trimLine);

                    // Reaching the end means the rewritten trimLine should be appended by the main
                    // loop.
                    return true;
                }
            }
            catch (Exception exception)
            {
                // Only the line that threw is affected: its error is reported through sb, and the
                // loop goes on with the next index because the index was already advanced.
                _g857._g909(sb, nested, exception);
            }
        }

        if (nested == false)
        {
            // Only a non-nested call clears the current type at the end; a nested call leaves the
            // shared state to the caller that started it.
            _fClass = null;
        }

        Copyright_LorriVik_g510._g516(fileName, Environment.TickCount - startTime, "MP");

        return sb.ToString();
    }
}
