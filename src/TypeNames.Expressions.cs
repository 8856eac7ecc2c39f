/// <summary>
/// Type-name splitting used by GenericTypeArguments.cs.
/// </summary>
internal static partial class TypeNames
{
    /// <summary>
    /// Splits a C# type such as "List&lt;int&gt;[]" into "List", "&lt;int&gt;" and "[]".
    /// </summary>
    public static void SplitCSharpTypeName(string text, out string name, out string typeArguments, out string arraySuffix)
    {
        ExpressionHelper.GetCodeBeforeInits(text.Trim(), out name, out typeArguments, out arraySuffix);
    }

    /// <summary>
    /// Splits a VB type such as "List(Of Integer)()" into "List", "(Of Integer)" and "()". The
    /// trailing groups that are not an "(Of ...)" list form the array suffix.
    /// </summary>
    public static void SplitVbTypeName(string text, out string name, out string typeArguments, out string arraySuffix)
    {
        string rest = text.Trim();
        arraySuffix = "";
        while (true)
        {
            ExpressionHelper.GetCodeBeforeLayer2(rest, out string before, out string ofList, out string group);
            if (ofList.Length > 0)
            {
                name = before;
                typeArguments = ofList;
                return;
            }
            if (group.Length == 0 || before.Length == 0 || before == rest)
            {
                name = rest;
                typeArguments = "";
                return;
            }
            arraySuffix = group + arraySuffix;
            rest = before;
        }
    }

    /// <summary>
    /// The C# form of an array suffix, without spaces: "( , )" and "[ , ]" both give "[,]".
    /// </summary>
    public static string NormalizeArraySuffix(string arraySuffix)
    {
        return StringExtensions.TrimAndRemoveSpaces(ExpressionHelper.RoundToSquare(arraySuffix));
    }
}
