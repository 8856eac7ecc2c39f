/// <summary>
/// Groups small enums for code analysis: code origin, member-list kind, primitive types, type
/// categories, bracket kinds, source languages, scope relations, conversion issues, handler
/// statements, lookup scopes and declaration kinds. Each member's value follows its position from
/// zero, because no member sets a value. Inserting a member in the middle therefore shifts every
/// later value. default(CodeOrigin) is UserCode.
/// </summary>
internal enum CodeOrigin { UserCode, CustomAssemblyCode, SystemAssemblyCode }
internal enum MemberListKind { None, Fields, Methods, Properties }
/// <summary>
/// None is first, so an unset PrimitiveType is None rather than Int.
/// </summary>
public enum PrimitiveType { None, Int, Long, Short, Byte, SByte, Double, Float, Decimal, Char, String, Boolean, UnsignedInt, UnsignedLong, UnsignedShort, IntPtr, UIntPtr, Date, Object }
/// <summary>
/// None is last here, so default(TypeCategory) is ClassType, not None; code that tests for None
/// must assign it explicitly.
/// </summary>
public enum TypeCategory { ClassType, DotNetStructType, InterfaceType, EnumType, DelegateType, RecordType, None }
/// <summary>
/// As with TypeCategory, None is last, so a zero value means Round.
/// </summary>
internal enum BracketType { Round, Square, Curly, Angle, None }
/// <summary>
/// Zero means VBCode, so an unassigned SourceLanguage reads as VBCode.
/// </summary>
public enum SourceLanguage { VBCode, CPlusCode, JavaCode, CSharpCode, PythonCode, FooCode }
internal enum ScopeRelation { SameScope, SecondIsOutsideOfFirst, SecondIsNestedWithinFirst }
/// <summary>
/// The longest list here. Any code that casts these members to int or orders them depends on their
/// current positions, for example InvalidSyntax being 0.
/// </summary>
public enum ConversionIssue { InvalidSyntax, AssignmentsWithinExpressions, ExtractedAssignmentWithinExpression, PossibleIntegerDivision, UnderscoreIdentifier, PrimaryConstructors, TopLevelStatements, StaticInterfaceMethod, FileModifierOnType, CheckedOperator, RequiredOperator, IsOperatorUnsupportedPattern, ExpressionLambdaAttributes, LambdaReturnType, RecordsNotConverted, WithExpressions, NullForgivingOperator, SwitchOnTuplePattern, NullableReferenceType, DeconstructionDeclarations, DeconstructionAssignments, ThrowExpression, RefReturnLocalOrMethodCall, LocalFunction, PatternMatching, CasePositionalPattern, IsOperatorPatternVariable, ReadOnlyStruct, RefStruct, CSharpUnsafeCode, CoalesceOperator, NoEquivalentToChecked, NoEquivalentToUnchecked, CasePatternVariable, CaseWhenKeyword, DelegateOptionalParameter, LambdaDefaultParameterValue, ResourceManagerConstructor, InParameter, RefReadOnlyParameter, SwitchExpressionNotConverted, StaticLambda, ComparisonInvolvingNullableTypeInstances, EndOfCheckedBlock, EndOfUnCheckedBlock, EndOfFixedBlock, NoEquivalentToReadOnlyStructMembers, NoEquivalentToInterfaceFields, NoEquivalentToAwaitForEach, ReturnTypeOfAnonymousMethodNotDetermined, NoEquivalentToInterfaceDefaultMethods, NoEquivalentToInterfaceStaticMethods, NoEquivalentToInterfacePrivateMethods, PossibleButUnconfirmedEventWireup, UnderscoreDiscard, MethodHasOverloadWhichDiffersOnlyInParameterByRef, EventWithNonVoidDelegateType, ValueTypeComparedWithNull, InitializeComponentEventWireupsConvertedToHandles, VBDoesNotAllowAliasingInterfaces, CannotAssignToEventsInEventDeclaration, ConstructorDeclaredOutsideOfClass, GenericOperators, GenericIndexers, GenericProperties, NoEquivalentToPreprocessorError, NoEquivalentToPreprocessorWarning, NoEquivalentToPreprocessorNullable, NoEquivalentToPreprocessorLine, NoEquivalentToVoidPointerType, NoEquivalentToArglistKeyword, ExternAlias, NonSerializedAttributeOnEvents, FixedSizeBuffers, DifferentFormatsForEmbeddedResourceNames, StackAlloc, SubstitutedObjectForDynamic, OptionStrictOffForDynamicTyping, CheckedBlock, UncheckedBlock, FixedBlock, NoEquivalentToSizeOf, BitwiseOperatorsAppliedToNullableTypes, OverloadingIncrementOperator, OverloadingDecrementOperator, LambdaExpressionsNotConvertedIfLocalsReferenced }
internal enum HandlerStatementType { AddHandlerStatement, RemoveHandlerStatement }
/// <summary>
/// Zero is TypesIndexersStaticsAndAssemblyBaseClassMembers, the first member.
/// </summary>
internal enum LookupScope { TypesIndexersStaticsAndAssemblyBaseClassMembers, BaseClasses, Members, UserBaseClassMembers }
/// <summary>
/// Other is zero and so is the default kind for a declaration.
/// </summary>
internal enum DeclarationType { Other, AbstractMethodHeader, PartialMethodDefinition, AutomaticProperty, APIDeclaration, DelegateDeclaration, MethodHeader, ClassHeader, StructureHeader, InterfaceHeader, EnumHeader, RecordHeader, EventDeclaration, ExplicitEventHeader, FieldDeclaration, UsingDirective, NamespaceStatement }
