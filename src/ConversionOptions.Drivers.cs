/// <summary>Options the project and folder drivers read.</summary>
internal static partial class ConversionOptions
{
    /// <summary>The converted project lists its imports at project level ("Add project-level imports", _g1777).</summary>
    public static bool GenerateProjectImports
    {
        get { return _g1777._g1782; }
    }

    private const string ReportFileNameKey = "Folder conversion report file name";

    /// <summary>
    /// The file a folder run writes its report to, in the target folder (or a full path); "" (the
    /// default) writes no report.
    /// </summary>
    public static string ReportFileName
    {
        get { return TorbeLio.GetOptionValue(ReportFileNameKey, ""); }
        set { TorbeLio.SetOptionValue(ReportFileNameKey, value ?? ""); }
    }
}
