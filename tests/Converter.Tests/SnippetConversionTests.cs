/*
 * Converts C# snippets in the main window and checks the Visual Basic that comes out. Each test
 * runs its body on the shared message-loop thread through Ui.Run. It opens a Dialogs, whose Texts
 * collects message-box text, and then a fresh main window. It puts code into SourceCode, calls
 * ConvertCode as the Convert button does, and reads TargetCode.
 */
using Xunit;

public class SnippetConversionTests
{
    /// <summary>
    /// The sample holds a field, an auto-property, if/else, a for loop, a generic list and string
    /// concatenation, and each has an expected VB line in the test below.
    /// </summary>
    private const string Sample = @"using System;
using System.Collections.Generic;
namespace Demo
{
    public class Counter
    {
        private int count;
        public string Name { get; set; }
        public int Add(int value)
        {
            if (value > 0)
                count += value;
            else
                Console.WriteLine(""negative"");
            return count;
        }
        public List<string> Names()
        {
            var list = new List<string>();
            for (int i = 0; i < count; i++)
                list.Add(Name + i);
            return list;
        }
    }
}";

    [Fact]
    public void ConvertButtonConvertsTheSnippetInTheCSharpPane()
    {
        // Ui.Run rethrows on the test thread any exception raised inside, so a failed assertion
        // here fails the test.
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain form = Ui.NewWindow())
        {
            form.SourceCode = Sample;
            NRefactoryToVisualBasicConverter.ProjectConverter.ConvertCode("", true);
            string vb = form.TargetCode;
            // For example, "i < count" must become the inclusive bound "To count - 1", and "Name +
            // i" must use the VB string operator "&".
            foreach (string expected in new[] { "Namespace Demo", "Public Class Counter", "Public Property Name As String",
                "Public Function Add(ByVal value As Integer) As Integer", "If value > 0 Then", "Else", "End If",
                "For i As Integer = 0 To count - 1", "Next", "List(Of String)", "Name & i", "End Function", "End Class", "End Namespace" })
                Assert.Contains(expected, vb);
            // A result whose last line leaves a string open is coloured to its end, and shown.
            form.SetResult("Dim a = 1\nDim s = \"open");
            Assert.EndsWith("\"open", form.TargetCode);
        }
        });
    }

    [Fact]
    public void GenericTypesInMemberDeclarationsKeepTheirMembers()
    {
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain form = Ui.NewWindow())
        {
            // Generic types appear in a field with an initializer, a property, a return type, a
            // generic method with ref parameters and a generic class's readonly field.
            form.SourceCode = "using System.Collections.Generic;\nclass Shape { }\nclass B { private List<int> xs = new List<int>(); public void F() { }\n"
                + "public List<int> Values { get; set; }\npublic Dictionary<string,int> M() { return null; }\n"
                + "public static void Swap<T>(ref T a, ref T b) { T tmp = a; a = b; b = tmp; }\n}\n"
                + "class C<T> { private readonly List<Shape> shapes = new List<Shape>(); private Dictionary<string, T> items; }";
            NRefactoryToVisualBasicConverter.ProjectConverter.ConvertCode("", true);
            string vb = form.TargetCode;
            foreach (string expected in new[] { "Private xs As List(Of Integer) = New List(Of Integer)()", "Public Sub F()",
                "Public Property Values As List(Of Integer)", "Public Function M() As Dictionary(Of String,Integer)",
                "Public Shared Sub Swap(Of T)(ByRef a As T, ByRef b As T)", "Dim tmp As T = a",
                "Private ReadOnly shapes As List(Of Shape) = New List(Of Shape)()", "Private items As Dictionary(Of String, T)" })
                Assert.Contains(expected, vb);
            // An apostrophe starts a VB comment, so this requires that the output hold no comment
            // at all.
            Assert.DoesNotContain("'", vb);
        }
        });
    }

    [Fact]
    public void EmptyPaneGivesTheProgramsMessage()
    {
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain form = Ui.NewWindow())
        {
            // Code that is only whitespace counts as empty.
            form.SourceCode = "  ";
            NRefactoryToVisualBasicConverter.ProjectConverter.ConvertCode("", true);
            // The message is read from the texts Dialogs collected, and the target pane must stay
            // empty.
            Assert.Contains(dialogs.Texts, t => t.Contains("Enter some C# code to convert."));
            Assert.Equal("", form.TargetCode);
        }
        });
    }

    [Fact]
    public void OptionLinesOfOneRunDoNotCarryIntoTheNext()
    {
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain form = Ui.NewWindow())
        {
            // "var" makes the output carry "Option Infer On".
            form.SourceCode = "void F() { var x = 1; }";
            NRefactoryToVisualBasicConverter.ProjectConverter.ConvertCode("", true);
            Assert.Contains("Option Infer On", form.TargetCode);
            // The second run uses an explicit type, so the option line must not be kept from the
            // first run.
            form.SourceCode = "void F() { int x = 1; }";
            NRefactoryToVisualBasicConverter.ProjectConverter.ConvertCode("", true);
            Assert.DoesNotContain("Option Infer On", form.TargetCode);
        }
        });
    }
}
