/*
 * Builds the main window in code, using small factories for menu items, buttons, text boxes and
 * labels, then lets the partial Join methods attach the handlers kept in the other frmMain files.
 * The rest is what the conversion drivers call: pane text, trimmed path fields, switches that
 * enable whole control groups, red marking of a bad field, the results strip and the progress
 * panel. Two pieces of state link these: conversionSucceeded, which enables the results buttons,
 * and App._g21, which Cancel sets and BeginProgress clears.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The main window: a C# pane and a VB pane with Convert, the project, solution and folder
/// paths with their convert buttons, the target folder, the results of the last run, progress
/// with Cancel, and the menu.
/// </summary>
internal partial class frmMain : Form
{
    internal RichTextBox rtbSource;
    internal RichTextBox rtbTarget;
    private SplitContainer splitPanes;
    private MenuStrip mnuMain;
    private ToolStripMenuItem mnuFile, mnuFileOpen, mnuFileSave, mnuFileExit;
    private ToolStripMenuItem mnuEdit, mnuEditFind, mnuEditFindAgain, mnuEditCopy, mnuEditPaste, mnuEditFont;
    internal ToolStripMenuItem mnuSamples;
    private ToolStripMenuItem mnuOptions;
    private ToolStripMenuItem mnuHelp, mnuHelpHelp, mnuHelpWebsite, mnuHelpUpdates, mnuHelpRegister, mnuHelpDeactivate, mnuHelpAbout;
    internal TabControl tabMain;
    private TabPage tabSnippet, tabProject, tabFolder;
    private Button btnConvert;
    private Label lblProjectPath, lblSourceFolder, lblTargetFolder;
    private TextBox txtProjectPath, txtSourceFolder, txtTargetFolder;
    private Button btnBrowseProject, btnConvertProject, btnConvertSolution, btnSelectFiles;
    private Button btnBrowseSourceFolder, btnConvertFolder, btnBrowseTargetFolder;
    private Panel pnlTarget, pnlResults, pnlProgress;
    private LinkLabel lnkLaunch;
    private Button btnCompare, btnRemainingMessages, btnOpenTargetFolder, btnCancel;
    private Label lblSummary, lblProgressHeading, lblProgressItem;
    private ProgressBar prgProgress;
    /// <summary>
    /// Backing field for ConversionSucceeded; write it through the property so that the Compare,
    /// Messages and Open Target Folder buttons stay in step.
    /// </summary>
    private bool conversionSucceeded;

    public frmMain()
    {
        // The Join calls below hook events on controls created here, so they would fail on null
        // fields if they ran first.
        InitializeComponent();
        JoinConversion();
        JoinHelp();
        JoinResults();
        JoinOptions();
    }

    /// <summary>Hooks the controls that run conversions (frmMain.Conversion.cs).</summary>
    partial void JoinConversion();
    partial void JoinHelp();
    partial void JoinResults();

    /// <summary>Opens the Options window from the Options menu (frmMain.Options.cs).</summary>
    partial void JoinOptions();

    private static ToolStripMenuItem MenuItem(string text, EventHandler click)
    {
        ToolStripMenuItem item = new ToolStripMenuItem(text);
        if (click != null)
            item.Click += click;
        return item;
    }

    private static Button NewButton(string text, int left, int top, int width, EventHandler click)
    {
        Button button = new Button();
        button.Text = text;
        button.Location = new Point(left, top);
        button.Size = new Size(width, 26);
        button.UseVisualStyleBackColor = true;
        if (click != null)
            button.Click += click;
        return button;
    }

    private static TextBox NewTextBox(int left, int top)
    {
        TextBox textBox = new TextBox();
        textBox.Location = new Point(left, top);
        textBox.Size = new Size(560, 22);
        textBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
        return textBox;
    }

    private static Label NewLabel(string text, int left, int top)
    {
        Label label = new Label();
        label.Text = text;
        label.AutoSize = true;
        label.Location = new Point(left, top);
        return label;
    }

    /// <summary>
    /// Docked controls are laid out from the last added to the first. The menu takes the top edge,
    /// the progress and results panels the bottom, and the tabs and target panel the next top rows.
    /// The split panes, added first, fill what is left. The closing ConversionSucceeded assignment
    /// starts the results buttons disabled.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // panes
        // 
        this.rtbSource = new RichTextBox();
        this.rtbSource.Dock = DockStyle.Fill;
        this.rtbSource.Font = new Font("Consolas", 10.2f);
        this.rtbSource.AcceptsTab = true;
        this.rtbSource.WordWrap = false;
        this.rtbSource.Name = "rtbSource";
        this.rtbTarget = new RichTextBox();
        this.rtbTarget.Dock = DockStyle.Fill;
        this.rtbTarget.Font = new Font("Consolas", 10.2f);
        this.rtbTarget.ReadOnly = true;
        this.rtbTarget.WordWrap = false;
        this.rtbTarget.Name = "rtbTarget";
        this.splitPanes = new SplitContainer();
        this.splitPanes.Dock = DockStyle.Fill;
        this.splitPanes.Panel1.Controls.Add(this.rtbSource);
        this.splitPanes.Panel2.Controls.Add(this.rtbTarget);
        // 
        // menu
        // 
        this.mnuFileOpen = MenuItem("&Open C# File...", null);
        this.mnuFileSave = MenuItem("&Save VB Result...", null);
        this.mnuFileExit = MenuItem("E&xit", (s, e) => AppUI.ExitApplication());
        this.mnuFile = MenuItem("&File", null);
        this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] { this.mnuFileOpen, this.mnuFileSave, new ToolStripSeparator(), this.mnuFileExit });
        this.mnuEditFind = MenuItem("&Find...", null);
        this.mnuEditFindAgain = MenuItem("Find &Again", null);
        this.mnuEditCopy = MenuItem("&Copy", (s, e) => ActivePane.Copy());
        this.mnuEditPaste = MenuItem("&Paste", (s, e) => this.rtbSource.Paste());
        this.mnuEditFont = MenuItem("F&ont...", mnuEditFont_Click);
        this.mnuEdit = MenuItem("&Edit", null);
        this.mnuEdit.DropDownItems.AddRange(new ToolStripItem[] { this.mnuEditFind, this.mnuEditFindAgain, new ToolStripSeparator(), this.mnuEditCopy, this.mnuEditPaste, new ToolStripSeparator(), this.mnuEditFont });
        this.mnuSamples = MenuItem("&Samples", null);
        this.mnuOptions = MenuItem("&Options", null);
        this.mnuHelpHelp = MenuItem("&Help", (s, e) => ProductWebsite.OpenUrl(ProductWebsite.HelpUrl));
        this.mnuHelpWebsite = MenuItem("&Website", (s, e) => ProductWebsite.OpenUrl(ProductWebsite.SiteUrl));
        this.mnuHelpUpdates = MenuItem("Check for &Updates", null);
        this.mnuHelpRegister = MenuItem("&Register...", null);
        this.mnuHelpDeactivate = MenuItem("&Deactivate...", null);
        this.mnuHelpAbout = MenuItem("&About...", null);
        this.mnuHelp = MenuItem("&Help", null);
        this.mnuHelp.DropDownItems.AddRange(new ToolStripItem[] { this.mnuHelpHelp, this.mnuHelpWebsite, this.mnuHelpUpdates, new ToolStripSeparator(), this.mnuHelpRegister, this.mnuHelpDeactivate, new ToolStripSeparator(), this.mnuHelpAbout });
        this.mnuMain = new MenuStrip();
        this.mnuMain.Items.AddRange(new ToolStripItem[] { this.mnuFile, this.mnuEdit, this.mnuSamples, this.mnuOptions, this.mnuHelp });
        // 
        // tabs: snippet, project and solution, folder
        // 
        this.btnConvert = NewButton("&Convert", 8, 8, 100, null);
        this.tabSnippet = new TabPage("Snippet");
        this.tabSnippet.Size = new Size(772, 74);
        this.tabSnippet.Controls.Add(this.btnConvert);
        this.lblProjectPath = NewLabel("C# project or solution:", 8, 10);
        this.txtProjectPath = NewTextBox(160, 7);
        this.btnBrowseProject = NewButton("...", 726, 5, 30, null);
        this.btnBrowseProject.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.btnConvertProject = NewButton("Convert &Project", 160, 36, 130, null);
        this.btnConvertSolution = NewButton("Convert &Solution", 296, 36, 130, null);
        this.btnSelectFiles = NewButton("Select &Files...", 432, 36, 130, null);
        this.tabProject = new TabPage("Project && Solution");
        this.tabProject.Size = new Size(772, 74);
        this.tabProject.Controls.AddRange(new Control[] { this.lblProjectPath, this.txtProjectPath, this.btnBrowseProject, this.btnConvertProject, this.btnConvertSolution, this.btnSelectFiles });
        this.lblSourceFolder = NewLabel("C# folder:", 8, 10);
        this.txtSourceFolder = NewTextBox(160, 7);
        this.btnBrowseSourceFolder = NewButton("...", 726, 5, 30, null);
        this.btnBrowseSourceFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.btnConvertFolder = NewButton("Convert F&older", 160, 36, 130, null);
        this.tabFolder = new TabPage("Folder");
        this.tabFolder.Size = new Size(772, 74);
        this.tabFolder.Controls.AddRange(new Control[] { this.lblSourceFolder, this.txtSourceFolder, this.btnBrowseSourceFolder, this.btnConvertFolder });
        this.tabMain = new TabControl();
        this.tabMain.Dock = DockStyle.Top;
        this.tabMain.Size = new Size(780, 100);
        this.tabMain.TabPages.AddRange(new TabPage[] { this.tabSnippet, this.tabProject, this.tabFolder });
        // 
        // target folder
        // 
        this.lblTargetFolder = NewLabel("Target folder:", 12, 9);
        this.txtTargetFolder = NewTextBox(164, 6);
        this.btnBrowseTargetFolder = NewButton("...", 730, 4, 30, null);
        this.btnBrowseTargetFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.pnlTarget = new Panel();
        this.pnlTarget.Dock = DockStyle.Top;
        this.pnlTarget.Size = new Size(780, 34);
        this.pnlTarget.Controls.AddRange(new Control[] { this.lblTargetFolder, this.txtTargetFolder, this.btnBrowseTargetFolder });
        // 
        // results of the last run
        // 
        this.lnkLaunch = new LinkLabel();
        this.lnkLaunch.AutoSize = true;
        this.lnkLaunch.Location = new Point(12, 9);
        this.lnkLaunch.Visible = false;
        this.btnCompare = NewButton("&Compare...", 300, 4, 110, null);
        this.btnRemainingMessages = NewButton("&Messages...", 416, 4, 110, null);
        this.btnOpenTargetFolder = NewButton("Open &Target Folder", 532, 4, 140, null);
        this.lblSummary = NewLabel("", 680, 9);
        this.pnlResults = new Panel();
        this.pnlResults.Dock = DockStyle.Bottom;
        this.pnlResults.Size = new Size(780, 34);
        this.pnlResults.Controls.AddRange(new Control[] { this.lnkLaunch, this.btnCompare, this.btnRemainingMessages, this.btnOpenTargetFolder, this.lblSummary });
        // 
        // progress
        // 
        this.lblProgressHeading = NewLabel("", 12, 9);
        this.lblProgressItem = NewLabel("", 160, 9);
        this.prgProgress = new ProgressBar();
        this.prgProgress.Location = new Point(12, 30);
        this.prgProgress.Size = new Size(640, 18);
        this.prgProgress.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
        this.btnCancel = NewButton("Cancel", 664, 26, 90, (s, e) => App._g21 = true);
        this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.pnlProgress = new Panel();
        this.pnlProgress.Dock = DockStyle.Bottom;
        this.pnlProgress.Size = new Size(780, 56);
        this.pnlProgress.Visible = false;
        this.pnlProgress.Controls.AddRange(new Control[] { this.lblProgressHeading, this.lblProgressItem, this.prgProgress, this.btnCancel });
        // 
        // frmMain
        // 
        this.ClientSize = new Size(780, 560);
        this.MinimumSize = new Size(640, 420);
        this.Controls.Add(this.splitPanes);
        this.Controls.Add(this.pnlTarget);
        this.Controls.Add(this.tabMain);
        this.Controls.Add(this.pnlResults);
        this.Controls.Add(this.pnlProgress);
        this.Controls.Add(this.mnuMain);
        this.MainMenuStrip = this.mnuMain;
        this.Name = "frmMain";
        this.StartPosition = FormStartPosition.WindowsDefaultBounds;
        this.Text = App.ProductName;
        this.Load += frmMain_Load;
        this.FormClosing += frmMain_FormClosing;
        this.ResumeLayout(false);
        this.PerformLayout();
        this.ConversionSucceeded = false;
    }

    /// <summary>
    /// This handler is attached in InitializeComponent, before JoinResults adds the samples
    /// handler, so the saved position and startup settings are applied before the Samples menu is
    /// filled.
    /// </summary>
    private void frmMain_Load(object sender, EventArgs e)
    {
        WindowPosition.LoadPosition(this);
        StartupSettings.Apply();
    }

    private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
    {
        WindowPosition.SavePosition(this);
    }

    /// <summary>
    /// Copy reads from the VB pane only while that pane has focus; in every other case it copies
    /// from the C# pane.
    /// </summary>
    private RichTextBox ActivePane
    {
        get
        {
            return this.rtbTarget.Focused ? this.rtbTarget : this.rtbSource;
        }
    }

    /// <summary>
    /// A null font leaves both panes as they are; otherwise the font goes to both panes and is
    /// stored under the StartupSettings keys.
    /// </summary>
    private void mnuEditFont_Click(object sender, EventArgs e)
    {
        Font font = AppUI.SelectFont(this.rtbSource.Font, this);
        if (font != null)
        {
            this.rtbSource.Font = font;
            this.rtbTarget.Font = font;
            AppUI.SaveUserFont(font, StartupSettings.FontNameKey, StartupSettings.FontStyleKey, StartupSettings.FontSizeKey);
        }
    }

    #region Members used by the drivers

    public string SourceCode
    {
        get { return this.rtbSource.Text; }
        set { this.rtbSource.Text = value; }
    }

    public string TargetCode
    {
        get { return this.rtbTarget.Text; }
        set { this.rtbTarget.Text = value; }
    }

    public string SourceText { get { return SourceCode; } }
    public string ResultText { get { return TargetCode; } set { TargetCode = value; } }


    public void ResetSourceText()
    {
        this.rtbSource.Clear();
    }

    public void FocusSourceCode()
    {
        this.rtbSource.Focus();
    }
    public void RichTextBoxSource_Focus()
    {
        FocusSourceCode();
    }

    /// <summary>
    /// This is a write-only switch: false disables Convert and makes the C# pane read-only, and
    /// true restores both.
    /// </summary>
    public bool SnippetControlsEnabled
    {
        set
        {
            this.btnConvert.Enabled = value;
            this.rtbSource.ReadOnly = !value;
        }
    }

    /// <summary>
    /// Reads trim surrounding spaces, so " a.sln " comes back as "a.sln" and passes the .sln test
    /// of Select Files; writes store the text as given.
    /// </summary>
    public string SourcePath
    {
        get { return this.txtProjectPath.Text.Trim(); }
        set { this.txtProjectPath.Text = value; }
    }

    public bool ProgressHookEnabled { set { SnippetControlsEnabled = value; } }

    public string ProjectFileName { get { return SourcePath; } set { SourcePath = value; } }

    /// <summary>The language of a project group entry; every project here is C#.</summary>
    public string ProjectLanguage { get; set; }

    public string SourceFolder
    {
        get { return this.txtSourceFolder.Text.Trim(); }
        set { this.txtSourceFolder.Text = value; }
    }

    public string TargetFolder
    {
        get { return this.txtTargetFolder.Text.Trim(); }
        set { this.txtTargetFolder.Text = value; }
    }

    /// <summary>
    /// Colours the label red, switches to page when one is given, then focuses the box and selects
    /// its text; ClearOutput restores the label colour.
    /// </summary>
    private static void MarkInvalid(Label label, TextBox textBox, TabPage page, TabControl tabs)
    {
        label.ForeColor = Color.Red;
        if (page != null)
            tabs.SelectedTab = page;
        textBox.Focus();
        textBox.SelectAll();
    }

    public void SetProjectMarkupLabels()
    {
        MarkInvalid(this.lblProjectPath, this.txtProjectPath, this.tabProject, this.tabMain);
    }

    public void SetSourceFolderMarkupLabels()
    {
        MarkInvalid(this.lblSourceFolder, this.txtSourceFolder, this.tabFolder, this.tabMain);
    }

    public void SetTargetFolderMarkupLabels()
    {
        MarkInvalid(this.lblTargetFolder, this.txtTargetFolder, null, this.tabMain);
    }

    public bool ProjectControlsEnabled
    {
        set
        {
            this.txtProjectPath.Enabled = this.btnBrowseProject.Enabled = value;
            this.btnConvertProject.Enabled = this.btnConvertSolution.Enabled = this.btnSelectFiles.Enabled = value;
        }
    }

    public bool FolderControlsEnabled
    {
        set
        {
            this.txtSourceFolder.Enabled = this.btnBrowseSourceFolder.Enabled = this.btnConvertFolder.Enabled = value;
        }
    }

    /// <summary>
    /// Also clears the red marking from all three path labels, and setting ConversionSucceeded to
    /// false disables the results buttons.
    /// </summary>
    public void ClearOutput()
    {
        this.rtbTarget.Clear();
        this.lnkLaunch.Visible = false;
        this.lblSummary.Text = "";
        this.lblProjectPath.ForeColor = this.lblSourceFolder.ForeColor = this.lblTargetFolder.ForeColor = SystemColors.ControlText;
        this.ConversionSucceeded = false;
    }

    public bool ConversionSucceeded
    {
        get { return this.conversionSucceeded; }
        set
        {
            this.conversionSucceeded = value;
            // Compare, Messages and Open Target Folder are usable only while the last run counts
            // as successful.
            this.btnCompare.Enabled = this.btnRemainingMessages.Enabled = this.btnOpenTargetFolder.Enabled = value;
        }
    }

    /// <summary>
    /// The path goes into the link's Tag, where the LinkClicked handler from JoinConversion reads
    /// it back.
    /// </summary>
    public void LaunchConvertedItem(string path, string caption)
    {
        this.lnkLaunch.Text = caption;
        this.lnkLaunch.Tag = path;
        this.lnkLaunch.Visible = true;
    }

    public void ShowConversionResults()
    {
        this.Activate();
        this.pnlResults.BringToFront();
    }

    public void ShowConversionSummary(int startTicks, int files)
    {
        // TickCount is in milliseconds. With startTicks 10000 and a current count of 12345, the
        // text ends "converted in 2.3 seconds". When files is 1, it reads "1 file".
        double seconds = (Environment.TickCount - startTicks) / 1000.0;
        this.lblSummary.Text = files + (files == 1 ? " file" : " files") + " converted in " + seconds.ToString("0.0") + " seconds";
    }

    public void BeginProgress(int count)
    {
        // Clears the flag that Cancel sets, so a cancel from an earlier run does not carry over.
        App._g21 = false;
        // The maximum is kept at least 1, so a count of 0 gives a bar of one step.
        this.prgProgress.Maximum = Math.Max(count, 1);
        this.prgProgress.Value = 0;
        this.lblProgressHeading.Text = "";
        this.lblProgressItem.Text = "";
        this.pnlProgress.Visible = true;
    }

    public void SetProgressHeading(string heading)
    {
        this.lblProgressHeading.Text = heading;
        this.prgProgress.Value = 0;
    }

    public void SetProgressItem(string item, int index)
    {
        this.lblProgressItem.Text = System.IO.Path.GetFileName(item);
        // The index is clamped into 0..Maximum, since ProgressBar rejects values outside its
        // range: with Maximum 5, index 7 shows 5 and -1 shows 0.
        this.prgProgress.Value = Math.Min(Math.Max(index, 0), this.prgProgress.Maximum);
        AppUI.DoEvents();
    }

    public void EndProgress()
    {
        this.pnlProgress.Visible = false;
    }

    // The main version's numbered names for the progress members.
    public void _g732(int count)
    {
        BeginProgress(count);
    }
    public void _g733()
    {
        EndProgress();
    }
    public void ElvaLin_g735(string heading)
    {
        SetProgressHeading(heading);
    }
    public void _g736(string item, int index)
    {
        SetProgressItem(item, index);
    }

    // The folder walkers' names for the same members.
    public void DoWorkLoopIndeterminate(int count)
    {
        BeginProgress(count);
    }
    public void DoWorkIteration(string item, int index)
    {
        SetProgressItem(item, index);
    }
    public void DoWorkLoopEnd()
    {
        EndProgress();
    }

    public void PrepareInterface()
    {
        this.ShowInTaskbar = true;
        this.ProjectControlsEnabled = true;
        this.FolderControlsEnabled = true;
        this.SnippetControlsEnabled = true;
    }

    public void RefreshInterface()
    {
        // Restores the plain product name as the title and repaints; the Help menu calls this
        // after a deactivation.
        this.Text = App.ProductName;
        this.Refresh();
    }

    #endregion
}
