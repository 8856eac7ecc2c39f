/// <summary>
/// The language in which "&lt;&gt;" is the inequality operator and never an empty type-argument list
/// (DelimiterHelper.IsGenericTypeParameterList tests the source language against it).
/// </summary>
internal static partial class _g338
{
    public static CodeType Copyright_LorriVik_g341
    {
        get { return CodeType.VBCode; }
    }
}

/// <summary>
/// The same language as a target: converted text may already hold the VB inequality operator
/// "&lt;&gt;" (DelimiterHelper.IsGenericTypeParameterList tests the target language against it).
/// </summary>
internal static partial class _g666
{
    public static CodeType Copyright_LorriVik_g669
    {
        get { return CodeType.VBCode; }
    }
}
