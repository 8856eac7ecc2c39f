/// <summary>
/// The VB layout options of the main version (g1699). Its body is PseudoCommentOptions.cs: the same
/// settings under the same keys ("Omit ByVal", "Implicit Line Continuations", "Include Next Tags",
/// "Use generous line spacing", "Single line If statements", "Omit parentheses on default
/// constructor calls"; _g1777._g1779 reads its "Array Specifier After Type" key too). Each member
/// forwards to the donor.
/// </summary>
internal static partial class _g1699
{
    /// <summary>The Set and event accessors' value parameter is written without ByVal.</summary>
    public static bool Copyright_LorriVik_g1700
    {
        get { return PseudoCommentOptions.OmitByVal; }
        set { PseudoCommentOptions.OmitByVal = value; }
    }

    public static bool _g1701
    {
        get { return PseudoCommentOptions.ArraySpecifierAfterType; }
        set { PseudoCommentOptions.ArraySpecifierAfterType = value; }
    }

    /// <summary>Attribute lines get no trailing " _".</summary>
    public static bool _g1702
    {
        get { return PseudoCommentOptions.ImplicitLineContinuations; }
        set { PseudoCommentOptions.ImplicitLineContinuations = value; }
    }

    /// <summary>"Next" names the loop variable.</summary>
    public static bool _g1703
    {
        get { return PseudoCommentOptions.IncludeNextTags; }
        set { PseudoCommentOptions.IncludeNextTags = value; }
    }

    /// <summary>Blank lines around block braces.</summary>
    public static bool _g1704
    {
        get { return PseudoCommentOptions.UseGenerousLineSpacing; }
        set { PseudoCommentOptions.UseGenerousLineSpacing = value; }
    }

    public static bool _g1705
    {
        get { return PseudoCommentOptions.UseAsNew; }
        set { PseudoCommentOptions.UseAsNew = value; }
    }

    public static bool _g1706
    {
        get { return PseudoCommentOptions.UseImplicitArrayCreation; }
        set { PseudoCommentOptions.UseImplicitArrayCreation = value; }
    }

    /// <summary>An If with one statement is joined into a single-line If (Copyright_LorriVik_g1645._g1684).</summary>
    public static bool _g1707
    {
        get { return PseudoCommentOptions.SingleLineIfStatements; }
        set { PseudoCommentOptions.SingleLineIfStatements = value; }
    }

    /// <summary>
    /// "Omit parentheses on default constructor calls". The final pass reads it as _g1699._g1683,
    /// the number of the method it gates (Copyright_LorriVik_g1645._g1683 removes the empty
    /// parentheses after New X).
    /// </summary>
    public static bool _g1683
    {
        get { return PseudoCommentOptions.DefaultConstructor; }
        set { PseudoCommentOptions.DefaultConstructor = value; }
    }
}
