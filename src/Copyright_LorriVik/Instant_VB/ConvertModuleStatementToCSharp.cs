/*
 * Converts single member, bodiless-method and auto-property statement lines that arrive by ref,
 * and rewrites each line in place. Every helper first asks CommentHandler whether the line sits
 * inside a comment. If it does, the helper rewrites the line with formConvertedString, sets
 * isCommentedOut and stops. Otherwise it passes the line to
 * MemberDeclarationConverter.convertDeclaration and post-processes the result. The caller's ref
 * whitespace string is cleared after use so it is consumed only once. The auto-property helper can
 * also expand the property into a backing field plus Get/Set blocks, which it appends to
 * convertedLines.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Copyright_LorriVik.Instant_VB
{
	internal static partial class ConvertModuleStatementToCSharp
	{
		/// <summary>
		/// Converts a plain member declaration, making its member name visible on MemberNameStack
		/// while convertDeclaration runs.
		/// </summary>
		private static void convertMemberStatement(ref string statementParentLineText, TypeBlockInfo typeInfo, List<string> parentInnerStatementLineTexts, int statementStartIndex, StringBuilder convertedLines, ref string initExistingWhitespace, out bool isPartial, out bool isCommentedOut)
		{
			isPartial = false;
			isCommentedOut = false;

			// In the commented-out case nothing is pushed, hasMemberDeclarations is left unchanged
			// and isPartial stays false.
			if (CommentHandler.isFoundInComment(statementParentLineText))
			{
				statementParentLineText = CommentHandler.formConvertedString(statementParentLineText);
				isCommentedOut = true;
				return;
			}

			// This push is paired with the pop right after convertDeclaration, so the stack depth
			// is unchanged after a normal return.
			MemberNameStack.push(StringHelper.getMemberName(parentInnerStatementLineTexts, statementStartIndex));
			typeInfo.hasMemberDeclarations = true;

			BlockType statementType;
			bool isEnum;
			string identifier, typeName, convertedInitializer;
			TypeStructure originalType;
			MemberDeclarationConverter.convertDeclaration(ref statementParentLineText, parentInnerStatementLineTexts, statementStartIndex, convertedLines, out statementType, typeInfo.containingTypeName, false, false, false, out typeName, initExistingWhitespace, null, "", 0, out isEnum, false, null, out identifier, out isPartial, true, null, out convertedInitializer, out originalType);
			MemberNameStack.pop();

			// Cleared so later statements do not reuse the leading whitespace that the first
			// converted statement already took.
			initExistingWhitespace = "";

			// After conversion, occurrences of the reserved name are escaped via escapeIdentifier,
			// and the ParamArray keyword is replaced with the literal "<@ParamArray>".
			StringHelper.replaceWord(ref statementParentLineText, Keywords.RESERVED_NAME, StringHelper.escapeIdentifier(Keywords.RESERVED_NAME), false, false, true);
			StringHelper.replaceKeyword(ref statementParentLineText, Keywords.PARAM_ARRAY, "<@ParamArray>", false, false, true);
		}

		/// <summary>
		/// Converts a method declaration that has no body and reports, through endStatement, the
		/// closing line the caller should emit for it.
		/// </summary>
		private static void convertBodilessMethodStatement(ref string statementParentLineText, List<string> parentInnerStatementLineTexts, int statementStartIndex, StringBuilder convertedLines, TypeBlockInfo typeInfo, string statementPrefix, ref bool hasPendingAttributes, ref string pendingAttributes, ref string existingWhitespace, out bool isPartial, out string endStatement, out bool isCommentedOut)
		{
			isPartial = false;
			endStatement = "";
			isCommentedOut = false;

			BlockType statementType;
			bool isEnum;
			string identifier, typeName, convertedInitializer;
			TypeStructure originalType;

			if (CommentHandler.isFoundInComment(statementParentLineText))
			{
				// Keeps the original leading whitespace, then adds statementPrefix, a space, the
				// trimmed text and a trailing ";". Pending attributes are discarded so they do not
				// attach to the next statement.
				statementParentLineText = CommentHandler.formConvertedString(StringHelper.getLeadingWhitespace(statementParentLineText) + statementPrefix + " " + statementParentLineText.TrimStart() + ";");
				hasPendingAttributes = false;
				pendingAttributes = "";
				isCommentedOut = true;
				return;
			}

			MemberDeclarationConverter.convertDeclaration(ref statementParentLineText, parentInnerStatementLineTexts, statementStartIndex, convertedLines, out statementType, typeInfo.containingTypeName, false, false, false, out typeName, existingWhitespace, null, "", 0, out isEnum, false, null, out identifier, out isPartial, false, null, out convertedInitializer, out originalType);
			existingWhitespace = "";

			// Drops the extern keyword together with its trailing space from the converted line.
			StringHelper.replaceWord(ref statementParentLineText, Keywords.EXTERN + " ", "", false, false, true);

			// endStatement begins with a newline and copies the converted line's indentation. For
			// any block type other than Sub, Function or Property it stays empty.
			switch (statementType)
			{
				case BlockType.SubBlock:
					endStatement = StringHelper.NEW_LINE + StringHelper.getLeadingWhitespace(statementParentLineText) + Keywords.END_SUB;
					break;
				case BlockType.FunctionBlock:
					endStatement = StringHelper.NEW_LINE + StringHelper.getLeadingWhitespace(statementParentLineText) + Keywords.END_FUNCTION;
					break;
				case BlockType.PropertyBlock:
					endStatement = StringHelper.NEW_LINE + StringHelper.getLeadingWhitespace(statementParentLineText) + Keywords.END_PROPERTY;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Converts an auto-property, either finishing it inline or expanding it into a backing
		/// field plus explicit accessors; isExpanded reports which path was taken.
		/// </summary>
		private static void convertAutoPropertyStatement(ref string statementParentLineText, TypeBlockInfo typeInfo, StringBuilder convertedLines, List<string> parentInnerStatementLineTexts, int statementStartIndex, bool hasAttributes, string attributes, ref string existingWhitespace, out bool isPartial, out bool isExpanded, out bool isCommentedOut)
		{
			isPartial = false;
			isExpanded = false;
			isCommentedOut = false;

			if (CommentHandler.isFoundInComment(statementParentLineText))
			{
				statementParentLineText = CommentHandler.formConvertedString(statementParentLineText);
				isCommentedOut = true;
				return;
			}

			int openBracePosition = statementParentLineText.IndexOf('{');
			string accessorsText = StreamAndStringTools.readInsideScopes(statementParentLineText, openBracePosition, ScopeKind.Curly);
			// A plain Contains test on the brace contents: only "get;" or "set;" written without a
			// body counts as an accessor.
			bool getterFound = accessorsText.Contains("get;");
			bool setterFound = accessorsText.Contains("set;");

			string getModifier = "", setModifier = "";
			if (getterFound)
			{
				// Combined modifiers are tested before single ones. For example, "internal
				// protected get;" also contains "protected get;", so testing the plain form first
				// would give the wrong modifier.
				if (accessorsText.Contains(Keywords.PRIVATE + " get;"))
				{
					getModifier = Keywords.VB_PRIVATE;
				}
				else if (accessorsText.Contains(Keywords.INTERNAL_PROTECTED + " get;"))
				{
					getModifier = Keywords.VB_PROTECTED_FRIEND;
				}
				else if (accessorsText.Contains(Keywords.PROTECTED + " " + Keywords.INTERNAL + " get;"))
				{
					getModifier = Keywords.VB_PROTECTED + " " + Keywords.VB_FRIEND;
				}
				else if (accessorsText.Contains(Keywords.PROTECTED + " get;"))
				{
					getModifier = Keywords.VB_PROTECTED;
				}
				else if (accessorsText.Contains(Keywords.INTERNAL + " get;"))
				{
					getModifier = Keywords.VB_FRIEND;
				}
			}
			if (setterFound)
			{
				if (accessorsText.Contains(Keywords.PRIVATE + " set;"))
				{
					setModifier = Keywords.VB_PRIVATE;
				}
				else if (accessorsText.Contains(Keywords.INTERNAL_PROTECTED + " set;"))
				{
					setModifier = Keywords.VB_PROTECTED_FRIEND;
				}
				else if (accessorsText.Contains(Keywords.PROTECTED + " " + Keywords.INTERNAL + " set;"))
				{
					setModifier = Keywords.VB_PROTECTED + " " + Keywords.VB_FRIEND;
				}
				else if (accessorsText.Contains(Keywords.PROTECTED + " set;"))
				{
					setModifier = Keywords.VB_PROTECTED;
				}
				else if (accessorsText.Contains(Keywords.INTERNAL + " set;"))
				{
					setModifier = Keywords.VB_FRIEND;
				}
			}

			BlockType statementType;
			bool isEnum;
			string identifier, typeName;
			// Static is detected on the raw line before convertDeclaration rewrites it.
			bool isStatic = StringHelper.indexOfKeyword(statementParentLineText, Keywords.STATIC, 0, false, true) > -1;
			string convertedInitializer;
			TypeStructure originalType;
			// convertedInitializer from this call is later attached either to the property line or
			// to the backing field.
			MemberDeclarationConverter.convertDeclaration(ref statementParentLineText, parentInnerStatementLineTexts, statementStartIndex, convertedLines, out statementType, typeInfo.containingTypeName, false, true, false, out typeName, existingWhitespace, typeInfo.outerTypeInfo, typeInfo.outerTypeName, typeInfo.nestingLevel, out isEnum, false, null, out identifier, out isPartial, false, null, out convertedInitializer, out originalType);
			PropertyConverter.convertPropertyStatement(ref statementParentLineText, parentInnerStatementLineTexts, statementStartIndex, convertedLines, typeInfo.containingTypeName, false, typeInfo);

			// The inline path needs the expansion option off and no modifier on either accessor.
			// It appends any initializer, finishes the property and leaves isExpanded false.
			if (!ConversionOptions.expandAutoProperties && getModifier.Length == 0 && setModifier.Length == 0)
			{
				if (convertedInitializer.Length > 0)
				{
					statementParentLineText = statementParentLineText + convertedInitializer;
				}
				PropertyConverter.finishAutoProperty(ref statementParentLineText, typeInfo.containingTypeName, false, typeInfo);
				return;
			}
			isExpanded = true;
			existingWhitespace = "";

			string indentation = StringHelper.getLeadingWhitespace(statementParentLineText);
			// Example: identifier "@Name" gives backing field "privateName".
			string backingFieldName = "private" + identifier.TrimStart('@');

			// Shared is added only outside modules. Inside a module the field stays plain and
			// Shared is stripped from the property line instead.
			if (isStatic && !typeInfo.isModule)
			{
				convertedLines.Append(StringHelper.NEW_LINE + indentation + "Private " + Keywords.SHARED + " " + backingFieldName + " As " + typeName + convertedInitializer);
			}
			else
			{
				convertedLines.Append(StringHelper.NEW_LINE + indentation + "Private " + backingFieldName + " As " + typeName + convertedInitializer);
			}

			if (typeInfo.isModule)
			{
				StringHelper.replaceKeyword(ref statementParentLineText, Keywords.SHARED + " ", "", false, false, true);
			}

			// Attributes go after the field and before the property line. Without implicit line
			// continuation they end with " _" so they join the next line.
			if (hasAttributes)
			{
				if (LineContinuationOptions.implicitLineContinuation)
				{
					convertedLines.Append(StringHelper.NEW_LINE + indentation + attributes);
				}
				else
				{
					convertedLines.Append(StringHelper.NEW_LINE + indentation + attributes + " _");
				}
			}

			convertedLines.Append(StringHelper.NEW_LINE + statementParentLineText);

			// Accessors are indented one unit and their bodies two. If neither accessor was found,
			// only the header and the closing line are emitted.
			if (getterFound)
			{
				convertedLines.Append(StringHelper.NEW_LINE + indentation + Indentation.UNIT + (getModifier.Length > 0 ? getModifier + " " : "") + "Get");
				convertedLines.Append(StringHelper.NEW_LINE + indentation + Indentation.UNIT + Indentation.UNIT + "Return " + backingFieldName);
				convertedLines.Append(StringHelper.NEW_LINE + indentation + Indentation.UNIT + "End Get");
			}
			if (setterFound)
			{
				// The Set parameter reuses typeName, so it always matches the backing field's
				// type.
				convertedLines.Append(StringHelper.NEW_LINE + indentation + Indentation.UNIT + (setModifier.Length > 0 ? setModifier + " " : "") + "Set(ByVal value As " + typeName + ")");
				convertedLines.Append(StringHelper.NEW_LINE + indentation + Indentation.UNIT + Indentation.UNIT + backingFieldName + " = value");
				convertedLines.Append(StringHelper.NEW_LINE + indentation + Indentation.UNIT + "End Set");
			}
			convertedLines.Append(StringHelper.NEW_LINE + indentation + Keywords.END_PROPERTY);
		}
	}
}
