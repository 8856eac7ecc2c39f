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

    /// <summary>
    /// True while a snippet is converted: its namespaces are not written in it, so the namespaces
    /// the user assumes for snippets (ReferencesClass) count as imported.
    /// </summary>
    public static bool UseReferencedNamespaces { get { return ConversionMode.IsSnippetConversion; } }

    /// <summary>
    /// True when name, written inside the current type, is a type nested in one of the base types
    /// or interfaces of an open type (g1010's related types): inside "class B : A", "Inner" refers
    /// to "N.A.Inner".
    /// </summary>
    public static bool IsNestedTypeReference(string name, string candidate)
    {
        if (name.Length == 0 || candidate.Length <= name.Length)
        {
            return false;
        }
        List<string> relatedTypes = Copyright_LorriVik_g1010._g1047;
        if (relatedTypes == null)
        {
            return false;
        }
        foreach (string relatedType in relatedTypes)
        {
            // A related type the passes could not resolve is kept as written (short), so the
            // candidate may carry more qualification in front of it.
            string nestedName = relatedType + "." + name;
            if (relatedType.Length > 0 && (candidate == nestedName || StringExtensions.EndsWithExact(candidate, "." + nestedName)))
            {
                return true;
            }
        }
        return false;
    }
}
