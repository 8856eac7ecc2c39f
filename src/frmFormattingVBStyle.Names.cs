// The names the Code Formatting dialog (frmFormattingVBStyle) gives the options it edits: the VB
// layout options (PseudoCommentOptions, the main version's g1699), the VB language options
// (_g1777), the indentation and renaming settings (ConverterSettings) and the identifier check.
global using VBFormattingOptions = PseudoCommentOptions;
global using VBLanguageOptions = _g1885._g1777;
global using IdentifierValidator = CharacterExtensionMethods;

internal static partial class PseudoCommentOptions
{
    public static bool ArraySpecAfterTypeName { get => ArraySpecifierAfterType; set => ArraySpecifierAfterType = value; }
    public static bool UseSingleLineIfStatements { get => SingleLineIfStatements; set => SingleLineIfStatements = value; }
    public static bool OmitParenthesesOnDefaultConstructorCalls { get => DefaultConstructor; set => DefaultConstructor = value; }
    public static bool UseImplicitLineContinuations { get => ImplicitLineContinuations; set => ImplicitLineContinuations = value; }
}

namespace _g1885
{
    internal static partial class _g1777
    {
        public static bool UseNullableShortSyntax { get => _g1778; set => _g1778 = value; }
        public static bool NullableTokenAfterTypeName { get => _g1779; set => _g1779 = value; }
        public static bool OmitParenthesesOnPropertyDeclarations { get => _g1783; set => _g1783 = value; }
    }
}

/// <summary>
/// The indentation and conflict-renaming settings as the Code Formatting dialog names them; each
/// forwards to ConverterSettings ("Tab Size", "Leading White Space Tabs", "Renaming Token",
/// "Renaming Suffix").
/// </summary>
internal static class GeneralConversionOptions
{
    public static int IndentLength { get => ConverterSettings.TabSize; set => ConverterSettings.TabSize = value; }
    public static bool UseTabs { get => ConverterSettings.LeadingWhiteSpaceTabs; set => ConverterSettings.LeadingWhiteSpaceTabs = value; }
    public static string RenamingToken { get => ConverterSettings.RenamingTokenPiece; set => ConverterSettings.RenamingTokenPiece = value; }
    public static bool RenamingTokenIsSuffix { get => ConverterSettings.AppendRenamingToken; set => ConverterSettings.AppendRenamingToken = value; }
}
