/*
 * Rewrites fragments of C# source, passed as ref strings, into VB syntax: generic argument lists,
 * the as and typeof operators, named-argument colons, lambdas, Nullable(Of T), Convert.ToXxx
 * calls, and the headers of class, struct, interface and enum declarations. Most methods scan with
 * an index that begins at -1 and resumes one past the previous hit, editing the string in place so
 * later matches are found in the edited text. Several loops poll App.StopProcessing so a long run
 * can end early. The declaration converters split a header at its base-list colon, rewrite
 * keywords, and report base types through out parameters and caller-owned lists, using
 * DeclarationLookup to add types inherited from each base.
 */
using System;
using System.Collections.Generic;

internal static partial class GeneralReplacements
{
    /// <summary>
    /// Each row pairs a Convert method name (column 0) with the VB conversion function that
    /// replaces it (column 1). ConvertConvertMethodsToCastFunctions walks the rows in this order,
    /// so Convert.ToInt32 becomes CInt and Convert.ToString becomes CStr.
    /// </summary>
    private static readonly string[,] ConvertMethodCastFunctions =
    {
        { "Convert.ToBoolean", "CBool" },
        { "Convert.ToByte", "CByte" },
        { "Convert.ToChar", "CChar" },
        { "Convert.ToDateTime", "CDate" },
        { "Convert.ToDecimal", "CDec" },
        { "Convert.ToDouble", "CDbl" },
        { "Convert.ToInt16", "CShort" },
        { "Convert.ToInt32", "CInt" },
        { "Convert.ToInt64", "CLng" },
        { "Convert.ToSingle", "CSng" },
        { "Convert.ToString", "CStr" },
        { "Convert.ToSByte", "CSByte" },
        { "Convert.ToUInt16", "CUShort" },
        { "Convert.ToUInt32", "CUInt" },
        { "Convert.ToUInt64", "CULng" }
    };

    /// <summary>
    /// Converts C# generic method call syntax like method&lt;String&gt;(arg) to VB syntax like method(Of String)(arg).
    /// </summary>
    public static void ConvertGenericMethodsCallSyntax(ref string inputString)
    {
        // Starting at -1 makes the first search begin at index 0. Each later pass begins one past
        // the last '<' handled. After a conversion that position falls inside the inserted "(Of ",
        // so a nested '<' further on is still reached.
        int genericAttributeListStartingIndex = -1;

        while ((genericAttributeListStartingIndex = inputString.FindIndex('<', (genericAttributeListStartingIndex + 1))) > -1)
        {
            if (App.StopProcessing)
                break;

            // A doubled '<' is a shift operator rather than a type list. Advancing the index makes
            // the next search start after the second '<'. For "a << 2", the hit at i moves to i+1
            // and the scan resumes at i+2, so neither '<' is converted.
            if (genericAttributeListStartingIndex + 1 < inputString.Length && inputString[genericAttributeListStartingIndex + 1] == '<') // skip over C# shift operation
                genericAttributeListStartingIndex++;
            else
            {
                int matchingCloseSquareBracketIndex;
                // If no matching close bracket is found, the '<' is left unchanged and the scan
                // moves on.
                if ((matchingCloseSquareBracketIndex = CSharpGenericMethodsCallIdentifier.IndexOfMatchingCloseSquareBracket(inputString, genericAttributeListStartingIndex)) > -1)
                {
                    // The replacement below writes at the index just after '<' for
                    // genericArgList.Length characters, so this text must begin right after the
                    // '<'.
                    string genericArgList = CSharpGenericMethodsCallIdentifier.GetAttributeListUsingOpenSquareBracketIndex(inputString, (genericAttributeListStartingIndex));
                    bool commaSeparatedListOfGenericArgs = false;
                    bool isDeclaration = false;

                    string tempGenericArgList = genericArgList;
                    // A blank list skips all argument rewriting. Its brackets are still converted
                    // at the end of this branch.
                    if (tempGenericArgList.Trim().Length > 0)
                    {
                        // A parenthesized argument list gets VB parameter syntax. "(int x, string
                        // y)" splits into "int x" and "string y". Each part is cut at its first
                        // space into type and name, giving "(x As int, y As string)". A part
                        // without a space is copied unchanged. Type names are not converted here.
                        if (tempGenericArgList.StartsWithChar('(') && tempGenericArgList.EndsWithChar(')'))
                        {
                            // Takes the text inside the outer parentheses. If that text is empty,
                            // the list keeps its original "()".
                            string tempString = HelperFunctionsGlobal.GetTextBetween(tempGenericArgList, 0, tempGenericArgList.Length - 1);

                            if (tempString.Length > 0)
                            {
                                string[] paramList = tempString.SplitTopLevel(',', false);

                                tempGenericArgList = "(";
                                for (int i = 0; i < paramList.Length; i++)
                                {
                                    if (i > 0)
                                        tempGenericArgList += ", ";

                                    string param = paramList[i].Trim();
                                    int spaceIndex = param.IndexOf(' ');
                                    if (param.IndexOf(' ') > -1)
                                    {
                                        string paramType = param.Substring(0, spaceIndex).TrimEnd();
                                        string paramName = param.Substring(spaceIndex).TrimStart();

                                        tempGenericArgList += paramName + " As " + paramType;

                                        if (App.DebugMode)
                                            VBCodeValidator.AddUsedIdentifier(paramType);
                                    }
                                    else
                                    {
                                        tempGenericArgList += param;

                                        if (App.DebugMode)
                                            VBCodeValidator.AddUsedIdentifier(param);
                                    }
                                }
                                tempGenericArgList += ")";
                            }
                        }

                        // handle jagged array types:
                        tempGenericArgList = tempGenericArgList.ReplaceText("[", "(", true, false, true).ReplaceText("]", ")", true, false, true);

                        // handle dynamic keyword inside a type argument (e.g. MethodOrType<dynamic, dynamic>):
                        if (tempGenericArgList.IndexOfCompare("dynamic", 0, true) > -1)
                        {
                            // Records globally that a dynamic type argument was turned into
                            // Object. Code elsewhere that reads HelperFunctionsGlobal may depend
                            // on this.
                            HelperFunctionsGlobal._containsObjectDeclarationWithInitializer = true;
                            tempGenericArgList = tempGenericArgList.ReplaceWord("dynamic", "Object", true, true);
                        }

                        // Writes the rewritten list back into the input. The parameter rewrite can
                        // change its length, so the close-bracket index is looked up again on the
                        // next line before it is used at the end.
                        inputString = inputString.Replace(genericAttributeListStartingIndex + 1, genericArgList.Length, tempGenericArgList);
                        matchingCloseSquareBracketIndex = CSharpGenericMethodsCallIdentifier.IndexOfMatchingCloseSquareBracket(inputString, genericAttributeListStartingIndex);

                        isDeclaration = false;
                        // Checks each argument to decide whether the brackets really enclose type
                        // arguments. The first argument that fails the check stops the loop and
                        // flags the list.
                        string[] genericArgs = tempGenericArgList.SplitTopLevel(',', false);
                        for (int i = 0; i < genericArgs.Length; i++)
                        {
                            string trimmedArg = genericArgs[i].Trim();

                            string unparsedTrimmedArg;
                            // A variance modifier is stripped before the type is parsed. The flag
                            // makes the code below capitalize "out "/"in " to VB's Out/In.
                            if (trimmedArg.StartsWithOrdinal("out "))
                            {
                                unparsedTrimmedArg = trimmedArg.Substring("out ".Length);
                                commaSeparatedListOfGenericArgs = true;
                            }
                            else if (trimmedArg.StartsWithOrdinal("in "))
                            {
                                unparsedTrimmedArg = trimmedArg.Substring("in ".Length);
                                commaSeparatedListOfGenericArgs = true;
                            }
                            else
                                unparsedTrimmedArg = trimmedArg;

                            // When the parsed type name equals the whole argument, the argument is
                            // accepted without further checks. When it differs, the argument holds
                            // more than a bare name and is examined below.
                            string strippedTypeName = CSharpGenericMethodsCallIdentifier.ParseTypeName(unparsedTrimmedArg, 0);

                            if (App.DebugMode) // for looking at debug output:
                                VBCodeValidator.AddUsedIdentifier(strippedTypeName);

                            if (strippedTypeName != unparsedTrimmedArg)
                            {
                                // A name followed by '(' counts as a type only if that first '('
                                // closes on the last character. "int()" has '(' at 3 and ')' at 4,
                                // which equals Length - 1, so it is accepted. "Foo(x) y" is
                                // rejected.
                                if (HelperFunctionsVB.RoundTripString(unparsedTrimmedArg).StartsWithOrdinal(strippedTypeName + "("))
                                {
                                    int indOfOpenParen = genericArgs[i].IndexOf('(');
                                    if (HelperFunctionsGlobal.FindCharMatchingCloseRoundBracket(genericArgs[i], indOfOpenParen) == genericArgs[i].TrimEnd().Length - 1)
                                        continue;
                                    else
                                    {
                                        isDeclaration = true;
                                        break;
                                    }
                                }
                                else if (!HelperFunctionsVB.RoundTripString(unparsedTrimmedArg).StartsWithOrdinal(strippedTypeName + "<"))
                                {
                                    isDeclaration = true;
                                    break;
                                }
                            }
                        }

                        if (isDeclaration)
                            continue;

                        // "out " and "Out " have the same length, as do "in " and "In ". The text
                        // between the brackets therefore keeps its length and
                        // matchingCloseSquareBracketIndex stays valid.
                        if (commaSeparatedListOfGenericArgs)
                        {
                            string genericList = inputString.Substring(genericAttributeListStartingIndex, matchingCloseSquareBracketIndex + 1 - genericAttributeListStartingIndex);
                            genericList = genericList.ReplaceWord("out ", "Out ", true, true).ReplaceWord("in ", "In ", true, true);

                            inputString = inputString.Replace(genericAttributeListStartingIndex, genericList.Length, genericList);
                        }
                    }

                    // The close bracket is changed first because replacing '<' with the four
                    // characters "(Of " shifts every later index by three. "Foo<int>(x)" becomes
                    // "Foo<int)(x)" and then "Foo(Of int)(x)".
                    inputString = inputString.ReplaceAt(matchingCloseSquareBracketIndex, ')');

                    // replace the opening angle bracket
                    inputString = inputString.ReplaceAt(genericAttributeListStartingIndex, "(Of ");
                }
            }
        }
    }

    /// <summary>
    /// Convert the as operator to CType and TryCast VB syntax.
    /// </summary>
    public static void ConvertAsOperator(ref string inputString)
    {
        // change as operator to CType or TryCast function syntax
        int asKeywordIndex = -1;
        // Each hit of "as" from one past the previous hit is handled. If the replacement below
        // finds no match, that hit is simply passed over on the next search.
        while ((asKeywordIndex = inputString.IndexOfCompare("as", (asKeywordIndex + 1), true)) > -1)
        {
            if (App.StopProcessing)
                break;

            // The left operand is taken from the text before "as". The type expression starts
            // right after the two letters of "as".
            string leftOperand = CSharpHelperFunctions.GetLValue(inputString, asKeywordIndex, CSharpHelperFunctions.BreakOutReason.None).Trim();
            string refExpr = CSharpHelperFunctions.GetRefExpression(inputString, (asKeywordIndex + 2), CSharpHelperFunctions.BreakOutReason.None).Trim();

            // This helper function parses an expression string by breaking it into smaller pieces
            // and putting those pieces in the output parameters.
            CSharpHelperFunctions.ConvertAsOperatorTypeToVBAnalog(refExpr, out var typeName, out var arrayComponent, out var nullableComponent);
            // typeName is split from any array and nullable parts, which are appended back
            // unchanged after the converted name.
            string vbTypeName = CSharpHelperFunctions.ConvertTypeName(typeName);

            // VB's TryCast accepts only reference types, so value types are converted with CType.
            string castFunctionToken = TypeLookup.IsValueType(typeName) ? "CType" : "TryCast";

            // The pattern is rebuilt from the trimmed operands with single spaces around "as".
            // Only text spaced exactly that way is replaced, turning "x as Foo" into "TryCast(x,
            // Foo)" with Foo passed through ConvertTypeName.
            inputString = inputString.ReplaceText(leftOperand + " as " + refExpr, castFunctionToken + "(" + leftOperand + ", " + vbTypeName + arrayComponent + nullableComponent + ")", false, false, true);

            // When the whole string begins with a parenthesized cast, the outer pair is removed.
            // The close paren goes first so the open index stays valid. "(TryCast(a, B)).M"
            // becomes "TryCast(a, B).M".
            if (HelperFunctionsVB.RoundTripString(inputString).StartsWithOrdinal("(" + castFunctionToken + "("))
            {
                int openRoundBracketIndex = inputString.IndexOf('(');
                int closeRoundBracketIndex = HelperFunctionsGlobal.FindCharMatchingCloseRoundBracket(inputString, openRoundBracketIndex);
                if (closeRoundBracketIndex > -1)
                {
                    inputString = inputString.Remove(closeRoundBracketIndex, 1);
                    inputString = inputString.Remove(openRoundBracketIndex, 1);
                }
            }
        }
    }
    /// <summary>
    /// Handle the typeof C# operator.
    /// </summary>
    public static void HandleTypeOfOperator(ref string inputString)
    {
        int typeOfStartingIndex = -1;
        // "typeof" (6 characters) is replaced by "GetType" (7 characters). The '(' is therefore
        // searched for again from the hit rather than computed. The loop ends because each handled
        // "typeof(" no longer exists when the next search starts one past it.
        while ((typeOfStartingIndex = inputString.IndexOfCompare("typeof(", (typeOfStartingIndex + 1), true)) > -1)
        {
            inputString = inputString.Replace(typeOfStartingIndex, "typeof".Length, "GetType");

            int openRoundBracketIndex = inputString.IndexOf('(', typeOfStartingIndex);
            int closeRoundBracketIndex = HelperFunctionsGlobal.FindCharMatchingCloseRoundBracket(inputString, openRoundBracketIndex);
            string expressionBlock = HelperFunctionsGlobal.GetTextBetween(inputString, openRoundBracketIndex, closeRoundBracketIndex);
            string tempExpressionBlock = expressionBlock;
            // Only the text inside the parentheses goes through ConvertReferenceTypes. It is
            // written back only if that call changed it.
            ConvertReferenceTypes(ref expressionBlock);

            if (expressionBlock != tempExpressionBlock)
                inputString = inputString.Replace( openRoundBracketIndex + 1, closeRoundBracketIndex - openRoundBracketIndex - 1, expressionBlock);

            // Registers the type expression as a used identifier for debug output.
            if (App.DebugMode) // for looking at debug output:
                VBCodeValidator.AddUsedIdentifier(expressionBlock);
        }
    }
    /// <summary>
    /// Convert C# named argument colons to the VB := syntax, skipping conditional operators.
    /// </summary>
    public static void ConvertObjectInitializerAssignments(ref string inputString)
    {
        // Returns quickly when there is no colon at all.
        if (inputString.IndexOf(':') == -1)
            return;

        int colonIndex = -1;
        while ((colonIndex = inputString.FindIndex(':', (colonIndex + 1))) > -1)
        {
            if (App.StopProcessing)
                break;

            // A colon in the last position cannot be followed by "=", and it ends the scan.
            if (colonIndex == inputString.Length - 1) // colon at end skip and break from loop
                break;

            // A colon outside any round brackets is no named argument, and the scan stops. A '?'
            // from the open bracket up to the colon marks a conditional operator, and that colon
            // is left alone.
            int openRoundBracketIndex = DelimiterHelper.FindEnclosingOpen(inputString, colonIndex, BracketType.Round);
            if (openRoundBracketIndex == -1)
                return;

            // The '?' is searched for from the enclosing '('. "Foo(name: 1)" has no '?', so it
            // becomes "Foo(name:= 1)". In "(a ? b : c)" the '?' comes before the colon, so nothing
            // changes. The inserted '=' lies just past the colon, so the next search starts on it
            // and moves ahead.
            int questionMarkIndex = inputString.FindIndex('?', openRoundBracketIndex);
            if (questionMarkIndex <= -1 || questionMarkIndex >= colonIndex)
                inputString = inputString.Insert((colonIndex + 1), "=");
        }
    }
    /// <summary>
    /// Convert an anonymous function to a VB lambda. Can be used for light or full lambdas.
    /// </summary>
    public static bool ConvertAnonymousFunctionToLambda(ref string inputString, bool isFullLambda, LanguageConversion.ScopeTrackingInformation scopeTrackingInformation)
    {
        // Only the first "=>" in the string is converted.
        if (inputString.ContainsOrdinal("=>"))
        {
            int lambdaOperatorIndex = inputString.IndexOfOrdinal("=>");

            int closeRoundBracketIndex;
            int openRoundBracketIndex;
            // With a parenthesized parameter list, the last ')' before "=>" and its matching '('
            // bound the parameters. If there is no matching '(', the method returns false without
            // changing anything.
            if (inputString.GetPreviousNonWhitespaceChar(lambdaOperatorIndex - 1) == ')') // if there are parens
            {
                closeRoundBracketIndex = inputString.LastIndexOf(')', lambdaOperatorIndex - 1);
                openRoundBracketIndex = HelperFunctionsGlobal.FindIndexOfMatchingOpenCharacter(inputString, closeRoundBracketIndex);

                if (openRoundBracketIndex == -1)
                    return false;

                // A space is inserted so that "async(" becomes "async (". The open index moves one
                // place to follow the shift.
                if (inputString.MatchesBefore(openRoundBracketIndex - 1, "async", false, true, true))
                {
                    inputString = inputString.Insert(openRoundBracketIndex, " ");
                    openRoundBracketIndex++;
                }
            }
            else // the parameter is not in parenthesis
            {
                // A single bare parameter, as in "x => x + 1", is located and wrapped to give "(x)
                // => x + 1". This lets both forms continue with the same bracket indexes.
                string param = inputString.GetRValue(lambdaOperatorIndex - 1);
                int paramStartIndex = inputString.LastIndexOf(param, lambdaOperatorIndex, StringComparison.Ordinal);

                // The paramStartIndex > 0 test keeps the lookbehind for "async" from reading
                // before the start of the string.
                if (paramStartIndex>0 && inputString.MatchesBefore(paramStartIndex - 1, "async", false, true, true))
                {
                    inputString = inputString.Insert(paramStartIndex, " ");
                    paramStartIndex++;
                }

                inputString = inputString.Replace(paramStartIndex, param.Length, '(' + param + ')'); // add parens around the parameter
                openRoundBracketIndex = paramStartIndex;
                // The first ')' after the inserted '(' is the one just added around the parameter.
                closeRoundBracketIndex = inputString.IndexOf(')', openRoundBracketIndex + 1);
            }

            if (closeRoundBracketIndex > -1) // if parens were found
            {
                // Everything from the open paren onward is rebuilt by ConvertLambdaBlockBody,
                // using the current block depth. The result is the prefix, then the full or light
                // lambda replacement string, then the body in parentheses. The method returns true
                // only on this path.
                string blockBody = ConvertLambdaBlockBody(inputString, openRoundBracketIndex, scopeTrackingInformation.BlockStack.Count);
                inputString = inputString.Substring(0, openRoundBracketIndex) + (isFullLambda ?  NameReplacementTables.LambdaReplacementString : NameReplacementTables.LightLambdaReplacementString) + "(" + blockBody + ")";
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Convert e.g. Nullable(Of Integer) to Integer?
    /// </summary>
    public static void HandleCSharpNullableTypeSyntax(ref string inputString)
    {
        // "Nullable(Of " always contains '(', so a string without one has nothing to convert.
        if (inputString.IndexOf('(') == -1)
        {
            return;
        }

        int nullableIndex = -1;
        while ((nullableIndex = inputString.FindIndex("Nullable(Of ", (nullableIndex + 1), false, false)) > -1)
        {
            if (App.StopProcessing)
                break;

            int openRoundBracketIndex = inputString.IndexOf('(', nullableIndex);
            int matchingCloseRoundBracketIndex = HelperFunctionsGlobal.FindCharMatchingCloseRoundBracket(inputString, openRoundBracketIndex);

            if (matchingCloseRoundBracketIndex > -1)
            {
                // The text between the brackets, minus its leading "Of ", is the wrapped type.
                // "Nullable(Of Integer)" yields "Integer".
                string typeName = HelperFunctionsGlobal.GetTextBetween(inputString, openRoundBracketIndex, matchingCloseRoundBracketIndex).Substring("Of ".Length);

                if (typeName.Length > 0)
                {
                    int asKeywordIndex;
                    // The As keyword is located only when it is the word directly before Nullable.
                    // Otherwise asKeywordIndex stays -1, which forces the "T?" form below.
                    if (inputString.GetRValue(nullableIndex - 1) == NameReplacementTables.AsKeyword)
                        asKeywordIndex = inputString.LastIndexOfCompare(NameReplacementTables.AsKeyword, nullableIndex, true);
                    else
                        asKeywordIndex = -1;

                    // The string contains a lambda or a delegate, whether written in C# or already
                    // converted.
                    bool nullableIssuesExist = inputString.IndexOfCompare(NameReplacementTables.LambdaReplacementString, 0, true) > -1 || inputString.IndexOfCompare(NameReplacementTables.DelegateKeyword, 0, true) > -1 || inputString.IndexOfCompare(CSharpKeywords.LambdaOperator, 0, true) > -1 || inputString.IndexOfCompare("delegate", 0, true) > -1;

                    // The '?' stays on the type ("Integer?") when there is no As, when framework
                    // attributes are chosen, or when a lambda or delegate is present and the text
                    // from the As fails the keyboard-character check.
                    if (asKeywordIndex == -1 || Options.Current.UseFrameworkAttributes || (nullableIssuesExist && !inputString.AreAllCharsOnKeyboard(asKeywordIndex, TextIterationSkipDirection.Round)))
                        inputString = inputString.Replace(nullableIndex, 1 + matchingCloseRoundBracketIndex - nullableIndex, typeName + "?");
                    else
                    {
                        // A '(' right after the type also keeps the '?' on the type, as in "As
                        // Nullable(Of Integer)()", which becomes "As Integer?()".
                        if (inputString.GetNextNonWhitespaceChar(matchingCloseRoundBracketIndex + 1) == '(')
                            inputString = inputString.Replace(nullableIndex, 1 + matchingCloseRoundBracketIndex - nullableIndex, typeName + "?");
                        else
                        {
                            // Otherwise the type loses its wrapper and the '?' moves to the
                            // declared name. The replacement lies after the As keyword, so
                            // asKeywordIndex is still correct.
                            inputString = inputString.Replace(nullableIndex, 1 + matchingCloseRoundBracketIndex - nullableIndex, typeName);
                            // If a parenthesized part ends just before As, the '?' goes before its
                            // opening paren. "x() As Nullable(Of Integer)" becomes "x?() As
                            // Integer".
                            if (inputString.GetPreviousNonWhitespaceChar(asKeywordIndex - 1) == ')')
                            {
                                int closeRoundBracketIndex = inputString.LastIndexOf(')', asKeywordIndex);
                                int matchingOpenIndex = HelperFunctionsGlobal.FindCharMatchingOpenRoundBracket(inputString, closeRoundBracketIndex);
                                if (matchingOpenIndex > -1)
                                    inputString = inputString.Insert(matchingOpenIndex, "?");
                            }
                            else
                            {
                                // The insertion lands just before the space that precedes As. "Dim
                                // x As Nullable(Of Integer)" becomes "Dim x? As Integer".
                                inputString = inputString.Insert(asKeywordIndex - 1, "?");
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Convert reference type syntax to a VB analog in a type reference expression.
    /// </summary>
    public static void ConvertReferenceTypes(ref string inputString)
    {
        // The whole conversion is done by GetTypeNameInDeclarationContext. HandleTypeOfOperator
        // uses this method on the text inside GetType(...).
        inputString = CSharpHelperFunctions.GetTypeNameInDeclarationContext(inputString);
    }
    /// <summary>
    /// Convert a C# class declaration header and its base list to VB.
    /// </summary>
    public static void ConvertClassDeclaration(ref string inputString, string className, int genericParameterCount, List<string> implementedTypes, List<BaseTypeEntry> baseTypeEntries, TypeDeclarationInfo declarationInfo, out string baseClassName, out string baseClassGenericArguments, out bool isStaticClass)
    {
        baseClassName = "";
        baseClassGenericArguments = "";
        // A missing declarationInfo counts as not partial.
        bool isPartial = declarationInfo != null && declarationInfo.IsPartial;

        if (!TypeDeclarationHelper.HasAccessModifier(inputString))
        {
            // A partial type part with no modifier of its own takes the access modifier recorded
            // for the type, keeping the line's leading whitespace. A class named App is excluded.
            if (isPartial && className != "App" && declarationInfo != null && declarationInfo.AccessModifier.Length > 0)
                inputString = inputString.GetLeadingWhitespace() + declarationInfo.AccessModifier + " " + inputString.Trim();
        }

        int baseListIndex = TypeDeclarationHelper.IndexOfBaseListColon(inputString);
        string declaration, baseList;
        if (baseListIndex > -1)
        {
            // A where clause after the base list stays with the declaration, and the base list is
            // the text between the colon and "where". "class A : B, IC where T : new()" gives the
            // declaration "class A where T : new()" and the base list "B, IC".
            int whereIndex = inputString.IndexOfCompare("where", baseListIndex, true);
            if (whereIndex > -1)
            {
                declaration = inputString.Substring(0, baseListIndex).TrimEnd() + " " + inputString.Substring(whereIndex);
                baseList = inputString.Substring(baseListIndex + 1, whereIndex - baseListIndex - 1).Trim();
            }
            else
            {
                declaration = inputString.Substring(0, baseListIndex).TrimEnd();
                baseList = inputString.Substring(baseListIndex + 1).TrimStart();
            }
        }
        else
        {
            declaration = inputString;
            baseList = "";
        }

        bool isTopLevel = ConversionState.Instance.NestingLevel == 0;

        // The third argument is false only for a partial class named App.
        ConvertAccessModifiers(ref declaration, isTopLevel, !isPartial || className != "App");

        declaration = declaration.ReplaceWord(CSharpKeywords.ClassKeyword, NameReplacementTables.ClassKeyword, false, true);
        declaration = declaration.ReplaceWord(CSharpKeywords.AbstractKeyword, NameReplacementTables.MustInheritKeyword, false, true);
        declaration = declaration.ReplaceWord(CSharpKeywords.SealedKeyword, NameReplacementTables.NotInheritableKeyword, false, true);
        declaration = declaration.ReplaceWord(NameReplacementTables.NewKeyword, NameReplacementTables.NewKeywordVBEquivalent, false, true);
        declaration = declaration.ReplaceWord("partial ", NameReplacementTables.PartialKeywordVBEquivalent + " ", false, true);

        // VB has no static class modifier. The keyword is removed here, and the flag later adds
        // NotInheritable.
        if (declaration.IndexOfCompare(CSharpKeywords.StaticKeyword + " ", 0, true) > -1)
        {
            declaration = declaration.ReplaceText(CSharpKeywords.StaticKeyword + " ", "", false, false, true);
            isStaticClass = true;
        }
        else
            isStaticClass = false;

        // move the Partial keyword in front of the access modifiers
        if (declaration.FindIndex(NameReplacementTables.PublicKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, 0, false, true) > -1)
            declaration = declaration.ReplaceWord(NameReplacementTables.PublicKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, NameReplacementTables.PartialKeywordVBEquivalent + " " + NameReplacementTables.PublicKeyword, false, true);
        else if (declaration.FindIndex(NameReplacementTables.PrivateKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, 0, false, true) > -1)
            declaration = declaration.ReplaceWord(NameReplacementTables.PrivateKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, NameReplacementTables.PartialKeywordVBEquivalent + " " + NameReplacementTables.PrivateKeyword, false, true);
        else if (declaration.FindIndex(NameReplacementTables.ProtectedKeyword + " " + NameReplacementTables.FriendKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, 0, false, true) > -1)
            declaration = declaration.ReplaceWord(NameReplacementTables.ProtectedKeyword + " " + NameReplacementTables.FriendKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, NameReplacementTables.PartialKeywordVBEquivalent + " " + NameReplacementTables.ProtectedKeyword + " " + NameReplacementTables.FriendKeyword, false, true);
        else if (declaration.FindIndex(NameReplacementTables.FriendKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, 0, false, true) > -1)
            declaration = declaration.ReplaceWord(NameReplacementTables.FriendKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, NameReplacementTables.PartialKeywordVBEquivalent + " " + NameReplacementTables.FriendKeyword, false, true);
        else if (declaration.FindIndex(NameReplacementTables.ProtectedKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, 0, false, true) > -1)
            declaration = declaration.ReplaceWord(NameReplacementTables.ProtectedKeyword + " " + NameReplacementTables.PartialKeywordVBEquivalent, NameReplacementTables.PartialKeywordVBEquivalent + " " + NameReplacementTables.ProtectedKeyword, false, true);

        ConvertGenericTypeParameters(ref declaration, null);

        // inputString has not changed since the first lookup, so this returns the same index.
        baseListIndex = TypeDeclarationHelper.IndexOfBaseListColon(inputString);
        List<string> baseTypeFullNames = new List<string>();
        List<string> baseTypeNames = new List<string>();
        List<int> baseTypeGenericCounts = new List<int>();
        if (baseListIndex == -1)
        {
            // With no base list, a partial part takes its base class and interfaces from another
            // part found by name and generic count. The name is qualified with the current
            // namespace when there is one.
            if (isPartial)
            {
                string matchedName;
                TypeDeclarationInfo otherPart;
                if (ConversionState.Instance.CurrentNamespace.Length > 0)
                    otherPart = DeclarationLookup.Instance.FindTypeDeclaration(ConversionState.Instance.CurrentNamespace + "." + className, genericParameterCount, out matchedName);
                else
                    otherPart = DeclarationLookup.Instance.FindTypeDeclaration(className, genericParameterCount, out matchedName);

                if (otherPart != null)
                {
                    if (otherPart.BaseClass != null)
                    {
                        baseClassName = otherPart.BaseClass.Name;
                        baseClassGenericArguments = otherPart.BaseClass.GenericArguments;
                    }

                    if (otherPart.Interfaces != null)
                    {
                        for (int i = 0; i < otherPart.Interfaces.Count; i++)
                        {
                            // C# generic argument text is rewritten bracket for bracket, so "<int,
                            // string>" becomes "(Of int, string)".
                            string genericArguments = otherPart.Interfaces[i].GenericArguments.Replace("<", "(Of ").Replace('>', ')');
                            baseTypeFullNames.Add(otherPart.Interfaces[i].Name + genericArguments);
                            baseTypeNames.Add(otherPart.Interfaces[i].Name);
                            baseTypeGenericCounts.Add(otherPart.Interfaces[i].GenericArgumentCount);
                        }
                    }
                }
            }
        }
        else
        {
            // Entries are expected in VB generic form, because their arguments are found by "(Of
            // ". The first entry is the base class unless the lookup knows it as an interface with
            // that name and generic count.
            string[] baseListEntries = baseList.SplitTopLevel(',', false);
            string firstEntry = baseListEntries[0].Trim();
            string firstEntryName;
            string firstEntryGenericArguments = "";
            int firstGenericStartIndex = firstEntry.IndexOfText("(Of ");
            if (firstGenericStartIndex > -1)
            {
                firstEntryGenericArguments = firstEntry.Substring(firstGenericStartIndex);
                firstEntryName = firstEntry.Substring(0, firstGenericStartIndex).TrimEnd();
            }
            else
                firstEntryName = firstEntry;

            int firstEntryGenericCount = GenericArgumentHelper.GetArgumentCount(firstEntryGenericArguments);
            bool firstEntryIsInterface;
            if (firstEntryName.Length > 0 && TypeDeclarationHelper.IsInterface(firstEntryName, firstEntryGenericCount))
                firstEntryIsInterface = true;
            else
            {
                firstEntryIsInterface = false;
                baseClassName = firstEntryName;
                baseClassGenericArguments = firstEntryGenericArguments;
            }

            // The loop skips the base class when the first entry is one. Every remaining entry is
            // added to implementedTypes and to the three parallel lists, which stay the same
            // length.
            for (int i = firstEntryIsInterface ? 0 : 1; i < baseListEntries.Length; i++)
            {
                string entry = baseListEntries[i].Trim();
                implementedTypes.Add(entry);
                baseTypeFullNames.Add(entry);

                string entryName;
                int genericStartIndex = entry.IndexOfText("(Of ");
                if (genericStartIndex > -1)
                {
                    // The matching ')' of "(Of " gives the full argument text, which is counted,
                    // for example "(Of K, V)".
                    int genericEndIndex = HelperFunctionsGlobal.FindCharMatchingCloseRoundBracket(entry, genericStartIndex);
                    entryName = entry.Substring(0, genericStartIndex).TrimEnd();
                    string genericArguments = entry.Substring(genericStartIndex, 1 + genericEndIndex - genericStartIndex);
                    baseTypeGenericCounts.Add(GenericArgumentHelper.GetArgumentCount(genericArguments));
                }
                else
                {
                    entryName = entry;
                    baseTypeGenericCounts.Add(0);
                }
                baseTypeNames.Add(entryName);
            }
        }

        // Each direct base type is added first, followed by the types DeclarationLookup reports it
        // inherits. The base class itself is not added here; it goes out through baseClassName.
        for (int i = 0; i < baseTypeFullNames.Count; i++)
        {
            baseTypeEntries.Add(new BaseTypeEntry(baseTypeFullNames[i], baseTypeNames[i], baseTypeGenericCounts[i]));

            List<TypeReference> inheritedTypes = DeclarationLookup.Instance.GetBaseTypes(baseTypeNames[i], baseTypeGenericCounts[i]);
            if (inheritedTypes != null)
            {
                foreach (TypeReference inheritedType in inheritedTypes)
                {
                    string genericArguments = inheritedType.GenericArguments.Replace("<", "(Of ").Replace('>', ')');
                    baseTypeEntries.Add(new BaseTypeEntry(inheritedType.FullName + genericArguments, inheritedType.FullName, inheritedType.GenericArgumentCount));
                }
            }
        }

        // The base list is left out of the returned header. Its contents reach the caller only
        // through the out parameters and lists.
        inputString = declaration;

        // NotInheritable is added before Class for a former static class, unless it is already
        // present.
        if (isStaticClass && inputString.IndexOfText(NameReplacementTables.NotInheritableKeyword) == -1)
            inputString = inputString.ReplaceWord(NameReplacementTables.ClassKeyword, NameReplacementTables.NotInheritableKeyword + " " + NameReplacementTables.ClassKeyword, false, true);
    }
    /// <summary>
    /// Convert a C# struct declaration header and its interface list to VB.
    /// </summary>
    public static void ConvertStructDeclaration(ref string inputString, List<string> implementedTypes, List<string> allBaseTypes)
    {
        // readonly and ref structs have no VB form. The modifier is dropped and recorded as an
        // unsupported feature.
        if (inputString.IndexOfCompare(CSharpKeywords.ReadOnlyKeyword, 0, true) > -1)
        {
            inputString = inputString.ReplaceWord(CSharpKeywords.ReadOnlyKeyword + " ", "", false, true);
            ConversionNotes.AddUnsupportedFeature(CSharpFeature.ReadOnlyStruct);
        }

        if (inputString.IndexOfCompare(CSharpKeywords.RefKeyword, 0, true) > -1)
        {
            inputString = inputString.ReplaceWord(CSharpKeywords.RefKeyword + " ", "", false, true);
            ConversionNotes.AddUnsupportedFeature(CSharpFeature.RefStruct);
        }

        // The header is split at the base-list colon exactly as in ConvertClassDeclaration,
        // keeping any where clause with the declaration.
        int baseListIndex = TypeDeclarationHelper.IndexOfBaseListColon(inputString);
        string declaration, baseList;
        if (baseListIndex > -1)
        {
            int whereIndex = inputString.IndexOfCompare("where", baseListIndex, true);
            if (whereIndex > -1)
            {
                declaration = inputString.Substring(0, baseListIndex).TrimEnd() + " " + inputString.Substring(whereIndex);
                baseList = inputString.Substring(baseListIndex + 1, whereIndex - baseListIndex - 1).Trim();
            }
            else
            {
                declaration = inputString.Substring(0, baseListIndex).TrimEnd();
                baseList = inputString.Substring(baseListIndex + 1).TrimStart();
            }
        }
        else
        {
            declaration = inputString;
            baseList = "";
        }

        bool isTopLevel = ConversionState.Instance.NestingLevel == 0;

        ConvertAccessModifiers(ref declaration, isTopLevel, true);

        declaration = declaration.ReplaceWord(CSharpKeywords.StructKeyword, NameReplacementTables.StructureKeyword, false, true);
        declaration = declaration.ReplaceWord("partial ", NameReplacementTables.PartialKeywordVBEquivalent + " ", false, true);
        declaration = declaration.ReplaceWord(NameReplacementTables.NewKeyword, NameReplacementTables.NewKeywordVBEquivalent, false, true);

        ConvertGenericTypeParameters(ref declaration, null);

        baseListIndex = TypeDeclarationHelper.IndexOfBaseListColon(inputString);
        // A struct has no base class, so every entry is treated as an implemented type.
        // implementedTypes receives only the direct entries. allBaseTypes receives each entry
        // followed by the types inherited from it.
        if (baseListIndex > -1)
        {
            foreach (string baseListEntry in baseList.SplitTopLevel(',', false))
            {
                string entry = baseListEntry.Trim();
                implementedTypes.Add(entry);

                string entryName;
                int genericCount;
                int genericStartIndex = entry.IndexOfText("(Of ");
                List<TypeReference> inheritedTypes;
                if (genericStartIndex > -1)
                {
                    int genericEndIndex = HelperFunctionsGlobal.FindCharMatchingCloseRoundBracket(entry, genericStartIndex);
                    entryName = entry.Substring(0, genericStartIndex).TrimEnd();
                    genericCount = GenericArgumentHelper.GetArgumentCount(entry.Substring(genericStartIndex, 1 + genericEndIndex - genericStartIndex));
                }
                else
                {
                    entryName = entry;
                    genericCount = 0;
                }

                allBaseTypes.Add(entry);

                inheritedTypes = DeclarationLookup.Instance.GetBaseTypes(entryName, genericCount);
                if (inheritedTypes != null)
                {
                    foreach (TypeReference inheritedType in inheritedTypes)
                    {
                        string genericArguments = inheritedType.GenericArguments.Replace("<", "(Of ").Replace('>', ')');
                        allBaseTypes.Add(inheritedType.FullName + genericArguments);
                    }
                }
            }
        }

        inputString = declaration;
    }
    /// <summary>
    /// Convert a C# interface declaration header to VB and build the Inherits clause from its base interfaces.
    /// </summary>
    public static void ConvertInterfaceDeclaration(ref string inputString, out string inheritsClause)
    {
        inheritsClause = "";

        int baseListIndex = TypeDeclarationHelper.IndexOfBaseListColon(inputString);
        string declaration, baseList;
        if (baseListIndex > -1)
        {
            int whereIndex = inputString.IndexOfCompare("where", baseListIndex, true);
            if (whereIndex > -1)
            {
                declaration = inputString.Substring(0, baseListIndex).TrimEnd() + " " + inputString.Substring(whereIndex);
                baseList = inputString.Substring(baseListIndex + 1, whereIndex - baseListIndex - 1).Trim();
            }
            else
            {
                declaration = inputString.Substring(0, baseListIndex).TrimEnd();
                baseList = inputString.Substring(baseListIndex + 1).TrimStart();
            }
        }
        else
        {
            declaration = inputString;
            baseList = "";
        }

        bool isTopLevel = ConversionState.Instance.NestingLevel == 0;

        ConvertAccessModifiers(ref declaration, isTopLevel, true);

        declaration = declaration.ReplaceWord(NameReplacementTables.NewKeyword, NameReplacementTables.NewKeywordVBEquivalent, false, true);
        // This is a text replacement, not a whole-word replacement, unlike the struct and class
        // keywords.
        declaration = declaration.ReplaceText(CSharpKeywords.InterfaceKeyword, NameReplacementTables.InterfaceKeyword, false, false, true);

        if (declaration.IndexOfCompare("partial", 0, true) > -1)
            declaration = declaration.ReplaceWord("partial ", NameReplacementTables.PartialKeywordVBEquivalent + " ", false, true);

        ConvertGenericTypeParameters(ref declaration, null);

        baseListIndex = TypeDeclarationHelper.IndexOfBaseListColon(inputString);
        // The base interfaces are joined, trimmed, into one clause. ": IA, IB" yields the Inherits
        // keyword followed by "IA, IB". The header itself is returned without them.
        if (baseListIndex > -1)
        {
            string[] baseInterfaces = baseList.SplitTopLevel(',', false);
            inheritsClause = NameReplacementTables.InheritsKeyword + " " + baseInterfaces[0].Trim();
            for (int i = 1; i < baseInterfaces.Length; i++)
            {
                string baseInterface = baseInterfaces[i].Trim();
                inheritsClause = inheritsClause + ", " + baseInterface;
            }
        }

        inputString = declaration;
    }
    /// <summary>
    /// Convert a C# enum declaration header to VB, turning the underlying type into an As clause.
    /// </summary>
    public static void ConvertEnumDeclaration(ref string inputString)
    {
        ConvertAccessModifiers(ref inputString, ConversionState.Instance.NestingLevel == 0, true);

        inputString = inputString.ReplaceWord(NameReplacementTables.NewKeyword, NameReplacementTables.NewKeywordVBEquivalent, false, true);
        inputString = inputString.ReplaceText(CSharpKeywords.EnumKeyword, NameReplacementTables.EnumKeyword, false, false, true);

        // The first colon marks the underlying type. A single space before it is removed so the
        // rebuilt clause does not start with two spaces.
        int colonIndex = inputString.IndexOf(':');
        if (colonIndex > -1)
        {
            if (inputString[colonIndex - 1] == ' ')
            {
                inputString = inputString.Remove(colonIndex - 1, 1);
                colonIndex--;
            }

            string underlyingType = CSharpHelperFunctions.ConvertTypeName(inputString.Substring(colonIndex + 1).Trim());
            // Only the names listed are kept as the underlying type, and anything else becomes
            // Integer.
            switch (underlyingType)
            {
                case "Byte":
                case "Long":
                case "Short":
                case "SByte":
                case "ULong":
                case "Integer":
                case "UInteger":
                case "UShort":
                case "System.SByte":
                case "System.UInt32":
                case "System.UInt64":
                case "System.UInt16":
                    break;
                default:
                    underlyingType = "Integer";
                    break;
            }

            // Everything from the colon to the end is replaced. "enum E : ulong" ends as "Enum E",
            // a space, the As keyword and " ULong", provided ConvertTypeName returns ULong.
            inputString = inputString.Replace(colonIndex, inputString.Length - colonIndex, " " + NameReplacementTables.AsKeyword + " " + underlyingType);
        }
    }
    /// <summary>
    /// Prefix a parenthesized await expression that is followed by a member access with Call.
    /// </summary>
    public static void AddCallToAwaitExpression(ref string inputString)
    {
        // Applies only when the string begins with "(await ". A VB statement cannot begin with
        // '(', so a parenthesized await followed by a member access is prefixed with Call. "(await
        // t).Run()" becomes "Call (await t).Run()".
        if (inputString.MatchesAt(0, "(await ", true, false, true))
        {
            int openRoundBracketIndex = inputString.IndexOf('(');
            int closeRoundBracketIndex = HelperFunctionsGlobal.FindCharMatchingCloseRoundBracket(inputString, openRoundBracketIndex);
            if (closeRoundBracketIndex > -1 && closeRoundBracketIndex + 1 < inputString.Length && inputString.GetNextNonWhitespaceChar(closeRoundBracketIndex + 1) == '.')
                inputString = inputString.Insert(openRoundBracketIndex, "Call ");
        }
    }
    /// <summary>
    /// Replace Convert.ToXxx calls with the matching VB conversion functions.
    /// </summary>
    public static void ConvertConvertMethodsToCastFunctions(ref string inputString)
    {
        // Both checks are quick exits: every target contains "Convert.To", and that contains a
        // '.'.
        if (inputString.IndexOf('.') == -1)
            return;

        if (inputString.IndexOfText("Convert.To") == -1)
            return;

        for (int i = 0; i < ConvertMethodCastFunctions.GetLength(0); i++)
        {
            string convertMethod = ConvertMethodCastFunctions[i, 0];
            string castFunction = ConvertMethodCastFunctions[i, 1];

            // The qualified "System." form is replaced first because the shorter "Convert.ToXxx"
            // pattern is part of it. Replacing the short form first could leave the "System."
            // prefix in front of the VB function.
            FunctionCallReplacer.ReplaceFunctionCall(ref inputString, "System." + convertMethod, castFunction, 1);
            FunctionCallReplacer.ReplaceFunctionCall(ref inputString, convertMethod, castFunction, 1);
        }
    }
}
