// The names that the main, compare and debug windows give the pane finder (RichTextFinder) and the pane
// enum it takes (CodePane: the original or the converted code).
global using FindHelper = RichTextFinder;
global using CodeSide = CodePane;
global using FindTarget = CodePane;
global using SearchTarget = CodePane;

using System.Windows.Forms;

internal static partial class RichTextFinder
{
    /// <summary>Makes the pane the user entered the one that Find Again searches.</summary>
    public static void SetActiveTextBox(RichTextBox rtb, Form sender)
    {
        Initialize(rtb, sender);
    }

    /// <summary>The debug window's name for SetActiveTextBox.</summary>
    public static void UpdateEditMenuForDockedForm(RichTextBox rtb, Form sender)
    {
        Initialize(rtb, sender);
    }

    public static string LastSearchedString { get { return SearchText; } }

    public static void FindAgain()
    {
        FindNext();
    }
}
