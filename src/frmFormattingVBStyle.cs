/// <summary>
/// A modal options dialog that copies the stored settings in GeneralConversionOptions,
/// VBFormattingOptions and VBLanguageOptions into its tab pages when it is built, lets the user
/// edit them, and writes them back only when OK is pressed. The constructor must run
/// InitializeComponent before touching any control, then loads each setting into its matching
/// control. cmdOK_Click first checks the renaming token and saves nothing if that check fails.
/// Otherwise it writes every control back to the same static options and closes with an OK result.
/// Cancel and the close box discard all edits, since no setting is written until OK succeeds.
/// </summary>
internal class frmFormattingVBStyle : System.Windows.Forms.Form
{
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.TabControl tabFormatting;
	private System.Windows.Forms.TabPage tabIndentation;
	private System.Windows.Forms.TabPage tabArrays;
	private System.Windows.Forms.TabPage tabNullables;
	private System.Windows.Forms.TabPage tabConflictRenaming;
	private System.Windows.Forms.TabPage tabOther;
	private System.Windows.Forms.Label lblIndentType;
	private System.Windows.Forms.RadioButton optSpaces;
	private System.Windows.Forms.RadioButton optTabs;
	private System.Windows.Forms.Label lblIndentLength;
	private System.Windows.Forms.NumericUpDown nudIndentLength;
	private System.Windows.Forms.Label lblShortArraySyntaxExample;
	private System.Windows.Forms.CheckBox chkImplicitArrayCreation;
	private System.Windows.Forms.Label lblArraySpecPlacement;
	private System.Windows.Forms.RadioButton optArraySpecAfterIdentifierName;
	private System.Windows.Forms.RadioButton optArraySpecAfterTypeName;
	private System.Windows.Forms.RadioButton optNullableTypeLongSyntax;
	private System.Windows.Forms.RadioButton optNullableTokenAfterIdentifierName;
	private System.Windows.Forms.RadioButton optNullableTokenAfterTypeName;
	private System.Windows.Forms.Label lblAddedToken;
	private System.Windows.Forms.Label lblAddTokenAs;
	private System.Windows.Forms.RadioButton optRenamingPrefix;
	private System.Windows.Forms.RadioButton optRenamingSuffix;
	private System.Windows.Forms.TextBox txtRenamingToken;
	private System.Windows.Forms.CheckBox chkOmitByVal;
	private System.Windows.Forms.CheckBox chkUseGenerousLineSpacing;
	private System.Windows.Forms.CheckBox chkOmitParenthesesOnPropertyDeclarations;
	private System.Windows.Forms.CheckBox chkUseAsNew;
	private System.Windows.Forms.CheckBox chkUseImplicitLineContinuations;
	private System.Windows.Forms.CheckBox chkUseSingleLineIfStatements;
	private System.Windows.Forms.CheckBox chkOmitParenthesesOnDefaultConstructorCalls;
	private System.Windows.Forms.CheckBox chkIncludeNextTags;
	private System.ComponentModel.IContainer components;

	public frmFormattingVBStyle()
	{
		InitializeComponent();
		// The spin box accepts only 2 through 8, so a stored length outside that range makes this
		// assignment throw.
		nudIndentLength.Value = GeneralConversionOptions.IndentLength;
		if (GeneralConversionOptions.UseTabs)
		{
			optTabs.Checked = true;
		}
		else
		{
			optSpaces.Checked = true;
		}
		// This is called directly because the designer already checks optTabs. When UseTabs is
		// true, setting Checked again raises no CheckedChanged, and the label would keep its
		// placeholder text.
		UpdateIndentLengthLabel();
		if (VBFormattingOptions.ArraySpecAfterTypeName)
		{
			optArraySpecAfterTypeName.Checked = true;
		}
		else
		{
			optArraySpecAfterIdentifierName.Checked = true;
		}
		chkImplicitArrayCreation.Checked = VBFormattingOptions.UseImplicitArrayCreation;
		// The token placement is shown only when short syntax is on; otherwise the long-form
		// option is selected and the stored NullableTokenAfterTypeName is not displayed.
		if (VBLanguageOptions.UseNullableShortSyntax)
		{
			if (VBLanguageOptions.NullableTokenAfterTypeName)
			{
				optNullableTokenAfterTypeName.Checked = true;
			}
			else
			{
				optNullableTokenAfterIdentifierName.Checked = true;
			}
		}
		else
		{
			optNullableTypeLongSyntax.Checked = true;
		}
		txtRenamingToken.Text = GeneralConversionOptions.RenamingToken;
		if (GeneralConversionOptions.RenamingTokenIsSuffix)
		{
			optRenamingSuffix.Checked = true;
		}
		else
		{
			optRenamingPrefix.Checked = true;
		}
		chkUseAsNew.Checked = VBFormattingOptions.UseAsNew;
		chkUseSingleLineIfStatements.Checked = VBFormattingOptions.UseSingleLineIfStatements;
		chkIncludeNextTags.Checked = VBFormattingOptions.IncludeNextTags;
		chkOmitParenthesesOnDefaultConstructorCalls.Checked = VBFormattingOptions.OmitParenthesesOnDefaultConstructorCalls;
		chkUseImplicitLineContinuations.Checked = VBFormattingOptions.UseImplicitLineContinuations;
		chkUseGenerousLineSpacing.Checked = VBFormattingOptions.UseGenerousLineSpacing;
		chkOmitParenthesesOnPropertyDeclarations.Checked = VBLanguageOptions.OmitParenthesesOnPropertyDeclarations;
		chkOmitByVal.Checked = VBFormattingOptions.OmitByVal;

	}

	protected override void Dispose(bool disposing)
	{
		// Only designer-held components are released here, and only on an explicit dispose, not
		// from a finalizer.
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
		tabFormatting = new System.Windows.Forms.TabControl();
		tabIndentation = new System.Windows.Forms.TabPage();
		lblIndentType = new System.Windows.Forms.Label();
		optSpaces = new System.Windows.Forms.RadioButton();
		optTabs = new System.Windows.Forms.RadioButton();
		lblIndentLength = new System.Windows.Forms.Label();
		nudIndentLength = new System.Windows.Forms.NumericUpDown();
		tabArrays = new System.Windows.Forms.TabPage();
		lblShortArraySyntaxExample = new System.Windows.Forms.Label();
		chkImplicitArrayCreation = new System.Windows.Forms.CheckBox();
		lblArraySpecPlacement = new System.Windows.Forms.Label();
		optArraySpecAfterIdentifierName = new System.Windows.Forms.RadioButton();
		optArraySpecAfterTypeName = new System.Windows.Forms.RadioButton();
		tabNullables = new System.Windows.Forms.TabPage();
		optNullableTypeLongSyntax = new System.Windows.Forms.RadioButton();
		optNullableTokenAfterIdentifierName = new System.Windows.Forms.RadioButton();
		optNullableTokenAfterTypeName = new System.Windows.Forms.RadioButton();
		tabConflictRenaming = new System.Windows.Forms.TabPage();
		lblAddedToken = new System.Windows.Forms.Label();
		lblAddTokenAs = new System.Windows.Forms.Label();
		optRenamingPrefix = new System.Windows.Forms.RadioButton();
		optRenamingSuffix = new System.Windows.Forms.RadioButton();
		txtRenamingToken = new System.Windows.Forms.TextBox();
		tabOther = new System.Windows.Forms.TabPage();
		chkOmitByVal = new System.Windows.Forms.CheckBox();
		chkUseGenerousLineSpacing = new System.Windows.Forms.CheckBox();
		chkOmitParenthesesOnPropertyDeclarations = new System.Windows.Forms.CheckBox();
		chkUseAsNew = new System.Windows.Forms.CheckBox();
		chkUseImplicitLineContinuations = new System.Windows.Forms.CheckBox();
		chkUseSingleLineIfStatements = new System.Windows.Forms.CheckBox();
		chkOmitParenthesesOnDefaultConstructorCalls = new System.Windows.Forms.CheckBox();
		chkIncludeNextTags = new System.Windows.Forms.CheckBox();
		tabFormatting.SuspendLayout();
		tabIndentation.SuspendLayout();
		nudIndentLength.BeginInit();
		tabArrays.SuspendLayout();
		tabNullables.SuspendLayout();
		tabConflictRenaming.SuspendLayout();
		tabOther.SuspendLayout();
		this.SuspendLayout();
		//
		// cmdCancel
		//
		cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cmdCancel.Location = new System.Drawing.Point(577, 256);
		cmdCancel.Name = "cmdCancel";
		cmdCancel.Size = new System.Drawing.Size(75, 26);
		cmdCancel.TabIndex = 7;
		cmdCancel.Text = "Cancel";
		cmdCancel.UseVisualStyleBackColor = true;
		CancelButton = cmdCancel;
		cmdCancel.Click += cmdCancel_Click;

		//
		// cmdOK
		//
		cmdOK.Location = new System.Drawing.Point(497, 256);
		cmdOK.Name = "cmdOK";
		cmdOK.Size = new System.Drawing.Size(75, 26);
		cmdOK.TabIndex = 6;
		cmdOK.Text = "OK";
		cmdOK.UseVisualStyleBackColor = true;
		AcceptButton = cmdOK;
		cmdOK.Click += cmdOK_Click;

		//
		// tabFormatting
		//
		tabFormatting.Controls.Add(tabIndentation);
		tabFormatting.Controls.Add(tabArrays);
		tabFormatting.Controls.Add(tabNullables);
		tabFormatting.Controls.Add(tabConflictRenaming);
		tabFormatting.Controls.Add(tabOther);
		tabFormatting.Location = new System.Drawing.Point(12, 12);
		tabFormatting.Name = "tabFormatting";
		tabFormatting.SelectedIndex = 0;
		tabFormatting.Size = new System.Drawing.Size(644, 237);
		tabFormatting.TabIndex = 8;
		//
		// tabIndentation
		//
		tabIndentation.Controls.Add(lblIndentType);
		tabIndentation.Controls.Add(optSpaces);
		tabIndentation.Controls.Add(optTabs);
		tabIndentation.Controls.Add(lblIndentLength);
		tabIndentation.Controls.Add(nudIndentLength);
		tabIndentation.Location = new System.Drawing.Point(4, 25);
		tabIndentation.Name = "tabIndentation";
		tabIndentation.Padding = new System.Windows.Forms.Padding(3);
		tabIndentation.Size = new System.Drawing.Size(636, 208);
		tabIndentation.TabIndex = 0;
		tabIndentation.Text = "Indentation";
		tabIndentation.UseVisualStyleBackColor = true;
		//
		// lblIndentType
		//
		lblIndentType.Location = new System.Drawing.Point(25, 25);
		lblIndentType.Name = "lblIndentType";
		lblIndentType.Size = new System.Drawing.Size(148, 17);
		lblIndentType.TabIndex = 5;
		lblIndentType.Text = "Preferred type:";
		//
		// optSpaces
		//
		optSpaces.Location = new System.Drawing.Point(274, 23);
		optSpaces.Name = "optSpaces";
		optSpaces.Size = new System.Drawing.Size(110, 21);
		optSpaces.TabIndex = 7;
		optSpaces.Text = "Spaces";
		optSpaces.UseVisualStyleBackColor = true;
		//
		// optTabs
		//
		optTabs.Checked = true;
		optTabs.Location = new System.Drawing.Point(181, 23);
		optTabs.Name = "optTabs";
		optTabs.Size = new System.Drawing.Size(87, 21);
		optTabs.TabIndex = 6;
		optTabs.TabStop = true;
		optTabs.Text = "Tabs";
		optTabs.UseVisualStyleBackColor = true;
		optTabs.CheckedChanged += optTabs_CheckedChanged;

		//
		// lblIndentLength
		//
		lblIndentLength.Location = new System.Drawing.Point(25, 56);
		lblIndentLength.Name = "lblIndentLength";
		lblIndentLength.Size = new System.Drawing.Size(284, 17);
		lblIndentLength.TabIndex = 8;
		lblIndentLength.Text = "<set at runtime>";
		//
		// numTabSize
		//
		nudIndentLength.Location = new System.Drawing.Point(315, 53);
		nudIndentLength.Maximum = new decimal(new int[] {
		8,
		0,
		0,
		0});
		nudIndentLength.Minimum = new decimal(new int[] {
		2,
		0,
		0,
		0});
		nudIndentLength.Name = "numTabSize";
		nudIndentLength.Size = new System.Drawing.Size(36, 22);
		nudIndentLength.TabIndex = 9;
		nudIndentLength.Value = new decimal(new int[] {
		4,
		0,
		0,
		0});
		//
		// tabArrays
		//
		tabArrays.Controls.Add(lblShortArraySyntaxExample);
		tabArrays.Controls.Add(chkImplicitArrayCreation);
		tabArrays.Controls.Add(lblArraySpecPlacement);
		tabArrays.Controls.Add(optArraySpecAfterIdentifierName);
		tabArrays.Controls.Add(optArraySpecAfterTypeName);
		tabArrays.Location = new System.Drawing.Point(4, 25);
		tabArrays.Name = "tabArrays";
		tabArrays.Padding = new System.Windows.Forms.Padding(3);
		tabArrays.Size = new System.Drawing.Size(636, 208);
		tabArrays.TabIndex = 1;
		tabArrays.Text = "Arrays";
		tabArrays.UseVisualStyleBackColor = true;
		//
		// lblShortArraySyntaxExample
		//
		lblShortArraySyntaxExample.Location = new System.Drawing.Point(46, 133);
		lblShortArraySyntaxExample.Name = "lblShortArraySyntaxExample";
		lblShortArraySyntaxExample.Size = new System.Drawing.Size(548, 17);
		lblShortArraySyntaxExample.TabIndex = 9;
		lblShortArraySyntaxExample.Text = "e.g., Dim i(5) As Foo instead of Dim i() As Foo = New Foo(5){}";
		//
		// chkImplicitArrayCreation
		//
		chkImplicitArrayCreation.Location = new System.Drawing.Point(25, 111);
		chkImplicitArrayCreation.Name = "chkImplicitArrayCreation";
		chkImplicitArrayCreation.Size = new System.Drawing.Size(430, 21);
		chkImplicitArrayCreation.TabIndex = 8;
		chkImplicitArrayCreation.Text = "Use short array syntax in declarations";
		chkImplicitArrayCreation.UseVisualStyleBackColor = true;
		//
		// label4
		//
		lblArraySpecPlacement.Location = new System.Drawing.Point(25, 25);
		lblArraySpecPlacement.Name = "label4";
		lblArraySpecPlacement.Size = new System.Drawing.Size(338, 17);
		lblArraySpecPlacement.TabIndex = 5;
		lblArraySpecPlacement.Text = "Placement of array specifiers:";
		//
		// optArraySpecAfterIdentifierName
		//
		optArraySpecAfterIdentifierName.Location = new System.Drawing.Point(70, 50);
		optArraySpecAfterIdentifierName.Name = "optArraySpecAfterIdentifierName";
		optArraySpecAfterIdentifierName.Size = new System.Drawing.Size(431, 21);
		optArraySpecAfterIdentifierName.TabIndex = 6;
		optArraySpecAfterIdentifierName.Text = "After identifier name (e.g., Dim x() As Integer)";
		optArraySpecAfterIdentifierName.UseVisualStyleBackColor = true;
		//
		// optArraySpecAfterTypeName
		//
		optArraySpecAfterTypeName.Location = new System.Drawing.Point(70, 72);
		optArraySpecAfterTypeName.Name = "optArraySpecAfterTypeName";
		optArraySpecAfterTypeName.Size = new System.Drawing.Size(431, 21);
		optArraySpecAfterTypeName.TabIndex = 7;
		optArraySpecAfterTypeName.Text = "After type name (e.g., Dim x As Integer())";
		optArraySpecAfterTypeName.UseVisualStyleBackColor = true;
		//
		// tabNullables
		//
		tabNullables.Controls.Add(optNullableTypeLongSyntax);
		tabNullables.Controls.Add(optNullableTokenAfterIdentifierName);
		tabNullables.Controls.Add(optNullableTokenAfterTypeName);
		tabNullables.Location = new System.Drawing.Point(4, 25);
		tabNullables.Name = "tabNullables";
		tabNullables.Size = new System.Drawing.Size(636, 208);
		tabNullables.TabIndex = 2;
		tabNullables.Text = "Nullables";
		tabNullables.UseVisualStyleBackColor = true;
		//
		// optNullableTypeLongSyntax
		//
		optNullableTypeLongSyntax.Location = new System.Drawing.Point(25, 69);
		optNullableTypeLongSyntax.Name = "optNullableTypeLongSyntax";
		optNullableTypeLongSyntax.Size = new System.Drawing.Size(455, 21);
		optNullableTypeLongSyntax.TabIndex = 5;
		optNullableTypeLongSyntax.Text = "Long form (e.g., Dim x As Nullable(Of Integer))";
		optNullableTypeLongSyntax.UseVisualStyleBackColor = true;
		//
		// optNullableTokenAfterIdentifierName
		//
		optNullableTokenAfterIdentifierName.Location = new System.Drawing.Point(25, 25);
		optNullableTokenAfterIdentifierName.Name = "optNullableTokenAfterIdentifierName";
		optNullableTokenAfterIdentifierName.Size = new System.Drawing.Size(455, 21);
		optNullableTokenAfterIdentifierName.TabIndex = 3;
		optNullableTokenAfterIdentifierName.Text = "Token after identifier name (e.g., Dim x? As Integer)";
		optNullableTokenAfterIdentifierName.UseVisualStyleBackColor = true;
		//
		// optNullableTokenAfterTypeName
		//
		optNullableTokenAfterTypeName.Location = new System.Drawing.Point(25, 47);
		optNullableTokenAfterTypeName.Name = "optNullableTokenAfterTypeName";
		optNullableTokenAfterTypeName.Size = new System.Drawing.Size(455, 21);
		optNullableTokenAfterTypeName.TabIndex = 4;
		optNullableTokenAfterTypeName.Text = "Token after type name (e.g., Dim x As Integer?)";
		optNullableTokenAfterTypeName.UseVisualStyleBackColor = true;
		//
		// tabConflictRenaming
		//
		tabConflictRenaming.Controls.Add(lblAddedToken);
		tabConflictRenaming.Controls.Add(lblAddTokenAs);
		tabConflictRenaming.Controls.Add(optRenamingPrefix);
		tabConflictRenaming.Controls.Add(optRenamingSuffix);
		tabConflictRenaming.Controls.Add(txtRenamingToken);
		tabConflictRenaming.Location = new System.Drawing.Point(4, 25);
		tabConflictRenaming.Name = "tabConflictRenaming";
		tabConflictRenaming.Size = new System.Drawing.Size(636, 208);
		tabConflictRenaming.TabIndex = 3;
		tabConflictRenaming.Text = "Conflict Renaming";
		tabConflictRenaming.UseVisualStyleBackColor = true;
		//
		// lblAddedToken
		//
		lblAddedToken.Location = new System.Drawing.Point(25, 25);
		lblAddedToken.Name = "label2";
		lblAddedToken.Size = new System.Drawing.Size(144, 17);
		lblAddedToken.TabIndex = 5;
		lblAddedToken.Text = "Added token:";
		//
		// lblAddTokenAs
		//
		lblAddTokenAs.Location = new System.Drawing.Point(25, 56);
		lblAddTokenAs.Name = "label1";
		lblAddTokenAs.Size = new System.Drawing.Size(144, 17);
		lblAddTokenAs.TabIndex = 7;
		lblAddTokenAs.Text = "Token is a:";
		//
		// optRenamingPrefix
		//
		optRenamingPrefix.Location = new System.Drawing.Point(268, 54);
		optRenamingPrefix.Name = "optRenamingPrefix";
		optRenamingPrefix.Size = new System.Drawing.Size(110, 21);
		optRenamingPrefix.TabIndex = 9;
		optRenamingPrefix.Text = "Prefix";
		optRenamingPrefix.UseVisualStyleBackColor = true;
		//
		// optRenamingSuffix
		//
		optRenamingSuffix.Checked = true;
		optRenamingSuffix.Location = new System.Drawing.Point(175, 54);
		optRenamingSuffix.Name = "optRenamingSuffix";
		optRenamingSuffix.Size = new System.Drawing.Size(87, 21);
		optRenamingSuffix.TabIndex = 8;
		optRenamingSuffix.TabStop = true;
		optRenamingSuffix.Text = "Suffix";
		optRenamingSuffix.UseVisualStyleBackColor = true;
		//
		// txtRenamingToken
		//
		txtRenamingToken.Location = new System.Drawing.Point(175, 23);
		txtRenamingToken.Name = "txtRenamingToken";
		txtRenamingToken.Size = new System.Drawing.Size(86, 22);
		txtRenamingToken.TabIndex = 6;
		//
		// tabOther
		//
		tabOther.Controls.Add(chkOmitByVal);
		tabOther.Controls.Add(chkUseGenerousLineSpacing);
		tabOther.Controls.Add(chkOmitParenthesesOnPropertyDeclarations);
		tabOther.Controls.Add(chkUseAsNew);
		tabOther.Controls.Add(chkUseImplicitLineContinuations);
		tabOther.Controls.Add(chkUseSingleLineIfStatements);
		tabOther.Controls.Add(chkOmitParenthesesOnDefaultConstructorCalls);
		tabOther.Controls.Add(chkIncludeNextTags);
		tabOther.Location = new System.Drawing.Point(4, 25);
		tabOther.Name = "tabOther";
		tabOther.Size = new System.Drawing.Size(636, 208);
		tabOther.TabIndex = 4;
		tabOther.Text = "Other";
		tabOther.UseVisualStyleBackColor = true;
		//
		// chkOmitByVal
		//
		chkOmitByVal.Location = new System.Drawing.Point(16, 170);
		chkOmitByVal.Name = "chkOmitByVal";
		chkOmitByVal.Size = new System.Drawing.Size(473, 21);
		chkOmitByVal.TabIndex = 16;
		chkOmitByVal.Text = "Omit the 'ByVal' specifier (optional in VB10 or later)";
		chkOmitByVal.UseVisualStyleBackColor = true;
		//
		// chkUseGenerousLineSpacing
		//
		chkUseGenerousLineSpacing.Location = new System.Drawing.Point(16, 126);
		chkUseGenerousLineSpacing.Name = "chkUseGenerousLineSpacing";
		chkUseGenerousLineSpacing.Size = new System.Drawing.Size(288, 21);
		chkUseGenerousLineSpacing.TabIndex = 14;
		chkUseGenerousLineSpacing.Text = "Use generous line spacing";
		chkUseGenerousLineSpacing.UseVisualStyleBackColor = true;
		//
		// chkOmitParenthesesOnPropertyDeclarations
		//
		chkOmitParenthesesOnPropertyDeclarations.Location = new System.Drawing.Point(16, 148);
		chkOmitParenthesesOnPropertyDeclarations.Name = "chkOmitParenthesesOnPropertyDeclarations";
		chkOmitParenthesesOnPropertyDeclarations.Size = new System.Drawing.Size(416, 21);
		chkOmitParenthesesOnPropertyDeclarations.TabIndex = 15;
		chkOmitParenthesesOnPropertyDeclarations.Text = "Omit parentheses on property declarations";
		chkOmitParenthesesOnPropertyDeclarations.UseVisualStyleBackColor = true;
		//
		// chkUseAsNew
		//
		chkUseAsNew.Location = new System.Drawing.Point(16, 38);
		chkUseAsNew.Name = "chkUseAsNew";
		chkUseAsNew.Size = new System.Drawing.Size(394, 21);
		chkUseAsNew.TabIndex = 10;
		chkUseAsNew.Text = "Shorten declarations to 'As New'";
		chkUseAsNew.UseVisualStyleBackColor = true;
		//
		// chkUseImplicitLineContinuations
		//
		chkUseImplicitLineContinuations.Location = new System.Drawing.Point(16, 60);
		chkUseImplicitLineContinuations.Name = "chkUseImplicitLineContinuations";
		chkUseImplicitLineContinuations.Size = new System.Drawing.Size(516, 21);
		chkUseImplicitLineContinuations.TabIndex = 11;
		chkUseImplicitLineContinuations.Text = "Use implicit line continuations (available in VB10 or later)";
		chkUseImplicitLineContinuations.UseVisualStyleBackColor = true;
		//
		// chkUseSingleLineIfStatements
		//
		chkUseSingleLineIfStatements.Location = new System.Drawing.Point(16, 16);
		chkUseSingleLineIfStatements.Name = "chkUseSingleLineIfStatements";
		chkUseSingleLineIfStatements.Size = new System.Drawing.Size(310, 21);
		chkUseSingleLineIfStatements.TabIndex = 9;
		chkUseSingleLineIfStatements.Text = "Use single-line 'If' statements";
		chkUseSingleLineIfStatements.UseVisualStyleBackColor = true;
		//
		// chkOmitParenthesesOnDefaultConstructorCalls
		//
		chkOmitParenthesesOnDefaultConstructorCalls.Location = new System.Drawing.Point(16, 104);
		chkOmitParenthesesOnDefaultConstructorCalls.Name = "chkOmitParenthesesOnDefaultConstructorCalls";
		chkOmitParenthesesOnDefaultConstructorCalls.Size = new System.Drawing.Size(422, 21);
		chkOmitParenthesesOnDefaultConstructorCalls.TabIndex = 13;
		chkOmitParenthesesOnDefaultConstructorCalls.Text = "Omit parentheses on default constructor calls";
		chkOmitParenthesesOnDefaultConstructorCalls.UseVisualStyleBackColor = true;
		//
		// chkIncludeNextTags
		//
		chkIncludeNextTags.Location = new System.Drawing.Point(16, 82);
		chkIncludeNextTags.Name = "chkIncludeNextTags";
		chkIncludeNextTags.Size = new System.Drawing.Size(611, 21);
		chkIncludeNextTags.TabIndex = 12;
		chkIncludeNextTags.Text = "Add 'For' loop variable names to the closing 'Next' statements (e.g., Next i)";
		chkIncludeNextTags.UseVisualStyleBackColor = true;

		//
		// frmFormattingVBStyle
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(120f, 120f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.ClientSize = new System.Drawing.Size(664, 293);
		this.Controls.Add(tabFormatting);
		this.Controls.Add(cmdCancel);
		this.Controls.Add(cmdOK);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.HelpButton = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmFormattingVBStyle";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Code Formatting Options";
		this.HelpButtonClicked += frmFormattingVBStyle_HelpButtonClicked;
		tabFormatting.ResumeLayout(false);
		tabIndentation.ResumeLayout(false);
		nudIndentLength.EndInit();
		tabArrays.ResumeLayout(false);
		tabNullables.ResumeLayout(false);
		tabConflictRenaming.ResumeLayout(false);
		tabConflictRenaming.PerformLayout();
		tabOther.ResumeLayout(false);
		this.ResumeLayout(false);

	}

	/// <summary>
	/// Opens the help page at its formatting section. Setting Cancel stops the form's own handling
	/// of the title-bar help button.
	/// </summary>
	private void frmFormattingVBStyle_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
	{
		HelpLauncher.ShowHelp(HelpLauncher.HelpUrl + "#code-formatting-options");
		e.Cancel = true;
	}

	private void SaveIndentationSettings()
	{
		// The cast loses nothing because the spin box shows whole numbers only and stays within 2
		// to 8.
		GeneralConversionOptions.IndentLength = (int)nudIndentLength.Value;
		GeneralConversionOptions.UseTabs = optTabs.Checked;
	}

	private bool ValidateRenamingToken()
	{
		// The text is trimmed before both checks, so "  _x " is tested as "_x", while an empty or
		// all-space entry fails. On failure the box takes focus so the user can correct it in
		// place.
		if (txtRenamingToken.Text.Trim().Length == 0 || !IdentifierValidator.IsValidIdentifier(txtRenamingToken.Text.Trim()))
		{
			AppUI.DisplayMessageBox(this, "Enter a renaming token identifier");
			txtRenamingToken.Focus();
			return false;
		}
		return true;
	}

	private void SaveRenamingSettings()
	{
		// The token is stored trimmed, matching the exact value that ValidateRenamingToken
		// accepted.
		GeneralConversionOptions.RenamingToken = txtRenamingToken.Text.Trim();
		GeneralConversionOptions.RenamingTokenIsSuffix = optRenamingSuffix.Checked;
	}

	private void cmdOK_Click(object sender, System.EventArgs e)
	{
		// A rejected token keeps the dialog open and saves nothing.
		if (!ValidateRenamingToken())
		{
			return;
		}
		SaveIndentationSettings();
		VBFormattingOptions.ArraySpecAfterTypeName = optArraySpecAfterTypeName.Checked;
		VBFormattingOptions.UseImplicitArrayCreation = chkImplicitArrayCreation.Checked;
		// With the long form chosen, only UseNullableShortSyntax is cleared. The earlier
		// NullableTokenAfterTypeName is left unchanged, so turning short syntax back on later
		// brings back the previous placement.
		if (optNullableTypeLongSyntax.Checked)
		{
			VBLanguageOptions.UseNullableShortSyntax = false;
		}
		else
		{
			VBLanguageOptions.UseNullableShortSyntax = true;
			VBLanguageOptions.NullableTokenAfterTypeName = optNullableTokenAfterTypeName.Checked;
		}
		SaveRenamingSettings();
		VBFormattingOptions.UseAsNew = chkUseAsNew.Checked;
		VBFormattingOptions.UseSingleLineIfStatements = chkUseSingleLineIfStatements.Checked;
		VBFormattingOptions.OmitParenthesesOnDefaultConstructorCalls = chkOmitParenthesesOnDefaultConstructorCalls.Checked;
		VBFormattingOptions.IncludeNextTags = chkIncludeNextTags.Checked;
		VBFormattingOptions.UseImplicitLineContinuations = chkUseImplicitLineContinuations.Checked;
		VBFormattingOptions.UseGenerousLineSpacing = chkUseGenerousLineSpacing.Checked;
		VBLanguageOptions.OmitParenthesesOnPropertyDeclarations = chkOmitParenthesesOnPropertyDeclarations.Checked;
		VBFormattingOptions.OmitByVal = chkOmitByVal.Checked;
		// DialogResult is set before Close so the caller of ShowDialog sees OK.
		DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}

	private void cmdCancel_Click(object sender, System.EventArgs e)
	{
		// cmdCancel already carries DialogResult.Cancel, so a modal dialog closes with that
		// result. Nothing is saved on this path.
		Close();
	}

	private void optTabs_CheckedChanged(object sender, System.EventArgs e)
	{
		UpdateIndentLengthLabel();
	}

	/// <summary>
	/// Only the label wording changes with the indent type; the spin box value is the tab width in
	/// spaces in both modes.
	/// </summary>
	private void UpdateIndentLengthLabel()
	{
		if (optTabs.Checked)
		{
			lblIndentLength.Text = "Replace this many spaces with a tab:";
		}
		else
		{
			lblIndentLength.Text = "Replace a tab with this many spaces:";
		}
	}

}
