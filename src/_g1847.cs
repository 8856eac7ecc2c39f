using System.Text;

/// <summary>
/// One block ending produced when a block is closed (_g1852.Copyright_LorriVik_g1860 queues one per
/// closed block; the main pass writes them in queue order). Readable twin: the closing part of
/// CodeBlock.cs (EndStatement, AddPrecedingAndFollowingLines): the VB text that ends the block, the
/// text generated before it, and the conditional-compilation context of an If block.
/// </summary>
internal partial class _g1847
{
    /// <summary>The ending is written (false for blocks whose end writes nothing, such as a plain
    /// scope).</summary>
    public bool _g1848;
    /// <summary>The ending line: the block's indent plus its VB end statement, for example
    /// "    End If".</summary>
    public string _g1849 = "";
    /// <summary>Generated VB text written before the ending (for example the increment of a for
    /// loop converted to a While loop).</summary>
    public string Insert = "";
    /// <summary>The conditional-compilation context the block was opened in (If and ElseIf blocks
    /// only); null when none.</summary>
    private Copyright_LorriVik_g1070 context;

    public _g1847(string ending, bool written, Copyright_LorriVik_g1070 blockContext, string insert = "")
    {
        _g1849 = ending ?? "";
        _g1848 = written;
        context = blockContext;
        Insert = insert ?? "";
    }

    /// <summary>
    /// Drops the block's conditional-compilation context: the "#End If" next to the ending has
    /// already been written, so the ending must not be wrapped in its directive again.
    /// </summary>
    public void Copyright_LorriVik_g1850()
    {
        context = null;
    }

    /// <summary>
    /// Writes the ending to the output. When the If block was opened under another directive
    /// condition than the one now in effect, the "End If" is wrapped in that condition on lines of
    /// its own, because VB allows no directive on a continued line.
    /// </summary>
    public void _g1851(StringBuilder output, Copyright_LorriVik_g1070 current)
    {
        if (Insert.Length > 0)
        {
            output.Append(Insert);
        }

        if (_g1848 && _g1849.Length > 0)
        {
            string blockCondition = context == null ? "" : ConditionOf(context);
            bool wrap = current != null && blockCondition.Length > 0 && _g1849.TrimStart() == "End If" && ConditionOf(current) != blockCondition;

            if (wrap)
            {
                output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + "#If " + blockCondition + " Then");
            }

            output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + _g1849);

            if (wrap)
            {
                output.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + "#End If");
            }
        }
    }

    private static string ConditionOf(Copyright_LorriVik_g1070 directives)
    {
        return directives.CSharpCommentCondition ?? "";
    }
}
