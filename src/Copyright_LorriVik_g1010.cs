/// <summary>
/// Keeps static parsing context: a stack of type scopes and a stack of namespace names. Each scope
/// holds a name, type parameters, an argument list, constraints, related types and a note. It also
/// holds the type parameters and first constraints of the current method. Pushing or popping either
/// stack recomputes cached names: first the dotted nested and enclosing type names, then their
/// namespace-qualified forms, so getters return strings without walking the stacks. Most queries
/// read only the innermost scope on top, a few walk every scope, and the reset method clears
/// everything except the two mode flags.
/// </summary>
internal static class Copyright_LorriVik_g1010
{
    /// <summary>
    /// One level of type nesting; Constraints is assigned right after the push and RelatedTypes is
    /// created on first use, while Note starts as "" so a fresh scope never reads as null.
    /// </summary>
    private class TypeScope
    {
        public string Name;
        public System.Collections.Generic.List<string> TypeParameters;
        public System.Collections.Generic.List<string> Arguments;
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> Constraints;
        public System.Collections.Generic.List<string> RelatedTypes;
        public string Note = "";
        /// <summary>
        /// The static flag is read once, here, so scopes pushed before it is turned on never have
        /// their parameters passed to _g1561._g1571; a null parameter list skips registration.
        /// </summary>
        public TypeScope(string name, System.Collections.Generic.List<string> typeParameters)
        {
            this.Name = name;
            this.TypeParameters = typeParameters;
            if (Copyright_LorriVik_g1010.registerNames && this.TypeParameters != null)
            {
                foreach (string typeParameter in this.TypeParameters)
                {
                    _g1561._g1571(typeParameter);
                }
            }
        }
    }
    /// <summary>
    /// When true, parameters of new scopes and of each parsed method declaration are registered; it
    /// also decides which mode value _g1062 accepts.
    /// </summary>
    private static bool registerNames;
    /// <summary>
    /// Innermost type on top; Peek, ToArray and CopyTo all yield the top first, which the name
    /// building and lookups rely on.
    /// </summary>
    private static System.Collections.Generic.Stack<Copyright_LorriVik_g1010.TypeScope> typeStack = new System.Collections.Generic.Stack<Copyright_LorriVik_g1010.TypeScope>();
    /// <summary>
    /// Innermost namespace on top; a push in Java-code mode leaves exactly one entry.
    /// </summary>
    private static System.Collections.Generic.Stack<string> namespaceStack = new System.Collections.Generic.Stack<string>();
    /// <summary>
    /// These cached strings change only in UpdateTypeNames, UpdateNamespace, UpdateQualifiedNames
    /// and the reset method, and their getters return them as they are.
    /// </summary>
    private static string qualifiedTypeName = "";
    private static string qualifiedEnclosingTypeName = "";
    private static string currentNamespace = "";
    private static string nestedTypeName = "";
    private static string enclosingTypeName = "";
    private static System.Collections.Generic.List<string> enclosingTypeParameters = new System.Collections.Generic.List<string>();
    private static bool alternateMode;
    /// <summary>
    /// Null means no method is being tracked.
    /// </summary>
    private static System.Collections.Generic.List<string> methodTypeParameters = null;
    private static System.Collections.Generic.Dictionary<string, string> methodTypeConstraints;
    public static bool _g1019
    {
        get
        {
            return Copyright_LorriVik_g1010.registerNames;
        }
        set
        {
            Copyright_LorriVik_g1010.registerNames = value;
        }
    }
    /// <summary>
    /// Note of the innermost scope: reads give "" and writes are dropped when no type is open.
    /// </summary>
    public static string Copyright_LorriVik_g1020
    {
        get
        {
            if (Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0)
            {
                return Copyright_LorriVik_g1010.typeStack.Peek().Note;
            }
            return "";
        }
        set
        {
            if (Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0)
            {
                Copyright_LorriVik_g1010.typeStack.Peek().Note = value;
            }
        }
    }
    /// <summary>
    /// Same rule for the argument list, except that a read with no open type returns null.
    /// </summary>
    public static System.Collections.Generic.List<string> _g1021
    {
        get
        {
            if (Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0)
            {
                return Copyright_LorriVik_g1010.typeStack.Peek().Arguments;
            }
            return null;
        }
        set
        {
            if (Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0)
            {
                Copyright_LorriVik_g1010.typeStack.Peek().Arguments = value;
            }
        }
    }
    /// <summary>
    /// Returns "" when no scope is open, the top has no argument list, or index is at or past its
    /// count, e.g. two arguments and index 2.
    /// </summary>
    public static string _g1022(int index)
    {
        if (Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0)
        {
            System.Collections.Generic.List<string> arguments = Copyright_LorriVik_g1010.typeStack.Peek().Arguments;
            if (arguments != null && arguments.Count > index)
            {
                return arguments[index];
            }
        }
        return "";
    }
    public static bool _g1023
    {
        get
        {
            return Copyright_LorriVik_g1010.alternateMode;
        }
        set
        {
            Copyright_LorriVik_g1010.alternateMode = value;
        }
    }
    /// <summary>
    /// Clears both stacks, all cached names and the method state, but leaves registerNames and
    /// alternateMode as they were.
    /// </summary>
    public static void Copyright_LorriVik_g1025()
    {
        Copyright_LorriVik_g1010.nestedTypeName = "";
        Copyright_LorriVik_g1010.enclosingTypeName = "";
        Copyright_LorriVik_g1010.enclosingTypeParameters.Clear();
        Copyright_LorriVik_g1010.currentNamespace = "";
        Copyright_LorriVik_g1010.qualifiedTypeName = "";
        Copyright_LorriVik_g1010.qualifiedEnclosingTypeName = "";
        Copyright_LorriVik_g1010.namespaceStack.Clear();
        Copyright_LorriVik_g1010.typeStack.Clear();
        Copyright_LorriVik_g1010.methodTypeParameters = null;
        Copyright_LorriVik_g1010.methodTypeConstraints = null;
    }
    public static System.Collections.Generic.List<string> _g1026
    {
        get
        {
            return Copyright_LorriVik_g1010.methodTypeParameters;
        }
    }
    /// <summary>
    /// _g756 writes the parsed parameter list straight into the field and returns a constraint map,
    /// of which only entry [0] per parameter is kept: T constrained by X and Y stores X. A null map
    /// clears the old constraints, so none carry over from a previous method.
    /// </summary>
    public static void _g1028(string declaration)
    {
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> constraints;
        _g756.Copyright_LorriVik_g785(declaration, out Copyright_LorriVik_g1010.methodTypeParameters, out constraints);
        if (constraints == null)
        {
            Copyright_LorriVik_g1010.methodTypeConstraints = null;
        }
        else
        {
            Copyright_LorriVik_g1010.methodTypeConstraints = new System.Collections.Generic.Dictionary<string, string>();
            foreach (string typeParameter in constraints.Keys)
            {
                Copyright_LorriVik_g1010.methodTypeConstraints.Add(typeParameter, constraints[typeParameter][0]);
            }
        }
        if (Copyright_LorriVik_g1010._g1019 && Copyright_LorriVik_g1010.methodTypeParameters != null)
        {
            foreach (string typeParameter in Copyright_LorriVik_g1010.methodTypeParameters)
            {
                _g1561._g1571(typeParameter);
            }
        }
    }
    public static void _g1029()
    {
        Copyright_LorriVik_g1010.methodTypeParameters = null;
        Copyright_LorriVik_g1010.methodTypeConstraints = null;
    }
    public static int Copyright_LorriVik_g1030
    {
        get
        {
            if (Copyright_LorriVik_g1010.methodTypeParameters != null)
            {
                return Copyright_LorriVik_g1010.methodTypeParameters.Count;
            }
            return 0;
        }
    }
    public static bool _g1031
    {
        get
        {
            return Copyright_LorriVik_g1010.methodTypeParameters != null && Copyright_LorriVik_g1010.methodTypeParameters.Count > 0;
        }
    }
    /// <summary>
    /// Checks method-level parameters only; _g1034 covers the type-level ones.
    /// </summary>
    public static bool _g1032(string name)
    {
        return Copyright_LorriVik_g1010.methodTypeParameters != null && Copyright_LorriVik_g1010.methodTypeParameters.Contains(name);
    }
    /// <summary>
    /// Delegates the search in text to _g756._g764 over the method parameter list, which may be
    /// null; that call alone sets the out positions.
    /// </summary>
    public static bool _g1033(string text, string name, out int startIndex, out int endIndex)
    {
        return _g756._g764(Copyright_LorriVik_g1010.methodTypeParameters, text, name, out startIndex, out endIndex);
    }
    /// <summary>
    /// Walks every open scope, outer ones included, so a parameter of an enclosing generic type
    /// still counts inside a nested type.
    /// </summary>
    public static bool _g1034(string name)
    {
        if (Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0)
        {
            Copyright_LorriVik_g1010.TypeScope[] scopes = Copyright_LorriVik_g1010.typeStack.ToArray();
            foreach (Copyright_LorriVik_g1010.TypeScope scope in scopes)
            {
                if (scope.TypeParameters != null && scope.TypeParameters.Contains(name))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// The outs are preset to -1 so they are defined when no scope or no parameter list exists;
    /// only the innermost scope is searched.
    /// </summary>
    public static bool Copyright_LorriVik_g1035(string text, string name, out int startIndex, out int endIndex)
    {
        startIndex = -1;
        endIndex = -1;
        return Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0 && Copyright_LorriVik_g1010.typeStack.Peek().TypeParameters != null && _g756._g764(Copyright_LorriVik_g1010.typeStack.Peek().TypeParameters, text, name, out startIndex, out endIndex);
    }
    public static bool _g1036
    {
        get
        {
            return Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0 && Copyright_LorriVik_g1010.typeStack.Peek().TypeParameters != null && Copyright_LorriVik_g1010.typeStack.Peek().TypeParameters.Count > 0;
        }
    }
    public static System.Collections.Generic.List<string> _g1037
    {
        get
        {
            if (Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0 && Copyright_LorriVik_g1010.typeStack.Peek().TypeParameters != null)
            {
                return Copyright_LorriVik_g1010.typeStack.Peek().TypeParameters;
            }
            return null;
        }
    }
    public static int _g1038
    {
        get
        {
            if (Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0 && Copyright_LorriVik_g1010.typeStack.Peek().TypeParameters != null)
            {
                return Copyright_LorriVik_g1010.typeStack.Peek().TypeParameters.Count;
            }
            return 0;
        }
    }
    /// <summary>
    /// Formats the innermost scope's parameters, e.g. T and U give "&lt;T, U&gt;"; with none it
    /// returns "" rather than "&lt;&gt;".
    /// </summary>
    public static string _g1039
    {
        get
        {
            string text = "";
            System.Collections.Generic.List<string> typeParameters = Copyright_LorriVik_g1010._g1037;
            if (typeParameters != null && typeParameters.Count > 0)
            {
                foreach (string current in typeParameters)
                {
                    if (text.Length > 0)
                    {
                        text += ", ";
                    }
                    text += current;
                }
            }
            if (text.Length > 0)
            {
                return "<" + text + ">";
            }
            return "";
        }
    }
    /// <summary>
    /// Same format, built from the enclosing scope's parameters captured by UpdateTypeNames.
    /// </summary>
    public static string Copyright_LorriVik_g1040
    {
        get
        {
            string text = "";
            if (Copyright_LorriVik_g1010.enclosingTypeParameters.Count > 0)
            {
                foreach (string current in Copyright_LorriVik_g1010.enclosingTypeParameters)
                {
                    if (text.Length > 0)
                    {
                        text += ", ";
                    }
                    text += current;
                }
            }
            if (text.Length > 0)
            {
                return "<" + text + ">";
            }
            return "";
        }
    }
    /// <summary>
    /// Same list in the Of form, e.g. "(Of T, U)", or "" when the enclosing scope has none.
    /// </summary>
    public static string _g1041
    {
        get
        {
            string text = "";
            if (Copyright_LorriVik_g1010.enclosingTypeParameters.Count > 0)
            {
                foreach (string current in Copyright_LorriVik_g1010.enclosingTypeParameters)
                {
                    if (text.Length > 0)
                    {
                        text += ", ";
                    }
                    text += current;
                }
            }
            if (text.Length > 0)
            {
                return "(Of " + text + ")";
            }
            return "";
        }
    }
    public static int _g1042
    {
        get
        {
            return Copyright_LorriVik_g1010.typeStack.Count;
        }
    }
    /// <summary>
    /// A push whose name equals the current top's name is ignored entirely, constraints included,
    /// and adds no level.
    /// </summary>
    public static void _g1043(string name, System.Collections.Generic.List<string> typeParameters, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> constraints)
    {
        if (Copyright_LorriVik_g1010.typeStack.Count > 0 && Copyright_LorriVik_g1010.typeStack.Peek().Name == name)
        {
            return;
        }
        Copyright_LorriVik_g1010.typeStack.Push(new Copyright_LorriVik_g1010.TypeScope(name, typeParameters));
        Copyright_LorriVik_g1010.typeStack.Peek().Constraints = constraints;
        // Type names must be rebuilt before qualified names, which read them.
        Copyright_LorriVik_g1010.UpdateTypeNames();
        Copyright_LorriVik_g1010.UpdateQualifiedNames();
    }
    /// <summary>
    /// Appends the names _g1242._g1301 returns for text at position to the top scope's related
    /// types; nothing happens outside a type or for empty text.
    /// </summary>
    public static void Copyright_LorriVik_g1045(string text, int position)
    {
        if (Copyright_LorriVik_g1010.typeStack.Count > 0 && text.Length > 0)
        {
            if (Copyright_LorriVik_g1010.typeStack.Peek().RelatedTypes == null)
            {
                Copyright_LorriVik_g1010.typeStack.Peek().RelatedTypes = new System.Collections.Generic.List<string>();
            }
            System.Collections.Generic.List<string> collection = _g1242._g1301(text, position);
            Copyright_LorriVik_g1010.typeStack.Peek().RelatedTypes.AddRange(collection);
        }
    }
    /// <summary>
    /// Each name is split into a base and a generic part, the generic part is turned into a count
    /// with _g756._g766, and the base is looked up with that count through _g1242._g119. A hit adds
    /// the resolved name and then passes the same list to the found entry's _g1541; a miss adds the
    /// base name only. Duplicates are not filtered.
    /// </summary>
    public static void _g1046(System.Collections.Generic.List<string> typeNames)
    {
        if (Copyright_LorriVik_g1010.typeStack.Count > 0 && typeNames != null && typeNames.Count > 0)
        {
            if (Copyright_LorriVik_g1010.typeStack.Peek().RelatedTypes == null)
            {
                Copyright_LorriVik_g1010.typeStack.Peek().RelatedTypes = new System.Collections.Generic.List<string>();
            }
            foreach (string typeName in typeNames)
            {
                string baseName;
                string genericPart;
                _g756.Copyright_LorriVik_g770(typeName, out baseName, out genericPart);
                int count = _g756._g766(genericPart);
                string resolvedName;
                _g2176 typeInfo = _g1242._g119(baseName, count, out resolvedName);
                if (typeInfo != null)
                {
                    Copyright_LorriVik_g1010.typeStack.Peek().RelatedTypes.Add(resolvedName);
                    typeInfo._g1541(Copyright_LorriVik_g1010.typeStack.Peek().RelatedTypes);
                }
                else
                {
                    Copyright_LorriVik_g1010.typeStack.Peek().RelatedTypes.Add(baseName);
                }
            }
        }
    }
    /// <summary>
    /// Concatenates the related types of all open scopes, innermost first; null with no scope open,
    /// an empty list when no scope has any.
    /// </summary>
    public static System.Collections.Generic.List<string> _g1047
    {
        get
        {
            System.Collections.Generic.List<string> result;
            if (Copyright_LorriVik_g1010.typeStack.Count > 0)
            {
                System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                Copyright_LorriVik_g1010.TypeScope[] scopes = Copyright_LorriVik_g1010.typeStack.ToArray();
                foreach (Copyright_LorriVik_g1010.TypeScope scope in scopes)
                {
                    if (scope.RelatedTypes != null)
                    {
                        list.AddRange(scope.RelatedTypes);
                    }
                }
                result = list;
            }
            else
            {
                result = null;
            }
            return result;
        }
    }
    /// <summary>
    /// Checks only the innermost scope: true if a constraint of typeParameter equals typeName or
    /// passes _g1378's check against it; false with no scope, no constraint map or an unconstrained
    /// parameter.
    /// </summary>
    public static bool _g1048(string typeParameter, string typeName)
    {
        if (Copyright_LorriVik_g1010.typeStack.Count > 0 && Copyright_LorriVik_g1010.typeStack.Peek().Constraints != null && Copyright_LorriVik_g1010.typeStack.Peek().Constraints.ContainsKey(typeParameter))
        {
            foreach (string constraint in Copyright_LorriVik_g1010.typeStack.Peek().Constraints[typeParameter])
            {
                if (constraint == typeName)
                {
                    return true;
                }
                if (_g1378.Copyright_LorriVik_g1430(constraint, typeName))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Names are rebuilt even when nothing was popped, which leaves the cached names in their
    /// namespace-only state.
    /// </summary>
    public static void _g1049()
    {
        if (Copyright_LorriVik_g1010.typeStack.Count > 0)
        {
            Copyright_LorriVik_g1010.typeStack.Pop();
        }
        Copyright_LorriVik_g1010.UpdateTypeNames();
        Copyright_LorriVik_g1010.UpdateQualifiedNames();
    }
    public static int Copyright_LorriVik_g1050
    {
        get
        {
            return Copyright_LorriVik_g1010.namespaceStack.Count;
        }
    }
    /// <summary>
    /// A name equal to the current top is ignored. In Java-code mode the stack is cleared before
    /// the push, so pushing a then b leaves only b; otherwise names nest.
    /// </summary>
    public static void _g1051(string namespaceName)
    {
        if (Copyright_LorriVik_g1010.namespaceStack.Count > 0)
        {
            if (Copyright_LorriVik_g1010.namespaceStack.Peek() == namespaceName)
            {
                return;
            }
            if (App._g43 == Copyright_LorriVik_g0.JavaCode)
            {
                Copyright_LorriVik_g1010.namespaceStack.Clear();
                Copyright_LorriVik_g1010.namespaceStack.Push(namespaceName);
            }
            else
            {
                Copyright_LorriVik_g1010.namespaceStack.Push(namespaceName);
            }
        }
        else
        {
            Copyright_LorriVik_g1010.namespaceStack.Push(namespaceName);
        }
        Copyright_LorriVik_g1010.UpdateNamespace();
        Copyright_LorriVik_g1010.UpdateQualifiedNames();
    }
    /// <summary>
    /// Returns the popped innermost name; with nothing to pop it returns "" and recomputes nothing.
    /// </summary>
    public static string _g1052()
    {
        if (Copyright_LorriVik_g1010.namespaceStack.Count > 0)
        {
            string result = Copyright_LorriVik_g1010.namespaceStack.Pop();
            Copyright_LorriVik_g1010.UpdateNamespace();
            Copyright_LorriVik_g1010.UpdateQualifiedNames();
            return result;
        }
        return "";
    }
    public static string _g1053()
    {
        if (Copyright_LorriVik_g1010.typeStack == null || Copyright_LorriVik_g1010.typeStack.Count == 0)
        {
            return "";
        }
        return Copyright_LorriVik_g1010.typeStack.Peek().Name;
    }
    public static string _g1054
    {
        get
        {
            return Copyright_LorriVik_g1010.nestedTypeName;
        }
    }
    public static string Copyright_LorriVik_g1055
    {
        get
        {
            return Copyright_LorriVik_g1010.enclosingTypeName;
        }
    }
    /// <summary>
    /// CopyTo puts the top at index 0, so counting down from the last index joins names outermost
    /// first. At i == 1, the scope just below the top, the name built so far becomes the enclosing
    /// name and that scope's parameters are copied. Pushes A, B, C give [C, B, A], nested "A.B.C"
    /// and enclosing "A.B" with B's parameters. With one scope i never equals 1, so the enclosing
    /// name stays "". Empty names add no segment.
    /// </summary>
    private static void UpdateTypeNames()
    {
        Copyright_LorriVik_g1010.nestedTypeName = "";
        Copyright_LorriVik_g1010.enclosingTypeName = "";
        Copyright_LorriVik_g1010.enclosingTypeParameters.Clear();
        if (Copyright_LorriVik_g1010.typeStack != null && Copyright_LorriVik_g1010.typeStack.Count > 0)
        {
            Copyright_LorriVik_g1010.TypeScope[] array = new Copyright_LorriVik_g1010.TypeScope[Copyright_LorriVik_g1010.typeStack.Count];
            Copyright_LorriVik_g1010.typeStack.CopyTo(array, 0);
            for (int i = array.Length - 1; i > -1; i--)
            {
                if (array[i].Name.Length > 0)
                {
                    if (Copyright_LorriVik_g1010.nestedTypeName.Length == 0)
                    {
                        Copyright_LorriVik_g1010.nestedTypeName = array[i].Name;
                    }
                    else
                    {
                        Copyright_LorriVik_g1010.nestedTypeName = Copyright_LorriVik_g1010.nestedTypeName + "." + array[i].Name;
                    }
                }
                if (i == 1)
                {
                    Copyright_LorriVik_g1010.enclosingTypeName = Copyright_LorriVik_g1010.nestedTypeName;
                    if (array[i].TypeParameters != null)
                    {
                        foreach (string current in array[i].TypeParameters)
                        {
                            Copyright_LorriVik_g1010.enclosingTypeParameters.Add(current);
                        }
                    }
                }
            }
        }
    }
    public static string _g1056()
    {
        if (Copyright_LorriVik_g1010.namespaceStack.Count > 0)
        {
            return Copyright_LorriVik_g1010.namespaceStack.Peek();
        }
        return "";
    }
    /// <summary>
    /// ToArray lists the top first, so its last element is the bottom of the stack, the first
    /// namespace pushed.
    /// </summary>
    public static string _g1057
    {
        get
        {
            if (Copyright_LorriVik_g1010.namespaceStack.Count > 0)
            {
                return Copyright_LorriVik_g1010.namespaceStack.ToArray()[Copyright_LorriVik_g1010.namespaceStack.Count - 1];
            }
            return "";
        }
    }
    public static string _g1058
    {
        get
        {
            return Copyright_LorriVik_g1010.currentNamespace;
        }
    }
    /// <summary>
    /// An empty stack gives "" without calling _g1371; otherwise the whole stack is passed to it
    /// and its result is cached.
    /// </summary>
    private static void UpdateNamespace()
    {
        if (Copyright_LorriVik_g1010.namespaceStack == null || Copyright_LorriVik_g1010.namespaceStack.Count == 0)
        {
            Copyright_LorriVik_g1010.currentNamespace = "";
            return;
        }
        Copyright_LorriVik_g1010.currentNamespace = Copyright_LorriVik_g1315._g1371(Copyright_LorriVik_g1010.namespaceStack);
    }
    /// <summary>
    /// Lazily yields the enclosing type name and then each shorter prefix, dropping one trailing
    /// segment at a time, each qualified by the namespace if there is one: namespace N with
    /// enclosing A.B.C yields N.A.B.C, N.A.B, N.A. With no enclosing type nothing is yielded. State
    /// is read during enumeration, not at the call.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<string> _g1059()
    {
        if (Copyright_LorriVik_g1010.Copyright_LorriVik_g1055.Length > 0)
        {
            string typeName = Copyright_LorriVik_g1010.Copyright_LorriVik_g1055;
            if (Copyright_LorriVik_g1010._g1058.Length > 0)
            {
                yield return Copyright_LorriVik_g1010._g1058 + "." + typeName;
            }
            else
            {
                yield return typeName;
            }
            // Searching from position - 1 skips the dot just found; the loop ends when no dot lies
            // further left.
            int position = typeName.Length;
            while ((position = typeName.LastIndexOf('.', position - 1)) > -1)
            {
                if (Copyright_LorriVik_g1010._g1058.Length > 0)
                {
                    yield return Copyright_LorriVik_g1010._g1058 + "." + typeName.Substring(0, position);
                }
                else
                {
                    yield return typeName.Substring(0, position);
                }
            }
        }
    }
    public static string Copyright_LorriVik_g1060
    {
        get
        {
            return Copyright_LorriVik_g1010.qualifiedTypeName;
        }
    }
    public static string _g1061
    {
        get
        {
            return Copyright_LorriVik_g1010.qualifiedEnclosingTypeName;
        }
    }
    /// <summary>
    /// Namespace N with nested A.B gives N.A.B, no type gives N, and no namespace gives A.B; the
    /// enclosing form follows the same rule.
    /// </summary>
    private static void UpdateQualifiedNames()
    {
        string namespaceName = Copyright_LorriVik_g1010._g1058;
        string typeName = Copyright_LorriVik_g1010._g1054;
        if (typeName.Length > 0)
        {
            Copyright_LorriVik_g1010.qualifiedTypeName = ((namespaceName.Length > 0) ? (namespaceName + ".") : "") + typeName;
        }
        else
        {
            Copyright_LorriVik_g1010.qualifiedTypeName = namespaceName;
        }
        string enclosingName = Copyright_LorriVik_g1010.Copyright_LorriVik_g1055;
        if (enclosingName.Length > 0)
        {
            Copyright_LorriVik_g1010.qualifiedEnclosingTypeName = ((namespaceName.Length > 0) ? (namespaceName + ".") : "") + enclosingName;
            return;
        }
        Copyright_LorriVik_g1010.qualifiedEnclosingTypeName = namespaceName;
    }
    /// <summary>
    /// True only when mode matches the flag: 1 while registerNames is on, 0 while it is off; any
    /// other value gives false.
    /// </summary>
    public static bool _g1062(int mode)
    {
        if (Copyright_LorriVik_g1010._g1019)
        {
            if (mode == 1)
            {
                return true;
            }
        }
        else if (mode == 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Method constraints are checked first, so they shadow a type-level parameter with the same
    /// name; next comes the first constraint listed in the innermost scope, but only if that scope
    /// has type parameters. If neither has the parameter, it returns "".
    /// </summary>
    public static string _g1063(string typeParameter)
    {
        string result;
        if (Copyright_LorriVik_g1010.Copyright_LorriVik_g1030 > 0 && Copyright_LorriVik_g1010.methodTypeConstraints != null && Copyright_LorriVik_g1010.methodTypeConstraints.TryGetValue(typeParameter, out result))
        {
            return result;
        }
        if (Copyright_LorriVik_g1010.typeStack.Count > 0 && Copyright_LorriVik_g1010._g1038 > 0)
        {
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> constraints = Copyright_LorriVik_g1010.typeStack.Peek().Constraints;
            System.Collections.Generic.List<string> constraintList;
            if (constraints != null && constraints.TryGetValue(typeParameter, out constraintList))
            {
                return constraintList[0];
            }
        }
        return "";
    }
}
