/// <summary>
/// Other names for ExpressionHelper members, as Numbers.cs and ObjectInfo.cs call them.
/// </summary>
internal static partial class ExpressionHelper
{
    /// <summary>The last segment of a qualified name ("A.B.List&lt;int&gt;" gives "List").</summary>
    public static string GetLastPartAfterDot(string name) { return TfName(name); }
    /// <summary>Everything before the last '.' outside brackets, or "".</summary>
    public static string GetPartBeforeLastDot(string name) { return GetQualifier(name); }
    public static string GetLeftOperand(string text, int index, OperandBoundary boundary) { return GetLeftPart(text, index, boundary); }
    public static string GetRightOperand(string text, int index, OperandBoundary boundary) { return GetRightPart(text, index, boundary); }
    public static bool NeedsParentheses(string text) { return NeedsParens(text); }
    public static string RemoveOuterParentheses(string text) { return RemoveOuterParens(text); }
    public static bool StartsAndEndsWithMatchingBrackets(string text) { return IsFullyParenthesized(text); }
    /// <summary>A C# type split into its name, its "&lt;...&gt;" part and its array suffix.</summary>
    public static void ParseTypeText(string text, out string typeName, out string typeArguments, out string arraySuffix) { GetCodeBeforeInits(text, out typeName, out typeArguments, out arraySuffix); }
    /// <summary>A VB type split into its name, its "(Of ...)" part and the parenthesised rest.</summary>
    public static void ParseVBTypeText(string text, out string typeName, out string typeArguments, out string arraySuffix) { GetCodeBeforeLayer2(text, out typeName, out typeArguments, out arraySuffix); }
}
