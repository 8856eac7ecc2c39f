/*
 * Opens the main window and checks its source pane and menu titles, and checks that WindowPosition
 * gives a new form the bounds it saved from another.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

public class MainWindowTests
{
    [Fact]
    public void MainWindowOpensWithPanesAndMenu()
    {
        Ui.Run(() =>
        {
        using (frmMain form = new frmMain())
        {
            AppUI.MainForm = form;
            form.Show();
            // DoEvents lets the window finish showing before AppUI.IsMainFormShown is read.
            Application.DoEvents();
            Assert.True(AppUI.IsMainFormShown);
            form.SourceCode = "int i = 0;";
            Assert.Equal("int i = 0;", form.SourceCode);
            // The top-level menu titles are compared in order, mnemonics included.
            Assert.Equal(new[] { "&File", "&Edit", "&Samples", "&Options", "&Help" },
                System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<ToolStripItem>(form.MainMenuStrip.Items), i => i.Text)));
        }
        });
    }

    [Fact]
    public void WindowPositionRoundTrips()
    {
        Ui.Run(() =>
        {
        using (Form first = new Form())
        using (Form second = new Form())
        {
            // With a manual start position, the Bounds assigned next are the form's position.
            first.StartPosition = FormStartPosition.Manual;
            first.Bounds = new Rectangle(40, 30, 500, 400);
            WindowPosition.SavePosition(first);
            WindowPosition.LoadPosition(second);
            Assert.Equal(first.Bounds, second.Bounds);
        }
        });
    }
}
