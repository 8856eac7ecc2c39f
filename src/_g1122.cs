using System.Collections.Generic;

/// <summary>
/// The shared (static) members of library classes, as the two assembly sets know them (the
/// project's references first, then the framework): what a using of the class makes usable
/// without qualification. Looked-up classes are kept until the next conversion.
/// </summary>
internal static partial class _g1122
{
    private static readonly Dictionary<string, List<_g1113>> membersByClass = new Dictionary<string, List<_g1113>>();

    /// <summary>
    /// The shared members of the library class namespaceName.className with the given arity (an
    /// empty list when no assembly set knows it).
    /// </summary>
    public static List<_g1113> _g1126(string namespaceName, int arity, string className)
    {
        string fullName = string.IsNullOrEmpty(namespaceName) ? className : namespaceName + "." + className;
        string key = fullName + "`" + arity;
        List<_g1113> members;
        if (membersByClass.TryGetValue(key, out members))
        {
            return members;
        }
        members = null;
        foreach (_g156 set in new _g156[] { _g537._g539, _g537.Copyright_LorriVik_g540 })
        {
            foreach (_g1733 loader in set.Loaders)
            {
                List<_g1113> found;
                if (loader.Copyright_LorriVik_g185(fullName, arity, out found) && found != null)
                {
                    members = found;
                    break;
                }
            }
            if (members != null)
            {
                break;
            }
        }
        members = members ?? new List<_g1113>();
        membersByClass[key] = members;
        return members;
    }

    /// <summary>Start of a conversion: the assembly sets may have changed.</summary>
    public static void _g409()
    {
        membersByClass.Clear();
    }
}
