/// <summary>
/// The names StandardLists uses for a message record (its CommentInfo): the comment kind, the
/// message text and whether the source line is copied after the comment.
/// </summary>
internal partial class ConversionMessage
{
    public CommentKind CommentType { get { return Category; } }
    public string TestString { get { return Text; } }
    public bool AddHistoryLine { get { return Flag; } }

    /// <summary>
    /// The option key that switches the message on or off (the same key the message options use).
    /// </summary>
    public static string GetSettingName(ConversionIssue messageType)
    {
        return GetDisplayMessageKey(messageType);
    }
}

/// <summary>
/// Fills StandardLists' message table with the message texts (CSharpToVBMessages, which takes in
/// the main version's own table through GeneralMessages).
/// </summary>
internal static partial class StandardListsTFI
{
    public static void AddCommentInfoToDictionary(System.Collections.Generic.Dictionary<ConversionIssue, ConversionMessage> items)
    {
        CSharpToVBMessages.AddAllMessages(items);
    }
}
