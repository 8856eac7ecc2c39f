using System;
using System.Windows.Forms;
using System.Collections;

/// <summary>
/// Item comparer for a ListView: chosen columns compare as integers or dates, all others as
/// case-insensitive text.
/// </summary>
class ListViewColumnSorter : IComparer
{
	// Specifies which column is to be sorted
	private int columnToSort = 0;
	// Specifies the order in which to sort (i.e.
	// 'Ascending' or 'Descending').
	private SortOrder orderOfSort = SortOrder.None;
	// Case insensitive comparer object
	private CaseInsensitiveComparer objectCompare = new CaseInsensitiveComparer();
	private ListView listView;
	private System.Collections.Generic.List<int> numericColumns;
	private System.Collections.Generic.List<int> dateColumns;

	public ListViewColumnSorter(ListView listView, System.Collections.Generic.List<int> numericColumns = null, System.Collections.Generic.List<int> dateColumns = null)
	{
		this.listView = listView;
		this.numericColumns = numericColumns;
		this.dateColumns = dateColumns;
	}

	// This method is inherited from the IComparer interface.
	// It compares the two objects passed using CaseInsensitiveComparer.

	public int Compare(object x, object y)
	{
		int compareResult;
		ListViewItem listviewX = (ListViewItem)x;
		ListViewItem listviewY = (ListViewItem)y;

		if (numericColumns != null && numericColumns.Contains(columnToSort))
		{
			// Convert.ToInt32 throws on non-numeric text, so every cell in a numeric column must
			// hold an integer; empty or null text converts to 0.
			compareResult = objectCompare.Compare(Convert.ToInt32(listviewX.SubItems[columnToSort].Text), Convert.ToInt32(listviewY.SubItems[columnToSort].Text));
		}
		else if (dateColumns != null && dateColumns.Contains(columnToSort))
		{
			DateTime dateX;
			DateTime dateY;
			// If either cell is not a date, both are compared as text, so mixed rows still sort
			// without an exception.
			if (DateTime.TryParse(listviewX.SubItems[columnToSort].Text, out dateX) && DateTime.TryParse(listviewY.SubItems[columnToSort].Text, out dateY))
			{
				compareResult = objectCompare.Compare(dateX.Ticks, dateY.Ticks);
			}
			else
			{
				compareResult = objectCompare.Compare(listviewX.SubItems[columnToSort].Text, listviewY.SubItems[columnToSort].Text);
			}
		}
		else
		{
			compareResult = objectCompare.Compare(listviewX.SubItems[columnToSort].Text, listviewY.SubItems[columnToSort].Text);
		}
		// Calculate correct return value based on object comparison
		if (orderOfSort == SortOrder.Ascending)
		{
			// Ascending sort is selected, return normal result of compare operation
			return compareResult;
		}
		else if (orderOfSort == SortOrder.Descending)
		{
			// Descending sort is selected, return negative result of compare operation
			return ( - compareResult);
		}
		else
		{
			// Return '0' to indicate they are equal
			return 0;
		}
	}

	// Gets or sets the number of the column to which to
	// apply the sorting operation (Defaults to '0').

	public int SortColumn
	{
		set
		{
			columnToSort = value;
		}
		get
		{
			return columnToSort;
		}
	}

	// Gets or sets the order of sorting to apply
	// (for example, 'Ascending' or 'Descending').
	public SortOrder Order
	{
		set
		{
			orderOfSort = value;
		}
		get
		{
			return orderOfSort;
		}
	}

	/// <summary>
	/// Clicking the same column toggles Ascending to Descending when reverseIfClickSameColumn is
	/// set; otherwise reverseOrder decides.
	/// </summary>
	public void SortByColumn(int column, bool reverseOrder, bool reverseIfClickSameColumn)
	{
		if (column == SortColumn)
		{
			// Determine what the last sort order was and change it.

			if (reverseIfClickSameColumn && (Order == SortOrder.Ascending))
			{
				Order = SortOrder.Descending;
			}
			else if (reverseOrder)
			{
				Order = SortOrder.Descending;
			}
			else
			{
				Order = SortOrder.Ascending;
			}
		}
		else
		{
			// Set the column number that is to be sorted; default to ascending.
			if (column >= listView.Columns.Count)
			{
				// A column index beyond the column count falls back to column 0, so SubItems is
				// not indexed out of range.
				SortColumn = 0;
			}
			else
			{
				SortColumn = column;
			}

			if (reverseOrder)
			{
				Order = SortOrder.Descending;
			}
			else
			{
				Order = SortOrder.Ascending;
			}
		}
		// BeginUpdate and EndUpdate stop the list from redrawing for each item moved during the
		// sort.
		listView.BeginUpdate();
		// Perform the sort with these new sort options.
		listView.Sort();
		listView.EndUpdate();
	}
}
