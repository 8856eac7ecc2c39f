// The compare window's name for the wait cursor.
global using WaitCursor = BusyIndicator;

using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The names that the compare window (frmCompare) gives the font and scroll helpers; each forwards
/// to the helper that does the work.
/// </summary>
internal static partial class AppUI
{
    public static Font LoadFont(string fontNameKey, string fontStyleKey, string fontSizeKey)
    {
        return LoadUserFont(fontNameKey, fontStyleKey, fontSizeKey);
    }
    public static void SaveFont(Font font, string fontNameKey, string fontStyleKey, string fontSizeKey)
    {
        SaveUserFont(font, fontNameKey, fontStyleKey, fontSizeKey);
    }
    public static Font ChooseFont(Font currentFont, Form owner)
    {
        return SelectFont(currentFont, owner);
    }
    public static void ScrollToSamePosition(RichTextBox source, RichTextBox target)
    {
        SynchronizeCaretPosition(source, target);
    }
}
