/*
 * Checks the converter's C# to VB rules by passing C# text to _g1872.Convert and matching the VB
 * text it returns. Convert wraps statement lines in a method of a class named Rules, while
 * ConvertCode passes whole source text unchanged. Every conversion runs inside a lambda given to
 * Ui.Run, with a frmMain set as AppUI.MainForm.
 */
using System.IO;
using Xunit;

/// <summary>The engine's rules, through _g1872.Convert as the Convert button runs it.</summary>
public class ConversionRulesTests
{
    private static string Convert(string body)
    {
        // The body goes inside Run(bool flag, string a, object o), so snippets may use flag, a and
        // o; for example "int x = flag ? 1 : 2;" becomes a local of that method.
        return ConvertCode("class Rules\n{\n    void Run(bool flag, string a, object o)\n    {\n" + body + "\n    }\n}");
    }

    private static string ConvertCode(string code)
    {
        // vb is assigned only inside the lambda, so null is returned if the lambda never runs.
        string vb = null;
        Ui.Run(() =>
        {
            // The ?? keeps an existing main form, so only the first conversion in the process
            // creates a frmMain.
            AppUI.MainForm = AppUI.MainForm ?? new frmMain();
            vb = _g1872.Convert(code, false, "");
        });
        return vb;
    }

    [Fact]
    public void TypesAndMembersTakeTheirVisualBasicForms()
    {
        // One source holds a delegate, an interface, a static class, an interface implementer, a
        // constructor that sets an auto-property, and a field whose name differs from a property
        // only by case.
        string vb = ConvertCode("public delegate void Notify(string message);\ninterface IShape\n{\n    int Sides { get; }\n}\nstatic class Util\n{\n    public static int Twice(int x) { return x * 2; }\n}\nclass Square : IShape, System.IDisposable\n{\n    public int Sides { get { return 4; } }\n    public void Dispose() { }\n}\nclass Box\n{\n    public int Size { get; set; }\n    public Box(int size) { Size = size; }\n}\nclass Named\n{\n    private string name;\n    public Named(string name) { this.name = name; }\n    public string Name\n    {\n        get { return name; }\n    }\n    public char this[int i]\n    {\n        get { return name[i]; }\n    }\n}");
        Assert.Contains("Public Delegate Sub Notify(ByVal message As String)", vb);
        Assert.Contains("ReadOnly Property Sides As Integer", vb);
        // A static class is expected as a Module, whose members carry no Shared modifier.
        Assert.Matches(@"Module Util\s+Public Function Twice\(ByVal x As Integer\) As Integer\s+Return x \* 2\s+End Function\s+End Module", vb);
        // The field name and the property Name differ only by case, which VB treats as one
        // identifier, so the field is expected to be renamed name_Conflict.
        Assert.Contains("Me.name_Conflict = name", vb);
        Assert.Contains("Public ReadOnly Property Name() As String", vb);
        // The C# indexer this[int i] is expected as a Default property named Item.
        Assert.Contains("Default Public ReadOnly Property Item(ByVal i As Integer) As Char", vb);
        Assert.Contains("Public ReadOnly Property Sides() As Integer Implements IShape.Sides", vb);
        Assert.Contains("Public Sub Dispose() Implements System.IDisposable.Dispose", vb);
        Assert.Contains("Me.Size = size", vb);
        // The one-line class G is expected without an access modifier while the multi-line class H
        // gets Friend, so the expected output depends on how each declaration is laid out.
        Assert.Matches(@"Class G\s+Public Property N As Integer\s+End Class\s+Friend Class H\s+Public Property N As Integer\s+Public Function M\(\) As Integer\s+Return 1\s+End Function\s+End Class",
            ConvertCode("class G { public int N { get; set; } }\nclass H\n{\n    public int N { get; set; } public int M() { return 1; }\n}"));
    }

    [Fact]
    public void AttributesStayAboveTheirMembersWithNamedArguments()
    {
        string vb = ConvertCode("using System.Runtime.InteropServices;\nclass Native\n{\n    [System.Xml.Serialization.XmlElement(\"item\", IsNullable = false)]\n    public void Old() { }\n    [DllImport(\"kernel32.dll\", SetLastError = true, CharSet = CharSet.Ansi | CharSet.Unicode)]\n    public static extern uint GetTickCount();\n}");
        // Named attribute arguments are expected with := and the | between enum flags as Or, with
        // each attribute kept on the line above its member.
        Assert.Matches(@"<System.Xml.Serialization.XmlElement\(""item"", IsNullable:=False\)>\s+Public Sub Old\(\)\s+End Sub", vb);
        // An extern method returning uint is expected as a Shared Function returning UInteger with
        // an empty body.
        Assert.Matches(@"<DllImport\(""kernel32.dll"", SetLastError:=True, CharSet:=CharSet.Ansi Or CharSet.Unicode\)>\s+Public Shared Function GetTickCount\(\) As UInteger\s+End Function", vb);
    }

    [Fact]
    public void ExpressionsTakeTheirVisualBasicForms()
    {
        // Each statement covers one rule: the conditional becomes If(...), + on a string becomes
        // &, the cast and as become DirectCast and TryCast, and null tests become Is and IsNot
        // Nothing.
        string vb = Convert("int x = flag ? 1 : 2;\nstring s = a + \"x\";\nchar c = 'c';\nchar n = '\\n';\nstring t = (string)o;\nstring u = o as string;\nlong big = 10L;\nfloat f = 1.5f;\nbool known = o != null && a == null;\nint[][] jagged = new int[3][];");
        Assert.Contains("Dim x As Integer = If(flag, 1, 2)", vb);
        Assert.Contains("Dim s As String = a & \"x\"", vb);
        Assert.Contains("Dim c As Char = \"c\"c", vb);
        // A char literal written with an escape is expected as a ControlChars name rather than a
        // quoted character.
        Assert.Contains("Dim n As Char = ControlChars.Lf", vb);
        Assert.Contains("Dim t As String = DirectCast(o, String)", vb);
        Assert.Contains("Dim u As String = TryCast(o, String)", vb);
        Assert.Contains("Dim big As Long = 10L", vb);
        Assert.Contains("Dim f As Single = 1.5F", vb);
        Assert.Contains("Dim known As Boolean = o IsNot Nothing AndAlso a Is Nothing", vb);
        // VB array bounds give the last index, so the C# length 3 is expected as New Integer(2).
        Assert.Contains("Dim jagged As Integer()() = New Integer(2)(){}", vb);
    }

    [Fact]
    public void GenericTypesAndDeclarationsTakeOfLists()
    {
        string vb = Convert("List<int> numbers = new List<int>();\nDictionary<string, int> map = new Dictionary<string, int>();");
        // A declaration whose initializer constructs the declared type is expected in the shorter
        // Dim x As New form.
        Assert.Contains("Dim numbers As New List(Of Integer)()", vb);
        Assert.Contains("Dim map As New Dictionary(Of String, Integer)()", vb);
    }

    [Fact]
    public void NestedBlocksAndDirectivesAreClosedInOrder()
    {
        string vb = Convert("#if DEBUG\nConsole.WriteLine(\"debug\");\n#else\nConsole.WriteLine(\"release\");\n#endif\nfor (int i = 0; i < 3; i++)\n{\n    while (flag)\n    {\n        flag = false;\n    }\n}");
        Assert.Matches(@"#If DEBUG Then\s+Console.WriteLine\(""debug""\)\s+#Else\s+Console.WriteLine\(""release""\)\s+#End If", vb);
        // The condition i < 3 is expected as the inclusive VB bound written 3 - 1, and the inner
        // While closes before the outer Next.
        Assert.Matches(@"For i As Integer = 0 To 3 - 1\s+While flag\s+flag = False\s+End While\s+Next", vb);
    }

    [Fact]
    public void LibraryTypesMembersAndNamespacesAreFoundOnThisMachine()
    {
        // The lookups below follow a conversion in the same test, so they run on the state that
        // conversion leaves.
        Convert("var list = new List<string>();");
        string typeName, typeArguments, arraySuffix;
        Assert.Equal("System.Collections.Generic.List", KnownTypes.FrameworkTypes.GetQualifiedName("List", 1));
        Assert.True(ImportRegistry.HasNamespace("System.Collections.Generic"));
        // The type of .Count on a new List is expected as the CLR name System.Int32, not a
        // language keyword.
        Assert.True(KnownTypes.FrameworkTypes.GetExpressionTypeInfo("new List<string>().Count", out typeName, out typeArguments, out arraySuffix));
        Assert.Equal("System.Int32", typeName);
    }

    [Fact]
    public void FreeEditionStopsAtItsLineLimit()
    {
        // Builds 150 declarations, int v0 = 0; through int v149 = 149;, one per line, which the
        // test expects to pass the Free Edition's line limit.
        string vb = Convert(string.Join("\n", System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, 150), i => "int v" + i + " = " + i + ";")));
        Assert.Contains("Dim v10 As Integer = 10", vb);
        Assert.DoesNotContain("Dim v140 As Integer = 140", vb);
        // The notice quotes App.FreeEditionLineLimit, so this check follows whatever value that
        // limit has.
        Assert.Contains("The Free Edition converts the first " + App.FreeEditionLineLimit + " lines", vb);
    }

    [Fact]
    public void StatementsAndLambdasTakeTheirVisualBasicForms()
    {
        // Covers foreach, a query expression, using with await, a lambda, an iterator and an
        // assignment used as an argument, spread over four methods.
        string vb = ConvertCode("using System;\nusing System.Threading.Tasks;\nclass Jobs\n{\n    async Task Run(int[] items)\n    {\n        foreach (int item in items)\n        {\n            Console.WriteLine(item);\n        }\n        var positive = from v in items where v > 0 select v;\n        using (var reader = new System.IO.StringReader(\"x\"))\n        {\n            await Task.Delay(1);\n        }\n    }\n    Func<int, int> Doubler()\n    {\n        return x => x * 2;\n    }\n    System.Collections.Generic.IEnumerable<int> Evens()\n    {\n        yield return 2;\n    }\n    void Count(int n)\n    {\n        Count(n += 1);\n    }\n}");
        Assert.Matches(@"For Each item As Integer In items\s+Console.WriteLine\(item\)\s+Next item", vb);
        Assert.Matches(@"Using reader = New System.IO.StringReader\(""x""\)\s+Await Task.Delay\(1\)\s+End Using", vb);
        Assert.Contains("Return Function(x) x * 2", vb);
        Assert.Contains("Dim positive = From v In items Where v > 0 Select v", vb);
        // VB has no assignment expressions, so n += 1 is expected on its own line before the call,
        // with any number of comment lines allowed between the two.
        Assert.Matches(@"n \+= 1\s+('.*\s+)*Count\(n\)", vb);
        // A method containing yield return is expected to be marked Iterator.
        Assert.Matches(@"Private Iterator Function Evens\(\) As System.Collections.Generic.IEnumerable\(Of Integer\)\s+Yield 2", vb);
    }
}
