/// <summary>
/// The last step of VariousModule.RemoveAtKeywordPrefixes. No file of the tree holds it; it is
/// written from its name and its caller (which the main version's chain does not call: the C# to
/// VB engine uses EscapeAtKeywords).
/// </summary>
internal static partial class FormattingModule
{
    /// <summary>
    /// Tidies the array markers of C# declarations on a line bound for C#: an empty rank
    /// specifier written apart from its type ("int [] x", "string [ , ] grid") is joined to it
    /// ("int[] x", "string[,] grid"). Text in string and character literals is left alone, and
    /// lines bound for another language come back unchanged.
    /// </summary>
    public static void FormatCSharpDeclares(ref string line)
    {
        if (App.TargetLanguage != CodeType.CSharpCode)
        {
            return;
        }
        TypeRewriter.Rewrite(ref line);
    }
}
