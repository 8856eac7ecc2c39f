/*
 * Shared static helpers for the user interface: a main-form reference, a command-line-mode switch,
 * message boxes, font and file dialogs, and list and text formatting. Turning command-line mode
 * off restores the main form, and turning it on attaches the console on Windows NT. Message and
 * error boxes are owned by the main form once one is assigned, and DisplayToMessageBoxOrConsole
 * sends text to the console or a box depending on the mode. Fonts are kept as three user values
 * through TorbeLio, and LoadUserFont returns null for the default font. The file and folder
 * dialogs return an empty string on cancel.
 */
using System;

using System.Runtime.InteropServices;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

internal static partial class AppUI
{
    private static frmMain mainForm;
    public static frmMain MainForm
    {
        get
        {
            return mainForm;
        }
        set
        {
            mainForm = value;
        }
    }

    /// <summary>
    /// False both when no form has been assigned and when the assigned form is hidden.
    /// </summary>
    public static bool IsMainFormShown
    {
        get
        {
            return mainForm != null && mainForm.Visible;
        }
    }

    private static bool commandLineMode = false;
    public static bool CommandLineMode
    {
        get
        {
            return commandLineMode;
        }

        set
        {
            // The form is restored only on a change from true to false. Those calls run before the
            // field is updated, so CommandLineMode still reads true while they execute.
            if (commandLineMode && !value)
            {
                if (mainForm != null)
                {
                    mainForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    mainForm.PrepareInterface();
                    StartupSettings.Apply();
                    mainForm.RefreshInterface();
                }
            }
            commandLineMode = value;
            // Each assignment of true calls AttachConsole again, even if the mode was already on.
            if (commandLineMode)
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    AttachConsole(-1);
            }
        }
    }
    /// <summary>
    /// All these aliases read the same field. Only IsCommandLineMode has a setter, and it goes
    /// through CommandLineMode, so it triggers the same form restore and console attach.
    /// </summary>
    public static bool IsCommandLineMode { get { return CommandLineMode; } set { CommandLineMode = value; } }
    public static bool Copyright_LorriVik_g1470 { get { return CommandLineMode; } }
    public static bool IsCommandLine { get { return CommandLineMode; } }
    public static bool IsConsoleMode { get { return CommandLineMode; } }
    /// <summary>Folder runs convert the folder's projects as web projects only when this is set.</summary>
    public static bool convertAsWebSite;
    /// <summary>Assembly loading problems are written to the console in command-line mode.</summary>
    public static bool DisplayLoadingMessageBox { get { return CommandLineMode; } }
    public static bool ElvaLin_g1470 { get { return CommandLineMode; } }

    [DllImport("kernel32.dll", EntryPoint = "AttachConsole")]
    private static extern bool AttachConsole(int processId);

    #region Procedures

    public static void ExitApplication()
    {
        Application.Exit();
    }

    /// <summary>
    /// Ends a command-line run: the output is already written to the console.
    /// </summary>
    public static void ExitConsole()
    {
        // Output is flushed first because Environment.Exit ends the process at once with exit code
        // 0.
        Console.Out.Flush();
        Environment.Exit(0);
    }
    /// <summary>
    /// Both this method and ShutDown end the whole process through ExitConsole, whatever the mode.
    /// </summary>
    public static void ExitCommandLineMode()
    {
        ExitConsole();
    }
    public static void ShutDown()
    {
        ExitConsole();
    }

    public static void DoEvents()
    {
        // Pending window messages are handled here, so event handlers may run before this call
        // returns.
        Application.DoEvents();
    }

    [System.Diagnostics.DebuggerHidden]
    public static void DisplayMessageBox(string message)
    {
        // Without a main form, the box is shown with no owner window.
        if (mainForm == null)
        {
            MessageBox.Show(message, App.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        MessageBox.Show(mainForm, message, App.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
    [System.Diagnostics.DebuggerHidden]
    public static void DisplayMessageBox(Form owner, string message)
    {
        MessageBox.Show(owner, message, App.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    [System.Diagnostics.DebuggerHidden]
    public static bool DisplayYesNoQuestion(System.Windows.Forms.Form owner, string question, bool defaultYes)
    {
        // defaultYes chooses which button has focus: Button1 is Yes and Button2 is No. The result
        // is true only when Yes is clicked.
        if (defaultYes)
        {
            return MessageBox.Show(owner, question, App.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes;
        }
        else
        {
            return MessageBox.Show(owner, question, App.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes;
        }
    }

    public static bool Confirm(System.Windows.Forms.Form owner, string question, bool defaultYes)
    {
        return DisplayYesNoQuestion(owner, question, defaultYes);
    }

    [System.Diagnostics.DebuggerHidden]
    public static void DisplayErrorMessage(string message)
    {
        // Same owner rule as DisplayMessageBox, but with the Hand (stop) icon.
        if (mainForm == null)
        {
            MessageBox.Show(message, App.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else
        {
            MessageBox.Show(mainForm, message, App.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
    [System.Diagnostics.DebuggerHidden]
    public static void DisplayErrorMessage(Form owner, string message)
    {
        MessageBox.Show(owner, message, App.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }

    [System.Diagnostics.DebuggerHidden]
    public static void DisplayApplicationError(string message)
    {
        // The title adds " Application Error" after the product name so these boxes stand apart
        // from ordinary errors.
        if (mainForm == null)
        {
            MessageBox.Show(message, App.ProductName + " Application Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else
        {
            MessageBox.Show(mainForm, message, App.ProductName + " Application Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    public static void DisplayToMessageBoxOrConsole(string message)
    {
        // The field is read directly, so no setter side effects occur.
        if (commandLineMode)
        {
            Console.WriteLine(message);
        }
        else
        {
            DisplayMessageBox(message);
        }
    }

    public static void SynchronizeCaretPosition(System.Windows.Forms.RichTextBox source, System.Windows.Forms.RichTextBox target)
    {
        // Skipping empty texts also avoids dividing by zero. For example, a caret at 50 in a
        // 200-character source gives 0.25, which puts the target caret at Floor(0.25 × 80) = 20 in
        // an 80-character target.
        if (source.Text.Length > 0 && target.Text.Length > 0)
        {
            double CaretPositionPercentage = (double)source.SelectionStart / source.Text.Length;
            target.SelectionStart = (int)Math.Floor(CaretPositionPercentage * target.Text.Length);
            target.Focus();
            target.ScrollToCaret();
        }
    }

    public static System.Drawing.Font LoadUserFont(string fontNameKey, string fontStyleKey, string fontSizeKey)
    {
        // Missing values fall back to Consolas, Regular and 10.2.
        string fontName = TorbeLio.GetUserValue(fontNameKey, "Consolas");
        System.Drawing.FontStyle fontStyle = (System.Drawing.FontStyle)Enum.Parse(typeof(System.Drawing.FontStyle), TorbeLio.GetUserValue(fontStyleKey, System.Drawing.FontStyle.Regular.ToString()));
        float fontSize = Convert.ToSingle(TorbeLio.GetUserValue(fontSizeKey, 10.2f.ToString()));
        try
        {
            System.Drawing.Font resultFont = new System.Drawing.Font(new System.Drawing.FontFamily(fontName), fontSize, fontStyle);
            // Any one setting that differs from those defaults counts as changed. For example, a
            // stored size of 12 returns the new font even with Consolas Regular.
            bool fontChanged = (fontName != "Consolas" || fontStyle != System.Drawing.FontStyle.Regular || fontSize != 10.2f);
            return (fontChanged ? resultFont : null); // Send back null if the font selected was the default.
        } // try
        catch { } // If there is a problem converting the retrieved information into a font, return the default.

        return null;
    }
    /// <summary>
    /// The values are written with ToString so that LoadUserFont can read them back with Enum.Parse
    /// and Convert.ToSingle. A combined style such as "Bold, Italic" parses back into both flags.
    /// </summary>
    public static void SaveUserFont(System.Drawing.Font font, string fontNameKey, string fontStyleKey, string fontSizeKey)
    {
        TorbeLio.SetUserValue(fontNameKey, font.FontFamily.Name);
        TorbeLio.SetUserValue(fontStyleKey, font.Style.ToString());
        TorbeLio.SetUserValue(fontSizeKey, font.Size.ToString());
    }
    public static System.Drawing.Font SelectFont(System.Drawing.Font currentFont, System.Windows.Forms.Form owner)
    {
        using (System.Windows.Forms.FontDialog FontPicker = new System.Windows.Forms.FontDialog())
        {
            // The dialog starts on the current font. Effects, colour, script, vertical and vector
            // options are turned off, and only installed fonts are accepted.
            FontPicker.Font = currentFont;
            FontPicker.ShowEffects = false;
            FontPicker.ShowColor = false;
            FontPicker.AllowScriptChange = false;
            FontPicker.AllowVerticalFonts = false;
            FontPicker.AllowVectorFonts = false;
            FontPicker.FontMustExist = true;
            // Null means the user cancelled. The using block disposes the dialog after its Font
            // has been read.
            return (FontPicker.ShowDialog(owner) == DialogResult.OK ? FontPicker.Font : null);
        }
    }

    public static string SaveFileSelected(string title, string filter, string defaultExtension, string initialDirectory, string fileName, System.Windows.Forms.Form owner)
    {
        using (System.Windows.Forms.SaveFileDialog SaveFileDlg = new System.Windows.Forms.SaveFileDialog())
        {
            SaveFileDlg.Title = title;
            SaveFileDlg.Filter = filter;
            // A leading dot is removed, so ".txt" becomes "txt" as the dialog expects.
            SaveFileDlg.DefaultExt = defaultExtension.TrimStart('.');
            SaveFileDlg.RestoreDirectory = true;
            SaveFileDlg.OverwritePrompt = true;
            SaveFileDlg.AddExtension = true;

            // A file name takes priority and is used without an existence check. The initial
            // directory is used only when no file name is given. Callers must pass empty strings
            // rather than null, because Length is read.
            if (fileName.Length > 0)
            {
                SaveFileDlg.FileName = fileName;
            }
            else if (initialDirectory.Length > 0 && System.IO.Directory.Exists(initialDirectory))
            {
                SaveFileDlg.InitialDirectory = initialDirectory;
            }

            // An empty string means the user cancelled.
            return (SaveFileDlg.ShowDialog(owner) == DialogResult.OK ? SaveFileDlg.FileName : "");
        }
    }
    public static string OpenFileSelected(string title, string filter, string defaultExtension, string initialDirectory, string fileName, System.Windows.Forms.Form owner)
    {
        using (System.Windows.Forms.OpenFileDialog OpenFileDlg = new System.Windows.Forms.OpenFileDialog())
        {
            OpenFileDlg.Title = title;
            OpenFileDlg.Filter = filter;
            OpenFileDlg.DefaultExt = defaultExtension.TrimStart('.');
            OpenFileDlg.RestoreDirectory = true;
            OpenFileDlg.CheckFileExists = true;
            OpenFileDlg.CheckPathExists = true;
            OpenFileDlg.AddExtension = true;

            // Unlike the save dialog, a preset file name is applied only if that file exists.
            // Otherwise the method falls back to the initial directory.
            if (fileName.Length > 0 && System.IO.File.Exists(fileName))
            {
                OpenFileDlg.FileName = fileName;
            }
            else if (initialDirectory.Length > 0 && System.IO.Directory.Exists(initialDirectory))
            {
                OpenFileDlg.InitialDirectory = initialDirectory;
            }

            return (OpenFileDlg.ShowDialog(owner) == DialogResult.OK ? OpenFileDlg.FileName : "");
        }
    }

    public static string FolderSelected(string title, string initialFolder, bool showNewFolderButton, System.Windows.Forms.Form owner)
    {
        using (System.Windows.Forms.FolderBrowserDialog SelectFolderDlg = new System.Windows.Forms.FolderBrowserDialog())
        {
            SelectFolderDlg.Description = title;
            SelectFolderDlg.ShowNewFolderButton = showNewFolderButton;
            // A folder that does not exist is ignored, and the dialog opens at its own default.
            if (System.IO.Directory.Exists(initialFolder))
            {
                SelectFolderDlg.SelectedPath = initialFolder;
            }
            return (SelectFolderDlg.ShowDialog(owner) == DialogResult.OK ? SelectFolderDlg.SelectedPath : "");
        }
    }

    public static void DisplayLicenseText(System.Windows.Forms.RichTextBox textBox, string licenseArgument1, string licenseArgument2)
    {
        // Each CRLF becomes a single CR, so one line break counts as one character. The IndexOf
        // offsets then line up with the character positions that Select uses in the control.
        string LicAndCopyText = EUAText.LicenseText(licenseArgument1, licenseArgument2).Replace("\r\n", "\r");
        string[] SectionTitles = EUAText.SectionTitles;
        textBox.Text = LicAndCopyText;

        int SelLocation;
        // Only the first ordinal match of each section title is made bold.
        foreach (string SectionTitle in SectionTitles)
        {
            SelLocation = LicAndCopyText.IndexOf(SectionTitle, StringComparison.Ordinal);
            textBox.Select(SelLocation, SectionTitle.Length);
            // The new font keeps the selection's family and size, and its style becomes Bold
            // alone.
            textBox.SelectionFont = new System.Drawing.Font(textBox.SelectionFont, System.Drawing.FontStyle.Bold);
        }
        textBox.DeselectAll();
        textBox.SelectionStart = 0; // Place cursor back to the very first line of the file.
    }

    public static void AlternateListViewRowColors(ListView listView)
    {
        // Redrawing is held off while the rows are recoloured. The finally block resumes it even
        // if recolouring throws.
        listView.BeginUpdate();
        try
        {
            // Rows are counted from zero, so the first row uses the window colour and every second
            // row after it is light blue.
            for (int I = 0; I < listView.Items.Count; I++)
            {
                if (I % 2 == 0) // Even-numbered lists items have a white background
                {
                    listView.Items[I].BackColor = System.Drawing.SystemColors.Window;
                }
                else // Odd-numbered list items have a blue background
                {
                    listView.Items[I].BackColor = System.Drawing.Color.LightBlue;
                }
            }
        }
        finally
        {
            listView.EndUpdate();
        }
    }

    #endregion
}
