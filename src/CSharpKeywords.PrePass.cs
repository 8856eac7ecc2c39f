/// <summary>
/// CleanupPass's name for the C# keyword fields (CS*) of CSharpVisualBasic.Keywords; each member
/// returns that field (shared_names.md §3.4). ConstructorName is the name a constructor call takes
/// after "base." or "this." once moved into the body ("base.New(...)"), the VB constructor name.
/// </summary>
internal static partial class CSharpKeywords
{
    /// <summary>
    /// These are get-only properties, so no caller can assign a keyword through this class. Each
    /// getter reads its Keywords field on every access and keeps no copy.
    /// </summary>
    public static string Abstract { get { return Keywords.CSAbstract; } }
    public static string Add { get { return Keywords.CSAdd; } }
    public static string Base { get { return Keywords.CSBase; } }
    public static string Case { get { return Keywords.CSCase; } }
    public static string Catch { get { return Keywords.CSCatch; } }
    public static string Default { get { return Keywords.CSDefault; } }
    public static string Delegate { get { return Keywords.CSDelegate; } }
    public static string Do { get { return Keywords.CSDo; } }
    public static string Each { get { return Keywords.CSEach; } }
    public static string Else { get { return Keywords.CSElse; } }
    public static string Finally { get { return Keywords.CSFinally; } }
    public static string Fixed { get { return Keywords.CSFixed; } }
    public static string For { get { return Keywords.CSFor; } }
    public static string Get { get { return Keywords.CSGet; } }
    public static string If { get { return Keywords.CSIf; } }
    public static string Internal { get { return Keywords.CSInternal; } }
    public static string Lock { get { return Keywords.CSLock; } }
    /// <summary>
    /// Reads the C# field CSNew, while ConstructorName reads VBNew, so the two properties read
    /// different fields.
    /// </summary>
    public static string New { get { return Keywords.CSNew; } }
    public static string Operator { get { return Keywords.CSOperator; } }
    public static string Override { get { return Keywords.CSOverride; } }
    public static string Private { get { return Keywords.CSPrivate; } }
    public static string Protected { get { return Keywords.CSProtected; } }
    public static string Public { get { return Keywords.CSPublic; } }
    public static string Remove { get { return Keywords.CSRemove; } }
    public static string Return { get { return Keywords.CSReturn; } }
    public static string Sealed { get { return Keywords.CSSealed; } }
    public static string Set { get { return Keywords.CSSet; } }
    public static string Static { get { return Keywords.CSStatic; } }
    public static string Switch { get { return Keywords.CSSwitch; } }
    public static string This { get { return Keywords.CSThis; } }
    public static string Try { get { return Keywords.CSTry; } }
    public static string Using { get { return Keywords.CSUsing; } }
    public static string Virtual { get { return Keywords.CSVirtual; } }
    public static string Where { get { return Keywords.CSWhere; } }
    public static string While { get { return Keywords.CSWhile; } }
    public static string Yield { get { return Keywords.CSYield; } }
    /// <summary>
    /// This is the only member that reads a VB field instead of a CS one. A caller that needs the
    /// C# new keyword must use New.
    /// </summary>
    public static string ConstructorName { get { return Keywords.VBNew; } }
}
