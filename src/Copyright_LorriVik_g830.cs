using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// XML documentation comments in the main pass (readable twin: XmlCommentConverter in
/// ConversionPasses.cs). The pre-pass has turned "///" into "'''"; the main pass writes those lines
/// through Copyright_LorriVik_g835, which gives the C# spellings inside them their VB form: a
/// generic cref "List{T}" becomes "List(Of T)", and the langword values null, true and false
/// become Nothing, True and False. A one-line C# block doc comment "/** text */" on a code line
/// becomes a "'''" line first (_g834).
/// </summary>
internal static partial class Copyright_LorriVik_g830
{
    /// <summary>The number of documentation lines written in this conversion.</summary>
    private static int docLineCount;

    /// <summary>Start of a conversion.</summary>
    public static void _g253()
    {
        docLineCount = 0;
    }

    /// <summary>The documentation lines written since the conversion started.</summary>
    public static int DocumentationLineCount
    {
        get { return docLineCount; }
    }

    /// <summary>
    /// A code line holding only a block doc comment, "/** &lt;summary&gt;...&lt;/summary&gt; */",
    /// becomes a VB documentation line.
    /// </summary>
    public static void _g834(ref string line, List<string> lines, int lineIndex, _g1882 state)
    {
        string text = line.Trim();
        if (!text.StartsWith("/**", StringComparison.Ordinal) || !text.EndsWith("*/", StringComparison.Ordinal) || text.Length < 5)
        {
            return;
        }
        string content = text.Substring(3, text.Length - 5).Trim();
        line = StringFunctions.LeadingWhitespace(line) + App.DocCommentToken + (content.Length > 0 ? " " + content : "");
    }

    /// <summary>
    /// Writes a documentation line ("'''") to the output itself, in its VB form, and reports true;
    /// any other line is left to the caller (false). The first output line gets no line break in
    /// front of it.
    /// </summary>
    public static bool Copyright_LorriVik_g835(ref string line, StringBuilder output, _g1882 state)
    {
        if (!line.TrimStart().StartsWith(App.DocCommentToken, StringComparison.Ordinal))
        {
            return false;
        }
        ConvertDocumentation(ref line);
        if (output.Length == 0)
        {
            output.Append(line);
        }
        else
        {
            output.Append(StringFunctions.NewLine + line);
        }
        docLineCount++;
        return true;
    }

    /// <summary>
    /// The C# spellings inside a documentation line in their VB form.
    /// </summary>
    private static void ConvertDocumentation(ref string line)
    {
        // cref="List{T}" and cref="Dictionary{TKey, TValue}" name generic types the C# way.
        int index = -1;
        while ((index = line.IndexOf("cref=\"", index + 1, StringComparison.Ordinal)) > -1)
        {
            int valueStart = index + "cref=\"".Length;
            int valueEnd = line.IndexOf('"', valueStart);
            if (valueEnd == -1)
            {
                break;
            }
            string value = line.Substring(valueStart, valueEnd - valueStart);
            string converted = value.Replace("{", "(Of ").Replace("}", ")").Replace("&lt;", "(Of ").Replace("&gt;", ")");
            if (converted != value)
            {
                line = line.Substring(0, valueStart) + converted + line.Substring(valueEnd);
            }
            index = valueStart + converted.Length;
        }
        line = line.Replace("langword=\"null\"", "langword=\"Nothing\"");
        line = line.Replace("langword=\"true\"", "langword=\"True\"");
        line = line.Replace("langword=\"false\"", "langword=\"False\"");
        line = line.Replace("<c>null</c>", "<c>Nothing</c>");
        line = line.Replace("<c>true</c>", "<c>True</c>");
        line = line.Replace("<c>false</c>", "<c>False</c>");
    }
}
