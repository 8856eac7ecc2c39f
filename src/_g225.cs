using System.Collections.Generic;

/// <summary>
/// The attribute helpers of the main version (g225). Their body is AttributeHelper in _Code.cs;
/// each member forwards to it: _g226 removes attribute groups from a line, _g227 splits a VB
/// attribute text such as "&lt;A&gt;&lt;B&gt;" into its groups (the main pass writes each on its
/// own line).
/// </summary>
internal static partial class Copyright_LorriVik_g225
{
    public static void _g226(ref string code)
    {
        AttributeHelper.RemoveAttributes(ref code);
    }

    public static void _g226(ref string code, out List<string> attributes)
    {
        AttributeHelper.RemoveAttributes(ref code, out attributes);
    }

    /// <summary>The consecutive angle groups starting at the first '&lt;'; null when one is unmatched.</summary>
    public static List<string> _g227(string code)
    {
        return AttributeHelper.GetAngleBracketGroups(code);
    }
}
