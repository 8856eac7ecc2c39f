/*
 * Rewrites single lines of source text held as strings, most methods taking the line by ref and
 * editing it in place through the StringTools, Brackets and MethodCalls helpers. Nullable(Of T)
 * becomes a '?' form, Convert.ToX and X.Parse calls become conversion functions such as CInt, and
 * comma-separated member lists are written one per line into a builder. Event += and -= become
 * AddHandler and RemoveHandler, mapped names are substituted, and method names after '=' can gain
 * AddressOf. The methods keep no shared state but read global settings and poll App.Cancelled
 * inside their search loops so a long run can stop partway through a line.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static partial class MicrosoftVisualBasicToCSharp
{
	// 'Nullable(Of T)' -> 'T?', or '?' after the declared name.
	public static void NullableTypes(ref string strLine)
	{
		// No '(' means no "Nullable(Of " can occur, so the line is left untouched.
		if (strLine.IndexOf('(') == -1)
			return;

		int intPos = -1;
		// The Global-qualified form is reduced first; doing the System form first would leave
		// "Global.Nullable(Of " behind, which the search pattern still matches but with a stray
		// prefix.
		StringTools.Replace(ref strLine, "Global.System.Nullable(Of ", "Nullable(Of ", true, false, false);
		StringTools.Replace(ref strLine, "System.Nullable(Of ", "Nullable(Of ", true, false, false);

		// Each search resumes one past the last match, and a match whose closing bracket is
		// missing is simply skipped.
		while ((intPos = StringTools.IndexOf(strLine, "Nullable(Of ", intPos + 1, false, false)) > -1)
		{
			if (App.Cancelled)
				return;

			int intOpen = strLine.IndexOf('(', intPos);
			int intClose = Brackets.FindClosing(strLine, intOpen, BracketType.Round);
			if (intClose > -1)
			{
				string strContents = Brackets.Contents(strLine, intOpen, intClose).Trim();
				// Contents start with "Of " because the match began with "Nullable(Of ", so "Of
				// Integer" yields "Integer".
				string strType = strContents.Substring("Of ".Length);
				if (strType.Length > 0)
				{
					int intAsIndex;
					// An As index is kept only when As is the word right before Nullable, as in "x
					// As Nullable(Of Integer)"; otherwise -1 forces the short form below.
					if (Words.LastWord(strLine.Substring(0, intPos)) == Keywords.As)
						intAsIndex = StringTools.LastIndexOf(strLine, Keywords.As, intPos, false, false);
					else
						intAsIndex = -1;

					// True when Function, Property, Operator or Delegate appears anywhere on the
					// line, marking it as a member signature.
					bool bInMember = StringTools.Find(strLine, Keywords.Function, 0, false, true) > -1 || StringTools.Find(strLine, Keywords.Property, 0, false, true) > -1 || StringTools.Find(strLine, Keywords.Operator, 0, false, true) > -1 || StringTools.Find(strLine, Keywords.Delegate, 0, false, true) > -1;

					// The short form 'T?' replaces the whole call when there is no preceding As,
					// when the setting demands it, or in a signature whose As lies outside round
					// brackets, e.g. "Function F() As Nullable(Of Integer)" gives "Function F() As
					// Integer?". It is also used when '(' follows the call.
					if (intAsIndex == -1 || NullableSettings.AlwaysShortForm || bInMember && !Brackets.IsInside(strLine, intAsIndex, BracketType.Round))
						StringTools.ReplaceAt(ref strLine, intPos, 1 + intClose - intPos, strType + "?");
					else if (StringTools.NextChar(strLine, intClose + 1) == '(')
						StringTools.ReplaceAt(ref strLine, intPos, 1 + intClose - intPos, strType + "?");
					else
					{
						// Otherwise the type loses its wrapper and the '?' goes on the declared
						// name. For "Dim x As Nullable(Of Integer)", As is at 6, and inserting at
						// 5 (the space before As) gives "Dim x? As Integer". The As index stays
						// valid because the edit lies after it.
						StringTools.ReplaceAt(ref strLine, intPos, 1 + intClose - intPos, strType);
						if (StringTools.PreviousChar(strLine, intAsIndex - 1) == ')')
						{
							// For an array name such as "Dim a() As ...", the '?' goes before the
							// name's brackets, giving "Dim a?() As Integer"; if no matching '(' is
							// found, no '?' is added.
							int intArrayClose = strLine.LastIndexOf(')', intAsIndex);
							int intArrayOpen = Brackets.FindOpening(strLine, intArrayClose, BracketType.Round);
							if (intArrayOpen > -1)
								strLine = strLine.Insert(intArrayOpen, "?");
						}
						else
							strLine = strLine.Insert(intAsIndex - 1, "?");
					}
				}
			}
		}
	}

	// 'Convert.ToBoolean(x)' -> 'CBool(x)'.
	// 'Convert.ToInt32(x)' -> 'CInt(x)'.
	public static void NestedConvertOrParse(ref string strLine)
	{
		// Every pattern below contains '.', so a line without one is skipped.
		if (strLine.IndexOf('.') == -1)
			return;

		// Dropping the System prefix first lets one list of renames cover both spellings.
		StringTools.Replace(ref strLine, "System.Convert.To", "Convert.To", true, true, true);

		MethodCalls.Rename(ref strLine, "Convert.ToBoolean", "CBool", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToByte", "CByte", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToChar", "CChar", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToDateTime", "CDate", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToDecimal", "CDec", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToDouble", "CDbl", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToInt16", "CShort", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToInt32", "CInt", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToInt64", "CLng", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToSingle", "CSng", 1);
		MethodCalls.Rename(ref strLine, "Convert.ToString", "CStr", 1);

		// Unsigned conversions are rewritten only when the target settings allow unsigned types.
		if (!TargetSettings.NoUnsignedTypes)
		{
			MethodCalls.Rename(ref strLine, "Convert.ToSByte", "CSByte", 1);
			MethodCalls.Rename(ref strLine, "Convert.ToUInt16", "CUShort", 1);
			MethodCalls.Rename(ref strLine, "Convert.ToUInt32", "CUInt", 1);
			MethodCalls.Rename(ref strLine, "Convert.ToUInt64", "CULng", 1);
		}
	}

	// 'Boolean.Parse(x)' -> 'CBool(x)'.
	// 'Integer.Parse(x)' -> 'CInt(x)'.
	public static void NestedParse(ref string strLine)
	{
		if (strLine.IndexOf('.') == -1)
			return;

		// Each System-qualified name is tried before its short form, so a qualified call is
		// matched as a whole before the shorter name could match inside it.
		MethodCalls.Rename(ref strLine, "System.Boolean.Parse", "CBool", 1);
		MethodCalls.Rename(ref strLine, "Boolean.Parse", "CBool", 1);
		MethodCalls.Rename(ref strLine, "System.Byte.Parse", "CByte", 1);
		MethodCalls.Rename(ref strLine, "Byte.Parse", "CByte", 1);
		MethodCalls.Rename(ref strLine, "System.Char.Parse", "CChar", 1);
		MethodCalls.Rename(ref strLine, "Char.Parse", "CChar", 1);
		MethodCalls.Rename(ref strLine, "System.DateTime.Parse", "CDate", 1);
		MethodCalls.Rename(ref strLine, "DateTime.Parse", "CDate", 1);
		// Keyword aliases such as Date, Short, Integer and Long map to the same functions as their
		// framework type names.
		MethodCalls.Rename(ref strLine, "Date.Parse", "CDate", 1);
		MethodCalls.Rename(ref strLine, "System.Decimal.Parse", "CDec", 1);
		MethodCalls.Rename(ref strLine, "Decimal.Parse", "CDec", 1);
		MethodCalls.Rename(ref strLine, "System.Double.Parse", "CDbl", 1);
		MethodCalls.Rename(ref strLine, "Double.Parse", "CDbl", 1);
		MethodCalls.Rename(ref strLine, "System.Int16.Parse", "CShort", 1);
		MethodCalls.Rename(ref strLine, "Int16.Parse", "CShort", 1);
		MethodCalls.Rename(ref strLine, "Short.Parse", "CShort", 1);
		MethodCalls.Rename(ref strLine, "System.Int32.Parse", "CInt", 1);
		MethodCalls.Rename(ref strLine, "Int32.Parse", "CInt", 1);
		MethodCalls.Rename(ref strLine, "Integer.Parse", "CInt", 1);
		MethodCalls.Rename(ref strLine, "System.Int64.Parse", "CLng", 1);
		MethodCalls.Rename(ref strLine, "Int64.Parse", "CLng", 1);
		MethodCalls.Rename(ref strLine, "Long.Parse", "CLng", 1);
		MethodCalls.Rename(ref strLine, "System.Single.Parse", "CSng", 1);
		MethodCalls.Rename(ref strLine, "Single.Parse", "CSng", 1);

		if (!TargetSettings.NoUnsignedTypes)
		{
			MethodCalls.Rename(ref strLine, "System.SByte.Parse", "CSByte", 1);
			MethodCalls.Rename(ref strLine, "SByte.Parse", "CSByte", 1);
			MethodCalls.Rename(ref strLine, "System.UInt16.Parse", "CUShort", 1);
			MethodCalls.Rename(ref strLine, "UInt16.Parse", "CUShort", 1);
			MethodCalls.Rename(ref strLine, "UShort.Parse", "CUShort", 1);
			MethodCalls.Rename(ref strLine, "System.UInt32.Parse", "CUInt", 1);
			MethodCalls.Rename(ref strLine, "UInt32.Parse", "CUInt", 1);
			MethodCalls.Rename(ref strLine, "UInteger.Parse", "CUInt", 1);
			MethodCalls.Rename(ref strLine, "System.UInt64.Parse", "CULng", 1);
			MethodCalls.Rename(ref strLine, "UInt64.Parse", "CULng", 1);
			MethodCalls.Rename(ref strLine, "ULong.Parse", "CULng", 1);
		}
	}

	// Writes each member of a comma-separated member list on its own line.
	public static void EnumMemberLines(string strLine, StringBuilder sbResult, ref string strComment, bool bWriteAttributes, string strAttributes, out bool bHandled)
	{
		// Blank lines and lines holding only a brace leave bHandled false and append nothing, so
		// the caller keeps handling them.
		bHandled = false;

		if (strLine.Trim().Length > 0 && strLine.Trim() != "{" && strLine.Trim() != "}")
		{
			string strIndent = StringTools.GetIndent(strLine);

			if (bWriteAttributes)
			{
				// Without implicit continuation the attribute line ends in " _" so it joins the
				// member line that follows.
				if (ContinuationSettings.Implicit)
					sbResult.Append(StringTools.NewLine + strIndent + strAttributes);
				else
					sbResult.Append(StringTools.NewLine + strIndent + strAttributes + " _");
			}

			bool bLiteralFlag;
			// Literal and expression conversion run over the whole list before it is split, and
			// the literal flag found here is passed on.
			Literals.Convert(ref strLine, out bLiteralFlag);
			Expressions.Convert(ref strLine, SourceKind.CSharpCode, bLiteralFlag);

			string strMembers = strLine;
			string strMember, strMemberAttribute;
			bool bAttributeFlag;
			string strAttributeTarget, strAttributeRest, strName;
			int intEqualsIndex;
			string strValue;
			char[] trimChars = new char[] { ',', ' ' };

			// Trailing commas and spaces are trimmed so "A, B," yields no empty final member.
			foreach (string strItem in StringTools.Split(strMembers.TrimEnd(trimChars), ','))
			{
				strMember = strItem.Trim();

				// A leading bracketed attribute is split off and written on its own line before
				// the member.
				if (TextTools.StartsWithChar(strMember, '['))
					ExtractAttribute(ref strMember, out strMemberAttribute, out strAttributeTarget, out bAttributeFlag, out strAttributeRest);
				else
					strMemberAttribute = "";

				Expressions.Operators(ref strMember);
				Expressions.Casts(ref strMember, null, -1, true);

				intEqualsIndex = strMember.IndexOf('=');
				if (intEqualsIndex > -1)
				{
					strName = strMember.Substring(0, intEqualsIndex).Trim();
					strValue = strMember.Substring(intEqualsIndex + 1).Trim();
					// A character-literal value is wrapped in AscW so the member gets a numeric
					// value, e.g. "B = <char>" becomes "B = AscW(<char>)".
					if (StringTools.IsCharLiteral(strValue))
						strMember = strMember.Substring(0, intEqualsIndex) + "= AscW(" + strValue + ")";
				}
				else
					strName = strMember;

				// A reserved member name is prefixed with '@' wherever it occurs in the member
				// text.
				if (ReservedWords.IsReserved(strName))
					StringTools.Replace(ref strMember, strName, "@" + strName, false, false, true);

				if (strMemberAttribute.Length > 0)
					sbResult.Append(StringTools.NewLine + strIndent + strMemberAttribute + (ContinuationSettings.Implicit ? "" : " _"));

				sbResult.Append(StringTools.NewLine + strIndent + strMember);
			}

			// The pending comment goes after the last member only and is cleared so the caller
			// does not write it again.
			if (strComment.Length > 0)
			{
				sbResult.Append(" " + App.CommentMarker + strComment);
				strComment = "";
			}

			bHandled = true;
		}
	}

	// 'Event += handler' -> 'AddHandler Event, handler'.
	// 'Event -= handler' -> 'RemoveHandler Event, handler'.
	public static void EventReferences(ref string strLine, string strRaiseName, string strEventName, string strQualifier, ref int intPos, TypeContext typeContext, List<string> lines, int intCurrentLine, out bool HabilControlWhile)
	{
		// Set true only when the line has been fully rewritten here (AddHandler, RemoveHandler or
		// a removed null check); every other path leaves it false.
		HabilControlWhile = false;

		string strFullName;

		if (strQualifier.Length > 0)
			strFullName = strQualifier + "." + strEventName;
		else
			strFullName = strEventName;

		// Lines that already start with AddHandler, RemoveHandler or RaiseEvent are left as they
		// are.
		if (!StringTools.StartsWithWord(strLine.TrimStart(), Keywords.AddHandler, false, true) && !StringTools.StartsWithWord(strLine.TrimStart(), Keywords.RemoveHandler, false, true) && !StringTools.StartsWithWord(strLine.TrimStart(), Keywords.RaiseEvent, false, true))
		{
			int intEqualsOperatorIndex;
			string tempStr;

			// "Click += OnClick" becomes "AddHandler Click, OnClick", keeping the indent and
			// everything after the operator.
			if (TextTools.StartsWith(strLine.TrimStart(), strFullName + " +="))
			{
				intEqualsOperatorIndex = StringTools.IndexOf(strLine, "+=", intPos, false, true);
				strLine = StringTools.GetIndent(strLine) + Keywords.AddHandler + " " + strFullName + ", " + strLine.Substring(intEqualsOperatorIndex + 2).Trim();

				if (typeContext.TypeName.Length > 0)
					typeContext.EventName = strFullName;

				HabilControlWhile = true;
				return;
			}

			if (TextTools.StartsWith(strLine.TrimStart(), strFullName + " -="))
			{
				intEqualsOperatorIndex = StringTools.IndexOf(strLine, "-=", intPos, false, true);
				strLine = StringTools.GetIndent(strLine) + Keywords.RemoveHandler + " " + strFullName + ", " + strLine.Substring(intEqualsOperatorIndex + 2).Trim();
				HabilControlWhile = true;
				return;
			}

			// An event name followed by As is a declaration, not a reference, so it is not
			// renamed.
			if (StringTools.GetNextWord(strLine.Substring(intPos + strEventName.Length)) == "As")
				return;

			// Fix if the event was compared to Nothing before being raised
			if (strLine.IndexOf('!') > -1 && TextTools.IndexOf(strLine, "!=") > -1 && TextTools.IndexOf(strLine, "Nothing") > -1)
			{
				// Snapshot restored below if the null check turns out not to guard a plain raise.
				string strBeforeCheck = strLine;
				// All spacings of "Nothing != E" are turned into "E != Nothing" so the tests below
				// need only one order.
				StringTools.Replace(ref strLine, "Nothing != " + strFullName, strFullName + " != Nothing", true, false, true);
				StringTools.Replace(ref strLine, "Nothing!=" + strFullName, strFullName + " != Nothing", true, false, true);
				StringTools.Replace(ref strLine, "Nothing!= " + strFullName, strFullName + " != Nothing", true, false, true);
				StringTools.Replace(ref strLine, "Nothing !=" + strFullName, strFullName + " != Nothing", true, false, true);

				StringTools.Replace(ref strLine, "If(", "If (", true, false, true);

				bool isVbIf = false;
				bool isVbAndIF = false;
				bool isVbOrIF = false;

				tempStr = strLine.TrimStart();
				if (TextTools.StartsWith(tempStr, "If") || TextTools.StartsWith(tempStr, "If ("))
				{
					// A whole-line guard matches only the exact forms "If E != Nothing Then" or
					// "If (E != Nothing) Then".
					isVbIf = tempStr == "If " + strFullName + " != Nothing Then" || tempStr == "If (" + strFullName + " != Nothing) Then";

					if (!isVbIf)
					{
						isVbAndIF = strLine.Contains(" && " + strFullName + " != Nothing");
						isVbOrIF = strLine.Contains(strFullName + " != Nothing && ");
					}
				}

				if (isVbIf || isVbAndIF || isVbOrIF)
				{
					bool bRemoveBraces = false;
					int startCase = -1;
					int endCase1 = -1;
					// The guarded statement is the next code line, or, if that line is '{', the
					// first line inside it; a block counts only if '}' directly follows that
					// single statement.
					int isIf = LineTools.NextCodeLine(lines, intCurrentLine + 1);
					if (isIf > -1)
					{
						bool bHasElse = false;

						if (TextTools.StartsWithChar(lines[isIf].TrimStart(), '{'))
						{
							startCase = isIf;
							isIf = LineTools.NextCodeLine(lines, isIf + 1);

							if (isIf > -1)
							{
								endCase1 = LineTools.NextCodeLine(lines, isIf + 1);

								if (endCase1 > -1 && TextTools.StartsWithChar(lines[endCase1].TrimStart(), '}'))
								{
									int endCase2 = LineTools.NextCodeLine(lines, endCase1 + 1);
									if (endCase2 > -1)
									{
										// Any Else or ElseIf after the guarded statement, or a
										// block that is not a single statement, sets bHasElse and
										// leaves the check in place.
										if (TextTools.StartsWith(lines[endCase2].TrimStart(), Keywords.ElseIf) || TextTools.StartsWith(lines[endCase2].TrimStart(), Keywords.Else))
										{
											bHasElse = true;
										}
									}
									bRemoveBraces = true;
								}
								else
								{
									bHasElse = true;
								}
							}
							else
							{
								bHasElse = true;
							}
						}
						else
						{
							int nextCase = LineTools.NextCodeLine(lines, isIf + 1);

							if (nextCase > -1)
							{
								if (TextTools.StartsWith(lines[nextCase].TrimStart(), Keywords.ElseIf) || TextTools.StartsWith(lines[nextCase].TrimStart(), Keywords.Else))
								{
									bHasElse = true;
								}
							}
						}

						if (!bHasElse)
						{
							// The guarded statement must call the raise name or the event with '('
							// or assign the result of such a call.
							if (TextTools.StartsWith(lines[isIf].TrimStart(), strRaiseName + "(") || TextTools.StartsWith(lines[isIf].TrimStart(), strFullName + "(") || TextTools.CodeOnly(lines[isIf]).Contains("=" + strRaiseName + "(") || TextTools.CodeOnly(lines[isIf]).Contains("=" + strFullName + "("))
							{
								if (isVbIf)
								{	// Comment this If statement
									// The If line, and any braces around the body, are replaced by
									// the text "ignore"; the body loses a leading comment prefix
									// if it has one.
									strLine = "ignore";

									if (TextTools.StartsWith(lines[isIf], Markers.CommentPrefix))
										lines[isIf] = lines[isIf].Substring(Markers.CommentPrefix.Length);

									if (bRemoveBraces)
									{
										lines[startCase] = "ignore";
										lines[endCase1] = "ignore";
									}
								}
								else if (isVbAndIF)
									strLine = strLine.Replace(" && " + strFullName + " != Nothing", "");
								else if (isVbOrIF)
									strLine = strLine.Replace(strFullName + " != Nothing && ", "");

								HabilControlWhile = true;
								return;
							}
						}
					}
				}

				// No removal happened, so the normalised check is undone.
				strLine = strBeforeCheck;
			}

			// The reference is renamed to the event name followed by the Event keyword in proper
			// case.
			string strEventField = strEventName + StringTools.ProperCase(Keywords.Event);
			StringTools.ReplaceAt(ref strLine, intPos, strEventName.Length, strEventField);

			// "New Handler(ClickEvent)" is collapsed to "ClickEvent", and intPos moves to where
			// New stood.
			if (Brackets.IsInside(strLine, intPos, BracketType.Round))
			{
				int intOpen = Brackets.FindEnclosingOpening(strLine, intPos, BracketType.Round);
				if (intOpen == -1)
					return;

				int intClose = Brackets.FindClosing(strLine, intOpen, BracketType.Round);
				if (intClose == -1)
					return;

				string strContents = Brackets.Contents(strLine, intOpen, intClose).Trim();
				if (strContents == strEventField)
				{
					string strDelegateType = Words.LastWord(strLine.Substring(0, intOpen));
					if (strDelegateType.Length > -1)
					{
						int intTypeIndex = TextTools.LastIndexOf(strLine, strDelegateType, intOpen);
						if (StringTools.EndsWithWord(strLine.Substring(0, intTypeIndex).TrimEnd(), "New", false, true))
						{
							int intNewIndex = TextTools.LastIndexOf(strLine, "New", intTypeIndex);
							intPos = intNewIndex;
							StringTools.ReplaceAt(ref strLine, intNewIndex, 1 + intClose - intNewIndex, strEventField);
						}
					}
				}
			}
		}
	}

	// Replaces names that have a known replacement.
	public static void MappedNames(ref string strLine)
	{
		Dictionary<string, string> replacements = NameMaps.Replacements;
		int intPos;
		bool bUnused;

		foreach (string strKey in replacements.Keys)
		{
			// A plain substring test avoids the word-aware search for keys absent from the line;
			// excluded names are never replaced.
			if (TextTools.IndexOf(strLine, strKey) > -1 && !ExcludedNames.Contains(strKey))
			{
				intPos = -1;
				while ((intPos = StringTools.Find(strLine, strKey, intPos + 1, false, true)) > -1)
				{
					if (App.Cancelled)
						return;

					if (MethodCalls.CanReplace(strLine, intPos, strKey, replacements[strKey], out bUnused))
					{
						StringTools.ReplaceAt(ref strLine, intPos, strKey.Length, replacements[strKey]);
						// The position moves past the inserted text so it is not searched again;
						// replacing a three-letter key at 10 with a seven-letter name sets intPos
						// to 16, and the next search starts at 17.
						intPos += replacements[strKey].Length - 1;
					}
				}
			}
		}
	}

	// 'x = Method' -> 'x = AddressOf Method'.
	public static void MethodReferences(ref string strLine, string strMethodName, bool bStatic, string strContainer, Scope scope)
	{
		// "=Name" and "=Me.Name" gain a space so the checks below need only the spaced forms.
		StringTools.ReplaceExact(ref strLine, "=" + strMethodName, "= " + strMethodName, false, false, true);
		StringTools.ReplaceExact(ref strLine, "=" + Keywords.Me + "." + strMethodName, "= " + Keywords.Me + "." + strMethodName, false, false, true);

		int intEqualsIndex;

		// At class level an assignment from the method name gets AddressOf inserted two characters
		// after the last '=', e.g. "x = Handler" becomes "x = AddressOf Handler", unless the name
		// is known; the method then returns without the per-occurrence scan.
		if (scope == Scope.ClassLevel)
		{
			if (TextTools.Contains(strLine, "= " + strMethodName) || TextTools.Contains(strLine, "= " + Keywords.Me + "." + strMethodName))
			{
				if (!KnownNames.Contains(strMethodName))
				{
					intEqualsIndex = strLine.LastIndexOf('=');
					strLine = strLine.Insert(intEqualsIndex + 2, Keywords.AddressOf + " ");
				}
				return;
			}
		}

		int intPos = -1;
		// Elsewhere each occurrence is handed to MethodReferenceAt, which takes the position by
		// ref and may move it before the next search.
		while ((intPos = StringTools.IndexOf(strLine, strMethodName, intPos + 1, false, true)) > -1)
		{
			if (App.Cancelled)
				return;

			MethodReferenceAt(ref strLine, ref intPos, strMethodName, scope, bStatic, strContainer);
		}
	}
}
