/// <summary>
/// Three note kinds, with Note as the zero default value.
/// </summary>
public enum NoteType { Note, Warning, Task }
