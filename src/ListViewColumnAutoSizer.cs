using System.Windows.Forms;

/// <summary>
/// Stretches the columns of a details list view over its whole width, each keeping its share of
/// the widths it had when the sizer was made (the designer widths).
/// </summary>
internal class ListViewColumnAutoSizer
{
    private readonly ListView listView;
    private readonly int[] shares;
    private readonly int total;

    public ListViewColumnAutoSizer(ListView listView, Form form)
    {
        this.listView = listView;
        shares = new int[listView.Columns.Count];
        for (int i = 0; i < shares.Length; i++)
        {
            shares[i] = listView.Columns[i].Width;
            total += shares[i];
        }
    }

    public void ResizeColumns()
    {
        // A little is kept free so that no horizontal scroll bar appears.
        int width = listView.ClientSize.Width - 4;
        if (total == 0 || width <= 0)
        {
            return;
        }
        listView.BeginUpdate();
        for (int i = 0; i < shares.Length; i++)
        {
            listView.Columns[i].Width = shares[i] * width / total;
        }
        listView.EndUpdate();
    }
}
