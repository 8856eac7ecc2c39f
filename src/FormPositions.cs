// The options dialogs' name for the same positions.
global using FormLayoutSettings = FormPositions;

using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Keeps a dialog's place and size between uses, as one user value per dialog name
/// ("frmProjectGroup Bounds" = "left,top,width,height"). A saved place is used only when it lies
/// inside the primary screen's working area, as WindowPosition does for the main window.
/// </summary>
internal static class FormPositions
{
    public static void RestorePosition(Form form)
    {
        string[] parts = TorbeLio.GetUserValue(form.Name + " Bounds", "").Split(',');
        int left, top, width, height;
        if (parts.Length != 4 || !int.TryParse(parts[0], out left) || !int.TryParse(parts[1], out top) || !int.TryParse(parts[2], out width) || !int.TryParse(parts[3], out height))
            return;
        Rectangle bounds = new Rectangle(left, top, width, height);
        if (Screen.PrimaryScreen.WorkingArea.Contains(bounds))
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = bounds;
        }
    }

    public static void SavePosition(Form form)
    {
        if (form.WindowState == FormWindowState.Normal)
        {
            Rectangle bounds = form.Bounds;
            TorbeLio.SetUserValue(form.Name + " Bounds", bounds.Left + "," + bounds.Top + "," + bounds.Width + "," + bounds.Height);
        }
    }

    // The options dialogs' names for the same two steps.
    public static void Restore(Form form)
    {
        RestorePosition(form);
    }
    public static void ApplySavedWindowPositionAndSize(Form form)
    {
        RestorePosition(form);
    }
    public static void Save(Form form)
    {
        SavePosition(form);
    }
    public static void SaveWindowPositionAndSize(Form form)
    {
        SavePosition(form);
    }
}
