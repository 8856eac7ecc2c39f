using System.Collections.Generic;

/// <summary>The declared type names as a list, for the code panes.</summary>
internal static partial class TypeNames
{
    /// <summary>A copy of the declared type names, so that a new conversion may change the set meanwhile.</summary>
    public static List<string> DeclaredNames
    {
        get { return new List<string>(declaredTypeNames); }
    }
}
