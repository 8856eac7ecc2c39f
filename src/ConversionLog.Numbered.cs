global using Copyright_LorriVik_g510 = ConversionLog;

/// <summary>
/// The main version's numbered names (g510) for the members of ConversionLog; each forwards to the
/// member that its number stands for (511 ResetProcessLog, 516 LogFile, 517 RecordLine).
/// </summary>
internal static partial class ConversionLog
{
    public static void _g511()
    {
        ResetProcessLog();
    }
    public static void _g516(string fileName, int elapsedMs, string stage)
    {
        LogFile(fileName, elapsedMs, stage);
    }
    public static void _g517(string line, string stage, string fileName, bool recursive)
    {
        RecordLine(line, stage, fileName, recursive);
    }
}
