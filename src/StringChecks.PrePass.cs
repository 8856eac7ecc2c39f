/// <summary>
/// CleanupPass's name for the exact (ordinal) string tests of StringExtensions; each member
/// forwards to the StringExtensions member that does the work (shared_names.md §3.1b).
/// </summary>
internal static partial class StringChecks
{
    public static bool StartsWith(string text, string start)
    {
        return StringExtensions.StartsWithExact(text, start);
    }
    public static bool StartsWith(string text, char start)
    {
        return StringExtensions.StartsWith(text, start);
    }
    public static bool EndsWith(string text, string ending)
    {
        return StringExtensions.EndsWithExact(text, ending);
    }
    public static bool EndsWith(string text, char ending)
    {
        return StringExtensions.EndsWith(text, ending);
    }
    public static int IndexOf(string text, string find)
    {
        return StringExtensions.IndexOfExact(text, find);
    }
    public static int IndexOf(string text, string find, int start)
    {
        return StringExtensions.IndexOfExact(text, find, start);
    }
    public static int LastIndexOf(string text, string find, int start)
    {
        return StringExtensions.LastIndexOfExact(text, find, start);
    }
    public static string RemoveWhitespace(string text)
    {
        return StringExtensions.TrimAndRemoveSpaces(text);
    }
}
