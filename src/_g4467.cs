/// <summary>
/// Member categories with None last; ListType is the default collection kind.
/// </summary>
internal enum MemberCategory { Field, Method, Local, None }
internal enum CollectionType { ListType, DictionaryType, ArrayType }
