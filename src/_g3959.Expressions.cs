/*
 * Rewrites single lines of C#-style source text into Visual Basic-style text, editing the string
 * passed by ref in place. Most rewriters follow one pattern: search for a token, take the operand
 * expression that ends at it with _g2793._g2855, find where that operand begins with
 * _g2622._g2679, and splice in the new text with _g2600._g2602, resuming the search one character
 * past the last match. Each loop checks App._g58 on every pass and returns at once when it is set,
 * so a line can be left partly converted. Multi-line raw string literals are converted in two
 * stages: one method folds the following lines into the current line between placeholder tags and
 * marks the consumed lines "ignore", and _g4022 later expands those tags into one quoted literal
 * with line breaks. The keyword table _g4019 is shared by a forward pass and a reverse pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
internal static partial class _g3959
{
    /// <summary>
    /// Visual Basic runtime function names such as Left, Mid and Len, compared without regard to
    /// case, so "left" and "LEFT" both match.
    /// </summary>
    private static readonly HashSet<string> _g3962 = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "Asc", "AscW", "Chr", "ChrW", "Filter", "Format", "FormatCurrency", "FormatDateTime", "FormatNumber", "FormatPercent", "GetChar", "InStr", "InStrRev", "Join", "LCase", "Left", "Len", "LSet", "LTrim", "Mid", "Replace", "Right", "RSet", "RTrim", "Space", "Split", "StrComp", "StrConv", "StrDup", "StrReverse", "Trim", "UCase", "AppActivate", "Beep", "DeleteSetting", "SaveSetting", "CallByName", "Choose", "Command", "CreateObject", "Environ", "GetAllSettings", "GetObject", "GetSetting", "IIf", "InputBox", "MsgBox", "Partition", "Shell", "Switch", "Err", "IsArray", "IsDate", "IsError", "IsNumeric", "IsReference", "QBColor", "RGB", "SystemTypeName", "TypeName", "VarType", "VbTypeName", "UBound", "LBound", "IsNothing", "IsDBNull", "DDB", "FV", "IPmt", "IRR", "MIRR", "NPer", "NPV", "Pmt", "PPmt", "PV", "Rate", "SLN", "SYD", "ChDir", "ChDrive", "CurDir", "Dir", "EOF", "FileAttr", "FileClose", "FileCopy", "FileDateTime", "FileGet", "FileGetObject", "FileLen", "FileOpen", "FilePut", "FilePutObject", "FileWidth", "FreeFile", "GetAttr", "InputString", "LineInput", "Loc", "LOF", "Input", "Kill", "MkDir", "Print", "PrintLine", "Rename", "Reset", "RmDir", "Seek", "SetAttr", "SPC", "TAB", "Unlock", "Write", "WriteLine", "DateAdd", "DateDiff", "DatePart", "DateSerial", "DateValue", "Day", "Hour", "Minute", "Month", "MonthName", "Second", "TimeSerial", "TimeValue", "Weekday", "WeekdayName", "Year", "ErrorToString", "Val", "Hex", "Oct", "Str", "Int", "Fix", "CTypeDynamic", "Randomize", "Rnd", "DateString", "Now", "TimeOfDay", "TimeString", "Today"
    };

    /// <summary>
    /// Turns a property read such as "s.Length" into "Len(s)", so "s.Length &gt; 0" becomes "Len(s)
    /// &gt; 0".
    /// </summary>
    public static void _g4012(ref string code)
    {
        int index = -1;
        // index starts at -1 so the first search begins at 0; the loop stops once no match is left
        // or the search would start past the end.
        while (index + 1 < code.Length && (index = _g2622._g2675(code, ".Length", index + 1, false, true)) > -1)
        {
            if (App._g58)
                return;
            char nextChar = _g2622.GarnoDor_Software_Solutions_g2691(code, index + ".Length".Length);
            // A "(" or "[" right after ".Length" marks a call or an index, such as "x.Length(0)",
            // which is left as written.
            switch (nextChar)
            {
                case '(':
                case '[':
                    break;
                default:
                    string expression = _g2793._g2855(code, index, GarnoDor_Software_Solutions_g2791.None);
                    // The rewrite is done only when _g3109 accepts the operand; otherwise the text
                    // stays unchanged and the search moves on.
                    if (_g3109.GarnoDor_Software_Solutions_g3161(expression))
                    {
                        int start = _g2622._g2679(code, expression, index, true);
                        // The replaced span runs from the operand's start through ".Length", so
                        // both the operand and the member access are replaced by one Len call.
                        code = _g2600._g2602(code, start, expression.Length + ".Length".Length, "Len(" + expression + ")");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Maps a C# trim method name to the Visual Basic function that replaces it; for example
    /// TrimStart becomes LTrim.
    /// </summary>
    private static readonly Dictionary<string, string> _g4013 = new Dictionary<string, string> {
        { "Trim", "Trim" },
        { "TrimStart", "LTrim" },
        { "TrimEnd", "RTrim" }
    };

    /// <summary>
    /// Rewrites parameterless trim calls into function form, so "name.TrimEnd()" becomes
    /// "RTrim(name)"; a call with arguments does not match the "()" search text and is kept.
    /// </summary>
    public static void _g4014(ref string code)
    {
        foreach (string methodName in _g4013.Keys)
        {
            string call = "." + methodName + "()";
            int index = -1;
            while (index + 1 < code.Length && (index = _g2622._g2675(code, call, index + 1, false, true)) > -1)
            {
                if (App._g58)
                    return;
                string expression = _g2793._g2855(code, index, GarnoDor_Software_Solutions_g2791.None);
                int start = _g2622._g2679(code, expression, index, true);
                string replacement = _g4013[methodName];
                // The span from the operand's start through the closing ")" of the call is
                // replaced, so the new text wraps the operand in the mapped function.
                code = _g2600._g2602(code, start, expression.Length + call.Length, replacement + "(" + expression + ")");
            }
        }
    }

    /// <summary>
    /// Maps C# case methods to Visual Basic functions: ToUpper to UCase and ToLower to LCase.
    /// </summary>
    private static readonly Dictionary<string, string> _g4015 = new Dictionary<string, string> {
        { "ToUpper", "UCase" },
        { "ToLower", "LCase" }
    };

    /// <summary>
    /// Works the same way as the trim rewriter, for case conversion: "s.ToLower()" becomes
    /// "LCase(s)"; only calls with an empty argument list match.
    /// </summary>
    public static void GarnoDor_Software_Solutions_g4016(ref string code)
    {
        foreach (string methodName in _g4015.Keys)
        {
            string call = "." + methodName + "()";
            int index = -1;
            while (index + 1 < code.Length && (index = _g2622._g2675(code, call, index + 1, false, true)) > -1)
            {
                if (App._g58)
                    return;
                string expression = _g2793._g2855(code, index, GarnoDor_Software_Solutions_g2791.None);
                int start = _g2622._g2679(code, expression, index, true);
                string replacement = _g4015[methodName];
                code = _g2600._g2602(code, start, expression.Length + call.Length, replacement + "(" + expression + ")");
            }
        }
    }

    /// <summary>
    /// Rewrites "x.ToString()" into "CStr(x)"; a call such as "x.ToString("N2")" does not match the
    /// search text and is kept.
    /// </summary>
    public static void _g4017(ref string code)
    {
        string call = ".ToString()";
        int index = -1;
        while (index + 1 < code.Length && (index = _g2622._g2675(code, call, index + 1, false, true)) > -1)
        {
            if (App._g58)
                return;
            string expression = _g2793._g2855(code, index, GarnoDor_Software_Solutions_g2791.None);
            int start = _g2622._g2679(code, expression, index, true);
            code = _g2600._g2602(code, start, expression.Length + call.Length, "CStr(" + expression + ")");
        }
    }

    /// <summary>
    /// Each key is the C# word and each value is the Visual Basic word for it, for example "this"
    /// and "Me"; the forward pass replaces keys with values and the reverse pass replaces values
    /// with keys.
    /// </summary>
    private static readonly Dictionary<string, string> _g4019 = new Dictionary<string, string> {
        { "this",                           "Me" },
        { _g877._g907,                      _g3437._g3508 },
        { _g877._g880,                      _g3437._g3504 },
        { _g877.GarnoDor_Software_Solutions_g906, _g3437.GarnoDor_Software_Solutions_g906 },
        { _g877._g928,                      "True" },
        { _g877._g894,                      "False" },
        { _g877._g918,                      _g3437._g918 }
    };

    /// <summary>
    /// Runs the table in reverse, writing each Visual Basic word back as its C# keyword, so "Me"
    /// becomes "this".
    /// </summary>
    public static void GarnoDor_Software_Solutions_g2256(ref string code)
    {
        foreach (KeyValuePair<string, string> pair in _g4019)
        {
            code = _g2622._g2670(code, pair.Value, pair.Key, true, true);
        }
    }

    /// <summary>
    /// Rewrites an object creation written as the keyword _g3437.GarnoDor_Software_Solutions_g906
    /// followed by a type and an argument list, in either plain form "Type(args)" or generic form
    /// "Type(Of T)(args)". The type name is converted with _g4305._g4318, and the rewrite of the
    /// creation span is handed to GarnoDor_Software_Solutions_g4191._g4218 with the context and
    /// container name.
    /// </summary>
    public static void _g4018(ref string code, _g4075._g4077 context, string containerName)
    {
        int index = -1;
        while ((index = _g2622.GarnoDor_Software_Solutions_g2676(code, _g3437.GarnoDor_Software_Solutions_g906, index + 1, true)) > -1)
        {
            if (App._g58)
                return;
            int afterKeyword = index + _g3437.GarnoDor_Software_Solutions_g906.Length;
            // A keyword at the very end of the line has nothing after it, so it is skipped.
            if (afterKeyword != code.Length)
            {
                char nextChar = _g2622.GarnoDor_Software_Solutions_g2691(code, afterKeyword);
                switch (nextChar)
                {
                    // A "(" or "=" right after the keyword means it is not followed by a type
                    // name; continue moves on to the next occurrence.
                    case '(':
                    case '=':
                        continue;
                }
                // The type name is read starting one character past the keyword, which skips the
                // separating space.
                string typeName = _g2192._g2202(code, afterKeyword + 1);
                if (typeName.Length != 0)
                {
                    // With no "(" anywhere after the keyword there is no argument list to rewrite.
                    int openParen = code.IndexOf('(', index);
                    if (openParen != -1)
                    {
                        string typeArguments;
                        int argumentsStart;
                        int typeIndex = _g2600.GarnoDor_Software_Solutions_g2611(code, typeName, afterKeyword + 1);
                        // Generic form: "(Of " must follow the type name directly, and the
                        // argument list must open right after the matching close of the
                        // type-argument list found by _g399._g407.
                        if (_g2622._g2652(code, typeIndex + typeName.Length, "(Of ", true, true, true))
                        {
                            int ofIndex = _g2600.GarnoDor_Software_Solutions_g2611(code, "(Of ", typeIndex + typeName.Length);
                            int ofEnd = _g399._g407(code, ofIndex);
                            if (_g2622.GarnoDor_Software_Solutions_g2691(code, ofEnd + 1) != '(')
                            {
                                continue;
                            }
                            argumentsStart = code.IndexOf('(', ofEnd + 1);
                            // typeArguments holds the whole "(Of ...)" text, so "List(Of
                            // Integer)(n)" gives "(Of Integer)" and its arguments start at the
                            // second "(".
                            typeArguments = code.Substring(ofIndex, 1 + ofEnd - ofIndex);
                        }
                        else
                        {
                            // Plain form: the "(" has to follow the type name directly; otherwise
                            // the occurrence is skipped.
                            if (_g2622.GarnoDor_Software_Solutions_g2691(code, typeIndex + typeName.Length) != '(')
                            {
                                continue;
                            }
                            argumentsStart = openParen;
                            typeArguments = "";
                        }
                        int start, end;
                        // The creation is rewritten only when _g2793._g2849 reports its bounds;
                        // start and end come back through out parameters, and code and index may
                        // be changed through ref.
                        if (_g2793._g2849(ref code, ref index, ref argumentsStart, out start, out end))
                        {
                            GarnoDor_Software_Solutions_g4191 creation = new GarnoDor_Software_Solutions_g4191(_g4305._g4318(typeName), typeArguments, "", new _g2184(), false);
                            // end marks the last character of the creation; _g4218 receives the
                            // position one past it.
                            int afterEnd = end + 1;
                            GarnoDor_Software_Solutions_g4191._g4218(creation, ref code, ref start, ref afterEnd, context, containerName);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The forward pass: every C# keyword in the table is replaced by its Visual Basic word, so
    /// "this" becomes "Me".
    /// </summary>
    public static void _g4020(ref string code)
    {
        foreach (string keyword in _g4019.Keys)
        {
            code = _g2622._g2670(code, keyword, _g4019[keyword], true, true);
        }
    }

    /// <summary>
    /// Adds the word _g3437._g3514 to a method header line when the member is matched by one of
    /// several lookups, and does nothing when the line already holds _g3525 or _g3516.
    /// </summary>
    private static void GarnoDor_Software_Solutions_g4021(ref string code, string containerName, string memberName, _g3789 blockKind, int lineIndex)
    {
        if (_g2622.GarnoDor_Software_Solutions_g2676(code, _g3437._g3525, 0, true) > -1)
        {
            return;
        }
        if (_g2622.GarnoDor_Software_Solutions_g2676(code, _g3437.GarnoDor_Software_Solutions_g3516, 0, true) > -1)
        {
            return;
        }
        bool found = false;
        // The && binds tighter than ||, so the method scan runs when _g1068._g1080 accepts the
        // container, or when App.GarnoDor_Software_Solutions_g6 is set and memberName is not
        // empty.
        if (_g1068._g1080(containerName) || App.GarnoDor_Software_Solutions_g6 && memberName.Length > 0)
        {
            foreach (_g4142 method in _g4237._g3752._g4268(containerName))
            {
                // Any method returned for the container that has _g4067 set is enough for a match.
                if (method._g4067)
                {
                    found = true;
                    break;
                }
            }
        }
        // When the container scan finds nothing, the member itself is checked; an empty memberName
        // skips this step.
        if (!found && memberName.Length > 0)
        {
            // When the line holds _g3526, a match from _g4267 settles it; otherwise the two _g3776
            // lookups are tried, and either one is enough.
            if (_g2622.GarnoDor_Software_Solutions_g2676(code, _g3437.GarnoDor_Software_Solutions_g3526, 0, true) > -1 && _g4237._g3752._g4267(memberName, containerName))
            {
                found = true;
            }
            else
            {
                string matched;
                if (_g4237._g3752.GarnoDor_Software_Solutions_g3776(memberName, containerName, out matched) || GarnoDor_Software_Solutions_g3751._g3752.GarnoDor_Software_Solutions_g3776(memberName, containerName, lineIndex))
                {
                    found = true;
                }
            }
        }
        // Each placement below is tried in order and the first keyword present decides it: after
        // _g3515, after _g3510, before _g3526, before "Async", and otherwise before the block
        // keyword.
        if (found)
        {
            if (_g2622.GarnoDor_Software_Solutions_g2676(code, _g3437._g3515, 0, true) > -1)
            {
                code = _g2622._g2670(code, _g3437._g3515 + " ", _g3437._g3515 + " " + _g3437._g3514 + " ", false, true);
                return;
            }
            if (_g2622.GarnoDor_Software_Solutions_g2676(code, _g3437._g3510, 0, true) > -1)
            {
                code = _g2622._g2670(code, _g3437._g3510 + " ", _g3437._g3510 + " " + _g3437._g3514 + " ", false, true);
                return;
            }
            if (_g2622.GarnoDor_Software_Solutions_g2676(code, _g3437.GarnoDor_Software_Solutions_g3526, 0, true) > -1)
            {
                code = _g2622._g2670(code, _g3437.GarnoDor_Software_Solutions_g3526 + " ", _g3437._g3514 + " " + _g3437.GarnoDor_Software_Solutions_g3526 + " ", false, true);
                return;
            }
            if (_g2622.GarnoDor_Software_Solutions_g2676(code, "Async", 0, true) > -1)
            {
                code = _g2622._g2670(code, "Async ", _g3437._g3514 + " Async ", false, true);
                return;
            }
            string keyword;
            // The block kind picks the header keyword that the new word goes in front of.
            switch (blockKind)
            {
                case _g3789.SubBlock:
                    keyword = _g3437._g3529;
                    break;
                case _g3789.FunctionBlock:
                    keyword = _g3437._g3489;
                    break;
                case _g3789.PropertyBlock:
                    keyword = _g3437._g3519;
                    break;
                // Any other block kind leaves the line unchanged.
                default:
                    keyword = "";
                    return;
            }
            code = _g2622._g2670(code, keyword + " ", _g3437._g3514 + " " + keyword + " ", false, true);
        }
    }

    /// <summary>
    /// Converts a C# raw string literal that opens on this line into one line that holds the whole
    /// literal between placeholder tags, and removes the consumed following lines from further
    /// output by setting them to "ignore". Only the first run of three quotes on the line is
    /// handled.
    /// </summary>
    public static void GarnoDor_Software_Solutions_g611(ref string code, List<string> lines, int lineIndex)
    {
        int openIndex = _g2622._g2675(code, "\"\"\"", 0, false, true);
        if (openIndex == -1)
        {
            return;
        }
        // dollarCount is the number of "$" signs directly before the opening quotes; a run of two
        // or more is cut to a single "$", and openIndex moves back by the removed count, so "$$"
        // shifts openIndex by 1.
        int dollarCount = 0;
        if (openIndex > 0)
        {
            int firstDollar = -1;
            // The scan runs down to index 0. dollarCount keeps
            // counting even when a single '$' comes before the quotes.
            for (int back = openIndex - 1; back >= 0; back--)
            {
                if (code[back] == '$')
                {
                    dollarCount += 1;
                    firstDollar = back;
                    // When the run reaches the start of the line no non-"$" character ends the
                    // loop, so the run is shortened here instead.
                    if (back == 0 && dollarCount > 1)
                    {
                        code = _g2600._g2602(code, firstDollar, dollarCount, "$");
                        openIndex -= dollarCount - 1;
                    }
                }
                else
                {
                    if (dollarCount > 1)
                    {
                        code = _g2600._g2602(code, firstDollar, dollarCount, "$");
                        openIndex -= dollarCount - 1;
                        break;
                    }
                    else
                    {
                        // A single "$" is kept as it stands.
                        break;
                    }
                }
            }
        }
        // quoteCount counts the opening quotes, so an opening of four quotes gives a four-quote
        // delimiter, and contentStart moves past all of them.
        int quoteCount = 3;
        int contentStart = openIndex + "\"\"\"".Length;
        string delimiter;
        // An opening at the end of the line is the usual multi-line form, and its delimiter is
        // three quotes.
        if (contentStart == code.Length)
        {
            delimiter = "\"\"\"";
        }
        else
        {
            for (int forward = contentStart; forward < code.Length; forward++)
            {
                if (code[forward] != '"')
                {
                    break;
                }
                quoteCount += 1;
                contentStart += 1;
            }
            delimiter = _g2622._g2699(quoteCount, "\"");
            // Text after the opening on the same line means the literal may also close on this
            // line, so its closing delimiter is searched for; when none is found the method
            // returns.
            if (contentStart != code.Length)
            {
                int closeIndex = _g2600.GarnoDor_Software_Solutions_g2611(code, delimiter, contentStart);
                if (closeIndex > -1)
                {
                    // Quotes beyond the delimiter belong to the content. For "\"\"\"ab\"\"\"\"",
                    // closeIndex moves from 5 to 6, which makes the content ab" and leaves the
                    // last three quotes as the closing delimiter.
                    if (closeIndex + delimiter.Length < code.Length)
                    {
                        for (int extra = (closeIndex + delimiter.Length); extra < code.Length; extra++)
                        {
                            if (code[extra] != '"' || !_g2600.GarnoDor_Software_Solutions_g2606(code.Substring((closeIndex + 1)), delimiter))
                            {
                                break;
                            }
                            closeIndex += 1;
                        }
                    }
                    string content = code.Substring(contentStart, closeIndex - contentStart);
                    string rest = code.Substring(closeIndex + delimiter.Length);
                    // The content and the closing delimiter with the rest of the line are inserted
                    // as the next two lines, and the line is cut after the opening, so a one-line
                    // literal goes through the same multi-line steps.
                    lines.Insert(lineIndex + 1, content);
                    lines.Insert(lineIndex + 2, delimiter + rest);
                    code = code.Substring(0, contentStart);
                }
                else
                {
                    return;
                }
            }
        }
        int closeLine = -1;
        int indentLength = -1;
        string trailing = "";
        // The closing line is the first following line whose trimmed text starts with the
        // delimiter. Its leading part sets the indentation to strip from every content line, and
        // the text after the delimiter, such as ";", is kept as trailing.
        for (int lineNumber = (lineIndex + 1); lineNumber < lines.Count; lineNumber++)
        {
            string candidate = lines[lineNumber].TrimEnd();
            if (_g2600.GarnoDor_Software_Solutions_g2606(candidate.TrimStart(), delimiter))
            {
                closeLine = lineNumber;
                indentLength = _g2622._g2644(candidate).Length;
                trailing = candidate.TrimStart().Substring(delimiter.Length);
                break;
            }
        }
        // Without a closing line the literal is left as written.
        if (closeLine == -1)
        {
            return;
        }
        // openIndex still points at the opening quotes after any "$" adjustment, and they are
        // replaced by a quote followed by the open tag.
        code = _g2600._g2602(code, openIndex, quoteCount, "\"DorbevoTempVerbatimOpenTag");
        for (int current = (lineIndex + 1); current < closeLine; current++)
        {
            string text = lines[current].TrimEnd();
            lines[current] = "ignore";
            // In an interpolated literal, a run of exactly dollarCount braces opens a hole. Holes
            // become single braces and every other brace is doubled; with "$$", the line "{
            // {{name}} }" becomes "{{ {name} }}".
            if (dollarCount > 0)
            {
                string openBraces = _g2622._g2699(dollarCount, "{");
                string closeBraces = _g2622._g2699(dollarCount, "}");
                bool joined = false;
                int braceIndex = -1;
                while ((braceIndex = text.IndexOf('{', braceIndex + 1)) > -1)
                {
                    // The run must not be followed by another "{", so a longer run is not taken as
                    // a hole at this position.
                    if (_g2622._g2652(text, braceIndex, openBraces, false, false, true) && (braceIndex + openBraces.Length >= text.Length || text[braceIndex + openBraces.Length] != '{'))
                    {
                        int closeBrace = _g2600.GarnoDor_Software_Solutions_g2611(text, closeBraces, braceIndex + 1);
                        if (closeBrace > -1)
                        {
                            text = _g2600._g2602(text, closeBrace, closeBraces.Length, "tempdelimclose");
                            text = _g2600._g2602(text, braceIndex, openBraces.Length, "tempdelimopen");
                        }
                        else
                        {
                            // A hole that does not close on this line is joined to the front of
                            // the next content line and handled there; the continue below keeps
                            // this line out of the output.
                            if (current + 1 < closeLine)
                            {
                                lines[current + 1] = text + lines[current + 1].TrimStart();
                                joined = true;
                            }
                        }
                    }
                }
                if (joined)
                {
                    continue;
                }

                text = text.Replace("{", "{{");
                text = text.Replace("}", "}}");
                text = text.Replace("tempdelimopen", "{");
                text = text.Replace("tempdelimclose", "}");
            }
            // Lines with at least the closing indentation lose exactly that much; shorter lines
            // that are not empty are fully trimmed.
            if (_g2622._g2644(text).Length >= indentLength)
            {
                text = text.Substring(indentLength);
            }
            else if (text.Length > 0)
            {
                text = text.TrimStart();
            }
            // Quotes become a placeholder, which _g4022 later turns into doubled quotes.
            text = text.Replace("\"", "DorbevoTempVerbatimDoubleQuote");
            int slashIndex = -2;
            // Each backslash is doubled, and the search resumes two characters on so that the pair
            // just written is not matched again.
            while (slashIndex + 2 < text.Length && (slashIndex = _g2600.GarnoDor_Software_Solutions_g2611(text, "\\", slashIndex + 2)) > -1)
            {
                text = _g2600._g2603(text, slashIndex, "\\\\");
            }
            // A line-join placeholder goes between content lines but not right after the open tag,
            // so the literal does not start with a line break.
            if (!_g2622._g2653(code, -1, "DorbevoTempVerbatimOpenTag", false, false, true))
            {
                code = code + "DorbevoTempVerbatimStringLiteralLineJoin";
            }
            code = code + text;
        }
        code = code + "DorbevoTempVerbatimCloseTag\"";
        code = code + trailing;
        // A pair of quote placeholders standing between two plus signs is reduced to a single
        // plus.
        code = _g2622._g2669(code, "+ DorbevoTempVerbatimDoubleQuoteDorbevoTempVerbatimDoubleQuote +", "+", true, false, true);
        // The closing line is consumed as well; its trailing text has already been appended to
        // code.
        lines[closeLine] = "ignore";
    }

    /// <summary>
    /// Expands every placeholder-tagged literal left by the raw string step into a normal quoted
    /// literal. Quote placeholders become doubled quotes and line-join placeholders become CRLF,
    /// followed by _g350._g352 when indentLines is set.
    /// </summary>
    public static void _g4022(ref string code, bool indentLines)
    {
        int index = -1;
        while ((index = _g2600.GarnoDor_Software_Solutions_g2611(code, "\"DorbevoTempVerbatimOpenTag", index + 1)) > -1)
        {
            if (App._g58)
                return;

            int closeTag = _g2600.GarnoDor_Software_Solutions_g2611(code, "DorbevoTempVerbatimCloseTag", index + "DorbevoTempVerbatimOpenTag".Length);
            if (closeTag == -1)
            {
                // A missing close tag or closing quote stops the expansion and leaves the rest of
                // the line as it is.
                break;
            }
            int contentStart = index + ("\"").Length + ("DorbevoTempVerbatimOpenTag").Length;
            string content = code.Substring(contentStart, closeTag - contentStart);
            content = content.Replace("DorbevoTempVerbatimDoubleQuote", "\"\"");
            if (indentLines)
            {
                content = content.Replace("DorbevoTempVerbatimStringLiteralLineJoin", "\r\n" + _g350._g352);
            }
            else
            {
                content = content.Replace("DorbevoTempVerbatimStringLiteralLineJoin", "\r\n");
            }
            // The closing quote is the one written right after the close tag, so it is the first
            // quote found from closeTag onward.
            int closeQuote = _g2600.GarnoDor_Software_Solutions_g2611(code, "\"", closeTag);
            if (closeQuote == -1)
            {
                break;
            }
            // The replaced span runs from the opening quote through the closing quote, both
            // included.
            code = _g2600._g2602(code, index, 1 + closeQuote - index, "\"" + content + "\"");
        }
    }

    /// <summary>
    /// Rewrites C# "is" tests. The scan runs backward from the end of the line, so edits at a later
    /// "is" do not move an earlier one. Depending on what follows "is", the operator becomes a
    /// comparison, _g3494 or _g3495, or a type test of the form _g3533 operand Is Type; a declared
    /// pattern variable is moved into a separate declaration.
    /// </summary>
    public static void _g4023(ref string code, StringBuilder builder, List<string> lines, int lineIndex, _g4075._g4077 context, _g2555 options)
    {
        int isIndex = code.Length;
        while (isIndex > 0 && (isIndex = _g2622._g2679(code, "is", isIndex - 1, true)) > -1)
        {
            if (App._g58)
                return;
            int afterIs = isIndex + "is".Length;
            bool negated;
            // The " @not" marker is taken out so the type name can be read; it is put back when no
            // type name follows.
            if (_g2622._g2652(code, afterIs, " @not", false, false, true))
            {
                negated = true;
                code = code.Remove(afterIs, " @not".Length);
            }
            else
            {
                negated = false;
            }
            if (code[afterIs] != ' ')
            {
                code = code.Insert(afterIs, " ");
            }
            string typeName = _g2793.GarnoDor_Software_Solutions_g2856(code, afterIs, GarnoDor_Software_Solutions_g2791.None);
            if (typeName.Length == 0)
            {
                if (negated)
                {
                    code = code.Insert(afterIs, " @not");
                }
            }
            else
            {
                // A name accepted by _g1090 turns the test into a comparison: "==" or, when
                // negated, "!=".
                if (_g4237._g3752._g1090(typeName))
                {
                    if (negated)
                    {
                        code = _g2600._g2602(code, isIndex, "is".Length, "!=");
                    }
                    else
                    {
                        code = _g2600._g2602(code, isIndex, "is".Length, "==");
                    }
                }
                else
                {
                    // A name accepted by _g687 keeps "is", and the " not" form is written back
                    // when negated.
                    if (GarnoDor_Software_Solutions_g681._g687(typeName))
                    {
                        if (negated)
                        {
                            code = code.Insert(afterIs, " not");
                        }
                    }
                    else
                    {
                        // _g3508 is the Visual Basic word that the forward keyword pass writes for
                        // one C# keyword; a test against it becomes _g3494, or _g3495 when
                        // negated.
                        if (typeName == _g3437._g3508)
                        {
                            if (negated)
                            {
                                code = _g2600._g2602(code, isIndex, "is".Length, _g3437._g3495);
                            }
                            else
                            {
                                code = _g2600._g2602(code, isIndex, "is".Length, _g3437._g3494);
                            }
                        }
                        else
                        {
                            string pattern = typeName;
                            if (App.GarnoDor_Software_Solutions_g6) { _g342._g345(pattern.Trim()); }
                            int patternIndex = _g2600.GarnoDor_Software_Solutions_g2611(code, pattern, afterIs);
                            string operand = _g2793._g2855(code, isIndex, GarnoDor_Software_Solutions_g2791.None);
                            int afterPattern = patternIndex + pattern.Length;
                            if (afterPattern < code.Length)
                            {
                                string variableName = _g2192._g2202(code, afterPattern);
                                if (variableName.Length > 0 && !GarnoDor_Software_Solutions_g2221._g2250(variableName))
                                {
                                    bool handled = false;
                                    // Moving a pattern variable out of the line needs the context,
                                    // the line list and a valid line index; otherwise the
                                    // _g592.IsOperatorPatternVariable report below is raised.
                                    if (context != null && lines != null && lineIndex > -1)
                                    {
                                        string operandText = _g2793._g2855(code, isIndex, GarnoDor_Software_Solutions_g2791.None).Trim();
                                        if (operandText.Length > 0 && !_g2622._g2652(code, 0, _g3437._g3454, true, true, true))
                                        {
                                            _g2792 blockType = _g2793._g2874(code);
                                            int variableIndex = _g2600.GarnoDor_Software_Solutions_g2611(code, variableName, afterPattern);
                                            int variableEnd = variableIndex + variableName.Length;
                                            // Outside a block, when the variable is not used again
                                            // later on the line and the line is not a return, the
                                            // variable is removed and a conditional cast
                                            // declaration is inserted instead.
                                            if (blockType == default(_g2792) && _g2622.GarnoDor_Software_Solutions_g2676(code, variableName, variableEnd, true) == -1 && !_g2622._g2652(code, 0, "Return", true, false, true))
                                            {
                                                // For operand o, type Foo and variable f, the line
                                                // keeps "o is Foo" and the declaration "Foo f = (o
                                                // is Foo) ? (Foo)o : Nothing;" is inserted; the line
                                                // then still gets the Is rewrite below.
                                                code = code.Remove(variableIndex, variableName.Length);
                                                string declaration = pattern + " " + variableName + " = (" + operandText + " is " + pattern.Trim() + ") ? (" + pattern + ")" + operandText + " : Nothing;";
                                                bool inserted = false;
                                                _g2793.GarnoDor_Software_Solutions_g2876(ref code, blockType, lines, lineIndex, declaration, ref inserted, false);
                                                handled = true;
                                            }
                                            else
                                            {
                                                // Otherwise the test goes into a boolean temporary
                                                // and the variable is assigned from it. "return o is
                                                // Foo f && f.X > 0;" gives "bool T = o is Foo" and
                                                // "Foo f = T ? (Foo)o : Nothing;", and the line
                                                // becomes "return T && f.X > 0;".
                                                string tempName = _g3400._g3425;
                                                string testLine;
                                                if (negated)
                                                {
                                                    testLine = "bool " + tempName + " = ! (" + operand.Trim() + " is " + pattern.Trim() + ")";
                                                }
                                                else
                                                {
                                                    testLine = "bool " + tempName + " = " + operand.Trim() + " is " + pattern.Trim();
                                                }
                                                string convertedTest = _g4075._g4103(testLine, true, context, false);
                                                bool opensBlock;
                                                _g2793._g2875(ref code, blockType, builder, convertedTest, lines, lineIndex, out opensBlock, context, "", options);
                                                // When emitting the test opened a block, the
                                                // assignment is emitted into an IfBlock.
                                                if (opensBlock)
                                                {
                                                    blockType = _g2792.IfBlock;
                                                }
                                                string assignmentLine;
                                                if (negated)
                                                {
                                                    assignmentLine = pattern + " " + variableName + " = " + tempName + " ? Nothing : (" + pattern.Trim() + ")" + operandText + ";";
                                                }
                                                else
                                                {
                                                    assignmentLine = pattern + " " + variableName + " = " + tempName + " ? (" + pattern.Trim() + ")" + operandText + " : Nothing;";
                                                }
                                                string convertedAssignment = _g4075._g4103(assignmentLine, true, context, false);
                                                _g2793._g2875(ref code, blockType, builder, convertedAssignment, lines, lineIndex, out opensBlock, context, "", options);
                                                int operandIndex = _g2600._g2613(code, operand.Trim(), isIndex);
                                                variableIndex = _g2600.GarnoDor_Software_Solutions_g2611(code, variableName, afterPattern);
                                                variableEnd = variableIndex + variableName.Length;
                                                // The span from the operand through the variable
                                                // name is replaced by the temporary, so "o is Foo f"
                                                // becomes the temporary's name.
                                                code = _g2600._g2602(code, operandIndex, variableEnd - operandIndex, tempName);
                                                string baseName;
                                                string typeArguments;
                                                string suffix;
                                                _g2793._g2832(pattern, out baseName, out typeArguments, out suffix);
                                                string convertedType = _g4305._g4318(baseName);
                                                string convertedArguments = GarnoDor_Software_Solutions_g2156._g2169(typeArguments);
                                                // The variable is registered with its converted type
                                                // and type arguments, at a depth taken from the
                                                // number of entries in context._g4080.
                                                _g4237._g3752._g4257(variableName, false, convertedType, context._g4080.Count, false, convertedArguments, suffix, true, context._g3732, (context.GarnoDor_Software_Solutions_g4096.Length > 0), false);
                                                // The test now lives in the temporary, so the Is
                                                // rewrite is skipped and the scan moves on to the
                                                // previous "is".
                                                continue;
                                            }
                                        }
                                    }
                                    if (!handled)
                                    {
                                        _g2297._g2320(_g592.IsOperatorPatternVariable);
                                    }
                                }
                            }
                            if (negated)
                            {
                                code = _g2600._g2602(code, isIndex, "is".Length, "IsNot");
                            }
                            else
                            {
                                code = _g2600._g2602(code, isIndex, "is".Length, "Is");
                            }
                            // _g3533 goes where the operand begins, found as isIndex minus the
                            // operand's length.
                            code = code.Insert(isIndex - operand.Length, _g3437._g3533 + " ");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finishes operator conversion on a line that does not start with _g3960. Lines other than
    /// method headers, abstract method headers and delegate declarations go through _g3602._g3635
    /// first, and when that turns the line into "ignore" the method stops. After that "!=" becomes
    /// "&lt;&gt;" and "==" becomes "=", so "a == b" becomes "a = b". _g3602._g3634 runs on every
    /// line that reaches the end.
    /// </summary>
    public static void _g4024(ref string code, _g679 lineKind, StringBuilder builder, List<string> lines, ref int lineIndex, _g4075._g4077 context, _g2555 options)
    {
        if (!_g2600.GarnoDor_Software_Solutions_g2606(code, _g3960))
        {
            if (lineKind != _g679.MethodHeader && lineKind != _g679.AbstractMethodHeader && lineKind != _g679.DelegateDeclaration)
            {
                _g3602._g3635(ref code, builder, lines, ref lineIndex, context, options);
                if (code == "ignore")
                {
                    return;
                }
            }
            code = _g2622._g2669(code, "!=", "<>", true, false, true);
            code = _g2622._g2669(code, "==", "=", true, false, true);
        }
        _g3602._g3634(ref code);
    }
}
