using System;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

/// <summary>
/// Provides functionality to find text in a <see cref="RichTextBox"/>.
/// </summary>
internal static partial class RichTextFinder {
    /// <summary>
    /// The string to find.
    /// </summary>
    private static string textToFind = "";
    /// <summary>
    /// Keeps the last search term between dialogs so FindNext and a later dialog can reuse it.
    /// </summary>
    public static string SearchText {
        get { return textToFind; }
        set { textToFind = value; }
    }

    /// <summary>
    /// Indicates whether the search should use matching case.
    /// </summary>
    private static bool useMatchCase;

    /// <summary>
    /// Indicates whether the search should find only whole words.
    /// </summary>
    private static bool useWholeWord;

    /// <summary>
    /// The RichTextBox in which to find text.
    /// </summary>
    private static RichTextBox targetBox;

    /// <summary>
    /// The form that owns the search.
    /// </summary>
    private static System.Windows.Forms.Form targetForm;

    /// <summary>
    /// Initializes the RichTextBox and Form.
    /// </summary>
    /// <param name="rtb">The text box in which to find text.</param>
    /// <param name="sender">The form that owns the search.</param>
    public static void Initialize(RichTextBox rtb, System.Windows.Forms.Form sender) {
        targetBox = rtb;
        targetForm = sender;
    }

    /// <summary>
    /// Asks for the text or fragment to find, and initializes the RichTextBox and Form.
    /// </summary>
    /// <param name="rtb">The text box in which to find text.</param>
    /// <param name="ido">Indicates whether the text box holds the original or the converted code.</param>
    /// <param name="sender">The form that owns the search.</param>
    public static void ShowFindDialog(RichTextBox rtb, CodeSide ido, System.Windows.Forms.Form sender) {
        Initialize(rtb, sender);

        // Whitespace-only text counts as empty, and no dialog is opened then.
        if (rtb.Text.Trim().Length == 0) {
            if (ido == CodeSide.OriginalCode)
                AppUI.DisplayMessageBox(sender, "There is no original code to search.");
            else
                AppUI.DisplayMessageBox(sender, "There is no converted code to search.");

            rtb.Focus();
            return;
        }

        //use the selection, or else the text that was searched for last
        string searchText;
        // A current selection wins over the remembered term, so selecting a word and opening the
        // dialog searches for it.
        if (rtb.SelectedText.Length > 0)
            searchText = rtb.SelectedText;
        else if (textToFind.Length > 0)
            searchText = textToFind;
        else
            searchText = "";

        string title;
        if (ido == CodeSide.OriginalCode)
            title = "Find in Original Code";
        else
            title = "Find in Converted Code";
        FindDialog grf = new FindDialog(title, searchText, useMatchCase, useWholeWord);
        grf.ShowDialog(sender);
    }

    /// <summary>
    /// Finds the next occurrence of the text enclosed the static members. 
    /// </summary>
    public static void FindNext() {
        FindNextOccurrence();
    }

    /// <summary>
    /// Sets the text or fragment to find, and whether to use matching case and whether
    /// to find only whole words.
    /// </summary>
    /// <param name="findText">The text or fragment to find.</param>
    /// <param name="matchCase">Indicates whether to use matching case.</param>
    /// <param name="wholeWord">Indicates whether to find only whole words.</param>
    public static void Find(string findText, bool matchCase, bool wholeWord) {
        textToFind = findText;
        useMatchCase = matchCase;
        useWholeWord = wholeWord;
        FindNextOccurrence();
    }

    /// <summary>
    /// Finds the next occurrence of the text enclosed the static members. 
    /// </summary>
    private static void FindNextOccurrence() {
        RichTextBoxFinds rtbFinds;
        if (useMatchCase && useWholeWord)
            rtbFinds = (RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase);
        else if (useMatchCase)
            rtbFinds = RichTextBoxFinds.MatchCase;
        else if (useWholeWord)
            rtbFinds = RichTextBoxFinds.WholeWord;
        else
            rtbFinds = RichTextBoxFinds.None;

        int index = -1;
        // The search starts one past the current selection start, so a repeat search moves past
        // the match just selected instead of finding it again.
        if (targetBox.SelectionStart + 1 < targetBox.Text.Length)
            index = targetBox.Find(textToFind, targetBox.SelectionStart + 1, rtbFinds);
        // Nothing after the caret, or no match there, wraps to the start; the message appears only
        // when the whole text has no match.
        if (index == -1) {
            index = targetBox.Find(textToFind, 0, rtbFinds);
            if (index == -1)
                AppUI.DisplayMessageBox(targetForm, "The term \"" + textToFind + "\" was not found.");
        }
        // RichTextBox.Find selects the match on Windows; under Mono it only returns it.
        if (index > -1)
            targetBox.Select(index, textToFind.Length);
    }
}
