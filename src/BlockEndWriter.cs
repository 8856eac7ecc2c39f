/*
 * Writes the VB closing line for a C# block in two steps. PopBlock pops the innermost block from
 * the file's block stack and reports through its out flags which kind of scope ended. It also
 * decides whether a closing line is wanted and stores that choice in the shared pendingBlockEnd
 * field. WritePendingBlockEnd later writes that stored record. When the closing line is an End If,
 * it first pulls a following preprocessor directive forward, and it appends any trailing comment
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

internal static class BlockEndWriter
{
    /// <summary>
    /// Set by PopBlock and read by WritePendingBlockEnd, so PopBlock must have stored a record
    /// before the writer runs. A PopBlock call that stores nothing leaves the earlier record in
    /// place.
    /// </summary>
    private static PendingBlockEnd pendingBlockEnd;

    /// <summary>
    /// Maps a block type to its VB closing text. Related types share one ending: If, ElseIf and
    /// Else use the If ending, and Try, Catch and Finally use the Try ending. Lambdas reuse the Sub
    /// and Function endings. Unlisted types, such as DoWhileBlock or CheckedBlock, yield an empty
    /// string, and PendingBlockEnd writes no closing line for that.
    /// </summary>
    private static string GetBlockEndText(BlockType blockType)
    {
        switch (blockType)
        {
            case BlockType.IfBlock:
            case BlockType.ElseIfBlock:
            case BlockType.ElseBlock:
                return VBTokens.IF_BLOCK_COMMENT;
            case BlockType.SwitchBlock:
                return VBTokens.SWITCH_BLOCK_COMMENT;
            case BlockType.ForBlock:
            case BlockType.ForEachBlock:
                return VBTokens.FOR_BLOCK_COMMENT;
            case BlockType.WhileBlock:
                return VBTokens.WHILE_BLOCK_COMMENT;
            case BlockType.SubBlock:
                return VBTokens.SUB_BLOCK_BLOCK_COMMENT;
            case BlockType.FunctionBlock:
                return VBTokens.FUNCTION_BLOCK_COMMENT;
            case BlockType.PropertyBlock:
                return VBTokens.PROPERTY_BLOCK_COMMENT;
            case BlockType.OperatorBlock:
                return VBTokens.OPERATOR_BLOCK_COMMENT;
            case BlockType.GetBlock:
                return VBTokens.GET_BLOCK_COMMENT;
            case BlockType.SetBlock:
                return VBTokens.SET_BLOCK_COMMENT;
            case BlockType.ExplicitEventBlock:
                return VBTokens.EVENT_BLOCK_COMMENT;
            case BlockType.EventAddHandlerBlock:
                return VBTokens.END_TOKEN + " " + VBTokens.ADD_HANDLER_TOKEN;
            case BlockType.EventRemoveHandlerBlock:
                return VBTokens.END_TOKEN + " " + VBTokens.REMOVE_HANDLER_TOKEN;
            case BlockType.TryBlock:
            case BlockType.CatchBlock:
            case BlockType.FinallyBlock:
                return VBTokens.TRY_BLOCK_COMMENT;
            case BlockType.NamespaceBlock:
                return VBTokens.NAMESPACE_BLOCK_COMMENT;
            case BlockType.ClassBlock:
                return VBTokens.CLASS_BLOCK_COMMENT;
            case BlockType.StructBlock:
                return VBTokens.STRUCTURE_BLOCK_COMMENT;
            case BlockType.EnumBlock:
                return VBTokens.ENUM_BLOCK_COMMENT;
            case BlockType.InterfaceBlock:
                return VBTokens.INTERFACE_BLOCK_COMMENT;
            case BlockType.FunctionLambdaBlock:
                return VBTokens.FUNCTION_BLOCK_COMMENT;
            case BlockType.SubLambdaBlock:
                return VBTokens.SUB_BLOCK_BLOCK_COMMENT;
            case BlockType.LockBlock:
                return VBTokens.LOCK_BLOCK_COMMENT;
            case BlockType.UsingBlock:
                return VBTokens.USING_BLOCK_COMMENT;
            default:
                return "";
        }
    }

    /// <summary>
    /// Writes the record left by the last PopBlock and then the trailing comment. It clears the ref
    /// comment after appending it, so a later call does not write it again.
    /// </summary>
    public static void WritePendingBlockEnd(List<string> lines, int i, StringBuilder output, PreprocessorState preprocessorState, ref string trailingComment)
    {
        int endIfBlockIndex;

        // The trim drops the indent, so a stored "    End If" still matches. The directive found
        // after line i is appended before AppendTo runs, so it lands ahead of the End If.
        if (pendingBlockEnd.EndText.Trim() == "End If" && PreprocessorLines.TryFindDirectiveAfter(lines, i, out endIfBlockIndex))
        {
            output.Append("\r\n" + lines[endIfBlockIndex]);

            // Only an #End If directive updates the running preprocessor state. The record's
            // captured state is then dropped, so AppendTo does not wrap this End If in its own
            // #If.
            if (lines[endIfBlockIndex].Trim() == "#End If")
            {
                preprocessorState.ApplyDirective(lines[endIfBlockIndex].Trim());

                pendingBlockEnd.ClearPreprocessorState();
            }

            // The directive has already been written here, so its entry in the shared list is
            // overwritten.
            lines[endIfBlockIndex] = "ignore";
        }

        pendingBlockEnd.AppendTo(output, preprocessorState);

        if (trailingComment.Length > 0)
        {
            output.Append(" " + VBSyntax.SINGLE_LINE_COMMENT + trailingComment);
            trailingComment = "";
        }
    }

    /// <summary>
    /// All out flags start false, and an empty stack returns with no record changed. For a
    /// closing-brace call, a record is stored only if the popped block was waiting for that brace.
    /// Otherwise the block is still popped, but nothing is queued.
    /// </summary>
    public static void PopBlock(ConversionState.FileState state, List<string> lines, int lineIndex, bool closingBrace, out bool endedClass, out bool endedStructure, out bool endedMember, out bool endedInterface, out bool endedNamespace, out bool endedCustomEvent)
    {
        endedClass = false;
        endedStructure = false;
        endedMember = false;
        endedInterface = false;
        endedNamespace = false;
        endedCustomEvent = false;

        if (state.Blocks.Count == 0)
            return;

        var currBlock = state.Blocks.Pop();

        // Stays true unless a case below finds that VB needs no closing line here or that the C#
        // chain goes on.
        bool includeComment = true;

        if (!closingBrace || currBlock.State == BlockState.WaitingForClosingBrace)
        {
            int nextLineIndex;
            switch (currBlock.Type)
            {
                case BlockType.UnknownBlock:
                {
                    if (closingBrace)
                        includeComment = false;
                    break;
                }
                case BlockType.CheckedBlock:
                {
                    // Checked, unchecked and fixed blocks each log their own conversion issue and
                    // write no closing line.
                    ConversionIssues.Add(IssueKind.EndOfCheckedBlock);
                    includeComment = false;
                    break;
                }
                case BlockType.UncheckedBlock:
                {
                    ConversionIssues.Add(IssueKind.EndOfUnCheckedBlock);
                    includeComment = false;
                    break;
                }
                case BlockType.FixedBlock:
                {
                    ConversionIssues.Add(IssueKind.EndOfFixedBlock);
                    includeComment = false;
                    break;
                }
                case BlockType.IfBlock:
                case BlockType.ElseIfBlock:
                {
                    // A next code line starting with else means the If chain continues, so End If
                    // is held back. An index of -1 means no later code line exists, and the ending
                    // is kept.
                    nextLineIndex = LineNavigator.NextCodeLine(lines, lineIndex + 1, true);

                    if (nextLineIndex > -1 && KeywordMatcher.StartsWithKeyword(lines[nextLineIndex], 0, CSharpKeywords.ELSE, true, false, true))
                        includeComment = false;

                    break;
                }
                case BlockType.DoWhileBlock:
                {
                    includeComment = false;
                    break;
                }
                case BlockType.TryBlock:
                case BlockType.CatchBlock:
                {
                    // A following catch or finally keeps the Try open. For try, catch and finally,
                    // the Try and Catch pops stay silent, and only the Finally pop, which keeps
                    // the default, writes End Try.
                    nextLineIndex = LineNavigator.NextCodeLine(lines, lineIndex + 1, true);

                    if (nextLineIndex > -1)
                    {
                        if (KeywordMatcher.StartsWithKeyword(lines[nextLineIndex], 0, CSharpKeywords.CATCH, true, false, true) ||
                            KeywordMatcher.StartsWithKeyword(lines[nextLineIndex], 0, CSharpKeywords.FINALLY, true, false, true))
                        {
                            includeComment = false;
                        }
                    }

                    break;
                }
                // Subs, functions, operators and properties set endedMember. An explicit event
                // also sets endedCustomEvent.
                case BlockType.SubBlock:
                case BlockType.FunctionBlock:
                case BlockType.OperatorBlock:
                {
                    endedMember = true;

                    break;
                }
                case BlockType.ExplicitEventBlock:
                {
                    endedMember = true;
                    endedCustomEvent = true;

                    break;
                }
                case BlockType.PropertyBlock:
                {
                    endedMember = true;

                    break;
                }
                case BlockType.EnumBlock:
                {
                    state.InEnum = false;
                    break;
                }
                case BlockType.InterfaceBlock:
                {
                    endedInterface = true;
                    break;
                }
                case BlockType.ClassBlock:
                {
                    endedClass = true;
                    break;
                }
                case BlockType.StructBlock:
                {
                    endedStructure = true;
                    break;
                }
                case BlockType.NamespaceBlock:
                {
                    endedNamespace = true;
                    break;
                }
                case BlockType.FinallyBlock:
                case BlockType.FunctionLambdaBlock:
                case BlockType.SubLambdaBlock:
                {
                    break;
                }
            }

            pendingBlockEnd = new PendingBlockEnd(includeComment, currBlock);
        }
    }

    /// <summary>
    /// Snapshot of one popped block: its indent-prefixed closing text, its leading text, and the
    /// preprocessor state that was active when it opened.
    /// </summary>
    private sealed class PendingBlockEnd
    {
        public readonly string EndText;
        private readonly bool includeEndText;
        private PreprocessorState preprocessorState;
        private readonly string leadingText;

        /// <summary>
        /// The block's custom end text takes precedence over the type mapping. An excluded block,
        /// or one with no mapped text, gets an empty EndText.
        /// </summary>
        public PendingBlockEnd(bool includeText, BlockInfo block)
        {
            includeEndText = includeText;
            leadingText = block.LeadingText;
            preprocessorState = block.PreprocessorState;

            if (includeEndText)
            {
                string newIfEndBlockComment;

                if (block.CustomEndText.Length > 0)
                    newIfEndBlockComment = block.CustomEndText;
                else
                    newIfEndBlockComment = BlockEndWriter.GetBlockEndText(block.Type);

                if (newIfEndBlockComment.Length > 0)
                    EndText = block.Indent + newIfEndBlockComment;
                else
                    EndText = "";
            }
            else
                EndText = "";
        }

        public void ClearPreprocessorState()
        {
            preprocessorState = null;
        }

        /// <summary>
        /// Leading text is written even when the closing line is silenced, for example for an If
        /// followed by else.
        /// </summary>
        public void AppendTo(StringBuilder output, PreprocessorState currentState)
        {
            if (leadingText.Length > 0)
                output.Append(leadingText);

            if (includeEndText && EndText.Length > 0)
            {
                if (Options.Layout.BlankLineBeforeBlockEnd)
                    output.Append("\r\n");

                // Wraps the End If in #If ... Then and #End If when the block opened under a
                // non-empty condition that differs from the current one. For example, a block
                // opened under "DEBUG" and closed under "" writes #If DEBUG Then, End If and #End
                // If on three lines. A null state on either side, including after
                // ClearPreprocessorState, skips the wrap.
                var includeHashOnEndIf = currentState != null && preprocessorState != null
                    && EndText.TrimStart() == "End If"
                    && preprocessorState.Condition.Length > 0 && currentState.Condition != preprocessorState.Condition;

                if (includeHashOnEndIf)
                    output.Append("\r\n#If " + preprocessorState.Condition + " Then");

                output.Append("\r\n" + EndText);

                if (includeHashOnEndIf)
                    output.Append("\r\n#End If");
            }
        }
    }
}
