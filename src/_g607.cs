using System.Collections.Generic;

/// <summary>
/// The messages a conversion collects for the console instead of showing them in message boxes
/// (ConsoleOptions, _g604, hides message boxes in command-line runs). A conversion starts with
/// none (_g409).
/// </summary>
internal static partial class _g607
{
    private static readonly List<string> messages = new List<string>();

    /// <summary>Start of a conversion.</summary>
    public static void _g409()
    {
        messages.Clear();
    }

    /// <summary>Keeps a message for the console.</summary>
    public static void Add(string message)
    {
        if (!string.IsNullOrEmpty(message))
        {
            messages.Add(message);
        }
    }

    /// <summary>The messages of the current conversion, oldest first.</summary>
    public static List<string> Messages
    {
        get { return new List<string>(messages); }
    }
}
