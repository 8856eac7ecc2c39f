/*
 * Rewrites individual source lines as text, editing each line in place through a ref string. The
 * comparison rewrite works in layers: _g1679 finds operands such as Me, DBNull.Value, GetType(...)
 * and Cursor, _g1678 runs an == pass and then a != pass, and _g1677 makes the edit while keeping
 * the operand's start and end offsets current. Other methods convert literal prefixes to "&H" and
 * "&B", add suffixes to "&H" literals, flatten a Using declaration list, drop empty argument lists
 * and fold one-statement If blocks. The scanning loops return early once App._g21 is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static partial class Copyright_LorriVik_g1645
{
	#region Methods
	/// <summary>
	/// Splits text at the first "(" followed by _g2056, as found by _g1191. If the marker is found
	/// at index 5, the method returns the trimmed first five characters, and suffix holds the
	/// trimmed rest starting with the parenthesis. If it is absent, text comes back untouched with
	/// an empty suffix.
	/// </summary>
	public static string _g1674(string text, out bool hasSuffix, out string suffix)
	{
		int index = Copyright_LorriVik_g1155._g1191(text, "(" + Copyright_LorriVik_g1950._g2056, 0, false, true);
		if (index > -1)
		{
			hasSuffix = true;
			suffix = text.Substring(index).Trim();
			return text.Substring(0, index).Trim();
		}
		hasSuffix = false;
		suffix = "";
		return text;
	}
	/// <summary>
	/// Each of the four keyword patterns carries a trailing space, so a keyword matches only when a
	/// space follows it on the trimmed line.
	/// </summary>
	public static bool Copyright_LorriVik_g1675(string line)
	{
		string trimmed = line.Trim();
		return Copyright_LorriVik_g1155._g1167(trimmed, Copyright_LorriVik_g1950.Copyright_LorriVik_g2115 + " ", false, true) || Copyright_LorriVik_g1155._g1167(trimmed, Copyright_LorriVik_g1950._g2113 + " ", false, true) || Copyright_LorriVik_g1155._g1167(trimmed, Copyright_LorriVik_g1950._g2022 + " ", false, true) || Copyright_LorriVik_g1155._g1167(trimmed, Copyright_LorriVik_g1950._g2114 + " ", false, true);
	}
	public static bool _g1676(string line)
	{
		return Copyright_LorriVik_g1155._g1192(line, "Public", 0, false, true) > -1 || Copyright_LorriVik_g1155._g1192(line, "Protected", 0, false, true) > -1 || Copyright_LorriVik_g1155._g1192(line, "Friend", 0, false, true) > -1 || Copyright_LorriVik_g1155._g1192(line, "Private", 0, false, true) > -1;
	}

	/// <summary>
	/// Rewrites a two-character comparison op next to the operand between operandStart and
	/// operandEnd. The first phase handles the operand on the left, the second handles it on the
	/// right, and both may run in one call. With replacementOperator empty and methodName set, the
	/// call form is used: for operand a in "a == b", "b" becomes "b)" and the four characters " ==
	/// " become ".Equals(", giving "a.Equals(b)".
	/// </summary>
	public static void _g1677(ref string line, string operand, string op, string replacementOperator, string methodName, string context, ref int operandStart, ref int operandEnd)
	{
		int opLength = op.Length;
		// These snapshots feed the finally block. If neither phase commits, the spaces inserted
		// while probing are undone and the offsets are restored.
		string originalLine = line;
		bool changed = false;

		int originalStart = operandStart;
		int originalEnd = operandEnd;

		try
		{
			if (operandEnd < line.Length && Copyright_LorriVik_g1145._g1149(line.Substring(operandEnd).TrimStart(), op))
			{
				int nextOpIndex = Copyright_LorriVik_g1145._g1152(line, op, operandEnd);
				// Forces a space on each side of the operator. The call form later replaces
				// exactly four characters starting one before the operator, so it relies on this
				// space-op-space shape.
				if (line[nextOpIndex - 1] != ' ')
				{
					line = line.Insert(nextOpIndex, " ");
					++nextOpIndex;
				}
				if (nextOpIndex < line.Length - opLength && line[nextOpIndex + opLength] != ' ')
				{
					line = line.Insert(nextOpIndex + opLength, " ");
				}

				string nextOperand = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(line, nextOpIndex + opLength - 1, _g1306.None).Trim();
				if (nextOperand.Length == 0)
				{
					return;
				}

				string nextName;
				string nextArguments;
				string nextRest;
				// A bare name with no arguments or trailing text that _g1834 accepts is left
				// alone. Because changed is still false, the spacing inserted above is discarded.
				if (_g1378._g149(nextOperand, true, out nextName, out nextArguments, out nextRest) && nextArguments.Length == 0 && nextRest.Length == 0 && _g1823._g1834(nextName))
				{
					return;
				}

				// Check the characters before the beginning of the conditional expression so as not to have problems with repetitive conditionals.
				char precedingChar;
				if (operandStart > 0)
				{
					precedingChar = Copyright_LorriVik_g1155._g1209(line, operandStart - 1);
					if (ComparisonOperatorChars.Contains(precedingChar))
					{
						return;
					}
				}

				string nextRoot = Copyright_LorriVik_g1315._g1372(nextOperand);
				if (nextRoot.Length > 0 && _g1823._g139(nextRoot))
				{
					return;
				}

				changed = true;
				if (replacementOperator.Length > 0)
				{
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, nextOpIndex, opLength, replacementOperator);
				}
				else if (methodName.Length > 0)
				{
					int nextOperandIndex = Copyright_LorriVik_g1145._g1152(line, nextOperand, nextOpIndex);
					// The closing parenthesis goes in first, after the operand, so nextOpIndex is
					// still correct when the operator and its spaces are replaced.
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, nextOperandIndex, nextOperand.Length, nextOperand + ")");
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, nextOpIndex - 1, 4, "." + methodName + "(");
				}

				// For != the negation is made by prefixing the operand with _g2050 and a space,
				// except when the replacement is _g2037. The offsets shift by the prefix length so
				// they still bracket the operand.
				if (op == "!=" && replacementOperator != Copyright_LorriVik_g1950._g2037)
				{
					string negated = Copyright_LorriVik_g1950.Copyright_LorriVik_g2050 + " " + operand;
					int negationLength = Copyright_LorriVik_g1950.Copyright_LorriVik_g2050.Length + 1;
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, operandStart, operand.Length, negated);
					nextOpIndex += negationLength;
					operandStart += negationLength;
					operandEnd += negationLength;
				}
			}
			// In the second phase, the text before the operand, with trailing spaces trimmed, ends
			// in op, so the operand is the right-hand side.
			if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, operandStart).TrimEnd(), op))
			{
				int prevOpIndex = Copyright_LorriVik_g1145._g1154(line, op, operandStart);

				// Exclude expressions followed by a member reference or being called on.
				char followingChar;
				if (operandEnd < line.Length)
				{
					followingChar = Copyright_LorriVik_g1155._g1207(line, operandEnd);
					if (followingChar == '.' || followingChar == '[')
					{
						return;
					}
				}

				if (prevOpIndex > 0 && line[prevOpIndex - 1] != ' ')
				{
					line = line.Insert(prevOpIndex, " ");
					++prevOpIndex;
					++operandStart;
					++operandEnd;
				}

				string prevOperand = Copyright_LorriVik_g1315._g1354(line, prevOpIndex - 1, _g1306.None).Trim();
				string prevName;
				string prevArguments;
				string prevRest;
				if (_g1378._g149(prevOperand, true, out prevName, out prevArguments, out prevRest) && prevArguments.Length == 0 && prevRest.Length == 0 && _g1823._g1834(prevName))
				{
					return;
				}

				int parenEnd;
				string innerText;
				string outerText;
				// A left operand that starts with "(" is unwrapped by _g479. If its inner text,
				// passed through _g1839, satisfies _g1834, the comparison is kept as it is.
				if (Copyright_LorriVik_g1145._g1147(prevOperand, '(') && _g432._g479(ref prevOperand, 0, out parenEnd, out innerText, out outerText) && _g1823._g1834(_g1823._g1839(innerText)))
				{
					return;
				}

				// A dotted left operand that _g1829 accepts in this context is skipped. This check
				// does not apply when the operand is _g2051 or when methodName is Equals.
				if (operand != Copyright_LorriVik_g1950._g2051 && prevOperand.Length > 0 && prevOperand.IndexOf('.') > -1 && methodName != "Equals" && _g1823._g1829(prevOperand, context))
				{
					return;
				}

				if (line[prevOpIndex + opLength] != ' ')
				{
					line = line.Insert(prevOpIndex + opLength, " ");
					++operandStart;
					++operandEnd;
				}

				changed = true;
				if (replacementOperator.Length > 0)
				{
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, prevOpIndex, opLength, replacementOperator);

					int lengthDelta;
					if (replacementOperator.Length > opLength)
					{
						lengthDelta = replacementOperator.Length - opLength;
					}
					else
					{
						lengthDelta = opLength - replacementOperator.Length;
					}
					operandStart += lengthDelta;
					operandEnd += lengthDelta;
				}
				else if (methodName.Length > 0)
				{
					// This is the same call rewrite with the operand as the argument: with operand
					// a, "b == a" becomes "b.Equals(a)".
					int operandIndex = Copyright_LorriVik_g1145._g1152(line, operand, prevOpIndex);
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, operandIndex, operand.Length, operand + ")");
					++operandStart;
					++operandEnd;
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, prevOpIndex - 1, 4, "." + methodName + "(");

					// The four characters " == " are replaced by methodName plus a dot and a
					// parenthesis, a net change of methodName.Length - 2. For Equals that is 6 - 2
					// = 4.
					int methodDelta = methodName.Length - 2;
					operandStart += methodDelta;
					operandEnd += methodDelta;
				}

				if (op == "!=")
				{
					// The operator edit above is already committed, so an early return here keeps
					// it even though no negation is added.
					if (operand != Copyright_LorriVik_g1950._g2051)
					{
						string prevRoot = Copyright_LorriVik_g1315._g1372(prevOperand);
						if (prevRoot.Length > 0 && _g1823._g139(prevRoot))
						{
							return;
						}
					}

					if (replacementOperator != Copyright_LorriVik_g1950._g2037)
					{
						int prevOperandIndex = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(line, prevOperand, prevOpIndex, false, true);
						Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, prevOperandIndex, prevOperand.Length, Copyright_LorriVik_g1950.Copyright_LorriVik_g2050 + " " + prevOperand);
						int notLength = Copyright_LorriVik_g1950.Copyright_LorriVik_g2050.Length + 1;
						operandStart += notLength;
						operandEnd += notLength;
					}
				}
			}
		}
		finally
		{
			if (!changed)
			{
				line = originalLine;
				operandStart = originalStart;
				operandEnd = originalEnd;
			}
		}
	}

	/// <summary>
	/// Skips lines with neither == nor !=. Both passes call _g1677 in operator-swap mode and share
	/// the ref offsets, so the != pass sees where the == pass left the operand. When _g1084 is set,
	/// != gets the same replacement as ==, and _g1677 adds the _g2050 prefix unless that
	/// replacement is _g2037. Otherwise != becomes _g2037 with no prefix.
	/// </summary>
	public static void _g1678(ref string line, string operand, string context, ref int operandStart, ref int operandEnd)
	{
		if (Copyright_LorriVik_g1145._g1152(line, "==") == -1 && Copyright_LorriVik_g1145._g1152(line, "!=") == -1)
		{
			return;
		}

		_g1677(ref line, operand, "==", Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2036), "", context, ref operandStart, ref operandEnd);
		if (Copyright_LorriVik_g1080._g1084)
		{
			_g1677(ref line, operand, "!=", Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2036), "", context, ref operandStart, ref operandEnd);
		}
		else
		{
			_g1677(ref line, operand, "!=", Copyright_LorriVik_g1950._g2037, "", context, ref operandStart, ref operandEnd);
		}
	}
	/// <summary>
	/// Looks for each operand kind in turn: _g2051, then Me unless skipMe is set, then
	/// DBNull.Value, GetType(...) calls and Cursor references. It hands each occurrence to _g1678
	/// with its span. Returning on App._g21 can leave the line partly rewritten.
	/// </summary>
	public static void _g1679(ref string line, bool skipMe, string context)
	{
		int index = -1;
		// The index is passed by ref and may move right, so the next search starts one past the
		// operand's new start and does not find the same occurrence again.
		while ((index = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2051, index + 1, false, true)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			int end = index + Copyright_LorriVik_g1950._g2051.Length;
			_g1678(ref line, Copyright_LorriVik_g1950._g2051, context, ref index, ref end);
		}

		if (!skipMe)
		{
			int meIndex = -1;
			while ((meIndex = Copyright_LorriVik_g1155._g1192(line, "Me", meIndex + 1, false, true)) > -1)
			{
				if (App._g21)
				{
					return;
				}
				int meEnd = meIndex + "Me".Length;
				_g1678(ref line, "Me", context, ref meIndex, ref meEnd);
			}
		}

		int dbNullIndex = -1;
		while ((dbNullIndex = Copyright_LorriVik_g1155._g1192(line, "DBNull.Value", dbNullIndex + 1, false, true)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			int dbNullEnd = dbNullIndex + "DBNull.Value".Length;
			_g1678(ref line, "DBNull.Value", context, ref dbNullIndex, ref dbNullEnd);
		}

		int getTypeIndex = -1;
		while ((getTypeIndex = Copyright_LorriVik_g1155._g1191(line, "GetType(", getTypeIndex + 1, false, true)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			int openParen = line.IndexOf('(', getTypeIndex);
			int closeParen = _g233._g238(line, openParen, _g231.Round);
			if (closeParen > -1)
			{
				int getTypeEnd = closeParen + 1;

				int getTypeStart;
				// When _g793 reports a qualifier, the expression is widened back to the qualifier.
				// _g792 takes it from the text that ends just before the character preceding
				// GetType.
				if (_g786._g793(line, getTypeIndex))
				{
					string qualifier = _g786._g792(line.Substring(0, getTypeIndex - 1));
					getTypeStart = Copyright_LorriVik_g1145._g1154(line, qualifier, getTypeIndex);
				}
				else
				{
					getTypeStart = getTypeIndex;
				}

				string getTypeExpression = line.Substring(getTypeStart, getTypeEnd - getTypeStart);

				_g1678(ref line, getTypeExpression, context, ref getTypeStart, ref getTypeEnd);
			}
		}

		int cursorIndex = -1;
		while ((cursorIndex = Copyright_LorriVik_g1155._g1191(line, "Cursor", cursorIndex + 1, false, true)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			int cursorEnd = cursorIndex + "Cursor".Length;

			int cursorStart;
			if (_g786._g793(line, cursorIndex))
			{
				string cursorQualifier = _g786._g792(line.Substring(0, cursorIndex - 1));
				cursorStart = Copyright_LorriVik_g1145._g1154(line, cursorQualifier, cursorIndex);
			}
			else
			{
				cursorStart = cursorIndex;
			}

			string cursorExpression = line.Substring(cursorStart, cursorEnd - cursorStart);

			_g1678(ref line, cursorExpression, context, ref cursorStart, ref cursorEnd);
		}
	}
	/// <summary>
	/// True when word is immediately followed by ")" and the word before the matching "(" is
	/// _g1981, DirectCast or TryCast. For "DirectCast(o, Form)" with "Form" at index 14, position
	/// 18 holds ")" and DirectCast precedes the opening parenthesis.
	/// </summary>
	public static bool Copyright_LorriVik_g465(string line, string word, int index)
	{
		if (line.Length > index + word.Length && line.Substring(index + word.Length, 1) == ")")
		{
			int openParen = _g233._g239(line, index + word.Length, _g231.Round);
			string precedingWord = _g786._g791(line.Substring(0, openParen));
			if (precedingWord == Copyright_LorriVik_g1950._g1981 || precedingWord == "DirectCast" || precedingWord == "TryCast")
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Requires three things. The next line found by _g1344 starts with #End If, the line before
	/// the block start from _g457 matches _g1989, and the line before that starts with #If or
	/// #Else. nextIndex is set even when the result is false.
	/// </summary>
	public static bool Copyright_LorriVik_g1680(List<string> lines, int lineIndex, out int nextIndex)
	{
		nextIndex = Copyright_LorriVik_g1315._g1344(lines, lineIndex + 1);
		if (nextIndex > -1 && Copyright_LorriVik_g1145._g1149(lines[nextIndex].TrimStart(), "#End If"))
		{
			int blockStart = _g432._g457(lines, lineIndex);
			if (blockStart > -1)
			{
				int previousIndex = Copyright_LorriVik_g1315._g1348(lines, blockStart - 1);
				if (previousIndex > -1 && Copyright_LorriVik_g1155._g1167(lines[previousIndex].Trim(), Copyright_LorriVik_g1950._g1989, true, false))
				{
					int directiveIndex = Copyright_LorriVik_g1315._g1348(lines, previousIndex - 1);
					if (directiveIndex > -1)
					{
						if (Copyright_LorriVik_g1145._g1149(lines[directiveIndex].TrimStart(), "#If") || Copyright_LorriVik_g1145._g1149(lines[directiveIndex].TrimStart(), "#Else"))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Turns a "0X" found by _g1191 into "&amp;H", but only when the character before it is not a
	/// digit, an underscore or a character _g789 accepts. An occurrence at position 0 is left as it
	/// is, and one that ends the line stops the whole scan.
	/// </summary>
	private static void ConvertHexPrefixes(ref string line)
	{
		int index = -1;
		while ((index = Copyright_LorriVik_g1155._g1191(line, "0X", index + 1, true, false)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			if (index != 0)
			{
				if (index + 1 == line.Length - 1)
				{
					return;
				}
				if (index <= 0 || !_g786._g789(line[index - 1]) && !char.IsDigit(line[index - 1]) && line[index - 1] != '_')
				{
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, index, 2, "&H");
					// This loop strips leading zeros. For "0x007", the zero at the first digit is
					// removed twice, giving "&H7", and the loop stops at the 7. A zero followed by
					// I, L, S or U is kept, so "0x0L" keeps its digit.
					for (int digitIndex = index + 2; digitIndex < line.Length; digitIndex++)
					{
						if (line[digitIndex] != '0')
						{
							break;
						}
						if (digitIndex + 1 < line.Length)
						{
							if (_g786._g789(line[digitIndex + 1]) || char.IsDigit(line[digitIndex + 1]))
							{
								switch (char.ToUpper(line[digitIndex + 1]))
								{
									case 'I':
										  continue;
									case 'L':
										  continue;
									case 'S':
										  continue;
									case 'U':
										  continue;
									default:
										line = line.Remove(digitIndex, 1);
										--digitIndex;
										break;
								}
							}
						}
					}
					// If an ampersand stands directly before the new prefix, a space is inserted
					// so the two do not run together.
					if (index > 0 && line[index - 1] == '&')
					{
						line = line.Insert(index, " ");
					}
				}
			}
		}
	}

	/// <summary>
	/// Works the same way as ConvertHexPrefixes, using "0b" and "&amp;B", but does not strip zeros.
	/// </summary>
	private static void ConvertBinaryPrefixes(ref string line)
	{
		int index = -1;
		while ((index = Copyright_LorriVik_g1155._g1191(line, "0b", index + 1, true, false)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			if (index != 0)
			{
				if (index + 1 == line.Length - 1)
				{
					return;
				}
				if (index <= 0 || !_g786._g789(line[index - 1]) && !char.IsDigit(line[index - 1]) && line[index - 1] != '_')
				{
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, index, 2, "&B");
					if (index > 0 && line[index - 1] == '&')
					{
						line = line.Insert(index, " ");
					}
				}
			}
		}
	}

	/// <summary>
	/// Only "&amp;H" literals whose first digit is 8 through F and whose length, measured by
	/// _g1003, is at least 10 characters are considered. That is "&amp;H" plus eight digits, where
	/// such a first digit sets the top of 32 bits. _g1001 classifies each literal to choose U, L or
	/// UL. A literal right after "CInt(" ends the scan when skipInsideCInt is set.
	/// </summary>
	public static void _g1681(ref string line, Copyright_LorriVik_g0 language, bool skipInsideCInt)
	{
		int index = -1;
		while ((index = Copyright_LorriVik_g1155._g1191(line, "&H", index + 1, true, false)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			if (index + 2 < line.Length)
			{
				if (skipInsideCInt && Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, index).TrimEnd(), "CInt("))
				{
					return;
				}

				switch (line[index + 2].ToString().ToUpper())
				{
					case "8":
					case "9":
					case "A":
					case "B":
					case "C":
					case "D":
					case "E":
					case "F":
						int literalLength = _g964._g1003(line.Substring(index));
						if (literalLength < 10)
						{
							continue;
						}
						string literal = line.Substring(index, literalLength);
						bool skip;
						Copyright_LorriVik_g1375 literalType = _g964._g1001(literal, language, out skip);
						if (skip)
						{
							continue;
						}

						string suffix = "";
						switch (literalType)
						{
							case Copyright_LorriVik_g1375.UnsignedInt:
								suffix = "U";
								break;
							case Copyright_LorriVik_g1375.Long:
								suffix = "L";
								break;
							case Copyright_LorriVik_g1375.UnsignedLong:
								suffix = "UL";
								break;
						}

						// The suffix is skipped if the next character is already L or U, so an
						// existing suffix is not doubled.
						if (suffix.Length > 0)
						{
							if (index + literalLength == line.Length)
							{
								line = line + suffix;
							}
							else if (char.ToUpper(line[index + literalLength]) != 'L' && char.ToUpper(line[index + literalLength]) != 'U')
							{
								line = line.Insert(index + literalLength, suffix);
							}
						}

						break;
				}
			}
		}
	}

	/// <summary>
	/// Replaces the first parenthesized group, including its parentheses, with its comma-separated
	/// parts converted by _g1878 and joined with ", ". Parts with an "=" are also collected into
	/// assignments. For "Using(a)", where _g795 returns "a", the result is "Usinga", and a space is
	/// then inserted to give "Using a".
	/// </summary>
	public static void _g1682(ref string line, out string assignments)
	{
		assignments = "";
		Copyright_LorriVik_g1155._g1186(ref line, "using", "Using", false, false, true);

		int openParen = line.IndexOf('(');
		if (openParen > -1)
		{
			int closeParen = _g233._g238(line, openParen, _g231.Round);
			if (closeParen > -1)
			{
				string declarations = "";
				string inner = _g233._g234(line, openParen, closeParen);
				string[] parts = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(inner, ',');
				string previousType = "";
				for (int partIndex = 0; partIndex < parts.Length; partIndex++)
				{
					string part = parts[partIndex].Trim();

					string declaration = "";
					string name = _g786.Copyright_LorriVik_g795(part);
					if (part == name)
					{
						declaration = part;
					}
					else
					{
						if (App._g43 == Copyright_LorriVik_g0.CSharpCode && previousType.Length > 0)
						{
							part = previousType + " " + part;
						}
						declaration = _g1872._g1878(part, true);
						// A declaration matching _g1985 loses its first four characters.
						// previousType then records the name, with its (Of ...) group if present,
						// and in C# mode later parts are prefixed with it.
						if (Copyright_LorriVik_g1155._g1167(declaration, Copyright_LorriVik_g1950.Copyright_LorriVik_g1985, false, true))
						{
							declaration = declaration.Substring(4);
							if (Copyright_LorriVik_g1145._g1149(part, name + "(Of "))
							{
								int typeOpen = part.IndexOf('(');
								int typeClose = _g233._g238(part, typeOpen, _g231.Round);
								if (typeClose > -1)
								{
									previousType = name + part.Substring(typeOpen, 1 + typeClose - typeOpen);
								}
								else
								{
									previousType = name;
								}
							}
							else
							{
								previousType = name;
							}
						}
						else if (Copyright_LorriVik_g1145._g1149(Copyright_LorriVik_g1145._g1146(part), name + "="))
						{
							assignments = assignments + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + Copyright_LorriVik_g1155._g1162(line) + declaration;

							int equalsIndex = declaration.IndexOf('=');
							declaration = declaration.Substring(0, equalsIndex).Trim();
						}
					}

					if (partIndex == 0)
					{
						declarations = declaration;
					}
					else
					{
						declarations = declarations + ", " + declaration;
					}
				}

				Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, openParen, 1 + closeParen - openParen, declarations);
				if (line[openParen - 1] != ' ')
				{
					line = line.Insert(openParen, " ");
				}
			}
		}
	}

	/// <summary>
	/// Removes an empty argument list after a type name that follows _g2111, including one placed
	/// after an (Of ...) group. The list is kept when the closing parenthesis is followed by "{".
	/// Lines without "(" are skipped at once, and a preceding _g2089 ends the scan.
	/// </summary>
	public static void _g1683(ref string line)
	{
		if (line.IndexOf('(') == -1)
		{
			return;
		}
		int index = -1;
		while ((index = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2111, index + 1, false, true)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, index).TrimEnd(), Copyright_LorriVik_g1950._g2089))
			{
				return;
			}
			int nameStart = index + Copyright_LorriVik_g1950._g2111.Length;

			string typeName = _g786.Copyright_LorriVik_g795(line.Substring(nameStart));
			int typeIndex = Copyright_LorriVik_g1145._g1152(line, typeName, nameStart);
			int typeEnd = typeIndex + typeName.Length;
			if (Copyright_LorriVik_g1155._g1207(line, typeEnd) == '(')
			{
				int argumentsOpen = -1;
				int firstParen = line.IndexOf('(', typeEnd);
				if (Copyright_LorriVik_g1145._g1149(line.Substring(firstParen), "(Of "))
				{
					int genericClose = _g233._g238(line, firstParen, _g231.Round);
					if (genericClose == -1)
					{
						continue;
					}
					if (Copyright_LorriVik_g1155._g1207(line, genericClose + 1) == '(')
					{
						argumentsOpen = line.IndexOf('(', genericClose + 1);
					}
				}
				else
				{
					argumentsOpen = firstParen;
				}

				if (argumentsOpen > -1 && Copyright_LorriVik_g1155._g1207(line, argumentsOpen + 1) == ')')
				{
					int argumentsClose = line.IndexOf(')', argumentsOpen + 1);
					if (argumentsClose + 1 == line.Length || Copyright_LorriVik_g1155._g1207(line, argumentsClose + 1) != '{')
					{
						line = line.Remove(argumentsOpen, 1 + argumentsClose - argumentsOpen);
					}
				}
			}
		}
	}

	/// <summary>
	/// Folds a one-statement If ... Then block. When the next line found is not Else, ElseIf or End
	/// If and the one after it is End If, statementIndex is set to the body line. Every other index
	/// up to End If is then set to "ignore". With If at 3, body at 4 and End If at 5,
	/// statementIndex becomes 4 and lines[5] becomes "ignore".
	/// </summary>
	public static void _g1684(string line, List<string> lines, int lineIndex, ref int statementIndex)
	{
		if (Copyright_LorriVik_g1145._g1149(line.TrimStart(), "If ") && Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line, " Then"))
		{
			int bodyIndex = Copyright_LorriVik_g1315._g1344(lines, lineIndex + 1);
			if (bodyIndex > -1)
			{
				string body = lines[bodyIndex].Trim();
				if (body != "Else" && !Copyright_LorriVik_g1145._g1149(body, "ElseIf") && !Copyright_LorriVik_g1145._g1149(body, "End If"))
				{
					int endIndex = Copyright_LorriVik_g1315._g1344(lines, bodyIndex + 1);
					if (endIndex > -1)
					{
						string endLine = lines[endIndex].Trim();
						if (endLine == "End If")
						{
							statementIndex = bodyIndex;
							for (int j = lineIndex + 1; j <= endIndex; j++)
							{
								if (j != bodyIndex)
								{
									lines[j] = "ignore";
								}
							}
						}
					}
				}
			}
		}
	}
	#endregion
}
