/// <summary>
/// The conversion record under the names ObjectInfo.IsAssignableTo reads (BasicTypeInfo).
/// </summary>
internal partial class _g2137
{
    /// <summary>Whether an integer argument may widen to this target (_g1733 tests _g2139 for this).</summary>
    public bool AllowsWidening { get { return _g2139; } }

    /// <summary>
    /// The basic type of the target ("Integer", "int" or "System.Int32" give Int); None for a
    /// generic or array target or a type that is not basic.
    /// </summary>
    public BasicType Type
    {
        get { return _g1454.Length > 0 || _g1453.Length > 0 ? BasicType.None : ObjectInfo.GetType(_g1452); }
    }
}
