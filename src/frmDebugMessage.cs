/*
 * Shows a modal window with a prior and a current conversion result side by side as colorized
 * read-only code, each scrolled to a search string the caller passes in. The constructor shows the
 * dialog itself, so it returns only after the window closes. A splitter and form resizing keep the
 * right-hand label lined up with the right-hand box. Each box sends Find and Find Again through
 * FindHelper, which is pointed at whichever box has focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

class frmDebugMessage : Form
{
    /// <summary>
    /// False until the Shown event fires. The Resize handler does nothing while it is false, so
    /// resizes raised during construction and the first layout leave the designer widths alone.
    /// </summary>
    private bool mFormFinishedInitializing;
    private Panel panel1;
    private Label lblLocationType;
    private TextBox txtLocationOfResult;
    private Label lblCurrentConversion;
    private Label lblPriorConversion;
    private RichTextBox txtPriorConversion;
    private Splitter splVertical;
    private RichTextBox txtCurrentConversion;
    private ContextMenuStrip ctxSourceMenu;
    private ToolStripMenuItem mnuPriorConversionFind;
    private ToolStripMenuItem mnuPriorConversionFindAgain;
    private ContextMenuStrip ctxTargetMenu;
    private ToolStripMenuItem mnuCurrentConversionFind;
    private ToolStripMenuItem mnuCurrentConversionFindAgain;
    private Button cmdNextChangeFromSelectionEnd;
    private IContainer components;

    public frmDebugMessage(string targetLine,
        string captionBarMessage, DebugMessageType messageType, string locationOfOriginalCode,
        string originalCode, string convertedCode)
    {
        InitializeComponent();
        // Only the two handled message types relabel the location; any other type leaves the
        // designer placeholder text in the label.
        if(messageType == DebugMessageType.FileLocation)
            lblLocationType.Text = "File: ";
        else
            if (messageType == DebugMessageType.Sample)
            lblLocationType.Text = "Sample: ";
        Text = App.ProductName + " - Changed Conversion Results";
        txtLocationOfResult.Text = locationOfOriginalCode;

        CodeColorizer.ColorizeCode(txtPriorConversion, originalCode,
            ContentType.Source, ContentType.ConvertedCode, App.TargetDisplayLanguage, false, App.TargetDisplayLanguageFlag
                );
        // With the caret reset to 0, a case-sensitive match becomes the selection and is scrolled
        // into view. If there is no match, Find leaves the selection alone, so ScrollToCaret shows
        // the start of the text.
        txtPriorConversion.SelectionStart = 0;
        txtPriorConversion.Find(captionBarMessage, RichTextBoxFinds.MatchCase);
        txtPriorConversion.ScrollToCaret();

        CodeColorizer.ColorizeCode(txtCurrentConversion, convertedCode,
            ContentType.Source, ContentType.ConvertedCode, App.TargetDisplayLanguage, false, App.TargetDisplayLanguageFlag);
        // Same steps for the right-hand box, this time locating targetLine in the converted code.
        txtCurrentConversion.SelectionStart = 0;
        txtCurrentConversion.Find(targetLine, RichTextBoxFinds.MatchCase);
        txtCurrentConversion.ScrollToCaret();
        // Runs once before the dialog is shown, so the right label starts beside the splitter
        // rather than at its designer position.
        UpdateLocationOfResultControlPositions();

        // Blocks here until the user closes the window, with the main form as owner.
        ShowDialog(AppUI.MainForm);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.panel1 = new System.Windows.Forms.Panel();
        this.cmdNextChangeFromSelectionEnd = new System.Windows.Forms.Button();
        this.lblCurrentConversion = new System.Windows.Forms.Label();
        this.lblPriorConversion = new System.Windows.Forms.Label();
        this.lblLocationType = new System.Windows.Forms.Label();
        this.txtLocationOfResult = new System.Windows.Forms.TextBox();
        this.txtPriorConversion = new System.Windows.Forms.RichTextBox();
        this.ctxSourceMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mnuPriorConversionFind = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuPriorConversionFindAgain = new System.Windows.Forms.ToolStripMenuItem();
        this.splVertical = new System.Windows.Forms.Splitter();
        this.txtCurrentConversion = new System.Windows.Forms.RichTextBox();
        this.ctxTargetMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mnuCurrentConversionFind = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuCurrentConversionFindAgain = new System.Windows.Forms.ToolStripMenuItem();
        this.panel1.SuspendLayout();
        this.ctxSourceMenu.SuspendLayout();
        this.ctxTargetMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.cmdNextChangeFromSelectionEnd);
        this.panel1.Controls.Add(this.lblCurrentConversion);
        this.panel1.Controls.Add(this.lblPriorConversion);
        this.panel1.Controls.Add(this.lblLocationType);
        this.panel1.Controls.Add(this.txtLocationOfResult);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(1048, 80);
        this.panel1.TabIndex = 43;
        // 
        // cmdNextChangeFromSelectionEnd
        // 
        this.cmdNextChangeFromSelectionEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdNextChangeFromSelectionEnd.Location = new System.Drawing.Point(795, 45);
        this.cmdNextChangeFromSelectionEnd.Name = "cmdNextChangeFromSelectionEnd";
        this.cmdNextChangeFromSelectionEnd.Size = new System.Drawing.Size(241, 27);
        this.cmdNextChangeFromSelectionEnd.TabIndex = 47;
        this.cmdNextChangeFromSelectionEnd.Text = "Next Change from Selection End";
        this.cmdNextChangeFromSelectionEnd.UseVisualStyleBackColor = true;
        this.cmdNextChangeFromSelectionEnd.Click += new System.EventHandler(this.cmdNextChangeFromSelectionEnd_Click);
        // 
        // lblCurrentConversion
        // 
        this.lblCurrentConversion.Location = new System.Drawing.Point(515, 50);
        this.lblCurrentConversion.Name = "lblCurrentConversion";
        this.lblCurrentConversion.Size = new System.Drawing.Size(204, 17);
        this.lblCurrentConversion.TabIndex = 18;
        this.lblCurrentConversion.Text = "Current conversion:";
        // 
        // lblPriorConversion
        // 
        this.lblPriorConversion.Location = new System.Drawing.Point(12, 50);
        this.lblPriorConversion.Name = "lblPriorConversion";
        this.lblPriorConversion.Size = new System.Drawing.Size(211, 17);
        this.lblPriorConversion.TabIndex = 17;
        this.lblPriorConversion.Text = "Prior conversion:";
        // 
        // lblLocationType
        // 
        this.lblLocationType.Location = new System.Drawing.Point(12, 14);
        this.lblLocationType.Name = "lblLocationType";
        this.lblLocationType.Size = new System.Drawing.Size(128, 17);
        this.lblLocationType.TabIndex = 16;
        this.lblLocationType.Text = "<location type>";
        // 
        // txtLocationOfResult
        // 
        this.txtLocationOfResult.AcceptsTab = true;
        this.txtLocationOfResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.txtLocationOfResult.Location = new System.Drawing.Point(146, 12);
        this.txtLocationOfResult.MaxLength = 21;
        this.txtLocationOfResult.Name = "txtLocationOfResult";
        this.txtLocationOfResult.ReadOnly = true;
        this.txtLocationOfResult.Size = new System.Drawing.Size(890, 22);
        this.txtLocationOfResult.TabIndex = 11;
        // 
        // txtPriorConversion
        // 
        this.txtPriorConversion.BackColor = System.Drawing.Color.White;
        this.txtPriorConversion.ContextMenuStrip = this.ctxSourceMenu;
        this.txtPriorConversion.Dock = System.Windows.Forms.DockStyle.Left;
        this.txtPriorConversion.Font = new System.Drawing.Font("Consolas", 10.8F);
        this.txtPriorConversion.HideSelection = false;
        this.txtPriorConversion.Location = new System.Drawing.Point(0, 80);
        this.txtPriorConversion.Name = "txtPriorConversion";
        this.txtPriorConversion.ReadOnly = true;
        this.txtPriorConversion.Size = new System.Drawing.Size(512, 573);
        this.txtPriorConversion.TabIndex = 44;
        this.txtPriorConversion.Text = "";
        this.txtPriorConversion.WordWrap = false;
        this.txtPriorConversion.Enter += new System.EventHandler(this.txtPriorConversion_Enter);
        // 
        // ctxSourceMenu
        // 
        this.ctxSourceMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.ctxSourceMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPriorConversionFind,
            this.mnuPriorConversionFindAgain});
        this.ctxSourceMenu.Name = "ctxSourceMenu";
        this.ctxSourceMenu.Size = new System.Drawing.Size(174, 52);
        // 
        // mnuPriorConversionFind
        // 
        this.mnuPriorConversionFind.Name = "mnuPriorConversionFind";
        this.mnuPriorConversionFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
        this.mnuPriorConversionFind.Size = new System.Drawing.Size(173, 24);
        this.mnuPriorConversionFind.Text = "&Find...";
        this.mnuPriorConversionFind.Click += new System.EventHandler(this.mnuPriorConversionFind_Click);
        // 
        // mnuPriorConversionFindAgain
        // 
        this.mnuPriorConversionFindAgain.Name = "mnuPriorConversionFindAgain";
        this.mnuPriorConversionFindAgain.ShortcutKeys = System.Windows.Forms.Keys.F3;
        this.mnuPriorConversionFindAgain.Size = new System.Drawing.Size(173, 24);
        this.mnuPriorConversionFindAgain.Text = "Find Again";
        this.mnuPriorConversionFindAgain.Click += new System.EventHandler(this.mnuPriorConversionFindAgain_Click);
        // 
        // splVertical
        // 
        this.splVertical.Location = new System.Drawing.Point(512, 80);
        this.splVertical.Name = "splVertical";
        this.splVertical.Size = new System.Drawing.Size(3, 573);
        this.splVertical.TabIndex = 45;
        this.splVertical.TabStop = false;
        this.splVertical.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splVertical_SplitterMoved);
        // 
        // txtCurrentConversion
        // 
        this.txtCurrentConversion.BackColor = System.Drawing.Color.White;
        this.txtCurrentConversion.ContextMenuStrip = this.ctxTargetMenu;
        this.txtCurrentConversion.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtCurrentConversion.Font = new System.Drawing.Font("Consolas", 10.8F);
        this.txtCurrentConversion.HideSelection = false;
        this.txtCurrentConversion.Location = new System.Drawing.Point(515, 80);
        this.txtCurrentConversion.Name = "txtCurrentConversion";
        this.txtCurrentConversion.ReadOnly = true;
        this.txtCurrentConversion.Size = new System.Drawing.Size(533, 573);
        this.txtCurrentConversion.TabIndex = 46;
        this.txtCurrentConversion.Text = "";
        this.txtCurrentConversion.WordWrap = false;
        this.txtCurrentConversion.Enter += new System.EventHandler(this.txtCurrentConversion_Enter);
        // 
        // ctxTargetMenu
        // 
        this.ctxTargetMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.ctxTargetMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCurrentConversionFind,
            this.mnuCurrentConversionFindAgain});
        this.ctxTargetMenu.Name = "ctxTargetMenu";
        this.ctxTargetMenu.Size = new System.Drawing.Size(174, 52);
        // 
        // mnuCurrentConversionFind
        // 
        this.mnuCurrentConversionFind.Name = "mnuCurrentConversionFind";
        this.mnuCurrentConversionFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
        this.mnuCurrentConversionFind.Size = new System.Drawing.Size(173, 24);
        this.mnuCurrentConversionFind.Text = "&Find...";
        this.mnuCurrentConversionFind.Click += new System.EventHandler(this.mnuCurrentConversionFind_Click);
        // 
        // mnuCurrentConversionFindAgain
        // 
        this.mnuCurrentConversionFindAgain.Name = "mnuCurrentConversionFindAgain";
        this.mnuCurrentConversionFindAgain.ShortcutKeys = System.Windows.Forms.Keys.F3;
        this.mnuCurrentConversionFindAgain.Size = new System.Drawing.Size(173, 24);
        this.mnuCurrentConversionFindAgain.Text = "Find Again";
        this.mnuCurrentConversionFindAgain.Click += new System.EventHandler(this.mnuCurrentConversionFindAgain_Click);
        // 
        // frmDebugMessage
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.ClientSize = new System.Drawing.Size(1048, 653);
        this.Controls.Add(this.txtCurrentConversion);
        this.Controls.Add(this.splVertical);
        this.Controls.Add(this.txtPriorConversion);
        this.Controls.Add(this.panel1);
        this.KeyPreview = true;
        this.MinimizeBox = false;
        this.Name = "frmDebugMessage";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Changed Conversion Results";
        this.Activated += new System.EventHandler(this.frmWhatChanged_Activated);
        this.Shown += new System.EventHandler(this.frmWhatChanged_Shown);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmWhatChanged_KeyDown);
        this.Resize += new System.EventHandler(this.frmWhatChanged_Resize);
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.ctxSourceMenu.ResumeLayout(false);
        this.ctxTargetMenu.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Keeps the right label 8 pixels to the right of the splitter; with the splitter at Left 512,
    /// the label sits at 520.
    /// </summary>
    private void UpdateLocationOfResultControlPositions()
    {
        lblCurrentConversion.Left = splVertical.Left + 8;
    }

    private void splVertical_SplitterMoved(Object sender, SplitterEventArgs e)
    {
        UpdateLocationOfResultControlPositions();
    }

    private void frmWhatChanged_Resize(Object sender, EventArgs e)
    {
        if (mFormFinishedInitializing)
        {
            // The left box takes half of the form's outer width and the right box fills the rest
            // by docking; a form 1048 pixels wide gives 524. The label is then realigned, because
            // the docked splitter moves with the left box.
            txtPriorConversion.Width = (int)(Width / 2.0);
            UpdateLocationOfResultControlPositions();
        }
    }

    private void frmWhatChanged_Shown(Object sender, EventArgs e)
    {
        // Set only here, after the first display, which turns on the resize handling.
        mFormFinishedInitializing = true;
    }

    private void mnuCurrentConversionFind_Click(Object sender, EventArgs e)
    {
        FindHelper.ShowFindDialog(txtCurrentConversion, SearchTarget.ConvertedCode, this);
    }

    private void mnuCurrentConversionFindAgain_Click(Object sender, EventArgs e)
    {
        // Find Again does nothing until a search string has been entered.
        if(FindHelper.LastSearchedString.Length > 0)
            FindHelper.FindAgain();
    }

    private void mnuPriorConversionFind_Click(Object sender, EventArgs e)
    {
        FindHelper.ShowFindDialog(txtPriorConversion, SearchTarget.OriginalCode, this);
    }

    private void mnuPriorConversionFindAgain_Click(Object sender, EventArgs e)
    {
        if (FindHelper.LastSearchedString.Length > 0)
            FindHelper.FindAgain();
    }

    private void frmWhatChanged_Activated(Object sender, EventArgs e)
    {
        // On activation, edit commands target the current conversion box; the Enter handlers below
        // retarget them to whichever box takes focus.
        FindHelper.UpdateEditMenuForDockedForm(txtCurrentConversion, this);
    }

    private void txtPriorConversion_Enter(object sender, EventArgs e)
    {
        FindHelper.UpdateEditMenuForDockedForm(txtPriorConversion, this);
    }

    private void txtCurrentConversion_Enter(object sender, EventArgs e)
    {
        FindHelper.UpdateEditMenuForDockedForm(txtCurrentConversion, this);
    }

    private void cmdNextChangeFromSelectionEnd_Click(object sender, EventArgs e)
    {

    }

    private void frmWhatChanged_KeyDown(object sender, KeyEventArgs e)
    {
        // KeyPreview is on, so Escape reaches the form and closes the dialog even when a text box
        // has focus.
        if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            Close();
    }
}
