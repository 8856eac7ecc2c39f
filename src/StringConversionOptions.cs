/// <summary>
/// The string conversion option PseudoCommentOptions reads. "Double-quote multiple line strings"
/// is the opposite of the main version's "Use VB verbatim strings" (_g1777._g1788): a C# verbatim
/// string over several lines is then written as double-quoted pieces joined with explicit " _"
/// continuations (_g1872.RunFinalPass), so implicit line continuations are off.
/// </summary>
internal static partial class StringConversionOptions
{
    public static bool DoubleQuoteMultipleLineStrings
    {
        get { return !_g1777._g1788; }
    }
}
