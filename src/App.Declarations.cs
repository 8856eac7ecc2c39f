/// <summary>
/// The spellings of App members that ProjectConversionHelpers.cs uses; each forwards to the member
/// of the same purpose.
/// </summary>
internal static partial class App
{
    /// <summary>The comment token of the text being worked on (_g17).</summary>
    public static string CommentMarker { get { return _g17; } }
    /// <summary>The cancel flag (_g21).</summary>
    public static bool CancellationRequested { get { return _g21; } }
    /// <summary>The direction of the conversion, from the source and target languages.</summary>
    public static ConversionTypes ConversionType
    {
        get
        {
            if (_g43 == CodeType.CSharpCode && _g42 == CodeType.VBCode)
            {
                return ConversionTypes.CSharpToVB;
            }
            if (_g43 == CodeType.VBCode && _g42 == CodeType.CSharpCode)
            {
                return ConversionTypes.VBToCSharp;
            }
            return ConversionTypes.Other;
        }
    }
}

/// <summary>The direction of a conversion (App.ConversionType).</summary>
internal enum ConversionTypes
{
    CSharpToVB,
    VBToCSharp,
    Other
}
