/// <summary>
/// What the member header conversion (_g1738._g1756, its last out argument) reports about the
/// member's return type, so that the main pass can build the Return converter of the member
/// (new _g2137(_g68, _g1551, Copyright_LorriVik_g1440), _g1872.FinalPass.cs). Null when the member
/// returns nothing to convert. The three texts are the ones _g2137 takes: the type name and its
/// two suffixes (as in _g1792).
/// </summary>
internal partial class _g1550
{
    /// <summary>The return type's name.</summary>
    public string _g68 = "";
    /// <summary>The first suffix of the type (as _g1792._g1793).</summary>
    public string _g1551 = "";
    /// <summary>The second suffix of the type (as _g1792._g1794).</summary>
    public string Copyright_LorriVik_g1440 = "";

    public _g1550(string typeName, string firstSuffix, string secondSuffix)
    {
        _g68 = typeName ?? "";
        _g1551 = firstSuffix ?? "";
        Copyright_LorriVik_g1440 = secondSuffix ?? "";
    }
}
