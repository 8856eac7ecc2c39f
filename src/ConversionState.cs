internal partial class ConversionState
{
    /// <summary>
    /// Each field below is protected, and the properties that expose some of them have getters
    /// only, so only this class or a derived class can change these values.
    /// </summary>
    protected ConversionSettings settings;
    protected string sourceText;
    protected bool succeeded;
    protected string outputText;
    protected bool hasWarnings;
    protected int warningCount;
    protected bool cancelled;
    protected bool timedOut;
    protected bool truncated;
    protected LineTracker lineTracker;
    protected ConversionStatus status;
    protected int errorCount;
    protected int unconvertedCount;
    protected System.Collections.Generic.List<ConversionMessage> messages;
    protected TypeRegistry typeRegistry;
    protected bool isFragment;
    protected string fileName;
    protected string inputPath;
    protected string outputPath;
    protected bool isProject;
    /// <summary>
    /// Each property returns its backing field as it is, with no check or default, so an unassigned
    /// string field reads as null.
    /// </summary>
    public string SourceText
    {
        get { return sourceText; }
    }
    public string OutputText
    {
        get { return outputText; }
    }
    public string FileName
    {
        get { return fileName; }
    }
    public bool Succeeded
    {
        get { return succeeded; }
    }
    public ConversionSettings Settings
    {
        get { return settings; }
    }
    /// <summary>
    /// LineCount is read from lineTracker on each access rather than stored, so it throws
    /// NullReferenceException while lineTracker is null.
    /// </summary>
    public int LineCount
    {
        get { return lineTracker.LineCount; }
    }
    public bool Truncated
    {
        get { return truncated; }
    }
    public bool Cancelled
    {
        get { return cancelled; }
    }
    public ConversionStatus Status
    {
        get { return status; }
    }
    public int ErrorCount
    {
        get { return errorCount; }
    }
    public int UnconvertedCount
    {
        get { return unconvertedCount; }
    }
    /// <summary>
    /// This returns the list object itself, not a copy, so callers can add or remove messages, and
    /// this state will see those changes.
    /// </summary>
    public System.Collections.Generic.List<ConversionMessage> Messages
    {
        get { return messages; }
    }
    public bool HasWarnings
    {
        get { return hasWarnings; }
    }
    public int WarningCount
    {
        get { return warningCount; }
    }
    public bool TimedOut
    {
        get { return timedOut; }
    }
}
