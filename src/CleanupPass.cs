/*
 * Rewrites C# source line by line into a regular form for a later conversion pass. Process
 * normalises and splits the text, then takes each line's comment off and splits or joins
 * statements so each output line holds one statement or brace. It then rewrites verbatim strings,
 * anonymous delegates, expression bodies, nullable shorthand, null-conditional access and
 * identifiers that clash with VB keywords. The lines list is shared with the helpers and edited
 * while Process walks it: lines are inserted after the current index, consumed lines are set to
 * "ignore", and FindStatementEnd keeps brace indentation in a stack across calls.
 * App.CancelRequested is polled in the longer loops, and Process then returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

static partial class CleanupPass
{
    /// <summary>
    /// Appended to a line's trailing comment when a verbatim string spanning several source lines
    /// has been flattened onto one line, that is, when VerbatimSettings.KeepMultiline is off; it is
    /// public, so code outside this class can test for it.
    /// </summary>
    public const string MultilineStringMarker = "DorbevoVerbatimMultilineString";
    /// <summary>
    /// Name written as the head of the call that ConvertNullConditionals produces; the rewritten
    /// text there spells out this same value.
    /// </summary>
    public const string SpecialIfOperator = "DorbevoTempSpecialIfOperator";
    private const string VerbatimMarker = "PrineFenVerbatim";
    /// <summary>
    /// Inserted right after the opening quote of a converted verbatim string when
    /// VerbatimSettings.KeepMultiline is on; IsInsideVerbatim and RestoreVerbatimStrings search for
    /// it.
    /// </summary>
    private const string VerbatimOpenTag = "PrineFenVerbatimOpenTag";
    /// <summary>
    /// Inserted just before the closing quote of the same string; with the open tag it bounds the
    /// content that RestoreVerbatimStrings puts back.
    /// </summary>
    private const string VerbatimCloseTag = "PrineFenVerbatimCloseTag";

    private const string VerbatimNewLine = "PrineFenVerbatimSlashRSlashN";
    /// <summary>
    /// RestoreVerbatimStrings turns every occurrence inside a tagged string back into a double
    /// quote.
    /// </summary>
    private const string VerbatimDoubleQuote = "PrineFenVerbatimDoubleQuote";
    private const string VerbatimBackslash = "PrineFenVerbatimBackslash";
    /// <summary>
    /// Placed where ConvertVerbatimStrings appends a following source line to an unterminated
    /// verbatim string; it later becomes either a concatenation with
    /// VerbatimSettings.NewLineExpression or, in RestoreVerbatimStrings, CodeText.NewLine.
    /// </summary>
    private const string VerbatimLineJoin = "PrineFenVerbatimStringLiteralLineJoin";

    /// <summary>
    /// Symbols that may follow the operator keyword without a space; Process inserts one, so
    /// "operator+" becomes "operator +" and "operator==" becomes "operator ==", because only the
    /// first '=' is matched.
    /// </summary>
    private static readonly string[] OperatorSymbols = new string[]{ "&", "|", "!", "~", "%", "^", "+", "-", "*", "/", "=", "<", ">" };
    /// <summary>
    /// Filled once by the static constructor: this set holds the VB keywords that are not type
    /// keywords and the next one the rest, and EscapeKeywordIdentifiers applies different rules to
    /// each.
    /// </summary>
    private static HashSet<string> KeywordsToEscape = new HashSet<string>();
    private static HashSet<string> TypeKeywordsToEscape = new HashSet<string>();
    /// <summary>
    /// Short and namespace-qualified dictionary type names after which
    /// ConvertDictionaryInitializers looks for an index-style initializer.
    /// </summary>
    private static readonly List<string> DictionaryTypes = new List<string> { "Dictionary", "System.Collections.Generic.Dictionary",
    "IDictionary", "System.Collections.Generic.IDictionary", "SortedDictionary", "System.Collections.Generic.SortedDictionary" };
    /// <summary>
    /// Words that, when they are the identifier just before get or set, mark it as an accessor, as
    /// in "private set;", so EscapeKeywordIdentifiers leaves it unescaped.
    /// </summary>
    private static string[] AccessModifiers = new string[]{ CSharpKeywords.Private, CSharpKeywords.Public,
        CSharpKeywords.Protected + " " + CSharpKeywords.Internal,
        CSharpKeywords.Protected, CSharpKeywords.Internal };
    /// <summary>
    /// Characters at which FindStatementEnd's final scan stops: quotes to skip over literals, ';'
    /// and braces to pick a split point, and brackets and parentheses to skip nested text.
    /// </summary>
    private static char[] StatementDelimiters = new char[]{ '"', '\'', ';', '}', '{', '[', '(' };

    /// <summary>
    /// Puts every keyword of VbKeywords.Keywords into exactly one of the two escape sets; being a
    /// static constructor it runs before the first Process call, so both sets are ready.
    /// </summary>
    static CleanupPass()
    {
        foreach (string keyword in VbKeywords.Keywords)
        {
            if (!VbKeywords.TypeKeywords.Contains(keyword))
                KeywordsToEscape.Add(keyword);
            else
                TypeKeywordsToEscape.Add(keyword);
        }
    }

    /// <summary>
    /// Converts one source text and returns the result joined with CodeText.NewLine, or an empty
    /// string when cancellation is seen. The lines list is walked with an index while it is edited,
    /// so every helper that inserts or joins lines must keep index and insertIndex in step.
    /// codeLineCount is the final line count minus the blank and comment lines counted on the way.
    /// </summary>
    public static string Process(string source,
        out int codeLineCount, bool snippetMode, bool option, string sourceName)
    {
        // Kept in shared state for the helpers; here it also decides whether lines that
        // LineParser.IsRemovable accepts are dropped.
        ConversionState.SnippetMode = snippetMode;
        // Start time for the "CP" timing entry recorded after the loop.
        int startTicks = Environment.TickCount;

        codeLineCount = 0;
        // Whole-text normalisation runs before splitting, and per-line normalisation and
        // LineJoiner after it, so the joiner works on lines already normalised.
        SourcePreparation.Normalize(ref source);

        List<string> lines = new List<string>();
        lines.AddRange(CodeText.SplitLines(source));

        SourcePreparation.NormalizeLines(lines);
        LineJoiner.Join(lines);

        StringBuilder output = new StringBuilder();

        string line = "";
        string comment = "";

        // Starts at -1 because it is incremented first in every pass; that way each continue in
        // the body still moves on to the next line.
        int index = -1;
        int blankLines = 0;
        int commentLines = 0;

        // Indentation of each open '{' recorded by FindStatementEnd; popped at a closing brace and
        // used to place a split-off remainder that starts with '}'.
        Stack<string> blockIndents = new Stack<string>();

        // When FindStatementEnd finds a statement unfinished, the line is held in pendingText
        // instead of being written and is prefixed, with a space, to the next code line.
        bool statementPending = false;
        string pendingText = "";

        bool inInitializer = false;
        // Number of split-off remainders inserted as following lines; while positive, the next
        // line read is such a remainder and skips the statement rewrites that already ran on the
        // whole line.
        int pendingSplits = 0;

        // Comment markers are rewritten only when the source and target markers differ.
        bool convertCommentMarker = App.SourceComment != App.TargetComment;

        // lines.Count is read on every pass because the body inserts lines into the list.
        while (index < lines.Count - 1)
        {
            if (App.CancelRequested)
                return "";

            ConversionNotes.BeginLine();

            try
            {
                // insertIndex starts at the current line; helpers increment it before inserting,
                // so a series of inserts lands right after this line in the order made.
                index++;
                int insertIndex = index;

                line = lines[index].TrimEnd('\r', '\u200b');

                // Lines consumed by an earlier join, such as the rest of a verbatim string or a
                // moved brace, were overwritten with this value and produce no output.
                if (line == "ignore")
                    continue;

                // A doubled terminator such as "x = 1;;" loses its last ';' unless that ';' lies
                // inside a literal.
                if (StringChecks.EndsWith(line, ";;") && !CodeText.IsInLiteral(line, line.Length - 1))
                    line = line.Substring(0, line.Length - 1);

                // A line still holding a '\r' is cut there: the text after it becomes the next
                // line and is handled in a later pass.
                int carriageReturn = line.IndexOf('\r');

                if (carriageReturn > -1)
                {
                    insertIndex++;
                    lines.Insert(insertIndex, line.Substring(carriageReturn + 1));
                    line = line.Substring(0, carriageReturn);
                }

                ConversionLog.TraceLine(line, "CleanupPass", sourceName, false);

                Indentation.NormalizeLine(ref line);

                bool continuesStatement;

                // Each remainder uses up one pending split, so a line split twice marks the next
                // two lines as continuations.
                if (pendingSplits > 0)
                {
                    pendingSplits--;
                    continuesStatement = true;
                }
                else
                    continuesStatement = false;

                if (line.Length > 0)
                {
                    // In comment lines only tabs in the leading indentation are replaced, so tabs
                    // inside the comment text stay; in code lines every tab outside a literal
                    // becomes Indentation.Unit.
                    if (StringChecks.StartsWith(line.TrimStart(), App.SourceComment))
                    {
                        if (StringChecks.IndexOf(line, "\t") > -1)
                        {
                            int indentLength = line.Length - line.TrimStart().Length;
                            line = line.Substring(0, indentLength).Replace("\t",
                                Indentation.Unit) + line.Substring(indentLength);
                        }
                    }
                    else
                        CodeText.ReplaceOutsideLiterals(ref line, "\t", Indentation.Unit, true, false, true);
                }

                comment = "";
                bool lineFinished = false;

                if (StringChecks.StartsWith(line.TrimStart(), App.SourceComment))
                {
                    // Exactly three leading slashes make a documentation comment, which
                    // CommentHandler converts; four or more count as an ordinary comment.
                    if (StringChecks.StartsWith(line.TrimStart(), "///") && !StringChecks.StartsWith(line.TrimStart(), "////"))
                    {
                        CommentHandler.ConvertDocComment(ref line);
                    }
                    else
                    {
                        // Counted so codeLineCount can leave it out; documentation comments are
                        // not counted.
                        commentLines++;

                        if (convertCommentMarker)
                        {
                            CodeText.ReplaceOutsideLiterals(ref line, App.SourceComment,
                                App.TargetComment, false, false, true);
                        }
                    }

                    // A comment line met while a statement is held is dropped, since the held text
                    // is still waiting for the rest of its statement.
                    if (statementPending)
                        continue;
                }
                else
                {
                    // Preprocessor lines skip the statement rewrites and are handled near the end
                    // of the body.
                    if (!StringChecks.StartsWith(line.TrimStart(), '#'))
                    {
                        ConversionNotes.CurrentLine = line;
                        // The trailing comment is taken off so the rewrites see only code; it is
                        // written back after the line when the line is output.
                        LineParser.ExtractComment(ref line, out comment, true);

                        // A continuation remainder already went through these rewrites as part of
                        // its original line.
                        if (!continuesStatement)
                        {
                            ConvertVerbatimStrings(ref line, lines, index, out bool joinedLines, out bool unterminatedVerbatim);

                            if (joinedLines)
                            {
                                if (StringChecks.EndsWith(line, "*/"))
                                {
                                    int blockCommentStart = CodeText.IndexOfOutsideLiterals(line, "/*",
                                        0, false, true);

                                    if (blockCommentStart > -1)
                                    {
                                        CodeText.ReplaceAt(ref line, line.Length - 2, 2, "");
                                        CodeText.ReplaceAt(ref line, blockCommentStart, 2, "//");
                                    }
                                }

                                LineParser.ExtractComment(ref line, out string joinedComment, true);

                                if (joinedComment.Length > 0)
                                    comment += joinedComment;

                                // With multi-line strings flattened, the marker is added to the
                                // comment so it travels with the line.
                                if (!VerbatimSettings.KeepMultiline)
                                    comment += MultilineStringMarker;
                            }

                            // These rewrites run before held text is prefixed, so they see only
                            // this line's own text.
                            StatementRewriter.Rewrite(ref line);
                            TypeRewriter.Rewrite(ref line);

                            // Held text is joined to this line; a blank line keeps it waiting
                            // instead of ending it. Example: held "int x =" and this line "5;"
                            // give "int x = 5;".
                            if (statementPending)
                            {
                                if (line.Trim().Length == 0)
                                    continue;

                                line = pendingText + " " + line.Trim();
                                statementPending = false;
                                pendingText = "";
                            }

                            // An empty statement right after an opening brace is dropped, keeping
                            // the line's indentation.
                            if (line.Trim() == "{;")
                                line = CodeText.GetIndentation(line) + "{";

                            CodeText.ReplaceOutsideLiterals(ref line, "} ;", "};", true, true, true);
                            // Modifiers are put in one order: "internal protected" becomes
                            // "protected internal" and "protected private" becomes "private
                            // protected", before ReorderModifiers moves access modifiers ahead of
                            // the others.
                            CodeText.ReplaceWords(ref line, CSharpKeywords.Internal + " "
                                + CSharpKeywords.Protected, CSharpKeywords.Protected
                                + " " + CSharpKeywords.Internal, false, false, true);
                            CodeText.ReplaceWords(ref line, CSharpKeywords.Protected
                                + " " + CSharpKeywords.Private, CSharpKeywords.Private + " " + CSharpKeywords.Protected, false, false, true);
                            ReorderModifiers(ref line);
                            CodeText.CollapseWhitespace(ref line);
                            CodeText.ReplaceWords(ref line, CSharpKeywords.This + " [", CSharpKeywords.This + "[", false, false, true);

                            LineParser.NormalizeStatement(ref line);
                            // In snippet mode a line that LineParser.IsRemovable accepts is marked
                            // finished and is written as that call, which takes it by reference,
                            // left it.
                            if (snippetMode && LineParser.IsRemovable(ref line))
                                lineFinished = true;
                            else
                                ConversionNotes.CurrentLine = line;
                        }

                        // A line of only whitespace, or only NUL characters, counts as blank; the
                        // second check also empties the line so no NULs are written.
                        if (!lineFinished && line.Trim().Length == 0)
                        {
                            blankLines++;
                            lineFinished = true;
                        }

                        if (!lineFinished && line.Trim().Trim('\0').Length == 0)
                        {
                            line = "";
                            blankLines++;
                            lineFinished = true;
                        }

                        if (!lineFinished)
                        {
                            // An event field set to an empty anonymous delegate loses its
                            // initializer, cut at the last '=': "public event EventHandler E =
                            // delegate{};" becomes "public event EventHandler E;".
                            if (LineClassifier.IsEventDeclaration(line) && StringChecks.EndsWith(StringChecks.RemoveWhitespace(line), "=delegate{};"))
                            {
                                int equalsIndex = line.LastIndexOf('=');
                                line = line.Substring(0, equalsIndex).TrimEnd() + ";";
                            }

                            string nextLine = "";
                            // nextLine is the trimmed, comment-free text of the next code line;
                            // FindStatementEnd uses it to judge whether this line is complete.
                            int nextLineIndex = LineParser.NextCodeLineIndex(lines, index + 1);

                            if (nextLineIndex > -1)
                            {
                                nextLine = lines[nextLineIndex].Trim();
                                LineParser.ExtractComment(ref nextLine, out string nextComment, true);
                            }

                            // A standalone attribute, other than an assembly or module attribute,
                            // separated from its target by blank or comment lines is prepended to
                            // the target line, and this line then produces no output. If the very
                            // next line is code, nothing is moved and the attribute goes on like
                            // any other line.
                            if (StringChecks.StartsWith(line.TrimStart(), '[') && StringChecks.EndsWith(line.TrimEnd(), ']'))
                            {
                                string attribute = StringChecks.RemoveWhitespace(line.TrimStart());

                                if (!StringChecks.StartsWith(attribute, "[assembly") && !StringChecks.StartsWith(attribute, "[module"))
                                {
                                    bool attached = false;
                                    bool skippedGap = false;

                                    for (int nextIndex = index + 1; nextIndex < lines.Count; nextIndex++)
                                    {
                                        string following = lines[nextIndex].Trim();

                                        if (following.Length == 0 || StringChecks.StartsWith(following, App.SourceComment))
                                            skippedGap = true;
                                        else
                                        {
                                            if (!skippedGap)
                                                break;

                                            // The target keeps its own indentation: "[Obsolete]",
                                            // a blank line, then "    void F()" give "
                                            // [Obsolete] void F()".
                                            lines[nextIndex] = CodeText.GetIndentation(lines[nextIndex]) + line.Trim() + " " + following;
                                            attached = true;
                                            break;
                                        }
                                    }

                                    if (attached)
                                        continue;
                                }
                            }

                            int delegateIndex = -1;

                            // Anonymous methods become lambdas: "x = delegate(int y) { ... }"
                            // becomes "x = (int y) => { ... }", "delegate {" becomes "() => {",
                            // and a trailing delegate whose body brace starts the next code line
                            // becomes "() =>". A declaration like "public delegate void D();" is
                            // left, as the word is followed by neither '(' nor '{'.
                            while ((delegateIndex = CodeText.IndexOfWordOutsideLiterals(line, CSharpKeywords.Delegate,
                                delegateIndex + 1, false, true)) > -1)
                            {
                                if (App.CancelRequested)
                                    return "";

                                int afterDelegate = delegateIndex + CSharpKeywords.Delegate.Length;

                                if (afterDelegate < line.Length)
                                {
                                    char nextChar = CodeText.NextNonSpaceChar(line, afterDelegate);

                                    if (nextChar == '(')
                                    {
                                        int openParen = line.IndexOf('(', afterDelegate);
                                        int closeParen = Brackets.FindClosing(line, openParen, BracketKind.Round);

                                        if (closeParen > -1)
                                        {
                                            // The arrow is inserted before the keyword is removed,
                                            // so closeParen is still a valid index when it is
                                            // used.
                                            line = line.Insert(closeParen + 1, " =>");
                                            line = line.Remove(delegateIndex,
                                                CSharpKeywords.Delegate.Length);
                                        }
                                    }
                                    else if (nextChar == '{')
                                    {
                                        CodeText.ReplaceAt(ref line, delegateIndex,
                                            CSharpKeywords.Delegate.Length, "() =>");
                                    }
                                }
                                else
                                {
                                    int braceLine = LineParser.NextCodeLineIndex(lines, index + 1);

                                    if (braceLine > -1 && StringChecks.StartsWith(lines[braceLine].TrimStart(), '{'))
                                    {
                                        CodeText.ReplaceAt(ref line, delegateIndex,
                                            CSharpKeywords.Delegate.Length, "() =>");
                                    }
                                }
                            }

                            // FindStatementEnd may push or pop blockIndents, join lines, and
                            // rewrite line and nextLineIndex; splitIndex is the last character
                            // that stays on this line, or -1.
                            FindStatementEnd(ref line, nextLine, lines, index, ref nextLineIndex, blockIndents,
                                inInitializer, out bool incomplete, out int splitIndex, out int openBraceIndex);

                            // An unfinished statement on the last line cannot be completed, so it
                            // is commented out with an invalid-syntax note.
                            if (incomplete && index == lines.Count - 1)
                            {
                                ConversionNotes.Add(NoteReason.InvalidSyntax);
                                line = LineParser.CommentOut(line);
                                incomplete = false;
                            }

                            // A line that stops inside an open brace is offered to
                            // Blocks.TryJoinInitializer, which takes the index by reference; when
                            // it succeeds the line is not written in this pass and its comment is
                            // discarded.
                            if (incomplete && openBraceIndex > -1 && Blocks.TryJoinInitializer(line, lines,
                                ref index, openBraceIndex))
                            {
                                if (comment.Length > 0)
                                    comment = "";

                                ConversionNotes.Flush(output);
                                continue;
                            }

                            if (splitIndex > -1)
                            {
                                // A split point at the last character leaves the line unchanged.
                                if (splitIndex < line.Length - 1)
                                {
                                    pendingSplits++;
                                    string remainder = line.Substring(splitIndex + 1).
                                            TrimStart();

                                    // A "while (...);" line that would leave only ";" behind is
                                    // kept whole and the pending split undone.
                                    if (remainder.TrimEnd() == ";" && CodeText.StartsWithWord(line.TrimStart(), CSharpKeywords.While, false, true))
                                        pendingSplits--;
                                    else
                                    {
                                        line = line.Substring(0, splitIndex + 1).TrimEnd();

                                        // The remainder's indentation is chosen in order: one
                                        // starting with '}' takes the recorded block indentation;
                                        // after a '{' it goes one unit deeper; one that starts
                                        // with '{' or follows '}' or ';' keeps the line's
                                        // indentation; case, default and else are outdented one
                                        // unit; after "case ...:" or "default..." it goes deeper.
                                        // Example: "if (a) b();" splits into "if (a)" and "b();",
                                        // which reaches the final branch and is indented one unit.
                                        bool indentRemainder;
                                        bool outdentRemainder = false;
                                        bool closesBlock = false;

                                        if (StringChecks.StartsWith(remainder, '}'))
                                        {
                                            closesBlock = true;
                                            indentRemainder = false;
                                        }
                                        else if (StringChecks.EndsWith(line, '{'))
                                            indentRemainder = true;
                                        else if (StringChecks.StartsWith(remainder, '{'))
                                            indentRemainder = false;
                                        else if (StringChecks.EndsWith(line, '}'))
                                            indentRemainder = false;
                                        else if (StringChecks.StartsWith(remainder.TrimStart(),
                                                CSharpKeywords.Case + " ") || StringChecks.StartsWith(
                                                remainder.TrimStart(), CSharpKeywords.Default + ":"))
                                        {
                                            outdentRemainder = true;
                                            indentRemainder = false;
                                        }
                                        else if (StringChecks.StartsWith(remainder.TrimStart(),
                                                CSharpKeywords.Else + " ") || remainder.Trim() == CSharpKeywords.Else)
                                        {
                                            outdentRemainder = true;
                                            indentRemainder = false;
                                        }
                                        else if (StringChecks.EndsWith(line, ';'))
                                            indentRemainder = false;
                                        else if (StringChecks.EndsWith(line, ':'))
                                        {
                                            if (StringChecks.StartsWith(line.TrimStart(),
                                                CSharpKeywords.Case + " ") || StringChecks.StartsWith(line.TrimStart(),
                                                CSharpKeywords.Default))
                                                indentRemainder = true;
                                            else
                                                indentRemainder = false;
                                        }
                                        else
                                            indentRemainder = true;

                                        // A remainder that would keep the indentation is outdented
                                        // when the previous line is a braceless control statement,
                                        // since only this line's first statement belongs to it:
                                        // after "if (a)", the line "b(); c();" puts "c();" one
                                        // unit further left.
                                        if (!indentRemainder && !outdentRemainder && index > 0
                                            && LineClassifier.IsBracelessControlStatement(lines[index - 1]))
                                            outdentRemainder = true;

                                        // The comment goes with the last part of the statement,
                                        // written with the source marker because the remainder
                                        // passes through ExtractComment again on its turn.
                                        if (comment.Length > 0)
                                        {
                                            remainder += " " + App.SourceComment + comment;
                                            comment = "";
                                        }

                                        if (closesBlock && blockIndents.Count > 0)
                                            lines.Insert(index + 1, blockIndents.Peek() + remainder);
                                        else if (outdentRemainder)
                                        {
                                            // Removes one unit of indentation, or all of it when
                                            // there is no more than one unit.
                                            string outdentedIndent = CodeText.GetIndentation(line);

                                            if (outdentedIndent.Length > Indentation.Unit.Length)
                                                CodeText.RemoveLeading(ref outdentedIndent, Indentation.Unit.Length);
                                            else
                                                outdentedIndent = "";

                                            lines.Insert(index + 1, outdentedIndent + remainder);
                                        }
                                        else
                                            lines.Insert(index + 1, CodeText.GetIndentation(line) + (indentRemainder ? Indentation.Unit : "") + remainder);
                                    }
                                }
                            }
                            else if (lines.Count > index + 1 && nextLine.Length > 0)
                            {
                                if (incomplete)
                                {
                                    bool endsWithAttribute = false;
                                    bool interrupted = false;

                                    // Something sits between this line and the next code line; if
                                    // it is a conditional preprocessor directive, the statement
                                    // cannot be joined across it.
                                    if (nextLineIndex > index + 1)
                                    {
                                        int directiveIndex = LineParser.NextNonBlankLineIndex(lines, index + 1);
                                        string directive = StringChecks.RemoveWhitespace(lines[directiveIndex]);

                                        if (StringChecks.StartsWith(directive, '#'))
                                        {
                                            if (StringChecks.StartsWith(directive, "#if") || StringChecks.StartsWith(directive, "#elif")
                                                || StringChecks.StartsWith(directive, "#else") || StringChecks.StartsWith(directive, "#endif"))
                                            {
                                                // An attribute line ending at its closing ']' is
                                                // neither held nor marked interrupted; it is written
                                                // as it is, without a note.
                                                if (StringChecks.StartsWith(line.TrimStart(), '['))
                                                {
                                                    int openBracket = line.IndexOf('[');
                                                    int closeBracket = Brackets.FindClosing(line, openBracket, BracketKind.Square);

                                                    if (closeBracket == line.Length - 1)
                                                        endsWithAttribute = true;
                                                }

                                                if (!endsWithAttribute)
                                                {
                                                    // Any other line is written as it is, with a note
                                                    // that a directive interrupts the statement, and any
                                                    // held text is cleared.
                                                    ConversionNotes.Add(NoteReason.StatementInterruptedByPreprocessor);
                                                    interrupted = true;
                                                    statementPending = false;
                                                    pendingText = "";
                                                }
                                            }
                                        }
                                    }

                                    if (!endsWithAttribute && !interrupted)
                                    {
                                        // The line is held to be written as part of the next code
                                        // line; its comment is discarded and the notes gathered so
                                        // far are flushed.
                                        statementPending = true;
                                        pendingText = line;

                                        if (comment.Length > 0)
                                            comment = "";

                                        ConversionNotes.Flush(output);
                                        continue;
                                    }
                                }
                                else
                                {
                                    // A complete line clears any held text.
                                    statementPending = false;
                                    pendingText = "";
                                }
                            }

                            LineParser.PrepareLine(ref line);

                            // A line containing the word switch that Blocks.IsFollowedByBlock
                            // reports as followed by a block is commented out together with that
                            // block, with the switch-expression note.
                            if (CodeText.ContainsWord(line, CSharpKeywords.Switch, false, true) && Blocks.IsFollowedByBlock(line,
                                lines, index, out int blockLine))
                            {
                                line = LineParser.CommentOut(line);

                                int braceIndex = lines[blockLine].IndexOf('{');

                                // Text after the block's '{' is first moved onto a new line one
                                // unit deeper, leaving the brace alone on its line.
                                if (braceIndex + 1 < lines[blockLine].Length)
                                {
                                    string blockIndent = CodeText.GetIndentation(lines[blockLine]);

                                    lines.Insert(blockLine + 1, blockIndent + Indentation.Unit
                                        + lines[blockLine].Substring(braceIndex + 1));

                                    lines[blockLine] = blockIndent + lines[blockLine].Substring(0,
                                        braceIndex + 1).TrimStart();
                                }

                                Blocks.CommentOutBlock(lines, index);
                                ConversionNotes.Add(NoteReason.SwitchExpressionNotConverted);
                                lineFinished = true;
                            }
                            else
                            {
                                // inInitializer follows an initializer block from its start line
                                // to a line that is only "}" or "};", and tells FindStatementEnd
                                // how to treat lines inside it.
                                if (inInitializer)
                                {
                                    if (line.Trim() == "}" || line.Trim() == "};")
                                        inInitializer = false;
                                }
                                else if (LineClassifier.IsInitializerStart(line) && Blocks.IsFollowedByBlock(line, lines, index))
                                {
                                    inInitializer = true;
                                }

                                // A constructor initializer ": base(...)" or ": this(...)" is
                                // taken off the declaration and becomes the first statement of the
                                // body.
                                MoveConstructorInitializer(ref line, lines, index, ref insertIndex, CSharpKeywords.Base);
                                MoveConstructorInitializer(ref line, lines, index, ref insertIndex, CSharpKeywords.This);

                                ConversionNotes.CurrentLine = line;
                            }
                        }
                    }

                    if (!lineFinished)
                    {
                        int bracketIndex = -1;

                        // Attribute targets are dropped, so "[method: Foo]" becomes "[Foo]";
                        // assembly and module targets are not in the list and stay.
                        while ((bracketIndex = CodeText.IndexOfOutsideLiterals(line, '[', bracketIndex + 1)) > -1)
                        {
                            if (App.CancelRequested)
                                return "";

                            if (bracketIndex + 1 == line.Length)
                                break;

                            string afterBracket = line.Substring(bracketIndex + 1).TrimStart();

                            if (StringChecks.StartsWith(afterBracket, "property:") || StringChecks.StartsWith(afterBracket,
                                "method:") || StringChecks.StartsWith(afterBracket, "type:") || StringChecks.StartsWith(afterBracket, "field:") ||
                                StringChecks.StartsWith(afterBracket, "event:"))
                            {
                                int colonIndex = line.IndexOf(':', bracketIndex + 1);
                                line = line.Substring(0, bracketIndex + 1) + line.Substring(colonIndex + 1).TrimStart();
                            }
                        }

                        // A line that is only a brace skips all remaining rewrites.
                        if (line.Trim() != "{" && line.Trim() != "}")
                        {
                            if (StringChecks.StartsWith(line.TrimStart(), '#'))
                            {
                                LineParser.ExtractComment(ref line, out comment, true);

                                // Region and conditional directives may be handled in full by
                                // Directives, and the line then produces no output here; a
                                // directive left empty once its comment is removed is dropped too.
                                Directives.HandleRegion(line, lines, index, out bool handled);

                                if (handled)
                                    continue;

                                Directives.HandleConditional(line, lines, index, out handled);

                                if (handled)
                                    continue;

                                CommentHandler.RemoveComment(ref line);

                                if (line.Length == 0)
                                    continue;

                                // The main pass reads directives in their VB spelling.
                                _g1561.ConvertDirectiveText(ref line);
                            }
                            else
                            {
                                // ExpandExpressionBodies may write the declaration and '{'
                                // straight to output and leave only the body in line, so the
                                // rewrites below work on the body.
                                ExpandExpressionBodies(ref line, output, lines,
                                    index, ref insertIndex);

                                ConvertDictionaryInitializers(ref line);
                                EscapeKeywordIdentifiers(ref line);
                                Blocks.ConvertEmbeddedBlocks(ref line, lines, ref insertIndex);

                                // Spacing around comparisons is normalised, and the order matters:
                                // for "a ==true" the first rule gives "a  == true" and the second
                                // closes the double space to "a == true". The character checks
                                // skip this work on lines that cannot match.
                                if (line.IndexOf('=') > -1)
                                {
                                    CodeText.ReplaceOutsideLiterals(ref line, "==true", " == true", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "  == true", " == true", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, " ==true", " == true", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "!=true", " != true", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "  != true", " != true", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, " !=true", " != true", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "==false", " == false", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "  == false", " == false", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, " ==false", " == false", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "!=false", " != false", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "  != false", " != false", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, " !=false", " != false", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "==null", " == null", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "  == null", " == null", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, " ==null", " == null", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "!=null", " != null", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "  != null", " != null", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, " !=null", " != null", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Count==0", "Count == 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Count ==0", "Count == 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Count== 0", "Count == 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Count!=0", "Count != 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Count !=0", "Count != 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Count!= 0", "Count != 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Length==0", "Length == 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Length ==0", "Length == 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Length== 0", "Length == 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Length!=0", "Length != 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Length !=0", "Length != 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Length!= 0", "Length != 0", true, true, true);
                                }

                                if (line.IndexOf('>') > -1)
                                {
                                    CodeText.ReplaceOutsideLiterals(ref line, "Count>0", "Count > 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Count >0", "Count > 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Count> 0", "Count > 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Length>0", "Length > 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Length >0", "Length > 0", true, true, true);
                                    CodeText.ReplaceOutsideLiterals(ref line, "Length> 0", "Length > 0", true, true, true);
                                }

                                // A trailing comment exposed by the rewrites is added to the
                                // line's comment.
                                CommentHandler.SeparateComment(ref line, out string trailingComment);

                                if (trailingComment.Length > 0)
                                    comment += trailingComment;

                                if (StringChecks.IndexOf(line, CSharpKeywords.Operator) > -1)
                                {
                                    foreach (string symbol in OperatorSymbols)
                                    {
                                        CodeText.ReplaceOutsideLiterals(ref line, CSharpKeywords.Operator
                                            + symbol, CSharpKeywords.Operator + " " + symbol, false, false, true);
                                    }
                                }

                                // Nullable shorthand is handled first; it passes over "?." and
                                // most "?[", which ConvertNullConditionals then wraps.
                                ConvertNullableShorthand(ref line);
                                ConvertNullConditionals(ref line);

                                CommentHandler.ConvertInlineComments(ref line);

                                // A space before the final ';' is removed unless the line is only
                                // ';'.
                                if (StringChecks.EndsWith(line, " ;") && line.Trim() != ";")
                                    line = line.Substring(0, line.Length - 2) + ";";
                            }
                        }
                    }
                }

                // Notes gathered for this line go to output ahead of it, and the first line is
                // written without a leading newline.
                ConversionNotes.Flush(output);

                if (output.Length == 0)
                    output.Append(line);
                else
                    output.Append(CodeText.NewLine + line);

                // The comment taken off earlier is written back after the line with the target
                // comment marker.
                if (comment.Length > 0)
                {
                    output.Append(" " + App.TargetComment + comment);
                    comment = "";
                }
            }
            catch
            {
                // Any exception while handling a line leaves a to-do note, and the text last saved
                // in ConversionNotes.CurrentLine is written, which may predate some rewrites; the
                // loop then goes on with the next line.
                ConversionNotes.LineConverted = false;
                ConversionNotes.Insert(output, NoteKind.ToDo, "The following line could not be converted:");
                output.Append(CodeText.NewLine + ConversionNotes.CurrentLine);
            }
        }

        // Counted from the final list, which includes inserted lines and lines set to "ignore".
        codeLineCount = lines.Count - (blankLines + commentLines);

        ConversionLog.RecordTiming(sourceName, Environment.TickCount - startTicks, "CP");

        return output.ToString();
    }

    /// <summary>
    /// Rewrites index initializers of the listed dictionary types into collection-initializer
    /// entries: "new Dictionary&lt;string, int&gt; { ["a"] = 1, ["b"] = 2 }" gets "{ "a", 1 }, {
    /// "b", 2 }" between its braces, with no space kept next to the outer braces. Each "new
    /// Type&lt;...&gt;" is followed, through an optional argument list, to its '{'; an unclosed
    /// angle, parenthesis or brace ends the whole method, and an occurrence without a brace is
    /// passed over.
    /// </summary>
    private static void ConvertDictionaryInitializers(ref string line)
    {
        // A rewrite needs a '<', a '[' and a '{' somewhere on the line, so lines lacking one
        // return at once.
        if (line.IndexOf('<') == -1 || line.IndexOf('[') == -1 || line.IndexOf('{') == -1)
            return;

        foreach (string typeName in DictionaryTypes)
        {
            int newIndex = -1;

            while ((newIndex = CodeText.IndexOfWordOutsideLiterals(line, CSharpKeywords.New + " " + typeName,
                newIndex + 1, false, true)) > -1)
            {
                if (App.CancelRequested)
                    return;

                int afterType = newIndex + CSharpKeywords.New.Length + 1 + typeName.Length;

                if (afterType < line.Length && CodeText.NextNonSpaceChar(line, afterType) == '<')
                {
                    int openAngle = line.IndexOf('<', newIndex);
                    int closeAngle = Brackets.FindClosingAngle(line, openAngle);

                    if (closeAngle == -1)
                        return;

                    // A line that ends at the closing '>' has no initializer, and the method
                    // stops.
                    if (closeAngle + 1 == line.Length)
                        return;

                    int openBrace = -1;

                    if (CodeText.NextNonSpaceChar(line, closeAngle + 1) == '(')
                    {
                        int openParen = line.IndexOf('(', closeAngle + 1);
                        int closeParen = Brackets.FindClosing(line, openParen, BracketKind.Round);

                        if (closeParen == -1)
                            return;

                        if (closeParen + 1 >= line.Length || CodeText.NextNonSpaceChar(line, closeParen + 1) != '{')
                            continue;

                        openBrace = line.IndexOf('{', closeParen + 1);
                    }
                    else
                    {
                        if (CodeText.NextNonSpaceChar(line, closeAngle + 1) != '{')
                            continue;

                        openBrace = line.IndexOf('{', closeAngle + 1);
                    }

                    int closeBrace = Brackets.FindClosing(line, openBrace, BracketKind.Curly);

                    if (closeBrace == -1)
                        return;

                    string contents = Brackets.GetContents(line, openBrace,
                        closeBrace).Trim();

                    if (contents.Length > 0)
                    {
                        // Entries are split at commas outside brackets, so "[k(1, 2)] = v" stays
                        // one entry.
                        string[] entries = CodeText.SplitOutsideBrackets(contents, ',');

                        string converted = "";
                        bool changed = false;

                        for (int entryIndex = 0; entryIndex < entries.Length; entryIndex++)
                        {
                            if (entryIndex > 0)
                                converted += ", ";

                            string entry = entries[entryIndex].Trim();

                            // Only entries shaped "[key] = value" change; others, such as one
                            // already written "{ key, value }", are copied as they are.
                            if (StringChecks.StartsWith(entry, '['))
                            {
                                int closeBracket = Brackets.FindClosing(entry, 0, BracketKind.Square);

                                if (closeBracket > -1)
                                {
                                    if (CodeText.NextNonSpaceChar(entry, closeBracket + 1) == '=')
                                    {
                                        int equalsIndex = entry.IndexOf('=', closeBracket + 1);
                                        changed = true;

                                        string key = Brackets.GetContents(entry, 0, closeBracket).Trim();
                                        string value = entry.Substring(equalsIndex + 1).TrimStart();

                                        converted += "{ " + key + ", " + value + " }";
                                    }
                                    else
                                        converted += entry;
                                }
                                else
                                    converted += entry;
                            }
                            else
                                converted += entry;
                        }

                        // The brace contents are replaced only if some entry changed, so the line
                        // is otherwise left untouched.
                        if (changed)
                        {
                            CodeText.ReplaceAt(ref line, openBrace + 1,
                                closeBrace - openBrace - 1, converted);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns a member written with "=&gt;" into block form. The declaration and '{' are appended
    /// straight to output, line is left holding the indented body, and the closing '}' is inserted
    /// as the next line through insertIndex, so Process writes declaration, brace, body and brace
    /// in order. Members with a parameter list take the first branch; properties and accessors
    /// without parentheses take the second.
    /// </summary>
    private static void ExpandExpressionBodies(ref string line, StringBuilder output, List<string> lines, int index, ref int insertIndex)
    {
        // The arrow must be found at index 2 or later; a missing arrow gives -1 and nothing
        // changes.
        int arrowIndex = CodeText.IndexOfWordOutsideLiterals(line, "=>", 0, false, true);

        if (arrowIndex - 1 > 0)
        {
            int closeParen = line.LastIndexOf(')', arrowIndex - 1);

            // A ')' right before the arrow, or a ')' followed by a where clause, marks a method,
            // constructor or operator body with a parameter list.
            if (CodeText.PreviousNonSpaceChar(line, arrowIndex - 1) == ')' || (closeParen > -1
                && StringChecks.StartsWith(line.Substring(closeParen + 1).TrimStart(), CSharpKeywords.Where)))
            {
                int openParen = Brackets.FindOpening(line, closeParen, BracketKind.Round);

                if (openParen > 0)
                {
                    char beforeParen = CodeText.PreviousNonSpaceChar(line, openParen - 1);

                    // The text before '(' must end in an identifier character or '>' (a generic
                    // method), or the line must be an operator declaration; "return (...) =>" and
                    // an async lambda are excluded. Example: "int Add(int a, int b) => a + b;"
                    // gives "int Add(int a, int b)", "{", "return a + b;" one unit deeper, and
                    // "}"; a member that LineClassifier.ReturnsValue rejects gets no return.
                    if ((Identifiers.IsIdentifierChar(beforeParen) || beforeParen == '>' || LineClassifier.IsOperatorDeclaration(line)) && line.Substring(0, openParen).Trim() != CSharpKeywords.Return &&
                        !StringChecks.EndsWith(line.Substring(0, openParen).TrimEnd(), "async"))
                    {
                        string body = line.Substring(arrowIndex + "=>".Length);
                        string declaration = line.Substring(0, arrowIndex).TrimEnd();

                        string indent = CodeText.GetIndentation(line);

                        bool isOperator = LineClassifier.IsOperatorDeclaration(declaration);
                        bool returnsValue = !isOperator && LineClassifier.ReturnsValue(declaration);

                        CommentHandler.SeparateComment(ref declaration, out string declarationComment);

                        output.Append(CodeText.NewLine + declaration);
                        output.Append(CodeText.NewLine + indent + "{");

                        if (returnsValue || isOperator)
                            line = indent + Indentation.Unit + CSharpKeywords.Return + " " + body.TrimStart();
                        else
                            line = indent + Indentation.Unit + body.TrimStart();

                        insertIndex++;
                        lines.Insert(insertIndex, indent + "}");

                        return;
                    }
                }

                // A parenthesised arrow that fails these tests is left as it is.
                return;
            }
            else
            {
                string declaration = line.Substring(0, arrowIndex).TrimEnd();

                // A declaration containing '=' or '(' before the arrow is an assignment or a
                // lambda, not a property or accessor; so is a returned lambda ("return x => ...").
                if (!declaration.Contains('=') && !declaration.Contains('(') && !CodeText.StartsWithWord(declaration.TrimStart(), CSharpKeywords.Return, false, true))
                {
                    string body = line.Substring(arrowIndex + "=>".Length);
                    string indent = CodeText.GetIndentation(line);
                    string declarationComment;

                    CommentHandler.SeparateComment(ref declaration, out declarationComment);

                    // Accessors: a get body gets a return, while set, add and remove bodies stay
                    // statements; "get => x;" becomes "get", "{", "return x;" one unit deeper, and
                    // "}".
                    if (CodeText.ContainsWord(declaration, CSharpKeywords.Get, false, true))
                    {
                        output.Append(CodeText.NewLine + declaration);
                        output.Append(CodeText.NewLine + indent + "{");

                        line = indent + Indentation.Unit + CSharpKeywords.Return + " " + body.TrimStart();
                        insertIndex++;
                        lines.Insert(insertIndex, indent + "}");

                        return;
                    }

                    if (CodeText.ContainsWord(declaration, CSharpKeywords.Set, false, true))
                    {
                        output.Append(CodeText.NewLine + declaration);
                        output.Append(CodeText.NewLine + indent + "{");

                        line = indent + Indentation.Unit + body.TrimStart();
                        insertIndex++;
                        lines.Insert(insertIndex, indent + "}");

                        return;
                    }

                    if (CodeText.ContainsWord(declaration, CSharpKeywords.Add, false, true) || CodeText.ContainsWord(declaration, CSharpKeywords.Remove, false, true))
                    {
                        output.Append(CodeText.NewLine + declaration);
                        output.Append(CodeText.NewLine + indent + "{");

                        line = indent + Indentation.Unit + body.TrimStart();
                        insertIndex++;
                        lines.Insert(insertIndex, indent + "}");

                        return;
                    }

                    // A remaining declaration that classifies as a field once ';' is added is an
                    // expression-bodied property: "public int X => x;" becomes "public int X",
                    // "{", "get", "{", "return x;", "}", "}", the two closing braces inserted in
                    // that order after the body.
                    if (LineClassifier.Classify(declaration + ";", Blocks.IsFollowedByBlock(line, lines, index), "") == LineKind.FieldDeclaration)
                    {
                        output.Append(CodeText.NewLine + declaration);
                        output.Append(CodeText.NewLine + indent + "{");
                        output.Append(CodeText.NewLine + indent + Indentation.Unit + CSharpKeywords.Get);
                        output.Append(CodeText.NewLine + indent + Indentation.Unit + "{");

                        line = indent + Indentation.Unit + Indentation.Unit + CSharpKeywords.Return + " " + body.TrimStart();

                        insertIndex++;
                        lines.Insert(insertIndex, indent + Indentation.Unit + "}");

                        insertIndex++;
                        lines.Insert(insertIndex, indent + "}");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prefixes '@' to VB keywords found outside literals. The first set is escaped unless a
    /// context rule shows a C# accessor, a query clause or an exempt name; for the type keyword set
    /// see the second loop. After each insert the index moves one on, so the next search starts
    /// inside the escaped word, not at its start again.
    /// </summary>
    private static void EscapeKeywordIdentifiers(ref string line)
    {
        foreach (string keyword in KeywordsToEscape)
        {
            int keywordIndex = -1;

            while ((keywordIndex = CodeText.IndexOfOutsideLiterals(line, keyword, keywordIndex + 1, false, false)) > -1)
            {
                if (App.CancelRequested)
                    return;

                string word = line.Substring(keywordIndex, keyword.Length);

                // Boolean, Single and Module are never escaped from this set.
                if (word != "Boolean" && word != "Single" && word != "Module")
                {
                    // get and set stay unescaped as accessors when alone on the line with or
                    // without ';', after an attribute, before "=>", or after an access modifier
                    // when no '(' follows, as in "private set;"; other uses fall through to
                    // escaping.
                    if (word == "get" || word == "set")
                    {
                        if (line.Trim() == keyword || StringChecks.RemoveWhitespace(line) == keyword + ";"
                            || (StringChecks.StartsWith(line.TrimStart(), '[') && StringChecks.EndsWith(StringChecks.RemoveWhitespace(line), "]" + keyword))
                            || (StringChecks.StartsWith(line.TrimStart(), '[') && StringChecks.EndsWith(StringChecks.RemoveWhitespace(line), "]" + keyword + ";")))
                            continue;

                        // Inside an accessor list such as "{ get; set; }" they are accessors too.
                        char beforeKeyword = StringFunctions.PreviousNonWhiteChar(line, keywordIndex - 1);
                        if (beforeKeyword == '{' || beforeKeyword == ';' || beforeKeyword == '}')
                            continue;

                        int afterKeyword = keywordIndex + keyword.Length;

                        if (afterKeyword < line.Length)
                        {
                            string rest = line.Substring(afterKeyword).TrimStart();

                            if (StringChecks.StartsWith(rest, "=>"))
                                continue;
                        }

                        if (keywordIndex > 0)
                        {
                            if (afterKeyword >= line.Length || CodeText.NextNonSpaceChar(line, afterKeyword) != '(')
                            {
                                string previousWord = Identifiers.GetLastIdentifier(line.Substring(0, keywordIndex));

                                if (previousWord.Length > 0)
                                {
                                    bool isAccessor = false;

                                    foreach (string modifier in AccessModifiers)
                                    {
                                        if (previousWord == modifier)
                                        {
                                            isAccessor = true;
                                            break;
                                        }
                                    }

                                    if (isAccessor)
                                        continue;
                                }
                            }
                        }
                    }

                    // from, select, on and let are escaped only when the next character shows a
                    // name: "from = 1;" becomes "@from = 1;" while "from x in items" is left. A
                    // following '+' or '-' counts unless it starts "++" or "--", and a word at the
                    // end of the line is left.
                    if (word == "from" || word == "select"
                        || word == "on" || word == "let")
                    {
                        if (keywordIndex + keyword.Length >= line.Length)
                            continue;

                        string following = line.Substring(keywordIndex + keyword.Length).TrimStart();
                        char nextChar = CodeText.NextNonSpaceChar(line, keywordIndex + keyword.Length);
                        bool usedAsIdentifier;

                        switch (nextChar)
                        {
                            case '!':
                            case '%':
                            case '&':
                            case ')':
                            case '*':
                            case ',':
                            case '.':
                            case '/':
                            case ':':
                            case ';':
                            case '<':
                            case '=':
                            case '>':
                            case '?':
                            case '[':
                            case ']':
                            case '^':
                            case '{':
                            case '|':
                            case '}':
                            case '~':
                                usedAsIdentifier = true;
                                break;
                            case '+':
                                usedAsIdentifier = !StringChecks.StartsWith(following, "++");
                                break;
                            case '-':
                                usedAsIdentifier = !StringChecks.StartsWith(following, "--");
                                break;
                            default:
                                usedAsIdentifier = false;
                                break;
                        }

                        if (!usedAsIdentifier)
                            continue;
                    }

                    // global and partial are never escaped; Optional is left when used as an
                    // attribute or qualified by System.Runtime.InteropServices., and GetType is
                    // left.
                    if (word == "global" || word == "partial")
                    {
                    }
                    else if (word == "Optional" && keywordIndex > 0 && (CodeText.PreviousNonSpaceChar(line, keywordIndex - 1) == '[' || StringChecks.EndsWith(line.Substring(0, keywordIndex), "System.Runtime.InteropServices.")))
                    {
                    }
                    else if (word == "GetType")
                    {
                    }
                    else
                    {
                        CodeText.ReplaceAt(ref line, keywordIndex, keyword.Length, "@" + word);
                        keywordIndex++;
                    }
                }
            }
        }

        foreach (string typeKeyword in TypeKeywordsToEscape)
        {
            int keywordIndex = -1;

            while ((keywordIndex = CodeText.IndexOfOutsideLiterals(line, typeKeyword, keywordIndex + 1,
                false, false)) > -1)
            {
                if (App.CancelRequested)
                    return;

                string word = line.Substring(keywordIndex, typeKeyword.Length);

                // A type keyword is escaped only where the matched text differs from the keyword's
                // own spelling and is not one of the listed framework type names.
                if (word != typeKeyword && word != "String" && word != "Double"
                    && word != "Char" && word != "Byte" && word != "SByte" && word != "Object"
                    && word != "Decimal" && word != "Delegate" && word != "Enum")
                {
                    CodeText.ReplaceAt(ref line, keywordIndex, typeKeyword.Length, "@" +
                        word);
                    keywordIndex++;
                }
            }
        }
    }

    /// <summary>
    /// Wraps each null-conditional access ("?." or "?[") outside literals in the marker call shown
    /// below. The chain's end comes from FindNullConditionalEnd, the target is the expression
    /// before '?', the '?' is dropped and target-through-end is replaced. A '?' at the end of the
    /// line or a target that cannot be found ends the method. A later '?' in the same chain stays
    /// in the access text and is met again by the loop, so it is wrapped in turn.
    /// </summary>
    private static void ConvertNullConditionals(ref string line)
    {
        int questionIndex = -1;

        while ((questionIndex = CodeText.IndexOfOutsideLiterals(line, '?', questionIndex + 1)) > -1)
        {
            if (App.CancelRequested)
                return;

            if (questionIndex + 1 > line.Length - 1)
                return;

            if (line[questionIndex + 1] == '.' || line[questionIndex + 1] == '[')
            {
                int accessEnd = FindNullConditionalEnd(line, questionIndex);

                if (accessEnd > -1)
                {
                    string target = LineParser.GetExpressionBefore(line, questionIndex,
                        ExpressionScan.None);

                    if (target.Length == 0)
                        return;

                    // targetStart is the last place the target text occurs before the '?'.
                    int targetStart = StringChecks.LastIndexOf(line, target, questionIndex);

                    // Removing the '?' shifts the end of the access one place left, hence the
                    // decrement.
                    line = line.Remove(questionIndex, 1);
                    accessEnd--;
                    int accessLength = 1 + accessEnd - targetStart;
                    string access = line.Substring(targetStart, accessLength);

                    // The access is wrapped as SpecialIfOperator(target Is Nothing, Nothing,
                    // access). For "a?.b", the target is "a", removing the '?' gives "a.b", and
                    // the line becomes "DorbevoTempSpecialIfOperator(a Is Nothing, Nothing, a.b)".
                    CodeText.ReplaceAt(ref line, targetStart, accessLength, "DorbevoTempSpecialIfOperator("
                        + target + " Is Nothing, Nothing, " + access + ")");
                }
            }
        }
    }

    /// <summary>
    /// Returns the index of the last character of the access chain that starts at the '?' at
    /// questionIndex. It walks ".member" with optional generic arguments and call parentheses,
    /// "[...]" indexers and further single '?', keeping in lastEnd the end of the last complete
    /// part; an unmatched bracket or empty member falls back to lastEnd. Example: in "var n =
    /// a?.b;" ('?' at 9) member "b" ends at 10 + 1 = 11, ';' stops the walk, and 11 is returned.
    /// </summary>
    private static int FindNullConditionalEnd(string line, int questionIndex)
    {
        int end = questionIndex;
        int lastEnd = questionIndex;

        char nextChar = CodeText.NextNonSpaceChar(line, questionIndex + 1);

        while (true)
        {
            if (App.CancelRequested)
                return end;

            if (nextChar == '.')
            {
                int dotIndex = line.IndexOf(nextChar, end + 1);
                // member is the first word after the dot; none means the dot starts no member
                // access and the chain ends at lastEnd.
                string member = Identifiers.GetFirstWord(line.Substring(dotIndex + 1));

                if (member.Length == 0)
                {
                    end = lastEnd;
                    break;
                }

                end = dotIndex + member.Length;

                if (end == line.Length - 1)
                    return end;

                lastEnd = end;

                nextChar = CodeText.NextNonSpaceChar(line, end + 1);

                // Generic arguments and then call parentheses may follow the member; each moves
                // end to its closing character, and reaching the last character of the line
                // returns at once.
                if (nextChar == '<')
                {
                    int openAngle = line.IndexOf(nextChar, end + 1);
                    int closeAngle = Brackets.FindClosingAngle(line, openAngle);

                    if (closeAngle == -1)
                        break;

                    end = closeAngle;

                    if (end == line.Length - 1)
                        return end;

                    lastEnd = closeAngle;

                    nextChar = CodeText.NextNonSpaceChar(line, closeAngle + 1);
                }

                if (nextChar == '(')
                {
                    int openParen = line.IndexOf(nextChar, end + 1);
                    int closeParen = Brackets.FindClosing(line, openParen, BracketKind.Round);

                    if (closeParen == -1)
                        break;

                    end = closeParen;

                    if (end == line.Length - 1)
                        return end;

                    lastEnd = closeParen;

                    nextChar = CodeText.NextNonSpaceChar(line, closeParen + 1);
                }
            }
            else if (nextChar == '[')
            {
                int openBracket = line.IndexOf(nextChar, end + 1);
                int closeBracket = Brackets.FindClosing(line, openBracket, BracketKind.Square);

                if (closeBracket == -1)
                    break;

                end = closeBracket;

                if (end == line.Length - 1)
                    return end;

                lastEnd = closeBracket;

                nextChar = CodeText.NextNonSpaceChar(line, closeBracket + 1);
            }
            else if (nextChar == '?' && !StringChecks.StartsWith(line.Substring(end + 1).TrimStart(), "??"))
            {
                // A '?' that starts "??" is a null-coalescing operator and ends the chain; a
                // single '?' is taken as part of it.
                end = line.IndexOf(nextChar, end + 1);

                if (end == line.Length - 1)
                    return end;

                lastEnd = end;

                nextChar = CodeText.NextNonSpaceChar(line, end + 1);
            }
            else
                break;
        }

        end = lastEnd;

        return end;
    }

    /// <summary>
    /// Rewrites nullable type shorthand: "int? x" becomes "Nullable&lt;int&gt; x" and
    /// "List&lt;int&gt;? y" becomes "Nullable&lt;List&lt;int&gt;&gt; y". A '?' is passed over when
    /// it starts "??", precedes '.', starts an index "?[...]" after a target not starting with
    /// yield, or is a conditional operator. Otherwise the '?' becomes '&gt;' and "Nullable&lt;"
    /// goes in at the type's start; the later position is edited first, so typeStart, which lies
    /// before it, stays valid.
    /// </summary>
    private static void ConvertNullableShorthand(ref string line)
    {
        int questionIndex = -1;

        while ((questionIndex = CodeText.IndexOfOutsideLiterals(line, '?', questionIndex + 1)) > -1)
        {
            if (App.CancelRequested)
                return;

            if (questionIndex + 1 < line.Length)
            {
                // questionIndex moves past both characters so the second '?' of "??" is not tested
                // on its own.
                if (line[questionIndex + 1] == '?')
                {
                    questionIndex++;
                    continue;
                }

                if (line[questionIndex + 1] == '.')
                    continue;

                // An array such as "int?[]" or "int?[,]" is not an index and falls through, giving
                // "Nullable<int>[]".
                if (line[questionIndex + 1] == '[' && questionIndex + 2 < line.Length)
                {
                    char afterBracket = CodeText.NextNonSpaceChar(line, questionIndex + 2);

                    if (afterBracket != ']' && afterBracket != ',')
                    {
                        string target = LineParser.GetExpressionBefore(line, questionIndex, ExpressionScan.None).Trim();

                        if (target.Length > 0 && !CodeText.StartsWithWord(
                            target, CSharpKeywords.Yield, false, true))
                        {
                            continue;
                        }
                    }
                }
            }

            // A later ':' at the same parenthesis level as the '?' (inside parentheses exactly
            // when the '?' is) points to a conditional; it is treated as one if whitespace
            // precedes the '?' or LineParser.IsConditionalOperator agrees, so "a ? b : c" is left.
            int colonIndex = CodeText.IndexOfOutsideLiterals(line, ":", questionIndex, true, true);

            if (colonIndex > -1)
            {
                bool insideParentheses = Brackets.IsInside(line, questionIndex, BracketKind.Round);

                while (insideParentheses != Brackets.IsInside(line, colonIndex,
                    BracketKind.Round))
                {
                    colonIndex = CodeText.IndexOfOutsideLiterals(line, ":", colonIndex + 1, true,
                        true);

                    if (colonIndex == -1)
                        break;
                }

                if (colonIndex > -1 && ((questionIndex - 1 > -1 && char.IsWhiteSpace(line[questionIndex - 1]))
                    || LineParser.IsConditionalOperator(line, questionIndex)))
                {
                    continue;
                }
            }

            // After a generic type the name before its '<' starts the type, so the whole
            // "List<int>" is wrapped.
            if (CodeText.PreviousNonSpaceChar(line, questionIndex - 1) == '>')
            {
                int closeAngle = line.LastIndexOf('>', questionIndex - 1);
                int openAngle = Brackets.FindOpeningAngle(line, closeAngle);

                if (openAngle > -1)
                {
                    string typeName = Identifiers.GetLastIdentifier(line.Substring(0, openAngle));

                    if (typeName.Length > 0)
                    {
                        int typeStart = StringChecks.LastIndexOf(line, typeName, openAngle);

                        line = line.Remove(questionIndex, 1);
                        line = line.Insert(questionIndex, ">");
                        line = line.Insert(typeStart, "Nullable<");
                    }
                }
            }
            else
            {
                string typeName = Identifiers.GetLastIdentifier(line.Substring(0, questionIndex));

                if (typeName.Length > 0)
                {
                    int typeStart = StringChecks.LastIndexOf(line, typeName, questionIndex);

                    line = line.Remove(questionIndex, 1);
                    line = line.Insert(questionIndex, ">");
                    line = line.Insert(typeStart, "Nullable<");
                }
            }
        }
    }

    /// <summary>
    /// Moves access modifiers in front of static, sealed, abstract, virtual, override and new by
    /// swapping adjacent pairs, repeating full passes until one changes nothing. Several passes can
    /// be needed: "static override public" becomes "static public override" in the first pass and
    /// "public static override" in the second.
    /// </summary>
    private static void ReorderModifiers(ref string line)
    {
        string[] accessModifiers = { CSharpKeywords.Private, CSharpKeywords.Public,
            CSharpKeywords.Protected + " " + CSharpKeywords.Internal,
            CSharpKeywords.Protected, CSharpKeywords.Internal  };
        
        string[] otherModifiers = { CSharpKeywords.Static, CSharpKeywords.Sealed, CSharpKeywords.Abstract,
            CSharpKeywords.Virtual, CSharpKeywords.Override, CSharpKeywords.New };

        bool changed = true;
        string previous = line;

        while (changed)
        {
            if (App.CancelRequested)
                return;

            for (int accessIndex = 0; accessIndex < accessModifiers.Length; accessIndex++)
            {
                for (int otherIndex = 0; otherIndex < otherModifiers.Length; otherIndex++)
                {
                    CodeText.ReplaceWords(ref line, otherModifiers[otherIndex] + " " + accessModifiers[accessIndex],
                        accessModifiers[accessIndex] + " " + otherModifiers[otherIndex], false, false, true);
                }
            }

            if (line != previous)
            {
                changed = true;
                previous = line;
            }
            else
                changed = false;
        }
    }

    /// <summary>
    /// Decides for one code line whether the statement goes on past it and where to split it so
    /// each output line holds one statement or brace. incomplete means the statement continues on
    /// the next line, splitIndex is the last character that stays on this line (-1 for none), and
    /// openBraceIndex is a '{' left unclosed. It also pushes and pops blockIndents and, for string
    /// concatenation, may move a '+' between lines and join the lines between. Each rule returns as
    /// soon as it applies.
    /// </summary>
    public static void FindStatementEnd(ref string line, string nextLine,
        List<string> lines, int index, ref int nextLineIndex, Stack<string> blockIndents, bool inInitializer,
        out bool incomplete, out int splitIndex, out int openBraceIndex)
    {
        incomplete = false;
        splitIndex = -1;
        openBraceIndex = -1;

        string trimmed = line.TrimStart();

        // A line starting with a string literal is never split; only a concatenation across lines
        // is tidied.
        if (StringChecks.StartsWith(trimmed, '"'))
        {
            if (StringChecks.EndsWith(trimmed, '+'))
            {
                // For a trailing '+', the lines between this one and the next code line are passed
                // to LineParser.JoinLines, and nextLineIndex is reset to the line right after this
                // one.
                if (nextLineIndex > index + 1)
                {
                    LineParser.JoinLines(lines, index + 1, nextLineIndex - 1);
                    nextLineIndex = index + 1;
                    return;
                }
            }
            else if (StringChecks.EndsWith(trimmed, '"') && StringChecks.StartsWith(nextLine, '+'))
            {
                // A leading '+' on the next code line moves to the end of this one: "a" and + "b";
                // become "a" + and "b";.
                line = line + " +";

                int plusIndex = lines[nextLineIndex].IndexOf('+');

                lines[nextLineIndex] = lines[nextLineIndex].Substring(0, plusIndex) + lines[nextLineIndex].Substring(plusIndex + 1).TrimStart();

                if (nextLineIndex > index + 1)
                {
                    LineParser.JoinLines(lines, index + 1, nextLineIndex - 1);
                    nextLineIndex = index + 1;
                }
            }

            return;
        }

        // An auto-property stays whole on its line with its initializer, where the main pass
        // recognises it; other text after its accessor list goes on to the next line, as after
        // any other closing brace.
        int accessorListStart = CodeText.IndexOfOutsideLiterals(line, '{', 0);
        int accessorListEnd = accessorListStart > -1 ? Brackets.FindClosing(line, accessorListStart, BracketKind.Curly) : -1;
        if (accessorListEnd > -1 && !StringChecks.StartsWith(trimmed, '}') && LineClassifier.IsShortHandProperty(line.Substring(0, accessorListEnd + 1)))
        {
            // The line is split after the accessor list unless an initializer follows it, so "int
            // X { get; set; } = 5;" stays whole.
            if (CodeText.NextNonSpaceChar(line, accessorListEnd + 1) != '=')
                splitIndex = accessorListEnd;
            return;
        }

        // Brace lines keep blockIndents in step: '{' pushes its indentation and '}' pops. A '}'
        // followed by a line starting '=' is unfinished. A line starting with '{' and holding more
        // splits right after the brace, and "};" plus more after the ';'. A leading '}' with more
        // text, as in "} else", splits after the brace, except "}while" and "}=" tails, which go
        // on to the rules below.
        if (trimmed == "{")
        {
            blockIndents.Push(CodeText.GetIndentation(line));
            return;
        }
        else if (trimmed == "}")
        {
            if (blockIndents.Count > 0)
                blockIndents.Pop();

            if (StringChecks.StartsWith(nextLine, '='))
                incomplete = true;

            return;
        }
        else if (trimmed == "};")
        {
            if (blockIndents.Count > 0)
                blockIndents.Pop();

            return;
        }
        else if (StringChecks.StartsWith(trimmed, '{'))
        {
            blockIndents.Push(CodeText.GetIndentation(line));
            splitIndex = line.IndexOf('{');
            return;
        }
        else if (StringChecks.StartsWith(trimmed, "};"))
        {
            if (blockIndents.Count > 0)
                blockIndents.Pop();

            splitIndex = line.IndexOf('}') + 1;
            return;
        }
        else if (StringChecks.StartsWith(trimmed, '}'))
        {
            if (blockIndents.Count > 0)
                blockIndents.Pop();

            if (!StringChecks.StartsWith(StringChecks.RemoveWhitespace(line), "}while")
                && !StringChecks.StartsWith(StringChecks.RemoveWhitespace(line), "}="))
            {
                splitIndex = line.IndexOf('}');
                return;
            }
        }

        // Inside an initializer, a line ending in ',' is complete unless it starts with '[' and
        // the comma is inside those brackets, and a line before one starting with '}' is complete
        // too.
        if (inInitializer)
        {
            int closeBrace = CodeText.IndexOfOutsideLiterals(line, '}', 0);

            if (closeBrace > -1)
            {
                // Splitting one before the '}' keeps the text before it here and starts the next
                // line with the brace: "a = 1 }" gives "a = 1" and "}".
                splitIndex = closeBrace - 1;
                return;
            }
            else if (StringChecks.EndsWith(trimmed, ','))
            {
                if (!StringChecks.StartsWith(trimmed, '[') || !Brackets.IsInside(trimmed, trimmed.Length - 1, BracketKind.Square))
                    return;
            }
            else if (StringChecks.StartsWith(nextLine, '}'))
                return;
        }

        // Keywords whose body may follow on the same line set blockLength to the length of the
        // part that stays (do, try, finally, plain else, a case up to its ':', or a label);
        // keywords with a parenthesised header set needsParenthesisEnd instead.
        int blockLength = 0;
        bool needsParenthesisEnd = false;

        string firstWord = Identifiers.GetFirstWord(trimmed);

        if (firstWord == CSharpKeywords.Do)
            blockLength = CSharpKeywords.Do.Length;
        else if (firstWord == CSharpKeywords.Try)
            blockLength = CSharpKeywords.Try.Length;
        else if (firstWord == CSharpKeywords.Finally)
            blockLength = CSharpKeywords.Finally.Length;
        else if (firstWord == CSharpKeywords.Else)
        {
            if (CodeText.StartsWithWord(trimmed.Substring(CSharpKeywords.Else.Length).TrimStart(),
                CSharpKeywords.If, false, true))
            {
                needsParenthesisEnd = true;
            }
            else
                blockLength = CSharpKeywords.Else.Length;
        }
        else if (firstWord == CSharpKeywords.Catch)
        {
            // catch splits after its "(...)"; a bare catch before a line starting with '(' has
            // neither '(' nor ';' and is therefore marked unfinished below.
            int afterCatch = StringChecks.IndexOf(line, CSharpKeywords.Catch) + CSharpKeywords.Catch.Length;

            if (CodeText.NextNonSpaceChar(line, afterCatch) == '(')
                needsParenthesisEnd = true;
            else if (trimmed == CSharpKeywords.Catch && StringChecks.StartsWith(nextLine, '('))
                needsParenthesisEnd = true;
        }
        else if (firstWord == CSharpKeywords.If
            || firstWord == CSharpKeywords.For || firstWord == CSharpKeywords.For
            + CSharpKeywords.Each || firstWord == CSharpKeywords.While || firstWord == CSharpKeywords.Switch
            || firstWord == CSharpKeywords.Using || firstWord == CSharpKeywords.Lock
            || firstWord == CSharpKeywords.Fixed)
        {
            needsParenthesisEnd = true;
        }
        else if (CodeText.StartsWithWord(trimmed, CSharpKeywords.Case, false, true))
        {
            int colonIndex = CodeText.IndexOfOutsideLiterals(line, ':', 0);

            if (colonIndex > -1)
                blockLength = line.Substring(0, colonIndex + 1).Trim().Length;
        }
        else if (line.IndexOf(':') > -1)
        {
            // A label is an identifier before the first ':' outside literals, with no '?' before
            // it and not part of "::"; "start: i++;" splits into "start:" and "i++;".
            int colonIndex = CodeText.IndexOfOutsideLiterals(trimmed, ':', 0);

            if (colonIndex > -1)
            {
                int questionIndex = trimmed.IndexOf('?');

                if (questionIndex == -1 || questionIndex > colonIndex)
                {
                    if (colonIndex == trimmed.Length - 1 || trimmed[colonIndex + 1] != ':')
                    {
                        string label = trimmed.Substring(0, colonIndex).TrimEnd();

                        if (Identifiers.IsIdentifier(label))
                            blockLength = colonIndex + 1;
                    }
                }
            }
        }

        // The header ends at the parenthesis matching the first '(' on the line, so "if (a) b();"
        // splits after ')'. An unclosed '(' or a header with neither '(' nor a final ';' is
        // unfinished. A split at the last character leaves the line unchanged in Process.
        if (needsParenthesisEnd)
        {
            int openParen = line.IndexOf('(');

            if (openParen > -1)
            {
                int closeParen = Brackets.FindClosing(line, openParen, BracketKind.Round);

                if (closeParen > -1 && closeParen < line.Length)
                {
                    splitIndex = closeParen;
                    return;
                }
                else
                {
                    incomplete = true;
                    return;
                }
            }
            else if (!StringChecks.EndsWith(line, ';'))
            {
                incomplete = true;
                return;
            }
        }
        else if (blockLength > 0)
        {
            // Adding the indentation turns the trimmed length into a line index, so "else x = 1;"
            // splits into "else" and "x = 1;"; nothing is split when only the keyword is present.
            if (trimmed.Length > blockLength)
                splitIndex = CodeText.GetIndentation(line).Length + blockLength - 1;

            return;
        }

        // Scans the line for StatementDelimiters, skipping literals and bracketed text, and stops
        // at the first point that ends a statement or needs a split.
        int position = -1;

        while (position < line.Length - 1 && (position = line.IndexOfAny(StatementDelimiters, position + 1)) > -1)
        {
            if (App.CancelRequested)
                return;

            if (line[position] == '"')
            {
                position = CodeText.FindStringEnd(line, position);

                if (position == -1)
                {
                    incomplete = true;
                    return;
                }
            }
            else if (line[position] == '\'')
            {
                position = CodeText.FindCharLiteralEnd(line, position);

                if (position == -1)
                {
                    incomplete = true;
                    return;
                }
            }
            else if (line[position] == ';')
            {
                // The first ';' outside brackets ends the statement: "a(); b();" splits after the
                // first ';'.
                splitIndex = position;
                return;
            }
            else if (line[position] == '}')
            {
                // A '}' with more text after it, other than '=' or a while, goes to the next line
                // together with that text.
                if (position < line.Length - 1 && CodeText.NextNonSpaceChar(line, position + 1) != '='
                    && !CodeText.StartsWithWord(line.Substring(position + 1).TrimStart(), CSharpKeywords.While, false, true))
                {
                    splitIndex = position - 1;
                    return;
                }
            }
            else if (line[position] == '{')
            {
                // A '{' after ']' moves to the next line only when the brackets follow this, as in
                // an indexer declaration. After anything but '=' it moves too, so "class C {"
                // splits before it, unless the text creates an object ("new {", "new T(...) {",
                // "new T<...> {"). A brace that stays is skipped to its match, and a missing match
                // makes the line unfinished with openBraceIndex set.
                char previousChar = CodeText.PreviousNonSpaceChar(line, position - 1);

                if (previousChar == ']')
                {
                    int closeBracket = line.LastIndexOf(']', position - 1);
                    int openBracket = Brackets.FindOpening(line, closeBracket, BracketKind.Square);

                    if (openBracket > -1 && Identifiers.GetLastWord(line.Substring(0, openBracket)) == CSharpKeywords.This)
                    {
                        splitIndex = position - 1;
                        return;
                    }
                }
                else if (previousChar != '=')
                {
                    bool isObjectCreation = false;

                    if (Identifiers.GetLastIdentifier(line.Substring(0, position)) == CSharpKeywords.New)
                        isObjectCreation = true;
                    else
                    {
                        int searchEnd;

                        // For a ')' with no matching '(', the scan jumps past the brace's own
                        // match, or the line is unfinished when there is none.
                        if (previousChar == ')')
                        {
                            int closeParen = line.LastIndexOf(')', position - 1);
                            int openParen = Brackets.FindOpening(line, closeParen, BracketKind.Round);

                            if (openParen > -1)
                                searchEnd = openParen;
                            else
                            {
                                if (position == line.Length - 1)
                                {
                                    incomplete = true;
                                    return;
                                }

                                position = Brackets.FindClosing(line, position, BracketKind.Curly);

                                if (position != -1)
                                    continue;

                                incomplete = true;
                                return;
                            }
                        }
                        else
                            searchEnd = position;

                        // The type after new is stripped of its argument list and generic
                        // arguments and must then be a plain identifier.
                        int newIndex = CodeText.LastIndexOfWordOutsideLiterals(line, CSharpKeywords.New, searchEnd, false, true);

                        if (newIndex > -1 && newIndex < searchEnd)
                        {
                            int typeStart = newIndex + CSharpKeywords.New.Length;
                            string typeName = line.Substring(typeStart, position - typeStart).Trim();

                            if (StringChecks.EndsWith(typeName, ')'))
                            {
                                int parenStart = Brackets.FindOpening(typeName, typeName.Length - 1, BracketKind.Round);

                                if (parenStart > -1)
                                    typeName = typeName.Substring(0, parenStart).TrimEnd();
                            }

                            if (StringChecks.EndsWith(typeName, '>'))
                            {
                                int angleStart = Brackets.FindOpening(typeName, typeName.Length - 1, BracketKind.Angle);

                                if (angleStart > -1)
                                    typeName = typeName.Substring(0, angleStart).TrimEnd();
                            }

                            if (typeName.Length > 0 && Identifiers.IsIdentifier(typeName))
                                isObjectCreation = true;
                        }
                    }

                    if (!isObjectCreation)
                    {
                        splitIndex = position - 1;
                        return;
                    }
                }

                int braceStart = position;
                position = Brackets.FindClosing(line, position, BracketKind.Curly);

                if (position == -1)
                {
                    openBraceIndex = braceStart;
                    incomplete = true;
                    return;
                }
            }
            else if (line[position] == '[')
            {
                // A bracket pair is skipped with literals inside it ignored; an assembly or module
                // attribute that fills the line is complete.
                position = Brackets.FindClosingSkippingLiterals(line, position, BracketKind.Square);

                if (position == -1)
                {
                    incomplete = true;
                    return;
                }

                string compact = StringChecks.RemoveWhitespace(trimmed);

                if (position == line.Length - 1 && (StringChecks.StartsWith(compact, "[assembly") || StringChecks.StartsWith(compact, "[module")))
                    return;
            }
            else if (line[position] == '(')
            {
                // A parenthesis pair is skipped, but a lambda inside it whose body opens with a
                // brace forces a split: "list.ForEach(x => { Use(x); });" splits before the '{'.
                // An unclosed '(' is unfinished unless the line ends with "=>" and the next line
                // starts with '{'.
                int openIndex = position;
                position = Brackets.FindClosing(line, position, BracketKind.Round);

                if (position == -1)
                {
                    if (!StringChecks.EndsWith(line, "=>") || !StringChecks.StartsWith(nextLine, '{'))
                        incomplete = true;

                    return;
                }
                else
                {
                    int arrowIndex = openIndex;

                    while ((arrowIndex = CodeText.IndexOfOutsideLiterals(line, "=>", arrowIndex + 1, false, true)) > -1
                        && arrowIndex < position)
                    {
                        if (App.CancelRequested)
                            return;

                        char afterArrow = CodeText.NextNonSpaceChar(line, arrowIndex + "=>".Length);

                        if (afterArrow == '(')
                        {
                            int lambdaOpen = line.IndexOf('(', arrowIndex);
                            int lambdaClose = Brackets.FindClosing(line, lambdaOpen, BracketKind.Round);

                            if (lambdaClose > -1 && CodeText.NextNonSpaceChar(line, lambdaClose + 1) == '{')
                            {
                                splitIndex = lambdaClose;
                                return;
                            }
                        }
                        else if (afterArrow == '{')
                        {
                            int lambdaBrace = line.IndexOf('{', arrowIndex + "=>".Length);

                            splitIndex = lambdaBrace - 1;
                            return;
                        }
                    }
                }
            }
        }

        // No split was found, so the next line decides; a line matching none of the cases below is
        // unfinished, as "int x =" before "5;" is.
        if (StringChecks.StartsWith(nextLine, '{'))
        {
            // Before a line starting with '{', this line is unfinished when it ends with a
            // non-attribute ']', with a ')' lacking its '(' on the line, with '=', or with "new T"
            // or "new T(...)" not followed by ';'; otherwise, like a method header, it is
            // complete.
            if (StringChecks.EndsWith(trimmed, ']'))
            {
                if (!LineClassifier.IsAttribute(line))
                {
                    incomplete = true;
                    return;
                }
            }
            else if (StringChecks.EndsWith(trimmed, ')') && Brackets.FindOpening(trimmed, trimmed.Length - 1, BracketKind.Round) == -1)
            {
                incomplete = true;
                return;
            }
            else if (StringChecks.EndsWith(trimmed, '='))
            {
                incomplete = true;
                return;
            }
            else
            {
                int newIndex = CodeText.LastIndexOfWordOutsideLiterals(line, CSharpKeywords.New, line.Length - 1, false, true);

                if (newIndex > -1 && line.IndexOf(';', newIndex) == -1)
                {
                    if (newIndex + CSharpKeywords.New.Length == line.Length)
                    {
                        incomplete = true;
                        return;
                    }

                    string typeName = line.Substring(newIndex + CSharpKeywords.New.Length).Trim();

                    if (StringChecks.EndsWith(typeName, ')'))
                    {
                        int parenStart = Brackets.FindOpening(typeName, typeName.Length - 1, BracketKind.Round);

                        if (parenStart > -1)
                            typeName = typeName.Substring(0, parenStart).TrimEnd();
                    }

                    if (StringChecks.EndsWith(typeName, '>'))
                    {
                        int angleStart = Brackets.FindOpening(typeName, typeName.Length - 1, BracketKind.Angle);

                        if (angleStart > -1)
                            typeName = typeName.Substring(0, angleStart).TrimEnd();
                    }

                    if (typeName.Length > 0 && Identifiers.IsIdentifier(typeName))
                    {
                        incomplete = true;
                        return;
                    }
                }
            }
        }
        else if (StringChecks.StartsWith(nextLine, '}'))
        {
            // Before a line starting with '}', a line holding a '{' is unfinished.
            if (line.Contains('{'))
            {
                incomplete = true;
                return;
            }
        }
        else if (StringChecks.StartsWith(nextLine, '"') && StringChecks.EndsWith(trimmed, '+'))
        {
            if (nextLineIndex > index + 1)
            {
                LineParser.JoinLines(lines, index + 1, nextLineIndex - 1);
                nextLineIndex = index + 1;
            }

            return;
        }
        else if (StringChecks.StartsWith(nextLine, '+') && StringChecks.EndsWith(trimmed, '"'))
        {
            line = line + " +";

            int plusIndex = lines[nextLineIndex].IndexOf('+');

            lines[nextLineIndex] = lines[nextLineIndex].Substring(0, plusIndex) + lines[nextLineIndex].Substring(plusIndex + 1).TrimStart();

            if (nextLineIndex > index + 1)
            {
                LineParser.JoinLines(lines, index + 1, nextLineIndex - 1);
                nextLineIndex = index + 1;
            }

            return;
        }
        else
            incomplete = true;
    }

    /// <summary>
    /// True when position lies after the last VerbatimOpenTag found searching back from it, with no
    /// VerbatimCloseTag between; without an open tag the answer is false.
    /// </summary>
    public static bool IsInsideVerbatim(string line, int position)
    {
        int openTag = StringChecks.LastIndexOf(line, VerbatimOpenTag, position);

        if (openTag > -1)
        {
            int closeTag = StringChecks.LastIndexOf(line, VerbatimCloseTag, position);

            if (closeTag == -1 || closeTag < openTag)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Turns each verbatim string outside strings and comments into a regular one: the '@' is
    /// removed, FindVerbatimEnd finds the end, and backslashes up to the closing quote are doubled
    /// so they stay literal. A string left open continues over the following lines, which are
    /// appended after VerbatimLineJoin and set to "ignore"; unterminated is set when none closes
    /// it. With KeepMultiline the content is bounded by the tags; otherwise each join becomes a
    /// concatenation with VerbatimSettings.NewLineExpression.
    /// </summary>
    private static void ConvertVerbatimStrings(ref string line, List<string> lines, int index, out bool joinedLines, out bool unterminated)
    {
        joinedLines = false;
        unterminated = false;

        int nextLine = index + 1;
        // -2 makes the first search start at 0; after that it starts two past the last closing
        // quote.
        int closeQuote = -2;
        int openIndex;

        while ((openIndex = StringChecks.IndexOf(line, "@\"", closeQuote + 2)) > -1)
        {
            if (App.CancelRequested)
                return;

            if (CodeText.IsInStringOrComment(line, openIndex))
            {
                // An @" inside a string or comment is passed over.
                closeQuote = openIndex + 2;
                continue;
            }

            line = line.Remove(openIndex, 1);

            if (openIndex + 1 < line.Length)
                closeQuote = FindVerbatimEnd(line, openIndex + 1);
            else
                closeQuote = -1;

            if (VerbatimSettings.KeepMultiline)
            {
                // The open tag goes right after the opening quote, and a closing quote already
                // found moves right by the tag's length.
                line = line.Insert(openIndex + 1, VerbatimOpenTag);

                if (closeQuote > -1)
                    closeQuote += VerbatimOpenTag.Length;
            }

            if (closeQuote == -1)
            {
                for (int followingIndex = nextLine; followingIndex < lines.Count; followingIndex++)
                {
                    // previousEnd is the last index before the join, so the closing-quote search
                    // starts at the first character of the appended line; an empty line cannot
                    // close the string.
                    int previousEnd = line.Length - 1;
                    string continuation = lines[followingIndex].TrimEnd('\r');

                    line = line + VerbatimLineJoin + continuation;
                    joinedLines = true;

                    lines[followingIndex] = "ignore";

                    if (continuation.Length > 0)
                    {
                        closeQuote = FindVerbatimEnd(line, 1 + previousEnd + VerbatimLineJoin.Length);

                        if (closeQuote > -1)
                        {
                            // Later verbatim strings on the same line continue from the line after
                            // the last one consumed.
                            nextLine = followingIndex + 1;
                            break;
                        }
                    }
                }
            }

            if (closeQuote == -1)
            {
                unterminated = true;
                return;
            }

            if (VerbatimSettings.KeepMultiline)
            {
                line = line.Insert(closeQuote, VerbatimCloseTag);
                closeQuote += VerbatimCloseTag.Length;
            }

            // For p = @"C:\dir"; the '@' is gone, so the backslash sits at 7 with the closing
            // quote at 11; it is replaced by two and the quote moves to 12. The search resumes two
            // past each replacement, so the new pair is not doubled again.
            int backslashIndex = openIndex - 1;

            while (backslashIndex + 2 < line.Length && (backslashIndex = StringChecks.IndexOf(
                line, "\\", backslashIndex + 2)) > -1)
            {
                if (backslashIndex > closeQuote)
                    break;

                CodeText.ReplaceAt(ref line, backslashIndex, 1, "\\\\");
                closeQuote++;
            }
        }

        // Each join closes the literal, adds the newline expression and opens a new literal;
        // pieces such as + "" + are then reduced to +, so a blank line inside the string adds only
        // the newline expression.
        if (!VerbatimSettings.KeepMultiline)
            line = line.Replace(VerbatimLineJoin, "\" + " + VerbatimSettings.NewLineExpression + " + \"");

        CodeText.ReplaceOutsideLiterals(ref line, "+ \"\" +", "+", true, false, true);
    }

    /// <summary>
    /// Reverses the tagging from ConvertVerbatimStrings for each opening quote followed by
    /// VerbatimOpenTag: the tags are dropped, VerbatimDoubleQuote becomes '"' and VerbatimLineJoin
    /// becomes CodeText.NewLine, so the literal spans real lines again. A missing close tag or
    /// closing quote ends the method and leaves the rest unchanged.
    /// </summary>
    public static void RestoreVerbatimStrings(ref string line)
    {
        int openIndex = -1;

        while ((openIndex = StringChecks.IndexOf(line, "\"" + VerbatimOpenTag, openIndex + 1)) > -1)
        {
            if (App.CancelRequested)
                return;

            int closeTag = StringChecks.IndexOf(line, VerbatimCloseTag, openIndex + VerbatimOpenTag.Length);

            if (closeTag == -1)
                return;

            int contentStart = openIndex + "\"".Length + VerbatimOpenTag.Length;
            string content = line.Substring(contentStart, closeTag - contentStart);

            content = content.Replace(VerbatimDoubleQuote, "\"");
            content = content.Replace(VerbatimLineJoin, CodeText.NewLine);

            // The closing quote is the first '"' at or after the close tag, and everything from
            // the opening quote through it is replaced.
            int closeQuote = StringChecks.IndexOf(line, "\"", closeTag);

            if (closeQuote == -1)
                return;

            CodeText.ReplaceAt(ref line, openIndex, 1 + closeQuote - openIndex, "\"" + content + "\"");
        }
    }

    /// <summary>
    /// Returns the index of the first '"' from start not followed by another '"', or -1. A doubled
    /// quote is an escaped quote in a verbatim string and is stepped over: in a""b" from 0 the pair
    /// at 1 is skipped and 4 is returned.
    /// </summary>
    private static int FindVerbatimEnd(string line, int start)
    {
        for (int position = start; position < line.Length; position++)
        {
            if (line[position] == '"')
            {
                if (position < line.Length - 1 && line[position + 1] == '"')
                {
                    position++;
                    continue;
                }
                else
                    return position;
            }
        }

        return -1;
    }

    /// <summary>
    /// Moves a constructor initializer into the body: "public C(int a) : base(a)" keeps "public
    /// C(int a)", and the call, with CSharpKeywords.ConstructorName after "base.", becomes the
    /// first line after the body's '{'. Spacing is normalised first so the search for ":base(" or
    /// ":this(" finds it.
    /// </summary>
    private static void MoveConstructorInitializer(ref string line, List<string> lines, int index, ref int insertIndex, string keyword)
    {
        CodeText.ReplaceOutsideLiterals(ref line, ": " + keyword, ":" + keyword, false, false, true);
        CodeText.ReplaceOutsideLiterals(ref line, ":" + keyword + " (", ":" + keyword + "(", false, false, true);
        int initializerIndex = CodeText.IndexOfOutsideLiterals(line, ":" + keyword + "(", 0, false, true);

        if (initializerIndex > -1)
        {
            string call = line.Substring(initializerIndex + 1).TrimStart();

            CodeText.ReplaceOutsideLiterals(ref call, keyword + "(", keyword + "." + CSharpKeywords.ConstructorName + "(", false, false, true);
            call += ";";

            line = line.Substring(0, initializerIndex).TrimEnd();

            if (StringChecks.EndsWith(call, '{'))
            {
                insertIndex++;
                lines.Insert(insertIndex, CodeText.GetIndentation(line) + Indentation.Unit + call);
            }
            else
            {
                // The body's brace is searched for from the next line; an empty body "{}" is split
                // into two lines so the call can go between them.
                Blocks.FindLine(lines, "{", index + 1, false, true, out var braceLine, "", false);

                if (braceLine > -1 && StringChecks.RemoveWhitespace(lines[braceLine]) == "{}")
                {
                    lines[braceLine] = lines[braceLine].TrimEnd('}', ' ');

                    if (braceLine + 1 > lines.Count - 1)
                        lines.Add(CodeText.GetIndentation(lines[braceLine]) + "}");
                    else
                        lines.Insert(braceLine + 1, CodeText.GetIndentation(lines[braceLine]) + "}");
                }

                // When an #endif lies between the declaration and its brace, the declaration has
                // conditional variants sharing one brace. The brace moves before the #endif and is
                // copied before each #elif and #else at the same nesting; without an #else, one
                // holding only a brace is added, so every branch ends with its own brace. The
                // brace is then searched for again to place the call.
                if (braceLine > index + 1 && LineParser.FindDirective(lines, "#endif", index + 1, braceLine - index, true, false, out var endifLine))
                {
                    string braceText = lines[braceLine];

                    lines[braceLine] = "ignore";

                    lines.Insert(endifLine, braceText);

                    int nesting = 0;
                    bool hasElse = false;

                    for (int directiveIndex = endifLine - 1; directiveIndex >= 0; directiveIndex--)
                    {
                        string directive = StringChecks.RemoveWhitespace(lines[directiveIndex]);

                        if (StringChecks.StartsWith(directive, "#endif"))
                            nesting++;
                        else if (StringChecks.StartsWith(directive, "#elif") && nesting == 0)
                        {
                            lines.Insert(directiveIndex, braceText);
                            endifLine++;
                        }
                        else if (StringChecks.StartsWith(directive, "#else") && nesting == 0)
                        {
                            hasElse = true;

                            lines.Insert(directiveIndex, braceText);
                            endifLine++;
                        }
                        else if (StringChecks.StartsWith(directive, "#if"))
                        {
                            if (nesting == 0)
                            {
                                if (hasElse)
                                    break;

                                lines.Insert(endifLine, "#else");
                                lines.Insert(endifLine, braceText);

                                hasElse = true;

                                break;
                            }
                            else
                                nesting--;
                        }
                    }

                    Blocks.FindLine(lines, "{", index + 1, true, false, out braceLine, "", false);
                }

                string braceLineText = lines[braceLine].TrimEnd();
                LineParser.ExtractComment(ref braceLineText, out var braceComment, true);

                // A brace line holding only '{' gets the call right after it; otherwise the line
                // is split into the brace, the call and the rest of the line, each on its own
                // line.
                if (braceLineText.Trim() == "{")
                    lines.Insert(braceLine + 1, CodeText.GetIndentation(line) + Indentation.Unit + call);
                else
                {
                    CodeText.ReplaceOutsideLiterals(ref braceLineText, "\t", Indentation.Unit, true, false, true);

                    string braceIndent = CodeText.GetIndentation(braceLineText);

                    lines[braceLine] = braceIndent + "{";

                    lines.Insert(braceLine + 1, braceIndent + Indentation.Unit + call);
                    lines.Insert(braceLine + 2, braceIndent + braceLineText.Trim().Substring(1).Trim());
                }
            }
        }
    }
}
