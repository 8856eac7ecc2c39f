/// <summary>
/// Indexer target kinds; None is last, so default is ArrayObjectType.
/// </summary>
internal enum IndexerTargetType { ArrayObjectType, GenericTypeWithIndexer, NonGenericTypeWithIndexer, None }
