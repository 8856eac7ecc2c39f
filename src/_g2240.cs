/// <summary>
/// Enclosing block kinds, NoBlock default, plus an Index-and-Text item interface.
/// </summary>
internal enum EnclosingBlockType { NoBlock, IfBlock, ElseIfBlock, ForBlock, WhileBlock, DoWhileBlock, SwitchBlock, OtherBlock }

interface ICodeItem
{
    int Index { get; }
    string Text { get; }
}
