global using TypeConverter = SourceFileSet;

/// <summary>
/// The main version's numbered names (g195: SourceFileSet, the project's own references, which is
/// _g537._g539) and the names the reflection donor CSharp_Support gives the same members
/// (there the set is "_TypeConverter" of type "TypeConverter").
/// </summary>
internal partial class SourceFileSet
{
    public bool _g196(string filePath, bool mapTypeNames)
    {
        return AddSourceFile(filePath, mapTypeNames);
    }

    /// <summary>Reads the project's references; from here on the conversion is a project's, not a snippet's.</summary>
    public void _g197()
    {
        ConversionMode.IsSnippetConversion = false;
        ProcessSourceFiles();
    }

    /// <summary>Loads the assembly at the path into the set; false when it cannot be loaded.</summary>
    public bool LoadContainingFileData(string filePath, bool mapTypeNames)
    {
        return AddSourceFile(filePath, mapTypeNames);
    }
}
