global using Copyright_LorriVik_g1080 = ProjectConverter;

/// <summary>
/// The main version's numbered names (g1080) for the project facts of ProjectConverter; each
/// forwards to the member that its number stands for.
/// </summary>
internal static partial class ProjectConverter
{
    public static bool _g1082 { get { return IsUniversalWindowsProject; } set { IsUniversalWindowsProject = value; } }
    public static bool _g1083 { get { return IsMSBuildProject; } set { IsMSBuildProject = value; } }
    public static bool _g1084 { get { return IsLegacyProject; } set { IsLegacyProject = value; } }
    public static string _g1087 { get { return RootNamespace; } set { RootNamespace = value; } }

    /// <summary>
    /// A project flag past the members this file holds (1097 is ConvertProject); nothing in the
    /// tree sets it, so it stays false.
    /// </summary>
    public static bool _g1101;
}
