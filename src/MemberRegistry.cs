using System.Collections.Generic;
using _g1885;

/// <summary>
/// The members the symbol passes (CodeDetails, g405) find in the code being converted, written
/// from CodeDetails' calls and the readable twin DeclarationStore (ProcessMethodHeader, AddEvent,
/// AddHandlerStatement, AddDelegate, AddGenericType, AddGenericMember). What the main version's
/// symbol table _g2191 keeps is registered there (variables through _g2206; types, interface
/// definitions, methods, properties, events, delegates and operator == through its Register*
/// members), so its lookups (_g172/_g175/_g176, _g1262, _g2192, _g2197, _g2244...) see the code's
/// declarations. The fuller records the passes make (method signatures and modifiers, the
/// current method's yield, handler wire-ups, enum members, members inherited from declared base
/// classes) are kept here.
/// </summary>
internal static partial class MemberRegistry
{
    /// <summary>Methods and properties by the scope (qualified type name) that declares or inherits them.</summary>
    private static readonly Dictionary<string, List<MethodDetails>> methodsByScope = new Dictionary<string, List<MethodDetails>>();
    /// <summary>Every method and property by its name.</summary>
    private static readonly Dictionary<string, List<MethodDetails>> methodsByName = new Dictionary<string, List<MethodDetails>>();
    private static readonly Dictionary<string, List<EventDetails>> eventsByScope = new Dictionary<string, List<EventDetails>>();
    /// <summary>Handler wire-ups by scope plus "." plus event name.</summary>
    private static readonly Dictionary<string, List<HandlerDetails>> handlersByEvent = new Dictionary<string, List<HandlerDetails>>();
    private static readonly Dictionary<string, List<string>> enumMembersByEnum = new Dictionary<string, List<string>>();
    /// <summary>
    /// The interface definitions of the code (registered in _g2191, which answers the lookups), by
    /// short name, so the Types pass can add the members it reads to them.
    /// </summary>
    private static readonly Dictionary<string, List<_g1817>> userInterfaces = new Dictionary<string, List<_g1817>>();
    /// <summary>Types (qualified names) that declare an operator ==.</summary>
    private static readonly HashSet<string> classesWithEqualityOperator = new HashSet<string>();
    /// <summary>The declared base types (full names) of each scope, found by the UserBaseClassMembers pass.</summary>
    private static readonly Dictionary<string, List<string>> userBasesByScope = new Dictionary<string, List<string>>();

    // ---------------------------------------------------------------- variables

    /// <summary>
    /// Registers a variable in the symbol table (_g2191._g2206, in its order): name, field,
    /// implicit (Me, MyBase), local, containing type, type name, block depth, static, constant,
    /// type arguments, array suffix, parameter, new name ("" when none is decided), event,
    /// read-only, by reference.
    /// </summary>
    public static void AddVariable(string name, bool isField, bool isImplicit, bool isLocal, string containingType, string typeName, int depth, bool isStatic, bool isConstant, string typeArguments, string arraySuffix, bool isParameter, string newName, bool isEvent, bool isReadOnly, bool isByRef)
    {
        _g2191._g2206(name, isField, isImplicit, isLocal, containingType, typeName, depth, isStatic, isConstant, typeArguments, arraySuffix, isParameter, newName, isEvent, isReadOnly, isByRef);
    }

    // ---------------------------------------------------------------- enums

    public static void AddEnumMember(string memberName, string enumFullName)
    {
        if (memberName.Length == 0)
        {
            return;
        }
        List<string> members;
        if (!enumMembersByEnum.TryGetValue(enumFullName, out members))
        {
            members = new List<string>();
            enumMembersByEnum.Add(enumFullName, members);
        }
        if (!members.Contains(memberName))
        {
            members.Add(memberName);
        }
    }

    /// <summary>The members of the enum (full name, or a name that matches one by qualification).</summary>
    public static List<string> GetEnumMembers(string enumName)
    {
        List<string> members;
        if (enumMembersByEnum.TryGetValue(enumName, out members))
        {
            return members;
        }
        foreach (KeyValuePair<string, List<string>> entry in enumMembersByEnum)
        {
            if (NameLookup.Matches(enumName, entry.Key))
            {
                return entry.Value;
            }
        }
        return new List<string>();
    }

    public static bool IsEnumMember(string enumName, string memberName)
    {
        return GetEnumMembers(enumName).Contains(memberName);
    }

    // ---------------------------------------------------------------- user interfaces

    /// <summary>
    /// Registers a declared interface (Types pass): in the type registry with the interface kind,
    /// and as an interface definition with its base interfaces, for the interface member lookups.
    /// </summary>
    public static void AddInterface(string line, string interfaceName, string interfaceFullName, bool hasTypeParameters, Stack<TypeBlock> typeBlocks, List<string> typeParameters)
    {
        bool isPartial = StringFunctions.IndexOfOutsideStrings(line, Keywords.CSPartial + " ", 0, false, true) > -1;
        string access = Declarations.GetAccessModifier(line);
        int arity = typeParameters == null ? 0 : typeParameters.Count;
        TypeDetails details = TypeRegistry.FindByFullName(interfaceFullName);
        if (details != null && details.Arity == arity)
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
            TypeRegistry.Add(interfaceName, new TypeDetails(interfaceName, interfaceFullName, TypeKind.InterfaceType, isPartial, access, false, typeParameters));
        }
        bool isPublic = access == Keywords.CSPublic || (typeBlocks.Count == 0 && access.Length == 0);
        ScopeIndex.AddType(interfaceFullName, isPublic);
        FileTypes.Add(TypeContext.FileName, interfaceName);

        // The base list: "interface I<T> : IList<T>, IDisposable". A base whose type arguments are
        // exactly the interface's own parameters keeps its arity but no argument text.
        string ownParameters = arity > 0 ? string.Join(", ", typeParameters) : "";
        List<_g1814> baseTypes = new List<_g1814>();
        string baseName, baseTypeArgumentText;
        List<BaseTypeInfo> baseInterfaces;
        List<string> baseTypeArguments, implementedTypes;
        Declarations.ParseInheritance(line, TypeKind.InterfaceType, out baseName, out baseInterfaces, out baseTypeArgumentText, out baseTypeArguments, out implementedTypes);
        if (baseInterfaces != null)
        {
            foreach (BaseTypeInfo baseInterface in baseInterfaces)
            {
                string contents = BracketContents(baseInterface.TypeArguments);
                string typeArguments = hasTypeParameters && contents == ownParameters ? "" : contents;
                baseTypes.Add(new _g1814(baseInterface.Name, typeArguments, baseInterface.TypeArgumentCount));
            }
        }

        List<_g1817> definitions;
        if (!userInterfaces.TryGetValue(interfaceName, out definitions))
        {
            definitions = new List<_g1817>();
            userInterfaces.Add(interfaceName, definitions);
        }
        foreach (_g1817 existing in definitions)
        {
            if (existing._g216 == interfaceFullName && existing.Copyright_LorriVik_g215 == arity)
            {
                // Another part of a partial interface adds its bases to the first part.
                foreach (_g1814 baseType in baseTypes)
                {
                    existing._g1818.Add(baseType);
                }
                _g2191.RegisterTypeDefinition(existing);
                return;
            }
        }
        _g1817 created = new _g1817(interfaceName, interfaceFullName, baseTypes, arity);
        definitions.Add(created);
        _g2191.RegisterTypeDefinition(created);
    }

    /// <summary>Records an event of a declared interface (Types pass).</summary>
    public static void AddInterfaceEvent(string line, string interfaceFullName, int typeParameterCount)
    {
        _g1817 definition = FindInterface(interfaceFullName, typeParameterCount);
        if (definition == null)
        {
            return;
        }
        string eventName, eventType;
        Declarations.ParseEvent(line, out eventName, out eventType);
        if (eventName.Length > 0)
        {
            definition._g1821(eventName);
        }
    }

    /// <summary>
    /// Records a method, property or indexer of a declared interface with its signature (Types
    /// pass): parameter types that are the interface's type parameters are keyed by position
    /// ("T0"), as the assembly loaders key theirs.
    /// </summary>
    public static void AddInterfaceMember(ref string line, string interfaceFullName, List<string> interfaceTypeParameters)
    {
        _g1817 definition = FindInterface(interfaceFullName, interfaceTypeParameters.Count);
        if (definition == null)
        {
            return;
        }
        AttributeText.Remove(ref line);
        string declaration = line;
        bool isIndexer = ProjectConversionHelpers.StatementHasIndexer(declaration) || StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSThis + "[", 0, true, true) > -1;
        int braceIndex = StringFunctions.IndexOfOutsideStrings(declaration, '{', 0);
        bool isProperty = braceIndex > -1 || (StringFunctions.IndexOfOutsideStrings(declaration, '(', 0) == -1 && !isIndexer);
        bool canRead = true;
        bool canWrite = true;
        if (braceIndex > -1)
        {
            string accessors = StringExtensions.TrimAndRemoveSpaces(declaration.Substring(braceIndex));
            canRead = accessors.Contains(Keywords.CSGet);
            canWrite = accessors.Contains(Keywords.CSSet) || accessors.Contains("init");
            declaration = declaration.Substring(0, braceIndex).TrimEnd();
        }
        string returnType = ReturnTypeOf(declaration, isIndexer);
        string returnKey = TypeKey(returnType, interfaceTypeParameters, null);
        if (isIndexer)
        {
            // Indexers are kept as the "get_Item" accessor with the index parameters.
            ParameterListInfo indexParameters = ParseParameters(IndexerParameterText(declaration), interfaceTypeParameters, null);
            definition._g1822("get_Item", indexParameters.Count, indexParameters.Keys, returnKey, indexParameters.Parameters, false, canRead, canWrite, "");
            return;
        }
        string name = ProjectConversionHelpers.GetMethodName(declaration);
        if (name.Length == 0)
        {
            return;
        }
        if (isProperty)
        {
            definition._g1822(name, 0, null, returnKey, null, true, canRead, canWrite, "");
            return;
        }
        List<string> methodTypeParameters = GenericTypeArguments.GetMethodTypeParameters(declaration);
        ParameterListInfo parameters = ParseParameters(ProjectConversionHelpers.GetParameterList(declaration), interfaceTypeParameters, methodTypeParameters);
        definition._g1822(name, parameters.Count, parameters.Keys, TypeKey(returnType, interfaceTypeParameters, methodTypeParameters), parameters.Parameters, false, false, false, "");
    }

    /// <summary>The interface definitions of the code being converted, by short name.</summary>
    public static Dictionary<string, List<_g1817>> UserInterfaces { get { return userInterfaces; } }

    /// <summary>True when a declared interface of this name and arity exists (_g2191._g172).</summary>
    public static bool IsInterface(string typeName, int arity)
    {
        return _g2191._g172(typeName, arity);
    }

    private static _g1817 FindInterface(string interfaceFullName, int arity)
    {
        List<_g1817> definitions;
        if (userInterfaces.TryGetValue(CharacterExtensionMethods.LastIdentifier(interfaceFullName), out definitions))
        {
            foreach (_g1817 definition in definitions)
            {
                if (definition._g216 == interfaceFullName && definition.Copyright_LorriVik_g215 == arity)
                {
                    return definition;
                }
            }
        }
        return null;
    }

    // ---------------------------------------------------------------- methods and properties

    /// <summary>
    /// Records a method, constructor, property or indexer header (Members pass) under the scope
    /// that declares it; an extension method is filed under the type it extends. The method
    /// becomes the current method, so the pass can mark it when its body yields. A method named
    /// InitializeComponent turns on the recording of handler wire-ups for its body. An operator ==
    /// only marks its type.
    /// </summary>
    public static void AddMethod(ref string line, bool inInterface, string interfaceName, List<string> lines, int lineIndex, StatementKind kind, Stack<TypeBlock> typeBlocks, ref bool checkAddHandlers, ref MethodDetails currentMethod)
    {
        string trimmed = line.Trim();
        if (kind == StatementKind.MethodHeader && StringExtensions.EndsWithExact(trimmed, "InitializeComponent()"))
        {
            checkAddHandlers = true;
        }
        AttributeText.Remove(ref line);
        if (ProjectConversionHelpers.StatementIsOperatorDeclaration(line))
        {
            // Operators are not recorded as methods; an operator == tells that values of the type
            // are compared with "=" rather than "Is".
            if (StringFunctions.IndexOfOutsideStrings(line, Keywords.CSOperator + " ==", 0, false, true) > -1 && typeBlocks.Count > 0)
            {
                classesWithEqualityOperator.Add(TypeContext.ScopeName);
                _g2191.RegisterEqualityOperator(TypeContext.ScopeName);
            }
            return;
        }
        bool isIndexer = ProjectConversionHelpers.StatementHasIndexer(line) || StringFunctions.IndexOfOutsideStrings(line, Keywords.CSThis + "[", 0, true, true) > -1;
        string declaration = line;
        int arrowIndex = StringFunctions.IndexOfOutsideStrings(declaration, "=>", 0, true, true);
        if (arrowIndex > -1)
        {
            declaration = declaration.Substring(0, arrowIndex).TrimEnd();
        }
        int braceIndex = StringFunctions.IndexOfOutsideStrings(declaration, '{', 0);
        if (braceIndex > -1)
        {
            declaration = declaration.Substring(0, braceIndex).TrimEnd();
        }
        // An explicit interface implementation ("void IDisposable.Dispose()") is reached only
        // through the interface, so it is not recorded as private.
        bool isQualified = false;
        string name = isIndexer ? "Item" : ProjectConversionHelpers.GetMethodName(declaration, out isQualified);
        if (name.Length == 0)
        {
            return;
        }
        bool isProperty = isIndexer || StringFunctions.IndexOfOutsideStrings(declaration, '(', 0) == -1;
        bool isStatic = StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSStatic, 0, false, true) > -1;
        List<string> methodTypeParameters = isProperty ? null : GenericTypeArguments.GetMethodTypeParameters(declaration);
        string parameterText = isIndexer ? IndexerParameterText(declaration) : isProperty ? "" : ProjectConversionHelpers.GetParameterList(declaration);
        TypeDetails currentType = TypeRegistry.CurrentType;
        ParameterListInfo parameters = ParseParameters(parameterText, currentType != null ? currentType.TypeParameters : null, methodTypeParameters);
        // An extension method is a static method whose first parameter is marked "this".
        bool isExtension = isStatic && parameterText.Length > 0 && StringFunctions.StartsWithWord(parameterText.TrimStart(), Keywords.CSThis, false, true);
        bool isPrivate = !inInterface && !isQualified && ProjectConversionHelpers.AccessModifierIsPrivateOrMissing(declaration);
        bool isProtected = !isPrivate && StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSProtected, 0, false, true) > -1 && StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSInternal, 0, false, true) == -1;
        bool isConstructor = !isProperty && name == TypeContext.CurrentTypeName() && !inInterface;
        string returnType = isConstructor ? "" : ReturnTypeOf(declaration, isIndexer);

        MethodDetails method = new MethodDetails(name);
        method.OwnerScope = TypeContext.ScopeName;
        method.OwnerType = inInterface ? interfaceName : TypeContext.CurrentTypeName();
        method.ReturnType = returnType;
        method.IsFunction = returnType.Length > 0 && returnType != Keywords.CSVoid;
        method.IsProperty = isProperty;
        method.IsIndexer = isIndexer;
        method.IsConstructor = isConstructor;
        method.IsShared = isStatic && !isExtension;
        method.IsExtension = isExtension;
        method.IsPrivate = isPrivate;
        method.IsProtected = isProtected;
        method.IsAbstract = kind == StatementKind.AbstractMethodHeader || Declarations.IsAbstract(declaration) || inInterface;
        method.IsOverride = StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSOverride, 0, false, true) > -1;
        method.IsVirtual = StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSVirtual, 0, false, true) > -1;
        method.IsInterfaceMember = inInterface;
        method.ParameterCount = parameters.Count;
        method.MinParameterCount = parameters.MinCount;
        method.ParameterTypes = parameters.Keys;
        method.Parameters = parameters.Parameters;
        method.HasParamArray = parameters.HasParamArray;
        if (isProperty && braceIndex > -1)
        {
            string accessors = StringExtensions.TrimAndRemoveSpaces(line.Substring(StringFunctions.IndexOfOutsideStrings(line, '{', 0)));
            method.CanRead = accessors.Contains(Keywords.CSGet);
            method.CanWrite = accessors.Contains(Keywords.CSSet) || accessors.Contains("init");
        }
        else if (isProperty && arrowIndex > -1)
        {
            method.CanRead = true;
            method.CanWrite = false;
        }
        else if (isProperty)
        {
            bool hasGetter, hasSetter;
            ScanAccessors(lines, lineIndex, out hasGetter, out hasSetter);
            method.CanRead = hasGetter;
            method.CanWrite = hasSetter;
        }
        string scope = TypeContext.ScopeName;
        if (isExtension)
        {
            // Filed as an instance member of the type it extends, so calls on values of that
            // type find it.
            method.ExtendedType = parameters.FirstType;
            scope = TypeNames.GetTypeKey(parameters.FirstType);
        }
        AddToScope(methodsByScope, scope, method);
        AddToScope(methodsByName, name, method);
        if (isProperty)
        {
            _g2191.RegisterProperty(TypeContext.ScopeName, isIndexer ? Keywords.CSThis : name);
        }
        else
        {
            _g2191.RegisterMethod(TypeContext.ScopeName, name, parameters.Count);
        }
        currentMethod = method;
    }

    /// <summary>Records an automatic property ("int X { get; set; }", Members pass).</summary>
    public static void AddProperty(ref string line, List<string> lines, int lineIndex)
    {
        AttributeText.Remove(ref line);
        string declaration = line;
        int braceIndex = StringFunctions.IndexOfOutsideStrings(declaration, '{', 0);
        string accessors = braceIndex > -1 ? declaration.Substring(braceIndex) : "";
        if (braceIndex > -1)
        {
            declaration = declaration.Substring(0, braceIndex).TrimEnd();
        }
        string name = ProjectConversionHelpers.GetMethodName(declaration);
        if (name.Length == 0)
        {
            return;
        }
        bool isReadOnly, isWriteOnly;
        ProjectConversionHelpers.GetShortHandPropertyAccess(accessors.Length > 0 ? accessors : line, out isReadOnly, out isWriteOnly);
        bool isQualified;
        ProjectConversionHelpers.GetMethodName(declaration, out isQualified);
        bool isPrivate = !isQualified && ProjectConversionHelpers.AccessModifierIsPrivateOrMissing(declaration);
        MethodDetails property = new MethodDetails(name);
        property.OwnerScope = TypeContext.ScopeName;
        property.OwnerType = TypeContext.CurrentTypeName();
        property.ReturnType = ReturnTypeOf(declaration, false);
        property.IsFunction = true;
        property.IsProperty = true;
        property.IsAutomatic = true;
        property.CanRead = !isWriteOnly;
        property.CanWrite = !isReadOnly || StringExtensions.TrimAndRemoveSpaces(accessors).Contains("init;");
        property.IsShared = StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSStatic, 0, false, true) > -1;
        property.IsPrivate = isPrivate;
        property.IsProtected = !isPrivate && StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSProtected, 0, false, true) > -1 && StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSInternal, 0, false, true) == -1;
        property.IsAbstract = Declarations.IsAbstract(declaration);
        property.IsOverride = StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSOverride, 0, false, true) > -1;
        property.IsVirtual = StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSVirtual, 0, false, true) > -1;
        property.Parameters = new List<_g1792>();
        property.ParameterTypes = new List<string>();
        AddToScope(methodsByScope, TypeContext.ScopeName, property);
        AddToScope(methodsByName, name, property);
        _g2191.RegisterProperty(TypeContext.ScopeName, name);
    }

    /// <summary>True when a method or property of this name is declared in the code (any type).</summary>
    public static bool IsMethod(string name)
    {
        return methodsByName.ContainsKey(name);
    }

    /// <summary>True when a non-property method of this name is declared in the code.</summary>
    public static bool IsMethodNotProperty(string name)
    {
        List<MethodDetails> methods;
        if (methodsByName.TryGetValue(name, out methods))
        {
            foreach (MethodDetails method in methods)
            {
                if (!method.IsProperty)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool IsProperty(string name)
    {
        List<MethodDetails> methods;
        if (methodsByName.TryGetValue(name, out methods))
        {
            foreach (MethodDetails method in methods)
            {
                if (method.IsProperty)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>The methods and properties of the scope, its own and those inherited from declared bases.</summary>
    public static List<MethodDetails> GetMethods(string scopeName)
    {
        List<MethodDetails> methods;
        if (methodsByScope.TryGetValue(scopeName, out methods))
        {
            return methods;
        }
        return new List<MethodDetails>();
    }

    /// <summary>The methods of this name in the scope (own and inherited).</summary>
    public static List<MethodDetails> FindMethods(string scopeName, string name)
    {
        List<MethodDetails> found = new List<MethodDetails>();
        foreach (MethodDetails method in GetMethods(scopeName))
        {
            if (method.Name == name)
            {
                found.Add(method);
            }
        }
        return found;
    }

    /// <summary>Every declared method or property of this name, in any type.</summary>
    public static List<MethodDetails> FindMethodsByName(string name)
    {
        List<MethodDetails> methods;
        if (methodsByName.TryGetValue(name, out methods))
        {
            return methods;
        }
        return new List<MethodDetails>();
    }

    /// <summary>True when the type (its qualified name) declares an operator ==.</summary>
    public static bool HasEqualityOperator(string scopeName)
    {
        return classesWithEqualityOperator.Contains(scopeName);
    }

    // ---------------------------------------------------------------- delegates

    /// <summary>
    /// Records a delegate type (Types pass): its full name, return type, parameter list and
    /// arity. Private delegates and nested ones that are not public are filed under the current
    /// scope, the others under their name.
    /// </summary>
    public static void AddDelegate(ref string line, string delegateName, Stack<TypeBlock> typeBlocks, Dictionary<string, List<DelegateInfo>> delegatesByScope, Dictionary<string, List<DelegateInfo>> delegatesByName)
    {
        AttributeText.Remove(ref line);
        int delegateIndex = StringFunctions.IndexOfOutsideStrings(line, Keywords.CSDelegate, 0, false, true);
        if (delegateIndex == -1)
        {
            return;
        }
        string afterKeyword = line.Substring(delegateIndex + Keywords.CSDelegate.Length);
        int nameIndex = StringFunctions.IndexOfOutsideStrings(afterKeyword, delegateName, 0, false, true);
        int parameterIndex = StringFunctions.IndexOfOutsideStrings(afterKeyword, '(', 0);
        // The name is the last word before the parameter list; the return type stands before it.
        while (nameIndex > -1 && parameterIndex > -1)
        {
            int nextIndex = StringFunctions.IndexOfOutsideStrings(afterKeyword, delegateName, nameIndex + delegateName.Length, false, true);
            if (nextIndex == -1 || nextIndex > parameterIndex)
            {
                break;
            }
            nameIndex = nextIndex;
        }
        string returnType = nameIndex > 0 ? afterKeyword.Substring(0, nameIndex).Trim() : "";
        int arity = 0;
        if (nameIndex > -1)
        {
            string afterName = afterKeyword.Substring(nameIndex + delegateName.Length).TrimStart();
            if (afterName.StartsWith("<", System.StringComparison.Ordinal))
            {
                int closeIndex = DelimiterHelper.FindClosingAngle(afterName, 0);
                if (closeIndex > -1)
                {
                    arity = GenericTypeArguments.CountTypeArguments(afterName.Substring(0, closeIndex + 1));
                }
            }
        }
        string parameters = ProjectConversionHelpers.GetParameterList(line);
        string scopeName = TypeContext.ScopeName;
        string fullName = scopeName.Length > 0 ? scopeName + "." + delegateName : delegateName;
        DelegateInfo info = new DelegateInfo(fullName, returnType, parameters, arity);
        _g2191.RegisterDelegate(fullName, arity, parameters, returnType);
        string access = Declarations.GetAccessModifier(line);
        if (access == Keywords.CSPrivate || (typeBlocks.Count > 0 && access != Keywords.CSPublic))
        {
            AddToScope(delegatesByScope, scopeName, info);
        }
        else
        {
            AddToScope(delegatesByName, delegateName, info);
        }
    }

    // ---------------------------------------------------------------- events and handlers

    /// <summary>
    /// Records an event (Members pass) under its scope. An event spelled like another member of
    /// its type, or like a declared delegate, or written "Name Name" (type and event the same),
    /// is marked for renaming, as VB does not allow the clash.
    /// </summary>
    public static void AddEvent(string line, string eventName, string eventType, string scopeName, bool isShared, bool isPublic, bool isPrivate)
    {
        bool isRenamed = StringFunctions.EndsWithWord(line.TrimEnd(';', ' '), eventName + " " + eventName, false, false) || FindMethods(scopeName, eventName).Count > 0 || CodeDetails.IsDelegate(eventName, 0);
        string delegateName, typeArguments;
        GenericTypeArguments.SplitTypeName(eventType, out delegateName, out typeArguments);
        EventDetails details = new EventDetails(eventName, eventType, scopeName, TypeContext.CurrentTypeName(), isShared, isPublic, isPrivate, isRenamed, typeArguments.Length > 0 ? GenericTypeArguments.CountTypeArguments(typeArguments) : 0);
        foreach (MethodDetails method in FindMethods(scopeName, eventName))
        {
            method.ConflictsWithEvent = true;
        }
        AddToScope(eventsByScope, scopeName, details);
        _g2191.RegisterEvent(scopeName, eventName, eventType);
        // An explicit implementation ("event EventHandler IFoo.Changed") stays out of the
        // Implements clauses the conversion adds.
        bool isQualified;
        string qualifier;
        ProjectConversionHelpers.GetMethodName(line.TrimEnd(';', ' '), out isQualified, out qualifier);
        if (isQualified && qualifier.Length > 0)
        {
            _g2191.RegisterExplicitEventImplementation(qualifier, eventName);
        }
    }

    public static List<EventDetails> GetEvents(string scopeName)
    {
        List<EventDetails> events;
        if (eventsByScope.TryGetValue(scopeName, out events))
        {
            return events;
        }
        return new List<EventDetails>();
    }

    /// <summary>The event of this name in the scope (own or inherited from a declared base), or null.</summary>
    public static EventDetails FindEvent(string scopeName, string eventName)
    {
        foreach (EventDetails details in GetEvents(scopeName))
        {
            if (details.Name == eventName)
            {
                return details;
            }
        }
        return null;
    }

    /// <summary>True when an event of this name is declared in any type of the code.</summary>
    public static bool IsEvent(string eventName)
    {
        foreach (List<EventDetails> events in eventsByScope.Values)
        {
            foreach (EventDetails details in events)
            {
                if (details.Name == eventName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Records a handler wire-up ("button1.Click += new EventHandler(button1_Click)") found in
    /// InitializeComponent (Members pass): the event, the object raising it (this, base or a
    /// field), the handler method, and, when the event is not declared in the type, the base
    /// class it comes from.
    /// </summary>
    public static void AddHandler(string line, string baseClassName)
    {
        string target, handler;
        bool isDelegate;
        int operatorIndex, operatorLength;
        Delegates.BinaryDelegateComponents(line.Trim(), HandlerStatementType.AddHandlerStatement, out target, out handler, out isDelegate, out operatorIndex, out operatorLength);
        if (operatorIndex == -1)
        {
            // The VB form "AddHandler x.Click, AddressOf h".
            string text = line.Trim();
            if (!StringFunctions.StartsWithWord(text, Keywords.VBAddHandler, false, true))
            {
                return;
            }
            string[] parts = StringFunctions.SplitOutsideGroups(text.Substring(Keywords.VBAddHandler.Length).Trim(), ',');
            if (parts.Length != 2)
            {
                return;
            }
            target = parts[0].Trim();
            handler = parts[1].Trim();
        }
        string eventName = CharacterExtensionMethods.LastIdentifier(target);
        if (eventName.Length == 0)
        {
            return;
        }
        string owner = target.Length > eventName.Length ? target.Substring(0, target.Length - eventName.Length).TrimEnd('.', ' ') : "";
        if (owner == Keywords.CSThis || owner == Keywords.VBMe)
        {
            owner = "";
        }
        string handlerName = HandlerMethodName(handler);
        string scopeName = TypeContext.ScopeName;
        string declaringClass = "";
        if (owner.Length == 0 || owner == Keywords.CSBase || owner == Keywords.VBMyBase)
        {
            declaringClass = FindEvent(scopeName, eventName) != null ? TypeContext.CurrentTypeName() : baseClassName;
        }
        HandlerDetails details = new HandlerDetails(eventName, owner, handlerName, handler, scopeName, declaringClass);
        AddToScope(handlersByEvent, scopeName + "." + eventName, details);
    }

    /// <summary>The handler wire-ups recorded in the scope for the event.</summary>
    public static List<HandlerDetails> GetHandlers(string scopeName, string eventName)
    {
        List<HandlerDetails> handlers;
        if (handlersByEvent.TryGetValue(scopeName + "." + eventName, out handlers))
        {
            return handlers;
        }
        return new List<HandlerDetails>();
    }

    /// <summary>Every handler wire-up recorded in the scope.</summary>
    public static List<HandlerDetails> GetHandlers(string scopeName)
    {
        List<HandlerDetails> handlers = new List<HandlerDetails>();
        string prefix = scopeName + ".";
        foreach (KeyValuePair<string, List<HandlerDetails>> entry in handlersByEvent)
        {
            if (entry.Key.StartsWith(prefix, System.StringComparison.Ordinal) && entry.Key.IndexOf('.', prefix.Length) == -1)
            {
                handlers.AddRange(entry.Value);
            }
        }
        return handlers;
    }

    /// <summary>True when a recorded wire-up uses the method as handler (in any type).</summary>
    public static bool IsHandlerMethod(string methodName)
    {
        foreach (List<HandlerDetails> handlers in handlersByEvent.Values)
        {
            foreach (HandlerDetails details in handlers)
            {
                if (details.HandlerName == methodName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static string HandlerMethodName(string handler)
    {
        string text = handler.Trim().TrimEnd(';', ' ');
        // "new EventHandler(this.OnClick)" and "AddressOf OnClick" give "OnClick".
        if (StringFunctions.StartsWithWord(text, Keywords.CSNew, false, true) || StringFunctions.StartsWithWord(text, Keywords.VBNew, false, false))
        {
            int openIndex = StringFunctions.IndexOfOutsideStrings(text, '(', 0);
            if (openIndex > -1)
            {
                text = DelimiterHelper.GetDelimitedContent(text, openIndex, BracketType.Round).Trim();
            }
        }
        if (StringFunctions.StartsWithWord(text, Keywords.VBAddressOf, false, true))
        {
            text = text.Substring(Keywords.VBAddressOf.Length).Trim();
        }
        if (StringFunctions.StartsWithWord(text, Keywords.CSThis, false, true) || StringFunctions.StartsWithWord(text, Keywords.VBMe, false, true))
        {
            int dotIndex = text.IndexOf('.');
            text = dotIndex > -1 ? text.Substring(dotIndex + 1) : text;
        }
        return CharacterExtensionMethods.IsValidIdentifier(text) ? text : "";
    }

    // ---------------------------------------------------------------- user base types

    /// <summary>
    /// The UserBaseClassMembers pass: a class whose base class is declared in the code inherits
    /// the base's non-private methods, properties and events (and through it those of the base's
    /// own declared bases), so lookups in the derived scope find them.
    /// </summary>
    public static void AddUserBaseClass(string baseName, string shortBaseName, string baseTypeArgumentText)
    {
        int arity = baseTypeArgumentText.Length > 0 ? GenericTypeArguments.CountTypeArguments(baseTypeArgumentText) : 0;
        TypeDetails baseType = TypeRegistry.FindType(baseName, arity);
        if (baseType == null && shortBaseName != baseName)
        {
            baseType = TypeRegistry.FindType(shortBaseName, arity);
        }
        if (baseType != null)
        {
            InheritMembers(TypeContext.ScopeName, baseType, new HashSet<string>());
        }
    }

    /// <summary>As AddUserBaseClass, for a base interface of a declared interface.</summary>
    public static void AddUserBaseInterface(string baseName, string shortBaseName, string typeArguments)
    {
        AddUserBaseClass(baseName, shortBaseName, typeArguments);
    }

    /// <summary>The declared base types (full names) the scope inherits members from.</summary>
    public static List<string> GetUserBases(string scopeName)
    {
        List<string> bases;
        if (userBasesByScope.TryGetValue(scopeName, out bases))
        {
            return bases;
        }
        return new List<string>();
    }

    private static void InheritMembers(string scopeName, TypeDetails baseType, HashSet<string> visited)
    {
        if (!visited.Add(baseType.FullName) || baseType.FullName == scopeName)
        {
            return;
        }
        List<string> bases;
        if (!userBasesByScope.TryGetValue(scopeName, out bases))
        {
            bases = new List<string>();
            userBasesByScope.Add(scopeName, bases);
        }
        if (!bases.Contains(baseType.FullName))
        {
            bases.Add(baseType.FullName);
        }
        foreach (MethodDetails method in GetMethods(baseType.FullName).ToArray())
        {
            if (method.IsPrivate || method.IsConstructor || method.OwnerScope != baseType.FullName)
            {
                continue;
            }
            if (!GetMethods(scopeName).Contains(method))
            {
                AddToScope(methodsByScope, scopeName, method);
            }
        }
        foreach (EventDetails details in GetEvents(baseType.FullName).ToArray())
        {
            if (!details.IsPrivate && details.OwnerScope == baseType.FullName && !GetEvents(scopeName).Contains(details))
            {
                AddToScope(eventsByScope, scopeName, details);
            }
        }
        // The base's own declared bases (recorded by the BaseClasses pass) are inherited too.
        foreach (BaseTypeInfo inherited in baseType.BaseTypes)
        {
            TypeDetails next = TypeRegistry.FindType(inherited.Name, inherited.TypeArgumentCount);
            if (next != null)
            {
                InheritMembers(scopeName, next, visited);
            }
        }
    }

    // ---------------------------------------------------------------- reset

    /// <summary>Forgets everything recorded (before a new conversion).</summary>
    public static void Clear()
    {
        methodsByScope.Clear();
        methodsByName.Clear();
        eventsByScope.Clear();
        handlersByEvent.Clear();
        enumMembersByEnum.Clear();
        userInterfaces.Clear();
        classesWithEqualityOperator.Clear();
        userBasesByScope.Clear();
    }

    // ---------------------------------------------------------------- parsing helpers

    private static void AddToScope<T>(Dictionary<string, List<T>> store, string key, T item)
    {
        List<T> items;
        if (!store.TryGetValue(key, out items))
        {
            items = new List<T>();
            store.Add(key, items);
        }
        items.Add(item);
    }

    /// <summary>
    /// Looks through the accessor block that follows a property header for "get" and "set" (or
    /// "init"), also behind an access modifier ("private set").
    /// </summary>
    private static void ScanAccessors(List<string> lines, int lineIndex, out bool hasGetter, out bool hasSetter)
    {
        hasGetter = false;
        hasSetter = false;
        int depth = 0;
        for (int index = lineIndex + 1; index < lines.Count; index++)
        {
            string text = lines[index].Trim();
            if (text.Length == 0 || text == "ignore" || text.StartsWith(App.CommentToken, System.StringComparison.Ordinal) || text.StartsWith("#", System.StringComparison.Ordinal))
            {
                continue;
            }
            if (depth == 1)
            {
                string accessor = DeclarationParser.RemoveModifiers(text + " ").Trim();
                if (StringFunctions.StartsWithWord(accessor, Keywords.CSGet, false, true))
                {
                    hasGetter = true;
                }
                else if (StringFunctions.StartsWithWord(accessor, Keywords.CSSet, false, true) || StringFunctions.StartsWithWord(accessor, "init", false, true))
                {
                    hasSetter = true;
                }
            }
            depth += StringFunctions.CountChar(text, '{', false) - StringFunctions.CountChar(text, '}', false);
            if (depth <= 0)
            {
                return;
            }
        }
    }

    /// <summary>The text inside a type-argument list ("&lt;K, V&gt;" or "(Of K, V)" gives "K, V").</summary>
    private static string BracketContents(string typeArguments)
    {
        string text = typeArguments.Trim();
        if (text.StartsWith("<", System.StringComparison.Ordinal) && text.EndsWith(">", System.StringComparison.Ordinal))
        {
            return text.Substring(1, text.Length - 2).Trim();
        }
        if (text.StartsWith("(Of ", System.StringComparison.Ordinal) && text.EndsWith(")", System.StringComparison.Ordinal))
        {
            return text.Substring(4, text.Length - 5).Trim();
        }
        return text;
    }

    /// <summary>The text inside "this[...]" of an indexer declaration.</summary>
    private static string IndexerParameterText(string declaration)
    {
        int thisIndex = StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSThis, 0, false, true);
        int openIndex = thisIndex > -1 ? declaration.IndexOf('[', thisIndex) : declaration.IndexOf('[');
        if (openIndex == -1)
        {
            return "";
        }
        return DelimiterHelper.GetDelimitedContent(declaration, openIndex, BracketType.Square).Trim();
    }

    /// <summary>The declared type of a member: the words before its name, without modifiers.</summary>
    private static string ReturnTypeOf(string declaration, bool isIndexer)
    {
        if (isIndexer)
        {
            int thisIndex = StringFunctions.IndexOfOutsideStrings(declaration, Keywords.CSThis, 0, false, true);
            if (thisIndex > -1)
            {
                return DeclarationParser.RemoveModifiers(declaration.Substring(0, thisIndex)).Trim();
            }
        }
        string returnType = Declarations.GetReturnType(declaration);
        return returnType == null ? "" : returnType.Trim();
    }

    /// <summary>
    /// The signature key of a type, as the interface definitions key theirs: a type parameter of
    /// the type or method by position ("T0"), another type by its last name part with "`" when
    /// generic, and its array suffix.
    /// </summary>
    private static string TypeKey(string typeText, List<string> typeParameters, List<string> methodTypeParameters)
    {
        if (typeText.Length == 0 || typeText == Keywords.CSVoid)
        {
            return "Void";
        }
        string name, typeArguments, arraySuffix;
        StatementText.SplitTypeName(typeText, out name, out typeArguments, out arraySuffix);
        int index, arrayIndex;
        if (!GenericTypeArguments.FindTypeParameter(typeParameters, name, typeArguments, out index, out arrayIndex))
        {
            GenericTypeArguments.FindTypeParameter(methodTypeParameters, name, typeArguments, out index, out arrayIndex);
        }
        bool isTypeParameter = index > -1 || arrayIndex > -1;
        return ProjectConversionHelpers.GetTypeSignature(name, typeArguments, arraySuffix, isTypeParameter, index > -1 ? index : arrayIndex, arrayIndex);
    }

    /// <summary>
    /// Reads a parameter list ("int a, ref string b, params object[] c = null"): the number of
    /// parameters, how many are required, their signature keys and parameter records.
    /// </summary>
    private static ParameterListInfo ParseParameters(string parameterText, List<string> typeParameters, List<string> methodTypeParameters)
    {
        ParameterListInfo info = new ParameterListInfo();
        if (parameterText.Trim().Length == 0)
        {
            return info;
        }
        string[] items = StringFunctions.SplitOutsideGroups(parameterText, ',');
        foreach (string item in items)
        {
            string parameter = item.Trim();
            if (parameter.Length == 0)
            {
                continue;
            }
            if (parameter.StartsWith("[", System.StringComparison.Ordinal))
            {
                AttributeText.RemoveAttribute(ref parameter);
                parameter = parameter.Trim();
            }
            string name, typeArgList, typeName, arraySuffix, modifiers, defaultValue;
            bool isVoidPointer, isArgList;
            ProjectConversionHelpers.ParseParameter(parameter, false, out name, out typeArgList, out typeName, out arraySuffix, out modifiers, out isVoidPointer, out defaultValue, out isArgList);
            string typeArguments = "";
            string baseName = typeName;
            int angleIndex = typeName.IndexOf('<');
            if (angleIndex > 0)
            {
                baseName = typeName.Substring(0, angleIndex).Trim();
                typeArguments = typeName.Substring(angleIndex);
            }
            else if (typeArgList.Length > 0)
            {
                typeArguments = typeArgList;
            }
            bool isParamArray = StringFunctions.IndexOfOutsideStrings(modifiers, Keywords.CSParams, 0, false, true) > -1;
            bool isByRef = StringFunctions.IndexOfOutsideStrings(modifiers, Keywords.CSRef, 0, false, true) > -1 || StringFunctions.IndexOfOutsideStrings(modifiers, Keywords.CSOut, 0, false, true) > -1;
            bool isOptional = defaultValue.Length > 0 || isParamArray;
            int classIndex, classArrayIndex, methodIndex, methodArrayIndex;
            GenericTypeArguments.FindTypeParameter(typeParameters, baseName, typeArguments, out classIndex, out classArrayIndex);
            GenericTypeArguments.FindTypeParameter(methodTypeParameters, baseName, typeArguments, out methodIndex, out methodArrayIndex);
            if (info.Count == 0)
            {
                info.FirstType = typeName + arraySuffix;
            }
            info.Count++;
            if (!isOptional)
            {
                info.MinCount++;
            }
            info.HasParamArray = info.HasParamArray || isParamArray;
            info.Keys.Add(TypeKey(typeName + arraySuffix, typeParameters, methodTypeParameters));
            info.Parameters.Add(new _g1792(name, typeName, typeArguments, arraySuffix, isOptional, defaultValue, isByRef, new GenericArgumentMatch(classIndex, classArrayIndex, methodIndex, methodArrayIndex), isParamArray));
        }
        return info;
    }

    /// <summary>What ParseParameters reads from a parameter list.</summary>
    private partial class ParameterListInfo
    {
        public int Count;
        public int MinCount;
        public bool HasParamArray;
        public string FirstType = "";
        public List<string> Keys = new List<string>();
        public List<_g1792> Parameters = new List<_g1792>();
    }
}

/// <summary>What the Members pass records about a method, constructor, property or indexer.</summary>
internal partial class MethodDetails
{
    /// <summary>The qualified name of the declaring type.</summary>
    public string OwnerScope = "";
    public string OwnerType = "";
    public string ReturnType = "";
    /// <summary>For an extension method: the type it extends (its first parameter's type).</summary>
    public string ExtendedType = "";
    public bool IsFunction;
    public bool IsProperty;
    public bool IsIndexer;
    public bool IsAutomatic;
    public bool CanRead;
    public bool CanWrite;
    public bool IsConstructor;
    public bool IsShared;
    public bool IsExtension;
    public bool IsPrivate;
    public bool IsProtected;
    public bool IsAbstract;
    public bool IsOverride;
    public bool IsVirtual;
    public bool IsInterfaceMember;
    public bool HasParamArray;
    /// <summary>Set when an event of the same name is declared in the type.</summary>
    public bool ConflictsWithEvent;
    public int ParameterCount;
    public int MinParameterCount;
    /// <summary>The signature keys of the parameters (see ProjectConversionHelpers.GetTypeSignature).</summary>
    public List<string> ParameterTypes = new List<string>();
    public List<_g1792> Parameters = new List<_g1792>();
}

/// <summary>What the Members pass records about an event.</summary>
internal partial class EventDetails
{
    public string Name { get; private set; }
    public string TypeName { get; private set; }
    public string OwnerScope { get; private set; }
    public string OwnerType { get; private set; }
    public bool IsShared { get; private set; }
    public bool IsPublic { get; private set; }
    public bool IsPrivate { get; private set; }
    /// <summary>Set when the name clashes with another member or a delegate, so VB needs another name.</summary>
    public bool IsRenamed { get; private set; }
    /// <summary>The number of type arguments of the event's delegate type.</summary>
    public int TypeArgumentCount { get; private set; }

    public EventDetails(string name, string typeName, string ownerScope, string ownerType, bool isShared, bool isPublic, bool isPrivate, bool isRenamed, int typeArgumentCount)
    {
        Name = name;
        TypeName = typeName;
        OwnerScope = ownerScope;
        OwnerType = ownerType;
        IsShared = isShared;
        IsPublic = isPublic;
        IsPrivate = isPrivate;
        IsRenamed = isRenamed;
        TypeArgumentCount = typeArgumentCount;
    }
}

/// <summary>One handler wire-up found in InitializeComponent.</summary>
internal partial class HandlerDetails
{
    public string EventName { get; private set; }
    /// <summary>The object raising the event as written ("button1", "base"); "" for the type itself.</summary>
    public string Owner { get; private set; }
    /// <summary>The handler method's name, or "" when the handler is not a plain method.</summary>
    public string HandlerName { get; private set; }
    /// <summary>The handler expression as written.</summary>
    public string Handler { get; private set; }
    public string ScopeName { get; private set; }
    /// <summary>For events of the type itself or its base: the class declaring the event.</summary>
    public string DeclaringClass { get; private set; }

    public HandlerDetails(string eventName, string owner, string handlerName, string handler, string scopeName, string declaringClass)
    {
        EventName = eventName;
        Owner = owner;
        HandlerName = handlerName;
        Handler = handler;
        ScopeName = scopeName;
        DeclaringClass = declaringClass;
    }
}
