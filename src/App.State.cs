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
}
