// Numbered and readable names of the declaration package (Declarations): the line classifier
// ProjectConversionHelpers (g346) and the symbol passes CodeDetails (g405), with the dialect names
// their readable files give to classes and enums already in the tree (shared_names.md §3.3, §3.5).
global using _g346 = ProjectConversionHelpers;
global using Copyright_LorriVik_g405 = CodeDetails;
global using _g344 = HandlerStatementType;
// The line kinds of ProjectConversionHelpers are the main version's g345 line kinds.
global using CSharpStatements = StatementKind;
global using ParenthesisPair = BracketType;
global using BlockTypes = CodeBlockType;
global using AcquirePass = SymbolScanPass;
global using ConversionMessageIDs = ConversionIssue;
global using IntegralType = IntrinsicType;
global using TokenCategories = HandlerStatementType;
global using TypeCategory = TypeKind;
global using TypeDeclarationKinds = TypeKind;
// The signature records of the main version (_g1885): a type with its method signatures (_g1817),
// one signature (_g1804) and one base-type reference (_g1814: name, type arguments, arity).
global using TypeDefinition = _g1885._g1817;
global using MethodSignature = _g1885._g1804;
global using BaseTypeReference = _g1885._g1814;
// Base types and implemented interfaces as the two readable files record them.
global using InheritedTypeInfo = BaseTypeInfo;
// The block record ProjectConversionHelpers walks is the main pass's block record.
global using CodeBlock = _g1852;
