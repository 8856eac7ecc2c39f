using System.Collections.Generic;

/// <summary>
/// The VB line helpers of the main version (g1616), by their numbering the class that CommonVB.cs
/// is the readable copy of (FindLoopWhile = _g1627 stands at that position). CommonVB.cs speaks a
/// dialect of a dozen helper classes that are nowhere (LineHelper, CodeParser, CastConverter...),
/// so only the two members the engine calls are here, written after CommonVB:
///   _g1627 = FindLoopWhile (final pass: the "Loop While" that closes a bare "Do");
///   _g1640 = ConvertConversionFunctions (main pass: the argument of a VB conversion function or
///            cast is converted for its target type, _g2137, which the readable copy calls
///            CastConverter).
/// </summary>
internal static partial class _g1616
{
    /// <summary>
    /// The index of the "Loop While" line that closes the Do at startIndex: a plain "Do" line
    /// opens a nested level. -1 when the member ends first (End Sub, End Function, End Property,
    /// End Event or End Operator outside a multi-line lambda) or the lines run out. The lines are
    /// VB lines (the final pass).
    /// </summary>
    public static int _g1627(List<string> lines, int startIndex)
    {
        Stack<string> lambdaScopes = null;
        int depth = 1;
        for (int lineIndex = startIndex + 1; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex].Trim();
            if (line.Length == 0 || StringExtensions.StartsWithExact(line, App._g16))
            {
                continue;
            }
            line = WithoutComment(line).Trim();
            if (StringFunctions.StartsWithWord(line, "Loop While", false, true))
            {
                depth--;
                if (depth == 0)
                {
                    return lineIndex;
                }
            }
            else if (line == "Do")
            {
                depth++;
                continue;
            }
            if (IsMethodEnd(line, lambdaScopes != null))
            {
                return -1;
            }
            TrackLambdaScopes(line, ref lambdaScopes);
        }
        return -1;
    }

    /// <summary>The VB line without its comment (the first "'" outside a string literal).</summary>
    private static string WithoutComment(string line)
    {
        bool inString = false;
        for (int i = 0; i < line.Length; i++)
        {
            if (line[i] == '"')
            {
                inString = !inString;
            }
            else if (line[i] == '\'' && !inString)
            {
                return line.Substring(0, i);
            }
        }
        return line;
    }

    /// <summary>
    /// End Sub, End Function, End Property, End Event, End Operator; inside a multi-line lambda
    /// its End Sub or End Function closes the lambda, so nothing counts.
    /// </summary>
    private static bool IsMethodEnd(string line, bool insideLambda)
    {
        if (insideLambda || !StringFunctions.StartsWithWord(line, "End", false, true))
        {
            return false;
        }
        foreach (string ending in MemberEnds)
        {
            if (StringFunctions.StartsWithWord(line, ending, false, true))
            {
                return true;
            }
        }
        return false;
    }

    private static readonly string[] MemberEnds = { "End Sub", "End Function", "End Property", "End Event", "End Operator" };

    /// <summary>
    /// Keeps the stack of the multi-line lambdas open at this line (CommonVB.TrackLambdaScopes):
    /// "Function(x)" or "Sub(x)" whose parameter list ends the line opens one, a matching
    /// "End Function"/"End Sub" closes it. The stack is null while no lambda is open.
    /// </summary>
    private static void TrackLambdaScopes(string line, ref Stack<string> lambdaScopes)
    {
        if (lambdaScopes != null && lambdaScopes.Count > 0 && StringFunctions.StartsWithWord(line.TrimStart(), "End " + lambdaScopes.Peek(), false, true))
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
            while ((position = StringFunctions.IndexOfWord(line, keyword, position + 1, false, true)) > -1)
            {
                if (App._g21)
                {
                    return;
                }
                if (StringFunctions.NextNonWhiteChar(line, position + keyword.Length) != '(')
                {
                    continue;
                }
                int openIndex = line.IndexOf('(', position);
                int closeIndex = DelimiterHelper.FindClosing(line, openIndex, _g231.Round);
                // Only a parameter list that ends the line opens a block; "Function(x) x + 1" is
                // complete on its line.
                if (closeIndex > -1 && closeIndex == line.TrimEnd().Length - 1)
                {
                    if (lambdaScopes == null)
                    {
                        lambdaScopes = new Stack<string>();
                    }
                    lambdaScopes.Push(keyword);
                }
            }
        }
    }

    private static readonly string[] LambdaKeywords = { "Function", "Sub" };

    /// <summary>
    /// The conversion functions (CInt, CLng, CDbl...) and the two-argument CType and DirectCast on
    /// the line: the argument is converted for the target type (_g2137._g2141: an integral target
    /// takes C#'s integer division, "CInt(a / b)" becomes "CInt(a \ b)"). A call wrapped in
    /// parentheses of its own that a member access follows, "(CInt(x)).ToString()", loses them:
    /// "CInt(x).ToString()". A call that does not close, or that ends the line, is left as it is
    /// (CommonVB.ConvertConversionFunctions). state and typeName: the pass state and the current
    /// type, which the readable copy hands on to its converter; the target type alone decides
    /// here.
    /// </summary>
    public static void Copyright_LorriVik_g1640(ref string line, _g1882 state, string typeName)
    {
        // A line with no '(' holds no conversion call.
        if (line.IndexOf('(') == -1)
        {
            return;
        }
        foreach (string function in ConversionFunctions)
        {
            int position = -1;
            while ((position = StringFunctions.IndexOfWord(line, function + "(", position + 1, false, true)) > -1)
            {
                if (App._g21)
                {
                    return;
                }
                RemoveOwnParentheses(ref line, ref position);
                int argumentsOpen = line.IndexOf('(', position);
                int argumentsClose = DelimiterHelper.FindClosing(line, argumentsOpen, _g231.Round);
                // Brackets that do not close, or a call ending the line, stop the scan for this
                // function.
                if (argumentsClose == -1 || argumentsClose == line.Length - 1)
                {
                    break;
                }
                string arguments = DelimiterHelper.GetDelimitedContent(line, argumentsOpen, argumentsClose);
                if (arguments.Trim().Length == 0 || StringFunctions.SplitOutsideGroups(arguments, ',').Length != 1)
                {
                    continue;
                }
                ConvertArgument(ref line, argumentsOpen, argumentsClose, arguments, new _g2137(ConversionTypeName(function), "", ""));
            }
        }

        // CType( first, then DirectCast(, each in its two-argument form.
        foreach (string cast in new[] { "CType(", "DirectCast(" })
        {
            int castIndex = -1;
            while ((castIndex = StringFunctions.IndexOfWord(line, cast, castIndex + 1, false, true)) > -1)
            {
                if (App._g21)
                {
                    return;
                }
                RemoveOwnParentheses(ref line, ref castIndex);
                int argumentsOpen = line.IndexOf('(', castIndex);
                int argumentsClose = DelimiterHelper.FindClosing(line, argumentsOpen, _g231.Round);
                if (argumentsClose == -1 || argumentsClose == line.Length - 1)
                {
                    break;
                }
                string arguments = DelimiterHelper.GetDelimitedContent(line, argumentsOpen, argumentsClose);
                string[] argumentList = StringFunctions.SplitOutsideGroups(arguments, ',');
                if (argumentList.Length != 2)
                {
                    continue;
                }
                string typeText = argumentList[1].Trim().Replace('[', '(').Replace(']', ')');
                string baseType, genericPart, arrayPart;
                SplitTypeName(typeText, out baseType, out genericPart, out arrayPart);
                _g2137 target = new _g2137(_g1823._g1839(baseType), genericPart, arrayPart);
                // Only the value (the first argument) is converted; the type stays.
                int valueEnd = argumentsOpen + 1 + argumentList[0].Length;
                string value = argumentList[0];
                string converted = value;
                if (target._g2141(ref converted))
                {
                    StringFunctions.ReplaceAt(ref line, argumentsOpen + 1, valueEnd - argumentsOpen - 1, converted);
                }
            }
        }
    }

    /// <summary>Converts the single argument between the brackets for the target.</summary>
    private static void ConvertArgument(ref string line, int argumentsOpen, int argumentsClose, string arguments, _g2137 target)
    {
        string converted = arguments;
        if (target._g2141(ref converted))
        {
            StringFunctions.ReplaceAt(ref line, argumentsOpen + 1, argumentsClose - argumentsOpen - 1, converted);
        }
    }

    /// <summary>
    /// "(CInt(x)).ToString()" becomes "CInt(x).ToString()": parentheses that hold only the call
    /// and are followed by '.', '[' or '(' are dropped, unless they belong to a call, an index or
    /// a generic list (an identifier that is no keyword, a digit, ')' or '&gt;' before them).
    /// position is the call's start, moved with the removed '('.
    /// </summary>
    private static void RemoveOwnParentheses(ref string line, ref int position)
    {
        if (position == 0 || StringFunctions.PreviousNonWhiteChar(line, position - 1) != '(')
        {
            return;
        }
        int openIndex = line.IndexOf('(', position);
        int closeIndex = DelimiterHelper.FindClosing(line, openIndex, _g231.Round);
        if (closeIndex == -1)
        {
            return;
        }
        int outerOpenIndex = line.LastIndexOf('(', position);
        int outerCloseIndex = DelimiterHelper.FindClosing(line, outerOpenIndex, _g231.Round);
        if (outerCloseIndex != closeIndex + 1)
        {
            return;
        }
        char following = StringFunctions.NextNonWhiteChar(line, outerCloseIndex + 1);
        if (following != '.' && following != '[' && following != '(')
        {
            return;
        }
        char preceding = outerOpenIndex > 0 ? StringFunctions.PreviousNonWhiteChar(line, outerOpenIndex - 1) : ' ';
        bool precededByIdentifier = CharacterExtensionMethods.IsIdentifierCharacter(preceding);
        if (precededByIdentifier)
        {
            // A keyword such as Return before the parentheses is no call.
            string leadingText = line.Substring(0, outerOpenIndex).Trim();
            string lastWord = CharacterExtensionMethods.LastIdentifier(leadingText);
            if (lastWord.Length > 0 && (_g807.Copyright_LorriVik_g820(lastWord) || _g807._g812(lastWord)))
            {
                precededByIdentifier = false;
            }
        }
        if (!precededByIdentifier && !char.IsDigit(preceding) && preceding != ')' && preceding != '>')
        {
            // The closing one first, so the opening index stays right.
            line = line.Remove(outerCloseIndex, 1);
            line = line.Remove(outerOpenIndex, 1);
            position--;
        }
    }

    /// <summary>
    /// "List(Of T)()" gives "List", "(Of T)", "()"; "Integer()" gives "Integer", "", "()".
    /// </summary>
    private static void SplitTypeName(string typeText, out string baseType, out string genericPart, out string arrayPart)
    {
        baseType = typeText.Trim();
        genericPart = "";
        arrayPart = "";
        int open = baseType.IndexOf('(');
        if (open == -1)
        {
            return;
        }
        string rest = baseType.Substring(open);
        baseType = baseType.Substring(0, open).Trim();
        if (rest.StartsWith("(Of ", System.StringComparison.Ordinal))
        {
            int close = DelimiterHelper.FindClosing(rest, 0, _g231.Round);
            if (close == -1)
            {
                genericPart = rest;
                return;
            }
            genericPart = rest.Substring(0, close + 1);
            rest = rest.Substring(close + 1);
        }
        arrayPart = rest.Trim();
    }

    /// <summary>The VB type a conversion function converts to (CommonVB.GetConversionTypeName).</summary>
    private static string ConversionTypeName(string function)
    {
        switch (function)
        {
            case "CInt": return "Integer";
            case "CUInt": return "UInteger";
            case "CLng": return "Long";
            case "CULng": return "ULong";
            case "CShort": return "Short";
            case "CUShort": return "UShort";
            case "CBool": return "Boolean";
            case "CStr": return "String";
            case "CDbl": return "Double";
            case "CSng": return "Single";
            case "CChar": return "Char";
            case "CDate": return "System.DateTime";
            case "CByte": return "Byte";
            case "CSByte": return "SByte";
            case "CDec": return "Decimal";
        }
        return "";
    }

    private static readonly string[] ConversionFunctions = { "CInt", "CUInt", "CLng", "CULng", "CShort", "CUShort", "CBool", "CStr", "CDbl", "CSng", "CChar", "CDate", "CByte", "CSByte", "CDec" };
}
