using System;
using System.Windows.Forms;

internal class MiscOptionsDialog : DialogBase
{
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.CheckBox chkConvertStaticClassesToModules;
    private System.Windows.Forms.CheckBox chkConvertParseMethodCalls;
    private System.Windows.Forms.CheckBox chkConvertSystemConvertMethodCalls;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.RadioButton optEnvironmentNewLine;
    private System.Windows.Forms.RadioButton optVBCrLf;
    private System.Windows.Forms.RadioButton optControlCharsCrLf;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton optConflictRenamingPrefix;
    private System.Windows.Forms.RadioButton optConflictRenamingSuffix;
    private System.Windows.Forms.TextBox txtConflictRenamingTag;
    private System.Windows.Forms.CheckBox chkLengthToLen;
    private System.Windows.Forms.CheckBox chkToStringToCStr;
    private System.Windows.Forms.CheckBox chkToLowerToUpperToVBFunctions;
    private System.Windows.Forms.CheckBox chkTrimMethodsToVBFunctions;
    private System.Windows.Forms.CheckBox chkCheckForControlHandleCreation;

    public MiscOptionsDialog()
    {
        InitializeComponent();
        Text = "Miscellaneous Options";

        txtConflictRenamingTag.Text = Options.ConflictRenaming.Tag;
        txtConflictRenamingTag.SelectionStart = 0;

        if (Options.ConflictRenaming.IsSuffix)
            optConflictRenamingSuffix.Checked = true;
        else
            optConflictRenamingPrefix.Checked = true;

        switch (Options.VBOptions.NewLineConversion)
        {
            case NewLineStyle.ControlChars_CrLf: optControlCharsCrLf.Checked = true; break;
            case NewLineStyle.vbCrLf: optVBCrLf.Checked = true; break;
            case NewLineStyle.EnvironmentNewLine: optEnvironmentNewLine.Checked = true; break;
        }

        chkTrimMethodsToVBFunctions.Checked = Options.VBOptions.TrimMethodsToVBFunctions;
        chkToLowerToUpperToVBFunctions.Checked = Options.VBOptions.ToLowerToUpperToVBFunctions;
        chkToStringToCStr.Checked = Options.VBOptions.ToStringToCStr;
        chkLengthToLen.Checked = Options.VBOptions.LengthToLen;
        chkConvertSystemConvertMethodCalls.Checked = Options.VBOptions.ConvertSystemConvertMethodCalls;
        chkConvertParseMethodCalls.Checked = Options.VBOptions.ConvertParseMethodCalls;
        chkConvertStaticClassesToModules.Checked = Options.VBOptions.ConvertStaticClassesToModules;
        chkCheckForControlHandleCreation.Checked = Options.VBOptions.CheckForControlHandleCreation;
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        if (Options.ConflictRenaming.IsValidTag(txtConflictRenamingTag.Text.Trim()))
        {
            Options.ConflictRenaming.Tag = txtConflictRenamingTag.Text.Trim();
            Options.ConflictRenaming.IsSuffix = optConflictRenamingSuffix.Checked;
        }
        else
        {
            MessageHelper.ShowWarning(this, "Enter a renaming tag identifier");
            txtConflictRenamingTag.Focus();
            return;
        }

        if (optControlCharsCrLf.Checked)
            Options.VBOptions.NewLineConversion = NewLineStyle.ControlChars_CrLf;
        else if (optVBCrLf.Checked)
            Options.VBOptions.NewLineConversion = NewLineStyle.vbCrLf;
        else if (optEnvironmentNewLine.Checked)
            Options.VBOptions.NewLineConversion = NewLineStyle.EnvironmentNewLine;

        Options.VBOptions.TrimMethodsToVBFunctions = chkTrimMethodsToVBFunctions.Checked;
        Options.VBOptions.ToLowerToUpperToVBFunctions = chkToLowerToUpperToVBFunctions.Checked;
        Options.VBOptions.ToStringToCStr = chkToStringToCStr.Checked;
        Options.VBOptions.LengthToLen = chkLengthToLen.Checked;
        Options.VBOptions.ConvertSystemConvertMethodCalls = chkConvertSystemConvertMethodCalls.Checked;
        Options.VBOptions.ConvertParseMethodCalls = chkConvertParseMethodCalls.Checked;
        Options.VBOptions.ConvertStaticClassesToModules = chkConvertStaticClassesToModules.Checked;
        Options.VBOptions.CheckForControlHandleCreation = chkCheckForControlHandleCreation.Checked;

        Options.VBOptions.Save();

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

        App.ShowHelp("misc-options");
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
        panel2 = new System.Windows.Forms.Panel();
        chkCheckForControlHandleCreation = new System.Windows.Forms.CheckBox();
        chkLengthToLen = new System.Windows.Forms.CheckBox();
        chkToStringToCStr = new System.Windows.Forms.CheckBox();
        chkToLowerToUpperToVBFunctions = new System.Windows.Forms.CheckBox();
        chkTrimMethodsToVBFunctions = new System.Windows.Forms.CheckBox();
        groupBox2 = new System.Windows.Forms.GroupBox();
        optEnvironmentNewLine = new System.Windows.Forms.RadioButton();
        optVBCrLf = new System.Windows.Forms.RadioButton();
        optControlCharsCrLf = new System.Windows.Forms.RadioButton();
        groupBox1 = new System.Windows.Forms.GroupBox();
        optConflictRenamingPrefix = new System.Windows.Forms.RadioButton();
        optConflictRenamingSuffix = new System.Windows.Forms.RadioButton();
        txtConflictRenamingTag = new System.Windows.Forms.TextBox();
        chkConvertStaticClassesToModules = new System.Windows.Forms.CheckBox();
        chkConvertParseMethodCalls = new System.Windows.Forms.CheckBox();
        chkConvertSystemConvertMethodCalls = new System.Windows.Forms.CheckBox();
        panel2.SuspendLayout();
        groupBox2.SuspendLayout();
        groupBox1.SuspendLayout();
        SuspendLayout();
        // 
        // cmdCancel
        // 
        cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cmdCancel.Location = new System.Drawing.Point(642, 457);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Size = new System.Drawing.Size(90, 32);
        cmdCancel.TabIndex = 14;
        cmdCancel.Text = "Cancel";
        cmdCancel.UseVisualStyleBackColor = true;
        cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
        // 
        // cmdOK
        // 
        cmdOK.Location = new System.Drawing.Point(547, 457);
        cmdOK.Name = "cmdOK";
        cmdOK.Size = new System.Drawing.Size(90, 32);
        cmdOK.TabIndex = 13;
        cmdOK.Text = "OK";
        cmdOK.UseVisualStyleBackColor = true;
        cmdOK.Click += new System.EventHandler(cmdOK_Click);
        // 
        // panel2
        // 
        panel2.BackColor = System.Drawing.SystemColors.Window;
        panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        panel2.Controls.Add(chkCheckForControlHandleCreation);
        panel2.Controls.Add(chkLengthToLen);
        panel2.Controls.Add(chkToStringToCStr);
        panel2.Controls.Add(chkToLowerToUpperToVBFunctions);
        panel2.Controls.Add(chkTrimMethodsToVBFunctions);
        panel2.Controls.Add(groupBox2);
        panel2.Controls.Add(groupBox1);
        panel2.Controls.Add(chkConvertStaticClassesToModules);
        panel2.Controls.Add(chkConvertParseMethodCalls);
        panel2.Controls.Add(chkConvertSystemConvertMethodCalls);
        panel2.Location = new System.Drawing.Point(15, 15);
        panel2.Name = "panel2";
        panel2.Size = new System.Drawing.Size(717, 432);
        panel2.TabIndex = 0;
        // 
        // chkCheckForControlHandleCreation
        // 
        chkCheckForControlHandleCreation.Location = new System.Drawing.Point(12, 397);
        chkCheckForControlHandleCreation.Name = "chkCheckForControlHandleCreation";
        chkCheckForControlHandleCreation.Size = new System.Drawing.Size(690, 24);
        chkCheckForControlHandleCreation.TabIndex = 23;
        chkCheckForControlHandleCreation.Text = "Check for control handle creation in WinForms event methods using 'Handles'";
        chkCheckForControlHandleCreation.UseVisualStyleBackColor = true;
        // 
        // chkLengthToLen
        // 
        chkLengthToLen.Location = new System.Drawing.Point(12, 297);
        chkLengthToLen.Name = "chkLengthToLen";
        chkLengthToLen.Size = new System.Drawing.Size(510, 24);
        chkLengthToLen.TabIndex = 19;
        chkLengthToLen.Text = "Convert .NET String.Length to the VB Len function";
        chkLengthToLen.UseVisualStyleBackColor = true;
        // 
        // chkToStringToCStr
        // 
        chkToStringToCStr.Location = new System.Drawing.Point(12, 272);
        chkToStringToCStr.Name = "chkToStringToCStr";
        chkToStringToCStr.Size = new System.Drawing.Size(435, 24);
        chkToStringToCStr.TabIndex = 18;
        chkToStringToCStr.Text = "Convert .NET ToString to the VB CStr cast";
        chkToStringToCStr.UseVisualStyleBackColor = true;
        // 
        // chkToLowerToUpperToVBFunctions
        // 
        chkToLowerToUpperToVBFunctions.Location = new System.Drawing.Point(12, 247);
        chkToLowerToUpperToVBFunctions.Name = "chkToLowerToUpperToVBFunctions";
        chkToLowerToUpperToVBFunctions.Size = new System.Drawing.Size(593, 24);
        chkToLowerToUpperToVBFunctions.TabIndex = 17;
        chkToLowerToUpperToVBFunctions.Text = "Convert .NET ToLower/ToUpper to the VB LCase/UCase functions";
        chkToLowerToUpperToVBFunctions.UseVisualStyleBackColor = true;
        // 
        // chkTrimMethodsToVBFunctions
        // 
        chkTrimMethodsToVBFunctions.Location = new System.Drawing.Point(12, 222);
        chkTrimMethodsToVBFunctions.Name = "chkTrimMethodsToVBFunctions";
        chkTrimMethodsToVBFunctions.Size = new System.Drawing.Size(665, 24);
        chkTrimMethodsToVBFunctions.TabIndex = 16;
        chkTrimMethodsToVBFunctions.Text = "Convert .NET Trim/TrimStart/TrimEnd to the VB Trim/LTrim/RTrim functions";
        chkTrimMethodsToVBFunctions.UseVisualStyleBackColor = true;
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(optEnvironmentNewLine);
        groupBox2.Controls.Add(optVBCrLf);
        groupBox2.Controls.Add(optControlCharsCrLf);
        groupBox2.Location = new System.Drawing.Point(12, 92);
        groupBox2.Name = "groupBox2";
        groupBox2.Size = new System.Drawing.Size(396, 115);
        groupBox2.TabIndex = 1;
        groupBox2.TabStop = false;
        groupBox2.Text = "Conversion of carriage return + line feed (\"\\r\\n\")";
        // 
        // optEnvironmentNewLine
        // 
        optEnvironmentNewLine.Location = new System.Drawing.Point(30, 80);
        optEnvironmentNewLine.Name = "optEnvironmentNewLine";
        optEnvironmentNewLine.Size = new System.Drawing.Size(278, 24);
        optEnvironmentNewLine.TabIndex = 2;
        optEnvironmentNewLine.Text = "Environment.NewLine";
        optEnvironmentNewLine.UseVisualStyleBackColor = true;
        // 
        // optVBCrLf
        // 
        optVBCrLf.Checked = true;
        optVBCrLf.Location = new System.Drawing.Point(30, 30);
        optVBCrLf.Name = "optVBCrLf";
        optVBCrLf.Size = new System.Drawing.Size(126, 24);
        optVBCrLf.TabIndex = 0;
        optVBCrLf.TabStop = true;
        optVBCrLf.Text = "vbCrLf";
        optVBCrLf.UseVisualStyleBackColor = true;
        // 
        // optControlCharsCrLf
        // 
        optControlCharsCrLf.Location = new System.Drawing.Point(30, 55);
        optControlCharsCrLf.Name = "optControlCharsCrLf";
        optControlCharsCrLf.Size = new System.Drawing.Size(209, 24);
        optControlCharsCrLf.TabIndex = 1;
        optControlCharsCrLf.Text = "ControlChars.CrLf";
        optControlCharsCrLf.UseVisualStyleBackColor = true;
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(optConflictRenamingPrefix);
        groupBox1.Controls.Add(optConflictRenamingSuffix);
        groupBox1.Controls.Add(txtConflictRenamingTag);
        groupBox1.Location = new System.Drawing.Point(12, 12);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new System.Drawing.Size(342, 70);
        groupBox1.TabIndex = 0;
        groupBox1.TabStop = false;
        groupBox1.Text = "Renaming tag for code element conflicts";
        // 
        // optConflictRenamingPrefix
        // 
        optConflictRenamingPrefix.Location = new System.Drawing.Point(239, 30);
        optConflictRenamingPrefix.Name = "optConflictRenamingPrefix";
        optConflictRenamingPrefix.Size = new System.Drawing.Size(97, 24);
        optConflictRenamingPrefix.TabIndex = 2;
        optConflictRenamingPrefix.Text = "Prefix";
        optConflictRenamingPrefix.UseVisualStyleBackColor = true;
        // 
        // optConflictRenamingSuffix
        // 
        optConflictRenamingSuffix.Checked = true;
        optConflictRenamingSuffix.Location = new System.Drawing.Point(144, 30);
        optConflictRenamingSuffix.Name = "optConflictRenamingSuffix";
        optConflictRenamingSuffix.Size = new System.Drawing.Size(87, 24);
        optConflictRenamingSuffix.TabIndex = 1;
        optConflictRenamingSuffix.TabStop = true;
        optConflictRenamingSuffix.Text = "Suffix";
        optConflictRenamingSuffix.UseVisualStyleBackColor = true;
        // 
        // txtConflictRenamingTag
        // 
        txtConflictRenamingTag.Location = new System.Drawing.Point(30, 30);
        txtConflictRenamingTag.Name = "txtConflictRenamingTag";
        txtConflictRenamingTag.Size = new System.Drawing.Size(86, 22);
        txtConflictRenamingTag.TabIndex = 0;
        // 
        // chkConvertStaticClassesToModules
        // 
        chkConvertStaticClassesToModules.Location = new System.Drawing.Point(12, 372);
        chkConvertStaticClassesToModules.Name = "chkConvertStaticClassesToModules";
        chkConvertStaticClassesToModules.Size = new System.Drawing.Size(333, 24);
        chkConvertStaticClassesToModules.TabIndex = 22;
        chkConvertStaticClassesToModules.Text = "Convert static classes to modules";
        chkConvertStaticClassesToModules.UseVisualStyleBackColor = true;
        // 
        // chkConvertParseMethodCalls
        // 
        chkConvertParseMethodCalls.Location = new System.Drawing.Point(12, 347);
        chkConvertParseMethodCalls.Name = "chkConvertParseMethodCalls";
        chkConvertParseMethodCalls.Size = new System.Drawing.Size(424, 24);
        chkConvertParseMethodCalls.TabIndex = 21;
        chkConvertParseMethodCalls.Text = "Convert Parse method calls to VB casts";
        chkConvertParseMethodCalls.UseVisualStyleBackColor = true;
        // 
        // chkConvertSystemConvertMethodCalls
        // 
        chkConvertSystemConvertMethodCalls.Location = new System.Drawing.Point(12, 322);
        chkConvertSystemConvertMethodCalls.Name = "chkConvertSystemConvertMethodCalls";
        chkConvertSystemConvertMethodCalls.Size = new System.Drawing.Size(492, 24);
        chkConvertSystemConvertMethodCalls.TabIndex = 20;
        chkConvertSystemConvertMethodCalls.Text = "Convert System.Convert method calls to VB casts";
        chkConvertSystemConvertMethodCalls.UseVisualStyleBackColor = true;
        // 
        // frmMiscOptions
        // 
        AcceptButton = cmdOK;
        AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        BackColor = System.Drawing.SystemColors.Control;
        CancelButton = cmdCancel;
        ClientSize = new System.Drawing.Size(746, 503);
        Controls.Add(panel2);
        Controls.Add(cmdCancel);
        Controls.Add(cmdOK);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        HelpButton = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmMiscOptions";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "<set at runtime>";
        panel2.ResumeLayout(false);
        groupBox2.ResumeLayout(false);
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ResumeLayout(false);
    }
}
