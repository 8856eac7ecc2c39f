namespace Instant_VB
{
	class frmProjectConversionOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.CheckBox chkAddProjectLevelImports;
		private System.Windows.Forms.CheckBox chkBypassAssemblyResolutionDialogs;
		private System.Windows.Forms.Label lblFolderSuffix;
		private System.Windows.Forms.TextBox txtFolderSuffix;
		private System.ComponentModel.IContainer components;

		public frmProjectConversionOptions()
		{
			InitializeComponent();

			chkAddProjectLevelImports.Checked = ConversionOptions.AddProjectLevelImports;
			chkBypassAssemblyResolutionDialogs.Checked = ProjectConversionSettings.BypassAssemblyResolutionDialogs;
			txtFolderSuffix.Text = ProjectConversionSettings.LinkedFolderSuffix;
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			if (txtFolderSuffix.Text.Trim().Length == 0)
			{
				AppUI.DisplayMessageBox(AppUI.MainForm, "A folder suffix must be entered for linked files.");
				txtFolderSuffix.Focus();
				return;
			}

			ConversionOptions.AddProjectLevelImports = chkAddProjectLevelImports.Checked;
			ProjectConversionSettings.BypassAssemblyResolutionDialogs = chkBypassAssemblyResolutionDialogs.Checked;
			ProjectConversionSettings.LinkedFolderSuffix = txtFolderSuffix.Text.TrimEnd();

			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void frmProjectConversionOptions_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			HelpUtility.ShowHelp(HelpUtility.HelpUrl + "#project-conversion-options");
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

		//NOTE: The following procedure is required by the Windows Form Designer 
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.chkBypassAssemblyResolutionDialogs = new System.Windows.Forms.CheckBox();
			this.chkAddProjectLevelImports = new System.Windows.Forms.CheckBox();
			this.lblFolderSuffix = new System.Windows.Forms.Label();
			this.txtFolderSuffix = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(495, 117);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 26);
			this.cmdCancel.TabIndex = 8;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(415, 117);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 26);
			this.cmdOK.TabIndex = 7;
			this.cmdOK.Text = "OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// chkBypassAssemblyResolutionDialogs
			// 
			this.chkBypassAssemblyResolutionDialogs.Location = new System.Drawing.Point(12, 34);
			this.chkBypassAssemblyResolutionDialogs.Name = "chkBypassAssemblyResolutionDialogs";
			this.chkBypassAssemblyResolutionDialogs.Size = new System.Drawing.Size(433, 20);
			this.chkBypassAssemblyResolutionDialogs.TabIndex = 4;
			this.chkBypassAssemblyResolutionDialogs.Text = "Bypass assembly resolution dialogs";
			this.chkBypassAssemblyResolutionDialogs.UseVisualStyleBackColor = true;
			// 
			// chkAddProjectLevelImports
			// 
			this.chkAddProjectLevelImports.Location = new System.Drawing.Point(12, 12);
			this.chkAddProjectLevelImports.Name = "chkAddProjectLevelImports";
			this.chkAddProjectLevelImports.Size = new System.Drawing.Size(352, 20);
			this.chkAddProjectLevelImports.TabIndex = 1;
			this.chkAddProjectLevelImports.Text = "Add standard project-level imports";
			this.chkAddProjectLevelImports.UseVisualStyleBackColor = true;
			// 
			// lblFolderSuffix
			// 
			this.lblFolderSuffix.Location = new System.Drawing.Point(12, 71);
			this.lblFolderSuffix.Name = "lblFolderSuffix";
			this.lblFolderSuffix.Size = new System.Drawing.Size(433, 17);
			this.lblFolderSuffix.TabIndex = 5;
			this.lblFolderSuffix.Text = "Renaming suffix for converted linked file folders:";
			// 
			// txtFolderSuffix
			// 
			this.txtFolderSuffix.Location = new System.Drawing.Point(483, 69);
			this.txtFolderSuffix.Name = "txtFolderSuffix";
			this.txtFolderSuffix.Size = new System.Drawing.Size(87, 22);
			this.txtFolderSuffix.TabIndex = 6;
			// 
			// frmProjectConversionOptions
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(582, 155);
			this.Controls.Add(this.lblFolderSuffix);
			this.Controls.Add(this.txtFolderSuffix);
			this.Controls.Add(this.chkBypassAssemblyResolutionDialogs);
			this.Controls.Add(this.chkAddProjectLevelImports);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmProjectConversionOptions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Project Conversion Options";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmProjectConversionOptions_HelpButtonClicked);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
