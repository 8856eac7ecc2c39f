/// <summary>The readable name ProjectConversionHelpers gives the block kind (CodeBlock.BlockType).</summary>
internal partial class _g1852
{
    public CodeBlockType BlockType { get { return _g1853; } }
}
