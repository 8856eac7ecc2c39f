/// <summary>
/// CleanupPass's rewrite of type spellings on a code line: an empty array rank specifier loses its
/// inner spaces and the space before it ("int [ ] a" and "int [ , ] b" become "int[] a" and
/// "int[,] b"), so a type is one word for the later passes. No file in the tree holds it; it is
/// written here.
/// </summary>
internal static partial class TypeRewriter
{
    public static void Rewrite(ref string line)
    {
        int open = -1;
        while ((open = StringFunctions.IndexOfOutsideStrings(line, '[', open + 1)) > -1)
        {
            int close = line.IndexOf(']', open + 1);
            if (close == -1)
            {
                return;
            }
            string inside = line.Substring(open + 1, close - open - 1);
            if (inside.Trim(' ', ',').Length > 0)
            {
                continue;
            }
            string rank = "[" + inside.Replace(" ", "") + "]";
            int start = open;
            // The space before the specifier goes only after a type name or a generic type.
            while (start > 0 && line[start - 1] == ' ')
            {
                start--;
            }
            if (start > 0 && start < open && (CharacterExtensionMethods.IsIdentifierCharacter(line[start - 1]) || line[start - 1] == '>' || line[start - 1] == ']'))
            {
                line = line.Substring(0, start) + rank + line.Substring(close + 1);
                open = start;
            }
            else
            {
                line = line.Substring(0, open) + rank + line.Substring(close + 1);
            }
        }
    }
}
