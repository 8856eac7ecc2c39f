/// <summary>
/// Other spellings of App members used by ExpressionHelper.cs and GenericTypeArguments.cs.
/// </summary>
internal static partial class App
{
    /// <summary>The language of the code being read (the source language).</summary>
    public static CodeType CurrentLanguage { get { return _g43; } }

    /// <summary>
    /// The target's other comment token, put before a commented-out closing line. VB has only the
    /// one comment token that the converter writes, so it is the same as TargetComment.
    /// </summary>
    public static string TargetCommentAlt { get { return _g16; } }
}
