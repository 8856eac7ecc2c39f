using System.Collections.Generic;
using System.Windows.Forms;
using SamplesConverter;

/// <summary>
/// The main window's tools for the results and the panes: Compare and Remaining Messages after a
/// project, solution or folder run, Find and Find Again in either pane, and the Samples menu.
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
        this.FormClosing += (s, e) => App._g14 = true;
        // The samples menu calls back through AppUI.MainForm, which is set once the window exists.
        this.Load += (s, e) => AppUI.SampleMenu.AddSampleItems();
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

    /// <summary>Shows converted code in the VB pane, coloured.</summary>
    public void ShowConvertedCode(string code)
    {
        SetResult(code);
    }

    public void AddSampleItem(string caption, Sample sample)
    {
        this.mnuSamples.DropDownItems.Add(SampleItem(caption, sample));
    }

    public void AddSampleGroup(string caption, Dictionary<string, Sample> samples)
    {
        ToolStripMenuItem group = MenuItem(caption, null);
        foreach (KeyValuePair<string, Sample> sample in samples)
            group.DropDownItems.Add(SampleItem(sample.Key, sample.Value));
        this.mnuSamples.DropDownItems.Add(group);
    }

    private static ToolStripMenuItem SampleItem(string caption, Sample sample)
    {
        return MenuItem(caption, (s, e) => AppUI.SampleMenu.LoadSample(true, sample));
    }
}
