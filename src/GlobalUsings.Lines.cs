// Readable names that the expression converter's head part (Copyright_LorriVik_g1645.cs) uses for
// existing enums.
global using OperandOptions = OperatorPrecedence;
global using CodeKind = CodeType;
