using System.Collections.Generic;

/// <summary>
/// ObjectInfo.cs's name for the expressions that are strings by name alone: the VB string
/// constants the expression converter knows (g1645._g1647: vbCrLf, vbNewLine, ..., String.Empty),
/// plus the C# spellings of String.Empty.
/// </summary>
internal static partial class KnownExpressions
{
    private static HashSet<string> stringExpressions;

    public static HashSet<string> StringExpressions
    {
        get
        {
            if (stringExpressions == null)
            {
                HashSet<string> expressions = new HashSet<string>(Copyright_LorriVik_g1645._g1647);
                expressions.Add("string.Empty");
                expressions.Add("System.String.Empty");
                stringExpressions = expressions;
            }
            return stringExpressions;
        }
    }
}
