using System.Drawing;
using System.Windows.Forms;

internal static class WindowPosition
{
	private const string WindowStateKey = "Main Window State";
	private const string WindowLeftKey = "Main Window Left";
	private const string WindowTopKey = "Main Window Top";
	private const string WindowWidthKey = "Main Window Width";
	private const string WindowHeightKey = "Main Window Height";

	//-------------
	// LOAD POSITION
	//-------------

	public static void LoadPosition(Form form)
	{
		// Saved values come from FormWindowState.ToString(), so "Maximized" matches the enum name.
		string windowState = TorbeLio.GetUserValue(WindowStateKey, "Normal");

		// If last saved state was maximised, then set to that
		if (windowState == "Maximized")
		{
			form.WindowState = FormWindowState.Maximized;
			return;
		}

		// Main window width
		int width = int.Parse(TorbeLio.GetUserValue(WindowWidthKey, 0.ToString()));
		// Main window height
		int height = int.Parse(TorbeLio.GetUserValue(WindowHeightKey, 0.ToString()));

		// Only change the size if the saved size is valid
		if (width != 0)
		{
			// Set width ONLY if it's large enough to be legitimately the restore size
			if (width >= form.MinimumSize.Width)
			{
				form.Width = width;
			}
		}

		// Do the same for height
		if (height != 0)
		{
			// Set height ONLY if it's large enough to be legitimately the restore size
			if (height >= form.MinimumSize.Height)
			{
				form.Height = height;
			}
		}

		// Work out the position to come back to, and make sure it on screen

		Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;

		// Main window left - is left inside primary screen working area?
		int left = int.Parse(TorbeLio.GetUserValue(WindowLeftKey, form.Left.ToString()));
		if (left >= workingArea.Left && left + form.Width <= workingArea.Left + workingArea.Width)
		{
			form.Left = left;
		}
		// Main window top - is top inside primary screen working area?
		int top = int.Parse(TorbeLio.GetUserValue(WindowTopKey, form.Top.ToString()));
		if (top >= workingArea.Top && top + form.Height <= workingArea.Top + workingArea.Height)
		{
			form.Top = top;
		}
	}

	//-------------
	// SAVE POSITION
	//-------------

	public static void SavePosition(Form form)
	{
		// The state is always saved, but bounds only when Normal, so the restore size is not
		// replaced by maximized or minimized bounds.
		TorbeLio.SetUserValue(WindowStateKey, form.WindowState.ToString());

		// Position and size are only saved in the normal state.

		if (form.WindowState == FormWindowState.Normal)
		{
			TorbeLio.SetUserValue(WindowLeftKey, form.Left.ToString());
			TorbeLio.SetUserValue(WindowTopKey, form.Top.ToString());
			TorbeLio.SetUserValue(WindowWidthKey, form.Width.ToString());
			TorbeLio.SetUserValue(WindowHeightKey, form.Height.ToString());
		}
	}

	private static string WidthKey(Form form)
	{
		return form.Name + ".width";
	}
	private static string HeightKey(Form form)
	{
		return form.Name + ".height";
	}

	/// <summary>
	/// A saved size is applied only if it is larger than the current size, so a form never opens
	/// smaller than its designed size.
	/// </summary>
	public static void LoadSize(Form form)
	{
		int width = int.Parse(TorbeLio.GetUserValue(WidthKey(form), "0"));
		if (width > form.Width)
		{
			form.Width = width;
		}
		int height = int.Parse(TorbeLio.GetUserValue(HeightKey(form), "0"));
		if (height > form.Height)
		{
			form.Height = height;
		}
	}

	public static void SaveSize(Form form)
	{
		// Fixed-size forms have nothing worth saving.
		if (form.FormBorderStyle != FormBorderStyle.Sizable)
		{
			return;
		}

		if (form.WindowState == FormWindowState.Normal)
		{
			TorbeLio.SetUserValue(WidthKey(form), form.Width.ToString());
			TorbeLio.SetUserValue(HeightKey(form), form.Height.ToString());
		}
	}
}
