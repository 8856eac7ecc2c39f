/// <summary>
/// Operator groups from UnaryOps to BitwiseAndLogicalOrHigher, then None last.
/// </summary>
internal enum OperatorPrecedence { UnaryOps, MultiplicativeOrHigher, VBIntegerDivisionOrHigher, VBModulusOrHigher, AdditiveOrHigher, BitShiftsOrHigher, RelationalOrHigher, EqualityOrHigher, BitwiseAndLogicalOrHigher, None }
