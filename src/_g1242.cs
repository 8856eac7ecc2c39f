using System;
using System.Collections.Generic;

/// <summary>
/// Using aliases and the types of the code by name. The main pass expands the aliases of a file in
/// every statement before converting it (_g1244: "using Col = System.Collections;" makes
/// "Col.ArrayList" read "System.Collections.ArrayList", so every later step sees full names), and
/// writes the static-using aliases back near the end (Copyright_LorriVik_g1245). The pairs map an
/// alias to what it stands for. It also finds the code's own types for the type-scope stack
/// (_g119, Copyright_LorriVik_g1250) and reads the base-type list of a type header (_g1301).
/// </summary>
internal static partial class _g1242
{
    /// <summary>The pairs expanded in the current file (alias → target), for StringAliases.</summary>
    private static readonly Dictionary<string, string> appliedAliases = new Dictionary<string, string>();

    /// <summary>
    /// Expands the aliases of the pairs where the line uses them: as the first part of a name
    /// ("Col.ArrayList"), with the extern-alias separator ("Col::ArrayList"), or alone. A member
    /// access (".Col") or a longer name is left alone.
    /// </summary>
    public static void _g1244(ref string line, Dictionary<string, string> aliasPairs)
    {
        if (aliasPairs == null || aliasPairs.Count == 0 || string.IsNullOrEmpty(line))
        {
            return;
        }
        foreach (KeyValuePair<string, string> pair in aliasPairs)
        {
            if (App._g21)
            {
                return;
            }
            string alias = pair.Key;
            string target = pair.Value;
            if (string.IsNullOrEmpty(alias) || string.IsNullOrEmpty(target) || alias == target)
            {
                continue;
            }
            if (line.IndexOf(alias, StringComparison.Ordinal) == -1)
            {
                continue;
            }
            // "Alias::Name" is the extern-alias form of "Alias.Name".
            if (line.IndexOf(alias + "::", StringComparison.Ordinal) > -1)
            {
                StringFunctions.ReplaceWordNotMember(ref line, alias + "::", target + ".", true, true, true);
            }
            int index = -1;
            while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, alias, index + 1, false, true)) > -1)
            {
                // A declaration of a local or member with the alias's name is not a use of it.
                char next = StringFunctions.NextNonWhiteChar(line, index + alias.Length);
                if (next == '=' && StringFunctions.NextNonWhiteChar(line, StringFunctions.NextNonWhiteIndex(line, index + alias.Length) + 1) != '=')
                {
                    continue;
                }
                StringFunctions.ReplaceAt(ref line, index, alias.Length, target);
                index += target.Length - 1;
            }
            appliedAliases[alias] = target;
        }
    }

    /// <summary>
    /// Writes the aliases of the pairs back where the line holds what they stand for (the reverse
    /// of _g1244).
    /// </summary>
    public static void Copyright_LorriVik_g1245(ref string line, Dictionary<string, string> aliasPairs)
    {
        if (aliasPairs == null || aliasPairs.Count == 0 || string.IsNullOrEmpty(line))
        {
            return;
        }
        foreach (KeyValuePair<string, string> pair in aliasPairs)
        {
            if (App._g21)
            {
                return;
            }
            RestoreAlias(ref line, pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// Writes back every alias expanded in the current file (StringAliases.ApplyAliases: the copy of
    /// the source line in a comment shows the names as the user wrote them).
    /// </summary>
    public static void RestoreAppliedAliases(ref string line)
    {
        if (string.IsNullOrEmpty(line) || appliedAliases.Count == 0)
        {
            return;
        }
        foreach (KeyValuePair<string, string> pair in appliedAliases)
        {
            RestoreAlias(ref line, pair.Key, pair.Value);
        }
    }

    private static void RestoreAlias(ref string line, string alias, string target)
    {
        if (string.IsNullOrEmpty(alias) || string.IsNullOrEmpty(target) || alias == target)
        {
            return;
        }
        if (line.IndexOf(target, StringComparison.Ordinal) == -1)
        {
            return;
        }
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, target, index + 1, false, true)) > -1)
        {
            StringFunctions.ReplaceAt(ref line, index, target.Length, alias);
            index += alias.Length - 1;
        }
    }

    /// <summary>
    /// Whether a name with this generic arity is a type of the code (a class referred to without
    /// its namespace).
    /// </summary>
    public static bool Copyright_LorriVik_g1250(string name, int arity)
    {
        return _g2191.FindType(name, arity) != null;
    }

    /// <summary>
    /// The type of the code with this name and arity, and its full name; null (and the name as
    /// given) when the code declares none.
    /// </summary>
    public static _g2176 _g119(string name, int arity, out string resolvedName)
    {
        _g2176 type = _g2191.FindType(name, arity);
        resolvedName = type != null ? type._g216 : name;
        return type;
    }

    /// <summary>
    /// The base types listed in a type header from position on (at or after the ':'): split at the
    /// commas outside brackets, up to the body, a "where" constraint or the end. "class A : B,
    /// IList&lt;int&gt; {" gives "B" and "IList&lt;int&gt;".
    /// </summary>
    public static List<string> _g1301(string text, int position)
    {
        List<string> result = new List<string>();
        if (string.IsNullOrEmpty(text) || position < 0 || position >= text.Length)
        {
            return result;
        }
        int start = position;
        if (text[start] == ':')
        {
            start++;
        }
        else
        {
            int colon = StringFunctions.IndexOfOutsideStrings(text, ':', start);
            if (colon > -1 && text.Substring(start, colon - start).Trim().Length == 0)
            {
                start = colon + 1;
            }
        }
        int depth = 0;
        int itemStart = start;
        int end = text.Length;
        for (int i = start; i < text.Length; i++)
        {
            char ch = text[i];
            if (ch == '<' || ch == '(' || ch == '[')
            {
                depth++;
            }
            else if (ch == '>' || ch == ')' || ch == ']')
            {
                depth--;
            }
            else if (depth == 0 && (ch == '{' || ch == ';'))
            {
                end = i;
                break;
            }
            else if (depth == 0 && ch == 'w' && StringFunctions.IsWholeWord(text, "where", i))
            {
                end = i;
                break;
            }
            else if (depth == 0 && ch == ',')
            {
                AddBaseType(result, text.Substring(itemStart, i - itemStart));
                itemStart = i + 1;
            }
        }
        if (itemStart < end)
        {
            AddBaseType(result, text.Substring(itemStart, end - itemStart));
        }
        return result;
    }

    private static void AddBaseType(List<string> result, string item)
    {
        string name = item.Trim();
        if (name.Length > 0 && !result.Contains(name))
        {
            result.Add(name);
        }
    }

    /// <summary>
    /// End of a file's conversion: its aliases no longer apply.
    /// </summary>
    public static void _g256()
    {
        appliedAliases.Clear();
    }

    /// <summary>
    /// Start of a conversion.
    /// </summary>
    public static void _g409()
    {
        appliedAliases.Clear();
    }
}

/// <summary>
/// The aliases as StandardLists reads them: the C# line copied into a conversion comment was
/// taken after the file's using aliases were expanded, so they are written back first.
/// </summary>
internal static partial class StringAliases
{
    public static void ApplyAliases(ref string line)
    {
        _g1242.RestoreAppliedAliases(ref line);
    }
}
