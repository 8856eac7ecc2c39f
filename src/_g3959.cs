/*
 * Rewrites single source lines from C# syntax into Visual Basic syntax in place, through ref
 * string parameters: generic parameter lists with where-constraints, access modifiers, using
 * directives, for-loop headers, object and collection initializers, and event declarations. Each
 * method edits the line with search-and-replace helpers on _g2622 and _g2600, mapping _g877
 * spellings to _g3437 spellings. Side results go out through out parameters, caller-supplied
 * dictionaries and builders, and the shared symbol tables reached through _g4237._g3752 and
 * similar static holders. Both for-loop methods first split the header with _g817._g829, and the
 * event method calls the modifier method before its own edits. Where a shape cannot be mapped,
 * several methods return early with an out flag set or pass a _g592 message to _g2297._g2320.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static partial class _g3959
{
    /// <summary>
    /// Moves each where-constraint of the parameters listed after "(Of" into the list itself, so
    /// "(Of T, U) where T: class" becomes roughly "(Of T &lt;_g3437._g3442&gt; class, U)". Single
    /// constraints are also recorded in constraints, keyed by parameter name, keeping the first
    /// value for a duplicate key. A null dictionary skips recording, and a line with no "(Of" is
    /// left unchanged.
    /// </summary>
    public static void _g3972(ref string line, System.Collections.Generic.Dictionary<string, string> constraints)
    {
        int ofIndex = _g2622._g2675(line, "(Of", 0, false, true);
        if (ofIndex > -1)
        {
            // The extracted text starts with "Of " (it is cut off below). Its original length is
            // kept because the final replacement must overwrite exactly that span, even though the
            // rebuilt text is usually longer.
            string typeParamList = _g399._g404(line, ofIndex);
            int listLength = typeParamList.Length;
            // Dropping the leading "Of " leaves the comma-separated names: "Of T, U" gives "T" and
            // " U", which are trimmed in the loop.
            string[] typeParams = _g2622._g2672(typeParamList.Substring("Of ".Length), ',', false);
            string result = "";
            for (int i = 0; i < typeParams.Length; i++)
            {
                typeParams[i] = typeParams[i].Trim();
                // Turns "T :" into "T:" across the whole line, so that the "where T:" search below
                // also finds constraints written with a space before the colon.
                line = _g2622._g2669(line, (typeParams[i] + " :"), (typeParams[i] + ":"), false, false, true);
                string whereClause = ("where " + typeParams[i] + ":");
                int whereIndex = _g2622._g2675(line, whereClause, 0, false, true);
                string typeParamText;
                if (whereIndex > -1)
                {
                    // The constraint text starts just after the first colon that follows this
                    // where clause.
                    int colonIndex = line.IndexOf(':', whereIndex);
                    string constraint;
                    // The next "where " after the colon ends this constraint. With "where T: class
                    // where U: new()", T gets " class " and U's clause is left for its own
                    // iteration. With no later clause, the constraint runs to the end of the line.
                    int nextWhereIndex = _g2622.Copyright_LorriVik_g2676(line, "where ", colonIndex, true);
                    if (nextWhereIndex == -1)
                    {
                        constraint = line.Substring(colonIndex + 1);
                    }

                    else
                    {
                        constraint = line.Substring((colonIndex + 1), (nextWhereIndex - colonIndex - 1));
                    }

                    // Deletes the whole "where T:..." run so later iterations search a shorter
                    // line. ofIndex is reused at the end, which relies on the removed text lying
                    // after the parameter list.
                    line = line.Remove(whereIndex, (whereClause.Length + constraint.Length));
                    // A constraint with several comma-separated parts, such as "class, new()",
                    // becomes "{class, new()}" and is not recorded in the dictionary. Only single
                    // constraints are recorded.
                    if (_g2622._g2672(constraint, ',', false).Length > 1)
                    {
                        constraint = ("{" + constraint.Trim() + "}");
                    }

                    else
                    {
                        constraint = constraint.Trim();
                        if (constraints != null && !constraints.ContainsKey(typeParams[i]))
                        {
                            constraints.Add(typeParams[i], constraint);
                        }
                    }

                    // These two replacements strip a trailing "()" from the _g3437 keywords, so a
                    // constraint ending in one of them followed by "()" keeps the bare keyword.
                    constraint = _g2622._g2669(constraint, (_g3437._g3525 + "()"), _g3437.Copyright_LorriVik_g906, true, false, true);
                    constraint = _g2622._g2669(constraint, (_g3437.Copyright_LorriVik_g906 + "()"), _g3437.Copyright_LorriVik_g906, true, false, true);
                    typeParamText = (typeParams[i] + " " + _g3437._g3442 + " " + constraint.Trim());
                }

                else
                {
                    // A parameter with no where clause is copied unchanged.
                    typeParamText = typeParams[i];
                }

                // The first parameter gets the "Of " prefix back, so result has the same shape as
                // the original list text, for example "Of T <sep> class, U".
                if (i == 0)
                {
                    result = ("Of " + typeParamText);
                }

                else
                {
                    result = (result + ", " + typeParamText);
                }
            }

            // These mappings run only on the rebuilt list, not on the rest of the line.
            result = _g2622._g2669(result, _g877._g884, _g3437._g884, true, false, true);
            result = _g2622._g2669(result, _g877._g922, _g3437._g3528, true, false, true);
            // Replacement starts one past ofIndex, just after "(", and covers listLength
            // characters, so the original parentheses stay around the new list.
            line = _g2600._g2602(line, ofIndex + 1, listLength, result);
            // Removing where clauses can leave trailing whitespace at the end of the line.
            line = line.TrimEnd(System.Array.Empty<char>());
        }
    }

    /// <summary>
    /// Adds or translates an access modifier. The branch depends on _g681._g715 for the line. In
    /// the false branch with addModifier unset, the line stays unchanged.
    /// </summary>
    public static void _g3973(ref string line, bool useAlternateModifier, bool addModifier)
    {
        if (!Copyright_LorriVik_g681._g715(line))
        {
            if (addModifier)
            {
                // When the _g1068._g1074 flag is set and the line contains "partial", no modifier
                // is added.
                if (_g1068._g1074(Copyright_LorriVik_g3891._g3752._g2519) && _g2622.Copyright_LorriVik_g2676(line, "partial", 0, true) > -1)
                {
                    return;
                }

                if (useAlternateModifier)
                {
                    // The result keeps the line's original leading whitespace from _g2622._g2644,
                    // then the chosen _g3437 modifier, a space and the trimmed text.
                    line = ((_g2622._g2644(line) + _g3437._g3488) + " " + line.Trim());
                }

                else
                {
                    line = ((_g2622._g2644(line) + _g3437._g913) + " " + line.Trim());
                }

                return;
            }
        }

        else
        {
            // The two-word _g877 combination is translated as a unit and the method returns, so
            // the single-word replacements below cannot map its parts one at a time.
            if (_g2622.Copyright_LorriVik_g2676(line, (_g877._g913 + " " + _g877._g914), 0, true) > -1)
            {
                line = _g2622._g2670(line, (_g877._g913 + " " + _g877._g914), (_g3437._g913 + " " + _g3437._g914), false, true);
                return;
            }

            // Each remaining _g877 modifier word is mapped to its _g3437 counterpart. Note that
            // _g904 maps to _g3488, not to a same-named member.
            line = _g2622._g2670(line, _g877._g915, _g3437._g915, false, true);
            line = _g2622._g2670(line, _g877._g914, _g3437._g914, false, true);
            line = _g2622._g2670(line, _g877._g904, _g3437._g3488, false, true);
            line = _g2622._g2670(line, _g877._g913, _g3437._g913, false, true);
        }
    }

    /// <summary>
    /// Replaces the keyword span found by _g3834._g3840 with _g3437._g3525, then maps four _g877
    /// words to _g3437 words. If the third mapped keyword is present, it is moved behind any of
    /// three modifier keywords.
    /// </summary>
    private static void _g3974(ref string line)
    {
        int position;
        if (_g3834._g3840(line, out position))
        {
            // The span replaced here has the length of the _g3437 keyword, starting at the
            // position reported by _g3834._g3840.
            line = _g2600._g2602(line, position, _g3437.Copyright_LorriVik_g906.Length, _g3437._g3525);
        }

        line = _g2622._g2670(line, _g877._g933, _g3437._g3515, false, true);
        line = _g2622._g2670(line, _g877._g919, _g3437._g3510, false, true);
        line = _g2622._g2670(line, _g877.Copyright_LorriVik_g911, _g3437.Copyright_LorriVik_g3516, false, true);
        line = _g2622._g2670(line, _g877._g878, _g3437._g3503, false, true);
        // After this block, each of the three modifier keywords comes before the mapped keyword
        // ("K M" becomes "M K"). Each swap only fires when the two words are adjacent and
        // separated by a single space.
        if (_g2622.Copyright_LorriVik_g2676(line, _g3437.Copyright_LorriVik_g3516, 0, true) > -1)
        {
            line = _g2622._g2669(line, (_g3437.Copyright_LorriVik_g3516 + " " + _g3437._g915), (_g3437._g915 + " " + _g3437.Copyright_LorriVik_g3516), false, false, true);
            line = _g2622._g2669(line, (_g3437.Copyright_LorriVik_g3516 + " " + _g3437._g913), (_g3437._g913 + " " + _g3437.Copyright_LorriVik_g3516), false, false, true);
            line = _g2622._g2669(line, (_g3437.Copyright_LorriVik_g3516 + " " + _g3437._g3488), (_g3437._g3488 + " " + _g3437.Copyright_LorriVik_g3516), false, false, true);
        }
    }

    /// <summary>
    /// Handles a using directive in one of three forms: alias (any '='), static ("using static ")
    /// or plain. skip asks the caller to drop the line. target is the namespace or type text. extra
    /// is always set to empty.
    /// </summary>
    public static void _g3975(ref string line, System.Collections.Generic.Dictionary<string, string> aliases, System.Collections.Generic.Dictionary<string, string> interfaceAliases, out bool skip, out string target, out string extra)
    {
        skip = false;
        extra = "";
        // The first '=' splits the alias name from its target, so any '=' in the line makes it the
        // alias form.
        int equalsIndex = line.IndexOf('=');
        bool isAlias = equalsIndex > -1;
        bool isStatic = _g2622._g2652(line, 0, "using static ", true, true, true);
        bool isRedundant, secondFlag, isNeeded;
        string resolved;
        if (isAlias)
        {
            // Target is the text after '=', trimmed, with trailing semicolons removed: "using A =
            // B;" gives "B".
            target = line.Substring((equalsIndex + 1)).Trim().TrimEnd(new char[] {
                ';'});
            // Alias targets ending in ']' or containing '(' are only recorded in aliases, and the
            // line is skipped without the redundancy check.
            if (_g2600._g2605(target, ']') || _g2600._g2604(target, '('))
            {
                string aliasTarget = line.Substring((equalsIndex + 1)).Trim().TrimEnd(new char[] {
                    ';'});
                // The alias name is the text before '=', with the length of _g877._g930 plus one
                // character (the keyword and its space) skipped, then trimmed.
                string aliasName = line.Substring(0, equalsIndex).Trim().Substring((_g877._g930.Length + 1)).Trim();
                if (!aliases.ContainsKey(aliasName))
                {
                    aliases.Add(aliasName, aliasTarget);
                }

                skip = true;
                return;
            }
        }

        else if (isStatic)
        {
            // Trailing ';' is removed, then leading whitespace, then the "using static " prefix: "
            // using static System.Math;" gives "System.Math".
            target = line.TrimEnd(new char[] {
                ';'}).TrimStart(System.Array.Empty<char>()).Substring("using static ".Length).TrimEnd(System.Array.Empty<char>());
        }

        else
        {
            target = line.TrimEnd(new char[] {
                ';'}).TrimStart(System.Array.Empty<char>()).Substring("using ".Length).TrimEnd(System.Array.Empty<char>());
        }

        // Only isRedundant and isNeeded from _g792._g804 decide anything in this method.
        _g792._g804(target, isAlias, out isRedundant, out secondFlag, out isNeeded, out resolved);
        // A directive that is redundant and not needed is dropped. The non-short-circuit &
        // evaluates both sides but gives the same result as && here.
        if (!isNeeded & isRedundant)
        {
            skip = true;
            return;
        }

        if (isAlias)
        {
            string aliasTarget = line.Substring((equalsIndex + 1)).Trim().TrimEnd(new char[] {
                ';'});
            string aliasName = line.Substring(0, equalsIndex).Trim().Substring((_g877._g930.Length + 1)).Trim();
            bool isGeneric;
            string typeArgs;
            // The target is split into a type name and type arguments. The argument count is
            // passed so the _g248 lookup can match by name and arity.
            string typeName = _g3602._g3647(aliasTarget, out isGeneric, out typeArgs);
            int typeArgCount = Copyright_LorriVik_g2156._g2165(typeArgs);
            if (Copyright_LorriVik_g681._g248(typeName, typeArgCount))
            {
                // An alias of an interface is reported, rewritten through _g350, and recorded in
                // interfaceAliases. The early return skips the keyword replacement below.
                _g2297._g2320(_g592.VBDoesNotAllowAliasingInterfaces);
                line = _g350.Copyright_LorriVik_g361(line);
                if (!interfaceAliases.ContainsKey(aliasName))
                {
                    interfaceAliases.Add(aliasName, aliasTarget);
                }

                return;
            }

            // When an alias name repeats, the first target wins.
            if (!aliases.ContainsKey(aliasName))
            {
                aliases.Add(aliasName, aliasTarget);
            }
        }

        // In the static form, the keyword pair is replaced as a whole by the single _g3437
        // keyword. In the other forms, only the first word is replaced.
        if (isStatic)
        {
            line = _g2622._g2670(line, (_g877._g930 + " " + _g877.Copyright_LorriVik_g921), _g3437.Copyright_LorriVik_g3491, false, true);
        }

        else
        {
            line = _g2622._g2670(line, _g877._g930, _g3437.Copyright_LorriVik_g3491, false, true);
        }
    }

    /// <summary>
    /// Turns a for header into separate declaration lines, appended to declarations, plus a loop
    /// line holding only the condition. The iterator parts are returned as statements for the
    /// caller to place.
    /// </summary>
    public static void Copyright_LorriVik_g3976(ref string line, System.Text.StringBuilder declarations, _g4075._g4077 context, out string iteratorStatements)
    {
        string initializers, condition, iterators;
        _g817._g829(line, out initializers, out condition, out iterators);
        string indent = _g2622._g2644(line);
        if (initializers.Length > 0)
        {
            string declarationText = "";
            string typeName = "";
            // "int i = 0, j = 10" splits into "int i = 0" and " j = 10". The type read from the
            // first part ("int") is then applied to every later part.
            string[] parts = _g2622._g2672(initializers, ',', false);
            for (int index = 0; index < parts.Length; index++)
            {
                string name, type, value;
                _g817._g830(parts[index], index == 0, out name, out type, out value);
                if (index == 0 && type.Length > 0)
                {
                    typeName = type;
                }

                // A name already known to _g4237._g3752._g2743 gets a plain assignment "name =
                // value;" instead of a new declaration. This only happens when the first part gave
                // a type.
                if (typeName.Length > 0 && _g4237._g3752._g2743(name))
                {
                    declarationText = ((declarationText + "\r\n" + indent) + name + " = " + value + ";");
                }

                else
                {
                    if (typeName.Length > 0)
                    {
                        string baseType, typeArgs;
                        // Any "(Of ..." suffix is split off so that only the base name goes
                        // through _g4305._g4318. The arguments are passed to _g4257 separately.
                        int ofIndex = _g2600.Copyright_LorriVik_g2611(typeName, "(Of ");
                        if (ofIndex > -1)
                        {
                            typeArgs = typeName.Substring(ofIndex);
                            baseType = typeName.Substring(0, ofIndex).TrimEnd(System.Array.Empty<char>());
                        }

                        else
                        {
                            typeArgs = "";
                            baseType = typeName;
                        }

                        string convertedType = _g4305._g4318(baseType);
                        // The variable is registered at the depth given by the current count of
                        // context._g4080.
                        _g4237._g3752._g4257(name, false, convertedType, context._g4080.Count, false, typeArgs, "", true, "", false, false);
                    }

                    if (typeName.Length > 0 && index > 0)
                    {
                        // Parts after the first get the shared type prefixed, so " j = 10" becomes
                        // "int j = 10". Untyped parts are written as they stand.
                        declarationText = ((declarationText + "\r\n" + indent) + typeName + " " + parts[index].Trim());
                    }

                    else
                    {
                        declarationText = ((declarationText + "\r\n" + indent) + parts[index].Trim());
                    }
                }
            }

            // The whole block goes through _g4075._g4103 once and is appended after a newline.
            // Nothing is appended when there are no initializers.
            declarations.Append(("\r\n" + _g4075._g4103(declarationText, true, null, false)));
        }

        iteratorStatements = "";
        if (iterators.Length > 0)
        {
            foreach (string iterator in _g2622._g2672(iterators, ',', false))
            {
                string trimmed = iterator.Trim();
                // Each iterator gets its own line with the indent and the _g3400._g3412 prefix.
                // "i++, j--" yields two lines.
                iteratorStatements = iteratorStatements + "\r\n" + indent + _g3400._g3412 + _g4075._g4103(trimmed, true, null, false);
            }
        }

        // An empty condition, as in "for (;;)", becomes the literal " True", so the loop header
        // always has a condition.
        if (condition.Length == 0)
        {
            line = (indent + _g3437._g3454 + " True");
        }

        else
        {
            line = (indent + _g3437._g3454 + " " + condition);
        }
    }

    /// <summary>
    /// Tries to turn a for header into a single counted-loop line (keyword, variable, optional
    /// type, start, end, optional step). Each unsupported shape sets cannotConvert and returns,
    /// leaving line unchanged.
    /// </summary>
    public static void _g3977(ref string line, System.Collections.Generic.List<string> names, int position, int depth, bool checkLimit, out string loopVariable, out bool cannotConvert, out string renamedVariable)
    {
        loopVariable = "";
        cannotConvert = false;
        renamedVariable = "";
        string initializer, condition, iterator;
        _g817._g829(line, out initializer, out condition, out iterator);
        if (initializer.Length == 0)
        {
            cannotConvert = true;
            return;
        }

        char[] comparisonChars = new char[] {
            '<',
            '>'
        };
        char[] logicalChars = new char[] {
            '&',
            '|',
            '^'
        };
        // The condition must contain '<' or '>' and none of '&', '|' or '^'. "i < n && ok" is
        // rejected, and so is "i != n".
        if (condition.Length == 0 || condition.IndexOfAny(logicalChars) > -1 || condition.IndexOfAny(comparisonChars) == -1)
        {
            cannotConvert = true;
            return;
        }

        string typeName, startValue;
        bool ascending;
        string endValue, step, compactIterator, result;
        // The bound right of the first operator found, checked in the order "<=", "<", ">=", ">",
        // is passed with names and position to the _g3602 check. A true result rejects the loop.
        if (checkLimit)
        {
            string limit = "";
            // "<=" is searched before "<" so that "i <= n" yields "n" rather than "= n". The same
            // ordering applies to ">=" and ">".
            int operatorIndex = _g2622._g2675(condition, "<=", 0, false, true);
            if (operatorIndex > -1)
            {
                limit = condition.Substring((operatorIndex + 2)).Trim();
            }

            else
            {
                operatorIndex = _g2622._g2675(condition, '<', 0);
                if (operatorIndex > -1)
                {
                    limit = condition.Substring((operatorIndex + 1)).Trim();
                }

                else
                {
                    operatorIndex = _g2622._g2675(condition, ">=", 0, false, true);
                    if (operatorIndex > -1)
                    {
                        limit = condition.Substring((operatorIndex + 2)).Trim();
                    }

                    else
                    {
                        operatorIndex = _g2622._g2675(condition, '>', 0);
                        if (operatorIndex > -1)
                        {
                            limit = condition.Substring((operatorIndex + 1)).Trim();
                        }
                    }
                }
            }

            if (limit.Length > 0 && _g3602.Copyright_LorriVik_g3626(names, limit, position))
            {
                cannotConvert = true;
                return;
            }
        }

        // Only one declarator with one '=' is allowed. Both "int i = 0, j = 0" and "i = j = 0" are
        // rejected.
        if (_g2622._g2672(initializer, ',', false).Length > 1 || _g2622._g2689(initializer, '=') > 1)
        {
            cannotConvert = true;
            return;
        }

        // A bare declaration such as "int i" has no start value to count from.
        if (initializer.IndexOf('=') == -1)
        {
            cannotConvert = true;
            return;
        }

        _g817._g830(initializer, true, out loopVariable, out typeName, out startValue);
        // A loop variable whose type _g3109._g3184 classifies as Date is rejected.
        if (_g3109._g3184(typeName) == _g444.Date)
        {
            cannotConvert = true;
            return;
        }

        ascending = true;
        endValue = "";
        // The condition must start with the loop variable followed by '<' or '>'. A reversed
        // comparison such as "n > i" falls to the final else and is rejected.
        if (_g2622._g2652(condition, 0, (loopVariable + " <"), false, true, true) || _g2622._g2652(condition, 0, (loopVariable + "<"), false, true, true))
        {
            ascending = true;
            int lessIndex = condition.IndexOf('<');
            // An inclusive bound is used as written: "i <= 10" gives "10". A strict bound such as
            // "i < 10" goes through _g2372._g2410 instead, and '>' uses the matching _g2372
            // helper.
            if (condition[(lessIndex + 1)] == '=')
            {
                endValue = condition.Substring((lessIndex + 2)).Trim();
            }

            else
            {
                endValue = _g2372._g2410(condition.Substring((lessIndex + 1)).Trim());
            }
        }

        else if (_g2622._g2652(condition, 0, (loopVariable + " >"), false, true, true) || _g2622._g2652(condition, 0, (loopVariable + ">"), false, true, true))
        {
            ascending = false;
            int greaterIndex = condition.IndexOf('>');
            if (condition[(greaterIndex + 1)] == '=')
            {
                endValue = condition.Substring((greaterIndex + 2)).Trim();
            }

            else
            {
                endValue = _g2372.Copyright_LorriVik_g2411(condition.Substring((greaterIndex + 1)).Trim());
            }
        }

        else
        {
            cannotConvert = true;
            return;
        }

        step = "";
        // The compact form is compared against space-free patterns such as "i+=1". The original
        // iterator text is kept for extracting the step.
        compactIterator = _g2600.Copyright_LorriVik_g2601(iterator);
        if (iterator.Length == 0)
        {
            cannotConvert = true;
            return;
        }

        if (_g2622._g2672(iterator, ',', false).Length > 1)
        {
            cannotConvert = true;
            return;
        }

        // Unit steps must match the direction: ascending accepts i++, ++i, i=i+1 and i+=1, and
        // descending accepts the mirror forms. "i < 10" with "i--" matches neither branch and is
        // rejected.
        if (ascending && (compactIterator == (loopVariable + "++") || compactIterator == ("++" + loopVariable) || compactIterator == (loopVariable + "=" + loopVariable + "+1") || compactIterator == (loopVariable + "+=1")))
        {
            step = "+1";
        }

        else if (!ascending && (compactIterator == (loopVariable + "--") || compactIterator == ("--" + loopVariable) || compactIterator == (loopVariable + "=" + loopVariable + "-1") || compactIterator == (loopVariable + "-=1")))
        {
            step = "-1";
        }

        else if (ascending && _g2622._g2652(compactIterator, 0, (loopVariable + "+="), false, true, true))
        {
            // A general "i += 2" gives step "2", cut from the original text after "+=".
            int plusAssignIndex = _g2600.Copyright_LorriVik_g2611(iterator, "+=");
            step = iterator.Substring((plusAssignIndex + 2)).Trim();
        }

        else if (ascending && _g2622._g2652(compactIterator, 0, (loopVariable + "=" + loopVariable + "+"), false, true, true))
        {
            // In "i = i + 2", the first '+' is the operator, because a variable name holds no '+'.
            // The step is "2".
            int plusIndex = iterator.IndexOf('+');
            step = iterator.Substring((plusIndex + 1)).Trim();
        }

        else if (!ascending && _g2622._g2652(compactIterator, 0, (loopVariable + "-="), false, true, true))
        {
            int minusAssignIndex = _g2600.Copyright_LorriVik_g2611(iterator, "-=");
            // Descending steps are negated: "i -= 3" gives "-3", and "i = i - 3" also gives "-3".
            step = ("-" + iterator.Substring((minusAssignIndex + 2)).Trim());
        }

        else if (!ascending && _g2622._g2652(compactIterator, 0, (loopVariable + "=" + loopVariable + "-"), false, true, true))
        {
            int minusIndex = iterator.IndexOf('-');
            step = ("-" + iterator.Substring((minusIndex + 1)).Trim());
        }

        else
        {
            cannotConvert = true;
            return;
        }

        // A negative step is rejected when _g3109._g3179 is true for the type name.
        if (_g2600._g2604(step, '-') && _g3109._g3179(typeName))
        {
            cannotConvert = true;
            return;
        }

        if (typeName.Length > 0)
        {
            // Square brackets become parentheses before the type is split into base name, type
            // arguments and array suffix.
            typeName = typeName.Replace('[', '(').Replace(']', ')');
            string baseName, typeArgs, arraySuffix;
            _g2793._g2832(typeName, out baseName, out typeArgs, out arraySuffix);
            string convertedType = _g4305._g4318(baseName);
            // Only a variable not yet known is registered, at depth + 1. If registration returns a
            // non-empty _g4147, that name is reported as renamedVariable.
            if (!_g4237._g3752._g2743(loopVariable))
            {
                Copyright_LorriVik_g4181 variableInfo = _g4237._g3752._g4257(loopVariable, false, convertedType, (depth + 1), false, typeArgs, arraySuffix, true, "", false, false);
                if (variableInfo != null && variableInfo._g4147.Length > 0)
                {
                    renamedVariable = variableInfo._g4147;
                }
            }

            // "for (int i = 0; i <= 9; i++)" gives "_g897 i _g3442 <converted int> = 0 _g3532 9".
            // The step is omitted because it is "+1".
            result = (_g3437._g897 + " " + loopVariable + " " + _g3437._g3442 + " " + convertedType + typeArgs + arraySuffix + " = " + startValue + " " + _g3437._g3532 + " " + endValue);
        }

        else
        {
            result = (_g3437._g897 + " " + loopVariable + " = " + startValue + " " + _g3437._g3532 + " " + endValue);
        }

        // "+1" needs no clause. Any other step, such as "-1" or "2", is appended after
        // _g3437._g3527.
        if (step != "+1")
        {
            result = (result + " " + _g3437._g3527 + " " + step);
        }

        line = (_g2622._g2644(line) + result);
    }

    /// <summary>
    /// Finds each _g3437 keyword followed by an opening brace and rewrites the braced initializer
    /// after it. Member assignments get a With form, plain item lists a From form, and anonymous
    /// objects get Key members.
    /// </summary>
    public static void _g3978(ref string line)
    {
        int newIndex = -1;
        // Each search restarts one past the previous hit, so every occurrence is visited once even
        // as inserted text lengthens the line.
        while ((newIndex = _g2622.Copyright_LorriVik_g2676(line, _g3437.Copyright_LorriVik_g906, (newIndex + 1), true)) > -1)
        {
            // When App._g58 is set, the method stops at once and keeps the edits made so far.
            if (App._g58)
            {
                return;
            }

            int openIndex = _g2793._g2823(line, newIndex);
            if (openIndex != -1)
            {
                bool isAnonymous = false;
                int typeStart = (newIndex + _g877.Copyright_LorriVik_g906.Length);
                string genericPart = "";
                string typeName = "";
                string typeArgs = "";
                bool skipInitializer = false;
                string typeText = line.Substring(typeStart, (openIndex - typeStart)).Trim();
                bool useWith = false;
                // Type text that is exactly "With" leaves this occurrence untouched.
                if (!(typeText == "With"))
                {
                    // "List(Of Integer)" gives typeName "List", genericPart "(Of Integer)" and
                    // typeArgs "Integer". A ')' with no '(' skips the occurrence.
                    if (_g2600._g2605(typeText, ')'))
                    {
                        int parenIndex = typeText.IndexOf('(');
                        if (parenIndex <= -1)
                        {
                            continue;
                        }

                        if (_g2622._g2652(typeText, parenIndex, "(Of ", false, true, true))
                        {
                            int closeIndex = _g399._g407(typeText, parenIndex);
                            if (closeIndex > -1)
                            {
                                genericPart = typeText.Substring(parenIndex, (1 + closeIndex - parenIndex));
                                int argsEnd = (closeIndex - 1);
                                int argsStart = (parenIndex + "(Of ".Length);
                                typeArgs = typeText.Substring(argsStart, (1 + argsEnd - argsStart)).Trim();
                            }
                        }

                        typeName = typeText.Substring(0, parenIndex).Trim();
                        // An occurrence whose type name fails _g2192._g2197 is skipped.
                        if (!_g2192._g2197(typeName))
                        {
                            continue;
                        }

                        if (App.Copyright_LorriVik_g6)
                        {
                            _g342._g345(typeName);
                        }

                        // _g4305._g4319 decides whether to leave the initializer alone, but only
                        // for non-generic types. Generic types are always processed.
                        if (typeArgs.Length == 0)
                        {
                            skipInitializer = _g4305._g4319(typeName);
                        }
                    }

                    else if (typeText.Length == 0)
                    {
                        // Empty type text means an anonymous object. Its members get "Key"
                        // prefixes, and the With form is forced.
                        isAnonymous = true;
                        useWith = true;
                    }

                    else
                    {
                        if (!_g2192._g2197(typeText))
                        {
                            continue;
                        }

                        skipInitializer = _g4305._g4319(typeText);
                        if (App.Copyright_LorriVik_g6)
                        {
                            _g342._g345(typeText);
                        }
                    }

                    if (!skipInitializer)
                    {
                        int closeBrace = _g399._g407(line, openIndex);
                        if (closeBrace > -1)
                        {
                            string initializerText;
                            System.Collections.Generic.List<string> typeArgList;
                            // With one type argument, _g639._g675 gets that argument and ListType.
                            // With two, it gets the second argument and DictionaryType. Any other
                            // count skips the call. The call may move closeBrace, which is why
                            // closeBrace is passed by ref.
                            if (genericPart.Length > 0)
                            {
                                typeArgList = Copyright_LorriVik_g2156._g2164(genericPart);
                                if (typeArgList.Count == 1)
                                {
                                    _g639._g675(ref line, typeArgList[0], Copyright_LorriVik_g441.ListType, openIndex, ref closeBrace);
                                }

                                else if (typeArgList.Count == 2)
                                {
                                    _g639._g675(ref line, typeArgList[1], Copyright_LorriVik_g441.DictionaryType, openIndex, ref closeBrace);
                                }
                            }

                            initializerText = _g399._g404(line, openIndex, closeBrace);
                            // Empty braces are removed together with their contents, and the loop
                            // continues without inserting With or From.
                            if (initializerText.Trim().Length == 0)
                            {
                                line = line.Remove(openIndex, (1 + closeBrace - openIndex));
                                continue;
                            }

                            string newInitializer = "";
                            string[] items = _g2622._g2672(initializerText.Trim(), ',', false);
                            for (int k = 0; k < items.Length; k++)
                            {
                                int equalsIndex = _g2622._g2675(items[k], '=', 0);
                                // An item counts as a member assignment only when its first '=' is
                                // not inside curly braces. Any such item switches the whole
                                // initializer to the With form.
                                if (equalsIndex > -1 && !_g399._g418(items[k], equalsIndex, _g397.Curly))
                                {
                                    useWith = true;
                                    string memberName = _g2192._g2202(items[k], 0);
                                    // "Name = x" becomes ".Name = x", or "Key .Name = x" for an
                                    // anonymous object.
                                    if (_g2600.Copyright_LorriVik_g2606(_g2600.Copyright_LorriVik_g2601(items[k]), (memberName + "=")))
                                    {
                                        if (isAnonymous)
                                        {
                                            items[k] = ("Key ." + items[k].Trim());
                                        }

                                        else
                                        {
                                            items[k] = ("." + items[k].Trim());
                                            // For a braced value such as ".Items = {...}", the
                                            // member type is looked up first in _g4237, then in
                                            // the second table. If found, "New <type> " is
                                            // inserted before '{'.
                                            if (typeName.Length > 0 && _g2600.Copyright_LorriVik_g2606(_g2600.Copyright_LorriVik_g2601(items[k]), ("." + memberName + "={")))
                                            {
                                                string memberType;
                                                if (_g4237._g3752._g154(memberName, typeName, out memberType) || Copyright_LorriVik_g3751._g3752._g154(memberName, typeName, out memberType))
                                                {
                                                    int braceIndex = items[k].IndexOf('{');
                                                    items[k] = items[k].Insert(braceIndex, ("New " + memberType + " "));
                                                }
                                            }
                                        }
                                    }

                                    // For every item but the last, when the word before the final
                                    // word is "select", the value is parenthesized: "A = from x in
                                    // xs select x" becomes "A = (from x in xs select x)".
                                    if (k < (items.Length - 1))
                                    {
                                        string lastWord = _g2192._g2199(items[k], -1);
                                        if (lastWord.Length > 0)
                                        {
                                            int wordIndex = _g2600._g2613(items[k], lastWord);
                                            if (_g2192._g2199(items[k].Substring(0, wordIndex), -1) == "select")
                                            {
                                                equalsIndex = _g2622._g2675(items[k], '=', 0);
                                                items[k] = (items[k].Substring(0, equalsIndex) + " = (" + items[k].Substring((equalsIndex + 1)).TrimStart(System.Array.Empty<char>()) + ")");
                                            }
                                        }
                                    }
                                }

                                else if (isAnonymous)
                                {
                                    // An anonymous item without '=' that passes _g2197 gets the
                                    // Key prefix: "Name" becomes "Key Name".
                                    if (_g2192._g2197(items[k].Trim()))
                                    {
                                        items[k] = ("Key " + items[k].Trim());
                                    }
                                }

                                else if (typeArgs.Length > 0)
                                {
                                    items[k] = items[k].Trim();
                                }

                                if (k > 0)
                                {
                                    newInitializer = (newInitializer + ", ");
                                }

                                newInitializer = (newInitializer + items[k]);
                            }

                            if (newInitializer.Length > 0)
                            {
                                // Only the text between the braces is replaced, starting one past
                                // openIndex, so the braces themselves stay.
                                line = _g2600._g2602(line, openIndex + 1, initializerText.Length, newInitializer);
                            }

                            else
                            {
                                line = line.Remove(openIndex, (1 + closeBrace - openIndex));
                                continue;
                            }
                        }
                    }

                    // " With " is used when any member assignment was seen or the object is
                    // anonymous. Otherwise " From " is used, so "{1, 2}" after a list type becomes
                    // "From {1, 2}". Each insertion goes just before the brace.
                    if (useWith)
                    {
                        line = line.Insert(openIndex, " With ");
                        _g2622._g2678(ref line);
                    }

                    else
                    {
                        line = line.Insert(openIndex, " From ");
                        _g2622._g2678(ref line);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites an event declaration. It applies modifiers unless skipModifiers is set, drops "=
    /// Nothing", and moves the delegate type behind the name. It then builds an implements clause
    /// from an explicit qualifier or from matching events on the class's interfaces.
    /// </summary>
    public static void _g3979(ref string line, _g4075._g4077 context, bool skipModifiers, bool isCustomEvent)
    {
        if (isCustomEvent && _g639._g670(ref line))
        {
            _g2297._g2320(_g592.NoEquivalentToReadOnlyStructMembers);
        }

        string eventName;
        int equalsIndex, nameIndex;
        string explicitInterface;
        bool isExplicit;
        string delegateType;
        int spaceIndex;
        string implementsClause;
        if (!skipModifiers)
        {
            bool addModifier;
            // A modifier is added unless context is non-null and _g2505() returns an empty string.
            if (context != null && Copyright_LorriVik_g3891._g3752._g2505().Length == 0)
            {
                addModifier = false;
            }

            else
            {
                addModifier = true;
            }

            _g3973(ref line, false, addModifier);
        }

        line = _g2622._g2670(line, _g3437.Copyright_LorriVik_g906, _g3437._g3525, false, true);
        line = _g2622._g2670(line, (_g877._g878 + " "), "", false, true);
        line = _g2622._g2670(line, (_g877._g919 + " "), "", false, true);
        line = _g2622._g2670(line, (_g877._g933 + " "), "", false, true);
        // The keyword is mapped only when it occurs and the _g2653 check at -1 is false for it.
        if (_g2622.Copyright_LorriVik_g2676(line, _g877.Copyright_LorriVik_g921, 0, true) > -1 && !_g2622._g2653(line, -1, _g877.Copyright_LorriVik_g921, false, false, true))
        {
            line = _g2622._g2670(line, _g877.Copyright_LorriVik_g921, _g3437.Copyright_LorriVik_g3526, false, true);
        }

        line = _g2622._g2670(line, _g877.Copyright_LorriVik_g911, _g3437._g3525, false, true);
        eventName = Copyright_LorriVik_g681._g718(line);
        equalsIndex = _g2622._g2675(line, '=', 0);
        if (equalsIndex > -1)
        {
            nameIndex = _g2622._g2679(line, eventName, equalsIndex, true);
            // Only a "= Nothing" initializer is removed. Any other value is reported and left in
            // the line.
            if (_g2600._g2608(line, "= Nothing"))
            {
                line = line.Substring(0, equalsIndex).TrimEnd(System.Array.Empty<char>());
            }

            else
            {
                _g2297._g2320(_g592.CannotAssignToEventsInEventDeclaration);
            }
        }

        else
        {
            nameIndex = _g2622._g2679(line, eventName, -1, true);
        }

        // For an explicit qualifier, the text read by _g2192._g2199 replaces its occurrence in the
        // line with the bare event name, and nameIndex moves to it.
        isExplicit = _g2192._g2200(line, nameIndex);
        if (isExplicit)
        {
            explicitInterface = _g2192._g2199(line, (nameIndex + eventName.Length - 1));
            nameIndex = _g2622._g2679(line, explicitInterface, (nameIndex + eventName.Length - 1), true);
            line = _g2622._g2669(line, explicitInterface, eventName, false, false, true);
        }

        else
        {
            explicitInterface = "";
        }

        spaceIndex = _g2622._g2679(line, ' ', nameIndex);
        if (spaceIndex > -1)
        {
            delegateType = _g2793._g2855(line, spaceIndex, Copyright_LorriVik_g2791.None);
            // A delegate type that _g4299 flags is reported, but conversion continues.
            if (_g4237._g3752._g4299(delegateType, 0))
            {
                _g2297._g2320(_g592.EventWithNonVoidDelegateType);
            }

            if (isCustomEvent)
            {
                line = _g2622._g2669(line, "event", _g3437._g3450, false, false, true);
            }

            else
            {
                line = _g2622._g2669(line, "event", _g3437._g3477, false, false, true);
            }

            // "event EventHandler Changed" becomes "<keyword> Changed <_g3442> EventHandler".
            line = _g2622._g2669(line, (delegateType + " " + eventName), (eventName + " " + _g3437._g3442 + " " + delegateType), false, false, true);
        }

        else
        {
            delegateType = "";
        }

        if (isCustomEvent)
        {
            // The delegate type is stored for the custom event. context must be non-null on this
            // path.
            context._g4085 = delegateType;
        }

        if (isExplicit)
        {
            implementsClause = (" " + _g3437._g902 + " " + explicitInterface);
        }

        else if (context != null)
        {
            implementsClause = "";
            // Each interface of the current class is split into base name and arity. It is then
            // checked against three lookups in turn, and the first table that knows the interface
            // decides whether it declares this event.
            System.Collections.Generic.List<string> interfaces = Copyright_LorriVik_g3891._g3752._g2529;
            if (interfaces != null)
            {
                bool hasImplements = false;
                foreach (string interfaceName in interfaces)
                {
                    string baseName;
                    bool isGeneric;
                    string typeArgs;
                    baseName = _g3602._g3647(interfaceName, out isGeneric, out typeArgs);
                    int typeArgCount;
                    if (isGeneric)
                    {
                        typeArgCount = Copyright_LorriVik_g2156._g2165(typeArgs);
                        _g399._g404(typeArgs, 0).Substring("Of".Length + 1).Trim();
                    }

                    else
                    {
                        typeArgCount = 0;
                    }

                    string foundInterface = "";
                    bool found;
                    if (_g4237._g3752._g248(baseName, typeArgCount))
                    {
                        found = _g4237._g3752._g3845(baseName, eventName, typeArgCount, out foundInterface, false);
                    }

                    else if (Copyright_LorriVik_g3751._g3752._g153(baseName, typeArgCount))
                    {
                        found = Copyright_LorriVik_g3751._g3752._g3753(baseName, eventName, typeArgCount, out foundInterface, false);
                    }

                    else if (Copyright_LorriVik_g3751._g3752._g152(baseName, typeArgCount))
                    {
                        found = Copyright_LorriVik_g3751._g3752._g3754(baseName, eventName, typeArgCount, out foundInterface, false);
                    }

                    else
                    {
                        found = false;
                    }

                    // A match is skipped when _g4248 is true for this event and interface.
                    if (found && !_g4237._g3752._g4248(eventName, foundInterface))
                    {
                        string qualifiedName;
                        if (isGeneric)
                        {
                            qualifiedName = (_g2793._g2840(foundInterface) + typeArgs);
                            foundInterface = (foundInterface + typeArgs);
                        }

                        else
                        {
                            qualifiedName = _g2793._g2840(foundInterface);
                        }

                        // The text search on the clause built so far prevents listing the same
                        // interface event twice.
                        if (_g2600.Copyright_LorriVik_g2611(implementsClause, (qualifiedName + "." + eventName)) == -1)
                        {
                            // When the found name contains the interface name as declared, the
                            // declared spelling is used.
                            if (_g2600.Copyright_LorriVik_g2611(foundInterface, interfaceName) > -1)
                            {
                                foundInterface = interfaceName;
                            }

                            // The first match opens the clause with _g3437._g902. Later matches
                            // are appended after ", ".
                            if (hasImplements)
                            {
                                implementsClause = implementsClause + ", " + foundInterface + "." + eventName;
                            }

                            else
                            {
                                implementsClause = (" " + _g3437._g902 + " " + foundInterface + "." + eventName);
                                hasImplements = true;
                            }
                        }
                    }
                }
            }
        }

        else
        {
            implementsClause = "";
        }

        if (implementsClause.Length > 0)
        {
            line = (line + implementsClause);
        }
    }
}
