/*
 * Rewrites single lines of C# source into Visual Basic syntax; the strings it builds include "(Of
 * ", " As ", "TryCast", "CType", "GetType" and "Object". ConvertKeywordStatement classifies a
 * whole-line statement, rewrites it in place where a replacement exists and reports what it found
 * through ref flags. For some keywords it reads the enclosing block stack to choose a word that
 * depends on the loop kind. The other methods each scan one line for a single construct
 * (angle-bracket lists, a cast operator, typeof, named-argument colons, lambdas) and splice
 * replacements into the string. Because each edit changes positions, every search resumes just
 * past the last hit in the edited text. Three of the scanning loops stop early when App._g21 is
 * set.
 */
using System;
using System.Collections.Generic;

internal static partial class MiscConversion
{
	/// <summary>
	/// The trimmed line is compared with a fixed list of keyword statements, and the first match
	/// wins. A match rewrites line where a replacement exists, sets at most one ref flag and
	/// returns with handled true. Flags are only ever set to true here, never cleared, so the
	/// caller has to reset them between lines. If nothing matches, handled ends false and line is
	/// unchanged.
	/// </summary>
	public static void ConvertKeywordStatement(ref string line, Stack<_g1852> blockStack, out bool handled, ref bool flag3, ref bool flag4, ref bool flag5, ref bool flag6, ref bool flag7, ref bool flag8, ref bool flag9, ref bool isChecked, ref bool isUnchecked, ref bool isUnsafe, ref bool isOpenBrace, ref bool isCloseBrace, ref bool isSwitchBreak, ref bool isContinue, ref string extraText, ref int extraCount, ref bool flag19, ref bool flag20)
	{
		string original = line;
		string trimmed, stripped;
		bool matched;
		string stripped2;
		bool matched2;
		string continueKeyword;
		_g1852 loopBlock;
		string exitKeyword;
		_g1852 exitBlock;

		// Trailing semicolons and spaces go first, then surrounding blanks; for example "  { ;"
		// becomes "  {" and then "{".
		trimmed = original.TrimEnd(';', ' ').Trim();
		// Assumed true up front; every matching branch returns, so only the final fall-through
		// clears it.
		handled = true;

		if (trimmed == "{")
		{
			isOpenBrace = true;
			return;
		}
		if (trimmed == "}")
		{
			isCloseBrace = true;
			return;
		}

		if (trimmed == Copyright_LorriVik_g1950._g1989)
		{
			Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g1989, Copyright_LorriVik_g1950._g2106, false, false, true);
			flag8 = true;
			return;
		}
		// A match here counts as handled but leaves line and every flag untouched.
		if (trimmed == Copyright_LorriVik_g1950._g2117)
		{
			return;
		}

		if (trimmed == Copyright_LorriVik_g1950.Copyright_LorriVik_g2025)
		{
			Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2025, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950.Copyright_LorriVik_g2025), false, false, true);
			flag6 = true;
			return;
		}
		// This branch is taken when the keyword appears inside the line but is not the whole
		// statement, and the second constant is absent. Modifiers are converted on a copy, and the
		// remainder must be exactly the keyword preceded by one of the listed modifier words or
		// the two-word combination.
		if (Copyright_LorriVik_g1155._g1192(trimmed, Copyright_LorriVik_g1950.Copyright_LorriVik_g2025, 0, false, true) > -1 && Copyright_LorriVik_g1155._g1192(trimmed, Copyright_LorriVik_g1950._g1962, 0, false, true) == -1)
		{
			stripped = line;
			_g1738.ConvertModifiers(ref stripped, false, false);
			trimmed = stripped.TrimEnd(';', ' ').Trim();
			matched = false;
			if (trimmed == Copyright_LorriVik_g1950._g2113 + " " + Copyright_LorriVik_g1950.Copyright_LorriVik_g2025)
			{
				matched = true;
			}
			else if (trimmed == Copyright_LorriVik_g1950._g2022 + " " + Copyright_LorriVik_g1950.Copyright_LorriVik_g2025)
			{
				matched = true;
			}
			else if (trimmed == Copyright_LorriVik_g1950._g2114 + " " + Copyright_LorriVik_g1950.Copyright_LorriVik_g2025)
			{
				matched = true;
			}
			else if (trimmed == Copyright_LorriVik_g1950._g2114 + " " + Copyright_LorriVik_g1950._g2022 + " " + Copyright_LorriVik_g1950.Copyright_LorriVik_g2025)
			{
				matched = true;
			}
			if (matched)
			{
				// Only on a match does the modifier-converted copy replace line. Otherwise the
				// else-if chain below is skipped, so control reaches handled = false with line as
				// it came in.
				line = stripped;
				Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2025, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950.Copyright_LorriVik_g2025), false, false, true);
				flag6 = true;
				return;
			}
		}

		else if (trimmed == Copyright_LorriVik_g1950._g2081)
		{
			Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g2081, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2081), false, false, true);
			flag7 = true;
			return;
		}
		else if (Copyright_LorriVik_g1155._g1192(trimmed, Copyright_LorriVik_g1950._g2081, 0, false, true) > -1 && Copyright_LorriVik_g1155._g1192(trimmed, Copyright_LorriVik_g1950._g1962, 0, false, true) == -1)
		{
			// Same modifier check as the branch above, applied to the second keyword.
			stripped2 = line;
			_g1738.ConvertModifiers(ref stripped2, false, false);
			trimmed = stripped2.TrimEnd(';', ' ').Trim();
			matched2 = false;
			if (trimmed == Copyright_LorriVik_g1950._g2113 + " " + Copyright_LorriVik_g1950._g2081)
			{
				matched2 = true;
			}
			else if (trimmed == Copyright_LorriVik_g1950._g2022 + " " + Copyright_LorriVik_g1950._g2081)
			{
				matched2 = true;
			}
			else if (trimmed == Copyright_LorriVik_g1950._g2114 + " " + Copyright_LorriVik_g1950._g2081)
			{
				matched2 = true;
			}
			else if (trimmed == Copyright_LorriVik_g1950._g2114 + " " + Copyright_LorriVik_g1950._g2022 + " " + Copyright_LorriVik_g1950._g2081)
			{
				matched2 = true;
			}
			if (matched2)
			{
				line = stripped2;
				Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g2081, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2081), false, false, true);
				flag7 = true;
				return;
			}
		}

		else if (trimmed == Copyright_LorriVik_g1950._g1978)
		{

			// isContinue is set even when no suitable block is found; in that case continueKeyword
			// stays empty and line is not rewritten.
			isContinue = true;
			continueKeyword = "";
			loopBlock = _g346._g387(blockStack);
			if (loopBlock != null)
			{
				// Only for/foreach and while/do-while kinds choose a word; any other block kind
				// leaves the line as it is.
				switch (loopBlock._g1853)
				{
					case _g1846.ForBlock:
					case _g1846.ForEachBlock:
						continueKeyword = Copyright_LorriVik_g1950.Copyright_LorriVik_g1980;
						break;
					case _g1846.WhileBlock:
					case _g1846.DoWhileBlock:
						continueKeyword = Copyright_LorriVik_g1950._g1979;
						break;
				}
			}
			if (continueKeyword.Length > 0)
			{
				Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g1978, continueKeyword, false, false, true);
			}
			return;
		}

		else if (trimmed == Copyright_LorriVik_g1950._g2097)
		{
			Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g2097, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2097), false, false, true);
			flag3 = true;
			return;
		}
		else if (trimmed == Copyright_LorriVik_g1950.Copyright_LorriVik_g1975)
		{
			Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g1975, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950.Copyright_LorriVik_g1975), false, false, true);
			flag4 = true;
			return;
		}
		else if (trimmed == Copyright_LorriVik_g1950._g2019)
		{
			Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g2019, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2019), false, false, true);
			flag5 = true;
			return;
		}
		else if (trimmed == Copyright_LorriVik_g1950._g1986)
		{
			Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g1986, Copyright_LorriVik_g1950.Copyright_LorriVik_g2105, false, false, true);
			flag9 = true;
			return;
		}
		else if (trimmed == Copyright_LorriVik_g1950._g2094)
		{
			// This branch rewrites the line without setting any flag.
			Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g2094, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2094), false, false, true);
			return;
		}

		else if (trimmed == Copyright_LorriVik_g1950.Copyright_LorriVik_g1970)
		{
			exitKeyword = "";
			// Uses _g388 rather than _g387 on the same stack. A switch block produces no rewrite,
			// only isSwitchBreak, so the caller decides what to do with the line.
			exitBlock = _g346._g388(blockStack);
			if (exitBlock != null)
			{
				switch (exitBlock._g1853)
				{
					case _g1846.ForBlock:
					case _g1846.ForEachBlock:
						exitKeyword = Copyright_LorriVik_g1950._g2013;
						break;
					case _g1846.WhileBlock:
					case _g1846.DoWhileBlock:
						exitKeyword = Copyright_LorriVik_g1950._g2012;
						break;
					case _g1846.SwitchBlock:
						isSwitchBreak = true;
						break;
				}
			}
			if (exitKeyword.Length > 0)
			{
				Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g1970, exitKeyword, false, false, true);
			}
			return;
		}

		else if (trimmed == "checked")
		{
			// checked, unchecked and unsafe are only flagged; the line text is kept.
			isChecked = true;
			return;
		}
		else if (trimmed == "unchecked")
		{
			isUnchecked = true;
			return;
		}

		else if (trimmed == "unsafe")
		{
			isUnsafe = true;
			return;
		}

		else if (trimmed == Copyright_LorriVik_g1950.Copyright_LorriVik_g1965)
		{
			flag19 = true;
			return;
		}

		else if (trimmed == Copyright_LorriVik_g1950._g2076)
		{
			flag20 = true;
			return;
		}

		// Reached only when no branch returned.
		handled = false;
	}

	/// <summary>
	/// Finds each '&lt;' that has a matching close and rewrites the argument text between them.
	/// Unless some argument fails the type test below, it then turns the brackets into "(Of " and
	/// ")". For example, IList&lt;T&gt; becomes IList(Of T).
	/// </summary>
	public static void ConvertGenericTypeArguments(ref string line)
	{
		int start = -1;
		while ((start = Copyright_LorriVik_g1155._g1191(line, '<', start + 1)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			// For a doubled '<', start++ together with the loop's start + 1 resumes after both
			// characters, so the second is never treated as an opening bracket.
			if (start + 1 < line.Length && line[start + 1] == '<')
			{
				start++;
			}
			else
			{
				int end;
				// A result of -1 leaves this '<' alone, and the search moves on.
				if ((end = _g233.Copyright_LorriVik_g250(line, start)) > -1)
				{
					string typeArgs = _g233._g234(line, start, _g231.Angle);
					bool skip = false;
					string converted = typeArgs;
					// When the argument text passes the '(' and ')' checks, each comma-separated
					// element "type name" is rebuilt VB-style. For example, "(int a, string b)"
					// becomes "(a As int, b As string)"; an element without a space is copied
					// unchanged.
					if (Copyright_LorriVik_g1145._g1147(converted, '(') && Copyright_LorriVik_g1145._g1148(converted, ')'))
					{
						string inner = _g233._g234(converted, 0, converted.Length - 1).Trim();
						if (inner.Length > 0)
						{
							string[] parts = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(inner, ',');
							converted = "(";
							for (int index = 0; index < parts.Length; index++)
							{
								if (index > 0)
								{
									converted += ", ";
								}
								string part = parts[index].Trim();
								int spaceIndex = part.IndexOf(' ');
								if (part.IndexOf(' ') > -1)
								{
									string typeName = part.Substring(0, spaceIndex).TrimEnd(new char[0]);
									string paramName = part.Substring(spaceIndex).TrimStart(new char[0]);
									converted = converted + paramName + " As " + typeName;
									if (Copyright_LorriVik_g1010._g1019)
									{
										_g1561._g1571(typeName);
									}
								}
								else
								{
									converted += part;
									if (Copyright_LorriVik_g1010._g1019)
									{
										_g1561._g1571(part);
									}
								}
							}
							converted += ")";
						}
					}

					// Square brackets in the converted arguments become round ones, so int[] turns
					// into int().
					Copyright_LorriVik_g1155._g1186(ref converted, "[", "(", true, false, true);
					Copyright_LorriVik_g1155._g1186(ref converted, "]", ")", true, false, true);

					// Splicing in the converted text can change the line's length, so the closing
					// position is looked up again before it is used below.
					Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, start + 1, typeArgs.Length, converted);
					end = _g233.Copyright_LorriVik_g250(line, start);

					bool hasVariance = false;
					string[] args = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(converted, ',');
					for (int argIndex = 0; argIndex < args.Length; argIndex++)
					{
						string arg = args[argIndex].Trim();
						string argType;
						if (Copyright_LorriVik_g1145._g1149(arg, "out "))
						{
							argType = arg.Substring("out ".Length);
							hasVariance = true;
						}
						else if (Copyright_LorriVik_g1145._g1149(arg, "in "))
						{
							argType = arg.Substring("in ".Length);
							hasVariance = true;
						}
						else
						{
							argType = arg;
						}
						string baseName = _g786.Copyright_LorriVik_g795(argType);
						if (Copyright_LorriVik_g1010._g1019)
						{
							_g1561._g1571(baseName);
						}
						if (baseName != argType)
						{
							if (Copyright_LorriVik_g1145._g1149(Copyright_LorriVik_g1145._g1146(argType), baseName + "("))
							{
								int openIndex = args[argIndex].IndexOf('(');
								int closeIndex = _g233._g249(args[argIndex], openIndex, _g231.Round);
								// The parentheses close on the argument's last non-blank
								// character, so the argument is accepted and checking moves to the
								// next one.
								if (closeIndex == args[argIndex].TrimEnd(new char[0]).Length - 1) {
									continue;
								}
								skip = true;
								break;
							}
							else if (!Copyright_LorriVik_g1145._g1149(Copyright_LorriVik_g1145._g1146(argType), baseName + "<"))
							{
								skip = true;
								break;
							}
						}
					}
					if (!skip)
					{
						// Variance words inside the bracketed span are capitalized to "Out " and
						// "In " using the refreshed end, before any bracket is replaced.
						if (hasVariance)
						{
							string segment = line.Substring(start, 1 + end - start);
							Copyright_LorriVik_g1155._g1187(ref segment, "out ", "Out ", true, false, true);
							Copyright_LorriVik_g1155._g1187(ref segment, "in ", "In ", true, false, true);
							Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, start, 1 + end - start, segment);
						}
						// The '>' is replaced before the '<' because it lies after start; putting
						// the longer "(Of " in first would shift end.
						Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, end, 1, ")");
						Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, start, 1, "(Of ");
						// The whole line is searched, not just this list: any "dynamic" becomes
						// "Object", and _g1823._g1828 is set.
						if (Copyright_LorriVik_g1155._g1192(line, "dynamic", 0, false, true) > -1)
						{
							_g1823._g1828 = true;
							Copyright_LorriVik_g1155._g1187(ref line, "dynamic", "Object", true, false, true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// For each occurrence of the operator constant, the expression to its left and the text to its
	/// right are taken. The right side is split into type name, suffix and remainder, and "left op
	/// right" is replaced by a cast call built from them.
	/// </summary>
	public static void ConvertAsOperator(ref string line)
	{
		int index = -1;
		while ((index = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g1968, index + 1, false, true)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			string left = Copyright_LorriVik_g1315._g1354(line, index, _g1306.None).Trim();
			string right = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(line, index + 2, _g1306.None).Trim();
			string rest, typeName, suffix;
			Copyright_LorriVik_g1315.Copyright_LorriVik_g1325(right, out typeName, out suffix, out rest);
			string vbTypeName = _g1823._g1839(typeName);

			if (!Copyright_LorriVik_g1080._g1084)
			{
				bool isValueType = _g1378._g1396(typeName);
				string castFunction;
				if (isValueType)
				{
					castFunction = "CType";
				}
				else
				{
					castFunction = "TryCast";
				}
				Copyright_LorriVik_g1155._g1186(ref line, left + " " + Copyright_LorriVik_g1950._g1968 + " " + right, castFunction + "(" + left + ", " + vbTypeName + suffix + rest + ")", false, false, true);
				// If the trimmed line now opens with "(" directly before the cast call, the pair
				// starting at the first '(' is removed. The closing one is removed first so
				// openIndex still points at the right character.
				if (Copyright_LorriVik_g1145._g1149(Copyright_LorriVik_g1145._g1146(line), "(" + castFunction + "("))
				{
					int openIndex = line.IndexOf('(');
					int closeIndex = _g233._g238(line, openIndex, _g231.Round);
					if (closeIndex > -1)
					{
						line = line.Remove(closeIndex, 1);
						line = line.Remove(openIndex, 1);
					}
				}
			}
			else
			{
				// The other mode writes a call built from constants: an operand that combines a
				// constant with "left Is type", a conversion of left to the type, and a third
				// constant operand.
				Copyright_LorriVik_g1155._g1186(ref line, left + " " + Copyright_LorriVik_g1950._g1968 + " " + right, Copyright_LorriVik_g1950.Copyright_LorriVik_g2110 + "(" + Copyright_LorriVik_g1950._g2098 + " " + left + " Is " + vbTypeName + suffix + rest + ", " + Copyright_LorriVik_g1950._g1981 + "(" + left + ", " + vbTypeName + suffix + rest + "), " + Copyright_LorriVik_g1950._g2051 + ")", false, false, true);
				// The same outer-parenthesis removal as above, applied to this form.
				if (Copyright_LorriVik_g1145._g1149(Copyright_LorriVik_g1145._g1146(line), "(" + Copyright_LorriVik_g1950.Copyright_LorriVik_g2110 + "(" + Copyright_LorriVik_g1950._g2098))
				{
					int openIndex2 = line.IndexOf('(');
					int closeIndex2 = _g233._g238(line, openIndex2, _g231.Round);
					if (closeIndex2 > -1)
					{
						line = line.Remove(closeIndex2, 1);
						line = line.Remove(openIndex2, 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Each "typeof(" is renamed to "GetType" in place, so typeof(Foo) becomes GetType(Foo). The
	/// text between its parentheses is passed through _g1751 and written back only when it changed.
	/// </summary>
	public static void ConvertTypeOf(ref string line)
	{
		int index = -1;
		while ((index = Copyright_LorriVik_g1155._g1192(line, "typeof(", index + 1, false, true)) > -1)
		{
			Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, index, "typeof".Length, "GetType");
			int openIndex = line.IndexOf('(', index);
			int closeIndex = _g233._g238(line, openIndex, _g231.Round);
			string typeName = _g233._g234(line, openIndex, closeIndex).Trim();
			string original = typeName;
			_g1751(ref typeName);
			if (typeName != original)
			{
				Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, openIndex + 1, closeIndex - openIndex - 1, typeName);
			}
		}
	}

	/// <summary>
	/// An '=' is inserted after each qualifying colon, so f(a: 1) becomes f(a:= 1). After an
	/// insertion the next search starts at the new '=' and moves past it.
	/// </summary>
	public static void ConvertNamedArguments(ref string line)
	{
		// A line with no colon is returned at once.
		if (line.IndexOf(':') == -1)
		{
			return;
		}
		int colonIndex = -1;
		while ((colonIndex = Copyright_LorriVik_g1155._g1191(line, ':', colonIndex + 1)) > -1)
		{
			if (App._g21)
			{
				return;
			}
			// A colon in the last position, or one with no enclosing round bracket found, ends the
			// whole scan; later colons are not examined.
			if (colonIndex == line.Length - 1)
			{
				return;
			}
			int openIndex = _g233.Copyright_LorriVik_g235(line, colonIndex, _g231.Round);
			if (openIndex == -1)
			{
				return;
			}
			int questionIndex = Copyright_LorriVik_g1155._g1191(line, '?', openIndex);
			// A '?' between the bracket and the colon leaves this colon unchanged.
			if (questionIndex <= -1 || questionIndex >= colonIndex)
			{
				line = line.Insert(colonIndex + 1, "=");
			}
		}
	}

	public static bool ConvertLambda(ref string line, bool hasReturnValue, _g1882 context)
	{

		if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line, "=>"))
		{
			int arrowIndex = Copyright_LorriVik_g1145._g1154(line, "=>");
			char previousChar = Copyright_LorriVik_g1155._g1209(line, arrowIndex - 1);
			int paramStart, paramEnd;
			// For parenthesised parameters, the matching '(' is found back from the ')' before the
			// arrow. If it is missing, false is returned with line unedited.
			if (previousChar == ')')
			{
				paramEnd = line.LastIndexOf(')', arrowIndex - 1);
				paramStart = _g233._g239(line, paramEnd, _g231.Round);
				if (paramStart == -1)
				{
					return false;
				}
				// After an "async" prefix a space is inserted, and the index is bumped so it still
				// points at the parameters.
				if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, paramStart), "async"))
				{
					line = line.Insert(paramStart, " ");
					paramStart++;
				}
			}
			else
			{
				string paramName = _g786._g792(line.Substring(0, arrowIndex));
				int paramIndex = Copyright_LorriVik_g1145._g1154(line, paramName, arrowIndex);
				if (paramIndex > 0 && Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, paramIndex), "async"))
				{
					line = line.Insert(paramIndex, " ");
					paramIndex++;
				}
				// Turns x => ... into (x) => ..., so paramEnd is the newly inserted ')'.
				Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, paramIndex, paramName.Length, "(" + paramName + ")");
				paramStart = paramIndex;
				paramEnd = line.IndexOf(')', paramStart + 1);
			}
			// A missing ')' returns false, but any insertions above stay in line.
			if (paramEnd > -1)
			{
				string lambdaBody = _g1823.Copyright_LorriVik_g1840(line, paramStart, context._g1884.Count);

				line = line.Substring(0, paramStart) + (hasReturnValue ? Copyright_LorriVik_g1950._g2024 : Copyright_LorriVik_g1950._g2089) + "(" + lambdaBody + ")";
				return true;
			}
		}
		return false;
	}
}
