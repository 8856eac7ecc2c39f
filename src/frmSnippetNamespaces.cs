/// <summary>
/// Edits the namespaces assumed for snippets. Default namespaces appear in a checked list whose
/// states come from UserSettings, and extra namespaces go in a text box, one per line. On OK, every
/// check state is written back first. Then each non-blank extra line is validated, and the first
/// line that duplicates a default or is not a namespace shows a message and leaves the dialog open.
/// Only when all lines pass is the extra text stored and the dialog closed with OK.
/// </summary>
internal class frmSnippetNamespaces : System.Windows.Forms.Form {
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.CheckedListBox DefaultNamespaces;
    private System.Windows.Forms.Label lblDefaultNamespaces;
    private System.Windows.Forms.Label lblAdditionalNamespaces;
    private System.Windows.Forms.TextBox txtAdditionalNamespaces;
    private System.ComponentModel.IContainer components;

    public frmSnippetNamespaces()
    {
        this.InitializeComponent();
        foreach (string defaultNamespace in UserSettings.DefaultSnippetNamespaces)
        {
            this.DefaultNamespaces.Items.Add(defaultNamespace, UserSettings.IsDefaultSnippetNamespaceChecked(defaultNamespace));
        }
        this.DefaultNamespaces.Sorted = true;
        this.txtAdditionalNamespaces.Text = UserSettings.AdditionalSnippetNamespaces;
        this.Text = "Assumed Namespace 'using' Statements for Snippets";
        // Only VB and C# get language-specific labels; any other language keeps the designer's
        // generic label text.
        if (App.SnippetLanguage == CodeLanguage.VBCode)
        {
            this.lblDefaultNamespaces.Text = "Default assumed namespace 'Imports' statements:";
            this.lblAdditionalNamespaces.Text = "Additional assumed namespace 'Imports' statements (one per line):";
        }
        else if (App.SnippetLanguage == CodeLanguage.CSharpCode)
        {
            this.lblDefaultNamespaces.Text = "Default assumed namespace 'using' statements:";
            this.lblAdditionalNamespaces.Text = "Additional assumed namespace 'using' statements (one per line):";
        }
    }

    private void cmdOK_Click(object sender, System.EventArgs e)
    {
        foreach (object item in this.DefaultNamespaces.Items)
        {
            // This runs before the extra lines are checked, so check states are stored even if
            // validation later stops the save.
            UserSettings.SetDefaultSnippetNamespaceChecked(item.ToString(), this.DefaultNamespaces.CheckedItems.Contains(item));
        }
        // Trimming makes all-whitespace input count as empty; the whole trimmed text is stored, so
        // "  A \n B " is saved as "A \n B" with inner spacing kept.
        string additionalNamespaces = this.txtAdditionalNamespaces.Text.Trim();
        if (additionalNamespaces.Length > 0)
        {
            foreach (string line in StringFunctions.SplitLines(additionalNamespaces))
            {
                string additionalNamespace = line.Trim();
                if (additionalNamespace.Length > 0)
                {
                    // Returning here skips storing the extra text and leaves the dialog open for
                    // correction.
                    if (UserSettings.DefaultSnippetNamespaces.Contains(additionalNamespace))
                    {
                        AppUI.DisplayMessageBox(this, "The item '" + additionalNamespace + "' is already in the 'Default namespaces' list.");
                        return;
                    }
                    if (!NamespaceValidator.IsNamespace(additionalNamespace))
                    {
                        AppUI.DisplayMessageBox(this, "The item '" + additionalNamespace + "' does not look like a namespace.");
                        return;
                    }
                }
            }
        }
        UserSettings.AdditionalSnippetNamespaces = additionalNamespaces;
        // OK marks a saved close; the Cancel button carries DialogResult.Cancel, so the caller can
        // tell the two apart.
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
    }

    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
        this.Close();
    }

    private void frmSnippetNamespaces_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
    {
        ProductWebsite.OpenUrl(ProductWebsite.HelpUrl + "#snippet-namespaces");
        // Cancelling the event stops the form from entering its built-in context-help mode after
        // the help page is opened.
        e.Cancel = true;
    }

    protected override void Dispose(bool disposing)
       {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
       {
        this.cmdCancel = new System.Windows.Forms.Button();
        this.cmdOK = new System.Windows.Forms.Button();
        this.DefaultNamespaces = new System.Windows.Forms.CheckedListBox();
        this.lblDefaultNamespaces = new System.Windows.Forms.Label();
        this.lblAdditionalNamespaces = new System.Windows.Forms.Label();
        this.txtAdditionalNamespaces = new System.Windows.Forms.TextBox();
        this.SuspendLayout();
        //
        //cmdCancel
        //
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(544, 602);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 26);
        this.cmdCancel.TabIndex = 5;
        this.cmdCancel.Text = "Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        //
        //cmdOK
        //
        this.cmdOK.Location = new System.Drawing.Point(464, 602);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 26);
        this.cmdOK.TabIndex = 4;
        this.cmdOK.Text = "OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        //
        //DefaultNamespaces
        //
        this.DefaultNamespaces.CheckOnClick = true;
        this.DefaultNamespaces.FormattingEnabled = true;
        this.DefaultNamespaces.Location = new System.Drawing.Point(12, 32);
        this.DefaultNamespaces.Name = "DefaultNamespaces";
        this.DefaultNamespaces.Size = new System.Drawing.Size(608, 259);
        this.DefaultNamespaces.TabIndex = 1;
        //
        //lblDefaultNamespaces
        //
        this.lblDefaultNamespaces.Location = new System.Drawing.Point(12, 12);
        this.lblDefaultNamespaces.Name = "lblDefaultNamespaces";
        this.lblDefaultNamespaces.Size = new System.Drawing.Size(607, 17);
        this.lblDefaultNamespaces.TabIndex = 0;
        this.lblDefaultNamespaces.Text = "Default assumed namespaces:";
        //
        //lblAdditionalNamespaces
        //
        this.lblAdditionalNamespaces.Location = new System.Drawing.Point(12, 304);
        this.lblAdditionalNamespaces.Name = "lblAdditionalNamespaces";
        this.lblAdditionalNamespaces.Size = new System.Drawing.Size(607, 17);
        this.lblAdditionalNamespaces.TabIndex = 2;
        this.lblAdditionalNamespaces.Text = "Additional assumed namespaces (one per line):";
        //
        //txtAdditionalNamespaces
        //
        this.txtAdditionalNamespaces.Location = new System.Drawing.Point(12, 326);
        this.txtAdditionalNamespaces.Multiline = true;
        this.txtAdditionalNamespaces.Name = "txtAdditionalNamespaces";
        this.txtAdditionalNamespaces.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.txtAdditionalNamespaces.Size = new System.Drawing.Size(608, 259);
        this.txtAdditionalNamespaces.TabIndex = 3;
        //
        //frmSnippetNamespaces
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(120.0F, 120.0F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(631, 640);
        this.Controls.Add(this.txtAdditionalNamespaces);
        this.Controls.Add(this.DefaultNamespaces);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.Controls.Add(this.lblAdditionalNamespaces);
        this.Controls.Add(this.lblDefaultNamespaces);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.HelpButton = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(501, 346);
        this.Name = "frmSnippetNamespaces";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Assumed Snippet Namespaces";
        this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmSnippetNamespaces_HelpButtonClicked);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

}
