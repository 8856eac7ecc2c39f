/*
 * Loads the current FileUtilities encoding settings into a drop-down and a check box, and on OK
 * writes both back and marks the defaults as chosen. CodePages is the only link between a
 * drop-down position and a code page. With firstUse, Cancel and the window's control box are
 * hidden, so OK is the way out.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// File Encoding Options: the encoding that files without a byte order mark are read with, and
/// whether converted UTF-8 files start with a byte order mark (the settings FileUtilities reads).
/// Saving records that the defaults were chosen (DefaultFileEncodingInitialized).
/// </summary>
internal class FileEncodingOptionsForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Items are added in this order, so drop-down index i always stands for CodePages[i];
	/// reordering this array changes both the display and what OK saves.
	/// </summary>
	private static readonly int[] CodePages = { FileUtilities.Utf8CodePage, FileUtilities.Windows1252CodePage };

	private System.Windows.Forms.Label lblInputEncoding;
	private System.Windows.Forms.ComboBox cboInputEncoding;
	private System.Windows.Forms.CheckBox chkIncludeUtf8Bom;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.Button cmdCancel;

	/// <param name="firstUse">Shown before the defaults were ever chosen: there is no Cancel, so
	/// the dialog closes only by saving a choice.</param>
	public FileEncodingOptionsForm(bool firstUse)
	{
		InitializeComponent();
		foreach (int codePage in CodePages)
		{
			cboInputEncoding.Items.Add(System.Text.Encoding.GetEncoding(codePage).EncodingName);
		}
		// A stored code page that is not in CodePages gives IndexOf -1, and Math.Max turns that
		// into 0, so UTF-8 is selected and OK would save it.
		cboInputEncoding.SelectedIndex = Math.Max(0, Array.IndexOf(CodePages, FileUtilities.InputFileEncodingDefault));
		chkIncludeUtf8Bom.Checked = FileUtilities.IncludeUtf8Bom;
		cmdCancel.Visible = !firstUse;
		ControlBox = !firstUse;
	}

	private void cmdOK_Click(object sender, EventArgs e)
	{
		FileUtilities.InputFileEncodingDefault = CodePages[cboInputEncoding.SelectedIndex];
		FileUtilities.IncludeUtf8Bom = chkIncludeUtf8Bom.Checked;
		// This flag is set only here, so Cancel leaves the defaults unchosen.
		FileUtilities.DefaultFileEncodingInitialized = true;
		DialogResult = DialogResult.OK;
		Close();
	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void FileEncodingOptionsForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
	{
		ProductWebsite.OpenUrl(ProductWebsite.HelpUrl + "#file-encoding-options");
		// Cancelling the event stops the form from entering context-help mode after the help page
		// opens.
		e.Cancel = true;
	}

	private void InitializeComponent()
	{
		this.lblInputEncoding = new System.Windows.Forms.Label();
		this.cboInputEncoding = new System.Windows.Forms.ComboBox();
		this.chkIncludeUtf8Bom = new System.Windows.Forms.CheckBox();
		this.cmdOK = new System.Windows.Forms.Button();
		this.cmdCancel = new System.Windows.Forms.Button();
		this.SuspendLayout();
		this.lblInputEncoding.Location = new System.Drawing.Point(12, 12);
		this.lblInputEncoding.Name = "lblInputEncoding";
		this.lblInputEncoding.Size = new System.Drawing.Size(480, 17);
		this.lblInputEncoding.Text = "Read files that have no byte order mark (BOM) as:";
		this.cboInputEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cboInputEncoding.Location = new System.Drawing.Point(12, 32);
		this.cboInputEncoding.Name = "cboInputEncoding";
		this.cboInputEncoding.Size = new System.Drawing.Size(320, 24);
		this.cboInputEncoding.TabIndex = 0;
		this.chkIncludeUtf8Bom.Location = new System.Drawing.Point(12, 70);
		this.chkIncludeUtf8Bom.Name = "chkIncludeUtf8Bom";
		this.chkIncludeUtf8Bom.Size = new System.Drawing.Size(480, 21);
		this.chkIncludeUtf8Bom.TabIndex = 1;
		this.chkIncludeUtf8Bom.Text = "Include the UTF-8 byte order mark (BOM) in converted files";
		this.cmdOK.Location = new System.Drawing.Point(337, 110);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(75, 26);
		this.cmdOK.TabIndex = 2;
		this.cmdOK.Text = "OK";
		this.cmdOK.Click += new System.EventHandler(cmdOK_Click);
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(417, 110);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(75, 26);
		this.cmdCancel.TabIndex = 3;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
		this.AcceptButton = this.cmdOK;
		this.CancelButton = this.cmdCancel;
		this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.ClientSize = new System.Drawing.Size(504, 148);
		this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblInputEncoding, this.cboInputEncoding, this.chkIncludeUtf8Bom, this.cmdOK, this.cmdCancel });
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.HelpButton = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "FileEncodingOptionsForm";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "File Encoding Options";
		this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(FileEncodingOptionsForm_HelpButtonClicked);
		this.ResumeLayout(false);
	}
}
