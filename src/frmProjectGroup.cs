/*
 * Edits one project group as a modal dialog. The constructor fills the form, shows it, and then
 * returns through its out parameters whether OK saved anything and the name that was saved. Add
 * and delete clicks change only the list view and two pending collections, addedProjects and
 * deletedProjects. Nothing reaches DorbevoSettings until OK, which applies the deletions, then the
 * rename or creation, then the additions. Cancel or closing the window throws the pending
 * collections away.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

internal class frmProjectGroup : System.Windows.Forms.Form
{
	/// <summary>
	/// Set only by a successful OK. After the dialog closes, the constructor returns it as the
	/// success result.
	/// </summary>
	private bool changed;

	/// <summary>
	/// Empty when a new group is being created. Deletions and the duplicate-name check are measured
	/// against this name.
	/// </summary>
	private string originalGroupName = "";
	private string newGroupName = "";
	/// <summary>
	/// Maps each source project file to its converted project folder, for projects added in this
	/// session and not yet saved.
	/// </summary>
	private Dictionary<string, string> addedProjects = new Dictionary<string, string>();
	private List<string> deletedProjects = new List<string>();
	private ListViewColumnHandler columnHandler;
	/// <summary>
	/// Becomes true in the Shown handler. Until then, Resize does not adjust the list columns.
	/// </summary>
	private bool shown = false;

	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.TextBox txtGroup;
	private System.Windows.Forms.Label lblGroupName;
	private System.Windows.Forms.Button cmdHelperClassFolder;
	private System.Windows.Forms.TextBox txtCommonHelperClassFolder;
	private System.Windows.Forms.Label lblCommonHelperClassFolder;
	private System.Windows.Forms.Button cmdDeleteProject;
	private System.Windows.Forms.Button cmdAddProject;
	private System.Windows.Forms.Label lblProjects;
	private System.Windows.Forms.ListView lsvProjects;
	private System.Windows.Forms.ColumnHeader columnHeader1;
	private System.Windows.Forms.ColumnHeader columnHeader2;
	private System.ComponentModel.Container components;

	public frmProjectGroup(Form owner, out bool success, string groupName, out string newName) : base()
	{
		// This form is used to view, enter, or modify a project group for project conversion

		// This call is required by the Windows Form Designer.
		InitializeComponent();

		// Add any initialization after the InitializeComponent() call
		//listview columnhandler
		columnHandler = new ListViewColumnHandler(lsvProjects, this);

		FormPositions.RestorePosition(this);

		if (groupName.Length > 0)
		{
			this.Text = "Project Group: " + groupName;
		}
		else
		{
			this.Text = "New Project Group";
		}

		originalGroupName = groupName;
		txtGroup.Text = groupName;
		txtGroup.Focus();

		// The helper class folder row is hidden. The projects label and list move up by that row's
		// height plus a 10-pixel gap, the list grows by the same amount, and the form shrinks by
		// it. With the designer heights of 17 and 22, moveLess is 49.
		lblCommonHelperClassFolder.Visible = false;
		txtCommonHelperClassFolder.Visible = false;
		cmdHelperClassFolder.Visible = false;

		int moveLess = lblCommonHelperClassFolder.Height + txtCommonHelperClassFolder.Height + 10;
		lblProjects.Top -= moveLess;
		lsvProjects.Top -= moveLess;
		lsvProjects.Height += moveLess;
		this.Height -= moveLess;

		// Only the listed languages rename the column headers; any other value keeps the designer
		// text.
		switch (App.SourceLanguage)
		{
			case CodeLanguage.VBCode:
				columnHeader1.Text = "VB Project";
				break;
			case CodeLanguage.CSharpCode:
				columnHeader1.Text = "C# Project";
				break;
		}

		switch (App.TargetLanguage)
		{
			case CodeLanguage.VBCode:
				columnHeader2.Text = "Converted VB Project Folder";
				break;
			case CodeLanguage.CSharpCode:
				columnHeader2.Text = "Converted C# Project Folder";
				break;
			case CodeLanguage.CPlusCode:
				columnHeader2.Text = "Converted C++ File Folder";
				break;
			case CodeLanguage.JavaCode:
				columnHeader2.Text = "Converted Java File Folder";
				break;
		}

		// A new group has nothing stored yet, so its list starts empty and holds only projects
		// added in this dialog.
		if (groupName.Length > 0)
		{
			LoadGroupProjects();
		}

		// ShowDialog blocks until the form closes, so the out parameters are set only after the
		// user has finished. A form closed without OK gives false and an empty name.
		ShowDialog(owner);
		success = changed;
		if (changed)
		{
			newName = newGroupName;
		}
		else
		{
			newName = "";
		}
	}

	private void cmdHelperClassFolder_Click(object sender, System.EventArgs e)
	{
		string tempVar = txtCommonHelperClassFolder.Text.Trim();
		string loadPath;
		if (tempVar.Length > 0 && System.IO.Directory.Exists(tempVar))
		{
			loadPath = tempVar;
		}
		else if (ConversionSettings.LastTargetFolder.Length > 0 && System.IO.Directory.Exists(ConversionSettings.LastTargetFolder))
		{
			loadPath = ConversionSettings.LastTargetFolder;
		}
		else
		{
			loadPath = "";
		}

		string newPath = AppUI.FolderSelected("Select the target folder for the helper class files", loadPath, false, this);
		if (newPath.Length > 0)
		{
			txtCommonHelperClassFolder.Text = newPath;
		}
	}
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// This method is required for Windows Forms designer support.
	/// Do not change the method contents inside the source code editor. The Forms designer might
	/// not be able to load this method if it was changed manually.
	/// </summary>
	private void InitializeComponent()
	{
		this.cmdCancel = new System.Windows.Forms.Button();
		this.cmdOK = new System.Windows.Forms.Button();
		this.txtGroup = new System.Windows.Forms.TextBox();
		this.lblGroupName = new System.Windows.Forms.Label();
		this.cmdHelperClassFolder = new System.Windows.Forms.Button();
		this.txtCommonHelperClassFolder = new System.Windows.Forms.TextBox();
		this.lblCommonHelperClassFolder = new System.Windows.Forms.Label();
		this.cmdDeleteProject = new System.Windows.Forms.Button();
		this.cmdAddProject = new System.Windows.Forms.Button();
		this.lblProjects = new System.Windows.Forms.Label();
		this.lsvProjects = new System.Windows.Forms.ListView();
		this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
		this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
		this.SuspendLayout();
		// 
		// cmdCancel
		// 
		this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(434, 337);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(75, 26);
		this.cmdCancel.TabIndex = 10;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.UseVisualStyleBackColor = true;
		this.cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
		// 
		// cmdOK
		// 
		this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cmdOK.Location = new System.Drawing.Point(354, 337);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(75, 26);
		this.cmdOK.TabIndex = 9;
		this.cmdOK.Text = "OK";
		this.cmdOK.UseVisualStyleBackColor = true;
		this.cmdOK.Click += new System.EventHandler(cmdOK_Click);
		// 
		// txtGroup
		// 
		this.txtGroup.Location = new System.Drawing.Point(12, 30);
		this.txtGroup.Name = "txtGroup";
		this.txtGroup.Size = new System.Drawing.Size(245, 22);
		this.txtGroup.TabIndex = 1;
		// 
		// lblGroupName
		// 
		this.lblGroupName.Location = new System.Drawing.Point(12, 12);
		this.lblGroupName.Name = "lblGroupName";
		this.lblGroupName.Size = new System.Drawing.Size(262, 17);
		this.lblGroupName.TabIndex = 0;
		this.lblGroupName.Text = "Project group name:";
		// 
		// cmdHelperClassFolder
		// 
		this.cmdHelperClassFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.cmdHelperClassFolder.Location = new System.Drawing.Point(481, 79);
		this.cmdHelperClassFolder.Name = "cmdHelperClassFolder";
		this.cmdHelperClassFolder.Size = new System.Drawing.Size(28, 26);
		this.cmdHelperClassFolder.TabIndex = 4;
		this.cmdHelperClassFolder.Text = "...";
		this.cmdHelperClassFolder.UseVisualStyleBackColor = true;
		// 
		// txtCommonHelperClassFolder
		// 
		this.txtCommonHelperClassFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.txtCommonHelperClassFolder.Location = new System.Drawing.Point(12, 80);
		this.txtCommonHelperClassFolder.Name = "txtCommonHelperClassFolder";
		this.txtCommonHelperClassFolder.Size = new System.Drawing.Size(467, 22);
		this.txtCommonHelperClassFolder.TabIndex = 3;
		// 
		// lblCommonHelperClassFolder
		// 
		this.lblCommonHelperClassFolder.Location = new System.Drawing.Point(12, 61);
		this.lblCommonHelperClassFolder.Name = "lblCommonHelperClassFolder";
		this.lblCommonHelperClassFolder.Size = new System.Drawing.Size(395, 17);
		this.lblCommonHelperClassFolder.TabIndex = 2;
		this.lblCommonHelperClassFolder.Text = "Common folder for added helper classes:";
		// 
		// cmdDeleteProject
		// 
		this.cmdDeleteProject.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdDeleteProject.Enabled = false;
		this.cmdDeleteProject.Location = new System.Drawing.Point(124, 316);
		this.cmdDeleteProject.Name = "cmdDeleteProject";
		this.cmdDeleteProject.Size = new System.Drawing.Size(106, 26);
		this.cmdDeleteProject.TabIndex = 8;
		this.cmdDeleteProject.Text = "&Delete Project";
		this.cmdDeleteProject.UseVisualStyleBackColor = true;
		this.cmdDeleteProject.Click += new System.EventHandler(cmdDeleteProject_Click);
		// 
		// cmdAddProject
		// 
		this.cmdAddProject.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdAddProject.Location = new System.Drawing.Point(12, 316);
		this.cmdAddProject.Name = "cmdAddProject";
		this.cmdAddProject.Size = new System.Drawing.Size(106, 26);
		this.cmdAddProject.TabIndex = 7;
		this.cmdAddProject.Text = "&Add Project...";
		this.cmdAddProject.UseVisualStyleBackColor = true;
		this.cmdAddProject.Click += new System.EventHandler(cmdAddProject_Click);
		// 
		// lblProjects
		// 
		this.lblProjects.Location = new System.Drawing.Point(12, 116);
		this.lblProjects.Name = "lblProjects";
		this.lblProjects.Size = new System.Drawing.Size(196, 17);
		this.lblProjects.TabIndex = 5;
		this.lblProjects.Text = "Projects in group:";
		// 
		// lsvProjects
		// 
		this.lsvProjects.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lsvProjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeader1, this.columnHeader2});
		this.lsvProjects.FullRowSelect = true;
		this.lsvProjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.lsvProjects.HideSelection = false;
		this.lsvProjects.Location = new System.Drawing.Point(12, 134);
		this.lsvProjects.MultiSelect = false;
		this.lsvProjects.Name = "lsvProjects";
		this.lsvProjects.Size = new System.Drawing.Size(497, 176);
		this.lsvProjects.Sorting = System.Windows.Forms.SortOrder.Ascending;
		this.lsvProjects.TabIndex = 6;
		this.lsvProjects.UseCompatibleStateImageBehavior = false;
		this.lsvProjects.View = System.Windows.Forms.View.Details;
		this.lsvProjects.SelectedIndexChanged += new System.EventHandler(lsvProjects_SelectedIndexChanged);
		// 
		// columnHeader1
		// 
		this.columnHeader1.Text = "Source Project";
		this.columnHeader1.Width = 242;
		// 
		// columnHeader2
		// 
		this.columnHeader2.Text = "Converted Project Folder";
		this.columnHeader2.Width = 246;
		// 
		// frmProjectGroup
		// 
		this.AcceptButton = this.cmdOK;
		this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdCancel;
		this.ClientSize = new System.Drawing.Size(521, 372);
		this.Controls.Add(this.cmdDeleteProject);
		this.Controls.Add(this.cmdAddProject);
		this.Controls.Add(this.lblProjects);
		this.Controls.Add(this.lsvProjects);
		this.Controls.Add(this.cmdHelperClassFolder);
		this.Controls.Add(this.txtCommonHelperClassFolder);
		this.Controls.Add(this.lblCommonHelperClassFolder);
		this.Controls.Add(this.txtGroup);
		this.Controls.Add(this.lblGroupName);
		this.Controls.Add(this.cmdOK);
		this.Controls.Add(this.cmdCancel);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(428, 342);
		this.Name = "frmProjectGroup";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "<set at runtime>";
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmProjectGroup_FormClosing);
		this.Load += new System.EventHandler(frmProjectGroup_Load);
		this.Shown += new System.EventHandler(frmProjectGroup_Shown);
		this.Resize += new System.EventHandler(frmProjectGroup_Resize);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion

	private void cmdCancel_Click(object sender, System.EventArgs e)
	{
		this.Close();
	}

	private void cmdOK_Click(object sender, System.EventArgs e)
	{
		// The name is trimmed before it is checked and saved, so "  A " is stored as "A".
		string groupName = txtGroup.Text.Trim();
		if (groupName.Length == 0)
		{
			AppUI.DisplayMessageBox(this, "Enter a name for this project group.");
			txtGroup.Focus();
		}
		else if (DorbevoSettings.ProjectGroupExists(groupName) && groupName != originalGroupName)
		{
			// Reached only when another group already has this name. Keeping the original name
			// while editing passes this check.
			AppUI.DisplayMessageBox(this, "There is already a group with this name.");
			txtGroup.Focus();
		}
		else
		{
			// Deletions run first and use the original name, before any rename. For a new group
			// this list stays empty, because every listed project came from addedProjects.
			foreach (string prj in deletedProjects)
			{
				DorbevoSettings.DeleteProjectFromProjectGroup(originalGroupName, prj);
			}

			// An existing group is renamed only when its name changed. A new group is created here
			// so the additions below have a group to go into.
			if (originalGroupName.Length > 0)
			{
				if (groupName != originalGroupName)
				{
					DorbevoSettings.RenameProjectGroup(originalGroupName, groupName);
				}
			}
			else
			{
				DorbevoSettings.AddProjectGroup(groupName);
			}

			// Additions use the new name, since any rename has already been applied.
			foreach (string sourceProject in addedProjects.Keys)
			{
				DorbevoSettings.AddProjectToGroup(groupName, sourceProject, addedProjects[sourceProject]);
			}
			changed = true;
			newGroupName = groupName;
			Close();
		}
	}

	private void cmdAddProject_Click(object sender, System.EventArgs e)
	{
		bool success;
		string sourceProjectFile;
		string convertedProjectFolder;
		// The results come back through the out parameters; when success is false, nothing is
		// added.
		new frmAddGroupProject(this, originalGroupName, out success, out sourceProjectFile, out convertedProjectFolder);
		if (success)
		{
			// A source project file already added in this session is ignored, which keeps the keys
			// in addedProjects unique.
			if (!addedProjects.ContainsKey(sourceProjectFile))
			{
				addedProjects.Add(sourceProjectFile, convertedProjectFolder);
				string[] items = new string[] {sourceProjectFile, convertedProjectFolder};
				System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(items);
				lsvProjects.Items.Add(item);
				success = true;
			}
		}
	}

	private void cmdDeleteProject_Click(object sender, System.EventArgs e)
	{
		if (lsvProjects.SelectedItems.Count == 1)
		{
			string item = lsvProjects.SelectedItems[0].Text;
			// Each project name is recorded for deletion at most once; the item is removed from
			// the list only when it is not already recorded. A project added in this session is
			// dropped from addedProjects instead of being recorded.
			if (!deletedProjects.Contains(item))
			{
				if (!addedProjects.Remove(item))
				{
					deletedProjects.Add(item);
				}
				lsvProjects.Items.RemoveAt(lsvProjects.SelectedIndices[0]);
				cmdDeleteProject.Enabled = false;
			}
		}
		else
		{
			AppUI.DisplayMessageBox(this, "Select a project to delete.");
			lsvProjects.Focus();
		}
	}

	private void LoadGroupProjects()
	{
		lsvProjects.Items.Clear();
		// A null result leaves the list empty.
		List<KeyValuePair<string, string>> groupProjects = DorbevoSettings.GroupProjects(originalGroupName);
		if (groupProjects != null)
		{
			for (int p = 0; p < groupProjects.Count; p++)
			{
				string[] items = new string[] {groupProjects[p].Key, groupProjects[p].Value};
				System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(items);
				lsvProjects.Items.Add(item);
			}
		}
	}

	private void frmProjectGroup_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
	{
		FormPositions.SavePosition(this);
	}

	private void lsvProjects_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		// Delete is enabled only while exactly one row is selected. MultiSelect is off, so this
		// means any selection.
		cmdDeleteProject.Enabled = lsvProjects.SelectedItems.Count == 1;
	}

	private void frmProjectGroup_Shown(object sender, System.EventArgs e)
	{
		shown = true;
	}

	private void frmProjectGroup_Resize(object sender, System.EventArgs e)
	{
		// Resizes raised before the form is first shown are skipped; Load does the first column
		// adjustment.
		if (shown && columnHandler != null)
		{
			columnHandler.AdjustColumns();
		}
	}

	private void frmProjectGroup_Load(object sender, System.EventArgs e)
	{
		if (columnHandler != null)
		{
			columnHandler.AdjustColumns();
		}
	}
}
