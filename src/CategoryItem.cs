using System.Windows.Forms;

/// <summary>
/// Holds the category shown for each entry in the TreeView.
/// </summary>
internal class CategoryItem {
    /// <summary>
    /// The category associated with this class.
    /// </summary>
    public string Category;

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="cat">The category for this class.</param>
    public CategoryItem(string cat) {
        // The string must equal one of the OptionCategories constants for CreateForm to return a
        // form.
        Category = cat;
    }
}
