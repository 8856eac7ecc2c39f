/*
 * Fetches two texts from the product website and answers update questions from them. The static
 * constructor downloads the support page, which yields the latest build date, and then the version
 * list. Each download is tried twice, two seconds apart. Failures are swallowed and leave empty
 * strings behind. The three lookup methods share the cached version list and reload it when it is
 * still empty. Each one finds a product's line by a seven-character prefix and cuts fields out of
 * it at '-' and '*' separators.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;

static partial class ProductWebsite
    {
    /// <summary>
    /// Number of leading characters of a product name that form its key in the version list; names
    /// shorter than this make Substring throw in the lookup methods.
    /// </summary>
    public const int PrefixLength = 7;
    /// <summary>The setting that points the product pages at another site, such as this machine.</summary>
    public const string SiteUrlKey = "Product site address";
    public const string SupportPageName = "support.html";
    private static readonly string VersionListFileName = _g857._g882();
    /// <summary>
    /// Raw text of the version list, or empty when both download attempts failed; it is never null
    /// because LoadVersionList sets it to "" before downloading.
    /// </summary>
    private static string versionList;

    /// <summary>
    /// Stays empty unless the support page was fetched and a build date phrase was found in it.
    /// </summary>
    private static string latestBuildDate = "";

    /// <summary>
    /// Both loads run on first use of the class, so that first use can block for two downloads plus
    /// a two-second pause each time a download fails.
    /// </summary>
    static ProductWebsite()
    {
        LoadLatestBuildDate();
        LoadVersionList();
    }

    /// <summary>
    /// The outer catch swallows every exception, including parse and search errors, so the date
    /// simply stays empty.
    /// </summary>
    private static void LoadLatestBuildDate()
    {
        try
        {
            string pageSource = "";
            // The Add here is paired with the Remove in the finally block, so it is undone whether
            // the downloads succeed or fail.
            _g1499.Add();

            WebClient client = new WebClient();
            // A null Proxy makes WebClient connect directly and skip any system proxy.
            client.Proxy = null;
            try
            {
                pageSource = client.DownloadString(SupportUrl);
            }
            catch
            {
                // One retry after a two-second pause; a second failure leaves pageSource empty.
                System.Threading.Thread.Sleep(2000);
                try
                {
                    pageSource = client.DownloadString(SupportUrl);
                }
                catch
                {
                }
            }
            finally
            {
                client.Dispose();
                _g1499.Remove();
            }

            if (pageSource.Length > 0)
            {
                int buildDateStart = GetBuildDateStart(pageSource, App.ProductName);
                if (buildDateStart > -1)
                {
                    // The date runs up to the next '.', so a page reading "is March 3, 2020."
                    // yields "March 3, 2020".
                    int buildDateEnd = pageSource.IndexOf('.', buildDateStart);
                    if (buildDateEnd > -1)
                    {
                        string buildDate = pageSource.Substring(buildDateStart, buildDateEnd - buildDateStart);
                        try
                        {
                            // A parsable date is reformatted as a long date for the current
                            // culture. Otherwise the raw text between the phrase and the period is
                            // kept.
                            latestBuildDate = DateTime.Parse(buildDate).ToLongDateString();
                        }
                        catch
                        {
                            latestBuildDate = buildDate;
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }

    private static void LoadVersionList()
    {
        // The address is rebuilt from SiteUrl on each call, so a changed site setting also applies
        // to later reloads.
        string URL = SiteUrl + "/" + VersionListFileName;

        versionList = "";
        _g1499.Add();

        WebClient client = new WebClient();
        client.Proxy = null;
        try
        {
            versionList = client.DownloadString(URL);
        }
        catch
        {
            System.Threading.Thread.Sleep(2000);
            try
            {
                versionList = client.DownloadString(URL);
            }
            catch
            {
            }
        }
        finally
        {
            client.Dispose();
            _g1499.Remove();
        }
    }

    public static void OpenUrl(string URL)
    {
        Process.Start(URL);
    }

    /// <summary>
    /// Read on every access, so each page address below follows the current value of the site
    /// setting and falls back to the built-in default.
    /// </summary>
    public static string SiteUrl
    {
        get
        {
            return TorbeLio.GetOptionValue(SiteUrlKey, "https://www.converter-vendor.example");
        }
    }

    public static string HelpUrl
    {
        get
        {
            return SiteUrl + "/help/instant-vb-help-19-1.html";
        }
    }

    public static string OrderUrl
    {
        get
        {
            return SiteUrl + "/order/order-instant-vb.html";
        }
    }

    public static string DownloadUrl
    {
        get
        {
            return SiteUrl + "/download-instant-vb.html";
        }
    }

    public static string SupportUrl
    {
        get
        {
            return SiteUrl + "/support.html";
        }
    }

    public static string SupportEmailUrl
    {
        get
        {
            return "mailto:support@converter-vendor.example";
        }
    }

    public static string LatestBuildDate
    {
        get
        {
            return latestBuildDate;
        }
    }

    /// <summary>
    /// Tries the "current version" phrase first. That position narrows the search for the build
    /// date, or tells FindBuildDateStart to use the alternative wording.
    /// </summary>
    private static int GetBuildDateStart(string pageSource, string productName)
    {
        int buildStart = FindCurrentVersionStart(pageSource, productName);
        return FindBuildDateStart(pageSource, productName, buildStart);
    }

    public static int FindCurrentVersionStart(string pageSource, string productName)
    {
        string numberString = "The current version of <b>" + productName + "</b> is ";
        // The result is used as a position, with -1 meaning the phrase was not found.
        return Copyright_LorriVik_g1145._g1152(pageSource, numberString);
    }

    /// <summary>
    /// Returns the index just past the matched phrase, which is where the date text begins, or -1.
    /// With a version position, it searches for "The latest build is " from there. Without one, it
    /// searches the whole page for the product-specific "latest build date" phrase.
    /// </summary>
    public static int FindBuildDateStart(string pageSource, string productName, int buildStart)
    {
        if (buildStart > -1)
        {
            int buildDateStart = Copyright_LorriVik_g1145._g1152(pageSource, "The latest build is ", buildStart);
            if (buildDateStart > -1)
            {
                return buildDateStart + "The latest build is ".Length;
            }
        }
        else
        {
            string latestDateString = "The latest build date for <b>" + productName + "</b> is ";
            int buildDateStart = Copyright_LorriVik_g1145._g1152(pageSource, latestDateString, 0);
            if (buildDateStart > -1)
            {
                return buildDateStart + latestDateString.Length;
            }
        }
        return -1;
    }

    [DebuggerHidden]
    public static long GetLatestBuildNumber(string freewareName, out bool notFound, out bool ahead)
    {
        notFound = false;
        ahead = false;
        // Reloads lazily if the startup download failed, so a call can block on the network again.
        if (versionList.Length == 0)
        {
            LoadVersionList();
        }
        if (versionList.Length > 0)
        {
            // For example, a name starting "ABCDEFG" gives the key "ABCDEFG-". The first '-' after
            // startPos is then normally the one that ends this key.
            string prefix = freewareName.Substring(0, PrefixLength) + "-";
            int startPos = Copyright_LorriVik_g1145._g1152(versionList, prefix);
            if (startPos == -1)
                notFound = true;
            else
            {
                int endPos = versionList.IndexOf('-', startPos);
                if (endPos > -1)
                {
                    // The line end is found with one separator first and a newline second.
                    // Substring takes newEndPos - endPos characters, which includes the
                    // separator's first character, and Trim removes it when it is whitespace.
                    int newEndPos = Copyright_LorriVik_g1145._g1152(versionList, Copyright_LorriVik_g1155.Copyright_LorriVik_g1160, endPos);
                    if (newEndPos == -1)
                    {
                        newEndPos = Copyright_LorriVik_g1145._g1152(versionList, "\n", endPos);
                    }
                    if (newEndPos > -1)
                    {
                        // For the line "ABCDEFG-123-4-5*6", this yields "123-4-5*6".
                        string buildNumberString = versionList.Substring(endPos + 1, newEndPos - endPos).Trim();
                        // A build field starting "0-" marks the product as ahead: ahead is set and
                        // 0 is returned.
                        if (Copyright_LorriVik_g1145._g1149(buildNumberString, "0-"))
                        {
                            ahead = true;
                            return 0;
                        }
                        int dash = buildNumberString.IndexOf('-');
                        try
                        {
                            if (dash > -1)
                            {
                                // Only the text before the first dash is the build number, so
                                // "123-4-5*6" returns 123. Unparsable text gives 0, the same value
                                // used for every other miss.
                                return Convert.ToInt64(buildNumberString.Substring(0, dash));
                            }
                            else
                            {
                                return Convert.ToInt64(buildNumberString);
                            }
                        }
                        catch
                        {
                            return 0;
                        }
                    }
                }
            }
        }
        return 0;
    }

    [DebuggerHidden]
    public static void GetLatestVersion(string freewareName, out int majorVersion, out int minorVersion)
    {
        // Both outputs stay 0 unless the fields are found and parse, because a failed TryParse
        // writes 0.
        majorVersion = 0;
        minorVersion = 0;
        if (versionList.Length == 0)
        {
            LoadVersionList();
        }
        if (versionList.Length > 0)
        {
            string prefix = freewareName.Substring(0, PrefixLength) + "-";
            int startPos = Copyright_LorriVik_g1145._g1152(versionList, prefix);
            if (startPos > -1)
            {
                int endPos = versionList.IndexOf('-', startPos);
                if (endPos > -1)
                {
                    int newEndPos = Copyright_LorriVik_g1145._g1152(versionList, Copyright_LorriVik_g1155.Copyright_LorriVik_g1160, endPos);
                    if (newEndPos == -1)
                    {
                        newEndPos = Copyright_LorriVik_g1145._g1152(versionList, "\n", endPos);
                    }
                    if (newEndPos > -1)
                    {
                        string buildNumberString = versionList.Substring(endPos + 1, newEndPos - endPos).Trim();
                        int dash1 = buildNumberString.IndexOf('-');
                        if (dash1 > -1)
                        {
                            int dash2 = buildNumberString.IndexOf('-', dash1 + 1);
                            if (dash2 > -1)
                            {
                                // Using the same example, major comes from between the first and
                                // second dashes ("4"). Minor comes from after the second dash, up
                                // to a '*' if there is one ("5").
                                int.TryParse(buildNumberString.Substring(dash1 + 1, dash2 - dash1 - 1), out majorVersion);
                                int star = buildNumberString.IndexOf('*', dash2 + 1);
                                if (star > -1)
                                {
                                    int.TryParse(buildNumberString.Substring(dash2 + 1, star - dash2 - 1), out minorVersion);
                                }
                                else
                                {
                                    int.TryParse(buildNumberString.Substring(dash2 + 1), out minorVersion);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    [DebuggerHidden]
    public static bool HasBigUpgrade(string freewareName, string bigUpgradeVersion)
    {
        // An empty upgrade version skips the lookup entirely and returns false without touching
        // the version list.
        if (bigUpgradeVersion.Length > 0)
        {
            if (versionList.Length == 0)
            {
                LoadVersionList();
            }
            if (versionList.Length > 0)
            {
                string prefix = freewareName.Substring(0, PrefixLength) + "-";
                int startPos = Copyright_LorriVik_g1145._g1152(versionList, prefix);
                if (startPos > -1)
                {
                    // Unlike the other lookups, the end is searched from the start of the key, so
                    // the whole line, key included, is checked.
                    int endPos = Copyright_LorriVik_g1145._g1152(versionList, Copyright_LorriVik_g1155.Copyright_LorriVik_g1160, startPos);
                    if (endPos == -1)
                    {
                        endPos = Copyright_LorriVik_g1145._g1152(versionList, "\n", startPos);
                    }
                    if (endPos > -1)
                    {
                        string currentFreewareLine = versionList.Substring(startPos, 1 + endPos - startPos).Trim();
                        // A big upgrade is recognised by "*" followed by the given version
                        // anywhere in the line. With "*6" in the example line, passing "6" returns
                        // true.
                        if (currentFreewareLine.Contains("*" + bigUpgradeVersion))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
}
