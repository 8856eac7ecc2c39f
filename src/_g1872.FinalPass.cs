/*
 * Finishes source text that has already been translated toward Visual Basic, returning the final
 * text with any needed Imports and Option lines added at the top. Convert starts the run, either
 * inline or on a background worker while it keeps pumping UI events. Worker_DoWork chains the
 * stages: a first conversion, four scans over fresh line lists, a further rewrite, and then
 * RunFinalPass. RunFinalPass walks the lines in order and applies a fixed sequence of rewrites to
 * each one. It also keeps a stack of open type names and notes which imports are needed. App._g21
 * is checked between stages and within loops, and once it is set the run stops early with empty or
 * unset output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

internal static partial class _g1872 {

	/// <summary>
	/// Builds the output by appending each processed line to one StringBuilder with a line break
	/// before it. Comments are split off first and added back afterwards. Setting App._g21 mid-run
	/// returns "" at once, while the progress callback's break still lets the import and option
	/// headers be added.
	/// </summary>
	public static string RunFinalPass(string code, string fileName, bool suppressProgress = false)
	{
		int startTicks = Environment.TickCount;
		StringBuilder result = new StringBuilder();
		// Import lines are only collected and inserted when this is true, and the same flag gates
		// the header block after the loop.
		bool addImports = Copyright_LorriVik_g1010._g1019 || !_g1777._g1782;
		// Stays -1 when no anchor line is found, is 0 when the anchor is the first output line,
		// and otherwise holds a character offset into the result.
		int importPosition = -1;
		string importIndent = null;
		bool needsVisualBasicImport = false;
		bool needsSystemImport = !Copyright_LorriVik_g1010._g1019;
		bool hasSystemImport = false;
		Stack<string> typeNames = new Stack<string>();
		List<string> lines = new List<string>();
		// The list is mutable because member expansion inserts extra lines after the current one
		// while the loop is running.
		lines.AddRange(Copyright_LorriVik_g1155._g1164(code));
		// When the current index equals this, the line is appended to the previous output line
		// after a single space instead of on a new line; _g1684 sets it through ref.
		int joinIndex = -1;
		int lineCount = 0;
		int index = -1;
		// Count is read on every pass, so lines inserted during the loop are processed in later
		// iterations.
		while (index < lines.Count - 1)
		{
			if (App._g21)
			{
				return "";
			}
			index++;
			int currentIndex = index;
			string line = lines[index].TrimEnd('\r');
			// Lines that are exactly "ignore" are dropped from the output entirely.
			if (line == "ignore")
			{
				continue;
			}
			Copyright_LorriVik_g510._g517(line, "FinalPass", fileName, false);
			_g857._g866();
			string comment = "";
			// If any step throws, the catch hands the partial result to _g857 and the line is
			// never appended, because the append also sits inside this try.
			try
			{
				bool isComment = false;
				// Blank lines and lines starting with '#' skip all rewriting. They are only
				// trimmed and appended, and they also skip _g321.
				if (line.Trim().Length != 0 && !Copyright_LorriVik_g1145._g1147(line.TrimStart(), '#'))
				{
					bool startsWithComment = Copyright_LorriVik_g1145._g1149(line.TrimStart(), App._g16);
					if (startsWithComment && !(line.Trim().Length > 1 && line.TrimStart() == App._g16 + "temp_closing_brace"))
					{
						int start;
						while ((start = Copyright_LorriVik_g1145._g1152(line, "DorbevoGlobalStart", 0)) > -1)
						{
							int end = Copyright_LorriVik_g1145._g1152(line, "DorbevoGlobalEnd", start);
							// Without this break an unmatched start marker would be found again at
							// the same spot, and the loop would never end.
							if (end <= -1)
							{
								break;
							}
							int stop = end + "DorbevoGlobalEnd".Length;
							line = line.Remove(start, stop - start);
							// Once the markers are cut out, a comment left with nothing after its
							// prefix loses its trailing apostrophes and spaces.
							if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.TrimEnd(), App._g16))
							{
								line = line.TrimEnd('\'', ' ');
							}
						}
						isComment = true;
					}
					else
					{
						if (startsWithComment)
						{
							// A temp closing-brace comment line is replaced by its own indentation
							// followed by a fixed string from the shared table.
							line = Copyright_LorriVik_g1155._g1162(line) + Copyright_LorriVik_g1950._g1997;
						}
						if (_g1777.Copyright_LorriVik_g1790)
						{
							int operatorIndex = line.Length;
							// Scans from the end of the line backwards, so each replacement only
							// shifts text to the right of positions still to be visited. Example:
							// "DorbevoTempSpecialIfOperator(x Is Nothing, Nothing, x.Name)"
							// becomes "x?.Name".
							while ((operatorIndex = Copyright_LorriVik_g1155._g1196(line, "DorbevoTempSpecialIfOperator(", operatorIndex - 1, false, true)) > -1)
							{
								if (App._g21)
								{
									return "";
								}
								// The rewrite applies only when there are exactly three arguments
								// and the first ends in " Is Nothing". The third argument must
								// also start with the tested expression. Otherwise the marker is
								// left alone here and renamed by the Replace after the loop.
								int openIndex = line.IndexOf('(', operatorIndex);
								int closeIndex = _g233._g238(line, openIndex, _g231.Round);
								if (closeIndex > -1)
								{
									string arguments = _g233._g234(line, openIndex, closeIndex).Trim();
									string[] parts = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(arguments, ',');
									if (parts.Length == 3)
									{
										string condition = parts[0].Trim();
										if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(condition, " Is Nothing"))
										{
											string target = condition.Substring(0, condition.Length - " Is Nothing".Length);
											string falsePart = parts[2].Trim();
											if (Copyright_LorriVik_g1145._g1149(falsePart, target))
											{
												string memberAccess = falsePart.Substring(target.Length);
												// The outer parentheses are dropped only when the
												// first '(' closes at the last character. So "(a)"
												// becomes "a", while "(a).b(c)" stays as it is
												// because its first '(' closes at index 2.
												if (Copyright_LorriVik_g1145._g1147(target, '(') && _g233._g238(target, 0, _g231.Round) == target.Length - 1)
												{
													target = target.Substring(1, target.Length - 2).Trim();
												}
												string replacement = target + "?" + memberAccess;
												// The replaced span runs from the marker's start
												// through its closing parenthesis inclusive.
												Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, operatorIndex, 1 + closeIndex - operatorIndex, replacement);
											}
										}
									}
								}
							}
						}
						else
						{
							line = line.Replace("DorbevoTempSpecialIfOperator", Copyright_LorriVik_g1950.Copyright_LorriVik_g2110);
						}
						if (!suppressProgress && App._g13)
						{
							lineCount++;
							// A true result stops processing of all remaining lines, and the
							// current line is not appended.
							if (App._g18(lineCount, result))
							{
								break;
							}
						}
						// Saves the line as it stands here. ProcessMemberHeader later restores
						// this same field when a member header cannot be converted.
						_g857._g877 = line;
						if (_g1777._g1783 && Copyright_LorriVik_g1155._g1192(line, "Property", 0, false, true) > -1)
						{
							string emptyParameters = "() As ";
							int emptyIndex = Copyright_LorriVik_g1155._g1191(line, emptyParameters, 0, false, true);
							if (emptyIndex > -1 && !_g233._g241(line, emptyIndex, _g231.Round))
							{
								// Drops empty parameter parentheses on property lines, so
								// "Property P() As Integer" becomes "Property P As Integer".
								Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, emptyIndex, emptyParameters.Length, " As ");
							}
						}
						// Everything below rewrites only the code part. The comment is re-attached
						// after a space and the App._g16 prefix once the line is appended.
						Copyright_LorriVik_g1315._g1341(ref line, out comment, false);
						if (comment.Length > 0)
						{
							if (!_g1777._g1788)
							{
								int verbatimStart = Copyright_LorriVik_g1145._g1152(comment, "DorbevoVerbatimMultilineString");
								if (verbatimStart > -1)
								{
									int verbatimEnd = verbatimStart + "DorbevoVerbatimMultilineString".Length;
									// Removes the marker from the start, middle or end of the
									// comment. The three branches keep Substring from reading past
									// the end of the string.
									if (verbatimStart == 0)
									{
										if (verbatimEnd < comment.Length)
										{
											comment = comment.Substring(verbatimEnd);
										}
										else
										{
											comment = "";
										}
									}
									else if (verbatimEnd < comment.Length)
									{
										comment = comment.Substring(0, verbatimStart) + comment.Substring(verbatimEnd);
									}
									else
									{
										comment = comment.Substring(0, verbatimStart);
									}
									// A concatenation that starts with _g1777._g1781 is broken
									// onto a new line with a " _" continuation after the plus
									// sign.
									line = line.Replace(_g1777._g1781 + " + ", _g1777._g1781 + " + _" + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
								}
							}
							int globalStart;
							while ((globalStart = Copyright_LorriVik_g1145._g1152(comment, "DorbevoGlobalStart", 0)) > -1)
							{
								if (App._g21)
								{
									return "";
								}
								int globalEnd = Copyright_LorriVik_g1145._g1152(comment, "DorbevoGlobalEnd", globalStart);
								if (globalEnd <= -1)
								{
									break;
								}
								// The name sits between the two markers.
								// "DorbevoGlobalStartFooDorbevoGlobalEnd" yields "Foo", and the
								// code is rewritten to "Global.Foo".
								int nameStart = globalStart + "DorbevoGlobalStart".Length;
								string globalName = comment.Substring(nameStart, globalEnd - nameStart);
								// Each name wrapped in global markers inside the comment is
								// qualified in the code, and then the marker pair is cut out of
								// the comment.
								Copyright_LorriVik_g1155._g1187(ref line, globalName, "Global." + globalName, true, false, true);
								int globalStop = globalEnd + "DorbevoGlobalEnd".Length;
								comment = comment.Remove(globalStart, globalStop - globalStart);
							}
						}
						if (addImports)
						{
							if (importIndent == null && Copyright_LorriVik_g1155._g1167(line.TrimStart(), Copyright_LorriVik_g1950._g2031 + " ", false, true))
							{
								importIndent = Copyright_LorriVik_g1155._g1219(Copyright_LorriVik_g1155._g1162(line));
								if (result.Length == 0)
								{
									importPosition = 0;
								}
								else
								{
									// Points at where this line will begin once the separator in
									// front of it has been appended. The imports after the loop
									// are inserted at this offset.
									importPosition = result.Length + 2;
								}
							}
							if (!needsVisualBasicImport && Copyright_LorriVik_g1645._g1652(line))
							{
								needsVisualBasicImport = true;
							}
							if (!hasSystemImport && line.Trim() == "Imports System")
							{
								hasSystemImport = true;
							}
						}
						HashSet<string> importedNamespaces;
						if (_g627._g634(ref line, out importedNamespaces) && Copyright_LorriVik_g1010._g1019 && importedNamespaces.Contains("System"))
						{
							needsSystemImport = true;
						}
						_g1738._g1751(ref line);
						_g1719._g1721(ref line, lines, index);
						// A true result means the line was consumed, so nothing is appended for
						// it.
						if (Copyright_LorriVik_g1315._g1333(line, lines, ref currentIndex, comment))
						{
							continue;
						}
						Copyright_LorriVik_g1645.Copyright_LorriVik_g1695(ref line);
						int typeNameIndex = -1;
						int firstKeywordIndex = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2103, 0, false, true);
						if (firstKeywordIndex > -1)
						{
							// The type name starts just past the keyword and one space, and the
							// name found there is pushed onto typeNames.
							typeNameIndex = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2103 + " ", 0, false, true) + Copyright_LorriVik_g1950._g2103.Length + 1;
						}
						else
						{
							int secondKeywordIndex = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2088, 0, false, true);
							if (secondKeywordIndex > -1)
							{
								typeNameIndex = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2088 + " ", 0, false, true) + Copyright_LorriVik_g1950._g2088.Length + 1;
							}
						}
						if (typeNameIndex > -1)
						{
							string typeName = _g786._g794(line.Substring(typeNameIndex));
							if (typeName.Length > 0)
							{
								typeNames.Push(typeName);
							}
						}
						else if (typeNames.Count > 0)
						{
							// Either closing line pops the innermost type. The Count check above
							// means an unmatched closing line pops nothing.
							if (line.Trim() == Copyright_LorriVik_g1950._g1992 || line.Trim() == Copyright_LorriVik_g1950.Copyright_LorriVik_g2005)
							{
								typeNames.Pop();
							}
							else
							{
								int memberKeywordIndex = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2011), 0, false, true);
								if (memberKeywordIndex > -1 && line.Trim() != Copyright_LorriVik_g1950._g1994 && Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g1982, 0, false, true) == -1)
								{
									int memberNameIndex = memberKeywordIndex + Copyright_LorriVik_g1950._g2011.Length + 1;
									string memberName = _g786._g794(line.Substring(memberNameIndex));
									if (memberName.Length > 0)
									{
										string currentType = typeNames.Peek();
										List<string> extraLines;
										if (_g2191._g2243(memberName, currentType, out extraLines))
										{
											// The extra lines go directly after the current line,
											// so they are processed next while the same type is
											// still on the stack.
											lines.InsertRange(index + 1, extraLines);
										}
									}
								}
							}
						}
						Copyright_LorriVik_g1155._g1187(ref line, "async Sub", "Async Sub", false, false, true);
						Copyright_LorriVik_g1155._g1187(ref line, "async Function", "Async Function", false, false, true);
						if (line.Trim() == "Do")
						{
							int loopIndex = _g1616._g1627(lines, index);
							if (loopIndex > -1)
							{
								// When the matching Loop While condition is a plain name that
								// passes both checks, a Boolean Dim for it is written before the
								// Do line.
								string loopCondition = lines[loopIndex].TrimStart().Substring("Loop While ".Length).Trim();
								if (Copyright_LorriVik_g1145._g1149(loopCondition, _g1561._g1587) && _g786.Copyright_LorriVik_g790(loopCondition))
								{
									string declaration = Copyright_LorriVik_g1155._g1162(line) + "Dim " + loopCondition + " As Boolean";
									declaration = Copyright_LorriVik_g1155._g1219(declaration);
									result.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + declaration);
								}
							}
						}
						Copyright_LorriVik_g1155._g1186(ref line, "::", ".", true, false, true);
						if (Copyright_LorriVik_g1145._g1152(line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2045 + "[") > -1)
						{
							// This must run before the general '[' to '(' swap, because after that
							// swap the keyword-plus-bracket pattern would no longer be found.
							Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2045 + "[", Copyright_LorriVik_g1950.Copyright_LorriVik_g2045 + "." + Copyright_LorriVik_g1950._g2038 + "(", true, false, true);
						}
						Copyright_LorriVik_g1155._g1186(ref line, "[", "(", true, false, true);
						Copyright_LorriVik_g1155._g1186(ref line, "]", ")", true, false, true);
						Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950._g2074 + " ", "", true, false, true);
						Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2060 + " ", "", true, false, true);
						_g807._g826(ref line);
						Copyright_LorriVik_g1155._g1187(ref line, "goto", "GoTo", false, false, true);
						Copyright_LorriVik_g1645._g1659(ref line);
						Copyright_LorriVik_g1645.Copyright_LorriVik_g1660(ref line);
						// The longer marker is replaced first. The other order would turn its text
						// into "+Equals".
						line = line.Replace("g_cInstantVBTempAdditionEquals", "+=");
						line = line.Replace("g_cInstantVBTempAddition", "+");
						Copyright_LorriVik_g1645._g1661(ref line);
						// D to R runs before M to D. In the reverse order, a suffix that had just
						// become D would then be turned into R.
						_g964._g979(ref line, "D", "R");
						_g964._g979(ref line, "M", "D");
						_g964._g979(ref line, "f", "F");
						_g964._g979(ref line, "U", "UI");
						_g964._g979(ref line, "LU", "UL");
						Copyright_LorriVik_g1645._g1692(ref line);
						// An endless loop header keeps its indentation but becomes a bare Do.
						if (line.Trim() == "Do While True")
						{
							line = Copyright_LorriVik_g1155._g1162(line) + "Do";
						}
						// Both spacing forms are handled, so "Dim x As var = 1" and "Dim x As var=
						// 1" both become "Dim x = 1".
						Copyright_LorriVik_g1155._g1186(ref line, " As var =", " =", true, false, true);
						Copyright_LorriVik_g1155._g1186(ref line, " As var=", " =", true, false, true);
						if (_g1777._g1778)
						{
							_g1738._g1767(ref line);
						}
						if (_g1777._g1768)
						{
							_g1738._g1768(ref line);
						}
						if (_g1777._g1769)
						{
							_g1738._g1769(ref line);
						}
						if (_g1699._g1683)
						{
							Copyright_LorriVik_g1645._g1683(ref line);
						}
						if (_g1699._g1707)
						{
							Copyright_LorriVik_g1645._g1684(line, lines, index, ref joinIndex);
						}
						_g537.Copyright_LorriVik_g590(ref line);
						if (line.IndexOf('.') > -1)
						{
							int newIndex = -1;
							// Each call through a qualifier gets brackets, so "x.New(1)" becomes
							// "x.[New](1)", while "MyBase.New()" and "Me.New()" are left alone.
							// The next search starts one character on and lands inside "[New]", so
							// the same call is never matched twice.
							while ((newIndex = Copyright_LorriVik_g1155._g1191(line, ".New(", newIndex + 1, false, true)) > -1)
							{
								string qualifier = Copyright_LorriVik_g1315._g1373(line, newIndex + 1);
								if (qualifier != "Me" && qualifier != "MyBase")
								{
									Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, newIndex + 1, "New".Length, "[New]");
								}
							}
						}
						if (_g1777._g1788)
						{
							_g322._g331(ref line);
						}
						Copyright_LorriVik_g1645._g1649(ref line);
						_g857._g867(result);
					}
				}
				if (isComment)
				{
					// Comment-only lines go through this call instead of the code rewrites.
					_g1064._g1068(ref line, ref comment);
				}
				line = Copyright_LorriVik_g1155._g1219(line);
				if (!isComment && !Copyright_LorriVik_g1145._g1147(line.TrimStart(), '#'))
				{
					_g271._g321(ref line, lines, index);
				}
				if (result.Length == 0)
				{
					result.Append(line);
				}
				else if (index == joinIndex)
				{
					result.Append(" " + line.Trim());
					joinIndex = -1;
				}
				else
				{
					result.Append(Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + line);
				}
				if (comment.Length > 0)
				{
					result.Append(" " + App._g16 + comment);
				}
			}
			catch
			{
				_g857.Copyright_LorriVik_g910(result);
			}
		}
		// These marker names may also have been copied into comments or inserted lines, so they
		// are cleaned across the whole output.
		result.Replace("Dorbevo_underscore", "underscore");
		result.Replace("DorbevoTempFlag_", "");
		result.Replace("VBTargetg_cTempConditionalFlag_", "");
		result.Replace("DorbevoTempSpecialIfOperator", Copyright_LorriVik_g1950.Copyright_LorriVik_g2110);
		string output = result.ToString();
		if (addImports)
		{
			// System is added only when it is needed and no "Imports System" line was already
			// seen.
			bool addSystemImport = needsSystemImport && !hasSystemImport;
			if (needsVisualBasicImport || addSystemImport)
			{
				if (importIndent == null)
				{
					importIndent = "";
				}
				// Both lines are inserted at the same offset, so the System line, inserted second,
				// ends up above the VisualBasic one.
				if (importPosition > 0)
				{
					if (needsVisualBasicImport)
					{
						output = output.Insert(importPosition, importIndent + "Imports Microsoft.VisualBasic" + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
					}
					if (addSystemImport)
					{
						output = output.Insert(importPosition, importIndent + "Imports System" + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160);
					}
				}
				else
				{
					// With no anchor found (-1), an extra line break separates the imports from
					// the code. With an anchor on the first line (0), none is added.
					output = (needsVisualBasicImport ? importIndent + "Imports Microsoft.VisualBasic" + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 : "") + (addSystemImport ? importIndent + "Imports System" + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 : "") + (importPosition == 0 ? "" : Copyright_LorriVik_g1155.Copyright_LorriVik_g1160) + output;
				}
			}
		}
		if (Copyright_LorriVik_g1010._g1019 || !Copyright_LorriVik_g1080._g1084 && !Copyright_LorriVik_g1080._g1083)
		{
			string options = "";
			if (_g1823._g1827 && !Copyright_LorriVik_g1080._g1084)
			{
				options = options + "Option Infer On" + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160;
			}
			if (_g1823._g1828)
			{
				_g857._g876(ref options, Copyright_LorriVik_g855.OptionStrictOffForDynamicTyping);
				options = options + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + "Option Strict Off" + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160;
			}
			if (options.Length > 0)
			{
				// The option lines come first, followed by a blank line before the rest of the
				// output.
				output = options + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + output;
			}
		}
		_g1137._g1144(ref output);
		Copyright_LorriVik_g510._g516(fileName, Environment.TickCount - startTicks, "FP");
		// The prefix in _g271._g274 is only added when a file name was given.
		if (fileName.Length > 0 && _g271._g274.Length > 0)
		{
			return _g271._g274 + output;
		}
		return output;
	}

	/// <summary>
	/// Stops as soon as App._g21 is set after any stage, and then leaves request._g1876 unset.
	/// App._g17 is switched for the first conversion only and restored to App._g16 afterwards.
	/// </summary>
	private static void Worker_DoWork(object sender, DoWorkEventArgs e)
	{
		_g1872._g1877 request = e.Argument as _g1872._g1877;
		App._g17 = App.Copyright_LorriVik_g15;
		int position;
		string converted = _g322.Copyright_LorriVik_g325(request._g1873, out position, true, request._g1874, request.Copyright_LorriVik_g1875);
		if (App._g21)
		{
			return;
		}
		App._g17 = App._g16;
		if (converted.Length > 0)
		{
			bool hasMarkers = _g346._g348(converted);
			// Each of the four passes gets its own list split from the same converted text.
			// Changes one pass makes to its list are not seen by the next pass or by the output.
			List<string> lines = new List<string>();
			lines.AddRange(Copyright_LorriVik_g1155._g1164(converted));
			Copyright_LorriVik_g405._g419(lines, Copyright_LorriVik_g1105.TypesIndexersAndAssemblyBaseClassMembers, hasMarkers, request.Copyright_LorriVik_g1875);
			if (App._g21)
			{
				return;
			}
			lines = new List<string>();
			lines.AddRange(Copyright_LorriVik_g1155._g1164(converted));
			Copyright_LorriVik_g405._g419(lines, Copyright_LorriVik_g1105.BaseClasses, hasMarkers, request.Copyright_LorriVik_g1875);
			if (App._g21)
			{
				return;
			}
			lines = new List<string>();
			lines.AddRange(Copyright_LorriVik_g1155._g1164(converted));
			Copyright_LorriVik_g405._g419(lines, Copyright_LorriVik_g1105.Members, hasMarkers, request.Copyright_LorriVik_g1875);
			if (App._g21)
			{
				return;
			}
			lines = new List<string>();
			lines.AddRange(Copyright_LorriVik_g1155._g1164(converted));
			Copyright_LorriVik_g405._g419(lines, Copyright_LorriVik_g1105.UserBaseClassMembers, hasMarkers, request.Copyright_LorriVik_g1875);
			if (App._g21)
			{
				return;
			}
			converted = _g1879(converted, false, false, null, hasMarkers, request.Copyright_LorriVik_g1875);
			if (App._g21)
			{
				return;
			}
			string finalText = RunFinalPass(converted, request.Copyright_LorriVik_g1875, request._g1874);
			// Leading line breaks and trailing whitespace are trimmed. When the first conversion
			// yields nothing, no result is stored.
			request._g1876 = finalText.TrimStart('\n', '\r').TrimEnd();
		}
	}

	/// <summary>
	/// The App flag is set for the whole run and is cleared in the finally block even when a worker
	/// error is rethrown.
	/// </summary>
	public static string Convert(string code, bool suppressProgress, string fileName)
	{
		App.Copyright_LorriVik_g20 = true;
		_g537._g594(code);
		_g537.Copyright_LorriVik_g540._g207(code);
		try
		{
			_g1872._g1877 request = new _g1872._g1877(code, suppressProgress, fileName);
			if (AppUI.Copyright_LorriVik_g1470)
			{
				Worker_DoWork(null, new DoWorkEventArgs(request));
			}
			else
			{
				// The error is cleared first, so an error from an earlier run is not rethrown.
				WorkerError = null;
				Worker.RunWorkerAsync(request);
				// Blocks the caller while keeping the UI responsive. An exception caught by the
				// worker is then rethrown here on the calling thread.
				while (Worker.IsBusy)
				{
					AppUI.DoEvents();
				}
				if (WorkerError != null)
				{
					throw WorkerError;
				}
			}
			if (App._g21)
			{
				ConversionLog.WriteLastLines();
			}
			return request._g1876;
		}
		finally
		{
			App.Copyright_LorriVik_g20 = false;
		}
	}

	/// <summary>
	/// Clears the per-member flags, names, the member record and the renames dictionary, then calls
	/// two further resets.
	/// </summary>
	private static void ResetState(_g1882 state, Dictionary<string, string> names)
	{
		state._g1888 = false;
		state._g1889 = false;
		state.Copyright_LorriVik_g1890 = false;
		state.Copyright_LorriVik_g1805 = "";
		state._g1891 = "";
		names.Clear();
		state._g1902 = null;
		Copyright_LorriVik_g1010._g1029();
		_g252._g258();
	}

	/// <summary>
	/// Lines matching either _g346 check are handled without conversion. Any other line has two
	/// prefixes removed, marks state as inside a member, zeroes three counters, and is converted by
	/// _g1756. The member may then be renamed and is pushed as a new block on state._g1884.
	/// </summary>
	private static void ProcessMemberHeader(ref string line, _g1882 state, bool preserveSource, StringBuilder output, List<string> lines, int index, ref int position, _g1861 options, out bool modified, ref bool pending, ref string pendingText, ref string attributes, out bool skipped, out bool handled, Dictionary<string, string> renames)
	{
		skipped = false;
		handled = false;
		modified = false;
		if (_g346._g359(line))
		{
			if (preserveSource)
			{
				_g432._g437(ref line, lines, index);
			}
			else
			{
				line = Copyright_LorriVik_g1315._g1331(line);
			}
			_g857._g873(Copyright_LorriVik_g855._g359);
			handled = true;
			return;
		}
		if (_g346.Copyright_LorriVik_g400(line))
		{
			_g432._g437(ref line, lines, index);
			handled = true;
			return;
		}
		Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950._g2017 + " ", "", false, false, true);
		state._g1888 = true;
		state._g1889 = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2085, 0, false, true) > -1;
		state._g1897 = 0;
		state._g1898 = 0;
		state._g1899 = 0;
		Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950._g2067 + " ", "", false, false, true);
		Copyright_LorriVik_g1010._g1028(Copyright_LorriVik_g1155._g1181(lines, index));
		_g1846 blockType;
		bool unsupported;
		List<string> renamedParameters = new List<string>();
		Copyright_LorriVik_g1550 memberInfo;
		string extra;
		_g1738._g1756(ref line, lines, index, output, out blockType, state._g1903, false, false, false, out state._g1891, attributes, state._g1908, state._g1906, state._g1907, out unsupported, true, renamedParameters, out state.Copyright_LorriVik_g1805, out modified, false, renames, out extra, out memberInfo);
		string newName;
		_g1644 kind;
		if (!unsupported && _g2191._g1262(state.Copyright_LorriVik_g1805, out newName, out kind))
		{
			if (kind != _g1644.None)
			{
				Copyright_LorriVik_g1645._g1686(state.Copyright_LorriVik_g1805, false, kind);
			}
			Copyright_LorriVik_g1155._g1187(ref line, state.Copyright_LorriVik_g1805, newName, false, false, true);
			state.Copyright_LorriVik_g1805 = newName;
		}
		if (memberInfo != null)
		{
			state._g1902 = new _g2137(memberInfo._g68, memberInfo._g1551, memberInfo.Copyright_LorriVik_g1440);
		}
		else
		{
			state._g1902 = null;
		}
		foreach (string parameterName in renamedParameters)
		{
			// Renamed parameters are also renamed in the doc comments already written. For a
			// parameter "x", every param name="x" in the output is replaced using
			// _g271._g294("x").
			output.Replace("param name=\"" + parameterName + "\"", "param name=\"" + _g271._g294(parameterName) + "\"");
		}
		// An unsupported header is restored to the text in _g857._g877 and passed to _g437.
		// Pending text is dropped and the member flag is cleared.
		if (unsupported && options != null && options._g1868 && !state._g1889)
		{
			line = _g857._g877;
			_g432._g437(ref line, lines, index);
			pendingText = "";
			pending = false;
			state._g1888 = false;
			handled = true;
			return;
		}
		if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.TrimEnd(), "InitializeComponent()") && Copyright_LorriVik_g1155._g1192(line.Trim(), Copyright_LorriVik_g1950._g2089, 0, false, true) > -1)
		{
			state.Copyright_LorriVik_g1890 = true;
		}
		// The attributes are cleared once used, so they are not applied to the next member.
		attributes = "";
		if (blockType == _g1846.PropertyBlock)
		{
			state._g1896 = true;
		}
		state._g1884.Push(new _g1852(blockType, Copyright_LorriVik_g1155._g1162(line), null));
	}

	/// <summary>
	/// After the split, a line with only attributes is marked empty, its leading attributes are
	/// cleared, and one of two things may happen. Assembly attributes become the line itself.
	/// Otherwise, when the next line is a directive other than #Region, the attributes become the
	/// line with a " _" continuation unless _g1699._g1702 is set.
	/// </summary>
	private static void SplitLeadingAttributes(ref string line, _g1882 state, StringBuilder output, List<string> lines, int index, out bool hasAttributes, out string leading, out string trailing, out bool isEmpty, out string extra)
	{
		isEmpty = false;
		_g857._g877 = line;
		_g1738._g1741(ref line, out leading, out trailing, out hasAttributes, out extra);
		if (line.Trim().Length == 0)
		{
			if (Copyright_LorriVik_g1155._g1167(Copyright_LorriVik_g1145._g1146(leading), "<Assembly:", false, false))
			{
				line = leading;
			}
			else
			{
				int nextIndex = Copyright_LorriVik_g1315._g1344(lines, index + 1);
				if (nextIndex > -1 && Copyright_LorriVik_g1155._g1167(lines[nextIndex].Trim(), "#", true, true) && !Copyright_LorriVik_g1155._g1167(lines[nextIndex].Trim(), "#Region", false, false))
				{
					line = leading + (_g1699._g1702 ? "" : " _");
				}
			}
			leading = "";
			hasAttributes = false;
			isEmpty = true;
		}
	}
}
