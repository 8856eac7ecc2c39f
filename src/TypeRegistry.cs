using System.Collections.Generic;

/// <summary>
/// The types declared in the code being converted, as the symbol passes (CodeDetails, g405) find
/// them: one TypeDetails per class, structure, interface and enum, filed under its short name
/// (several types may share a short name: other namespaces, nesting or arity). The Types pass adds
/// them, the BaseClasses pass adds their base types and interfaces.
/// </summary>
internal partial class TypeRegistry
{
    private static readonly Dictionary<string, List<TypeDetails>> typesByName = new Dictionary<string, List<TypeDetails>>();

    /// <summary>Files the type under its short name (the name without qualifier and type arguments).</summary>
    public static void Add(string typeName, TypeDetails details)
    {
        string key = KeyOf(typeName);
        List<TypeDetails> types;
        if (!typesByName.TryGetValue(key, out types))
        {
            types = new List<TypeDetails>();
            typesByName.Add(key, types);
        }
        types.Add(details);
        // The main version's symbol table keeps the declared types too (its member lookups and
        // renames need them), and which type a nested type belongs to.
        _g2191.RegisterType(details.FullName, details.Arity, details.SymbolKind, null);
        int dotIndex = details.FullName.LastIndexOf('.');
        if (dotIndex > 0)
        {
            string parentName = details.FullName.Substring(0, dotIndex);
            if (FindByFullName(parentName) != null)
            {
                _g2191.RegisterNestedType(parentName, details.Name);
            }
        }
    }

    /// <summary>
    /// The type whose body the symbol pass is reading: the registered type whose full name is the
    /// current scope name (namespace and enclosing types), or null.
    /// </summary>
    public static TypeDetails CurrentType
    {
        get
        {
            string scopeName = TypeContext.ScopeName;
            if (scopeName.Length == 0)
            {
                return null;
            }
            return FindByFullName(scopeName);
        }
    }

    /// <summary>The type registered with exactly this full name, or null.</summary>
    public static TypeDetails FindByFullName(string fullName)
    {
        List<TypeDetails> types;
        if (typesByName.TryGetValue(KeyOf(fullName), out types))
        {
            foreach (TypeDetails details in types)
            {
                if (details.FullName == fullName)
                {
                    return details;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The type with this name (full or partly qualified, as written in code) and this number of
    /// type parameters, or null.
    /// </summary>
    public static TypeDetails FindType(string typeName, int arity)
    {
        List<TypeDetails> types;
        if (typeName.Length == 0 || !typesByName.TryGetValue(KeyOf(typeName), out types))
        {
            return null;
        }
        string name = StatementText.GetNameWithoutTypeArguments(typeName);
        TypeDetails found = NameLookup.Find<TypeDetails>(name, arity, types);
        if (found != null)
        {
            return found;
        }
        // While the symbol passes scan, the namespace and imports of the name lookup are not set:
        // the name is then tried from the current scope outwards ("Outer.Inner", "NS.Outer"...),
        // and a name that only one declared type has is that type.
        string scope = TypeContext.ScopeName;
        while (true)
        {
            string candidate = scope.Length > 0 ? scope + "." + name : name;
            foreach (TypeDetails details in types)
            {
                if (details.Arity == arity && details.FullName == candidate)
                {
                    return details;
                }
            }
            int dotIndex = scope.LastIndexOf('.');
            if (scope.Length == 0)
            {
                break;
            }
            scope = dotIndex > -1 ? scope.Substring(0, dotIndex) : "";
        }
        TypeDetails single = null;
        foreach (TypeDetails details in types)
        {
            if (details.Arity == arity && (details.FullName == name || StringExtensions.EndsWithExact(details.FullName, "." + name)))
            {
                if (single != null)
                {
                    return null;
                }
                single = details;
            }
        }
        return single;
    }

    /// <summary>
    /// Finds a type by the name as written, e.g. "Shape" or "Dictionary&lt;K, V&gt;": the arity is
    /// the number of type arguments written.
    /// </summary>
    public static bool TryGetType(string typeName, out TypeDetails details)
    {
        string name, typeArguments;
        GenericTypeArguments.SplitTypeName(typeName.Trim(), out name, out typeArguments);
        details = FindType(name, typeArguments.Length > 0 ? GenericTypeArguments.CountTypeArguments(typeArguments) : 0);
        return details != null;
    }

    /// <summary>True when a declared type has this short name (any namespace, any arity).</summary>
    public static bool IsDeclaredTypeName(string typeName)
    {
        return typesByName.ContainsKey(KeyOf(typeName));
    }

    /// <summary>
    /// Puts the targets of using aliases in place of the aliases ("using WF = System.Windows.Forms;"
    /// makes "WF.Form" read "System.Windows.Forms.Form"). Only whole words outside string literals
    /// that are not member names (no dot before them) are replaced.
    /// </summary>
    public static void ApplyAliases(ref string line, Dictionary<string, string> aliases)
    {
        if (aliases.Count == 0)
        {
            return;
        }
        foreach (KeyValuePair<string, string> alias in aliases)
        {
            if (line.IndexOf(alias.Key, System.StringComparison.Ordinal) == -1)
            {
                continue;
            }
            // The using directive that declares the alias keeps its own name.
            if (StringFunctions.StartsWithWord(line.TrimStart(), Keywords.CSUsing, false, true) && line.IndexOf('=') > -1)
            {
                continue;
            }
            StringFunctions.ReplaceWordNotMember(ref line, alias.Key + "::", alias.Value + ".", true, true, true);
            StringFunctions.ReplaceWordNotMember(ref line, alias.Key, alias.Value, true, false, true);
        }
    }

    /// <summary>Forgets every declared type (before a new conversion).</summary>
    public static void Clear()
    {
        typesByName.Clear();
    }

    /// <summary>The key a type is filed under: its last name part without type arguments.</summary>
    private static string KeyOf(string typeName)
    {
        return CharacterExtensionMethods.LastIdentifier(StatementText.GetNameWithoutTypeArguments(typeName));
    }
}

/// <summary>
/// One type declared in the code being converted: its names, kind, modifiers, type parameters and
/// the base types (base class first, then interfaces) the BaseClasses pass finds.
/// </summary>
internal partial class TypeDetails : NamedElement
{
    public string Name { get; private set; }
    /// <summary>The name qualified with its namespace and enclosing types.</summary>
    public string FullName { get; private set; }
    public TypeKind Category { get; private set; }
    public bool IsPartial { get; private set; }
    /// <summary>The access modifier(s) as written ("public", "protected internal"), or "".</summary>
    public string Access { get; private set; }
    public bool IsStatic { get; private set; }
    public List<string> TypeParameters { get; private set; }
    public int Arity { get { return TypeParameters == null ? 0 : TypeParameters.Count; } }
    /// <summary>The base class (when there is one) and the implemented or inherited interfaces.</summary>
    public List<BaseTypeInfo> BaseTypes { get; private set; }
    public BaseTypeInfo BaseClass { get; private set; }
    public List<BaseTypeInfo> Interfaces { get; private set; }

    string NamedElement.Name { get { return FullName; } }
    int NamedElement.ScopeIndex { get { return Arity; } }

    public TypeDetails(string name, string fullName, TypeKind category, bool isPartial, string access, bool isStatic, List<string> typeParameters)
    {
        Name = name;
        FullName = fullName;
        Category = category;
        IsPartial = isPartial;
        Access = access ?? "";
        IsStatic = isStatic;
        TypeParameters = typeParameters ?? new List<string>();
        BaseTypes = new List<BaseTypeInfo>();
        Interfaces = new List<BaseTypeInfo>();
    }

    /// <summary>The kind the main version's symbol table (_g2176) gives the type.</summary>
    public _g2176.Kind SymbolKind
    {
        get
        {
            switch (Category)
            {
                case TypeKind.StructType:
                    return _g2176.Kind.Structure;
                case TypeKind.InterfaceType:
                    return _g2176.Kind.Interface;
                case TypeKind.EnumType:
                    return _g2176.Kind.Enum;
                default:
                    // A static class becomes a VB module.
                    return IsStatic ? _g2176.Kind.Module : _g2176.Kind.Class;
            }
        }
    }

    /// <summary>Another part of the type was declared partial.</summary>
    public void MarkPartial()
    {
        IsPartial = true;
    }

    /// <summary>The access written on another part of a partial type.</summary>
    public void SetAccess(string access)
    {
        Access = access;
    }

    /// <summary>Records the base class once (partial parts may each name it).</summary>
    public void AddBaseClass(BaseTypeInfo baseClass)
    {
        if (BaseClass != null && BaseClass.Name == baseClass.Name)
        {
            return;
        }
        if (BaseClass != null)
        {
            BaseTypes.Remove(BaseClass);
        }
        BaseClass = baseClass;
        BaseTypes.Insert(0, baseClass);
        RegisterBase(baseClass);
    }

    /// <summary>Records an implemented (or, for an interface, inherited) interface once.</summary>
    public void AddInterface(BaseTypeInfo implemented)
    {
        foreach (BaseTypeInfo existing in Interfaces)
        {
            if (existing.Name == implemented.Name && existing.TypeArguments == implemented.TypeArguments)
            {
                return;
            }
        }
        Interfaces.Add(implemented);
        BaseTypes.Add(implemented);
        RegisterBase(implemented);
    }

    /// <summary>The symbol table (_g2191) learns the base type as written ("Base", "NS.IFoo").</summary>
    private void RegisterBase(BaseTypeInfo baseType)
    {
        _g2191.RegisterType(FullName, Arity, SymbolKind, new List<string> { baseType.Name });
    }
}
