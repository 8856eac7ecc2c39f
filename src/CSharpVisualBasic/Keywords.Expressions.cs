namespace CSharpVisualBasic
{
    /// <summary>
    /// The keyword names that ExpressionHelper.cs and GenericTypeArguments.cs use. The statement
    /// and declaration words are C# (the lines they read are C# statements); the operator words
    /// and Me/MyBase/MyClass are VB (the expression walkers also read converted VB operands).
    /// </summary>
    static partial class Keywords
    {
        public static string New { get { return CSNew; } }
        public static string Else { get { return CSElse; } }
        public static string ElseIf { get { return CSElseIf; } }
        public static string If { get { return CSIf; } }
        public static string For { get { return CSFor; } }
        public static string While { get { return CSWhile; } }
        public static string Do { get { return CSDo; } }
        public static string Switch { get { return CSSwitch; } }
        public static string Case { get { return CSCase; } }
        public static string Break { get { return CSBreak; } }
        public static string Throw { get { return CSThrow; } }
        public static string Return { get { return CSReturn; } }
        public static string Const { get { return CSConst; } }
        public static string Using { get { return CSUsing; } }
        public static string Operator { get { return CSOperator; } }
        public static string Var { get { return CSVar; } }
        public static string Where { get { return CSWhere; } }
        public static string OpenBrace { get { return "{"; } }
        public static string Dim { get { return VBDim; } }
        public static string And { get { return VBAnd; } }
        public static string AndAlso { get { return VBAndAlso; } }
        public static string Or { get { return VBOr; } }
        public static string OrElse { get { return VBOrElse; } }
        public static string Xor { get { return VBXor; } }
        public static string Me { get { return VBMe; } }
        public static string MyBase { get { return VBMyBase; } }
        /// <summary>VB's reference to the current class's own members, bypassing overrides.</summary>
        public static string MyClass { get { return "MyClass"; } }
    }
}
