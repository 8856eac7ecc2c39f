// The records of the main version's assembly model (_g87, _g1733, _g152): what one loaded library
// type, member, indexer, event or delegate looks like once reflection has read it. Their numbered
// names are those the assembly model uses; the readable comments say what each field holds.

global using Copyright_LorriVik_g530 = _g530;
global using Copyright_LorriVik_g80 = _g80;

using System.Collections.Generic;

/// <summary>
/// One library type: full name and generic count (how _g1378._g1428 tells same-named types apart),
/// its base type (one level only) and interfaces, the names of its public nested types, its static
/// members, its overridable members and its events.
/// </summary>
internal partial class _g208 : _g1547
{
    private readonly string fullName;
    private readonly int genericCount;

    /// <summary>Static (shared) members of the type, as recorded while its members are read.</summary>
    public List<_g1113> _g211 = new List<_g1113>();
    /// <summary>Short names of the public nested types.</summary>
    public List<string> _g212 = new List<string>();
    /// <summary>The base type, recorded without its own base or interfaces; null for none.</summary>
    public _g208 _g213;
    /// <summary>The interfaces; null when the type has none (or is an enum).</summary>
    public HashSet<Copyright_LorriVik_g1230> _g214;
    /// <summary>Members of an unsealed class that a derived class may override, by name.</summary>
    public Dictionary<string, _g208._g218> _g217 = new Dictionary<string, _g208._g218>();
    /// <summary>Events by name, with their handler type.</summary>
    public Dictionary<string, _g208._g223> _g222 = new Dictionary<string, _g208._g223>();

    public _g208(string fullName, int genericCount, _g208 baseType, HashSet<Copyright_LorriVik_g1230> interfaces)
    {
        this.fullName = fullName;
        this.genericCount = genericCount;
        _g213 = baseType;
        _g214 = interfaces;
    }

    public string _g216 { get { return fullName; } }
    public int Copyright_LorriVik_g215 { get { return genericCount; } }

    /// <summary>
    /// An overridable member name: how often it was seen (overloads and accessors raise the count)
    /// and the flags of its first sighting.
    /// </summary>
    internal partial class _g218
    {
        public int _g219;
        public bool _g220;
        public bool _g54;
        public bool _g221;

        public _g218(int count, bool isFinal, bool isStatic, bool isProperty)
        {
            _g219 = count;
            _g220 = isFinal;
            _g54 = isStatic;
            _g221 = isProperty;
        }
    }

    /// <summary>An event's handler type: its name and its generic part.</summary>
    internal partial class _g223
    {
        public string _g1232;
        public string _g1233;

        public _g223(string handlerType, string handlerTypeArguments)
        {
            _g1232 = handlerType;
            _g1233 = handlerTypeArguments;
        }

        /// <summary>The handler type as written, for example "EventHandler(Of T)".</summary>
        public override string ToString()
        {
            return _g1232 + _g1233;
        }
    }
}

/// <summary>
/// A delegate type of a library: its name and generic count, whether Invoke returns nothing, the
/// VB parameter list of Invoke ("ByVal a As X, ByVal b As Y") and its parameter counts.
/// </summary>
internal partial class _g1729 : _g1547, NamedElement
{
    private readonly string fullName;
    private readonly int genericCount;
    /// <summary>The number of Invoke parameters.</summary>
    public int _g1730;
    /// <summary>The number of Invoke parameters that are not optional.</summary>
    public int _g1731;
    /// <summary>The VB parameter list of Invoke.</summary>
    public string _g1732;
    /// <summary>True when Invoke returns nothing (a Sub delegate).</summary>
    public bool _g363;

    public _g1729(string fullName, bool returnsValue, string signature, int genericCount, int parameterCount, int requiredCount)
    {
        this.fullName = fullName;
        this.genericCount = genericCount;
        _g363 = !returnsValue;
        _g1732 = signature;
        _g1730 = parameterCount;
        _g1731 = requiredCount;
    }

    public string _g216 { get { return fullName; } }
    public int Copyright_LorriVik_g215 { get { return genericCount; } }
    string NamedElement.Name { get { return fullName; } }
    int NamedElement.ScopeIndex { get { return genericCount; } }
}

/// <summary>The indexers of one type (its full name and generic count), one entry per indexed property.</summary>
internal partial class _g527 : _g1547, NamedElement
{
    private readonly string fullName;
    private readonly int genericCount;
    public List<_g519> _g528 = new List<_g519>();

    public _g527(string fullName, int genericCount)
    {
        this.fullName = fullName;
        this.genericCount = genericCount;
    }

    public void _g529(_g519 indexer)
    {
        _g528.Add(indexer);
    }

    public string _g216 { get { return fullName; } }
    public int Copyright_LorriVik_g215 { get { return genericCount; } }
    string NamedElement.Name { get { return fullName; } }
    int NamedElement.ScopeIndex { get { return genericCount; } }
}

/// <summary>
/// One indexed property: its name, the least and most index arguments, its result type, the
/// position of the result among the type's generic parameters (-1 when the result is not one),
/// whether the last index is a ParamArray, and whether it is a plain default property recorded as
/// a one-argument indexer.
/// </summary>
internal partial class _g519
{
    public string _g53;
    public int _g521;
    public int Copyright_LorriVik_g520;
    public string _g523;
    public int Copyright_LorriVik_g525;
    public bool _g522;
    public bool _g526;

    public _g519(string name, int minArguments, int maxArguments, string resultType, int genericPosition, bool isParamArray, bool isDefaultProperty)
    {
        _g53 = name;
        _g521 = minArguments;
        Copyright_LorriVik_g520 = maxArguments;
        _g523 = resultType;
        Copyright_LorriVik_g525 = genericPosition;
        _g522 = isParamArray;
        _g526 = isDefaultProperty;
    }
}

/// <summary>A generic type that implements IEnumerable(Of T): name and generic count.</summary>
internal partial class _g530 : _g1547, NamedElement
{
    private readonly string fullName;
    private readonly int genericCount;

    public _g530(string fullName, int genericCount)
    {
        this.fullName = fullName;
        this.genericCount = genericCount;
    }

    public string _g216 { get { return fullName; } }
    public int Copyright_LorriVik_g215 { get { return genericCount; } }
    string NamedElement.Name { get { return fullName; } }
    int NamedElement.ScopeIndex { get { return genericCount; } }
}

/// <summary>
/// How a member may be called, as ReplacementMatcher checks an occurrence against it: whether it
/// returns a value, is a property (no argument list), is a constructor call, takes parameters,
/// the most and least arguments, whether the last parameter is a ParamArray, whether it is static,
/// and the array suffix of its type.
/// </summary>
internal partial class _g80
{
    public bool _g58;
    public bool _g221;
    public bool _g837;
    public bool _g838;
    public int _g839;
    public int _g521;
    public bool _g522;
    public bool IsStatic;
    public string Copyright_LorriVik_g840 = "";

    public _g80(bool returnsValue, bool isProperty, bool isConstructor, bool hasParameters, int maxArguments, int minArguments, bool isParamArray, bool isStatic)
    {
        _g58 = returnsValue;
        _g221 = isProperty;
        _g837 = isConstructor;
        _g838 = hasParameters;
        _g839 = maxArguments;
        _g521 = minArguments;
        _g522 = isParamArray;
        IsStatic = isStatic;
    }
}

/// <summary>
/// An event of a library type (kept by the type's short name): event name, declaring type, handler
/// type and its generic part, and the Invoke shape of the handler.
/// </summary>
internal partial class _g1231
{
    public string _g53;
    public string Copyright_LorriVik_g55;
    public string _g1232;
    public string _g1233;
    public Copyright_LorriVik_g80 _g62;

    public _g1231(string name, string declaringType, string handlerType, string handlerTypeArguments, Copyright_LorriVik_g80 signature)
    {
        _g53 = name;
        Copyright_LorriVik_g55 = declaringType;
        _g1232 = handlerType;
        _g1233 = handlerTypeArguments;
        _g62 = signature;
    }
}

/// <summary>
/// A library method with overloads that differ in a convertible parameter: what _g1733._g191
/// needs to pick the overload that fits a call and to convert its arguments.
/// </summary>
internal partial class _g1224
{
    public string Copyright_LorriVik_g1225;
    public string _g1227;
    public string _g1226;
    public bool _g56;
    public bool _g58;
    public bool _g54;
    public bool ReturnsArray;
    public int _g1228;
    public int _g64;
    public List<_g1792> Copyright_LorriVik_g65;
    public bool _g1229;
    public bool _g522;
    public Copyright_LorriVik_g80 _g62;

    public _g1224(string name, string shortTypeName, string fullTypeName, bool isGenericType, bool returnsValue, bool isStatic, bool returnsArray, int parameterCount, int requiredCount, List<_g1792> parameters, bool differsInConvertibleTypes, bool hasParamArray)
    {
        Copyright_LorriVik_g1225 = name;
        _g1227 = shortTypeName;
        _g1226 = fullTypeName;
        _g56 = isGenericType;
        _g58 = returnsValue;
        _g54 = isStatic;
        ReturnsArray = returnsArray;
        _g1228 = parameterCount;
        _g64 = requiredCount;
        Copyright_LorriVik_g65 = parameters;
        _g1229 = differsInConvertibleTypes;
        _g522 = hasParamArray;
        _g62 = new _g80(returnsValue, false, false, parameterCount > 0, parameterCount, requiredCount, hasParamArray, isStatic);
    }
}

/// <summary>
/// One library member (field, property or method) of a type: its name and kind, the type that
/// declares it, its result type, its parameters and how it may be called.
/// </summary>
internal partial class _g1722
{
    /// <summary>The member name ("@" prefixed when it is a VB keyword).</summary>
    public string _g72;
    /// <summary>The full name of the type it was read from.</summary>
    public string _g73;
    /// <summary>The name of its type (the return type of a method; "" for a Sub).</summary>
    public string _g74;
    public bool Copyright_LorriVik_g75;
    public _g1548 _g76;
    public bool _g77;
    /// <summary>True when the member is a method that returns a value.</summary>
    public bool _g79;
    public Copyright_LorriVik_g80 Copyright_LorriVik_g80;
    /// <summary>Parameter count (the receiver of an extension method excluded).</summary>
    public int _g81;
    /// <summary>Count of parameters that are not optional and not a ParamArray.</summary>
    public int _g82;
    public List<_g1792> _g83;
    /// <summary>True when the declaring type is generic.</summary>
    public bool _g84;
    public int Copyright_LorriVik_g85;
    public List<string> _g86;
    public bool IsProtected;
    public bool IsFinal;
    public bool IsProjectAssemblyMember;
    /// <summary>For properties: whether they can be written.</summary>
    public bool _g1726;
    /// <summary>For properties: whether they can be read.</summary>
    public bool _g1727;
    /// <summary>The member's type (result type of a method), null for a Sub.</summary>
    public MemberResultType _g1728;

    public _g1722(_g1548 kind, string name, string typeName, bool isProtected, bool isStatic, bool isFinal, bool isInherited, string declaringType, bool isGenericType, int genericCount, string typeArguments, string arraySuffix, int parameterCount, int requiredCount, List<string> parameterSignatures, List<_g1792> parameters, Copyright_LorriVik_g750 genericPosition, bool returnsValue, bool canRead, bool canWrite, bool isProjectAssembly)
    {
        _g76 = kind;
        _g72 = name;
        _g74 = typeName;
        IsProtected = isProtected;
        Copyright_LorriVik_g75 = isStatic;
        IsFinal = isFinal;
        _g77 = isInherited;
        _g73 = declaringType;
        _g84 = isGenericType;
        Copyright_LorriVik_g85 = genericCount;
        _g81 = parameterCount;
        _g82 = requiredCount;
        _g86 = parameterSignatures;
        _g83 = parameters;
        _g79 = returnsValue;
        _g1727 = canRead;
        _g1726 = canWrite;
        IsProjectAssemblyMember = isProjectAssembly;
        bool hasParamArray = parameters != null && parameters.Count > 0 && parameters[parameters.Count - 1]._g1798;
        Copyright_LorriVik_g80 = new _g80(returnsValue || kind != _g1548.Methods, kind == _g1548.Properties, false, parameterCount > 0, parameterCount, requiredCount, hasParamArray, isStatic);
        Copyright_LorriVik_g80.Copyright_LorriVik_g840 = arraySuffix;
        // Fields and properties always have a type; a method has one only when it returns a value.
        if (typeName != null && typeName.Length > 0 && (kind != _g1548.Methods || returnsValue))
        {
            _g1728 = new MemberResultType(typeName, typeArguments, arraySuffix, genericPosition);
        }
    }

    /// <summary>True when the member has a result type (_g1728 is set).</summary>
    public bool _g78
    {
        get { return _g1728 != null; }
    }
}
