/*
 * Tracks a named, levelled scope with its member, name, variable and alias collections, and
 * supplies string-level helpers that find matching brackets in source text, strip leading [..]
 * blocks and run a fixed sequence of session setup and teardown calls. Most bracket searches in
 * DelimiterHelper lead to the private FindClosing(str, start, open, close). It counts one
 * delimiter kind, recurses past nested (), {} and [] groups, and jumps to a helper-given index
 * whenever it meets a double quote. The chain and group methods call it repeatedly on adjacent
 * groups, and AttributeHelper uses those searches to cut bracket groups out of a string passed by
 * ref. The static flag App._g21, cleared in SessionManager.Initialize, makes the attribute and
 * angle-group loops return early when it is set.
 */
using System.Collections.Generic;

internal partial class CodeScope : _g1547
{
	/// <summary>
	/// A scope record whose name and level are fixed by the constructor and read back through Name
	/// and Level, while the public collections below can be changed by any caller.
	/// </summary>
	protected string scopeName;
	protected int scopeLevel;
	public CodeScope ParentScope;

	/// <summary>
	/// Members, Names, Variables and Aliases start as empty collections for every instance, unlike
	/// Items, which holds whatever set the constructor receives.
	/// </summary>
	public List<_g1113> Members = new List<_g1113>();
	public List<string> Names = new List<string>();
	/// <summary>
	/// Stored by reference, so scopes built with the same set share it, and it stays null if null
	/// is passed.
	/// </summary>
	public System.Collections.Generic.HashSet<Copyright_LorriVik_g1230> Items;
	/// <summary>
	/// Keys use the default string comparer, so names that differ only by case are separate
	/// entries; Add throws on an existing key while the indexer overwrites it.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, VariableInfo> Variables = new System.Collections.Generic.Dictionary<string, VariableInfo>();
	public System.Collections.Generic.Dictionary<string, AliasInfo> Aliases = new System.Collections.Generic.Dictionary<string, AliasInfo>();

	/// <summary>
	/// Takes the level as given; nothing here checks it against the parent's level or requires a
	/// non-null parent.
	/// </summary>
	public CodeScope(string name, int level, CodeScope parent, System.Collections.Generic.HashSet<Copyright_LorriVik_g1230> items)
	{
		scopeName = name;
		scopeLevel = level;
		ParentScope = parent;
		Items = items;
	}

	public int Level
	{
		get
		{
			return scopeLevel;
		}
	}

	public string Name
	{
		get
		{
			return scopeName;
		}
	}

	/// <summary>
	/// Per-variable record of an index plus three flags; all four fields are public and mutable, so
	/// the flags can be updated in place after the record is stored in Variables.
	/// </summary>
	internal class VariableInfo
	{
		public int Index;
		public bool IsDeclared;
		public bool IsUsed;
		public bool IsModified;

		public VariableInfo(int index, bool isDeclared, bool isUsed, bool isModified)
		{
			Index = index;
			IsDeclared = isDeclared;
			IsUsed = isUsed;
			IsModified = isModified;
		}
	}

	internal class AliasInfo
	{
		public string Text;

		/// <summary>
		/// Joins the two parts with no separator, so ("a", "b") and ("ab", "") both give Text "ab";
		/// the parts themselves are not kept.
		/// </summary>
		public AliasInfo(string first, string second)
		{
			Text = first + second;
		}
	}
}
    internal static class AttributeHelper
    {
        /// <summary>
        /// Removes only the first bracket chain in the string: the first '[' and every directly
        /// adjacent [..] group after it, such as [A][B], together with the whitespace that followed
        /// the chain.
        /// </summary>
        public static void RemoveAttributes(ref string code)
        {
	        int startNestedAttributes = code.IndexOf('[');
	        // With no '[' IndexOf gives -1 and FindClosingOfChain returns -1 for that start, so
	        // the string is left as it was; an unbalanced '[' also leaves it unchanged.
	        int endNestedAttributes = DelimiterHelper.FindClosingOfChain(code, startNestedAttributes, _g231.Square);
	        if (endNestedAttributes == -1)
	        {
		        return;
	        }
	        // For "[A][B]  void F()" start 0 and chain end 5 give "" + "void F()"; any text before
	        // the first '[' is kept.
	        string nestedAttributes = code.Substring(0, startNestedAttributes) + code.Substring(endNestedAttributes + 1).TrimStart();
            code = nestedAttributes;
        }

        /// <summary>
        /// Unlike the overload above, removes groups one at a time and returns each, brackets
        /// included, in attributes, which is a new list even when nothing is found.
        /// </summary>
        public static void RemoveAttributes(ref string code, out System.Collections.Generic.List<string> attributes)
        {
	    attributes = new System.Collections.Generic.List<string>();
            int startCurlyBraces = -1;

            // Each pass searches from 0 again because the group just found has been cut out of
            // code and later positions have shifted.
            while ((startCurlyBraces = code.IndexOf('[', 0)) > -1)
            {
	            // When App._g21 is set the method returns at once, leaving code and attributes
	            // with whatever groups were already removed.
	            if (App._g21)
	            {
		            return;
	            }

                // An unmatched '[' stops the loop, and code keeps that bracket and everything
                // after it.
                int endCurlyBraces = DelimiterHelper.FindClosing(code, startCurlyBraces, _g231.Square);
                if (endCurlyBraces == -1)
                {
	                return;
                }

	            attributes.Add(code.Substring(startCurlyBraces, 1 + endCurlyBraces - startCurlyBraces));
	            // Removes the group plus the whitespace after it; for "[A] [B]x" the first pass
	            // leaves "[B]x" and records "[A]".
	            string nestedAttributes = code.Substring(0, startCurlyBraces) + code.Substring(endCurlyBraces + 1).TrimStart();
                code = nestedAttributes;

                if (Copyright_LorriVik_g1155._g1207(code, 0) != '[')
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first '&lt;' group and the run of groups directly after it, each with its
        /// brackets, such as "&lt;A&gt;" and "&lt;B&gt;" for "F&lt;A&gt;&lt;B&gt;()"; an empty list
        /// when there is no '&lt;', and null, discarding groups already collected, when App._g21 is
        /// set or a '&lt;' has no match.
        /// </summary>
        public static System.Collections.Generic.List<string> GetAngleBracketGroups(string code)
        {
	        System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
            int startAngleBrackets = -1;

            while ((startAngleBrackets = code.IndexOf('<', startAngleBrackets + 1)) > -1)
            {
	            if (App._g21)
	            {
		            return null;
	            }

                int endAngleBrackets = DelimiterHelper.FindClosingAngle(code, startAngleBrackets);
                if (endAngleBrackets == -1)
                {
	                return null;
                }

	            result.Add(code.Substring(startAngleBrackets, 1 + endAngleBrackets - startAngleBrackets));

                // Stops when the group ends the string or the helper does not report '<' right
                // after it; otherwise startAngleBrackets becomes the closer so the next IndexOf,
                // from closer plus one, lands on the adjacent '<'.
                if (endAngleBrackets + 1 == code.Length || Copyright_LorriVik_g1155._g1207(code, endAngleBrackets + 1) != '<')
                {
                    break;
                }

                startAngleBrackets = endAngleBrackets;
            }

	        return result;
        }
    }
    internal static partial class DelimiterHelper
    {
        /// <summary>
        /// Classifies the character at index by bracket kind, treating opener and closer alike; an
        /// index at or past the end gives None.
        /// </summary>
        private static _g231 GetDelimiterType(string str, int index)
        {
	        if (index >= str.Length)
	        {
		        return _g231.None;
	        }

	        char c = str[index];
	        switch (c)
	        {
		        case '(':
		        case ')':
			        return _g231.Round;
		        case '<':
		        case '>':
			        return _g231.Angle;
		        case '[':
		        case ']':
			        return _g231.Square;
		        case '{':
		        case '}':
			        return _g231.Curly;
	        }

	        return _g231.None;
        }

        /// <summary>
        /// Returns the text strictly between the opener at startIndex and its match, or "" when no
        /// match is found, so an empty group and a missing close look the same; for "f(a,b)" from 1
        /// the close is 5 and the result is "a,b".
        /// </summary>
        public static string GetDelimitedContent(string str, int startIndex, _g231 delimiter)
        {
	        int closeDelim;
	        // Angle goes straight to the character-pair search because the enum overload of
	        // FindClosing has no Angle case and would return -1.
	        if (delimiter == _g231.Angle)
	        {
		        closeDelim = FindClosing(str, startIndex, '<', '>');
	        }
	        else
	        {
		        closeDelim = FindClosing(str, startIndex, delimiter);
	        }

	        if (closeDelim > -1)
	        {
		        return str.Substring(startIndex + 1, closeDelim - startIndex - 1);
	        }

	        return "";
        }

        /// <summary>
        /// Same extraction when the caller already knows the closing index; a negative endIndex
        /// gives "", and startIndex is taken as the opener position.
        /// </summary>
        public static string GetDelimitedContent(string str, int startIndex, int endIndex)
        {
	        if (endIndex > -1)
	        {
		        return str.Substring(startIndex + 1, endIndex - startIndex - 1);
	        }

	        return "";
        }

        /// <summary>
        /// Walks left from startIndex - 1 for the opener of the given kind that encloses
        /// startIndex, pairing each opener met with closers already passed; the loop ends before
        /// position 0, and quoted text is not skipped.
        /// </summary>
        public static int FindEnclosingOpen(string str, int startIndex, _g231 delimiter)
        {
	        if (startIndex < 1)
	        {
		        return -1;
	        }

	        // numCurlyBraces counts closers passed and numCurlyCloseBraces counts openers already
	        // paired with them, for every delimiter kind; an opener is the answer when the two are
	        // equal. In "x(a(b)c" from the end, ')' at 5 is one closer, '(' at 3 pairs with it,
	        // and '(' at 1 is returned.
	        int numCurlyCloseBraces = 0;
	        int numCurlyBraces = 0;
	        if (delimiter == _g231.Round)
	        {
		        for (int i = startIndex - 1; i > 0; i--)
		        {
			        if (str[i] == '(')
			        {
				        if (numCurlyCloseBraces == numCurlyBraces)
				        {
					        return i;
				        }

				        numCurlyCloseBraces++;
			        }
			        else if (str[i] == ')')
			        {
				        numCurlyBraces++;
			        }
		        }
	        }
	        else if (delimiter == _g231.Curly)
	        {
		        for (int i = startIndex - 1; i > 0; i--)
		        {
			        if (str[i] == '{')
			        {
				        if (numCurlyCloseBraces == numCurlyBraces)
				        {
					        return i;
				        }

				        numCurlyCloseBraces++;
			        }
			        else if (str[i] == '}')
			        {
				        numCurlyBraces++;
			        }
		        }
	        }
	        else if (delimiter == _g231.Square)
	        {
		        for (int i = startIndex - 1; i > 0; i--)
		        {
			        if (str[i] == '[')
			        {
				        if (numCurlyCloseBraces == numCurlyBraces)
				        {
					        return i;
				        }

				        numCurlyCloseBraces++;
			        }
			        else if (str[i] == ']')
			        {
				        numCurlyBraces++;
			        }
		        }
	        }
	        else if (delimiter == _g231.Angle)
	        {
		        for (int i = startIndex - 1; i > 0; i--)
		        {
			        if (str[i] == '<')
			        {
				        if (numCurlyCloseBraces == numCurlyBraces)
				        {
					        return i;
				        }

				        numCurlyCloseBraces++;
			        }
			        else if (str[i] == '>')
			        {
				        numCurlyBraces++;
			        }
		        }
	        }

	        return -1;
        }

        /// <summary>
        /// Finds the ')' matching an opener at startIndex, counting nested parentheses and jumping
        /// over double- and single-quoted literals through the helpers; the character at startIndex
        /// is not checked. Returns -1 for start -1, a start on the last character, or no match.
        /// </summary>
        public static int FindClosingParenthesis(string str, int startIndex)
        {
	        if (startIndex == -1 || startIndex == str.Length - 1)
	        {
		        return -1;
	        }

	        int numOpenParentheses = 0;
	        int numCloseParentheses = 0;
	        for (int i = startIndex + 1; i < str.Length; i++)
	        {
		        // When a quote helper returns -1 the scan carries on with the next character as if
		        // the quote were plain text.
		        if (str[i].ToString() == "\"")
		        {
			        int closingQuote = Copyright_LorriVik_g1155._g1203(str, i);
			        if (closingQuote > -1)
			        {
				        i = closingQuote;
			        }
		        }
		        else if (str[i] == '\'')
		        {
			        int closingCharQuote = Copyright_LorriVik_g1155._g1202(str, i);
			        if (closingCharQuote > -1)
			        {
				        i = closingCharQuote;
			        }
		        }
		        else if (str[i] == ')')
		        {
			        // A ')' is the match only when every '(' seen since startIndex has been
			        // closed; in "(a(b)c)" from 0 the ')' at 4 closes the inner group and 6 is
			        // returned.
			        if (numCloseParentheses == numOpenParentheses)
			        {
				        return i;
			        }

			        numCloseParentheses++;
		        }
		        else if (str[i] == '(')
		        {
			        numOpenParentheses++;
		        }
	        }

	        return -1;
        }

        public static int FindClosingAngle(string str, int startIndex)
        {
	        return FindClosing(str, startIndex, '<', '>');
        }

        /// <summary>
        /// numDelim starts at 1 for the opener assumed at startIndex, rises on each further
        /// openDelim and falls on each closeDelim, returning the index where it reaches 0. Nested
        /// groups of other kinds are skipped whole by recursion, so a '&gt;' inside "(a &gt; b)"
        /// does not close an angle group; an unmatched inner group or an unresolved quote makes the
        /// whole search return -1.
        /// </summary>
        private static int FindClosing(string str, int startIndex, char openDelim, char closeDelim)
        {
            // Only these characters are stopped at; closers of other kinds are absent, and '<' is
            // listed but acted on only when it is the opener, so in round, curly and square
            // searches it falls through every branch.
            char[] delims = new char[] { '(', '{', '[', '<', closeDelim, '"' };
	        int numDelim = 1;
	        int i = startIndex;
	        // Checking i + 1 < str.Length before IndexOfAny keeps the start argument inside the
	        // string; for "a<b<c>>" from 1, '<' at 3 raises the count to 2 and '>' at 5 and 6
	        // bring it to 0, giving 6.
	        while (i + 1 < str.Length && (i = str.IndexOfAny(delims, i + 1)) > -1)
	        {
		        if (str[i] == '"')
		        {
			        int closingQuote = Copyright_LorriVik_g1155._g1203(str, i);
			        if (closingQuote > -1)
			        {
				        i = closingQuote;
			        }
			        else
			        {
				        return -1;
			        }
		        }
		        else if (str[i] == '(' && openDelim != '(')
		        {
			        int nextClosingParen = FindClosing(str, i, _g231.Round);
			        if (nextClosingParen > -1)
			        {
				        i = nextClosingParen;
			        }
			        else
			        {
				        return -1;
			        }
		        }
		        else if (str[i] == '{' && openDelim != '{')
		        {
			        int nextClosingCurly = FindClosing(str, i, _g231.Curly);
			        if (nextClosingCurly > -1)
			        {
				        i = nextClosingCurly;
			        }
			        else
			        {
				        return -1;
			        }
		        }
		        else if (str[i] == '[' && openDelim != '[')
		        {
			        int nextClosingSquare = FindClosing(str, i, _g231.Square);
			        if (nextClosingSquare > -1)
			        {
				        i = nextClosingSquare;
			        }
			        else
			        {
				        return -1;
			        }
		        }
		        else if (str[i] == openDelim)
		        {
			        numDelim++;
		        }
		        else if (str[i] == closeDelim)
		        {
			        numDelim--;
			        if (numDelim == 0)
			        {
				        return i;
			        }
		        }
	        }

	        return -1;
        }

        /// <summary>
        /// Maps Round, Curly and Square to their character pairs; Angle and None return -1, which
        /// is why the angle callers use FindClosingAngle instead.
        /// </summary>
        public static int FindClosing(string str, int startIndex, _g231 delimiter)
        {
	        switch (delimiter)
	        {
		        case _g231.Round:
			        return FindClosing(str, startIndex, '(', ')');
		        case _g231.Curly:
			        return FindClosing(str, startIndex, '{', '}');
		        case _g231.Square:
			        return FindClosing(str, startIndex, '[', ']');
	        }

	        return -1;
        }

        /// <summary>
        /// Searches left from a closer at startIndex for its opener, taking the opener position c1
        /// and closer position c2 from the helper at prevIndex - 1 each round. numCloseParens
        /// starts at 1 for the closer at startIndex, and c1 is returned once it drops to 0; -1
        /// comes back when no opener is reported, when an opener at position 0 still leaves groups
        /// open, or for an unknown kind.
        /// </summary>
        public static int FindOpening(string str, int startIndex, _g231 delimiter)
        {
	        bool expressionStartFound = false;
	        int numCloseParens = 1;
	        int c1 = -1;
	        int c2 = -1;
	        int prevIndex = startIndex;

	        // If the start index is zero then no other character exists in the string prior to this character (c1) thus no expression exists after the parentheses.
	        if (startIndex == 0)
	        {
		        return -1;
	        }

	        do
	        {
		        switch (delimiter)
		        {
			        case _g231.Round:
				        c1 = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '(', prevIndex - 1);
				        if (c1 == -1)
				        {
					        return -1;
				        }

				        c2 = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, ')', prevIndex - 1);
				        break;
			        case _g231.Square:
				        c1 = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '[', prevIndex - 1);
				        if (c1 == -1)
				        {
					        return -1;
				        }

				        c2 = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, ']', prevIndex - 1);
				        break;
			        case _g231.Curly:
				        c1 = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '{', prevIndex - 1);
				        if (c1 == -1)
				        {
					        return -1;
				        }

				        c2 = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '}', prevIndex - 1);
				        break;
			        case _g231.Angle:
				        c1 = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '<', prevIndex - 1);
				        if (c1 == -1)
				        {
					        return -1;
				        }

				        c2 = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '>', prevIndex - 1);
				        break;
			        default:
				        return -1;
		        }

		        // A closer reported after the opener belongs to a nested group, so it adds one to
		        // the count and the next round resumes from it; with opener at 2 and closer at 4
		        // the count goes from 1 to 2 and prevIndex becomes 4.
		        if (c2 > -1 && c2 > c1)
		        {
			        numCloseParens++;
			        prevIndex = c2;
		        }
		        else
		        {
			        // Otherwise the opener pairs with one pending closer; only when none remain is
			        // c1 the answer, and the search resumes left of it.
			        numCloseParens--;
			        if (numCloseParens == 0)
			        {
				        expressionStartFound = true;
			        }
			        else
			        {
				        if (c1 == 0)
				        {
					        return -1;
				        }

				        prevIndex = c1;
			        }
		        }
	        } while (!expressionStartFound);

	        return c1;
        }

        /// <summary>
        /// Starts at the opener of the group whose closer is at startIndex, then steps left while
        /// the character just before that opener is the same kind of closer; for "[A][B]" with
        /// start 5, once FindOpening gives 3, the ']' at 2 leads on to the '[' at 0, which is
        /// returned.
        /// </summary>
        public static int FindChainStart(string str, int startIndex, _g231 delimiter)
        {
	        if (startIndex == -1)
	        {
		        return -1;
	        }

	        int exprStart = FindOpening(str, startIndex, delimiter);

	        char closeDelim = '\0';
	        switch (delimiter)
	        {
		        case _g231.Round:
			        closeDelim = ')';
			        break;
		        case _g231.Square:
			        closeDelim = ']';
			        break;
		        case _g231.Angle:
			        closeDelim = '>';
			        break;
		        // Curly and other kinds skip the chain walk and return startIndex itself, not the
		        // opener FindOpening found.
		        default:
			        return startIndex;
	        }

	        bool continueLooking = true;
	        while (continueLooking)
	        {
		        // A -1 from FindOpening fails this test and ends the loop, so -1 is returned as
		        // is.
		        if (exprStart > 0)
		        {
			        if (str[exprStart - 1] == closeDelim)
			        {
				        exprStart = FindOpening(str, exprStart - 1, delimiter);
			        }
			        else
			        {
				        continueLooking = false;
			        }
		        }
		        else
		        {
			        continueLooking = false;
		        }
	        }

	        return exprStart;
        }

        /// <summary>
        /// Reports whether index lies inside a group of the given kind by taking openers the helper
        /// reports before index and checking whether the group each starts closes after index. For
        /// round, square and curly an opener with no match also counts; for angle only a '&lt;'
        /// that FindGenericClose accepts and that closes after index counts. An index below 1 gives
        /// false.
        /// </summary>
        public static bool IsWithinDelimiters(string str, int index, _g231 delimiter)
        {
	        if (index < 1)
	        {
		        return false;
	        }

	        switch (delimiter)
	        {
		        case _g231.Round:
		        {
			        int i = index;
			        // Each round passes i - 1, and the loop stops once i reaches 0 or the helper
			        // gives -1.
			        while (i > 0 && (i = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '(', i - 1)) > -1)
			        {
				        int closingParen = FindClosing(str, i, _g231.Round);
				        if (closingParen > index || closingParen == -1)
				        {
					        return true;
				        }
			        }
			        break;
		        }
		        case _g231.Square:
		        {
			        int i = index;
			        while (i > 0 && (i = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '[', i - 1)) > -1)
			        {
				        int closingSquare = FindClosing(str, i, _g231.Square);
				        if (closingSquare > index || closingSquare == -1)
				        {
					        return true;
				        }
			        }
			        break;
		        }
		        case _g231.Curly:
		        {
			        int i = index;
			        while (i > 0 && (i = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '{', i - 1)) > -1)
			        {
				        int closingCurly = FindClosing(str, i, _g231.Curly);
				        if (closingCurly > index || closingCurly == -1)
				        {
					        return true;
				        }
			        }
			        break;
		        }
		        case _g231.Angle:
		        {
			        int i = index;
			        while (i > 0 && (i = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(str, '<', i - 1)) > -1)
			        {
				        int closingAngle = FindGenericClose(str, i);
				        if (closingAngle > index)
				        {
					        return true;
				        }
			        }
			        break;
		        }
	        }

	        return false;
        }

        /// <summary>
        /// Counts the groups in the chain of adjacent groups starting at startIndex, 3 for
        /// "[a][b][c]x" from 0, by cutting the chain out and passing it to the overload below; 0
        /// when there is no chain.
        /// </summary>
        public static int CountGroups(string str, int startIndex, _g231 delimiter)
        {
	        int closeDelimiter = FindClosingOfChain(str, startIndex, delimiter);
	        if (closeDelimiter > -1)
	        {
		        string subNested = str.Substring(startIndex, 1 + closeDelimiter - startIndex);
		        return CountGroups(subNested, delimiter);
	        }

	        return 0;
        }

        /// <summary>
        /// Counts top-level Round or Square groups across the whole string, resuming after each
        /// group's closer so nested groups are not counted; "(a(b))(c)" gives 2. Counting stops at
        /// the first opener with no match, and other kinds give 0.
        /// </summary>
        public static int CountGroups(string str, _g231 delimiter)
        {
            int numLevels = 0;
            int num1 = -1;
            char c1 = '\0';
            switch (delimiter)
            {
                case _g231.Round:
                    c1 = '(';
                    break;
                case _g231.Square:
                    c1 = '[';
                    break;
                default:
                    return 0;
            }

            while ((num1 = str.IndexOf(c1, num1 + 1)) > -1)
            {
                int closeDelimiter = FindClosing(str, num1, delimiter);
                if (closeDelimiter == -1)
                {
                    break;
                }

                numLevels++;
                num1 = closeDelimiter;
            }
            return numLevels;
        }

        /// <summary>
        /// Collects the same top-level groups CountGroups counts, brackets included, such as
        /// "(a(b))" and "(c)" for "(a(b))(c)"; returns null for Curly, Angle and None, and an empty
        /// list when there is no opener.
        /// </summary>
        public static System.Collections.Generic.List<string> GetGroups(string str, _g231 delimiter)
        {
	        char startDelimiter;
	        switch (delimiter)
	        {
		        case _g231.Round:
			        startDelimiter = '(';
			        break;
		        case _g231.Square:
			        startDelimiter = '[';
			        break;
		        default:
			        return null;
	        }

	        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
	        int num1 = -1;
	        while ((num1 = str.IndexOf(startDelimiter, num1 + 1)) > -1)
	        {
		        int closeDelimiter = FindClosing(str, num1, delimiter);
		        if (closeDelimiter == -1)
		        {
			        break;
		        }

		        list.Add(str.Substring(num1, 1 + closeDelimiter - num1));
		        num1 = closeDelimiter;
	        }
	        return list;
        }

        /// <summary>
        /// Gives how many (, { and [ are still open before endIndex, all three kinds pooled and
        /// angle brackets ignored, jumping over quoted literals through the helpers; "f(a[b" with
        /// endIndex 5 gives 2. More closers than openers is reported as 0.
        /// </summary>
        public static int GetNestingDepth(string str, int endIndex)
        {
	        int numParens = 0;
	        for (int i = 0; i < endIndex; i++)
	        {
		        if (str[i].ToString() == "\"")
		        {
			        int closingQuote = Copyright_LorriVik_g1155._g1203(str, i);
			        if (closingQuote > -1)
			        {
				        i = closingQuote;
			        }
		        }
		        else if (str[i] == '\'')
		        {
			        int closingCharQuote = Copyright_LorriVik_g1155._g1202(str, i);
			        if (closingCharQuote > -1)
			        {
				        i = closingCharQuote;
			        }
		        }
		        else if (str[i] == '(' || str[i] == '{' || str[i] == '[')
		        {
			        numParens++;
		        }
		        else if (str[i] == ')' || str[i] == '}' || str[i] == ']')
		        {
			        numParens--;
		        }
	        }
	        if (numParens < 0)
	        {
		        return 0;
	        }
	        else
	        {
		        return numParens;
	        }
        }

        /// <summary>
        /// Compares two positions by the parentheses between them, both ends included: a ')' taking
        /// the count below zero means the second is outside the first's group, a positive final
        /// count means it is nested inside, and zero means the same scope. "a(b)c" from 0 to 4
        /// gives SameScope; "a(b" from 0 to 2 gives SecondIsNestedWithinFirst.
        /// </summary>
        public static _g232 CompareScope(string str, int firstIndex, int secondIndex)
        {
	        int numParens = 0;
	        for (int i = firstIndex; i <= secondIndex; i++)
	        {
		        if (str[i].ToString() == "\"")
		        {
			        int closingQuote = Copyright_LorriVik_g1155._g1203(str, i);
			        if (closingQuote > -1)
			        {
				        i = closingQuote;
			        }
		        }
		        else if (str[i] == '\'')
		        {
			        int closingCharQuote = Copyright_LorriVik_g1155._g1202(str, i);
			        if (closingCharQuote > -1)
			        {
				        i = closingCharQuote;
			        }
		        }
		        else if (str[i] == '(')
		        {
			        numParens++;
		        }
		        else if (str[i] == ')')
		        {
			        numParens--;
			        // Returns on the first unmatched ')', so a later '(' in the range cannot
			        // change the answer.
			        if (numParens < 0)
			        {
				        return _g232.SecondIsOutsideOfFirst;
			        }
		        }
	        }
	        if (numParens > 0)
	        {
		        return _g232.SecondIsNestedWithinFirst;
	        }
	        else
	        {
		        return _g232.SameScope;
	        }
        }

        /// <summary>
        /// True when the parentheses in the inclusive range close every group they open and never
        /// close more than were opened; ")(" is false even though the counts match, and other
        /// bracket kinds are not counted.
        /// </summary>
        public static bool IsBalanced(string str, int startIndex, int endIndex)
        {
	        int numParens = 0;
	        for (int i = startIndex; i <= endIndex; i++)
	        {
		        if (str[i].ToString() == "\"")
		        {
			        int closingQuote = Copyright_LorriVik_g1155._g1203(str, i);
			        if (closingQuote > -1)
			        {
				        i = closingQuote;
			        }
		        }
		        else if (str[i] == '\'')
		        {
			        int closingCharQuote = Copyright_LorriVik_g1155._g1202(str, i);
			        if (closingCharQuote > -1)
			        {
				        i = closingCharQuote;
			        }
		        }
		        else if (str[i] == '(')
		        {
			        numParens++;
		        }
		        else if (str[i] == ')')
		        {
			        numParens--;
			        if (numParens == -1)
			        {
				        return false;
			        }
		        }
	        }
	        return numParens == 0;
        }

        /// <summary>
        /// True when the inclusive range ends with exactly one more ')' than '(' and the count
        /// never reached -2, as in "a)b" or "(a))"; ")(" dips to -1, reopens and ends at 0, so it
        /// gives false.
        /// </summary>
        public static bool HasOneExtraClose(string str, int startIndex, int endIndex)
        {
	        int numParens = 0;
	        for (int i = startIndex; i <= endIndex; i++)
	        {
		        if (str[i].ToString() == "\"")
		        {
			        int closingQuote = Copyright_LorriVik_g1155._g1203(str, i);
			        if (closingQuote > -1)
			        {
				        i = closingQuote;
			        }
		        }
		        else if (str[i] == '\'')
		        {
			        int closingCharQuote = Copyright_LorriVik_g1155._g1202(str, i);
			        if (closingCharQuote > -1)
			        {
				        i = closingCharQuote;
			        }
		        }
		        else if (str[i] == '(')
		        {
			        numParens++;
		        }
		        else if (str[i] == ')')
		        {
			        numParens--;
			        if (numParens == -2)
			        {
				        return false;
			        }
		        }
	        }
	        return numParens == -1;
        }

	/// <summary>
	/// Walks up to groupCount adjacent groups from startIndex and returns the closer of the last
	/// one reached, with groupsFound giving how many were walked. For "[a][b]c" from 0 with
	/// groupCount 3 the second group ends at 5 and is followed by 'c', so 5 is returned with
	/// groupsFound 2. A groupCount below 1 returns -1 with groupsFound -1.
	/// </summary>
	public static int FindClosingOfGroup(string str, int startIndex, _g231 delimiter, int groupCount, out int groupsFound)
        {
		groupsFound = -1;
            if (startIndex == -1)
            {
	            return -1;
            }

            // Curly, Angle and None leave c as '\0', so the adjacency test below compares against
            // that character; FindClosing also gives -1 for Angle.
            char c = '\0';
            switch (delimiter)
            {
                case _g231.Round:
                    c = '(';
                    break;
                case _g231.Square:
                    c = '[';
                    break;
            }

            int closeDelimiter = -1;
            int currentStart = startIndex;
            for (int i = 1; i <= groupCount; i++)
            {
                closeDelimiter = FindClosing(str, currentStart, delimiter);
                if (i == groupCount)
                {
                    groupsFound = i;
	            return closeDelimiter;
                }

	            // Reaching the end of the string ends the walk with the groups counted so far.
	            if (str.Length > closeDelimiter + 1)
	            {
		            if (Copyright_LorriVik_g1155._g1207(str, closeDelimiter + 1) == c)
		            {
			            currentStart = str.IndexOf(c, closeDelimiter + 1);
		            }
		            else
		            {
			            groupsFound = i;
			            return closeDelimiter;
		            }
	            }
                else
                {
	                groupsFound = i;
	                return closeDelimiter;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the closer of the last group in a run of directly adjacent groups from
        /// startIndex, 8 for "Foo&lt;A&gt;&lt;B&gt;(x)" from 3, because the '&lt;' after the closer
        /// at 5 continues the chain and the '(' after 8 ends it. Curly returns the first group's
        /// closer without looking further, and -1 comes back for start -1 or an unmatched group
        /// anywhere in the chain.
        /// </summary>
        public static int FindClosingOfChain(string str, int startIndex, _g231 delimiter)
        {
	        if (startIndex == -1)
	        {
		        return -1;
	        }

	        int closeDelimiter = delimiter == _g231.Angle ? FindClosingAngle(str, startIndex) : FindClosing(str, startIndex, delimiter);

	        char c = '\0';
	        switch (delimiter)
	        {
		        case _g231.Round:
			        c = '(';
			        break;
		        case _g231.Square:
			        c = '[';
			        break;
		        case _g231.Angle:
			        c = '<';
			        break;
		        default:
			        return closeDelimiter;
	        }

		bool continueLooking = true;
		while (continueLooking)
		{
			if (closeDelimiter == -1)
			{
				return -1;
			}

			if (str.Length > closeDelimiter + 1)
			{
				if (Copyright_LorriVik_g1155._g1207(str, closeDelimiter + 1) == c)
				{
					// The next opener is located with IndexOf from just past the closer, and its
					// match becomes the new end of the chain.
					int nextOpen = str.IndexOf(c, closeDelimiter + 1);
					closeDelimiter = delimiter == _g231.Angle ? FindClosingAngle(str, nextOpen) : FindClosing(str, nextOpen, delimiter);
				}
				else
				{
					continueLooking = false;
				}
			}
			else
			{
				continueLooking = false;
			}
		}

	        return closeDelimiter;
        }

        /// <summary>
        /// Returns the '&gt;' matching a '&lt;' at openIndex only when the bracketed text passes
        /// the generic-list checks below, and -1 for any other '&lt;' or when openIndex does not
        /// point at '&lt;'.
        /// </summary>
        public static int FindGenericClose(string str, int openIndex)
        {
	        if (openIndex < 0 || openIndex >= str.Length || str[openIndex] != '<')
	        {
		        return -1;
	        }

	        int openAngle = FindClosingAngle(str, openIndex);
	        if (openAngle == -1)
	        {
		        return -1;
	        }

	        string genericCandidate = str.Substring(openIndex, 1 + openAngle - openIndex);

	        if (Copyright_LorriVik_g1145._g1146(genericCandidate) == "<>" && openAngle + 1 < str.Length && Copyright_LorriVik_g1145._g1147(str.Substring(openAngle + 1).TrimStart(), ')'))
	        {
		        return openAngle;
	        }

	        // Otherwise the decision rests on the character rules of IsGenericTypeParameterList.
	        if (IsGenericTypeParameterList(genericCandidate))
	        {
		        return openAngle;
	        }
	        return -1;
        }

        /// <summary>
        /// Mirror of FindGenericClose: from a '&gt;' at closeIndex it finds the opener with
        /// FindOpening and applies the same two acceptance checks to the enclosed text, returning
        /// the opener index or -1.
        /// </summary>
        public static int FindGenericOpen(string str, int closeIndex)
        {
	        if (closeIndex < 1 || closeIndex >= str.Length || str[closeIndex] != '>')
	        {
		        return -1;
	        }

	        int closeAngle = FindOpening(str, closeIndex, _g231.Angle);
	        if (closeAngle == -1)
	        {
		        return -1;
	        }

	        string genericCandidate = str.Substring(closeAngle, 1 + closeIndex - closeAngle);

	        if (Copyright_LorriVik_g1145._g1146(genericCandidate) == "<>" && closeIndex + 1 < str.Length && Copyright_LorriVik_g1145._g1147(str.Substring(closeIndex + 1).TrimStart(), ')'))
	        {
		        return closeAngle;
	        }

	        if (IsGenericTypeParameterList(genericCandidate))
	        {
		        return closeAngle;
	        }
	        return -1;
        }

	/// <summary>
	/// Takes the candidate with its outer '&lt;' and '&gt;' and judges its trimmed inner text, so
	/// callers must pass at least two characters.
	/// </summary>
	private static bool IsGenericTypeParameterList(string str)
        {
	        str = str.Substring(1, str.Length - 2).Trim();
	        // Empty inner text is rejected here only when App._g43 or App._g42 hold these
	        // particular values; otherwise it passes on to the checks below, where the character
	        // loop has nothing to reject.
	        if ((App._g43 == _g338.Copyright_LorriVik_g341 || App._g42 == _g666.Copyright_LorriVik_g669) && str.Length == 0)
	        {
		        return false;
	        }

	        // Text rejected by _g964._g966 fails before the character rules are tried.
	        if (_g964._g966(str))
	        {
		        return false;
	        }

	        if (str == "?")
	        {
		        return true;
	        }

	        // Every character must be whitespace, a digit, accepted by _g786._g789, or one of _ <
	        // > . , [ ] @ ( ); a single other character such as '+' or ';' rejects the whole list.
	        for (int i = 0; i < str.Length; i++)
	        {
		        if (!char.IsWhiteSpace(str[i]) && !_g786._g789(str[i]) && !char.IsDigit(str[i]) && str[i] != '_' && str[i] != '<' && str[i] != '>' && str[i] != '.' && str[i] != ',' && str[i] != '[' && str[i] != ']' && str[i] != '@' && str[i] != '(' && str[i] != ')')
	        {
		        return false;
	        }
	        }
	        return true;
        }
    }
/// <summary>
/// Groups static calls into session phases; apart from clearing App._g21 and the one conditional
/// call, each method only forwards to other classes in a fixed order.
/// </summary>
internal static class SessionManager
{
	public static void Initialize()
	{
		// Clearing App._g21 first lets the early-return checks in AttributeHelper run their loops
		// to completion until something sets the flag again.
		App._g21 = false;
		Copyright_LorriVik_g510._g511();
		if (Copyright_LorriVik_g1010._g1019)
		{
			_g1561.Copyright_LorriVik_g1570();
		}
		Copyright_LorriVik_g830._g253();
		_g1242._g409();
		_g1122._g409();
		_g2191._g409();
		_g482._g409();
		_g627._g632();
		_g1911._g1923();
		Copyright_LorriVik_g405._g409();
		_g607._g409();
	}

	public static void Finish()
	{
		_g482.Copyright_LorriVik_g485();
		_g1823.Copyright_LorriVik_g255();
	}

	public static void Clear()
	{
		_g537._g539._g158();
		_g537.Copyright_LorriVik_g540._g158();
		_g1242._g256();
	}

	public static void Prepare()
	{
		_g1378._g257();
		_g1309.Copyright_LorriVik_g1310();
	}

	public static void Complete()
	{
		_g2191._g2209();
		_g1561._g1589();
	}
}
