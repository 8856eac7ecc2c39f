// The names that GenericTypeArguments.cs gives the shared string and type-argument helpers. Each
// member forwards to the helper that does the work (shared_names.md §3.1b, §3.3).

internal static partial class TextTests
{
    public static bool StartsWith(string text, string start)
    {
        return StringExtensions.StartsWithExact(text, start);
    }
    public static bool StartsWith(string text, char start)
    {
        return StringExtensions.StartsWith(text, start);
    }
    public static bool EndsWith(string text, char ending)
    {
        return StringExtensions.EndsWith(text, ending);
    }
}

internal static partial class TypeArgumentText
{
    /// <summary>The argument at position index of a "&lt;...&gt;" or "(Of ...)" list.</summary>
    public static string GetArgument(string typeArguments, int index)
    {
        return GenericTypeArguments.GetTypeArgument(typeArguments, index);
    }
}

/// <summary>
/// Keeps the array part of a type in its suffix, not in its type argument list.
/// </summary>
internal static partial class ArrayNotation
{
    /// <summary>
    /// Moves any text after the closing bracket of the type argument list ("&lt;T&gt;[]" or "(Of
    /// T)()") to the front of suffix, so "&lt;int&gt;[]" with suffix "" becomes "&lt;int&gt;" with
    /// suffix "[]". A list whose close is not found is left as it is.
    /// </summary>
    public static void MoveArraySuffix(ref string typeArguments, ref string suffix)
    {
        string text = typeArguments.Trim();
        int close;
        if (StringExtensions.StartsWith(text, '<'))
        {
            close = DelimiterHelper.FindClosingAngle(text, 0);
        }
        else if (StringExtensions.StartsWithExact(text, "(Of "))
        {
            close = DelimiterHelper.FindClosing(text, 0, BracketType.Round);
        }
        else
        {
            return;
        }

        if (close > -1 && close < text.Length - 1)
        {
            suffix = text.Substring(close + 1).Trim() + suffix;
            typeArguments = text.Substring(0, close + 1);
        }
    }
}
