using System.Text;

/// <summary>
/// Product facts, run flags and licence state shared by the whole program. One member per
/// purpose; the other spellings that the files use forward to it.
/// </summary>
internal static partial class App
{
    public const string ProductName = "C# to VB Converter";

    #region Languages

    /// <summary>The language converted from.</summary>
    public static CodeType _g43 = CodeType.CSharpCode;
    /// <summary>The language converted to.</summary>
    public static CodeType _g42 = CodeType.VBCode;

    public static CodeType SourceLanguage { get { return _g43; } }
    public static CodeType Source { get { return _g43; } }
    public static CodeType TargetLanguage { get { return _g42; } }
    public static CodeType Conversion { get { return _g42; } }

    /// <summary>The languages by name, as compared with SourceLanguage and TargetLanguage.</summary>
    public static class Language
    {
        public const CodeType CSharp = CodeType.CSharpCode;
        public const CodeType VB = CodeType.VBCode;
    }

    public const string SourceLanguageName = "C#";
    public const string TargetLanguageName = "VB";
    public const string ElvaLin_g45 = ".cs";
    public const string _g47 = ".vb";
    public const string SourceFileExtension = ElvaLin_g45;
    public const string TargetFileExtension = _g47;
    public const string SourceProjectExtension = ".csproj";
    public const string TargetProjectExtension = ".vbproj";

    /// <summary>The C# comment token.</summary>
    public const string Copyright_LorriVik_g15 = "//";
    /// <summary>The VB comment token.</summary>
    public const string _g16 = "'";
    /// <summary>The comment token of the text being worked on: C# during the pre-pass, VB after it.</summary>
    public static string _g17 = _g16;
    public static string CommentToken { get { return _g17; } }
    public static string CommentStart { get { return _g17; } }
    /// <summary>The VB doc-comment token.</summary>
    public const string DocCommentToken = "'''";

    #endregion

    #region Run flags

    /// <summary>Set by the Cancel button; a running conversion stops when it sees it.</summary>
    public static bool _g21;
    public static bool Cancel { get { return _g21; } }
    public static bool Cancelled { get { return _g21; } set { _g21 = value; } }
    public static bool CancelRequested { get { return _g21; } set { _g21 = value; } }
    public static bool IsCancelled { get { return _g21; } }

    /// <summary>True while a conversion runs.</summary>
    public static bool Copyright_LorriVik_g20;
    public static bool IsBusy { get { return Copyright_LorriVik_g20; } }

    /// <summary>True once the main window is closing; long loops stop when they see it.</summary>
    public static bool _g14;
    public static bool Closing { get { return _g14; } }
    public static bool IsClosing { get { return _g14; } }

    #endregion

    #region Licence

    /// <summary>No registration code is ever accepted (every check refuses), so this stays true.</summary>
    public static bool IsFreeEdition { get { return true; } }

    /// <summary>Lines of converted code that the Free Edition shows for one snippet.</summary>
    public const int FreeEditionLineLimit = 100;

    /// <summary>Unregistered means the Free Edition: no code is ever accepted here.</summary>
    public static bool _g13 { get { return IsFreeEdition; } }

    /// <summary>
    /// True once lineCount passes the Free Edition limit: the notice is added to the output and
    /// the caller stops writing lines.
    /// </summary>
    public static bool _g18(int lineCount, StringBuilder output)
    {
        if (lineCount <= FreeEditionLineLimit)
            return false;
        output.Append(_g16 + " The Free Edition converts the first " + FreeEditionLineLimit + " lines of a snippet.");
        return true;
    }

    #endregion
}
