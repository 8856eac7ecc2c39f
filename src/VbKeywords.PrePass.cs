using System.Collections.Generic;

/// <summary>
/// CleanupPass's keyword lists for escaping identifiers that are Visual Basic keywords.
/// CleanupPass searches them without regard to case, so a C# keyword written in lower case
/// ("class", "string", "delegate") would be escaped as well; Keywords therefore holds the Visual
/// Basic keywords of VariousModule whose lower-case form is not a C# keyword: the type keywords in
/// their own casing, the others in lower case.
/// C# contextual words (get, set, from, select, on, let, global, partial) stay in the list, and
/// CleanupPass decides for each of them. TypeKeywords names the type keywords among them, which
/// CleanupPass escapes only when the casing differs (an exact-case match such as "Date" is a name).
/// </summary>
internal static partial class VbKeywords
{
    private static readonly HashSet<string> typeKeywords = new HashSet<string>
    {
        "Boolean", "Byte", "Char", "Date", "Decimal", "Delegate", "Double", "Enum", "Integer", "Long",
        "Object", "SByte", "Short", "Single", "String", "UInteger", "ULong", "UShort"
    };

    public static List<string> Keywords
    {
        get
        {
            List<string> keywords = new List<string>();
            foreach (string keyword in VariousModule.VBCaseSensitiveKeywords)
            {
                if (!VariousModule.IsCSKeyword(keyword.ToLowerInvariant()))
                {
                    // CleanupPass matches the general keywords without regard to case but compares
                    // its accessor words ("get", "set") to the keyword as written, in C# casing.
                    keywords.Add(typeKeywords.Contains(keyword) ? keyword : keyword.ToLowerInvariant());
                }
            }
            return keywords;
        }
    }

    public static HashSet<string> TypeKeywords
    {
        get { return typeKeywords; }
    }
}
