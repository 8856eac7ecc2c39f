/// <summary>
/// VariousModule.cs's name for the string helpers.
/// </summary>
internal static partial class SourceCodeModule
{
    /// <summary>The word at the start of the text (used for the word after an '@').</summary>
    public static string WeirdTrim(string text) { return CharacterExtensionMethods.FirstIdentifier(text); }
    public static string RightTrim(string text) { return text.TrimEnd(); }
    public static bool IsInsideString(string text, int position) { return StringFunctions.IsInString(text, position); }
}
