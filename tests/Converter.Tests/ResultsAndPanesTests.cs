/*
 * Converts a folder or shows code in a window from Ui.NewWindow, then checks the windows and panes
 * that present the results: Compare, Remaining Messages, Find and the Samples menu. ConvertFolder
 * sets the window's source and target folders and calls Conversion.ConvertFolder, and the Compare
 * and Remaining Messages handlers are then called on the same window. Each dialog is read and
 * closed from a callback passed to Ui.Answering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ResultsAndPanesTests
{
    private static string ConvertFolder(frmMain form, string code)
    {
        string source = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // The source folder holds Program.cs at its top and the tested code in a Shapes subfolder,
        // so a nested file's results are covered.
        Directory.CreateDirectory(Path.Combine(source, "Shapes"));
        File.WriteAllText(Path.Combine(source, "Program.cs"), "class Program\n{\n    static void Main()\n    {\n    }\n}\n");
        File.WriteAllText(Path.Combine(source, "Shapes", "Square.cs"), code);
        form.SourceFolder = source;
        // The target is a sibling folder with "-vb" appended, which later checks rebuild paths
        // from.
        form.TargetFolder = source + "-vb";
        // Dialogs is disposed right after the run, so modal message boxes are closed only while
        // the folder converts.
        using (new Dialogs())
        {
            string targetFolder;
            // The targetFolder value is not read; tests build the target path from source instead.
            Conversion.ConvertFolder(false, out targetFolder);
        }
        return source;
    }

    [Fact]
    public void AfterAFolderRunCompareShowsTheChosenOriginalAndConvertedFile()
    {
        Ui.Run(() =>
        {
        using (frmMain form = Ui.NewWindow())
        {
            form.Show();
            string code = "class Square\n{\n    public int Side;\n}\n";
            string source = ConvertFolder(form, code);
            string original = null, converted = null;
            Ui.Answering(window =>
            {
                ComboBox files = Ui.Find<ComboBox>(window, "cboFiles");
                // The file list holds full source paths, so Square.cs is found by its combined
                // path and selected before both panes are read.
                files.SelectedIndex = files.Items.IndexOf(Path.Combine(source, "Shapes", "Square.cs"));
                original = Ui.Find<RichTextBox>(window, "txtOriginal").Text;
                converted = Ui.Find<RichTextBox>(window, "txtConverted").Text;
                window.Close();
            }, () => form.btnCompare_Click(null, EventArgs.Empty));
            // Carriage returns are removed from the pane's text before it is compared with the
            // LF-only source written to disk.
            Assert.Equal(code, original.Replace("\r", ""));
            Assert.Contains("Friend Class Square", converted);
            Assert.Contains("Public Side As Integer", converted);
        }
        });
    }

    [Fact]
    public void RemainingMessagesListsTheNotesOfARunAndExportsThem()
    {
        Ui.Run(() =>
        {
        using (frmMain form = Ui.NewWindow())
        {
            form.Show();
            // A checked block has no VB form, so this run is expected to leave notes about it.
            string source = ConvertFolder(form, "class Square\n{\n    int Twice(int side)\n    {\n        checked\n        {\n            return side * 2;\n        }\n    }\n}\n");
            string export = source + "-messages.txt";
            List<string> listed = new List<string>();
            Ui.Answering(window =>
            {
                if (window is frmRemainingMessages)
                {
                    foreach (ListViewItem item in Ui.Find<ListView>(window, "lsvMessages").Items)
                        listed.Add(item.SubItems[0].Text + "|" + item.SubItems[2].Text);
                    Ui.Find<Button>(window, "cmdOutputToFile").PerformClick();
                    window.Close();
                }
                else
                {
                    // The save dialog: type the file name and save.
                    window.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = export;
                    window.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                }
            }, () => form.btnRemainingMessages_Click(null, EventArgs.Empty));
            string note = "TODO TASK: There is no equivalent to a 'checked' block in VB:";
            // The checked-block note is expected exactly once, and only for the converted
            // Square.vb.
            Assert.Equal(new[] { Path.Combine(source + "-vb", "Shapes", "Square.vb") }, listed.Where(l => l.Contains(note)).Select(l => l.Split('|')[0]).ToArray());
            Assert.Contains(note, File.ReadAllText(export));
            // A second note marks where the original checked block ended.
            Assert.Contains(listed, l => l.Contains("TODO TASK: End of the original C# 'checked' block."));
        }
        });
    }

    [Fact]
    public void FindLocatesAWordInEachPaneAndFindAgainTheNext()
    {
        Ui.Run(() =>
        {
        using (frmMain form = Ui.NewWindow())
        {
            form.Show();
            string term = "";
            // findTerm types the current value of term, captured by the lambda, into the Find
            // dialog and clicks its accept button, so term can change between uses.
            Action<Form> findTerm = window =>
            {
                if (window is FindDialog)
                {
                    window.Controls.OfType<TextBox>().Single().Text = term;
                    ((Button)window.AcceptButton).PerformClick();
                }
            };
            form.SourceCode = "int count = 0;\ncount++;\n";
            form.TargetCode = "Dim total As Integer = 0\ntotal += 1\n";
            foreach (RichTextBox pane in new[] { form.rtbSource, form.rtbTarget })
            {
                // The focused pane is the one searched, and the caret is put at its start so the
                // first occurrence is found first.
                pane.Focus();
                pane.SelectionStart = 0;
                term = pane == form.rtbSource ? "count" : "total";
                Ui.Answering(findTerm, () => form.mnuEditFind_Click(null, EventArgs.Empty));
                // Each pane holds its term twice, so Find selects the first and Find Again moves
                // to the last.
                Assert.Equal(pane.Text.IndexOf(term), pane.SelectionStart);
                Assert.Equal(term, pane.SelectedText);
                form.mnuEditFindAgain_Click(null, EventArgs.Empty);
                Assert.Equal(pane.Text.LastIndexOf(term), pane.SelectionStart);
            }
            // A term absent from the focused pane is expected to bring a not-found message.
            term = "missing";
            List<string> messages = Ui.Answering(findTerm, () => form.mnuEditFind_Click(null, EventArgs.Empty));
            Assert.Contains(messages, t => t.Contains("The term \"missing\" was not found."));
        }
        });
    }

    [Fact]
    public void EachSampleInTheMenuLoadsAndConverts()
    {
        Ui.Run(() =>
        {
        using (frmMain form = Ui.NewWindow())
        {
            form.Show();
            List<ToolStripMenuItem> samples = new List<ToolStripMenuItem>();
            foreach (ToolStripMenuItem item in form.mnuSamples.DropDownItems)
            {
                // A top-level Samples item with no submenu is itself a sample; otherwise its
                // submenu items are the samples.
                if (item.DropDownItems.Count == 0)
                    samples.Add(item);
                samples.AddRange(item.DropDownItems.Cast<ToolStripMenuItem>());
            }
            // Exactly 25 samples are expected across the menu and its submenus.
            Assert.Equal(25, samples.Count);
            List<string> messages = Ui.Answering(window => { }, () =>
            {
                foreach (ToolStripMenuItem sample in samples)
                {
                    // Both panes are cleared before each click so the checks see only that
                    // sample's code and result.
                    form.SourceCode = "";
                    form.TargetCode = "";
                    sample.PerformClick();
                    Assert.Contains("public ", form.SourceCode);
                    // Each converted sample must end by closing a class, structure or enum,
                    // trailing whitespace allowed.
                    Assert.Matches(@"End (Class|Structure|Enum)\s*$", form.TargetCode);
                }
            });
            // The callback does nothing, and the returned list must be empty after every sample
            // has loaded and converted.
            Assert.Empty(messages);
        }
        });
    }
}
