/// <summary>
/// Product facts, run flags and licence state shared by the whole program.
/// </summary>
internal static class App
{
    public const string ProductName = "C# to VB Converter";

    /// <summary>Set by the Cancel button; a running conversion stops when it sees it.</summary>
    public static bool _g21;
}
