using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The symbol table of the code being converted (readable twin: SymbolTable.Instance in
/// ConversionPasses.cs). The symbol passes fill it with the declared types and their members
/// (the Register* members), the main pass adds the variables it meets (_g2206) and drops the
/// locals of closed blocks (_g472). From what it knows it answers the lookups of the other
/// classes (a local, a field, a type, a member of a type) and rewrites the references of a
/// statement where VB needs other text than C#:
/// <list type="bullet">
/// <item>names that VB cannot keep because it ignores case (a field "count" next to a property
/// "Count", a local "color" of type "Color") take their new names (_g1262, _g2228-_g2230);</item>
/// <item>a method named without a call becomes "AddressOf name" (_g2227);</item>
/// <item>an event is raised with RaiseEvent, and read through its hidden "XEvent" field
/// (_g2242);</item>
/// <item>"this[...]" indexes Me, a delegate variable is called through Invoke, and ref/out
/// arguments lose their keyword, an "out var x" becoming a Dim before the statement
/// (_g2231-_g2233).</item>
/// </list>
/// </summary>
internal static partial class _g2191
{
    #region Records

    /// <summary>
    /// A variable: a field, a local or parameter, or the implicit Me/MyBase of a type. The
    /// constructor takes the sixteen values of _g2206 in its order.
    /// </summary>
    private sealed class Variable
    {
        public string Name;
        public bool IsField;
        public bool IsImplicit;
        public bool IsLocal;
        public string ContainingType;
        public string TypeName;
        public int Depth;
        public bool IsStatic;
        public bool IsConstant;
        public string TypeArguments;
        public string ArraySuffix;
        public bool IsParameter;
        public string NewName;
        public bool IsEvent;
        public bool IsReadOnly;
        public bool IsByRef;
    }

    private sealed class Rename
    {
        public string NewName;
        public _g1644 Kind;

        public Rename(string newName, _g1644 kind)
        {
            NewName = newName;
            Kind = kind;
        }
    }

    #endregion

    #region State

    /// <summary>Declared types by their own name (several types may share one).</summary>
    private static readonly Dictionary<string, List<_g2176>> types = new Dictionary<string, List<_g2176>>();

    /// <summary>Type definitions with member signatures (interfaces and classes) by name, for the
    /// lookups shared with the library sets (_g172, Copyright_LorriVik_g175, _g176).</summary>
    private static readonly Dictionary<string, List<_g1885._g1817>> typeDefinitions = new Dictionary<string, List<_g1885._g1817>>();

    /// <summary>Fields, Me and MyBase of every type; locals and parameters of the open blocks.</summary>
    private static readonly List<Variable> variables = new List<Variable>();

    /// <summary>Locals declared by the current statement, visible from the next one on.</summary>
    private static readonly List<Variable> statementLocals = new List<Variable>();

    /// <summary>Renames set from outside (library members of renamed types, configured renames).</summary>
    private static readonly Dictionary<string, Rename> renames = new Dictionary<string, Rename>();

    /// <summary>Computed renames of members, by "type|name".</summary>
    private static readonly Dictionary<string, Rename> memberRenames = new Dictionary<string, Rename>();

    /// <summary>Renamed library members (by their record), keyed by the member record.</summary>
    private static readonly Dictionary<object, string> libraryMemberRenames = new Dictionary<object, string>();

    /// <summary>Lines to add after an event declaration, by "type|event".</summary>
    private static readonly Dictionary<string, List<string>> eventImplementations = new Dictionary<string, List<string>>();

    /// <summary>Events implemented explicitly ("event X IFoo.Changed"), as "interface.event".</summary>
    private static readonly HashSet<string> explicitEventImplementations = new HashSet<string>();

    /// <summary>A method named get_Item is declared: calls to get_Item keep that name.</summary>
    private static bool hasGetItem;

    /// <summary>Framework delegate types whose variables are called through Invoke.</summary>
    private static readonly HashSet<string> frameworkDelegates = new HashSet<string>
    {
        "Action", "Func", "Predicate", "Comparison", "Converter", "EventHandler", "Delegate",
        "System.Action", "System.Func", "System.Predicate", "System.Comparison", "System.Converter", "System.EventHandler",
        "ThreadStart", "ParameterizedThreadStart", "WaitCallback", "TimerCallback", "AsyncCallback", "MethodInvoker"
    };

    #endregion

    #region Lifetime

    /// <summary>
    /// Start of a conversion: everything is forgotten.
    /// </summary>
    public static void _g409()
    {
        types.Clear();
        typeDefinitions.Clear();
        variables.Clear();
        statementLocals.Clear();
        renames.Clear();
        memberRenames.Clear();
        libraryMemberRenames.Clear();
        eventImplementations.Clear();
        explicitEventImplementations.Clear();
        hasGetItem = false;
    }

    /// <summary>
    /// End of a conversion: the locals and the per-statement state go; the declared types stay
    /// until the next conversion starts (_g409).
    /// </summary>
    public static void _g2209()
    {
        variables.RemoveAll(v => v.IsLocal);
        statementLocals.Clear();
    }

    /// <summary>
    /// End of a statement of the main pass: the locals it declared become visible.
    /// </summary>
    public static void Copyright_LorriVik_g2210()
    {
        variables.AddRange(statementLocals);
        statementLocals.Clear();
    }

    /// <summary>
    /// A block was closed: the locals declared at this block depth or deeper go out of scope.
    /// </summary>
    public static void _g472(int depth)
    {
        variables.RemoveAll(v => v.IsLocal && v.Depth >= depth);
        statementLocals.RemoveAll(v => v.Depth >= depth);
    }

    /// <summary>
    /// The locals declared by earlier statements become visible (start of a statement).
    /// </summary>
    internal static void CommitStatementLocals()
    {
        variables.AddRange(statementLocals);
        statementLocals.Clear();
    }

    /// <summary>
    /// Every local and parameter goes (end of a member or type, start of a pass).
    /// </summary>
    internal static void RemoveAllLocals()
    {
        variables.RemoveAll(v => v.IsLocal);
        statementLocals.Clear();
    }

    /// <summary>
    /// Whether the code declares a get_Item method (then get_Item calls keep their name).
    /// </summary>
    public static bool _g2194
    {
        get { return hasGetItem; }
    }

    #endregion

    #region Registration

    /// <summary>
    /// Registers a variable: name, field, implicit (Me, MyBase), local, containing type, type name,
    /// block depth, static, constant, type arguments, array suffix, parameter, new name (a rename
    /// already decided, or ""), event, read-only, by reference. A local or parameter whose name
    /// VB would confuse with a member of the type or another local gets a new name.
    /// </summary>
    public static void _g2206(string name, bool isField, bool isImplicit, bool isLocal, string containingType, string typeName, int depth, bool isStatic, bool isConstant, string typeArguments, string arraySuffix, bool isParameter, string newName, bool isEvent, bool isReadOnly, bool isByRef)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        Variable variable = new Variable();
        variable.Name = name;
        variable.IsField = isField;
        variable.IsImplicit = isImplicit;
        variable.IsLocal = isLocal;
        variable.ContainingType = containingType ?? "";
        variable.TypeName = typeName ?? "";
        variable.Depth = depth;
        variable.IsStatic = isStatic;
        variable.IsConstant = isConstant;
        variable.TypeArguments = typeArguments ?? "";
        variable.ArraySuffix = arraySuffix ?? "";
        variable.IsParameter = isParameter;
        variable.NewName = newName ?? "";
        variable.IsEvent = isEvent;
        variable.IsReadOnly = isReadOnly;
        variable.IsByRef = isByRef;

        // A parameter keeps its name (its declaration is written with the member header), and so
        // does the implicit "value" of a setter or event accessor.
        if (isLocal && variable.NewName.Length == 0 && !isImplicit && !isParameter && name != "value")
        {
            Rename rename = LocalRename(variable);
            if (rename != null)
            {
                variable.NewName = rename.NewName;
                Copyright_LorriVik_g1645._g1686(name, false, rename.Kind);
            }
        }

        // A field is also a member of its type.
        if (isField && !isImplicit && variable.ContainingType.Length > 0)
        {
            _g2176 type = FindType(variable.ContainingType, -1);
            if (type != null)
            {
                if (isEvent)
                {
                    type.Events[name] = variable.TypeName;
                }
                else
                {
                    type.Fields.Add(name);
                }
            }
        }

        variables.Add(variable);
    }

    /// <summary>
    /// A local declared by the current statement (an "out var" argument): visible from the next
    /// statement on.
    /// </summary>
    public static void AddStatementLocal(string name, string typeName, int depth)
    {
        Variable variable = new Variable();
        variable.Name = name;
        variable.IsLocal = true;
        variable.ContainingType = "";
        variable.TypeName = typeName ?? "";
        variable.Depth = depth;
        variable.TypeArguments = "";
        variable.ArraySuffix = "";
        variable.NewName = "";
        statementLocals.Add(variable);
    }

    /// <summary>
    /// Registers a declared type (the symbol passes): full name, generic arity, kind and the types
    /// it derives from. A second part of a partial type adds to the first.
    /// </summary>
    public static _g2176 RegisterType(string fullName, int arity, _g2176.Kind kind, List<string> baseTypes)
    {
        _g2176 existing = FindExactType(fullName, arity);
        if (existing != null)
        {
            if (baseTypes != null)
            {
                existing._g1541(existing.BaseTypes);
                foreach (string baseType in baseTypes)
                {
                    if (!existing.BaseTypes.Contains(baseType))
                    {
                        existing.BaseTypes.Add(baseType);
                    }
                }
            }
            return existing;
        }
        _g2176 type = new _g2176(fullName, arity, kind);
        if (baseTypes != null)
        {
            type.BaseTypes.AddRange(baseTypes);
        }
        List<_g2176> list;
        if (!types.TryGetValue(type.Name, out list))
        {
            list = new List<_g2176>();
            types.Add(type.Name, list);
        }
        list.Add(type);
        return type;
    }

    /// <summary>
    /// Registers a type definition with member signatures (an interface or a class the project
    /// declares), under its own name and its full name.
    /// </summary>
    public static void RegisterTypeDefinition(_g1885._g1817 definition)
    {
        if (definition == null)
        {
            return;
        }
        string fullName = definition._g216 ?? "";
        string plain = PlainTypeName(fullName);
        AddDefinition(plain, definition);
        int dot = plain.LastIndexOf('.');
        if (dot > -1)
        {
            AddDefinition(plain.Substring(dot + 1), definition);
        }
    }

    private static void AddDefinition(string key, _g1885._g1817 definition)
    {
        List<_g1885._g1817> list;
        if (!typeDefinitions.TryGetValue(key, out list))
        {
            list = new List<_g1885._g1817>();
            typeDefinitions.Add(key, list);
        }
        if (!list.Contains(definition))
        {
            list.Add(definition);
        }
    }

    /// <summary>
    /// Registers a method of a type, with its parameter count.
    /// </summary>
    public static void RegisterMethod(string typeName, string methodName, int parameterCount)
    {
        if (string.IsNullOrEmpty(methodName))
        {
            return;
        }
        if (methodName == "get_Item")
        {
            hasGetItem = true;
        }
        _g2176 type = FindType(typeName, -1);
        if (type == null)
        {
            return;
        }
        List<int> counts;
        if (!type.Methods.TryGetValue(methodName, out counts))
        {
            counts = new List<int>();
            type.Methods.Add(methodName, counts);
        }
        if (!counts.Contains(parameterCount))
        {
            counts.Add(parameterCount);
        }
    }

    /// <summary>Registers a property of a type ("this" for an indexer).</summary>
    public static void RegisterProperty(string typeName, string propertyName)
    {
        _g2176 type = FindType(typeName, -1);
        if (type != null && !string.IsNullOrEmpty(propertyName))
        {
            type.Properties.Add(propertyName);
        }
    }

    /// <summary>Registers an event of a type with its delegate type.</summary>
    public static void RegisterEvent(string typeName, string eventName, string eventType)
    {
        _g2176 type = FindType(typeName, -1);
        if (type != null && !string.IsNullOrEmpty(eventName))
        {
            type.Events[eventName] = eventType ?? "";
        }
    }

    /// <summary>Registers an event implemented explicitly ("event EventHandler IFoo.Changed").</summary>
    public static void RegisterExplicitEventImplementation(string interfaceName, string eventName)
    {
        explicitEventImplementations.Add(interfaceName + "." + eventName);
    }

    /// <summary>Registers a type nested in another.</summary>
    public static void RegisterNestedType(string typeName, string nestedName)
    {
        _g2176 type = FindType(typeName, -1);
        if (type != null && !string.IsNullOrEmpty(nestedName))
        {
            type.NestedTypes.Add(nestedName);
        }
    }

    /// <summary>Registers that a type declares operator ==.</summary>
    public static void RegisterEqualityOperator(string typeName)
    {
        _g2176 type = FindType(typeName, -1);
        if (type != null)
        {
            type.HasEqualityOperator = true;
        }
    }

    /// <summary>Registers a delegate type with its VB parameter list and return type.</summary>
    public static void RegisterDelegate(string fullName, int arity, string parameters, string returnType)
    {
        _g2176 type = RegisterType(fullName, arity, _g2176.Kind.Delegate, null);
        type.DelegateParameters = parameters ?? "";
        type.DelegateReturnType = returnType ?? "";
    }

    /// <summary>Registers lines that follow the declaration of an event of a type (_g2243).</summary>
    public static void RegisterEventImplementation(string typeName, string eventName, List<string> lines)
    {
        if (lines == null || lines.Count == 0)
        {
            return;
        }
        eventImplementations[typeName + "|" + eventName] = new List<string>(lines);
    }

    /// <summary>Registers a rename decided elsewhere (for example by an option).</summary>
    public static void RegisterRename(string name, string newName, _g1644 kind)
    {
        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(newName) && name != newName)
        {
            renames[name] = new Rename(newName, kind);
        }
    }

    /// <summary>
    /// A library member whose declaring type is renamed in the project (methods listed by name):
    /// references to it take the new name.
    /// </summary>
    public static void _g2234(_g1722 member, string newName, bool isProjectAssembly)
    {
        RenameLibraryMember(member, member == null ? "" : member._g72, newName, isProjectAssembly);
    }

    /// <summary>The same for a member kept by its signature key.</summary>
    public static void Copyright_LorriVik_g2235(_g1722 member, string newName, bool isProjectAssembly)
    {
        RenameLibraryMember(member, member == null ? "" : member._g72, newName, isProjectAssembly);
    }

    /// <summary>The same for a member that is the only one of its name.</summary>
    public static void _g2236(_g1722 member, string newName, bool isProjectAssembly)
    {
        RenameLibraryMember(member, member == null ? "" : member._g72, newName, isProjectAssembly);
    }

    /// <summary>The same for an event.</summary>
    public static void _g2237(_g1231 member, string newName)
    {
        RenameLibraryMember(member, member == null ? "" : member._g53, newName, true);
    }

    private static void RenameLibraryMember(object member, string name, string newName, bool isProjectAssembly)
    {
        if (member == null || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(newName) || name == newName)
        {
            return;
        }
        libraryMemberRenames[member] = newName;
        // Only the project's own assembly is converted along with the code, so only its members
        // are renamed where the code uses them.
        if (isProjectAssembly)
        {
            renames[name.TrimStart('@')] = new Rename(newName, _g1644.None);
        }
    }

    /// <summary>The new name of a renamed library member record, or "".</summary>
    public static string GetLibraryMemberRename(object member)
    {
        string newName;
        return member != null && libraryMemberRenames.TryGetValue(member, out newName) ? newName : "";
    }

    #endregion

    #region Lookups

    /// <summary>
    /// Whether the name is a local or parameter in scope (or Me/MyBase).
    /// </summary>
    public static bool _g1256(string name)
    {
        return FindVariable(name, v => v.IsLocal || v.IsImplicit) != null;
    }

    /// <summary>
    /// Whether the name is a field of the code.
    /// </summary>
    public static bool _g1258(string name)
    {
        return FindVariable(name, v => v.IsField && !v.IsImplicit) != null;
    }

    /// <summary>
    /// Whether the name is a field of the code; isKeyword tells that the field's name is a
    /// keyword written with '@'.
    /// </summary>
    public static bool _g1258(string name, out bool isKeyword)
    {
        isKeyword = false;
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        Variable field = FindVariable(name, v => v.IsField && !v.IsImplicit);
        if (field == null)
        {
            field = FindVariable("@" + name, v => v.IsField && !v.IsImplicit);
        }
        if (field == null)
        {
            return false;
        }
        isKeyword = field.Name.StartsWith("@", StringComparison.Ordinal) || _g807.Copyright_LorriVik_g810(field.Name);
        return true;
    }

    /// <summary>
    /// The new name of a member or variable that VB cannot keep (VB ignores case: a field "count"
    /// beside a property "Count", a method differing from another only in case, a name equal to
    /// a type name but for case), and why. False when the name stays.
    /// </summary>
    public static bool _g1262(string name, out string newName, out _g1644 kind)
    {
        newName = "";
        kind = _g1644.None;
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        Rename rename;
        if (renames.TryGetValue(name, out rename))
        {
            newName = rename.NewName;
            kind = rename.Kind;
            return true;
        }
        rename = MemberRename(CurrentTypeName(), name);
        if (rename != null)
        {
            newName = rename.NewName;
            kind = rename.Kind;
            return true;
        }
        Variable local = FindVariable(name, v => v.IsLocal && v.NewName.Length > 0);
        if (local != null)
        {
            newName = local.NewName;
            kind = _g1644.LocalSameNameAsClassMember;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Whether a qualified name ("x.Member", "Type.Member", "Namespace.Type") refers to the code's
    /// own symbols rather than to a library.
    /// </summary>
    public static bool _g1272(string qualifiedName)
    {
        if (string.IsNullOrEmpty(qualifiedName))
        {
            return false;
        }
        string text = qualifiedName.Trim();
        if (FindType(text, -1) != null)
        {
            return true;
        }
        int dot = text.LastIndexOf('.');
        if (dot <= 0)
        {
            return false;
        }
        string qualifier = text.Substring(0, dot).Trim();
        string member = text.Substring(dot + 1).Trim();
        if (qualifier == "this" || qualifier == "Me")
        {
            _g2176 current = FindType(CurrentTypeName(), -1);
            return current != null && HasMember(current, member);
        }
        _g2176 type = FindType(qualifier, -1);
        if (type != null)
        {
            return HasMember(type, member);
        }
        Variable variable = FindVariable(qualifier, v => true);
        if (variable != null)
        {
            _g2176 variableType = FindType(variable.TypeName, -1);
            return variableType != null && variable.ArraySuffix.Length == 0;
        }
        return false;
    }

    /// <summary>
    /// The type of the variable of this name (a local, parameter or field), or "" when the name is
    /// not a known variable.
    /// </summary>
    public static string _g1289(string name)
    {
        Variable variable = FindVariable(name, v => true);
        if (variable == null || variable.ArraySuffix.Length > 0)
        {
            return "";
        }
        return variable.TypeName;
    }

    /// <summary>
    /// Whether the code declares a type of this name and generic arity with member signatures.
    /// </summary>
    public static bool _g172(string typeName, int genericCount)
    {
        return _g346.Copyright_LorriVik_g395(typeName, genericCount, typeDefinitions);
    }

    /// <summary>
    /// The signature of a method of a type the code declares (searched through its base types).
    /// </summary>
    public static bool Copyright_LorriVik_g175(string typeName, string typeArguments, int arity, string methodName, int parameterCount, List<string> parameterTypes, string modifierSignature, out string declaringType, out string declaringTypeArguments, out List<string> signatureParameterTypes, out string signatureReturnType, bool excludeSameType)
    {
        return _g346.Copyright_LorriVik_g175(true, typeName, typeArguments, arity, methodName, parameterCount, parameterTypes, modifierSignature, out declaringType, out declaringTypeArguments, out signatureParameterTypes, out signatureReturnType, excludeSameType, typeDefinitions);
    }

    /// <summary>
    /// Whether a type the code declares has a member of this name (searched through its base
    /// types); declaringType is the type that declares it.
    /// </summary>
    /// <summary>
    /// Whether an interface the code declares has a method, property or event of this name, for
    /// the Implements clause of the member that implements it.
    /// </summary>
    public static bool DeclaresInterfaceMember(string interfaceName, int arity, string memberName)
    {
        _g1885._g1817 definition = ProjectConversionHelpers.FindTypeDefinitionByArity(interfaceName, arity, typeDefinitions);
        if (definition == null)
        {
            return false;
        }
        if (definition._g1819.Contains(memberName))
        {
            return true;
        }
        foreach (_g1885._g1804 signature in definition.Copyright_LorriVik_g1820.Values)
        {
            if (signature.MethodName == memberName)
            {
                return true;
            }
        }
        return false;
    }

    public static bool _g176(string typeName, string memberName, int arity, out string declaringType, bool excludeSameType)
    {
        return _g346._g176(true, typeName, memberName, arity, out declaringType, excludeSameType, typeDefinitions);
    }

    /// <summary>
    /// Whether the name is a field-like event of the code (assigned with "=", it is a handler
    /// subscription in VB).
    /// </summary>
    public static bool _g2192(string name)
    {
        if (FindVariable(name, v => v.IsEvent) != null)
        {
            return true;
        }
        _g2176 current = FindType(CurrentTypeName(), -1);
        return current != null && current.Events.ContainsKey(name);
    }

    /// <summary>
    /// Whether an event found in a base type must stay out of the Implements clause of an event
    /// declaration: it is declared by a class of the code (inherited, not implemented), or the
    /// type implements it explicitly in a declaration of its own.
    /// </summary>
    public static bool _g2197(string eventName, string declaringType)
    {
        if (string.IsNullOrEmpty(declaringType))
        {
            return false;
        }
        if (explicitEventImplementations.Contains(declaringType + "." + eventName) || explicitEventImplementations.Contains(_g1315._g1338(declaringType) + "." + eventName))
        {
            return true;
        }
        _g2176 type = FindType(declaringType, -1);
        return type != null && type.TypeKind != _g2176.Kind.Interface;
    }

    /// <summary>
    /// The lines that follow the declaration of an event of a type (registered with
    /// RegisterEventImplementation).
    /// </summary>
    public static bool _g2243(string eventName, string typeName, out List<string> extraLines)
    {
        List<string> registered;
        if (eventImplementations.TryGetValue(typeName + "|" + eventName, out registered))
        {
            extraLines = new List<string>(registered);
            return true;
        }
        extraLines = null;
        return false;
    }

    /// <summary>
    /// Whether the type of the code declares operator == (then "Is" is not used for its values).
    /// </summary>
    public static bool _g2244(string typeName)
    {
        _g2176 type = FindType(typeName, -1);
        return type != null && type.HasEqualityOperator;
    }

    /// <summary>
    /// Whether the name is a delegate type of the code with this arity (-1: any).
    /// </summary>
    public static bool IsDelegate(string typeName, int arity)
    {
        _g2176 type = FindType(typeName, arity);
        return type != null && type.TypeKind == _g2176.Kind.Delegate;
    }

    /// <summary>
    /// The VB parameter list of a delegate type of the code, or null when it is not one.
    /// </summary>
    public static string GetDelegateParameters(string typeName, int arity)
    {
        _g2176 type = FindType(typeName, arity);
        return type != null && type.TypeKind == _g2176.Kind.Delegate ? type.DelegateParameters : null;
    }

    /// <summary>
    /// The new name of a member of a type reached through this ("this.count"), when VB cannot keep
    /// its name.
    /// </summary>
    public static bool TryGetMemberRename(string typeName, string memberName, out string newName)
    {
        newName = "";
        Rename rename = MemberRename(string.IsNullOrEmpty(typeName) ? CurrentTypeName() : typeName, memberName);
        if (rename == null)
        {
            renames.TryGetValue(memberName, out rename);
        }
        if (rename == null)
        {
            return false;
        }
        newName = rename.NewName;
        return true;
    }

    /// <summary>
    /// A type of the code by name ("Name", "Namespace.Name", "Name&lt;T&gt;") and arity (-1: any).
    /// </summary>
    public static _g2176 FindType(string typeName, int arity)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            return null;
        }
        string plain = PlainTypeName(typeName.Trim());
        if (plain.StartsWith("global::", StringComparison.Ordinal))
        {
            plain = plain.Substring("global::".Length);
        }
        int dot = plain.LastIndexOf('.');
        string shortName = dot > -1 ? plain.Substring(dot + 1) : plain;
        List<_g2176> candidates;
        if (!types.TryGetValue(shortName, out candidates))
        {
            return null;
        }
        _g2176 best = null;
        foreach (_g2176 type in candidates)
        {
            if (arity > -1 && type.Copyright_LorriVik_g215 != arity)
            {
                continue;
            }
            if (dot > -1)
            {
                // A qualified name must match the end of the full name.
                if (type._g216 == plain || type._g216.EndsWith("." + plain, StringComparison.Ordinal))
                {
                    return type;
                }
                continue;
            }
            if (best == null)
            {
                best = type;
            }
        }
        return best;
    }

    /// <summary>
    /// A type of the code by its exact full name and arity.
    /// </summary>
    public static _g2176 FindExactType(string fullName, int arity)
    {
        if (string.IsNullOrEmpty(fullName))
        {
            return null;
        }
        int dot = fullName.LastIndexOf('.');
        string shortName = dot > -1 ? fullName.Substring(dot + 1) : fullName;
        List<_g2176> candidates;
        if (types.TryGetValue(shortName, out candidates))
        {
            foreach (_g2176 type in candidates)
            {
                if (type._g216 == fullName && type.Copyright_LorriVik_g215 == arity)
                {
                    return type;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The static fields the code declares in the type.
    /// </summary>
    public static List<string> GetSharedFields(_g2176 type)
    {
        List<string> result = new List<string>();
        if (type == null)
        {
            return result;
        }
        foreach (Variable variable in variables)
        {
            if (variable.IsField && !variable.IsImplicit && variable.IsStatic && SameTypeName(variable.ContainingType, type._g216) && !result.Contains(variable.Name))
            {
                result.Add(variable.Name);
            }
        }
        return result;
    }

    /// <summary>Whether a name is a known type of the code, any arity.</summary>
    public static bool IsTypeName(string name)
    {
        return FindType(name, -1) != null;
    }

    #endregion

    #region Rewrites

    /// <summary>
    /// Member references of a statement or event declaration (readable twin:
    /// ConvertMemberReferences): events of the code. "Changed(this, e)", "Changed?.Invoke(...)"
    /// and "Changed.Invoke(...)" raise the event: "RaiseEvent Changed(this, e)". A bare
    /// "if (Changed != null)" before such a raise is dropped ("ignore"), since RaiseEvent does
    /// nothing without handlers; any other read of the event reads its VB backing field
    /// "ChangedEvent".
    /// </summary>
    public static void _g2242(ref string line, _g345 lineType, _g1882 state, List<string> lines, int lineIndex, string typeName)
    {
        if (lineType != _g345.Other)
        {
            return;
        }
        _g2176 type = FindType(string.IsNullOrEmpty(typeName) ? CurrentTypeName() : typeName, -1);
        if (type == null || type.Events.Count == 0)
        {
            return;
        }
        foreach (string eventName in type.Events.Keys)
        {
            if (App._g21)
            {
                return;
            }
            if (StringFunctions.IndexOfWord(line, eventName, 0, false, true) == -1)
            {
                continue;
            }

            // "if (Changed != null)" alone on its line, followed by a raise of the event.
            string condition;
            if (IsNullCheckOf(line, eventName, out condition))
            {
                int next = NextCodeLine(lines, lineIndex);
                if (next > -1 && lines[next].Trim() != "{" && RaisesEvent(lines[next], eventName))
                {
                    line = "ignore";
                    return;
                }
            }

            ConvertEventRaise(ref line, eventName);
            ConvertEventReads(ref line, eventName);
        }
    }

    /// <summary>
    /// Method references (readable twin: ConvertMethodReferences): a method of the code named
    /// without an argument list, where a value is expected ("= Handler", "(Handler)",
    /// ", Handler", "return Handler"), becomes "AddressOf Handler"; a method VB cannot keep
    /// because of case takes its new name.
    /// </summary>
    public static void _g2227(ref string line, string typeName, bool isDeclaration, _g1882 state)
    {
        _g2176 type = FindType(string.IsNullOrEmpty(typeName) ? CurrentTypeName() : typeName, -1);
        if (type == null || type.Methods.Count == 0)
        {
            return;
        }
        foreach (string methodName in type.Methods.Keys)
        {
            if (App._g21)
            {
                return;
            }
            if (StringFunctions.IndexOfWord(line, methodName, 0, false, true) == -1)
            {
                continue;
            }
            ApplyRename(ref line, methodName, MemberRename(type._g216, methodName), true);
            InsertAddressOf(ref line, methodName, type, isDeclaration);
        }
    }

    /// <summary>
    /// Property references (readable twin: ConvertPropertyReferences): a property VB cannot keep
    /// because of case takes its new name.
    /// </summary>
    public static void _g2228(ref string line, bool isDeclaration, _g1882 state)
    {
        _g2176 type = FindType(StateTypeName(state), -1);
        if (type == null)
        {
            return;
        }
        foreach (string propertyName in type.Properties)
        {
            if (propertyName == "this" || StringFunctions.IndexOfWord(line, propertyName, 0, false, true) == -1)
            {
                continue;
            }
            ApplyRename(ref line, propertyName, MemberRename(type._g216, propertyName), true);
        }
    }

    /// <summary>
    /// Local references (readable twin: ConvertLocalReferences): a local or parameter that VB
    /// would confuse with a member of the type or with another local takes its new name, in the
    /// declaration and in every unqualified use.
    /// </summary>
    public static void _g2229(ref string line, bool isDeclaration, _g1882 state)
    {
        foreach (Variable variable in variables)
        {
            if (!variable.IsLocal || variable.NewName.Length == 0)
            {
                continue;
            }
            if (App._g21)
            {
                return;
            }
            ReplaceUnqualified(ref line, variable.Name, variable.NewName, false);
        }
        QualifyMembersHiddenByLocals(ref line, state);
    }

    /// <summary>
    /// C# tells a property or field from a local or parameter of the same letters by case; VB does
    /// not, so there the local would win. Such a member, written without a qualifier, gets "Me.".
    /// </summary>
    private static void QualifyMembersHiddenByLocals(ref string line, _g1882 state)
    {
        _g2176 type = FindType(StateTypeName(state), -1);
        if (type == null)
        {
            return;
        }
        List<string> members = new List<string>(type.Properties);
        members.AddRange(type.Fields);
        foreach (string member in members)
        {
            if (StringFunctions.IndexOfWord(line, member, 0, false, true) == -1)
            {
                continue;
            }
            bool hidden = variables.Exists(v => v.IsLocal && v.Name != member && string.Equals(v.Name, member, StringComparison.OrdinalIgnoreCase))
                || statementLocals.Exists(v => v.Name != member && string.Equals(v.Name, member, StringComparison.OrdinalIgnoreCase));
            if (!hidden)
            {
                continue;
            }
            int index = -1;
            while ((index = StringFunctions.IndexOfWord(line, member, index + 1, false, true)) > -1)
            {
                if (StringFunctions.IsInStringOrCharLiteral(line, index) || StringFunctions.PreviousNonWhiteChar(line, index - 1) == '.')
                {
                    continue;
                }
                line = line.Insert(index, "Me.");
                index += "Me.".Length;
            }
        }
    }

    /// <summary>
    /// Field references (readable twin: ConvertFieldReferences): a field VB cannot keep because of
    /// case takes its new name, unqualified or after this.
    /// </summary>
    public static void Copyright_LorriVik_g2230(ref string line, bool isDeclaration, _g1882 state)
    {
        _g2176 type = FindType(StateTypeName(state), -1);
        if (type == null)
        {
            return;
        }
        foreach (string fieldName in type.Fields)
        {
            if (StringFunctions.IndexOfWord(line, fieldName, 0, false, true) == -1)
            {
                continue;
            }
            if (App._g21)
            {
                return;
            }
            ApplyRename(ref line, fieldName, MemberRename(type._g216, fieldName), true);
        }
    }

    /// <summary>
    /// Indexer access through this (readable twin: ConvertIndexerAccess): "this[i]" uses the
    /// type's default property, "Me(i)".
    /// </summary>
    public static void _g2231(ref string line, List<string> lines, int lineIndex, StringBuilder output, string typeName, bool isDeclaration, _g1882 state)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, "this", index + 1, false, true)) > -1)
        {
            int open = StringFunctions.NextNonWhiteIndex(line, index + "this".Length);
            if (open < 0 || open >= line.Length || line[open] != '[')
            {
                continue;
            }
            int close = _g233._g238(line, open, _g231.Square);
            if (close == -1)
            {
                continue;
            }
            string arguments = line.Substring(open + 1, close - open - 1);
            StringFunctions.ReplaceAt(ref line, index, close + 1 - index, "Me(" + arguments + ")");
        }
    }

    /// <summary>
    /// Delegate calls (readable twin: ConvertDelegateInvocations): a local, parameter or field of
    /// a delegate type called with an argument list is called through Invoke, which VB never
    /// confuses with an indexed or property access.
    /// </summary>
    public static void _g2232(ref string line, List<string> lines, int lineIndex, StringBuilder output, bool isDeclaration, _g1882 state)
    {
        List<Variable> candidates = new List<Variable>(variables);
        foreach (Variable variable in candidates)
        {
            if (variable.IsImplicit || variable.IsEvent || variable.ArraySuffix.Length > 0 || !IsDelegateTypeName(variable.TypeName, variable.TypeArguments))
            {
                continue;
            }
            if (App._g21)
            {
                return;
            }
            string name = variable.NewName.Length > 0 ? variable.NewName : variable.Name;
            int index = -1;
            while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, name, index + 1, false, true)) > -1)
            {
                int open = StringFunctions.NextNonWhiteIndex(line, index + name.Length);
                if (open < 0 || open >= line.Length || line[open] != '(')
                {
                    continue;
                }
                // "new Action(...)" creates the delegate, and a declaration names it.
                string before = line.Substring(0, index).TrimEnd();
                if (before.EndsWith("new", StringComparison.Ordinal) || before.EndsWith("New", StringComparison.Ordinal) || before.EndsWith("AddressOf", StringComparison.Ordinal))
                {
                    continue;
                }
                line = line.Substring(0, index + name.Length) + ".Invoke" + line.Substring(open);
            }
        }
    }

    /// <summary>
    /// ref and out arguments (readable twin: ConvertOutArguments): VB passes by reference without
    /// a keyword, so "ref x" and "out x" become "x"; "out var x" and "out int x" also declare x
    /// on a line of its own before the statement ("Dim x As Integer").
    /// </summary>
    public static void _g2233(ref string line, List<string> lines, int lineIndex, StringBuilder output, bool isDeclaration, _g1882 state)
    {
        if (line.IndexOf("out ", StringComparison.Ordinal) == -1 && line.IndexOf("ref ", StringComparison.Ordinal) == -1)
        {
            return;
        }
        string indent = StringFunctions.LeadingWhitespace(line);
        foreach (string modifier in new string[] { "out", "ref" })
        {
            int index = -1;
            while ((index = StringFunctions.IndexOfOutsideStringsNotMember(line, modifier, index + 1, false, true)) > -1)
            {
                if (App._g21)
                {
                    return;
                }
                // Only an argument modifier: right after '(' or ',' of an argument list.
                char previous = StringFunctions.PreviousNonWhiteChar(line, index - 1);
                if (previous != '(' && previous != ',')
                {
                    continue;
                }
                int argumentStart = StringFunctions.NextNonWhiteIndex(line, index + modifier.Length);
                if (argumentStart < 0)
                {
                    continue;
                }
                int argumentEnd = ArgumentEnd(line, argumentStart);
                string argument = line.Substring(argumentStart, argumentEnd - argumentStart).Trim();
                string variableName = argument;
                if (modifier == "out")
                {
                    string declaredType;
                    if (SplitOutDeclaration(argument, out declaredType, out variableName))
                    {
                        string declaration = indent + CSharpVisualBasic.Keywords.VBDim + " " + variableName;
                        if (declaredType != "var")
                        {
                            string vbType = _g756._g771(declaredType);
                            _g1738._g1751(ref vbType);
                            declaration += " " + CSharpVisualBasic.Keywords.VBAs + " " + vbType;
                        }
                        else
                        {
                            // Without a type VB declares an Object.
                            _g1823._g1827 = true;
                        }
                        if (output != null)
                        {
                            output.Append(StringFunctions.NewLine + declaration);
                        }
                        AddStatementLocal(variableName, declaredType == "var" ? "" : declaredType, state == null ? 0 : state._g1884.Count);
                    }
                }
                line = line.Substring(0, index) + variableName + line.Substring(argumentEnd);
                index += variableName.Length - 1;
            }
        }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// A type name without its type arguments or array suffix: "List&lt;int&gt;" and
    /// "List(Of Integer)" give "List".
    /// </summary>
    private static string PlainTypeName(string typeName)
    {
        string text = (typeName ?? "").Trim();
        int cut = text.IndexOf('<');
        int ofIndex = text.IndexOf("(Of ", StringComparison.Ordinal);
        if (ofIndex > -1 && (cut == -1 || ofIndex < cut))
        {
            cut = ofIndex;
        }
        int bracket = text.IndexOf('[');
        if (bracket > -1 && (cut == -1 || bracket < cut))
        {
            cut = bracket;
        }
        return cut > -1 ? text.Substring(0, cut).TrimEnd() : text;
    }

    private static string CurrentTypeName()
    {
        return Copyright_LorriVik_g1010._g1053();
    }

    private static string StateTypeName(_g1882 state)
    {
        return state != null && state._g1903.Length > 0 ? state._g1903 : CurrentTypeName();
    }

    /// <summary>
    /// The innermost variable of this name that passes the test: locals of the statement, then
    /// locals and parameters (deepest first), then fields and Me/MyBase.
    /// </summary>
    private static Variable FindVariable(string name, Predicate<Variable> test)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        for (int i = variables.Count - 1; i >= 0; i--)
        {
            Variable variable = variables[i];
            if ((variable.Name == name || variable.NewName == name) && variable.IsLocal && test(variable))
            {
                return variable;
            }
        }
        string currentType = CurrentTypeName();
        Variable other = null;
        for (int i = variables.Count - 1; i >= 0; i--)
        {
            Variable variable = variables[i];
            if (variable.IsLocal || (variable.Name != name && variable.NewName != name) || !test(variable))
            {
                continue;
            }
            if (currentType.Length == 0 || variable.ContainingType.Length == 0 || SameTypeName(variable.ContainingType, currentType))
            {
                return variable;
            }
            if (other == null)
            {
                other = variable;
            }
        }
        return other;
    }

    private static bool SameTypeName(string first, string second)
    {
        string a = PlainTypeName(first);
        string b = PlainTypeName(second);
        return a == b || a.EndsWith("." + b, StringComparison.Ordinal) || b.EndsWith("." + a, StringComparison.Ordinal);
    }

    private static bool HasMember(_g2176 type, string member)
    {
        foreach (string name in type.MemberNames)
        {
            if (name == member)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The rename of a member of a type that VB cannot keep, computed once per member: a field
    /// beside another member that differs only in case, or whose name differs from a type name
    /// only in case; a property beside a method that differs only in case; the later of two
    /// methods that differ only in case.
    /// </summary>
    private static Rename MemberRename(string typeName, string memberName)
    {
        _g2176 type = FindType(typeName, -1);
        if (type == null || string.IsNullOrEmpty(memberName))
        {
            return null;
        }
        string key = type._g216 + "|" + memberName;
        Rename rename;
        if (memberRenames.TryGetValue(key, out rename))
        {
            return rename;
        }
        rename = null;
        if (type.Fields.Contains(memberName))
        {
            foreach (string other in type.MemberNames)
            {
                if (other != memberName && string.Equals(other, memberName, StringComparison.OrdinalIgnoreCase) && !type.Fields.Contains(other))
                {
                    rename = new Rename(ConverterSettings.AddWordToDecl(memberName), _g1644.FieldSameNameAsOtherClassMember);
                    break;
                }
            }
            if (rename == null && DiffersFromTypeNameInCase(memberName))
            {
                rename = new Rename(ConverterSettings.AddWordToDecl(memberName), _g1644.SameNameAsType);
            }
        }
        else if (type.Properties.Contains(memberName))
        {
            foreach (string method in type.Methods.Keys)
            {
                if (method != memberName && string.Equals(method, memberName, StringComparison.OrdinalIgnoreCase))
                {
                    rename = new Rename(ConverterSettings.AddWordToProp(memberName), _g1644.MethodSameNameAsOtherMethod);
                    break;
                }
            }
        }
        else if (type.Methods.ContainsKey(memberName))
        {
            foreach (string method in type.Methods.Keys)
            {
                if (method != memberName && string.Equals(method, memberName, StringComparison.OrdinalIgnoreCase) && string.CompareOrdinal(method, memberName) < 0)
                {
                    rename = new Rename(ConverterSettings.AddWordToDecl(memberName), _g1644.MethodSameNameAsOtherMethod);
                    break;
                }
            }
        }
        memberRenames[key] = rename;
        return rename;
    }

    /// <summary>
    /// The rename of a local or parameter: VB would take it for a member of the type, for a type
    /// or for another local that differs only in case.
    /// </summary>
    private static Rename LocalRename(Variable local)
    {
        string name = local.Name;
        if (DiffersFromTypeNameInCase(name))
        {
            return new Rename(ConverterSettings.AddWordToDecl(name), _g1644.SameNameAsType);
        }
        _g2176 type = FindType(CurrentTypeName(), -1);
        if (type != null)
        {
            foreach (string member in type.MemberNames)
            {
                if (member != name && string.Equals(member, name, StringComparison.OrdinalIgnoreCase))
                {
                    return new Rename(ConverterSettings.AddWordToDecl(name), _g1644.LocalSameNameAsClassMember);
                }
            }
        }
        if (local.Depth > 0)
        {
            foreach (Variable other in variables)
            {
                if (other.IsLocal && other.Name != name && string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return new Rename(ConverterSettings.AddWordToDecl(name), _g1644.SameNameOtherLocal);
                }
            }
        }
        return null;
    }

    private static bool DiffersFromTypeNameInCase(string name)
    {
        foreach (string typeName in types.Keys)
        {
            if (typeName != name && string.Equals(typeName, name, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Replaces the member's uses (unqualified, or after this/Me) with its new name.
    /// </summary>
    private static void ApplyRename(ref string line, string name, Rename rename, bool allowThis)
    {
        if (rename == null)
        {
            return;
        }
        // Where a local or parameter of the same name is in scope, a bare name means the local;
        // only "this.name" reaches the member.
        ReplaceUnqualified(ref line, name, rename.NewName, allowThis, _g1256(name));
    }

    private static void ReplaceUnqualified(ref string line, string name, string newName, bool allowThis)
    {
        ReplaceUnqualified(ref line, name, newName, allowThis, false);
    }

    private static void ReplaceUnqualified(ref string line, string name, string newName, bool allowThis, bool onlyThroughThis)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfWord(line, name, index + 1, false, true)) > -1)
        {
            if (StringFunctions.IsInStringOrCharLiteral(line, index))
            {
                continue;
            }
            char previous = StringFunctions.PreviousNonWhiteChar(line, index - 1);
            if (previous != '.' && onlyThroughThis)
            {
                continue;
            }
            if (previous == '.')
            {
                if (!allowThis)
                {
                    continue;
                }
                int dot = line.LastIndexOf('.', index - 1);
                string qualifier = CharacterExtensionMethods.LastIdentifier(line.Substring(0, dot));
                if (qualifier != "this" && qualifier != "Me")
                {
                    continue;
                }
            }
            StringFunctions.ReplaceAt(ref line, index, name.Length, newName);
            index += newName.Length - 1;
        }
    }

    /// <summary>
    /// Inserts AddressOf before the method's name where it is used as a value.
    /// </summary>
    private static void InsertAddressOf(ref string line, string methodName, _g2176 type, bool isDeclaration)
    {
        // A name that is also a variable or property is read as that.
        if (type.Properties.Contains(methodName) || type.Fields.Contains(methodName) || _g1256(methodName))
        {
            return;
        }
        int index = -1;
        while ((index = StringFunctions.IndexOfWord(line, methodName, index + 1, false, true)) > -1)
        {
            if (StringFunctions.IsInStringOrCharLiteral(line, index))
            {
                continue;
            }
            int start = index;
            // "this.Handler" and "Me.Handler" are the same reference.
            if (index > 0 && line[index - 1] == '.')
            {
                string qualifier = CharacterExtensionMethods.LastIdentifier(line.Substring(0, index - 1));
                if (qualifier != "this" && qualifier != "Me" && qualifier != type.Name)
                {
                    continue;
                }
                start = index - 1 - qualifier.Length;
            }
            char next = StringFunctions.NextNonWhiteChar(line, index + methodName.Length);
            if (next == '(' || next == '<' || next == '.' || next == '[' || next == '=')
            {
                continue;
            }
            if (next != ',' && next != ')' && next != ';' && next != '\0' && next != ' ' && next != ':' && next != '}')
            {
                continue;
            }
            string before = line.Substring(0, start).TrimEnd();
            if (before.EndsWith("AddressOf", StringComparison.Ordinal) || before.EndsWith("nameof(", StringComparison.Ordinal) || before.EndsWith("new", StringComparison.Ordinal))
            {
                continue;
            }
            bool valuePosition = before.EndsWith("=", StringComparison.Ordinal) && !before.EndsWith("==", StringComparison.Ordinal) && !before.EndsWith("!=", StringComparison.Ordinal) && !before.EndsWith("<=", StringComparison.Ordinal) && !before.EndsWith(">=", StringComparison.Ordinal)
                || before.EndsWith("(", StringComparison.Ordinal) || before.EndsWith(",", StringComparison.Ordinal)
                || before.EndsWith("?", StringComparison.Ordinal) || before.EndsWith(":", StringComparison.Ordinal)
                || before == "return" || before.EndsWith(" return", StringComparison.Ordinal);
            if (!valuePosition)
            {
                continue;
            }
            line = line.Substring(0, start) + CSharpVisualBasic.Keywords.VBAddressOf + " " + line.Substring(start);
            index += CSharpVisualBasic.Keywords.VBAddressOf.Length + 1;
        }
    }

    /// <summary>
    /// "if (Changed != null)" or "if (null != Changed)" with nothing else on the line, in C# or in
    /// its VB form ("If Changed IsNot Nothing Then").
    /// </summary>
    private static bool IsNullCheckOf(string line, string eventName, out string condition)
    {
        condition = "";
        string text = line.Trim().TrimEnd(';').Trim();
        if (text.StartsWith("if", StringComparison.Ordinal))
        {
            int open = text.IndexOf('(');
            if (open == -1 || text.Substring(2, open - 2).Trim().Length > 0)
            {
                return false;
            }
            int close = _g233._g238(text, open, _g231.Round);
            if (close != text.Length - 1)
            {
                return false;
            }
            condition = text.Substring(open + 1, close - open - 1);
        }
        else if (text.StartsWith("If ", StringComparison.Ordinal) && text.EndsWith(" Then", StringComparison.Ordinal))
        {
            condition = text.Substring(3, text.Length - 3 - " Then".Length).Trim();
            if (condition.StartsWith("(", StringComparison.Ordinal) && _g233._g238(condition, 0, _g231.Round) == condition.Length - 1)
            {
                condition = condition.Substring(1, condition.Length - 2);
            }
        }
        else
        {
            return false;
        }
        condition = condition.Replace(" ", "");
        foreach (string qualifier in new string[] { "", "this.", "Me." })
        {
            string name = qualifier + eventName;
            if (condition == name + "!=null" || condition == "null!=" + name || condition == name + "IsNotNothing" || condition == "Not" + name + "IsNothing" || condition == name + "!=Nothing")
            {
                return true;
            }
        }
        return false;
    }

    private static bool RaisesEvent(string line, string eventName)
    {
        string text = line.Trim();
        if (text.StartsWith("this.", StringComparison.Ordinal))
        {
            text = text.Substring("this.".Length);
        }
        if (!text.StartsWith(eventName, StringComparison.Ordinal))
        {
            return false;
        }
        string rest = text.Substring(eventName.Length).TrimStart();
        return rest.StartsWith("(", StringComparison.Ordinal) || rest.StartsWith("?.Invoke(", StringComparison.Ordinal) || rest.StartsWith(".Invoke(", StringComparison.Ordinal);
    }

    /// <summary>
    /// "Changed(args);", "Changed?.Invoke(args);" or "Changed.Invoke(args);" as a statement, or
    /// after a one-line "if (...)" header, becomes "RaiseEvent Changed(args)".
    /// </summary>
    private static void ConvertEventRaise(ref string line, string eventName)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfWord(line, eventName, index + 1, false, true)) > -1)
        {
            if (StringFunctions.IsInStringOrCharLiteral(line, index))
            {
                continue;
            }
            int start = index;
            if (index > 0 && line[index - 1] == '.')
            {
                string qualifier = CharacterExtensionMethods.LastIdentifier(line.Substring(0, index - 1));
                if (qualifier != "this" && qualifier != "Me")
                {
                    continue;
                }
                start = index - 1 - qualifier.Length;
            }
            // The raise must start the statement (or follow a one-line if header).
            string before = line.Substring(0, start).Trim();
            bool afterIfHeader = before.EndsWith(")", StringComparison.Ordinal) && (before.StartsWith("if", StringComparison.Ordinal) || before.StartsWith("else", StringComparison.Ordinal))
                || before.EndsWith(" Then", StringComparison.Ordinal) && before.StartsWith("If ", StringComparison.Ordinal)
                || before == "else" || before == "Else";
            if (before.Length > 0 && !afterIfHeader)
            {
                continue;
            }
            int afterName = index + eventName.Length;
            string rest = line.Substring(afterName);
            string trimmedRest = rest.TrimStart();
            int open;
            if (trimmedRest.StartsWith("?.Invoke(", StringComparison.Ordinal))
            {
                open = afterName + (rest.Length - trimmedRest.Length) + "?.Invoke".Length;
            }
            else if (trimmedRest.StartsWith(".Invoke(", StringComparison.Ordinal))
            {
                open = afterName + (rest.Length - trimmedRest.Length) + ".Invoke".Length;
            }
            else if (trimmedRest.StartsWith("(", StringComparison.Ordinal))
            {
                open = afterName + (rest.Length - trimmedRest.Length);
            }
            else
            {
                continue;
            }
            int close = _g233._g238(line, open, _g231.Round);
            if (close == -1)
            {
                continue;
            }
            string arguments = line.Substring(open, close + 1 - open);
            string raise = CSharpVisualBasic.Keywords.VBRaiseEvent + " " + eventName + arguments;
            line = line.Substring(0, start) + raise + line.Substring(close + 1);
            index = start + raise.Length - 1;
        }
    }

    /// <summary>
    /// An event read as a value (not raised, not subscribed with += or -=) reads the VB backing
    /// field, which VB names after the event with "Event" added.
    /// </summary>
    private static void ConvertEventReads(ref string line, string eventName)
    {
        int index = -1;
        while ((index = StringFunctions.IndexOfWord(line, eventName, index + 1, false, true)) > -1)
        {
            if (StringFunctions.IsInStringOrCharLiteral(line, index))
            {
                continue;
            }
            if (index > 0 && line[index - 1] == '.')
            {
                string qualifier = CharacterExtensionMethods.LastIdentifier(line.Substring(0, index - 1));
                if (qualifier != "this" && qualifier != "Me")
                {
                    continue;
                }
            }
            string before = line.Substring(0, index).TrimEnd();
            if (before.EndsWith(CSharpVisualBasic.Keywords.VBRaiseEvent, StringComparison.Ordinal) || before.EndsWith("event", StringComparison.Ordinal) || before.EndsWith("nameof(", StringComparison.Ordinal) || before.EndsWith("NameOf(", StringComparison.Ordinal))
            {
                continue;
            }
            string rest = line.Substring(index + eventName.Length).TrimStart();
            if (rest.StartsWith("+=", StringComparison.Ordinal) || rest.StartsWith("-=", StringComparison.Ordinal) || rest.StartsWith("(", StringComparison.Ordinal))
            {
                continue;
            }
            StringFunctions.ReplaceAt(ref line, index, eventName.Length, eventName + "Event");
            index += "Event".Length;
        }
    }

    private static int NextCodeLine(List<string> lines, int lineIndex)
    {
        if (lines == null)
        {
            return -1;
        }
        for (int i = lineIndex + 1; i < lines.Count; i++)
        {
            string text = lines[i].Trim();
            if (text.Length == 0 || text == "ignore" || text.StartsWith("//", StringComparison.Ordinal) || text.StartsWith(App._g16, StringComparison.Ordinal))
            {
                continue;
            }
            return i;
        }
        return -1;
    }

    private static bool IsDelegateTypeName(string typeName, string typeArguments)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            return false;
        }
        string plain = PlainTypeName(typeName);
        if (frameworkDelegates.Contains(plain))
        {
            return true;
        }
        int arity = typeArguments != null && typeArguments.Length > 0 ? _g756._g766(typeArguments) : -1;
        return IsDelegate(plain, arity);
    }

    /// <summary>
    /// Where the argument starting at start ends: at the ',' or ')' that closes it on bracket
    /// level 0.
    /// </summary>
    private static int ArgumentEnd(string line, int start)
    {
        int depth = 0;
        for (int i = start; i < line.Length; i++)
        {
            char ch = line[i];
            if (ch == '"' || ch == '\'')
            {
                int end = ch == '"' ? StringFunctions.StringLiteralEnd(line, i) : StringFunctions.CharLiteralEnd(line, i);
                if (end > i)
                {
                    i = end;
                }
                continue;
            }
            if (ch == '(' || ch == '[' || ch == '<' || ch == '{')
            {
                depth++;
            }
            else if (ch == ')' || ch == ']' || ch == '>' || ch == '}')
            {
                if (depth == 0)
                {
                    return i;
                }
                depth--;
            }
            else if (ch == ',' && depth == 0)
            {
                return i;
            }
        }
        return line.Length;
    }

    /// <summary>
    /// "var x", "int x", "List&lt;int&gt; x": a declaration in an out argument.
    /// </summary>
    private static bool SplitOutDeclaration(string argument, out string typeName, out string variableName)
    {
        typeName = "";
        variableName = argument;
        int space = argument.LastIndexOf(' ');
        if (space <= 0)
        {
            return false;
        }
        string name = argument.Substring(space + 1).Trim();
        string type = argument.Substring(0, space).Trim();
        if (!CharacterExtensionMethods.IsValidIdentifier(name) || type.Length == 0)
        {
            return false;
        }
        typeName = type;
        variableName = name;
        return true;
    }

    #endregion
}
