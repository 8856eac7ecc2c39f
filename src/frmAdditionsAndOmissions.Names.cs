/// <summary>
/// The names that the Additions &amp; Omissions dialog gives the settings of ConverterSettings that
/// the engine reads: the text added to the top of converted files, the preprocessor tokens whose
/// code is omitted or copied unconverted, and the tag of code in comments.
/// </summary>
internal static partial class ConversionSettings
{
    public static string AddToTopOfFiles { get { return ConverterSettings.AboutTag; } set { ConverterSettings.AboutTag = value; } }
    public static string OmitFromConversionTokens { get { return ConverterSettings.OmitRemoveLines; } set { ConverterSettings.OmitRemoveLines = value; } }
    public static string CopyUnconvertedTokens { get { return ConverterSettings.CopyUnconvertedLines; } set { ConverterSettings.CopyUnconvertedLines = value; } }
    public static string CodeInCommentsTag { get { return ConverterSettings.CodeInCommentsTag; } set { ConverterSettings.CodeInCommentsTag = value; } }
}
