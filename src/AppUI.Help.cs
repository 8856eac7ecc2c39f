/// <summary>
/// The steps that the update and renewal notices take after their links: register a new code, or
/// quit so that the new version can be installed.
/// </summary>
internal static partial class AppUI
{
    public static void GoToRegistrationPage()
    {
        bool registered;
        new frmRegCode(MainForm, out registered);
        if (registered)
            MainForm.RefreshInterface();
    }

    public static void QuitButton_Click()
    {
        ExitApplication();
    }
}
