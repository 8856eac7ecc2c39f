using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The type header conversions of the main version (g1738: _g1746 class, _g1747 structure, _g1748
/// interface), written from the engine's calls (_g1872.Declarations.cs: the class, structure and interface
/// header handlers) and the readable twins (BlockStatementConverter.ConvertClassDeclaration,
/// StatementConverter.ConvertStructureDeclaration / ConvertInterfaceDeclaration,
/// ConversionPasses.ConvertClassHeader), whose header bodies (DeclarationConverter.*,
/// LineConverter.Convert*Header) no file holds.
/// The header arrives with its generic lists already in VB form ("class Foo(Of T) : Base(Of T)",
/// _g1762 runs first); angle brackets are taken too. The header line becomes the VB declaration
/// only ("Public MustInherit Class Foo(Of T As New)"); the base class and the interfaces are
/// handed back for the caller, which writes the Inherits and Implements lines after the header.
/// </summary>
internal static partial class _g1738
{
    /// <summary>
    /// A class header. baseType/baseTypeArguments: the base class ("" when the class has none) and
    /// its type arguments in VB form ("(Of T)"); implementsList: the implemented interfaces as the
    /// Implements line lists them; interfaceNames: the same, for the type record (_g1861).
    /// isMustInherit: the class is abstract. A static class becomes NotInheritable (the engine may
    /// turn it into a Module).
    /// </summary>
    public static void _g1746(ref string line, string className, int typeParameterCount, List<string> implementsList, List<string> interfaceNames, bool isTopLevel, out string baseType, out string baseTypeArguments, out bool isMustInherit)
    {
        baseType = "";
        baseTypeArguments = "";
        isMustInherit = false;
        string indent, modifiers, name, typeParameters, bases;
        if (!SplitTypeHeader(line, Keywords.CSClass, out indent, out modifiers, out name, out typeParameters, out bases))
        {
            return;
        }
        isMustInherit = StringFunctions.IndexOfWord(modifiers, "abstract", 0, false, true) > -1;
        if (StringFunctions.IndexOfWord(modifiers, Keywords.CSStatic, 0, false, true) > -1)
        {
            // A static class can neither be created nor inherited from: NotInheritable, with the
            // "static" removed (it would read Shared, which a class can not be).
            StringFunctions.ReplaceWord(ref modifiers, Keywords.CSStatic, "", false, false, true);
            if (StringFunctions.IndexOfWord(modifiers, "sealed", 0, false, true) == -1)
            {
                modifiers = modifiers + " sealed";
            }
        }
        string[] baseList = SplitBaseList(bases);
        for (int i = 0; i < baseList.Length; i++)
        {
            string baseName, baseArguments;
            SplitBaseName(baseList[i], out baseName, out baseArguments);
            if (baseName.Length == 0)
            {
                continue;
            }
            // Only the first entry of a C# base list can be a class; it is taken as one unless it
            // is known, or named, as an interface.
            if (i == 0 && !IsInterfaceName(baseName, CountBaseArguments(baseArguments)))
            {
                baseType = baseName;
                baseTypeArguments = baseArguments;
            }
            else
            {
                implementsList.Add(baseName + baseArguments);
                interfaceNames.Add(baseName + baseArguments);
            }
        }
        line = indent + BuildTypeHeader(modifiers, "Class", name, typeParameters, isTopLevel);
    }

    /// <summary>
    /// A structure header: every entry of the base list is an interface (implementsList for the
    /// Implements line, interfaceNames for the type record). "readonly" and "ref" structures have
    /// no VB form: the modifiers are dropped and a note is added.
    /// </summary>
    public static void _g1747(ref string line, List<string> implementsList, List<string> interfaceNames, bool isTopLevel)
    {
        string indent, modifiers, name, typeParameters, bases;
        if (!SplitTypeHeader(line, Keywords.CSStruct, out indent, out modifiers, out name, out typeParameters, out bases))
        {
            return;
        }
        if (StringFunctions.IndexOfWord(modifiers, "readonly", 0, false, true) > -1)
        {
            StringFunctions.ReplaceWord(ref modifiers, "readonly", "", false, false, true);
            _g857._g873(ConversionIssue.ReadOnlyStruct);
        }
        if (StringFunctions.IndexOfWord(modifiers, "ref", 0, false, true) > -1)
        {
            StringFunctions.ReplaceWord(ref modifiers, "ref", "", false, false, true);
            _g857._g873(ConversionIssue.RefStruct);
        }
        foreach (string entry in SplitBaseList(bases))
        {
            string baseName, baseArguments;
            SplitBaseName(entry, out baseName, out baseArguments);
            if (baseName.Length > 0)
            {
                implementsList.Add(baseName + baseArguments);
                interfaceNames.Add(baseName + baseArguments);
            }
        }
        line = indent + BuildTypeHeader(modifiers, "Structure", name, typeParameters, isTopLevel);
    }

    /// <summary>
    /// An interface header. inheritsText: "Inherits A, B(Of T)" for the base interfaces ("" when
    /// there are none), which the caller writes on the line after the header.
    /// </summary>
    public static void _g1748(ref string line, bool isTopLevel, out string inheritsText)
    {
        inheritsText = "";
        string indent, modifiers, name, typeParameters, bases;
        if (!SplitTypeHeader(line, Keywords.CSInterface, out indent, out modifiers, out name, out typeParameters, out bases))
        {
            return;
        }
        List<string> inherited = new List<string>();
        foreach (string entry in SplitBaseList(bases))
        {
            string baseName, baseArguments;
            SplitBaseName(entry, out baseName, out baseArguments);
            if (baseName.Length > 0)
            {
                inherited.Add(baseName + baseArguments);
            }
        }
        if (inherited.Count > 0)
        {
            inheritsText = Keywords.VBInherits + " " + string.Join(", ", inherited);
        }
        line = indent + BuildTypeHeader(modifiers, "Interface", name, typeParameters, isTopLevel);
    }

    /// <summary>
    /// Splits "public abstract class Foo(Of T) : Base, IBar where T : new()" into the modifiers
    /// ("public abstract"), the name ("Foo"), the VB type parameter list with the constraints of
    /// the where clauses ("(Of T As New)") and the base list ("Base, IBar"). False when the keyword
    /// is not on the line.
    /// </summary>
    private static bool SplitTypeHeader(string line, string keyword, out string indent, out string modifiers, out string name, out string typeParameters, out string bases)
    {
        indent = StringFunctions.LeadingWhitespace(line);
        modifiers = "";
        name = "";
        typeParameters = "";
        bases = "";
        string text = line.Trim().TrimEnd('{', ' ', ';').TrimEnd();
        int keywordIndex = StringFunctions.IndexOfWord(text, keyword, 0, false, true);
        if (keywordIndex == -1)
        {
            return false;
        }
        modifiers = text.Substring(0, keywordIndex).Trim();
        string rest = text.Substring(keywordIndex + keyword.Length).Trim();

        // The where clauses end the header.
        string whereClauses = "";
        int whereIndex = StringFunctions.IndexOfWord(rest, "where", 0, false, true);
        if (whereIndex > -1)
        {
            whereClauses = rest.Substring(whereIndex);
            rest = rest.Substring(0, whereIndex).Trim();
        }

        // The base list starts at the first ':' outside brackets.
        int colonIndex = -1;
        int depth = 0;
        for (int i = 0; i < rest.Length; i++)
        {
            char c = rest[i];
            if (c == '(' || c == '<' || c == '[')
            {
                depth++;
            }
            else if (c == ')' || c == '>' || c == ']')
            {
                depth--;
            }
            else if (c == ':' && depth == 0)
            {
                colonIndex = i;
                break;
            }
        }
        if (colonIndex > -1)
        {
            bases = rest.Substring(colonIndex + 1).Trim();
            rest = rest.Substring(0, colonIndex).Trim();
        }

        // The name, then its type parameter list "(Of T, U)" or "<T, U>".
        int nameEnd = 0;
        while (nameEnd < rest.Length && (CharacterExtensionMethods.IsIdentifierCharacter(rest[nameEnd]) || rest[nameEnd] == '@'))
        {
            nameEnd++;
        }
        name = rest.Substring(0, nameEnd).TrimStart('@');
        string parameterText = rest.Substring(nameEnd).Trim();
        string parameterList = "";
        if (parameterText.StartsWith("(Of ", StringComparison.Ordinal) && parameterText.EndsWith(")", StringComparison.Ordinal))
        {
            parameterList = parameterText.Substring("(Of ".Length, parameterText.Length - "(Of ".Length - 1);
        }
        else if (parameterText.StartsWith("<", StringComparison.Ordinal) && parameterText.EndsWith(">", StringComparison.Ordinal))
        {
            parameterList = parameterText.Substring(1, parameterText.Length - 2);
        }
        if (parameterList.Trim().Length > 0)
        {
            // ConvertTypeParameters (member headers) reads "<...>" with the where clauses.
            typeParameters = ConvertTypeParameters("<" + parameterList + ">", ref whereClauses);
        }
        return name.Length > 0;
    }

    /// <summary>
    /// "Public MustInherit Class Foo(Of T)": the C# modifiers in VB form, with Partial first; a
    /// type without an access modifier is Friend at the top level and Private when nested (VB
    /// makes nested types Public otherwise).
    /// </summary>
    private static string BuildTypeHeader(string modifiers, string vbKeyword, string name, string typeParameters, bool isTopLevel)
    {
        string text = modifiers.Trim();
        bool isPartial = StringFunctions.IndexOfWord(text, "partial", 0, false, true) > -1;
        if (isPartial)
        {
            StringFunctions.ReplaceWord(ref text, "partial", "", false, false, true);
        }
        text = text + " ";
        ConvertModifiers(ref text, true, text.Trim().Length > 0);
        StringFunctions.CollapseDoubleSpaces(ref text);
        text = text.Trim();
        bool hasAccess = StringFunctions.IndexOfWord(text, "Public", 0, false, true) > -1 || StringFunctions.IndexOfWord(text, "Private", 0, false, true) > -1 || StringFunctions.IndexOfWord(text, "Protected", 0, false, true) > -1 || StringFunctions.IndexOfWord(text, "Friend", 0, false, true) > -1;
        if (!hasAccess)
        {
            text = ((isTopLevel ? "Friend" : "Private") + " " + text).Trim();
        }
        if (isPartial)
        {
            text = "Partial " + text;
        }
        return text + " " + vbKeyword + " " + name + typeParameters;
    }

    /// <summary>The entries of a base list, split at the commas outside brackets.</summary>
    private static string[] SplitBaseList(string bases)
    {
        List<string> entries = new List<string>();
        int depth = 0;
        int start = 0;
        for (int i = 0; i < bases.Length; i++)
        {
            char c = bases[i];
            if (c == '(' || c == '<' || c == '[' || c == '{')
            {
                depth++;
            }
            else if (c == ')' || c == '>' || c == ']' || c == '}')
            {
                depth--;
            }
            else if (c == ',' && depth == 0)
            {
                entries.Add(bases.Substring(start, i - start).Trim());
                start = i + 1;
            }
        }
        if (bases.Substring(start).Trim().Length > 0)
        {
            entries.Add(bases.Substring(start).Trim());
        }
        return entries.ToArray();
    }

    /// <summary>
    /// "Base(Of T)" gives "Base" and "(Of T)"; "Base&lt;int&gt;" gives "Base" and "(Of Integer)". The
    /// type names are VB type names.
    /// </summary>
    private static void SplitBaseName(string entry, out string name, out string typeArguments)
    {
        string text = entry.Trim().TrimStart('@');
        name = text;
        typeArguments = "";
        int angle = text.IndexOf('<');
        int paren = text.IndexOf('(');
        if (angle > -1 && (paren == -1 || angle < paren))
        {
            int close = text.LastIndexOf('>');
            if (close > angle)
            {
                typeArguments = "(Of " + text.Substring(angle + 1, close - angle - 1).Trim() + ")";
                name = text.Substring(0, angle).Trim();
            }
        }
        else if (paren > -1)
        {
            typeArguments = text.Substring(paren).Trim();
            name = text.Substring(0, paren).Trim();
        }
        name = _g1823._g1839(name.Replace("::", "."));
        if (typeArguments.Length > 0)
        {
            typeArguments = _g1823._g1839(typeArguments);
        }
    }

    /// <summary>The number of type arguments in "(Of A, B(Of C))": 2; 0 for "".</summary>
    private static int CountBaseArguments(string typeArguments)
    {
        if (typeArguments.Length < "(Of )".Length)
        {
            return 0;
        }
        return StringFunctions.SplitOutsideGroups(typeArguments.Substring("(Of ".Length, typeArguments.Length - "(Of ".Length - 1), ',').Length;
    }

    /// <summary>
    /// Whether a base type is an interface: a type of the converted code says so by its kind (the
    /// symbol passes file every declared type); any other name is taken as an interface when it
    /// follows the .NET naming rule "I" + capital letter ("IDisposable", "IList").
    /// </summary>
    private static bool IsInterfaceName(string typeName, int arity)
    {
        TypeDetails declared = TypeRegistry.FindType(typeName, arity);
        if (declared != null)
        {
            return declared.Category == TypeKind.InterfaceType;
        }
        string simpleName = CharacterExtensionMethods.LastIdentifier(typeName);
        return simpleName.Length > 1 && simpleName[0] == 'I' && char.IsUpper(simpleName[1]);
    }
}
