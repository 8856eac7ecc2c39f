// The names that the changed-conversion-results window (frmDebugMessage) gives the pane finder
// (RichTextFinder, whose aliases stand in RichTextFinder.Names.cs) and the VB pane colouring
// (CodeFormatter).
using System.Windows.Forms;

/// <summary>Where the code of a changed conversion result came from.</summary>
internal enum DebugMessageType
{
    FileLocation,
    Sample
}

/// <summary>The kinds of text a code pane holds.</summary>
internal enum ContentType
{
    Source,
    ConvertedCode
}

internal static partial class RichTextFinder
{
    public static string LastSearchedString { get { return SearchText; } }

    public static void FindAgain()
    {
        FindNext();
    }

    /// <summary>Makes the pane the user entered the one that Find Again searches.</summary>
    public static void UpdateEditMenuForDockedForm(RichTextBox rtb, Form sender)
    {
        Initialize(rtb, sender);
    }
}

/// <summary>Colours converted code in a pane as the main window's VB pane does.</summary>
internal static class CodeColorizer
{
    public static void ColorizeCode(RichTextBox box, string code, ContentType sourceContent, ContentType shownContent, CodeType language, bool isCurlyBrace, CodeType displayLanguage)
    {
        CodeFormatter.FormatCode(box, code, VariousModule.VBCaseSensitiveKeywords, VariousModule.TargetDirectives, App._g16, isCurlyBrace, language);
    }
}

internal static partial class App
{
    /// <summary>The language that converted code is shown and coloured in.</summary>
    public static CodeType TargetDisplayLanguage { get { return TargetLanguage; } }
    public static CodeType TargetDisplayLanguageFlag { get { return TargetLanguage; } }
}
