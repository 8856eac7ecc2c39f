/*
 * Lists the saved project groups and lets the user add, edit or delete them, reloading the list
 * from DorbevoSettings after each change to the group names. Adding and editing open
 * frmProjectGroup, whose constructor runs its own modal dialog; deletion goes straight to
 * DorbevoSettings. m_bChanged records that a group was added, renamed or deleted, and closing then
 * reports DialogResult.OK to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class frmProjectGroups : System.Windows.Forms.Form
{
	private bool m_bChanged = false;
	
	private void InitializeComponent()
	{
		this.cmdClose = new System.Windows.Forms.Button();
		this.label1 = new System.Windows.Forms.Label();
		this.cmdDeleteGroup = new System.Windows.Forms.Button();
		this.cmdEditGroup = new System.Windows.Forms.Button();
		this.cmdAddGroup = new System.Windows.Forms.Button();
		this.lsbGroups = new System.Windows.Forms.ListBox();
		this.SuspendLayout();
		// 
		// cmdClose
		// 
		this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdClose.Location = new System.Drawing.Point(344, 214);
		this.cmdClose.Name = "cmdClose";
		this.cmdClose.Size = new System.Drawing.Size(75, 26);
		this.cmdClose.TabIndex = 6;
		this.cmdClose.Text = "Close";
		this.cmdClose.UseVisualStyleBackColor = true;
		this.cmdClose.Click += new System.EventHandler(cmdClose_Click);
		// 
		// label1
		// 
		this.label1.Location = new System.Drawing.Point(12, 12);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(196, 17);
		this.label1.TabIndex = 1;
		this.label1.Text = "Project groups:";
		// 
		// cmdDeleteGroup
		// 
		this.cmdDeleteGroup.Enabled = false;
		this.cmdDeleteGroup.Location = new System.Drawing.Point(174, 188);
		this.cmdDeleteGroup.Name = "cmdDeleteGroup";
		this.cmdDeleteGroup.Size = new System.Drawing.Size(75, 26);
		this.cmdDeleteGroup.TabIndex = 5;
		this.cmdDeleteGroup.Text = "&Delete";
		this.cmdDeleteGroup.UseVisualStyleBackColor = true;
		this.cmdDeleteGroup.Click += new System.EventHandler(cmdDeleteGroup_Click);
		// 
		// cmdEditGroup
		// 
		this.cmdEditGroup.Enabled = false;
		this.cmdEditGroup.Location = new System.Drawing.Point(93, 188);
		this.cmdEditGroup.Name = "cmdEditGroup";
		this.cmdEditGroup.Size = new System.Drawing.Size(75, 26);
		this.cmdEditGroup.TabIndex = 4;
		this.cmdEditGroup.Text = "&Edit...";
		this.cmdEditGroup.UseVisualStyleBackColor = true;
		this.cmdEditGroup.Click += new System.EventHandler(cmdEditGroup_Click);
		// 
		// cmdAddGroup
		// 
		this.cmdAddGroup.Location = new System.Drawing.Point(12, 188);
		this.cmdAddGroup.Name = "cmdAddGroup";
		this.cmdAddGroup.Size = new System.Drawing.Size(75, 26);
		this.cmdAddGroup.TabIndex = 3;
		this.cmdAddGroup.Text = "&Add...";
		this.cmdAddGroup.UseVisualStyleBackColor = true;
		this.cmdAddGroup.Click += new System.EventHandler(cmdAddGroup_Click);
		// 
		// lsbGroups
		// 
		this.lsbGroups.FormattingEnabled = true;
		this.lsbGroups.ItemHeight = 16;
		this.lsbGroups.Location = new System.Drawing.Point(12, 31);
		this.lsbGroups.Name = "lsbGroups";
		this.lsbGroups.Size = new System.Drawing.Size(407, 148);
		this.lsbGroups.TabIndex = 2;
		this.lsbGroups.SelectedIndexChanged += new System.EventHandler(lsbGroups_SelectedIndexChanged);
		this.lsbGroups.DoubleClick += new System.EventHandler(lsbGroups_DoubleClick);
		// 
		// frmProjectGroups
		// 
		this.AcceptButton = this.cmdClose;
		this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdClose;
		this.ClientSize = new System.Drawing.Size(431, 251);
		this.Controls.Add(this.lsbGroups);
		this.Controls.Add(this.cmdAddGroup);
		this.Controls.Add(this.cmdEditGroup);
		this.Controls.Add(this.cmdDeleteGroup);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.cmdClose);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.HelpButton = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmProjectGroups";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Project Conversion Groups";
		this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmProjectGroups_HelpButtonClicked);
		this.ResumeLayout(false);
	}
	#region Windows Form Designer generated code
	
	public frmProjectGroups()
	{
		InitializeComponent();
		LoadGroups();
	}
	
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
	#endregion
	
	private void cmdClose_Click(object sender, System.EventArgs e)
	{
		// This overrides the Cancel result that the Close button's DialogResult property would
		// otherwise give the form.
		if (m_bChanged)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		this.Close();
	}

	private void LoadGroups()
	{
		this.lsbGroups.Items.Clear();
		foreach (string prjGroup in DorbevoSettings.SavedProjectGroups)
		{
			this.lsbGroups.Items.Add(prjGroup);
		}
		// Clearing the list drops the selection, so Edit and Delete stay disabled until a group is
		// selected again.
		this.EnableGroupButtons(false);
	}

	private string SelectedGroupName
	{
		get
		{
			// Returns the trimmed text of the selected item, or an empty string when nothing is
			// selected, which callers treat as no action.
			if (lsbGroups.SelectedIndex > -1)
			{
				return lsbGroups.SelectedItem.ToString().Trim();
			}
			else
			{
				return "";
			}
		}
	}

	private void cmdDeleteGroup_Click(object sender, System.EventArgs e)
	{
		string name = this.SelectedGroupName;
		if (name.Length > 0)
		{
			// Confirmation is asked only when the group has projects; a null or empty project list
			// deletes without asking.
			List<KeyValuePair<string, string>> grpProjects = DorbevoSettings.GroupProjects(name);
			if (grpProjects != null)
			{
				if (grpProjects.Count > 0)
				{
					if (!AppUI.Confirm(this, "There are projects in the " + name + " group. Are you sure you want to delete this group?", true))
					{
						return;
					}
				}
			}
			DorbevoSettings.DeleteProjectGroup(name);
			m_bChanged = true;
			LoadGroups();
		}
	}

	private void cmdEditGroup_Click(object sender, System.EventArgs e)
	{
		this.EditSelectedGroup();
	}

	private void lsbGroups_DoubleClick(object sender, System.EventArgs e)
	{
		this.EditSelectedGroup();
	}

	private void EditSelectedGroup()
	{
		string name = this.SelectedGroupName;
		if (name.Length > 0)
		{
			bool success;
			string newName;
			new frmProjectGroup(this, out success, name, out newName);
			if (success)
			{
				// The list shows only group names, so it is reloaded only after a rename. Changes
				// to a group's projects alone leave both the list and m_bChanged as they are.
				if (newName != name)
				{
					LoadGroups();
					m_bChanged = true;
				}
			}
		}
	}

	private void cmdAddGroup_Click(object sender, System.EventArgs e)
	{
		bool success;
		string newName;
		new frmProjectGroup(this, out success, "", out newName);
		if (success)
		{
			LoadGroups();
			m_bChanged = true;
		}
	}
	
	//Display help
	private void frmProjectGroups_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
	{
		ProductWebsite.OpenUrl(ProductWebsite.HelpUrl + "#project-conversion-groups");
		// Cancelling the event stops the form from entering its help cursor mode after the page
		// opens.
		e.Cancel = true;
	}

	private void lsbGroups_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		this.EnableGroupButtons(lsbGroups.SelectedItems.Count == 1);
	}

	private void EnableGroupButtons(bool enabled)
	{
		this.cmdDeleteGroup.Enabled = enabled;
		this.cmdEditGroup.Enabled = enabled;
	}

	private System.Windows.Forms.Button cmdClose;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Button cmdDeleteGroup;
	private System.Windows.Forms.Button cmdEditGroup;
	private System.Windows.Forms.Button cmdAddGroup;
	private System.Windows.Forms.ListBox lsbGroups;
	private System.ComponentModel.IContainer components;
}
