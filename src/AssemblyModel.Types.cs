using System.Collections.Generic;

/// <summary>
/// A target type that an expression is converted to (the main version's g2137): the type of a
/// parameter a call argument is passed to, or the return type of the current method for a Return
/// value. The type is kept in three parts: name, generic part and array part.
/// C# and VB differ where an integral target takes a division: C# divides integers with "/",
/// VB with "\" ("/" always gives a Double there), so an argument or return value bound for an
/// integral type gets its top-level divisions rewritten.
/// </summary>
internal partial class _g2137
{
    /// <summary>The type name, for example "Integer" or "System.Int32".</summary>
    public string _g1452;
    /// <summary>The array part, for example "()"; "" for none.</summary>
    public string _g1453;
    /// <summary>The generic part, for example "(Of T)"; "" for none.</summary>
    public string _g1454;

    public _g2137(string typeName, string genericPart, string arrayPart)
    {
        _g1452 = typeName ?? "";
        _g1454 = genericPart ?? "";
        _g1453 = arrayPart ?? "";
    }

    public bool IsArray
    {
        get { return _g1453.Length > 0; }
    }

    /// <summary>
    /// True when the target is a numeric intrinsic type (no generic or array part), the only kind of
    /// target this conversion handles.
    /// </summary>
    public bool _g2139
    {
        get { return _g1454.Length == 0 && _g1453.Length == 0 && (IsIntegralTypeName(_g1452) || IsFloatingTypeName(_g1452)); }
    }

    /// <summary>
    /// Converts the expression for this target; true when it was changed. For an integral target
    /// each division outside brackets, strings and character literals becomes an integer division.
    /// Example: "a / b" passed to an Integer parameter becomes "a \ b".
    /// </summary>
    public bool _g2141(ref string expression)
    {
        if (expression == null || expression.IndexOf('/') == -1)
        {
            return false;
        }
        if (_g1454.Length > 0 || _g1453.Length > 0 || !IsIntegralTypeName(_g1452))
        {
            return false;
        }
        char[] text = expression.ToCharArray();
        bool changed = false;
        int depth = 0;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '"')
            {
                i = SkipStringLiteral(expression, i);
                continue;
            }
            if (c == '\'')
            {
                i = SkipCharLiteral(expression, i);
                continue;
            }
            if (c == '(' || c == '[' || c == '{')
            {
                depth++;
            }
            else if (c == ')' || c == ']' || c == '}')
            {
                depth--;
            }
            else if (c == '/' && depth == 0)
            {
                // "//" starts a comment and "/=" is an assignment; neither is a division.
                bool nextIsSlashOrEquals = i + 1 < text.Length && (text[i + 1] == '/' || text[i + 1] == '=');
                bool previousIsSlash = i > 0 && text[i - 1] == '/';
                if (!nextIsSlashOrEquals && !previousIsSlash)
                {
                    text[i] = '\\';
                    changed = true;
                }
            }
        }
        if (changed)
        {
            expression = new string(text);
        }
        return changed;
    }

    private static int SkipStringLiteral(string text, int start)
    {
        // A C# verbatim string (@"...") doubles its quotes, as a VB string does; a regular C#
        // string escapes them with a backslash.
        bool verbatim = start > 0 && text[start - 1] == '@';
        for (int i = start + 1; i < text.Length; i++)
        {
            if (text[i] == '\\' && !verbatim)
            {
                i++;
                continue;
            }
            if (text[i] == '"')
            {
                if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    i++;
                    continue;
                }
                return i;
            }
        }
        return text.Length - 1;
    }

    private static int SkipCharLiteral(string text, int start)
    {
        for (int i = start + 1; i < text.Length; i++)
        {
            if (text[i] == '\\')
            {
                i++;
                continue;
            }
            if (text[i] == '\'')
            {
                return i;
            }
        }
        return text.Length - 1;
    }

    private static readonly HashSet<string> IntegralTypeNames = new HashSet<string>
    {
        "int", "Integer", "System.Int32", "Int32",
        "long", "Long", "System.Int64", "Int64",
        "short", "Short", "System.Int16", "Int16",
        "byte", "Byte", "System.Byte",
        "sbyte", "SByte", "System.SByte",
        "uint", "UInteger", "System.UInt32", "UInt32",
        "ulong", "ULong", "System.UInt64", "UInt64",
        "ushort", "UShort", "System.UInt16", "UInt16"
    };

    private static readonly HashSet<string> FloatingTypeNames = new HashSet<string>
    {
        "double", "Double", "System.Double",
        "float", "Single", "System.Single",
        "decimal", "Decimal", "System.Decimal"
    };

    public static bool IsIntegralTypeName(string typeName)
    {
        return typeName != null && IntegralTypeNames.Contains(typeName.Trim());
    }

    public static bool IsFloatingTypeName(string typeName)
    {
        return typeName != null && FloatingTypeNames.Contains(typeName.Trim());
    }
}

/// <summary>
/// The type of a library member (the result type of a method): the three type parts plus where a
/// generic parameter sits in it, so that the type of a particular call can be worked out.
/// </summary>
internal partial class MemberResultType : _g2137
{
    /// <summary>Where the type is a generic parameter of the declaring type or the method.</summary>
    public Copyright_LorriVik_g750 _g61;

    public MemberResultType(string typeName, string genericPart, string arrayPart, Copyright_LorriVik_g750 genericPosition) : base(typeName, genericPart, arrayPart)
    {
        _g61 = genericPosition;
    }

    private bool IsGenericParameter
    {
        get { return _g61 != null && (_g61._g754 || _g61.Copyright_LorriVik_g755); }
    }

    /// <summary>True when the type is a delegate type known to the loaded libraries.</summary>
    public bool _g104
    {
        get
        {
            if (IsGenericParameter || _g1453.Length > 0)
            {
                return false;
            }
            return _g537.IsLibraryDelegate(_g1452, GenericArgumentCount(_g1454));
        }
    }

    /// <summary>True when a value of this type can be indexed: an array, or a type with an indexer.</summary>
    public bool Copyright_LorriVik_g2135
    {
        get
        {
            if (IsArray)
            {
                return true;
            }
            if (IsGenericParameter)
            {
                return false;
            }
            return _g537.LibraryIndexers(_g1452, GenericArgumentCount(_g1454)) != null;
        }
    }

    /// <summary>
    /// The type of this member in the given expression (a call or access ending with the member).
    /// When the type is a generic parameter of the method, the type arguments written in the
    /// expression are put in; when it is not generic the stored parts are returned. False when the
    /// type cannot be worked out from the expression alone.
    /// </summary>
    public bool _g1447(string expression, out string typeName, out string genericPart, out string arrayPart)
    {
        typeName = _g1452;
        genericPart = _g1454;
        arrayPart = _g1453;
        if (!IsGenericParameter)
        {
            return true;
        }
        string methodTypeArguments = ExplicitTypeArguments(expression);
        string name = _g1452;
        string arguments = _g1454;
        string suffix = _g1453;
        if (GenericTypeArguments.TrySubstituteTypeArguments("", _g61, methodTypeArguments, ref name, ref arguments, ref suffix))
        {
            typeName = name;
            genericPart = arguments;
            arrayPart = suffix;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The type of the expression when its result is indexed (indexed is true): the element type of
    /// an array, or the result of the type's indexer. Without an index it is the type itself.
    /// </summary>
    public bool _g1463(string expression, bool indexed, out string typeName, out string genericPart, out string arrayPart)
    {
        if (!_g1447(expression, out typeName, out genericPart, out arrayPart))
        {
            return false;
        }
        if (!indexed)
        {
            return true;
        }
        // One rank of an array, or the type's indexer (AssemblyModel.ResultUse.cs).
        return ElementType(ref typeName, ref genericPart, ref arrayPart);
    }

    private static int GenericArgumentCount(string genericPart)
    {
        return genericPart.Length == 0 ? 0 : GenericTypeArguments.CountTypeArguments(genericPart);
    }

    /// <summary>
    /// The explicit type arguments of the last call in the expression: "(Of X)" or "&lt;X&gt;" right
    /// after the last member name; "" when there are none.
    /// </summary>
    private static string ExplicitTypeArguments(string expression)
    {
        if (expression == null)
        {
            return "";
        }
        int ofIndex = expression.LastIndexOf("(Of ", System.StringComparison.Ordinal);
        if (ofIndex > -1)
        {
            int close = _g233._g238(expression, ofIndex, _g231.Round);
            if (close > ofIndex)
            {
                return expression.Substring(ofIndex, close - ofIndex + 1);
            }
        }
        int open = expression.LastIndexOf('<');
        if (open > -1)
        {
            int close = expression.IndexOf('>', open);
            if (close > open)
            {
                return expression.Substring(open, close - open + 1);
            }
        }
        return "";
    }
}
