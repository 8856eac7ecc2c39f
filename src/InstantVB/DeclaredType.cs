/*
 * Holds a type name split into a base name plus generic and array suffixes, and uses it to rewrite
 * the expressions assigned to or compared with a span of a line. AdjustAssignment finds the
 * operand on each side of an operator around that span and hands it to AdjustExpression.
 * AdjustExpression first recurses through AdjustExpressionParts into the pieces of a call or an
 * If/IIf argument list, then tries whole-expression rewrites. BasicType and IsNumeric are fixed in
 * the constructor and decide which rewrites apply.
 */
namespace InstantVB
{
    class DeclaredType
    {
        public DeclaredType(string typeName, string genericSuffix, string arraySuffix)
        {
            TypeName = typeName;
            GenericSuffix = genericSuffix;
            ArraySuffix = arraySuffix;
            // Any array or generic suffix forces BasicType to _g348.None instead of looking it up
            // from TypeName, which also keeps IsNumeric false below.
            if (ArraySuffix.Length > 0 || GenericSuffix.Length > 0)
                BasicType = _g348.None;
            else
                BasicType = Copyright_LorriVik_g2931._g3067(TypeName);
            // IsNumeric is set only for a non-array type whose BasicType is not None and passes
            // the helper check; otherwise it keeps its default false.
            if (ArraySuffix.Length == 0 && BasicType != _g348.None && Copyright_LorriVik_g2931._g3054(BasicType))
                IsNumeric = true;
        }

        public string TypeName { get; private set; }
        public string ArraySuffix { get; private set; }
        public string GenericSuffix { get; private set; }
        public _g348 BasicType { get; private set; }
        public bool IsNumeric { get; private set; }

        public bool AdjustExpression(ref string expression)
        {
            // Rewrites of the sub-parts are tried first; when any part changes, the
            // whole-expression rules below are skipped for this call.
            if (AdjustExpressionParts(ref expression))
                return true;

            // An argument-less App._g63 expression is expanded with the full declared type: with
            // TypeName "Foo" and empty suffixes it becomes App._g63 + " Foo()".
            if (expression == App._g63 + "()")
            {
                expression = App._g63 + " " + TypeName + GenericSuffix + ArraySuffix + "()";
                return true;
            }

            // When the expression equals that _g733 constant, a replacement chosen by BasicType is
            // used only if the helper returns non-empty text; otherwise the later rules still get
            // a chance.
            if (expression == _g733.Copyright_LorriVik_g746)
            {
                string s = _g3465._g3477(BasicType);
                if (s.Length > 0)
                {
                    expression = s;
                    return true;
                }
            }

            if (IsNumeric)
            {
                // For numeric types a helper rewrite is tried first, and if it reports a change
                // nothing else is applied.
                if (_g3465._g3522(ref expression))
                    return true;

                // A ULong value above Int64.MaxValue gets the VB UL type character, because VB
                // rejects an unsuffixed literal outside Long range; e.g. "18446744073709551615"
                // becomes "18446744073709551615UL".
                if (BasicType == _g348.UnsignedLong && _g2223._g2224(expression) && _g2223._g2253(expression) > 9223372036854775807)
                {
                    expression = expression + "UL";
                    return true;
                }
            }
            else if (BasicType == _g348.Object && _g2502.Copyright_LorriVik_g2506(expression, "JsonConvert.DeserializeObject(") && !_g2502.Copyright_LorriVik_g2506(expression, "JsonConvert.DeserializeObject(Of "))
            {
                // The type argument goes before the first '(':
                // "JsonConvert.DeserializeObject(json)" becomes "JsonConvert.DeserializeObject(Of
                // System.Dynamic.ExpandoObject)(json)". Calls already containing "(Of " are
                // excluded so they do not get a second type argument.
                int pos = expression.IndexOf('(');
                expression = expression.Insert(pos, "(Of System.Dynamic.ExpandoObject)");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Splits an expression into parts and runs AdjustExpression on each, so the two methods
        /// are mutually recursive; returns true if any part was rewritten, with expression updated
        /// in place.
        /// </summary>
        private bool AdjustExpressionParts(ref string expression)
        {
            int o, c;
            string methodName, suffix;
            // The helper yields two offsets, o and c, along with the methodName and suffix texts;
            // each rewritten part is spliced back over its old length at its offset.
            if (_g2702._g2737(expression, out o, out methodName, out c, out suffix))
            {
                bool changed1 = false;
                // The suffix at c is handled before methodName at o, so when c lies after o the
                // first splice does not shift offset o.
                if (!_g2702._g2754(suffix))
                {
                    int end = suffix.Length;
                    if (AdjustExpression(ref suffix))
                    {
                        changed1 = true;
                        expression = _g2534._g2574(expression, c, end, suffix);
                    }
                }

                bool changed2 = false;
                if (!_g2702._g2754(methodName))
                {
                    int end = methodName.Length;
                    if (AdjustExpression(ref methodName))
                    {
                        changed2 = true;
                        expression = _g2534._g2574(expression, o, end, methodName);
                    }
                }

                if (changed2 || changed1)
                    return true;
            }
            else if (_g2502.Copyright_LorriVik_g2506(expression, "If(") || _g2502.Copyright_LorriVik_g2506(expression, "IIf("))
            {
                int start = expression.IndexOf('('); ;
                // If(...) and IIf(...) are handled only when the parenthesis matching the first
                // '(' is the last character, so text trailing the call leaves the expression
                // alone.
                int end = _g302._g310(expression, start);

                // For "If(x, y)", start is 2 and end is 7, the last index of the 8-character
                // string, so the rebuilt argument text replaces offsets 3 to 6.
                if (end > -1 && end == expression.Length - 1)
                {
                    string arguments = _g302._g308(expression, start, end);
                    if (arguments.Length > 0)
                    {
                        string[] ary = _g2534._g2578(arguments, ',', false);
                        // With two arguments both are candidates; with three, the first (the
                        // condition) is kept as is and only the other two are adjusted. Any other
                        // count is left unchanged.
                        if (ary.Length == 2)
                        {
                            methodName = ary[0].Trim();
                            suffix = ary[1].Trim();

                            bool changed1 = false;
                            if (!_g2702._g2754(methodName))
                            {
                                if (AdjustExpression(ref methodName))
                                {
                                    changed1 = true;
                                }
                            }
                            bool changed2 = false;
                            if (!_g2702._g2754(suffix))
                            {
                                if (AdjustExpression(ref suffix))
                                {
                                    changed2 = true;
                                }
                            }

                            if (changed1 || changed2)
                            {
                                // Arguments are rejoined with ", " after trimming, so the original
                                // spacing between them is normalized whenever either one changes.
                                string newP1 = methodName + ", " + suffix;
                                expression = _g2534._g2574(expression, start + 1, end - start - 1, newP1);
                                return true;
                            }
                        }
                        else if (ary.Length == 3)
                        {
                            string p0 = ary[0].Trim();
                            methodName = ary[1].Trim();
                            suffix = ary[2].Trim();

                            bool changed1 = false;
                            if (!_g2702._g2754(methodName))
                            {
                                if (AdjustExpression(ref methodName))
                                {
                                    changed1 = true;
                                }
                            }
                            bool changed2 = false;
                            if (!_g2702._g2754(suffix))
                            {
                                if (AdjustExpression(ref suffix))
                                {
                                    changed2 = true;
                                }
                            }

                            if (changed1 || changed2)
                            {
                                string newP1 = p0 + ", " + methodName + ", " + suffix;
                                expression = _g2534._g2574(expression, start + 1, end - start - 1, newP1);
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adjusts the operands around the span from startIndex to endIndex in line. It first
        /// handles the text after an operator or declaration '=' that follows the span, then the
        /// operand before a comparison operator that precedes it. The indices are ref so they can
        /// be shifted when the left operand changes length.
        /// </summary>
        public void AdjustAssignment(ref string line, ref int startIndex, ref int endIndex)
        {
            if (startIndex > 0 && _g2534._g2597(line, startIndex - 1) == ')')
                return; // do not mark if ending with ')" (we may not be declaring a new variable)

            // ender is the character the helper reports at endIndex; it selects which operator, if
            // any, follows the span.
            char ender = _g2534._g2595(line, endIndex);
            if (endIndex < line.Length)
            {
                string restOfLine = line.Substring(endIndex).TrimStart();

                string op = "";
                if (ender == '=')
                {
                    // The operator is read from the first matching character at or after endIndex;
                    // a second '=' right after it makes "==".
                    int pos = line.IndexOf('=', endIndex) + 1;
                    if (_g2534._g2595(line, pos) == '=')
                        op = "==";
                    else
                        op = "=";
                }
                else if (ender == '!' && _g2502.Copyright_LorriVik_g2506(restOfLine, "!="))
                    op = "!=";
                else if (ender == '<')
                {
                    int pos = line.IndexOf('<', endIndex) + 1;
                    char ch = _g2534._g2595(line, pos);
                    if (ch == '=')
                        op = "<=";
                    else if (ch == '>')
                        op = "<>";
                    else if (ch != '<') // in case of nested generic types
                        op = "<";
                }
                else if (ender == '>')
                {
                    int pos = line.IndexOf('>', endIndex) + 1;
                    char ch = _g2534._g2595(line, pos);
                    if (ch == '=')
                        op = ">=";
                    else if (ch != '>') // in case of nested generic types
                        op = ">";
                }

                // With no operator right after the span, a declaration shape is looked for: either
                // an indexer "[...]" or the span itself followed by " As ". It counts only when an
                // '=' appears later in the line.
                if (op.Length == 0)
                {
                    bool declaration = false;
                    int e = -1;
                    if (ender == '[')
                    {
                        int s = line.IndexOf('[', endIndex);
                        int End = _g302._g330(line, s);
                        if (End > -1 && _g2534._g2557(line, End + 1, " As ", false, true, true))
                        {
                            declaration = true;
                            e = line.IndexOf('=', endIndex);
                        }
                    }
                    else if (_g2534._g2557(line, endIndex, " As ", false, true, true))
                    {
                        declaration = true;
                        e = line.IndexOf('=', endIndex);
                    }

                    if (declaration && e > -1)
                    {
                        // The type is read starting just after "As". The '=' counts only if it
                        // comes directly after the type name or after the closing parenthesis of
                        // its "(Of ...)" list.
                        int s = _g2502.Copyright_LorriVik_g2511(line, "As") + "As".Length;

                        string typeName = _g2042._g2052(line, s);
                        if (typeName.Length > 0)
                        {
                            int end = _g2502.Copyright_LorriVik_g2511(line, typeName, s) + typeName.Length;

                            if (end < line.Length)
                            {
                                if (_g2534._g2595(line, end) == '=')
                                    op = "=";
                                else if (_g2534._g2557(line, end, "(Of ", false, true, true))
                                {
                                    // generic
                                    int begin = line.IndexOf('(', s);
                                    int End = _g302._g310(line, begin);
                                    if (End > -1 && End + 1 < line.Length && _g2534._g2595(line, End + 1) == '=')
                                        op = "=";
                                }
                            }
                        }
                    }
                }

                if (op.Length > 0)
                {
                    // The right operand starts after the operator, and its trimmed text is located
                    // again from that point so the splice uses its real offset. Because it lies
                    // after endIndex, changing it never moves startIndex or endIndex.
                    int start = _g2502.Copyright_LorriVik_g2511(line, op, endIndex) + op.Length;

                    string s = _g2702._g2772(line, start - 1, _g2700.None).Trim();
                    int temp = s.Length;
                    // An empty operand ends the whole method, including the left-side check below.
                    if (temp == 0)
                        return;

                    int a = _g2502.Copyright_LorriVik_g2511(line, s, start);

                    if (AdjustExpression(ref s))
                        line = _g2534._g2574(line, a, temp, s);
                }
            }

            if (startIndex > 0)
            {
                // A '.' after the span means member access rather than a standalone operand, so
                // the left side is not touched.
                if (endIndex < line.Length && ender == '.')
                    return;

                string op = line.Substring(0, startIndex).TrimEnd();

                if (op.Length > 0)
                {
                    string op2 = "";
                    // The text before the span is tested for a trailing operator. "<>" is checked
                    // before the single '>' so it is not misread as greater-than.
                    if (_g2502._g2508(op, "=="))
                        op2 = "==";
                    else if (_g2502._g2508(op, "<="))
                        op2 = "<=";
                    else if (_g2502._g2505(op, '<'))
                        op2 = "<";
                    else if (_g2502._g2508(op, ">="))
                        op2 = ">=";
                    else if (_g2502._g2508(op, "<>"))
                        op2 = "<>";
                    else if (_g2502._g2505(op, '>'))
                    {
                        // A lone '>' counts only when _g302._g332 returns -1 for the last '>'
                        // before the span.
                        if (_g302._g332(line, line.LastIndexOf('>', startIndex - 1)) == -1)
                            op2 = ">";
                    }
                    else if (_g2502._g2508(op, "!="))
                        op2 = "!=";

                    if (op2.Length > 0)
                    {
                        int a = _g2502._g2513(line, op2, startIndex - 1);

                        string s = _g2702.Copyright_LorriVik_g2771(line, a, _g2700.None).Trim();
                        int temp = s.Length;
                        if (temp == 0)
                            return;

                        int start = _g2502._g2513(line, s, a);

                        // The left operand lies before the span, so a length change shifts both
                        // indices by the same delta: replacing "x" with a 3-character result moves
                        // startIndex and endIndex right by 2.
                        if (AdjustExpression(ref s))
                        {
                            line = _g2534._g2574(line, start, temp, s);
                            startIndex += s.Length - temp;
                            endIndex += s.Length - temp;
                        }
                    }
                }
            }
        }
    }
}
