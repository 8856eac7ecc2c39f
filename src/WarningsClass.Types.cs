/// <summary>
/// ObjectInfo.cs's name for the conversion-note list (StandardLists).
/// </summary>
internal static partial class WarningsClass
{
    public static void AddWarning(WarningType warning) { StandardLists.AddTodoItem(warning); }
}
