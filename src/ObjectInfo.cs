using System.Collections.Generic;

internal static partial class ObjectInfo
{
    /// <summary>
    /// Member names that GetIntegerMemberType reports as Int when they end a dotted expression that
    /// is not a call: "items.Count" qualifies unless NameClass.IsUserDefinedOrPrivate reports the
    /// qualifier "items" as user-defined or private.
    /// </summary>
    public static readonly List<string> Int32Properties = new List<string> { "Capacity", "Count", "Length", "Index", "Width", "Height" };

    /// <summary>
    /// Call-form counterpart of Int32Properties. GetIntegerMemberType hands the text before a
    /// call's last open bracket to each entry's IsMatch in list order, and the first entry that
    /// matches supplies the type it is paired with here, so a match on IndexOf yields Int and one
    /// on ToUInt64 yields UnsignedLong.
    /// </summary>
    public static readonly List<ObjectProperty> Int32PropertiesAdvanced = new List<ObjectProperty>
    {
        new ObjectProperty("Count", BasicType.Int, true), new ObjectProperty("ToInt16", BasicType.Short, true),
        new ObjectProperty("ToInt32", BasicType.Int, true), new ObjectProperty("ToInt64", BasicType.Long, true),
        new ObjectProperty("ToUInt16", BasicType.UnsignedShort, true), new ObjectProperty("ToUInt32", BasicType.UnsignedInt, true),
        new ObjectProperty("ToUInt64", BasicType.UnsignedLong, true), new ObjectProperty("IndexOf", BasicType.Int, true),
        new ObjectProperty("IndexOfAny", BasicType.Int, true), new ObjectProperty("LastIndexOf", BasicType.Int, true),
        new ObjectProperty("LastIndexOfAny", BasicType.Int, true)
    };

    /// <summary>
    /// Member names that IsStringMethodCall accepts as strings at the end of a non-call expression,
    /// such as "label.Text", provided the qualifier is not reported as user-defined or private.
    /// </summary>
    public static readonly List<string> StringProperties = new List<string> { "Name", "Text" };

    /// <summary>
    /// Names that IsStringMethodCall accepts only as parameterless calls ending in "()". So
    /// "s.ToUpper()" is a string, but "s.ToUpper(culture)" is not, because ToUpper and ToLower are
    /// absent from StringMethodsReturnString.
    /// </summary>
    public static readonly List<string> StringMethods = new List<string> { "Trim", "TrimEnd", "TrimStart", "ToUpper", "ToLower", "ToString" };

    /// <summary>
    /// Names that IsStringMethodCall accepts when the call has a non-empty argument list, as in
    /// "s.Substring(2)" or "s.Trim(' ')".
    /// </summary>
    public static readonly List<string> StringMethodsReturnString = new List<string> { "Substring", "Trim", "TrimEnd", "TrimStart", "ToString" };

    /// <summary>
    /// Member names that IsBooleanMethodCall accepts as Boolean at the end of a non-call
    /// expression, such as "button.Enabled", provided the qualifier is not user-defined or private.
    /// </summary>
    public static readonly List<string> BooleanProperties = new List<string> { "Enabled", "Visible" };

    /// <summary>
    /// Names that IsBooleanMethodCall accepts when the call has at least one argument, as in
    /// "s.StartsWith(prefix)". "list.Contains()" with empty brackets is not matched.
    /// </summary>
    public static readonly List<string> BooleanMethodsAdvanced = new List<string>
        { "Contains", "Equals", "Exists", "StartsWith", "EndsWith" };

    // Math methods whose result has the type of their first argument
    public static readonly HashSet<string> Int32Methods = new HashSet<string> { "Abs", "Ceiling", "DivRem", "Floor", "Max", "Min", "Round", "Truncate" };

    /// <summary>
    /// Lower-case spellings of four of the names in Int32Methods.
    /// </summary>
    public static readonly HashSet<string> Int32MethodsLowerCase = new HashSet<string> { "abs", "max", "min", "round" };

    /// <summary>
    /// Spellings of each basic type, per language. GetType consults the C++, C#, VB and Java groups
    /// in that order, each only while its language is the input or output language, and the first
    /// set holding the exact name decides. HashSet&lt;string&gt; compares case-sensitively by
    /// default.
    /// </summary>
    private static readonly HashSet<string> CPlusIntegerTypes = new HashSet<string> { "int" };
    private static readonly HashSet<string> JavaIntegerTypes = new HashSet<string> { "int", "Integer", "java.lang.Integer" };
    private static readonly HashSet<string> CSharpIntegerTypes = new HashSet<string> { "int", "Int32", "System.Int32" };
    /// <summary>
    /// VB names are case-insensitive in VB itself, so the VB sets list both capitalised and
    /// lower-case spellings. Because lookup here is case-sensitive, a spelling such as "INTEGER" is
    /// still not recognised.
    /// </summary>
    private static readonly HashSet<string> VBIntegerTypes = new HashSet<string> { "Integer", "integer", "Int32", "int32", "System.Int32" };

    private static readonly HashSet<string> CPlusCharTypes = new HashSet<string> { "char", "wchar_t" };
    private static readonly HashSet<string> JavaCharTypes = new HashSet<string> { "char", "Character", "java.lang.Character" };
    private static readonly HashSet<string> CSharpCharTypes = new HashSet<string> { "char", "Char", "System.Char" };
    private static readonly HashSet<string> VBCharTypes = new HashSet<string> { "Char", "char", "System.Char" };

    /// <summary>
    /// An empty set means the language contributes no spelling for that type. With only C++ as
    /// input and output language, no name resolves to Decimal.
    /// </summary>
    private static readonly HashSet<string> CPlusDecimalTypes = new HashSet<string>();
    private static readonly HashSet<string> JavaDecimalTypes = new HashSet<string> { "BigDecimal", "java.math.BigDecimal" };
    private static readonly HashSet<string> CSharpDecimalTypes = new HashSet<string> { "decimal", "Decimal", "System.Decimal" };
    private static readonly HashSet<string> VBDecimalTypes = new HashSet<string> { "Decimal", "decimal", "System.Decimal" };

    private static readonly HashSet<string> CPlusLongTypes = new HashSet<string> { "long" };
    private static readonly HashSet<string> JavaLongTypes = new HashSet<string> { "long", "Long", "java.lang.Long" };
    private static readonly HashSet<string> CSharpLongTypes = new HashSet<string> { "long", "Int64", "System.Int64" };
    private static readonly HashSet<string> VBLongTypes = new HashSet<string> { "Long", "long", "Int64", "int64", "System.Int64" };

    private static readonly HashSet<string> CPlusShortTypes = new HashSet<string> { "short" };
    private static readonly HashSet<string> JavaShortTypes = new HashSet<string> { "short", "Short", "java.lang.Short" };
    private static readonly HashSet<string> CSharpShortTypes = new HashSet<string> { "short", "Int16", "System.Int16" };
    private static readonly HashSet<string> VBShortTypes = new HashSet<string> { "Short", "short", "Int16", "int16", "System.Int16" };

    /// <summary>
    /// C++ scoped names are stored with '.' as the separator, as in "std.string", not "::".
    /// </summary>
    private static readonly HashSet<string> CPlusStringTypes = new HashSet<string> { "string", "std.string", "std.wstring" };
    private static readonly HashSet<string> JavaStringTypes = new HashSet<string> { "String", "java.lang.String" };
    private static readonly HashSet<string> CSharpStringTypes = new HashSet<string> { "string", "String", "System.String" };
    private static readonly HashSet<string> VBStringTypes = new HashSet<string> { "String", "string", "System.String" };

    private static readonly HashSet<string> CPlusBooleanTypes = new HashSet<string> { "bool" };
    private static readonly HashSet<string> JavaBooleanTypes = new HashSet<string> { "boolean", "Boolean", "java.lang.Boolean" };
    private static readonly HashSet<string> CSharpBooleanTypes = new HashSet<string> { "bool", "Boolean", "System.Boolean" };
    private static readonly HashSet<string> VBBooleanTypes = new HashSet<string> { "Boolean", "boolean", "System.Boolean" };

    private static readonly HashSet<string> CPlusObjectTypes = new HashSet<string> { "std.any" };
    private static readonly HashSet<string> JavaObjectTypes = new HashSet<string> { "Object", "java.lang.Object" };
    private static readonly HashSet<string> CSharpObjectTypes = new HashSet<string> { "object", "Object", "System.Object" };
    private static readonly HashSet<string> VBObjectTypes = new HashSet<string> { "Object", "object", "System.Object" };

    private static readonly HashSet<string> CPlusFloatTypes = new HashSet<string> { "float" };
    private static readonly HashSet<string> JavaFloatTypes = new HashSet<string> { "float", "Float", "java.lang.Float" };
    private static readonly HashSet<string> CSharpFloatTypes = new HashSet<string> { "float", "Single", "System.Single" };
    private static readonly HashSet<string> VBFloatTypes = new HashSet<string> { "Single", "single", "System.Single" };

    private static readonly HashSet<string> CPlusDoubleTypes = new HashSet<string> { "double" };
    private static readonly HashSet<string> JavaDoubleTypes = new HashSet<string> { "double", "Double", "java.lang.Double" };
    private static readonly HashSet<string> CSharpDoubleTypes = new HashSet<string> { "double", "Double", "System.Double" };
    private static readonly HashSet<string> VBDoubleTypes = new HashSet<string> { "Double", "double", "System.Double" };

    private static readonly HashSet<string> CPlusByteTypes = new HashSet<string>();
    private static readonly HashSet<string> JavaByteTypes = new HashSet<string> { "byte", "Byte", "java.lang.Byte" };
    private static readonly HashSet<string> CSharpByteTypes = new HashSet<string> { "byte", "Byte", "System.Byte" };
    private static readonly HashSet<string> VBByteTypes = new HashSet<string> { "Byte", "byte", "System.Byte" };

    private static readonly HashSet<string> CPlusSByteTypes = new HashSet<string>();
    private static readonly HashSet<string> JavaSByteTypes = new HashSet<string> { "sbyte" };
    private static readonly HashSet<string> CSharpSByteTypes = new HashSet<string> { "sbyte", "SByte", "System.SByte" };
    private static readonly HashSet<string> VBSByteTypes = new HashSet<string> { "SByte", "sbyte", "System.SByte" };

    private static readonly HashSet<string> CPlusUnsignedIntTypes = new HashSet<string>();
    private static readonly HashSet<string> JavaUnsignedIntTypes = new HashSet<string> { "uint" };
    private static readonly HashSet<string> CSharpUnsignedIntTypes = new HashSet<string> { "uint", "UInt32", "System.UInt32" };
    private static readonly HashSet<string> VBUnsignedIntTypes = new HashSet<string>
        { "UInteger", "uinteger", "UInt32", "uint32", "System.UInt32" };

    private static readonly HashSet<string> CPlusUnsignedLongTypes = new HashSet<string>();
    private static readonly HashSet<string> JavaUnsignedLongTypes = new HashSet<string> { "ulong" };
    private static readonly HashSet<string> CSharpUnsignedLongTypes = new HashSet<string> { "ulong", "UInt64", "System.UInt64" };
    private static readonly HashSet<string> VBUnsignedLongTypes = new HashSet<string>
        { "ULong", "ulong", "UInt64", "uint64", "System.UInt64" };

    private static readonly HashSet<string> CPlusUnsignedShortTypes = new HashSet<string>();
    private static readonly HashSet<string> JavaUnsignedShortTypes = new HashSet<string> { "ushort" };
    private static readonly HashSet<string> CSharpUnsignedShortTypes = new HashSet<string> { "ushort", "UInt16", "System.UInt16" };
    private static readonly HashSet<string> VBUnsignedShortTypes = new HashSet<string>
        { "UShort", "ushort", "UInt16", "uint16", "System.UInt16" };

    private static readonly HashSet<string> CPlusDateTypes = new HashSet<string>();
    /// <summary>
    /// Includes "java.time.LocalDateTime", which is also the spelling GetLanguageTypeString writes
    /// for Date in Java, so that spelling resolves back to Date.
    /// </summary>
    private static readonly HashSet<string> JavaDateTypes = new HashSet<string> { "Date", "java.util.Date", "LocalDateTime", "java.time.LocalDateTime" };
    private static readonly HashSet<string> CSharpDateTypes = new HashSet<string> { "DateTime", "System.DateTime" };
    private static readonly HashSet<string> VBDateTypes = new HashSet<string> { "Date", "date", "DateTime", "datetime", "System.DateTime" };

    /// <summary>
    /// IntPtr and UIntPtr have sets only for C# and VB, so GetType returns None for these names
    /// when neither language is active.
    /// </summary>
    private static readonly HashSet<string> CSharpIntPtrTypes = new HashSet<string> { "IntPtr", "System.IntPtr" };
    private static readonly HashSet<string> VBIntPtrTypes = new HashSet<string> { "IntPtr", "intptr", "System.IntPtr" };

    private static readonly HashSet<string> CSharpUIntPtrTypes = new HashSet<string> { "UIntPtr", "System.UIntPtr" };
    private static readonly HashSet<string> VBUIntPtrTypes = new HashSet<string> { "UIntPtr", "uintptr", "System.UIntPtr" };

    /// <summary>
    /// GetArithmeticExpressionTypeInfo tries these operators in this order, and the first one that
    /// splits the expression into several operands usually settles the result, so '-' and '+' are
    /// examined before '*'. '\\' is VB integer division, and '&amp;' is VB concatenation as well as
    /// bitwise and.
    /// </summary>
    private static readonly char[] ArithmeticOperators = { '-', '+', '/', '\\', '*', '&', '|', '^', '%' };

    // caches the simple types found for expressions by GetExpressionTypeInfo
    private static readonly Dictionary<string, BasicType> SimpleTypes = new Dictionary<string, BasicType>();

    // caches the full type information found for expressions by GetExpressionTypeInfo
    private static readonly Dictionary<string, TypeNameClass> TypeNames = new Dictionary<string, TypeNameClass>();

    /// <summary>
    /// Cleared together with TypeNames by ClearCache.
    /// </summary>
    private static readonly Dictionary<string, TypeNameClass> AlternateTypeNames = new Dictionary<string, TypeNameClass>();

    /// <summary>
    /// True when full inference, including member lookup, yields a name that GetType maps to Char
    /// with no type arguments and no conversion code. A Nullable char fails because its name
    /// resolves to None, and a char array fails because its rank sits in the conversion code.
    /// </summary>
    public static bool IsChar(string finalExpression)
    {
        if (GetExpressionTypeInfo(finalExpression, true, out string typeName, out string typeArguments, out string conversionCode) &&
            GetType(typeName) == BasicType.Char && typeArguments.Length == 0 && conversionCode.Length == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Purely textual char test used by GetSimpleExpressionType. It accepts char-pointer indexing
    /// and char-at forms recognised by CSHelperClass, Chr and ChrW calls, indexing of an expression
    /// that is itself recognised as a string, Chars and charAt accessors, and Char.ToUpper or
    /// ToLower calls. No declarations are consulted, so a plain variable declared as char is not
    /// recognised here.
    /// </summary>
    private static bool IsCharacter(string finalExpression)
    {
        if (CSHelperClass.IsCharPointerIndexed(finalExpression))
        {
            return true;
        }

        if (CSHelperClass.IsCharAt(finalExpression))
        {
            return true;
        }

        // Chr and ChrW are VB string functions returning a Char. The word match is
        // case-insensitive for VB input and case-sensitive otherwise. The qualified forms need a
        // dot and text beyond the full function name, which is where their argument list sits.
        if (CSHelperClass.StartsWithWord(finalExpression, "ChrW", false, App.InputLanguage != Language.VBCode) ||
            (finalExpression.IndexOf('.') > -1 && finalExpression.Length > "Microsoft.VisualBasic.Strings.ChrW".Length &&
             CSHelperClass.StartsWithWord(finalExpression, "Microsoft.VisualBasic.Strings.ChrW", false, App.InputLanguage != Language.VBCode)) ||
            CSHelperClass.StartsWithWord(finalExpression, "Chr", false, App.InputLanguage != Language.VBCode) ||
            (finalExpression.IndexOf('.') > -1 && finalExpression.Length > "Microsoft.VisualBasic.Strings.Chr".Length &&
             CSHelperClass.StartsWithWord(finalExpression, "Microsoft.VisualBasic.Strings.Chr", false, App.InputLanguage != Language.VBCode)))
        {
            return true;
        }

        // tests for "str[i]" and, in VB, "str(i)"
        if (StringHelper.EndsWith(finalExpression, ']') || (StringHelper.EndsWith(finalExpression, ')') && App.InputLanguage == Language.VBCode))
        {
            // index is the position of the bracket that pairs with the final one. Both bracket
            // kinds are handled because VB indexes with round brackets.
            int index;
            if (StringHelper.EndsWith(finalExpression, ']'))
            {
                index = ConversionClass.ReverseFindOpenBracket(finalExpression, finalExpression.Length - 1, BracketType.Square);
            }
            else
            {
                index = ConversionClass.ReverseFindOpenBracket(finalExpression, finalExpression.Length - 1, BracketType.Round);
            }

            // index must be above zero, so there is text before the bracket to test; a bare "[0]"
            // is rejected.
            if (index > 0)
            {
                string variableText = finalExpression.Substring(0, index).TrimEnd();
                // Only indexing of a recognised string counts. "\"abc\"[1]" and "s.Trim()[0]"
                // pass, while "name[0]" fails because IsStringExpression looks up no declarations.
                if (IsStringExpression(variableText))
                {
                    return true;
                }
            }
        }

        // tests for str.Chars[i], str.Chars(i) and str.charAt(i)
        if (finalExpression.IndexOf('.') > -1)
        {
            if (finalExpression[finalExpression.Length - 1] == ']')
            {
                // Square-bracket accessor form such as "s.Chars[i]": the text before the bracket
                // must end in ".Chars".
                int index = ConversionClass.ReverseFindOpenBracket(finalExpression, finalExpression.Length - 1, BracketType.Square);
                if (index > -1 && StringHelper.EndsWith(finalExpression.Substring(0, index).TrimEnd(), ".Chars"))
                {
                    return true;
                }
            }

            if (finalExpression[finalExpression.Length - 1] == ')')
            {
                int openRoundBracket = ConversionClass.ReverseFindOpenBracket(finalExpression, finalExpression.Length - 1, BracketType.Round);
                if (openRoundBracket > -1)
                {
                    // Round-bracket accessors are accepted per language: charAt while Java is the
                    // input or output language, and Chars while VB is.
                    if (App.InputLanguage == Language.JavaCode || App.OutputLanguage == Language.JavaCode)
                    {
                        if (StringHelper.EndsWith(finalExpression.Substring(0, openRoundBracket).TrimEnd(), ".charAt"))
                        {
                            return true;
                        }
                    }

                    if (App.InputLanguage == Language.VBCode || App.OutputLanguage == Language.VBCode)
                    {
                        if (StringHelper.EndsWith(finalExpression.Substring(0, openRoundBracket).TrimEnd(), ".Chars"))
                        {
                            return true;
                        }
                    }
                }

                // Drops a leading "System." so that "System.Char.ToUpper(c)" is tested like
                // "Char.ToUpper(c)". Only this method's local copy of the string changes.
                if (finalExpression[0] == 'S')
                {
                    CSHelperClass.ReplaceFirstInstance(ref finalExpression, "System.", "", true, true, true);
                }

                if (finalExpression[0] == 'C' || finalExpression[0] == 'c')
                {
                    // Covers the Char, char and Character spellings of ToUpper and ToLower; the
                    // first-letter test above lets only texts beginning with 'C' or 'c' reach
                    // this.
                    if (StringHelper.StartsWith(finalExpression, "Char.ToUpper(") ||
                        StringHelper.StartsWith(finalExpression, "Char.ToLower(") ||
                        StringHelper.StartsWith(finalExpression, "char.ToUpper(") ||
                        StringHelper.StartsWith(finalExpression, "char.ToLower(") ||
                        StringHelper.StartsWith(finalExpression, "Character.ToUpper(") ||
                        StringHelper.StartsWith(finalExpression, "Character.ToLower("))
                    {
                        // The call must run to the end of the text. For
                        // "Char.ToUpper(a).CompareTo(b)" the first call closes before the end, so
                        // the whole is not typed as a char.
                        int openBracket = finalExpression.IndexOf('(');
                        int closeRoundBracket = ConversionClass.FindCloseBracket(finalExpression, openBracket, BracketType.Round);
                        if (closeRoundBracket > -1 && closeRoundBracket == finalExpression.Length - 1)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Peels outer bracket pairs, trimming inside after each step, for as long as
    /// ExpressionHelper.StartsAndEndsWithMatchingBrackets reports a matching pair: "(( a + b ))"
    /// becomes "a + b".
    /// </summary>
    private static void TrimBrackets(ref string expression)
    {
        while (ExpressionHelper.StartsAndEndsWithMatchingBrackets(expression))
        {
            expression = expression.Substring(1, expression.Length - 2).Trim();
        }
    }

    /// <summary>
    /// Heuristic Boolean test for GetSimpleExpressionType. The expression counts as Boolean if it
    /// has a leading '!', or, outside queries, a top-level comparison operator. A form recognised
    /// by CSHelperClass.IsBooleanExpression, or a recognised Boolean method or property, also
    /// counts. The expression must be non-empty because its first character is read directly.
    /// </summary>
    private static bool IsBoolean(string finalExpression, bool isQuery)
    {
        // Any leading '!' is taken as logical negation, so "!done" and "!(a && b)" are both
        // Boolean.
        if (finalExpression[0] == '!')
        {
            return true;
        }

        // Query text skips the operator scans, because where clauses contain comparisons while the
        // query itself yields a sequence.
        if (!isQuery)
        {
            int index = -1;
            // Each scan needs a match index above zero, so an operator at the very start is
            // ignored. An operator that is the last character or lies inside round brackets, as in
            // "f(a == b)", is skipped and the search continues after it.
            while ((index = CSHelperClass.IndexOf(finalExpression, "==", index + 1, false, true)) > 0)
            {
                if (index < finalExpression.Length - 1 && !ConversionClass.IsWithin(finalExpression, index, BracketType.Round))
                {
                    return true;
                }
            }

            int index2 = -1;
            while ((index2 = CSHelperClass.IndexOf(finalExpression, "!=", index2 + 1, false, true)) > 0)
            {
                if (index2 < finalExpression.Length - 1 && !ConversionClass.IsWithin(finalExpression, index2, BracketType.Round))
                {
                    return true;
                }
            }

            int index3 = -1;
            // A '<' is a comparison only if it is not the first half of "<<" and does not open a
            // generic argument list. "a < b" counts; "List<int>" does not, because
            // FindGenericCloseBrace finds its closing '>'.
            while ((index3 = CSHelperClass.IndexOf(finalExpression, '<', index3 + 1)) > 0)
            {
                if (index3 < finalExpression.Length - 1)
                {
                    if (finalExpression[index3 + 1] == '<')
                    {
                        // this is a left shift, not an open brace used for a generic
                        index3++;
                    }
                    else if (!ConversionClass.IsWithin(finalExpression, index3, BracketType.Round) &&
                             ConversionClass.FindGenericCloseBrace(finalExpression, index3) == -1)
                    {
                        return true;
                    }
                }
            }

            int index4 = -1;
            // A '>' counts only if it is not part of ">>", "=>" or "->", lies outside round
            // brackets, and does not close a generic such as "Dictionary<string, int>". The index
            // is above zero here, so reading the previous character is in range.
            while ((index4 = CSHelperClass.IndexOf(finalExpression, '>', index4 + 1)) > 0)
            {
                if (index4 < finalExpression.Length - 1)
                {
                    if (finalExpression[index4 + 1] == '>')
                    {
                        // this is a right shift
                        index4++;
                    }
                    else if (finalExpression[index4 - 1] != '=' &&
                             finalExpression[index4 - 1] != '-' &&
                             !ConversionClass.IsWithin(finalExpression, index4, BracketType.Round) &&
                             ConversionClass.FindGenericOpenBrace(finalExpression, index4) == -1)
                    {
                        return true;
                    }
                }
            }
        }

        // Remaining Boolean shapes are left to CSHelperClass.IsBooleanExpression and then to the
        // method and property name lists.
        if (CSHelperClass.IsBooleanExpression(finalExpression))
        {
            return true;
        }

        if (IsBooleanMethodCall(finalExpression))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Recognises dotted Boolean calls and properties by their last member name. For a call, the
    /// argument list must be non-empty and the text before the bracket must end in a name from
    /// BooleanMethodsAdvanced. Without a final bracket, the expression must end in a name from
    /// BooleanProperties, and NameClass must not report the qualifier as user-defined or private.
    /// </summary>
    private static bool IsBooleanMethodCall(string expression)
    {
        if (expression.Length == 0)
        {
            return false;
        }

        if (expression.IndexOf('.') == -1)
        {
            return false;
        }

        if (expression[expression.Length - 1] == ')')
        {
            // Finds the bracket pairing with the final ')'. For "a.Equals(b.Trim())" the arguments
            // are "b.Trim()" and the left part is "a.Equals".
            int index = ConversionClass.ReverseFindOpenBracket(expression, expression.Length - 1, BracketType.Round);
            if (index > -1)
            {
                string args = ConversionClass.GetTextWithinBrackets(expression, index, BracketType.Round).Trim();
                if (args.Length > 0)
                {
                    string leftExpression = expression.Substring(0, index).TrimEnd();

                    foreach (string method in BooleanMethodsAdvanced)
                    {
                        if (StringHelper.EndsWith(leftExpression, "." + method))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            foreach (string property in BooleanProperties)
            {
                if (StringHelper.EndsWith(expression, "." + property))
                {
                    int lastIndexOfDot = expression.LastIndexOf('.');
                    string expressionWithoutLastPart = expression.Substring(0, lastIndexOfDot);
                    // For "panel.Visible" the qualifier "panel" is checked; a user-defined or
                    // private qualifier makes this method return false, leaving other tests to
                    // decide.
                    if (!NameClass.IsUserDefinedOrPrivate(expressionWithoutLastPart))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True only when full inference gives a name that GetType maps to String, with no type
    /// arguments and no conversion code. A string array fails because its conversion code holds the
    /// rank.
    /// </summary>
    public static bool IsString(string finalExpression)
    {
        if (GetExpressionTypeInfo(finalExpression, true, out string typeName, out string typeArguments, out string conversionCode) &&
            GetType(typeName) == BasicType.String && typeArguments.Length == 0 && conversionCode.Length == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Textual string test with no declaration lookup. It accepts string literals, recognised
    /// string method calls or properties, entries of KnownExpressions.StringExpressions, and a
    /// NameOf call that spans the whole expression.
    /// </summary>
    private static bool IsStringExpression(string finalExpression)
    {
        if (CSHelperClass.IsStringLiteral(finalExpression))
        {
            return true;
        }

        if (IsStringMethodCall(finalExpression))
        {
            return true;
        }

        if (KnownExpressions.StringExpressions.Contains(finalExpression))
        {
            return true;
        }

        // NameOf must be a single call covering the whole text; "NameOf(x) & y" fails because its
        // bracket closes before the end.
        if (StringHelper.StartsWith(finalExpression, "NameOf("))
        {
            int openBracket = finalExpression.IndexOf('(');
            if (ConversionClass.FindCloseBracket(finalExpression, openBracket, BracketType.Round) == finalExpression.Length - 1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Recognises dotted expressions whose last member yields a string. These are parameterless
    /// calls from StringMethods, calls with arguments from StringMethodsReturnString, and
    /// properties from StringProperties on a qualifier that is not user-defined or private.
    /// Environment.NewLine also counts. Text without any dot is rejected at once.
    /// </summary>
    public static bool IsStringMethodCall(string expression)
    {
        if (expression.Length == 0)
        {
            return false;
        }

        if (expression.IndexOf('.') == -1)
        {
            return false;
        }

        // These namespace names end in ".Text" and would otherwise satisfy the StringProperties
        // rule further down.
        if (StringHelper.StartsWith(expression, "System"))
        {
            if (expression == "System.Text" || expression == "System.Drawing.Text")
            {
                return false;
            }
        }

        if (expression[expression.Length - 1] == ')')
        {
            // Parameterless form: "s.Trim()" and "x.ToString()" match, and the dot added in the
            // loop keeps "s.MyTrim()" from matching.
            if (StringHelper.EndsWith(expression, "()"))
            {
                foreach (string method in StringMethods)
                {
                    if (StringHelper.EndsWith(expression, "." + method + "()"))
                    {
                        return true;
                    }
                }
            }

            // Form with arguments: the last bracket pair must hold something, so "s.Substring(1,
            // 2)" matches while "s.Substring()" does not.
            int index = ConversionClass.ReverseFindOpenBracket(expression, expression.Length - 1, BracketType.Round);
            if (index > -1)
            {
                string args = ConversionClass.GetTextWithinBrackets(expression, index, BracketType.Round).Trim();
                if (args.Length > 0)
                {
                    string leftExpression = expression.Substring(0, index).TrimEnd();
                    foreach (string method in StringMethodsReturnString)
                    {
                        if (StringHelper.EndsWith(leftExpression, "." + method))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            foreach (string property in StringProperties)
            {
                if (StringHelper.EndsWith(expression, "." + property))
                {
                    int lastIndexOfDot = expression.LastIndexOf('.');
                    string expressionWithoutLastPart = expression.Substring(0, lastIndexOfDot);
                    if (!NameClass.IsUserDefinedOrPrivate(expressionWithoutLastPart))
                    {
                        return true;
                    }
                }
            }

            // The newline property is accepted with or without its System qualifier.
            if (expression == "Environment.NewLine" || expression == "System.Environment.NewLine")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when full inference gives an integer type, or a Nullable of one, with no conversion
    /// code. "int[]" fails while a Nullable long passes.
    /// </summary>
    public static bool IsInteger(string finalExpression)
    {
        if (GetExpressionTypeInfo(finalExpression, true, out string typeName, out string typeArguments, out string conversionCode) &&
            IsIntegerOrNullableInteger(typeName, typeArguments) && conversionCode.Length == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Textual integer test. Outside queries a top-level shift makes the result Int; otherwise
    /// typed numeric constants from NumberHelper and then integer members from GetIntegerMemberType
    /// are tried. expressionType receives the type found. resultType is set only while it is still
    /// None, so a caller passing the same variable across several calls keeps the first type found.
    /// </summary>
    private static bool GetIntegerExpressionType(string expression, bool isQuery, ref BasicType resultType, out BasicType expressionType)
    {
        expressionType = BasicType.None;
        if (expression.Length == 0)
        {
            return false;
        }

        if (!isQuery)
        {
            if (expression.IndexOf('>') > -1)
            {
                int index = -1;
                while ((index = CSHelperClass.IndexOf(expression, ">>", index + 1, false, true)) > -1)
                {
                    // A ">>" counts only outside round and square brackets and when
                    // FindGenericOpenBrace finds no generic it closes. "x >> 2" is Int;
                    // "List<List<int>>" is not a shift.
                    if (!ConversionClass.IsWithin(expression, index, BracketType.Round) &&
                        !ConversionClass.IsWithin(expression, index, BracketType.Square) &&
                        ConversionClass.FindGenericOpenBrace(expression, index) == -1)
                    {
                        expressionType = BasicType.Int;
                        if (resultType == BasicType.None)
                        {
                            resultType = expressionType;
                        }

                        return true;
                    }
                }
            }

            if (expression.IndexOf('<') > -1)
            {
                int index = -1;
                while ((index = CSHelperClass.IndexOf(expression, "<<", index + 1, false, true)) > -1)
                {
                    // Same rule for "<<", using FindGenericCloseBrace to rule out generic
                    // brackets.
                    if (!ConversionClass.IsWithin(expression, index, BracketType.Round) &&
                        !ConversionClass.IsWithin(expression, index, BracketType.Square) &&
                        ConversionClass.FindGenericCloseBrace(expression, index) == -1)
                    {
                        expressionType = BasicType.Int;
                        if (resultType == BasicType.None)
                        {
                            resultType = expressionType;
                        }

                        return true;
                    }
                }
            }
        }

        // A typed numeric constant recognised by NumberHelper supplies its own type through
        // expressionType.
        if (NumberHelper.IsTypedNumericConstant(expression, out expressionType))
        {
            if (resultType == BasicType.None)
            {
                resultType = expressionType;
            }

            return true;
        }

        // Integer members such as Count or IndexOf come last.
        if (GetIntegerMemberType(expression, out expressionType))
        {
            if (resultType == BasicType.None)
            {
                resultType = expressionType;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Folds one more integer operand type into the running result integerType for
    /// GetArithmeticExpressionTypeInfo. UnsignedLong, and then Long, dominate once seen. An
    /// UnsignedInt operand after an SByte, Short or Int result widens to Long; other operands set
    /// Int unless the result is already UnsignedInt, Long or UnsignedLong. Traces: None then Short
    /// gives Int, and Int then UnsignedInt gives Long.
    /// </summary>
    private static void EvaluateUnsigned(BasicType expressionType, ref BasicType integerType)
    {
        if (integerType != BasicType.UnsignedLong)
        {
            if (expressionType == BasicType.UnsignedLong)
            {
                integerType = BasicType.UnsignedLong;
            }
            else if (integerType != BasicType.Long)
            {
                if (expressionType == BasicType.Long)
                {
                    integerType = BasicType.Long;
                }
                else if (integerType != BasicType.UnsignedInt)
                {
                    if (expressionType == BasicType.UnsignedInt)
                    {
                        if (integerType == BasicType.SByte || integerType == BasicType.Short || integerType == BasicType.Int)
                        {
                            integerType = BasicType.Long;
                        }
                        else
                        {
                            integerType = BasicType.UnsignedInt;
                        }
                    }
                    else
                    {
                        integerType = BasicType.Int;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the wider of two integer types by the fixed ranking UnsignedLong, Long, UnsignedInt,
    /// Int, UnsignedShort, Short, Byte, SByte; if neither argument is one of these the result is
    /// Short. Evaluate(Short, UnsignedInt) gives UnsignedInt and Evaluate(Byte, SByte) gives Byte.
    /// It merges the branches of a VB If and compares overload types in IsPreferredConversion.
    /// </summary>
    public static BasicType Evaluate(BasicType type1, BasicType type2)
    {
        if (type1 == BasicType.UnsignedLong || type2 == BasicType.UnsignedLong)
        {
            return BasicType.UnsignedLong;
        }
        else if (type1 == BasicType.Long || type2 == BasicType.Long)
        {
            return BasicType.Long;
        }
        else if (type1 == BasicType.UnsignedInt || type2 == BasicType.UnsignedInt)
        {
            return BasicType.UnsignedInt;
        }
        else if (type1 == BasicType.Int || type2 == BasicType.Int)
        {
            return BasicType.Int;
        }
        else if (type1 == BasicType.UnsignedShort || type2 == BasicType.UnsignedShort)
        {
            return BasicType.UnsignedShort;
        }
        else if (type1 == BasicType.Short || type2 == BasicType.Short)
        {
            return BasicType.Short;
        }
        else if (type1 == BasicType.Byte || type2 == BasicType.Byte)
        {
            return BasicType.Byte;
        }
        else if (type1 == BasicType.SByte || type2 == BasicType.SByte)
        {
            return BasicType.SByte;
        }
        else
        {
            return BasicType.Short;
        }
    }

    /// <summary>
    /// Finds integer-typed members at the end of an expression. Text containing '&lt;', '&gt;',
    /// '=', "&amp;&amp;" or "||" is refused, so a comparison such as "a == b.Count" is not typed as
    /// its right-hand member. Calls are matched by the text before their last open bracket against
    /// Int32PropertiesAdvanced. Other text must end in a name from Int32Properties on a qualifier
    /// that NameClass does not report as user-defined or private.
    /// </summary>
    private static bool GetIntegerMemberType(string expression, out BasicType expressionType)
    {
        expressionType = BasicType.None;
        if (expression.Length == 0)
        {
            return false;
        }

        if (expression[expression.Length - 1] == ')')
        {
            int index = ConversionClass.ReverseFindOpenBracket(expression, expression.Length - 1, BracketType.Round);
            // No pairing open bracket means the text is not a call that can be matched.
            if (index == -1)
            {
                return false;
            }

            string leftExpression = expression.Substring(0, index);
            if (leftExpression.IndexOf('<') == -1 && leftExpression.IndexOf('>') == -1 && leftExpression.IndexOf('=') == -1 &&
                CSHelperClass.IndexOf(leftExpression, "&&", 0, false, true) == -1 &&
                CSHelperClass.IndexOf(leftExpression, "||", 0, false, true) == -1)
            {
                foreach (ObjectProperty objectProperty in Int32PropertiesAdvanced)
                {
                    if (objectProperty.IsMatch(leftExpression, out expressionType))
                    {
                        return true;
                    }
                }
            }
        }
        else if (expression.IndexOf('<') == -1 && expression.IndexOf('>') == -1 && expression.IndexOf('=') == -1 &&
                 CSHelperClass.IndexOf(expression, "&&", 0, false, true) == -1 &&
                 CSHelperClass.IndexOf(expression, "||", 0, false, true) == -1)
        {
            foreach (string property in Int32Properties)
            {
                if (StringHelper.EndsWith(expression, "." + property))
                {
                    // Removes ".Count" or a similar suffix, so "rows.Count" leaves "rows" to be
                    // checked.
                    string leftExpression = expression.Substring(0, expression.Length - ("." + property).Length);
                    if (!NameClass.IsUserDefinedOrPrivate(leftExpression))
                    {
                        expressionType = BasicType.Int;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Looser than GetIntegerMemberType: any text ending in ".Value" also passes, without checking
    /// what it is applied to.
    /// </summary>
    public static bool IsIntegerMemberAccess(string expression)
    {
        BasicType type;
        if (GetIntegerMemberType(expression, out type))
        {
            return true;
        }

        if (StringHelper.EndsWith(expression, ".Value"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// String overload: resolves the name with GetType first, so the answer depends on the active
    /// languages.
    /// </summary>
    public static bool IsIntegerType(string typeName)
    {
        return IsIntegerType(GetType(typeName));
    }

    /// <summary>
    /// Reports the resolved integer type through type, or None when the name is not an integer
    /// type.
    /// </summary>
    private static bool IsIntegerType(string typeName, out BasicType type)
    {
        BasicType finalType = GetType(typeName);
        if (IsIntegerType(finalType))
        {
            type = finalType;
            return true;
        }

        type = BasicType.None;
        return false;
    }

    /// <summary>
    /// The eight integral kinds; Char, IntPtr and UIntPtr do not count as integers here.
    /// </summary>
    public static bool IsIntegerType(BasicType type)
    {
        switch (type)
        {
            case BasicType.Int:
            case BasicType.Long:
            case BasicType.Short:
            case BasicType.Byte:
            case BasicType.SByte:
            case BasicType.UnsignedInt:
            case BasicType.UnsignedLong:
            case BasicType.UnsignedShort:
                return true;
        }

        return false;
    }

    /// <summary>
    /// True for the integer kinds narrower than Int: Short, Byte, SByte and UnsignedShort.
    /// </summary>
    public static bool IsPureSignedShort_Byte(BasicType type1)
    {
        switch (type1)
        {
            case BasicType.Short:
            case BasicType.Byte:
            case BasicType.SByte:
            case BasicType.UnsignedShort:
                return true;
        }

        return false;
    }

    public static bool IsPureSignedShort_Byte(string typeName)
    {
        BasicType type1 = GetType(typeName);
        return IsPureSignedShort_Byte(type1);
    }

    /// <summary>
    /// Compares the bare type name, without its type arguments, to "Nullable" or "System.Nullable".
    /// Inference keeps the arguments apart, so a Nullable int arrives as the name "Nullable" plus
    /// separate type arguments.
    /// </summary>
    public static bool IsNullable(string typeName)
    {
        if (typeName.Length > 0)
        {
            if (typeName == "Nullable" || typeName == "System.Nullable")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when the expression's inferred type name is Nullable; the type arguments are not
    /// examined.
    /// </summary>
    public static bool IsNullableWithTypeArguments(string finalExpression)
    {
        if (GetExpressionTypeInfo(finalExpression, true, out string typeName, out string typeArguments, out string conversionCode) &&
            IsNullable(typeName))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// False both for expressions that cannot be typed and for Nullable ones, so a false result
    /// does not prove the expression is nullable.
    /// </summary>
    public static bool IsNonNullable(string finalExpression)
    {
        return GetExpressionTypeInfo(finalExpression, true, out string typeName, out string typeArguments, out string conversionCode)
               && !IsNullable(typeName);
    }

    /// <summary>
    /// Unwraps the Nullable type arguments, for example "&lt;int&gt;" to "int", and asks IsNumber
    /// whether they name a numeric type; a Nullable bool gives false.
    /// </summary>
    public static bool IsNullableNumber(string finalExpression)
    {
        if (GetExpressionTypeInfo(finalExpression, true, out string typeName, out string typeArguments, out string conversionCode) &&
            IsNullable(typeName))
        {
            string onlyTypeArgs = GenericsClass.RemoveGenericBrackets(typeArguments);
            return IsNumber(onlyTypeArgs);
        }

        return false;
    }

    /// <summary>
    /// Same test when the name and arguments are already known, with no inference.
    /// </summary>
    public static bool IsNullableNumber(string typeName, string typeArguments)
    {
        if (IsNullable(typeName))
        {
            string onlyTypeArgs = GenericsClass.RemoveGenericBrackets(typeArguments);
            return IsNumber(onlyTypeArgs);
        }

        return false;
    }

    /// <summary>
    /// Like IsInteger but ignores the conversion code, so an array of ints also qualifies.
    /// </summary>
    public static bool HasIntegerType(string finalExpression)
    {
        return GetExpressionTypeInfo(finalExpression, true, out string typeName, out string typeArguments, out string conversionCode) &&
               IsIntegerOrNullableInteger(typeName, typeArguments);
    }

    public static bool IsIntegerOrNullableInteger(string typeName, string typeArguments)
    {
        BasicType type;
        return IsIntegerOrNullableInteger(typeName, typeArguments, out type);
    }

    /// <summary>
    /// Type arguments are acceptable only on Nullable. "List" with "&lt;int&gt;" gives false and
    /// None, while "Nullable" with "&lt;long&gt;" is unwrapped and gives true and Long when C# is
    /// active.
    /// </summary>
    public static bool IsIntegerOrNullableInteger(string typeName, string typeArguments, out BasicType type)
    {
        string finalTypeName;
        if (typeArguments.Length > 0)
        {
            if (IsNullable(typeName))
            {
                finalTypeName = GenericsClass.RemoveGenericBrackets(typeArguments);
            }
            else
            {
                type = BasicType.None;
                return false;
            }
        }
        else
        {
            finalTypeName = typeName;
        }

        return IsIntegerType(finalTypeName, out type);
    }

    /// <summary>
    /// Same unwrapping as IsIntegerOrNullableInteger, ending in a Boolean test; any other generic
    /// type gives false.
    /// </summary>
    public static bool IsBooleanOrNullableBoolean(string typeName, string typeArguments)
    {
        string finalTypeName;
        if (typeArguments.Length > 0)
        {
            if (IsNullable(typeName))
            {
                finalTypeName = GenericsClass.RemoveGenericBrackets(typeArguments);
            }
            else
            {
                return false;
            }
        }
        else
        {
            finalTypeName = typeName;
        }

        return GetType(finalTypeName) == BasicType.Boolean;
    }

    /// <summary>
    /// Same unwrapping, ending in a Char test.
    /// </summary>
    public static bool IsCharOrNullableChar(string typeName, string typeArguments)
    {
        string finalTypeName;
        if (typeArguments.Length > 0)
        {
            if (IsNullable(typeName))
            {
                finalTypeName = GenericsClass.RemoveGenericBrackets(typeArguments);
            }
            else
            {
                return false;
            }
        }
        else
        {
            finalTypeName = typeName;
        }

        return GetType(finalTypeName) == BasicType.Char;
    }

    /// <summary>
    /// Exact-name tests that, unlike GetType, do not depend on the active languages.
    /// </summary>
    public static bool IsIntPtr(string typeName)
    {
        return typeName == "IntPtr" || typeName == "System.IntPtr";
    }

    public static bool IsIntPtr(BasicType type1)
    {
        return type1 == BasicType.IntPtr;
    }

    public static bool IsUIntPtr(string typeName)
    {
        return typeName == "UIntPtr" || typeName == "System.UIntPtr";
    }

    public static bool IsUIntPtr(BasicType type1)
    {
        return type1 == BasicType.UIntPtr;
    }

    /// <summary>
    /// Same unwrapping, ending in the exact-name IntPtr test rather than GetType.
    /// </summary>
    public static bool IsIntPtrOrNullableIntPtr(string typeName, string typeArguments)
    {
        string finalTypeName;
        if (typeArguments.Length > 0)
        {
            if (IsNullable(typeName))
            {
                finalTypeName = GenericsClass.RemoveGenericBrackets(typeArguments);
            }
            else
            {
                return false;
            }
        }
        else
        {
            finalTypeName = typeName;
        }

        return IsIntPtr(finalTypeName);
    }

    /// <summary>
    /// Same unwrapping, ending in the exact-name UIntPtr test.
    /// </summary>
    public static bool IsUIntPtrOrNullableUIntPtr(string typeName, string typeArguments)
    {
        string finalTypeName;
        if (typeArguments.Length > 0)
        {
            if (IsNullable(typeName))
            {
                finalTypeName = GenericsClass.RemoveGenericBrackets(typeArguments);
            }
            else
            {
                return false;
            }
        }
        else
        {
            finalTypeName = typeName;
        }

        return IsUIntPtr(finalTypeName);
    }

    /// <summary>
    /// String overload resolves through GetType. The numeric kinds are the integer and floating
    /// kinds plus Decimal; Char, Boolean, Date, IntPtr and UIntPtr are not numbers here.
    /// </summary>
    public static bool IsNumber(string typeName)
    {
        return IsNumber(GetType(typeName));
    }

    public static bool IsNumber(BasicType type)
    {
        switch (type)
        {
            case BasicType.Int:
            case BasicType.Long:
            case BasicType.Short:
            case BasicType.Byte:
            case BasicType.SByte:
            case BasicType.Double:
            case BasicType.Float:
            case BasicType.Decimal:
            case BasicType.UnsignedInt:
            case BasicType.UnsignedLong:
            case BasicType.UnsignedShort:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Byte counts as unsigned and SByte does not; this overload resolves the name with GetType
    /// first.
    /// </summary>
    public static bool IsUnsignedInteger(string typeName)
    {
        switch (GetType(typeName))
        {
            case BasicType.Byte:
            case BasicType.UnsignedInt:
            case BasicType.UnsignedLong:
            case BasicType.UnsignedShort:
                return true;
        }

        return false;
    }

    public static bool IsUnsignedInteger(BasicType type)
    {
        switch (type)
        {
            case BasicType.Byte:
            case BasicType.UnsignedInt:
            case BasicType.UnsignedLong:
            case BasicType.UnsignedShort:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Signed integer kinds. Byte is excluded, so IsWideningConversion's signed-to-unsigned rule
    /// does not apply to Byte sources.
    /// </summary>
    public static bool IsSignedInteger(BasicType type1)
    {
        switch (type1)
        {
            case BasicType.Int:
            case BasicType.Long:
            case BasicType.Short:
            case BasicType.SByte:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Takes a type name, not an expression, and is true when GetType resolves it under the active
    /// languages.
    /// </summary>
    public static bool IsExpressionTypeKnown(string typeName)
    {
        return GetType(typeName) != BasicType.None;
    }

    /// <summary>
    /// Value types that can be wrapped in Nullable: every integer kind plus Double, Float, Decimal,
    /// Char, Boolean, IntPtr, UIntPtr and Date. String and Object are excluded.
    /// </summary>
    public static bool CanBeNullableType(string typeName)
    {
        return CanBeNullableType(GetType(typeName));
    }

    /// <summary>
    /// Resolves only System-qualified names such as "System.Int32", independent of the active
    /// languages.
    /// </summary>
    public static bool CanBeNullableDotNetType(string typeName)
    {
        BasicType type = GetAdvancedType(typeName);
        return CanBeNullableType(type);
    }

    public static bool CanBeNullableType(BasicType type)
    {
        if (IsIntegerType(type))
        {
            return true;
        }

        switch (type)
        {
            case BasicType.Double:
            case BasicType.Float:
            case BasicType.Decimal:
            case BasicType.Char:
            case BasicType.Boolean:
            case BasicType.IntPtr:
            case BasicType.UIntPtr:
            case BasicType.Date:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Maps a type name to its System-qualified .NET name through GetType, so with VB active
    /// "Integer" becomes "System.Int32". A name already starting with "System." is returned
    /// unchanged, even when it is not a basic type. An empty or unresolved name gives an empty
    /// string.
    /// </summary>
    public static string GetSimpleName(string typeName)
    {
        if (typeName.Length == 0)
        {
            return "";
        }

        if (StringHelper.StartsWith(typeName, "System."))
        {
            return typeName;
        }

        switch (GetType(typeName))
        {
            case BasicType.String: return "System.String";
            case BasicType.Boolean: return "System.Boolean";
            case BasicType.Byte: return "System.Byte";
            case BasicType.Char: return "System.Char";
            case BasicType.Date: return "System.DateTime";
            case BasicType.Decimal: return "System.Decimal";
            case BasicType.Double: return "System.Double";
            case BasicType.Float: return "System.Single";
            case BasicType.Int: return "System.Int32";
            case BasicType.Long: return "System.Int64";
            case BasicType.Object: return "System.Object";
            case BasicType.SByte: return "System.SByte";
            case BasicType.Short: return "System.Int16";
            case BasicType.UnsignedInt: return "System.UInt32";
            case BasicType.UnsignedLong: return "System.UInt64";
            case BasicType.UnsignedShort: return "System.UInt16";
            case BasicType.IntPtr: return "System.IntPtr";
            case BasicType.UIntPtr: return "System.UIntPtr";
            default: return "";
        }
    }

    /// <summary>
    /// Turns "::" separators into dots. It maps the VB names Short, Integer, Long and their
    /// unsigned forms to CLR names such as "Int32", and reduces any other name to its last dotted
    /// part, so "std::string" gives "string".
    /// </summary>
    public static string GetVisualBasicDataTypeNameFromJavaCSharpOrC_CPlus(string typeName)
    {
        typeName = typeName.Replace("::", "."); // assume C_CPlus

        switch (typeName)
        {
            case "Short": return "Int16";
            case "Integer": return "Int32";
            case "Long": return "Int64";
            case "UShort": return "UInt16";
            case "UInteger": return "UInt32";
            case "ULong": return "UInt64";
            default: return ExpressionHelper.GetLastPartAfterDot(typeName);
        }
    }

    /// <summary>
    /// Maps lower-case keyword spellings to VB or CLR type names, such as "int" to "Int32" and
    /// "bool" to "Boolean". Any other name is cut to its last dotted part, so
    /// "System.Text.StringBuilder" gives "StringBuilder".
    /// </summary>
    public static string GetVisualBasicDataTypeNameFrom_C_CPlus_CSharp_OrJava(string typeName)
    {
        switch (typeName)
        {
            case "void":
                return "Void";
            case "string":
                return "String";
            case "float":
                return "Single";
            case "bool":
                return "Boolean";
            case "double":
                return "Double";
            case "byte":
                return "Byte";
            case "sbyte":
                return "SByte";
            case "char":
                return "Char";
            case "decimal":
                return "Decimal";
            case "object":
                return "Object";
            case "short":
                return "Int16";
            case "int":
                return "Int32";
            case "long":
                return "Int64";
            case "ushort":
                return "UInt16";
            case "uint":
                return "UInt32";
            case "ulong":
                return "UInt64";
            default: return ExpressionHelper.GetLastPartAfterDot(typeName);
        }
    }

    /// <summary>
    /// Resolves a type name to a BasicType by exact, case-sensitive lookup in the name sets of each
    /// language that is currently the input or output language, tried in the order C++, C#, VB,
    /// Java. The first hit wins. With VB input and C# output, "Integer" misses every C# set and
    /// resolves through VB to Int, while "long" resolves through C# to Long. An unknown name, or
    /// the empty string, gives None.
    /// </summary>
    public static BasicType GetType(string typeName)
    {
        if (typeName.Length == 0)
        {
            return BasicType.None;
        }

        // The C++ sets are consulted only while C++ is the input or output language; the same
        // guard applies to each language group below.
        if (App.InputLanguage == Language.CPlusCode || App.OutputLanguage == Language.CPlusCode)
        {
            if (CPlusIntegerTypes.Contains(typeName))
            {
                return BasicType.Int;
            }

            if (CPlusBooleanTypes.Contains(typeName))
            {
                return BasicType.Boolean;
            }

            if (CPlusStringTypes.Contains(typeName))
            {
                return BasicType.String;
            }

            if (CPlusDoubleTypes.Contains(typeName))
            {
                return BasicType.Double;
            }

            if (CPlusFloatTypes.Contains(typeName))
            {
                return BasicType.Float;
            }

            if (CPlusLongTypes.Contains(typeName))
            {
                return BasicType.Long;
            }

            if (CPlusShortTypes.Contains(typeName))
            {
                return BasicType.Short;
            }

            if (CPlusObjectTypes.Contains(typeName))
            {
                return BasicType.Object;
            }

            if (CPlusByteTypes.Contains(typeName))
            {
                return BasicType.Byte;
            }

            if (CPlusSByteTypes.Contains(typeName))
            {
                return BasicType.SByte;
            }

            if (CPlusUnsignedIntTypes.Contains(typeName))
            {
                return BasicType.UnsignedInt;
            }

            if (CPlusUnsignedLongTypes.Contains(typeName))
            {
                return BasicType.UnsignedLong;
            }

            if (CPlusUnsignedShortTypes.Contains(typeName))
            {
                return BasicType.UnsignedShort;
            }

            if (CPlusDateTypes.Contains(typeName))
            {
                return BasicType.Date;
            }

            if (CPlusCharTypes.Contains(typeName))
            {
                return BasicType.Char;
            }

            if (CPlusDecimalTypes.Contains(typeName))
            {
                return BasicType.Decimal;
            }
        }

        if (App.InputLanguage == Language.CSharpCode || App.OutputLanguage == Language.CSharpCode)
        {
            if (CSharpIntegerTypes.Contains(typeName))
            {
                return BasicType.Int;
            }

            if (CSharpBooleanTypes.Contains(typeName))
            {
                return BasicType.Boolean;
            }

            if (CSharpStringTypes.Contains(typeName))
            {
                return BasicType.String;
            }

            if (CSharpDoubleTypes.Contains(typeName))
            {
                return BasicType.Double;
            }

            if (CSharpFloatTypes.Contains(typeName))
            {
                return BasicType.Float;
            }

            if (CSharpLongTypes.Contains(typeName))
            {
                return BasicType.Long;
            }

            if (CSharpShortTypes.Contains(typeName))
            {
                return BasicType.Short;
            }

            if (CSharpObjectTypes.Contains(typeName))
            {
                return BasicType.Object;
            }

            if (CSharpByteTypes.Contains(typeName))
            {
                return BasicType.Byte;
            }

            if (CSharpSByteTypes.Contains(typeName))
            {
                return BasicType.SByte;
            }

            if (CSharpUnsignedIntTypes.Contains(typeName))
            {
                return BasicType.UnsignedInt;
            }

            if (CSharpUnsignedLongTypes.Contains(typeName))
            {
                return BasicType.UnsignedLong;
            }

            if (CSharpUnsignedShortTypes.Contains(typeName))
            {
                return BasicType.UnsignedShort;
            }

            if (CSharpDateTypes.Contains(typeName))
            {
                return BasicType.Date;
            }

            if (CSharpCharTypes.Contains(typeName))
            {
                return BasicType.Char;
            }

            if (CSharpDecimalTypes.Contains(typeName))
            {
                return BasicType.Decimal;
            }

            if (CSharpIntPtrTypes.Contains(typeName))
            {
                return BasicType.IntPtr;
            }

            if (CSharpUIntPtrTypes.Contains(typeName))
            {
                return BasicType.UIntPtr;
            }
        }

        if (App.InputLanguage == Language.VBCode || App.OutputLanguage == Language.VBCode)
        {
            if (VBIntegerTypes.Contains(typeName))
            {
                return BasicType.Int;
            }

            if (VBBooleanTypes.Contains(typeName))
            {
                return BasicType.Boolean;
            }

            if (VBStringTypes.Contains(typeName))
            {
                return BasicType.String;
            }

            if (VBDoubleTypes.Contains(typeName))
            {
                return BasicType.Double;
            }

            if (VBFloatTypes.Contains(typeName))
            {
                return BasicType.Float;
            }

            if (VBLongTypes.Contains(typeName))
            {
                return BasicType.Long;
            }

            if (VBShortTypes.Contains(typeName))
            {
                return BasicType.Short;
            }

            if (VBObjectTypes.Contains(typeName))
            {
                return BasicType.Object;
            }

            if (VBByteTypes.Contains(typeName))
            {
                return BasicType.Byte;
            }

            if (VBSByteTypes.Contains(typeName))
            {
                return BasicType.SByte;
            }

            if (VBUnsignedIntTypes.Contains(typeName))
            {
                return BasicType.UnsignedInt;
            }

            if (VBUnsignedLongTypes.Contains(typeName))
            {
                return BasicType.UnsignedLong;
            }

            if (VBUnsignedShortTypes.Contains(typeName))
            {
                return BasicType.UnsignedShort;
            }

            if (VBDateTypes.Contains(typeName))
            {
                return BasicType.Date;
            }

            if (VBCharTypes.Contains(typeName))
            {
                return BasicType.Char;
            }

            if (VBDecimalTypes.Contains(typeName))
            {
                return BasicType.Decimal;
            }

            if (VBIntPtrTypes.Contains(typeName))
            {
                return BasicType.IntPtr;
            }

            if (VBUIntPtrTypes.Contains(typeName))
            {
                return BasicType.UIntPtr;
            }
        }

        if (App.InputLanguage == Language.JavaCode || App.OutputLanguage == Language.JavaCode)
        {
            if (JavaIntegerTypes.Contains(typeName))
            {
                return BasicType.Int;
            }

            if (JavaBooleanTypes.Contains(typeName))
            {
                return BasicType.Boolean;
            }

            if (JavaStringTypes.Contains(typeName))
            {
                return BasicType.String;
            }

            if (JavaDoubleTypes.Contains(typeName))
            {
                return BasicType.Double;
            }

            if (JavaFloatTypes.Contains(typeName))
            {
                return BasicType.Float;
            }

            if (JavaLongTypes.Contains(typeName))
            {
                return BasicType.Long;
            }

            if (JavaShortTypes.Contains(typeName))
            {
                return BasicType.Short;
            }

            if (JavaObjectTypes.Contains(typeName))
            {
                return BasicType.Object;
            }

            if (JavaByteTypes.Contains(typeName))
            {
                return BasicType.Byte;
            }

            if (JavaSByteTypes.Contains(typeName))
            {
                return BasicType.SByte;
            }

            if (JavaUnsignedIntTypes.Contains(typeName))
            {
                return BasicType.UnsignedInt;
            }

            if (JavaUnsignedLongTypes.Contains(typeName))
            {
                return BasicType.UnsignedLong;
            }

            if (JavaUnsignedShortTypes.Contains(typeName))
            {
                return BasicType.UnsignedShort;
            }

            if (JavaDateTypes.Contains(typeName))
            {
                return BasicType.Date;
            }

            if (JavaCharTypes.Contains(typeName))
            {
                return BasicType.Char;
            }

            if (JavaDecimalTypes.Contains(typeName))
            {
                return BasicType.Decimal;
            }
        }

        return BasicType.None;
    }

    /// <summary>
    /// Language-independent lookup of System-qualified CLR names only; "int" or "Int32" give None
    /// here.
    /// </summary>
    public static BasicType GetAdvancedType(string typeName)
    {
        if (typeName.Length == 0)
        {
            return BasicType.None;
        }

        switch (typeName)
        {
            case "System.Int32":
                return BasicType.Int;
            case "System.Int64":
                return BasicType.Long;
            case "System.Int16":
                return BasicType.Short;
            case "System.Byte":
                return BasicType.Byte;
            case "System.SByte":
                return BasicType.SByte;
            case "System.Double":
                return BasicType.Double;
            case "System.Single":
                return BasicType.Float;
            case "System.Decimal":
                return BasicType.Decimal;
            case "System.Char":
                return BasicType.Char;
            case "System.String":
                return BasicType.String;
            case "System.Boolean":
                return BasicType.Boolean;
            case "System.DateTime":
                return BasicType.Date;
            case "System.Object":
                return BasicType.Object;
            case "System.UInt32":
                return BasicType.UnsignedInt;
            case "System.UInt64":
                return BasicType.UnsignedLong;
            case "System.UInt16":
                return BasicType.UnsignedShort;
            case "System.IntPtr":
                return BasicType.IntPtr;
            case "System.UIntPtr":
                return BasicType.UIntPtr;
            default:
                return BasicType.None;
        }
    }

    /// <summary>
    /// True for VB and CLR spellings of the integer, floating, Char and Boolean types, such as
    /// "Integer", "Int32" or "System.Int32". Lower-case keywords like "int" give false, as do the
    /// Decimal, String, Object and DateTime names.
    /// </summary>
    public static bool IsPrimitiveTypeName(string typeName)
    {
        switch (typeName)
        {
            case "Integer":
            case "Int32":
            case "System.Int32":
                return true;
            case "Long":
            case "Int64":
            case "System.Int64":
                return true;
            case "Short":
            case "Int16":
            case "System.Int16":
                return true;
            case "Byte":
            case "System.Byte":
                return true;
            case "SByte":
            case "System.SByte":
                return true;
            case "Double":
            case "System.Double":
                return true;
            case "Single":
            case "System.Single":
                return true;
            case "Char":
            case "System.Char":
                return true;
            case "Boolean":
            case "System.Boolean":
                return true;
            case "UInteger":
            case "UInt32":
            case "System.UInt32":
                return true;
            case "ULong":
            case "UInt64":
            case "System.UInt64":
                return true;
            case "UShort":
            case "UInt16":
            case "System.UInt16":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Spells a BasicType in the current input language; the next method does the same for the
    /// output language.
    /// </summary>
    public static string GetInputLanguageTypeString(BasicType layerType)
    {
        return GetLanguageTypeString(layerType, App.InputLanguage);
    }

    public static string GetOutputLanguageTypeString(BasicType layerType)
    {
        return GetLanguageTypeString(layerType, App.OutputLanguage);
    }

    /// <summary>
    /// Writes the spelling of a BasicType for one language, the direction opposite to GetType. Long
    /// is "Long" in VB, "long long" in C++ and "long" otherwise; Byte is "unsigned char" in C++.
    /// Date is "java.time.LocalDateTime" in Java and "System.DateTime" in C# and VB. IntPtr and
    /// UIntPtr use their System names in every language, and None or any unlisted kind gives an
    /// empty string.
    /// </summary>
    private static string GetLanguageTypeString(BasicType layerType, Language language)
    {
        string output;
        switch (layerType)
        {
            case BasicType.Int:
                output = language == Language.VBCode ? "Integer" : "int";
                break;
            case BasicType.Long:
                if (language == Language.VBCode)
                {
                    output = "Long";
                }
                else if (language == Language.CPlusCode)
                {
                    output = "long long";
                }
                else
                {
                    output = "long";
                }

                break;
            case BasicType.Short:
                output = language == Language.VBCode ? "Short" : "short";
                break;
            case BasicType.Byte:
                if (language == Language.VBCode)
                {
                    output = "Byte";
                }
                else if (language == Language.JavaCode)
                {
                    output = "byte";
                }
                else if (language == Language.CPlusCode)
                {
                    output = "unsigned char";
                }
                else
                {
                    output = "byte";
                }

                break;
            case BasicType.SByte:
                if (language == Language.VBCode)
                {
                    output = "SByte";
                }
                else if (language == Language.JavaCode)
                {
                    output = "sbyte";
                }
                else if (language == Language.CPlusCode)
                {
                    output = "char";
                }
                else
                {
                    output = "sbyte";
                }

                break;
            case BasicType.Double:
                output = language == Language.VBCode ? "Double" : "double";
                break;
            case BasicType.Float:
                output = language == Language.VBCode ? "Single" : "float";
                break;
            case BasicType.Decimal:
                if (language == Language.VBCode || language == Language.CPlusCode)
                {
                    output = "Decimal";
                }
                else if (language == Language.JavaCode)
                {
                    output = "java.math.BigDecimal";
                }
                else
                {
                    output = "decimal";
                }

                break;
            case BasicType.Char:
                if (language == Language.VBCode)
                {
                    output = "Char";
                }
                else if (language == Language.CPlusCode)
                {
                    output = "wchar_t";
                }
                else
                {
                    output = "char";
                }

                break;
            case BasicType.String:
                // C# uses the keyword "string"; every other language gets "String".
                output = language == Language.CSharpCode ? "string" : "String";
                break;
            case BasicType.Boolean:
                if (language == Language.VBCode)
                {
                    output = "Boolean";
                }
                else if (language == Language.JavaCode)
                {
                    output = "boolean";
                }
                else
                {
                    output = "bool";
                }

                break;
            case BasicType.Date:
                if (language == Language.JavaCode)
                {
                    output = "java.time.LocalDateTime";
                }
                else if (language == Language.CSharpCode || language == Language.VBCode)
                {
                    output = "System.DateTime";
                }
                else
                {
                    output = "DateTime";
                }

                break;
            case BasicType.Object:
                output = language == Language.CSharpCode ? "object" : "Object";
                break;
            case BasicType.UnsignedInt:
                if (language == Language.VBCode)
                {
                    output = "UInteger";
                }
                else if (language == Language.JavaCode)
                {
                    output = "uint";
                }
                else if (language == Language.CPlusCode)
                {
                    output = "unsigned int";
                }
                else
                {
                    output = "uint";
                }

                break;
            case BasicType.UnsignedLong:
                if (language == Language.VBCode)
                {
                    output = "ULong";
                }
                else if (language == Language.JavaCode)
                {
                    output = "ulong";
                }
                else if (language == Language.CPlusCode)
                {
                    output = "unsigned long long";
                }
                else
                {
                    output = "ulong";
                }

                break;
            case BasicType.UnsignedShort:
                if (language == Language.VBCode)
                {
                    output = "UShort";
                }
                else if (language == Language.JavaCode)
                {
                    output = "ushort";
                }
                else if (language == Language.CPlusCode)
                {
                    output = "unsigned short";
                }
                else
                {
                    output = "ushort";
                }

                break;
            case BasicType.IntPtr: output = "System.IntPtr"; break;
            case BasicType.UIntPtr: output = "System.UIntPtr"; break;
            default: output = ""; break;
        }

        return output;
    }

    /// <summary>
    /// Chooses a type for an unsuffixed numeric literal by comparing NumberHelper readings of the
    /// same text. An exponent or a decimal point makes it Double, as does a double reading larger
    /// than the unsigned-long reading. A nonzero unsigned-long reading with a zero long reading
    /// gives UnsignedLong, and a long reading above the int reading gives Long. Everything else is
    /// Int, so "2.5" is Double and "42" is Int.
    /// </summary>
    private static BasicType GetNumberLiteralType(string number)
    {
        if (NumberHelper.HasExponent(number))
        {
            return BasicType.Double;
        }

        if (number.IndexOf('.') > -1)
        {
            return BasicType.Double;
        }

        if (NumberHelper.ToDouble(number) > NumberHelper.ToUnsignedLong(number))
        {
            return BasicType.Double;
        }

        if (NumberHelper.ToUnsignedLong(number) > 0UL && NumberHelper.ToLong(number) == 0L)
        {
            return BasicType.UnsignedLong;
        }

        if (NumberHelper.ToLong(number) > NumberHelper.ToInt(number))
        {
            return BasicType.Long;
        }

        return BasicType.Int;
    }

    /// <summary>
    /// Returns just the inferred type name, discarding type arguments and conversion code, or an
    /// empty string when nothing is inferred.
    /// </summary>
    public static string GetTypeName(string expression, bool lookUpMembers)
    {
        string typeName;
        string typeArguments;
        string conversionCode;
        if (GetExpressionTypeInfo(expression, lookUpMembers, out typeName, out typeArguments, out conversionCode))
        {
            return typeName;
        }

        return "";
    }

    /// <summary>
    /// None when inference fails or leaves a conversion code, so arrays give None. A Nullable
    /// result also gives None, because GetType does not know the name "Nullable".
    /// </summary>
    public static BasicType GetExpressionType(string expression)
    {
        if (expression.Length == 0)
        {
            return BasicType.None;
        }

        string typeName;
        string typeArguments;
        string conversionCode;
        if (GetExpressionTypeInfo(expression, true, out typeName, out typeArguments, out conversionCode) && conversionCode.Length == 0)
        {
            return GetType(typeName);
        }

        return BasicType.None;
    }

    /// <summary>
    /// Unlike GetExpressionType, keeps the element type of arrays: an int array gives Int. Math
    /// calls in GetSimpleExpressionType use this for their first argument.
    /// </summary>
    public static BasicType GetExpressionBaseType(string expression)
    {
        return GetType(GetTypeName(expression, true));
    }

    /// <summary>
    /// Textual typing that GetExpressionTypeInfo runs at most once per expression, before
    /// declarations are consulted. Tests run in a fixed order: Boolean, String, Char, integer
    /// forms, numeric literals, IntPtr.Zero and UIntPtr.Zero, parameterless object methods, then
    /// Math calls. So "s.Length == 0" is Boolean before its ".Length" can be read as Int. None
    /// means no test applied.
    /// </summary>
    private static BasicType GetSimpleExpressionType(string expression, bool isQuery)
    {
        if (IsBoolean(expression, isQuery))
        {
            return BasicType.Boolean;
        }

        if (IsStringExpression(expression))
        {
            return BasicType.String;
        }

        if (IsCharacter(expression))
        {
            return BasicType.Char;
        }

        BasicType integerType = BasicType.None;
        BasicType expressionType;
        if (GetIntegerExpressionType(expression, isQuery, ref integerType, out expressionType))
        {
            return integerType;
        }

        BasicType literalType;
        if (NumberHelper.IsNumericLiteral(expression, out literalType))
        {
            // A suffix gives the type directly; otherwise GetNumberLiteralType judges from the
            // digits.
            if (literalType != BasicType.None)
            {
                return literalType;
            }

            return GetNumberLiteralType(expression);
        }

        if (expression.IndexOf('.') > 0 && StringHelper.EndsWith(expression, ".Zero"))
        {
            if (expression == "IntPtr.Zero" || expression == "System.IntPtr.Zero")
            {
                return BasicType.IntPtr;
            }

            if (expression == "UIntPtr.Zero" || expression == "System.UIntPtr.Zero")
            {
                return BasicType.UIntPtr;
            }
        }

        // Parameterless calls whose name appears in KnownTypes.ObjectMethods are typed Object.
        if (expression.IndexOf('(') > -1 && StringHelper.EndsWith(expression, "()"))
        {
            foreach (string method in KnownTypes.ObjectMethods)
            {
                if (StringHelper.EndsWith(expression, method + "()"))
                {
                    return BasicType.Object;
                }
            }
        }

        if (expression.IndexOf('(') > -1 && expression.IndexOf('.') > -1)
        {
            // Math methods listed in Int32Methods take the base type of their first argument,
            // found by full inference, so with d a double "Math.Round(d, 2)" is Double. The call
            // must span the whole expression and have arguments.
            if (StringHelper.StartsWith(expression, "Math.") || StringHelper.StartsWith(expression, "System.Math."))
            {
                foreach (string method in Int32Methods)
                {
                    if (StringHelper.StartsWith(expression, "Math." + method + "(") ||
                        StringHelper.StartsWith(expression, "System.Math." + method + "("))
                    {
                        int openBracket = expression.IndexOf('(');
                        int closeBracket = ConversionClass.FindCloseBracket(expression, openBracket, BracketType.Round);
                        if (closeBracket > -1 && closeBracket == expression.Length - 1)
                        {
                            string args = ConversionClass.GetTextWithinBrackets(expression, openBracket, closeBracket).Trim();
                            if (args.Length > 0)
                            {
                                string firstArgument = CSHelperClass.Split(args, ',')[0];
                                return GetExpressionBaseType(firstArgument);
                            }
                        }
                    }
                }
            }
        }

        return BasicType.None;
    }

    /// <summary>
    /// Empties TypeNames and AlternateTypeNames.
    /// </summary>
    public static void ClearCache()
    {
        TypeNames.Clear();
        AlternateTypeNames.Clear();
    }

    /// <summary>
    /// Central inference. It fills typeName, finalTypeArguments and finalCode, the last holding an
    /// array rank such as "[]" or "(,)", and returns whether the type is known. Recognisers are
    /// tried in a fixed order, and most outcomes are cached under the trimmed original text, with
    /// known failures stored as null entries in TypeNames. lookUpMembers allows framework and
    /// library member lookups for dotted text and is passed on to arithmetic operands.
    /// </summary>
    public static bool GetExpressionTypeInfo(string finalExpression, bool lookUpMembers, out string typeName,
        out string finalTypeArguments, out string finalCode)
    {
        typeName = "";
        finalTypeArguments = "";
        finalCode = "";
        // Trimming before the key is taken lets " x" and "x" share cache entries; blank text
        // returns false uncached.
        finalExpression = finalExpression.Trim();
        if (finalExpression.Length == 0)
        {
            return false;
        }

        string finalExpressionKey = finalExpression;
        Language outputLanguage = App.OutputLanguage;

        bool simpleTypeTested;
        BasicType cachedType;
        // A non-None SimpleTypes entry is spelled afresh for the current output language. A None
        // entry only records that the textual tests already failed, so they are skipped further
        // down.
        if (SimpleTypes.TryGetValue(finalExpressionKey, out cachedType))
        {
            if (cachedType != BasicType.None)
            {
                typeName = GetLanguageTypeString(cachedType, outputLanguage);
                return true;
            }

            simpleTypeTested = true;
        }
        else
        {
            simpleTypeTested = false;
        }

        TypeNameClass classType;
        // A null TypeNames entry marks an expression already found to have no type.
        if (TypeNames.TryGetValue(finalExpressionKey, out classType))
        {
            if (classType == null)
            {
                typeName = "";
                finalTypeArguments = "";
                finalCode = "";
                return false;
            }

            typeName = classType.typeName;
            finalTypeArguments = classType.typeArguments;
            finalCode = classType.conversionCode;
            return true;
        }

        // Outer brackets are removed after the cache lookup, so "(x)" and "x" are cached under
        // separate keys.
        TrimBrackets(ref finalExpression);
        if (finalExpression.Length == 0)
        {
            return false;
        }

        // The null literal has no type; caching that fact spares later calls the whole search.
        if (finalExpression == Constants.NullKeyword)
        {
            TypeNames.Add(finalExpressionKey, null);
            return false;
        }

        bool hasUnaryOperator = false;

        // A bracketed operand after a leading '!' is Boolean, and after '~' is Int, whatever the
        // operand: "!(a.b)" gives Boolean. These results are not cached.
        if (StringHelper.EndsWith(finalExpression, ')'))
        {
            int roundOpenBracket = ConversionClass.ReverseFindOpenBracket(finalExpression, finalExpression.Length - 1, BracketType.Round);
            if (roundOpenBracket > 0)
            {
                string leftExpressionTest = finalExpression.Substring(0, roundOpenBracket).TrimEnd();
                if (leftExpressionTest == "!")
                {
                    typeName = GetLanguageTypeString(BasicType.Boolean, outputLanguage);
                    return true;
                }

                if (leftExpressionTest == "~")
                {
                    typeName = GetLanguageTypeString(BasicType.Int, outputLanguage);
                    return true;
                }
            }
        }

        // A leading sign or '~' is stripped and remembered. The operand is then typed as usual,
        // and if nothing else resolves it, the fallback at the end gives Int.
        if (finalExpression[0] == '-' || finalExpression[0] == '+' || finalExpression[0] == '~')
        {
            finalExpression = finalExpression.Substring(1).TrimStart();
            hasUnaryOperator = true;

            TrimBrackets(ref finalExpression);
        }
        else if (CSHelperClass.StartsWithWord(finalExpression, Constants.PrefixKeyword, false, true))
        {
            finalExpression = finalExpression.Substring(Constants.PrefixKeyword.Length).TrimStart();

            TrimBrackets(ref finalExpression);
            if (finalExpression.Length == 0)
            {
                return false;
            }
        }

        bool hasIncrementOperator = false;
        // A trailing "++" or "--" is removed, so "i++" is typed as "i"; TrimEnd removes every
        // trailing '+' or '-'.
        if (StringHelper.EndsWith(finalExpression, "++"))
        {
            finalExpression = finalExpression.TrimEnd(new char[] { '+' });
            hasIncrementOperator = true;
        }
        else if (StringHelper.EndsWith(finalExpression, "--"))
        {
            finalExpression = finalExpression.TrimEnd(new char[] { '-' });
            hasIncrementOperator = true;
        }

        // Casts and conversion calls come first because they fix the type regardless of the
        // operand: "(long)x" is long even if x cannot be typed.
        if (GetCastTypeInfo(finalExpression, out typeName, out finalTypeArguments, out finalCode))
        {
            TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
            return true;
        }

        // Object creation, excluding anonymous objects written "new {" or "New {", whose type has
        // no name.
        if ((StringHelper.StartsWith(finalExpression, "new ") && !StringHelper.StartsWith(finalExpression, "new {")) ||
            (StringHelper.StartsWith(finalExpression, "New ") && !StringHelper.StartsWith(finalExpression, "New {")))
        {
            GetObjectCreationTypeInfo(finalExpression, out typeName, out finalTypeArguments, out finalCode);
            TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
            return true;
        }

        // Initializers are tried before the ternary and arithmetic recognisers, so "{a - 1, b}" is
        // typed by its first element rather than split on '-'.
        if (GetArrayInitializerTypeInfo(finalExpression, outputLanguage, out typeName, out finalTypeArguments, out finalCode))
        {
            TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
            return true;
        }

        // The VB If operator gets its own recogniser, which merges the types of its two value
        // arguments.
        if (GetIfOperatorTypeInfo(finalExpression, outputLanguage, out typeName, out finalTypeArguments, out finalCode))
        {
            TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
            return true;
        }

        // Type-of forms give System.Type, or java.lang.Class for Java class literals, and are
        // cached with no arguments or code.
        if (GetTypeOfTypeName(finalExpression, out typeName))
        {
            TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, "", ""));
            return true;
        }

        // the whole expression is a single method call such as "x.Foo(a ? b : c)"
        bool isMethodCall = false;
        if (StringHelper.EndsWith(finalExpression, ')'))
        {
            int roundOpenBracket = ConversionClass.ReverseFindOpenBracket(finalExpression, finalExpression.Length - 1, BracketType.Round);
            if (roundOpenBracket > 0)
            {
                string leftExpression = finalExpression.Substring(0, roundOpenBracket).TrimEnd();
                if (leftExpression.Length > 0)
                {
                    // The call is the whole expression when GetLeftOperand reads all the text
                    // before the last bracket, ignoring leading '!' and spaces, as one operand.
                    // Marking "x.Foo(a ? b : c)" as a call keeps the ternary and arithmetic
                    // recognisers from splitting inside its arguments.
                    if (leftExpression.TrimStart(new char[] { '!', ' ' }) ==
                        ExpressionHelper.GetLeftOperand(finalExpression, roundOpenBracket, OperandBoundary.None))
                    {
                        isMethodCall = true;
                    }
                }
            }
        }

        // Queries start with the from keyword and a space. They skip the operator-based
        // recognisers below and are typed later by GetQueryTypeInfo.
        bool isQuery = StringHelper.StartsWith(finalExpression, Constants.FromKeyword + " ");
        if (!isQuery && !isMethodCall)
        {
            // Null coalescing is tried before the ternary, so the '?' characters of "??" are not
            // taken as a ternary's.
            if (GetNullCoalescingTypeInfo(finalExpression, out typeName, out finalTypeArguments, out finalCode))
            {
                TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
                return true;
            }

            bool unknownTernary;
            if (GetTernaryTypeInfo(finalExpression, out typeName, out finalTypeArguments, out finalCode, out unknownTernary))
            {
                TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
                return true;
            }

            // A ternary with two untyped branches is cached as unknown and ends the search.
            if (unknownTernary)
            {
                TypeNames.Add(finalExpressionKey, null);
                return false;
            }
        }

        // noOperators starts true when there is no '=' and is cleared by
        // GetArithmeticExpressionTypeInfo when it splits on an operator; it gates the Int fallback
        // at the end.
        bool noOperators = CSHelperClass.IndexOf(finalExpression, '=', 0) == -1;
        if (!isQuery && !isMethodCall &&
            GetArithmeticExpressionTypeInfo(finalExpression, lookUpMembers, outputLanguage, ref noOperators, out typeName, out finalTypeArguments, out finalCode))
        {
            // Arithmetic results are cached without type arguments or conversion code.
            TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, "", ""));
            return true;
        }

        // The textual tests run at most once per key; their result, hit or miss, is recorded in
        // SimpleTypes.
        if (!simpleTypeTested)
        {
            BasicType simpleType = GetSimpleExpressionType(finalExpression, isQuery);
            if (simpleType != BasicType.None)
            {
                typeName = GetLanguageTypeString(simpleType, outputLanguage);
                SimpleTypes.Add(finalExpressionKey, simpleType);
                return true;
            }

            SimpleTypes.Add(finalExpressionKey, BasicType.None);
        }

        if (isQuery && GetQueryTypeInfo(finalExpression, out typeName, out finalTypeArguments, out finalCode))
        {
            TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
            return true;
        }

        // Collection conversions such as ToList are tried after the textual tests and queries, and
        // before declaration lookup.
        if (GetCollectionConversionTypeInfo(finalExpression, outputLanguage, out typeName, out finalTypeArguments, out finalCode))
        {
            TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
            return true;
        }

        // A bare namespace name has no type; this returns false without caching.
        if (finalExpression.IndexOf('(') == -1 && finalExpression.IndexOf('[') == -1 && NamespaceClass.IsNamespace(finalExpression))
        {
            return false;
        }

        // Declarations known to the Declarations class are looked up next, for the whole
        // expression text.
        if (Declarations.GetExpressionTypeInfo(finalExpression, out typeName, out finalTypeArguments, out finalCode))
        {
            TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
            return true;
        }

        // Framework types are tried before library types, and only for dotted text when
        // lookUpMembers is set.
        if (lookUpMembers && finalExpression.IndexOf('.') > -1)
        {
            if (KnownTypes.FrameworkTypes.GetExpressionTypeInfo(finalExpression, out typeName, out finalTypeArguments, out finalCode) ||
                KnownTypes.LibraryTypes.GetExpressionTypeInfo(finalExpression, out typeName, out finalTypeArguments, out finalCode))
            {
                TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, finalTypeArguments, finalCode));
                return true;
            }
        }

        // With no '=' and no operator split, a stripped unary sign or increment is taken to apply
        // to a number, reported as Int. This covers "-foo" or "count++" when the operand itself
        // cannot be typed.
        if (noOperators)
        {
            if (hasUnaryOperator || hasIncrementOperator)
            {
                typeName = GetLanguageTypeString(BasicType.Int, outputLanguage);
                TypeNames.Add(finalExpressionKey, new TypeNameClass(typeName, "", ""));
                return true;
            }
        }

        // Unresolved expressions that reach here are not cached, so each call repeats the search.
        return false;
    }

    // x.ToDictionary(), x.ToList() and x.ToArray()
    private static bool GetCollectionConversionTypeInfo(string expression, Language language, out string typeName,
        out string typeArguments, out string conversionCode)
    {
        // Element types are not inferred. ToDictionary gives Dictionary of Object to Object,
        // ToList gives List of Object, and ToArray gives an Object array whose rank goes into
        // conversionCode. Type arguments are spelled for the output language.
        typeName = "";
        typeArguments = "";
        conversionCode = "";
        if (expression.IndexOf('.') > -1 && expression[expression.Length - 1] == ')')
        {
            int openBracket = ConversionClass.ReverseFindOpenBracket(expression, expression.Length - 1, BracketType.Round);
            if (openBracket > -1)
            {
                string leftExpression = expression.Substring(0, openBracket).Trim();
                // The dotted call must be the whole expression: either the text before the bracket
                // is a type name, or GetLeftOperand reads all of it as one operand. So "a +
                // b.ToList()" is not matched.
                if (NameParser.IsTypeName(leftExpression) ||
                    ExpressionHelper.GetLeftOperand(expression, openBracket, OperandBoundary.None).Trim() == leftExpression)
                {
                    if (StringHelper.EndsWith(leftExpression, ".ToDictionary"))
                    {
                        typeName = "Dictionary";
                        if (App.OutputLanguage == Language.CSharpCode)
                        {
                            typeArguments = "<object, object>";
                        }
                        else if (App.OutputLanguage == Language.VBCode)
                        {
                            typeArguments = "(Of Object, Object)";
                        }
                        else
                        {
                            typeArguments = "<Object, Object>";
                        }

                        return true;
                    }

                    if (StringHelper.EndsWith(leftExpression, ".ToList"))
                    {
                        typeName = "List";
                        if (App.OutputLanguage == Language.CSharpCode)
                        {
                            typeArguments = "<object>";
                        }
                        else if (App.OutputLanguage == Language.VBCode)
                        {
                            typeArguments = "(Of Object)";
                        }
                        else
                        {
                            typeArguments = "<Object>";
                        }

                        return true;
                    }

                    if (StringHelper.EndsWith(leftExpression, ".ToArray"))
                    {
                        typeName = GetLanguageTypeString(BasicType.Object, language);
                        if (App.OutputLanguage == Language.VBCode)
                        {
                            conversionCode = "()";
                        }
                        else
                        {
                            conversionCode = "[]";
                        }

                        return true;
                    }
                }
            }
        }

        return false;
    }

    // x.GetType(), GetType(x), typeof(x) and x.class
    private static bool GetTypeOfTypeName(string expression, out string typeName)
    {
        // The first two checks apply only to VB or C# input.
        typeName = "";
        if (App.InputLanguage == Language.VBCode || App.InputLanguage == Language.CSharpCode)
        {
            // VB allows parameterless calls without brackets, so "x.GetType" alone is a call.
            if (App.InputLanguage == Language.VBCode && StringHelper.EndsWith(expression, ".GetType"))
            {
                typeName = "System.Type";
                return true;
            }

            if (StringHelper.EndsWith(expression, ')'))
            {
                int openBracket = ConversionClass.ReverseFindOpenBracket(expression, expression.Length - 1, BracketType.Round);
                // Only an empty argument list counts, so "x.GetType()" and a bare "GetType()" give
                // System.Type.
                if (openBracket > -1 && ConversionClass.GetTextWithinBrackets(expression, openBracket, expression.Length - 1).Trim().Length == 0)
                {
                    string leftExpression = expression.Substring(0, openBracket).Trim();
                    if (StringHelper.EndsWith(leftExpression, ".GetType") || leftExpression == "GetType")
                    {
                        typeName = "System.Type";
                        return true;
                    }
                }
            }
        }

        if (App.InputLanguage == Language.VBCode || App.OutputLanguage == Language.VBCode)
        {
            // VB GetType operator with one argument, as in "GetType(String)"; its bracket must
            // close at the end.
            if (StringHelper.EndsWith(expression, ')') && StringHelper.StartsWith(expression, "GetType("))
            {
                int openBracket = expression.IndexOf('(');
                int closeBracket = ConversionClass.FindCloseBracket(expression, openBracket, BracketType.Round);
                if (closeBracket == expression.Length - 1)
                {
                    string args = ConversionClass.GetTextWithinBrackets(expression, openBracket, closeBracket).Trim();
                    if (args.Length > 0 && CSHelperClass.Split(args, ',').Length == 1)
                    {
                        typeName = "System.Type";
                        return true;
                    }
                }
            }
        }

        if (App.InputLanguage == Language.CSharpCode || App.OutputLanguage == Language.CSharpCode)
        {
            // C# typeof, spanning the whole expression.
            if (StringHelper.EndsWith(expression, ')') && StringHelper.StartsWith(expression, "typeof("))
            {
                int openBracket = expression.IndexOf('(');
                if (ConversionClass.FindCloseBracket(expression, openBracket, BracketType.Round) == expression.Length - 1)
                {
                    typeName = "System.Type";
                    return true;
                }
            }
        }

        if (App.InputLanguage == Language.JavaCode || App.OutputLanguage == Language.JavaCode)
        {
            // Java class literals such as "String.class" give java.lang.Class.
            if (StringHelper.EndsWith(expression, ".class"))
            {
                typeName = "java.lang.Class";
                return true;
            }
        }

        return false;
    }

    // array initializers such as "{1, 2, 3}" or "new[] {1, 2, 3}"
    private static bool GetArrayInitializerTypeInfo(string expression, Language language, out string typeName,
        out string typeArguments, out string conversionCode)
    {
        // Types an array initializer by its first element. It accepts text starting with '{' and,
        // for C# input, text that after GetPostAttributeText starts with
        // Constants.AnonymousTypeStartText followed by '['. The result is the element type plus a
        // rank in conversionCode, or the element type alone when an element of the initializer is
        // read.
        typeName = "";
        typeArguments = "";
        conversionCode = "";
        if (expression[0] == '{' || (App.InputLanguage == Language.CSharpCode && expression.IndexOf('[') > -1 &&
                                     StringHelper.StartsWith(StringHelper.GetPostAttributeText(expression), Constants.AnonymousTypeStartText + "[")))
        {
            string initializer;
            bool isElementAccess = false;
            if (App.InputLanguage == Language.CSharpCode)
            {
                int openSquareBracket = expression.IndexOf('[');
                if (openSquareBracket > -1)
                {
                    // For C#, the initializer is what follows the first square-bracket pair and
                    // must begin with '{'. A trailing ']' after it means an element is being read,
                    // so no rank is added.
                    int closeSquareBracket = ConversionClass.FindCloseBracket(expression, openSquareBracket, BracketType.Square);
                    if (closeSquareBracket == -1)
                    {
                        return false;
                    }

                    initializer = expression.Substring(closeSquareBracket + 1).TrimStart();
                    if (!StringHelper.StartsWith(initializer, '{'))
                    {
                        return false;
                    }

                    isElementAccess = StringHelper.EndsWith(initializer, ']');
                }
                else
                {
                    initializer = expression;
                }
            }
            else
            {
                initializer = expression;
            }

            int innerOpenBrace = 0;
            int rank = 1;
            // Counts leading nested braces to get the rank. In "{{1, 2}, {3, 4}}" the brace at
            // position 1 raises rank to 2 and becomes innerOpenBrace, and the '1' stops the scan,
            // so the elements read are "1, 2".
            for (int i = 1; i < initializer.Length; i++)
            {
                if (!char.IsWhiteSpace(initializer[i]))
                {
                    if (initializer[i] != '{')
                    {
                        break;
                    }

                    innerOpenBrace = i;
                    rank++;
                }
            }

            // Only the innermost first group is read; an empty group leaves the expression
            // untyped.
            string elements = ConversionClass.GetTextWithinBrackets(initializer, innerOpenBrace, BracketType.Curly).Trim();
            if (elements.Length > 0)
            {
                string[] elementArray = CSHelperClass.Split(elements, ',');
                string firstElement = elementArray[0].Trim();
                // VB anonymous-type elements starting "New With" are not typed.
                if (App.InputLanguage != Language.VBCode || !StringHelper.StartsWith(firstElement, "new With"))
                {
                    // A cancelled run stops before the recursive call and reports failure.
                    if (App.Cancelled)
                    {
                        return false;
                    }

                    string elementTypeName, elementTypeArguments, elementConversionCode;
                    // The first element alone decides the element type, so "{1, 2.5}" is typed
                    // from "1".
                    if (GetExpressionTypeInfo(firstElement, true, out elementTypeName, out elementTypeArguments, out elementConversionCode))
                    {
                        typeName = elementTypeName;
                        typeArguments = elementTypeArguments;
                        if (!isElementAccess)
                        {
                            conversionCode = elementConversionCode;
                        }
                    }
                    else
                    {
                        typeName = GetLanguageTypeString(BasicType.Object, language);
                    }

                    if (!isElementAccess)
                    {
                        if (App.InputLanguage == Language.VBCode)
                        {
                            // The rank suffix carries rank minus one commas: VB "()" or "(,)",
                            // other languages "[]" or "[,]". It is appended to any conversion code
                            // of the element, so a one-dimensional initializer of arrays gets
                            // "[][]".
                            conversionCode = conversionCode + "(" + CSHelperClass.Repeat(rank - 1, ",") + ")";
                        }
                        else
                        {
                            conversionCode = conversionCode + "[" + CSHelperClass.Repeat(rank - 1, ",") + "]";
                        }
                    }

                    return true;
                }
            }
        }

        return false;
    }

    // the VB ternary If(condition, trueValue, falseValue)
    private static bool GetIfOperatorTypeInfo(string expression, Language language, out string typeName,
        out string typeArguments, out string conversionCode)
    {
        // Types VB's three-argument If by merging its branch types; the two-argument form has a
        // different argument count and is not matched.
        typeName = "";
        typeArguments = "";
        conversionCode = "";
        // The word match is case-sensitive when the output language is VB.
        if (expression.IndexOf('(') > -1 && CSHelperClass.StartsWithWord(expression, "If(", false, App.OutputLanguage == Language.VBCode))
        {
            int openBracket = expression.IndexOf('(');
            if (ConversionClass.FindCloseBracket(expression, openBracket, BracketType.Round) == expression.Length - 1)
            {
                string args = ConversionClass.GetTextWithinBrackets(expression, openBracket, BracketType.Round).Trim();
                string[] arguments = CSHelperClass.Split(args, ',');
                if (arguments.Length == 3)
                {
                    if (App.Cancelled)
                    {
                        return false;
                    }

                    string trueValue = arguments[1].Trim();
                    string falseValue = arguments[2].Trim();

                    string trueTypeName, trueTypeArguments, trueConversionCode;
                    bool trueKnown = GetExpressionTypeInfo(trueValue, true, out trueTypeName, out trueTypeArguments, out trueConversionCode);
                    BasicType trueType = GetType(trueTypeName);
                    // An Object branch makes the whole result Object without the other branch
                    // being inspected.
                    if (trueType == BasicType.Object)
                    {
                        typeName = GetLanguageTypeString(BasicType.Object, language);
                        conversionCode = trueConversionCode;
                        return true;
                    }

                    if (App.Cancelled)
                    {
                        return false;
                    }

                    string falseTypeName, falseTypeArguments, falseConversionCode;
                    bool falseKnown = GetExpressionTypeInfo(falseValue, true, out falseTypeName, out falseTypeArguments, out falseConversionCode);
                    BasicType falseType = GetType(falseTypeName);
                    if (falseType == BasicType.Object)
                    {
                        typeName = GetLanguageTypeString(BasicType.Object, language);
                        conversionCode = falseConversionCode;
                        return true;
                    }

                    if (trueKnown)
                    {
                        // When both branches have known basic types and equal conversion codes: an
                        // integer with Double gives Double, and an integer with Float gives Float.
                        // Two integers give the wider by Evaluate, so Short and Long give Long.
                        // Any other pair of different types gives Object, and equal non-integer
                        // types fall through to the true branch's type.
                        if (falseKnown && trueType != BasicType.None && falseType != BasicType.None && trueConversionCode == falseConversionCode)
                        {
                            bool trueIsInteger = IsIntegerType(trueType);
                            bool falseIsInteger = IsIntegerType(falseType);
                            if ((trueIsInteger && falseType == BasicType.Double) || (falseIsInteger && trueType == BasicType.Double))
                            {
                                typeName = GetLanguageTypeString(BasicType.Double, language);
                                conversionCode = trueConversionCode;
                                return true;
                            }

                            if ((trueIsInteger && falseType == BasicType.Float) || (falseIsInteger && trueType == BasicType.Float))
                            {
                                typeName = GetLanguageTypeString(BasicType.Float, language);
                                conversionCode = trueConversionCode;
                                return true;
                            }

                            if (trueIsInteger && falseIsInteger)
                            {
                                BasicType widerType = Evaluate(trueType, falseType);
                                typeName = GetLanguageTypeString(widerType, language);
                                conversionCode = trueConversionCode;
                                return true;
                            }

                            if (trueType != falseType)
                            {
                                typeName = GetLanguageTypeString(BasicType.Object, language);
                                conversionCode = trueConversionCode;
                                return true;
                            }
                        }
                    }

                    // Otherwise the first known branch is used, and with neither known the result
                    // is Object. So every three-argument If spanning the expression succeeds
                    // unless the run is cancelled.
                    if (trueKnown)
                    {
                        typeName = trueTypeName;
                        typeArguments = trueTypeArguments;
                        conversionCode = trueConversionCode;
                        return true;
                    }

                    if (falseKnown)
                    {
                        typeName = falseTypeName;
                        typeArguments = falseTypeArguments;
                        conversionCode = falseConversionCode;
                        return true;
                    }

                    typeName = GetLanguageTypeString(BasicType.Object, language);
                    return true;
                }
            }
        }

        return false;
    }

    // condition ? trueValue : falseValue
    private static bool GetTernaryTypeInfo(string expression, out string typeName, out string typeArguments,
        out string conversionCode, out bool unknownType)
    {
        // Types "condition ? a : b" from the first '?' and the last ':' found by CSHelperClass. It
        // succeeds with Object if either branch is Object, otherwise with the true branch's type
        // if known, else the false branch's. When neither is known it returns false with
        // unknownType set, so the caller caches the failure.
        typeName = "";
        typeArguments = "";
        conversionCode = "";
        unknownType = false;
        int questionMark = CSHelperClass.IndexOf(expression, '?', 0);
        if (questionMark > -1)
        {
            int colon = CSHelperClass.LastIndexOf(expression, ':', expression.Length - 1);
            if (colon > -1 && colon > questionMark && colon + 1 < expression.Length)
            {
                // A leading bracket that closes after the colon but before the end means the
                // ternary sits inside a bracketed part followed by more text, as in "(a ? b :
                // c).ToString()", so the whole is not a ternary.
                if (expression[0] == '(')
                {
                    int closeBracket = ConversionClass.FindCloseBracket(expression, 0, BracketType.Round);
                    if (closeBracket > colon && closeBracket < expression.Length - 1)
                    {
                        return false;
                    }
                }

                // A final bracketed part that opens after the start but before the colon holds the
                // '?' and ':' inside it, as in "x.Foo(a ? b : c)", so the whole is not a ternary.
                if (expression[expression.Length - 1] == ')')
                {
                    int openBracket = ConversionClass.ReverseFindOpenBracket(expression, expression.Length - 1, BracketType.Round);
                    if (openBracket < colon && openBracket > 0)
                    {
                        return false;
                    }
                }

                if (App.Cancelled)
                {
                    return false;
                }

                // The true branch lies between the two markers and the false branch is everything
                // after the colon.
                string trueValue = expression.Substring(questionMark + 1, colon - questionMark - 1).Trim();
                string falseValue = expression.Substring(colon + 1).Trim();

                string trueTypeName, trueTypeArguments, trueConversionCode;
                bool trueKnown = GetExpressionTypeInfo(trueValue, true, out trueTypeName, out trueTypeArguments, out trueConversionCode);
                if (GetType(trueTypeName) == BasicType.Object)
                {
                    typeName = GetLanguageTypeString(BasicType.Object, App.OutputLanguage);
                    conversionCode = trueConversionCode;
                    return true;
                }

                if (App.Cancelled)
                {
                    return false;
                }

                // drop unbalanced closing brackets belonging to an enclosing expression
                while (StringHelper.EndsWith(falseValue, ')') &&
                       ConversionClass.ReverseFindOpenBracket(falseValue, falseValue.Length - 1, BracketType.Round) == -1)
                {
                    falseValue = falseValue.Remove(falseValue.Length - 1, 1);
                }

                string falseTypeName, falseTypeArguments, falseConversionCode;
                bool falseKnown = GetExpressionTypeInfo(falseValue, true, out falseTypeName, out falseTypeArguments, out falseConversionCode);
                if (GetType(falseTypeName) == BasicType.Object)
                {
                    typeName = GetLanguageTypeString(BasicType.Object, App.OutputLanguage);
                    conversionCode = falseConversionCode;
                    return true;
                }

                if (trueKnown)
                {
                    typeName = trueTypeName;
                    typeArguments = trueTypeArguments;
                    conversionCode = trueConversionCode;
                    return true;
                }

                if (falseKnown)
                {
                    typeName = falseTypeName;
                    typeArguments = falseTypeArguments;
                    conversionCode = falseConversionCode;
                    return true;
                }

                unknownType = true;
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Types "a ?? b" by its right operand alone, so "count ?? 0" takes the type of "0". The
    /// operator must have text after it, and unpaired trailing ')' are stripped from the right
    /// operand first. If that operand cannot be typed this returns false and later recognisers
    /// continue.
    /// </summary>
    private static bool GetNullCoalescingTypeInfo(string expression, out string typeName, out string typeArguments, out string conversionCode)
    {
        typeName = "";
        typeArguments = "";
        conversionCode = "";
        int index = CSHelperClass.IndexOf(expression, "??", 0, false, true);
        if (index > -1 && index + "??".Length < expression.Length)
        {
            string rightOperand = expression.Substring(index + "??".Length).Trim();
            while (StringHelper.EndsWith(rightOperand, ')') &&
                   ConversionClass.ReverseFindOpenBracket(rightOperand, rightOperand.Length - 1, BracketType.Round) == -1)
            {
                rightOperand = rightOperand.Remove(rightOperand.Length - 1, 1);
            }

            if (App.Cancelled)
            {
                return false;
            }

            if (GetExpressionTypeInfo(rightOperand, true, out typeName, out typeArguments, out conversionCode))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Types expressions joined by binary operators. After dropping unary signs, it handles VB hex
    /// literals and top-level "&amp;&amp;" and "||". It then tries each operator of
    /// ArithmeticOperators, typing every operand by recursive inference and combining the results
    /// by numeric rank.
    /// </summary>
    private static bool GetArithmeticExpressionTypeInfo(string expression, bool lookUpMembers, Language language, ref bool noOperators,
        out string typeName, out string typeArguments, out string conversionCode)
    {
        typeName = "";
        typeArguments = "";
        conversionCode = "";

        // remove unary signs which follow another operator
        foreach (char sign in new char[] { '+', '-' })
        {
            int index = -1;
            // A '+' or '-' whose previous non-blank character is '*', '+', '-' or '/' is a sign
            // and is deleted, so "a * -b" splits on '*' alone. The search begins after position 0,
            // so a leading sign stays.
            while ((index = expression.IndexOf(sign, index + 1)) > 0)
            {
                switch (CSHelperClass.GetPreviousNonWhitespaceChar(expression, index - 1))
                {
                    case '*':
                    case '+':
                    case '-':
                    case '/':
                        expression = expression.Remove(index, 1);
                        break;
                }
            }
        }

        // VB hexadecimal literals begin "&H" and are typed Int.
        if (expression.Length > 2 && expression[0] == '&' && expression[1] == 'H')
        {
            typeName = GetLanguageTypeString(BasicType.Int, language);
            return true;
        }

        int andIndex = CSHelperClass.IndexOf(expression, "&&", 0, false, true);
        // Top-level logical and/or make the whole expression Boolean; inside round brackets they
        // do not decide.
        if (andIndex > -1 && !ConversionClass.IsWithin(expression, andIndex, BracketType.Round))
        {
            typeName = GetLanguageTypeString(BasicType.Boolean, language);
            return true;
        }

        int orIndex = CSHelperClass.IndexOf(expression, "||", 0, false, true);
        if (orIndex > -1 && !ConversionClass.IsWithin(expression, orIndex, BracketType.Round))
        {
            typeName = GetLanguageTypeString(BasicType.Boolean, language);
            return true;
        }

        foreach (char arithmeticOperator in ArithmeticOperators)
        {
            // An operator at position 0 is ignored, and CSHelperClass.Split must return more than
            // one operand for the operator to be used.
            if (expression.IndexOf(arithmeticOperator) > 0)
            {
                string[] operands = CSHelperClass.Split(expression, arithmeticOperator);
                if (operands.Length > 1)
                {
                    if (arithmeticOperator == '-')
                    {
                        // "->" is not a subtraction
                        bool isArrow = false;
                        // A '-' followed by '>' is the member-access arrow "->", so this operator
                        // is skipped for the whole expression.
                        for (int i = 1; i < operands.Length; i++)
                        {
                            if (StringHelper.StartsWith(operands[i].TrimStart(), '>'))
                            {
                                isArrow = true;
                                break;
                            }
                        }

                        if (isArrow)
                        {
                            continue;
                        }
                    }

                    // Tells the caller that an operator was found, which suppresses its unary Int
                    // fallback.
                    noOperators = false;

                    bool hasEmptyOperand = false;
                    for (int i = 0; i < operands.Length; i++)
                    {
                        if (operands[i].Trim().Length == 0)
                        {
                            hasEmptyOperand = true;
                            break;
                        }
                    }

                    // An '&' that leaves one of exactly two operands empty gives Int.
                    if (hasEmptyOperand && arithmeticOperator == '&' && operands.Length == 2)
                    {
                        typeName = GetLanguageTypeString(BasicType.Int, language);
                        return true;
                    }

                    bool isBitwise = arithmeticOperator == '&' || arithmeticOperator == '^' || arithmeticOperator == '|';

                    bool unknownOperand = false;
                    bool hasDouble = false;
                    bool hasSingle = false;
                    bool hasDecimal = false;
                    int charOnlyCaseCount = 0;
                    BasicType integerType = BasicType.None;
                    for (int i = 0; i < operands.Length; i++)
                    {
                        if (App.Cancelled)
                        {
                            return false;
                        }

                        // Operands with type arguments or conversion codes, such as Nullable
                        // values or arrays, count as unknown.
                        if (!GetExpressionTypeInfo(operands[i].Trim(), lookUpMembers, out typeName, out typeArguments, out conversionCode) ||
                            typeArguments.Length > 0 || conversionCode.Length > 0)
                        {
                            unknownOperand = true;
                            break;
                        }

                        BasicType operandType = GetType(typeName);
                        if (operandType == BasicType.String)
                        {
                            // A string operand with '+' or '&' is concatenation, so the result is
                            // the string type name the operand lookup just wrote into typeName.
                            if (arithmeticOperator == '+' || arithmeticOperator == '&')
                            {
                                return true;
                            }
                        }

                        if (operandType == BasicType.Boolean)
                        {
                            // A Boolean operand ends the scan with its own type name, so logical
                            // '&', '|' and '^' on Booleans give Boolean.
                            return true;
                        }

                        if (operandType == BasicType.Double)
                        {
                            hasDouble = true;
                            continue;
                        }

                        if (operandType == BasicType.Float)
                        {
                            hasSingle = true;
                            continue;
                        }

                        if (operandType == BasicType.Decimal)
                        {
                            hasDecimal = true;
                            continue;
                        }

                        if (IsIntegerType(operandType))
                        {
                            // Once a Double or Float operand has been seen, later integers cannot
                            // change the result.
                            if (hasDouble || hasSingle)
                            {
                                continue;
                            }

                            EvaluateUnsigned(operandType, ref integerType);
                            continue;
                        }

                        if (operandType == BasicType.Char)
                        {
                            charOnlyCaseCount++;
                            continue;
                        }

                        // If no numeric or char operand has been seen yet, an operand of another
                        // known type, such as a DateTime or a user type, is returned as the type
                        // of the whole. So "start - span", with start a DateTime, gives that
                        // DateTime name.
                        if (charOnlyCaseCount == 0 && !hasDouble && !hasSingle && !hasDecimal && integerType == BasicType.None)
                        {
                            return true;
                        }

                        unknownOperand = true;
                        break;
                    }

                    // With an unknown operand, an earlier Double still gives Double. A non-bitwise
                    // operator then leaves the operator loop through break, while the bitwise
                    // operators assume Int.
                    if (unknownOperand)
                    {
                        if (hasDouble)
                        {
                            typeName = GetLanguageTypeString(BasicType.Double, language);
                            return true;
                        }

                        if (!isBitwise)
                        {
                            break;
                        }

                        typeName = GetLanguageTypeString(BasicType.Int, language);
                        return true;
                    }

                    // Result precedence is Double, then Float, then Decimal, then the integer type
                    // built by EvaluateUnsigned. So "n * 1.5", with n an int, is Double, and "i +
                    // u", with i an int before u a uint, is Long.
                    if (hasDouble)
                    {
                        typeName = GetLanguageTypeString(BasicType.Double, language);
                        return true;
                    }

                    if (hasSingle)
                    {
                        typeName = GetLanguageTypeString(BasicType.Float, language);
                        return true;
                    }

                    if (hasDecimal)
                    {
                        typeName = GetLanguageTypeString(BasicType.Decimal, language);
                        return true;
                    }

                    if (integerType != BasicType.None)
                    {
                        typeName = GetLanguageTypeString(integerType, language);
                        return true;
                    }

                    // Operands that are all chars give Int, as in "c1 - c2" for two char
                    // variables.
                    if (charOnlyCaseCount == operands.Length)
                    {
                        typeName = GetLanguageTypeString(BasicType.Int, language);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    // LINQ query expressions
    private static bool GetQueryTypeInfo(string expression, out string typeName, out string typeArguments, out string conversionCode)
    {
        // Types LINQ query text. A query ending in '}' or containing a group clause gives
        // IEnumerable of unknown for C# or VB output. A bracketed query followed by a method, such
        // as "(from x in xs select x).Count()", is typed by that method when it yields a scalar.
        // Otherwise the select expression's type is used.
        typeName = "";
        typeArguments = "";
        conversionCode = "";
        // Keywords are matched case-sensitively only for C# input.
        bool caseSensitive = App.InputLanguage == Language.CSharpCode;
        int groupIndex = CSHelperClass.IndexOfWord(expression, "group", 0, false, caseSensitive);
        // A final '}' fits an anonymous "select new { ... }", and a group clause yields groups; in
        // both cases the element type is left unknown. "group" followed by '.' is a member access,
        // not the keyword.
        if (StringHelper.EndsWith(expression, '}') ||
            (groupIndex > -1 && groupIndex + "group".Length < expression.Length && expression[groupIndex + "group".Length] != '.'))
        {
            if (App.OutputLanguage == Language.CSharpCode || App.OutputLanguage == Language.VBCode)
            {
                typeName = "System.Collections.Generic.IEnumerable";
                if (App.OutputLanguage == Language.VBCode)
                {
                    typeArguments = "(Of unknown)";
                }
                else
                {
                    typeArguments = "<unknown>";
                }

                return true;
            }

            return false;
        }

        bool startsWithFrom = CSHelperClass.StartsWithWord(expression, "from", false, caseSensitive);
        // Bracketed query: the text starts with "(from" and ends with ')', that last bracket
        // belonging to a method applied after the bracketed query.
        bool isBracketedQuery = !startsWithFrom && CSHelperClass.StartsWithWord(expression, "(from", false, caseSensitive) &&
                                StringHelper.EndsWith(expression, ')');
        bool asParallel = false;
        bool asQueryable = false;
        bool returnsElement = false;
        bool toArray = false;
        bool toList = false;
        if (isBracketedQuery)
        {
            bool queryFound = false;
            int openBracket = ConversionClass.ReverseFindOpenBracket(expression, expression.Length - 1, BracketType.Round);
            if (openBracket > -1)
            {
                string methodName = NameParser.GetLastName(expression.Substring(0, openBracket));
                if (methodName.Length > 0)
                {
                    // The method after the query's bracket decides. Count gives Int, LongCount
                    // gives Long, and the listed predicates give Boolean. AsParallel, AsQueryable,
                    // ToArray, ToList and element-returning methods set flags used below,
                    // sequence-preserving methods change nothing, and any other name rejects the
                    // query.
                    switch (methodName)
                    {
                        case "Count":
                            typeName = GetOutputLanguageTypeString(BasicType.Int);
                            return true;
                        case "LongCount":
                            typeName = GetOutputLanguageTypeString(BasicType.Long);
                            return true;
                        case "All":
                        case "Any":
                        case "Contains":
                        case "Equals":
                        case "SequenceEqual":
                            typeName = GetOutputLanguageTypeString(BasicType.Boolean);
                            return true;
                        case "AsParallel":
                            asParallel = true;
                            break;
                        case "AsQueryable":
                            asQueryable = true;
                            break;
                        case "Aggregate":
                        case "ElementAt":
                        case "ElementAtOrDefault":
                        case "FirstOrDefault":
                        case "Last":
                        case "LastOrDefault":
                        case "Max":
                        case "Min":
                        case "Single":
                        case "SingleOrDefault":
                            returnsElement = true;
                            break;
                        case "ToArray":
                            toArray = true;
                            break;
                        case "ToList":
                            toList = true;
                            break;
                        case "AsEnumerable":
                        case "Concat":
                        case "DefaultIfEmpty":
                        case "Distinct":
                        case "Except":
                        case "Intersect":
                        case "Reverse":
                        case "Skip":
                        case "SkipWhile":
                        case "Take":
                        case "TakeWhile":
                        case "Union":
                        case "Where":
                            break;
                        default:
                            return false;
                    }

                    // The query text inside the first bracket pair replaces the expression for the
                    // select search below.
                    int closeBracket = ConversionClass.FindCloseBracket(expression, 0, BracketType.Round);
                    if (closeBracket > -1)
                    {
                        expression = ConversionClass.GetTextWithinBrackets(expression, 0, closeBracket).Trim();
                        queryFound = true;
                    }
                }
            }

            if (!queryFound)
            {
                isBracketedQuery = false;
            }
        }

        if (startsWithFrom || isBracketedQuery)
        {
            int fromLength = Constants.FromKeyword.Length;
            // The range variable is the qualified name after the from keyword, and the select
            // keyword is searched for only after it.
            string rangeVariable = NameParser.GetLeadingQualifiedName(expression.Substring(fromLength));
            if (rangeVariable.Length > 0)
            {
                int rangeVariableIndex = StringHelper.IndexOf(expression, rangeVariable, fromLength);
                int afterRangeVariable = rangeVariableIndex + rangeVariable.Length;
                int selectIndex = CSHelperClass.IndexOfWord(expression, Constants.SelectKeyword, afterRangeVariable, false, caseSensitive);
                if (selectIndex > -1)
                {
                    int afterSelect = selectIndex + Constants.SelectKeyword.Length;
                    // The selected expression is the operand after select, typed by full
                    // inference.
                    string selectedExpression = ExpressionHelper.GetRightOperand(expression, afterSelect, OperandBoundary.None);
                    string selectedTypeName, selectedTypeArguments, selectedConversionCode;
                    if (GetExpressionTypeInfo(selectedExpression, true, out selectedTypeName, out selectedTypeArguments, out selectedConversionCode))
                    {
                        // A selected array gives IEnumerable of the selected type name.
                        if (selectedConversionCode.Length > 0)
                        {
                            typeName = "System.Collections.Generic.IEnumerable";
                            if (App.OutputLanguage == Language.VBCode)
                            {
                                typeArguments = "(Of " + selectedTypeName + ")";
                            }
                            else
                            {
                                typeArguments = "<" + selectedTypeName + ">";
                            }

                            return true;
                        }

                        // Otherwise the selected type's arguments are reused. Element-returning
                        // methods take the argument itself as the type, and ToArray also adds a
                        // rank. ToList gives List, AsParallel gives ParallelQuery, AsQueryable
                        // gives IQueryable, and anything else gives IEnumerable.
                        if (selectedTypeArguments.Length > 0)
                        {
                            if (returnsElement)
                            {
                                typeName = GenericsClass.RemoveGenericBrackets(selectedTypeArguments);
                            }
                            else if (toArray)
                            {
                                typeName = GenericsClass.RemoveGenericBrackets(selectedTypeArguments);
                                if (App.OutputLanguage == Language.VBCode)
                                {
                                    conversionCode = "()";
                                }
                                else
                                {
                                    conversionCode = "[]";
                                }
                            }
                            else if (toList)
                            {
                                typeName = "System.Collections.Generic.List";
                                typeArguments = selectedTypeArguments;
                            }
                            else if (asParallel)
                            {
                                typeName = "System.Linq.ParallelQuery";
                                typeArguments = selectedTypeArguments;
                            }
                            else if (asQueryable)
                            {
                                typeName = "System.Linq.IQueryable";
                                typeArguments = selectedTypeArguments;
                            }
                            else
                            {
                                typeName = "System.Collections.Generic.IEnumerable";
                                typeArguments = selectedTypeArguments;
                            }

                            return true;
                        }
                    }
                    else if (App.OutputLanguage == Language.CSharpCode || App.OutputLanguage == Language.VBCode)
                    {
                        // An untyped selection still gives IEnumerable of unknown for C# or VB
                        // output.
                        typeName = "System.Collections.Generic.IEnumerable";
                        if (App.OutputLanguage == Language.VBCode)
                        {
                            typeArguments = "(Of unknown)";
                        }
                        else
                        {
                            typeArguments = "<unknown>";
                        }

                        return true;
                    }
                }
            }
        }

        return false;
    }

    // true if a value of sourceType converts implicitly to targetType
    public static bool IsWideningConversion(BasicType sourceType, BasicType targetType)
    {
        // Signed integers never widen to unsigned ones here, so Int to UnsignedLong is false.
        if (IsSignedInteger(sourceType) && IsUnsignedInteger(targetType))
        {
            return false;
        }

        // For each integer target, the listed sources are narrowing. Any pair not listed counts as
        // widening, including non-integer types, so Short to Int, Byte to Short and Int to Double
        // are true, while Long to Int and UnsignedShort to Short are false.
        switch (targetType)
        {
            case BasicType.SByte:
                switch (sourceType)
                {
                    case BasicType.Int:
                    case BasicType.Long:
                    case BasicType.Short:
                    case BasicType.Byte:
                    case BasicType.UnsignedInt:
                    case BasicType.UnsignedLong:
                    case BasicType.UnsignedShort:
                        return false;
                }

                break;
            case BasicType.Byte:
                switch (sourceType)
                {
                    case BasicType.UnsignedInt:
                    case BasicType.UnsignedLong:
                    case BasicType.UnsignedShort:
                        return false;
                }

                break;
            case BasicType.Short:
                switch (sourceType)
                {
                    case BasicType.Int:
                    case BasicType.Long:
                    case BasicType.UnsignedInt:
                    case BasicType.UnsignedLong:
                    case BasicType.UnsignedShort:
                        return false;
                }

                break;
            case BasicType.UnsignedShort:
                switch (sourceType)
                {
                    case BasicType.UnsignedInt:
                    case BasicType.UnsignedLong:
                        return false;
                }

                break;
            case BasicType.Int:
                switch (sourceType)
                {
                    case BasicType.Long:
                    case BasicType.UnsignedInt:
                    case BasicType.UnsignedLong:
                        return false;
                }

                break;
            case BasicType.UnsignedInt:
                if (sourceType == BasicType.UnsignedLong)
                {
                    return false;
                }

                break;
            case BasicType.Long:
                if (sourceType == BasicType.UnsignedLong)
                {
                    return false;
                }

                break;
        }

        return true;
    }

    /// <summary>
    /// Decides whether an argument expression fits a target, using target.OverloadTypes for integer
    /// widening. With both texts non-empty, the null literal fits any target and an untyped
    /// expression fits none. Array shape and the presence of type arguments must agree. Then basic
    /// types must be equal or widen in the preferred way, and two non-basic types match when their
    /// last dotted parts agree.
    /// </summary>
    public static bool IsAssignableTo(string expression, VariableInfo target)
    {
        string targetTypeName = target.TypeName;
        if (expression.Length == 0 || targetTypeName.Length == 0)
        {
            return false;
        }

        if (expression == Constants.NullKeyword)
        {
            return true;
        }

        string typeName, typeArguments, conversionCode;
        GetExpressionTypeInfo(expression, true, out typeName, out typeArguments, out conversionCode);
        if (typeName.Length == 0)
        {
            return false;
        }

        // A non-array value suits an array target only when that target is a parameter array; an
        // array value never suits a non-array target.
        if (conversionCode.Length == 0 && target.IsArray && !target.IsParamArray)
        {
            return false;
        }

        if (conversionCode.Length > 0 && !target.IsArray)
        {
            return false;
        }

        // Whether each side is generic must agree both ways; the arguments themselves are not
        // compared.
        if (typeArguments.Length == 0 && target.HasTypeArguments)
        {
            return false;
        }

        if (typeArguments.Length > 0 && !target.HasTypeArguments)
        {
            return false;
        }

        BasicType expressionType = GetType(typeName);
        BasicType targetType;
        bool allowsWidening;
        // A target without basic type information gets None and no widening.
        BasicTypeInfo targetInfo = target.GetBasicTypeInfo();
        if (targetInfo == null)
        {
            targetType = BasicType.None;
            allowsWidening = false;
        }
        else
        {
            targetType = targetInfo.Type;
            allowsWidening = targetInfo.AllowsWidening;
        }

        if (expressionType != BasicType.None && targetType != BasicType.None)
        {
            if (expressionType == targetType)
            {
                return true;
            }

            // Integer sources may widen when the target allows it, subject to
            // IsPreferredConversion.
            if (allowsWidening && IsIntegerType(expressionType))
            {
                return IsPreferredConversion(expressionType, targetType, target.OverloadTypes);
            }
        }
        else if (expressionType == BasicType.None && targetType == BasicType.None &&
                 ExpressionHelper.GetLastPartAfterDot(typeName) == ExpressionHelper.GetLastPartAfterDot(targetTypeName))
        {
            // Two non-basic types match by last name, so "System.Text.StringBuilder" fits a target
            // of type "StringBuilder".
            return true;
        }

        return false;
    }

    // false if another overload takes a narrower type that the source type also widens to
    private static bool IsPreferredConversion(BasicType sourceType, BasicType targetType, HashSet<BasicType> overloadTypes)
    {
        // Trace: with source Short, target Long and overload types {Int}, Evaluate(Int, Long) is
        // Long and Short widens to Int, so false is returned and the Int overload is left to be
        // chosen.
        if (IsWideningConversion(sourceType, targetType))
        {
            if (overloadTypes != null)
            {
                foreach (BasicType overloadType in overloadTypes)
                {
                    if (Evaluate(overloadType, targetType) == targetType && IsWideningConversion(sourceType, overloadType))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the created type from "new T..." or "New T...". The qualified name after the first
    /// space is the type name, and angle-bracket or VB "(Of ...)" arguments become typeArguments.
    /// An array-creation bracket sequence becomes conversionCode with only its brackets and commas
    /// kept. So "new List&lt;int&gt;()" gives List and "&lt;int&gt;", and "new int[2, 3]" gives int
    /// and "[,]".
    /// </summary>
    private static void GetObjectCreationTypeInfo(string expression, out string typeName, out string typeArguments, out string conversionCode)
    {
        typeArguments = "";
        conversionCode = "";
        int spaceIndex = expression.IndexOf(' ');
        typeName = NameParser.GetLeadingQualifiedName(expression.Substring(spaceIndex + 1));
        // Locates the name in the text so scanning resumes right after it.
        int typeNameIndex = StringHelper.IndexOf(expression, typeName, spaceIndex);
        int afterTypeName = typeNameIndex + typeName.Length;
        int position = afterTypeName;
        if (afterTypeName < expression.Length)
        {
            char nextChar = CSHelperClass.GetNextNonWhitespaceChar(expression, afterTypeName);
            if (nextChar == '<')
            {
                int openAngle = expression.IndexOf('<', afterTypeName);
                int closeAngle = ConversionClass.FindGenericCloseBrace(expression, openAngle);
                if (closeAngle == -1)
                {
                    return;
                }

                typeArguments = expression.Substring(openAngle, 1 + closeAngle - openAngle);
                // Type arguments at the very end leave nothing more to read.
                if (closeAngle + 1 == expression.Length)
                {
                    return;
                }

                position = closeAngle + 1;
                nextChar = CSHelperClass.GetNextNonWhitespaceChar(expression, position);
            }
            else if (nextChar == '(' && StringHelper.StartsWith(expression.Substring(afterTypeName).TrimStart(), "(Of "))
            {
                int openRound = expression.IndexOf('(', afterTypeName);
                int closeRound = ConversionClass.FindCloseBracket(expression, openRound, BracketType.Round);
                if (closeRound == -1)
                {
                    return;
                }

                typeArguments = expression.Substring(openRound, 1 + closeRound - openRound);
                if (closeRound + 1 == expression.Length)
                {
                    return;
                }

                position = closeRound + 1;
                nextChar = CSHelperClass.GetNextNonWhitespaceChar(expression, position);
            }

            // Square brackets after the type mark an array creation.
            if (nextChar == '[')
            {
                int openSquare = expression.IndexOf('[', position);
                int closeSquare = ConversionClass.FindCloseBracketOfSequence(expression, openSquare, BracketType.Square);
                if (closeSquare > -1)
                {
                    if (closeSquare + 1 < expression.Length && CSHelperClass.GetNextNonWhitespaceChar(expression, closeSquare + 1) == '{')
                    {
                        int openCurly = expression.IndexOf('{', closeSquare + 1);
                        int closeCurly = ConversionClass.FindCloseBracket(expression, openCurly, BracketType.Curly);
                        if (closeCurly == -1)
                        {
                            return;
                        }

                        // An initializer followed by another '[' reads an element of the new
                        // array, so no rank is recorded and the element type stands.
                        if (CSHelperClass.GetNextNonWhitespaceChar(expression, closeCurly + 1) == '[')
                        {
                            return;
                        }
                    }

                    string dimensions = expression.Substring(openSquare, 1 + closeSquare - openSquare);
                    conversionCode = CSHelperClass.KeepOnly(dimensions, "[],");
                    return;
                }
            }
            else if (nextChar == '(' && StringHelper.EndsWith(expression, '}'))
            {
                // VB round brackets count as array bounds only when an initializer brace follows
                // them and ends the text. So "New Integer() {1, 2}" gives "()", while "New Foo(1)"
                // is a constructor call with no conversion code.
                int openRound = expression.IndexOf('(', position);
                int closeRound = ConversionClass.FindCloseBracketOfSequence(expression, openRound, BracketType.Round);
                if (closeRound > -1 && closeRound + 1 < expression.Length &&
                    CSHelperClass.GetNextNonWhitespaceChar(expression, closeRound + 1) == '{')
                {
                    string dimensions = expression.Substring(openRound, 1 + closeRound - openRound);
                    conversionCode = CSHelperClass.KeepOnly(dimensions, "(),");
                }
            }
        }
    }

    // casts and conversion methods
    private static bool GetCastTypeInfo(string expression, out string typeName, out string typeArguments, out string conversionCode)
    {
        // Recognises, in order, "x as T", Convert.ToX calls, T.Parse calls, C-style casts "(T)x",
        // the VB CType, DirectCast, TryCast and CTypeDynamic operators, and VB conversion
        // functions such as CInt. Each call form must span the whole expression, and basic results
        // are spelled for the output language.
        typeName = "";
        typeArguments = "";
        conversionCode = "";
        int asIndex = CSHelperClass.IndexOfWord(expression, " as ", 0, false, true);
        // The " as " must lie outside round brackets, and everything after it is parsed as the
        // type text, so "obj as List<int>" is read from "List<int>".
        if (asIndex > -1 && !ConversionClass.IsWithin(expression, asIndex, BracketType.Round))
        {
            string castType = expression.Substring(asIndex + " as ".Length).Trim();
            ExpressionHelper.ParseTypeText(castType, out typeName, out typeArguments, out conversionCode);
            return true;
        }

        if (expression.IndexOf('(') == -1)
        {
            return false;
        }

        // "System." is dropped locally, so "System.Convert.ToInt32(s)" matches like
        // "Convert.ToInt32(s)".
        if (expression.IndexOf('.') > -1 && StringHelper.StartsWith(expression, "System."))
        {
            expression = expression.Substring("System.".Length);
        }

        if (expression.IndexOf('.') > -1 && StringHelper.StartsWith(expression, "Convert.To"))
        {
            int dotIndex = expression.IndexOf('.');
            // The identifier after the first dot picks the type. An unlisted method such as
            // Convert.ToBase64String leaves typeName empty, and the later forms are tried.
            string methodName = NameParser.GetLeadingIdentifier(expression.Substring(dotIndex + 1));
            switch (methodName)
            {
                case "ToString":
                    typeName = GetOutputLanguageTypeString(BasicType.String);
                    break;
                case "ToBoolean":
                    typeName = GetOutputLanguageTypeString(BasicType.Boolean);
                    break;
                case "ToDouble":
                    typeName = GetOutputLanguageTypeString(BasicType.Double);
                    break;
                case "ToSingle":
                    typeName = GetOutputLanguageTypeString(BasicType.Float);
                    break;
                case "ToChar":
                    typeName = GetOutputLanguageTypeString(BasicType.Char);
                    break;
                case "ToDateTime":
                    typeName = GetOutputLanguageTypeString(BasicType.Date);
                    break;
                case "ToDecimal":
                    typeName = GetOutputLanguageTypeString(BasicType.Decimal);
                    break;
                case "ToInt32":
                    typeName = GetOutputLanguageTypeString(BasicType.Int);
                    break;
                case "ToInt16":
                    typeName = GetOutputLanguageTypeString(BasicType.Short);
                    break;
                case "ToInt64":
                    typeName = GetOutputLanguageTypeString(BasicType.Long);
                    break;
                case "ToByte":
                    typeName = GetOutputLanguageTypeString(BasicType.Byte);
                    break;
                case "ToSByte":
                    typeName = GetOutputLanguageTypeString(BasicType.SByte);
                    break;
                case "ToUInt32":
                    typeName = GetOutputLanguageTypeString(BasicType.UnsignedInt);
                    break;
                case "ToUInt16":
                    typeName = GetOutputLanguageTypeString(BasicType.UnsignedShort);
                    break;
                case "ToUInt64":
                    typeName = GetOutputLanguageTypeString(BasicType.UnsignedLong);
                    break;
            }

            if (typeName.Length > 0)
            {
                int openBracket = expression.IndexOf('(');
                if (openBracket == -1)
                {
                    return false;
                }

                int closeBracket = ConversionClass.FindCloseBracket(expression, openBracket, BracketType.Round);
                // The call must close at the end. "Convert.ToInt32(a).CompareTo(b)" is rejected
                // outright rather than passed on to the later forms.
                if (closeBracket != expression.Length - 1)
                {
                    return false;
                }

                return true;
            }
        }

        if (expression.IndexOf('.') > -1 && StringHelper.IndexOf(expression, ".Parse") > -1)
        {
            // Parse calls on C#, VB and CLR type names, so "Integer.Parse(s)" and "int.Parse(s)"
            // both give the output language's int.
            if (StringHelper.StartsWith(expression, "bool.Parse(") || StringHelper.StartsWith(expression, "Boolean.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Boolean);
            }
            else if (StringHelper.StartsWith(expression, "double.Parse(") || StringHelper.StartsWith(expression, "Double.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Double);
            }
            else if (StringHelper.StartsWith(expression, "float.Parse(") || StringHelper.StartsWith(expression, "Single.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Float);
            }
            else if (StringHelper.StartsWith(expression, "char.Parse(") || StringHelper.StartsWith(expression, "Char.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Char);
            }
            else if (StringHelper.StartsWith(expression, "Date.Parse(") || StringHelper.StartsWith(expression, "DateTime.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Date);
            }
            else if (StringHelper.StartsWith(expression, "decimal.Parse(") || StringHelper.StartsWith(expression, "Decimal.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Decimal);
            }
            else if (StringHelper.StartsWith(expression, "int.Parse(") || StringHelper.StartsWith(expression, "Integer.Parse(") ||
                     StringHelper.StartsWith(expression, "Int32.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Int);
            }
            else if (StringHelper.StartsWith(expression, "short.Parse(") || StringHelper.StartsWith(expression, "Short.Parse(") ||
                     StringHelper.StartsWith(expression, "Int16.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Short);
            }
            else if (StringHelper.StartsWith(expression, "long.Parse(") || StringHelper.StartsWith(expression, "Long.Parse(") ||
                     StringHelper.StartsWith(expression, "Int64.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Long);
            }
            else if (StringHelper.StartsWith(expression, "byte.Parse(") || StringHelper.StartsWith(expression, "Byte.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Byte);
            }
            else if (StringHelper.StartsWith(expression, "sbyte.Parse(") || StringHelper.StartsWith(expression, "SByte.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.SByte);
            }
            else if (StringHelper.StartsWith(expression, "uint.Parse(") || StringHelper.StartsWith(expression, "UInteger.Parse(") ||
                     StringHelper.StartsWith(expression, "UInt32.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.UnsignedInt);
            }
            else if (StringHelper.StartsWith(expression, "ushort.Parse(") || StringHelper.StartsWith(expression, "UShort.Parse(") ||
                     StringHelper.StartsWith(expression, "UInt16.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.UnsignedShort);
            }
            else if (StringHelper.StartsWith(expression, "ulong.Parse(") || StringHelper.StartsWith(expression, "ULong.Parse(") ||
                     StringHelper.StartsWith(expression, "UInt64.Parse("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.UnsignedLong);
            }

            if (typeName.Length > 0)
            {
                int openBracket = expression.IndexOf('(');
                if (openBracket == -1)
                {
                    return false;
                }

                int closeBracket = ConversionClass.FindCloseBracket(expression, openBracket, BracketType.Round);
                if (closeBracket != expression.Length - 1)
                {
                    return false;
                }

                return true;
            }
        }

        // C-style cast: a leading bracket that closes before the end holds the type. Trailing '*',
        // '&' and spaces are removed, so "(char*)p" is tested with "char".
        if (expression[0] == '(')
        {
            int closeBracket = ConversionClass.FindCloseBracket(expression, 0, BracketType.Round);
            if (closeBracket == -1)
            {
                return false;
            }

            if (closeBracket == expression.Length - 1)
            {
                return false;
            }

            string castType = ConversionClass.GetTextWithinBrackets(expression, 0, closeBracket).Trim().TrimEnd(new char[] { '*', '&', ' ' });
            if (castType.Length > 0)
            {
                string castTypeWithoutRank;
                // Array rank and generic arguments are peeled off only to test the base name with
                // NameParser.IsTypeName; the full cast text is parsed afterwards.
                if (castType[castType.Length - 1] == ']')
                {
                    int openSquare = ConversionClass.ReverseFindOpenBracket(castType, castType.Length - 1, BracketType.Square);
                    castTypeWithoutRank = castType.Substring(0, openSquare).TrimEnd();
                }
                else
                {
                    castTypeWithoutRank = castType;
                }

                if (castTypeWithoutRank.Length > 0)
                {
                    string castTypeBaseName;
                    if (castTypeWithoutRank[castTypeWithoutRank.Length - 1] == '>')
                    {
                        int openAngle = ConversionClass.ReverseFindOpenBracket(castTypeWithoutRank, castTypeWithoutRank.Length - 1, BracketType.Angle);
                        castTypeBaseName = castTypeWithoutRank.Substring(0, openAngle).TrimEnd();
                    }
                    else
                    {
                        castTypeBaseName = castTypeWithoutRank;
                    }

                    if (NameParser.IsTypeName(castTypeBaseName))
                    {
                        string operand = expression.Substring(closeBracket + 1).Trim();
                        // The rest must be exactly the operand GetRightOperand reads from its
                        // start. More text after it, as when the bracket only groups a term,
                        // rejects the cast.
                        if (operand != ExpressionHelper.GetRightOperand(operand, -1, OperandBoundary.None).Trim())
                        {
                            return false;
                        }

                        ExpressionHelper.ParseTypeText(castType, out typeName, out typeArguments, out conversionCode);
                        return true;
                    }
                }
            }
        }

        // These VB operators take the value and then the type; the second argument is parsed as VB
        // type text, so in "CType(x, Integer)" the type text is "Integer".
        if (StringHelper.StartsWith(expression, "CType(") || StringHelper.StartsWith(expression, "DirectCast(") ||
            StringHelper.StartsWith(expression, "TryCast(") || StringHelper.StartsWith(expression, "CTypeDynamic("))
        {
            int openBracket = expression.IndexOf('(');
            if (openBracket == -1)
            {
                return false;
            }

            int closeBracket = ConversionClass.FindCloseBracket(expression, openBracket, BracketType.Round);
            if (closeBracket != expression.Length - 1)
            {
                return false;
            }

            string args = ConversionClass.GetTextWithinBrackets(expression, openBracket, BracketType.Round).Trim();
            string[] arguments = CSHelperClass.Split(args, ',');
            if (arguments.Length == 2)
            {
                ExpressionHelper.ParseVBTypeText(arguments[1].Trim(), out typeName, out typeArguments, out conversionCode);
                return true;
            }
        }

        // VB conversion functions map directly to basic types spelled in the output language;
        // CStr, for example, gives the output string type.
        if (expression[0] == 'C')
        {
            if (StringHelper.StartsWith(expression, "CStr("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.String);
            }
            else if (StringHelper.StartsWith(expression, "CObj("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Object);
            }
            else if (StringHelper.StartsWith(expression, "CBool("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Boolean);
            }
            else if (StringHelper.StartsWith(expression, "CDbl("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Double);
            }
            else if (StringHelper.StartsWith(expression, "CSng("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Float);
            }
            else if (StringHelper.StartsWith(expression, "CChar("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Char);
            }
            else if (StringHelper.StartsWith(expression, "CDate("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Date);
            }
            else if (StringHelper.StartsWith(expression, "CDec("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Decimal);
            }
            else if (StringHelper.StartsWith(expression, "CInt("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Int);
            }
            else if (StringHelper.StartsWith(expression, "CShort("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Short);
            }
            else if (StringHelper.StartsWith(expression, "CLng("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Long);
            }
            else if (StringHelper.StartsWith(expression, "CByte("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.Byte);
            }
            else if (StringHelper.StartsWith(expression, "CSByte("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.SByte);
            }
            else if (StringHelper.StartsWith(expression, "CUInt("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.UnsignedInt);
            }
            else if (StringHelper.StartsWith(expression, "CUShort("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.UnsignedShort);
            }
            else if (StringHelper.StartsWith(expression, "CULng("))
            {
                typeName = GetOutputLanguageTypeString(BasicType.UnsignedLong);
            }

            if (typeName.Length > 0)
            {
                int openBracket = expression.IndexOf('(');
                if (openBracket == -1)
                {
                    return false;
                }

                int closeBracket = ConversionClass.FindCloseBracket(expression, openBracket, BracketType.Round);
                if (closeBracket != expression.Length - 1)
                {
                    return false;
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Expands a type name for a scope. System-qualified names pass through; otherwise declared
    /// types, framework types and library types are tried in that order, and an unmatched name is
    /// returned as given.
    /// </summary>
    public static string GetQualifiedTypeName(string typeName, int scopeIndex)
    {
        if (typeName.IndexOf('.') > -1 && StringHelper.StartsWith(typeName, "System."))
        {
            return typeName;
        }

        DeclaredType declaration = null;
        bool found = Declarations.TryGetDeclaration(typeName, scopeIndex, out declaration);
        if (found)
        {
            return declaration.Name;
        }

        string qualifiedName = KnownTypes.FrameworkTypes.GetQualifiedName(typeName, scopeIndex);
        if (qualifiedName.Length > 0)
        {
            return qualifiedName;
        }

        qualifiedName = KnownTypes.LibraryTypes.GetQualifiedName(typeName, scopeIndex);
        if (qualifiedName.Length > 0)
        {
            return qualifiedName;
        }

        return typeName;
    }

    /// <summary>
    /// Finds the dictionary entry that a written type name refers to. After NormalizeSearchName, an
    /// exact key wins. Otherwise three full passes over the keys try namespace, enclosing-type and
    /// import matching in that order, so a namespace match anywhere beats an import match earlier
    /// in key order. Returns default for an empty name or no match.
    /// </summary>
    public static T FindByTypeName<T>(string name, Dictionary<string, T> items)
    {
        if (name.Length == 0)
        {
            return default(T);
        }

        NormalizeSearchName(ref name);
        T item;
        if (items.TryGetValue(name, out item))
        {
            return item;
        }

        foreach (string key in items.Keys)
        {
            string candidate = key;
            NormalizeCandidateName(ref candidate);
            if (MatchesWithNamespace(name, candidate, ProjectClass.RootNamespace))
            {
                return items[key];
            }
        }

        foreach (string key in items.Keys)
        {
            string candidate = key;
            NormalizeCandidateName(ref candidate);
            if (MatchesWithParentTypes(name, candidate, ProjectClass.EnclosingTypeNames))
            {
                return items[key];
            }
        }

        foreach (string key in items.Keys)
        {
            string candidate = key;
            NormalizeCandidateName(ref candidate);
            if (MatchesWithImports(name, candidate, NamespaceClass.Imports))
            {
                return items[key];
            }
        }

        return default(T);
    }

    /// <summary>
    /// List form filtered by scope, where scopeIndex -1 accepts every scope. It has no exact-key
    /// shortcut, and the three passes run in the same order as the dictionary form.
    /// </summary>
    public static T FindByTypeName<T>(string name, int scopeIndex, List<T> items) where T : NamedElement
    {
        if (name.Length == 0)
        {
            return default(T);
        }

        NormalizeSearchName(ref name);

        foreach (T item in items)
        {
            if (scopeIndex == -1 || item.ScopeIndex == scopeIndex)
            {
                string candidate = item.Name;
                NormalizeCandidateName(ref candidate);
                if (MatchesWithNamespace(name, candidate, ProjectClass.RootNamespace))
                {
                    return item;
                }
            }
        }

        foreach (T item in items)
        {
            if (scopeIndex == -1 || item.ScopeIndex == scopeIndex)
            {
                string candidate = item.Name;
                NormalizeCandidateName(ref candidate);
                if (MatchesWithParentTypes(name, candidate, ProjectClass.EnclosingTypeNames))
                {
                    return item;
                }
            }
        }

        foreach (T item in items)
        {
            if (scopeIndex == -1 || item.ScopeIndex == scopeIndex)
            {
                string candidate = item.Name;
                NormalizeCandidateName(ref candidate);
                if (MatchesWithImports(name, candidate, NamespaceClass.Imports))
                {
                    return item;
                }
            }
        }

        return default(T);
    }

    /// <summary>
    /// Same passes as the list form, but the namespace, imports and enclosing types come from the
    /// arguments instead of project-wide settings.
    /// </summary>
    public static T FindByTypeNameInContext<T>(string name, int scopeIndex, List<T> items, string currentNamespace,
        List<string> imports, List<string> parentTypes) where T : NamedElement
    {
        if (name.Length == 0)
        {
            return default(T);
        }

        NormalizeSearchName(ref name);

        foreach (T item in items)
        {
            if (scopeIndex == -1 || item.ScopeIndex == scopeIndex)
            {
                string candidate = item.Name;
                NormalizeCandidateName(ref candidate);
                if (MatchesWithNamespace(name, candidate, currentNamespace))
                {
                    return item;
                }
            }
        }

        foreach (T item in items)
        {
            if (scopeIndex == -1 || item.ScopeIndex == scopeIndex)
            {
                string candidate = item.Name;
                NormalizeCandidateName(ref candidate);
                if (MatchesWithParentTypes(name, candidate, parentTypes))
                {
                    return item;
                }
            }
        }

        foreach (T item in items)
        {
            if (scopeIndex == -1 || item.ScopeIndex == scopeIndex)
            {
                string candidate = item.Name;
                NormalizeCandidateName(ref candidate);
                if (MatchesWithImports(name, candidate, imports))
                {
                    return item;
                }
            }
        }

        return default(T);
    }

    /// <summary>
    /// Removes a global-namespace prefix through NamespaceClass.RemoveGlobalPrefix.
    /// </summary>
    private static void NormalizeSearchName(ref string name)
    {
        NamespaceClass.RemoveGlobalPrefix(ref name, false);
    }

    private static void NormalizeCandidateName(ref string name)
    {
    }

    /// <summary>
    /// True when candidate satisfies any of the three rules FindByTypeName uses, with the
    /// project-wide namespace, enclosing types and imports.
    /// </summary>
    public static bool TypeNamesMatch(string name, string candidate)
    {
        NormalizeSearchName(ref name);
        NormalizeCandidateName(ref candidate);
        if (MatchesWithNamespace(name, candidate, ProjectClass.RootNamespace))
        {
            return true;
        }

        if (MatchesWithParentTypes(name, candidate, ProjectClass.EnclosingTypeNames))
        {
            return true;
        }

        if (MatchesWithImports(name, candidate, NamespaceClass.Imports))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when both names resolve to the same known BasicType under the active languages, so
    /// "int" and "System.Int32" match while C# is active.
    /// </summary>
    private static bool HaveSameBasicType(string name, string candidate)
    {
        BasicType type = GetType(name);
        if (type != BasicType.None && GetType(candidate) == type)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Asks whether name, written inside currentNamespace, denotes the fully qualified candidate.
    /// An empty name matches a candidate that is or encloses the current namespace. For a dotted
    /// namespace the loop qualifies name with ever longer prefixes: with namespace "A.B", name "C"
    /// and candidate "A.B.C", it tests "A.C" and then "A.B.C", which matches. Failing these, equal
    /// basic types or referenced and imported namespaces can still match.
    /// </summary>
    private static bool MatchesWithNamespace(string name, string candidate, string currentNamespace)
    {
        if (candidate.Length >= name.Length)
        {
            if (name.Length == 0)
            {
                if (currentNamespace == candidate || StringHelper.StartsWith(currentNamespace, candidate + "."))
                {
                    return true;
                }
            }
            else if (currentNamespace.Length == 0)
            {
                if (name == candidate || StringHelper.EndsWith(name, "." + candidate))
                {
                    return true;
                }
            }
            else if (currentNamespace.IndexOf('.') > -1)
            {
                string prefix = "";
                string[] namespaceParts = CSHelperClass.Split(currentNamespace, '.');
                for (int i = 0; i < namespaceParts.Length; i++)
                {
                    // A name that already starts with this namespace part, such as "A.B.C" inside
                    // "A.B", is tried with the prefix built so far, here empty, before the part is
                    // added.
                    if (name == namespaceParts[i] || StringHelper.StartsWith(name, namespaceParts[i] + "."))
                    {
                        string qualifiedName = prefix + name;
                        if (qualifiedName == candidate || StringHelper.EndsWith(qualifiedName, "." + candidate))
                        {
                            return true;
                        }

                        if (i < namespaceParts.Length - 1)
                        {
                            prefix = prefix + namespaceParts[i] + ".";
                            qualifiedName = prefix + name;
                            if (qualifiedName == candidate || StringHelper.EndsWith(qualifiedName, "." + candidate))
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        prefix = prefix + namespaceParts[i] + ".";
                        string qualifiedName = prefix + name;
                        if (qualifiedName == candidate || StringHelper.EndsWith(qualifiedName, "." + candidate))
                        {
                            return true;
                        }
                    }
                }
            }
            else if (currentNamespace == name || StringHelper.StartsWith(name, currentNamespace + "."))
            {
                // The name already starts with the single-part namespace, so it is compared as
                // written.
                if (name == candidate || StringHelper.EndsWith(name, "." + candidate))
                {
                    return true;
                }
            }
            else
            {
                // Otherwise the single-part namespace is prefixed, so "Foo" inside "App" matches
                // "App.Foo".
                string qualifiedName = currentNamespace + "." + name;
                if (qualifiedName == candidate || StringHelper.EndsWith(qualifiedName, "." + candidate))
                {
                    return true;
                }
            }
        }

        if (name.Length > 0 && HaveSameBasicType(name, candidate))
        {
            return true;
        }

        // With referenced namespaces in use, a dotted candidate longer than name also matches when
        // it is a referenced namespace, or a project import, followed by name. "StringBuilder"
        // thus matches "System.Text.StringBuilder" when "System.Text" is referenced.
        if (ProjectClass.UseReferencedNamespaces && candidate.IndexOf('.') > -1 && name.Length > 0 && candidate.Length > name.Length)
        {
            if (StringHelper.StartsWith(candidate, "System."))
            {
                foreach (string referencedNamespace in ReferencesClass.Namespaces)
                {
                    if (ReferencesClass.IsReferenced(referencedNamespace) && candidate == referencedNamespace + "." + name)
                    {
                        return true;
                    }
                }
            }

            string projectImports = ReferencesClass.ProjectImports;
            if (projectImports.Length > 0)
            {
                string[] importList = CSHelperClass.SplitList(projectImports);
                foreach (string importText in importList)
                {
                    string importedNamespace = importText.Trim();
                    if (importedNamespace.Length > 0 && candidate == importedNamespace + "." + name)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Asks whether name reaches candidate through one of the imports. For a candidate ending in
    /// "." plus name, an import equal to or inside the candidate's qualifier matches, so import
    /// "System.Text" lets "StringBuilder" match "System.Text.StringBuilder". Empty imports are
    /// skipped, and a null list matches nothing.
    /// </summary>
    private static bool MatchesWithImports(string name, string candidate, List<string> imports)
    {
        if (candidate.Length < name.Length)
        {
            return false;
        }

        if (imports == null)
        {
            return false;
        }

        foreach (string importedNamespace in imports)
        {
            if (importedNamespace.Length == 0)
            {
                continue;
            }

            // An empty name matches an undotted candidate that is the imported namespace or its
            // first part.
            if (name.Length == 0)
            {
                string qualifier = ExpressionHelper.GetPartBeforeLastDot(candidate);
                if (qualifier.Length == 0 &&
                    (importedNamespace == candidate || StringHelper.StartsWith(importedNamespace, candidate + ".")))
                {
                    return true;
                }

                continue;
            }

            if (StringHelper.EndsWith(candidate, "." + name))
            {
                string qualifier = ExpressionHelper.GetPartBeforeLastDot(candidate);
                if (qualifier.Length == 0)
                {
                    if (importedNamespace == candidate || StringHelper.StartsWith(importedNamespace, candidate + "."))
                    {
                        return true;
                    }
                }
                else if (importedNamespace == qualifier || StringHelper.StartsWith(importedNamespace, qualifier + "."))
                {
                    return true;
                }

                // Also accepts a name that continues an import. With import "System", name
                // "Text.StringBuilder" and candidate "System.Text.StringBuilder", the dot-free
                // lengths 6 and 17 sum to the candidate's 23.
                if (StringHelper.StartsWith(candidate, importedNamespace + ".") &&
                    importedNamespace.Replace(".", "").Length + name.Replace(".", "").Length >= candidate.Replace(".", "").Length)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Matches a name written inside nested types. ProjectClass.IsNestedTypeReference is asked
    /// first, then each enclosing type is prefixed, so "Inner" inside "Outer" matches
    /// "Outer.Inner". An empty name matches any candidate nested in an enclosing type, and a
    /// candidate shorter than name never matches.
    /// </summary>
    private static bool MatchesWithParentTypes(string name, string candidate, List<string> parentTypes)
    {
        if (candidate.Length < name.Length)
        {
            return false;
        }

        if (ProjectClass.IsNestedTypeReference(name, candidate))
        {
            return true;
        }

        if (parentTypes == null)
        {
            return false;
        }

        foreach (string parentType in parentTypes)
        {
            if (name.Length == 0)
            {
                if (StringHelper.StartsWith(candidate, parentType + "."))
                {
                    return true;
                }

                continue;
            }

            if (parentType + "." + name == candidate)
            {
                return true;
            }
        }

        return false;
    }

    // warns when the nullable value between start and end takes part in a comparison
    public static void CheckNullableComparison(string text, int start, int end)
    {
        // The nullable value occupies text from start to end. A warning is added only when an
        // ordering comparison is found on one side of it; a bitwise or arithmetic operator just
        // ends the search. Equality operators are not among those tested.
        char nextChar;
        if (end == text.Length)
        {
            nextChar = '\0';
        }
        else
        {
            nextChar = CSHelperClass.GetNextNonWhitespaceChar(text, end);
        }

        // Followed by '.', '[' or '(', the value only begins a longer member, index or call
        // expression, so no check is made.
        if (nextChar == '.' || nextChar == '[' || nextChar == '(')
        {
            return;
        }

        // Operators before the value are examined first. A single '&' or '|' is bitwise, while
        // "&&" and "||" are not.
        string textBefore = text.Substring(0, start).TrimEnd();
        bool isBitwise = false;
        bool isArithmetic = false;
        bool isComparison = false;
        if (StringHelper.EndsWith(textBefore, '&') && !StringHelper.EndsWith(textBefore, "&&"))
        {
            isBitwise = true;
        }
        else if (StringHelper.EndsWith(textBefore, '|') && !StringHelper.EndsWith(textBefore, "||"))
        {
            isBitwise = true;
        }
        else if (StringHelper.EndsWith(textBefore, '^'))
        {
            isBitwise = true;
        }
        else if (StringHelper.EndsWith(textBefore, '+') || StringHelper.EndsWith(textBefore, '-') ||
                 StringHelper.EndsWith(textBefore, '/') || StringHelper.EndsWith(textBefore, '*'))
        {
            isArithmetic = true;
        }
        else if (StringHelper.EndsWith(textBefore, ">=") || StringHelper.EndsWith(textBefore, "<=") ||
                 (StringHelper.EndsWith(textBefore, '<') && !StringHelper.EndsWith(textBefore, "<<")))
        {
            // "<=", ">=" and a '<' that is not part of "<<" are comparisons.
            isComparison = true;
        }
        else if (StringHelper.EndsWith(textBefore, '>'))
        {
            // A '>' before the value may close generic arguments, as in "Nullable<int> x". When
            // the text before its matching '<' ends in Nullable or optional, it is not a
            // comparison.
            int closeAngle = StringHelper.LastIndexOf(text, ">", start);
            int openAngle = ConversionClass.ReverseFindOpenBracket(text, closeAngle, BracketType.Angle);
            bool isGenericType = false;
            if (openAngle > -1)
            {
                string genericName = text.Substring(0, openAngle).TrimEnd();
                if (StringHelper.EndsWith(genericName, "Nullable") || StringHelper.EndsWith(genericName, "optional"))
                {
                    isGenericType = true;
                }
            }

            if (!isGenericType)
            {
                isComparison = true;
            }
        }

        // Operators after the value are examined only when none was found before it and the value
        // is not preceded by '.', ']' or ')'.
        if (end < text.Length && !isBitwise && !isComparison && !isArithmetic)
        {
            char previousChar;
            if (start == 0)
            {
                previousChar = '\0';
            }
            else
            {
                previousChar = CSHelperClass.GetPreviousNonWhitespaceChar(text, start - 1);
            }

            if (previousChar != '.' && previousChar != ']' && previousChar != ')')
            {
                string textAfter = text.Substring(end).TrimStart();
                if (StringHelper.StartsWith(textAfter, '&') && !StringHelper.StartsWith(textAfter, "&&"))
                {
                    isBitwise = true;
                }
                else if (StringHelper.StartsWith(textAfter, '|') && !StringHelper.StartsWith(textAfter, "||"))
                {
                    isBitwise = true;
                }
                else if (StringHelper.StartsWith(textAfter, '^'))
                {
                    isBitwise = true;
                }
                else if (StringHelper.StartsWith(textAfter, '+') || StringHelper.StartsWith(textAfter, '-') ||
                         StringHelper.StartsWith(textAfter, '/') || StringHelper.StartsWith(textAfter, '*'))
                {
                    isArithmetic = true;
                }
                else
                {
                    string comparisonOperator;
                    if (StringHelper.StartsWith(textAfter, ">="))
                    {
                        comparisonOperator = ">=";
                    }
                    else if (StringHelper.StartsWith(textAfter, '>'))
                    {
                        comparisonOperator = ">";
                    }
                    else if (StringHelper.StartsWith(textAfter, "<="))
                    {
                        comparisonOperator = "<=";
                    }
                    else if (StringHelper.StartsWith(textAfter, '<') && !StringHelper.StartsWith(textAfter, "<<"))
                    {
                        comparisonOperator = "<";
                    }
                    else
                    {
                        comparisonOperator = "";
                    }

                    if (comparisonOperator.Length > 0)
                    {
                        int operatorIndex = StringHelper.IndexOf(text, comparisonOperator, end);
                        string rightOperand = ExpressionHelper.GetRightOperand(text, operatorIndex + comparisonOperator.Length - 1, OperandBoundary.None).Trim();
                        // A comparison counts only when its right operand exists and is not the
                        // null literal, so "x > null" adds no warning.
                        if (rightOperand.Length > 0 && rightOperand != Constants.NullKeyword)
                        {
                            isComparison = true;
                        }
                    }
                }
            }
        }

        if (isComparison)
        {
            WarningsClass.AddWarning(WarningType.ComparisonInvolvingNullableTypeInstances);
        }
    }
}
