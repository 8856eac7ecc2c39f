global using DiagnosticSettings = ConversionLog;

/// <summary>
/// The names that the Diagnostic Options dialog (frmDiagnostics) gives the two conversion logs'
/// settings and files.
/// </summary>
internal static partial class ConversionLog
{
    public static bool RecordProcessByFile { get { return RecordProcess; } set { RecordProcess = value; } }
    public static bool RecordLastLinesParsed { get { return RecordLastLines; } set { RecordLastLines = value; } }
    public static string ProcessByFileFilePath { get { return ProcessLogPath; } }
    public static string LastLinesParsedFilePath { get { return LastLinesPath; } }
}
