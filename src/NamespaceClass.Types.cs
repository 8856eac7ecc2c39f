using System.Collections.Generic;

/// <summary>
/// ObjectInfo.cs's name for the import registry.
/// </summary>
internal static partial class NamespaceClass
{
    public static List<string> Imports { get { return ImportRegistry.Imports; } }
    public static bool IsNamespace(string name) { return ImportRegistry.HasNamespace(name); }

    /// <summary>
    /// Removes a leading C# "global::" and, when vbForm is set, a leading VB "Global.".
    /// </summary>
    public static void RemoveGlobalPrefix(ref string name, bool vbForm)
    {
        if (StringExtensions.StartsWithExact(name, "global::"))
        {
            name = name.Substring("global::".Length);
        }
        else if (vbForm && name.StartsWith("Global.", System.StringComparison.OrdinalIgnoreCase))
        {
            name = name.Substring("Global.".Length);
        }
    }
}
