global using ListViewColumnHandler = ListViewColumnSizer;

/// <summary>
/// The group dialog's folder picker starts at the last target folder: the main window's.
/// </summary>
internal static partial class ConversionSettings
{
    public static string LastTargetFolder { get { return AppUI.MainForm.TargetFolder; } }
}
