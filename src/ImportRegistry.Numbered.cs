using System.Collections.Generic;

/// <summary>
/// The main version's numbered names (g482) for the members of ImportRegistry; each forwards to the
/// member that its number stands for (checked at the call sites: the overloads of
/// RegisterQualification carry 495-497).
/// </summary>
internal static partial class ImportRegistry
{
    /// <summary>
    /// Start of a conversion: the per-file lists start empty.
    /// </summary>
    public static void _g409()
    {
        ClearFile();
    }
    public static void Copyright_LorriVik_g485()
    {
        ClearConversion();
    }
    public static bool _g486(string namespaceName)
    {
        return HasNamespace(namespaceName);
    }
    public static void _g489(string namespaceName, string name)
    {
        AddName(namespaceName, name);
    }
    public static void _g496(string reference)
    {
        RegisterQualification(reference);
    }
    public static void _g498(string reference)
    {
        RemoveQualification(reference);
    }
    public static void _g503(ref string text, bool flag)
    {
        ApplyImports(ref text, flag);
    }
    public static void _g504(ref string text)
    {
        ApplyInstanceImports(ref text);
    }
}
