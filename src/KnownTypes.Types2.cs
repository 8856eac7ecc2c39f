using System.Collections.Generic;

/// <summary>
/// ObjectInfo.cs's and CodeFormatter.cs's name for the types the conversion knows: the two
/// assembly sets of the main version's assembly model (_g537: g540 the framework assemblies,
/// _g539 the project's references and a snippet's assumed assemblies), the methods whose result
/// is a plain Object, and the type names to colour in a code pane.
/// </summary>
internal static partial class KnownTypes
{
    /// <summary>The framework assemblies (_g537.g540).</summary>
    public static AssemblyTypeSet FrameworkTypes { get { return ExternalTypes.Framework; } }

    /// <summary>The referenced (library) assemblies (_g537._g539).</summary>
    public static AssemblyTypeSet LibraryTypes { get { return ExternalTypes.Referenced; } }

    /// <summary>
    /// Methods that return a plain Object whatever their owner ("x.Clone()", "MemberwiseClone()",
    /// "GetObject()"): the set CSharp_Support keeps for them.
    /// </summary>
    public static HashSet<string> ObjectMethods { get { return CSharp_Support.Copy_COM_MethodNamesToNotConvertToParentheses; } }

    /// <summary>
    /// The names of the types declared in the code last converted (the symbol passes' Types pass
    /// collects them); the code panes colour them as type names.
    /// </summary>
    public static IEnumerable<string> Names { get { return TypeNames.DeclaredNames; } }
}
