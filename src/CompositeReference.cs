using System.Collections.Generic;
using System.Windows.Forms;

//composite reference
internal class CompositeReference : _g1547
{
	/// <summary>
	/// Groups every ReferenceInfo sharing one name. AddReference does not check for duplicates, and
	/// the list is publicly writable.
	/// </summary>
	private string _name; //name of object
	private int _line; //line we are at
	public List<ReferenceInfo> References; //all references with this name
	public CompositeReference(string name, int line)
	{
		_name = name;
		_line = line;
		References = new List<ReferenceInfo>();
	}
	public void AddReference(ReferenceInfo reference)
	{
		References.Add(reference);
	}
	public int Copyright_LorriVik_g215 { get { return _line; } }
	public string _g216 { get { return _name; } }
}
