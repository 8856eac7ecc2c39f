/// <summary>
/// ObjectInfo.cs's test of a member's owner before it trusts a member name ("Count", "Length",
/// "Enabled", ...) to have its usual library type: an owner from the code being converted may
/// declare a member of that name with any type.
/// </summary>
internal static partial class NameClass
{
    /// <summary>
    /// True when the owner expression belongs to the code being converted: the current object
    /// ("this", "base", "Me", "MyBase"), a type declared in the code (TypeRegistry), an expression
    /// whose type is such a type, or a variable or field of the code (the symbol table) whose type
    /// cannot be worked out.
    /// </summary>
    public static bool IsUserDefinedOrPrivate(string owner)
    {
        if (owner == null)
        {
            return false;
        }
        owner = owner.Trim();
        if (owner.Length == 0)
        {
            return false;
        }
        if (owner == Keywords.CSThis || owner == Keywords.CSBase || owner == "Me" || owner == "MyBase" || owner == "MyClass")
        {
            return true;
        }
        if (IsDeclaredType(owner, ""))
        {
            return true;
        }
        string typeName, typeArguments, arraySuffix;
        if (ObjectInfo.GetExpressionTypeInfo(owner, true, out typeName, out typeArguments, out arraySuffix))
        {
            return arraySuffix.Length == 0 && IsDeclaredType(typeName, typeArguments);
        }
        return CharacterExtensionMethods.IsValidIdentifier(owner) && CodeModel.IsVariableName(owner);
    }

    /// <summary>A class, structure, interface or enum declared in the code being converted.</summary>
    private static bool IsDeclaredType(string typeName, string typeArguments)
    {
        string name = typeName;
        string arguments = typeArguments;
        if (arguments.Length == 0)
        {
            GenericTypeArguments.SplitTypeName(typeName, out name, out arguments);
        }
        int arity = arguments.Length > 0 ? GenericTypeArguments.CountTypeArguments(arguments) : 0;
        return TypeRegistry.FindType(name, arity) != null;
    }
}
