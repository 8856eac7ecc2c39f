/// <summary>
/// VB output style options, kept in the settings store (edited in the formatting options dialog).
/// </summary>
internal static partial class VBFormattingOptions
{
    private const string ImplicitLineContinuationsKey = "Use implicit line continuations";

    public static bool UseImplicitLineContinuations
    {
        get { return System.Convert.ToBoolean(TorbeLio.GetOptionValue(ImplicitLineContinuationsKey, "false")); }
        set { TorbeLio.SetOptionValue(ImplicitLineContinuationsKey, value.ToString().ToLower()); }
    }
}

/// <summary>The name ExpressionHelper gives the same option.</summary>
internal static partial class Options
{
    public static bool ImplicitLineContinuation { get { return VBFormattingOptions.UseImplicitLineContinuations; } }
}
