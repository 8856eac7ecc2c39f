using System.Collections.Generic;
using System.Text;

/// <summary>
/// A set of loaded assemblies (the main version's g156): the list of _g1733 loaders, and the
/// line conversions of the main pass run over all of them. For each member name reached through a
/// dot in the line, every loader of the set is asked in turn; the first one that knows the member
/// at that position converts it. _g537._g539 (the project's own references, SourceFileSet) and
/// _g537.g540 (the framework assemblies, _g198) are the two sets.
/// </summary>
internal partial class _g156
{
    /// <summary>The loaders of the set, in load order.</summary>
    protected List<_g1733> _g157 = new List<_g1733>();

    /// <summary>The loaders of the set, in load order.</summary>
    public IReadOnlyList<_g1733> Loaders
    {
        get { return _g157; }
    }

    /// <summary>True when the loader belongs to this set.</summary>
    public bool Contains(_g1733 loader)
    {
        return _g157.Contains(loader);
    }

    /// <summary>Empties the set: the next conversion loads its assemblies again.</summary>
    public virtual void _g158()
    {
        _g157.Clear();
    }

    /// <summary>
    /// The indexers of every loader in the set, by short type name. Built anew on each call from
    /// the loaders' own tables, so it reflects every loader that has run its first pass.
    /// </summary>
    public Dictionary<string, List<_g527>> _g128
    {
        get
        {
            Dictionary<string, List<_g527>> indexers = new Dictionary<string, List<_g527>>();
            foreach (_g1733 loader in _g157)
            {
                foreach (KeyValuePair<string, List<_g527>> entry in loader._g128)
                {
                    List<_g527> groups;
                    if (!indexers.TryGetValue(entry.Key, out groups))
                    {
                        groups = new List<_g527>();
                        indexers.Add(entry.Key, groups);
                    }
                    groups.AddRange(entry.Value);
                }
            }
            return indexers;
        }
    }

    /// <summary>Adds the extension methods that all loaders collected to the types of each loader.</summary>
    public void _g178()
    {
        foreach (_g1733 loader in _g157.ToArray())
        {
            if (App._g21)
            {
                return;
            }
            loader._g178();
        }
    }

    /// <summary>True when a loader knows the type as an interface with this many type parameters.</summary>
    public bool _g172(string typeName, int genericCount)
    {
        foreach (_g1733 loader in _g157)
        {
            if (loader._g172(typeName, genericCount))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when a loader finds the member (event or property when isProperty) in the interface or
    /// its base interfaces; interfaceName is the interface that declares it.
    /// </summary>
    public bool _g176(string typeName, string memberName, int genericCount, out string interfaceName, bool isProperty)
    {
        foreach (_g1733 loader in _g157)
        {
            if (loader._g176(typeName, memberName, genericCount, out interfaceName, isProperty))
            {
                return true;
            }
        }
        interfaceName = "";
        return false;
    }

    /// <summary>True when a loader knows the delegate type.</summary>
    public bool IsDelegate(string fullName, int genericCount)
    {
        foreach (_g1733 loader in _g157)
        {
            if (loader._g104(fullName, genericCount))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The indexers of the type from the first loader that knows any, else null.</summary>
    public List<_g519> Indexers(string fullName, int genericCount)
    {
        foreach (_g1733 loader in _g157)
        {
            List<_g519> indexers = loader._g127(fullName, genericCount);
            if (indexers != null)
            {
                return indexers;
            }
        }
        return null;
    }

    /// <summary>True when a loader has a type of this short name (any namespace, any arity).</summary>
    public bool IsKnownTypeName(string shortName)
    {
        foreach (_g1733 loader in _g157)
        {
            if (loader._g122(shortName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Rewrites indexed-property accessor calls ("get_Items(i)") of every loader's types.</summary>
    public void _g177(ref string line)
    {
        foreach (_g1733 loader in _g157)
        {
            if (App._g21)
            {
                return;
            }
            loader._g177(ref line);
        }
    }

    /// <summary>Converts event subscriptions to library events ("x.Click += h") on the line.</summary>
    public void _g164(ref string line, bool isDeclaration, _g1882 state, List<string> lines, int lineIndex, string context)
    {
        if (line.IndexOf('.') > -1)
        {
            WalkMembers(ref line, (_g1733 loader, ref string text, string name, int position) => loader._g164(ref text, isDeclaration, state, lines, lineIndex, context, name, position));
        }
    }

    /// <summary>
    /// Converts calls of overloaded library methods ("x.M(a, b)") on the line: the overload that
    /// fits the arguments decides how each argument is converted.
    /// </summary>
    public void _g191(ref string line, bool isDeclaration, string context, StringBuilder declarations, List<string> lines, int lineIndex)
    {
        if (line.IndexOf('.') > -1 && line.IndexOf('(') > -1)
        {
            WalkMembers(ref line, (_g1733 loader, ref string text, string name, int position) => loader._g191(ref text, isDeclaration, context, name, position, declarations, lines, lineIndex));
        }
    }

    /// <summary>Converts accesses to library members (methods, properties, fields) on the line.</summary>
    public void _g193(ref string line, string context, bool isDeclaration, _g1882 state)
    {
        if (line.IndexOf('.') > -1)
        {
            WalkMembers(ref line, (_g1733 loader, ref string text, string name, int position) => loader._g193(ref text, context, isDeclaration, state, name, position));
        }
    }

    private delegate bool MemberStep(_g1733 loader, ref string line, string name, int position);

    /// <summary>
    /// Hands the name after each member-access dot of the line to the loaders in turn, until one
    /// of them converts it.
    /// </summary>
    private void WalkMembers(ref string line, MemberStep step)
    {
        if (_g157.Count == 0)
        {
            return;
        }
        int dot = -1;
        while ((dot = NextMemberDot(line, dot + 1)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            int position = dot + 1;
            string name = MemberNameAt(line, position);
            if (name.Length == 0)
            {
                continue;
            }
            foreach (_g1733 loader in _g157)
            {
                if (step(loader, ref line, name, position))
                {
                    break;
                }
            }
            if (dot >= line.Length)
            {
                return;
            }
        }
    }

    /// <summary>The next member-access dot outside string and character literals, or -1.</summary>
    private static int NextMemberDot(string line, int start)
    {
        if (start >= line.Length)
        {
            return -1;
        }
        return Copyright_LorriVik_g1155._g1191(line, '.', start);
    }

    /// <summary>The identifier that starts at position, or "" when none starts there.</summary>
    private static string MemberNameAt(string line, int position)
    {
        if (position >= line.Length || !CharacterExtensionMethods.IsIdentifierStartCharacter(line[position]))
        {
            return "";
        }
        return _g786._g794(line.Substring(position));
    }
}
