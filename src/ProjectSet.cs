/// <summary>
/// Answers code-analysis questions across several projects by asking each entry of projects in list
/// order and taking the first answer, so the list order decides which project wins. Keyword, class,
/// interface and value lookups are memoized in dictionaries until ClearCaches. Class-oriented
/// lookups also pin a class name to the first project that answered, and then ask only that
/// project. Several methods walk every dot outside string literals in an expression, read the
/// identifier after it and hand that identifier and its offset to the projects. Some of these
/// methods may rewrite the text passed by ref.
/// </summary>
class ProjectSet
{
    /// <summary>
    /// Forces later keyword, class, interface and value queries to go back to the projects;
    /// classProjects is not cleared, so class lookups keep routing to the project that first
    /// answered.
    /// </summary>
    public void ClearCaches()
    {
        keywordCache.Clear();
        classCache.Clear();
        interfaceCache.Clear();
        valueCache.Clear();
    }
    /// <summary>
    /// Gives the project pinned to className, or null when none has been pinned yet.
    /// </summary>
    private Project GetClassProject(string className)
    {
        Project c;
        if (classProjects.TryGetValue(className, out c))
            return c;
        return null;
    }
    /// <summary>
    /// The first owner recorded wins, and later calls for the same name are ignored; no shown
    /// method removes entries, so a pin lasts for the life of the object.
    /// </summary>
    private void SetClassProject(string className, Project project)
    {
        if (!classProjects.ContainsKey(className))
            classProjects.Add(className, project);
    }
    /// <summary>
    /// Builds a new dictionary on every read, so edits to it never reach the projects; a key found
    /// in several projects gets their lists joined in project order, e.g. [a] then [b] gives [a,
    /// b].
    /// </summary>
    public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<NamedItem>> NamedItems
    {
        get { 
				System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<NamedItem>> dic = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<NamedItem>>();
				
				foreach (Project proj in projects)
					foreach (string s in proj.NamedItems.Keys)
					{
						if (!dic.ContainsKey(s))
							dic.Add(s, new System.Collections.Generic.List<NamedItem>());
						
						foreach (NamedItem item in proj.NamedItems[s])
							dic[s].Add(item);
					}

				return dic;
			}
    }
    /// <summary>
    /// Like the other yes/no fan-outs here, this stops at the first project that says true and
    /// gives false when projects is empty.
    /// </summary>
    public bool ContainsName(string name)
    {
        foreach (Project proj in projects)
			if (proj.ContainsName(name))
				return true;

		return false;
    }
    public bool ContainsType(string text)
    {
        foreach (Project proj in projects)
			if (proj.ContainsType(text))
				return true;

		return false;
    }
    public bool TryGetMember(string text, string context, out ProjectMember member)
    {
        // Set up front so the out value is defined even with no projects; after a miss it holds
        // whatever the last project wrote.
        member = null;

		foreach (Project proj in projects)
			if (proj.TryGetMember(text, context, out member))
				return true;
			
		return false;
    }
    /// <summary>
    /// Tries each dot-qualified name in turn; for "obj.Name.Length" it offers "Name" at offset 4
    /// and then "Length" at offset 9, until some project claims one.
    /// </summary>
    public bool HasQualifiedMember(string text, string context)
    {
        if (projects.Count == 0)
			return false;
			
		int start = -1;
		// start + 1 resumes just past the previous dot, and dots inside string literals are
		// skipped by the helper.
		while ((start = TextUtils.IndexOfOutsideStrings(text, '.', start + 1)) > -1)
		{
			// A cancel is checked once per dot and reads as false, the same result as no match.
			if (App.CancelRequested)
				return false;
			
			// A trailing dot has nothing after it, so the scan ends there.
			if (start == text.Length - 1)
				break;

			string name = Identifiers.ReadIdentifier(text.Substring(start + 1));
			
			// When no identifier follows this dot, it is skipped and the next dot is tried.
			if (name.Length == 0)
				continue;
				
			foreach (Project proj in projects)
				if (proj.HasQualifiedMember(text, context, name, start + 1))
					return true;
		}
		
		return false;
    }
    public bool IsMemberOf(string text, string name, int position)
    {
        foreach (Project proj in projects)
			if (proj.IsMemberOf(text, name, position))
				return true;

		return false;
    }
    /// <summary>
    /// The first non-null list wins, and an empty list still counts as an answer.
    /// </summary>
    public System.Collections.Generic.List<SourceFile> FindFiles(string text, string name, int position)
    {
        foreach (Project proj in projects)
		{
			System.Collections.Generic.List<SourceFile> files = proj.FindFiles(text, name, position);
			if (files != null)
				return files;
		}

		return null;
    }
    /// <summary>
    /// When className is already pinned, only that project is asked, and a null from it ends the
    /// search without trying the others.
    /// </summary>
    public System.Collections.Generic.List<SourceFile> FindClassFiles(string className, int position)
    {
        Project classProj = GetClassProject(className);
		if (classProj != null)
		{
			System.Collections.Generic.List<SourceFile> files = classProj.FindClassFiles(className, position);
			if (files != null)
				return files;
		}
		else
		{
			foreach (Project proj in projects)
			{
				System.Collections.Generic.List<SourceFile> files = proj.FindClassFiles(className, position);
				if (files != null)
				{
					// Pins the class to the project that found its files, which speeds up later
					// class lookups.
					SetClassProject(className, proj);
					return files;
				}
			}
		}

		return null;
    }
    /// <summary>
    /// Each project may rewrite text; the loop rereads text on every pass, but start is not
    /// shifted, so the next dot is searched for from the old index in the new string.
    /// </summary>
    public void ConvertMemberAccess(ref string text, bool convertAll, ConversionOptions options, System.Collections.Generic.List<string> names, int position, string context)
    {
        if (projects.Count == 0)
			return;
			
		int start = -1;
		while ((start = TextUtils.IndexOfOutsideStrings(text, '.', start + 1)) > -1)
		{
			if (App.CancelRequested)
				return;
			
			if (start == text.Length - 1)
				return;

			string name = Identifiers.ReadIdentifier(text.Substring(start + 1));
			
			if (name.Length == 0)
				continue;
				
			// Only the first project that reports a conversion handles this dot, and then the scan
			// moves on.
			foreach (Project proj in projects)
				if (proj.ConvertMemberAccess(ref text, convertAll, options, names, position, context, name, start + 1))
					break;
		}
    }
    public bool HasMethod(string text, string methodName, int position)
    {
        foreach (Project proj in projects)
			if (proj.HasMethod(text, methodName, position))
				return true;
				
		return false;
    }
    /// <summary>
    /// Returns the first non-null container; projects later in the list are never asked once one
    /// answers.
    /// </summary>
    public TypeDefinition.Container FindContainer(string text, string context, int position)
    {
        TypeDefinition.Container container = null;
		foreach (Project proj in projects)
		{
			container = proj.FindContainer(text, context, position);
			if (container != null)
				return container;
		}
		
		return null;
    }
    /// <summary>
    /// The first non-null set wins, so an empty set from an early project hides the later ones.
    /// </summary>
    public System.Collections.Generic.HashSet<string> GetTypes(string text, int position)
    {
        System.Collections.Generic.HashSet<string> types = null;
		foreach (Project proj in projects)
		{
			types = proj.GetTypes(text, position);
			if (types != null)
				return types;
		}

		return null;
    }
    public System.Collections.Generic.HashSet<string> GetMethods(string className, int position)
    {
        System.Collections.Generic.HashSet<string> methods = null;
		foreach (Project proj in projects)
		{
			methods = proj.GetMethods(className, position);
			if (methods != null)
				return methods;
		}

		return null;
    }
    /// <summary>
    /// Decides whether text is Type.Member for a known type, optionally followed by a bitwise
    /// operator.
    /// </summary>
    public bool IsQualifiedTypeExpression(string text)
    {
        // Without a dot there can be no qualifier, so the stripping and lookups are skipped.
        if (text.IndexOf('.') == -1)
			return false;
		
		string textTemp =
			TypeNames.StripTrailing(text, -1, StripOptions.None).Trim();
			
		if (textTemp.Length == 0)
			return false;
		
		// Something was stripped off the end; that is accepted only when the character just after
		// the kept part is '|', '&' or '^'.
		if (textTemp.Length < text.Length)
		{
			int pos = textTemp.Length;
			char c = TextUtils.CharAt(text, pos);
			if (c != '|' && c != '&' && c != '^') // Check for bitwise OR and AND
				return false;
		}

		int last = textTemp.LastIndexOf('.');
		if (last == -1)
			return false;
			
		// Everything before the last dot is the candidate type; for "Outer.Inner.Value" the prefix
		// "Outer.Inner" is checked, with generic arguments removed.
		string typeName = TypeNames.RemoveGenerics(textTemp.Substring(0, last));
		if (typeName.Length == 0)
			return false;
		
		if (IsKnownType(typeName))
			return true;
			
		return false;
    }
    public bool IsKnownType(string text)
    {
        foreach (Project proj in projects)
			if (proj.IsKnownType(text))
				return true;

		return false;
    }
    /// <summary>
    /// Results, including negatives, are cached in classCache under the full text.
    /// </summary>
    public bool IsClassType(string text)
    {
        bool found;
		if (classCache.TryGetValue(text, out found))
			return found;
			
		// Built-in types are recorded as not classes without asking any project.
		if (BuiltInTypes.IsBuiltIn(text, 0))
		{
			classCache.Add(text, false);
			return false;
		}
		
		// Projects get both the full text and the name with generics removed, so each form can be
		// matched.
		string typeName = TypeNames.RemoveGenerics(text);
		
		foreach (Project proj in projects)
			if (proj.IsClassType(text, typeName))
			{
				classCache.Add(text, true);
				return true;
			}
			
		classCache.Add(text, false);
		return false;
    }
    /// <summary>
    /// Shares classCache with IsClassType, so an answer cached by either method is returned by the
    /// other for the same string.
    /// </summary>
    public bool IsClass(string className)
    {
        bool found;
		if (classCache.TryGetValue(className, out found))
			return found;
			
		if (BuiltInTypes.IsBuiltIn(className, 0))
		{
			classCache.Add(className, false);
			return false;
		}
		
		Project classProj = GetClassProject(className);
		// A pinned project is the only one asked; if it says no, false is cached even if another
		// project might say yes.
		if (classProj != null)
		{
			if (classProj.IsClass(className))
			{
				classCache.Add(className, true);
				return true;
			}
		}
		else
		{
			foreach (Project proj in projects)
				if (proj.IsClass(className))
				{
					classCache.Add(className, true);
					SetClassProject(className, proj);
					return true;
				}
		}
		
		// Misses are cached too, so a name stays "not a class" until ClearCaches runs.
		classCache.Add(className, false);
		return false;
    }
    /// <summary>
    /// Unlike the class and interface checks, this one has no cache, so every call goes to the
    /// projects.
    /// </summary>
    public bool IsStructureType(string text)
    {
        if (BuiltInTypes.IsBuiltIn(text, 0))
			return false;

		string typeName = TypeNames.RemoveGenerics(text);
		
		foreach (Project proj in projects)
			if (proj.IsStructureType(text, typeName))
				return true;
				
		return false;
    }
    /// <summary>
    /// Same scheme as IsClassType, but with its own interfaceCache.
    /// </summary>
    public bool IsInterfaceType(string text)
    {
        bool found;
		if (interfaceCache.TryGetValue(text, out found))
			return found;
			
		if (BuiltInTypes.IsBuiltIn(text, 0))
		{
			interfaceCache.Add(text, false);
			return false;
		}
		
		string typeName = TypeNames.RemoveGenerics(text);
		
		foreach (Project proj in projects)
			if (proj.IsInterfaceType(text, typeName))
			{
				interfaceCache.Add(text, true);
				return true;
			}
			
		interfaceCache.Add(text, false);
		return false;
    }
    /// <summary>
    /// Routing uses the same classProjects map as the class lookups, so a pin set by IsClass or
    /// FindClassFiles decides which project is asked here.
    /// </summary>
    public bool IsInterface(string className)
    {
        bool found;
		if (interfaceCache.TryGetValue(className, out found))
			return found;
			
		if (BuiltInTypes.IsBuiltIn(className, 0))
		{
			interfaceCache.Add(className, false);
			return false;
		}
		
		Project classProj = GetClassProject(className);
		if (classProj != null)
		{
			if (classProj.IsInterface(className))
			{
				interfaceCache.Add(className, true);
				return true;
			}
		}
		else
		{
			foreach (Project proj in projects)
				if (proj.IsInterface(className))
				{
					interfaceCache.Add(className, true);
					SetClassProject(className, proj);
					return true;
				}
		}
		
		interfaceCache.Add(className, false);
		return false;
    }
    /// <summary>
    /// The first non-null member set wins, in project order.
    /// </summary>
    public System.Collections.Generic.HashSet<MemberEntry> GetMembers(string text, int position)
    {
        System.Collections.Generic.HashSet<MemberEntry> output = null;
		foreach (Project proj in projects)
		{
			output = proj.GetMembers(text, position);
			if (output != null)
				return output;
		}

		return null;
    }
    public bool IsClassMember(string text, int position)
    {
        string className = TypeNames.RemoveGenerics(text);
		
		foreach (Project proj in projects)
			if (proj.IsClassMember(text, className, position))
				return true;
				
		return false;
    }
    /// <summary>
    /// Returns the first non-null container found by the projects, or null.
    /// </summary>
    public MethodContainer FindMethodContainer(string text, int position)
    {
        MethodContainer container = null;
		foreach (Project proj in projects)
		{
			container = proj.FindMethodContainer(text, position);
			if (container != null)
				return container;
		}
		
		return null;
    }
    public bool IsLocalVariable(string text, int position)
    {
        foreach (Project proj in projects)
			if (proj.IsLocalVariable(text, position))
				return true;
				
		return false;
    }
    public bool IsField(string text, int position)
    {
        foreach (Project proj in projects)
			if (proj.IsField(text, position))
				return true;
				
		return false;
    }
    /// <summary>
    /// An empty string from a project counts as no answer, and the method gives null rather than ""
    /// when nothing is found.
    /// </summary>
    public string GetVariableType(string text, int position)
    {
        string type;
		foreach (Project proj in projects)
		{
			type = proj.GetVariableType(text, position);
			if (type != null && type.Length > 0)
				return type;
		}

		return null;
    }
    public bool IsProperty(string text, int position)
    {
        foreach (Project proj in projects)
			if (proj.IsProperty(text, position))
				return true;

		return false;
    }
    public bool IsEvent(string text, int position)
    {
        foreach (Project proj in projects)
			if (proj.IsEvent(text, position))
				return true;

		return false;
    }
    /// <summary>
    /// The first project that gives a non-null map wins, even an empty one.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, LocalType> GetLocalTypes(string text, int position)
    {
        System.Collections.Generic.Dictionary<string, LocalType> localTypes;
		foreach (Project proj in projects)
		{
			localTypes = proj.GetLocalTypes(text, position);
			if (localTypes != null)
				return localTypes;
		}
		
		return null;
    }
    /// <summary>
    /// Every out value comes from the project that answered; on failure all are reset, with
    /// parameterTypes null and the strings empty.
    /// </summary>
    public bool TryResolveMethod(string text, string context, int position, string typeName, int index, System.Collections.Generic.List<string> argNames, string argsText, out string methodName, out string returnType, out System.Collections.Generic.List<string> parameterTypes, out string declaringType, bool isStatic)
    {
        foreach (Project proj in projects)
			if (proj.TryResolveMethod(text, context, position, typeName, index, argNames, argsText, out methodName, out returnType, out parameterTypes, out declaringType, isStatic))
				return true;
		
		methodName = "";
		returnType = "";
		parameterTypes = null;
		declaringType = "";
		return false;
    }
    /// <summary>
    /// returnType is set to "" when no project can give it.
    /// </summary>
    public bool TryGetReturnType(string text, string context, int position, out string returnType, bool isStatic)
    {
        foreach (Project proj in projects)
			if (proj.TryGetReturnType(text, context, position, out returnType, isStatic))
				return true;

		returnType = "";
		return false;
    }
    /// <summary>
    /// Split may rewrite text through ref, and the projects then see the rewritten text.
    /// </summary>
    public bool IsMethodCall(string text)
    {
        if (projects.Count == 0)
			return false;
			
		string methodName;
        bool hasArgs;
        string argsText;
        bool postArgsText;
		
		MethodCallParser.Split(ref text, out methodName, out argsText, out hasArgs, out postArgsText);

		// Without an argument list or a method name the text is not a call.
		if (!hasArgs || methodName.Length == 0)
			return false;
			
		// Text that continues after the argument list is not treated as a plain method call.
		if (postArgsText)
			return false;
			
		foreach (Project proj in projects)
			if (proj.IsMethodCall(text, argsText, methodName))
				return true;

		return false;
    }
    /// <summary>
    /// Every project gets a turn in order, and each sees the rewrites made by the ones before it;
    /// text with no '(' or no '.' is left alone.
    /// </summary>
    public void FixMethodCalls(ref string text)
    {
        if (text.IndexOf('(') == -1)
			return;
		
		if (text.IndexOf('.') == -1)
			return;
			
		foreach (Project proj in projects)
			proj.FixMethodCalls(ref text);
    }
    /// <summary>
    /// Only forwards the reset; the caches and class pins in this object are kept.
    /// </summary>
    public void ResetProjects()
    {
        foreach (Project proj in projects)
			proj.ResetProjects();
    }
    public bool ContainsProject(Project project)
    {
        return projects.Contains(project);
    }
    /// <summary>
    /// Misses are cached as "", so a repeated miss returns at once without asking the projects
    /// again.
    /// </summary>
    public string GetValue(string text, int position)
    {
        string vs;
		if (valueCache.TryGetValue(text, out vs))
			return vs;
			
		string output;
		foreach (Project proj in projects)
		{
			output = proj.GetValue(text, position);
			if (output.Length > 0)
			{
				valueCache.Add(text, output);
				return output;
			}
		}
		
		valueCache.Add(text, "");
		return "";
    }
    /// <summary>
    /// Same pinned-project routing as FindClassFiles; baseTypes is null whenever the result is
    /// false.
    /// </summary>
    public bool TryGetBaseTypes(string className, int position, out System.Collections.Generic.List<string> baseTypes)
    {
        Project classProj = GetClassProject(className);
		if (classProj != null)
		{
			if (classProj.TryGetBaseTypes(className, position, out baseTypes))
				return true;
		}
		else
		{
			foreach (Project proj in projects)
				if (proj.TryGetBaseTypes(className, position, out baseTypes))
				{
					SetClassProject(className, proj);
					return true;
				}
		}
			
		baseTypes = null;
		return false;
    }
    /// <summary>
    /// Same routing as TryGetBaseTypes; methods is null whenever the result is false.
    /// </summary>
    public bool TryGetMethodList(string className, int position, out System.Collections.Generic.List<MethodEntry> methods)
    {
        Project classProj = GetClassProject(className);
		if (classProj != null)
		{
			if (classProj.TryGetMethodList(className, position, out methods))
				return true;
		}
		else
		{
			foreach (Project proj in projects)
				if (proj.TryGetMethodList(className, position, out methods))
				{
					SetClassProject(className, proj);
					return true;
				}
		}
			
		methods = null;
		return false;
    }
    /// <summary>
    /// Only dots followed by an identifier and then directly by '(' with a non-empty argument list
    /// reach the projects.
    /// </summary>
    public void ConvertArguments(ref string text, bool convertAll, string context, System.Text.StringBuilder output, System.Collections.Generic.List<string> names, int position)
    {
        if (text.IndexOf('(') == -1)
			return;
			
		if (projects.Count == 0)
			return;
			
		int start = -1;
		while ((start = TextUtils.IndexOfOutsideStrings(text, '.', start + 1)) > -1)
		{
			if (App.CancelRequested)
				return;
			
			if (start == text.Length - 1)
				return;

			string name = Identifiers.ReadIdentifier(text.Substring(start + 1));
			
			if (name.Length == 0)
				continue;
				
			// For "a.Foo(x)" the dot is at 1, so nameStart is 2 and afterName is 5, which holds
			// '('.
			int nameStart = start + 1;
			int afterName = nameStart + name.Length;
			
			// A name running to the end of the text cannot have arguments.
			if (afterName == text.Length)
				continue;
			
			if (TextUtils.CharAt(text, afterName) != '(')
				continue;

			// The check above places '(' at afterName, so parenStart equals afterName here.
			int parenStart = text.IndexOf('(', afterName);
			// Calls such as "a.Foo()" have no arguments to convert and are skipped.
			if (parenStart + 1 < text.Length && TextUtils.CharAt(text, parenStart + 1) == ')')
				continue;
				
			foreach (Project proj in projects)
				if (proj.ConvertArguments(ref text, convertAll, context, name, nameStart, output, names, position))
				{
					// After a conversion the scan resumes two characters past this dot rather than
					// one.
					++start;
					break;
				}
		}
    }
    /// <summary>
    /// Same dot walk as ConvertMemberAccess; the first project that reports a conversion handles
    /// each name, and text may be rewritten on the way.
    /// </summary>
    public void ConvertMemberReferences(ref string text, string context, bool convertAll, ConversionOptions options)
    {
        if (projects.Count == 0)
			return;
			
		int start = -1;
		while ((start = TextUtils.IndexOfOutsideStrings(text, '.', start + 1)) > -1)
		{
			if (App.CancelRequested)
				return;
			
			if (start == text.Length - 1)
				return;

			string name = Identifiers.ReadIdentifier(text.Substring(start + 1));
			
			if (name.Length == 0)
				continue;
				
			foreach (Project proj in projects)
				if (proj.ConvertMemberReferences(ref text, context, convertAll, options, name, start + 1))
					break;
		}
    }
    /// <summary>
    /// Registration stops at the first project that accepts the member; if none accepts it, nothing
    /// happens.
    /// </summary>
    public void RegisterMember(string text, string typeName, string memberName, int lineNumber)
    {
        foreach (Project proj in projects)
			if (proj.RegisterMember(text, typeName, memberName, lineNumber))
				return;
    }
    /// <summary>
    /// The three outputs start empty, so they are defined on every false return.
    /// </summary>
    public bool TryGetMethodSignature(string text, out string parameterNames, out string parameterTypes, out string parameterValues)
    {
        parameterNames = "";
        parameterTypes = "";
        parameterValues = "";
        
        if (projects.Count == 0)
			return false;
			
		string methodName;
        bool hasArgs;
        string argsText;
        bool postArgsText;

		// Split may rewrite text, and the rewritten form is what the projects receive.
		MethodCallParser.Split(ref text, out methodName, out argsText, out hasArgs, out postArgsText);

		if (!hasArgs || methodName.Length == 0)
			return false;
			
		// Passed by ref and starting null, so work one project records in them is handed on to the
		// next project tried.
		string argsNames = null;
		string argsTypes = null;
		string argsValues = null;
		foreach (Project proj in projects)
			if (proj.TryGetMethodSignature(text, argsText, ref argsNames, ref argsTypes, ref argsValues, methodName, out parameterNames, out parameterTypes, out parameterValues, postArgsText))
				return true;

		return false;
    }
    /// <summary>
    /// All flags start false and stay false when text has no dot, there are no projects or the text
    /// is not a call.
    /// </summary>
    public bool TryGetParameterModifiers(string text, out bool isRef, out bool isOut, out bool isParams, out bool isOptional, out bool isExtension)
    {
        isRef = false;
        isOut = false;
        isParams = false;
        isOptional = false;
        isExtension = false;
        
        if (text.IndexOf('.') == -1)
			return false;
			
		if (projects.Count == 0)
			return false;
			
		string methodName;
        bool hasArgs;
        string argsText;
        bool postArgsText;

		MethodCallParser.Split(ref text, out methodName, out argsText, out hasArgs, out postArgsText);

		if (!hasArgs || methodName.Length == 0)
			return false;
		
		// Shared by ref across projects, as in TryGetMethodSignature.
		string argsNames = null;
		string argsTypes = null;
		string argsValues = null;
		
		foreach (Project proj in projects)
			if (proj.TryGetParameterModifiers(text, argsText, ref argsNames, ref argsTypes, ref argsValues, methodName, postArgsText, out isRef, out isOut, out isParams, out isOptional, out isExtension))
				return true;
				
		return false;
    }
    /// <summary>
    /// Only dotted calls with an argument list are looked up; argsNames is shared across projects
    /// by ref.
    /// </summary>
    public bool HasOptionalParameters(string text, string context)
    {
        if (text.IndexOf('.') == -1)
			return false;
			
		if (projects.Count == 0)
			return false;
			
		string methodName;
        bool hasArgs;
        string argsText;
        bool postArgsText;

		MethodCallParser.Split(ref text, out methodName, out argsText, out hasArgs, out postArgsText);

		if (!hasArgs || methodName.Length == 0)
			return false;
		
		string argsNames = null;
		
		foreach (Project proj in projects)
			if (proj.HasOptionalParameters(text, context, ref argsNames, methodName))
				return true;
				
		return false;
    }
    /// <summary>
    /// Looks up the raw text first, then its normalized form; results are cached under the
    /// normalized form when normalization gives a non-empty string.
    /// </summary>
    public bool IsKeyword(string text, int position)
    {
        bool isKeyword;
		if (keywordCache.TryGetValue(text, out isKeyword))
			return isKeyword;
			
		string textTemp = Keywords.Normalize(text);
		if (textTemp.Length > 0)
		{
			if (keywordCache.TryGetValue(textTemp, out isKeyword))
				return isKeyword;
			
			// From here on the normalized form is both the query and the cache key.
			text = textTemp;
		}
		
		TypeNames.RemoveGenerics(text);

		foreach (Project proj in projects)
			if (proj.IsKeyword(text, position))
			{
				// keywordCache entries are added only after the TryGetValue checks above missed,
				// so Add never meets an existing key.
				keywordCache.Add(text, true);
				return true;
			}
				
		keywordCache.Add(text, false);
		return false;
    }
    /// <summary>
    /// On a cache hit, keyword is the key that matched, the raw or normalized text, since the cache
    /// does not keep the project's keyword.
    /// </summary>
    public bool IsKeyword(string text, int position, out string keyword)
    {
        bool isKeyword;
		if (keywordCache.TryGetValue(text, out isKeyword))
		{
			keyword = text;
			return isKeyword;
		}
			
		string textTemp = Keywords.Normalize(text);
		if (textTemp.Length > 0)
		{
			if (keywordCache.TryGetValue(textTemp, out isKeyword))
			{
				keyword = textTemp;
				return isKeyword;
			}
			
			text = textTemp;
		}

		foreach (Project proj in projects)
			if (proj.IsKeyword(text, position, out keyword))
			{
				keywordCache.Add(text, true);
				return true;
			}
				
		keywordCache.Add(text, false);
		// keyword is set to "" on a miss so the out value is always defined.
		keyword = "";
		return false;
    }
    /// <summary>
    /// Returns the first non-null definition in project order.
    /// </summary>
    public TypeDefinition FindType(string text, int position)
    {
        TypeDefinition type;
        foreach (Project proj in projects)
        {
            type = proj.FindType(text, position);
            if (type != null)
                return type;
        }
        return null;
    }

    /// <summary>
    /// List order is priority order: every fan-out asks the projects from the first entry to the
    /// last.
    /// </summary>
    protected System.Collections.Generic.List<Project> projects = new System.Collections.Generic.List<Project>();
    /// <summary>
    /// Maps a raw or normalized string to its keyword result; negatives are kept as well.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, bool> keywordCache = new System.Collections.Generic.Dictionary<string, bool>();
    /// <summary>
    /// Shared by IsClassType and IsClass, holding true and false results.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, bool> classCache = new System.Collections.Generic.Dictionary<string, bool>();
    private System.Collections.Generic.Dictionary<string, bool> interfaceCache = new System.Collections.Generic.Dictionary<string, bool>();
    /// <summary>
    /// Holds "" for texts no project could evaluate.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> valueCache = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Class name to the first project that answered for it; used by the class and interface
    /// lookups and never reset by ClearCaches.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, Project> classProjects = new System.Collections.Generic.Dictionary<string, Project>();
}
