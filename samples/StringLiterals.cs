/// <summary>
/// Backslash escapes give quotes, a newline and a tab, while the @ string keeps its backslashes as
/// written.
/// </summary>
public class StringLiterals
{
    public void Run()
    {
        string quote = "She said \"hi\"";
        string path = @"C:\Temp\file.txt";
        string lines = "first\nsecond\ttabbed";
        char letter = 'a';
        string joined = quote + " in " + path;
    }
}
