using System.Collections.Generic;

/// <summary>
/// ObjectInfo.cs's name for the current conversion scope (Copyright_LorriVik_g1010, the namespace and
/// type stack).
/// </summary>
internal static partial class ProjectClass
{
    /// <summary>The namespace the code being converted stands in (g1010's current namespace).</summary>
    public static string RootNamespace { get { return Copyright_LorriVik_g1010._g1058; } }

    /// <summary>The enclosing type and each outer type, qualified by the current namespace.</summary>
    public static List<string> EnclosingTypeNames { get { return new List<string>(Copyright_LorriVik_g1010._g1059()); } }
}
