/*
 * Holds the data for one member, built from a long parsed description, and rewrites text lines
 * wherever that member's name occurs. The constructor stores flags and, when it gets a non-empty
 * type string, builds the type record _g4145. The public entry points (_g4154, the
 * prefix-replacing method, _g4157, _g4158, _g4159, _g4160 and _g4162) find the member in a line.
 * Each runs the _g2264 locate and validate checks and then hands off to the shared rewrite
 * routine. That routine remaps the type expression, rewrites the argument list and applies the new
 * name. Every loop over occurrences stops early once App._g58 is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Instant_VB
{
    /// <summary>
    /// Members used below but not declared here, such as _g572, _g573, _g173 and _g1110, are
    /// inherited from _g2573, whose constructor receives the shared name, scope and parameter data.
    /// </summary>
    internal sealed class _g4142 : _g2573
    {
        /// <summary>
        /// When true, _g4154 returns false and _g4162 returns before touching the line.
        /// </summary>
        private readonly bool _skipConversion;
        /// <summary>
        /// Used only by the prefix-replacing method, and only when _newPrefix is non-empty.
        /// </summary>
        private readonly string _oldPrefix, _newPrefix;

        /// <summary>
        /// _g4148 and _g4149 are set only when hasAccessors is true and otherwise stay false. When
        /// _g573 is set, _g4148 decides whether the rewrite routine remaps the type expression.
        /// </summary>
        public readonly bool _g4148, _g4149, _g168, _g4067, _g3722;
        public readonly string _g3723, _g4150;
        public readonly bool Copyright_LorriVik_g4151;
        /// <summary>
        /// Empty when omitRootNamespace is true, otherwise the trimmed value of App._g2.
        /// </summary>
        public readonly string _g4152;
        
        /// <summary>
        /// Stays null when the constructor gets an empty type string. _g2575 reports whether it was
        /// built, and _g4164 can replace it later.
        /// </summary>
        public Copyright_LorriVik_g4191 _g4145 { get; private set; }

        public Copyright_LorriVik_g4236 Copyright_LorriVik_g4146 { get; private set; }
        /// <summary>
        /// A non-empty value makes the rewrite paths put this text in place of the member name.
        /// </summary>
        public string _g4147 { get; private set; }

        /// <summary>
        /// Keeps the list reference the constructor receives. _g440 gives a clone the result of
        /// _g439._g440 in its place.
        /// </summary>
        public List<string> _g3718 { get; private set; }
            
        /// <summary>
        /// The base constructor runs first. The body then stores the flags and rename data, and
        /// builds the type record last. propertyType must not be null, because its Length is read
        /// directly.
        /// </summary>
        public _g4142(string name, string ownerName, string ownerNamespace, bool isShared, bool isReadOnly, string propertyType, string typeCharacter,
            string rankSpecifier, bool isPrivate, bool isProtected, bool isDefault, bool hasAccessors, bool hasGetter, bool hasSetter, bool skipConversion, bool isOverride, bool hasCustomEvent,
            string customText, string customTarget, int startLine, int endLine, List<string> attributes, List<_g3889> parameters, bool isExtension, bool isDelegate,
            bool isAutoImplemented, string oldPrefix, string newPrefix, string newName, Copyright_LorriVik_g4236 renameInfo, bool isShadowing, bool omitRootNamespace,
            bool isPartial) : base(name, isOverride, isShared, isReadOnly, ownerName, ownerNamespace, isPrivate, isProtected, hasAccessors, startLine, endLine, parameters, isExtension, isPartial)
        {
            _g4152 = (omitRootNamespace ? "" : App._g2.Trim());

            // Without accessors, both accessor flags keep the default false whatever hasGetter and
            // hasSetter say.
            if (hasAccessors)
            {
                _g4149 = hasSetter;
                _g4148 = hasGetter;
            }
            _skipConversion = skipConversion;
            _g4067 = isAutoImplemented;
            _g168 = isShadowing;
            _g3722 = hasCustomEvent;
            _g3723 = customText;
            _g4150 = customTarget;

            // The rename data goes through the same setter that callers use to change it later.
            _g3728(renameInfo, newName);
            Copyright_LorriVik_g4151 = isDefault;

            _g3718 = attributes;
            _oldPrefix = oldPrefix;
            _newPrefix = newPrefix;

            // An empty type string skips building _g4145, which leaves _g2575 false.
            if (propertyType.Length > 0)
            {
                // The type name, type character and rank specifier are each converted separately.
                // The converted name and character also go into the _g2184 passed as the last part
                // of the record.
                string PropDataType = _g4305._g4318(propertyType);
                string PropDataTypeCharacter = Copyright_LorriVik_g2156._g2169(typeCharacter);
                string PropDataTypeRankSpecifier = _g2793._g2868(rankSpecifier);
                _g4145 = new Copyright_LorriVik_g4191(PropDataType, PropDataTypeCharacter, PropDataTypeRankSpecifier,
                    new _g2184(PropDataType, PropDataTypeCharacter), isDelegate);
            }
        }

        /// <summary>
        /// The result of base._g440 is cast to _g4142, so an instance of any other type there
        /// throws InvalidCastException. Only _g3718 is replaced on the clone.
        /// </summary>
        public _g4142 _g440
        {
            get
            {
                _g4142 clone  = (_g4142)base._g440;
                clone._g3718 = _g439._g440<string>(_g3718, null);
                return clone;
            }
        }

        public override bool _g2575
        {
            get
            {
                return _g4145 != null;
            }
        }

        public void _g3728(Copyright_LorriVik_g4236 renameInfo, string newName)
        {
            Copyright_LorriVik_g4146 = renameInfo;
            _g4147 = newName;
        }

        /// <summary>
        /// Sets _g165 from the parameter list text and passes the signature to _g170. _g170._g580
        /// is called only when the shared instance's _g2490 check accepts typeName.
        /// </summary>
        public void _g4153(string typeName, string signature, string parameterList)
        {
            _g165 = Copyright_LorriVik_g2156._g2165(parameterList);
            _g170.Copyright_LorriVik_g581(signature);
            if (Copyright_LorriVik_g3891._g3752._g2490(typeName))
            {
                _g170._g580();
            }
        }

        /// <summary>
        /// Handles one occurrence at index. It returns true when the locate, validate and rewrite
        /// chain succeeds, or when the _g3959._g4005 fallback succeeds. It returns false when _g572
        /// is set, conversion is skipped or _g2205 is empty.
        /// </summary>
        public bool _g4154(ref string line, ref int index, List<string> lines, int lineIndex, 
            StringBuilder output, bool isStatement, _g4075._g4077 context, _g2555 state)
        {
            if (!_g572 && !_skipConversion && _g2205.Length > 0)
            {
                // May add "()" after the name before any matching is done, so the locate step
                // below already sees the changed line.
                if (_g573 && _g4145._g4210)
                    _g4155(ref line, index, Scope.Global);

                int startIndex, endIndex;
                string GuiltyPrimaryExpression, qualifier;
                // The three calls short-circuit in order: locate fills the expression, start, end
                // and qualifier, validate checks them, and the rewrite routine changes the line.
                // The rewrite routine fails only on its early-false cases.
                if (_g2264._g2272(line, _g1110, index, _g170, out GuiltyPrimaryExpression, out startIndex, out endIndex, out qualifier) &&
                    _g2264.Copyright_LorriVik_g2276(line, _g1110, index, Scope.Global, _g574, _g164, _g165, _g2570, GuiltyPrimaryExpression,
                        Copyright_LorriVik_g3891._g3752._g2505(), _g170, isStatement, _g442.UserCode, _g173, _g177, _g2574, false, false) &&
                    Copyright_LorriVik_g4161(ref line, _g1110, GuiltyPrimaryExpression, qualifier,
                        Scope.Global, context, lines, lineIndex, output, Copyright_LorriVik_g3891._g3752._g2505(), ref startIndex,
                        ref index, ref endIndex, state))
                {
                    return true;
                }

                // The fallback applies only when _g572 and _g573 are both false. A member named
                // Count is excluded when _g165 is positive, so _g165 = 1 with _g1110 = "Count"
                // skips it.
                if (!_g572 && !_g573 && (_g165 <= 0 || _g1110 != "Count"))
                {
                    if (_g3959._g4005(ref line, ref index, _g1110, Scope.Global, _g574, _g164))
                    {
                        // The name's start (index) and its length mark the span handed to
                        // _g2600._g2602 together with _g4147.
                        if (_g4147.Length > 0)
                            line = _g2600._g2602(line, index, _g1110.Length, _g4147);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds "()" right after the name when an argument list follows it directly. For "Foo(1)"
        /// with index 0, EndOfPropName is 3; if _g399._g407 gives 5, the last position, the line
        /// becomes "Foo()(1)".
        /// </summary>
        private void _g4155(ref string line, int index, Scope scope)
        {
            // FullPQLookUp stays empty unless _g2192._g2200 accepts the position. An empty value
            // goes straight to the insertion checks.
            string FullPQLookUp = (_g2192._g2200(line, index)) ? _g2264._g2275(line, index) : "";
            if (FullPQLookUp.Length == 0 || !_g2264._g2295(scope, _g164, _g165, _g2570, _g574, FullPQLookUp, Copyright_LorriVik_g3891._g3752._g2505(), _g442.UserCode, null))
            {
                int EndOfPropName = index + _g1110.Length;
                if (EndOfPropName < line.Length && line[EndOfPropName] == '(')
                {
                    // This finds the '(' at EndOfPropName itself, because that character was just
                    // checked.
                    int OpenParenPos = line.IndexOf('(', EndOfPropName);
                    int CloseParenPos = _g399._g407(line, OpenParenPos);
                    if (CloseParenPos > -1)
                    {
                        // The closing position must be the last character, or the character lookup
                        // after it must not give '('. A second argument list therefore blocks the
                        // insertion.
                        if (CloseParenPos == line.Length - 1 || _g2622.Copyright_LorriVik_g2691(line, CloseParenPos + 1) != '(')
                        {
                            // The line is left alone when the search from position 0 finds
                            // "Property".
                            if (_g2622.Copyright_LorriVik_g2676(line, "Property", 0, true) == -1)
                                line = line.Insert(EndOfPropName, "()");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each _oldPrefix followed by a dot is replaced with _newPrefix. Then, if the member name
        /// occurs, _g4162 runs at class-level scope. When App._g58 is set, the method returns at
        /// once and _g4162 is skipped as well.
        /// </summary>
        public void Copyright_LorriVik_g4156(ref string line, List<string> lines, int lineIndex, 
            StringBuilder output, bool isStatement, _g4075._g4077 context, _g2555 state)
        {
            if (_newPrefix.Length > 0)
            {
                int FromIndex = -1;
                // FromIndex starts at -1, so the first search begins at position 0.
                while ((FromIndex = _g2622.Copyright_LorriVik_g2676(line, _oldPrefix + ".", FromIndex + 1, true)) > -1)
                {
                    if (App._g58)
                        return;

                    // This check depends only on _oldPrefix, so within one call either every match
                    // is replaced or none is.
                    if (!_g4237._g3752._g2749(_oldPrefix))
                    {
                        line = _g2600._g2602(line, FromIndex, _oldPrefix.Length, _newPrefix);
                        // Moves the search past the new text. For old "A" and new "Bcd" at 5,
                        // FromIndex becomes 7 and the next search starts at 8, on the dot.
                        FromIndex += _newPrefix.Length - _oldPrefix.Length;
                    }
                }
            }
            if (_g2622._g2675(line, _g1110, 0, false, true) > -1)
                _g4162(ref line, lines, lineIndex, output, _g1110, Scope.ClassLevel, isStatement, context, false, state);
        }

        /// <summary>
        /// When _g574 is set, class-level scope is used. Otherwise _g2568 or _g2569 selects global
        /// scope. With none of them set, or with _g572 set, the line is left unchanged.
        /// </summary>
        public void _g4157(ref string line, List<string> lines, int lineIndex, 
            StringBuilder output, bool isStatement, _g4075._g4077 context, _g2555 state)
        {
            if (_g572)
                return;

            if (_g574)
            {
                if (_g2622._g2675(line, _g1110, 0, false, true) > -1)
                    _g4162(ref line, lines, lineIndex, output, _g1110, Scope.ClassLevel, isStatement, context, false, state);
            }
            else if (_g2568 || _g2569)
            {
                if (_g2622._g2675(line, _g1110, 0, false, true) > -1)
                    _g4162(ref line, lines, lineIndex, output, _g1110, Scope.Global, isStatement, context, false, state);
            }
        }

        /// <summary>
        /// Runs the same three-step chain as _g4154, using the literal "Me.New" and the caller's
        /// className. index is passed by value, so any shift made by the rewrite routine is not
        /// returned.
        /// </summary>
        public bool _g4158(ref string line, int index, List<string> lines, 
            int lineIndex, StringBuilder output, string className, bool isStatement, _g4075._g4077 context,
            _g2555 state)
        {
            int startIndex, endIndex;
            string GuiltyPrimaryExpression, qualifier;
            if (_g2264._g2272(line, "Me.New", index, _g170, out GuiltyPrimaryExpression, out startIndex, out endIndex, out qualifier) && 
                _g2264.Copyright_LorriVik_g2276(line, "Me.New", index, Scope.ClassLevel, _g574, _g164, _g165, _g2570, GuiltyPrimaryExpression, className, _g170, isStatement, _g442.UserCode, _g173, _g177, _g2574, false, false) &&
                Copyright_LorriVik_g4161(ref line, "Me.New", GuiltyPrimaryExpression, qualifier, Scope.ClassLevel, context, lines, lineIndex, output, className, ref startIndex, ref index, ref endIndex, state))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs only when _g164 equals baseClassName. index is passed by ref, so the caller sees
        /// any shift the rewrite routine makes to the member position.
        /// </summary>
        public bool _g4159(ref string line, ref int index, 
            string baseClassName, List<string> lines, int lineIndex, StringBuilder output, string className, 
            bool isStatement, _g4075._g4077 context, _g2555 state)
        {
            int startIndex, endIndex;
            string GuiltyPrimaryExpression, qualifier;
            if (_g164 == baseClassName && _g2264._g2272(line, "MyBase.New", index, _g170, out GuiltyPrimaryExpression, out startIndex, out endIndex, out qualifier) && 
                _g2264.Copyright_LorriVik_g2276(line, "MyBase.New", index, Scope.ClassLevel, _g574, _g164, _g165, _g2570, GuiltyPrimaryExpression, className, _g170, isStatement, _g442.UserCode, _g173, _g177, _g2574, false, false) &&
                Copyright_LorriVik_g4161(ref line, "MyBase.New", GuiltyPrimaryExpression, qualifier, Scope.ClassLevel, context, lines, lineIndex, output, className, ref startIndex, ref index, ref endIndex, state))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike _g4154, this requires _g572 to be set, and the search starts at startPosition.
        /// The adjusted position stays local to this method.
        /// </summary>
        public bool _g4160(ref string line, string callName, int startPosition, List<string> lines, int lineIndex, 
            StringBuilder output, string className, bool isStatement, _g4075._g4077 context, _g2555 state)
        {
            if (_g572 && _g2205.Length > 0)
            {
                int FromIndex = _g2622._g2675(line, callName, startPosition, false, true);
                int startIndex, endIndex;
                string GuiltyPrimaryExpression, qualifier;
                if (_g2264._g2272(line, callName, FromIndex, _g170, out GuiltyPrimaryExpression, out startIndex, out endIndex, out qualifier) && 
                    _g2264.Copyright_LorriVik_g2276(line, callName, FromIndex, Scope.ClassLevel, _g574, _g164, _g165, _g2570, GuiltyPrimaryExpression, className, _g170, isStatement, _g442.UserCode, _g173, _g177, _g2574, false, false) &&
                    Copyright_LorriVik_g4161(ref line, callName, GuiltyPrimaryExpression, qualifier, Scope.ClassLevel, context, lines, lineIndex, output, className, ref startIndex, ref FromIndex, ref endIndex, state))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Works in four phases: remap the type expression, rewrite the argument list, look up the
        /// primary expression, then rename. It returns false only when no argument list can be
        /// found, when the argument scan reports a parenthesis, or when the member is lost after a
        /// block change. Otherwise it returns true.
        /// </summary>
        public bool Copyright_LorriVik_g4161(ref string line, string memberName, string primaryExpression, string qualifier, Scope scope, 
            _g4075._g4077 context, List<string> lines, int lineIndex, StringBuilder output, string className, ref int expressionStart, ref int memberIndex, ref int expressionEnd,
            _g2555 state)
        {
            if (_g4145 != null)
            {
                // The type remap runs when _g573 is false, or when a getter was declared.
                if (!_g573 || _g4148)
                {
                    // A qualifier is taken from the line only when _g169 is set, none was given
                    // and the inherited count field is positive.
                    if (_g169 && qualifier.Length == 0 && Copyright_LorriVik_g171 > 0)
                        qualifier = Copyright_LorriVik_g2156._g2159(line, memberIndex, expressionEnd, _g173);

                    Copyright_LorriVik_g4191 RemapedPropData = _g4145;
                    string redirectedType = RemapedPropData._g383, redirectedTypeChar = RemapedPropData._g3245, redirectedRankSpec = RemapedPropData._g384;
                    // When the redirect check succeeds, it changes the three ref strings. A record
                    // built from them is used for this call only, and _g4145 itself is left
                    // unchanged.
                    if (Copyright_LorriVik_g2156._g2160(qualifier, RemapedPropData._g2460, primaryExpression, ref redirectedType, ref redirectedTypeChar, ref redirectedRankSpec, false))
                    {
                        RemapedPropData = new Copyright_LorriVik_g4191(redirectedType, redirectedTypeChar, redirectedRankSpec, new _g2184(), false);
                    }
                    int OldIndex = expressionStart;
                    Copyright_LorriVik_g4191._g4218(RemapedPropData, ref line, ref expressionStart, ref expressionEnd, context, className);
                    // Keeps memberIndex at the same offset from the expression's start. If
                    // expressionStart moves from 10 to 14, memberIndex moves from 20 to 24.
                    memberIndex = memberIndex + (expressionStart - OldIndex);
                }
            }

            // The argument phase needs a parameter list (_g173) and the member name at
            // memberIndex.
            if (_g173 != null && memberIndex < line.Length && _g2622._g2652(line, memberIndex, memberName, false, true, true))
            {
                int PropParenPos = _g2793._g2830(line, memberIndex, memberName, out qualifier);
                // If no argument list is found, the routine continues only when _g4210 is set and
                // the text at expressionStart reads name + ".Invoke(". It then uses the first '('
                // from expressionStart.
                if (PropParenPos == -1)
                {
                    if (_g4145._g4210)
                    {
                        if (_g2622._g2652(line, expressionStart, memberName + ".Invoke(", false, false, true))
                            PropParenPos = line.IndexOf('(', expressionStart);
                        else
                            return false;
                    }
                    else
                        return false;
                }

                // An empty argument text skips the whole argument phase.
                string PropParens = _g399._g405(line, PropParenPos);
                if (PropParens.Length > 0)
                {
                    // When the scan reports a parenthesis, the routine returns false before any
                    // argument is changed.
                    bool RedirectsPresent = _g639.Copyright_LorriVik_g671(ref PropParens,
                        Copyright_LorriVik_g171, _g173, out var IndexRemaps, out var ParenthesisFound);

                    if (ParenthesisFound)
                        return false;

                    string[] Dims = _g2622._g2672(PropParens, ',', false);
                    string EnhancedArguments = "";
                    bool argumentsModified = false;
                    for (int i = 0; i < Dims.Length; i++)
                    {
                        if (i > 0)
                            EnhancedArguments += ", ";

                        string Dim = Dims[i].Trim();
                        _g4228 paramRemap = null;

                        // When _g170._g174 is set, every argument at or after position _g172 is
                        // remapped with the parameter at _g172 and skips the rest of the
                        // per-argument handling. An argument exactly at _g172 that is also last is
                        // left unchanged when _g3109._g148 yields a non-empty suffix.
                        if (_g170._g174)
                        {
                            bool ParamLevelScope = false;
                            if (i == _g172 && i == Dims.Length - 1 && _g3109._g148(Dim, out _, out _, out string listSuffix, false, false) && listSuffix.Length > 0)
                            {
                                ParamLevelScope = true;
                            }

                            if (i >= _g172)
                            {
                                if (!ParamLevelScope)
                                {
                                    var paramArrayRemap = new _g4228(_g173[_g172]._g383, _g173[_g172]._g385, "");
                                    paramArrayRemap._g4233(ref Dim);
                                }

                                EnhancedArguments += Dim;
                                continue;
                            }
                        }

                        string paramType = _g173[i]._g383, paramTypeChar = _g173[i]._g385, paramRankSpec = _g173[i]._g384;

                        // Uses the same redirect pattern as the type remap, falling back to the
                        // parameter's own _g3890 remap.
                        if (Copyright_LorriVik_g2156._g2160(qualifier, _g173[i]._g2460, primaryExpression, ref paramType, ref paramTypeChar, ref paramRankSpec, false))
                        {
                            paramRemap = new _g4228(paramType, paramTypeChar, paramRankSpec);
                        }
                        else
                            paramRemap = _g173[i]._g3890;

                        // Applies only when output is given. An argument that starts with
                        // _g877._g910 plus a space and splits into exactly three tokens (keyword,
                        // type, name) is cut down to keyword plus name, and a separate declaration
                        // for the name is emitted.
                        if (output != null && _g2600.Copyright_LorriVik_g2606(Dim, _g877._g910 + " "))
                        {
                            string[] OutItemTokens = _g2622._g2672(Dim, ' ', false);
                            if (OutItemTokens.Length == 3)
                            {
                                argumentsModified = true;
                                string declaredType = OutItemTokens[1].Trim();
                                string fullType;
                                string dataType, dataTypeChar, dataTypeRankSpec;
                                // A "var" type takes all three type parts from the matching
                                // parameter.
                                if (declaredType == "var")
                                {
                                    fullType = paramType + paramTypeChar + paramRankSpec;
                                    dataType = paramType;
                                    dataTypeChar = paramTypeChar;
                                    dataTypeRankSpec = paramRankSpec;
                                }
                                else
                                {
                                    _g2793._g2832(declaredType, out dataType, out dataTypeChar, out dataTypeRankSpec);
                                    fullType = declaredType;
                                }

                                string variableName = OutItemTokens[2].Trim();
                                Dim = _g877._g910 + " " + variableName;
                                Dims[i] = Dim;

                                // The left side is read before the declaration is emitted, because
                                // _g2793._g2875 may change line and report a block change.
                                _g2792 LeftSide = _g2793._g2874(line);

                                string declaration = _g4075._g4103(fullType + " " + variableName + ";", true, context, false);
                                bool blockChanged;
                                _g2793._g2875(ref line, LeftSide, output, declaration, lines, lineIndex, out blockChanged, context, "", state);
                                int blockLevel;
                                // After a block change, the member is searched for again past its
                                // old end. PropParenPos and expressionEnd are then recomputed on
                                // the new line, and losing the member returns false.
                                if (blockChanged)
                                {
                                    //The code block changed
                                    memberIndex = _g2622._g2679(line, memberName, memberIndex + memberName.Length, true); //Find new index of the member name
                                    if (memberIndex == -1)
                                        return false;

                                    string _unrelated;
                                    PropParenPos = _g2793._g2830(line, memberIndex, memberName, out _unrelated);
                                    expressionEnd = _g399._g407(line, PropParenPos) + 1;
                                }

                                // The variable is registered one level below context._g4080.Count
                                // when _g725 accepts the line.
                                if (Copyright_LorriVik_g681._g725(line))
                                {
                                    blockLevel = context._g4080.Count - 1;
                                }
                                else
                                {
                                    blockLevel = context._g4080.Count;
                                }

                                _g4237._g3752._g4257(variableName, false, dataType, blockLevel, false, dataTypeChar, dataTypeRankSpec, true, context._g3732, context.Copyright_LorriVik_g4096.Length > 0, false);
                            }
                        }

                        // A leading "in " is dropped, so "in x" becomes "x".
                        if (_g2600.Copyright_LorriVik_g2606(Dim, "in "))
                        {
                            Dim = Dim.Substring("in ".Length);
                            argumentsModified = true;
                        }

                        if (paramRemap != null)
                        {
                            if (paramRemap._g4233(ref Dim))
                                argumentsModified = true;
                        }

                        EnhancedArguments += Dim;
                    }

                    // Builds one output argument per IndexRemaps entry. An entry that is not -1
                    // writes that parameter's name, ":=" and the argument at that index. For
                    // arguments "a, b, c" and entries [-1, 2], the result is "a, p:=c", where p is
                    // _g173[2]._g1110.
                    if (RedirectsPresent && IndexRemaps != null)
                    {
                        string[] arguments = _g2622._g2672(EnhancedArguments, ',', false);
                        EnhancedArguments = "";
                        for (int i = 0; i < IndexRemaps.Count; i++)
                        {
                            int NewID = IndexRemaps[i];
                            bool SwapArg = (NewID != -1);

                            if (i > 0)
                                EnhancedArguments += ", ";

                            if (SwapArg)
                                EnhancedArguments += _g173[NewID]._g1110 + ":=" + arguments[NewID].Trim();
                            else
                                EnhancedArguments += arguments[i].Trim();
                        }
                    }

                    // The text between the parentheses is replaced only when some argument
                    // changed. The closing position is found again on the current line.
                    if (argumentsModified)
                    {
                        int PropCloseParenPos = _g399._g407(line, PropParenPos);
                        if (PropCloseParenPos > -1)
                            line = _g2600._g2602(line, PropParenPos + 1, PropCloseParenPos - PropParenPos - 1, EnhancedArguments);
                    }
                }
            }

            // The lookup runs only when no primary expression was found, and the scope is
            // class-level or _g2205 equals the shared instance's _g2537.
            if (!_g572 && primaryExpression.Length == 0)
            {
                if (scope == Scope.ClassLevel || (_g2205.Length > 0 && _g2205 == Copyright_LorriVik_g3891._g3752._g2537))
                {
                    string PQ_Value;
                    if (memberIndex < line.Length && _g2622._g2652(line, memberIndex, memberName, false, true, true) 
                        && _g3602._g3660(ref line, memberName, primaryExpression, ref memberIndex, _g574, context._g4083, className, out PQ_Value))
                    {
                        primaryExpression = PQ_Value;
                    }
                }
            }

            // The rename applies only when the member name still sits at memberIndex after the
            // phases above.
            if (!_g572 && _g4147.Length > 0 && memberIndex < line.Length && _g2622._g2652(line, memberIndex, memberName, false, true, true))
                line = _g2600._g2602(line, memberIndex, memberName.Length, _g4147);
            return true;
        }

        /// <summary>
        /// Makes three passes over the line. First, when _g573 and _g4210 are set, _g4155 runs at
        /// each occurrence. Second, each occurrence that passes the locate and validate checks goes
        /// through the rewrite routine, and its result is ignored. Third, when _g572, _g573 and
        /// skipScopeChanges are all false, scope adjustments and the rename are applied.
        /// </summary>
        public void _g4162(ref string line, List<string> lines, int lineIndex, StringBuilder output, string memberName, Scope scope, 
            bool isStatement, _g4075._g4077 context, bool skipScopeChanges, _g2555 state)
        {
            if (_skipConversion)
                return;

            if (_g573)
            {
                if (_g4145._g4210)
                {
                    int FromIndex = -1;
                    while ((FromIndex = _g2622._g2675(line, memberName, FromIndex + 1, false, true)) > -1)
                    {
                        if (App._g58)
                            return;
                        _g4155(ref line, FromIndex, scope);
                    }
                }
            }

            int FoundIndex = -1;
            // FoundIndex is passed by ref to the rewrite routine, so its shift of the member
            // position moves where the next search begins.
            while ((FoundIndex = _g2622._g2675(line, memberName, FoundIndex + 1, false, true)) > -1)
            {
                if (App._g58)
                    return;

                int startIndex, endIndex;
                string GuiltyPrimaryExpression, qualifier;
                if (_g2264._g2272(line, memberName, FoundIndex, _g170, out GuiltyPrimaryExpression, out startIndex, out endIndex, out qualifier) && 
                    _g2264.Copyright_LorriVik_g2276(line, memberName, FoundIndex, scope, _g574, _g164, _g165, _g2570, GuiltyPrimaryExpression, Copyright_LorriVik_g3891._g3752._g2505(), _g170, isStatement, _g442.UserCode, _g173, _g177, _g2574, false, false))
                {
                    Copyright_LorriVik_g4161(ref line, _g1110, GuiltyPrimaryExpression, qualifier, scope, context, lines, lineIndex, output, Copyright_LorriVik_g3891._g3752._g2505(), ref startIndex, ref FoundIndex, ref endIndex, state);
                }
            }

            // Uses the same Count exclusion as the fallback in _g4154.
            if (!_g572 && !_g573 && !skipScopeChanges && (_g165 <= 0 || memberName != "Count"))
            {
                bool DoneChangingProp = false;
                // Adds a space after "=" so the "= " checks below match both spacings. "=Foo"
                // becomes "= Foo".
                line = _g2622._g2669(line, "=" + memberName, "= " + memberName, false, false, true);
                line = _g2622._g2669(line, "=" + _g3437._g3500 + "." + memberName, "= " + _g3437._g3500 + "." + memberName, false, false, true);

                if (scope == Scope.ClassLevel)
                {
                    // At class-level scope, a match on either "= " form ends this pass. Unless
                    // _g4237's name check accepts the member, _g3437._g3439 is inserted right
                    // after "= ": for "x = Foo", the last '=' is at 2 and the insertion is at 4.
                    if (_g2600._g2608(line, "= " + memberName) || _g2600._g2608(line, "= " + _g3437._g3500 + "." + memberName))
                    {
                        if (!_g4237._g3752._g2743(memberName))
                        {
                            int EqualsIndex = line.LastIndexOf('=');
                            line = line.Insert(EqualsIndex + 2, _g3437._g3439 + " ");
                        }
                        DoneChangingProp = true;
                    }
                }

                if (!DoneChangingProp)
                {
                    // Each occurrence not preceded by "To" goes to _g3959._g4005. The index is
                    // passed by ref, so that call can move where the search continues.
                    int ScopeChangedPropIndex = -1;
                    while ((ScopeChangedPropIndex = _g2622._g2675(line, memberName, ScopeChangedPropIndex + 1, false, true)) > -1)
                    {
                        if (App._g58)
                            break;

                        if (!_g2622._g2653(line, ScopeChangedPropIndex - 1, "To", true, false, true))
                        {
                            _g3959._g4005(ref line, ref ScopeChangedPropIndex, memberName, scope, _g574, _g164);
                        }
                    }
                }

                // Renames only where the name directly follows _g3437._g3439 and a space.
                if (_g4147.Length > 0)
                    line = _g2622._g2669(line, (_g3437._g3439 + " " + memberName), (_g3437._g3439 + " " + _g4147), false, false, true);
            }
        }

        /// <summary>
        /// Replaces _g173 with a new list in which each entry is the result of its _g440, with
        /// _g2469 called on it. A null or empty list is left as it is.
        /// </summary>
        public void _g4163()
        {
            if ((_g173 != null) && _g173.Count != 0)
            {
                var AMR_Clones = new List<_g3889>();
                for (int i = 0; i < _g173.Count; i++)
                {
                    _g3889 clone = _g173[i]._g440;
                    AMR_Clones.Add(clone);

                    clone._g2469();
                }
                _g173 = AMR_Clones;
            }
        }

        /// <summary>
        /// Requires _g4145 to be non-null. When _g1125 is not negative, _g4145 is rebuilt from the
        /// looked-up text with its type name converted, and an empty lookup leaves it unchanged.
        /// </summary>
        public void _g4164()
        {
            if (_g4145._g2460._g1125 > -1)
            {
                string strInterface = Copyright_LorriVik_g3891._g3752.Copyright_LorriVik_g2541(_g4145._g2460._g1125);
                if (strInterface.Length > 0)
                {
                    _g2793._g2832(strInterface, out string dataType, out string typeChar, out string rankSpec);

                    string convertedType = _g4305._g4318(dataType);
                    _g3569.Copyright_LorriVik_g3576(ref typeChar, ref rankSpec);
                    _g4145 = new Copyright_LorriVik_g4191(convertedType, typeChar, rankSpec, new _g2184(), false);
                }
            }
        }
    }
}
