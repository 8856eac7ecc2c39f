internal class frmRemainingMessages : System.Windows.Forms.Form
{
    private ListViewColumnSizer columnSizer;
    private bool formShown;
    private System.Windows.Forms.ColumnHeader ColumnHeader1;

    private System.Windows.Forms.ColumnHeader ColumnHeader2;

    private System.Windows.Forms.ColumnHeader ColumnHeader3;

    private System.Windows.Forms.ListView lsvMessages;

    private System.Windows.Forms.Button cmdOutputToFile;

    private System.Windows.Forms.Button cmdClose;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;

    public frmRemainingMessages(System.Windows.Forms.Form owner, System.Collections.Generic.List<string> files)
    {
        InitializeComponent();
        columnSizer = new ListViewColumnSizer(lsvMessages, this);
        for (int fileIndex = 0; fileIndex < files.Count; fileIndex++)
        {
            string fileText;
            FileUtility.ReadFile(files[fileIndex], out fileText);
            string[] lines = StringUtility.SplitLines(fileText);
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                if (TextSearch.StartsWith(lines[lineIndex].TrimStart(new char[0]), App.CommentToken))
                {
                    if (TextSearch.IndexOf(lines[lineIndex], ConversionSettings.ErrorMarker) > -1 || TextSearch.IndexOf(lines[lineIndex], ConversionSettings.WarningMarker) > -1 || TextSearch.IndexOf(lines[lineIndex], ConversionSettings.NoteMarker) > -1)
                    {
                        System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(files[fileIndex]);
                        int lineNumber = lineIndex + 1;
                        item.SubItems.Add(lineNumber.ToString());
                        item.SubItems.Add(lines[lineIndex].TrimEnd(new char[] { '\r' }).Trim());
                        lsvMessages.Items.Add(item);
                    }
                }
            }
        }

        if (lsvMessages.Items.Count > 0)
        {
            ShowDialog(owner);
        }
        else
        {
            AppUI.DisplayMessageBox(owner, "There are no remaining conversion messages for this item.");
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        lsvMessages = new System.Windows.Forms.ListView();
        ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
        ColumnHeader2 = new System.Windows.Forms.ColumnHeader();
        ColumnHeader3 = new System.Windows.Forms.ColumnHeader();
        cmdOutputToFile = new System.Windows.Forms.Button();
        cmdClose = new System.Windows.Forms.Button();
        SuspendLayout();
        // 
        // lsvMessages
        // 
        lsvMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lsvMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { ColumnHeader1, ColumnHeader2, ColumnHeader3 });
        lsvMessages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        lsvMessages.Location = new System.Drawing.Point(12, 12);
        lsvMessages.MultiSelect = false;
        lsvMessages.Name = "lsvMessages";
        lsvMessages.Size = new System.Drawing.Size(719, 334);
        lsvMessages.Sorting = System.Windows.Forms.SortOrder.Ascending;
        lsvMessages.TabIndex = 0;
        lsvMessages.UseCompatibleStateImageBehavior = false;
        lsvMessages.View = System.Windows.Forms.View.Details;
        // 
        // ColumnHeader1
        // 
        ColumnHeader1.Text = "File";
        ColumnHeader1.Width = 295;
        // 
        // ColumnHeader2
        // 
        ColumnHeader2.Text = "Line Number";
        ColumnHeader2.Width = 90;
        // 
        // ColumnHeader3
        // 
        ColumnHeader3.Text = "Message";
        ColumnHeader3.Width = 325;
        // 
        // cmdOutputToFile
        // 
        cmdOutputToFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        cmdOutputToFile.Location = new System.Drawing.Point(514, 358);
        cmdOutputToFile.Name = "cmdOutputToFile";
        cmdOutputToFile.Size = new System.Drawing.Size(128, 26);
        cmdOutputToFile.TabIndex = 32;
        cmdOutputToFile.Text = "&Output to File ...";
        cmdOutputToFile.UseVisualStyleBackColor = true;
        cmdOutputToFile.Click += new System.EventHandler(cmdOutputToFile_Click);
        // 
        // cmdClose
        // 
        cmdClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cmdClose.Location = new System.Drawing.Point(647, 358);
        cmdClose.Name = "cmdClose";
        cmdClose.Size = new System.Drawing.Size(84, 26);
        cmdClose.TabIndex = 33;
        cmdClose.Text = "Close";
        cmdClose.UseVisualStyleBackColor = true;
        cmdClose.Click += new System.EventHandler(cmdClose_Click);
        // 
        // frmRemainingMessages
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        BackColor = System.Drawing.SystemColors.Control;
        CancelButton = cmdClose;
        ClientSize = new System.Drawing.Size(743, 394);
        Controls.Add(cmdOutputToFile);
        Controls.Add(cmdClose);
        Controls.Add(lsvMessages);
        MinimizeBox = false;
        MinimumSize = new System.Drawing.Size(405, 195);
        Name = "frmRemainingMessages";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "Remaining Conversion Messages";
        Load += new System.EventHandler(frmRemainingMessages_Load);
        Shown += new System.EventHandler(frmRemainingMessages_Shown);
        Resize += new System.EventHandler(frmRemainingMessages_Resize);
        ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Close button clicked.
    /// </summary>
    private void cmdClose_Click(object sender, System.EventArgs e)
    {
        Close();
    }

    private void cmdOutputToFile_Click(object sender, System.EventArgs e)
    {
        string fileName = AppUI.SaveFileSelected("Save Conversion Messages", "Log Files (*.txt)|*.txt|All Files (*.*)|*.*", ".txt", "", "", this);

        if (fileName.Length > 0)
        {
            string output = "";
            string fileHeader = lsvMessages.Columns[0].Text;
            string lineHeader = lsvMessages.Columns[1].Text;
            string messageHeader = lsvMessages.Columns[2].Text;
            foreach (System.Windows.Forms.ListViewItem item in lsvMessages.Items)
            {
                output += fileHeader + ": " + item.SubItems[0].Text + StringUtility.NewLine + lineHeader + ": " + item.SubItems[1].Text + StringUtility.NewLine + messageHeader + ": " + item.SubItems[2].Text + StringUtility.NewLine + "--------------------------------------------------------------------------------------" + StringUtility.NewLine;
            }
            FileUtility.WriteFile(fileName, output, System.Text.Encoding.UTF8);
        }
    }

    /// <summary>
    /// Prevent event from firing in beginning.
    /// </summary>
    private void frmRemainingMessages_Shown(object sender, System.EventArgs e)
    {
        formShown = true;
    }

    /// <summary>
    /// Adjust columns on resize.
    /// </summary>
    private void frmRemainingMessages_Resize(object sender, System.EventArgs e)
    {
        if (formShown && columnSizer != null)
            columnSizer.AdjustColumns();
    }

    private void frmRemainingMessages_Load(object sender, System.EventArgs e)
    {
        if (columnSizer != null)
            columnSizer.AdjustColumns();
    }
}
