/*
 * Dialog for editing renaming and code-conversion settings. The constructor copies the current
 * Options values into the controls. The OK handler validates the renaming tag, writes the controls
 * back and closes with DialogResult.OK, while Cancel or Esc closes without writing anything. The
 * handle-creation check box depends on the event-wireup check box and is disabled whenever that
 * one is clear.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class frmMiscOptions : BaseForm
{
    private System.ComponentModel.IContainer components;

    private Button cmdCancel;
    private Button cmdOK;
    private Panel panel2;
    private CheckBox chkConvertStaticClassesToModules;
    private CheckBox chkConvertParseMethodCalls;
    private CheckBox chkConvertSystemConvertMethodCalls;
    private GroupBox groupBox1;
    private RadioButton optConflictRenamingPrefix;
    private RadioButton optConflictRenamingSuffix;
    private TextBox txtConflictRenamingTag;
    private CheckBox chkLengthToLen;
    private CheckBox chkToStringToCStr;
    private CheckBox chkToLowerToUpperToVBFunctions;
    private CheckBox chkTrimMethodsToVBFunctions;
    private CheckBox chkCheckForControlHandleCreation;
    private CheckBox chkConvertInitializeComponentEventHandlerWireupsToUseHandles;

    public frmMiscOptions()
    {
        InitializeComponent();
        this.Text = "Miscellaneous Options";
        txtConflictRenamingTag.Text = Options.Renaming.ConflictTag;
        txtConflictRenamingTag.SelectionStart = 0;
        if (Options.Renaming.UseSuffix)
            optConflictRenamingSuffix.Checked = true;
        else
            optConflictRenamingPrefix.Checked = true;
        chkTrimMethodsToVBFunctions.Checked = Options.Conversion.TrimMethodsToVBFunctions;
        chkToLowerToUpperToVBFunctions.Checked = Options.Conversion.ToLowerToUpperToVBFunctions;
        chkToStringToCStr.Checked = Options.Conversion.ToStringToCStr;
        chkLengthToLen.Checked = Options.Conversion.LengthToLen;
        chkConvertSystemConvertMethodCalls.Checked = Options.Conversion.ConvertSystemConvertMethodCalls;
        chkConvertParseMethodCalls.Checked = Options.Conversion.ConvertParseMethodCalls;
        chkConvertStaticClassesToModules.Checked = Options.Conversion.ConvertStaticClassesToModules;
        // Loading true here raises CheckedChanged, which enables and ticks the handle-creation
        // box. The stored value must therefore be assigned after this line to override that tick.
        chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked = Options.Conversion.ConvertEventWireupsToHandles;
        if (Options.Conversion.ConvertEventWireupsToHandles)
            chkCheckForControlHandleCreation.Checked = Options.Conversion.CheckForControlHandleCreation;
        else
            chkCheckForControlHandleCreation.Enabled = false;
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        // The tag is trimmed before it is checked and stored. An invalid tag keeps the dialog open
        // with focus on the text box.
        if (!Options.Renaming.IsValidTag(txtConflictRenamingTag.Text.Trim()))
        {
            MessageDialogs.ShowWarning(this, "Enter a renaming tag identifier");
            txtConflictRenamingTag.Focus();
            return;
        }

        Options.Renaming.ConflictTag = txtConflictRenamingTag.Text.Trim();
        Options.Renaming.UseSuffix = optConflictRenamingSuffix.Checked;
        Options.Conversion.TrimMethodsToVBFunctions = chkTrimMethodsToVBFunctions.Checked;
        Options.Conversion.ToLowerToUpperToVBFunctions = chkToLowerToUpperToVBFunctions.Checked;
        Options.Conversion.ToStringToCStr = chkToStringToCStr.Checked;
        Options.Conversion.LengthToLen = chkLengthToLen.Checked;
        Options.Conversion.ConvertSystemConvertMethodCalls = chkConvertSystemConvertMethodCalls.Checked;
        Options.Conversion.ConvertParseMethodCalls = chkConvertParseMethodCalls.Checked;
        Options.Conversion.ConvertStaticClassesToModules = chkConvertStaticClassesToModules.Checked;
        Options.Conversion.ConvertEventWireupsToHandles = chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked;

        // With wireups off, the disabled box is not read, so the previously stored handle-creation
        // setting is kept.
        if (chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked)
            Options.Conversion.CheckForControlHandleCreation = chkCheckForControlHandleCreation.Checked;

        DialogResult = DialogResult.OK;
        Close();
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Opens the help topic and cancels the event, so the form does not enter its help-cursor mode.
    /// </summary>
    protected override void OnHelpButtonClicked(CancelEventArgs e)
    {
        base.OnHelpButtonClicked(e);
        HelpViewer.ShowTopic("misc-options");
        e.Cancel = true;
    }

    /// <summary>
    /// Enables the dependent box only while wireups are on, and ticks it each time wireups are
    /// switched on.
    /// </summary>
    private void chkConvertInitializeComponentEventHandlerWireupsToUseHandles_CheckedChanged(object sender, EventArgs e)
    {
        chkCheckForControlHandleCreation.Enabled = chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked;
        if (chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Checked)
            chkCheckForControlHandleCreation.Checked = true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }


    /// <summary>
    /// Creates and lays out the controls. The CheckedChanged hookup made here is why the
    /// constructor's load order matters. OK and Cancel are the Accept and Cancel buttons, so Enter
    /// and Esc trigger them.
    /// </summary>
    private void InitializeComponent()
    {
        cmdCancel = new Button();
        cmdOK = new Button();
        panel2 = new Panel();
        chkCheckForControlHandleCreation = new CheckBox();
        chkLengthToLen = new CheckBox();
        chkToStringToCStr = new CheckBox();
        chkToLowerToUpperToVBFunctions = new CheckBox();
        chkTrimMethodsToVBFunctions = new CheckBox();
        groupBox1 = new GroupBox();
        optConflictRenamingPrefix = new RadioButton();
        optConflictRenamingSuffix = new RadioButton();
        txtConflictRenamingTag = new TextBox();
        chkConvertStaticClassesToModules = new CheckBox();
        chkConvertParseMethodCalls = new CheckBox();
        chkConvertSystemConvertMethodCalls = new CheckBox();
        chkConvertInitializeComponentEventHandlerWireupsToUseHandles = new CheckBox();
        panel2.SuspendLayout();
        groupBox1.SuspendLayout();
        SuspendLayout();
        // 
        // cmdCancel
        // 
        cmdCancel.DialogResult = DialogResult.Cancel;
        cmdCancel.Location = new System.Drawing.Point(632, 364);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Size = new System.Drawing.Size(100, 32);
        cmdCancel.TabIndex = 14;
        cmdCancel.Text = "Cancel";
        cmdCancel.UseVisualStyleBackColor = true;
        cmdCancel.Click += cmdCancel_Click;
        // 
        // cmdOK
        // 
        cmdOK.Location = new System.Drawing.Point(527, 364);
        cmdOK.Name = "cmdOK";
        cmdOK.Size = new System.Drawing.Size(100, 32);
        cmdOK.TabIndex = 13;
        cmdOK.Text = "OK";
        cmdOK.UseVisualStyleBackColor = true;
        cmdOK.Click += cmdOK_Click;
        // 
        // panel2
        // 
        panel2.BackColor = System.Drawing.SystemColors.Window;
        panel2.BorderStyle = BorderStyle.FixedSingle;
        panel2.Controls.Add(chkConvertInitializeComponentEventHandlerWireupsToUseHandles);
        panel2.Controls.Add(chkCheckForControlHandleCreation);
        panel2.Controls.Add(chkLengthToLen);
        panel2.Controls.Add(chkToStringToCStr);
        panel2.Controls.Add(chkToLowerToUpperToVBFunctions);
        panel2.Controls.Add(chkTrimMethodsToVBFunctions);
        panel2.Controls.Add(groupBox1);
        panel2.Controls.Add(chkConvertStaticClassesToModules);
        panel2.Controls.Add(chkConvertParseMethodCalls);
        panel2.Controls.Add(chkConvertSystemConvertMethodCalls);
        panel2.Location = new System.Drawing.Point(15, 15);
        panel2.Name = "panel2";
        panel2.Size = new System.Drawing.Size(717, 338);
        panel2.TabIndex = 0;
        // 
        // chkCheckForControlHandleCreation
        // 
        chkCheckForControlHandleCreation.Location = new System.Drawing.Point(38, 299);
        chkCheckForControlHandleCreation.Name = "chkCheckForControlHandleCreation";
        chkCheckForControlHandleCreation.Size = new System.Drawing.Size(664, 24);
        chkCheckForControlHandleCreation.TabIndex = 24;
        chkCheckForControlHandleCreation.Text = "Check for control handle creation in WinForms event methods using 'Handles'";
        chkCheckForControlHandleCreation.UseVisualStyleBackColor = true;
        // 
        // chkLengthToLen
        // 
        chkLengthToLen.Location = new System.Drawing.Point(12, 174);
        chkLengthToLen.Name = "chkLengthToLen";
        chkLengthToLen.Size = new System.Drawing.Size(510, 24);
        chkLengthToLen.TabIndex = 19;
        chkLengthToLen.Text = "Convert .NET String.Length to the VB Len function";
        chkLengthToLen.UseVisualStyleBackColor = true;
        // 
        // chkToStringToCStr
        // 
        chkToStringToCStr.Location = new System.Drawing.Point(12, 149);
        chkToStringToCStr.Name = "chkToStringToCStr";
        chkToStringToCStr.Size = new System.Drawing.Size(435, 24);
        chkToStringToCStr.TabIndex = 18;
        chkToStringToCStr.Text = "Convert .NET ToString to the VB CStr cast";
        chkToStringToCStr.UseVisualStyleBackColor = true;
        // 
        // chkToLowerToUpperToVBFunctions
        // 
        chkToLowerToUpperToVBFunctions.Location = new System.Drawing.Point(12, 124);
        chkToLowerToUpperToVBFunctions.Name = "chkToLowerToUpperToVBFunctions";
        chkToLowerToUpperToVBFunctions.Size = new System.Drawing.Size(593, 24);
        chkToLowerToUpperToVBFunctions.TabIndex = 17;
        chkToLowerToUpperToVBFunctions.Text = "Convert .NET ToLower/ToUpper to the VB LCase/UCase functions";
        chkToLowerToUpperToVBFunctions.UseVisualStyleBackColor = true;
        // 
        // chkTrimMethodsToVBFunctions
        // 
        chkTrimMethodsToVBFunctions.Location = new System.Drawing.Point(12, 99);
        chkTrimMethodsToVBFunctions.Name = "chkTrimMethodsToVBFunctions";
        chkTrimMethodsToVBFunctions.Size = new System.Drawing.Size(665, 24);
        chkTrimMethodsToVBFunctions.TabIndex = 16;
        chkTrimMethodsToVBFunctions.Text = "Convert .NET Trim/TrimStart/TrimEnd to the VB Trim/LTrim/RTrim functions";
        chkTrimMethodsToVBFunctions.UseVisualStyleBackColor = true;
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
        chkConvertStaticClassesToModules.Location = new System.Drawing.Point(12, 249);
        chkConvertStaticClassesToModules.Name = "chkConvertStaticClassesToModules";
        chkConvertStaticClassesToModules.Size = new System.Drawing.Size(333, 24);
        chkConvertStaticClassesToModules.TabIndex = 22;
        chkConvertStaticClassesToModules.Text = "Convert static classes to modules";
        chkConvertStaticClassesToModules.UseVisualStyleBackColor = true;
        // 
        // chkConvertParseMethodCalls
        // 
        chkConvertParseMethodCalls.Location = new System.Drawing.Point(12, 224);
        chkConvertParseMethodCalls.Name = "chkConvertParseMethodCalls";
        chkConvertParseMethodCalls.Size = new System.Drawing.Size(424, 24);
        chkConvertParseMethodCalls.TabIndex = 21;
        chkConvertParseMethodCalls.Text = "Convert Parse method calls to VB casts";
        chkConvertParseMethodCalls.UseVisualStyleBackColor = true;
        // 
        // chkConvertSystemConvertMethodCalls
        // 
        chkConvertSystemConvertMethodCalls.Location = new System.Drawing.Point(12, 199);
        chkConvertSystemConvertMethodCalls.Name = "chkConvertSystemConvertMethodCalls";
        chkConvertSystemConvertMethodCalls.Size = new System.Drawing.Size(492, 24);
        chkConvertSystemConvertMethodCalls.TabIndex = 20;
        chkConvertSystemConvertMethodCalls.Text = "Convert System.Convert method calls to VB casts";
        chkConvertSystemConvertMethodCalls.UseVisualStyleBackColor = true;
        // 
        // chkConvertInitializeComponentEventHandlerWireupsToUseHandles
        // 
        chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Location = new System.Drawing.Point(12, 274);
        chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Name = "chkConvertInitializeComponentEventHandlerWireupsToUseHandles";
        chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Size = new System.Drawing.Size(690, 24);
        chkConvertInitializeComponentEventHandlerWireupsToUseHandles.TabIndex = 23;
        chkConvertInitializeComponentEventHandlerWireupsToUseHandles.Text = "Convert InitializeComponent event handler wireups to use 'Handles'";
        chkConvertInitializeComponentEventHandlerWireupsToUseHandles.UseVisualStyleBackColor = true;
        chkConvertInitializeComponentEventHandlerWireupsToUseHandles.CheckedChanged += chkConvertInitializeComponentEventHandlerWireupsToUseHandles_CheckedChanged;
        // 
        // frmMiscOptions
        // 
        AcceptButton = cmdOK;
        AutoScaleDimensions = new System.Drawing.SizeF(120.0F, 120.0F);
        AutoScaleMode = AutoScaleMode.Dpi;
        CancelButton = cmdCancel;
        ClientSize = new System.Drawing.Size(746, 411);
        Controls.Add(panel2);
        Controls.Add(cmdCancel);
        Controls.Add(cmdOK);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        HelpButton = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmMiscOptions";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "<set at runtime>";
        panel2.ResumeLayout(false);
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ResumeLayout(false);

    }
}
