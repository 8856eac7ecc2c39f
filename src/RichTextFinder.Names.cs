// The names that the compare and debug windows give the pane finder (RichTextFinder) and the pane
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
}
