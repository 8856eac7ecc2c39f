/// <summary>
/// The edition's name and the purchase prompt shown to Free Edition users.
/// </summary>
internal static partial class EditionInfo
{
    public static string GetEditionName()
    {
        return App.IsFreeEdition ? "Free Edition" : "Premium Edition";
    }

    public static string GetPurchasePrompt()
    {
        return "Purchase the Premium Edition";
    }
}
