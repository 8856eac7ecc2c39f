/*
 * Rewrites single lines of C# source text into Visual Basic-style text, editing each string in
 * place through a ref parameter: doc-comment markers and generic crefs, attribute lists, field and
 * local declarations, a parameter list's parentheses, and a parenthesised global-params list with
 * named arguments. Most of the work is string surgery through the Utilities, TextSearch and
 * StringSearch helpers, with Keywords constants supplying keyword and marker text. The declaration
 * handlers parse through Declarations.Get_Field_Declarators and register each declared name with
 * Members, and with Constants or the project settings, so those tables fill up as lines pass
 * through. Local_Declarations can also insert a follow-on line into the caller's list and move the
 * caller's index onto it.
 */
using System.Collections.Generic;

static partial class Snippets {
    public const string Underscore_Marker = "Dorbevo_underscore";

    static public void Documentation_Comments(ref string s)
    {
        // Switches the doc-comment marker before the cref is handled, so the rest of the line
        // keeps its text and only the marker changes.
        Utilities.Indicated_Replace(ref s, "///", "'''", false, false, true); 

        // Only the first cref on the line is handled. The quote search starts at the match, so it
        // finds the quote that ends the cref=" prefix, which is the value's opening quote.
        int startingIndex = TextSearch.Index_Of(s, "cref=\"");
        if (startingIndex > -1)
        {
            int nextQuoteIndex = TextSearch.Index_Of(s, "\"", startingIndex);
            int finalQuoteIndex = Utilities.IndexOfSurroundingQuoteChar(s, nextQuoteIndex);
            if (finalQuoteIndex > -1)
            {
                // The text between the opening and closing quotes is taken, then its escaped angle
                // brackets are turned into braces, so cref="List&lt;T&gt;" becomes cref="List{T}".
                string cref = s.Substring(nextQuoteIndex + 1, finalQuoteIndex - nextQuoteIndex - 1);

                Utilities.ReplaceAt(ref s, nextQuoteIndex + 1, cref.Length, cref.Replace("&lt;", "{").Replace("&gt;", "}"));
            }
        }
    }

    /// <summary>
    /// Each bracketed block is flattened into comma-separated attributes. Attributes with a return:
    /// target go to returnTypeAttributes and all the others go to assemblyAttributes, one
    /// angle-bracket group per block. For [return: A, B] [C], the results are "&lt;A&gt;" for
    /// returnTypeAttributes and "&lt;B&gt;&lt;C&gt;" for assemblyAttributes, because only the
    /// single that carries the prefix is treated as return-typed.
    /// </summary>
    static public void Custom_Attribute_List(ref string s, out string assemblyAttributes, out string returnTypeAttributes, out bool spaceBeforeSpecialComment, out string attributeBlocks)
    {
        spaceBeforeSpecialComment = false;
        returnTypeAttributes = "";
        assemblyAttributes = "";
        attributeBlocks = "";

        List<string> blocks;
        AttributeBlocks.Break_Out(ref s, out blocks);

        foreach (string b in blocks)
        {
            // The first and last characters, the brackets, are dropped. A block that is empty
            // after trimming adds nothing to any output.
            string block = b.Substring(1, b.Length - 2).Trim();
            if (block.Length == 0)
                continue;

            // attributeBlocks keeps the trimmed original content of every block, in its C# bracket
            // form, before any keyword rewriting.
            attributeBlocks = attributeBlocks + "[" + block + "]";

            Utilities.Indicated_Replace_Word(ref block, "assembly:", "Assembly:", true, false, true);

            string standardAttributes = "";
            string returnTypeStandardAttributes = "";

            // Splitting skips commas inside quotes and brackets, so an argument list such as
            // Foo(1, 2) stays one attribute.
            string[] singles = Utilities.SplitButDoNotBreakUpTheContentsOfQuotesOrBrackets(block, ',');
            foreach (string single in singles)
            {
                string trimmedSingle = single.Trim();
                string compactSingle = TextSearch.Remove_Spaces(trimmedSingle);

                bool isReturnType = false;
                // The test runs on the space-free copy, so "return :" is recognised too. The cut
                // is made at the first colon of the spaced copy, which keeps the original spacing
                // of the attribute itself.
                if (Utilities.Starts_With(compactSingle, "return:", true, false))
                {
                    isReturnType = true;
                    int colonIndex = trimmedSingle.IndexOf(':');

                    if (returnTypeAttributes.Length == 0)
                        trimmedSingle = trimmedSingle.Substring(colonIndex + 1).Trim();
                    else
                        trimmedSingle = trimmedSingle.Substring(colonIndex + 1).Trim();
                }
                else if (compactSingle == "DefaultValue(Nothing)" || compactSingle == "System.ComponentModel.DefaultValue(Nothing)")
                    trimmedSingle = "System.ComponentModel.DefaultValue(CType(Nothing, Object))";
                else if (trimmedSingle == "Out")
                    trimmedSingle = "Out()";

                // Resource and settings rewriting is skipped entirely when ConvertToFramework4 is
                // set.
                if (!MainCode.ConvertToFramework4)
                {
                    ProjectConversion.Replace_Settings_and_Resources(ref trimmedSingle);

                    // Only attributes that carry a named Target:= argument get the
                    // Properties.Settings and Properties.Resources rewrites below. The match is
                    // made upper-cased and without spaces.
                    if (TextSearch.Index_Of(TextSearch.Remove_Spaces(trimmedSingle).ToUpper(), "Target:=".ToUpper()) > -1)
                    {
                        trimmedSingle = trimmedSingle.Replace(".Properties.Settings", ".Settings");

                        int propertiesResourcesIndex = -1;
                        // Every occurrence is replaced. The loop ends because
                        // "My.Resources.Resources" does not contain the search text. An abort
                        // request returns at once, leaving the outputs holding only the blocks
                        // finished so far.
                        while ((propertiesResourcesIndex = TextSearch.Index_Of(trimmedSingle, "Properties.Resources")) > -1)
                        {
                            if (App.Abort_Conversion)
                                return;

                            // For a qualified name inside a string, everything from just after the
                            // nearest earlier quote is replaced, so "App.Properties.Resources"
                            // inside quotes becomes "My.Resources.Resources" and loses its
                            // namespace. Without a quote, only the matched token is replaced.
                            if (trimmedSingle[propertiesResourcesIndex - 1] == '.')
                            {
                                int quoteIndex = TextSearch.Last_Index_Before(trimmedSingle, "\"", propertiesResourcesIndex);
                                if (quoteIndex > -1)
                                {
                                    Utilities.ReplaceAt(ref trimmedSingle, quoteIndex + 1, propertiesResourcesIndex - quoteIndex - 1 + "Properties.Resources".Length, "My.Resources.Resources");
                                }
                                else
                                    Utilities.ReplaceAt(ref trimmedSingle, propertiesResourcesIndex, "Properties.Resources".Length, "My.Resources.Resources");
                            }
                            else
                                Utilities.ReplaceAt(ref trimmedSingle, propertiesResourcesIndex, "Properties.Resources".Length, "My.Resources.Resources");
                        }
                    }
                }

                if (isReturnType)
                {
                    if (returnTypeStandardAttributes.Length > 0)
                        returnTypeStandardAttributes += ", ";

                    returnTypeStandardAttributes += trimmedSingle;
                }
                else
                {
                    if (standardAttributes.Length > 0)
                        standardAttributes += ", ";

                    standardAttributes += trimmedSingle;
                }
            }

            // Each block contributes at most one group to each output, and a block with no
            // attributes of a kind adds nothing to that output.
            if (returnTypeStandardAttributes.Length > 0)
                returnTypeAttributes = returnTypeAttributes + "<" + returnTypeStandardAttributes + ">";

            if (standardAttributes.Length > 0)
                assemblyAttributes = assemblyAttributes + "<" + standardAttributes + ">";
        }
        // Set true only when at least one non-return attribute was produced.
        spaceBeforeSpecialComment = assemblyAttributes.Length > 0;
    }

    /// <summary>
    /// Rebuilds a field declaration from its modifiers and declarators. When recordMembers is true,
    /// each name is registered with Members and, for constants, with Constants. Otherwise explicit
    /// event names and settings references are noted. newLines and newLinesIndex are not read here.
    /// </summary>
    static public void Field_Declarations(ref string s, string Return_Type, bool recordMembers, List<string> newLines, int newLinesIndex)
    {
        Replace_Settings_References(ref s, false, true);

        // A NEW marker that comes before the first '=' belongs to the declaration's modifiers and
        // becomes the NEW keyword. A marker after the '=' is part of the initializer and is left
        // for initializer conversion.
        int newMarkerIndex = Utilities.Next_Index(s, Keywords.NEW_MARKER, 0, false, true);
        if (newMarkerIndex > -1)
        {
            int equalIndex = s.IndexOf('=');
            if (equalIndex == -1 || newMarkerIndex < equalIndex)
                Utilities.ReplaceAt(ref s, newMarkerIndex, Keywords.NEW_MARKER.Length, Keywords.NEW);
        }

        int readonlyIndex = Utilities.Next_Index(s, Keywords.READONLY, 0, false, true);
        // The keyword is swapped for its indicator form only when it is found and
        // Utilities.Matches does not report a match for the whole line. The CONST check below
        // follows the same rule.
        if (readonlyIndex > -1 && !Utilities.Matches(s, Keywords.READONLY, false, true))
        {
            Utilities.Indicated_Replace_Word(ref s, Keywords.READONLY, Keywords.DO_NOT_ADD_READONLY, false, false, true);
        }

        int constIndex = Utilities.Next_Index(s, Keywords.CONST, 0, false, true);
        if (constIndex > -1 && !Utilities.Matches(s, Keywords.CONST, false, true))
        {
            Utilities.Indicated_Replace_Word(ref s, Keywords.CONST, Keywords.ADD_CONST, false, false, true);
        }

        // Read after the CONST rewrite, so it reflects the ADD_CONST indicator that was just
        // inserted.
        bool hasConst = Utilities.Next_Index(s, Keywords.ADD_CONST, 0, false, true) > -1;
        string modifiers, typeName, arraySuffix, typeSuffix;
        List<string> identifiers, initializers;
        bool hasInitializer, separateTypes;
        if (Declarations.Get_Field_Declarators(s, true, out modifiers, out typeName, out arraySuffix, out identifiers, out hasInitializer, out initializers, out separateTypes, out typeSuffix))
        {
            // The line is rebuilt from scratch: its original indentation, then the modifiers, then
            // each declarator appended in turn.
            s = Utilities.Leading_Whitespace(s) + modifiers;

            for (int i = 0; i < identifiers.Count; i++)
            {
                // The event keyword goes before each identifier that Members recognises as an
                // event, so a mixed list marks only those names.
                if (Members.Is_Event(identifiers[i]))
                {
                    s = s + " " + Keywords.SPECIAL_EVENT;
                    if (!recordMembers)
                        Members.Add_Explicit_Event_Name(identifiers[i]);
                }

                // With initializers or separate types, every identifier gets its own As clause.
                // ConversionSettings.Array_Suffix_On_Type chooses whether the array suffix follows
                // the type or the name.
                if (hasInitializer || separateTypes)
                {
                    if (ConversionSettings.Array_Suffix_On_Type)
                        s = s + " " + identifiers[i] + " " + Keywords.AS + " " + typeName + typeSuffix + arraySuffix;
                    else
                        s = s + " " + identifiers[i] + arraySuffix + " " + Keywords.AS + " " + typeName + typeSuffix;

                    if (initializers[i].Length > 0)
                    {
                        string initializer = initializers[i];
                        // If conversion fails, the unconverted initializer text is appended as it
                        // was.
                        if (Initializers.Convert_Initializer(ref initializer, typeName, typeSuffix, arraySuffix))
                            initializers[i] = initializer;

                        s = s + initializers[i];
                    }
                }
                else
                {
                    // Without initializers, names are only listed here, and one shared As clause
                    // is added after the loop.
                    s = s + " " + identifiers[i];
                    if (!ConversionSettings.Array_Suffix_On_Type)
                        s = s + arraySuffix;
                }

                if (i < identifiers.Count - 1)
                    s = s + ",";

                if (recordMembers)
                {
                    // These checks scan the rebuilt line, whose modifiers decide WithEvents and
                    // ReadOnly. A WithEvents field is never recorded as a read-only value, and
                    // ReadOnly counts only when no const keyword is present.
                    bool isWithEvents = Utilities.Next_Index(s, Keywords.WITH_EVENTS + " ", 0, false, true) > -1;
                    bool isReadOnlyValue;
                    if (isWithEvents)
                        isReadOnlyValue = false;
                    else
                        isReadOnlyValue = Utilities.Next_Index(s, Keywords.VB_READONLY, 0, false, true) > -1 && Utilities.Next_Index(s, Keywords.VB_CONST, 0, false, true) == -1;

                    Members.Add_Member(identifiers[i], true, isWithEvents, false, Return_Type, typeName, 0, (Utilities.Next_Index(modifiers, Keywords.SHARED, 0, false, true) > -1), hasConst, typeSuffix, arraySuffix, true, "", false, isReadOnlyValue, false);

                    if (hasConst)
                        Constants.Add_Constant(identifiers[i], MainCode.Current_Type_Name, true, false, false, 0, 0, isWithEvents, (arraySuffix.Length > 0));
                }
                else
                {
                    string settingName;
                    SettingKind settingKind;
                    if (Members.Is_Setting_Reference(identifiers[i], out settingName, out settingKind) && settingKind != SettingKind.None)
                        ProjectConversion.Add_Setting_Reference(identifiers[i], false, settingKind);
                }
            }

            if (!hasInitializer && !separateTypes)
            {
                s = s + " " + Keywords.AS + " " + typeName;
                if (ConversionSettings.Array_Suffix_On_Type)
                    s = s + arraySuffix;
            }
        }
    }

    /// <summary>
    /// Rewrites a local declaration into a DIM or SHARED form and registers every declared name
    /// with Members at the given scope and containing method. The recorded type is inferred from a
    /// var initializer when possible, then mapped through typeSubstitutions, then falls back to the
    /// declared type. lines and lineIndex are shared with the caller, which sees any line inserted
    /// here.
    /// </summary>
    static public void Local_Declarations(ref string s, string Return_Type, string containingMethod, int scopeLevel, List<string> lines, ref int lineIndex, bool isNestedScope, Dictionary<string, string> typeSubstitutions)
    {
        string modifiers, typeName, arraySuffix, typeSuffix;
        List<string> identifiers, initializers;
        bool hasInitializer, separateTypes;
        if (Declarations.Get_Field_Declarators(s, false, out modifiers, out typeName, out arraySuffix, out identifiers, out hasInitializer, out initializers, out separateTypes, out typeSuffix))
        {
            if (modifiers.Length > 0)
            {
                // A leading SHARED modifier stands in place of DIM. Any other modifiers keep DIM
                // in front of them.
                if (Utilities.Starts_With(modifiers, Keywords.SHARED, false, true))
                    s = Utilities.Leading_Whitespace(s) + modifiers;
                else
                    s = Utilities.Leading_Whitespace(s) + Keywords.DIM + " " + modifiers;
            }
            else
                s = Utilities.Leading_Whitespace(s) + Keywords.DIM;

            for (int i = 0; i < identifiers.Count; i++)
            {
                string inferredType = "";
                string inferredTypeSuffix = "";
                string inferredArraySuffix = "";

                int foundIndex;
                // A local with no initializer that LineSearch.Find_Line finds used as an OUT
                // argument gets an explicit Nothing initializer. This also sets hasInitializer for
                // every later identifier and for the shared As clause after the loop.
                if (initializers[i].Length == 0 && LineSearch.Find_Line(lines, Keywords.OUT + " " + identifiers[i], lineIndex, false, false, out foundIndex, "", false))
                {
                    initializers[i] = " = Nothing";
                    hasInitializer = true;
                }

                if (hasInitializer || separateTypes)
                {
                    if (hasInitializer)
                    {
                        // Outside legacy VB, a Function lambda assigned to a delegate type that
                        // Declarations.Is_Void_Delegate reports as void is changed into a Sub
                        // lambda.
                        if (!TargetLanguage.Is_Legacy_VB && TextSearch.Starts_With(TextSearch.Remove_Spaces(initializers[i]), "=Function(") && Declarations.Is_Void_Delegate(typeName, Generics.Strip_Arguments(typeSuffix)))
                        {
                            string initializer = initializers[i];
                            Utilities.Indicated_Replace_Word(ref initializer, Keywords.LAMBDA_FUNCTION, Keywords.LAMBDA_SUB, false, false, true);
                            initializers[i] = initializer;
                        }

                        if (typeName == Keywords.VAR_TYPE)
                        {
                            int equalIndex = initializers[i].IndexOf('=');
                            if (equalIndex > -1)
                            {
                                string value = initializers[i].Substring(equalIndex + 1).Trim();
                                // For an anonymous-type initializer, each "name = value" pair
                                // whose type can be inferred is recorded as a member named
                                // "identifier.name", so later member access on the local can be
                                // typed. Any other var initializer has its whole value inferred
                                // instead.
                                if (TextSearch.Starts_With(TextSearch.Remove_Spaces(value), Keywords.NEW_WITH + "{"))
                                {
                                    int openerIndex = value.IndexOf('{');
                                    int closerIndex = StringSearch.BalancedString(value, openerIndex, Tokens.Curly);
                                    if (closerIndex > -1)
                                    {
                                        string contents = StringSearch.BalancedSource(value, openerIndex, closerIndex).Trim();
                                        string[] pairs = Utilities.SplitButDoNotBreakUpTheContentsOfQuotesOrBrackets(contents, ',');
                                        foreach (string pair in pairs)
                                        {
                                            int pairEqualIndex = pair.IndexOf('=');
                                            if (pairEqualIndex > -1)
                                            {
                                                string memberName = pair.Substring(0, pairEqualIndex).Trim();
                                                string memberValue = pair.Substring(pairEqualIndex + 1).Trim();
                                                string memberType, memberTypeSuffix, memberArraySuffix;
                                                if (memberName.Length > 0 && memberValue.Length > 0 && TypeInference.Infer_Type(memberValue, true, out memberType, out memberTypeSuffix, out memberArraySuffix))
                                                    Members.Add_Member(identifiers[i] + "." + memberName, false, false, false, "", memberType, scopeLevel, false, false, memberTypeSuffix, memberArraySuffix, false, containingMethod, isNestedScope, false, false);
                                            }
                                        }
                                    }
                                }
                                else
                                    TypeInference.Infer_Type(value, true, out inferredType, out inferredTypeSuffix, out inferredArraySuffix);
                            }
                        }
                    }

                    // In legacy VB, a single declarator whose initializer contains '?' is split.
                    // The declaration keeps only its As clause, and the assignment, ending in ';',
                    // is inserted as the next line. lineIndex moves onto that line, so if it was 5
                    // it becomes 6.
                    if (hasInitializer && identifiers.Count == 1 && TargetLanguage.Is_Legacy_VB && Utilities.IndexOf_Ignore_Spaces_and_Reverse(initializers[i], '?', 0) > -1)
                    {
                        lineIndex = lineIndex + 1;
                        lines.Insert(lineIndex, Utilities.Leading_Whitespace(s) + identifiers[i] + initializers[i] + ";");

                        if (ConversionSettings.Array_Suffix_On_Type)
                            s = s + " " + identifiers[i] + " " + Keywords.AS + " " + typeName + typeSuffix + arraySuffix;
                        else
                            s = s + " " + identifiers[i] + arraySuffix + " " + Keywords.AS + " " + typeName + typeSuffix;
                    }
                    else if (initializers[i].Length > 0 && typeName == Keywords.VAR_TYPE)
                        s = s + " " + identifiers[i] + initializers[i];
                    else
                    {
                        if (ConversionSettings.Array_Suffix_On_Type)
                            s = s + " " + identifiers[i] + " " + Keywords.AS + " " + typeName + typeSuffix + arraySuffix;
                        else
                            s = s + " " + identifiers[i] + arraySuffix + " " + Keywords.AS + " " + typeName + typeSuffix;

                        if (initializers[i].Length > 0)
                        {
                            string initializer = initializers[i];
                            if (Initializers.Convert_Initializer(ref initializer, typeName, typeSuffix, arraySuffix))
                                initializers[i] = initializer;

                            s = s + initializers[i];
                        }
                    }
                }
                else
                {
                    s = s + " " + identifiers[i];
                    if (!ConversionSettings.Array_Suffix_On_Type)
                        s = s + arraySuffix;
                }

                if (i < identifiers.Count - 1)
                    s = s + ",";

                string memberTypeName;
                // Precedence for the recorded type is the inferred type, then the substituted
                // declared type, then the declared type as written. The suffixes follow the same
                // rule without the substitution step.
                if (inferredType.Length > 0)
                    memberTypeName = inferredType;
                else if (typeSubstitutions != null && typeSubstitutions.ContainsKey(typeName))
                    memberTypeName = typeSubstitutions[typeName];
                else
                    memberTypeName = typeName;

                string memberTypeNameSuffix;
                if (inferredTypeSuffix.Length > 0)
                    memberTypeNameSuffix = inferredTypeSuffix;
                else
                    memberTypeNameSuffix = typeSuffix;

                string memberArrayNameSuffix;
                if (inferredArraySuffix.Length > 0)
                    memberArrayNameSuffix = inferredArraySuffix;
                else
                    memberArrayNameSuffix = arraySuffix;

                bool isShared = Utilities.Next_Index(modifiers, Keywords.SHARED, 0, false, true) > -1;
                Members.Add_Member(identifiers[i], false, false, false, Return_Type, memberTypeName, scopeLevel, isShared, false, memberTypeNameSuffix, memberArrayNameSuffix, true, containingMethod, isNestedScope, false, false);
            }

            // hasInitializer may have been turned on by OUT detection in the loop, in which case
            // this shared As clause is not added.
            if (!hasInitializer && !separateTypes)
            {
                s = s + " " + Keywords.AS + " " + typeName;
                if (ConversionSettings.Array_Suffix_On_Type)
                    s = s + arraySuffix;
            }

            int equalsIndex = s.IndexOf('=');
            // The check runs only when the character right after the first '=' is '{'. The
            // brace-delimited array initializer is then handed to Methods.No_Gets along with the
            // element type.
            if (arraySuffix.Length > 0 && equalsIndex > -1 && Utilities.Char_At(s, equalsIndex + 1) == '{')
            {
                int openerIndex = s.IndexOf('{', equalsIndex + 1);
                int beyondCloserIndex = StringSearch.BalancedString(s, openerIndex, Tokens.Curly);
                Methods.No_Gets(ref s, typeName, For_Name_Index.ArrayType, openerIndex, ref beyondCloserIndex);
            }
        }
    }

    /// <summary>
    /// Changes the PARENTHESES_DOT keyword to PARAMS, then removes the first '(' and the character
    /// at the index that StringSearch.BalancedString returns for it.
    /// </summary>
    static public void Correct_Empty_Params(ref string s)
    {
        Utilities.Indicated_Replace_Word(ref s, Keywords.PARENTHESES_DOT, Keywords.PARAMS, false, false, true);

        int index = s.IndexOf('(');
        if (index > -1)
        {
            int endingIndex = StringSearch.BalancedString(s, index, Tokens.Round);

            if (endingIndex > -1)
            {
                // The closer is removed first because it sits after the opener, so the opener's
                // index stays valid for the next edit.
                s = s.Remove(endingIndex, 1);

                // If the opener already has a space before it, the opener is simply dropped.
                // Otherwise it becomes a space, so the preceding word does not run into the
                // contents.
                if (s[index - 1] == ' ')
                    s = s.Remove(index, 1);
                else
                    Utilities.ReplaceAt(ref s, index, 1, " ");
            }
        }
    }

    /// <summary>
    /// Rewrites a parenthesised GLOBAL_PARAMS name list. Each name that has a matching NAMED_ARG
    /// "name:" argument elsewhere on the line becomes "name AS value", and that named argument is
    /// cut out of the line.
    /// </summary>
    static public void Global_Qualification(ref string s, Dictionary<string, string> globallyQualifiedNamespaceDictionary)
    {
        int index = Utilities.IndexOf_Ignore_Spaces_and_Reverse(s, "(" + Keywords.GLOBAL_PARAMS, 0, false, true);
        if (index > -1)
        {
            // The length of the whole balanced source is kept before the prefix is trimmed off,
            // because the final ReplaceAt must cover the entire original span.
            string s_without_params = StringSearch.BalancedSource(s, index, Tokens.Round);

            int sss_length = s_without_params.Length;

            s_without_params = s_without_params.Substring(3); // take out leading "("+GLOBAL_PARAMS

            string[] singles = Utilities.SplitButDoNotBreakUpTheContentsOfQuotesOrBrackets(s_without_params, ',');
            string replacement = "";
            for (int i = 0; i < singles.Length; i++)
            {
                singles[i] = singles[i].Trim();

                Utilities.Indicated_Replace(ref s, singles[i] + " :", singles[i] + ":", false, false, true); // to make uniform to ":"

                string s2 = Keywords.NAMED_ARG + " " + singles[i] + ":";
                // The value runs from the colon to the next NAMED_ARG, or to the end of the line
                // if there is none, and it is removed from s together with its "NAMED_ARG name:"
                // prefix.
                int index3 = Utilities.IndexOf_Ignore_Spaces_and_Reverse(s, s2, 0, false, true);
                string single;
                if (index3 > -1)
                {
                    int indexOfColon = s.IndexOf(':', index3);
                    int index4 = Utilities.Next_Index(s, Keywords.NAMED_ARG + " ", indexOfColon, false, true);
                    string value;
                    if (index4 == -1)
                        value = s.Substring(indexOfColon + 1);
                    else
                        value = s.Substring(indexOfColon + 1, index4 - indexOfColon - 1);

                    s = s.Remove(index3, s2.Length + value.Length);

                    // A value that splits into several comma parts becomes a braced list. A single
                    // value is trimmed and recorded in the dictionary before the NEW rewrites
                    // below, and the first value seen for a name is the one kept.
                    if (Utilities.SplitButDoNotBreakUpTheContentsOfQuotesOrBrackets(value, ',').Length > 1)
                        value = "{" + value.Trim() + "}"; // array or collection
                    else
                    {
                        value = value.Trim();
                        if (globallyQualifiedNamespaceDictionary != null && !globallyQualifiedNamespaceDictionary.ContainsKey(singles[i]))
                            globallyQualifiedNamespaceDictionary.Add(singles[i], value);
                    }

                    // Both NEW() and NEW_MARKER() collapse to the bare NEW_MARKER.
                    Utilities.Indicated_Replace(ref value, Keywords.NEW + "()", Keywords.NEW_MARKER, true, false, true);
                    Utilities.Indicated_Replace(ref value, Keywords.NEW_MARKER + "()", Keywords.NEW_MARKER, true, false, true);

                    single = singles[i] + " " + Keywords.AS + " " + value.Trim();
                }
                else
                    single = singles[i];

                // Names with no named argument are kept as they are. The list is rebuilt with
                // GLOBAL_PARAMS in front of the first entry only.
                if (i == 0)
                    replacement = Keywords.GLOBAL_PARAMS + " " + single;
                else
                    replacement = replacement + ", " + single;
            }
            // Parenthesis replacement markers in the rebuilt list are swapped for their indicator
            // forms before the list is written back.
            Utilities.Indicated_Replace(ref replacement, Keywords.PARENTHESES_OPENER_REPLACE, Keywords.PARENTHESES_OPENER_REPLACE_INDICATOR, true, false, true);
            Utilities.Indicated_Replace(ref replacement, Keywords.PARENTHESES_CLOSER_REPLACE, Keywords.PARENTHESES_CLOSER_REPLACE_INDICATOR, true, false, true);

            // Writes the list back just after the '(' over the length of the original span.
            Utilities.ReplaceAt(ref s, index + 1, sss_length, replacement);

            // TrimEnd with an empty array trims trailing white space.
            s = s.TrimEnd(new char[0]);
        }
    }
}
