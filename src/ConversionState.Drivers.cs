/// <summary>
/// The reset before a conversion run (snippet, project, solution or folder): the main version's
/// SessionManager.Finish clears what the last run left (its imports and Option flags), and
/// SessionManager.Initialize the cancel flag, the logs and every per-run table.
/// </summary>
internal partial class ConversionState
{
    public static void Reset()
    {
        SessionManager.Finish();
        SessionManager.Initialize();
    }
}
