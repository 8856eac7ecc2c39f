using System;
using System.Windows.Forms;

internal class ProjectConversionOptionsDialog : DialogBase
{
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.CheckBox chkBypassAssemblyResolutionDialogs;
    private System.Windows.Forms.CheckBox chkAddProjectLevelImports;
    private System.Windows.Forms.CheckBox chkReproduceProjectIntegerOverflowSetting;
    private System.Windows.Forms.CheckBox chkUseCSharpDefaultNamespaceAsVBRootNamespace;

    public ProjectConversionOptionsDialog()
    {
        InitializeComponent();
        Text = "Project Conversion Options";

        chkAddProjectLevelImports.Checked = Options.VBOptions.AddProjectLevelImports;
        chkBypassAssemblyResolutionDialogs.Checked = Options.ProjectOptions.BypassAssemblyResolutionDialogs;
        chkReproduceProjectIntegerOverflowSetting.Checked = Options.VBOptions.ReproduceProjectIntegerOverflowSetting;
        chkUseCSharpDefaultNamespaceAsVBRootNamespace.Checked = Options.VBOptions.UseCSharpDefaultNamespaceAsVBRootNamespace;
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        Options.VBOptions.AddProjectLevelImports = chkAddProjectLevelImports.Checked;
        Options.ProjectOptions.BypassAssemblyResolutionDialogs = chkBypassAssemblyResolutionDialogs.Checked;
        Options.VBOptions.ReproduceProjectIntegerOverflowSetting = chkReproduceProjectIntegerOverflowSetting.Checked;
        Options.VBOptions.UseCSharpDefaultNamespaceAsVBRootNamespace = chkUseCSharpDefaultNamespaceAsVBRootNamespace.Checked;

        DialogResult = DialogResult.OK;
        Close();
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
    {
        base.OnHelpButtonClicked(e);

        App.ShowHelp("project-conversion-options");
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
        cmdCancel = new System.Windows.Forms.Button();
        cmdOK = new System.Windows.Forms.Button();
        panel1 = new System.Windows.Forms.Panel();
        chkUseCSharpDefaultNamespaceAsVBRootNamespace = new System.Windows.Forms.CheckBox();
        chkReproduceProjectIntegerOverflowSetting = new System.Windows.Forms.CheckBox();
        chkBypassAssemblyResolutionDialogs = new System.Windows.Forms.CheckBox();
        chkAddProjectLevelImports = new System.Windows.Forms.CheckBox();
        panel1.SuspendLayout();
        SuspendLayout();
        // 
        // cmdCancel
        // 
        cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cmdCancel.Location = new System.Drawing.Point(510, 153);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Size = new System.Drawing.Size(90, 32);
        cmdCancel.TabIndex = 8;
        cmdCancel.Text = "Cancel";
        cmdCancel.UseVisualStyleBackColor = true;
        cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
        // 
        // cmdOK
        // 
        cmdOK.Location = new System.Drawing.Point(415, 153);
        cmdOK.Name = "cmdOK";
        cmdOK.Size = new System.Drawing.Size(90, 32);
        cmdOK.TabIndex = 7;
        cmdOK.Text = "OK";
        cmdOK.UseVisualStyleBackColor = true;
        cmdOK.Click += new System.EventHandler(cmdOK_Click);
        // 
        // panel1
        // 
        panel1.BackColor = System.Drawing.SystemColors.Window;
        panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        panel1.Controls.Add(chkUseCSharpDefaultNamespaceAsVBRootNamespace);
        panel1.Controls.Add(chkReproduceProjectIntegerOverflowSetting);
        panel1.Controls.Add(chkBypassAssemblyResolutionDialogs);
        panel1.Controls.Add(chkAddProjectLevelImports);
        panel1.Location = new System.Drawing.Point(15, 15);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(585, 125);
        panel1.TabIndex = 0;
        // 
        // chkUseCSharpDefaultNamespaceAsVBRootNamespace
        // 
        chkUseCSharpDefaultNamespaceAsVBRootNamespace.Location = new System.Drawing.Point(12, 87);
        chkUseCSharpDefaultNamespaceAsVBRootNamespace.Name = "chkUseCSharpDefaultNamespaceAsVBRootNamespace";
        chkUseCSharpDefaultNamespaceAsVBRootNamespace.Size = new System.Drawing.Size(558, 24);
        chkUseCSharpDefaultNamespaceAsVBRootNamespace.TabIndex = 10;
        chkUseCSharpDefaultNamespaceAsVBRootNamespace.Text = "Use the C# 'default namespace' as the VB 'root namespace'";
        chkUseCSharpDefaultNamespaceAsVBRootNamespace.UseVisualStyleBackColor = true;
        // 
        // chkReproduceProjectIntegerOverflowSetting
        // 
        chkReproduceProjectIntegerOverflowSetting.Location = new System.Drawing.Point(12, 62);
        chkReproduceProjectIntegerOverflowSetting.Name = "chkReproduceProjectIntegerOverflowSetting";
        chkReproduceProjectIntegerOverflowSetting.Size = new System.Drawing.Size(433, 24);
        chkReproduceProjectIntegerOverflowSetting.TabIndex = 9;
        chkReproduceProjectIntegerOverflowSetting.Text = "Reproduce project integer overflow settings";
        chkReproduceProjectIntegerOverflowSetting.UseVisualStyleBackColor = true;
        // 
        // chkBypassAssemblyResolutionDialogs
        // 
        chkBypassAssemblyResolutionDialogs.Location = new System.Drawing.Point(12, 37);
        chkBypassAssemblyResolutionDialogs.Name = "chkBypassAssemblyResolutionDialogs";
        chkBypassAssemblyResolutionDialogs.Size = new System.Drawing.Size(383, 24);
        chkBypassAssemblyResolutionDialogs.TabIndex = 8;
        chkBypassAssemblyResolutionDialogs.Text = "Bypass assembly resolution dialogs";
        chkBypassAssemblyResolutionDialogs.UseVisualStyleBackColor = true;
        // 
        // chkAddProjectLevelImports
        // 
        chkAddProjectLevelImports.Location = new System.Drawing.Point(12, 12);
        chkAddProjectLevelImports.Name = "chkAddProjectLevelImports";
        chkAddProjectLevelImports.Size = new System.Drawing.Size(558, 24);
        chkAddProjectLevelImports.TabIndex = 7;
        chkAddProjectLevelImports.Text = "Add standard project-level imports (non-SDK projects only)";
        chkAddProjectLevelImports.UseVisualStyleBackColor = true;
        // 
        // frmProjectConversionOptions
        // 
        AcceptButton = cmdOK;
        AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        BackColor = System.Drawing.SystemColors.Control;
        CancelButton = cmdCancel;
        ClientSize = new System.Drawing.Size(615, 197);
        Controls.Add(panel1);
        Controls.Add(cmdCancel);
        Controls.Add(cmdOK);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        HelpButton = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmProjectConversionOptions";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "<set at runtime>";
        panel1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
