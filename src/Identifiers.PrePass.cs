/// <summary>
/// CleanupPass's name for the identifier helpers of CharacterExtensionMethods; each member forwards to
/// the member that does the work (shared_names.md §3.1). GetFirstWord must stop at '(' and '.':
/// CleanupPass compares it with "foreach" in "foreach(var x in y)" and walks "a?.b.c()" one member at
/// a time, so it is the leading identifier.
/// </summary>
internal static partial class Identifiers
{
    public static string GetFirstWord(string text)
    {
        return CharacterExtensionMethods.FirstIdentifier(text);
    }
    public static string GetLastIdentifier(string text)
    {
        return CharacterExtensionMethods.LastIdentifier(text);
    }
    public static string GetLastWord(string text)
    {
        return StringFunctions.LastWord(text);
    }
    public static bool IsIdentifier(string text)
    {
        return CharacterExtensionMethods.IsValidIdentifier(text);
    }
    public static bool IsIdentifierChar(char ch)
    {
        return CharacterExtensionMethods.IsIdentifierCharacter(ch);
    }
}
