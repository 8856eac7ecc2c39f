/*
 * Dialog for project-level conversion settings. The constructor copies five Options values into
 * check boxes, and OK writes all five back and closes with DialogResult.OK. Cancel or Esc closes
 * without saving.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class frmProjectConversionOptions : BaseForm
{
    private System.ComponentModel.IContainer components;

    private Panel panel1;
    private CheckBox chkBypassAssemblyResolutionDialogs;
    private CheckBox chkAddProjectLevelImports;
    private Button cmdCancel;
    private Button cmdOK;
    private CheckBox chkReproduceProjectIntegerOverflowSetting;
    private CheckBox chkUseCSharpDefaultNamespaceAsVBRootNamespace;
    private CheckBox chkIncludeProjectsOutsideOfSolutionFolder;

    public frmProjectConversionOptions()
    {
        InitializeComponent();
        this.Text = "Project Conversion Options";
        chkAddProjectLevelImports.Checked = Options.Conversion.AddProjectLevelImports;
        chkBypassAssemblyResolutionDialogs.Checked = Options.AssemblyResolution.BypassDialogs;
        chkReproduceProjectIntegerOverflowSetting.Checked = Options.Conversion.ReproduceIntegerOverflowSetting;
        chkUseCSharpDefaultNamespaceAsVBRootNamespace.Checked = Options.Conversion.UseDefaultNamespaceAsRootNamespace;
        chkIncludeProjectsOutsideOfSolutionFolder.Checked = Options.Conversion.IncludeProjectsOutsideSolutionFolder;
    }

    /// <summary>
    /// Nothing is validated, because each check box maps directly to one setting.
    /// </summary>
    private void cmdOK_Click(object sender, EventArgs e)
    {
        Options.Conversion.AddProjectLevelImports = chkAddProjectLevelImports.Checked;
        Options.AssemblyResolution.BypassDialogs = chkBypassAssemblyResolutionDialogs.Checked;
        Options.Conversion.ReproduceIntegerOverflowSetting = chkReproduceProjectIntegerOverflowSetting.Checked;
        Options.Conversion.UseDefaultNamespaceAsRootNamespace = chkUseCSharpDefaultNamespaceAsVBRootNamespace.Checked;
        Options.Conversion.IncludeProjectsOutsideSolutionFolder = chkIncludeProjectsOutsideOfSolutionFolder.Checked;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Shows the help topic and cancels the event, so the help-cursor mode is not entered.
    /// </summary>
    protected override void OnHelpButtonClicked(CancelEventArgs e)
    {
        base.OnHelpButtonClicked(e);
        HelpViewer.ShowTopic("project-conversion-options");
        e.Cancel = true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }


    /// <summary>
    /// Creates and lays out the five check boxes and the two buttons. The constructor replaces the
    /// title placeholder, and OK and Cancel are bound to Enter and Esc.
    /// </summary>
    private void InitializeComponent()
    {
        cmdCancel = new Button();
        cmdOK = new Button();
        panel1 = new Panel();
        chkIncludeProjectsOutsideOfSolutionFolder = new CheckBox();
        chkUseCSharpDefaultNamespaceAsVBRootNamespace = new CheckBox();
        chkReproduceProjectIntegerOverflowSetting = new CheckBox();
        chkBypassAssemblyResolutionDialogs = new CheckBox();
        chkAddProjectLevelImports = new CheckBox();
        panel1.SuspendLayout();
        SuspendLayout();
        // 
        // cmdCancel
        // 
        cmdCancel.DialogResult = DialogResult.Cancel;
        cmdCancel.Location = new System.Drawing.Point(520, 179);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Size = new System.Drawing.Size(100, 32);
        cmdCancel.TabIndex = 8;
        cmdCancel.Text = "Cancel";
        cmdCancel.UseVisualStyleBackColor = true;
        cmdCancel.Click += cmdCancel_Click;
        // 
        // cmdOK
        // 
        cmdOK.Location = new System.Drawing.Point(415, 179);
        cmdOK.Name = "cmdOK";
        cmdOK.Size = new System.Drawing.Size(100, 32);
        cmdOK.TabIndex = 7;
        cmdOK.Text = "OK";
        cmdOK.UseVisualStyleBackColor = true;
        cmdOK.Click += cmdOK_Click;
        // 
        // panel1
        // 
        panel1.BackColor = System.Drawing.SystemColors.Window;
        panel1.BorderStyle = BorderStyle.FixedSingle;
        panel1.Controls.Add(chkIncludeProjectsOutsideOfSolutionFolder);
        panel1.Controls.Add(chkUseCSharpDefaultNamespaceAsVBRootNamespace);
        panel1.Controls.Add(chkReproduceProjectIntegerOverflowSetting);
        panel1.Controls.Add(chkBypassAssemblyResolutionDialogs);
        panel1.Controls.Add(chkAddProjectLevelImports);
        panel1.Location = new System.Drawing.Point(15, 15);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(605, 153);
        panel1.TabIndex = 0;
        // 
        // chkIncludeProjectsOutsideOfSolutionFolder
        // 
        chkIncludeProjectsOutsideOfSolutionFolder.Location = new System.Drawing.Point(12, 112);
        chkIncludeProjectsOutsideOfSolutionFolder.Name = "chkIncludeProjectsOutsideOfSolutionFolder";
        chkIncludeProjectsOutsideOfSolutionFolder.Size = new System.Drawing.Size(588, 24);
        chkIncludeProjectsOutsideOfSolutionFolder.TabIndex = 11;
        chkIncludeProjectsOutsideOfSolutionFolder.Text = "Include projects outside of solution folder during solution conversions";
        chkIncludeProjectsOutsideOfSolutionFolder.UseVisualStyleBackColor = true;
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
        AutoScaleDimensions = new System.Drawing.SizeF(120.0F, 120.0F);
        AutoScaleMode = AutoScaleMode.Dpi;
        CancelButton = cmdCancel;
        ClientSize = new System.Drawing.Size(635, 227);
        Controls.Add(panel1);
        Controls.Add(cmdCancel);
        Controls.Add(cmdOK);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        HelpButton = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmProjectConversionOptions";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "<set at runtime>";
        panel1.ResumeLayout(false);
        ResumeLayout(false);

    }
}
