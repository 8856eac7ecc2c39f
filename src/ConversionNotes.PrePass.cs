using System.Text;

/// <summary>
/// CleanupPass's name for the note collector StandardLists (g857); each member forwards to the member
/// that does the work (shared_names.md §3.7). The catch in CleanupPass.Process is
/// StandardLists.AddIsNotConvertedComment spelled out: LineConverted = false lifts the comment
/// suppression, Insert adds the to-do line, and CurrentLine is the copied source line.
/// </summary>
internal static partial class ConversionNotes
{
    public static void BeginLine()
    {
        StandardLists.ClearCommentLists();
    }
    public static string CurrentLine
    {
        get { return StandardLists.csharpHistoryLine; }
        set { StandardLists.csharpHistoryLine = value; }
    }
    public static void Add(ConversionIssue note)
    {
        StandardLists.AddTodoItem(note);
    }
    public static void Flush(StringBuilder output)
    {
        StandardLists.WriteCommentsToStringBuilder(output);
    }
    public static bool LineConverted
    {
        set { StandardLists.AddCommentsNotHidden = value; }
    }
    public static void Insert(StringBuilder output, CommentKind kind, string text)
    {
        StandardLists.AddTodoItem(output, kind, text);
    }
}
