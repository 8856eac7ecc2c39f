// The names the Miscellaneous and Project Conversion Options dialogs (Instant_VB/frmMiscOptions,
// Instant_VB/frmProjectConversionOptions) give the options they edit: the VB conversion options of
// the main version (_g1777) and the project conversion options (LorriVik.ConversionOptions, g604).
global using NewLineConversion = NewLineStyle;
global using ProjectConversionSettings = LorriVik.ConversionOptions;

/// <summary>Each member forwards to the _g1777 option (and key) it stands for.</summary>
internal static partial class ConversionOptions
{
    /// <summary>"VB carriage return line feed": how "\r\n" in strings is written.</summary>
    public static NewLineStyle NewLineConversionType { get => _g1777.Copyright_LorriVik_g1780; set => _g1777.Copyright_LorriVik_g1780 = value; }
    public static bool ConvertVerbatimStrings { get => _g1777._g1788; set => _g1777._g1788 = value; }
    public static bool ConvertNullConditional { get => _g1777.Copyright_LorriVik_g1790; set => _g1777.Copyright_LorriVik_g1790 = value; }
    public static bool AllowReadWritePropertyToImplement { get => _g1777._g1789; set => _g1777._g1789 = value; }
    public static bool ConvertNameOf { get => _g1777._g1791; set => _g1777._g1791 = value; }
    public static bool ConvertToIntrinsicVBMethods { get => _g1777._g1786; set => _g1777._g1786 = value; }
    public static bool ConvertSystemConvertMethodCalls { get => _g1777._g1768; set => _g1777._g1768 = value; }
    public static bool ConvertParseMethodCalls { get => _g1777._g1769; set => _g1777._g1769 = value; }
    public static bool ConvertStaticClassesToModules { get => _g1777._g1787; set => _g1777._g1787 = value; }
    public static bool AddProjectLevelImports { get => _g1777._g1782; set => _g1777._g1782 = value; }
}

namespace LorriVik
{
    internal static partial class ConversionOptions
    {
        public static string LinkedFolderSuffix { get => ConvertedLinkedFolderSuffix; set => ConvertedLinkedFolderSuffix = value; }
    }
}
