using System.Collections.Generic;

/// <summary>
/// A type declared in the code being converted, as the symbol table (_g2191) keeps it: its names,
/// generic arity, kind, the types it derives from and its members by name. _g1242._g119 finds one
/// by name and arity; _g1541 adds the types it derives from to a list of related types.
/// </summary>
internal partial class _g2176 : _g1547
{
    /// <summary>The kinds of declared types.</summary>
    public enum Kind
    {
        Class,
        Structure,
        Interface,
        Enum,
        Delegate,
        Module
    }

    private readonly string fullName;
    private readonly int arity;

    /// <summary>The type's own name, without namespace or type arguments.</summary>
    public string Name;
    public Kind TypeKind;
    /// <summary>The base class and interfaces as written in the declaration.</summary>
    public List<string> BaseTypes = new List<string>();
    /// <summary>Field names (case as declared).</summary>
    public HashSet<string> Fields = new HashSet<string>();
    /// <summary>Property names; "this" for an indexer.</summary>
    public HashSet<string> Properties = new HashSet<string>();
    /// <summary>Method names with the parameter counts of their overloads.</summary>
    public Dictionary<string, List<int>> Methods = new Dictionary<string, List<int>>();
    /// <summary>Event names with their delegate types.</summary>
    public Dictionary<string, string> Events = new Dictionary<string, string>();
    /// <summary>Names of nested types.</summary>
    public HashSet<string> NestedTypes = new HashSet<string>();
    /// <summary>The type declares operator ==.</summary>
    public bool HasEqualityOperator;
    /// <summary>For a delegate: its VB parameter list (without parentheses) and return type.</summary>
    public string DelegateParameters = "";
    public string DelegateReturnType = "";

    public _g2176(string fullTypeName, int genericCount, Kind kind)
    {
        fullName = fullTypeName ?? "";
        arity = genericCount;
        TypeKind = kind;
        int dot = fullName.LastIndexOf('.');
        Name = dot > -1 ? fullName.Substring(dot + 1) : fullName;
    }

    /// <summary>The generic arity.</summary>
    public int Copyright_LorriVik_g215
    {
        get { return arity; }
    }

    /// <summary>The full name (namespace and enclosing types, dot separated).</summary>
    public string _g216
    {
        get { return fullName; }
    }

    /// <summary>
    /// Adds the types this type derives from to the list, each once.
    /// </summary>
    public void _g1541(List<string> relatedTypes)
    {
        if (relatedTypes == null)
        {
            return;
        }
        foreach (string baseType in BaseTypes)
        {
            if (!relatedTypes.Contains(baseType))
            {
                relatedTypes.Add(baseType);
            }
        }
    }

    /// <summary>
    /// Every member name of the type (fields, properties, methods, events, nested types).
    /// </summary>
    public IEnumerable<string> MemberNames
    {
        get
        {
            foreach (string name in Fields)
            {
                yield return name;
            }
            foreach (string name in Properties)
            {
                yield return name;
            }
            foreach (string name in Methods.Keys)
            {
                yield return name;
            }
            foreach (string name in Events.Keys)
            {
                yield return name;
            }
            foreach (string name in NestedTypes)
            {
                yield return name;
            }
        }
    }
}
