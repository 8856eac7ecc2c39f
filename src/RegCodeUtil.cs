/// <summary>
/// The registration code as the user typed it, without the spaces around it.
/// </summary>
internal static class RegCodeUtil
{
    public static string Normalize(string regCode)
    {
        return regCode.Trim();
    }
}

/// <summary>
/// The messages of the registration dialog.
/// </summary>
internal static class MessageText
{
    public static string InvalidRegCode()
    {
        return "The registration code is not valid";
    }

    public static string OrderExpired()
    {
        return "The order has expired";
    }

    public static string ContactUs()
    {
        return "Please contact support";
    }
}
