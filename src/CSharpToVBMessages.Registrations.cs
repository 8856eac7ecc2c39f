// The message texts (CSharpToVBMessages) are keyed by the engine's issue names (ConversionIssue).
global using MessageType = ConversionIssue;

using System.Collections.Generic;

/// <summary>The comment kinds the message texts are registered under; a task is a to-do comment.</summary>
internal static class MessageSeverity
{
    public const CommentKind Note = CommentKind.Note;
    public const CommentKind Warning = CommentKind.Warning;
    public const CommentKind Task = CommentKind.ToDo;
}

/// <summary>
/// The shared general texts, registered before CSharpToVBMessages' own: the main version's message
/// table (ConversionMessages), less the comparison text that CSharpToVBMessages registers itself
/// (a text may be registered only once).
/// </summary>
internal static class GeneralMessages
{
    public static void AddGeneralMessages(Dictionary<ConversionIssue, ConversionMessage> messages)
    {
        Dictionary<ConversionIssue, ConversionMessage> general = new Dictionary<ConversionIssue, ConversionMessage>();
        ConversionMessages.AddMessages(general);
        general.Remove(ConversionIssue.ComparisonInvolvingNullableTypeInstances);
        foreach (KeyValuePair<ConversionIssue, ConversionMessage> message in general)
            messages.Add(message.Key, message.Value);
    }
}

/// <summary>
/// The texts of the engine's notes on what VB cannot say the C# way, for the issues that
/// CSharpToVBMessages has no text for (the first three in the wording of another version's note
/// table, DorbevoConverterBase.PopulateConvertNotes, which is not built).
/// </summary>
internal static class VBLanguageMessages
{
    public static void AddMessages(Dictionary<ConversionIssue, ConversionMessage> messages)
    {
        messages.Add(ConversionIssue.AssignmentsWithinExpressions, new ConversionMessage("The following line contains an assignment within expression that was not extracted by " + App.ProductName + ":", MessageSeverity.Task, true));
        messages.Add(ConversionIssue.ExtractedAssignmentWithinExpression, new ConversionMessage("An assignment within expression was extracted from the following statement:", MessageSeverity.Warning, true));
        messages.Add(ConversionIssue.NoEquivalentToChecked, new ConversionMessage("There is no equivalent to a 'checked' expression in VB:", MessageSeverity.Task, true));
        messages.Add(ConversionIssue.NoEquivalentToUnchecked, new ConversionMessage("There is no equivalent to an 'unchecked' expression in VB:", MessageSeverity.Task, true));
        messages.Add(ConversionIssue.RefReturnLocalOrMethodCall, new ConversionMessage("There is no equivalent to 'ref' returns and 'ref' locals in VB:", MessageSeverity.Task, false));
        messages.Add(ConversionIssue.UnderscoreIdentifier, new ConversionMessage("An underscore by itself is not a valid identifier in VB:", MessageSeverity.Note, true));
    }
}

/// <summary>
/// The texts of the engine's notes on C# source constructs it leaves out, for the issues that
/// CSharpToVBMessages has no text for.
/// </summary>
internal static class CSharpSourceMessages
{
    public static void AddMessages(Dictionary<ConversionIssue, ConversionMessage> messages)
    {
        messages.Add(ConversionIssue.LocalFunction, new ConversionMessage($"Local functions are not converted by {App.ProductName}:", MessageSeverity.Task, false));
        messages.Add(ConversionIssue.CSharpUnsafeCode, new ConversionMessage("There is no equivalent to C# 'unsafe' code in VB:", MessageSeverity.Task, false));
        messages.Add(ConversionIssue.ReadOnlyStruct, new ConversionMessage("VB has no equivalent to the C# 'readonly' modifier on a struct:", MessageSeverity.Note, true));
        messages.Add(ConversionIssue.RefStruct, new ConversionMessage("VB has no equivalent to the C# 'ref' modifier on a struct:", MessageSeverity.Note, true));
    }
}
