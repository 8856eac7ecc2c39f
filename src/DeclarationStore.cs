/*
 * Keeps static tables of the fields, local variables, methods, properties, events, handler
 * registrations and generic type details found while converting source, and uses them to rewrite
 * references in later lines. The Add and Process methods fill the tables, mostly filed under
 * ConversionContext.CurrentTypeKey, so they must run for a declaration before any lookup or
 * Qualify call can find it. The Is and Has queries search the current type's lists. The Qualify
 * and ConvertEventUsages methods search a line for matching names and rewrite each match in place.
 * Clear empties every table except the local variable list, which ClearLocals, RemoveLocalsAtLevel
 * and RemoveUnscopedLocals manage on their own.
 */
using System;
using System.Collections.Generic;
using System.Text;

//This class contains methods for storing, finding, and modifying member declarations.
internal static class DeclarationStore
{
	/// <summary>
	/// Set only while AddFieldForType runs, so that AddField files the field under the passed owner
	/// type with zero type parameters instead of under the current type key; the finally block
	/// resets it even if AddField throws.
	/// </summary>
	private static bool addingFieldForType;

	/// <summary>
	/// Several entries can share a type name, so each name maps to a list, and FindGenericType
	/// picks one by its type parameter count.
	/// </summary>
	private static Dictionary<string, List<GenericTypeInfo>> genericTypes = new Dictionary<string, List<GenericTypeInfo>>();
	/// <summary>
	/// Keys are the current type key joined directly to the event name with no separator, for
	/// example "NS.Form1" and "Click" give "NS.Form1Click"; each value collects the handler names
	/// added for that event.
	/// </summary>
	private static Dictionary<string, HandlerList> handlerLists = new Dictionary<string, HandlerList>();
	/// <summary>
	/// Holds two kinds of key: type key plus owner identifier, mapping to the class name; and root
	/// key plus scope key plus owner identifier, mapping to a method key. The first registration of
	/// a key wins.
	/// </summary>
	private static Dictionary<string, string> handlerOwners = new Dictionary<string, string>();
	/// <summary>
	/// Flat list of locals, each tagged with its nesting Level; level 0 counts as top level and -1
	/// as unscoped, which RemoveUnscopedLocals drops.
	/// </summary>
	private static List<FieldDeclaration> localVariables = new List<FieldDeclaration>();
	/// <summary>
	/// Every class-level field, grouped by the type key that was current when it was added (or by
	/// the explicit owner during AddFieldForType).
	/// </summary>
	private static Dictionary<string, List<FieldDeclaration>> fieldsByType = new Dictionary<string, List<FieldDeclaration>>();
	/// <summary>
	/// Only non-private, non-protected fields plus delegate fields, grouped by name, so a member
	/// name found after a dot can be matched without knowing its type.
	/// </summary>
	private static Dictionary<string, List<FieldDeclaration>> fieldsByName = new Dictionary<string, List<FieldDeclaration>>();
	/// <summary>
	/// Every method, property, constructor and indexer, grouped by type key; external members from
	/// referenced assemblies are stored here too.
	/// </summary>
	private static Dictionary<string, List<MethodDeclaration>> methodsByType = new Dictionary<string, List<MethodDeclaration>>();
	/// <summary>
	/// Only non-private, non-protected members by name; external members from framework assemblies
	/// are left out.
	/// </summary>
	private static Dictionary<string, List<MethodDeclaration>> methodsByName = new Dictionary<string, List<MethodDeclaration>>();
	private static Dictionary<string, List<EventDeclaration>> eventsByType = new Dictionary<string, List<EventDeclaration>>();
	/// <summary>
	/// Non-private source events and non-framework external events; ConvertEventUsages checks these
	/// from any type with global scope.
	/// </summary>
	private static List<EventDeclaration> accessibleEvents = new List<EventDeclaration>();
	/// <summary>
	/// Names of classes where an "Operator ==" header was seen while nesting was not empty.
	/// </summary>
	private static List<string> classesWithNestedOperators = new List<string>();

	/// <summary>
	/// This method and the wrappers below it pass the private tables to TypeRegistry, which does
	/// the matching, so the tables are never exposed to callers.
	/// </summary>
	public static bool IsLocalVariable(string name)
	{
		return TypeRegistry.IsLocalVariable(name, localVariables);
	}

	public static bool IsMethod(string name)
	{
		return TypeRegistry.IsMethod(name, methodsByType, methodsByName);
	}

	public static bool IsFunction(string name)
	{
		return TypeRegistry.IsFunction(name, methodsByType, methodsByName);
	}

	public static bool IsSub(string name)
	{
		return TypeRegistry.IsSub(name, methodsByType, methodsByName);
	}

	public static bool IsProperty(string name)
	{
		return TypeRegistry.IsProperty(name, methodsByType, methodsByName);
	}

	public static bool IsMethodOfCurrentType(string name)
	{
		return TypeRegistry.IsMethodOfCurrentType(name, methodsByType);
	}

	public static bool IsSharedMethod(string name)
	{
		return TypeRegistry.IsSharedMethod(name, methodsByType);
	}

	public static bool HasMethodNamed(string name)
	{
		return TypeRegistry.HasMethodNamed(name, methodsByType);
	}

	public static bool IsField(string name, out bool isShared)
	{
		return TypeRegistry.IsField(name, out isShared, fieldsByType);
	}

	/// <summary>
	/// Same check as the overload above, with the shared flag thrown away.
	/// </summary>
	public static bool IsField(string name)
	{
		bool isShared;
		return TypeRegistry.IsField(name, out isShared, fieldsByType);
	}

	public static bool IsFieldOfCurrentType(string name)
	{
		return TypeRegistry.IsFieldOfCurrentType(name, fieldsByType);
	}

	/// <summary>
	/// Name comparison here is exact and case-sensitive, unlike HasEventOfCurrentType, which
	/// ignores case.
	/// </summary>
	public static bool IsEventOfCurrentType(string name)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (eventsByType.ContainsKey(currentNamespace))
		{
			List<EventDeclaration> list = eventsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Name == name)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Tries each enclosing type key in the order EnclosingTypeKeys gives and stops at the first
	/// exact name match.
	/// </summary>
	public static bool IsEventOfEnclosingTypes(string name)
	{
		List<EventDeclaration> list;
		foreach (string currentNamespace in ConversionContext.EnclosingTypeKeys())
		{
			if (eventsByType.ContainsKey(currentNamespace))
			{
				list = eventsByType[currentNamespace];
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].Name == name)
						return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Searches the by-name table, so it reports an accessible indexer on any recorded type, not
	/// only the current one; private and protected indexers are not in that table.
	/// </summary>
	public static bool HasIndexer
	{
		get
		{
			List<MethodDeclaration> list;
			return methodsByName.TryGetValue("get_Item", out list);
		}
	}

	/// <summary>
	/// Exact name and exact count must match, and interface implementations are skipped, so an
	/// explicit implementation with the same shape does not count.
	/// </summary>
	public static bool HasMethodWithParameterCount(string name, int parameterCount)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (methodsByType.ContainsKey(currentNamespace))
		{
			List<MethodDeclaration> list = methodsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Name == name && !list[i].ImplementsInterface && list[i].ParameterCount == parameterCount)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A match needs the same name, the implements-interface flag, the same count, equal parameter
	/// key lists, interface names that are equal or where one ends with "." plus the other (so
	/// "Sys.IFoo" matches "IFoo" either way round), and equal normalized return types.
	/// </summary>
	public static bool IsImplementationDeclared(string name, string interfaceName, string returnType, int parameterCount, List<string> parameterKeys)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (methodsByType.ContainsKey(currentNamespace))
		{
			List<MethodDeclaration> list = methodsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Name == name && list[i].ImplementsInterface && list[i].ParameterCount == parameterCount && ListHelper.ListsEqual<string>(list[i].ParameterKeys, parameterKeys))
				{
					if (list[i].ImplementedInterface == interfaceName || StringHelper.EndsWithText(list[i].ImplementedInterface, "." + interfaceName) || StringHelper.EndsWithText(interfaceName, "." + list[i].ImplementedInterface))
					{
						if (StringHelper.Normalize(list[i].ImplementedMemberType) == StringHelper.Normalize(returnType))
							return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same interface suffix rule as IsImplementationDeclared but checks no signature.
	/// </summary>
	public static bool IsEventImplementation(string name, string interfaceName)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (eventsByType.ContainsKey(currentNamespace))
		{
			List<EventDeclaration> list = eventsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Name == name && list[i].ImplementsInterface)
				{
					if (list[i].ImplementedInterface == interfaceName || StringHelper.EndsWithText(list[i].ImplementedInterface, "." + interfaceName) || StringHelper.EndsWithText(interfaceName, "." + list[i].ImplementedInterface))
						return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Case-insensitive and skips constructors; properties and indexers count as members because
	/// they are stored in the method table.
	/// </summary>
	public static bool HasNonConstructorMember(string name)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (methodsByType.ContainsKey(currentNamespace))
		{
			List<MethodDeclaration> list = methodsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				if (!list[i].IsConstructor && CodeText.EqualsIgnoreCase(list[i].Name, name))
					return true;
			}
		}
		return false;
	}

	public static bool HasPropertyOfCurrentType(string name)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (methodsByType.ContainsKey(currentNamespace))
		{
			List<MethodDeclaration> list = methodsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].IsProperty && CodeText.EqualsIgnoreCase(list[i].Name, name))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first field of the current type whose name matches ignoring case, or null and
	/// false when there is none.
	/// </summary>
	private static bool TryGetFieldOfCurrentType(string name, out FieldDeclaration field)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (fieldsByType.ContainsKey(currentNamespace))
		{
			List<FieldDeclaration> list = fieldsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				if (CodeText.EqualsIgnoreCase(list[i].Name, name))
				{
					field = list[i];
					return true;
				}
			}
		}

		field = null;
		return false;
	}

	public static bool HasFieldOfCurrentType(string name)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (fieldsByType.ContainsKey(currentNamespace))
		{
			List<FieldDeclaration> list = fieldsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				if (CodeText.EqualsIgnoreCase(list[i].Name, name))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Text that is not an identifier is rejected before the scan; the scan ignores case and covers
	/// locals at every level.
	/// </summary>
	public static bool IsLocalName(string name)
	{
		if (!IdentifierHelper.IsIdentifier(name))
			return false;

		for (int i = 0; i < localVariables.Count; i++)
		{
			if (CodeText.EqualsIgnoreCase(localVariables[i].Name, name))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Same as IsLocalName but only counts locals declared at level 0.
	/// </summary>
	public static bool IsTopLevelLocalName(string name)
	{
		if (!IdentifierHelper.IsIdentifier(name))
			return false;

		for (int i = 0; i < localVariables.Count; i++)
		{
			if (localVariables[i].Level == 0 && CodeText.EqualsIgnoreCase(localVariables[i].Name, name))
				return true;
		}

		return false;
	}

	public static bool HasEventOfCurrentType(string name)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (eventsByType.ContainsKey(currentNamespace))
		{
			List<EventDeclaration> list = eventsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				if (CodeText.EqualsIgnoreCase(list[i].Name, name))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Records an event of the current type, decides whether it must be renamed, and builds a call
	/// signature from the first delegate found for its type.
	/// </summary>
	public static void AddEvent(string line, string name, string typeName, string ownerType, bool isShared, bool isPrivate, bool isProtected)
	{
		bool isRenamed = false;

		// A declaration ending in the name twice, such as "... Changed Changed" after trailing
		// semicolons are trimmed, is marked for renaming; so is an event that shares its name with
		// another non-constructor member or a delegate.
		if (CodeText.EndsWithWord(line.TrimEnd(new char[] { ';' }), name + " " + name, false, false))
		{
			isRenamed = true;
		}
		else if (HasNonConstructorMember(name) || DelegateRegistry.IsDelegate(name))
		{
			//If the event has the same name as another member, it will be renamed.
			isRenamed = true;
		}

		FieldDeclaration field;
		// A field of the current type with the same name is given a conflict kind and an alternate
		// name, so both members keep distinct names in the output.
		if (TryGetFieldOfCurrentType(name, out field))
		{
			field.Conflict = ConflictKind.FieldSameNameAsOtherClassMember;
			field.NewName = NameGenerator.MakeAlternateName(field.Name);
		}

		// The event counts as nested only when it is private and its name first appears as a whole
		// word right after a dot: the dot index equals the word index minus one.
		int dotIndex = StringHelper.IndexOfText(line, "." + name);
		bool isNestedClass = isPrivate && dotIndex > -1 && dotIndex == (CodeText.IndexOfWord(line, name, 0, false, true) - 1);

		string qualifier;
		if (isNestedClass)
		{
			// The qualifier is the identifier before the last ".name". If a parenthesised group
			// comes right before the dot and starts with "Of ", the identifier before that group
			// is used, so "IList(Of T).Changed" gives "IList"; any other parenthesised group gives
			// an empty qualifier.
			int j = StringHelper.LastIndexOfText(line, "." + name);
			if (CodeText.PreviousNonSpaceChar(line, j - 1) == ')')
			{
				int endParen = line.LastIndexOf(')', j);
				int startParen = BracketHelper.FindOpening(line, endParen, Bracket.Round);
				if (startParen > -1 && StringHelper.StartsWithText(line.Substring(startParen + 1).TrimStart(), "Of "))
					qualifier = IdentifierHelper.GetTrailingIdentifier(line.Substring(0, startParen));
				else
					qualifier = "";
			}
			else
				qualifier = IdentifierHelper.GetTrailingIdentifier(line.Substring(0, j));
		}
		else
			qualifier = "";

		string delegateName;
		string typeArguments;
		int typeArgumentCount;

		//The event type may have type arguments, so count them separately.
		TypeNameHelper.SplitGenericName(typeName, out delegateName, out typeArguments);
		if (typeArguments.Length > 0)
		{
			BracketHelper.GetContents(typeArguments, 0, Bracket.Angle).Trim();
			typeArgumentCount = TypeNameHelper.CountTypeArguments(typeArguments);
		}
		else
			typeArgumentCount = 0;

		DelegateSignature signature;
		// Lookup order is delegates declared in the source, then the primary framework table, then
		// the secondary one; if none is found the event keeps a null signature.
		DelegateDeclaration declaredDelegate = DelegateRegistry.FindDelegate(delegateName, typeArgumentCount);
		if (declaredDelegate != null)
		{
			// The signature records whether the delegate returns a value, whether it takes any
			// parameters, the full and minimum parameter counts, and the event's shared flag.
			signature = new DelegateSignature(declaredDelegate.IsFunction, false, false, declaredDelegate.ParameterCount > 0, declaredDelegate.ParameterCount, declaredDelegate.MinParameterCount, false, isShared);
		}
		else
		{
			FrameworkDelegate frameworkDelegate = FrameworkTypes.Primary.FindDelegate(delegateName, typeArgumentCount);
			if (frameworkDelegate != null)
			{
				signature = new DelegateSignature(frameworkDelegate.IsFunction, false, false, frameworkDelegate.ParameterCount > 0, frameworkDelegate.ParameterCount, frameworkDelegate.MinParameterCount, false, isShared);
			}
			else
			{
				frameworkDelegate = FrameworkTypes.Secondary.FindDelegate(delegateName, typeArgumentCount);
				if (frameworkDelegate != null)
				{
					signature = new DelegateSignature(frameworkDelegate.IsFunction, false, false, frameworkDelegate.ParameterCount > 0, frameworkDelegate.ParameterCount, frameworkDelegate.MinParameterCount, false, isShared);
				}
				else
				{
					signature = null;
				}
			}
		}

		EventDeclaration declaration = new EventDeclaration(name, typeName, isRenamed, ownerType, isShared, qualifier, isPrivate, isProtected, signature);

		string currentNamespace = ConversionContext.CurrentTypeKey;
		// The list for a type key is created on the first event added under that key.
		if (!eventsByType.ContainsKey(currentNamespace))
			eventsByType.Add(currentNamespace, new List<EventDeclaration>());
		eventsByType[currentNamespace].Add(declaration);

		// Private events stay visible only through the per-type table, so global conversions never
		// see them.
		if (!isPrivate)
			accessibleEvents.Add(declaration);
	}

	/// <summary>
	/// Registers a private, non-shared, class-level field of the given type under ownerType instead
	/// of the current type key.
	/// </summary>
	public static void AddFieldForType(string name, string ownerType, string typeName)
	{
		addingFieldForType = true;
		try
		{
			AddField(name, true, true, false, ownerType, typeName, 0, false, false, "", "", false, "", false, false, false);
		}
		finally
		{
			addingFieldForType = false;
		}
	}

	/// <summary>
	/// Returns null and adds nothing when the name is empty, or when a local with the same name is
	/// already recorded. Otherwise it returns the new field, which class-level callers can keep
	/// changing.
	/// </summary>
	public static FieldDeclaration AddField(string name, bool isClassLevel, bool isPrivate, bool isParameter, string ownerType, string typeName, int level, bool isConstant, bool isShared, string typeArguments, string arrayRank, bool isDesignerFile, string methodName, bool isLoopVariable, bool isProtected, bool isReadOnly)
	{
		if (name.Length == 0)
			return null;

		if (!isClassLevel && IsLocalVariable(name))
			return null;

		string newName = "";

		ConflictKind conflict;
		// When DetectConflict reports a clash, the field gets an alternate name; only locals and
		// parameters also log the conflict with NameConflicts.
		NameConflicts.DetectConflict(isDesignerFile, name, isClassLevel, methodName, isLoopVariable, level, out conflict);
		if (conflict != ConflictKind.None)
		{
			newName = NameGenerator.MakeAlternateName(name);
			if (!isClassLevel)
				NameConflicts.RecordConflict(name, isParameter, conflict);
		}

		string normalizedRank = DeclarationParser.NormalizeArrayRank(arrayRank);

		string shortTypeName;
		string fullTypeName;

		// isMemberOfClass is true for locals. Locals and private or protected class-level fields
		// get the capitalized type lookup below; public class-level fields get empty type names.
		bool isMemberOfClass = !isClassLevel;

		if (isMemberOfClass || isPrivate || isProtected)
			fullTypeName = FindCapitalizedTypeName(name, isMemberOfClass, out shortTypeName);
		else
		{
			shortTypeName = "";
			fullTypeName = "";
		}

		FieldDeclaration field = new FieldDeclaration(name, ownerType, typeName, newName, conflict, level, isConstant, isShared, typeArguments, normalizedRank, isPrivate, isProtected, isReadOnly, shortTypeName, fullTypeName, false);

		if (isClassLevel)
		{
			int typeParameterCount;
			string currentNamespace;
			// Fields added through AddFieldForType are filed under their explicit owner with no
			// type parameters; the rest go under the current type and its parameter count.
			if (addingFieldForType)
			{
				currentNamespace = ownerType;
				typeParameterCount = 0;
			}
			else
			{
				currentNamespace = ConversionContext.CurrentTypeKey;
				typeParameterCount = ConversionContext.CurrentTypeParameterCount;
			}

			if (!fieldsByType.ContainsKey(currentNamespace))
				fieldsByType.Add(currentNamespace, new List<FieldDeclaration>());
			fieldsByType[currentNamespace].Add(field);

			// Only fields visible outside the type enter the by-name table used by
			// QualifyGlobalFields.
			if (!isPrivate && !isProtected)
				ListDictionary.AddToList<FieldDeclaration>(fieldsByName, field, name);

			// A shared, non-private field marks the type found by key and type parameter count as
			// having shared members; nothing happens if that type is not registered.
			if (isShared && !isPrivate)
			{
				TypeDefinition definition = TypeRegistry.FindType(currentNamespace, typeParameterCount);
				if (definition != null)
					definition.MarkHasSharedMembers();
			}
		}
		else
		{
			if (IsLocalVariable(name))
				LocalScope.RemoveVariable(name, localVariables);

			localVariables.Add(field);
		}

		return field;
	}

	/// <summary>
	/// Adds a delegate-backed field only to the by-name table, with the type name also used as the
	/// owner, flagged constant and shared; it is never listed under any type key. Empty names are
	/// ignored.
	/// </summary>
	public static void AddDelegateField(string name, string typeName)
	{
		if (name.Length == 0)
			return;

		FieldDeclaration field = new FieldDeclaration(name, typeName, typeName, "", ConflictKind.None, 0, true, true, "", "", false, false, false, "", "", true);

		ListDictionary.AddToList<FieldDeclaration>(fieldsByName, field, name);
	}

	/// <summary>
	/// Builds a MethodDeclaration from a header line, files it under the current type key, and
	/// settles name clashes with events, fields and earlier members. It returns null for an empty
	/// name or a shared constructor.
	/// </summary>
	private static MethodDeclaration AddMethod(string line, string name, string ownerType, bool isPrivate, bool isProtected, bool isProperty, bool isShared, int parameterCount, int minParameterCount, List<string> parameterKeys, List<ParameterDeclaration> parameters, bool hasParamArray, List<string> lines, int lineIndex, bool isAbstract, bool isOverloads, bool isOverrides, bool isExtension)
	{
		// A header ending in ']' is an indexer; this check happens before the empty-name check.
		bool isIndexer = StringHelper.EndsWithChar(line, ']');

		if (name.Length == 0)
			return null;

		bool isConstructor;
		// With an owner type given, a constructor is a member whose name equals the owner. Without
		// one, the trimmed line must start with the line's modifier or the Shared keyword, a
		// space, the name and "(", as in "Public Widget(" for the name "Widget".
		if (ownerType.Length > 0)
		{
			isConstructor = name == ownerType;
		}
		else
		{
			string modifier = DeclarationAnalyzer.GetModifier(line);
			if (StringHelper.StartsWithText(line.TrimStart(), modifier + " " + name + "(") || StringHelper.StartsWithText(line.TrimStart(), Keywords.Shared + " " + name + "("))
				isConstructor = true;
			else
				isConstructor = false;
		}

		if (isConstructor)
		{
			// Shared constructors are not recorded at all; ProcessMethodHeader always passes false
			// for the shared flag on constructors.
			if (isShared)
				return null;
		}

		string memberName;
		// Indexers are stored under the Me keyword, which is why TryFindMethod and FindMethods
		// match a "get_Item" query against a member named "Me".
		if (isIndexer)
			memberName = Keywords.Me;
		else
			memberName = name;

		int dotIndex = StringHelper.IndexOfText(line, "." + memberName);
		// Same nested test as in AddEvent: private, and the first whole-word use of the member
		// name comes right after a dot.
		bool isNestedClass = isPrivate && dotIndex > -1 && dotIndex == (CodeText.IndexOfWord(line, memberName, 0, false, true) - 1);

		string qualifier = "";
		string typeArgumentText = "";
		if (isNestedClass)
		{
			// Only the text before the parameter list is searched for ".name", so a parameter type
			// containing the same text is not taken as the qualifier.
			int parameterStart = DeclarationAnalyzer.FindParameterListStart(line);
			int nameIndex;
			if (parameterStart > -1)
				nameIndex = StringHelper.LastIndexOfText(line.Substring(0, parameterStart), "." + memberName);
			else
				nameIndex = StringHelper.LastIndexOfText(line, "." + memberName);

			if (CodeText.PreviousNonSpaceChar(line, nameIndex - 1) == ')')
			{
				int endParen = line.LastIndexOf(')', nameIndex);
				int startParen = BracketHelper.FindOpening(line, endParen, Bracket.Round);
				// For a generic qualifier such as "IFoo(Of T).Bar", the qualifier is "IFoo" and
				// the whole "(Of T)" group, after normalizing, is kept as typeArgumentText.
				if (startParen > -1 && StringHelper.StartsWithText(line.Substring(startParen + 1).TrimStart(), "Of "))
				{
					qualifier = IdentifierHelper.GetTrailingIdentifier(line.Substring(0, startParen));
					typeArgumentText = line.Substring(startParen, 1 + endParen - startParen);
					Rewriter.NormalizeTypeArguments(ref typeArgumentText);
				}
			}
			else
			{
				qualifier = IdentifierHelper.GetTrailingIdentifier(line.Substring(0, nameIndex));
			}
		}

		bool isFunction = false;
		bool isOperator = false;
		if (!isConstructor)
		{
			// A non-constructor header that ends with ')' once trailing semicolons are trimmed,
			// and has no Sub keyword, is an operator if it has the Operator keyword and a function
			// otherwise; every other header is neither.
			if (StringHelper.EndsWithChar(line.TrimEnd(new char[] { ';' }), ')') && CodeText.IndexOfKeyword(line, Keywords.Sub, 0, false, true) == -1)
			{
				if (CodeText.IndexOfKeyword(line, Keywords.Operator, 0, false, true) > -1)
					isOperator = true;
				else
					isFunction = true;
			}
		}

		string returnTypeName;
		string returnTypeArguments;
		string returnArrayRank;
		// Only functions, properties and operators have a return type to split into name, type
		// arguments and array rank; other members get empty strings.
		if (isFunction || isProperty || isOperator)
		{
			string returnType = DeclarationAnalyzer.GetReturnType(line);
			DeclarationParser.SplitTypeText(returnType, out returnTypeName, out returnTypeArguments, out returnArrayRank);
		}
		else
		{
			returnTypeName = "";
			returnTypeArguments = "";
			returnArrayRank = "";
		}

		bool canRead = false;
		bool canWrite = false;
		if (isProperty)
		{
			// An abstract property has no body, so its accessors are read from the first brace
			// block on the header line itself.
			if (isAbstract)
			{
				int startBrace = line.IndexOf('{');
				int endBrace = BracketHelper.FindClosing(line, startBrace, Bracket.Curly);
				string accessors = line.Substring(startBrace, 1 + endBrace - startBrace);
				bool lacksSetter;
				bool lacksGetter;
				DeclarationAnalyzer.GetMissingAccessors(accessors, out lacksSetter, out lacksGetter);
				canRead = !lacksGetter;
				canWrite = !lacksSetter;
			}
			else
			{
				// A property with a body is scanned from lineIndex onward in the source lines to
				// find which accessors exist.
				int getterLine;
				int setterLine;
				DeclarationAnalyzer.FindAccessors(lines, lineIndex, out canRead, out canWrite, out getterLine, out setterLine);
			}
		}

		string currentNamespace = ConversionContext.CurrentTypeKey;

		string qualifiedName = "";
		bool isTypeQualified = false;
		string shortTypeName;
		string fullTypeName;
		// A private or protected property whose capitalized name resolves to a nested type of the
		// current type is marked type-qualified. For example, "item" in "NS.Owner", when the
		// lookup returns "NS.Owner.Item", equals "NS.Owner.item" if case is ignored.
		if (isProperty && (isPrivate || isProtected))
		{
			fullTypeName = FindCapitalizedTypeName(name, out shortTypeName);

			if (CodeText.EqualsIgnoreCase(fullTypeName, currentNamespace + "." + name))
			{
				isTypeQualified = true;
				qualifiedName = NameGenerator.MakeQualifiedName(name);
			}
		}
		else
		{
			shortTypeName = "";
			fullTypeName = "";
		}

		DeclarationAnalyzer.GetReturnType(line);

		TypeReference returnTypeReference = new TypeReference(returnTypeName, returnTypeArguments);

		ConflictKind conflict = ConflictKind.None;

		MethodDeclaration method = new MethodDeclaration(memberName, ownerType, isPrivate, isProtected, returnTypeName, returnTypeArguments, returnArrayRank, isFunction, isConstructor, isTypeQualified, isProperty, canRead, canWrite, isIndexer, isShared, isNestedClass, qualifier, typeArgumentText, parameterCount, minParameterCount, parameterKeys, parameters, hasParamArray, false, isOverloads, isOverrides, shortTypeName, fullTypeName, returnTypeReference, isExtension, qualifiedName, conflict);
		// Runs before the new method is added, so it compares the method only with members
		// recorded earlier.
		MarkNameOnlyOverloads(method, methodsByType);
		// Worked out before the add so the method does not find itself; the earlier member with
		// this name keeps its own name, and only the new one is renamed below.
		bool hasSameNamedMember = !isConstructor && HasNonConstructorMember(name);

		if (!methodsByType.ContainsKey(currentNamespace))
			methodsByType.Add(currentNamespace, new List<MethodDeclaration>());
		methodsByType[currentNamespace].Add(method);

		// Private and protected members stay out of the by-name table used for global
		// qualification.
		if (!isPrivate && !isProtected)
		{
			ListDictionary.AddToList<MethodDeclaration>(methodsByName, method, name);
		}

		// The first event of the current type with the same name, ignoring case, is marked renamed
		// so its uses get an alternate name.
		if (eventsByType.ContainsKey(currentNamespace))
		{
			List<EventDeclaration> list = eventsByType[currentNamespace];
			for (int i = 0; i < list.Count; i++)
			{
				EventDeclaration declaration = list[i];
				if (CodeText.EqualsIgnoreCase(declaration.Name, name))
				{
					declaration.IsRenamed = true;
					break;
				}
			}
		}

		FieldDeclaration field;
		// As in AddEvent, a same-named field of the current type gets a conflict kind and an
		// alternate name.
		if (TryGetFieldOfCurrentType(name, out field))
		{
			field.Conflict = ConflictKind.FieldSameNameAsOtherClassMember;
			field.NewName = NameGenerator.MakeAlternateName(field.Name);
		}

		if (hasSameNamedMember)
		{
			method.Conflict = ConflictKind.MethodSameNameAsOtherMethod;
			method.NewName = NameGenerator.MakeAlternateName(method.Name);
		}

		return method;
	}

	/// <summary>
	/// Returns the constraints of the generic type found by name and type parameter count, or null
	/// when there is none.
	/// </summary>
	public static Dictionary<string, TypeConstraint> GetTypeConstraints(string typeName, int typeParameterCount)
	{
		GenericTypeInfo info = DeclarationAnalyzer.FindGenericTypeForLine(typeName, typeParameterCount, genericTypes);
		if (info != null)
			return info.Constraints;
		else
			return null;
	}

	/// <summary>
	/// Returns the type parameters that carry a New constraint for the matching generic type, or
	/// null when no type matches.
	/// </summary>
	public static HashSet<string> GetNewConstrainedParameters(string typeName, int typeParameterCount)
	{
		GenericTypeInfo info = DeclarationAnalyzer.FindGenericTypeForLine(typeName, typeParameterCount, genericTypes);
		if (info != null)
			return info.NewConstrainedParameters;
		else
			return null;
	}

	public static bool TryGetGenericMethod(string typeName, string memberName, int typeParameterCount, string name, int parameterCount, List<string> parameterKeys, string returnType, out string resultType, out string resultTypeArguments, out List<string> resultParameterKeys, out string resultRank, bool isProperty)
	{
		return DeclarationAnalyzer.TryGetGenericMethod(true, typeName, memberName, typeParameterCount, name, parameterCount, parameterKeys, returnType, out resultType, out resultTypeArguments, out resultParameterKeys, out resultRank, isProperty, genericTypes);
	}

	public static bool TryGetGenericTypeName(string typeName, string memberName, int typeParameterCount, out string result, bool isProperty)
	{
		return DeclarationAnalyzer.TryGetGenericTypeName(true, typeName, memberName, typeParameterCount, out result, isProperty, genericTypes);
	}

	/// <summary>
	/// Local variables are not cleared here; ClearLocals handles them. Delegate tables passed into
	/// AddDelegate belong to the caller and are untouched.
	/// </summary>
	public static void Clear()
	{
		classesWithNestedOperators.Clear();
		handlerOwners.Clear();
		handlerLists.Clear();
		eventsByType.Clear();
		accessibleEvents.Clear();
		genericTypes.Clear();
		fieldsByName.Clear();
		fieldsByType.Clear();
		methodsByName.Clear();
		methodsByType.Clear();
	}

	public static void RemoveLocalsAtLevel(int level)
	{
		LocalScope.RemoveLevel(level, localVariables);
	}

	public static void ClearLocals()
	{
		localVariables.Clear();
	}

	/// <summary>
	/// After RemoveAt the index steps back so the element that moved into slot i is checked next;
	/// levels [-1, -1, 0] lose both unscoped entries and keep the last one.
	/// </summary>
	public static void RemoveUnscopedLocals()
	{
		for (int i = 0; i < localVariables.Count; i++)
		{
			if (localVariables[i].Level == -1)
			{
				localVariables.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Handler lookups build the same key as AddHandlerStatement: current type key plus the event
	/// name. An empty name returns false at once.
	/// </summary>
	public static bool HasHandlers(string eventName)
	{
		if (eventName.Length > 0)
		{
			string currentNamespace = ConversionContext.CurrentTypeKey + eventName;
			return handlerLists.ContainsKey(currentNamespace);
		}

		return false;
	}

	/// <summary>
	/// Returns the stored handler list itself when present, so changes to it affect the store;
	/// otherwise a new empty list that is not stored.
	/// </summary>
	public static List<string> GetHandlers(string eventName)
	{
		if (eventName.Length > 0)
		{
			string currentNamespace = ConversionContext.CurrentTypeKey + eventName;
			if (handlerLists.ContainsKey(currentNamespace))
				return handlerLists[currentNamespace].Handlers;
		}

		return new List<string>();
	}

	public static void RemoveHandlers(string eventName)
	{
		if (eventName.Length > 0)
		{
			string currentNamespace = ConversionContext.CurrentTypeKey + eventName;
			if (handlerLists.ContainsKey(currentNamespace))
				handlerLists.Remove(currentNamespace);
		}
	}

	public static bool HasHandlerOwner(string name)
	{
		if (name.Length > 0)
		{
			string currentNamespace = ConversionContext.CurrentTypeKey + name;
			return handlerOwners.ContainsKey(currentNamespace);
		}

		return false;
	}

	public static void RemoveHandlerOwner(string name)
	{
		if (name.Length > 0)
		{
			string currentNamespace = ConversionContext.CurrentTypeKey + name;
			if (handlerOwners.ContainsKey(currentNamespace))
				handlerOwners.Remove(currentNamespace);
		}
	}

	public static bool IsGenericType(string typeName, int typeParameterCount)
	{
		return DeclarationAnalyzer.HasGenericType(typeName, typeParameterCount, genericTypes);
	}

	/// <summary>
	/// Uses an exact type key if present, otherwise the first key in dictionary order that
	/// TypeNamesMatch accepts. Private members are skipped. The name test groups as (same name) or
	/// (member "Me" and query "get_Item"). The implemented interface is filled in only when the
	/// matched member implements one.
	/// </summary>
	public static bool TryFindMethod(string typeKey, string name, out string implementedInterface)
	{
		//Don't make changes for subs or functions unless they are listed in the collection for the class.
		implementedInterface = "";

		List<MethodDeclaration> list = null;
		if (methodsByType.ContainsKey(typeKey))
			list = methodsByType[typeKey];
		else
		{
			foreach (string s in methodsByType.Keys)
			{
				if (TypeMatcher.TypeNamesMatch(typeKey, s))
				{
					list = methodsByType[s];
					break;
				}
			}
		}

		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (!list[i].IsPrivate)
				{
					if (list[i].Name == name || list[i].Name == "Me" && name == "get_Item")
					{
						if (list[i].ImplementsInterface)
							implementedInterface = list[i].ImplementedInterface;
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the same type key rule and name test as TryFindMethod, but collects every match,
	/// includes private members, and leaves out members with a SourceAssembly set, which the
	/// AddExternal methods set.
	/// </summary>
	public static List<MethodDeclaration> FindMethods(string typeKey, string name)
	{
		List<MethodDeclaration> list = new List<MethodDeclaration>();

		List<MethodDeclaration> declarations = null;
		if (methodsByType.ContainsKey(typeKey))
			declarations = methodsByType[typeKey];
		else
		{
			foreach (string s in methodsByType.Keys)
			{
				if (TypeMatcher.TypeNamesMatch(typeKey, s))
				{
					declarations = methodsByType[s];
					break;
				}
			}
		}

		if (declarations != null)
		{
			for (int i = 0; i < declarations.Count; i++)
			{
				if (declarations[i].SourceAssembly.Length == 0)
				{
					if (declarations[i].Name == name || declarations[i].Name == "Me" && name == "get_Item")
						list.Add(declarations[i]);
				}
			}
		}

		return list;
	}

	/// <summary>
	/// For each pair of methods in the current type with this name and parameter count, parameters
	/// are compared by position. The result is true when every type matches and at least one
	/// parameter name differs: Add(a As Integer) and Add(b As Integer) give true, Add(a As Integer)
	/// and Add(a As Long) give false, and identical lists give false.
	/// </summary>
	public static bool HasOverloadDifferingByNameOnly(string name, int parameterCount)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (methodsByType.ContainsKey(currentNamespace))
		{
			List<MethodDeclaration> list1 = methodsByType[currentNamespace];
			for (int i = 0; i < list1.Count; i++)
			{
				if (list1[i].ParameterCount == parameterCount && list1[i].Name == name)
				{
					for (int j = 0; j < list1.Count; j++)
					{
						if (j != i && list1[j].ParameterCount == parameterCount && list1[j].Name == name)
						{
							//The parameter types are all the same and the names differ.
							bool duplicate = true;
							bool differsByNameOnly = true;
							for (int k = 0; k < list1[i].ParameterCount; k++)
							{
								if (list1[i].Parameters[k].TypeName == list1[j].Parameters[k].TypeName)
								{
									if (list1[i].Parameters[k].Name != list1[j].Parameters[k].Name)
										differsByNameOnly = false;
								}
								else
								{
									duplicate = false;
									break;
								}
							}

							if (duplicate && !differsByNameOnly)
								return true;
						}
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the same type key rule as TryFindMethod and returns the first event with the exact
	/// name, including events added from referenced assemblies.
	/// </summary>
	public static EventDeclaration FindEvent(string typeKey, string name)
	{
		List<EventDeclaration> list = null;
		if (eventsByType.ContainsKey(typeKey))
			list = eventsByType[typeKey];
		else
		{
			foreach (string s in eventsByType.Keys)
			{
				if (TypeMatcher.TypeNamesMatch(typeKey, s))
				{
					list = eventsByType[s];
					break;
				}
			}
		}

		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Name == name)
				{
					return list[i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Counts only events declared in the source (empty SourceAssembly) with the exact name, under
	/// the first type key that matches.
	/// </summary>
	public static int CountEvents(string typeKey, string name)
	{
		int count = 0;

		List<EventDeclaration> list = null;
		if (eventsByType.ContainsKey(typeKey))
			list = eventsByType[typeKey];
		else
		{
			foreach (string s in eventsByType.Keys)
			{
				if (TypeMatcher.TypeNamesMatch(typeKey, s))
				{
					list = eventsByType[s];
					break;
				}
			}
		}

		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].SourceAssembly.Length == 0 && list[i].Name == name)
				{
					count++;
				}
			}
		}

		return count;
	}

	/// <summary>
	/// Every table is passed in so the member's entries are renamed the same way in the per-type
	/// and by-name indexes.
	/// </summary>
	public static void RenameMember(string typeKey, string oldName, string newName)
	{
		TypeRegistry.RenameMember(typeKey, oldName, newName, fieldsByType, fieldsByName, methodsByType, methodsByName, eventsByType, accessibleEvents);
	}

	public static void RenameType(string typeKey, string oldName, string newName)
	{
		TypeRegistry.RenameType(typeKey, oldName, newName, fieldsByType, fieldsByName, methodsByType, methodsByName, eventsByType, accessibleEvents);
	}

	/// <summary>
	/// Records the handler named in an add-handler statement under the current type key plus event
	/// name. Statements with no event name or with an external event are ignored.
	/// </summary>
	public static void AddHandlerStatement(string line, string methodText)
	{
		string handlerName;
		string eventName;
		bool isExternal;
		int start;
		int end;
		StatementParser.ParseHandlerStatement(line, StatementKind.AddHandlerStatement, out handlerName, out eventName, out isExternal, out start, out end);

		if (eventName != null && eventName.Length > 0 && !isExternal)
		{
			string className = ConversionContext.CurrentClassName();

			string currentNamespace = ConversionContext.CurrentTypeKey + eventName;

			if (handlerLists.ContainsKey(currentNamespace))
				handlerLists[currentNamespace].Add(handlerName);
			else
			{
				HandlerList item = new HandlerList(eventName, className);
				item.Add(handlerName);
				handlerLists.Add(currentNamespace, item);
			}

			// A dotted handler such as "helper.OnClick" also records its leading identifier
			// "helper" as a handler owner, once for the class, and, when method text is given,
			// once more under a key scoped to that method.
			if (handlerName.IndexOf('.') > -1)
			{
				string ownerName = IdentifierHelper.GetLeadingIdentifier(handlerName);
				string ownerKey = ConversionContext.CurrentTypeKey + ownerName;
				if (!handlerOwners.ContainsKey(ownerKey))
					handlerOwners.Add(ownerKey, className);

				if (methodText.Length > 0)
				{
					string scopeKey;
					// The scope key depends on how many type parameter scopes are open; with none
					// open the count 0 is used.
					if (ConversionContext.TypeParameterScopes != null)
						scopeKey = TypeMatcher.GetScopeKey(methodText, ConversionContext.TypeParameterScopes.Count);
					else
						scopeKey = TypeMatcher.GetScopeKey(methodText, 0);

					string key = ConversionContext.RootKey + scopeKey + ownerName;
					if (!handlerOwners.ContainsKey(key))
						handlerOwners.Add(key, DeclarationParser.GetMethodKey(methodText));
				}
			}
		}
	}

	/// <summary>
	/// Registers the method, constructor or property on a header line and sets type flags. It
	/// changes the caller's line: attributes are removed, the This keyword becomes Me, and type
	/// parameters are taken out. The registered method is returned through the method argument,
	/// except for constructors.
	/// </summary>
	public static void ProcessMethodHeader(ref string line, bool isConstructor, string typeName, List<string> lines, int lineIndex, LineKind lineKind, Stack<NestingLevel> nesting, ref bool hasInitializeComponent, ref MethodDeclaration method)
	{
		string trimmed = line.Trim();

		// The InitializeComponent test runs on the trimmed text before attributes are stripped and
		// is limited to Sub headers.
		if (lineKind == LineKind.MethodHeader && StringHelper.EndsWithText(trimmed, "InitializeComponent()") && CodeText.IndexOfKeyword(trimmed, Keywords.Sub, 0, false, true) > -1)
		{
			hasInitializeComponent = true;
		}

		Rewriter.RemoveAttributes(ref line);

		if (lineKind == LineKind.MethodHeader && DeclarationAnalyzer.IsOperatorDeclaration(line))
		{
			// Operator headers are never registered. An "Operator ==" met while nesting is not
			// empty records the class name and returns.
			if (CodeText.IndexOfKeyword(line, Keywords.Operator + " ==", 0, false, true) > -1 && nesting.Count > 0)
			{
				classesWithNestedOperators.Add(ConversionContext.CurrentClassName());
				return;
			}
		}
		else
		{
			CodeText.ReplaceWord(ref line, Keywords.This, Keywords.Me, false, false, true);

			string name = DeclarationAnalyzer.GetMemberName(line);
			if (name.Length > 0)
			{
				string typeParameters;
				int parameterStart = DeclarationAnalyzer.FindParameterListStart(line);
				// Type parameters are taken out of the line before the parameter list is parsed,
				// and the parameter start index is moved by reference to match.
				Rewriter.ExtractTypeParameters(ref line, ref parameterStart, null, out typeParameters);

				bool isShared = CodeText.IndexOfKeyword(line, Keywords.Shared, 0, false, true) > -1;
				// A shared method whose parameter list contains "(" followed by the Me keyword and
				// a space is an extension method; its first parameter is then skipped in the
				// counts and its type becomes the extended type.
				bool isExtension = isShared && CodeText.IndexOfWord(line, "(" + Keywords.Me + " ", 0, false, true) > -1;

				int parameterCount;
				int minParameterCount;
				bool hasParamArray;
				bool isProperty;
				List<string> parameterKeys;
				List<ParameterDeclaration> parameters;
				string extendedTypeName;
				string extendedTypeRank;
				string extendedTypeArguments;
				ParseParameterList(line, out parameterCount, out minParameterCount, out hasParamArray, out parameterKeys, out isProperty, null, out parameters, isExtension, out extendedTypeName, out extendedTypeRank, out extendedTypeArguments);

				bool isPrivateMember = DeclarationAnalyzer.IsPrivateMember(line);

				TypeDefinition currentType = TypeRegistry.CurrentType;

				if (isConstructor)
				{
					// Constructors are registered as public, non-shared members owned by typeName.
					// The true argument is the abstract flag, which AddMethod reads only for
					// properties.
					AddMethod(line, name, typeName, false, false, isProperty, false, parameterCount, minParameterCount, parameterKeys, parameters, hasParamArray, lines, lineIndex, true, false, false, false);
				}
				else
				{
					// Protected requires the Protected keyword without Friend, so a "Protected
					// Friend" member is treated as accessible and enters the by-name table.
					bool isProtected = !isPrivateMember && CodeText.IndexOfKeyword(line, Keywords.Protected, 0, false, true) > -1 && CodeText.IndexOfKeyword(line, Keywords.Friend, 0, false, true) == -1;

					bool isOverloads = CodeText.IndexOfKeyword(line, Keywords.Overloads, 0, false, true) > -1;

					bool isOverrides = CodeText.IndexOfKeyword(line, Keywords.Overrides, 0, false, true) > -1;

					string ownerType;
					if (isExtension)
					{
						// Extension methods are filed with the extended type as owner and stored
						// as non-shared, so they match as instance calls.
						ownerType = extendedTypeName;
						isShared = false;
					}
					else
						ownerType = ConversionContext.CurrentClassName();

					method = AddMethod(line, name, ownerType, isPrivateMember, isProtected, isProperty, isShared, parameterCount, minParameterCount, parameterKeys, parameters, hasParamArray, lines, lineIndex, lineKind == LineKind.AbstractMethodHeader, isOverloads, isOverrides, isExtension);

					if (isExtension)
					{
						// The extended type's array rank and whether it had type arguments are
						// copied onto the method.
						method.Signature.ArrayRank = extendedTypeRank;
						method.IsGeneric = extendedTypeArguments.Length > 0;
					}

					int handlesIndex;
					if (currentType != null && StatementParser.HasHandlesClause(line, out handlesIndex))
					{
						currentType.AddHandledMember(name);
					}
				}

				// Only plain method headers in a named type set the extension and shared-member
				// flags; abstract headers do not.
				if (lineKind == LineKind.MethodHeader && ConversionContext.CurrentTypeKey.Length > 0 && currentType != null)
				{
					if (isExtension)
						currentType.MarkHasExtensionMethods();

					if (isShared && !isPrivateMember)
						currentType.MarkHasSharedMembers();
				}
			}
		}
	}

	/// <summary>
	/// Registers an interface member as a property with no parameters and the abstract flag set, so
	/// AddMethod reads its accessors from the braces on the same line.
	/// </summary>
	public static void ProcessInterfaceMember(ref string line, List<string> lines, int lineIndex)
	{
		string name = DeclarationAnalyzer.GetMemberName(line);
		if (name.Length > 0)
		{
			Rewriter.RemoveAttributes(ref line);

			bool isPrivateMember = DeclarationAnalyzer.IsPrivateMember(line);

			bool isProtected = !isPrivateMember && CodeText.IndexOfKeyword(line, Keywords.Protected, 0, false, true) > -1 && CodeText.IndexOfKeyword(line, Keywords.Friend, 0, false, true) == -1;

			bool isShared = CodeText.IndexOfKeyword(line, Keywords.Shared, 0, false, true) > -1;

			bool isOverloads = CodeText.IndexOfKeyword(line, Keywords.Overloads, 0, false, true) > -1;
			bool isOverrides = CodeText.IndexOfKeyword(line, Keywords.Overrides, 0, false, true) > -1;

			AddMethod(line, name, ConversionContext.CurrentClassName(), isPrivateMember, isProtected, true, isShared, 0, 0, null, null, false, lines, lineIndex, true, isOverloads, isOverrides, false);

			TypeDefinition currentType = TypeRegistry.CurrentType;
			if (currentType != null)
			{
				int handlesIndex;
				if (StatementParser.HasHandlesClause(line, out handlesIndex))
				{
					currentType.AddHandledMember(name);
				}

				if (isShared && !isPrivateMember)
					currentType.MarkHasSharedMembers();
			}
		}
	}

	/// <summary>
	/// Records a delegate with its type parameter count, its kind (the word after the Delegate
	/// keyword, such as Sub or Function) and its parameters. Private delegates, and non-public ones
	/// inside a type, are filed under the current type key; the rest are filed under fileKey.
	/// </summary>
	public static void AddDelegate(ref string line, string fileKey, Stack<NestingLevel> nesting, Dictionary<string, List<DelegateDeclaration>> typeDelegates, Dictionary<string, List<DelegateDeclaration>> fileDelegates)
	{
		string typeParameterText = DeclarationAnalyzer.GetTypeParameterText(line);
		int typeParameterCount;
		if (typeParameterText.Length > 0)
			typeParameterCount = TypeNameHelper.CountTypeArguments(typeParameterText);
		else
			typeParameterCount = 0;

		Rewriter.RemoveAttributes(ref line);
		int delegateIndex = CodeText.IndexOfKeyword(line, Keywords.Delegate, 0, false, true);
		string kind = IdentifierHelper.GetLeadingWord(line.Substring(delegateIndex + Keywords.Delegate.Length));

		int parameterCount;
		int minParameterCount;
		bool hasParamArray;
		List<string> parameterKeys;
		bool isProperty;
		List<ParameterDeclaration> parameters;
		string firstTypeName;
		string firstTypeRank;
		string firstTypeArguments;
		ParseParameterList(line, out parameterCount, out minParameterCount, out hasParamArray, out parameterKeys, out isProperty, null, out parameters, false, out firstTypeName, out firstTypeRank, out firstTypeArguments);

		DelegateDeclaration declaration = new DelegateDeclaration(fileKey, typeParameterCount, kind, parameterCount, minParameterCount, parameterKeys, parameters);

		if (DeclarationAnalyzer.GetModifier(line) == Keywords.Private || (nesting.Count > 0 && !DeclarationAnalyzer.IsPublicMember(line)))
		{
			string currentNamespace = ConversionContext.CurrentTypeKey;
			if (!typeDelegates.ContainsKey(currentNamespace))
				typeDelegates.Add(currentNamespace, new List<DelegateDeclaration>());
			typeDelegates[currentNamespace].Add(declaration);
		}
		else
		{
			if (!fileDelegates.ContainsKey(fileKey))
				fileDelegates.Add(fileKey, new List<DelegateDeclaration>());
			fileDelegates[fileKey].Add(declaration);
		}
	}

	/// <summary>
	/// Adds a member to the generic type matched by name and type parameter count; nothing happens
	/// if no such type is recorded.
	/// </summary>
	public static void AddGenericMember(ref string line, string typeName, List<string> typeParameters)
	{
		GenericTypeInfo info = DeclarationAnalyzer.FindGenericType(typeName, typeParameters.Count, genericTypes);
		if (info == null)
			return;

		Rewriter.RemoveAttributes(ref line);

		int parameterCount;
		int minParameterCount;
		bool hasParamArray;
		bool isProperty;
		List<string> parameterKeys;
		List<ParameterDeclaration> parameters;
		string firstTypeName;
		string firstTypeRank;
		string firstTypeArguments;
		ParseParameterList(line, out parameterCount, out minParameterCount, out hasParamArray, out parameterKeys, out isProperty, typeParameters, out parameters, false, out firstTypeName, out firstTypeRank, out firstTypeArguments);

		bool canRead = false;
		bool canWrite = false;
		if (isProperty)
		{
			// For properties the accessor block from the first '{' is cut off the caller's line
			// before the name and return type are read.
			int braceIndex = line.IndexOf('{');
			string accessors = line.Substring(braceIndex);
			line = line.Substring(0, braceIndex).TrimEnd(new char[] { ' ' });
			bool lacksSetter;
			bool lacksGetter;
			DeclarationAnalyzer.GetMissingAccessors(accessors, out lacksSetter, out lacksGetter);
			canRead = !lacksGetter;
			canWrite = !lacksSetter;
		}

		string name = DeclarationAnalyzer.GetMemberName(line);
		string returnType = DeclarationAnalyzer.GetReturnType(line);
		string returnKey;
		if (returnType.Length == 0)
		{
			returnKey = CodeText.KeyForKeyword(Keywords.Sub);
		}
		else
		{
			string returnTypeName;
			string returnTypeArguments;
			string returnArrayRank;
			DeclarationParser.SplitTypeText(returnType, out returnTypeName, out returnTypeArguments, out returnArrayRank);

			int position;
			int length;
			bool isTypeParameter = TypeNameHelper.IsTypeParameter(typeParameters, returnTypeName, returnTypeArguments, out position, out length);

			returnKey = DeclarationAnalyzer.BuildParameterKey(returnTypeName, returnTypeArguments, returnArrayRank, isTypeParameter, position, length);
		}

		string memberTypeParameters;
		if (isProperty)
			memberTypeParameters = "";
		else
		{
			int parameterStart = DeclarationAnalyzer.FindParameterListStart(line);
			// Only non-property members can carry their own type parameters; these are taken out
			// of the line and stored with the member.
			Rewriter.ExtractTypeParameters(ref line, ref parameterStart, null, out memberTypeParameters);
		}

		info.AddMember(name, parameterCount, parameterKeys, returnKey, parameters, isProperty, canRead, canWrite, memberTypeParameters);
	}

	public static void AddGenericConstraint(string line, string typeName, int typeParameterCount)
	{
		GenericTypeInfo info = DeclarationAnalyzer.FindGenericType(typeName, typeParameterCount, genericTypes);
		if (info != null)
		{
			string constraint = DeclarationAnalyzer.GetConstraintText(line);
			info.AddConstraintText(constraint);
		}
	}

	/// <summary>
	/// Updates or creates the type definition, then records a GenericTypeInfo with the parsed base
	/// type list under the type name and indexes the type by the current file.
	/// </summary>
	public static void AddGenericType(string line, string typeName, string typeKey, bool isGeneric, Stack<NestingLevel> nesting, List<string> typeParameters)
	{
		bool isPartial = CodeText.IndexOfKeyword(line, Keywords.Partial + " ", 0, false, true) > -1;
		string modifier = DeclarationAnalyzer.GetModifier(line);

		int typeParameterCount;
		if (typeParameters == null)
			typeParameterCount = 0;
		else
			typeParameterCount = typeParameters.Count;

		TypeDefinition definition = TypeRegistry.FindTypeDefinition(typeKey, typeParameterCount);
		if (definition != null)
		{
			if (isPartial)
				definition.MarkPartial();

			if (modifier.Length > 0)
				definition.AddModifier(modifier);
		}
		else
		{
			// A type not seen before is created with TypeKind.InterfaceType and the line's partial
			// flag, modifier and type parameters.
			TypeDefinition newDefinition = new TypeDefinition(typeName, typeKey, TypeKind.InterfaceType, isPartial, modifier, false, typeParameters);
			TypeRegistry.AddTypeDefinition(typeName, newDefinition);
		}

		List<BaseTypeReference> baseTypes = new List<BaseTypeReference>();
		int baseListStart = DeclarationAnalyzer.FindBaseListStart(line);
		if (baseListStart > -1)
		{
			string ownTypeArguments;
			if (isGeneric)
			{
				int angleIndex = line.IndexOf('<');
				ownTypeArguments = BracketHelper.GetContents(line, angleIndex, Bracket.Angle).Trim();
			}
			else
				ownTypeArguments = "";

			// The base list starts one character after baseListStart and is split on top-level
			// commas, so commas inside angle brackets stay with their base type.
			string baseList = line.Substring(baseListStart + 1).TrimStart();
			foreach (string part in CodeText.SplitTopLevel(baseList, ','))
			{
				string baseType = part.Trim();
				string typeArguments = "";
				string baseName = baseType;
				string typeArgumentText = "";
				if (StringHelper.EndsWithChar(baseType, '>'))
				{
					// A base ending in '>' is split into name and type arguments. For a generic
					// type, arguments equal to its own parameter text are dropped: in Foo<T> with
					// base IEnumerable<T> the base becomes IEnumerable with no arguments. The
					// arity is still counted from the angle text, giving 1 here.
					int openAngle = BracketHelper.FindOpening(baseType, baseType.Length - 1, Bracket.Angle);
					if (openAngle > -1)
					{
						baseName = baseType.Substring(0, openAngle).TrimEnd();
						typeArgumentText = baseType.Substring(openAngle);
						string contents = BracketHelper.GetContents(baseType, openAngle, Bracket.Angle).Trim();
						if (isGeneric)
						{
							if (contents != ownTypeArguments)
								typeArguments = contents;
						}
						else
							typeArguments = contents;
					}
				}

				int arity = TypeNameHelper.CountTypeArguments(typeArgumentText);
				baseTypes.Add(new BaseTypeReference(baseName, typeArguments, arity));
			}
		}

		GenericTypeInfo info = new GenericTypeInfo(typeName, typeKey, baseTypes, isGeneric ? typeParameters.Count : 0);
		if (!genericTypes.ContainsKey(typeName))
			genericTypes.Add(typeName, new List<GenericTypeInfo>());
		genericTypes[typeName].Add(info);

		TypeFileIndex.Add(ConversionContext.CurrentFile, typeName);
	}

	public static bool HasMethodWithParameters(string name, int parameterCount)
	{
		return TypeRegistry.HasMethodWithParameters(name, parameterCount, methodsByType);
	}

	public static bool HasAccessibleMethodWithParameters(string name, int parameterCount)
	{
		return TypeRegistry.HasAccessibleMethodWithParameters(name, parameterCount, methodsByName);
	}

	public static bool HasOtherOverload(string name, int parameterCount)
	{
		return TypeRegistry.HasOtherOverload(name, parameterCount, methodsByType);
	}

	/// <summary>
	/// For each field of the current type, the short type qualifier is first expanded, then
	/// whole-word uses of the field name are converted with class-level scope.
	/// </summary>
	public static void QualifyFields(ref string line, string methodName, bool allowPartialMatch, FileContext context)
	{
		if (fieldsByType.Count == 0)
			return;

		List<FieldDeclaration> list;
		if (fieldsByType.TryGetValue(ConversionContext.CurrentTypeKey, out list))
		{
			foreach (FieldDeclaration field in list)
			{
				ExpandFieldQualifier(ref line, field, false);

				if (CodeText.IndexOfWord(line, field.Name, 0, false, true) > -1)
					ConvertFieldUsages(ref line, field, Scope.ClassLevel, allowPartialMatch, context);
			}
		}
	}

	/// <summary>
	/// Runs only when both the type key and the nested path contain a dot. The parent key is the
	/// type key up to its last dot, so "NS.Outer.Inner" gives "NS.Outer". Shared parent fields use
	/// class-level scope, private or protected instance fields use global scope, and public
	/// instance fields are skipped.
	/// </summary>
	public static void QualifyParentFields(ref string line, bool allowPartialMatch, FileContext context)
	{
		if (fieldsByType.Count == 0)
			return;

		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (currentNamespace.IndexOf('.') > -1 && ConversionContext.CurrentNestedPath.IndexOf('.') > -1)
		{
			int stop = currentNamespace.LastIndexOf('.');
			string s = currentNamespace.Substring(0, stop);
			List<FieldDeclaration> list;
			if (fieldsByType.TryGetValue(s, out list))
			{
				foreach (FieldDeclaration field in list)
				{
					if (field.IsShared)
					{
						if (CodeText.IndexOfWord(line, field.Name, 0, false, true) > -1)
							ConvertFieldUsages(ref line, field, Scope.ClassLevel, allowPartialMatch, context);
					}
					else if (field.IsPrivate || field.IsProtected)
					{
						if (CodeText.IndexOfWord(line, field.Name, 0, false, true) > -1)
							ConvertFieldUsages(ref line, field, Scope.Global, allowPartialMatch, context);
					}
				}
			}
		}
	}

	/// <summary>
	/// Local names are found with IndexOfKeyword, while the field methods use IndexOfWord.
	/// </summary>
	public static void QualifyLocals(ref string line, bool allowPartialMatch, FileContext context)
	{
		foreach (FieldDeclaration field in localVariables)
		{
			ExpandFieldQualifier(ref line, field, true);

			if (CodeText.IndexOfKeyword(line, field.Name, 0, false, true) != -1)
				ConvertFieldUsages(ref line, field, Scope.Local, allowPartialMatch, context);
		}
	}

	/// <summary>
	/// Scans each dot in the line and looks up the identifier after it in the by-name table. Dots
	/// after Me or MyBase are skipped, a dot at the end of the line stops the scan, and
	/// cancellation returns with the line partly converted.
	/// </summary>
	public static void QualifyGlobalFields(ref string line, bool allowPartialMatch, FileContext context)
	{
		if (fieldsByName.Count == 0)
			return;

		int start = -1;
		while ((start = CodeText.IndexOfWord(line, '.', start + 1)) > -1)
		{
			if (App.IsCancelled)
				return;

			if (start == line.Length - 1)
				return;
			int startClassName = start + 1;

			string memberName = IdentifierHelper.GetLeadingIdentifier(line.Substring(startClassName));

			List<FieldDeclaration> list;
			if (memberName.Length != 0 && !CodeText.EndsWithWord(line.Substring(0, start), Keywords.Me, false, true) && !CodeText.EndsWithWord(line.Substring(0, start), Keywords.MyBase, false, true) && fieldsByName.TryGetValue(memberName, out list))
			{
				// Only fields with a file name are tried. After the first field that converts, the
				// scan resumes from the shifted name position so the rewritten text is not scanned
				// again.
				foreach (FieldDeclaration field in list)
				{
					if (field.FileName.Length > 0)
					{
						string qualifier;
						int matchStart;
						int matchEnd;
						if (UsageMatcher.MatchFieldUsage(line, field.Name, startClassName, Scope.Global, field.IsShared, field.OwnerType, field.IsGeneric, field.SourceAssembly, out qualifier, context.TypeKey, out matchStart, out matchEnd, allowPartialMatch, CodeOrigin.UserCode))
						{
							ApplyFieldConversion(ref line, field, Scope.Global, context, context.TypeKey, qualifier, ref matchStart, ref startClassName, ref matchEnd);

							start = startClassName;
							break;
						}

						if (field.DelegateMethod != null && TryConvertDelegateFieldCall(ref line, field, context, Scope.Global, context.TypeKey, allowPartialMatch, ref startClassName))
						{
							start = startClassName;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Each whole-word use is tried in turn; ApplyFieldConversion moves start by however far the
	/// qualifier change shifted the name, so the next search begins past the rewritten text.
	/// </summary>
	private static void ConvertFieldUsages(ref string line, FieldDeclaration field, Scope scope, bool allowPartialMatch, FileContext context)
	{
		int start = -1;
		while ((start = CodeText.IndexOfWord(line, field.Name, start + 1, false, true)) > -1)
		{
			if (App.IsCancelled)
				return;

			string qualifier;
			int matchStart;
			int matchEnd;
			if (UsageMatcher.MatchFieldUsage(line, field.Name, start, scope, field.IsShared, field.OwnerType, field.IsGeneric, field.SourceAssembly, out qualifier, context.TypeKey, out matchStart, out matchEnd, allowPartialMatch, CodeOrigin.UserCode))
				ApplyFieldConversion(ref line, field, scope, context, context.TypeKey, qualifier, ref matchStart, ref start, ref matchEnd);
		}

		if (field.DelegateMethod != null)
		{
			ConvertDelegateFieldCalls(ref line, field, scope, allowPartialMatch, context);
		}
	}

	/// <summary>
	/// Applies the field's qualifier, then shifts nameIndex by how far startIndex moved: if
	/// startIndex goes from 10 to 15, a name at 12 moves to 17. Renames happen only while the field
	/// name is still found at nameIndex.
	/// </summary>
	private static void ApplyFieldConversion(ref string line, FieldDeclaration field, Scope scope, FileContext context, string typeKey, string qualifier, ref int startIndex, ref int nameIndex, ref int endIndex)
	{
		int start = startIndex;

		field.Qualifier.Apply(ref line, qualifier, ref startIndex, ref endIndex, "", context, typeKey);

		nameIndex = nameIndex + (startIndex - start);

		// Conflict renames are applied only for class-level scope or when the field is declared in
		// the file being converted.
		if (scope == Scope.ClassLevel || field.FileName == context.FileName)
		{
			if (nameIndex < line.Length && StringHelper.StartsWithText(line.Substring(nameIndex), field.Name))
				NameConflicts.ApplyRename(ref line, field.Name, qualifier, ref nameIndex, field.IsShared, context.Options, typeKey);
		}

		if (field.NewName.Length > 0 && nameIndex < line.Length && StringHelper.StartsWithText(line.Substring(nameIndex), field.Name))
		{
			// For a keyword field in a designer file, the ".Name = " string assignment is also
			// changed to the alternate of the name without its leading '@'.
			if (field.Conflict == ConflictKind.KeywordFieldNameInDesignerFile)
			{
				line = line.Replace(field.Name + ".Name = \"" + field.Name.TrimStart(new char[] { '@' }) + "\"", field.Name + ".Name = \"" + NameGenerator.MakeAlternateName(field.Name.TrimStart(new char[] { '@' })) + "\"");
			}

			RenameLog.Add(new RenameEntry(qualifier, field.Name, field.NewName));
		}
	}

	/// <summary>
	/// Both passes skip method reference qualification, so only the calls themselves are converted.
	/// </summary>
	private static void ConvertDelegateFieldCalls(ref string line, FieldDeclaration field, Scope scope, bool allowPartialMatch, FileContext context)
	{
		if (field.DelegateMethod != null)
		{
			//Replace "Invoke" calls before plain calls.
			ConvertMethodUsages(ref line, field.DelegateMethod, null, -1, null, field.DelegateMethod.Name + ".Invoke", scope, allowPartialMatch, context, true);

			ConvertMethodUsages(ref line, field.DelegateMethod, null, -1, null, field.DelegateMethod.Name, scope, allowPartialMatch, context, true);
		}
	}

	/// <summary>
	/// Tries "Name.Invoke" at the given position first and the plain name only if that form does
	/// not match; returns true only when a conversion was applied.
	/// </summary>
	private static bool TryConvertDelegateFieldCall(ref string line, FieldDeclaration field, FileContext context, Scope scope, string typeKey, bool allowPartialMatch, ref int position)
	{
		if (field.DelegateMethod != null)
		{
			int start;
			int end;
			string qualifier;
			string argumentKeys;
			if (UsageMatcher.MatchMemberUsage(line, field.Name + ".Invoke", position, scope, field.IsShared, field.OwnerType, field.IsGeneric, field.SourceAssembly, out qualifier, out argumentKeys, typeKey, out start, out end, field.DelegateMethod.Signature, allowPartialMatch, CodeOrigin.UserCode))
			{
				if (ApplyMethodConversion(ref line, field.DelegateMethod, field.Name + ".Invoke", qualifier, argumentKeys, scope, context, null, -1, null, typeKey, ref start, ref position, ref end))
					return true;
			}
			else if (UsageMatcher.MatchMemberUsage(line, field.Name, position, scope, field.IsShared, field.OwnerType, field.IsGeneric, field.SourceAssembly, out qualifier, out argumentKeys, typeKey, out start, out end, field.DelegateMethod.Signature, allowPartialMatch, CodeOrigin.UserCode) && ApplyMethodConversion(ref line, field.DelegateMethod, field.Name, qualifier, argumentKeys, scope, context, null, -1, null, typeKey, ref start, ref position, ref end))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Every method's qualifier is expanded, but usage conversion skips constructors and runs only
	/// when the name appears as a whole word.
	/// </summary>
	public static void QualifyMethods(ref string line, List<string> lines, int lineIndex, StringBuilder output, string methodName, bool allowPartialMatch, FileContext context)
	{
		if (methodsByType.Count == 0)
			return;

		List<MethodDeclaration> list;
		if (methodsByType.TryGetValue(ConversionContext.CurrentTypeKey, out list))
		{
			foreach (MethodDeclaration method in list)
			{
				ExpandMethodQualifier(ref line, method);

				if (!method.IsConstructor && CodeText.IndexOfWord(line, method.Name, 0, false, true) > -1)
				{
					ConvertMethodUsages(ref line, method, lines, lineIndex, output, method.Name, Scope.ClassLevel, allowPartialMatch, context, false);
				}
			}
		}
	}

	/// <summary>
	/// Same parent-key rule as QualifyParentFields: shared parent methods use class-level scope,
	/// private or protected ones use global scope, and public instance methods and constructors are
	/// skipped.
	/// </summary>
	public static void QualifyParentMethods(ref string line, List<string> lines, int lineIndex, StringBuilder output, bool allowPartialMatch, FileContext context)
	{
		if (methodsByType.Count == 0)
			return;

		string currentNamespace = ConversionContext.CurrentTypeKey;
		if (currentNamespace.IndexOf('.') > -1 && ConversionContext.CurrentNestedPath.IndexOf('.') > -1)
		{
			int stop = currentNamespace.LastIndexOf('.');
			string s = currentNamespace.Substring(0, stop);
			List<MethodDeclaration> list;
			if (methodsByType.TryGetValue(s, out list))
			{
				foreach (MethodDeclaration method in list)
				{
					if (!method.IsConstructor)
					{
						if (method.IsShared)
						{
							if (CodeText.IndexOfWord(line, method.Name, 0, false, true) > -1)
								ConvertMethodUsages(ref line, method, lines, lineIndex, output, method.Name, Scope.ClassLevel, allowPartialMatch, context, false);
						}
						else if (method.IsPrivate || method.IsProtected)
						{
							if (CodeText.IndexOfWord(line, method.Name, 0, false, true) > -1)
								ConvertMethodUsages(ref line, method, lines, lineIndex, output, method.Name, Scope.Global, allowPartialMatch, context, false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same dot-driven scan as QualifyGlobalFields. Constructors, hidden methods and methods
	/// without a file name are skipped. Property parentheses are added at the position before
	/// matching, and a plain call qualification is tried when the full conversion does not apply.
	/// </summary>
	public static void QualifyGlobalMethods(ref string line, List<string> lines, int lineIndex, StringBuilder output, bool allowPartialMatch, FileContext context)
	{
		if (methodsByName.Count == 0)
			return;

		int start = -1;
		while ((start = CodeText.IndexOfWord(line, '.', start + 1)) > -1)
		{
			if (App.IsCancelled)
				return;

			if (start == line.Length - 1)
				return;
			int startClassName = start + 1;

			string memberName = IdentifierHelper.GetLeadingIdentifier(line.Substring(startClassName));

			List<MethodDeclaration> list;
			if (memberName.Length != 0 && !CodeText.EndsWithWord(line.Substring(0, start), Keywords.Me, false, true) && !CodeText.EndsWithWord(line.Substring(0, start), Keywords.MyBase, false, true) && methodsByName.TryGetValue(memberName, out list))
			{
				foreach (MethodDeclaration method in list)
				{
					if (!method.IsConstructor && !method.IsHidden && method.FileName.Length > 0)
					{
						AddPropertyCallParenthesesAt(ref line, method, context, allowPartialMatch, startClassName);

						string qualifier;
						string argumentKeys;
						int matchStart;
						int matchEnd;
						if (UsageMatcher.MatchMemberUsage(line, method.Name, startClassName, Scope.Global, method.IsShared, method.OwnerType, method.IsGeneric, method.SourceAssembly, out qualifier, out argumentKeys, context.TypeKey, out matchStart, out matchEnd, method.Signature, allowPartialMatch, CodeOrigin.UserCode) && ApplyMethodConversion(ref line, method, method.Name, qualifier, argumentKeys, Scope.Global, context, lines, lineIndex, output, context.TypeKey, ref matchStart, ref startClassName, ref matchEnd))
						{
							start = startClassName;
							break;
						}

						if (TryQualifyMethodCall(ref line, method, method.Name, Scope.Global, false, startClassName))
						{
							start = startClassName;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Hidden methods are left alone. Property parentheses are added first so the usage matcher
	/// sees call syntax, each whole-word use is converted, and references such as AddressOf are
	/// qualified last unless skipQualification is set.
	/// </summary>
	private static void ConvertMethodUsages(ref string line, MethodDeclaration method, List<string> lines, int lineIndex, StringBuilder output, string name, Scope scope, bool allowPartialMatch, FileContext context, bool skipQualification)
	{
		if (method.IsHidden)
			return;

		AddPropertyCallParentheses(ref line, method, context, name, scope, allowPartialMatch);

		int start = -1;
		while ((start = CodeText.IndexOfWord(line, name, start + 1, false, true)) > -1)
		{
			if (App.IsCancelled)
				return;

			string qualifier;
			string argumentKeys;
			int matchStart;
			int matchEnd;
			if (UsageMatcher.MatchMemberUsage(line, name, start, scope, method.IsShared, method.OwnerType, method.IsGeneric, method.SourceAssembly, out qualifier, out argumentKeys, context.TypeKey, out matchStart, out matchEnd, method.Signature, allowPartialMatch, CodeOrigin.UserCode))
				ApplyMethodConversion(ref line, method, method.Name, qualifier, argumentKeys, scope, context, lines, lineIndex, output, context.TypeKey, ref matchStart, ref start, ref matchEnd);
		}

		QualifyMethodReferences(ref line, method, name, scope, skipQualification);
	}

	/// <summary>
	/// Constructors and properties are never qualified here, and a generic method named "Count" is
	/// left out. When the method was renamed, "AddressOf name" is switched to the new name.
	/// </summary>
	private static void QualifyMethodReferences(ref string line, MethodDeclaration method, string name, Scope scope, bool skipQualification)
	{
		if (!method.IsConstructor && !method.IsProperty && !skipQualification)
		{
			//Exclude the Count extension method.
			if (!method.IsGeneric || !(name == "Count"))
			{
				Rewriter.QualifyMethodReference(ref line, name, method.IsShared, method.OwnerType, scope);

				if (method.NewName.Length > 0)
				{
					CodeText.ReplaceWord(ref line, Keywords.AddressOf + " " + name, Keywords.AddressOf + " " + method.NewName, false, false, true);
				}
			}
		}
	}

	/// <summary>
	/// Returns true only when Rewriter qualified the call at position; a renamed method then has
	/// its name at that position replaced.
	/// </summary>
	private static bool TryQualifyMethodCall(ref string line, MethodDeclaration method, string name, Scope scope, bool skipQualification, int position)
	{
		if (!method.IsConstructor && !method.IsProperty && !skipQualification)
		{
			//Exclude the Count extension method.
			if (!method.IsGeneric || !(name == "Count"))
			{
				if (Rewriter.QualifyMethodCall(ref line, ref position, name, scope, method.IsShared, method.OwnerType))
				{
					if (method.NewName.Length > 0)
					{
						CodeText.ReplaceRange(ref line, position, name.Length, method.NewName);
					}

					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// For properties that need a qualifier, each use not already qualified by its owner that is
	/// directly followed by "(...)" gets "()" inserted after the name, unless another '(' follows
	/// the closing paren or the line contains "Property". For example "x = Items(0)" becomes "x =
	/// Items()(0)".
	/// </summary>
	private static void AddPropertyCallParentheses(ref string line, MethodDeclaration method, FileContext context, string name, Scope scope, bool allowPartialMatch)
	{
		if (method.IsProperty && method.Qualifier.IsRequired)
		{
			int start = -1;
			while ((start = CodeText.IndexOfWord(line, name, start + 1, false, true)) > -1)
			{
				if (App.IsCancelled)
					return;

				string qualifierText;
				if (IdentifierHelper.HasQualifier(line, start))
					qualifierText = DeclarationParser.GetQualifierBefore(line, start);
				else
					qualifierText = "";

				if (qualifierText.Length == 0 || !UsageMatcher.QualifierRefersTo(scope, method.OwnerType, method.IsGeneric, method.SourceAssembly, method.IsShared, qualifierText, context.TypeKey, CodeOrigin.UserCode, ""))
				{
					int afterName = start + name.Length;
					if (afterName < line.Length && line[afterName] == '(')
					{
						int startParen = line.IndexOf('(', afterName);
						int endParen = BracketHelper.FindClosing(line, startParen, Bracket.Round);
						if (endParen > -1)
						{
							if (endParen == line.Length - 1 || CodeText.NextNonSpaceChar(line, endParen + 1) != '(')
							{
								if (CodeText.IndexOfKeyword(line, "Property", 0, false, true) == -1)
								{
									line = line.Insert(afterName, "()");
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same rule as AddPropertyCallParentheses, checked only at one position and with global scope.
	/// </summary>
	private static void AddPropertyCallParenthesesAt(ref string line, MethodDeclaration method, FileContext context, bool allowPartialMatch, int position)
	{
		if (method.IsProperty && method.Qualifier.IsRequired)
		{
			string qualifierText;
			if (IdentifierHelper.HasQualifier(line, position))
				qualifierText = DeclarationParser.GetQualifierBefore(line, position);
			else
				qualifierText = "";

			if (qualifierText.Length == 0 || !UsageMatcher.QualifierRefersTo(Scope.Global, method.OwnerType, method.IsGeneric, method.SourceAssembly, method.IsShared, qualifierText, context.TypeKey, CodeOrigin.UserCode, ""))
			{
				int afterName = position + method.Name.Length;
				if (afterName < line.Length && line[afterName] == '(')
				{
					int startParen = line.IndexOf('(', afterName);
					int endParen = BracketHelper.FindClosing(line, startParen, Bracket.Round);
					if (endParen > -1)
					{
						if (endParen == line.Length - 1 || CodeText.NextNonSpaceChar(line, endParen + 1) != '(')
						{
							if (CodeText.IndexOfKeyword(line, "Property", 0, false, true) == -1)
							{
								line = line.Insert(afterName, "()");
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Qualifies one matched use, rewrites its arguments to fit the declared parameters, then
	/// applies conflict renames. Returns false when no argument list is found, when the name cannot
	/// be found again after an insertion, or when a name-only overload rejects an argument; the
	/// qualifier may already have been applied by then.
	/// </summary>
	private static bool ApplyMethodConversion(ref string line, MethodDeclaration method, string name, string qualifier, string argumentKeys, Scope scope, FileContext context, List<string> lines, int lineIndex, StringBuilder output, string typeKey, ref int startIndex, ref int nameIndex, ref int endIndex)
	{
		if (method.Qualifier != null)
		{
			// Write-only properties are not qualified. An overloaded method matched without
			// argument keys gets them computed from the call's arguments so Apply can pick the
			// right form.
			if (!method.IsProperty || method.CanRead)
			{
				if (method.IsOverloaded && argumentKeys.Length == 0 && method.ParameterCount > 0)
					argumentKeys = TypeNameHelper.GetArgumentKeys(line, nameIndex, endIndex, method.Parameters);

				int start = startIndex;
				method.Qualifier.Apply(ref line, qualifier, ref startIndex, ref endIndex, argumentKeys, context, typeKey);

				nameIndex = nameIndex + (startIndex - start);
			}
		}

		if (method.Parameters != null && nameIndex < line.Length && StringHelper.StartsWithText(line.Substring(nameIndex), name))
		{
			int startParen = DeclarationParser.FindArgumentList(line, nameIndex, name, out argumentKeys);
			if (startParen == -1)
				return false;

			string argumentText = BracketHelper.GetContents(line, startParen, Bracket.Round).Trim();

			if (argumentText.Length > 0)
			{
				string[] arguments = CodeText.SplitTopLevel(argumentText, ',');

				int argumentIndex;
				string argument;

				//Overloads that only differ by parameter names need each argument to fit.
				if (method.HasNameOnlyOverload)
				{
					// Arguments past the declared parameters are not checked when a ParamArray
					// collects them; any other argument that does not fit its parameter rejects
					// the match.
					for (argumentIndex = 0; argumentIndex < arguments.Length; argumentIndex++)
					{
						if (method.Signature.HasParamArray && argumentIndex >= method.Parameters.Count)
							break;
						argument = arguments[argumentIndex].Trim();

						if (argument.Length > 0 && !TypeMatcher.ArgumentFits(argument, method.Parameters[argumentIndex]))
						{
							return false;
						}
					}
				}

				string newArguments = "";
				bool madeAChange = false;
				for (int i = 0; i < arguments.Length; i++)
				{
					if (i > 0)
						newArguments += ", ";

					string current = arguments[i].Trim();

					if (method.Signature.HasParamArray)
					{
						bool isArrayArgument = false;

						string typeName;
						string typeArguments;
						string arrayRank;
						// ParamArray arguments at or after MinParameterCount get the element
						// adjustment of the ParamArray parameter. The one exception is a single
						// last argument at that position whose typed name has an array rank, which
						// is passed through as the array itself.
						if (i == method.MinParameterCount && i == arguments.Length - 1 && TypeMatcher.TrySplitTypedName(current, true, out typeName, out typeArguments, out arrayRank) && arrayRank.Length > 0)
							isArrayArgument = true;

						if (i >= method.MinParameterCount)
						{
							if (!isArrayArgument)
							{
								ArgumentAdjustment adjustment = new ArgumentAdjustment(method.Parameters[method.MinParameterCount].TypeName, method.Parameters[method.MinParameterCount].TypeArguments, "");
								adjustment.Apply(ref current);
							}

							newArguments += current;
							continue;
						}
					}

					if (output != null && StringHelper.StartsWithText(current, Keywords.Out + " "))
					{
						// An argument of three space-separated parts, such as Out followed by
						// Integer and n, becomes Out n, and "Dim n As Integer" is inserted before
						// the statement; if the type part is Var, the parameter's declared type is
						// used instead.
						string[] parts = CodeText.SplitTopLevel(current, ' ');
						if (parts.Length == 3)
						{
							madeAChange = true;

							string variableType = parts[1].Trim();
							if (variableType == Keywords.Var)
								variableType = method.Parameters[i].TypeName + method.Parameters[i].TypeArguments + method.Parameters[i].ArrayRank;

							string variableName = parts[2].Trim();
							current = Keywords.Out + " " + variableName;

							arguments[i] = current;

							//Declare the out variable before the statement.
							InsertionPoint insertionPoint = DeclarationParser.FindStatementStart(line);

							bool inserted = false;
							string declaration = Keywords.Dim + " " + variableName + " " + Keywords.As + " " + variableType;
							DeclarationParser.InsertStatement(ref line, insertionPoint, output, declaration, lines, lineIndex, ref inserted, "");

							if (inserted)
							{
								// If the declaration went into this line, positions have shifted,
								// so the name and argument list are found again before the
								// arguments are replaced.
								nameIndex = CodeText.IndexOfIdentifier(line, name, nameIndex + name.Length, false, true);

								if (nameIndex == -1)
									return false;

								string unusedKeys;
								startParen = DeclarationParser.FindArgumentList(line, nameIndex, name, out unusedKeys);
								endIndex = BracketHelper.FindClosing(line, startParen, Bracket.Round) + 1;
							}
						}
					}

					// A leading "in " modifier on an argument is removed.
					if (StringHelper.StartsWithText(current, "in "))
					{
						current = current.Substring(("in ").Length);
						madeAChange = true;
					}

					ArgumentAdjustment argumentAdjustment = method.Parameters[i].GetArgumentAdjustment(qualifier, argumentKeys);

					if (argumentAdjustment != null && argumentAdjustment.Apply(ref current))
						madeAChange = true;

					newArguments += current;
				}

				// The argument text between the parentheses is rebuilt only when some argument
				// changed.
				if (madeAChange)
				{
					int endParen = BracketHelper.FindClosing(line, startParen, Bracket.Round);

					if (endParen > -1)
						CodeText.ReplaceRange(ref line, startParen + 1, endParen - startParen - 1, newArguments);
				}
			}
		}

		if (scope == Scope.ClassLevel || method.FileName == context.FileName)
		{
			if (nameIndex < line.Length && StringHelper.StartsWithText(line.Substring(nameIndex), name))
				NameConflicts.ApplyRename(ref line, name, qualifier, ref nameIndex, method.IsShared, context.Options, typeKey);
		}

		if (!method.IsConstructor && method.NewName.Length > 0 && nameIndex < line.Length && StringHelper.StartsWithText(line.Substring(nameIndex), name))
		{
			RenameLog.Add(new RenameEntry(qualifier, name, method.NewName));
		}

		return true;
	}

	/// <summary>
	/// Marks two methods as name-only overloads when they share a name, their parameter count
	/// ranges overlap, and some parameter in the same position has a different adjusted name or
	/// involves a Char default. Each method then records the other's parameter name as an
	/// alternative.
	/// </summary>
	private static void MarkNameOnlyOverloads(MethodDeclaration method, Dictionary<string, List<MethodDeclaration>> declarations)
	{
		//This is for overloaded methods that only differ by parameter names.
		string currentNamespace = ConversionContext.CurrentTypeKey;

		if (method.Parameters != null && method.Parameters.Count > 0 && declarations.ContainsKey(currentNamespace))
		{
			bool sameLevel;
			int z;
			ArgumentAdjustment parameter1;
			ArgumentAdjustment parameter2;
			foreach (MethodDeclaration other in declarations[currentNamespace])
			{
				if (other.Parameters != null && other.Parameters.Count > 0)
				{
					// Ranges overlap when the other's maximum is at least this method's minimum
					// and its minimum is at most this method's maximum: min 1 and max 2 overlaps
					// min 2 and max 3.
					sameLevel = other.ParameterCount >= method.MinParameterCount && !(other.MinParameterCount > method.ParameterCount);

					if (sameLevel && other.Name == method.Name)
					{
						for (z = 0; z < method.Parameters.Count; z++)
						{
							if (z == other.Parameters.Count)
								break;

							parameter1 = method.Parameters[z].GetAdjustment();
							// A parameter without an adjustment ends the whole comparison, not
							// just the current pair.
							if (parameter1 == null)
								return;

							parameter2 = other.Parameters[z].GetAdjustment();
							if (parameter2 == null)
								return;

							if (parameter1.Name != parameter2.Name)
							{
								other.HasNameOnlyOverload = true;
								method.HasNameOnlyOverload = true;

								other.Parameters[z].AlternativeNames.Add(parameter1.Name);
								method.Parameters[z].AlternativeNames.Add(parameter2.Name);
							}

							if (parameter1.HasCharDefault && TypeMatcher.GetBasicType(other.Parameters[z].TypeName) == BasicType.Char)
							{
								other.HasNameOnlyOverload = true;
								method.HasNameOnlyOverload = true;
							}
							else if (parameter1.HasCharDefault && TypeMatcher.GetBasicType(method.Parameters[z].TypeName) == BasicType.Char)
							{
								other.HasNameOnlyOverload = true;
								method.HasNameOnlyOverload = true;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns counts, parameters and keys parsed from the line's parameter list. A line with no
	/// list counts as a property, and an empty "()" leaves zero counts and null lists.
	/// </summary>
	private static void ParseParameterList(string line, out int parameterCount, out int minParameterCount, out bool hasParamArray, out List<string> parameterKeys, out bool isProperty, List<string> typeParameters, out List<ParameterDeclaration> parameters, bool skipFirst, out string firstTypeName, out string firstTypeRank, out string firstTypeArguments)
	{
		parameterCount = 0;
		minParameterCount = 0;
		hasParamArray = false;
		isProperty = false;
		parameterKeys = null;
		parameters = null;
		firstTypeName = "";
		firstTypeRank = "";
		firstTypeArguments = "";

		bool isIndexer = false;
		int startParenParam = DeclarationAnalyzer.FindParameterListStart(line);

		//Detect indexers.
		if (startParenParam == -1 && StringHelper.IndexOfText(line, "Me[") > -1)
		{
			startParenParam = StringHelper.IndexOfText(line, "Me[") + "Me".Length;
			isIndexer = true;
			isProperty = true;
		}

		if (startParenParam > -1)
		{
			string parameterText;
			if (isIndexer)
				parameterText = BracketHelper.GetContents(line, startParenParam, Bracket.Square).Trim();
			else
				parameterText = BracketHelper.GetContents(line, startParenParam, Bracket.Round).Trim();

			if (parameterText.Length > 0)
			{
				string[] parts = CodeText.SplitTopLevel(parameterText, ',');
				// With skipFirst the first parameter only provides the extended type's name, rank
				// and arguments; it is left out of the counts, the parameters and the keys.
				if (skipFirst)
					parameterCount = parts.Length - 1;
				else
					parameterCount = parts.Length;

				// The minimum starts at the full count, drops by one for a ParamArray, and becomes
				// the position of the first parameter with a default. For example (a, b = 1, c =
				// 2) gives count 3 and minimum 1, and (a, ParamArray rest) gives count 2 and
				// minimum 1.
				minParameterCount = parameterCount;
				bool foundOptional = false;

				parameters = new List<ParameterDeclaration>();

				int position = -1;
				for (int z = 0; z < parts.Length; z++)
				{
					string parameterName;
					string typeArguments;
					string typeName;
					string arrayRank;
					string modifier;
					bool isOptional;
					string defaultValue;
					bool hasAttributes;
					DeclarationAnalyzer.ParseParameter(parts[z], false, out parameterName, out typeArguments, out typeName, out arrayRank, out modifier, out isOptional, out defaultValue, out hasAttributes);

					if (skipFirst && z == 0)
					{
						firstTypeName = typeName;
						firstTypeRank = arrayRank;
						firstTypeArguments = typeArguments;
					}
					else
					{
						bool isParamArray = modifier == Keywords.ParamArray;
						if (isParamArray)
						{
							hasParamArray = true;
							minParameterCount = minParameterCount - 1;
						}

						position++;

						bool hasDefaultValue = defaultValue.Length > 0;

						if (!foundOptional)
						{
							if (hasDefaultValue)
							{
								minParameterCount = position;
								foundOptional = true;
							}
						}

						TypeReference typeReference = new TypeReference(typeName, typeArguments);
						parameters.Add(new ParameterDeclaration(parameterName, StatementParser.NormalizeTypeName(typeName), typeArguments, DeclarationParser.NormalizeArrayRank(arrayRank), hasDefaultValue, hasDefaultValue ? defaultValue : "", modifier == Keywords.ByRef, typeReference, isParamArray));

						int typeParameterPosition;
						int typeParameterLength;
						bool isTypeParameter = TypeNameHelper.IsTypeParameter(typeParameters, typeName, typeArguments, out typeParameterPosition, out typeParameterLength);

						if (parameterKeys == null)
							parameterKeys = new List<string>();
						// Keys record whether each parameter type is one of the given type
						// parameters and where, so generic members can be compared whatever the
						// names of their type parameters.
						parameterKeys.Add(DeclarationAnalyzer.BuildParameterKey(typeName, typeArguments, arrayRank, isTypeParameter, typeParameterPosition, typeParameterLength));
					}
				}
				return;
			}
		}
		else
			isProperty = true;
	}

	/// <summary>
	/// Records a method from a referenced assembly under the current type key, tagged with its
	/// SourceAssembly.
	/// </summary>
	public static void AddExternalMethod(ExternalMember member, string ownerType, bool preferClassLevel)
	{
		string typeName;
		string typeArguments;
		string arrayRank;
		if (member.IsFunction)
		{
			// With a stored type index and stored text, the return type comes from that text and
			// preferClassLevel is turned off; with an index but empty text only the type name is
			// kept; with no index all the type parts come from the member.
			if (member.StoredTypeIndex > -1)
			{
				//The stored type text is not available for referenced assemblies.
				string storedType = ConversionContext.GetStoredTypeText(member.StoredTypeIndex);

				if (storedType.Length > 0)
				{
					DeclarationParser.SplitTypeText(storedType, out typeName, out typeArguments, out arrayRank);

					preferClassLevel = false;
				}
				else
				{
					typeName = member.Type.Name;
					typeArguments = "";
					arrayRank = "";
				}
			}
			else
			{
				typeName = member.Type.Name;
				typeArguments = member.Type.TypeArguments;
				arrayRank = member.Type.ArrayRank;
			}
		}
		else
		{
			typeName = "";
			typeArguments = "";
			arrayRank = "";
		}

		List<ParameterDeclaration> parameters;
		if (member.Parameters == null)
			parameters = null;
		else
		{
			parameters = new List<ParameterDeclaration>();
			foreach (ParameterDeclaration source in member.Parameters)
			{
				// Each parameter is copied before its type may be replaced from stored type text.
				ParameterDeclaration parameter = source.Copy;

				if (parameter.Type.StoredTypeIndex > -1)
				{
					string storedType = ConversionContext.GetStoredTypeText(parameter.Type.StoredTypeIndex);

					if (storedType.Length > 0)
					{
						string parameterTypeName;
						string parameterTypeArguments;
						string parameterArrayRank;
						DeclarationParser.SplitTypeText(storedType, out parameterTypeName, out parameterTypeArguments, out parameterArrayRank);

						parameter.SetType(parameterTypeName, TypeNameHelper.ParseArrayRank(parameterTypeArguments), DeclarationParser.NormalizeArrayRank(parameterArrayRank));
					}
				}

				parameters.Add(parameter);
			}
		}

		MethodDeclaration method = new MethodDeclaration(member.Name, ownerType, false, member.IsProtected, typeName, typeArguments, arrayRank, member.IsFunction, false, false, false, false, false, false, member.IsShared, false, "", "", member.ParameterCount, member.MinParameterCount, member.HasParamArray, parameters, false, preferClassLevel, member.IsOverloads, member.IsOverrides, "", "", new TypeReference(), false, "", ConflictKind.None);
		method.SourceAssembly = member.Assembly;

		string currentNamespace = ConversionContext.CurrentTypeKey;

		if (!methodsByType.ContainsKey(currentNamespace))
			methodsByType.Add(currentNamespace, new List<MethodDeclaration>());
		methodsByType[currentNamespace].Add(method);

		// Protected members and members from framework assemblies stay out of the by-name table,
		// and only shared non-framework members are registered with GlobalNames.
		if (!method.IsProtected && !FrameworkTypes.IsFrameworkAssembly(member.Assembly))
		{
			ListDictionary.AddToList<MethodDeclaration>(methodsByName, method, member.Name);
		}

		if (member.IsShared && !FrameworkTypes.IsFrameworkAssembly(member.Assembly))
		{
			GlobalNames.Register(member.Name, ConversionContext.CurrentTypeKey, false, false, member.IsFunction, member.ParameterCount, member.MinParameterCount, false, member.IsFunction ? member.Type.IsArray : false);
		}
	}

	/// <summary>
	/// Records an external property with read and write flags from the member, using the same
	/// stored type rule as AddExternalMethod, and capitalized type names for qualifier expansion.
	/// </summary>
	public static void AddExternalProperty(ExternalMember member, string ownerType, bool preferClassLevel)
	{
		string typeName;
		string typeArguments;
		string arrayRank;
		if (member.StoredTypeIndex > -1)
		{
			//The stored type text is not available for referenced assemblies.
			string storedType = ConversionContext.GetStoredTypeText(member.StoredTypeIndex);

			if (storedType.Length > 0)
			{
				string typeText = storedType;
				DeclarationParser.SplitTypeText(typeText, out typeName, out typeArguments, out arrayRank);

				preferClassLevel = false;
			}
			else
			{
				typeName = member.Type.Name;
				typeArguments = "";
				arrayRank = "";
			}
		}
		else
		{
			typeName = member.Type.Name;
			typeArguments = member.Type.TypeArguments;
			arrayRank = member.Type.ArrayRank;
		}

		string shortTypeName;
		string fullTypeName = FindCapitalizedTypeName(member.Name, out shortTypeName);
		MethodDeclaration method = new MethodDeclaration(member.Name, ownerType, false, member.IsProtected, typeName, typeArguments, arrayRank, false, false, false, true, member.CanRead, member.CanWrite, false, member.IsShared, false, "", "", 0, 0, null, null, false, preferClassLevel, member.IsOverloads, member.IsOverrides, shortTypeName, fullTypeName, new TypeReference(), false, "", ConflictKind.None);
		method.SourceAssembly = member.Assembly;

		string currentNamespace = ConversionContext.CurrentTypeKey;

		if (!methodsByType.ContainsKey(currentNamespace))
			methodsByType.Add(currentNamespace, new List<MethodDeclaration>());
		methodsByType[currentNamespace].Add(method);

		if (!method.IsProtected && !FrameworkTypes.IsFrameworkAssembly(member.Assembly))
		{
			ListDictionary.AddToList<MethodDeclaration>(methodsByName, method, member.Name);
		}

		if (member.IsShared && !FrameworkTypes.IsFrameworkAssembly(member.Assembly))
		{
			GlobalNames.Register(member.Name, ConversionContext.CurrentTypeKey, false, true, false, 0, 0, false, member.Type.IsArray);
		}
	}

	/// <summary>
	/// Records an external field through AddField as a class-level, non-private field. Its type
	/// arguments come from the member with attributes removed, whatever the stored text says.
	/// </summary>
	public static void AddExternalField(ExternalMember member, string ownerType, bool preferClassLevel)
	{
		string typeName;
		string typeArguments;
		string arrayRank;
		if (member.StoredTypeIndex > -1)
		{
			string storedType = ConversionContext.GetStoredTypeText(member.StoredTypeIndex);

			if (storedType.Length > 0)
			{
				string typeText = storedType;
				DeclarationParser.SplitTypeText(typeText, out typeName, out typeArguments, out arrayRank);

				preferClassLevel = false;
			}
			else
			{
				typeName = member.Type.Name;
				typeArguments = "";
				arrayRank = "";
			}
		}
		else
		{
			typeName = member.Type.Name;
			typeArguments = member.Type.TypeArguments;
			arrayRank = member.Type.ArrayRank;
		}

		string fieldTypeArguments;
		if (member.Type.TypeArguments.Length > 0)
		{
			string attributeFreeArguments = member.Type.TypeArguments;
			Rewriter.RemoveAttributes(ref attributeFreeArguments);
			fieldTypeArguments = attributeFreeArguments;
		}
		else
			fieldTypeArguments = "";

		string normalizedType = StatementParser.NormalizeTypeName(typeName);

		FieldDeclaration field = AddField(member.Name, true, false, false, ownerType, normalizedType, 0, false, member.IsShared, fieldTypeArguments, arrayRank, false, "", false, member.IsProtected, preferClassLevel);
		field.SourceAssembly = member.Assembly;

		// Shared external fields are registered with GlobalNames even when they come from
		// framework assemblies.
		if (member.IsShared)
		{
			GlobalNames.Register(member.Name, ConversionContext.CurrentTypeKey, true, false, false, 0, 0, false, member.Type.IsArray);
		}
	}

	/// <summary>
	/// Events from referenced assemblies are filed under the current type key as not renamed,
	/// non-shared and not private; only events from non-framework assemblies become accessible from
	/// other types.
	/// </summary>
	public static void AddExternalEvent(ExternalEvent externalEvent, string ownerType)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;
		EventDeclaration declaration = new EventDeclaration(externalEvent.Name, externalEvent.TypeName, false, currentNamespace, false, "", false, false, externalEvent.Signature);
		declaration.SourceAssembly = externalEvent.Assembly;
		if (!eventsByType.ContainsKey(currentNamespace))
			eventsByType.Add(currentNamespace, new List<EventDeclaration>());
		eventsByType[currentNamespace].Add(declaration);

		if (!FrameworkTypes.IsFrameworkAssembly(externalEvent.Assembly))
		{
			accessibleEvents.Add(declaration);
		}
	}

	public static bool FieldNeedsQualifier(string name)
	{
		FieldDeclaration field = TypeRegistry.FindVariable(name, localVariables, fieldsByType, fieldsByName);
		return field != null && field.Qualifier.IsRequired;
	}

	public static string GetMethodOwner(string name)
	{
		return TypeRegistry.GetMethodOwner(name, methodsByType, methodsByName);
	}

	/// <summary>
	/// Scopes are searched in the order GetTypeScopes returns. The first member with the name
	/// decides: read-write gives true, and a member that is not an override gives false. Overrides
	/// let the search continue, so an override that lacks one accessor defers to a later scope.
	/// </summary>
	public static bool IsReadWritePropertyInScope(string name, string typeKey, int typeParameterCount)
	{
		int scopeTypeParameterCount;
		TypeDefinition definition = TypeRegistry.FindType(typeKey, typeParameterCount);
		if (definition != null)
			scopeTypeParameterCount = definition.TypeParameterCount;
		else
			scopeTypeParameterCount = 0;

		List<MethodDeclaration> list;
		foreach (TypeScope scope in TypeRegistry.GetTypeScopes(typeKey, scopeTypeParameterCount))
		{
			list = null;
			if (methodsByType.ContainsKey(scope.TypeName))
				list = methodsByType[scope.TypeName];
			else
			{
				foreach (string s in methodsByType.Keys)
				{
					if (TypeMatcher.TypeNamesMatch(scope.TypeName, s))
					{
						list = methodsByType[s];
						break;
					}
				}
			}

			if (list != null)
			{
				for (int z = 0; z < list.Count; z++)
				{
					if (list[z].Name == name)
					{
						if (list[z].CanRead && list[z].CanWrite)
							return true;

						if (!list[z].IsOverrides)
							return false;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the same type key rule as TryFindMethod and reports true for a member that can be read
	/// but not written.
	/// </summary>
	public static bool IsReadOnlyProperty(string name, string typeKey)
	{
		List<MethodDeclaration> list = null;
		if (methodsByType.ContainsKey(typeKey))
			list = methodsByType[typeKey];
		else
		{
			foreach (string s in methodsByType.Keys)
			{
				if (TypeMatcher.TypeNamesMatch(typeKey, s))
				{
					list = methodsByType[s];
					break;
				}
			}
		}

		if (list != null)
		{
			for (int z = 0; z < list.Count; z++)
			{
				if (list[z].CanRead && !list[z].CanWrite && list[z].Name == name)
					return true;
			}
		}

		return false;
	}

	public static bool IsWriteOnlyProperty(string name, string typeKey)
	{
		List<MethodDeclaration> list = null;
		if (methodsByType.ContainsKey(typeKey))
			list = methodsByType[typeKey];
		else
		{
			foreach (string s in methodsByType.Keys)
			{
				if (TypeMatcher.TypeNamesMatch(typeKey, s))
				{
					list = methodsByType[s];
					break;
				}
			}
		}

		if (list != null)
		{
			for (int z = 0; z < list.Count; z++)
			{
				if (!list[z].CanRead && list[z].CanWrite && list[z].Name == name)
					return true;
			}
		}
		return false;
	}

	public static string GetMethodReturnType(string name)
	{
		return TypeRegistry.GetMethodReturnType(name, methodsByType, methodsByName);
	}

	public static bool TryGetMethodType(string name, out string typeName, out string typeArguments, out string arrayRank)
	{
		return TypeRegistry.TryGetMethodType(name, out typeName, out typeArguments, out arrayRank, methodsByType, methodsByName);
	}

	public static bool HasMethodWithArity(string name, int arity)
	{
		return TypeRegistry.HasMethodWithArity(name, arity, methodsByType, methodsByName);
	}

	public static bool TryGetVariableType(string name, out string typeName, out string typeArguments, out string arrayRank)
	{
		return TypeRegistry.TryGetVariableType(name, out typeName, out typeArguments, out arrayRank, localVariables, fieldsByType, fieldsByName);
	}

	public static string GetMemberType(string name, int typeIndex)
	{
		return TypeRegistry.GetMemberType(name, localVariables, fieldsByType, fieldsByName, methodsByType, methodsByName, typeIndex);
	}

	public static string GetVariableOwner(string name)
	{
		return TypeRegistry.GetVariableOwner(name, localVariables, fieldsByType, fieldsByName);
	}

	public static bool IsVariable(string name)
	{
		return TypeRegistry.IsVariable(name, localVariables, fieldsByType, fieldsByName);
	}

	/// <summary>
	/// The current type's events are converted with class-level scope, then every accessible event
	/// with global scope.
	/// </summary>
	public static void ConvertEventUsages(ref string line, LineKind lineKind, FileContext context, List<string> lines, int lineIndex, string typeKey)
	{
		string currentNamespace = ConversionContext.CurrentTypeKey;

		List<EventDeclaration> list;
		if (eventsByType.TryGetValue(currentNamespace, out list))
		{
			for (int i = 0; i < list.Count; i++)
			{
				ConvertEventUsage(ref line, lineKind, list[i], Scope.ClassLevel, lines, lineIndex, context, typeKey);
			}
		}

		for (int z = 0; z < accessibleEvents.Count; z++)
		{
			ConvertEventUsage(ref line, lineKind, accessibleEvents[z], Scope.Global, lines, lineIndex, context, typeKey);
		}
	}

	private static void ConvertEventUsage(ref string line, LineKind lineKind, EventDeclaration declaration, Scope scope, List<string> lines, int lineIndex, FileContext context, string typeKey)
	{
		string name;
		bool nameChanged = false;

		// A renamed event takes its alternate name only on event declaration lines and plain
		// statements.
		if (declaration.IsRenamed)
		{
			bool renameHere;
			if (lineKind == LineKind.EventDeclaration)
				renameHere = true;
			else if (lineKind == LineKind.Statement)
				renameHere = true;
			else
				renameHere = false;

			if (renameHere)
			{
				name = NameGenerator.MakeAlternateName(declaration.Name);
				nameChanged = true;
			}
			else
				name = declaration.Name;
		}
		else
			name = declaration.Name;

		// Spacing is normalized first ("Name (" to "Name(", "Name+=" to "Name +=") so the matching
		// and statement checks below see one form.
		CodeText.ReplaceWord(ref line, declaration.Name + " (", declaration.Name + "(", true, false, true);
		CodeText.ReplaceWord(ref line, declaration.Name + "+=", declaration.Name + " +=", true, false, true);
		CodeText.ReplaceWord(ref line, declaration.Name + "-=", declaration.Name + " -=", true, false, true);

		int start = CodeText.IndexOfWord(line, declaration.Name, 0, false, true);

		string qualifier;
		string argumentKeys;
		int matchStart;
		int matchEnd;
		if (start > -1 && UsageMatcher.MatchMemberUsage(line, declaration.Name, start, scope, declaration.IsShared, declaration.OwnerType, false, "", out qualifier, out argumentKeys, typeKey, out matchStart, out matchEnd, declaration.Signature, false, CodeOrigin.UserCode))
		{
			bool isQualified = qualifier.Length > 0;

			if (nameChanged)
			{
				CodeText.ReplaceRange(ref line, start, declaration.Name.Length, name);
			}

			string usage;
			if (isQualified)
				usage = qualifier + "." + name;
			else
				usage = name;

			// A statement that starts with the event used as a call, whose closing paren ends the
			// line, is turned into a raise of that event.
			if (lineKind == LineKind.Statement)
			{
				if (StringHelper.StartsWithText(line.TrimStart(), usage + "("))
				{
					int startParen = line.IndexOf('(');
					if (startParen > -1)
					{
						int endParen = BracketHelper.FindClosing(line, startParen, Bracket.Round);
						if (endParen == line.Length - 1)
						{
							if (scope == Scope.Global)
							{
								// Raising a global event from a nested class is redirected to a
								// helper Raise<name>Event method, built once per event and kept on
								// the declaration. If any argument cannot be split into a typed
								// name, the line is left unchanged.
								if (ConversionContext.ParentClassName.Length > 0)
								{
									//A nested class can't raise an event of its parent directly, so a helper method is added.
									string raiseMethod = "Raise" + name + "Event";
									if (!declaration.HasRaiseMethod)
									{
										string parameterList = "(";
										string arguments = BracketHelper.GetContents(line, startParen, Bracket.Round).Trim();
										if (arguments.Length > 0)
										{
											string[] argumentParts = CodeText.SplitTopLevel(arguments, ',');
											for (int i = 0; i < argumentParts.Length; i++)
											{
												if (i > 0)
													parameterList += ", ";

												parameterList += "ByVal ";
												string argument = argumentParts[i].Trim();
												parameterList += argument;

												string typeName;
												string typeArguments;
												string arrayRank;
												if (TypeMatcher.TrySplitTypedName(argument, true, out typeName, out typeArguments, out arrayRank))
													parameterList = parameterList + " As " + typeName + typeArguments + arrayRank;
												else
													return;
											}
										}
										parameterList += ")";

										declaration.RaiseMethodLines = new List<string>();
										declaration.RaiseMethodLines.Add(ListHelper.Indent + "'This method was added to allow the '" + name + "' event to be raised from the nested class:");
										declaration.RaiseMethodLines.Add(ListHelper.Indent + "Private Sub " + raiseMethod + parameterList);
										declaration.RaiseMethodLines.Add(ListHelper.Indent + ListHelper.Indent + "RaiseEvent " + name + "(" + arguments + ")");
										declaration.RaiseMethodLines.Add(ListHelper.Indent + "End Sub");
										declaration.HasRaiseMethod = true;
									}

									CodeText.ReplaceRange(ref line, start, name.Length, raiseMethod);
									return;
								}
							}
							else
							{
								// A class-level raise gets the RaiseEvent keyword at its
								// indentation, and a "Me." qualifier after it is removed.
								line = CodeText.GetIndentation(line) + Keywords.RaiseEvent + " " + line.Trim();
								if (isQualified)
									CodeText.ReplaceWord(ref line, Keywords.RaiseEvent + " " + Keywords.Me + ".", Keywords.RaiseEvent + " ", false, true, false);
							}
							return;
						}
					}
				}
				else if (start > 0 && CodeText.PreviousNonSpaceChar(line, start - 1) == ')')
				{
					int endParen = line.LastIndexOf(')', start - 1);
					int startParen = BracketHelper.FindOpening(line, endParen, Bracket.Round);
					if (startParen > -1)
					{
						if (CodeText.EndsWithWord(line.Substring(0, startParen), "Function", false, true) || CodeText.EndsWithWord(line.Substring(0, startParen), "Sub", false, true))
						{
							if (scope == Scope.Global)
								return;

							line = line.Insert(start, Keywords.RaiseEvent + " ");
							if (isQualified)
								CodeText.ReplaceWord(ref line, Keywords.RaiseEvent + " " + Keywords.Me + ".", Keywords.RaiseEvent + " ", false, true, false);
							return;
						}
					}
				}
			}
		}

		// Any remaining uses are matched as plain references; in statements Rewriter converts each
		// one until it reports the line finished.
		start = -1;
		while ((start = CodeText.IndexOfWord(line, declaration.Name, start + 1, false, true)) > -1)
		{
			if (App.IsCancelled)
				return;

			string matchedQualifier;
			int usageStart;
			int usageEnd;
			if (UsageMatcher.MatchFieldUsage(line, declaration.Name, start, scope, declaration.IsShared, declaration.OwnerType, false, "", out matchedQualifier, typeKey, out usageStart, out usageEnd, false, CodeOrigin.UserCode))
			{
				if (nameChanged)
				{
					CodeText.ReplaceRange(ref line, start, declaration.Name.Length, name);
				}

				if (lineKind == LineKind.Statement)
				{
					bool finished;
					Rewriter.ConvertEventUsage(ref line, declaration.Name, name, matchedQualifier, ref start, context, lines, lineIndex, out finished);
					if (finished)
						return;
				}
			}
		}
	}

	/// <summary>
	/// Only accessible events with a built helper are searched; the owner must match exactly or end
	/// with "." plus ownerType.
	/// </summary>
	public static bool TryGetRaiseMethod(string name, string ownerType, out List<string> raiseMethodLines)
	{
		foreach (EventDeclaration declaration in accessibleEvents)
		{
			if (declaration.HasRaiseMethod && declaration.Name == name)
			{
				if (declaration.OwnerType == ownerType || StringHelper.EndsWithText(declaration.OwnerType, "." + ownerType))
				{
					raiseMethodLines = declaration.RaiseMethodLines;
					return true;
				}
			}
		}

		raiseMethodLines = null;
		return false;
	}

	public static bool IsLocalDelegate(string name)
	{
		return DelegateRegistry.IsLocalDelegate(name, localVariables);
	}

	public static void GetLocalDelegates(string name, List<FieldDeclaration> result)
	{
		DelegateRegistry.GetLocalDelegates(name, localVariables, result);
	}

	public static bool IsKnownName(string name)
	{
		return TypeRegistry.IsKnownName(name, localVariables, fieldsByType, fieldsByName, DelegateRegistry.TypeDelegates, DelegateRegistry.FileDelegates);
	}

	/// <summary>
	/// A name starting with a lowercase letter is capitalized, so "timer" becomes "Timer". A
	/// registered type whose full name is longer than that wins; otherwise the primary and then the
	/// secondary framework tables are asked. Other names give empty results. The name must not be
	/// empty.
	/// </summary>
	private static string FindCapitalizedTypeName(string name, out string capitalizedName)
	{
		capitalizedName = "";
		string result = "";

		if (char.IsLower(name[0]))
		{
			capitalizedName = char.ToUpper(name[0]) + name.Substring(1);
			TypeDefinition definition;
			if (TypeRegistry.TryGetTypeByName(capitalizedName, out definition) && definition.FullName.Length > capitalizedName.Length)
			{
				result = definition.FullName;
			}

			if (result.Length == 0)
			{
				result = FrameworkTypes.Primary.GetFullName(capitalizedName, 0);
				if (result.Length == 0)
					result = FrameworkTypes.Secondary.GetFullName(capitalizedName, 0);
			}
		}

		return result;
	}

	/// <summary>
	/// Same lookup as the overload above.
	/// </summary>
	private static string FindCapitalizedTypeName(string name, bool isMemberOfClass, out string capitalizedName)
	{
		capitalizedName = "";
		string result = "";
		if (char.IsLower(name[0]))
		{
			capitalizedName = char.ToUpper(name[0]) + name.Substring(1);
			TypeDefinition definition;
			if (TypeRegistry.TryGetTypeByName(capitalizedName, out definition) && definition.FullName.Length > capitalizedName.Length)
			{
				result = definition.FullName;
			}

			if (result.Length == 0)
			{
				result = FrameworkTypes.Primary.GetFullName(capitalizedName, 0);
				if (result.Length == 0)
					result = FrameworkTypes.Secondary.GetFullName(capitalizedName, 0);
			}
		}

		return result;
	}

	/// <summary>
	/// Replaces each "Short." with the full type name unless Short is a field name. The start then
	/// moves by the length difference: "Timer.X" at 0 with full name "NS.Timer" moves start to 3,
	/// so the next search from 4 skips the "Timer." inside the text just written.
	/// </summary>
	private static void ExpandMethodQualifier(ref string line, MethodDeclaration method)
	{
		if (method.FullTypeName.Length > 0)
		{
			int start = -1;
			while ((start = CodeText.IndexOfKeyword(line, method.ShortTypeName + ".", start + 1, false, true)) > -1)
			{
				if (App.IsCancelled)
					return;

				if (!IsField(method.ShortTypeName))
				{
					CodeText.ReplaceRange(ref line, start, method.ShortTypeName.Length, method.FullTypeName);
					start += method.FullTypeName.Length - method.ShortTypeName.Length;
				}
			}
		}
	}

	/// <summary>
	/// Same expansion for fields, skipped when the short name is a method of the current type, and
	/// for locals also when it is a field name.
	/// </summary>
	private static void ExpandFieldQualifier(ref string line, FieldDeclaration field, bool isLocal)
	{
		if (field.FullTypeName.Length > 0)
		{
			int start = -1;

			while ((start = CodeText.IndexOfKeyword(line, field.ShortTypeName + ".", start + 1, false, true)) > -1)
			{
				if (App.IsCancelled)
					return;

				if (!HasMethodNamed(field.ShortTypeName))
				{
					if (!isLocal || !IsField(field.ShortTypeName))
					{
						CodeText.ReplaceRange(ref line, start, field.ShortTypeName.Length, field.FullTypeName);
						start += field.FullTypeName.Length - field.ShortTypeName.Length;
					}
				}
			}
		}
	}

	/// <summary>
	/// True when ProcessMethodHeader saw a nested "Operator ==" header in the named class.
	/// </summary>
	public static bool HasNestedOperatorComparison(string className)
	{
		return classesWithNestedOperators.Contains(className);
	}

	public static bool TryGetFieldRename(string name, out string newName, out ConflictKind conflict)
	{
		return TypeRegistry.TryGetFieldRename(name, fieldsByType, out newName, out conflict);
	}

	public static bool TryGetMethodRename(string name, out string newName, out ConflictKind conflict)
	{
		return TypeRegistry.TryGetMethodRename(name, methodsByType, out newName, out conflict);
	}
}
