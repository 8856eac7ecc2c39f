using System;
using System.Collections.Generic;

internal static partial class Copyright_LorriVik_g1645
{
	/// <summary>
	/// Inserts ".Chars" between a quote and a directly following "(" whenever _g1198 returns false
	/// for the position after the quote. The next search starts just past that quote, so the
	/// inserted text separates the pair and it is not matched again.
	/// </summary>
	public static void _g1661(ref string code)
	{
		int c = -1;
		while ((c = Copyright_LorriVik_g1145._g1152(code, "\"(", c + 1)) > - 1)
		{
			if (! Copyright_LorriVik_g1155._g1198(code, c + 1))
			{
				code = code.Insert(c + 1, ".Chars");
			}
		}
	}
	private static void ConvertEscapedChars(ref string code)
	{
		int c = -1;
		// Each search resumes one past the previous backslash. Because the condition requires a
		// result greater than 0, a backslash at index 0 ends the loop.
		while (c + 1 < code.Length && (c = Copyright_LorriVik_g1145._g1152(code, @"\", c + 1)) > 0)
		{
			if (App._g21)
			{
				return;
			}
			// A backslash that is the last character has no escape letter after it, so processing
			// stops.
			if (code.Length < c + 2)
			{
				return;
			}
			if (Copyright_LorriVik_g1155._g1198(code, c))
			{
				// The four characters \r\n are handled as one escape and become _g1777._g1781,
				// rather than being handled as two separate escapes.
				if (code.Length > c + 3 && code.Substring(c, 4) == @"\r\n")
				{
					SpliceIntoStringLiteral(ref code, ref c, 4, _g1777._g1781);
				}
				else if (code[c + 1] == 'u' || App._g43 != Copyright_LorriVik_g0.JavaCode && (code[c + 1] == 'x' || code[c + 1] =='U'))
				{
					if (code.Length > c + 2)
					{
						bool found = false;
						string hexNumber = _g1662(code, c + 2);
						if (hexNumber.Length == 4)
						{
							char ch = _g432._g458(code.Substring(c + 2, 4));
							if (ch != 0)
							{
								Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, c + 1, 5, ch.ToString());
								// Only "uXXXX" is replaced, so the backslash stays in front of the
								// new character. Stepping c back makes the next search find that
								// same backslash, so the pair is handled again as an ordinary
								// two-character escape.
								c--;
								found = true;
							}
						}
						if (!found)
						{
							// Used when there are not exactly four digits or _g458 gives 0. The
							// span covers the backslash, the letter and the digits, so "\x41"
							// becomes ChrW(&H41).ToString() spliced into the literal.
							SpliceIntoStringLiteral(ref code, ref c, 2 + hexNumber.Length, "ChrW(&H" + hexNumber + ").ToString()");
						}
					}
				}
				else
				{
					char escapedChar = code[c + 1];
					if (escapedChar == '\\')
					{
						Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, c, 2, @"\");
					}
					else if (escapedChar == '\'')
					{
						Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, c, 2, "'");
					}
					else if (escapedChar == '"')
					{
						// An escaped quote becomes a doubled quote, which is how a quote is
						// written inside the target's literals.
						Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, c, 2, "\"\"");
					}
					else
					{
						// Escapes for which GetCharExpression returns an empty string are left in
						// the text unchanged.
						string escapeCode = GetCharExpression(escapedChar, true);
						if (escapeCode.Length > 0)
						{
							SpliceIntoStringLiteral(ref code, ref c, 2, escapeCode);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Replaces length characters at index with replacement and keeps the surrounding literal
	/// valid. For "a\tb" with index 2 and length 2, the character before is 'a', so the prefix
	/// closes the literal with `" + `. The character after is 'b', so the suffix reopens it with `
	/// + "`.
	/// </summary>
	private static void SpliceIntoStringLiteral(ref string code, ref int index, int length, string replacement)
	{
		string prefix = "";
		if (index > 0)
		{
			// A lone quote just before index is the literal's opening quote, so it is removed and
			// index moves back with it. A doubled quote is an embedded quote, not a boundary, so
			// that case gets the `" + ` prefix instead.
			if (code[index - 1] == '"' && (index < 2 || code[index - 2] != '"'))
			{
				code = code.Remove(index - 1, 1);
				index = index - 1;
			}
			else
			{
				prefix = "\" + ";
			}
		}
		string suffix = "";
		// If the literal's closing quote directly follows the span, it is removed instead of
		// adding ` + "`. When the span reaches the end of code, no suffix is added.
		if (code.Length > index + length)
		{
			if (code[index + length] == '"')
			{
				code = code.Remove(index + length, 1);
			}
			else
			{
				suffix = " + \"";
			}
		}
		Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, index, length, prefix + replacement + suffix);
	}
	public static string _g1662(string code, int startIndex)
	{
		if (App._g43 == Copyright_LorriVik_g0.CSharpCode)
		{
			char c = code[startIndex - 1];
			for (int i = startIndex; i < code.Length; i++)
			{
				if ((c == 'u' || c == 'x') && i == startIndex + 4)
				{
					return code.Substring(startIndex, 4);
				}
				if (c == 'U' && i == startIndex + 8)
				{
					return code.Substring(startIndex, 8);
				}
				if (_g964._g986.IndexOf(code[i]) == - 1)
				{
					return code.Substring(startIndex, i - startIndex);
				}
			}
			return code.Substring(startIndex);
		}
		if (App._g43 == Copyright_LorriVik_g0.CPlusCode)
		{
			for (int i = startIndex; i < code.Length; i++)
			{
				if (_g964._g986.IndexOf(code[i]) == - 1)
				{
					return code.Substring(startIndex, i - startIndex);
				}
			}
			return code.Substring(startIndex);
		}
		if (App._g43 == Copyright_LorriVik_g0.JavaCode)
		{
			for (int i = startIndex; i < code.Length; i++)
			{
				if (i == startIndex + 4)
				{
					return code.Substring(startIndex, 4);
				}
				if (_g964._g986.IndexOf(code[i]) == - 1)
				{
					return code.Substring(startIndex, i - startIndex);
				}
			}
			return code.Substring(startIndex);
		}
		// Any other language gets an empty run.
		return "";
	}
	public static void _g1663(ref string code)
	{
		int c = -1;
		while ((c = Copyright_LorriVik_g1155._g1191(code, '^', c + 1)) > - 1)
		{
			if (App._g21)
			{
				return;
			}
			if (c + 1 < code.Length && code[c + 1] == '=')
			{
				// For C++, finding "Operator" means this is an operator declaration, and the whole
				// method returns without converting the rest of the text.
				if (App._g43 == Copyright_LorriVik_g0.CPlusCode && Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(code, "Operator", c, false, true) > - 1)
				{
					return;
				}
				
				string referencedExpression = Copyright_LorriVik_g1315._g1354(code, c, _g1306.None).Trim();
				// Expands "x ^= y" into an assignment that repeats the referenced expression
				// before _g2127. _g1194 is then applied to the whole string after each such
				// rewrite.
				Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, c, "^=".Length, " = " + referencedExpression + " " + Copyright_LorriVik_g1950._g2127 + " ");
				Copyright_LorriVik_g1155._g1194(ref code);
			}
			else
			{
				if (Copyright_LorriVik_g1155._g1196(code, "Operator", c, false, true) ==  - 1)
				{
					string referencedExpression = Copyright_LorriVik_g1315._g1354(code, c, _g1306.None).Trim();
					if (referencedExpression.Length > 0)
					{
						int openingParenthesis = Copyright_LorriVik_g1145._g1154(code, referencedExpression, c);
						if (openingParenthesis > 0)
						{
							string precedingText = code.Substring(0, openingParenthesis).TrimEnd(null);
							// Checks whether the operand is joined to && or || (or a single |)
							// before it, and later after it. In that case the operand is wrapped
							// in parentheses so the operator word keeps its grouping.
							bool foundBooleanLogic = Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(precedingText, "&&") || Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(precedingText, "||") || Copyright_LorriVik_g1145._g1148(precedingText, '|');
							string parameterOfReferencedMethod = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(code, c, _g1306.None).Trim();
							int indexOfClosingParenthesis = Copyright_LorriVik_g1145._g1152(code, parameterOfReferencedMethod, c);
							int indexAfterClosingParenthesis = indexOfClosingParenthesis + parameterOfReferencedMethod.Length;
							if (!foundBooleanLogic && indexAfterClosingParenthesis < code.Length)
							{
								string succeedingText = code.Substring(indexAfterClosingParenthesis).TrimStart(null);
								foundBooleanLogic = Copyright_LorriVik_g1145._g1149(succeedingText, "&&") || Copyright_LorriVik_g1145._g1149(succeedingText, "||") || Copyright_LorriVik_g1145._g1147(succeedingText, '|');
							}
							if (foundBooleanLogic)
							{
								// The ")" is inserted first, at the later index, so
								// openingParenthesis stays valid. The "(" lands before c, so c is
								// moved up by one to keep pointing at the ^.
								code = code.Insert(indexAfterClosingParenthesis, ")");
								code = code.Insert(openingParenthesis, "(");
								c++;
							}
						}
					}
				}
				Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, c, 1, " " + Copyright_LorriVik_g1950._g2127 + " ");
			}
		}
		
		// && and || must be replaced before the single-character loops below; otherwise each half
		// of the pair would be matched by the '&' or '|' search.
		Copyright_LorriVik_g1155._g1186(ref code, "&&", " " + Copyright_LorriVik_g1950._g1967 + " ", true, false, true);
		Copyright_LorriVik_g1155._g1186(ref code, "||", " " + Copyright_LorriVik_g1950._g2059 + " ", true, false, true);
		
		int i = -1;
		while ((i = Copyright_LorriVik_g1155._g1191(code, '&', i + 1)) > - 1)
		{
			if (App._g21)
			{
				return;
			}
			if (i > 0)
			{
				char precedingCharacter = Copyright_LorriVik_g1155._g1209(code, i - 1);
				// An & not preceded by an operand-like character (a character passing _g789, a
				// digit, '_', ')', ']' or '"') is left as it is.
				if (! _g786._g789(precedingCharacter) && ! Char.IsDigit(precedingCharacter) && precedingCharacter != '_' && precedingCharacter != ')' && precedingCharacter != ']' && precedingCharacter != '"')
				{
					continue;
				}
			}
			if (App._g43 == Copyright_LorriVik_g0.CPlusCode && i == code.Length - 1)
			{
				continue;
			}
			// "&H" starts a hex literal, such as the ones ChrW(&H...) produces above, so it is not
			// an operator.
			if (i + 1 < code.Length && code[i + 1] == 'H')
			{
				continue;
			}
			if (i + 1 < code.Length && code[i + 1] == '=')
			{
				if (App._g43 == Copyright_LorriVik_g0.CPlusCode && Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(code, "Operator", i, false, true) > - 1)
				{
					return;
				}
				
				string referencedExpression = Copyright_LorriVik_g1315._g1354(code, i, _g1306.None);
				int openingParenthesis = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(code, referencedExpression, i, false, true);
				if (openingParenthesis > - 1)
				{
					string extraSpace;
					// A space is added after the operator word only when "&=" is not already
					// followed by one.
					if (code[i + 2] != ' ')
					{
						extraSpace = " ";
					}
					else
					{
						extraSpace = "";
					}
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, i, 2, "= " + referencedExpression + " " + Copyright_LorriVik_g1950._g1966 + extraSpace);
				}
			}
			else
			{
				Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, i, 1, " " + Copyright_LorriVik_g1950._g1966 + " ");
			}
		}
		
		int j = -1;
		// Unlike the & loop, this loop does not check the preceding character, so every | that the
		// search finds is converted.
		while ((j = Copyright_LorriVik_g1155._g1191(code, '|', j + 1)) > - 1)
		{
			if (App._g21)
			{
				return;
			}
			if (j + 1 < code.Length && code[j + 1] == '=')
			{
				if (App._g43 == Copyright_LorriVik_g0.CPlusCode && Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(code, "Operator", j, false, true) > - 1)
				{
					return;
				}
				
				string referencedExpression = Copyright_LorriVik_g1315._g1354(code, j, _g1306.None);
				int openingParenthesis = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(code, referencedExpression, j, false, true);
				if (openingParenthesis > - 1)
				{
					string extraSpace;
					if (code[j + 2] != ' ')
					{
						extraSpace = " ";
					}
					else
					{
						extraSpace = "";
					}
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, j, 2, "= " + referencedExpression + " " + Copyright_LorriVik_g1950._g2058 + extraSpace);
				}
			}
			else
			{
				Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, j, 1, " " + Copyright_LorriVik_g1950._g2058 + " ");
			}
		}
		
		string[] NotOperators = new string[] {"!", "~"};
		foreach (string NotOperator in NotOperators)
		{
			// "! " and "~ " are collapsed first, so the operand directly follows the operator when
			// _g1355 reads it.
			Copyright_LorriVik_g1155._g1186(ref code, NotOperator + " ", NotOperator, true, false, true);
			int n = -1;
			while ((n = Copyright_LorriVik_g1155._g1192(code, NotOperator, n + 1, false, true)) > - 1)
			{
				if (App._g21)
				{
					return;
				}
				if (App._g43 != Copyright_LorriVik_g0.JavaCode)
				{
					// Outside Java, an operator declaration keeps its operand. The symbol becomes
					// "Not" and the method returns at once.
					if (Copyright_LorriVik_g1155._g1196(code, "Operator", n, false, true) > - 1)
					{
						Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, n, 1, "Not");
						return;
					}
				}
				
				string parameterOfReferencedMethod = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(code, n, _g1306.None);
				if (parameterOfReferencedMethod.Length == 0)
				{
					continue;
				}
				int indexAfterClosingParenthesis = Copyright_LorriVik_g1145._g1152(code, parameterOfReferencedMethod, n + 1) + parameterOfReferencedMethod.Length;
				// True means the operand may be part of a larger expression and needs its own
				// parentheses. The checks below clear it where the context already delimits the
				// operand.
				bool foundBooleanLogic = true;
				if (n > 0)
				{
					char precedingCharacter = Copyright_LorriVik_g1155._g1209(code, n - 1);
					if (precedingCharacter == '[')
					{
						foundBooleanLogic = false;
					}
					else if (precedingCharacter == '(' || precedingCharacter == ',')
					{
						foundBooleanLogic = false;
					}
					else if (precedingCharacter == '{')
					{
						foundBooleanLogic = false;
					}
					else if (precedingCharacter == ')')
					{
						foundBooleanLogic = false;
					}
					else if (precedingCharacter == '=')
					{
						// For "a==!b", the '=' before the '!' is preceded by another '=', so this
						// is a comparison; the flag stays true and the result is "a==(Not b)".
						int indexOfEqual = code.LastIndexOf('=', n - 1);
						char characterBeforeEqual = Copyright_LorriVik_g1155._g1209(code, indexOfEqual - 1);
						if (characterBeforeEqual != '=' && characterBeforeEqual != '!')
						{
							foundBooleanLogic = false;
						}
					}
					else
					{
						string precedingString = _g786._g792(code.Substring(0, n));
						if (precedingString.Length > 0)
						{
							switch (precedingString)
							{
								case "AndAlso": case "OrElse": case "And": case "Or": case "Xor": case "If": case "ElseIf": case "While": case "Return":
									foundBooleanLogic = false;
									break;
							}
							if (_g807._g812(precedingString))
							{
								foundBooleanLogic = false;
							}
						}
					}
				}
				bool keepOriginalParameter = true;
				if (! foundBooleanLogic)
				{
					// An operand already wrapped in parentheses, or one ended by code's end, a
					// closing bracket, a comma or a listed keyword, does not need extra
					// parentheses.
					if (Copyright_LorriVik_g1155._g1207(code, n + 1) == '(')
					{
						keepOriginalParameter = false;
					}
					else if (parameterOfReferencedMethod.Length > 0)
					{
						if (indexAfterClosingParenthesis == code.Length)
						{
							keepOriginalParameter = false;
						}
						else
						{
							char followingCharacter = Copyright_LorriVik_g1155._g1207(code, indexAfterClosingParenthesis);
							if (followingCharacter == ')')
							{
								keepOriginalParameter = false;
							}
							else if (followingCharacter == ']')
							{
								keepOriginalParameter = false;
							}
							else if (followingCharacter == ',')
							{
								keepOriginalParameter = false;
							}
							else if (followingCharacter == '}')
							{
								keepOriginalParameter = false;
							}
							else
							{
								string succeedingString = _g786.Copyright_LorriVik_g795(code.Substring(indexAfterClosingParenthesis));
								if (succeedingString.Length > 0)
								{
									switch (succeedingString)
									{
										case "AndAlso": case "OrElse": case "And": case "Or": case "Xor": case "Then":
											keepOriginalParameter = false;
											break;
									}
									if (_g807._g812(succeedingString))
									{
										keepOriginalParameter = false;
									}
								}
							}
						}
					}
				}
				// For "if (!b)", the '(' before and the ')' after clear both flags, so only "Not "
				// is written, giving "if (Not b)".
				if (foundBooleanLogic || keepOriginalParameter)
				{
					if (indexAfterClosingParenthesis > 0 && parameterOfReferencedMethod.Length > 0)
					{
						Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, n, indexAfterClosingParenthesis - n, "(Not " + parameterOfReferencedMethod.Trim() + ")");
					}
					else
					{
						Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, n, 1, "Not ");
					}
				}
				else
				{
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref code, n, 1, "Not ");
				}
			}
		}
		// Runs _g1194 once more on the fully converted string.
		Copyright_LorriVik_g1155._g1194(ref code);
	}
}
