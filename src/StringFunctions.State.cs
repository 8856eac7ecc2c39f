/// <summary>
/// StringFunctions spellings used by StandardLists.
/// </summary>
internal static partial class StringFunctions
{
    /// <summary>
    /// Word-aware search outside string and char literals (the 5-argument IndexOf of the readable
    /// files).
    /// </summary>
    public static int IndexOf(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }
}
