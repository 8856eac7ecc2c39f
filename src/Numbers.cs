/*
 * Recognizes, classifies, measures and edits numeric literals in source text for C#, VB, C++ and
 * Java. The suffix detectors feed RemoveSuffix, which IsPlainNumber and the To* converters apply
 * before parsing; IsNumber and IsInteger strip one suffix and pass the rest to the TryParse*
 * helpers, which drop digit separators and fall back to hex. IsOutOfRange combines IsInteger with
 * the To* converters, and the length and leading/trailing scanners locate literals inside longer
 * code. No state is kept: App.SourceLanguage picks the hex, octal and binary rules,
 * App.CancelRequested ends long loops, and all parsing follows CultureInfo.CurrentCulture.
 */
using System;
using System.Diagnostics;
using System.Globalization;

internal static partial class Numbers
{
    /// <summary>
    /// True only for text that parses as a number and carries no suffix that RemoveSuffix
    /// recognizes. Null or empty text yields false.
    /// </summary>
    public static bool IsPlainNumber(string text)
    {
        if (text != null && text.Length > 0)
        {
            // A recognized suffix shortens the text, so a length change means a suffix is present.
            // For example, "2.5f" loses one character and is rejected here, which leaves IsNumber
            // to classify it as Float.
            if (text.Length != RemoveSuffix(text).Length)
                return false;

            // Hex text passes because RemoveSuffix ignores F and D after a hex prefix. "0x1F"
            // keeps its length, and TryParseDouble reads it as 31.
            return TryParseDouble(text);
        }
        else
            return false;
    }


    public static bool IsNumber(string text)
    {
        NumericType type;
        return IsNumber(text, out type);
    }
    /// <summary>
    /// Returns true with type left as None for an unsuffixed number. Otherwise the first matching
    /// suffix is stripped, the remainder must be a plain number, and type names the suffix's kind.
    /// A suffix whose remainder is not a plain number returns false at once, without trying the
    /// later suffixes.
    /// </summary>
    public static bool IsNumber(string text, out NumericType type)
    {
        type = NumericType.None;

        if (IsPlainNumber(text))
            return true;

        int suffixLength;
        // A U preceded by a letter is not accepted here, so "10LU" falls through to the
        // two-character unsigned-long check below.
        if (HasUnsignedSuffix(text, out suffixLength))
        {
            if (IsPlainNumber(text.Substring(0, text.Length - suffixLength)))
            {
                type = NumericType.UnsignedInt;
                return true;
            }
            else
                return false;
        }
        if (HasIntSuffix(text))
        {
            if (IsPlainNumber(text.Substring(0, text.Length - 1)))
            {
                type = NumericType.Int;
                return true;
            }
            else
                return false;
        }
        // For "10UL" the two-character suffix is cut, "10" passes IsPlainNumber, and the type
        // becomes UnsignedLong.
        if (HasUnsignedLongSuffix(text, out suffixLength))
        {
            if (IsPlainNumber(text.Substring(0, text.Length - suffixLength)))
            {
                type = NumericType.UnsignedLong;
                return true;
            }
            else
                return false;
        }
        // An L after a letter counts only when the whole text is hex. So "0xFFL" in C-style source
        // strips to "0xFF", which IsPlainNumber reads through the hex fallback of TryParseDouble.
        if (HasLongSuffix(text, out suffixLength))
        {
            if (IsPlainNumber(text.Substring(0, text.Length - suffixLength)))
            {
                type = NumericType.Long;
                return true;
            }
            else
                return false;
        }
        if (HasDoubleSuffix(text))
        {
            if (IsPlainNumber(text.Substring(0, text.Length - 1)))
            {
                type = NumericType.Double;
                return true;
            }
            else
                return false;
        }
        if (HasFloatSuffix(text))
        {
            if (IsPlainNumber(text.Substring(0, text.Length - 1)))
            {
                type = NumericType.Float;
                return true;
            }
            else
                return false;
        }
        if (HasDecimalSuffix(text))
        {
            if (IsPlainNumber(text.Substring(0, text.Length - 1)))
            {
                type = NumericType.Decimal;
                return true;
            }
            else
                return false;
        }
        return false;
    }


    /// <summary>
    /// Requires an e or E somewhere in the text and a successful TryParseDouble. For example,
    /// "1.5e3" gives true, while "1500" fails the first test.
    /// </summary>
    public static bool IsScientificNotation(string text)
    {
        int exponentIndex = CodeStringUtil.IndexOf(text, 'e', 0);
        if (exponentIndex == -1)
        {
            exponentIndex = CodeStringUtil.IndexOf(text, 'E', 0);
            if (exponentIndex == -1)
                return false;
        }

        return TryParseDouble(text);
    }


    public static bool IsInteger(string text)
    {
        NumericType type;
        bool hasSuffix;
        return IsInteger(text, out type, out hasSuffix);
    }
    public static bool IsInteger(string text, out NumericType type)
    {
        bool hasSuffix;
        return IsInteger(text, out type, out hasSuffix);
    }
    /// <summary>
    /// Tries the narrowest reading first: unsigned suffix, then unsuffixed int and uint, then
    /// unsigned-long and long suffixes, then unsuffixed long and ulong. hasSuffix reports whether a
    /// suffix was stripped. An unsigned suffix whose digits do not fit uint returns false
    /// immediately rather than trying wider types.
    /// </summary>
    public static bool IsInteger(string text, out NumericType type, out bool hasSuffix)
    {
        type = NumericType.None;
        hasSuffix = false;

        // Separators are removed once here so the suffix checks see the real last digit; "1_000U"
        // becomes "1000U".
        text = RemoveDigitSeparators(text);

        // Any decimal point rules the text out before the integer parsers run.
        if (text.IndexOf('.') > -1)
            return false;

        int suffixLength;
        if (HasUnsignedSuffix(text, out suffixLength))
        {
            if (TryParseUInt(text.Substring(0, text.Length - suffixLength)))
            {
                type = NumericType.UnsignedInt;
                hasSuffix = true;
                return true;
            }
            else
                return false;
        }

        if (HasIntSuffix(text))
        {
            if (TryParseInt(text.Substring(0, text.Length - 1)))
            {
                type = NumericType.Int;
                hasSuffix = true;
                return true;
            }
            if (TryParseUInt(text.Substring(0, text.Length - 1)))
            {
                type = NumericType.UnsignedInt;
                hasSuffix = true;
                return true;
            }
            else
                return false;
        }

        // Unsuffixed text takes the first type that parses. "3000000000" fails int but fits uint,
        // so it becomes UnsignedInt with hasSuffix false.
        if (TryParseInt(text))
        {
            type = NumericType.Int;
            return true;
        }
        if (TryParseUInt(text))
        {
            type = NumericType.UnsignedInt;
            return true;
        }

        if (HasUnsignedLongSuffix(text, out suffixLength))
        {
            if (TryParseULong(text.Substring(0, text.Length - suffixLength)))
            {
                type = NumericType.UnsignedLong;
                hasSuffix = true;
                return true;
            }
            else
                return false;
        }

        if (HasLongSuffix(text, out suffixLength))
        {
            if (TryParseLong(text.Substring(0, text.Length - suffixLength)))
            {
                type = NumericType.Long;
                hasSuffix = true;
                return true;
            }
            if (TryParseULong(text.Substring(0, text.Length - suffixLength)))
            {
                type = NumericType.UnsignedLong;
                hasSuffix = true;
                return true;
            }
            else
                return false;
        }

        // Reached for unsuffixed values outside both 32-bit ranges. "-3000000000" fails int and
        // uint and becomes Long, while "10000000000000000000" fits only ulong.
        if (TryParseLong(text))
        {
            type = NumericType.Long;
            return true;
        }
        if (TryParseULong(text))
        {
            type = NumericType.UnsignedLong;
            return true;
        }
        else
            return false;
    }


    /// <summary>
    /// Reports whether an integer literal cannot be stored in targetType, after trimming and
    /// removing outer parentheses. IsInteger classifies the literal, the matching To* method
    /// converts it, and the value is compared with the target's bounds. For example, "300" with
    /// target Byte is Int 300, above 255, so the result is true. Non-integer text gives false, as
    /// do target types not listed for the literal's type. The expression must be non-null because
    /// Trim is called on it.
    /// </summary>
    public static bool IsOutOfRange(string expression, NumericType targetType)
    {
        string literal = ExpressionHelper.RemoveOuterParentheses(expression.Trim());

        NumericType literalType;
        if (IsInteger(literal, out literalType))
        {
            // An Int literal always fits Int, Long and floating targets, so only narrower or
            // unsigned targets are checked.
            if (literalType == NumericType.Int)
            {
                int value = ToInt(literal);
                if (targetType == NumericType.SByte)
                {
                    if (value > 127 || value < -128)
                        return true;
                }
                else if (targetType == NumericType.Byte)
                {
                    if (value > 255 || value < 0)
                        return true;
                }
                else if (targetType == NumericType.Short)
                {
                    if (value > 32767 || value < -32768)
                        return true;
                }
                else if (targetType == NumericType.UnsignedShort)
                {
                    if (value > 65535 || value < 0)
                        return true;
                }
                else if (targetType == NumericType.UnsignedInt || targetType == NumericType.UnsignedLong)
                {
                    // A negative Int value cannot be unsigned, so "-1" with target UnsignedInt is
                    // out of range.
                    if (value < 0)
                        return true;
                }
            }
            else if (literalType == NumericType.UnsignedInt)
            {
                // UnsignedInt literals are never negative, so only upper bounds matter.
                // UnsignedInt, Long and UnsignedLong targets always hold them.
                uint value = ToUInt(literal);
                if (targetType == NumericType.SByte)
                {
                    if (value > 127)
                        return true;
                }
                else if (targetType == NumericType.Byte)
                {
                    if (value > 255)
                        return true;
                }
                else if (targetType == NumericType.Short)
                {
                    if (value > 32767)
                        return true;
                }
                else if (targetType == NumericType.UnsignedShort)
                {
                    if (value > 65535)
                        return true;
                }
                else if (targetType == NumericType.Int)
                {
                    if (value > 2147483647)
                        return true;
                }
            }
            else if (literalType == NumericType.Long)
            {
                // A Long literal is checked against every narrower range. For example,
                // "4294967296" is Long and exceeds the UnsignedInt limit 4294967295.
                long value = ToLong(literal);
                if (targetType == NumericType.SByte)
                {
                    if (value > 127 || value < -128)
                        return true;
                }
                else if (targetType == NumericType.Byte)
                {
                    if (value > 255 || value < 0)
                        return true;
                }
                else if (targetType == NumericType.Short)
                {
                    if (value > 32767 || value < -32768)
                        return true;
                }
                else if (targetType == NumericType.UnsignedShort)
                {
                    if (value > 65535 || value < 0)
                        return true;
                }
                else if (targetType == NumericType.Int)
                {
                    if (value > 2147483647 || value < -2147483648)
                        return true;
                }
                else if (targetType == NumericType.UnsignedInt)
                {
                    if (value > 4294967295 || value < 0)
                        return true;
                }
                else if (targetType == NumericType.Long)
                {
                    if (value < 0 && IsHex(literal))
                        return true;
                }
                else
                    return false;
            }
            else if (literalType == NumericType.UnsignedLong)
            {
                // An UnsignedLong literal is compared only against upper bounds.
                // "10000000000000000000" with target Long exceeds 9223372036854775807 and is out
                // of range.
                ulong value = ToULong(literal);
                if (targetType == NumericType.SByte)
                {
                    if (value > 127)
                        return true;
                }
                else if (targetType == NumericType.Byte)
                {
                    if (value > 255)
                        return true;
                }
                else if (targetType == NumericType.Short)
                {
                    if (value > 32767)
                        return true;
                }
                else if (targetType == NumericType.UnsignedShort)
                {
                    if (value > 65535)
                        return true;
                }
                else if (targetType == NumericType.Int)
                {
                    if (value > 2147483647)
                        return true;
                }
                else if (targetType == NumericType.UnsignedInt)
                {
                    if (value > 4294967295)
                        return true;
                }
                else if (targetType == NumericType.Long)
                {
                    if (value > 9223372036854775807)
                        return true;
                }
                else
                    return false;
            }
        }
        return false;
    }


    /// <summary>
    /// Extends IsOutOfRange to compound expressions. If the whole expression is not an out-of-range
    /// literal, it is split on each character in OperatorChars, in order, and every part is tested
    /// recursively. Any single out-of-range literal makes the result true.
    /// </summary>
    public static bool IsOutOfRangeExpression(string expression, NumericType targetType)
    {
        if (IsOutOfRange(expression, targetType))
            return true;

        string literal = ExpressionHelper.RemoveOuterParentheses(expression.Trim());

        // For "(100 + 300)" with target Byte, the whole text is not an integer and the parentheses
        // are removed. '-' is absent, and splitting on '+' yields "300", which IsOutOfRange flags.
        foreach (char op in OperatorChars)
        {
            // Only a position above zero counts, so a leading sign as in "-5" is not treated as an
            // operator and the literal is not split.
            if (literal.IndexOf(op) > 0)
            {
                string[] parts = CodeStringUtil.Split(literal, op);
                if (parts.Length > 1)
                {
                    for (int i = 0; i < parts.Length; ++i)
                    {
                        // Cancellation ends the scan with false, even if a later part would be out
                        // of range.
                        if (App.CancelRequested)
                            return false;

                        if (IsOutOfRangeExpression(parts[i].Trim(), targetType))
                            return true;
                    }
                }
            }
        }
        return false;
    }


    private static bool TryParseInt(string text)
    {
        int value;
        return TryParseInt(text, out value);
    }
    /// <summary>
    /// Parses after removing digit separators. It first tries a decimal number in the current
    /// culture, then, for text with a 0x, 0X, &amp;H or &amp;h prefix, the hex digits after the
    /// prefix.
    /// </summary>
    private static bool TryParseInt(string text, out int value)
    {
        value = 0;
        text = RemoveDigitSeparators(text);

        // NumberStyles.Any also admits surrounding whitespace, a sign, group separators and a
        // currency symbol as the current culture defines them.
        if (int.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            return true;
        // A hex value with the top bit set parses to a negative int, for example "0xFFFFFFFF" to
        // -1. The value >= 0 test rejects it, so IsInteger moves on and TryParseUInt yields
        // 4294967295.
        if (text.Length > 2 && HasHexPrefix(text) && int.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out value) && value >= 0)
            return true;

        return false;
    }


    private static bool TryParseUInt(string text)
    {
        uint value;
        return TryParseUInt(text, out value);
    }
    /// <summary>
    /// Same steps as TryParseInt, for uint. "4294967295" and "0xFFFFFFFF" succeed, while "-1"
    /// fails.
    /// </summary>
    private static bool TryParseUInt(string text, out uint value)
    {
        value = 0;
        text = RemoveDigitSeparators(text);

        if (uint.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            return true;
        if (text.Length > 2 && HasHexPrefix(text) && uint.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out value) && value >= 0)
            return true;
        return false;
    }


    private static bool TryParseLong(string text)
    {
        long value;
        return TryParseLong(text, out value);
    }
    /// <summary>
    /// Same steps, for long. A hex value with the top bit set becomes negative and is rejected,
    /// which leaves it to TryParseULong.
    /// </summary>
    private static bool TryParseLong(string text, out long value)
    {
        value = 0;
        text = RemoveDigitSeparators(text);

        if (long.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            return true;
        if (text.Length > 2 && HasHexPrefix(text) && long.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out value) && value >= 0)
            return true;
        return false;
    }


    private static bool TryParseULong(string text)
    {
        ulong value;
        return TryParseULong(text, out value);
    }
    /// <summary>
    /// Widest integer parser. With separators removed, "18_446_744_073_709_551_615" parses to
    /// ulong.MaxValue.
    /// </summary>
    private static bool TryParseULong(string text, out ulong value)
    {
        value = 0;
        text = RemoveDigitSeparators(text);

        if (ulong.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            return true;
        if (text.Length > 2 && HasHexPrefix(text) && ulong.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out value) && value >= 0)
            return true;
        return false;
    }


    /// <summary>
    /// Accepts any text TryParseDouble reads, including plain integers and hex. It also accepts
    /// text whose last character is a D or d suffix with a parseable rest, such as "2d".
    /// </summary>
    public static bool IsFloatingPoint(string text)
    {
        if (TryParseDouble(text))
            return true;
        else
            return HasDoubleSuffix(text) && TryParseDouble(text.Substring(0, text.Length - 1));
    }


    /// <summary>
    /// Recognizes both C-style and VB hex prefixes after removing digit separators.
    /// </summary>
    private static bool HasHexPrefix(string text)
    {
        text = RemoveDigitSeparators(text);

        return StringHelper.StartsWithOrdinal(text, "0x") || StringHelper.StartsWithOrdinal(text, "0X") || StringHelper.StartsWithOrdinal(text, "&H") || StringHelper.StartsWithOrdinal(text, "&h");
    }


    /// <summary>
    /// Drops every underscore that is neither the first nor the last character. Null text and text
    /// without '_' are returned unchanged.
    /// </summary>
    private static string RemoveDigitSeparators(string text)
    {
        if (text == null || text.IndexOf('_') == -1)
            return text;

        string result = text;
        // The bound is re-read on each pass because removals shorten the string. "1__2" loses both
        // inner underscores and becomes "12", while "_1" and "1_" keep theirs.
        for (int i = 1; i < result.Length - 1; ++i)
        {
            if (result[i] == '_')
            {
                result = result.Remove(i, 1);
                // Stepping back one re-examines the character that slid into position i, so runs
                // of underscores are removed completely.
                --i;
            }
        }
        return result;
    }


    private static bool TryParseDouble(string text)
    {
        double value;
        return TryParseDouble(text, out value);
    }
    /// <summary>
    /// Tries a current-culture parse first, then the same text with every '.' turned into ',', then
    /// a hex read through long; "0x10" yields 16.0.
    /// </summary>
    private static bool TryParseDouble(string text, out double value)
    {
        value = 0;
        text = RemoveDigitSeparators(text);

        if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            return true;
        // The comma retry lets a dotted literal such as "1.5" parse when the current culture uses
        // a comma as its decimal separator.
        if (text.IndexOf('.') > -1 && double.TryParse(text.Replace('.', ','), NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            return true;
        long hexValue;
        // Hex text goes through long, so it follows long's range and sign; the result is then
        // widened to double.
        if (text.Length > 2 && HasHexPrefix(text) && long.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out hexValue))
        {
            value = hexValue;
            return true;
        }

        return false;
    }


    /// <summary>
    /// True when the last character is D or d and the character before it is neither whitespace nor
    /// a letter. So "2d" qualifies, but "Id" and "x d" do not.
    /// </summary>
    private static bool HasDoubleSuffix(string text)
    {
        if (text.Length > 1)
        {
            if (StringHelper.EndsWithChar(text, 'D') || StringHelper.EndsWithChar(text, 'd'))
            {
                if (!char.IsWhiteSpace(text[text.Length - 2]) && !CharHelper.IsLetter(text[text.Length - 2]))
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Same rule for F or f: "1.5f" qualifies and "Elf" does not.
    /// </summary>
    private static bool HasFloatSuffix(string text)
    {
        if (text.Length > 1)
        {
            if (StringHelper.EndsWithChar(text, 'F') || StringHelper.EndsWithChar(text, 'f'))
            {
                if (!char.IsWhiteSpace(text[text.Length - 2]) && !CharHelper.IsLetter(text[text.Length - 2]))
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Same rule for M or m: "9.99m" qualifies and "Sum" does not.
    /// </summary>
    public static bool HasDecimalSuffix(string text)
    {
        if (text.Length > 1)
        {
            if (StringHelper.EndsWithChar(text, 'M') || StringHelper.EndsWithChar(text, 'm'))
            {
                if (!char.IsWhiteSpace(text[text.Length - 2]) && !CharHelper.IsLetter(text[text.Length - 2]))
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// An L or l counts as a suffix when preceded by a non-letter, or by a letter when the whole
    /// text is hex under the current language. So "0xFFL" qualifies and "10UL" does not;
    /// suffixLength is 1 in both accepted cases.
    /// </summary>
    private static bool HasLongSuffix(string text, out int suffixLength)
    {
        suffixLength = 0;
        if (text.Length > 1)
        {
            if (StringHelper.EndsWithChar(text, 'L') || StringHelper.EndsWithChar(text, 'l'))
            {
                if (!char.IsWhiteSpace(text[text.Length - 2]))
                {
                    if (!CharHelper.IsLetter(text[text.Length - 2]))
                    {
                        suffixLength = 1;
                        return true;
                    }
                    else if (IsHex(text))
                    {
                        suffixLength = 1;
                        return true;
                    }
                }
            }
        }
        return false;
    }


    private static bool HasIntSuffix(string text)
    {
        return false;
    }


    /// <summary>
    /// Accepts a single U or u after a character that is neither whitespace nor a letter. So "10U"
    /// qualifies, "10LU" does not, and suffixLength is then 1.
    /// </summary>
    private static bool HasUnsignedSuffix(string text, out int suffixLength)
    {
        suffixLength = 0;
        if (text.Length > 1)
        {
            if (StringHelper.EndsWithChar(text, 'U') || StringHelper.EndsWithChar(text, 'u'))
            {
                if (!char.IsWhiteSpace(text[text.Length - 2]) && !CharHelper.IsLetter(text[text.Length - 2]))
                {
                    suffixLength = 1;
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Accepts UL, ul, LU or lu after a character that is neither whitespace nor a letter. The text
    /// needs at least three characters: one digit plus the suffix.
    /// </summary>
    private static bool HasUnsignedLongSuffix(string text, out int suffixLength)
    {
        suffixLength = 0;
        if (text.Length > 2)
        {
            if (StringHelper.EndsWithOrdinal(text, "UL") || StringHelper.EndsWithOrdinal(text, "ul") || StringHelper.EndsWithOrdinal(text, "LU") || StringHelper.EndsWithOrdinal(text, "lu"))
            {
                if (!char.IsWhiteSpace(text[text.Length - 3]) && !CharHelper.IsLetter(text[text.Length - 3]))
                {
                    suffixLength = 2;
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// The To* converters share one pattern. Null, empty or whitespace-only text, any parse failure
    /// and any exception all give 0, so a result of 0 cannot tell "0" from invalid input.
    /// DebuggerHidden keeps the debugger from stopping inside.
    /// </summary>
    [DebuggerHidden]
    public static int ToInt(string text)
    {
        try
        {
            if (text == null)
                return 0;

            string trimmed = text.Trim();
            // Trimming comes before suffix removal because the suffix checks look at the last
            // characters; "  10U " becomes "10".
            trimmed = RemoveSuffix(trimmed);
            if (trimmed.Length == 0)
                return 0;

            int value;
            if (TryParseInt(trimmed, out value))
                return value;
        }
        catch
        {
        }
        return 0;
    }


    [DebuggerHidden]
    public static uint ToUInt(string text)
    {
        try
        {
            if (text == null)
                return 0;

            string trimmed = text.Trim();
            trimmed = RemoveSuffix(trimmed);
            if (trimmed.Length == 0)
                return 0;

            uint value;
            if (TryParseUInt(trimmed, out value))
                return value;
        }
        catch
        {
        }
        return 0;
    }


    /// <summary>
    /// A long suffix is removed before parsing, so "5L" gives 5.
    /// </summary>
    [DebuggerHidden]
    public static long ToLong(string text)
    {
        try
        {
            if (text == null)
                return 0;

            string trimmed = text.Trim();
            trimmed = RemoveSuffix(trimmed);
            if (trimmed.Length == 0)
                return 0;

            long value;
            if (TryParseLong(trimmed, out value))
                return value;
        }
        catch
        {
        }
        return 0;
    }


    /// <summary>
    /// The two-character suffix is removed before parsing, so "10UL" gives 10.
    /// </summary>
    [DebuggerHidden]
    public static ulong ToULong(string text)
    {
        try
        {
            if (text == null)
                return 0;

            string trimmed = text.Trim();
            trimmed = RemoveSuffix(trimmed);
            if (trimmed.Length == 0)
                return 0;

            ulong value;
            if (TryParseULong(trimmed, out value))
                return value;
        }
        catch
        {
        }
        return 0;
    }


    /// <summary>
    /// "2.5d" gives 2.5, and hex text such as "0x10" gives 16 through TryParseDouble.
    /// </summary>
    [DebuggerHidden]
    public static double ToDouble(string text)
    {
        try
        {
            if (text == null)
                return 0;

            string trimmed = text.Trim();
            trimmed = RemoveSuffix(trimmed);
            if (trimmed.Length == 0)
                return 0;

            double value;
            if (TryParseDouble(trimmed, out value))
                return value;
        }
        catch
        {
        }
        return 0;
    }


    /// <summary>
    /// Strips at most one suffix, testing in the order unsigned, unsigned-long, long, then float,
    /// double and decimal. "10UL" becomes "10" and "2.5m" becomes "2.5".
    /// </summary>
    private static string RemoveSuffix(string text)
    {
        int suffixLength;

        if (HasUnsignedSuffix(text, out suffixLength))
            return text.Substring(0, text.Length - suffixLength);

        if (HasIntSuffix(text))
            return text.Substring(0, text.Length - 1);

        if (HasUnsignedLongSuffix(text, out suffixLength))
            return text.Substring(0, text.Length - suffixLength);

        if (HasLongSuffix(text, out suffixLength))
            return text.Substring(0, text.Length - suffixLength);

        // F and D are hex digits, so after a 0x or &H prefix the float, double and decimal checks
        // are skipped and "0x1F" stays whole.
        if (!HasHexPrefix(text))
        {
            if (HasFloatSuffix(text))
                return text.Substring(0, text.Length - 1);
            if (HasDoubleSuffix(text))
                return text.Substring(0, text.Length - 1);
            if (HasDecimalSuffix(text))
                return text.Substring(0, text.Length - 1);
        }
        return text;
    }


    /// <summary>
    /// Rewrites each numeric suffix oldSuffix in code to newSuffix; for example "x = 2.5f;" with
    /// oldSuffix "f" and newSuffix "D" becomes "x = 2.5D;". Each occurrence is found as a digit
    /// followed by oldSuffix, and GetTrailingNumber recovers the number ending at that digit. The
    /// replacement is made only when that number stands apart from an identifier. Cancellation
    /// keeps the edits made so far.
    /// </summary>
    public static void ReplaceSuffix(ref string code, string oldSuffix, string newSuffix)
    {
        // HexDigitChars holds only lowercase letters, so the uppercase form is tested too. A digit
        // with neither form in code is skipped without searching.
        foreach (char digit in HexDigitChars)
        {
            if (code.IndexOf(digit) != -1 || code.IndexOf(char.ToUpper(digit)) != -1)
            {
                string search = digit.ToString() + oldSuffix;
                int index = -1;
                // Each search restarts one past the last hit's digit, so occurrences are visited
                // left to right and a skipped hit cannot repeat forever.
                while ((index = CodeStringUtil.IndexOf(code, search, index + 1, true, false)) > -1)
                {
                    if (App.CancelRequested)
                        return;

                    if (oldSuffix == "U" && (index + 2 < code.Length && (char.ToUpper(code[index + 2]) == 'L' || char.ToUpper(code[index + 2]) == 'I')))
                        continue;

                    // The number is taken from the text up to and including the digit, and start
                    // marks where it begins in code.
                    string number = GetTrailingNumber(code.Substring(0, index + 1));
                    int start = index + 1 - number.Length;

                    if (start > 0 && code[start - 1] != '_')
                    {
                        bool isLetterBefore = CharHelper.IsLetter(code[start - 1]);
                        bool isVbHex = StringHelper.StartsWithOrdinal(number, "&H");

                        // In a VB hex literal a suffix starting with a hex digit is really one of
                        // the digits, like the D in "&H1D", so such hits are skipped.
                        if (!isVbHex || HexDigits.IndexOf(oldSuffix[0]) <= -1)
                        {
                            // Outside VB hex, a number directly after a letter is treated as the
                            // tail of an identifier, such as the 5 in "v5f". It is left alone
                            // unless it begins with a sign.
                            if (isVbHex || !isLetterBefore || code[start] == '-' || code[start] == '+')
                            {
                                CodeStringUtil.ReplaceRange(ref code, index + 1, oldSuffix.Length, newSuffix);

                                // After a new D suffix, a sign that directly follows gets a space
                                // before it, so "1f+2" becomes "1D +2".
                                if (newSuffix == "D" && index + 2 < code.Length)
                                {
                                    if (code[index + 2] == '-' || code[index + 2] == '+')
                                        code = code.Insert(index + 2, " ");
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Returns text for the expression minus one, folding the change into a literal or a trailing
    /// constant where it can. "10" gives "9", "n - 2" gives "n - 3", "n + 1" gives "n" and "n + 3"
    /// gives "n + 2". Any other expression gets " - 1" appended, wrapped in parentheses when
    /// ExpressionHelper.NeedsParentheses says so.
    /// </summary>
    public static string SubtractOne(string expression)
    {
        expression = expression.Trim();

        NumericType type;
        if (IsInteger(expression, out type))
        {
            if (type == NumericType.Int)
            {
                int intValue = ToInt(expression);
                return (intValue - 1).ToString();
            }
            if (type == NumericType.UnsignedInt)
            {
                uint uintValue = ToUInt(expression) - 1;
                return uintValue.ToString();
            }
            if (type == NumericType.Long)
            {
                long longValue = ToLong(expression) - 1;
                return longValue.ToString();
            }
            if (type == NumericType.UnsignedLong)
            {
                ulong ulongValue = ToULong(expression) - 1;
                return ulongValue.ToString();
            }
            int otherValue = ToInt(expression) - 1;
            return otherValue.ToString();
        }

        // Only the text after the last minus is examined, and it must read as a positive int. In
        // "a - b" the term b gives 0, so the code falls through to the later cases and ends in the
        // generic fallback.
        int minusIndex = expression.LastIndexOf('-');
        if (minusIndex > -1 && minusIndex != expression.Length - 1)
        {
            string subtrahendText = expression.Substring(minusIndex + 1).Trim();
            int subtrahend = ToInt(subtrahendText);
            // The final subtrahend grows by one, so "n - 2" becomes "n - 3". TrimEnd with an empty
            // array trims whitespace, so the spacing around the new minus is normalized.
            if (subtrahend > 0)
                return expression.Substring(0, minusIndex).TrimEnd(new char[] { }) + " - " + (subtrahend + 1).ToString();
        }

        // A trailing positive addend absorbs the change: "n + 3" becomes "n + 2", and "n + 1"
        // drops the addend entirely.
        int plusIndex = expression.LastIndexOf('+');
        if (plusIndex > -1 && plusIndex != expression.Length - 1)
        {
            string addendText = expression.Substring(plusIndex + 1).Trim();
            int addend = ToInt(addendText);
            if (addend > 0)
            {
                if (addend == 1)
                    return expression.Substring(0, plusIndex).TrimEnd(new char[] { });

                return expression.Substring(0, plusIndex).TrimEnd(new char[] { }) + " + " + (addend - 1).ToString();
            }
        }

        if (ExpressionHelper.NeedsParentheses(expression))
            return "(" + expression + ") - 1";

        return expression + " - 1";
    }
    


    /// <summary>
    /// Mirror of SubtractOne, for plus one. "9" gives "10", "n - 1" gives "n", "n - 3" gives "n -
    /// 2" and "n + 2" gives "n + 3". Other expressions get " + 1" appended, parenthesized when
    /// ExpressionHelper.NeedsParentheses requires it.
    /// </summary>
    public static string AddOne(string expression)
    {
        expression = expression.Trim();

        NumericType type;
        if (IsInteger(expression, out type))
        {
            if (type == NumericType.Int)
            {
                int intValue = ToInt(expression);
                return (intValue + 1).ToString();
            }
            if (type == NumericType.UnsignedInt)
            {
                uint uintValue = ToUInt(expression) + 1;
                return uintValue.ToString();
            }
            if (type == NumericType.Long)
            {
                long longValue = ToLong(expression) + 1;
                return longValue.ToString();
            }
            if (type == NumericType.UnsignedLong)
            {
                ulong ulongValue = ToULong(expression) + 1;
                return ulongValue.ToString();
            }
            int otherValue = ToInt(expression) + 1;
            return otherValue.ToString();
        }

        // The minus case is tried before the plus case, so in "a + 2 - 3" the final "- 3" becomes
        // "- 2".
        int minusIndex = expression.LastIndexOf('-');
        if (minusIndex > -1 && minusIndex != expression.Length - 1)
        {
            string subtrahendText = expression.Substring(minusIndex + 1).Trim();
            int subtrahend = ToInt(subtrahendText);
            if (subtrahend > 0)
            {
                if (subtrahend == 1)
                    return expression.Substring(0, minusIndex).TrimEnd(new char[] { });

                return expression.Substring(0, minusIndex).TrimEnd(new char[] { }) + " - " + (subtrahend - 1).ToString();
            }
        }

        // A positive trailing addend grows by one. An addend that does not read as a positive int,
        // as in "a + b", leaves the expression to the fallback.
        int plusIndex = expression.LastIndexOf('+');
        if (plusIndex > -1 && plusIndex != expression.Length - 1)
        {
            string addendText = expression.Substring(plusIndex + 1).Trim();
            int addend = ToInt(addendText);
            if (addend > 0)
                return expression.Substring(0, plusIndex).TrimEnd(new char[] { }) + " + " + (addend + 1).ToString();
        }

        if (ExpressionHelper.NeedsParentheses(expression))
            return "(" + expression + ") + 1";

        return expression + " + 1";
    }


    /// <summary>
    /// Dispatches on App.SourceLanguage: VB source uses the &amp;H form, and every other language
    /// uses the 0x form.
    /// </summary>
    public static bool IsHex(string text)
    {
        if (App.SourceLanguage == CodeLanguage.VbCode)
            return IsVbHex(text);
        return IsCStyleHex(text);
    }


    /// <summary>
    /// C# source never counts as octal. VB uses the &amp;O form, and other languages use the
    /// C-style digit test.
    /// </summary>
    public static bool IsOctal(string text)
    {
        if (App.SourceLanguage == CodeLanguage.VbCode)
            return IsVbOctal(text);
        if (App.SourceLanguage == CodeLanguage.CSharpCode)
            return false;

        return IsCStyleOctal(text);
    }


    /// <summary>
    /// VB uses the &amp;B form. Other languages use IsCStyleBinary, which checks the digits alone.
    /// </summary>
    public static bool IsBinary(string text)
    {
        if (App.SourceLanguage == CodeLanguage.VbCode)
            return IsVbBinary(text);
        return IsCStyleBinary(text);
    }


    /// <summary>
    /// Removes one integer suffix, checking longer forms first so that "ULL" is not cut to "UL" and
    /// "LL" not to "L". For example, "10ULL" becomes "10" and "&amp;HFFUI" becomes "&amp;HFF". Text
    /// with no listed suffix is unchanged.
    /// </summary>
    public static void RemoveIntegerSuffix(ref string text)
    {
        if (CodeStringUtil.EndsWithText(text, "ULL", true, false))
        {
            text = text.Remove(text.Length - 3);
        }
        else if (CodeStringUtil.EndsWithText(text, "LU", true, false))
        {
            text = text.Remove(text.Length - 2);
        }
        else if (CodeStringUtil.EndsWithText(text, "UL", true, false))
        {
            text = text.Remove(text.Length - 2);
        }
        else if (CodeStringUtil.EndsWithText(text, "UI", true, false))
        {
            text = text.Remove(text.Length - 2);
        }
        else if (CodeStringUtil.EndsWithText(text, "US", true, false))
        {
            text = text.Remove(text.Length - 2);
        }
        else if (CodeStringUtil.EndsWithText(text, "LL", true, false))
        {
            text = text.Remove(text.Length - 2);
        }
        else if (CodeStringUtil.EndsWithText(text, "L", true, false))
        {
            text = text.Remove(text.Length - 1);
        }
        else if (CodeStringUtil.EndsWithText(text, "U", true, false))
        {
            text = text.Remove(text.Length - 1);
        }
        else if (CodeStringUtil.EndsWithText(text, "I", true, false))
        {
            text = text.Remove(text.Length - 1);
        }
    }


    /// <summary>
    /// Digit sets used by the classifiers and the length scanners. HexDigits lists both letter
    /// cases.
    /// </summary>
    public static string HexDigits => "0123456789abcdefABCDEF";
    public static string OctalDigits => "01234567";
    public static string BinaryDigits => "01";


    /// <summary>
    /// True for '0' through '7'; '8' and '9' are the only digits excluded.
    /// </summary>
    public static bool IsOctalDigit(char ch)
    {
        return char.IsDigit(ch) && ch != '8' && ch != '9';
    }


    /// <summary>
    /// Decides whether the sign at index is unary, as in "x = -5", rather than binary, as in "a-5".
    /// The sign must be followed by a digit and must not be preceded by '.', '_', a digit or a
    /// letter. index must be at least 1 because code[index - 1] is read.
    /// </summary>
    public static bool IsUnarySign(string code, int index)
    {
        if (index < code.Length - 1 && code[index - 1] != '.' && code[index - 1] != '_' && char.IsDigit(code[index + 1]) && !char.IsDigit(code[index - 1]) && !CharHelper.IsLetter(code[index - 1]))
        {
            // When the sign follows another sign, as in "a - -5", it is unary unless the text
            // before it ends in an exponent marker such as "e+".
            char previous = CodeStringUtil.PreviousNonSpaceChar(code, index - 1);
            if (previous == '+' || previous == '-')
            {
                string before = code.Substring(0, index).TrimEnd(new char[] { });
                if (!StringHelper.EndsWithOrdinal(before, "e+") && !StringHelper.EndsWithOrdinal(before, "E+") && !StringHelper.EndsWithOrdinal(before, "e-") && !StringHelper.EndsWithOrdinal(before, "E-"))
                    return true;
            }
            else
                return true;
        }
        return false;
    }


    /// <summary>
    /// VB hex needs &amp;H or &amp;h and at least one more character. After the integer suffix and
    /// digit separators are removed, everything past the prefix must be a hex digit, so
    /// "&amp;HFF_FFUI" is accepted.
    /// </summary>
    public static bool IsVbHex(string text)
    {
        if (text.Length > 2)
        {
            if (StringHelper.StartsWithOrdinal(text, "&h") || StringHelper.StartsWithOrdinal(text, "&H"))
            {
                RemoveIntegerSuffix(ref text);
                text = RemoveDigitSeparators(text);
                if (CodeStringUtil.ContainsCharsOutside(text.Substring(2), HexDigits))
                    return false;
                else
                    return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Same steps with the &amp;O prefix and the digits 0 to 7; "&amp;O17" is accepted and
    /// "&amp;O18" is not.
    /// </summary>
    public static bool IsVbOctal(string text)
    {
        if (text.Length > 2)
        {
            if (StringHelper.StartsWithOrdinal(text, "&o") || StringHelper.StartsWithOrdinal(text, "&O"))
            {
                RemoveIntegerSuffix(ref text);
                text = RemoveDigitSeparators(text);
                if (CodeStringUtil.ContainsCharsOutside(text.Substring(2), OctalDigits))
                    return false;
                else
                    return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Same steps with the &amp;B prefix and the digits 0 and 1, so "&amp;B1010" is accepted.
    /// </summary>
    public static bool IsVbBinary(string text)
    {
        if (text.Length > 2)
        {
            if (StringHelper.StartsWithOrdinal(text, "&b") || StringHelper.StartsWithOrdinal(text, "&B"))
            {
                RemoveIntegerSuffix(ref text);
                text = RemoveDigitSeparators(text);
                if (CodeStringUtil.ContainsCharsOutside(text.Substring(2), BinaryDigits))
                    return false;
                else
                    return true;
            }
        }
        return false;
    }


    /// <summary>
    /// C-style hex needs a 0x or 0X prefix, followed only by hex digits once a suffix such as L or
    /// UL and any separators are removed. "0xFFUL" is accepted.
    /// </summary>
    public static bool IsCStyleHex(string text)
    {
        if (text.Length > 2)
        {
            if (StringHelper.StartsWithOrdinal(text, "0x") || StringHelper.StartsWithOrdinal(text, "0X"))
            {
                RemoveIntegerSuffix(ref text);
                text = RemoveDigitSeparators(text);
                if (CodeStringUtil.ContainsCharsOutside(text.Substring(2), HexDigits))
                    return false;
                else
                    return true;
            }
        }
        return false;
    }


    /// <summary>
    /// C-style octal test. After the integer suffix and separators are removed, the text must be
    /// one to three characters drawn from 0 to 7, and not "0" alone. "017" is accepted, "0177"
    /// fails the length limit and "08" fails the digit test.
    /// </summary>
    public static bool IsCStyleOctal(string text)
    {
        if (text.Length > 0)
        {
            RemoveIntegerSuffix(ref text);

            if (text.Length == 0)
                return false;
            if (text == "0")
                return false;

            text = RemoveDigitSeparators(text);
            if (text.Length > 3)
                return false;
            if (CodeStringUtil.ContainsCharsOutside(text, OctalDigits))
                return false;
            else
                return true;
        }
        return false;
    }


    /// <summary>
    /// C-style binary test on the digits alone. After the suffix and separators are removed, only 0
    /// and 1 may remain, and "0" alone is rejected, so "101" is accepted.
    /// </summary>
    public static bool IsCStyleBinary(string text)
    {
        if (text.Length > 0)
        {
            RemoveIntegerSuffix(ref text);

            if (text.Length == 0)
                return false;
            if (text == "0")
                return false;

            text = RemoveDigitSeparators(text);
            if (CodeStringUtil.ContainsCharsOutside(text, BinaryDigits))
                return false;
            else
                return true;
        }
        return false;
    }


    /// <summary>
    /// Counts the hex digits and underscores that follow position start, stopping at the first
    /// other character. With code "0x1F_0 " and start 1, the run "1F_0" gives 4. When no other
    /// character follows, the count runs to the end of code.
    /// </summary>
    public static int GetHexDigitCount(string code, int start)
    {
        for (int i = start + 1; i < code.Length; ++i)
        {
            if (HexDigits.IndexOf(code[i]) == -1 && code[i] != '_')
            {
                return i - start - 1;
            }
        }
        return code.Length - start - 1;
    }


    /// <summary>
    /// Infers the type of an integer literal. It first checks for a language-specific suffix,
    /// setting hasSuffix; otherwise it uses the magnitude of a long hex literal, and anything else
    /// defaults to Int.
    /// </summary>
    public static NumericType GetLiteralType(string literal, CodeLanguage language, out bool hasSuffix)
    {
        hasSuffix = false;

        // For C++, ULL and LL map to the 64-bit types, while UL, LU and a lone L map to
        // UnsignedInt and Int. ULL is tested before LL because it also ends in LL.
        if (language == CodeLanguage.CPlusCode)
        {
            if (CodeStringUtil.EndsWithText(literal, "ULL", true, false))
            {
                hasSuffix = true;
                return NumericType.UnsignedLong;
            }
            else if (CodeStringUtil.EndsWithText(literal, "LL", true, false))
            {
                hasSuffix = true;
                return NumericType.Long;
            }
            else if (CodeStringUtil.EndsWithText(literal, "UL", true, false) || CodeStringUtil.EndsWithText(literal, "LU", true, false))
            {
                hasSuffix = true;
                return NumericType.UnsignedInt;
            }
            else if (CodeStringUtil.EndsWithText(literal, "L", true, false))
            {
                hasSuffix = true;
                // A hex literal with L becomes UnsignedInt when its value exceeds int.MaxValue, as
                // in "0xFFFFFFFFL"; otherwise it is Int.
                if (StringHelper.StartsWithOrdinal(literal, "0x") || StringHelper.StartsWithOrdinal(literal, "0X"))
                {
                    literal = literal.Substring(0, literal.Length - 1);
                    literal = literal.Substring(2);
                    ulong value = Convert.ToUInt64(literal, 16);
                    if (value > 2147483647)
                        return NumericType.UnsignedInt;
                }
                return NumericType.Int;
            }
        }
        else if (language == CodeLanguage.CSharpCode)
        {
            // For C#, UL and LU are checked before the single letters, so "10UL" is not read as a
            // lone L or U.
            if (CodeStringUtil.EndsWithText(literal, "UL", true, false) || CodeStringUtil.EndsWithText(literal, "LU", true, false))
            {
                hasSuffix = true;
                return NumericType.UnsignedLong;
            }
            else if (CodeStringUtil.EndsWithText(literal, "L", true, false))
            {
                hasSuffix = true;
                return NumericType.Long;
            }
            else if (CodeStringUtil.EndsWithText(literal, "U", true, false))
            {
                hasSuffix = true;
                return NumericType.UnsignedInt;
            }
        }
        else if (language == CodeLanguage.VbCode)
        {
            if (CodeStringUtil.EndsWithText(literal, "UB", true, false))
            {
                hasSuffix = true;
                return NumericType.Byte;
            }
            else if (CodeStringUtil.EndsWithText(literal, "SB", true, false))
            {
                hasSuffix = true;
                return NumericType.SByte;
            }
            else if (CodeStringUtil.EndsWithText(literal, "UL", true, false))
            {
                hasSuffix = true;
                return NumericType.UnsignedLong;
            }
            else if (CodeStringUtil.EndsWithText(literal, "L", true, false))
            {
                hasSuffix = true;
                return NumericType.Long;
            }
            else if (CodeStringUtil.EndsWithText(literal, "UI", true, false))
            {
                hasSuffix = true;
                return NumericType.UnsignedInt;
            }
            else if (CodeStringUtil.EndsWithText(literal, "I", true, false))
            {
                hasSuffix = true;
                return NumericType.Int;
            }
        }
        else if (language == CodeLanguage.JavaCode)
        {
            // Only an L suffix is recognized for Java.
            if (CodeStringUtil.EndsWithText(literal, "L", true, false))
            {
                hasSuffix = true;
                return NumericType.Long;
            }
        }

        // Unsuffixed literals of ten or more characters are read as base 16 after any prefix is
        // removed. Ten characters is "0x" plus eight digits, the shortest prefixed form that can
        // exceed int.MaxValue. The smallest type above int that holds the value is chosen:
        // "0xFFFFFFFF" is UnsignedInt and "0x100000000" is Long. Shorter literals, and text that
        // fails to parse, fall through to Int.
        try
        {
            if (literal.Length >= 10)
            {
                if (StringHelper.StartsWithOrdinal(literal, "0x") || StringHelper.StartsWithOrdinal(literal, "0X") || StringHelper.StartsWithOrdinal(literal, "&H") || StringHelper.StartsWithOrdinal(literal, "&h"))
                    literal = literal.Substring(2);
                ulong value = Convert.ToUInt64(literal, 16);
                if (value > 2147483647)
                {
                    if (value <= 4294967295)
                        return NumericType.UnsignedInt;
                    if (value <= 9223372036854775807)
                        return NumericType.Long;
                    if (value <= 18446744073709551615)
                        return NumericType.UnsignedLong;
                }
            }
        }
        catch
        {
        }
        return NumericType.Int;
    }


    /// <summary>
    /// Returns the length of the C-style hex literal at the start of code, including any letters
    /// that follow the digits as a suffix. It returns 0 when code does not start with 0x or 0X. For
    /// "0xFFul + 1" the digits stop at 'u' and the suffix "ul" adds two, giving 6.
    /// </summary>
    public static int GetCStyleHexLength(string code)
    {
        if (StringHelper.StartsWithOrdinal(code, "0X") || StringHelper.StartsWithOrdinal(code, "0x"))
        {
            for (int i = 2; i < code.Length; ++i)
            {
                if (HexDigits.IndexOf(code[i]) == -1 && code[i] != '_')
                {
                    // Every letter after the digits is counted as suffix; the first non-letter
                    // ends the literal.
                    int suffixLength = 0;
                    for (int j = i; j < code.Length; ++j)
                    {
                        if (!CharHelper.IsLetter(code[j]))
                            break;
                        ++suffixLength;
                    }
                    return i + suffixLength;
                }
            }
            return code.Length;
        }
        else
            return 0;
    }


    /// <summary>
    /// Returns the length of the VB hex literal at the start of code, or 0 when there is none. The
    /// prefix needs at least one hex digit, and underscores may appear among the digits. The
    /// literal may end in a '&amp;' type character or in letters that IsIntegerSuffix accepts. For
    /// "&amp;HFFUI)" the result is 6; "&amp;HFFX" and "&amp;H)" give 0.
    /// </summary>
    public static int GetVbHexLength(string code)
    {
        if (StringHelper.StartsWithOrdinal(code, "&H") || StringHelper.StartsWithOrdinal(code, "&h"))
        {
            int digitCount = 0;
            for (int i = 2; i < code.Length; ++i)
            {
                if (HexDigits.IndexOf(code[i]) > -1)
                {
                    ++digitCount;
                }
                else if (code[i] != '_')
                {
                    if (digitCount == 0)
                        return 0;
                    // The '&' type character is part of the literal, so "&HFF&" measures 5.
                    if (code[i] == '&')
                        return i + 1;

                    string suffix = "";
                    int suffixLength = 0;
                    for (int j = i; j < code.Length; ++j)
                    {
                        if (!CharHelper.IsLetter(code[j]))
                            break;
                        ++suffixLength;
                        suffix += code[j];
                    }
                    if (suffix.Length == 0)
                        return i;
                    // Unknown trailing letters mean the text is not a literal, so the scan returns
                    // 0 rather than a shorter length.
                    if (IsIntegerSuffix(suffix))
                        return i + suffixLength;
                    else
                        return 0;
                }
            }
            if (digitCount == 0)
                return 0;

            return code.Length;
        }
        else
            return 0;
    }


    /// <summary>
    /// Same scan with the &amp;O prefix and the digits 0 to 7. "&amp;O17UL" measures 6, and
    /// "&amp;O8" gives 0 because no octal digit comes before the 8.
    /// </summary>
    public static int GetVbOctalLength(string code)
    {
        if (StringHelper.StartsWithOrdinal(code, "&O") || StringHelper.StartsWithOrdinal(code, "&o"))
        {
            int digitCount = 0;
            for (int i = 2; i < code.Length; ++i)
            {
                if (OctalDigits.IndexOf(code[i]) > -1)
                {
                    ++digitCount;
                }
                else if (code[i] != '_')
                {
                    if (digitCount == 0)
                        return 0;
                    if (code[i] == '&')
                        return i + 1;

                    string suffix = "";
                    int suffixLength = 0;
                    for (int j = i; j < code.Length; ++j)
                    {
                        if (!CharHelper.IsLetter(code[j]))
                            break;
                        ++suffixLength;
                        suffix += code[j];
                    }
                    if (suffix.Length == 0)
                        return i;
                    if (IsIntegerSuffix(suffix))
                        return i + suffixLength;
                    else
                        return 0;
                }
            }
            if (digitCount == 0)
                return 0;

            return code.Length;
        }
        else
            return 0;
    }


    /// <summary>
    /// Same scan with the &amp;B prefix and the digits 0 and 1. "&amp;B101" measures 5, and
    /// "&amp;B102" measures 4 because the 2 is not a letter and ends the literal without a suffix.
    /// </summary>
    public static int GetVbBinaryLength(string code)
    {
        if (StringHelper.StartsWithOrdinal(code, "&B") || StringHelper.StartsWithOrdinal(code, "&b"))
        {
            int digitCount = 0;
            for (int i = 2; i < code.Length; ++i)
            {
                if (code[i] == '0' || code[i] == '1')
                {
                    ++digitCount;
                }
                else if (code[i] != '_')
                {
                    if (digitCount == 0)
                        return 0;
                    if (code[i] == '&')
                        return i + 1;

                    string suffix = "";
                    int suffixLength = 0;
                    for (int j = i; j < code.Length; ++j)
                    {
                        if (!CharHelper.IsLetter(code[j]))
                            break;
                        ++suffixLength;
                        suffix += code[j];
                    }
                    if (suffix.Length == 0)
                        return i;
                    if (IsIntegerSuffix(suffix))
                        return i + suffixLength;
                    else
                        return 0;
                }
            }
            if (digitCount == 0)
                return 0;

            return code.Length;
        }
        else
            return 0;
    }


    /// <summary>
    /// Case-insensitive check against the integer suffixes the VB length scanners accept, including
    /// the LL, ULL and LU forms.
    /// </summary>
    private static bool IsIntegerSuffix(string suffix)
    {
        switch (suffix.ToUpper())
        {
            case "I":
            case "L":
            case "S":
            case "U":
            case "UI":
            case "UL":
            case "LU":
            case "US":
            case "ULL":
            case "LL":
                {
                    return true;
                }
            default:
                {
                    return false;
                }
        }
    }


    /// <summary>
    /// True for any character char.IsDigit accepts and for the letters a to f in either case.
    /// </summary>
    public static bool IsHexDigit(char ch)
    {
        if (char.IsDigit(ch))
            return true;
        return IsHexLetter(ch);
    }


    public static bool IsHexLetter(char ch)
    {
        char letter = ch;
        switch (letter)
        {
            case 'A':
            case 'B':
            case 'C':
            case 'D':
            case 'E':
            case 'F':
            case 'a':
            case 'b':
            case 'c':
            case 'd':
            case 'e':
            case 'f':
                {
                    return true;
                }
        }
        return false;
    }


    /// <summary>
    /// Returns the numeric literal at the start of code, with its sign, decimal point, separators,
    /// exponent and letter suffix. It returns "" when code does not start with a digit, '.' or '-'.
    /// For "-1.5e-3f)" the scan passes the exponent "e-" and the suffix "f" and returns "-1.5e-3f".
    /// Text made only of number characters is returned whole.
    /// </summary>
    public static string GetLeadingNumber(string code)
    {
        bool isNegative;
        if (code.Length > 0 && code[0] == '-')
            isNegative = true;
        else
            isNegative = false;

        for (int i = 0; i < code.Length; ++i)
        {
            if (!char.IsDigit(code[i]) && code[i] != '.')
            {
                // A leading '-', and a single space right after it as in "- 5", are both kept as
                // part of the number.
                if (i != 0 || !isNegative)
                {
                    if (i != 1 || !isNegative || code[1] != ' ')
                    {
                        if (i == 0)
                            return "";

                        if (code[i] != '_')
                        {
                            if (CharHelper.IsLetter(code[i]))
                            {
                                if (i + 1 < code.Length)
                                {
                                    if (char.IsDigit(code[i + 1]) || code[i + 1] == '+' || code[i + 1] == '-')
                                    {
                                        // An e or E followed by a digit or a sign is an exponent.
                                        // Both characters are skipped so the sign is not taken as
                                        // an operator.
                                        if (code[i] == 'E' || code[i] == 'e')
                                        {
                                            ++i;
                                            continue;
                                        }
                                    }
                                }
                                // A letter right after a decimal point is a member access such as
                                // "5.ToString", so the number ends before the point and "5" is
                                // returned.
                                if (code[i - 1] == '.')
                                    return code.Substring(0, i - 1);

                                // Otherwise the run of letters is a suffix and all of it is kept:
                                // "10UL + x" gives "10UL".
                                int suffixLength = 1;
                                for (int j = i + 1; j < code.Length; ++j)
                                {
                                    if (!CharHelper.IsLetter(code[j]))
                                        break;
                                    ++suffixLength;
                                }
                                return code.Substring(0, i + suffixLength);
                            }
                            else
                                return code.Substring(0, i);
                        }
                    }
                }
            }
        }
        return code;
    }


    /// <summary>
    /// Returns the numeric literal at the end of code by scanning backwards over digits, '.', '-',
    /// underscores, exponent pairs and a "- " sign gap. "a + 12" gives "12", "x = -5" gives "-5",
    /// "y = &amp;HFF" gives "&amp;HFF" and "n = 0b101" gives "0b101". Text made only of such
    /// characters is returned whole.
    /// </summary>
    public static string GetTrailingNumber(string code)
    {
        bool inHexDigits = false;
        int hexStart = 0;
        for (int i = code.Length - 1; i > -1; --i)
        {
            if (i > 0)
            {
                // A digit or sign right after e or E is an exponent, and the pair is stepped over
                // so "1.5e3" stays whole.
                if (code[i - 1] == 'E' || code[i - 1] == 'e')
                {
                    if (char.IsDigit(code[i]) || code[i] == '+' || code[i] == '-')
                    {
                        --i;
                        continue;
                    }
                }
            }

            if (!char.IsDigit(code[i]) && code[i] != '.' && code[i] != '-')
            {
                // A space preceded by '-' is kept, so a sign separated from the number by one
                // space stays with it.
                if (i == 0 || code.Substring(i - 1, 2) != "- ")
                {
                    if (i >= code.Length - 1 || code[i] != '_')
                    {
                        // Once a hex letter has been seen, the scan is in hex mode. An &H prefix
                        // returns the whole VB hex literal, further hex digits are passed over,
                        // and any other character ends the scan, returning the text after the hex
                        // letter that started hex mode.
                        if (inHexDigits)
                        {
                            if (code[i] == 'H' || code[i] == 'h')
                            {
                                if (i > 0 && code[i - 1] == '&')
                                    return code.Substring(i - 1);
                            }
                            else if (!IsHexDigit(code[i]))
                                return code.Substring(hexStart + 1);
                        }
                        else
                        {
                            if (i != code.Length - 1)
                            {
                                // A b or B followed by a binary digit marks a binary prefix. "&B"
                                // is taken, and so is "0b" unless the 0 itself follows a hex
                                // digit.
                                if (code[i] == 'b' || code[i] == 'B')
                                {
                                    if (code[i + 1] == '0' || code[i + 1] == '1')
                                    {
                                        if (i > 0 && code[i - 1] == '&')
                                            return code.Substring(i - 1);
                                        if (i > 0 && code[i - 1] == '0')
                                        {
                                            if (i - 1 == 0 || !IsHexDigit(code[i - 2]))
                                                return code.Substring(i - 1);
                                        }
                                    }
                                }
                            }
                            if (IsHexLetter(code[i]))
                            {
                                inHexDigits = true;
                                hexStart = i;
                            }
                            else if (code[i] == 'H' || code[i] == 'h')
                            {
                                if (i > 0 && code[i - 1] == '&')
                                    return code.Substring(i - 1);
                            }
                        }

                        // Outside hex mode, any other character ends the number, which is the text
                        // after it. When that character is the last one, no number is present and
                        // "" is returned.
                        if (!inHexDigits)
                        {
                            if (i == code.Length - 1)
                                return "";

                            return code.Substring(i + 1);
                        }
                    }
                }
            }
        }
        return code;
    }
    /// <summary>
    /// The operators IsOutOfRangeExpression splits on, tried in this order with '-' first.
    /// </summary>
    private static readonly char[] OperatorChars = new char[] { '-', '+', '/', '*', '|', '&' };
    /// <summary>
    /// The digits ReplaceSuffix looks for in front of a suffix. Only lowercase letters appear here
    /// because ReplaceSuffix also tests the uppercase form.
    /// </summary>
    private static readonly char[] HexDigitChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f' };
}
