internal static partial class PseudoCommentOptions
{
    /// <summary>
    /// Every option is read from DorbevoSettings under a fixed display-name key with a fallback
    /// string, then parsed by Convert.ToBoolean. A stored text other than true or false, in any
    /// case, throws FormatException. The setter stores "true" or "false" in lowercase.
    /// </summary>
    public static bool OmitByVal { get => System.Convert.ToBoolean(DorbevoSettings.GetOptionValue("Omit ByVal", "false")); set => DorbevoSettings.SetOptionValue("Omit ByVal", value.ToString().ToLower()); }
    public static bool ArraySpecifierAfterType { get => System.Convert.ToBoolean(DorbevoSettings.GetOptionValue("Array Specifier After Type", "false")); set => DorbevoSettings.SetOptionValue("Array Specifier After Type", value.ToString().ToLower()); }
    /// <summary>
    /// This returns false whenever StringConversionOptions.DoubleQuoteMultipleLineStrings is true,
    /// whatever is stored. The setter still saves the value, which takes effect again once that
    /// option is off.
    /// </summary>
    public static bool ImplicitLineContinuations { get => !StringConversionOptions.DoubleQuoteMultipleLineStrings && System.Convert.ToBoolean(DorbevoSettings.GetOptionValue("Implicit Line Continuations", "true")); set => DorbevoSettings.SetOptionValue("Implicit Line Continuations", value.ToString().ToLower()); }
    /// <summary>
    /// IncludeNextTags, UseAsNew, UseImplicitArrayCreation and ImplicitLineContinuations pass
    /// "true" as their fallback. The other options pass "false".
    /// </summary>
    public static bool IncludeNextTags { get => System.Convert.ToBoolean(DorbevoSettings.GetOptionValue("Include Next Tags", "true")); set => DorbevoSettings.SetOptionValue("Include Next Tags", value.ToString().ToLower()); }
    public static bool UseGenerousLineSpacing { get => System.Convert.ToBoolean(DorbevoSettings.GetOptionValue("Use generous line spacing", "false")); set => DorbevoSettings.SetOptionValue("Use generous line spacing", value.ToString().ToLower()); }
    public static bool UseAsNew { get => System.Convert.ToBoolean(DorbevoSettings.GetOptionValue("Use As New", "true")); set => DorbevoSettings.SetOptionValue("Use As New", value.ToString().ToLower()); }
    public static bool UseImplicitArrayCreation { get => System.Convert.ToBoolean(DorbevoSettings.GetOptionValue("Use Implicit Array Creation", "true")); set => DorbevoSettings.SetOptionValue("Use Implicit Array Creation", value.ToString().ToLower()); }
    public static bool SingleLineIfStatements { get => System.Convert.ToBoolean(DorbevoSettings.GetOptionValue("Single line If statements", "false")); set => DorbevoSettings.SetOptionValue("Single line If statements", value.ToString().ToLower()); }
    /// <summary>
    /// The property name differs from its key, "Omit parentheses on default constructor calls".
    /// True means omit.
    /// </summary>
    public static bool DefaultConstructor { get => System.Convert.ToBoolean(DorbevoSettings.GetOptionValue("Omit parentheses on default constructor calls", "false")); set => DorbevoSettings.SetOptionValue("Omit parentheses on default constructor calls", value.ToString().ToLower()); }
}
