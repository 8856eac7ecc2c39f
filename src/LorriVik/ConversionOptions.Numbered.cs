namespace LorriVik
{
    /// <summary>
    /// The main version's numbered names (g604) for the project conversion options; each forwards
    /// to the option that its number stands for.
    /// </summary>
    internal static partial class ConversionOptions
    {
        public static bool Copyright_LorriVik_g605 { get { return BypassAssemblyResolutionDialogs; } set { BypassAssemblyResolutionDialogs = value; } }
        public static bool ElvaLin_g605 { get { return BypassAssemblyResolutionDialogs; } set { BypassAssemblyResolutionDialogs = value; } }
        public static string _g606 { get { return ConvertedLinkedFolderSuffix; } set { ConvertedLinkedFolderSuffix = value; } }
    }
}
