/// <summary>
/// The conversion record under the names ObjectInfo.IsAssignableTo reads (BasicTypeInfo).
/// </summary>
internal partial class _g2137
{
    /// <summary>Whether an integer argument may widen to this target (_g1733 tests _g2139 for this).</summary>
    public bool AllowsWidening { get { return _g2139; } }
}
