/*
 * Rewrites single source lines, passed by ref, from C-style syntax toward Visual Basic text, and
 * edits line lists around a class header. The line rewriters cover bare object creation, char
 * literals and char indexers, the % operator and array creation with sizes. GetRenameReason
 * decides whether a declared name clashes with a type, member, local or type parameter, and its
 * reason can be passed to AddRenameNote to record a note in Messages. The loops over a line check
 * App.Cancelled and return early, leaving the line partly rewritten. Shared state is read from
 * ClassMembers, CurrentScope, Settings and ArrayOptions and is not changed here.
 */
using System;
using System.Collections.Generic;

internal static partial class StatementConverter
{
    /// <summary>
    /// Handles a statement that starts with the new keyword, bare or after "(", and turns it into a
    /// valid statement. When the argument list ends the line or is followed by ';', a temp variable
    /// declaration is prefixed; when other text follows, "Call " is prefixed. For example, "new
    /// Foo(1);" gets the temp name, typed as Foo, declared and assigned in front of it.
    /// </summary>
    public static void ConvertNewStatement(ref string line)
    {
        if (CodeText.StartsWithKeyword(line.TrimStart(new char[] {}), "(" + Keywords.NewKeyword + " ", false, true) || CodeText.StartsWithKeyword(line.TrimStart(new char[] {}), Keywords.NewKeyword + " ", false, true))
        {
            int newIndex = CodeText.IndexOf(line, Keywords.NewKeyword, 0, false, true);
            // The first non-blank character after the keyword decides the case: '(' or '=' means
            // this is not a creation of a named type, so the line is left alone.
            char next = CodeText.NextNonBlankChar(line, newIndex + Keywords.NewKeyword.Length);
            switch (next)
            {
                case '(':
                    break;
                case '=':
                    break;
                default:
                    // The type name is read from the text one character past the keyword; an empty
                    // result means there is no identifier and nothing is rewritten.
                    string typeName = TypeNameReader.FirstIdentifier(line.Substring((newIndex + Keywords.NewKeyword.Length) + 1));
                    if (typeName.Length == 0)
                    {
                        break;
                    }
                    int typeIndex = TextChecks.IndexOfText(line, typeName, newIndex + Keywords.NewKeyword.Length + 1);
                    char afterType = CodeText.NextNonBlankChar(line, typeIndex + typeName.Length);
                    // An object initializer right after the type gets "Call " in front; the next
                    // check then stops, because '{' is not '('.
                    if (afterType == '{')
                    {
                        line = CodeText.LeadingWhitespace(line) + "Call " + line.TrimStart(new char[] {});
                    }
                    if (afterType != '(')
                    {
                        break;
                    }
                    int openIndex = line.IndexOf('(', newIndex);
                    if (openIndex == -1)
                    {
                        break;
                    }
                    int argumentsOpen;
                    int argumentsClose;
                    // A generic argument list "(Of ...)" comes first, so the constructor arguments
                    // are the next round group after it. If none follows, "()" is inserted so that
                    // a second group always exists.
                    if (TextChecks.StartsWithText(line.Substring(openIndex), "(Of "))
                    {
                        int typeArgumentsClose = Brackets.FindClosing(line, openIndex, BracketKind.Round);
                        if (CodeText.NextNonBlankChar(line, typeArgumentsClose + 1) != '(')
                        {
                            line = line.Insert(typeArgumentsClose + 1, "()");
                        }
                        argumentsOpen = line.IndexOf('(', typeArgumentsClose + 1);
                        // The type name used in the temp declaration keeps its type arguments. For
                        // example, Foo becomes "Foo(Of T)".
                        typeName = typeName + line.Substring(openIndex, 1 + (typeArgumentsClose - openIndex));
                    }
                    else
                    {
                        argumentsOpen = openIndex;
                    }
                    argumentsClose = Brackets.FindClosing(line, argumentsOpen, BracketKind.Round);
                    // The arguments close the statement when their ')' is the last character or is
                    // followed only by ';'. In that case the result is assigned to a fresh temp
                    // name; otherwise the line is treated as a call.
                    if ((argumentsClose == (line.Length - 1)) || (CodeText.NextNonBlankChar(line, argumentsClose + 1) == ';'))
                    {
                        string tempName = NameGenerator.TempVariableName;
                        line = CodeText.LeadingWhitespace(line) + Keywords.DimKeyword + " " + tempName + " " + Keywords.AsKeyword + " " + typeName + " = " + line.TrimStart(new char[] {});
                    }
                    else
                    {
                        line = CodeText.LeadingWhitespace(line) + "Call " + line.TrimStart(new char[] {});
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Adds one note to Messages explaining why a name was renamed. Any "@" prefix is removed from
    /// the name first. Each message ends in ':' and leaves the rest of the note to follow.
    /// KeywordFieldNameInDesignerFile, None and any other reason add nothing.
    /// </summary>
    public static void AddRenameNote(string name, bool isParameter, RenameReason reason)
    {
        switch (reason)
        {
            case RenameReason.SameNameAsType:
                // For three reasons the wording depends on isParameter: this one,
                // SameNameAsEnclosingMethod and SameNameLocalAsMethodGenericTypeParameter. The
                // other reasons use fixed text.
                if (isParameter)
                {
                    Messages.Add(MessageKind.Note, "The parameter " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
                    return;
                }
                Messages.Add(MessageKind.Note, "The variable " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
                return;
            case RenameReason.FieldSameNameAsOtherClassMember:
                Messages.Add(MessageKind.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields to have the same name as other class members:");
                return;
            case RenameReason.SameNameAsEnclosingMethod:
                if (isParameter)
                {
                    Messages.Add(MessageKind.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic will not allow parameters with the same name as their enclosing function or property:");
                    return;
                }
                Messages.Add(MessageKind.Note, "The local variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same name as their enclosing function or property:");
                return;
            case RenameReason.SameNameOtherLocal:
                Messages.Add(MessageKind.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same name as parameters or other local variables:");
                return;
            case RenameReason.LocalSameNameAsClassMember:
                Messages.Add(MessageKind.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not handle local variables named the same as class members well:");
                return;
            case RenameReason.SameNameLocalAsMethodGenericTypeParameter:
                if (isParameter)
                {
                    Messages.Add(MessageKind.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic does not allow parameters with the same name as method-level generic type parameters:");
                    return;
                }
                Messages.Add(MessageKind.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not allow local variables with the same name as method-level generic type parameters:");
                return;
            case RenameReason.SameNameFieldAsClassGenericTypeParameter:
                Messages.Add(MessageKind.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields with the same name as class-level generic type parameters:");
                return;
            case RenameReason.MethodSameNameAsOtherMethod:
                Messages.Add(MessageKind.Note, "The method " + name.Replace("@", "") + " was renamed since Visual Basic does not allow same-signature methods with the same name:");
                return;
            case RenameReason.KeywordFieldNameInDesignerFile:
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Sets reason to the first clash found, or to None. Checks run in a fixed order, and the first
    /// match wins. When checkConflicts is false, the result is always None.
    /// </summary>
    public static void GetRenameReason(bool checkConflicts, string name, bool isField, string enclosingName, bool checkEnclosingName, int scopeLevel, out RenameReason reason)
    {
        reason = RenameReason.None;
        if (checkConflicts)
        {
            string otherCaseName;
            // Builds the name with its first letter in the other case before the type lookup.
            // "Foo" becomes "foo", because the whole name is lowercased, and "foo" becomes "Foo".
            // The method reads name[0], so name must have at least one character.
            if (char.IsUpper(name[0]))
            {
                otherCaseName = name.ToLower();
            }
            else
            {
                otherCaseName = char.ToUpper(name[0]) + name.Substring(1);
            }
            bool isTypeName = KnownTypes.Contains(otherCaseName, 0);
            if (isTypeName)
            {
                reason = RenameReason.SameNameAsType;
                return;
            }
            // Fields are checked only against methods, properties, nested types, events and class
            // type parameters, and then return. The local and parameter checks below never apply
            // to fields.
            if (isField)
            {
                if (ClassMembers.IsMethod(name) || ClassMembers.IsProperty(name) || NestedTypes.IsDeclared(name) || ClassMembers.IsEvent(name))
                {
                    reason = RenameReason.FieldSameNameAsOtherClassMember;
                    return;
                }
                List<string> classTypeParameters = CurrentScope.ClassTypeParameters;
                if (classTypeParameters != null)
                {
                    foreach (string typeParameter in classTypeParameters)
                    {
                        if (CodeText.SameIdentifier(name, typeParameter))
                        {
                            reason = RenameReason.SameNameFieldAsClassGenericTypeParameter;
                            return;
                        }
                    }
                }
                // An "@"-prefixed field name is flagged only in a designer file. AddRenameNote
                // writes no message for this reason.
                if (TextChecks.StartsWithChar(name, '@') && Settings.IsDesignerFile)
                {
                    reason = RenameReason.KeywordFieldNameInDesignerFile;
                }
                return;
            }
            // A scopeLevel of 0 means parameter level. Parameters are not checked against other
            // locals, and they get the "disposing" exception below.
            bool isParameterLevel = scopeLevel == 0;
            if (checkEnclosingName && string.Equals(name, enclosingName, StringComparison.OrdinalIgnoreCase))
            {
                reason = RenameReason.SameNameAsEnclosingMethod;
                return;
            }
            if (!isParameterLevel && ClassMembers.IsLocal(name))
            {
                reason = RenameReason.SameNameOtherLocal;
                return;
            }
            if (ClassMembers.IsField(name))
            {
                // A parameter named exactly "disposing" (case-sensitive) may share a field's name
                // and is not renamed. Because this branch belongs to an if/else chain, such a name
                // also skips the method type parameter check.
                if (!(isParameterLevel && (name == "disposing")))
                {
                    reason = RenameReason.LocalSameNameAsClassMember;
                    return;
                }
            }
            else if (ClassMembers.IsMethod(name))
            {
                reason = RenameReason.LocalSameNameAsClassMember;
                return;
            }
            else
            {
                // Method type parameters are only compared when the name matched neither a field
                // nor a method.
                if (CurrentScope.MethodTypeParameters != null)
                {
                    foreach (string typeParameter in CurrentScope.MethodTypeParameters)
                    {
                        if (CodeText.SameIdentifier(name, typeParameter))
                        {
                            reason = RenameReason.SameNameLocalAsMethodGenericTypeParameter;
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prefixes an unqualified class member reference with "ClassName." in a static context, or
    /// with the Me keyword otherwise. position is moved past the inserted text so the caller can
    /// keep scanning after the name. For example, with position 10 and className "Util", "Util." is
    /// inserted at 10 and position becomes 15.
    /// </summary>
    public static void QualifyMember(ref string line, string name, string qualifier, ref int position, bool inStaticMember, bool inStaticClass, string className)
    {
        // A name that already has a qualifier is never changed, and neither is a name that is not
        // a class member.
        if (qualifier.Length > 0)
        {
            return;
        }
        if (ClassMembers.IsMember(name))
        {
            if (inStaticMember || inStaticClass)
            {
                // With no class name available in a static context, nothing is inserted, because
                // "." alone would not be valid.
                if (className.Length <= 0)
                {
                    return;
                }
                line = line.Insert(position, className + ".");
                position = position + (className.Length + 1);
                return;
            }
            line = line.Insert(position, Keywords.MeKeyword + ".");
            position = position + (Keywords.MeKeyword.Length + 1);
        }
    }

    /// <summary>
    /// Wraps a non-empty char-typed expression as AscW(...) so it can be used as a number. It
    /// returns true only when it wrapped the expression, which lets ConvertCharIndexers tell
    /// whether anything changed.
    /// </summary>
    public static bool WrapCharExpression(ref string expression)
    {
        if ((expression.Length > 0) && (ExpressionTypes.IsCharExpression(expression) == true))
        {
            expression = "AscW(" + expression + ")";
            return true;
        }
        return false;
    }

    public static void ConvertCharLiterals(ref string line)
    {
        // Scans the quotes outside comments. Each candidate is exactly four characters starting at
        // the quote, so a quote with fewer than four characters left ends the scan.
        int quoteIndex = -1;
        while ((quoteIndex = CodeText.IndexOf(line, "\"", quoteIndex + 1, false, true)) > -1)
        {
            if (App.Cancelled)
            {
                return;
            }
            if (line.Length <= (quoteIndex + 3))
            {
                break;
            }
            if (CodeText.IsCharLiteral(line.Substring(quoteIndex, 4)))
            {
                string literal = line.Substring(quoteIndex, 4);
                int literalEnd = quoteIndex + literal.Length;
                // ConvertCharLiteral may change the line and quoteIndex. SkipStringLiteral then
                // continues from the updated index, and a result of -1 stops the method.
                ConvertCharLiteral(ref line, literal, ref quoteIndex, ref literalEnd);
            }
            quoteIndex = CodeText.SkipStringLiteral(line, quoteIndex);
            if (quoteIndex == -1)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Wraps char expressions used as indexes in AscW(...), for every bracket group on the line.
    /// For example, "m[c]" with c typed as Char becomes "m[AscW(c)]". Empty indexes and brackets
    /// with no identifier before them are skipped.
    /// </summary>
    public static void ConvertCharIndexers(ref string line)
    {
        int openIndex = -1;
        while ((openIndex = CodeText.IndexOf(line, '[', openIndex + 1)) > -1)
        {
            if (App.Cancelled)
            {
                return;
            }
            int closeIndex = Brackets.FindClosing(line, openIndex, BracketKind.Square);
            string indexText = Brackets.InnerText(line, openIndex, closeIndex).Trim();
            if (indexText.Length != 0)
            {
                string target = TypeNameReader.LastIdentifier(line.Substring(0, openIndex));
                if (target.Length != 0)
                {
                    string declaredType;
                    string typeArguments;
                    string rest;
                    // Indexes are left as chars when the target's declaration parses with type
                    // arguments that begin "(Of Char" or "(Of System.Char", because such a
                    // collection is keyed by Char itself.
                    if ((!ExpressionTypes.TryParseDeclaration(target, true, out declaredType, out typeArguments, out rest) || (typeArguments.Length <= 0)) || ((!TextChecks.StartsWithText(typeArguments, "(Of Char") && !TextChecks.StartsWithText(typeArguments, "(Of System.Char"))))
                    {
                        // Each comma-separated index at top level is trimmed and wrapped on its
                        // own. They are rejoined with ", ", so the bracket text is only replaced
                        // when at least one part changed and unchanged lines keep their spacing.
                        string[] parts = CodeText.SplitTopLevel(indexText, ',');
                        string converted = "";
                        bool changed = false;
                        for (int i = 0; i < parts.Length; i++)
                        {
                            if (i > 0)
                            {
                                converted = converted + ", ";
                            }
                            string part = parts[i].Trim();
                            if (WrapCharExpression(ref part))
                            {
                                changed = true;
                            }
                            converted = converted + part;
                        }
                        if (changed)
                        {
                            CodeText.ReplaceRange(ref line, openIndex + 1, (closeIndex - openIndex) - 1, converted);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a type name to the matching Visual Basic conversion function, such as CInt or CStr. An
    /// empty string means no function applies. Under Settings.LegacyTarget, the unsigned types and
    /// SByte also return an empty string.
    /// </summary>
    private static string GetConversionFunction(string typeName)
    {
        switch (ExpressionTypes.GetTypeKind(typeName))
        {
            case TypeKind.Int:
                return "CInt";
            case TypeKind.UnsignedInt:
                if (Settings.LegacyTarget)
                {
                    return "";
                }
                return "CUInt";
            case TypeKind.Long:
                return "CLng";
            case TypeKind.UnsignedLong:
                if (Settings.LegacyTarget)
                {
                    return "";
                }
                return "CULng";
            case TypeKind.Short:
                return "CShort";
            case TypeKind.UnsignedShort:
                if (Settings.LegacyTarget)
                {
                    return "";
                }
                return "CUShort";
            case TypeKind.Boolean:
                return "CBool";
            case TypeKind.String:
                return "CStr";
            case TypeKind.Double:
                return "CDbl";
            case TypeKind.Decimal:
                return "CDec";
            case TypeKind.Float:
                return "CSng";
            case TypeKind.Char:
                return "CChar";
            case TypeKind.Date:
                return "CDate";
            case TypeKind.Byte:
                return "CByte";
            case TypeKind.SByte:
                if (Settings.LegacyTarget)
                {
                    return "";
                }
                return "CSByte";
            case TypeKind.Object:
                return "CObj";
            default:
                return "";
        }
    }

    /// <summary>
    /// Turns the % operator into Mod, including the compound "%=" form. Lines without '%' return at
    /// once.
    /// </summary>
    public static void ConvertModOperator(ref string line)
    {
        if (line.IndexOf('%') == -1)
        {
            return;
        }
        // Compound assignment is rewritten only for Java input, or when the line does not contain
        // "operator". A "%=" preceded by '<' is left as it is.
        if ((App.Language == SourceLanguage.JavaCode) || (CodeText.IndexOf(line, "operator", 0, false, false) == -1))
        {
            int assignIndex = -1;
            int found = CodeText.IndexOf(line, "%=", 0, false, true);
            assignIndex = found;
            if ((found > -1) && (CodeText.PreviousNonBlankChar(line, assignIndex - 1) != '<'))
            {
                string left = line.Substring(0, assignIndex).Trim();
                string right = line.Substring(assignIndex + 2).Trim();
                // "x %= y" is rewritten as "x = x Mod y", keeping the leading whitespace. The
                // right side is not bracketed.
                line = CodeText.LeadingWhitespace(line) + left + " = " + left + " Mod " + right;
            }
        }
        // The replacements go from the spaced forms to the bare form, so every remaining % becomes
        // " Mod " without doubled spaces. For example, "a % b", "a %b" and "a%b" all end up as "a
        // Mod b".
        CodeText.ReplaceOutsideStrings(ref line, " % ", " Mod ", true, false, true);
        CodeText.ReplaceOutsideStrings(ref line, " %", " Mod ", true, false, true);
        CodeText.ReplaceOutsideStrings(ref line, "% ", " Mod ", true, false, true);
        CodeText.ReplaceOutsideStrings(ref line, "%", " Mod ", true, false, true);
    }

    /// <summary>
    /// Moves the Inherits lines found at depth 1 inside a class body to just before the class line.
    /// Each moved line is left as "ignore" in its old place, so later indexes stay valid. The
    /// method returns true only if at least one line moved.
    /// </summary>
    public static bool MoveHeaderLines(List<string> lines, int classIndex)
    {
        // Depth starts at 1 for the class body. When an update reports that the block closed, the
        // scan stops at the end of this class.
        BlockDepth depth = new BlockDepth(1);
        List<string> moved = new List<string>();
        bool collecting = false;
        for (int i = classIndex + 1; i < lines.Count; i++)
        {
            string text = lines[i].Trim();
            // Blank lines and whole-line comments are skipped. A trailing comment is split off so
            // it cannot affect the keyword test or the depth count.
            if ((text.Length == 0) || TextChecks.StartsWithText(text, App.CommentMarker))
            {
                continue;
            }
            string comment;
            CommentSplitter.Split(ref text, out comment, false);
            bool closed;
            if (depth.Update(text, out closed))
            {
                if (closed)
                {
                    break;
                }
            }
            // collecting is reset on every line, so only Inherits lines themselves are moved, and
            // only those directly in the class body, not in nested blocks.
            if ((depth.Depth == 1) && CodeText.StartsWithKeyword(text, Keywords.InheritsKeyword, false, true))
            {
                collecting = true;
            }
            else
            {
                collecting = false;
            }
            if (collecting)
            {
                moved.Add(lines[i]);
                lines[i] = "ignore";
            }
        }
        if (moved.Count <= 0)
        {
            return false;
        }
        // The lines are inserted starting at classIndex in their original order, which pushes the
        // class line down. With classIndex 5 and two moved lines, they land at 5 and 6, and the
        // class line moves to 7.
        int insertIndex = classIndex - 1;
        for (int i = 0; i < moved.Count; i++)
        {
            insertIndex++;
            lines.Insert(insertIndex, moved[i]);
        }
        return true;
    }

    /// <summary>
    /// Marks as "ignore" each Inherits line that directly follows the class line, skipping blanks
    /// and comment lines. It stops at the first other line.
    /// </summary>
    public static void IgnoreHeaderLines(List<string> lines, int classIndex)
    {
        for (int i = classIndex + 1; i < lines.Count; i++)
        {
            string text = lines[i].Trim();
            if ((text.Length == 0) || TextChecks.StartsWithText(text, App.CommentMarker))
            {
                continue;
            }
            if (!CodeText.StartsWithKeyword(text, Keywords.InheritsKeyword, false, true))
            {
                break;
            }
            lines[i] = "ignore";
        }
    }

    /// <summary>
    /// Rewrites sized array creations so each size becomes an upper bound, and makes sure an
    /// initializer follows. For example, "New Integer[5]" at the end of a line becomes "New
    /// Integer[4]{}".
    /// </summary>
    public static void ConvertArrayCreation(ref string line)
    {
        int newIndex = -1;
        // Each occurrence of the new operator followed by a space is handled in turn. isAssigned
        // records whether '=' comes directly before it, which the initializer handling below
        // relies on.
        while ((newIndex = CodeText.IndexOfWord(line, Keywords.NewOperator + " ", newIndex + 1, false, true)) > -1)
        {
            if (App.Cancelled)
            {
                return;
            }
            string rest = line.Substring((newIndex + Keywords.NewOperator.Length) + 1);
            string typeName = TypeNameReader.FirstIdentifier(rest);
            bool isAssigned = CodeText.PreviousNonBlankChar(line, newIndex - 1) == '=';
            int boundsStart;
            // For a generic type, the bounds are looked for after the "(Of ...)" group. If that
            // group has no closing bracket, the search falls back to right after the type name.
            if (TextChecks.StartsWithText(TextChecks.RemoveWhitespace(rest), typeName + "(Of"))
            {
                int typeArgumentsOpen = TextChecks.IndexOfText(rest, "(Of ");
                int typeArgumentsClose = Brackets.FindClosing(rest, typeArgumentsOpen, BracketKind.Round);
                if (typeArgumentsClose > -1)
                {
                    boundsStart = typeArgumentsClose + 1;
                }
                else
                {
                    boundsStart = typeName.Length;
                }
            }
            else
            {
                boundsStart = typeName.Length;
            }
            if (TextChecks.StartsWithChar(rest.Substring(boundsStart), '[') || TextChecks.StartsWithText(rest.Substring(boundsStart), " ["))
            {
                bool addedInitializer = false;
                bool hasInitializer = false;
                int bracketIndex = line.IndexOf('[', newIndex);
                string sizeText = Brackets.InnerText(line, bracketIndex, BracketKind.Square);
                string upperBounds = "";
                // Empty brackets need no bound change. When the creation is assigned, they are
                // treated as having an initializer already.
                if (sizeText.Trim().Length == 0)
                {
                    if (isAssigned)
                    {
                        hasInitializer = true;
                    }
                }
                else
                {
                    int bracketClose = Brackets.FindMatching(line, bracketIndex, BracketKind.Square);
                    // When the size bracket ends the line, "{}" is appended, and for an assignment
                    // this counts as an added initializer. When '{' follows, the initializer
                    // already exists. Any other following text gets "{}" inserted after the
                    // bracket.
                    if ((bracketClose + 1) == line.Length)
                    {
                        line = line + "{}";
                        if (isAssigned)
                        {
                            addedInitializer = true;
                        }
                    }
                    else if (CodeText.NextNonBlankChar(line, bracketClose + 1) == '{')
                    {
                        if (isAssigned)
                        {
                            hasInitializer = true;
                        }
                    }
                    else
                    {
                        line = line.Insert(bracketClose + 1, "{}");
                    }
                    string[] sizes = CodeText.SplitTopLevel(sizeText, ',');
                    for (int i = 0; i < sizes.Length; i++)
                    {
                        string bound;
                        string size = sizes[i].Trim();
                        TypeKind literalKind;
                        bool isLiteral = NumericLiterals.TryGetKind(size, out literalKind);
                        // Integer literal sizes are reduced by one, so "5" becomes "4". A size of
                        // "0" gives -1, which is written as an empty bound. Long literals follow
                        // the same rule.
                        if (isLiteral && (literalKind == TypeKind.Int))
                        {
                            int intBound = NumericLiterals.ToInt(size) - 1;
                            if (intBound == -1)
                            {
                                bound = "";
                            }
                            else
                            {
                                bound = intBound.ToString();
                            }
                        }
                        else if (isLiteral && (literalKind == TypeKind.Long))
                        {
                            long longBound = NumericLiterals.ToLong(size) - 1L;
                            if (longBound == -1)
                            {
                                bound = "";
                            }
                            else
                            {
                                bound = longBound.ToString();
                            }
                        }
                        else if (size.Length > 0)
                        {
                            // A size that is not a literal is handed to NumericLiterals.MinusOne
                            // to build its bound text. An empty part stays empty.
                            bound = NumericLiterals.MinusOne(size);
                        }
                        else
                        {
                            bound = "";
                        }
                        if (i == 0)
                        {
                            upperBounds = bound;
                        }
                        else
                        {
                            upperBounds = upperBounds + ", " + bound;
                        }
                    }
                    // Only the text inside the size bracket is replaced, with the bounds joined by
                    // ", ". For example, "[5, n]" becomes "[4, " followed by the MinusOne text for
                    // n, then "]".
                    CodeText.ReplaceRange(ref line, bracketIndex + 1, sizeText.Length, upperBounds);
                }
                // With ArrayOptions.MoveBoundsToVariable set, a declaration of the form "As T ...
                // = New T[...]" is simplified. This applies only to Dim, Static or field
                // declarations.
                if ((addedInitializer || hasInitializer) && (ArrayOptions.MoveBoundsToVariable))
                {
                    string firstWord = TypeNameReader.FirstIdentifier(line);
                    if ((((firstWord == Keywords.DimKeyword) || (firstWord == Keywords.StaticKeyword)) || IsFieldDeclaration(line)))
                    {
                        int equalsIndex = line.LastIndexOf('=', newIndex);
                        if (CodeText.IndexOfWord(line.Substring(0, equalsIndex), Keywords.AsKeyword + " " + typeName, 0, false, true) > -1)
                        {
                            if (hasInitializer)
                            {
                                int braceIndex = CodeText.IndexOf(line, '{', equalsIndex);
                                if (braceIndex > -1)
                                {
                                    // An existing initializer is kept, and the creation text
                                    // between '=' and '{' is replaced by one space. This leaves "=
                                    // {...}".
                                    line = line.Remove(equalsIndex + 1, (braceIndex - equalsIndex) - 1).Insert(equalsIndex + 1, " ");
                                }
                            }
                            else if (addedInitializer && !ArrayOptions.KeepBoundsOnNew)
                            {
                                int declarationBracket = line.IndexOf('[');
                                if ((declarationBracket > -1) && (declarationBracket < newIndex))
                                {
                                    // For an initializer that was added, the line is cut at '='
                                    // and the upper bounds go into the declaration's own bracket.
                                    // No bounds means "-1", so the declared array is empty.
                                    line = line.Substring(0, equalsIndex).TrimEnd(new char[] {});
                                    int declarationBracketClose = Brackets.FindClosing(line, declarationBracket, BracketKind.Square);
                                    if (upperBounds.Length == 0)
                                    {
                                        upperBounds = "-1";
                                    }
                                    CodeText.ReplaceRange(ref line, declarationBracket + 1, (declarationBracketClose - declarationBracket) - 1, upperBounds);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills names with the bare names from an "(Of ...)" list. For example, "(Of In T, U As
    /// IComparable)" gives T and U. The list is cleared first and stays empty when the text is not
    /// a closed "(Of ...)" group.
    /// </summary>
    public static void GetTypeParameterNames(string typeParameters, List<string> names)
    {
        names.Clear();
        if (TextChecks.StartsWithText(typeParameters, "(Of ") && TextChecks.EndsWithChar(typeParameters, ')'))
        {
            typeParameters = typeParameters.Substring("(Of ".Length);
            typeParameters = typeParameters.Substring(0, typeParameters.Length - 1);
            string[] parts = CodeText.SplitTopLevel(typeParameters, ',');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim();
                // An In or Out variance prefix and any " As " constraint are removed before the
                // name is added.
                if (TextChecks.StartsWithText(part, "In "))
                {
                    part = part.Substring("In ".Length);
                }
                else if (TextChecks.StartsWithText(part, "Out "))
                {
                    part = part.Substring("Out ".Length);
                }
                int asIndex = TextChecks.IndexOfText(part, " As ");
                if (asIndex > -1)
                {
                    part = part.Substring(0, asIndex).TrimEnd(new char[] {});
                }
                names.Add(part.Trim());
            }
        }
    }
}
