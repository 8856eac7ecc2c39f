using System.Collections.Generic;

/// <summary>
/// What CleanupPass does to the whole source before its line loop. No file in the tree holds it; it is
/// written here from the loop's needs: the loop splits on line feeds and carriage returns only, and
/// handles line comments and single-line block comments itself.
/// </summary>
internal static partial class SourcePreparation
{
    /// <summary>
    /// Removes byte-order marks (U+FEFF) left in the text and turns the Unicode line and paragraph
    /// separators (U+2028, U+2029) and form feeds into line feeds, so every line break is one the
    /// line split sees.
    /// </summary>
    public static void Normalize(ref string source)
    {
        if (source.IndexOf('\ufeff') > -1)
        {
            source = source.Replace("\ufeff", "");
        }
        if (source.IndexOf('\u2028') > -1 || source.IndexOf('\u2029') > -1 || source.IndexOf('\f') > -1)
        {
            source = source.Replace('\u2028', '\n').Replace('\u2029', '\n').Replace('\f', '\n');
        }
    }

    /// <summary>
    /// Turns each block comment that spans lines into line comments: the code before "/*" keeps its
    /// line with the comment's first part as a trailing comment, every inner line becomes a comment
    /// line at its own indentation, and code after the closing "*/" moves to a line of its own.
    /// </summary>
    public static void NormalizeLines(List<string> lines)
    {
        bool inBlock = false;
        for (int i = 0; i < lines.Count; i++)
        {
            string line = lines[i].TrimEnd('\r');
            string indent = StringFunctions.LeadingWhitespace(line);
            if (inBlock)
            {
                int blockEnd = line.IndexOf("*/", System.StringComparison.Ordinal);
                string commentText = (blockEnd == -1 ? line : line.Substring(0, blockEnd)).Trim();
                lines[i] = indent + App.SourceComment + (commentText.Length > 0 ? " " + commentText : "");
                if (blockEnd > -1)
                {
                    inBlock = false;
                    string rest = line.Substring(blockEnd + 2).Trim();
                    if (rest.Length > 0)
                    {
                        lines.Insert(i + 1, indent + rest);
                    }
                }
                continue;
            }
            int blockStart = StringFunctions.IndexOfOutsideStrings(line, "/*", 0, true, true);
            if (blockStart == -1)
            {
                continue;
            }
            int lineComment = StringFunctions.IndexOfOutsideStrings(line, "//", 0, true, true);
            if (lineComment > -1 && lineComment < blockStart)
            {
                continue;
            }
            if (line.IndexOf("*/", blockStart + 2, System.StringComparison.Ordinal) > -1)
            {
                // Closed on its own line: left for the line loop.
                continue;
            }
            string code = line.Substring(0, blockStart).TrimEnd();
            string firstPart = line.Substring(blockStart + 2).Trim();
            if (code.Trim().Length > 0)
            {
                lines[i] = code + (firstPart.Length > 0 ? " " + App.SourceComment + " " + firstPart : "");
            }
            else
            {
                lines[i] = indent + App.SourceComment + (firstPart.Length > 0 ? " " + firstPart : "");
            }
            inBlock = true;
        }
    }
}
