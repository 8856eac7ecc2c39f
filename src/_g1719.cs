using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The expression rewrites of the main version (g1719; the readable twin ConversionPasses.cs calls
/// them ExpressionRewriter.Rewrite and RewriteFinal, a class no file holds). Written from the two
/// places the engine calls them and from what the rest of the chain leaves to them:
///   Copyright_LorriVik_g1720 (main pass, statement lines, after the array and initializer
///   conversions): C# operators and operator forms that no other step rewrites: the remainder
///   operator "%" (Mod; the compound "%=" is the engine's ConvertCompoundStatements), plain type tests "x is T"
///   (TypeOf x Is T; "is null" and pattern variables are _g912._g926's), sizeof of a built-in
///   type (its size) and the notes for what VB has no form for (sizeof of other types,
///   __arglist);
///   _g1721 (final pass, every VB line, after the imports are collected): the same operator
///   rewrites for the lines the main pass does not give to _g1720 (field initializers, optional
///   parameter values, property and header lines), skipping the lines that lie inside a string
///   literal spanning several lines (VB verbatim strings, option _g1777._g1788).
/// </summary>
internal static partial class _g1719
{
    /// <summary>The main pass's rewrite of a statement line (ExpressionRewriter.Rewrite).</summary>
    public static void Copyright_LorriVik_g1720(ref string line)
    {
        ConvertSizeOf(ref line);
        ConvertRemainderOperator(ref line);
        ConvertTypeTests(ref line);
        if (StringFunctions.IndexOfOutsideStrings(line, "__arglist", 0, false, true) > -1)
        {
            _g857._g873(ConversionIssue.NoEquivalentToArglistKeyword);
        }
    }

    /// <summary>
    /// The final pass's rewrite of a VB line (ExpressionRewriter.RewriteFinal): the operator forms
    /// still in C# spelling. lines and index: the final pass's lines and this line's place, to
    /// tell a line that continues a string literal of the lines before it (left as it is).
    /// </summary>
    public static void _g1721(ref string line, List<string> lines, int index)
    {
        if (line.IndexOf('%') == -1 && StringFunctions.IndexOfOutsideStrings(line, Keywords.CSIs, 0, false, true) == -1 && StringFunctions.IndexOfOutsideStrings(line, "sizeof", 0, false, true) == -1)
        {
            return;
        }
        if (StartsInsideString(lines, index))
        {
            return;
        }
        ConvertSizeOf(ref line);
        ConvertRemainderOperator(ref line);
        ConvertTypeTests(ref line);
    }

    /// <summary>
    /// "a % b" becomes "a Mod b". "%=" is a compound assignment, written out earlier by the main
    /// pass; a '%' inside a string or character literal is text.
    /// </summary>
    private static void ConvertRemainderOperator(ref string line)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, '%', index + 1)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            if (index + 1 < line.Length && line[index + 1] == '=')
            {
                continue;
            }
            if (IsInInterpolationText(line, index))
            {
                continue;
            }
            string left = line.Substring(0, index).TrimEnd();
            string right = line.Substring(index + 1).TrimStart();
            if (left.Length == 0 || right.Length == 0)
            {
                continue;
            }
            line = left + " Mod " + right;
            index = left.Length + " Mod ".Length - 1;
        }
    }

    /// <summary>
    /// A type test "x is T" becomes "TypeOf x Is T", "x is not T" becomes "TypeOf x IsNot T". A
    /// pattern that declares a variable ("x is T v"), tests null, a constant, a relation or
    /// properties, is left for the pattern conversion (_g912._g926) or as written.
    /// </summary>
    private static void ConvertTypeTests(ref string line)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, Keywords.CSIs, index + 1, false, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            if (IsInInterpolationText(line, index))
            {
                continue;
            }
            int typeStart = StringFunctions.NextNonWhiteIndex(line, index + Keywords.CSIs.Length);
            if (typeStart < 0)
            {
                continue;
            }
            bool negated = false;
            if (StringFunctions.StartsWithWord(line.Substring(typeStart), "not", false, true))
            {
                negated = true;
                typeStart = StringFunctions.NextNonWhiteIndex(line, typeStart + "not".Length);
                if (typeStart < 0)
                {
                    continue;
                }
            }
            if (!CharacterExtensionMethods.IsIdentifierStartCharacter(line[typeStart]) && line[typeStart] != '@')
            {
                continue;
            }
            int typeEnd = TypeNameEnd(line, typeStart);
            string typeName = line.Substring(typeStart, typeEnd - typeStart).Trim();
            if (typeName.Length == 0 || NonTypeWords.Contains(typeName))
            {
                continue;
            }
            // A name after the type declares a pattern variable ("x is Foo f"); a '{' starts a
            // property pattern.
            int after = StringFunctions.NextNonWhiteIndex(line, typeEnd);
            if (after > -1 && (CharacterExtensionMethods.IsIdentifierStartCharacter(line[after]) || line[after] == '{' || line[after] == '@'))
            {
                string nextWord = CharacterExtensionMethods.FirstIdentifier(line.Substring(after));
                if (!FollowingOperatorWords.Contains(nextWord))
                {
                    continue;
                }
            }
            string operand = OperandBefore(line, index);
            if (operand.Trim().Length == 0)
            {
                continue;
            }
            int operandStart = index - operand.Length;
            string test = Keywords.VBTypeOf + " " + operand.Trim() + " " + (negated ? Keywords.VBIsNot : "Is") + " " + typeName;
            string before = line.Substring(0, operandStart);
            line = before + (before.Length > 0 && !before.EndsWith(" ", StringComparison.Ordinal) && !before.EndsWith("(", StringComparison.Ordinal) ? " " : "") + test + line.Substring(typeEnd);
            index = before.Length + test.Length - 1;
        }
    }

    /// <summary>Words after "is" that are no type: null, literals, the pattern combinators.</summary>
    private static readonly HashSet<string> NonTypeWords = new HashSet<string> { "null", "true", "false", "not", "var", "and", "or", "Nothing", "default" };

    /// <summary>Words that may follow a type test without being a pattern variable.</summary>
    private static readonly HashSet<string> FollowingOperatorWords = new HashSet<string> { "and", "or", "And", "Or", "AndAlso", "OrElse", "Xor", "Then", "when", "is", "Is", "Mod", "As" };

    /// <summary>
    /// The end (exclusive) of the type name at start: a qualified name, its generic list "(Of
    /// ...)" or "&lt;...&gt;", array brackets and a nullable mark.
    /// </summary>
    private static int TypeNameEnd(string line, int start)
    {
        int position = start;
        while (position < line.Length)
        {
            char c = line[position];
            if (CharacterExtensionMethods.IsIdentifierCharacter(c) || c == '.' || c == '@')
            {
                position++;
            }
            else if (c == '(' && line.Substring(position).StartsWith("(Of ", StringComparison.Ordinal))
            {
                int close = DelimiterHelper.FindClosing(line, position, _g231.Round);
                if (close == -1)
                {
                    break;
                }
                position = close + 1;
            }
            else if (c == '<')
            {
                int close = DelimiterHelper.FindClosingAngle(line, position);
                if (close == -1)
                {
                    break;
                }
                position = close + 1;
            }
            else if (c == '[' && position + 1 < line.Length && (line[position + 1] == ']' || line[position + 1] == ','))
            {
                int close = DelimiterHelper.FindClosing(line, position, _g231.Square);
                if (close == -1)
                {
                    break;
                }
                position = close + 1;
            }
            else if (c == '?' && (position + 1 >= line.Length || line[position + 1] != '.' && line[position + 1] != '?' && line[position + 1] != '['))
            {
                // "x is int? " is a nullable type; "x is T ? a : b" is a conditional, whose '?'
                // has a space before it.
                if (position > start && line[position - 1] == ' ')
                {
                    break;
                }
                position++;
            }
            else
            {
                break;
            }
        }
        return position;
    }

    /// <summary>
    /// The operand in front of the operator at operatorIndex, with the blanks before the operator:
    /// a member chain with its calls and indexes ("a.b(c)[d]"), or a parenthesised expression.
    /// </summary>
    private static string OperandBefore(string line, int operatorIndex)
    {
        int position = operatorIndex - 1;
        while (position >= 0 && line[position] == ' ')
        {
            position--;
        }
        int end = position;
        while (position >= 0)
        {
            char c = line[position];
            if (c == ')' || c == ']')
            {
                int open = DelimiterHelper.FindOpening(line, position, c == ')' ? _g231.Round : _g231.Square);
                if (open == -1)
                {
                    break;
                }
                position = open - 1;
            }
            else if (CharacterExtensionMethods.IsIdentifierCharacter(c) || c == '.' || c == '@' || (c == '?' && position + 1 < line.Length && line[position + 1] == '.') || (c == '!' && position + 1 < line.Length && line[position + 1] == '.'))
            {
                position--;
            }
            else
            {
                break;
            }
        }
        if (end < 0 || position == end)
        {
            return "";
        }
        string operand = line.Substring(position + 1, operatorIndex - position - 1);
        // A keyword such as If, Return or While is not part of the operand.
        string first = CharacterExtensionMethods.FirstIdentifier(operand.TrimStart());
        if (first.Length > 0 && first.Length < operand.Trim().Length && operand.TrimStart()[first.Length] == ' ')
        {
            return "";
        }
        if (_g807.Copyright_LorriVik_g820(operand.Trim()) || _g807._g812(operand.Trim()))
        {
            return "";
        }
        return operand;
    }

    /// <summary>
    /// sizeof of a built-in type is its size in bytes ("sizeof(int)" becomes "4"); VB has no
    /// sizeof for other types (a note is added and the text stays).
    /// </summary>
    private static void ConvertSizeOf(ref string line)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, "sizeof", index + 1, false, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            int open = StringFunctions.NextNonWhiteIndex(line, index + "sizeof".Length);
            if (open < 0 || line[open] != '(')
            {
                continue;
            }
            int close = DelimiterHelper.FindClosing(line, open, _g231.Round);
            if (close == -1)
            {
                continue;
            }
            string typeName = line.Substring(open + 1, close - open - 1).Trim();
            string size;
            if (TypeSizes.TryGetValue(typeName, out size))
            {
                StringFunctions.ReplaceAt(ref line, index, close - index + 1, size);
            }
            else
            {
                _g857._g873(ConversionIssue.NoEquivalentToSizeOf);
            }
        }
    }

    /// <summary>The sizes C# gives its built-in value types (in C# and VB spelling).</summary>
    private static readonly Dictionary<string, string> TypeSizes = new Dictionary<string, string>
    {
        { "sbyte", "1" }, { "byte", "1" }, { "bool", "1" }, { "SByte", "1" }, { "Byte", "1" }, { "Boolean", "1" },
        { "short", "2" }, { "ushort", "2" }, { "char", "2" }, { "Short", "2" }, { "UShort", "2" }, { "Char", "2" },
        { "int", "4" }, { "uint", "4" }, { "float", "4" }, { "Integer", "4" }, { "UInteger", "4" }, { "Single", "4" },
        { "long", "8" }, { "ulong", "8" }, { "double", "8" }, { "Long", "8" }, { "ULong", "8" }, { "Double", "8" },
        { "decimal", "16" }, { "Decimal", "16" },
        { "System.SByte", "1" }, { "System.Byte", "1" }, { "System.Boolean", "1" }, { "System.Int16", "2" }, { "System.UInt16", "2" },
        { "System.Char", "2" }, { "System.Int32", "4" }, { "System.UInt32", "4" }, { "System.Single", "4" },
        { "System.Int64", "8" }, { "System.UInt64", "8" }, { "System.Double", "8" }, { "System.Decimal", "16" }
    };

    /// <summary>
    /// True when position lies in the text part of an interpolated string ($"..."): the holes
    /// ({...}) are code, the rest is text, which the outside-strings searches may not skip.
    /// </summary>
    private static bool IsInInterpolationText(string line, int position)
    {
        int start = line.LastIndexOf("$\"", position, StringComparison.Ordinal);
        if (start == -1)
        {
            start = line.LastIndexOf("$@\"", position, StringComparison.Ordinal);
        }
        if (start == -1)
        {
            return false;
        }
        int depth = 0;
        for (int i = line.IndexOf('"', start) + 1; i < position && i < line.Length; i++)
        {
            char c = line[i];
            if (c == '{')
            {
                if (depth == 0 && i + 1 < line.Length && line[i + 1] == '{')
                {
                    i++;
                    continue;
                }
                depth++;
            }
            else if (c == '}' && depth > 0)
            {
                depth--;
            }
            else if (c == '"' && depth == 0)
            {
                // The interpolated string ended before position.
                return false;
            }
        }
        return depth == 0;
    }

    /// <summary>
    /// True when lines[index] continues a string literal opened on an earlier line. Only VB
    /// verbatim strings (option _g1777._g1788) span lines. The final pass goes down its lines in
    /// order, so the state is carried from the last line asked about: each line's code part (up to
    /// a "'" comment outside a literal) toggles it at each '"' (VB's doubled quote toggles twice).
    /// </summary>
    private static bool StartsInsideString(List<string> lines, int index)
    {
        if (lines == null || index <= 0 || index > lines.Count || !_g1777._g1788)
        {
            return false;
        }
        if (!ReferenceEquals(lines, scannedLines) || index < scannedIndex)
        {
            scannedLines = lines;
            scannedIndex = 0;
            insideString = false;
        }
        for (; scannedIndex < index; scannedIndex++)
        {
            string text = lines[scannedIndex];
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '"')
                {
                    insideString = !insideString;
                }
                else if (text[i] == '\'' && !insideString)
                {
                    break;
                }
            }
        }
        return insideString;
    }

    /// <summary>The lines the string state was carried over, up to (not including) scannedIndex.</summary>
    private static List<string> scannedLines;
    private static int scannedIndex;
    private static bool insideString;
}
