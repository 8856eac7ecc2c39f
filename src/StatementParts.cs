/// <summary>
/// Holds one statement's original and converted code with its indentation, trailing text and
/// comment helper, each stored exactly as passed.
/// </summary>
internal class StatementParts
{
    public string OriginalCode;
    public string ConvertedCode;
    public string Indentation;
    public string TrailingText;
    public CodeCommentHelper Comment;

    public StatementParts(string _OriginalCode, string _ConvertedCode, string _Indentation, string _TrailingText, CodeCommentHelper _Comment)
    {
        OriginalCode = _OriginalCode;
        ConvertedCode = _ConvertedCode;
        Indentation = _Indentation;
        TrailingText = _TrailingText;
        Comment = _Comment;
    }
}
