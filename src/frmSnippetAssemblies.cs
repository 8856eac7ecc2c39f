/*
 * Edits the extra global assembly cache names assumed for snippets. The constructor shows the
 * default list read-only, one name per line, next to the saved extra list. On OK, each nonblank
 * line must look like an assembly name, resolve in the cache, not repeat a default and not repeat
 * an earlier line. The first failure shows a message and keeps the dialog open with nothing saved.
 * When every line passes, the resolved names are saved, the cache list is reloaded and the dialog
 * closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

internal class frmSnippetAssemblies : Form
{
	private System.Windows.Forms.Label lblDefaultAssemblies;
	private System.Windows.Forms.Label lblAdditionalAssemblies;
	private System.Windows.Forms.TextBox txtAdditionalAssemblies;
	private System.Windows.Forms.TextBox txtDefaultAssemblies;
	private System.ComponentModel.IContainer components = null;
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;

	public frmSnippetAssemblies()
	{

		InitializeComponent();

		string defaultAssemblies = "";
		// Each name is followed by a line break, so the text ends with one. The caret is then
		// placed at the start with nothing selected.
		foreach (string assemblyName in GacAssemblies.Current.DefaultAssemblies)
		{
			defaultAssemblies = defaultAssemblies + assemblyName + StringFunctions.NewLine;
		}
		txtDefaultAssemblies.Text = defaultAssemblies;
		txtDefaultAssemblies.SelectionStart = 0;
		txtDefaultAssemblies.SelectionLength = 0;

		txtAdditionalAssemblies.Text = Settings.AdditionalSnippetAssemblies;

	}

	private void cmdOK_Click(object sender, EventArgs e)
	{

		// Holds names already accepted in this pass. Because they are added after resolution, two
		// spellings that resolve to the same name count as a repeat.
		HashSet<string> listedAssemblies = new HashSet<string>();
		string additionalAssemblies = txtAdditionalAssemblies.Text.Trim();
		string resolvedAssemblies = "";
		// Input that is empty, or holds only blank lines, saves an empty string.
		if (additionalAssemblies.Length > 0)
		{
			string[] tempArray = StringFunctions.SplitLines(additionalAssemblies);
			foreach (string assembly in tempArray)
			{
				string trimmed = assembly.Trim();

				if (trimmed.Length > 0)
				{
					if (!AssemblyNameUtil.LooksLikeAssemblyName(trimmed))
					{
						AppUI.DisplayMessageBox(this, "The item '" + trimmed + "' does not look like an assembly name.");
						return;
					}
					// TryResolve takes the name by reference. Every later check and the saved text
					// use whatever value it leaves in trimmed.
					if (!GacAssemblies.Current.TryResolve(ref trimmed))
					{
						AppUI.DisplayMessageBox(this, "The converter cannot find the item '" + trimmed + "' in the GAC (global assembly cache).");
						return;
					}
					if (GacAssemblies.Current.DefaultAssemblies.Contains(trimmed))
					{
						AppUI.DisplayMessageBox(this, "The item '" + trimmed + "' is already in the 'Default GAC assemblies' list.");
						return;
					}
					if (listedAssemblies.Contains(trimmed))
					{
						AppUI.DisplayMessageBox(this, "The item '" + trimmed + "' has been listed more than once.");
						return;
					}
					// Puts the resolved name in place of the typed entry in the saved text, as
					// its own line.
					resolvedAssemblies = resolvedAssemblies.Length == 0 ? trimmed : resolvedAssemblies + StringFunctions.NewLine + trimmed;
					listedAssemblies.Add(trimmed);
				}
			}
		}
		// The setting is written before Reload, so Reload runs with the new list in place.
		Settings.AdditionalSnippetAssemblies = resolvedAssemblies;
		GacAssemblies.Current.Reload();
		DialogResult = DialogResult.OK;
		this.Close();

	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	/// <summary>
	/// Opens the help page at the snippet assemblies section. Setting Cancel stops the form from
	/// entering its default help-cursor mode.
	/// </summary>
	private void frmSnippetAssemblies_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
	{
		ProductWebsite.OpenUrl(ProductWebsite.HelpUrl + "#snippet-assemblies");
		e.Cancel = true;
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

	#region " Windows Form Designer generated code "

	private void InitializeComponent()
	{
		this.cmdCancel = new System.Windows.Forms.Button();
		this.cmdOK = new System.Windows.Forms.Button();
		this.lblDefaultAssemblies = new System.Windows.Forms.Label();
		this.lblAdditionalAssemblies = new System.Windows.Forms.Label();
		this.txtAdditionalAssemblies = new System.Windows.Forms.TextBox();
		this.txtDefaultAssemblies = new System.Windows.Forms.TextBox();
		this.SuspendLayout();
		//
		//cmdCancel
		//
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(544, 582);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(75, 26);
		this.cmdCancel.TabIndex = 5;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.UseVisualStyleBackColor = true;
		this.cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
		//
		//cmdOK
		//
		this.cmdOK.Location = new System.Drawing.Point(464, 582);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(75, 26);
		this.cmdOK.TabIndex = 4;
		this.cmdOK.Text = "OK";
		this.cmdOK.UseVisualStyleBackColor = true;
		this.cmdOK.Click += new System.EventHandler(cmdOK_Click);
		//
		//lblDefaultAssemblies
		//
		this.lblDefaultAssemblies.Location = new System.Drawing.Point(12, 12);
		this.lblDefaultAssemblies.Name = "lblDefaultAssemblies";
		this.lblDefaultAssemblies.Size = new System.Drawing.Size(607, 17);
		this.lblDefaultAssemblies.TabIndex = 0;
		this.lblDefaultAssemblies.Text = "Default assumed Global Assembly Cache (GAC) assemblies:";
		//
		//lblAdditionalAssemblies
		//
		this.lblAdditionalAssemblies.Location = new System.Drawing.Point(12, 296);
		this.lblAdditionalAssemblies.Name = "lblAdditionalAssemblies";
		this.lblAdditionalAssemblies.Size = new System.Drawing.Size(607, 17);
		this.lblAdditionalAssemblies.TabIndex = 2;
		this.lblAdditionalAssemblies.Text = "Additional assumed GAC assemblies (one per line):";
		//
		//txtAdditionalAssemblies
		//
		this.txtAdditionalAssemblies.Location = new System.Drawing.Point(12, 318);
		this.txtAdditionalAssemblies.Multiline = true;
		this.txtAdditionalAssemblies.Name = "txtAdditionalAssemblies";
		this.txtAdditionalAssemblies.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		this.txtAdditionalAssemblies.Size = new System.Drawing.Size(608, 250);
		this.txtAdditionalAssemblies.TabIndex = 3;
		//
		//txtDefaultAssemblies
		//
		this.txtDefaultAssemblies.Location = new System.Drawing.Point(12, 32);
		this.txtDefaultAssemblies.Multiline = true;
		this.txtDefaultAssemblies.Name = "txtDefaultAssemblies";
		this.txtDefaultAssemblies.ReadOnly = true;
		this.txtDefaultAssemblies.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		this.txtDefaultAssemblies.Size = new System.Drawing.Size(608, 250);
		this.txtDefaultAssemblies.TabIndex = 1;
		//
		//frmSnippetAssemblies
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdCancel;
		this.ClientSize = new System.Drawing.Size(631, 618);
		this.Controls.Add(this.txtDefaultAssemblies);
		this.Controls.Add(this.txtAdditionalAssemblies);
		this.Controls.Add(this.cmdCancel);
		this.Controls.Add(this.cmdOK);
		this.Controls.Add(this.lblAdditionalAssemblies);
		this.Controls.Add(this.lblDefaultAssemblies);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.HelpButton = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(501, 346);
		this.Name = "frmSnippetAssemblies";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Assumed Assembly References for Snippets";
		this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmSnippetAssemblies_HelpButtonClicked);
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion

}
