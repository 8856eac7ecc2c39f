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
        // Only If and ElseIf blocks keep the context, as a copy, so later directives do not change
        // it (CodeBlock.cs).
        if (context != null && (blockType == _g1846.IfBlock || blockType == _g1846.ElseIfBlock))
        {
            _g1856 = context.CloneOfThis;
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

    /// <summary>
    /// Closes the innermost open block of the pass state (readable twin: BlockCloser.Close with the
    /// ending part of CodeBlock.EndStatement). The block is popped and its VB ending (its header's
    /// indent plus "End If", "Next", "End Sub"... or the text the block keeps in _g1857) is queued
    /// first; blocks still waiting for their opening brace around it (an "if" or loop whose single
    /// statement was this block) end with it and are queued after it. The flags tell what kind
    /// of block the first one was: a class, a structure, a member, an interface, a namespace, a
    /// custom event. A queue entry is always made, with nothing to write when the block has no VB
    /// ending (a plain scope, a checked or fixed block, an if followed by else, a try followed by
    /// catch, a do loop whose closing while line ends it).
    /// </summary>
    public static void Copyright_LorriVik_g1860(string indent, List<string> lines, int lineIndex, bool isClosingBrace, Queue<_g1847> endings,
        out bool endsClass, out bool endsStructure, out bool endsMember, out bool endsInterface, out bool endsNamespace, out bool endsCustomEvent, _g1882 state)
    {
        endsClass = false;
        endsStructure = false;
        endsMember = false;
        endsInterface = false;
        endsNamespace = false;
        endsCustomEvent = false;

        if (state == null || state._g1884.Count == 0)
        {
            endings.Enqueue(new _g1847("", false, null));
            return;
        }

        _g1852 block = state._g1884.Peek();

        // "do { ... }" followed by "while (...);": the while line ends the loop ("Loop While ...")
        // and closes the block then, so the brace leaves it open and writes nothing.
        if (isClosingBrace && block._g1853 == _g1846.DoWhileBlock && NextCodeLineStartsWith(lines, lineIndex, "while"))
        {
            block._g1854 = _g428.WaitingForClosingBrace;
            endings.Enqueue(new _g1847("", false, null));
            return;
        }

        state._g1884.Pop();
        endings.Enqueue(EndingOf(block, isClosingBrace, lines, lineIndex));

        switch (block._g1853)
        {
            case _g1846.ClassBlock:
                endsClass = true;
                break;
            case _g1846.StructBlock:
                endsStructure = true;
                break;
            case _g1846.InterfaceBlock:
                endsInterface = true;
                state._g1886 = false;
                break;
            case _g1846.NamespaceBlock:
                endsNamespace = true;
                break;
            case _g1846.EnumBlock:
                // Enum members are written directly only inside the enum.
                state.Copyright_LorriVik_g1895 = false;
                break;
            case _g1846.SubBlock:
            case _g1846.FunctionBlock:
            case _g1846.PropertyBlock:
            case _g1846.OperatorBlock:
                endsMember = true;
                state._g1888 = false;
                break;
            case _g1846.ExplicitEventBlock:
                endsMember = true;
                endsCustomEvent = true;
                state._g1888 = false;
                break;
        }

        // An enclosing statement block still waiting for its brace had this block as its only
        // statement, so it ends here too.
        while (isClosingBrace && state._g1884.Count > 0 && state._g1884.Peek()._g1854 == _g428.WaitingOpeningBrace && IsStatementBlock(state._g1884.Peek()._g1853))
        {
            _g1852 outer = state._g1884.Pop();
            endings.Enqueue(EndingOf(outer, true, lines, lineIndex));
        }
    }

    /// <summary>
    /// The queued ending of a closed block.
    /// </summary>
    private static _g1847 EndingOf(_g1852 block, bool isClosingBrace, List<string> lines, int lineIndex)
    {
        string ending;
        switch (block._g1853)
        {
            case _g1846.IfBlock:
            case _g1846.ElseIfBlock:
                // "} else ..." goes on with the same VB If block.
                ending = NextCodeLineStartsWith(lines, lineIndex, "else") ? "" : CSharpVisualBasic.Keywords.VBEndIf;
                break;
            case _g1846.ElseBlock:
                ending = CSharpVisualBasic.Keywords.VBEndIf;
                break;
            case _g1846.TryBlock:
            case _g1846.CatchBlock:
                ending = NextCodeLineStartsWith(lines, lineIndex, "catch") || NextCodeLineStartsWith(lines, lineIndex, "finally") ? "" : CSharpVisualBasic.Keywords.VBEndTry;
                break;
            case _g1846.FinallyBlock:
                ending = CSharpVisualBasic.Keywords.VBEndTry;
                break;
            case _g1846.DoWhileBlock:
                // Closed by its "while" line, which wrote "Loop While ..." itself.
                ending = isClosingBrace ? CSharpVisualBasic.Keywords.VBLoop : "";
                break;
            case _g1846.WhileBlock:
                ending = "End While";
                break;
            case _g1846.ForBlock:
            case _g1846.ForEachBlock:
                ending = CSharpVisualBasic.Keywords.VBNext;
                break;
            case _g1846.SwitchBlock:
                ending = CSharpVisualBasic.Keywords.VBEndSelect;
                break;
            case _g1846.LockBlock:
                ending = CSharpVisualBasic.Keywords.VBEndSyncLock;
                break;
            case _g1846.UsingBlock:
                ending = CSharpVisualBasic.Keywords.VBEndUsing;
                break;
            case _g1846.NamespaceBlock:
                ending = CSharpVisualBasic.Keywords.VBEndNamespace;
                break;
            case _g1846.ClassBlock:
                ending = CSharpVisualBasic.Keywords.VBEndClass;
                break;
            case _g1846.StructBlock:
                ending = CSharpVisualBasic.Keywords.VBEndStructure;
                break;
            case _g1846.EnumBlock:
                ending = CSharpVisualBasic.Keywords.VBEndEnum;
                break;
            case _g1846.InterfaceBlock:
                ending = CSharpVisualBasic.Keywords.VBEndInterface;
                break;
            case _g1846.SubBlock:
            case _g1846.SubLambdaBlock:
                ending = CSharpVisualBasic.Keywords.VBEndSub;
                break;
            case _g1846.FunctionBlock:
            case _g1846.FunctionLambdaBlock:
                ending = CSharpVisualBasic.Keywords.VBEndFunction;
                break;
            case _g1846.PropertyBlock:
                ending = CSharpVisualBasic.Keywords.VBEndProperty;
                break;
            case _g1846.OperatorBlock:
                ending = CSharpVisualBasic.Keywords.VBEndOperator;
                break;
            case _g1846.ExplicitEventBlock:
                ending = CSharpVisualBasic.Keywords.VBEndEvent;
                break;
            case _g1846.EventAddHandlerBlock:
                ending = CSharpVisualBasic.Keywords.VBEndAddHandler;
                break;
            case _g1846.EventRemoveHandlerBlock:
                ending = CSharpVisualBasic.Keywords.VBEndRemoveHandler;
                break;
            case _g1846.GetBlock:
                ending = CSharpVisualBasic.Keywords.VBEndGet;
                break;
            case _g1846.SetBlock:
                ending = CSharpVisualBasic.Keywords.VBEndSet;
                break;
            // No VB ending for these three: a note marks where the original block ended.
            case _g1846.CheckedBlock:
                _g857._g873(ConversionIssue.EndOfCheckedBlock);
                ending = "";
                break;
            case _g1846.UncheckedBlock:
                _g857._g873(ConversionIssue.EndOfUnCheckedBlock);
                ending = "";
                break;
            case _g1846.FixedBlock:
                _g857._g873(ConversionIssue.EndOfFixedBlock);
                ending = "";
                break;
            default:
                // A plain scope has no VB ending.
                ending = "";
                break;
        }

        // A block that keeps its own closing text (a foreach's "Next x", a for loop's step lines
        // before "End While") uses it, unless the block goes on (else, catch).
        if (ending.Length > 0 && block._g1857.Length > 0)
        {
            ending = block._g1857;
        }

        if (ending.Length == 0)
        {
            return new _g1847("", false, null);
        }
        return new _g1847(block._g1855 + ending, true, block._g1856);
    }

    /// <summary>
    /// Blocks of executable statements, which may stand without braces around a single statement.
    /// </summary>
    private static bool IsStatementBlock(_g1846 blockType)
    {
        switch (blockType)
        {
            case _g1846.IfBlock:
            case _g1846.ElseIfBlock:
            case _g1846.ElseBlock:
            case _g1846.WhileBlock:
            case _g1846.ForBlock:
            case _g1846.ForEachBlock:
            case _g1846.LockBlock:
            case _g1846.UsingBlock:
            case _g1846.FixedBlock:
            case _g1846.CheckedBlock:
            case _g1846.UncheckedBlock:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Whether the next line with code after lineIndex (blank, comment and "ignore" lines are
    /// passed over) starts with the given keyword as a whole word.
    /// </summary>
    private static bool NextCodeLineStartsWith(List<string> lines, int lineIndex, string keyword)
    {
        if (lines == null)
        {
            return false;
        }
        for (int i = lineIndex + 1; i < lines.Count; i++)
        {
            string text = lines[i].Trim();
            if (text.Length == 0 || text == "ignore" || text.StartsWith("//", System.StringComparison.Ordinal) || text.StartsWith(App._g16, System.StringComparison.Ordinal))
            {
                continue;
            }
            if (!text.StartsWith(keyword, System.StringComparison.Ordinal))
            {
                return false;
            }
            return text.Length == keyword.Length || !_g786._g789(text[keyword.Length]) && !char.IsDigit(text[keyword.Length]) && text[keyword.Length] != '_';
        }
        return false;
    }
}
