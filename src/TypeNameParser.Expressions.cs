internal static partial class TypeNameParser
{
    /// <summary>
    /// The type of a call argument, split into its name, type argument list and array suffix
    /// (the expression type lookup of ObjectInfo, the main version's g1378._g149). False when the
    /// type is not known.
    /// </summary>
    public static bool TrySplitArgument(string argument, bool lookUpMembers, out string typeName, out string typeArguments, out string arraySuffix)
    {
        return ObjectInfo.GetExpressionTypeInfo(argument, lookUpMembers, out typeName, out typeArguments, out arraySuffix);
    }
}
