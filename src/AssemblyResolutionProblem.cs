global using _g1077 = AssemblyResolutionProblem;
using System;

/// <summary>
/// One reference of a project that could not be resolved to an assembly file (the main version's
/// g1077). An assembly or COM reference carries its name in AssemblyName; a project reference
/// carries the referenced project's name in ProjectName. The assembly-resolution dialog (_g679)
/// fills in ResolvedPath when the user locates the file.
/// </summary>
internal partial class AssemblyResolutionProblem
{
    public string AssemblyName;
    public string ProjectName;
    public bool IsComReference;
    public string ResolvedPath = "";

    public AssemblyResolutionProblem(string assemblyName, string projectName, bool isComReference)
    {
        AssemblyName = assemblyName ?? "";
        ProjectName = projectName ?? "";
        IsComReference = isComReference;
    }

    /// <summary>The name the reference is known by: the assembly name, else the project name.</summary>
    public string ReferenceName
    {
        get { return AssemblyName.Length > 0 ? AssemblyName : ProjectName; }
    }

    /// <summary>The file name the reference is looked for under (COM references through their interop assembly).</summary>
    public string AssemblyFileName
    {
        get
        {
            if (IsComReference && !ReferenceName.StartsWith("Interop.", StringComparison.OrdinalIgnoreCase))
                return "Interop." + ReferenceName + ".dll";
            return ReferenceName + ".dll";
        }
    }

    /// <summary>What the reference is, as the dialog and the console show it.</summary>
    public string Description
    {
        get
        {
            if (ProjectName.Length > 0 && AssemblyName.Length == 0)
                return "Project reference: " + ProjectName;
            if (IsComReference)
                return "COM reference: " + AssemblyName;
            return "Assembly reference: " + AssemblyName;
        }
    }

    public void DisplayAssemblyResolutionFailureMessageToConsole()
    {
        Console.WriteLine("The " + Description.Substring(0, Description.IndexOf(':')).ToLower() + " '" + ReferenceName + "' could not be resolved; members from it are converted without type information.");
    }

    public override string ToString()
    {
        return Description;
    }
}
