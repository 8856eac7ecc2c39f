/// <summary>
/// Six snippet color categories; KeywordItems is the zero default value.
/// </summary>
public enum SnippetColorItem { KeywordItems, TypeItems, CommentItems, PreprocessorTermItems, StringLiteralItems, IncludeFilesOrModuleNames }
