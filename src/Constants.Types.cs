/// <summary>
/// ObjectInfo.cs's names for source-language keywords (CSharpVisualBasic.Keywords).
/// </summary>
internal static partial class Constants
{
    public static string NullKeyword { get { return Keywords.CSNull; } }
    public static string FromKeyword { get { return Keywords.CSFrom; } }
    public static string SelectKeyword { get { return Keywords.CSSelect; } }
    /// <summary>The argument prefix stripped before typing an argument ("ref x" types as x).</summary>
    public static string PrefixKeyword { get { return Keywords.CSRef; } }
    /// <summary>"new" as in "new[] { ... }".</summary>
    public static string AnonymousTypeStartText { get { return Keywords.CSNew; } }
}
