using System.Collections.Generic;

/// <summary>
/// A type declared in the code being converted, as ObjectInfo.GetQualifiedTypeName reads it: Name
/// is the name qualified with its namespace and enclosing types; Details is the symbol passes'
/// record (TypeRegistry).
/// </summary>
internal partial class DeclaredType
{
    public string Name { get; private set; }
    public TypeDetails Details { get; private set; }

    public DeclaredType(TypeDetails details)
    {
        Details = details;
        Name = details.FullName;
    }
}

/// <summary>
/// ObjectInfo.cs's lookups in the declarations of the code being converted: the types the symbol
/// passes register (TypeRegistry), the variables of the main version's symbol table (_g2191) and
/// the methods and properties the Members pass records (MemberRegistry).
/// </summary>
internal static partial class Declarations
{
    /// <summary>The declared type with this name (as written) and generic arity.</summary>
    public static bool TryGetDeclaration(string typeName, int arity, out DeclaredType declaration)
    {
        declaration = null;
        if (typeName == null || typeName.Length == 0)
        {
            return false;
        }
        TypeDetails details = TypeRegistry.FindType(typeName, arity);
        if (details == null)
        {
            return false;
        }
        declaration = new DeclaredType(details);
        return true;
    }

    /// <summary>
    /// The declared type of an expression of the code being converted, as name, generic part and
    /// array part: a variable or field ("x", "this.x"; its type from the symbol table, _g2191._g1289),
    /// or a call or property of a declared type ("Area()", "this.Count", "shape.Area()"; the return
    /// type the Members pass recorded). False when the expression is none of these, or when its
    /// declarations disagree on the type.
    /// </summary>
    public static bool GetExpressionTypeInfo(string expression, out string typeName, out string typeArguments, out string arraySuffix)
    {
        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        if (expression == null)
        {
            return false;
        }
        expression = expression.Trim();
        if (expression.Length == 0)
        {
            return false;
        }

        string owner = "";
        string member = expression;
        int dot = AssemblyTypeSet.LastMemberDot(expression);
        if (dot > 0)
        {
            owner = expression.Substring(0, dot).Trim();
            member = expression.Substring(dot + 1).Trim();
        }
        bool ownIdentifier = owner.Length == 0 || owner == Keywords.CSThis || owner == Keywords.CSBase || owner == "Me" || owner == "MyBase" || owner == "MyClass";

        bool isCall = false;
        string name = member;
        if (StringExtensions.EndsWith(member, ')'))
        {
            int open = DelimiterHelper.FindOpening(member, member.Length - 1, BracketType.Round);
            if (open < 1)
            {
                return false;
            }
            name = member.Substring(0, open).TrimEnd();
            isCall = true;
        }
        // A generic method's type arguments are not part of its name ("Create<T>()").
        int typeArgumentStart = name.IndexOf('<');
        if (typeArgumentStart > 0)
        {
            name = name.Substring(0, typeArgumentStart).TrimEnd();
        }
        if (!CharacterExtensionMethods.IsValidIdentifier(name))
        {
            return false;
        }

        string declaredType = "";
        if (ownIdentifier)
        {
            if (!isCall)
            {
                declaredType = _g2191._g1289(name) ?? "";
            }
            if (declaredType.Length == 0)
            {
                declaredType = ReturnTypeOf(TypeContext.ScopeName, name, isCall);
            }
        }
        else
        {
            string ownerType, ownerTypeArguments, ownerArraySuffix;
            if (!ObjectInfo.GetExpressionTypeInfo(owner, false, out ownerType, out ownerTypeArguments, out ownerArraySuffix) || ownerArraySuffix.Length > 0)
            {
                return false;
            }
            int arity = ownerTypeArguments.Length > 0 ? GenericTypeArguments.CountTypeArguments(ownerTypeArguments) : 0;
            TypeDetails ownerDetails = TypeRegistry.FindType(ownerType, arity);
            if (ownerDetails == null)
            {
                return false;
            }
            declaredType = ReturnTypeOf(ownerDetails.FullName, name, isCall);
        }

        if (declaredType.Length == 0 || declaredType == Keywords.CSVoid)
        {
            return false;
        }
        ExpressionHelper.ParseTypeText(declaredType, out typeName, out typeArguments, out arraySuffix);
        return typeName.Length > 0;
    }

    /// <summary>
    /// The return type recorded for the method (isCall) or property of this name: first in the
    /// scope (own and inherited members), else in any declared type when every declaration of the
    /// name agrees. "" when there is none or they disagree.
    /// </summary>
    private static string ReturnTypeOf(string scopeName, string name, bool isCall)
    {
        string found = "";
        if (scopeName.Length > 0)
        {
            found = CommonReturnType(MemberRegistry.FindMethods(scopeName, name), isCall);
        }
        if (found.Length == 0)
        {
            found = CommonReturnType(MemberRegistry.FindMethodsByName(name), isCall);
        }
        return found;
    }

    private static string CommonReturnType(List<MethodDetails> methods, bool isCall)
    {
        string found = "";
        foreach (MethodDetails method in methods)
        {
            if (method.IsConstructor || method.IsIndexer || method.IsProperty == isCall)
            {
                continue;
            }
            string returnType = (method.ReturnType ?? "").Trim();
            if (returnType.Length == 0)
            {
                continue;
            }
            if (found.Length == 0)
            {
                found = returnType;
            }
            else if (found != returnType)
            {
                return "";
            }
        }
        return found;
    }
}
