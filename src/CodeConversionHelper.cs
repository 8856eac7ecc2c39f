/// <summary>
/// Rewrites single lines of source text during a conversion between C#-style and VB-style syntax,
/// with most methods editing the line in place through a ref parameter. The passes share one
/// pattern: find a keyword outside string literals, match its bracket, then splice the replacement
/// text in. They record what they changed in the shared ConversionNotes store, some only when
/// ConversionState.SuppressNotes is off. Methods that also take the list of source lines and an
/// index can insert declarations ahead of the statement, read the following lines, or overwrite the
/// lines they consume. GetTypeMembers is a separate member lookup that tries a cache, then user
/// types, then library types. The loops check App.Cancelled and return at once, so a cancelled call
/// can leave the text partly rewritten.
/// </summary>
internal static class CodeConversionHelper
{
    /// <summary>
    /// Makes two independent passes, one for the C# spelling Nullable&lt;...&gt; and one for the VB
    /// spelling Nullable(Of ...). Only when the inner type classifies as a reference type is the
    /// wrapper replaced by the bare type. Value types stay wrapped.
    /// </summary>
    public static void ConvertNullableTypes(ref string text)
    {
        // Convert Nullable<T> to T?.
        int i = -1;
        // The search resumes at i + 1. After a replacement this is just past the first character
        // of the spliced type, and without a replacement it steps past this occurrence.
        while ((i = StringUtil.IndexOfOutsideStrings(text, "Nullable<", i + 1, false, true)) > -1)
        {
            if (App.Cancelled)
                return;

            // The '<' belongs to the matched "Nullable<" literal, so it is found at i + 8.
            int end = text.IndexOf('<', i);

            // When no matching '>' exists, the occurrence is left as it is and the scan moves on.
            int endTag = BracketMatcher.FindClosingAngle(text, end);
            if (endTag > -1)
            {
                var type = BracketMatcher.GetInnerText(text, end, endTag);
                var typeTrim = type.Trim();
                // Only the first out value, the base type name, is used for the reference-type
                // test.
                CodeParser.ParseCSharpType(typeTrim, out string value, out string _, out string _);
                if (TypeClassifier.IsReferenceType(value))
                {
                    // The span runs from the N of Nullable through the closing '>' inclusive. For
                    // "Nullable<Foo> x", i = 0 and endTag = 12, so 13 characters become "Foo",
                    // giving "Foo x".
                    StringUtil.ReplaceRange(ref text, i, 1 + endTag - i, typeTrim);

                    if (!ConversionState.SuppressNotes)
                    {
                        var tempVar2 = ConversionNotes.OriginalCode;
                        var tempVar3 = "Nullable<" + typeTrim + ">";
                        // The note's copy of the original code is rebuilt from the trimmed type.
                        // Only occurrences written without inner spaces match there and become
                        // "Foo?".
                        ConversionNotes.OriginalCode = tempVar2.Replace(tempVar3, typeTrim + "?");
                        ConversionNotes.Add(NoteKind.NullableReferenceType);
                    }
                }
            }
        }

        i = -1;
        while ((i = StringUtil.IndexOfOutsideStrings(text, "Nullable(Of ", i + 1, false, true)) > -1)
        {
            if (App.Cancelled)
                return;

            // The '(' is part of the matched "Nullable(Of " literal, so it sits at i + 8.
            int end = text.IndexOf('(', i);

            int endTag = BracketMatcher.FindClosing(text, end, BracketKind.Round);
            if (endTag > -1)
            {
                string origType = BracketMatcher.GetInnerText(text, end, endTag);
                string origTypeTrim = origType.Trim();
                // The inner text always begins with "Of " because of the matched literal. For
                // "Nullable(Of Foo)", the inner text "Of Foo" yields "Foo".
                string type = origTypeTrim.Substring("Of ".Length).Trim();
                CodeParser.ParseVBType(type, out string value, out string _, out string _);
                if (TypeClassifier.IsReferenceType(value))
                {
                    // Same splice as the C# pass: "Nullable(Of Foo)" through its ')' is replaced
                    // by "Foo".
                    StringUtil.ReplaceRange(ref text, i, 1 + endTag - i, type);

                    if (!ConversionState.SuppressNotes)
                    {
                        var tempVar6 = ConversionNotes.OriginalCode;
                        var tempVar7 = "Nullable(Of " + type + ")";
                        ConversionNotes.OriginalCode = tempVar6.Replace(tempVar7, type + "?");
                        ConversionNotes.Add(NoteKind.NullableReferenceType);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans backwards from the end of the line, so edits made at or after a match do not move
    /// earlier matches that are still to be found. With a pattern variable and a lines context, it
    /// inserts a Boolean flag declaration and a variable declaration before the statement, then
    /// replaces "obj is Type var" with the flag name. Otherwise it turns the operator into "Is" and
    /// puts TypeOf before the operand.
    /// </summary>
    public static void ConvertPatternIsOperator(ref string text, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, ref int offset)
    {
        // Convert pattern based "is" operator.
        int i = text.Length;
        // The i > 0 guard stops the loop once a match is found at position 0, since the next
        // search would start at -1.
        while (i > 0 && (i = StringUtil.LastIndexOfOutsideStrings(text, Keywords.IsOperator, i - 1, false, true)) > -1)
        {
            if (App.Cancelled)
                return;

            // The untrimmed operand is kept. Its trimmed form goes into generated code, and its
            // full length positions the TypeOf insert below.
            string checkObj = CodeParser.GetOperandBefore(text, i, ParseOptions.None);

            int afterIs = i + Keywords.IsOperator.Length;
            string type = CodeParser.GetTypeAfter(text, afterIs, ParseOptions.None);
            // When no type follows the operator, this occurrence is left unchanged and the scan
            // continues before it.
            if (type.Length != 0)
            {
                int typeStart = TextMatch.IndexOfWord(text, type, afterIs);
                int varStart = typeStart + type.Length;
                // A type that ends the line leaves no room for a pattern variable.
                if (varStart < text.Length)
                {
                    string varName = IdentifierUtil.GetLeadingIdentifier(text.Substring(varStart));

                    // A reserved word after the type is not treated as a pattern variable.
                    if (varName.Length > 0 && !ReservedWords.IsReserved(varName))
                    {
                        bool patternVariableConverted = false;

                        // Declarations can only be inserted when the caller supplies the lines and
                        // a valid index; otherwise only the note below is recorded.
                        if (lines != null && lineIndex > -1)
                        {
                            var leftTemp = text.Substring(0, i);
                            leftTemp = IdentifierUtil.GetTrailingExpression(leftTemp);

                            if (leftTemp.Length > 0 && !TextMatch.StartsWithText(text.TrimStart(), Keywords.ExcludedKeyword))
                            {
                                // The block kind of the whole line decides how the flag
                                // declaration is inserted. The second declaration is always
                                // inserted as NoBlock.
                                var boolExp = CodeParser.GetBlockKind(text);
                                var flag = TempNames.NextFlagName;
                                string code = "Dim " + flag + " As Boolean = " + Keywords.TypeOfKeyword + " " + checkObj.Trim() + " Is " + type.Trim();
                                bool attrChanged = false;

                                // InsertDeclaration may rewrite text, which is why the operand and
                                // variable are located again below instead of reusing i and
                                // varStart.
                                CodeParser.InsertDeclaration(ref text, boolExp, output, code, lines, lineIndex, ref attrChanged, "");

                                boolExp = BlockKind.NoBlock;
                                // The variable receives the cast value when the flag is true and
                                // Nothing otherwise, so the type test is not repeated.
                                code = "Dim " + varName + " As " + type + " = If(" + flag + ", CType(" + leftTemp + ", " + type.Trim() + "), Nothing)";
                                CodeParser.InsertDeclaration(ref text, boolExp, output, code, lines, lineIndex, ref attrChanged, "");

                                int startTemp = TextMatch.LastIndexOfWord(text, checkObj.Trim(), i);
                                int varStart2 = TextMatch.IndexOfWord(text, varName, varStart);
                                int varEnd = varStart2 + varName.Length;

                                // Replaces everything from the operand through the variable name
                                // with the flag. "o is Foo f" becomes just the flag name inside
                                // the condition.
                                StringUtil.ReplaceRange(ref text, startTemp, varEnd - startTemp, flag);
                                patternVariableConverted = true;
                                // Skips the Is/TypeOf rewrite below because the whole test has
                                // already been replaced.
                                continue;
                            }
                        }

                        // The variable cannot be declared here, so the note is added. The operator
                        // is still rewritten below and the variable name stays in the text.
                        if (!patternVariableConverted)
                            ConversionNotes.Add(NoteKind.IsOperatorPatternVariable);
                    }
                }

                // The following insert places TypeOf at i minus the untrimmed operand length. That
                // is the operand's start only when the operand text ends exactly at i.
                StringUtil.ReplaceRange(ref text, i, Keywords.IsOperator.Length, "Is");

                // add TypeOf
                text = text.Insert(i - checkObj.Length, Keywords.TypeOfKeyword + " ");
            }
        }
    }

    /// <summary>
    /// Builds a dotted key such as "Outer.Inner" from scope "Outer" and name "Inner", or just the
    /// name when scope is empty. The first source that knows the key wins, and null means no source
    /// does. Only the user and library lookups receive the position.
    /// </summary>
    public static System.Collections.Generic.List<string> GetTypeMembers(string scope, int position, string name)
    {
        System.Collections.Generic.List<string> result;

        string identifier = (scope.Length > 0 ? scope + "." : "") + name;
        if (TypeMemberCache.TryGetMembers(identifier, out result))
            return result;

        if (KnownTypes.UserTypes.TryGetMembers(identifier, position, out result))
            return result;

        if (KnownTypes.LibraryTypes.TryGetMembers(identifier, position, out result))
            return result;

        return null;
    }

    public static void FlagCasePatterns(ref string text)
    {
        // Flagging case when clause.
        int i = StringUtil.IndexOfOutsideStrings(text, "@when", 0, false, true);
        if (i > -1)
        {
            // Trailing colons and spaces are stripped, so "@when :" counts as empty and the text
            // is not cut.
            string when = text.Substring(i + "@when".Length).TrimStart().TrimEnd(':', ' ');
            if (when.Length > 0)
            {
                text = text.Substring(0, i).TrimEnd();

                ConversionNotes.Add(NoteKind.CaseWhenClause);
            }
        }

        // Flagging case pattern variable.
        int endParen = TextMatch.IndexOfWord(text, Keywords.CaseKeyword, 0);
        // Takes what follows the case keyword, minus the trailing colon. This depends on the
        // keyword being present in the line.
        string clause = text.Substring(endParen + Keywords.CaseKeyword.Length).TrimStart().TrimEnd(':', ' ');

        // Requiring a space excludes single-token labels such as "case 1:". Appending ";" lets the
        // declaration test read "Foo f" as a statement.
        if (clause.IndexOf(' ') > -1 && CodeParser.IsDeclaration(clause + ";", out bool _))
        {
            string type = CodeParser.GetTypeAfter(clause, -1, ParseOptions.None);
            if (type.Length > 0)
            {
                // Whatever follows the type is taken as the variable name.
                string varName = clause.Substring(type.Length).TrimStart();
                if (varName.Length > 0)
                    ConversionNotes.Add(NoteKind.CasePatternVariable);
            }
        }
    }

    /// <summary>
    /// Runs only when at least three lines follow, the line is not trivial, and it has no '{' or
    /// ';' outside strings. It looks for "{", one or two get/set lines, then "}" or "} =
    /// initializer" on the following code lines. On success the property becomes one line such as
    /// "public int X {get;set;}" and the consumed lines are overwritten. An accessor carrying an
    /// attribute instead makes it expand the accessors into body lines.
    /// </summary>
    public static void CollapseAutoPropertyAccessors(ref string text, System.Collections.Generic.List<string> lines, int lineIndex, ref string trailingComment)
    {
        // Join auto-property accessors spread over several lines into a single line.

        if (lineIndex + 3 < lines.Count && text.Trim().Length > 1 &&
            StringUtil.IndexOfCharOutsideStrings(text, '{', 0) == -1 && StringUtil.IndexOfCharOutsideStrings(text, ';', 0) == -1)
        {
            // A leading attribute is allowed only if its ']' is matched and no '(' follows it.
            // Without an attribute, any '(' marks a method and ends the check.
            if (TextMatch.StartsWithChar(text.TrimStart(), '['))
            {
                // attribute
                int start = text.IndexOf('[');
                int end = BracketMatcher.FindClosingOuter(text, start, BracketKind.Square);
                if (end == -1 || text.IndexOf('(', end) > -1)
                    return;
            }
            else
            {
                // method declaration
                if (text.IndexOf('(') > -1)
                    return;
            }

            int next = CodeParser.NextCodeLine(lines, lineIndex + 1);
            if (next == -1)
                return;

            string line = lines[next].Trim();
            // SplitComment moves a trailing comment into comment. Each later read overwrites it,
            // so only the last consumed line's comment survives.
            CodeParser.SplitComment(ref line, out string comment, false);
            // Collapsing starts only when the next code line is exactly "{".
            if (line == "{" && next + 1 < lines.Count)
            {
                // skip past open brace
                string newCode = text + " {";
                next = CodeParser.NextCodeLine(lines, next + 1);
                if (next == -1)
                    return;

                line = lines[next].Trim();
                CodeParser.SplitComment(ref line, out comment, false);

                // "get ;" is normalised to "get;" in the working copy only, so the ends-with test
                // matches. The lines list is not changed.
                StringUtil.ReplaceText(ref line, Keywords.GetAccessor + " ;", Keywords.GetAccessor + ";", false, false, true);

                bool isGetter = StringUtil.EndsWithOutsideStrings(line, Keywords.GetAccessor + ";", false, true);
                bool isSetter;
                if (isGetter)
                    isSetter = false;
                else
                {
                    StringUtil.ReplaceText(ref line, Keywords.SetAccessor + " ;", Keywords.SetAccessor + ";", false, false, true);
                    isSetter = StringUtil.EndsWithOutsideStrings(line, Keywords.SetAccessor + ";", false, true);
                }

                if (isGetter || isSetter)
                {
                    if (next + 1 < lines.Count)
                    {
                        bool hasAccessorAttribute = false;
                        // The first accessor's index is kept for the expansion branch.
                        int firstAccessorLine = next;

                        if (TextMatch.StartsWithChar(line, '['))
                            hasAccessorAttribute = true;

                        // The accessor is appended straight after " {", so the result reads
                        // "public int X {get;".
                        newCode += line;

                        // skip to next line
                        next = CodeParser.NextCodeLine(lines, next + 1);
                        if (next == -1)
                            return;

                        line = lines[next].Trim();
                        CodeParser.SplitComment(ref line, out comment, false);

                        // check for the other accessor
                        int secondAccessorLine = -1;
                        // The second line only counts as an accessor if it is the opposite kind.
                        // Otherwise it must be the closing brace, checked below.
                        if (isGetter)
                        {
                            StringUtil.ReplaceText(ref line, Keywords.SetAccessor + " ;", Keywords.SetAccessor + ";", false, false, true);
                            isSetter = StringUtil.EndsWithOutsideStrings(line, Keywords.SetAccessor + ";", false, true);
                            if (isSetter)
                            {
                                secondAccessorLine = next;

                                if (TextMatch.StartsWithChar(line, '['))
                                    hasAccessorAttribute = true;
                            }
                        }
                        else if (isSetter)
                        {
                            StringUtil.ReplaceText(ref line, Keywords.GetAccessor + " ;", Keywords.GetAccessor + ";", false, false, true);
                            isGetter = StringUtil.EndsWithOutsideStrings(line, Keywords.GetAccessor + ";", false, true);
                            if (isGetter)
                            {
                                secondAccessorLine = next;

                                if (TextMatch.StartsWithChar(line, '['))
                                    hasAccessorAttribute = true;
                            }
                        }

                        // The second accessor, which has the higher index, is expanded first.
                        // Inserting after it leaves firstAccessorLine valid, whereas the other
                        // order would shift the second index by two.
                        if (hasAccessorAttribute)
                        {
                            // accessor attributes need accessor bodies, so expand the accessors for later conversion
                            string indent = StringUtil.GetIndentation(lines[firstAccessorLine]);

                            if (secondAccessorLine > -1)
                            {
                                lines[secondAccessorLine] = lines[secondAccessorLine].TrimEnd(';');
                                lines.Insert(secondAccessorLine + 1, indent + "{");
                                lines.Insert(secondAccessorLine + 2, indent + "}");
                            }

                            // Dropping the ';' and adding indented "{" and "}" lines gives the
                            // accessor an empty body.
                            lines[firstAccessorLine] = lines[firstAccessorLine].TrimEnd(';');
                            lines.Insert(firstAccessorLine + 1, indent + "{");
                            lines.Insert(firstAccessorLine + 2, indent + "}");

                            // update the property
                            StringUtil.ReplaceWord(ref text, Keywords.PropertyModifier + " ", "", false, false, true);
                            // Returns without marking lines, so the expanded lines are processed
                            // as written.
                            return;
                        }

                        // Both orders reach the collapse: a setter found after a getter sets
                        // isSetter, and a getter found after a setter sets isGetter.
                        if (isGetter)
                        {
                            if (isSetter)
                            {
                                // collapse
                                newCode += line;

                                // skip to next line
                                next = CodeParser.NextCodeLine(lines, next + 1);
                                if (next == -1)
                                    return;

                                line = lines[next].Trim();
                                CodeParser.SplitComment(ref line, out comment, false);
                            }
                        }

                        // Either "}" or "};" ends the property.
                        bool isClosingCurly = line == "}" || line == "};";
                        // an initializer follows the closing brace
                        bool isInitializer = !isClosingCurly && TextMatch.StartsWithText(TextMatch.RemoveWhitespace(line), "}=");

                        // For "{", "get;", "set;", "} = 5;", the text becomes "public int X
                        // {get;set;} = 5;". Any other line leaves both the text and the lines
                        // unchanged.
                        if (isClosingCurly || isInitializer)
                        {
                            if (isClosingCurly)
                                text = newCode + "}";
                            else
                                text = newCode + line;

                            // The consumed line's comment is joined to any existing trailing
                            // comment with " - ".
                            if (comment.Length > 0)
                            {
                                if (trailingComment.Length > 0)
                                    trailingComment = trailingComment + " - " + comment;
                                else
                                    trailingComment = comment;
                            }

                            // Every line from the one after the property through the closing line
                            // is overwritten with "ignore", including blank or comment lines in
                            // between.
                            for (int i = lineIndex + 1; i <= next; i++)
                            {
                                lines[i] = "ignore";
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Strips the "checked(" and "unchecked(" wrappers and keeps the inner expression. A note is
    /// added once per kind found, and isUnchecked reports whether any unchecked wrapper was
    /// present.
    /// </summary>
    public static void ConvertCheckedExpressions(ref string text, out bool isUnchecked)
    {
        isUnchecked = false;

        // checked expression
        if (StringUtil.IndexOfOutsideStrings(text, "checked(", 0, false, true) > -1)
        {
            ConversionNotes.Add(NoteKind.NoEquivalentToChecked);

            int i = -1;
            while ((i = StringUtil.IndexOfOutsideStrings(text, "checked(", i + 1, false, true)) > -1)
            {
                int start = text.IndexOf('(', i);

                int end = BracketMatcher.FindClosing(text, start, BracketKind.Round);
                if (end > -1)
                {
                    // The closing parenthesis is removed first because it lies after i, and
                    // removing the prefix first would shift it. For "checked(a+b)", end = 11 is
                    // removed, then 8 characters at 0, leaving "a+b".
                    text = text.Remove(end, 1);
                    text = text.Remove(i, "checked(".Length);
                }
            }
        }

        // unchecked expression
        if (StringUtil.IndexOfOutsideStrings(text, "unchecked(", 0, false, true) > -1)
        {
            ConversionNotes.Add(NoteKind.NoEquivalentToUnchecked);

            isUnchecked = true;

            int i = -1;
            while ((i = StringUtil.IndexOfOutsideStrings(text, "unchecked(", i + 1, false, true)) > -1)
            {
                int start = text.IndexOf('(', i);

                int end = BracketMatcher.FindClosing(text, start, BracketKind.Round);
                if (end > -1)
                {
                    // Same order as the checked pass, for the same reason.
                    text = text.Remove(end, 1);
                    text = text.Remove(i, "unchecked(".Length);
                }
            }
        }
    }

    public static void QualifyDialogResult(ref string text, string baseType)
    {
        // A null base type compares as empty here but reaches EndsWithText unchanged.
        if ((baseType ?? "") == "Form" || TextMatch.EndsWithText(baseType, ".Form"))
        {
            // Qualification is skipped when DialogResult is declared in the code or among user
            // types, so a local DialogResult is not redirected.
            if (text.Contains("DialogResult") && DeclaredNames.Contains("DialogResult") == false && KnownTypes.UserTypes.Contains("DialogResult") == false)
            {
                // C++ output uses "::" between namespace parts and before the member; other
                // targets use dots.
                if (App.LanguageOutput == TargetLanguage.CPlusCode)
                {
                    StringUtil.ReplaceWord(ref text, "DialogResult.Abort", "System::Windows::Forms::DialogResult::Abort", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.Cancel", "System::Windows::Forms::DialogResult::Cancel", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.Ignore", "System::Windows::Forms::DialogResult::Ignore", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.No", "System::Windows::Forms::DialogResult::No", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.None", "System::Windows::Forms::DialogResult::None", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.OK", "System::Windows::Forms::DialogResult::OK", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.Retry", "System::Windows::Forms::DialogResult::Retry", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.Yes", "System::Windows::Forms::DialogResult::Yes", true, false, true);
                }
                else
                {
                    StringUtil.ReplaceWord(ref text, "DialogResult.Abort", "System.Windows.Forms.DialogResult.Abort", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.Cancel", "System.Windows.Forms.DialogResult.Cancel", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.Ignore", "System.Windows.Forms.DialogResult.Ignore", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.No", "System.Windows.Forms.DialogResult.No", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.None", "System.Windows.Forms.DialogResult.None", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.OK", "System.Windows.Forms.DialogResult.OK", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.Retry", "System.Windows.Forms.DialogResult.Retry", true, false, true);
                    StringUtil.ReplaceWord(ref text, "DialogResult.Yes", "System.Windows.Forms.DialogResult.Yes", true, false, true);
                }
            }
        }
    }

    /// <summary>
    /// Each '(' outside strings is visited in turn, including nested ones. For "Foo(out int n)", it
    /// inserts "Dim n As int" before the statement, built from the keyword constants, and rewrites
    /// the argument to "out n". A type of var is declared as Object.
    /// </summary>
    public static void DeclareArgumentVariables(ref string text, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        // Declare variables introduced inside argument lists before the statement.
        int i = -1;
        while ((i = StringUtil.IndexOfCharOutsideStrings(text, '(', i + 1)) > -1)
        {
            if (App.Cancelled)
                return;

            int parenEnd = BracketMatcher.FindClosing(text, i, BracketKind.Round);
            // An unmatched '(' ends the whole method, not just this group.
            if (parenEnd == -1)
                return;

            string args = BracketMatcher.GetInnerText(text, i, parenEnd).Trim();
            if (args.Length > 0)
            {
                bool needUpdate = false;
                string newArgs = "";
                // Splitting outside groups keeps commas inside nested calls or generics within one
                // argument.
                string[] array = StringUtil.SplitOutsideGroups(args, ',');
                for (int x = 0; x < array.Length; x++)
                {
                    if (x > 0)
                        newArgs += ", ";

                    string t = array[x].Trim();

                    if (TextMatch.StartsWithText(t, Keywords.OutKeyword + " "))
                    {
                        var tempVar = StringUtil.SplitOutsideGroups(t, ' ');
                        // Exactly three tokens are required, for example "out int n". The argument
                        // "out n" has two tokens and is copied unchanged.
                        if (tempVar.Length == 3)
                        {
                            needUpdate = true;

                            string type = tempVar[1].Trim();

                            string var = tempVar[2].Trim();

                            string attrTypeOf = Keywords.OutKeyword + " " + var;
                            newArgs += attrTypeOf;

                            string attrArgCode;
                            if (type == Keywords.VarKeyword)
                                attrArgCode = Keywords.DimKeyword + " " + var + " " + Keywords.AsKeyword + " Object";
                            else
                                attrArgCode = Keywords.DimKeyword + " " + var + " " + Keywords.AsKeyword + " " + type;

                            BlockKind localVariableDecl = CodeParser.GetBlockKind(text);
                            bool attrChanged = false;

                            // The inserted declaration can change text, so the '(' is found again
                            // by searching back from the old index and its closing parenthesis is
                            // recomputed.
                            CodeParser.InsertDeclaration(ref text, localVariableDecl, output, attrArgCode, lines, lineIndex, ref attrChanged, "");

                            // the inserted declaration shifts the line, so locate the parentheses again
                            i = text.LastIndexOf('(', i);
                            parenEnd = BracketMatcher.FindClosing(text, i, BracketKind.Round);
                        }
                        else
                        {
                            newArgs += t;
                        }
                    }
                    else
                    {
                        newArgs += t;
                    }
                }

                // Only the text between the parentheses is replaced, with arguments rejoined by ",
                // ". For "f(out int n)", i = 1 and parenEnd = 11, so the 9 characters "out int n"
                // become "out n".
                if (needUpdate)
                    StringUtil.ReplaceRange(ref text, i + 1, parenEnd - i - 1, newArgs);
            }
        }
    }
}
