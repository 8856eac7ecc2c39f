/*
 * Holds code-style switches as static bool properties, each with its own private key string. Every
 * getter passes its key and a fixed bool to _g2984._g2947, and every setter passes the same key
 * and the new value to _g2984._g2953. The class has no fields of its own beyond these key
 * constants. AddSpaceAfterCommentToken applies one switch to a single line. AddGenerousLineSpacing
 * adds blank lines to a list of lines but never reads UseGenerousLineSpacing itself.
 */
using System.Collections.Generic;

namespace Options
{
    public static class CodeStyleOptions
    {
        private const string UseSpaceAfterCommentTokenKey = "use_space_after_comment_token";
        /// <summary>
        /// Of the properties here, only ImplicitLineContinuations, IncludeNextTags, UseAsNew and
        /// UseImplicitArrayCreation pass true as the fixed second argument; the others pass false.
        /// </summary>
        public static bool UseSpaceAfterCommentToken
        {
            get { return _g2984._g2947(UseSpaceAfterCommentTokenKey, false); }
            set { _g2984._g2953(UseSpaceAfterCommentTokenKey, value); }
        }
        /// <summary>
        /// Returns the line unchanged when UseSpaceAfterCommentToken is off, when the token search
        /// gives -1, or when the _g2622._g2652 test succeeds; otherwise it returns a copy with one
        /// space inserted.
        /// </summary>
        public static string AddSpaceAfterCommentToken(string line)
        {
            if (UseSpaceAfterCommentToken)
            {
                // The token in _g350._g352 is both what is searched for and, through its Length,
                // where the space goes, so both uses must stay on the same value.
                int commentPos = _g2600.ElvaLin_g2611(line, _g350._g352);

                // The test searches from index 0 for the token followed by a space. For example,
                // if the token is found at position 10 and has length L, the space is inserted at
                // 10 + L, directly after the token.
                if (commentPos > -1 && !_g2622._g2652(line, 0, _g350._g352 + ' ', true, true, true))
                    return line.Insert(commentPos + _g350._g352.Length, " ");
            }

            return line;
        }

        private const string OmitByValKey = "omit_byval";
        public static bool OmitByVal
        {
            get { return _g2984._g2947(OmitByValKey, false); }
            set { _g2984._g2953(OmitByValKey, value); }
        }

        private const string ArraySpecifierAfterTypeKey = "array_specifier_after_type";
        public static bool ArraySpecifierAfterType
        {
            get { return _g2984._g2947(ArraySpecifierAfterTypeKey, false); }
            set { _g2984._g2953(ArraySpecifierAfterTypeKey, value); }
        }

        private const string ImplicitLineContinuationsKey = "implicit_line_continuations";
        public static bool ImplicitLineContinuations
        {
            get { return _g2984._g2947(ImplicitLineContinuationsKey, true); }
            set { _g2984._g2953(ImplicitLineContinuationsKey, value); }
        }

        private const string IncludeNextTagsKey = "include_next_tags";
        public static bool IncludeNextTags
        {
            get { return _g2984._g2947(IncludeNextTagsKey, true); }
            set { _g2984._g2953(IncludeNextTagsKey, value); }
        }

        private const string UseGenerousLineSpacingKey = "use_generous_line_spacing";
        public static bool UseGenerousLineSpacing
        {
            get { return _g2984._g2947(UseGenerousLineSpacingKey, false); }
            set { _g2984._g2953(UseGenerousLineSpacingKey, value); }
        }
        /// <summary>
        /// Only a line that trims to "{" and has non-blank lines on both sides gets a blank line.
        /// Braces on the first line, on the last line, or next to an empty or whitespace-only line
        /// are left alone.
        /// </summary>
        public static void AddGenerousLineSpacing(string line, List<string> lines, int index, ref int insertIndex)
        {
            // The index checks come before each neighbour lookup, so the && short-circuit keeps
            // lines[index + 1] and lines[index - 1] within range.
            if (line.Trim() == "{" && index < lines.Count - 1 && lines[index + 1].Trim().Length > 0
                && index > 0 && lines[index - 1].Trim().Length > 0)
            {
                // insertIndex is raised before Insert, and it is passed by ref. For example, with
                // insertIndex 4 the blank goes at 5 and the caller gets back 5. Every later entry
                // in lines moves down by one.
                insertIndex++;
                lines.Insert(insertIndex, "");
            }
        }

        private const string UseAsNewKey = "use_as_new";
        public static bool UseAsNew
        {
            get { return _g2984._g2947(UseAsNewKey, true); }
            set { _g2984._g2953(UseAsNewKey, value); }
        }

        private const string UseImplicitArrayCreationKey = "use_implicit_array_creation";
        public static bool UseImplicitArrayCreation
        {
            get { return _g2984._g2947(UseImplicitArrayCreationKey, true); }
            set { _g2984._g2953(UseImplicitArrayCreationKey, value); }
        }

        private const string SingleLineIfStatementsKey = "single_line_if_statements";
        public static bool SingleLineIfStatements
        {
            get { return _g2984._g2947(SingleLineIfStatementsKey, false); }
            set { _g2984._g2953(SingleLineIfStatementsKey, value); }
        }

        private const string OmitParenthesesOnDefaultConstructorCallsKey = "omit_parentheses_on_default_constructor_calls";
        public static bool OmitParenthesesOnDefaultConstructorCalls
        {
            get { return _g2984._g2947(OmitParenthesesOnDefaultConstructorCallsKey, false); }
            set { _g2984._g2953(OmitParenthesesOnDefaultConstructorCallsKey, value); }
        }
    }
}
