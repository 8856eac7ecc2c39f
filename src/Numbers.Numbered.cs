global using _g964 = Numbers;

/// <summary>
/// The main version's numbered names (g964) for the members of Numbers; each forwards to the member
/// that its number stands for.
/// </summary>
internal static partial class Numbers
{
    public static bool _g966(string text)
    {
        return IsNumber(text);
    }
    public static void _g979(ref string code, string oldSuffix, string newSuffix)
    {
        ReplaceSuffix(ref code, oldSuffix, newSuffix);
    }
    public static bool _g982(string text)
    {
        return IsHex(text);
    }
    public static bool _g983(string text)
    {
        return IsOctal(text);
    }
    public static bool _g984(string text)
    {
        return IsBinary(text);
    }
    public static string _g986 { get { return HexDigits; } }
    public static NumericType _g1001(string literal, CodeLanguage language, out bool hasSuffix)
    {
        return GetLiteralType(literal, language, out hasSuffix);
    }
    public static int _g1003(string code)
    {
        return GetVbHexLength(code);
    }
}
