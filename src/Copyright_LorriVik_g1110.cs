using System;
using System.Collections.Generic;

/// <summary>
/// A class named by a using of the file (ImportRegistry's pending imports): its name, type
/// arguments and namespace, and the members it lends to the code, its shared library members
/// (_g1122) and the static members the code declares in it (_g912._g916). While a statement is
/// converted, the unqualified uses of these members carry the class name (_g503), so the later
/// library conversions recognise them; VB imports the class as C# does, so the qualification is
/// taken off again at the end (_g504).
/// </summary>
internal partial class Copyright_LorriVik_g1110
{
    private readonly string className;
    private readonly string typeArguments;
    private readonly bool repeated;
    private readonly string namespaceName;
    private readonly List<string> memberNames = new List<string>();

    public Copyright_LorriVik_g1110(string className, string typeArguments, bool repeated, List<_g1113> sharedMembers, List<string> codeMembers, string namespaceName)
    {
        this.className = className ?? "";
        this.typeArguments = typeArguments ?? "";
        this.repeated = repeated;
        this.namespaceName = namespaceName ?? "";
        if (sharedMembers != null)
        {
            foreach (_g1113 member in sharedMembers)
            {
                AddMember(member._g216);
            }
        }
        if (codeMembers != null)
        {
            foreach (string member in codeMembers)
            {
                AddMember(member);
            }
        }
    }

    private void AddMember(string name)
    {
        if (!string.IsNullOrEmpty(name) && !memberNames.Contains(name))
        {
            memberNames.Add(name);
        }
    }

    /// <summary>The class lends at least one member to the code (only then is it queued).</summary>
    public bool _g1111
    {
        get { return className.Length > 0 && memberNames.Count > 0; }
    }

    /// <summary>The class was named again by a later reference.</summary>
    public bool IsRepeated
    {
        get { return repeated; }
    }

    /// <summary>The class name as the code qualifies with it.</summary>
    public string QualifiedName
    {
        get { return namespaceName.Length > 0 ? namespaceName + "." + className : className; }
    }

    /// <summary>
    /// Puts the class name before the unqualified uses of its members in the statement: "Sqrt(x)"
    /// reads "Math.Sqrt(x)". A name the code declares as a local or field, or the name a
    /// declaration declares, is not a use of the member.
    /// </summary>
    public void _g503(ref string text, bool isDeclaration)
    {
        foreach (string member in memberNames)
        {
            if (App._g21)
            {
                return;
            }
            if (StringFunctions.IndexOfOutsideStringsNotMember(text, member, 0, false, true) == -1 || _g2191._g1256(member) || _g2191._g1258(member))
            {
                continue;
            }
            int index = -1;
            while ((index = StringFunctions.IndexOfOutsideStringsNotMember(text, member, index + 1, false, true)) > -1)
            {
                char next = StringFunctions.NextNonWhiteChar(text, index + member.Length);
                char previous = StringFunctions.PreviousNonWhiteChar(text, index - 1);
                // An assignment target or the declared name is not a use of a shared member.
                if (next == '=' && StringFunctions.NextNonWhiteChar(text, StringFunctions.NextNonWhiteIndex(text, index + member.Length) + 1) != '=')
                {
                    continue;
                }
                if (isDeclaration && (next == ';' || next == ',' || next == '\0') && CharacterExtensionMethods.IsIdentifierCharacter(previous))
                {
                    continue;
                }
                string qualifier = className + typeArguments + ".";
                text = text.Insert(index, qualifier);
                index += qualifier.Length + member.Length - 1;
            }
        }
    }

    /// <summary>
    /// Takes the class name off the uses of its members again: "Math.Sqrt(x)" reads "Sqrt(x)".
    /// </summary>
    public void _g504(ref string text)
    {
        string qualifier = className + typeArguments + ".";
        if (text.IndexOf(qualifier, StringComparison.Ordinal) == -1)
        {
            string vbArguments = _g756._g771(typeArguments);
            qualifier = className + vbArguments + ".";
            if (vbArguments.Length == 0 || text.IndexOf(qualifier, StringComparison.Ordinal) == -1)
            {
                return;
            }
        }
        foreach (string member in memberNames)
        {
            int index = -1;
            while ((index = StringFunctions.IndexOfOutsideStringsNotMember(text, qualifier + member, index + 1, true, true)) > -1)
            {
                if (!StringFunctions.IsWholeWord(text, qualifier + member, index))
                {
                    continue;
                }
                text = text.Remove(index, qualifier.Length);
            }
        }
    }
}
