using System.Collections.Generic;

/// <summary>
/// The conditional-compilation context of the main pass (readable twin: IfStatementElementContext,
/// used by CodeBlock.cs): which #If/#ElseIf/#Else branch the current line sits in. The main pass
/// feeds it every directive line (_g1076), in C# spelling as read ("#if DEBUG") or in VB spelling
/// as written ("#End If"); If and ElseIf blocks keep a copy (CloneOfThis), and a block ending
/// compares the copy's condition with the current one (_g1847) to wrap its "End If" in the
/// directive it was opened under.
/// </summary>
internal partial class Copyright_LorriVik_g1070
{
    /// <summary>One open #If region: the condition of its current branch.</summary>
    private sealed class Region
    {
        public string FirstCondition = "";
        public string Condition = "";
    }

    private List<Region> regions = new List<Region>();

    /// <summary>
    /// The condition (VB syntax) under which the current line is compiled: the conditions of all
    /// open regions joined with AndAlso, outermost first; "" outside any #If.
    /// </summary>
    public string CSharpCommentCondition
    {
        get
        {
            string result = "";
            foreach (Region region in regions)
            {
                if (region.Condition.Length == 0)
                {
                    continue;
                }
                if (result.Length == 0)
                {
                    result = region.Condition;
                }
                else
                {
                    result = "(" + result + ") AndAlso (" + region.Condition + ")";
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Takes one directive line: #if opens a region, #elif and #else move to the next branch,
    /// #endif closes the region. Other directives (#region, #define, #pragma...) change nothing.
    /// Both spellings are accepted.
    /// </summary>
    public void _g1076(string directiveLine)
    {
        if (directiveLine == null)
        {
            return;
        }
        string text = directiveLine.Trim();
        if (text.Length < 2 || text[0] != '#')
        {
            return;
        }
        // "# if" is read as "#if".
        string body = text.Substring(1).TrimStart();
        string keyword = _g1561.DirectiveKeyword(body);
        string rest = body.Substring(keyword.Length).Trim();
        switch (keyword.ToLowerInvariant())
        {
            case "if":
                {
                    Region region = new Region();
                    region.FirstCondition = _g1561.DirectiveCondition(rest);
                    region.Condition = region.FirstCondition;
                    regions.Add(region);
                    break;
                }
            case "elif":
            case "elseif":
                if (regions.Count > 0)
                {
                    Region region = regions[regions.Count - 1];
                    region.Condition = _g1561.DirectiveCondition(rest);
                }
                break;
            case "else":
                if (regions.Count > 0)
                {
                    Region region = regions[regions.Count - 1];
                    region.Condition = region.FirstCondition.Length > 0 ? "Not (" + region.FirstCondition + ")" : "";
                }
                break;
            case "endif":
            case "end":
                // "#End If" (VB) or "#endif" (C#); "#End Region" is not an If region.
                if (keyword.ToLowerInvariant() == "end" && !rest.StartsWith("If", System.StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                if (regions.Count > 0)
                {
                    regions.RemoveAt(regions.Count - 1);
                }
                break;
        }
    }

    /// <summary>
    /// A copy that later directives of the main pass do not change (kept by If and ElseIf blocks).
    /// </summary>
    public Copyright_LorriVik_g1070 CloneOfThis
    {
        get
        {
            Copyright_LorriVik_g1070 copy = new Copyright_LorriVik_g1070();
            foreach (Region region in regions)
            {
                Region regionCopy = new Region();
                regionCopy.FirstCondition = region.FirstCondition;
                regionCopy.Condition = region.Condition;
                copy.regions.Add(regionCopy);
            }
            return copy;
        }
    }
}
