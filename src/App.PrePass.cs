/// <summary>
/// The comment tokens under the names CleanupPass and ExpressionHelper give them: SourceComment is the
/// current token (_g17: "//" while the engine runs the pre-pass, "'" afterwards) and TargetComment is
/// the Visual Basic token (_g16).
/// </summary>
internal static partial class App
{
    public static string SourceComment { get { return _g17; } }
    public static string TargetComment { get { return _g16; } }
}
