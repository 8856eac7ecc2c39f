using System;
using System.Collections.Generic;
using System.Diagnostics;

internal static partial class StringFunctions
{
	/// <summary>
	/// LineFeed and CarriageReturn are chars rather than strings so they can go straight into
	/// String.Split and IndexOf(char), as SplitLines does.
	/// </summary>
	public const char LineFeed = '\n';
	public const char CarriageReturn = '\r';
	public const string Tab = "\t";
	public const string Quote = "\"";
	/// <summary>
	/// NewLine is always the two-character CR LF pair built in the static constructor, whatever the
	/// platform. CollapseDoubleSpaces uses it to find where the first line of a multi-line text
	/// ends.
	/// </summary>
	public static readonly string NewLine;
	/// <summary>
	/// Characters that end a word or identifier. IsWholeWord, LeadingIdentifier and
	/// TrailingIdentifier test membership with IndexOf. The two identifier methods make an
	/// exception for '.', so qualified names stay whole.
	/// </summary>
	private const string Delimiters = "\n\r\t {}[]().=,/<>+*-;:\"~^|?'!&%";
	// ===================================
	private static string storedText = "";
	/// <summary>
	/// Set to true by the StoredText setter on every assignment, including null or empty values.
	/// </summary>
	private static bool storedTextSet = false;
	/// <summary>
	/// Runs once before the class is first used, so NewLine is filled in before any method reads
	/// it.
	/// </summary>
	static StringFunctions()
	{
	char carriageReturn = '\r';
	NewLine = string.Concat(carriageReturn.ToString(), LineFeed.ToString());
	}
	// ===================================
	[DebuggerStepThrough]
	public static string LeadingWhitespace(string text)
	{
		// Scans from the left and stops at the first character that is neither a space nor a tab.
		// For "\t  x = 1" the loop stops at i = 3 and returns the three-character prefix. Other
		// whitespace, such as '\r', counts as content.
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] != ' ' && text[i] != '\t')
			{
				return text.Substring(0, i);
			}
		}
		// Reached when the text is empty or made only of spaces and tabs, so an all-blank line
		// yields "" rather than the whole line.
		return "";
	}
	// ===================================
	public static string StoredText
	{
		get
		{
			return storedText;
		}
		set
		{
			// The setter stores the value as given and also records through storedTextSet that an
			// assignment happened.
			storedText = value;
			storedTextSet = true;
		}
	}
	// ===================================
	public static string[] SplitLines(string text)
	{
		// LF is preferred. If any LF exists, the text is split on LF alone, so CRLF text keeps a
		// trailing '\r' on each piece; GetCodeLine trims it. Only LF-free text is split on bare
		// CR. Text with neither yields a one-element array holding the whole text.
		if (text.IndexOf(LineFeed) > -1)
		{
			return text.Split(LineFeed);
		}
		else
		{
			return text.Split(CarriageReturn);
		}
	}
	// ===================================
	[DebuggerStepThrough]
	public static bool DiffersOnlyInCase(string text, string other)
	{
		// True only when the strings are not identical but match under ordinal case-insensitive
		// comparison, e.g. "Count" and "count". Identical strings return false.
		return text != other && string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
	}
	// ===================================
	public static bool StartsWithWord(string text, string word, bool anywhere, bool matchCase)
	{
		if (text.Length >= word.Length)
		{
			// With anywhere false, IsWholeWord at position 0 checks only the character after the
			// match. So "Dim" matches "Dim x" and "Dim(" but not "Dimension"; matchCase switches
			// between Ordinal and OrdinalIgnoreCase.
			return text.StartsWith(word, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) && (anywhere || IsWholeWord(text, word, 0));
		}
		else
		{
			return false;
		}
	}
	// ===================================
	public static bool EndsWithWord(string text, string word, bool anywhere, bool matchCase)
	{
		// start is the index where word would begin if text ended with it. A negative value means
		// the word is longer than the text, and returning early keeps IsWholeWord from getting a
		// negative index.
		int start = text.Length - word.Length;
		if (start < 0)
		{
			return false;
		}
		// IsWholeWord at start checks only the character before the match, since the end of the
		// text bounds the other side. "End" matches "x.End" because '.' is a delimiter, but not
		// "Append".
		return text.EndsWith(word, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) && (anywhere || IsWholeWord(text, word, start));
	}
	// ===================================
	public static bool IsCharLiteral(string text)
	{
		if (text == null)
		{
			return false;
		}
		if (text.Length < 2)
		{
			return false;
		}
		// Both ends must be single quotes, and then the length decides. Three characters is a
		// plain literal like 'a'. Four is a two-character escape like '\n', whose second character
		// must be a backslash.
		if (text[0] == '\'' && text[text.Length - 1] == '\'')
		{
			if (text.Length == 3 || (text.Length == 4 && text[1] == '\\'))
			{
				return true;
			}
			else if (text.Length > 4)
			{
				// Longer forms are judged only by the third character. 'u' and 'U' are always
				// accepted. '0' is accepted unless the current code setting equals the CSharpCode
				// value, and 'x' unless it equals the JavaCode value.
				if (text[2] == 'u' || (App._g43 != Copyright_LorriVik_g0.CSharpCode && text[2] == '0') || (App._g43 != Copyright_LorriVik_g0.JavaCode && text[2] == 'x') || text[2] == 'U')
				{
					return true;
				}
			}
		}
		// Anything not quoted at both ends, and any other length or third character, ends up here.
		return false;
	}
	// ===================================
	public static bool IsVbCharLiteral(string text)
	{
		if (text == null)
		{
			return false;
		}
		// Trimming first keeps surrounding whitespace from breaking the exact length test below.
		text = text.Trim();
		if (text.Length == 0)
		{
			return false;
		}
		// Only one shape is accepted: a three-character quoted string followed by a c or C suffix.
		// For the text "x"c, Substring(0, 3) gives "x" with its quotes, which
		// IsSingleStringLiteral accepts.
		if (text.Length == 4)
		{
			if (text[text.Length - 1] == 'c' || text[text.Length - 1] == 'C')
			{
				if (IsSingleStringLiteral(text.Substring(0, 3)))
				{
					return true;
				}
			}
		}
		return false;
	}
	// ===================================
	public static bool IsSpecialLiteral(string text)
	{
		if (text == null || text.Length == 0)
		{
			return false;
		}
		// Compares against four fixed strings held elsewhere using exact ordinal equality, so case
		// and surrounding spaces matter.
		if (text == Copyright_LorriVik_g1950._g2096 || text == Copyright_LorriVik_g1950._g2118)
		{
			return true;
		}
		if (text == Copyright_LorriVik_g1950._g2018 || text == Copyright_LorriVik_g1950._g2108)
		{
			return true;
		}
		return false;
	}
	// ===================================
	public static bool IsSingleStringLiteral(string text)
	{
		if (text == null || text.Length == 0)
		{
			return false;
		}
		// Needs a quote at both ends, and the first closing quote found by StringLiteralEnd must
		// be the last character. Doubled quotes inside therefore count as content: "a""b" passes.
		// A concatenation like "a" + "b" fails because its first literal closes at index 2, and a
		// lone quote fails because no closing quote is found.
		return text[0] == '\"' && text[text.Length - 1] == '\"' && StringLiteralEnd(text, 0) == text.Length - 1;
	}
	/// <summary>
	/// Accepts a single double-quoted literal, or a concatenation with '+' whose every top-level
	/// piece is itself accepted on recursion. The outer quote test runs first, so text not both
	/// starting and ending with a quote is rejected at once.
	/// </summary>
	public static bool IsStringExpression(string text)
	{
		if (text == null || text.Length == 0)
		{
			return false;
		}
		if (text[0] == '\"' && text[text.Length - 1] == '\"')
		{
			if (text.Length > 2)
			{
				// SplitOutsideGroups skips quoted sections and bracket groups, so a '+' inside a
				// literal or inside call arguments does not split. "\"a\" + \"b\"" gives two
				// parts, and each trimmed part is checked recursively.
				var parts = SplitOutsideGroups(text, '+');
				if (parts.Length > 1)
				{
					foreach (string part in parts)
					{
						// While this global flag is set, every concatenation of two or more parts
						// is rejected before any part is inspected.
						if (App._g21)
						{
							return false;
						}
						if (! IsStringExpression(part.Trim()))
						{
							return false;
						}
					}
					return true;
				}

				// For a single literal, only the text between the outer quotes is scanned for
				// further quotes.
				string inner = text.Substring(1, text.Length - 2);
				int pos = -1;
				while ((pos = inner.IndexOf('\"', pos + 1)) > -1)
				{
					// An inner quote at any index after 0 must be preceded by a backslash. Inner
					// text a\"b passes, while a"b returns false.
					if (pos > 0 && inner[pos - 1] != '\\')
					{
						return false;
					}
				}
				return true;
			}
			// Texts of length 1 or 2, that is a lone quote or an empty literal, reach here and are
			// accepted.
			return true;
		}
		return false;
	}
	// ===================================
	[DebuggerStepThrough]
	public static void RemoveTrailingChar(ref string text, char trailing)
	{
		// Removes at most one trailing character: "x;;" with ';' becomes "x;". Empty text is left
		// unchanged instead of indexing past the start.
		if (text.Length > 0 && text[text.Length - 1] == trailing)
		{
			text = text.Remove(text.Length - 1, 1);
		}
	}
	// ===================================
	public static string Capitalize(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			// Null or empty input is returned unchanged, so callers need not check for null first.
			return text;
		}
		if (text.Length == 1)
		{
			return text.ToUpper();
		}
		else
		{
			// Only the first character is uppercased, using the current culture through
			// char.ToUpper; the rest keeps its case. "myValue" becomes "MyValue".
			return char.ToUpper(text[0]) + text.Substring(1);
		}
	}
	// ===================================
	[DebuggerStepThrough]
	public static string CapitalizeWords(string text)
	{
		// The two flags remember whether the previous character was a space or a dot. The first
		// character and the one right after either of them are uppercased, so "my.name is" becomes
		// "My.Name Is".
		bool afterSpace = false;
		bool afterDot = false;
		for (int i = 0; i < text.Length; i++)
		{
			if (i == 0 || afterSpace || afterDot)
			{
				text = text.Remove(i, 1).Insert(i, text[i].ToString().ToUpper());
			}
			afterSpace = (text[i] == ' ');
			// A space clears afterDot, so at most one of the two flags is set after each
			// character.
			afterDot = (! afterSpace && text[i] == '.');
		}
		return text;
	}
	// ===================================
	[DebuggerStepThrough]
	public static string LowercaseWords(string text)
	{
		// Mirror of CapitalizeWords: lowercases the first character and each character right after
		// a space or a dot. The rest of each word is untouched, so "Foo.Bar Baz" becomes "foo.bar
		// baz" and "ABC" becomes "aBC".
		bool afterSpace = false;
		bool afterDot = false;
		for (int i = 0; i < text.Length; i++)
		{
			if (i == 0 || afterSpace || afterDot)
			{
				text = text.Remove(i, 1).Insert(i, text[i].ToString().ToLower());
			}
			afterSpace = (text[i] == ' ');
			afterDot = (! afterSpace && text[i] == '.');
		}
		return text;
	}
	// ===================================
	[DebuggerStepThrough]
	public static bool ContainsCharNotIn(string text, string allowed)
	{
		// Returns true at the first character missing from allowed. Empty text returns false.
		for (int i = 0; i < text.Length; i++)
		{
			if (allowed.IndexOf(text[i]) == -1)
			{
				return true;
			}
		}
		return false;
	}
	// ===================================
	[DebuggerStepThrough]
	public static string KeepOnlyChars(string text, string allowed)
	{
		string result = text;
		// Walks backwards so each removal does not shift the indices still to be visited. "a1b2"
		// with allowed "ab" gives "ab".
		for (int i = result.Length - 1; i > -1; i--)
		{
			if (allowed.IndexOf(result[i]) == -1)
			{
				result = result.Remove(i, 1);
			}
		}
		return result;
	}
	// ===================================
	public static string LeadingStringLiteral(string text)
	{
		// assumes startchar
		if (text[0] != '"')
		{
			// text must not be empty. When the first character is not a double quote, only that
			// single character is returned.
			return text[0].ToString();
		}

		// first is quote
		int nextstart = 0;
		// A doubled quote is an escaped quote, so the second one is skipped and the scan goes on.
		// For "a""b" + c with its leading quote at 0, the quotes at 2 and 3 pair up and the quote
		// at 5 closes, giving the first seven characters.
		while ((nextstart = text.IndexOf('\"', nextstart + 1)) > -1)
		{
			if (nextstart < text.Length - 1 && text[nextstart + 1] == '"')
			{
				nextstart++;
			}
			else
			{
				return text.Substring(0, nextstart + 1);
			}
		}

		// With no closing quote, the whole remaining text is taken as the literal.
		return text;
	}
	// ===================================
	public static string GetCodeLine(List<string> lines, int index)
	{
		string line;
		try
		{
			if (index < lines.Count)
			{
				// Only a trailing CR is removed, so lines split from CRLF text by SplitLines look
				// like LF-split lines. Leading indentation is kept.
				line = lines[index].TrimEnd(CarriageReturn);
				// only trim ending (just in case)
				Copyright_LorriVik_g1315._g1341(ref line, out string comment, false);
				return line;
			}
		}
		catch (Exception)
		{
		}
		// An index at or past Count, or any exception inside the try, yields an empty string.
		// Callers cannot tell that apart from a blank line.
		return "";
	}
	// ===================================
	[DebuggerStepThrough]
	public static bool IsEscaped(string text, int position)
	{
		// Counts the unbroken run of backslashes just before position, toggling each time; an odd
		// count means escaped. A quote preceded by two backslashes is not escaped, while one
		// preceded by a single backslash is.
		bool escaped = false;
		for (int i = position - 1; i > -1; i--)
		{
			if (text[i] != '\\')
			{
				break;
			}
			escaped = ! escaped;
		}
		return escaped;
	}
	// ===================================
	public static string TrailingStringLiteral(string text)
	{
		// Mirror of LeadingStringLiteral that scans from the end. text must not be empty, and ""
		// is returned when the last character is not a quote.
		if (text[text.Length - 1] != '\"')
		{
			return "";
		}

		// last is quote
		int nextend = text.Length - 1;
		// A quote preceded by another quote is half of a doubled pair, so the scan steps back over
		// it. The first quote not preceded by a quote is taken as the opening one. For x = "a""b"
		// the result is the quoted part from the opening quote to the end.
		while ((nextend = text.LastIndexOf('\"', nextend - 1)) > -1)
		{
			if (nextend > 0 && text[nextend - 1] == '\"')
			{
				nextend--;
			}
			else
			{
				return text.Substring(nextend);
			}
		}

		// Reached when the backward scan runs off the start without finding a standalone opening
		// quote.
		return text;
	}
	// ===================================
	public static int TrailingStringLiteralStart(string text)
	{
		// Same backward scan as TrailingStringLiteral but returns the opening index. It returns -1
		// when text does not end with a quote and 0 when no opening quote is found.
		if (text[text.Length - 1] != '\"')
		{
			return -1;
		}

		// last is quote
		int nextend = text.Length - 1;
		while ((nextend = text.LastIndexOf('\"', nextend - 1)) > -1)
		{
			if (nextend > 0 && text[nextend - 1] == '\"')
			{
				nextend--;
			}
			else
			{
				return nextend;
			}
		}

		return 0;
	}
	// ===================================
	public static void ReplaceAt(ref string text, int start, int length, string replacement)
	{
		// A span running past the end leaves text unchanged instead of throwing. A negative start
		// is not checked here.
		if (start + length > text.Length)
		{
			return;
		}
		text = text.Remove(start, length).Insert(start, replacement);
	}
	// ===================================
	public static void ReplaceWord(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
	{
		// The first match comes from IndexOfOutsideStrings, so occurrences inside double-quoted
		// strings are skipped. Unless anywhere is set, only whole words are replaced.
		int pos = IndexOfOutsideStrings(text, find, 0, anywhere, matchCase);
		if (pos > -1)
		{
			if (all)
			{
				do
				{
					text = text.Remove(pos, find.Length).Insert(pos, replacement);
					// The search resumes after the inserted replacement, so the replacement is
					// never rescanned. Replacing "a" with "aa" in "a + a" gives "aa + a" first,
					// then the next search from 2 finds index 5.
					pos = IndexOfOutsideStrings(text, find, pos + replacement.Length, anywhere, matchCase);
				} while (pos > -1);
			}
			else
			{
				text = text.Remove(pos, find.Length).Insert(pos, replacement);
			}
		}
	}
	// ===================================
	public static void ReplaceWordNotMember(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
	{
		// Same flow as ReplaceWord but through the NotMember search, so matches preceded by '.'
		// are skipped. In "x.Count + Count" only the second Count is replaced.
		int pos = IndexOfOutsideStringsNotMember(text, find, 0, anywhere, matchCase);
		if (pos > -1)
		{
			if (all)
			{
				do
				{
					text = text.Remove(pos, find.Length).Insert(pos, replacement);
					pos = IndexOfOutsideStringsNotMember(text, find, pos + replacement.Length, anywhere, matchCase);
				} while (pos > -1);
			}
			else
			{
				text = text.Remove(pos, find.Length).Insert(pos, replacement);
			}
		}
	}
	// ===================================
	public static void ReplaceWordAnywhere(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
	{
		// Same flow but through IndexOfWord, which has no string check, so matches inside quoted
		// text are replaced too.
		int pos = IndexOfWord(text, find, 0, anywhere, matchCase);
		if (pos > -1)
		{
			if (all)
			{
				do
				{
					text = text.Remove(pos, find.Length).Insert(pos, replacement);
					pos = IndexOfWord(text, find, pos + replacement.Length, anywhere, matchCase);
				} while (pos > -1);
			}
			else
			{
				text = text.Remove(pos, find.Length).Insert(pos, replacement);
			}
		}
	}
	// ===================================
	public static string WithWordReplaced(string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
	{
		// The ref call only changes this method's copy of the parameter, so the caller's string
		// stays as it was and the result comes back as the return value.
		ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
		return text;
	}
	// ===================================
	public static string[] SplitOutsideGroups(string text, char separator)
	{
		// The list is created only when the first separator is found. Otherwise the original text
		// is returned as a one-element array.
		List<string> parts = null;
		bool hasParts = false;

		char[] stops = new char[] {'\0', '<', '[', '{', '(', '\"'};
		// Slot 0 of stops is overwritten with the separator. The other entries open a generic,
		// bracket group or string literal that must be skipped whole.
		stops[0] = separator;

		int partStart = 0;
		int pos = -1;

		// The pos + 1 < text.Length test keeps IndexOfAny from being called with a start index
		// past the end.
		while (pos + 1 < text.Length && (pos = text.IndexOfAny(stops, pos + 1)) > -1)
		{
			if (text[pos] == '\"')
			{
				// Jumps to the closing quote of the literal. An unterminated literal ends the
				// scan, so everything after the last separator stays in the final part.
				pos = StringLiteralEnd(text, pos);
				if (pos != -1)
				{
					continue;
				}
				break;
			}
			if (text[pos] == '<')
			{
				// For '<' the helper returns a closing position or -1. On -1 the '<' is just
				// passed over and scanning continues, unlike the brackets below, where a missing
				// match stops the scan.
				int closing = _g233.Copyright_LorriVik_g250(text, pos);
				if (closing != -1)
				{
					pos = closing;
				}
				continue;
			}
			else if (text[pos] == '(')
			{
				// Brackets are matched by a helper given the bracket kind. With no match, -1 ends
				// the loop, so text after an unbalanced bracket is not split further.
				pos = _g233._g238(text, pos, _g231.Round);
				if (pos != -1)
				{
					continue;
				}
				break;
			}
			else if (text[pos] == '[')
			{
				pos = _g233._g238(text, pos, _g231.Square);
				if (pos != -1)
				{
					continue;
				}
				break;
			}
			else if (text[pos] == '{')
			{
				pos = _g233._g238(text, pos, _g231.Curly);
				if (pos != -1)
				{
					continue;
				}
				break;
			}
			// Reached only at a separator lying outside every group. "f(a,b),c" split on ',' gives
			// "f(a,b)" and "c". A trailing separator produces an empty last part.
			string part = text.Substring(partStart, pos - partStart);
			if (! hasParts)
			{
				parts = new List<string>();
				hasParts = true;
			}
			parts.Add(part);
			partStart = pos + 1;
		}
		if (hasParts)
		{
			// The text after the last separator is always added as the final part.
			parts.Add(text.Substring(partStart));
			return parts.ToArray();
		}
		else
		{
			return new string[] {text};
		}
	}
	// ===================================
	public static int IndexOfOutsideStrings(string text, char find, int start)
	{
		// A '\0' find is treated as nothing to look for, and a negative start returns -1 before
		// IndexOf could throw.
		if (start < 0 || find == '\0')
		{
			return -1;
		}
		if (text.Length < start + 1)
		{
			return -1;
		}
		int pos = text.IndexOf(find, start);
		if (pos == -1)
		{
			return -1;
		}
		do
		{
			// The string test runs only when the text holds a double quote somewhere. Otherwise
			// the first raw match is returned.
			if (text.IndexOf(Quote) > -1)
			{
				if (IsInString(text, pos))
				{
					if (text.Length < pos + 1)
					{
						return -1;
					}
					// When the match sits inside a string, the search moves to the next
					// occurrence. IndexOf returning -1 then ends the do-while.
					pos = text.IndexOf(find, pos + 1);
					continue;
				}
			}
			return pos;
		} while (pos != -1);
		return -1;
	}


	// ===================================
	public static int IndexOfOutsideStrings(string text, string find, int start, bool anywhere, bool matchCase)
	{
		if (start < 0 || find.Length == 0)
		{
			return -1;
		}
		// start must leave room for the whole find string, so IndexOf is never called with an
		// out-of-range start.
		if (text.Length < start + find.Length)
		{
			return -1;
		}
		int pos;
		if (matchCase)
		{
			pos = text.IndexOf(find, start, StringComparison.Ordinal);
		}
		else
		{
			pos = text.IndexOf(find, start, StringComparison.OrdinalIgnoreCase);
		}
		if (pos == -1)
		{
			return -1;
		}
		do
		{
			// A match must be a whole word, unless anywhere is set, and must lie outside
			// double-quoted strings. Failing either moves the search past the full match, so
			// overlapping matches are not tried. In x = "max" + max, the hit at 5 is inside the
			// string and the one at 12 is returned.
			if (anywhere || IsWholeWord(text, find, pos))
			{ // if it's on it's own
				if (text.IndexOf(Quote) > -1)
				{
					if (IsInString(text, pos))
					{
						if (text.Length < pos + find.Length)
						{
							return -1;
						}
						if (matchCase)
						{
							pos = text.IndexOf(find, pos + find.Length, StringComparison.Ordinal);
						}
						else
						{
							pos = text.IndexOf(find, pos + find.Length, StringComparison.OrdinalIgnoreCase);
						}
						continue;
					}
				}
				return pos;
			}
			// Not a whole word: the search jumps past this match in the same way and tries again.
			if (text.Length < pos + find.Length)
			{
				return -1;
			}
			if (matchCase)
			{
				pos = text.IndexOf(find, pos + find.Length, StringComparison.Ordinal);
			}
			else
			{
				pos = text.IndexOf(find, pos + find.Length, StringComparison.OrdinalIgnoreCase);
			}
		} while (pos != -1);
		return -1;
	}
	// ===================================
	public static int IndexOfOutsideStringsNotMember(string text, string find, int start, bool anywhere, bool matchCase)
	{
		if (start < 0 || find.Length == 0)
		{
			return -1;
		}
		if (text.Length < start + find.Length)
		{
			return -1;
		}
		int pos;
		if (matchCase)
		{
			pos = text.IndexOf(find, start, StringComparison.Ordinal);
		}
		else
		{
			pos = text.IndexOf(find, start, StringComparison.OrdinalIgnoreCase);
		}
		if (pos == -1)
		{
			return -1;
		}
		do
		{
			// Adds one rule to IndexOfOutsideStrings: a match directly after '.' is rejected, so
			// member accesses like obj.Name are passed over.
			if (! (pos > 0 && text[pos - 1] == '.') && (anywhere || IsWholeWord(text, find, pos)))
			{
				if (text.IndexOf(Quote) > -1)
				{
					if (IsInString(text, pos))
					{
						if (text.Length < pos + find.Length)
						{
							return -1;
						}
						if (matchCase)
						{
							pos = text.IndexOf(find, pos + find.Length, StringComparison.Ordinal);
						}
						else
						{
							pos = text.IndexOf(find, pos + find.Length, StringComparison.OrdinalIgnoreCase);
						}
						continue;
					}
				}
				return pos;
			}
			if (text.Length < pos + find.Length)
			{
				return -1;
			}
			if (matchCase)
			{
				pos = text.IndexOf(find, pos + find.Length, StringComparison.Ordinal);
			}
			else
			{
				pos = text.IndexOf(find, pos + find.Length, StringComparison.OrdinalIgnoreCase);
			}
		} while (pos != -1);
		return -1;
	}
	// ===================================
	public static int IndexOfWord(string text, string find, int start, bool anywhere, bool matchCase)
	{
		if (start < 0 || find.Length == 0)
		{
			return -1;
		}
		if (text.Length < start + find.Length)
		{
			return -1;
		}
		int pos;
		if (matchCase)
		{
			pos = text.IndexOf(find, start, StringComparison.Ordinal);
		}
		else
		{
			pos = text.IndexOf(find, start, StringComparison.OrdinalIgnoreCase);
		}
		if (pos == -1)
		{
			return -1;
		}
		do
		{
			// IndexOfWord keeps only the whole-word rule, with no string check, so it also finds
			// words inside quoted text.
			if (anywhere || IsWholeWord(text, find, pos))
			{
				return pos;
			}
			if (text.Length < pos + find.Length)
			{
				return -1;
			}
			if (matchCase)
			{
				pos = text.IndexOf(find, pos + find.Length, StringComparison.Ordinal);
			}
			else
			{
				pos = text.IndexOf(find, pos + find.Length, StringComparison.OrdinalIgnoreCase);
			}
		} while (pos != -1);
		return -1;
	}

	// ===================================
	[DebuggerStepThrough]
	public static void CollapseDoubleSpaces(ref string text)
	{
		int pos;
		int newLinePos;

		// Trailing spaces go first, and an all-space text ends up empty and returns.
		text = text.TrimEnd(' ');
		if (text.Length == 0)
		{
			return;
		}
		// The search starts after the leading spaces, so indentation is kept. "    a  b" starts at
		// 4 and becomes "    a b".
		pos = text.Length - text.TrimStart(' ').Length;
		newLinePos = text.IndexOf(NewLine, StringComparison.Ordinal);
		while ((pos = text.IndexOf("  ", pos, StringComparison.Ordinal)) > -1)
		{
			// Only the first line is processed: once a double space lies beyond the first NewLine
			// the method stops.
			if (newLinePos > -1 && pos > newLinePos)
			{
				return;
			}
			else if (IsInString(text, pos))
			{
				// A double space inside a string literal is kept, and the search moves on by one
				// character.
				pos++;
			}
			else
			{
				// One of the two spaces is removed and the search repeats at the same pos, so a
				// run of any length shrinks to one space. The NewLine position is recomputed
				// because the removal shifted it.
				text = text.Remove(pos, 1);
				newLinePos = text.IndexOf(NewLine, StringComparison.Ordinal);
			}
		}
	}
	// ===================================
	public static int LastIndexOfOutsideStrings(string text, char find, int start)
	{
		if (start < 0 || find == '\0')
		{
			return -1;
		}
		if (text.Length < start)
		{
			return -1;
		}
		// Searches backward from start, including that index.
		int pos = text.LastIndexOf(find, start);
		if (pos == -1)
		{
			return -1;
		}
		do
		{
			if (text.IndexOf(Quote) > -1)
			{
				if (IsInString(text, pos))
				{
					if (pos <= 0)
					{
						return -1;
					}
					// Inside a string: the search continues from the character before the match.
					// At index 0 nothing is left, so -1 is returned.
					pos = text.LastIndexOf(find, pos - 1);
					continue;
				}
			}
			return pos;
		} while (pos != -1);
		return -1;
	}


	// ===================================
	public static int LastIndexOfOutsideStrings(string text, string find, int start, bool anywhere, bool matchCase)
	{
		if (start < 0 || find.Length == 0)
		{
			return -1;
		}
		// LastIndexOf(string, start) only finds matches lying wholly within 0..start, so start
		// must be at least find.Length - 1. For find "ab", start 0 returns -1.
		if (start < find.Length - 1)
		{
			return -1;
		}
		if (text.Length < start)
		{
			return -1;
		}
		int pos;
		if (matchCase)
		{
			pos = text.LastIndexOf(find, start, StringComparison.Ordinal);
		}
		else
		{
			pos = text.LastIndexOf(find, start, StringComparison.OrdinalIgnoreCase);
		}
		if (pos == -1)
		{
			return -1;
		}
		do
		{
			// Same two tests as the forward search, whole word then outside strings, but stepping
			// backward one character before the rejected match.
			if (anywhere || IsWholeWord(text, find, pos))
			{ // if it's on it's own
				if (text.IndexOf(Quote) > -1)
				{
					if (IsInString(text, pos))
					{
						if (pos <= 0)
						{
							return -1;
						}
						// The bounds on start are checked again before every backward step, so
						// LastIndexOf never gets an invalid start.
						if (pos - 1 < find.Length - 1)
						{
							return -1;
						}
						if (text.Length < pos - 1)
						{
							return -1;
						}
						if (matchCase)
						{
							pos = text.LastIndexOf(find, pos - 1, StringComparison.Ordinal);
						}
						else
						{
							pos = text.LastIndexOf(find, pos - 1, StringComparison.OrdinalIgnoreCase);
						}
						continue;
					}
				}
				return pos;
			}
			if (pos <= 0)
			{
				return -1;
			}
			if (pos - 1 < find.Length - 1)
			{
				return -1;
			}
			if (text.Length < pos - 1)
			{
				return -1;
			}
			if (matchCase)
			{
				pos = text.LastIndexOf(find, pos - 1, StringComparison.Ordinal);
			}
			else
			{
				pos = text.LastIndexOf(find, pos - 1, StringComparison.OrdinalIgnoreCase);
			}
		} while (pos != -1);
		return -1;
	}
	// ===================================
	public static int LastIndexOfOutsideStringsNotMember(string text, string find, int start, bool anywhere, bool matchCase)
	{
		if (start < 0 || find.Length == 0)
		{
			return -1;
		}
		if (start < find.Length - 1)
		{
			return -1;
		}
		if (text.Length < start)
		{
			return -1;
		}
		int pos;
		if (matchCase)
		{
			pos = text.LastIndexOf(find, start, StringComparison.Ordinal);
		}
		else
		{
			pos = text.LastIndexOf(find, start, StringComparison.OrdinalIgnoreCase);
		}
		if (pos == -1)
		{
			return -1;
		}
		do
		{
			// Backward form of IndexOfOutsideStringsNotMember: matches right after '.' are
			// rejected as member accesses.
			if (! (pos > 0 && text[pos - 1] == '.') && (anywhere || IsWholeWord(text, find, pos)))
			{ // if it's on it's own
				if (text.IndexOf(Quote) > -1)
				{
					if (IsInString(text, pos))
					{
						if (pos <= 0)
						{
							return -1;
						}
						if (pos - 1 < find.Length - 1)
						{
							return -1;
						}
						if (text.Length < pos - 1)
						{
							return -1;
						}
						if (matchCase)
						{
							pos = text.LastIndexOf(find, pos - 1, StringComparison.Ordinal);
						}
						else
						{
							pos = text.LastIndexOf(find, pos - 1, StringComparison.OrdinalIgnoreCase);
						}
						continue;
					}
				}
				return pos;
			}
			if (pos <= 0)
			{
				return -1;
			}
			if (pos - 1 < find.Length - 1)
			{
				return -1;
			}
			if (text.Length < pos - 1)
			{
				return -1;
			}
			if (matchCase)
			{
				pos = text.LastIndexOf(find, pos - 1, StringComparison.Ordinal);
			}
			else
			{
				pos = text.LastIndexOf(find, pos - 1, StringComparison.OrdinalIgnoreCase);
			}
		} while (pos != -1);
		return -1;
	}
	// ===================================
	public static bool IsInCharLiteral(string text, int position)
	{
		// SINGLE STRING 'S'
		if (position - 1 > -1 && position + 1 < text.Length)
		{
			// position is on a backslash right after an opening single quote. A closing quote at
			// +2 matches '\n'. An x, 0, u or U after the backslash counts when at least three more
			// characters follow.
			if (text[position] == '\\')
			{
				if (text[position - 1] == '\'')
				{
					if (position + 3 < text.Length)
					{
						if (text[position + 1] == 'x' || text[position + 1] == '0' || text[position + 1] == 'u' || text[position + 1] == 'U')
						{
							return true;
						}
					}
					if (position + 2 < text.Length)
					{
						if (text[position + 2] == '\'')
						{
							return true;
						}
					}
				}
			}
			else if (text[position - 1] == '\\')
			{
				if (position - 2 > -1)
				{
					// Here position is the escaped character itself, with a backslash before it
					// and the opening quote two back. For 't' in '\t', that 't' is at index 2.
					if (text[position - 2] == '\'')
					{
						if (position + 2 < text.Length)
						{
							if (text[position] == 'x' || text[position] == '0' || text[position] == 'u' || text[position] == 'U')
							{
								return true;
							}
						}
						if (text[position + 1] == '\'')
						{
							return true;
						}
					}
				}
			}
			else if (text[position - 1] == '\'' && text[position + 1] == '\'')
			{
				return true;
			}
		}
		return false;
	}
	// ===================================
	public static bool IsInString(string text, int position)
	{
		// DOUBLE STRING "S"
		if (text.IndexOf(Quote, 0, position) > -1)
		{
			// A true result from this helper for the same text and position ends the check at
			// once.
			if (_g322._g328(text, position))
			{
				return true;
			}
			bool inString = false;
			int j = -1;
			// Otherwise quotes before position are counted, and an odd count means inside. For a
			// "b c" d, position 3 has one quote before it and returns true; position 8 has two and
			// returns false.
			while ((j = text.IndexOf(Quote, j + 1)) < position && j > - 1)
			{
				inString = ! inString;
			}
			return inString;
		}
		return false;
	}

	/// <summary>
	/// Variant where quote counting starts after index start and invert flips the answer. The
	/// helper check runs only when a quote precedes position.
	/// </summary>
	public static bool IsInString(string text, int position, int start, bool invert)
	{
		if (text.IndexOf(Quote, 0, position) > -1 && _g322._g328(text, position))
		{
			return true;
		}
		bool inString = false;
		int j = start;
		while ((j = text.IndexOf(Quote, j + 1)) < position && j > - 1)
		{
			inString = ! inString;
		}
		if (invert)
		{
			return ! inString;
		}
		return inString;
	}
	// ===================================
	public static bool IsInStringOrCharLiteral(string text, int position)
	{
		// true if it's in a char literal or a string
		if (IsInCharLiteral(text, position))
		{
			// Char literals are checked first, so their contents count as inside a literal even
			// when no double quote appears.
			return true;
		}
		if (IsInString(text, position))
		{
			return true;
		}
		return false;
	}
	// ===================================
	[DebuggerStepThrough]
	public static bool IsInStringIgnoringEscapes(string text, int position)
	{
		if (IsInCharLiteral(text, position))
		{
			return true;
		}
		if (text.IndexOf(Quote, 0, position) > -1)
		{
			if (_g322._g328(text, position))
			{
				return true;
			}
			bool inString = false;
			int j = -1;
			while ((j = text.IndexOf(Quote, j + 1)) < position && j > - 1)
			{
				// Quotes preceded by an odd number of backslashes do not toggle the state, so
				// "a\"b" stays one string.
				if (IsEscaped(text, j))
				{
					continue;
				}
				// A double quote with single quotes on both sides is a char literal, so it does
				// not open or close a string.
				if (j > 0 && j < text.Length - 1 && text[j - 1] == '\'' && text[j + 1] == '\'')
				{
					continue;
				}
				inString = ! inString;
			}
			return inString;
		}
		return false;
	}
	// ===================================
	[DebuggerStepThrough]
	public static int LastCharLiteralStart(string text, int position)
	{
		// looking before position
		int pos = text.LastIndexOf('\'', position - 1);
		if (pos > -1)
		{
			if (pos > 1 && text[pos - 1] == '\\')
			{
				return text.LastIndexOf('\'', pos - 2);
			}
			return pos;
		}
		return -1;
	}
	// ===================================
	public static int CharLiteralEnd(string text, int position)
	{
		// assumes special single at position, but may have to check +2 through +5
		if (position + 1 < text.Length && text[position + 1] == '\\')
		{
			if (position + 2 < text.Length)
			{
				if (text[position + 2] == 'x' || text[position + 2] == '0' || text[position + 2] == 'u' || text[position + 2] == 'U') //hex, octal or unicode
				{
					// Hex, octal and unicode escapes have no fixed length, so the next single
					// quote after position + 2 is taken as the end.
					return text.IndexOf('\'', position + 2);
				}
			}
			if (position + 3 < text.Length && text[position + 3] == '\'')
			{
				return position + 3;
			}
		}
		else if (position + 2 < text.Length && text[position + 2] == '\'')
		{
			return position + 2;
		}
		return -1;
	}
	// ===================================
	public static int StringLiteralEnd(string text, int position)
	{
		// assumes '"' is at position ... looking for the closing quote
		int nextend = position;
		// Doubled quotes are skipped as escaped; backslash escapes are not recognized here.
		// Starting from the quote at 0 in "a""b" x, the pair at 2 and 3 is skipped and 5 is
		// returned.
		while ((nextend = text.IndexOf('\"', nextend + 1)) > -1)
		{
			if (nextend < text.Length - 1 && text[nextend + 1] == '"')
			{
				nextend++;
			}
			else
			{
				return nextend;
			}
		}

		// An unterminated literal returns -1.
		return -1;
	}
	// ===================================
	public static int CountOccurrences(string text, string find, bool anywhere = false, bool includeStrings = false, bool matchCase = true)
	{
		if (text.Length == 0)
		{
			return 0;
		}

		int count = 0;
		int pos = -1;

		// ======================
		while (true)
		{
			if (text.Length < pos + 1)
			{
				return -1;
			}
			if (matchCase)
			{
				// Each search starts one past the previous hit, so overlapping matches are
				// counted. With anywhere set, "aa" occurs twice in "aaa".
				pos = text.IndexOf(find, pos + 1, StringComparison.Ordinal);
			}
			else
			{
				pos = text.IndexOf(find, pos + 1, StringComparison.OrdinalIgnoreCase);
			}

			if (pos <= -1)
			{
				break;
			}

			if (! anywhere)
			{
				// When anywhere is false, matches that are not whole words are skipped without
				// counting.
				if (! IsWholeWord(text, find, pos))
				{
					continue;
				}
			}

			if (includeStrings)
			{
				count++;
			}
			else
			{
				if (IsInString(text, pos))
				{
					// A match inside a string makes the scan jump to the next unpaired quote after
					// it, which is where that string closes, and resume from there. If no such
					// quote exists, counting stops.
					pos = StringLiteralEnd(text, pos);
					if (pos != -1)
					{
						continue;
					}
					break;
				}
				count++;
			}
		} // Loop
		// ======================

		return count;
	}
	// ===================================
	public static int CountChar(string text, char find, bool includeStrings)
	{
		if (text.Length == 0)
		{
			return 0;
		}

		int count = 0;
		int pos = -1;

		// ======================
		while (true)
		{
			// Same skip-over-strings flow as CountOccurrences, but for a single character and
			// without the whole-word test.
			pos = text.IndexOf(find, pos + 1);
			if (pos <= -1)
			{
				break;
			}
			if (includeStrings)
			{
				count++;
			}
			else
			{
				if (IsInString(text, pos))
				{
					pos = StringLiteralEnd(text, pos);
					if (pos != -1)
					{
						continue;
					}
					break;
				}
				count++;
			}
		} // Loop
		// ======================

		return count;
	}
	// ===================================
	[DebuggerStepThrough]
	public static int CountConsecutive(string text, char find, int start)
	{
		// count of consecutive find chars, skipping whitespace
		int count = 0;
		// Whitespace between matches does not end the run, while any other character does. "= =
		// =x" counted for '=' from 0 gives 3.
		for (int i = start; i < text.Length; i++)
		{
			if (text[i] == find)
			{
				count++;
			}
			else if (! char.IsWhiteSpace(text[i]))
			{
				break;
			}
		}
		return count;
	}
	// ===================================
	[DebuggerStepThrough]
	public static char NextNonWhiteChar(string text, int start)
	{
		for (int i = start; i < text.Length; i++)
		{
			if (! char.IsWhiteSpace(text[i]))
			{
				return text[i];
			}
		}
		// '\0' signals that only whitespace, or nothing, follows start.
		return '\0';
	}
	// ===================================
	[DebuggerStepThrough]
	public static int NextNonWhiteIndex(string text, int start)
	{
		for (int i = start; i < text.Length; i++)
		{
			if (! char.IsWhiteSpace(text[i]))
			{
				return i;
			}
		}
		// -1 signals that only whitespace, or nothing, follows start.
		return -1;
	}
	// ===================================
	[DebuggerStepThrough]
	public static char PreviousNonWhiteChar(string text, int start)
	{
		// Scans backward from start inclusive, so start must be below text.Length. '\0' is
		// returned when nothing but whitespace precedes it.
		for (int i = start; i > -1; i--)
		{
			if (! char.IsWhiteSpace(text[i]))
			{
				return text[i];
			}
		}
		return '\0';
	}
	// ===================================
	[DebuggerStepThrough]
	public static string FirstWord(string text)
	{
		// Leading whitespace is trimmed, and the text up to the first whitespace character is
		// returned. Text without whitespace comes back whole.
		text = text.TrimStart();
		for (int i = 0; i < text.Length; i++)
		{
			if (char.IsWhiteSpace(text[i]))
			{
				return text.Substring(0, i);
			}
		}
		return text;
	}
	// ===================================
	[DebuggerStepThrough]
	public static string LastWord(string text)
	{
		// Mirror of FirstWord: trailing whitespace is trimmed and everything after the last
		// whitespace character is returned.
		text = text.TrimEnd();
		for (int i = text.Length - 1; i > -1; i--)
		{
			if (char.IsWhiteSpace(text[i]))
			{
				return text.Substring(i + 1);
			}
		}
		return text;
	}
	// ===================================
	[DebuggerStepThrough]
	public static string LeadingIdentifier(string text)
	{
		text = text.TrimStart();
		if (text.Length == 0)
		{
			return "";
		}
		int length = text.Length;
		for (int i = 0; i <= text.Length - 1; i++)
		{
			// '.' is not a stop, so qualified names stay whole: "System.IO.File(x)" gives
			// "System.IO.File".
			if (Delimiters.IndexOf(text[i]) > -1 && text[i] != '.')
			{
				length = i;
				break;
			}
		}
		// Text that starts with a delimiter has no leading identifier.
		if (length == 0)
		{
			return "";
		}
		return text.Substring(0, length).Trim();
	}
	// ===================================
	[DebuggerStepThrough]
	public static string TrailingIdentifier(string text)
	{
		text = text.TrimEnd();
		if (text.Length == 0)
		{
			return "";
		}
		int length = text.Length;
		for (int i = text.Length - 1; i > -1; i -= 1)
		{
			// length counts the characters after the last non-dot delimiter: "x = a.b" gives
			// "a.b". With no delimiter the whole trimmed text is returned.
			if (Delimiters.IndexOf(text[i]) > -1 && text[i] != '.')
			{
				length = text.Length - 1 - i;
				break;
			}
		}
		if (length == 0)
		{
			return "";
		}
		return text.Substring(text.Length - length, length).Trim();
	}
	// ===================================
	[DebuggerStepThrough]
	public static bool IsWholeWord(string text, string word, int position)
	{
		if (position > 0)
		{
			// The left boundary fails only when both the word's first character and the preceding
			// character are non-delimiters. A word that itself starts with a delimiter, such as
			// "(x", passes, and position 0 counts as a boundary.
			if (Delimiters.IndexOf(word[0]) == -1 && Delimiters.IndexOf(text[position - 1]) == -1)
			{
				return false;
			}
		}
		if (position + word.Length < text.Length)
		{
			// Same rule for the right side: the end of the text, a delimiter after the match or a
			// word ending in a delimiter all pass.
			if (Delimiters.IndexOf(word[word.Length - 1]) == -1 && Delimiters.IndexOf(text[position + word.Length]) == -1)
			{
				return false;
			}
		}
		return true;
	}
	// ===================================
	[DebuggerStepThrough]
	public static string Repeat(int count, string value)
	{
		// repeat
		string result = "";
		// A count of zero or less returns "".
		for (int i = 1; i <= count; i++)
		{
			result += value;
		}
		return result;
	}
	// ===================================
	[DebuggerStepThrough]
	public static string PreviousIndent(List<string> lines, int index)
	{
		// will find the left trim without // or ... 
		for (int i = index; i >= 0; i--)
		{
			// Walks upward from index inclusive, skipping blank lines, lines equal to "ignore",
			// lines starting with the global marker string and lines the '#' helper accepts. It
			// returns the leading spaces and tabs of the first remaining line.
			if (lines[i].Trim().Length > 0 && lines[i] != "ignore" && !lines[i].TrimStart().StartsWith(App._g17, StringComparison.Ordinal) && !Copyright_LorriVik_g1145._g1147(lines[i].TrimStart(), '#')) // #if or #warning (empty also allowed)
			{
				return LeadingWhitespace(lines[i]);
			}
		}
		return "";
	}
	// ===================================
	public static string NextIndent(List<string> lines, int index)
	{
		// Forward counterpart that skips only blank lines. It returns "" when every line from
		// index to the end is blank.
		for (int i = index; i < lines.Count; i++)
		{
			if (lines[i].Trim().Length > 0)
			{
				return LeadingWhitespace(lines[i]);
			}
		}
		return "";
	}
	// ===================================
	[DebuggerStepThrough]
	public static string RepeatIndent(int count)
	{
		// repeat
		string result = "";
		// Concatenates count copies of the indent unit defined in another class, so indentation
		// matches that unit rather than a fixed width.
		for (int i = 1; i <= count; i++)
		{
			result += _g1561.Copyright_LorriVik_g1585;
		}
		return result;
	}
	// ===================================
	[DebuggerStepThrough]
	public static string IndentToTabs(string line)
	{
		// Acts only while the global setting is on and the line holds the indent unit. Only the
		// leading whitespace segment is rewritten, each indent unit there becoming a tab, so
		// content after it is untouched.
		if (_g271._g292)
		{
			if (line.IndexOf(_g1561.Copyright_LorriVik_g1585, StringComparison.Ordinal) > -1)
			{
				int indentLength = line.Length - line.TrimStart().Length;
				if (indentLength > 0)
				{
					return line.Substring(0, indentLength).Replace(_g1561.Copyright_LorriVik_g1585, Tab) + line.Substring(indentLength);
				}
			}
		}
		return line;
	}
	// ===================================
	[DebuggerStepThrough]
	public static void AdjustIndent(ref string line, string oldIndent, string newIndent)
	{
		if (line.Trim().Length == 0)
		{
			return;
		}
		// Lines the '#' helper accepts keep their indentation.
		if (Copyright_LorriVik_g1145._g1147(line, '#'))
		{ //#if statements
			return;
		}
		int indentLength = LeadingWhitespace(line).Length; // only on leading whitespace count


		// right trim ... to make line sizes the same
		if (oldIndent.Length > newIndent.Length)
		{
			// Shrinking: when the line is indented beyond oldIndent, its first oldIndent.Length
			// characters are replaced by newIndent, keeping any deeper nesting. With old 8, new 4
			// and a 12-space line, the result has 8 spaces; otherwise the indent is replaced by
			// newIndent outright.
			if (indentLength > oldIndent.Length)
			{
				line = newIndent + line.Substring(oldIndent.Length);
				return;
			}
			else
			{
				line = newIndent + line.TrimStart();
				return;
			}
		}

		// left trim ... no else if
		if (oldIndent.Length < newIndent.Length)
		{
			// Growing: spaces equal to the length difference are added on the left, even if
			// newIndent uses tabs. With old 4 and new 8, four spaces are added. Equal lengths
			// leave the line unchanged.
			int padding = newIndent.Length - oldIndent.Length;
			line = line.PadLeft(line.Length + padding, ' ');
		}
	}
	// ===================================
	[DebuggerStepThrough]
	public static string ExtraIndent(string baseIndent, string line)
	{
		// left trim original
		if (line.StartsWith(baseIndent, StringComparison.Ordinal))
		{
			// Returns only the whitespace beyond baseIndent, and only when the line starts with
			// baseIndent exactly. A base of four spaces and a line indented by six gives two
			// spaces.
			string indent = LeadingWhitespace(line);
			if (indent.Length > baseIndent.Length)
			{
				return indent.Substring(baseIndent.Length);
			}
		}
		return "";
	}
	// ===================================
	[DebuggerStepThrough]
	public static void RemoveIndent(ref string line, int length)
	{
		// Removes the prefix only when its first length characters are all whitespace and the line
		// is longer than length. A line of exactly length characters is left as is.
		if (line.Length > length && line.Substring(0, length).Trim().Length == 0)
		{
			line = line.Remove(0, length);
		}
	}
	// ===================================
	[DebuggerStepThrough]
	public static void InsertSpaceAt(ref string line, int position)
	{
		// Inserts one space at position unless a space already sits there or just before it.
		// position must be within the line, and position 0 does nothing.
		if (position > 0 && line[position] != ' ' && line[position - 1] != ' ')
		{
			line = line.Insert(position, " ");
		}
	}
}
