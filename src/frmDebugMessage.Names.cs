// The names of the changed-conversion-results window (frmDebugMessage); its names for the pane
// finder stand in RichTextFinder.Names.cs, for the pane colouring in CodeFormatter.Names.cs.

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

internal static partial class App
{
    /// <summary>The language that converted code is shown and coloured in.</summary>
    public static CodeType TargetDisplayLanguage { get { return TargetLanguage; } }
    public static CodeType TargetDisplayLanguageFlag { get { return TargetLanguage; } }
}
