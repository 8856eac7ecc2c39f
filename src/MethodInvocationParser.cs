/*
 * Rewrites one C#-style member declaration line into a Visual Basic header (Sub, Function,
 * Operator, Property or Default Property). It also reports, through out parameters, which block
 * kind was produced, the member name, the converted return type, and whether the member is a
 * constructor or an extension method. ConvertMethodHeader runs as a fixed pipeline over the ref
 * line: it strips type parameters and (Of ...) groups, converts modifiers and keywords, turns
 * indexer brackets into parentheses, splits prefix, name and parameters, and rebuilds the header.
 * It then appends a type suffix and Implements or Handles clauses, and adds Overloads or Iterator,
 * using lookups in MethodRegistry, OverloadRegistry and KnownTypes. Along the way it may insert
 * accessor lines into the shared lines list, append wrapper properties to extraMembers and record
 * Notes.
 */
using System.Collections.Generic;
using System.Text;

internal static partial class MethodInvocationParser
{
	/// <summary>
	/// Rewrites line in place; blockType tells the caller which kind of block the header opens.
	/// lines and lineIndex are used to scan the accessors that follow and may receive inserted
	/// lines. trailingText returns whatever follows a one-line accessor block. returnTypeParts
	/// stays null for constructors, Sub headers, tuple returns and the destructor case.
	/// </summary>
	public static void ConvertMethodHeader(ref string line, List<string> lines, int lineIndex, StringBuilder extraMembers, out BlockType blockType, string className, bool isAbstract, bool isAutoProperty, bool isInterfaceMember, out string returnType, string returnTypeAttributes, List<string> baseTypes, string baseClassName, int baseClassArity, out bool isConstructor, bool parameterOption, List<string> parameterContext, out string methodName, out bool isExtensionMethod, bool isTypeMember, Dictionary<string, string> typeParameterMap, out string trailingText, out ReturnTypeParts returnTypeParts)
	{
		// Every out value is assigned here so that the destructor early return below leaves them
		// defined. blockType is the exception: it is set separately on each path, including that
		// return.
		isConstructor = false;
		methodName = "";
		returnType = "";
		isExtensionMethod = false;
		trailingText = "";
		returnTypeParts = null;
		int parameterCount = 0;
		string returnTypeText = "";
		List<string> parameterTypes = null;
		bool readWriteProperty = false;

		// Capitalizes the async modifier before any other rewriting of the line.
		StringHelper.Replace(ref line, "async", "Async", false, false, true);
		// ExtractTypeParameters removes the generic parameter list from line, so it takes parenPos
		// by ref to keep it on the parameter list's opening parenthesis. typeParameters is later
		// placed right after the name in Sub and Function headers.
		int parenPos = Declarations.FindParameterListStart(line);
		string typeParameters;
		ExtractTypeParameters(ref line, ref parenPos, typeParameterMap, out typeParameters);

		string explicitTypeArguments = "";
		// An (Of ...) group found after the parameter list starts belongs to a parameter type, not
		// to the header, so it is ignored.
		int ofPos = StringHelper.IndexOfCode(line, "(" + Keywords.Of, 0, false, true);
		if (parenPos > -1 && ofPos > parenPos)
		{
			ofPos = -1;
		}
		string typeSuffix = "";
		if (ofPos > -1)
		{
			int ofClosePos = Brackets.FindClosing(line, ofPos, BracketType.Round);
			// A dot right after the group means it qualifies a name. The identifier after the dot
			// is the member name only if the line ends there, or it is followed by '[' or by '('
			// that does not open another (Of ...). For example, in "IEnumerator IEnumerable(Of
			// T).GetEnumerator()" the name is followed by "(", so "(Of T)" becomes
			// explicitTypeArguments and is cut from the line.
			if (StringHelper.CharAt(line, ofClosePos + 1) == '.')
			{
				int dotPos = line.IndexOf('.', ofClosePos + 1);
				string identifier = Identifiers.FirstIdentifier(line.Substring(dotPos + 1));
				int afterIdentifier = dotPos + identifier.Length + 1;
				if (afterIdentifier == line.Length || (StringHelper.CharAt(line, afterIdentifier) == '(' && !TextHelper.StartsWith(line.Substring(afterIdentifier).TrimStart(), "(Of ") || StringHelper.CharAt(line, afterIdentifier) == '['))
				{
					explicitTypeArguments = line.Substring(ofPos, 1 + ofClosePos - ofPos);
					line = line.Substring(0, ofPos) + line.Substring(ofClosePos + 1);
				}
				else
				{
					// Otherwise the group is treated as part of the return type: the text read by
					// TypeParser.ReadTypeSuffix becomes typeSuffix and is removed from the line.
					typeSuffix = TypeParser.ReadTypeSuffix(line, ofPos - 1, ScanMode.UnaryOps);
					line = line.Remove(ofPos, typeSuffix.Length);
				}
			}
			else
			{
				// With no dot, the group is the return type's type arguments. A space is forced
				// after it so that removing it cannot join the type to the name. Because the
				// insertion lies before the parameter list, parenPos moves right by one.
				if (ofClosePos + 1 < line.Length && line[ofClosePos + 1] != ' ')
				{
					line = line.Insert(ofClosePos + 1, " ");
					if (parenPos > -1)
					{
						parenPos = parenPos + 1;
					}
				}
				typeSuffix = line.Substring(ofPos, 1 + ofClosePos - ofPos);
				line = line.Substring(0, ofPos) + line.Substring(ofClosePos + 1);
				// After the return type's group is cut, a second (Of ...) group followed by a dot
				// is an explicit interface's type arguments. For example, "List(Of T) IFoo(Of
				// T).Bar()" yields typeSuffix "(Of T)" and then explicitTypeArguments "(Of T)".
				ofPos = StringHelper.IndexOfCode(line, "(" + Keywords.Of, 0, false, true);
				if (ofPos > -1)
				{
					ofClosePos = Brackets.FindClosing(line, ofPos, BracketType.Round);
					if (StringHelper.CharAt(line, ofClosePos + 1) == '.')
					{
						explicitTypeArguments = line.Substring(ofPos, 1 + ofClosePos - ofPos);
						line = line.Substring(0, ofPos) + line.Substring(ofClosePos + 1);
					}
				}
			}
		}

		// Interface members keep their text; for all other members this block decides whether
		// access modifiers survive ConvertModifiers.
		if (!isInterfaceMember)
		{
			bool outsideOfType = false;
			bool keepAccessModifiers;
			// A static member whose line contains the word main drops its access modifiers, and a
			// leading private is rewritten to Public first.
			if (StringHelper.IndexOfWord(line, "main", 0, false, false) > -1 && StringHelper.IndexOfWord(line, Keywords.Static, 0, false, true) > -1)
			{
				keepAccessModifiers = false;
				if (TextHelper.StartsWith(line.TrimStart(), "private "))
				{
					StringHelper.Replace(ref line, "private ", "Public ", false, false, true);
				}
			}
			else if (isTypeMember)
			{
				keepAccessModifiers = true;
				// A type member with no enclosing class name is marked as outside of a type for
				// ConvertModifiers.
				if (className.Length == 0)
				{
					outsideOfType = true;
				}
			}
			else if (className.Length > 0)
			{
				int classNamePos = StringHelper.IndexOfCode(line, className, 0, false, true);
				// The class name appearing before the parameter list marks a constructor or
				// destructor. Static constructors lose their access modifiers.
				if (classNamePos > -1 && classNamePos < parenPos)
				{
					if (StringHelper.IndexOfWord(line, Keywords.Static, 0, false, true) > -1)
					{
						keepAccessModifiers = false;
					}
					else
					{
						// A destructor (leading '~') is replaced wholesale by a Finalize override,
						// and the method returns before any of the later name, parameter or
						// Implements handling.
						if (TextHelper.StartsWith(line.TrimStart(), '~'))
						{
							line = StringHelper.GetIndentation(line) + "Protected Overrides Sub Finalize()";
							blockType = BlockType.SubBlock;
							return;
						}
						keepAccessModifiers = true;
					}
				}
				else
				{
					keepAccessModifiers = true;
				}
			}
			else
			{
				keepAccessModifiers = false;
			}
			ConvertModifiers(ref line, outsideOfType, keepAccessModifiers);
		}

		int staticPos = StringHelper.IndexOfWord(line, Keywords.Static, 0, false, true);
		// A static that is the last word of the line is left as it is; otherwise the keyword is
		// replaced by Keywords.Shared.
		if (staticPos > -1 && !StringHelper.EndsWithWord(line, Keywords.Static, false, true))
		{
			StringHelper.Replace(ref line, Keywords.Static, Keywords.Shared, false, false, true);
		}
		ConvertRemainingKeywords(ref line);
		// Indentation is taken after keyword conversion. It prefixes every rebuilt header, every
		// inserted accessor line and every wrapper property line.
		string indentation = StringHelper.GetIndentation(line);

		bool isIndexer;
		// An explicit interface indexer (".this[") is renamed to Item, and its square brackets
		// become round ones so that the parameter-list search below finds it.
		if (StringHelper.IndexOfCode(line, "." + Keywords.IndexerThis + "[", 0, false, true) > -1)
		{
			isIndexer = true;
			StringHelper.ReplaceFirst(ref line, "." + Keywords.IndexerThis, "." + Keywords.Item, false, false, true);
			int itemPos = StringHelper.IndexOfCode(line, "." + Keywords.Item, 0, false, true);
			int openBracketPos = line.IndexOf('[', itemPos);
			int closeBracketPos = Brackets.FindClosing(line, openBracketPos, BracketType.Square);
			if (closeBracketPos > -1)
			{
				StringHelper.ReplaceAt(ref line, closeBracketPos, 1, ")");
				StringHelper.ReplaceAt(ref line, openBracketPos, 1, "(");
			}
		}
		else
		{
			// Removing the space before '[' lets the word search match "this[" in a plain indexer
			// declaration.
			StringHelper.Replace(ref line, Keywords.This + " [", Keywords.This + "[", false, false, true);
			if (StringHelper.IndexOfWord(line, Keywords.This + "[", 0, false, true) > -1)
			{
				isIndexer = true;
				int thisPos = StringHelper.IndexOfCode(line, Keywords.This + "[", 0, false, true);
				int thisOpenPos = line.IndexOf('[', thisPos);
				int thisClosePos = Brackets.FindClosing(line, thisOpenPos, BracketType.Square);
				if (thisClosePos > -1)
				{
					StringHelper.ReplaceAt(ref line, thisClosePos, 1, ")");
					StringHelper.ReplaceAt(ref line, thisOpenPos, 1, "(");
				}
			}
			else
			{
				isIndexer = false;
			}
		}

		bool isOperator = false;
		// Positions are recomputed because the line has been edited. No parameter list means a
		// property declaration, which the else branch at the end handles.
		int paramListPos = Declarations.FindParameterListStart(line);
		if (paramListPos > -1)
		{
			string beforeParams = line.Substring(0, paramListPos).Trim();
			methodName = StringHelper.LastWord(beforeParams);
			bool constructorOutsideOfClass = false;
			int wordCount = StringHelper.Split(beforeParams, ' ').Length;
			// Without an enclosing class, a bare "Foo(" or a two-word form whose first word is an
			// access modifier or Shared (for example "public Foo(") is taken as a constructor
			// written outside a class, and a note is recorded.
			if (className.Length == 0 && wordCount <= 2)
			{
				if (wordCount == 2)
				{
					int sharedPos = StringHelper.IndexOfWord(line, Keywords.Shared, 0, false, true);
					if (ModifierHelper.HasAccessModifier(line) || sharedPos > -1 && sharedPos < paramListPos)
					{
						constructorOutsideOfClass = true;
					}
				}
				else if (wordCount == 1)
				{
					constructorOutsideOfClass = true;
				}
				if (constructorOutsideOfClass)
				{
					Notes.Add(NoteKind.ConstructorDeclaredOutsideOfClass);
				}
			}
			if (methodName == className || constructorOutsideOfClass)
			{
				// Operators are excluded because a conversion operator's target type can equal the
				// class name. The constructor is renamed to Keywords.New, and the positions are
				// recomputed because the name length changed.
				if (StringHelper.IndexOfWord(line, Keywords.Operator, 0, false, true) == -1)
				{
					isConstructor = true;
					string constructorName = Keywords.New;
					StringHelper.ReplaceFirst(ref line, methodName, constructorName, false, false, true);
					methodName = constructorName;
					paramListPos = StringHelper.IndexOfCode(line, '(', 0);
					beforeParams = line.Substring(0, paramListPos).Trim();
				}
			}

			// prefix is everything before the name: the modifiers followed by the return type, if
			// there is one.
			string prefix = beforeParams.Substring(0, beforeParams.Length - methodName.Length).Trim();
			string modifiers;
			// For operators the operator keyword is stripped from prefix, and an increment or
			// decrement overload gets a note.
			if (StringHelper.EndsWithWord(prefix, Keywords.Operator, false, true))
			{
				isOperator = true;
				string compactLine = TextHelper.RemoveSpaces(line);
				if (compactLine.Contains("operator++"))
				{
					Notes.Add(NoteKind.OverloadingIncrementOperator);
				}
				else if (compactLine.Contains("operator--"))
				{
					Notes.Add(NoteKind.OverloadingDecrementOperator);
				}
				prefix = prefix.Substring(0, prefix.Length - Keywords.Operator.Length).Trim();
				// In a conversion operator the word before the parameters is the target type. For
				// example, "implicit operator Foo(Bar b)" gives returnTypeText "Foo" and
				// methodName Keywords.CType, and the implicit keyword in the modifiers becomes
				// Widening.
				if (TextHelper.IndexOf(prefix, Keywords.Implicit) > -1)
				{
					StringHelper.ReplaceFirst(ref prefix, Keywords.Implicit, Keywords.Widening, false, false, true);
					returnTypeText = methodName;
					methodName = Keywords.CType;
					modifiers = prefix;
				}
				else if (TextHelper.IndexOf(prefix, Keywords.Explicit) > -1)
				{
					StringHelper.ReplaceFirst(ref prefix, Keywords.Explicit, Keywords.Narrowing, false, false, true);
					returnTypeText = methodName;
					methodName = Keywords.CType;
					modifiers = prefix;
				}
				else
				{
					// Other operators carry their return type at the end of prefix, and what
					// precedes it is the modifiers.
					returnTypeText = DeclarationParts.GetTrailingType(prefix);
					modifiers = prefix.Substring(0, prefix.Length - returnTypeText.Length).Trim();
				}
			}
			else
			{
				isOperator = false;
				if (isConstructor)
				{
					returnTypeText = "";
				}
				else
				{
					returnTypeText = DeclarationParts.GetTrailingType(prefix);
				}
				// For constructors returnTypeText is empty, so the whole prefix counts as
				// modifiers.
				modifiers = prefix.Substring(0, prefix.Length - returnTypeText.Length).Trim();
			}

			if (!isInterfaceMember)
			{
				// Members with no modifiers default to Keywords.Private, and indexers to
				// Keywords.IndexerAccess. An explicit Private on an indexer is also swapped for
				// IndexerAccess.
				if (modifiers.Length == 0)
				{
					if (isIndexer)
					{
						modifiers = Keywords.IndexerAccess;
					}
					else
					{
						modifiers = Keywords.Private;
					}
				}
				else if (isIndexer)
				{
					StringHelper.Replace(ref modifiers, Keywords.Private, Keywords.IndexerAccess, false, false, true);
				}
			}

			string parameters = "";
			string parameterText = Brackets.GetContents(line, paramListPos, BracketType.Round).Trim();
			// With an empty parameter list, parameterCount stays 0 and parameterTypes stays null.
			// Both values feed the registry and interface lookups further down.
			if (parameterText.Length > 0)
			{
				// A leading "this " marks an extension method. It is cut off before conversion,
				// but the parameter itself remains in the list.
				isExtensionMethod = TextHelper.StartsWith(parameterText, Keywords.This + " ");
				if (isExtensionMethod)
				{
					parameterText = parameterText.Substring(Keywords.This.Length + 1);
				}
				bool hasReturnValue = !isConstructor && returnTypeText != Keywords.Void;
				bool withoutBody = isAbstract || isInterfaceMember;
				// Visibility is read from the already converted modifier text, so it depends on
				// the capitalized Public and Protected produced above.
				bool isVisible = line.Contains("Public ") || line.Contains("Protected ");
				parameters = ParameterConverter.ConvertParameters(parameterText, parameterOption, parameterContext, out parameterTypes, out parameterCount, className, methodName, hasReturnValue, withoutBody, isVisible, false, -1, false);
				if (MethodRegistry.DiffersOnlyByRef(methodName, parameterCount))
				{
					Notes.Add(NoteKind.MethodHasOverloadWhichDiffersOnlyInParameterByRef);
				}
			}

			// Constructors and members returning Keywords.Void become Sub headers with no As
			// clause.
			if (isConstructor || returnTypeText == Keywords.Void)
			{
				blockType = BlockType.SubBlock;
				line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.Sub + " " + methodName + typeParameters + "(" + parameters + ")";
			}
			else
			{
				string typeName;
				string arraySuffix;
				// A trailing bracket group is split off as the array suffix. For example,
				// "string[,]" gives typeName "string" and arraySuffix "[,]".
				if (TextHelper.EndsWith(returnTypeText, ']'))
				{
					int arrayOpenPos = Brackets.FindOpening(returnTypeText, returnTypeText.Length - 1, BracketType.Square);
					arraySuffix = returnTypeText.Substring(arrayOpenPos);
					typeName = returnTypeText.Substring(0, arrayOpenPos).TrimEnd();
				}
				else
				{
					arraySuffix = "";
					typeName = returnTypeText;
				}

				string asClause;
				// A tuple return type is converted element by element through ConvertParameters in
				// its tuple mode (last argument true). returnTypeParts stays null, and typeSuffix
				// is not added to returnType.
				if (TextHelper.StartsWith(typeName, '('))
				{
					string tupleText = Brackets.GetContents(typeName, 0, BracketType.Round).Trim();
					List<string> tupleTypes;
					int tupleCount;
					string tupleElements = ParameterConverter.ConvertParameters(tupleText, false, null, out tupleTypes, out tupleCount, "", "", false, false, false, false, -1, true);
					asClause = "(" + tupleElements + ")";
					returnType = asClause;
				}
				else
				{
					// returnType includes typeSuffix, but asClause does not, because the suffix is
					// appended to the line only after the header is built. For example, "List",
					// "(Of T)" and "" give returnType "List(Of T)" and asClause "List".
					string convertedType = ParameterConverter.ConvertType(typeName);
					asClause = convertedType + arraySuffix;
					returnType = convertedType + typeSuffix + arraySuffix;
					returnTypeParts = new ReturnTypeParts(convertedType, typeSuffix, arraySuffix);
				}

				if (isOperator)
				{
					blockType = BlockType.OperatorBlock;
					// Operators named true and false are renamed IsTrue and IsFalse. Type
					// parameters are never written into an operator header; only a note is
					// recorded.
					if (methodName == Keywords.True)
					{
						methodName = "IsTrue";
					}
					else if (methodName == Keywords.False)
					{
						methodName = "IsFalse";
					}
					if (typeParameters.Length > 0)
					{
						Notes.Add(NoteKind.GenericOperators);
					}
					line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + StringHelper.Capitalize(Keywords.Operator) + " " + methodName + "(" + parameters + ") " + Keywords.As + " " + (returnTypeAttributes.Length > 0 ? returnTypeAttributes + " " : "") + asClause;
				}
				else if (isIndexer)
				{
					blockType = BlockType.PropertyBlock;
					// Abstract, auto and interface indexers carry their accessors inline after
					// '{', which is cut from the line. Other indexers are checked by scanning the
					// following lines with FindAccessors. A missing setter gives ReadOnly, and
					// otherwise a missing getter gives WriteOnly.
					if (isAbstract || isAutoProperty || isInterfaceMember)
					{
						int bracePos = line.IndexOf('{');
						string accessorBlock = line.Substring(bracePos);
						line = line.Substring(0, bracePos).TrimEnd(' ');
						bool isReadOnly;
						bool isWriteOnly;
						Declarations.GetAccessorKinds(accessorBlock, out isReadOnly, out isWriteOnly);
						if (isReadOnly)
						{
							modifiers = (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.ReadOnly;
						}
						else if (isWriteOnly)
						{
							modifiers = (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.WriteOnly;
						}
					}
					else
					{
						bool hasGetter;
						bool hasSetter;
						int getterIndex;
						int setterIndex;
						Declarations.FindAccessors(lines, lineIndex, out hasGetter, out hasSetter, out getterIndex, out setterIndex);
						bool readOnly = !hasSetter;
						bool writeOnly = !hasGetter;
						if (readOnly)
						{
							modifiers = (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.ReadOnly;
						}
						else if (writeOnly)
						{
							modifiers = (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.WriteOnly;
						}
					}
					if (typeParameters.Length > 0)
					{
						Notes.Add(NoteKind.GenericIndexers);
					}
					// The indexer becomes a Default Property named Item, with Default written
					// before the modifiers.
					line = indentation + StringHelper.Capitalize(Keywords.Default) + " " + (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.Property + " " + Keywords.Item + "(" + parameters + ") " + Keywords.As + " " + (returnTypeAttributes.Length > 0 ? returnTypeAttributes + " " : "") + asClause;
				}
				else
				{
					blockType = BlockType.FunctionBlock;
					line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.Function + " " + methodName + typeParameters + "(" + parameters + ") " + Keywords.As + " " + (returnTypeAttributes.Length > 0 ? returnTypeAttributes + " " : "") + asClause;
				}
			}
		}
		else
		{
			blockType = BlockType.PropertyBlock;
			string accessorBlock = "";
			// For inline accessors, the brace block is cut out and anything after the closing
			// brace is returned in trailingText. For example, "int X { get; set; } = 5;" leaves
			// "int X" on the line and " = 5;" as trailing text. Without a closing brace the line
			// is kept whole.
			if (isAbstract || isAutoProperty || isInterfaceMember)
			{
				int bracePos = line.IndexOf('{');
				int closeBracePos = Brackets.FindClosing(line, bracePos, BracketType.Curly);
				if (closeBracePos > -1)
				{
					accessorBlock = line.Substring(bracePos, 1 + closeBracePos - bracePos);
					if (closeBracePos < line.Length - 1)
					{
						trailingText = line.Substring(closeBracePos + 1);
					}
					line = line.Substring(0, bracePos).TrimEnd(' ');
				}
			}
			// The property name is the last identifier, and the prefix before its last code
			// occurrence holds the modifiers and the type.
			methodName = Identifiers.LastIdentifier(line);
			int namePos = StringHelper.LastIndexOfCode(line, methodName, line.Length - 1, false, true);
			string prefix = line.Substring(0, namePos).Trim();
			returnTypeText = DeclarationParts.GetTrailingType(prefix);
			string modifiers = prefix.Substring(0, prefix.Length - returnTypeText.Length).Trim();
			// Properties outside interfaces default to Keywords.Private when they have no
			// modifiers.
			if (modifiers.Length == 0 && !isInterfaceMember)
			{
				modifiers = Keywords.Private;
			}

			string typeName;
			string arraySuffix;
			if (TextHelper.EndsWith(returnTypeText, ']'))
			{
				int arrayOpenPos = Brackets.FindOpening(returnTypeText, returnTypeText.Length - 1, BracketType.Square);
				arraySuffix = returnTypeText.Substring(arrayOpenPos);
				typeName = returnTypeText.Substring(0, arrayOpenPos).TrimEnd();
			}
			else
			{
				arraySuffix = "";
				typeName = returnTypeText;
			}
			string convertedType = ParameterConverter.ConvertType(typeName);
			string asClause = convertedType + arraySuffix;
			returnType = convertedType + typeSuffix + arraySuffix;
			returnTypeParts = new ReturnTypeParts(convertedType, typeSuffix, arraySuffix);

			// readWriteProperty marks properties that have both accessors. It later decides
			// whether ReadOnly or WriteOnly wrapper properties are generated for interfaces.
			if (isAbstract || isAutoProperty || isInterfaceMember)
			{
				bool isReadOnly;
				bool isWriteOnly;
				Declarations.GetAccessorKinds(accessorBlock, out isReadOnly, out isWriteOnly);
				if (isReadOnly)
				{
					modifiers = (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.ReadOnly;
				}
				else if (isWriteOnly)
				{
					modifiers = (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.WriteOnly;
				}
				else
				{
					readWriteProperty = true;
				}
			}
			else
			{
				bool hasGetter;
				bool hasSetter;
				int getterIndex;
				int setterIndex;
				Declarations.FindAccessors(lines, lineIndex, out hasGetter, out hasSetter, out getterIndex, out setterIndex);
				bool readOnly = !hasSetter;
				bool writeOnly = !hasGetter;
				if (readOnly)
				{
					// An overriding getter-only property whose base class has the same property
					// gets a setter forwarding to MyBase. The setter is inserted before the block
					// end, so the header is not marked ReadOnly. Each line is inserted at the same
					// index, so they end up in reverse order of the calls: set, {, body, }.
					bool addedBaseSetter = false;
					if (baseClassName.Length > 0 && StringHelper.IndexOfWord(line, Keywords.Overrides, 0, false, true) > -1 && MethodRegistry.BaseHasProperty(methodName, baseClassName, baseClassArity))
					{
						int insertPos = DeclarationParts.FindBlockEnd(lines, lineIndex);
						if (insertPos > -1)
						{
							lines.Insert(insertPos, indentation + Formatting.IndentUnit + "}");
							lines.Insert(insertPos, indentation + Formatting.IndentUnit + Formatting.IndentUnit + "MyBase." + methodName + " = value;");
							lines.Insert(insertPos, indentation + Formatting.IndentUnit + "{");
							lines.Insert(insertPos, indentation + Formatting.IndentUnit + "set");
							addedBaseSetter = true;
						}
					}
					if (!addedBaseSetter)
					{
						modifiers = (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.ReadOnly;
					}
				}
				else if (writeOnly)
				{
					// This mirrors the setter case: an overriding setter-only property gets a
					// getter returning MyBase's value instead of the WriteOnly modifier.
					bool addedBaseGetter = false;
					if (baseClassName.Length > 0 && StringHelper.IndexOfWord(line, Keywords.Overrides, 0, false, true) > -1 && MethodRegistry.BaseHasProperty(methodName, baseClassName, baseClassArity))
					{
						int insertPos = DeclarationParts.FindBlockEnd(lines, lineIndex);
						if (insertPos > -1)
						{
							lines.Insert(insertPos, indentation + Formatting.IndentUnit + "}");
							lines.Insert(insertPos, indentation + Formatting.IndentUnit + Formatting.IndentUnit + "Return MyBase." + methodName + ";");
							lines.Insert(insertPos, indentation + Formatting.IndentUnit + "{");
							lines.Insert(insertPos, indentation + Formatting.IndentUnit + "get");
							addedBaseGetter = true;
						}
					}
					if (!addedBaseGetter)
					{
						modifiers = (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.WriteOnly;
					}
				}
				else
				{
					readWriteProperty = true;
				}
			}
			if (typeParameters.Length > 0)
			{
				Notes.Add(NoteKind.GenericProperties);
			}
			// Property headers always get an empty parameter list "()".
			line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.Property + " " + methodName + "() " + Keywords.As + " " + (returnTypeAttributes.Length > 0 ? returnTypeAttributes + " " : "") + asClause;
		}

		// The type suffix removed at the start is put back after the type. With an auto property
		// initializer, it goes just before '='. Otherwise it goes before a trailing bracket group
		// or at the end of the line. For example, "As List[]" with "(Of T)" becomes "As List(Of
		// T)[]".
		if (typeSuffix.Length > 0)
		{
			bool suffixInserted = false;
			if (isAutoProperty)
			{
				int equalsPos = line.IndexOf('=');
				if (equalsPos > -1)
				{
					line = line.Substring(0, equalsPos).TrimEnd() + typeSuffix + " " + line.Substring(equalsPos);
					suffixInserted = true;
				}
			}
			if (!suffixInserted)
			{
				if (TextHelper.EndsWith(line, ']'))
				{
					int attributeOpenPos = Brackets.FindOpening(line, line.Length - 1, BracketType.Square);
					if (attributeOpenPos > -1)
					{
						line = line.Insert(attributeOpenPos, typeSuffix);
					}
				}
				else
				{
					line = line + typeSuffix;
				}
			}
		}

		bool isExplicitImplementation;
		string interfaceName;
		// A dotted name marks an explicit interface implementation. For example,
		// "System.IDisposable.Dispose" splits into interfaceName "System.IDisposable" and name
		// "Dispose", with any leading '@' removed from the name.
		if (methodName.IndexOf('.') > -1)
		{
			isExplicitImplementation = true;
			string shortName = Identifiers.LastPart(methodName);
			interfaceName = methodName.Substring(0, methodName.Length - 1 - shortName.Length);
			shortName = shortName.TrimStart('@');
			StringHelper.ReplaceFirst(ref line, methodName, shortName, false, false, true);
			methodName = shortName;
		}
		else
		{
			isExplicitImplementation = false;
			interfaceName = "";
			if (!isConstructor)
			{
				// Only non-explicit, non-constructor members are adjusted against a same-named
				// member of the base class.
				ModifierHelper.AdjustForBaseMember(ref line, methodName, baseClassName, blockType, baseClassArity);
			}
		}

		// Registered event handlers get a Handles clause listing each event, comma-separated after
		// the first. The entries are then removed, so a later header with the same name does not
		// receive them again.
		if (MethodRegistry.HasHandledEvents(methodName))
		{
			List<string> handledEvents = MethodRegistry.GetHandledEvents(methodName);
			if (handledEvents.Count > 0)
			{
				string handlesClause = " " + Keywords.Handles;
				for (int index = 0; index < handledEvents.Count; index++)
				{
					if (index == 0)
					{
						handlesClause = handlesClause + " " + handledEvents[index];
					}
					else
					{
						handlesClause = handlesClause + ", " + handledEvents[index];
					}
				}
				line = line + handlesClause;
				MethodRegistry.RemoveHandledEvents(methodName);
			}
		}

		if (!isOperator)
		{
			if (isExplicitImplementation)
			{
				// The Implements clause keeps the original name. ReplaceFirst then renames only
				// the header's name, which comes earlier in the line. For example, "Sub Dispose()
				// Implements IDisposable.Dispose" becomes "Sub IDisposable_Dispose() Implements
				// IDisposable.Dispose", and "Generic_" is used instead of "_" when the interface
				// had type arguments.
				line = line + " " + Keywords.Implements + " " + interfaceName + explicitTypeArguments + "." + methodName;
				if (explicitTypeArguments.Length > 0)
				{
					StringHelper.ReplaceFirst(ref line, methodName, Identifiers.LastPart(interfaceName) + "Generic_" + methodName.TrimStart('@'), false, false, true);
				}
				else
				{
					StringHelper.ReplaceFirst(ref line, methodName, Identifiers.LastPart(interfaceName) + "_" + methodName.TrimStart('@'), false, false, true);
				}

				if (isIndexer)
				{
					// An explicit interface indexer is not written as a Default property.
					StringHelper.Replace(ref line, StringHelper.Capitalize(Keywords.Default) + " ", "", false, false, true);
				}
				else
				{
					string typeArgumentList;
					if (explicitTypeArguments.Length > 0)
					{
						typeArgumentList = explicitTypeArguments.Substring(Keywords.Of.Length + 1).Trim();
					}
					else
					{
						typeArgumentList = "";
					}

					string signatureType;
					// The return type is reduced to a signature string for matching. A return type
					// that resolves against the current type parameters is described by its index
					// and nesting level rather than by its name.
					if (returnTypeText == Keywords.Void)
					{
						signatureType = StringHelper.Capitalize(Keywords.Void);
					}
					else
					{
						string returnBaseType;
						string returnTypeArguments;
						string returnSuffix;
						TypeParser.SplitType(returnTypeText, out returnBaseType, out returnTypeArguments, out returnSuffix);
						int typeParameterIndex;
						int typeParameterLevel;
						bool isTypeParameter;
						if (TypeParameters.TryResolve(ConversionContext.CurrentTypeParameters, returnBaseType, returnTypeArguments, out typeParameterIndex, out typeParameterLevel))
						{
							isTypeParameter = true;
						}
						else
						{
							isTypeParameter = false;
						}
						signatureType = Declarations.BuildTypeSignature(returnBaseType, typeSuffix, returnSuffix, isTypeParameter, typeParameterIndex, typeParameterLevel);
					}

					List<string> parameterNames = null;
					int typeArgumentCount;
					if (explicitTypeArguments.Length > 0)
					{
						typeArgumentCount = TypeParameters.CountTypeArguments(explicitTypeArguments);
					}
					else
					{
						typeArgumentCount = 0;
					}

					bool found;
					string implementedName;
					string implementedTypeArguments;
					string genericReplacement;
					// The first registry that knows the interface with this number of type
					// arguments answers: the converted code's own types, then framework types,
					// then referenced types. An unknown interface counts as not found.
					if (MethodRegistry.IsKnownType(interfaceName, typeArgumentCount))
					{
						found = MethodRegistry.FindInterfaceMember(interfaceName, typeArgumentList, typeArgumentCount, methodName, parameterCount, parameterTypes, signatureType, out implementedName, out implementedTypeArguments, out parameterNames, out genericReplacement, false);
					}
					else if (KnownTypes.FrameworkTypes.IsKnownType(interfaceName, typeArgumentCount))
					{
						found = KnownTypes.FrameworkTypes.FindInterfaceMember(interfaceName, typeArgumentList, typeArgumentCount, methodName, parameterCount, parameterTypes, signatureType, out implementedName, out implementedTypeArguments, out parameterNames, out genericReplacement, false);
					}
					else if (KnownTypes.ReferencedTypes.IsKnownType(interfaceName, typeArgumentCount))
					{
						found = KnownTypes.ReferencedTypes.FindInterfaceMember(interfaceName, typeArgumentList, typeArgumentCount, methodName, parameterCount, parameterTypes, signatureType, out implementedName, out implementedTypeArguments, out parameterNames, out genericReplacement, false);
					}
					else
					{
						found = false;
						genericReplacement = "";
					}

					if (found)
					{
						// On a match, parameters are renamed to the interface's parameter names,
						// and the method's type parameters are swapped for the replacement that
						// the lookup returned.
						RenameParameters(ref line, parameterNames, parameterCount);
						if (typeParameters.Length > 0 && genericReplacement.Length > 0)
						{
							line = line.Replace(typeParameters, genericReplacement);
						}
					}
				}
			}
			else if (!isConstructor && baseTypes != null)
			{
				bool hasImplements = false;
				string implementsClause = "";
				// Every base type is tried as an interface the member might implicitly implement.
				// handledInterfaces keeps one interface from being used twice, whether it is
				// listed directly or reached as another base's match.
				HashSet<string> handledInterfaces = new HashSet<string>();
				foreach (string baseType in baseTypes)
				{
					if (handledInterfaces.Contains(baseType))
					{
						continue;
					}

					string typeArgumentsClause = "";
					bool isGeneric;
					string genericPart;
					string baseTypeName = ModifierHelper.SplitGenericName(baseType, out isGeneric, out genericPart);
					string typeArgumentList;
					int typeArgumentCount;
					if (isGeneric)
					{
						// Strips the Of keyword to get the bare argument list for the lookup,
						// while typeArgumentsClause keeps the converted (Of ...) form for the
						// Implements clause.
						string genericContents = Brackets.GetContents(genericPart, 0, BracketType.Round);
						typeArgumentList = genericContents.Substring(Keywords.Of.Length + 1).Trim();
						StringHelper.Split(typeArgumentList, ',');
						typeArgumentsClause = genericPart;
						PrepareTypeArguments(ref typeArgumentsClause);
						ConvertTypeArguments(ref typeArgumentsClause);
						typeArgumentCount = TypeParameters.CountTypeArguments(genericPart);
					}
					else
					{
						typeArgumentList = "";
						typeArgumentCount = 0;
					}

					string signatureType;
					if (returnTypeText == Keywords.Void)
					{
						signatureType = StringHelper.Capitalize(Keywords.Void);
					}
					else
					{
						string returnBaseType;
						string returnTypeArguments;
						string returnSuffix;
						TypeParser.SplitType(returnTypeText, out returnBaseType, out returnTypeArguments, out returnSuffix);
						int typeParameterIndex;
						int typeParameterLevel;
						bool isTypeParameter;
						if (TypeParameters.TryResolve(ConversionContext.CurrentTypeParameters, returnBaseType, returnTypeArguments, out typeParameterIndex, out typeParameterLevel))
						{
							isTypeParameter = true;
						}
						else
						{
							isTypeParameter = false;
						}
						signatureType = Declarations.BuildTypeSignature(returnBaseType, typeSuffix, returnSuffix, isTypeParameter, typeParameterIndex, typeParameterLevel);
					}

					string implementedName = "";
					string lookupName;
					// Indexers are looked up under get_Item, and the Implements clause names them
					// Item.
					if (methodName == Keywords.This)
					{
						lookupName = "get_Item";
					}
					else
					{
						lookupName = methodName;
					}
					string implementedTypeArguments = "";
					List<string> interfaceParameterNames = null;
					string typeParameterReplacement;
					bool found;
					if (MethodRegistry.IsKnownType(baseTypeName, typeArgumentCount))
					{
						found = MethodRegistry.FindInterfaceMember(baseTypeName, typeArgumentList, typeArgumentCount, lookupName, parameterCount, parameterTypes, signatureType, out implementedName, out implementedTypeArguments, out interfaceParameterNames, out typeParameterReplacement, false);
					}
					else if (KnownTypes.FrameworkTypes.IsKnownType(baseTypeName, typeArgumentCount))
					{
						found = KnownTypes.FrameworkTypes.FindInterfaceMember(baseTypeName, typeArgumentList, typeArgumentCount, lookupName, parameterCount, parameterTypes, signatureType, out implementedName, out implementedTypeArguments, out interfaceParameterNames, out typeParameterReplacement, false);
					}
					else if (KnownTypes.ReferencedTypes.IsKnownType(baseTypeName, typeArgumentCount))
					{
						found = KnownTypes.ReferencedTypes.FindInterfaceMember(baseTypeName, typeArgumentList, typeArgumentCount, lookupName, parameterCount, parameterTypes, signatureType, out implementedName, out implementedTypeArguments, out interfaceParameterNames, out typeParameterReplacement, false);
					}
					else
					{
						found = false;
					}

					if (found && !handledInterfaces.Contains(implementedName))
					{
						handledInterfaces.Add(implementedName);
						string implementedGenericPart;
						if (implementedTypeArguments.Length > 0)
						{
							// Type arguments reported by the lookup take precedence over those
							// written on the base type.
							ConvertTypeArguments(ref implementedTypeArguments);
							implementedGenericPart = "(Of " + TypeParameters.FormatTypeArguments(implementedTypeArguments) + ")";
						}
						else
						{
							implementedGenericPart = typeArgumentsClause;
						}

						// Members that already have an explicit implementation for this interface
						// and signature are not added to the implicit Implements clause.
						if (!MethodRegistry.IsExplicitlyImplemented(methodName, implementedName, implementedGenericPart, parameterCount, parameterTypes))
						{
							if (!isIndexer)
							{
								RenameParameters(ref line, interfaceParameterNames, parameterCount);
							}
							string plainInterfaceName = implementedName;
							string interfaceNameWithoutGenerics = TypeParser.StripGenerics(plainInterfaceName);
							bool interfaceIsGeneric;
							string qualifiedInterfaceName;
							// qualifiedInterfaceName, meaning the interface plus its type
							// arguments, is what the duplicate check below compares against.
							if (implementedGenericPart.Length > 0)
							{
								interfaceIsGeneric = true;
								if (implementedTypeArguments.Length > 0)
								{
									string genericClause = "(Of " + TypeParameters.FormatTypeArguments(implementedTypeArguments) + ")";
									qualifiedInterfaceName = TypeParser.StripGenerics(implementedName) + genericClause;
									implementedName = implementedName + genericClause;
								}
								else
								{
									qualifiedInterfaceName = TypeParser.StripGenerics(implementedName) + genericPart;
									implementedName = implementedName + genericPart;
								}
							}
							else
							{
								interfaceIsGeneric = false;
								qualifiedInterfaceName = TypeParser.StripGenerics(implementedName);
							}

							string memberName;
							if (lookupName == "get_Item")
							{
								memberName = "Item";
							}
							else
							{
								memberName = lookupName;
							}

							if (TextHelper.IndexOf(implementsClause, qualifiedInterfaceName + "." + memberName) == -1)
							{
								// When the base type as written resolves to the found interface,
								// the written form is used in the clause.
								if (TextHelper.IndexOf(implementedName, baseType) > -1 && Namespaces.ResolvesTo(baseType, implementedName))
								{
									implementedName = baseType;
								}
								// A read-write property implementing an interface property that
								// has no setter, or no getter, cannot implement it directly.
								// Instead, a private wrapper property forwarding to it is appended
								// to extraMembers, and continue keeps the interface out of the
								// main clause. For example, Count on ICollection(Of T) yields the
								// wrapper "ICollectionGeneric_Count".
								if (readWriteProperty && !ConversionOptions.SkipAccessorWrappers)
								{
									InterfaceMemberInfo memberInfo;
									if (MethodRegistry.IsReadOnlyInterfaceProperty(methodName, plainInterfaceName) || (KnownTypes.ReferencedTypes.TryGetMember(methodName, implementedName, out memberInfo) && !memberInfo.HasSetter || KnownTypes.FrameworkTypes.TryGetMember(methodName, implementedName, out memberInfo) && !memberInfo.HasSetter))
									{
										string wrapperName = interfaceNameWithoutGenerics + (interfaceIsGeneric ? "Generic" : "") + "_" + methodName.TrimStart('@');
										extraMembers.Append(StringHelper.NewLine + indentation + "Private ReadOnly Property " + wrapperName + "() As " + returnType + " Implements " + implementedName + "." + memberName);
										extraMembers.Append(StringHelper.NewLine + indentation + Formatting.IndentUnit + "Get");
										extraMembers.Append(StringHelper.NewLine + indentation + Formatting.IndentUnit + Formatting.IndentUnit + "Return " + methodName);
										extraMembers.Append(StringHelper.NewLine + indentation + Formatting.IndentUnit + "End Get");
										extraMembers.Append(StringHelper.NewLine + indentation + "End Property");
										continue;
									}
									if (MethodRegistry.IsWriteOnlyInterfaceProperty(methodName, plainInterfaceName) || (KnownTypes.ReferencedTypes.TryGetMember(methodName, implementedName, out memberInfo) && !memberInfo.HasGetter || KnownTypes.FrameworkTypes.TryGetMember(methodName, implementedName, out memberInfo) && !memberInfo.HasGetter))
									{
										string wrapperName = interfaceNameWithoutGenerics + (interfaceIsGeneric ? "Generic" : "") + "_" + methodName.TrimStart('@');
										extraMembers.Append(StringHelper.NewLine + indentation + "Private WriteOnly Property " + wrapperName + "() As " + returnType + " Implements " + implementedName + "." + memberName);
										extraMembers.Append(StringHelper.NewLine + indentation + Formatting.IndentUnit + "Set(ByVal value As " + returnType + ")");
										extraMembers.Append(StringHelper.NewLine + indentation + Formatting.IndentUnit + Formatting.IndentUnit + methodName + " = value");
										extraMembers.Append(StringHelper.NewLine + indentation + Formatting.IndentUnit + "End Set");
										extraMembers.Append(StringHelper.NewLine + indentation + "End Property");
										continue;
									}
								}
								// The first entry opens the clause with the Implements keyword,
								// and each later entry is appended after a comma.
								if (hasImplements)
								{
									implementsClause = implementsClause + ", " + implementedName + "." + memberName;
								}
								else
								{
									implementsClause = " " + Keywords.Implements + " " + implementedName + "." + memberName;
									hasImplements = true;
								}
							}
						}
					}
				}

				if (implementsClause.Length > 0)
				{
					// The System.Collections.Generic. prefix is dropped when IList resolves to
					// that namespace at this point.
					if (TextHelper.IndexOf(implementsClause, "System.Collections.Generic.") > -1 && Namespaces.ResolvesTo("IList", "System.Collections.Generic.IList"))
					{
						line = line + implementsClause.Replace("System.Collections.Generic.", "");
					}
					else
					{
						line = line + implementsClause;
					}
				}
			}
		}

		if (StringHelper.IndexOfWord(line, Keywords.Overloads, 0, false, true) == -1)
		{
			string overloadName;
			if (methodName == Keywords.This)
			{
				overloadName = "get_Item";
			}
			else
			{
				overloadName = methodName;
			}
			// When the registry requires Overloads, an existing Shadows becomes Overloads.
			// Otherwise Overloads is placed before Sub, Function or Property, and before ReadOnly
			// for read-only properties.
			if (OverloadRegistry.RequiresOverloads(overloadName))
			{
				int shadowsPos = StringHelper.IndexOfWord(line, Keywords.Shadows, 0, false, true);
				if (shadowsPos > -1)
				{
					StringHelper.ReplaceAt(ref line, shadowsPos, Keywords.Shadows.Length, Keywords.Overloads);
				}
				else if (blockType == BlockType.SubBlock)
				{
					StringHelper.Replace(ref line, Keywords.Sub, Keywords.Overloads + " " + Keywords.Sub, false, false, true);
				}
				else if (blockType == BlockType.FunctionBlock)
				{
					StringHelper.Replace(ref line, Keywords.Function, Keywords.Overloads + " " + Keywords.Function, false, false, true);
				}
				else if (blockType == BlockType.PropertyBlock)
				{
					if (StringHelper.IndexOfWord(line, Keywords.ReadOnly + " " + Keywords.Property, 0, false, true) > -1)
					{
						StringHelper.Replace(ref line, Keywords.ReadOnly + " " + Keywords.Property, Keywords.Overloads + " " + Keywords.ReadOnly + " " + Keywords.Property, false, false, true);
					}
					else
					{
						StringHelper.Replace(ref line, Keywords.Property, Keywords.Overloads + " " + Keywords.Property, false, false, true);
					}
				}
			}
		}

		// A property sharing its name and parameter count with a method is renamed through
		// MemberNames.GetAlternateName. Only the text "name(" is replaced, which is the header's
		// name.
		if (blockType == BlockType.PropertyBlock && MethodRegistry.ConflictsWithMethod(methodName, parameterCount))
		{
			StringHelper.Replace(ref line, methodName + "(", MemberNames.GetAlternateName(methodName) + "(", false, false, true);
		}

		if (blockType == BlockType.PropertyBlock || blockType == BlockType.FunctionBlock)
		{
			// Functions and properties whose bodies the registry marks as yielding get the
			// Iterator keyword. Extension methods are checked with parameterCount - 1, leaving the
			// leading this parameter out of the count.
			if (MethodRegistry.ContainsYield(methodName, parameterCount) || isExtensionMethod && MethodRegistry.ContainsYieldAsExtension(methodName, parameterCount - 1))
			{
				if (blockType == BlockType.PropertyBlock)
				{
					StringHelper.Replace(ref line, Keywords.Property, "Iterator " + Keywords.Property, false, false, true);
				}
				else if (blockType == BlockType.FunctionBlock)
				{
					StringHelper.Replace(ref line, Keywords.Function, "Iterator " + Keywords.Function, false, false, true);
				}
			}
		}
	}
}
