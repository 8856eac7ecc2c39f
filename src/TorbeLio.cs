using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The settings store: user values (window, fonts, logs) and option values (conversion options)
/// kept as text in one key/value file under the user's application data folder. Every change is
/// written at once, so a value set by one run is read by the next.
/// </summary>
internal static class TorbeLio
{
    private const string UserScope = "User:";
    private const string OptionScope = "Option:";
    private static Dictionary<string, string> values;

    public static string ApplicationDataFolder
    {
        get
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CSharpToVBConverter");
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

    private static string GetValue(string key, string defaultValue)
    {
        string value;
        return Values.TryGetValue(key, out value) ? value : defaultValue;
    }
    private static void SetValue(string key, string value)
    {
        Values[key] = value;
        Save();
    }

    private static Dictionary<string, string> Values
    {
        get
        {
            if (values == null)
            {
                values = new Dictionary<string, string>();
                if (File.Exists(SettingsFile))
                {
                    foreach (string line in File.ReadAllLines(SettingsFile, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0)
                            values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                }
            }
            return values;
        }
    }

    public static void Save()
    {
        StringBuilder text = new StringBuilder();
        foreach (KeyValuePair<string, string> pair in Values)
            text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
        File.WriteAllText(SettingsFile, text.ToString(), Encoding.UTF8);
    }

    private static string Escape(string text)
    {
        return (text ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
    }
    private static string Unescape(string text)
    {
        StringBuilder result = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '\\' && i + 1 < text.Length)
            {
                char next = text[++i];
                result.Append(next == 't' ? '\t' : next == 'r' ? '\r' : next == 'n' ? '\n' : next);
            }
            else
                result.Append(c);
        }
        return result.ToString();
    }
}
