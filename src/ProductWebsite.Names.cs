global using WebLinks = ProductWebsite;
global using _g1600 = ProductWebsite;

/// <summary>
/// The names that the dialogs give the product pages; each forwards to the page or action of
/// ProductWebsite.
/// </summary>
static partial class ProductWebsite
{
    public static string PurchasePageUrl { get { return OrderUrl; } }

    /// <summary>The main version's numbered names (g1600): _g1604 = OpenUrl, _g1606 = HelpUrl.</summary>
    public static void _g1604(string url)
    {
        OpenUrl(url);
    }
    public static string _g1606 { get { return HelpUrl; } }

    public static void OpenWebPage(string url)
    {
        OpenUrl(url);
    }
}
