/*
 * Reads and rewrites the type-argument part of type names written either as C# angle brackets or
 * as VB "(Of ...)" lists. It converts between the two forms, splits a name from its arguments,
 * picks out single arguments, strips argument lists, and reads declared type parameters together
 * with their constraint lists. A second group matches a parameter's name and argument text against
 * reflection generic parameters of a class and of a method. The resulting indices are then used
 * either to assemble a class argument list from call-site text (BuildTypeArguments) or to put
 * concrete argument text back into a name (TrySubstituteTypeArguments). The class keeps no state
 * of its own; the loops that rescan text check App.IsCancelled and return early, and the "(Of "
 * matching options depend on App.SourceLanguage.
 */
using System;
using System.Collections.Generic;

internal static partial class GenericTypeArguments
{
    /// <summary>
    /// Turns each parenthesised group that contains no ", " into a square-bracketed one, in place.
    /// Both brackets are swapped one character for one character, so the text keeps its length and
    /// the indices found so far stay valid.
    /// </summary>
    public static void ConvertArrayParentheses(ref string text)
    {
        int p = -1;
        // Each search starts one past the last '(' found, so nested groups are visited from left
        // to right and every group is reached exactly once.
        while ((p = StringSearch.IndexOfOutsideStrings(text, '(', p + 1)) > -1)
        {
            if (App.IsCancelled)
            {
                return;
            }

            int e = BracketMatcher.FindClosing(text, p, BracketKind.Round);
            if (e > -1)
            {
                string strTest = BracketMatcher.GetInnerText(text, p, e).Trim();
                // For example "(,)" becomes "[,]" and "()" becomes "[]", while "(Of K, V)" is left
                // alone because it contains ", ".
                if (!StringSearch.Contains(strTest, ", "))
                {
                    StringSearch.ReplaceAt(ref text, p, 1, "[");
                    StringSearch.ReplaceAt(ref text, e, 1, "]");
                }
            }
        }
    }

    /// <summary>
    /// The class's generic arguments are searched first. The method's own generic arguments are
    /// searched only when the class search found neither a plain nor an array index, so at most one
    /// of the two index pairs in the returned match is set.
    /// </summary>
    public static GenericArgumentMatch MatchTypeArguments(Type[] methodArguments, Type[] classArguments, string name,
        string typeArguments, string suffix)
    {
        int classGenericArgumentIndex = -1, classGenericArgumentArrayDimensionsIndex = -1;
        FindGenericArgument(classArguments, name, typeArguments, suffix, out classGenericArgumentIndex, out classGenericArgumentArrayDimensionsIndex);

        int declaredMethodGenericArgumentIndex = -1, declaredMethodGenericArgumentArrayDimensionsIndex = -1;
        if (classGenericArgumentIndex == -1 && classGenericArgumentArrayDimensionsIndex == -1)
        {
            FindGenericArgument(methodArguments, name, typeArguments, suffix, out declaredMethodGenericArgumentIndex,
                out declaredMethodGenericArgumentArrayDimensionsIndex);
        }

        return new GenericArgumentMatch(classGenericArgumentIndex, classGenericArgumentArrayDimensionsIndex, declaredMethodGenericArgumentIndex, declaredMethodGenericArgumentArrayDimensionsIndex);
    }

    /// <summary>
    /// Scans arguments in order and stops at the first hit. It sets argumentIndex when the name
    /// itself names the parameter, or arrayArgumentIndex when the last type argument names it. Both
    /// outputs stay -1 when arguments is null or nothing matches.
    /// </summary>
    private static bool FindGenericArgument(Type[] arguments, string name, string typeArguments, string suffix, out int argumentIndex, out int arrayArgumentIndex)
    {
        argumentIndex = -1;
        arrayArgumentIndex = -1;

        if (arguments == null)
        {
            return false;
        }

        for (int i = 0; i < arguments.Length; i++)
        {
            // Plain case: the argument is a bare generic parameter, the reference carries no type
            // arguments, and the names are equal, e.g. name "T" against parameter T.
            if (arguments[i].IsGenericParameter && typeArguments.Length == 0 &&
                name == arguments[i].Name)
            {
                argumentIndex = i;
                return true;
            }
            else if (arguments[i].ContainsGenericParameters)
            {
                // With type arguments, the last one is compared to the argument's Name, e.g. "<T>"
                // gives "T". Without type arguments, a name match counts only when a suffix such
                // as an array suffix is present.
                if (typeArguments.Length > 0)
                {
                    string lastArgument = GetLastTypeArgument(typeArguments);
                    if (lastArgument == arguments[i].Name)
                    {
                        arrayArgumentIndex = i;
                        return true;
                    }
                }
                else if (suffix.Length > 0 && name == arguments[i].Name)
                {
                    argumentIndex = i;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Looks from start for the first '(' and requires text[end - 1] to be the matching ')', so end
    /// is one past that parenthesis. The trimmed text between them, the comma-separated call
    /// arguments, is passed to the list-based overload. Returns "" when there is no parenthesis or
    /// the list is empty.
    /// </summary>
    public static string BuildTypeArguments(string text, int start, int end, List<ParameterCandidate> candidates)
    {
        if (text[end - 1] == ')')
        {
            int p2 = text.IndexOf('(', start);
            if (p2 > -1)
            {
                string s = BracketMatcher.GetInnerText(text, p2, end - 1).Trim();

                if (s.Length > 0)
                {
                    return BuildTypeArguments(s, candidates);
                }
            }
        }

        return "";
    }

    /// <summary>
    /// Builds a C# argument list such as "&lt;Integer, String&gt;" for the class by pairing the
    /// i-th comma-separated piece of name with candidates[i]. Returns "" unless every class index
    /// from 0 up to the highest one used receives a non-empty value.
    /// </summary>
    public static string BuildTypeArguments(string name, List<ParameterCandidate> candidates)
    {
        bool allWildcards = false;
        // If no candidate is tied to a class generic argument, there is nothing to infer, so the
        // method returns "" at once.
        foreach (ParameterCandidate member in candidates)
        {
            if (member.GenericMatch.HasClassArgument)
            {
                allWildcards = true;
                break;
            }
        }

        if (!allWildcards)
        {
            return "";
        }

        Dictionary<int, string> dict = new Dictionary<int, string>();

        // Pieces and candidates are matched by position. Candidates beyond the number of pieces
        // are skipped, and so are pieces that TypeNameParser.TrySplitArgument cannot split.
        string[] parts = StringSearch.SplitOutsideBrackets(name, ',');

        int maxArgumentIndex = -1;
        for (int i = 0; i < candidates.Count; i++)
        {
            if (candidates[i].GenericMatch.ClassArgumentIndex > -1 || candidates[i].GenericMatch.ClassArrayArgumentIndex > -1)
            {
                if (i < parts.Length)
                {
                    string total = parts[i].Trim();

                    string classGAName;
                    string methodGAName;
                    string arraySuffix;
                    if (TypeNameParser.TrySplitArgument(total, true, out classGAName, out methodGAName, out arraySuffix))
                    {
                        if (arraySuffix.Length > 0)
                        {
                            arraySuffix = TypeNames.NormalizeArraySuffix(arraySuffix);
                        }
                        string methodArgument;
                        if (methodGAName.Length > 0)
                        {
                            // Only the last method type argument is kept, and it is converted to
                            // C# form, so "(Of Integer())" gives "Integer[]".
                            string temp = GetLastTypeArgument(methodGAName);
                            methodArgument = VbToCSharp(temp);
                        }
                        else
                        {
                            methodArgument = "";
                        }

                        if (candidates[i].GenericMatch.ClassArgumentIndex > -1)
                        {
                            if (candidates[i].GenericMatch.ClassArgumentIndex > maxArgumentIndex)
                            {
                                maxArgumentIndex = candidates[i].GenericMatch.ClassArgumentIndex;
                            }

                            // The first candidate to fill an index wins, and later candidates
                            // mapped to the same class argument are ignored. The array suffix is
                            // added only when the candidate itself has no explicit type arguments.
                            if (!dict.ContainsKey(candidates[i].GenericMatch.ClassArgumentIndex))
                            {
                                string argValue;

                                if (methodArgument.Length > 0)
                                {
                                    argValue = classGAName + "<" + methodArgument + ">";
                                }
                                else
                                {
                                    argValue = classGAName;
                                }

                                if (candidates[i].ExplicitTypeArguments.Length == 0)
                                {
                                    argValue += arraySuffix;
                                }

                                dict.Add(candidates[i].GenericMatch.ClassArgumentIndex, argValue);
                            }
                        }
                        else if (candidates[i].GenericMatch.ClassArrayArgumentIndex > -1)
                        {
                            // An array-style match stores only the method argument. If that is ""
                            // the slot counts as empty, and assembly below fails.
                            if (candidates[i].GenericMatch.ClassArrayArgumentIndex > maxArgumentIndex)
                            {
                                maxArgumentIndex = candidates[i].GenericMatch.ClassArrayArgumentIndex;
                            }

                            if (!dict.ContainsKey(candidates[i].GenericMatch.ClassArrayArgumentIndex))
                            {
                                dict.Add(candidates[i].GenericMatch.ClassArrayArgumentIndex, methodArgument);
                            }
                        }
                    }
                }
            }
        }

        if (maxArgumentIndex > -1)
        {
            bool didItWork = true;
            string typeArguments = "<";

            // Example: dict {0: "Integer", 1: "String"} with max 1 gives "<Integer, String>". With
            // dict {1: "String"} slot 0 is missing, so the result is "".
            for (int i = 0; i <= maxArgumentIndex; i++)
            {
                if (!dict.ContainsKey(i) || dict[i].Trim().Length == 0)
                {
                    didItWork = false;
                    break;
                }
                else
                {
                    if (i > 0)
                    {
                        typeArguments += ", ";
                    }
                    typeArguments += dict[i];
                }
            }

            if (didItWork)
            {
                typeArguments += ">";
                return typeArguments;
            }
        }

        return "";
    }

    /// <summary>
    /// Replaces the generic parameter in name, typeArguments and suffix with the concrete argument
    /// text chosen by match. Class arguments take priority, and method arguments are used only when
    /// the match has no class index. The ref values are changed only when it returns true; on false
    /// they are left as they were.
    /// </summary>
    public static bool TrySubstituteTypeArguments(string classTypeArguments, GenericArgumentMatch match, string methodTypeArguments, ref string name, ref string typeArguments, ref string suffix)
    {
        if (match == null)
        {
            return false;
        }

        string result = "";
        if (match.HasClassArgument)
        {
            // A class match with no class argument text cannot be resolved, so the method returns
            // false instead of trying the method arguments.
            if (classTypeArguments.Length > 0)
            {
                if (match.ClassArgumentIndex > -1)
                {
                    // For a plain match the whole class argument replaces the name. An index
                    // beyond the list gives "", and the method then returns false.
                    result = GetTypeArgument(classTypeArguments, match.ClassArgumentIndex);
                }
                else if (match.ClassArrayArgumentIndex > -1)
                {
                    // Array case example: name "List", typeArguments "<T[]>", class arguments
                    // "<Integer>", index 0. The argument is "Integer", the last type argument
                    // "T[]" gives suffix "[]", and the result is "List<Integer[]>".
                    string argument = GetTypeArgument(classTypeArguments, match.ClassArrayArgumentIndex);
                    string lastArgument = GetLastTypeArgument(typeArguments);
                    argument = VbToCSharp(argument);

                    if (typeArguments.Length > 0 && TextTests.EndsWith(lastArgument, ']'))
                    {
                        int start = BracketMatcher.FindOpeningFromEnd(lastArgument, lastArgument.Length - 1, BracketKind.Square);
                        string arraySuffix = lastArgument.Substring(start);
                        result = name + "<" + argument + arraySuffix + ">";
                    }
                    else if (typeArguments.Length > 0 && TextTests.EndsWith(lastArgument, ')'))
                    {
                        // A VB-style array suffix such as "()" is cut from its matching '(' and
                        // changed to "[]" before it is placed inside the angle brackets.
                        int start = BracketMatcher.FindOpeningFromEnd(lastArgument, lastArgument.Length - 1, BracketKind.Round);
                        string arraySuffix = lastArgument.Substring(start);
                        ConvertArrayParentheses(ref arraySuffix);
                        result = name + "<" + argument + arraySuffix + ">";
                    }
                    else
                    {
                        result = name + "<" + argument + ">";
                    }
                }

                if (result.Length > 0)
                {
                    // The outer suffix is converted to square brackets and appended only once a
                    // result exists, which keeps suffix unchanged on a false return.
                    ConvertArrayParentheses(ref suffix);
                    result += suffix;
                }
            }
            else
            {
                return false;
            }
        }
        else if (methodTypeArguments.Length > 0 && match.HasMethodArgument)
        {
            // The method-argument path mirrors the class path but reads its argument through
            // TypeArgumentText.GetArgument. An empty argument, or a match with neither method
            // index, returns false.
            if (match.MethodArgumentIndex > -1)
            {
                result = TypeArgumentText.GetArgument(methodTypeArguments, match.MethodArgumentIndex);
                if (result.Length > 0)
                {
                    ConvertArrayParentheses(ref suffix);
                    result += suffix;
                }
            }
            else if (match.MethodArrayArgumentIndex > -1)
            {
                string argument = TypeArgumentText.GetArgument(methodTypeArguments, match.MethodArrayArgumentIndex);
                if (argument.Length > 0)
                {
                    argument = VbToCSharp(argument);

                    if (typeArguments.Length > 0)
                    {
                        string lastArgument = GetLastTypeArgument(typeArguments);

                        if (TextTests.EndsWith(lastArgument, ']'))
                        {
                            int start = BracketMatcher.FindOpeningFromEnd(lastArgument, lastArgument.Length - 1, BracketKind.Square);
                            string arraySuffix = lastArgument.Substring(start);
                            result = name + "<" + argument + arraySuffix + ">";
                        }
                        else if (TextTests.EndsWith(lastArgument, ')'))
                        {
                            int start = BracketMatcher.FindOpeningFromEnd(lastArgument, lastArgument.Length - 1, BracketKind.Round);
                            string arraySuffix = lastArgument.Substring(start);
                            ConvertArrayParentheses(ref arraySuffix);
                            result = name + "<" + argument + arraySuffix + ">";
                        }
                        else
                        {
                            result = name + "<" + argument + ">";
                        }
                    }
                    else
                    {
                        result = name + "<" + argument + ">";
                    }

                    if (result.Length > 0)
                    {
                        ConvertArrayParentheses(ref suffix);
                        result += suffix;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        if (result.Length > 0)
        {
            // The combined text is split back into the three ref values. Any remaining '(' means
            // VB notation is still present, so the VB splitter is used. After that,
            // ArrayNotation.MoveArraySuffix adjusts where the array suffix ends up between
            // typeArguments and suffix.
            if (result.IndexOf('(') > -1)
            {
                TypeNames.SplitVbTypeName(result, out name, out typeArguments,
                    out suffix);
            }
            else
            {
                TypeNames.SplitCSharpTypeName(result, out name, out typeArguments,
                    out suffix);
            }

            ArrayNotation.MoveArraySuffix(ref typeArguments, ref suffix);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Like FindGenericArgument, but the tests look at the reflected parameter's type rather than
    /// at each candidate argument, and class and method arguments are searched in one pass. The
    /// first match wins; i == 0 marks the class array and i == 1 the method array. Only one output
    /// index is set on a true return.
    /// </summary>
    public static bool MatchParameterGenericArgument(System.Reflection.ParameterInfo parameter, string name, string typeArguments,
        string suffix, Type[] classArguments, Type[] methodArguments,
        out int classArgumentIndex, out int classArrayArgumentIndex, out int methodArgumentIndex, out int methodArrayArgumentIndex)
    {
        classArgumentIndex = -1;
        classArrayArgumentIndex = -1;
        methodArgumentIndex = -1;
        methodArrayArgumentIndex = -1;

        // Class arguments come first in the list, so a name present in both the class and the
        // method resolves to the class argument. A null array is skipped.
        List<Type[]> arrays = new List<Type[]> { classArguments, methodArguments };
        for (int i = 0; i < arrays.Count; i++)
        {
            Type[] arguments = arrays[i];

            if (arguments != null)
            {
                for (int j = 0; j < arguments.Length; j++)
                {
                    // Only a parameter whose type is itself a generic parameter can match by bare
                    // name with no type arguments or suffix.
                    if (parameter.ParameterType.IsGenericParameter && typeArguments.Length == 0 &&
                        name == arguments[j].Name)
                    {
                        if (i == 0)
                        {
                            classArgumentIndex = j;
                        }
                        else
                        {
                            methodArgumentIndex = j;
                        }

                        return true;
                    }
                    else if (parameter.ParameterType.ContainsGenericParameters)
                    {
                        if (typeArguments.Length > 0)
                        {
                            // Trailing commas and brackets are trimmed from the last argument, so
                            // "<T[]>" and "<T[,]>" both compare as "T".
                            string lastArgument = GetLastTypeArgument(typeArguments);
                            if (lastArgument.TrimEnd(',', '[', ']') == arguments[j].Name)
                            {
                                if (i == 0)
                                {
                                    classArrayArgumentIndex = j;
                                }
                                else
                                {
                                    methodArrayArgumentIndex = j;
                                }

                                return true;
                            }
                        }
                        else if (suffix.Length > 0)
                        {
                            if (name == arguments[j].Name)
                            {
                                if (i == 0)
                                {
                                    classArgumentIndex = j;
                                }
                                else
                                {
                                    methodArgumentIndex = j;
                                }

                                return true;
                            }
                        }
                        else
                        {
                            // With neither type arguments nor suffix, a name match is accepted
                            // only for out or ref parameters. A by-ref type such as T& is not
                            // itself a generic parameter, so it reaches this branch rather than
                            // the first one.
                            bool isOutParameter, isRefParameter;
                            ParameterModifiers.GetDirection(parameter, out isOutParameter, out isRefParameter);

                            if (isOutParameter || isRefParameter)
                            {
                                if (name == arguments[j].Name)
                                {
                                    if (i == 0)
                                    {
                                        classArgumentIndex = j;
                                    }
                                    else
                                    {
                                        methodArgumentIndex = j;
                                    }

                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// For text ending in a parenthesised list, returns the type-argument list just before it.
    /// "Foo&lt;int&gt;(x)" gives "&lt;int&gt;" and "Foo(Of Integer)(x)" gives "(Of Integer)".
    /// Anything else gives "".
    /// </summary>
    public static string GetTrailingTypeArguments(string text)
    {
        if (TextTests.EndsWith(text, ')'))
        {
            int p = BracketMatcher.FindOpening(text, text.Length - 1, BracketKind.Round);
            // The opening parenthesis must not be at index 0, so there is room for a name or a
            // type list before it.
            if (p > 0)
            {
                if (StringSearch.PreviousNonSpaceChar(text, p - 1) == '>')
                {
                    int p4 = text.LastIndexOf('>', p - 1);
                    int p3 = BracketMatcher.FindOpeningAngle(text, p4);

                    if (p3 > -1)
                    {
                        return text.Substring(p3, 1 + p4 - p3);
                    }
                }
                else if (StringSearch.PreviousNonSpaceChar(text, p - 1) == ')')
                {
                    int p4 = text.LastIndexOf(')', p - 1);
                    int p3 = BracketMatcher.FindOpening(text, p4, BracketKind.Round);
                    // The inner group counts only if it begins with "(Of ", so an ordinary
                    // parenthesised group before the call is not returned. The match options
                    // depend on whether the source language is VB.
                    if (p3 > -1 && StringSearch.BeginsWith(text.Substring(p3), "(Of ", false, !(App.SourceLanguage == CodeLanguage.VBCode)))
                    {
                        return text.Substring(p3, 1 + p4 - p3);
                    }
                }
            }
        }

        return "";
    }

    /// <summary>
    /// Returns the index-th trimmed argument of a "&lt;...&gt;" or "(Of ...)" list, e.g. index 1 of
    /// "&lt;K, V&gt;" gives "V". It returns "" for empty text, a negative or too-large index, or
    /// text in neither form.
    /// </summary>
    public static string GetTypeArgument(string text, int index)
    {
        if (text.Length == 0)
        {
            return "";
        }
        if (index < 0)
        {
            return "";
        }

        string typeArguments = GetTypeArgumentsText(text);
        if (typeArguments.Length == 0)
        {
            return "";
        }

        string[] parts = StringSearch.SplitOutsideBrackets(typeArguments, ',');
        if (index < parts.Length)
        {
            return parts[index].Trim();
        }

        return "";
    }

    /// <summary>
    /// Plain names are compared directly when typeArguments is empty. Otherwise the last type
    /// argument is compared, and that sets arrayIndex instead of index. The first equal entry wins
    /// and both outputs stay -1 on a miss or a null list.
    /// </summary>
    public static bool FindTypeParameter(List<string> typeParameters, string name, string typeArguments, out int index, out int arrayIndex)
    {
        index = -1;
        arrayIndex = -1;

        if (typeParameters != null)
        {
            for (int i = 0; i < typeParameters.Count; i++)
            {
                if (typeArguments.Length == 0 && name == typeParameters[i])
                {
                    index = i;
                    return true;
                }
                else if (typeArguments.Length > 0)
                {
                    string temp = GetLastTypeArgument(typeArguments);
                    if (temp == typeParameters[i])
                    {
                        arrayIndex = i;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// GetTypeArgumentsText already drops the leading "Of ", and each piece is checked again for
    /// it. So "(Of K, V)" gives ["K", "V"].
    /// </summary>
    public static List<string> GetVbTypeArguments(string typeArguments)
    {
        List<string> list = new List<string>();

        string text = GetTypeArgumentsText(typeArguments);
        string[] pieces = StringSearch.SplitOutsideBrackets(text, ',');
        foreach (string s in pieces)
        {
            string t = s.Trim();
            if (TextTests.StartsWith(t, "Of "))
            {
                t = t.Substring("Of ".Length);
            }
            list.Add(t);
        }

        return list;
    }

    /// <summary>
    /// Counts arguments in text that starts with '&lt;' or "(Of ". "&lt;int, string&gt;" gives 2,
    /// and anything else gives 0.
    /// </summary>
    public static int CountTypeArguments(string text)
    {
        if (text != null && text.Length > 0)
        {
            if (TextTests.StartsWith(text, '<') || TextTests.StartsWith(text, "(Of "))
            {
                // The first and last characters are cut off. For the VB form the inner text still
                // starts with "Of ", which does not change how many comma pieces there are.
                string typeArguments = text.Substring(1, text.Trim().Length - 2).Trim();
                return StringSearch.SplitOutsideBrackets(typeArguments, ',').Length;
            }
        }

        return 0;
    }

    /// <summary>
    /// Cuts at the first '&lt;' and trims, so "List&lt;int&gt;" becomes "List". VB-form text is
    /// left unchanged.
    /// </summary>
    public static void RemoveTypeArguments(ref string text)
    {
        int p = text.IndexOf('<');
        if (p > -1)
        {
            text = text.Substring(0, p).TrimEnd();
        }
    }

    /// <summary>
    /// Removes every "&lt;...&gt;" block found outside strings. "List&lt;int&gt; x" becomes "List
    /// x" and "Outer&lt;T&gt;.Inner" becomes "Outer.Inner".
    /// </summary>
    public static void StripCSharpTypeArguments(ref string text)
    {
        int p = -1;
        while (p < text.Length - 1 && (p = StringSearch.IndexOfOutsideStrings(text, '<', p + 1)) > -1)
        {
            if (App.IsCancelled)
            {
                return;
            }

            int e = BracketMatcher.FindClosingAngle(text, p);
            if (e > -1)
            {
                bool isArray = false;
                // A space is put after the closing '>' unless a space or '.' already follows, so a
                // following word does not join the name once the block is removed.
                if (e + 1 < text.Length)
                {
                    isArray = text[e + 1] == '.';
                    if (text[e + 1] != ' ' && !isArray)
                    {
                        text = text.Insert(e + 1, " ");
                    }
                }
                // After removal p points at the character that followed the block, and
                // NormalizeSpaces may shorten the text. The loop guard keeps the next start index
                // inside the string.
                text = text.Remove(p, 1 + e - p);
                StringSearch.NormalizeSpaces(ref text);
            }
        }
    }

    /// <summary>
    /// Same stripping as the C# version but for "(Of ...)" blocks closed by the matching ')'. Text
    /// with no '(' is returned at once.
    /// </summary>
    public static void StripVbTypeArguments(ref string text)
    {
        if (text.IndexOf('(') > -1)
        {
            int p = -1;
            while (p < text.Length - 1 && (p = StringSearch.IndexOfOutsideStrings(text, "(Of ", p + 1, false, true)) > -1)
            {
                if (App.IsCancelled)
                {
                    return;
                }

                int e = BracketMatcher.FindClosing(text, p, BracketKind.Round);
                if (e > -1)
                {
                    bool isArray = false;
                    if (e + 1 < text.Length)
                    {
                        isArray = text[e + 1] == '.';
                        if (text[e + 1] != ' ' && !isArray)
                        {
                            text = text.Insert(e + 1, " ");
                        }
                    }
                    text = text.Remove(p, 1 + e - p);
                    StringSearch.NormalizeSpaces(ref text);
                }
            }
        }
    }

    /// <summary>
    /// Splits at the first '&lt;' when the text ends in '&gt;', or at the first '(' when it ends in
    /// ')'. "List(Of Integer)" gives "List" and "(Of Integer)". Otherwise the whole text is the
    /// name and typeArguments is "".
    /// </summary>
    public static void SplitTypeName(string text, out string name, out string typeArguments)
    {
        if (TextTests.EndsWith(text, '>'))
        {
            int p = text.IndexOf('<');
            if (p == -1)
            {
                name = text;
                typeArguments = "";
            }
            else
            {
                name = text.Substring(0, p).TrimEnd();
                typeArguments = text.Substring(p);
            }
        }
        else if (TextTests.EndsWith(text, ')'))
        {
            int p = text.IndexOf('(');
            if (p == -1)
            {
                name = text;
                typeArguments = "";
            }
            else
            {
                name = text.Substring(0, p).TrimEnd();
                typeArguments = text.Substring(p);
            }
        }
        else
        {
            name = text;
            typeArguments = "";
        }
    }

    // Convert the type argument part of the string from C# to VB form
    public static string CSharpToVb(string text)
    {
        // Plain character replacement with no bracket matching, so "List<int[]>" becomes "List(Of
        // int())".
        if (text.Length > 0)
        {
            return text.Replace("<", "(Of ").Replace('>', ')').Replace('[', '(').Replace(']', ')');
        }

        return text;
    }

    // Convert the type argument part of the string from VB to C# form
    public static string VbToCSharp(string text)
    {
        // Turns every "(Of ...)" group into "<...>" and then any remaining array parentheses into
        // square brackets. "List(Of Integer())" becomes "List<Integer[]>". Cancellation returns
        // "".
        if (text.Length > 0)
        {
            string typeArguments = text;

            int p = -1;
            while ((p = StringSearch.IndexOfOutsideStrings(typeArguments, "(Of ", p + 1, false, !(App.SourceLanguage == CodeLanguage.VBCode))) > -1)
            {
                if (App.IsCancelled)
                {
                    return "";
                }

                int e = BracketMatcher.FindClosing(typeArguments, p, BracketKind.Round);
                if (e > -1)
                {
                    // The closing ')' is replaced first. Replacing "(Of " with "<" shortens the
                    // text by three characters and would shift e if done first.
                    StringSearch.ReplaceAt(ref typeArguments, e, 1, ">");
                    StringSearch.ReplaceAt(ref typeArguments, p, "(Of ".Length, "<");
                }
                else
                {
                    // An unmatched "(Of " gives up and returns the original text unconverted, not
                    // a partly converted copy.
                    return text;
                }
            }

            // This runs after every "(Of" group is gone, so only array-style parentheses such as
            // "()" or "(,)" are still left to convert.
            ConvertArrayParentheses(ref typeArguments);

            return typeArguments;
        }

        return text;
    }

    /// <summary>
    /// Returns the only argument of a one-argument list or the second of a two-argument list, so
    /// "&lt;K, V&gt;" gives "V" and "(Of T)" gives "T". Lists with three or more arguments,
    /// unclosed lists, and other text give "".
    /// </summary>
    public static string GetLastTypeArgument(string text)
    {
        // C# format
        if (text.Length > 0 && text[0] == '<')
        {
            if (text[text.Length - 1] != '>')
            {
                return "";
            }

            string s = BracketMatcher.GetInnerText(text, 0, BracketKind.Angle).Trim();

            if (s.Length > 0)
            {
                string[] pieces = StringSearch.SplitOutsideBrackets(s, ',');
                // Exactly one or two pieces are handled here; any other count falls through to the
                // final return of "".
                if (pieces.Length == 1)
                {
                    return pieces[0].Trim().TrimEnd();
                }
                else if (pieces.Length == 2)
                {
                    return pieces[1].Trim().TrimEnd();
                }
            }
        }

        // VB format
        else if (TextTests.StartsWith(text, "(Of "))
        {
            if (text[text.Length - 1] != ')')
            {
                return "";
            }

            string s = BracketMatcher.GetInnerText(text, 0, BracketKind.Round).Trim();

            if (s.Length > 0)
            {
                string[] pieces = StringSearch.SplitOutsideBrackets(s, ',');
                if (pieces.Length == 1)
                {
                    // With one piece the inner text still begins with "Of ", which is removed
                    // here. With two pieces the second piece never carries it.
                    if (TextTests.StartsWith(pieces[0].TrimStart(), "Of "))
                    {
                        return pieces[0].Trim().Substring("Of ".Length);
                    }
                    return pieces[0].Trim();
                }
                else if (pieces.Length == 2)
                {
                    return pieces[1].Trim();
                }
            }
        }

        return "";
    }

    /// <summary>
    /// Returns the inner text of a list, trimmed, so "&lt;K, V&gt;" and "(Of K, V)" both give "K,
    /// V". It returns "" if the closing bracket is not the last character or the text is in neither
    /// form.
    /// </summary>
    public static string GetTypeArgumentsText(string text)
    {
        // C# format
        if (text.Length > 0 && text[0] == '<')
        {
            if (text[text.Length - 1] != '>')
            {
                return "";
            }

            return BracketMatcher.GetInnerText(text, 0, BracketKind.Angle).Trim();
        }
        // VB format
        else if (TextTests.StartsWith(text, "(Of "))
        {
            if (text[text.Length - 1] != ')')
            {
                return "";
            }

            return BracketMatcher.GetInnerText(text, 0, BracketKind.Round).Trim().Substring("Of ".Length).Trim();
        }

        return "";
    }

    /// <summary>
    /// Returns null for text that does not start with '&lt;'. That is different from an empty list,
    /// so callers must check for null. Each argument is trimmed.
    /// </summary>
    public static List<string> GetCSharpTypeArguments(string text)
    {
        // C# format
        if (text.Length == 0 || text[0] != '<')
        {
            return null;
        }

        List<string> list = new List<string>();

        string typeArguments = BracketMatcher.GetInnerText(text, 0, BracketKind.Angle).Trim();
        string[] pieces = StringSearch.SplitOutsideBrackets(typeArguments, ',');
        for (int i = 0; i < pieces.Length; i++)
        {
            list.Add(pieces[i].Trim());
        }

        return list;
    }

    /// <summary>
    /// Reads the type parameters of a type declaration from the first '&lt;' found outside strings.
    /// Variance markers are removed, so "interface I&lt;out T, in U&gt;" gives ["T", "U"]. Returns
    /// null when there is no such list.
    /// </summary>
    public static List<string> GetDeclaredTypeParameters(string text)
    {
        int p = StringSearch.IndexOfOutsideStrings(text, '<', 0);
        if (p == -1)
        {
            return null;
        }

        // A ':' before the '<' means the angle brackets belong to a base type and not to the
        // declaration, e.g. "class A : B<int>", so there is no own parameter list.
        int p2 = text.IndexOf(':');
        if (p2 > -1 && p > p2)
        {
            return null;
        }

        int p3 = BracketMatcher.FindClosingAngle(text, p);
        if (p3 == -1)
        {
            return null;
        }

        List<string> list = new List<string>();

        string typeArguments = BracketMatcher.GetInnerText(text, p, p3);
        string[] pieces = StringSearch.SplitOutsideBrackets(typeArguments, ',');
        foreach (string s in pieces)
        {
            string t = s.Trim();
            if (TextTests.StartsWith(t, "out "))
            {
                t = t.Substring("out ".Length);
            }
            else if (TextTests.StartsWith(t, "in "))
            {
                t = t.Substring("in ".Length);
            }
            list.Add(t);
        }

        return list;
    }

    /// <summary>
    /// Returns the parameters of the first "&lt;...&gt;" block that is followed by '(' or ends the
    /// text. In "List&lt;int&gt; Foo&lt;T&gt;(T x)" the block "&lt;int&gt;" is skipped and ["T"] is
    /// returned. Returns null if a '&lt;' is unclosed, no block qualifies, or the work is
    /// cancelled.
    /// </summary>
    public static List<string> GetMethodTypeParameters(string text)
    {
        int p = -1;
        while ((p = StringSearch.IndexOfOutsideStrings(text, '<', p + 1)) > -1)
        {
            if (App.IsCancelled)
            {
                return null;
            }

            int p2 = BracketMatcher.FindClosingAngle(text, p);
            if (p2 == -1)
            {
                return null;
            }

            // The first test is checked first, so NextNonSpaceChar is never called with a start
            // past the end of the text when the block closes the text.
            if (p2 + 1 >= text.Length || StringSearch.NextNonSpaceChar(text, p2 + 1) == '(')
            {
                List<string> list = new List<string>();

                string typeArguments = BracketMatcher.GetInnerText(text, p, p2);
                string[] pieces = StringSearch.SplitOutsideBrackets(typeArguments, ',');
                foreach (string s in pieces)
                {
                    string t = s.Trim();
                    if (TextTests.StartsWith(t, "out "))
                    {
                        t = t.Substring("out ".Length);
                    }
                    else if (TextTests.StartsWith(t, "in "))
                    {
                        t = t.Substring("in ".Length);
                    }
                    list.Add(t);
                }

                return list;
            }
        }

        return null;
    }

    /// <summary>
    /// For each type parameter, finds the Keywords.Where keyword followed by its name, then takes
    /// the text after the next ':' up to the next Where keyword or the end of text. Each listed
    /// constraint is added under that parameter's name.
    /// </summary>
    private static void AddConstraints(string text, List<string> typeParameters, Dictionary<string, List<string>> dict)
    {
        foreach (string s in typeParameters)
        {
            int p = StringSearch.IndexOfKeyword(text, Keywords.Where + " " + s, 0, false, true);
            if (p > -1)
            {
                int p1 = text.IndexOf(':', p);
                if (p1 > -1)
                {
                    string constraints;
                    // The end search starts at the colon, so the next clause's keyword ends this
                    // list and cannot cut it early.
                    int p2 = StringSearch.IndexOfKeyword(text, Keywords.Where, p1, false, true);
                    if (p2 > -1)
                    {
                        constraints = text.Substring(p1 + 1, p2 - p1 - 1).Trim(); // constraint list ends
                    }
                    else
                    {
                        constraints = text.Substring(p1 + 1).Trim();
                    }

                    if (constraints.Length > 0)
                    {
                        string[] pieces = StringSearch.SplitOutsideBrackets(constraints, ',');
                        foreach (string t in pieces)
                        {
                            string constraintText = t.Trim();

                            // The class, struct and new() constraints (new() in either case) are
                            // skipped. A parameter whose only constraints are these gets no
                            // dictionary entry at all, just like an unconstrained one.
                            if (constraintText == "class" || constraintText == "new()" || constraintText == "New()" || constraintText == "struct")
                            {
                                continue;
                            }

                            if (!dict.ContainsKey(s))
                            {
                                dict.Add(s, new List<string>());
                            }
                            dict[s].Add(constraintText);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both outputs are null when the text declares no type parameters. Otherwise the dictionary
    /// maps a parameter name to its constraint texts and may be empty.
    /// </summary>
    public static void GetTypeParametersWithConstraints(string text, out List<string> typeParameters,
        out Dictionary<string, List<string>> dict)
    {
        typeParameters = GetDeclaredTypeParameters(text);
        if (typeParameters == null)
        {
            dict = null;
            return;
        }

        dict = new Dictionary<string, List<string>>();
        AddConstraints(text, typeParameters, dict);
    }

    /// <summary>
    /// Same as the type version but reads the parameters of a method declaration through
    /// GetMethodTypeParameters before collecting constraints.
    /// </summary>
    public static void GetMethodTypeParametersWithConstraints(string text, out List<string> typeParameters,
        out Dictionary<string, List<string>> dict)
    {
        typeParameters = GetMethodTypeParameters(text);
        if (typeParameters == null)
        {
            dict = null;
            return;
        }

        dict = new Dictionary<string, List<string>>();
        AddConstraints(text, typeParameters, dict);
    }
}
