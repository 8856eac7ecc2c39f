// The main version's pre-pass (g322) is CleanupPass, and the readable names CleanupPass gives to
// enums that already exist (shared/MAP.md §1, shared_names.md §3.5, §3.7).
global using _g322 = CleanupPass;
// The note reasons of CleanupPass are the conversion issues (g855, TodoConstants of StandardLists).
global using NoteReason = ConversionIssue;
// CleanupPass's NoteKind.ToDo is the comment kind of StandardLists (Note, Warning, ToDo).
global using NoteKind = CommentKind;
// LineParser.GetExpressionBefore(line, i, ExpressionScan.None) is ExpressionHelper.GetLeftPart(line, i, Precedence.None).
global using ExpressionScan = OperatorPrecedence;
