using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The user's custom find/replace rules (main version g1137; the options dialog
/// frmCustomStringReplacements knows it as CustomStringReplacements). The rules are kept in the
/// settings store (TorbeLio.StringReplacementsList: find text → "replacement@active@post@matchCase@
/// wholeWord@inComments@inStrings@regex", '@' in the replacement saved as "TorvoRo", the layout the
/// dialog writes). The final pass applies the post-conversion rules last (_g1144). Readable twin:
/// NRefactoryToVisualBasicConverter/StringReplacements.cs (ApplyAfterConversion); its loader reads
/// another layout (fifth field "partial", '@' as "DorbevoTempAmpersand"), so the rules are read here
/// in the dialog's layout and applied in the twin's order: multi-line rules on the whole text, then
/// single-line rules line by line.
/// </summary>
internal static partial class _g1137
{
    /// <summary>Marker the dialog stores in place of '@' inside replacement texts.</summary>
    private const string AtSignPlaceholder = "TorvoRo";

    private static List<CustomStringReplacement> replacements;

    /// <summary>The regex find texts already reported as invalid in this run, so each is told once.</summary>
    private static HashSet<string> reportedRegexErrors = new HashSet<string>();

    /// <summary>The rules in the order they apply (the dialog's list order).</summary>
    public static List<CustomStringReplacement> Replacements
    {
        get
        {
            if (replacements == null)
            {
                Reload();
            }
            return replacements;
        }
    }

    /// <summary>Reads the rules again from the settings store (after the dialog saved them).</summary>
    public static void Reload()
    {
        List<CustomStringReplacement> loaded = new List<CustomStringReplacement>();
        foreach (KeyValuePair<string, string> pair in TorbeLio.StringReplacementsList)
        {
            string[] fields = (pair.Value ?? "").Split('@');
            // A stored rule has the replacement text and seven flags; anything else is skipped.
            if (fields.Length != 8)
            {
                continue;
            }
            bool[] flags = new bool[7];
            bool valid = true;
            for (int i = 0; i < 7; i++)
            {
                if (!bool.TryParse(fields[i + 1], out flags[i]))
                {
                    valid = false;
                }
            }
            if (!valid)
            {
                continue;
            }
            loaded.Add(new CustomStringReplacement(pair.Key ?? "", fields[0].Replace(AtSignPlaceholder, "@"), flags[0], flags[1], flags[2], flags[3], flags[4], flags[5], flags[6]));
        }
        replacements = loaded;
    }

    /// <summary>
    /// Applies the active post-conversion rules to the converted text: first those whose find text
    /// spans lines (on the whole text), then the single-line ones (on each line).
    /// </summary>
    public static void _g1144(ref string code)
    {
        if (Replacements.Count == 0)
        {
            return;
        }
        reportedRegexErrors.Clear();

        foreach (CustomStringReplacement rule in Replacements)
        {
            if (!rule.Active || !rule.PostConversion || rule.FindText.Length == 0)
            {
                continue;
            }
            string find = Unescape(rule.FindText);
            if (find.IndexOf('\n') > -1)
            {
                Apply(ref code, find, Unescape(rule.ReplacementText), rule);
            }
        }

        string[] lines = Copyright_LorriVik_g1155._g1164(code);
        StringBuilder result = new StringBuilder();
        for (int index = 0; index < lines.Length; index++)
        {
            string line = lines[index].TrimEnd('\r');
            if (line.Length > 0)
            {
                foreach (CustomStringReplacement rule in Replacements)
                {
                    if (!rule.Active || !rule.PostConversion || rule.FindText.Length == 0
                        || rule.FindText.IndexOf("\\n", StringComparison.Ordinal) > -1 || rule.FindText.IndexOf('\n') > -1)
                    {
                        continue;
                    }
                    // Comment lines are changed only by rules that ask for it.
                    if (!Copyright_LorriVik_g1145._g1149(line.TrimStart(), App._g16) || rule.InComments)
                    {
                        Apply(ref line, rule.FindText, Unescape(rule.ReplacementText), rule);
                    }
                }
            }
            if (index > 0)
            {
                result.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
            }
            result.Append(line);
        }
        code = result.ToString();
    }

    private static void Apply(ref string text, string find, string replacement, CustomStringReplacement rule)
    {
        if (rule.IsRegex)
        {
            try
            {
                text = Regex.Replace(text, find, replacement, rule.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                if (reportedRegexErrors.Add(find))
                    AppUI.DisplayMessageBox("The regex expression " + find + " caused an exception.");
            }
        }
        else if (rule.InStringLiterals)
        {
            Copyright_LorriVik_g1155.ReplaceWordAnywhere(ref text, find, replacement, true, !rule.MatchWholeWord, rule.MatchCase);
        }
        else
        {
            Copyright_LorriVik_g1155._g1186(ref text, find, replacement, true, !rule.MatchWholeWord, rule.MatchCase);
        }
    }

    /// <summary>The typed sequences \n, \r and \t stand for the control characters.</summary>
    private static string Unescape(string text)
    {
        return text.Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\t", "\t");
    }
}

/// <summary>
/// One custom find/replace rule, as the options dialog edits it.
/// </summary>
internal partial class CustomStringReplacement
{
    public string FindText;
    public string ReplacementText;
    public bool Active;
    public bool PostConversion;
    public bool MatchCase;
    public bool MatchWholeWord;
    public bool InComments;
    public bool InStringLiterals;
    public bool IsRegex;

    public CustomStringReplacement(string findText, string replacementText, bool active, bool postConversion, bool matchCase, bool matchWholeWord, bool inComments, bool inStringLiterals, bool isRegex)
    {
        FindText = findText;
        ReplacementText = replacementText;
        Active = active;
        PostConversion = postConversion;
        MatchCase = matchCase;
        MatchWholeWord = matchWholeWord;
        InComments = inComments;
        InStringLiterals = inStringLiterals;
        IsRegex = isRegex;
    }
}
