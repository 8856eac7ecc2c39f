using System;
using System.Collections.Generic;

/// <summary>
/// The namespaces a converted file needs Imports for (final pass). The assembly loaders report
/// the namespaces of the library types they load (_g633); a written line is then searched for the
/// library type names it uses without a namespace, and the namespaces declaring them are given
/// back (_g634). A snippet gets "Imports System" only when one of its lines uses a type of System.
/// </summary>
internal static partial class _g627
{
    /// <summary>Namespaces of the loaded library types.</summary>
    private static readonly HashSet<string> libraryNamespaces = new HashSet<string>();

    /// <summary>Start of a conversion.</summary>
    public static void _g632()
    {
        libraryNamespaces.Clear();
    }

    /// <summary>A library type of this namespace was loaded.</summary>
    public static void _g633(string namespaceName)
    {
        if (!string.IsNullOrEmpty(namespaceName))
        {
            libraryNamespaces.Add(namespaceName);
        }
    }

    /// <summary>
    /// The namespaces of the library types the line names without qualification (an Imports line
    /// and comment lines name none). True when there is at least one.
    /// </summary>
    public static bool _g634(ref string line, out HashSet<string> importedNamespaces)
    {
        importedNamespaces = new HashSet<string>();
        string text = line.TrimStart();
        if (text.Length == 0 || text.StartsWith(App._g16, StringComparison.Ordinal) || text.StartsWith("Imports ", StringComparison.Ordinal) || text.StartsWith("#", StringComparison.Ordinal))
        {
            return false;
        }
        int i = 0;
        while (i < text.Length)
        {
            char ch = text[i];
            if (ch == '"')
            {
                int end = StringFunctions.StringLiteralEnd(text, i);
                i = end > i ? end + 1 : text.Length;
                continue;
            }
            if (ch == App._g16[0])
            {
                // The rest is a comment.
                break;
            }
            if (CharacterExtensionMethods.IsIdentifierStartCharacter(ch))
            {
                int start = i;
                do
                {
                    i++;
                }
                while (i < text.Length && CharacterExtensionMethods.IsIdentifierCharacter(text[i]));
                // A member name (after '.') or a name the code declares is not a library type.
                if (start > 0 && text[start - 1] == '.')
                {
                    continue;
                }
                string name = text.Substring(start, i - start);
                if (_g2191._g1256(name) || _g2191._g1258(name) || _g2191.IsTypeName(name))
                {
                    continue;
                }
                foreach (string namespaceName in ImportRegistry.GetNamespacesContaining(name))
                {
                    if (libraryNamespaces.Count == 0 || libraryNamespaces.Contains(namespaceName))
                    {
                        importedNamespaces.Add(namespaceName);
                    }
                }
                continue;
            }
            i++;
        }
        return importedNamespaces.Count > 0;
    }
}
