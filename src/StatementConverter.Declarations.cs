static partial class StatementConverter
{
	/// <summary>
	/// Maps a method name called with an empty argument list to the function that replaces the
	/// call; ConvertParameterlessMethodCalls turns "obj.ToString()" into "Strings.CStr(obj)" and
	/// "obj.GetType()" into "VB.TypeName(obj)".
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<string, string> MethodCallReplacements = new System.Collections.Generic.Dictionary<string, string>()
	{
		{
			"GetType", "VB.TypeName"
		},
		{
			"ToString", "Strings.CStr"
		}
	};

	/// <summary>
	/// Converts an interface header. On a continued header it only joins lines and returns with
	/// skipLine set, so InInterface and the block push happen on the call that sees the full
	/// header. The interface pushes a block but no TypeContext, unlike structures.
	/// </summary>
	private static void ConvertInterfaceDeclaration(ref string line, ConversionState state, System.Collections.Generic.List<string> lines, int lineIndex, ref string appendedText, out bool skipLine)
	{
		skipLine = false;

		// Set before the continuation check, so a header split over several lines still marks the
		// state as having a type declaration.
		state.HasTypeDeclaration = true;

		if (DeclarationParser.IsContinued(line))
		{
			LineJoiner.JoinLines(ref line, lines, lineIndex);
			skipLine = true;
			return;
		}

		System.Collections.Generic.List<string> typeParams;
		System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> typeParamConstraints;
		// Type parameters are read from an angle-bracket form of the line, and before the header
		// rewrite changes its text.
		GenericsHelper.ParseTypeParameters(GenericsHelper.ToAngleBrackets(line), out typeParams, out typeParamConstraints);

		state.InInterface = true;
		state.InterfaceName = DeclarationParser.GetInterfaceName(line);

		string baseInterfaces;
		// The flag is true for a top-level type, or for a type directly inside the wrapper module
		// when one exists (TypeStack.Count == 1).
		DeclarationConverter.ConvertInterfaceHeader(ref line, state.TypeStack.Count == 0 || GenericScope.HasWrapperModule && state.TypeStack.Count == 1, out baseInterfaces);

		// The block records the indentation of the already converted header, which later closing
		// logic can line up with.
		state.BlockStack.Push(new BlockInfo(BlockType.InterfaceBlock, StringUtils.GetIndentation(line), null));

		if (baseInterfaces.Length > 0)
		{
			// Base interfaces go on a new line one IndentUnit deeper than the header, so they read
			// as the first line of the interface body.
			appendedText += StringUtils.NewLine + StringUtils.GetIndentation(line) + VBSyntax.IndentUnit + baseInterfaces;
		}

		GenericScope.RegisterGenericType(state.InterfaceName, typeParams, typeParamConstraints);
	}

	/// <summary>
	/// Converts a structure header, pushes both a StructBlock and a new TypeContext, and hands that
	/// context back through currentType. The counter runs on every call, including one that only
	/// joins a continued header.
	/// </summary>
	private static void ConvertStructureDeclaration(ref string line, ConversionState state, ref TypeContext currentType, System.Collections.Generic.List<string> lines, int lineIndex, ref string appendedText, out bool skipLine)
	{
		skipLine = false;

		ConversionCounter.CountStructure();

		state.HasTypeDeclaration = true;

		if (DeclarationParser.IsContinued(line))
		{
			LineJoiner.JoinLines(ref line, lines, lineIndex);
			skipLine = true;
			return;
		}

		System.Collections.Generic.List<string> typeParams;
		System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> typeParamConstraints;
		// Every ')' on the line becomes '>', not only the one closing the type list; for example
		// "Structure Pair(Of T)" is parsed as "Structure Pair<T>".
		GenericsHelper.ParseTypeParameters(line.Replace("(Of ", "<").Replace(')', '>'), out typeParams, out typeParamConstraints);

		// Both lists are filled by ConvertStructureHeader: numericTypeParams feeds the Implements
		// line below, and continuationTypeConversions is stored in the TypeContext.
		System.Collections.Generic.List<string> numericTypeParams = new System.Collections.Generic.List<string>();
		System.Collections.Generic.List<string> continuationTypeConversions = new System.Collections.Generic.List<string>();

		// The name is read before the header is rewritten, and it is the key used for generic
		// registration.
		string scope = DeclarationParser.GetTypeName(line);
		DeclarationConverter.ConvertStructureHeader(ref line, numericTypeParams, continuationTypeConversions, state.TypeStack.Count == 0 || GenericScope.HasWrapperModule && state.TypeStack.Count == 1);

		state.BlockStack.Push(new BlockInfo(BlockType.StructBlock, StringUtils.GetIndentation(line), null));

		currentType = new TypeContext(scope, "", false, continuationTypeConversions, true, StringUtils.GetIndentation(line), 0);
		// Pushing onto TypeStack makes later nested declarations see a non-zero count, which
		// changes the top-level flag passed to the header converters.
		state.TypeStack.Push(currentType);

		GenericScope.RegisterGenericType(scope, typeParams, typeParamConstraints);

		// Joins the collected names with ", ", so ["A", "B"] yields "Implements A, B" on a line
		// indented one unit under the header.
		if (numericTypeParams.Count > 0)
		{
			string numericTypeParamList = "";
			foreach (string typeParam in numericTypeParams)
			{
				if (numericTypeParamList.Length == 0)
				{
					numericTypeParamList = typeParam;
				}
				else
				{
					numericTypeParamList += ", " + typeParam;
				}
			}
			appendedText += StringUtils.NewLine + StringUtils.GetIndentation(line) + VBSyntax.IndentUnit + Keywords.Implements + " " + numericTypeParamList;
		}
	}

	/// <summary>
	/// Rewrites each "=&gt;" lambda into "Sub(params) body" or "Function(params) body". The kind is
	/// decided in order: from the enclosing delegate construction or known-method argument, then
	/// from an event-raise context when checkEvents is set, then from the first expression of the
	/// body, with Function as the final default.
	/// </summary>
	private static void ConvertLambdaArrows(ref string line, bool checkEvents, ConversionState state)
	{
		// The index is the position of the current "=>"; after each rewrite the search resumes
		// just past it on the changed line.
		int reverseBracketIndex = -1;
		while ((reverseBracketIndex = StringUtils.IndexOfToken(line, "=>", reverseBracketIndex + 1)) > -1)
		{
			if (App.IsCancelled)
			{
				return;
			}

			int arrowIndex = reverseBracketIndex + "=>".Length;
			// An arrow with nothing after it has its body on a later line; the method returns,
			// leaving this arrow and any later ones on the line unconverted.
			if (arrowIndex == line.Length || line.Substring(arrowIndex).Trim().Length == 0)
			{
				return;
			}

			string methodType = "";
			// Inside round brackets the lambda is an argument, and startParenIndex is the open
			// parenthesis of the call or constructor that holds it.
			if (BracketHelper.IsInsideBrackets(line, reverseBracketIndex, BracketKind.Round))
			{
				int startParenIndex = BracketHelper.FindEnclosingOpen(line, reverseBracketIndex, BracketKind.Round);

				// A ')' just before that parenthesis suggests a generic constructor such as "New
				// Action(Of Integer)(x => ...)", whose "(Of Integer)" gives type name "Action" and
				// one type argument.
				if (startParenIndex - 1 < line.Length && StringUtils.PreviousNonSpaceChar(line, startParenIndex - 1) == ')')
				{
					int prevCloseParenIndex = line.LastIndexOf(')', startParenIndex - 1);

					int prevOpenParenIndex = BracketHelper.FindMatchingOpen(line, prevCloseParenIndex, BracketKind.Round);
					if (prevOpenParenIndex > -1 && TextMatcher.StartsWith(line.Substring(prevOpenParenIndex), "(Of "))
					{
						string typeParams = line.Substring(prevOpenParenIndex, 1 + prevCloseParenIndex - prevOpenParenIndex);

						string typeName = IdentifierHelper.GetLastIdentifier(line.Substring(0, prevOpenParenIndex).TrimEnd());
						if (typeName.Length > 0)
						{
							int typeStartIndex = TextMatcher.LastIndexOfWord(line, typeName, prevOpenParenIndex - 1);
							// Only a delegate construction, where the type name follows New,
							// decides the kind here; a plain generic method call leaves methodType
							// empty.
							if (StringUtils.EndsWithWord(line.Substring(0, typeStartIndex).TrimEnd(), Keywords.NewPrefix))
							{
								if (DelegateHelper.IsSubDelegate(typeName, GenericsHelper.CountTypeArguments(typeParams)))
								{
									methodType = Keywords.Sub;
								}
								else if (typeName == "Func")
								{
									methodType = Keywords.Function;
								}
								else if (typeName == "Action")
								{
									methodType = Keywords.Sub;
								}
							}
						}
					}
				}
				else
				{
					// Without a preceding type list this is either "New SomeDelegate(x => ...)" or
					// an ordinary call like "Run(a, x => ...)".
					string typeName = IdentifierHelper.GetLastIdentifier(line.Substring(0, startParenIndex).TrimEnd());
					if (typeName.Length > 0)
					{
						int typeStartIndex = TextMatcher.LastIndexOfWord(line, typeName, startParenIndex - 1);
						if (StringUtils.EndsWithWord(line.Substring(0, typeStartIndex).TrimEnd(), Keywords.NewPrefix))
						{
							if (DelegateHelper.IsSubDelegate(typeName, 0))
							{
								methodType = Keywords.Sub;
							}
							else if (typeName == "Action")
							{
								methodType = Keywords.Sub;
							}
						}
						else
						{
							// Finds which argument holds the arrow by rebuilding the text from the
							// call start, one argument at a time, until it reaches past the arrow
							// position. For "Run(a, x => x)" the arrow is at 9; "Run(a" is 5
							// characters, and adding the second argument passes 9, so varIndex is
							// 1.
							string parms = BracketHelper.GetBracketContents(line, startParenIndex, BracketKind.Round).Trim();
							if (parms.Length > 0)
							{
								int varIndex = -1;
								string conversionString = line.Substring(0, startParenIndex + 1);
								string[] parmsList = StringUtils.SplitOutsideBrackets(parms, ',');
								for (int i = 0; i < parmsList.Length; i++)
								{
									if (i > 0)
									{
										conversionString += ", ";
									}
									conversionString += parmsList[i];
									if (conversionString.Length > reverseBracketIndex)
									{
										varIndex = i;
										break;
									}
								}
								// KnownMethods decides by method name and argument position
								// whether that argument takes a Sub delegate.
								if (varIndex != -1 && KnownMethods.TakesSubDelegate(typeName, varIndex))
								{
									methodType = Keywords.Sub;
								}
							}
						}
					}
				}
			}

			if (checkEvents && methodType.Length == 0)
			{
				// For an event raise the line must start with an identifier followed by a space,
				// and that identifier, with the arity of any "(Of ...)" after it, must name a Sub
				// delegate.
				string eventName = IdentifierHelper.GetFirstIdentifier(line);
				if (eventName.Length > 0)
				{
					int eventRaiseIndex = TextMatcher.IndexOfWord(line, eventName);
					int posAfterAuto = eventRaiseIndex + eventName.Length;
					StringUtils.NextNonSpaceChar(line, posAfterAuto);

					string eventTypeParams;
					if (TextMatcher.StartsWith(line.Substring(posAfterAuto).TrimStart(), "(Of "))
					{
						int typeParamsStart = line.IndexOf('(', posAfterAuto);
						int typeParamsEnd = BracketHelper.FindMatchingClose(line, typeParamsStart, BracketKind.Round);
						if (typeParamsEnd > -1)
						{
							eventTypeParams = line.Substring(typeParamsStart, 1 + typeParamsEnd - typeParamsStart);
						}
						else
						{
							eventTypeParams = "";
						}
					}
					else
					{
						eventTypeParams = "";
					}

					if (TextMatcher.StartsWith(line.TrimStart(), eventName + " ") && DelegateHelper.IsSubDelegate(eventName, GenericsHelper.CountTypeArguments(eventTypeParams)))
					{
						methodType = Keywords.Sub;
					}
				}
			}

			// Falls back to the first expression after the arrow, the body's leading expression.
			if (methodType.Length == 0)
			{
				string testValue = ExpressionHelper.GetExpressionAfter(line, arrowIndex - 1, ExpressionOptions.None).Trim();
				if (testValue.Length > 0)
				{
					// A bare "await" is skipped so the awaited expression decides the kind.
					if (testValue == "await")
					{
						int innerAwaitIndex = TextMatcher.IndexOfWord(line, "await", arrowIndex);
						testValue = ExpressionHelper.GetExpressionAfter(line, innerAwaitIndex + "await".Length, ExpressionOptions.None).Trim();
					}

					// A body that begins with Return produces a value, so it becomes Function.
					if (testValue == "Return")
					{
						methodType = Keywords.Function;
					}
					else if (TextMatcher.EndsWith(testValue, "++") || TextMatcher.EndsWith(testValue, "--"))
					{
						methodType = Keywords.Sub;
					}
					else if (TextMatcher.StartsWith(testValue, Keywords.New + " "))
					{
						int newParenIndex = testValue.IndexOf('(');
						if (newParenIndex > -1)
						{
							int newCloseParenIndex = BracketHelper.FindMatchingClose(testValue, newParenIndex, BracketKind.Round);
							if (newCloseParenIndex > -1 && newCloseParenIndex < testValue.Length - 1 && testValue[newCloseParenIndex + 1] == '.')
							{
								string newTypeMemberAccess = testValue.Substring(newCloseParenIndex + 2);
								if (KnownMethods.IsSubMember(newTypeMemberAccess))
								{
									methodType = Keywords.Sub;
								}
								else if (ExpressionHelper.IsSubInvocation(newTypeMemberAccess))
								{
									methodType = Keywords.Sub;
								}
							}
						}
						else
						{
							methodType = Keywords.Function;
						}
					}
					else
					{
						if (TextMatcher.StartsWith(testValue, "await "))
						{
							int awaitIndex = TextMatcher.IndexOfWord(testValue, "await");
							int posAfterAwait = awaitIndex + "await".Length;
							testValue = ExpressionHelper.GetExpressionAfter(testValue, posAfterAwait, ExpressionOptions.None).Trim();
						}

						// The call is checked against signatures collected in
						// state.MethodSignatures.
						if (DelegateHelper.IsSubCall(testValue, state.MethodSignatures))
						{
							methodType = Keywords.Sub;
						}
					}

					if (methodType.Length == 0)
					{
						// Handles an identity lambda with one unparenthesized parameter, such as
						// "Select(x => x)": the body starts with the parameter name and is
						// followed by ')' or ',', so it returns a value.
						if (StringUtils.PreviousNonSpaceChar(line, reverseBracketIndex - 1) != ')')
						{
							string beforeArrow = IdentifierHelper.GetLastIdentifier(line.Substring(0, reverseBracketIndex));
							if (TextMatcher.StartsWith(line.Substring(arrowIndex).TrimStart(), beforeArrow))
							{
								int beforeArrowStartIndex = TextMatcher.IndexOfWord(line, beforeArrow, reverseBracketIndex);
								int posAfterBeforeArrow = beforeArrowStartIndex + beforeArrow.Length;

								char charAfterBeforeArrow = StringUtils.NextNonSpaceChar(line, posAfterBeforeArrow);
								if (charAfterBeforeArrow == ')' || charAfterBeforeArrow == ',')
								{
									methodType = Keywords.Function;
								}
							}
						}

						if (methodType.Length == 0)
						{
							// A body with a parenthesis is parsed as a call; a Sub delegate
							// invocation becomes Sub, and anything else, including an unparsable
							// call, becomes Function.
							int startParenIndex = testValue.IndexOf('(');
							if (startParenIndex > -1)
							{
								string methodMemberAccessOrTypeName = testValue.Substring(0, startParenIndex).TrimEnd();

								string firstInstr;
								string firstMethodOrTypeName;
								string firstParms;
								if (CallParser.TryParseCall(methodMemberAccessOrTypeName, true, out firstInstr, out firstMethodOrTypeName, out firstParms))
								{
									if (DelegateHelper.IsSubDelegate(firstInstr, GenericsHelper.CountTypeArguments(firstMethodOrTypeName)))
									{
										methodType = Keywords.Sub;
									}
									else
									{
										methodType = Keywords.Function;
									}
								}
								else
								{
									methodType = Keywords.Function;
								}
							}
							else
							{
								// A body without parentheses defaults to Function. An assignment
								// right after the leading expression ("+=", "-=", "*=", "/=", or a
								// single "=" that is not "==") turns it into Sub; for "x => total
								// += x", once the expression stops at "total", the text "+= x"
								// selects Sub.
								methodType = Keywords.Function;
								string afterArrow = line.Substring(arrowIndex).Trim();
								if (afterArrow.Length > testValue.Length)
								{
									string fromTestValueToEnd = afterArrow.Substring(testValue.Length).TrimStart();
									if (fromTestValueToEnd.IndexOf('=') > -1)
									{
										if (TextMatcher.StartsWith(fromTestValueToEnd, "+=") || TextMatcher.StartsWith(fromTestValueToEnd, "-=") || TextMatcher.StartsWith(fromTestValueToEnd, "*=") || TextMatcher.StartsWith(fromTestValueToEnd, "/="))
										{
											methodType = Keywords.Sub;
										}
										// Exclude '=='
										else if (TextMatcher.StartsWithChar(fromTestValueToEnd, '=') && !TextMatcher.StartsWith(fromTestValueToEnd, "=="))
										{
											methodType = Keywords.Sub;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// An empty leading expression falls back to Function.
					methodType = Keywords.Function;
				}
			}

			// Parenthesized parameters: the range from '(' through "=>" is replaced. For "(a) =>
			// a" the open paren is at 0 and the arrow at 4, so 6 characters "(a) =>" become
			// "Function(a) ", and CollapseSpaces removes the doubled space.
			if (StringUtils.PreviousNonSpaceChar(line, reverseBracketIndex - 1) == ')')
			{
				// Despite its name, this holds the ')' that ends the parameter list just before
				// the arrow.
				int openParenIndex = line.LastIndexOf(')', reverseBracketIndex);
				int startArrowFuncParenIndex = BracketHelper.FindMatchingOpen(line, openParenIndex, BracketKind.Round);
				if (startArrowFuncParenIndex > -1)
				{
					string parameters = DelegateHelper.GetLambdaParameters(line, startArrowFuncParenIndex, -1);

					// "async(" has a space inserted so the result reads "async Function(", and
					// every index after that point moves by one to stay aligned.
					if (TextMatcher.EndsWith(line.Substring(0, startArrowFuncParenIndex), "async"))
					{
						line = line.Insert(startArrowFuncParenIndex, " ");
						++startArrowFuncParenIndex;
						++openParenIndex;
						++reverseBracketIndex;
					}

					string replacement = methodType + "(" + parameters + ") ";
					StringUtils.ReplaceRange(ref line, startArrowFuncParenIndex, 2 + reverseBracketIndex - startArrowFuncParenIndex, replacement);

					// Inside brackets, semicolons left before ')' or ',' are dropped across the
					// whole line so the lambda fits as an argument.
					if (BracketHelper.IsInsideBrackets(line, reverseBracketIndex))
					{
						StringUtils.ReplaceAll(ref line, ";)", ")");
						StringUtils.ReplaceAll(ref line, "; )", ")");

						StringUtils.ReplaceAll(ref line, ";,", ",");
						StringUtils.ReplaceAll(ref line, "; ,", ",");
					}

					StringUtils.CollapseSpaces(ref line);
				}
			}
			else
			{
				// A single unparenthesized parameter: "x => x * 2" becomes "Function(x) x * 2",
				// with the identifier before the arrow as the parameter.
				string methodOrTypeName = IdentifierHelper.GetLastIdentifier(line.Substring(0, reverseBracketIndex));
				if (methodOrTypeName.Length > 0)
				{
					int startArrowFuncIndex = TextMatcher.LastIndexOfWord(line, methodOrTypeName, reverseBracketIndex);

					// The index must be above zero before the "async" test, which looks at the
					// text before the parameter.
					if (startArrowFuncIndex > 0 && TextMatcher.EndsWith(line.Substring(0, startArrowFuncIndex), "async"))
					{
						line = line.Insert(startArrowFuncIndex, " ");
						++startArrowFuncIndex;
						++reverseBracketIndex;
					}

					string replacement = methodType + "(" + methodOrTypeName.Trim() + ") ";
					StringUtils.ReplaceRange(ref line, startArrowFuncIndex, 2 + reverseBracketIndex - startArrowFuncIndex, replacement);

					if (BracketHelper.IsInsideBrackets(line, reverseBracketIndex))
					{
						StringUtils.ReplaceAll(ref line, ";)", ")");
						StringUtils.ReplaceAll(ref line, "; )", ")");
					}

					StringUtils.CollapseSpaces(ref line);
				}
			}

		}
	}

	/// <summary>
	/// Turns "s.Length" into "Len(s)" when the operand is simple. ".Length" followed by '(' or '['
	/// is a call or an indexer and is left alone.
	/// </summary>
	private static void ConvertLengthProperty(ref string line)
	{
		int dotLengthIndex = -1;
		while (dotLengthIndex + 1 < line.Length && (dotLengthIndex = StringUtils.IndexOfCode(line, ".Length", dotLengthIndex + 1)) > -1)
		{
			if (App.IsCancelled)
			{
				return;
			}

			char testChar = StringUtils.NextNonSpaceChar(line, dotLengthIndex + ".Length".Length);
			switch (testChar)
			{
				case '(':
				case '[':
					break;
				default:
					string operand = ExpressionHelper.GetExpressionBefore(line, dotLengthIndex, ExpressionOptions.None);
					if (CallParser.IsSimpleOperand(operand))
					{
						// Finds where the operand begins, searching backward from the dot, so the
						// replaced range covers the operand plus ".Length".
						int startLengthIndex = StringUtils.LastIndexOfCode(line, operand, dotLengthIndex);

						StringUtils.ReplaceRange(ref line, startLengthIndex, operand.Length + ".Length".Length, "Len(" + operand + ")");
					}
					break;
			}
		}
	}

	/// <summary>
	/// Applies each MethodCallReplacements entry in turn. The operand before the dot, whatever its
	/// complexity, becomes the argument of the replacement function.
	/// </summary>
	private static void ConvertParameterlessMethodCalls(ref string line)
	{
		foreach (string key in MethodCallReplacements.Keys)
		{
			string seek = "." + key + "()";
			int dotPar = -1;
			while (dotPar + 1 < line.Length && (dotPar = StringUtils.IndexOfCode(line, seek, dotPar + 1)) > -1)
			{
				if (App.IsCancelled)
				{
					return;
				}

				string operand = ExpressionHelper.GetExpressionBefore(line, dotPar, ExpressionOptions.None);

				int startOperandIndex = StringUtils.LastIndexOfCode(line, operand, dotPar);

				string replacement = MethodCallReplacements[key];
				// The range covers the operand through "()", so "a.b.ToString()" becomes
				// "Strings.CStr(a.b)" when the expression helper returns "a.b".
				StringUtils.ReplaceRange(ref line, startOperandIndex, operand.Length + seek.Length, replacement + "(" + operand + ")");
			}
		}
	}

	/// <summary>
	/// Makes two edits. A "New ResourceManager" call with at least two arguments and a string
	/// literal first keeps only the text after the last dot in that literal. A
	/// GetManifestResourceStream literal loses a leading root-namespace prefix.
	/// </summary>
	private static void AdjustResourceNames(ref string line, string rootNamespace)
	{
		if (TextMatcher.IndexOfWord(line, "ResourceManager") > -1)
		{
			// Three spellings of the constructor are tried in order, and only the first match on
			// the line is used.
			int resourceManagerInstantiationIndex = StringUtils.IndexOfCode(line, "New ResourceManager", 0);
			if (resourceManagerInstantiationIndex == -1)
			{
				resourceManagerInstantiationIndex = StringUtils.IndexOfCode(line, "New System.Resources.ResourceManager", 0);
			}
			if (resourceManagerInstantiationIndex == -1)
			{
				resourceManagerInstantiationIndex = StringUtils.IndexOfCode(line, "New Global.System.Resources.ResourceManager", 0);
			}
			if (resourceManagerInstantiationIndex > -1)
			{
				int startParenIndex = line.IndexOf('(', resourceManagerInstantiationIndex);
				if (startParenIndex > -1)
				{
					string parms = BracketHelper.GetBracketContents(line, startParenIndex);
					string[] parmVals = StringUtils.SplitOutsideBrackets(parms, ',');
					if (parmVals.Length > 1)
					{
						string resourcesName = parmVals[0].Trim();
						if (resourcesName.Substring(0, 1) == "\"")
						{
							int lastDotIndex = resourcesName.LastIndexOf('.');
							if (lastDotIndex > -1)
							{
								// The part after the last dot still contains the closing quote, so
								// "\"App.Strings\"" becomes "\"Strings\"", and the other arguments
								// are re-added after ", ".
								string newParms = "\"" + resourcesName.Substring(lastDotIndex + 1);
								for (int i = 1; i < parmVals.Length; ++i)
								{
									newParms += ", " + parmVals[i].Trim();
								}
								int closeParenIndex = BracketHelper.FindMatchingClose(line, startParenIndex);
								StringUtils.ReplaceRange(ref line, startParenIndex + 1, closeParenIndex - startParenIndex - 1, newParms);
							}
						}
					}
				}
			}
		}

		if (rootNamespace.Length > 0)
		{
			int manifestResourceStreamIndex = StringUtils.IndexOfCode(line, ".GetManifestResourceStream(", 0);
			if (manifestResourceStreamIndex > -1)
			{
				int parmsStart = line.IndexOf('(', manifestResourceStreamIndex);
				if (parmsStart > -1 && TextMatcher.StartsWith(line.Substring(parmsStart + 1), "\"" + rootNamespace + "."))
				{
					// Removes the namespace and its dot right after '(' and the opening quote;
					// with rootNamespace "App", ("App.data.txt") becomes ("data.txt"). Only a
					// literal directly after the parenthesis, in the first such call, is changed.
					line = line.Remove(parmsStart + 2, rootNamespace.Length + 1);
				}
			}
		}
	}

	/// <summary>
	/// Finds each "New T(...)" where T is a delegate type, unwraps a nested "New X(arg)" argument,
	/// and inserts AddressOf before a single method name or before the second of two simple
	/// arguments.
	/// </summary>
	private static void InsertAddressOfInDelegateCreations(ref string line)
	{
		bool modified = false;

		int gettypeFuncIndex = -1;
		while ((gettypeFuncIndex = StringUtils.IndexOfToken(line, Keywords.New, gettypeFuncIndex + 1)) > -1)
		{
			if (App.IsCancelled)
			{
				return;
			}

			int openParenIndex = StringUtils.IndexOfCode(line, '(', gettypeFuncIndex);
			if (openParenIndex == -1)
			{
				// With no '(' after this New there is none after any later New either, so
				// returning ends the scan without skipping candidates.
				return;
			}

			string variable = IdentifierHelper.GetFirstIdentifier(line.Substring(gettypeFuncIndex + Keywords.NewOperator.Length));
			int endVariableIndex = gettypeFuncIndex + Keywords.NewOperator.Length + 1 + variable.Length;
			// The parenthesis must follow the type name directly or one character later; otherwise
			// this New is not a constructor call of that delegate.
			if (openParenIndex == endVariableIndex || openParenIndex == 1 + endVariableIndex)
			{
				string typeParams;
				// A "(Of ...)" list supplies the type-argument count, and the real argument list
				// is the next parenthesis after it.
				if (TextMatcher.StartsWith(line.Substring(openParenIndex), "(Of "))
				{
					int typeCloseParenIndex = BracketHelper.FindMatchingClose(line, openParenIndex);
					typeParams = line.Substring(openParenIndex, 1 + typeCloseParenIndex - openParenIndex);
					openParenIndex = StringUtils.IndexOfCode(line, '(', typeCloseParenIndex);
					if (openParenIndex == -1)
					{
						return;
					}
				}
				else
				{
					typeParams = "";
				}

				if (DelegateHelper.IsDelegateType(variable, GenericsHelper.CountTypeArguments(typeParams)))
				{
					string parms = BracketHelper.GetBracketContents(line, openParenIndex);
					if (parms.Trim().Length > 0)
					{
						string[] parmsList = StringUtils.SplitOutsideBrackets(parms, ',');
						// An argument that is itself "New X(arg)", with its closing paren last, is
						// reduced to "arg". The shortened value is then used by the AddressOf
						// checks below.
						if (parmsList.Length == 1 && StringUtils.StartsWithWord(parmsList[0].TrimStart(), Keywords.New + " ") && TextMatcher.EndsWithChar(parmsList[0].TrimEnd(), ')'))
						{
							int newParenIndex = parmsList[0].IndexOf('(');
							if (BracketHelper.FindMatchingClose(parmsList[0], newParenIndex) == parmsList[0].TrimEnd().Length - 1)
							{
								parmsList[0] = parmsList[0].Substring(newParenIndex + 1).TrimEnd(')', ' ');

								int parmCloseParenIndex = BracketHelper.FindMatchingClose(line, openParenIndex);
								StringUtils.ReplaceRange(ref line, openParenIndex + 1, parmCloseParenIndex - openParenIndex - 1, parmsList[0]);
							}
						}

						// A single one-word, non-keyword argument gets "AddressOf " in front of
						// it. With two one-word arguments the second gets it, so "New Handler(obj,
						// Method)" becomes "New Handler(obj, AddressOf Method)".
						if (parmsList.Length == 1 && parmsList[0].Trim().IndexOf(' ') == -1 && !VBSyntax.IsKeyword(parmsList[0].Trim()))
						{
							line = line.Insert(openParenIndex + 1, Keywords.AddressOf + " ");
							modified = true;
						}
						else if (parmsList.Length == 2 && parmsList[0].Trim().IndexOf(' ') == -1 && parmsList[1].Trim().IndexOf(' ') == -1 && !VBSyntax.IsKeyword(parmsList[1].Trim()))
						{
							string newParmStr = parmsList[0].Trim() + ", " + Keywords.AddressOf + " " + parmsList[1].Trim();
							StringUtils.ReplaceRange(ref line, openParenIndex + 1, parms.Length, newParmStr);
							modified = true;
						}
					}
				}
			}
		}


		// Collapses "((AddressOf x))" left by the insertions into "(AddressOf x)".
		if (modified)
		{
			int addressOfVarIndex = -1;
			while ((addressOfVarIndex = StringUtils.IndexOfCode(line, "((AddressOf", addressOfVarIndex + 1)) > -1)
			{
				if (App.IsCancelled)
				{
					return;
				}

				int addressOfCloseParenIndex = BracketHelper.FindMatchingClose(line, addressOfVarIndex);
				if (line.Substring(addressOfCloseParenIndex - 1, 2) == "))")
				{
					// The close parenthesis is removed before the open one, so the earlier index
					// stays valid.
					line = line.Remove(addressOfCloseParenIndex, 1);

					line = line.Remove(addressOfVarIndex, 1);
				}
			}
		}
	}

	/// <summary>
	/// Converts a member declaration. Unsupported forms are logged and commented out. A continued
	/// header is commented out rather than joined, unlike the type handlers.
	/// </summary>
	private static void ConvertMemberDeclaration(ref string line, ConversionState state, System.Collections.Generic.List<string> lines, int lineIndex, System.Text.StringBuilder output, ref string pendingText, out bool continueBlock, out bool handled)
	{
		continueBlock = false;
		handled = false;

		if (DeclarationParser.IsUnsupportedDeclaration(line))
		{
			WarningLog.Add(WarningKind.UnsupportedDeclaration);
			line = ExpressionHelper.CommentOut(line);
			handled = true;
			return;
		}

		if (DeclarationParser.IsContinued(line))
		{
			line = ExpressionHelper.CommentOut(line);
			handled = true;
			return;
		}

		// The generic scope is opened with the raw text from lines and closed right after the
		// header conversion, so member type parameters apply only during that call.
		GenericScope.BeginMember(StringUtils.GetLineText(lines, lineIndex));

		BlockType elementType;
		bool changeMethodToFunction;
		string blockLeadComment;
		string declarations;
		DeclarationConverter.ConvertMethodHeader(ref line, lines, lineIndex, output, out elementType, state.MethodSignatures, true, false, false, out blockLeadComment, pendingText, state.CurrentTypeName, state.InModule, state.InInterfaceBody, out changeMethodToFunction, false, null, out declarations, out continueBlock, false, null, out string partialKeyword, out ArrowStyle methodTypeArrows);

		GenericScope.EndMember();

		// pendingText has been handed to the header converter, and the caller sees it cleared
		// afterward.
		pendingText = "";
	}
}
