using System.Collections.Generic;

/// <summary>
/// One type the main pass is inside (a class, structure or the unnamed snippet type), kept on the
/// pass state's type stack (_g1882._g1883). The readable twins build it with the same seven
/// arguments: BlockStatementConverter.ConvertClassDeclaration (BlockInfo) and
/// StatementConverter.ConvertStructureDeclaration (TypeContext).
/// </summary>
internal partial class _g1861
{
    /// <summary>The type's own name ("" for the unnamed snippet type).</summary>
    public string _g1529 = "";
    /// <summary>The base type the class inherits from ("" when none).</summary>
    public string _g1862 = "";
    /// <summary>The class is abstract (MustInherit).</summary>
    public bool _g1863;
    /// <summary>The type is a structure (a value type: "Me" comparisons stay as written).</summary>
    public bool _g1864;
    /// <summary>The interfaces the type implements, as written in its header.</summary>
    public List<string> _g1865 = new List<string>();
    /// <summary>The indent of the type's header line.</summary>
    public string _g1866 = "";
    /// <summary>The number of the type's own type parameters.</summary>
    public int _g1867;
    /// <summary>The class became a VB Module (its members lose Shared).</summary>
    public bool _g1868;

    public _g1861(string name, string baseType, bool isMustInherit, List<string> interfaces, bool isStructure, string indent, int typeParameterCount)
    {
        _g1529 = name ?? "";
        _g1862 = baseType ?? "";
        _g1863 = isMustInherit;
        _g1865 = interfaces ?? new List<string>();
        _g1864 = isStructure;
        _g1866 = indent ?? "";
        _g1867 = typeParameterCount;
    }
}
