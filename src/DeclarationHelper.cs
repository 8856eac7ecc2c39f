/// <summary>
/// Static helpers for turning C# source lines into Visual Basic: they map access keywords, find the
/// enclosing type block, look up type symbols, and match patterns in single lines of text. Symbol
/// lookups share one scheme. A dictionary keyed by Identifiers.GetLookupKey(name) holds lists of
/// TypeSymbolInfo, and a match within a list needs both the name and the type-parameter count.
/// TypeHasMethod and TypeHasMember check the type's own table first, then walk its base types
/// through SourceTypes and LibraryTypes, and stop that walk when App.IN_FILE_CONVERTER is set. The
/// line checks read raw text through CodeText, Brackets and Words, and may write task comments or
/// warnings through Messages as a side effect.
/// </summary>
internal static class DeclarationHelper
{
	/// <summary>
	/// Maps a C# access keyword to its VB spelling by exact string match, so extra spaces or
	/// another word order such as "internal protected" fall to the default and yield an empty
	/// string.
	/// </summary>
	public static string ConvertAccessModifier(string modifier)
	{
		switch (modifier)
		{
			case "private":
				return "Private";
			case "public":
				return "Public";
			case "internal":
				return "Friend";
			case "protected":
				return "Protected";
			case "protected internal":
				return "Protected Friend";
			default:
				return "";
		}
	}

	/// <summary>
	/// Returns the innermost class, structure, interface or enum block, or null when the stack is
	/// null, empty or holds none of those kinds; module blocks are passed over here.
	/// </summary>
	public static BlockInfo GetEnclosingType(System.Collections.Generic.Stack<BlockInfo> blockStack)
	{
		if (blockStack != null && blockStack.Count > 0)
		{
			// Stack<T>.ToArray lists items in pop order, so index 0 is the most recently pushed
			// block and the scan runs from the innermost block outward.
			BlockInfo[] blocks = blockStack.ToArray();
			for (var i = 0; i < blocks.Length; i++)
			{
				BlockKind kind = blocks[i].Kind;
				switch (kind)
				{
				case BlockKind.CLASS:
				case BlockKind.STRUCTURE:
				case BlockKind.INTERFACE:
				case BlockKind.ENUM:
					return blocks[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Same innermost-first scan as GetEnclosingType, but a MODULE block also stops it, so inside a
	/// module with no nested type this returns the module instead of null.
	/// </summary>
	public static BlockInfo GetEnclosingTypeOrModule(System.Collections.Generic.Stack<BlockInfo> blockStack)
	{
		if (blockStack != null && blockStack.Count > 0)
		{
			BlockInfo[] blocks = blockStack.ToArray();
			for (var i = 0; i < blocks.Length; i++)
			{
				BlockKind kind = blocks[i].Kind;
				switch (kind)
				{
				case BlockKind.MODULE:
				case BlockKind.CLASS:
				case BlockKind.STRUCTURE:
				case BlockKind.INTERFACE:
				case BlockKind.ENUM:
					return blocks[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the bucket for the name's lookup key, then needs both an equal name and an equal
	/// type-parameter count, so an entry with count 0 never answers a request for count 1; the
	/// first match in list order wins, else null.
	/// </summary>
	public static TypeSymbolInfo FindSymbol(string name, int typeParameterCount, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<TypeSymbolInfo>> types)
	{
		string key = Identifiers.GetLookupKey(name);
		// ContainsKey guards the indexer below, which throws on a missing key.
		if (types.ContainsKey(key))
		{
			foreach (TypeSymbolInfo wsi in types[key])
			{
				if (wsi.TypeParameterCount == typeParameterCount && wsi.Name == name)
				{
					return wsi;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Same test as FindSymbol, reporting only whether a match exists.
	/// </summary>
	public static bool SymbolExists(string name, int typeParameterCount, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<TypeSymbolInfo>> types)
	{
		string key = Identifiers.GetLookupKey(name);
		if (types.ContainsKey(key))
		{
			foreach (TypeSymbolInfo wsi in types[key])
			{
				if (wsi.TypeParameterCount == typeParameterCount && wsi.Name == name)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Tries types from the converted source, then built-in type names, then library types visible
	/// through the given namespaces, stopping at the first hit.
	/// </summary>
	public static bool IsType(string name, string namespaces)
	{
		return SourceTypes.Instance.IsType(name) || BuiltInTypes.IsBuiltInType(name) || LibraryTypes.Instance.IsType(name, namespaces);
	}

	/// <summary>
	/// Reports where the New keyword is used as a member modifier rather than for object creation;
	/// location is -1 whenever the result is false.
	/// </summary>
	public static bool TryFindNewModifier(string line, out int location)
	{
		int num = CodeText.FindWord(line, Keywords.New, 0, true);
		if (num > -1)
		{
			// Only the first '=' counts: a New found after it belongs to an initializer, and is
			// rejected.
			int num2 = line.IndexOf('=');
			if (num2 == -1 || num < num2)
			{
				if (!CodeText.IsAtEnd(line, -1, Keywords.New, false, false, true))
				{
					// A following '(' or '=' means the word is a call or assignment target, not a
					// modifier, so both fall through to the failure result.
					switch (CodeText.NextNonSpaceChar(line, num + Keywords.New.Length))
					{
					case '(':
					case '=':
						break;
					default:
						location = num;
						return true;
					}
				}
			}
		}
		location = -1;
		return false;
	}

	/// <summary>
	/// Decides whether a += or -= line wires or unwires an event handler. When the right side
	/// starts with a New construction, it checks the constructed type and its argument; otherwise
	/// it checks the plain assigned expression. With a warning sink and the warning enabled, a
	/// likely but unconfirmed wireup is appended to the sink as a commented AddHandler or
	/// RemoveHandler line, while the method still returns false.
	/// </summary>
	public static bool IsEventHandlerAssignment(string line, HandlerStatementKind changeType, bool BlockInfoAvailable, System.Text.StringBuilder EventHandlersNotConvertedSTB = null)
	{
		// changeType picks both the operator searched for and the VB statement keyword written in
		// the warning text.
		string changeExpression;
		if (changeType == HandlerStatementKind.AddHandlerStatement)
			changeExpression = "+=";
		else
			changeExpression = "-=";

		string writeHandler;
		if (changeType == HandlerStatementKind.AddHandlerStatement)
			writeHandler = Keywords.AddHandler;
		else
			writeHandler = Keywords.RemoveHandler;

		if (CodeText.FindCode(line, changeExpression, 0, false, true) == -1)
			return false;
		// Tries four spacings of the operator before the New token: with a space, joined, with "
		// (" and with "("; the first match fixes writeHandlerLocation at the operator.
		var writeHandlerLocation = CodeText.FindCode(line, changeExpression + " " + Tokens.New, 0, false, true);
		if (writeHandlerLocation == -1)
			writeHandlerLocation = CodeText.FindCode(line, changeExpression + Tokens.New, 0, false, true);
		if (writeHandlerLocation == -1)
			writeHandlerLocation = CodeText.FindCode(line, changeExpression + " (" + Tokens.New, 0, false, true);
		if (writeHandlerLocation == -1)
			writeHandlerLocation = CodeText.FindCode(line, changeExpression + "(" + Tokens.New, 0, false, true);

		if (writeHandlerLocation > -1)
		{
			// end is where the New token starts, searched from the operator so an earlier
			// occurrence on the line is not taken.
			int end = CodeText.FindWord(line, Tokens.New, writeHandlerLocation, true);

			int openLocation = line.IndexOf('(', end);
			if (openLocation > -1)
			{
				int varNum = 0;
				// For a generic constructed type, the first paren group holds type arguments, so
				// its count goes to varNum and openLocation moves to the next '(' after it, which
				// holds the constructor argument.
				if (CodeText.IsAt(line, openLocation, "(Of ", false, true, true))
				{
					int closeLocation = Brackets.FindClosingParen(line, openLocation);
					if (closeLocation > -1)
					{
						varNum = GenericHelper.CountTypeParameters(line.Substring(openLocation, 1 + closeLocation - openLocation));
						openLocation = line.IndexOf('(', closeLocation + 1);
					}
					else
						return false;
				}

				// An argument list with no closing paren ends the check as a handler assignment,
				// without the later tests.
				int closeEventVbHandlerLocation = Brackets.FindClosingParen(line, openLocation);
				if (closeEventVbHandlerLocation == -1)
					return true;

				string parameters = Brackets.GetTextBetween(line, openLocation, closeEventVbHandlerLocation);
				if (parameters.Length > 0)
				{
					// Text left of the operator: the event or variable being assigned to.
					string previousVbLineText = line.Substring(0, writeHandlerLocation).Trim();

					string ignore1, ignore2, objectType;
					// If the left side splits as a declaration whose type, with its type-argument
					// count, names a delegate, the line combines delegates and is not an event
					// wireup.
					if (ExpressionParser.TrySplitDeclaration(previousVbLineText, out ignore1, out ignore2, out objectType, false, false) && TypeRegistry.IsDelegateType(ignore1, GenericHelper.CountTypeParameters(ignore2)))
						return false;

					// With block info available, a single top-level constructor argument is enough
					// to accept the line.
					if (BlockInfoAvailable && CodeText.SplitOutsideBrackets(parameters, ',', false).Length == 1)
						return true;

					// Reads the constructed type's name after New and finds where it ends; a
					// following '<' opens a type-argument list whose count replaces varNum.
					int paramsEnd = end + KeywordTokens.New.Length;
					string varValue = Words.GetWordAt(line, paramsEnd);
					int varStart = StringUtil.IndexOf(line, varValue, paramsEnd) + varValue.Length;

					if (CodeText.NextNonSpaceChar(line, varStart) == '<')
					{
						int typeStart = line.IndexOf('<', varStart);
						int typeEnd = Brackets.FindClosingAngle(line, typeStart);
						if (typeEnd > -1)
							varNum = GenericHelper.CountTypeParameters(line.Substring(typeStart, 1 + typeEnd - typeStart));
						else
							return false;
					}

					// Accepted when the constructed type is a known delegate of that arity, or its
					// name ends in "EventHandler".
					if (TypeRegistry.IsDelegateType(varValue, varNum) || StringUtil.EndsWith(varValue, "EventHandler"))
						return true;

					// Also accepted when the whole argument text is a method known from the
					// source.
					if (SourceTypes.Instance.IsMethod(parameters))
						return true;

					// Last word of the left side, compared with the end of the argument text
					// below.
					string objectOnPreviousLine = Words.GetLastWord(previousVbLineText, -1);

					if (StringUtil.EndsWith(parameters, objectOnPreviousLine))
						return true;

					// Loosened name match: for "Clicked" the argument may end in "Click" (last two
					// letters dropped), and for "Closed" in "Close" (last letter dropped).
					if (StringUtil.EndsWith(objectOnPreviousLine, "ed") && objectOnPreviousLine.Length > 2 && (StringUtil.EndsWith(parameters, objectOnPreviousLine.Substring(0, objectOnPreviousLine.Length - 2)) || StringUtil.EndsWith(parameters, objectOnPreviousLine.Substring(0, objectOnPreviousLine.Length - 1))))
						return true;
				}
			}
		}
		else
		{
			// No New on the right: find the bare operator, and go on only if text follows it and
			// it is not inside round brackets.
			writeHandlerLocation = CodeText.FindCode(line, changeExpression, 0, false, true);
			if (writeHandlerLocation > -1 && writeHandlerLocation + changeExpression.Length < line.Length && !Brackets.IsInside(line, writeHandlerLocation, BracketKind.Round))
			{
				// The operator's own '=' sits at writeHandlerLocation + 1, so a smaller index
				// means an earlier '=' elsewhere on the line, and the line is rejected.
				if (line.IndexOf('=') < writeHandlerLocation + 1)
					return false;

				string assignedVariable = line.Substring(writeHandlerLocation + changeExpression.Length).Trim();
				// With block info, a simple name on the right is accepted as the handler.
				if (BlockInfoAvailable && Words.IsSimpleName(assignedVariable))
					return true;

				string ignore1, ignore2, objectType;
				if (ExpressionParser.TrySplitDeclaration(line.Substring(0, writeHandlerLocation).Trim(), out ignore1, out ignore2, out objectType, false, false) && TypeRegistry.IsDelegateType(ignore1, GenericHelper.CountTypeParameters(ignore2)))
					return false;

				// Lambdas starting with Function or Sub, optionally async or parenthesized, count
				// as handlers.
				if (BeginsWithFunction(assignedVariable))
					return true;

				// A leading parenthesized group is skipped, and the text after it is checked again
				// for a lambda.
				if (StringUtil.StartsWithChar(assignedVariable, '('))
				{
					int closeParenLocation = Brackets.FindClosingParen(assignedVariable, 0);
					if (closeParenLocation > -1 && closeParenLocation + 1 < assignedVariable.Length && BeginsWithFunction(assignedVariable.Substring(closeParenLocation + 1).TrimStart()))
						return true;
				}

				string assignedMethod = Words.GetWordAt(assignedVariable, 0);
				// Only a right side that is exactly one word, once trailing ';', spaces and ')'
				// are trimmed, reaches the method-name checks.
				if (assignedMethod.Length > 0 && assignedMethod == assignedVariable.TrimEnd(';', ' ', ')'))
				{
					// A known source method that is not a conversion function confirms the wireup.
					if (SourceTypes.Instance.IsMethod(assignedMethod) && !TypeKeywords.IsConversionFunction(assignedMethod))
						return true;

					// Without that confirmation, and when the word is not a known variable, naming
					// hints flag a possible wireup: the left side ends in "Event", the right side
					// ends in "EventHandler", or the On naming tested in assignWithOn.
					if (EventHandlersNotConvertedSTB != null && Messages.IsWarningEnabled(WarningKind.PossibleButUnconfirmedEventWireup) && !SourceTypes.Instance.IsVariable(assignedMethod))
					{
						string writeStatement = line.Substring(0, writeHandlerLocation).Trim();
						bool isEventKeyword = StringUtil.EndsWith(writeStatement, "Event");
						bool isEventHandler = !isEventKeyword && StringUtil.EndsWith(assignedMethod, "EventHandler");
						bool assignWithOn = !isEventKeyword && !isEventHandler && assignedMethod.Contains(writeStatement) && StringUtil.StartsWith(writeStatement, "On") || writeStatement.Contains(".On");
						if (isEventKeyword || isEventHandler || assignWithOn)
						{
							// After the warning header, ParseEventWireup splits the line into
							// object and event names. The appended line copies the source
							// indentation, starts with the unconverted-comment marker, and puts
							// AddressOf before the name unless eventHandlerHasOnKeywordAlready is
							// set.
							Messages.AppendWarning(EventHandlersNotConvertedSTB, WarningKind.PossibleButUnconfirmedEventWireup);

							string objectName, eventName;
							bool eventHandlerHasOnKeywordAlready;
							int eventLocation, methodLocation;
							SourceTypes.Instance.ParseEventWireup(line, HandlerStatementKind.AddHandlerStatement, out objectName, out eventName, out eventHandlerHasOnKeywordAlready, out eventLocation, out methodLocation);
							if (eventHandlerHasOnKeywordAlready)
								EventHandlersNotConvertedSTB.Append(System.Environment.NewLine + CodeText.GetIndentation(line) + CommentMarkers.Unconverted + writeHandler + " " + objectName + ", " + eventName);
							else
								EventHandlersNotConvertedSTB.Append(System.Environment.NewLine + CodeText.GetIndentation(line) + CommentMarkers.Unconverted + writeHandler + " " + objectName + ", " + Keywords.AddressOf + " " + eventName);
						}
					}
				}
			}
		}
		// Every path not accepted above ends here with false, including those that only appended a
		// warning.
		return false;
	}

	/// <summary>
	/// True for volatile, checked and unchecked, which TryParseDeclaration strips from the front of
	/// a declaration and reports with a task comment.
	/// </summary>
	static bool IsModfier(string varName)
	{
		if (varName == "volatile" || varName == "checked" || varName == "unchecked")
			return true;
		return false;
	}

	/// <summary>
	/// Matches Function or Sub at the start of the text, each bare, after a '(', or after async.
	/// </summary>
	public static bool BeginsWithFunction(string line)
	{
		return CodeText.IsAt(line, 0, "Function", false, false, true) || CodeText.IsAt(line, 0, "(Function", false, false, true) ||
		CodeText.IsAt(line, 0, "async Function", false, false, false) || CodeText.IsAt(line, 0, "(async Function", false, false, false) ||
		CodeText.IsAt(line, 0, "Sub", false, false, true) || CodeText.IsAt(line, 0, "(Sub", false, false, true) ||
		CodeText.IsAt(line, 0, "async Sub", false, false, false) || CodeText.IsAt(line, 0, "(async Sub", false, false, false);
	}

	/// <summary>
	/// Splits a declaration into leading modifiers, a converted type name, an optional bracket
	/// dimension and one entry per declarator. For "int a, b = 5", variables gets both names, and
	/// values gets "" for a and, for b, the text after its name, which begins at the '='. It
	/// returns false when no first word is found, when the type is followed by neither a space nor
	/// '[', when a declarator has no name, or as soon as App.IN_FILE_CONVERTER is seen in a
	/// stripping loop.
	/// </summary>
	public static bool TryParseDeclaration(string line, bool allowSpace, out string modifiers, out string type, out string typeDimension, out System.Collections.Generic.List<string> variables, out bool varHasValue, out System.Collections.Generic.List<string> values, out bool hadGenericType, out string genericPart)
	{
		modifiers = "";
		type = "";
		typeDimension = "";
		variables = new System.Collections.Generic.List<string>();
		values = new System.Collections.Generic.List<string>();
		varHasValue = false;
		genericPart = "";
		hadGenericType = false;

		line = line.Trim();

		// Every KeywordTokens.Static word is rewritten to Keywords.Static first, so the loops
		// below can match it by one spelling.
		if (CodeText.FindWord(line, KeywordTokens.Static, 0, true) > -1)
			line = CodeText.ReplaceWord(line, KeywordTokens.Static, Keywords.Static, false, true);

		// allowSpace picks which leading words are peeled off: the full set (ReadOnly, Const, Dim,
		// access words, Static, Shadows) or Static alone. Both loops drop volatile, checked and
		// unchecked, and stop at the first other word, which becomes the type.
		if (allowSpace)
		{
			int spaceLocation;
			while ((spaceLocation = CodeText.FindCode(line, ' ', 0)) > -1)
			{
				if (App.IN_FILE_CONVERTER)
					return false;

				string prevWord = line.Substring(0, spaceLocation);

				if (prevWord == Keywords.ReadOnly || prevWord == Keywords.Const || prevWord == Keywords.Dim || prevWord == Keywords.Public || prevWord == Keywords.Private || prevWord == Keywords.Static || prevWord == Keywords.Protected || prevWord == Keywords.Friend || prevWord == Keywords.Shadows)
				{
					if (modifiers.Length == 0)
						modifiers = prevWord;
					else
						modifiers = modifiers + " " + prevWord;
					// Cuts the word and the space after it, so the next pass starts at the
					// following word.
					line = line.Substring(prevWord.Length + 1);
				}
				else if (IsModfier(prevWord))
				{
					Messages.AddComment(CommentKind.Task, "There is no VB equivalent to '" + prevWord + "':");
					Messages.EndComment();
					line = line.Substring(prevWord.Length + 1);
				}
				else
					break;
			}
		}
		else
		{
			int spaceLocation;
			while ((spaceLocation = CodeText.FindCode(line, ' ', 0)) > -1)
			{
				if (App.IN_FILE_CONVERTER)
					return false;

				string prevWord = line.Substring(0, spaceLocation);

				if (prevWord == Keywords.Static)
				{
					if (modifiers.Length == 0)
						modifiers = prevWord;
					else
						modifiers = modifiers + " " + prevWord;
					line = line.Substring(prevWord.Length + 1);
				}
				else if (IsModfier(prevWord))
				{
					Messages.AddComment(CommentKind.Task, "There is no VB equivalent to '" + prevWord + "':");
					Messages.EndComment();
					line = line.Substring(prevWord.Length + 1);
				}
				else
					break;
			}
		}

		string firstWord = Words.GetWordAt(line, 0);
		if (firstWord.Length == 0)
			return false;

		// After the type name, the text must start with "(Of", '[' or a space; otherwise the line
		// is not a declaration.
		string afterFirstWord = line.Substring(firstWord.Length);
		// For a generic type, genericPart gets the Of group's contents wrapped in parentheses, and
		// the group is cut from afterFirstWord.
		if (StringUtil.StartsWith(StringUtil.TrimStart(afterFirstWord), "(Of"))
		{
			int ofLocation = CodeText.FindCode(afterFirstWord, "(Of ", 0, false, true);
			if (ofLocation > -1)
			{
				int closeVarLocation = Brackets.FindClosingParen(afterFirstWord, ofLocation);
				genericPart = "(" + Brackets.GetTextInside(afterFirstWord, ofLocation, closeVarLocation) + ")";
				hadGenericType = true;

				// A '.' right after the Of group is followed by a member name, which moves into
				// genericPart as well.
				if (afterFirstWord.Length > closeVarLocation + 1 && afterFirstWord[closeVarLocation + 1] == '.')
				{
					string genericMethod = Identifiers.GetMemberNameAt(afterFirstWord, closeVarLocation + 1, OperatorGroup.UnaryOps);
					genericPart = genericPart + "." + genericMethod;
					afterFirstWord = afterFirstWord.Remove(closeVarLocation + 1, genericMethod.Length + 1);
				}

				// This cut comes after the member-name removal, which lies to its right, so
				// ofLocation and closeVarLocation still point at the Of group.
				afterFirstWord = afterFirstWord.Remove(ofLocation, 1 + closeVarLocation - ofLocation);
			}
			else
				genericPart = "";
		}
		// A bracketed dimension after the type moves into typeDimension, and the text after ']'
		// becomes the declarator text; an unclosed '[' leaves afterFirstWord as is.
		if (CodeText.IsAt(afterFirstWord, 0, '[', true))
		{
			int dimensionLocation = afterFirstWord.IndexOf('[');
			int dimensionEndLocation = Brackets.FindClosingSquare(afterFirstWord, dimensionLocation);
			if (dimensionEndLocation > -1)
			{
				typeDimension = afterFirstWord.Substring(dimensionLocation, 1 + dimensionEndLocation - dimensionLocation);
				afterFirstWord = afterFirstWord.Substring(dimensionEndLocation + 1);
			}
		}
		else if (!StringUtil.StartsWithChar(afterFirstWord, ' '))
			return false;

		// For a Delegate the whole rest stays one declarator, since its commas belong to the
		// parameter list.
		type = TypeRegistry.ConvertTypeName(firstWord);
		string[] declarators;
		if (type == KeywordTokens.Delegate)
			declarators = new string[] { afterFirstWord };
		else
			declarators = CodeText.SplitOutsideBrackets(afterFirstWord, ',', false);

		for (int i = 0; i < declarators.Length; i++)
		{
			string varTrimmed = declarators[i].Trim();

			string varFormatted = Words.GetVariableNameAt(varTrimmed, 0);
			if (varFormatted.Length == 0)
				return false;
			variables.Add(varFormatted);

			string afterFormattedVariable = varTrimmed.Trim().Substring(varFormatted.Length);
			if (CodeText.IsAt(afterFormattedVariable, 0, '=', true))
			{
				string equalsSignValue = afterFormattedVariable;
				values.Add(equalsSignValue);
				varHasValue = true;
			}
			else
				values.Add("");
		}
		return true;
	}

	/// <summary>
	/// Looks for a method on the type given by name and typeParameterCount, keyed by GetMethodKey.
	/// It tries an exact key match first. Failing that, with type arguments, each same-name,
	/// same-arity key has its placeholders T0, T1, ... replaced by the arguments and is compared
	/// again. Then each base type is searched, and the outs of the first hit are returned; on a
	/// miss every out keeps a default.
	/// </summary>
	public static bool TypeHasMethod(bool searchSourceTypes, string name, string typeArguments, int typeParameterCount, string methodName, int methodTypeParameterCount, System.Collections.Generic.List<string> argumentTypes, string signatureSuffix, out bool csMethodExists, out string namespaceAndDLL, out bool isGenericType, out string genericTypeName, out System.Collections.Generic.List<string> paramModifiers, out string returnType, bool excludeSourceFile, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<TypeSymbolInfo>> types)
	{
		paramModifiers = null;
		returnType = "";
		csMethodExists = false;
		isGenericType = false;

		TypeSymbolInfo w = FindType(name, typeParameterCount, types);
		if (w == null)
		{
			namespaceAndDLL = "";
			genericTypeName = "";
			return false;
		}

		System.Collections.Generic.List<string> typeArgumentList = null;
		if (typeArguments.Trim().Length > 0)
		{
			typeArgumentList = new System.Collections.Generic.List<string>();
			string[] paramStrings = CodeText.SplitOutsideBrackets(typeArguments, ',', false);
			for (var i = 0; i < paramStrings.Length; i++)
			{
				string paramString = paramStrings[i].Trim();
				string paramTypeKeyword;
				string generic, paramName;
				Identifiers.SplitParameter(paramString, out paramTypeKeyword, out generic, out paramName);
				// Each type argument is reduced through SplitParameter and TypeKeywords.Convert,
				// and a generic one gets a trailing backtick.
				typeArgumentList.Add(TypeKeywords.Convert(paramTypeKeyword) + (generic.Length > 0 ? "`" : ""));
			}
		}

		string methodHash = GetMethodKey(methodName, methodTypeParameterCount, argumentTypes, signatureSuffix);

		System.Collections.Generic.Dictionary<string, MethodSymbolInfo> methods = w.Methods;

		string varKeyString = "";
		if (methods.ContainsKey(methodHash))
			varKeyString = methodHash;
		else if (typeArgumentList != null && typeArgumentList.Count > 0)
		{
			foreach (string hash in methods.Keys)
			{
				if (methods[hash].TypeParameterCount == methodTypeParameterCount && methods[hash].Name == methodName)
				{
					// With one type argument X, the stored key "Add.0.T0." becomes "Add.0.X." and
					// matches a request built from parameter type X with an empty suffix;
					// arguments equal to "T" are not substituted.
					string modifiedHash = hash;
					for (int i = 0; i < typeArgumentList.Count; i++)
					{
						if (typeArgumentList[i] != "T")
							modifiedHash = CodeText.ReplaceToken(modifiedHash, "T" + i.ToString(), typeArgumentList[i], true, false, true);
					}

					if (methodHash == modifiedHash)
					{
						varKeyString = hash;
						break;
					}
				}
			}
		}

		if (varKeyString.Length > 0 && methods.ContainsKey(varKeyString))
		{
			// On a direct hit, namespaceAndDLL gets the found type's name and genericTypeName
			// stays empty.
			namespaceAndDLL = w.Name;
			genericTypeName = "";
			paramModifiers = methods[varKeyString].ParameterModifiers;
			returnType = methods[varKeyString].ReturnType;
			return true;
		}

		foreach (BaseTypeInfo mmi in w.BaseTypes)
		{
			if (App.IN_FILE_CONVERTER)
				break;

			// With excludeSourceFile, a base entry with the same name and arity as the type itself
			// is skipped.
			if (excludeSourceFile && name == mmi.Name && typeParameterCount == mmi.TypeParameterCount)
				continue;

			string baseTypeArguments;
			// A base with a generic name gets the caller's typeArguments placed between its angle
			// brackets, so "Base<T>" with "int" becomes "Base<int>". A bare name starting with 'T'
			// is replaced whole, and a non-generic base gets typeArguments unchanged.
			if (mmi.GenericName.Length > 0)
			{
				baseTypeArguments = mmi.GenericName;
				if (typeArguments.Length > 0)
				{
					int ofLocation = baseTypeArguments.IndexOf('<');
					if (ofLocation > -1)
					{
						int closeVarLocation = Brackets.FindClosingAngle(baseTypeArguments, ofLocation);
						if (closeVarLocation > -1)
							baseTypeArguments = StringUtil.ReplaceRange(baseTypeArguments, ofLocation + 1, closeVarLocation - ofLocation - 1, typeArguments);
					}
					else if (StringUtil.StartsWithChar(baseTypeArguments, 'T'))
						baseTypeArguments = typeArguments;
				}
			}
			else
				baseTypeArguments = typeArguments;

			// Source types are tried first. On a hit, the callee's outs are adjusted:
			// csMethodExists is set, isGenericType comes from the base's arity, and
			// genericTypeName is rebuilt from the base's generic name by the same substitution.
			if (searchSourceTypes && SourceTypes.Instance.TypeHasMethod(mmi.Name, baseTypeArguments, mmi.TypeParameterCount, methodName, methodTypeParameterCount, argumentTypes, signatureSuffix, out csMethodExists, out namespaceAndDLL, out isGenericType, out genericTypeName, out paramModifiers, out returnType, true))
			{
				csMethodExists = true;
				isGenericType = mmi.TypeParameterCount > 0;
				genericTypeName = mmi.GenericName;
				if (typeArguments.Length > 0 && genericTypeName.Length > 0)
				{
					int trimOfLocation = genericTypeName.IndexOf('<');
					if (trimOfLocation > -1)
					{
						int closeVarLocation = Brackets.FindClosingAngle(genericTypeName, trimOfLocation);
						if (closeVarLocation > -1)
							genericTypeName = StringUtil.ReplaceRange(genericTypeName, trimOfLocation + 1, closeVarLocation - trimOfLocation - 1, typeArguments);
					}
					else if (StringUtil.StartsWithChar(genericTypeName, 'T') && mmi.TypeParameterCount == typeParameterCount)
						genericTypeName = typeArguments;
				}
				return true;
			}
			else if (LibraryTypes.Instance.FindMethod(mmi.Name, baseTypeArguments, mmi.TypeParameterCount, methodName, methodTypeParameterCount, argumentTypes, signatureSuffix, out csMethodExists, out namespaceAndDLL, out isGenericType, out genericTypeName, out paramModifiers, out returnType, true) || LibraryTypes.Instance.FindInheritedMethod(mmi.Name, baseTypeArguments, mmi.TypeParameterCount, methodName, methodTypeParameterCount, argumentTypes, signatureSuffix, out csMethodExists, out namespaceAndDLL, out isGenericType, out genericTypeName, out paramModifiers, out returnType, true))
			{
				csMethodExists = true;
				isGenericType = mmi.TypeParameterCount > 0;
				genericTypeName = mmi.GenericName;
				if (typeArguments.Length > 0 && genericTypeName.Length > 0)
				{
					int trimOfLocation = genericTypeName.IndexOf('<');
					if (trimOfLocation > -1)
					{
						int closeVarLocation = Brackets.FindClosingAngle(genericTypeName, trimOfLocation);
						if (closeVarLocation > -1)
							genericTypeName = StringUtil.ReplaceRange(genericTypeName, trimOfLocation + 1, closeVarLocation - trimOfLocation - 1, typeArguments);
					}
					else if (StringUtil.StartsWithChar(genericTypeName, 'T') && mmi.TypeParameterCount == typeParameterCount)
						genericTypeName = typeArguments;
				}
				return true;
			}
		}

		namespaceAndDLL = "";
		genericTypeName = "";
		return false;
	}

	/// <summary>
	/// Same walk as TypeHasMethod for a member name: the type's own Members first, reporting its
	/// name, then base types through SourceTypes and LibraryTypes. foundInType comes from whichever
	/// search succeeds, or is "" on a miss.
	/// </summary>
	public static bool TypeHasMember(bool searchSourceTypes, string name, string memberName, int typeParameterCount, out string foundInType, bool excludeSourceFile, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<TypeSymbolInfo>> types)
	{
		TypeSymbolInfo typeInfo = FindType(name, typeParameterCount, types);
		if (typeInfo == null)
		{
			foundInType = "";
			return false;
		}

		if (typeInfo.Members.Contains(memberName))
		{
			foundInType = typeInfo.Name;
			return true;
		}

		foreach (BaseTypeInfo mmi in typeInfo.BaseTypes)
		{
			if (App.IN_FILE_CONVERTER)
				break;

			if (excludeSourceFile && name == mmi.Name && typeParameterCount == mmi.TypeParameterCount)
				continue;

			if (searchSourceTypes && SourceTypes.Instance.TypeHasMember(mmi.Name, memberName, mmi.TypeParameterCount, out foundInType, true))
				return true;

			else if (LibraryTypes.Instance.FindMember(mmi.Name, memberName, mmi.TypeParameterCount, out foundInType, true) || LibraryTypes.Instance.FindInheritedMember(mmi.Name, memberName, mmi.TypeParameterCount, out foundInType, true))
				return true;
		}

		foundInType = "";
		return false;
	}

	/// <summary>
	/// Like FindSymbol, but the match within the bucket is left to ExpressionParser.FindByArity.
	/// </summary>
	public static TypeSymbolInfo FindType(string name, int typeParameterCount, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<TypeSymbolInfo>> types)
	{
		string key = Identifiers.GetLookupKey(name);
		if (types.ContainsKey(key))
			return ExpressionParser.FindByArity<TypeSymbolInfo>(name, typeParameterCount, types[key]);

		return null;
	}

	/// <summary>
	/// Builds name.count.type1...suffix: ("Add", 0, ["int", "string"], "") gives
	/// "Add.0.int.string.", and a null list gives "Add.0.". Lookups compare these keys exactly, so
	/// type spellings must agree with the stored keys.
	/// </summary>
	public static string GetMethodKey(string name, int typeParameterCount, System.Collections.Generic.List<string> parameterTypes, string suffix)
	{
		string varHash = name + "." + typeParameterCount.ToString();

		if (parameterTypes != null)
		{
			for (int i = 0; i < parameterTypes.Count; i++)
				varHash = varHash + "." + parameterTypes[i];
		}

		varHash = varHash + "." + suffix;

		return varHash;
	}
}
