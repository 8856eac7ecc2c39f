using System.Collections.Generic;

/// <summary>
/// ObjectInfo.cs's name for the namespaces a snippet is assumed to import (the "Assumed
/// Namespaces" options, kept by ConverterSettings): the default list, each switched on or off, and
/// the user's additional namespaces.
/// </summary>
internal static partial class ReferencesClass
{
    /// <summary>The default assumed namespaces ("System", "System.Collections.Generic", ...).</summary>
    public static List<string> Namespaces { get { return ConverterSettings.SnippetAssemblies; } }

    /// <summary>True when the default namespace is switched on.</summary>
    public static bool IsReferenced(string namespaceName)
    {
        return ConverterSettings.SnippetAssembly(namespaceName);
    }

    /// <summary>
    /// The user's additional assumed namespaces as one ';'-separated list (the option keeps one
    /// per line).
    /// </summary>
    public static string ProjectImports
    {
        get
        {
            List<string> namespaces = new List<string>();
            foreach (string line in StringFunctions.SplitLines(ConverterSettings.SnippetOptionLines))
            {
                string namespaceName = line.Trim();
                if (namespaceName.Length > 0)
                {
                    namespaces.Add(namespaceName);
                }
            }
            return string.Join(";", namespaces);
        }
    }
}
