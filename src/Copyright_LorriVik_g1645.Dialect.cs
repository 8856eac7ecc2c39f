using System;
using System.Collections.Generic;

// The helper names of the readable head part of the expression converter
// (Copyright_LorriVik_g1645.cs). Each member forwards to the existing member that does the same
// thing.

/// <summary>
/// Word- and literal-aware string search and replace (StringFunctions).
/// </summary>
internal static partial class CodeString
{
    public static int IndexOf(string text, char find, int start)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start);
    }

    public static int IndexOf(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }

    public static int LastIndexOf(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.LastIndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }

    public static int IndexOfWord(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfWord(text, find, start, anywhere, matchCase);
    }

    public static bool StartsWith(string text, string word, bool anywhere, bool matchCase)
    {
        return StringFunctions.StartsWithWord(text, word, anywhere, matchCase);
    }

    /// <summary>
    /// The character at index, or '\0' outside the text.
    /// </summary>
    public static char CharAt(string text, int index)
    {
        if (index < 0 || index >= text.Length)
            return '\0';
        return text[index];
    }

    /// <summary>
    /// The last non-blank character at or before index.
    /// </summary>
    public static char CharBefore(string text, int index)
    {
        return StringFunctions.PreviousNonWhiteChar(text, index);
    }

    /// <summary>
    /// The index of the first non-blank character at or after start, or -1.
    /// </summary>
    public static int NextNonSpace(string text, int start)
    {
        return StringFunctions.NextNonWhiteIndex(text, start);
    }

    public static string GetIndentation(string text)
    {
        return StringFunctions.LeadingWhitespace(text);
    }

    public static void ReplaceAt(ref string text, int start, int length, string replacement)
    {
        StringFunctions.ReplaceAt(ref text, start, length, replacement);
    }

    public static void ReplaceAll(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }

    public static void ReplaceWhole(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }

    public static bool IsInStringLiteral(string text, int position)
    {
        return StringFunctions.IsInString(text, position);
    }
}

/// <summary>
/// Plain (ordinal) string tests (StringExtensions).
/// </summary>
internal static partial class TextSearch
{
    public static int IndexOf(string text, string find, int start)
    {
        return StringExtensions.IndexOfExact(text, find, start);
    }

    public static bool StartsWith(string text, char ch)
    {
        return StringExtensions.StartsWith(text, ch);
    }

    public static bool EndsWith(string text, char ch)
    {
        return StringExtensions.EndsWith(text, ch);
    }

    public static bool EndsWith(string text, string end)
    {
        return StringExtensions.EndsWithExact(text, end);
    }

    public static string RemoveWhitespace(string text)
    {
        return StringExtensions.TrimAndRemoveSpaces(text);
    }
}

/// <summary>
/// Identifier helpers (CharacterExtensionMethods).
/// </summary>
internal static partial class Identifiers
{
    public static string GetFirstIdentifier(string text)
    {
        return CharacterExtensionMethods.FirstIdentifier(text);
    }

    /// <summary>
    /// The declared name in a declaration head such as "Dim x" or "int x": its last identifier.
    /// </summary>
    public static string GetVariableName(string text)
    {
        return CharacterExtensionMethods.LastIdentifier(text.TrimEnd());
    }
}

/// <summary>
/// Expression helpers (ExpressionHelper, numbered g1315).
/// </summary>
internal static partial class Expressions
{
    /// <summary>
    /// Removes parentheses that enclose the whole expression, as in "(a + b)".
    /// </summary>
    public static string RemoveOuterParentheses(string expression)
    {
        string result = expression.Trim();
        while (result.Length > 1 && result[0] == '(' && DelimiterHelper.FindClosing(result, 0, BracketType.Round) == result.Length - 1)
        {
            result = result.Substring(1, result.Length - 2).Trim();
        }
        return result;
    }

    /// <summary>
    /// True when a conditional branch cannot stand inside an expression in VB: a throw expression,
    /// or an assignment.
    /// </summary>
    public static bool NeedsStatementForm(string branch)
    {
        string trimmed = RemoveOuterParentheses(branch);
        if (StringFunctions.StartsWithWord(trimmed, Keywords.CSThrow, false, true))
            return true;
        int equals = StringFunctions.IndexOfOutsideStrings(trimmed, '=', 0);
        if (equals > 0 && equals + 1 < trimmed.Length)
        {
            char before = trimmed[equals - 1];
            char after = trimmed[equals + 1];
            if (after != '=' && after != '>' && before != '=' && before != '!' && before != '<' && before != '>' && !DelimiterHelper.IsWithinDelimiters(trimmed, equals, BracketType.Round))
                return true;
        }
        return false;
    }

    public static string GetOperandBefore(string text, int index, OperandOptions options)
    {
        return Copyright_LorriVik_g1315._g1354(text, index, options);
    }

    public static void SplitTrailingComment(ref string line, out string comment, bool keepSpacing)
    {
        Copyright_LorriVik_g1315._g1341(ref line, out comment, keepSpacing);
    }
}

/// <summary>
/// The keywords the conditional expansion writes. The expanded lines are C# lines that the main
/// pass reads again, so the block keywords are the C# ones; the inline operator is VB's If().
/// </summary>
internal static partial class VbSyntax
{
    /// <summary>
    /// A declaration keyword: a '?' right after a declared type is a nullable type, not a
    /// conditional.
    /// </summary>
    public static string AssertKeyword { get { return Keywords.VBDim; } }
    public static string IfOperator { get { return Keywords.VBIf; } }
    public static string IfKeyword { get { return Keywords.CSIf; } }
    public static string ElseKeyword { get { return Keywords.CSElse; } }
}

/// <summary>
/// Line-level helpers.
/// </summary>
internal static partial class CodeLine
{
    /// <summary>
    /// One indentation step.
    /// </summary>
    public static string ExtraIndent { get { return _g1561.Copyright_LorriVik_g1585; } }

    public static bool IsNumericLiteral(string text)
    {
        return _g964._g966(text);
    }
}

/// <summary>
/// The state of the statement being converted.
/// </summary>
internal partial class ConversionState
{
    /// <summary>
    /// The current source statement, as the main pass recorded it before rewriting.
    /// </summary>
    public static string CurrentLine
    {
        get { return _g857._g877; }
        set { _g857._g877 = value; }
    }
}

/// <summary>
/// Names of the string methods that return a string: a '+' after their call is a concatenation.
/// </summary>
internal static partial class StringMethods
{
    public static readonly string[] Names = new string[]
    {
        "ToString", "Substring", "Trim", "TrimStart", "TrimEnd", "ToUpper", "ToLower", "ToUpperInvariant", "ToLowerInvariant",
        "Replace", "PadLeft", "PadRight", "Insert", "Remove", "Normalize", "ReadLine", "ReadToEnd", "GetString", "Format",
        "Join", "Concat", "GetFileName", "GetDirectoryName", "GetExtension", "GetFullPath", "Combine", "ToShortDateString",
        "ToLongDateString", "ToShortTimeString", "ToLongTimeString"
    };
}

/// <summary>
/// Reads the character of a hexadecimal escape.
/// </summary>
internal static partial class HexParser
{
    public static char ParseChar(string hexDigits)
    {
        return _g432._g458(hexDigits);
    }
}

/// <summary>
/// Follows block comments (/* ... */) over a sequence of lines.
/// </summary>
internal partial class BlockCommentTracker
{
    private bool inBlockComment;

    /// <summary>
    /// Reads one line. Returns true when the line touches a block comment (opens, closes or lies in
    /// one); inComment tells whether the comment is still open after the line.
    /// </summary>
    public bool Track(string line, out bool inComment)
    {
        bool touched = inBlockComment;
        int index = 0;
        while (index < line.Length)
        {
            if (inBlockComment)
            {
                int end = line.IndexOf("*/", index, StringComparison.Ordinal);
                if (end == -1)
                    break;
                inBlockComment = false;
                touched = true;
                index = end + 2;
            }
            else
            {
                int start = StringFunctions.IndexOfOutsideStrings(line, "/*", index, true, true);
                if (start == -1)
                    break;
                int lineComment = StringFunctions.IndexOfOutsideStrings(line, "//", index, true, true);
                if (lineComment > -1 && lineComment < start)
                    break;
                inBlockComment = true;
                touched = true;
                index = start + 2;
            }
        }
        inComment = inBlockComment;
        return touched;
    }
}

/// <summary>
/// Conversion switches of the readable parts.
/// </summary>
internal static partial class ConversionOptions
{
    /// <summary>
    /// Conditionals become IIf() calls instead of the If() operator. IIf evaluates both branches,
    /// so it is off unless the user chose it.
    /// </summary>
    public static bool UseIIf
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue("UseIIf", "false")); }
    }
}
