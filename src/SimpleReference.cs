using System.Windows.Forms;

//simple reference
internal class SimpleReference : _g1547
{
	/// <summary>
	/// Name and line are fixed at construction and only readable afterwards.
	/// </summary>
	private string _name; //name of object
	private int _line; //line we are at
	public SimpleReference(string name, int line)
	{
		_name = name;
		_line = line;
	}
	public string _g216 { get { return _name; } }
	public int Copyright_LorriVik_g215 { get { return _line; } }
}
