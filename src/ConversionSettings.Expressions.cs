/// <summary>
/// The conversion settings that ExpressionHelper.cs reads.
/// </summary>
internal static partial class ConversionSettings
{
    /// <summary>One level of indentation in the converted code.</summary>
    public static string IndentUnit { get { return SettingVB.TabEquivalent; } }

    /// <summary>The local that holds a return value while statements are inserted before the return.</summary>
    public const string TempVariableName = "tempReturnValue";
}
