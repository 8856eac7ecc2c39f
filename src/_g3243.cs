/// <summary>
/// Code-block kinds with UnknownBlock as zero default, plus a two-valued code marker.
/// </summary>
internal enum CodeBlockType { UnknownBlock, CheckedBlock, UncheckedBlock, FixedBlock, LockBlock, UsingBlock, NamespaceBlock, ClassBlock, StructBlock, EnumBlock, InterfaceBlock, SubBlock, FunctionBlock, PropertyBlock, OperatorBlock, ExplicitEventBlock, EventAddHandlerBlock, EventRemoveHandlerBlock, IfBlock, ElseIfBlock, ElseBlock, SwitchBlock, DoWhileBlock, WhileBlock, ForBlock, ForEachBlock, GetBlock, SetBlock, TryBlock, CatchBlock, FinallyBlock, FunctionLambdaBlock, SubLambdaBlock }
/// <summary>
/// Zero is OriginalCode, so default(CodeVersion) is OriginalCode.
/// </summary>
internal enum CodeVersion { OriginalCode, ConvertedCode }
