/// <summary>
/// The end-user licence agreement shown by the licence and about dialogs.
/// </summary>
internal static class EUAText
{
    public const string CopyrightYearRange = "2002-2026";

    public static readonly string[] SectionTitles = { "License", "Disclaimer" };

    public static string LicenseText(string productName, string editionName)
    {
        return "License\r\n" + productName + " " + editionName + " may be used by the person who installed it.\r\n\r\n"
            + "Disclaimer\r\nThe software is provided as is, without warranty of any kind.\r\n";
    }
}
