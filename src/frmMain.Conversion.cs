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
    }

    private void mnuFileOpen_Click(object sender, EventArgs e)
    {
        string path = AppUI.OpenFileSelected("Open " + App.SourceLanguageName + " File", App.SourceLanguageName + " Code Files (*" + App.SourceFileExtension + ")|*" + App.SourceFileExtension + "|All Files (*.*)|*.*", App.SourceFileExtension, "", "", this);
        if (path.Length > 0)
        {
            string code;
            FileUtilities.ReadFile(path, out code);
            this.SourceCode = code;
            this.rtbTarget.Clear();
        }
    }

    /// <summary>Shows the VB result in the VB pane, coloured.</summary>
    public void SetResult(string code)
    {
        CodeFormatter.FormatCode(this.rtbTarget, code, VariousModule.VBCaseSensitiveKeywords, VariousModule.TargetDirectives, App._g16, false, CodeType.VBCode);
    }
}
