using System.Windows.Forms;

/// <summary>
/// The splash screen shown while the program starts.
/// </summary>
internal static class StartupScreen
{
    private static Form screen;

    /// <summary>Shows the loading screen (frmSharedSplash without its Close button) until the main window is shown.</summary>
    public static void ShowScreen()
    {
        screen = new frmSharedSplash(null, false);
    }

    public static void CloseScreen()
    {
        if (screen != null)
        {
            screen.Close();
            screen = null;
        }
    }
}
