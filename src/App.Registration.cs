global using CharUtils = CharacterExtensionMethods;

using System;

/// <summary>
/// Registration state and the dates of this version and the latest one. No key algorithm is in
/// this program: every registration check refuses, so no code is ever saved and the program stays
/// the Free Edition.
/// </summary>
internal static partial class App
{
    private const string RegistrationCodeKey = "Registration code";
    private const string OrderNumberKey = "Order number";
    private const string DeactivationCodeKey = "Deactivation code";

    public static string RegistrationCode { get { return TorbeLio.GetUserValue(RegistrationCodeKey, ""); } }
    public static string OrderNumber { get { return TorbeLio.GetUserValue(OrderNumberKey, ""); } }
    /// <summary>The confirmation code of the last deactivation, shown in the Free Edition's About box.</summary>
    public static string DeactivationCode { get { return TorbeLio.GetUserValue(DeactivationCodeKey, ""); } }

    /// <summary>A renewal replaces a code that is in force; the Free Edition has none.</summary>
    public static bool IsRenewing { get { return !IsFreeEdition; } }

    public static bool RegCodeChecksumIsValid(string regCode, string orderNumber)
    {
        return false;
    }

    public static bool RegCodeIsDeactivated(string regCode)
    {
        return true;
    }

    public static bool OrderNumberAndRegCodeValid(string orderNumber, string regCode)
    {
        return false;
    }

    public static void SaveRegistration(string regCode, string orderNumber)
    {
        TorbeLio.SetUserValue(RegistrationCodeKey, regCode);
        TorbeLio.SetUserValue(OrderNumberKey, orderNumber);
    }

    /// <summary>Returns to the Free Edition and keeps the confirmation code for the About box.</summary>
    public static void Deactivate(string confirmationCode)
    {
        TorbeLio.SetUserValue(RegistrationCodeKey, "");
        TorbeLio.SetUserValue(OrderNumberKey, "");
        TorbeLio.SetUserValue(DeactivationCodeKey, confirmationCode);
    }

    #region Premium Edition terms (none in the Free Edition)

    public static bool IsPremiumEditionRenewable { get { return false; } }
    public static bool IsPremiumEditionOneYearLicense { get { return false; } }
    public static DateTime PremiumEditionExpirationDate { get { return DateTime.MinValue; } }
    public static string PremiumEditionDueDateMessage { get { return ""; } }
    public static string RenewalDueText { get { return PremiumEditionDueDateMessage; } }

    #endregion

    #region Version dates

    /// <summary>The date of this version.</summary>
    public static readonly DateTime VersionDate = new DateTime(2026, 12, 13);

    /// <summary>The About box's short form of the date.</summary>
    public static string BuildDate { get { return VersionDate.ToShortDateString(); } }
    /// <summary>The long form, as the product site's latest build date is shown beside it.</summary>
    public static string CurrentVersionDateString { get { return VersionDate.ToLongDateString(); } }
    public static string BuildDateOfUserVersion { get { return CurrentVersionDateString; } }

    /// <summary>The latest build date that the product site's support page gives.</summary>
    public static string LatestVersionDateString { get { return ProductWebsite.LatestBuildDate; } }

    /// <summary>True when the product site gives a build date later than this version's.</summary>
    public static bool UpdateAvailable
    {
        get
        {
            DateTime latest;
            return DateTime.TryParse(ProductWebsite.LatestBuildDate, out latest) && latest > VersionDate;
        }
    }

    #endregion
}
