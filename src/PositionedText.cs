/// <summary>
/// Pairs a piece of text with an integer position, both public and mutable.
/// </summary>
internal class PositionedText
{
    public string Text;
    public int Position;

    public PositionedText(string _Text, int _Position)
    {
        Text = _Text;
        Position = _Position;
    }
}
