/// <summary>
/// Project-context flags of the conversion (main version's g1080). Nothing in the tree sets them,
/// so they keep their defaults: no project-level strictness or import options, no root namespace.
/// </summary>
internal static partial class Copyright_LorriVik_g1080
{
    /// <summary>Line breaks follow the project's own settings (read by the new-line option).</summary>
    public static bool _g1082 = false;
    /// <summary>The converted project turns Option Strict on.</summary>
    public static bool _g1083 = false;
    /// <summary>The converted project turns Option Infer off and wants explicit CType conversions.</summary>
    public static bool _g1084 = false;
    /// <summary>The project's root namespace ("" for a snippet).</summary>
    public static string _g1087 = "";
    /// <summary>Casts to reference types may be resolved to DirectCast in the project.</summary>
    public static bool _g1101 = false;
}
