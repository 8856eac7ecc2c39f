/*
 * Edits the new-line formatting settings held in fields of _g271 and _g1777 through a fixed-size
 * dialog. The constructor copies each stored value into a control, and the loading flags hold off
 * the preview rebuild until a section is filled. It then hides three control-structure checkboxes
 * and moves the controls below them upward. Change handlers keep dependent controls enabled or
 * disabled and rebuild the section's read-only preview from _g271._g312 or _g271._g320. Only
 * cmdOK_Click writes values back; Cancel or closing the window leaves the stored settings
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

class frmNewLineOptions : Form
{

	/// <summary>
	/// Loads each section in a fixed order: set the loading flag, set the controls (which fires
	/// their handlers), clear the flag, then build the preview once.
	/// </summary>
	public frmNewLineOptions()
	{

		InitializeComponent();

		// Setting Checked or Value below fires the change handlers, and this flag makes each of
		// them skip the preview rebuild until the section is loaded.
		loadingControlHeaders = true;

		if (_g271._g304)
		{

			// This runs chkBreakControlStructures_CheckedChanged, which enables the section and
			// forces the "start" radio on, so the stored radio choice must be applied after this
			// line.
			chkBreakControlStructures.Checked = true;

			if (_g271._g305)
				optLinesStartWithLogicalOps.Checked = true;
			else
				optLinesEndWithLogicalOps.Checked = true;

			// NumericUpDown throws ArgumentOutOfRangeException for values outside its range, which
			// InitializeComponent sets to 2–10 for conditions and 10–200 for line length.
			numControlStructuresMinimumConditions.Value = _g271._g309;
			numControlStructuresMinimumLineLength.Value = _g271._g310;

			if (_g271._g311)
				optControlStructuresBothConditions.Checked = true;
			else
				optControlStructuresEitherCondition.Checked = true;

		}
		else
			EnableControlHeaderOptions(false);

		// The flag must be cleared before the call below, or UpdateControlHeadersScheme returns at
		// once and the preview stays empty.
		loadingControlHeaders = false;

		UpdateControlHeadersScheme();

		loadingMethods = true;

		if (_g271._g313)
		{

			// This runs chkBreakMethods_CheckedChanged, which enables the section but disables the
			// indent checkbox.
			chkBreakMethods.Checked = true;

			chkMethodsFirstItemOnNewLine.Checked = _g271._g314;

			// Checking the closing-parenthesis box runs its handler, which re-enables the indent
			// checkbox before its stored value is applied; otherwise the indent checkbox stays
			// disabled.
			if (_g271._g315)
			{
				chkMethodsClosingParenthesisOnNewLine.Checked = true;
				chkMethodsIndentClosingParenthesis.Checked = _g271._g316;
			}
			else
				chkMethodsIndentClosingParenthesis.Enabled = false;

			numMethodsMinimumItems.Value = _g271._g317;
			numMethodsMinimumLineLength.Value = _g271._g318;

			if (_g271._g319)
				optMethodsBothConditions.Checked = true;
			else
				optMethodsEitherCondition.Checked = true;

		}
		else
			EnableMethodOptions(false);

		loadingMethods = false;

		UpdateMethodsScheme();

		// The two LINQ settings have no preview and no handlers; they are copied in here and out
		// in cmdOK_Click.
		chkStartLINQQueriesOnNewLine.Checked = _g1777._g1784;
		chkBreakLINQQueriesOnKeywords.Checked = _g1777._g1785;

		// At the designer height of 21 for each checkbox this is 21 + 21 + 21 - 10 = 53, taken off
		// the form height and off every control below the hidden checkboxes.
		int heightReduction = chkControlStructuresFirstConditionOnNewLine.Height + chkControlStructuresClosingParenthesisOnNewLine.Height + chkControlStructuresIndentClosingParenthesis.Height - 10;

		// Hidden rather than removed, so EnableControlHeaderOptions and their handlers can still
		// set them.
		chkControlStructuresFirstConditionOnNewLine.Visible = false;
		chkControlStructuresClosingParenthesisOnNewLine.Visible = false;
		chkControlStructuresIndentClosingParenthesis.Visible = false;

		Height -= heightReduction;

		// Controls above the hidden checkboxes keep their places: the break checkbox, the
		// logical-operator radios and txtControlHeadersScheme. Every control listed here sat below
		// them and moves up by the same amount.
		lblControlStructuresMinimumConditions.Top -= heightReduction;
		numControlStructuresMinimumConditions.Top -= heightReduction;
		lblControlStructuresMinimumLineLength.Top -= heightReduction;
		numControlStructuresMinimumLineLength.Top -= heightReduction;
		panControlStructures.Top -= heightReduction;
		lblDividerBeforeBreakMethods.Top -= heightReduction;
		chkBreakMethods.Top -= heightReduction;
		chkMethodsFirstItemOnNewLine.Top -= heightReduction;
		chkMethodsClosingParenthesisOnNewLine.Top -= heightReduction;
		chkMethodsIndentClosingParenthesis.Top -= heightReduction;
		lblMethodsMinimumItems.Top -= heightReduction;
		numMethodsMinimumItems.Top -= heightReduction;
		lblMethodsMinimumLineLength.Top -= heightReduction;
		numMethodsMinimumLineLength.Top -= heightReduction;
		panMethods.Top -= heightReduction;
		txtMethodsScheme.Top -= heightReduction;
		lblDividerBeforeLinq.Top -= heightReduction;
		chkStartLINQQueriesOnNewLine.Top -= heightReduction;
		chkBreakLINQQueriesOnKeywords.Top -= heightReduction;
		cmdOK.Top -= heightReduction;
		cmdCancel.Top -= heightReduction;

	}

	/// <summary>
	/// Reads the break checkbox, the start/end radio and both numbers, so the both/either radios
	/// and the hidden checkboxes do not change this preview.
	/// </summary>
	private void UpdateControlHeadersScheme()
	{

		if (loadingControlHeaders)
			return;

		txtControlHeadersScheme.Text = _g271._g312(chkBreakControlStructures.Checked, optLinesStartWithLogicalOps.Checked, (int)numControlStructuresMinimumConditions.Value, (int)numControlStructuresMinimumLineLength.Value);

	}

	/// <summary>
	/// Passes all four method checkboxes and both numbers, so every method control except the
	/// both/either radios affects this preview.
	/// </summary>
	private void UpdateMethodsScheme()
	{

		if (loadingMethods)
			return;

		txtMethodsScheme.Text = _g271._g320(chkBreakMethods.Checked, chkMethodsFirstItemOnNewLine.Checked, chkMethodsClosingParenthesisOnNewLine.Checked, chkMethodsIndentClosingParenthesis.Checked, (int)numMethodsMinimumItems.Value, (int)numMethodsMinimumLineLength.Value);

	}

	/// <summary>
	/// Switches all dependent control-structure controls together; callers that need the indent
	/// checkbox to follow its parent override it after this call.
	/// </summary>
	private void EnableControlHeaderOptions(bool @checked)
	{

		txtControlHeadersScheme.Enabled = @checked;

		optLinesEndWithLogicalOps.Enabled = @checked;
		optLinesStartWithLogicalOps.Enabled = @checked;
		chkControlStructuresFirstConditionOnNewLine.Enabled = @checked;
		chkControlStructuresClosingParenthesisOnNewLine.Enabled = @checked;
		chkControlStructuresIndentClosingParenthesis.Enabled = @checked;
		lblControlStructuresMinimumConditions.Enabled = @checked;
		numControlStructuresMinimumConditions.Enabled = @checked;
		lblControlStructuresMinimumLineLength.Enabled = @checked;
		numControlStructuresMinimumLineLength.Enabled = @checked;
		optControlStructuresBothConditions.Enabled = @checked;
		optControlStructuresEitherCondition.Enabled = @checked;

	}

	private void EnableMethodOptions(bool @checked)
	{

		txtMethodsScheme.Enabled = @checked;

		chkMethodsFirstItemOnNewLine.Enabled = @checked;
		chkMethodsClosingParenthesisOnNewLine.Enabled = @checked;
		chkMethodsIndentClosingParenthesis.Enabled = @checked;
		lblMethodsMinimumItems.Enabled = @checked;
		numMethodsMinimumItems.Enabled = @checked;
		lblMethodsMinimumLineLength.Enabled = @checked;
		numMethodsMinimumLineLength.Enabled = @checked;
		optMethodsBothConditions.Enabled = @checked;
		optMethodsEitherCondition.Enabled = @checked;

	}

	/// <summary>
	/// Closes without writing anything; because cmdCancel's DialogResult is Cancel, a ShowDialog
	/// caller sees Cancel.
	/// </summary>
	private void cmdCancel_Click(object sender, EventArgs e)
	{

		Close();

	}

	/// <summary>
	/// Copies every control back, including those in a disabled section, so options under an
	/// unchecked break box keep their shown values. The "end" and "either" choices are stored as
	/// false in the field of their partner radio.
	/// </summary>
	private void cmdOK_Click(object sender, EventArgs e)
	{

		_g271._g304 = chkBreakControlStructures.Checked;

		_g271._g305 = optLinesStartWithLogicalOps.Checked;

		_g271._g309 = (int)numControlStructuresMinimumConditions.Value;
		_g271._g310 = (int)numControlStructuresMinimumLineLength.Value;

		_g271._g311 = optControlStructuresBothConditions.Checked;

		_g271._g313 = chkBreakMethods.Checked;

		_g271._g314 = chkMethodsFirstItemOnNewLine.Checked;

		_g271._g315 = chkMethodsClosingParenthesisOnNewLine.Checked;

		_g271._g316 = chkMethodsIndentClosingParenthesis.Checked;

		_g271._g317 = (int)numMethodsMinimumItems.Value;
		_g271._g318 = (int)numMethodsMinimumLineLength.Value;

		_g271._g319 = optMethodsBothConditions.Checked;

		_g1777._g1784 = chkStartLINQQueriesOnNewLine.Checked;

		_g1777._g1785 = chkBreakLINQQueriesOnKeywords.Checked;

		// Lets a ShowDialog caller tell OK from Cancel.
		DialogResult = DialogResult.OK;

		Close();

	}

	/// <summary>
	/// Passes _g1600._g1606 with "#new-line-options" appended to _g1600._g1604.
	/// </summary>
	private void frmNewLineOptions_HelpButtonClicked(object sender, CancelEventArgs e)
	{

		_g1600._g1604(_g1600._g1606 + "#new-line-options");

		// Cancelling stops Windows Forms from entering its question-mark help-cursor mode after
		// the button is clicked.
		e.Cancel = true;

	}

	/// <summary>
	/// Nothing in this class assigns components, so the null check skips it and only base.Dispose
	/// does work.
	/// </summary>
	protected override void Dispose(bool disposing)
	{

		if (disposing && components != null)
			components.Dispose();

		base.Dispose(disposing);

	}

	/// <summary>
	/// BeginInit and SuspendLayout defer NumericUpDown value checks and layout until every property
	/// is set. AcceptButton and CancelButton route Enter and Esc to the OK and Cancel buttons.
	/// </summary>
	private void InitializeComponent()
	{

		cmdCancel = new Button();
		cmdOK = new Button();
		txtControlHeadersScheme = new TextBox();
		lblControlStructuresMinimumConditions = new Label();
		numControlStructuresMinimumConditions = new NumericUpDown();
		chkControlStructuresIndentClosingParenthesis = new CheckBox();
		chkControlStructuresClosingParenthesisOnNewLine = new CheckBox();
		chkBreakControlStructures = new CheckBox();
		optLinesEndWithLogicalOps = new RadioButton();
		optLinesStartWithLogicalOps = new RadioButton();
		txtMethodsScheme = new TextBox();
		lblMethodsMinimumItems = new Label();
		numMethodsMinimumItems = new NumericUpDown();
		chkMethodsIndentClosingParenthesis = new CheckBox();
		chkMethodsClosingParenthesisOnNewLine = new CheckBox();
		chkBreakMethods = new CheckBox();
		chkBreakLINQQueriesOnKeywords = new CheckBox();
		chkStartLINQQueriesOnNewLine = new CheckBox();
		chkMethodsFirstItemOnNewLine = new CheckBox();
		chkControlStructuresFirstConditionOnNewLine = new CheckBox();
		lblControlStructuresMinimumLineLength = new Label();
		numControlStructuresMinimumLineLength = new NumericUpDown();
		lblMethodsMinimumLineLength = new Label();
		numMethodsMinimumLineLength = new NumericUpDown();
		panControlStructures = new Panel();
		optControlStructuresEitherCondition = new RadioButton();
		optControlStructuresBothConditions = new RadioButton();
		panMethods = new Panel();
		optMethodsEitherCondition = new RadioButton();
		optMethodsBothConditions = new RadioButton();
		lblDividerBeforeBreakMethods = new Label();
		lblDividerBeforeLinq = new Label();

		((System.ComponentModel.ISupportInitialize)numControlStructuresMinimumConditions).BeginInit();
		((System.ComponentModel.ISupportInitialize)numMethodsMinimumItems).BeginInit();
		((System.ComponentModel.ISupportInitialize)numControlStructuresMinimumLineLength).BeginInit();
		((System.ComponentModel.ISupportInitialize)numMethodsMinimumLineLength).BeginInit();
		panControlStructures.SuspendLayout();
		panMethods.SuspendLayout();
		SuspendLayout();

		cmdCancel.DialogResult = DialogResult.Cancel;
		cmdCancel.Location = new Point(589, 470);
		cmdCancel.Name = "cmdCancel";
		cmdCancel.Size = new Size(75, 26);
		cmdCancel.TabIndex = 25;
		cmdCancel.Text = "Cancel";
		cmdCancel.UseVisualStyleBackColor = true;
		cmdCancel.Click += new EventHandler(cmdCancel_Click);

		cmdOK.Location = new Point(509, 470);
		cmdOK.Name = "cmdOK";
		cmdOK.Size = new Size(75, 26);
		cmdOK.TabIndex = 24;
		cmdOK.Text = "OK";
		cmdOK.UseVisualStyleBackColor = true;
		cmdOK.Click += new EventHandler(cmdOK_Click);

		txtControlHeadersScheme.BackColor = SystemColors.Window;
		txtControlHeadersScheme.Font = new Font("Consolas", 7.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtControlHeadersScheme.Location = new Point(380, 12);
		txtControlHeadersScheme.Multiline = true;
		txtControlHeadersScheme.Name = "txtControlHeadersScheme";
		txtControlHeadersScheme.ReadOnly = true;
		txtControlHeadersScheme.Size = new Size(284, 68);
		txtControlHeadersScheme.TabIndex = 10;

		lblControlStructuresMinimumConditions.Location = new Point(56, 162);
		lblControlStructuresMinimumConditions.Name = "lblControlStructuresMinimumConditions";
		lblControlStructuresMinimumConditions.Size = new Size(318, 17);
		lblControlStructuresMinimumConditions.TabIndex = 6;
		lblControlStructuresMinimumConditions.Text = "Minimum number of conditions:";

		numControlStructuresMinimumConditions.Location = new Point(380, 159);
		numControlStructuresMinimumConditions.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
		numControlStructuresMinimumConditions.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
		numControlStructuresMinimumConditions.Name = "numControlStructuresMinimumConditions";
		numControlStructuresMinimumConditions.Size = new Size(44, 22);
		numControlStructuresMinimumConditions.TabIndex = 7;
		numControlStructuresMinimumConditions.Value = new decimal(new int[] { 2, 0, 0, 0 });
		numControlStructuresMinimumConditions.ValueChanged += new EventHandler(numControlStructuresMinimumConditions_ValueChanged);

		chkControlStructuresIndentClosingParenthesis.Location = new Point(83, 132);
		chkControlStructuresIndentClosingParenthesis.Name = "chkControlStructuresIndentClosingParenthesis";
		chkControlStructuresIndentClosingParenthesis.Size = new Size(269, 21);
		chkControlStructuresIndentClosingParenthesis.TabIndex = 5;
		chkControlStructuresIndentClosingParenthesis.Text = "Indent closing parenthesis";
		chkControlStructuresIndentClosingParenthesis.UseVisualStyleBackColor = true;
		chkControlStructuresIndentClosingParenthesis.CheckedChanged += new EventHandler(chkControlStructuresIndentClosingParenthesis_CheckedChanged);

		chkControlStructuresClosingParenthesisOnNewLine.Location = new Point(60, 110);
		chkControlStructuresClosingParenthesisOnNewLine.Name = "chkControlStructuresClosingParenthesisOnNewLine";
		chkControlStructuresClosingParenthesisOnNewLine.Size = new Size(295, 21);
		chkControlStructuresClosingParenthesisOnNewLine.TabIndex = 4;
		chkControlStructuresClosingParenthesisOnNewLine.Text = "Closing parenthesis on new line";
		chkControlStructuresClosingParenthesisOnNewLine.UseVisualStyleBackColor = true;
		chkControlStructuresClosingParenthesisOnNewLine.CheckedChanged += new EventHandler(chkControlStructuresClosingParenthesisOnNewLine_CheckedChanged);

		chkBreakControlStructures.Location = new Point(12, 12);
		chkBreakControlStructures.Name = "chkBreakControlStructures";
		chkBreakControlStructures.Size = new Size(362, 21);
		chkBreakControlStructures.TabIndex = 0;
		chkBreakControlStructures.Text = "Break control structures on primary conditions";
		chkBreakControlStructures.UseVisualStyleBackColor = true;
		chkBreakControlStructures.CheckedChanged += new EventHandler(chkBreakControlStructures_CheckedChanged);

		optLinesEndWithLogicalOps.Location = new Point(60, 59);
		optLinesEndWithLogicalOps.Name = "optLinesEndWithLogicalOps";
		optLinesEndWithLogicalOps.Size = new Size(314, 21);
		optLinesEndWithLogicalOps.TabIndex = 2;
		optLinesEndWithLogicalOps.Text = "Lines end with logical operators";
		optLinesEndWithLogicalOps.UseVisualStyleBackColor = true;

		optLinesStartWithLogicalOps.Checked = true;
		optLinesStartWithLogicalOps.Location = new Point(60, 37);
		optLinesStartWithLogicalOps.Name = "optLinesStartWithLogicalOps";
		optLinesStartWithLogicalOps.Size = new Size(314, 21);
		optLinesStartWithLogicalOps.TabIndex = 1;
		optLinesStartWithLogicalOps.TabStop = true;
		optLinesStartWithLogicalOps.Text = "Lines start with logical operators";
		optLinesStartWithLogicalOps.UseVisualStyleBackColor = true;
		optLinesStartWithLogicalOps.CheckedChanged += new EventHandler(optLinesStartWithLogicalOps_CheckedChanged);

		txtMethodsScheme.BackColor = SystemColors.Window;
		txtMethodsScheme.Font = new Font("Consolas", 7.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtMethodsScheme.Location = new Point(380, 245);
		txtMethodsScheme.Multiline = true;
		txtMethodsScheme.Name = "txtMethodsScheme";
		txtMethodsScheme.ReadOnly = true;
		txtMethodsScheme.Size = new Size(284, 68);
		txtMethodsScheme.TabIndex = 20;

		lblMethodsMinimumItems.Location = new Point(56, 344);
		lblMethodsMinimumItems.Name = "lblMethodsMinimumItems";
		lblMethodsMinimumItems.Size = new Size(318, 17);
		lblMethodsMinimumItems.TabIndex = 16;
		lblMethodsMinimumItems.Text = "Minimum number of parameters/arguments:";

		numMethodsMinimumItems.Location = new Point(380, 341);
		numMethodsMinimumItems.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
		numMethodsMinimumItems.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
		numMethodsMinimumItems.Name = "numMethodsMinimumItems";
		numMethodsMinimumItems.Size = new Size(44, 22);
		numMethodsMinimumItems.TabIndex = 17;
		numMethodsMinimumItems.Value = new decimal(new int[] { 2, 0, 0, 0 });
		numMethodsMinimumItems.ValueChanged += new EventHandler(numMethodsMinimumItems_ValueChanged);

		chkMethodsIndentClosingParenthesis.Location = new Point(83, 314);
		chkMethodsIndentClosingParenthesis.Name = "chkMethodsIndentClosingParenthesis";
		chkMethodsIndentClosingParenthesis.Size = new Size(269, 21);
		chkMethodsIndentClosingParenthesis.TabIndex = 15;
		chkMethodsIndentClosingParenthesis.Text = "Indent closing parenthesis";
		chkMethodsIndentClosingParenthesis.UseVisualStyleBackColor = true;
		chkMethodsIndentClosingParenthesis.CheckedChanged += new EventHandler(chkMethodsIndentClosingParenthesis_CheckedChanged);

		chkMethodsClosingParenthesisOnNewLine.Location = new Point(60, 292);
		chkMethodsClosingParenthesisOnNewLine.Name = "chkMethodsClosingParenthesisOnNewLine";
		chkMethodsClosingParenthesisOnNewLine.Size = new Size(314, 21);
		chkMethodsClosingParenthesisOnNewLine.TabIndex = 14;
		chkMethodsClosingParenthesisOnNewLine.Text = "Closing parenthesis on new line";
		chkMethodsClosingParenthesisOnNewLine.UseVisualStyleBackColor = true;
		chkMethodsClosingParenthesisOnNewLine.CheckedChanged += new EventHandler(chkMethodsClosingParenthesisOnNewLine_CheckedChanged);

		chkBreakMethods.Location = new Point(12, 245);
		chkBreakMethods.Name = "chkBreakMethods";
		chkBreakMethods.Size = new Size(362, 21);
		chkBreakMethods.TabIndex = 12;
		chkBreakMethods.Text = "Break methods on parameters/arguments";
		chkBreakMethods.UseVisualStyleBackColor = true;
		chkBreakMethods.CheckedChanged += new EventHandler(chkBreakMethods_CheckedChanged);

		chkBreakLINQQueriesOnKeywords.Location = new Point(12, 455);
		chkBreakLINQQueriesOnKeywords.Name = "chkBreakLINQQueriesOnKeywords";
		chkBreakLINQQueriesOnKeywords.Size = new Size(351, 21);
		chkBreakLINQQueriesOnKeywords.TabIndex = 23;
		chkBreakLINQQueriesOnKeywords.Text = "Break LINQ queries on keywords";
		chkBreakLINQQueriesOnKeywords.UseVisualStyleBackColor = true;

		chkStartLINQQueriesOnNewLine.Location = new Point(12, 433);
		chkStartLINQQueriesOnNewLine.Name = "chkStartLINQQueriesOnNewLine";
		chkStartLINQQueriesOnNewLine.Size = new Size(306, 21);
		chkStartLINQQueriesOnNewLine.TabIndex = 22;
		chkStartLINQQueriesOnNewLine.Text = "Start LINQ queries on a new line";
		chkStartLINQQueriesOnNewLine.UseVisualStyleBackColor = true;

		chkMethodsFirstItemOnNewLine.Location = new Point(59, 270);
		chkMethodsFirstItemOnNewLine.Name = "chkMethodsFirstItemOnNewLine";
		chkMethodsFirstItemOnNewLine.Size = new Size(315, 21);
		chkMethodsFirstItemOnNewLine.TabIndex = 13;
		chkMethodsFirstItemOnNewLine.Text = "First parameter/argument on new line";
		chkMethodsFirstItemOnNewLine.UseVisualStyleBackColor = true;
		chkMethodsFirstItemOnNewLine.CheckedChanged += new EventHandler(chkMethodsFirstItemOnNewLine_CheckedChanged);

		chkControlStructuresFirstConditionOnNewLine.Location = new Point(60, 88);
		chkControlStructuresFirstConditionOnNewLine.Name = "chkControlStructuresFirstConditionOnNewLine";
		chkControlStructuresFirstConditionOnNewLine.Size = new Size(295, 21);
		chkControlStructuresFirstConditionOnNewLine.TabIndex = 3;
		chkControlStructuresFirstConditionOnNewLine.Text = "First condition on new line";
		chkControlStructuresFirstConditionOnNewLine.UseVisualStyleBackColor = true;
		chkControlStructuresFirstConditionOnNewLine.CheckedChanged += new EventHandler(chkControlStructuresFirstConditionOnNewLine_CheckedChanged);

		lblControlStructuresMinimumLineLength.Location = new Point(56, 188);
		lblControlStructuresMinimumLineLength.Name = "lblControlStructuresMinimumLineLength";
		lblControlStructuresMinimumLineLength.Size = new Size(242, 17);
		lblControlStructuresMinimumLineLength.TabIndex = 8;
		lblControlStructuresMinimumLineLength.Text = "Minimum line length:";

		numControlStructuresMinimumLineLength.Increment = new decimal(new int[] { 10, 0, 0, 0 });
		numControlStructuresMinimumLineLength.Location = new Point(380, 185);
		numControlStructuresMinimumLineLength.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
		numControlStructuresMinimumLineLength.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
		numControlStructuresMinimumLineLength.Name = "numControlStructuresMinimumLineLength";
		numControlStructuresMinimumLineLength.Size = new Size(44, 22);
		numControlStructuresMinimumLineLength.TabIndex = 9;
		numControlStructuresMinimumLineLength.Value = new decimal(new int[] { 10, 0, 0, 0 });
		numControlStructuresMinimumLineLength.ValueChanged += new EventHandler(numControlStructuresMinimumLineLength_ValueChanged);

		lblMethodsMinimumLineLength.Location = new Point(56, 370);
		lblMethodsMinimumLineLength.Name = "lblMethodsMinimumLineLength";
		lblMethodsMinimumLineLength.Size = new Size(299, 17);
		lblMethodsMinimumLineLength.TabIndex = 18;
		lblMethodsMinimumLineLength.Text = "Minimum line length:";

		numMethodsMinimumLineLength.Increment = new decimal(new int[] { 10, 0, 0, 0 });
		numMethodsMinimumLineLength.Location = new Point(380, 367);
		numMethodsMinimumLineLength.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
		numMethodsMinimumLineLength.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
		numMethodsMinimumLineLength.Name = "numMethodsMinimumLineLength";
		numMethodsMinimumLineLength.Size = new Size(44, 22);
		numMethodsMinimumLineLength.TabIndex = 19;
		numMethodsMinimumLineLength.Value = new decimal(new int[] { 10, 0, 0, 0 });
		numMethodsMinimumLineLength.ValueChanged += new EventHandler(numMethodsMinimumLineLength_ValueChanged);

		panControlStructures.Controls.Add(optControlStructuresEitherCondition);
		panControlStructures.Controls.Add(optControlStructuresBothConditions);
		panControlStructures.Location = new Point(431, 150);
		panControlStructures.Name = "panControlStructures";
		panControlStructures.Size = new Size(241, 62);
		panControlStructures.TabIndex = 11;

		optControlStructuresEitherCondition.Location = new Point(12, 33);
		optControlStructuresEitherCondition.Name = "optControlStructuresEitherCondition";
		optControlStructuresEitherCondition.Size = new Size(226, 21);
		optControlStructuresEitherCondition.TabIndex = 1;
		optControlStructuresEitherCondition.Text = "Require either condition";
		optControlStructuresEitherCondition.UseVisualStyleBackColor = true;

		optControlStructuresBothConditions.Checked = true;
		optControlStructuresBothConditions.Location = new Point(12, 11);
		optControlStructuresBothConditions.Name = "optControlStructuresBothConditions";
		optControlStructuresBothConditions.Size = new Size(226, 21);
		optControlStructuresBothConditions.TabIndex = 0;
		optControlStructuresBothConditions.TabStop = true;
		optControlStructuresBothConditions.Text = "Require both conditions";
		optControlStructuresBothConditions.UseVisualStyleBackColor = true;

		panMethods.Controls.Add(optMethodsEitherCondition);
		panMethods.Controls.Add(optMethodsBothConditions);
		panMethods.Location = new Point(431, 332);
		panMethods.Name = "panMethods";
		panMethods.Size = new Size(241, 62);
		panMethods.TabIndex = 21;

		optMethodsEitherCondition.Location = new Point(12, 33);
		optMethodsEitherCondition.Name = "optMethodsEitherCondition";
		optMethodsEitherCondition.Size = new Size(226, 21);
		optMethodsEitherCondition.TabIndex = 1;
		optMethodsEitherCondition.Text = "Require either condition";
		optMethodsEitherCondition.UseVisualStyleBackColor = true;

		optMethodsBothConditions.Checked = true;
		optMethodsBothConditions.Location = new Point(12, 11);
		optMethodsBothConditions.Name = "optMethodsBothConditions";
		optMethodsBothConditions.Size = new Size(226, 21);
		optMethodsBothConditions.TabIndex = 0;
		optMethodsBothConditions.TabStop = true;
		optMethodsBothConditions.Text = "Require both conditions";
		optMethodsBothConditions.UseVisualStyleBackColor = true;

		lblDividerBeforeBreakMethods.BorderStyle = BorderStyle.Fixed3D;
		lblDividerBeforeBreakMethods.Location = new Point(12, 229);
		lblDividerBeforeBreakMethods.Name = "lblDividerBeforeBreakMethods";
		lblDividerBeforeBreakMethods.Size = new Size(652, 2);
		lblDividerBeforeBreakMethods.TabIndex = 34;

		lblDividerBeforeLinq.BorderStyle = BorderStyle.Fixed3D;
		lblDividerBeforeLinq.Location = new Point(12, 414);
		lblDividerBeforeLinq.Name = "lblDividerBeforeLinq";
		lblDividerBeforeLinq.Size = new Size(652, 2);
		lblDividerBeforeLinq.TabIndex = 35;

		AcceptButton = cmdOK;
		AutoScaleDimensions = new SizeF(120F, 120F);
		AutoScaleMode = AutoScaleMode.Dpi;
		BackColor = SystemColors.Control;
		CancelButton = cmdCancel;
		ClientSize = new Size(676, 507);
		Controls.Add(lblDividerBeforeLinq);
		Controls.Add(lblDividerBeforeBreakMethods);
		Controls.Add(panMethods);
		Controls.Add(panControlStructures);
		Controls.Add(lblMethodsMinimumLineLength);
		Controls.Add(numMethodsMinimumLineLength);
		Controls.Add(lblControlStructuresMinimumLineLength);
		Controls.Add(numControlStructuresMinimumLineLength);
		Controls.Add(chkControlStructuresFirstConditionOnNewLine);
		Controls.Add(chkMethodsFirstItemOnNewLine);
		Controls.Add(chkStartLINQQueriesOnNewLine);
		Controls.Add(chkBreakLINQQueriesOnKeywords);
		Controls.Add(txtMethodsScheme);
		Controls.Add(lblMethodsMinimumItems);
		Controls.Add(numMethodsMinimumItems);
		Controls.Add(chkMethodsIndentClosingParenthesis);
		Controls.Add(chkMethodsClosingParenthesisOnNewLine);
		Controls.Add(chkBreakMethods);
		Controls.Add(txtControlHeadersScheme);
		Controls.Add(lblControlStructuresMinimumConditions);
		Controls.Add(numControlStructuresMinimumConditions);
		Controls.Add(chkControlStructuresIndentClosingParenthesis);
		Controls.Add(chkControlStructuresClosingParenthesisOnNewLine);
		Controls.Add(chkBreakControlStructures);
		Controls.Add(optLinesEndWithLogicalOps);
		Controls.Add(optLinesStartWithLogicalOps);
		Controls.Add(cmdCancel);
		Controls.Add(cmdOK);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		HelpButton = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "frmNewLineOptions";
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		Text = "New Line Options";
		HelpButtonClicked += new CancelEventHandler(frmNewLineOptions_HelpButtonClicked);

		((System.ComponentModel.ISupportInitialize)numControlStructuresMinimumConditions).EndInit();
		((System.ComponentModel.ISupportInitialize)numMethodsMinimumItems).EndInit();
		((System.ComponentModel.ISupportInitialize)numControlStructuresMinimumLineLength).EndInit();
		((System.ComponentModel.ISupportInitialize)numMethodsMinimumLineLength).EndInit();
		panControlStructures.ResumeLayout(false);
		panMethods.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();

	}

	/// <summary>
	/// Enables the section first, then overrides two controls that EnableControlHeaderOptions has
	/// just set.
	/// </summary>
	private void chkBreakControlStructures_CheckedChanged(object sender, EventArgs e)
	{

		EnableControlHeaderOptions(chkBreakControlStructures.Checked);

		if (chkBreakControlStructures.Checked)
		{
			// Each time breaking is turned on, the operator placement resets to "start", whatever
			// was chosen before.
			optLinesStartWithLogicalOps.Checked = true;

			chkControlStructuresIndentClosingParenthesis.Enabled = false;
		}

		UpdateControlHeadersScheme();

	}

	private void chkControlStructuresFirstConditionOnNewLine_CheckedChanged(object sender, EventArgs e)
	{

		UpdateControlHeadersScheme();

	}

	/// <summary>
	/// The indent checkbox is enabled only while the closing-parenthesis checkbox is checked.
	/// </summary>
	private void chkControlStructuresClosingParenthesisOnNewLine_CheckedChanged(object sender, EventArgs e)
	{

		chkControlStructuresIndentClosingParenthesis.Enabled = chkControlStructuresClosingParenthesisOnNewLine.Checked;

		UpdateControlHeadersScheme();

	}

	/// <summary>
	/// Choosing "end" unchecks this radio, so this one handler catches a change in either direction
	/// of the pair.
	/// </summary>
	private void optLinesStartWithLogicalOps_CheckedChanged(object sender, EventArgs e)
	{

		UpdateControlHeadersScheme();

	}

	private void chkControlStructuresIndentClosingParenthesis_CheckedChanged(object sender, EventArgs e)
	{

		UpdateControlHeadersScheme();

	}

	private void numControlStructuresMinimumConditions_ValueChanged(object sender, EventArgs e)
	{

		UpdateControlHeadersScheme();

	}

	private void numControlStructuresMinimumLineLength_ValueChanged(object sender, EventArgs e)
	{

		UpdateControlHeadersScheme();

	}

	/// <summary>
	/// Same pattern as control structures: enable everything, then disable indent until the
	/// closing-parenthesis checkbox changes again.
	/// </summary>
	private void chkBreakMethods_CheckedChanged(object sender, EventArgs e)
	{

		EnableMethodOptions(chkBreakMethods.Checked);

		if (chkBreakMethods.Checked)
			chkMethodsIndentClosingParenthesis.Enabled = false;

		UpdateMethodsScheme();

	}

	private void chkMethodsFirstItemOnNewLine_CheckedChanged(object sender, EventArgs e)
	{

		UpdateMethodsScheme();

	}

	private void chkMethodsClosingParenthesisOnNewLine_CheckedChanged(object sender, EventArgs e)
	{

		chkMethodsIndentClosingParenthesis.Enabled = chkMethodsClosingParenthesisOnNewLine.Checked;

		UpdateMethodsScheme();

	}

	private void chkMethodsIndentClosingParenthesis_CheckedChanged(object sender, EventArgs e)
	{

		UpdateMethodsScheme();

	}

	private void numMethodsMinimumItems_ValueChanged(object sender, EventArgs e)
	{

		UpdateMethodsScheme();

	}

	private void numMethodsMinimumLineLength_ValueChanged(object sender, EventArgs e)
	{

		UpdateMethodsScheme();

	}

	/// <summary>
	/// Each flag is true only inside the constructor while its section's controls are being set;
	/// the Update methods return early while it is set.
	/// </summary>
	private bool loadingControlHeaders, loadingMethods;

	private TextBox txtControlHeadersScheme;
	private Label lblControlStructuresMinimumConditions;
	private NumericUpDown numControlStructuresMinimumConditions;
	private CheckBox chkControlStructuresIndentClosingParenthesis;
	private CheckBox chkControlStructuresClosingParenthesisOnNewLine;
	private CheckBox chkBreakControlStructures;
	private RadioButton optLinesEndWithLogicalOps;
	private TextBox txtMethodsScheme;
	private Label lblMethodsMinimumItems;
	private NumericUpDown numMethodsMinimumItems;
	private CheckBox chkMethodsIndentClosingParenthesis;
	private CheckBox chkMethodsClosingParenthesisOnNewLine;
	private CheckBox chkBreakMethods;
	private CheckBox chkBreakLINQQueriesOnKeywords;
	private CheckBox chkStartLINQQueriesOnNewLine;
	private CheckBox chkMethodsFirstItemOnNewLine;
	private CheckBox chkControlStructuresFirstConditionOnNewLine;
	private Label lblControlStructuresMinimumLineLength;
	private NumericUpDown numControlStructuresMinimumLineLength;
	private Label lblMethodsMinimumLineLength;
	private NumericUpDown numMethodsMinimumLineLength;
	private Panel panControlStructures;
	private RadioButton optControlStructuresEitherCondition;
	private RadioButton optControlStructuresBothConditions;
	private Panel panMethods;
	private RadioButton optMethodsEitherCondition;
	private RadioButton optMethodsBothConditions;
	private Label lblDividerBeforeBreakMethods;
	private Label lblDividerBeforeLinq;
	private RadioButton optLinesStartWithLogicalOps;

	System.ComponentModel.IContainer components;

	private Button cmdCancel;
	private Button cmdOK;

}
