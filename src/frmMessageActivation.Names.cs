// The names the Conversion Message Options dialog (frmMessageActivation) gives the message table of
// StandardLists (message → record, and whether a message is written), its records (ConversionMessage)
// and the message kinds (ConversionIssue).
global using ConversionMessageOptions = StandardLists;
global using ConversionMessageOption = ConversionMessage;
global using ConversionMessageId = ConversionIssue;

internal static partial class StandardLists
{
    public static System.Collections.Generic.Dictionary<ConversionIssue, ConversionMessage> Dictionary { get { return TodoItems; } }

    public static bool GetOptionValue(ConversionIssue message)
    {
        return IsCommentEnabled(message);
    }
}

internal partial class ConversionMessage
{
    public string DisplayText { get { return Text; } }
    public CommentKind MessageType { get { return Category; } }
}

/// <summary>
/// The note, warning and to-do markers as the Conversion Message Options dialog names them; each
/// forwards to ConverterSettings ("Note message", "Warning message", "ToDo message").
/// </summary>
internal static partial class ConversionSettings
{
    public static string NoteMessagePrefix { get { return ConverterSettings.NoteMessage; } set { ConverterSettings.NoteMessage = value; } }
    public static string WarningMessagePrefix { get { return ConverterSettings.WarningMessage; } set { ConverterSettings.WarningMessage = value; } }
    public static string ToDoMessagePrefix { get { return ConverterSettings.ToDoMessage; } set { ConverterSettings.ToDoMessage = value; } }
}
