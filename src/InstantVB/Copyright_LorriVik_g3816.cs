/*
 * Rewrites one C# member declaration, held in _p0, as a VB declaration line and returns through
 * _p4 the kind of block that follows. Constructors, operators, indexers, functions, subs and
 * properties are each recognized and rebuilt. The text goes through a fixed order of edits:
 * generic lists are lifted out, modifiers are adjusted, indexer brackets become parentheses, and
 * the text is split into modifiers, return type, name and parameters and then reassembled. Clauses
 * from lookups on _g4158._g3600 and the interface registries are then appended, and some modifier
 * keywords are inserted. Besides _p0, it may insert lines into the line list passed second, append
 * wrapper properties to _p3 and report messages through _g2137._g2159.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace InstantVB
{
    internal static partial class Copyright_LorriVik_g3816
    {
        /// <summary>
        /// Works on _p0 in place; _p2 is the index of the current line within the list passed
        /// second, which is read for accessors and can receive inserted lines. Out values: _p17 is
        /// the final member name, _p9 the converted return type including any lifted generic list,
        /// _p14 whether a constructor was found, _p18 whether the parameter text began with the
        /// indexer keyword and a space, _p22 the split return-type parts, and the out string after
        /// _p18 holds any text found after a one-line accessor block.
        /// </summary>
        public static void _g3834(ref string _p0, System.Collections.Generic.List<string> Copyright_LorriVik_p1, int _p2, System.Text.StringBuilder _p3, out _g3638 _p4, string _p5, bool Copyright_LorriVik_p6, bool _p7, bool _p8, out string _p9, string _p10, System.Collections.Generic.List<string> Copyright_LorriVik_p11, string _p12, int _p13, out bool _p14, bool _p15, System.Collections.Generic.List<string> Copyright_LorriVik_p16, out string _p17, out bool _p18, bool _p19, System.Collections.Generic.Dictionary<string, string> _p20, out string Copyright_LorriVik_p21, out Copyright_LorriVik_g481 _p22)
        {
            // Every out value except _p4 gets a default here, so the early Finalize return and the
            // property path leave defined values; _p4 is assigned separately on each branch that
            // decides the block kind.
            _p14 = false;
            _p17 = "";
            _p9 = "";
            _p18 = false;
            Copyright_LorriVik_p21 = "";
            _p22 = null;

            // The check takes _p0 by ref, so it may also edit the text before the message about
            // read-only struct members is reported.
            if (Copyright_LorriVik_g531.Copyright_LorriVik_g556(ref _p0))
                _g2137._g2159(_g493.NoEquivalentToReadOnlyStructMembers_CSharpToVB);

            int leftParIndex = 0;
            string returnType = "";
            List<string> parameters = null;
            bool isEmptyPropertyBlock = false;

            // Run before any position is taken, so indexes computed later already reflect the
            // edited text.
            _p0 = _g2534.Copyright_LorriVik_g2576(_p0, "async", "Async", false, true);

            // A result of -1 means no parameter parenthesis was found; after the recomputation
            // further down, that value sends the text to the property branch.
            int inParenPos = _g565._g602(_p0);

            string methodGenericConstraintsText;
            // inParenPos is passed by ref so that it stays aligned with _p0 when constraint text
            // is cut out; the cut text comes back in methodGenericConstraintsText and is put back
            // after the member name in Sub and Function lines.
            Copyright_LorriVik_g3861(ref _p0, ref inParenPos, _p20, out methodGenericConstraintsText);

            string methodGenerics = "";

            // Finds the first "(Of" list, which may belong to the return type or to an explicit
            // interface prefix.
            int indexerGenericFirstIndex = _g2534._g2579(_p0, "(Of", 0, false, true);
            if (indexerGenericFirstIndex > -1)
            {
                // A generic list that starts after the parameter parenthesis belongs to a
                // parameter type, so it is ignored.
                if (inParenPos > -1 && indexerGenericFirstIndex > inParenPos)
                    indexerGenericFirstIndex = -1;
                else
                {
                    // The same applies when any plain '(' comes first: in "int Foo(x As List(Of
                    // T))" the '(' precedes "(Of", so the index is reset to -1.
                    int parenPos = _p0.IndexOf('(');
                    if (parenPos > -1 && parenPos < indexerGenericFirstIndex)
                        indexerGenericFirstIndex = -1;
                }
            }

            // Holds a generic list lifted off the return type; it is re-attached to the finished
            // line near the end and is also folded into _p9 and _p22.
            string startOfArrayType = "";

            if (indexerGenericFirstIndex > -1)
            {
                // _g302._g310 returns the index of the matching closing parenthesis of the "(Of"
                // list.
                int indexerGenericLastIndex = _g302._g310(_p0, indexerGenericFirstIndex);
                // A '.' right after the list means the list belongs to a prefix such as "IFoo(Of
                // T).Bar".
                if (_g2534._g2595(_p0, indexerGenericLastIndex + 1) == '.')
                {
                    int closeParPos = _p0.IndexOf('.', indexerGenericLastIndex + 1);

                    // Reads the member name that follows the dot, so the character after it can be
                    // checked.
                    string methodName = _g2042._g2052(_p0, closeParPos + 1);
                    int methodNameEndPos = closeParPos + methodName.Length + 1;

                    // The list is treated as the interface's own type arguments when the name ends
                    // the text, or is followed by a '(' that does not open another "(Of " list, or
                    // by '['.
                    if (methodNameEndPos == _p0.Length || _g2534._g2595(_p0, methodNameEndPos) == '(' && !_g2534._g2557(_p0, methodNameEndPos, "(Of ", true, true, true) || _g2534._g2595(_p0, methodNameEndPos) == '[')
                    {
                        // Kept in methodGenerics so it can be written back in the interface clause
                        // and used to count type parameters in the interface lookup.
                        methodGenerics = _p0.Substring(indexerGenericFirstIndex, 1 + indexerGenericLastIndex - indexerGenericFirstIndex);

                        _p0 = _p0.Substring(0, indexerGenericFirstIndex) + _p0.Substring(indexerGenericLastIndex + 1);
                    }
                    else
                    {
                        // Otherwise the text returned by _g2702._g2772, scanning from the
                        // character before the list, is taken as startOfArrayType, and that many
                        // characters are removed where the list starts.
                        startOfArrayType = _g2702._g2772(_p0, indexerGenericFirstIndex - 1, _g2700.UnaryOps);
                        _p0 = _p0.Remove(indexerGenericFirstIndex, startOfArrayType.Length);
                    }
                }
                else
                {
                    // Ensures a space after the list, so that removing it cannot join the return
                    // type to the next word.
                    if (indexerGenericLastIndex + 1 < _p0.Length && _p0[indexerGenericLastIndex + 1] != ' ')
                    {
                        _p0 = _p0.Insert(indexerGenericLastIndex + 1, " ");
                        // The inserted space lies before the parameter parenthesis, so that
                        // position moves right by one.
                        if (inParenPos > -1)
                            ++inParenPos;
                    }

                    // The return type's generic list is lifted out. "List(Of int) Foo(" becomes
                    // "List Foo(" with startOfArrayType "(Of int)".
                    startOfArrayType = _p0.Substring(indexerGenericFirstIndex, 1 + indexerGenericLastIndex - indexerGenericFirstIndex);
                    _p0 = _p0.Substring(0, indexerGenericFirstIndex) + _p0.Substring(indexerGenericLastIndex + 1);

                    // Looks for a second list after the first was removed: "List(Of int) IFoo(Of
                    // T).Bar(" first leaves "List IFoo(Of T).Bar(", and this search finds "(Of
                    // T)".
                    indexerGenericFirstIndex = _g2534._g2579(_p0, "(Of", 0, false, true);
                    if (indexerGenericFirstIndex > -1)
                    {
                        indexerGenericLastIndex = _g302._g310(_p0, indexerGenericFirstIndex);
                        // Only a list followed by '.' is moved into methodGenerics; the parameter
                        // position is not rechecked on this second search.
                        if (_g2534._g2595(_p0, indexerGenericLastIndex + 1) == '.')
                        {
                            methodGenerics = _p0.Substring(indexerGenericFirstIndex, 1 + indexerGenericLastIndex - indexerGenericFirstIndex);
                            _p0 = _p0.Substring(0, indexerGenericFirstIndex) + _p0.Substring(indexerGenericLastIndex + 1);
                        }
                    }
                }
            }

            // When _p8 is set this whole step is skipped, and no default access modifier is added
            // further down either.
            if (!_p8)
            {
                bool newToPublic;
                bool isEmptyMethod = false;
                // A Main with the static keyword keeps its modifiers, except that a leading
                // "private " becomes "Public ".
                if (_g2534._g2580(_p0, "Main", 0, true) > -1 && _g2534._g2580(_p0, _g733._g795, 0, true) > -1)
                {
                    newToPublic = false;

                    if (_g2534._g2557(_p0, 0, "private ", true, true, true))
                        _p0 = _g2534.Copyright_LorriVik_g2576(_p0, "private ", "Public ", false, true);
                }
                else if (_p19)
                {
                    // When _p19 is set, isEmptyMethod is true only when _p5 is empty; it is the
                    // only branch that sets isEmptyMethod.
                    newToPublic = true;

                    if (_p5.Length == 0)
                        isEmptyMethod = true;
                    else
                        isEmptyMethod = false;
                }
                else if (_p5.Length > 0)
                {
                    // _p5 found before the parameter parenthesis marks a constructor-like
                    // declaration; with a leading '~' it is a C# destructor.
                    int finalizePos = _g2534._g2579(_p0, _p5, 0, false, true);
                    if (finalizePos > -1 && finalizePos < inParenPos)
                    {
                        // Static members in this position do not get newToPublic.
                        if (_g2534._g2580(_p0, _g733._g795, 0, true) > -1)
                            newToPublic = false;
                        else if (_g2534._g2557(_p0, 0, '~', true))
                        {
                            // A destructor is replaced outright by the Finalize override, keeping
                            // the leading whitespace, and the method returns before any further
                            // conversion.
                            _p0 = _g2534._g2552(_p0) + "Protected Overrides Sub Finalize()";
                            _p4 = _g3638.SubBlock;
                            return;
                        }
                        else
                            newToPublic = true;
                    }
                    else
                        newToPublic = true;
                }
                else
                    newToPublic = false;

                // _g3827 receives both flags worked out above and edits the modifiers in _p0.
                _g3827(ref _p0, isEmptyMethod, newToPublic);
            }

            // convert static modifier to shared
            if (_g2534._g2580(_p0, _g733._g795, 0, true) > -1 && !_g2534._g2558(_p0, -1, _g733._g795, false, false, true))
                _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _g733._g795, _g3313._g3395, false, true);

            // Edits _p0 in place before the leading whitespace is captured below.
            _g3828(ref _p0);

            // Captured once here and put at the front of every rebuilt line and every inserted
            // line, so indentation is kept.
            string leadingWhiteSpace = _g2534._g2552(_p0);

            // convert indexer to property
            bool isIndexer;
            // An explicit interface indexer such as "IFoo.<keyword>[" is renamed to ".Item".
            if (_g2534._g2579(_p0, "." + _g733._g800 + "[", 0, false, true) > -1)
            {
                isIndexer = true;

                _p0 = _g2534._g2575(_p0, "." + _g733._g800, ".Item", false, false, true);
                int itemIndex = _g2534._g2579(_p0, ".Item", 0, false, true);
                int parenPos = _p0.IndexOf('[', itemIndex);
                // _g302._g310 finds the bracket that matches the one at parenPos.
                int closeParPos = _g302._g310(_p0, parenPos);
                if (closeParPos > -1)
                {
                    // Each replacement swaps one character for one character, so parenPos and
                    // closeParPos stay valid after the first swap. Once the brackets are
                    // parentheses, the indexer goes through the method branch below.
                    _p0 = _g2534._g2574(_p0, closeParPos, 1, ")");
                    _p0 = _g2534._g2574(_p0, parenPos, 1, "(");
                }
            }
            else
            {
                // Removes the space between the indexer keyword and '[', so the single search that
                // follows finds both spellings.
                _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _g3313.Copyright_LorriVik_g3371 + " [", _g3313.Copyright_LorriVik_g3371 + "[", false, true);

                if (_g2534._g2580(_p0, _g3313.Copyright_LorriVik_g3371 + "[", 0, true) > -1)
                {
                    isIndexer = true;

                    int subscriptIndex = _g2534._g2579(_p0, _g3313.Copyright_LorriVik_g3371 + "[", 0, false, true);
                    int parenPos = _p0.IndexOf('[', subscriptIndex);
                    int closeParPos = _g302._g310(_p0, parenPos);
                    if (closeParPos > -1)
                    {
                        _p0 = _g2534._g2574(_p0, closeParPos, 1, ")");
                        _p0 = _g2534._g2574(_p0, parenPos, 1, "(");
                    }
                }
                else
                    isIndexer = false;
            }

            bool isOperator = false;

            // Recomputed because the edits above changed both the length and the brackets of the
            // text.
            inParenPos = _g565._g602(_p0);
            if (inParenPos > -1)
            {
                string methodDeclarationText = _p0.Substring(0, inParenPos).Trim();

                // The last word before the parenthesis. For an indexer this is the indexer keyword
                // itself, which the interface lookup later maps to get_Item.
                _p17 = _g2534._g2599(methodDeclarationText); // method name

                bool constructorDefaultedToSharedModifier = false;

                // A declaration with no return type has at most two words before the parenthesis:
                // "Foo" alone, or a modifier and the name.
                int words = _g2534._g2578(methodDeclarationText, ' ', false).Length;
                if (_p5.Length == 0 && words <= 2)
                {
                    if (words == 2)
                    {
                        int accessModifierPos = _g2534._g2580(_p0, _g3313._g3395, 0, true);

                        // Two words count as a constructor when _g3465._g3510 is true or the
                        // shared modifier is among them before the parenthesis.
                        if (_g3465._g3510(_p0) || accessModifierPos > -1 && accessModifierPos < inParenPos)
                            constructorDefaultedToSharedModifier = true;
                    }
                    else if (words == 1)
                        constructorDefaultedToSharedModifier = true;

                    // A constructor found without a known class name (_p5 empty) is still
                    // converted, but a message about a constructor outside a class is reported.
                    if (constructorDefaultedToSharedModifier)
                        _g2137._g2159(_g493.ConstructorDeclaredOutsideOfClass_CSharpToVB);
                }

                // Text that contains the operator keyword is never treated as a constructor, even
                // when the name matches _p5.
                if ((_p17 == _p5 || constructorDefaultedToSharedModifier) && _g2534._g2580(_p0, _g733._g779, 0, true) == -1)
                {
                    _p14 = true;
                    // The name is replaced by _g3313's constructor name, and the paren position
                    // and declaration text are taken again because the name's length changed.
                    string newConstructorName = _g3313.Copyright_LorriVik_g776;
                    _p0 = _g2534._g2575(_p0, _p17, newConstructorName, false, false, true);
                    _p17 = newConstructorName;

                    inParenPos = _g2534._g2579(_p0, '(', 0);

                    methodDeclarationText = _p0.Substring(0, inParenPos).Trim();
                }

                // Everything before the name: the return type and modifiers, or only modifiers for
                // a constructor.
                string returnTypeOrNewPortion = methodDeclarationText.Substring(0, methodDeclarationText.Length - _p17.Length).Trim();

                string accessModifiers;

                if (_g2534._g2558(returnTypeOrNewPortion, -1, _g733._g779, false, false, true))
                {
                    // The increment and decrement messages are checked on _g2502._g2503's form of
                    // the whole line, so spacing such as "operator ++" does not hide them.
                    isOperator = true;

                    var noSpaceDeclar = _g2502._g2503(_p0);
                    if (noSpaceDeclar.Contains("operator++"))
                        _g2137._g2159(_g493.OverloadingIncrementOperator_CSharpToVB);
                    else if (noSpaceDeclar.Contains("operator--"))
                        _g2137._g2159(_g493.OverloadingDecrementOperator_CSharpToVB);

                    // The operator keyword is cut from the end, leaving the modifiers and the
                    // return type.
                    returnTypeOrNewPortion = returnTypeOrNewPortion.Substring(0, returnTypeOrNewPortion.Length - _g733._g779.Length).Trim();

                    if (_g2502.Copyright_LorriVik_g2511(returnTypeOrNewPortion, "implicit") > -1)
                    {
                        // For an implicit conversion operator the word before the parenthesis is
                        // the target type, so it becomes returnType and the name becomes
                        // _g3313._g3324. Everything left, with the implicit word replaced, is
                        // treated as modifiers.
                        returnTypeOrNewPortion = _g2534._g2575(returnTypeOrNewPortion, "implicit", _g3313._g3403, false, false, true);
                        returnType = _p17;
                        _p17 = _g3313._g3324;
                        accessModifiers = returnTypeOrNewPortion;
                    }
                    else if (_g2502.Copyright_LorriVik_g2511(returnTypeOrNewPortion, _g733._g753) > -1)
                    {
                        // Same handling as the implicit case, with the keyword _g733._g753
                        // replaced by its _g3313 counterpart.
                        returnTypeOrNewPortion = _g2534._g2575(returnTypeOrNewPortion, _g733._g753, _g3313.Copyright_LorriVik_g3376, false, false, true);
                        returnType = _p17;
                        _p17 = _g3313._g3324;
                        accessModifiers = returnTypeOrNewPortion;
                    }
                    else
                    {
                        // For other operators _g672._g688 takes the return type from the end of
                        // the text, and what is left in front becomes the modifiers.
                        returnType = _g672._g688(returnTypeOrNewPortion);
                        accessModifiers = returnTypeOrNewPortion.Substring(0, returnTypeOrNewPortion.Length - returnType.Length).Trim();
                    }
                }
                else
                {
                    isOperator = false;

                    // A constructor has no return type, so the whole portion before the name
                    // counts as modifiers.
                    if (_p14)
                        returnType = "";
                    else
                        returnType = _g672._g688(returnTypeOrNewPortion);

                    accessModifiers = returnTypeOrNewPortion.Substring(0, returnTypeOrNewPortion.Length - returnType.Length).Trim();
                }

                if (!_p8)
                {
                    // Default modifiers are added only when _p8 is not set: the _g788 constant for
                    // indexers and _g785 otherwise. When modifiers already exist, an indexer has
                    // _g785 replaced by _g788.
                    if (accessModifiers.Length == 0)
                    {
                        if (isIndexer)
                            accessModifiers = _g3313._g788;
                        else
                            accessModifiers = _g3313._g785;
                    }
                    else if (isIndexer)
                        accessModifiers = _g2534.Copyright_LorriVik_g2576(accessModifiers, _g3313._g785, _g3313._g788, false, true);
                }

                string remainingParamText = "";
                // _g302._g308 returns the text between the parameter parentheses.
                string paramText = _g302._g308(_p0, inParenPos);

                if (paramText.Length > 0)
                {
                    // When the parameters start with the indexer keyword and a space, _p18 is set
                    // and that prefix is removed, so the parameter converter never sees it.
                    _p18 = _g2502.Copyright_LorriVik_g2506(paramText, _g3313.Copyright_LorriVik_g3371 + " ");
                    if (_p18)
                        paramText = paramText.Substring(_g3313.Copyright_LorriVik_g3371.Length + 1);

                    // Converts the parameter list and returns it as text; it also returns the
                    // parameter list in parameters and a count or index in leftParIndex, both used
                    // by the overload, interface and iterator checks below. The flag argument is
                    // true only for a non-constructor with a non-void return type.
                    remainingParamText = Copyright_LorriVik_g3836(paramText, _p15, Copyright_LorriVik_p16, out parameters, out leftParIndex, _p17, !_p14 && returnType != _g733.Copyright_LorriVik_g811, _p0.Contains("Public ") || _p0.Contains("Protected "), false, -1, false);

                    // Reports a message when _g4158._g3600 marks this name and leftParIndex as an
                    // overload that differs only by ByRef.
                    if (_g4158._g3600.Copyright_LorriVik_g4191(_p17, leftParIndex))
                        _g2137._g2159(_g493.MethodHasOverloadWhichDiffersOnlyInParameterByRef_CSharpToVB);
                }

                // A constructor or a void return becomes a Sub: modifiers, the Sub keyword
                // constant, the name, the constraint text and the parameters, with no return
                // clause.
                if (_p14 || returnType == _g733.Copyright_LorriVik_g811)
                {
                    _p4 = _g3638.SubBlock;
                    _p0 = leadingWhiteSpace + (accessModifiers.Length > 0 ? accessModifiers + " " : "") + _g3313._g3398 + " " + _p17 + methodGenericConstraintsText + "(" + remainingParamText + ")";
                }
                else
                {
                    string newReturnType;
                    string subscript;
                    string elementReturnType;
                    if (_g2502._g2505(returnType, ']'))
                    {
                        // _g302._g320 returns the position of the '[' that matches the final ']'.
                        // For "int[]" this gives subscript "[]" and elementReturnType "int".
                        int bracketIndex = _g302._g320(returnType, returnType.Length - 1);
                        subscript = returnType.Substring(bracketIndex);
                        elementReturnType = returnType.Substring(0, bracketIndex).TrimEnd(Array.Empty<char>());
                    }
                    else
                    {
                        subscript = "";
                        elementReturnType = returnType;
                    }

                    // A return type starting with '(' is converted as a parameter-style list in
                    // isolated mode (last argument true), with no name or line list; _p22 stays
                    // null on this path.
                    if (_g2502._g2504(elementReturnType, '('))
                    {
                        string isolatedArguments = Copyright_LorriVik_g3836(_g302._g308(elementReturnType, 0), false, null, out _, out _, "", false, false, false, -1, true);
                        newReturnType = "(" + isolatedArguments + ")" + subscript;

                        _p9 = newReturnType;
                    }
                    else
                    {
                        // startOfArrayType goes into _p9 and _p22 but not into newReturnType,
                        // because the line gets it back near the end. "List" with "(Of int)" and
                        // "[]" gives _p9 "List(Of int)[]".
                        string baseType = _g4233._g4247(elementReturnType);
                        newReturnType = baseType + subscript;

                        _p9 = baseType + startOfArrayType + subscript;

                        _p22 = new Copyright_LorriVik_g481(baseType, startOfArrayType, subscript);
                    }

                    if (isOperator)
                    {
                        _p4 = _g3638.OperatorBlock;
                        // The names True and False are changed to IsTrue and IsFalse.
                        if (_p17 == "True")
                            _p17 = "IsTrue";
                        else if (_p17 == "False")
                            _p17 = "IsFalse";

                        // VB operators cannot be generic here, so constraint text is only reported
                        // and is not written into the operator line.
                        if (methodGenericConstraintsText.Length > 0)
                            _g2137._g2159(_g493.GenericOperators_CSharpToVB);

                        // _p10, when not empty, is written with a trailing space between the
                        // return keyword constant and the type.
                        _p0 = leadingWhiteSpace + (accessModifiers.Length > 0 ? accessModifiers + " " : "") + _g3313._g779 + " " + _p17 + "(" + remainingParamText + ") " + _g3313.Copyright_LorriVik_g736 + " " + (_p10.Length > 0 ? _p10 + " " : "") + newReturnType;
                    }
                    else if (isIndexer)
                    {
                        _p4 = _g3638.PropertyBlock;

                        // With any of the three flags set, the accessor block is on the same line
                        // starting at '{'. It is cut off and scanned for get and set; otherwise
                        // the following lines of the list are scanned from index _p2.
                        if (Copyright_LorriVik_p6 || _p7 || _p8)
                        {
                            int blockBeginIndex = _p0.IndexOf('{');

                            string dataAccessors = _p0.Substring(blockBeginIndex);
                            _p0 = _p0.Substring(0, blockBeginIndex).TrimEnd(' ');

                            _g565.Copyright_LorriVik_g606(dataAccessors, out var hasGetAccesor, out var hasSetAccessor);
                            // A missing setter adds the _g789 modifier and a missing getter adds
                            // the _g3406 modifier; when both accessors exist nothing is added.
                            if (!hasSetAccessor)
                                accessModifiers += (accessModifiers.Length > 0 ? " " : "") + _g3313._g789;
                            else if (!hasGetAccesor)
                                accessModifiers += (accessModifiers.Length > 0 ? " " : "") + _g3313.Copyright_LorriVik_g3406;
                        }
                        else
                        {
                            _g565._g605(Copyright_LorriVik_p1, _p2, out var hasGetAccesor, out var hasSetAccessor, out _, out _);

                            if (!hasSetAccessor)
                                accessModifiers += (accessModifiers.Length > 0 ? " " : "") + _g3313._g789;
                            else if (!hasGetAccesor)
                                accessModifiers += (accessModifiers.Length > 0 ? " " : "") + _g3313.Copyright_LorriVik_g3406;
                        }

                        if (methodGenericConstraintsText.Length > 0)
                            _g2137._g2159(_g493.GenericIndexers_CSharpToVB);

                        // Indexers always use the name Item, with the _g746 keyword constant
                        // placed before the modifiers.
                        _p0 = leadingWhiteSpace + _g3313.Copyright_LorriVik_g746 + " " + (accessModifiers.Length > 0 ? accessModifiers + " " : "") + _g3313.Copyright_LorriVik_g786 + " Item(" + remainingParamText + ") " + _g3313.Copyright_LorriVik_g736 + " " + (_p10.Length > 0 ? _p10 + " " : "") + newReturnType;
                    }
                    else
                    {
                        _p4 = _g3638.FunctionBlock;
                        // Generic constraints are kept here, unlike in the operator and indexer
                        // forms.
                        _p0 = leadingWhiteSpace + (accessModifiers.Length > 0 ? accessModifiers + " " : "") + _g3313._g3362 + " " + _p17 + methodGenericConstraintsText + "(" + remainingParamText + ") " + _g3313.Copyright_LorriVik_g736 + " " + (_p10.Length > 0 ? _p10 + " " : "") + newReturnType;
                    }
                }
            }
            else // property declaration
            {
                _p4 = _g3638.PropertyBlock;

                string blockBeginningComment = "";

                // A one-line property keeps its accessor block, from '{' to the matching '}', in
                // blockBeginningComment for scanning below.
                if (Copyright_LorriVik_p6 || _p7 || _p8)
                {
                    int blockBeginningIndex = _p0.IndexOf('{');
                    int blockEndingIndex = _g302._g310(_p0, blockBeginningIndex);

                    if (blockEndingIndex > -1)
                    {
                        blockBeginningComment = _p0.Substring(blockBeginningIndex, 1 + blockEndingIndex - blockBeginningIndex);

                        // Anything after the closing brace goes to the out string after _p18, so
                        // the caller can handle it separately.
                        if (blockEndingIndex < _p0.Length - 1)
                            Copyright_LorriVik_p21 = _p0.Substring(blockEndingIndex + 1);

                        _p0 = _p0.Substring(0, blockBeginningIndex).TrimEnd(' ');
                    }
                }

                _p17 = _g2042._g2049(_p0, -1); // property name

                // Searches from the end for the name, so a type that happens to contain the name's
                // text does not match first.
                int daRightIndex = _g2534._g2583(_p0, _p17, -1, true);
                string daLeftPart = _p0.Substring(0, daRightIndex).Trim();
                returnType = _g672._g688(daLeftPart); // data type

                string accessModifiers = daLeftPart.Substring(0, daLeftPart.Length - returnType.Length).Trim(); // access modifier
                // With _p8 set, a property with no modifiers keeps none.
                if (accessModifiers.Length == 0 && !_p8)
                    accessModifiers = _g3313._g785;

                string type;
                string subscript;
                // The type is split into element type and trailing subscript the same way as for
                // methods, so "string[]" yields type "string" and subscript "[]".
                if (_g2502._g2505(returnType, ']'))
                {
                    int bracketIndex = _g302._g320(returnType, returnType.Length - 1);
                    subscript = returnType.Substring(bracketIndex);
                    type = returnType.Substring(0, bracketIndex).TrimEnd(Array.Empty<char>());
                }
                else
                {
                    subscript = "";
                    type = returnType;
                }


                string newRetType = _g4233._g4247(type);
                string myRet = newRetType + subscript;

                // As with methods, startOfArrayType is in _p9 and _p22 but not in myRet; the line
                // gets it back after this branch.
                _p9 = newRetType + startOfArrayType + subscript;
                _p22 = new Copyright_LorriVik_g481(newRetType, startOfArrayType, subscript);

                if (Copyright_LorriVik_p6 || _p7 || _p8) // pre-data accessor
                {
                    _g565.Copyright_LorriVik_g606(blockBeginningComment, out bool hasGetAccessor, out bool hasSetAccessor);

                    if (!hasSetAccessor)
                        accessModifiers += (accessModifiers.Length > 0 ? " " : "") + _g3313._g789;
                    else if (!hasGetAccessor)
                        accessModifiers += (accessModifiers.Length > 0 ? " " : "") + _g3313.Copyright_LorriVik_g3406;
                    else
                        isEmptyPropertyBlock = true;
                }
                else
                {
                    _g565._g605(Copyright_LorriVik_p1, _p2, out var hasGetAccessor, out var hasSetAccessor, out int getAccessorBeginPos, out int setAccessorBeginPos);

                    if (!hasSetAccessor)
                    {
                        bool pairedUpWithMyBase = false;
                        // A property missing its setter gets one that forwards to the base
                        // property when _p12 is not empty, the modifier _g3313._g3387 is in the
                        // text, and _g4158._g3600._g4215 accepts the name.
                        if (_p12.Length > 0 && _g2534._g2580(_p0, _g3313._g3387, 0, true) > -1 && _g4158._g3600._g4215(_p17))
                        {
                            int methodBlockIndex = _g718._g724(Copyright_LorriVik_p1, _p2);
                            if (methodBlockIndex > -1)
                            {
                                // All four Inserts use the same index, so each pushes the earlier
                                // ones down; the final order is "set", "{", the MyBase assignment,
                                // "}". The lines use braces and semicolons.
                                Copyright_LorriVik_p1.Insert(methodBlockIndex, leadingWhiteSpace + _g3285._g3293 + "}");
                                Copyright_LorriVik_p1.Insert(methodBlockIndex, leadingWhiteSpace + _g3285._g3293 + _g3285._g3293 + "MyBase." + _p17 + " = value;");
                                Copyright_LorriVik_p1.Insert(methodBlockIndex, leadingWhiteSpace + _g3285._g3293 + "{");
                                Copyright_LorriVik_p1.Insert(methodBlockIndex, leadingWhiteSpace + _g3285._g3293 + "set");
                                pairedUpWithMyBase = true;
                            }
                        }

                        // Only a property that could not be paired with the base member is marked
                        // with the _g789 modifier.
                        if (!pairedUpWithMyBase)
                            accessModifiers += (accessModifiers.Length > 0 ? " " : "") + _g3313._g789;
                    }
                    else if (!hasGetAccessor)
                    {
                        bool pairedUpWithMyBase = false;
                        // Same check as for the setter, used here to add a getter that returns the
                        // base property.
                        if (_p12.Length > 0 && _g2534._g2580(_p0, _g3313._g3387, 0, true) > -1 && _g4158._g3600._g4215(_p17))
                        {
                            int methodBlockIndex = _g718._g724(Copyright_LorriVik_p1, _p2);
                            if (methodBlockIndex > -1)
                            {
                                // Inserted in reverse for the same reason, giving "get", "{",
                                // "Return MyBase.Name;", "}".
                                Copyright_LorriVik_p1.Insert(methodBlockIndex, leadingWhiteSpace + _g3285._g3293 + "}");
                                Copyright_LorriVik_p1.Insert(methodBlockIndex, leadingWhiteSpace + _g3285._g3293 + _g3285._g3293 + "Return MyBase." + _p17 + ";");
                                Copyright_LorriVik_p1.Insert(methodBlockIndex, leadingWhiteSpace + _g3285._g3293 + "{");
                                Copyright_LorriVik_p1.Insert(methodBlockIndex, leadingWhiteSpace + _g3285._g3293 + "get");
                                pairedUpWithMyBase = true;
                            }
                        }

                        if (!pairedUpWithMyBase)
                            accessModifiers += (accessModifiers.Length > 0 ? " " : "") + _g3313.Copyright_LorriVik_g3406;
                    }
                    else
                        isEmptyPropertyBlock = true;
                }

                if (methodGenericConstraintsText.Length > 0)
                    _g2137._g2159(_g493.GenericProperties_CSharpToVB);

                // Properties are written with empty parentheses after the name, plus the optional
                // _p10 prefix and the return type.
                _p0 = leadingWhiteSpace + (accessModifiers.Length > 0 ? accessModifiers + " " : "") + _g3313.Copyright_LorriVik_g786 + " " + _p17 + "() " + _g3313.Copyright_LorriVik_g736 + " " + (_p10.Length > 0 ? _p10 + " " : "") + myRet;
            }

            // Re-attaches the generic list lifted off the return type, now that the line ends with
            // the return clause.
            if (startOfArrayType.Length > 0)
            {
                bool pastChains = false;
                if (_p7)
                {
                    // When _p7 is set and the line has '=', the list goes just before the '=',
                    // after trimming the space before it, so it still follows the type rather than
                    // the value.
                    int eqPos = _p0.IndexOf('=');
                    if (eqPos > -1)
                    {
                        _p0 = _p0.Substring(0, eqPos).TrimEnd(Array.Empty<char>()) + startOfArrayType + " " + _p0.Substring(eqPos);
                        pastChains = true;
                    }
                }

                if (!pastChains)
                {
                    // A line ending in ']' gets the list before the matching '['. "As List[]" with
                    // "(Of int)" becomes "As List(Of int)[]"; otherwise the list is appended.
                    if (_g2502._g2505(_p0, ']'))
                    {
                        int lastCloseBracket = _g302._g320(_p0, _p0.Length - 1);
                        if (lastCloseBracket > -1)
                            _p0 = _p0.Insert(lastCloseBracket, startOfArrayType);
                    }
                    else
                        _p0 = _p0 + startOfArrayType;
                }
            }

            var indexOfDot = _p17.IndexOf('.');
            bool explicitInterfaceImplement;
            string interfaceFullTypeName;
            // A dotted name is an explicit interface member: "IFoo.Bar" gives interface "IFoo" and
            // name "Bar", and a leading '@' is trimmed from the short name.
            if (indexOfDot > -1)
            {
                explicitInterfaceImplement = true;

                string funcName = _g2042._g2048(_p17, -1);
                interfaceFullTypeName = _p17.Substring(0, _p17.Length - 1 - funcName.Length);
                funcName = funcName.TrimStart('@');

                _p0 = _g2534._g2575(_p0, _p17, funcName, false, false, true);
                _p17 = funcName;
            }
            else
            {
                explicitInterfaceImplement = false;
                interfaceFullTypeName = "";

                // _g3877 is not called for constructors or explicit interface members.
                if (!_p14)
                    _g3877(ref _p0, _p17, _p12, _p4, _p13);
            }

            // When _g4158._g3600._g4184 knows the name, its entries from _g4185 are joined as "
            // <_g3363 keyword> a, b, c" and appended to the line.
            if (_g4158._g3600._g4184(_p17))
            {
                var toAdd = _g4158._g3600._g4185(_p17);
                if (toAdd.Count > 0)
                {
                    int subBlockIndex;

                    // Finds the next line after the current one; only a line that is exactly "{"
                    // counts as an opening block, and then guard lines can be inserted after it.
                    int noBlockIndex = _g2702._g2764(Copyright_LorriVik_p1, _p2 + 1, true);
                    string maybeBlockLine;
                    if (noBlockIndex > -1)
                        maybeBlockLine = Copyright_LorriVik_p1[noBlockIndex].Trim();
                    else
                        maybeBlockLine = null;

                    if (maybeBlockLine == "{")
                        subBlockIndex = noBlockIndex; // multi-line
                    else
                        subBlockIndex = -1; // single-line

                    string subBlockWhiteSpace = _g2534._g2552(_p0) + _g3285._g3293;
                    var namesAdded = new HashSet<string>();
                    string newSubStatement = " " + _g3313._g3363;
                    // The first entry is written after a space and later ones after ", ", so two
                    // entries give " <keyword> a, b".
                    for (var mm = 0; mm < toAdd.Count; mm++)
                    {
                        if (mm == 0)
                            newSubStatement += " " + toAdd[mm];
                        else
                            newSubStatement += ", " + toAdd[mm];

                        // Guards are added only when the option is on, a block opens on the next
                        // line, and the entry has a dotted prefix other than Me or MyBase;
                        // namesAdded keeps each prefix to one guard.
                        if (Options._g3884.Copyright_LorriVik_g3891)
                        {
                            if (subBlockIndex > -1)
                            {
                                string typeName;
                                int lastDot = toAdd[mm].LastIndexOf('.');
                                if (lastDot > -1)
                                {
                                    typeName = toAdd[mm].Substring(0, lastDot);
                                    if (!namesAdded.Contains(typeName) && typeName != "Me" && typeName != "MyBase")
                                    {
                                        bool isForm;
                                        // The class counts as a form when _p12 is the full Form
                                        // type name, or is "Form" and the lookup resolves it to
                                        // that type.
                                        if (_p12 == "System.Windows.Forms.Form")
                                            isForm = true;
                                        else if (_p12 == "Form" && Copyright_LorriVik_g2931.Copyright_LorriVik_g3096("Form", "System.Windows.Forms.Form"))
                                            isForm = true;
                                        else
                                            isForm = false;

                                        bool isType = false;

                                        // The prefix must resolve to a type in the
                                        // System.Windows.Forms namespace, with the given
                                        // type-argument count, before a guard is written.
                                        if (isForm && Copyright_LorriVik_g2931._g175(typeName, out string nspace, out string toPass, out string fullTypeIDName, false, false) && _g2502.Copyright_LorriVik_g2506(nspace, "System.Windows.Forms") && _g920._g940(nspace, _g2005._g2014(toPass)))
                                            isType = true;

                                        if (isType)
                                        {
                                            // Both lines are inserted right after the "{" line;
                                            // the blank line goes first, so the guard ends up
                                            // above it. subBlockIndex stays valid because nothing
                                            // is inserted before it.
                                            Copyright_LorriVik_p1.Insert(subBlockIndex + 1, "");

                                            if (typeName.IndexOf('.') > -1)
                                                Copyright_LorriVik_p1.Insert(subBlockIndex + 1, subBlockWhiteSpace + "If Not " + typeName + ".IsHandleCreated Then Return");
                                            else
                                                Copyright_LorriVik_p1.Insert(subBlockIndex + 1, subBlockWhiteSpace + "If Not Me." + typeName + ".IsHandleCreated Then Return");

                                            namesAdded.Add(typeName);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    _p0 = _p0 + newSubStatement;

                    // Called after the clause is appended, with the same name used for the lookup.
                    _g4158._g3600.Copyright_LorriVik_g4186(_p17);
                }
            }

            if (!isOperator)
            {
                if (explicitInterfaceImplement)
                {
                    // The clause names the interface with its generic list and the short member
                    // name.
                    _p0 = _p0 + " " + _g3313.Copyright_LorriVik_g766 + " " + interfaceFullTypeName + methodGenerics + "." + _p17;

                    // The declaration's own name is then made unique. Interface "NS.IFoo" and
                    // member "Bar" give "IFoo_Bar", or "IFooGeneric_Bar" when the interface had a
                    // generic list.
                    if (methodGenerics.Length > 0)
                        _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _p17, _g2042._g2048(interfaceFullTypeName, -1) + "Generic_" + _p17.TrimStart('@'), false, true);
                    else
                        _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _p17, _g2042._g2048(interfaceFullTypeName, -1) + "_" + _p17.TrimStart('@'), false, true);

                    // For an indexer the _g746 keyword constant and its space are removed from the
                    // line.
                    if (isIndexer)
                        _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _g3313.Copyright_LorriVik_g746 + " ", "", false, true);
                    else
                    {
                        string typeParameterList;
                        if (methodGenerics.Length > 0)
                            typeParameterList = _g302._g307(methodGenerics, 0).Substring("Of".Length + 1).Trim();
                        else
                            typeParameterList = "";

                        string interfaceMemberType;
                        // A void return is passed to the lookup as "Void"; other types are first
                        // split into name, arguments and element by _g2702._g2743.
                        if (returnType == _g733.Copyright_LorriVik_g811)
                            interfaceMemberType = "Void";
                        else
                        {
                            _g2702._g2743(returnType, out string returnTypeName, out string returnTypeArguments, out string returnTypeElement);

                            bool isKnownReturnType = _g2005._g2012(_g3747._g3600._g2345, returnTypeName, returnTypeArguments, out int knownTypeValue, out int knownTypeExtra);

                            interfaceMemberType = _g565._g614(returnTypeName, startOfArrayType, returnTypeElement, isKnownReturnType, knownTypeValue, knownTypeExtra);
                        }

                        List<string> paramNameList = null;

                        int numberOfTypeParams;
                        if (methodGenerics.Length > 0)
                            numberOfTypeParams = _g2005._g2014(methodGenerics);
                        else
                            numberOfTypeParams = 0;

                        bool pass;
                        string actualDelegateDataType;
                        // The three registries are tried in order and only the first that knows
                        // the interface with this type-parameter count is asked; if none knows it,
                        // pass is false and nothing more changes.
                        if (_g4158._g3600._g622(interfaceFullTypeName, numberOfTypeParams))
                            pass = _g4158._g3600.Copyright_LorriVik_g3696(interfaceFullTypeName, typeParameterList, numberOfTypeParams, _p17, leftParIndex, parameters, interfaceMemberType, out _, out _, out _, out _, out paramNameList, out actualDelegateDataType, false);
                        else if (_g3599._g3600._g178(interfaceFullTypeName, numberOfTypeParams))
                            pass = _g3599._g3600._g3623(interfaceFullTypeName, typeParameterList, numberOfTypeParams, _p17, leftParIndex, parameters, interfaceMemberType, out _, out _, out _, out _, out paramNameList, out actualDelegateDataType, false);
                        else if (_g3599._g3600._g177(interfaceFullTypeName, numberOfTypeParams))
                            pass = _g3599._g3600._g3622(interfaceFullTypeName, typeParameterList, numberOfTypeParams, _p17, leftParIndex, parameters, interfaceMemberType, out _, out _, out _, out _, out paramNameList, out actualDelegateDataType, false);
                        else
                        {
                            pass = false;
                            actualDelegateDataType = "";
                        }

                        if (pass)
                        {
                            // On a match the parameter names in _p0 are rewritten to the
                            // interface's names, and constraint text is replaced by the returned
                            // delegate type when both are not empty.
                            _g3835(ref _p0, paramNameList, leftParIndex);

                            if (methodGenericConstraintsText.Length > 0 && actualDelegateDataType.Length > 0)
                                _p0 = _p0.Replace(methodGenericConstraintsText, actualDelegateDataType);
                        }
                    }
                }
                else if (!_p14 && Copyright_LorriVik_p11 != null)
                {
                    bool firstInterface = false;
                    string interfaceNameList = "";
                    var interfaceNamesAdded = new HashSet<string>();
                    foreach (string interfaceFullName in Copyright_LorriVik_p11)
                    {
                        if (!interfaceNamesAdded.Contains(interfaceFullName))
                        {
                            string typeParameterList;
                            string interfaceMemberGenericArguments = "";

                            // _g3465._g3508 splits the interface name into a type name and its
                            // generic arguments.
                            string myTypeName = _g3465._g3508(interfaceFullName, out bool hasGenericArguments, out string genericArguments);
                            int interfaceMemberNumberOfTypeParams;

                            if (hasGenericArguments)
                            {
                                typeParameterList = _g302._g307(genericArguments, 0).Substring("Of".Length + 1).Trim();

                                interfaceMemberGenericArguments = genericArguments;

                                // The member's copy of the generic arguments goes through _g3842
                                // and then _g3849; the unchanged genericArguments are still used
                                // to count type parameters.
                                _g3842(ref interfaceMemberGenericArguments);
                                _g3849(ref interfaceMemberGenericArguments);

                                interfaceMemberNumberOfTypeParams = _g2005._g2014(genericArguments);
                            }
                            else
                            {
                                typeParameterList = "";
                                interfaceMemberNumberOfTypeParams = 0;
                            }

                            string interfaceMemberType;
                            if (returnType == _g733.Copyright_LorriVik_g811)
                                interfaceMemberType = "Void";
                            else
                            {
                                _g2702._g2743(returnType, out string returnTypeName, out string returnTypeArguments, out string returnTypeElement);

                                bool isKnownReturnType = _g2005._g2012(_g3747._g3600._g2345, returnTypeName, returnTypeArguments, out int knownTypeValue, out int knownTypeExtra);

                                interfaceMemberType = _g565._g614(returnTypeName, startOfArrayType, returnTypeElement, isKnownReturnType, knownTypeValue, knownTypeExtra);
                            }

                            string interfaceMemberName = "";
                            string toPassInterfaceMemberName;
                            // When the name is the indexer keyword, the interface is searched for
                            // get_Item, and Item is written in the clause.
                            if (_p17 == _g3313.Copyright_LorriVik_g3371)
                                toPassInterfaceMemberName = "get_Item";
                            else
                                toPassInterfaceMemberName = _p17;

                            bool actualIsEvent = false;
                            bool actualIsProperty = false;
                            string actualReturnType = "";
                            List<string> actualParamNames = null;
                            bool pass;
                            string actualDelegateDataType;
                            if (_g4158._g3600._g622(myTypeName, interfaceMemberNumberOfTypeParams))
                                pass = _g4158._g3600.Copyright_LorriVik_g3696(myTypeName, typeParameterList, interfaceMemberNumberOfTypeParams, toPassInterfaceMemberName, leftParIndex, parameters, interfaceMemberType, out actualIsEvent, out interfaceMemberName, out actualIsProperty, out actualReturnType, out actualParamNames, out actualDelegateDataType, false);
                            else if (_g3599._g3600._g178(myTypeName, interfaceMemberNumberOfTypeParams))
                                pass = _g3599._g3600._g3623(myTypeName, typeParameterList, interfaceMemberNumberOfTypeParams, toPassInterfaceMemberName, leftParIndex, parameters, interfaceMemberType, out actualIsEvent, out interfaceMemberName, out actualIsProperty, out actualReturnType, out actualParamNames, out actualDelegateDataType, false);
                            else if (_g3599._g3600._g177(myTypeName, interfaceMemberNumberOfTypeParams))
                                pass = _g3599._g3600._g3622(myTypeName, typeParameterList, interfaceMemberNumberOfTypeParams, toPassInterfaceMemberName, leftParIndex, parameters, interfaceMemberType, out actualIsEvent, out interfaceMemberName, out actualIsProperty, out actualReturnType, out actualParamNames, out actualDelegateDataType, false);
                            else
                                pass = false;

                            // interfaceMemberName now holds the type that declares the matched
                            // member; each such type is handled once per declaration.
                            if (pass && !interfaceNamesAdded.Contains(interfaceMemberName))
                            {
                                interfaceNamesAdded.Add(interfaceMemberName);

                                string interfaceMemberAdditionalArguments;
                                // Events declared as properties with a known return type take "(Of
                                // returnType)"; other events take no arguments; every other member
                                // takes the interface's own generic arguments.
                                if (actualIsEvent)
                                {
                                    if (actualIsProperty)
                                    {
                                        if (actualReturnType.Length > 0)
                                        {
                                            _g3849(ref actualReturnType);
                                            interfaceMemberAdditionalArguments = "(Of " + _g2005._g2018(actualReturnType) + ")";
                                        }
                                        else
                                            interfaceMemberAdditionalArguments = interfaceMemberGenericArguments;
                                    }
                                    else
                                        interfaceMemberAdditionalArguments = "";
                                }
                                else
                                    interfaceMemberAdditionalArguments = interfaceMemberGenericArguments;

                                // Only when _g4158._g3600._g4168 returns false for this name,
                                // member, arguments and parameters is the match written out.
                                if (!_g4158._g3600._g4168(_p17, interfaceMemberName, interfaceMemberAdditionalArguments, leftParIndex, parameters))
                                {
                                    if (!isIndexer)
                                        _g3835(ref _p0, actualParamNames, leftParIndex);

                                    bool actualHasGenericStuff;
                                    string actualTypeName = interfaceMemberName;
                                    string actualTypeNameWithoutGenerics = _g2702._g2753(actualTypeName);
                                    string aimedAt;
                                    // aimedAt is the declaring type without generics plus the
                                    // chosen generic suffix, and is used only to detect duplicates
                                    // in the clause list.
                                    if (interfaceMemberAdditionalArguments.Length > 0)
                                    {
                                        actualHasGenericStuff = true;

                                        if (actualReturnType.Length > 0)
                                        {
                                            var toAdd = "(Of " + _g2005._g2018(actualReturnType) + ")";
                                            aimedAt = _g2702._g2753(interfaceMemberName) + toAdd;
                                            interfaceMemberName += toAdd;
                                        }
                                        else
                                        {
                                            aimedAt = _g2702._g2753(interfaceMemberName) + genericArguments;
                                            interfaceMemberName += genericArguments;
                                        }
                                    }
                                    else
                                    {
                                        actualHasGenericStuff = false;
                                        aimedAt = _g2702._g2753(interfaceMemberName);
                                    }

                                    string actualSimpleMemberName;
                                    if (toPassInterfaceMemberName == "get_Item")
                                        actualSimpleMemberName = "Item";
                                    else
                                        actualSimpleMemberName = toPassInterfaceMemberName;

                                    if (_g2502.Copyright_LorriVik_g2511(interfaceNameList, aimedAt + "." + actualSimpleMemberName) == -1)
                                    {
                                        // When the declaring type's name contains the interface
                                        // name and the lookup confirms it, the interface name as
                                        // written in the source is used.
                                        if (_g2502.Copyright_LorriVik_g2511(interfaceMemberName, interfaceFullName) > -1 && Copyright_LorriVik_g2931.Copyright_LorriVik_g3096(interfaceFullName, interfaceMemberName))
                                            interfaceMemberName = interfaceFullName;

                                        // For a property with both accessors on one line, when
                                        // option _g3924 is off, some interface members get a
                                        // private wrapper property instead of a clause entry.
                                        if (isEmptyPropertyBlock && !Options._g3884._g3924)
                                        {
                                            _g3925 interfaceMemberInfo;
                                            bool specialCase;
                                            if (_g4158._g3600.Copyright_LorriVik_g4216(_p17, actualTypeName))
                                                specialCase = true;
                                            else if (_g3599._g3600._g3625(_p17, interfaceMemberName, out interfaceMemberInfo) && !interfaceMemberInfo._g3933)
                                                specialCase = true;
                                            else
                                                specialCase = false;

                                            if (specialCase)
                                            {
                                                // A get-only wrapper is used when _g4216 is true, or
                                                // when _g3625 finds the member and its _g3933 flag
                                                // is false. "ICollection" and "Count" give "Private
                                                // ReadOnly Property ICollection_Count()", whose Get
                                                // returns Count.
                                                string hasGenStuffRemoved = actualTypeNameWithoutGenerics + (actualHasGenericStuff ? "Generic" : "") + "_" + _p17.TrimStart('@');

                                                _p3.Append("\r\n" + leadingWhiteSpace + "Private ReadOnly Property " + hasGenStuffRemoved + "() As " + _p9 + " Implements " + interfaceMemberName + "." + actualSimpleMemberName);
                                                _p3.Append("\r\n" + leadingWhiteSpace + _g3285._g3293 + "Get");
                                                _p3.Append("\r\n" + leadingWhiteSpace + _g3285._g3293 + _g3285._g3293 + "Return " + _p17);
                                                _p3.Append("\r\n" + leadingWhiteSpace + _g3285._g3293 + "End Get");
                                                _p3.Append("\r\n" + leadingWhiteSpace + "End Property");
                                                // The wrapper is appended to _p3 rather than to the
                                                // line, and continue skips adding this member to the
                                                // clause list.
                                                continue;
                                            }
                                            else
                                            {
                                                bool specialCase2;
                                                if (_g4158._g3600._g4217(_p17, actualTypeName))
                                                    specialCase2 = true;
                                                else if (_g3599._g3600._g3625(_p17, interfaceMemberName, out interfaceMemberInfo) && !interfaceMemberInfo._g3932)
                                                    specialCase2 = true;
                                                else
                                                    specialCase2 = false;

                                                if (specialCase2)
                                                {
                                                    string hasGenStuffRemoved = actualTypeNameWithoutGenerics + (actualHasGenericStuff ? "Generic" : "") + "_" + _p17.TrimStart('@');

                                                    // The set-only wrapper, chosen through _g4217 or the
                                                    // _g3932 flag, assigns value to the property.
                                                    _p3.Append("\r\n" + leadingWhiteSpace + "Private WriteOnly Property " + hasGenStuffRemoved + "() As " + _p9 + " Implements " + interfaceMemberName + "." + actualSimpleMemberName);
                                                    _p3.Append("\r\n" + leadingWhiteSpace + _g3285._g3293 + "Set(ByVal value As " + _p9 + ")");
                                                    _p3.Append("\r\n" + leadingWhiteSpace + _g3285._g3293 + _g3285._g3293 + _p17 + " = value");
                                                    _p3.Append("\r\n" + leadingWhiteSpace + _g3285._g3293 + "End Set");
                                                    _p3.Append("\r\n" + leadingWhiteSpace + "End Property");
                                                    continue;
                                                }
                                            }
                                        }

                                        // The first entry starts the clause with the keyword
                                        // constant and later entries are joined with ", ", giving
                                        // " <keyword> IA.M, IB.M".
                                        if (firstInterface)
                                            interfaceNameList += ", " + interfaceMemberName + "." + actualSimpleMemberName;
                                        else
                                        {
                                            interfaceNameList = " " + _g3313.Copyright_LorriVik_g766 + " " + interfaceMemberName + "." + actualSimpleMemberName;
                                            firstInterface = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (interfaceNameList.Length > 0)
                    {
                        // The System.Collections.Generic prefix is removed from the whole clause
                        // only when "IList" resolves to that namespace's IList.
                        if (_g2502.Copyright_LorriVik_g2511(interfaceNameList, "System.Collections.Generic.") > -1 && Copyright_LorriVik_g2931.Copyright_LorriVik_g3096("IList", "System.Collections.Generic.IList"))
                            _p0 = _p0 + interfaceNameList.Replace("System.Collections.Generic.", "");
                        else
                            _p0 = _p0 + interfaceNameList;
                    }
                }
            }

            // Skipped when the line already has the _g3394 modifier; otherwise it is added if the
            // base type's member set contains the name, with indexers looked up as get_Item.
            if (_g2534._g2580(_p0, _g3313._g3394, 0, true) == -1)
            {
                string lookupMemberName = _p17 == _g3313.Copyright_LorriVik_g3371 ? "get_Item" : _p17;
                _g4088 baseTypeMembers = _g4158._g3600._g2630;
                if (baseTypeMembers != null && baseTypeMembers.Copyright_LorriVik_g4101(lookupMemberName))
                {
                    // An existing _g3385 modifier is replaced in place. Otherwise _g3394 goes
                    // before the Sub, Function or Property keyword constant that matches _p4.
                    int index = _g2534._g2580(_p0, _g3313._g3385, 0, true);
                    if (index > -1)
                        _p0 = _g2534._g2574(_p0, index, _g3313._g3385.Length, _g3313._g3394);
                    else if (_p4 == _g3638.SubBlock)
                        _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _g3313._g3398, _g3313._g3394 + " " + _g3313._g3398, false, true);
                    else if (_p4 == _g3638.FunctionBlock)
                        _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _g3313._g3362, _g3313._g3394 + " " + _g3313._g3362, false, true);
                    else if (_p4 == _g3638.PropertyBlock)
                    {
                        // When the _g789 modifier directly precedes the property keyword, _g3394
                        // goes before that pair so the two modifiers stay together.
                        if (_g2534._g2580(_p0, _g3313._g789 + " " + _g3313.Copyright_LorriVik_g786, 0, true) > -1)
                            _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _g3313._g789 + " " + _g3313.Copyright_LorriVik_g786, _g3313._g3394 + " " + _g3313._g789 + " " + _g3313.Copyright_LorriVik_g786, false, true);
                        else
                            _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _g3313.Copyright_LorriVik_g786, _g3313._g3394 + " " + _g3313.Copyright_LorriVik_g786, false, true);
                    }
                }
            }

            if (_p4 == _g3638.PropertyBlock)
            {
                // When _g4158._g3600._g4232 accepts the name and leftParIndex, the property name
                // followed by "(" is replaced by the name from Options._g3884._g3885.
                if (_g4158._g3600._g4232(_p17, leftParIndex))
                    _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _p17 + "(", Options._g3884._g3885(_p17) + "(", false, true);
            }

            if (_p4 == _g3638.PropertyBlock || _p4 == _g3638.FunctionBlock)
            {
                // When _g4224 accepts the name, leftParIndex and _p18, "Iterator " is placed
                // before the Property or Function keyword; Sub and Operator blocks never get it.
                if (_g4158._g3600._g4224(_p17, leftParIndex, _p18))
                {
                    if (_p4 == _g3638.PropertyBlock)
                        _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _g3313.Copyright_LorriVik_g786, "Iterator " + _g3313.Copyright_LorriVik_g786, false, true);
                    else
                    {
                        if (_p4 == _g3638.FunctionBlock)
                            _p0 = _g2534.Copyright_LorriVik_g2576(_p0, _g3313._g3362, "Iterator " + _g3313._g3362, false, true);
                    }
                }
            }
        }
    }
}
