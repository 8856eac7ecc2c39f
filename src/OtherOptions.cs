/*
 * A modal dialog that shows the renaming and conversion options. The constructor copies the
 * current values from Options into the controls. OK checks the renaming tag first, and only if it
 * is valid writes every control back. Cancel writes nothing. The handle-creation checkbox is
 * enabled only while the wireups checkbox is checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

internal class OtherOptions : UselessForm
{
    public OtherOptions()
    {
        this.InitializeComponent();

        this.Text = "Miscellaneous Options";

        this.txtConflictRenamingTag.Text = Options.ConflictHandlingOptions.RenameTag;
        this.txtConflictRenamingTag.SelectionStart = 0;

        // Exactly one radio button ends up checked, so IsSuffixTag can later be read from the
        // suffix button alone.
        if (Options.ConflictHandlingOptions.IsSuffixTag)
            this.optConflictRenamingSuffix.Checked = true;
        else
            this.optConflictRenamingPrefix.Checked = true;

        this.chkTrimMethodsToVBFunctions.Checked = Options.MiscellaneousOptions.ConvertTrimMethodsToTheVBTrimFunctions;
        this.chkToLowerToUpperToVBFunctions.Checked = Options.MiscellaneousOptions.ConvertToLowerUpperToTheVBLcaseUcaseFunctions;
        this.chkToStringToCStr.Checked = Options.MiscellaneousOptions.ConvertToStringToTheVBCStrCast;
        this.chkLengthToLen.Checked = Options.MiscellaneousOptions.ConvertLengthToTheVBLenFunction;

        this.chkConvertSystemConvertMethodCalls.Checked = Options.MiscellaneousOptions.ConvertSystemConvertMethodCallsToVBCasts;
        this.chkConvertParseMethodCalls.Checked = Options.MiscellaneousOptions.ConvertParseMethodCallsToVBCasts;
        this.chkConvertStaticClassesToModules.Checked = Options.MiscellaneousOptions.ConvertStaticClassesToModules;

        this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked = Options.MiscellaneousOptions.ConvertInitializeComponentWireups;

        // Setting the wireups box above raises its CheckedChanged handler, which forces this box
        // on. This assignment must come after it to restore the stored value. When wireups is off,
        // the box stays at its designer default of unchecked and the stored value is not shown.
        if (Options.MiscellaneousOptions.ConvertInitializeComponentWireups)
            this.chkCheckForControlHandleCreation.Checked = Options.MiscellaneousOptions.CheckForControlHandleCreation;
        else
            this.chkCheckForControlHandleCreation.Enabled = false;
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        // An invalid tag shows a message, moves focus to the text box and returns, leaving the
        // dialog open with no option changed. The trimmed text is what gets both checked and
        // stored.
        if (!Options.ConflictHandlingOptions.IsValid(this.txtConflictRenamingTag.Text.Trim()))
        {
            this.MessageBoxOK("Enter a renaming tag identifier");
            this.txtConflictRenamingTag.Focus();
            return;
        }

        Options.ConflictHandlingOptions.RenameTag = this.txtConflictRenamingTag.Text.Trim();
        Options.ConflictHandlingOptions.IsSuffixTag = this.optConflictRenamingSuffix.Checked;

        Options.MiscellaneousOptions.ConvertTrimMethodsToTheVBTrimFunctions = this.chkTrimMethodsToVBFunctions.Checked;
        Options.MiscellaneousOptions.ConvertToLowerUpperToTheVBLcaseUcaseFunctions = this.chkToLowerToUpperToVBFunctions.Checked;
        Options.MiscellaneousOptions.ConvertToStringToTheVBCStrCast = this.chkToStringToCStr.Checked;
        Options.MiscellaneousOptions.ConvertLengthToTheVBLenFunction = this.chkLengthToLen.Checked;

        Options.MiscellaneousOptions.ConvertSystemConvertMethodCallsToVBCasts = this.chkConvertSystemConvertMethodCalls.Checked;
        Options.MiscellaneousOptions.ConvertParseMethodCallsToVBCasts = this.chkConvertParseMethodCalls.Checked;
        Options.MiscellaneousOptions.ConvertStaticClassesToModules = this.chkConvertStaticClassesToModules.Checked;

        Options.MiscellaneousOptions.ConvertInitializeComponentWireups = this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked;

        // While wireups is off, the stored handle-creation value is left as it was rather than
        // overwritten by the disabled box.
        if (this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked)
            Options.MiscellaneousOptions.CheckForControlHandleCreation = this.chkCheckForControlHandleCreation.Checked;

        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    /// <summary>
    /// Options is not touched; the designer gives this button DialogResult.Cancel and makes it the
    /// form's CancelButton, so Esc takes the same path.
    /// </summary>
    private void cmdCancel_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    protected override void OnHelpButtonClicked(CancelEventArgs e)
    {
        base.OnHelpButtonClicked(e);

        Help.ShowHelpPage("misc-options");
        // Marks the help request as handled after the help page is opened.
        e.Cancel = true;
    }

    private void chkConvertInitializeComponentEventHandlerWireupsToUseHandles_CheckedChanged(object sender, EventArgs e)
    {
        // Turning wireups on also checks the dependent box. Turning it off only disables that box
        // and keeps its check state.
        this.chkCheckForControlHandleCreation.Enabled = this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked;

        if (this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked)
            this.chkCheckForControlHandleCreation.Checked = true;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }



    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.cmdCancel = new System.Windows.Forms.Button();
        this.cmdOK = new System.Windows.Forms.Button();
        this.panel2 = new System.Windows.Forms.Panel();
        this.chkCheckForControlHandleCreation = new System.Windows.Forms.CheckBox();
        this.chkLengthToLen = new System.Windows.Forms.CheckBox();
        this.chkToStringToCStr = new System.Windows.Forms.CheckBox();
        this.chkToLowerToUpperToVBFunctions = new System.Windows.Forms.CheckBox();
        this.chkTrimMethodsToVBFunctions = new System.Windows.Forms.CheckBox();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.optConflictRenamingPrefix = new System.Windows.Forms.RadioButton();
        this.optConflictRenamingSuffix = new System.Windows.Forms.RadioButton();
        this.txtConflictRenamingTag = new System.Windows.Forms.TextBox();
        this.chkConvertStaticClassesToModules = new System.Windows.Forms.CheckBox();
        this.chkConvertParseMethodCalls = new System.Windows.Forms.CheckBox();
        this.chkConvertSystemConvertMethodCalls = new System.Windows.Forms.CheckBox();
        this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles = new System.Windows.Forms.CheckBox();
        this.panel2.SuspendLayout();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // cmdCancel
        // 
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(632, 364);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(100, 32);
        this.cmdCancel.TabIndex = 14;
        this.cmdCancel.Text = "Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        // 
        // cmdOK
        // 
        this.cmdOK.Location = new System.Drawing.Point(527, 364);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(100, 32);
        this.cmdOK.TabIndex = 13;
        this.cmdOK.Text = "OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        // 
        // panel2
        // 
        this.panel2.BackColor = System.Drawing.SystemColors.Window;
        this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.panel2.Controls.Add(this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles);
        this.panel2.Controls.Add(this.chkCheckForControlHandleCreation);
        this.panel2.Controls.Add(this.chkLengthToLen);
        this.panel2.Controls.Add(this.chkToStringToCStr);
        this.panel2.Controls.Add(this.chkToLowerToUpperToVBFunctions);
        this.panel2.Controls.Add(this.chkTrimMethodsToVBFunctions);
        this.panel2.Controls.Add(this.groupBox1);
        this.panel2.Controls.Add(this.chkConvertStaticClassesToModules);
        this.panel2.Controls.Add(this.chkConvertParseMethodCalls);
        this.panel2.Controls.Add(this.chkConvertSystemConvertMethodCalls);
        this.panel2.Location = new System.Drawing.Point(15, 15);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(717, 338);
        this.panel2.TabIndex = 0;
        // 
        // chkCheckForControlHandleCreation
        // 
        this.chkCheckForControlHandleCreation.Location = new System.Drawing.Point(38, 299);
        this.chkCheckForControlHandleCreation.Name = "chkCheckForControlHandleCreation";
        this.chkCheckForControlHandleCreation.Size = new System.Drawing.Size(664, 24);
        this.chkCheckForControlHandleCreation.TabIndex = 24;
        this.chkCheckForControlHandleCreation.Text = "Check for control handle creation in WinForms event methods using \'Handles\'";
        this.chkCheckForControlHandleCreation.UseVisualStyleBackColor = true;
        // 
        // chkLengthToLen
        // 
        this.chkLengthToLen.Location = new System.Drawing.Point(12, 174);
        this.chkLengthToLen.Name = "chkLengthToLen";
        this.chkLengthToLen.Size = new System.Drawing.Size(510, 24);
        this.chkLengthToLen.TabIndex = 19;
        this.chkLengthToLen.Text = "Convert .NET String.Length to the VB Len function";
        this.chkLengthToLen.UseVisualStyleBackColor = true;
        // 
        // chkToStringToCStr
        // 
        this.chkToStringToCStr.Location = new System.Drawing.Point(12, 149);
        this.chkToStringToCStr.Name = "chkToStringToCStr";
        this.chkToStringToCStr.Size = new System.Drawing.Size(435, 24);
        this.chkToStringToCStr.TabIndex = 18;
        this.chkToStringToCStr.Text = "Convert .NET ToString to the VB CStr cast";
        this.chkToStringToCStr.UseVisualStyleBackColor = true;
        // 
        // chkToLowerToUpperToVBFunctions
        // 
        this.chkToLowerToUpperToVBFunctions.Location = new System.Drawing.Point(12, 124);
        this.chkToLowerToUpperToVBFunctions.Name = "chkToLowerToUpperToVBFunctions";
        this.chkToLowerToUpperToVBFunctions.Size = new System.Drawing.Size(593, 24);
        this.chkToLowerToUpperToVBFunctions.TabIndex = 17;
        this.chkToLowerToUpperToVBFunctions.Text = "Convert .NET ToLower/ToUpper to the VB LCase/UCase functions";
        this.chkToLowerToUpperToVBFunctions.UseVisualStyleBackColor = true;
        // 
        // chkTrimMethodsToVBFunctions
        // 
        this.chkTrimMethodsToVBFunctions.Location = new System.Drawing.Point(12, 99);
        this.chkTrimMethodsToVBFunctions.Name = "chkTrimMethodsToVBFunctions";
        this.chkTrimMethodsToVBFunctions.Size = new System.Drawing.Size(665, 24);
        this.chkTrimMethodsToVBFunctions.TabIndex = 16;
        this.chkTrimMethodsToVBFunctions.Text = "Convert .NET Trim/TrimStart/TrimEnd to the VB Trim/LTrim/RTrim functions";
        this.chkTrimMethodsToVBFunctions.UseVisualStyleBackColor = true;
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.optConflictRenamingPrefix);
        this.groupBox1.Controls.Add(this.optConflictRenamingSuffix);
        this.groupBox1.Controls.Add(this.txtConflictRenamingTag);
        this.groupBox1.Location = new System.Drawing.Point(12, 12);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new System.Drawing.Size(342, 70);
        this.groupBox1.TabIndex = 0;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Renaming tag for code element conflicts";
        // 
        // optConflictRenamingPrefix
        // 
        this.optConflictRenamingPrefix.Location = new System.Drawing.Point(239, 30);
        this.optConflictRenamingPrefix.Name = "optConflictRenamingPrefix";
        this.optConflictRenamingPrefix.Size = new System.Drawing.Size(97, 24);
        this.optConflictRenamingPrefix.TabIndex = 2;
        this.optConflictRenamingPrefix.Text = "Prefix";
        this.optConflictRenamingPrefix.UseVisualStyleBackColor = true;
        // 
        // optConflictRenamingSuffix
        // 
        this.optConflictRenamingSuffix.Checked = true;
        this.optConflictRenamingSuffix.Location = new System.Drawing.Point(144, 30);
        this.optConflictRenamingSuffix.Name = "optConflictRenamingSuffix";
        this.optConflictRenamingSuffix.Size = new System.Drawing.Size(87, 24);
        this.optConflictRenamingSuffix.TabIndex = 1;
        this.optConflictRenamingSuffix.TabStop = true;
        this.optConflictRenamingSuffix.Text = "Suffix";
        this.optConflictRenamingSuffix.UseVisualStyleBackColor = true;
        // 
        // txtConflictRenamingTag
        // 
        this.txtConflictRenamingTag.Location = new System.Drawing.Point(30, 30);
        this.txtConflictRenamingTag.Name = "txtConflictRenamingTag";
        this.txtConflictRenamingTag.Size = new System.Drawing.Size(86, 22);
        this.txtConflictRenamingTag.TabIndex = 0;
        // 
        // chkConvertStaticClassesToModules
        // 
        this.chkConvertStaticClassesToModules.Location = new System.Drawing.Point(12, 249);
        this.chkConvertStaticClassesToModules.Name = "chkConvertStaticClassesToModules";
        this.chkConvertStaticClassesToModules.Size = new System.Drawing.Size(333, 24);
        this.chkConvertStaticClassesToModules.TabIndex = 22;
        this.chkConvertStaticClassesToModules.Text = "Convert static classes to modules";
        this.chkConvertStaticClassesToModules.UseVisualStyleBackColor = true;
        // 
        // chkConvertParseMethodCalls
        // 
        this.chkConvertParseMethodCalls.Location = new System.Drawing.Point(12, 224);
        this.chkConvertParseMethodCalls.Name = "chkConvertParseMethodCalls";
        this.chkConvertParseMethodCalls.Size = new System.Drawing.Size(424, 24);
        this.chkConvertParseMethodCalls.TabIndex = 21;
        this.chkConvertParseMethodCalls.Text = "Convert Parse method calls to VB casts";
        this.chkConvertParseMethodCalls.UseVisualStyleBackColor = true;
        // 
        // chkConvertSystemConvertMethodCalls
        // 
        this.chkConvertSystemConvertMethodCalls.Location = new System.Drawing.Point(12, 199);
        this.chkConvertSystemConvertMethodCalls.Name = "chkConvertSystemConvertMethodCalls";
        this.chkConvertSystemConvertMethodCalls.Size = new System.Drawing.Size(492, 24);
        this.chkConvertSystemConvertMethodCalls.TabIndex = 20;
        this.chkConvertSystemConvertMethodCalls.Text = "Convert System.Convert method calls to VB casts";
        this.chkConvertSystemConvertMethodCalls.UseVisualStyleBackColor = true;
        // 
        // chkConvertInitializeComponentEventHandlerWireupsToUseHandles
        // 
        this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Location = new System.Drawing.Point(12, 274);
        this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Name = "chkConvertInitializeComponentEventHandlerWireupsToUseHandles";
        this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Size = new System.Drawing.Size(690, 24);
        this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.TabIndex = 23;
        this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Text = "Convert InitializeComponent event handler wireups to use \'Handles\'";
        this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.UseVisualStyleBackColor = true;
        this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles.CheckedChanged += new System.EventHandler(this.chkConvertInitializeComponentEventHandlerWireupsToUseHandles_CheckedChanged);
        // 
        // OtherOptions
        // 
        this.AcceptButton = this.cmdOK;
        this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(746, 411);
        this.Controls.Add(this.panel2);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.HelpButton = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmMiscOptions";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "<set at runtime>";
        this.panel2.ResumeLayout(false);
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.ResumeLayout(false);

    }

    private IContainer components;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.CheckBox chkCheckForControlHandleCreation;
    private System.Windows.Forms.CheckBox chkLengthToLen;
    private System.Windows.Forms.CheckBox chkToStringToCStr;
    private System.Windows.Forms.CheckBox chkToLowerToUpperToVBFunctions;
    private System.Windows.Forms.CheckBox chkTrimMethodsToVBFunctions;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton optConflictRenamingPrefix;
    private System.Windows.Forms.RadioButton optConflictRenamingSuffix;
    private System.Windows.Forms.TextBox txtConflictRenamingTag;
    private System.Windows.Forms.CheckBox chkConvertStaticClassesToModules;
    private System.Windows.Forms.CheckBox chkConvertParseMethodCalls;
    private System.Windows.Forms.CheckBox chkConvertSystemConvertMethodCalls;
    private System.Windows.Forms.CheckBox chkConvertInitializeComponentEventHandlerWireupsToUseHandles;

    #endregion
}
