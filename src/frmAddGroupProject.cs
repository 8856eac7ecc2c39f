/*
 * Asks for a source project file and an output folder, then returns them through out parameters
 * once the modal dialog closes. The constructor sets the title and labels from the App language
 * names and shows the dialog. It then turns the added flag into the results. The browse buttons
 * fill the text boxes from the file and folder pickers. cmdOK_Click checks both fields before
 * setting added.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Asks for one project of a project group: the source project file and the folder its converted
/// project is written to. Like the group dialog, it is shown by its constructor, and the out values
/// are set when it closes.
/// </summary>
internal class frmAddGroupProject : System.Windows.Forms.Form
{
	/// <summary>
	/// Only a successful OK sets this to true. Cancel, Escape or closing the window leave it false.
	/// </summary>
	private bool added;

	private System.Windows.Forms.Label lblSourceProject;
	private System.Windows.Forms.TextBox txtSourceProject;
	private System.Windows.Forms.Button cmdSourceProject;
	private System.Windows.Forms.Label lblConvertedProjectFolder;
	private System.Windows.Forms.TextBox txtConvertedProjectFolder;
	private System.Windows.Forms.Button cmdConvertedProjectFolder;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.Button cmdCancel;

	public frmAddGroupProject(Form owner, string groupName, out bool success, out string sourceProjectFile, out string convertedProjectFolder)
	{
		InitializeComponent();
		// An empty group name gives the "New Group" title.
		this.Text = groupName.Length > 0 ? "Add Project to Group: " + groupName : "Add Project to New Group";
		lblSourceProject.Text = App.SourceLanguageName + " project:";
		lblConvertedProjectFolder.Text = "Converted " + App.TargetLanguageName + " project folder:";

		ShowDialog(owner);
		success = added;
		// Both values are trimmed, and they are empty strings unless added is true.
		sourceProjectFile = added ? txtSourceProject.Text.Trim() : "";
		convertedProjectFolder = added ? txtConvertedProjectFolder.Text.Trim() : "";
	}

	private void cmdSourceProject_Click(object sender, EventArgs e)
	{
		// The current text is passed as the starting selection. An empty result leaves the box
		// unchanged.
		string path = AppUI.OpenFileSelected("Select " + App.SourceLanguageName + " Project", App.SourceLanguageName + " Projects (*" + App.SourceProjectExtension + ")|*" + App.SourceProjectExtension, App.SourceProjectExtension, "", txtSourceProject.Text.Trim(), this);
		if (path.Length > 0)
		{
			txtSourceProject.Text = path;
		}
	}

	private void cmdConvertedProjectFolder_Click(object sender, EventArgs e)
	{
		string path = AppUI.FolderSelected("Select the folder for the converted project", txtConvertedProjectFolder.Text.Trim(), true, this);
		if (path.Length > 0)
		{
			txtConvertedProjectFolder.Text = path;
		}
	}

	private void cmdOK_Click(object sender, EventArgs e)
	{
		// The source project is checked first, so when both fields are empty only its message
		// appears and it gets the focus.
		if (txtSourceProject.Text.Trim().Length == 0)
		{
			AppUI.DisplayMessageBox(this, "Select a " + App.SourceLanguageName + " project.");
			txtSourceProject.Focus();
		}
		else if (txtConvertedProjectFolder.Text.Trim().Length == 0)
		{
			AppUI.DisplayMessageBox(this, "Select the folder for the converted " + App.TargetLanguageName + " project.");
			txtConvertedProjectFolder.Focus();
		}
		else
		{
			added = true;
			Close();
		}
	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		// Closing without setting added makes the constructor report success as false.
		Close();
	}

	/// <summary>
	/// With AutoScaleMode.Dpi and 120×120 dimensions, the sizes below are given for 120 DPI and
	/// scaled for other screen settings.
	/// </summary>
	private void InitializeComponent()
	{
		this.lblSourceProject = new System.Windows.Forms.Label();
		this.txtSourceProject = new System.Windows.Forms.TextBox();
		this.cmdSourceProject = new System.Windows.Forms.Button();
		this.lblConvertedProjectFolder = new System.Windows.Forms.Label();
		this.txtConvertedProjectFolder = new System.Windows.Forms.TextBox();
		this.cmdConvertedProjectFolder = new System.Windows.Forms.Button();
		this.cmdOK = new System.Windows.Forms.Button();
		this.cmdCancel = new System.Windows.Forms.Button();
		this.SuspendLayout();
		this.lblSourceProject.Location = new System.Drawing.Point(12, 12);
		this.lblSourceProject.Name = "lblSourceProject";
		this.lblSourceProject.Size = new System.Drawing.Size(400, 17);
		this.txtSourceProject.Location = new System.Drawing.Point(12, 31);
		this.txtSourceProject.Name = "txtSourceProject";
		this.txtSourceProject.Size = new System.Drawing.Size(466, 22);
		this.txtSourceProject.TabIndex = 0;
		this.cmdSourceProject.Location = new System.Drawing.Point(481, 29);
		this.cmdSourceProject.Name = "cmdSourceProject";
		this.cmdSourceProject.Size = new System.Drawing.Size(28, 26);
		this.cmdSourceProject.TabIndex = 1;
		this.cmdSourceProject.Text = "...";
		this.cmdSourceProject.Click += new System.EventHandler(cmdSourceProject_Click);
		this.lblConvertedProjectFolder.Location = new System.Drawing.Point(12, 64);
		this.lblConvertedProjectFolder.Name = "lblConvertedProjectFolder";
		this.lblConvertedProjectFolder.Size = new System.Drawing.Size(400, 17);
		this.txtConvertedProjectFolder.Location = new System.Drawing.Point(12, 83);
		this.txtConvertedProjectFolder.Name = "txtConvertedProjectFolder";
		this.txtConvertedProjectFolder.Size = new System.Drawing.Size(466, 22);
		this.txtConvertedProjectFolder.TabIndex = 2;
		this.cmdConvertedProjectFolder.Location = new System.Drawing.Point(481, 81);
		this.cmdConvertedProjectFolder.Name = "cmdConvertedProjectFolder";
		this.cmdConvertedProjectFolder.Size = new System.Drawing.Size(28, 26);
		this.cmdConvertedProjectFolder.TabIndex = 3;
		this.cmdConvertedProjectFolder.Text = "...";
		this.cmdConvertedProjectFolder.Click += new System.EventHandler(cmdConvertedProjectFolder_Click);
		this.cmdOK.Location = new System.Drawing.Point(354, 122);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(75, 26);
		this.cmdOK.TabIndex = 4;
		this.cmdOK.Text = "OK";
		this.cmdOK.Click += new System.EventHandler(cmdOK_Click);
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(434, 122);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(75, 26);
		this.cmdCancel.TabIndex = 5;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
		this.AcceptButton = this.cmdOK;
		this.CancelButton = this.cmdCancel;
		this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.ClientSize = new System.Drawing.Size(521, 160);
		this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblSourceProject, this.txtSourceProject, this.cmdSourceProject, this.lblConvertedProjectFolder, this.txtConvertedProjectFolder, this.cmdConvertedProjectFolder, this.cmdOK, this.cmdCancel });
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmAddGroupProject";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
