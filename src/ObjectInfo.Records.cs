/// <summary>
/// A cached answer of ObjectInfo.GetExpressionTypeInfo: type name, type arguments and array suffix.
/// </summary>
internal partial class TypeNameClass
{
    public string typeName;
    public string typeArguments;
    public string conversionCode;

    public TypeNameClass(string typeName, string typeArguments, string conversionCode)
    {
        this.typeName = typeName;
        this.typeArguments = typeArguments;
        this.conversionCode = conversionCode;
    }
}

/// <summary>
/// A member name whose result has a known basic type, as in ObjectInfo.Int32PropertiesAdvanced
/// ("Count" is Int, "ToInt64" is Long).
/// </summary>
internal partial class ObjectProperty
{
    public string Name;
    public BasicType Type;
    /// <summary>When set, the name must follow a qualifier ("x.Count"), not stand alone.</summary>
    public bool RequiresQualifier;

    public ObjectProperty(string name, BasicType type, bool requiresQualifier)
    {
        Name = name;
        Type = type;
        RequiresQualifier = requiresQualifier;
    }

    /// <summary>True when the text (the part before a call's bracket) names this member.</summary>
    public bool IsMatch(string text, out BasicType type)
    {
        text = text.TrimEnd();
        if (StringExtensions.EndsWithExact(text, "." + Name) || (!RequiresQualifier && text == Name))
        {
            type = Type;
            return true;
        }

        type = BasicType.None;
        return false;
    }
}

/// <summary>
/// An entry that ObjectInfo.FindByTypeName can match: a full type name and its generic arity
/// (the main version passes the arity where the readable code says scope index; -1 matches any).
/// </summary>
internal partial interface NamedElement
{
    string Name { get; }
    int ScopeIndex { get; }
}
