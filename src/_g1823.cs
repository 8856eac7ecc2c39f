using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Type facts across every known source (main version's g1823): the user's types (g2191) and the
/// two library sets of g537. Also the two flags that decide the Option lines of the output.
/// </summary>
internal static partial class _g1823
{
    /// <summary>Set when a local is declared without a type: Option Infer On is written.</summary>
    public static bool _g1827;

    /// <summary>Set when dynamic typing was converted to Object: Option Strict Off is written.</summary>
    public static bool _g1828;

    /// <summary>
    /// Clears the flags at the end of a conversion.
    /// </summary>
    public static void Copyright_LorriVik_g255()
    {
        _g1827 = false;
        _g1828 = false;
    }

    /// <summary>
    /// The parameter list of a delegate type with the given number of type arguments, or null when
    /// no library knows it.
    /// </summary>
    public static string _g106(string delegateType, int genericCount)
    {
        foreach (_g156 set in new _g156[] { _g537._g539, _g537.Copyright_LorriVik_g540 })
        {
            foreach (_g1733 loader in set.Loaders)
            {
                string result = loader._g106(delegateType, genericCount);
                if (result != null)
                    return result;
            }
        }
        return null;
    }

    /// <summary>
    /// True when the name is an enum type of a library namespace that the code can reach.
    /// </summary>
    public static bool _g139(string name)
    {
        if (string.IsNullOrEmpty(name))
            return false;
        string simpleName = name;
        List<string> namespaces = new List<string>();
        int lastDot = name.LastIndexOf('.');
        if (lastDot > -1)
        {
            namespaces.Add(name.Substring(0, lastDot));
            simpleName = name.Substring(lastDot + 1);
        }
        namespaces.AddRange(ImportRegistry.GetNamespacesContaining(simpleName));
        namespaces.AddRange(ImportRegistry.Imports);
        foreach (string namespaceName in namespaces)
        {
            foreach (_g156 set in new _g156[] { _g537._g539, _g537.Copyright_LorriVik_g540 })
            {
                foreach (_g1733 loader in set.Loaders)
                {
                    if (loader._g139(simpleName, namespaceName))
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when a type of this name and generic arity is known to the user's code or a library.
    /// </summary>
    public static bool _g172(string typeName, int genericCount)
    {
        return _g2191._g172(typeName, genericCount) || _g537._g539._g172(typeName, genericCount) || _g537.Copyright_LorriVik_g540._g172(typeName, genericCount);
    }

    /// <summary>
    /// True when a qualified expression starts with an enum type, so it names an enum member, which
    /// is a value and is not compared with Is.
    /// </summary>
    public static bool _g1829(string expression, string context)
    {
        int dot = expression.LastIndexOf('.');
        if (dot <= 0)
            return false;
        string qualifier = expression.Substring(0, dot).Trim();
        return _g139(qualifier);
    }

    /// <summary>
    /// True when the (VB or C#) type name is a value type: a primitive, a structure or an enum.
    /// </summary>
    public static bool _g1834(string typeName)
    {
        if (string.IsNullOrEmpty(typeName))
            return false;
        switch (typeName)
        {
            case "Integer": case "Long": case "Short": case "Byte": case "SByte": case "UInteger": case "ULong": case "UShort":
            case "Double": case "Single": case "Decimal": case "Boolean": case "Char": case "Date":
            case "int": case "long": case "short": case "byte": case "sbyte": case "uint": case "ulong": case "ushort":
            case "double": case "float": case "decimal": case "bool": case "char": case "DateTime": case "TimeSpan": case "Guid":
            case "IntPtr": case "UIntPtr":
                return true;
        }
        if (typeName.EndsWith("?", StringComparison.Ordinal))
            return false; // nullable values can be Nothing
        return _g1378._g1396(typeName) || _g139(typeName);
    }

    /// <summary>
    /// The VB spelling of a C# type name: keywords become VB type names, generic argument lists
    /// become (Of ...), array brackets become parentheses. "List&lt;int[]&gt;" gives
    /// "List(Of Integer())".
    /// </summary>
    public static string _g1839(string typeName)
    {
        if (typeName == null)
            return "";
        string text = typeName.Trim();
        if (text.Length == 0)
            return text;
        StringBuilder result = new StringBuilder();
        int index = 0;
        while (index < text.Length)
        {
            char ch = text[index];
            if (CharacterExtensionMethods.IsIdentifierStartCharacter(ch) || ch == '@')
            {
                int start = index;
                while (index < text.Length && (CharacterExtensionMethods.IsIdentifierCharacter(text[index]) || text[index] == '@'))
                    index++;
                string word = text.Substring(start, index - start).TrimStart('@');
                bool qualified = start > 0 && text[start - 1] == '.';
                result.Append(qualified ? word : VbTypeKeyword(word));
                continue;
            }
            if (ch == '<')
            {
                int close = DelimiterHelper.FindGenericClose(text, index);
                if (close > index)
                {
                    string[] arguments = StringFunctions.SplitOutsideGroups(text.Substring(index + 1, close - index - 1), ',');
                    result.Append("(Of ");
                    for (int i = 0; i < arguments.Length; i++)
                    {
                        if (i > 0)
                            result.Append(", ");
                        result.Append(_g1839(arguments[i]));
                    }
                    result.Append(")");
                    index = close + 1;
                    continue;
                }
            }
            if (ch == '[')
            {
                result.Append('(');
                index++;
                continue;
            }
            if (ch == ']')
            {
                result.Append(')');
                index++;
                continue;
            }
            if (ch == '*')
            {
                index++; // pointers have no VB form
                continue;
            }
            result.Append(ch);
            index++;
        }
        return result.ToString();
    }

    /// <summary>
    /// The VB type name for a C# type keyword, or the word itself.
    /// </summary>
    internal static string VbTypeKeyword(string word)
    {
        switch (word)
        {
            case "int": return "Integer";
            case "long": return "Long";
            case "short": return "Short";
            case "byte": return "Byte";
            case "sbyte": return "SByte";
            case "uint": return "UInteger";
            case "ulong": return "ULong";
            case "ushort": return "UShort";
            case "double": return "Double";
            case "float": return "Single";
            case "decimal": return "Decimal";
            case "bool": return "Boolean";
            case "char": return "Char";
            case "string": return "String";
            case "object": return "Object";
            case "dynamic": _g1828 = true; return "Object";
            case "void": return "Void";
            case "nint": return "IntPtr";
            case "nuint": return "UIntPtr";
        }
        return word;
    }

    /// <summary>
    /// The text that follows "Function(" or "Sub(" for a lambda whose parameter list opens at
    /// paramStart: the parameters, the closing parenthesis and the body, without the "=&gt;" and
    /// without the last closing parenthesis of the line, which the caller writes.
    /// </summary>
    public static string Copyright_LorriVik_g1840(string line, int paramStart, int depth)
    {
        int paramEnd = DelimiterHelper.FindClosing(line, paramStart, _g231.Round);
        if (paramEnd == -1)
            return line.Substring(paramStart + 1);
        string parameters = line.Substring(paramStart + 1, paramEnd - paramStart - 1).Trim();
        // typed parameters "int a" become "a As Integer"
        string[] parts = StringFunctions.SplitOutsideGroups(parameters, ',');
        StringBuilder converted = new StringBuilder();
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i].Trim();
            if (part.Length == 0)
                continue;
            if (converted.Length > 0)
                converted.Append(", ");
            int space = part.LastIndexOf(' ');
            if (space > 0)
            {
                string name = part.Substring(space + 1);
                string type = part.Substring(0, space).Trim();
                string byRef = "";
                if (type.StartsWith("ref ", StringComparison.Ordinal) || type.StartsWith("out ", StringComparison.Ordinal))
                {
                    byRef = "ByRef ";
                    type = type.Substring(4).Trim();
                }
                converted.Append(byRef + name + " As " + _g1839(type));
            }
            else
            {
                converted.Append(part);
            }
        }
        string rest = line.Substring(paramEnd + 1).TrimStart();
        if (rest.StartsWith("=>", StringComparison.Ordinal))
            rest = rest.Substring(2).TrimStart();
        string body = rest.TrimEnd();
        if (body.EndsWith(";", StringComparison.Ordinal))
            body = body.Substring(0, body.Length - 1).TrimEnd();
        if (body.EndsWith(")", StringComparison.Ordinal))
            body = body.Substring(0, body.Length - 1);
        return converted + ") " + body;
    }
}
