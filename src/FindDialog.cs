/*
 * The constructor fills the fields from the caller's last search and enables Find only for
 * non-empty text, and the TextChanged handler keeps that rule. Find sets the dialog result and
 * runs the search with the current options.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The find dialog that RichTextFinder.ShowFindDialog opens: the text to find, with match case and
/// whole word. Find searches the pane through RichTextFinder.Find and closes the dialog; Find
/// Again then goes on from there.
/// </summary>
internal class FindDialog : Form
{
    private Label lblFind;
    private TextBox txtFind;
    private CheckBox chkMatchCase, chkWholeWord;
    private Button btnFind, btnCancel;

    public FindDialog(string title, string searchText, bool matchCase, bool wholeWord)
    {
        InitializeComponent();
        this.Text = title;
        this.txtFind.Text = searchText;
        this.chkMatchCase.Checked = matchCase;
        this.chkWholeWord.Checked = wholeWord;
        this.btnFind.Enabled = searchText.Length > 0;
    }

    private void InitializeComponent()
    {
        this.lblFind = new Label();
        this.lblFind.Text = "Fi&nd what:";
        this.lblFind.AutoSize = true;
        this.lblFind.Location = new Point(12, 15);
        this.txtFind = new TextBox();
        this.txtFind.Location = new Point(90, 12);
        this.txtFind.Size = new Size(270, 22);
        this.txtFind.TextChanged += (s, e) => this.btnFind.Enabled = this.txtFind.Text.Length > 0;
        this.chkMatchCase = new CheckBox();
        this.chkMatchCase.Text = "Match &case";
        this.chkMatchCase.AutoSize = true;
        this.chkMatchCase.Location = new Point(90, 44);
        this.chkWholeWord = new CheckBox();
        this.chkWholeWord.Text = "Match &whole word";
        this.chkWholeWord.AutoSize = true;
        this.chkWholeWord.Location = new Point(90, 68);
        this.btnFind = new Button();
        this.btnFind.Text = "&Find";
        this.btnFind.Location = new Point(190, 100);
        this.btnFind.Size = new Size(82, 26);
        this.btnFind.Click += btnFind_Click;
        this.btnCancel = new Button();
        this.btnCancel.Text = "Cancel";
        this.btnCancel.DialogResult = DialogResult.Cancel;
        this.btnCancel.Location = new Point(278, 100);
        this.btnCancel.Size = new Size(82, 26);
        this.Controls.AddRange(new Control[] { this.lblFind, this.txtFind, this.chkMatchCase, this.chkWholeWord, this.btnFind, this.btnCancel });
        this.AcceptButton = this.btnFind;
        this.CancelButton = this.btnCancel;
        this.ClientSize = new Size(374, 138);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
    }

    private void btnFind_Click(object sender, EventArgs e)
    {
        // Setting DialogResult closes the modal dialog once this handler returns, so the search
        // below still runs first.
        this.DialogResult = DialogResult.OK;
        RichTextFinder.Find(this.txtFind.Text, this.chkMatchCase.Checked, this.chkWholeWord.Checked);
    }
}
