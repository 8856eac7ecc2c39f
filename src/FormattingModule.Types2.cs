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
        if (App.TargetLanguage != CodeType.CSharpCode || line.IndexOf('[') == -1)
        {
            return;
        }
        int open = -1;
        while ((open = StringFunctions.IndexOfOutsideStrings(line, '[', open + 1)) > -1)
        {
            int close = line.IndexOf(']', open + 1);
            if (close == -1)
            {
                return;
            }
            string inside = line.Substring(open + 1, close - open - 1);
            if (inside.Replace(",", "").Trim().Length > 0 || StringFunctions.IsInStringOrCharLiteral(line, open))
            {
                continue;
            }
            // Only a rank specifier that follows a type name (an identifier, '>' or another ']').
            int before = open - 1;
            while (before >= 0 && line[before] == ' ')
            {
                before--;
            }
            if (before < 0 || !(CharacterExtensionMethods.IsIdentifierCharacter(line[before]) || line[before] == '>' || line[before] == ']'))
            {
                continue;
            }
            string rank = "[" + inside.Replace(" ", "") + "]";
            line = line.Substring(0, before + 1) + rank + line.Substring(close + 1);
            open = before + rank.Length;
        }
    }
}
