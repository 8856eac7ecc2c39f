/*
 * Tracks one code block during conversion: its block type, its state, the indent it started at,
 * the statement text chosen for it and an optional copy of the preprocessor condition it was
 * opened under. From these it builds the line emitted when the block closes. Callers set the
 * statement with SetStatement, then call EndStatement to fix the closing comment, then call
 * AddPrecedingAndFollowingLines to append output. When the closing text is "End If" and a matching
 * "#End If" follows, that directive line is pulled in early and overwritten with "ignore".
 */
using System.Collections.Generic;

internal sealed class CodeBlock
{
    #region Constructors

    /// <summary>
    /// Starts the block in HeaderState; the context is stored as its CloneOfThis, and only for If
    /// and ElseIf blocks, so every other block type keeps a null context.
    /// </summary>
    public CodeBlock(BlockType blockType, string rootIndent, IfStatementElementContext ifStatementElementContext)
    {
        this.BlockType = blockType;
        this.State = BlockState.HeaderState;

        this.RootIndent = rootIndent;

        if (ifStatementElementContext != null)
        {
            if (blockType == BlockType.IfBlock || blockType == BlockType.ElseIfBlock)
                this.IfStatementElementContext = ifStatementElementContext.CloneOfThis;
        }
    }

    /// <summary>
    /// Takes the starting state explicitly and never sets the preprocessor context.
    /// </summary>
    public CodeBlock(BlockType blockType, BlockState blockState, string rootIndent)
    {
        this.BlockType = blockType;
        this.State = blockState;

        this.RootIndent = rootIndent;
    }

    #endregion

    public BlockType BlockType { get; private set; }
    public BlockState State { get; private set; }

    /// <summary>
    /// Prefix placed before the statement text when EndStatement builds Comment.
    /// </summary>
    private readonly string RootIndent = "";

    /// <summary>
    /// Filled by SetStatement; while it is empty, EndStatement falls back to GetTypeString.
    /// </summary>
    private string vbStatement = "";

    public void SetToWaitingForClosingBrace()
    {
        this.State = BlockState.WaitingForClosingBrace;
    }

    /// <summary>
    /// Only an ElseIf block changes; any stored context is kept.
    /// </summary>
    public void ConvertElseIfBlockTypeToElseBlockTypeIfNeeded()
    {
        if (this.BlockType == BlockType.ElseIfBlock)
            this.BlockType = BlockType.ElseBlock;
    }

    public CodeBlock CloneOfThis
    {
        get
        {
            // The strings and enums copied here are immutable, so only the context object needs
            // its own copy.
            CodeBlock clone = (CodeBlock)this.MemberwiseClone();

            //The context object is not cloned when MemberwiseClone is used above.
            if (this.IfStatementElementContext != null)
                clone.IfStatementElementContext = this.IfStatementElementContext.CloneOfThis;

            return clone;
        }
    }

    /// <summary>
    /// Worked case: RootIndent "    ", no statement set, BlockType ForEachBlock gives Comment = "
    /// " + KeyWord.For. A type with no keyword, or isInComment false, leaves Comment empty, and
    /// AddPrecedingAndFollowingLines then writes no comment line.
    /// </summary>
    public void EndStatement(bool isInComment)
    {
        this.IsInComment = isInComment;

        if (this.IsInComment)
        {
            string vbStatementToUse;

            if (this.vbStatement.Length > 0)
                vbStatementToUse = this.vbStatement;
            else
                vbStatementToUse = GetTypeString(this.BlockType);

            if (vbStatementToUse.Length > 0)
            {
                this.Comment = this.RootIndent + vbStatementToUse;
            }
            else
            {
                this.Comment = "";
            }
        }
        else
        {
            this.Comment = "";
        }
    }

    /// <summary>
    /// Related blocks share one keyword: ElseIf and Else give If, Catch and Finally give Try,
    /// ForEach gives For. Handler blocks get End plus a space before their keyword. Unlisted types
    /// give an empty string.
    /// </summary>
    private static string GetTypeString(BlockType blockType)
    {
        switch (blockType)
        {
            case BlockType.IfBlock:
            case BlockType.ElseIfBlock:
            case BlockType.ElseBlock:
                return KeyWord.If;
            case BlockType.SwitchBlock:
                return KeyWord.Select;
            case BlockType.ForBlock:
            case BlockType.ForEachBlock:
                return KeyWord.For;
            case BlockType.WhileBlock:
                return KeyWord.While;
            case BlockType.SubBlock:
                return KeyWord.Sub;
            case BlockType.FunctionBlock:
                return KeyWord.Function;
            case BlockType.PropertyBlock:
                return KeyWord.Property;
            case BlockType.OperatorBlock:
                return KeyWord.Operator;
            case BlockType.GetBlock:
                return KeyWord.Get;
            case BlockType.SetBlock:
                return KeyWord.Set;
            case BlockType.CustomEventBlock:
                return KeyWord.Event;
            case BlockType.EventAddHandlerBlock:
                return KeyWord.End + " " + KeyWord.AddHandler;
            case BlockType.EventRemoveHandlerBlock:
                return KeyWord.End + " " + KeyWord.RemoveHandler;
            case BlockType.TryBlock:
            case BlockType.CatchBlock:
            case BlockType.FinallyBlock:
                return KeyWord.Try;
            case BlockType.NamespaceBlock:
                return KeyWord.Namespace;
            case BlockType.ClassBlock:
                return KeyWord.Class;
            case BlockType.ModuleBlock:
                return KeyWord.Module;
            case BlockType.StructBlock:
                return KeyWord.Structure;
            case BlockType.EnumBlock:
                return KeyWord.Enum;
            case BlockType.InterfaceBlock:
                return KeyWord.Interface;
            case BlockType.FunctionLambdaBlock:
                return KeyWord.Function;
            case BlockType.SubLambdaBlock:
                return KeyWord.Sub;
            case BlockType.LockBlock:
                return KeyWord.SyncLock;
            case BlockType.UsingBlock:
                return KeyWord.Using;
            default:
                return "";
        }
    }

    public void SetStatement(string condition, string type, string generatedVBVariableName)
    {
        // A While block stores the generated variable name in Insert and leaves vbStatement unset,
        // so its comment falls back to the type keyword. The option below is not read for While
        // blocks.
        if (this.BlockType == BlockType.WhileBlock)
        {
            this.Insert = generatedVBVariableName;
        }
        else if (Options.MiscellaneousOptions.AddTypeToCommentStatements)
        {
            // A non-empty condition takes priority over the type; condition "i < n" gives For
            // followed by " i < n".
            if (condition.Length > 0)
            {
                this.vbStatement = KeyWord.For + " " + condition;
            }
            else
            {
                this.vbStatement = KeyWord.For + " " + type;
            }
        }
        else
        {
            this.vbStatement = KeyWord.For;
        }
    }

    /// <summary>
    /// Same rules as the three-argument overload, without the While branch.
    /// </summary>
    public void SetStatement(string condition, string type)
    {
        if (Options.MiscellaneousOptions.AddTypeToCommentStatements)
        {
            if (condition.Length > 0)
            {
                this.vbStatement = KeyWord.For + " " + condition;
            }
            else
            {
                this.vbStatement = KeyWord.For + " " + type;
            }
        }
        else
        {
            this.vbStatement = KeyWord.For;
        }
    }

    /// <summary>
    /// Appends up to four things in order: the pulled-in "#End If" line, Insert, the closing
    /// comment (wrapped in a directive when needed) and the rest-of-line comment. The rest-of-line
    /// text is passed by ref and emptied once written, so the caller cannot append it twice.
    /// </summary>
    public void AddPrecedingAndFollowingLines(List<string> vbCode, int lineNumber, System.Text.StringBuilder vbCodeBuilder, IfStatementElementContext cSharpCommentCondition, ref string commaAndLineCommentStatementForRestOfLine)
    {
        // Depends on EndStatement having run first; before that Comment is empty and this
        // lookahead is skipped.
        if (this.Comment.Trim() == "End If")
        {
            int lineNum;
            // lineNum is used only when NextLineValid confirms the next non-blank line is an "#End
            // If" closing the directive around this if block.
            if (NextLineValid(vbCode, lineNumber, out lineNum))
            {
                vbCodeBuilder.Append("\r\n" + vbCode[lineNum]);

                // On an exact "#End If" the caller's condition is updated and this block's context
                // is cleared, which makes hasDirective false below so no second "#If" wrapper is
                // written.
                if (vbCode[lineNum].Trim() == "#End If")
                {
                    cSharpCommentCondition.SetCondition(vbCode[lineNum].Trim());

                    this.IfStatementElementContext = null;
                }

                //Remove that next line of code
                vbCode[lineNum] = "ignore";
            }
        }

        if (this.Insert.Length > 0)
            vbCodeBuilder.Append(this.Insert);

        if (IsInComment && this.Comment.Length > 0)
        {
            if (Options.MiscellaneousOptions.AddNewLineBeforeCSharpComment_ForCommentedStatement)
                vbCodeBuilder.Append("\r\n");

            // The "End If" gets wrapped only when this block's own condition is non-empty and
            // differs from the caller's current one. Example: block condition "DEBUG" and caller
            // condition "" give "#If DEBUG Then", the indented "End If", then "#End If".
            bool hasDirective = cSharpCommentCondition != null && this.IfStatementElementContext != null && this.Comment.TrimStart() == "End If" && this.IfStatementElementContext.CSharpCommentCondition.Length > 0 && cSharpCommentCondition.CSharpCommentCondition != this.IfStatementElementContext.CSharpCommentCondition;

            if (hasDirective)
                vbCodeBuilder.Append("\r\n#If " + this.IfStatementElementContext.CSharpCommentCondition + " Then");

            //The conditional directive should not be on the same line as the End If statement because VB does not support conditional directives in a line continuation.
            vbCodeBuilder.Append("\r\n" + this.Comment);

            if (hasDirective)
                vbCodeBuilder.Append("\r\n#End If");
        }

        if (commaAndLineCommentStatementForRestOfLine.Length > 0)
        {
            // Stays on the current output line, after a space and the comment mark.
            vbCodeBuilder.Append(" " + Strings.CommentMark + commaAndLineCommentStatementForRestOfLine);
            commaAndLineCommentStatementForRestOfLine = "";
        }
    }

    /// <summary>
    /// Returns true only when four checks pass in order: the next non-blank line after lineNumber
    /// starts with "#End If"; a matching "{" is found above; the non-blank line above that "{"
    /// starts with the C# if keyword; and the non-blank line above that starts with "#If" or
    /// "#Else". validLineNumber is set even when false is returned.
    /// </summary>
    private static bool NextLineValid(List<string> vbCode, int lineNumber, out int validLineNumber)
    {
        validLineNumber = vbCode.GetNextNonWhiteSpaceLineNumber(lineNumber + 1);

        if (validLineNumber > -1 && vbCode[validLineNumber].TextCompareCI(0, "#End If", true, true))
        {
            int ifBlockStartLineNumber = GetIfBlockStartLineNumberIfValid(vbCode, lineNumber);

            if (ifBlockStartLineNumber > -1)
            {
                //Check the line above the "{" line and the preprocessor directive above that line.
                int codeLineAboveIfBlockStart = vbCode.GetPreviousNonWhiteSpaceLineNumber(ifBlockStartLineNumber - 1);

                if (codeLineAboveIfBlockStart > -1 && vbCode[codeLineAboveIfBlockStart].TextCompareCI(0, CSharpKeyWord.If, true, false))
                {
                    int directiveLineNumber = vbCode.GetPreviousNonWhiteSpaceLineNumber(codeLineAboveIfBlockStart - 1);

                    if (directiveLineNumber > -1)
                    {
                        string line = vbCode[directiveLineNumber];

                        if (line.TextCompareCI(0, "#If", true, true) || line.TextCompareCI(0, "#Else", true, true))
                            return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The scan starts one line above the closing brace with a count of 1 for that brace. Lines
    /// starting with "{" lower the count and lines starting with "}" raise it; the first line that
    /// brings it to 0 is returned. Example: "if (a)", "{", "x;", "}" with lineNumber 3 returns 1.
    /// </summary>
    private static int GetIfBlockStartLineNumberIfValid(IReadOnlyList<string> vbCode, int lineNumber)
    {
        //Search upwards for the "{" line matching the "}" line.
        int lineNum = lineNumber - 1;
        bool found = false;
        int openBraceCount = 1;

        for (; lineNum > -1; lineNum--)
        {
            // A cancel returns -1, the same as no match, so NextLineValid then returns false.
            if (App.CancelRequested)
                return -1;

            // IndexOf is a quick filter before the start-of-line comparison.
            if (vbCode[lineNum].IndexOf('{') > -1 && vbCode[lineNum].TextCompareCI(0, '{', true))
                openBraceCount--;
            else if (vbCode[lineNum].IndexOf('}') > -1 && vbCode[lineNum].TextCompareCI(0, '}', true))
                openBraceCount++;

            if (openBraceCount == 0)
            {
                found = true;
                break;
            }
        }

        if (found)
            return lineNum;

        return -1;
    }

    /// <summary>
    /// Set by EndStatement and read by AddPrecedingAndFollowingLines.
    /// </summary>
    private string Comment = "";

    public string Insert { get; private set; } = ""; //Generated VB code.

    /// <summary>
    /// Set only by EndStatement.
    /// </summary>
    private bool IsInComment = false;

    /// <summary>
    /// This block's own copy of the condition; set to null once the "#End If" line has been
    /// consumed.
    /// </summary>
    private IfStatementElementContext IfStatementElementContext;
}
