/*
 * Classifies one type, given its symbol name, type arguments and array suffix, into flags for
 * reference, numeric, integer, char, string, nullable, interface, delegate, enumerable and
 * indexable, and builds nested infos for array elements, dictionary values or indexer results.
 * AdjustConvertedExpression then uses those flags to rewrite the text of one expression span
 * inside a line of converted code, inserting text such as CInt(, DirectCast(..., Object),
 * .ToString(), .Equals(...) or System.Delegate.Combine. Chained indexes like a[i][j] are walked
 * through NextIndexedType, which moves to the nested info for each bracket. Every helper takes
 * start and end by reference and must shift them after each insertion, because later steps locate
 * the expression through them. The static creatingIndexerTypeInfo flag is shared by every instance
 * while an indexer info is built.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Immutable after construction apart from the nested infos and isEnumerable, which private helpers
/// called from the constructor fill in.
/// </summary>
internal sealed class ExpressionTypeInfo : Copyright_LorriVik_g2451
{
    /// <summary>
    /// Inserted in place of a binary '+' by MarkTempAddition when the operand test on the other
    /// side passes.
    /// </summary>
    public const string TempAdditionMarker = "InstantVBTempAddition";
    /// <summary>
    /// Inserted in place of "+=" by MarkTempAddition when the right-hand operand passes the same
    /// test.
    /// </summary>
    public const string TempAdditionEqualsMarker = "InstantVBTempAdditionEquals";

    /// <summary>
    /// Built from _g383, _g3245 and _g384 near the end of the constructor and applied on every pass
    /// of AdjustConvertedExpression, before any flag-specific rewrite.
    /// </summary>
    private readonly _g4228 expressionAdjuster;

    /// <summary>
    /// These flags are set once in the constructor and only read afterwards, where they select
    /// which rewrites AdjustConvertedExpression applies.
    /// </summary>
    private readonly bool isReferenceType;
    private readonly bool hasEqualityOperator;
    private readonly bool useEqualsForComparison;
    private readonly bool isInterface;
    private readonly bool needsTempAdditionMarker;
    private readonly bool appendToStringOnConcat;
    private readonly bool isString;
    private readonly bool isChar;
    private readonly bool isNumeric;
    private readonly bool isIntegerType;
    private readonly bool isNullable;
    /// <summary>
    /// Member names for which a property-style access (a name after '.' not followed by '(') gets
    /// _g3437._g3439 inserted before the expression; stays null when no lookup ran.
    /// </summary>
    private readonly System.Collections.Generic.HashSet<string> specialMemberNames;
    /// <summary>
    /// Info for the element type of an array; built only when an array suffix is given, with the
    /// same name and type arguments but no suffix.
    /// </summary>
    private ExpressionTypeInfo elementTypeInfo;
    /// <summary>
    /// Info for the type extracted from the type arguments of a dictionary-like generic type,
    /// returned by NextIndexedType for each '[...]' on it.
    /// </summary>
    private ExpressionTypeInfo dictionaryValueTypeInfo;
    /// <summary>
    /// Info for the type of the first entry of _g1147; built only for non-generic types whose
    /// indexer list is non-empty.
    /// </summary>
    private ExpressionTypeInfo indexerTypeInfo;
    /// <summary>
    /// Not readonly because CheckEnumerable, a method rather than the constructor, assigns it; once
    /// true it is never reset.
    /// </summary>
    private bool isEnumerable;
    public readonly bool IsDelegate;
    /// <summary>
    /// Static, so it is seen by every instance: while true, InitializeIndexedTypes in any nested
    /// constructor skips building another indexer info, which stops a type whose indexer returns
    /// the same type from recursing without end.
    /// </summary>
    private static bool creatingIndexerTypeInfo;

    /// <summary>
    /// Classification runs in a fixed order: type arguments and array suffix are stored, the lookup
    /// fills expr, ty and both type names, built-in types are detected, the reference-type chain
    /// runs, then member, indexer and enumerable lookups, and last the nested element or indexed
    /// infos.
    /// </summary>
    public ExpressionTypeInfo(string symbolName, string typeArguments, string arraySuffix, _g2184 context, bool lookupOption)
    {
        _g383 = symbolName;
        _g2460 = context;

        // The type arguments are normalized through _g3959._g3995 before _g254 is computed from
        // them; later lookups pass _g254 as the arity argument.
        if (typeArguments.Length > 0)
        {
            _g3245 = typeArguments;
            string s = _g3245;
            _g3959._g3995(ref s);
            _g3245 = s;
            _g254 = Copyright_LorriVik_g2156._g2165(_g3245);
        }

        // _g3243 is computed from the '(' characters of the suffix and is later compared with the
        // value r returned by the closing-bracket search in NextIndexedType.
        if (arraySuffix.Length > 0)
        {
            _g3244 = true;
            _g384 = arraySuffix;
            _g3243 = _g2622._g2689(_g384, '(');
        }

        // The lookup may leave expr and ty null and typeName or resolvedTypeName empty; every
        // branch below checks which of them came back.
        _g2455(lookupOption, out _g4165 expr, out _g320 ty, out string typeName, out string resolvedTypeName);

        _g585 exprSymbol = null;
        if (expr != null)
        {
            exprSymbol = expr._g325;
        }

        _g444 uot = _g444.None;

        // Built-in types are detected only when no expression symbol was found, using the declared
        // type name when there is one and the symbol name otherwise.
        if (expr == null)
        {
            if (typeName.Length > 0)
                uot = _g3109.Copyright_LorriVik_g3186(typeName);
            else
                uot = _g3109._g3184(_g383);

            if (uot != _g444.None)
            {
                isNumeric = _g3109._g3170(uot);
                isIntegerType = isNumeric && _g3109._g3179(uot);

                switch (uot)
                {
                    case _g444.Char:
                        isChar = true;
                        break;
                    case _g444.String:
                        isString = true;
                        break;
                    default:
                        break;
                }
            }
        }

        // A nullable is recognized only by the exact declared name "System.Nullable", and never
        // for types already classed as numeric, char or string.
        if (!isNumeric && !isChar && !isString)
        {
            if (typeName.Length > 0)
            {
                if (typeName == "System.Nullable")
                {
                    isNullable = true;
                }
            }
        }

        // Records a struct found by lookup so that appendToStringOnConcat can later be switched on
        // for it.
        bool isDotNetStruct = false;

        // First matching case wins: Object is a reference type, any other built-in type is a value
        // type, a nullable is a value type, then the looked-up type kind, then the expression
        // kind, and last a by-name check for interfaces and delegates.
        if (uot == _g444.Object)
        {
            isReferenceType = true;
        }
        else if (uot != _g444.None)
        {
            isReferenceType = false;
        }
        else if (isNullable)
        {
            isReferenceType = false;
        }
        else if (ty != null)
        {
            // Enum and struct kinds leave isReferenceType false, so only class, interface and
            // delegate kinds get the equality-operator lookup below.
            switch (ty._g324)
            {
                case _g445.ClassType:
                    isReferenceType = true;
                    break;
                case _g445.EnumType:
                    Copyright_LorriVik_g3246 = true;
                    break;
                case _g445.DotNetStructType:
                    isDotNetStruct = true;
                    break;
                case _g445.InterfaceType:
                    isInterface = true;
                    isReferenceType = true;
                    break;
                case _g445._g1033:
                    IsDelegate = true;
                    isReferenceType = true;
                    break;
            }

            // The equality-operator lookup prefers the declared type name and falls back to the
            // resolved name; with both empty hasEqualityOperator stays false.
            if (isReferenceType)
            {
                if (typeName.Length > 0)
                {
                    hasEqualityOperator = Copyright_LorriVik_g3751._g3752._g3760(typeName, _g254);
                }
                else if (resolvedTypeName.Length > 0)
                {
                    hasEqualityOperator = Copyright_LorriVik_g3751._g3752.Copyright_LorriVik_g3761(resolvedTypeName, _g254);
                }
            }
        }
        else if (expr != null)
        {
            switch (expr._g324)
            {
                case _g445.ClassType:
                    isReferenceType = true;
                    break;
                case _g445.EnumType:
                    Copyright_LorriVik_g3246 = true;
                    break;
                case _g445.DotNetStructType:
                    isDotNetStruct = true;
                    break;
                case _g445.InterfaceType:
                    isInterface = true;
                    isReferenceType = true;
                    break;
                case _g445._g1033:
                    IsDelegate = true;
                    isReferenceType = true;
                    break;
            }

            if (isReferenceType)
            {
                hasEqualityOperator = _g4237._g3752._g4298(expr._g2205);
            }
        }
        else
        {
            // With neither a type nor an expression found, only the interface and delegate checks
            // by name and arity run; other names stay non-reference.
            if (Copyright_LorriVik_g681._g248(_g383, _g254))
            {
                isInterface = true;
            }
            else if (_g4305._g243(_g383, _g254))
            {
                IsDelegate = true;
            }

            if (isInterface || IsDelegate)
            {
                isReferenceType = true;
                hasEqualityOperator = _g4237._g3752._g4298(_g383);
            }
        }

        // Created after classification so it exists for every instance, including enums, built-in
        // types and array element infos.
        expressionAdjuster = new _g4228(_g383, _g3245, _g384);

        // Enums only need .ToString() on concatenation; the full member, indexer and enumerable
        // lookups run only for types that are not built in, not delegates and not nullable.
        if (Copyright_LorriVik_g3246)
        {
            appendToStringOnConcat = true;
        }
        else if (!IsDelegate && !isNullable && uot == _g444.None)
        {
            needsTempAdditionMarker = _g4305._g4315(_g383);
            useEqualsForComparison = _g4305._g4317(_g383);
            appendToStringOnConcat = isDotNetStruct || _g4305.Copyright_LorriVik_g4316(_g383);

            if (typeName.Length > 0)
            {
                specialMemberNames = Copyright_LorriVik_g3751._g3752._g3758(typeName, _g254);
            }
            else if (resolvedTypeName.Length > 0)
            {
                specialMemberNames = Copyright_LorriVik_g3751._g3752._g3759(resolvedTypeName, _g254);
            }
            else if (expr == null)
            {
                specialMemberNames = Copyright_LorriVik_g3751._g3752._g3757(_g383, _g254);
            }

            // _g1147 is filled from the first available source: declared name, resolved name, then
            // the expression's type.
            if (typeName.Length > 0)
            {
                _g1147 = Copyright_LorriVik_g3751._g3752._g130(typeName, _g254);
            }
            else if (resolvedTypeName.Length > 0)
            {
                _g1147 = Copyright_LorriVik_g3751._g3752.Copyright_LorriVik_g131(resolvedTypeName, _g254);
            }
            else if (expr != null)
            {
                _g1147 = _g4237._g3752._g232(expr.Copyright_LorriVik_g326, _g254);
            }

            // A non-empty _g1147 makes the type indexable, and InitializeIndexedTypes later reads
            // its first entry.
            _g3247 = _g1147 != null && _g1147.Count > 0;

            // Checks the type itself first; the base-type walk below only runs when there is no
            // declared type name.
            CheckEnumerable(_g383, _g254, true, expr != null ? expr.Copyright_LorriVik_g326 : "", typeName, resolvedTypeName);

            if (typeName.Length == 0)
            {
                CheckBaseTypesForEnumerable(exprSymbol, _g383, _g254, expr != null);
            }
        }

        // The element info is built with an empty suffix, so its own constructor takes the else
        // branch and the recursion ends after one level.
        if (_g384.Length > 0)
        {
            elementTypeInfo = new ExpressionTypeInfo(_g383, _g3245, "", _g2460, lookupOption);
        }
        else
        {
            // Excludes built-in types, delegates, enums and nullables, none of which get
            // dictionary or indexer infos.
            if (uot == _g444.None && !IsDelegate && !Copyright_LorriVik_g3246 && !isNullable)
            {
                InitializeIndexedTypes(lookupOption);
            }
        }
    }

    /// <summary>
    /// Feeds CheckEnumerable with the symbol's name, its base structures or interfaces and, for
    /// names outside "System.", the entries of the _g141 lookups, so isEnumerable becomes true if
    /// any of them qualifies.
    /// </summary>
    private void CheckBaseTypesForEnumerable(_g585 symbol, string typeName, int arity, bool checkBaseTypes)
    {
        if (symbol != null)
        {
            string symStr = _g4305._g4318(symbol._g588);
            CheckEnumerable(symStr, symbol._g254, false, "", "", "");

            // Names starting with "System." are checked themselves but not expanded further.
            if (!_g2600.Copyright_LorriVik_g2606(symStr, "System."))
            {
                if (_g4237._g3752.Copyright_LorriVik_g2726(symbol._g588, symbol._g254, out _g4165 ex))
                {
                    // After the direct bases are checked, the walk recurses on the looked-up
                    // expression's own symbol with checkBaseTypes true, unless App._g58 is set,
                    // which stops it after this level.
                    var baseStructOrIntfSet = new HashSet<_g585>();
                    _g4237._g3752.Copyright_LorriVik_g2731(ex.Copyright_LorriVik_g326, ex._g254, baseStructOrIntfSet);

                    foreach (_g585 v in baseStructOrIntfSet)
                    {
                        symStr = _g4305._g4318(v._g588);
                        CheckEnumerable(symStr, v._g254, false, "", "", "");
                    }

                    if (App._g58)
                    {
                        return;
                    }

                    CheckBaseTypesForEnumerable(ex._g325, ex.Copyright_LorriVik_g326, ex._g254, true);
                }
                else
                {
                    HashSet<_g1149> varSet = Copyright_LorriVik_g3751._g3752.Copyright_LorriVik_g141(symbol._g588, symbol._g254);
                    if (varSet != null)
                    {
                        foreach (_g1149 v in varSet)
                        {
                            symStr = _g4305._g4318(v.Copyright_LorriVik_g326);
                            CheckEnumerable(symStr, v._g254, false, "", "", "");
                        }
                    }
                }
            }
        }

        // With checkBaseTypes true the bases come from name and arity; otherwise only the _g141
        // entries of a non-"System." name are checked.
        if (checkBaseTypes)
        {
            var baseStructOrIntfSet = new HashSet<_g585>();
            _g4237._g3752._g2730(typeName, arity, baseStructOrIntfSet);

            foreach (_g585 v in baseStructOrIntfSet)
            {
                var symStr = _g4305._g4318(v._g588);
                CheckEnumerable(symStr, v._g254, false, "", "", "");

                if (!_g2600.Copyright_LorriVik_g2606(symStr, "System."))
                {
                    HashSet<_g1149> varSet = Copyright_LorriVik_g3751._g3752.Copyright_LorriVik_g141(symStr, v._g254);
                    if (varSet != null)
                    {
                        foreach (_g1149 v2 in varSet)
                        {
                            var symStr2 = _g4305._g4318(v2.Copyright_LorriVik_g326);
                            CheckEnumerable(symStr2, v2._g254, false, "", "", "");
                        }
                    }
                }
            }
        }
        else if (!_g2600.Copyright_LorriVik_g2606(typeName, "System."))
        {
            HashSet<_g1149> varSet = Copyright_LorriVik_g3751._g3752.Copyright_LorriVik_g141(typeName, arity);
            if (varSet != null)
            {
                foreach (_g1149 v in varSet)
                {
                    var symStr = _g4305._g4318(v.Copyright_LorriVik_g326);
                    CheckEnumerable(symStr, v._g254, false, "", "", "");
                }
            }
        }
    }

    /// <summary>
    /// Does nothing once isEnumerable is true. For the own type it uses the first non-empty of the
    /// expression type, declared and resolved names, and only with all three empty accepts a bare
    /// "IEnumerable" of arity 0 or 1; base types instead pass any one of the listed tests.
    /// </summary>
    private void CheckEnumerable(string typeName, int arity, bool isOwnType = false, string exprTypeName = "", string declaredTypeName = "", string resolvedTypeName = "")
    {
        if (!isEnumerable)
        {
            if (isOwnType)
            {
                if (exprTypeName.Length > 0)
                {
                    isEnumerable = _g4237._g3752._g142(exprTypeName, arity, "IEnumerable");
                }
                else if (declaredTypeName.Length > 0)
                {
                    // Example: declared name "System.Collections.Generic.IEnumerable" with arity 1
                    // gives true; the same name with arity 0 needs the _g3755 lookup instead.
                    isEnumerable = arity == 1 && declaredTypeName == "System.Collections.Generic.IEnumerable" || arity == 0 && declaredTypeName == "System.Collections.IEnumerable" || Copyright_LorriVik_g3751._g3752._g3755(declaredTypeName);
                }
                else if (resolvedTypeName.Length > 0)
                {
                    isEnumerable = Copyright_LorriVik_g3751._g3752.Copyright_LorriVik_g3756(resolvedTypeName);
                }
                else if (arity < 2 && typeName == "IEnumerable")
                {
                    isEnumerable = true;
                }
            }
            else if (arity == 1 && typeName == "System.Collections.Generic.IEnumerable" || arity == 0 && typeName == "System.Collections.IEnumerable" || Copyright_LorriVik_g3751._g3752._g1043(typeName, arity) || _g4237._g3752._g142(typeName, arity, "IEnumerable") || arity < 2 && typeName == "IEnumerable")
            {
                isEnumerable = true;
            }
        }
    }

    /// <summary>
    /// True for strings, arrays, and types whose _g3247 was set by the indexer list or by
    /// InitializeIndexedTypes for dictionary-like types.
    /// </summary>
    public bool IsIndexable
    {
        get
        {
            return isString || _g3244 || _g3247;
        }
    }

    /// <summary>
    /// True only when a dictionary value info was built and that value type is an enum.
    /// </summary>
    public bool DictionaryValueIsEnum
    {
        get
        {
            return dictionaryValueTypeInfo != null && dictionaryValueTypeInfo.Copyright_LorriVik_g3246;
        }
    }

    /// <summary>
    /// Reports the indexer's result type; with nested true and an indexer info on that type as
    /// well, it reports the second level instead. The array suffix is always returned empty, and
    /// with no indexer info it returns false with empty strings.
    /// </summary>
    protected override bool _g2452(bool nested, out string typeName, out string typeArguments, out string arraySuffix)
    {
        if (indexerTypeInfo != null)
        {
            if (nested && indexerTypeInfo.indexerTypeInfo != null)
            {
                typeName = indexerTypeInfo.indexerTypeInfo._g383;
                typeArguments = indexerTypeInfo.indexerTypeInfo._g3245;
                arraySuffix = "";
            }
            else
            {
                typeName = indexerTypeInfo._g383;
                typeArguments = indexerTypeInfo._g3245;
                arraySuffix = "";
            }
            return true;
        }
        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        return false;
    }

    /// <summary>
    /// Generic types are tested for a dictionary-like shape and get dictionaryValueTypeInfo;
    /// non-generic types with an indexer list get indexerTypeInfo. Nested infos get a fresh _g2184
    /// context.
    /// </summary>
    private void InitializeIndexedTypes(bool lookupOption)
    {
        if (_g3245.Length > 0)
        {
            _g3242 = _g2793._g2813(_g383);
            if (_g3242)
            {
                // Type arguments matched by _g2600._g2608 against ".Enumerator", ".KeyCollection"
                // or ".ValueCollection" are not treated as dictionary-like.
                if (_g2600._g2608(_g3245, ".Enumerator") || _g2600._g2608(_g3245, ".KeyCollection") || _g2600._g2608(_g3245, ".ValueCollection"))
                {
                    _g3242 = false;
                    return;
                }

                // An empty extracted argument, or one containing '(', clears _g3242 and builds no
                // value info.
                string a = Copyright_LorriVik_g2156.Copyright_LorriVik_g2171(_g3245);
                if (a.Length == 0)
                {
                    _g3242 = false;
                    return;
                }

                if (_g2600._g2604(a, '('))
                {
                    _g3242 = false;
                    return;
                }

                _g3247 = true;

                // The extracted argument is split into name, type arguments and suffix, which
                // become the parameters of the nested constructor.
                _g2793._g2832(a, out string s1, out string s2, out string s3);
                dictionaryValueTypeInfo = new ExpressionTypeInfo(s1, s2, s3, new _g2184(), lookupOption);
            }
        }
        else if (_g3247 && !creatingIndexerTypeInfo)
        {
            if (_g1147 != null)
            {
                // Only the first entry of _g1147 is used as the indexer's result type.
                _g2793._g2832(_g1147[0]._g1127, out string s1, out string s2, out string s3);

                string s1simpleName = _g2793._g2840(s1);

                // Example: for a type named "Ns.Node" whose indexer returns "Node", the simple
                // name matches after the ".", so the flag is set and the nested Node info builds
                // no indexer info of its own.
                creatingIndexerTypeInfo = _g383 == s1simpleName || _g2600._g2608(_g383, "." + s1simpleName);

                // The finally resets the shared flag even when the nested constructor throws.
                try
                {
                    _g3569.Copyright_LorriVik_g3576(ref s2, ref s3);
                    var symStr = _g4305._g4318(s1);
                    indexerTypeInfo = new ExpressionTypeInfo(symStr, s2, s3, new _g2184(), lookupOption);
                }
                finally
                {
                    creatingIndexerTypeInfo = false;
                }
            }
        }
    }

    /// <summary>
    /// Reads the bracket group that starts at pos, appends it to text, moves pos past it and
    /// returns the info for the indexed result with its kind; returns null when pos is not at '['
    /// or no info applies.
    /// </summary>
    private ExpressionTypeInfo NextIndexedType(ref string code, ref string text, ref int pos, out _g3240 indexKind)
    {
        indexKind = _g3240.None;

        if (_g3244)
        {
            if (pos < code.Length && _g2622.Copyright_LorriVik_g2691(code, pos) == '[')
            {
                // Because the character at pos was just seen to be '[', this finds that same
                // position.
                int bracketLoc = code.IndexOf('[', pos);
                char ch = _g2622.Copyright_LorriVik_g2691(code, bracketLoc + 1);

                // "[]", "[," and "[[" right after the bracket are not taken as an element access.
                if (ch != ']' && ch != ',' && ch != '[')
                {
                    int closingBracketLoc = _g399.Copyright_LorriVik_g426(code, bracketLoc, _g3243, out int r);
                    if (closingBracketLoc > -1)
                    {
                        // pos moves past the bracket as soon as a closing bracket is found, even
                        // when r differs from _g3243 and null is returned.
                        pos = closingBracketLoc + 1;
                        if (r == _g3243)
                        {
                            text += code.Substring(bracketLoc, 1 + closingBracketLoc - bracketLoc);
                            if (elementTypeInfo != null)
                            {
                                indexKind = _g3240.ArrayObjectType;
                                return elementTypeInfo;
                            }
                            return null;
                        }
                    }
                }
            }
        }
        else if (_g3242)
        {
            // A dictionary-like type without a value info yields nothing, whatever follows.
            if (dictionaryValueTypeInfo == null)
            {
                return null;
            }

            if (pos < code.Length && _g2622.Copyright_LorriVik_g2691(code, pos) == '[')
            {
                int bracketLoc = code.IndexOf('[', pos);
                int closingBracketLoc = _g399._g407(code, bracketLoc);
                if (closingBracketLoc > -1)
                {
                    text += code.Substring(pos, 1 + closingBracketLoc - pos);
                    pos = closingBracketLoc + 1;
                    indexKind = _g3240._g2803;
                    return dictionaryValueTypeInfo;
                }
            }
        }
        else if (indexerTypeInfo != null)
        {
            if (pos < code.Length && _g2622.Copyright_LorriVik_g2691(code, pos) == '[')
            {
                int bracketLoc = code.IndexOf('[', pos);

                // An empty "[]" after an indexer type is not taken as an indexer access.
                if (_g2622.Copyright_LorriVik_g2691(code, bracketLoc + 1) != ']')
                {
                    int closingBracketLoc = _g399._g407(code, bracketLoc);
                    if (closingBracketLoc > -1)
                    {
                        text += code.Substring(pos, 1 + closingBracketLoc - pos);
                        pos = closingBracketLoc + 1;
                        indexKind = _g3240.NonGenericTypeWithIndexer;
                        return indexerTypeInfo;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Rewrites the expression at code[start..end) according to info, then follows any chained
    /// bracket indexes; on return start and end locate the expression text in the changed code.
    /// </summary>
    public static void AdjustConvertedExpression(ExpressionTypeInfo info, ref string code, ref int start, ref int end, _g4075._g4077 state, string contextText)
    {
        // When _g2793._g2827 finds parentheses around the span, start and end widen by one to
        // include them; the finally narrows them back, also on early return or break.
        bool parentheLocated = _g2793._g2827(code, start, end);
        if (parentheLocated)
        {
            end++;
            start--;
        }
        try
        {
            // text is captured once and only grows as NextIndexedType appends consumed brackets,
            // so later steps see e.g. m[k] as the expression.
            string text = code.Substring(start, end - start);

            bool bFirst = true;
            // The first pass always runs on the given info; later passes run only while the
            // current info is an array, dictionary-like or has an indexer info, and the method
            // returns when no next index is found.
            while (bFirst || info._g3242 || info.indexerTypeInfo != null || info._g3244)
            {
                if (!bFirst)
                {
                    info = info.NextIndexedType(ref code, ref text, ref end, out _g3240 indexKind);
                    if (info == null)
                    {
                        return;
                    }
                }

                bFirst = false;

                // Char expressions that are not arrays go through _g3602._g3643 before the general
                // adjuster runs.
                if (info.isChar && !info._g3244)
                {
                    _g3602._g3643(ref code, text, ref start, ref end);
                }

                info.expressionAdjuster._g4235(ref code, ref start, ref end);

                if (info._g3244)
                {
                    // At the end of code or before another '[' the loop continues; at the end
                    // NextIndexedType finds pos not below code.Length and returns null, which ends
                    // the method.
                    if (end >= code.Length || _g2622.Copyright_LorriVik_g2691(code, end) == '[')
                    {
                        continue;
                    }

                    _g3602.Copyright_LorriVik_g3651(ref code, text, contextText, ref start, ref end);
                    break;
                }

                // The interface rewrite runs before the string, delegate and numeric branches, so
                // those see the adjusted start and end.
                if (info.isInterface)
                {
                    AdjustInterfaceObjectMemberCall(ref code, text, ref start, ref end);
                }

                if (info.isString)
                {
                    AdjustStringExpression(ref code, text, ref start, ref end);
                }
                else if (info.IsDelegate)
                {
                    AdjustDelegateAssignment(ref code, text, info._g383, info._g3245, state, ref start, ref end);
                }
                else if (info.isNumeric)
                {
                    // Example: with text "n" at start 0 and code "n - 1", when the right operand
                    // parses and passes _g3179, the code becomes "CInt(n) - 1" with start 5 and
                    // end 6.
                    if (info.isIntegerType && end < code.Length && _g2622._g2652(code, end, "-", true, true, true))
                    {
                        var seTo = code.IndexOf('-', end);
                        string statementEnd = _g2793.Copyright_LorriVik_g2856(code, seTo, Copyright_LorriVik_g2791.None);
                        if (statementEnd.Length > 0)
                        {
                            if (_g3109._g148(statementEnd, out string valStr, out string otherStr, out string leftTypeName, false, false))
                            {
                                if (_g3109._g3179(valStr))
                                {
                                    code = code.Insert(end, ")");
                                    code = code.Insert(start, "CInt(");
                                    start += "CInt(".Length;
                                    end = start + text.Length;
                                }
                            }
                        }
                    }
                }
                else if (info.isNullable)
                {
                    AdjustNullableComparison(ref code, text, ref start, ref end);
                }
                else if (info.isEnumerable)
                {
                    // ".AsEnumerable()" is inserted before ".Count(" only when the call has a
                    // non-empty argument list; a bare .Count() is left alone.
                    if (end < code.Length && _g2622._g2652(code, end, ".Count(", false, true, true))
                    {
                        int cn = code.IndexOf('(', end);
                        var cc = _g399._g407(code, cn);
                        if (cc > -1)
                        {
                            string cp = _g399._g405(code, cn, cc);
                            if (cp.Length > 0)
                            {
                                code = code.Insert(end, ".AsEnumerable()");
                            }
                        }
                    }
                }

                // The concatenation and equality steps below run for every kind, after the
                // kind-specific branch above.
                if (info.needsTempAdditionMarker)
                {
                    MarkTempAddition(ref code, ref start, ref end);
                }

                if (info.appendToStringOnConcat)
                {
                    AppendToStringOnConcat(ref code, ref start, ref end);
                }

                if (info.useEqualsForComparison)
                {
                    AdjustEqualityComparison(ref code, text, contextText, ref start, ref end);
                }

                if (info.isReferenceType)
                {
                    if (!info.hasEqualityOperator)
                    {
                        _g3602.Copyright_LorriVik_g3651(ref code, text, contextText, ref start, ref end);
                    }
                }
                else if (!info.isNullable && !info.isString)
                {
                    // Once a comparison with Nothing has been replaced by a literal the expression
                    // text is gone, so the loop stops.
                    if (ReplaceValueTypeNothingComparison(ref code, ref start, ref end))
                        break;
                }

                // Needs a '.' right after the expression, a non-empty set of special names,
                // _g2600._g2604 finding no '(' in text, and non-blank code before start.
                if (end < code.Length && code[end] == '.' && info.specialMemberNames != null && info.specialMemberNames.Count > 0 && !_g2600._g2604(text, '(') && start > 0 && code.Substring(0, start).Trim().Length > 0)
                {
                    string idStr = _g2192.Copyright_LorriVik_g2201(code, end + 1);

                    if (idStr.Length > 0)
                    {
                        int idEnd = end + 1 + idStr.Length;
                        bool handleProp = false;
                        // A member counts as a property access when it ends the code or is not
                        // followed by '('; method calls are skipped.
                        if (idEnd == code.Length)
                        {
                            handleProp = true;
                        }
                        else if (_g2622.Copyright_LorriVik_g2691(code, idEnd) != '(')
                        {
                            handleProp = true;
                        }

                        if (handleProp && info.specialMemberNames.Contains(idStr))
                        {
                            // The insert is skipped when _g3437._g3439 already precedes the
                            // expression. Example: a keyword of length 4 gives pl 5, and start and
                            // end both move by 5.
                            if (!_g2622._g2653(code, start - 1, _g3437._g3439, true, true, true))
                            {
                                code = code.Insert(start, _g3437._g3439 + " ");
                                int pl = _g3437._g3439.Length + 1;
                                start += pl;
                                end += pl;
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            if (parentheLocated)
            {
                start++;
                end--;
            }
        }
    }

    /// <summary>
    /// Normalizes spacing around the string, routes an index on it through _g3602._g3643, and
    /// finishes with _g3602._g3618.
    /// </summary>
    private static void AdjustStringExpression(ref string code, string text, ref int start, ref int end)
    {
        // "text [" becomes "text[" and "text+" becomes "text +", so the checks below can look at
        // the character right at end.
        code = _g2622._g2669(code, text + " [", text + "[", true, false, true);
        code = _g2622._g2669(code, text + "+", text + " +", true, false, true);

        if (end < code.Length && _g2622._g2652(code, end, '[', true))
        {
            int bracketLoc = end;

            // A quote right after '[' skips the whole index rewrite.
            if (code[bracketLoc + 1] != '"') // some weeding out
            {
                int closingBracketLoc = _g399._g407(code, bracketLoc);
                if (closingBracketLoc > -1)
                {
                    int tmep = closingBracketLoc + 1;
                    int temp2 = start;

                    // The call may move start, so end is shifted by the same amount to keep the
                    // expression length.
                    _g3602._g3643(ref code, code.Substring(start, 1 + closingBracketLoc - start), ref start, ref tmep);

                    if (temp2 != start)
                    {
                        end += start - temp2;
                    }

                    bracketLoc = end;

                    string sInsideBrackets = _g399._g405(code, bracketLoc);

                    // Only an index that _g2622._g2672 splits into a single comma-separated part
                    // is rewritten, by putting ".Chars[" at bracketLoc through _g2600._g2603.
                    if (sInsideBrackets.Length > 0)
                    {
                        if (_g2622._g2672(sInsideBrackets, ',', false).Length == 1)
                        {
                            code = _g2600._g2603(code, bracketLoc, ".Chars[");
                        }
                    }
                }
            }
        }

        _g3602._g3618(ref code, text, ref start, ref end);
    }

    /// <summary>
    /// Rewrites a comparison of the nullable with another operand into a call of Equals, trying in
    /// turn an operator after the expression and then one before it; with no such operator code is
    /// left unchanged.
    /// </summary>
    private static void AdjustNullableComparison(ref string code, string text, ref int start, ref int end)
    {
        _g3109._g3230(code, start, end);

        // Example: "n != 5" becomes "Not n.Equals(5)", and start moves past "Not " so that start
        // and end frame "n" again.
        if (end < code.Length && _g2622._g2652(code, end, "!=", true, true, true))
        {
            int seTo = _g2600.Copyright_LorriVik_g2611(code, "!=", end);
            string statementEnd = _g2793.Copyright_LorriVik_g2856(code, seTo + 1, Copyright_LorriVik_g2791.None);
            int x = _g2600.Copyright_LorriVik_g2611(code, statementEnd, seTo + 1);
            code = _g2600._g2602(code, start, x + statementEnd.Length - start, "Not " + text + ".Equals(" + statementEnd.Trim() + ")");
            start += "Not ".Length;
            end = start + text.Length;
        }
        else if (end < code.Length && _g2622._g2652(code, end, "==", true, true, true))
        {
            int seTo = _g2600.Copyright_LorriVik_g2611(code, "==", end);
            string statementEnd = _g2793.Copyright_LorriVik_g2856(code, seTo + 1, Copyright_LorriVik_g2791.None);
            int x = _g2600.Copyright_LorriVik_g2611(code, statementEnd, seTo + 1);
            code = _g2600._g2602(code, start, x + statementEnd.Length - start, text + ".Equals(" + statementEnd.Trim() + ")");
        }
        else if (_g2622._g2653(code, start - 1, "!=", true, true, true))
        {
            int oseTo = _g2600._g2613(code, "!=", start);
            string statementEnd = _g2793._g2855(code, oseTo, Copyright_LorriVik_g2791.None);

            if (statementEnd.Length > 0)
            {
                int parentLoc = _g2600._g2613(code, statementEnd, oseTo);
                code = _g2600._g2602(code, parentLoc, end - parentLoc, "Not " + text + ".Equals(" + statementEnd.Trim() + ")");
                // The expression is found again from the replaced span, because it has moved to
                // just after "Not ".
                start = _g2622.Copyright_LorriVik_g2676(code, text, parentLoc, true);
                end = start + text.Length;
            }
        }
        else if (_g2622._g2653(code, start - 1, "==", true, true, true))
        {
            int oseTo = _g2600._g2613(code, "==", start);
            string statementEnd = _g2793._g2855(code, oseTo, Copyright_LorriVik_g2791.None);

            if (statementEnd.Length > 0)
            {
                int parentLoc = _g2600._g2613(code, statementEnd, oseTo);
                code = _g2600._g2602(code, parentLoc, end - parentLoc, text + ".Equals(" + statementEnd.Trim() + ")");
            }
        }
    }

    /// <summary>
    /// Rewrites "+=" or "-=" involving a delegate-typed expression; code with neither operator
    /// anywhere is left untouched.
    /// </summary>
    private static void AdjustDelegateAssignment(ref string code, string text, string typeName, string typeArguments, _g4075._g4077 state, ref int start, ref int end)
    {
        if (_g2622._g2675(code, "+=", 0, false, true) == -1 && _g2622._g2675(code, "-=", 0, false, true) == -1)
        {
            return;
        }

        // "+=" is checked first, so removingHandler is true only when the operator after the
        // expression is "-=".
        bool addingHandler = _g2622._g2652(code, end, "+=", true, true, true);
        bool removingHandler = !addingHandler && _g2622._g2652(code, end, "-=", true, true, true);

        if (addingHandler || removingHandler)
        {
            int i = code.IndexOf('=', end);
            // Everything after the first '=' past the expression is taken as the delegate being
            // added or removed.
            string delegateExpr = code.Substring(i + 1).TrimStart(Array.Empty<char>());

            string addOrRemovePart;
            if (addingHandler)
            {
                addOrRemovePart = "Combine";
            }
            else
            {
                addOrRemovePart = "Remove";
            }

            // Example: for "h += f" with type name "H" the statement ends as "h =
            // DirectCast(System.Delegate.Combine(h, DirectCast(f, H)), H)", after the text
            // returned by _g2622._g2644; start and end are not moved.
            code = _g2622._g2644(code) + text + " = DirectCast(System.Delegate." + addOrRemovePart + "(" + text + ", DirectCast(" + delegateExpr + ", " + typeName + typeArguments + ")), " + typeName + typeArguments + ")";

            if (state._g4085.Length > 0)
            {
                state._g4087 = text;
            }
        }
        else
        {
            // Here the delegate is the right operand, as in "x.E += h"; the forms "+= CType(" and
            // "-= CType(" before it are accepted too.
            bool isAdd = false, isRemove = false;
            int seTo = -1;

            if (_g2622._g2653(code, start - 1, "+=", true, true, true) || _g2622._g2653(code, start - 1, "+= CType(", true, true, true))
            {
                isAdd = true;
                seTo = _g2600._g2613(code, "+=", start);
            }
            else if (_g2622._g2653(code, start - 1, "-=", true, true, true) || _g2622._g2653(code, start - 1, "-= CType(", true, true, true))
            {
                isRemove = true;
                seTo = _g2600._g2613(code, "-=", start);
            }

            if (!isAdd && !isRemove)
            {
                return;
            }

            // The left-hand target is read back from the operator; an empty one leaves code
            // unchanged.
            string handlerExpr = _g2793._g2855(code, seTo, Copyright_LorriVik_g2791.None).Trim();
            if (handlerExpr.Length == 0)
            {
                return;
            }

            int handlerLoc = _g2600._g2613(code, handlerExpr, seTo);

            string exprAfterAssignment = code.Substring(seTo + 2).Trim();

            if (isAdd)
            {
                // The statement is rebuilt as _g3437._g3438 (or _g3523 for removal), the target, a
                // comma, and everything after the operator.
                code = code.Substring(0, handlerLoc) + _g3437._g3438 + " " + handlerExpr + ", " + exprAfterAssignment;

                if (state._g4085.Length > 0)
                {
                    state.Copyright_LorriVik_g4086 = handlerExpr;
                }
            }
            else if (isRemove)
            {
                code = code.Substring(0, handlerLoc) + _g3437._g3523 + " " + handlerExpr + ", " + exprAfterAssignment;
            }

            // The expression is found again from the start of the rebuilt code, because the
            // rewrite moved it.
            start = _g2622.Copyright_LorriVik_g2676(code, text, 0, true);
            end = start + text.Length;
        }
    }

    /// <summary>
    /// Object members that get a cast to Object when called on an interface-typed expression.
    /// </summary>
    private static readonly List<string> ObjectMemberNames = new List<string> { "GetType", "GetHashCode", "ToString", "MemberwiseClone" };

    /// <summary>
    /// Wraps an interface-typed expression in "DirectCast(..., Object)" when it is followed by a
    /// single-argument Equals call or an argument-less call of one of ObjectMemberNames.
    /// </summary>
    private static void AdjustInterfaceObjectMemberCall(ref string code, string text, ref int start, ref int end)
    {
        if (end < code.Length && _g2622._g2652(code, end, ".Equals(", false, true, true))
        {
            if (start > 0 && code[start - 1] == ')') // don't investigate further if conversion already made
            {
                return;
            }

            int parentLoc = code.IndexOf('(', end);
            string statementEnd = _g399._g404(code, parentLoc);
            if (statementEnd.Length > 0)
            {
                // The wrap happens only when _g2622._g2672 on commas gives a single part.
                var args = _g2622._g2672(code, ',', false);
                if (args.Length == 1)
                {
                    code = _g2600._g2602(code, start, text.Length, "DirectCast(" + text + ", Object)");
                    start += "DirectCast(".Length;
                    end += "DirectCast(".Length;
                }
            }
        }
        else
        {
            foreach (string s in ObjectMemberNames)
            {
                if (end < code.Length && _g2622._g2652(code, end, "." + s + "()", false, true, true))
                {
                    // Example: "i.GetType()" becomes "DirectCast(i, Object).GetType()", and start
                    // and end both move by 11, the length of "DirectCast(".
                    code = _g2600._g2602(code, start, text.Length + ".".Length + s.Length + "()".Length, "DirectCast(" + text + ", Object)." + s + "()");
                    start += "DirectCast(".Length;
                    end += "DirectCast(".Length;
                }
            }
        }
    }

    private static void MarkTempAddition(ref string code, ref int start, ref int end)
    {
        if (code.IndexOf('+') == -1)
        {
            return;
        }

        // Edits in this branch leave start and end unchanged.
        if (_g2622.Copyright_LorriVik_g2691(code, end) == '+')
        {
            var plusLoc = code.IndexOf('+', start);

            if (code[plusLoc - 1] != ' ')
            {
                code = code.Insert(plusLoc, " ");
                plusLoc++;
            }

            int seTo;
            bool isPlusOp;

            // For "+=" the operand is read after the '='; for a plain '+' a space is put after it
            // and the operand is read from the first '+' in code.
            if (_g2622._g2652(code, end, "+=", true, true, true))
            {
                seTo = code.IndexOf('=', end);
                isPlusOp = true;
            }
            else
            {
                if (plusLoc + 1 < code.Length && code[plusLoc + 1] != ' ')
                {
                    code = code.Insert(plusLoc + 1, " ");
                }

                seTo = code.IndexOf('+');
                isPlusOp = false;
            }

            string statementEnd = _g2793.Copyright_LorriVik_g2856(code, seTo, Copyright_LorriVik_g2791.None).Trim();

            if (_g3109.Copyright_LorriVik_g3161(statementEnd))
            {
                if (isPlusOp)
                {
                    int oseTo = _g2600.Copyright_LorriVik_g2611(code, "+=", end);
                    code = _g2600._g2602(code, oseTo, "+=".Length, TempAdditionEqualsMarker);
                }
                else
                {
                    int pos = code.IndexOf('+', end);
                    code = _g2600._g2602(code, pos, 1, TempAdditionMarker);
                }
            }
        }

        // Each space inserted before start shifts start and end by one, and replacing the
        // one-character '+' shifts them by TempAdditionMarker.Length - 1. Example: "a+b" with b at
        // 2 becomes "a + b" with b at 4 before the marker goes in.
        if (start > 0 && _g2622._g2693(code, start - 1) == '+')
        {
            var plusLoc = code.LastIndexOf('+', start);

            string statementEnd = _g2793._g2855(code, plusLoc, Copyright_LorriVik_g2791.None).Trim();

            if (_g3109.Copyright_LorriVik_g3161(statementEnd))
            {
                if (plusLoc > 0 && code[plusLoc - 1] != ' ')
                {
                    code = code.Insert(plusLoc, " ");
                    plusLoc++;
                    start++;
                    end++;
                }

                if (plusLoc + 1 < code.Length && code[plusLoc + 1] != ' ')
                {
                    code = code.Insert(plusLoc + 1, " ");
                    start++;
                    end++;
                }

                code = _g2600._g2602(code, plusLoc, 1, TempAdditionMarker);
                start += TempAdditionMarker.Length - 1;
                end += TempAdditionMarker.Length - 1;
            }
        }
    }

    /// <summary>
    /// Does nothing unless "==" or "!=" occurs somewhere in code; otherwise _g3602._g3650 is run
    /// for "Is", "==" and "!=" in that order, each with "Equals".
    /// </summary>
    private static void AdjustEqualityComparison(ref string code, string text, string contextText, ref int start, ref int end)
    {
        if (_g2600.Copyright_LorriVik_g2611(code, "==") == -1 && _g2600.Copyright_LorriVik_g2611(code, "!=") == -1)
        {
            return;
        }

        _g3602._g3650(ref code, text, "Is", "", "Equals", contextText, ref start, ref end);
        _g3602._g3650(ref code, text, "==", "", "Equals", contextText, ref start, ref end);
        _g3602._g3650(ref code, text, "!=", "", "Equals", contextText, ref start, ref end);
    }

    /// <summary>
    /// Mirrors MarkTempAddition but appends ".ToString()" to the expression when the operand on the
    /// other side of a '+' passes the same test.
    /// </summary>
    private static void AppendToStringOnConcat(ref string code, ref int start, ref int end)
    {
        if (code.IndexOf('+') == -1)
        {
            return;
        }

        if (end < code.Length && _g2622.Copyright_LorriVik_g2691(code, end) == '+')
        {
            var plusLoc = code.IndexOf('+', start);

            if (code[plusLoc - 1] != ' ')
            {
                code = code.Insert(plusLoc, " ");
                plusLoc++;
            }

            int seTo;

            if (_g2622._g2652(code, end, "+=", true, true, true))
            {
                seTo = code.IndexOf('=', end);
            }
            else
            {
                if (plusLoc + 1 < code.Length && code[plusLoc + 1] != ' ')
                {
                    code = code.Insert(plusLoc + 1, " ");
                }

                seTo = code.IndexOf('+');
            }

            string statementEnd = _g2793.Copyright_LorriVik_g2856(code, seTo, Copyright_LorriVik_g2791.None).Trim();

            if (_g3109.Copyright_LorriVik_g3161(statementEnd))
            {
                // Inserted at end without moving end, so start and end still frame only the
                // expression.
                code = code.Insert(end, ".ToString()");
            }
        }

        if (start > 0 && _g2622._g2693(code, start - 1) == '+')
        {
            if (end == code.Length || _g2622.Copyright_LorriVik_g2691(code, end) != '.') // Exclude already converted code with .ToString().
            {
                var plusLoc = code.LastIndexOf('+', start);

                string statementEnd = _g2793._g2855(code, plusLoc, Copyright_LorriVik_g2791.None).Trim();

                if (_g3109.Copyright_LorriVik_g3161(statementEnd))
                {
                    // Spaces inserted here are before start, so both positions move with them.
                    if (plusLoc > 0 && code[plusLoc - 1] != ' ')
                    {
                        code = code.Insert(plusLoc, " ");
                        plusLoc++;
                        start++;
                        end++;
                    }

                    if (plusLoc + 1 < code.Length && code[plusLoc + 1] != ' ')
                    {
                        code = code.Insert(plusLoc + 1, " ");
                        start++;
                        end++;
                    }

                    if (end == code.Length)
                    {
                        code += ".ToString()";
                    }
                    else
                    {
                        code = code.Insert(end, ".ToString()");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces "x == Nothing" with "False" and "x != Nothing" with "True" for value-type
    /// expressions, records ValueTypeComparedWithNull through _g2297._g2320, and returns true so
    /// the caller stops adjusting.
    /// </summary>
    private static bool ReplaceValueTypeNothingComparison(ref string code, ref int start, ref int end)
    {
        if (end < code.Length)
        {
            string rest = code.Substring(end).TrimStart(Array.Empty<char>());

            // The match needs exactly one space between the operator and Nothing; "==Nothing" or
            // extra spaces are not replaced.
            if (_g2600.Copyright_LorriVik_g2606(rest, "== Nothing"))
            {
                // The span from start through the end of "Nothing" becomes the literal; start and
                // end are not updated because the caller breaks out right after.
                int x = _g2600.Copyright_LorriVik_g2611(code, "Nothing", end) + "Nothing".Length;
                code = _g2600._g2602(code, start, x - start, "False");
                _g2297._g2320(_g592.ValueTypeComparedWithNull);
                return true;
            }

            if (_g2600.Copyright_LorriVik_g2606(rest, "!= Nothing"))
            {
                int x = _g2600.Copyright_LorriVik_g2611(code, "Nothing", end) + "Nothing".Length;
                code = _g2600._g2602(code, start, x - start, "True");
                _g2297._g2320(_g592.ValueTypeComparedWithNull);
                return true;
            }
        }

        return false;
    }
}
