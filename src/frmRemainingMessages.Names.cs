// The names that the remaining-messages window gives the file and text helpers.
global using FileUtility = LorriVik.FileUtilities;
global using StringUtility = StringFunctions;

/// <summary>
/// The labels that open the to-do, warning and note comments in converted code (the message
/// options), which the remaining-messages window looks for.
/// </summary>
internal static partial class ConversionSettings
{
    public static string ErrorMarker { get { return ConverterSettings.ToDoMessage; } }
    public static string WarningMarker { get { return ConverterSettings.WarningMessage; } }
    public static string NoteMarker { get { return ConverterSettings.NoteMessage; } }
}
