// Numbered and readable names of the conversion-state package (State) that stand for classes or
// enums already in the tree (shared/MAP.md §1, shared_names.md §3.3, §3.5).
global using _g482 = ImportRegistry;
global using _g857 = StandardLists;
global using _g849 = CommentKind;
global using CommentType = CommentKind;
global using TodoConstants = ConversionIssue;
global using CommentInfo = ConversionMessage;
global using _g428 = HeaderParseState;
