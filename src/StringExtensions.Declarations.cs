/// <summary>
/// The string-argument spellings ProjectConversionHelpers.cs uses on StringExtensions; each forwards
/// to the ordinal member doing the same (shared_names.md §3.1b). They are plain static calls, not
/// extensions, so string's own instance methods keep their meaning everywhere else.
/// </summary>
internal static partial class StringExtensions
{
    public static bool StartsWith(string text, string beginning)
    {
        return StartsWithExact(text, beginning);
    }
    public static bool EndsWith(string text, string ending)
    {
        return EndsWithExact(text, ending);
    }
    public static int IndexOfText(string text, string find)
    {
        return IndexOfExact(text, find);
    }
    public static int IndexOfText(string text, string find, int start)
    {
        return IndexOfExact(text, find, start);
    }
    /// <summary>The first whole-word, case-sensitive occurrence.</summary>
    public static int IndexOfWord(string text, string word)
    {
        return StringFunctions.IndexOfWord(text, word, 0, false, true);
    }
    /// <summary>
    /// The first whole-word, case-sensitive occurrence that begins before endIndex (the
    /// declaration's name before its parameter list), or -1.
    /// </summary>
    public static int IndexOfWord(string text, string word, int endIndex)
    {
        int index = StringFunctions.IndexOfWord(text, word, 0, false, true);
        return index < endIndex ? index : -1;
    }
    public static string RemoveSpaces(string text)
    {
        return TrimAndRemoveSpaces(text);
    }
}
