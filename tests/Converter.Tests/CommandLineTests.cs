/*
 * Runs the built converter as a separate mono process with file, project or group arguments, then
 * checks the files it writes. RunProgram is also called from OptionDialogsTests, so options
 * changed there are seen by a fresh run of the program.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class CommandLineTests
{
    internal static void RunProgram(params string[] arguments)
    {
        // The test assembly references the converter, so the assembly that holds frmMain gives the
        // path of the program to start.
        string program = typeof(frmMain).Assembly.Location;
        // The program path and each argument are wrapped in double quotes so that paths with
        // spaces reach the program as single arguments.
        string text = "\"" + program + "\"";
        foreach (string argument in arguments)
            text += " \"" + argument + "\"";
        // UseShellExecute is false, so mono is started directly rather than through the shell.
        using (Process process = Process.Start(new ProcessStartInfo("mono", text) { UseShellExecute = false }))
        {
            // WaitForExit returns false if the process is still running after 120000 ms, which
            // fails the test instead of letting it hang.
            Assert.True(process.WaitForExit(120000));
        }
    }

    [Fact]
    public void ProjectAndOutputFolderConvertTheProjectFileAndItsCode()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "Demo.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\">\n  <PropertyGroup>\n    <TargetFramework>net48</TargetFramework>\n  </PropertyGroup>\n</Project>\n");
        File.WriteAllText(Path.Combine(folder, "Shape.cs"), "namespace Demo\n{\n    public class Shape\n    {\n        public int Sides { get; set; }\n    }\n}\n");
        // The output folder is a sibling of the input folder with "-vb" appended.
        string output = folder + "-vb";
        RunProgram(Path.Combine(folder, "Demo.csproj"), output);
        Assert.Contains("<OptionStrict>", File.ReadAllText(Path.Combine(output, "Demo.vbproj")));
        Assert.Contains("Public Property Sides As Integer", File.ReadAllText(Path.Combine(output, "Shape.vb")));
    }

    [Fact]
    public void InputFileAndOutputFileConvertWithoutTheWindow()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string input = Path.Combine(folder, "input.cs"), output = Path.Combine(folder, "output.vb");
        File.WriteAllText(input, "class A\n{\n    int Twice(int x)\n    {\n        return x * 2;\n    }\n}\n");
        RunProgram(input, output);
        string vb = File.ReadAllText(output);
        Assert.Contains("Private Function Twice(ByVal x As Integer) As Integer", vb);
        Assert.Contains("Return x * 2", vb);
    }
}
