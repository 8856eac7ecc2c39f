namespace Instant_VB
{
	class frmMiscOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkConvertStaticClassesToModules;
		private System.Windows.Forms.CheckBox chkConvertParseMethodCalls;
		private System.Windows.Forms.CheckBox chkConvertSystemConvertMethodCalls;
		private System.Windows.Forms.CheckBox chkIntrinsicVBMethods;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.CheckBox chkAllowReadWritePropertyToImplement;
		private System.Windows.Forms.CheckBox chkNullConditional;
		private System.Windows.Forms.CheckBox chkVerbatimStrings;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton optEnvironmentNewLine;
		private System.Windows.Forms.RadioButton optVBNewLine;
		private System.Windows.Forms.RadioButton optVBCrLf;
		private System.Windows.Forms.RadioButton optControlCharsCrLf;
		private System.Windows.Forms.RadioButton optControlCharsNewLine;
		private System.Windows.Forms.CheckBox chkConvertNameOfToNameOf;
		private System.ComponentModel.IContainer components;

		public frmMiscOptions()
		{
			InitializeComponent();

			switch (ConversionOptions.NewLineConversionType)
			{
				case NewLineConversion.ControlChars_CrLf:
					optControlCharsCrLf.Checked = true;
					break;
				case NewLineConversion.ControlChars_NewLine:
					optControlCharsNewLine.Checked = true;
					break;
				case NewLineConversion.vbCrLf:
					optVBCrLf.Checked = true;
					break;
				case NewLineConversion.vbNewLine:
					optVBNewLine.Checked = true;
					break;
				case NewLineConversion.EnvironmentNewLine:
					optEnvironmentNewLine.Checked = true;
					break;
			}

			chkVerbatimStrings.Checked = ConversionOptions.ConvertVerbatimStrings;
			chkNullConditional.Checked = ConversionOptions.ConvertNullConditional;
			chkAllowReadWritePropertyToImplement.Checked = ConversionOptions.AllowReadWritePropertyToImplement;
			chkConvertNameOfToNameOf.Checked = ConversionOptions.ConvertNameOf;
			chkIntrinsicVBMethods.Checked = ConversionOptions.ConvertToIntrinsicVBMethods;
			chkConvertSystemConvertMethodCalls.Checked = ConversionOptions.ConvertSystemConvertMethodCalls;
			chkConvertParseMethodCalls.Checked = ConversionOptions.ConvertParseMethodCalls;
			chkConvertStaticClassesToModules.Checked = ConversionOptions.ConvertStaticClassesToModules;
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
			this.chkConvertStaticClassesToModules = new System.Windows.Forms.CheckBox();
			this.chkConvertParseMethodCalls = new System.Windows.Forms.CheckBox();
			this.chkConvertSystemConvertMethodCalls = new System.Windows.Forms.CheckBox();
			this.chkIntrinsicVBMethods = new System.Windows.Forms.CheckBox();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.chkAllowReadWritePropertyToImplement = new System.Windows.Forms.CheckBox();
			this.chkNullConditional = new System.Windows.Forms.CheckBox();
			this.chkVerbatimStrings = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.optEnvironmentNewLine = new System.Windows.Forms.RadioButton();
			this.optVBNewLine = new System.Windows.Forms.RadioButton();
			this.optVBCrLf = new System.Windows.Forms.RadioButton();
			this.optControlCharsCrLf = new System.Windows.Forms.RadioButton();
			this.optControlCharsNewLine = new System.Windows.Forms.RadioButton();
			this.chkConvertNameOfToNameOf = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkConvertStaticClassesToModules
			// 
			this.chkConvertStaticClassesToModules.Location = new System.Drawing.Point(12, 328);
			this.chkConvertStaticClassesToModules.Name = "chkConvertStaticClassesToModules";
			this.chkConvertStaticClassesToModules.Size = new System.Drawing.Size(333, 21);
			this.chkConvertStaticClassesToModules.TabIndex = 11;
			this.chkConvertStaticClassesToModules.Text = "Convert static classes to modules";
			this.chkConvertStaticClassesToModules.UseVisualStyleBackColor = true;
			// 
			// chkConvertParseMethodCalls
			// 
			this.chkConvertParseMethodCalls.Location = new System.Drawing.Point(12, 306);
			this.chkConvertParseMethodCalls.Name = "chkConvertParseMethodCalls";
			this.chkConvertParseMethodCalls.Size = new System.Drawing.Size(424, 21);
			this.chkConvertParseMethodCalls.TabIndex = 10;
			this.chkConvertParseMethodCalls.Text = "Convert Parse method calls to intrinsic VB casts";
			this.chkConvertParseMethodCalls.UseVisualStyleBackColor = true;
			// 
			// chkConvertSystemConvertMethodCalls
			// 
			this.chkConvertSystemConvertMethodCalls.Location = new System.Drawing.Point(12, 284);
			this.chkConvertSystemConvertMethodCalls.Name = "chkConvertSystemConvertMethodCalls";
			this.chkConvertSystemConvertMethodCalls.Size = new System.Drawing.Size(492, 21);
			this.chkConvertSystemConvertMethodCalls.TabIndex = 9;
			this.chkConvertSystemConvertMethodCalls.Text = "Convert System.Convert method calls to intrinsic VB casts";
			this.chkConvertSystemConvertMethodCalls.UseVisualStyleBackColor = true;
			// 
			// chkIntrinsicVBMethods
			// 
			this.chkIntrinsicVBMethods.Location = new System.Drawing.Point(12, 262);
			this.chkIntrinsicVBMethods.Name = "chkIntrinsicVBMethods";
			this.chkIntrinsicVBMethods.Size = new System.Drawing.Size(696, 21);
			this.chkIntrinsicVBMethods.TabIndex = 8;
			this.chkIntrinsicVBMethods.Text = "Convert .NET Trim/TrimStart/TrimEnd/ToUpper/ToLower/Length/ToString to instrinsic" +" VB methods";
			this.chkIntrinsicVBMethods.UseVisualStyleBackColor = true;
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(622, 362);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 26);
			this.cmdCancel.TabIndex = 14;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(542, 362);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 26);
			this.cmdOK.TabIndex = 13;
			this.cmdOK.Text = "OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// chkAllowReadWritePropertyToImplement
			// 
			this.chkAllowReadWritePropertyToImplement.Location = new System.Drawing.Point(12, 218);
			this.chkAllowReadWritePropertyToImplement.Name = "chkAllowReadWritePropertyToImplement";
			this.chkAllowReadWritePropertyToImplement.Size = new System.Drawing.Size(685, 21);
			this.chkAllowReadWritePropertyToImplement.TabIndex = 6;
			this.chkAllowReadWritePropertyToImplement.Text = "Allow read/write properties to implement readonly or writeonly properties (VB 2015 or higher)";
			this.chkAllowReadWritePropertyToImplement.UseVisualStyleBackColor = true;
			// 
			// chkNullConditional
			// 
			this.chkNullConditional.Location = new System.Drawing.Point(12, 196);
			this.chkNullConditional.Name = "chkNullConditional";
			this.chkNullConditional.Size = new System.Drawing.Size(673, 21);
			this.chkNullConditional.TabIndex = 5;
			this.chkNullConditional.Text = "Convert C# null conditional operators to VB null conditional operators (VB 2015 o" +"r higher)";
			this.chkNullConditional.UseVisualStyleBackColor = true;
			// 
			// chkVerbatimStrings
			// 
			this.chkVerbatimStrings.Location = new System.Drawing.Point(12, 174);
			this.chkVerbatimStrings.Name = "chkVerbatimStrings";
			this.chkVerbatimStrings.Size = new System.Drawing.Size(654, 21);
			this.chkVerbatimStrings.TabIndex = 4;
			this.chkVerbatimStrings.Text = "Convert C# verbatim multiline strings to VB multiline strings (VB 2015 or higher)" +"";
			this.chkVerbatimStrings.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(453, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "Conversion of carriage return + line feed (\"\\r\\n\"):";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.optEnvironmentNewLine);
			this.panel1.Controls.Add(this.optVBNewLine);
			this.panel1.Controls.Add(this.optVBCrLf);
			this.panel1.Controls.Add(this.optControlCharsCrLf);
			this.panel1.Controls.Add(this.optControlCharsNewLine);
			this.panel1.Location = new System.Drawing.Point(12, 35);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(323, 129);
			this.panel1.TabIndex = 1;
			// 
			// optEnvironmentNewLine
			// 
			this.optEnvironmentNewLine.Location = new System.Drawing.Point(44, 93);
			this.optEnvironmentNewLine.Name = "optEnvironmentNewLine";
			this.optEnvironmentNewLine.Size = new System.Drawing.Size(250, 21);
			this.optEnvironmentNewLine.TabIndex = 4;
			this.optEnvironmentNewLine.Text = "Environment.NewLine";
			this.optEnvironmentNewLine.UseVisualStyleBackColor = true;
			// 
			// optVBNewLine
			// 
			this.optVBNewLine.Location = new System.Drawing.Point(44, 27);
			this.optVBNewLine.Name = "optVBNewLine";
			this.optVBNewLine.Size = new System.Drawing.Size(154, 21);
			this.optVBNewLine.TabIndex = 1;
			this.optVBNewLine.Text = "vbNewLine";
			this.optVBNewLine.UseVisualStyleBackColor = true;
			// 
			// optVBCrLf
			// 
			this.optVBCrLf.Checked = true;
			this.optVBCrLf.Location = new System.Drawing.Point(44, 5);
			this.optVBCrLf.Name = "optVBCrLf";
			this.optVBCrLf.Size = new System.Drawing.Size(109, 21);
			this.optVBCrLf.TabIndex = 0;
			this.optVBCrLf.TabStop = true;
			this.optVBCrLf.Text = "vbCrLf";
			this.optVBCrLf.UseVisualStyleBackColor = true;
			// 
			// optControlCharsCrLf
			// 
			this.optControlCharsCrLf.Location = new System.Drawing.Point(44, 49);
			this.optControlCharsCrLf.Name = "optControlCharsCrLf";
			this.optControlCharsCrLf.Size = new System.Drawing.Size(209, 21);
			this.optControlCharsCrLf.TabIndex = 2;
			this.optControlCharsCrLf.Text = "ControlChars.CrLf";
			this.optControlCharsCrLf.UseVisualStyleBackColor = true;
			// 
			// optControlCharsNewLine
			// 
			this.optControlCharsNewLine.Location = new System.Drawing.Point(44, 71);
			this.optControlCharsNewLine.Name = "optControlCharsNewLine";
			this.optControlCharsNewLine.Size = new System.Drawing.Size(250, 21);
			this.optControlCharsNewLine.TabIndex = 3;
			this.optControlCharsNewLine.Text = "ControlChars.NewLine";
			this.optControlCharsNewLine.UseVisualStyleBackColor = true;
			// 
			// chkConvertNameOfToNameOf
			// 
			this.chkConvertNameOfToNameOf.Location = new System.Drawing.Point(12, 240);
			this.chkConvertNameOfToNameOf.Name = "chkConvertNameOfToNameOf";
			this.chkConvertNameOfToNameOf.Size = new System.Drawing.Size(654, 21);
			this.chkConvertNameOfToNameOf.TabIndex = 7;
			this.chkConvertNameOfToNameOf.Text = "Convert C# \'nameof\' operator to VB \'NameOf\' operator (VB 2015 or higher)";
			this.chkConvertNameOfToNameOf.UseVisualStyleBackColor = true;
			// 
			// frmMiscOptions
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(709, 400);
			this.Controls.Add(this.chkConvertNameOfToNameOf);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.chkAllowReadWritePropertyToImplement);
			this.Controls.Add(this.chkNullConditional);
			this.Controls.Add(this.chkVerbatimStrings);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.chkConvertStaticClassesToModules);
			this.Controls.Add(this.chkConvertParseMethodCalls);
			this.Controls.Add(this.chkConvertSystemConvertMethodCalls);
			this.Controls.Add(this.chkIntrinsicVBMethods);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMiscOptions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Miscellaneous Options";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmMiscOptions_HelpButtonClicked);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			if (optControlCharsCrLf.Checked)
				ConversionOptions.NewLineConversionType = NewLineConversion.ControlChars_CrLf;
			else if (optControlCharsNewLine.Checked)
				ConversionOptions.NewLineConversionType = NewLineConversion.ControlChars_NewLine;
			else if (optVBCrLf.Checked)
				ConversionOptions.NewLineConversionType = NewLineConversion.vbCrLf;
			else if (optVBNewLine.Checked)
				ConversionOptions.NewLineConversionType = NewLineConversion.vbNewLine;
			else if (optEnvironmentNewLine.Checked)
				ConversionOptions.NewLineConversionType = NewLineConversion.EnvironmentNewLine;

			ConversionOptions.ConvertVerbatimStrings = chkVerbatimStrings.Checked;
			ConversionOptions.ConvertNullConditional = chkNullConditional.Checked;
			ConversionOptions.AllowReadWritePropertyToImplement = chkAllowReadWritePropertyToImplement.Checked;
			ConversionOptions.ConvertNameOf = chkConvertNameOfToNameOf.Checked;
			ConversionOptions.ConvertToIntrinsicVBMethods = chkIntrinsicVBMethods.Checked;
			ConversionOptions.ConvertSystemConvertMethodCalls = chkConvertSystemConvertMethodCalls.Checked;
			ConversionOptions.ConvertParseMethodCalls = chkConvertParseMethodCalls.Checked;
			ConversionOptions.ConvertStaticClassesToModules = chkConvertStaticClassesToModules.Checked;

			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void frmMiscOptions_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			HelpUtility.ShowHelp(HelpUtility.HelpUrl + "#misc-options");
			e.Cancel = true;
		}
	}
}
