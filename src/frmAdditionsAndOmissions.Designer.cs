internal class frmAdditionsAndOmissions : System.Windows.Forms.Form
{
    private System.Windows.Forms.Label lblAddToTopOfCPPFilesExample;

    private System.Windows.Forms.TextBox txtAddToTopOfCPPFiles;

    private System.Windows.Forms.Label lblAddToTopOfCPPFiles;

    private System.Windows.Forms.TextBox txtCopyUnconvertedTokens;

    private System.Windows.Forms.Label lblCopyCodeUnconverted;

    private System.Windows.Forms.TextBox txtOmitFromConversionTokens;

    private System.Windows.Forms.Label lblOmitCodeRegions;

    private System.Windows.Forms.TextBox txtCodeInCommentsTag;

    private System.Windows.Forms.Label lblConvertCodeInComments;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Label lblAddToTopExample;

    private System.Windows.Forms.TextBox txtAddToTopOfFiles;

    private System.Windows.Forms.Label lblAddToTopOfFiles;

    private System.Windows.Forms.Button cmdCancel;

    private System.Windows.Forms.Button cmdOK;

    public frmAdditionsAndOmissions()
    {
        InitializeComponent();
        txtOmitFromConversionTokens.Text = ConversionSettings.OmitFromConversionTokens;
        txtCopyUnconvertedTokens.Text = ConversionSettings.CopyUnconvertedTokens;
        txtCodeInCommentsTag.Text = ConversionSettings.CodeInCommentsTag;
        txtAddToTopOfFiles.Text = ConversionSettings.AddToTopOfFiles;
        lblAddToTopOfFiles.Text = "Add to the top of all converted files:";
        lblAddToTopExample.Text = "(e.g., 'Imports' directives or comments)";
        lblAddToTopOfCPPFiles.Visible = false;
        lblAddToTopOfCPPFilesExample.Visible = false;
        txtAddToTopOfCPPFiles.Visible = false;
        int offset = txtAddToTopOfCPPFiles.Top - txtAddToTopOfFiles.Top;
        lblOmitCodeRegions.Top -= offset;
        txtOmitFromConversionTokens.Top -= offset;
        lblCopyCodeUnconverted.Top -= offset;
        txtCopyUnconvertedTokens.Top -= offset;
        lblConvertCodeInComments.Top -= offset;
        txtCodeInCommentsTag.Top -= offset;
        cmdCancel.Top -= offset;
        cmdOK.Top -= offset;
        this.Height -= offset;
    }

    private void frmAdditionsAndOmissions_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
    {
        ProductWebsite.OpenUrl(ProductWebsite.HelpUrl + "#pre-and-post-conversion-options");
        e.Cancel = true;
    }

    /////	<summary>
    /////	''' OK button. </summary>
    private void cmdOK_Click(object sender, System.EventArgs e)
    {
        ConversionSettings.AddToTopOfFiles = txtAddToTopOfFiles.Text;
        ConversionSettings.OmitFromConversionTokens = txtOmitFromConversionTokens.Text.Trim();
        ConversionSettings.CopyUnconvertedTokens = txtCopyUnconvertedTokens.Text.Trim();
        ConversionSettings.CodeInCommentsTag = txtCodeInCommentsTag.Text.Trim();
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }

    /////	<summary>
    /////	''' Cancel button. </summary>
    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblAddToTopExample = new System.Windows.Forms.Label();
        txtAddToTopOfFiles = new System.Windows.Forms.TextBox();
        lblAddToTopOfFiles = new System.Windows.Forms.Label();
        cmdCancel = new System.Windows.Forms.Button();
        cmdOK = new System.Windows.Forms.Button();
        lblAddToTopOfCPPFilesExample = new System.Windows.Forms.Label();
        txtAddToTopOfCPPFiles = new System.Windows.Forms.TextBox();
        lblAddToTopOfCPPFiles = new System.Windows.Forms.Label();
        txtCopyUnconvertedTokens = new System.Windows.Forms.TextBox();
        lblCopyCodeUnconverted = new System.Windows.Forms.Label();
        txtOmitFromConversionTokens = new System.Windows.Forms.TextBox();
        lblOmitCodeRegions = new System.Windows.Forms.Label();
        txtCodeInCommentsTag = new System.Windows.Forms.TextBox();
        lblConvertCodeInComments = new System.Windows.Forms.Label();
        SuspendLayout();
        // 
        // lblAddToTopExample
        // 
        lblAddToTopExample.Location = new System.Drawing.Point(12, 32);
        lblAddToTopExample.Name = "lblAddToTopExample";
        lblAddToTopExample.Size = new System.Drawing.Size(326, 17);
        lblAddToTopExample.TabIndex = 2;
        lblAddToTopExample.Text = "(e.g., #include statements or comments)";
        // 
        // txtAddToTopOfFiles
        // 
        txtAddToTopOfFiles.AcceptsReturn = true;
        txtAddToTopOfFiles.Location = new System.Drawing.Point(437, 10);
        txtAddToTopOfFiles.Multiline = true;
        txtAddToTopOfFiles.Name = "txtAddToTopOfFiles";
        txtAddToTopOfFiles.Size = new System.Drawing.Size(310, 72);
        txtAddToTopOfFiles.TabIndex = 3;
        // 
        // lblAddToTopOfFiles
        // 
        lblAddToTopOfFiles.Location = new System.Drawing.Point(12, 12);
        lblAddToTopOfFiles.Name = "lblAddToTopOfFiles";
        lblAddToTopOfFiles.Size = new System.Drawing.Size(419, 17);
        lblAddToTopOfFiles.TabIndex = 1;
        lblAddToTopOfFiles.Text = "Add to the top of all converted header files:";
        // 
        // cmdCancel
        // 
        cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cmdCancel.Location = new System.Drawing.Point(672, 299);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Size = new System.Drawing.Size(75, 26);
        cmdCancel.TabIndex = 14;
        cmdCancel.Text = "Cancel";
        cmdCancel.UseVisualStyleBackColor = true;
        cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
        // 
        // cmdOK
        // 
        cmdOK.Location = new System.Drawing.Point(592, 299);
        cmdOK.Name = "cmdOK";
        cmdOK.Size = new System.Drawing.Size(75, 26);
        cmdOK.TabIndex = 13;
        cmdOK.Text = "OK";
        cmdOK.UseVisualStyleBackColor = true;
        cmdOK.Click += new System.EventHandler(cmdOK_Click);
        // 
        // lblAddToTopOfCPPFilesExample
        // 
        lblAddToTopOfCPPFilesExample.Location = new System.Drawing.Point(11, 120);
        lblAddToTopOfCPPFilesExample.Name = "lblAddToTopOfCPPFilesExample";
        lblAddToTopOfCPPFilesExample.Size = new System.Drawing.Size(326, 17);
        lblAddToTopOfCPPFilesExample.TabIndex = 5;
        lblAddToTopOfCPPFilesExample.Text = "(e.g., #include statements or comments)";
        // 
        // txtAddToTopOfCPPFiles
        // 
        txtAddToTopOfCPPFiles.AcceptsReturn = true;
        txtAddToTopOfCPPFiles.Location = new System.Drawing.Point(436, 98);
        txtAddToTopOfCPPFiles.Multiline = true;
        txtAddToTopOfCPPFiles.Name = "txtAddToTopOfCPPFiles";
        txtAddToTopOfCPPFiles.Size = new System.Drawing.Size(310, 72);
        txtAddToTopOfCPPFiles.TabIndex = 6;
        // 
        // lblAddToTopOfCPPFiles
        // 
        lblAddToTopOfCPPFiles.Location = new System.Drawing.Point(11, 100);
        lblAddToTopOfCPPFiles.Name = "lblAddToTopOfCPPFiles";
        lblAddToTopOfCPPFiles.Size = new System.Drawing.Size(419, 17);
        lblAddToTopOfCPPFiles.TabIndex = 4;
        lblAddToTopOfCPPFiles.Text = "Add to the top of all converted .cpp files:";
        // 
        // txtCopyUnconvertedTokens
        // 
        txtCopyUnconvertedTokens.AcceptsReturn = true;
        txtCopyUnconvertedTokens.Location = new System.Drawing.Point(591, 224);
        txtCopyUnconvertedTokens.Name = "txtCopyUnconvertedTokens";
        txtCopyUnconvertedTokens.Size = new System.Drawing.Size(155, 22);
        txtCopyUnconvertedTokens.TabIndex = 10;
        // 
        // lblCopyCodeUnconverted
        // 
        lblCopyCodeUnconverted.Location = new System.Drawing.Point(12, 226);
        lblCopyCodeUnconverted.Name = "lblCopyCodeUnconverted";
        lblCopyCodeUnconverted.Size = new System.Drawing.Size(572, 17);
        lblCopyCodeUnconverted.TabIndex = 9;
        lblCopyCodeUnconverted.Text = "Copy code unconverted for these preprocessor tokens (semi-colon delimited):";
        // 
        // txtOmitFromConversionTokens
        // 
        txtOmitFromConversionTokens.Location = new System.Drawing.Point(591, 196);
        txtOmitFromConversionTokens.Name = "txtOmitFromConversionTokens";
        txtOmitFromConversionTokens.Size = new System.Drawing.Size(155, 22);
        txtOmitFromConversionTokens.TabIndex = 8;
        // 
        // lblOmitCodeRegions
        // 
        lblOmitCodeRegions.Location = new System.Drawing.Point(12, 198);
        lblOmitCodeRegions.Name = "lblOmitCodeRegions";
        lblOmitCodeRegions.Size = new System.Drawing.Size(556, 17);
        lblOmitCodeRegions.TabIndex = 7;
        lblOmitCodeRegions.Text = "Omit code regions for these preprocessor tokens (semi-colon delimited):";
        // 
        // txtCodeInCommentsTag
        // 
        txtCodeInCommentsTag.Location = new System.Drawing.Point(591, 252);
        txtCodeInCommentsTag.Name = "txtCodeInCommentsTag";
        txtCodeInCommentsTag.Size = new System.Drawing.Size(155, 22);
        txtCodeInCommentsTag.TabIndex = 12;
        // 
        // lblConvertCodeInComments
        // 
        lblConvertCodeInComments.Location = new System.Drawing.Point(12, 254);
        lblConvertCodeInComments.Name = "lblConvertCodeInComments";
        lblConvertCodeInComments.Size = new System.Drawing.Size(494, 17);
        lblConvertCodeInComments.TabIndex = 11;
        lblConvertCodeInComments.Text = "Convert code in comments wrapped in the following xml tag:";
        // 
        // frmAdditionsAndOmissions
        // 
        AcceptButton = cmdOK;
        AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        BackColor = System.Drawing.SystemColors.Control;
        CancelButton = cmdCancel;
        ClientSize = new System.Drawing.Size(759, 337);
        Controls.Add(txtCopyUnconvertedTokens);
        Controls.Add(lblCopyCodeUnconverted);
        Controls.Add(txtOmitFromConversionTokens);
        Controls.Add(lblOmitCodeRegions);
        Controls.Add(txtCodeInCommentsTag);
        Controls.Add(lblConvertCodeInComments);
        Controls.Add(lblAddToTopOfCPPFilesExample);
        Controls.Add(txtAddToTopOfCPPFiles);
        Controls.Add(lblAddToTopOfCPPFiles);
        Controls.Add(cmdCancel);
        Controls.Add(cmdOK);
        Controls.Add(lblAddToTopExample);
        Controls.Add(txtAddToTopOfFiles);
        Controls.Add(lblAddToTopOfFiles);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        HelpButton = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmAdditionsAndOmissions";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "Additions & Omissions";
        HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmAdditionsAndOmissions_HelpButtonClicked);
        ResumeLayout(false);
        PerformLayout();
    }
}
