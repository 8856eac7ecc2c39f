/*
 * Rewrites the text of one statement in place, passed by ref, while C# is converted to VB; each
 * public method handles one construct: delegate creation, sizeof, tuple declarations, string
 * Length, Trim, case and ToString calls, object initializers, keywords, verbatim string literals,
 * constructor initializers, is-patterns and equality operators. Most methods scan with a moving
 * index, replace the match and resume just after it, checking App.Cancelled on each pass so a
 * cancelled run stops early. Some methods also edit the line list progLangList: they insert
 * statements, mark consumed lines "ignore" and advance preStmtCount. ConvertVerbatimStringLiterals
 * wraps literal contents in temporary marker tags, and ConvertVerbatimTags must run afterwards to
 * turn those markers back into a plain quoted string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace InstantVB
{
    internal static partial class CsToVbPreText
    {
        /// <summary>
        /// Names are compared with StringComparer.OrdinalIgnoreCase, so "trim", "TRIM" and "Trim"
        /// all count as the same member of the set.
        /// </summary>
        private static readonly HashSet<string> _instructionsToConvert = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Asc", "AscW", "Chr", "ChrW", "Filter", "Format", "FormatCurrency", "FormatDateTime", "FormatNumber", "FormatPercent", "GetChar", "InStr",
            "InStrRev", "Join", "LCase", "Left", "Len", "LSet", "LTrim", "Mid", "Replace", "Right", "RSet", "RTrim", "Space", "Split", "StrComp", "StrConv",
            "StrDup", "StrReverse", "Trim", "UCase", "AppActivate", "Beep", "DeleteSetting", "SaveSetting", "CallByName", "Choose", "Command", "CreateObject",
            "Environ", "GetAllSettings", "GetObject", "GetSetting", "IIf", "InputBox", "MsgBox", "Partition", "Shell", "Switch", "Err", "IsArray", "IsDate",
            "IsError", "IsNumeric", "IsReference", "QBColor", "RGB", "SystemTypeName", "TypeName", "VarType", "VbTypeName", "UBound", "LBound",
            "IsNothing", "IsDBNull", "DDB", "FV", "IPmt", "IRR", "MIRR", "NPer", "NPV", "Pmt", "PPmt", "PV", "Rate", "SLN", "SYD", "ChDir", "ChDrive",
            "CurDir", "Dir", "EOF", "FileAttr", "FileClose", "FileCopy", "FileDateTime", "FileGet", "FileGetObject", "FileLen", "FileOpen", "FilePut",
            "FilePutObject", "FileWidth", "FreeFile", "GetAttr", "InputString", "LineInput", "Loc", "LOF", "Input", "Kill", "MkDir", "Print", "PrintLine",
            "Rename", "Reset", "RmDir", "Seek", "SetAttr", "SPC", "TAB", "Unlock", "Write", "WriteLine", "DateAdd", "DateDiff", "DatePart", "DateSerial", 
            "DateValue", "Day", "Hour", "Minute", "Month", "MonthName", "Second", "TimeSerial", "TimeValue", "Weekday", "WeekdayName", "Year", 
            "ErrorToString", "Val", "Hex", "Oct", "Str", "Int", "Fix", "CTypeDynamic", "Randomize", "Rnd", "DateString", "Now", "TimeOfDay", "TimeString", "Today",
        };

        /// <summary>
        /// ConvertDotNetTrimOperations walks these keys and searches for ".Key()", then replaces
        /// the call with the value used as a function. For example, "s.TrimStart()" becomes
        /// "LTrim(s)". Because the search text includes "()", ".Trim()" never matches inside
        /// ".TrimStart()".
        /// </summary>
        private static readonly Dictionary<string, string> _dotNetTrimMethodsToVbEquivalents = new Dictionary<string, string>()
        {
            { "Trim", "Trim" }, { "TrimStart", "LTrim" }, { "TrimEnd", "RTrim" }
        };

        /// <summary>
        /// ConvertDotNetCaseOperations uses this map the same way, so "name.ToLower()" becomes
        /// "LCase(name)". Only calls with no arguments are matched.
        /// </summary>
        private static readonly Dictionary<string, string> _dotNetCaseMethodsToVbEquivalents = new Dictionary<string, string>()
        {
            { "ToUpper", "UCase" }, { "ToLower", "LCase" }
        };

        /// <summary>
        /// ConvertKeywords replaces each key with its value as a whole word, and RevertKeywords
        /// replaces each value with its key. The same table therefore drives both directions; for
        /// example, "this" becomes "Me" and "Me" goes back to "this".
        /// </summary>
        private static readonly Dictionary<string, string> _keywordsDictionary = new Dictionary<string, string>()
        {
            { "this", "Me" },
            { CsKeywords.Null, VbKeywords.Nothing }, { CsKeywords.Base, VbKeywords.MyBase }, { CsKeywords.New, VbKeywords.New },
            { CsKeywords.True, "True" }, { CsKeywords.False, "False" }, { CsKeywords.String, VbKeywords.String }
        };

        /// <summary>
        /// For each New whose type, including an optional "(Of ...)" part, is a delegate type
        /// according to TypeCache, AddressOf is inserted in front of the method argument. A single
        /// bare argument gets it directly: "New Action(Foo)" becomes "New Action(AddressOf Foo)".
        /// With two bare arguments, only the second gets it. If the single argument is itself a
        /// "New X(...)" that spans the whole list, it is first unwrapped to its inner argument. A
        /// pass after the loop removes a doubled paren around "(AddressOf".
        /// </summary>
        public static void ConvertDelegateCreation(ref string preText)
        {
            // Records whether any AddressOf was inserted, so the doubled-paren cleanup after the
            // loop runs only when it is needed.
            bool addressOfInserted = false;
            int newIndex = -1;
            // Each search starts one past the previous New, so every New is visited once. Edits
            // happen after that index, which keeps earlier positions valid.
            while ((newIndex = StringFuncs.IndexOfWord(preText, VbKeywords.New, newIndex + 1, true)) > -1)
            {
                if (App.Cancelled) return;

                // If no '(' outside literals follows this New, no later constructor call can exist
                // either. The method returns at once, and this also skips the AddressOf cleanup.
                int leftParenIndex = StringFuncs.IndexOfNonLiteral(preText, '(', newIndex);
                if (leftParenIndex == -1)
                    return;

                string typeName = WordFuncs.GetNextWord(preText, newIndex + CsKeywords.New.Length);
                // Assumes exactly one character separates the keyword from the type name. For
                // example, New at 0 with "Action" gives 3 + 1 + 6 = 10, which is where the '(' of
                // "New Action(Foo)" sits.
                int typeNameEndIndex = newIndex + CsKeywords.New.Length + 1 + typeName.Length;
                // Accepts the '(' directly after the type name or after one space. Any other
                // position means the first paren belongs to something else, and this New is
                // skipped.
                if (leftParenIndex == typeNameEndIndex || leftParenIndex == 1 + typeNameEndIndex)
                {
                    string typeNameWithOf;
                    // For a generic type, the "(Of ...)" text is captured so its type argument
                    // count can be read. leftParenIndex then moves on to the real constructor
                    // argument list that follows it.
                    if (StringFuncs.IsAtIndex(preText, leftParenIndex, "(Of ", false, true, true))
                    {
                        int ofCloseParenIndex = ParenFuncs.GetCloseParenIndexOfOpenParen(preText, leftParenIndex);
                        typeNameWithOf = preText.Substring(leftParenIndex, 1 + ofCloseParenIndex - leftParenIndex);
                        leftParenIndex = StringFuncs.IndexOfNonLiteral(preText, '(', ofCloseParenIndex);
                        if (leftParenIndex == -1)
                            return;
                    }
                    else
                        typeNameWithOf = "";

                    // The type argument count lets TypeCache tell a generic delegate from a
                    // non-generic type of the same name.
                    if (TypeCache.IsDelegateType(typeName, GenericFuncs.GetTypeArgumentCount(typeNameWithOf)))
                    {
                        // Holds the text between the constructor's parens. An empty or blank
                        // argument list is left unchanged.
                        string parenthesizedPart = ParenFuncs.GetFullyParenthesizedPart(preText, leftParenIndex);
                        if (parenthesizedPart.Trim().Length > 0)
                        {
                            // Splits only on commas at paren depth 0, so a call such as "F(a, b)"
                            // stays one part.
                            string[] parenthesizedParts = StringFuncs.SplitOnCharAtDepth0(parenthesizedPart, ',', false);
                            // Handles a single argument of the form "New X(...)" whose inner close
                            // paren is its last non-blank character. The whole argument list is
                            // replaced by the inner argument, and parenthesizedParts[0] is updated
                            // so the check below sees the unwrapped text.
                            if (parenthesizedParts.Length == 1 && StringFuncs.IsAtIndex(parenthesizedParts[0], 0, VbKeywords.New + " ", true, false, true) &&
                                StringFuncs.IsAtEnd(parenthesizedParts[0], -1, ')', true))
                            {
                                int nestedLeftParenIndex = parenthesizedParts[0].IndexOf('(');
                                if (ParenFuncs.GetCloseParenIndexOfOpenParen(parenthesizedParts[0], nestedLeftParenIndex) == parenthesizedParts[0].TrimEnd().Length - 1)
                                {
                                    parenthesizedParts[0] = parenthesizedParts[0].Substring(nestedLeftParenIndex + 1).TrimEnd(new char[] { ')', ' ' });
                                    int closeParenIndex = ParenFuncs.GetCloseParenIndexOfOpenParen(preText, leftParenIndex);
                                    preText = StringFuncs.ReplaceSubstring(preText, leftParenIndex + 1, closeParenIndex - leftParenIndex - 1, parenthesizedParts[0]);
                                }
                            }

                            // A single token with no spaces that is not a numeric keyword is
                            // treated as a method name, and "AddressOf " is inserted right after
                            // the '('.
                            if (parenthesizedParts.Length == 1 && parenthesizedParts[0].Trim().IndexOf(' ') == -1 && !HelperFunctions.IsNumericKeyword(parenthesizedParts[0].Trim()))
                            {
                                preText = preText.Insert(leftParenIndex + 1, VbKeywords.AddressOf + " ");
                                addressOfInserted = true;
                            }
                            else if (parenthesizedParts.Length == 2 && parenthesizedParts[0].Trim().IndexOf(' ') == -1 &&
                                parenthesizedParts[1].Trim().IndexOf(' ') == -1 && !HelperFunctions.IsNumericKeyword(parenthesizedParts[1].Trim()))
                            {
                                // Handles the two-argument form: "(target, Handler)" becomes
                                // "(target, AddressOf Handler)". The replaced span is the original
                                // length of parenthesizedPart, so the rebuilt, trimmed text
                                // replaces the whole original argument list.
                                string arguments = parenthesizedParts[0].Trim() + ", " + VbKeywords.AddressOf + " " + parenthesizedParts[1].Trim();
                                preText = StringFuncs.ReplaceSubstring(preText, leftParenIndex + 1, parenthesizedPart.Length, arguments);
                                addressOfInserted = true;
                            }
                        }
                    }
                }
            }

            if (addressOfInserted)
            {
                int addressOfIndex = -1;
                // Each "((AddressOf" occurrence outside literals is checked for a redundant outer
                // pair of parens.
                while ((addressOfIndex = StringFuncs.IndexOfNonLiteral(preText, "((AddressOf", addressOfIndex + 1, false, true)) > -1)
                {
                    if (App.Cancelled) return;

                    int closeParenIndex = ParenFuncs.GetCloseParenIndexOfOpenParen(preText, addressOfIndex);
                    // The outer pair is removed only when the close paren that matches the first
                    // '(' directly follows another ')'. For example, "((AddressOf Foo))" becomes
                    // "(AddressOf Foo)".
                    if (preText.Substring(closeParenIndex - 1, 2) == "))")
                    {
                        // The later index is removed first, so addressOfIndex still points at the
                        // opening paren when that one is removed.
                        preText = preText.Remove(closeParenIndex, 1);
                        preText = preText.Remove(addressOfIndex, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Turns "sizeof(T)" into "Len(New T())", keeping the type name text as written. This
        /// happens only when DataTypeFuncs accepts T as a valid candidate other than Decimal, or
        /// when T is Char. In every other case a conversion error or comment is added and the text
        /// stays unchanged.
        /// </summary>
        public static void ConvertSizeOf(ref string preText)
        {
            int sizeOfIndex = -1;
            while ((sizeOfIndex = StringFuncs.IndexOfWord(preText, "sizeof(", sizeOfIndex + 1, true)) > -1)
            {
                if (App.Cancelled) return;

                // Starts as true and is cleared only after a successful replacement. A missing
                // close paren, empty parens and an unsupported type all reach the error report.
                bool hadError = true;
                int leftParenIndex = preText.IndexOf('(', sizeOfIndex);
                int rightParenIndex = ParenFuncs.GetCloseParenIndexOfOpenParen(preText, leftParenIndex);
                if (rightParenIndex > -1)
                {
                    string typeNameInSizeOf = ParenFuncs.GetTextBetweenParens(preText, leftParenIndex, rightParenIndex);
                    if (typeNameInSizeOf.Length > 0)
                    {
                        DataType dataType = DataTypeFuncs.GetDataType(typeNameInSizeOf);
                        // Decimal is excluded even when it is a valid candidate, while Char is
                        // always allowed.
                        if ((DataTypeFuncs.IsValidDataTypeCandidate(dataType) && dataType != DataType.Decimal) || dataType == DataType.Char)
                        {
                            preText = StringFuncs.ReplaceSubstring(preText, sizeOfIndex, rightParenIndex + 1 - sizeOfIndex, "Len(New " + typeNameInSizeOf + "())");
                            hadError = false;
                        }
                    }
                }
                if (hadError)
                    ConversionErrorHandling.AddCommentOrConversionError(ErrorMessages.NoEquivalentToSizeOf_CSharpToVB);
            }
        }

        /// <summary>
        /// Rewrites a tuple-typed local declaration that begins with a parenthesized type list. For
        /// example, "(int, string) p=x;" becomes the original indentation followed by "Dim p As
        /// (...)=x;", with the element types converted by ConvertTupleType.
        /// </summary>
        public static void ConvertTupleDeclaration(ref string preText)
        {
            if (StringFuncs.IsAtIndex(preText, 0, '(', true))
            {
                int leftParenIndex = preText.IndexOf('(');
                int rightParenIndex = ParenFuncs.GetCloseParenIndexOfOpenParen(preText, leftParenIndex);
                // A close paren must exist and must have text after it that could hold the
                // variable name.
                if (rightParenIndex > -1 && rightParenIndex + 1 < preText.Length)
                {
                    string variableName = WordFuncs.GetNextWord(preText, rightParenIndex + 1);
                    if (variableName.Length > 0)
                    {
                        // Despite its name, this is the index just past the variable name, found
                        // by searching for the name after the close paren.
                        int equalsOperatorIndex = StatementFuncs.IndexOfOrdinal(preText, variableName, rightParenIndex + 1) + variableName.Length;
                        char nextChar = StringFuncs.GetCharAtIndex(preText, equalsOperatorIndex);
                        // Converts only when the character directly after the name is '=', or when
                        // exactly one character follows the name, as in a trailing ';'.
                        if (equalsOperatorIndex + 1 == preText.Length || nextChar == '=')
                        {
                            List<string> elementNames;
                            int elementCount;
                            string tupleType = ConvertTupleType(ParenFuncs.GetTextBetweenParens(preText, leftParenIndex, rightParenIndex), true, null,
                                out elementNames, out elementCount, "", false, false, false, -1, true);
                            string dimEnding;
                            // With '=', everything from the '=' onward, initializer included, is
                            // kept as the end of the Dim statement. Otherwise nothing follows the
                            // type.
                            if (nextChar == '=')
                                dimEnding = preText.Substring(equalsOperatorIndex);
                            else
                                dimEnding = "";

                            // The statement is rebuilt from scratch, keeping only its indentation
                            // from the original text.
                            preText = StringFuncs.GetIndentingWhitespace(preText) + "Dim " + variableName + " As (" + tupleType + ")" + dimEnding;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces "name.Length" with "Len(name)" when the word before ".Length" is known as a
        /// string variable. The guard on lengthIndex + 1 stops the scan once the index reaches the
        /// end of the text.
        /// </summary>
        public static void ConvertStringLength(ref string preText)
        {
            int lengthIndex = -1;
            while (lengthIndex + 1 < preText.Length && (lengthIndex = StringFuncs.IndexOfNonLiteral(preText, ".Length", lengthIndex + 1, false, true)) > -1)
            {
                if (App.Cancelled) return;

                char charAfterLength = StringFuncs.GetCharAtIndex(preText, lengthIndex + ".Length".Length);
                switch (charAfterLength)
                {
                    // A '(' or '[' right after ".Length" is a call or an index on the value, so it
                    // is left alone.
                    case '(':
                    case '[':
                        break;
                    default:
                        // Handle Name.Length, wherever Name is declared as a string, to change it to Len(Name).
                        string word = HelperFunctions.GetWordBeforeIndex(preText, lengthIndex, WordOptions.None);
                        if (DataTypeFuncs.IsStringVariable(word))
                        {
                            // GetWordBeforeIndex returns only the text of the word, so its start
                            // is found as its last non-literal occurrence before ".Length". For
                            // example, "s.Length" (8 characters) becomes "Len(s)".
                            int wordIndex = StringFuncs.LastIndexOfNonLiteral(preText, word, lengthIndex, true);
                            preText = StringFuncs.ReplaceSubstring(preText, wordIndex, word.Length + ".Length".Length, "Len(" + word + ")");
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each key of the trim map is handled in turn over the whole statement, and only calls
        /// with an empty argument list match.
        /// </summary>
        public static void ConvertDotNetTrimOperations(ref string preText)
        {
            foreach (string csMethodName in _dotNetTrimMethodsToVbEquivalents.Keys)
            {
                string methodName = "." + csMethodName + "()";
                int index = -1;
                while (index + 1 < preText.Length && (index = StringFuncs.IndexOfNonLiteral(preText, methodName, index + 1, false, true)) > -1)
                {
                    if (App.Cancelled) return;

                    // The word before the call is the receiver; its start position is then found
                    // so the receiver and the call can be replaced as one span.
                    string word = HelperFunctions.GetWordBeforeIndex(preText, index, WordOptions.None);
                    int startIndex = StringFuncs.LastIndexOfNonLiteral(preText, word, index, true);
                    string vbMethodName = _dotNetTrimMethodsToVbEquivalents[csMethodName];
                    // For example, the 9 characters "s.Trim()" become "Trim(s)", and scanning
                    // resumes one past the old match index.
                    preText = StringFuncs.ReplaceSubstring(preText, startIndex, word.Length + methodName.Length, vbMethodName + "(" + word + ")");
                }
            }
        }

        /// <summary>
        /// Works like ConvertDotNetTrimOperations, but with the case map, so "s.ToUpper()" becomes
        /// "UCase(s)".
        /// </summary>
        public static void ConvertDotNetCaseOperations(ref string preText)
        {
            foreach (string csMethodName in _dotNetCaseMethodsToVbEquivalents.Keys)
            {
                string methodName = "." + csMethodName + "()";
                int index = -1;
                while (index + 1 < preText.Length && (index = StringFuncs.IndexOfNonLiteral(preText, methodName, index + 1, false, true)) > -1)
                {
                    if (App.Cancelled) return;

                    string word = HelperFunctions.GetWordBeforeIndex(preText, index, WordOptions.None);
                    int startIndex = StringFuncs.LastIndexOfNonLiteral(preText, word, index, true);
                    string vbMethodName = _dotNetCaseMethodsToVbEquivalents[csMethodName];
                    preText = StringFuncs.ReplaceSubstring(preText, startIndex, word.Length + methodName.Length, vbMethodName + "(" + word + ")");
                }
            }
        }

        /// <summary>
        /// Replaces "x.ToString()" with "CStr(x)". Only the call with no arguments is matched, so
        /// any call that passes arguments is left unchanged.
        /// </summary>
        public static void ConvertDotNetToString(ref string preText)
        {
            string methodName = ".ToString()";
            int index = -1;
            while (index + 1 < preText.Length && (index = StringFuncs.IndexOfNonLiteral(preText, methodName, index + 1, false, true)) > -1)
            {
                if (App.Cancelled) return;

                string word = HelperFunctions.GetWordBeforeIndex(preText, index, WordOptions.None);
                int startIndex = StringFuncs.LastIndexOfNonLiteral(preText, word, index, true);
                preText = StringFuncs.ReplaceSubstring(preText, startIndex, word.Length + methodName.Length, "CStr(" + word + ")");
            }
        }

        /// <summary>
        /// For each New that is followed by a type name and its constructor paren, the bounds of
        /// the initializer are located and the conversion is handed to
        /// ObjectCreationInfo.ConvertInitializer. That call receives whether the type is a
        /// structure and the type's "(Of ...)" text.
        /// </summary>
        public static void ConvertObjectInitializers(ref string preText, ConversionState.StatementContext context, string ownerName)
        {
            int newIndex = -1;
            while ((newIndex = StringFuncs.IndexOfWord(preText, VbKeywords.New, newIndex + 1, true)) > -1)
            {
                if (App.Cancelled) return;

                int startOfTypeName = newIndex + VbKeywords.New.Length;

                // A New at the very end of the text has no type after it.
                if (startOfTypeName != preText.Length)
                {
                    char c = StringFuncs.GetCharAtIndex(preText, startOfTypeName);
                    // "New(" and "New=" are not typed object creations, so they are skipped.
                    if (c == '(' || c == '=')
                        continue;

                    string typeName = WordFuncs.GetNextWord(preText, startOfTypeName + 1);
                    if (typeName.Length == 0)
                        continue;

                    // If there is no '(' anywhere after this New, only this New is skipped; the
                    // search still moves on to the next one.
                    int i = preText.IndexOf('(', newIndex);
                    if (i != -1)
                    {
                        int j, initializerStartIndex, initializerEndIndex;
                        int typeNameIndex = StatementFuncs.IndexOfOrdinal(preText, typeName, startOfTypeName + 1);
                        string typeNameWithOf;
                        // For a generic type, the constructor paren must come directly after the
                        // close of "(Of ...)". j is set to that paren, and the "(Of ...)" text is
                        // kept.
                        if (StringFuncs.IsAtIndex(preText, typeNameIndex + typeName.Length, "(Of ", true, true, true))
                        {
                            int ofIndex = StatementFuncs.IndexOfOrdinal(preText, "(Of ", typeNameIndex + typeName.Length);
                            int closeParenIndex = ParenFuncs.GetCloseParenIndexOfOpenParen(preText, ofIndex);

                            if (StringFuncs.GetCharAtIndex(preText, closeParenIndex + 1) != '(')
                                continue;

                            j = preText.IndexOf('(', closeParenIndex + 1);
                            typeNameWithOf = preText.Substring(ofIndex, closeParenIndex + 1 - ofIndex);
                        }
                        else
                        {
                            // For a non-generic type, the constructor paren must come directly
                            // after the type name. Otherwise this New is skipped.
                            if (StringFuncs.GetCharAtIndex(preText, typeNameIndex + typeName.Length) != '(')
                                continue;

                            j = i;
                            typeNameWithOf = "";
                        }

                        // GetObjectCreationIndexes takes preText, newIndex and j by reference and
                        // may change them. It returns the initializer's start and end only when it
                        // succeeds.
                        if (HelperFunctions.GetObjectCreationIndexes(ref preText, ref newIndex, ref j, out initializerStartIndex, out initializerEndIndex))
                        {
                            var creationInfo = new ObjectCreationInfo(TypeCache.IsStructureType(typeName), typeNameWithOf, "", new FormatOperations(), false);
                            // ConvertInitializer is given an end position one past the
                            // initializer's last character.
                            int afterEndIndex = initializerEndIndex + 1;
                            creationInfo.ConvertInitializer(ref preText, "", ref initializerStartIndex, ref afterEndIndex, "", context, ownerName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every entry is replaced as a whole word, for example "this" becomes "Me" and null
        /// becomes Nothing.
        /// </summary>
        public static void ConvertKeywords(ref string preText)
        {
            foreach (string keyword in _keywordsDictionary.Keys)
            {
                preText = StringFuncs.ReplaceWholeWord(preText, keyword, _keywordsDictionary[keyword], true, true);
            }
        }

        /// <summary>
        /// Undoes ConvertKeywords by replacing each VB value with its C# key, again as a whole
        /// word.
        /// </summary>
        public static void RevertKeywords(ref string preText)
        {
            foreach (KeyValuePair<string, string> keywordPair in _keywordsDictionary)
            {
                preText = StringFuncs.ReplaceWholeWord(preText, keywordPair.Value, keywordPair.Key, true, true);
            }
        }

        /// <summary>
        /// Adds Overloads to a member header when a same-named member is inherited, is a base
        /// member or is a Shared member of the owner. Headers that already contain Shadows or
        /// Overrides are left unchanged. The keyword is placed after Overridable or MustOverride,
        /// before Shared or Async, or else before Sub, Function or Property; the first case that
        /// matches wins.
        /// </summary>
        private static void AddOverloadsModifier(ref string preText, string memberName, string ownerName, BlockType blockType, int parameterCount)
        {
            if (StringFuncs.IndexOfWord(preText, VbKeywords.Shadows, 0, true) > -1)
                return;

            if (StringFuncs.IndexOfWord(preText, VbKeywords.Overrides, 0, true) > -1)
                return;

            bool needsOverloads = false;
            // && binds tighter than ||, so this reads as: a known framework member name, or the
            // developer option with a non-empty owner. Only then are inherited declarations
            // checked.
            if (FrameworkMembers.IsKnownMemberName(memberName) || App.DeveloperOptionOn && ownerName.Length > 0)
            {
                foreach (DeclaredMember member in Declarations.Instance.GetMembersNamed(memberName))
                {
                    if (member.IsInherited)
                    {
                        needsOverloads = true;
                        break;
                    }
                }
            }

            // Otherwise, for a named owner, Overloads is needed for a Shared header that matches a
            // Shared member of the owner, or for a base member found in Declarations or, with a
            // matching parameter count, in ExternalDeclarations.
            if (!needsOverloads && ownerName.Length > 0)
            {
                if (StringFuncs.IndexOfWord(preText, VbKeywords.Shared, 0, true) > -1 && Declarations.Instance.HasSharedMember(ownerName, memberName))
                    needsOverloads = true;
                else if (Declarations.Instance.HasBaseMember(ownerName, memberName, out _) || ExternalDeclarations.Instance.HasBaseMember(ownerName, memberName, parameterCount))
                    needsOverloads = true;
            }

            if (needsOverloads)
            {
                // For example, "Public Overridable Function F" becomes "Public Overridable
                // Overloads Function F".
                if (StringFuncs.IndexOfWord(preText, VbKeywords.Overridable, 0, true) > -1)
                {
                    preText = StringFuncs.ReplaceWholeWord(preText, VbKeywords.Overridable + " ", VbKeywords.Overridable + " " + VbKeywords.Overloads + " ", false, true);
                    return;
                }

                if (StringFuncs.IndexOfWord(preText, VbKeywords.MustOverride, 0, true) > -1)
                {
                    preText = StringFuncs.ReplaceWholeWord(preText, VbKeywords.MustOverride + " ", VbKeywords.MustOverride + " " + VbKeywords.Overloads + " ", false, true);
                    return;
                }

                // Overloads goes in front of Shared: "Public Shared Sub F" becomes "Public
                // Overloads Shared Sub F".
                if (StringFuncs.IndexOfWord(preText, VbKeywords.Shared, 0, true) > -1)
                {
                    preText = StringFuncs.ReplaceWholeWord(preText, VbKeywords.Shared + " ", VbKeywords.Overloads + " " + VbKeywords.Shared + " ", false, true);
                    return;
                }

                if (StringFuncs.IndexOfWord(preText, "Async", 0, true) > -1)
                {
                    preText = StringFuncs.ReplaceWholeWord(preText, "Async ", VbKeywords.Overloads + " Async ", false, true);
                    return;
                }

                string memberKeyword;
                // Any other block type returns without a change, even when Overloads was judged
                // necessary.
                switch (blockType)
                {
                    case BlockType.SubBlock:
                        memberKeyword = VbKeywords.Sub;
                        break;
                    case BlockType.FunctionBlock:
                        memberKeyword = VbKeywords.Function;
                        break;
                    case BlockType.PropertyBlock:
                        memberKeyword = VbKeywords.Property;
                        break;
                    default:
                        return;
                }
                preText = StringFuncs.ReplaceWholeWord(preText, memberKeyword + " ", VbKeywords.Overloads + " " + memberKeyword + " ", false, true);
            }
        }

        /// <summary>
        /// Each @"..." literal outside a char literal loses its '@', gets an open marker after its
        /// opening quote and a close marker before its closing quote, and has every backslash
        /// between them doubled. A literal that runs past the line pulls in the following lines of
        /// progLangList, joining them with a line-join marker and marking each consumed line
        /// "ignore". Any "+ \"\" +" is then collapsed to "+".
        /// </summary>
        public static void ConvertVerbatimStringLiterals(ref string preText, List<string> progLangList, int i)
        {
            // The next line to join. It advances past consumed lines, so a second multi-line
            // literal in the same statement continues from the right line.
            int nextLineIndex = i + 1;
            // Starts at -2 so the first search begins at index 0 (closeQuoteIndex + 2).
            int closeQuoteIndex = -2;
            int verbatimStringLiteralIndex;
            while ((verbatimStringLiteralIndex = StatementFuncs.IndexOfOrdinal(preText, "@\"", closeQuoteIndex + 2)) > -1)
            {
                if (App.Cancelled) return;

                // An @" that is part of a char literal is stepped over without being changed.
                if (StringFuncs.StringLiteralQuoteIsPartOfCharLiteral(preText, verbatimStringLiteralIndex))
                    closeQuoteIndex = verbatimStringLiteralIndex + 2;
                else
                {
                    // Removing '@' leaves a plain opening quote at verbatimStringLiteralIndex.
                    preText = preText.Remove(verbatimStringLiteralIndex, 1);

                    // When the quote is the last character, no closing quote can be on this line,
                    // so -1 triggers line joining.
                    if (verbatimStringLiteralIndex + 1 < preText.Length)
                        closeQuoteIndex = StringLiteralFuncs.GetVerbatimCloseQuoteIndex(preText, verbatimStringLiteralIndex + 1);
                    else
                        closeQuoteIndex = -1;

                    // The open marker goes right after the opening quote, so a found close index
                    // is shifted by the marker's length.
                    preText = preText.Insert(verbatimStringLiteralIndex + 1, "DorbevoTempVerbatimOpenTag");
                    if (closeQuoteIndex > -1)
                        closeQuoteIndex += "DorbevoTempVerbatimOpenTag".Length;

                    // If the closing double-quotation mark is not found, join the following lines until it is found.
                    if (closeQuoteIndex == -1)
                    {
                        for (int j = nextLineIndex; j < progLangList.Count; j++)
                        {
                            // joinIndex is the last index before appending, so the close-quote
                            // search starts inside the appended line, just after the join marker.
                            int joinIndex = preText.Length - 1;
                            string trimmedLine = progLangList[j].TrimEnd(new char[] { '\r' });
                            preText = preText + "DorbevoTempVerbatimStringLiteralLineJoin" + trimmedLine;
                            progLangList[j] = "ignore";
                            // Empty lines are still joined and marked "ignore", but they are not
                            // searched for a closing quote.
                            if (trimmedLine.Length > 0)
                            {
                                closeQuoteIndex = StringLiteralFuncs.GetVerbatimCloseQuoteIndex(preText, 1 + joinIndex + "DorbevoTempVerbatimStringLiteralLineJoin".Length);
                                if (closeQuoteIndex > -1)
                                {
                                    nextLineIndex = j + 1;
                                    break;
                                }
                            }
                        }
                    }

                    // If the literal never ends before the end of the list, the method stops. The
                    // open marker is left without a close marker, and ConvertVerbatimTags stops
                    // when it reaches that marker.
                    if (closeQuoteIndex == -1)
                        return;

                    // Add the closing tag.
                    preText = preText.Insert(closeQuoteIndex, "DorbevoTempVerbatimCloseTag");
                    // After the insert, closeQuoteIndex points at the closing quote again, just
                    // past the close marker.
                    closeQuoteIndex += "DorbevoTempVerbatimCloseTag".Length;

                    // The first search starts at verbatimStringLiteralIndex + 1. After each
                    // doubling the search resumes two past the backslash, so the added backslash
                    // is not matched again. For example, C:\dir becomes C:\\dir.
                    int backslashIndex = verbatimStringLiteralIndex - 1;
                    while (backslashIndex + 2 < preText.Length && (backslashIndex = StatementFuncs.IndexOfOrdinal(preText, "\\", backslashIndex + 2)) > -1)
                    {
                        // Backslashes after this literal's close are left for any later literal.
                        if (backslashIndex > closeQuoteIndex)
                            break;

                        preText = StringFuncs.ReplaceSubstring(preText, backslashIndex, 1, "\\\\");
                        // Each added backslash pushes the closing quote one character to the
                        // right.
                        closeQuoteIndex++;
                    }
                }
            }
            preText = StringFuncs.ReplaceAll(preText, "+ \"\" +", "+", true, false, true);
        }

        /// <summary>
        /// Turns each quote followed by the open marker back into a normal quoted string. The
        /// contents between the markers are kept, the double-quote marker becomes '"' and the
        /// line-join marker becomes "\r\n". The replacement covers the span from the opening quote
        /// through the first quote after the close marker.
        /// </summary>
        public static void ConvertVerbatimTags(ref string preText)
        {
            int verbatimOpenTagLocation = -1;
            while ((verbatimOpenTagLocation = StatementFuncs.IndexOfOrdinal(preText, "\"DorbevoTempVerbatimOpenTag", verbatimOpenTagLocation + 1)) > -1)
            {
                if (App.Cancelled) return;

                int verbatimCloseTagLocation = StatementFuncs.IndexOfOrdinal(preText, "DorbevoTempVerbatimCloseTag", verbatimOpenTagLocation + "DorbevoTempVerbatimOpenTag".Length);
                // An open marker with no matching close marker ends the pass and leaves the rest
                // of the text unchanged.
                if (verbatimCloseTagLocation == -1)
                    break;

                int contentsStartIndex = verbatimOpenTagLocation + "\"".Length + "DorbevoTempVerbatimOpenTag".Length;
                string contents = preText.Substring(contentsStartIndex, verbatimCloseTagLocation - contentsStartIndex);
                contents = contents.Replace("DorbevoTempVerbatimDoubleQuote", "\"");
                contents = contents.Replace("DorbevoTempVerbatimStringLiteralLineJoin", "\r\n");
                // j is the original closing quote that follows the close marker.
                int j = StatementFuncs.IndexOfOrdinal(preText, "\"", verbatimCloseTagLocation);
                if (j == -1)
                    break;

                preText = StringFuncs.ReplaceSubstring(preText, verbatimOpenTagLocation, 1 + j - verbatimOpenTagLocation, "\"" + contents + "\"");
            }
        }

        /// <summary>
        /// Moves a constructor initializer such as ": base(x)", with action as the keyword, out of
        /// the header. The header is cut at the colon, and the call becomes action + "." +
        /// VbKeywords.New + "(x);". That statement is inserted as the first statement under the
        /// body's '{' in progLangList, or right after the pre-statements when it contains '{'.
        /// </summary>
        public static void ConvertConstructorInitializer(ref string preText, List<string> progLangList, int i, ref int preStmtCount, string action)
        {
            // Normalizes ": action" and ":action (" to ":action(" so a single search pattern finds
            // the call.
            preText = StringFuncs.ReplaceAll(preText, ": " + action, ":" + action, false, false, true);
            preText = StringFuncs.ReplaceAll(preText, ":" + action + " (", ":" + action + "(", false, false, true);

            int colonIndex = StringFuncs.IndexOfNonLiteral(preText, ":" + action + "(", 0, false, true);
            if (colonIndex > -1)
            {
                // Everything after the colon is taken as the call, so the initializer is assumed
                // to run to the end of the header text.
                string newDecl = preText.Substring(colonIndex + 1).TrimStart();
                newDecl = StringFuncs.ReplaceAll(newDecl, action + "(", action + "." + VbKeywords.New + "(", false, false, true);
                newDecl += ";";
                preText = preText.Substring(0, colonIndex).TrimEnd();

                // A call containing '{' outside literals is inserted right after the current
                // pre-statement position, and preStmtCount is incremented to count it.
                if (StatementFuncs.ContainsNonLiteral(newDecl, '{'))
                {
                    preStmtCount++;
                    progLangList.Insert(preStmtCount, StringFuncs.GetIndentingWhitespace(preText) + CsToVbConversion.VbIndent + newDecl);
                    return;
                }

                // Add the statement just under the '{' line, before any other statement.
                int openBraceIndex;
                ConversionSearches.SearchForProgLanguageKeyword(progLangList, "{", i + 1, false, true, out openBraceIndex, "", false);

                // An empty body "{}" on one line is split: the '}' moves to a new line with the
                // same indentation, so the statement can go between the braces.
                if (openBraceIndex > -1 && StatementFuncs.GetStatementKeyword(progLangList[openBraceIndex]) == "{}")
                {
                    progLangList[openBraceIndex] = progLangList[openBraceIndex].TrimEnd(new char[] { '}', ' ' });

                    if (openBraceIndex + 1 > progLangList.Count - 1)
                        progLangList.Add(StringFuncs.GetIndentingWhitespace(progLangList[openBraceIndex]) + "}");
                    else
                        progLangList.Insert(openBraceIndex + 1, StringFuncs.GetIndentingWhitespace(progLangList[openBraceIndex]) + "}");
                }

                // A #endif between the header and the '{' means the brace line lies outside an #if
                // that holds the header. That line is then copied into each branch of the #if, and
                // the original is marked "ignore".
                if (openBraceIndex > i + 1 && HelperFunctions.FindKeywordInRange(progLangList, "#endif", i + 1, openBraceIndex - i, true, false, out int endIfIndex))
                {
                    string endIfString = progLangList[openBraceIndex];
                    progLangList[openBraceIndex] = "ignore";
                    progLangList.Insert(endIfIndex, endIfString);
                    int nestedEndIfs = 0;
                    bool elseInserted = false;

                    // Walks backward from the #endif. nestedEndIfs counts inner #if blocks so that
                    // only #elif and #else lines of this #if receive a copy of the brace line.
                    for (int j = endIfIndex - 1; j >= 0; j--)
                    {
                        string statementKeyword = StatementFuncs.GetStatementKeyword(progLangList[j]);

                        if (StatementFuncs.IsStatementInstance(statementKeyword, "#endif"))
                            nestedEndIfs++;
                        else if (StatementFuncs.IsStatementInstance(statementKeyword, "#elif") && nestedEndIfs == 0)
                        {
                            progLangList.Insert(j, endIfString);
                            endIfIndex++;
                        }
                        else if (StatementFuncs.IsStatementInstance(statementKeyword, "#else") && nestedEndIfs == 0)
                        {
                            elseInserted = true;
                            progLangList.Insert(j, endIfString);
                            endIfIndex++;
                        }
                        else if (StatementFuncs.IsStatementInstance(statementKeyword, "#if"))
                        {
                            // Reaching this block's #if without having seen an #else adds an
                            // "#else" branch holding the brace line, so every branch opens the
                            // body.
                            if (nestedEndIfs == 0)
                            {
                                if (elseInserted)
                                    break;

                                progLangList.Insert(endIfIndex, "#else");
                                progLangList.Insert(endIfIndex, endIfString);
                                break;
                            }

                            nestedEndIfs--;    // The end of a nested #if.
                        }
                    }

                    // Insertions have shifted line positions, so the '{' line is searched for
                    // again.
                    ConversionSearches.SearchForProgLanguageKeyword(progLangList, "{", i + 1, true, false, out openBraceIndex, "", false);
                }

                // Put the opening brace on its own line and add the statement under it.
                string prePostLine = progLangList[openBraceIndex].TrimEnd();
                HelperFunctions.GetIndentingWhitespace(ref prePostLine, out _);

                // A brace on a line of its own gets the statement inserted directly below it,
                // indented one VbIndent deeper than the header.
                if (prePostLine.Trim() == "{")
                {
                    progLangList.Insert(openBraceIndex + 1, StringFuncs.GetIndentingWhitespace(preText) + CsToVbConversion.VbIndent + newDecl);
                    return;
                }

                // Otherwise tabs become VbIndent. The brace line is cut down to "{", the statement
                // follows it, and the rest of the original line after '{' goes on the next line.
                prePostLine = StringFuncs.ReplaceAll(prePostLine, "\t", CsToVbConversion.VbIndent, true, false, true);
                string newIndentation = StringFuncs.GetIndentingWhitespace(prePostLine);

                progLangList[openBraceIndex] = newIndentation + "{";
                progLangList.Insert(openBraceIndex + 1, newIndentation + CsToVbConversion.VbIndent + newDecl);
                progLangList.Insert(openBraceIndex + 2, newIndentation + prePostLine.Trim().Substring(1).Trim());
            }
        }

        /// <summary>
        /// Converts C# "is" expressions, scanning backward so that edits at or after the current
        /// match never move earlier matches. "x is null" keeps VB Is or IsNot with Nothing. A plain
        /// type test becomes "TypeOf x Is T". A declaration pattern "x is T v" is hoisted into a
        /// Boolean temp and a typed Dim, and the condition then tests the temp.
        /// </summary>
        public static void ConvertIsOperators(ref string preText, StringBuilder sbPreStmt, List<string> progLangList, int i,
            ref int preStmtCount, ConversionState.StatementContext context)
        {
            int lastIsIndex = preText.Length;
            while (lastIsIndex > 0 && (lastIsIndex = StringFuncs.LastIndexOfNonLiteral(preText, CsKeywords.Is, lastIsIndex - 1, true)) > -1)
            {
                if (App.Cancelled) return;

                int ofTypeNameIndex = lastIsIndex + CsKeywords.Is.Length;
                bool notWasUsed;

                // " @not" right after "is" marks a negated test. It is removed here and put back
                // when no type name follows.
                if (StringFuncs.IsAtIndex(preText, ofTypeNameIndex, " @not", false, false, true))
                {
                    notWasUsed = true;
                    preText = preText.Remove(ofTypeNameIndex, " @not".Length);
                }
                else
                    notWasUsed = false;

                string typeName = HelperFunctions.GetWordAfterIndex(preText, ofTypeNameIndex, WordOptions.None);

                if (typeName.Length == 0)
                {
                    if (notWasUsed)
                        preText = preText.Insert(ofTypeNameIndex, " @not");
                }
                else if (typeName == VbKeywords.Nothing)
                {
                    // A null test keeps Is or IsNot against Nothing without adding TypeOf.
                    if (notWasUsed)
                        preText = StringFuncs.ReplaceSubstring(preText, lastIsIndex, CsKeywords.Is.Length, VbKeywords.IsNot);
                    else
                        preText = StringFuncs.ReplaceSubstring(preText, lastIsIndex, CsKeywords.Is.Length, VbKeywords.Is);
                }
                else
                {
                    if (App.DeveloperOptionOn)
                        IdentifierValidation.ValidateIdentifierName(typeName.Trim());

                    int typeNameStartIndex = StatementFuncs.IndexOfOrdinal(preText, typeName, ofTypeNameIndex);
                    string lhs = HelperFunctions.GetWordBeforeIndex(preText, lastIsIndex, WordOptions.None);

                    int typeNameEndIndex = typeNameStartIndex + typeName.Length;
                    if (typeNameEndIndex < preText.Length)
                    {
                        // A non-keyword word after the type name marks a pattern that declares a
                        // variable.
                        string variableName = WordFuncs.GetNextWord(preText, typeNameEndIndex);
                        if (variableName.Length > 0 && !KeywordFuncs.IsVbKeyword(variableName))
                        {
                            // Hoisting needs the line list and a statement index. Without them, or
                            // in an ElseIf, the code falls through to the error report.
                            if (progLangList != null && i > -1)
                            {
                                string lhsGettingTested = HelperFunctions.GetWordBeforeIndex(preText, lastIsIndex, WordOptions.None).Trim();

                                if (lhsGettingTested.Length > 0 && !StringFuncs.IsAtIndex(preText, 0, VbKeywords.ElseIf, true, true, true))
                                {
                                    WhereFuncType funcType = HelperFunctions.GetWhereFuncType(preText);
                                    string nameOfStmt = CsToVbConversion.TempConditionVariableName;
                                    string nestedIfStatement;

                                    // The first hoisted statement stores the type test in the temp
                                    // Boolean, for example "Dim tmp As Boolean = TypeOf o Is
                                    // String".
                                    if (notWasUsed)
                                        nestedIfStatement = "Dim " + nameOfStmt + " As Boolean = " + VbKeywords.TypeOf + " " + lhs.Trim() + " IsNot " + typeName.Trim();
                                    else
                                        nestedIfStatement = "Dim " + nameOfStmt + " As Boolean = " + VbKeywords.TypeOf + " " + lhs.Trim() + " Is " + typeName.Trim();

                                    bool blockAdded = false;
                                    HelperFunctions.AddNewBlockStatement(ref preText, funcType, sbPreStmt, nestedIfStatement, progLangList, i, ref blockAdded, "", "");
                                    // When AddNewBlockStatement opened a block, the enclosing
                                    // block is marked as having statements and a nested block, and
                                    // an If block is pushed to keep the stack in step.
                                    if (blockAdded)
                                    {
                                        context.BlockStack.Peek().SetHasStatements();
                                        context.BlockStack.Peek().SetHasNestedBlock();
                                        context.BlockStack.Push(new BlockInfo(BlockType.IfBlock, StringFuncs.GetIndentingWhitespace(preText), null));
                                    }

                                    funcType = WhereFuncType.NoBlock;
                                    // The second statement declares the pattern variable, for
                                    // example "Dim s As String = If(tmp, CType(o, String),
                                    // Nothing)". For a negated test the two branches are swapped.
                                    if (notWasUsed)
                                        nestedIfStatement = "Dim " + variableName + " As " + typeName + " = If(" + nameOfStmt + ", Nothing, CType(" + lhsGettingTested + ", " + typeName.Trim() + "))";
                                    else
                                        nestedIfStatement = "Dim " + variableName + " As " + typeName + " = If(" + nameOfStmt + ", CType(" + lhsGettingTested + ", " + typeName.Trim() + "), Nothing)";

                                    HelperFunctions.AddNewBlockStatement(ref preText, funcType, sbPreStmt, nestedIfStatement, progLangList, i, ref blockAdded, "", "");

                                    int lhsStartIndex = StatementFuncs.FindFirstMatchingIndexInStatement(preText, lhs.Trim(), lastIsIndex);
                                    int variableNameEndIndex = StatementFuncs.IndexOfOrdinal(preText, variableName, typeNameEndIndex) + variableName.Length;

                                    // The span from the left-hand side through the variable name,
                                    // such as "o Is String s", is replaced by the temp name alone.
                                    preText = StringFuncs.ReplaceSubstring(preText, lhsStartIndex, variableNameEndIndex - lhsStartIndex, nameOfStmt);
                                    // Registers the pattern variable with its type at the current
                                    // block depth so later lookups can find it.
                                    Declarations.Instance.AddDeclaration(variableName, false, typeName, context.BlockStack.Count, false, "", "", true,
                                        context.CurrentMember, context.OwnerLabel.Length > 0, false);

                                    // The hoisted form is complete, so the plain TypeOf rewrite
                                    // below is skipped.
                                    continue;
                                }
                            }

                            // After the error is reported, the plain TypeOf rewrite below still
                            // runs, and the variable name stays in the text.
                            ConversionErrorHandling.AddCommentOrConversionError(ErrorMessages.IsOperatorPatternVariable_CSharpSource);
                        }
                    }

                    if (notWasUsed)
                        preText = StringFuncs.ReplaceSubstring(preText, lastIsIndex, CsKeywords.Is.Length, "IsNot");
                    else
                        preText = StringFuncs.ReplaceSubstring(preText, lastIsIndex, CsKeywords.Is.Length, "Is");

                    // TypeOf is inserted in front of the left-hand word, so "o is T" becomes
                    // "TypeOf o Is T".
                    preText = preText.Insert(lastIsIndex - lhs.Length, VbKeywords.TypeOf + " ");
                }
            }
        }

        /// <summary>
        /// Unless the statement is an instance of "foo = New ", nameof conversion runs for every
        /// conversion type except method headers, and then "!=" becomes "&lt;&gt;" and "==" becomes
        /// "=". ConvertNameOfRegEx runs on every statement that reaches the end.
        /// statementStartedWithReference is false unless ConvertNameOf sets it.
        /// </summary>
        public static void ConvertEqualityOperators(ref string preText, ConversionType convType, StringBuilder sbPostStmt, List<string> progLangList,
            ref int preStmtCount, out bool statementStartedWithReference)
        {
            statementStartedWithReference = false;

            if (!StatementFuncs.IsStatementInstance(preText, "foo = New "))
            {
                if (convType != ConversionType.MethodHeader && convType != ConversionType.AbstractMethodHeader)
                {
                    TryStatement.ConvertNameOf(ref preText, sbPostStmt, progLangList, ref preStmtCount, ref statementStartedWithReference);
                    // ConvertNameOf may turn the whole statement into "ignore". In that case the
                    // method returns at once, so neither the operator replacements nor
                    // ConvertNameOfRegEx run.
                    if (preText == "ignore")
                        return;
                }

                // For example, "a != b" becomes "a <> b" and "a == b" becomes "a = b".
                preText = StringFuncs.ReplaceAll(preText, "!=", "<>", true, false, true);
                preText = StringFuncs.ReplaceAll(preText, "==", "=", true, false, true);
            }
            TryStatement.ConvertNameOfRegEx(ref preText);
        }
    }
}
