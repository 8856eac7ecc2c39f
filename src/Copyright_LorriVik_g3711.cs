internal class Copyright_LorriVik_g3711 : Copyright_LorriVik_g226
{
	/// <summary>
	/// Namespace to the generic types found in it, each stored as a full name with its arity. Only
	/// AddGenericType fills it, and it allows duplicate entries; _g910(string, string, int) reads
	/// it.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GenericTypeEntry>> genericTypesByNamespace = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GenericTypeEntry>>();
	/// <summary>
	/// Non-protected properties and fields, keyed by their possibly @-prefixed name. A list is kept
	/// because many types can declare a member with the same name; _g3582 and _g3574 narrow the
	/// list by declaring type.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3867>> propertiesAndFieldsByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3867>>();
	/// <summary>
	/// Full name to the first GenericTypeEntry added for it. A later entry with the same name but
	/// another arity reaches only the namespace table.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, GenericTypeEntry> genericTypesByName = new System.Collections.Generic.Dictionary<string, GenericTypeEntry>();
	/// <summary>
	/// Full names of types that expose a property named Count. ExtractExtensionMethods uses it to
	/// drop extension methods named Count, so it is empty until the member pass has run.
	/// </summary>
	private readonly System.Collections.Generic.HashSet<string> typesWithCount = new System.Collections.Generic.HashSet<string>();
	/// <summary>
	/// Events from ExtractType, keyed by event name. It includes every event whose type resolves,
	/// even when _g899 rejects that type and the counts stay zero.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g1002>> eventsByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g1002>>();
	/// <summary>
	/// Every non-protected method that survives ExtractMethod's filters, void ones included, keyed
	/// by name.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3867>> methodsByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3867>>();
	/// <summary>
	/// Type full name to the names of instance methods on non-sealed classes. Because it is a set,
	/// overloads collapse to one name.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<string>> overridableMethodsByType = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<string>>();
	/// <summary>
	/// The same shape as the method table, filled with instance property names of non-sealed
	/// classes.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<string>> overridablePropertiesByType = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<string>>();
	/// <summary>
	/// Namespace to the interface records built by ExtractMembers for interfaces reached directly,
	/// not through inheritance. The _g3633 helpers read it.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3542>> interfacesByNamespace = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3542>>();
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3513>> delegatesByNamespace = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3513>>();
	/// <summary>
	/// The _g287 of each registered delegate, so that _g3753 can test a name without searching
	/// namespaces.
	/// </summary>
	private readonly System.Collections.Generic.HashSet<string> delegateNames = new System.Collections.Generic.HashSet<string>();
	/// <summary>
	/// Full names of classes that declare op_Equality and pass DotNetReflection._g899.
	/// ExtractMethod fills it; _g3749 reads it.
	/// </summary>
	private readonly System.Collections.Generic.HashSet<string> typesWithEqualityOperator = new System.Collections.Generic.HashSet<string>();
	/// <summary>
	/// Property name to getter parameter count, for getters that take at least one parameter. The
	/// first type seen wins a name. It is filled only when neither _g198 nor _g200 is set, and
	/// _g3580 uses it to rewrite get_ calls.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, int> indexedGetters = new System.Collections.Generic.Dictionary<string, int>();
	/// <summary>
	/// Property name to setter parameter count, for setters with more than one parameter: the index
	/// parameters plus the value. Otherwise filled like the getter table.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, int> indexedSetters = new System.Collections.Generic.Dictionary<string, int>();
	/// <summary>
	/// Method records for methods that take parameters, keyed by name. _g3579 tries them in
	/// insertion order.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3583>> methodsWithParametersByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3583>>();
	/// <summary>
	/// Members whose type or return type is System.String, a value type or a primitive. _g3575
	/// checks them by name; unlike its neighbours this field is not readonly.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SimpleMember>> simpleMembersByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SimpleMember>>();
	/// <summary>
	/// The table FindMember searches: non-protected properties and fields, plus non-protected
	/// methods that return a value and are not named ToString.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3867>> membersByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3867>>();
	/// <summary>
	/// Namespace to field name to member, protected fields included. Within a namespace the first
	/// field with a given name wins, so a same-named field of another type there is not stored.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, _g3867>> fieldsByNamespace = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, _g3867>>();
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, _g3867>> propertiesByNamespace = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, _g3867>>();
	/// <summary>
	/// Namespace to non-abstract methods, protected ones included, since ExtractMethod adds them
	/// before its protected check. _g179 walks this table.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3867>> methodsByNamespace = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<_g3867>>();
	/// <summary>
	/// Hands the path to the base constructor without extra setup; the tables start empty until the
	/// load passes run.
	/// </summary>
	public Copyright_LorriVik_g3711(string assemblyPath) : base(assemblyPath)
	{
	}

	/// <summary>
	/// Same as the other constructor, but passes the flag through to the base and reports its
	/// outcome in result.
	/// </summary>
	public Copyright_LorriVik_g3711(string assemblyPath, bool flag, out bool result) : base(assemblyPath, flag, out result)
	{
	}

	/// <summary>
	/// Creates the type's set on first use. The arity argument is not part of the key, so generic
	/// types with the same full name share one set.
	/// </summary>
	private void AddOverridableMethod(string typeName, string memberName, int arity)
	{
		if (!overridableMethodsByType.ContainsKey(typeName))
		{
			overridableMethodsByType.Add(typeName, new System.Collections.Generic.HashSet<string>());
		}
		overridableMethodsByType[typeName].Add(memberName);
	}
	private void AddOverridableProperty(string typeName, string memberName, int arity)
	{
		if (!overridablePropertiesByType.ContainsKey(typeName))
		{
			overridablePropertiesByType.Add(typeName, new System.Collections.Generic.HashSet<string>());
		}
		overridablePropertiesByType[typeName].Add(memberName);
	}
	/// <summary>
	/// Searches the method table first through _g2937._g3033. If it yields a set for the type, the
	/// answer comes from that set alone and the property table is never consulted, even when the
	/// name is absent from it. The property table decides only when no method set is found.
	/// </summary>
	public bool Copyright_LorriVik_g3576(string typeName, string memberName, int arity)
	{
		System.Collections.Generic.HashSet<string> methods = _g2937._g3033<System.Collections.Generic.HashSet<string>>(typeName, overridableMethodsByType);
		if (methods != null)
		{
			return methods.Contains(memberName);
		}
		System.Collections.Generic.HashSet<string> properties = _g2937._g3033<System.Collections.Generic.HashSet<string>>(typeName, overridablePropertiesByType);
		return properties != null && properties.Contains(memberName);
	}
	/// <summary>
	/// Returns the type's overridable method names minus any name also listed as an overridable
	/// property; for example, methods {Foo, Bar} and properties {Bar} give {Foo}. A new set is
	/// built only when both exist. With no property set, the stored method set itself is returned,
	/// so a caller's changes reach the table. The type is matched through _g2937._g3033.
	/// </summary>
	public System.Collections.Generic.HashSet<string> _g3555(string typeName, int arity)
	{
		System.Collections.Generic.HashSet<string> methods = _g2937._g3033<System.Collections.Generic.HashSet<string>>(typeName, overridableMethodsByType);
		if (methods != null)
		{
			System.Collections.Generic.HashSet<string> properties = _g2937._g3033<System.Collections.Generic.HashSet<string>>(typeName, overridablePropertiesByType);
			if (properties != null)
			{
				System.Collections.Generic.HashSet<string> result = new System.Collections.Generic.HashSet<string>();
				foreach (string name in methods)
				{
					if (!properties.Contains(name))
					{
						result.Add(name);
					}
				}
				return result;
			}
			return methods;
		}
		return null;
	}
	/// <summary>
	/// Same result as _g3555, but the type is matched by exact dictionary key instead of through
	/// _g2937._g3033.
	/// </summary>
	public System.Collections.Generic.HashSet<string> _g3738(string typeName, int arity)
	{
		if (overridableMethodsByType.TryGetValue(typeName, out System.Collections.Generic.HashSet<string> methods))
		{
			if (overridablePropertiesByType.TryGetValue(typeName, out System.Collections.Generic.HashSet<string> properties))
			{
				System.Collections.Generic.HashSet<string> result = new System.Collections.Generic.HashSet<string>();
				foreach (string name in methods)
				{
					if (!properties.Contains(name))
					{
						result.Add(name);
					}
				}
				return result;
			}
			return methods;
		}
		return null;
	}
	/// <summary>
	/// Scans events with this name in insertion order and stops at the first whose _g1003 passes
	/// _g2937._g3037 against typeName. It returns that event's _g1004 and _g1005 joined, or an
	/// empty string when none matches.
	/// </summary>
	public string _g3577(string typeName, string eventName, int arity)
	{
		if (eventsByName.TryGetValue(eventName, out System.Collections.Generic.List<_g1002> events))
		{
			foreach (_g1002 eventInfo in events)
			{
				if (_g2937._g3037(typeName, eventInfo._g1003))
				{
					return eventInfo._g1004 + eventInfo._g1005;
				}
			}
		}
		return "";
	}
	public bool _g3578(string line, string currentType, string memberName)
	{
		if (methodsByName.TryGetValue(memberName, out System.Collections.Generic.List<_g3867> methods))
		{
			string text = line;
			// Finds where the member name first appears in the line; every candidate is then
			// tested at that same position.
			int position = _g2539._g2584(text, memberName, 0, false, true);
			foreach (_g3867 method in methods)
			{
				// The first candidate that _g2123._g2130 accepts at that position decides the
				// answer; later candidates are never looked at.
				if (_g2123._g2130(text, method._g3727, position, Copyright_LorriVik_g361.Global, method._g3873, method._g2470, method._g3875, null, out string qualifier, out string arguments, currentType, out int start, out int end, method._g2478, false, _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303, method.Copyright_LorriVik_g2481, method._g2479, false))
				{
					if (method.Copyright_LorriVik_g481)
					{
						return method._g3883 != null && method._g3883._g297 == "System.Threading.Tasks.Task" && method._g3883._g3055.Length == 0;
					}
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Rewrites accessor-style calls as indexed property syntax, using the parameter counts
	/// recorded during the member pass. A rewrite happens only when the argument count equals the
	/// stored count, so a call with a different number of arguments is left as it is.
	/// </summary>
	public void _g3580(ref string line)
	{
		foreach (string propertyName in indexedGetters.Keys)
		{
			int position = -1;
			// Visits every occurrence, searching from one past the last hit; removing four
			// characters never moves text before that hit, so the scan stays consistent.
			while ((position = _g2539._g2584(line, ".get_" + propertyName, position + 1, false, true)) > -1)
			{
				// Returns at once when App._g84 is set, leaving the line partly rewritten.
				if (App._g84)
				{
					return;
				}
				int parameterCount = indexedGetters[propertyName];
				int openParen = _g2539._g2584(line, '(', position);
				if (openParen > -1)
				{
					string arguments = _g314._g319(line, openParen);
					if (arguments.Length > 0)
					{
						string[] argumentList = _g2539._g2583(arguments, ',', false);
						if (argumentList.Length == parameterCount)
						{
							// Drops "get_" (the four characters after the dot), so "x.get_Item(i)"
							// with Item stored as 1 becomes "x.Item(i)".
							line = line.Remove(position + 1, 4);
						}
					}
				}
			}
		}
		foreach (string propertyName in indexedSetters.Keys)
		{
			// Unlike the getter loop, only the first ".set_" occurrence per property name is
			// looked at.
			int position = _g2539._g2584(line, ".set_" + propertyName, 0, false, true);
			if (position > -1)
			{
				int openParen = _g2539._g2584(line, '(', position);
				if (openParen > -1)
				{
					int closeParen = _g314._g322(line, openParen);
					// Acts only when the call's closing parenthesis ends the line, that is, when
					// the setter call is the whole statement tail, because the value is moved out
					// after an equals sign.
					if (closeParen == line.Length - 1)
					{
						int parameterCount = indexedSetters[propertyName];
						string arguments = _g314._g319(line, openParen, closeParen);
						if (arguments.Length > 0)
						{
							string[] argumentList = _g2539._g2583(arguments, ',', false);
							if (argumentList.Length == parameterCount)
							{
								string indexArguments = "(";
								// Takes every argument except the last as an index; the last one
								// is the value assigned.
								for (int i = 0; i < argumentList.Length - 1; i++)
								{
									if (i > 0)
									{
										indexArguments += ", ";
									}
									indexArguments += argumentList[i].Trim();
								}
								indexArguments += ")";
								string value = argumentList[argumentList.Length - 1].Trim();
								// Replaces the argument list before removing "set_". Doing it the
								// other way would shift openParen by four. The span starts at the
								// opening parenthesis and is arguments.Length + 2 long.
								line = _g2539._g2579(line, openParen, arguments.Length + 2, indexArguments + " = " + value);
								// Worked through: "x.set_Item(i, v)" with Item stored as 2 gives
								// indexArguments "(i)" and value "v", then "x.set_Item(i) = v",
								// then "x.Item(i) = v".
								line = line.Remove(position + 1, 4);
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Builds one parameter record per Cecil parameter and counts required ones; null parameters
	/// give null and a count of zero. Each non-optional parameter adds one and a params array takes
	/// one back. For example, (int a, int b = 0, params object[] c) gives requiredCount 1 and
	/// hasParamArray true.
	/// </summary>
	private System.Collections.Generic.List<_g3688> BuildParameters(Mono.Collections.Generic.Collection<Mono.Cecil.ParameterDefinition> parameters, Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> methodGenericParameters, Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> typeGenericParameters, out int requiredCount, out bool hasParamArray)
	{
		requiredCount = 0;
		if (parameters == null)
		{
			hasParamArray = false;
			return null;
		}
		hasParamArray = false;
		System.Collections.Generic.List<_g3688> result = new System.Collections.Generic.List<_g3688>();
		foreach (Mono.Cecil.ParameterDefinition parameter in parameters)
		{
			if (!parameter.IsOptional)
			{
				requiredCount = requiredCount + 1;
			}
			DotNetReflection._g902(parameter.ParameterType, out string typeName, out string genericArguments, out string arraySuffix);
			DotNetReflection._g913(parameter, typeName, genericArguments, arraySuffix, methodGenericParameters, typeGenericParameters, out int typeParameterIndex, out int methodParameterIndex, out int typeArgumentIndex, out int methodArgumentIndex);
			_g2047 genericInfo = new _g2047(typeParameterIndex, methodParameterIndex, typeArgumentIndex, methodArgumentIndex);
			DotNetReflection._g912(parameter, out bool isByRef, out bool isOut);
			string defaultValue;
			if (parameter.IsOptional)
			{
				// Only optional parameters get a default value text from _g903; others store an
				// empty string.
				defaultValue = DotNetReflection._g903(parameter);
			}
			else
			{
				defaultValue = "";
			}
			bool isParamArray;
			if (DotNetReflection._g885(parameter))
			{
				isParamArray = true;
				hasParamArray = true;
				requiredCount = requiredCount - 1;
			}
			else
			{
				isParamArray = false;
			}
			// Unlike the delegate code in ExtractType, the array suffix and generic arguments are
			// formatted through _g2788 and _g2032 before they are stored.
			_g3688 parameterInfo = new _g3688(parameter.Name, _g4167.Copyright_LorriVik_g4181(typeName), _g2705._g2788(arraySuffix), _g2019._g2032(genericArguments), defaultValue, isByRef, isOut, genericInfo, isParamArray);
			result.Add(parameterInfo);
		}
		return result;
	}
	public System.Collections.Generic.Dictionary<string, _g3528> _g3570(string name, int arity)
	{
		_g3542 interfaceInfo = _g3633._g3645(name, arity, interfacesByNamespace);
		if (interfaceInfo != null)
		{
			return interfaceInfo.Copyright_LorriVik_g2621;
		}
		return null;
	}
	/// <summary>
	/// Forwards to _g3633._g3643 with false as the leading argument and this instance's interface
	/// table, so results come from this module's interfaces only.
	/// </summary>
	public bool _g3643(string text, string typeName, int arity, string memberName, int position, System.Collections.Generic.List<string> arguments, string currentType, out bool found, out string returnType, out bool isProperty, out string returnArguments, out System.Collections.Generic.List<string> parameterTypes, out string qualifiedName, bool flag)
	{
		return _g3633._g3643(false, text, typeName, arity, memberName, position, arguments, currentType, out found, out returnType, out isProperty, out returnArguments, out parameterTypes, out qualifiedName, flag, interfacesByNamespace);
	}
	public bool _g3644(string text, string typeName, int arity, out string result, bool flag)
	{
		return _g3633._g3644(false, text, typeName, arity, out result, flag, interfacesByNamespace);
	}
	/// <summary>
	/// Tries to match the member name at the given position and rewrite the line through the
	/// matched member's _g3883._g4080. Methods are tried first, then properties and fields; the
	/// first match rewrites the line and returns true. It returns false when nothing matches,
	/// though line may already have been changed by the _g3806 calls.
	/// </summary>
	public bool _g3582(ref string line, string currentType, bool inExpression, _g3884.Copyright_LorriVik_g3886 context, string memberName, int position)
	{
		if (methodsByName.TryGetValue(memberName, out System.Collections.Generic.List<_g3867> members))
		{
			foreach (_g3867 method in members)
			{
				if (method.Copyright_LorriVik_g3881 != _g360.Properties)
				{
					// Instance-qualified generic members named Count skip this pre-rewrite; every
					// other candidate runs it before any match is tried, so the line can change
					// even when this candidate later fails.
					if (!(method._g3875 > 0 && method._g3727 == "Count"))
					{
						_g3762.Copyright_LorriVik_g3806(ref line, method._g3727, method._g3873, method._g2470, Copyright_LorriVik_g361.Global);
					}
				}
				if (method.Copyright_LorriVik_g481)
				{
					if (_g2123._g2130(line, method._g3727, position, Copyright_LorriVik_g361.Global, method._g3873, method._g2470, method._g3875, null, out string qualifier, out string arguments, currentType, out int start, out int end, method._g2478, inExpression, _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303, method.Copyright_LorriVik_g2481, method._g2479, false))
					{
						// When the match yielded no argument text but the member expects
						// parameters (_g985 > 0), the arguments are collected from the line
						// between position and end.
						if (method.Copyright_LorriVik_g481 && arguments.Length == 0 && method._g985 > 0)
						{
							arguments = _g2019._g2022(line, position, end, method.Copyright_LorriVik_g2481);
						}
						method._g3883._g4080(ref line, qualifier, ref start, ref end, arguments, context, currentType);
						return true;
					}
				}
			}
		}
		if (propertiesAndFieldsByName.TryGetValue(memberName, out members))
		{
			foreach (_g3867 member in members)
			{
				// Fields always pass this test; properties pass only when _g3878 is set.
				if (member.Copyright_LorriVik_g3881 != _g360.Properties || member._g3878)
				{
					if (member._g3878 && member._g3883._g4072)
					{
						string receiverType;
						// Computes the receiver's type only when _g2055._g2063 accepts the
						// position; otherwise the empty string sends the code down the no-receiver
						// branch.
						if (_g2055._g2063(line, position))
						{
							receiverType = _g2705._g2802(line, position);
						}
						else
						{
							receiverType = "";
						}
						// The "()" insertion below runs only when no receiver type is known or
						// _g2140 rejects this member for it.
						if (receiverType.Length == 0 || !_g2123._g2140(Copyright_LorriVik_g361.Global, member._g2470, member._g3875, null, member._g3873, receiverType, _g3693._g3549._g2359(), _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303, null))
						{
							int afterName = position + member._g3727.Length;
							if (afterName < line.Length && line[afterName] == '(')
							{
								int openParen = line.IndexOf('(', afterName);
								int closeParen = _g314._g322(line, openParen);
								if (closeParen > -1)
								{
									// Continues only when the closing parenthesis ends the line or
									// the next character found by _g2600 is not another '(', so a
									// name already followed by "()(...)" is not changed twice.
									if (closeParen == line.Length - 1 || _g2539._g2600(line, closeParen + 1) != '(')
									{
										// A line containing "Property" anywhere is left unchanged.
										if (_g2539._g2585(line, "Property", 0, true) == -1)
										{
											// Inserts an empty call before the existing
											// parentheses, so "obj.Items(0)" becomes
											// "obj.Items()(0)".
											line = line.Insert(afterName, "()");
										}
									}
								}
							}
						}
					}
					// Properties and fields are matched with _g2131 and rewritten with empty
					// argument text, since they take no call arguments.
					if (_g2123.Copyright_LorriVik_g2131(line, member._g3727, position, Copyright_LorriVik_g361.Global, member._g3873, member._g2470, member._g3875, null, out string qualifier, currentType, out int start, out int end, inExpression, _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303, false))
					{
						member._g3883._g4080(ref line, qualifier, ref start, ref end, "", context, currentType);
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Returns the first property or field with this name whose _g2470 passes _g2937._g3037 against
	/// typeName. Otherwise member is null and the result false.
	/// </summary>
	public bool _g3574(string memberName, string typeName, out _g3867 member)
	{
		member = null;
		if (propertiesAndFieldsByName.TryGetValue(memberName, out System.Collections.Generic.List<_g3867> members))
		{
			foreach (_g3867 candidate in members)
			{
				if (_g2937._g3037(typeName, candidate._g2470))
				{
					member = candidate;
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Checks whether the name at the given position refers to a member from simpleMembersByName. A
	/// method needs a _g2130 match; a property or field also needs the match to end exactly at the
	/// line's end. A failed candidate moves on to the next one.
	/// </summary>
	public bool _g3575(string line, string currentType, string memberName, int position)
	{
		if (simpleMembersByName.TryGetValue(memberName, out System.Collections.Generic.List<SimpleMember> members))
		{
			foreach (SimpleMember member in members)
			{
				string qualifier;
				int start;
				int end;
				if (member.IsMethod)
				{
					// The candidate's prebuilt Signature is passed where the method tables pass
					// their own signature object.
					if (!_g2123._g2130(line, member.Name, position, Copyright_LorriVik_g361.Global, member.IsStatic, member.TypeName, member.Arity, null, out qualifier, out string arguments, currentType, out start, out end, member.Signature, false, _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303, null, false, false))
					{
						continue;
					}
					return true;
				}
				if (_g2123.Copyright_LorriVik_g2131(line, member.Name, position, Copyright_LorriVik_g361.Global, member.IsStatic, member.TypeName, member.Arity, null, out qualifier, currentType, out start, out end, false, _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303, false) && end == line.Length)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Asks _g3633._g3637 about this module's interface table for the given name and arity.
	/// </summary>
	public bool Copyright_LorriVik_g641(string name, int arity)
	{
		return _g3633._g3637(name, arity, interfacesByNamespace);
	}
	public bool _g3740(string name, int arity)
	{
		return _g3633._g3638(name, arity, interfacesByNamespace);
	}
	public void Copyright_LorriVik_g3741()
	{
		try
		{
			if (_g202 == null)
			{
				return;
			}
			foreach (Mono.Cecil.TypeDefinition type in DotNetReflection._g922(_g202))
			{
				if (App._g84)
				{
					return;
				}
				if (!type.IsNotPublic)
				{
					try
					{
						// When _g198 is not set, types whose name _g187._g225 accepts are skipped.
						if (!_g198 && _g187._g225(type.Name))
						{
							continue;
						}
						DotNetReflection._g908(type, out string namespaceName, out string fullName);
						// An empty full name from _g908 means the type cannot be indexed, so it is
						// skipped.
						if (fullName.Length == 0)
						{
							continue;
						}
						int arity;
						// Arity is the generic parameter count only for open generic definitions;
						// generic instances and non-generic types use 0.
						if (type.IsGenericInstance)
						{
							arity = 0;
						}
						else if (type.HasGenericParameters)
						{
							arity = type.GenericParameters.Count;
						}
						else
						{
							arity = 0;
						}
						// Enums are registered without _g919 data; null is passed in their place.
						Copyright_LorriVik_g211(type, fullName, namespaceName, arity, type.BaseType, type.IsEnum ? null : DotNetReflection._g919(type));
						ExtractType(type, namespaceName, fullName, arity);
						string outerNamespace;
						string nestedName;
						Mono.Cecil.TypeDefinition outerType = DotNetReflection.Copyright_LorriVik_g921(type);
						if (outerType != null)
						{
							// For a nested type whose outer type has a namespace, nestedName is
							// the full name minus that namespace and its dot: outer namespace
							// "A.B" with full name "A.B.Outer.Inner" gives "Outer.Inner". With no
							// outer type, or an outer type without a namespace, the whole full
							// name is used.
							if (outerType.Namespace != null && outerType.Namespace.Length > 0)
							{
								outerNamespace = outerType.Namespace;
								nestedName = fullName.Substring(outerNamespace.Length + 1);
							}
							else
							{
								outerNamespace = "";
								nestedName = fullName;
							}
						}
						else
						{
							outerNamespace = "";
							nestedName = fullName;
						}
						Copyright_LorriVik_g671.Copyright_LorriVik_g696(outerNamespace, nestedName, _g199);
					}
					catch (System.Exception ex)
					{
						string message = "Could not extract types for " + _g199 + " / Type Failed: " + type.FullName + " / Exception: " + ex.Message;
						// Reported only when neither _g198 nor Options._g994._g998 is set;
						// otherwise the failure is silent.
						if (!_g198 && !Options._g994._g998)
						{
							_g3065._g3090(message);
						}
					}
				}
			}
		}
		catch (System.Exception ex)
		{
			string message = "Could not extract types for " + _g199 + ".  Exception: " + ex.Message;
			if (!_g198 && !Options._g994._g998)
			{
				_g3065._g3090(message);
			}
		}
		// The returns for a null _g202 or for App._g84 leave the method before this point. _g197
		// is therefore set only after the loop finishes or an exception has been caught.
		if (_g198)
		{
			_g197 = true;
		}
	}
	/// <summary>
	/// Second load pass: extracts the members of each public type whose record _g213 can find.
	/// Filters, arity and failure reporting match the first pass. Interfaces also pull in the
	/// members of the interfaces they implement.
	/// </summary>
	public void _g3742()
	{
		try
		{
			if (_g202 == null)
			{
				return;
			}
			foreach (Mono.Cecil.TypeDefinition type in DotNetReflection._g922(_g202))
			{
				if (App._g84)
				{
					return;
				}
				if (!type.IsNotPublic)
				{
					try
					{
						if (!_g198 && _g187._g225(type.Name))
						{
							continue;
						}
						DotNetReflection._g908(type, out string namespaceName, out string fullName);
						if (fullName.Length == 0)
						{
							continue;
						}
						Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> genericParameters;
						int arity;
						if (type.IsGenericInstance)
						{
							genericParameters = null;
							arity = 0;
						}
						else if (type.HasGenericParameters)
						{
							genericParameters = type.GenericParameters;
							arity = genericParameters.Count;
						}
						else
						{
							genericParameters = null;
							arity = 0;
						}
						// Types without a record from the inherited lookup are skipped entirely,
						// so this pass indexes nothing for a type the lookup does not know.
						Copyright_LorriVik_g281 typeInfo = _g213(fullName, arity);
						if (typeInfo == null)
						{
							continue;
						}
						// When _g200 is set and _g900 supplies an alternate namespace and name,
						// the type is also registered and indexed under that name, without base
						// type or _g919 data. The original name is still indexed on the next line.
						if (_g200 && DotNetReflection._g900(type, namespaceName, fullName, out string alternateNamespace, out string alternateFullName))
						{
							if (type.HasGenericParameters)
							{
								Copyright_LorriVik_g211(type, alternateFullName, alternateNamespace, type.GenericParameters.Count, null, null);
							}
							else
							{
								Copyright_LorriVik_g211(type, alternateFullName, alternateNamespace, 0, null, null);
							}
							ExtractMembers(type, typeInfo, alternateNamespace, alternateFullName, genericParameters, arity, false);
						}
						ExtractMembers(type, typeInfo, namespaceName, fullName, genericParameters, arity, false);
						if (type.IsInterface)
						{
							foreach (Mono.Cecil.InterfaceImplementation implementation in DotNetReflection._g918(type))
							{
								try
								{
									// Members of each implemented interface are added under the
									// implementing interface's own name, with isInheritedInterface
									// set so no second interface record is built. Interfaces that
									// fail to resolve or throw are skipped silently.
									Mono.Cecil.TypeDefinition interfaceType = implementation.InterfaceType.Resolve();
									if (interfaceType != null)
									{
										ExtractMembers(interfaceType, typeInfo, namespaceName, fullName, genericParameters, arity, true);
									}
								}
								catch
								{
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						string message = "Could not extract members for " + _g199 + " / Type Failed: " + type.FullName + " / Exception: " + ex.Message;
						if (!_g198 && !Options._g994._g998)
						{
							_g3065._g3090(message);
						}
					}
				}
			}
		}
		catch (System.Exception ex)
		{
			string message = "Could not extract members for " + _g199 + ".  Exception: " + ex.Message;
			if (!_g198 && !Options._g994._g998)
			{
				_g3065._g3090(message);
			}
		}
	}
	/// <summary>
	/// Registers one type by kind and records its events, then, when _g899 accepts the type, builds
	/// a delegate record from its Invoke method. Enums, non-primitive value types, and classes or
	/// interfaces go to different base registrars; primitives get no kind registration. With _g198
	/// set, System.String is left out of the class and interface branch.
	/// </summary>
	private void ExtractType(Mono.Cecil.TypeDefinition type, string namespaceName, string fullName, int arity)
	{
		if (type.IsEnum)
		{
			_g222(fullName, namespaceName);
		}
		else if (type.IsValueType)
		{
			if (!type.IsPrimitive)
			{
				_g220(fullName, namespaceName);
				_g217(type, namespaceName, fullName);
			}
		}
		else if (type.IsInterface || type.IsClass)
		{
			if (!_g198 || !(fullName == "System.String"))
			{
				_g229(fullName, namespaceName);
				_g217(type, namespaceName, fullName);
				if (type.IsClass)
				{
					// Only classes go through _g237._g245 and have their nested type names added
					// to their _g213 record. An interface's nested types are not recorded.
					_g237._g245(this, type);
					Mono.Collections.Generic.Collection<Mono.Cecil.TypeDefinition> nestedTypes = type.NestedTypes;
					if (nestedTypes != null)
					{
						Copyright_LorriVik_g281 typeInfo;
						// All three branches ask for the record with the arity the caller
						// computed, which is 0 for generic instances and non-generic types.
						if (type.IsGenericInstance)
						{
							typeInfo = _g213(fullName, arity);
						}
						else if (type.HasGenericParameters)
						{
							typeInfo = _g213(fullName, arity);
						}
						else
						{
							typeInfo = _g213(fullName, 0);
						}
						foreach (Mono.Cecil.TypeDefinition nestedType in nestedTypes)
						{
							typeInfo._g290(nestedType.Name);
						}
					}
				}
				System.Collections.Generic.List<Mono.Cecil.EventDefinition> events = DotNetReflection._g917(type);
				if (events != null && events.Count > 0)
				{
					foreach (Mono.Cecil.EventDefinition eventDefinition in events)
					{
						DotNetReflection._g902(eventDefinition.EventType, out string eventTypeName, out string eventGenericArguments, out string eventArraySuffix);
						bool returnsValue = false;
						int parameterCount = 0;
						int requiredCount = 0;
						// Each event's type is resolved on its own; an event whose type fails to
						// resolve or throws is dropped silently without affecting the others.
						try
						{
							Mono.Cecil.TypeDefinition eventType = eventDefinition.EventType.Resolve();
							if (eventType != null)
							{
								// Parameter and return information comes from the event type's
								// Invoke method only when _g899 accepts that type. Otherwise the
								// event is still registered with zero counts and no return value.
								if (DotNetReflection._g899(eventType, namespaceName))
								{
									Mono.Cecil.MethodDefinition invokeMethod = null;
									foreach (Mono.Cecil.MethodDefinition method in eventType.Methods)
									{
										if (method.Name == "Invoke")
										{
											invokeMethod = method;
											break;
										}
									}
									if (invokeMethod != null)
									{
										Mono.Collections.Generic.Collection<Mono.Cecil.ParameterDefinition> parameters = invokeMethod.Parameters;
										parameterCount = parameters != null ? parameters.Count : 0;
										if (parameters != null)
										{
											foreach (Mono.Cecil.ParameterDefinition parameter in parameters)
											{
												if (!parameter.IsOptional)
												{
													requiredCount++;
												}
											}
										}
										returnsValue = invokeMethod.ReturnType.Name != "Void";
									}
								}
								var eventInfo = new _g1002(eventDefinition.Name, fullName, eventTypeName, eventGenericArguments);
								eventInfo._g1007(new _g480(returnsValue, false, false, parameterCount > 0, parameterCount, requiredCount, false, false));
								// Each event is stored twice: with the base class under its
								// namespace, and here under its name.
								_g210(namespaceName, eventInfo);
								if (eventsByName.TryGetValue(eventDefinition.Name, out System.Collections.Generic.List<_g1002> namedEvents))
								{
									namedEvents.Add(eventInfo);
								}
								else
								{
									eventsByName.Add(eventDefinition.Name, new System.Collections.Generic.List<_g1002>() { eventInfo });
								}
							}
						}
						catch
						{
						}
					}
				}
			}
		}
		// Runs for any type kind: the Invoke method is located by name, and the first method named
		// Invoke is used.
		if (DotNetReflection._g899(type, namespaceName))
		{
			string parameterList = "";
			bool returnsValue = false;
			int parameterCount = 0;
			int requiredCount = 0;
			System.Collections.Generic.List<_g3688> parameterInfos = new System.Collections.Generic.List<_g3688>();
			System.Collections.Generic.List<string> parameterTypes = null;
			Mono.Cecil.MethodDefinition invokeMethod = null;
			foreach (Mono.Cecil.MethodDefinition method in type.Methods)
			{
				if (method.Name == "Invoke")
				{
					invokeMethod = method;
					break;
				}
			}
			if (invokeMethod != null)
			{
				Mono.Collections.Generic.Collection<Mono.Cecil.ParameterDefinition> parameters = invokeMethod.Parameters;
				parameterCount = parameters != null ? parameters.Count : 0;
				if (parameters != null)
				{
					// Types are taken without skipping and with no generic parameter collections,
					// so generic positions are found only through _g907 in the loop below.
					parameterTypes = GetParameterTypeNames(parameters, false, null, null);
					bool hasPrevious = false;
					foreach (Mono.Cecil.ParameterDefinition parameter in parameters)
					{
						if (!parameter.IsOptional)
						{
							requiredCount++;
						}
						DotNetReflection._g902(parameter.ParameterType, out string parameterTypeName, out string genericArguments, out string arraySuffix);
						int genericIndex = DotNetReflection._g907(parameter.ParameterType, invokeMethod);
						// Here the array suffix and generic arguments are stored unformatted,
						// while the text built on the next line formats them.
						parameterInfos.Add(new _g3688(parameter.Name, _g4167.Copyright_LorriVik_g4181(parameterTypeName), arraySuffix, genericArguments, "", false, false, new _g2047(-1, genericIndex), false));
						// Builds a comma-separated list such as "ByVal a As T1, ByVal b As T2",
						// using the names returned by _g902 in place of T1 and T2.
						string parameterText = "ByVal " + parameter.Name + " As " + parameterTypeName + _g2019._g2032(genericArguments) + _g2705._g2788(arraySuffix);
						if (hasPrevious)
						{
							parameterList = parameterList + ", " + parameterText;
						}
						else
						{
							parameterList += parameterText;
							hasPrevious = true;
						}
					}
				}
				returnsValue = invokeMethod.ReturnType.Name != "Void";
			}
			// A type without an Invoke method is still added, with an empty list, zero counts and
			// no return value.
			AddDelegate(namespaceName, new _g3513(fullName, returnsValue, parameterList, arity, parameterCount, requiredCount, parameterInfos, parameterTypes));
		}
	}
	/// <summary>
	/// Indexes one type's generic shape, methods, properties and fields, plus an interface record
	/// for an interface reached directly, under the given namespace and name. Only accessible
	/// members are kept: public, family or family-or-assembly. Protected members reach only the
	/// namespace tables.
	/// </summary>
	private void ExtractMembers(Mono.Cecil.TypeDefinition type, Copyright_LorriVik_g281 typeInfo, string namespaceName, string fullName, Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> genericParameters, int arity, bool isInheritedInterface)
	{
		if (type.HasGenericParameters)
		{
			// With _g198 set, IEnumerable`1 is never added as a generic type. Other generic types
			// are added only when _g910 accepts them.
			if (!_g198 || !(type.FullName == "System.Collections.Generic.IEnumerable`1"))
			{
				if (DotNetReflection._g910(type))
				{
					AddGenericType(fullName, namespaceName, arity);
				}
			}
		}
		if (!type.IsEnum)
		{
			System.Collections.Generic.List<Mono.Cecil.MethodDefinition> methods = DotNetReflection._g915(type);
			System.Collections.Generic.List<_g3583> methodsWithParameters = new System.Collections.Generic.List<_g3583>();
			System.Collections.Generic.List<_g3867> returningMethods = new System.Collections.Generic.List<_g3867>();
			for (int i = 0; i < methods.Count; i++)
			{
				ExtractMethod(type, false, methods[i], fullName, namespaceName, arity, typeInfo, genericParameters, methodsWithParameters, returningMethods);
			}
			// Each method list collected for the type is handed to _g3548._g3549._g3550 in one
			// batch after all its methods are processed.
			_g3548._g3549._g3550(methodsWithParameters);
			_g3548._g3549._g3550(returningMethods);
		}
		if (!type.IsEnum)
		{
			System.Collections.Generic.List<string> indexerNames = DotNetReflection._g920(type);
			foreach (Mono.Cecil.PropertyDefinition property in DotNetReflection._g914(type))
			{
				// Indexer properties (named in _g920's list and taking parameters) are skipped.
				// Parameterless properties that share an indexer's name are kept.
				if (!indexerNames.Contains(property.Name) || !property.HasParameters)
				{
					if (_g198 || !_g187._g225(property.Name))
					{
						Mono.Cecil.MethodDefinition accessor = DotNetReflection._g905(property, out bool hasGetter, out bool hasSetter);
						if (accessor != null)
						{
							if (accessor.IsPublic || accessor.IsFamily || accessor.IsFamilyOrAssembly)
							{
								string propertyName;
								if (Copyright_LorriVik_g2086.Copyright_LorriVik_g2116(property.Name) || Copyright_LorriVik_g2086._g2117(property.Name))
								{
									propertyName = "@" + property.Name;
								}
								else
								{
									propertyName = property.Name;
								}
								if (propertyName == "Count")
								{
									typesWithCount.Add(fullName);
								}
								bool isStatic = false;
								bool isProtected = false;
								bool getterSeen = false;
								bool isAbstract = false;
								bool isInherited = false;
								if (hasGetter)
								{
									Mono.Cecil.MethodDefinition getter = property.GetMethod;
									// An inaccessible getter skips the whole property, not just
									// its getter.
									if (getter == null || !getter.IsPublic && !getter.IsFamily && !getter.IsFamilyOrAssembly)
									{
										continue;
									}
									isProtected = getter.IsFamily;
									isStatic = getter.IsStatic;
									isAbstract = getter.IsAbstract;
									// Marks a property as inherited when its accessor is declared
									// elsewhere. That also covers members indexed under an
									// alternate name or pulled in from an implemented interface.
									isInherited = getter.DeclaringType.FullName != fullName;
									getterSeen = true;
									if (!_g198 && !_g200)
									{
										Mono.Collections.Generic.Collection<Mono.Cecil.ParameterDefinition> parameters = getter.Parameters;
										if (parameters != null && parameters.Count > 0 && !indexedGetters.ContainsKey(propertyName))
										{
											indexedGetters.Add(propertyName, parameters.Count);
										}
									}
								}
								// With _g198 set and a getter already seen, the setter is ignored.
								// Otherwise the setter is checked and its flags replace the
								// getter's. Example: a public getter with a private setter skips
								// the whole property when _g198 is unset, but keeps it when _g198
								// is set.
								if (hasSetter && (!getterSeen || !_g198))
								{
									Mono.Cecil.MethodDefinition setter = property.SetMethod;
									if (setter == null || !setter.IsPublic && !setter.IsFamily && !setter.IsFamilyOrAssembly)
									{
										continue;
									}
									isProtected = setter.IsFamily;
									isStatic = setter.IsStatic;
									isAbstract = setter.IsAbstract;
									isInherited = setter.DeclaringType.FullName != fullName;
									if (!_g198 && !_g200)
									{
										Mono.Collections.Generic.Collection<Mono.Cecil.ParameterDefinition> parameters = setter.Parameters;
										if (parameters != null && parameters.Count > 1 && !indexedSetters.ContainsKey(propertyName))
										{
											indexedSetters.Add(propertyName, parameters.Count);
										}
									}
								}
								// Only instance properties of non-sealed classes count as
								// overridable; interface properties never do.
								if (type.IsClass && !type.IsSealed && !isStatic)
								{
									AddOverridableProperty(fullName, propertyName, arity);
								}
								DotNetReflection._g902(property.PropertyType, out string propertyTypeName, out string genericArguments, out string arraySuffix);
								var genericInfo = new _g2047(DotNetReflection.Copyright_LorriVik_g906(property.PropertyType, type), -1);
								var member = new _g3867(_g360.Properties, propertyName, propertyTypeName, isProtected, isStatic, fullName, arity, hasGetter, hasSetter, genericArguments, arraySuffix, null, 0, genericInfo, false, _g198, null, isInherited, isAbstract);
								AddProperty(namespaceName, member, isAbstract);
								// Protected properties stop here: they stay in the namespace table
								// but never reach the by-name lookup tables.
								if (!isProtected)
								{
									AddMember(member);
									if (isStatic)
									{
										// Static properties are also recorded on the type's _g213
										// record.
										typeInfo._g292(propertyName, arraySuffix, _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303);
									}
									// Only properties of type string, value type or primitive
									// become simple members; the type's own generic parameter
									// count is used as arity.
									if (property.PropertyType.ToString() == "System.String" || property.PropertyType.IsValueType || property.PropertyType.IsPrimitive)
									{
										if (simpleMembersByName.TryGetValue(propertyName, out System.Collections.Generic.List<SimpleMember> simpleMembers))
										{
											simpleMembers.Add(new SimpleMember(propertyName, fullName, type.HasGenericParameters ? type.GenericParameters.Count : 0, isStatic, false, 0));
										}
										else
										{
											simpleMembersByName.Add(propertyName, new System.Collections.Generic.List<SimpleMember>() { new SimpleMember(propertyName, fullName, type.HasGenericParameters ? type.GenericParameters.Count : 0, isStatic, false, 0) });
										}
									}
									if (propertiesAndFieldsByName.TryGetValue(propertyName, out System.Collections.Generic.List<_g3867> namedMembers))
									{
										namedMembers.Add(member);
									}
									else
									{
										propertiesAndFieldsByName.Add(propertyName, new System.Collections.Generic.List<_g3867>() { member });
									}
								}
							}
						}
					}
				}
			}
		}
		// Interfaces are skipped because they have no instance fields to index.
		if (!type.IsInterface)
		{
			foreach (Mono.Cecil.FieldDefinition field in DotNetReflection.Copyright_LorriVik_g916(type))
			{
				// Special-name fields are skipped; other fields follow the same accessibility,
				// name filter and "@" rules as properties.
				if (!field.IsSpecialName)
				{
					if (field.IsPublic || field.IsFamily || field.IsFamilyOrAssembly)
					{
						if (_g198 || !_g187._g225(field.Name))
						{
							string fieldName;
							if (Copyright_LorriVik_g2086.Copyright_LorriVik_g2116(field.Name) || Copyright_LorriVik_g2086._g2117(field.Name))
							{
								fieldName = "@" + field.Name;
							}
							else
							{
								fieldName = field.Name;
							}
							DotNetReflection._g902(field.FieldType, out string fieldTypeName, out string genericArguments, out string arraySuffix);
							bool isProtected = field.IsFamily;
							var genericInfo = new _g2047(DotNetReflection.Copyright_LorriVik_g906(field.FieldType, type), -1);
							// A field is never flagged as inherited, abstract, readable or
							// writable in its record.
							var member = new _g3867(_g360.Fields, fieldName, fieldTypeName, isProtected, field.IsStatic, fullName, arity, false, false, genericArguments, arraySuffix, null, 0, genericInfo, false, _g198, null, false, false);
							AddField(namespaceName, member);
							if (!isProtected)
							{
								AddMember(member);
								if (member._g3873)
								{
									typeInfo._g293(fieldName, arraySuffix, _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303);
								}
								if (field.FieldType.ToString() == "System.String" || field.FieldType.IsValueType || field.FieldType.IsPrimitive)
								{
									if (simpleMembersByName.TryGetValue(fieldName, out System.Collections.Generic.List<SimpleMember> simpleMembers))
									{
										simpleMembers.Add(new SimpleMember(fieldName, fullName, type.HasGenericParameters ? type.GenericParameters.Count : 0, field.IsStatic, false, 0));
									}
									else
									{
										simpleMembersByName.Add(fieldName, new System.Collections.Generic.List<SimpleMember>() { new SimpleMember(fieldName, fullName, type.HasGenericParameters ? type.GenericParameters.Count : 0, field.IsStatic, false, 0) });
									}
								}
								if (propertiesAndFieldsByName.TryGetValue(fieldName, out System.Collections.Generic.List<_g3867> namedMembers))
								{
									namedMembers.Add(member);
								}
								else
								{
									propertiesAndFieldsByName.Add(fieldName, new System.Collections.Generic.List<_g3867>() { member });
								}
							}
						}
					}
				}
			}
		}
		// Builds the interface record once, for an interface reached directly. Implemented
		// interfaces have already been merged into the members above.
		if (type.IsInterface && !isInheritedInterface)
		{
			System.Collections.Generic.List<_g3539> baseInterfaces = new System.Collections.Generic.List<_g3539>();
			foreach (Mono.Cecil.InterfaceImplementation implementation in DotNetReflection._g918(type))
			{
				DotNetReflection._g902(implementation.InterfaceType, out string interfaceTypeName, out string interfaceGenericArguments, out string interfaceArraySuffix);
				string formattedArguments;
				if (interfaceGenericArguments.Length > 0)
				{
					formattedArguments = _g2019._g2034(interfaceGenericArguments);
				}
				else
				{
					formattedArguments = "";
				}
				string interfaceName;
				if (implementation.InterfaceType.HasGenericParameters)
				{
					interfaceName = DotNetReflection._g898(interfaceTypeName);
				}
				else
				{
					interfaceName = interfaceTypeName;
				}
				// Arity comes from counting the generic arguments with _g2028; it is 0 when there
				// are none.
				int interfaceArity = interfaceGenericArguments.Length > 0 ? _g2019._g2028(interfaceGenericArguments) : 0;
				baseInterfaces.Add(new _g3539(interfaceName, formattedArguments, interfaceArity));
			}
			var interfaceInfo = new _g3542(fullName, baseInterfaces, arity);
			foreach (Mono.Cecil.EventDefinition eventDefinition in type.Events)
			{
				// Events with no add accessor are included, as are those whose add accessor is
				// accessible.
				if (eventDefinition.AddMethod == null || eventDefinition.AddMethod.IsPublic || eventDefinition.AddMethod.IsFamily || eventDefinition.AddMethod.IsFamilyOrAssembly)
				{
					interfaceInfo._g3544(eventDefinition.Name);
				}
			}
			foreach (Mono.Cecil.MethodDefinition method in type.Methods)
			{
				if (method.IsPublic || method.IsFamily || method.IsFamilyOrAssembly)
				{
					// Special-name methods are skipped, except get_Item, which stays so the
					// interface's indexer is listed as a method.
					if (!method.IsSpecialName || !(method.Name != "get_Item"))
					{
						string methodName;
						if (Copyright_LorriVik_g2086.Copyright_LorriVik_g2116(method.Name) || Copyright_LorriVik_g2086._g2117(method.Name))
						{
							methodName = "@" + method.Name;
						}
						else
						{
							methodName = method.Name;
						}
						int parameterCount;
						System.Collections.Generic.List<string> parameterTypes = null;
						Mono.Collections.Generic.Collection<Mono.Cecil.ParameterDefinition> parameters = method.Parameters;
						System.Collections.Generic.List<_g3688> parameterInfos = new System.Collections.Generic.List<_g3688>();
						if (parameters == null)
						{
							parameterCount = 0;
						}
						else
						{
							Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> methodGenericParameters = method.GenericParameters;
							parameterTypes = GetParameterTypeNames(parameters, false, genericParameters, methodGenericParameters);
							parameterCount = parameters.Count;
							for (int i = 0; i < parameters.Count; i++)
							{
								DotNetReflection._g902(parameters[i].ParameterType, out string parameterTypeName, out string genericArguments, out string arraySuffix);
								string formattedGenericArguments = _g2019._g2032(genericArguments);
								string formattedArraySuffix = _g2705._g2788(arraySuffix);
								DotNetReflection._g913(parameters[i], parameterTypeName, genericArguments, arraySuffix, methodGenericParameters, genericParameters, out int typeParameterIndex, out int methodParameterIndex, out int typeArgumentIndex, out int methodArgumentIndex);
								var genericInfo = new _g2047(typeParameterIndex, methodParameterIndex, typeArgumentIndex, methodArgumentIndex);
								bool isParamArray = DotNetReflection._g885(parameters[i]);
								DotNetReflection._g912(parameters[i], out bool isByRef, out bool isOut);
								var parameterInfo = new _g3688(parameters[i].Name, _g4167.Copyright_LorriVik_g4181(parameterTypeName), formattedArraySuffix, formattedGenericArguments, parameters[i].IsOptional ? DotNetReflection._g903(parameters[i]) : "", isByRef, isOut, genericInfo, isParamArray);
								parameterInfos.Add(parameterInfo);
							}
						}
						string returnTypeName;
						// A generic-parameter return type becomes "T" plus its index in the type's
						// parameters, so the second type parameter gives "T1". If the index is not
						// found, the raw name is kept.
						if (method.ReturnType.IsGenericParameter)
						{
							int genericIndex = DotNetReflection.Copyright_LorriVik_g906(method.ReturnType, type);
							if (genericIndex > -1)
							{
								returnTypeName = "T" + genericIndex.ToString();
							}
							else
							{
								returnTypeName = method.ReturnType.Name;
							}
						}
						else
						{
							returnTypeName = method.ReturnType.Name;
							int tickIndex = returnTypeName.IndexOf('`');
							// Cuts generic names down to the backtick: "Dictionary`2" becomes
							// "Dictionary`". A name that ends with its backtick is left unchanged.
							if (tickIndex > -1 && tickIndex != returnTypeName.Length - 1)
							{
								returnTypeName = returnTypeName.Substring(0, tickIndex).Trim() + '`';
							}
						}
						// Interface methods carry no getter or setter flags and an empty final
						// argument.
						interfaceInfo.AddMethod(methodName, parameterCount, parameterTypes, returnTypeName, parameterInfos, false, false, false, "");
					}
				}
			}
			// Properties are added to the same method list with zero parameters and the property
			// flag set. Unlike the class path, indexers and filtered names are not excluded here.
			foreach (Mono.Cecil.PropertyDefinition property in type.Properties)
			{
				Mono.Cecil.MethodDefinition accessor = DotNetReflection._g905(property, out bool hasGetter, out bool hasSetter);
				if (accessor != null)
				{
					if (accessor.IsPublic || accessor.IsFamily || accessor.IsFamilyOrAssembly)
					{
						string propertyName;
						if (Copyright_LorriVik_g2086.Copyright_LorriVik_g2116(property.Name) || Copyright_LorriVik_g2086._g2117(property.Name))
						{
							propertyName = "@" + property.Name;
						}
						else
						{
							propertyName = property.Name;
						}
						string propertyTypeName;
						if (property.PropertyType.IsGenericParameter)
						{
							int genericIndex = DotNetReflection.Copyright_LorriVik_g906(property.PropertyType, type);
							if (genericIndex > -1)
							{
								propertyTypeName = "T" + genericIndex.ToString();
							}
							else
							{
								propertyTypeName = property.PropertyType.Name;
							}
						}
						else
						{
							propertyTypeName = property.PropertyType.Name;
							int tickIndex = propertyTypeName.IndexOf('`');
							if (tickIndex > -1 && tickIndex != propertyTypeName.Length - 1)
							{
								propertyTypeName = propertyTypeName.Substring(0, tickIndex).Trim() + '`';
							}
						}
						interfaceInfo.AddMethod(propertyName, 0, null, propertyTypeName, null, true, hasGetter, hasSetter, "");
					}
				}
			}
			// Several interfaces can share a namespace, so the record is appended to that
			// namespace's list.
			if (!interfacesByNamespace.ContainsKey(namespaceName))
			{
				interfacesByNamespace.Add(namespaceName, new System.Collections.Generic.List<_g3542>());
			}
			interfacesByNamespace[namespaceName].Add(interfaceInfo);
		}
	}
	/// <summary>
	/// Filters one method and, if it survives, records it in every applicable table. It also
	/// appends it to the caller's lists of value-returning methods with parameters and of methods
	/// with parameters. For extension methods (isExtension), the first parameter is treated as the
	/// receiver: it is removed from the parameter list and counts, and the method is indexed as an
	/// instance method.
	/// </summary>
	private void ExtractMethod(Mono.Cecil.TypeDefinition type, bool isExtension, Mono.Cecil.MethodDefinition method, string fullName, string namespaceName, int arity, Copyright_LorriVik_g281 typeInfo, Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> typeGenericParameters, System.Collections.Generic.List<_g3583> methodsWithParameters, System.Collections.Generic.List<_g3867> returningMethods)
	{
		if (!method.IsPublic && !method.IsFamily && !method.IsFamilyOrAssembly)
		{
			return;
		}
		if (method.IsConstructor)
		{
			return;
		}
		// Names that _g927._g938 accepts are dropped, except GetType, and System.Convert.ToString
		// when _g198 is set.
		if (_g927._g938(method.Name))
		{
			if (!_g198 || !(fullName == "System.Convert") || !(method.Name == "ToString"))
			{
				if (method.Name != "GetType")
				{
					return;
				}
			}
		}
		if (!_g198 && _g187._g225(method.Name))
		{
			return;
		}
		// Special-name methods, such as accessors and operators, are never indexed. The only
		// effect is recording classes that declare op_Equality.
		if (method.IsSpecialName)
		{
			if (type.IsClass && method.Name == "op_Equality" && DotNetReflection._g899(type, namespaceName) && !typesWithEqualityOperator.Contains(fullName))
			{
				typesWithEqualityOperator.Add(fullName);
			}
			return;
		}
		string methodName;
		if (Copyright_LorriVik_g2086.Copyright_LorriVik_g2116(method.Name) || Copyright_LorriVik_g2086._g2117(method.Name))
		{
			methodName = "@" + method.Name;
		}
		else
		{
			methodName = method.Name;
		}
		// With _g198 set, System.Math methods that _g2978 accepts are left out.
		if (_g198 && fullName == "System.Math" && _g2937._g2978(methodName))
		{
			return;
		}
		bool isProtected = method.IsFamily;
		bool returnsValue = method.ReturnType.Name != "Void";
		string returnTypeName;
		string returnGenericArguments;
		string returnArraySuffix;
		if (returnsValue)
		{
			DotNetReflection._g902(method.ReturnType, out returnTypeName, out returnGenericArguments, out returnArraySuffix);
		}
		else
		{
			returnTypeName = "";
			returnGenericArguments = "";
			returnArraySuffix = "";
		}
		Mono.Collections.Generic.Collection<Mono.Cecil.ParameterDefinition> parameters = method.Parameters;
		Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> methodGenericParameters;
		if (isExtension)
		{
			// An extension method returning its TSource parameter has TSource renamed to T in all
			// three return strings. Its method generic parameters are then ignored for return and
			// parameter mapping.
			if (returnTypeName == "TSource")
			{
				methodGenericParameters = null;
				returnTypeName = _g2539.Copyright_LorriVik_g2581(returnTypeName, "TSource", "T", true, true);
				returnGenericArguments = _g2539.Copyright_LorriVik_g2581(returnGenericArguments, "TSource", "T", true, true);
				returnArraySuffix = _g2539.Copyright_LorriVik_g2581(returnArraySuffix, "TSource", "T", true, true);
			}
			else
			{
				methodGenericParameters = method.GenericParameters;
			}
		}
		else
		{
			methodGenericParameters = method.GenericParameters;
		}
		_g2047 returnGenericInfo;
		if (returnsValue)
		{
			returnGenericInfo = _g3548._g3549.Copyright_LorriVik_g176(typeGenericParameters, methodGenericParameters, returnTypeName, returnGenericArguments, returnArraySuffix);
		}
		else
		{
			returnGenericInfo = null;
		}
		System.Collections.Generic.List<_g3688> parameterInfos;
		int requiredCount;
		bool hasParamArray;
		// BuildParameters still sees the receiver; it is taken off afterwards so the generic
		// indexes of the other parameters are computed against the full list.
		parameterInfos = BuildParameters(parameters, methodGenericParameters, typeGenericParameters, out requiredCount, out hasParamArray);
		int parameterCount = parameterInfos == null ? 0 : parameterInfos.Count;
		bool isStatic;
		if (isExtension)
		{
			isStatic = false;
			// Removes the receiver from the counts: this int Sum(IEnumerable<int> s, int x) ends
			// with parameterCount 1 and requiredCount 1.
			parameterCount--;
			requiredCount--;
			parameterInfos.RemoveAt(0);
		}
		else
		{
			isStatic = method.IsStatic;
		}
		if (type.IsClass && !type.IsSealed && !isStatic)
		{
			AddOverridableMethod(fullName, methodName, arity);
		}
		// The final parameter type list is built with the receiver skipped for extension methods;
		// the inherited flag is set when the method is declared on another type.
		var member = new _g3867(_g360.Methods, methodName, returnTypeName, isProtected, isStatic, fullName, arity, false, false, returnGenericArguments, returnArraySuffix, parameterInfos, requiredCount, returnGenericInfo, returnsValue, _g198, GetParameterTypeNames(parameters, isExtension, typeGenericParameters, methodGenericParameters), method.DeclaringType.FullName != fullName, method.IsAbstract);
		// Added to the namespace table before the protected check, so protected methods appear
		// there but nowhere else.
		AddNamespaceMethod(namespaceName, member, method.IsAbstract);
		if (isProtected)
		{
			return;
		}
		// Only value-returning methods other than ToString reach FindMember's table; void methods
		// are found only through methodsByName.
		if (returnsValue && methodName != "ToString")
		{
			AddMember(member);
		}
		System.Collections.Generic.List<_g3867> namedMethods;
		if (returnsValue)
		{
			// Methods returning string, a value type or a primitive also become simple members,
			// with their parameter count.
			if (method.ReturnType.ToString() == "System.String" || method.ReturnType.IsValueType || method.ReturnType.IsPrimitive)
			{
				if (simpleMembersByName.TryGetValue(methodName, out System.Collections.Generic.List<SimpleMember> simpleMembers))
				{
					simpleMembers.Add(new SimpleMember(methodName, fullName, type.HasGenericParameters ? type.GenericParameters.Count : 0, isStatic, true, parameterCount));
				}
				else
				{
					simpleMembersByName.Add(methodName, new System.Collections.Generic.List<SimpleMember>() { new SimpleMember(methodName, fullName, type.HasGenericParameters ? type.GenericParameters.Count : 0, isStatic, true, parameterCount) });
				}
			}
			if (parameterCount > 0)
			{
				returningMethods.Add(member);
			}
		}
		// Static methods are also recorded on the type's record. The extension pass passes null
		// for typeInfo, so extension methods skip this.
		if (member._g3873 && typeInfo != null)
		{
			typeInfo.Copyright_LorriVik_g291(methodName, returnsValue, member._g985, requiredCount, returnArraySuffix, _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303);
		}
		if (methodsByName.TryGetValue(methodName, out namedMethods))
		{
			namedMethods.Add(member);
		}
		else
		{
			methodsByName.Add(methodName, new System.Collections.Generic.List<_g3867>() { member });
		}
		if (parameterCount > 0)
		{
			try
			{
				if (_g198 && fullName == "System.Convert" && _g2507.Copyright_LorriVik_g2511(methodName, "To"))
				{
					return;
				}
				var methodInfo = new _g3583(methodName, namespaceName, fullName, type.HasGenericParameters ? type.GenericParameters.Count : 0, returnsValue, isStatic, parameterCount, requiredCount, parameterInfos, hasParamArray);
				methodsWithParameters.Add(methodInfo);
				if (methodsWithParametersByName.TryGetValue(methodName, out System.Collections.Generic.List<_g3583> namedMethodInfos))
				{
					namedMethodInfos.Add(methodInfo);
				}
				else
				{
					methodsWithParametersByName.Add(methodName, new System.Collections.Generic.List<_g3583>() { methodInfo });
				}
			}
			catch
			{
			}
		}
	}
	/// <summary>
	/// Third load pass: asks _g237 for each type's extension-method groups and indexes each group
	/// under its own name, namespace, arity and generic parameters. It returns without work when
	/// _g202 is null or App._g84 is set.
	/// </summary>
	public void Copyright_LorriVik_g3746()
	{
		if (_g202 == null)
		{
			return;
		}
		if (App._g84)
		{
			return;
		}
		foreach (Mono.Cecil.TypeDefinition type in DotNetReflection._g922(_g202))
		{
			if (App._g84)
			{
				return;
			}
			System.Collections.Generic.List<Copyright_LorriVik_g231> extensionGroups = _g237.Copyright_LorriVik_g246(type);
			if (extensionGroups != null)
			{
				foreach (Copyright_LorriVik_g231 group in extensionGroups)
				{
					ExtractExtensionMethods(type, group._g232, group._g233, group._g234, group._g235, group.Copyright_LorriVik_g236);
				}
			}
		}
	}
	private void ExtractExtensionMethods(Mono.Cecil.TypeDefinition type, string fullName, string namespaceName, int arity, Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> genericParameters, Mono.Cecil.MethodDefinition[] methods)
	{
		// Checks the type passed in here against typesWithCount, which only the member pass fills.
		// Run before that pass, no Count extension would be skipped.
		bool hasCount = typesWithCount.Contains(type.FullName);
		for (int i = 0; i < methods.Length; i++)
		{
			if (App._g84)
			{
				return;
			}
			if (!hasCount || !(methods[i].Name == "Count"))
			{
				System.Collections.Generic.List<_g3583> methodsWithParameters = new System.Collections.Generic.List<_g3583>();
				System.Collections.Generic.List<_g3867> returningMethods = new System.Collections.Generic.List<_g3867>();
				// Each method gets fresh collection lists, handed to _g3550 right after, instead
				// of one batch per type as in ExtractMembers.
				ExtractMethod(type, true, methods[i], fullName, namespaceName, arity, null, genericParameters, methodsWithParameters, returningMethods);
				_g3548._g3549._g3550(methodsWithParameters);
				_g3548._g3549._g3550(returningMethods);
			}
		}
	}
	/// <summary>
	/// Builds one type-name string per parameter through _g579._g633, optionally skipping the first
	/// (an extension receiver). It returns null, not an empty list, when there are no parameters or
	/// none remain after the skip. For example, a one-parameter extension method gives null.
	/// </summary>
	private System.Collections.Generic.List<string> GetParameterTypeNames(Mono.Collections.Generic.Collection<Mono.Cecil.ParameterDefinition> parameters, bool skipFirst, Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> typeGenericParameters, Mono.Collections.Generic.Collection<Mono.Cecil.GenericParameter> methodGenericParameters)
	{
		if (parameters == null)
		{
			return null;
		}
		System.Collections.Generic.List<string> typeNames = null;
		for (int i = 0; i < parameters.Count; i++)
		{
			if (!skipFirst || i != 0)
			{
				Mono.Cecil.ParameterDefinition parameter = parameters[i];
				DotNetReflection._g902(parameter.ParameterType, out string typeName, out string genericArguments, out string arraySuffix);
				bool isGeneric = DotNetReflection._g913(parameter, typeName, genericArguments, arraySuffix, methodGenericParameters, typeGenericParameters, out int typeParameterIndex, out int methodParameterIndex, out int typeArgumentIndex, out int methodArgumentIndex);
				int typeIndex = -1;
				int methodIndex = -1;
				// Only one index is kept, in this order of precedence: type parameter, method
				// parameter, type argument, method argument. The other slot stays -1.
				if (isGeneric)
				{
					if (typeParameterIndex > -1)
					{
						typeIndex = typeParameterIndex;
					}
					else if (methodParameterIndex > -1)
					{
						methodIndex = methodParameterIndex;
					}
					else if (typeArgumentIndex > -1)
					{
						typeIndex = typeArgumentIndex;
					}
					else if (methodArgumentIndex > -1)
					{
						methodIndex = methodArgumentIndex;
					}
				}
				if (typeNames == null)
				{
					typeNames = new System.Collections.Generic.List<string>();
				}
				typeNames.Add(_g579._g633(typeName, genericArguments, arraySuffix, isGeneric, typeIndex, methodIndex));
			}
		}
		return typeNames;
	}
	/// <summary>
	/// Tries each with-parameters method of this name in insertion order; the first whose _g3585
	/// accepts the line, and may rewrite it, ends the search with true.
	/// </summary>
	public bool _g3579(ref string line, bool inExpression, string currentType, string methodName, int position, System.Text.StringBuilder builder, System.Collections.Generic.List<string> lines, int lineIndex, _g3884.Copyright_LorriVik_g3886 context)
	{
		if (methodsWithParametersByName.TryGetValue(methodName, out System.Collections.Generic.List<_g3583> methods))
		{
			foreach (_g3583 method in methods)
			{
				if (method._g3585(ref line, position, currentType, inExpression, builder, lines, lineIndex, _g198, context))
				{
					return true;
				}
			}
		}
		return false;
	}
	public bool Copyright_LorriVik_g3581(ref string line, bool inExpression, _g3884.Copyright_LorriVik_g3886 context, System.Collections.Generic.List<string> lines, int lineIndex, string eventName, int position)
	{
		if (eventsByName.TryGetValue(eventName, out System.Collections.Generic.List<_g1002> events))
		{
			foreach (_g1002 eventInfo in events)
			{
				// The first event of this name that _g2131 matches at the position is rewritten
				// through _g3762._g3805. The method returns true whatever that call reports in
				// result.
				if (_g2123.Copyright_LorriVik_g2131(line, eventName, position, Copyright_LorriVik_g361.Global, false, eventInfo._g1003, 0, null, out string qualifier, _g3693._g3549._g2359(), out int start, out int end, inExpression, _g198 ? _g359.Copyright_LorriVik_g2648 : _g359.Copyright_LorriVik_g3303, false))
				{
					bool result;
					_g3762._g3805(ref line, eventName, eventName, qualifier, ref position, context, lines, lineIndex, out result);
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Answers from the set filled by ExtractMethod, by exact full name.
	/// </summary>
	public bool _g3749(string typeName)
	{
		return typesWithEqualityOperator.Contains(typeName);
	}
	/// <summary>
	/// Adds the entry to its namespace list every time, duplicates included; the by-name table
	/// keeps only the first entry for a full name.
	/// </summary>
	private void AddGenericType(string fullName, string namespaceName, int arity)
	{
		var entry = new GenericTypeEntry(fullName, arity);
		if (genericTypesByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.List<GenericTypeEntry> entries))
		{
			entries.Add(entry);
		}
		else
		{
			genericTypesByNamespace.Add(namespaceName, new System.Collections.Generic.List<GenericTypeEntry>());
			genericTypesByNamespace[namespaceName].Add(entry);
		}
		if (!genericTypesByName.ContainsKey(fullName))
		{
			genericTypesByName.Add(fullName, entry);
		}
	}
	/// <summary>
	/// True when the namespace has a generic-type list and _g2937._g3033 finds the name with this
	/// arity in it.
	/// </summary>
	public bool _g910(string fullName, string namespaceName, int arity)
	{
		return genericTypesByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.List<GenericTypeEntry> entries) && _g2937._g3033<GenericTypeEntry>(fullName, arity, entries) != null;
	}
	public bool Copyright_LorriVik_g3751(string fullName)
	{
		return genericTypesByName.ContainsKey(fullName);
	}
	public bool Copyright_LorriVik_g3566(string name, int arity)
	{
		_g3513 delegateInfo = FindDelegate(name, arity);
		return delegateInfo != null && !delegateInfo.Copyright_LorriVik_g481;
	}
	/// <summary>
	/// Returns the found delegate's _g3515, or null when FindDelegate finds nothing.
	/// </summary>
	public string _g3567(string name, int arity)
	{
		_g3513 delegateInfo = FindDelegate(name, arity);
		if (delegateInfo != null)
		{
			return delegateInfo._g3515;
		}
		return null;
	}
	/// <summary>
	/// Looks up a field through FindMember, with the resolved type not known yet, and reports
	/// whether its _g3883._g4072 is set. Null is passed as the resolved type, so an instance field
	/// causes currentType to be resolved inside FindMember.
	/// </summary>
	public bool _g3573(string line, string currentType, string memberName)
	{
		string resolvedType = null;
		string resolvedGenericArguments = null;
		string resolvedArraySuffix = null;
		_g3867 member;
		bool isInvoked;
		member = FindMember(line, _g360.Fields, currentType, ref resolvedType, ref resolvedGenericArguments, ref resolvedArraySuffix, memberName, false, out isInvoked);
		return member != null && member._g3883._g4072;
	}
	/// <summary>
	/// Appends to the namespace list, creating it on first use, and records the delegate's _g287
	/// for _g3753.
	/// </summary>
	private void AddDelegate(string namespaceName, _g3513 delegateInfo)
	{
		if (delegatesByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.List<_g3513> delegates))
		{
			delegates.Add(delegateInfo);
		}
		else
		{
			delegatesByNamespace.Add(namespaceName, new System.Collections.Generic.List<_g3513>());
			delegatesByNamespace[namespaceName].Add(delegateInfo);
		}
		delegateNames.Add(delegateInfo._g287);
	}
	/// <summary>
	/// Derives the namespace from the name with _g2705._g2757 and searches only that list. It
	/// returns the first delegate with exactly this arity whose _g287 equals the name or passes
	/// _g2937._g3037.
	/// </summary>
	public _g3513 _g3560(string name, int arity)
	{
		string namespaceName = _g2705._g2757(name);
		if (delegatesByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.List<_g3513> delegates))
		{
			foreach (_g3513 delegateInfo in delegates)
			{
				if (delegateInfo._g234 == arity)
				{
					if (delegateInfo._g287 == name || _g2937._g3037(name, delegateInfo._g287))
					{
						return delegateInfo;
					}
				}
			}
		}
		return null;
	}
	public bool _g3753(string name)
	{
		return delegateNames.Contains(name);
	}
	/// <summary>
	/// Convenience overload that throws away the matched name.
	/// </summary>
	public bool _g3563(string name, int arity)
	{
		return _g3563(name, arity, out string fullName);
	}
	public bool _g3563(string name, int arity, out string fullName)
	{
		string namespaceName = _g2705._g2757(name);
		if (delegatesByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.List<_g3513> delegates))
		{
			foreach (_g3513 delegateInfo in delegates)
			{
				// An arity of -1 accepts any arity. On failure fullName is an empty string, not
				// null.
				if (arity == -1 || delegateInfo._g234 == arity)
				{
					if (delegateInfo._g287 == name || _g2937._g3037(name, delegateInfo._g287))
					{
						fullName = delegateInfo._g287;
						return true;
					}
				}
			}
		}
		fullName = "";
		return false;
	}
	/// <summary>
	/// Like _g3560, but matching inside the namespace is left to _g2937._g3033.
	/// </summary>
	private _g3513 FindDelegate(string name, int arity)
	{
		string namespaceName = _g2705._g2757(name);
		if (delegatesByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.List<_g3513> delegates))
		{
			return _g2937._g3033<_g3513>(name, arity, delegates);
		}
		return null;
	}
	/// <summary>
	/// Groups members by _g3727. Unlike the namespace tables, duplicates are kept.
	/// </summary>
	private void AddMember(_g3867 member)
	{
		if (membersByName.TryGetValue(member._g3727, out System.Collections.Generic.List<_g3867> members))
		{
			members.Add(member);
			return;
		}
		membersByName.Add(member._g3727, new System.Collections.Generic.List<_g3867>() { member });
	}
	/// <summary>
	/// The namespace's map is created on demand; a field name already present in the namespace is
	/// not replaced.
	/// </summary>
	private void AddField(string namespaceName, _g3867 member)
	{
		if (!fieldsByNamespace.ContainsKey(namespaceName))
		{
			fieldsByNamespace.Add(namespaceName, new System.Collections.Generic.Dictionary<string, _g3867>());
		}
		if (!fieldsByNamespace[namespaceName].ContainsKey(member._g3727))
		{
			fieldsByNamespace[namespaceName].Add(member._g3727, member);
		}
	}
	/// <summary>
	/// Abstract properties are left out, so _g3760 and _g179 never see them.
	/// </summary>
	private void AddProperty(string namespaceName, _g3867 member, bool isAbstract)
	{
		if (!isAbstract)
		{
			if (!propertiesByNamespace.ContainsKey(namespaceName))
			{
				propertiesByNamespace.Add(namespaceName, new System.Collections.Generic.Dictionary<string, _g3867>());
			}
			if (!propertiesByNamespace[namespaceName].ContainsKey(member._g3727))
			{
				propertiesByNamespace[namespaceName].Add(member._g3727, member);
			}
		}
	}
	/// <summary>
	/// Abstract methods are left out; the list keeps every other method, overloads included.
	/// </summary>
	private void AddNamespaceMethod(string namespaceName, _g3867 member, bool isAbstract)
	{
		if (!isAbstract)
		{
			if (methodsByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.List<_g3867> methods))
			{
				methods.Add(member);
				return;
			}
			methodsByNamespace.Add(namespaceName, new System.Collections.Generic.List<_g3867>() { member });
		}
	}
	/// <summary>
	/// True only when FindMember finds a method that is not already being called in the line; an
	/// invoked match counts as no match.
	/// </summary>
	public bool _g3759(string line, string currentType, ref string resolvedType, ref string resolvedGenericArguments, ref string resolvedArraySuffix, string memberName)
	{
		_g3867 member;
		bool isInvoked;
		member = FindMember(line, _g360.Methods, currentType, ref resolvedType, ref resolvedGenericArguments, ref resolvedArraySuffix, memberName, false, out isInvoked);
		if (isInvoked)
		{
			return false;
		}
		if (member != null)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Same as _g3759 for properties. On success it also reports the member's _g3879 in
	/// propertyFlag.
	/// </summary>
	public override bool _g178(string line, string currentType, ref string resolvedType, ref string resolvedGenericArguments, ref string resolvedArraySuffix, string memberName, out bool propertyFlag)
	{
		propertyFlag = false;
		_g3867 member;
		bool isInvoked;
		member = FindMember(line, _g360.Properties, currentType, ref resolvedType, ref resolvedGenericArguments, ref resolvedArraySuffix, memberName, false, out isInvoked);
		if (isInvoked)
		{
			return false;
		}
		if (member != null)
		{
			propertyFlag = member._g3879;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Exact name lookup in the namespace's non-abstract property table.
	/// </summary>
	public bool _g3760(string memberName, string namespaceName)
	{
		return propertiesByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.Dictionary<string, _g3867> properties) && properties.ContainsKey(memberName);
	}
	public override bool _g179(string typeName, string namespaceName, string targetName, int arity)
	{
		string matchedType = "";
		if (methodsByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.List<_g3867> methods))
		{
			foreach (_g3867 method in methods)
			{
				// Methods and properties with _g3874 set are skipped; the field and event loops
				// below do not test it.
				if (!method._g3874)
				{
					// The _g2516 test is a quick filter on typeName within _g2470 before the
					// _g3037 match; arity must also equal the member's _g3875.
					if (_g2507.Copyright_LorriVik_g2516(method._g2470, typeName) > -1 && method._g3875 == arity)
					{
						bool matches;
						if (matchedType.Length > 0)
						{
							if (method._g2470 == matchedType)
							{
								matches = true;
							}
							else
							{
								matches = false;
							}
						}
						else if (_g2937._g3037(typeName, method._g2470))
						{
							matches = true;
							matchedType = method._g2470;
						}
						else
						{
							matches = false;
						}
						if (matches)
						{
							Copyright_LorriVik_g4096._g3549._g4142(method, targetName, _g198);
						}
					}
				}
			}
		}
		if (propertiesByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.Dictionary<string, _g3867> properties))
		{
			foreach (System.Collections.Generic.KeyValuePair<string, _g3867> entry in properties)
			{
				_g3867 property = entry.Value;
				if (!property._g3874 && _g2507.Copyright_LorriVik_g2516(property._g2470, typeName) > -1 && property._g3875 == arity)
				{
					bool matches;
					if (matchedType.Length > 0)
					{
						if (property._g2470 == matchedType)
						{
							matches = true;
						}
						else
						{
							matches = false;
						}
					}
					else if (_g2937._g3037(typeName, property._g2470))
					{
						matches = true;
						matchedType = property._g2470;
					}
					else
					{
						matches = false;
					}
					if (matches)
					{
						Copyright_LorriVik_g4096._g3549._g4143(property, targetName, _g198);
					}
				}
			}
		}
		if (fieldsByNamespace.TryGetValue(namespaceName, out System.Collections.Generic.Dictionary<string, _g3867> fields))
		{
			foreach (System.Collections.Generic.KeyValuePair<string, _g3867> entry in fields)
			{
				_g3867 field = entry.Value;
				if (_g2507.Copyright_LorriVik_g2516(field._g2470, typeName) > -1 && field._g3875 == arity)
				{
					bool matches;
					if (matchedType.Length > 0)
					{
						if (field._g2470 == matchedType)
						{
							matches = true;
						}
						else
						{
							matches = false;
						}
					}
					else if (_g2937._g3037(typeName, field._g2470))
					{
						matches = true;
						matchedType = field._g2470;
					}
					else
					{
						matches = false;
					}
					if (matches)
					{
						Copyright_LorriVik_g4096._g3549._g4144(field, targetName, _g198);
					}
				}
			}
		}
		if (_g195.TryGetValue(namespaceName, out System.Collections.Generic.Dictionary<string, _g1002> events))
		{
			foreach (System.Collections.Generic.KeyValuePair<string, _g1002> entry in events)
			{
				_g1002 eventInfo = entry.Value;
				// Events are filtered by _g1003 and not by arity, since the event records carry
				// none here.
				if (_g2507.Copyright_LorriVik_g2516(eventInfo._g1003, typeName) > -1)
				{
					bool matches;
					if (matchedType.Length > 0)
					{
						if (eventInfo._g1003 == matchedType)
						{
							matches = true;
						}
						else
						{
							matches = false;
						}
					}
					else if (_g2937._g3037(typeName, eventInfo._g1003))
					{
						matches = true;
						matchedType = eventInfo._g1003;
					}
					else
					{
						matches = false;
					}
					if (matches)
					{
						Copyright_LorriVik_g4096._g3549._g4145(eventInfo);
					}
				}
			}
		}
		return matchedType.Length > 0;
	}
	/// <summary>
	/// Finds the type a member reference in the line produces. Results come back through the
	/// return* outs, which stay empty strings on failure. resolvedType and its companions are
	/// passed by ref and may be filled by FindMember for the caller to reuse.
	/// </summary>
	public override bool _g180(string line, string currentType, ref string resolvedType, ref string resolvedGenericArguments, ref string resolvedArraySuffix, string memberName, out string returnType, out string returnGenericArguments, out string returnArraySuffix, bool asCall)
	{
		returnType = "";
		returnGenericArguments = "";
		returnArraySuffix = "";
		if (line.Length == 0)
		{
			return false;
		}
		_g3867 member;
		bool isInvoked;
		member = FindMember(line, _g360.None, currentType, ref resolvedType, ref resolvedGenericArguments, ref resolvedArraySuffix, memberName, asCall, out isInvoked);
		// When no member matches but the receiver's resolved type has an array suffix, _g927._g934
		// is asked about the member on that array type instead.
		if (member == null && resolvedType != null && resolvedType.Length > 0 && resolvedArraySuffix != null && resolvedArraySuffix.Length > 0 && _g927._g934(memberName, resolvedType, resolvedArraySuffix, out returnType, out returnArraySuffix, out returnGenericArguments))
		{
			return true;
		}
		if (member != null && member._g3877)
		{
			string typeName;
			string genericArguments;
			string arraySuffix;
			// When the member is called, by request or as seen in the line, only _g2309 can supply
			// the type, and its failure makes the method fail. The non-short-circuit "|" makes no
			// difference here, since both operands are plain booleans.
			if (asCall | isInvoked)
			{
				if (member._g3883._g2309(line, isInvoked, out typeName, out genericArguments, out arraySuffix, false))
				{
					returnType = typeName;
					returnGenericArguments = genericArguments;
					returnArraySuffix = arraySuffix;
					return true;
				}
				return false;
			}
			string resultType;
			string resultGenericArguments;
			string resultArraySuffix;
			// Otherwise, if _g2472 cannot work a type out from the line, the types stored on the
			// member's _g3883 are used, so this branch always returns true.
			if (member._g3883._g2472(line, out resultType, out resultGenericArguments, out resultArraySuffix, false))
			{
				returnType = resultType;
				returnGenericArguments = resultGenericArguments;
				returnArraySuffix = resultArraySuffix;
			}
			else
			{
				returnType = member._g3883._g297;
				returnGenericArguments = member._g3883._g3055;
				returnArraySuffix = member._g3883._g298;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns the first member with this name that passes every check, and reports through
	/// isInvoked whether the line calls it. Checks are the kind filter (_g360.None takes any kind),
	/// the _g2138 shape check, the declaring-type check, and for methods with parameters an
	/// argument check. It returns null for an empty table, an empty line or an unknown name.
	/// </summary>
	private _g3867 FindMember(string line, _g360 memberKind, string currentType, ref string resolvedType, ref string resolvedGenericArguments, ref string resolvedArraySuffix, string memberName, bool asCall, out bool isInvoked)
	{
		isInvoked = false;
		if (membersByName == null || membersByName.Count == 0)
		{
			return null;
		}
		if (line.Length == 0)
		{
			return null;
		}
		if (!membersByName.TryGetValue(memberName, out System.Collections.Generic.List<_g3867> candidates))
		{
			return null;
		}
		for (int i = 0; i < candidates.Count; i++)
		{
			if (memberKind == _g360.None || memberKind == candidates[i].Copyright_LorriVik_g3881)
			{
				if (_g2123._g2138(line, candidates[i].Copyright_LorriVik_g3881, memberName, candidates[i]._g985, candidates[i]._g487, true, candidates[i]._g488, out bool invoked))
				{
					// A member the line calls is accepted only when it has _g3877 set and its
					// _g3883 has _g4075 set.
					if (!invoked || candidates[i]._g3877 && candidates[i]._g3883._g4075)
					{
						bool typeMatches = false;
						if (candidates[i]._g3873)
						{
							// A static member must belong to currentType itself, as judged by
							// _g2937._g3037.
							if (_g2937._g3037(currentType, candidates[i]._g2470))
							{
								typeMatches = true;
							}
						}
						else
						{
							// For instance members, currentType is resolved once through
							// _g2937._g180 and written to the ref parameters. Later candidates,
							// and the caller, reuse that result.
							if (resolvedType == null)
							{
								_g2937._g180(currentType, out resolvedType, out resolvedGenericArguments, out resolvedArraySuffix, false, false);
							}
							if (resolvedType.Length > 0 && _g2937._g3037(resolvedType, candidates[i]._g2470))
							{
								if (resolvedGenericArguments.Length == 0)
								{
									if (candidates[i].Copyright_LorriVik_g2316._g983 == -1 && candidates[i].Copyright_LorriVik_g2316._g2050 == -1)
									{
										typeMatches = true;
									}
								}
								else
								{
									typeMatches = true;
								}
							}
						}
						if (typeMatches)
						{
							if (candidates[i].Copyright_LorriVik_g3881 == _g360.Methods && candidates[i]._g985 > 0 && candidates[i].Copyright_LorriVik_g2481 != null)
							{
								// The arguments are checked only when "currentType.Name" appears
								// in the line and its parentheses close; otherwise the candidate
								// is accepted without an argument check.
								int callStart = _g2705._g2745(line, 0, currentType + "." + candidates[i]._g3727);
								if (callStart > -1)
								{
									int closeParen = _g314._g322(line, callStart);
									if (closeParen > -1)
									{
										string arguments = _g314._g320(line, callStart, closeParen);
										if (arguments.Length > 0)
										{
											_g545.Copyright_LorriVik_g571(ref arguments, candidates[i]._g985, candidates[i].Copyright_LorriVik_g2481, out System.Collections.Generic.List<int> positions, out bool mismatch);
											if (mismatch || candidates[i]._g2479 && _g2299.Copyright_LorriVik_g2306(_g2539._g2583(arguments, ',', false), candidates[i]._g985, candidates[i]._g2478, candidates[i].Copyright_LorriVik_g2481))
											{
												continue;
											}
										}
									}
								}
							}
							isInvoked = invoked;
							return candidates[i];
						}
					}
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Holds a full name in _g287 and an arity in _g234 so entries can be searched with
	/// _g2937._g3033 by name and arity; both are set only in the constructor.
	/// </summary>
	private class GenericTypeEntry : _g3225
	{
		public int _g234
		{
			get;
			private set;
		}
		public string _g287
		{
			get;
			private set;
		}
		public GenericTypeEntry(string name, int arity)
		{
			_g287 = name;
			_g234 = arity;
		}
	}
	/// <summary>
	/// Immutable record of a member whose type is string, a value type or a primitive, as used by
	/// _g3575. Name, declaring type name, the type's generic arity and static flag are copied as
	/// given.
	/// </summary>
	private class SimpleMember
	{
		public readonly string Name;
		public readonly string TypeName;
		public readonly int Arity;
		public readonly bool IsStatic;
		public readonly bool IsMethod;
		public readonly _g480 Signature;
		public SimpleMember(string name, string typeName, int arity, bool isStatic, bool isMethod, int parameterCount)
		{
			Name = name;
			TypeName = typeName;
			Arity = arity;
			IsStatic = isStatic;
			IsMethod = isMethod;
			// Only methods get a Signature. It passes parameterCount in both the positions where
			// the event code passes parameter and required counts, and the static flag last;
			// properties and fields keep null.
			if (IsMethod)
			{
				Signature = new _g480(true, false, false, parameterCount > 0, parameterCount, parameterCount, false, IsStatic);
			}
			else
			{
				Signature = null;
			}
		}
	}
}
