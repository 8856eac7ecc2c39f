/*
 * Rewrites single source lines from C# syntax into Visual Basic syntax, with one public method per
 * construct: foreach headers, preprocessor directives, global:: qualifiers and native-type
 * operator calls, and catch clauses. Each method edits the line in place through a ref string. The
 * shared String, Brackets and StringSearch helpers find keywords and matching parentheses and
 * splice text. ConvertForEach and ConvertCatchClause register the loop or exception variable with
 * Variables at nLevelCount + 1, so later lines of that block can resolve its type.
 * ConvertCatchClause can also consume the next code line of sLines, folding a filter into the
 * Catch line.
 */
using System;
using System.Collections.Generic;

namespace LorriVik
{
    internal static partial class Globals
    {
        /// <summary>
        /// Makes each parameter's Optional marker agree with ParameterList. An empty entry strips
        /// "Optional " and the "= default" part. A non-empty entry adds "Optional p = value" when
        /// the parameter is not already Optional. Nothing changes unless ParameterList has exactly
        /// nParamNum entries and the text between the parentheses splits into the same number of
        /// top-level parameters. Example: ParameterList {"", "5"} on "(Optional a As Integer = 1, b
        /// As Integer)" gives "(a As Integer, Optional b As Integer = 5)".
        /// </summary>
        private static void RevertParensAfterConversion(ref string sLine, List<string> ParameterList, int nParamNum)
        {
            if (ParameterList != null && ParameterList.Count == nParamNum)
            {
                int nIndex = StringHandling.FindParameterListOpening(sLine);
                if (nIndex > -1)
                {
                    int nClosingParenIndex = Brackets.FindClosing(sLine, nIndex, BracketType.Round);
                    if (nClosingParenIndex > -1)
                    {
                        string sParams = Brackets.GetContents(sLine, nIndex, nClosingParenIndex).Trim();

                        // Splitting outside brackets keeps commas inside nested type arguments or
                        // default expressions from being read as parameter separators.
                        string[] sParamList = String.SplitOutsideBrackets(sParams, ',');
                        if (sParamList.Length == ParameterList.Count)
                        {
                            bool bHasModifiedParameter = false;
                            string sFinalParamList = "";

                            int nIndex2 = 0;

                            while (nIndex2 < ParameterList.Count)
                            {
                                if (nIndex2 > 0)
                                {
                                    sFinalParamList += ", ";
                                }

                                bool bModified = false;

                                string sParam = sParamList[nIndex2].Trim();

                                // An empty entry means this position must not have a default
                                // value.
                                if (ParameterList[nIndex2].Length == 0)
                                {
                                    if (StringSearch.StartsWith(sParam, "Optional "))
                                    {
                                        int nEqualsIndex = sParam.IndexOf('=');

                                        if (nEqualsIndex > -1)
                                        {
                                            bModified = true;

                                            // The cut at '=' comes first because nEqualsIndex was
                                            // measured on the full parameter; dropping the prefix
                                            // first would shift that index by the prefix length.
                                            sParam = sParam.Substring(0, nEqualsIndex).TrimEnd();
                                            sParam = sParam.Substring("Optional ".Length);
                                        }
                                    }
                                }
                                else if (!StringSearch.StartsWith(sParam, "Optional "))
                                {
                                    bModified = true;
                                    // A parameter that is already Optional keeps its own default;
                                    // the list value is used only when the marker is missing.
                                    sParam = "Optional " + sParam + " = " + ParameterList[nIndex2];
                                }

                                sFinalParamList += sParam;

                                if (bModified)
                                {
                                    bHasModifiedParameter = true;
                                }

                                nIndex2 += 1;
                            }


                            // The text is rewritten only when at least one parameter changed, so
                            // untouched lines keep their original spacing.
                            if (bHasModifiedParameter)
                            {
                                // Starting at nIndex + 1 with length closing - opening - 1 covers
                                // exactly the text between the parentheses.
                                String.SpecialReplace(ref sLine, nIndex + 1, nClosingParenIndex - nIndex - 1, sFinalParamList);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a "foreach (declaration in collection)" header into "For Each name As Type In
        /// collection". It outputs the loop variable's name and, when that variable is newly
        /// registered under a converted name, that name as well. The keyword is found as the joined
        /// For and Each token. If the declaration cannot be parsed, sVarName is empty and the
        /// method returns after the parentheses have already been removed.
        /// </summary>
        public static void ConvertForEach(ref string sLine, int nLevelCount, out string sVarName, out string sConvertedName)
        {
            sConvertedName = "";

            int nForEachIndex = String.Find(sLine, Language.ForKeyword + Language.EachKeyword, 0, false, true);
            // This is the ')' that closes the header.
            String.RemoveLast(ref sLine, ')');

            int nParenIndex = sLine.IndexOf('(');

            // When a space already precedes '(', the paren is simply deleted. Otherwise it becomes
            // a space, so the keyword stays apart from the declaration.
            if (sLine[nParenIndex - 1] == ' ')
            {
                sLine = sLine.Remove(nParenIndex, 1);
            }
            else
            {
                String.ReplaceToken(ref sLine, "(", " ", false, false, true);
            }

            int nInIndex = String.FindWord(sLine, Language.InKeyword, nForEachIndex, false, true);
            // Only the two characters of the in keyword are replaced, so the line keeps its length
            // and nInIndex stays valid for the steps below.
            String.SpecialReplace(ref sLine, nInIndex, 2, String.Capitalize(Language.InKeyword));

            // The declaration starts one character past the joined keyword, where '(' was deleted
            // or turned into a space.
            int nDeclarationStart = nForEachIndex + Language.ForKeyword.Length + Language.EachKeyword.Length + 1;
            string sDeclaration = sLine.Substring(nDeclarationStart, nInIndex - nDeclarationStart).Trim();

            string sDataType, sArray;
            List<string> sVarNames, sDefaultValues;
            bool bIsDeclaration;
            string sTypeArgs;
            bool bAppendTypeArgs;
            string sModifiers;

            if (VariableConversion.ParseDeclaration(sDeclaration, false, out sModifiers, out sDataType, out sArray, out sVarNames, out bIsDeclaration, out sDefaultValues, out bAppendTypeArgs, out sTypeArgs))
            {
                sVarName = sVarNames[0];
            }
            else
            {
                sVarName = "";
                return;
            }

            int nCollectionIndex = nInIndex + Language.InKeyword.Length;
            string sCollection = sLine.Substring(nCollectionIndex).Trim();

            // For a query collection that starts with the from keyword, occurrences of the loop
            // variable's name inside the query are replaced with VariableNames.GetAlternateName of
            // that name.
            if (StringSearch.StartsWith(sCollection, Language.FromKeyword + " "))
            {
                String.ReplaceWord(ref sCollection, sVarName, VariableNames.GetAlternateName(sVarName), true, false, true);
                sLine = sLine.Substring(0, nCollectionIndex) + " " + sCollection;
            }

            bool bImplicitType = sDataType == Language.VarKeyword;

            string sCollectionType, sCollectionTypeArgs, sCollectionArray;

            // An explicit char loop variable is retyped to Byte when the collection is a generic
            // whose type argument is "(Of Byte)" or "(Of System.Byte)", or an array of a
            // Byte-typed element. Example: "foreach (char c in data)" with data a byte array gives
            // "c As Byte".
            if (!bImplicitType && sArray.Length == 0 && sTypeArgs.Length == 0 && Types.GetNativeType(sDataType) == VariableTypeEnum.Char && Types.GetExpressionType(sCollection, true, out sCollectionType, out sCollectionTypeArgs, out sCollectionArray))
            {
                if (sCollectionTypeArgs.Length > 0)
                {
                    if (sCollectionTypeArgs == "(Of Byte)" || sCollectionTypeArgs == "(Of System.Byte)")
                    {
                        sDataType = "Byte";
                    }
                }
                else if (sCollectionArray.Length > 0 && Types.GetNativeType(sCollectionType) == VariableTypeEnum.Byte)
                {
                    sDataType = "Byte";
                }
            }

            // A variable that is already declared is neither retyped nor added again; only its
            // declaration text is rewritten.
            bool bIsKnownVariable = Variables.IsDeclared(sVarName);

            if (!bIsKnownVariable)
            {
                string sExpressionType, sExpressionTypeArgs, sExpressionArray;

                // For var, the element type is inferred from the collection in this order. An
                // array uses its element type. A dictionary gives KeyValuePair with the
                // dictionary's type arguments. A single-argument generic uses that argument when
                // it is a type name. A string gives Char. Otherwise the type of collection[0] is
                // used.
                if (bImplicitType && Types.GetExpressionType(sCollection, true, out sExpressionType, out sExpressionTypeArgs, out sExpressionArray))
                {
                    if (sExpressionArray.Length > 0)
                    {
                        sDataType = sExpressionType;
                        sTypeArgs = sExpressionTypeArgs;
                    }
                    else if (sExpressionTypeArgs.Length > 0)
                    {
                        if (CollectionTypes.IsDictionaryType(sExpressionType))
                        {
                            sDataType = "KeyValuePair";
                            sTypeArgs = sExpressionTypeArgs;
                        }
                        else if (StringSearch.StartsWith(sExpressionTypeArgs, '(') && StringSearch.EndsWith(sExpressionTypeArgs, ')') && Generics.CountTypeArguments(sExpressionTypeArgs) == 1)
                        {
                            string sTypeArgument = Generics.GetTypeArgument(sExpressionTypeArgs);

                            Common.SplitType(sTypeArgument, out string sElementType, out string sElementTypeArgs, out string sElementArray);

                            if (Identifiers.IsTypeName(sElementType))
                            {
                                sDataType = sElementType;
                                sTypeArgs = sElementTypeArgs;
                                sArray = sElementArray;
                            }
                        }
                    }
                    else if (Types.GetNativeType(sExpressionType) == VariableTypeEnum.String)
                    {
                        sDataType = "Char";
                    }
                    else if (Types.GetExpressionType(sCollection + "[0]", true, out string sItemType, out string sItemTypeArgs, out string sItemArray))
                    {
                        sDataType = sItemType;
                        sTypeArgs = sItemTypeArgs;
                        sArray = sItemArray;
                    }
                }

                // The level is nLevelCount + 1, which places the variable in the loop body's scope
                // rather than the enclosing one.
                Variable oVariable = Variables.AddVariable(sVarName, false, false, false, "", sDataType, nLevelCount + 1, false, false, sTypeArgs, sArray, true, "", false, false, false);

                // sConvertedName stays empty unless AddVariable returns a variable with a
                // non-empty converted name.
                if (oVariable != null && oVariable.ConvertedName.Length > 0)
                {
                    sConvertedName = oVariable.ConvertedName;
                }
            }

            string sNewDeclaration;

            // With var, the declaration shrinks to the bare name, except for the names dir and
            // Dir, which keep an explicit As clause.
            if (bImplicitType && sVarName != "dir" && sVarName != "Dir")
            {
                sNewDeclaration = sVarName;
            }
            else
            {
                sNewDeclaration = sVarName + " " + Language.AsKeyword + " " + sDataType + sArray;

                // Type arguments are written only when ParseDeclaration set bAppendTypeArgs.
                if (bAppendTypeArgs)
                {
                    sNewDeclaration += sTypeArgs;
                }
            }

            // The declaration is replaced before the keyword because nDeclarationStart was
            // measured with the joined keyword. Replacing "For Each" first would lengthen the text
            // in front of the declaration and move it.
            String.SpecialReplace(ref sLine, nDeclarationStart, sDeclaration.Length, sNewDeclaration);
            String.ReplaceToken(ref sLine, Language.ForKeyword + Language.EachKeyword, Language.VbFor + " " + String.Capitalize(Language.EachKeyword), false, false, true);
        }

        public static void ConvertPreprocessorDirective(ref string sLine)
        {
            sLine = Common.NormalizeDirective(sLine);

            // Keyword tests use the left-trimmed copy, but replacements are applied to the full
            // line so its indentation is kept.
            string sTrimmed = sLine.TrimStart();

            if (String.StartsWithWord(sTrimmed, "#if", false, true))
            {
                String.ReplaceToken(ref sLine, "#if", "#If", false, false, true);
                sLine = sLine.TrimEnd() + " " + Language.VbThen;
            }
            else if (String.StartsWithWord(sTrimmed, "#elif", false, true))
            {
                String.ReplaceToken(ref sLine, "#elif", "#ElseIf", false, false, true);
                sLine = sLine.TrimEnd() + " " + Language.VbThen;
            }
            else if (String.StartsWithWord(sTrimmed, "#else", false, true))
            {
                String.ReplaceToken(ref sLine, "#else", "#Else", false, false, true);
            }
            else if (String.StartsWithWord(sTrimmed, "#endif", false, true))
            {
                String.ReplaceToken(ref sLine, "#endif", "#End If", false, false, true);
            }
            else if (String.StartsWithWord(sTrimmed, "#define", false, true))
            {
                String.ReplaceToken(ref sLine, "#define", "#Const", false, false, true);
                // Example: "#define DEBUG" becomes "#Const DEBUG = True"; #undef gives the False
                // value instead.
                sLine = sLine.TrimEnd() + " = " + Language.VbTrue;
            }
            else if (String.StartsWithWord(sTrimmed, "#undef", false, true))
            {
                String.ReplaceToken(ref sLine, "#undef", "#Const", false, false, true);
                sLine = sLine.TrimEnd() + " = " + Language.VbFalse;
            }
            else
            {
                // These three directives are commented out, and the early return skips operator
                // conversion for them.
                if (String.StartsWithWord(sTrimmed, "#error", false, true))
                {
                    ConversionErrorHandling.AddConversionError(ConversionError.NoEquivalentToPreprocessorError);
                    sLine = Common.CommentOut(sLine);
                    return;
                }

                if (String.StartsWithWord(sTrimmed, "#warning", false, true))
                {
                    ConversionErrorHandling.AddConversionError(ConversionError.NoEquivalentToPreprocessorWarning);
                    sLine = Common.CommentOut(sLine);
                    return;
                }

                if (String.StartsWithWord(sTrimmed, "#line", false, true))
                {
                    ConversionErrorHandling.AddConversionError(ConversionError.NoEquivalentToPreprocessorLine);
                    sLine = Common.CommentOut(sLine);
                    return;
                }

                if (String.StartsWithWord(sTrimmed, "#region", false, true))
                {
                    // Trailing semicolons are dropped, and the name is quoted only when the line
                    // has no double quote yet. A bare "#region" becomes #Region "", and "#region
                    // Helpers" becomes #Region "Helpers".
                    sLine = sLine.TrimEnd(new char[] { ';' });

                    if (String.Find(sLine, "\"", 0, false, true) == -1)
                    {
                        if (sLine.Trim() == "#region")
                        {
                            String.ReplaceToken(ref sLine, "#region", "#Region \"\"", false, false, true);
                        }
                        else
                        {
                            String.ReplaceToken(ref sLine, "#region ", "#Region \"", false, false, true);
                            sLine = sLine + "\"";
                        }
                    }
                }
                else if (String.StartsWithWord(sTrimmed, "#endregion", false, true))
                {
                    string sTrimmedLine = sLine.Trim();

                    // Any text after the keyword is turned into a comment by inserting " '" right
                    // after it, so "#endregion Helpers" becomes "#End Region ' Helpers". The
                    // insert comes before the token replacement because nEndRegionIndex is
                    // measured against the lowercase keyword.
                    if (sTrimmedLine.Length > "#endregion".Length)
                    {
                        int nEndRegionIndex = String.Find(sLine, "#endregion", 0, false, true);
                        sLine = sLine.Insert(nEndRegionIndex + "#endregion".Length, " '");
                    }

                    String.ReplaceToken(ref sLine, "#endregion", "#End Region", false, false, true);
                }
                else if (String.StartsWithWord(sTrimmed, "#pragma warning", false, true))
                {
                    // At most one of these two replacements matches. The codes are then taken to
                    // start right after the first "Warning" in the line.
                    String.ReplaceToken(ref sLine, "#pragma warning disable", "#Disable Warning", false, false, true);
                    String.ReplaceToken(ref sLine, "#pragma warning restore", "#Enable Warning", false, false, true);

                    int nWarningIndex = StringSearch.IndexOf(sLine, "Warning");
                    int nCodesIndex = nWarningIndex + "Warning".Length;

                    if (nCodesIndex < sLine.Length)
                    {
                        string sCodes = sLine.Substring(nCodesIndex).Trim();
                        string[] sCodeList = String.SplitOutsideBrackets(sCodes, ',');
                        string sNewCodes = "";

                        for (int nIndex = 0; nIndex < sCodeList.Length; nIndex++)
                        {
                            if (nIndex > 0)
                            {
                                sNewCodes += ", ";
                            }

                            string sCode = sCodeList[nIndex].Trim();

                            if (sCode.Length > 0)
                            {
                                // Each non-empty code gets a BC prefix, so "disable 168, 219"
                                // becomes "#Disable Warning BC168, BC219". Empty entries stay
                                // empty so the separators still line up.
                                sNewCodes = sNewCodes + "BC" + sCode;
                            }
                            else
                            {
                                sNewCodes += sCode;
                            }
                        }

                        // The search for the codes starts at nCodesIndex, so an earlier copy of
                        // the same text cannot be matched.
                        int nCodesStart = StringSearch.IndexOf(sLine, sCodes, nCodesIndex);
                        String.SpecialReplace(ref sLine, nCodesStart, sCodes.Length, sNewCodes);
                    }

                    return;
                }
            }

            // Region lines are excluded so their quoted names are not passed through operator
            // conversion.
            if (!StringSearch.StartsWith(sLine.TrimStart(), "#Region") && !StringSearch.StartsWith(sLine.TrimStart(), "#End Region"))
            {
                Conversions.ConvertOperators(ref sLine);
            }
        }

        /// <summary>
        /// Converts symbols, swaps each underscore for _g1739 and escapes the word Global. It then
        /// removes each global:: qualifier and collects every name that followed one into
        /// sGlobalNames, wrapped in start and end marker strings. Inside square brackets the
        /// qualifier becomes "Global." instead of being removed. Finally it replaces each
        /// native-type operator call whose argument resolves to a native type with the value from
        /// Conversions.
        /// </summary>
        public static void ConvertGlobalQualifiers(ref string sLine, out string sGlobalNames)
        {
            sGlobalNames = "";

            Conversions.ConvertSymbols(ref sLine);

            if (String.Find(sLine, "_", 0, false, true) > -1)
            {
                String.ReplaceToken(ref sLine, "_", _g1739, true, false, true);
            }

            // "Global" is escaped before the qualifier search, and "global ::" is joined into one
            // token so the loop below needs to find only one form.
            String.ReplaceWord(ref sLine, "Global", "@Global", true, false, true);
            String.ReplaceWord(ref sLine, "global ::", "global::", true, false, true);

            int nGlobalIndex = -1;

            // After a removal the next search starts one past the same index. The text removed
            // there lay before that point, so no later match is skipped.
            while ((nGlobalIndex = String.FindWord(sLine, "global::", nGlobalIndex + 1, false, true)) > -1)
            {
                if (Brackets.IsInside(sLine, nGlobalIndex, BracketType.Square))
                {
                    String.SpecialReplace(ref sLine, nGlobalIndex, "global::".Length, "Global.");
                }
                else
                {
                    string sName = Identifiers.GetLeadingName(sLine.Substring(nGlobalIndex + "global::".Length));
                    string sMarker = "DorbevoGlobalStart" + sName + "DorbevoGlobalEnd";

                    // The Contains check records each name once, however often its qualifier
                    // appears in the line.
                    if (!sGlobalNames.Contains(sMarker))
                    {
                        sGlobalNames = sGlobalNames + sMarker;
                    }

                    sLine = sLine.Remove(nGlobalIndex, "global::".Length);
                }
            }

            if (sLine.IndexOf('(') > -1)
            {
                int nIndex = -1;

                while ((nIndex = String.FindWord(sLine, Language.NativeTypeOperator + "(", nIndex + 1, false, true)) > -1)
                {
                    // The loop stops as soon as App.bError is set.
                    if (App.bError)
                    {
                        return;
                    }

                    // This index points at the '(' that follows the operator name.
                    int nFuncMethodParamIndex = nIndex + Language.NativeTypeOperator.Length;
                    int nFuncMethodParamEndIndex = Brackets.FindClosing(sLine, nFuncMethodParamIndex, BracketType.Round);
                    if (nFuncMethodParamEndIndex > -1)
                    {
                        string sMethodParams = Brackets.GetContents(sLine, nFuncMethodParamIndex, nFuncMethodParamEndIndex).Trim();

                        VariableTypeEnum nNativeType = Types.GetNativeType(sMethodParams);

                        string sValue = Conversions.GetNativeTypeOperatorValue(nNativeType);

                        // An empty value leaves the call unchanged. Otherwise the span 1 + end -
                        // nIndex covers everything from the operator name through its closing
                        // paren.
                        if (sValue.Length > 0)
                        {
                            String.SpecialReplace(ref sLine, nIndex, 1 + nFuncMethodParamEndIndex - nIndex, sValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites "catch (Type name)" as "Catch name As Type" and registers name at nLevelCount +
        /// 1. "catch (Type)" becomes "Catch eN As Type", using the incremented nCatchVarCount. A
        /// when filter on the next code line is merged into this line, and sLines at that index is
        /// set to "ignore". Without a parenthesis only the keyword is capitalized.
        /// </summary>
        public static void ConvertCatchClause(ref string sLine, ref int nCatchVarCount, int nLevelCount, List<string> sLines, int nLineIndex)
        {
            String.ReplaceWord(ref sLine, Language.CatchKeyword, String.Capitalize(Language.CatchKeyword), false, false, true);

            int nParenIndex = sLine.IndexOf('(');

            if (nParenIndex > -1)
            {
                string sDeclaration = Brackets.GetContents(sLine, nParenIndex, BracketType.Round).Trim();
                int nSpaceIndex = sDeclaration.IndexOf(' ');

                if (nSpaceIndex > -1)
                {
                    string sExceptionType, sTypeArgs;

                    // A generic exception type appears as "(Of ...)": the type is the text before
                    // it, and the type arguments are the whole parenthesized group. If that group
                    // has no closing paren, the method returns with the catch parentheses still in
                    // place.
                    int nTypeArgsIndex = StringSearch.IndexOf(sDeclaration, "(Of ");

                    if (nTypeArgsIndex > -1)
                    {
                        sExceptionType = sDeclaration.Substring(0, nTypeArgsIndex).TrimEnd();

                        int nTypeArgsCloseIndex = Brackets.FindClosing(sDeclaration, nTypeArgsIndex, BracketType.Round);

                        if (nTypeArgsCloseIndex > -1)
                        {
                            sTypeArgs = sDeclaration.Substring(nTypeArgsIndex, 1 + nTypeArgsCloseIndex - nTypeArgsIndex);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        sExceptionType = sDeclaration.Substring(0, nSpaceIndex);
                        sTypeArgs = "";
                    }

                    // The last word of the declaration is taken as the variable name, so
                    // "Exception ex" gives ex.
                    string sVarName = Identifiers.GetLastWord(sDeclaration);
                    string sNewDeclaration = sVarName + " " + Language.AsKeyword + " " + sExceptionType + sTypeArgs;

                    String.SpecialReplace(ref sLine, nParenIndex + 1, sDeclaration.Length, sNewDeclaration);

                    Variables.AddVariable(sVarName, false, false, false, "", sExceptionType, nLevelCount + 1, false, false, sTypeArgs, "", true, "", false, false, false);

                    int nNextLineIndex = Common.NextCodeLineIndex(sLines, nLineIndex + 1);

                    if (nNextLineIndex > -1)
                    {
                        string sNextLine = sLines[nNextLineIndex].Trim();

                        // For the "@when (cond)" or "@when(cond)" form, the closing paren is
                        // removed before the opening one so the opening index stays valid. A space
                        // is then ensured after When.
                        if (StringSearch.StartsWith(sNextLine.TrimStart(), "@when (") || StringSearch.StartsWith(sNextLine.TrimStart(), "@when("))
                        {
                            String.ReplaceWord(ref sNextLine, "@when", "When", false, false, true);

                            int nWhenOpenIndex = sNextLine.IndexOf('(');
                            int nWhenCloseIndex = Brackets.FindClosing(sNextLine, nWhenOpenIndex, BracketType.Round);

                            sNextLine = sNextLine.Remove(nWhenCloseIndex, 1);
                            sNextLine = sNextLine.Remove(nWhenOpenIndex, 1);

                            if (sNextLine[nWhenOpenIndex] != ' ')
                            {
                                sNextLine = sNextLine.Insert(nWhenOpenIndex, " ");
                            }

                            sLine = sLine + " " + sNextLine;
                            sLines[nNextLineIndex] = "ignore";
                        }
                        else if (Keywords.IsWhenClause(sNextLine))
                        {
                            String.ReplaceWord(ref sNextLine, Language.WhenKeyword, "When", false, false, true);

                            int nWhenOpenIndex = sNextLine.IndexOf('(');
                            int nWhenCloseIndex = Brackets.FindClosing(sNextLine, nWhenOpenIndex, BracketType.Round);

                            sNextLine = sNextLine.Remove(nWhenCloseIndex, 1);
                            sNextLine = sNextLine.Remove(nWhenOpenIndex, 1);

                            if (sNextLine[nWhenOpenIndex] != ' ')
                            {
                                sNextLine = sNextLine.Insert(nWhenOpenIndex, " ");
                            }

                            sLine = sLine + " " + sNextLine;
                            sLines[nNextLineIndex] = "ignore";
                        }
                    }
                }
                else
                {
                    // The counter is passed by ref, so successive unnamed catches get e1, e2, and
                    // so on.
                    nCatchVarCount = nCatchVarCount + 1;

                    string sNewDeclaration = "e" + nCatchVarCount.ToString() + " As " + sDeclaration;

                    String.SpecialReplace(ref sLine, nParenIndex + 1, sDeclaration.Length, sNewDeclaration);
                }

                // The closing paren is looked up again here because the declaration's length
                // changed. Example: "catch(Exception ex)" becomes "Catch ex As Exception", with
                // the opening paren replaced by a space since none precedes it.
                int nCloseIndex = Brackets.FindClosing(sLine, nParenIndex, BracketType.Round);
                sLine = sLine.Remove(nCloseIndex, 1);

                if (sLine[nParenIndex - 1] == ' ')
                {
                    sLine = sLine.Remove(nParenIndex, 1);
                    return;
                }

                String.SpecialReplace(ref sLine, nParenIndex, 1, " ");
            }
        }
    }
}
