/// <summary>
/// Other spellings of App members used by ObjectInfo.cs and VariousModule.cs.
/// </summary>
internal static partial class App
{
    /// <summary>The language converted from (same as SourceLanguage).</summary>
    public static CodeType InputLanguage { get { return _g43; } }

    /// <summary>The language converted to (same as TargetLanguage).</summary>
    public static CodeType OutputLanguage { get { return _g42; } }

    /// <summary>
    /// Checked inside VariousModule.EscapeAtKeywords' loop, where the main version stops a running
    /// conversion: the cancel flag.
    /// </summary>
    public static bool SuccessfulMessageBoxOutput { get { return _g21; } }
}
