/*
 * Keeps all settings in one dictionary, loaded from settings.txt on first use and written out in
 * full after each set or removal. Keys get a "User:" or "Option:" prefix, so the two scopes share
 * the file without clashing. Each file line is an escaped key, a tab and an escaped value; Escape
 * turns backslash, tab, CR and LF into backslash sequences, so one entry always fits on one line.
 * Project groups, string replacements, history and assembly locations are kept as multi-line text
 * inside single values. Reload drops the cached data so the next access reads the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The settings store: user values (window, fonts, logs) and option values (conversion options)
/// kept as text in one key/value file under the user's application data folder. Every change is
/// written at once, so a value set by one run is read by the next.
/// </summary>
internal static partial class TorbeLio
{
    private const string UserScope = "User:";
    private const string OptionScope = "Option:";
    /// <summary>
    /// Null until the Values property first loads the file; Reload sets it back to null.
    /// </summary>
    private static Dictionary<string, string> values;

    public static string ApplicationDataFolder
    {
        get
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CSharpToVBConverter");
            // CreateDirectory does nothing when the folder already exists, so Save can always
            // write the file there.
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    private static string SettingsFile
    {
        get
        {
            return Path.Combine(ApplicationDataFolder, "settings.txt");
        }
    }

    public static string GetUserValue(string key, string defaultValue)
    {
        return GetValue(UserScope + key, defaultValue);
    }
    public static void SetUserValue(string key, string value)
    {
        SetValue(UserScope + key, value);
    }

    public static string GetOptionValue(string key, string defaultValue)
    {
        return GetValue(OptionScope + key, defaultValue);
    }
    public static void SetOptionValue(string key, string value)
    {
        SetValue(OptionScope + key, value);
    }

    public static void RemoveUserValue(string key)
    {
        RemoveValue(UserScope + key);
    }
    public static void RemoveOptionValue(string key)
    {
        RemoveValue(OptionScope + key);
    }

    #region Project groups

    private const string ProjectGroupsKey = "Project groups";
    private const string ProjectGroupKey = "Project group: ";

    public static List<string> SavedProjectGroups
    {
        // Returns a new list on each call, so callers may change it; a change is kept only once it
        // is written back through SaveProjectGroups.
        get { return new List<string>(GetOptionValue(ProjectGroupsKey, "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)); }
    }

    public static bool ProjectGroupExists(string groupName)
    {
        return SavedProjectGroups.Contains(groupName);
    }

    /// <summary>
    /// The projects of a group as (project file, converted project folder) pairs, in the order
    /// they were added; null when no such group is saved.
    /// </summary>
    public static List<KeyValuePair<string, string>> GroupProjects(string groupName)
    {
        // Whether a group exists is decided by the list of groups, so a saved group with no
        // projects gives an empty list rather than null.
        if (!ProjectGroupExists(groupName))
            return null;
        List<KeyValuePair<string, string>> projects = new List<KeyValuePair<string, string>>();
        foreach (string line in GetOptionValue(ProjectGroupKey + groupName, "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int tab = line.IndexOf('\t');
            // The line is split at its first tab: "a.csproj\tC:\out" gives ("a.csproj", "C:\out"),
            // and a line with no tab gives (line, "").
            projects.Add(tab < 0 ? new KeyValuePair<string, string>(line, "") : new KeyValuePair<string, string>(line.Substring(0, tab), line.Substring(tab + 1)));
        }
        return projects;
    }

    #endregion

    #region Custom string replacements

    private const string StringReplacementsKey = "Custom string replacements";
    private static StoredPairList stringReplacements;

    /// <summary>
    /// The user's find/replace rules in order, as (find text, replacement and flags) pairs; every
    /// change to the list is saved at once.
    /// </summary>
    public static System.Collections.ObjectModel.Collection<KeyValuePair<string, string>> StringReplacementsList
    {
        get
        {
            // Built from the stored value on first use and kept until Reload clears it.
            if (stringReplacements == null)
            {
                stringReplacements = new StoredPairList(StringReplacementsKey);
            }
            return stringReplacements;
        }
    }

    /// <summary>A list of pairs kept under one option value, one escaped "key TAB value" line per pair.</summary>
    private class StoredPairList : System.Collections.ObjectModel.Collection<KeyValuePair<string, string>>
    {
        private readonly string key;
        /// <summary>
        /// True while the constructor adds the saved pairs, so the overrides below do not write the
        /// value back while it is being read.
        /// </summary>
        private bool loading;

        public StoredPairList(string key)
        {
            this.key = key;
            loading = true;
            foreach (string line in GetOptionValue(key, "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int tab = line.IndexOf('\t');
                // Only lines with a non-empty key before the first tab are read.
                if (tab > 0)
                    Add(new KeyValuePair<string, string>(Unescape(line.Substring(0, tab)), Unescape(line.Substring(tab + 1))));
            }
            loading = false;
        }

        private void Store()
        {
            if (loading)
                return;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in this)
                text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
            SetOptionValue(key, text.ToString());
        }

        /// <summary>
        /// Add, Insert, the indexer, Remove and Clear all pass through these four overrides, so
        /// each change rewrites the whole stored list.
        /// </summary>
        protected override void InsertItem(int index, KeyValuePair<string, string> item) { base.InsertItem(index, item); Store(); }
        protected override void SetItem(int index, KeyValuePair<string, string> item) { base.SetItem(index, item); Store(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Store(); }
        protected override void ClearItems() { base.ClearItems(); Store(); }
    }

    #endregion

    #region History and assembly locations

    /// <summary>Adds one line to the history of folder and project runs.</summary>
    public static void SaveHistoryItem(string source, string target, int lineCount, int fileCount, int problemCount)
    {
        // Time in sortable "s" form (local time), then source, target and the three counts,
        // separated by tabs.
        string line = DateTime.Now.ToString("s") + "\t" + source + "\t" + target + "\t" + lineCount + "\t" + fileCount + "\t" + problemCount;
        string history = GetUserValue("Conversion history", "");
        // Each run is appended after a "\n" and no line is ever dropped, so the history value
        // keeps growing.
        SetUserValue("Conversion history", history.Length == 0 ? line : history + "\n" + line);
    }

    /// <summary>The file the user last chose for a reference of a project, or "" if none.</summary>
    public static string LastResolvedAssemblyPath(string projectFolder, string referenceName)
    {
        // The key must match the one SetLastResolvedAssemblyPath builds: project folder, "|",
        // reference name.
        return GetUserValue("Resolved assembly: " + projectFolder + "|" + referenceName, "");
    }

    #endregion

    #region Snippet colours

    /// <summary>The colour of one kind of text in the code panes; the user's choice is kept by name.</summary>
    public static System.Drawing.Color GetSnippetColor(SnippetColorItem item)
    {
        string defaultColor;
        switch (item)
        {
            case SnippetColorItem.KeywordItems: defaultColor = "Blue"; break;
            case SnippetColorItem.TypeItems: defaultColor = "Teal"; break;
            case SnippetColorItem.CommentItems: defaultColor = "Green"; break;
            case SnippetColorItem.PreprocessorTermItems: defaultColor = "Gray"; break;
            case SnippetColorItem.StringLiteralItems: defaultColor = "Maroon"; break;
            default: defaultColor = "Purple"; break;
        }
        // The choice is a colour name stored under "Snippet color " plus the enum member name,
        // e.g. "Snippet color KeywordItems".
        return System.Drawing.Color.FromName(GetUserValue("Snippet color " + item, defaultColor));
    }

    #endregion

    private static void RemoveValue(string key)
    {
        // The file is written only when the key was present, so removing a missing key writes
        // nothing.
        if (Values.Remove(key))
            Save();
    }

    private static string GetValue(string key, string defaultValue)
    {
        string value;
        return Values.TryGetValue(key, out value) ? value : defaultValue;
    }
    private static void SetValue(string key, string value)
    {
        Values[key] = value;
        // The whole file is rewritten on every set, even when the value is unchanged.
        Save();
    }

    private static Dictionary<string, string> Values
    {
        get
        {
            if (values == null)
            {
                values = new Dictionary<string, string>();
                // With no file yet the dictionary starts empty; the file is first created by Save.
                if (File.Exists(SettingsFile))
                {
                    foreach (string line in File.ReadAllLines(SettingsFile, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        // Lines with no tab or an empty key are skipped; splitting at the first
                        // tab is enough because Escape leaves no raw tab in keys or values.
                        if (tab > 0)
                            values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                }
            }
            return values;
        }
    }

    /// <summary>Reads the settings file again at the next use.</summary>
    public static void Reload()
    {
        values = null;
        // The replacement list is also cleared, because it was loaded from the dictionary being
        // discarded.
        stringReplacements = null;
    }

    public static void Save()
    {
        StringBuilder text = new StringBuilder();
        foreach (KeyValuePair<string, string> pair in Values)
            text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
        // The whole dictionary replaces the file, in the dictionary's enumeration order.
        File.WriteAllText(SettingsFile, text.ToString(), Encoding.UTF8);
    }

    private static string Escape(string text)
    {
        // Null becomes "". Backslashes are doubled first, so the backslashes added for tab, CR and
        // LF are not doubled again: "a<TAB>b" becomes "a\tb".
        return (text ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
    }
    private static string Unescape(string text)
    {
        StringBuilder result = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // A backslash at the very end is kept as it is.
            if (c == '\\' && i + 1 < text.Length)
            {
                char next = text[++i];
                // Any other escaped character is taken literally, so "\\" gives one backslash and
                // "\t" gives a tab.
                result.Append(next == 't' ? '\t' : next == 'r' ? '\r' : next == 'n' ? '\n' : next);
            }
            else
                result.Append(c);
        }
        return result.ToString();
    }
}
