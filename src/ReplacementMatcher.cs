/*
 * Decides whether a name found at a given position in a line of source text is a use of a known
 * method, field or property, and reports the span that covers it. TryMatchMethodCall and
 * TryMatchFieldOrProperty first take any qualifier before the name. They then ask IsExcludedMatch
 * to reject keyword contexts, type-operator operands and calls whose argument lists don't fit.
 * Last, they check the qualifier against the declaring type through IsExcludedQualifier or
 * IsTypeMismatch. ParseReplacementTarget and IsMatchingSignature work on a replacement expression
 * instead, splitting it into qualifier and member name and checking its shape and argument count
 * against a member kind. All methods are static and keep no state of their own; they only read
 * App._g42 and App._g43.
 */
using System;
using System.Collections.Generic;

internal static partial class ReplacementMatcher
{
    /// <summary>
    /// Returns true with the bounds of the matched text when the occurrence is accepted as a call.
    /// Every out value is set on every path, and on failure startIndex and endIndex stay at -1. A
    /// qualifier is taken only when _g786._g793 reports one at position.
    /// </summary>
    public static bool TryMatchMethodCall(string line, string name, int position, _g1549 scope, bool isStatic, string declaringType, bool isGenericType, string alternativeTypeNames, out string qualifier, out string genericArguments, string typeContext, out int startIndex, out int endIndex, Copyright_LorriVik_g80 memberInfo, bool checkAssignment, _g841 codeKind)
    {
        // Stays empty unless the _g1324 call below is reached and sets it.
        genericArguments = "";

        startIndex = -1;
        endIndex = -1;

        bool isQualified;

        if (_g786._g793(line, position))
        {
            qualifier = Copyright_LorriVik_g1315._g1373(line, position);
            isQualified = true;
        }
        else
        {
            if (scope == _g1549.Global)
            {
                qualifier = "";
                return false; // The name is not a member
            }

            qualifier = "";
            isQualified = false;
        }

        // The shared rejection checks run before any span is computed; isField is false, so the
        // call-specific rules on parentheses and argument counts apply.
        if (IsExcludedMatch(line, position, name, qualifier, false, checkAssignment, codeKind, scope, memberInfo, isStatic))
            return false;

        // When memberInfo._g221 is set, the match ends right after the name, so name Foo at
        // position 4 gives endIndex 7; otherwise the span must run through the parenthesised part.
        if (memberInfo != null && memberInfo._g221)
        {
            endIndex = position + name.Length;
        }
        else
        {
            int openParenIndex = Copyright_LorriVik_g1315._g1324(line, position, name, out genericArguments);
            if (openParenIndex > -1)
            {
                // endIndex is one past the index _g238 returns for the opening parenthesis; a
                // result of -1 gives 0, which the check below rejects because it is not beyond
                // position.
                endIndex = 1 + _g233._g238(line, openParenIndex, _g231.Round);
            }
            else
                return false;

            if (endIndex <= position)
                return false;
        }

        if (isQualified)
        {
            // The qualifier-to-type check is skipped for _g837 members and in any scope other than
            // ClassLevel and Global.
            if (memberInfo == null || !memberInfo._g837)
            {
                if (scope == _g1549.ClassLevel || scope == _g1549.Global)
                {
                    // A qualified name whose qualifier came back empty can't be checked against
                    // any type, so it is refused.
                    if (qualifier.Length == 0)
                        return false;

                    if (declaringType.Length == 0)
                    {
                        if (IsExcludedQualifier(line, qualifier, name, position))
                            return false;
                    }
                    else
                    {
                        if (IsTypeMismatch(scope, declaringType, isGenericType, alternativeTypeNames, isStatic, qualifier, typeContext, codeKind, memberInfo == null ? "" : memberInfo.Copyright_LorriVik_g840))
                            return false;
                    }
                }
            }

            // The start is moved back to where the qualifier begins, searched from just before the
            // name, so the span covers the qualifier and the name together.
            startIndex = Copyright_LorriVik_g1145._g1154(line, qualifier, position - 1);
        }
        else
        {
            startIndex = position;
        }

        return true;
    }

    /// <summary>
    /// Follows the same flow as TryMatchMethodCall for fields and properties, except that the span
    /// always ends right after the name, since no argument list is measured.
    /// </summary>
    public static bool TryMatchFieldOrProperty(string line, string name, int position, _g1549 scope, bool isStatic, string declaringType, bool isGenericType, string alternativeTypeNames, out string qualifier, string typeContext, out int startIndex, out int endIndex, bool checkAssignment, _g841 codeKind)
    {
        startIndex = -1;
        endIndex = -1;

        bool isQualified;

        if (_g786._g793(line, position))
        {
            // Unlike the method version, a qualified name in Local scope is refused.
            if (scope == _g1549.Local)
            {
                qualifier = "";
                return false;
            }

            qualifier = Copyright_LorriVik_g1315._g1373(line, position);
            isQualified = true;
        }
        else
        {
            if (scope == _g1549.Global)
            {
                qualifier = "";
                return false; // The name is not a member
            }

            qualifier = "";
            isQualified = false;
        }

        // memberInfo is passed as null and isField as true, so only the field-style rules in
        // IsExcludedMatch apply.
        if (IsExcludedMatch(line, position, name, qualifier, true, checkAssignment, codeKind, scope, null, isStatic))
            return false;

        if (isQualified)
        {
            if (scope == _g1549.ClassLevel || scope == _g1549.Global)
            {
                if (qualifier.Length == 0)
                    return false;

                if (declaringType.Length == 0)
                {
                    if (IsExcludedQualifier(line, qualifier, name, position))
                        return false;
                }
                else
                {
                    // No array suffix is passed, so in Global scope a non-static member's
                    // qualifier that carries an array suffix matches only when declaringType is
                    // System.Array.
                    if (IsTypeMismatch(scope, declaringType, isGenericType, alternativeTypeNames, isStatic, qualifier, typeContext, codeKind, ""))
                        return false;
                }
            }

            startIndex = Copyright_LorriVik_g1145._g1154(line, qualifier, position - 1);
        }
        else
        {
            startIndex = position;
        }

        // For name Count at position 10, endIndex is 15, the index just past the name.
        endIndex = position + name.Length;

        return true;
    }

    /// <summary>
    /// Returns true when the occurrence at position must not be treated as a use of the member, and
    /// false when no rule rejects it. It works on a local copy of line, from which a type-argument
    /// list after the name may be cut before later checks read the following character; the
    /// caller's string is unchanged.
    /// </summary>
    public static bool IsExcludedMatch(string line, int position, string name, string qualifier, bool isField, bool checkAssignment, _g841 codeKind, _g1549 scope, Copyright_LorriVik_g80 memberInfo, bool isStatic)
    {
        int nameEnd = position + name.Length;
        char nextChar;

        // When the name runs to the end of the line, nextChar becomes '\0', which later checks
        // treat as nothing following.
        if (nameEnd < line.Length)
        {
            nextChar = Copyright_LorriVik_g1155._g1207(line, nameEnd);

            // Angle-bracket arguments after the name reject members without memberInfo, and _g221
            // members. For others, the text from angleStart through angleEnd inclusive is removed
            // and nextChar is re-read at the same nameEnd. For example, in Foo<T>(x) with nameEnd
            // 3, an angleEnd of 5 removes three characters and leaves Foo(x).
            if (nextChar == '<')
            {
                int angleStart = line.IndexOf('<', nameEnd);
                int angleEnd = _g233.Copyright_LorriVik_g250(line, angleStart);
                if (angleEnd > -1)
                {
                    if (memberInfo == null || memberInfo._g221)
                        return true;
                    line = line.Remove(angleStart, (1 + angleEnd) - angleStart);
                    nextChar = Copyright_LorriVik_g1155._g1207(line, nameEnd);
                }
            }
            else if (nextChar == '(' && Copyright_LorriVik_g1155._g1167(line.Substring(nameEnd).TrimStart(), "(Of ", false, true))
            {
                // The (Of ...) form is treated the same way: it is rejected outright without
                // memberInfo or for _g221 members, and otherwise cut out so that nextChar shows
                // what follows it.
                if (memberInfo == null || memberInfo._g221)
                    return true;
                int parenStart = line.IndexOf('(', nameEnd);
                int parenEnd = _g233._g238(line, parenStart, _g231.Round);
                if (parenEnd > -1)
                {
                    line = line.Remove(parenStart, (1 + parenEnd) - parenStart);
                    nextChar = Copyright_LorriVik_g1155._g1207(line, nameEnd);
                }
            }
        }
        else
        {
            nextChar = '\0';
        }

        // With checkAssignment set, the first '=' found by _g1191 decides which side of an
        // assignment the name sits on.
        if (checkAssignment)
        {
            int equalsIndex = Copyright_LorriVik_g1155._g1191(line, '=', 0);

            if (isField)
            {
                // Outside App._g42 VisualBasic, a field to the left of the '=' is rejected unless
                // it is followed by '=' or ','. With no '=' in the line, the field is kept only
                // when followed by nothing, ';' or ','.
                if (App._g42 != Copyright_LorriVik_g0.VisualBasic)
                {
                    if (equalsIndex > -1)
                    {
                        if (position < equalsIndex && nextChar != '=' && nextChar != ',')
                            return true;
                    }
                    else
                    {
                        switch (nextChar)
                        {
                            case '\0':
                            case ';':
                            case ',':
                                break;
                            default:
                                return true;
                        }
                    }
                }
            }
            else if (equalsIndex == -1 || position < equalsIndex)
            {
                // Members other than fields must lie after the first '='; with no '=' in the line,
                // or the name to the left of it, the occurrence is rejected.
                return true;
            }
        }

        bool hasQualifier;
        string precedingWord;
        int qualifierStart;

        // Positions 0 and 1 skip the preceding-word lookup, leaving precedingWord empty and
        // qualifierStart at position.
        if (position > 1)
        {
            hasQualifier = qualifier.Length > 0;
            if (hasQualifier)
            {
                // qualifierStart is where the qualifier begins, searched from just before the
                // name; the preceding word is read from the text before it only for _g837 members
                // and stays empty otherwise.
                qualifierStart = Copyright_LorriVik_g1145._g1154(line, qualifier, position - 1);
                if (!hasQualifier || memberInfo != null && memberInfo._g837)
                    precedingWord = _g786._g792(line.Substring(0, qualifierStart));
                else
                    precedingWord = "";

                // Testing the first character avoids the string comparisons for most qualifiers. A
                // qualifier of System is rejected, and a dotted qualifier that _g1149 matches
                // against "System." is rejected unless codeKind is SystemAssemblyCode.
                if (qualifier[0] == 'S')
                {
                    if (qualifier == "System")
                        return true;

                    if (codeKind != _g841.SystemAssemblyCode && qualifier.IndexOf('.') > -1 && Copyright_LorriVik_g1145._g1149(qualifier, "System."))
                        return true;
                }
            }
            else
            {
                hasQualifier = false;
                // An unqualified name takes its preceding word from all the text before the name.
                precedingWord = _g786._g792(line.Substring(0, position));
                qualifierStart = position;
            }
        }
        else
        {
            hasQualifier = false;
            precedingWord = "";
            qualifierStart = position;
        }

        // For _g837 members the context must be exact. With no preceding word, only Me.New and
        // MyBase.New pass, plus this, super and base when _g1149 matches the left-trimmed line
        // against the name. A preceding word must equal _g1950._g2132.
        if (memberInfo != null && memberInfo._g837)
        {
            if (precedingWord.Length == 0)
            {
                switch (name)
                {
                    case "Me.New":
                    case "MyBase.New":
                        break;
                    case "this":
                    case "super":
                    case "base":
                        if (!Copyright_LorriVik_g1145._g1149(line.TrimStart(), name))
                            return true;
                        break;
                    default:
                        return true;
                }
            }
            else
            {
                if (precedingWord != Copyright_LorriVik_g1950._g2132)
                    return true;
            }
        }

        // A preceding word that _g807._g819 accepts before an unqualified name rejects the
        // occurrence when it is _g2132 for members other than _g837, As or Of for any member, an
        // override modifier when memberInfo is null, or Dim or Const when it is not.
        if (precedingWord.Length > 0 && !hasQualifier && _g807._g819(precedingWord))
        {
            if (memberInfo == null || !memberInfo._g837)
            {
                if (precedingWord == Copyright_LorriVik_g1950._g2132)
                    return true;
            }

            if (precedingWord == "As")
                return true;

            if (precedingWord == "Of")
                return true;

            if (memberInfo == null)
            {
                switch (precedingWord)
                {
                    case "MustOverride":
                    case "Overrides":
                    case "Overridable":
                    case "NotOverridable":
                    case "Overloads":
                        return true;
                    default:
                        break;
                }
            }
            else
            {
                switch (precedingWord)
                {
                    case "Dim":
                    case "Const":
                        return true;
                    default:
                        break;
                }
            }
        }
        // The checks in this block apply only to unqualified fields and _g221 members.
        if (!hasQualifier)
        {
            if (isField || memberInfo != null && memberInfo._g221)
            {

                // The position > 1 test keeps this call away from the first two characters; any
                // occurrence that _g465 accepts is rejected.
                if (position > 1 && _g432.Copyright_LorriVik_g465(line, name, position))
                    return true;

                if (nameEnd < line.Length)
                {
                    // A name followed by '>', ',' or '<' is rejected when it comes right after '<'
                    // or ',' in a line containing '<' for which _g233._g241 holds at position.
                    if (nextChar == '>' || nextChar == ',' || nextChar == '<')
                    {
                        if (line.IndexOf('<') > -1 && position > 0 && _g233._g241(line, position, _g231.Angle))
                        {
                            char previousChar = Copyright_LorriVik_g1155._g1209(line, position - 1);
                            if (previousChar == '<' || previousChar == ',')
                            {
                                return true;
                            }
                        }
                    }
                }

                if (position > 1)
                {
                    // These three language checks test App._g43 as well as App._g42, so a rule
                    // applies when either one names that language. C# rejects a name whose
                    // preceding text _g1150 matches against "typeof(" but not ".typeof(", Visual
                    // Basic does the same with GetType(, and Java rejects a name followed by
                    // .class.
                    if (App._g43 == Copyright_LorriVik_g0.CSharpCode || App._g42 == Copyright_LorriVik_g0.CSharpCode)
                    {
                        if (Copyright_LorriVik_g1155._g1209(line, position - 1) == '(' && Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, position), "typeof(") && !Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, position), ".typeof("))
                        {
                            return true;
                        }
                    }

                    if (App._g43 == Copyright_LorriVik_g0.VisualBasic || App._g42 == Copyright_LorriVik_g0.VisualBasic)
                    {
                        if (Copyright_LorriVik_g1155._g1209(line, position - 1) == '(' && Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, position), "GetType(") && !Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, position), ".GetType("))
                        {
                            return true;
                        }
                    }

                    if (App._g43 == Copyright_LorriVik_g0.JavaCode || App._g42 == Copyright_LorriVik_g0.JavaCode)
                    {
                        if (nameEnd < line.Length && line[nameEnd] == '.' && Copyright_LorriVik_g1145._g1149(line.Substring(nameEnd), ".class"))
                        {
                            return true;
                        }
                    }

                    // With no preceding word and _g786._g789 true for nextChar, the word after the
                    // name decides the outcome. No word rejects the occurrence. Only the operator
                    // keywords listed for App._g42's language keep it, and any other word rejects
                    // it.
                    if (precedingWord.Length == 0 && _g786._g789(nextChar))
                    {
                        string followingWord = _g786.Copyright_LorriVik_g795(line.Substring(nameEnd));
                        if (followingWord.Length == 0)
                            return true;
                        bool isOperatorKeyword = false;
                        if (App._g42 == Copyright_LorriVik_g0.CSharpCode)
                        {
                            switch (followingWord)
                            {
                                case "is":
                                case "as":
                                case "in":
                                    isOperatorKeyword = true;
                                    break;
                            }
                        }
                        else if (App._g42 == Copyright_LorriVik_g0.VisualBasic)
                        {
                            switch (followingWord)
                            {
                                case "Is":
                                case "IsNot":
                                case "Or":
                                case "OrElse":
                                case "And":
                                case "AndAlso":
                                case "Then":
                                case "In":
                                case "As":
                                    isOperatorKeyword = true;
                                    break;
                            }
                        }
                        else if (App._g42 == Copyright_LorriVik_g0.JavaCode)
                        {
                            switch (followingWord)
                            {
                                case "instanceof":
                                case "is":
                                    isOperatorKeyword = true;
                                    break;
                            }
                        }

                        if (!isOperatorKeyword)
                            return true;
                    }
                }
            }
        }

        // A field name followed by '(' is rejected, whatever context came before it.
        if (isField && nextChar == '(')
            return true;

        // An unqualified name at ClassLevel scope is rejected when _g2191._g1256 accepts it.
        if (!hasQualifier && scope == _g1549.ClassLevel)
        {
            if (_g2191._g1256(name))
                return true;
        }

        if (memberInfo != null)
        {
            if (qualifierStart > 0)
            {
                // Members with none of _g221, _g58 or _g837 set are rejected when any text
                // precedes them on the line, unless that text contains '(' and _g1146 returns
                // "for(" for it.
                if (!memberInfo._g221 && !memberInfo._g58 && !memberInfo._g837)
                {
                    string prefix = line.Substring(0, qualifierStart).Trim();
                    if (prefix.Length > 0)
                    {
                        if (prefix.IndexOf('(') == -1 || Copyright_LorriVik_g1145._g1146(prefix) != "for(")
                        {
                            return true;
                        }
                    }
                }

                // Members other than _g837 are also rejected when _g1150 matches the right-trimmed
                // text before the qualifier against _g1950._g2132.
                if (!memberInfo._g837 && Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, qualifierStart).TrimEnd(), Copyright_LorriVik_g1950._g2132))
                    return true;
            }

            // Without _g838, a '(' after the name rejects _g221 members outright. For others, it
            // rejects them when the text _g234 returns for the first '(' after position is not
            // blank, so only an empty () is allowed.
            if (!memberInfo._g838)
            {
                if (nextChar == '(')
                {
                    if (memberInfo._g221)
                        return true;

                    int argumentsStart = line.IndexOf('(', position);
                    if (_g233._g234(line, argumentsStart, _g231.Round).Trim().Length > 0)
                    {
                        return true;
                    }
                }
                else
                {
                    // With no '(' after the name, members other than _g221 are rejected. _g221
                    // members are rejected when _g2191._g1272 accepts the qualified text from
                    // qualifierStart to nameEnd, or, when unqualified, when _g1256 or _g1258
                    // accepts the bare name.
                    if (!memberInfo._g221)
                        return true;

                    if (hasQualifier)
                    {
                        string qualifiedName = line.Substring(qualifierStart, nameEnd - qualifierStart);
                        if (_g2191._g1272(qualifiedName))
                            return true;
                    }
                    else
                    {
                        if (_g2191._g1256(name))
                            return true;

                        bool isKeyword;
                        if (_g2191._g1258(name, out isKeyword))
                            return true;
                    }
                }
            }

            // Members without _g221 need an argument list located by _g1324; a name that ends the
            // line, or has no such list, is rejected.
            if (!memberInfo._g221)
            {
                if (line.Length > nameEnd)
                {
                    int argumentListStart = Copyright_LorriVik_g1315._g1324(line, position, name, out string genericArguments);

                    if (argumentListStart > -1)
                    {
                        // Argument counts are checked only when _g839 is positive. Blank text
                        // counts as 0 arguments; otherwise the count is the number of parts from
                        // splitting on ','. With _g522 set only the minimum _g521 applies;
                        // otherwise the count must lie between _g521 and _g839, so with bounds 1
                        // and 2 a split into three parts is rejected.
                        if (memberInfo._g839 > 0)
                        {
                            int argumentListEnd = _g233._g238(line, argumentListStart, _g231.Round);
                            string arguments = _g233._g234(line, argumentListStart, argumentListEnd).Trim();

                            int argumentCount;
                            if (arguments.Length == 0)
                                argumentCount = 0;
                            else
                                argumentCount = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(arguments, ',').Length;

                            if (memberInfo._g522)
                            {
                                if (argumentCount < memberInfo._g521)
                                    return true;
                            }
                            else if (argumentCount > memberInfo._g839 || argumentCount < memberInfo._g521)
                            {
                                return true;
                            }
                        }

                        // Unless _g58 is set, a call whose closing parenthesis is directly
                        // followed by '.' is rejected, so a call chained on the result is not
                        // matched.
                        if (!memberInfo._g58)
                        {
                            int closingParen = _g233._g238(line, argumentListStart, _g231.Round);
                            if (closingParen > -1 && closingParen + 1 < line.Length && line[closingParen + 1] == '.')
                                return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Splits a replacement expression into memberName and, when it is dotted, a qualifier; the
    /// trimmed expression is written back through ref. On a shape it can't handle, it returns early
    /// with memberName and qualifier empty and both flags false, except in the two qualifier cases
    /// noted below.
    /// </summary>
    public static void ParseReplacementTarget(ref string expression, out string memberName, out string qualifier, out bool isQualified, out bool isSpecial)
    {
        memberName = "";
        qualifier = "";
        isQualified = false;
        isSpecial = false;

        expression = expression.Trim();
        // An empty or all-blank expression returns with every output at its default.
        if (expression.Length == 0)
            return;

        isSpecial = false;
        char firstChar = expression[0];

        // The expression must start with a character that _g786._g787 accepts, or with '('.
        if (!_g786._g787(firstChar))
        {
            if (firstChar != '(')
                return;
        }

        // A leading parenthesis is not parsed further when the character after the index _g238
        // returns for it is one that _g787 accepts.
        if (firstChar == '(')
        {
            int closeParen = _g233._g238(expression, 0, _g231.Round);
            if (closeParen > -1 && closeParen < expression.Length - 1)
            {
                char afterParen = Copyright_LorriVik_g1155._g1207(expression, closeParen + 1);
                if (_g786._g787(afterParen))
                {
                    return;
                }
            }
        }

        // target is cut from the right: first a trailing [...] and then a trailing (...) are
        // removed at the index the _g233 helpers return. If that index is not above 0, parsing
        // stops, because nothing would remain before it.
        var target = expression;
        if (target[target.Length - 1] == ']')
        {
            int bracketStart = _g233.Copyright_LorriVik_g240(target, target.Length - 1, _g231.Square);
            if (bracketStart > 0)
            {
                target = target.Substring(0, bracketStart).TrimEnd();
            }
            else
                return;
        }

        if (target[target.Length - 1] == ')')
        {
            int parenStart = _g233._g239(target, target.Length - 1, _g231.Round);
            if (parenStart > 0)
            {
                target = target.Substring(0, parenStart).TrimEnd();
            }
            else
                return;
        }

        // A trailing <...> or (Of ...) list is removed as well, but when its start isn't found,
        // target is kept as it is.
        if (target.Length > 0)
        {
            if (target[target.Length - 1] == '>')
            {
                int angleStart = _g233._g251(target, target.Length - 1);
                if (angleStart > -1)
                {
                    target = target.Substring(0, angleStart).TrimEnd();
                }
            }
            else if (target[target.Length - 1] == ')')
            {
                int ofStart = _g233._g239(target, target.Length - 1, _g231.Round);
                if (ofStart > -1 && Copyright_LorriVik_g1145._g1149(target.Substring(ofStart), "(Of "))
                {
                    target = target.Substring(0, ofStart).TrimEnd();
                }
            }
        }

        // The dot index from _g1195 is where qualifier and member name are split; with no dot, the
        // whole target becomes the name only when _g1355 returns it unchanged.
        int lastDot = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(target, '.', target.Length - 1);

        if (lastDot > -1)
        {
            // When _g2191._g1256 accepts the whole dotted target, it is kept as a single member
            // name and isQualified stays false.
            if (_g2191._g1256(target))
            {
                memberName = target;
            }
            else if (Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(target, lastDot, _g1306.None) == target.Substring(lastDot + 1))
            {
                // The text after the dot becomes the member name, passed through _g794, only when
                // _g1355 at the dot returns exactly that text; the qualifier comes from _g1354.
                memberName = _g786._g794(target.Substring(lastDot + 1));
                qualifier = Copyright_LorriVik_g1315._g1354(target, lastDot, _g1306.None);

                if (qualifier.Length > 0)
                {
                    // A qualifier shorter than the text before the dot clears memberName and
                    // returns, leaving the qualifier set and isQualified false.
                    if (qualifier.Length < target.Substring(0, lastDot).Length)
                    {
                        memberName = "";
                        return;
                    }

                    isQualified = true;

                    // A qualifier that opens with '(', and whose match found by _g238 exists and
                    // is not its last character, is cut to the trimmed text after that match; the
                    // method then returns with isQualified true.
                    if (qualifier[0] == '(' && Copyright_LorriVik_g1155._g1207(qualifier, 0) != '(')
                    {
                        int castEnd = _g233._g238(qualifier, 0, _g231.Round);
                        if (castEnd > -1 && castEnd != qualifier.Length - 1 && castEnd + 1 < qualifier.Length)
                        {
                            qualifier = qualifier.Substring(castEnd + 1).Trim();
                            return;
                        }
                    }
                }
            }
        }
        else if (Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(target, -1, _g1306.None) == target)
        {
            memberName = _g786._g794(target);
        }
    }

    /// <summary>
    /// Checks that a replacement expression's shape fits memberKind and the argument bounds. Fields
    /// can't end in ')', properties may only when parameterized, and methods must. hasIndex reports
    /// a trailing ']' even when the bracket start is not above 0 and nothing is cut.
    /// </summary>
    public static bool IsMatchingSignature(string expression, _g1548 memberKind, string name, int maxArguments, int minArguments, bool isParameterizedProperty, bool allowsExtraArguments, out bool hasIndex)
    {
        hasIndex = false;
        if (expression.Length == 0)
            return false;

        // Get rid of index used for assignment:
        if (expression[expression.Length - 1] == ']')
        {
            int bracketStart = _g233.Copyright_LorriVik_g240(expression, expression.Length - 1, _g231.Square);
            if (bracketStart > 0)
            {
                expression = expression.Substring(0, bracketStart).TrimEnd();
            }

            hasIndex = true;
        }

        bool endsWithParen = expression[expression.Length - 1] == ')';

        if (endsWithParen)
        {
            if (memberKind == _g1548.Fields)
                return false;
            if (memberKind == _g1548.Properties && !isParameterizedProperty)
                return false;
        }
        else
        {
            if (memberKind == _g1548.Methods)
                return false;
        }

        // For methods and properties ending in ')', argumentsStart and firstParen come from two
        // different _g233 lookups on the last character. When they differ, the expression is cut
        // after the list that firstParen leads to, skipping a leading (Of ...) list, and
        // argumentsStart is found again.
        if (memberKind == _g1548.Methods || memberKind == _g1548.Properties)
        {
            if (endsWithParen)
            {
                int argumentsStart = _g233._g239(expression, expression.Length - 1, _g231.Round);
                if (argumentsStart == -1)
                    return false;

                int firstParen = _g233.Copyright_LorriVik_g240(expression, expression.Length - 1, _g231.Round);
                if (argumentsStart != firstParen)
                {
                    if (Copyright_LorriVik_g1145._g1149(expression.Substring(firstParen), "(Of "))
                    {
                        int typeArgumentsEnd = _g233._g238(expression, firstParen, _g231.Round);
                        if (typeArgumentsEnd > -1 && Copyright_LorriVik_g1155._g1207(expression, typeArgumentsEnd + 1) == '(')
                        {
                            firstParen = expression.IndexOf('(', typeArgumentsEnd + 1);
                        }
                    }

                    int argumentsEnd = _g233._g238(expression, firstParen, _g231.Round);
                    if (argumentsEnd > -1)
                    {
                        expression = expression.Substring(0, argumentsEnd + 1).TrimEnd();
                        argumentsStart = _g233._g239(expression, expression.Length - 1, _g231.Round);
                    }
                    else
                        return false;
                }

                // Blank arguments fail only when minArguments is positive. Non-blank ones fail
                // against a maxArguments of 0 unless this is an indexed property; otherwise they
                // are counted by splitting on ','.
                string arguments = _g233._g234(expression, argumentsStart, _g231.Round).Trim();

                if (arguments.Length == 0)
                {
                    if (minArguments > 0)
                        return false;
                }
                else
                {
                    if (maxArguments == 0)
                    {
                        if (!hasIndex || memberKind != _g1548.Properties)
                            return false;
                    }
                    else
                    {
                        string[] argumentList = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(arguments, ',');

                        if (argumentList.Length < minArguments)
                            return false;

                        // With maxArguments 2, a split into three parts fails unless
                        // allowsExtraArguments is set; too few parts fail regardless.
                        if (argumentList.Length > maxArguments && !allowsExtraArguments)
                            return false;
                    }
                }
            }
            else
            {
                if (memberKind == _g1548.Methods)
                    return false;
            }
        }


        // Fields, and properties with no trailing parenthesis, reach this point without any
        // argument check.
        return true;
    }

    /// <summary>
    /// Returns true when a qualified name whose declaring type is unknown should be rejected
    /// because of its qualifier. A following '(' or '=' always keeps the match.
    /// </summary>
    private static bool IsExcludedQualifier(string line, string qualifier, string name, int position)
    {
        char nextChar;

        if (position + name.Length < line.Length)
        {
            nextChar = Copyright_LorriVik_g1155._g1207(line, position + name.Length);
        }
        else
        {
            nextChar = '\0';
        }

        switch (nextChar)
        {
            case '(':
            case '=':
                break;
            default:
                // The position > 1 test keeps line[position - 2] in range. Rejection also needs
                // that character not to be ')', the name not to be ToString or GetEnumerator, and
                // _g1823._g139 to accept the qualifier.
                if (position > 1 && line[position - 2] != ')' && name != "ToString" && name != "GetEnumerator" && _g1823._g139(qualifier))
                    return true;
                break;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the qualifier can't stand for declaringType for this member, and false
    /// when it can. arraySuffix, the member's own suffix, is read only for non-static members
    /// outside ClassLevel scope.
    /// </summary>
    public static bool IsTypeMismatch(_g1549 scope, string declaringType, bool isGenericType, string alternativeTypeNames, bool isStatic, string qualifier, string typeContext, _g841 codeKind, string arraySuffix)
    {
        // An empty qualifier never matches, and neither does a static member's qualifier that
        // _g1148 matches against ')'.
        if (qualifier.Length == 0)
            return true;

        if (isStatic && Copyright_LorriVik_g1145._g1148(qualifier, ')'))
            return true;

        if (scope == _g1549.ClassLevel)
        {
            if (isStatic)
            {
                if (_g1378.Copyright_LorriVik_g1430(qualifier, declaringType))
                    return false;

                if (alternativeTypeNames.Length > 0)
                {
                    foreach (string alternativeTypeName in Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(alternativeTypeNames.Trim(';'), ';'))
                    {
                        if (_g1378.Copyright_LorriVik_g1430(qualifier, alternativeTypeName))
                            return false;
                    }
                }

                return true;
            }

            if (qualifier == Copyright_LorriVik_g1950._g2131 || qualifier == Copyright_LorriVik_g1950.Copyright_LorriVik_g2130)
                return false;

            string qualifierType;
            string qualifierGenericArguments;
            string qualifierArraySuffix;

            if (_g1378._g149(qualifier, false, out qualifierType, out qualifierGenericArguments, out qualifierArraySuffix))
            {
                if (_g1378.Copyright_LorriVik_g1430(qualifierType, Copyright_LorriVik_g1010.Copyright_LorriVik_g1060))
                    return false;

                int genericArgumentCount = _g756._g766(qualifierGenericArguments);

                if (_g1528._g1544(qualifierType, genericArgumentCount, qualifierGenericArguments.Length > 0, typeContext, isGenericType))
                    return false;

                return true;
            }

            return true;
        }

        // Outside ClassLevel, a static member matches declaringType directly, or through _g1544
        // with zero type arguments and declaringType as the context.
        if (isStatic)
        {
            if (_g1378.Copyright_LorriVik_g1430(qualifier, declaringType))
                return false;

            if (_g1528._g1544(qualifier, 0, false, declaringType, isGenericType))
                return false;

            return true;
        }

        // The second argument is true only for SystemAssemblyCode and CustomAssemblyCode; an empty
        // typeName leads straight to a mismatch.
        _g1378._g149(qualifier, codeKind == _g841.SystemAssemblyCode || codeKind == _g841.CustomAssemblyCode, out string typeName, out string genericArguments, out string typeArraySuffix);

        if (typeName.Length > 0)
        {
            // Array-ness must agree: an array qualifier for a non-array member matches only
            // System.Array, and an array member with a plain qualifier fails. Generic qualifiers
            // then fit only generic types, before the type names themselves are compared.
            if (typeArraySuffix.Length > 0 && arraySuffix.Length == 0)
            {
                if (declaringType == "System.Array")
                    return false;
                return true;
            }

            if (typeArraySuffix.Length == 0 && arraySuffix.Length > 0)
            {
                return true;
            }

            if (isGenericType != genericArguments.Length > 0)
            {
                return true;
            }

            if (_g1378.Copyright_LorriVik_g1430(typeName, declaringType))
                return false;
        }

        return true;
    }
}
