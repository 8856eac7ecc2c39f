global using Links = ProductWebsite;
global using WebPages = ProductWebsite;

/// <summary>
/// The names that the update and purchase notices give the product pages.
/// </summary>
static partial class ProductWebsite
{
    public static string FreeEditionUpdateLink { get { return DownloadUrl; } }
    public static string PurchasePageLink { get { return OrderUrl; } }
    public static string InstallLatestVersionURLString { get { return DownloadUrl; } }
    public static string PurchaseNewSubscriptionURLString { get { return OrderUrl; } }

    public static void OpenWebsiteInBrowser(string url)
    {
        OpenUrl(url);
    }

    public static void LaunchWebPage(string url)
    {
        OpenUrl(url);
    }
}
