using System.Collections.Generic;

/// <summary>
/// Reading of field declarations, using directives and attribute groups for the symbol passes
/// (CodeDetails, g405): fields are registered as class-level variables in the symbol table
/// (MemberRegistry.AddVariable, the main version's _g2191._g2206).
/// </summary>
internal static partial class DeclarationParser
{
    /// <summary>The modifiers a field or member declaration may start with (C#).</summary>
    private static readonly string[] declarationModifiers =
    {
        Keywords.CSPublic, Keywords.CSPrivate, Keywords.CSProtected, Keywords.CSInternal, Keywords.CSStatic,
        Keywords.CSReadOnly, Keywords.CSConst, Keywords.CSNew, Keywords.CSFixed, Keywords.CSAbstract, Keywords.CSVirtual,
        Keywords.CSOverride, Keywords.CSSealed, Keywords.CSExtern, Keywords.CSPartial, "volatile", "unsafe", "required", "async"
    };

    /// <summary>
    /// Takes the leading attribute groups off the text ("[Description("x")] Red" gives "Red"):
    /// the groups as written, the first attribute's name and its argument text.
    /// </summary>
    public static void StripAttributes(ref string text, out string attributeList, out string attributeName, out bool hasAttribute, out string attributeArguments)
    {
        attributeList = "";
        attributeName = "";
        attributeArguments = "";
        hasAttribute = false;
        string remaining = text.TrimStart();
        while (remaining.StartsWith("[", System.StringComparison.Ordinal))
        {
            int closeIndex = DelimiterHelper.FindClosing(remaining, 0, BracketType.Square);
            if (closeIndex == -1)
            {
                break;
            }
            string group = remaining.Substring(0, closeIndex + 1);
            if (!hasAttribute)
            {
                hasAttribute = true;
                string content = group.Substring(1, group.Length - 2).Trim();
                // A target prefix ("return:", "field:") is not part of the name.
                int colonIndex = StringFunctions.IndexOfOutsideStrings(content, ':', 0);
                int parenIndex = content.IndexOf('(');
                if (colonIndex > -1 && (parenIndex == -1 || colonIndex < parenIndex) && (colonIndex + 1 >= content.Length || content[colonIndex + 1] != ':'))
                {
                    content = content.Substring(colonIndex + 1).Trim();
                    parenIndex = content.IndexOf('(');
                }
                string first = StringFunctions.SplitOutsideGroups(content, ',')[0].Trim();
                parenIndex = first.IndexOf('(');
                if (parenIndex > -1)
                {
                    attributeName = first.Substring(0, parenIndex).Trim();
                    attributeArguments = DelimiterHelper.GetDelimitedContent(first, parenIndex, BracketType.Round).Trim();
                }
                else
                {
                    attributeName = first;
                }
            }
            attributeList += group;
            remaining = remaining.Substring(closeIndex + 1).TrimStart();
        }
        if (hasAttribute)
        {
            text = remaining;
        }
    }

    /// <summary>
    /// Prepares a field declaration for reading: attribute groups and the final semicolon are
    /// removed and "new"/"volatile"/"unsafe" (no VB field equivalent, no effect on the field's type)
    /// are dropped.
    /// </summary>
    public static void NormalizeField(ref string line)
    {
        string attributeList, attributeName, attributeArguments;
        bool hasAttribute;
        StripAttributes(ref line, out attributeList, out attributeName, out hasAttribute, out attributeArguments);
        line = line.Trim().TrimEnd(';').TrimEnd();
        foreach (string modifier in new string[] { Keywords.CSNew, "volatile", "unsafe" })
        {
            int index = StringFunctions.IndexOfOutsideStrings(line, modifier + " ", 0, false, true);
            if (index > -1 && index < ModifierEnd(line))
            {
                line = line.Remove(index, modifier.Length + 1);
            }
        }
    }

    /// <summary>
    /// Registers every variable a field declaration declares ("private static int a = 1, b;"
    /// gives a and b of type int) in the symbol table: as fields of the owner type, or as locals
    /// when isClassLevel is false; with their static, constant and read-only modifiers.
    /// </summary>
    public static void AddFields(ref string line, string ownerType, bool isClassLevel, List<string> lines, int lineIndex)
    {
        int modifierEnd = ModifierEnd(line);
        string modifiers = line.Substring(0, modifierEnd);
        string declaration = line.Substring(modifierEnd).Trim();
        if (declaration.Length == 0)
        {
            return;
        }
        bool isConstant = StringFunctions.IndexOfOutsideStrings(modifiers, Keywords.CSConst, 0, false, true) > -1;
        bool isShared = StringFunctions.IndexOfOutsideStrings(modifiers, Keywords.CSStatic, 0, false, true) > -1;
        bool isReadOnly = StringFunctions.IndexOfOutsideStrings(modifiers, Keywords.CSReadOnly, 0, false, true) > -1;

        string[] declarators = StringFunctions.SplitOutsideGroups(declaration, ',');
        string typeText = "";
        for (int index = 0; index < declarators.Length; index++)
        {
            string declarator = declarators[index].Trim();
            int equalsIndex = StringFunctions.IndexOfOutsideStrings(declarator, '=', 0);
            if (equalsIndex > -1)
            {
                declarator = declarator.Substring(0, equalsIndex).TrimEnd();
            }
            string name;
            if (index == 0)
            {
                // The first declarator carries the type: "Dictionary<int, string> map".
                name = CharacterExtensionMethods.LastIdentifier(StripArrayRank(declarator));
                int nameIndex = declarator.LastIndexOf(name, System.StringComparison.Ordinal);
                if (name.Length == 0 || nameIndex <= 0)
                {
                    return;
                }
                typeText = declarator.Substring(0, nameIndex).Trim();
                if (typeText.Length == 0)
                {
                    return;
                }
            }
            else
            {
                name = CharacterExtensionMethods.FirstIdentifier(declarator);
            }
            if (name.Length == 0)
            {
                continue;
            }
            // A fixed-size buffer ("fixed int buffer[16]") carries its rank on the name.
            string nameRank = "";
            int rankIndex = declarator.IndexOf('[', declarator.LastIndexOf(name, System.StringComparison.Ordinal));
            if (rankIndex > -1)
            {
                nameRank = "[]";
            }
            string typeName, typeArguments, arraySuffix;
            StatementText.SplitTypeName(typeText, out typeName, out typeArguments, out arraySuffix);
            MemberRegistry.AddVariable(name, isClassLevel, false, !isClassLevel, ownerType, typeName, 0, isShared, isConstant, typeArguments, arraySuffix + nameRank, false, "", false, isReadOnly, false);
        }
    }

    /// <summary>
    /// Reads a using directive. An alias ("using WF = System.Windows.Forms;") is recorded: in the
    /// type aliases when its target is a type (generic, or a type declared in the code or known
    /// from the assemblies), else in the namespace aliases. "using X;" and "using static X;" are
    /// no aliases.
    /// </summary>
    public static void ParseUsing(ref string line, Dictionary<string, string> usingAliases, Dictionary<string, string> usingTypes, out bool isAlias, out string aliasName, out string aliasTarget)
    {
        isAlias = false;
        aliasName = "";
        aliasTarget = "";
        string text = line.Trim().TrimEnd(';').Trim();
        if (StringFunctions.StartsWithWord(text, "global", false, true))
        {
            text = text.Substring("global".Length).TrimStart();
        }
        if (!StringFunctions.StartsWithWord(text, Keywords.CSUsing, false, true))
        {
            return;
        }
        text = text.Substring(Keywords.CSUsing.Length).Trim();
        if (StringFunctions.StartsWithWord(text, Keywords.CSStatic, false, true))
        {
            return;
        }
        int equalsIndex = StringFunctions.IndexOfOutsideStrings(text, '=', 0);
        if (equalsIndex == -1)
        {
            return;
        }
        aliasName = text.Substring(0, equalsIndex).Trim();
        aliasTarget = text.Substring(equalsIndex + 1).Trim();
        if (aliasTarget.StartsWith("global::", System.StringComparison.Ordinal))
        {
            aliasTarget = aliasTarget.Substring("global::".Length);
        }
        if (!CharacterExtensionMethods.IsValidIdentifier(aliasName) || aliasTarget.Length == 0)
        {
            aliasName = "";
            aliasTarget = "";
            return;
        }
        isAlias = true;
        string shortTarget = CharacterExtensionMethods.LastIdentifier(StatementText.GetNameWithoutTypeArguments(aliasTarget));
        bool isType = aliasTarget.IndexOf('<') > -1 || TypeRegistry.IsDeclaredTypeName(shortTarget) || TypeNames.IsDeclared(shortTarget) || _g537._g539.IsKnownTypeName(shortTarget) || _g537.Copyright_LorriVik_g540.IsKnownTypeName(shortTarget);
        Dictionary<string, string> aliases = isType ? usingTypes : usingAliases;
        if (!aliases.ContainsKey(aliasName))
        {
            aliases.Add(aliasName, aliasTarget);
        }
    }

    /// <summary>
    /// Counts the parameters of a method header ("F(int a, int b = 2, params int[] c)"): all of
    /// them, the required ones (no default value, not params), and whether the last is params.
    /// </summary>
    public static void CountParameters(string line, out int requiredCount, out int parameterCount, out bool hasParamArray)
    {
        requiredCount = 0;
        parameterCount = 0;
        hasParamArray = false;
        string parameters = ProjectConversionHelpers.GetParameterList(line);
        if (parameters.Trim().Length == 0)
        {
            return;
        }
        foreach (string item in StringFunctions.SplitOutsideGroups(parameters, ','))
        {
            string parameter = item.Trim();
            if (parameter.Length == 0)
            {
                continue;
            }
            string attributeList, attributeName, attributeArguments;
            bool hasAttribute;
            StripAttributes(ref parameter, out attributeList, out attributeName, out hasAttribute, out attributeArguments);
            parameterCount++;
            bool isParams = StringFunctions.StartsWithWord(parameter.TrimStart(), Keywords.CSParams, false, true);
            hasParamArray = hasParamArray || isParams;
            if (!isParams && StringFunctions.IndexOfOutsideStrings(parameter, '=', 0) == -1 && parameter != "__arglist")
            {
                requiredCount++;
            }
        }
    }

    /// <summary>The text without its leading declaration modifiers ("public static int" gives "int").</summary>
    public static string RemoveModifiers(string text)
    {
        return text.Substring(ModifierEnd(text)).Trim();
    }

    /// <summary>The index after the leading modifier words of a declaration.</summary>
    private static int ModifierEnd(string line)
    {
        int position = 0;
        while (position < line.Length)
        {
            while (position < line.Length && line[position] == ' ')
            {
                position++;
            }
            bool matched = false;
            foreach (string modifier in declarationModifiers)
            {
                if (string.CompareOrdinal(line, position, modifier, 0, modifier.Length) == 0 && position + modifier.Length < line.Length && line[position + modifier.Length] == ' ')
                {
                    position += modifier.Length;
                    matched = true;
                    break;
                }
            }
            if (!matched)
            {
                break;
            }
        }
        return System.Math.Min(position, line.Length);
    }

    private static string StripArrayRank(string declarator)
    {
        string text = declarator.TrimEnd();
        while (text.EndsWith("]", System.StringComparison.Ordinal))
        {
            int openIndex = DelimiterHelper.FindOpening(text, text.Length - 1, BracketType.Square);
            if (openIndex < 1)
            {
                break;
            }
            text = text.Substring(0, openIndex).TrimEnd();
        }
        return text;
    }
}
