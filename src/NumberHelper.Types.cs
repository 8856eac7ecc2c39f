/// <summary>
/// ObjectInfo.cs's name for Numbers.
/// </summary>
internal static partial class NumberHelper
{
    public static bool HasExponent(string number) { return Numbers.IsScientificNotation(number); }
    /// <summary>
    /// Both literal tests report the numeric type through the out parameter; the typed-constant
    /// test passes only what Numbers.IsInteger accepts.
    /// </summary>
    public static bool IsNumericLiteral(string text, out NumericType type) { return Numbers.IsNumber(text, out type); }
    public static bool IsTypedNumericConstant(string text, out NumericType type) { return Numbers.IsInteger(text, out type); }
    /// <summary>
    /// The conversions leave parsing and any failure handling to Numbers.
    /// </summary>
    public static int ToInt(string text) { return Numbers.ToInt(text); }
    public static long ToLong(string text) { return Numbers.ToLong(text); }
    public static ulong ToUnsignedLong(string text) { return Numbers.ToULong(text); }
    public static double ToDouble(string text) { return Numbers.ToDouble(text); }
}
