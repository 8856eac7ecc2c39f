/// <summary>
/// The user's choice not to see the update or renewal notice again ("Bypass upgrade notification").
/// </summary>
internal static partial class UserSettings
{
    public static bool DontShowUpdateOrRenewalNotification
    {
        get { return ConverterSettings.BypassVersionNote; }
        set { ConverterSettings.BypassVersionNote = value; }
    }
}
