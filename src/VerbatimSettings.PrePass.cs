/// <summary>
/// The user options CleanupPass reads for verbatim strings (_g1777): KeepMultiline is "Use VB verbatim
/// strings" (g1788; the final pass then restores them with g331 and drops the multiline marker from
/// comments only when it is off), NewLineExpression is the VB line-break text chosen in the new-line
/// options (g1781).
/// </summary>
internal static partial class VerbatimSettings
{
    public static bool KeepMultiline
    {
        get { return _g1777._g1788; }
    }
    public static string NewLineExpression
    {
        get { return _g1777._g1781; }
    }
}
