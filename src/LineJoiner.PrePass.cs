using System.Collections.Generic;

/// <summary>
/// Joins, before CleanupPass's line loop, the lines of an attribute section that is spread over
/// several lines ("[Attr(a," / "b)]"), so the loop finds each attribute whole on one line and can
/// attach it to its declaration. No file in the tree holds it; it is written here.
/// </summary>
internal static partial class LineJoiner
{
    public static void Join(List<string> lines)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            string text = lines[i].TrimEnd('\r');
            string trimmed = text.Trim();
            if (!StringExtensions.StartsWith(trimmed, '[') || LineClassifier.IsAttribute(trimmed))
            {
                continue;
            }
            ExpressionHelper.SeparateComment(ref trimmed, out string comment, true);
            if (Brackets.FindClosingSkippingLiterals(trimmed, 0, BracketType.Square) > -1)
            {
                // Closed on this line; what follows it is not an open attribute.
                continue;
            }
            string joined = StringFunctions.LeadingWhitespace(text) + trimmed.Trim();
            for (int next = i + 1; next < lines.Count && next <= i + 50; next++)
            {
                string part = lines[next].Trim();
                if (part == "ignore" || StringExtensions.StartsWith(part, '#'))
                {
                    break;
                }
                ExpressionHelper.SeparateComment(ref part, out string partComment, true);
                joined += " " + part.Trim();
                if (Brackets.FindClosingSkippingLiterals(joined.TrimStart(), 0, BracketType.Square) > -1)
                {
                    lines[i] = joined;
                    for (int used = i + 1; used <= next; used++)
                    {
                        lines[used] = "ignore";
                    }
                    i = next;
                    break;
                }
            }
        }
    }
}
