global using _g1499 = BusyIndicator;
using System.Windows.Forms;

/// <summary>
/// The wait cursor while something slow runs. Add and Remove come in pairs and may nest; the
/// cursor returns to normal when the last one is removed.
/// </summary>
internal static partial class BusyIndicator
{
    private static int count;

    public static void Add()
    {
        count++;
        Cursor.Current = Cursors.WaitCursor;
    }

    public static void Remove()
    {
        if (count > 0)
            count--;
        if (count == 0)
            Cursor.Current = Cursors.Default;
    }
}
