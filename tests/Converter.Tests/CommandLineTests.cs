using System.Diagnostics;
using System.IO;
using Xunit;

public class CommandLineTests
{
    [Fact]
    public void InputFileAndOutputFileConvertWithoutTheWindow()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string input = Path.Combine(folder, "input.cs"), output = Path.Combine(folder, "output.vb");
        File.WriteAllText(input, "class A\n{\n    int Twice(int x)\n    {\n        return x * 2;\n    }\n}\n");
        string program = typeof(frmMain).Assembly.Location;
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + program + "\" \"" + input + "\" \"" + output + "\"") { UseShellExecute = false };
        using (Process process = Process.Start(start))
        {
            Assert.True(process.WaitForExit(120000));
        }
        string vb = File.ReadAllText(output);
        Assert.Contains("Private Function Twice(ByVal x As Integer) As Integer", vb);
        Assert.Contains("Return x * 2", vb);
    }
}
