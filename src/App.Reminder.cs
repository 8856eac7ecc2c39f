/// <summary>
/// The Free Edition's reminder after a run, and the language the settings samples are written in.
/// </summary>
internal static partial class App
{
    public static VBSettings.ConvertTo LanguagetoConvertto { get { return VBSettings.ConvertTo.VB; } }

    /// <summary>The Free Edition reminds the user of the Premium Edition after each run.</summary>
    public static bool ShouldShowReminder { get { return IsFreeEdition && !AppUI.CommandLineMode; } }
    public static bool NotifyOnCompletion { get { return ShouldShowReminder; } }

    public static void ShowReminder()
    {
        new frmFreeEditionNag("Thank you for trying the " + ProductName + " " + EditionInfo.GetEditionName() + ".");
    }
    public static void NotifyCompletion()
    {
        ShowReminder();
    }
}
