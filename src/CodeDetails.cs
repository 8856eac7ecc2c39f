/*
 * Pre-scans source lines and fills static registries of types, enums, delegates and members, then
 * answers lookups against them. AcquireCodeDetails walks the lines once per call and uses brace
 * counting to track which namespace, type, interface, enum or method body is open; the pass
 * argument decides which registries a declaration is written to, so the same files are scanned
 * once per pass. The query methods read the same static collections. Delegate and enum lookups try
 * the scope held in TypeContext.ScopeName at call time first, then fall back to a name-keyed
 * table. Clear empties every collection between runs.
 */
using System;
using System.Collections.Generic;

internal static partial class CodeDetails
{
	/// <summary>
	/// Returns the backing set itself rather than a copy, so callers see later additions and any
	/// Clear.
	/// </summary>
	public static HashSet<string> QualifiedEnumNames
	{
		get
		{
			return qualifiedEnumNames;
		}
	}

	/// <summary>
	/// Returns the live dictionary, keyed by scope name, that AddScopedEnum appends to.
	/// </summary>
	public static Dictionary<string, List<string>> EnumNamesByScope
	{
		get
		{
			return enumNamesByScope;
		}
	}

	/// <summary>
	/// Clears all nine static collections in place. Objects already handed out through the two
	/// properties stay valid but become empty.
	/// </summary>
	public static void Clear()
	{
		UsageCounts.Clear();
		typesByNamespace.Clear();
		qualifiedEnumNames.Clear();
		enumNamesByScope.Clear();
		enumTypesByScope.Clear();
		flagsEnumNames.Clear();
		enumTypesByQualifiedName.Clear();
		delegatesByName.Clear();
		delegatesByScope.Clear();
	}

	/// <summary>
	/// The key is the scope that is current when this is called. The class, struct and interface
	/// cases call it before pushing the new type, so the type is listed under its enclosing scope.
	/// Duplicates are not checked, so a type declared in two partial parts is listed twice.
	/// </summary>
	private static void AddTypeToNamespace(string typeName)
	{
		string scopeName = TypeContext.ScopeName;

		if (!typesByNamespace.ContainsKey(scopeName))
		{
			typesByNamespace.Add(scopeName, new List<string>());
		}

		typesByNamespace[scopeName].Add(typeName);
	}

	/// <summary>
	/// A null result from NameLookup.Find counts as not found, and types is then null.
	/// </summary>
	public static bool TryGetNamespaceTypes(string namespaceName, out List<string> types)
	{
		types = NameLookup.Find<List<string>>(namespaceName, typesByNamespace);

		return types != null;
	}

	/// <summary>
	/// Two-stage lookup. It first tries the delegates registered for the current scope, then the
	/// bucket named by the unqualified form of the name. In both stages NameLookup.Find also
	/// matches on argumentCount. The scope stage is skipped entirely while no scoped delegate
	/// exists.
	/// </summary>
	private static DelegateInfo FindDelegate(string delegateName, int argumentCount)
	{
		string scopeName;
		DelegateInfo scopedDelegate;
		if (delegatesByScope.Count > 0)
		{
			scopeName = TypeContext.ScopeName;

			if (delegatesByScope.ContainsKey(scopeName))
			{
				scopedDelegate = NameLookup.Find<DelegateInfo>(delegateName, argumentCount, delegatesByScope[scopeName]);

				if (scopedDelegate != null)
				{
					return scopedDelegate;
				}
			}
		}

		// The fallback table is keyed by the unqualified name, so a qualified request still
		// reaches its bucket. The full delegateName and argumentCount then choose the entry within
		// that bucket.
		string unqualifiedName = NameParser.Unqualified(delegateName);

		if (delegatesByName.ContainsKey(unqualifiedName))
		{
			DelegateInfo namedDelegate = NameLookup.Find<DelegateInfo>(delegateName, argumentCount, delegatesByName[unqualifiedName]);

			if (namedDelegate != null)
			{
				return namedDelegate;
			}
		}

		return null;
	}

	/// <summary>
	/// Convenience overload for callers that only need the yes/no answer; the resolved name is
	/// discarded.
	/// </summary>
	public static bool IsDelegate(string delegateName, int argumentCount)
	{
		string name;

		return IsDelegate(delegateName, argumentCount, out name);
	}

	/// <summary>
	/// On a miss, name is set to an empty string rather than null, so callers can use it without a
	/// null check.
	/// </summary>
	public static bool IsDelegate(string delegateName, int argumentCount, out string name)
	{
		DelegateInfo found = FindDelegate(delegateName, argumentCount);

		if (found != null)
		{
			name = found.Name;
			return true;
		}
		else
		{
			name = "";
			return false;
		}
	}

	public static DelegateInfo GetDelegate(string delegateName, int argumentCount)
	{
		return FindDelegate(delegateName, argumentCount);
	}

	/// <summary>
	/// Returns an empty string when no delegate matches the name and argument count.
	/// </summary>
	public static string GetDelegateReturnType(string delegateName, int argumentCount)
	{
		DelegateInfo found = FindDelegate(delegateName, argumentCount);

		if (found != null)
		{
			return found.ReturnType;
		}
		else
		{
			return "";
		}
	}

	/// <summary>
	/// Both this method and IsNonVoidDelegate return false for an unknown delegate, so they are not
	/// negations of each other.
	/// </summary>
	public static bool IsVoidDelegate(string delegateName, int argumentCount)
	{
		DelegateInfo found = FindDelegate(delegateName, argumentCount);

		return found != null && found.ReturnType == "void";
	}

	public static bool IsNonVoidDelegate(string delegateName, int argumentCount)
	{
		DelegateInfo found = FindDelegate(delegateName, argumentCount);

		return found != null && found.ReturnType != "void";
	}

	/// <summary>
	/// Unlike GetDelegateReturnType, a miss gives null here, not an empty string.
	/// </summary>
	public static string GetDelegateParameters(string delegateName, int argumentCount)
	{
		DelegateInfo found = FindDelegate(delegateName, argumentCount);

		if (found != null)
		{
			return found.Parameters;
		}

		return null;
	}

	/// <summary>
	/// Registers an enum under its scope-qualified name; for example, enum "Color" in scope
	/// "App.Shapes" becomes "App.Shapes.Color". Only the first registration of a qualified name
	/// records its underlying type and flags marker, so a second declaration under the same name
	/// changes nothing.
	/// </summary>
	private static void AddQualifiedEnum(string enumName, IntegralType underlyingType, bool isFlags)
	{
		string scopeName = TypeContext.ScopeName;
		string qualifiedName;

		if (scopeName.Length > 0)
		{
			qualifiedName = scopeName + "." + enumName;
		}
		else
		{
			qualifiedName = enumName;
		}

		if (!qualifiedEnumNames.Contains(qualifiedName))
		{
			qualifiedEnumNames.Add(qualifiedName);

			if (!enumTypesByQualifiedName.ContainsKey(qualifiedName))
			{
				enumTypesByQualifiedName.Add(qualifiedName, underlyingType);
			}

			if (isFlags)
			{
				flagsEnumNames.Add(qualifiedName);
			}
		}
	}

	/// <summary>
	/// The name list accepts duplicates, but the type map keeps the first underlying type recorded
	/// for a name. The flags set receives the scope-qualified name, the same form AddQualifiedEnum
	/// stores, so IsFlagsEnum treats both kinds alike.
	/// </summary>
	private static void AddScopedEnum(string enumName, IntegralType underlyingType, bool isFlags)
	{
		string scopeName = TypeContext.ScopeName;

		if (!enumNamesByScope.ContainsKey(scopeName))
		{
			enumNamesByScope.Add(scopeName, new List<string>());
		}

		enumNamesByScope[scopeName].Add(enumName);

		if (!enumTypesByScope.ContainsKey(scopeName))
		{
			enumTypesByScope.Add(scopeName, new Dictionary<string, IntegralType>());
		}

		if (!enumTypesByScope[scopeName].ContainsKey(enumName))
		{
			enumTypesByScope[scopeName].Add(enumName, underlyingType);
		}

		if (isFlags)
		{
			flagsEnumNames.Add(scopeName.Length > 0 ? scopeName + "." + enumName : enumName);
		}
	}

	/// <summary>
	/// The current scope's map is scanned entry by entry for an exact key match. If that finds
	/// nothing, the result comes from NameLookup.Find over the qualified-name table, so the value
	/// for an unknown enum is whatever that lookup yields.
	/// </summary>
	public static IntegralType GetEnumUnderlyingType(string enumName)
	{
		string scopeName;
		if (enumTypesByScope.Count > 0)
		{
			scopeName = TypeContext.ScopeName;

			if (enumTypesByScope.ContainsKey(scopeName))
			{
				foreach (KeyValuePair<string, IntegralType> entry in enumTypesByScope[scopeName])
				{
					if (entry.Key == enumName)
					{
						return entry.Value;
					}
				}
			}
		}
		return NameLookup.Find<IntegralType>(enumName, enumTypesByQualifiedName);
	}

	/// <summary>
	/// Returns false for names rejected by Identifiers.IsValidTypeName and for types the registry
	/// does not know. A type is reported only when it was registered with category Unknown or
	/// InterfaceType.
	/// </summary>
	public static bool IsInterfaceOrUnknown(string typeName)
	{
		if (!Identifiers.IsValidTypeName(typeName))
		{
			return false;
		}

		TypeDetails details;

		return TypeRegistry.TryGetType(typeName, out details) && (details.Category == TypeCategory.Unknown || details.Category == TypeCategory.InterfaceType);
	}

	/// <summary>
	/// Same guard as IsInterfaceOrUnknown, but true only for registered StructType entries.
	/// </summary>
	public static bool IsStruct(string typeName)
	{
		if (!Identifiers.IsValidTypeName(typeName))
		{
			return false;
		}

		TypeDetails details;

		return TypeRegistry.TryGetType(typeName, out details) && details.Category == TypeCategory.StructType;
	}

	/// <summary>
	/// An exact hit in the set wins first. Otherwise every stored name is tried with
	/// NameLookup.Matches, which lets a partly qualified name match a fully qualified entry. The
	/// cost is linear in the number of flags enums.
	/// </summary>
	public static bool IsFlagsEnum(string enumName)
	{
		if (!Identifiers.IsValidTypeName(enumName))
		{
			return false;
		}

		if (flagsEnumNames.Contains(enumName))
		{
			return true;
		}

		foreach (string flagsName in flagsEnumNames)
		{
			if (NameLookup.Matches(enumName, flagsName))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Only the enums listed under the current scope are examined, compared with
	/// TextSearch.EqualsQualified. An enum recorded under another scope gives false even if its
	/// name matches.
	/// </summary>
	public static bool IsScopedEnum(string typeName)
	{
		string scopeName = TypeContext.ScopeName;

		if (enumNamesByScope.ContainsKey(scopeName))
		{
			List<string> enumNames = enumNamesByScope[scopeName];

			for (int index = 0; index < enumNames.Count; index++)
			{
				if (TextSearch.EqualsQualified(enumNames[index], typeName))
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Whole-word search for each item's Name. It stops at the first hit and returns false for an
	/// empty list.
	/// </summary>
	public static bool ContainsAnyName(string text, List<NamedItem> items)
	{
		for (int index = 0; index < items.Count; index++)
		{
			if (TextSearch.IndexOfWord(text, items[index].Name, 0, false, true) > -1)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Appends every item whose Name occurs as a word in text, in the order of items. Items already
	/// present in found, as judged by List.Contains, are not added again.
	/// </summary>
	public static void CollectContainedNames(string text, List<NamedItem> items, List<NamedItem> found)
	{
		for (int index = 0; index < items.Count; index++)
		{
			if (TextSearch.IndexOfWord(text, items[index].Name, 0, false, true) > -1 && !found.Contains(items[index]))
			{
				found.Add(items[index]);
			}
		}
	}

	/// <summary>
	/// Scans one file's lines for a single pass. Braces are counted line by line to track the open
	/// namespace, type, interface, enum and method body, and each declaration is classified and
	/// registered in the registries that belong to this pass. State is kept in the locals below and
	/// in TypeContext, which is reset at the start of every call.
	/// </summary>
	public static void AcquireCodeDetails(List<string> lines, AcquirePass pass, bool startsInsideBody, string fileName)
	{
		// Start tick for the elapsed time that the finally block logs.
		int startTime = Environment.TickCount;
		TypeContext.Reset();
		TypeContext.IsAcquiring = true;
		// One block per open class or struct. Its Depth counts the braces opened since its header,
		// and the block and the TypeContext type are popped when Depth returns to 0.
		Stack<TypeBlock> typeBlocks = new Stack<TypeBlock>();
		bool checkAddHandlers = false;
		MethodDetails currentMethod = null;
		// When the lines begin inside a body, the depth starts at 1, so the unmatched closing
		// brace of that body ends body mode.
		bool insideBody = startsInsideBody;
		int bodyDepth = 0;

		if (startsInsideBody)
		{
			bodyDepth = 1;
		}

		// Both alias maps are filled by using directives in the UsingDirective case and rewritten
		// into every later line before it is classified.
		Dictionary<string, string> usingAliases = new Dictionary<string, string>();
		Dictionary<string, string> usingTypes = new Dictionary<string, string>();
		bool inEnum = false;
		string enumName = "";
		bool isFlags = false;
		// flagsPending carries a [Flags] attribute from an attribute-only line to the next
		// declaration line.
		bool flagsPending = false;
		Stack<NamespaceBlock> namespaceBlocks = new Stack<NamespaceBlock>();
		bool inInterface = false;
		int interfaceDepth = 0;
		string interfaceName = "";
		string interfaceFullName = "";
		List<string> interfaceTypeParameters = new List<string>();
		// Reset in the finally block, so the flag is cleared even after a cancel or an exception.
		ConversionState.IsPreScanning = true;
		FileTypes.Clear();

		try
		{
			for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
			{
				// Returning here still runs the finally block, so the flags are reset and the
				// timing is logged.
				if (App.CancelRequested)
				{
					return;
				}

				string rawLine = lines[lineIndex];
				string line, comment, trimmed;

				// Only carriage returns are stripped at this point, so the exact "ignore" check
				// below sees the line as stored.
				line = rawLine.TrimEnd('\r');

				// Any exception thrown while handling one line is caught by the empty catch at the
				// end of the loop, so that line is skipped and the scan goes on with the next one.
				try
				{
					if (line == "ignore")
					{
						continue;
					}

					ConversionLog.TraceLine(line, "AcquireCodeDetailsPass(" + pass.ToString() + ")", fileName, false);

					// Trailing semicolons and spaces are removed, so a declaration is handled the
					// same whether or not it ends in ';'.
					line = line.TrimEnd(';', ' ');

					if (line.Trim().Length == 0 || TextEdges.StartsWithText(line.TrimStart(), App.CommentToken))
					{
						continue;
					}

					LineState.Reset();
					NameParser.SplitComment(ref line, out comment, false);
					ConversionState.CurrentLine = line;
					trimmed = line.Trim();

					// Skips lines made only of closing parentheses, such as ")" or "))", which are
					// left over from multi-line constructs.
					if (trimmed.Trim(')').Length == 0)
					{
						continue;
					}

					// The Flags marker applies to a declaration on the same line as its attribute,
					// or is carried from attribute-only lines to the next declaration line and
					// cleared after it, so it reaches the enum header below it.
					isFlags = flagsPending;
					flagsPending = false;

					// Flags is detected as a whole word anywhere in the bracket text. Once the
					// attribute text is removed, a line left empty passes the marker on to the
					// next line; otherwise the rest of the line is processed with the marker set.
					if (TextEdges.StartsWithChar(trimmed, '['))
					{
						isFlags = isFlags || TextSearch.IndexOfWord(trimmed, "Flags", 0, false, true) > -1 || TextSearch.IndexOfWord(trimmed, "FlagsAttribute", 0, false, true) > -1;
						AttributeText.Remove(ref line);
						trimmed = line.Trim();

						if (trimmed.Length == 0)
						{
							flagsPending = isFlags;
							continue;
						}
					}
					else if (TextEdges.StartsWithChar(trimmed, '#'))
					{
						continue;
					}

					// A brace that stands alone on its line raises every open counter at once. For
					// example, inside "namespace N" with "class C": the namespace's "{" sets the
					// namespace block to 1; the class's "{" sets the class block to 1 and the
					// namespace block to 2.
					if (trimmed == "{")
					{
						if (typeBlocks.Count > 0)
						{
							typeBlocks.Peek().Depth += 1;
						}

						if (insideBody)
						{
							bodyDepth += 1;
						}

						if (inInterface)
						{
							interfaceDepth += 1;
						}

						if (namespaceBlocks.Count > 0)
						{
							namespaceBlocks.Peek().Depth += 1;
						}

						continue;
					}
					else if (BodyScanner.IsClosingBrace(trimmed))
					{
						if (inEnum)
						{
							inEnum = false;
							enumName = "";
						}

						if (typeBlocks.Count > 0)
						{
							typeBlocks.Peek().Depth -= 1;

							if (typeBlocks.Peek().Depth == 0)
							{
								typeBlocks.Pop();
								TypeContext.PopType();
							}
						}

						if (insideBody)
						{
							bodyDepth -= 1;

							if (bodyDepth == 0)
							{
								insideBody = false;
								checkAddHandlers = false;
								currentMethod = null;
							}
						}

						if (inInterface)
						{
							interfaceDepth -= 1;

							if (interfaceDepth == 0)
							{
								inInterface = false;
								interfaceName = "";
								TypeContext.PopType();
								interfaceFullName = "";
								interfaceTypeParameters.Clear();
							}
						}

						// Unlike the other counters, this one is gated on
						// TypeContext.NamespaceDepth, not on namespaceBlocks.Count.
						if (TypeContext.NamespaceDepth > 0)
						{
							namespaceBlocks.Peek().Depth -= 1;

							if (namespaceBlocks.Peek().Depth == 0)
							{
								TypeContext.PopNamespace();
								namespaceBlocks.Pop();
							}
						}

						continue;
					}

					// Aliases are rewritten before classification, so names introduced by using
					// directives reach the parsers in their target form. Continuation lines are
					// joined last, so the declaration is handled as one line.
					LinePreparer.Normalize(ref line);
					TypeRegistry.ApplyAliases(ref line, usingTypes);
					TypeRegistry.ApplyAliases(ref line, usingAliases);
					LinePreparer.JoinContinuation(ref line, lines, lineIndex, ref comment);

					// While an enum is open, every line is consumed here and never reaches the
					// classifier. In the Members pass, a line such as "Red = 1, Green" is split on
					// commas, and each member's name, the text before any '=', is registered under
					// the enum's full name, for example "Scope.Color".
					if (inEnum)
					{
						if (pass == AcquirePass.Members && enumName.Length > 0 && line.Trim().Length > 0 && line.Trim() != "{")
						{
							bool removedBraces;
							LinePreparer.StripEnumBraces(ref line, out removedBraces);
							string memberList = line;
							foreach (string item in TextSearch.Split(memberList.TrimEnd(',', ' '), ','))
							{
								string member = item.Trim();

								// A member attribute such as [Description(...)] is stripped off so
								// that only the member text remains; the parsed attribute parts
								// are not used here.
								if (TextEdges.StartsWithChar(member, '['))
								{
									string attributeList, attributeName, attributeArguments;
									bool hasAttribute;
									DeclarationParser.StripAttributes(ref member, out attributeList, out attributeName, out hasAttribute, out attributeArguments);
								}

								string fullEnumName;

								// The enum header is never pushed as a type, so ScopeName here is
								// still the enclosing scope and the full name matches the one
								// AddQualifiedEnum builds.
								if (TypeContext.ScopeName.Length > 0)
								{
									fullEnumName = TypeContext.ScopeName + "." + enumName;
								}
								else
								{
									fullEnumName = enumName;
								}

								string memberName;
								int equalsIndex = member.IndexOf('=');

								if (equalsIndex > -1)
								{
									memberName = member.Substring(0, equalsIndex).Trim();
								}
								else
								{
									memberName = member;
								}

								MemberRegistry.AddEnumMember(memberName, fullEnumName);
							}
						}

						continue;
					}

					bool isInterfaceMethod = false;
					bool isInterfaceEvent = false;

					// Interface members are registered only in the Types pass and then skip the
					// rest of the loop. In other passes they fall through with isInterfaceMethod
					// or isInterfaceEvent set, which forces their kind below.
					if (inInterface)
					{
						if (Declarations.IsEventDeclaration(line))
						{
							isInterfaceEvent = true;

							if (pass == AcquirePass.Types)
							{
								MemberRegistry.AddInterfaceEvent(line, interfaceFullName, interfaceTypeParameters.Count);
								continue;
							}
						}
						else
						{
							LineKind memberKind = Declarations.Classify(line, BodyScanner.HasInlineBody(line, lines, lineIndex), "");
							if (memberKind == LineKind.MethodHeader)
							{
								BodyScanner.MarkBody(lines, lineIndex);
							}

							switch (memberKind)
							{
								case LineKind.Other:
								case LineKind.ShortHandProperty:
								case LineKind.MethodHeader:
									{
										isInterfaceMethod = true;

										if (pass == AcquirePass.Types)
										{
											// Extern and abstract interface members are not
											// registered, but the line is still consumed in the
											// Types pass.
											if (!Declarations.IsExtern(line) && !Declarations.IsAbstract(line))
											{
												TypeContext.EnterMember(line);
												MemberRegistry.AddInterfaceMember(ref line, interfaceFullName, interfaceTypeParameters);
												TypeContext.ExitMember();
											}

											continue;
										}

										break;
									}
							}
						}
					}

					bool isExpressionBodied = false;
					bool hasInlineBody = false;
					LineKind kind;

					// Inside a method body, every line is Other, so local declarations are never
					// taken for members. A line with an inline body that ends in "=>" is treated
					// as a field or an event and switches to body mode with depth 0, so the lines
					// of its body are not classified as declarations.
					if (insideBody)
					{
						kind = LineKind.Other;
					}
					else if (isInterfaceMethod)
					{
						kind = LineKind.MethodHeader;
					}
					else if (isInterfaceEvent)
					{
						kind = LineKind.EventDeclaration;
					}
					else
					{
						hasInlineBody = BodyScanner.HasInlineBody(line, lines, lineIndex);
						isExpressionBodied = hasInlineBody && TextEdges.EndsWithText(line, "=>");
						if (isExpressionBodied)
						{
							if (Declarations.IsEventDeclaration(line))
							{
								kind = LineKind.EventDeclaration;
							}
							else
							{
								kind = LineKind.FieldDeclaration;
							}

							insideBody = true;
							bodyDepth = 0;
						}
						else
						{
							kind = Declarations.Classify(line, hasInlineBody, TypeContext.CurrentTypeName());
						}
					}

					switch (kind)
					{
						// Short-hand properties are recorded only in the Members pass.
						case LineKind.ShortHandProperty:
							{
								if (pass == AcquirePass.Members)
								{
									MemberRegistry.AddProperty(ref line, lines, lineIndex);
								}

								break;
							}

						// Delegates are recorded only in the Types pass. The two delegate tables
						// are passed in, and FindDelegate later searches them.
						case LineKind.DelegateDeclaration:
							{
								string delegateName = Declarations.GetDelegateName(line);
								if (delegateName.Length > 0 && pass == AcquirePass.Types)
								{
									TypeNames.Add(delegateName);

									if (TypeContext.CollectTypeNames)
									{
										CollectedNames.Add(delegateName);
									}

									TypeContext.EnterMember(line);
									MemberRegistry.AddDelegate(ref line, delegateName, typeBlocks, delegatesByScope, delegatesByName);
									TypeContext.ExitMember();
								}

								break;
							}

						case LineKind.AbstractMethodHeader:
						case LineKind.MethodHeader:
							{
								// Abstract and extern methods have no body to track, so only the
								// line text is trimmed; body mode and member registration are
								// skipped.
								if (Declarations.IsAbstract(line) || Declarations.IsExtern(line))
								{
									if (kind == LineKind.MethodHeader)
									{
										if (hasInlineBody)
										{
											BodyScanner.StripInlineBody(ref line, lines, lineIndex);
										}
										else
										{
											line = NameParser.TrimStatement(line);
										}
									}
								}
								else
								{
									TypeContext.EnterMember(line);

									// Interface method headers do not enter body mode, because
									// interface depth is tracked separately. bodyDepth restarts at
									// 0, so the body's own "{" takes it to 1 and the matching "}"
									// brings it back to 0.
									if (kind == LineKind.MethodHeader && !inInterface)
									{
										insideBody = true;
										bodyDepth = 0;
									}

									if (pass == AcquirePass.Types)
									{
										string methodName = Declarations.GetMethodName(line);

										// Array-returning methods are recorded only when the last
										// ']' has a matching '['. Indexers are excluded because
										// their brackets enclose parameters.
										if (!Declarations.IsIndexer(line) && Declarations.HasArrayReturn(line))
										{
											int closeIndex = line.LastIndexOf(']');

											if (closeIndex > -1)
											{
												int openIndex = Brackets.FindOpening(line, closeIndex, BracketKind.Square);

												if (openIndex > -1)
												{
													int minArguments, maxArguments;
													Declarations.CountParameters(line, true, out minArguments, out maxArguments);
													string returnType = Declarations.GetReturnType(line);
													ArrayMethods.Add(minArguments, maxArguments, methodName, returnType, false);
												}
											}
										}

										bool isStatic = TextSearch.IndexOfWord(line, Keywords.Static, 0, false, true) > -1;

										if (isStatic)
										{
											// A static method whose name equals the current type
											// name is a static constructor and is not indexed.
											bool isConstructor = methodName == TypeContext.CurrentTypeName();

											if (!isConstructor)
											{
												bool isPublic = TextEdges.StartsWithText(line.TrimStart(), Keywords.Public);
												string returnType = Declarations.GetReturnType(line);
												int minArguments, maxArguments;
												Declarations.CountParameters(line, false, out minArguments, out maxArguments);
												// The return-type length is passed as a
												// has-return-value flag, and a return type ending in
												// ']' as an array-return flag.
												ScopeIndex.AddStaticMethod(methodName, TypeContext.ScopeName, false, false, returnType.Length > 0, minArguments, maxArguments, isPublic, TextEdges.EndsWithChar(returnType, ']'));
											}
										}
									}
									else if (pass == AcquirePass.Members)
									{
										// checkAddHandlers and currentMethod are passed by
										// reference; AddMethod can set them, and the Other case
										// reads them for the lines of this method's body.
										MemberRegistry.AddMethod(ref line, inInterface, interfaceName, lines, lineIndex, kind, typeBlocks, ref checkAddHandlers, ref currentMethod);
									}

									TypeContext.ExitMember();
								}

								break;
							}

						// The namespace entry is added before PushType, so the class is listed
						// under its enclosing scope. A TypeBlock is pushed even when no name was
						// parsed, which keeps brace counting balanced.
						case LineKind.ClassHeader:
							{
								string className = Declarations.GetClassName(line);
								List<string> typeParameters;
								Dictionary<string, List<string>> constraints;
								TypeParameters.Parse(line, out typeParameters, out constraints);

								if (pass == AcquirePass.Types && TypeContext.NamespaceName.Length > 0)
								{
									AddTypeToNamespace(className);
								}

								typeBlocks.Push(new TypeBlock());
								TypeContext.PushType(className, typeParameters, constraints);

								string baseName, baseTypeArgumentText;
								List<BaseTypeInfo> interfaces;
								List<string> baseTypeArguments, implementedTypes;
								Declarations.ParseInheritance(line, TypeCategory.ClassType, out baseName, out interfaces, out baseTypeArgumentText, out baseTypeArguments, out implementedTypes);
								TypeContext.BaseClassName = baseName;

								if (className.Length > 0)
								{
									if (implementedTypes != null)
									{
										// TypeContext gets its own copy of the implemented-type
										// list, not the list returned by the parser.
										List<string> implementedCopy = new List<string>();

										foreach (string implementedType in implementedTypes)
										{
											implementedCopy.Add(implementedType);
										}

										TypeContext.SetImplementedTypes(implementedCopy);
									}

									if (baseName.Length > 0)
									{
										int baseArgumentCount = TypeParameters.CountTypeArguments(baseTypeArgumentText);
										TypeContext.SetBaseClass(baseName, baseArgumentCount);
										string shortBaseName = NameParser.Unqualified(baseName);

										// Base-class handling differs by pass, and failures in the
										// user-base and Types registrations are swallowed, so a
										// base that cannot be resolved does not stop the header
										// from being processed.
										if (pass == AcquirePass.UserBaseClassMembers)
										{
											try
											{
												MemberRegistry.AddUserBaseClass(baseName, shortBaseName, baseTypeArgumentText);
											}
											catch
											{
											}
										}
										else if (pass == AcquirePass.Types)
										{
											try
											{
												TypeContext.BaseTypeArguments = baseTypeArguments;
												Inheritance.BaseClasses.Add(baseName, shortBaseName, className, baseArgumentCount);
												Inheritance.BaseTypes.Add(baseName, shortBaseName, className, baseArgumentCount);

												// In a website project, a class whose base is not
												// known also gets System.Web.UI.Page recorded as a
												// base class.
												if (Inheritance.IsProjectType(ProjectTypes.WebSite) && !Inheritance.IsKnown(baseName))
												{
													Inheritance.BaseClasses.Add("System.Web.UI.Page", "Page", className, 0);
												}
											}
											catch
											{
											}
										}
										else if (pass == AcquirePass.BaseClasses && baseName.Length > 0)
										{
											// An external base is recorded only when the
											// registered type's category is still Unknown.
											TypeDetails registered = TypeRegistry.CurrentType;

											if (registered != null && registered.Category == TypeCategory.Unknown)
											{
												Inheritance.AddExternalBase(baseName, baseTypeArgumentText, baseArgumentCount);
												ScopeIndex.AddBaseClass(TypeContext.ScopeName, baseName);
											}
										}
									}

									string scopeName = TypeContext.ScopeName;

									if (pass == AcquirePass.Types)
									{
										TypeNames.Add(className);

										if (TypeContext.CollectTypeNames)
										{
											CollectedNames.Add(className);
										}

										bool isPartial = TextSearch.IndexOfWord(line, Keywords.Partial + " ", 0, false, true) > -1;
										bool isStatic = TextSearch.IndexOfWord(line, Keywords.Static + " ", 0, false, true) > -1;
										string access = Declarations.GetAccessModifier(line);
										bool isPublic = TextEdges.StartsWithText(line.TrimStart(), Keywords.Public);
										ScopeIndex.AddType(scopeName, isPublic);
										bool hasDesignerBase = false;
										string designerAccess, designerBase;

										// A designer base forces the class to partial and supplies
										// the access modifier when the header has none; the base
										// itself is added after the details object exists.
										if (ProjectTypes.TryGetDesignerBase(scopeName, out designerAccess, out designerBase))
										{
											isPartial = true;

											if (access.Length == 0 && designerAccess.Length > 0)
											{
												access = designerAccess;
											}

											hasDesignerBase = true;
										}

										// If a TypeDetails already exists, for example from
										// another partial part, it is updated; otherwise a new one
										// is created and registered.
										TypeDetails details = TypeRegistry.CurrentType;

										if (details != null)
										{
											if (isPartial)
											{
												details.MarkPartial();
											}

											if (access.Length > 0)
											{
												details.SetAccess(access);
											}
										}
										else
										{
											details = new TypeDetails(className, scopeName, TypeCategory.ClassType, isPartial, access, isStatic, TypeParameters.GetTypeParameters(line));
											TypeRegistry.Add(className, details);
										}

										if (hasDesignerBase && designerBase.Length > 0)
										{
											string shortDesignerBase = NameParser.Unqualified(designerBase);
											details.AddBaseClass(new BaseTypeInfo(shortDesignerBase, designerBase, designerBase, ""));
											Inheritance.BaseClasses.Add(designerBase, shortDesignerBase, className, 0);
										}

										FileTypes.Add(TypeContext.FileName, className);
									}
									else if (pass == AcquirePass.BaseClasses)
									{
										TypeDetails current = TypeRegistry.CurrentType;

										if (current != null)
										{
											if (interfaces != null)
											{
												foreach (BaseTypeInfo implemented in interfaces)
												{
													current.AddInterface(implemented);
												}
											}

											if (baseName.Length > 0)
											{
												string genericName;

												if (baseTypeArguments != null)
												{
													genericName = NameLookup.GenericName(baseName, baseTypeArguments.Count);
												}
												else
												{
													genericName = NameLookup.GenericName(baseName, 0);
												}

												current.AddBaseClass(new BaseTypeInfo(NameParser.Unqualified(baseName), baseName, genericName, baseTypeArgumentText));

												if (TypeContext.CollectTypeNames)
												{
													CollectedNames.Add(baseName);

													if (interfaces != null)
													{
														foreach (BaseTypeInfo implemented in interfaces)
														{
															CollectedNames.Add(implemented.ShortName);
														}
													}
												}
											}
										}
									}
									else if (pass == AcquirePass.Members)
									{
										// In the Members pass, non-static classes get a "Me"
										// variable typed as the class and, when a base exists, a
										// "MyBase" variable typed as that base.
										bool isStaticClass = TextSearch.IndexOfWord(line, Keywords.Static, 0, false, true) > -1;

										if (!isStaticClass)
										{
											MemberRegistry.AddVariable("Me", true, true, false, className, className, 0, false, false, "", "", false, "", false, false, false);

											if (baseName.Length > 0)
											{
												MemberRegistry.AddVariable("MyBase", true, true, false, className, baseName, 0, false, false, "", "", false, "", false, false, false);
											}
										}
									}
								}

								break;
							}

						case LineKind.StructureHeader:
							{
								// Unlike classes, a struct with an empty name pushes no TypeBlock,
								// and its later braces are counted only by the other trackers.
								string structName = Declarations.GetStructName(line);

								if (structName.Length > 0)
								{
									List<string> typeParameters;
									Dictionary<string, List<string>> constraints;
									TypeParameters.Parse(line, out typeParameters, out constraints);

									if (pass == AcquirePass.Types)
									{
										TypeNames.Add(structName);

										if (TypeContext.CollectTypeNames)
										{
											CollectedNames.Add(structName);
										}

										string scopeName = TypeContext.ScopeName;
										string fullName = (scopeName.Length > 0 ? scopeName + "." : "") + structName;
										bool isPartial = TextSearch.IndexOfWord(line, Keywords.Partial + " ", 0, false, true) > -1;
										string access = Declarations.GetAccessModifier(line);
										// An existing entry is found by the scope-qualified full
										// name, so a partial struct declared twice updates a
										// single entry.
										TypeDetails details = TypeRegistry.FindByFullName(fullName);

										if (details != null)
										{
											if (isPartial)
											{
												details.MarkPartial();
											}

											if (access.Length > 0)
											{
												details.SetAccess(access);
											}
										}
										else
										{
											bool isStatic = TextSearch.IndexOfWord(line, Keywords.Static + " ", 0, false, true) > -1;
											details = new TypeDetails(structName, fullName, TypeCategory.StructType, isPartial, access, isStatic, TypeParameters.GetTypeParameters(line));
											TypeRegistry.Add(structName, details);
										}

										bool isPublic = TextEdges.StartsWithText(line.TrimStart(), Keywords.Public);
										ScopeIndex.AddType(fullName, isPublic);
										FileTypes.Add(TypeContext.FileName, structName);

										if (TypeContext.NamespaceName.Length > 0)
										{
											AddTypeToNamespace(structName);
										}
									}

									typeBlocks.Push(new TypeBlock());
									TypeContext.PushType(structName, typeParameters, constraints);

									if (pass == AcquirePass.Members)
									{
										MemberRegistry.AddVariable("Me", true, true, false, structName, structName, 0, false, false, "", "", false, "", false, false, false);
									}
								}

								break;
							}

						// An interface opens no TypeBlock; its closing is driven by
						// interfaceDepth, which pops the TypeContext type pushed below.
						// inInterface is set even if no name was parsed.
						case LineKind.InterfaceHeader:
							{
								inInterface = true;
								bool hasTypeParameters;
								interfaceName = Declarations.GetInterfaceName(line, out hasTypeParameters, interfaceTypeParameters);

								if (interfaceName.Length > 0)
								{
									string scopeName = TypeContext.ScopeName;

									interfaceFullName = (scopeName.Length > 0 ? scopeName + "." : "") + interfaceName;
									List<string> typeParameters;
									Dictionary<string, List<string>> constraints;
									TypeParameters.Parse(line, out typeParameters, out constraints);

									if (pass == AcquirePass.Types)
									{
										TypeNames.Add(interfaceName);

										if (TypeContext.CollectTypeNames)
										{
											CollectedNames.Add(interfaceName);
										}

										MemberRegistry.AddInterface(line, interfaceName, interfaceFullName, hasTypeParameters, typeBlocks, typeParameters);

										if (TypeContext.NamespaceName.Length > 0)
										{
											AddTypeToNamespace(interfaceName);
										}
									}

									TypeContext.PushType(interfaceName, typeParameters, constraints);

									// Base interfaces are handled in three passes: user base
									// members, base-type registration in Types, and attachment to
									// the current TypeDetails in BaseClasses.
									if (pass == AcquirePass.UserBaseClassMembers || pass == AcquirePass.Types || pass == AcquirePass.BaseClasses)
									{
										string baseName, baseTypeArgumentText;
										List<BaseTypeInfo> baseInterfaces;
										List<string> baseTypeArguments, implementedTypes;
										Declarations.ParseInheritance(line, TypeCategory.InterfaceType, out baseName, out baseInterfaces, out baseTypeArgumentText, out baseTypeArguments, out implementedTypes);

										if (baseInterfaces != null)
										{
											foreach (BaseTypeInfo baseInterface in baseInterfaces)
											{
												if (pass == AcquirePass.UserBaseClassMembers)
												{
													try
													{
														MemberRegistry.AddUserBaseInterface(baseInterface.Name, baseInterface.ShortName, baseInterface.TypeArguments);
													}
													catch
													{
													}
												}
												else if (pass == AcquirePass.Types)
												{
													try
													{
														Inheritance.BaseTypes.Add(baseInterface.Name, baseInterface.ShortName, interfaceName, baseInterface.TypeArgumentCount);
													}
													catch
													{
													}
												}
												else if (pass == AcquirePass.BaseClasses)
												{
													BaseTypeInfo inherited = new BaseTypeInfo(baseInterface.ShortName, baseInterface.Name, baseInterface.GenericName, baseInterface.TypeArguments);
													TypeDetails current = TypeRegistry.CurrentType;

													if (current != null)
													{
														current.AddInterface(inherited);
													}

													if (TypeContext.CollectTypeNames)
													{
														CollectedNames.Add(baseInterface.ShortName);
													}
												}
											}
										}
									}
								}

								break;
							}

						// enumName is set in every pass, so the enum-member loop above can use it
						// in the Members pass; the registries are written only in the Types pass.
						case LineKind.EnumHeader:
							{
								inEnum = true;
								enumName = Declarations.GetEnumName(line);

								if (enumName.Length > 0 && pass == AcquirePass.Types)
								{
									TypeNames.Add(enumName);

									if (TypeContext.CollectTypeNames)
									{
										CollectedNames.Add(enumName);
									}

									// Text after ':' (for example "byte") is parsed as the
									// underlying type; without a colon the type defaults to Int.
									int colonIndex = line.IndexOf(':');
									IntegralType underlyingType;

									if (colonIndex > -1)
									{
										underlyingType = NameLookup.ParseIntegralType(line.Substring(colonIndex + 1).Trim());
									}
									else
									{
										underlyingType = IntegralType.Int;
									}

									// Public enums, and nested enums with no explicit access
									// modifier, are stored per scope; every other enum is stored
									// under its qualified name.
									if (Declarations.GetAccessModifier(line) == Keywords.Public || typeBlocks.Count > 0 && !Declarations.HasExplicitAccess(line))
									{
										AddScopedEnum(enumName, underlyingType, isFlags);
									}
									else
									{
										AddQualifiedEnum(enumName, underlyingType, isFlags);
									}

									string scopeName = TypeContext.ScopeName;

									string fullName = scopeName.Length > 0 ? scopeName + "." + enumName : enumName;
									string access = Declarations.GetAccessModifier(line);
									TypeDetails details = new TypeDetails(enumName, fullName, TypeCategory.EnumType, false, access, false, null);
									TypeRegistry.Add(enumName, details);

									if (TypeContext.NamespaceName.Length > 0)
									{
										AddTypeToNamespace(enumName);
									}

									FileTypes.Add(TypeContext.FileName, enumName);
								}

								break;
							}

						case LineKind.EventDeclaration:
						case LineKind.ExplicitEventHeader:
							{
								// An explicit event header has accessor bodies, so it enters body
								// mode the same way a method header does.
								if (kind == LineKind.ExplicitEventHeader)
								{
									insideBody = true;
									bodyDepth = 0;
								}

								if (pass == AcquirePass.Members)
								{
									string eventName, eventType;
									Declarations.ParseEvent(line, out eventName, out eventType);

									if (eventName.Length > 0)
									{
										string access = Declarations.GetAccessModifier(line);
										// The public flag is true for public or missing access,
										// the private flag only for private.
										MemberRegistry.AddEvent(line, eventName, eventType, TypeContext.ScopeName, TextSearch.IndexOfWord(line, Keywords.Static, 0, false, true) > -1, access == Keywords.Public || access.Length == 0, access == Keywords.Private);
									}
								}

								break;
							}

						case LineKind.FieldDeclaration:
							{
								if (pass == AcquirePass.Members)
								{
									DeclarationParser.NormalizeField(ref line);
									DeclarationParser.AddFields(ref line, TypeContext.CurrentTypeName(), true, lines, lineIndex);
								}

								break;
							}

						case LineKind.UsingDirective:
							{
								bool isAlias;
								string aliasName, aliasTarget;
								// The parsed maps feed the ApplyAliases calls for all later lines
								// of this file.
								DeclarationParser.ParseUsing(ref line, usingAliases, usingTypes, out isAlias, out aliasName, out aliasTarget);
								break;
							}

						case LineKind.NamespaceStatement:
							{
								// The NamespaceBlock starts at depth 0; the namespace's own "{"
								// raises it to 1.
								string namespaceName = Declarations.GetNamespaceName(line);
								TypeContext.PushNamespace(namespaceName);
								namespaceBlocks.Push(new NamespaceBlock());
								break;
							}

						case LineKind.Other:
							{
								if (pass == AcquirePass.Members)
								{
									// While checkAddHandlers is set by AddMethod, handler
									// statements in the body are registered against the current
									// base class. Otherwise, a body line starting with the word
									// yield marks the current method as having yield.
									if (checkAddHandlers)
									{
										if (Declarations.IsStatement(line, StatementKind.AddHandlerStatement, true, null))
										{
											MemberRegistry.AddHandler(line, TypeContext.BaseClassName);
										}
									}
									else if (currentMethod != null && TextSearch.StartsWithWord(line.TrimStart(), Keywords.Yield, false, true))
									{
										currentMethod.HasYield = true;
									}
								}

								break;
							}
					}
				}
				catch
				{
				}
			}
		}
		finally
		{
			// Runs on normal completion, on cancel and on an escaping exception alike; the elapsed
			// ticks are logged under "ACD".
			ConversionState.IsPreScanning = false;
			TypeContext.IsAcquiring = false;
			ConversionLog.LogTiming(fileName, Environment.TickCount - startTime, "ACD");
		}
	}

	/// <summary>
	/// Returns null for an empty name or for a type that the registry cannot find with that
	/// type-argument count.
	/// </summary>
	public static List<BaseTypeInfo> GetBaseTypes(string typeName, int typeArgumentCount)
	{
		if (typeName.Length == 0)
		{
			return null;
		}

		TypeDetails details = TypeRegistry.FindType(typeName, typeArgumentCount);

		if (details != null)
		{
			return details.BaseTypes;
		}

		return null;
	}

	/// <summary>
	/// Public and writable; nothing in this class writes it except Clear.
	/// </summary>
	public static Dictionary<string, int> UsageCounts = new Dictionary<string, int>();
	/// <summary>
	/// Scope name to type names, filled by AddTypeToNamespace.
	/// </summary>
	private static Dictionary<string, List<string>> typesByNamespace = new Dictionary<string, List<string>>();
	private static HashSet<string> qualifiedEnumNames = new HashSet<string>();
	/// <summary>
	/// First underlying type recorded for each qualified enum name; GetEnumUnderlyingType falls
	/// back to it.
	/// </summary>
	private static Dictionary<string, IntegralType> enumTypesByQualifiedName = new Dictionary<string, IntegralType>();
	private static Dictionary<string, List<string>> enumNamesByScope = new Dictionary<string, List<string>>();
	/// <summary>
	/// Scope name to a map of enum name to underlying type; GetEnumUnderlyingType checks it first.
	/// </summary>
	private static Dictionary<string, Dictionary<string, IntegralType>> enumTypesByScope = new Dictionary<string, Dictionary<string, IntegralType>>();
	/// <summary>
	/// Scope-qualified names of enums marked Flags, written by both enum registration paths.
	/// </summary>
	private static HashSet<string> flagsEnumNames = new HashSet<string>();
	/// <summary>
	/// Buckets keyed by unqualified delegate name; FindDelegate uses them as its fallback.
	/// </summary>
	private static Dictionary<string, List<DelegateInfo>> delegatesByName = new Dictionary<string, List<DelegateInfo>>();
	/// <summary>
	/// Delegates grouped by scope name; FindDelegate checks the current scope here before the name
	/// table.
	/// </summary>
	private static Dictionary<string, List<DelegateInfo>> delegatesByScope = new Dictionary<string, List<DelegateInfo>>();
}
