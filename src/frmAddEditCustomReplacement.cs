/*
 * Edits one CustomStringReplacement in a modal dialog that the constructor fills, shows and reads
 * back, so the caller's ref value is ready as soon as `new` returns. cmdOK_Click checks the find
 * text and sets DialogResult to OK. Cancel ends the dialog through the button's DialogResult.
 * NewControl and InitializeComponent build the layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Adds or edits one custom string replacement for frmCustomStringReplacements: the find and
/// replacement texts, the timing (before or after conversion) and the match options. It is shown
/// modally from its constructor; with OK the rule passed in is replaced by the edited one and
/// DialogResult is OK.
/// </summary>
internal class frmAddEditCustomReplacement : Form
{
    private Label lblFind, lblReplacement;
    private TextBox txtFind, txtReplacement;
    private GroupBox grpTiming;
    private RadioButton optPreConversion, optPostConversion;
    private CheckBox chkActive, chkRegex, chkMatchCase, chkMatchWholeWord, chkInComments, chkInStringLiterals;
    private Button cmdOK, cmdCancel;

    public frmAddEditCustomReplacement(Form owner, ref CustomStringReplacement replacement)
    {
        InitializeComponent();
        // An empty find text marks a new rule, so the title reads Add; any other rule is being
        // edited.
        this.Text = replacement.FindText.Length == 0 ? "Add Custom Replacement" : "Edit Custom Replacement";
        txtFind.Text = replacement.FindText;
        txtReplacement.Text = replacement.ReplacementText;
        optPostConversion.Checked = replacement.PostConversion;
        optPreConversion.Checked = !replacement.PostConversion;
        chkActive.Checked = replacement.Active;
        chkRegex.Checked = replacement.IsRegex;
        chkMatchCase.Checked = replacement.MatchCase;
        chkMatchWholeWord.Checked = replacement.MatchWholeWord;
        chkInComments.Checked = replacement.InComments;
        chkInStringLiterals.Checked = replacement.InStringLiterals;

        // ShowDialog blocks until the form closes, so the code below runs after the user has
        // finished.
        ShowDialog(owner);
        if (DialogResult == DialogResult.OK)
        {
            // Cancel or closing the window leaves the caller's rule as it was.
            replacement = new CustomStringReplacement(txtFind.Text, txtReplacement.Text, chkActive.Checked, optPostConversion.Checked,
                chkMatchCase.Checked, chkMatchWholeWord.Checked, chkInComments.Checked, chkInStringLiterals.Checked, chkRegex.Checked);
        }
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        // A rule with no find text never applies.
        if (txtFind.Text.Length == 0)
        {
            AppUI.DisplayMessageBox(this, "Enter the text to find");
            txtFind.Focus();
            return;
        }
        // The constructor compares against this value once ShowDialog returns.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Buttons are 26 high and other controls 22: NewControl&lt;Button&gt;("cmdOK", "OK", 294, 240,
    /// 75) gives a 75×26 button at (294, 240).
    /// </summary>
    private static T NewControl<T>(string name, string text, int left, int top, int width) where T : Control, new()
    {
        T control = new T();
        control.Name = name;
        control.Text = text;
        control.Location = new Point(left, top);
        control.Size = new Size(width, control is Button ? 26 : 22);
        return control;
    }

    /// <summary>
    /// The radio buttons sit inside grpTiming, so their coordinates are relative to it:
    /// optPreConversion at (12, 20) appears at (24, 94) on the form. cmdOK has no DialogResult, so
    /// pressing Enter still runs the validation in cmdOK_Click.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        lblFind = NewControl<Label>("lblFind", "&Find:", 12, 15, 100);
        txtFind = NewControl<TextBox>("txtFind", "", 120, 12, 330);
        lblReplacement = NewControl<Label>("lblReplacement", "&Replace with:", 12, 45, 100);
        txtReplacement = NewControl<TextBox>("txtReplacement", "", 120, 42, 330);
        optPreConversion = NewControl<RadioButton>("optPreConversion", "Pre-conversion (in the C# code)", 12, 20, 400);
        optPostConversion = NewControl<RadioButton>("optPostConversion", "Post-conversion (in the VB code)", 12, 44, 400);
        grpTiming = new GroupBox();
        grpTiming.Text = "Timing";
        grpTiming.Location = new Point(12, 74);
        grpTiming.Size = new Size(438, 74);
        grpTiming.Controls.Add(optPreConversion);
        grpTiming.Controls.Add(optPostConversion);

        chkActive = NewControl<CheckBox>("chkActive", "&Active", 12, 158, 200);
        chkRegex = NewControl<CheckBox>("chkRegex", "Regular e&xpression", 240, 158, 200);
        chkMatchCase = NewControl<CheckBox>("chkMatchCase", "Match &case", 12, 182, 200);
        chkMatchWholeWord = NewControl<CheckBox>("chkMatchWholeWord", "Match &whole word", 240, 182, 200);
        chkInComments = NewControl<CheckBox>("chkInComments", "Include c&omments", 12, 206, 200);
        chkInStringLiterals = NewControl<CheckBox>("chkInStringLiterals", "Include &string literals", 240, 206, 200);
        cmdOK = NewControl<Button>("cmdOK", "OK", 294, 240, 75);
        cmdOK.Click += cmdOK_Click;
        cmdCancel = NewControl<Button>("cmdCancel", "Cancel", 375, 240, 75);
        cmdCancel.DialogResult = DialogResult.Cancel;

        this.AcceptButton = cmdOK;
        this.CancelButton = cmdCancel;
        this.ClientSize = new Size(462, 278);
        this.Controls.AddRange(new Control[] { lblFind, txtFind, lblReplacement, txtReplacement, grpTiming,
            chkActive, chkRegex, chkMatchCase, chkMatchWholeWord, chkInComments, chkInStringLiterals, cmdOK, cmdCancel });
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmAddEditCustomReplacement";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
