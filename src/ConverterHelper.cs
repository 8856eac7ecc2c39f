/*
 * Post-processes converted Visual Basic text in place through ref strings.
 * AddKeywordToDeclarationIfApplicable inserts Keywords.Overloads into a member declaration when
 * the member matches a base member, using ConversionState for the current type and base-type flag.
 * cleanupAttributeStatement rewrites an attribute in three stages. It pulls named initializers out
 * of the argument list. It runs the rest through StatementConverter with a temporary "Attribute"
 * suffix. It then strips that suffix and reattaches the initializers as ":=" pairs and any
 * "Assembly" target.
 */
using System.Collections.Generic;

internal static partial class ConverterHelper
{
    #region AddKeywordToDeclarationIfApplicable
    private static readonly HashSet<char> mathOperatorsOn2ndParam = new HashSet<char>() { '+', '-', '!', '~', '*', '/', '%', '<', '>' };

    public static void AddKeywordToDeclarationIfApplicable(ref string translatedCode, string memberName, string baseTypeName, BlockType parentBlockType, int location)
    {
        // A declaration that already carries Shadows or Overrides is returned unchanged, so
        // Overloads is never added alongside either.
        if (CodeText.IndexOfWholeWord(translatedCode, Keywords.Shadows, 0, false, true) > -1)
        {
            return;
        }

        if (CodeText.IndexOfWholeWord(translatedCode, Keywords.Overrides, 0, false, true) > -1)
        {
            return;
        }

        bool addKeyword = false;
        // The lookup runs only if the name is in BaseClassMembers.Names, or if the current type
        // has a base type and baseTypeName is non-empty. Any single match with RequiresModifier is
        // enough to add the keyword.
        if (BaseClassMembers.Names.Contains(memberName) || (ConversionState.HasBaseType && baseTypeName.Length > 0))
        {
            List<BaseMemberMatch> foundMembers = BaseMemberLookup.FindMembers(ConversionState.CurrentType, memberName);
            foreach (BaseMemberMatch foundMember in foundMembers)
            {
                if (foundMember.RequiresModifier)
                {
                    addKeyword = true;
                    break;
                }
            }
        }
        string foundBaseType;
        // This is a fallback when the lookup above found nothing. It searches the named base
        // type's hierarchy at the given location. The type name it returns is not used here.
        if (!addKeyword && baseTypeName.Length > 0 && TypeHierarchy.TryFindMember(baseTypeName, memberName, location, out foundBaseType))
        {
            addKeyword = true;
        }

        if (addKeyword)
        {
            // Overloads goes after Overridable or NotOverridable, otherwise before Async,
            // otherwise before the Sub, Function or Property word. For example, "Public
            // Overridable Function F()" becomes "Public Overridable Overloads Function F()".
            if (CodeText.IndexOfWholeWord(translatedCode, Keywords.Overridable, 0, false, true) > -1)
            {
                CodeText.ReplaceWholeWord(ref translatedCode, Keywords.Overridable + " ", Keywords.Overridable + " " + Keywords.Overloads + " ", false, false, true);
            }
            else if (CodeText.IndexOfWholeWord(translatedCode, Keywords.NotOverridable, 0, false, true) > -1)
            {
                CodeText.ReplaceWholeWord(ref translatedCode, Keywords.NotOverridable + " ", Keywords.NotOverridable + " " + Keywords.Overloads + " ", false, false, true);
            }
            else if (CodeText.IndexOfWholeWord(translatedCode, "Async", 0, false, true) > -1)
            {
                CodeText.ReplaceWholeWord(ref translatedCode, "Async ", Keywords.Overloads + " Async ", false, false, true);
            }
            else
            {
                string blueKeyword;
                switch (parentBlockType)
                {
                    case BlockType.SubBlock:
                        blueKeyword = Keywords.Sub;
                        break;
                    case BlockType.FunctionBlock:
                        blueKeyword = Keywords.Function;
                        break;
                    case BlockType.PropertyBlock:
                        blueKeyword = Keywords.Property;
                        break;
                    // For any other parent block type there is no declaration word to anchor on,
                    // so the text is left unchanged.
                    default:
                        return;
                }
                CodeText.ReplaceWholeWord(ref translatedCode, blueKeyword + " ", Keywords.Overloads + " " + blueKeyword + " ", false, false, true);
            }
        }
    }
    #endregion

    #region cleanupAttributeStatement
    /// <summary>
    /// Maps C# words to their Visual Basic counterparts, for example "this" to "Me" and the C# null
    /// word to Nothing.
    /// </summary>
    private static readonly Dictionary<string, string> _vbVars = new Dictionary<string, string>() {{"this", "Me"}, {Keywords.CSharpNull, Keywords.Nothing}, {Keywords.CSharpBase, Keywords.MyBase}, {Keywords.CSharpTrue, Keywords.True}, {Keywords.CSharpTypeof, Keywords.GetTypeOperator}, {Keywords.CSharpFalse, Keywords.False}, {Keywords.CSharpSizeof, Keywords.Len}};
    public static readonly HashSet<string> vbConstsToEscape = new HashSet<string>() { "vbTab", "vbVerticalTab", "vbFormFeed", "vbBack", "vbNullChar", "vbCr", "vbLf", "vbNewLine", "vbCrLf" };
    private static readonly List<string> cConsts = new List<string>() { "ControlChars.CrLf", "ControlChars.Lf", "ControlChars.Back", "ControlChars.Tab", "ControlChars.Cr", "ControlChars.VerticalTab", "ControlChars.FormFeed", "ControlChars.NullChar", "ControlChars.NewLine" };

    /// <summary>
    /// For example, Name(1, X = 2) is cut back to Name(1), and "X = 2" is held in initBraces.
    /// Name(1) is converted as NameAttribute(1), the suffix is then removed, and the converted
    /// initializer is appended with "=" turned into ":=".
    /// </summary>
    public static void cleanupAttributeStatement(ref string attributeStatement)
    {
        string initBraces = "";
        int i = attributeStatement.IndexOf('(');
        if (i > -1)
        {
            // If the opening parenthesis has no matching close, the method returns before any
            // change to the statement.
            int nextClosingIndex = Brackets.FindClosing(attributeStatement, i, BracketType.Round);
            if (nextClosingIndex > -1)
            {
                string potentialBraces = Brackets.GetTextBetween(attributeStatement, i, nextClosingIndex).Trim();
                // Empty parentheses skip the split, and the statement keeps its "()".
                if (potentialBraces.Length > 0)
                {
                    string[] commaSepValues = CodeText.SplitOutsideBrackets(potentialBraces, ',');
                    attributeStatement = attributeStatement.Substring(0, i);
                    string parametersPart = "";
                    bool initializerLabel = false;
                    for (int j = 0; j < commaSepValues.Length; j++)
                    {
                        string val = commaSepValues[j].Trim();
                        // After the first argument containing "=" outside strings, every later
                        // argument also counts as an initializer, even one without "=".
                        if (initializerLabel || CodeText.IndexOfOutsideStrings(val, '=', 0) > -1)
                        {
                            if (initBraces.Length > 0)
                            {
                                initBraces += ", ";
                            }
                            // Each initializer is converted on its own as a statement ending in
                            // ";". Only afterwards are its "=" signs outside strings turned into
                            // ":=".
                            val = StatementConverter.Convert(val + ";", true, false, null, true, "");

                            CodeText.ReplaceOutsideStrings(ref val, "=", ":=", false, false, true);
                            initBraces += val;
                            initializerLabel = true;
                        }
                        else
                        {
                            if (parametersPart.Length > 0)
                            {
                                parametersPart += ", ";
                            }
                            parametersPart += val;
                        }
                    }
                    attributeStatement += "(" + parametersPart + ")";
                }
            }
            else
            {
                return;
            }
        }


        int targetSeparator;
        string attributeTarget;
        // An "Assembly:" prefix is split off so the converter sees only the attribute. It is
        // restored at the end as "Assembly: ".
        if (StringTests.BeginsWith(attributeStatement, "Assembly:"))
        {
            targetSeparator = attributeStatement.IndexOf(':');
            attributeTarget = attributeStatement.Substring(0, targetSeparator);
            attributeStatement = attributeStatement.Substring(targetSeparator + 1).TrimStart(new char[0]);
        }
        else
        {
            attributeTarget = "";
        }

        bool addedAttributeSuffix = false;
        bool implicitAttr;
        i = attributeStatement.IndexOf('(');
        if (i == -1)
        {
            // An attribute with no parentheses gets "()" so that it converts as a constructor
            // call. The pair is removed again after conversion.
            implicitAttr = true;
            if (!StringTests.EndsWith(attributeStatement, "Attribute"))
            {
                addedAttributeSuffix = true;
                attributeStatement = attributeStatement + "Attribute";
            }
            attributeStatement = attributeStatement + "()";
        }
        else
        {
            implicitAttr = false;

            string attNameForReplacement = attributeStatement.Substring(0, i).TrimEnd(new char[0]);
            if (!StringTests.EndsWith(attNameForReplacement, "Attribute"))
            {
                addedAttributeSuffix = true;
                attributeStatement = attNameForReplacement + "Attribute" + attributeStatement.Substring(i);
            }
        }
        // The _m17 text is prepended only for the conversion. It is stripped afterwards only if
        // the output still starts with it.
        attributeStatement = StatementConverter.Convert(_m17 + attributeStatement + ";", true, false, null, true, "");
        if (StringTests.BeginsWith(attributeStatement, _m17))
        {
            attributeStatement = attributeStatement.Substring(_m17.Length);
        }
        i = attributeStatement.IndexOf('(');
        if (i > -1)
        {
            // The "Attribute" suffix is removed only when this method added it. A name that
            // already ended in "Attribute" keeps it.
            if (addedAttributeSuffix)
            {
                string attNameForReplacement = attributeStatement.Substring(0, i).TrimEnd(new char[0]);
                if (StringTests.EndsWith(attNameForReplacement, "Attribute"))
                {
                    attributeStatement = attNameForReplacement.Substring(0, attNameForReplacement.Length - "Attribute".Length) + attributeStatement.Substring(i);
                }
            }

            if (implicitAttr && StringTests.EndsWith(attributeStatement, "()"))
            {
                attributeStatement = attributeStatement.Substring(0, attributeStatement.Length - "()".Length);
            }
            // When initBraces is non-empty, the original statement had parentheses, so
            // implicitAttr is false and "()" is still present here.
            if (initBraces.Length > 0)
            {
                i = attributeStatement.IndexOf('(');
                int nextClosingIndex = Brackets.FindClosing(attributeStatement, i, BracketType.Round);
                if (nextClosingIndex > -1)
                {
                    // If the remaining argument list is empty, the initializers are inserted
                    // without a leading comma. Otherwise ", " separates them from the positional
                    // arguments.
                    if (CodeText.PreviousNonWhitespaceChar(attributeStatement, nextClosingIndex - 1) == '(')
                    {
                        attributeStatement = attributeStatement.Insert(nextClosingIndex, initBraces);
                    }
                    else
                    {
                        attributeStatement = attributeStatement.Insert(nextClosingIndex, ", " + initBraces);
                    }
                }
            }
        }
        attributeStatement = (attributeTarget.Length > 0 ? (attributeTarget + ": ") : "") + attributeStatement;
    }
    #endregion
}
