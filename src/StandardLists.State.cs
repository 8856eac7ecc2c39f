using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The helpers StandardLists calls under its own names, each forwarding to the member that does
/// the same thing.
/// </summary>
internal static partial class StringCompare
{
    public static bool StartsWithOrdinal(string text, string start)
    {
        return StringExtensions.StartsWithExact(text, start);
    }
}

/// <summary>
/// The labels that open a NOTE, WARNING or TODO comment; the user sets them in the options.
/// </summary>
internal static partial class csharpCommentString
{
    public static string NoteCommentLabel { get { return ConverterSettings.NoteMessage; } }
    public static string WarningCommentLabel { get { return ConverterSettings.WarningMessage; } }
    public static string TodoCommentLabel { get { return ConverterSettings.ToDoMessage; } }
}

/// <summary>
/// Bracket search by bracket kind (the spelling StandardLists uses for DelimiterHelper.FindClosing).
/// </summary>
internal static partial class CommonFunctions
{
    public enum IndexType
    {
        Round,
        Square,
        Curly,
        Angle
    }

    /// <summary>
    /// The index of the bracket that closes the one at or after index, or -1.
    /// </summary>
    public static int CurlyBracketIndex(string text, int index, IndexType type)
    {
        switch (type)
        {
            case IndexType.Square:
                return DelimiterHelper.FindClosing(text, index, BracketType.Square);
            case IndexType.Curly:
                return DelimiterHelper.FindClosing(text, index, BracketType.Curly);
            case IndexType.Angle:
                return DelimiterHelper.FindClosingAngle(text, index);
            default:
                return DelimiterHelper.FindClosing(text, index, BracketType.Round);
        }
    }
}

/// <summary>
/// Hidden strings stay hidden (shared/MAP.md §4): Decode gives its argument back unchanged.
/// </summary>
internal static partial class StringObfuscation
{
    public static string Decode(string text)
    {
        return text;
    }
}

/// <summary>
/// The timing-test run flag: while it is set no NOTE/WARNING/TODO comments are written, so timing
/// runs compare the bare conversion. Normal runs leave it false.
/// </summary>
internal static partial class ConversionTimer
{
    public static bool DoConversionTimingTest;
}
