using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Keeps the position and size of an options dialog between runs, under user values named after
/// the form ("frmCustomStringReplacements Width", ...). A size smaller than the form's minimum and
/// a position off the primary screen's working area are not restored.
/// </summary>
internal static class FormLayoutSettings
{
    public static void Restore(Form form)
    {
        int width = int.Parse(TorbeLio.GetUserValue(form.Name + " Width", "0"));
        int height = int.Parse(TorbeLio.GetUserValue(form.Name + " Height", "0"));
        if (width > 0 && width >= form.MinimumSize.Width)
        {
            form.Width = width;
        }
        if (height > 0 && height >= form.MinimumSize.Height)
        {
            form.Height = height;
        }
        Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
        int left = int.Parse(TorbeLio.GetUserValue(form.Name + " Left", "-1"));
        int top = int.Parse(TorbeLio.GetUserValue(form.Name + " Top", "-1"));
        if (workingArea.Contains(new Rectangle(left, top, form.Width, form.Height)))
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(left, top);
        }
    }

    /// <summary>Saves the bounds of a form in its normal state (not minimized or maximized).</summary>
    public static void Save(Form form)
    {
        if (form.WindowState != FormWindowState.Normal)
        {
            return;
        }
        TorbeLio.SetUserValue(form.Name + " Left", form.Left.ToString());
        TorbeLio.SetUserValue(form.Name + " Top", form.Top.ToString());
        TorbeLio.SetUserValue(form.Name + " Width", form.Width.ToString());
        TorbeLio.SetUserValue(form.Name + " Height", form.Height.ToString());
    }

    public static void ApplySavedWindowPositionAndSize(Form form)
    {
        Restore(form);
    }

    public static void SaveWindowPositionAndSize(Form form)
    {
        Save(form);
    }
}
