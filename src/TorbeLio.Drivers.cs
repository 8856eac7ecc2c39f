/// <summary>
/// The assembly locations the user chose in the assembly-resolution dialog (_g679); the project
/// driver reads them back through LastResolvedAssemblyPath on the next run.
/// </summary>
internal static partial class TorbeLio
{
    /// <summary>Keeps the file the user chose for a reference of a project ("" forgets it).</summary>
    public static void SetLastResolvedAssemblyPath(string projectFolder, string referenceName, string assemblyPath)
    {
        string key = "Resolved assembly: " + projectFolder + "|" + referenceName;
        if (string.IsNullOrEmpty(assemblyPath))
            RemoveUserValue(key);
        else
            SetUserValue(key, assemblyPath);
    }
}
