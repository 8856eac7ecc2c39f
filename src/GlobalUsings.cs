// The main version's numbered names for classes and enums that stand in this tree under readable
// names (shared/MAP.md §1): the number is the identity, whatever the prefix.
global using Copyright_LorriVik_g0 = CodeType;
global using ElvaLin_g0 = CodeType;
global using _g231 = BracketType;
global using Copyright_LorriVik_g231 = BracketType;
global using Copyright_LorriVik_g345 = StatementKind;
global using _g345 = StatementKind;
global using Copyright_LorriVik_g855 = ConversionIssue;
global using Copyright_LorriVik_g1105 = SymbolScanPass;
global using Copyright_LorriVik_g1375 = IntrinsicType;
global using _g1548 = MemberCategory;
global using _g1776 = NewLineStyle;
global using _g1846 = CodeBlockType;
global using DorbevoSettings = TorbeLio;
global using _g1885;
// Readable spellings of the same enums and helpers in the readable files (MAP.md §1, R).
global using BasicType = IntrinsicType;
global using NumericType = IntrinsicType;
global using BlockType = CodeBlockType;
global using BracketKind = BracketType;
global using CodeLanguage = CodeType;
global using Keywords = CSharpVisualBasic.Keywords;
global using LineKind = StatementKind;
global using Precedence = OperatorPrecedence;
