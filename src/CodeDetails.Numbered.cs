using System.Collections.Generic;

/// <summary>
/// The main version's numbered names (g405, "the four symbol passes") for the members of
/// CodeDetails that the engine calls; each forwards to the member its number stands for:
/// 409 the reset before a conversion (Clear, and the registries the passes fill), 414 IsNonVoidDelegate, 419 one symbol pass
/// (AcquireCodeDetails).
/// </summary>
internal static partial class CodeDetails
{
    public static void _g409()
    {
        Clear();
        TypeNames.Clear();
        TypeRegistry.Clear();
        MemberRegistry.Clear();
        Inheritance.Clear();
        ScopeIndex.Clear();
        FileTypes.Clear();
        ArrayMethods.Clear();
    }
    public static bool _g414(string delegateName, int argumentCount)
    {
        return IsNonVoidDelegate(delegateName, argumentCount);
    }
    /// <summary>
    /// Runs one pass over the lines. The engine passes whether the text is bare statements (a
    /// method body, _g346._g348), so the scan starts inside a body, and the file the lines come
    /// from, which the pass records its types against.
    /// </summary>
    public static void _g419(List<string> lines, SymbolScanPass pass, bool startsInsideBody, string fileName)
    {
        TypeContext.FileName = fileName;
        AcquireCodeDetails(lines, pass, startsInsideBody, fileName);
    }
}
