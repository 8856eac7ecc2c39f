/// <summary>
/// The names NestedTypeRegistry.cs gives the type scope of the main pass (Copyright_LorriVik_g1010)
/// and the string helpers; each forwards to the member that does the work.
/// </summary>
internal partial class ConversionState
{
    /// <summary>The dotted path of the open types, outermost first ("Outer.Inner"); "" outside a type.</summary>
    public static string CurrentTypeName { get { return Copyright_LorriVik_g1010._g1054; } }
}

internal static partial class TextMatch
{
    public static bool EndsWithText(string text, string ending)
    {
        return StringExtensions.EndsWithExact(text, ending);
    }
}
