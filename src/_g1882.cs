using System.Collections.Generic;

/// <summary>
/// The state of one main pass (donor: ConversionPasses.PassState): the type and block stacks and
/// what the pass knows about the member and type it is in.
/// </summary>
internal partial class _g1882
{
    /// <summary>The open types, innermost on top.</summary>
    public Stack<_g1861> _g1883 = new Stack<_g1861>();
    /// <summary>The open blocks, innermost on top.</summary>
    public Stack<_g1852> _g1884 = new Stack<_g1852>();
    /// <summary>Text waiting to be written at the end of the current member or namespace.</summary>
    public string Copyright_LorriVik_g1885 = "";
    /// <summary>Inside an interface.</summary>
    public bool _g1886;
    /// <summary>A pending flag cleared once read by the main pass.</summary>
    public bool _g1887;
    /// <summary>Inside executable code (a member body).</summary>
    public bool _g1888;
    /// <summary>The current member header has the static keyword.</summary>
    public bool _g1889;
    /// <summary>Set by the member header handler; read by the AddHandler conversion.</summary>
    public bool Copyright_LorriVik_g1890;
    /// <summary>The current member's (property) type.</summary>
    public string _g1891 = "";
    /// <summary>The current event's delegate type.</summary>
    public string _g1892 = "";
    /// <summary>The AddHandler target of the current event accessor.</summary>
    public string _g1893 = "";
    /// <summary>The delegate field behind the current event.</summary>
    public string _g1894 = "";
    /// <summary>Inside an enum: its members are written directly (cleared when the enum block closes).</summary>
    public bool Copyright_LorriVik_g1895;
    /// <summary>Set by the member header handler.</summary>
    public bool _g1896;
    /// <summary>Counters of the current member (labels, switches, loops).</summary>
    public int _g1897;
    public int _g1898;
    public int _g1899;
    /// <summary>The current namespace statement's name.</summary>
    public string Copyright_LorriVik_g1900 = "";
    /// <summary>A namespace or type has been opened (Imports go before it).</summary>
    public bool _g1901;
    /// <summary>The member record of the current member.</summary>
    public _g2137 _g1902;
    /// <summary>The current type's name.</summary>
    public string _g1903 = "";
    /// <summary>A per-line flag read before the line's block check.</summary>
    public bool _g1904;
    /// <summary>The current type's type parameters.</summary>
    public string _g1906 = "";
    /// <summary>The current type's type parameter count.</summary>
    public int _g1907;
    /// <summary>The current type's base types.</summary>
    public List<string> _g1908 = new List<string>();
    /// <summary>Skips the block check for the current line.</summary>
    public bool _g1909;
    /// <summary>The current member's name.</summary>
    public string Copyright_LorriVik_g1805 = "";

    /// <summary>
    /// Per-line reset: the flags that hold for one line only are cleared.
    /// </summary>
    public void Copyright_LorriVik_g1910()
    {
        _g1904 = false;
        _g1909 = false;
    }

    /// <summary>
    /// A copy that duplicates the block stack and each block; other reference fields are shared,
    /// as in the donor.
    /// </summary>
    public _g1882 Copy
    {
        get
        {
            _g1882 copy = (_g1882)MemberwiseClone();
            _g1852[] blocks = _g1884.ToArray();
            copy._g1884 = new Stack<_g1852>();
            for (int i = blocks.Length - 1; i >= 0; i--)
            {
                copy._g1884.Push(blocks[i].Copy);
            }
            copy._g1883 = new Stack<_g1861>(new Stack<_g1861>(_g1883));
            return copy;
        }
    }
}
