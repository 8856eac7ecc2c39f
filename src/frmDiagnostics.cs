/*
 * Lets the user turn two diagnostic recordings on or off and view the text each one last recorded.
 * The constructor copies the DiagnosticSettings flags into the check boxes. It loads each log file
 * only when its flag is on and the file exists, so a disabled or missing log leaves its box empty.
 * Settings are written back only by OK; Cancel or Escape discards any checkbox changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

class frmDiagnostics : Form
{
    private TextBox txtLastConversionProcess;
    private CheckBox chkRecordProcessByFileAndTime;
    private CheckBox chkRecordLastLinesParsed;
    private Label lblFilesProcessed;
    private Label lblLastLinesParsed;
    private TextBox txtLastCancelledConversionLinesParsed;
    private System.ComponentModel.IContainer components;
    private Button cmdCancel;
    private Button cmdOK;
    public frmDiagnostics()
    {
        InitializeComponent();
        // A label starts disabled only when its setting is off. Checking the box fires the
        // CheckedChanged handler, which keeps the label enabled.
        if (DiagnosticSettings.RecordProcessByFile)
            chkRecordProcessByFileAndTime.Checked = true;
        else
            lblFilesProcessed.Enabled = false;
        if (DiagnosticSettings.RecordLastLinesParsed)
            chkRecordLastLinesParsed.Checked = true;
        else
            lblLastLinesParsed.Enabled = false;

        // Reading needs both the flag and an existing file, so ReadFile is not called for a path
        // that File.Exists rejects.
        if (DiagnosticSettings.RecordLastLinesParsed && File.Exists(DiagnosticSettings.LastLinesParsedFilePath))
        {
            String output;
            FileUtilities.ReadFile(DiagnosticSettings.LastLinesParsedFilePath, out output);
            txtLastCancelledConversionLinesParsed.Text = output;
        }

        if (DiagnosticSettings.RecordProcessByFile && File.Exists(DiagnosticSettings.ProcessByFileFilePath))
        {
            String output;
            FileUtilities.ReadFile(DiagnosticSettings.ProcessByFileFilePath, out output);
            txtLastConversionProcess.Text = output;
        }
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        // Both flags are saved together only here; closing the dialog any other way keeps the
        // earlier settings.
        DiagnosticSettings.RecordProcessByFile = chkRecordProcessByFileAndTime.Checked;
        DiagnosticSettings.RecordLastLinesParsed = chkRecordLastLinesParsed.Checked;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void cmdCancel_Click(Object sender, EventArgs e)
    {
        Close();
    }

    private void frmDiagnostics_HelpButtonClicked(Object sender, CancelEventArgs e)
    {
        ProductWebsite.OpenUrl(ProductWebsite.HelpUrl + "#diagnostic-options");
        // Cancelling the event stops the form from entering its built-in help mode after the help
        // page opens.
        e.Cancel = true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.cmdCancel = new System.Windows.Forms.Button();
        this.cmdOK = new System.Windows.Forms.Button();
        this.txtLastConversionProcess = new System.Windows.Forms.TextBox();
        this.chkRecordProcessByFileAndTime = new System.Windows.Forms.CheckBox();
        this.chkRecordLastLinesParsed = new System.Windows.Forms.CheckBox();
        this.lblFilesProcessed = new System.Windows.Forms.Label();
        this.lblLastLinesParsed = new System.Windows.Forms.Label();
        this.txtLastCancelledConversionLinesParsed = new System.Windows.Forms.TextBox();
        this.SuspendLayout();
        // 
        // cmdCancel
        // 
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(604, 556);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 26);
        this.cmdCancel.TabIndex = 7;
        this.cmdCancel.Text = "Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        // 
        // cmdOK
        // 
        this.cmdOK.Location = new System.Drawing.Point(524, 556);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 26);
        this.cmdOK.TabIndex = 6;
        this.cmdOK.Text = "OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        // 
        // txtLastConversionProcess
        // 
        this.txtLastConversionProcess.Location = new System.Drawing.Point(71, 66);
        this.txtLastConversionProcess.MaxLength = 0;
        this.txtLastConversionProcess.Multiline = true;
        this.txtLastConversionProcess.Name = "txtLastConversionProcess";
        this.txtLastConversionProcess.ReadOnly = true;
        this.txtLastConversionProcess.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this.txtLastConversionProcess.Size = new System.Drawing.Size(608, 194);
        this.txtLastConversionProcess.TabIndex = 2;
        // 
        // chkRecordProcessByFileAndTime
        // 
        this.chkRecordProcessByFileAndTime.Location = new System.Drawing.Point(12, 12);
        this.chkRecordProcessByFileAndTime.Name = "chkRecordProcessByFileAndTime";
        this.chkRecordProcessByFileAndTime.Size = new System.Drawing.Size(338, 21);
        this.chkRecordProcessByFileAndTime.TabIndex = 0;
        this.chkRecordProcessByFileAndTime.Text = "Record processing by file";
        this.chkRecordProcessByFileAndTime.UseMnemonic = false;
        this.chkRecordProcessByFileAndTime.UseVisualStyleBackColor = true;
        this.chkRecordProcessByFileAndTime.CheckedChanged += new System.EventHandler(this.chkRecordProcessByFileAndTime_CheckedChanged);
        // 
        // chkRecordLastLinesParsed
        // 
        this.chkRecordLastLinesParsed.Location = new System.Drawing.Point(12, 284);
        this.chkRecordLastLinesParsed.Name = "chkRecordLastLinesParsed";
        this.chkRecordLastLinesParsed.Size = new System.Drawing.Size(667, 21);
        this.chkRecordLastLinesParsed.TabIndex = 3;
        this.chkRecordLastLinesParsed.Text = "Record the last 100 lines of code parsed before cancelling conversion";
        this.chkRecordLastLinesParsed.UseMnemonic = false;
        this.chkRecordLastLinesParsed.UseVisualStyleBackColor = true;
        this.chkRecordLastLinesParsed.CheckedChanged += new System.EventHandler(this.chkRecordLastLinesParsed_CheckedChanged);
        // 
        // lblFilesProcessed
        // 
        this.lblFilesProcessed.Location = new System.Drawing.Point(68, 46);
        this.lblFilesProcessed.Name = "lblFilesProcessed";
        this.lblFilesProcessed.Size = new System.Drawing.Size(419, 17);
        this.lblFilesProcessed.TabIndex = 1;
        this.lblFilesProcessed.Text = "Files processed for the last conversion:";
        // 
        // lblLastLinesParsed
        // 
        this.lblLastLinesParsed.Location = new System.Drawing.Point(68, 318);
        this.lblLastLinesParsed.Name = "lblLastLinesParsed";
        this.lblLastLinesParsed.Size = new System.Drawing.Size(462, 17);
        this.lblLastLinesParsed.TabIndex = 4;
        this.lblLastLinesParsed.Text = "Last 100 lines of the last cancelled conversion:";
        // 
        // txtLastCancelledConversionLinesParsed
        // 
        this.txtLastCancelledConversionLinesParsed.Location = new System.Drawing.Point(71, 338);
        this.txtLastCancelledConversionLinesParsed.Multiline = true;
        this.txtLastCancelledConversionLinesParsed.Name = "txtLastCancelledConversionLinesParsed";
        this.txtLastCancelledConversionLinesParsed.ReadOnly = true;
        this.txtLastCancelledConversionLinesParsed.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this.txtLastCancelledConversionLinesParsed.Size = new System.Drawing.Size(608, 194);
        this.txtLastCancelledConversionLinesParsed.TabIndex = 5;
        // 
        // frmDiagnostics
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(694, 593);
        this.Controls.Add(this.lblLastLinesParsed);
        this.Controls.Add(this.txtLastCancelledConversionLinesParsed);
        this.Controls.Add(this.lblFilesProcessed);
        this.Controls.Add(this.chkRecordLastLinesParsed);
        this.Controls.Add(this.chkRecordProcessByFileAndTime);
        this.Controls.Add(this.txtLastConversionProcess);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.HelpButton = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(501, 346);
        this.Name = "frmDiagnostics";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Diagnostic Options";
        this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmDiagnostics_HelpButtonClicked);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    /// <summary>
    /// The labels follow their check boxes as they change, while the text boxes keep their loaded
    /// text either way.
    /// </summary>
    private void chkRecordProcessByFileAndTime_CheckedChanged(object sender, EventArgs e)
    {
        lblFilesProcessed.Enabled = chkRecordProcessByFileAndTime.Checked;
    }

    private void chkRecordLastLinesParsed_CheckedChanged(object sender, EventArgs e)
    {
        lblLastLinesParsed.Enabled = chkRecordLastLinesParsed.Checked;
    }
}
