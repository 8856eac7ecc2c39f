/// <summary>
/// Declares the int-backed enumerations, plus one line interface, that label comments, scopes,
/// blocks, types, operators, naming conflicts, conversion issues and option values across the
/// converter. Every enum numbers its members explicitly and without gaps from 0 in declaration
/// order. Casts and numeric comparisons therefore follow the listed order, and default(T) is the
/// first member. AssemblySource and CarriageReturnLineFeedStyle are persisted by the options
/// classes, which map stored strings equal to the member names back to members.
/// </summary>
internal enum ConversionCommentType : int
{
    Note = 0,
    Warning = 1,
    ToDo = 2,
}

/// <summary>
/// None is the last member (3), not 0, so a default IndexedObjectKind reads as ArrayObjectType
/// rather than None; a test for None has to compare against it explicitly.
/// </summary>
internal enum IndexedObjectKind : int
{
    ArrayObjectType = 0,
    GenericTypeWithIndexer = 1,
    NonGenericTypeWithIndexer = 2,
    None = 3,
}

internal enum DeclarationScope : int
{
    Local = 0,
    ClassLevel = 1,
    Global = 2,
}

internal enum HandlerStatementType : int
{
    AddHandlerStatement = 0,
    RemoveHandlerStatement = 1,
}

internal enum LocationType : int
{
    SampleLocation = 0,
    FileLocation = 1,
}

/// <summary>
/// Values rise from UnaryOps (0) to None (10) in listed order, so two levels can be compared
/// numerically. For example, MultiplicativeOrHigher (1) is less than AdditiveOrHigher (4), and the
/// VB integer-division (2) and modulus (3) levels fall between them; None holds the largest value.
/// </summary>
internal enum OperatorPrecedence : int
{
    UnaryOps = 0,
    MultiplicativeOrHigher = 1,
    VBIntegerDivisionOrHigher = 2,
    VBModulusOrHigher = 3,
    AdditiveOrHigher = 4,
    BitShiftsOrHigher = 5,
    RelationalOrHigher = 6,
    EqualityOrHigher = 7,
    BitwiseOrHigher = 8,
    LogicalOrHigher = 9,
    None = 10,
}

/// <summary>
/// Shares several member names with CodeBlockType but not their numbers (IfBlock is 1 here and 18
/// there, SwitchBlock 6 versus 21), so translating between the two enums has to go by name, not by
/// casting the value.
/// </summary>
internal enum EnclosingBlockType : int
{
    NoBlock = 0,
    IfBlock = 1,
    ElseIfBlock = 2,
    ForBlock = 3,
    WhileBlock = 4,
    DoWhileBlock = 5,
    SwitchBlock = 6,
    OtherBlock = 7,
}

internal enum ScopeRelation : int
{
    SameScope = 0,
    SecondIsOutsideOfFirst = 1,
    SecondIsNestedWithinFirst = 2,
}

internal enum CodeSide : int
{
    OriginalCode = 0,
    ConvertedCode = 1,
}

/// <summary>
/// Gives read-only access to a line's index and text; it declares no setters, so nothing reached
/// through this interface can change either.
/// </summary>
internal interface ILineItem
{
    int LineIndex { get; }
    string LineText { get; }
}

internal enum CollectionKind : int
{
    ListType = 0,
    DictionaryType = 1,
    ArrayType = 2,
}

/// <summary>
/// Thirty-three members numbered 0 to 32, with UnknownBlock at 0, so a default CodeBlockType equals
/// UnknownBlock.
/// </summary>
internal enum CodeBlockType : int
{
    UnknownBlock = 0,
    CheckedBlock = 1,
    UncheckedBlock = 2,
    FixedBlock = 3,
    LockBlock = 4,
    UsingBlock = 5,
    NamespaceBlock = 6,
    ClassBlock = 7,
    StructBlock = 8,
    EnumBlock = 9,
    InterfaceBlock = 10,
    SubBlock = 11,
    FunctionBlock = 12,
    PropertyBlock = 13,
    OperatorBlock = 14,
    ExplicitEventBlock = 15,
    EventAddHandlerBlock = 16,
    EventRemoveHandlerBlock = 17,
    IfBlock = 18,
    ElseIfBlock = 19,
    ElseBlock = 20,
    SwitchBlock = 21,
    DoWhileBlock = 22,
    WhileBlock = 23,
    ForBlock = 24,
    ForEachBlock = 25,
    GetBlock = 26,
    SetBlock = 27,
    TryBlock = 28,
    CatchBlock = 29,
    FinallyBlock = 30,
    FunctionLambdaBlock = 31,
    SubLambdaBlock = 32,
}

internal enum CodeOrigin : int
{
    UserCode = 0,
    CustomAssemblyCode = 1,
    SystemAssemblyCode = 2,
}

internal enum MemberCategory : int
{
    None = 0,
    Fields = 1,
    Methods = 2,
    Properties = 3,
}

/// <summary>
/// None is 0, so a default PrimitiveType is None; the other 18 members run from Int (1) to Object
/// (18).
/// </summary>
internal enum PrimitiveType : int
{
    None = 0,
    Int = 1,
    Long = 2,
    Short = 3,
    Byte = 4,
    SByte = 5,
    Double = 6,
    Float = 7,
    Decimal = 8,
    Char = 9,
    String = 10,
    Boolean = 11,
    UnsignedInt = 12,
    UnsignedLong = 13,
    UnsignedShort = 14,
    IntPtr = 15,
    UIntPtr = 16,
    Date = 17,
    Object = 18,
}

/// <summary>
/// As in IndexedObjectKind, None sits last (6), so default(TypeKind) is ClassType, not None.
/// </summary>
internal enum TypeKind : int
{
    ClassType = 0,
    DotNetStructType = 1,
    InterfaceType = 2,
    EnumType = 3,
    DelegateType = 4,
    RecordType = 5,
    None = 6,
}

internal enum SourceLanguage : int
{
    VBCode = 0,
    CPlusCode = 1,
    JavaCode = 2,
    CSharpCode = 3,
    PythonCode = 4,
    FooCode = 5,
}

/// <summary>
/// Member names are the exact string keys HelpersSettings uses to map stored text to members, and
/// its CarriageReturnLineFeedSyntax turns each member into VB source text, where ControlChars_CrLf
/// yields different text depending on the target.
/// </summary>
internal enum CarriageReturnLineFeedStyle : int
{
    vbCrLf = 0,
    ControlChars_CrLf = 1,
    EnvironmentNewLine = 2,
}

/// <summary>
/// None is 0 and the nine conflict kinds run from 1 to 9, so default(NameConflictType) is None.
/// </summary>
internal enum NameConflictType : int
{
    None = 0,
    SameNameAsType = 1,
    FieldSameNameAsOtherClassMember = 2,
    SameNameAsEnclosingMethod = 3,
    SameNameOtherLocal = 4,
    LocalSameNameAsClassMember = 5,
    MethodSameNameAsOtherMethod = 6,
    KeywordFieldNameInDesignerFile = 7,
    SameNameLocalAsMethodGenericTypeParameter = 8,
    SameNameFieldAsClassGenericTypeParameter = 9,
}

/// <summary>
/// Seventy-five members numbered 0 to 74 with no None member, so default(ConversionIssue) is
/// InvalidSyntax.
/// </summary>
internal enum ConversionIssue : int
{
    InvalidSyntax = 0,
    AssignmentsWithinExpressions = 1,
    ExtractedAssignmentWithinExpression = 2,
    PossibleIntegerDivision = 3,
    UnderscoreIdentifier = 4,
    IsOperatorUnsupportedPattern = 5,
    ExpressionLambdaAttributes = 6,
    LambdaReturnType = 7,
    RecordsNotConverted = 8,
    WithExpressions = 9,
    NullForgivingOperator = 10,
    SwitchOnTuplePattern = 11,
    NullableReferenceType = 12,
    DeconstructionDeclarations = 13,
    DeconstructionAssignments = 14,
    ThrowExpression = 15,
    RefReturnLocalOrMethodCall = 16,
    LocalFunction = 17,
    OutVariable = 18,
    CasePatternVariable = 19,
    CasePositionalPattern = 20,
    IsOperatorPatternVariable = 21,
    ReadOnlyStruct = 22,
    RefStruct = 23,
    CSharpUnsafeCode = 24,
    CoalesceOperator = 25,
    NoEquivalentToChecked = 26,
    NoEquivalentToUnchecked = 27,
    InParameter = 28,
    SwitchExpressionNotConverted = 29,
    StaticLambda = 30,
    ComparisonInvolvingNullableTypeInstances = 31,
    EndOfCheckedBlock = 32,
    EndOfUnCheckedBlock = 33,
    EndOfFixedBlock = 34,
    NoEquivalentToReadOnlyStructMembers = 35,
    NoEquivalentToInterfaceFields = 36,
    NoEquivalentToAwaitForEach = 37,
    ReturnTypeOfAnonymousMethodNotDetermined = 38,
    NoEquivalentToInterfaceDefaultMethods = 39,
    NoEquivalentToInterfaceStaticMethods = 40,
    NoEquivalentToInterfacePrivateMethods = 41,
    PossibleButUnconfirmedEventWireup = 42,
    UnderscoreDiscard = 43,
    MethodHasOverloadWhichDiffersOnlyInParameterByRef = 44,
    EventWithNonVoidDelegateType = 45,
    ValueTypeComparedWithNull = 46,
    InitializeComponentEventWireupsConvertedToHandles = 47,
    VBDoesNotAllowAliasingInterfaces = 48,
    CannotAssignToEventsInEventDeclaration = 49,
    ConstructorDeclaredOutsideOfClass = 50,
    GenericOperators = 51,
    GenericIndexers = 52,
    GenericProperties = 53,
    NoEquivalentToPreprocessorError = 54,
    NoEquivalentToPreprocessorWarning = 55,
    NoEquivalentToPreprocessorNullable = 56,
    NoEquivalentToPreprocessorLine = 57,
    NoEquivalentToVoidPointerType = 58,
    NoEquivalentToArglistKeyword = 59,
    ExternAlias = 60,
    NonSerializedAttributeOnEvents = 61,
    FixedSizeBuffers = 62,
    DifferentFormatsForEmbeddedResourceNames = 63,
    StackAlloc = 64,
    SubstitutedObjectForDynamic = 65,
    OptionStrictOffForDynamicTyping = 66,
    CheckedBlock = 67,
    UncheckedBlock = 68,
    FixedBlock = 69,
    NoEquivalentToSizeOf = 70,
    BitwiseOperatorsAppliedToNullableTypes = 71,
    OverloadingIncrementOperator = 72,
    OverloadingDecrementOperator = 73,
    LambdaExpressionsNotConvertedIfLocalsReferenced = 74,
}

internal enum DeclarationLineType : int
{
    Other = 0,
    AbstractMethodHeader = 1,
    PartialMethodDefinition = 2,
    AutomaticProperty = 3,
    APIDeclaration = 4,
    DelegateDeclaration = 5,
    MethodHeader = 6,
    ClassHeader = 7,
    StructureHeader = 8,
    InterfaceHeader = 9,
    EnumHeader = 10,
    RecordHeader = 11,
    EventDeclaration = 12,
    ExplicitEventHeader = 13,
    FieldDeclaration = 14,
    UsingDirective = 15,
    NamespaceStatement = 16,
}

internal enum MemberLookupStage : int
{
    TypesIndexersStaticsAndAssemblyBaseClassMembers = 0,
    BaseClasses = 1,
    Members = 2,
    UserBaseClassMembers = 3,
}

internal enum HeaderParseState : int
{
    HeaderState = 0,
    WaitingForClosingBrace = 1,
}

/// <summary>
/// Member names match the strings in AssemblyInfoSettings' lookup dictionary, whose getter falls
/// back to DotNetFramework (0) when nothing is stored.
/// </summary>
internal enum AssemblySource : int
{
    DotNetFramework = 0,
    DotNetCore = 1,
}
