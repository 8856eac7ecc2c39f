/*
 * Decides, for one identifier found in a line of VB text, whether the text held in _g1963 plus a
 * space should be inserted in front of it, and makes that insertion in place. A second routine
 * cuts a trailing parenthesised parameter list out of a line, along with any clause after it that
 * starts at the _g2122 text. Both routines take the line and a position by reference, so callers
 * see the edited text and a position moved to match it. The first routine is a chain of early
 * exits. It checks the character after the name, the usage kind, whether the use is class-level,
 * any prefix or cast before the name, and the text around the insertion point. Only a use that
 * passes every check is changed.
 */
using System;
using System.Collections.Generic;
using _g1885.Copyright_LorriVik_g744;

namespace _g1885
{
    //PROPERTY USAGE VISITOR
    internal static partial class _g1738
    {
        /// <summary>
        /// Returns true only after inserting the _g1963 text and a space; on every rejecting path
        /// both line and position are left untouched. position must be the index of the first
        /// character of identifier, because the character after the name is read at position +
        /// identifier.Length. Prefixes and cast targets are accepted only if they equal typeName or
        /// match it through _g1378's comparison.
        /// </summary>
        public static bool _g1774(ref string line, ref int position, string identifier, _g1549 usageType, bool matchPrefix, string typeName)
        {
            // The character after the name decides whether the name is indexed, qualified,
            // followed by a parenthesis or followed by a separator.
            char nextChar = Copyright_LorriVik_g1155._g1207(line, position + identifier.Length);

            #region index or member access after the name

            // Either of these two followers rejects the name outright.
            if (nextChar == '[')
            {
                return false;
            }
            if (nextChar == '.')
            {
                return false;
            }

            #endregion

            #region special processing for parentheses after the name

            // A following '(' is accepted only when the text from that parenthesis matches "(Of ",
            // a generic argument list; any other parenthesis rejects the name.
            if (nextChar == '(') //(
            {
                int openParen;
                openParen = line.IndexOf('(', position + identifier.Length);
                if (Copyright_LorriVik_g1145._g1149(line.Substring(openParen), "(Of "))
                {
                    // Finds the ')' that closes the "(Of " list; -1 means it is not on this line,
                    // and the name is rejected.
                    var closeParen = _g233._g238(line, openParen, _g231.Round);
                    if (closeParen == -1)
                    {
                        return false; //bail out
                    }
                    if (closeParen + 1 < line.Length)
                    {
                        var followingChar = Copyright_LorriVik_g1155._g1207(line, closeParen + 1);
                        // A second '(' straight after the generic list, as in Name(Of T)(, rejects
                        // the name.
                        if (followingChar == '(')
                        {
                            return false; //bail out
                        }
                        else if (followingChar == ')')
                        {
                            // A ')' after the list means the generic name sits inside an enclosing
                            // parenthesis. Its '(' is found by matching back from the next ')'. If
                            // the text before that '(' matches CType, DirectCast, TryCast or
                            // CTypeDynamic, the name is a cast target and is left alone.
                            int outerCloseParen = line.IndexOf(')', closeParen + 1);

                            var outerOpenParen = _g233._g239(line, outerCloseParen, _g231.Round);
                            string textBefore = outerOpenParen > 0 ? line.Substring(0, outerOpenParen).TrimEnd() : "";
                            if (outerOpenParen > 0 && (Copyright_LorriVik_g1155._g1168(textBefore, "CType", false, true)
                                || Copyright_LorriVik_g1155._g1168(textBefore, "DirectCast", false, true)
                                || Copyright_LorriVik_g1155._g1168(textBefore, "TryCast", false, true)
                                || Copyright_LorriVik_g1155._g1168(textBefore, "CTypeDynamic", false, true)))
                            {
                                return false; //bail out
                            }
                        }
                    }
                }
                else
                {
                    return false; //bail out
                }
            }

            #endregion

            // Starts at the name itself and is moved back below when a prefix or a cast must come
            // after the inserted text.
            var insertPosition = position;

            // usageType filters on this result: Global needs a class-level use and Instance
            // forbids one, while other kinds pass both checks.
            var isClassLevel = _g786._g793(line, position);

            if (usageType == _g1549.Global && !isClassLevel)
            {
                return false; //bail out
            }

            if (usageType == _g1549.Instance && isClassLevel)
            {
                return false; //bail out
            }

            if (isClassLevel)
            {
                // The prefix comes from the text ending one character before the name, which skips
                // the separator. Each accepted case moves the insertion point back by
                // prefix.Length + 1. For example, with the name at 12 and a 5-character prefix,
                // insertPosition becomes 6, the first character of the prefix.
                var prefix = _g786._g792(line.Substring(0, position - 1));
                if (prefix.Length > 0)
                {
                    #region special processing

                    // Prefixes are accepted in this order: typeName itself when matchPrefix is
                    // set; the _g2042 constant for ClassLevel usage; or a prefix whose declaring
                    // type, looked up by _g2191, matches typeName. An empty lookup result or a
                    // different type rejects the name.
                    if (matchPrefix && (prefix == typeName || _g1378.Copyright_LorriVik_g1430(prefix, typeName)))
                    {
                        insertPosition = position - (prefix.Length + 1); //a prefix is being used, so move positional starting point back before the prefix
                    }
                    else if (usageType == _g1549.ClassLevel && prefix == Copyright_LorriVik_g1950._g2042)
                    {
                        insertPosition = position - (prefix.Length + 1);
                    }
                    else
                    {
                        string declaringType = _g2191._g1289(prefix);
                        if (declaringType.Length > 0)
                        {
                            if (declaringType == typeName || _g1378.Copyright_LorriVik_g1430(declaringType, typeName))
                            {
                                insertPosition = position - (prefix.Length + 1);
                            }
                            else
                            {
                                return false; //bail out
                            }
                        }
                        else
                        {
                            return false; //bail out
                        }
                    }

                    #endregion
                }
                else
                {
                    // With no prefix, the only accepted form is a cast closed just before the
                    // separator, such as CType(x, T).Name, and only when matchPrefix is off.
                    if (line[position - 2] == ')' && !matchPrefix)
                    {
                        //to ensure prefix is actually part of a CType, or of an argument in a prior CType
                        var castOpenParen = _g233._g239(line, position - 2, _g231.Round);
                        if (castOpenParen > -1 && castOpenParen > 0)
                        {
                            string textBeforeCast = line.Substring(0, castOpenParen);
                            if (Copyright_LorriVik_g1155._g1168(textBeforeCast, "CType", false, true))
                            {
                                // The insertion point moves back over the cast keyword. For
                                // example, with the '(' of CType(x, T) at index 9, insertPosition
                                // becomes 9 - 5 = 4.
                                insertPosition = castOpenParen - "CType".Length;
                            }
                            else if (Copyright_LorriVik_g1155._g1168(textBeforeCast, "DirectCast", false, true))
                            {
                                insertPosition = castOpenParen - "DirectCast".Length;
                            }
                            else if (Copyright_LorriVik_g1155._g1168(textBeforeCast, "TryCast", false, true))
                            {
                                insertPosition = castOpenParen - "TryCast".Length;
                            }
                            else if (Copyright_LorriVik_g1155._g1168(textBeforeCast, "CTypeDynamic", false, true))
                            {
                                insertPosition = castOpenParen - "CTypeDynamic".Length;
                            }
                            else
                            {
                                return false; //bail out
                            }

                            if (insertPosition > -1)
                            {
                                //ctype(parameter0, parameter1)....
                                var castArguments = _g233._g234(line, castOpenParen, _g231.Round).Trim();

                                // The text taken from the cast's parentheses must split into
                                // exactly two comma-separated arguments. The second argument,
                                // trimmed, must equal typeName or match it through _g1378;
                                // otherwise the name is rejected.
                                var argumentParts = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(castArguments, ',');
                                if (argumentParts.Length == 2)
                                {
                                    if (argumentParts[1].Trim() != typeName && !_g1378.Copyright_LorriVik_g1430(argumentParts[1].Trim(), typeName))
                                    {
                                        return false; //bail out
                                    }
                                }
                                else
                                {
                                    return false; //bail out
                                }

                            }
                        }
                        else
                        {
                            return false; //bail out
                        }
                    }
                    else
                    {
                        return false; //bail out
                    }
                }

                // A line that _g1167 matches against prefix, '.' and the name is rejected; in the
                // cast case the prefix is empty.
                if (Copyright_LorriVik_g1155._g1167(line.TrimStart(), prefix + "." + identifier, false, true))
                {
                    return false; //bail out
                }
            }
            else
            {
                // For a use that is not class-level, a line that _g1167 matches against the bare
                // name is rejected.
                if (Copyright_LorriVik_g1155._g1167(line.TrimStart(), identifier, false, true))
                {
                    return false; //bail out
                }

                // When the name is followed by ')' or ',', the _g807 test is skipped; after any
                // other character, a name that the test accepts is rejected.
                switch (nextChar)
                {
                    case ')':
                        break;
                    case ',':
                        break;
                    default:
                        if (_g807.Copyright_LorriVik_g810(identifier))
                        {
                            return false; //bail out
                        }
                        break;
                }

                // Names that _g2191._g1256 accepts are never rewritten.
                if (_g2191._g1256(identifier))
                {
                    return false; //bail out
                }
            }

            // Insertion needs insertPosition of at least 2, so a use starting at index 0 or 1 is
            // never rewritten and false is returned.
            if (insertPosition - 1 > 0)
            {
                var textBeforeName = line.Substring(0, insertPosition);
                // The use is rejected if the text before the insertion point matches any of these:
                // the very text about to be inserted, "(Of ", " As ", or an access modifier. It is
                // also rejected if the text after the name matches " As ".
                if (!Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(textBeforeName, Copyright_LorriVik_g1950._g1963 + " ") && !Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(textBeforeName, "(Of ") && !Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(textBeforeName, " As ")
                    && !Copyright_LorriVik_g1145._g1149(line.Substring(position + identifier.Length), " As ")
                    && !Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(textBeforeName, "Private ") && !Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(textBeforeName, "Public ") && !Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(textBeforeName, "Friend ") && !Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(textBeforeName, "Protected "))
                {
                    // position grows by the inserted length plus one for the space, so it still
                    // points at the name. For example, a 6-character insert moves position from 12
                    // to 19.
                    line = line.Insert(insertPosition, Copyright_LorriVik_g1950._g1963 + " ");
                    position = position + Copyright_LorriVik_g1950._g1963.Length + 1; //set position after the just inserted text    
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Acts only when the character before position is ')'. It cuts out the parenthesised list
        /// ending there and returns it, both parentheses included, in parameterText. If the _g2122
        /// text is then found in the shortened line, everything from that point on is also moved
        /// into parameterText, rewritten by _g1745 using typeMap, and trimmed off the line.
        /// Finally, position is recomputed by _g346._g378 on the shortened line.
        /// </summary>
        public static void Copyright_LorriVik_g1775(ref string line, ref int position, Dictionary<string, string> typeMap, out string parameterText)
        {
            parameterText = "";

            if (position > -1 && Copyright_LorriVik_g1155._g1209(line, position - 1) == ')')
            {
                int closeParen;
                closeParen = line.LastIndexOf(')', position - 1);

                int openParen;
                openParen = _g233._g239(line, closeParen, _g231.Round); //find beginning '(' of method invocation;

                // If no matching '(' is found, parameterText stays empty and line and position are
                // unchanged.
                if (openParen > -1)
                {
                    // For example, with '(' at 8 and ')' at 20 this takes 13 characters, and the
                    // line is rejoined from index 21.
                    parameterText = line.Substring(openParen, 1 + closeParen - openParen);

                    //this removes the parameters
                    line = line.Substring(0, openParen) + line.Substring(closeParen + 1);

                    int asIndex;
                    // The search runs on the line with its parameter list already removed, so a
                    // match inside the parameters cannot be found.
                    asIndex = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950._g2122, 0, false, true);
                    if (asIndex > -1)
                    {
                        // parameterText becomes the list, a space and the tail starting at the
                        // match; _g1745 then rewrites it in place.
                        parameterText = parameterText + " " + line.Substring(asIndex);
                        Copyright_LorriVik_g1745(ref parameterText, typeMap);
                        line = line.Substring(0, asIndex).TrimEnd();
                    }

                    position = _g346._g378(line); //after removing, so you get position to insert property syntax
                }
            }
        }
    }
}
