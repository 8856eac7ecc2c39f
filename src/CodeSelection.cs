/// <summary>
/// Holds a selection range and a caret position as character offsets, with -1 meaning a value is
/// not set. The constructor that takes text and an editor fills the end and caret pair first, and
/// looks up the start and length pair only when that call returns false. The Selection and
/// CaretPosition properties report which pair holds data.
/// </summary>
internal class CodeSelection {
    public int SelectionStart = -1;
    public int SelectionLength = -1;
    public int SelectionEnd = -1;
    public int CaretIndex = -1;
    public CodeSelection() {
    }
    public CodeSelection(string text, string editor) {
        // When this lookup succeeds the constructor returns at once, so SelectionStart and
        // SelectionLength stay at -1.
        if (LocationFinder.GetCodeSelectionInfo(text, editor, out this.SelectionEnd, out this.CaretIndex)) {
            return;
        }
        LocationFinder.GetSelectionRange(text, editor, out this.SelectionStart, out this.SelectionLength);
    }
    public CodeSelection(int selectionEnd, int caretIndex) {
        this.SelectionEnd = selectionEnd;
        this.CaretIndex = caretIndex;
    }
    public CodeSelection(int selectionStart, int selectionLength, int selectionEnd, int caretIndex) {
        this.SelectionStart = selectionStart;
        this.SelectionLength = selectionLength;
        this.SelectionEnd = selectionEnd;
        this.CaretIndex = caretIndex;
    }
    /// <summary>
    /// All fields are ints, so the memberwise copy is fully independent of the original.
    /// </summary>
    public CodeSelection Clone {
        get {
            return (CodeSelection)this.MemberwiseClone();
        }
    }

    public bool Selection {
        get {
            // Either value being set is enough, so a start of 5 with a length of -1 still counts
            // as a selection.
            return this.SelectionStart > -1 || this.SelectionLength > -1;
        }
    }
    public bool CaretPosition {
        get {
            return this.SelectionEnd > -1 || this.CaretIndex > -1;
        }
    }
}
