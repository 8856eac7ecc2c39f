using System.Windows.Forms;

/// <summary>
/// The splash screen shown while the program starts.
/// </summary>
internal static class StartupScreen
{
    private static Form screen;

    public static void CloseScreen()
    {
        if (screen != null)
        {
            screen.Close();
            screen = null;
        }
    }
}
