/// <summary>
/// NameParser members used by ObjectInfo.cs: identifier extraction from CharacterExtensionMethods.
/// </summary>
internal static partial class NameParser
{
    public static string GetLastName(string text) { return CharacterExtensionMethods.LastIdentifier(text); }
    public static string GetLeadingIdentifier(string text) { return CharacterExtensionMethods.FirstIdentifier(text); }
    public static string GetLeadingQualifiedName(string text) { return CharacterExtensionMethods.FirstQualifiedIdentifier(text); }

    /// <summary>
    /// A basic type name (any input or output language), or a qualified identifier that the type
    /// lookups know as a type.
    /// </summary>
    public static bool IsTypeName(string text)
    {
        text = text.Trim();
        if (text.Length == 0)
        {
            return false;
        }

        if (ObjectInfo.IsPrimitiveTypeName(text) || ObjectInfo.GetType(text) != BasicType.None)
        {
            return true;
        }

        return CharacterExtensionMethods.IsValidIdentifier(text) && ObjectInfo.GetQualifiedTypeName(text, 0) != text;
    }
}
