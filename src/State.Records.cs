using System.Collections.Generic;

/// <summary>
/// A named element found by type name and scope index (readable name NamedElement): reference
/// records, scopes and the assembly type records all expose their scope index or generic arity as
/// Copyright_LorriVik_g215 and their (full) name as _g216, and ObjectInfo looks them up by these two.
/// </summary>
internal partial interface _g1547
{
    int Copyright_LorriVik_g215 { get; }
    string _g216 { get; }
}

/// <summary>
/// How a second position relates to a first one in bracket nesting (DelimiterHelper.CompareScope).
/// </summary>
internal enum _g232
{
    SameScope,
    SecondIsOutsideOfFirst,
    SecondIsNestedWithinFirst
}

/// <summary>
/// A member shared by a library type (static field, property or method) as collected from an
/// assembly: name, kind and parameter counts.
/// </summary>
internal partial class _g1113
{
    public string _g216;
    public bool _g1114;   // field
    public bool _g1115;   // property
    public bool _g1116;   // returns a value
    public bool _g1117;   // has parameters
    public int _g1118;    // parameter count
    public int _g1119;    // required (non-optional) parameter count
    public bool _g1120;   // extension method
    public bool _g1121;   // returns an array

    public _g1113(string name, bool isField, bool isProperty, bool hasReturn, bool hasParameters, int parameterCount, int requiredCount, bool isExtension, bool returnsArray)
    {
        _g216 = name;
        _g1114 = isField;
        _g1115 = isProperty;
        _g1116 = hasReturn;
        _g1117 = hasParameters;
        _g1118 = parameterCount;
        _g1119 = requiredCount;
        _g1120 = isExtension;
        _g1121 = returnsArray;
    }
}

/// <summary>
/// An implemented interface of a library type: full name and generic arity. Two entries with the
/// same name and arity are equal, so a set of them holds each interface once.
/// </summary>
internal partial class Copyright_LorriVik_g1230 : _g1547
{
    private readonly string fullName;
    private readonly int genericCount;

    public Copyright_LorriVik_g1230(string fullName, int genericCount)
    {
        this.fullName = fullName;
        this.genericCount = genericCount;
    }

    public int Copyright_LorriVik_g215 { get { return genericCount; } }
    public string _g216 { get { return fullName; } }

    public override bool Equals(object obj)
    {
        Copyright_LorriVik_g1230 other = obj as Copyright_LorriVik_g1230;
        return other != null && other.genericCount == genericCount && other.fullName == fullName;
    }

    public override int GetHashCode()
    {
        return (fullName ?? "").GetHashCode() ^ genericCount;
    }
}

/// <summary>
/// Collection helpers: a list-valued dictionary and list copies.
/// </summary>
internal static partial class _g259
{
    /// <summary>
    /// Adds item to the list stored under key, creating the list on first use.
    /// </summary>
    public static void Copyright_LorriVik_g260<T>(Dictionary<string, List<T>> items, T item, string key)
    {
        List<T> list;
        if (!items.TryGetValue(key, out list))
        {
            list = new List<T>();
            items.Add(key, list);
        }
        list.Add(item);
    }

    /// <summary>
    /// Copies a list. With a cloner each element is copied through it; without one the elements
    /// are shared. A null list gives null.
    /// </summary>
    public static List<T> _g261<T>(List<T> original, System.Func<T, T> cloner)
    {
        return original.Clone(cloner);
    }

    /// <summary>
    /// Copies a stack, keeping its order (top stays on top); elements go through the cloner when
    /// one is given.
    /// </summary>
    public static Stack<T> _g261<T>(Stack<T> original, System.Func<T, T> cloner)
    {
        return original.Clone(cloner);
    }
}

/// <summary>
/// The names registered under one namespace (ImportRegistry). A generic name registered as
/// "Name`N" is also found under "Name"; the stored spelling is what _g963 gives back.
/// </summary>
internal partial class _g957
{
    private readonly Dictionary<string, string> names = new Dictionary<string, string>();

    public void _g958(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        if (!names.ContainsKey(name))
        {
            names.Add(name, name);
        }
        int tick = name.IndexOf('`');
        if (tick > 0)
        {
            string plain = name.Substring(0, tick);
            if (!names.ContainsKey(plain))
            {
                names.Add(plain, name);
            }
        }
    }

    public bool _g961(string name)
    {
        return name != null && names.ContainsKey(name);
    }

    public string _g963(string name)
    {
        string stored;
        return name != null && names.TryGetValue(name, out stored) ? stored : "";
    }
}
