/*
 * Static helpers that locate operands, comments, declarations and block boundaries inside lines of
 * source text, and that rewrite those lines or the line list around them. GetLeftPart and
 * GetRightPart walk outward from an operator index. At each operator they meet,
 * MatchOperatorBefore or MatchOperatorAfter decides whether it belongs to the operand, using the
 * cumulative tier lists that the static constructor builds and GetOperators hands out. The line
 * navigators skip blank lines, comment lines, lines equal to "ignore" (which MarkPrecedingComments
 * writes) and inactive preprocessor branches. Behaviour depends on shared settings such as
 * App.SourceComment, App.TargetComment, the current language and Options.ImplicitLineContinuation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;

internal static partial class ExpressionHelper
{
	#region GlobalVars

	/// <summary>
	/// WrapElseIf inserts a line made of the indent, App.SourceComment and this text right after
	/// the block it wraps, so the marker line reads as a comment in the line list.
	/// </summary>
	public const string TempClosingBrace = "temp_closing_brace";

	/// <summary>
	/// Operator tiers, from tightest to loosest binding. Each list starts with every entry of the
	/// list above it, so a tier's list answers "this operator or any tighter one". The matchers
	/// take the first entry that fits, so list order matters. For "&lt;=" the entry "&lt;" is met
	/// first and rejected by their exclusion checks, and then "&lt;=" matches.
	/// </summary>
	private static readonly List<string> UnaryOperators = new List<string>();
	private static readonly List<string> MultiplicativeOperators = new List<string>();
	private static readonly List<string> AdditiveOperators = new List<string>();
	private static readonly List<string> ShiftOperators = new List<string>();
	private static readonly List<string> RelationalOperators = new List<string>();
	private static readonly List<string> EqualityOperators = new List<string>();
	private static readonly List<string> BitwiseOperators = new List<string>();
	private static readonly List<string> LogicalOperators = new List<string>();

	/// <summary>
	/// Characters HasOperator looks for. The set includes '?' and '\\' but not '%', so it differs
	/// from IsOperatorChar.
	/// </summary>
	private static readonly char[] OperatorChars = new[] { '=', '/', '<', '>', '+', '*', '-', '^', '~', '&', '|', '\\', '?', '!' };

	#endregion

	#region InitializeBtwn

	/// <summary>
	/// Fills the tier lists once, each from the one before. AddRange copies the entries present at
	/// that moment, so every call must follow the calls that fill the tier it copies. The final
	/// counts run 4, 8, 10, 13, 17, 19, 22 and 24 entries, from UnaryOperators to LogicalOperators.
	/// </summary>
	static ExpressionHelper()
	{
		UnaryOperators.AddRange(new List<string>() { "!", "~", "++", "--" });
		MultiplicativeOperators.AddRange(UnaryOperators);
		MultiplicativeOperators.AddRange(new List<string>() { "*", "/", "\\", "%" });
		AdditiveOperators.AddRange(MultiplicativeOperators);
		AdditiveOperators.AddRange(new List<string>() { "+", "-" });
		ShiftOperators.AddRange(AdditiveOperators);
		ShiftOperators.AddRange(new List<string>() { "<<", ">>", ">>>" });
		RelationalOperators.AddRange(ShiftOperators);
		RelationalOperators.AddRange(new List<string>() { "<", "<=", ">", ">=" });
		EqualityOperators.AddRange(RelationalOperators);
		EqualityOperators.AddRange(new List<string>() { "==", "!=" });
		BitwiseOperators.AddRange(EqualityOperators);
		BitwiseOperators.AddRange(new List<string>() { "&", "|", "^" });
		LogicalOperators.AddRange(BitwiseOperators);
		LogicalOperators.AddRange(new List<string>() { "&&", "||" });
	}

	#endregion
	#region FindClosBrace

	/// <summary>
	/// Returns the index of the next opening brace after pStart that sits at the same nesting level
	/// as pStart, or -1 when the search runs out. It also returns -1 when the word Keywords.New
	/// occurs after pStart, before that brace and at the brace's level. A brace that belongs to a
	/// "New ... {" initializer is therefore not reported.
	/// </summary>
	public static int FindClosingBrace(string pKnownLine, int pStart)
	{
		int i = pStart;
		int iLevel = BracketMethods.NestingLevel(pKnownLine, pStart);
		while ((i = MiscMethods.IndexOfCode(pKnownLine, '{', i + 1)) > -1)
		{
			// Braces at deeper levels are passed over; only the first one back at the starting
			// level ends the loop.
			if (iLevel == BracketMethods.NestingLevel(pKnownLine, i))
			{
				int iNewStart = MiscMethods.IndexOfWord(pKnownLine, Keywords.New, pStart + 1, false, true);

				// Comparing nesting levels keeps a New that sits inside a nested bracket from
				// cancelling a brace outside it.
				if (iNewStart > -1 && iNewStart < i && BracketMethods.NestingLevel(pKnownLine, iNewStart) == BracketMethods.NestingLevel(pKnownLine, i))
				{
					i = -1;
				}

				break;
			}
		}

		return i;
	}

	#endregion FindClosBrace
	#region RemoveRange

	/// <summary>
	/// Deletes the run of items from pStart through pStop inclusive. Each RemoveAt(pStart) shifts
	/// the rest down, so removing the same index pStop - pStart + 1 times clears the run: for a, b,
	/// c, d, e with 1 and 3 the result is a, e. When pStop is below pStart nothing is removed. A
	/// run past the end makes RemoveAt throw ArgumentOutOfRangeException.
	/// </summary>
	public static void RemoveRange(List<string> pThis, int pStart, int pStop)
	{
		for (int i = pStart; i <= pStop; i++)
		{
			pThis.RemoveAt(pStart);
		}
	}

	#endregion
	#region IfReplaceQuestion

	/// <summary>
	/// Returns true when the operand to the right of pIndex, read at the logical tier, is followed
	/// by ':' as its next non-space character. With pIndex on the '?' of "c ? a : b" the operand is
	/// " a" and the colon follows, so the result is true. An empty operand gives false.
	/// </summary>
	public static bool IfReplaceQuestion(string pNewOutput, int pIndex)
	{
		string sRight = GetRightPart(pNewOutput, pIndex, Precedence.LogicalOrHigher);

		if (sRight.Length > 0)
		{
			// GetRightPart returns only text, so the operand is searched for from pIndex + 1 to
			// recover where it starts; iEnd is then the index just past it.
			int iStart = TextMethods.IndexOfText(pNewOutput, sRight, pIndex + 1);
			int iEnd = iStart + sRight.Length;

			if (iEnd < pNewOutput.Length && MiscMethods.NextNonSpaceChar(pNewOutput, iEnd) == ':')
			{
				return true;
			}
		}

		return false;
	}

	#endregion
	#region IfReplaceQuestion_lf

	/// <summary>
	/// Splits a line that is one conditional expression at its first '?' outside literals. The
	/// condition is the logical-tier operand left of the '?'. The true part is the operand right of
	/// it and must be followed by ':'; the false part is the operand right of that colon. For "x
	/// &gt; 0 ? a : b" the outputs are 8, "a", 12 and "b". When any part is missing, or the line
	/// has no '?', the outputs are -1, "", -1 and "", and the result is false.
	/// </summary>
	public static bool TryGetConditional(string pNewOutput, out int pTrueStart, out string pTrue, out int pFalseStart, out string pFalse)
	{
		int iQsn = MiscMethods.IndexOfCode(pNewOutput, '?', 0);
		string sCondConverted = GetLeftPart(pNewOutput, iQsn, Precedence.LogicalOrHigher).Trim();

		// The condition must begin the line, apart from leading whitespace. If the left walk
		// stopped earlier, the '?' belongs to a smaller part of the line and nothing is split.
		if (sCondConverted.Length > 0 && TextMethods.StartsWithText(pNewOutput.TrimStart(new char[0]), sCondConverted))
		{
			string sTrue = GetRightPart(pNewOutput, iQsn, Precedence.LogicalOrHigher).Trim();

			if (sTrue.Length > 0)
			{
				int iTrueStart = TextMethods.IndexOfText(pNewOutput, sTrue, iQsn + 1);
				int iEnd = iTrueStart + sTrue.Length;

				if (iEnd < pNewOutput.Length && MiscMethods.NextNonSpaceChar(pNewOutput, iEnd) == ':')
				{
					// The colon is looked for after the end of the true part, so a colon inside
					// the true part is not taken.
					int iColon = pNewOutput.IndexOf(':', iEnd);
					string sFalse = GetRightPart(pNewOutput, iColon, Precedence.LogicalOrHigher).Trim();

					if (sFalse.Length > 0)
					{
						pTrueStart = iTrueStart;
						pTrue = sTrue;
						// The trimmed parts no longer carry their offsets, so their positions are
						// found by text search after the '?' and after the colon.
						pFalseStart = TextMethods.IndexOfText(pNewOutput, sFalse, iColon + 1);
						pFalse = sFalse;
						return true;
					}
				}
			}
		}

		pTrueStart = -1;
		pTrue = "";
		pFalseStart = -1;
		pFalse = "";
		return false;
	}

	#endregion
	#region CastIsIntact

	/// <summary>
	/// Returns true when the span from pStart to pEnd is directly enclosed by '(' and ')' and the
	/// character before that '(' is not an identifier character, ')' or '&gt;'. That last test
	/// tells a bare grouping such as "= (b)" apart from an argument list such as "f(b)" or
	/// "F&lt;T&gt;(b)". The '(' must sit at index 1 or later for the test to run.
	/// </summary>
	public static bool CastIsIntact(string pNewOutput, int pStart, int pEnd)
	{
		if (pStart - 1 > 0 && pNewOutput[pStart - 1] == '(' && pEnd < pNewOutput.Length && pNewOutput[pEnd] == ')')
		{
			if (pStart - 1 == 0)
			{
				return true;
			}

			char cChar = MiscMethods.PrevNonSpaceChar(pNewOutput, pStart - 2);

			if (!CharOps.IsIdentifierChar(cChar) && cChar != ')' && cChar != '>')
			{
				return true;
			}
		}

		return false;
	}

	#endregion
	#region MethodUsed

	/// <summary>
	/// Returns true when the span from pStart up to pEnd, which is the index just past it, stands
	/// as a complete operand. That holds for an argument or element with '(', '[' or ',' before it
	/// and ',', ')' or ']' after it. When the span reaches the end of the text, it holds for the
	/// right side of an assignment. In "Foo(a, b)" the span of b qualifies. A span at index 0 never
	/// qualifies.
	/// </summary>
	public static bool MethodUsed(string pNewOutput, int pStart, int pEnd)
	{
		if (pStart == 0)
		{
			return false;
		}

		char cChar = MiscMethods.PrevNonSpaceChar(pNewOutput, pStart - 1);

		if (pEnd < pNewOutput.Length)
		{
			if (cChar == '(' || cChar == '[' || cChar == ',')
			{
				char cNext = MiscMethods.NextNonSpaceChar(pNewOutput, pEnd);

				if (cNext == ',' || cNext == ')' || cNext == ']')
				{
					return true;
				}
			}
		}
		else if (cChar == '=')
		{
			// The nearest '=' before the span is checked, and the character before it must not be
			// '=' or '!', which excludes "==" and "!=". In "x = b" the '=' is at index 2 with a
			// space before it, so the result is true. The '=' must sit at index 2 or later.
			int iEq = pNewOutput.LastIndexOf('=', pStart - 1);

			if (iEq - 1 > 0 && pNewOutput[iEq - 1] != '=' && pNewOutput[iEq - 1] != '!')
			{
				return true;
			}
		}

		return false;
	}

	#endregion MethodUsed
	#region AssignmentToAddedKw

	/// <summary>
	/// Returns true when only a single operand follows the '=' at pEqSign. A pEqSign of -1 gives
	/// false. A pEqSign equal to the length left after trimming trailing ';' and spaces points past
	/// the meaningful text and gives true. Otherwise, the operand GetRightPart reads after the '='
	/// must be as long as everything after it, less leading whitespace and trailing ';' or spaces.
	/// For "x = a;" both are "a", of length 1, so the result is true.
	/// </summary>
	public static bool AssignmentToAddedKw(string pNewOutput, int pEqSign)
	{
		if (pEqSign == -1)
		{
			return false;
		}

		if (pEqSign == pNewOutput.TrimEnd(';', ' ').Length)
		{
			return true;
		}

		int iRightLen = GetRightPart(pNewOutput, pEqSign, Precedence.None).Trim().Length;

		if (iRightLen == pNewOutput.Substring(pEqSign + 1).TrimStart(new char[0]).TrimEnd(';', ' ').Length)
		{
			return true;
		}

		return false;
	}

	#endregion AssignmentToAddedKw
	#region PosAfterIndex

	/// <summary>
	/// Looks just past the occurrence of pFind at pIndex for the opening parenthesis of a call and
	/// returns its index, or -1. An angle-bracket argument list is copied into pFound and stepped
	/// over. A "(Of ...)" list is copied into pFound, and the '(' after it is returned. For
	/// "Foo&lt;int&gt;(x)" with pFind "Foo" at 0 the result is 8 with pFound "&lt;int&gt;"; for
	/// "Foo(Of T)(x)" it is 9 with pFound "(Of T)".
	/// </summary>
	public static int PosAfterIndex(string pNewOutput, int pIndex, string pFind, out string pFound)
	{
		pFound = "";
		int iPos = pIndex + pFind.Length;

		if (iPos < pNewOutput.Length)
		{
			char cNext = MiscMethods.NextNonSpaceChar(pNewOutput, iPos);

			if (cNext == '<')
			{
				int iOpen = pNewOutput.IndexOf('<', iPos);
				int iClose = BracketMethods.FindClosingAngle(pNewOutput, iOpen);

				// An unclosed angle list, or one that ends the text and so leaves no room for a
				// '(', yields -1.
				if (iClose == -1)
				{
					return -1;
				}
				else if (iClose == pNewOutput.Length - 1)
				{
					return -1;
				}

				pFound = pNewOutput.Substring(iOpen, 1 + iClose - iOpen);
				cNext = MiscMethods.NextNonSpaceChar(pNewOutput, iClose + 1);
			}

			if (cNext == '(')
			{
				int iOpen = pNewOutput.IndexOf('(', iPos);

				if (MiscMethods.StartsWithWord(pNewOutput.Substring(iOpen), "(Of ", false, true))
				{
					int iClose = BracketMethods.FindClosing(pNewOutput, iOpen, BracketKind.Round);

					// A "(Of ...)" list that is unclosed or has no further '(' after it yields -1.
					if (iClose == -1)
					{
						return -1;
					}
					else if (iClose + 1 < pNewOutput.Length && MiscMethods.NextNonSpaceChar(pNewOutput, iClose + 1) == '(')
					{
						pFound = pNewOutput.Substring(iOpen, 1 + iClose - iOpen);
						return pNewOutput.IndexOf('(', iClose + 1);
					}

					return -1;
				}

				return iOpen;
			}

			return -1;
		}

		return -1;
	}

	#endregion
	#region AddChkers

	/// <summary>
	/// For each line from pStart through pEnd that does not already start with App.TargetComment,
	/// moves a trailing source comment behind App.TargetComment on the same line. If the source
	/// marker were "//" and the target "'", then "x = 1 // n" would become "x = 1 ' n". A line
	/// whose code part is exactly "ignore" loses its comment. Lines without a source comment
	/// outside strings are written back unchanged.
	/// </summary>
	private static void AddChkers(List<string> pExpression, int pStart, int pEnd, string pExpr, bool pIsDtype, bool isCond, bool pExcludeHasParent, bool pRevDir, ElementKind pOrigType)
	{
		for (int i = pStart; i <= pEnd; i++)
		{
			if (!TextMethods.StartsWithText(pExpression[i].TrimStart(new char[0]), App.TargetComment))
			{
				string sTemp2 = pExpression[i];
				string sComment;
				SeparateComment(ref sTemp2, out sComment, false);

				if (sComment.Length > 0 && sTemp2 != "ignore")
				{
					sTemp2 = sTemp2 + " " + App.TargetComment + sComment;
				}

				pExpression[i] = sTemp2;
			}
		}
	}

	#endregion AddChkers
	#region GetCodeBeforeInits

	/// <summary>
	/// Peels up to two trailing parts off a line. A final "[...]" group goes to sLen. Then
	/// everything from the '&lt;' that matches the last '&gt;' goes to sRight, and pLine keeps what
	/// precedes it, without trailing whitespace. For "List&lt;int&gt; items[10]" the results are
	/// "List", "&lt;int&gt; items" and "[10]". sRight and sLen stay empty when their parts are
	/// absent, and a '&gt;' at index 0 is not treated as an angle close.
	/// </summary>
	public static void GetCodeBeforeInits(string pKnownLine, out string pLine, out string sRight, out string sLen)
	{
		sRight = "";
		sLen = "";
		string pKnownLine2;

		if (pKnownLine.Length > 0 && pKnownLine[pKnownLine.Length - 1] == ']')
		{
			int iIndex = BracketMethods.FindOpeningInCode(pKnownLine, pKnownLine.Length - 1, BracketKind.Square);

			if (iIndex > -1)
			{
				sLen = pKnownLine.Substring(iIndex);
				pKnownLine2 = pKnownLine.Substring(0, iIndex).TrimEnd(new char[0]);
			}
			else
			{
				pKnownLine2 = pKnownLine;
			}
		}
		else
		{
			pKnownLine2 = pKnownLine;
		}

		int iStart = pKnownLine2.LastIndexOf('>');

		if (iStart > 0)
		{
			int iIndex = BracketMethods.FindOpening(pKnownLine2, iStart, BracketKind.Angle);

			if (iIndex > -1)
			{
				string pAllButLeft = pKnownLine2.Substring(0, iIndex).TrimEnd(new char[0]);
				string sRight1 = pKnownLine2.Substring(iIndex);
				sRight = sRight1;
				pLine = pAllButLeft;
				return;
			}
			else
			{
				pLine = pKnownLine2;
				return;
			}
		}
		else
		{
			pLine = pKnownLine2;
		}
	}

	#endregion
	#region GetCodeBeforeLayer2

	/// <summary>
	/// Trims the line and, when it ends with ')', splits at the '(' matching that last parenthesis.
	/// For "Foo(a, b)", pLine is "Foo" and sHasParent is "(a, b)". When the group is a "(Of ...)"
	/// list it goes to sRight instead, and sHasParent receives any text from a further '(' after
	/// that list. A line that starts with the matching '(', lacks a match or does not end in ')'
	/// comes back whole in pLine.
	/// </summary>
	public static void GetCodeBeforeLayer2(string pKnownLine, out string pLine, out string sRight, out string sHasParent)
	{
		sRight = "";
		sHasParent = "";
		pKnownLine = pKnownLine.Trim();

		if (pKnownLine.Length > 0 && pKnownLine[pKnownLine.Length - 1] == ')')
		{
			int iIndex = BracketMethods.FindOpeningInCode(pKnownLine, pKnownLine.Length - 1, BracketKind.Round);

			if (iIndex > -1)
			{
				if (iIndex == 0)
				{
					pLine = pKnownLine;
					return;
				}

				pLine = pKnownLine.Substring(0, iIndex).TrimEnd(new char[0]);

				if (TextMethods.StartsWithText(pKnownLine.Substring(iIndex).TrimStart(new char[0]), "(Of "))
				{
					int iClos = BracketMethods.FindClosing(pKnownLine, iIndex, BracketKind.Round);
					sRight = pKnownLine.Substring(iIndex, 1 + iClos - iIndex);

					if (iClos < pKnownLine.Length - 1 && MiscMethods.NextNonSpaceChar(pKnownLine, iClos + 1) == '(')
					{
						sHasParent = pKnownLine.Substring(iClos + 1).TrimStart(new char[0]);
						return;
					}
				}
				else
				{
					pLine = pKnownLine.Substring(0, iIndex).TrimEnd(new char[0]);
					sHasParent = pKnownLine.Substring(iIndex);
					return;
				}
			}
			else
			{
				pLine = pKnownLine;
				return;
			}
		}
		else
		{
			pLine = pKnownLine;
		}
	}

	#endregion
	#region GetMethodParen

	/// <summary>
	/// Removes the single space between a word and a following '(' outside literals, turning "Foo
	/// (x)" into "Foo(x)". The space is kept when everything before the '(' is a statement keyword
	/// such as if, while or return, or ends with "while". Depending on App.SourceLanguage, it is
	/// also kept for a C# keyword or modifier, a C# operator or query word such as " as" or "
	/// where", Java's "try" or a trailing " instanceof". With two spaces the character before the
	/// space is itself a space, so the '(' is left alone.
	/// </summary>
	public static void GetMethodParen(ref string pKnownLine)
	{
		int i = -1;

		// Requiring an index above 1 keeps i - 2 inside the string.
		while ((i = MiscMethods.IndexOfCode(pKnownLine, '(', i + 1)) > 1)
		{
			if (pKnownLine[i - 1] == ' ')
			{
				char cPrevChar = pKnownLine[i - 2];

				if (CharOps.IsLetter(cPrevChar) || Char.IsDigit(cPrevChar) || cPrevChar == '_')
				{
					// sPreMethod is the whole trimmed prefix from the line start, so the keyword
					// cases match only when the keyword is all that precedes the '('.
					string sPreMethod = pKnownLine.Substring(0, i).Trim();

					switch (sPreMethod)
					{
						case "if":
							continue;
						case "else if":
							continue;
						case "while":
							continue;
						case "for":
							continue;
						case "switch":
							continue;
						case "case":
							continue;
						case "catch":
							continue;
						case "return":
							continue;
						case "throw":
							continue;
					}

					if (!TextMethods.EndsWithText(sPreMethod, "while"))
					{
						if (App.SourceLanguage == CodeLanguage.CSharpCode)
						{
							switch (sPreMethod)
							{
								case "using":
									continue;
								case "foreach":
									continue;
								case "lock":
									continue;
								case "fixed":
									continue;
								case "yield":
									continue;
								case "yield return":
									continue;
								case "when":
									continue;
								case "public":
									continue;
								case "protected":
									continue;
								case "private":
									continue;
								case "internal":
									continue;
								case "static":
									continue;
								case "readonly":
									continue;
								case "virtual":
									continue;
								case "override":
									continue;
								case "abstract":
									continue;
								case "sealed":
									continue;
							}

							if (TextMethods.EndsWithText(sPreMethod, " in") || MiscMethods.EndsWithWord(sPreMethod, " as", false, true) || MiscMethods.EndsWithWord(sPreMethod, " is", false, true) || MiscMethods.EndsWithWord(sPreMethod, " where", false, true) || MiscMethods.EndsWithWord(sPreMethod, " select", false, true) || MiscMethods.EndsWithWord(sPreMethod, " group", false, true) || MiscMethods.EndsWithWord(sPreMethod, " by", false, true) || MiscMethods.EndsWithWord(sPreMethod, " on", false, true) || MiscMethods.EndsWithWord(sPreMethod, " equals", false, true))
							{
								continue;
							}
						}
						else if (App.SourceLanguage == CodeLanguage.JavaCode && (sPreMethod == "try" || MiscMethods.EndsWithWord(sPreMethod, " instanceof", false, true)))
						{
							continue;
						}

						pKnownLine = pKnownLine.Remove(i - 1, 1);
						// After the removal the '(' sits at i - 1, so decrementing i makes the
						// next search start just past it.
						i--;
					}
				}
			}
		}
	}

	#endregion
	#region AsgnSingle

	/// <summary>
	/// Handles text from iStart that, after leading whitespace, begins with opWrd directly followed
	/// by '='. That compound form is rewritten as '=' followed by sp and opWrd, and the doubled
	/// space left after opWrd is collapsed. With opWrd "Mod", sp "x" and iStart 2, "x Mod= 3"
	/// becomes "x = x Mod  3" and then "x = x Mod 3". Otherwise the text is unchanged and false is
	/// returned.
	/// </summary>
	public static bool AsgnSingle(ref string pNewOutput, string sp, string opWrd, int iStart)
	{
		if (TextMethods.StartsWithText(pNewOutput.Substring(iStart).TrimStart(new char[0]), opWrd + "="))
		{
			int iStart2 = TextMethods.IndexOfText(pNewOutput, opWrd, iStart);
			MiscMethods.ReplaceAt(ref pNewOutput, iStart2, opWrd.Length + 1, "= " + sp + " " + opWrd + " ");
			MiscMethods.ReplaceCode(ref pNewOutput, " " + opWrd + "  ", " " + opWrd + " ", false, false, true);
			return true;
		}

		return false;
	}

	#endregion
	#region Getsp

	/// <summary>
	/// Prefixes App.TargetComment to what MiscMethods.StripCommentMarker returns for cp.
	/// </summary>
	public static string Getsp(string cp)
	{
		return (App.TargetComment + MiscMethods.StripCommentMarker(cp));
	}

	#endregion

	#region GetspToClose

	/// <summary>
	/// Same as Getsp, but with App.TargetCommentAlt as the prefix.
	/// </summary>
	public static string GetspToClose(string cp)
	{
		return (App.TargetCommentAlt + MiscMethods.StripCommentMarker(cp));
	}

	#endregion
	#region ChkStackShift

	/// <summary>
	/// Breaks a line holding nested brace groups into several lines and inserts them into
	/// pExpression after index pSig, advancing pSig to the last inserted line. A line containing an
	/// empty group "{}" or "{ }" is left alone. Only a line with '{' and a doubled closing "}}" or
	/// "} }" is split. Returns true when lines were inserted. On any exception the recorded
	/// insertions are removed and false is returned.
	/// </summary>
	private static bool ChkStackShift(string pKnownLine, List<string> pExpression, ref int pSig, string opWrd)
	{
		bool isMoreExpr = MiscMethods.IndexOfCode(pKnownLine, "{}", 0, false, true) > -1 || MiscMethods.IndexOfCode(pKnownLine, "{ }", 0, false, true) > -1;

		if (isMoreExpr)
		{
			return false;
		}

		bool isMoreExpr2 = MiscMethods.IndexOfCode(pKnownLine, '{', 0) > -1 && (MiscMethods.IndexOfCode(pKnownLine, "}}", 0, false, true) > -1 || MiscMethods.IndexOfCode(pKnownLine, "} }", 0, false, true) > -1);

		if (isMoreExpr2)
		{
			string sTemp23 = pKnownLine;
			List<int> iLines = new List<int>();

			try
			{
				// sIndent is the line's own indentation; every broken-off piece starts with it
				// plus MiscMethods.IndentOf for the current depth, which iBrace tracks.
				string sIndent = MiscMethods.GetIndent(pKnownLine);
				int i = -1;
				int iBrace = 0;
				// iMemory holds the position of the last brace handled, so after each rewrite the
				// next brace is searched for from there in the new string.
				int iMemory = -1;

				while ((i = pKnownLine.IndexOfAny(new[] { '{', '}' }, i + 1)) > -1)
				{
					// A brace with only whitespace before it, or inside a literal, is not handled.
					if (pKnownLine.Substring(0, i).TrimStart(new char[0]).Length != 0 && !MiscMethods.IsInLiteral(pKnownLine, i))
					{
						if (pKnownLine[i] == '{')
						{
							// A '{' whose next brace outside literals is '}' encloses no nested
							// group, so the pair stays on one line.
							bool isEnder = false;
							int iEnd = i;

							while ((iEnd = pKnownLine.IndexOfAny(new[] { '{', '}' }, iEnd + 1)) > -1)
							{
								if (!MiscMethods.IsInLiteral(pKnownLine, iEnd))
								{
									isEnder = pKnownLine[iEnd] == '}';
									break;
								}
							}

							string pIndent = MiscMethods.IndentOf(iBrace);

							if (isEnder)
							{
								i = iEnd;
								iMemory = iEnd;

								// If that innermost group is followed by a comma and more text,
								// the text after the comma moves to a new line at the current
								// depth.
								if (iEnd + 1 < pKnownLine.Length && MiscMethods.NextNonSpaceChar(pKnownLine, iEnd + 1) == ',')
								{
									int iClosComma = pKnownLine.IndexOf(',', iEnd + 1);

									if (iClosComma + 1 < pKnownLine.Length)
									{
										pKnownLine = pKnownLine.Substring(0, iClosComma + 1) + MiscMethods.OpenLineContinue + sIndent + pIndent + pKnownLine.Substring(iClosComma + 1).TrimStart(new char[0]);
									}
								}

								continue;
							}

							// Any other '{' opens a deeper level, and the text after it moves to a
							// new line indented one level further.
							iBrace++;
							string pAftObj = MiscMethods.IndentOf(iBrace);
							pKnownLine = pKnownLine.Substring(0, i + 1) + MiscMethods.OpenLineContinue + sIndent + pAftObj + pKnownLine.Substring(i + 1).TrimStart(new char[0]);
							i = MiscMethods.IndexOfCode(pKnownLine, '{', iMemory + 1);
						}
						else
						{
							iBrace--;
							char cNextChar;

							if (i + 1 < pKnownLine.Length)
							{
								cNextChar = MiscMethods.NextNonSpaceChar(pKnownLine, i + 1);
							}
							else
							{
								cNextChar = '\0';
							}

							// A '}' followed by ';', ')' or the end of the text is moved to its
							// own line, and the walk stops there.
							if (cNextChar == ';' || cNextChar == ')' || cNextChar == '\0')
							{
								string pOldIndent = MiscMethods.IndentOf(iBrace - 1);
								pKnownLine = pKnownLine.Substring(0, i).TrimEnd(new char[0]) + MiscMethods.OpenLineContinue + sIndent + pOldIndent + pKnownLine.Substring(i);
								break;
							}
							else
							{
								string pOldIndent = MiscMethods.IndentOf(iBrace);

								// A '}' followed by a comma is written as "}," on its own line,
								// and any text after the comma goes to a further line at the same
								// depth.
								if (cNextChar == ',')
								{
									int iAftcomma = pKnownLine.IndexOf(',', i + 1);

									if (iAftcomma == pKnownLine.Length - 1)
									{
										pKnownLine = pKnownLine.Substring(0, i).TrimEnd(new char[0]) + MiscMethods.OpenLineContinue + sIndent + pOldIndent + "},";
									}
									else
									{
										pKnownLine = pKnownLine.Substring(0, i).TrimEnd(new char[0]) + MiscMethods.OpenLineContinue + sIndent + pOldIndent + "}," + MiscMethods.OpenLineContinue + sIndent + pOldIndent + pKnownLine.Substring(iAftcomma + 1).TrimStart(new char[0]);
									}
								}
								else if (i == pKnownLine.Length - 1)
								{
									pKnownLine = pKnownLine.Substring(0, i).TrimEnd(new char[0]) + MiscMethods.OpenLineContinue + sIndent + pOldIndent + "}";
								}
								else
								{
									string sMemberLine = pKnownLine.Substring(i + 1).TrimStart(new char[0]);

									// A '.' right after the '}' stays attached, so a member access
									// on the group is not split off.
									if (TextMethods.StartsWithChar(sMemberLine, '.'))
									{
										pKnownLine = pKnownLine.Substring(0, i).TrimEnd(new char[0]) + MiscMethods.OpenLineContinue + sIndent + pOldIndent + "}" + sMemberLine;
									}
									else
									{
										pKnownLine = pKnownLine.Substring(0, i).TrimEnd(new char[0]) + MiscMethods.OpenLineContinue + sIndent + pOldIndent + "}" + MiscMethods.OpenLineContinue + sIndent + pOldIndent + sMemberLine;
									}
								}
							}

							i = MiscMethods.IndexOfCode(pKnownLine, '}', iMemory + 1);
						}

						iMemory = i;
					}
				}

				// The line's length is compared with the copy taken at the start to tell whether
				// any split was made.
				if (pKnownLine.Length != sTemp23.Length)
				{
					string[] sTemp = MiscMethods.SplitLines(pKnownLine);

					for (int j = 0; j < sTemp.Length; j++)
					{
						pSig++;

						// The last piece ends the statement, and it alone gets opWrd appended
						// after App.TargetComment when opWrd is not empty.
						if (j == sTemp.Length - 1)
						{
							if (opWrd.Length > 0)
							{
								pExpression.Insert(pSig, sTemp[j] + " " + App.TargetComment + opWrd);
							}
							else
							{
								pExpression.Insert(pSig, sTemp[j]);
							}
						}
						else if (Options.ImplicitLineContinuation)
						{
							pExpression.Insert(pSig, sTemp[j]);
						}
						else
						{
							// Without implicit line continuation, every piece but the last gets "
							// _" before its carriage return, so "a,\r" becomes "a, _\r".
							pExpression.Insert(pSig, sTemp[j].TrimEnd(new char[] { '\r' }) + " _" + '\r');
						}

						iLines.Add(pSig);
					}

					return true;
				}
			}
			catch
			{
				// Undoes the insertions recorded in iLines.
				if (iLines.Count > 0)
				{
					foreach (int iLine in iLines)
					{
						pExpression.RemoveAt(iLine);
					}
				}
			}
		}

		return false;
	}

	#endregion
	#region HandInitKey

	/// <summary>
	/// Puts the items of the first brace group on separate lines when the group has at least two
	/// top-level comma-separated items and looks like an initializer. It does so when the first
	/// item starts with Keywords.New and a space, the text before '{' ends with the word With, or
	/// the first item contains '='. The head up to '{', each item and the text from '}' onward are
	/// inserted after pSig, which advances past each one. Otherwise ChkStackShift is tried.
	/// </summary>
	public static bool HandInitKey(string pKnownLine, List<string> pExpression, ref int pSig, string opWrd)
	{
		int iBrace = MiscMethods.IndexOfCode(pKnownLine, '{', 0);

		if (iBrace > -1)
		{
			int iCloseBrace = BracketMethods.FindClosing(pKnownLine, iBrace, BracketKind.Curly);

			if (iCloseBrace > -1)
			{
				string pKnownLine2 = BracketMethods.GetContents(pKnownLine, iBrace, BracketKind.Curly).Trim();
				string[] pKnownLine3 = MiscMethods.SplitCode(pKnownLine2, ',');

				if (pKnownLine3.Length > 1)
				{
					if (TextMethods.StartsWithText(pKnownLine3[0].TrimStart(new char[0]), Keywords.New + " ") || MiscMethods.EndsWithWord(pKnownLine.Substring(0, iBrace).TrimEnd(new char[0]), "With", false, true) || MiscMethods.IndexOfCode(pKnownLine3[0], '=', 0) > -1)
					{
						string sIdntLine;

						// Without implicit line continuation, every inserted line except the final
						// brace line ends with " _".
						if (Options.ImplicitLineContinuation)
						{
							sIdntLine = "";
						}
						else
						{
							sIdntLine = " _";
						}

						string sAfterBrace = pKnownLine.Substring(iCloseBrace).TrimStart(new char[0]);
						pSig++;
						pExpression.Insert(pSig, pKnownLine.Substring(0, iBrace + 1) + sIdntLine);
						string sIndent = MiscMethods.GetIndent(pKnownLine);

						// Each item gets the original indent plus one IndentUnit, and all but the
						// last get a comma. "x = New Foo With {.A = 1, .B = 2}" gives "x = New Foo
						// With {", ".A = 1,", ".B = 2" and "}".
						for (int i = 0; i < pKnownLine3.Length; i++)
						{
							pSig++;

							if (i < pKnownLine3.Length - 1)
							{
								pExpression.Insert(pSig, sIndent + ConversionSettings.IndentUnit + pKnownLine3[i].Trim() + "," + sIdntLine);
							}
							else
							{
								pExpression.Insert(pSig, sIndent + ConversionSettings.IndentUnit + pKnownLine3[i].Trim() + sIdntLine);
							}
						}

						pSig++;
						pExpression.Insert(pSig, sIndent + sAfterBrace);
						return true;
					}
				}
			}
		}

		return ChkStackShift(pKnownLine, pExpression, ref pSig, opWrd);
	}

	#endregion
	#region HandInit

	/// <summary>
	/// Scans at most pMaxLines lines from pStart for a line that matches tl. It returns true with
	/// that line's index in iInitLastLine, or false with -1. Blank lines and lines starting with
	/// App.SourceComment are skipped but still counted, so pMaxLines 3 examines lines pStart to
	/// pStart + 2. With pCanUseLastLine a trimmed line must equal tl. Otherwise, with pToInitLst,
	/// it must start with tl as a word. Failing both, tl must occur in the line's code.
	/// </summary>
	public static bool HandInit(List<string> pExpression, string tl, int pStart, int pMaxLines, bool pCanUseLastLine, bool pToInitLst, out int iInitLastLine)
	{
		int iCount = 0;

		for (int i = pStart; i < pExpression.Count; i++)
		{
			string sLine = pExpression[i].Trim();

			iCount++;

			if (iCount > pMaxLines)
			{
				break;
			}

			if (sLine.Length != 0 && !TextMethods.StartsWithText(sLine, App.SourceComment))
			{
				// Outside the pToInitLst mode a trailing comment is cut off first, so it cannot
				// spoil the comparison; the comment itself is discarded.
				if (!pToInitLst)
				{
					string ssComm;
					SeparateComment(ref sLine, out ssComm, false);
				}

				if (App.SourceLanguage == CodeLanguage.CSharpCode || App.SourceLanguage == CodeLanguage.CPlusCode)
				{
					if (pCanUseLastLine || pToInitLst)
					{
						// For C# and C++ in the first two modes, a leading "[...]" group is
						// dropped unless tl itself starts with '['. A line that is nothing but
						// such a group is passed over.
						if (TextMethods.StartsWithChar(sLine, '[') && !TextMethods.StartsWithChar(tl, '['))
						{
							int iPos = sLine.IndexOf('[');

							int iClos = BracketMethods.FindClosing(sLine, iPos, BracketKind.Square);

							if (iClos > -1)
							{
								if (iClos == sLine.Length - 1)
								{
									continue;
								}

								sLine = sLine.Substring(iClos + 1);
							}
						}
					}
				}

				if (pCanUseLastLine)
				{
					if (sLine.Length == tl.Length && sLine == tl)
					{
						iInitLastLine = i;
						return true;
					}
				}
				else if (pToInitLst)
				{
					if (MiscMethods.StartsWithWord(sLine, tl, false, App.SourceLanguage != CodeLanguage.VBCode))
					{
						iInitLastLine = i;
						return true;
					}
				}
				else if (MiscMethods.IndexOfCode(sLine, tl, 0, false, App.SourceLanguage != CodeLanguage.VBCode) > -1)
				{
					iInitLastLine = i;
					return true;
				}
			}
		}

		iInitLastLine = -1;
		return false;
	}

	#endregion
	#region AddCommonModifier

	/// <summary>
	/// When the text has an '=' and sInferModif occurs in code, normalises the '=' after
	/// sInferModif to one space on each side. The order matters: the first three replacements can
	/// split "==" or "=&gt;", and the next ones join them again. For "X==y" the steps give "X =
	/// =y", then "X ==y", then "X == y".
	/// </summary>
	public static void AddCommonModifier(ref string pNewOutput, string sInferModif)
	{
		if (pNewOutput.IndexOf('=') > -1 && MiscMethods.IndexOfCode(pNewOutput, sInferModif, 0, false, true) > -1)
		{
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + " =", sInferModif + " = ", true, false, true);
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + "=", sInferModif + " = ", true, false, true);
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + " =  ", sInferModif + " = ", true, false, true);
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + " = =", sInferModif + " ==", true, false, true);
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + " = >", sInferModif + " =>", true, false, true);
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + " ==", sInferModif + " == ", true, false, true);
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + " ==  ", sInferModif + " == ", true, false, true);
		}
	}

	#endregion
	#region AddCommonModifierEdit

	/// <summary>
	/// Removes the spaces around an '=' that follows sInferModif, trying the form with spaces on
	/// both sides before the one-sided forms, so "X = 5" becomes "X=5".
	/// </summary>
	public static void AddCommonModifierEdit(ref string pNewOutput, string sInferModif)
	{
		if (pNewOutput.IndexOf('=') > -1 && MiscMethods.IndexOfCode(pNewOutput, sInferModif, 0, false, true) > -1)
		{
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + " = ", sInferModif + "=", true, false, true);
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + " =", sInferModif + "=", true, false, true);
			MiscMethods.ReplaceCode(ref pNewOutput, sInferModif + "= ", sInferModif + "=", true, false, true);
		}
	}

	#endregion
	#region TfName

	/// <summary>
	/// Returns the last dotted segment of a name after dropping one trailing "(...)" or
	/// "&lt;...&gt;" group. "System.Collections.Generic.List&lt;int&gt;" gives "List", and
	/// "a.b.Foo(x)" gives "Foo". Only one group is dropped, so "Foo&lt;int&gt;()" gives
	/// "Foo&lt;int&gt;".
	/// </summary>
	public static string TfName(string cpName)
	{
		if (TextMethods.EndsWithChar(cpName, ')'))
		{
			int iIndex = BracketMethods.FindOpening(cpName, cpName.Length - 1, BracketKind.Round);

			if (iIndex > -1)
			{
				cpName = cpName.Substring(0, iIndex).TrimEnd(new char[0]);
			}
		}
		else if (TextMethods.EndsWithChar(cpName, '>'))
		{
			int iIndx2 = BracketMethods.FindOpening(cpName, cpName.Length - 1, BracketKind.Angle);

			if (iIndx2 > -1)
			{
				cpName = cpName.Substring(0, iIndx2).TrimEnd(new char[0]);
			}
		}

		int iPoint = cpName.LastIndexOf('.');

		if (iPoint > -1)
		{
			return cpName.Substring(iPoint + 1);
		}

		return cpName;
	}

	#endregion
	#region ChkExprBlk

	/// <summary>
	/// Returns true when the text, after an optional leading '(', starts with an identifier
	/// followed by a single '=', as in "(x = 5". "x == 5" gives false because the character after
	/// the '=' is another '='.
	/// </summary>
	public static bool ChkExprBlk(string lToAdd)
	{
		if (lToAdd.Length > 0 && lToAdd[0] == '(')
		{
			lToAdd = lToAdd.Substring(1).TrimStart(new char[0]);
		}

		string cp = CharOps.GetIdentifierAtStart(lToAdd);

		if (CharOps.IsIdentifier(cp))
		{
			int iPos = TextMethods.IndexOfText(lToAdd, cp);
			int iPos2 = iPos + cp.Length;

			if (TextMethods.StartsWithChar(lToAdd.Substring(iPos2).TrimStart(new char[0]), '='))
			{
				int iEq = lToAdd.IndexOf('=', iPos2);

				if (lToAdd[iEq + 1] != '=')
				{
					return true;
				}
			}
		}

		return false;
	}

	#endregion ChkExprBlk
	#region FindCommentStart

	/// <summary>
	/// Returns the index of the first App.SourceComment occurrence that is not inside a string, or
	/// -1 when there is none or every occurrence is inside one. pAlt switches the string test to
	/// MiscMethods.IsInsideStringExtended.
	/// </summary>
	public static int FindCommentStart(string pLine, bool pAlt = false)
	{
		int i = -1;

		while ((i = TextMethods.IndexOfText(pLine, App.SourceComment, i + 1)) > -1)
		{
			if (!pAlt && !MiscMethods.IsInsideString(pLine, i) || pAlt && !MiscMethods.IsInsideStringExtended(pLine, i))
			{
				break;
			}
		}

		return i;
	}

	#endregion
	#region SeparateComment

	/// <summary>
	/// Splits pLine into code and comment at the first comment marker outside strings. pComment
	/// gets the text after the marker, with trailing whitespace removed and leading whitespace
	/// kept. pLine keeps the text before the marker, with trailing spaces removed. With no marker,
	/// or on a C++ line that begins with the marker, pLine is untouched and pComment is empty.
	/// </summary>
	public static void SeparateComment(ref string pLine, out string pComment, bool pAlt = false)
	{
		pComment = "";

		if (TextMethods.IndexOfText(pLine, App.SourceComment) == -1)
		{
			return;
		}

		if (App.SourceLanguage == CodeLanguage.CPlusCode && TextMethods.StartsWithText(pLine.TrimStart(new char[0]), App.SourceComment))
		{
			return;
		}

		int iComment = FindCommentStart(pLine, pAlt);

		if (iComment > -1)
		{
			pComment = pLine.Substring(iComment + App.SourceComment.Length).TrimEnd(new char[0]);
			pLine = pLine.Substring(0, iComment).TrimEnd(' ');
		}
	}

	#endregion
	#region MarkPrecedingComments

	/// <summary>
	/// Walks upward from the line above pIndex and replaces each line that starts with
	/// App.TargetComment with the marker "ignore", stopping at the first line that does not. The
	/// line navigators skip lines equal to "ignore".
	/// </summary>
	public static void MarkPrecedingComments(List<string> pLines, int pIndex)
	{
		for (int i = pIndex - 1; i > -1; i--)
		{
			if (!TextMethods.StartsWithText(pLines[i].TrimStart(new char[0]), App.TargetComment))
			{
				break;
			}

			pLines[i] = "ignore";
		}
	}

	#endregion
	#region HasPreprocessorElse

	/// <summary>
	/// Returns true when an #else or #elif belongs to the conditional block open at pStart, and
	/// false when that block's #endif comes first or the list ends. Nested #if blocks raise iDepth,
	/// so their branches are ignored. pStart must lie after the opening #if, or that block counts
	/// as nested. For "#if A", "#else", "#endif", "#else" from index 0, the first #else is at depth
	/// 1 and the last at depth 0, so the result is true.
	/// </summary>
	public static bool HasPreprocessorElse(List<string> pLines, int pStart)
	{
		int iDepth = 0;
		int i = pStart;

		if (App.CurrentLanguage == CodeLanguage.VBCode)
		{
			// VB lines are only trimmed, so the directive must follow '#' without a space; both VB
			// and C-style spellings are accepted.
			for (; i < pLines.Count; i++)
			{
				string sLine = pLines[i].Trim();

				if (TextMethods.StartsWithChar(sLine, '#'))
				{
					if (TextMethods.StartsWithText(sLine, "#If") || TextMethods.StartsWithText(sLine, "#if"))
					{
						iDepth++;
					}
					else if (TextMethods.StartsWithText(sLine, "#End If") || TextMethods.StartsWithText(sLine, "#endif"))
					{
						if (iDepth == 0)
						{
							return false;
						}

						iDepth--;
					}
					else if (iDepth == 0 && (TextMethods.StartsWithText(sLine, "#Else") || TextMethods.StartsWithText(sLine, "#else") || TextMethods.StartsWithText(sLine, "#elif")))
					{
						return true;
					}
				}
			}
		}
		else
		{
			for (; i < pLines.Count; i++)
			{
				// Other languages remove every space, so "# else" matches "#else".
				string sLine = TextMethods.RemoveSpaces(pLines[i]);

				if (TextMethods.StartsWithChar(sLine, '#'))
				{
					if (TextMethods.StartsWithText(sLine, "#if"))
					{
						iDepth++;
					}
					else if (TextMethods.StartsWithText(sLine, "#endif"))
					{
						if (iDepth == 0)
						{
							return false;
						}

						iDepth--;
					}
					else if (iDepth == 0 && (TextMethods.StartsWithText(sLine, "#else") || TextMethods.StartsWithText(sLine, "#elif")))
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Same walk as above, but it also reports the line found: pElseLine for #else or pElifLine for
	/// #elif, while the other stays -1.
	/// </summary>
	public static bool HasPreprocessorElse(List<string> pLines, int pStart, out int pElseLine, out int pElifLine)
	{
		pElseLine = -1;
		pElifLine = -1;
		int iDepth = 0;
		int i = pStart;

		if (App.CurrentLanguage == CodeLanguage.VBCode)
		{
			for (; i < pLines.Count; i++)
			{
				string sLine = pLines[i].Trim();

				if (TextMethods.StartsWithChar(sLine, '#'))
				{
					if (TextMethods.StartsWithText(sLine, "#If") || TextMethods.StartsWithText(sLine, "#if"))
					{
						iDepth++;
					}
					else if (TextMethods.StartsWithText(sLine, "#End If") || TextMethods.StartsWithText(sLine, "#endif"))
					{
						if (iDepth == 0)
						{
							return false;
						}

						iDepth--;
					}
					else if (iDepth == 0)
					{
						if (TextMethods.StartsWithText(sLine, "#Else") || TextMethods.StartsWithText(sLine, "#else"))
						{
							pElseLine = i;
							return true;
						}

						if (TextMethods.StartsWithText(sLine, "#elif"))
						{
							pElifLine = i;
							return true;
						}
					}
				}
			}
		}
		else
		{
			for (; i < pLines.Count; i++)
			{
				string sLine = TextMethods.RemoveSpaces(pLines[i]);

				if (TextMethods.StartsWithChar(sLine, '#'))
				{
					if (TextMethods.StartsWithText(sLine, "#if"))
					{
						iDepth++;
					}
					else if (TextMethods.StartsWithText(sLine, "#endif"))
					{
						if (iDepth == 0)
						{
							return false;
						}

						iDepth--;
					}
					else if (iDepth == 0)
					{
						if (TextMethods.StartsWithText(sLine, "#else"))
						{
							pElseLine = i;
							return true;
						}

						if (TextMethods.StartsWithText(sLine, "#elif"))
						{
							pElifLine = i;
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	#endregion
	#region NextCodeLine

	/// <summary>
	/// Returns the first line from pStart on that is not blank, does not begin with
	/// App.SourceComment and is not exactly "ignore", or -1.
	/// </summary>
	public static int NextCodeLine(List<string> pLines, int pStart)
	{
		for (int i = pStart; i < pLines.Count; i++)
		{
			if (pLines[i].Trim().Length > 0 && !TextMethods.StartsWithText(pLines[i].TrimStart(new char[0]), App.SourceComment) && pLines[i] != "ignore")
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Like NextCodeLine, except that comment lines count as non-empty.
	/// </summary>
	public static int NextNonEmptyLine(List<string> pLines, int pStart)
	{
		for (int i = pStart; i < pLines.Count; i++)
		{
			if (pLines[i].Trim().Length > 0 && pLines[i] != "ignore")
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the next code line from pStart, skipping blank, comment and "ignore" lines, lines
	/// starting with "&lt;%" or "%&gt;", and preprocessor lines. At an #else or #elif it jumps to
	/// the matching #endif, so only the first branch of a conditional is searched. For "#else",
	/// "y", "#endif", "z" from index 0 the result is 3.
	/// </summary>
	public static int NextCodeLineSkipBranches(List<string> pLines, int pStart)
	{
		for (int i = pStart; i < pLines.Count; i++)
		{
			string sLine = pLines[i].Trim();

			if (sLine.Length > 0 && !TextMethods.StartsWithText(sLine, App.SourceComment) && pLines[i] != "ignore" && !TextMethods.StartsWithText(sLine, "%>") && !TextMethods.StartsWithText(sLine, "<%"))
			{
				if (sLine[0] != '#')
				{
					return i;
				}

				if (App.CurrentLanguage == CodeLanguage.VBCode)
				{
					if (TextMethods.StartsWithText(sLine, "#Else") || TextMethods.StartsWithText(sLine, "#else") || TextMethods.StartsWithText(sLine, "#elif"))
					{
						int iDepth = 0;

						// i itself advances inside this loop, and the for loop's increment then
						// moves past the #endif.
						while (i + 1 < pLines.Count)
						{
							i++;
							string sNext = pLines[i].TrimStart(new char[0]);

							if (TextMethods.StartsWithText(sNext, "#If") || TextMethods.StartsWithText(sNext, "#if"))
							{
								iDepth++;
							}

							if (TextMethods.StartsWithText(sNext, "#End If") || TextMethods.StartsWithText(sNext, "#endif"))
							{
								if (iDepth == 0)
								{
									break;
								}

								iDepth--;
							}
						}
					}
				}
				else if (TextMethods.StartsWithText(TextMethods.RemoveSpaces(sLine), "#else") || TextMethods.StartsWithText(TextMethods.RemoveSpaces(sLine), "#elif"))
				{
					int iDepth = 0;

					while (i + 1 < pLines.Count)
					{
						i++;
						string sNext = TextMethods.RemoveSpaces(pLines[i]);

						if (TextMethods.StartsWithText(sNext, "#if"))
						{
							iDepth++;
						}
						else if (TextMethods.StartsWithText(sNext, "#endif"))
						{
							if (iDepth == 0)
							{
								break;
							}

							iDepth--;
						}
					}
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Same as NextCodeLineSkipBranches, except that lines starting with "&lt;%" or "%&gt;" are
	/// returned like code.
	/// </summary>
	public static int NextStatementLine(List<string> pLines, int pStart)
	{
		for (int i = pStart; i < pLines.Count; i++)
		{
			string sLine = pLines[i].Trim();

			if (sLine.Length > 0 && !TextMethods.StartsWithText(sLine, App.SourceComment) && pLines[i] != "ignore")
			{
				if (sLine[0] != '#')
				{
					return i;
				}

				if (App.CurrentLanguage == CodeLanguage.VBCode)
				{
					if (TextMethods.StartsWithText(sLine, "#Else") || TextMethods.StartsWithText(sLine, "#else") || TextMethods.StartsWithText(sLine, "#elif"))
					{
						int iDepth = 0;

						while (i + 1 < pLines.Count)
						{
							i++;
							string sNext = pLines[i].TrimStart(new char[0]);

							if (TextMethods.StartsWithText(sNext, "#If") || TextMethods.StartsWithText(sNext, "#if"))
							{
								iDepth++;
							}

							if (TextMethods.StartsWithText(sNext, "#End If") || TextMethods.StartsWithText(sNext, "#endif"))
							{
								if (iDepth == 0)
								{
									break;
								}

								iDepth--;
							}
						}
					}
				}
				else if (TextMethods.StartsWithText(TextMethods.RemoveSpaces(sLine), "#else") || TextMethods.StartsWithText(TextMethods.RemoveSpaces(sLine), "#elif"))
				{
					int iDepth = 0;

					while (i + 1 < pLines.Count)
					{
						i++;
						string sNext = TextMethods.RemoveSpaces(pLines[i]);

						if (TextMethods.StartsWithText(sNext, "#if"))
						{
							iDepth++;
						}
						else if (TextMethods.StartsWithText(sNext, "#endif"))
						{
							if (iDepth == 0)
							{
								break;
							}

							iDepth--;
						}
					}
				}
			}
		}

		return -1;
	}

	public static int PrevCodeLine(List<string> pLines, int pStart)
	{
		for (int i = pStart; i > -1; i--)
		{
			string sLine = pLines[i].Trim();

			if (sLine.Length > 0 && !TextMethods.StartsWithText(sLine, App.SourceComment) && pLines[i] != "ignore")
			{
				if (App.SourceLanguage != CodeLanguage.VBCode && TextMethods.EndsWithText(sLine, "*/"))
				{
					return -1;
				}

				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Like PrevCodeLine, but directive lines starting with '#' are stepped over and the walk
	/// continues above them.
	/// </summary>
	public static int PrevStatementLine(List<string> pLines, int pStart)
	{
		for (int i = pStart; i > -1; i--)
		{
			string sLine = pLines[i].Trim();

			if (sLine.Length > 0 && !TextMethods.StartsWithText(sLine, App.SourceComment) && pLines[i] != "ignore")
			{
				if (App.SourceLanguage != CodeLanguage.VBCode && TextMethods.EndsWithText(sLine, "*/"))
				{
					return -1;
				}

				if (sLine[0] != '#')
				{
					return i;
				}
			}
		}

		return -1;
	}

	#endregion
	#region WrapMemberAccess

	/// <summary>
	/// Wraps a call in parentheses when a member access follows it. pStart is the start of the call
	/// and pOpen its '('; both move one place when a '(' is inserted. For "x = Foo(a).Bar" with
	/// pStart 4 and pOpen 7, the line becomes "x = (Foo(a)).Bar", with pWrapStart 4, pWrapEnd 11,
	/// pStart 5 and pOpen 8. Returns false when the ')' is unmatched or ends the line, or when no
	/// '.' follows.
	/// </summary>
	public static bool WrapMemberAccess(ref string pLine, ref int pStart, ref int pOpen, out int pWrapStart, out int pWrapEnd)
	{
		pWrapStart = -1;
		pWrapEnd = -1;
		int iClose = BracketMethods.FindClosing(pLine, pOpen, BracketKind.Round);

		if (iClose == -1 || iClose == pLine.Length - 1)
		{
			return false;
		}

		// When the call already sits in "( ... )" and a '.' follows that outer pair, the existing
		// parentheses are reported and the line is not changed.
		if (pStart > 0 && MiscMethods.PrevNonSpaceChar(pLine, pStart - 1) == '(')
		{
			if (MiscMethods.NextNonSpaceChar(pLine, iClose + 1) == ')')
			{
				int iOuter = pLine.IndexOf(')', iClose + 1);

				if (iOuter < pLine.Length - 1 && pLine[iOuter + 1] == '.')
				{
					pWrapStart = pLine.LastIndexOf('(', pStart - 1);
					pWrapEnd = iOuter;
					return true;
				}

				return false;
			}

			if (pLine[iClose + 1] == '.')
			{
				// The ')' is inserted first because it lies after pStart; inserting the '(' first
				// would shift iClose by one.
				pLine = pLine.Insert(iClose, ")");
				pLine = pLine.Insert(pStart, "(");
				pWrapStart = pStart;
				pWrapEnd = iClose + 2;
				pStart++;
				pOpen++;
				return true;
			}

			return false;
		}

		if (pLine[iClose + 1] == '.')
		{
			pLine = pLine.Insert(iClose, ")");
			pLine = pLine.Insert(pStart, "(");
			pWrapStart = pStart;
			pWrapEnd = iClose + 2;
			pStart++;
			pOpen++;
			return true;
		}

		return false;
	}

	#endregion
	#region ExpandEmptyBraces

	/// <summary>
	/// For pLevel above 1, handles a line ending in "{}", or "{};" when it ends with ';', with
	/// spaces ignored. Everything from its last '{' is replaced with the braces as
	/// MiscMethods.Indented builds them for pLevel, and the ';' is put back.
	/// </summary>
	public static void ExpandEmptyBraces(ref string pLine, int pLevel)
	{
		if (pLevel > 1)
		{
			bool hasSemicolon = TextMethods.EndsWithChar(pLine.TrimEnd(new char[0]), ';');

			if (TextMethods.EndsWithText(TextMethods.RemoveSpaces(pLine), "{}" + (hasSemicolon ? ";" : "")))
			{
				int iBrace = pLine.LastIndexOf('{');
				pLine = pLine.Substring(0, iBrace) + MiscMethods.Indented(pLevel, "{") + MiscMethods.Indented(pLevel, "}") + (hasSemicolon ? ";" : "");
			}
		}
	}

	#endregion
	#region HasOperator

	/// <summary>
	/// Returns true when the line, after ModifierOps.RemoveModifiers, contains any character of
	/// OperatorChars; angle brackets of generic types count as well.
	/// </summary>
	public static bool HasOperator(string pLine)
	{
		ModifierOps.RemoveModifiers(ref pLine);

		if (pLine.Trim().IndexOfAny(OperatorChars) > -1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Repeats the "# " replacement while the trimmed line still starts with "# ", so "#  if"
	/// becomes "# if" and then "#if".
	/// </summary>
	public static string RemoveDirectiveSpace(string pLine)
	{
		while (TextMethods.StartsWithText(pLine.TrimStart(new char[0]), "# "))
		{
			MiscMethods.ReplaceCode(ref pLine, "# ", "#", false, false, true);
		}

		return pLine;
	}

	#endregion
	#region GetLeftPart

	/// <summary>
	/// Returns the operand that ends just before the operator at pIndex, including any trailing
	/// space, or "" if none can be found. The walk moves left over bracket groups, names, numbers,
	/// string and char literals and generic angle lists. After each one, MatchOperatorBefore looks
	/// for an operator of pPrecedence or a tighter tier; if one is found the walk crosses it,
	/// otherwise the operand is complete. For "a + b * c" the result at '*' (index 6) is "b ", and
	/// at '+' (index 2) it is "a ".
	/// </summary>
	public static string GetLeftPart(string pText, int pIndex, Precedence pPrecedence = Precedence.None)
	{
		if (pIndex <= 0)
		{
			return "";
		}

		bool isCaret = false;

		// With Precedence.None the tier comes from the operator at pIndex and the character after
		// it. '*' gives the multiplicative tier, a single '+' or '-' the additive tier, and "&&",
		// "||" or a lone '=' the logical tier. "==" and "<>" give the equality tier, and the words
		// And, Or, AndAlso, OrElse and Xor give their tiers. A pIndex at or past the end selects
		// the unary tier. An unrecognised character leaves None, so no operator is crossed.
		if (pPrecedence == Precedence.None)
		{
			if (pIndex >= pText.Length)
			{
				pPrecedence = Precedence.UnaryOps;
			}
			else if (pText[pIndex] == '*' || pText[pIndex] == '/' || pText[pIndex] == '%' || pText[pIndex] == '\\')
			{
				pPrecedence = Precedence.MultiplicativeOrHigher;
			}
			else if (pText[pIndex] == '+' && (pIndex + 1 >= pText.Length || pText[pIndex + 1] != '+'))
			{
				pPrecedence = Precedence.AdditiveOrHigher;
			}
			else if (pText[pIndex] == '-' && (pIndex + 1 >= pText.Length || pText[pIndex + 1] != '-'))
			{
				pPrecedence = Precedence.AdditiveOrHigher;
			}
			else if (pText[pIndex] == '&' && pIndex + 1 < pText.Length)
			{
				pPrecedence = pText[pIndex + 1] == '&' ? Precedence.LogicalOrHigher : Precedence.BitwiseOrHigher;
			}
			else if (pText[pIndex] == '|' && pIndex + 1 < pText.Length)
			{
				pPrecedence = pText[pIndex + 1] == '|' ? Precedence.LogicalOrHigher : Precedence.BitwiseOrHigher;
			}
			else if (pText[pIndex] == '^' && (pIndex + 1 >= pText.Length || pText[pIndex + 1] != '^'))
			{
				// isCaret makes the matchers pass over "|", so the operand of '^' does not extend
				// across a '|'.
				isCaret = true;
				pPrecedence = Precedence.BitwiseOrHigher;
			}
			else if (pText[pIndex] == '=' && pIndex + 1 < pText.Length)
			{
				pPrecedence = pText[pIndex + 1] == '=' ? Precedence.EqualityOrHigher : Precedence.LogicalOrHigher;
			}
			else if (pText[pIndex] == '!' && pIndex + 1 < pText.Length && pText[pIndex + 1] == '=')
			{
				pPrecedence = Precedence.EqualityOrHigher;
			}
			else if (pText[pIndex] == '<' && pIndex + 1 < pText.Length)
			{
				if (pText[pIndex + 1] == '>')
				{
					pPrecedence = Precedence.EqualityOrHigher;
				}
				else if (pText[pIndex + 1] == '<')
				{
					pPrecedence = Precedence.BitShiftsOrHigher;
				}
				else
				{
					pPrecedence = Precedence.RelationalOrHigher;
				}
			}
			else if (pText[pIndex] == '>' && pIndex + 1 < pText.Length)
			{
				pPrecedence = pText[pIndex + 1] == '>' ? Precedence.BitShiftsOrHigher : Precedence.RelationalOrHigher;
			}
			else
			{
				string sRest = pText.Substring(pIndex);

				if (MiscMethods.StartsWithWord(sRest, Keywords.And, false, true) || MiscMethods.StartsWithWord(sRest, Keywords.Or, false, true))
				{
					pPrecedence = Precedence.BitwiseOrHigher;
				}
				else if (MiscMethods.StartsWithWord(sRest, Keywords.AndAlso, false, true) || MiscMethods.StartsWithWord(sRest, Keywords.OrElse, false, true))
				{
					pPrecedence = Precedence.LogicalOrHigher;
				}
				else if (MiscMethods.StartsWithWord(sRest, Keywords.Xor, false, true))
				{
					pPrecedence = Precedence.LogicalOrHigher;
				}
			}
		}
		else
		{
			isCaret = pText[pIndex] == '^' && (pIndex + 1 >= pText.Length || pText[pIndex + 1] != '^');
		}

		char cPrev = MiscMethods.PrevNonSpaceChar(pText, pIndex - 1);

		// Only a character that can end an operand may precede the operator; anything else, such
		// as another operator, means there is no left operand.
		if (cPrev != ')' && cPrev != ']' && cPrev != '}' && !char.IsDigit(cPrev) && cPrev != '"' && cPrev != '\'' && !CharOps.IsLetter(cPrev) && cPrev != '_' && cPrev != '>')
		{
			return "";
		}

		bool isIdentifier = false;
		int iPos = pIndex;
		int iStart = -1;
		char cLast = '\0';

		while (true)
		{
			// cPrev is the nearest non-space character before iPos, so its last occurrence before
			// iPos is that very character.
			iPos = pText.LastIndexOf(cPrev, iPos - 1);

			if (cPrev == ')')
			{
				iPos = BracketMethods.FindOpening(pText, iPos, BracketKind.Round);

				if (iPos == -1)
				{
					return "";
				}

				// After a parenthesised group, an operator before its '(' continues the walk.
				// Otherwise cLast '(' lets a function name to the left join the operand, so
				// "Foo(x) * 2" at '*' yields "Foo(x) ".
				if (MatchOperatorBefore(pText, pPrecedence, true, isCaret, ref iPos))
				{
					if (iPos < 0)
					{
						iStart = 0;
						break;
					}

					cLast = pText[iPos];
				}
				else
				{
					cLast = '(';
				}
			}
			else if (cPrev == ']')
			{
				iPos = BracketMethods.FindOpeningInCode(pText, iPos, BracketKind.Square);

				if (iPos == -1)
				{
					return "";
				}

				cLast = '[';
			}
			else if (cPrev == '}')
			{
				iPos = BracketMethods.FindOpening(pText, iPos, BracketKind.Curly);

				if (iPos == -1)
				{
					return "";
				}

				cLast = '{';
			}
			else if (cPrev == '.')
			{
				cLast = cPrev;
			}
			else if (cPrev == '>')
			{
				// A '>' directly after '<' is the "<>" operator, so the operand starts after it.
				// Any other '>' with a matching '<' closes a generic list, which is stepped over.
				if (iPos - 1 > -1 && pText[iPos - 1] == '<')
				{
					iStart = iPos + 1;
					break;
				}

				int iOpen = BracketMethods.FindOpeningAngle(pText, iPos);

				if (iOpen > -1)
				{
					iPos = iOpen;
					cLast = '<';
				}
				else
				{
					iStart = iPos + 1;
					break;
				}
			}
			else if (CharOps.IsLetter(cPrev) || cPrev == '_' || char.IsDigit(cPrev))
			{
				string sWord = CharOps.GetIdentifierAtEnd(pText.Substring(0, iPos + 1));

				// A word starting with a digit is re-read with NumberOps.GetNumberAtEnd, so the
				// whole numeric literal as that reader sees it is taken.
				if (char.IsDigit(cPrev) && sWord.Length > 0 && char.IsDigit(sWord[0]))
				{
					sWord = NumberOps.GetNumberAtEnd(pText.Substring(0, iPos + 1));
				}
				else if (cLast != '.' && cLast != '\0' && cLast != '[' && KeywordOps.IsKeyword(sWord) && sWord != Keywords.Me && sWord != Keywords.MyBase && sWord != Keywords.MyClass && !KeywordOps.IsTypeKeyword(sWord))
				{
					iStart = iPos + 2;
					break;
				}

				// iPos moves to the first character of the word.
				iPos -= sWord.Length - 1;

				if (MatchOperatorBefore(pText, pPrecedence, true, isCaret, ref iPos))
				{
					if (iPos < 0)
					{
						iStart = 0;
						break;
					}

					cLast = pText[iPos];
				}
				else
				{
					isIdentifier = true;
					cLast = pText[iPos];
				}

				if (sWord.Length > 0 && sWord[0] == '.')
				{
					isIdentifier = false;
				}
			}
			else if (cPrev == '"')
			{
				string sLiteral = MiscMethods.GetStringLiteralBefore(pText.Substring(0, iPos + 1));
				iPos -= sLiteral.Length - 1;

				if (MatchOperatorBefore(pText, pPrecedence, true, isCaret, ref iPos))
				{
					if (iPos > pText.Length - 1)
					{
						iStart = pText.Length - 1;
						break;
					}

					cLast = pText[iPos];
				}
				else
				{
					iStart = iPos;
					break;
				}
			}
			else if (cPrev == '\'')
			{
				int iQuote = MiscMethods.FindCharLiteralStart(pText, iPos);

				if (iQuote > -1)
				{
					iPos = iQuote;

					if (MatchOperatorBefore(pText, pPrecedence, true, isCaret, ref iPos))
					{
						if (iPos > pText.Length - 1)
						{
							iStart = pText.Length - 1;
							break;
						}

						cLast = pText[iPos];
					}
					else
					{
						iStart = iQuote;
						break;
					}
				}
			}
			else
			{
				// Any other character, such as a looser operator, '(' or ',', ends the operand,
				// which starts after that character and one space.
				iStart = iPos + 1;

				if (pText[iStart] == ' ')
				{
					iStart++;
				}

				break;
			}

			// Reaching index 0, or finding no further non-space character, makes the operand start
			// there.
			if (iPos == 0)
			{
				iStart = iPos;
				break;
			}

			cPrev = MiscMethods.PrevNonSpaceChar(pText, iPos - 1);

			if (cPrev == '\0')
			{
				iStart = iPos;
				break;
			}

			// Two adjacent words end the operand at the later word, except that a preceding
			// Keywords.New is kept with it. A preceding ')' that closes a Function or Sub
			// parameter list, or a ']', '}' or '>', also ends the operand.
			if (isIdentifier)
			{
				if (CharOps.IsLetter(cPrev) || cPrev == '_')
				{
					if (cPrev == 'w' && TextMethods.EndsWithText(pText.Substring(0, iPos).TrimEnd(new char[0]), Keywords.New))
					{
						// With Keywords.New three letters long, "New x" with x at index 4 gives
						// iStart 4 - 1 - 3 = 0.
						iStart = iPos - 1 - Keywords.New.Length;
						break;
					}

					iStart = iPos;
					break;
				}

				if (cPrev == ')')
				{
					int iClose = pText.LastIndexOf(')', iPos - 1);

					if (iClose > -1)
					{
						int iOpen = BracketMethods.FindOpening(pText, iClose, BracketKind.Round);

						if (iOpen > -1 && (TextMethods.EndsWithText(pText.Substring(0, iOpen).TrimEnd(new char[0]), "Function") || TextMethods.EndsWithText(pText.Substring(0, iOpen).TrimEnd(new char[0]), "Sub")))
						{
							iStart = iPos;
							break;
						}
					}
				}
				else if (cPrev == ']' || cPrev == '}' || cPrev == '>')
				{
					iStart = iPos;
					break;
				}

				isIdentifier = false;
			}
		}

		if (iStart > -1)
		{
			// This applies when no tier was found and the operand starts with a parenthesised
			// group followed by more text. Only the text after the group is returned, unless '.',
			// '[' or '(' follows the group; for "(int)x " the result is "x ".
			if (pText[iStart] == '(' && pPrecedence == Precedence.None)
			{
				string sPart = pText.Substring(iStart, pIndex - iStart);
				int iClose = BracketMethods.FindClosing(sPart, 0, BracketKind.Round);

				if (iClose > -1 && iClose < sPart.TrimEnd(new char[0]).Length - 1 && sPart[iClose + 1] != '.' && sPart[iClose + 1] != '[' && sPart[iClose + 1] != '(')
				{
					return sPart.Substring(iClose + 1);
				}
			}

			return pText.Substring(iStart, pIndex - iStart);
		}

		return "";
	}

	#endregion
	#region GetRightPart

	/// <summary>
	/// Mirror of GetLeftPart. It returns the text from pIndex + 1 through the end of the operand on
	/// the right, leading whitespace included, or "" when no operand starts there. The walk crosses
	/// operators that MatchOperatorAfter finds in the pPrecedence tier and stops at looser ones.
	/// For "x = a + b;" at the '=' (index 2) the tier is logical, '+' is crossed and the result is
	/// " a + b".
	/// </summary>
	public static string GetRightPart(string pText, int pIndex, Precedence pPrecedence = Precedence.None)
	{
		if (pIndex == pText.Length - 1)
		{
			return "";
		}

		bool isCaret = false;

		// With Precedence.None the tier comes from the character at pIndex together with the one
		// before it, so pIndex must be the last character of a two-character operator. The second
		// '=' of "==" gives the equality tier, and the second '<' of "<<" the shift tier. A '>'
		// after '<' gives the equality tier, and a '=' after '<' or '>' the relational tier. A
		// negative pIndex selects the unary tier and reads the operand at the start of the text.
		if (pPrecedence == Precedence.None)
		{
			if (pIndex < 0)
			{
				pPrecedence = Precedence.UnaryOps;
			}
			else if (pText[pIndex] == '!' || pText[pIndex] == '~')
			{
				pPrecedence = Precedence.UnaryOps;
			}
			else if (pText[pIndex] == '*' || pText[pIndex] == '/' || pText[pIndex] == '%' || pText[pIndex] == '\\')
			{
				pPrecedence = Precedence.MultiplicativeOrHigher;
			}
			else if (pText[pIndex] == '+' && (pIndex <= 0 || pText[pIndex - 1] != '+'))
			{
				pPrecedence = Precedence.AdditiveOrHigher;
			}
			else if (pText[pIndex] == '-' && (pIndex <= 0 || pText[pIndex - 1] != '-'))
			{
				pPrecedence = Precedence.AdditiveOrHigher;
			}
			else if (pText[pIndex] == '&' && pIndex > 0)
			{
				pPrecedence = pText[pIndex - 1] == '&' ? Precedence.LogicalOrHigher : Precedence.BitwiseOrHigher;
			}
			else if (pText[pIndex] == '|' && pIndex > 0)
			{
				pPrecedence = pText[pIndex - 1] == '|' ? Precedence.LogicalOrHigher : Precedence.BitwiseOrHigher;
			}
			else if (pText[pIndex] == '^' && (pIndex <= 0 || pText[pIndex - 1] != '^'))
			{
				isCaret = true;
				pPrecedence = Precedence.BitwiseOrHigher;
			}
			else if (pText[pIndex] == '=' && pIndex > 0)
			{
				if (pText[pIndex - 1] == '<' || pText[pIndex - 1] == '>')
				{
					pPrecedence = Precedence.RelationalOrHigher;
				}
				else if (pText[pIndex - 1] == '=' || pText[pIndex - 1] == '!')
				{
					pPrecedence = Precedence.EqualityOrHigher;
				}
				else
				{
					pPrecedence = Precedence.LogicalOrHigher;
				}
			}
			else if (pText[pIndex] == '<' && pIndex > 0)
			{
				pPrecedence = pText[pIndex - 1] == '<' ? Precedence.BitShiftsOrHigher : Precedence.RelationalOrHigher;
			}
			else if (pText[pIndex] == '>')
			{
				if (pIndex > 0 && pText[pIndex - 1] == '<')
				{
					pPrecedence = Precedence.EqualityOrHigher;
				}
				else if (pIndex > 0 && pText[pIndex - 1] == '>')
				{
					pPrecedence = Precedence.BitShiftsOrHigher;
				}
				else
				{
					pPrecedence = Precedence.RelationalOrHigher;
				}
			}
			else
			{
				string sLeft = pText.Substring(0, pIndex).TrimEnd(new char[0]);

				if (MiscMethods.EndsWithWord(sLeft, Keywords.And, false, true) || MiscMethods.EndsWithWord(sLeft, Keywords.Or, false, true))
				{
					pPrecedence = Precedence.BitwiseOrHigher;
				}
				else if (MiscMethods.EndsWithWord(sLeft, Keywords.AndAlso, false, true) || MiscMethods.EndsWithWord(sLeft, Keywords.OrElse, false, true))
				{
					pPrecedence = Precedence.LogicalOrHigher;
				}
				else if (MiscMethods.EndsWithWord(sLeft, Keywords.Xor, false, true))
				{
					pPrecedence = Precedence.LogicalOrHigher;
				}
			}
		}
		else
		{
			isCaret = pText[pIndex] == '^' && (pIndex <= 0 || pText[pIndex - 1] != '^');
		}

		char cNext = MiscMethods.NextNonSpaceChar(pText, pIndex + 1);
		int iTernary = 0;

		// Only a character that can begin an operand may follow the operator; otherwise "" is
		// returned.
		if (cNext != '(' && cNext != '[' && cNext != '{' && !char.IsDigit(cNext) && cNext != '-' && cNext != '!' && cNext != '~' && cNext != '&' && cNext != '"' && cNext != '\'' && !CharOps.IsLetter(cNext) && cNext != '@' && cNext != '_')
		{
			return "";
		}

		int iPos = pIndex;
		int iEnd = -1;
		char cLast = '\0';
		bool isGeneric = false;
		bool isAngle = false;

		while (true)
		{
			bool isGenericNow = false;
			bool isAngleNow = false;
			int iClose;
			// cNext is the next non-space character, so its first occurrence after iPos is that
			// character.
			iPos = pText.IndexOf(cNext, iPos + 1);

			if (cNext == '(')
			{
				// A "(Of ...)" group is flagged so that a word right after it ends the operand.
				if (TextMethods.StartsWithText(pText.Substring(iPos).TrimStart(new char[0]), "(Of "))
				{
					isGeneric = true;
					isGenericNow = true;
				}

				iPos = BracketMethods.FindClosing(pText, iPos, BracketKind.Round);

				if (iPos == -1)
				{
					return "";
				}

				if (MatchOperatorAfter(pText, pPrecedence, true, isCaret, ref iPos))
				{
					if (iPos < pText.Length)
					{
						cLast = pText[iPos];
					}
				}
				else
				{
					cLast = ')';
				}
			}
			else if (cNext == '[')
			{
				iPos = BracketMethods.FindClosingInCode(pText, iPos, BracketKind.Square);

				if (iPos == -1)
				{
					return "";
				}

				if (MatchOperatorAfter(pText, pPrecedence, true, isCaret, ref iPos))
				{
					if (iPos < pText.Length)
					{
						cLast = pText[iPos];
					}
				}
				else
				{
					cLast = ']';
				}
			}
			else if (cNext == '{')
			{
				iPos = BracketMethods.FindClosing(pText, iPos, BracketKind.Curly);

				if (iPos == -1)
				{
					return "";
				}

				if (MatchOperatorAfter(pText, pPrecedence, true, isCaret, ref iPos))
				{
					if (iPos < pText.Length)
					{
						cLast = pText[iPos];
					}
				}
				else
				{
					cLast = '}';
				}
			}
			else if (cNext == '<' && (iClose = BracketMethods.FindClosingAngle(pText, iPos)) > -1)
			{
				isAngle = true;
				isAngleNow = true;
				iPos = iClose;
				cLast = '>';
			}
			else if (cNext == '.')
			{
				cLast = cNext;
			}
			else if (cLast == '\0' && (cNext == '-' || cNext == '+'))
			{
				// A leading '-', '+', '!' or '~' before anything else was read is a prefix of the
				// operand.
				cLast = cNext;
			}
			else if (cLast == '\0' && (cNext == '!' || cNext == '~'))
			{
				cLast = cNext;
			}
			else if (CharOps.IsLetter(cNext) || cNext == '_' || cNext == '@' && (cLast == '\0' || cLast == '.'))
			{
				// Prefix words are stepped over so the operand includes what follows them:
				// Keywords.New, await, Throw New, AddressOf and TypeOf. "From {...}" is taken
				// through its closing brace and ends the operand.
				string sRest = pText.Substring(iPos);

				if (TextMethods.StartsWithText(sRest, Keywords.New + " "))
				{
					iPos += (Keywords.New + " ").Length;
				}
				else if (TextMethods.StartsWithText(sRest, "Await "))
				{
					iPos += "await ".Length;
				}
				else if (TextMethods.StartsWithText(sRest, "await "))
				{
					iPos += "await ".Length;
				}
				else if (TextMethods.StartsWithText(sRest, Keywords.Throw + " " + Keywords.New + " "))
				{
					iPos += (Keywords.Throw + " " + Keywords.New + " ").Length;
				}
				else if (sRest[0] == 'F' && (TextMethods.StartsWithText(sRest, "From {") || TextMethods.StartsWithText(sRest, "From{")))
				{
					int iBrace = pText.IndexOf('{', iPos);
					int iBraceClose = BracketMethods.FindClosing(pText, iBrace, BracketKind.Curly);

					if (iBraceClose > -1)
					{
						iEnd = iBraceClose;
						break;
					}
				}
				else if (TextMethods.StartsWithText(sRest, "AddressOf "))
				{
					iPos += "AddressOf ".Length;
				}
				else if (TextMethods.StartsWithText(sRest, "TypeOf "))
				{
					iPos += "TypeOf ".Length;
				}
				else if (cLast == ']' || isAngle && cLast == '>' || isGeneric && cLast == ')')
				{
					// A word right after ']', a generic angle list or a "(Of ...)" group starts a
					// new part, so the operand ends before it.
					iEnd = iPos - 1;

					if (pText[iEnd] == ' ')
					{
						iEnd--;
					}

					break;
				}

				string sWord = CharOps.GetIdentifierAtStart(pText.Substring(iPos));

				if (cLast == ')')
				{
					// After a ')', a keyword ends the operand. When "from" appears earlier in the
					// text, query keywords and operators and "Order By" end it too.
					if (KeywordOps.IsKeyword(sWord) && sWord != Keywords.Me && sWord != Keywords.MyBase && sWord != Keywords.MyClass)
					{
						iEnd = iPos - 1;

						if (pText[iEnd] == ' ')
						{
							iEnd--;
						}

						break;
					}

					int iFrom = MiscMethods.IndexOfWord(pText, "from", 0, false, false);

					if (iFrom > -1 && iFrom < iPos)
					{
						if ((sWord[0] == 'o' || sWord[0] == 'O') && MiscMethods.StartsWithWord(pText.Substring(iPos).TrimStart(new char[0]), "Order By", false, false) || KeywordOps.IsQueryKeyword(sWord) || KeywordOps.IsQueryOperator(sWord))
						{
							iEnd = iPos - 1;

							if (pText[iEnd] == ' ')
							{
								iEnd--;
							}

							break;
						}
					}
				}

				iPos += sWord.Length - 1;

				if (iPos + 1 < pText.Length)
				{
					// A '<' after the word opens a generic argument list unless it is the "<>"
					// operator; " as Type" and " is Type" are taken into the operand.
					if (MiscMethods.NextNonSpaceChar(pText, iPos + 1) == '<')
					{
						int iLess = pText.IndexOf('<', iPos + 1);

						if (iLess + 1 >= pText.Length || MiscMethods.NextNonSpaceChar(pText, iLess + 1) != '>')
						{
							iClose = BracketMethods.FindClosingAngle(pText, iLess);

							if (iClose > -1)
							{
								iPos = iClose;
								cLast = '>';
							}
						}
					}
					else if (TextMethods.StartsWithText(pText.Substring(iPos + 1), " as "))
					{
						iPos += " as ".Length;
						sWord = CharOps.GetIdentifierAtStart(pText.Substring(iPos));

						if (sWord.Length > 0)
						{
							iPos += sWord.Length;
						}
					}
					else if (TextMethods.StartsWithText(pText.Substring(iPos + 1), " is "))
					{
						iPos += " is ".Length;
						sWord = CharOps.GetIdentifierAtStart(pText.Substring(iPos));

						if (sWord.Length > 0)
						{
							iPos += sWord.Length;
						}
					}
				}

				if (MatchOperatorAfter(pText, pPrecedence, true, isCaret, ref iPos))
				{
					if (iPos < pText.Length)
					{
						cLast = pText[iPos];
					}
				}
				else if (iPos + 1 < pText.Length)
				{
					// With no operator to cross, a following word means the operand ends here,
					// since two words are not joined.
					char cAfter = MiscMethods.NextNonSpaceChar(pText, iPos + 1);

					if (CharOps.IsIdentifierStart(cAfter))
					{
						iEnd = iPos;
						break;
					}

					cLast = pText[iPos];
				}
			}
			else if (cNext == '0' && iPos < pText.Length - 1 && char.ToUpper(pText[iPos + 1]) == 'X')
			{
				// A "0x" literal is measured by NumberOps.HexLength, and a '.' after it continues
				// the walk as member access.
				iPos += NumberOps.HexLength(pText.Substring(iPos)) - 1;

				if (iPos + 1 < pText.Length && pText[iPos + 1] == '.')
				{
					cNext = '.';
					continue;
				}

				// While a conditional is open, or a '?' follows at the logical tier, operator
				// matching is skipped so the next pass handles the '?' or ':'.
				if (!(iPos + 1 < pText.Length && (iTernary > 0 || pPrecedence == Precedence.LogicalOrHigher && MiscMethods.NextNonSpaceChar(pText, iPos + 1) == '?')))
				{
					if (MatchOperatorAfter(pText, pPrecedence, true, isCaret, ref iPos))
					{
						if (iPos < pText.Length)
						{
							cLast = pText[iPos];
						}
					}
					else
					{
						iEnd = iPos;
						break;
					}
				}
			}
			else if (cNext == '&' && iPos + 1 < pText.Length && pText[iPos + 1] != '&')
			{
				int iLength;

				// After a single '&', a following 'H', 'O' or 'B' starts a literal measured by
				// NumberOps.VbHexLength, OctalLength or BinaryLength. Any other character, or a
				// length of zero, ends the operand before the '&'.
				if (char.ToUpper(pText[iPos + 1]) == 'H')
				{
					iLength = NumberOps.VbHexLength(pText.Substring(iPos));
				}
				else if (char.ToUpper(pText[iPos + 1]) == 'O')
				{
					iLength = NumberOps.OctalLength(pText.Substring(iPos));
				}
				else if (char.ToUpper(pText[iPos + 1]) == 'B')
				{
					iLength = NumberOps.BinaryLength(pText.Substring(iPos));
				}
				else
				{
					iLength = -1;
				}

				if (iLength <= 0)
				{
					iEnd = iPos - 1;

					if (pText[iEnd] == ' ')
					{
						iEnd--;
					}

					break;
				}

				iPos += iLength - 1;

				if (iPos + 1 < pText.Length && pText[iPos + 1] == '.')
				{
					cNext = '.';
					continue;
				}

				if (!(iPos + 1 < pText.Length && (iTernary > 0 || pPrecedence == Precedence.LogicalOrHigher && MiscMethods.NextNonSpaceChar(pText, iPos + 1) == '?')))
				{
					if (MatchOperatorAfter(pText, pPrecedence, true, isCaret, ref iPos))
					{
						if (iPos < pText.Length)
						{
							cLast = pText[iPos];
						}
					}
					else
					{
						iEnd = iPos;
						break;
					}
				}
			}
			else if (char.IsDigit(cNext) || (cNext == '-' || cNext == '+') && (cLast == '\0' || cLast == '=' || cLast == '<' || cLast == '>'))
			{
				// Digits, or a sign after '=', '<', '>' or at the start, begin a number read by
				// NumberOps.GetNumberAtStart.
				iPos += NumberOps.GetNumberAtStart(pText.Substring(iPos)).Length - 1;

				if (iPos + 1 < pText.Length && pText[iPos + 1] == '.')
				{
					cNext = '.';
					continue;
				}

				if (!(iPos + 1 < pText.Length && (iTernary > 0 || pPrecedence == Precedence.LogicalOrHigher && MiscMethods.NextNonSpaceChar(pText, iPos + 1) == '?')))
				{
					if (MatchOperatorAfter(pText, pPrecedence, true, isCaret, ref iPos))
					{
						if (iPos < pText.Length)
						{
							cLast = pText[iPos];
						}
					}
					else
					{
						iEnd = iPos;
						break;
					}
				}
			}
			else if (cNext == '"')
			{
				iPos += MiscMethods.GetStringLiteralAfter(pText.Substring(iPos)).Length - 1;
				bool isContinued = false;

				if (iPos + 1 < pText.Length)
				{
					// A 'C' or 'c' right after the closing quote is taken as part of the literal.
					if (char.ToUpper(pText[iPos + 1]) == 'C')
					{
						iPos++;
					}

					if (iPos + 1 < pText.Length)
					{
						// The walk continues after the string if a '.', '(' or '[' follows, a
						// conditional is open, or a '?' follows at the logical tier. Otherwise an
						// operator must follow for the walk to go on.
						if (pText[iPos + 1] == '.' || pText[iPos + 1] == '(' || pText[iPos + 1] == '[')
						{
							isContinued = true;
						}
						else if (iTernary > 0)
						{
							isContinued = true;
						}
						else if (pPrecedence == Precedence.LogicalOrHigher && MiscMethods.NextNonSpaceChar(pText, iPos + 1) == '?')
						{
							isContinued = true;
						}
						else
						{
							isContinued = MatchOperatorAfter(pText, pPrecedence, true, isCaret, ref iPos);
						}
					}
				}

				if (isContinued)
				{
					if (iPos < pText.Length)
					{
						cLast = pText[iPos];
					}
				}
				else
				{
					iEnd = iPos;
					break;
				}
			}
			else if (cNext == '\'')
			{
				int iQuote = MiscMethods.FindCharLiteralEnd(pText, iPos);

				if (iQuote > -1)
				{
					iPos = iQuote;

					if (iPos + 1 < pText.Length && pText[iPos + 1] == '.')
					{
						cNext = '.';
						continue;
					}

					if (!(iPos + 1 < pText.Length && (iTernary > 0 || pPrecedence == Precedence.LogicalOrHigher && MiscMethods.NextNonSpaceChar(pText, iPos + 1) == '?')))
					{
						if (MatchOperatorAfter(pText, pPrecedence, true, isCaret, ref iPos))
						{
							if (iPos < pText.Length)
							{
								cLast = pText[iPos];
							}
						}
						else
						{
							iEnd = iPos;
							break;
						}
					}
				}
			}
			else if (cNext == '?' && pPrecedence == Precedence.LogicalOrHigher)
			{
				// At the logical tier, '?' opens a nested conditional and the matching ':' closes
				// it, so the whole nested conditional stays in the operand; iTernary counts the
				// open ones.
				iTernary++;
				iPos = pText.IndexOf('?', iPos);
			}
			else if (cNext == ':' && iTernary > 0)
			{
				iTernary--;
				iPos = pText.IndexOf(':', iPos);
			}
			else
			{
				// Any other character ends the operand before it, dropping one space.
				iEnd = iPos - 1;

				if (pText[iEnd] == ' ')
				{
					iEnd--;
				}

				break;
			}

			// Reaching the last character makes the operand run to the end of the text.
			if (iPos >= pText.Length - 1)
			{
				iEnd = pText.Length - 1;
				break;
			}

			// isGeneric and isAngle apply only to the step right after the group that set them.
			if (!isGenericNow)
			{
				isGeneric = false;
			}

			if (!isAngleNow)
			{
				isAngle = false;
			}

			cNext = MiscMethods.NextNonSpaceChar(pText, iPos + 1);

			if (cNext == '\0')
			{
				iEnd = iPos;
				break;
			}
		}

		if (iEnd > -1)
		{
			// The result runs from pIndex + 1 through iEnd, so leading whitespace is kept and
			// callers trim it.
			return pText.Substring(pIndex + 1, iEnd - pIndex);
		}

		return "";
	}

	#endregion
	#region MatchOperator

	/// <summary>
	/// Looks past pPos, skipping whitespace, for the first operator in the pPrecedence tier list
	/// that starts there. A match that is only the start of a longer operator, such as "+" in "++"
	/// or "+=", or "&lt;" in "&lt;=", is rejected so that a later entry can match. On success pPos
	/// moves to the operator's last character and the result is true. Precedence.None, a tier
	/// without a list, or pPos at the end give false.
	/// </summary>
	private static bool MatchOperatorAfter(string pText, Precedence pPrecedence, bool pAllowBackslash, bool pIsCaret, ref int pPos)
	{
		if (pPrecedence == Precedence.None)
		{
			return false;
		}

		if (pPos + 1 < pText.Length)
		{
			List<string> lOperators = GetOperators(pPrecedence);

			if (lOperators != null)
			{
				string sRest = pText.Substring(pPos + 1).TrimStart(new char[0]);

				foreach (string sOp in lOperators)
				{
					if (pIsCaret && sOp == "|")
					{
						continue;
					}

					if (!TextMethods.StartsWithText(sRest, sOp))
					{
						continue;
					}

					if (sOp == "!" && TextMethods.StartsWithText(sRest, "!=")
						|| sOp == "*" && TextMethods.StartsWithText(sRest, "*=")
						|| sOp == "/" && TextMethods.StartsWithText(sRest, "/=")
						|| pAllowBackslash && sOp == "\\" && TextMethods.StartsWithText(sRest, "\\=")
						|| sOp == "%" && TextMethods.StartsWithText(sRest, "%=")
						|| sOp == "+" && (TextMethods.StartsWithText(sRest, "++") || TextMethods.StartsWithText(sRest, "+="))
						|| sOp == "-" && (TextMethods.StartsWithText(sRest, "--") || TextMethods.StartsWithText(sRest, "-="))
						|| sOp == "<" && (TextMethods.StartsWithText(sRest, "<<") || TextMethods.StartsWithText(sRest, "<="))
						|| sOp == ">" && (TextMethods.StartsWithText(sRest, ">>") || TextMethods.StartsWithText(sRest, ">="))
						|| sOp == "&" && (TextMethods.StartsWithText(sRest, "&=") || TextMethods.StartsWithText(sRest, "&&"))
						|| sOp == "|" && (TextMethods.StartsWithText(sRest, "|=") || TextMethods.StartsWithText(sRest, "||"))
						|| sOp == "^" && TextMethods.StartsWithText(sRest, "^=")
						|| sOp == "=" && TextMethods.StartsWithText(sRest, "=="))
					{
						continue;
					}

					// Searching from pPos + 1 finds the operator past the whitespace that the
					// trimmed sRest dropped.
					int iOp = TextMethods.IndexOfText(pText, sOp, pPos + 1);
					pPos = iOp + sOp.Length - 1;
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Counterpart of MatchOperatorAfter that looks at the text ending at pPos. It rejects a '='
	/// that ends a compound or relational operator, a '+', '-', '&lt;', '&gt;', '&amp;' or '|' that
	/// ends a doubled operator, and a '&gt;' that closes a generic angle list. On success pPos
	/// becomes the start index of the operator, as LastIndexOfText finds it.
	/// </summary>
	private static bool MatchOperatorBefore(string pText, Precedence pPrecedence, bool pAllowBackslash, bool pIsCaret, ref int pPos)
	{
		if (pPrecedence == Precedence.None)
		{
			return false;
		}

		if (pPos > 0)
		{
			List<string> lOperators = GetOperators(pPrecedence);

			if (lOperators != null)
			{
				string sLeft = pText.Substring(0, pPos).TrimEnd(new char[0]);

				foreach (string sOp in lOperators)
				{
					if (pIsCaret && sOp == "|")
					{
						continue;
					}

					if (!TextMethods.EndsWithText(sLeft, sOp))
					{
						continue;
					}

					if (sOp == "=")
					{
						if (TextMethods.EndsWithText(sLeft, "!=") || TextMethods.EndsWithText(sLeft, "+=") || TextMethods.EndsWithText(sLeft, "-=") || TextMethods.EndsWithText(sLeft, "*=") || TextMethods.EndsWithText(sLeft, "/=") || pAllowBackslash && TextMethods.EndsWithText(sLeft, "\\=") || TextMethods.EndsWithText(sLeft, "&=") || TextMethods.EndsWithText(sLeft, "|=") || TextMethods.EndsWithText(sLeft, "^=") || TextMethods.EndsWithText(sLeft, "<=") || TextMethods.EndsWithText(sLeft, ">=") || TextMethods.EndsWithText(sLeft, "%="))
						{
							continue;
						}
					}
					else if (sOp == "+" && TextMethods.EndsWithText(sLeft, "++") || sOp == "-" && TextMethods.EndsWithText(sLeft, "--") || sOp == "<" && TextMethods.EndsWithText(sLeft, "<<") || sOp == ">" && TextMethods.EndsWithText(sLeft, ">>") || sOp == ">" && BracketMethods.FindOpeningAngle(sLeft, sLeft.Length - 1) > -1 || sOp == "&" && TextMethods.EndsWithText(sLeft, "&&") || sOp == "|" && TextMethods.EndsWithText(sLeft, "||"))
					{
						continue;
					}

					pPos = TextMethods.LastIndexOfText(pText, sOp, pPos);
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Maps a tier to its list. Precedence.None and any unlisted tier give null, which the matchers
	/// treat as no match.
	/// </summary>
	private static List<string> GetOperators(Precedence pPrecedence)
	{
		switch (pPrecedence)
		{
			case Precedence.UnaryOps:
				return UnaryOperators;
			case Precedence.MultiplicativeOrHigher:
				return MultiplicativeOperators;
			case Precedence.AdditiveOrHigher:
				return AdditiveOperators;
			case Precedence.BitShiftsOrHigher:
				return ShiftOperators;
			case Precedence.RelationalOrHigher:
				return RelationalOperators;
			case Precedence.EqualityOrHigher:
				return EqualityOperators;
			case Precedence.BitwiseOrHigher:
				return BitwiseOperators;
			case Precedence.LogicalOrHigher:
				return LogicalOperators;
			default:
				return null;
		}
	}

	#endregion
	#region Declarations

	/// <summary>
	/// Decides whether a line is a plain variable declaration: a type, one space and a name,
	/// followed by nothing, a comma or an '='. Lines starting with Keywords.Break, Throw, Case, Dim
	/// or, in C++, delete are rejected. Modifiers, a leading transient or final, an initializer
	/// after a '=' outside parentheses and a trailing "[...]" are removed first. For "int[] a = 5"
	/// the tested text is "int[] a", with type "int[]" and name "a", so the result is true.
	/// </summary>
	public static bool IsDeclaration(string pLine)
	{
		pLine = pLine.Trim().TrimEnd(';', ' ');

		if (MiscMethods.StartsWithWord(pLine, Keywords.Break, false, false) || MiscMethods.StartsWithWord(pLine, Keywords.Throw, false, false) || TextMethods.StartsWithText(pLine, Keywords.Case + " ") || TextMethods.StartsWithText(pLine, Keywords.Dim + " ") || App.CurrentLanguage == CodeLanguage.CPlusCode && MiscMethods.StartsWithWord(pLine.TrimStart(new char[0]), "delete", false, true))
		{
			return false;
		}

		ModifierOps.RemoveModifiers(ref pLine);

		if (MiscMethods.IndexOfWord(pLine, "transient", 0, false, true) == 0)
		{
			pLine = pLine.Substring("transient".Length + 1);
		}

		if (MiscMethods.IndexOfWord(pLine, "final", 0, false, true) == 0)
		{
			pLine = pLine.Substring("final".Length + 1);
		}

		int iEq = MiscMethods.IndexOfCode(pLine, '=', 0);

		if (iEq > -1 && !BracketMethods.IsInside(pLine, iEq, BracketKind.Round))
		{
			pLine = pLine.Substring(0, iEq).TrimEnd(new char[0]);
		}

		bool hasArray;
		string sArray;

		// A trailing "[...]" after the name is moved onto the type, so "int a[3]" is tested as
		// "int[3] a".
		if (TextMethods.EndsWithChar(pLine, ']'))
		{
			int iOpen = BracketMethods.FindOpeningInCode(pLine, pLine.Length - 1, BracketKind.Square);
			hasArray = true;
			sArray = pLine.Substring(iOpen).Trim();
			pLine = pLine.Substring(0, iOpen).TrimEnd(new char[0]);
		}
		else
		{
			hasArray = false;
			sArray = "";
		}

		string sType = CharOps.GetIdentifierAtStart(pLine);

		if (sType.Length == 0)
		{
			return false;
		}

		string sFullType;
		int iSpace;

		if (hasArray)
		{
			sFullType = sType + sArray;
			MiscMethods.ReplaceCode(ref pLine, sType, sFullType, false, false, true);
			iSpace = MiscMethods.IndexOfCode(pLine, ' ', 0);
		}
		else if (MiscMethods.NextNonSpaceChar(pLine, sType.Length) == '[')
		{
			int iOpen = pLine.IndexOf('[');
			int iClose = BracketMethods.FindClosingInCode(pLine, iOpen, BracketKind.Square);

			if (iClose > -1)
			{
				sFullType = pLine.Substring(0, 1 + iClose);
				iSpace = MiscMethods.IndexOfCode(pLine, ' ', iClose);
			}
			else
			{
				return false;
			}
		}
		else
		{
			sFullType = sType;
			iSpace = MiscMethods.IndexOfCode(pLine, ' ', 0);
		}

		// The first space must come directly after the full type; otherwise the line is not a
		// declaration.
		if (iSpace != sFullType.Length)
		{
			return false;
		}

		int iSpace2 = MiscMethods.IndexOfCode(pLine, ' ', iSpace + 1);

		// With no second space, the rest must be just the name, or the name followed by a comma.
		if (iSpace2 == -1)
		{
			string sName = CharOps.GetNameAtStart(pLine.Substring(iSpace + 1));

			if (pLine == sFullType + " " + sName)
			{
				return true;
			}

			if (TextMethods.StartsWithText(pLine, sFullType + " " + sName + ","))
			{
				return true;
			}

			return false;
		}

		string sName2 = CharOps.GetNameAtStart(pLine.Substring(iSpace + 1));

		// With more spaces, the name must be followed by " =", "," or " ,".
		if (TextMethods.StartsWithText(pLine, sFullType + " " + sName2 + " ="))
		{
			return true;
		}

		if (TextMethods.StartsWithText(pLine, sFullType + " " + sName2 + ",") || TextMethods.StartsWithText(pLine, sFullType + " " + sName2 + " ,"))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Decides whether a C-style line declares something, reporting an rvalue reference
	/// ("&amp;&amp;" before the name) or a pointer to member ("::*"). A line without ';' counts
	/// only as a lambda initializer ("=[" with one of the closing forms), unless it ends with '+'
	/// or '"'. Lines starting with goto, throw, else, using, delete, '*', '&amp;' or operator are
	/// rejected. For "int *p = 0;" the type is "int", the name "p" and the next character '=', so
	/// the result is true.
	/// </summary>
	public static bool IsCDeclaration(string pLine, out bool pIsMemberPointer, out bool pIsRvalueRef)
	{
		pIsMemberPointer = false;
		pIsRvalueRef = false;
		pLine = pLine.Trim();

		if (!TextMethods.EndsWithChar(pLine, ';'))
		{
			string sCompact = TextMethods.RemoveSpaces(pLine);

			if (!TextMethods.EndsWithChar(sCompact, '+') && !TextMethods.EndsWithChar(sCompact, '"'))
			{
				if (MiscMethods.IndexOfCode(sCompact, "=[", 0, false, true) > -1)
				{
					if (TextMethods.EndsWithChar(pLine, ')') || TextMethods.EndsWithChar(pLine, ']') || TextMethods.EndsWithText(sCompact, ")mutable") || TextMethods.IndexOfText(sCompact, ")->") > -1)
					{
						return true;
					}
				}

				return false;
			}
		}
		else
		{
			if (TextMethods.StartsWithText(pLine, Keywords.Break + " "))
			{
				return false;
			}

			if (pLine == Keywords.Break)
			{
				return false;
			}
		}

		if (TextMethods.StartsWithText(pLine, "goto ") || TextMethods.StartsWithText(pLine, Keywords.Throw + " ") || TextMethods.StartsWithText(pLine, Keywords.Else + " "))
		{
			return false;
		}

		if (MiscMethods.StartsWithWord(pLine, Keywords.Using, false, true))
		{
			return false;
		}

		if (MiscMethods.StartsWithWord(pLine, "delete", false, true))
		{
			return false;
		}

		ModifierOps.RemoveModifiers(ref pLine);

		if (TextMethods.StartsWithText(pLine.TrimStart(new char[0]), "decltype("))
		{
			return true;
		}

		// A line that GetRightPart reads as a single operand from its start, at the unary tier, is
		// an expression statement. For "int x;" the operand is only "int", because the next word
		// ends it, so the check passes.
		if (pLine.TrimEnd(';') == GetRightPart(pLine, -1, Precedence.None))
		{
			return false;
		}

		// Outside VB a leading Keywords.Static is dropped here; in VB it is removed as a word
		// further on.
		if (App.CurrentLanguage != CodeLanguage.VBCode && TextMethods.StartsWithText(pLine.TrimStart(new char[0]), Keywords.Static + " "))
		{
			pLine = pLine.Substring(Keywords.Static.Length).TrimStart(new char[0]);
		}

		// A "const NAME =" line, compared with spaces removed, is a declaration.
		if (MiscMethods.StartsWithWord(pLine, Keywords.Const, false, true))
		{
			string sConstName = CharOps.GetIdentifierAtStart(pLine.Substring(Keywords.Const.Length));

			if (TextMethods.StartsWithText(TextMethods.RemoveSpaces(pLine), Keywords.Const + sConstName + "="))
			{
				return true;
			}
		}

		if (TextMethods.StartsWithChar(pLine, '*') || TextMethods.StartsWithChar(pLine, '&'))
		{
			return false;
		}

		if (MiscMethods.StartsWithWord(pLine, Keywords.Operator, false, true))
		{
			return false;
		}

		MiscMethods.ReplaceWord(ref pLine, "volatile ", "", false, false, true);
		MiscMethods.ReplaceWord(ref pLine, "extern ", "", false, false, true);
		MiscMethods.ReplaceWord(ref pLine, "constexpr ", "", false, false, true);

		if (App.CurrentLanguage == CodeLanguage.VBCode)
		{
			MiscMethods.ReplaceWord(ref pLine, Keywords.Static + " ", "", false, false, true);
		}

		string sType = CharOps.GetIdentifierAtStart(pLine);

		if (sType == "decltype" && MiscMethods.NextNonSpaceChar(pLine, sType.Length) == '(')
		{
			return true;
		}

		int iSpace;

		// An array type of the form "T[...]" or "T *[...]" needs a name after the closing ']'.
		if (MiscMethods.NextNonSpaceChar(pLine, sType.Length) == '[' || TextMethods.StartsWithText(TextMethods.RemoveSpaces(pLine.Substring(sType.Length)), "*["))
		{
			int iOpen = pLine.IndexOf('[');
			int iClose = BracketMethods.FindClosingInCode(pLine, iOpen, BracketKind.Square);

			if (iClose > -1)
			{
				char cAfter = MiscMethods.NextNonSpaceChar(pLine, iClose + 1);

				if (!CharOps.IsIdentifierStart(cAfter))
				{
					return false;
				}

				iSpace = MiscMethods.IndexOfCode(pLine, ' ', iClose);
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (sType.Length + 1 < pLine.Length)
			{
				// A '&' or '*' glued to the type gets a space, so "int*p" is read as type "int"
				// with the rest "*p".
				if (pLine[sType.Length] == '&' || pLine[sType.Length] == '*')
				{
					pLine = pLine.Insert(sType.Length, " ");
				}
			}

			iSpace = MiscMethods.IndexOfCode(pLine, ' ', 0);

			if (iSpace != sType.Length)
			{
				return false;
			}
		}

		string sRest = pLine.Substring(iSpace + 1).Trim();

		if (TextMethods.StartsWithText(sRest, "&&"))
		{
			pIsRvalueRef = true;
			return true;
		}

		if (TextMethods.IndexOfText(sRest, "::*") > -1)
		{
			pIsMemberPointer = true;
			return true;
		}

		// Pointer and reference marks before the name are dropped before the name is read.
		sRest = sRest.TrimStart('*', '&', ' ');
		string sName = CharOps.GetNameAtStart(sRest);

		if (sName.Length == 0)
		{
			return false;
		}

		char cNext = MiscMethods.NextNonSpaceChar(sRest, sName.Length);

		// The name must be followed by '=', ',', '(' or '[', or by ';' outside VB, or by the end
		// of the line in VB.
		if (cNext == '=' || App.CurrentLanguage != CodeLanguage.VBCode && cNext == ';' || App.CurrentLanguage == CodeLanguage.VBCode && cNext == '\0' || cNext == ',' || cNext == '(' || cNext == '[')
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Variant of IsDeclaration for local statements. Lines starting with goto, return, throw,
	/// await, break, yield or, in C++, delete are rejected, and local modifiers and a leading const
	/// are removed. A leading parenthesised group followed by a name that ends the line or precedes
	/// '=' counts as a declaration, with pIsCast set. A '=' right after that group gives false.
	/// Otherwise the type may be "Name(Of ...)" or carry several rank lists, and must be followed
	/// by a space and a name, then nothing, a comma or '='.
	/// </summary>
	public static bool IsSimpleDeclaration(string pLine, out bool pIsCast)
	{
		pIsCast = false;
		pLine = pLine.Trim();

		if (MiscMethods.StartsWithWord(pLine, "goto", false, true) || MiscMethods.StartsWithWord(pLine, Keywords.Return, false, true) || MiscMethods.StartsWithWord(pLine, Keywords.Throw, false, true) || MiscMethods.StartsWithWord(pLine, "await", false, true) || MiscMethods.StartsWithWord(pLine, Keywords.Break, false, false) || MiscMethods.StartsWithWord(pLine, "yield", false, true) || App.CurrentLanguage == CodeLanguage.CPlusCode && MiscMethods.StartsWithWord(pLine, "delete", false, true))
		{
			return false;
		}

		ModifierOps.RemoveLocalModifiers(ref pLine);

		if (MiscMethods.IndexOfWord(pLine, Keywords.Const, 0, false, true) == 0)
		{
			pLine = pLine.Substring(Keywords.Const.Length + 1);
		}

		if (TextMethods.StartsWithChar(pLine, '('))
		{
			int iOpen = pLine.IndexOf('(');
			int iClose = BracketMethods.FindClosing(pLine, iOpen, BracketKind.Round);

			if (iClose > -1 && iClose + 1 < pLine.Length)
			{
				if (MiscMethods.NextNonSpaceChar(pLine, iClose + 1) == '=')
				{
					return false;
				}

				string sCastName = CharOps.GetIdentifierAtStart(pLine.Substring(iClose + 1));

				if (sCastName.Length > 0)
				{
					int iName = TextMethods.IndexOfText(pLine, sCastName, iClose + 1);
					int iNameEnd = iName + sCastName.Length;

					if (iNameEnd + 1 == pLine.Length || MiscMethods.NextNonSpaceChar(pLine, iNameEnd) == '=')
					{
						pIsCast = true;
						return true;
					}
				}

				return false;
			}
		}

		int iSpace;
		string sFullType;
		string sType = CharOps.GetIdentifierAtStart(pLine);

		// A generic type is already written "Name(Of T)" here; its argument list is part of the type.
		if (MiscMethods.NextNonSpaceChar(pLine, sType.Length) == '(' && pLine.Substring(pLine.IndexOf('(', sType.Length) + 1).TrimStart().StartsWith("Of ", StringComparison.Ordinal))
		{
			int iCloseOf = BracketMethods.FindClosingInCode(pLine, pLine.IndexOf('(', sType.Length), BracketKind.Round);
			if (iCloseOf == -1)
			{
				return false;
			}
			sType = pLine.Substring(0, iCloseOf + 1);
		}

		if (MiscMethods.NextNonSpaceChar(pLine, sType.Length) == '[')
		{
			int iOpen = pLine.IndexOf('[');
			int iClose = BracketMethods.FindClosingInCode(pLine, iOpen, BracketKind.Square);
			// A jagged array type has a rank list per level: "int[][]".
			while (iClose > -1 && iClose + 1 < pLine.Length && pLine[iClose + 1] == '[')
			{
				iClose = BracketMethods.FindClosingInCode(pLine, iClose + 1, BracketKind.Square);
			}

			if (iClose > -1)
			{
				sFullType = pLine.Substring(0, 1 + iClose);
				iSpace = MiscMethods.IndexOfCode(pLine, ' ', iClose);
			}
			else
			{
				return false;
			}
		}
		else
		{
			sFullType = sType;
			iSpace = MiscMethods.IndexOfCode(pLine, ' ', sType.Length);
		}

		if (iSpace != sFullType.Length)
		{
			return false;
		}

		int iEq = MiscMethods.IndexOfCode(pLine, '=', iSpace);

		// A '=' glued to the name gets a space before it, so "int a=5" becomes "int a =5" and
		// passes the " =" test below.
		if (iEq > -1 && pLine[iEq - 1] != ' ')
		{
			pLine = pLine.Insert(iEq, " ");
		}

		int iSpace2 = MiscMethods.IndexOfCode(pLine, ' ', iSpace + 1);

		if (iSpace2 == -1)
		{
			string sName = CharOps.GetNameAtStart(pLine.Substring(iSpace + 1));

			// The one-word form is compared without a trailing ';'.
			if (pLine.TrimEnd(';') == sFullType + " " + sName)
			{
				return true;
			}

			if (TextMethods.StartsWithText(pLine, sFullType + " " + sName + ","))
			{
				return true;
			}

			return false;
		}

		string sName2 = CharOps.GetNameAtStart(pLine.Substring(iSpace + 1));

		if (TextMethods.StartsWithText(pLine, sFullType + " " + sName2 + " ="))
		{
			return true;
		}

		if (TextMethods.StartsWithText(pLine, sFullType + " " + sName2 + ",") || TextMethods.StartsWithText(pLine, sFullType + " " + sName2 + " ,"))
		{
			return true;
		}

		return false;
	}

	#endregion
	#region Expressions

	/// <summary>
	/// Returns true when the line ends with a call whose method name starts with "Set" or "set" or
	/// is one of the listed names, such as Add, Clear or WriteLine. The name is the last identifier
	/// before the '(' that matches the final ')'. So "list.Add(x)" gives true, "x.Count()" gives
	/// false, and a line not ending in ')' gives false.
	/// </summary>
	public static bool IsMutatingCall(string pLine)
	{
		if (TextMethods.EndsWithChar(pLine, ')'))
		{
			int iOpen = BracketMethods.FindOpening(pLine, pLine.Length - 1, BracketKind.Round);

			if (iOpen > -1)
			{
				string sMethod = CharOps.GetLastIdentifier(pLine.Substring(0, iOpen).TrimEnd(new char[0]));

				if (sMethod.Length == 0)
				{
					return false;
				}

				if (TextMethods.StartsWithText(sMethod, "Set") || TextMethods.StartsWithText(sMethod, "set"))
				{
					return true;
				}

				switch (sMethod)
				{
					case "Add":
					case "AddRange":
					case "Clear":
					case "CopyTo":
					case "Insert":
					case "InsertRange":
					case "Sort":
					case "RemoveAt":
					case "WriteLine":
					case "Write":
					case "Log":
						return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// True when the '(' at index 0 is matched by the last character. "(a)+(b)" gives false because
	/// its first group closes at index 2.
	/// </summary>
	public static bool IsFullyParenthesized(string pText)
	{
		if (pText.Length > 1 && pText[0] == '(' && BracketMethods.FindClosing(pText, 0, BracketKind.Round) == pText.Length - 1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Removes one enclosing pair only, so "((a))" becomes "(a)".
	/// </summary>
	public static string RemoveOuterParens(string pText)
	{
		if (IsFullyParenthesized(pText))
		{
			return pText.Substring(1, pText.Length - 2);
		}

		return pText;
	}

	/// <summary>
	/// Returns false for an atom (an identifier, number, string, char or keyword literal) and for
	/// text already wrapped in one pair of parentheses. It also returns false for a simple
	/// identifier followed by one "(...)" or "[...]" group. Anything else, such as "a + b", returns
	/// true.
	/// </summary>
	public static bool NeedsParens(string pText)
	{
		pText = pText.Trim();

		if (CharOps.IsIdentifier(pText) || NumberOps.IsNumber(pText) || MiscMethods.IsStringLiteral(pText) || MiscMethods.IsCharLiteral(pText) || MiscMethods.IsKeywordLiteral(pText))
		{
			return false;
		}

		if (IsFullyParenthesized(pText.Trim()))
		{
			return false;
		}

		if (TextMethods.EndsWithChar(pText, ')'))
		{
			int iOpen = BracketMethods.FindOpeningInCode(pText, pText.Length - 1, BracketKind.Round);

			if (iOpen > 0)
			{
				string sName = pText.Substring(0, iOpen).Trim();

				if (CharOps.IsIdentifier(sName))
				{
					return false;
				}
			}
		}
		else if (TextMethods.EndsWithChar(pText, ']'))
		{
			int iOpen = BracketMethods.FindOpeningInCode(pText, pText.Length - 1, BracketKind.Square);

			if (iOpen > 0)
			{
				string sName = pText.Substring(0, iOpen).Trim();

				if (CharOps.IsIdentifier(sName))
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// String.Replace swaps every bracket, including ones inside literals.
	/// </summary>
	public static string SquareToRound(string pText)
	{
		if (pText.Length > 0)
		{
			return pText.Replace('[', '(').Replace(']', ')');
		}

		return pText;
	}

	public static string RoundToSquare(string pText)
	{
		if (pText.Length > 0)
		{
			return pText.Replace('(', '[').Replace(')', ']');
		}

		return pText;
	}

	/// <summary>
	/// First removes spaces before a '.' that follows an identifier character, ')' or ']'. Then it
	/// removes spaces after a '.' that come before an identifier start, so "foo .Bar" and "foo.
	/// Bar" both become "foo.Bar". A '.' preceded by another '.', ignoring spaces, keeps the spaces
	/// after it.
	/// </summary>
	public static void RemoveSpacesAroundDots(ref string pLine)
	{
		int i = -1;

		while ((i = MiscMethods.IndexOfCode(pLine, " .", i + 1, false, true)) > 0)
		{
			char cPrev = MiscMethods.PrevNonSpaceChar(pLine, i - 1);

			if (CharOps.IsIdentifierChar(cPrev) || cPrev == ')' || cPrev == ']')
			{
				// Only spaces lie between cPrev and the " ." found, so the last occurrence of
				// cPrev before i is that character itself.
				int iPrev = pLine.LastIndexOf(cPrev, i - 1);
				pLine = pLine.Substring(0, iPrev + 1) + pLine.Substring(i + 1);
			}
		}

		int j = -1;

		while ((j = MiscMethods.IndexOfCode(pLine, ". ", j + 1, false, true)) > 0)
		{
			if (j + 2 < pLine.Length && MiscMethods.PrevNonSpaceChar(pLine, j - 1) != '.')
			{
				char cNext = MiscMethods.NextNonSpaceChar(pLine, j + 2);

				if (CharOps.IsIdentifierStart(cNext))
				{
					int iNext = pLine.IndexOf(cNext, j + 2);
					pLine = pLine.Substring(0, j + 1) + pLine.Substring(iNext);
				}
			}
		}
	}

	/// <summary>
	/// Returns true after turning the line into a comment, with App.TargetComment inserted after
	/// its indentation. That happens when the trimmed text starts with ".." or has no ". " outside
	/// literals. An empty line, or one with ". " outside literals, is left alone.
	/// </summary>
	public static bool IndentContinuation(ref string pLine)
	{
		if (pLine.Length > 0)
		{
			if (TextMethods.StartsWithText(pLine.TrimStart(new char[0]), "..") || !MiscMethods.ContainsOutsideLiterals(pLine.Trim(), ". "))
			{
				pLine = MiscMethods.GetIndent(pLine) + App.TargetComment + pLine.TrimStart(new char[0]);
				return true;
			}
		}

		return false;
	}

	#endregion
	#region Blocks

	/// <summary>
	/// Wraps an else-if block. BlockOps.EnsureBraces runs first; then a new output line with
	/// pIndent and Keywords.OpenBrace is appended to pOutput. The lines from pIndex through the
	/// block end get one more IndentUnit, and a comment line carrying TempClosingBrace is inserted
	/// after them. If no block end is found, only the brace check has run.
	/// </summary>
	public static void WrapElseIf(StringBuilder pOutput, List<string> pLines, int pIndex, string pIndent)
	{
		BlockOps.EnsureBraces(pLines, pIndex);
		int iEnd = BlockOps.FindBlockEnd(pLines, pIndex);

		if (iEnd == -1)
		{
			return;
		}

		pOutput.Append(MiscMethods.OpenLineContinue + pIndent + Keywords.OpenBrace);

		for (int i = pIndex; i <= iEnd; i++)
		{
			pLines[i] = ConversionSettings.IndentUnit + pLines[i];
		}

		pLines.Insert(iEnd + 1, pIndent + App.SourceComment + TempClosingBrace);
	}

	/// <summary>
	/// Splits an else-if at pIndex into an else line, an opening brace line, the remaining if
	/// statement with its block, and a closing brace line after them. Everything from the brace
	/// line through the moved block gets one more IndentUnit. iEnd is raised once for each line
	/// inserted above the block, so it still points at the block's last line.
	/// </summary>
	private static void SplitElse(List<string> pLines, int pIndex, string pIndent)
	{
		BlockOps.EnsureBraces(pLines, pIndex);
		int iEnd = BlockOps.FindBlockEnd(pLines, pIndex);

		if (iEnd == -1)
		{
			return;
		}

		// The leading Keywords.Else is dropped from the original line before the new lines are
		// inserted above it.
		pLines[pIndex] = pIndent + pLines[pIndex].TrimStart(new char[0]).Substring(Keywords.Else.Length).TrimStart(new char[0]);
		pLines.Insert(pIndex, pIndent + Keywords.Else);
		iEnd++;
		pLines.Insert(pIndex + 1, pIndent + "{");
		iEnd++;

		for (int i = pIndex + 1; i <= iEnd; i++)
		{
			pLines[i] = ConversionSettings.IndentUnit + pLines[i];
		}

		pLines.Insert(iEnd + 1, pIndent + "}");
	}

	/// <summary>
	/// Classifies a line by its first word, testing If, ElseIf, For, While, Do and Switch in that
	/// order. Other block statements that StatementOps.IsBlockStatement accepts give OtherBlock,
	/// and everything else gives NoBlock.
	/// </summary>
	public static BlockType GetBlockType(string pLine)
	{
		string sLine = pLine.TrimStart(new char[0]);

		if (MiscMethods.StartsWithWord(sLine, Keywords.If, false, true))
		{
			return BlockType.IfBlock;
		}

		if (MiscMethods.StartsWithWord(sLine, Keywords.ElseIf, false, true))
		{
			return BlockType.ElseIfBlock;
		}

		if (MiscMethods.StartsWithWord(pLine.TrimStart(new char[0]), Keywords.For, false, true))
		{
			return BlockType.ForBlock;
		}

		if (MiscMethods.StartsWithWord(sLine, Keywords.While, false, true))
		{
			return BlockType.WhileBlock;
		}

		if (MiscMethods.StartsWithWord(sLine, Keywords.Do, false, true))
		{
			return BlockType.DoWhileBlock;
		}

		if (MiscMethods.StartsWithWord(sLine, Keywords.Switch, false, true))
		{
			return BlockType.SwitchBlock;
		}

		if (StatementOps.IsBlockStatement(sLine, true))
		{
			return BlockType.OtherBlock;
		}

		return BlockType.NoBlock;
	}

	/// <summary>
	/// Appends pStatement on a new output line at the line's indent, with one extra IndentUnit for
	/// else-if and do-while blocks. Before that, an else-if line is wrapped by WrapElseIf, loses
	/// its else, and pChanged is set. For while and for blocks, a non-empty pLoopStatement is
	/// inserted at the index FindWhileEnd or FindForEnd returns, so it lands before that line.
	/// pLines is left untouched when it is null.
	/// </summary>
	public static void PrependBlock(ref string pLine, BlockType pType, StringBuilder pOutput, string pStatement, List<string> pLines, int pIndex, ref bool pChanged, string pLoopStatement = "")
	{
		string sIndent = MiscMethods.GetIndent(pLine);

		if (pType == BlockType.ElseIfBlock && pLines != null)
		{
			WrapElseIf(pOutput, pLines, pIndex, sIndent);
			pLine = sIndent + ConversionSettings.IndentUnit + pLine.TrimStart(new char[0]).Substring(Keywords.Else.Length).TrimStart(new char[0]);
			pChanged = true;
		}
		else if (pType == BlockType.WhileBlock && pLoopStatement.Length > 0 && pLines != null)
		{
			BlockOps.EnsureBraces(pLines, pIndex);
			int iEnd = BlockOps.FindWhileEnd(pLines, pIndex);

			if (iEnd > -1)
			{
				pLines.Insert(iEnd, sIndent + ConversionSettings.IndentUnit + pLoopStatement);
			}
		}
		else if (pType == BlockType.ForBlock && pLoopStatement.Length > 0 && pLines != null)
		{
			BlockOps.EnsureBraces(pLines, pIndex);
			int iEnd = BlockOps.FindForEnd(pLines, pIndex);

			if (iEnd > -1)
			{
				pLines.Insert(iEnd, sIndent + ConversionSettings.IndentUnit + pLoopStatement);
			}
		}

		string sExtraIndent = pType == BlockType.ElseIfBlock || pType == BlockType.DoWhileBlock ? ConversionSettings.IndentUnit : "";
		pOutput.Append(MiscMethods.OpenLineContinue + sIndent + sExtraIndent + pStatement);
	}

	/// <summary>
	/// Inserts pStatement after the line at pIndex, or after the '{' line that follows it, with one
	/// extra IndentUnit for if, else-if, while and for blocks. For a return line with a non-empty
	/// pReturnType, "return Foo();" becomes a Keywords.Var declaration of
	/// ConversionSettings.TempVariableName holding "Foo();". The statement follows it, then a
	/// return of that name. For while and for loops, a copy one unit shallower also goes after the
	/// loop end.
	/// </summary>
	public static void AppendToBlock(ref string pLine, BlockType pType, List<string> pLines, int pIndex, string pStatement, string pReturnType, ref bool pChanged, bool pAddElse = true)
	{
		string sTrimmed = pLine.TrimStart(new char[0]);
		bool isReturn;

		if (pType == BlockType.NoBlock)
		{
			isReturn = MiscMethods.StartsWithWord(sTrimmed, Keywords.Return, false, true);
		}
		else
		{
			isReturn = false;
		}

		string sIndent = MiscMethods.GetIndent(pLine);
		pStatement = sIndent + (pType == BlockType.IfBlock || pType == BlockType.ElseIfBlock || pType == BlockType.WhileBlock || pType == BlockType.ForBlock ? ConversionSettings.IndentUnit : "") + pStatement;
		int iInsert = pIndex + 1;
		int iNext = NextStatementLine(pLines, iInsert);

		if (iNext > -1 && TextMethods.StartsWithChar(pLines[iNext].TrimStart(new char[0]), '{'))
		{
			iInsert = iNext + 1;
		}

		pLines.Insert(iInsert, pStatement);

		if (isReturn && pReturnType.Length > 0)
		{
			string sTempName = ConversionSettings.TempVariableName;
			pLine = MiscMethods.GetIndent(pLine) + Keywords.Var + " " + sTempName + " = " + sTrimmed.Substring(Keywords.Return.Length).TrimStart(new char[0]);
			string sReturn = sIndent + Keywords.Return + " " + sTempName;
			iInsert++;
			pLines.Insert(iInsert, sReturn);
			pChanged = true;
			return;
		}

		if (pType == BlockType.WhileBlock)
		{
			BlockOps.EnsureBraces(pLines, pIndex);
			int iEnd = BlockOps.FindWhileEnd(pLines, pIndex);

			if (iEnd > -1)
			{
				MiscMethods.RemoveIndent(ref pStatement, ConversionSettings.IndentUnit.Length);
				pLines.Insert(iEnd + 1, pStatement);
				return;
			}
		}
		else if (pType == BlockType.ForBlock)
		{
			BlockOps.EnsureBraces(pLines, pIndex);
			int iEnd = BlockOps.FindForEnd(pLines, pIndex);

			if (iEnd > -1)
			{
				MiscMethods.RemoveIndent(ref pStatement, ConversionSettings.IndentUnit.Length);
				pLines.Insert(iEnd + 1, pStatement);
				return;
			}
		}
		else if (pType == BlockType.IfBlock || pType == BlockType.ElseIfBlock)
		{
			BlockOps.EnsureBraces(pLines, pIndex);
			int iEnd = BlockOps.FindBlockEnd(pLines, pIndex);

			if (iEnd > -1)
			{
				// The if block's inner lines are scanned for an else-if or else, skipping nested
				// blocks. An else-if is split with SplitElse and the statement goes right after
				// its new '{'. A plain else gets the statement after its '{'. With neither, a new
				// else block holding the statement is appended after the block end; pAddElse false
				// turns all of this off.
				bool isDone = false;

				for (int i = pIndex + 1; i < iEnd; i++)
				{
					string sLine = pLines[i].Trim();
					string sComment;
					SeparateComment(ref sLine, out sComment, false);

					if (BlockOps.IsBlockStart(sLine))
					{
						int iBlockEnd = BlockOps.FindBlockEnd(pLines, i);

						if (iBlockEnd <= -1)
						{
							break;
						}

						i = iBlockEnd;
					}
					else if (pAddElse && BlockOps.IsElseIf(sLine))
					{
						SplitElse(pLines, i, MiscMethods.GetIndent(pLines[i]));
						pLines.Insert(i + 2, pStatement);
						isDone = true;
						break;
					}
					else if (pAddElse && sLine == Keywords.Else)
					{
						BlockOps.EnsureBraces(pLines, i);
						int iBrace = NextStatementLine(pLines, i + 1);

						if (iBrace > -1)
						{
							if (TextMethods.StartsWithChar(pLines[iBrace].TrimStart(new char[0]), '{'))
							{
								pLines.Insert(iBrace + 1, pStatement);
							}

							isDone = true;
							break;
						}
					}
				}

				if (pAddElse && !isDone)
				{
					pLines.Insert(iEnd + 1, sIndent + Keywords.Else);
					pLines.Insert(iEnd + 2, sIndent + "{");
					pLines.Insert(iEnd + 3, pStatement);
					pLines.Insert(iEnd + 4, sIndent + "}");
				}
			}
		}
	}

	#endregion
	#region Names

	/// <summary>
	/// Joins the stack's items with '.' from the bottom of the stack to the top. Stack.CopyTo
	/// writes the top item first, so the array is read from its end: after pushing "A", "B" and "C"
	/// the result is "A.B.C". Empty items add nothing, and a null or empty stack gives "".
	/// </summary>
	public static string JoinQualified(Stack<string> pParts)
	{
		if (pParts != null && pParts.Count > 0)
		{
			string[] sParts = new string[pParts.Count];
			pParts.CopyTo(sParts, 0);
			string sResult = "";

			for (int i = sParts.Length - 1; i > -1; i--)
			{
				if (sResult.Length == 0)
				{
					sResult = sParts[i];
				}
				else if (sParts[i].Length > 0)
				{
					sResult = sResult + "." + sParts[i];
				}
			}

			return sResult;
		}

		return "";
	}

	/// <summary>
	/// Returns the text before the last '.' that is not inside round or square brackets, or "" when
	/// there is none or it is at index 0. "a.b(c.d).e" gives "a.b(c.d)", and "Foo(a.b)" gives "".
	/// </summary>
	public static string GetQualifier(string pName)
	{
		int i = pName.Length;

		do
		{
			i = pName.LastIndexOf('.', i - 1);

			if (i == -1)
			{
				return "";
			}
		}
		while (BracketMethods.IsInside(pName, i, BracketKind.Round) || BracketMethods.IsInside(pName, i, BracketKind.Square));

		if (i > 0)
		{
			return pName.Substring(0, i).TrimStart(new char[0]);
		}

		return "";
	}

	/// <summary>
	/// Reads the operand left of pIndex - 1 with GetLeftPart and Precedence.None. A leading
	/// parenthesised group is returned whole when it is the entire operand or is followed by '.';
	/// otherwise the text after it is returned. A leading Keywords.New and its space are removed.
	/// </summary>
	public static string GetCallTarget(string pLine, int pIndex)
	{
		string sLeft = GetLeftPart(pLine, pIndex - 1, Precedence.None).Trim();

		if (TextMethods.StartsWithChar(sLeft, '('))
		{
			int iClose = BracketMethods.FindClosing(sLeft, 0, BracketKind.Round);

			if (iClose == sLeft.Length - 1)
			{
				return sLeft;
			}

			if (sLeft[iClose + 1] == '.')
			{
				return sLeft;
			}

			return sLeft.Substring(iClose + 1).TrimStart(new char[0]);
		}

		if (TextMethods.StartsWithText(sLeft, Keywords.New + " "))
		{
			sLeft = sLeft.Substring(Keywords.New.Length + 1);
		}

		return sLeft;
	}

	/// <summary>
	/// True for 13 operator characters; unlike OperatorChars, this set includes '%' and leaves out
	/// '?' and '\\'.
	/// </summary>
	public static bool IsOperatorChar(char pChar)
	{
		switch (pChar)
		{
			case '!':
			case '%':
			case '&':
			case '*':
			case '+':
			case '-':
			case '/':
			case '<':
			case '=':
			case '>':
			case '^':
			case '|':
			case '~':
				return true;
			default:
				return false;
		}
	}

	#endregion
}
