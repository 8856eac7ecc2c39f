/*
 * Checks the saving and reading done by LorriVik.FileUtilities, and the string helpers that
 * search, replace and match brackets while skipping text inside string literals.
 */
using System.IO;
using Xunit;

public class FilesAndTextTests
{
    [Fact]
    public void SavingResultsKeepsNumberedBackups()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vb");
        LorriVik.FileUtilities.SaveResults(path, "first");
        LorriVik.FileUtilities.SaveResults(path, "second");
        LorriVik.FileUtilities.SaveResults(path, "third\r\nfrom a pane\nwith LF");
        string text;
        LorriVik.FileUtilities.ReadFile(path, out text);
        // The mixed line breaks written by the third save are read back with every break as CRLF.
        Assert.Equal("third\r\nfrom a pane\r\nwith LF", text);
        // After three saves, the first save's text is expected in .bak and the second's in .bak1.
        Assert.Equal("first", File.ReadAllText(path + ".bak"));
        Assert.Equal("second", File.ReadAllText(path + ".bak1"));
    }

    [Fact]
    public void SearchAndReplaceSkipStringLiteralsAndPartWords()
    {
        string line = "count = \"count\" + recount + count;";
        // The quoted count and the count inside recount are skipped, so searching from index 1
        // finds the last word, at index 28.
        Assert.Equal(28, StringFunctions.IndexOfOutsideStrings(line, "count", 1, false, true));
        StringFunctions.ReplaceWord(ref line, "count", "total", true, false, true);
        Assert.Equal("total = \"count\" + recount + total;", line);
    }

    [Fact]
    public void BracketsMatchAcrossNestingAndLiterals()
    {
        string line = "f(a, g(\")\", b), c)";
        Assert.Equal(line.Length - 1, DelimiterHelper.FindClosing(line, 1, BracketType.Round));
        Assert.Equal(1, DelimiterHelper.FindOpening(line, line.Length - 1, BracketType.Round));
    }
}
