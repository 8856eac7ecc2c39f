/// <summary>
/// The names that CodeFormatter gives the string helpers; each forwards to the helper that does
/// the work.
/// </summary>
internal static partial class CodeParsing
{
    /// <summary>Appended to the text before colouring; nothing needs to follow the last line.</summary>
    public const string TextTerminator = "";

    /// <summary>
    /// Forwards the text and position unchanged to StringFunctions.IsEscaped, so the answer is that
    /// helper's for every input.
    /// </summary>
    public static bool IsEscapedCharacter(string text, int position)
    {
        return StringFunctions.IsEscaped(text, position);
    }
    public static void ReplaceAt(ref string text, int start, int length, string replacement)
    {
        StringFunctions.ReplaceAt(ref text, start, length, replacement);
    }
    /// <summary>
    /// Finds a word through StringFunctions.IndexOfWord, whereas IndexOfKeyword below takes the
    /// same five arguments and goes to a different search.
    /// </summary>
    public static int IndexOfWord(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfWord(text, find, start, anywhere, matchCase);
    }
    /// <summary>
    /// Goes to IndexOfOutsideStrings rather than IndexOfWord, the same search CodeText uses for its
    /// outside-literal lookups.
    /// </summary>
    public static int IndexOfKeyword(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
    public static bool StartsWithWord(string text, string word, bool anywhere, bool matchCase)
    {
        return StringFunctions.StartsWithWord(text, word, anywhere, matchCase);
    }
    /// <summary>
    /// StringFunctions.NextNonWhiteChar does the scan from start; this member only gives it the
    /// name CodeParsing's callers use.
    /// </summary>
    public static char NextNonSpaceCharacter(string text, int start)
    {
        return StringFunctions.NextNonWhiteChar(text, start);
    }
}

internal static partial class StringFunctions
{
    /// <summary>
    /// Both IndexOf overloads, LastIndexOf and StartsWith go to the Exact helpers of
    /// StringExtensions, not to the OutsideStrings searches that IndexOfKeyword uses.
    /// </summary>
    public static int IndexOf(string text, string find)
    {
        return StringExtensions.IndexOfExact(text, find);
    }
    public static int IndexOf(string text, string find, int start)
    {
        return StringExtensions.IndexOfExact(text, find, start);
    }
    public static int LastIndexOf(string text, string find)
    {
        return StringExtensions.LastIndexOfExact(text, find);
    }
    public static bool StartsWith(string text, string start)
    {
        return StringExtensions.StartsWithExact(text, start);
    }
    public static bool StartsWithChar(string text, char start)
    {
        // The char overloads of StringExtensions, StartsWith and EndsWith, back StartsWithChar and
        // EndsWithChar.
        return StringExtensions.StartsWith(text, start);
    }
    public static bool EndsWithChar(string text, char ending)
    {
        return StringExtensions.EndsWith(text, ending);
    }
    /// <summary>
    /// Any index above -1 counts as found, so a match at position 0 still gives true.
    /// </summary>
    public static bool ContainsText(string text, string find)
    {
        return StringExtensions.IndexOfExact(text, find) > -1;
    }
}

/// <summary>Colours converted code in a pane: the VB pane, the compare window, the debug window.</summary>
internal static class CodeColorizer
{
    /// <summary>
    /// Colours the VB pane with the shared keyword and directive lists, the curly-brace flag set to
    /// false and CodeType.VBCode as the language.
    /// </summary>
    public static void ColorizeVB(System.Windows.Forms.RichTextBox box, string code)
    {
        CodeFormatter.FormatCode(box, code, VariousModule.VBCaseSensitiveKeywords, VariousModule.TargetDirectives, App._g16, false, CodeType.VBCode);
    }

    /// <summary>
    /// Uses the same keyword lists and directives as ColorizeVB, but takes the curly-brace flag and
    /// the language from the caller.
    /// </summary>
    public static void ColorizeCode(System.Windows.Forms.RichTextBox box, string code, ContentType sourceContent, ContentType shownContent, CodeType language, bool isCurlyBrace, CodeType displayLanguage)
    {
        CodeFormatter.FormatCode(box, code, VariousModule.VBCaseSensitiveKeywords, VariousModule.TargetDirectives, App._g16, isCurlyBrace, language);
    }
}
