/*
 * Answers questions about types and rewrites C# parameter lists and variable declarations into VB
 * syntax. Most type queries ask several sources in turn and stop at the first hit. Built-in tables
 * or AUX_BCLResolver come first, then MemberLookup.Referenced and MemberLookup.Source, in an order
 * that varies by method. ConvertType maps one C# type name to its VB spelling, and
 * ConvertParameters and ParseDeclaration call it after splitting their input at top-level commas.
 * Two static flags record side effects of conversion (a Nothing type was seen, dynamic was
 * replaced by Object) and stay set across calls until Reset clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Utilities;

static class AUX_Utilities
{
    public const string g_cInstantVBTempAddition = "g_cInstantVBTempAddition";
    public const string g_cInstantVBTempAdditionEquals = "g_cInstantVBTempAdditionEquals";

    /// <summary>
    /// Exposes the same dictionary instance that ConvertType consults, so a caller that edits it
    /// changes the mappings ConvertType applies.
    /// </summary>
    public static Dictionary<string, string> g_dTypeMappings { get { return g_dTypeMappingsCustom; } }

    /// <summary>
    /// Clears both conversion flags. The second one is written through its backing field, so
    /// clearing it never adds a conversion message.
    /// </summary>
    public static void Reset()
    {
        g_bNothingDefined = false;
        g_bSubstitutedObjectForDynamic = false;
    }
    private static bool m_bNothingDefined = false;
    public static bool g_bNothingDefined
    {
        get { return m_bNothingDefined; }
        set { m_bNothingDefined = value; }
    }
    /// <summary>
    /// Backing field for g_bSubstitutedObject. Its name echoes the property but it is the stored
    /// flag, and Reset writes it directly.
    /// </summary>
    private static bool g_bSubstitutedObjectForDynamic = false;
    public static bool g_bSubstitutedObject
    {
        get { return g_bSubstitutedObjectForDynamic; }
        // Each assignment of true adds another SubstitutedObjectForDynamic message, even if the
        // flag was already set. Assigning false only clears the flag.
        set
        {
            g_bSubstitutedObjectForDynamic = value;
            if(value)
                ConversionMessages.Add(g_SCMessagesEnum.SubstitutedObjectForDynamic);
        }
    }

    /// <summary>
    /// True as soon as any of four checks says the type is an array: the BCL resolver, the
    /// type-name syntax, then the referenced and source lookups. Only the last two see the
    /// object-initializer text.
    /// </summary>
    public static bool IsArray(string p_cDataType, string p_cObjectInitForArray)
    {
        return AUX_BCLResolver.IsArray(p_cDataType) ||
               ExpressionUtil.IsArrayType(p_cDataType) ||
               MemberLookup.Referenced.IsArray(p_cDataType, p_cObjectInitForArray) ||
               MemberLookup.Source.IsArray(p_cDataType, p_cObjectInitForArray);
    }

    /// <summary>
    /// Checks source members before referenced ones. Because the result is a plain OR, the order
    /// only affects which lookup runs first.
    /// </summary>
    public static bool HasMember(string p_cDataType, string p_cMember)
    {
        return MemberLookup.Source.HasMember(p_cDataType, p_cMember) ||
               MemberLookup.Referenced.HasMember(p_cDataType, p_cMember);
    }

    /// <summary>
    /// Finds the first whole-word g_cNew that can start an object creation, for example in "new
    /// Foo()" the next character is a space, so it returns true with index 0.
    /// </summary>
    public static bool FindNewKeyword(string sExpr, out int iNewIndex)
    {
        int iNew = g_UtilStrings.IndexOfWord(sExpr, g_Keywords.g_cNew, 0, false, true);
        // No keyword at all falls through to the failure result of -1 and false.
        if (iNew > -1)
        {
            int iEquals = sExpr.IndexOf('=');
            // The keyword must come before any '=' in the text. For "x = new Foo()" it sits at 4,
            // after the '=' at 2, so the method returns false.
            if (iEquals == -1 || iNew < iEquals)
            {
                // A trailing keyword with nothing after it is rejected, so CharAt below always
                // reads text that follows it.
                if (!g_UtilStrings.EndsWithWord(sExpr, g_Keywords.g_cNew, false, true))
                {
                    char cNext = g_UtilStrings.CharAt(sExpr, iNew + g_Keywords.g_cNew.Length);
                    // A '(' or '=' directly after the keyword, as in "new(", is not treated as an
                    // object creation.
                    if (cNext != '(' && cNext != '=')
                    {
                        iNewIndex = iNew;
                        return true;
                    }
                }
            }
        }

        iNewIndex = -1;
        return false;
    }

    /// <summary>
    /// Only AUX_BCLResolver can supply the target type in sConvTo. The referenced and source
    /// lookups only report that a conversion exists, so a true result from them leaves sConvTo as
    /// the resolver left it.
    /// </summary>
    public static bool GetConversionType(string sType, string sMember, int iRank, out string sConvTo)
    {
        sConvTo = "";

        if (AUX_BCLResolver.GetConversionType(sType, sMember, out sConvTo))
        {
            return true;
        }

        if (MemberLookup.Referenced.HasConversionType(sType, sMember, iRank))
        {
            return true;
        }

        if (MemberLookup.Source.HasConversionType(sType, sMember, iRank))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true at the first source that knows a conversion for indexing sType with sIndex. A
    /// resolver hit fills both outputs; a hit in the referenced or source lookup fills only
    /// sMethodToConvertTo.
    /// </summary>
    public static bool GetIndexerConversion(string sType, string sIndex, int iRank,
        out string sConvTo, out string sMethodToConvertTo)
    {
        sConvTo = "";
        sMethodToConvertTo = "";

        AUX_ConvInfo convInfo = AUX_BCLResolver.GetIndexerConversion(sType, sIndex);
        if (convInfo != null)
        {
            sConvTo = convInfo.ConvertTo;
            sMethodToConvertTo = convInfo.MethodToConvertTo;
            return true;
        }
        
        AUX_SourceMemberInfo.ConvInfo info = MemberLookup.Referenced.GetIndexerConversion(sType, sIndex, iRank);
        if (info != null)
        {
            sMethodToConvertTo = info.MethodToConvertTo;
            return true;
        }

        info = MemberLookup.Source.GetIndexerConversion(sType, sIndex, iRank);
        if (info != null)
        {
            sMethodToConvertTo = info.MethodToConvertTo;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resolver first, then referenced, then source; the first true wins and the result is false
    /// only if all three decline.
    /// </summary>
    public static bool IsDictionary(string sType)
    {
        if (AUX_BCLResolver.IsDictionary(sType))
        {
            return true;
        }

        if (MemberLookup.Referenced.IsDictionary(sType))
        {
            return true;
        }

        if (MemberLookup.Source.IsDictionary(sType))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Built-in collection table first, then source, then referenced lookups.
    /// </summary>
    public static bool IsCollection(string p_cDataType)
    {
        return CollectionTypes.IsCollection(p_cDataType) ||
               MemberLookup.Source.IsCollection(p_cDataType) ||
               MemberLookup.Referenced.IsCollection(p_cDataType);
    }

    /// <summary>
    /// Built-in String and Object count as reference types. Every other built-in kind returns false
    /// through the default branch.
    /// </summary>
    public static bool IsReferenceType(string sType)
    {
        BuiltInTypeKind eKind = BuiltInTypes.GetKind(sType);
        switch (eKind)
        {
            case BuiltInTypeKind.String:
            case BuiltInTypeKind.Object:
                return true;
            // A name that is not a built-in keyword type is a reference type only if it is not a
            // known value type and is declared as a class in this conversion, the source or the
            // referenced lookup.
            case BuiltInTypeKind.None:
                if (BuiltInTypes.IsValueType(sType))
                {
                    return false;
                }
                if (DeclaredTypes.IsClass(sType))
                {
                    return true;
                }
                if (MemberLookup.Source.IsClass(sType))
                {
                    return true;
                }
                if (MemberLookup.Referenced.IsClass(sType))
                {
                    return true;
                }
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Mirror of IsReferenceType with collections added. String and Object return false, and every
    /// other built-in kind returns true.
    /// </summary>
    public static bool IsValueOrCollectionType(string sType)
    {
        BuiltInTypeKind eKind = BuiltInTypes.GetKind(sType);
        switch (eKind)
        {
            case BuiltInTypeKind.String:
            case BuiltInTypeKind.Object:
                return false;
            // For other names, a known value type, a collection or a struct in any of the three
            // sources returns true.
            case BuiltInTypeKind.None:
                if (BuiltInTypes.IsValueType(sType))
                {
                    return true;
                }
                if (CollectionTypes.IsCollection(sType) || DeclaredTypes.IsStruct(sType))
                {
                    return true;
                }
                if (MemberLookup.Source.IsCollection(sType) || MemberLookup.Source.IsStruct(sType))
                {
                    return true;
                }
                if (MemberLookup.Referenced.IsCollection(sType) || MemberLookup.Referenced.IsStruct(sType))
                {
                    return true;
                }
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Matches the short and fully qualified names exactly; C# string switch cases compare
    /// ordinally, so case matters.
    /// </summary>
    public static bool IsXNamespace(string sType)
    {
        switch (sType)
        {
            case "XNamespace":
            case "System.Xml.Linq.XNamespace":
                return true;
        }

        return false;
    }

    /// <summary>
    /// Recognises five framework types by short or fully qualified name, with the same exact-match
    /// rule.
    /// </summary>
    public static bool IsSpecialType(string sType)
    {
        switch (sType)
        {
            case "Uri":
            case "System.Uri":
            case "XName":
            case "System.Xml.Linq.XName":
            case "Type":
            case "System.Type":
            case "MethodBase":
            case "System.Reflection.MethodBase":
            case "IDictionary":
            case "System.Collections.IDictionary":
                return true;
        }

        return false;
    }

    public static bool IsXElement(string sType)
    {
        switch (sType)
        {
            case "XElement":
            case "System.Xml.Linq.XElement":
                return true;
        }

        return false;
    }

    /// <summary>
    /// Value types and collections report no indexer here before any lookup runs, even if a lookup
    /// would list one.
    /// </summary>
    public static bool HasIndexer(string sType, int iRank)
    {
        if (IsValueOrCollectionType(sType))
        {
            return false;
        }

        // Normalize rewrites sType in place, and the normalized name plus its base name are what
        // every lookup below receives.
        TypeNameUtil.Normalize(ref sType);
        string sBaseName = ExpressionUtil.NormalizeTypeName(sType);

        if (IndexerTypes.HasIndexer(sType, sBaseName, iRank))
        {
            return true;
        }

        if (MemberLookup.Referenced.HasIndexer(sType, sBaseName, iRank))
        {
            return true;
        }

        if (MemberLookup.Source.HasIndexer(sType, sBaseName, iRank))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlike HasIndexer, this neither filters value or collection types nor normalizes sType. It
    /// returns the first non-null list found, or null when no source has one.
    /// </summary>
    public static List<IndexerInfo> GetIndexers(string sType, int iRank)
    {
        string sBaseName = ExpressionUtil.NormalizeTypeName(sType);

        List<IndexerInfo> indexers = IndexerTypes.GetIndexers(sType, sBaseName, iRank);
        if (indexers != null)
        {
            return indexers;
        }

        indexers = MemberLookup.Referenced.GetIndexers(sType, sBaseName, iRank);
        if (indexers != null)
        {
            return indexers;
        }

        indexers = MemberLookup.Source.GetIndexers(sType, sBaseName, iRank);
        if (indexers != null)
        {
            return indexers;
        }

        return null;
    }

    /// <summary>
    /// Declared types first, then source, then referenced; same order as GetDefaultProperty, so the
    /// two stay consistent.
    /// </summary>
    public static bool HasDefaultProperty(string sType, int iRank)
    {
        if (DeclaredTypes.HasDefaultProperty(sType, iRank))
        {
            return true;
        }

        if (MemberLookup.Source.HasDefaultProperty(sType, iRank))
        {
            return true;
        }

        if (MemberLookup.Referenced.HasDefaultProperty(sType, iRank))
        {
            return true;
        }

        return false;
    }

    public static bool HasParameterizedProperty(string sType, int iRank)
    {
        if (DeclaredTypes.HasParameterizedProperty(sType, iRank))
        {
            return true;
        }

        if (MemberLookup.Source.HasParameterizedProperty(sType, iRank))
        {
            return true;
        }

        if (MemberLookup.Referenced.HasParameterizedProperty(sType, iRank))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each source is asked HasDefaultProperty before GetDefaultProperty, so the name comes from
    /// the first source that claims one. Returns null when none does.
    /// </summary>
    public static string GetDefaultProperty(string sType, int iRank)
    {
        if (DeclaredTypes.HasDefaultProperty(sType, iRank))
        {
            return DeclaredTypes.GetDefaultProperty(sType, iRank);
        }

        if (MemberLookup.Source.HasDefaultProperty(sType, iRank))
        {
            return MemberLookup.Source.GetDefaultProperty(sType, iRank);
        }

        if (MemberLookup.Referenced.HasDefaultProperty(sType, iRank))
        {
            return MemberLookup.Referenced.GetDefaultProperty(sType, iRank);
        }

        return null;
    }

    /// <summary>
    /// Maps a C# type name to the VB name used in output, and records side effects in the shared
    /// flags and type-usage registry.
    /// </summary>
    public static string ConvertType(string cType)
    {
        // Only sets the flag; the type still passes through the mapping below unchanged unless a
        // table maps it.
        if (cType == g_Keywords.g_cNothing)
        {
            g_bNothingDefined = true;
        }

        string cConverted;
        string cKeywordType;
        // Keyword types come from g_dKeywordTypeMappings. With QualifyUnsignedTypes set, "uint"
        // becomes "System.UInt32" instead of "UInteger", while "int" still falls to the default
        // branch and gives "Integer".
        if (g_dKeywordTypeMappings.TryGetValue(cType, out cKeywordType))
        {
            if (TargetOptions.QualifyUnsignedTypes)
            {
                switch (cType)
                {
                    case "sbyte":
                        cConverted = "System.SByte";
                        break;
                    case "ushort":
                        cConverted = "System.UInt16";
                        break;
                    case "uint":
                        cConverted = "System.UInt32";
                        break;
                    case "ulong":
                        cConverted = "System.UInt64";
                        break;
                    default:
                        cConverted = cKeywordType;
                        break;
                }
            }
            else
            {
                cConverted = cKeywordType;
            }
        }
        else
        {
            // dynamic has no keyword mapping, so it becomes Object and sets the substitution flag,
            // which also adds a conversion message.
            if (cType == "dynamic")
            {
                cConverted = "Object";
                g_bSubstitutedObject = true;
            }
            else if (g_dTypeMappingsCustom.ContainsKey(cType) && !UserTypes.IsDeclared(cType))
            {
                cConverted = g_dTypeMappingsCustom[cType];
            }
            else
            {
                cConverted = cType;
            }

            // Only non-keyword types are registered, and only when usage tracking is on and the
            // result is not empty.
            if (cConverted.Length > 0 && ConversionContext.TrackTypeUsage)
            {
                TypeUsage.Register(cConverted);
            }
        }

        return cConverted;
    }

    /// <summary>
    /// Takes the round-bracket contents starting at iPos and converts them as a parameter list. An
    /// empty list returns "".
    /// </summary>
    public static string ConvertParameterList(string sExpr, int iPos, int iScenario)
    {
        string sParams = BracketUtil.GetContents(sExpr, iPos, BracketKind.Round);
        string sConverted;

        if (sParams.Length > 0)
        {
            bool bUntyped = false;
            // A parameter with no inner space after trimming has no type, as in "(a, b)". If any
            // parameter is like that, the whole list is returned as written, here "a, b".
            foreach (string sParam in g_UtilStrings.SplitTopLevel(sParams, ','))
            {
                if (!sParam.Trim().Contains(" "))
                {
                    bUntyped = true;
                    break;
                }
            }

            if (bUntyped)
            {
                sConverted = sParams;
            }
            else
            {
                List<string> originalParams;
                int iParamCount;
                // Typed lists go through ConvertParameters with name resolution on and the
                // scenario in use. The renamed-name list and original parameters are not kept.
                sConverted = ConvertParameters(sParams, true, new List<string>(), out originalParams, out iParamCount,
                    "", "", false, false, false, true, iScenario, false);
                // Removes every "ByVal " that ConvertParameters added, so "(int a)" ends up as "a
                // As Integer" rather than "ByVal a As Integer".
                g_UtilStrings.ReplaceWord(ref sConverted, g_Keywords.g_cByVal + " ", "", true, false, true);
            }
        }
        else
        {
            sConverted = "";
        }

        return sConverted;
    }

    /// <summary>
    /// Converts each top-level comma-separated C# parameter to VB form and joins them with ", ".
    /// iParamCount is the split count and is set before the loop, so it is valid even on an early
    /// return.
    /// </summary>
    public static string ConvertParameters(string sParams, bool bResolveNames, List<string> renamedParams,
        out List<string> originalParams, out int iParamCount, string sClassName, string sMethodName,
        bool bIsDelegate, bool bIsEvent, bool bAddOutAttribute, bool bUseScenario, int iScenario, bool bLambda)
    {
        originalParams = null;
        string sResult = "";

        string[] sParamStr = g_UtilStrings.SplitTopLevel(sParams, ',');
        iParamCount = sParamStr.Length;

        for (int i = 0; i < iParamCount; i++)
        {
            sParamStr[i] = sParamStr[i].Trim();

            string sName, sTypeSuffix, sType, sNameSuffix, sModifiers;
            bool bPointer;
            string sDefault;
            bool bArglist;
            // Splits one parameter into name, type, suffixes, modifiers, default value and the
            // pointer and arglist markers; every later step works on these pieces.
            DeclarationParser.ParseParameter(sParamStr[i], bLambda, out sName, out sTypeSuffix, out sType,
                out sNameSuffix, out sModifiers, out bPointer, out sDefault, out bArglist);

            // A pointer type only adds a message; the parameter is still converted.
            if (bPointer)
            {
                ConversionMessages.Add(g_SCMessagesEnum.NoEquivalentToVoidPointerType);
            }

            // An __arglist parameter ends the whole conversion at once and returns "__arglist",
            // discarding the parameters already built.
            if (bArglist)
            {
                ConversionMessages.Add(g_SCMessagesEnum.NoEquivalentToArglistKeyword);
                return "__arglist";
            }

            // out becomes ByRef. With bAddOutAttribute set, an Out attribute is also added unless
            // the modifiers already carry one, in short or fully qualified form, first or later in
            // the list.
            if (g_UtilStrings.IndexOfWord(sModifiers, g_Keywords.g_cOut, 0, false, true) > -1)
            {
                g_UtilStrings.ReplaceWord(ref sModifiers, g_Keywords.g_cOut, g_Keywords.g_cByRef, false, false, true);

                if (bAddOutAttribute &&
                    !g_UtilStrings.StartsWithWord(sModifiers, "[Out", false, true) &&
                    g_UtilStrings.IndexOfCode(sModifiers, ", Out", 0, false, true) == -1 &&
                    !g_UtilStrings.StartsWithWord(sModifiers, "[System.Runtime.InteropServices.Out", false, true) &&
                    g_UtilStrings.IndexOfCode(sModifiers, ", System.Runtime.InteropServices.Out", 0, false, true) == -1)
                {
                    string sOutAttribute = "System.Runtime.InteropServices.Out()";
                    // If attributes already open the modifiers, the Out attribute is inserted just
                    // after the '['; otherwise it gets its own bracket in front.
                    if (g_UtilChars.StartsWith(sModifiers, '['))
                    {
                        sModifiers = sModifiers.Insert(1, sOutAttribute + ", ");
                    }
                    else
                    {
                        sModifiers = "[" + sOutAttribute + "] " + sModifiers;
                    }
                }
            }
            else if (g_UtilStrings.IndexOfWord(sModifiers, g_Keywords.g_cRef, 0, false, true) > -1)
            {
                g_UtilStrings.ReplaceWord(ref sModifiers, g_Keywords.g_cRef, g_Keywords.g_cByRef, false, false, true);
            }
            else if (OutputOptions.OmitByVal || bLambda)
            {
                sModifiers = sModifiers.Length > 0 ? sModifiers + " " : "";
            }
            else
            {
                sModifiers = (sModifiers.Length > 0 ? sModifiers + " " : "") + g_Keywords.g_cByVal;
            }

            // params becomes ParamArray as a whole word, after the ByRef/ByVal choice so both can
            // appear together.
            g_UtilStrings.ReplaceWord(ref sModifiers, g_Keywords.g_cParams, g_Keywords.g_cParamArray, false, false, true);

            string sAttributes;
            // Attributes are moved out of the modifiers into sAttributes, so they can be placed
            // before everything else in the result.
            if (g_UtilChars.StartsWith(sModifiers, '['))
            {
                string sAttributeTarget;
                bool bHasTarget;
                string sOtherAttributes;
                AttributeUtil.ExtractAttributes(ref sModifiers, out sAttributes, out sAttributeTarget, out bHasTarget, out sOtherAttributes);

                // Any bare Optional entry is qualified; for example "<Optional, In>" is rebuilt as
                // "<System.Runtime.InteropServices.Optional, In>". Other entries are trimmed and
                // kept in order.
                if (g_UtilChars.IndexOfText(sAttributes, "Optional") > -1)
                {
                    sAttributes = sAttributes.TrimStart('<').TrimEnd('>');
                    string[] sAttributeStr = g_UtilStrings.SplitTopLevel(sAttributes, ',');
                    for (int j = 0; j < sAttributeStr.Length; j++)
                    {
                        if (sAttributeStr[j].Trim() == "Optional")
                        {
                            sAttributeStr[j] = "System.Runtime.InteropServices.Optional";
                        }
                        else if (sAttributeStr[j].Trim() == "Optional()")
                        {
                            sAttributeStr[j] = "System.Runtime.InteropServices.Optional()";
                        }

                        if (j == 0)
                        {
                            sAttributes = sAttributeStr[j].Trim();
                        }
                        else
                        {
                            sAttributes = sAttributes + ", " + sAttributeStr[j].Trim();
                        }
                    }
                    sAttributes = "<" + sAttributes + ">";
                }
            }
            else
            {
                sAttributes = "";
            }

            int iBoundStart, iBoundEnd;
            // Array bounds are looked up in the unconverted source text, before the type is
            // mapped.
            bool bHasBounds = TypeNameUtil.TryGetArrayBounds(ConversionContext.Source, sType, sTypeSuffix, out iBoundStart, out iBoundEnd);

            // The list is created lazily at the first parameter, so originalParams stays null if
            // the loop body never runs.
            if (originalParams == null)
            {
                originalParams = new List<string>();
            }
            // Records the parameter built from the original, unconverted C# type so callers can
            // compare it with the VB result.
            originalParams.Add(DeclarationParser.BuildParameter(sType, sTypeSuffix, sNameSuffix, bHasBounds, iBoundStart, iBoundEnd));

            string sVBType = ConvertType(sType);
            string sConverted;
            // An unnamed lambda parameter becomes just its type with both suffixes. Otherwise the
            // name and As clause are built, and OutputOptions.ArraySuffixOnType decides whether
            // the name suffix follows the type or the name.
            if (bLambda && sName.Length == 0)
            {
                sConverted = sVBType + sTypeSuffix + sNameSuffix;
            }
            else if (OutputOptions.ArraySuffixOnType)
            {
                sConverted = (sModifiers.Length > 0 ? sModifiers + " " : "") + sName + " " + g_Keywords.g_cAs + " " + sVBType + sTypeSuffix + sNameSuffix;
            }
            else
            {
                sConverted = (sModifiers.Length > 0 ? sModifiers + " " : "") + sName + sNameSuffix + " " + g_Keywords.g_cAs + " " + sVBType + sTypeSuffix;
            }

            // A default value is rewritten for the VB type and the parameter becomes optional;
            // "int x = 5" would give "Optional ByVal x As Integer = 5" if the converter leaves "5"
            // as it is.
            if (sDefault.Length > 0)
            {
                DefaultValueConverter converter = new DefaultValueConverter(sVBType, sTypeSuffix, sNameSuffix);
                converter.Convert(ref sDefault);
                sConverted = "Optional " + sConverted + " = " + sDefault;
            }

            // Attributes go first, ahead of Optional and the modifiers.
            if (sAttributes.Length > 0)
            {
                sConverted = sAttributes + " " + sConverted;
            }

            // When the resolver supplies a non-empty new name, every whole-word use of the old
            // name in this parameter's text is replaced, and the old name is recorded in
            // renamedParams if a list was given.
            if (bResolveNames && sName.Length > 0)
            {
                ParameterRename rename = AUX_BCLResolver.GetParameterRename(sName, false, false, true, sClassName, sVBType,
                    bUseScenario ? iScenario : 0, false, false, sTypeSuffix, sNameSuffix, true, sMethodName, bIsDelegate, false, false);
                if (rename != null && rename.NewName.Length > 0)
                {
                    g_UtilStrings.ReplaceWord(ref sConverted, sName, rename.NewName, false, false, true);
                    if (renamedParams != null)
                    {
                        renamedParams.Add(sName);
                    }
                }
            }

            if (i == 0)
            {
                sResult = sConverted;
            }
            else
            {
                sResult = sResult + ", " + sConverted;
            }
        }

        return sResult;
    }

    /// <summary>
    /// Exact, unqualified names only; "System.Collections.ArrayList" would not match.
    /// </summary>
    public static bool IsLegacyCollection(string sType)
    {
        switch (sType)
        {
            case "ArrayList":
            case "Hashtable":
            case "Queue":
            case "Stack":
            case "StringCollection":
                return true;
        }

        return false;
    }

    public static bool IsDeclarationAt(string cExpr, int iPos)
    {
        return DeclarationParser.IsDeclarationAt(cExpr, iPos);
    }

    private static bool HasNoVBEquivalent(string sModifier)
    {
        switch (sModifier)
        {
            case "volatile":
            case "checked":
            case "unchecked":
                return true;
        }

        return false;
    }

    /// <summary>
    /// Splits a declaration into modifiers, converted type, array dimensions, type arguments and
    /// one name plus initializer per declarator. Returns false if cancelled or if the type or any
    /// name cannot be read; the outputs may then be partly filled.
    /// </summary>
    public static bool ParseDeclaration(string sDecl, bool bIsField,
        out string sModifiers, out string sType, out string sArrayDims, out List<string> names,
        out bool bHasInitializers, out List<string> initializers, out bool bHasTypeArguments, out string sTypeArguments)
    {
        sModifiers = "";
        sType = "";
        sArrayDims = "";
        names = new List<string>();
        initializers = new List<string>();
        bHasInitializers = false;
        sTypeArguments = "";
        bHasTypeArguments = false;

        sDecl = sDecl.Trim();
        // The const synonym is rewritten to g_cConst first, so the modifier loops below only need
        // to recognise one spelling.
        if (g_UtilStrings.IndexOfWord(sDecl, g_Keywords.g_cConstSynonym, 0, false, true) > -1)
        {
            g_UtilStrings.ReplaceWord(ref sDecl, g_Keywords.g_cConstSynonym, g_Keywords.g_cConst, false, false, true);
        }

        // Fields keep any leading access, static, const, readonly, shadows or unsafe word; locals
        // keep only const. Each kept word is appended to sModifiers with a single space.
        if (bIsField)
        {
            int iSpaceIndex = -1;
            // Each pass removes the first space-delimited word, and the first word that is neither
            // kept nor dropped ends the loop and is taken as the start of the type.
            while ((iSpaceIndex = g_UtilStrings.IndexOfCode(sDecl, ' ', 0)) > -1)
            {
                // Cancellation is checked once per word, so a cancelled run returns false with the
                // modifiers read so far.
                if (App.WasCancelled)
                    return false;

                string sModifier = sDecl.Substring(0, iSpaceIndex);
                if (sModifier == g_Keywords.g_cPublic ||
                    sModifier == g_Keywords.g_cPrivate ||
                    sModifier == g_Keywords.g_cProtected ||
                    sModifier == g_Keywords.g_cInternal ||
                    sModifier == g_Keywords.g_cStatic ||
                    sModifier == g_Keywords.g_cConst ||
                    sModifier == g_Keywords.g_cReadOnly ||
                    sModifier == g_Keywords.g_cShadows ||
                    sModifier == g_Keywords.g_cUnsafe)
                {
                    if (sModifiers.Length == 0)
                    {
                        sModifiers = sModifier;
                    }
                    else
                    {
                        sModifiers = sModifiers + " " + sModifier;
                    }
                    sDecl = sDecl.Substring(sModifier.Length + 1);
                }
                else if (HasNoVBEquivalent(sModifier))
                {
                    // The word is removed from the declaration and its note is flushed at once,
                    // one note per dropped word.
                    ConversionMessages.Add(NoteKind.ToDo, "There is no VB equivalent to '" + sModifier + "':");
                    ConversionMessages.Flush();
                    sDecl = sDecl.Substring(sModifier.Length + 1);
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            int iSpaceIndex = -1;
            while ((iSpaceIndex = g_UtilStrings.IndexOfCode(sDecl, ' ', 0)) > -1)
            {
                if (App.WasCancelled)
                    return false;

                string sModifier = sDecl.Substring(0, iSpaceIndex);
                if (sModifier == g_Keywords.g_cConst)
                {
                    if (sModifiers.Length == 0)
                    {
                        sModifiers = sModifier;
                    }
                    else
                    {
                        sModifiers = sModifiers + " " + sModifier;
                    }
                    sDecl = sDecl.Substring(sModifier.Length + 1);
                }
                else if (HasNoVBEquivalent(sModifier))
                {
                    ConversionMessages.Add(NoteKind.ToDo, "There is no VB equivalent to '" + sModifier + "':");
                    ConversionMessages.Flush();
                    sDecl = sDecl.Substring(sModifier.Length + 1);
                }
                else
                {
                    break;
                }
            }
        }

        // The type is the longest type-shaped prefix found by MatchType; if none is found the
        // declaration is rejected.
        string sDeclType = AUX_CommonRegex.MatchType(sDecl);
        if (sDeclType.Length == 0)
        {
            return false;
        }

        string sRemainingDecl = sDecl.Substring(sDeclType.Length);

        // A generic argument list right after the type, "(Of ...)", is cut out into sTypeArguments
        // with its parentheses. If "(Of " with a trailing space is not found, sTypeArguments stays
        // empty and the text is left in place.
        if (g_UtilChars.StartsWithText(g_UtilChars.TrimLeading(sRemainingDecl), "(Of"))
        {
            int iPos = g_UtilStrings.IndexOfCode(sRemainingDecl, "(" + g_Keywords.g_cOf + " ", 0, false, true);
            if (iPos > -1)
            {
                int iEndOfAL = BracketUtil.FindClose(sRemainingDecl, iPos, BracketKind.Round);

                sTypeArguments = "(" + BracketUtil.GetContents(sRemainingDecl, iPos, iEndOfAL) + ")";
                bHasTypeArguments = true;
                // When a '.' follows the argument list, the member after it is appended to
                // sTypeArguments and removed first, so the later Remove of the list still uses
                // valid positions.
                if (sRemainingDecl.Length > iEndOfAL + 1 && sRemainingDecl[iEndOfAL + 1] == '.')
                {
                    string sMet = ExpressionUtil.ReadForward(sRemainingDecl, iEndOfAL + 1, ExpressionStop.UnaryOps);
                    sTypeArguments = sTypeArguments + "." + sMet;
                    sRemainingDecl = sRemainingDecl.Remove(iEndOfAL + 1, sMet.Length + 1);
                }
                sRemainingDecl = sRemainingDecl.Remove(iPos, 1 + iEndOfAL - iPos);
            }
            else
            {
                sTypeArguments = "";
            }
        }

        // Square-bracket dimensions right after the type are copied, brackets included, into
        // sArrayDims and removed from the rest.
        if (g_UtilChars.StartsWith(sRemainingDecl.TrimStart(), '['))
        {
            int iStartDims = sRemainingDecl.IndexOf('[');
            int iEndDims = BracketUtil.FindMatching(sRemainingDecl, iStartDims, BracketKind.Square);
            if (iEndDims > -1)
            {
                sArrayDims = sRemainingDecl.Substring(iStartDims, 1 + iEndDims - iStartDims);
                sRemainingDecl = sRemainingDecl.Substring(iEndDims + 1);
            }
        }
        else if (!g_UtilChars.StartsWith(sRemainingDecl, ' '))
        {
            return false;
        }

        sType = ConvertType(sDeclType);

        string[] sDeclStr;
        // When the converted type equals g_cNothing, the rest is treated as a single declarator
        // and is not split at commas.
        if (sType == g_Keywords.g_cNothing)
        {
            sDeclStr = new string[] { sRemainingDecl };
        }
        else
        {
            sDeclStr = g_UtilStrings.SplitTopLevel(sRemainingDecl, ',');
        }
        for (int i = 0; i < sDeclStr.Length; i++)
        {
            string sOneDecl = sDeclStr[i].Trim();

            // Each declarator must start with an identifier; one bad declarator rejects the whole
            // declaration even after earlier names were added.
            string sName = AUX_CommonRegex.MatchIdentifier(sOneDecl);
            if (sName.Length == 0)
            {
                return false;
            }

            names.Add(sName);

            string sArr = sOneDecl.Trim().Substring(sName.Length);

            // The initializer is stored as written, leading '=' included: in "a, b = 2" the
            // entries are "" and " = 2". The lists stay parallel to names.
            if (g_UtilChars.StartsWith(sArr.TrimStart(), '='))
            {
                string sConvertedVB = sArr;
                initializers.Add(sConvertedVB);
                bHasInitializers = true;
            }
            else
            {
                initializers.Add("");
            }
        }

        return true;
    }

    /// <summary>
    /// Reads an event-handler style "+=" or "-=" statement into the text before the operator
    /// (sDelType), the delegate or lambda text (sDelExpr), and the operator and clause-end
    /// positions. All outputs keep their empty or -1 values if no form matches.
    /// </summary>
    public static void ParseDelegateAssignment(string sOrigExpr, AUX_AddOrSub eAddOrSub,
        out string sDelType, out string sDelExpr, out bool bIsLambda, out int iOpIndex, out int iEndOfDelClause)
    {
        sDelType = "";
        sDelExpr = "";
        bIsLambda = false;
        iOpIndex = -1;
        iEndOfDelClause = -1;

        string cAddORSub;
        if (eAddOrSub == AUX_AddOrSub.eAdd)
            cAddORSub = "+=";
        else
            cAddORSub = "-=";

        // Four spellings of the operator followed by g_cNew are tried, with and without a space
        // and with and without an opening parenthesis; the first found wins.
        int iOp = g_UtilStrings.IndexOfCode(sOrigExpr, cAddORSub + " " + g_Keywords.g_cNew, 0, false, true);
        if (iOp == -1)
            iOp = g_UtilStrings.IndexOfCode(sOrigExpr, cAddORSub + g_Keywords.g_cNew, 0, false, true);
        if (iOp == -1)
            iOp = g_UtilStrings.IndexOfCode(sOrigExpr, cAddORSub + " (" + g_Keywords.g_cNew, 0, false, true);
        if (iOp == -1)
            iOp = g_UtilStrings.IndexOfCode(sOrigExpr, cAddORSub + "(" + g_Keywords.g_cNew, 0, false, true);

        if (iOp > -1)
        {
            sDelType = sOrigExpr.Substring(0, iOp).Trim();

            iOpIndex = g_UtilChars.IndexOfBefore(sOrigExpr, sDelType, iOp);

            // More than one dot strips System and Global prefixes; no dot gets a System prefix
            // unless the resolver reports a non-system type. Exactly one dot, as in "a.b", is left
            // unchanged.
            if (g_UtilStrings.CountOf(sDelType, '.', false) > 1)
            {
                g_UtilStrings.ReplaceWord(ref sDelType, g_Keywords.g_cSystemNamespace + ".", "", false, false, true);
                g_UtilStrings.ReplaceWord(ref sDelType, g_Keywords.g_cGlobal + ".", "", false, false, true);
            }
            else if (g_UtilStrings.CountOf(sDelType, '.', false) == 0 && !AUX_BCLResolver.IsNonSystemType(sDelType))
            {
                sDelType = g_Keywords.g_cSystemNamespace + "." + sDelType;
            }

            int iStart = g_UtilStrings.IndexOfWord(sOrigExpr, g_Keywords.g_cNew, iOp, false, true);

            // The first '(' after the keyword opens the constructor arguments. If it opens "(Of ",
            // the generic list is skipped and the next '(' is used.
            int iEndOfParen = sOrigExpr.IndexOf('(', iStart);
            if (iEndOfParen > -1)
            {
                if (g_UtilChars.StartsWithText(sOrigExpr.Substring(iEndOfParen), "(Of "))
                {
                    int iEndOfAL = BracketUtil.FindClose(sOrigExpr, iEndOfParen, BracketKind.Round);
                    if (iEndOfAL > -1)
                    {
                        iEndOfParen = sOrigExpr.IndexOf('(', iEndOfAL + 1);
                    }
                }

                if (iEndOfParen > -1)
                {
                    int iEndOfArgs = BracketUtil.FindClose(sOrigExpr, iEndOfParen, BracketKind.Round);
                    iEndOfDelClause = iEndOfArgs;

                    if (iEndOfArgs > -1)
                    {
                        // When a '.' follows the closing parenthesis, the whole text from the
                        // keyword on becomes the expression and the clause runs to the last
                        // character; otherwise only the argument text inside the parentheses is
                        // kept.
                        if (iEndOfArgs < sOrigExpr.Length &&
                              g_UtilStrings.CharAt(sOrigExpr, iEndOfArgs + 1) == '.')
                        {
                            sDelExpr = sOrigExpr.Substring(iStart);
                            iEndOfDelClause = sOrigExpr.Length - 1;
                        }
                        else
                        {
                            sDelExpr = BracketUtil.GetContents(sOrigExpr, iEndOfParen, iEndOfArgs).Trim();
                        }
                    }
                    else
                    {
                        sDelExpr = sOrigExpr.Substring(iEndOfParen);
                    }

                    g_UtilStrings.ReplaceWord(ref sDelExpr, g_Keywords.g_cSystemNamespace + ".", "", false, false, true);

                    // A lambda inside the constructor returns at once, leaving the dot handling of
                    // this branch already applied.
                    if (IsLambda(sDelExpr))
                    {
                        bIsLambda = true;
                        return;
                    }
                }
            }
        }
        else
        {
            // No g_cNew follows the operator, so the text after the operator is classified in the
            // order written below: anonymous method, lambda by pattern, lambda by leading keyword,
            // parenthesized lambda, then method group.
            iOp = g_UtilStrings.IndexOfCode(sOrigExpr, cAddORSub, 0, false, true);
            if (iOp > -1 && iOp + cAddORSub.Length < sOrigExpr.Length)
            {
                string sFuncExpr = sOrigExpr.Substring(iOp + cAddORSub.Length).Trim();

                // For an anonymous method, sDelExpr is the type-shaped text after the delegate
                // keyword, with or without an opening parenthesis, and System prefixes are
                // removed.
                if (g_UtilChars.StartsWithText(sFuncExpr, g_Keywords.g_cDelegate + " AnonymousMethod"))
                {
                    sDelType = sOrigExpr.Substring(0, iOp).Trim();
                    sDelExpr = AUX_CommonRegex.MatchType(sFuncExpr.Substring(g_Keywords.g_cDelegate.Length));
                    g_UtilStrings.ReplaceWord(ref sDelExpr, g_Keywords.g_cSystemNamespace + ".", "", false, false, true);
                }
                else if (g_UtilChars.StartsWithText(sFuncExpr, "(" + g_Keywords.g_cDelegate + " AnonymousMethod"))
                {
                    sDelType = sOrigExpr.Substring(0, iOp).Trim();
                    sDelExpr = AUX_CommonRegex.MatchType(sFuncExpr.Substring(1 + g_Keywords.g_cDelegate.Length));
                    g_UtilStrings.ReplaceWord(ref sDelExpr, g_Keywords.g_cSystemNamespace + ".", "", false, false, true);
                }
                else if (AUX_CommonRegex.IsLambdaExpression(sFuncExpr))
                {
                    sDelType = sOrigExpr.Substring(0, iOp).Trim();
                    sDelExpr = sFuncExpr;
                }
                else if (IsLambda(sFuncExpr))
                {
                    bIsLambda = true;
                    sDelType = sOrigExpr.Substring(0, iOp).Trim();
                    sDelExpr = sFuncExpr;
                }
                else if (g_UtilChars.StartsWith(sFuncExpr, '('))
                {
                    int iEndOfArgs = BracketUtil.FindClose(sFuncExpr, 0, BracketKind.Round);
                    if (iEndOfArgs > -1 && iEndOfArgs + 1 < sFuncExpr.Length)
                    {
                        string sAfterDeclParen = sFuncExpr.Substring(iEndOfArgs + 1).TrimStart();
                        if (IsLambda(sAfterDeclParen))
                        {
                            bIsLambda = true;
                            sDelType = sOrigExpr.Substring(0, iOp).Trim();
                            sDelExpr = sFuncExpr;
                        }
                    }
                }
                else
                {
                    string sDelegateName = AUX_CommonRegex.MatchType(sFuncExpr);
                    if (AUX_BCLResolver.IsMethodGroup(sDelegateName))
                    {
                        // A method group inside round brackets takes its target by reading
                        // backward from the operator, so text before the brackets is not included.
                        if (BracketUtil.IsEnclosed(sOrigExpr, iOp, BracketKind.Round))
                        {
                            sDelType = ExpressionUtil.ReadBackward(sOrigExpr, iOp, ExpressionStop.None).Trim();
                        }
                        else
                        {
                            sDelType = sOrigExpr.Substring(0, iOp).Trim();
                        }

                        sDelExpr = sDelegateName;
                        g_UtilStrings.ReplaceWord(ref sDelExpr, g_Keywords.g_cSystemNamespace + ".", "", false, false, true);
                    }
                }

                // Positions are found by searching for the chosen texts, so the clause ends on the
                // last character of the first occurrence of sDelExpr at or after the operator.
                iOpIndex = g_UtilChars.IndexOfBefore(sOrigExpr, sDelType, iOp);
                iEndOfDelClause = g_UtilChars.IndexOfText(sOrigExpr, sDelExpr, iOp) + sDelExpr.Length - 1;

                // Same dot rule as the constructor branch, with an early return once prefixes are
                // stripped.
                if (g_UtilStrings.CountOf(sDelType, '.', false) > 1)
                {
                    g_UtilStrings.ReplaceWord(ref sDelType, g_Keywords.g_cSystemNamespace + ".", "", false, false, true);
                    g_UtilStrings.ReplaceWord(ref sDelType, g_Keywords.g_cGlobal + ".", "", false, false, true);
                    return;
                }

                if (g_UtilStrings.CountOf(sDelType, '.', false) == 0 && !AUX_BCLResolver.IsNonSystemType(sDelType))
                {
                    sDelType = g_Keywords.g_cSystemNamespace + "." + sDelType;
                }
            }
        }
    }

    /// <summary>
    /// Recognises VB lambdas by their leading Function or Sub, optionally async and optionally
    /// wrapped in an opening parenthesis.
    /// </summary>
    public static bool IsLambda(string sExpr)
    {
        return g_UtilStrings.StartsWithWord(sExpr, "Function", false, true) ||
               g_UtilStrings.StartsWithWord(sExpr, "(Function", false, true) ||
               g_UtilStrings.StartsWithWord(sExpr, "async Function", false, false) ||
               g_UtilStrings.StartsWithWord(sExpr, "(async Function", false, false) ||
               g_UtilStrings.StartsWithWord(sExpr, "Sub", false, true) ||
               g_UtilStrings.StartsWithWord(sExpr, "(Sub", false, true) ||
               g_UtilStrings.StartsWithWord(sExpr, "async Sub", false, false) ||
               g_UtilStrings.StartsWithWord(sExpr, "(async Sub", false, false);
    }

    /// <summary>
    /// Names ConvertType qualifies into framework types unless the user declares a type of the same
    /// name.
    /// </summary>
    private static readonly Dictionary<string, string> g_dTypeMappingsCustom = new Dictionary<string, string>()
    {
        { "Delegate", "System.Delegate" },
        { "Assembly", "System.Reflection.Assembly" },
        { "Module", "System.Reflection.Module" },
        { "Enum", "System.Enum" }
    };

    /// <summary>
    /// C# keyword types mapped to their VB names. Of the unsigned entries, only sbyte, ushort, uint
    /// and ulong are further qualified by ConvertType when QualifyUnsignedTypes is on; byte is not.
    /// </summary>
    public static Dictionary<string, string> g_dKeywordTypeMappings = new Dictionary<string, string>()
    {
        { "int", "Integer" },
        { "double", "Double" },
        { "string", "String" },
        { "bool", "Boolean" },
        { "object", "Object" },
        { "short", "Short" },
        { "long", "Long" },
        { "decimal", "Decimal" },
        { "float", "Single" },
        { "char", "Char" },
        { "byte", "Byte" },
        { "sbyte", "SByte" },
        { "ushort", "UShort" },
        { "uint", "UInteger" },
        { "ulong", "ULong" }
    };
}
