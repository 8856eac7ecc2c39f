/*
 * Central table of keyword spellings used by the converter. CS-prefixed fields hold C# keywords
 * and contextual keywords in lowercase, and VB-prefixed fields hold Visual Basic keywords in their
 * usual capitalised form, some as multi-word phrases. The four properties at the end expose the VB
 * spellings for the current instance, the base class, null and constructors.
 */
using System;
using System.Linq;


namespace CSharpVisualBasic
{
    static partial class Keywords
    {
        /// <summary>
        /// These are LINQ query-expression contextual words; C# orderby is one word while its VB
        /// counterpart Order By has a space, so code that matches or emits it must keep that space.
        /// </summary>
        public static readonly string
            CSAscending = "ascending", CSBy = "by", CSDescending = "descending", CSEquals = "equals",
            CSGroup = "group", CSInto = "into", CSJoin = "join", CSLet = "let", CSOn = "on",
            CSOrderBy = "orderby", VBOrderBy = "Order By";

        /// <summary>
        /// These are static readonly rather than const, so callers read them at run time and cannot
        /// use them as switch case labels or attribute arguments.
        /// </summary>
        public static readonly string
            CSAbstract = "abstract", VBAddressOf = "AddressOf", VBAddHandler = "AddHandler", CSAdd = "add", VBAnd = "And", VBAndAlso = "AndAlso", CSAs = "as", CSBase = "base",
            CSBreak = "break", VBByRef = "ByRef", VBByVal = "ByVal";

        /// <summary>
        /// Several VB entries are whole phrases such as Case Else and Continue Do, so complete
        /// clauses can be emitted rather than single tokens.
        /// </summary>
        public static readonly string
            VBCaseElse = "Case Else", CSCase = "case", CSCatch = "catch", CSClass = "class", CSConst = "const", CSContinue = "continue", VBContinueDo = "Continue Do",
            VBContinueFor = "Continue For", VBCType = "CType", VBCustom = "Custom";

        /// <summary>
        /// CSElseIf holds else if with a space, and each VB End-block closer pairs End with the
        /// keyword of the block it closes.
        /// </summary>
        public static readonly string
            CSDefault = "default", CSDelegate = "delegate", VBDim = "Dim", CSDo = "do", VBDoWhile = "Do While", CSEach = "each", CSElse = "else",
            CSElseIf = "else if", VBEndAddHandler = "End AddHandler", VBEndClass = "End Class", VBEndEnum = "End Enum", VBEndEvent = "End Event", VBEndFunction = "End Function",
            VBEndGet = "End Get", VBEndIf = "End If", VBEndInterface = "End Interface", VBEndNamespace = "End Namespace", VBEndOperator = "End Operator", VBEndProperty = "End Property",
            VBEndRemoveHandler = "End RemoveHandler", VBEndSelect = "End Select", VBEndSet = "End Set", VBEndStructure = "End Structure", VBEndSub = "End Sub", VBEndSyncLock = "End SyncLock",
            VBEndTry = "End Try", VBEndUsing = "End Using";

        /// <summary>
        /// VB has a separate Exit form for each enclosing block kind: Do, For, Select and Try.
        /// </summary>
        public static readonly string
            CSEnum = "enum", CSEvent = "event", VBExitDo = "Exit Do", VBExitFor = "Exit For",
            VBExitSelect = "Exit Select", VBExitTry = "Exit Try", CSExplicit = "explicit", CSExtern = "extern",
            CSFalse = "false", CSFinally = "finally", CSFixed = "fixed", CSFor = "for",
            VBFriend = "Friend", CSFrom = "from", VBFunction = "Function";

        /// <summary>
        /// This group mixes C# words such as get, goto and lock with VB clause words such as
        /// Handles, Implements, Imports and Inherits.
        /// </summary>
        public static readonly string
            CSGet = "get", CSGoto = "goto", VBHandles = "Handles",
            CSIf = "if", VBImplements = "Implements", CSImplicit = "implicit", VBImports = "Imports",
            VBInherits = "Inherits", CSIn = "in", CSInterface = "interface", CSInternal = "internal",
            CSIs = "is", VBIsNot = "IsNot", VBItem = "Item", CSLock = "lock";

        /// <summary>
        /// VB loop closers appear as Loop and Loop While; VBNothing is the VB counterpart of
        /// CSNull.
        /// </summary>
        public static readonly string
            VBLoop = "Loop", VBLoopWhile = "Loop While", VBMe = "Me", VBMustInherit = "MustInherit",
            VBMustOverride = "MustOverride", VBMyBase = "MyBase",
            CSNamespace = "namespace", VBNarrowing = "Narrowing", CSNew = "new", VBNext = "Next", VBNot = "Not",
            VBNothing = "Nothing", VBNotInheritable = "NotInheritable", VBNotOverridable = "NotOverridable", CSNull = "null";

        /// <summary>
        /// Covers the parameter modifiers out and params, with params' VB partner ParamArray, plus
        /// the C# and VB words for overriding.
        /// </summary>
        public static readonly string
            CSObject = "object", VBOf = "Of", CSOperator = "operator", VBOr = "Or", VBOrElse = "OrElse", CSOut = "out",
            VBOverloads = "Overloads", CSOverridable = "overridable", CSOverride = "override", VBOverrides = "Overrides", VBParamArray = "ParamArray", CSParams = "params",
            CSPartial = "partial", CSPrivate = "private", VBProperty = "Property";

        public static readonly string
            CSProtected = "protected", CSPublic = "public",
            VBRaiseEvent = "RaiseEvent", CSReadOnly = "readonly", CSRef = "ref", VBRemoveHandler = "RemoveHandler", CSRemove = "remove", CSReturn = "return";

        /// <summary>
        /// VBShared is the VB word where C# writes static, and VBStructure where C# writes struct.
        /// </summary>
        public static readonly string
            CSSealed = "sealed", VBSelectCase = "Select Case", CSSelect = "select", CSSet = "set", VBShadows = "Shadows", VBShared = "Shared", CSSizeOf = "sizeof",
            CSStatic = "static", VBStep = "Step", CSStruct = "struct", VBStructure = "Structure", VBSub = "Sub";

        public static readonly string
            CSSwitch = "switch", VBSyncLock = "SyncLock", VBThen = "Then", CSThis = "this", CSThrow = "throw",
            VBTo = "To", CSTrue = "true", CSTry = "try", VBTypeOf = "TypeOf", CSUsing = "using";

        /// <summary>
        /// From here on most entries are single-word VB statement and modifier keywords such as As,
        /// Dim-style declarations and block openers.
        /// </summary>
        public static readonly string
            CSValue = "value", CSVar = "var",
            VBAs = "As", VBClass = "Class", VBConst = "Const", VBDo = "Do",
            VBElse = "Else", VBElseIf = "ElseIf", VBFalse = "False", VBFor = "For";

        public static readonly string
            VBIf = "If", VBNew = "New", VBPartial = "Partial", VBPrivate = "Private",
            VBProtected = "Protected", VBPublic = "Public", VBReadOnly = "ReadOnly", VBReturn = "Return";

        public static readonly string
            VBTrue = "True", VBWhile = "While", CSVirtual = "virtual", CSVoid = "void",
            CSWhere = "where", CSWhile = "while", VBWidening = "Widening", VBWithEvents = "WithEvents",
            VBWriteOnly = "WriteOnly", VBXor = "Xor", CSYield = "yield";



        /// <summary>
        /// Returns the VB word for the current instance, the counterpart of C# this.
        /// </summary>
        public static string KeywordMeObject
        {
            get { return VBMe; }
        }
        /// <summary>
        /// Returns the VB word for the base class, the counterpart of C# base.
        /// </summary>
        public static string KeywordMyBaseObject
        {
            get { return VBMyBase; }
        }
        /// <summary>
        /// Returns the VB null literal.
        /// </summary>
        public static string KeywordNothing
        {
            get { return VBNothing; }
        }
        /// <summary>
        /// Returns VB New, which TypeDeclarationInfo also compares against to flag constructors.
        /// </summary>
        public static string KeywordNew
        {
            get { return VBNew; }
        }
    }
}
