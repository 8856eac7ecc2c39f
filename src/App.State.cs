/// <summary>
/// App members the conversion-state classes read (StandardLists): one member per purpose.
/// </summary>
internal static partial class App
{
    /// <summary>
    /// The comment token of the converted code, which opens every NOTE/WARNING/TODO comment.
    /// </summary>
    public static string Csc { get { return _g16; } }

    /// <summary>
    /// Set during timing tests, when no converter comments are written.
    /// </summary>
    public static bool DoConversionTimingTest
    {
        get { return ConversionTimer.DoConversionTimingTest; }
        set { ConversionTimer.DoConversionTimingTest = value; }
    }

    /// <summary>
    /// How library conversions are written. Only the standard mode exists in this program; the
    /// VB 2008 construct mode (which also keeps angle brackets in the copied source line of a
    /// comment) is never switched on.
    /// </summary>
    public enum ConversionLibraryMode
    {
        Standard,
        VB2008_Constructs
    }

    /// <summary>The library conversion mode: always the standard mode.</summary>
    public static ConversionLibraryMode LibraryMode_Integrated_Conversion
    {
        get { return ConversionLibraryMode.Standard; }
    }

    /// <summary>
    /// What happens to the trailing semicolon of the C# line that a comment copies. No option of
    /// this program changes it: the line is copied as it is (Keep).
    /// </summary>
    public enum SemicolonOption
    {
        Keep,
        Remove
    }

    /// <summary>The semicolon handling of copied source lines: Keep.</summary>
    public static SemicolonOption OriginalLineSemicolons
    {
        get { return SemicolonOption.Keep; }
    }
}
