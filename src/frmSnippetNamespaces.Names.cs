using System.Collections.Generic;

/// <summary>
/// The names that the Assumed Namespaces dialog gives the snippet namespaces of ConverterSettings
/// (the defaults, each switched on or off, and the user's additional ones), which the engine reads
/// through ReferencesClass.
/// </summary>
internal static partial class UserSettings
{
    public static List<string> DefaultSnippetNamespaces { get { return ConverterSettings.SnippetAssemblies; } }

    public static bool IsDefaultSnippetNamespaceChecked(string namespaceName)
    {
        return ConverterSettings.SnippetAssembly(namespaceName);
    }
    public static void SetDefaultSnippetNamespaceChecked(string namespaceName, bool value)
    {
        ConverterSettings.SetSnippetAssembly(namespaceName, value);
    }

    public static string AdditionalSnippetNamespaces { get { return ConverterSettings.SnippetOptionLines; } set { ConverterSettings.SnippetOptionLines = value; } }
}

internal static partial class App
{
    /// <summary>The language of the snippets typed in the main window.</summary>
    public static CodeType SnippetLanguage { get { return SourceLanguage; } }
}

internal static partial class NamespaceValidator
{
    /// <summary>True for a name such as "System.Timers": identifiers joined by dots.</summary>
    public static bool IsNamespace(string text)
    {
        return CharacterExtensionMethods.FirstQualifiedIdentifier(text) == text;
    }
}
