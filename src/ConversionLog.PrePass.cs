/// <summary>
/// CleanupPass's names for the diagnostic log: TraceLine records the line being handled and
/// RecordTiming the time a pass took for a file.
/// </summary>
internal static partial class ConversionLog
{
    public static void TraceLine(string line, string stage, string fileName, bool recursive)
    {
        RecordLine(line, stage, fileName, recursive);
    }
    public static void RecordTiming(string fileName, int elapsedMs, string stage)
    {
        LogFile(fileName, elapsedMs, stage);
    }
}
