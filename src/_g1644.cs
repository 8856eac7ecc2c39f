/// <summary>
/// Why a name was renamed (the readable twin is RenameReason in StatementConverter.Expressions.cs:
/// AddRenameNote = Copyright_LorriVik_g1645._g1686, GetRenameReason = _g1687). None means no
/// rename.
/// </summary>
internal enum _g1644
{
    None,
    SameNameAsType,
    FieldSameNameAsOtherClassMember,
    SameNameAsEnclosingMethod,
    SameNameOtherLocal,
    LocalSameNameAsClassMember,
    SameNameLocalAsMethodGenericTypeParameter,
    SameNameFieldAsClassGenericTypeParameter,
    MethodSameNameAsOtherMethod,
    KeywordFieldNameInDesignerFile
}
