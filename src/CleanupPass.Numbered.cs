/// <summary>
/// The main version's numbered names (g322) for the members of CleanupPass, the pre-pass. Each
/// forwards to the member its number stands for, matched at the call sites by argument shape and
/// meaning: 325 Process (the engine's Worker_DoWork), 328 IsInsideVerbatim (StringFunctions'
/// string checks), 331 RestoreVerbatimStrings (the final pass, when VB verbatim strings are kept).
/// </summary>
static partial class CleanupPass
{
    public static string Copyright_LorriVik_g325(string source, out int codeLineCount, bool snippetMode, bool option, string sourceName)
    {
        return Process(source, out codeLineCount, snippetMode, option, sourceName);
    }
    public static bool _g328(string line, int position)
    {
        return IsInsideVerbatim(line, position);
    }
    public static void _g331(ref string line)
    {
        RestoreVerbatimStrings(ref line);
    }
}
