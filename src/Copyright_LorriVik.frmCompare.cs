/*
 * Shows an original source file beside its converted counterpart in a modal dialog, with the file
 * picked from a drop-down of paired paths. Choosing an entry reads both files at the same list
 * index into the two panes, colorizing the converted text, and switches on the find and scroll
 * menu items. Each pane's font is restored from saved settings on load and saved again when
 * changed from its context menu. Find commands go through the shared FindHelper, whose active text
 * box follows whichever pane last got focus.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

class frmCompare : Form
{

	#region  Constructor 

	/// <summary>
	/// The two lists are paired by index: the combo box lists only the originals, and its selected
	/// index is also used to read convertedFilesList, so that list needs at least as many entries.
	/// </summary>
	public frmCompare(Form owner, List<string> originalFilesList, List<string> convertedFilesList, bool projectModeValue, bool colorizeTypesValue)
	{
		InitializeComponent();
		originalFiles = originalFilesList;
		convertedFiles = convertedFilesList;
		projectMode = projectModeValue;
		colorizeTypes = colorizeTypesValue;
		for (int c = 0; c < originalFilesList.Count; c++)
			cboFiles.Items.Add(originalFilesList[c]);
		// Find and scroll items stay disabled until a file is selected, because both panes are
		// empty until then.
		mnuSourceFind.Enabled = false;
		mnuSourceFindAgain.Enabled = false;
		mnuTargetFind.Enabled = false;
		mnuTargetFindAgain.Enabled = false;
		mnuScrollConvertedCode.Enabled = false;
		mnuScrollOriginalCode.Enabled = false;
		// ShowDialog runs the form modally, so the constructor does not return until the dialog
		// closes. The fields must be set before this call because the event handlers run during
		// it.
		ShowDialog(owner);
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	#endregion

	#region  Designer Code

	/// <summary>
	/// Set by the Shown event and checked in frmCompare_Resize, so the split is not reset by
	/// resizes that happen before the form is first displayed.
	/// </summary>
	private bool isShown;
	
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.ComboBox cboFiles;
	private System.Windows.Forms.RichTextBox txtOriginal;
	private System.Windows.Forms.RichTextBox txtConverted;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label lblConverted;
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.panel1 = new System.Windows.Forms.Panel();
		this.lblConverted = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.cboFiles = new System.Windows.Forms.ComboBox();
		this.txtOriginal = new System.Windows.Forms.RichTextBox();
		this.ctxSourceMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.mnuSourceFind = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuSourceFindAgain = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuScrollConvertedCode = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.mnuOriginalCodeFont = new System.Windows.Forms.ToolStripMenuItem();
		this.splVertical = new System.Windows.Forms.Splitter();
		this.txtConverted = new System.Windows.Forms.RichTextBox();
		this.ctxTargetMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.mnuTargetFind = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuTargetFindAgain = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuScrollOriginalCode = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
		this.mnuConvertedCodeFont = new System.Windows.Forms.ToolStripMenuItem();
		this.panel1.SuspendLayout();
		this.ctxSourceMenu.SuspendLayout();
		this.ctxTargetMenu.SuspendLayout();
		this.SuspendLayout();
		// 
		// panel1
		// 
		this.panel1.Controls.Add(this.lblConverted);
		this.panel1.Controls.Add(this.label2);
		this.panel1.Controls.Add(this.label1);
		this.panel1.Controls.Add(this.cboFiles);
		this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
		this.panel1.Location = new System.Drawing.Point(0, 0);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(732, 70);
		this.panel1.TabIndex = 42;
		// 
		// lblConverted
		// 
		this.lblConverted.Location = new System.Drawing.Point(364, 47);
		this.lblConverted.Name = "lblConverted";
		this.lblConverted.Size = new System.Drawing.Size(165, 17);
		this.lblConverted.TabIndex = 4;
		this.lblConverted.Text = "&Converted code:";
		// 
		// label2
		// 
		this.label2.Location = new System.Drawing.Point(8, 47);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(130, 17);
		this.label2.TabIndex = 2;
		this.label2.Text = "&Original code:";
		// 
		// label1
		// 
		this.label1.Location = new System.Drawing.Point(8, 12);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(155, 17);
		this.label1.TabIndex = 0;
		this.label1.Text = "Original &files:";
		// 
		// cboFiles
		// 
		this.cboFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.cboFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cboFiles.DropDownWidth = 551;
		this.cboFiles.Location = new System.Drawing.Point(169, 10);
		this.cboFiles.Name = "cboFiles";
		this.cboFiles.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.cboFiles.Size = new System.Drawing.Size(551, 24);
		this.cboFiles.TabIndex = 1;
		this.cboFiles.SelectedIndexChanged += cboFiles_SelectedIndexChanged;
		// 
		// txtOriginal
		// 
		this.txtOriginal.BackColor = System.Drawing.Color.White;
		this.txtOriginal.ContextMenuStrip = this.ctxSourceMenu;
		this.txtOriginal.DetectUrls = false;
		this.txtOriginal.Dock = System.Windows.Forms.DockStyle.Left;
		this.txtOriginal.Font = new System.Drawing.Font("Consolas", 10.2f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
		this.txtOriginal.HideSelection = false;
		this.txtOriginal.Location = new System.Drawing.Point(0, 70);
		this.txtOriginal.MaxLength = 2000000;
		this.txtOriginal.Name = "txtOriginal";
		this.txtOriginal.ReadOnly = true;
		this.txtOriginal.Size = new System.Drawing.Size(356, 403);
		this.txtOriginal.TabIndex = 3;
		this.txtOriginal.Text = "";
		this.txtOriginal.WordWrap = false;
		this.txtOriginal.Enter += txtOriginal_Enter;
		// 
		// ctxSourceMenu
		// 
		this.ctxSourceMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
		this.ctxSourceMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.mnuSourceFind, this.mnuSourceFindAgain, this.mnuScrollConvertedCode, this.toolStripSeparator1, this.mnuOriginalCodeFont});
		this.ctxSourceMenu.Name = "ctxSourceMenu";
		this.ctxSourceMenu.Size = new System.Drawing.Size(392, 106);
		// 
		// mnuSourceFind
		// 
		this.mnuSourceFind.Name = "mnuSourceFind";
		this.mnuSourceFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
		this.mnuSourceFind.Size = new System.Drawing.Size(391, 24);
		this.mnuSourceFind.Text = "&Find...";
		this.mnuSourceFind.Click += mnuSourceFind_Click;
		// 
		// mnuSourceFindAgain
		// 
		this.mnuSourceFindAgain.Name = "mnuSourceFindAgain";
		this.mnuSourceFindAgain.ShortcutKeys = System.Windows.Forms.Keys.F3;
		this.mnuSourceFindAgain.Size = new System.Drawing.Size(391, 24);
		this.mnuSourceFindAgain.Text = "Find Again";
		this.mnuSourceFindAgain.Click += mnuSourceFindAgain_Click;
		// 
		// mnuScrollConvertedCode
		// 
		this.mnuScrollConvertedCode.Name = "mnuScrollConvertedCode";
		this.mnuScrollConvertedCode.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
		this.mnuScrollConvertedCode.Size = new System.Drawing.Size(391, 24);
		this.mnuScrollConvertedCode.Text = "Sc&roll Converted Code to Same Position";
		this.mnuScrollConvertedCode.Click += mnuScrollConvertedCode_Click;
		// 
		// toolStripSeparator1
		// 
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new System.Drawing.Size(388, 6);
		// 
		// mnuOriginalCodeFont
		// 
		this.mnuOriginalCodeFont.Name = "mnuOriginalCodeFont";
		this.mnuOriginalCodeFont.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
		this.mnuOriginalCodeFont.Size = new System.Drawing.Size(391, 24);
		this.mnuOriginalCodeFont.Text = "F&ont...";
		this.mnuOriginalCodeFont.Click += mnuOriginalCodeFont_Click;
		// 
		// splVertical
		// 
		this.splVertical.Location = new System.Drawing.Point(356, 70);
		this.splVertical.Name = "splVertical";
		this.splVertical.Size = new System.Drawing.Size(3, 403);
		this.splVertical.TabIndex = 46;
		this.splVertical.TabStop = false;
		this.splVertical.SplitterMoved += splVertical_SplitterMoved;
		// 
		// txtConverted
		// 
		this.txtConverted.BackColor = System.Drawing.Color.White;
		this.txtConverted.ContextMenuStrip = this.ctxTargetMenu;
		this.txtConverted.DetectUrls = false;
		this.txtConverted.Dock = System.Windows.Forms.DockStyle.Fill;
		this.txtConverted.Font = new System.Drawing.Font("Consolas", 10.2f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
		this.txtConverted.HideSelection = false;
		this.txtConverted.Location = new System.Drawing.Point(359, 70);
		this.txtConverted.MaxLength = 2000000;
		this.txtConverted.Name = "txtConverted";
		this.txtConverted.ReadOnly = true;
		this.txtConverted.Size = new System.Drawing.Size(373, 403);
		this.txtConverted.TabIndex = 5;
		this.txtConverted.Text = "";
		this.txtConverted.WordWrap = false;
		this.txtConverted.Enter += txtConverted_Enter;
		// 
		// ctxTargetMenu
		// 
		this.ctxTargetMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
		this.ctxTargetMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.mnuTargetFind, this.mnuTargetFindAgain, this.mnuScrollOriginalCode, this.toolStripSeparator2, this.mnuConvertedCodeFont});
		this.ctxTargetMenu.Name = "ctxTargetMenu";
		this.ctxTargetMenu.Size = new System.Drawing.Size(377, 106);
		// 
		// mnuTargetFind
		// 
		this.mnuTargetFind.Name = "mnuTargetFind";
		this.mnuTargetFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
		this.mnuTargetFind.Size = new System.Drawing.Size(376, 24);
		this.mnuTargetFind.Text = "&Find...";
		this.mnuTargetFind.Click += mnuTargetFind_Click;
		// 
		// mnuTargetFindAgain
		// 
		this.mnuTargetFindAgain.Name = "mnuTargetFindAgain";
		this.mnuTargetFindAgain.ShortcutKeys = System.Windows.Forms.Keys.F3;
		this.mnuTargetFindAgain.Size = new System.Drawing.Size(376, 24);
		this.mnuTargetFindAgain.Text = "Find Again";
		this.mnuTargetFindAgain.Click += mnuTargetFindAgain_Click;
		// 
		// mnuScrollOriginalCode
		// 
		this.mnuScrollOriginalCode.Name = "mnuScrollOriginalCode";
		this.mnuScrollOriginalCode.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
		this.mnuScrollOriginalCode.Size = new System.Drawing.Size(376, 24);
		this.mnuScrollOriginalCode.Text = "Sc&roll Original Code to Same Position";
		this.mnuScrollOriginalCode.Click += mnuScrollOriginalCode_Click;
		// 
		// toolStripSeparator2
		// 
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		this.toolStripSeparator2.Size = new System.Drawing.Size(373, 6);
		// 
		// mnuConvertedCodeFont
		// 
		this.mnuConvertedCodeFont.Name = "mnuConvertedCodeFont";
		this.mnuConvertedCodeFont.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
		this.mnuConvertedCodeFont.Size = new System.Drawing.Size(376, 24);
		this.mnuConvertedCodeFont.Text = "F&ont...";
		this.mnuConvertedCodeFont.Click += mnuConvertedCodeFont_Click;
		// 
		// frmCompare
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(120.0f, 120.0f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.ClientSize = new System.Drawing.Size(732, 473);
		this.Controls.Add(this.txtConverted);
		this.Controls.Add(this.splVertical);
		this.Controls.Add(this.txtOriginal);
		this.Controls.Add(this.panel1);
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(750, 520);
		this.Name = "frmCompare";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Compare Code Files";
		this.Load += frmCompare_Load;
		this.Shown += frmCompare_Shown;
		this.Resize += frmCompare_Resize;
		this.panel1.ResumeLayout(false);
		this.ctxSourceMenu.ResumeLayout(false);
		this.ctxTargetMenu.ResumeLayout(false);
		this.ResumeLayout(false);
	}
	private ToolStripMenuItem mnuSourceFind;
	private ToolStripMenuItem mnuSourceFindAgain;
	private ContextMenuStrip ctxSourceMenu;
	private ContextMenuStrip ctxTargetMenu;
	private ToolStripMenuItem mnuTargetFind;
	private ToolStripMenuItem mnuTargetFindAgain;
	private ToolStripSeparator toolStripSeparator1;
	private ToolStripMenuItem mnuOriginalCodeFont;
	private ToolStripSeparator toolStripSeparator2;
	private ToolStripMenuItem mnuConvertedCodeFont;
	private ToolStripMenuItem mnuScrollConvertedCode;
	private ToolStripMenuItem mnuScrollOriginalCode;
	private System.Windows.Forms.Splitter splVertical;

	#endregion

	private void frmCompare_Load(object sender, System.EventArgs e)
	{
					Font originalFont;
		// A null result keeps the designer's Consolas 10.2 font.
		originalFont = AppUI.LoadFont(OriginalFontFamilyKey, OriginalFontStyleKey, OriginalFontSizeKey);
		if (originalFont != null)
		txtOriginal.Font = originalFont;
		
		
					Font convertedFont;
		convertedFont = AppUI.LoadFont(ConvertedFontFamilyKey, ConvertedFontStyleKey, ConvertedFontSizeKey);
		if (convertedFont != null)
		txtConverted.Font = convertedFont;
		
	}
	
	private void frmCompare_Shown(object sender, System.EventArgs e)
	{
		isShown = true;
	}
	
	#region  Font 
	
	private const string OriginalFontFamilyKey = "Original code font family name";
	private const string OriginalFontStyleKey = "Original code font style";
	private const string OriginalFontSizeKey = "Original code font size";
	private const string ConvertedFontFamilyKey = "Converted code font family name";
	private const string ConvertedFontStyleKey = "Converted code font style";
	private const string ConvertedFontSizeKey = "Converted code font size";
	private void mnuOriginalCodeFont_Click(object sender, System.EventArgs e)
	{
					Font newFont;
		newFont = AppUI.ChooseFont(txtOriginal.Font, this);
		if (newFont != null)
		{
						if (newFont != txtOriginal.Font)
			{
				txtOriginal.Font =  newFont;
				AppUI.SaveFont(newFont, OriginalFontFamilyKey, OriginalFontStyleKey, OriginalFontSizeKey);
				
				if (txtOriginal.Text.Length > 0)
				{
					// Assigning Text to itself reloads the content as plain text, so all of it
					// takes the new font.
					txtOriginal.Text = txtOriginal.Text;
				}
			}
		}
	}
	
	private void mnuConvertedCodeFont_Click(object sender, System.EventArgs e)
	{
					Font newFont;
		newFont = AppUI.ChooseFont(txtConverted.Font, this);
		
		if (newFont != null)
		{
						if (newFont != txtConverted.Font)
			{
				txtConverted.Font =  newFont;
				
				AppUI.SaveFont(newFont, ConvertedFontFamilyKey, ConvertedFontStyleKey, ConvertedFontSizeKey);
				
				if (txtConverted.Text.Length > 0)
				{
					// The converted pane is recolorized rather than reassigned, so its syntax
					// colors are kept with the new font.
					CodeColorizer.ColorizeVB(txtConverted, txtConverted.Text);
				}
			}
		}
	}
	
	#endregion 
	
					private List<string> originalFiles = new List<string>();
			private List<string> convertedFiles = new List<string>();
		private bool projectMode;
		private bool colorizeTypes;
		
		#region  Files 
		private void cboFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			WaitCursor.Add();
			
			try
			{
								string originalText;
				// The original file is read without an existence check; the converted one is
				// checked first. If it is missing, a message is shown and txtConverted keeps
				// whatever it held before.
				FileUtilities.ReadFile(originalFiles[cboFiles.SelectedIndex], out originalText);
				txtOriginal.Text =  originalText;
				if (File.Exists(convertedFiles[cboFiles.SelectedIndex]))
				{
										string convertedText;
					FileUtilities.ReadFile(convertedFiles[cboFiles.SelectedIndex], out convertedText);
					CodeColorizer.ColorizeVB(txtConverted, convertedText);
					mnuTargetFind.Enabled = true;
					// FindHelper.SearchText is shared by both panes, so Find Again is enabled as
					// soon as any earlier search text exists.
					mnuTargetFindAgain.Enabled = FindHelper.SearchText.Length > 0;
				}
				else
				{
					AppUI.DisplayMessageBox(this, "The file " + convertedFiles[cboFiles.SelectedIndex] + " was not found.");
				}
				mnuSourceFind.Enabled = true;
				mnuSourceFindAgain.Enabled = FindHelper.SearchText.Length > 0;
			}
			finally
			{
				// Set in finally so the scroll items match the panes' contents even if a read
				// throws. Each item needs text in both panes.
				mnuScrollOriginalCode.Enabled = txtOriginal.Text.Length > 0 && txtConverted.Text.Length > 0;
				mnuScrollConvertedCode.Enabled = txtOriginal.Text.Length > 0 && txtConverted.Text.Length > 0;
				WaitCursor.Remove();
			}
		}
		#endregion 
		
		#region  Vertical divider move 
		private void frmCompare_Resize(object sender, System.EventArgs e)
		{
			if (isShown)
			{
				// After the form is shown, every resize puts the split at half the form width (an
				// 800-pixel form gives a 400-pixel original pane). The label is then moved because
				// the splitter moves with the docked pane.
				txtOriginal.Width = (int)(Width / 2.0);
				PositionConvertedLabel();
			}
		}
		
		private void splVertical_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			PositionConvertedLabel();
		}
		
		private void PositionConvertedLabel()
		{
			// Keeps the "Converted code:" label 8 pixels right of the splitter, so it stays over
			// the right pane.
			lblConverted.Left = splVertical.Left + 8;
		}
		#endregion 
		
		#region  Scroll same position 
		private void mnuScrollOriginalCode_Click(object sender, System.EventArgs e)
		{
			// The first argument is the pane whose position is copied and the second is the pane
			// scrolled, as the menu text "Scroll Original Code to Same Position" shows.
			AppUI.ScrollToSamePosition(txtConverted, txtOriginal);
		}
		
		private void mnuScrollConvertedCode_Click(object sender, System.EventArgs e)
		{
			AppUI.ScrollToSamePosition(txtOriginal, txtConverted);
		}
		#endregion 
		
		#region  Find 
		private void mnuTargetFind_Click(object sender, System.EventArgs e)
		{
			// After the dialog closes, Find Again is enabled only if a search text was entered.
			FindHelper.ShowFindDialog(txtConverted, FindTarget.ConvertedCode, this);
			mnuTargetFindAgain.Enabled = FindHelper.SearchText.Length > 0;
		}
		
		private void mnuTargetFindAgain_Click(object sender, System.EventArgs e)
		{
			// FindNext searches whichever text box FindHelper last had set as active, which the
			// Enter handlers below keep in step with focus.
			if (FindHelper.SearchText.Length > 0)
			{
				FindHelper.FindNext();
			}
		}
		
		private void mnuSourceFind_Click(object sender, System.EventArgs e)
		{
			FindHelper.ShowFindDialog(txtOriginal, FindTarget.OriginalCode, this);
			mnuSourceFindAgain.Enabled = FindHelper.SearchText.Length > 0;
		}
		
		private void mnuSourceFindAgain_Click(object sender, System.EventArgs e)
		{
			if (FindHelper.SearchText.Length > 0)
			{
				FindHelper.FindNext();
			}
		}
		
		/// <summary>
		/// Passes the focused pane to FindHelper so that Find Again searches the pane the user is
		/// working in.
		/// </summary>
		private void txtOriginal_Enter(object sender, System.EventArgs e)
		{
			FindHelper.SetActiveTextBox(txtOriginal, this);
		}
		
		private void txtConverted_Enter(object sender, System.EventArgs e)
		{
			FindHelper.SetActiveTextBox(txtConverted, this);
		}
		#endregion 
	}
