/*
 * Provides collection helpers (appending to a dictionary of lists, and copying stacks, lists and
 * hash sets with an optional per-item cloner) and a static settings class. Each setting property
 * reads and writes a string option through TorbeLio.GetOptionValue and SetOptionValue under a
 * fixed key, with a default, converting to bool or int on read and storing bools in lowercase.
 * BreakLine reads the break settings to split one output line into several, rewriting the line in
 * place and inserting the continuation lines into the caller's list directly after it.
 * ConditionSample and MethodSample1 build preview text from the same kinds of values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

static class myExtensionsC
{
    #region ADDTODICTIONARIES

    /// <summary>
    /// Groups values under string keys: the value is appended to the key's existing list, or a new
    /// one-item list is created. A null key makes the Dictionary calls throw.
    /// </summary>
    public static void AddToDictionary<T>
        (this Dictionary<string, List<T>> dictionary, T value, string key)
    {
        List<T> list;
        // The early return matters because calling Add with a key that already exists throws
        // ArgumentException.
        if (dictionary.TryGetValue(key, out list))
            { list.Add(value); return; }
        dictionary.Add(key, new List<T> { value });
    }

    #endregion

    #region CLONE

    /// <summary>
    /// Returns null for a null stack. With a null cloner the items themselves are reused; otherwise
    /// each item is passed through the cloner. The copy has the same top item as the original.
    /// </summary>
    public static Stack<T> Clone<T>(this Stack<T> original,
        Func<T, T> cloner)
    {
        if (original == null)
            return null;

        Stack<T> clone = new Stack<T>();

        if (original.Count > 0)
        {
            // ToArray lists the items in pop order, top first. Pushing from the last element back
            // to the first restores the order; for example, pushes of 1, 2, 3 give [3, 2, 1], and
            // the loop pushes 1, 2, 3 again, so 3 stays on top.
            T[] items = original.ToArray();
            for (int i = items.Length - 1; i >= 0; i--)
                if (cloner == null)
                    clone.Push(items[i]);
                else
                    clone.Push(cloner(items[i]));
        }

        return clone;
    }

    public static List<T> Clone<T>(this List<T> original,
        Func<T, T> cloner)
    {
        if (original == null)
            return null;

        // With no cloner the new list holds the same element references (or copied values for
        // value types), in the same order.
        if (cloner == null)
            return new List<T>(original);

        List<T> clone = new List<T>();

        for (int i = 0; i < original.Count; i++)
            clone.Add(cloner(original[i]));

        return clone;
    }

    /// <summary>
    /// Returns null for a null set. Both paths build the copy with the default equality comparer.
    /// If the cloner maps two items to equal results, the copy holds fewer items than the original.
    /// </summary>
    public static HashSet<T> Clone<T>(this HashSet<T> original,
        Func<T, T> cloner)
    {
        if (original == null)
            return null;

        if (cloner == null)
            return new HashSet<T>(original);

        HashSet<T> clone = new HashSet<T>();

        foreach (T item in original)
            clone.Add(cloner(item));

        return clone;
    }

    #endregion
}

static partial class ConverterSettings
{
    /// <summary>
    /// Built once, when the type is initialised, from the upper-cased product name. These serve as
    /// the defaults for the message settings below and as the replacement when an empty message is
    /// assigned.
    /// </summary>
    static readonly string NOTEKEY = App.ProductName.ToUpper() + " NOTE: ";
    static readonly string WARNINGKEY = App.ProductName.ToUpper() + " WARNING: ";
    static readonly string TODOKEY = App.ProductName.ToUpper() + " TODO TASK: ";

    /// <summary>
    /// The setter makes sure the stored text ends with HelpClass.NL; for example, "Header" is
    /// stored as "Header" + NL, and text that already ends with NL is stored unchanged.
    /// </summary>
    public static string AboutTag
    {
        get { return TorbeLio.GetOptionValue("Add to top of files", ""); }
        set
        {
            if (StringH.EndsWith(value, HelpClass.NL))
                TorbeLio.SetOptionValue("Add to top of files", value);
            else
                TorbeLio.SetOptionValue("Add to top of files", value + HelpClass.NL);
        }
    }

    /// <summary>
    /// Bools are stored as "true"/"false". Convert.ToBoolean accepts either case on read, but
    /// throws FormatException for any other stored text, as int.Parse does for the integer
    /// settings.
    /// </summary>
    public static bool SlashNLineEndings
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue("Slash n line endings", "false")); }
        set { TorbeLio.SetOptionValue("Slash n line endings", value.ToString().ToLower()); }
    }

    private const string SnippetAdditionalAssemblies = "Snippet additional assemblies";
    public static string SnippetAssemblyLines
    {
        get { return TorbeLio.GetOptionValue(SnippetAdditionalAssemblies, ""); }
        set { TorbeLio.SetOptionValue(SnippetAdditionalAssemblies, value); }
    }

    /// <summary>
    /// These default namespaces each have their own on/off option, keyed "Snippet default
    /// namespace:" plus the name.
    /// </summary>
    public static readonly List<string> SnippetAssemblies = new List<string>
        { "System", "System.Collections", "System.Collections.Generic", "System.ComponentModel", "System.Configuration", "System.Data",
        "System.Diagnostics", "System.Drawing", "System.IO", "System.Linq", "System.Text", "System.Threading", "System.Threading.Tasks",
        "System.Web", "System.Xml" };

    /// <summary>
    /// Only names in SnippetAssemblies consult the store; any other name returns false. The default
    /// true.ToString() gives "True", which Convert.ToBoolean parses, so an unset listed namespace
    /// counts as enabled.
    /// </summary>
    public static bool SnippetAssembly(string assemblyName)
    {
        if (SnippetAssemblies.Contains(assemblyName))
            return Convert.ToBoolean(TorbeLio.GetOptionValue("Snippet default namespace:" + assemblyName, true.ToString()));

        return false;
    }

    /// <summary>
    /// Writes the option for any name, even one not in SnippetAssemblies, although SnippetAssembly
    /// will still return false for such a name.
    /// </summary>
    public static void SetSnippetAssembly(string assemblyName, bool value)
    {
        TorbeLio.SetOptionValue("Snippet default namespace:" + assemblyName, value.ToString().ToLower());
    }

    private const string SnippetAdditionalNamespaces = "Snippet additional namespaces";
    public static string SnippetOptionLines
    {
        get { return TorbeLio.GetOptionValue(SnippetAdditionalNamespaces, ""); }
        set { TorbeLio.SetOptionValue(SnippetAdditionalNamespaces, value); }
    }

    /// <summary>
    /// Checks whether optionName appears as a whole line in the stored namespace lines. Lines are
    /// trimmed and blank ones are skipped, and the comparison is exact and case-sensitive; for
    /// example, stored text " Foo " on one line and "Bar" on the next matches "Foo" but not "foo".
    /// </summary>
    public static bool SnippetOption(string optionName)
    {
        string lines = SnippetOptionLines;
        if (lines.Length > 0)
        {
            foreach (string item in HelpClass.SplitLines(lines))
            {
                string s = item.Trim();
                if (s.Length > 0)
                    if (s == optionName)
                        return true;
            }
        }

        return false;
    }

    /// <summary>
    /// int.Parse throws if the stored text is not a valid integer.
    /// </summary>
    public static int LastMainTab
    {
        get { return int.Parse(TorbeLio.GetOptionValue("Last main tab", "0")); }
        set { TorbeLio.SetOptionValue("Last main tab", value.ToString()); }
    }

    public static int LastOptionTab
    {
        get { return int.Parse(TorbeLio.GetOptionValue("Last option tab", 0.ToString())); }
        set { TorbeLio.SetOptionValue("Last option tab", value.ToString()); }
    }

    public static string NoteMessage
    {
        get { return TorbeLio.GetOptionValue("Note message", NOTEKEY); }
        set
        {
            if (value.Length > 0)
                TorbeLio.SetOptionValue("Note message", value);
            else
                TorbeLio.SetOptionValue("Note message", NOTEKEY);
        }
    }

    public static string WarningMessage
    {
        get { return TorbeLio.GetOptionValue("Warning message", WARNINGKEY); }
        set
        {
            if (value.Length > 0)
                TorbeLio.SetOptionValue("Warning message", value);
            else
                TorbeLio.SetOptionValue("Warning message", WARNINGKEY);
        }
    }

    public static string ToDoMessage
    {
        get { return TorbeLio.GetOptionValue("ToDo message", TODOKEY); }
        set
        {
            if (value.Length > 0)
                TorbeLio.SetOptionValue("ToDo message", value);
            else
                TorbeLio.SetOptionValue("ToDo message", TODOKEY);
        }
    }

    /// <summary>
    /// The setter normalises a semicolon-separated list. Entries are trimmed, and empty or "."
    /// entries are dropped. For example, "a; ;.;b;" splits into ["a", " ", ".", "b", ""], builds
    /// "a;b;", and is stored as "a;b".
    /// </summary>
    public static string OmitRemoveLines
    {
        get { return TorbeLio.GetOptionValue("Omit from conversion tag", ""); }
        set
        {
            string text = value;

            text = StringH.TrimWhiteSpace(text);

            if (text.Length > 0)
            {
                string[] commands = text.Split(';');
                text = "";
                for (int i = 0; i < commands.Length; i++)
                {
                    commands[i] = commands[i].Trim();
                    if (commands[i].Length == 0 || commands[i] == ".")
                        continue;

                    // A separator is appended only after an entry that is kept, so dropped entries
                    // in the middle never produce ";;".
                    text += commands[i];
                    if (i < commands.Length - 1)
                        text += ";";
                }

                // Removes the separator left after the last kept entry when the entries after it
                // were all dropped.
                text = text.TrimEnd(';');
            }

            TorbeLio.SetOptionValue("Omit from conversion tag", text);
        }
    }

    /// <summary>
    /// Uses exactly the same normalisation as OmitRemoveLines, stored under its own key.
    /// </summary>
    public static string CopyUnconvertedLines
    {
        get { return TorbeLio.GetOptionValue("Copy unconverted", ""); }
        set
        {
            string text = value;

            text = StringH.TrimWhiteSpace(text);

            if (text.Length > 0)
            {
                string[] commands = text.Split(';');
                text = "";
                for (int i = 0; i < commands.Length; i++)
                {
                    commands[i] = commands[i].Trim();
                    if (commands[i].Length == 0 || commands[i] == ".")
                        continue;

                    text += commands[i];
                    if (i < commands.Length - 1)
                        text += ";";
                }

                text = text.TrimEnd(';');
            }

            TorbeLio.SetOptionValue("Copy unconverted", text);
        }
    }

    public static int TabSize
    {
        get { return int.Parse(TorbeLio.GetOptionValue("Tab Size", "4")); }
        set
        {
            TorbeLio.SetOptionValue("Tab Size", value.ToString());
            // Keeps SettingVB.TabEquivalent in step with the stored size; BreakLine uses it as one
            // indent level. For example, 4 gives four spaces. The getter does not update
            // TabEquivalent, so it reflects only sizes assigned through this setter.
            SettingVB.TabEquivalent = "".PadLeft(value, ' ');
        }
    }

    public static bool LeadingWhiteSpaceTabs
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue("Leading White Space Tabs", "true")); }
        set { TorbeLio.SetOptionValue("Leading White Space Tabs", value.ToString().ToLower()); }
    }

    public static string CodeInCommentsTag
    {
        get { return TorbeLio.GetOptionValue("Code in Comments Tag", ""); }
        set { TorbeLio.SetOptionValue("Code in Comments Tag", value); }
    }

    private const string RenamingToken = "Renaming Token";

    public static string AddWordToDecl(string vbIdentifier)
    {
        string identifier;
        if (AppendRenamingToken)
        {
            identifier = vbIdentifier + RenamingTokenPiece;
            if (StringH.StartsWith(identifier, '@'))
                identifier = identifier.Substring(1);
        }
        else
        {
            if (StringH.StartsWith(vbIdentifier, '@'))
                identifier = RenamingTokenPiece + vbIdentifier.Substring(1);
            else
                identifier = RenamingTokenPiece + vbIdentifier;
        }

        return identifier;
    }

    /// <summary>
    /// Like AddWordToDecl, but it adds the word "Property" after the token. In suffix mode a
    /// leading '@' is kept; for example, "Name" becomes "Name_ConflictProperty", or
    /// "_ConflictPropertyName" in prefix mode.
    /// </summary>
    public static string AddWordToProp(string vbIdentifier)
    {
        if (AppendRenamingToken)
            return vbIdentifier + RenamingTokenPiece + "Property";

        if (StringH.StartsWith(vbIdentifier, '@'))
            return RenamingTokenPiece + "Property" + vbIdentifier.Substring(1);

        return RenamingTokenPiece + "Property" + vbIdentifier;
    }

    /// <summary>
    /// The setter never stores an empty token; an empty value is replaced by "_Conflict", which is
    /// also the read default.
    /// </summary>
    public static string RenamingTokenPiece
    {
        get { return TorbeLio.GetOptionValue(RenamingToken, "_Conflict"); }
        set
        {
            string value2 = value;
            if (value2.Length == 0)
                value2 = "_Conflict";

            TorbeLio.SetOptionValue(RenamingToken, value2);
        }
    }

    private const string RenamingToken2 = "Renaming Suffix";
    /// <summary>
    /// True (the default) makes AddWordToDecl and AddWordToProp append the token; false makes them
    /// prefix it.
    /// </summary>
    public static bool AppendRenamingToken
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(RenamingToken2, "true")); }
        set { TorbeLio.SetOptionValue(RenamingToken2, value.ToString().ToLower()); }
    }

    #region BREAK+CONDITIONS

    private const string Filters1 = "Bypass upgrade notification";
    public static bool BypassVersionNote
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(Filters1, "false")); }
        set { TorbeLio.SetOptionValue(Filters1, value.ToString().ToLower()); }
    }

    /// <summary>
    /// BreakLine reads this and the settings below through BreakMethodParenTab on every call.
    /// </summary>
    private const string Filters2 = "Break control structures";
    public static bool BreakLongConditions
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(Filters2, "false")); }
        set { TorbeLio.SetOptionValue(Filters2, value.ToString().ToLower()); }
    }

    private const string Filters3 = "Break control structures logical ops at start";
    public static bool BreakOpBegin
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(Filters3, "true")); }
        set { TorbeLio.SetOptionValue(Filters3, value.ToString().ToLower()); }
    }

    private const string Filters7 = "Break control structures minimum conditions";
    public static int ConditionsMinimum
    {
        get { return int.Parse(TorbeLio.GetOptionValue(Filters7, "2")); }
        set { TorbeLio.SetOptionValue(Filters7, value.ToString()); }
    }

    private const string Filters8 = "Break control structures minimum line length";
    public static int ConditionsMinimumLength
    {
        get { return int.Parse(TorbeLio.GetOptionValue(Filters8, "10")); }
        set { TorbeLio.SetOptionValue(Filters8, value.ToString()); }
    }

    private const string Filters9 = "Break control structures require both conditions";
    public static bool ConditionsMinimumLengthBoth
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(Filters9, "true")); }
        set { TorbeLio.SetOptionValue(Filters9, value.ToString().ToLower()); }
    }

    /// <summary>
    /// Builds preview text for the condition-breaking options. The broken form is shown only when
    /// breaking is on, the initial count is exactly 2 and the minimum is below 20. With
    /// tabPreferences the operator starts the second line ("If One _" then "\tAndAlso Two Then");
    /// otherwise it ends the first line, with " _" unless the VB overflow setting is on.
    /// </summary>
    public static string ConditionSample(bool filtersBreakfConditions, bool tabPreferences, int _breakConditionsInitial, int _breakConditionsMinimum)
    {
        if (filtersBreakfConditions && _breakConditionsInitial == 2 && _breakConditionsMinimum < 20)
            if (tabPreferences)
                return "If One _" + HelpClass.NL + "\tAndAlso Two Then" + HelpClass.NL + "End If";
            else
                return "If One AndAlso" + (VBSettings.OverflowLogicalOperatorToBeginningOfLine ? "" : " _") + HelpClass.NL + "\tTwo Then" + HelpClass.NL + "End If";
        else
            return "If One AndAlso Two Then" + HelpClass.NL + "End If";
    }

    private const string Filters4 = "Break methods on parameters or arguments";
    public static bool BreakMethodParameters
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(Filters4, "false")); }
        set { TorbeLio.SetOptionValue(Filters4, value.ToString().ToLower()); }
    }

    private const string Filters5 = "Break methods first item on new line";
    public static bool BreakMethodFirstNewLine
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(Filters5, "false")); }
        set { TorbeLio.SetOptionValue(Filters5, value.ToString().ToLower()); }
    }

    private const string Filters10 = "Break methods closing parenthesis on new line";
    public static bool BreakMethodNewLine
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(Filters10, "false")); }
        set { TorbeLio.SetOptionValue(Filters10, value.ToString().ToLower()); }
    }

    private const string Filters13 = "Break method indent closing parenthesis";
    public static bool BreakMethodParenTab
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(Filters13, "true")); }
        set { TorbeLio.SetOptionValue(Filters13, value.ToString().ToLower()); }
    }

    private const string Filters14 = "Break method minimum items";
    public static int MethodMinimum
    {
        get { return int.Parse(TorbeLio.GetOptionValue(Filters14, "2")); }
        set { TorbeLio.SetOptionValue(Filters14, value.ToString()); }
    }

    private const string Filters15 = "Break method minimum line length";
    public static int MethodMinimumLength
    {
        get { return int.Parse(TorbeLio.GetOptionValue(Filters15, "10")); }
        set { TorbeLio.SetOptionValue(Filters15, value.ToString()); }
    }

    private const string Filters16 = "Break methods require both conditions";
    public static bool MethodMinimumLengthBoth
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(Filters16, "true")); }
        set { TorbeLio.SetOptionValue(Filters16, value.ToString().ToLower()); }
    }

    /// <summary>
    /// Builds preview text for the method-breaking options under the same 2 and below-20 gate.
    /// tabPreferences puts the first argument on its own line, and _breakParenthesisOpenLine puts
    /// ')' on its own line, tab-indented if _breakParenthesisOpenTab is set. A ';' is appended
    /// unless the target language is VB.
    /// </summary>
    public static string MethodSample1(bool filtersBreakMethods, bool tabPreferences, bool _breakParenthesisOpenLine, bool _breakParenthesisOpenTab, int _breakMinimumInitial, int _breakMinimumLengthInitial)
    {
        if (filtersBreakMethods && _breakMinimumInitial == 2 && _breakMinimumLengthInitial < 20)
            return "method(" + (tabPreferences ? HelpClass.NL + "\targOne," : "argOne,") + HelpClass.NL + "\targTwo" + (!_breakParenthesisOpenLine ? "" : HelpClass.NL + (_breakParenthesisOpenTab ? "\t" : "")) + ")" + (App.LanguagetoConvertto == VBSettings.ConvertTo.VB ? "" : ";");
        else
            return "method(argOne, argTwo)" + (App.LanguagetoConvertto == VBSettings.ConvertTo.VB ? "" : ";");
    }
    #endregion

    #region BREAKMETHODS

    /// <summary>
    /// Runs two passes over one line: conditions first, then parenthesised parameter lists. The
    /// second pass sees the line as the first pass left it. The ref line becomes the first piece,
    /// and the remaining pieces are inserted into lines right after lineIndex. The method returns
    /// early, possibly part-way through, when App.Cancel is set.
    /// </summary>
    public static void BreakLine(ref string line, List<string> lines, int lineIndex)
    {
        // c is the insertion cursor. Each insert first advances it, so the new lines keep their
        // order after lineIndex.
        int c = lineIndex;
        int i;
        #region BREAKMETHODDECLINITIALS

        if (BreakLongConditions)
        {
            bool longEnough = line.Length >= ConditionsMinimumLength;

            // When both thresholds are required, a short line is rejected here. Otherwise the line
            // always goes on to the scan, and the final test at the end of the pass decides
            // whether to break it.
            bool tabEnable = !ConditionsMinimumLengthBoth || longEnough;

            if (tabEnable)
            {
                if (line.Contains(ReplacementH.ConditionalLoopStartingToken) || line.Contains(ReplacementH.ConditionalLoopEndingToken))
                {
                    // If/ElseIf lines ending in the block-ending token have that token removed
                    // before splitting. It is re-added either to the last piece or, if no break
                    // happens, to the restored line.
                    bool isConditionalLine = (StringH.StartsWith(line.TrimStart(), "If ") && StringH.EndsWith(line, " " + ReplacementH.ConditionalBlockEndingToken))
                            || (StringH.StartsWith(line.TrimStart(), "ElseIf ") && StringH.EndsWith(line, " " + ReplacementH.ConditionalBlockEndingToken));
                    if (isConditionalLine)
                        line = line.Substring(0, line.Length - (" " + ReplacementH.ConditionalBlockEndingToken).Length);

                    // Do While and Loop While lines qualify only when the line is not already a
                    // conditional line. Any other line containing the tokens is left untouched.
                    bool isWhile1 = !isConditionalLine && StringH.StartsWith(line.TrimStart(), "Do While ");
                    bool isWhile2 = !isConditionalLine && !isWhile1 && StringH.StartsWith(line.TrimStart(), "Loop While ");
                    if (isConditionalLine || isWhile1 || isWhile2)
                    {
                        List<string> lineLocal = new List<string>();

                        int startingLine = 0;
                        string conjunction1 = "";
                        int count1 = 1;

                        string part = "";

                        string whiteSpaceBeginning = HelpClass.GetWhiteSpaceStart(line);

                        int index = 0;
                        string conjunction = "";
                        // Each iteration finds the nearer of the two loop tokens after the
                        // previous match. The loop ends when neither is found. Searches start at
                        // index + 1, so a token at position 0 is never matched.
                        while (true)
                        {
                            if (App.Cancel)
                                return;

                            int iOpenLoop = HelpClass.FindIndex(line, ReplacementH.ConditionalLoopStartingToken, index + 1, false, true);
                            int iCloseLoop = HelpClass.FindIndex(line, ReplacementH.ConditionalLoopEndingToken, index + 1, false, true);

                            if ((iOpenLoop > -1) && (iCloseLoop == -1 || iOpenLoop < iCloseLoop))
                            {
                                index = iOpenLoop;
                                conjunction = ReplacementH.ConditionalLoopStartingToken;
                            }
                            else if ((iCloseLoop > -1) && (iOpenLoop == -1 || iCloseLoop < iOpenLoop))
                            {
                                index = iCloseLoop;
                                conjunction = ReplacementH.ConditionalLoopEndingToken;
                            }
                            else
                                break;

                            // Only matches for which ParserStack.GetStringLevel returns zero or
                            // less become break points; others are skipped without changing the
                            // piece boundaries.
                            if (ParserStack.GetStringLevel(line, index) <= 0)
                            {
                                // count1 counts pieces, starting at 1 for the unbroken line. The
                                // first break point fixes the text that will stay on the original
                                // line, and each later one closes an intermediate piece.
                                count1++;

                                if (count1 == 2)
                                {
                                    // With BreakOpBegin the operator moves to the start of the
                                    // next piece, so the first piece ends just before it with "
                                    // _". Otherwise the operator stays at the end of the piece,
                                    // followed by " _" unless the VB overflow setting is on.
                                    if (BreakOpBegin)
                                        part = line.Substring(0, index).TrimEnd() + " _";
                                    else
                                        part = line.Substring(0, index + conjunction.Length) + (VBSettings.OverflowLogicalOperatorToBeginningOfLine ? "" : " _");
                                }
                                else
                                {
                                    // Each intermediate piece spans from the previous break point
                                    // to this one. It is indented one TabEquivalent beyond the
                                    // line's original leading white space.
                                    if (BreakOpBegin)
                                        lineLocal.Add(whiteSpaceBeginning + SettingVB.TabEquivalent + line.Substring(startingLine, index - startingLine - 1).TrimEnd() + " _");
                                    else
                                        lineLocal.Add(whiteSpaceBeginning + SettingVB.TabEquivalent + line.Substring(
                                            startingLine + conjunction1.Length, (1 + index + conjunction.Length - (startingLine + conjunction1.Length))
                                            ).TrimStart().TrimEnd() + (VBSettings.OverflowLogicalOperatorToBeginningOfLine ? "" : " _"));
                                }

                                // These record where the next piece starts and which token opened
                                // it. Without BreakOpBegin that token's length is skipped when
                                // slicing.
                                startingLine = index;
                                conjunction1 = conjunction;
                            }
                        }

                        // Decides whether to apply the break. In both-required mode, length and
                        // piece count must both pass. Otherwise either a long line with at least
                        // two pieces or a count of at least ConditionsMinimum is enough. For
                        // example, one AndAlso gives count1 = 2, which meets the default minimum
                        // of 2.
                        if ((ConditionsMinimumLengthBoth && longEnough && count1 >= ConditionsMinimum)
                                || (!ConditionsMinimumLengthBoth && (longEnough && count1 > 1 || count1 >= ConditionsMinimum)))
                        {
                            #region APPENDINTERMEDIATELINES

                            // The intermediate pieces are inserted in scan order after the
                            // original line.
                            foreach (string s in lineLocal)
                            {
                                c++;
                                lines.Insert(c, s);
                            }

                            #endregion

                            // finish current line with content from starting
                            string line1;
                            // The last piece runs from the final break point to the end of the
                            // line.
                            if (BreakOpBegin)
                                line1 = whiteSpaceBeginning + SettingVB.TabEquivalent + line.Substring(startingLine);
                            else
                                // but still allow for difference of total length of conjunctions
                                line1 = whiteSpaceBeginning + SettingVB.TabEquivalent + line.Substring(startingLine + conjunction.Length).TrimStart().TrimEnd();

                            if (isConditionalLine)
                                line1 += " " + ReplacementH.ConditionalBlockEndingToken;
                            // replace conditional starting line
                            line = part;

                            // The last piece goes after all the intermediate ones, while the ref
                            // line has already been replaced by the first piece.
                            c++;
                            lines.Insert(c, line1);
                        }
                        else if (isConditionalLine)
                            line += " " + ReplacementH.ConditionalBlockEndingToken;
                    }
                }
            }
        }
        #endregion

        #region BREAKMETHODDECL

        if (BreakMethodParameters)
        {
            // consider syntax requirement:  Public Sub someMethod1(ByRef var1 As String)

            bool longEnough = line.Length >= MethodMinimumLength;

            // As in the condition pass, a short line is rejected here only when both thresholds
            // are required.
            bool tabEnable = !MethodMinimumLengthBoth || longEnough;

            if (tabEnable)
            {
                i = -1;
                // Visits each '(' that HelpClass.FindIndex reports, in turn. After a break the
                // line is truncated, so later searches only see what remains on it.
                while ((i = HelpClass.FindIndex(line, '(', i + 1)) > -1)
                {
                    if (App.Cancel)
                        return;

                    // c restarts at lineIndex for each parenthesis, so lines from a later break
                    // are inserted ahead of lines already inserted for an earlier one.
                    c = lineIndex;

                    // A parenthesis with no match (-1) is skipped.
                    int closeIndex = ParserStack.MatchingParenIndex(line, i, LevelBehavior.Round);

                    if (closeIndex > -1)
                    {
                        // Empty argument lists, such as "()", are never broken.
                        string interior = ParserStack.Copy(line, i, closeIndex).Trim();
                        if (interior.Length > 0)
                        {
                            // pars holds the items as HelpClass.Split separates them on ','.
                            string[] pars = HelpClass.Split(interior, ',');

                            // The same threshold logic as the condition pass, but in either-mode
                            // at least two items are always needed, since one item cannot be
                            // split.
                            if ((MethodMinimumLengthBoth && longEnough && pars.Length >= MethodMinimum)
                                || (!MethodMinimumLengthBoth && pars.Length > 1 && (longEnough || pars.Length >= MethodMinimum)))
                            {
                                string whiteSpaceBeginning = HelpClass.GetWhiteSpaceStart(line);
                                // The text after ')' is carried onto whichever line receives the
                                // closing parenthesis.
                                string partRestOfLine = line.Substring(closeIndex + 1);

                                // Here the opening line is cut right after '(' and every item goes
                                // on its own indented line. For example, "Foo(a, b)" becomes
                                // "Foo(", then "\ta," and "\tb)" (with TabEquivalent as the
                                // indent).
                                if (BreakMethodFirstNewLine)
                                {
                                    #region OPENLINEFIRST

                                    // update
                                    line = line.Substring(0, i + 1);

                                    for (int p = 0; p < pars.Length; p++)
                                    {
                                        c++;
                                        if (p == pars.Length - 1)
                                        {
                                            // With BreakMethodNewLine, ')' and the rest of the
                                            // line get a line of their own after the last item,
                                            // indented one level only if BreakMethodParenTab is
                                            // set.
                                            if (BreakMethodNewLine)
                                            {
                                                lines.Insert(c, whiteSpaceBeginning + SettingVB.TabEquivalent + pars[p].Trim());
                                                c++;
                                                if (BreakMethodParenTab)
                                                    lines.Insert(c, whiteSpaceBeginning + SettingVB.TabEquivalent + ")" + partRestOfLine);
                                                else
                                                    lines.Insert(c, whiteSpaceBeginning + ")" + partRestOfLine);
                                            }
                                            else
                                                lines.Insert(c, whiteSpaceBeginning + SettingVB.TabEquivalent + pars[p].Trim() + ")" + partRestOfLine);
                                        }
                                        else
                                            lines.Insert(c, whiteSpaceBeginning + SettingVB.TabEquivalent + pars[p].Trim() + ",");
                                    }

                                    #endregion
                                }
                                else
                                {
                                    #region OPENLINESECOND

                                    // update
                                    line = line.Substring(0, i + 1) + pars[0].Trim() + ",";

                                    // Here the first item stays on the opening line. For example,
                                    // "Foo(a, b, c)" becomes "Foo(a," followed by indented "b,"
                                    // and "c)". The last item is handled the same way as in the
                                    // first-line mode.
                                    for (int p = 1; p < pars.Length; p++)
                                    {
                                        c++;
                                        if (p == pars.Length - 1)
                                        {
                                            if (BreakMethodNewLine)
                                            {
                                                lines.Insert(c, whiteSpaceBeginning + SettingVB.TabEquivalent + pars[p].Trim());
                                                c++;
                                                if (BreakMethodParenTab)
                                                    lines.Insert(c, whiteSpaceBeginning + SettingVB.TabEquivalent + ")" + partRestOfLine);
                                                else
                                                    lines.Insert(c, whiteSpaceBeginning + ")" + partRestOfLine);
                                            }
                                            else
                                                lines.Insert(c, whiteSpaceBeginning + SettingVB.TabEquivalent + pars[p].Trim() + ")" + partRestOfLine);
                                        }
                                        else
                                            lines.Insert(c, whiteSpaceBeginning + SettingVB.TabEquivalent + pars[p].Trim() + ",");
                                    }

                                    #endregion
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    } // end of main BreakLine()
    #endregion
}
