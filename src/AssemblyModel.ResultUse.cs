using System;
using System.Collections.Generic;

/// <summary>
/// The rewrite of one use of a library member's result (the main version's _g2136). _g1733._g193
/// calls it on the result type (_g1728) of a library method or member that ReplacementMatcher has
/// just matched in the line, between start (the start of its qualifier) and end (past the call's
/// closing parenthesis, or past the name). The readable twins of this step are
/// ExpressionConverter.AdjustReference (UseWithDevExpress2), Type_Reference_Conversion.Convert_Reference
/// and ExpressionTypeInfo.AdjustConvertedExpression: the type of the result decides which C#
/// constructs around the use must be written differently in VB. Indexes ("[i]") that follow the
/// use are followed into the element type, so "x.Items()[0] == y" gets the rules of the element.
/// start and end are kept on the use as text is inserted before or around it.
/// </summary>
internal partial class MemberResultType
{
    /// <summary>
    /// Rewrites the line around the use of this result between start and end. qualifier is the
    /// text before the member's dot (already inside start..end); arguments are the type arguments
    /// _g1733._g193 found for the call (explicit ones, or the class type arguments worked out from
    /// the call's arguments); state is the main pass state (its current event's delegate type
    /// _g1892 decides whether a delegate combine or an AddHandler is recorded in _g1894 / _g1893
    /// for the event's RaiseEvent part); context is the current type's name, which the comparison
    /// rewrites of Copyright_LorriVik_g1645 take.
    /// </summary>
    public void _g2136(ref string line, string qualifier, ref int start, ref int end, string arguments, _g1882 state, string context)
    {
        if (line == null || start < 0 || end > line.Length || end <= start)
        {
            return;
        }
        string typeName, genericPart, arrayPart;
        if (!TypeOfUse(line.Substring(start, end - start), arguments ?? "", out typeName, out genericPart, out arrayPart))
        {
            // A generic result whose type argument cannot be worked out here is left alone.
            return;
        }
        if (context == null)
        {
            context = "";
        }

        // A use that stands alone in grouping parentheses, as in "(x.Value) == y", is widened to
        // them while rewriting; the finally block narrows it back on every exit.
        bool isGrouped = IsGrouped(line, start, end);
        if (isGrouped)
        {
            start--;
            end++;
        }
        try
        {
            string expression = line.Substring(start, end - start);
            ResultTypeFacts facts = ResultTypeFacts.Of(typeName, genericPart, arrayPart);
            bool firstPass = true;
            // The first pass handles the result itself; each later pass steps over one "[...]"
            // into the element (array) or the indexer's result and handles that.
            while (firstPass || facts.IsArray || facts.HasIndexer)
            {
                if (App._g21)
                {
                    return;
                }
                if (firstPass)
                {
                    firstPass = false;
                }
                else
                {
                    facts = NextIndexed(facts, line, ref expression, ref end);
                    if (facts == null)
                    {
                        return;
                    }
                }

                if (facts.IsArray)
                {
                    // An array indexed again, or ending the line, goes on to the element. Otherwise
                    // only the reference comparison applies ("a == b" of two arrays is "a Is b").
                    if (end >= line.Length || Copyright_LorriVik_g1155._g1207(line, end) == '[')
                    {
                        continue;
                    }
                    Copyright_LorriVik_g1645._g1678(ref line, expression, context, ref start, ref end);
                    return;
                }

                if (facts.IsInterface)
                {
                    CastObjectMethodCalls(ref line, expression, ref start, ref end);
                }

                if (facts.IsString)
                {
                    IndexStringCharacters(ref line, ref start, ref end);
                }
                else if (facts.IsDelegate)
                {
                    ConvertDelegateAssignment(ref line, expression, facts.VisualBasicName, state, ref start, ref end);
                }
                else if (facts.IsNullable)
                {
                    // C# lifts == and != over Nullable; VB's = would give a Nullable(Of Boolean).
                    // "n != v" becomes "Not n.Equals(v)" and "n == v" becomes "n.Equals(v)".
                    Copyright_LorriVik_g1645._g1677(ref line, expression, "!=", "", "Equals", context, ref start, ref end);
                    Copyright_LorriVik_g1645._g1677(ref line, expression, "==", "", "Equals", context, ref start, ref end);
                }
                else if (facts.IsEnumerable)
                {
                    AvoidCountProperty(ref line, end);
                }

                if (facts.NeedsToStringInConcatenation)
                {
                    AddToStringInConcatenation(ref line, ref start, ref end);
                }

                if (facts.IsReferenceType)
                {
                    // Without its own == operator, C# compares references: VB's Is / IsNot.
                    if (!facts.OverloadsEquality)
                    {
                        Copyright_LorriVik_g1645._g1678(ref line, expression, context, ref start, ref end);
                    }
                }
                else if (facts.IsValueType && ReplaceNothingComparison(ref line, ref start, ref end))
                {
                    // The use is gone: the comparison became a constant.
                    return;
                }
            }
        }
        finally
        {
            if (isGrouped)
            {
                start++;
                end--;
            }
        }
    }

    /// <summary>
    /// The type of this use. A type that is not a generic parameter is the stored one. A generic
    /// parameter is worked out from the type arguments written in the use (_g1447), else from the
    /// class type arguments the caller found in the call's arguments, else from the type of the
    /// whole expression as the expression types see it (the qualifier's own type arguments).
    /// </summary>
    private bool TypeOfUse(string expression, string arguments, out string typeName, out string genericPart, out string arrayPart)
    {
        if (!IsGenericParameter)
        {
            typeName = _g1452;
            genericPart = _g1454;
            arrayPart = _g1453;
            return true;
        }
        if (_g1447(expression, out typeName, out genericPart, out arrayPart))
        {
            return true;
        }
        if (arguments.Length > 0 && ExplicitTypeArguments(expression).Length == 0)
        {
            string name = _g1452;
            string typeArguments = _g1454;
            string suffix = _g1453;
            if (GenericTypeArguments.TrySubstituteTypeArguments(arguments, _g61, "", ref name, ref typeArguments, ref suffix))
            {
                typeName = name;
                genericPart = typeArguments;
                arrayPart = suffix;
                return true;
            }
        }
        string resolvedName, resolvedArguments, resolvedSuffix;
        if (_g1378._g149(expression, true, out resolvedName, out resolvedArguments, out resolvedSuffix) && resolvedName.Length > 0)
        {
            typeName = resolvedName;
            genericPart = resolvedArguments ?? "";
            arrayPart = resolvedSuffix ?? "";
            return true;
        }
        typeName = "";
        genericPart = "";
        arrayPart = "";
        return false;
    }

    /// <summary>
    /// True when the use is the whole content of grouping parentheses: "(x.Value)", but not the
    /// single argument of a call such as "f(x.Value)".
    /// </summary>
    private static bool IsGrouped(string line, int start, int end)
    {
        if (start < 1 || end >= line.Length || line[start - 1] != '(' || line[end] != ')')
        {
            return false;
        }
        if (_g233._g238(line, start - 1, _g231.Round) != end)
        {
            return false;
        }
        char before = Copyright_LorriVik_g1155._g1209(line, start - 2);
        return !(char.IsLetterOrDigit(before) || before == '_' || before == ')' || before == ']' || before == '>');
    }

    /// <summary>
    /// Steps over the "[...]" that follows the use into the element of an array or the result of
    /// the type's indexer: the bracketed text is added to expression and end moves past it. Null
    /// when no index follows or the element type is unknown.
    /// </summary>
    private static ResultTypeFacts NextIndexed(ResultTypeFacts facts, string line, ref string expression, ref int end)
    {
        if (end >= line.Length || Copyright_LorriVik_g1155._g1207(line, end) != '[')
        {
            return null;
        }
        int open = line.IndexOf('[', end);
        char first = Copyright_LorriVik_g1155._g1207(line, open + 1);
        // "[]", "[," and "[[" are not element accesses.
        if (first == ']' || first == ',' || first == '[')
        {
            return null;
        }
        int close = _g233._g238(line, open, _g231.Square);
        if (close == -1)
        {
            return null;
        }
        expression = expression + line.Substring(end, close + 1 - end);
        end = close + 1;
        string typeName = facts.TypeName;
        string genericPart = facts.GenericPart;
        string arrayPart = facts.ArrayPart;
        if (!ElementType(ref typeName, ref genericPart, ref arrayPart))
        {
            return null;
        }
        return ResultTypeFacts.Of(typeName, genericPart, arrayPart);
    }

    /// <summary>
    /// The type one index down: an array loses one rank group ("()" gives the element, "()()" a
    /// jagged array's row); another type gives the result of its (first) library indexer, which
    /// may be one of its own type arguments. False when neither applies.
    /// </summary>
    internal static bool ElementType(ref string typeName, ref string genericPart, ref string arrayPart)
    {
        if (arrayPart.Length > 0)
        {
            int close = arrayPart.IndexOf(')');
            int closeSquare = arrayPart.IndexOf(']');
            int groupEnd = close > -1 && (closeSquare == -1 || close < closeSquare) ? close : closeSquare;
            arrayPart = groupEnd > -1 ? arrayPart.Substring(groupEnd + 1) : "";
            return true;
        }
        List<_g519> indexers = _g537.LibraryIndexers(typeName, GenericArgumentCount(genericPart));
        if (indexers == null || indexers.Count == 0)
        {
            return false;
        }
        _g519 indexer = indexers[0];
        if (indexer.Copyright_LorriVik_g525 > -1)
        {
            if (genericPart.Length == 0)
            {
                return false;
            }
            string argument = GenericTypeArguments.GetTypeArgument(genericPart, indexer.Copyright_LorriVik_g525);
            if (argument.Length == 0)
            {
                return false;
            }
            SplitTypeText(argument, out typeName, out genericPart, out arrayPart);
            return true;
        }
        typeName = indexer._g523;
        genericPart = "";
        arrayPart = "";
        return true;
    }

    /// <summary>
    /// Splits a written type ("List&lt;int&gt;[]", "Integer()", "Dictionary(Of K, V)") into its
    /// name, its generic part and its trailing array groups.
    /// </summary>
    private static void SplitTypeText(string text, out string typeName, out string genericPart, out string arrayPart)
    {
        text = text.Trim();
        arrayPart = "";
        while (text.Length > 0)
        {
            char last = text[text.Length - 1];
            int open;
            if (last == ']')
            {
                open = _g233._g239(text, text.Length - 1, _g231.Square);
            }
            else if (last == ')')
            {
                open = _g233._g239(text, text.Length - 1, _g231.Round);
                // "(Of ...)" is the generic part, not an array group.
                if (open > 0 && Copyright_LorriVik_g1145._g1149(text.Substring(open + 1).TrimStart(), "Of "))
                {
                    break;
                }
            }
            else
            {
                break;
            }
            if (open <= 0)
            {
                break;
            }
            arrayPart = text.Substring(open) + arrayPart;
            text = text.Substring(0, open).TrimEnd();
        }
        GenericTypeArguments.SplitTypeName(text, out typeName, out genericPart);
    }

    /// <summary>
    /// An interface-typed use reaches Object's members only through a cast in VB:
    /// "x.Equals(y)" becomes "DirectCast(x, Object).Equals(y)", and "x.GetType()" (likewise
    /// GetHashCode, ToString, MemberwiseClone) becomes "DirectCast(x, Object).GetType()".
    /// </summary>
    private static void CastObjectMethodCalls(ref string line, string expression, ref int start, ref int end)
    {
        const string cast = "DirectCast(";
        if (FollowedBy(line, end, ".Equals("))
        {
            // A use right after ')' is taken to be cast already.
            if (start > 0 && line[start - 1] == ')')
            {
                return;
            }
            int open = line.IndexOf('(', end);
            int close = _g233._g238(line, open, _g231.Round);
            string arguments = close > open ? line.Substring(open + 1, close - open - 1) : "";
            // Only a one-argument Equals: its argument text has no top-level comma.
            if (arguments.Trim().Length > 0 && Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(arguments, ',').Length == 1)
            {
                Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, start, expression.Length, cast + expression + ", Object)");
                start += cast.Length;
                end += cast.Length;
            }
            return;
        }
        foreach (string methodName in ObjectMethodNames)
        {
            string call = "." + methodName + "()";
            if (FollowedBy(line, end, call))
            {
                int callEnd = line.IndexOf(call, end, StringComparison.Ordinal);
                if (callEnd == -1)
                {
                    continue;
                }
                Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, start, callEnd + call.Length - start, cast + expression + ", Object)" + call);
                start += cast.Length;
                end += cast.Length;
            }
        }
    }

    private static readonly string[] ObjectMethodNames = new string[] { "GetType", "GetHashCode", "ToString", "MemberwiseClone" };

    /// <summary>
    /// A string indexed with one argument reads a character: "s.Trim()[0]" becomes
    /// "s.Trim().Chars[0]" (the final pass turns the brackets round). Spaces before the '[' go,
    /// and a '+' right after the use gets a space before it, so later passes see one form.
    /// </summary>
    private static void IndexStringCharacters(ref string line, ref int start, ref int end)
    {
        if (end >= line.Length)
        {
            return;
        }
        int next = end;
        while (next < line.Length && char.IsWhiteSpace(line[next]))
        {
            next++;
        }
        if (next < line.Length && line[next] == '[' && next > end)
        {
            line = line.Remove(end, next - end);
        }
        else if (line[end] == '+')
        {
            line = line.Insert(end, " ");
            return;
        }
        if (end >= line.Length || line[end] != '[' || end + 1 >= line.Length || line[end + 1] == '"')
        {
            return;
        }
        int close = _g233._g238(line, end, _g231.Square);
        if (close == -1)
        {
            return;
        }
        string index = line.Substring(end + 1, close - end - 1).Trim();
        if (index.Length > 0 && Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(index, ',').Length == 1)
        {
            Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, end, 1, ".Chars[");
        }
    }

    /// <summary>
    /// "+=" and "-=" with a delegate. With the use on the left ("x.D += h") the statement becomes
    /// "x.D = DirectCast(System.Delegate.Combine(x.D, DirectCast(h, T)), T)" (Remove for "-="); inside a
    /// custom event's accessor (state._g1892 set) the combined delegate is kept in state._g1894 for
    /// the event's RaiseEvent. With the use on the right ("e += x.D") the statement becomes
    /// "AddHandler e, x.D" (RemoveHandler for "-="), and inside an accessor the event is kept in
    /// state._g1893.
    /// </summary>
    private static void ConvertDelegateAssignment(ref string line, string expression, string delegateType, _g1882 state, ref int start, ref int end)
    {
        if (Copyright_LorriVik_g1155._g1191(line, "+=", 0, true, true) == -1 && Copyright_LorriVik_g1155._g1191(line, "-=", 0, true, true) == -1)
        {
            return;
        }
        bool inEventAccessor = state != null && state._g1892 != null && state._g1892.Length > 0;
        bool isCombine = FollowedBy(line, end, "+=");
        bool isRemove = !isCombine && FollowedBy(line, end, "-=");
        if (isCombine || isRemove)
        {
            int equalsIndex = line.IndexOf('=', end);
            string value = line.Substring(equalsIndex + 1).Trim();
            if (value.Length == 0)
            {
                return;
            }
            string method = isCombine ? "Combine" : "Remove";
            string indent = Copyright_LorriVik_g1155._g1162(line);
            line = indent + expression + " = DirectCast(System.Delegate." + method + "(" + expression + ", DirectCast(" + value + ", " + delegateType + ")), " + delegateType + ")";
            start = indent.Length;
            end = start + expression.Length;
            if (isCombine && inEventAccessor)
            {
                state._g1894 = expression;
            }
            return;
        }

        string op;
        if (PrecededBy(line, start, "+=") || PrecededBy(line, start, "+= CType("))
        {
            op = "+=";
        }
        else if (PrecededBy(line, start, "-=") || PrecededBy(line, start, "-= CType("))
        {
            op = "-=";
        }
        else
        {
            return;
        }
        int operatorIndex = Copyright_LorriVik_g1145._g1154(line, op, start);
        if (operatorIndex < 1)
        {
            return;
        }
        string eventName = Copyright_LorriVik_g1315._g1354(line, operatorIndex - 1, _g1306.None).Trim();
        if (eventName.Length == 0)
        {
            return;
        }
        int eventIndex = Copyright_LorriVik_g1145._g1154(line, eventName, operatorIndex);
        if (eventIndex == -1)
        {
            return;
        }
        string handler = line.Substring(operatorIndex + op.Length).Trim();
        string keyword = op == "+=" ? Keywords.VBAddHandler : Keywords.VBRemoveHandler;
        line = line.Substring(0, eventIndex) + keyword + " " + eventName + ", " + handler;
        if (op == "+=" && inEventAccessor)
        {
            state._g1893 = eventName;
        }
        int newStart = Copyright_LorriVik_g1145._g1152(line, expression, eventIndex + keyword.Length + 1 + eventName.Length);
        if (newStart > -1)
        {
            start = newStart;
            end = start + expression.Length;
        }
    }

    /// <summary>
    /// An enumerable result whose Count is called with an argument ("x.Items.Count(f)") means the
    /// Count extension; VB would take the Count property, so ".AsEnumerable()" goes in between.
    /// </summary>
    private static void AvoidCountProperty(ref string line, int end)
    {
        if (!FollowedBy(line, end, ".Count("))
        {
            return;
        }
        int open = line.IndexOf('(', line.IndexOf(".Count(", end, StringComparison.Ordinal));
        int close = _g233._g238(line, open, _g231.Round);
        if (close > open && line.Substring(open + 1, close - open - 1).Trim().Length > 0)
        {
            line = line.Insert(end, ".AsEnumerable()");
        }
    }

    /// <summary>
    /// A value joined to a string with '+' is written with ".ToString()" when VB's string
    /// conversion would give other text (enums give their number, structures such as DateTime
    /// their VB form): "s + x.Kind" becomes "s + x.Kind.ToString()". The '+' is spaced out
    /// first; start and end follow any space inserted before the use.
    /// </summary>
    private static void AddToStringInConcatenation(ref string line, ref int start, ref int end)
    {
        if (line.IndexOf('+') == -1)
        {
            return;
        }
        if (end < line.Length && Copyright_LorriVik_g1155._g1207(line, end) == '+')
        {
            int plus = line.IndexOf('+', end);
            if (line[plus - 1] != ' ')
            {
                line = line.Insert(plus, " ");
                plus++;
            }
            int operatorEnd;
            if (FollowedBy(line, end, "+="))
            {
                operatorEnd = line.IndexOf('=', plus);
            }
            else
            {
                if (plus + 1 < line.Length && line[plus + 1] != ' ')
                {
                    line = line.Insert(plus + 1, " ");
                }
                operatorEnd = plus;
            }
            string following = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(line, operatorEnd, _g1306.None).Trim();
            if (following.Length > 0 && ObjectInfo.IsString(following))
            {
                line = line.Insert(end, ".ToString()");
            }
            return;
        }
        if (start > 0 && Copyright_LorriVik_g1155._g1209(line, start - 1) == '+' && (end == line.Length || Copyright_LorriVik_g1155._g1207(line, end) != '.'))
        {
            int plus = line.LastIndexOf('+', start - 1);
            if (plus < 1)
            {
                return;
            }
            string preceding = Copyright_LorriVik_g1315._g1354(line, plus - 1, _g1306.None).Trim();
            if (preceding.Length == 0 || !ObjectInfo.IsString(preceding))
            {
                return;
            }
            if (line[plus - 1] != ' ')
            {
                line = line.Insert(plus, " ");
                plus++;
                start++;
                end++;
            }
            if (plus + 1 < line.Length && line[plus + 1] != ' ')
            {
                line = line.Insert(plus + 1, " ");
                start++;
                end++;
            }
            line = line.Insert(end, ".ToString()");
        }
    }

    /// <summary>
    /// A value type that is not Nullable is never Nothing: "x.Count == Nothing" becomes "False" and
    /// "!= Nothing" becomes "True", with a note. True when the line was changed (the use is gone).
    /// </summary>
    private static bool ReplaceNothingComparison(ref string line, ref int start, ref int end)
    {
        if (end >= line.Length)
        {
            return false;
        }
        string rest = line.Substring(end).TrimStart();
        string constant;
        if (Copyright_LorriVik_g1145._g1149(rest, "== " + Keywords.VBNothing))
        {
            constant = "False";
        }
        else if (Copyright_LorriVik_g1145._g1149(rest, "!= " + Keywords.VBNothing))
        {
            constant = "True";
        }
        else
        {
            return false;
        }
        int nothingIndex = line.IndexOf(Keywords.VBNothing, end, StringComparison.Ordinal);
        int comparisonEnd = nothingIndex + Keywords.VBNothing.Length;
        // "Nothing" must end there ("== NothingElse" is another name).
        if (comparisonEnd < line.Length && (char.IsLetterOrDigit(line[comparisonEnd]) || line[comparisonEnd] == '_'))
        {
            return false;
        }
        Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, start, comparisonEnd - start, constant);
        end = start + constant.Length;
        _g857._g873(Copyright_LorriVik_g855.ValueTypeComparedWithNull);
        return true;
    }

    /// <summary>True when the code after index (blanks skipped) starts with text.</summary>
    private static bool FollowedBy(string line, int index, string text)
    {
        return index < line.Length && Copyright_LorriVik_g1145._g1149(line.Substring(index).TrimStart(), text);
    }

    /// <summary>True when the code before index (blanks skipped) ends with text.</summary>
    private static bool PrecededBy(string line, int index, string text)
    {
        return index > 0 && Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, index).TrimEnd(), text);
    }
}

/// <summary>
/// What the rewrite of a result use needs to know about its type, read from the type's name and
/// from the two assembly sets (_g537): VB intrinsic or not, array, string, Nullable, enum,
/// structure, interface, delegate, class, whether the type has its own == (op_Equality, which
/// _g1733 records for the delegate types) and whether it is enumerable (also recorded by _g1733).
/// </summary>
internal partial class ResultTypeFacts
{
    public string TypeName = "";
    public string GenericPart = "";
    public string ArrayPart = "";
    public bool IsArray;
    public bool IsString;
    public bool IsNullable;
    public bool IsEnum;
    public bool IsStructure;
    public bool IsInterface;
    public bool IsDelegate;
    public bool IsClass;
    public bool IsObject;
    public bool IsIntrinsic;
    public bool OverloadsEquality;
    public bool IsEnumerable;
    public bool HasIndexer;

    /// <summary>The type as VB writes it in a cast: name plus "(Of ...)" part.</summary>
    public string VisualBasicName
    {
        get { return TypeName + _g756._g771(GenericPart); }
    }

    public bool IsReferenceType
    {
        get { return !IsArray && (IsObject || IsClass || IsInterface || IsDelegate); }
    }

    /// <summary>A value type other than Nullable: an intrinsic value, an enum or a structure.</summary>
    public bool IsValueType
    {
        get { return !IsArray && !IsNullable && !IsString && !IsObject && (IsEnum || IsStructure || IsIntrinsic); }
    }

    /// <summary>Enums and library structures that are not VB intrinsic types (DateTime, TimeSpan, Guid ...).</summary>
    public bool NeedsToStringInConcatenation
    {
        get { return !IsArray && (IsEnum || IsStructure && !IsIntrinsic && !IsNullable); }
    }

    public static ResultTypeFacts Of(string typeName, string genericPart, string arrayPart)
    {
        ResultTypeFacts facts = new ResultTypeFacts();
        facts.TypeName = (typeName ?? "").Trim();
        facts.GenericPart = genericPart ?? "";
        facts.ArrayPart = arrayPart ?? "";
        facts.IsArray = facts.ArrayPart.Length > 0;
        string name = facts.TypeName;
        int arity = facts.GenericPart.Length == 0 ? 0 : GenericTypeArguments.CountTypeArguments(facts.GenericPart);
        facts.IsString = facts.GenericPart.Length == 0 && (name == "string" || name == "String" || name == "System.String");
        facts.IsObject = facts.GenericPart.Length == 0 && (name == "object" || name == "Object" || name == "System.Object");
        facts.IsNullable = ObjectInfo.IsNullable(name);
        facts.IsIntrinsic = facts.GenericPart.Length == 0 && (_g2137.IsIntegralTypeName(name) || _g2137.IsFloatingTypeName(name) || IntrinsicNames.Contains(name));
        if (facts.IsArray || facts.IsString || facts.IsObject || facts.IsNullable || name.Length == 0)
        {
            return facts;
        }
        string shortName = Copyright_LorriVik_g1315._g1338(name);
        facts.IsDelegate = _g537.IsLibraryDelegate(name, arity);
        if (!facts.IsIntrinsic)
        {
            facts.IsEnum = arity == 0 && _g537.IsLibraryEnum(name, shortName);
            facts.IsStructure = !facts.IsEnum && _g537.IsLibraryStructure(name, shortName);
            facts.IsInterface = !facts.IsEnum && !facts.IsStructure && _g537.IsLibraryInterface(name, shortName, arity);
            facts.IsClass = !facts.IsEnum && !facts.IsStructure && !facts.IsInterface && !facts.IsDelegate && _g537.IsLibraryClassOrInterface(name, shortName);
        }
        // _g1733 records op_Equality for the delegate types (every delegate has it from
        // MulticastDelegate), whose C# == compares targets and methods: those keep their =.
        if (facts.IsClass || facts.IsInterface || facts.IsDelegate)
        {
            facts.OverloadsEquality = _g537.LibraryOverloadsEquality(name, shortName);
        }
        if (!facts.IsEnum && !facts.IsDelegate && !facts.IsIntrinsic)
        {
            facts.IsEnumerable = arity == 1 && (name == "System.Collections.Generic.IEnumerable" || name == "IEnumerable")
                || arity == 0 && (name == "System.Collections.IEnumerable" || name == "IEnumerable")
                || _g537.IsLibraryEnumerable(name, shortName, arity);
            List<_g519> indexers = _g537.LibraryIndexers(name, arity);
            facts.HasIndexer = indexers != null && indexers.Count > 0;
        }
        return facts;
    }

    /// <summary>The VB intrinsic types besides the numeric ones (String and Object are flagged apart).</summary>
    private static readonly HashSet<string> IntrinsicNames = new HashSet<string>
    {
        "bool", "Boolean", "System.Boolean",
        "char", "Char", "System.Char"
    };
}

internal static partial class _g537
{
    /// <summary>True when one of the two sets knows the type as an enum.</summary>
    public static bool IsLibraryEnum(string fullName, string shortName)
    {
        return Copyright_LorriVik_g540.IsEnumType(fullName, shortName) || _g539.IsEnumType(fullName, shortName);
    }

    /// <summary>True when one of the two sets knows the type as a structure (not an enum, not primitive).</summary>
    public static bool IsLibraryStructure(string fullName, string shortName)
    {
        return Copyright_LorriVik_g540.IsStructureType(fullName, shortName) || _g539.IsStructureType(fullName, shortName);
    }

    /// <summary>True when one of the two sets knows the type as an interface.</summary>
    public static bool IsLibraryInterface(string fullName, string shortName, int genericCount)
    {
        return Copyright_LorriVik_g540.IsInterfaceType(fullName, shortName, genericCount) || _g539.IsInterfaceType(fullName, shortName, genericCount);
    }

    /// <summary>True when one of the two sets knows the type as a class or an interface.</summary>
    public static bool IsLibraryClassOrInterface(string fullName, string shortName)
    {
        return Copyright_LorriVik_g540.IsClassOrInterfaceType(fullName, shortName) || _g539.IsClassOrInterfaceType(fullName, shortName);
    }

    /// <summary>True when one of the two sets recorded an == operator (op_Equality) for the type.</summary>
    public static bool LibraryOverloadsEquality(string fullName, string shortName)
    {
        return Copyright_LorriVik_g540.OverloadsEquality(fullName, shortName) || _g539.OverloadsEquality(fullName, shortName);
    }

    /// <summary>True when one of the two sets records the generic type as enumerable.</summary>
    public static bool IsLibraryEnumerable(string fullName, string shortName, int genericCount)
    {
        return Copyright_LorriVik_g540.IsEnumerableType(fullName, shortName, genericCount) || _g539.IsEnumerableType(fullName, shortName, genericCount);
    }
}

internal partial class _g156
{
    /// <summary>
    /// True when a loader knows the enum (its tables hold full names under the short name). A name
    /// written without namespace is matched by the loaders' loose name comparison.
    /// </summary>
    public bool IsEnumType(string fullName, string shortName)
    {
        foreach (_g1733 loader in _g157)
        {
            if (loader._g139(fullName, shortName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>True when a loader knows the structure.</summary>
    public bool IsStructureType(string fullName, string shortName)
    {
        foreach (_g1733 loader in _g157)
        {
            if (loader.Copyright_LorriVik_g135(fullName, shortName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when a loader knows the type as an interface: a class-or-interface entry whose type
    /// record has no base type (_g87 records the base of every class, structure, enum and
    /// delegate; an interface has none). The loaders' own interface test (_g172) looks the name
    /// up as written in the code, through the file's imports, so it does not serve a full name.
    /// </summary>
    public bool IsInterfaceType(string fullName, string shortName, int genericCount)
    {
        if (fullName == "System.Object")
        {
            return false;
        }
        foreach (_g1733 loader in _g157)
        {
            if (loader._g134(fullName, shortName))
            {
                _g208 record = loader.Copyright_LorriVik_g120(fullName, genericCount);
                if (record != null && record._g213 == null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>True when a loader knows the class or interface.</summary>
    public bool IsClassOrInterfaceType(string fullName, string shortName)
    {
        foreach (_g1733 loader in _g157)
        {
            if (loader._g134(fullName, shortName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when a loader recorded op_Equality for the type (_g1733 does so for delegate types): by
    /// full name, or, for a name written without namespace, by short name.
    /// </summary>
    public bool OverloadsEquality(string fullName, string shortName)
    {
        bool qualified = fullName.IndexOf('.') > -1;
        foreach (_g1733 loader in _g157)
        {
            if (loader.Copyright_LorriVik_g160(fullName) || !qualified && loader._g159(shortName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>True when a loader recorded the generic type as enumerable.</summary>
    public bool IsEnumerableType(string fullName, string shortName, int genericCount)
    {
        foreach (_g1733 loader in _g157)
        {
            if (loader.Copyright_LorriVik_g170(fullName, shortName, genericCount))
            {
                return true;
            }
        }
        return false;
    }
}
