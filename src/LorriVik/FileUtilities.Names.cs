global using FileUtilities = LorriVik.FileUtilities;

/// <summary>
/// The settings and messages that FileUtilities reads under the names it gives them.
/// </summary>
internal static partial class OutputSettings
{
    public static bool UseUnixLineEndings { get { return ConverterSettings.SlashNLineEndings; } }
}

internal static partial class FolderSettings
{
    private const string LastResultsFolderKey = "Last results folder";

    public static string LastResultsFolder
    {
        get { return TorbeLio.GetUserValue(LastResultsFolderKey, ""); }
        set { TorbeLio.SetUserValue(LastResultsFolderKey, value); }
    }
}

internal static partial class CommandLineMessages
{
    public const string ResultsSaved = "The conversion results were saved.";
}
