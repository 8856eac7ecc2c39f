using System;
using System.Diagnostics;

internal static partial class CharacterExtensionMethods
{
	/// <summary>
	/// Any of these characters anywhere in the trimmed text rejects it in IsValidIdentifier; '.'
	/// and '@' are deliberately absent so qualified and verbatim names can pass.
	/// </summary>
	private static readonly char[] InvalidIdentifierCharacters = { ' ', '{', '}', '[', ']', '(', ')', '=', ',', '/', '<', '>', '+', '*', '-', ';', ':', '"', '^', '~', '#', '%', '&', '|', '\'', '\\', '?', '!' };

	[DebuggerStepThrough]
	public static bool IsIdentifierStartCharacter(char ch)
	{
		if (IsLetter(ch)) // if we find a letter
			return true; // might be the beginning of an identifier

		if (ch == '_')
			return true; // the underscore is always a valid part of an identifier

		if (ch == '@')
			return true; // though unusual, we'll allow a '@' in front (as in '@System.String')

		return false; // otherwise, return false
	}

	[DebuggerStepThrough]
	public static bool IsIdentifierCharacter(char ch)
	{
		// digits and letters are valid parts of an identifier string, as is the underscore
		return (IsLetter(ch) || char.IsDigit(ch) || ch == '_');
	}

	[DebuggerStepThrough]
	public static bool IsLetter(char ch)
	{
		if (ch == '\0')
			return false;

		if (ch == '$')
			return true; // note: C# considers the '$' to be a letter but VB does not

		// Every char above 127 counts as a letter, so IsIdentifierCharacter and the scanners below
		// treat all non-ASCII text as identifier content.
		if (ch > 127) // C# will consider USC2 extended characters
			return true; // to be letters (and digits!)

		return char.IsLetter(ch);
	}

	[DebuggerStepThrough]
	public static bool IsValidIdentifier(string text)
	{
		if (text.Length == 0)
			return false; // if we were passed an empty string

		// Only the last '@' is checked; an '@' at index 0 gives 0, which skips the test, so a
		// leading '@' is allowed.
		int intAtSignIndex = text.LastIndexOf('@');
		if (intAtSignIndex > 0)
		{
			// if there is an '@' sign in the identifier, it must be preceded by a '.'
			if (text[intAtSignIndex - 1] != '.')
			{
				return false;
			}
		}

		// the first character cannot be a digit
		if (char.IsDigit(text[0]))
			return false;

		// if string contains any spaces or bracket type characters, it's not an identifier
		if (text.Trim().IndexOfAny(InvalidIdentifierCharacters) > -1)
			return false;

		return true; // is valid
	}

	[DebuggerStepThrough]
	public static string LastIdentifier(string text)
	{
		text = text.TrimEnd();

		if (text.Length == 0)
			return ""; // if passed an empty string

		// Scans right to left, so "a.b.Foo1" yields "Foo1": digits and '_' are kept and the '.'
		// ends the scan.
		for (int i = (text.Length - 1); i > -1; i--)
		{
			// don't count digits as delimiters - as an identifier can contain digits
			// if we find an '@' before a Char.IsLetter or '_', we are within a "verbatim" identifier
			if (text[i] == '@')
				return text.Substring(i);

			// as soon as we find any character that cannot be in an identifier, we return the identifier
			// because an identifier cannot contain a '.' we'll find that first indicating the end of an
			// un-"verbatim" identifier
			if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
				return text.Substring(i + 1);
		}

		return text; // if we got this far the entire string is one identifier
	}

	public static string LastQualifiedIdentifier(string text)
	{
		text = text.TrimEnd();

		if (text.Length == 0)
			return ""; // if passed an empty string

		// Unlike LastIdentifier, a '.' does not stop this scan, so "x = a.b.c" yields "a.b.c"; the
		// scan stops at the space.
		for (int i = (text.Length - 1); i > -1; i--)
		{
			// don't count digits as delimiters - as an identifier can contain digits
			// as soon as we find any character that cannot be in an identifier, we return the identifier part we have
			// except, an identifier can contain '.' characters, when we and '@' character means we are
			// within a "verbatim" identifier
			if ((!IsLetter(text[i]) && !(char.IsDigit(text, i))) && text[i] != '_')
			{
				// if we find an '@' before a Char.IsLetter or '_', we are within a "verbatim" identifier,
				// as long as it's just before a '.' of some sort - but an '@' cannot be the first character of
				// an identifier (that would be a syntax)
				if (text[i] == '@')
				{
					if (i > 1 && text[i - 1] != '.')
						return text.Substring(i); // the identifier
				}

				// to get the first character of the identifier we check whether are in a "verbatim" identifier
				// otherwise it was a '.' that we found - the first character of the identifier is the first character after the
				// '.'
				else if (i <= 0 || text[i] != '.')
				{
					return text.Substring(i + 1); // the identifier
				}
			}
		}

		return text; // if we got this far the entire string is an identifier
	}

	[DebuggerStepThrough]
	public static bool IsVerbatimAtSign(string text, int position)
	{
		// if the '@' char at the given position is preceded by a '.'
		if (position > 0 && text[position - 1] == '.')
		{
			// then it's the start of an identifier string
			return true;
		}

		return false;
	}

	[DebuggerStepThrough]
	public static bool IsVerbatimAtSign(string text, int position, out int dotPosition)
	{
		// if the '@' char at the given position is preceded by a '.'
		if (position > 0 && text[position - 1] == '.')
		{
			// then it's the start of an identifier string
			dotPosition = (position - 1);
			return true;
		}

		// -1 means no dot was found; callers must check the return value before using dotPosition.
		dotPosition = -1;
		return false;
	}

	[DebuggerStepThrough]
	public static string FirstIdentifier(string text)
	{
		text = text.TrimStart();

		if (text.Length == 0)
			return ""; // if passed an empty string

		// An empty result means either blank input or a first character that cannot start an
		// identifier; callers cannot tell which.
		if (!IsIdentifierStartCharacter(text[0])) // if the first character is not a letter or an '_' or a '@'
			return ""; // the first identifier isn't valid

		// Starts at 1 because text[0] was already accepted; a leading '@' is kept, but any later
		// '@' or '.' ends the result.
		for (int i = 1; i < text.Length; i++)
		{
			// don't count digits or underscores as delimiters - as an identifier can contain digits or underscores
			// as soon as we find any character that cannot be in an identifier, we return the identifier
			// (because an identifier cannot contain '.' or '@' characters, fully-qualified references always get
			// trimmed if they're in front)
			if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
				return text.Substring(0, i);
		}

		return text; // if we got this far the string is one valid identifier
	}

	[DebuggerStepThrough]
	public static string FirstQualifiedIdentifier(string text)
	{
		// NOTE: this method doesn't work to find the entire first identifier if it's a "verbatim" identifier with
		// fully-qualified references

		text = text.TrimStart();

		if (text.Length == 0)
			return ""; // if passed an empty string

		if (!IsIdentifierStartCharacter(text[0])) // if the first character is not a letter or an '_' or a '@'
			return ""; // the first identifier isn't valid

		// Set after a '.' so that an immediately following '@' is accepted, e.g. "a.@b" is read to
		// the end rather than stopping at '@'.
		bool boolPreviousWasAtSign = false;
		for (int i = 1; i < text.Length; i++)
		{
			// don't count digits or underscores as delimiters - as an identifier can contain digits or underscores
			// if we find an '@' before a Char.IsLetter or '_', we are within a "verbatim" identifier
			// as soon as we find any character that cannot be in an identifier, we return the identifier - except
			// in the following case:
			// because an identifier cannot contain '.' or '@' characters, fully-qualified references always get
			// trimmed if they're in front - except when this is a "verbatim" identifier, since then an '@' can be in
			// front and '.' characters would be in the middle and end
			if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
			{
				// A second '.' after a '.' also sets the flag and continues, so "a..b" is returned
				// whole.
				if (!(boolPreviousWasAtSign && text[i] == '@'))
				{
					if (text[i] == '.')
					{
						boolPreviousWasAtSign = true;
						continue; // the '.' is valid in a verbatim identifier (i.e., not the first one)
					}

					return text.Substring(0, i);
				}
			}

			// Any identifier character clears the flag, so an '@' is only accepted directly after
			// a '.'.
			boolPreviousWasAtSign = false;
		}

		return text; // if we got this far the string is one valid identifier
	}

	[DebuggerStepThrough]
	public static string FilterIdentifierCharacters(string text)
	{
		// Builds the string with repeated concatenation, one allocation per kept character; the
		// result is "" when nothing qualifies.
		string strFiltered = "";
		for (int i = 0; i < text.Length; i++)
		{
			if (IsLetter(text[i]) || char.IsDigit(text[i]) || text[i] == '_')
			{
				strFiltered += text[i];
			}
		}
		return strFiltered;
	}
}
