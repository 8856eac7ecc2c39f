using Xunit;

public class SnippetConversionTests
{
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

    private static frmMain NewWindow()
    {
        TorbeLio.SetOptionValue(ProductWebsite.SiteUrlKey, "http://127.0.0.1:9");
        frmMain form = new frmMain();
        AppUI.MainForm = form;
        return form;
    }

    [Fact]
    public void ConvertButtonConvertsTheSnippetInTheCSharpPane()
    {
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain form = NewWindow())
        {
            form.SourceCode = Sample;
            NRefactoryToVisualBasicConverter.ProjectConverter.ConvertCode("", true);
            string vb = form.TargetCode;
            foreach (string expected in new[] { "Namespace Demo", "Public Class Counter", "Public Property Name As String",
                "Public Function Add(ByVal value As Integer) As Integer", "If value > 0 Then", "Else", "End If",
                "For i As Integer = 0 To count - 1", "Next", "List(Of String)", "Name & i", "End Function", "End Class", "End Namespace" })
                Assert.Contains(expected, vb);
        }
        });
    }

    [Fact]
    public void EmptyPaneGivesTheProgramsMessage()
    {
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain form = NewWindow())
        {
            form.SourceCode = "  ";
            NRefactoryToVisualBasicConverter.ProjectConverter.ConvertCode("", true);
            Assert.Contains(dialogs.Texts, t => t.Contains("Enter some C# code to convert."));
            Assert.Equal("", form.TargetCode);
        }
        });
    }
}
