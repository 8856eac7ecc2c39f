/*
 * Holds one reference's name, start and end positions, type name, depth and flags. IsObject is
 * computed once in the constructor from the type name, so later changes to TypeName do not update
 * it.
 */
using System;
using System.Windows.Forms;

internal class ReferenceInfo
{
	public string Name;
	public int Start;
	public int End;
	public bool IsFirst; //the first item in the list
	public bool IsObject; //type is Object
	public string TypeName;
	public int Depth;
	public bool Flag;
	public ReferenceInfo(string name, int start, int end, string typeName, int depth, bool isFirst, bool flag)
	{
		Name = name;
		Start = start;
		End = end;
		TypeName = typeName;
		IsObject = _g1378._g1418(TypeName) == Copyright_LorriVik_g1375.Object;
		Depth = depth;
		IsFirst = isFirst;
		Flag = flag;
	}
}
