using System.Windows.Forms;

/// <summary>
/// The main window's tools for the results and the panes: Compare and Remaining Messages after a
/// project, solution or folder run, and Find and Find Again in either pane.
/// </summary>
internal partial class frmMain
{
    /// <summary>The pane that Find searches: the one the user last entered.</summary>
    private RichTextBox findPane;

    partial void JoinResults()
    {
        this.findPane = this.rtbSource;
        this.rtbSource.Enter += (s, e) => FindIn(this.rtbSource);
        this.rtbTarget.Enter += (s, e) => FindIn(this.rtbTarget);
        this.mnuEditFind.Click += mnuEditFind_Click;
        this.mnuEditFindAgain.Click += mnuEditFindAgain_Click;
        this.btnCompare.Click += btnCompare_Click;
        this.btnRemainingMessages.Click += btnRemainingMessages_Click;
    }

    internal void btnCompare_Click(object sender, System.EventArgs e)
    {
        new frmCompare(this, ConversionStatistics.OriginalFiles, ConversionStatistics.ConvertedFiles, this.tabMain.SelectedTab == this.tabProject, false);
    }

    internal void btnRemainingMessages_Click(object sender, System.EventArgs e)
    {
        new frmRemainingMessages(this, ConversionStatistics.ConvertedFiles);
    }

    private void FindIn(RichTextBox pane)
    {
        this.findPane = pane;
        RichTextFinder.SetActiveTextBox(pane, this);
    }

    internal void mnuEditFind_Click(object sender, System.EventArgs e)
    {
        RichTextFinder.ShowFindDialog(this.findPane, this.findPane == this.rtbSource ? CodePane.OriginalCode : CodePane.ConvertedCode, this);
    }

    /// <summary>Finds the next match of the last search term in the pane last entered.</summary>
    internal void mnuEditFindAgain_Click(object sender, System.EventArgs e)
    {
        if (RichTextFinder.SearchText.Length > 0)
            RichTextFinder.FindNext();
    }
}
