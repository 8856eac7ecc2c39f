global using WebLinks = ProductWebsite;
global using _g1600 = ProductWebsite;
global using HelpLauncher = ProductWebsite;
global using HelpUtility = ProductWebsite;
global using OnlineHelp = ProductWebsite;
global using Links = ProductWebsite;
global using WebPages = ProductWebsite;

/// <summary>
/// The names that the dialogs give the product pages; each forwards to the page or action of
/// ProductWebsite.
/// </summary>
static partial class ProductWebsite
{
    public static string PurchasePageUrl { get { return OrderUrl; } }
    public static string FreeEditionUpdateLink { get { return DownloadUrl; } }
    public static string PurchasePageLink { get { return OrderUrl; } }
    public static string InstallLatestVersionURLString { get { return DownloadUrl; } }
    public static string PurchaseNewSubscriptionURLString { get { return OrderUrl; } }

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

    // The options dialogs' names for the help page and for opening it.
    public static string BaseUrl { get { return HelpUrl; } }
    public static string HtmlOptionsPage { get { return HelpUrl; } }
    public static void ShowHelp(string url)
    {
        OpenUrl(url);
    }
    public static void Show(string url)
    {
        OpenUrl(url);
    }
    public static void OpenWebsiteInBrowser(string url)
    {
        OpenUrl(url);
    }
    public static void LaunchWebPage(string url)
    {
        OpenUrl(url);
    }
}
