/// <summary>
/// Declares enumerations and one interface that name languages, scan passes, block and statement
/// kinds, conversion issues, precedence levels and other categories as int constants. None of the
/// members has behaviour. Each value comes from C# implicit numbering, which starts at 0 and rises
/// by one in declaration order. Several enums add alias members set to an earlier member, so both
/// names share one value and compare equal. An unset enum field or default(T) holds 0, so each
/// enum's first-declared member is its default.
/// </summary>
internal enum CodeType
{
    VBCode,
    CPlusCode,
    JavaCode,
    CSharpCode,
    /// <summary>
    /// VbCode, VBNET and VisualBasic all equal VBCode (0), so each one passes a VBCode check.
    /// Enum.ToString on such a value may return any of the names that share it.
    /// </summary>
    VbCode = VBCode,
    VBNET = VBCode,
    VisualBasic = VBCode
}

internal enum SymbolScanPass
{
    /// <summary>
    /// The passes are numbered 0 through 3 in this order, and Types is a second name for 0.
    /// </summary>
    TypesIndexersAndAssemblyBaseClassMembers,
    BaseClasses,
    Members,
    UserBaseClassMembers,
    Types = TypesIndexersAndAssemblyBaseClassMembers
}

internal enum ControlBlockType
{
    /// <summary>
    /// NoBlock is 0, so an unset ControlBlockType reads as NoBlock.
    /// </summary>
    NoBlock,
    IfBlock,
    ElseIfBlock,
    ForBlock,
    WhileBlock,
    DoWhileBlock,
    SwitchBlock,
    OtherBlock
}

internal enum IntrinsicType
{
    None,
    Int,
    Long,
    Short,
    Byte,
    SByte,
    Double,
    Float,
    Decimal,
    Char,
    String,
    Boolean,
    UnsignedInt,
    UnsignedLong,
    UnsignedShort,
    IntPtr,
    UIntPtr,
    Date,
    Object
}

internal enum CodePane
{
    OriginalCode,
    ConvertedCode
}

internal enum StatementKind
{
    /// <summary>
    /// Other is 0, so an unset StatementKind reads as Other.
    /// </summary>
    Other,
    AbstractMethodHeader,
    PartialMethodDefinition,
    ShortHandProperty,
    APIDeclaration,
    DelegateDeclaration,
    MethodHeader,
    ClassHeader,
    StructureHeader,
    InterfaceHeader,
    EnumHeader,
    EventDeclaration,
    ExplicitEventHeader,
    FieldDeclaration,
    UsingDirective,
    NamespaceStatement,
    PreservedMultilineStringFieldInitializer,
    AddHandlerStatement
}

internal enum ConversionIssue
{
    /// <summary>
    /// InvalidSyntax is 0 and is therefore the default for an unset ConversionIssue.
    /// </summary>
    InvalidSyntax,
    ComparisonInvolvingNullableTypeInstances,
    AssignmentsWithinExpressions,
    ExtractedAssignmentWithinExpression,
    PossibleIntegerDivision,
    UnderscoreIdentifier,
    EndOfCheckedBlock,
    EndOfUnCheckedBlock,
    EndOfFixedBlock,
    StatementInterruptedByPreprocessor,
    SwitchExpressionNotConverted,
    NullableReferenceType,
    DeconstructionDeclarations,
    DeconstructionAssignments,
    ThrowExpression,
    RefReturnLocalOrMethodCall,
    /// <summary>
    /// _g359 shares the value of RefReturnLocalOrMethodCall. An alias does not advance implicit
    /// numbering, so LocalFunction still takes RefReturnLocalOrMethodCall plus one and every later
    /// value is unchanged.
    /// </summary>
    _g359 = RefReturnLocalOrMethodCall,
    LocalFunction,
    OutVariable,
    CaseWhenClause,
    CasePatternVariable,
    IsOperatorPatternVariable,
    InParameter,
    ReadOnlyStruct,
    RefStruct,
    CSharpUnsafeCode,
    CoalesceOperator,
    NoEquivalentToChecked,
    NoEquivalentToUnchecked,
    ReturnTypeOfAnonymousMethodNotDetermined,
    NoEquivalentToInterfaceDefaultMethods,
    NoEquivalentToInterfaceStaticMethods,
    NoEquivalentToInterfacePrivateMethods,
    PossibleButUnconfirmedEventWireup,
    UnderscoreDiscard,
    MethodHasOverloadWhichDiffersOnlyInParameterByRef,
    EventWithNonVoidDelegateType,
    ValueTypeComparedWithNull,
    InitializeComponentEventWireupsConvertedToHandles,
    VBDoesNotAllowAliasingInterfaces,
    ObjectInitializerHasNoEquivalentPriorToVB10,
    CannotAssignToEventsInEventDeclaration,
    ConstructorDeclaredOutsideOfClass,
    GenericOperators,
    GenericIndexers,
    GenericProperties,
    NoEquivalentToPreprocessorError,
    NoEquivalentToPreprocessorWarning,
    NoEquivalentToPreprocessorLine,
    NoEquivalentToVoidPointerType,
    NoEquivalentToArglistKeyword,
    ExternAlias,
    NonSerializedAttributeOnEvents,
    FixedSizeBuffers,
    DifferentFormatsForEmbeddedResourceNames,
    StackAlloc,
    SubstitutedObjectForDynamic,
    OptionStrictOffForDynamicTyping,
    YieldBreak,
    CheckedBlock,
    UncheckedBlock,
    FixedBlock,
    NoEquivalentToSizeOf,
    BitwiseOperatorsAppliedToNullableTypes,
    OverloadingIncrementOperator,
    OverloadingDecrementOperator,
    LambdaExpressionsNotConvertedIfLocalsReferenced,
    // Issue names that only the message texts (CSharpToVBMessages) register.
    DelegateOptionalParameter,
    LambdaDefaultParameterValue,
    ResourceManagerConstructor,
    NoEquivalentToInterfaceFields,
    NoEquivalentToAwaitForEach,
    StaticLambda,
    NoEquivalentToReadOnlyStructMembers,
    NoEquivalentToPreprocessorNullable,
    /// <summary>
    /// CaseWhenKeyword is another name for CaseWhenClause's value, not a separate issue, so a
    /// switch cannot have case labels for both.
    /// </summary>
    CaseWhenKeyword = CaseWhenClause
}

internal enum OperatorPrecedence
{
    /// <summary>
    /// Levels run from 0 for UnaryOps to 8 for None, so a lower number marks a tighter-binding
    /// operator group when values are compared numerically.
    /// </summary>
    UnaryOps,
    MultiplicativeOrHigher,
    AdditiveOrHigher,
    BitShiftsOrHigher,
    RelationalOrHigher,
    EqualityOrHigher,
    BitwiseOrHigher,
    LogicalOrHigher,
    None
}

internal enum TypeKind
{
    /// <summary>
    /// ClassType is 0, so an unset TypeKind reads as ClassType, not None. Unknown equals None (4)
    /// and Class equals ClassType.
    /// </summary>
    ClassType,
    StructType,
    InterfaceType,
    EnumType,
    None,
    Unknown = None,
    Class = ClassType
}

internal enum CollectionKind
{
    /// <summary>
    /// ListType is 0 and is the default for an unset CollectionKind.
    /// </summary>
    ListType,
    DictionaryType,
    ArrayType
}

/// <summary>
/// Only getters are exposed, so code holding this interface can read a position and its text but
/// cannot change them.
/// </summary>
internal interface IIndexedText
{
    int Index { get; }
    string Text { get; }
}

internal enum MemberCategory
{
    /// <summary>
    /// None is 0, so an unset MemberCategory means no category.
    /// </summary>
    None,
    Fields,
    Methods,
    Properties
}

internal enum NameConflict
{
    /// <summary>
    /// None is 0, so an unset NameConflict means no conflict.
    /// </summary>
    None,
    SameNameAsType,
    FieldSameNameAsOtherClassMember,
    SameNameAsEnclosingMethod,
    SameNameOtherLocal,
    LocalSameNameAsClassMember,
    MethodSameNameAsOtherMethod,
    KeywordFieldNameInDesignerFile,
    SameNameLocalAsMethodGenericTypeParameter,
    SameNameFieldAsClassGenericTypeParameter
}

internal enum NewLineStyle
{
    ControlChars_CrLf,
    ControlChars_NewLine,
    vbCrLf,
    vbNewLine,
    EnvironmentNewLine
}

internal enum CodeBlockType
{
    /// <summary>
    /// UnknownBlock is 0 and is the default, separate from NoBlock and OtherBlock later in the
    /// list.
    /// </summary>
    UnknownBlock,
    CheckedBlock,
    UncheckedBlock,
    FixedBlock,
    LockBlock,
    UsingBlock,
    NamespaceBlock,
    ClassBlock,
    StructBlock,
    EnumBlock,
    InterfaceBlock,
    SubBlock,
    FunctionBlock,
    PropertyBlock,
    OperatorBlock,
    ExplicitEventBlock,
    EventAddHandlerBlock,
    EventRemoveHandlerBlock,
    IfBlock,
    ElseIfBlock,
    ElseBlock,
    SwitchBlock,
    DoWhileBlock,
    WhileBlock,
    ForBlock,
    ForEachBlock,
    GetBlock,
    SetBlock,
    TryBlock,
    CatchBlock,
    FinallyBlock,
    FunctionLambdaBlock,
    SubLambdaBlock,
    NoBlock,
    OtherBlock
}

internal enum BracketType
{
    /// <summary>
    /// None is 4, not 0, so an unset BracketType reads as Round.
    /// </summary>
    Round,
    Square,
    Curly,
    Angle,
    None
}

internal enum HeaderParseState
{
    HeaderState,
    WaitingForClosingBrace,
    /// <summary>
    /// WaitingOpeningBrace has the same value as HeaderState (0), so the three names cover only two
    /// distinct states.
    /// </summary>
    WaitingOpeningBrace = HeaderState
}

internal enum SampleSource
{
    SampleLocation,
    FileLocation
}

internal enum CodeOrigin
{
    UserCode,
    CustomAssemblyCode,
    SystemAssemblyCode,
    /// <summary>
    /// Primary equals CustomAssemblyCode (1) and Secondary equals SystemAssemblyCode (2), while
    /// UserCode keeps 0 as the default.
    /// </summary>
    Primary = CustomAssemblyCode,
    Secondary = SystemAssemblyCode
}

internal enum CommentKind
{
    Note,
    Warning,
    ToDo
}
