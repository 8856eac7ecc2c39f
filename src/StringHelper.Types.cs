/// <summary>
/// StringHelper members used by Numbers.cs and ObjectInfo.cs, forwarding to StringExtensions
/// (shared_names.md §3.1b).
/// </summary>
internal static partial class StringHelper
{
    public static bool StartsWith(string text, string start) { return StringExtensions.StartsWithExact(text, start); }
    public static bool StartsWith(string text, char start) { return StringExtensions.StartsWith(text, start); }
    public static bool StartsWithOrdinal(string text, string start) { return StringExtensions.StartsWithExact(text, start); }
    public static bool EndsWith(string text, string end) { return StringExtensions.EndsWithExact(text, end); }
    public static bool EndsWith(string text, char end) { return StringExtensions.EndsWith(text, end); }
    public static bool EndsWithChar(string text, char end) { return StringExtensions.EndsWith(text, end); }
    public static bool EndsWithOrdinal(string text, string end) { return StringExtensions.EndsWithExact(text, end); }
    public static int IndexOf(string text, string find) { return StringExtensions.IndexOfExact(text, find); }
    public static int IndexOf(string text, string find, int start) { return StringExtensions.IndexOfExact(text, find, start); }
    public static int LastIndexOf(string text, string find, int start) { return StringExtensions.LastIndexOfExact(text, find, start); }

    /// <summary>
    /// The text after a leading attribute section ("[...]", or several chained), trimmed at its
    /// start; text that does not start with '[' comes back as it is.
    /// </summary>
    public static string GetPostAttributeText(string text)
    {
        string trimmed = text.TrimStart();
        if (!StringExtensions.StartsWith(trimmed, '['))
        {
            return text;
        }

        int close = DelimiterHelper.FindClosingOfChain(trimmed, 0, BracketType.Square);
        if (close == -1)
        {
            return text;
        }

        return trimmed.Substring(close + 1).TrimStart();
    }
}
