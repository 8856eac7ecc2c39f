/// <summary>
/// CleanupPass's name for the diagnostic log's timing record: the time a pass took for a file.
/// (Its TraceLine is declared with the symbol passes' names in CodeDetails.Dialect.cs.)
/// </summary>
internal static partial class ConversionLog
{
    public static void RecordTiming(string fileName, int elapsedMs, string stage)
    {
        LogFile(fileName, elapsedMs, stage);
    }
}
