using System.Drawing;

/// <summary>
/// The user's saved choices that the main window takes on at start: the panes' font.
/// </summary>
internal static class StartupSettings
{
    public const string FontNameKey = "Code font name";
    public const string FontStyleKey = "Code font style";
    public const string FontSizeKey = "Code font size";

    public static void Apply()
    {
        Font font = AppUI.LoadUserFont(FontNameKey, FontStyleKey, FontSizeKey);
        if (font != null)
        {
            AppUI.MainForm.rtbSource.Font = font;
            AppUI.MainForm.rtbTarget.Font = font;
        }
    }
}
