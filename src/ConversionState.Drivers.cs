/// <summary>
/// The reset before a conversion run (snippet, project, solution or folder): the main version's
/// SessionManager.Initialize clears the cancel flag, the logs and every per-run table.
/// </summary>
internal partial class ConversionState
{
    public static void Reset()
    {
        SessionManager.Initialize();
    }
}
