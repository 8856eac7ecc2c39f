/*
 * Rewrites fragments of C# statements into VB text. Anonymous-object member lines are mapped to VB
 * implied-member syntax and recorded in caller-owned dictionaries. Object and collection
 * initializers get With, From or, before VB 10, an array argument. C# for headers become either a
 * VB For...Next statement or While-loop pieces. Loop variables are registered in the shared
 * LocalVariables registry, and problems are reported through ConversionErrors.
 * ConvertForLoopToForNext signals through blnRequiresWhileLoop when a header cannot be expressed
 * as For...Next, and in that case it leaves the statement text unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static partial class StatementConversion
{
	/// <summary>
	/// Handles one member line of an anonymous object. When MethodDeclarationTypeExists reports a
	/// non-explicit interface implementation, it only sets blnIsInterfaceImplementation and leaves
	/// the text alone. Otherwise, for "lead member = value", it records the member against its
	/// value and swaps the C# implied-member lead for the VB one. If the value names a defined
	/// type, it comments the line out instead. Both dictionaries belong to the caller and keep the
	/// first value seen for each member name.
	/// </summary>
	public static void HandleAnonymousInterfaceImplementations(ref string strAnonymousObjectCreation, Dictionary<string,string> dictImplementedMembers, Dictionary<string,string> dictAliasedInterfaceImplementations, out bool blnIsInterfaceImplementation, out string strParentInterface, out string strCreation)
	{
		blnIsInterfaceImplementation = false;
		strCreation = "";
		int intAssignmentIndex = strAnonymousObjectCreation.IndexOf('=');
		bool blnIsAssignment = intAssignmentIndex > -1;
		// TrimStart with an empty array trims whitespace, so indentation does not stop the
		// combined "lead =" form from being detected.
		bool blnIsAssignmentWithoutLead = TextComparison.StartsWithCompareCase(strAnonymousObjectCreation.TrimStart(new char[0]), Tokens.ImpliedObjectMemberLead + " " + Tokens.AssignmentToken + ' ');
		strParentInterface = TypeReferences.RetrieveIdentifier(strAnonymousObjectCreation.TrimEnd(';'));
		string strIdentifier;
		bool blnExplicitInterfaceImplementationFound, blnInterfaceImplementation;
		bool blnTypeArgumentsExist;
		string strTypeArguments, strBaseTypeName;
		int intTypeArgumentsCount;
		InterfaceImplementations.MethodDeclarationTypeExists(strParentInterface, blnIsAssignment, out blnInterfaceImplementation, out blnExplicitInterfaceImplementationFound, out strIdentifier);
		// An explicit implementation found by the lookup takes precedence, so only a purely
		// implicit match ends processing here.
		if (!blnExplicitInterfaceImplementationFound && blnInterfaceImplementation)
		{
			blnIsInterfaceImplementation = true;
			return;
		}
		if (blnIsAssignment)
		{
			string strPossibleAlias = strAnonymousObjectCreation.Substring(intAssignmentIndex + 1).Trim();
			strPossibleAlias = strPossibleAlias.TrimEnd(';');
			// Drops the lead token and the one character after it from the text before '=', so
			// this text must begin with the lead for the member name to come out right.
			string strMemberName = strAnonymousObjectCreation.Substring(0, intAssignmentIndex).Trim().Substring(Tokens.ImpliedObjectMemberLead.Length + 1).Trim();
			strBaseTypeName = ConvertTypeReference.TypeNameFromExpression(strPossibleAlias, out blnTypeArgumentsExist, out strTypeArguments);
			// The type-argument count is passed with the base name so that generic types of
			// different arity are told apart.
			intTypeArgumentsCount = TypeArguments.IntegerValueFromStringValue(strTypeArguments);
			if (DefinedTypes.DefinedTypeExists(strBaseTypeName, intTypeArgumentsCount))
			{
				ConversionErrors.Notify(ConvertErrorState.VBDoesNotAllowAliasingInterfaces);
				strAnonymousObjectCreation = CodeParsing.CommentLine(strAnonymousObjectCreation);
				// The ContainsKey guard keeps the first alias for a member and ignores duplicates
				// instead of letting Add throw.
				if (!dictAliasedInterfaceImplementations.ContainsKey(strMemberName))
					dictAliasedInterfaceImplementations.Add(strMemberName, strPossibleAlias);
				return;
			}
			if (!dictImplementedMembers.ContainsKey(strMemberName))
				dictImplementedMembers.Add(strMemberName, strPossibleAlias);
		}
		// The combined "lead =" pattern must be replaced before the bare lead; otherwise the bare
		// replacement would break the combined pattern and it could no longer be matched.
		if (blnIsAssignmentWithoutLead)
		{
			StringManipulation.ReplaceOccurrences(ref strAnonymousObjectCreation, Tokens.ImpliedObjectMemberLead + " " + Tokens.AssignmentToken, Tokens.VBImpliedObjectMemberLead, false, false, true);
			return;
		}
		StringManipulation.ReplaceOccurrences(ref strAnonymousObjectCreation, Tokens.ImpliedObjectMemberLead, Tokens.VBImpliedObjectMemberLead, false, false, true);
	}
	/// <summary>
	/// Applies every entry of UnsupportedObjectIdentifiers in turn. A later key can therefore also
	/// match text inserted by an earlier replacement.
	/// </summary>
	public static void MarkUnsupportedObjectInitializers(ref string tempRefParam)
	{
		foreach (string strKey in TypeMappings.UnsupportedObjectIdentifiers.Keys)
		{
			StringManipulation.ReplaceOccurrences(ref tempRefParam, strKey, TypeMappings.UnsupportedObjectIdentifiers[strKey], true, false, true);
		}
	}
	/// <summary>
	/// Lowers a C# for header to While form. Initializer declarations are converted and appended to
	/// vb. Iterator statements are returned in strAdditionalStatements, one level deeper than the
	/// header. csharp is replaced by "While condition", or "While True" when the condition is
	/// empty.
	/// </summary>
	public static void ConvertForLoopToWhileLoop(ref string csharp, StringBuilder vb, int intNestingLevel, out string strAdditionalStatements, DeclarationFlags udtStatementFlags)
	{
		string strInitializer;
		string strCondition;
		string strIterator;
		// Break the loop header into three sections: the initializer, the condition, and the iterator.
		Declarations.BreakDeclarationIntoBlocks(csharp, out strInitializer, out strCondition, out strIterator);
		string strIndent = StringManipulation.LeadingWhitespace(csharp);
		// With no initializer, such as "for (; i < n; i++)", nothing is written to vb.
		if (strInitializer.Length > 0)
		{
			string strDeclarations = "";
			string strDataType = "";
			string variable, dataType, initialization;
			// Splits on top-level commas only, e.g. "int i = 0, j = n" becomes "int i = 0" and " j
			// = n".
			string[] variables = StringManipulation.SplitDeclarationVariables(strInitializer, ',');
			for (int i = 0; i < variables.Length; i++)
			{
				// Only the first piece is parsed as carrying a type, since C# writes the type once
				// for the whole list.
				Declarations.DeconstructVariableDeclaration(variables[i], i == 0, out variable, out dataType, out initialization);
				if (i == 0 && dataType.Length > 0)
				{
					strDataType = dataType;
				}
				// A variable already known to LocalVariables becomes a plain assignment rather
				// than a second declaration.
				if (strDataType.Length > 0 && LocalVariables.VariableExists(variable))
				{
					strDeclarations = strDeclarations + StringManipulation.NewLine + strIndent + variable + " = " + initialization + ";";
					continue;
				}
				if (strDataType.Length > 0)
				{
					string strBaseType;
					string strTypeArguments;
					// The type may already be in VB generic form, e.g. "List(Of T)" splits into
					// base "List" and arguments "(Of T)".
					int intTypeArgumentsIndex = TextComparison.IndexOfCompareCase(strDataType, "(Of ");
					if (intTypeArgumentsIndex > -1)
					{
						strTypeArguments = strDataType.Substring(intTypeArgumentsIndex);
						strBaseType = strDataType.Substring(0, intTypeArgumentsIndex).TrimEnd(new char[0]);
					}
					else
					{
						strTypeArguments = "";
						strBaseType = strDataType;
					}
					string strVBType = TypeMappings.ConvertTypeName(strBaseType);
					// Registered at intNestingLevel, the header's own level, whereas the
					// For...Next path registers its loop variable one level deeper.
					LocalVariables.AddVariable(variable, false, false, false, "", strVBType, intNestingLevel, false, false, strTypeArguments, "", true, "", false, false, false);
				}
				// Later pieces get the shared type prefixed, so "int i = 0, j = n" yields two full
				// declarations, "int i = 0" and "int j = n".
				if (strDataType.Length > 0 && i > 0)
				{
					strDeclarations = strDeclarations + StringManipulation.NewLine + strIndent + strDataType + " " + variables[i].Trim();
					continue;
				}
				// Reached for the first piece, which already has its type, and for untyped
				// initializers such as "i = 0".
				strDeclarations = strDeclarations + StringManipulation.NewLine + strIndent + variables[i].Trim();
			}
			// strDeclarations begins with a newline, so all declarations are converted in one
			// ConvertLine call as separate lines.
			vb.Append(StringManipulation.NewLine + LineConverter.ConvertLine(strDeclarations, true, false, udtStatementFlags, true, ""));
		}
		strAdditionalStatements = "";
		if (strIterator.Length > 0)
		{
			// Each comma-separated iterator, e.g. the two in "i++, j--", is converted as its own
			// statement line.
			foreach (string strStatement in StringManipulation.SplitDeclarationVariables(strIterator, ','))
			{
				string tempOut_statement = strStatement.Trim();
				StringParsing.RemoveStringSpecifier(ref tempOut_statement, null, null, -1);
				List<string> lstDataTypes = null;
				ConvertTypeReference.ParseDataType(ref tempOut_statement, ref lstDataTypes, false);
				strAdditionalStatements = strAdditionalStatements + StringManipulation.NewLine + strIndent + ConvertCSharp.Indent + LineConverter.ConvertLine(tempOut_statement, true, false, udtStatementFlags, true, "");
			}
		}
		if (strCondition.Length == 0)
		{
			csharp = strIndent + Tokens.WhileToken + " " + Tokens.TrueToken;
			return;
		}
		csharp = strIndent + Tokens.WhileToken + " " + strCondition;
	}
	/// <summary>
	/// Tries to express a C# for header as VB For...Next. The checks run in order, and the first
	/// failure sets blnRequiresWhileLoop and returns with strStatement untouched. The header needs
	/// a single initializer with one '=', a non-Date type, and a condition that starts with the
	/// loop variable and '&lt;' or '&gt;'. The iterator must be a single step in that direction. A
	/// negative step is not allowed on an unsigned type.
	/// </summary>
	public static void ConvertForLoopToForNext(ref string strStatement, List<string> lstLines, int intLineIndex, int intNestingLevel, bool blnCheckLimit, out string strLoopVariable, out bool blnRequiresWhileLoop, out string strComment)
	{
		strLoopVariable = "";
		blnRequiresWhileLoop = false;
		strComment = "";
		string strInitializer, strCondition, strIterator;
		Declarations.BreakDeclarationIntoBlocks(strStatement, out strInitializer, out strCondition, out strIterator);
		if (strInitializer.Length == 0)
		{
			blnRequiresWhileLoop = true;
			return;
		}
		char[] comparisonCharacters = new char[] {'<', '>'};
		char[] logicalCharacters = new char[] {'&', '|', '^'};
		// Rejects compound conditions such as "i < n && ok". It also rejects conditions with no
		// '<' or '>', such as "i != n".
		if (strCondition.Length == 0 || strCondition.IndexOfAny(logicalCharacters) > -1 || strCondition.IndexOfAny(comparisonCharacters) == -1)
		{
			blnRequiresWhileLoop = true;
			return;
		}
		// VB evaluates the To value once, at loop entry. A limit that ValueModifiedInBlock reports
		// as changed in the body after intLineIndex therefore forces the While form.
		if (blnCheckLimit)
		{
			string strLimit = "";
			// "<=" is looked for before "<" (and ">=" before ">"), so that "i <= count" yields the
			// limit "count" rather than "= count".
			int intOperatorIndex = StringManipulation.IndexOfUngrouped(strCondition, "<=", 0, false, true);
			if (intOperatorIndex > -1)
			{
				strLimit = strCondition.Substring(intOperatorIndex + 2).Trim();
			}
			else
			{
				intOperatorIndex = StringManipulation.IndexOfUngrouped(strCondition, '<', 0);
				if (intOperatorIndex > -1)
				{
					strLimit = strCondition.Substring(intOperatorIndex + 1).Trim();
				}
				else
				{
					intOperatorIndex = StringManipulation.IndexOfUngrouped(strCondition, ">=", 0, false, true);
					if (intOperatorIndex > -1)
					{
						strLimit = strCondition.Substring(intOperatorIndex + 2).Trim();
					}
					else
					{
						intOperatorIndex = StringManipulation.IndexOfUngrouped(strCondition, '>', 0);
						if (intOperatorIndex > -1)
						{
							strLimit = strCondition.Substring(intOperatorIndex + 1).Trim();
						}
					}
				}
			}
			if (strLimit.Length > 0 && ConvertTypeReference.ValueModifiedInBlock(lstLines, strLimit, intLineIndex))
			{
				blnRequiresWhileLoop = true;
				return;
			}
		}
		// Rejects "int i = 0, j = 0" because it splits into two pieces, and "i = j = 0" because it
		// contains two '=' signs.
		if (StringManipulation.SplitDeclarationVariables(strInitializer, ',').Length > 1 || StringManipulation.CountOccurrences(strInitializer, "=", false, false, true) > 1)
		{
			blnRequiresWhileLoop = true;
			return;
		}
		int intEqualsIndex = strInitializer.IndexOf('=');
		// An initializer with no start value, such as "int i", cannot supply the From value.
		if (intEqualsIndex == -1)
		{
			blnRequiresWhileLoop = true;
			return;
		}
		string strDataType, strStartValue;
		Declarations.DeconstructVariableDeclaration(strInitializer, true, out strLoopVariable, out strDataType, out strStartValue);
		if (DataTypes.GetTypeCategory(strDataType) == TypeCategory.Date)
		{
			blnRequiresWhileLoop = true;
			return;
		}
		bool blnAscending = true;
		string strEndValue = "";
		// The condition must begin with the loop variable itself, so the reversed form "n > i" is
		// sent to the While path.
		if (StringManipulation.StartsWithToken(strCondition, strLoopVariable + " <", true, true) || StringManipulation.StartsWithToken(strCondition, strLoopVariable + "<", true, true))
		{
			int intLessThanIndex = strCondition.IndexOf('<');
			// VB's To is inclusive, so "i <= n" keeps "n", while "i < n" becomes the result of
			// SubtractOne("n").
			if (strCondition[intLessThanIndex + 1] == '=')
			{
				strEndValue = strCondition.Substring(intLessThanIndex + 2).Trim();
			}
			else
			{
				string strBound = strCondition.Substring(intLessThanIndex + 1).Trim();
				strEndValue = Arithmetic.SubtractOne(strBound);
			}
		}
		else if (StringManipulation.StartsWithToken(strCondition, strLoopVariable + " >", true, true) || StringManipulation.StartsWithToken(strCondition, strLoopVariable + ">", true, true))
		{
			// A '>' condition makes the loop descending. Here "i > 0" becomes AddOne("0"), and
			// ">=" keeps its bound as written.
			blnAscending = false;
			int intGreaterThanIndex = strCondition.IndexOf('>');
			if (strCondition[intGreaterThanIndex + 1] == '=')
			{
				strEndValue = strCondition.Substring(intGreaterThanIndex + 2).Trim();
			}
			else
			{
				string strBound = strCondition.Substring(intGreaterThanIndex + 1).Trim();
				strEndValue = Arithmetic.AddOne(strBound);
			}
		}
		else
		{
			blnRequiresWhileLoop = true;
			return;
		}
		string strStep = "";
		// Whitespace is removed so that "i += 1" and "i+=1" compare equal.
		string strCompactIterator = TextComparison.RemoveWhitespace(strIterator);
		if (strIterator.Length == 0)
		{
			blnRequiresWhileLoop = true;
			return;
		}
		if (StringManipulation.SplitDeclarationVariables(strIterator, ',').Length > 1)
		{
			blnRequiresWhileLoop = true;
			return;
		}
		if (blnAscending && (strCompactIterator == strLoopVariable + "++" || strCompactIterator == "++" + strLoopVariable || strCompactIterator == strLoopVariable + "=" + strLoopVariable + "+1" || strCompactIterator == strLoopVariable + "+=1"))
		{
			strStep = "+1";
		}
		else if (!blnAscending && (strCompactIterator == strLoopVariable + "--" || strCompactIterator == "--" + strLoopVariable || strCompactIterator == strLoopVariable + "=" + strLoopVariable + "-1" || strCompactIterator == strLoopVariable + "-=1"))
		{
			strStep = "-1";
		}
		else if (blnAscending && StringManipulation.StartsWithToken(strCompactIterator, strLoopVariable + "+=", true, true))
		{
			// A general step, e.g. "i += 2", takes the text after "+=" in the original iterator,
			// giving "2".
			int intOperatorIndex = TextComparison.IndexOfCompareCase(strIterator, "+=");
			strStep = strIterator.Substring(intOperatorIndex + 2).Trim();
		}
		else if (blnAscending && StringManipulation.StartsWithToken(strCompactIterator, strLoopVariable + "=" + strLoopVariable + "+", true, true))
		{
			// For "i = i + 2", the first '+' in the iterator marks the start of the step "2".
			int intOperatorIndex = strIterator.IndexOf('+');
			strStep = strIterator.Substring(intOperatorIndex + 1).Trim();
		}
		else if (!blnAscending && StringManipulation.StartsWithToken(strCompactIterator, strLoopVariable + "-=", true, true))
		{
			int intOperatorIndex = TextComparison.IndexOfCompareCase(strIterator, "-=");
			// "i -= 2" gives step "-2", matching the descending direction.
			strStep = "-" + strIterator.Substring(intOperatorIndex + 2).Trim();
		}
		else if (!blnAscending && StringManipulation.StartsWithToken(strCompactIterator, strLoopVariable + "=" + strLoopVariable + "-", true, true))
		{
			int intOperatorIndex = strIterator.IndexOf('-');
			strStep = "-" + strIterator.Substring(intOperatorIndex + 1).Trim();
		}
		else
		{
			blnRequiresWhileLoop = true;
			return;
		}
		// A negative Step on an unsigned type would go below zero, so the While form is used.
		if (TextComparison.StartsWithCharacter(strStep, '-') && DataTypes.IsUnsignedType(strDataType))
		{
			blnRequiresWhileLoop = true;
			return;
		}
		string strForStatement;
		if (strDataType.Length > 0)
		{
			// C# array brackets become VB parentheses, e.g. "int[]" becomes "int()", before the
			// rank is split off.
			strDataType = strDataType.Replace('[', '(').Replace(']', ')');
			string strBaseType, strTypeArguments, strArrayRank;
			CodeParsing.SplitTypeName(strDataType, out strBaseType, out strTypeArguments, out strArrayRank);
			string strVBType = TypeMappings.ConvertTypeName(strBaseType);
			bool blnVariableExists = LocalVariables.VariableExists(strLoopVariable);
			if (!blnVariableExists)
			{
				// The loop variable is scoped one level inside the loop. Any comment produced by
				// AddVariable is passed back through strComment.
				LocalVariable loopVariable = LocalVariables.AddVariable(strLoopVariable, false, false, false, "", strVBType, intNestingLevel + 1, false, false, strTypeArguments, strArrayRank, true, "", false, false, false);
				if (loopVariable != null && loopVariable.Comment.Length > 0)
				{
					strComment = loopVariable.Comment;
				}
			}
			// For "for (int i = 0; i < 10; i++)" this builds "For i As <mapped type> = 0 To "
			// followed by the result of SubtractOne("10").
			strForStatement = Tokens.ForToken + " " + strLoopVariable + " " + Tokens.AsToken + " " + strVBType + strTypeArguments + strArrayRank + " = " + strStartValue + " " + Tokens.ToToken + " " + strEndValue;
		}
		else
		{
			// An untyped initializer, such as "i = 0" for an existing variable, gives "For i = 0
			// To end".
			strForStatement = Tokens.ForToken + " " + strLoopVariable + " = " + strStartValue + " " + Tokens.ToToken + " " + strEndValue;
		}
		// "+1" is VB's default step, so Step is only written for other steps.
		if (strStep != "+1")
		{
			strForStatement = strForStatement + " " + Tokens.StepToken + " " + strStep;
		}
		// The original indentation is kept in front of the new For statement.
		strStatement = StringManipulation.LeadingWhitespace(strStatement) + strForStatement;
	}
	/// <summary>
	/// Scans each object creation outside string literals and rewrites any brace initializer that
	/// follows it. Member assignments get "." or "Key ." plus With. Collections get From on VB 10
	/// and later, and before VB 10 they are wrapped as an array argument. Each search starts one
	/// character after the previous match, and any "continue" moves on to the next creation.
	/// </summary>
	public static void HandleAnonymousObjectInitializers(ref string tempRefParam, List<string> lstMatchingXMLArrayElementCalls, int intCommentBehavior)
	{
		int intNewObjectIndex = -1;
		while ((intNewObjectIndex = StringManipulation.IndexOfOutsideStrings(tempRefParam, Tokens.NewObjectSearchToken, intNewObjectIndex + 1, false, true)) > -1)
		{
			if (App.bolBackupBufferReadInProgress)
				return;
			// The returned index is the initializer's opening brace, which later curly-bracket
			// matching starts from.
			int intNewObjectFormattingEnds = CodeParsing.IndexOfInitializer(tempRefParam, intNewObjectIndex);
			if (intNewObjectFormattingEnds != -1)
			{
				bool blnAnonymousObjectFound = false;
				int intNewObjectStart = intNewObjectIndex + Tokens.NewToken.Length;
				string strNewObjectMetatype = "";
				string strNewObjectInitializer = "";
				string strTypeArguments = "";
				bool blnImplicitlyTypedArray = false;
				bool blnIsImpliedObjectInitializer = false;
				string strNewObject = tempRefParam.Substring(intNewObjectStart,intNewObjectFormattingEnds - intNewObjectStart).Trim();
				// Text that already reads "With" has been rewritten, so it is skipped.
				if (strNewObject != "With")
				{
					if (TextComparison.EndsWithCharacter(strNewObject, ')'))
					{
						int intInitializerStart = strNewObject.IndexOf('(');
						if (intInitializerStart <= -1)
							continue;
						// For "List(Of String)()", the type arguments are "(Of String)", the
						// metatype is "String" and the initializer name is "List".
						if (TextComparison.StartsWithCompareCase(strNewObject.Substring(intInitializerStart), "(Of "))
						{
							int intTypeArgumentsStart = CharacterManipulation.IndexOfEndOfBracket(strNewObject, intInitializerStart, GroupingCharacterType.Round);
							if (intTypeArgumentsStart > -1)
							{
								strTypeArguments = strNewObject.Substring(intInitializerStart,1 + intTypeArgumentsStart - intInitializerStart);
								int intTypeArgumentsEnd = intTypeArgumentsStart - 1;
								int intTypeArgumentsBegin = intInitializerStart + "(Of ".Length;
								strNewObjectMetatype = strNewObject.Substring(intTypeArgumentsBegin,1 + intTypeArgumentsEnd - intTypeArgumentsBegin).Trim();
								// Before VB 10, several type arguments, as in a dictionary, cannot
								// be expressed, so an error is reported and the creation is
								// skipped.
								if (TargetOptions.PriorToVB10 && strNewObjectMetatype.Contains( ","))
								{
									ConversionErrors.Notify(ConvertErrorState.ObjectInitializerHasNoEquivalentPriorToVB10);
									continue;
								}
							}
						}
						strNewObjectInitializer = strNewObject.Substring(0,intInitializerStart).Trim();
						if (!TypeReferences.IsNameOrTypeName(strNewObjectInitializer))
							continue;
						if (ConversionSettings.TypeCharacters)
						{
							ConvertCSharp.TypeCharacterExistsForFunction(strNewObjectInitializer);
						}
						// An ambiguous instantiated type is only checked when no type argument
						// gave the element type.
						if (strNewObjectMetatype.Length == 0)
						{
							blnImplicitlyTypedArray = TypeMappings.InstantiatedTypeIsAmbiguous(strNewObjectInitializer);
						}
					}
					else if (strNewObject.Length == 0)
					{
						// "new { ... }" with no type name is an anonymous type, whose members need
						// the Key modifier.
						blnAnonymousObjectFound = true;
						blnIsImpliedObjectInitializer = true;
					}
					else
					{
						if (!TypeReferences.IsNameOrTypeName(strNewObject))
							continue;
						blnImplicitlyTypedArray = TypeMappings.InstantiatedTypeIsAmbiguous(strNewObject);
						if (ConversionSettings.TypeCharacters)
						{
							ConvertCSharp.TypeCharacterExistsForFunction(strNewObject);
						}
					}
					if (!blnImplicitlyTypedArray)
					{
						int intInitializerEnds = CharacterManipulation.IndexOfEndOfBracket(tempRefParam, intNewObjectFormattingEnds, GroupingCharacterType.Curly);
						if (intInitializerEnds > -1)
						{
							List<string> lstInitializersFound;
							// One type argument is treated as a list element type, and two as a
							// dictionary whose second argument is used. The call can rewrite the
							// braces' contents and updates intInitializerEnds through ref.
							if (strTypeArguments.Length > 0)
							{
								lstInitializersFound = TypeArguments.ParseDataTypes(strTypeArguments);
								if (lstInitializersFound.Count == 1)
								{
									ConvertCSharp.ConvertGenericForOtherContexts(ref tempRefParam, lstInitializersFound[0], GenericContext.ListType, intNewObjectFormattingEnds, ref intInitializerEnds);
								}
								else if (lstInitializersFound.Count == 2)
								{
									ConvertCSharp.ConvertGenericForOtherContexts(ref tempRefParam, lstInitializersFound[1], GenericContext.DictionaryType, intNewObjectFormattingEnds, ref intInitializerEnds);
								}
							}
							string strObjectValues = CharacterManipulation.StringBetweenIndices(tempRefParam, intNewObjectFormattingEnds, intInitializerEnds);
							if (strObjectValues.Length > 0)
							{
								string strNewObjectValues = "";
								string[] objectValues = StringManipulation.SplitDeclarationVariables(strObjectValues, ',');
								for (int i = 0; i < objectValues.Length; i++)
								{
									// Only an '=' that is outside grouping and not inside nested
									// braces marks a member assignment.
									int intObjectValueEqualityIndex = StringManipulation.IndexOfUngrouped(objectValues[i], '=', 0);
									if (intObjectValueEqualityIndex > -1 && !CharacterManipulation.CharacterProtected(objectValues[i], intObjectValueEqualityIndex, GroupingCharacterType.Curly))
									{
										blnAnonymousObjectFound = true;
										string strTrimmedValue = TypeReferences.FirstIdentifier(objectValues[i]);
										if (TextComparison.StartsWithCompareCase(TextComparison.RemoveWhitespace(objectValues[i]), strTrimmedValue + "="))
										{
											if (blnIsImpliedObjectInitializer)
											{
												// "new { Name = x }" gives "Key .Name = x". A named
												// type gives ".Name = x" instead.
												objectValues[i] = "Key ." + objectValues[i].Trim();
											}
											else
											{
												objectValues[i] = "." + objectValues[i].Trim();
											}
										}
										// For every value except the last, when the identifier
										// found is preceded by StaticToken, the right-hand side is
										// wrapped in parentheses. The '=' is looked up again
										// because the prefix has moved it.
										if (i < objectValues.Length - 1)
										{
											string strLastObjectInitializerValue = TypeReferences.RetrieveIdentifier(objectValues[i]);
											if (strLastObjectInitializerValue.Length > 0)
											{
												int intEnding = TextComparison.IndexOfWord(objectValues[i], strLastObjectInitializerValue);
												if (TypeReferences.RetrieveIdentifier(objectValues[i].Substring(0,intEnding)) == Tokens.StaticToken)
												{
													intObjectValueEqualityIndex = StringManipulation.IndexOfUngrouped(objectValues[i], '=', 0);
													objectValues[i] = objectValues[i].Substring(0,intObjectValueEqualityIndex) + " = (" + objectValues[i].Substring(intObjectValueEqualityIndex + 1).TrimStart(new char[0]) + ")";
												}
											}
										}
									}
									else if (blnIsImpliedObjectInitializer)
									{
										if (TypeReferences.IsNameOrTypeName(objectValues[i].Trim()))
										{
											// A bare projection such as "new { x }" becomes "Key
											// x".
											objectValues[i] = "Key " + objectValues[i].Trim();
										}
									}
									else if (strNewObjectMetatype.Length > 0)
									{
										objectValues[i] = objectValues[i].Trim();
									}
									if (i > 0)
									{
										strNewObjectValues = strNewObjectValues + ", ";
									}
									strNewObjectValues = strNewObjectValues + objectValues[i];
								}
								if (strNewObjectValues.Length > 0)
								{
									// Only the text between the braces is replaced, so the brace
									// positions found earlier stay valid.
									StringManipulation.ReplaceAtIndex(ref tempRefParam, intNewObjectFormattingEnds + 1, strObjectValues.Length, strNewObjectValues);
								}
								else
								{
									//this object initializer is empty - remove it
									tempRefParam = tempRefParam.Remove(intNewObjectFormattingEnds,1 + intInitializerEnds - intNewObjectFormattingEnds);
									// An empty rebuilt list removes the whole brace pair.
									continue;
								}
							}
						}
					}
					if (blnAnonymousObjectFound)
					{
						tempRefParam = tempRefParam.Insert(intNewObjectFormattingEnds, " With ");
						StringManipulation.AddTemplateMemberAccessCharacters(ref tempRefParam);
					}
					else if (TargetOptions.PriorToVB10)
					{
						// Before VB 10 the collection is passed as an array. A ')' is placed after
						// the closing brace and "(New T[] " before the opening one, where T is
						// Object for an ambiguous type.
						int intWithObjectInitializerEnds = CharacterManipulation.IndexOfEndOfBracket(tempRefParam, intNewObjectFormattingEnds, GroupingCharacterType.Curly);
						if (intWithObjectInitializerEnds == tempRefParam.Length - 1)
						{
							tempRefParam = tempRefParam + ")";
						}
						else
						{
							tempRefParam = tempRefParam.Insert(intWithObjectInitializerEnds + 1, ")");
						}
						string strIfAnonymousTypeMetatype;
						if (blnImplicitlyTypedArray)
						{
							strIfAnonymousTypeMetatype = "Object";
						}
						else
						{
							strIfAnonymousTypeMetatype = strNewObjectMetatype;
						}
						tempRefParam = tempRefParam.Insert(intNewObjectFormattingEnds, "(New " + strIfAnonymousTypeMetatype + "[] ");
						// Empty constructor parentheses left before the inserted array are
						// removed. For example, "New List(Of Integer)() (New Integer[] {1, 2})"
						// loses its "()".
						if (TextComparison.EndsWithCharacter(tempRefParam.Substring(0, intNewObjectFormattingEnds).TrimEnd(new char[0]), ')'))
						{
							int intInitializationStart = tempRefParam.LastIndexOf(')', intNewObjectFormattingEnds);
							int intOpeningBracketIndex = CharacterManipulation.OpeningBracket(tempRefParam, intInitializationStart, GroupingCharacterType.Round);
							if (intOpeningBracketIndex > -1 && CharacterManipulation.StringBetweenIndices(tempRefParam, intOpeningBracketIndex, intInitializationStart).Trim().Length == 0)
							{
								tempRefParam = tempRefParam.Remove(intOpeningBracketIndex,1 + intInitializationStart - intOpeningBracketIndex);
							}
						}
					}
					else
					{
						// From VB 10 onward a plain collection uses the From keyword before the
						// braces.
						tempRefParam = tempRefParam.Insert(intNewObjectFormattingEnds, " From ");
						StringManipulation.AddTemplateMemberAccessCharacters(ref tempRefParam);
					}
				}
			}
		}
	}
}
