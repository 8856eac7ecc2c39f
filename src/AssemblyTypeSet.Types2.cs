/// <summary>
/// The type lookups ObjectInfo makes in one assembly set: each forwards to the set's loaders
/// (_g1733, whose base _g87 holds the type and member tables), asking them in load order.
/// </summary>
internal partial class AssemblyTypeSet
{
    /// <summary>
    /// The full name of the type (written short, partly qualified or full, resolved against the
    /// current namespace, enclosing types and imports) with this generic arity; "" when no
    /// loader of the set knows it (_g87._g121).
    /// </summary>
    public string GetQualifiedName(string typeName, int arity)
    {
        foreach (_g1733 loader in types.Loaders)
        {
            string fullName = loader._g121(typeName, arity);
            if (fullName.Length > 0)
            {
                return fullName;
            }
        }
        return "";
    }

    /// <summary>
    /// The result type of a member access or call on a library type ("s.Length", "list.ToArray()",
    /// "Path.GetFileName(f)"): the expression is split at its last member dot into the owner and the
    /// member name, and each loader is asked for the member (_g87._g149; the owner's own type is
    /// worked out there when the member is not static). The type comes back as its name, its
    /// generic part and its array part.
    /// </summary>
    public bool GetExpressionTypeInfo(string expression, out string typeName, out string typeArguments, out string arraySuffix)
    {
        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        if (expression == null)
        {
            return false;
        }
        expression = expression.Trim();
        int dot = LastMemberDot(expression);
        if (dot < 1)
        {
            return false;
        }
        string owner = expression.Substring(0, dot).Trim();
        string memberName = CharacterExtensionMethods.FirstIdentifier(expression.Substring(dot + 1).TrimStart());
        if (owner.Length == 0 || memberName.Length == 0)
        {
            return false;
        }
        foreach (_g1733 loader in types.Loaders)
        {
            if (App._g21)
            {
                return false;
            }
            string baseType = null;
            string genericArguments = null;
            string arrayPart = null;
            string resultType, resultGenericPart, resultArrayPart;
            if (loader._g149(expression, owner, ref baseType, ref genericArguments, ref arrayPart, memberName, out resultType, out resultGenericPart, out resultArrayPart, false) && resultType.Length > 0)
            {
                typeName = resultType;
                typeArguments = resultGenericPart ?? "";
                arraySuffix = resultArrayPart ?? "";
                return true;
            }
        }
        return false;
    }

    /// <summary>The last '.' outside round and square brackets and literals; -1 for none.</summary>
    internal static int LastMemberDot(string expression)
    {
        int dot = expression.Length;
        while ((dot = StringFunctions.LastIndexOfOutsideStrings(expression, '.', dot - 1)) > -1)
        {
            if (!DelimiterHelper.IsWithinDelimiters(expression, dot, BracketType.Round) && !DelimiterHelper.IsWithinDelimiters(expression, dot, BracketType.Square))
            {
                return dot;
            }
            if (dot == 0)
            {
                break;
            }
        }
        return -1;
    }
}
