/*
 * Applies user-defined find/replace rules to code, either before conversion or after it, depending
 * on each rule's AfterConversion flag. Rules come from the settings list, parsed once by the
 * static constructor and again on each call to Load. A rule whose find text contains a line break
 * is applied to the whole code by the multi-line passes; any other rule is applied line by line.
 * Each rule may be a regex, a replacement that reaches into string literals, or a plain
 * replacement. Comment lines are skipped unless the rule allows them. Regex failures are shown in
 * a message box, and while a line pass runs each failing pattern is reported only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace NRefactoryToVisualBasicConverter
{
    static class StringReplacements
    {
        /// <summary>
        /// The settings value uses '@' as its field separator, so an '@' inside the replacement
        /// text is stored as this token and restored when the rules are loaded.
        /// </summary>
        public const string AmpersandPlaceholder = "DorbevoTempAmpersand";
        public static List<StringReplacementRule> Rules = new List<StringReplacementRule>();
        /// <summary>
        /// Non-null only while a line pass runs; it holds each regex pattern already reported, so a
        /// bad pattern is shown once per pass rather than once per line.
        /// </summary>
        private static HashSet<string> ReportedRegexErrors = null;

        static StringReplacements()
        {
            Load();
        }

        public static void Load()
        {
            Rules.Clear();

            // Multi-line rules are added before single-line ones, and rules run in list order, so
            // multi-line rules take effect first within any pass.
            string[] oReplacementCategories = { "multiline", "singleline" };

            foreach (string oReplacementCategory in oReplacementCategories)
            {
                foreach (KeyValuePair<string, string> kvp in DorbevoSettings.StringReplacementsList)
                {
                    string oFind = kvp.Key;

                    // Only a real newline in the key is checked here; an escaped "\n" sequence
                    // counts as single-line when loading.
                    bool oHasLineBreak = TextSearch.IndexOf(oFind, "\n") > -1;
                    if (oHasLineBreak && oReplacementCategory == "singleline") continue;
                    if (!oHasLineBreak && oReplacementCategory == "multiline") continue;

                    string[] oReplacementInfo = kvp.Value.Split('@');
                    // An entry needs at least six '@'-separated fields to be considered, but only
                    // entries with exactly eight fields become rules: replacement text, then seven
                    // flags in constructor order.
                    if (oReplacementInfo.Length >= 6)
                    {
                        string oReplace = oReplacementInfo[0].Replace(AmpersandPlaceholder, "@");

                        if (oReplacementInfo.Length == 8)
                            Rules.Add(new StringReplacementRule(oFind, oReplace, Convert.ToBoolean(oReplacementInfo[1]), Convert.ToBoolean(oReplacementInfo[2]), Convert.ToBoolean(oReplacementInfo[3]), Convert.ToBoolean(oReplacementInfo[4]), Convert.ToBoolean(oReplacementInfo[5]), Convert.ToBoolean(oReplacementInfo[6]), Convert.ToBoolean(oReplacementInfo[7])));
                    }
                }
            }
        }

        /// <summary>
        /// Runs the before-conversion single-line rules over each non-blank line; a line consisting
        /// only of '\r' counts as blank and is skipped.
        /// </summary>
        public static void ApplyToLines(List<string> lines)
        {
            if (Rules.Count == 0) return;
            ReportedRegexErrors = new HashSet<string>();

            for (int oLineIndex = 0; oLineIndex < lines.Count; oLineIndex++)
            {
                string oLine = lines[oLineIndex];
                if (oLine.TrimEnd('\r').Length > 0)
                {
                    string oLineOrig = lines[oLineIndex];
                    if (ApplyToLine(ref oLineOrig))
                    {
                        lines[oLineIndex] = oLineOrig;
                    }
                }
            }
            ReportedRegexErrors = null;
        }

        /// <summary>
        /// Returns true when any rule changed the line; rules run in list order, so each one sees
        /// the output of the ones before it.
        /// </summary>
        public static bool ApplyToLine(ref string line)
        {
            string oStringOrig = line;

            for (int oRuleIndex = 0; oRuleIndex < Rules.Count; oRuleIndex++)
            {
                StringReplacementRule oRule = Rules[oRuleIndex];

                if (!oRule.Enabled) continue;

                // Empty, after-conversion and multi-line rules, including those with an escaped
                // "\n", are left to other passes.
                if (oRule.Find.Length == 0 ||
                    oRule.AfterConversion ||
                    TextSearch.IndexOf(oRule.Find, "\\n") > -1 ||
                    TextSearch.IndexOf(oRule.Find, "\n") > -1) continue;

                // Escape sequences are expanded in the replacement text only; single-line find
                // text is used exactly as stored.
                string oReplace = Unescape(oRule.Replace);

                // A line counts as a comment when its trimmed text starts with the comment token,
                // and only rules with ApplyToComments touch it.
                if (!TextSearch.StartsWith(line.TrimStart(), App.CommentToken) || oRule.ApplyToComments)
                {
                    if (oRule.IsRegex)
                    {
                        try
                        {
                            line = Regex.Replace(line, oRule.Find, oReplace, oRule.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
                        }
                        catch
                        {
                            // With no line pass active the set is null, so every failure is shown.
                            if (ReportedRegexErrors == null || ReportedRegexErrors.Add(oRule.Find))
                                AppUI.DisplayMessageBox("The regex expression " + oRule.Find + " caused an exception.");
                        }
                    }
                    else if (oRule.IncludeStrings)
                    {
                        // MatchPartial is passed inverted to the replace helpers, and MatchCase is
                        // passed through as it is.
                        StringUtils.ReplaceIncludingStrings(ref line, oRule.Find, oReplace, true, !oRule.MatchPartial, oRule.MatchCase);
                    }
                    else
                    {
                        StringUtils.Replace(ref line, oRule.Find, oReplace, true, !oRule.MatchPartial, oRule.MatchCase);
                    }
                }
            }

            return oStringOrig != line;
        }

        /// <summary>
        /// Expands the two-character sequences backslash-n, backslash-r and backslash-t into the
        /// real control characters.
        /// </summary>
        private static string Unescape(string text)
        {
            StringUtils.ReplaceText(ref text, "\\n", "\n", true, true, true);
            StringUtils.ReplaceText(ref text, "\\r", "\r", true, true, true);
            StringUtils.ReplaceText(ref text, "\\t", "\t", true, true, true);
            return text;
        }

        /// <summary>
        /// Runs the before-conversion multi-line rules over the whole code; as a side effect, every
        /// CRLF in the code becomes LF even when no rule matches.
        /// </summary>
        public static void ApplyMultiLine(ref string code)
        {
            if (Rules.Count == 0) return;
            code = code.Replace("\r\n", "\n");

            for (int oRuleIndex = 0; oRuleIndex < Rules.Count; oRuleIndex++)
            {
                StringReplacementRule oRule = Rules[oRuleIndex];

                if (!oRule.Enabled) continue;

                if (oRule.Find.Length == 0 ||
                    oRule.AfterConversion) continue;

                string oOldValue = Unescape(oRule.Find);
                string oReplace = Unescape(oRule.Replace);

                // The test uses the unescaped find text, so a rule stored with an escaped "\n" is
                // handled here rather than by the line pass.
                if (TextSearch.IndexOf(oOldValue, "\n") > -1)
                {
                    // Normalising the pattern's line endings to LF matches the code normalised
                    // above, so a CRLF in a rule can still match.
                    oOldValue = oOldValue.Replace("\r\n", "\n");

                    if (oRule.IsRegex)
                    {
                        try
                        {
                            code = Regex.Replace(code, oOldValue, oReplace, oRule.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
                        }
                        catch
                        {
                            // This pass keeps no record of reported patterns, so a failing pattern
                            // is shown once per call.
                            AppUI.DisplayMessageBox("The regex expression " + oOldValue + " caused an exception.");
                        }
                    }
                    else if (oRule.IncludeStrings)
                    {
                        StringUtils.ReplaceIncludingStrings(ref code, oOldValue, oReplace, true, !oRule.MatchPartial, oRule.MatchCase);
                    }
                    else
                    {
                        StringUtils.Replace(ref code, oOldValue, oReplace, true, !oRule.MatchPartial, oRule.MatchCase);
                    }
                }
            }
        }

        /// <summary>
        /// Multi-line after-conversion rules run on the whole code first, then single-line ones on
        /// each line.
        /// </summary>
        public static void ApplyAfterConversion(ref string code)
        {
            if (Rules.Count == 0) return;

            ApplyAfterConversionMultiLine(ref code);
            ApplyAfterConversionToLines(ref code);
        }

        /// <summary>
        /// The code is split into lines, rewritten and joined again with StringUtils.NewLine, so
        /// the result uses that line ending throughout.
        /// </summary>
        private static void ApplyAfterConversionToLines(ref string code)
        {
            List<string> oLines = new List<string>();
            oLines.AddRange(StringUtils.SplitLines(code));
            ReportedRegexErrors = new HashSet<string>();

            StringBuilder oSB = new StringBuilder();
            for (int oLineIndex = 0; oLineIndex < oLines.Count; oLineIndex++)
            {
                // Trailing '\r' is removed before the rules run; empty lines are kept as they are,
                // so the line count does not change.
                string oLine = oLines[oLineIndex].TrimEnd('\r');
                if (oLine.Length > 0)
                {
                    // The comment is passed empty, so only the line text itself is rewritten on
                    // this path.
                    string oComment1 = "";
                    ApplyAfterConversionToLine(ref oLine, ref oComment1);
                }

                if (oSB.Length == 0) oSB.Append(oLine);
                else oSB.Append(StringUtils.NewLine + oLine);
            }

            code = oSB.ToString();
            ReportedRegexErrors = null;
        }

        /// <summary>
        /// Mirrors ApplyToLine but takes only rules marked AfterConversion, and can also rewrite a
        /// separately supplied comment string.
        /// </summary>
        private static bool ApplyAfterConversionToLine(ref string line, ref string comment)
        {
            string oStringOrig = line;

            for (int oRuleIndex = 0; oRuleIndex < Rules.Count; oRuleIndex++)
            {
                StringReplacementRule oRule = Rules[oRuleIndex];

                if (!oRule.Enabled) continue;

                if (oRule.Find.Length == 0 ||
                    !oRule.AfterConversion ||
                    TextSearch.IndexOf(oRule.Find, "\\n") > -1 ||
                    TextSearch.IndexOf(oRule.Find, "\n") > -1) continue;

                string oReplace = Unescape(oRule.Replace);
                if (!TextSearch.StartsWith(line.TrimStart(), App.CommentToken) || oRule.ApplyToComments)
                {
                    if (oRule.IsRegex)
                    {
                        try
                        {
                            line = Regex.Replace(line, oRule.Find, oReplace, oRule.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
                        }
                        catch
                        {
                            if (ReportedRegexErrors == null || ReportedRegexErrors.Add(oRule.Find))
                                AppUI.DisplayMessageBox("The regex expression " + oRule.Find + " caused an exception.");
                        }
                    }
                    else if (oRule.IncludeStrings)
                    {
                        StringUtils.ReplaceIncludingStrings(ref line, oRule.Find, oReplace, true, !oRule.MatchPartial, oRule.MatchCase);
                    }
                    else
                    {
                        StringUtils.Replace(ref line, oRule.Find, oReplace, true, !oRule.MatchPartial, oRule.MatchCase);
                    }

                    // The comment text uses the plain replacement helper even when the rule
                    // includes strings; regex rules use the same pattern on it.
                    if (oRule.ApplyToComments && comment.Length > 0)
                    {
                        if (oRule.IsRegex)
                        {
                            try
                            {
                                comment = Regex.Replace(comment, oRule.Find, oReplace, oRule.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
                            }
                            catch
                            {
                                if (ReportedRegexErrors == null || ReportedRegexErrors.Add(oRule.Find))
                                    AppUI.DisplayMessageBox("The regex expression " + oRule.Find + " caused an exception.");
                            }
                        }
                        else
                        {
                            StringUtils.Replace(ref comment, oRule.Find, oReplace, true, !oRule.MatchPartial, oRule.MatchCase);
                        }
                    }
                }
            }

            return oStringOrig != line;
        }

        /// <summary>
        /// Unlike ApplyMultiLine, this pass neither normalises CRLF in the code nor in the pattern
        /// before matching.
        /// </summary>
        private static void ApplyAfterConversionMultiLine(ref string code)
        {
            for (int oRuleIndex = 0; oRuleIndex < Rules.Count; oRuleIndex++)
            {
                StringReplacementRule oRule = Rules[oRuleIndex];

                if (!oRule.Enabled) continue;

                if (oRule.Find.Length == 0 ||
                    !oRule.AfterConversion) continue;

                string oOldValue = Unescape(oRule.Find);
                string oReplace = Unescape(oRule.Replace);

                if (TextSearch.IndexOf(oOldValue, "\n") > -1)
                {
                    if (oRule.IsRegex)
                    {
                        try
                        {
                            code = Regex.Replace(code, oOldValue, oReplace, oRule.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
                        }
                        catch
                        {
                            AppUI.DisplayMessageBox("The regex expression " + oOldValue + " caused an exception.");
                        }
                    }
                    else if (oRule.IncludeStrings)
                    {
                        StringUtils.ReplaceIncludingStrings(ref code, oOldValue, oReplace, true, !oRule.MatchPartial, oRule.MatchCase);
                    }
                    else
                    {
                        StringUtils.Replace(ref code, oOldValue, oReplace, true, !oRule.MatchPartial, oRule.MatchCase);
                    }
                }
            }
        }
    }
}
