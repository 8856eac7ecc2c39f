global using CSharpTypeConverter = _g198;

using System.Collections.Generic;

/// <summary>
/// The framework assemblies a conversion refers to (the main version's g198, reached as
/// _g537.g540). Assemblies are named (System, System.Xml, ...), found in the framework folder or
/// the GAC, and their types read once per process: a loader stays cached by name after the set
/// is emptied, because reading the framework types is slow, and the String/Convert/Math flags of
/// _g87 are given out only once per process.
/// </summary>
internal partial class _g198 : _g156
{
    /// <summary>Every framework loader made so far, by assembly name.</summary>
    private readonly Dictionary<string, _g1733> cache = new Dictionary<string, _g1733>(System.StringComparer.OrdinalIgnoreCase);
    /// <summary>Names accepted by _g202 and not yet loaded by _g206.</summary>
    private readonly List<string> pending = new List<string>();

    /// <summary>The assembly that holds the core types; it is part of every conversion.</summary>
    public const string CoreLibrary = "mscorlib";

    /// <summary>Empties the set; the loaders stay cached for the next conversion.</summary>
    public override void _g158()
    {
        base._g158();
        pending.Clear();
    }

    /// <summary>
    /// True when the reference names a framework assembly that can be found; it is then queued for
    /// _g206. name is set to the assembly's simple name, without version or culture.
    /// </summary>
    public bool _g202(ref string name)
    {
        if (!TryResolve(ref name))
        {
            return false;
        }
        if (!pending.Contains(name))
        {
            pending.Add(name);
        }
        return true;
    }

    /// <summary>
    /// True when the reference names a framework assembly that can be found; name is then set to
    /// the assembly's simple name, without version or culture.
    /// </summary>
    public bool TryResolve(ref string name)
    {
        if (name == null)
        {
            return false;
        }
        string simpleName = _g537._g559(name.Trim());
        if (simpleName.Length == 0)
        {
            return false;
        }
        if (!cache.ContainsKey(simpleName) && _g537.FindFrameworkAssembly(simpleName).Length == 0)
        {
            return false;
        }
        name = simpleName;
        return true;
    }

    /// <summary>
    /// Loads the queued framework assemblies (and the core library) into the set: each is read on
    /// first use, then its members are read against the indexers of the whole set, and the
    /// extension methods are added. With showProgress a command-line run prints that framework types
    /// are being read, which takes a while the first time.
    /// </summary>
    public void _g206(bool showProgress)
    {
        if (!pending.Contains(CoreLibrary))
        {
            pending.Insert(0, CoreLibrary);
        }
        List<_g1733> added = new List<_g1733>();
        foreach (string name in pending)
        {
            if (App._g21)
            {
                break;
            }
            _g1733 loader;
            if (!cache.TryGetValue(name, out loader))
            {
                System.Reflection.Assembly assembly = _g537.LoadFrameworkAssembly(name);
                if (assembly == null)
                {
                    continue;
                }
                if (showProgress && cache.Count == 0 && AppUI.CommandLineMode)
                {
                    System.Console.WriteLine(CSharp_Support.EXTRACTING_DOT_NET_FRAMEWORK_TYPE_INFORMATION);
                }
                loader = new _g1733(name);
                loader._g92(assembly);
                cache.Add(name, loader);
            }
            if (!_g157.Contains(loader))
            {
                _g157.Add(loader);
                added.Add(loader);
            }
        }
        pending.Clear();
        if (added.Count == 0)
        {
            return;
        }
        // The type pass runs for every new loader before any member pass, so that indexers and
        // base types of all of them are known when members are read. A cached loader has read its
        // types and members already.
        List<_g1733> fresh = new List<_g1733>();
        foreach (_g1733 loader in added)
        {
            if (!loader.Copyright_LorriVik_g95)
            {
                loader._g99();
                fresh.Add(loader);
            }
        }
        Dictionary<string, List<_g527>> indexers = _g128;
        foreach (_g1733 loader in fresh)
        {
            if (App._g21)
            {
                return;
            }
            loader._g101(indexers, indexers);
        }
        if (fresh.Count > 0)
        {
            _g178();
        }
    }

    /// <summary>
    /// Loads the framework assemblies a snippet is assumed to use: the default ones that are
    /// switched on, the user's additional ones, and the assemblies named by the snippet's using
    /// directives (a namespace such as System.Windows.Forms is also an assembly name).
    /// </summary>
    public void _g207(string code)
    {
        foreach (string name in DefaultAssemblies)
        {
            string assemblyName = name;
            _g202(ref assemblyName);
        }
        foreach (string line in Copyright_LorriVik_g1155._g1164(ConverterSettings.SnippetAssemblyLines))
        {
            string assemblyName = line.Trim();
            if (assemblyName.Length > 0)
            {
                _g202(ref assemblyName);
            }
        }
        if (code != null)
        {
            foreach (string line in Copyright_LorriVik_g1155._g1164(code))
            {
                string trimmed = line.Trim();
                if (!trimmed.StartsWith("using ") || !trimmed.EndsWith(";") || trimmed.IndexOf('=') > -1 || trimmed.IndexOf('(') > -1)
                {
                    continue;
                }
                string namespaceName = trimmed.Substring("using ".Length).TrimEnd(';').Trim();
                if (namespaceName.StartsWith("static "))
                {
                    namespaceName = namespaceName.Substring("static ".Length).Trim();
                }
                // The namespace and each enclosing namespace are tried: System.Windows.Forms.Layout
                // is in the assembly System.Windows.Forms.
                while (namespaceName.Length > 0)
                {
                    string assemblyName = namespaceName;
                    if (_g202(ref assemblyName))
                    {
                        break;
                    }
                    int dot = namespaceName.LastIndexOf('.');
                    namespaceName = dot > -1 ? namespaceName.Substring(0, dot) : "";
                }
            }
        }
        _g206(false);
    }

    /// <summary>True when a framework assembly of this name is loaded in the set.</summary>
    public bool IsLoaded(string name)
    {
        _g1733 loader;
        return cache.TryGetValue(name, out loader) && _g157.Contains(loader);
    }
}
