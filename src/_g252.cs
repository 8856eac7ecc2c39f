/// <summary>
/// The local scope of the main pass (readable twin: LocalScope in ConversionPasses.cs): the locals
/// and parameters the symbol table (_g2191) knows while a member is converted. A pass starts with
/// none (_g254, and _g256/_g258 after it); each statement first makes the locals of the statement
/// before it visible (_g257); leaving a member or a type drops them (_g256 when a member, accessor
/// or type closes, _g258 when the member state is reset).
/// </summary>
internal static partial class _g252
{
    /// <summary>Start of a pass: no locals.</summary>
    public static void _g254()
    {
        _g2191.RemoveAllLocals();
    }

    /// <summary>A member, accessor or type was closed: its locals and parameters go.</summary>
    public static void _g256()
    {
        _g2191.RemoveAllLocals();
    }

    /// <summary>Start of a statement: what the previous statement declared is now in scope.</summary>
    public static void _g257()
    {
        _g2191.CommitStatementLocals();
    }

    /// <summary>The member state is reset: no member, so no locals.</summary>
    public static void _g258()
    {
        _g2191.RemoveAllLocals();
    }
}
