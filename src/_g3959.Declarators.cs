/*
 * Rewrites single lines of C# source text into VB text by finding fixed patterns and splicing
 * replacements into the string: Parse calls, declarator lists, event subscriptions and null
 * checks, prefixed member references, parenthesized signature parts, resource namespaces,
 * ResourceManager arguments, delegate constructions, sizeof and tuple declarations. Most methods
 * take the line by ref and rewrite it in place. Some also report through an out handled flag, a
 * bool result or a ref position that is shifted when text is inserted before it. _g4004 can also
 * rewrite neighbouring entries of the caller's line list. The looping methods stop early when
 * App._g58 is set, and unsupported constructs are reported through _g2297._g2320.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using global::System.Runtime.Serialization;

/// <summary>
/// This class contains helper methods for the converter that handle specific coding constructs.
/// </summary>
static partial class _g3959
{
	// Replaces the .NET Parse calls of the simple types with the equivalent VB conversion functions.
	public static void _g4002(ref string line)
	{
		// Every pattern below contains a dot, so a line without one cannot match and is returned
		// unchanged.
		if (line.IndexOf('.') == -1) {
			return;
		}
		
		// Each qualified System.X.Parse form is passed before its short form, so a line that holds
		// the qualified text is offered to the longer pattern first; all mappings pass the same
		// final argument of 1.
		ElvaLin_g2351._g2362(ref line, "System.Boolean.Parse", "CBool", 1);
		ElvaLin_g2351._g2362(ref line, "Boolean.Parse", "CBool", 1);
		ElvaLin_g2351._g2362(ref line, "System.Byte.Parse", "CByte", 1);
		ElvaLin_g2351._g2362(ref line, "Byte.Parse", "CByte", 1);
		ElvaLin_g2351._g2362(ref line, "System.Char.Parse", "CChar", 1);
		ElvaLin_g2351._g2362(ref line, "Char.Parse", "CChar", 1);
		ElvaLin_g2351._g2362(ref line, "System.DateTime.Parse", "CDate", 1);
		ElvaLin_g2351._g2362(ref line, "DateTime.Parse", "CDate", 1);
		ElvaLin_g2351._g2362(ref line, "Date.Parse", "CDate", 1);
		ElvaLin_g2351._g2362(ref line, "System.Decimal.Parse", "CDec", 1);
		ElvaLin_g2351._g2362(ref line, "Decimal.Parse", "CDec", 1);
		ElvaLin_g2351._g2362(ref line, "System.Double.Parse", "CDbl", 1);
		ElvaLin_g2351._g2362(ref line, "Double.Parse", "CDbl", 1);
		ElvaLin_g2351._g2362(ref line, "System.Int16.Parse", "CShort", 1);
		ElvaLin_g2351._g2362(ref line, "Int16.Parse", "CShort", 1);
		ElvaLin_g2351._g2362(ref line, "Short.Parse", "CShort", 1);
		ElvaLin_g2351._g2362(ref line, "System.Int32.Parse", "CInt", 1);
		ElvaLin_g2351._g2362(ref line, "Int32.Parse", "CInt", 1);
		ElvaLin_g2351._g2362(ref line, "Integer.Parse", "CInt", 1);
		ElvaLin_g2351._g2362(ref line, "System.Int64.Parse", "CLng", 1);
		ElvaLin_g2351._g2362(ref line, "Int64.Parse", "CLng", 1);
		ElvaLin_g2351._g2362(ref line, "Long.Parse", "CLng", 1);
		ElvaLin_g2351._g2362(ref line, "System.Single.Parse", "CSng", 1);
		ElvaLin_g2351._g2362(ref line, "Single.Parse", "CSng", 1);
		ElvaLin_g2351._g2362(ref line, "System.SByte.Parse", "CSByte", 1);
		ElvaLin_g2351._g2362(ref line, "SByte.Parse", "CSByte", 1);
		ElvaLin_g2351._g2362(ref line, "System.UInt16.Parse", "CUShort", 1);
		ElvaLin_g2351._g2362(ref line, "UInt16.Parse", "CUShort", 1);
		ElvaLin_g2351._g2362(ref line, "UShort.Parse", "CUShort", 1);
		ElvaLin_g2351._g2362(ref line, "System.UInt32.Parse", "CUInt", 1);
		ElvaLin_g2351._g2362(ref line, "UInt32.Parse", "CUInt", 1);
		ElvaLin_g2351._g2362(ref line, "UInteger.Parse", "CUInt", 1);
		ElvaLin_g2351._g2362(ref line, "System.UInt64.Parse", "CULng", 1);
		ElvaLin_g2351._g2362(ref line, "UInt64.Parse", "CULng", 1);
		ElvaLin_g2351._g2362(ref line, "ULong.Parse", "CULng", 1);
	}
	
	
	public static void _g4003(string declaration, StringBuilder output, ref string comment, bool prependPrefix, string prefix, out bool handled)
	{
		// handled stays false for blank input and for a lone "{" or "}", so the caller keeps those
		// lines for its own handling.
		handled = false;
		if (declaration.Trim().Length > 0 && declaration.Trim() != "{" && declaration.Trim() != "}") {
			// The indent is taken from the original declaration and reused for the prefix line,
			// every attribute line and every declarator line.
			string indent = _g2622._g2644(declaration);
			// When Options._g3670._g3679 is false, a trailing " _" is appended so that the prefix
			// and the declarators that follow form one VB statement across lines.
			if (prependPrefix) {
				if (Options._g3670._g3679) {
					output.Append(Environment.NewLine + indent + prefix);
				} else {
					output.Append(Environment.NewLine + indent + prefix + " _");
				}
			}
			
			// The flag produced by _g639._g669 must be passed on to _g3602._g3655, so these two
			// calls keep this order.
			bool flag;
			_g639._g669(ref declaration, out flag);
			_g3602._g3655(ref declaration, flag);
			
			// Trailing commas and spaces are trimmed first, so a list ending in "," does not yield
			// an empty last declarator.
			string[] parts = _g2622._g2672(declaration.TrimEnd(',', ' '), ',', false);
			
			foreach (var part in parts)
			{
				string item = part.Trim();
				string attributes;
				string name;
				int equalsPos;
				// When _g2600._g2604 finds a '[', ElvaLin_g3966 separates the attribute text from
				// the declarator. Its other three outputs are not used here.
				if (_g2600._g2604(item, '[')) {
					string unusedText;
					bool unusedFlag;
					string unusedValue;
					ElvaLin_g3966(ref item, out attributes, out unusedText, out unusedFlag, out unusedValue);
				} else {
					attributes = "";
				}
				_g3602._g3634(ref item);
				_g3602.ElvaLin_g3636(ref item, null, -1, true);
				// Only the first '=' splits name from initializer, so an initializer that itself
				// contains '=' stays whole in value.
				equalsPos = item.IndexOf('=');
				if (equalsPos > -1) {
					name = item.Substring(0, equalsPos).Trim();
					string value = item.Substring(equalsPos + 1).Trim();
					// When _g2622._g2655 accepts the initializer, it is wrapped in AscW(...),
					// which in VB gives the character code of its argument.
					if (_g2622._g2655(value)) {
						item = item.Substring(0, equalsPos) + "= AscW(" + value + ")";
					}
				} else {
					name = item;
				}
				// The same ElvaLin_g2221._g2239 test is used in _g4005. Names it accepts are
				// rewritten with a leading '@' through _g2622._g2670.
				if (ElvaLin_g2221._g2239(name)) {
					item = _g2622._g2670(item, name, "@" + name, false, true);
				}
				// Attributes go on their own line directly above the declarator they belong to,
				// with the continuation marker under the same option as the prefix.
				if (attributes.Length > 0) {
					output.Append(Environment.NewLine + indent + attributes + (Options._g3670._g3679 ? "" : " _"));
				}
				// Every declarator becomes its own output line, so "a = 1, b" produces two lines
				// at the same indent.
				output.Append(Environment.NewLine + indent + item);
			}
			
			// The comment is appended once, after the last declarator, and the caller's variable
			// is cleared through the ref parameter.
			if (comment.Length > 0) {
				output.Append(" " + _g350._g352 + comment);
				// Remove the last comment string so that it isn't used on additional declaration statements.
				comment = "";
			}
			
			handled = true;
		}
	}
	
	
	// Converts event subscriptions and unsubscriptions, removes null checks that only guard the invocation
	// of the delegate on the following statement, and marks the member reference.
	public static void _g4004(ref string line, string delegateName, string memberName, string qualifier, ref int position, _g4075._g4077 context, List<string> lines, int lineIndex, out bool handled)
	{
		// start marks where the reference begins. With qualifier "this", member "Click" and
		// position 5, fullName is "this.Click" and start is 5 - 5 = 0.
		handled = false;
		string fullName;
		int start;
		if (qualifier.Length > 0) {
			fullName = qualifier + "." + memberName;
			start = position - (qualifier + ".").Length;
		} else {
			fullName = memberName;
			start = position;
		}
		// A reference directly preceded by one of the three _g3437 keywords has been processed
		// already, so the whole method is skipped for it.
		if (!_g2622._g2653(line, start - 1, _g3437._g3438, true, false, true) && !_g2622._g2653(line, start - 1, _g3437._g3523, true, false, true) && !_g2622._g2653(line, start - 1, _g3437._g3520, true, false, true)) {
			int plusPos;
			// "btn.Click += OnClick" becomes _g3437._g3438 + " btn.Click, OnClick": everything
			// after "+=" is trimmed and becomes the second argument.
			if (_g2622._g2652(line, start, fullName + " +=", true, true, true)) {
				plusPos = _g2622._g2675(line, "+=", position, false, true);
				line = line.Substring(0, start) + _g3437._g3438 + " " + fullName + ", " + line.Substring(plusPos + 2).Trim();
				// The subscribed name is recorded in context.ElvaLin_g4086 only when
				// context._g4085 is non-empty. The "-=" branch below records nothing.
				if (context._g4085.Length > 0) {
					context.ElvaLin_g4086 = fullName;
				}
				handled = true;
				return;
			}
			int minusPos;
			if (_g2622._g2652(line, start, fullName + " -=", true, true, true)) {
				minusPos = _g2622._g2675(line, "-=", position, false, true);
				line = line.Substring(0, start) + _g3437._g3523 + " " + fullName + ", " + line.Substring(minusPos + 2).Trim();
				handled = true;
				return;
			}
			
			// A member followed by "As" is left unmarked and the method returns without setting
			// handled.
			if (_g2622._g2652(line, position + memberName.Length, "As", true, false, true)) {
				return;
			}
			
			string replacement;
			// All three of '!', "!=" and "Nothing" must be present before any null-check rewriting
			// is attempted.
			if (line.IndexOf('!') > -1 && _g2600.ElvaLin_g2611(line, "!=") > -1 && _g2600.ElvaLin_g2611(line, "Nothing") > -1) {
				// Change "Nothing != x" to "x != Nothing" so that the checks below find it.
				line = _g2622._g2670(line, "Nothing != " + fullName, fullName + " != Nothing", true, true);
				line = _g2622._g2670(line, "Nothing!=" + fullName, fullName + " != Nothing", true, true);
				line = _g2622._g2670(line, "Nothing!= " + fullName, fullName + " != Nothing", true, true);
				line = _g2622._g2670(line, "Nothing !=" + fullName, fullName + " != Nothing", true, true);
				// Normalizing "If(" to "If (" lets the exact comparison below match both spellings
				// of the condition.
				line = _g2622._g2670(line, "If(", "If (", true, true);
				bool isSimpleIf = false;
				bool isAndPrefix = false;
				bool isAndSuffix = false;
				string trimmed = line.TrimStart();
				if (_g2600.ElvaLin_g2606(trimmed, "If") || _g2600.ElvaLin_g2606(trimmed, "If (")) {
					// isSimpleIf needs the whole trimmed line to be the check alone. Otherwise the
					// check may sit at either end of an "&&" chain, which sets isAndPrefix or
					// isAndSuffix instead.
					isSimpleIf = (trimmed == "If " + fullName + " != Nothing Then" || trimmed == "If (" + fullName + " != Nothing) Then");
					if (!isSimpleIf) {
						isAndPrefix = line.Contains(" && " + fullName + " != Nothing");
						isAndSuffix = line.Contains(fullName + " != Nothing && ");
					}
				}
				if (isSimpleIf | isAndPrefix | isAndSuffix) {
					// If the next statement (optionally enclosed in braces) invokes the delegate, the whole check
					// is removed, otherwise only the "x != Nothing" part of the condition is removed.
					bool hasBraces = false;
					int openBraceIndex = -1;
					int closeBraceIndex = -1;
					// _g2793._g2844 returns -1 when no further line is found, and that ends the
					// search at each step.
					int nextIndex = _g2793._g2844(lines, lineIndex + 1);
					if (nextIndex > -1) {
						bool skip = false;
						// For the braced form, the opening brace, one statement and the closing
						// brace must be on consecutive found lines. Any other layout sets skip and
						// leaves the check in place.
						if (_g2622._g2652(lines[nextIndex], 0, '{', true)) {
							openBraceIndex = nextIndex;
							nextIndex = _g2793._g2844(lines, nextIndex + 1);
							if (nextIndex > -1) {
								closeBraceIndex = _g2793._g2844(lines, nextIndex + 1);
								if (closeBraceIndex > -1 && _g2622._g2652(lines[closeBraceIndex], 0, '}', true)) {
									int followingIndex = _g2793._g2844(lines, closeBraceIndex + 1);
									if (followingIndex > -1) {
										// When the line after the guarded statement begins with
										// _g877._g890 or _g877._g889, skip is set and the check is
										// not removed.
										if (_g2622._g2652(lines[followingIndex], 0, _g877._g890, true, true, true) || _g2622._g2652(lines[followingIndex], 0, _g877._g889, true, true, true)) {
											skip = true;
										}
									}
									hasBraces = true;
								} else {
									skip = true;
								}
							} else {
								skip = true;
							}
						} else {
							int followingIndex = _g2793._g2844(lines, nextIndex + 1);
							if (followingIndex > -1) {
								if (_g2622._g2652(lines[followingIndex], 0, _g877._g890, true, true, true) || _g2622._g2652(lines[followingIndex], 0, _g877._g889, true, true, true)) {
									skip = true;
								}
							}
						}
						if (!skip) {
							// The guarded statement qualifies when it begins with a call of the
							// delegate or member, directly or through .Invoke, or when its
							// ElvaLin_g2601 form contains "=" followed by such a call.
							if (_g2622._g2652(lines[nextIndex], 0, delegateName + "(", true, true, true) || _g2622._g2652(lines[nextIndex], 0, delegateName + ".Invoke(", true, true, true) || _g2622._g2652(lines[nextIndex], 0, fullName + "(", true, true, true) || _g2622._g2652(lines[nextIndex], 0, fullName + ".Invoke(", true, true, true) || _g2600.ElvaLin_g2601(lines[nextIndex]).Contains("=" + delegateName + "(") || _g2600.ElvaLin_g2601(lines[nextIndex]).Contains("=" + fullName + "(")) {
								if (isSimpleIf) {
									// For a lone check, the If line and any braces around the call
									// are all set to the text "ignore", and a leading
									// _g3400._g3412 is removed from the call line.
									line = "ignore";
									if (_g2600.ElvaLin_g2606(lines[nextIndex], _g3400._g3412)) {
										lines[nextIndex] = lines[nextIndex].Substring(_g3400._g3412.Length);
									}
									if (hasBraces) {
										lines[openBraceIndex] = "ignore";
										lines[closeBraceIndex] = "ignore";
									}
								} else if (isAndPrefix) {
									// In a longer condition only the "x != Nothing" term and its
									// "&&" are removed, and the rest of the If remains.
									line = line.Replace(" && " + fullName + " != Nothing", "");
								} else if (isAndSuffix) {
									line = line.Replace(fullName + " != Nothing && ", "");
								}
								handled = true;
								return;
							}
						}
					}
				}
			}
			// When no rewrite above applies, the member name at position is replaced by itself
			// followed by _g3437._g3477.
			replacement = memberName + _g3437._g3477;
			line = _g2600._g2602(line, position, memberName.Length, replacement);
			// This handles the marked member when it is the only content of a constructor call, as
			// in "New X(marked)".
			if (_g399._g418(line, position, _g397.Round)) {
				int openParen = _g399.ElvaLin_g406(line, position, _g397.Round);
				if (openParen == -1) {
					return;
				}
				int closeParen = _g399._g407(line, openParen);
				if (closeParen == -1) {
					return;
				}
				// Only when the parentheses hold exactly the replacement text and the word before
				// them follows "New" is the whole "New X(...)" span replaced by the bare
				// replacement, with position moved to where "New" began.
				if (_g399._g405(line, openParen, closeParen) == replacement) {
					string previousWord = _g2192._g2199(line, openParen - 1);
					if (previousWord.Length > -1) {
						int wordPos = _g2600._g2613(line, previousWord, openParen);
						if (_g2622._g2653(line, wordPos - 1, "New", true, false, true)) {
							int newPos = _g2600._g2613(line, "New", wordPos);
							position = newPos;
							line = _g2600._g2602(line, newPos, 1 + closeParen - newPos, replacement);
						}
					}
				}
			}
		}
	}
	
	
	// Checks whether the reference to the given name at the given position needs a prefix and inserts it.
	public static bool _g4005(ref string line, ref int position, string name, Scope scope, bool checkQualifier, string qualifier)
	{
		// Returns true only when _g3437._g3439 and a space are inserted before the reference. An
		// indexer, member access or a following character accepted by _g2793._g713 rules this out
		// at once.
		char nextChar = _g2622.ElvaLin_g2691(line, position + name.Length);
		if (nextChar == '[' || nextChar == '.' || _g2793._g713(nextChar)) {
			return false;
		}
		int start;
		bool isQualified;
		if (position > 0) {
			char prevChar = _g2622._g2693(line, position - 1);
			// A preceding character accepted by _g2793._g713 also stops the insertion, except '='.
			if (_g2793._g713(prevChar) && prevChar != '=') {
				return false;
			}
		}
		// A following '(' is allowed only for "(Of ..." type arguments. Any other parenthesis
		// returns false.
		if (nextChar == '(') {
			int openParen = line.IndexOf('(', position + name.Length);
			if (_g2622._g2652(line, openParen, "(Of ", false, true, true)) {
				int closeParen = _g399._g407(line, openParen);
				if (closeParen == -1) {
					return false;
				}
				if (closeParen + 1 < line.Length) {
					char afterChar = _g2622.ElvaLin_g2691(line, closeParen + 1);
					// After the type arguments, a further '(' or a closing ')' that ends the
					// operand of CType, DirectCast, TryCast or CTypeDynamic also returns false.
					if (afterChar == '(') {
						return false;
					}
					if (afterChar == ')') {
						int closePos = line.IndexOf(')', closeParen + 1);
						int openPos = _g399._g412(line, closePos);
						if (openPos > 0) {
							string before = line.Substring(0, openPos).TrimEnd();
							if (_g2622._g2653(before, -1, "CType", false, false, true) || _g2622._g2653(before, -1, "DirectCast", false, false, true) || _g2622._g2653(before, -1, "TryCast", false, false, true) || _g2622._g2653(before, -1, "CTypeDynamic", false, false, true)) {
								return false;
							}
						}
					}
				}
			} else {
				return false;
			}
		}
		start = position;
		isQualified = _g2192._g2200(line, position);
		// Scope rules: Global needs a qualified reference, Local needs an unqualified one, and
		// ClassLevel accepts both.
		if (scope == Scope.Global && !isQualified) {
			return false;
		}
		if (scope == Scope.Local & isQualified) {
			return false;
		}
		if (isQualified) {
			// Reading from position - 2 skips the dot. With "obj.Name" at position 4 the prefix is
			// "obj", and start becomes 4 - 3 - 1 = 0, so the insertion goes before the qualifier.
			string prefix = _g2192._g2199(line, position - 2);
			if (prefix.Length > 0) {
				if (checkQualifier && (prefix == qualifier || _g3109._g3225(prefix, qualifier))) {
					start = position - prefix.Length - 1;
				} else if (scope == Scope.ClassLevel && prefix == _g3437._g3500) {
					start = position - prefix.Length - 1;
				} else {
					string first, second, third;
					// As a last resort, _g3109._g148 splits the prefix and only its first part is
					// compared with qualifier.
					if (_g3109._g148(prefix, out first, out second, out third, false, false)) {
						if (first == qualifier || _g3109._g3225(first, qualifier)) {
							start = position - prefix.Length - 1;
						} else {
							return false;
						}
					} else {
						return false;
					}
				}
			} else if (line[position - 2] == ')' && !checkQualifier) {
				int castOpen = _g399._g412(line, position - 2);
				if (castOpen > -1 && castOpen > 0) {
					string beforeCast = line.Substring(0, castOpen);
					if (_g2622._g2653(beforeCast, -1, "CType", false, false, true)) {
						start = castOpen - "CType".Length;
					} else if (_g2622._g2653(beforeCast, -1, "DirectCast", false, false, true)) {
						start = castOpen - "DirectCast".Length;
					} else if (_g2622._g2653(beforeCast, -1, "TryCast", false, false, true)) {
						start = castOpen - "TryCast".Length;
					} else if (_g2622._g2653(beforeCast, -1, "CTypeDynamic", false, false, true)) {
						start = castOpen - "CTypeDynamic".Length;
					} else {
						return false;
					}
					if (start > -1) {
						// Make sure that the cast expression refers to the expected qualifier.
						string[] castArgs = _g2622._g2672(_g399._g405(line, castOpen), ',', false);
						if (castArgs.Length == 2) {
							if (castArgs[1].Trim() != qualifier && !_g3109._g3225(castArgs[1].Trim(), qualifier)) {
								return false;
							}
						} else {
							return false;
						}
					}
				} else {
					return false;
				}
			} else {
				return false;
			}
			// A line that begins with the qualified reference, or with the bare name as checked
			// below, is never given the prefix.
			if (_g2622._g2652(line, 0, prefix + "." + name, true, false, true)) {
				return false;
			}
		} else {
			if (_g2622._g2652(line, 0, name, true, false, true)) {
				return false;
			}
			// An unqualified name followed by ')' or ',' skips the ElvaLin_g2221._g2239 test. Any
			// other next character makes a name that passes that test return false.
			switch (nextChar) {
				case ')':
				case ',':
					break;
				default:
					if (ElvaLin_g2221._g2239(name)) {
						return false;
					}
					break;
			}
			if (_g4237._g3752._g2743(name)) {
				return false;
			}
		}
		// start must be at least 2, so a reference in the first two columns is never prefixed.
		if (start - 1 > 0) {
			string before = line.Substring(0, start).TrimEnd();
			// No insertion happens after _g3437._g3439 itself, "New", "(Of", " As", an access
			// modifier or "NameOf(", or when " As" follows the name.
			if (!_g2622._g2653(before, -1, _g3437._g3439, false, false, true) && !_g2622._g2653(before, -1, "New", false, false, true) && !_g2600._g2608(before, "(Of") && !_g2600._g2608(before, " As") && !_g2622._g2652(line, position + name.Length, " As", false, true, true) && !_g2600._g2608(before, "Private") && !_g2600._g2608(before, "Public") && !_g2600._g2608(before, "Friend") && !_g2600._g2608(before, "Protected") && !_g2622._g2653(before, -1, "NameOf(", false, false, true)) {
				line = line.Insert(start, _g3437._g3439 + " ");
				// position is moved by the inserted length plus one space, so it still points at
				// the name.
				position = position + (_g3437._g3439.Length + 1);
				return true;
			}
		}
		return false;
	}
	
	
	// Moves the parenthesized part that ends right before the given position, together with a following
	// "where" clause, out of the line.
	public static void ElvaLin_g4006(ref string line, ref int position, Dictionary<string, string> map, out string removed)
	{
		// removed stays empty unless the character just before position is ')'.
		removed = "";
		if (position > -1 && _g2622._g2693(line, position - 1) == ')') {
			int closePos = line.LastIndexOf(')', position - 1);
			int openPos = _g399._g412(line, closePos);
			if (openPos > -1) {
				// A line containing "implicit operator" anywhere is left unchanged, even though a
				// matching '(' was found.
				if (_g2600.ElvaLin_g2611(line, "implicit operator") > -1) {
					return;
				}
				// For "M(int a) where T : new()" with position just after ')', removed becomes
				// "(int a)" and line becomes "M where T : new()".
				removed = line.Substring(openPos, 1 + closePos - openPos);
				line = line.Substring(0, openPos) + line.Substring(closePos + 1);
				// Any "where" text that follows is appended to removed, so the example yields
				// "(int a) where T : new()" and line "M". The combined text is then passed with
				// map to _g3972.
				int wherePos = _g2622.ElvaLin_g2676(line, "where", 0, true);
				if (wherePos > -1) {
					removed = removed + " " + line.Substring(wherePos);
					_g3972(ref removed, map);
					line = line.Substring(0, wherePos).TrimEnd();
				}
				// position is recomputed by ElvaLin_g681._g727 on the shortened line rather than
				// kept from before.
				position = ElvaLin_g681._g727(line);
			}
		}
	}
	
	
	// Remove the namespace identifier when Resource namespaces are encountered.
	// Do this because the code will be converted to My.Resources and My.Settings.
	public static void _g4007(ref string line, _g4075._g4077 context)
	{
		if (line.IndexOf('.') > -1) {
			// The prefixed forms run only when ElvaLin_g3906._g3752._g764 is non-empty. Longer
			// patterns come before the shorter ones they contain, so each is rewritten whole
			// first.
			if (ElvaLin_g3906._g3752._g764.Length > 0) {
				line = _g2622._g2670(line, "DorbevoGlobalScope." + ElvaLin_g3906._g3752._g764 + ".Properties.Resources.", "My.Resources.", true, true);
				line = _g2622._g2670(line, "DorbevoGlobalScope." + ElvaLin_g3906._g3752._g764 + ".Properties.Settings.", "My.Settings.", true, true);
				line = _g2622._g2670(line, ElvaLin_g3906._g3752._g764 + ".Properties.Resources.", "My.Resources.", true, true);
				line = _g2622._g2670(line, ElvaLin_g3906._g3752._g764 + ".Properties.Settings.", "My.Settings.", true, true);
				// With context._g4090 set, even bare "Resources." and "Settings." are redirected.
				if (context != null && context._g4090) {
					line = _g2622._g2670(line, "Resources.", "My.Resources.", true, true);
					line = _g2622._g2670(line, "Settings.", "My.Settings.", true, true);
				}
			}
			// Handle resources in the global scope.
			line = _g2622._g2670(line, "DorbevoGlobalScope.Properties.Resources.", "My.Resources.", true, true);
			line = _g2622._g2670(line, "DorbevoGlobalScope.Properties.Settings.", "My.Settings.", true, true);
			line = _g2622._g2670(line, "Properties.Resources.", "My.Resources.", true, true);
			line = _g2622._g2670(line, "Properties.Settings.", "My.Settings.", true, true);
			if (context != null) {
				// Inside a context whose _g4084 is "Properties" or contains ".Properties", the
				// unqualified Culture, ResourceManager and Default members are redirected as well.
				if (context._g4084 == "Properties" || _g2622._g2675(context._g4084, ".Properties", 0, false, true) > -1) {
					line = _g2622._g2670(line, "Resources.Culture.", "My.Resources.Culture.", true, true);
					line = _g2622._g2670(line, "Resources.ResourceManager.", "My.Resources.ResourceManager.", true, true);
					line = _g2622._g2670(line, "Settings.Default.", "My.Settings.Default.", true, true);
				}
			}
		}
	}
	
	
	// Changes the "Properties.Resources" base name passed to a ResourceManager constructor to "My.Resources"
	// and reports a conversion note.
	public static void _g4008(ref string line, string source)
	{
		// Both the short and the System.Resources-qualified constructor forms are looked for, and
		// the short form is tried first.
		if (_g2600.ElvaLin_g2611(line, "ResourceManager") > -1) {
			int newPos = _g2622._g2675(line, "New ResourceManager", 0, false, true);
			if (newPos == -1) {
				newPos = _g2622._g2675(line, "New System.Resources.ResourceManager", 0, false, true);
			}
			if (newPos > -1) {
				int openParen = line.IndexOf('(', newPos);
				if (openParen > -1) {
					int closeParen = _g399._g407(line, openParen);
					if (closeParen > -1) {
						string args = _g399._g405(line, openParen, closeParen);
						if (args.Length > 0) {
							string[] parts = _g2622._g2672(args, ',', false);
							// At least two arguments are required. The first is tested with
							// _g3109.ElvaLin_g3161 before any change.
							if (parts.Length > 1) {
								string first = parts[0].Trim();
								if (_g3109.ElvaLin_g3161(first)) {
									// New ResourceManager("App.Properties.Resources", asm) becomes
									// New ResourceManager("My.Resources", asm), with the remaining
									// arguments rejoined by ", ".
									if (first[0] == '"' && _g2600._g2608(first, "Properties.Resources\"")) {
										string replacement = "\"My.Resources\"";
										for (int index = 1; index < parts.Length; index++) {
											replacement = replacement + ", " + parts[index].Trim();
										}
										line = _g2600._g2602(line, openParen + 1, closeParen - openParen - 1, replacement);
									}
									// The ResourceManagerConstructor note is reported whenever the
									// first argument passes the test, including when no
									// replacement was made.
									_g2297._g2320(_g592.ResourceManagerConstructor);
								}
							}
						}
					}
				}
			}
		}
	}
	
	
	// Inserts the address operator before a method passed as the single argument of a delegate construction
	// and afterwards removes the redundant parentheses around it.
	public static void _g4009(ref string line)
	{
		bool changed = false;
		int pos = -1;
		// Searching resumes at pos + 1 each time, so every occurrence of _g3437.ElvaLin_g906 is
		// visited once and the loop ends when none remain.
		while ((pos = _g2622.ElvaLin_g2676(line, _g3437.ElvaLin_g906, pos + 1, true)) > -1) {
			if (App._g58) {
				return;
			}
			int parenPos = _g2622._g2675(line, '(', pos);
			if (parenPos == -1) {
				return;
			}
			string typeName = _g2192._g2202(line, pos + _g877.ElvaLin_g906.Length);
			int expectedPos = pos + _g877.ElvaLin_g906.Length + 1 + typeName.Length;
			// The '(' must follow the type name directly or after one space. Otherwise the
			// occurrence is left unchanged.
			if (parenPos == expectedPos || parenPos == 1 + expectedPos) {
				string typeArgs;
				// Generic type arguments "(Of ...)" are kept separately for the _g4305._g243 test,
				// and the argument list starts at the next '('.
				if (_g2622._g2652(line, parenPos, "(Of ", false, true, true)) {
					int typeArgsEnd = _g399._g407(line, parenPos);
					typeArgs = line.Substring(parenPos, 1 + typeArgsEnd - parenPos);
					parenPos = _g2622._g2675(line, '(', typeArgsEnd);
					if (parenPos == -1) {
						return;
					}
				} else {
					typeArgs = "";
				}
				if (_g4305._g243(typeName, ElvaLin_g2156._g2165(typeArgs))) {
					string args = _g399._g404(line, parenPos);
					if (args.Trim().Length > 0) {
						string[] parts = _g2622._g2672(args, ',', false);
						// A single argument that is itself a construction whose parentheses close
						// at its end is unwrapped, so "New A(New B(M))" becomes "New A(M)".
						if (parts.Length == 1 && _g2622._g2652(parts[0], 0, _g3437.ElvaLin_g906 + " ", true, false, true) && _g2622._g2653(parts[0], -1, ')', true)) {
							int innerOpen = parts[0].IndexOf('(');
							if (_g399._g407(parts[0], innerOpen) == parts[0].TrimEnd().Length - 1) {
								parts[0] = parts[0].Substring(innerOpen + 1).TrimEnd(')', ' ');
								int closeParen = _g399._g407(line, parenPos);
								line = _g2600._g2602(line, parenPos + 1, closeParen - parenPos - 1, parts[0]);
							}
						}
						// A single word that _g2793._g2817 rejects gets _g3439 inserted before it.
						// With two single-word arguments only the second is prefixed.
						if (parts.Length == 1 && parts[0].Trim().IndexOf(' ') == -1 && !_g2793._g2817(parts[0].Trim())) {
							line = line.Insert(parenPos + 1, _g3437._g3439 + " ");
							changed = true;
						} else if (parts.Length == 2 && parts[0].Trim().IndexOf(' ') == -1 && parts[1].Trim().IndexOf(' ') == -1 && !_g2793._g2817(parts[1].Trim())) {
							string replacement = parts[0].Trim() + ", " + _g3437._g3439 + " " + parts[1].Trim();
							line = _g2600._g2602(line, parenPos + 1, args.Length, replacement);
							changed = true;
						}
					}
				}
			}
		}
		if (changed) {
			int addressPos = -1;
			// Cleanup runs only after an insertion. A "((AddressOf" group whose inner close is
			// followed at once by the outer close loses the outer pair.
			while ((addressPos = _g2622._g2675(line, "((AddressOf", addressPos + 1, false, true)) > -1) {
				if (App._g58) {
					return;
				}
				int closePos = _g399._g407(line, addressPos);
				if (line.Substring(closePos - 1, 2) == "))") {
					// The closing parenthesis is removed before the opening one, because it lies
					// further right, so addressPos is still valid for the second removal.
					line = line.Remove(closePos, 1);
					line = line.Remove(addressPos, 1);
				}
			}
		}
	}

	
	// This method separate out the x from "sizeof(x)" and change "sizeof(type)" to a "Len" function
	// if the type is numeric.
	public static void _g4010(ref string line)
	{
		int pos = -1;
		// Each "sizeof(" occurrence is handled once. Search resumes at pos + 1, and a replacement
		// begins with "Len", so the rewritten text is not matched again.
		while ((pos = _g2622.ElvaLin_g2676(line, "sizeof(", pos + 1, true)) > -1) {
			if (App._g58) {
				return;
			}
			bool unsupported = true;
			int openParen = line.IndexOf('(', pos);
			int closeParen = _g399._g407(line, openParen);
			if (closeParen > -1) {
				string typeName = _g399._g405(line, openParen, closeParen);
				if (typeName.Length > 0) {
					_g444 type = _g3109._g3184(typeName);
					// Since && binds before ||, Char is accepted even when _g3109._g3178 rejects
					// it, and Decimal is always excluded. For example, "sizeof(int)" becomes
					// "Len(New int())".
					if (_g3109._g3178(type) && type != _g444.Decimal || type == _g444.Char) {
						line = _g2600._g2602(line, pos, 1 + closeParen - pos, "Len(New " + typeName + "())");
						unsupported = false;
					}
				}
			}
			// Occurrences that are not rewritten stay in the line and are reported as
			// NoEquivalentToSizeOf.
			if (unsupported) {
				_g2297._g2320(_g592.NoEquivalentToSizeOf);
			}
		}
	}


	// Converts a declaration whose type is a parenthesized tuple into a VB declaration. For fields the
	// access, static and readonly modifiers are converted as well.
	public static void ElvaLin_g4011(ref string line, bool isField)
	{
		string modifiers = "";
		if (isField) {
			// For fields the access keyword is removed with its trailing space and converted by
			// _g3834._g3835, and "Private " is used when there is none.
			string access = ElvaLin_g681._g714(line);
			int staticPos, readonlyPos;
			if (access.Length > 0) {
				int accessPos = _g2622.ElvaLin_g2676(line, access, 0, true);
				line = line.Remove(accessPos, (access + " ").Length);
				modifiers = modifiers + _g3834._g3835(access) + " ";
			} else {
				modifiers += "Private ";
			}
			staticPos = _g2622.ElvaLin_g2676(line, "static ", 0, true);
			if (staticPos > -1) {
				line = line.Remove(staticPos, "static ".Length);
				modifiers += "Shared ";
			}
			readonlyPos = _g2622.ElvaLin_g2676(line, "readonly ", 0, true);
			if (readonlyPos > -1) {
				line = line.Remove(readonlyPos, "readonly ".Length);
				modifiers += "ReadOnly ";
			}
		}
		// Only lines that _g2622._g2652 reports as beginning with '(' are converted. Other lines
		// are left as they are, apart from the modifier removal above.
		if (_g2622._g2652(line, 0, '(', true)) {
			int openParen = line.IndexOf('(');
			int closeParen = _g399._g407(line, openParen);
			if (closeParen > -1 && closeParen + 1 < line.Length) {
				int namePos;
				string arrayPart;
				string name;
				// An array suffix in brackets right after the tuple is kept as text and placed
				// after the VB tuple type.
				if (_g2622.ElvaLin_g2691(line, closeParen + 1) == '[') {
					int openBracket = line.IndexOf('[', closeParen + 1);
					int closeBracket = _g399._g427(line, openBracket);
					if (closeBracket == -1) {
						return;
					}
					arrayPart = line.Substring(openBracket, 1 + closeBracket - openBracket);
					namePos = closeBracket + 1;
				} else {
					arrayPart = "";
					namePos = closeParen + 1;
				}
				name = _g2192._g2202(line, namePos);
				if (name.Length > 0) {
					int afterName = _g2600.ElvaLin_g2611(line, name, namePos) + name.Length;
					char nextChar = _g2622.ElvaLin_g2691(line, afterName);
					// The name must end the line or be followed by '='. Otherwise nothing is
					// rewritten.
					if (afterName == line.Length || nextChar == '=') {
						string parameters;
						System.Collections.Generic.List<string> dimensions;
						int arrayType;
						// The tuple element list between the parentheses is converted by _g3983,
						// and its dimensions and array kind outputs are not used here.
						parameters = _g3983(_g399._g405(line, openParen, closeParen), true, null, out dimensions, out arrayType, "", false, false, false, -1, true);

						string initializer;
						if (nextChar == '=') {
							initializer = line.Substring(afterName);
						} else {
							initializer = "";
						}
						if (isField) {
							// Fields use the collected modifiers, and locals use "Dim". "(int a,
							// int b) p = v" becomes "Dim p As (" + the converted list + ") = v".
							line = _g2622._g2644(line) + modifiers + " " + name + " As (" + parameters + ")" + arrayPart + initializer;
							return;
						}
						line = _g2622._g2644(line) + "Dim " + name + " As (" + parameters + ")" + arrayPart + initializer;
					}
				}
			}
		}
	}
}
