// Readable spellings used by Numbers.cs, ObjectInfo.cs and VariousModule.cs for enums and helpers
// that already exist (shared/MAP.md §1, shared_names.md §3.1b, §3.5).
global using Language = CodeType;
global using OperandBoundary = OperatorPrecedence;
global using CharHelper = CharacterExtensionMethods;
global using WarningType = ConversionIssue;
// ObjectInfo's parameter record is the main version's parameter class (its TypeName, HasTypeArguments
// and IsArray are _g1434, _g1436 and _g1439), and its conversion record is _g2137.
global using VariableInfo = _g1885._g1792;
global using BasicTypeInfo = _g2137;
