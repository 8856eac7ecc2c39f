namespace _g1885
{
    /// <summary>Another spelling of an option's number that the new-line options dialog uses.</summary>
    internal static partial class _g1777
    {
        public static bool _g1785 { get { return Copyright_LorriVik_g1785; } set { Copyright_LorriVik_g1785 = value; } }
    }
}
