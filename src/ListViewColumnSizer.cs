// The custom-replacements dialog's name for the sizer.
global using ListViewColumnAutoSizer = ListViewColumnSizer;

using System.Windows.Forms;

/// <summary>
/// Keeps a list view's columns filling its width: each column keeps its designed share of the
/// width as the window is resized.
/// </summary>
internal class ListViewColumnSizer
{
    private readonly ListView listView;
    private readonly int[] designedWidths;

    public ListViewColumnSizer(ListView listView, Form owner)
    {
        this.listView = listView;
        this.designedWidths = new int[listView.Columns.Count];
        for (int i = 0; i < designedWidths.Length; i++)
            designedWidths[i] = listView.Columns[i].Width;
    }

    public void AdjustColumns()
    {
        int total = 0;
        foreach (int width in designedWidths)
            total += width;
        // The client width leaves out the border and a vertical scroll bar when one is shown.
        int available = listView.ClientSize.Width;
        if (total == 0 || available <= 0)
            return;
        int used = 0;
        for (int i = 0; i < designedWidths.Length - 1; i++)
        {
            listView.Columns[i].Width = designedWidths[i] * available / total;
            used += listView.Columns[i].Width;
        }
        if (designedWidths.Length > 0)
            listView.Columns[designedWidths.Length - 1].Width = available - used;
    }

    public void ResizeColumns()
    {
        AdjustColumns();
    }
}
