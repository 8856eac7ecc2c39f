/*
 * Rewrites fragments of C# source text as Visual Basic text by working on strings rather than a
 * syntax tree, mostly changing a ref string in place. Parameter lists go through
 * ConvertToVBParametersRange, which builds the VB declarations, collects each parameter's VB type
 * in an out list and registers renamed parameters with the LocalVariables singleton;
 * AddOptionalParameters can later adjust the Optional markers of an already converted list.
 * foreach headers and catch clauses also register their variables with LocalVariables, at a
 * nesting level taken from the caller or from the block stack. ExamineBlockStatement sorts a bare
 * keyword line into flags for the caller, converting its text where VB needs a different form, and
 * uses the context's block stack to choose between the Exit and Continue forms.
 */
using System.Collections.Generic;

internal static partial class GLOBAL_MODULE
{
	/// <summary>
	/// Walks up the base-type chain and returns true only when some known type in it has BaseType
	/// exactly "System.Windows.Forms.Control". The walk ends with false at "System.Object" or at a
	/// type TypeContexts does not know, and any known type gives false while App.UpgradingWPF is
	/// set.
	/// </summary>
	private static bool DerivesFromControl(string typeName, int ctxPosition)
	{
		if (typeName == "System.Object")
		{
			return false;
		}

		TYPECONTEXT typecontext = TypeContexts.Instance.GetTypeContext(typeName, ctxPosition);
		if (typecontext != null)
		{
			if (App.UpgradingWPF)
			{
				return false;
			}

			if (typecontext.BaseType == "System.Windows.Forms.Control")
			{
				return true;
			}

			// The next level is looked up by the context node's base type name, at the end
			// position of that node.
			return DerivesFromControl(typecontext.CONTEXT_NODE.BaseType, typecontext.CONTEXT_NODE.END_CONTEXT_POSITION);
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Makes the Optional markers of a converted parameter list agree with
	/// additionalDefaultsNeeded, which holds one entry per parameter: an empty entry means no
	/// default and a non-empty entry is the default text. Nothing happens unless the list's count
	/// equals userIncludesTheseMuch and the parameter count equals the list's count. Example: "a As
	/// Integer, b As Integer" with entries "" and "0" becomes "a As Integer, Optional b As Integer
	/// = 0".
	/// </summary>
	private static void AddOptionalParameters(ref string strippedParameter, List<string> additionalDefaultsNeeded, int userIncludesTheseMuch)
	{
		if (additionalDefaultsNeeded != null && additionalDefaultsNeeded.Count == userIncludesTheseMuch)
		{
			int index = METHOD_DECL.MethodKeywordIndex(strippedParameter);
			if (index > -1)
			{
				int r_ind = CopyUtility.GetEndParenPosition(strippedParameter, index);
				if (r_ind > -1)
				{
					string strippedInner = CopyUtility.GetStatement(strippedParameter, index, r_ind);

					if (strippedInner.Length > 0)
					{
						string[] parameters = StringFunctions.Split(strippedInner, ',', false);

						if (parameters.Length == additionalDefaultsNeeded.Count)
						{
							bool needReplacing = false;
							string replacement = "";
							// Rebuilds the whole list in replacement, but it is written back only
							// if at least one parameter changed.
							for (int p = 0; p < additionalDefaultsNeeded.Count; p++)
							{
								if (p > 0)
								{
									replacement += ", ";
								}

								string param = parameters[p].Trim();

								bool neededReplacing = false;
								// An empty entry turns "Optional x As T = v" back into "x As T"; a
								// parameter without "Optional " is left as it is.
								if (additionalDefaultsNeeded[p].Length == 0)
								{
									if (StringExtensions.StartsWithOrdinal(param, "Optional "))
									{
										int index1 = param.IndexOf('=');
										if (index1 > -1)
										{
											neededReplacing = true;
											// The "= value" part is cut off first, so that
											// removing the "Optional " prefix afterwards leaves
											// just the declaration.
											param = param.Substring(0, index1).TrimEnd();
											param = param.Substring("Optional ".Length);
										}
									}
								}
								else if (!StringExtensions.StartsWithOrdinal(param, "Optional "))
								{
									neededReplacing = true;
									param = "Optional " + param + " = " + additionalDefaultsNeeded[p];
								}

								replacement += param;

								if (neededReplacing)
								{
									needReplacing = true;
								}
							}

							if (needReplacing)
							{
								// Only the characters strictly between index and r_ind are
								// replaced, so the characters at those two positions stay.
								strippedParameter = StringExtensions.ReplaceRange(strippedParameter, index + 1, r_ind - index - 1, replacement);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Converts a comma-separated C# parameter list to VB declarations joined by ", ". For each
	/// parameter it maps out and ref to ByRef, otherwise adds ByVal unless OmitByVal or
	/// skip_ConvertCSharpVariableTypeAndName is set, then turns params into ParamArray, moves
	/// attributes to the front and turns a default into an Optional form. lstParameterList receives
	/// one VB parameter type per parameter and is created only when the first parameter reaches
	/// that step. An __arglist parameter ends the call at once and makes "__arglist" the entire
	/// result, dropping anything already built.
	/// </summary>
	private static string ConvertToVBParametersRange(string strippedParameters, bool fromCSharpToMakeString, List<string> listUsersAddedDefaultsAlso, out List<string> lstParameterList, out int paramCount, string nextLineIndent, bool IncludeAccessModifierInParams, bool isDelegateDeclaration, bool isLambda, int precedingLevel, bool skip_ConvertCSharpVariableTypeAndName)
	{
		lstParameterList = null;
		bool additionalDefaultsNeeded = false;
		string retStr = "";
		string[] strippedParams = StringFunctions.Split(strippedParameters, ',', false);
		paramCount = strippedParams.Length;
		for (int index = 0; index < paramCount; index++)
		{
			strippedParams[index] = strippedParams[index].Trim();
			ParameterParser.ParseCSharpParameter(strippedParams[index], out string variable, out string typeArguments, out string type, out string arraySuffix, out string accessModifier, out bool isPointer, out string defaultValue, out bool isTheArgList, out _);

			if (isPointer)
			{
				Message.Display(Translations.NoEquivalentToVoidPointerType);
			}

			if (isTheArgList)
			{
				Message.Display(Translations.NoEquivalentToArglistKeyword);
				return "__arglist";
			}

			// out is checked before ref, so a modifier text containing out becomes ByRef and the
			// ref branch is not reached.
			if (StringFunctions.IndexOfKeyword(accessModifier, CSConstruct.OutKeyword, 0, true) > -1)
			{
				accessModifier = StringFunctions.ReplaceKeyword(accessModifier, CSConstruct.OutKeyword, VBConstruct.ByRefKeyword, false, true);

				// VB has no out modifier, so for delegate declarations an out parameter also gets
				// System.Runtime.InteropServices.Out() unless an Out attribute, short or
				// qualified, already leads the list or follows a comma in it.
				if (isDelegateDeclaration && !StringFunctions.StartsWithAt(accessModifier, 0, "[Out", false, false, true) && StringFunctions.IndexOf(accessModifier, ", Out", 0, false, true) == -1 && !StringFunctions.StartsWithAt(accessModifier, 0, "[System.Runtime.InteropServices.Out", false, false, true) && StringFunctions.IndexOf(accessModifier, ", System.Runtime.InteropServices.Out", 0, false, true) == -1)
				{
					string toInsert = "System.Runtime.InteropServices.Out()";
					if (StringExtensions.StartsWithChar(accessModifier, '['))
					{
						// Inserting at position 1 puts the attribute just inside the existing "["
						// so both attributes share one bracket.
						accessModifier = accessModifier.Insert(1, toInsert + ", ");
					}
					else
					{
						accessModifier = "[" + toInsert + "] " + accessModifier;
					}
				}
			}
			else if (StringFunctions.IndexOfKeyword(accessModifier, CSConstruct.RefKeyword, 0, true) > -1)
			{
				accessModifier = StringFunctions.ReplaceKeyword(accessModifier, CSConstruct.RefKeyword, VBConstruct.ByRefKeyword, false, true);
			}
			else if (Options.VBCompatibility.OmitByVal || skip_ConvertCSharpVariableTypeAndName)
			{
				accessModifier = accessModifier.Length > 0 ? accessModifier + " " : "";
			}
			else
			{
				accessModifier = (accessModifier.Length > 0 ? accessModifier + " " : "") + VBConstruct.ByValKeyword;
			}

			accessModifier = StringFunctions.ReplaceKeyword(accessModifier, "params", VBConstruct.ParamArrayKeyword, false, true);

			string attributes;
			if (StringExtensions.StartsWithChar(accessModifier, '['))
			{
				ExtractAttributes(ref accessModifier, out attributes, out _, out _, out _);

				// A bare Optional attribute is qualified with System.Runtime.InteropServices so it
				// isn't read as the VB Optional keyword, which this method also emits for
				// parameters with defaults.
				if (StringExtensions.IndexOfOrdinal(attributes, "Optional") > -1)
				{
					// The angle brackets are removed so the attributes can be split and joined
					// again, then put back after the loop.
					attributes = attributes.TrimStart('<').TrimEnd('>');
					string[] attributesArray = StringFunctions.Split(attributes, ',', false);
					for (int index2 = 0; index2 < attributesArray.Length; index2++)
					{
						if (attributesArray[index2].Trim() == "Optional")
						{
							attributesArray[index2] = "System.Runtime.InteropServices.Optional";
						}
						else if (attributesArray[index2].Trim() == "Optional()")
						{
							attributesArray[index2] = "System.Runtime.InteropServices.Optional()";
						}

						if (index2 == 0)
						{
							attributes = attributesArray[index2].Trim();
						}
						else
						{
							attributes = attributes + ", " + attributesArray[index2].Trim();
						}
					}
					attributes = "<" + attributes + ">";
				}
			}
			else
			{
				attributes = "";
			}

			bool hasExplicitArraySize;
			int length;
			int customLength;
			// IsArrayDeclaration also supplies the length and customLength that are passed on to
			// ConvertCSharpParamToVB_Param.
			if (TypeNameHelper.IsArrayDeclaration(ConversionContext.Instance.DeclaredTypes, type, typeArguments, out length, out customLength))
			{
				hasExplicitArraySize = true;
			}
			else
			{
				hasExplicitArraySize = false;
			}

			if (lstParameterList == null)
			{
				lstParameterList = new List<string>();
			}

			lstParameterList.Add(METHOD_DECL.ConvertCSharpParamToVB_Param(type, typeArguments, arraySuffix, hasExplicitArraySize, length, customLength));

			string name = TypeNames.ConvertCSharpTypeToVB(type);
			string memberDeclaration;

			// With the skip flag set and no parameter name, only the VB type is emitted, for a
			// list that names types only.
			if (skip_ConvertCSharpVariableTypeAndName && variable.Length == 0)
			{
				memberDeclaration = name + typeArguments + arraySuffix;
			}
			else if (Options.VBCompatibility.ArraySuffixAfterType)
			{
				memberDeclaration = (accessModifier.Length > 0 ? accessModifier + " " : "") + variable + " " + VBConstruct.AsKeyword + " " + name + typeArguments + arraySuffix;
			}
			else
			{
				memberDeclaration = (accessModifier.Length > 0 ? accessModifier + " " : "") + variable + arraySuffix + " " + VBConstruct.AsKeyword + " " + name + typeArguments;
			}

			// The C# default is converted with this parameter's VB type and type arguments, and
			// the declaration is wrapped as "Optional ... = value".
			if (defaultValue.Length > 0)
			{
				TypeConversionAnalysis.DefaultValue value = new TypeConversionAnalysis.DefaultValue(name, typeArguments, arraySuffix);
				value.ConvertCSharpDefaultExpressionToVB(ref defaultValue);

				memberDeclaration = "Optional " + memberDeclaration + " = " + defaultValue;

				// This flag only decides whether the lambda message is shown after the loop.
				additionalDefaultsNeeded = true;
			}
			if (attributes.Length > 0)
			{
				memberDeclaration = attributes + " " + memberDeclaration;
			}

			// Names are registered with LocalVariables only when converting from C# text; lambda
			// parameters use precedingLevel as their level and all others use 0.
			if (fromCSharpToMakeString && variable.Length > 0)
			{
				LocalVariable renamedVariable = LocalVariables.Instance.AddVariable(variable, true, name, isLambda ? precedingLevel : 0, false, typeArguments, arraySuffix, true, nextLineIndent, IncludeAccessModifierInParams, false);
				if (renamedVariable != null && renamedVariable.NewName.Length > 0)
				{
					// When LocalVariables gives the parameter a new name, that name replaces the
					// whole-word occurrence in the declaration, and the original name goes into
					// listUsersAddedDefaultsAlso when that list is given.
					memberDeclaration = StringFunctions.ReplaceKeyword(memberDeclaration, variable, renamedVariable.NewName, false, true);
					listUsersAddedDefaultsAlso?.Add(variable);
				}
			}
			if (index == 0)
			{
				retStr = memberDeclaration;
			}
			else
			{
				retStr = retStr + ", " + memberDeclaration;
			}
		}
		if (isLambda && additionalDefaultsNeeded)
		{
			Message.Display(Translations.LambdaDefaultParameterValue);
		}
		return retStr;
	}

	/// <summary>
	/// Converts the parameter list of a lambda found at start. If any parameter has no space, as in
	/// "(a, b)", the text is returned unchanged, because a parameter without a type has nothing to
	/// convert. Otherwise each parameter is converted and registered as a lambda parameter at
	/// precedingLevel, and "ByVal " is removed, so "(int a)" yields "a As Integer". Empty
	/// parentheses give "".
	/// </summary>
	public static string ConvertCSharpParameters(string statement, int start, int precedingLevel)
	{
		string strippedInner = CopyUtility.GetInnerStatement(statement, start);
		if (strippedInner.Length > 0)
		{
			bool isLegal = false;
			foreach (string s in StringFunctions.Split(strippedInner, ',', false))
			{
				if (!s.Trim().Contains(" "))
				{ //ex.  void thisFunc(a,b)
					isLegal = true;
					break;
				}
			}
			if (isLegal)
			{
				return strippedInner;
			}

			string temp = ConvertToVBParametersRange(strippedInner, true, new List<string>(), out _, out _, "", false, false, true, precedingLevel, false);

			return StringFunctions.ReplaceKeyword(temp, VBConstruct.ByValKeyword + " ", "", true, true);
		}
		return "";
	}

	/// <summary>
	/// Rewrites a C# foreach header into a VB For Each header and returns the loop variable's name,
	/// plus any new name LocalVariables gave it. For "foreach (var x in items)" the parentheses are
	/// removed, "in" becomes In, and the text between the keyword and In ("var x") is parsed into
	/// the declared type and name. An undeclared variable is registered one level below
	/// precedingLevel, with its type inferred from the collection when the C# type is var. Finally
	/// the declaration is written as "x As Type" or just "x", and the keyword is replaced.
	/// </summary>
	public static void ConvertForeachStatementCSharpPartToVB(ref string statement, int precedingLevel, out string loopVariable, out string renamedLoopVariable)
	{
		renamedLoopVariable = "";

		int index = StringFunctions.IndexOf(statement, CSConstruct.ForEachKeyword, 0, false, true);

		int indexRange = statement.IndexOf('(');
		int r_ind = CopyUtility.GetEndParenPosition(statement, indexRange);
		// The closing parenthesis is removed first so that indexRange, which lies before it, still
		// points at the opening one.
		statement = statement.Remove(r_ind, 1); //cut the end ')' first
		if (statement[indexRange - 1] == ' ')
		{
			statement = statement.Remove(indexRange, 1);
		}
		else
		{
			// When no space comes before "(", it is turned into a space so the keyword and the
			// loop variable stay apart.
			statement = StringFunctions.Replace(statement, "(", " ", false, false, true);
		}

		int inKeywordIndex = StringFunctions.IndexOfKeyword(statement, "in", index, true);

		statement = StringExtensions.ReplaceRange(statement, inKeywordIndex, 2, VBConstruct.InKeyword);

		// The "+ 1" steps over the single separator left after the keyword, for example position 8
		// for "foreach var x" when foreach starts at 0.
		int startOfCSharpOutputType = index + CSConstruct.ForEachKeyword.Length + 1;
		string csharpOutputTypeName = statement.Substring(startOfCSharpOutputType, inKeywordIndex - startOfCSharpOutputType).Trim();
		// When the text before In is accepted as the left side of an assignment, it is taken as
		// the loop variable itself: only the keyword is swapped and nothing is registered.
		if (METHOD_DECL.IsValidStatement(csharpOutputTypeName + "=foo;"))
		{
			statement = StringFunctions.ReplaceKeyword(statement, CSConstruct.ForEachKeyword, VBConstruct.ForEachKeyword, false, true);
			loopVariable = csharpOutputTypeName;
			return;
		}

		if (StatementParser.ParseDeclaration(csharpOutputTypeName, false, out _, out string type, out string arraySuffix, out List<string> names, out _, out _, out bool appendTypeArguments, out string typeArguments))
		{
			loopVariable = names[0];
		}
		else
		{
			// If no declaration can be parsed, the method returns with an empty loopVariable.
			loopVariable = "";
			return;
		}

		int inKeywordEnd = inKeywordIndex + "in".Length;
		string inputTypeAndKeyword = statement.Substring(inKeywordEnd).Trim();

		// For a query expression ("from ..."), the loop variable's name is converted inside the
		// collection text with VariableConversions, then the statement is rebuilt around In.
		if (StringExtensions.StartsWithOrdinal(inputTypeAndKeyword, "from "))
		{
			inputTypeAndKeyword = StringFunctions.ReplaceKeyword(inputTypeAndKeyword, loopVariable, Options.VariableConversions.ConvertCSharpVariableNameToVB(loopVariable, Conversion.None), true, true);
			statement = statement.Substring(0, inKeywordEnd) + " " + inputTypeAndKeyword;
		}

		bool isDeclCS = type == CSConstruct.VarKeyword;
		// An explicit char loop variable over a byte array or a generic of Byte is declared as
		// Byte instead, so the VB loop variable takes the collection's element type.
		if (!isDeclCS && arraySuffix.Length == 0 && typeArguments.Length == 0 && ExpressionTypes.GetTypeCategory(type) == VariableType.Char && ExpressionTypes.GetExpressionType(inputTypeAndKeyword, out string collectionType, out string collectionTypeArguments, out string collectionArraySuffix, false, false))
		{
			if (collectionTypeArguments.Length > 0)
			{
				if (collectionTypeArguments == "(Of Byte)" || collectionTypeArguments == "(Of System.Byte)")
				{
					type = "Byte";
				}
			}
			else if (collectionArraySuffix.Length > 0 && ExpressionTypes.GetTypeCategory(collectionType) == VariableType.Byte)
			{
				type = "Byte";
			}
		}

		// The type is inferred only for undeclared variables whose C# type is var: an array gives
		// its element type, a dictionary gives KeyValuePair with the same type arguments, a
		// generic with one type argument that is a type name gives that argument, a string gives
		// Char, and anything else gives the type of "collection[0]".
		if (!LocalVariables.Instance.IsDeclared(loopVariable))
		{
			if (isDeclCS && ExpressionTypes.GetExpressionType(inputTypeAndKeyword, out string elementType, out string elementTypeArguments, out string elementArraySuffix, false, false))
			{
				if (elementArraySuffix.Length > 0)
				{
					type = elementType;
					typeArguments = elementTypeArguments;
				}
				else if (elementTypeArguments.Length > 0)
				{
					if (CollectionTypes.IsDictionary(elementType))
					{
						type = "KeyValuePair";
						typeArguments = elementTypeArguments;
					}
					else if (StringExtensions.StartsWithChar(elementTypeArguments, '(') && StringExtensions.EndsWithChar(elementTypeArguments, ')') && TypeNameHelper.GetTypeArgumentCount(elementTypeArguments) == 1)
					{
						SourceHelper.SplitTypeName(TypeNameHelper.GetSingleTypeArgument(elementTypeArguments), out string argumentType, out string argumentTypeArguments, out string argumentArraySuffix);
						if (Words.IsTypeName(argumentType))
						{
							type = argumentType;
							typeArguments = argumentTypeArguments;
							arraySuffix = argumentArraySuffix;
						}
					}
				}
				else if (ExpressionTypes.GetTypeCategory(elementType) == VariableType.String)
				{
					type = "Char";
				}
				else if (ExpressionTypes.GetExpressionType(inputTypeAndKeyword + "[0]", out string itemType, out string itemTypeArguments, out string itemArraySuffix, false, false))
				{
					type = itemType;
					typeArguments = itemTypeArguments;
					arraySuffix = itemArraySuffix;
				}
			}

			// precedingLevel + 1 places the loop variable at the level of the loop body.
			LocalVariable renamedVariable = LocalVariables.Instance.AddVariable(loopVariable, false, type, precedingLevel + 1, false, typeArguments, arraySuffix, true, "", false, false);
			if (renamedVariable != null && renamedVariable.NewName.Length > 0)
			{
				renamedLoopVariable = renamedVariable.NewName;
			}
		}

		bool isVisible;
		// With var, the type is written only when the loop variable has the same name as the
		// current class, or as its last dotted segment, or when _g3962 contains it; in every other
		// var case only the name is written. Explicit C# types are always written.
		if (isDeclCS)
		{
			string classFullName = ConversionContext.Instance.CurrentClassFullName;
			if (StringFunctions.IsMatch(classFullName, loopVariable) || StringExtensions.EndsWithOrdinal(classFullName, "." + loopVariable))
			{
				isVisible = true;
			}
			else if (_g3962.Contains(loopVariable))
			{
				isVisible = true;
			}
			else
			{
				isVisible = false;
			}
		}
		else
		{
			isVisible = true;
		}

		if (isVisible)
		{
			string foreachOutputExpressionReplacement = loopVariable + " " + VBConstruct.AsKeyword + " " + type + arraySuffix;
			if (appendTypeArguments)
			{
				// Type arguments follow the array suffix here, and only when the declaration parse
				// set appendTypeArguments.
				foreachOutputExpressionReplacement += typeArguments;
			}
			statement = StringExtensions.ReplaceRange(statement, startOfCSharpOutputType, csharpOutputTypeName.Length, foreachOutputExpressionReplacement);
		}
		else
		{
			statement = StringExtensions.ReplaceRange(statement, startOfCSharpOutputType, csharpOutputTypeName.Length, loopVariable);
		}
		statement = StringFunctions.Replace(statement, CSConstruct.ForEachKeyword, VBConstruct.ForEachKeyword, false, false, true);
	}

	public static void ConvertPreprocessorDirective(ref string statement)
	{
		statement = SourceHelper.NormalizeDirective(statement);
		string directive = statement.TrimStart();

		if (StringFunctions.StartsWithAt(directive, 0, "#if", false, false, true))
		{
			statement = StringFunctions.Replace(statement, "#if", "#If", false, false, true);
			statement = statement.TrimEnd() + " " + VBConstruct.ThenKeyword;
		}
		else if (StringFunctions.StartsWithAt(directive, 0, "#elif", false, false, true))
		{
			statement = StringFunctions.Replace(statement, "#elif", "#ElseIf", false, false, true);
			statement = statement.TrimEnd() + " " + VBConstruct.ThenKeyword;
		}
		else if (StringFunctions.StartsWithAt(directive, 0, "#else", false, false, true))
		{
			statement = StringFunctions.Replace(statement, "#else", "#Else", false, false, true);
		}
		else if (StringFunctions.StartsWithAt(directive, 0, "#endif", false, false, true))
		{
			statement = StringFunctions.Replace(statement, "#endif", "#End If", false, false, true);
		}
		else if (StringFunctions.StartsWithAt(directive, 0, "#define", false, false, true))
		{
			statement = StringFunctions.Replace(statement, "#define", "#Const", false, false, true);
			statement = statement.TrimEnd() + " = True";
		}
		else if (StringFunctions.StartsWithAt(directive, 0, "#undef", false, false, true))
		{
			statement = StringFunctions.Replace(statement, "#undef", "#Const", false, false, true);
			statement = statement.TrimEnd() + " = " + VBConstruct.FalseKeyword;
		}
		else
		{
			if (StringFunctions.StartsWithAt(directive, 0, "#error", false, false, true))
			{
				Message.Display(Translations.NoEquivalentToPreprocessorError);
				statement = CommentHelper.CommentOut(statement);
				return;
			}
			if (StringFunctions.StartsWithAt(directive, 0, "#warning", false, false, true))
			{
				Message.Display(Translations.NoEquivalentToPreprocessorWarning);
				statement = CommentHelper.CommentOut(statement);
				return;
			}
			if (StringFunctions.StartsWithAt(directive, 0, "#nullable", false, false, true))
			{
				Message.Display(Translations.NoEquivalentToPreprocessorNullable);
				statement = CommentHelper.CommentOut(statement);
				return;
			}
			if (StringFunctions.StartsWithAt(directive, 0, "#line", false, false, true))
			{
				Message.Display(Translations.NoEquivalentToPreprocessorLine);
				statement = CommentHelper.CommentOut(statement);
				return;
			}

			if (StringFunctions.StartsWithAt(directive, 0, "#region", false, false, true))
			{
				// Trailing semicolons are removed, and a region name that has no quotes is quoted:
				// "#region Helpers" becomes "#Region \"Helpers\"", and a bare "#region" becomes
				// "#Region \"\"".
				statement = statement.TrimEnd(';');
				if (StringFunctions.IndexOf(statement, "\"", 0, false, true) == -1)
				{
					if (statement.Trim() == "#region")
					{
						statement = StringFunctions.Replace(statement, "#region", "#Region \"\"", false, false, true);
					}
					else
					{
						statement = StringFunctions.Replace(statement, "#region ", "#Region \"", false, false, true);
						statement = statement + "\"";
					}
				}
			}
			else if (StringFunctions.StartsWithAt(directive, 0, "#endregion", false, false, true))
			{
				// Text after #endregion is made a VB comment by inserting " '" after the keyword:
				// "#endregion Helpers" becomes "#End Region ' Helpers".
				if (statement.Trim().Length > "#endregion".Length)
				{
					int endRegionIndex = StringFunctions.IndexOf(statement, "#endregion", 0, false, true);
					statement = statement.Insert(endRegionIndex + "#endregion".Length, " '");
				}
				statement = StringFunctions.Replace(statement, "#endregion", "#End Region", false, false, true);
			}
			else if (StringFunctions.StartsWithAt(directive, 0, "#pragma warning", false, false, true))
			{
				statement = StringFunctions.Replace(statement, "#pragma warning disable", "#Disable Warning", false, false, true);
				statement = StringFunctions.Replace(statement, "#pragma warning restore", "#Enable Warning", false, false, true);

				// Codes are searched for after the "Warning" of "#Disable Warning" or "#Enable
				// Warning", and a line with nothing after that word is left without codes.
				int codesStart = StringExtensions.IndexOfOrdinal(statement, "Warning") + "Warning".Length;
				if (codesStart < statement.Length)
				{
					string codes = statement.Substring(codesStart).Trim();
					string[] codeList = StringFunctions.Split(codes, ',', false);
					string convertedCodes = "";
					for (int codeIndex = 0; codeIndex < codeList.Length; codeIndex++)
					{
						if (codeIndex > 0)
						{
							convertedCodes += ", ";
						}

						string code = codeList[codeIndex].Trim();
						// Each non-empty code gets the "BC" prefix, so "168, 219" becomes "BC168,
						// BC219".
						convertedCodes += code.Length > 0 ? "BC" + code : code;
					}

					int codesPosition = StringExtensions.IndexOfOrdinal(statement, codes, codesStart);
					statement = StringExtensions.ReplaceRange(statement, codesPosition, codes.Length, convertedCodes);
				}
				return;
			}
		}

		// Region lines are left out of the operator pass, which makes conditions such as "#If A &&
		// !B Then" use VB operators.
		if (!StringFunctions.StartsWithAt(statement, 0, "#Region", true, true, true) && !StringFunctions.StartsWithAt(statement, 0, "#End Region", true, true, true))
		{
			OperatorConverter.ConvertOperators(ref statement);
		}
	}

	/// <summary>
	/// Rewrites a catch clause as VB. "catch (Exception ex)" becomes "Catch ex As Exception", and
	/// ex is registered one level below the current block depth. A filter on the next code line,
	/// "when (cond)", is appended as " When cond", and that line is overwritten with "ignore". A
	/// clause with only a type gets a generated name from the context's CatchCount, so the first
	/// one in a context becomes "e1 As IOException".
	/// </summary>
	public static void ConvertCatchStatement(ref string statement, BlockTracker.Context context, List<string> lines, int lineIndex)
	{
		statement = StringFunctions.ReplaceKeyword(statement, CSConstruct.CatchKeyword, VBConstruct.CatchKeyword, false, true);

		int openParen = statement.IndexOf('(');
		if (openParen == -1)
		{
			// A bare catch keeps only the keyword change.
			return;
		}

		string inner = CopyUtility.GetStatement(statement, openParen);
		int spaceIndex = inner.IndexOf(' ');
		if (spaceIndex > -1)
		{
			string exceptionType;
			string typeArguments;
			// The type arguments are expected in VB "(Of ...)" form here, and the type name is
			// whatever comes before them.
			int genericStart = StringExtensions.IndexOfOrdinal(inner, "(Of ");
			if (genericStart > -1)
			{
				exceptionType = inner.Substring(0, genericStart).TrimEnd();
				int genericEnd = CopyUtility.GetEndParenPosition(inner, genericStart);
				if (genericEnd == -1)
				{
					return;
				}
				typeArguments = inner.Substring(genericStart, 1 + genericEnd - genericStart);
			}
			else
			{
				exceptionType = inner.Substring(0, spaceIndex);
				typeArguments = "";
			}

			// The exception variable is read as the last word of the parenthesized text.
			string exceptionVariable = Words.GetWord(inner, -1);
			string declaration = exceptionVariable + " " + VBConstruct.AsKeyword + " " + exceptionType + typeArguments;
			statement = StringExtensions.ReplaceRange(statement, openParen + 1, inner.Length, declaration);
			LocalVariables.Instance.AddVariable(exceptionVariable, false, exceptionType, context.Blocks.Count + 1, false, typeArguments, "", true, "", false, false);

			int filterLine = SourceHelper.NextCodeLineIndex(lines, lineIndex + 1, true);
			if (filterLine > -1)
			{
				string filter = lines[filterLine].Trim();
				string filterKeyword = null;
				// "@when" is the escaped spelling of when and is accepted only when it is directly
				// followed by a parenthesis.
				if (StringFunctions.StartsWithAt(filter, 0, "@when (", true, true, true) || StringFunctions.StartsWithAt(filter, 0, "@when(", true, true, true))
				{
					filterKeyword = "@when";
				}
				else if (CSharpStatements.IsWhenClause(filter))
				{
					filterKeyword = CSConstruct.WhenKeyword;
				}

				if (filterKeyword != null)
				{
					filter = StringFunctions.ReplaceKeyword(filter, filterKeyword, "When", false, true);
					int filterOpen = filter.IndexOf('(');
					int filterClose = CopyUtility.GetEndParenPosition(filter, filterOpen);
					filter = filter.Remove(filterClose, 1);
					filter = filter.Remove(filterOpen, 1);
					// Once both parentheses are gone, a space is inserted if none follows the
					// keyword, so "When(x)" becomes "When x" and not "Whenx".
					if (filter[filterOpen] != ' ')
					{
						filter = filter.Insert(filterOpen, " ");
					}
					statement = statement + " " + filter;
					lines[filterLine] = "ignore";
				}
			}
		}
		else
		{
			context.CatchCount++;
			string declaration = "e" + context.CatchCount.ToString() + " As " + inner;
			statement = StringExtensions.ReplaceRange(statement, openParen + 1, inner.Length, declaration);
		}

		// The closing parenthesis is removed before the opening one so openParen stays valid; the
		// opening one is then dropped after a space or else replaced by a space.
		int closeParen = CopyUtility.GetEndParenPosition(statement, openParen);
		statement = statement.Remove(closeParen, 1);
		if (statement[openParen - 1] == ' ')
		{
			statement = statement.Remove(openParen, 1);
		}
		else
		{
			statement = StringExtensions.ReplaceRange(statement, openParen, 1, " ");
		}
	}

	/// <summary>
	/// Sorts a statement that is a single block keyword into out flags, converting its text in
	/// place where VB spells it differently. isBlockKeyword starts out true and every recognised
	/// form returns early, so it ends up false only when no form matches or when
	/// context.SkipBlockCheck is set. The braces are tested before SkipBlockCheck, so they are
	/// reported even while block checks are skipped.
	/// </summary>
	public static void ExamineBlockStatement(ref string statement, BlockTracker.Context context, out bool isBlockKeyword, out bool isTry, out bool isCatch, out bool isFinally, out bool isGet, out bool isSet, out bool isElse, out bool isDo, out bool isChecked, out bool isUnchecked, out bool isUnsafe, out bool isOpenBrace, out bool isCloseBrace, out bool isBreakInSwitch, out bool isContinue, out bool isAdd, out bool isRemove)
	{
		string onlyBeginningStatementTrimmed = statement.TrimEnd(';', ' ').Trim();
		isBlockKeyword = true;
		isTry = false;
		isCatch = false;
		isFinally = false;
		isGet = false;
		isSet = false;
		isElse = false;
		isDo = false;
		isChecked = false;
		isUnchecked = false;
		isUnsafe = false;
		isOpenBrace = false;
		isCloseBrace = false;
		isBreakInSwitch = false;
		isContinue = false;
		isAdd = false;
		isRemove = false;

		if (onlyBeginningStatementTrimmed == "{")
		{
			isOpenBrace = true;
			return;
		}
		if (onlyBeginningStatementTrimmed == "}")
		{
			isCloseBrace = true;
			return;
		}
		if (context.SkipBlockCheck)
		{
			isBlockKeyword = false;
			return;
		}
		if (onlyBeginningStatementTrimmed == CSConstruct.ElseKeyword)
		{
			statement = StringFunctions.Replace(statement, CSConstruct.ElseKeyword, VBConstruct.ElseKeyword, false, false, true);
			isElse = true;
			return;
		}
		// A statement equal to the VB Return keyword returns with isBlockKeyword still true and no
		// other flag set.
		if (onlyBeginningStatementTrimmed == VBConstruct.ReturnKeyword)
		{
			return;
		}
		if (onlyBeginningStatementTrimmed == CSConstruct.GetKeyword)
		{
			statement = StringFunctions.Replace(statement, CSConstruct.GetKeyword, VBConstruct.GetKeyword, false, false, true);
			isGet = true;
			return;
		}

		// When get appears as a keyword without "=>", none of the later checks run: the statement
		// either converts as a modified accessor or is reported as no block keyword. set works the
		// same way in the branch below.
		if (IsAccessorWithModifiers(onlyBeginningStatementTrimmed, CSConstruct.GetKeyword))
		{
			if (ConvertAccessorWithModifiers(ref statement, CSConstruct.GetKeyword, VBConstruct.GetKeyword))
			{
				isGet = true;
				return;
			}
		}
		else
		{
			if (onlyBeginningStatementTrimmed == CSConstruct.SetKeyword)
			{
				statement = StringFunctions.Replace(statement, CSConstruct.SetKeyword, VBConstruct.SetKeyword, false, false, true);
				isSet = true;
				return;
			}

			if (IsAccessorWithModifiers(onlyBeginningStatementTrimmed, CSConstruct.SetKeyword))
			{
				if (ConvertAccessorWithModifiers(ref statement, CSConstruct.SetKeyword, VBConstruct.SetKeyword))
				{
					isSet = true;
					return;
				}
			}
			else
			{
				if (onlyBeginningStatementTrimmed == CSConstruct.ContinueKeyword)
				{
					isContinue = true;
					string continueStatement = "";
					// The innermost loop picks "Continue For" or "Continue Do"; when there is no
					// loop or it has another type, the text stays unchanged but isContinue is
					// still set.
					EBlock loopBlock = StatementParser.GetInnermostLoop(context.Blocks);
					if (loopBlock != null)
					{
						switch (loopBlock.Type)
						{
							case BasicConstruct.ForBlock:
							case BasicConstruct.ForEachBlock:
								continueStatement = VBConstruct.ContinueForStatement;
								break;

							case BasicConstruct.WhileBlock:
							case BasicConstruct.DoWhileBlock:
								continueStatement = VBConstruct.ContinueDoStatement;
								break;
						}
					}

					if (continueStatement.Length > 0)
					{
						statement = StringFunctions.Replace(statement, CSConstruct.ContinueKeyword, continueStatement, false, false, true);
					}
					return;
				}
				if (onlyBeginningStatementTrimmed == CSConstruct.TryKeyword)
				{
					statement = StringFunctions.Replace(statement, CSConstruct.TryKeyword, VBConstruct.TryKeyword, false, false, true);
					isTry = true;
					return;
				}
				if (onlyBeginningStatementTrimmed == CSConstruct.CatchKeyword)
				{
					statement = StringFunctions.Replace(statement, CSConstruct.CatchKeyword, VBConstruct.CatchKeyword, false, false, true);
					isCatch = true;
					return;
				}
				if (onlyBeginningStatementTrimmed == CSConstruct.FinallyKeyword)
				{
					statement = StringFunctions.Replace(statement, CSConstruct.FinallyKeyword, VBConstruct.FinallyKeyword, false, false, true);
					isFinally = true;
					return;
				}
				if (onlyBeginningStatementTrimmed == CSConstruct.DoKeyword)
				{
					statement = StringFunctions.Replace(statement, CSConstruct.DoKeyword, VBConstruct.DoKeyword, false, false, true);
					isDo = true;
					return;
				}
				if (onlyBeginningStatementTrimmed == CSConstruct.ThrowKeyword)
				{
					statement = StringFunctions.Replace(statement, CSConstruct.ThrowKeyword, VBConstruct.ThrowKeyword, false, false, true);
					return;
				}
				if (onlyBeginningStatementTrimmed == CSConstruct.BreakKeyword)
				{
					string exitStatement = "";
					// break becomes "Exit For" or "Exit Do" from the innermost breakable block;
					// inside a switch only isBreakInSwitch is set and the text is left to the
					// caller.
					EBlock upBlock = StatementParser.GetInnermostBreakable(context.Blocks);
					if (upBlock != null)
					{
						switch (upBlock.Type)
						{
							case BasicConstruct.ForBlock:
							case BasicConstruct.ForEachBlock:
								exitStatement = VBConstruct.ExitForStatement;
								break;

							case BasicConstruct.WhileBlock:
							case BasicConstruct.DoWhileBlock:
								exitStatement = VBConstruct.ExitDoStatement;
								break;

							case BasicConstruct.SwitchBlock:
								isBreakInSwitch = true;
								break;
						}
					}

					if (exitStatement.Length > 0)
					{
						statement = StringFunctions.Replace(statement, CSConstruct.BreakKeyword, exitStatement, false, false, true);
					}
					return;
				}
				// checked, unchecked, unsafe, add and remove only set their flags and leave the
				// text unchanged.
				if (onlyBeginningStatementTrimmed == "checked")
				{
					isChecked = true;
					return;
				}
				if (onlyBeginningStatementTrimmed == "unchecked")
				{
					isUnchecked = true;
					return;
				}
				if (onlyBeginningStatementTrimmed == "unsafe")
				{
					isUnsafe = true;
					return;
				}
				if (onlyBeginningStatementTrimmed == "add")
				{
					isAdd = true;
					return;
				}
				if (onlyBeginningStatementTrimmed == "remove")
				{
					isRemove = true;
					return;
				}
			}
		}

		isBlockKeyword = false;
	}

	/// <summary>
	/// True when the accessor keyword occurs as a whole word and there is no "=&gt;", which leaves
	/// expression-bodied accessors out.
	/// </summary>
	private static bool IsAccessorWithModifiers(string trimmedStatement, string accessorKeyword)
	{
		return StringFunctions.IndexOfKeyword(trimmedStatement, accessorKeyword, 0, true) > -1 && StringFunctions.IndexOfKeyword(trimmedStatement, CSConstruct.LambdaArrow, 0, true) == -1;
	}

	/// <summary>
	/// Converts the modifiers on a copy, and the statement is changed only when the copy is exactly
	/// Private, Friend, Protected or Protected Friend followed by the accessor keyword, which is
	/// still in its C# form here. Example: "internal get;" becomes "Friend get" and then "Friend
	/// Get"; any other form returns false and leaves the statement as it was.
	/// </summary>
	private static bool ConvertAccessorWithModifiers(ref string statement, string csharpKeyword, string vbKeyword)
	{
		string converted = statement;
		ConvertAccessModifiers(ref converted, false, false);
		string trimmed = converted.TrimEnd(';', ' ').Trim();

		bool hasAccessorModifier = trimmed == VBConstruct.PrivateKeyword + " " + csharpKeyword
			|| trimmed == VBConstruct.FriendKeyword + " " + csharpKeyword
			|| trimmed == VBConstruct.ProtectedKeyword + " " + csharpKeyword
			|| trimmed == VBConstruct.ProtectedKeyword + " " + VBConstruct.FriendKeyword + " " + csharpKeyword;

		if (!hasAccessorModifier)
		{
			return false;
		}

		statement = StringFunctions.Replace(converted, csharpKeyword, vbKeyword, false, false, true);
		return true;
	}
}
