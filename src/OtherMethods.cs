/*
 * Rewrites pieces of C#-style source lines into Visual Basic syntax: object references, conversion
 * and cast calls, doc comments, attributes, field and local declarations, lock statements and the
 * ?? operator. Each public method takes the current line by reference and edits it in place,
 * mostly through repeated searches that resume just past the previous hit. Loops poll App.Canceled
 * and return early, which can leave the line only partly rewritten. The declaration converters
 * rebuild the line and also record names and types in Symbols.Current. Attribute conversion sends
 * pieces back through StatementConverter.ConvertStatement, and the coalesce converter can add
 * whole statements to the NewLines list instead of changing the line.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static partial class OtherMethods
{
    /// <summary>
    /// Prefix that makes an attribute reach StatementConverter.ConvertStatement as the right side
    /// of an assignment with New; RemoveAssignmentFromAttribute cuts it off again afterwards.
    /// </summary>
    private const string FooEqualsNew = "foo = New ";
    public const string UnderscoreMarker = "Marker_underscore";

    //------------------------------------------------------------------------------------------

    #region Convert Object

    public static void ConvertLocalCalls (ref string Line, string TypeName)
    {
        // Starting at -1 makes the first search begin at index 0. Each later search starts one
        // past the index that ConvertLocalObjectToThisOrMe hands back through its ref argument.
        int IndexOfKeyword = -1;
        while ((IndexOfKeyword = CommonMethods.IndexOfIgnoreCaseExtra (Line, VbWord.LocalKeyword, IndexOfKeyword + 1, true))
                > -1)
        {
            // On cancellation the method returns at once, so only some occurrences in the line may
            // have been converted.
            if (App.Canceled)
                return;
            // The range passed on covers only the keyword itself and ends right after its last
            // character.
            int OpeningBraceIndex = IndexOfKeyword + VbWord.LocalKeyword.Length;
            ObjectFuncs.ConvertLocalObjectToThisOrMe (ref Line, VbWord.LocalKeyword, TypeName, ref IndexOfKeyword, ref OpeningBraceIndex);
        }

        // The Me pass also depends on TypeContext.Current.RemoveMe; when that is off, Me is left
        // as written in every type.
        if (TypeContext.Current.RemoveMe && ! Symbols.Current.IsStructure (TypeName)) // must stay Me for structs
        {
            int IndexOfMe = -1;
            while ((IndexOfMe = CommonMethods.IndexOfIgnoreCaseExtra (Line, "Me", IndexOfMe + 1, true)) > -1)
            {
                if (App.Canceled)
                    return;
                int OpeningBraceIndex = IndexOfMe + "Me".Length;
                ObjectFuncs.ConvertLocalObjectToThisOrMe (ref Line, "Me", TypeName, ref IndexOfMe, ref OpeningBraceIndex);
            }
        }

        // Reset so the DBNull.Value scan starts again from the beginning of the line, which the
        // earlier passes may have rewritten.
        IndexOfKeyword = -1;
        while ((IndexOfKeyword = CommonMethods.IndexOfIgnoreCaseExtra (Line, "DBNull.Value", IndexOfKeyword + 1, true))
                > -1)
        {
            if (App.Canceled)
                return;
            int OpeningBraceIndex = IndexOfKeyword + "DBNull.Value".Length;
            ObjectFuncs.ConvertLocalObjectToThisOrMe (ref Line, "DBNull.Value", TypeName, ref IndexOfKeyword, ref OpeningBraceIndex);
        }

        IndexOfKeyword = -1;
        // The match includes the opening parenthesis, so only the call form of GetType is found.
        while ((IndexOfKeyword = CommonMethods.IndexOfExtra (Line, "GetType(", IndexOfKeyword + 1, false, true)) > -1)
        {
            if (App.Canceled)
                return;
            // For GetType the range runs through the matching closing parenthesis, so "GetType()"
            // or "GetType(x)" is replaced as a whole. When no closing parenthesis is found nothing
            // changes and the search moves one character on.
            int ParenIndex = Line.IndexOf ('(', IndexOfKeyword);
            int CloseParenIndex = Extensions.FindCloseParen (Line, ParenIndex);
            if (CloseParenIndex > -1)
            {
                int OpeningBraceIndex = CloseParenIndex + 1;
                int KeywordIndex;
                // When GetType follows a dot or colon connector, the start moves back to the
                // subject object so the whole qualified expression is replaced. IndexOfKeyword - 1
                // - 1 steps over the connector to the last character of the subject. In
                // "x.GetType()" the keyword is at 2, the subject is read ending at 0, KeywordIndex
                // becomes 0 and OldValue is "x.GetType()".
                if (Syntax.IsDotOrColonConnector (Line, IndexOfKeyword))
                {
                    string SubjectObjectString = Syntax.GetSubjectObject (Line, IndexOfKeyword - 1 - 1);
                    KeywordIndex = Converter.LastIndexOf_StringType (Line, SubjectObjectString, IndexOfKeyword);
                }
                else
                    KeywordIndex = IndexOfKeyword;

                string OldValue = Line.Substring (KeywordIndex, OpeningBraceIndex - KeywordIndex);
                ObjectFuncs.ConvertLocalObjectToThisOrMe (ref Line, OldValue, TypeName, ref KeywordIndex, ref OpeningBraceIndex);
            }
        }

        IndexOfKeyword = -1;
        // The Cursor pass mirrors the GetType pass, but its range ends right after the word, since
        // no argument list is expected.
        while ((IndexOfKeyword = CommonMethods.IndexOfExtra (Line, "Cursor", IndexOfKeyword + 1, false, true)) > -1)
        {
            if (App.Canceled)
                return;
            int OpeningBraceIndex = IndexOfKeyword + "Cursor".Length;
            int KeywordIndex;
            // Same connector handling: for "Me.Cursor" the start moves back to the subject, so the
            // text from the subject through Cursor is passed as OldValue.
            if (Syntax.IsDotOrColonConnector (Line, IndexOfKeyword))
            {
                string SubjectObjectString = Syntax.GetSubjectObject (Line, IndexOfKeyword - 1 - 1);
                KeywordIndex = Converter.LastIndexOf_StringType (Line, SubjectObjectString, IndexOfKeyword);
            }
            else
                KeywordIndex = IndexOfKeyword;

            string OldValue = Line.Substring (KeywordIndex, OpeningBraceIndex - KeywordIndex);
            ObjectFuncs.ConvertLocalObjectToThisOrMe (ref Line, OldValue, TypeName, ref KeywordIndex, ref OpeningBraceIndex);
        }
    } // ConvertLocalCalls

    //------------------------------------------------------------------------------------------

    #endregion // end of Convert Object

    //------------------------------------------------------------------------------------------

    #region ConvertConversionFunctions

    public static void ConvertConversionFunctions (ref string Line, StatementConverter.Context Context, string ContainerName)
    {
        // Every conversion here needs a call with parentheses, so a line without '(' is returned
        // unchanged without building the name list.
        if (Line.IndexOf ('(') == -1)
            return;

        // The list is filled fresh on each call from ConversionFunctions.AddNames. Names are
        // searched in list order, with "(" appended so only call forms match.
        List<string> FunctionNames = new List<string> ();
        ConversionFunctions.AddNames (FunctionNames);
        foreach (string FunctionName in FunctionNames)
        {
            int IndexOfFunction = -1;
            while ((IndexOfFunction = CommonMethods.IndexOfIgnoreCaseExtra (Line, FunctionName + "(", IndexOfFunction + 1, true)) > -1)
            {
                if (App.Canceled)
                    return;
                // Redundant parentheses around the call are removed first, which may move
                // IndexOfFunction back by one. The parenthesis indexes below are found after that
                // edit.
                RemoveParenthesesAroundCall (ref Line, ref IndexOfFunction);

                int OpenParenIndex = Line.IndexOf ('(', IndexOfFunction);
                int CloseParenIndex = Extensions.FindCloseParen (Line, OpenParenIndex);
                // A missing closing parenthesis, or one that is the last character of the line,
                // stops the search for this function name (break, not continue), leaving its later
                // occurrences as they are.
                if (CloseParenIndex == -1 || CloseParenIndex == Line.Length - 1)
                    break;
                int EndIndex = CloseParenIndex + 1;
                string Contents = Extensions.FindContentsBetween (Line, OpenParenIndex, CloseParenIndex);
                // Only calls with exactly one non-empty argument become casts; "CInt()" or a
                // two-argument call is skipped and the search resumes one character later.
                if (Contents.Length != 0 && CommonMethods.Split (Contents, ',', false).Length == 1)
                {
                    string TargetType;
                    // A dotted name goes through GetTypeFromQualifiedName, a bare one through
                    // GetTypeFromName. The resulting cast gets empty type and array suffixes.
                    if (FunctionName.IndexOf ('.') > -1)
                        TargetType = ConversionFunctions.GetTypeFromQualifiedName (FunctionName);
                    else
                        TargetType = ConversionFunctions.GetTypeFromName (FunctionName);
                    CastExpression.Convert (new CastExpression (TargetType, "", "", new CastDetails (), false), ref Line, ref IndexOfFunction, ref EndIndex, Context, ContainerName);
                }
            }
        }

        // Second pass: CType and DirectCast take a value and a type, and are rebuilt as
        // CastExpression objects from the parsed type argument.
        foreach (string CastKeyword in new string[] { "CType", "DirectCast" })
        {
            int IndexOfCast = -1;
            while ((IndexOfCast = CommonMethods.IndexOfIgnoreCaseExtra (Line, CastKeyword, IndexOfCast + 1, true)) > -1)
            {
                if (App.Canceled)
                    return;
                // A match not followed by '' is skipped, and the search resumes one character
                // later.
                if (CommonMethods.FollowingChar (Line, IndexOfCast + CastKeyword.Length) == '(')
                {
                    RemoveParenthesesAroundCall (ref Line, ref IndexOfCast);

                    int OpenParenIndex = Line.IndexOf ('(', IndexOfCast);
                    int CloseParenIndex = Extensions.FindCloseParen (Line, OpenParenIndex);
                    if (CloseParenIndex == -1 || CloseParenIndex == Line.Length - 1)
                        break;
                    int EndIndex = CloseParenIndex + 1;
                    string Contents = Extensions.FindContentsBetween (Line, OpenParenIndex, CloseParenIndex);
                    if (Contents.Length != 0)
                    {
                        string[] CastArgs = CommonMethods.Split (Contents, ',', false);
                        // Casts with any argument count other than two are left unchanged.
                        if (CastArgs.Length == 2)
                        {
                            // Square brackets in the type argument become parentheses before
                            // parsing, so "Integer[]" becomes "Integer()".
                            string TypeString = CommonMethods.ReplaceExtra (CommonMethods.ReplaceExtra (CastArgs [1].Trim (), "[", "(", true, false, true), "]", ")", true, false, true);
                            string BaseType, TypeSuffix, ArraySuffix;
                            // ParseType splits the type into base name, type suffix and array
                            // suffix. NormalizeType then adjusts both suffixes, and
                            // TypeNames.ToVbType maps the base name.
                            Expressions.ParseType (TypeString, out BaseType, out TypeSuffix, out ArraySuffix);
                            ConversionFunctions.NormalizeType (ref TypeSuffix, ref ArraySuffix);
                            CastExpression.Convert (new CastExpression (TypeNames.ToVbType (BaseType), TypeSuffix, ArraySuffix, new CastDetails (), false), ref Line, ref IndexOfCast, ref EndIndex, Context, ContainerName);
                        }
                    }
                }
            }
        }
    } // ConvertConversionFunctions

    /// <summary>
    /// Removes one pair of parentheses that wraps exactly one call when a member access, index or
    /// call follows, so "(CInt(x)).ToString()" becomes "CInt(x).ToString()". IndexOfCall is
    /// decremented because one character in front of it is gone. In every other case Line and
    /// IndexOfCall are unchanged.
    /// </summary>
    private static void RemoveParenthesesAroundCall (ref string Line, ref int IndexOfCall)
    {
        // The call must come right after an opening parenthesis, as PrecedingChar reports the
        // character before it.
        if (IndexOfCall > 0 && CommonMethods.PrecedingChar (Line, IndexOfCall - 1) == '(')
        {
            int InnerOpenParen = Line.IndexOf ('(', IndexOfCall);
            int InnerCloseParen = Extensions.FindCloseParen (Line, InnerOpenParen);
            if (InnerCloseParen > -1)
            {
                // The outer parenthesis is the last '(' at or before the call. It must close
                // immediately after the call's own closing parenthesis, so "(CInt(x) + 1)" is not
                // touched.
                int OuterOpenParen = Line.LastIndexOf ('(', IndexOfCall);
                int OuterCloseParen = Extensions.FindCloseParen (Line, OuterOpenParen);
                if (OuterCloseParen == InnerCloseParen + 1)
                {
                    char NextChar = CommonMethods.FollowingChar (Line, OuterCloseParen + 1);
                    // Only a following '.', '[' or '(' allows the edit; "(CInt(x))" standing alone
                    // keeps its parentheses.
                    if (NextChar == '.' || NextChar == '[' || NextChar == '(')
                    {
                        char CharBefore = CommonMethods.PrecedingChar (Line, OuterOpenParen - 1);
                        // An identifier character before the outer '(' marks an argument list, as
                        // in "Foo(CInt(x))(0)", unless the text before it ends with a keyword. In
                        // "Return (CInt(x)).ToString()" the 'n' belongs to Return, so the
                        // parentheses are removed.
                        bool IsCall = Syntax.IsIdentifierChar (CharBefore);
                        if (IsCall && Keywords.EndsWithKeyword (Line.Substring (0, OuterOpenParen).Trim ()))
                            IsCall = false;
                        // A digit, ')' or '>' before the outer '(' also keeps the parentheses.
                        if (! IsCall && ! char.IsDigit (CharBefore) && CharBefore != ')' && CharBefore != '>')
                        {
                            // The closing parenthesis is removed first so OuterOpenParen still
                            // points at the right character for the second removal.
                            Line = Line.Remove (OuterCloseParen, 1);
                            Line = Line.Remove (OuterOpenParen, 1);
                            IndexOfCall--;
                        }
                    }
                }
            }
        }
    } // RemoveParenthesesAroundCall

    #endregion // end of ConvertConversionFunctions

    //------------------------------------------------------------------------------------------

    #region ConvertAttributes

    public static void ConvertDocComment (ref string Line)
    {
        // The "///" marker is turned into "'''" wherever it occurs in the line; after that only
        // the first cref match is processed.
        Line = CommonMethods.ReplaceExtra (Line, "///", "'''", false, false, true);
        int IndexOfCref = Converter.IndexOfIgnoreCase_StringType (Line, @"cref=""");
        if (IndexOfCref > -1)
        {
            // Searching for a quote from the cref match finds the quote that ends the search text
            // cref=", which is the quote opening the value.
            int IndexOfClosingQuote = Converter.IndexOfIgnoreCase_StringType (Line, "\"", IndexOfCref);
            // The replaced range runs from just after that quote to the index IndexOfEndOfLine
            // returns, not to a closing quote. When that index is -1 the line keeps only the
            // marker change.
            int IndexOfEndOfStatement = CommonMethods.IndexOfEndOfLine (Line, IndexOfClosingQuote);
            if (IndexOfEndOfStatement > -1)
            {
                string CrefValue = Line.Substring (IndexOfClosingQuote + 1, IndexOfEndOfStatement - IndexOfClosingQuote - 1);
                // The text after the cref's opening quote has escaped angle brackets turned into
                // braces, e.g. "List&lt;T&gt;" becomes "List{T}".
                Line = Converter.Remove_IgnoreCase (Line, IndexOfClosingQuote + 1, CrefValue.Length, CrefValue.Replace ("&lt;", "{").Replace ("&gt;", "}"));
            }
        }
    }

    /// <summary>
    /// Splits an attribute list into VB attribute groups. Arguments with a "return:" target are
    /// collected into AttributesAfter and the rest into AttributesBefore, with at most one
    /// "&lt;...&gt;" group per source item in each. AttributeNames gets every non-empty item in
    /// square brackets, as written before conversion. An item holding "A, return: B" adds a group
    /// built from A to AttributesBefore and one built from B to AttributesAfter. IsAttribute is
    /// true only when AttributesBefore ends up non-empty, so items with only return targets give
    /// false.
    /// </summary>
    public static void ConvertAttributes (ref string AttributeString, out string AttributesBefore, out string AttributesAfter, out bool IsAttribute, out String AttributeNames)
    {
        IsAttribute = false;
        AttributesAfter = "";
        AttributesBefore = "";
        AttributeNames = "";

        List<string> AttributeArray = new List<string> ();
        // IsolateListsFromAttributes fills AttributeArray and can also change AttributeString,
        // which is passed by reference.
        DeclarationHelpers.IsolateListsFromAttributes (ref AttributeString, out AttributeArray);
        foreach (string ItemValue in AttributeArray)
        {
            // The first and last character of each item are dropped, such as the enclosing
            // brackets of "[Serializable]"; an item that is empty after trimming is skipped.
            string Attribute = ItemValue.Substring (1, ItemValue.Length - 2).Trim ();
            if (Attribute.Length > 0)
            {
                AttributeNames += "[" + Attribute + "]";

                // Only the casing of the target word changes here; RemoveAssignmentFromAttribute
                // later splits off "Assembly:" with a case-insensitive check.
                Attribute = CommonMethods.ReplaceWord (Attribute, "assembly:", "Assembly:", true, true);

                string returnCode = "";
                string returnCodeRuntime = "";
                // Each comma-separated entry is handled on its own, so one source item can
                // contribute to both outputs.
                foreach (string ArgumentValue in CommonMethods.Split (Attribute, ',', false))
                {
                    string Argument = ArgumentValue.Trim ();

                    // The "return:" and DefaultValue checks run on a copy reduced by
                    // RemoveTypeOnlyExtensions, while edits go to the unreduced Argument.
                    // DefaultValue(Nothing) is given an explicit CType(Nothing, Object) argument,
                    // and a bare Out gets an empty argument list.
                    string SmallerAttribute = Converter.RemoveTypeOnlyExtensions (Argument);
                    bool isReturnCode = false;
                    // For a return target the text after the first colon is kept, so "return:
                    // MarshalAs(UnmanagedType.Bool)" becomes "MarshalAs(UnmanagedType.Bool)".
                    if (CommonMethods.StartsWithAt (SmallerAttribute, 0, "return:", false, true, false))
                    {
                        isReturnCode = true;
                        int IndexOfColon = Argument.IndexOf (':');
                        if (AttributesAfter.Length == 0)
                        {
                            Argument = Argument.Substring (IndexOfColon + 1).Trim ();
                        }
                        else
                        {
                            Argument = Argument.Substring (IndexOfColon + 1).Trim ();
                        }
                    }
                    else if (SmallerAttribute == "DefaultValue(Nothing)" || SmallerAttribute == "System.ComponentModel.DefaultValue(Nothing)")
                        Argument = "System.ComponentModel.DefaultValue(CType(Nothing, Object))";
                    else if (Argument == "Out")
                        Argument = "Out()";

                    // With App.AttributesOnly set, arguments skip the rewriting and resource
                    // renaming below and are emitted as they stand after the checks above.
                    if (! App.AttributesOnly)
                    {
                        OtherMethods.RemoveAssignmentFromAttribute (ref Argument);

                        // Resource paths are renamed only in attributes whose reduced text
                        // contains a "Target:=" named argument.
                        if (Converter.StrStr_IgnoreCase (Converter.RemoveTypeOnlyExtensions (Argument), "Target:=") > -1)
                        {
                            Argument = Argument.Replace (".Properties.Settings", ".Settings");
                            int IndexOfResources = -1;
                            // Repeats while "Properties.Resources" remains. Both branches replace
                            // it with "My.Resources.Resources", which does not contain the search
                            // text, so each pass removes one match.
                            while ((IndexOfResources = Converter.IndexOfIgnoreCase_StringType (Argument, "Properties.Resources")) > -1)
                            {
                                if (App.Canceled)
                                    return ;
                                // When a namespace part precedes it inside a string, everything
                                // from just after the opening quote is replaced. For
                                // "\"Ns.Properties.Resources\"" the length (IndexOfResources -
                                // IndexOfOpeningQuote) - 1 + 20 covers "Ns.Properties.Resources",
                                // which becomes "My.Resources.Resources". If no quote comes before
                                // it, the loop stops and any remaining matches stay.
                                if (Argument [IndexOfResources - 1] == '.')
                                {
                                    int IndexOfOpeningQuote = Converter.LastIndexOf_StringType (Argument, "\"", IndexOfResources);
                                    if (IndexOfOpeningQuote > -1)
                                    {
                                        Argument = Converter.Remove_IgnoreCase (Argument, IndexOfOpeningQuote + 1, (IndexOfResources - IndexOfOpeningQuote) - 1 + "Properties.Resources".Length, "My.Resources.Resources");
                                    }
                                    else
                                        break;
                                }
                                else
                                    Argument = Converter.Remove_IgnoreCase (Argument, IndexOfResources, "Properties.Resources".Length, "My.Resources.Resources");
                            }
                        }
                    }

                    // Return-target arguments go to returnCode and the rest to returnCodeRuntime,
                    // each list joined with ", ".
                    if (isReturnCode)
                    {
                        if (returnCode.Length > 0)
                            returnCode += ", ";
                        returnCode += Argument;
                    }
                    else
                    {
                        if (returnCodeRuntime.Length > 0)
                            returnCodeRuntime += ", ";
                        returnCodeRuntime += Argument;
                    }
                }

                // Several source items append their groups side by side, for example "<A><B>".
                if (returnCode.Length > 0)
                    AttributesAfter += "<" + returnCode + ">";

                if (returnCodeRuntime.Length > 0)
                    AttributesBefore += "<" + returnCodeRuntime + ">";
            }
        }
        IsAttribute = AttributesBefore.Length > 0;
    }

    /// <summary>
    /// Rewrites one attribute into VB call form. Positional arguments keep their order, and named
    /// ones are converted and moved behind them with ":=" in place of "=". The name gets an
    /// "Attribute" suffix only for the pass through ConvertStatement, and the suffix is removed
    /// again afterwards if it was added here. An assembly target is set aside and put back as
    /// "Assembly: ". If an opening parenthesis has no match, the method returns with the attribute
    /// unchanged.
    /// </summary>
    private static void RemoveAssignmentFromAttribute (ref string Attribute)
    {
        string NamedArguments = "";
        int OpenParenIndex = Attribute.IndexOf ('(');
        if (OpenParenIndex > -1)
        {
            int CloseParenIndex = Extensions.FindCloseParen (Attribute, OpenParenIndex);
            if (CloseParenIndex > -1)
            {
                string AttributeContents = Extensions.FindContentsBetween (Attribute, OpenParenIndex, CloseParenIndex);
                if (AttributeContents.Length > 0)
                {
                    string[] ArgArray = CommonMethods.Split (AttributeContents, ',', false);
                    Attribute = Attribute.Substring (0, OpenParenIndex);
                    string Argument = "";
                    bool FoundNamedArgument = false;
                    for (int I = 0; I < ArgArray.Length; I++)
                    {
                        string InnerValue = ArgArray [I].Trim ();

                        // Once a named argument appears, every later argument is treated as named
                        // too, even one without '='.
                        if (FoundNamedArgument || CommonMethods.IndexOfExtra (InnerValue, '=', 0) > -1)
                        {
                            if (NamedArguments.Length > 0)
                                NamedArguments += ", ";
                            // A ';' is appended so the argument is converted as a statement. Every
                            // '=' in the converted text is then replaced with ":=".
                            InnerValue = StatementConverter.ConvertStatement (InnerValue + ";", true, null, false);
                            InnerValue = CommonMethods.ReplaceExtra (InnerValue, "=", ":=", false, false, true);
                            NamedArguments += InnerValue;
                            FoundNamedArgument = true;
                        }
                        else
                        {
                            if (Argument.Length > 0)
                                Argument += ", ";
                            Argument += InnerValue;
                        }
                    }
                    // The attribute is rebuilt with positional arguments only, and the named ones
                    // are inserted after conversion below. An attribute with only named arguments
                    // reads "Name()" at this point.
                    Attribute += "(" + Argument + ")";
                }
            }
            else return ;
        }

        string AttributeStart;
        // The assembly target is kept apart so it does not pass through ConvertStatement, and it
        // is put back with a colon and a space at the end.
        if (Converter.StartsWith_IgnoreCase (Attribute, "Assembly:"))
        {
            int IndexOfColon = Attribute.IndexOf (':');
            AttributeStart = Attribute.Substring (0, IndexOfColon);
            Attribute = Attribute.Substring (IndexOfColon + 1).TrimStart ();
        }
        else
            AttributeStart = "";

        bool addAttributeWordAtEnd = false;
        bool NoAttributeSuffix = false;
        OpenParenIndex = Attribute.IndexOf ('(');
        // Without parentheses, "Obsolete" becomes "ObsoleteAttribute()", and both flags are set so
        // the suffix and the "()" are removed after conversion.
        if (OpenParenIndex == -1)
        {
            NoAttributeSuffix = true;
            if (! Converter.EndsWith_IgnoreCase (Attribute, "Attribute"))
            {
                addAttributeWordAtEnd = true;
                Attribute += "Attribute";
            }
            Attribute += "()";
        }
        else
        {
            NoAttributeSuffix = false;
            string NameString = Attribute.Substring (0, OpenParenIndex).TrimEnd ();
            // With parentheses only the name part is checked and suffixed, so "Foo(1)" becomes
            // "FooAttribute(1)".
            if (! Converter.EndsWith_IgnoreCase (NameString, "Attribute"))
            {
                addAttributeWordAtEnd = true;
                Attribute = NameString + "Attribute" + Attribute.Substring (OpenParenIndex);
            }
        }

        // The text passed is, for example, "foo = New FooAttribute(1);". If the result still
        // starts with the prefix the prefix is cut off; otherwise the converted text is used
        // whole.
        Attribute = StatementConverter.ConvertStatement (FooEqualsNew + Attribute + ";", true, null, false);

        if (Converter.StartsWith_IgnoreCase (Attribute, FooEqualsNew))
            Attribute = Attribute.Substring (FooEqualsNew.Length);

        OpenParenIndex = Attribute.IndexOf ('(');
        if (OpenParenIndex > -1)
        {
            // A suffix added here is removed again, so "FooAttribute(1)" returns to "Foo(1)". A
            // name that already ended in "Attribute" keeps it.
            if (addAttributeWordAtEnd)
            {
                string NameString = Attribute.Substring (0, OpenParenIndex).TrimEnd ();
                if (Converter.EndsWith_IgnoreCase (NameString, "Attribute"))
                {
                    Attribute = NameString.Substring (0, NameString.Length - "Attribute".Length) + Attribute.Substring (OpenParenIndex);
                }
            }

            // The "()" added for a bare name is dropped, so "Obsolete" comes back without an
            // argument list.
            if (NoAttributeSuffix && Converter.EndsWith_IgnoreCase (Attribute, "()"))
            {
                Attribute = Attribute.Substring (0, Attribute.Length - "()".Length);
            }

            // Named arguments go in front of the parenthesis that closes the first '('. With an
            // empty list they are inserted alone, otherwise after ", ", so "Foo(1)" plus "Name :=
            // 2" gives "Foo(1, Name := 2)".
            if (NamedArguments.Length > 0)
            {
                OpenParenIndex = Attribute.IndexOf ('(');
                int CloseParenIndex = Extensions.FindCloseParen (Attribute, OpenParenIndex);
                if (CloseParenIndex > -1)
                {
                    if (CommonMethods.PrecedingChar (Attribute, CloseParenIndex - 1) == '(')
                        Attribute = Attribute.Insert (CloseParenIndex, NamedArguments);
                    else
                        Attribute = Attribute.Insert (CloseParenIndex, ", " + NamedArguments);
                }
            }
        }

        // The assembly target is restored, giving "Assembly: Foo(1)".
        Attribute = (AttributeStart.Length > 0 ? AttributeStart + ": " : "") + Attribute;
    }

    #endregion // end of ConvertAttributes

    //------------------------------------------------------------------------------------------

    #region ConvertDeclarations

    public static void ConvertFieldDeclaration (ref string Line, bool Register)
    {
        // The type name is read before the line changes and is stored with each field when
        // Register is true. Register chooses the pass: true adds every parsed name to
        // Symbols.Current, while false only updates fields that are already known.
        string TypeName = TypeContext.Current.GetCurrentTypeName ();
        DeclarationHelpers.NormalizeDeclaration (ref Line);
        ConvertModifiers (ref Line, false, true);

        // A "new" with no '=' on the line, or before the first '=', is a modifier and becomes
        // Shadows. A "new" after '=' belongs to the initializer and stays.
        int IndexOfNew = CommonMethods.IndexOfIgnoreCaseExtra (Line, VbWord.New, 0, true);
        if (IndexOfNew > -1)
        {
            int IndexOfEquals = Line.IndexOf ('=');
            if (IndexOfEquals == -1 || IndexOfNew < IndexOfEquals)
                Line = Converter.Remove_IgnoreCase (Line, IndexOfNew, VbWord.New.Length, VbWord.Shadows);
        }

        // readonly and event become their VB words unless the line ends with that word, which the
        // EndsWithAt check leaves alone.
        if (CommonMethods.IndexOfIgnoreCaseExtra (Line, CsWord.Readonly, 0, true) > -1 && ! CommonMethods.EndsWithAt (Line, -1, CsWord.Readonly, false, false, true))
            Line = CommonMethods.ReplaceWord (Line, CsWord.Readonly, VbWord.ReadOnly, false, true);

        if (CommonMethods.IndexOfIgnoreCaseExtra (Line, CsWord.Event, 0, true) > -1 && ! CommonMethods.EndsWithAt (Line, -1, CsWord.Event, false, false, true))
            Line = CommonMethods.ReplaceWord (Line, CsWord.Event, VbWord.Event, false, true);

        // This check runs after the replacement above.
        bool IsEvent = CommonMethods.IndexOfIgnoreCaseExtra (Line, VbWord.Event, 0, true) > -1;

        string Modifiers, VariableType, ArraySuffix, TypeSuffix;
        List<string> Names, Initializers;
        bool HasInitializer, HasArrayBounds;
        // If the parse fails, the line keeps the normalized, modifier-converted text from the
        // steps above.
        if (DeclarationParser.TryParse (Line, true, out Modifiers, out VariableType, out ArraySuffix, out Names, out HasInitializer, out Initializers, out HasArrayBounds, out TypeSuffix))
        {
            // The line is rebuilt from its indentation and the parsed modifiers; names, suffixes
            // and initializers are appended for each name below.
            Line = CommonMethods.GetIndentation (Line) + Modifiers;
            for (int I = 0; I < Names.Count; I++)
            {
                // WithEvents is added for names that have event handlers, and on the
                // non-registering pass the symbol is also marked.
                if (Symbols.Current.HasEventHandlers (Names [I]))
                {
                    Line += " " + VbWord.WithEvents;
                    if (! Register)
                        Symbols.Current.MarkWithEvents (Names [I]);
                }

                // With an initializer or array bounds, every name gets its own As clause followed
                // by its initializer text. Otherwise the names are listed and one shared As clause
                // is added after the loop, as in "a, b As T". ArrayBracketsOnType decides whether
                // the array suffix follows the type or the name.
                if (HasInitializer || HasArrayBounds)
                {
                    if (Options.Options_Renamed.ArrayBracketsOnType)
                        Line += " " + Names [I] + " " + VbWord.As + " " + VariableType + TypeSuffix + ArraySuffix;
                    else
                        Line += " " + Names [I] + ArraySuffix + " " + VbWord.As + " " + VariableType + TypeSuffix;

                    if (Initializers [I].Length > 0)
                    {
                        string Initializer = Initializers [I];
                        // FixInitializer works on a copy, and the copy is stored back only when it
                        // returns true.
                        if (DeclarationHelpers.FixInitializer (ref Initializer, VariableType, TypeSuffix, ArraySuffix))
                            Initializers [I] = Initializer;
                        Line += Initializers [I];
                    }
                }
                else
                {
                    Line += " " + Names [I];
                    if (! Options.Options_Renamed.ArrayBracketsOnType)
                        Line += ArraySuffix;
                }

                if (I < Names.Count - 1)
                    Line += ",";

                if (Register)
                {
                    // These checks scan the rebuilt line, where the modifiers come first. A Shared
                    // field is never counted as visible; any other field needs Public and no
                    // Protected.
                    bool IsShared = CommonMethods.IndexOfIgnoreCaseExtra (Line, VbWord.Shared + " ", 0, true) > -1;
                    bool IsVisible;
                    if (IsShared)
                        IsVisible = false;
                    else
                        IsVisible = CommonMethods.IndexOfIgnoreCaseExtra (Line, VbWord.Public, 0, true) > -1 && CommonMethods.IndexOfIgnoreCaseExtra (Line, VbWord.Protected, 0, true) == -1;

                    bool IsConst = CommonMethods.IndexOfIgnoreCaseExtra (Modifiers, VbWord.Const, 0, true) > -1;
                    Symbols.Current.AddField (Names [I], IsShared, TypeName, VariableType, IsConst, IsEvent, TypeSuffix, ArraySuffix, true, IsVisible, false);
                    // Events are also added to the current type when there is one, with a
                    // non-empty array suffix passed as a flag.
                    if (IsEvent)
                    {
                        TypeEntry CurrentType = Symbols.Current.CurrentType;
                        if (CurrentType != null)
                            CurrentType.AddEvent (Names [I], ArraySuffix.Length > 0, CodeOrigin.UserCode, IsShared);
                    }
                }
                else
                {
                    string FieldType;
                    FieldKind Kind;
                    // On the non-registering pass, only fields already known with a kind other
                    // than None are updated.
                    if (Symbols.Current.TryGetField (Names [I], out FieldType, out Kind) && Kind != FieldKind.None)
                        Symbols.Current.UpdateField (Names [I], false, false, Kind);
                }
            }

            // This is the shared As clause for the list form. With ArrayBracketsOnType the array
            // suffix appears here once, after the type.
            if (! (HasInitializer || HasArrayBounds))
            {
                Line += " " + VbWord.As + " " + VariableType;
                if (Options.Options_Renamed.ArrayBracketsOnType)
                    Line += ArraySuffix;
            }
        }
    } // ConvertFieldDeclaration

    /// <summary>
    /// Turns a parsed local declaration into a Dim or Const statement and records every name in
    /// Symbols.Current with the block count, the method name and whether it is inside a lambda.
    /// NewLines is only searched here, for later out arguments. A line that does not parse is left
    /// unchanged.
    /// </summary>
    public static void ConvertLocalDeclaration (ref string Line, StatementConverter.Context Context, List<string> NewLines, ref int NewLinesIndex)
    {
        string Modifiers, VariableType, ArraySuffix, TypeSuffix;
        List<string> Names, Initializers;
        bool HasInitializer, HasArrayBounds;
        if (DeclarationParser.TryParse (Line, false, out Modifiers, out VariableType, out ArraySuffix, out Names, out HasInitializer, out Initializers, out HasArrayBounds, out TypeSuffix))
        {
            // A Const modifier replaces Dim; any other modifiers follow "Dim ".
            if (Modifiers.Length > 0)
            {
                if (CommonMethods.StartsWithAt (Modifiers, 0, VbWord.Const, false, false, true))
                    Line = CommonMethods.GetIndentation (Line) + Modifiers;
                else
                    Line = CommonMethods.GetIndentation (Line) + VbWord.Dim + " " + Modifiers;
            }
            else
                Line = CommonMethods.GetIndentation (Line) + VbWord.Dim;

            for (int I = 0; I < Names.Count; I++)
            {
                int FoundIndex;
                // If any name without an initializer is passed as "out name" in NewLines from
                // NewLinesIndex on, every name without an initializer gets " = Nothing".
                // HasInitializer then becomes true, so each name is written with its own As
                // clause. The search stops at the first such name.
                if (Initializers [I].Length == 0 && LineSearch.FindInLines (NewLines, CsWord.Out + " " + Names [I], NewLinesIndex, false, false, out FoundIndex, "", false))
                {
                    HasInitializer = true;
                    for (int J = 0; J < Names.Count; J++)
                    {
                        if (Initializers [J].Length == 0)
                            Initializers [J] = " = Nothing";
                    }
                    break;
                }
            }

            for (int I = 0; I < Names.Count; I++)
            {
                string InferredType = "";
                string InferredSuffix = "";
                string InferredArraySuffix = "";

                if (HasInitializer || HasArrayBounds)
                {
                    if (HasInitializer)
                    {
                        // A lambda assigned to a variable whose type TypeNames.IsActionType
                        // accepts has its Function keyword replaced with Sub.
                        if (Converter.StartsWith_IgnoreCase (Converter.RemoveTypeOnlyExtensions (Initializers [I]), "=Function(") && TypeNames.IsActionType (VariableType, TypeSuffixes.Normalize (TypeSuffix)))
                        {
                            string Initializer = Initializers [I];
                            Initializer = CommonMethods.ReplaceWord (Initializer, VbWord.Function, VbWord.Sub, false, true);
                            Initializers [I] = Initializer;
                        }

                        // For var, an anonymous object ("new{" after reduction) registers each
                        // member whose type can be inferred as a variable named "name.member",
                        // such as "p.Age". Members without '=' or without an inferable type are
                        // skipped. Any other value is used to infer the variable's own type.
                        if (VariableType == CsWord.Var)
                        {
                            int IndexOfEquals = Initializers [I].IndexOf ('=');
                            if (IndexOfEquals > -1)
                            {
                                string Value = Initializers [I].Substring (IndexOfEquals + 1).Trim ();
                                if (Converter.StartsWith_IgnoreCase (Converter.RemoveTypeOnlyExtensions (Value), "new{"))
                                {
                                    int OpenBrace = Value.IndexOf ('{');
                                    int CloseBrace = Extensions.FindCloseParen (Value, OpenBrace);
                                    if (CloseBrace > -1)
                                    {
                                        foreach (string Member in CommonMethods.Split (Extensions.FindContentsBetween (Value, OpenBrace, CloseBrace), ',', false))
                                        {
                                            int IndexOfMemberEquals = Member.IndexOf ('=');
                                            if (IndexOfMemberEquals > -1)
                                            {
                                                string MemberName = Member.Substring (0, IndexOfMemberEquals).Trim ();
                                                string MemberValue = Member.Substring (IndexOfMemberEquals + 1).Trim ();
                                                string MemberType, MemberSuffix, MemberArraySuffix;
                                                if (MemberName.Length > 0 && MemberValue.Length > 0 && TypeInference.TryGetType (MemberValue, out MemberType, out MemberSuffix, out MemberArraySuffix, false, false))
                                                {
                                                    Symbols.Current.AddVariable (Names [I] + "." + MemberName, false, MemberType, Context.Blocks.Count, false, MemberSuffix, MemberArraySuffix, false, Context.MethodName, (Context.LambdaName.Length > 0), false);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                    TypeInference.TryGetType (Value, out InferredType, out InferredSuffix, out InferredArraySuffix, false, false);
                            }
                        }
                    }

                    // A var with an initializer writes no declared type. An As clause with the
                    // inferred type is added only when one was found and the name itself occurs in
                    // the initializer other than after a dot or colon connector; otherwise the
                    // line reads as the name followed by its initializer.
                    if (Initializers [I].Length > 0 && VariableType == CsWord.Var)
                    {
                        Line += " " + Names [I];
                        int IndexOfName = CommonMethods.IndexOfExtra (Initializers [I], Names [I], 0, false, false);
                        if (IndexOfName > -1 && InferredType.Length > 0 && ! Syntax.IsDotOrColonConnector (Initializers [I], IndexOfName))
                        {
                            if (Options.Options_Renamed.ArrayBracketsOnType)
                                Line += " " + VbWord.As + " " + InferredType + InferredSuffix + InferredArraySuffix;
                            else
                                Line += InferredArraySuffix + " " + VbWord.As + " " + InferredType + InferredSuffix;
                        }
                        Line += Initializers [I];
                    }
                    else
                    {
                        // Explicit types are written as in ConvertFieldDeclaration, and
                        // FixInitializer output replaces the initializer only when it returns
                        // true.
                        if (Options.Options_Renamed.ArrayBracketsOnType)
                            Line += " " + Names [I] + " " + VbWord.As + " " + VariableType + TypeSuffix + ArraySuffix;
                        else
                            Line += " " + Names [I] + ArraySuffix + " " + VbWord.As + " " + VariableType + TypeSuffix;

                        if (Initializers [I].Length > 0)
                        {
                            string Initializer = Initializers [I];
                            if (DeclarationHelpers.FixInitializer (ref Initializer, VariableType, TypeSuffix, ArraySuffix))
                                Initializers [I] = Initializer;
                            Line += Initializers [I];
                        }
                    }
                }
                else
                {
                    Line += " " + Names [I];
                    if (! Options.Options_Renamed.ArrayBracketsOnType)
                        Line += ArraySuffix;
                }

                if (I < Names.Count - 1)
                    Line += ",";

                // The type stored for the symbol is the inferred type first, then an alias from
                // Context.TypeAliases for the declared type, then the declared type as written.
                // The suffixes likewise prefer the inferred ones when those are non-empty.
                string TrackedType;
                if (InferredType.Length > 0)
                    TrackedType = InferredType;
                else if (Context.TypeAliases != null && Context.TypeAliases.ContainsKey (VariableType))
                    TrackedType = Context.TypeAliases [VariableType];
                else
                    TrackedType = VariableType;

                string TrackedSuffix = InferredSuffix.Length > 0 ? InferredSuffix : TypeSuffix;
                string TrackedArraySuffix = InferredArraySuffix.Length > 0 ? InferredArraySuffix : ArraySuffix;
                bool IsConst = CommonMethods.IndexOfIgnoreCaseExtra (Modifiers, VbWord.Const, 0, true) > -1;
                // Every name is registered, initialized or not. A non-empty Context.LambdaName is
                // passed as the lambda flag.
                Symbols.Current.AddVariable (Names [I], false, TrackedType, Context.Blocks.Count, IsConst, TrackedSuffix, TrackedArraySuffix, true, Context.MethodName, (Context.LambdaName.Length > 0), false);
            }

            // When no name has an initializer or bounds, one trailing As clause is added, as in
            // the field converter.
            if (! (HasInitializer || HasArrayBounds))
            {
                Line += " " + VbWord.As + " " + VariableType;
                if (Options.Options_Renamed.ArrayBracketsOnType)
                    Line += ArraySuffix;
            }

            // An array declaration whose first '=' is followed by '{' has its brace initializer
            // converted in place, and CloseBrace is passed by reference.
            int IndexOfAssignment = Line.IndexOf ('=');
            if (ArraySuffix.Length > 0 && IndexOfAssignment > -1 && CommonMethods.FollowingChar (Line, IndexOfAssignment + 1) == '{')
            {
                int OpenBrace = Line.IndexOf ('{', IndexOfAssignment + 1);
                int CloseBrace = Extensions.FindCloseParen (Line, OpenBrace);
                DeclarationHelpers.ConvertArrayInitializer (ref Line, VariableType, InitializerKind.ArrayType, OpenBrace, ref CloseBrace);
            }
        }
    } // ConvertLocalDeclaration

    #endregion // end of ConvertDeclarations

    //------------------------------------------------------------------------------------------

    #region ConvertLockStatement

    public static void ConvertLockStatement (ref string Line)
    {
        // "lock" becomes SyncLock, then the parentheses around the lock expression are dropped,
        // using the first '(' only. "lock (x)" becomes "SyncLock x" by removing the '(', and
        // "lock(x)" becomes "SyncLock x" by turning the '(' into a space.
        Line = CommonMethods.ReplaceWord (Line, "lock", VbWord.SyncLock, false, true);
        int IndexOfParenthesis = Line.IndexOf ('(');
        if (IndexOfParenthesis > -1)
        {
            int KeywordIndex = Extensions.FindCloseParen (Line, IndexOfParenthesis);
            if (KeywordIndex > -1)
            {
                // The closing parenthesis is removed first so IndexOfParenthesis still points at
                // the opening one.
                Line = Line.Remove (KeywordIndex, 1);
                if (Line [IndexOfParenthesis - 1] == ' ')
                {
                    Line = Line.Remove (IndexOfParenthesis, 1);
                    return;
                }
                Line = Converter.ReplaceCharAt (Line, IndexOfParenthesis, ' ');
            }
        }
    }
    #endregion // end of ConvertLockStatement

    //------------------------------------------------------------------------------------------

    #region ConvertNullCoalescingOperator

    public static void ConvertCoalesceOperator (ref string Line, StringBuilder Output, List<string> NewLines, int NewLinesIndex, StatementConverter.Context Context, out bool InsertedLines, BlockState State)
    {
        // Starting at -2 makes the first search begin at index 0; each later search begins two
        // characters past the previous "??" position.
        InsertedLines = false;
        int IndexOfCoalesce = -2;
        while ((IndexOfCoalesce = CommonMethods.IndexOfExtra (Line, "??", IndexOfCoalesce + 2, true, true)) > -1)
        {
            if (App.Canceled)
                return;

            // Both operands must be non-empty. Otherwise the construct is noted as unconverted and
            // the method returns, leaving this "??" and any later ones as they are.
            String LeftSide = Expressions.GetLeftOperand (Line, IndexOfCoalesce, OperandOptions.None).Trim ();
            if (LeftSide.Length > 0)
            {
                String RightSide = Expressions.GetRightOperand (Line, IndexOfCoalesce + 1, OperandOptions.None).Trim ();
                if (RightSide.Length > 0)
                {
                    // Spaces are ensured around "??" so that the "Left ?? Right" text searched for
                    // below matches the line. The right-hand space is inserted first so
                    // IndexOfCoalesce still marks the left insert point.
                    if (Line [IndexOfCoalesce + 2] != ' ')
                        Line = Line.Insert (IndexOfCoalesce + 2, " ");
                    if (Line [IndexOfCoalesce - 1] != ' ')
                        Line = Line.Insert (IndexOfCoalesce, " ");

                    String SurroundLeftSide;
                    // A left side that NeedsParentheses is wrapped before ".HasValue" or a
                    // comparison is appended to it.
                    if (Expressions.NeedsParentheses (LeftSide))
                        SurroundLeftSide = "(" + LeftSide + ")";
                    else
                        SurroundLeftSide = LeftSide;

                    // The position of the left operand is used to look at the character before it.
                    int IndexOfLeftSide = Converter.LastIndexOf_StringType (Line, LeftSide, IndexOfCoalesce);
                    BlockType Block = Expressions.GetBlockType (Line);

                    // A right side that is not a parenthesized conditional normally becomes the
                    // If(left, right) form, so "a ?? b" gives "If(a, b)".
                    if (! Converter.StartsWithChar (RightSide, '(') || ! Expressions.IsConditionalExpression (RightSide))
                    {
                        // A throw on the right of a plain assignment outside any block is expanded
                        // into inserted statements when the context allows inserting lines. A '='
                        // preceded by an operator character, such as the second '=' of "==", does
                        // not count as an assignment.
                        if (Context.CanInsertLines && Block == BlockType.None && Converter.StartsWith_IgnoreCase (RightSide, "throw ") && IndexOfLeftSide > 0 && CommonMethods.PrecedingChar (Line, IndexOfLeftSide - 1) == '=')
                        {
                            int IndexOfEquals = Line.LastIndexOf ('=', IndexOfLeftSide - 1);
                            if (! Expressions.IsOperatorChar (CommonMethods.PrecedingChar (Line, IndexOfEquals - 1)))
                            {
                                string Target = Line.Substring (0, IndexOfEquals).Trim ();
                                string Indent = CommonMethods.GetIndentation (Line);
                                // A left side ending in ')' is evaluated once into a temp
                                // variable. "x = Get() ?? throw new E();" inserts "var T =
                                // Get();", "if (T != Nothing)", an indented "x = T;", "else" and
                                // an indented "throw new E();" after the current line, where T is
                                // Generated.TempVariableName. Otherwise the left side is written
                                // out twice.
                                if (Converter.EndsWithChar (LeftSide, ')'))
                                {
                                    string TempName = Generated.TempVariableName;
                                    NewLines.Insert (NewLinesIndex + 1, Indent + "var " + TempName + " = " + LeftSide + ";");
                                    NewLines.Insert (NewLinesIndex + 2, Indent + "if (" + TempName + " != Nothing)");
                                    NewLines.Insert (NewLinesIndex + 3, Indent + Generated.IndentUnit + Target + " = " + TempName + ";");
                                    NewLines.Insert (NewLinesIndex + 4, Indent + "else");
                                    NewLines.Insert (NewLinesIndex + 5, Indent + Generated.IndentUnit + RightSide + ";");
                                }
                                else
                                {
                                    NewLines.Insert (NewLinesIndex + 1, Indent + "if (" + LeftSide + " != Nothing)");
                                    NewLines.Insert (NewLinesIndex + 2, Indent + Generated.IndentUnit + Target + " = " + LeftSide + ";");
                                    NewLines.Insert (NewLinesIndex + 3, Indent + "else");
                                    NewLines.Insert (NewLinesIndex + 4, Indent + Generated.IndentUnit + RightSide + ";");
                                }
                                // The method returns with InsertedLines set and the current line
                                // unchanged, so any later "??" in it is not handled here.
                                InsertedLines = true;
                                return;
                            }
                        }
                        Line = CommonMethods.ReplaceExtra (Line, LeftSide + " ?? " + RightSide, "If(" + LeftSide + ", " + RightSide + ")", true, false, true);
                    }
                    else
                    {
                        // A parenthesized conditional on the right side gets a ternary instead of
                        // If().
                        string TempName = "";
                        // A temp variable is used only outside switch, do-while and other blocks,
                        // and only when Output is given. The left side must also end with ')'
                        // whose matching '(' is not at index 0, which excludes an operand like
                        // "(a)".
                        bool CanUseTempVariable = Block != BlockType.SwitchBlock && Block != BlockType.DoWhileBlock && Block != BlockType.OtherBlock;
                        if (Converter.EndsWithChar (LeftSide, ')') && Extensions.FindOpenParen (LeftSide, LeftSide.Length - 1) != 0 && Output != null && CanUseTempVariable)
                        {
                            TempName = Generated.TempVariableName;
                            string Assignment = TempName + " = " + LeftSide + ";";
                            // The temp declaration uses the declared type of the left side when
                            // one is found, otherwise var, and it is converted before
                            // InsertTempVariable places it.
                            string DeclaredType = TypeHelper.GetDeclaredType (LeftSide);
                            string Declaration;
                            if (DeclaredType.Length > 0)
                                Declaration = DeclaredType + " " + TempName + " = " + LeftSide + ";";
                            else
                                Declaration = "var " + TempName + " = " + LeftSide + ";";
                            string ConvertedDeclaration = StatementConverter.ConvertStatement (Declaration, true, null, false);
                            bool TempInserted;
                            Expressions.InsertTempVariable (ref Line, Block, Output, ConvertedDeclaration, NewLines, NewLinesIndex, out TempInserted, Context, Assignment, State);
                        }

                        // This is checked before the rewrite, while the left side's position is
                        // still valid.
                        bool FollowsColon = IndexOfLeftSide > 0 && CommonMethods.PrecedingChar (Line, IndexOfLeftSide - 1) == ':';
                        string NewValue;
                        string LeftType, LeftSuffix, LeftArraySuffix;
                        // A left side inferred as a value type with a type suffix, other than
                        // String, is tested with HasValue. Other types are compared against
                        // Keywords.NullLiteral, with the temp name used in place of the left side
                        // when one was created.
                        if (TypeInference.TryGetType (LeftSide, out LeftType, out LeftSuffix, out LeftArraySuffix, false, false) && LeftSuffix.Length > 0 && TypeNames.IsValueType (LeftType) && TypeInference.GetTypeKind (LeftType) != TypeKind.String)
                        {
                            if (TempName.Length > 0)
                                NewValue = TempName + ".HasValue ? " + TempName + " : " + RightSide;
                            else
                                NewValue = SurroundLeftSide + ".HasValue ? " + LeftSide + " : " + RightSide;
                        }
                        else if (TempName.Length > 0)
                            NewValue = "(" + TempName + " != " + Keywords.NullLiteral + ") ? " + TempName + " : " + RightSide;
                        else
                            NewValue = "(" + SurroundLeftSide + " != " + Keywords.NullLiteral + ") ? " + LeftSide + " : " + RightSide;

                        // After a colon, as in the else branch of another conditional, the new
                        // ternary is wrapped in parentheses.
                        if (FollowsColon)
                            NewValue = "(" + NewValue + ")";

                        Line = CommonMethods.ReplaceExtra (Line, LeftSide + " ?? " + RightSide, NewValue, false, false, true);
                    }
                    // The rewritten line is recorded, and the search continues two characters past
                    // the old "??" index in the changed line.
                    App.RecordLine (Line);
                    continue;
                }
            }
            // This is reached only when an operand is empty.
            ConversionNotes.AddUnconverted (Construct.CoalesceOperator);
            return;
        }
    } // ConvertCoalesceOperator

    #endregion // end of ConvertNullCoalescingOperator
}
