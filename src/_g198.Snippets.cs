global using GacAssemblies = _g198;

using System.Collections.Generic;

/// <summary>
/// The framework assemblies as the Assumed Assembly References dialog (frmSnippetAssemblies) sees
/// them: the set that snippets are converted against, its default assemblies, and the check of an
/// additional one.
/// </summary>
internal partial class _g198
{
    public static _g198 Current { get { return _g537.Copyright_LorriVik_g540; } }

    /// <summary>
    /// The assemblies every snippet is assumed to use: the core library and each default snippet
    /// namespace that is switched on and names a framework assembly (System, System.Xml, ...).
    /// </summary>
    public List<string> DefaultAssemblies
    {
        get
        {
            List<string> names = new List<string> { CoreLibrary };
            foreach (string name in ConverterSettings.SnippetAssemblies)
            {
                string assemblyName = name;
                if (ConverterSettings.SnippetAssembly(name) && TryResolve(ref assemblyName) && !names.Contains(assemblyName))
                {
                    names.Add(assemblyName);
                }
            }
            return names;
        }
    }

    /// <summary>Empties the set, so that the next snippet loads the assemblies now assumed.</summary>
    public void Reload()
    {
        _g158();
    }
}

internal static partial class Settings
{
    public static string AdditionalSnippetAssemblies { get { return ConverterSettings.SnippetAssemblyLines; } set { ConverterSettings.SnippetAssemblyLines = value; } }
}

internal static partial class AssemblyNameUtil
{
    /// <summary>
    /// True for a simple assembly name ("System.Xml") or a full one ("System.Xml, Version=...,
    /// Culture=..., PublicKeyToken=..."); false for a path.
    /// </summary>
    public static bool LooksLikeAssemblyName(string text)
    {
        string simpleName = _g537._g559(text);
        return simpleName.Length > 0 && simpleName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1 && (text.IndexOf(',') == -1 || _g537._g558(text));
    }
}
