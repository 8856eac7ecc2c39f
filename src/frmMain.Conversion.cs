/*
 * Hooks the main window's conversion controls to the drivers that do the work: the snippet Convert
 * button, the project, solution and folder runs, the browse buttons that fill the path boxes, and
 * opening a C# file or saving the VB pane. JoinConversion is called from the constructor after
 * InitializeComponent, since every line here dereferences a control created there.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// The main window's conversion commands: Convert, open a C# file, save the VB result, and the VB
/// pane's colouring.
/// </summary>
internal partial class frmMain
{
    partial void JoinConversion()
    {
        this.btnConvert.Click += (s, e) => CodeConverter.ConvertCode("", true);
        this.mnuFileOpen.Click += mnuFileOpen_Click;
        this.mnuFileSave.Click += (s, e) => FileUtilities.SaveResults("", this.TargetCode);
        this.btnConvertProject.Click += (s, e) => Conversion.ConvertProject(false);
        this.btnConvertSolution.Click += (s, e) => Conversion.ConvertSolution(false);
        // ConvertFolder returns the target folder through an out parameter, which this handler
        // discards.
        this.btnConvertFolder.Click += (s, e) => { string targetFolder; Conversion.ConvertFolder(false, out targetFolder); };
        // The second argument is true unless the trimmed path ends in .sln, compared ignoring
        // case, so "App.SLN" gives false.
        this.btnSelectFiles.Click += (s, e) => Conversion.SelectFilesToConvert(this.SourcePath, !this.SourcePath.EndsWith(".sln", StringComparison.OrdinalIgnoreCase));
        this.btnBrowseProject.Click += (s, e) => BrowseTo(this.txtProjectPath, AppUI.OpenFileSelected("Select " + App.SourceLanguageName + " Project or Solution", App.SourceLanguageName + " Projects and Solutions (*" + App.SourceProjectExtension + ";*.sln)|*" + App.SourceProjectExtension + ";*.sln", App.SourceProjectExtension, "", this.SourcePath, this));
        this.btnBrowseSourceFolder.Click += (s, e) => BrowseTo(this.txtSourceFolder, AppUI.FolderSelected("Select the " + App.SourceLanguageName + " folder", this.SourceFolder, false, this));
        this.btnBrowseTargetFolder.Click += (s, e) => BrowseTo(this.txtTargetFolder, AppUI.FolderSelected("Select the target folder", this.TargetFolder, true, this));
        // The path comes from the link's Tag, which LaunchConvertedItem fills.
        this.lnkLaunch.LinkClicked += (s, e) => Conversion.OpenFile((string)this.lnkLaunch.Tag);
        this.btnOpenTargetFolder.Click += (s, e) => FileUtilities.OpenFolder(this.TargetFolder);
    }

    private static void BrowseTo(TextBox box, string path)
    {
        // An empty path leaves the box unchanged, so it keeps whatever it held before.
        if (path.Length > 0)
            box.Text = path;
    }

    private void mnuFileOpen_Click(object sender, EventArgs e)
    {
        string path = AppUI.OpenFileSelected("Open " + App.SourceLanguageName + " File", App.SourceLanguageName + " Code Files (*" + App.SourceFileExtension + ")|*" + App.SourceFileExtension + "|All Files (*.*)|*.*", App.SourceFileExtension, "", "", this);
        if (path.Length > 0)
        {
            string code;
            FileUtilities.ReadFile(path, out code);
            this.SourceCode = code;
            // Clears the VB pane so that no result of the earlier source stays beside the newly
            // loaded code.
            this.rtbTarget.Clear();
        }
    }

    /// <summary>Shows the VB result in the VB pane, coloured.</summary>
    public void SetResult(string code)
    {
        CodeColorizer.ColorizeVB(this.rtbTarget, code);
    }
}
