/// <summary>
/// Whether the current conversion is a code snippet (the main window's Convert) rather than the files
/// of a project. The pre-pass sets it at its start from its snippetMode argument.
/// </summary>
internal partial class ConversionState
{
    public static bool SnippetMode { get; set; }
}
