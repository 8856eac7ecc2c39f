/// <summary>
/// Classifies a file name by its ending, matching "." plus the extension first, then, when no dot
/// is required, the bare extension suffix, reporting the configured FileKind.
/// </summary>
internal class FileExtensionRule
{
    private string _extension;
    private FileKind _kind;
    private bool _dotRequired;

    public FileExtensionRule(string extension, FileKind kind, bool dotRequired)
    {
        _extension = extension;
        _kind = kind;
        _dotRequired = dotRequired;
    }

    public bool TryMatch(string fileName, out FileKind kind)
    {
        if (fileName.IndexOf('.') > -1 && StringHelper.EndsWith(fileName, "." + _extension))
        {
            kind = _kind;
            return true;
        }

        // With extension "txt", "notestxt" fails the dotted check but matches here.
        if (!_dotRequired && StringHelper.EndsWith(fileName, _extension))
        {
            kind = _kind;
            return true;
        }

        // Non-matches report FileKind.None.
        kind = FileKind.None;
        return false;
    }
}
