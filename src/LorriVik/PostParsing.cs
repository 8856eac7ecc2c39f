/*
 * Rewrites single statements during post-parsing, working on the converted text passed by ref and
 * on the shared list of source lines. Several methods read or update a BlockStack, and some
 * overwrite later entries in code_lines with "ignore" so that those lines are skipped when
 * reached. Out flags such as ignore_this_line, continue_on_next_line and next_label_is_default
 * report back to the caller. The loops over repeated matches stop early when
 * App.ConversionCancelled is set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;

namespace LorriVik
{
    internal static partial class PostParsing
    {
        /// <summary>
        /// Unsupported and ignored statements are marked as not converted and dropped; other
        /// statements go through LineConverter.ConvertStatement. For Sub, Function and Property
        /// blocks, indent_string then receives the matching end keyword on a new line at the
        /// statement's indentation.
        /// </summary>
        private static void BlockStatementPostParsing(ref string converted_code, List<string> code_lines, int line_index, StringBuilder comments_and_such, ref string line, out bool continue_on_next_line, out string indent_string, out bool ignore_this_line)
        {
            continue_on_next_line = false;
            indent_string = "";
            ignore_this_line = false;

            // The unsupported check comes first, so only those statements register a hint; ignored
            // statements are marked silently.
            if (StatementTypes.IsUnsupportedStatement(converted_code))
            {
                Register.Hint(NotConvertedHint.UnsupportedStatement);

                converted_code = Comments.MarkAsNotConverted(converted_code);
                ignore_this_line = true;
                return;
            }

            if (StatementTypes.IsIgnoredStatement(converted_code))
            {
                converted_code = Comments.MarkAsNotConverted(converted_code);
                ignore_this_line = true;
                return;
            }

            // The line reference stays pushed only while ConvertStatement runs, so errors raised
            // inside it can be tied to this source line, and it is popped straight afterwards.
            ErrorContext.PushLine(StringHelperFunctions.GetLineReference(code_lines, line_index));

            CodeBlockType type;
            bool is_declaration;
            string identifier;
            string type_name;
            string remainder;
            StatementInfo statement_info;
            LineConverter.ConvertStatement(ref converted_code, code_lines, line_index, comments_and_such, out type, "", false, false, false, out type_name, line, null, "", 0, out is_declaration, false, null, out identifier, out continue_on_next_line, false, null, out remainder, out statement_info);

            ErrorContext.PopLine();
            // Clearing line stops its pending text from being used again by the caller after it
            // has been passed to ConvertStatement.
            line = "";

            StringHelperFunctions.ReplaceAll(ref converted_code, Keywords.Placeholder, Keywords.ReplacementPrefix + " " + Keywords.ReplacementSuffix, false, false, true);

            // Any other block type leaves indent_string empty, so no closing keyword is emitted.
            switch (type)
            {
                case CodeBlockType.SubBlock:
                    indent_string = StringHelperFunctions.NewLine + StringHelperFunctions.GetIndentation(converted_code) + Keywords.EndSub;
                    break;
                case CodeBlockType.FunctionBlock:
                    indent_string = StringHelperFunctions.NewLine + StringHelperFunctions.GetIndentation(converted_code) + Keywords.EndFunction;
                    break;
                case CodeBlockType.PropertyBlock:
                    indent_string = StringHelperFunctions.NewLine + StringHelperFunctions.GetIndentation(converted_code) + Keywords.EndProperty;
                    break;
            }
        }

        /// <summary>
        /// Merges consecutive case labels into one Case line with comma-separated values and marks
        /// each merged line "ignore". Scanning passes over blank and comment-only lines and stops
        /// at the first other line. If that line is a default label, next_label_is_default is set.
        /// For example, three label lines in a row become one Case line holding the three values,
        /// and the second and third lines are then skipped.
        /// </summary>
        private static void ConvertCaseStatement(ref string converted_code, BlockStack block_stack, List<string> code_lines, int line_index, out bool next_label_is_default)
        {
            next_label_is_default = false;

            CaseLabels.Normalize(ref converted_code);
            // The identifier scope depth is set from the number of open code blocks before the
            // labels are rewritten.
            Identifiers.SetScopeDepth(block_stack.CodeBlocks.Count);

            StringHelperFunctions.ReplaceFirst(ref converted_code, Keywords.Case, StringHelperFunctions.Capitalize(Keywords.Case), false, false, true);
            // The trailing colon of the label is removed so that merged values can be appended
            // with ", ".
            converted_code = converted_code.TrimEnd(':');

            for (int index = line_index + 1; index < code_lines.Count; index++)
            {
                string next_line = code_lines[index].Trim();
                if (StringHelperFunctions.StartsWithWord(next_line, Keywords.Case, false, true))
                {
                    string comment;
                    // The trailing comment is split off first, so only the label value is
                    // appended.
                    Comments.SplitOffComment(ref next_line, out comment, false);

                    // The keyword is cut off by its length and the colon trimmed, leaving just the
                    // value.
                    converted_code = converted_code + ", " + next_line.Substring(Keywords.Case.Length).Trim().TrimEnd(':');
                    code_lines[index] = "ignore";
                }
                else
                {
                    // Whitespace is removed before the comparison, so "default :" also counts as a
                    // default label.
                    if (TextUtilities.RemoveWhitespace(next_line) == Keywords.Default + ":")
                    {
                        next_label_is_default = true;
                        return;
                    }

                    if (next_line.Length > 0 && !TextUtilities.StartsWith(next_line, App.CommentPrefix))
                        return;
                }
            }
        }

        /// <summary>
        /// Converts array initializers of the form T[...]{...}, which the loop finds as a brace
        /// whose previous non-space character is ']'. It walks back from that ']' to its '[' and
        /// takes the word before it as the element type. Braces that have no matching '[' or no
        /// type word are passed over, and the search resumes one character after the last brace
        /// found.
        /// </summary>
        private static void ConvertArrayInitializers(ref string converted_code)
        {
            int brace_index = -1;
            while ((brace_index = StringHelperFunctions.IndexOfOutsideStrings(converted_code, "{", brace_index + 1, false, true)) > -1 && StringHelperFunctions.PreviousNonSpaceChar(converted_code, brace_index - 1) == ']')
            {
                if (App.ConversionCancelled)
                    return;

                int square_close_index = converted_code.LastIndexOf(']', brace_index - 1);
                int square_open_index = Brackets.FindOpeningBracket(converted_code, square_close_index, BracketType.Square);
                if (square_open_index > -1)
                {
                    string type_name = Words.GetTrailingWord(converted_code.Substring(0, square_open_index)).TrimEnd();
                    if (type_name.Length > 0)
                    {
                        int brace_close_index = Brackets.FindClosingBracket(converted_code, brace_index, BracketType.Curly);
                        Initializers.ConvertInitializer(ref converted_code, type_name, InitializerKind.ArrayType, brace_index, ref brace_close_index);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites each sizeof call on a numeric type other than Decimal, or on Char, into Len(New
        /// T()), replacing the range from the keyword through the closing parenthesis. Any
        /// occurrence that is not rewritten registers a NoEquivalentToSizeOf hint, once per
        /// occurrence.
        /// </summary>
        private static void ConvertSizeOf(ref string converted_code)
        {
            int index = -1;
            while ((index = StringHelperFunctions.IndexOfKeyword(converted_code, Keywords.SizeOf + "(", index + 1, false, true)) > -1)
            {
                if (App.ConversionCancelled)
                    return;

                bool not_converted = true;
                int open_index = converted_code.IndexOf('(', index);
                int close_index = Brackets.FindClosingBracket(converted_code, open_index, BracketType.Round);
                if (close_index > -1)
                {
                    string type_name = Brackets.GetInnerText(converted_code, open_index, close_index).Trim();
                    if (type_name.Length > 0)
                    {
                        DataType data_type = DataTypes.Parse(type_name);
                        // && binds tighter than ||, so Char is accepted on its own and Decimal is
                        // excluded only from the numeric branch.
                        if (DataTypes.IsNumeric(data_type) && data_type != DataType.Decimal || data_type == DataType.Char)
                        {
                            StringHelperFunctions.ReplaceRange(ref converted_code, index, 1 + close_index - index, "Len(New " + type_name + "())");
                            not_converted = false;
                        }
                    }
                }

                if (not_converted)
                    Register.Hint(NotConvertedHint.NoEquivalentToSizeOf);
            }
        }

        /// <summary>
        /// A lambda handler rebuilds the whole line as RemoveHandler event, handler at the original
        /// indentation. When the event is not a delegate variable, only the span from start_index
        /// to end_index (inclusive, hence 1 + end - start) is replaced. When it is a delegate
        /// variable, the code is left unchanged.
        /// </summary>
        private static void ConvertRemoveHandler(ref string converted_code)
        {
            string event_name;
            string handler;
            bool handler_is_lambda;
            int start_index;
            int end_index;
            ExpressionParsing.SplitEventAssignment(converted_code, StatementKind.RemoveHandlerStatement, out event_name, out handler, out handler_is_lambda, out start_index, out end_index);

            if (handler_is_lambda)
            {
                converted_code = StringHelperFunctions.GetIndentation(converted_code) + Keywords.RemoveHandler + " " + event_name + ", " + handler;
                return;
            }

            if (!Identifiers.IsDelegateVariable(event_name))
            {
                // A delegate variable that is not also a method name is passed as it is; anything
                // else is treated as a method and given the AddressOf prefix.
                if (Identifiers.IsDelegateVariable(handler) && !Identifiers.IsMethodName(handler))
                {
                    StringHelperFunctions.ReplaceRange(ref converted_code, start_index, 1 + end_index - start_index, Keywords.RemoveHandler + " " + event_name + ", " + handler);
                    return;
                }

                StringHelperFunctions.ReplaceRange(ref converted_code, start_index, 1 + end_index - start_index, Keywords.RemoveHandler + " " + event_name + ", " + Keywords.AddressOf + " " + handler);
            }
        }

        /// <summary>
        /// Works like ConvertRemoveHandler for subscriptions, with two additions. Inside
        /// InitializeComponent the line is dropped and a hint is appended to comments_and_such. The
        /// rewrite is also skipped for events listed in EventTracking.HandledEvents or
        /// WithEventsEvents, as well as for delegate variables.
        /// </summary>
        private static void ConvertAddHandler(ref string converted_code, BlockStack block_stack, StringBuilder comments_and_such, out bool ignore_this_line)
        {
            ignore_this_line = false;

            if (block_stack.inInitializeComponent)
            {
                Register.Hint(NotConvertedHint.InitializeComponentEventWireupsConvertedToHandles);
                Register.AppendHints(comments_and_such);
                ignore_this_line = true;
                return;
            }

            string event_name;
            string handler;
            bool handler_is_lambda;
            int start_index;
            int end_index;
            ExpressionParsing.SplitEventAssignment(converted_code, StatementKind.AddHandlerStatement, out event_name, out handler, out handler_is_lambda, out start_index, out end_index);

            // The event name is recorded only while inside an event handler method, so
            // lastAddHandlerEvent holds the latest subscription made from such a method.
            if (block_stack.currentEventHandlerMethod.Length > 0)
                block_stack.lastAddHandlerEvent = event_name;

            if (handler_is_lambda)
            {
                converted_code = StringHelperFunctions.GetIndentation(converted_code) + Keywords.AddHandler + " " + event_name + ", " + handler;
                return;
            }

            if (!Identifiers.IsDelegateVariable(event_name) && !EventTracking.HandledEvents.Contains(event_name) && !EventTracking.WithEventsEvents.Contains(event_name))
            {
                if (Identifiers.IsDelegateVariable(handler) && !Identifiers.IsMethodName(handler))
                {
                    StringHelperFunctions.ReplaceRange(ref converted_code, start_index, 1 + end_index - start_index, Keywords.AddHandler + " " + event_name + ", " + handler);
                    return;
                }

                StringHelperFunctions.ReplaceRange(ref converted_code, start_index, 1 + end_index - start_index, Keywords.AddHandler + " " + event_name + ", " + Keywords.AddressOf + " " + handler);
            }
        }

        /// <summary>
        /// A using statement that reduces to using(Nothing) once whitespace is removed is dropped.
        /// If it has a braced body, the lines holding its opening and closing braces are marked
        /// "ignore" so the body stays in place without a wrapper. Any other using statement is
        /// converted, extra lines it produces go into comments_and_such, and a UsingBlock carrying
        /// the statement's indentation is pushed onto CodeBlocks for later block tracking.
        /// </summary>
        private static void ConvertUsingStatement(ref string converted_code, BlockStack block_stack, List<string> code_lines, int line_index, StringBuilder comments_and_such, out bool ignore_this_line)
        {
            ignore_this_line = false;

            UsingBlocks.PrepareUsingBlock(code_lines, line_index);

            if (TextUtilities.RemoveWhitespace(converted_code) == "using(Nothing)")
            {
                if (UsingBlocks.HasBracedBody(converted_code, code_lines, line_index))
                {
                    int open_line_index = Comments.NextCodeLineIndex(code_lines, line_index + 1);
                    int close_line_index = UsingBlocks.FindClosingBraceLine(code_lines, open_line_index);
                    // The brace lines are marked only when the closing brace is found; otherwise
                    // both are left for normal processing.
                    if (close_line_index > -1)
                    {
                        code_lines[open_line_index] = "ignore";
                        code_lines[close_line_index] = "ignore";
                    }
                }

                ignore_this_line = true;
                return;
            }

            string additional_lines;
            UsingConversion.ConvertUsingStatement(ref converted_code, out additional_lines);
            if (additional_lines.Length > 0)
                comments_and_such.Append(additional_lines);

            CodeBlock using_block = new CodeBlock(CodeBlockType.UsingBlock, StringHelperFunctions.GetIndentation(converted_code), null);
            block_stack.CodeBlocks.Push(using_block);
        }

        /// <summary>
        /// Maps Properties.Resources and Properties.Settings references to My.Resources and
        /// My.Settings. Root-namespace-qualified forms are replaced before the shorter forms; in
        /// the other order, "Root.Properties.Resources." would first become "Root.My.Resources."
        /// and no longer match. Bare "Resources." and "Settings." are rewritten only when the
        /// caller asks for it and a root namespace is set.
        /// </summary>
        private static void ConvertResourceAndSettingsReferences(ref string converted_code, BlockStack block_stack, bool convert_unqualified_references)
        {
            // Every pattern here contains a dot, so code without one cannot match and is skipped.
            if (converted_code.IndexOf('.') > -1)
            {
                if (ProjectSettings.RootNamespace.Length > 0)
                {
                    StringHelperFunctions.ReplaceAll(ref converted_code, ProjectSettings.RootNamespace + ".Properties.Resources.", "My.Resources.", true, false, true);
                    StringHelperFunctions.ReplaceAll(ref converted_code, ProjectSettings.RootNamespace + ".Properties.Settings.", "My.Settings.", true, false, true);

                    if (convert_unqualified_references)
                    {
                        StringHelperFunctions.ReplaceAll(ref converted_code, "Resources.", "My.Resources.", true, false, true);
                        StringHelperFunctions.ReplaceAll(ref converted_code, "Settings.", "My.Settings.", true, false, true);
                    }
                }

                StringHelperFunctions.ReplaceAll(ref converted_code, "Properties.Resources.", "My.Resources.", true, false, true);
                StringHelperFunctions.ReplaceAll(ref converted_code, "Properties.Settings.", "My.Settings.", true, false, true);

                // Inside a namespace that is Properties or contains ".Properties", only the
                // Culture, ResourceManager and Settings.Default members are rewritten, since these
                // refer to the generated classes.
                if (block_stack.namespaceStatementNamespaceValue == "Properties" || StringHelperFunctions.IndexOfOutsideStrings(block_stack.namespaceStatementNamespaceValue, ".Properties", 0, false, true) > -1)
                {
                    StringHelperFunctions.ReplaceAll(ref converted_code, "Resources.Culture.", "My.Resources.Culture.", true, false, true);
                    StringHelperFunctions.ReplaceAll(ref converted_code, "Resources.ResourceManager.", "My.Resources.ResourceManager.", true, false, true);
                    StringHelperFunctions.ReplaceAll(ref converted_code, "Settings.Default.", "My.Settings.Default.", true, false, true);
                }
            }
        }

        /// <summary>
        /// Turns a leading tuple-typed declaration into a Dim. For example, "(int a, int b) p =
        /// f()" becomes "Dim p As (" + converted members + ") = f()". The text after the name is
        /// kept unchanged as the initializer, together with any space before the '='. Lines where
        /// the name is followed by anything other than '=' or the end of the line are left
        /// unchanged.
        /// </summary>
        private static void ConvertTupleDeclaration(ref string converted_code)
        {
            if (TextUtilities.StartsWithChar(converted_code.TrimStart(), '('))
            {
                int open_index = converted_code.IndexOf('(');
                int close_index = Brackets.FindClosingBracket(converted_code, open_index, BracketType.Round);
                if (close_index > -1 && close_index + 1 < converted_code.Length)
                {
                    string variable_name = Words.GetLeadingIdentifier(converted_code.Substring(close_index + 1));
                    if (variable_name.Length > 0)
                    {
                        int name_index = TextUtilities.IndexOfIdentifier(converted_code, variable_name, close_index + 1);
                        int after_name_index = name_index + variable_name.Length;
                        char next_char = StringHelperFunctions.NextNonSpaceChar(converted_code, after_name_index);
                        // The check after_name_index == Length accepts a name that ends the
                        // line.
                        if (after_name_index == converted_code.Length || next_char == '=')
                        {
                            string tuple_members = Brackets.GetInnerText(converted_code, open_index, close_index).Trim();
                            List<string> member_names;
                            int member_count;
                            // ConvertTupleMembers gets the text inside the parentheses and returns
                            // the member list in its converted form.
                            string converted_members = ExpressionParsing.ConvertTupleMembers(tuple_members, true, null, out member_names, out member_count, "", "", false, false, false, false, -1, true);

                            string initializer;
                            if (next_char == '=')
                                initializer = converted_code.Substring(after_name_index);
                            else
                                initializer = "";

                            converted_code = StringHelperFunctions.GetIndentation(converted_code) + "Dim " + variable_name + " As (" + converted_members + ")" + initializer;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a line starting with "(await ...)" that is followed by member access, "Call " is
        /// inserted before the parenthesis, so the statement begins with a keyword rather than a
        /// parenthesised expression. Indentation is kept because the insertion lands after it.
        /// </summary>
        private static void ConvertAwaitMemberAccess(ref string converted_code)
        {
            if (StringHelperFunctions.StartsWithWord(converted_code.TrimStart(), "(await ", false, true))
            {
                int open_index = converted_code.IndexOf('(');
                int close_index = Brackets.FindClosingBracket(converted_code, open_index, BracketType.Round);
                if (close_index > -1 && close_index + 1 < converted_code.Length && StringHelperFunctions.NextNonSpaceChar(converted_code, close_index + 1) == '.')
                    converted_code = converted_code.Insert(open_index, "Call ");
            }
        }

        /// <summary>
        /// Holds a declaration's identifier, static flag and type name. initialValue starts empty
        /// because the constructor does not set it.
        /// </summary>
        private class PendingDeclaration
        {
            public bool isStatic;
            public string identifier = "";
            public string typeName = "";
            public string initialValue = "";

            public PendingDeclaration(string identifier, bool is_static, string type_name)
            {
                this.identifier = identifier;
                this.isStatic = is_static;
                this.typeName = type_name;
            }
        }
    }
}
