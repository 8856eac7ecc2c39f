/*
 * Lets the user edit the program's custom find/replace rules in a list view, which serves as a
 * working copy until OK is pressed. The constructor fills the list from
 * CustomStringReplacements.Replacements. The add, edit, delete and move handlers change only list
 * rows, and the Edit/Delete and Up/Down buttons are re-enabled after each change. OK rewrites
 * TorbeLio.StringReplacementsList from the rows in their current order and then calls
 * CustomStringReplacements.Reload. Cancel closes without touching that list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

internal class frmCustomStringReplacements : System.Windows.Forms.Form
{
	/// <summary>
	/// Indexes into a row's SubItems. The order must match both the column headers added in
	/// InitializeComponent and the order of cells written in AddListItem. Index 0 is the item's own
	/// Text, which holds the Active cell.
	/// </summary>
	private enum Column
	{
		ActiveColumn,
		RegexColumn,
		FindTextColumn,
		ReplacementTextColumn,
		TimingColumn,
		MatchCaseColumn,
		MatchWholeWordColumn,
		MatchInCommentsColumn,
		MatchInStringLiteralsColumn
	}
	/// <summary>
	/// The Timing cell's text is also its stored value. Both readers compare it against
	/// PostConversionText, so any other text reads back as pre-conversion.
	/// </summary>
	private const string PostConversionText = "Post-conversion", PreConversionText = "Pre-conversion";
	private ListViewColumnAutoSizer columnAutoSizer;
	/// <summary>
	/// Set once the form has been shown, so that resizes during construction and layout restore do
	/// not trigger column auto-sizing.
	/// </summary>
	private bool shown;
	private System.Windows.Forms.ListView lsvReplacements;
	private System.Windows.Forms.ColumnHeader chActiveHeader;
	private System.Windows.Forms.ColumnHeader chRegexHeader;
	private System.Windows.Forms.ColumnHeader chFindTextHeader;
	private System.Windows.Forms.ColumnHeader chReplacementTextHeader;
	private System.Windows.Forms.ColumnHeader chTimingHeader;
	private System.Windows.Forms.ColumnHeader chMatchCaseHeader;
	private System.Windows.Forms.ColumnHeader chMatchWholeWordHeader;
	private System.Windows.Forms.ColumnHeader chInCommentsHeader;
	private System.Windows.Forms.ColumnHeader chInStringLiteralsHeader;
	private System.Windows.Forms.Button cmdEditCustomReplacement;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Button cmdDown;
	private System.Windows.Forms.Button cmdUp;
	private System.Windows.Forms.Button cmdDeleteCustomReplacement;
	private System.Windows.Forms.Button cmdAddCustomReplacement;
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;

	/// <summary>
	/// The auto-sizer is created after InitializeComponent because it needs lsvReplacements to
	/// exist. Nothing is selected yet, so the final two calls leave the edit and move buttons
	/// disabled.
	/// </summary>
	public frmCustomStringReplacements() : base()
	{
		InitializeComponent();

		columnAutoSizer = new ListViewColumnAutoSizer(lsvReplacements, this);
		FormLayoutSettings.Restore(this);

		foreach (CustomStringReplacement replacement in CustomStringReplacements.Replacements)
			AddListItem(replacement);

		UpdateEditButtons();
		UpdateMoveButtons();
	}

	/// <summary>
	/// Writes one row, with booleans shown as "Yes"/"No". The readers test for exactly "Yes", so
	/// these literals must stay in step with them.
	/// </summary>
	private void AddListItem(CustomStringReplacement replacement)
	{
		System.Windows.Forms.ListViewItem li = new System.Windows.Forms.ListViewItem();

		li.Text = (replacement.Active ? "Yes" : "No");

		li.SubItems.Add(replacement.IsRegex ? "Yes" : "No");
		li.SubItems.Add(replacement.FindText);
		li.SubItems.Add(replacement.ReplacementText);
		li.SubItems.Add(replacement.PostConversion ? PostConversionText : PreConversionText);
		li.SubItems.Add(replacement.MatchCase ? "Yes" : "No");
		li.SubItems.Add(replacement.MatchWholeWord ? "Yes" : "No");
		li.SubItems.Add(replacement.InComments ? "Yes" : "No");
		li.SubItems.Add(replacement.InStringLiterals ? "Yes" : "No");

		lsvReplacements.Items.Add(li);
	}

	/// <summary>
	/// Moving is allowed only with one selected row that has room to move. With 3 rows and row 2
	/// selected, Up is enabled (2 &gt; 0) and Down is not (2 &lt; 2 fails).
	/// </summary>
	private void UpdateMoveButtons()
	{
		cmdUp.Enabled = (lsvReplacements.SelectedItems.Count == 1 && lsvReplacements.SelectedItems[0].Index > 0);
		cmdDown.Enabled = (lsvReplacements.SelectedItems.Count == 1 && lsvReplacements.SelectedItems[0].Index < lsvReplacements.Items.Count - 1);
	}

	/// <summary>
	/// Removes the row and reinserts it one slot lower. With 3 rows and row 1 selected, removal
	/// leaves 2 rows and the insert at index 2 puts it last. Any exception is swallowed, so the
	/// list is left as it stood.
	/// </summary>
	private void cmdDown_Click(object sender, EventArgs e)
	{
		try
		{
			if (lsvReplacements.SelectedItems.Count == 1)
			{
				System.Windows.Forms.ListViewItem item = lsvReplacements.SelectedItems[0];
				int index = item.Index;
				lsvReplacements.Items.RemoveAt(item.Index);
				lsvReplacements.Items.Insert(index + 1, item);

				UpdateMoveButtons();
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Mirrors cmdDown_Click with index - 1. UpdateMoveButtons keeps Up disabled at row 0, so no
	/// negative index is reached from the button.
	/// </summary>
	private void cmdUp_Click(object sender, EventArgs e)
	{
		try
		{
			if (lsvReplacements.SelectedItems.Count == 1)
			{
				System.Windows.Forms.ListViewItem item = lsvReplacements.SelectedItems[0];
				int index = item.Index;
				lsvReplacements.Items.RemoveAt(item.Index);
				lsvReplacements.Items.Insert(index - 1, item);

				UpdateMoveButtons();
			}
		}
		catch (Exception)
		{
		}
	}

	private void UpdateEditButtons()
	{
		cmdEditCustomReplacement.Enabled = (lsvReplacements.SelectedItems.Count == 1);
		cmdDeleteCustomReplacement.Enabled = (lsvReplacements.SelectedItems.Count == 1);
	}

	/// <summary>
	/// Starts from a blank, active, post-conversion rule and passes it by ref, so the dialog's
	/// edited values come back in the same variable. The result is checked as soon as the
	/// constructor returns, and a row is added only on OK.
	/// </summary>
	private void cmdAddCustomReplacement_Click(object sender, EventArgs e)
	{
		CustomStringReplacement replacement = new CustomStringReplacement("", "", true, true, false, false, false, false, false);

		frmAddEditCustomReplacement addEditReplacementForm = new frmAddEditCustomReplacement(this, ref replacement);
		if (addEditReplacementForm.DialogResult == System.Windows.Forms.DialogResult.OK)
		{
			AddListItem(replacement);

			UpdateEditButtons();
			UpdateMoveButtons();
		}
	}

	private void cmdEditCustomReplacement_Click(object sender, EventArgs e)
	{
		EditSelectedReplacement();
	}

	private void lsvReplacements_DoubleClick(object sender, EventArgs e)
	{
		EditSelectedReplacement();
	}

	/// <summary>
	/// Rebuilds a CustomStringReplacement from the row's cell text, since rows keep no reference to
	/// the original objects. On OK it writes every cell back in place, so the row keeps its
	/// position.
	/// </summary>
	private void EditSelectedReplacement()
	{
		if (lsvReplacements.SelectedItems.Count == 1)
		{
			System.Windows.Forms.ListViewItem item = lsvReplacements.SelectedItems[0];

			string findText = item.SubItems[(int) Column.FindTextColumn].Text;
			string replacementText = item.SubItems[(int) Column.ReplacementTextColumn].Text;

			bool active = (item.SubItems[(int) Column.ActiveColumn].Text == "Yes");
			bool postConversion = (item.SubItems[(int) Column.TimingColumn].Text == PostConversionText);
			bool caseSensitive = (item.SubItems[(int) Column.MatchCaseColumn].Text == "Yes");
			bool regex = (item.SubItems[(int) Column.RegexColumn].Text == "Yes");
			bool wholeWord = (item.SubItems[(int) Column.MatchWholeWordColumn].Text == "Yes");
			bool inComments = (item.SubItems[(int) Column.MatchInCommentsColumn].Text == "Yes");
			bool inStringLiterals = (item.SubItems[(int) Column.MatchInStringLiteralsColumn].Text == "Yes");

			CustomStringReplacement replacement = new CustomStringReplacement(findText, replacementText, active, postConversion, caseSensitive, wholeWord, inComments, inStringLiterals, regex);

			frmAddEditCustomReplacement addEditReplacementForm = new frmAddEditCustomReplacement(this, ref replacement);
			if (addEditReplacementForm.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				item.Text = (replacement.Active ? "Yes" : "No");
				item.SubItems[(int) Column.RegexColumn].Text = (replacement.IsRegex ? "Yes" : "No");
				item.SubItems[(int) Column.FindTextColumn].Text = replacement.FindText;
				item.SubItems[(int) Column.ReplacementTextColumn].Text = replacement.ReplacementText;
				item.SubItems[(int) Column.TimingColumn].Text = (replacement.PostConversion ? PostConversionText : PreConversionText);
				item.SubItems[(int) Column.MatchCaseColumn].Text = (replacement.MatchCase ? "Yes" : "No");
				item.SubItems[(int) Column.MatchWholeWordColumn].Text = (replacement.MatchWholeWord ? "Yes" : "No");
				item.SubItems[(int) Column.MatchInCommentsColumn].Text = (replacement.InComments ? "Yes" : "No");
				item.SubItems[(int) Column.MatchInStringLiteralsColumn].Text = (replacement.InStringLiterals ? "Yes" : "No");
			}
		}
	}

	private void cmdDeleteCustomReplacement_Click(object sender, EventArgs e)
	{
		if (lsvReplacements.SelectedItems.Count == 1)
		{
			lsvReplacements.SelectedItems[0].Remove();

			UpdateEditButtons();
			UpdateMoveButtons();
		}
	}

	private void lsvReplacements_SelectedIndexChanged(object sender, EventArgs e)
	{
		UpdateEditButtons();
		UpdateMoveButtons();
	}

	/// <summary>
	/// Clears the shared list and re-adds one entry per row in display order, so the Up/Down order
	/// becomes the stored order. The find text is the key, and the value packs the remaining
	/// fields.
	/// </summary>
	private void cmdOK_Click(object sender, EventArgs e)
	{
		TorbeLio.StringReplacementsList.Clear();

		for (int h = 0; h < lsvReplacements.Items.Count; h++)
		{
			System.Windows.Forms.ListViewItem item = lsvReplacements.Items[h];

			string findText = item.SubItems[(int) Column.FindTextColumn].Text;
			string replacementText = item.SubItems[(int) Column.ReplacementTextColumn].Text;

			bool active = (item.SubItems[(int) Column.ActiveColumn].Text == "Yes");
			bool postConversion = (item.SubItems[(int) Column.TimingColumn].Text == PostConversionText);
			bool caseSensitive = (item.SubItems[(int) Column.MatchCaseColumn].Text == "Yes");
			bool wholeWord = (item.SubItems[(int) Column.MatchWholeWordColumn].Text == "Yes");
			bool inComments = (item.SubItems[(int) Column.MatchInCommentsColumn].Text == "Yes");
			bool inStringLiterals = (item.SubItems[(int) Column.MatchInStringLiteralsColumn].Text == "Yes");
			bool regex = (item.SubItems[(int) Column.RegexColumn].Text == "Yes");

			// Fields are joined with '@' in a fixed order: replacement text, then active, timing,
			// match case, whole word, comments, string literals and regex. Any '@' in the
			// replacement text is swapped for a fixed token first. For example, replacement "x"
			// with only Active and post-conversion set gives
			// "x@true@true@false@false@false@false@false".
			string kvpTheReplacementText =
				replacementText.Replace("@", "TorvoRo") + "@" +
				active.ToString().ToLower() + "@" +
				postConversion.ToString().ToLower() + "@" +
				caseSensitive.ToString().ToLower() + "@" +
				wholeWord.ToString().ToLower() + "@" +
				inComments.ToString().ToLower() + "@" +
				inStringLiterals.ToString().ToLower() + "@" +
				regex.ToString().ToLower();

			TorbeLio.StringReplacementsList.Add(new System.Collections.Generic.KeyValuePair<string, string>(findText, kvpTheReplacementText));
		}

		// Rebuilds the in-memory replacements from the list just written.
		CustomStringReplacements.Reload();

		this.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.Close();
	}

	/// <summary>
	/// The shared list was never changed, so all edits in the rows are discarded. cmdCancel's
	/// DialogResult is Cancel.
	/// </summary>
	private void cmdCancel_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
			if (components != null)
				components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		cmdDown = new System.Windows.Forms.Button();
		cmdUp = new System.Windows.Forms.Button();
		cmdDeleteCustomReplacement = new System.Windows.Forms.Button();
		cmdAddCustomReplacement = new System.Windows.Forms.Button();
		cmdCancel = new System.Windows.Forms.Button();
		cmdOK = new System.Windows.Forms.Button();
		lsvReplacements = new System.Windows.Forms.ListView();
		chActiveHeader = new System.Windows.Forms.ColumnHeader();
		chRegexHeader = new System.Windows.Forms.ColumnHeader();
		chFindTextHeader = new System.Windows.Forms.ColumnHeader();
		chReplacementTextHeader = new System.Windows.Forms.ColumnHeader();
		chTimingHeader = new System.Windows.Forms.ColumnHeader();
		chMatchCaseHeader = new System.Windows.Forms.ColumnHeader();
		chMatchWholeWordHeader = new System.Windows.Forms.ColumnHeader();
		chInCommentsHeader = new System.Windows.Forms.ColumnHeader();
		chInStringLiteralsHeader = new System.Windows.Forms.ColumnHeader();
		cmdEditCustomReplacement = new System.Windows.Forms.Button();
		this.SuspendLayout();
		//
		//cmdDown
		//
		cmdDown.Anchor = (System.Windows.Forms.AnchorStyles) ((int) System.Windows.Forms.AnchorStyles.Bottom | (int) System.Windows.Forms.AnchorStyles.Left);
		cmdDown.Location = new System.Drawing.Point(372, 252);
		cmdDown.Name = "cmdDown";
		cmdDown.Size = new System.Drawing.Size(55, 26);
		cmdDown.TabIndex = 6;
		cmdDown.Text = "Do&wn";
		cmdDown.UseVisualStyleBackColor = true;
		cmdDown.Click += new System.EventHandler(cmdDown_Click);
		//
		//cmdUp
		//
		cmdUp.Anchor = (System.Windows.Forms.AnchorStyles) ((int) System.Windows.Forms.AnchorStyles.Bottom | (int) System.Windows.Forms.AnchorStyles.Left);
		cmdUp.Location = new System.Drawing.Point(314, 252);
		cmdUp.Name = "cmdUp";
		cmdUp.Size = new System.Drawing.Size(55, 26);
		cmdUp.TabIndex = 5;
		cmdUp.Text = "&Up";
		cmdUp.UseVisualStyleBackColor = true;
		cmdUp.Click += new System.EventHandler(cmdUp_Click);
		//
		//cmdDeleteCustomReplacement
		//
		cmdDeleteCustomReplacement.Anchor = (System.Windows.Forms.AnchorStyles) ((int) System.Windows.Forms.AnchorStyles.Bottom | (int) System.Windows.Forms.AnchorStyles.Left);
		cmdDeleteCustomReplacement.Location = new System.Drawing.Point(174, 252);
		cmdDeleteCustomReplacement.Name = "cmdDeleteCustomReplacement";
		cmdDeleteCustomReplacement.Size = new System.Drawing.Size(75, 26);
		cmdDeleteCustomReplacement.TabIndex = 4;
		cmdDeleteCustomReplacement.Text = "&Delete";
		cmdDeleteCustomReplacement.UseVisualStyleBackColor = true;
		cmdDeleteCustomReplacement.Click += new System.EventHandler(cmdDeleteCustomReplacement_Click);
		//
		//cmdAddCustomReplacment
		//
		cmdAddCustomReplacement.Anchor = (System.Windows.Forms.AnchorStyles) ((int) System.Windows.Forms.AnchorStyles.Bottom | (int) System.Windows.Forms.AnchorStyles.Left);
		cmdAddCustomReplacement.Location = new System.Drawing.Point(12, 252);
		cmdAddCustomReplacement.Name = "cmdAddCustomReplacment";
		cmdAddCustomReplacement.Size = new System.Drawing.Size(75, 26);
		cmdAddCustomReplacement.TabIndex = 2;
		cmdAddCustomReplacement.Text = "&Add...";
		cmdAddCustomReplacement.UseVisualStyleBackColor = true;
		cmdAddCustomReplacement.Click += new System.EventHandler(this.cmdAddCustomReplacement_Click);
		//
		//cmdCancel
		//
		cmdCancel.Anchor = (System.Windows.Forms.AnchorStyles) ((int) System.Windows.Forms.AnchorStyles.Bottom | (int) System.Windows.Forms.AnchorStyles.Right);
		cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cmdCancel.Location = new System.Drawing.Point(615, 287);
		cmdCancel.Name = "cmdCancel";
		cmdCancel.Size = new System.Drawing.Size(75, 26);
		cmdCancel.TabIndex = 8;
		cmdCancel.Text = "Cancel";
		cmdCancel.UseVisualStyleBackColor = true;
		cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
		//
		//cmdOK
		//
		cmdOK.Anchor = (System.Windows.Forms.AnchorStyles) ((int) System.Windows.Forms.AnchorStyles.Bottom | (int) System.Windows.Forms.AnchorStyles.Right);
		cmdOK.Location = new System.Drawing.Point(535, 287);
		cmdOK.Name = "cmdOK";
		cmdOK.Size = new System.Drawing.Size(75, 26);
		cmdOK.TabIndex = 7;
		cmdOK.Text = "OK";
		cmdOK.UseVisualStyleBackColor = true;
		cmdOK.Click += new System.EventHandler(cmdOK_Click);
		//
		//lsvReplacements
		//
		lsvReplacements.Activation = System.Windows.Forms.ItemActivation.OneClick;
		lsvReplacements.Anchor = (System.Windows.Forms.AnchorStyles) ((int) System.Windows.Forms.AnchorStyles.Top | (int) System.Windows.Forms.AnchorStyles.Bottom | (int) System.Windows.Forms.AnchorStyles.Left | (int) System.Windows.Forms.AnchorStyles.Right);
		lsvReplacements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			chActiveHeader,
			chRegexHeader,
			chFindTextHeader,
			chReplacementTextHeader,
			chTimingHeader,
			chMatchCaseHeader,
			chMatchWholeWordHeader,
			chInCommentsHeader,
			chInStringLiteralsHeader
		});
		lsvReplacements.FullRowSelect = true;
		lsvReplacements.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		lsvReplacements.HideSelection = false;
		lsvReplacements.Location = new System.Drawing.Point(12, 12);
		lsvReplacements.MultiSelect = false;
		lsvReplacements.Name = "lsvReplacements";
		lsvReplacements.ShowItemToolTips = true;
		lsvReplacements.Size = new System.Drawing.Size(678, 232);
		lsvReplacements.TabIndex = 1;
		lsvReplacements.UseCompatibleStateImageBehavior = false;
		lsvReplacements.View = System.Windows.Forms.View.Details;
		lsvReplacements.SelectedIndexChanged += new System.EventHandler(this.lsvReplacements_SelectedIndexChanged);
		lsvReplacements.DoubleClick += new System.EventHandler(lsvReplacements_DoubleClick);
		//
		//chActiveHeader
		//
		chActiveHeader.Text = "Active";
		chActiveHeader.Width = 50;
		//
		//chRegexHeader
		//
		chRegexHeader.Text = "Regex";
		chRegexHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		//
		//chFindTextHeader
		//
		chFindTextHeader.Text = "Find Term";
		chFindTextHeader.Width = 150;
		//
		//chReplacementTextHeader
		//
		chReplacementTextHeader.Text = "Replacement Term";
		chReplacementTextHeader.Width = 150;
		//
		//chTimingHeader
		//
		chTimingHeader.Text = "Timing";
		chTimingHeader.Width = 110;
		//
		//chMatchCaseHeader
		//
		chMatchCaseHeader.Text = "Match Case";
		chMatchCaseHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		chMatchCaseHeader.Width = 85;
		//
		//chMatchWholeWordHeader
		//
		chMatchWholeWordHeader.Text = "Match Whole Word";
		chMatchWholeWordHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		chMatchWholeWordHeader.Width = 130;
		//
		//chInCommentsHeader
		//
		chInCommentsHeader.Text = "Include Comments";
		chInCommentsHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		chInCommentsHeader.Width = 125;
		//
		//chInStringLiteralsHeader
		//
		chInStringLiteralsHeader.Text = "Include String Literals";
		chInStringLiteralsHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		chInStringLiteralsHeader.Width = 140;
		//
		//cmdEditCustomReplacement
		//
		cmdEditCustomReplacement.Anchor = (System.Windows.Forms.AnchorStyles) ((int) System.Windows.Forms.AnchorStyles.Bottom | (int) System.Windows.Forms.AnchorStyles.Left);
		cmdEditCustomReplacement.Location = new System.Drawing.Point(93, 252);
		cmdEditCustomReplacement.Name = "cmdEditCustomReplacement";
		cmdEditCustomReplacement.Size = new System.Drawing.Size(75, 26);
		cmdEditCustomReplacement.TabIndex = 3;
		cmdEditCustomReplacement.Text = "&Edit...";
		cmdEditCustomReplacement.UseVisualStyleBackColor = true;
		cmdEditCustomReplacement.Click += new System.EventHandler(cmdEditCustomReplacement_Click);
		//
		//frmCustomStringReplacements
		//
		this.AcceptButton = cmdOK;
		this.AutoScaleDimensions = new System.Drawing.SizeF(120.0f, 120.0f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = cmdCancel;
		this.ClientSize = new System.Drawing.Size(702, 322);
		this.Controls.Add(cmdEditCustomReplacement);
		this.Controls.Add(lsvReplacements);
		this.Controls.Add(cmdCancel);
		this.Controls.Add(cmdOK);
		this.Controls.Add(cmdDown);
		this.Controls.Add(cmdUp);
		this.Controls.Add(cmdDeleteCustomReplacement);
		this.Controls.Add(cmdAddCustomReplacement);
		this.HelpButton = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(619, 278);
		this.Name = "frmCustomStringReplacements";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Custom String Replacements";
		this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmCustomStringReplacements_HelpButtonClicked);
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmCustomStringReplacements_FormClosing);
		this.Load += new System.EventHandler(frmCustomStringReplacements_Load);
		this.Shown += new System.EventHandler(frmCustomStringReplacements_Shown);
		this.Resize += new System.EventHandler(this.frmCustomStringReplacements_Resize);
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Runs on every close, whether by OK or Cancel, so the window layout is saved either way.
	/// </summary>
	private void frmCustomStringReplacements_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
	{
		FormLayoutSettings.Save(this);
	}

	/// <summary>
	/// Setting Cancel keeps the standard context-help mode from starting after the online help
	/// opens.
	/// </summary>
	private void frmCustomStringReplacements_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
	{
		OnlineHelp.Show(OnlineHelp.BaseUrl + "#custom-string-replacements");
		e.Cancel = true;
	}

	private void frmCustomStringReplacements_Shown(object sender, EventArgs e)
	{
		shown = true;
	}

	/// <summary>
	/// The null check covers any Resize that fires before the constructor assigns the auto-sizer.
	/// </summary>
	private void frmCustomStringReplacements_Resize(object sender, EventArgs e)
	{
		if (shown && columnAutoSizer != null)
			columnAutoSizer.ResizeColumns();
	}

	/// <summary>
	/// Sizes the columns once before the first display, since Resize skips sizing until shown is
	/// set.
	/// </summary>
	private void frmCustomStringReplacements_Load(object sender, EventArgs e)
	{
		if (columnAutoSizer != null)
			columnAutoSizer.ResizeColumns();
	}
}
