global using _g807 = VariousModule;

/// <summary>
/// The main version's numbered names (g807) for the members of VariousModule; each forwards to the member
/// that its number stands for.
/// </summary>
internal static partial class VariousModule
{
    public static bool Copyright_LorriVik_g810(string word)
    {
        return IsVBCaseSensitiveKeyword(word);
    }
    public static bool _g811(string word)
    {
        return IsVBKeywordNotUsedInCS(word);
    }
    public static bool _g812(string word)
    {
        return IsCSKeyword(word);
    }
    public static bool _g819(string word)
    {
        return IsSourceKeyword(word);
    }
    public static bool Copyright_LorriVik_g820(string word)
    {
        return IsTargetKeyword(word);
    }
    public static void _g826(ref string line)
    {
        EscapeAtKeywords(ref line);
    }
}
