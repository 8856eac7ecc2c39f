/// <summary>
/// CleanupPass's handling of doc comments and C# block comments ("/* ... */"), which Visual Basic
/// does not have. No file in the tree holds it; it is written here from CleanupPass's calls and
/// comments. Line comments are split off before these run (LineParser.ExtractComment).
/// </summary>
internal static partial class CommentHandler
{
    /// <summary>
    /// "///" starts a doc comment: it becomes the target language's doc comment marker (the target
    /// comment token three times, "'''" for Visual Basic).
    /// </summary>
    public static void ConvertDocComment(ref string line)
    {
        int docIndex = line.IndexOf("///", System.StringComparison.Ordinal);
        if (docIndex == -1 || App.SourceComment == App.TargetComment)
        {
            return;
        }
        line = line.Substring(0, docIndex) + StringFunctions.Repeat(3, App.TargetComment) + line.Substring(docIndex + 3);
    }

    /// <summary>
    /// A block comment that ends the code line ("x = 1; /* note */") is split off: its text is
    /// returned in comment and the line keeps the code before it. Otherwise comment is "".
    /// </summary>
    public static void SeparateComment(ref string line, out string comment)
    {
        comment = "";
        string code = line.TrimEnd();
        if (!StringExtensions.EndsWithExact(code, "*/"))
        {
            return;
        }
        int blockStart = StringFunctions.IndexOfOutsideStrings(code, "/*", 0, true, true);
        if (blockStart == -1 || blockStart + 2 > code.Length - 2)
        {
            return;
        }
        // Only a block comment that is the last thing on the line: no "*/" before the final one.
        if (code.IndexOf("*/", blockStart + 2, System.StringComparison.Ordinal) != code.Length - 2)
        {
            return;
        }
        comment = code.Substring(blockStart + 2, code.Length - 2 - (blockStart + 2)).Trim();
        line = code.Substring(0, blockStart).TrimEnd();
    }

    /// <summary>
    /// Removes every block comment that lies within the code ("f(a /* x */, b)" becomes "f(a, b)"),
    /// since a Visual Basic line cannot hold a comment before its end.
    /// </summary>
    public static void ConvertInlineComments(ref string line)
    {
        int blockStart;
        while ((blockStart = StringFunctions.IndexOfOutsideStrings(line, "/*", 0, true, true)) > -1)
        {
            int blockEnd = line.IndexOf("*/", blockStart + 2, System.StringComparison.Ordinal);
            if (blockEnd == -1)
            {
                return;
            }
            string before = line.Substring(0, blockStart);
            string after = line.Substring(blockEnd + 2);
            if (before.Length > 0 && after.Length > 0 && !char.IsWhiteSpace(before[before.Length - 1]) && !char.IsWhiteSpace(after[0])
                && CharacterExtensionMethods.IsIdentifierCharacter(before[before.Length - 1]) && CharacterExtensionMethods.IsIdentifierCharacter(after[0]))
            {
                // "a/**/b" keeps the two words apart.
                line = before + " " + after;
            }
            else if (before.Length > 0 && after.Length > 0 && char.IsWhiteSpace(before[before.Length - 1]))
            {
                line = before + after.TrimStart();
            }
            else
            {
                line = before + after;
            }
        }
    }

    /// <summary>
    /// Removes the block comments of a directive line, including one that is left open at its end,
    /// and the trailing whitespace, so only the directive remains (or "" when it was all comment).
    /// </summary>
    public static void RemoveComment(ref string line)
    {
        int blockStart;
        while ((blockStart = StringFunctions.IndexOfOutsideStrings(line, "/*", 0, true, true)) > -1)
        {
            int blockEnd = line.IndexOf("*/", blockStart + 2, System.StringComparison.Ordinal);
            if (blockEnd == -1)
            {
                line = line.Substring(0, blockStart);
                break;
            }
            line = line.Substring(0, blockStart) + line.Substring(blockEnd + 2);
        }
        line = line.TrimEnd();
    }
}
