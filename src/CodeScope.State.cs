/// <summary>
/// A scope is a named element (_g1547): its level is the scope index and its name the element name.
/// </summary>
internal partial class CodeScope
{
    public int Copyright_LorriVik_g215 { get { return Level; } }
    public string _g216 { get { return Name; } }
}
