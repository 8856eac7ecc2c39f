/*
 * Classifies one referenced type when it is constructed, then rewrites a line of converted source
 * around each occurrence of an expression of that type, turning C#-style operators and idioms into
 * Visual Basic forms. The constructor looks the type up in project, framework and external type
 * data and sets flags for reference type, string, char, numeric, nullable, enum, interface,
 * delegate, enumerable and indexer. It also builds child instances for array elements, generic
 * collection elements or indexer results. Convert_Reference follows a chain of index accesses
 * through those children with Get_Next_Type_Info and applies the rewrites chosen by each
 * instance's flags. Each rewrite edits the line in place and keeps start and end on the
 * expression, so later steps see shifted positions.
 */
using System;
using System.Collections.Generic;

sealed class Type_Reference_Conversion : Method_Manipulator_Parameter_List_Conversion_Data
{
/// <summary>
/// Placeholder text written over a '+' whose other operand is a string expression, marking it as
/// concatenation; the equals variant replaces a '+=' the same way.
/// </summary>
public const string TempAdditionMarker = "InstantVBTempAddition";
public const string TempAdditionEqualsMarker = "InstantVBTempAdditionEquals";

/// <summary>
/// Built from the name, generic arguments and brackets, and run at the start of every pass of
/// Convert_Reference before any flag-driven rewrite.
/// </summary>
private readonly Type_Reference_Converter _typeConverter;
private readonly bool _isReferenceType;
private readonly bool _hasEqualityOperator;
/// <summary>
/// Set only for types that are not simple, delegate, nullable or enum; makes Convert_Reference send
/// == and != through Convert_Equality_Comparison.
/// </summary>
private readonly bool _comparesWithEquals;
private readonly bool _isInterface;
private readonly bool _needsConcatenationMarker;
/// <summary>
/// Also forced on for enums and for .NET struct types, so a ToString call is added when they meet a
/// string in a '+'.
/// </summary>
private readonly bool _needsToStringForConcatenation;
private readonly bool _isString;
private readonly bool _isChar;
private readonly bool _isNumeric;
private readonly bool _isIntegral;
private readonly bool _isNullable;
/// <summary>
/// Names of the type's methods, used to spot a member access without parentheses as a method
/// reference needing AddressOf; stays null for simple, enum, delegate and nullable types and for
/// project classes with no framework or external name.
/// </summary>
private readonly HashSet<string> _methodNames;
/// <summary>
/// Child for one element of an array, built from the same name and generic arguments with the
/// brackets dropped.
/// </summary>
private Type_Reference_Conversion _arrayElementTypeInfo;
/// <summary>
/// Child for the last generic argument of an indexable generic type, returned when such a value is
/// indexed.
/// </summary>
private Type_Reference_Conversion _elementTypeInfo;
/// <summary>
/// Child for the first indexer result type of a non-generic type that has an indexer.
/// </summary>
private Type_Reference_Conversion _indexerTypeInfo;
/// <summary>
/// Once true it stays true; Check_Enumerable returns at once on later calls.
/// </summary>
private bool _isEnumerable;
public readonly bool IsDelegate;
/// <summary>
/// Static so they cover the nested constructor calls made while building an indexer child: the flag
/// blocks any further indexer child during that build, and the set holds type names whose indexer
/// child is under construction, stopping a type from recursing into itself.
/// </summary>
private static bool _creatingIndexerTypeInfo;
private static readonly HashSet<string> _indexerTypesInProgress = new HashSet<string>();

/// <summary>
/// Order matters: generic and array data must be set before the lookup, flags are set before the
/// converter and the children, and children are built last because they recurse into this
/// constructor.
/// </summary>
public Type_Reference_Conversion(string typeName, string genericArguments, string arrayBrackets, Parameter_List whichParameterList, bool removeRemainingArrayBrackets)
{
	TypeName = typeName;
	_whichParameterList = whichParameterList;
	if (genericArguments.Length > 0)
	{
		_genericArguments = genericArguments;
		string arguments = _genericArguments;
		// Generic arguments are kept without spaces so the count and later suffix checks see one
		// form.
		Spacing.Remove_Spaces(ref arguments);
		_genericArguments = arguments;
		_genericParameterCount = Generic_Arguments.Get_Count(_genericArguments);
	}
	if (arrayBrackets.Length > 0)
	{
		_isArray = true;
		_arrayBrackets = arrayBrackets;
		_arrayRank = Text_Helper.Get_Bracket_Rank(_arrayBrackets, '(');
	}

	Class_Member_Info classInfo;
	Struct_Member_Info structInfo;
	string frameworkTypeName;
	string externalTypeName;
	// Fills the lookup results; the code below treats a null class or struct result and an empty
	// framework or external name as not found.
	Get_Type_Info(removeRemainingArrayBrackets, out classInfo, out structInfo, out frameworkTypeName, out externalTypeName);
	Type_Reference baseType = classInfo != null ? classInfo._baseType : null;

	Simple_Type simpleType;
	// A project class is never treated as a simple type, even if its name matches one.
	if (classInfo != null)
	{
		simpleType = Simple_Type.None;
	}
	else
	{
		// A framework name, when found, decides the simple type ahead of the raw name.
		if (frameworkTypeName.Length > 0)
		{
			simpleType = Convert_Simple_Member_Type.Get_Type_Based_On_Conversion_Type_Name(frameworkTypeName);
		}
		else
		{
			simpleType = Convert_Simple_Member_Type.Get_Simple_Member_Type(TypeName);
		}
		if (simpleType != Simple_Type.None)
		{
			_isNumeric = Convert_Simple_Member_Type.Is_Numeric_Type(simpleType);
			_isIntegral = _isNumeric && Convert_Simple_Member_Type.Is_Integral_Type(simpleType);
			switch (simpleType)
			{
				case Simple_Type.Char:
					_isChar = true;
					break;
				case Simple_Type.String:
					_isString = true;
					break;
			}
		}
	}
	// Nullable only when the type is not numeric, char or string and its framework name is exactly
	// System.Nullable.
	if (!_isNumeric && !_isChar && !_isString && frameworkTypeName.Length > 0 && frameworkTypeName == "System.Nullable")
	{
		_isNullable = true;
	}

	// Feeds only _needsToStringForConcatenation below.
	bool isDotNetStruct = false;
	// Object is the only simple type treated as a reference type; other simple types and nullables
	// are values, and struct data is consulted before class data.
	if (simpleType == Simple_Type.Object)
	{
		_isReferenceType = true;
	}
	else if (simpleType != Simple_Type.None)
	{
		_isReferenceType = false;
	}
	else if (_isNullable)
	{
		_isReferenceType = false;
	}
	else if (structInfo != null)
	{
		switch (structInfo._structureType)
		{
			case Struct_Type.ClassType:
				_isReferenceType = true;
				break;
			case Struct_Type.EnumType:
				_isEnum = true;
				break;
			case Struct_Type.DotNetStructType:
				isDotNetStruct = true;
				break;
			case Struct_Type.InterfaceType:
				_isInterface = true;
				_isReferenceType = true;
				break;
			case Struct_Type.DelegateType:
				IsDelegate = true;
				_isReferenceType = true;
				break;
		}
		// The equality operator lookup matters only for reference types: when none is found,
		// Convert_Reference rewrites comparisons as reference comparisons.
		if (_isReferenceType)
		{
			if (frameworkTypeName.Length > 0)
			{
				_hasEqualityOperator = Framework_Type_Data.Instance.Has_Equality_Operator(frameworkTypeName, _genericParameterCount);
			}
			else if (externalTypeName.Length > 0)
			{
				_hasEqualityOperator = Framework_Type_Data.Instance.External_Type_Has_Equality_Operator(externalTypeName, _genericParameterCount);
			}
		}
	}
	else if (classInfo != null)
	{
		switch (classInfo._structureType)
		{
			case Struct_Type.ClassType:
				_isReferenceType = true;
				break;
			case Struct_Type.EnumType:
				_isEnum = true;
				break;
			case Struct_Type.DotNetStructType:
				isDotNetStruct = true;
				break;
			case Struct_Type.InterfaceType:
				_isInterface = true;
				_isReferenceType = true;
				break;
			case Struct_Type.DelegateType:
				IsDelegate = true;
				_isReferenceType = true;
				break;
		}
		if (_isReferenceType)
		{
			_hasEqualityOperator = Project_Type_Data.Instance.Has_Equality_Operator(classInfo._className);
		}
	}
	else
	{
		// With no lookup result only an interface or delegate name becomes a reference type; any
		// other unknown name leaves _isReferenceType false.
		if (Interface_Types.Is_Interface(TypeName, _genericParameterCount))
		{
			_isInterface = true;
		}
		else if (Type_Categories.Is_Delegate(TypeName, _genericParameterCount))
		{
			IsDelegate = true;
		}
		if (_isInterface || IsDelegate)
		{
			_isReferenceType = true;
			_hasEqualityOperator = Project_Type_Data.Instance.Has_Equality_Operator(TypeName);
		}
	}

	_typeConverter = new Type_Reference_Converter(TypeName, _genericArguments, _arrayBrackets);
	// Enums get only the ToString flag and skip method names, indexers and enumerable checks.
	if (_isEnum)
	{
		_needsToStringForConcatenation = true;
	}
	else if (!IsDelegate && !_isNullable && simpleType == Simple_Type.None)
	{
		_needsConcatenationMarker = Type_Categories.Needs_Concatenation_Marker(TypeName);
		_comparesWithEquals = Type_Categories.Compares_With_Equals(TypeName);
		_needsToStringForConcatenation = isDotNetStruct || Type_Categories.Needs_ToString_For_Concatenation(TypeName);

		// Method names come from framework data, then external data, then a lookup by bare name
		// only when the type is not a project class.
		if (frameworkTypeName.Length > 0)
		{
			_methodNames = Framework_Type_Data.Instance.Get_Method_Names(frameworkTypeName, _genericParameterCount);
		}
		else if (externalTypeName.Length > 0)
		{
			_methodNames = Framework_Type_Data.Instance.Get_External_Method_Names(externalTypeName, _genericParameterCount);
		}
		else if (classInfo == null)
		{
			_methodNames = Framework_Type_Data.Instance.Get_Method_Names_By_Type_Name(TypeName, _genericParameterCount);
		}

		if (frameworkTypeName.Length > 0)
		{
			_indexerTypes = Framework_Type_Data.Instance.Get_Indexer_Types(frameworkTypeName, _genericParameterCount);
		}
		else if (externalTypeName.Length > 0)
		{
			_indexerTypes = Framework_Type_Data.Instance.Get_External_Indexer_Types(externalTypeName, _genericParameterCount);
		}
		else if (classInfo != null)
		{
			_indexerTypes = Project_Type_Data.Instance.Get_Indexer_Types(classInfo._fullName, _genericParameterCount);
		}
		// An empty indexer list counts the same as none.
		_hasIndexer = _indexerTypes != null && _indexerTypes.Count > 0;

		// Checks the declared type first; base types and interfaces are walked only when there is
		// no framework name.
		Check_Enumerable(TypeName, _genericParameterCount, true, classInfo != null ? classInfo._fullName : "", frameworkTypeName, externalTypeName);
		if (frameworkTypeName.Length == 0)
		{
			Check_Base_Types_For_Enumerable(baseType, TypeName, _genericParameterCount, classInfo != null);
		}
	}

	// Arrays stop here, so they never get element or indexer children; for "string" with "[]" the
	// element child is plain "string".
	if (_arrayBrackets.Length > 0)
	{
		_arrayElementTypeInfo = new Type_Reference_Conversion(TypeName, _genericArguments, "", _whichParameterList, removeRemainingArrayBrackets);
		return;
	}
	// Element and indexer children are only built for non-simple types that are not delegates,
	// enums or nullables.
	if (simpleType == Simple_Type.None && !IsDelegate && !_isEnum && !_isNullable)
	{
		Initialize_Element_Type_Info(removeRemainingArrayBrackets);
	}
}

/// <summary>
/// Walks the base class chain recursively, checking each base and its interfaces, then checks the
/// interfaces of the type itself. The walk ends when a base is null, starts with "System.", or is
/// not a project class, in which case its interfaces are read from framework data instead.
/// </summary>
private void Check_Base_Types_For_Enumerable(Type_Reference baseType, string typeName, int genericParameterCount, bool isProjectClass)
{
	if (baseType != null)
	{
		string baseTypeName = Type_Categories.Get_Type_Name_Without_Generics(baseType._name);
		Check_Enumerable(baseTypeName, baseType._genericParameterCount);
		// A "System." base is checked only by its own name; its interfaces are not looked up.
		if (!String_Helper.Starts_With(baseTypeName, "System."))
		{
			Class_Member_Info baseClassInfo;
			if (Project_Type_Data.Instance.Try_Get_Class_Info(baseType._name, baseType._genericParameterCount, out baseClassInfo))
			{
				HashSet<Type_Reference> baseInterfaces = new HashSet<Type_Reference>();
				Project_Type_Data.Instance.Add_Implemented_Interfaces(baseClassInfo._fullName, baseClassInfo._genericParameterCount, baseInterfaces);
				foreach (Type_Reference baseInterface in baseInterfaces)
				{
					string interfaceName = Type_Categories.Get_Type_Name_Without_Generics(baseInterface._name);
					Check_Enumerable(interfaceName, baseInterface._genericParameterCount);
				}
				// Checked once per level so a long base chain can stop early on cancellation.
				if (App.Is_Cancelled)
				{
					return;
				}
				Check_Base_Types_For_Enumerable(baseClassInfo._baseType, baseClassInfo._fullName, baseClassInfo._genericParameterCount, true);
			}
			else
			{
				HashSet<Framework_Type_Reference> frameworkInterfaces = Framework_Type_Data.Instance.Get_Interfaces(baseType._name, baseType._genericParameterCount);
				if (frameworkInterfaces != null)
				{
					foreach (Framework_Type_Reference frameworkInterface in frameworkInterfaces)
					{
						string interfaceName = Type_Categories.Get_Type_Name_Without_Generics(frameworkInterface._fullName);
						Check_Enumerable(interfaceName, frameworkInterface._genericParameterCount);
					}
				}
			}
		}
	}

	// A project class's own interfaces are checked, and each non-"System." one also has its
	// inherited interfaces fetched from framework data.
	if (isProjectClass)
	{
		HashSet<Type_Reference> interfaces = new HashSet<Type_Reference>();
		Project_Type_Data.Instance.Add_Interfaces_Of_Type(typeName, genericParameterCount, interfaces);
		foreach (Type_Reference implementedInterface in interfaces)
		{
			string interfaceName = Type_Categories.Get_Type_Name_Without_Generics(implementedInterface._name);
			Check_Enumerable(interfaceName, implementedInterface._genericParameterCount);
			if (!String_Helper.Starts_With(interfaceName, "System."))
			{
				HashSet<Framework_Type_Reference> inheritedInterfaces = Framework_Type_Data.Instance.Get_Interfaces(interfaceName, implementedInterface._genericParameterCount);
				if (inheritedInterfaces != null)
				{
					foreach (Framework_Type_Reference inheritedInterface in inheritedInterfaces)
					{
						string inheritedName = Type_Categories.Get_Type_Name_Without_Generics(inheritedInterface._fullName);
						Check_Enumerable(inheritedName, inheritedInterface._genericParameterCount);
					}
				}
			}
		}
	}
	else if (!String_Helper.Starts_With(typeName, "System."))
	{
		HashSet<Framework_Type_Reference> frameworkInterfaces = Framework_Type_Data.Instance.Get_Interfaces(typeName, genericParameterCount);
		if (frameworkInterfaces != null)
		{
			foreach (Framework_Type_Reference frameworkInterface in frameworkInterfaces)
			{
				string interfaceName = Type_Categories.Get_Type_Name_Without_Generics(frameworkInterface._fullName);
				Check_Enumerable(interfaceName, frameworkInterface._genericParameterCount);
			}
		}
	}
}

/// <summary>
/// For the declared type only the first available source is asked: project data when a full class
/// name is given, else framework data, else external data, else the bare name. Other names pass if
/// any of several framework, project or name checks succeeds.
/// </summary>
private void Check_Enumerable(string typeName, int genericParameterCount, bool isDeclaredType = false, string fullClassName = "", string frameworkTypeName = "", string externalTypeName = "")
{
	if (_isEnumerable)
	{
		return;
	}
	if (isDeclaredType)
	{
		if (fullClassName.Length > 0)
		{
			_isEnumerable = Project_Type_Data.Instance.Implements_Interface(fullClassName, genericParameterCount, "IEnumerable");
			return;
		}
		if (frameworkTypeName.Length > 0)
		{
			_isEnumerable = (genericParameterCount == 1 && frameworkTypeName == "System.Collections.Generic.IEnumerable")
				|| (genericParameterCount == 0 && frameworkTypeName == "System.Collections.IEnumerable")
				|| Framework_Type_Data.Instance.Is_Enumerable_Type(frameworkTypeName);
			return;
		}
		if (externalTypeName.Length > 0)
		{
			_isEnumerable = Framework_Type_Data.Instance.Is_External_Enumerable_Type(externalTypeName);
			return;
		}
		// A bare "IEnumerable" with zero or one generic parameters counts as enumerable.
		if (genericParameterCount < 2 && typeName == "IEnumerable")
		{
			_isEnumerable = true;
		}
	}
	else if ((genericParameterCount == 1 && typeName == "System.Collections.Generic.IEnumerable")
		|| (genericParameterCount == 0 && typeName == "System.Collections.IEnumerable")
		|| Framework_Type_Data.Instance.Implements_IEnumerable(typeName, genericParameterCount)
		|| Project_Type_Data.Instance.Implements_Interface(typeName, genericParameterCount, "IEnumerable")
		|| (genericParameterCount < 2 && typeName == "IEnumerable"))
	{
		_isEnumerable = true;
	}
}

public bool Is_Indexable
{
	get
	{
		// Strings, arrays and types with an indexer or a usable generic element all count as
		// indexable.
		return _isString || _isArray || _hasIndexer;
	}
}

public bool Element_Type_Is_Enum
{
	get
	{
		return _elementTypeInfo != null && _elementTypeInfo._isEnum;
	}
}

/// <summary>
/// Reports the indexer child's type, or that child's own indexer child when a nested indexer is
/// asked for and present; array brackets are always returned empty.
/// </summary>
protected override bool Try_Get_Indexer_Type(bool useNestedIndexer, out string typeName, out string genericArguments, out string arrayBrackets)
{
	if (_indexerTypeInfo != null)
	{
		if (useNestedIndexer && _indexerTypeInfo._indexerTypeInfo != null)
		{
			typeName = _indexerTypeInfo._indexerTypeInfo.TypeName;
			genericArguments = _indexerTypeInfo._indexerTypeInfo._genericArguments;
			arrayBrackets = "";
		}
		else
		{
			typeName = _indexerTypeInfo.TypeName;
			genericArguments = _indexerTypeInfo._genericArguments;
			arrayBrackets = "";
		}
		return true;
	}
	typeName = "";
	genericArguments = "";
	arrayBrackets = "";
	return false;
}

/// <summary>
/// Generic types take their element from the last generic argument; non-generic types with an
/// indexer build a child from their first indexer type, under the static recursion guards.
/// </summary>
private void Initialize_Element_Type_Info(bool removeRemainingArrayBrackets)
{
	if (_genericArguments.Length > 0)
	{
		_isIndexableGenericType = Type_Name_Helper.Is_Indexable_Generic_Type(TypeName);
		if (_isIndexableGenericType)
		{
			// Element types ending in ".Enumerator", ".KeyCollection" or ".ValueCollection" turn
			// indexable handling off without building a child.
			if (String_Helper.Ends_With(_genericArguments, ".Enumerator") || String_Helper.Ends_With(_genericArguments, ".KeyCollection") || String_Helper.Ends_With(_genericArguments, ".ValueCollection"))
			{
				_isIndexableGenericType = false;
				return;
			}
			string elementType = Generic_Arguments.Get_Last(_genericArguments);
			if (elementType.Length == 0)
			{
				_isIndexableGenericType = false;
				return;
			}
			// An element type containing '(' is rejected and no child is built.
			if (String_Helper.Contains_Char(elementType, '('))
			{
				_isIndexableGenericType = false;
				return;
			}
			// Makes Is_Indexable true for this generic type even without indexer data.
			_hasIndexer = true;
			string elementTypeName;
			string elementGenericArguments;
			string elementArrayBrackets;
			Type_Name_Helper.Split_Type_Name(elementType, out elementTypeName, out elementGenericArguments, out elementArrayBrackets);
			_elementTypeInfo = new Type_Reference_Conversion(elementTypeName, elementGenericArguments, elementArrayBrackets, new Parameter_List(), removeRemainingArrayBrackets);
		}
	}
	else if (_hasIndexer && !_creatingIndexerTypeInfo && _indexerTypes != null && !_indexerTypesInProgress.Contains(TypeName))
	{
		string indexerTypeName;
		string indexerGenericArguments;
		string indexerArrayBrackets;
		_indexerTypes[0].Get_Type_Parts(out indexerTypeName, out indexerGenericArguments, out indexerArrayBrackets);
		string simpleName = Type_Name_Helper.Get_Simple_Name(indexerTypeName);
		// True when the indexer type's simple name equals this type name or ends it after a dot,
		// e.g. TypeName "Data.Row" with indexer type "Row"; the child then builds no indexer child
		// of its own.
		_creatingIndexerTypeInfo = TypeName == simpleName || String_Helper.Ends_With(TypeName, "." + simpleName);
		try
		{
			_indexerTypesInProgress.Add(TypeName);
			Type_Name_Normalizer.Normalize(ref indexerGenericArguments, ref indexerArrayBrackets);
			string nameWithoutGenerics = Type_Categories.Get_Type_Name_Without_Generics(indexerTypeName);
			_indexerTypeInfo = new Type_Reference_Conversion(nameWithoutGenerics, indexerGenericArguments, indexerArrayBrackets, new Parameter_List(), removeRemainingArrayBrackets);
		}
		finally
		{
			_creatingIndexerTypeInfo = false;
			_indexerTypesInProgress.Remove(TypeName);
		}
	}
}

/// <summary>
/// Moves position past the next bracket access and returns the child describing the indexed value,
/// adding the bracket text to expression and setting accessKind. Returns null when no suitable
/// access follows or no child exists.
/// </summary>
private Type_Reference_Conversion Get_Next_Type_Info(ref string line, ref string expression, ref int position, out Type_Access_Kind accessKind)
{
	accessKind = Type_Access_Kind.None;
	if (_isArray)
	{
		if (position < line.Length && Text_Helper.Next_Char(line, position) == '[')
		{
			int openBracket = line.IndexOf('[', position);
			char firstInside = Text_Helper.Next_Char(line, openBracket + 1);
			// Empty or rank-only brackets such as "[]" or "[,]" are not element accesses.
			if (firstInside != ']' && firstInside != ',' && firstInside != '[')
			{
				int rank;
				int closeBracket = Bracket_Helper.Find_Closing_Bracket(line, openBracket, _arrayRank, out rank);
				if (closeBracket > -1)
				{
					// Position moves past the brackets even when the rank does not match; e.g. for
					// a rank-2 array "a[i]" yields rank 1, so null is returned after the move.
					position = closeBracket + 1;
					if (rank == _arrayRank)
					{
						expression = expression + line.Substring(openBracket, 1 + closeBracket - openBracket);
						if (_arrayElementTypeInfo != null)
						{
							accessKind = Type_Access_Kind.ArrayObjectType;
							return _arrayElementTypeInfo;
						}
						return null;
					}
				}
			}
		}
	}
	else if (_isIndexableGenericType)
	{
		// An indexable generic type without an element child ends the chain.
		if (_elementTypeInfo == null)
		{
			return null;
		}
		if (position < line.Length && Text_Helper.Next_Char(line, position) == '[')
		{
			int openBracket = line.IndexOf('[', position);
			int closeBracket = Bracket_Helper.Find_Closing_Bracket(line, openBracket);
			if (closeBracket > -1)
			{
				expression = expression + line.Substring(position, 1 + closeBracket - position);
				position = closeBracket + 1;
				accessKind = Type_Access_Kind.GenericCollectionElement;
				return _elementTypeInfo;
			}
		}
	}
	else if (_indexerTypeInfo != null && position < line.Length && Text_Helper.Next_Char(line, position) == '[')
	{
		int openBracket = line.IndexOf('[', position);
		// Empty brackets right after the opening one are not treated as an indexer call.
		if (Text_Helper.Next_Char(line, openBracket + 1) != ']')
		{
			int closeBracket = Bracket_Helper.Find_Closing_Bracket(line, openBracket);
			if (closeBracket > -1)
			{
				expression = expression + line.Substring(position, 1 + closeBracket - position);
				position = closeBracket + 1;
				accessKind = Type_Access_Kind.NonGenericTypeWithIndexer;
				return _indexerTypeInfo;
			}
		}
	}
	return null;
}

/// <summary>
/// Rewrites the expression spanning start to end on line, then follows index accesses through child
/// infos and rewrites each indexed value. start and end are updated to the final span, and
/// handlerInfo records delegate and event names.
/// </summary>
public void Convert_Reference(ref string line, ref int start, ref int end, Statement_Converter.Handler_Info handlerInfo, string originalStatement)
{
	Type_Reference_Conversion current = this;
	bool isEnclosed = Type_Name_Helper.Is_Enclosed(line, start, end);
	if (isEnclosed)
	{
		// An enclosed expression is widened by one character each side for the rewrites and
		// narrowed again in the finally block.
		end = end + 1;
		start = start - 1;
	}
	try
	{
		// Captured once and extended by each index access, e.g. "list" then "list[0]".
		string expression = line.Substring(start, end - start);
		bool isFirstPass = true;
		// The first pass handles the reference itself; later passes run only while the current
		// type can be indexed further.
		while (isFirstPass || current._isIndexableGenericType || current._indexerTypeInfo != null || current._isArray)
		{
			if (isFirstPass)
			{
				isFirstPass = false;
			}
			else
			{
				Type_Access_Kind accessKind;
				// end is passed as the position, so after an access the span runs from start to
				// just past the closing bracket.
				current = current.Get_Next_Type_Info(ref line, ref expression, ref end, out accessKind);
				if (current == null)
				{
					return;
				}
			}

			if (current._isChar && !current._isArray)
			{
				Operator_Conversion.Convert_Char_Reference(ref line, expression, ref start, ref end);
			}
			// Runs before every flag-driven rewrite on each pass.
			current._typeConverter.Convert(ref line, ref start, ref end);
			if (current._isArray)
			{
				// Another '[' continues the chain; at the end of the line the next lookup finds
				// nothing and the method returns.
				if (end >= line.Length || Text_Helper.Next_Char(line, end) == '[')
				{
					continue;
				}
				// Arrays get only the reference comparison rewrite and end the method here.
				Operator_Conversion.Convert_Reference_Comparison(ref line, expression, originalStatement, ref start, ref end);
				return;
			}

			// Interface handling runs in addition to the one branch chosen below.
			if (current._isInterface)
			{
				Convert_Interface_Reference(ref line, expression, ref start, ref end);
			}
			if (current._isString)
			{
				Convert_String_Reference(ref line, expression, ref start, ref end);
			}
			else if (current.IsDelegate)
			{
				Convert_Delegate_Assignment(ref line, expression, current.TypeName, current._genericArguments, handlerInfo, ref start, ref end);
			}
			else if (current._isNumeric)
			{
				// An integral value followed by '-' and an integral operand is wrapped in CInt;
				// e.g. "x - y" with start 0 becomes "CInt(x) - y" with start 5 and end 6.
				if (current._isIntegral && end < line.Length && Text_Helper.Next_Text_Is(line, end, "-", true, true, true))
				{
					int minusIndex = line.IndexOf('-', end);
					string operand = Type_Name_Helper.Get_Following_Operand(line, minusIndex, Operand_Options.None);
					string operandType;
					string operandTypeArguments;
					string operandArrayBrackets;
					if (operand.Length > 0 && Convert_Simple_Member_Type.Try_Get_Expression_Type(operand, out operandType, out operandTypeArguments, out operandArrayBrackets, false, false) && Convert_Simple_Member_Type.Is_Integral_Type(operandType))
					{
						line = line.Insert(end, ")");
						line = line.Insert(start, "CInt(");
						start = start + "CInt(".Length;
						end = start + expression.Length;
					}
				}
			}
			else if (current._isNullable)
			{
				Convert_Nullable_Comparison(ref line, expression, ref start, ref end);
			}
			else if (current._isEnumerable && end < line.Length && Text_Helper.Next_Text_Is(line, end, ".Count(", false, true, true))
			{
				int openParen = line.IndexOf('(', end);
				int closeParen = Bracket_Helper.Find_Closing_Bracket(line, openParen);
				// Only a Count call with arguments gets ".AsEnumerable()" inserted after the
				// expression; end does not move, so the span still covers only the expression.
				if (closeParen > -1 && Bracket_Helper.Get_Contents(line, openParen, closeParen).Length > 0)
				{
					line = line.Insert(end, ".AsEnumerable()");
				}
			}

			if (current._needsConcatenationMarker)
			{
				Mark_String_Concatenation(ref line, ref start, ref end);
			}
			if (current._needsToStringForConcatenation)
			{
				Add_ToString_For_Concatenation(ref line, ref start, ref end);
			}
			if (current._comparesWithEquals)
			{
				Convert_Equality_Comparison(ref line, expression, originalStatement, ref start, ref end);
			}
			// Reference types without an equality operator have comparisons rewritten as reference
			// comparisons; other types except nullables and strings may have a Nothing comparison
			// folded to a literal.
			if (current._isReferenceType)
			{
				if (!current._hasEqualityOperator)
				{
					Operator_Conversion.Convert_Reference_Comparison(ref line, expression, originalStatement, ref start, ref end);
				}
			}
			else if (!current._isNullable && !current._isString && Convert_Value_Type_Null_Comparison(ref line, ref start, ref end))
			{
				// The comparison was replaced by a literal, so the span no longer exists and
				// nothing else may run.
				return;
			}

			// AddressOf is added only when a member access follows, the type has known method
			// names, the expression has no '(' and non-blank text precedes it on the line.
			if (end < line.Length && line[end] == '.' && current._methodNames != null && current._methodNames.Count > 0 && !String_Helper.Contains_Char(expression, '(') && start > 0 && line.Substring(0, start).Trim().Length > 0)
			{
				string memberName = Identifier_Helper.Get_Identifier_At(line, end + 1);
				if (memberName.Length > 0)
				{
					int afterMember = end + 1 + memberName.Length;
					bool isMethodReference = false;
					if (afterMember == line.Length)
					{
						isMethodReference = true;
					}
					else if (Text_Helper.Next_Char(line, afterMember) != '(')
					{
						isMethodReference = true;
					}
					// A member not followed by '(' that names a known method is treated as a
					// method reference; e.g. "h = obj.Run" becomes "h = AddressOf obj.Run" and the
					// span moves right by the keyword length plus one.
					if (isMethodReference && current._methodNames.Contains(memberName) && !Text_Helper.Previous_Text_Is(line, start - 1, VB_Keywords.Address_Of, true, true, true))
					{
						line = line.Insert(start, VB_Keywords.Address_Of + " ");
						int insertedLength = VB_Keywords.Address_Of.Length + 1;
						start = start + insertedLength;
						end = end + insertedLength;
					}
				}
			}
		}
	}
	finally
	{
		if (isEnclosed)
		{
			start = start + 1;
			end = end - 1;
		}
	}
}

/// <summary>
/// Normalizes spacing around the expression, turns a single-argument index such as "s[i]" into
/// "s.Chars[i]" after the char conversion, and then converts string comparisons.
/// </summary>
private static void Convert_String_Reference(ref string line, string expression, ref int start, ref int end)
{
	line = Text_Helper.Replace_Text(line, expression + " [", expression + "[", true, false, true);
	line = Text_Helper.Replace_Text(line, expression + "+", expression + " +", true, false, true);
	if (end < line.Length && Text_Helper.Next_Text_Is(line, end, '[', true))
	{
		int openBracket = end;
		// An index that starts with a quote is left as it is.
		if (line[openBracket + 1] != '"')
		{
			int closeBracket = Bracket_Helper.Find_Closing_Bracket(line, openBracket);
			if (closeBracket > -1)
			{
				int charEnd = closeBracket + 1;
				int originalStart = start;
				Operator_Conversion.Convert_Char_Reference(ref line, line.Substring(start, 1 + closeBracket - start), ref start, ref charEnd);
				// If the char conversion moved start, end moves by the same amount so it still
				// points at '['.
				if (originalStart != start)
				{
					end = end + (start - originalStart);
				}
				openBracket = end;
				string index = Bracket_Helper.Get_Contents(line, openBracket);
				// Indexes with more than one comma-separated argument keep the plain bracket.
				if (index.Length > 0 && Text_Helper.Split_At(index, ',', false).Length == 1)
				{
					line = String_Helper.Replace_Char_At(line, openBracket, ".Chars[");
				}
			}
		}
	}
	Operator_Conversion.Convert_String_Comparison(ref line, expression, ref start, ref end);
}

/// <summary>
/// Rewrites the first == or != found on either side of the expression into an Equals call, e.g. "x
/// != 5" becomes "Not x.Equals(5)" and "5 == x" becomes "x.Equals(5)".
/// </summary>
private static void Convert_Nullable_Comparison(ref string line, string expression, ref int start, ref int end)
{
	Convert_Simple_Member_Type.Check_Nullable_Reference(line, start, end);
	if (end < line.Length && Text_Helper.Next_Text_Is(line, end, "!=", true, true, true))
	{
		int operatorIndex = String_Helper.Index_Of(line, "!=", end);
		string operand = Type_Name_Helper.Get_Following_Operand(line, operatorIndex + 1, Operand_Options.None);
		int operandIndex = String_Helper.Index_Of(line, operand, operatorIndex + 1);
		line = String_Helper.Replace_Range(line, start, operandIndex + operand.Length - start, "Not " + expression + ".Equals(" + operand.Trim() + ")");
		// Only the != forms move start and end, to step over the inserted "Not ".
		start = start + "Not ".Length;
		end = start + expression.Length;
		return;
	}
	if (end < line.Length && Text_Helper.Next_Text_Is(line, end, "==", true, true, true))
	{
		int operatorIndex = String_Helper.Index_Of(line, "==", end);
		string operand = Type_Name_Helper.Get_Following_Operand(line, operatorIndex + 1, Operand_Options.None);
		int operandIndex = String_Helper.Index_Of(line, operand, operatorIndex + 1);
		line = String_Helper.Replace_Range(line, start, operandIndex + operand.Length - start, expression + ".Equals(" + operand.Trim() + ")");
		return;
	}
	if (Text_Helper.Previous_Text_Is(line, start - 1, "!=", true, true, true))
	{
		int operatorIndex = String_Helper.Last_Index_Of(line, "!=", start);
		string operand = Type_Name_Helper.Get_Preceding_Operand(line, operatorIndex, Operand_Options.None);
		if (operand.Length > 0)
		{
			int operandIndex = String_Helper.Last_Index_Of(line, operand, operatorIndex);
			line = String_Helper.Replace_Range(line, operandIndex, end - operandIndex, "Not " + expression + ".Equals(" + operand.Trim() + ")");
			start = Text_Helper.Index_Of_Word(line, expression, operandIndex, true);
			end = start + expression.Length;
			return;
		}
	}
	if (Text_Helper.Previous_Text_Is(line, start - 1, "==", true, true, true))
	{
		int operatorIndex = String_Helper.Last_Index_Of(line, "==", start);
		string operand = Type_Name_Helper.Get_Preceding_Operand(line, operatorIndex, Operand_Options.None);
		if (operand.Length > 0)
		{
			int operandIndex = String_Helper.Last_Index_Of(line, operand, operatorIndex);
			line = String_Helper.Replace_Range(line, operandIndex, end - operandIndex, expression + ".Equals(" + operand.Trim() + ")");
			return;
		}
	}
}

/// <summary>
/// With the delegate on the left of += or -=, the whole line is rebuilt as an assignment from
/// System.Delegate.Combine or Remove, keeping its indentation. With the delegate on the right, the
/// line becomes AddHandler or RemoveHandler with the event and the handler text. Lines with neither
/// operator are left unchanged.
/// </summary>
private static void Convert_Delegate_Assignment(ref string line, string expression, string typeName, string genericArguments, Statement_Converter.Handler_Info handlerInfo, ref int start, ref int end)
{
	// Quick exit when the line has no += or -= at all.
	if (Text_Helper.Index_Of_Text(line, "+=", 0, false, true) == -1 && Text_Helper.Index_Of_Text(line, "-=", 0, false, true) == -1)
	{
		return;
	}
	bool isCombine = Text_Helper.Next_Text_Is(line, end, "+=", true, true, true);
	bool isRemove = !isCombine && Text_Helper.Next_Text_Is(line, end, "-=", true, true, true);
	if (isCombine || isRemove)
	{
		int equalsIndex = line.IndexOf('=', end);
		string value = line.Substring(equalsIndex + 1).TrimStart();
		string delegateMethod;
		if (isCombine)
		{
			delegateMethod = "Combine";
		}
		else
		{
			delegateMethod = "Remove";
		}
		// e.g. "d += h" with type T becomes "d = DirectCast(System.Delegate.Combine(d,
		// DirectCast(h, T)), T)".
		line = Text_Helper.Get_Indentation(line) + expression + " = DirectCast(System.Delegate." + delegateMethod + "(" + expression + ", DirectCast(" + value + ", " + typeName + genericArguments + ")), " + typeName + genericArguments + ")";
		if (handlerInfo._context.Length > 0)
		{
			handlerInfo._combinedDelegateName = expression;
		}
		return;
	}

	bool isAddHandler = false;
	bool isRemoveHandler = false;
	int operatorIndex = -1;
	// A preceding "CType(" after the operator still counts as the handler side.
	if (Text_Helper.Previous_Text_Is(line, start - 1, "+=", true, true, true) || Text_Helper.Previous_Text_Is(line, start - 1, "+= CType(", true, true, true))
	{
		isAddHandler = true;
		operatorIndex = String_Helper.Last_Index_Of(line, "+=", start);
	}
	else if (Text_Helper.Previous_Text_Is(line, start - 1, "-=", true, true, true) || Text_Helper.Previous_Text_Is(line, start - 1, "-= CType(", true, true, true))
	{
		isRemoveHandler = true;
		operatorIndex = String_Helper.Last_Index_Of(line, "-=", start);
	}
	if (!isAddHandler && !isRemoveHandler)
	{
		return;
	}
	string eventName = Type_Name_Helper.Get_Preceding_Operand(line, operatorIndex, Operand_Options.None).Trim();
	if (eventName.Length == 0)
	{
		return;
	}
	int eventIndex = String_Helper.Last_Index_Of(line, eventName, operatorIndex);
	// Everything after the operator, trimmed, becomes the handler argument.
	string handler = line.Substring(operatorIndex + 2).Trim();
	if (isAddHandler)
	{
		line = line.Substring(0, eventIndex) + VB_Keywords.Add_Handler + " " + eventName + ", " + handler;
		if (handlerInfo._context.Length > 0)
		{
			handlerInfo._addedHandlerEvent = eventName;
		}
	}
	else if (isRemoveHandler)
	{
		line = line.Substring(0, eventIndex) + VB_Keywords.Remove_Handler + " " + eventName + ", " + handler;
	}
	// Line text before the span was replaced, so the span is found again by searching for the
	// expression as a word from the start of the line.
	start = Text_Helper.Index_Of_Word(line, expression, 0, true);
	end = start + expression.Length;
}

/// <summary>
/// Wraps the expression in DirectCast to Object before a one-argument Equals call or a call to one
/// of the listed object methods, moving start and end by the length of "DirectCast(".
/// </summary>
private static void Convert_Interface_Reference(ref string line, string expression, ref int start, ref int end)
{
	if (end < line.Length && Text_Helper.Next_Text_Is(line, end, ".Equals(", false, true, true))
	{
		// Skipped when the character before the expression is ')'.
		if (line[start - 1] == ')')
		{
			return;
		}
		int openParen = line.IndexOf('(', end);
		if (Bracket_Helper.Get_Parenthesized_Contents(line, openParen).Length > 0 && Text_Helper.Split_At(Bracket_Helper.Get_Parenthesized_Contents(line, openParen), ',', false).Length == 1)
		{
			line = String_Helper.Replace_Range(line, start, expression.Length, "DirectCast(" + expression + ", Object)");
			start = start + "DirectCast(".Length;
			end = end + "DirectCast(".Length;
			return;
		}
	}
	else
	{
		// Every listed name is tested; after a rewrite end still marks the end of the expression,
		// so the remaining names are tested at the same place.
		foreach (string methodName in _objectMethodNames)
		{
			if (end < line.Length && Text_Helper.Next_Text_Is(line, end, "." + methodName + "()", false, true, true))
			{
				line = String_Helper.Replace_Range(line, start, expression.Length + ".".Length + methodName.Length + "()".Length, "DirectCast(" + expression + ", Object)." + methodName + "()");
				start = start + "DirectCast(".Length;
				end = end + "DirectCast(".Length;
			}
		}
	}
}

/// <summary>
/// Replaces a '+' or '+=' beside the expression with a marker when the operand on its other side is
/// a string expression, padding the operator with spaces first. Spaces inserted after the
/// expression leave the span unchanged; those before it shift start and end.
/// </summary>
private static void Mark_String_Concatenation(ref string line, ref int start, ref int end)
{
	if (line.IndexOf('+') == -1)
	{
		return;
	}
	if (Text_Helper.Next_Char(line, end) == '+')
	{
		int plusIndex = line.IndexOf('+', start);
		if (line[plusIndex - 1] != ' ')
		{
			line = line.Insert(plusIndex, " ");
			plusIndex++;
		}
		int operatorEnd;
		bool isCompoundAssignment;
		// For '+=' the following operand is read after the '='.
		if (Text_Helper.Next_Text_Is(line, end, "+=", true, true, true))
		{
			operatorEnd = line.IndexOf('=', end);
			isCompoundAssignment = true;
		}
		else
		{
			if (plusIndex + 1 < line.Length && line[plusIndex + 1] != ' ')
			{
				line = line.Insert(plusIndex + 1, " ");
			}
			// This takes the first '+' searched from end.
			operatorEnd = line.IndexOf('+', end);
			isCompoundAssignment = false;
		}
		if (Convert_Simple_Member_Type.Is_String_Expression(Type_Name_Helper.Get_Following_Operand(line, operatorEnd, Operand_Options.None).Trim()))
		{
			if (isCompoundAssignment)
			{
				int assignmentIndex = String_Helper.Index_Of(line, "+=", end);
				line = String_Helper.Replace_Range(line, assignmentIndex, "+=".Length, TempAdditionEqualsMarker);
			}
			else
			{
				int additionIndex = line.IndexOf('+', end);
				line = String_Helper.Replace_Range(line, additionIndex, 1, TempAdditionMarker);
			}
		}
	}
	// e.g. "\"a\"+x" with start 4: spaces make it "\"a\" + x" with start 6, then the '+' is
	// replaced and start and end grow by the marker length minus one.
	if (start > 0 && Text_Helper.Previous_Char(line, start - 1) == '+')
	{
		int plusIndex = line.LastIndexOf('+', start);
		if (Convert_Simple_Member_Type.Is_String_Expression(Type_Name_Helper.Get_Preceding_Operand(line, plusIndex, Operand_Options.None).Trim()))
		{
			if (plusIndex > 0 && line[plusIndex - 1] != ' ')
			{
				line = line.Insert(plusIndex, " ");
				plusIndex++;
				start = start + 1;
				end = end + 1;
			}
			if (plusIndex + 1 < line.Length && line[plusIndex + 1] != ' ')
			{
				line = line.Insert(plusIndex + 1, " ");
				start = start + 1;
				end = end + 1;
			}
			line = String_Helper.Replace_Range(line, plusIndex, 1, TempAdditionMarker);
			start = start + TempAdditionMarker.Length - 1;
			end = end + TempAdditionMarker.Length - 1;
		}
	}
}

/// <summary>
/// Exits early unless == or != appears; otherwise hands the "Is", "==" and "!=" forms in turn to
/// the operator converter with Equals as the method.
/// </summary>
private static void Convert_Equality_Comparison(ref string line, string expression, string originalStatement, ref int start, ref int end)
{
	if (String_Helper.Index_Of(line, "==") == -1 && String_Helper.Index_Of(line, "!=") == -1)
	{
		return;
	}
	Operator_Conversion.Convert_Comparison_Operator(ref line, expression, "Is", "", "Equals", originalStatement, ref start, ref end);
	Operator_Conversion.Convert_Comparison_Operator(ref line, expression, "==", "", "Equals", originalStatement, ref start, ref end);
	Operator_Conversion.Convert_Comparison_Operator(ref line, expression, "!=", "", "Equals", originalStatement, ref start, ref end);
}

/// <summary>
/// Mirrors Mark_String_Concatenation but appends ".ToString()" after the expression instead of
/// marking the operator; end is not moved, so the span excludes the added call.
/// </summary>
private static void Add_ToString_For_Concatenation(ref string line, ref int start, ref int end)
{
	if (line.IndexOf('+') == -1)
	{
		return;
	}
	if (end < line.Length && Text_Helper.Next_Char(line, end) == '+')
	{
		int plusIndex = line.IndexOf('+', start);
		if (line[plusIndex - 1] != ' ')
		{
			line = line.Insert(plusIndex, " ");
			plusIndex++;
		}
		int operatorEnd;
		if (Text_Helper.Next_Text_Is(line, end, "+=", true, true, true))
		{
			operatorEnd = line.IndexOf('=', end);
		}
		else
		{
			if (plusIndex + 1 < line.Length && line[plusIndex + 1] != ' ')
			{
				line = line.Insert(plusIndex + 1, " ");
			}
			operatorEnd = line.IndexOf('+', end);
		}
		if (Convert_Simple_Member_Type.Is_String_Expression(Type_Name_Helper.Get_Following_Operand(line, operatorEnd, Operand_Options.None).Trim()))
		{
			line = line.Insert(end, ".ToString()");
		}
	}
	if (start > 0 && Text_Helper.Previous_Char(line, start - 1) == '+')
	{
		// Skipped when a member access already follows the expression.
		if (end == line.Length || Text_Helper.Next_Char(line, end) != '.')
		{
			int plusIndex = line.LastIndexOf('+', start);
			if (Convert_Simple_Member_Type.Is_String_Expression(Type_Name_Helper.Get_Preceding_Operand(line, plusIndex, Operand_Options.None).Trim()))
			{
				if (plusIndex > 0 && line[plusIndex - 1] != ' ')
				{
					line = line.Insert(plusIndex, " ");
					plusIndex++;
					start = start + 1;
					end = end + 1;
				}
				if (plusIndex + 1 < line.Length && line[plusIndex + 1] != ' ')
				{
					line = line.Insert(plusIndex + 1, " ");
					start = start + 1;
					end = end + 1;
				}
				if (end == line.Length)
				{
					line = line + ".ToString()";
					return;
				}
				line = line.Insert(end, ".ToString()");
			}
		}
	}
}

/// <summary>
/// Folds a comparison of a value-type expression with Nothing into a literal and records a
/// conversion note; true tells the caller the span is gone. e.g. "If x == Nothing Then" with start
/// 3 becomes "If False Then".
/// </summary>
private static bool Convert_Value_Type_Null_Comparison(ref string line, ref int start, ref int end)
{
	if (end < line.Length)
	{
		string remainder = line.Substring(end).TrimStart();
		// Matches only a single space between the operator and Nothing.
		if (String_Helper.Starts_With(remainder, "== Nothing"))
		{
			int comparisonEnd = String_Helper.Index_Of(line, "Nothing", end) + "Nothing".Length;
			line = String_Helper.Replace_Range(line, start, comparisonEnd - start, "False");
			Conversion_Notes.Add(Note_Type.ValueTypeComparedWithNull);
			return true;
		}
		if (String_Helper.Starts_With(remainder, "!= Nothing"))
		{
			int comparisonEnd = String_Helper.Index_Of(line, "Nothing", end) + "Nothing".Length;
			line = String_Helper.Replace_Range(line, start, comparisonEnd - start, "True");
			Conversion_Notes.Add(Note_Type.ValueTypeComparedWithNull);
			return true;
		}
	}
	return false;
}

/// <summary>
/// Object methods that Convert_Interface_Reference looks for as "." plus the name plus "()" after
/// an interface-typed expression.
/// </summary>
private static readonly List<string> _objectMethodNames = new List<string>() { "GetType", "GetHashCode", "ToString", "MemberwiseClone" };
}
