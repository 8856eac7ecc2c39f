using System.Collections.Generic;

/// <summary>
/// One open block on the pass state's block stack (donor: CodeBlock.cs): its kind, whether its
/// opening brace has been seen, the indent of its header and the VB text that closes it.
/// </summary>
internal partial class _g1852
{
    /// <summary>The kind of block.</summary>
    public _g1846 _g1853;
    /// <summary>Waiting for the opening brace (header seen) or for the closing brace.</summary>
    public _g428 _g1854;
    /// <summary>The indent of the block's header line.</summary>
    public string _g1855 = "";
    /// <summary>The directive/comment context kept by If and ElseIf blocks (a copy).</summary>
    public Copyright_LorriVik_g1070 _g1856;
    /// <summary>The VB statement that closes the block when it differs from the plain End text
    /// (for example "Next x" for a foreach loop).</summary>
    public string _g1857 = "";
    /// <summary>Text an enclosed statement writes before itself (for example the increment of a
    /// for loop before a continue).</summary>
    public string _g1858 = "";

    public _g1852(_g1846 blockType, string rootIndent, Copyright_LorriVik_g1070 context)
    {
        _g1853 = blockType;
        _g1854 = _g428.WaitingOpeningBrace;
        _g1855 = rootIndent;
        // Only If and ElseIf blocks keep the context (CodeBlock.cs).
        if (context != null && (blockType == _g1846.IfBlock || blockType == _g1846.ElseIfBlock))
        {
            _g1856 = context;
        }
    }

    public _g1852(_g1846 blockType, string rootIndent)
        : this(blockType, rootIndent, (Copyright_LorriVik_g1070)null)
    {
    }

    public _g1852(_g1846 blockType, _g428 state, string rootIndent)
    {
        _g1853 = blockType;
        _g1854 = state;
        _g1855 = rootIndent;
    }

    /// <summary>
    /// A copy of the block, used when the pass state is copied for a conditional-compilation
    /// branch.
    /// </summary>
    public _g1852 Copy
    {
        get
        {
            return (_g1852)MemberwiseClone();
        }
    }
}
