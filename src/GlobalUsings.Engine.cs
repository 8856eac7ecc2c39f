// Readable names of the engine package's classes (Engine): the custom find/replace rules (g1137)
// as the options dialog frmCustomStringReplacements names them, and the rename reasons (g1644) as
// StatementConverter.Expressions.cs names them.
global using CustomStringReplacements = _g1137;
global using RenameReason = _g1644;
global using _g225 = Copyright_LorriVik_g225;
global using Copyright_LorriVik_g1550 = _g1550;
