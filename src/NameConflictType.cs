/// <summary>
/// Name-conflict kinds; None is first, so it is the zero default.
/// </summary>
internal enum NameConflictType { None, SameNameAsType, FieldSameNameAsOtherClassMember, SameNameAsEnclosingMethod, SameNameOtherLocal, SameSignatureMethods, KeywordFieldNameInDesignerFile, SameNameLocalAsMethodGenericTypeParameter, SameNameFieldAsClassGenericTypeParameter }
