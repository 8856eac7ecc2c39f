/*
 * Answers lookup and rewrite requests from the converter by asking each LibraryClass in
 * StandardLibraries.Items and ExtraLibraries.Items in turn and returning the first positive
 * answer. Methods named Standard or Extra search only that one collection, while the rest search
 * both; most try the standard set first, but TryFindMember, ContainsMemberAccess,
 * IsQualifiedMember, GetQualifiedName and IsTypeQualified try the extra set first. The
 * line-rewriting methods scan a line dot by dot and hand each identifier after a dot to the
 * libraries, which may replace the line through its ref parameter. MarkOverloads works on
 * caller-supplied entries instead, flagging same-named members whose parameter shapes differ.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class LibraryLookup : ConverterBase
{
	/// <summary>
	/// Private so that the static Instance field is the only way to obtain this object.
	/// </summary>
	private LibraryLookup()
	{
	}

	/// <summary>
	/// Compares every ordered pair of distinct entries, so each unordered pair is examined twice,
	/// once from each side. Two entries are compared only if they share Name and DeclaringType and
	/// their argument-count ranges overlap. For example, 1–2 against 2–3 overlaps (3 &gt;= 1 and 2
	/// &lt;= 2), but 1–1 against 2–3 does not (2 &lt;= 1 fails).
	/// </summary>
	public void MarkOverloads(List<MethodEntry> methods)
	{
		for (int i = 0; i < methods.Count; ++i)
		{
			MethodEntry cls = methods[i];
			// Entries that take no arguments have no parameter positions to compare, so they are
			// never the left side of a comparison.
			if (cls.MaxArguments > 0)
			{
				for (int k = 0; k < methods.Count; ++k)
				{
					if (k != i)
					{
						MethodEntry cls2 = methods[k];
						if (cls2.MaxArguments >= cls.MinArguments && cls2.MinArguments <= cls.MaxArguments && cls2.Name == cls.Name && cls.DeclaringType == cls2.DeclaringType)
						{
							// Walks parameter positions up to the left entry's maximum, stopping
							// early when the right entry has no more parameters. For example, with
							// maxima of 3 and 2, only positions 0 and 1 are compared.
							for (int l = 0; l < cls.MaxArguments; ++l)
							{
								if (l == cls2.Parameters.Count)
									break;

								// A by-ref difference at any position flags both entries, with no
								// alternative types recorded for that position.
								if (cls.Parameters[l].IsByRef != cls2.Parameters[l].IsByRef)
								{
									cls.MarkOverloaded();
									cls2.MarkOverloaded();
								}
								else if (cls.Parameters[l].IsArray != cls2.Parameters[l].IsArray || cls.Parameters[l].IsGeneric != cls2.Parameters[l].IsGeneric)
								{
									cls.MarkOverloaded();
									cls2.MarkOverloaded();

									// Each side stores the other's type name at this position, so
									// either entry can later see which type the other overload
									// expects there.
									if (cls.Parameters[l].TypeName != cls2.Parameters[l].TypeName)
									{
										cls.Parameters[l].AlternativeTypes.Add(cls2.Parameters[l].TypeName);
										cls2.Parameters[l].AlternativeTypes.Add(cls.Parameters[l].TypeName);
									}
								}
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Same pairing and comparison as the MethodEntry overload. The right-hand entry is skipped
	/// when its Parameters is null, so members without a parameter list are never compared against.
	/// </summary>
	public void MarkOverloads(List<MemberEntry> members)
	{
		for (int i = 0; i < members.Count; ++i)
		{
			MemberEntry cls = members[i];
			if (cls.MaxArguments > 0)
			{
				for (int k = 0; k < members.Count; ++k)
				{
					if (k != i)
					{
						MemberEntry cls2 = members[k];
						if (cls2.Parameters != null && cls2.MaxArguments >= cls.MinArguments && cls2.MinArguments <= cls.MaxArguments && cls2.Name == cls.Name && cls.DeclaringType == cls2.DeclaringType)
						{
							for (int l = 0; l < cls.MaxArguments; ++l)
							{
								if (l == cls2.Parameters.Count)
									break;

								if (cls.Parameters[l].IsByRef != cls2.Parameters[l].IsByRef)
								{
									cls.MarkOverloaded();
									cls2.MarkOverloaded();
								}
								else if (cls.Parameters[l].IsArray != cls2.Parameters[l].IsArray || cls.Parameters[l].IsGeneric != cls2.Parameters[l].IsGeneric)
								{
									cls.MarkOverloaded();
									cls2.MarkOverloaded();

									if (cls.Parameters[l].TypeName != cls2.Parameters[l].TypeName)
									{
										cls.Parameters[l].AlternativeTypes.Add(cls2.Parameters[l].TypeName);
										cls2.Parameters[l].AlternativeTypes.Add(cls.Parameters[l].TypeName);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the first conversion that any standard library accepts for this type, member and
	/// argument count. On a miss, result is set to an empty string so the out value is always
	/// assigned.
	/// </summary>
	public bool TryGetStandardConversion(string typeName, string memberName, int argumentCount, out string result, bool isStatement)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.TryGetConversion(typeName, memberName, argumentCount, out result, isStatement))
				return true;
		}

		result = "";
		return false;
	}
	/// <summary>
	/// Extra-library counterpart of TryGetStandardConversion, with the same empty-string result on
	/// a miss.
	/// </summary>
	public bool TryGetExtraConversion(string typeName, string memberName, int argumentCount, out string result, bool isStatement)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.TryGetConversion(typeName, memberName, argumentCount, out result, isStatement))
				return true;
		}

		result = "";
		return false;
	}

	/// <summary>
	/// Derives the simple name once and gives every library both the name as passed and the simple
	/// form. The first library that claims the member ends the search, with standard libraries
	/// checked before extra ones.
	/// </summary>
	public bool IsLibraryMember(string name, int argumentCount)
	{
		string simpleName = Identifiers.GetSimpleName(name);

		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.IsMember(name, simpleName, argumentCount))
				return true;
		}

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.IsMember(name, simpleName, argumentCount))
				return true;
		}

		return false;
	}

	public bool IsExtraType(string name)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.IsType(name))
				return true;
		}

		return false;
	}
	public bool IsStandardType(string name)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.IsType(name))
				return true;
		}

		return false;
	}

	/// <summary>
	/// A null from a library means "not known here". The first non-null set is returned as is, even
	/// if it is empty, so an empty set from a standard library stops the extra libraries from being
	/// consulted.
	/// </summary>
	public HashSet<string> GetMemberNames(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			HashSet<string> names = method.GetMemberNames(name, argumentCount);
			if (names != null)
				return names;
		}

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			HashSet<string> names = method.GetMemberNames(name, argumentCount);
			if (names != null)
				return names;
		}

		return null;
	}
	/// <summary>
	/// Returns the first non-null overload-name set from the extra libraries, or null if none of
	/// them knows the name.
	/// </summary>
	public HashSet<string> GetExtraOverloadNames(string name, int argumentCount)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			HashSet<string> names = method.GetOverloadNames(name, argumentCount);
			if (names != null)
				return names;
		}

		return null;
	}
	public HashSet<string> GetStandardOverloadNames(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			HashSet<string> names = method.GetOverloadNames(name, argumentCount);
			if (names != null)
				return names;
		}

		return null;
	}

	/// <summary>
	/// Matches on the name only; argumentCount is not passed to the libraries.
	/// </summary>
	public bool IsExtraNamespace(string name, int argumentCount)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.IsNamespace(name))
				return true;
		}

		return false;
	}
	public bool IsStandardNamespace(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.IsNamespace(name))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Standard libraries take priority, so a name known to both sets resolves to the standard type
	/// information.
	/// </summary>
	public LibraryTypeInfo FindType(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			LibraryTypeInfo cls = method.FindType(name, argumentCount);
			if (cls != null)
				return cls;
		}

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			LibraryTypeInfo cls = method.FindType(name, argumentCount);
			if (cls != null)
				return cls;
		}

		return null;
	}
	public LibraryTypeInfo FindExtraType(string name, int argumentCount)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			LibraryTypeInfo cls = method.FindType(name, argumentCount);
			if (cls != null)
				return cls;
		}

		return null;
	}
	public LibraryTypeInfo FindStandardType(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			LibraryTypeInfo cls = method.FindType(name, argumentCount);
			if (cls != null)
				return cls;
		}

		return null;
	}

	/// <summary>
	/// True as soon as any standard or extra library reports the member for this argument count.
	/// </summary>
	public bool HasMember(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.HasMember(name, argumentCount))
				return true;
		}

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.HasMember(name, argumentCount))
				return true;
		}

		return false;
	}

	public bool IsExtraReservedName(string name)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.IsReservedName(name))
				return true;
		}

		return false;
	}
	public bool IsStandardReservedName(string name)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.IsReservedName(name))
				return true;
		}

		return false;
	}
	/// <summary>
	/// Standard libraries are consulted before extra ones, and the first match returns true.
	/// </summary>
	public bool IsEnumMember(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.IsEnumMember(name, argumentCount))
				return true;
		}

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.IsEnumMember(name, argumentCount))
				return true;
		}

		return false;
	}
	/// <summary>
	/// Unlike the set-returning lookups, an empty string counts as no answer and the search moves
	/// on. For example, if a standard library returns "" and an extra library returns text, the
	/// extra text wins; null is returned when nothing non-empty is found.
	/// </summary>
	public string GetReplacementText(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			string text = method.GetReplacementText(name, argumentCount);
			if (text != null && text.Length > 0)
				return text;
		}

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			string text = method.GetReplacementText(name, argumentCount);
			if (text != null && text.Length > 0)
				return text;
		}

		return null;
	}
	public bool IsExtraProperty(string name, int argumentCount)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.IsProperty(name, argumentCount))
				return true;
		}

		return false;
	}
	public bool IsStandardProperty(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.IsProperty(name, argumentCount))
				return true;
		}

		return false;
	}
	/// <summary>
	/// Returns the first non-null member dictionary, standard libraries first, or null when no
	/// library knows the name.
	/// </summary>
	public Dictionary<string, LibraryMemberInfo> GetMembers(string name, int argumentCount)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			Dictionary<string, LibraryMemberInfo> dictionary = method.GetMembers(name, argumentCount);
			if (dictionary != null)
				return dictionary;
		}

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			Dictionary<string, LibraryMemberInfo> dictionary = method.GetMembers(name, argumentCount);
			if (dictionary != null)
				return dictionary;
		}

		return null;
	}
	/// <summary>
	/// Returns at the first extra library that converts the call, with all out values set by that
	/// library. When none converts it, the outs get neutral defaults: false, empty strings and a
	/// null import list.
	/// </summary>
	public bool TryConvertExtraCall(string typeName, string memberName, int argumentCount, string arguments, int position, List<string> argumentList, string qualifier, out bool isFunction, out string replacement, out bool needsParentheses, out string suffix, out List<string> imports, out string comment, bool isStatic)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.TryConvertCall(typeName, memberName, argumentCount, arguments, position, argumentList, qualifier, out isFunction, out replacement, out needsParentheses, out suffix, out imports, out comment, isStatic))
				return true;
		}

		// Callers must check the return value before using imports, which is null on this path.
		isFunction = false;
		replacement = "";
		needsParentheses = false;
		suffix = "";
		imports = null;
		comment = "";
		return false;
	}
	/// <summary>
	/// Same contract as TryConvertExtraCall, searching only the standard libraries.
	/// </summary>
	public bool TryConvertStandardCall(string typeName, string memberName, int argumentCount, string arguments, int position, List<string> argumentList, string qualifier, out bool isFunction, out string replacement, out bool needsParentheses, out string suffix, out List<string> imports, out string comment, bool isStatic)
	{
		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.TryConvertCall(typeName, memberName, argumentCount, arguments, position, argumentList, qualifier, out isFunction, out replacement, out needsParentheses, out suffix, out imports, out comment, isStatic))
				return true;
		}

		isFunction = false;
		replacement = "";
		needsParentheses = false;
		suffix = "";
		imports = null;
		comment = "";
		return false;
	}

	/// <summary>
	/// Splits the expression into a type part and a member part, which may also rewrite the
	/// expression through the ref argument. The libraries then see that rewritten expression.
	/// </summary>
	public bool IsStaticCall(string expression)
	{
		QualifiedNames.Split(ref expression, out string typeName, out string memberName, out bool found, out bool isLocal);

		// An expression that does not split, or has no type part, cannot be a static call.
		if (!found || typeName.Length == 0)
			return false;

		// When the split reports the qualifier as local, the call is treated as non-static without
		// consulting any library.
		if (isLocal)
			return false;

		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.IsStaticCall(expression, memberName, typeName))
				return true;
		}

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.IsStaticCall(expression, memberName, typeName))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Extra libraries are searched before standard ones here, the reverse of most lookups in this
	/// class. member is cleared first, but each failing library call reassigns it through its out
	/// parameter.
	/// </summary>
	public bool TryFindMember(string typeName, string memberName, out MemberEntry member)
	{
		member = null;

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.TryFindMember(typeName, memberName, out member))
				return true;
		}

		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.TryFindMember(typeName, memberName, out member))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Visits each dot that IndexOfCode finds, left to right, and asks every library whether the
	/// identifier after it is a member access in this context. Cancellation makes the method report
	/// false rather than a partial answer.
	/// </summary>
	public bool ContainsMemberAccess(string expression, string context)
	{
		int dot = -1;

		while ((dot = CodeText.IndexOfCode(expression, '.', dot + 1)) > -1)
		{
			if (App.IsCancelling)
				return false;

			// A dot in the last position has no identifier after it, and later dots cannot exist,
			// so scanning stops here.
			if (dot == expression.Length - 1)
				break;

			string name = Identifiers.ReadIdentifier(expression, dot + 1);
			// No identifier follows this dot, so it is skipped; the next search still starts just
			// past it.
			if (name.Length == 0)
				continue;

			foreach (LibraryClass method in ExtraLibraries.Items)
			{
				if (method.IsMemberAccess(expression, context, name, dot + 1))
					return true;
			}

			foreach (LibraryClass method in StandardLibraries.Items)
			{
				if (method.IsMemberAccess(expression, context, name, dot + 1))
					return true;
			}
		}

		return false;
	}
	public bool IsQualifiedMember(string expression, string context, int position)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.IsQualifiedMember(expression, context, position))
				return true;
		}

		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.IsQualifiedMember(expression, context, position))
				return true;
		}

		return false;
	}
	/// <summary>
	/// An empty string from a library means "not qualified here". The method returns "" rather than
	/// null when no library produces a name, so callers can test Length directly.
	/// </summary>
	public string GetQualifiedName(string expression, string context, int position)
	{
		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			string qualifiedName = method.GetQualifiedName(expression, context, position);
			if (qualifiedName.Length > 0)
				return qualifiedName;
		}

		foreach (LibraryClass method in StandardLibraries.Items)
		{
			string qualifiedName = method.GetQualifiedName(expression, context, position);
			if (qualifiedName.Length > 0)
				return qualifiedName;
		}

		return "";
	}

	/// <summary>
	/// Cheap rejection: without any dot there is no type qualifier to split off.
	/// </summary>
	public bool IsTypeQualified(string expression, string context)
	{
		if (expression.IndexOf('.') == -1)
			return false;

		QualifiedNames.Split(ref expression, out string typeName, out string memberName, out bool found, out bool isLocal);

		if (!found || typeName.Length == 0)
			return false;

		foreach (LibraryClass method in ExtraLibraries.Items)
		{
			if (method.IsTypeQualified(expression, context, typeName))
				return true;
		}

		foreach (LibraryClass method in StandardLibraries.Items)
		{
			if (method.IsTypeQualified(expression, context, typeName))
				return true;
		}

		return false;
	}

	// looks for ...[type].[method](
	public void ConvertMethodCalls(ref string line, bool isStatement, string context, StringBuilder output, List<string> imports, int lineIndex, CodeConverter.Settings settings)
	{
		// Without an opening parenthesis the line cannot contain a method call, so the dot scan is
		// skipped entirely.
		if (line.IndexOf('(') == -1)
			return;

		int dot = -1;

		while ((dot = CodeText.IndexOfCode(line, '.', dot + 1)) > -1)
		{
			if (App.IsCancelling)
				return;

			string name = Identifiers.ReadIdentifier(line, dot + 1);
			if (name.Length == 0)
				continue;

			int nameStart = dot + 1;
			int nameEnd = nameStart + name.Length;

			// Requires the next code character after the name to be '('. The length check also
			// keeps NextCodeChar from starting past the end of the line. For example, in "x.Count
			// + 1" the name is skipped.
			if (nameEnd == line.Length || CodeText.NextCodeChar(line, nameEnd) != '(')
				continue;

			// Uses a plain IndexOf from the end of the name. This relies on the check above, where
			// the next code character was already '('.
			int paren = line.IndexOf('(', nameEnd);

			// Calls with an empty argument list, such as "a.Run()", are left for other passes and
			// are not offered to any library.
			if (paren + 1 < line.Length && CodeText.NextCodeChar(line, paren + 1) == ')')
				continue;

			bool converted = false;

			foreach (LibraryClass method in StandardLibraries.Items)
			{
				if (method.TryConvertMethodCall(ref line, isStatement, context, name, nameStart, output, imports, lineIndex, settings))
				{
					// The line may have been rewritten through the ref argument. Bumping dot makes
					// the next search start one character further along than it would otherwise.
					++dot;
					converted = true;
					break;
				}
			}

			if (converted)
				continue;

			// Extra libraries are tried only when no standard library converted the call.
			foreach (LibraryClass method in ExtraLibraries.Items)
			{
				if (method.TryConvertMethodCall(ref line, isStatement, context, name, nameStart, output, imports, lineIndex, settings))
				{
					++dot;
					break;
				}
			}
		}
	}
	/// <summary>
	/// Unlike the convert methods, every library runs in turn, standard first. Each one sees the
	/// line as changed by the libraries before it. The line is left alone unless it holds both a
	/// '(' and a '.'.
	/// </summary>
	public void AdjustCalls(ref string line)
	{
		if (line.IndexOf('(') == -1)
			return;

		if (line.IndexOf('.') == -1)
			return;

		foreach (LibraryClass method in StandardLibraries.Items)
			method.AdjustCalls(ref line);

		foreach (LibraryClass method in ExtraLibraries.Items)
			method.AdjustCalls(ref line);
	}

	/// <summary>
	/// Forward scan like ConvertMethodCalls, but any identifier after a dot is offered, with or
	/// without a following '('. After a rewrite, scanning continues from just past the old dot
	/// position in the new line.
	/// </summary>
	public void ConvertMemberAccess(ref string line, bool isStatement, CodeConverter.Settings settings, List<string> imports, int lineIndex)
	{
		int dot = -1;

		while ((dot = CodeText.IndexOfCode(line, '.', dot + 1)) > -1)
		{
			if (App.IsCancelling)
				return;

			string name = Identifiers.ReadIdentifier(line, dot + 1);
			if (name.Length == 0)
				continue;

			bool converted = false;

			foreach (LibraryClass method in StandardLibraries.Items)
			{
				if (method.TryConvertMemberAccess(ref line, isStatement, settings, imports, lineIndex, name, dot + 1))
				{
					converted = true;
					break;
				}
			}

			if (converted)
				continue;

			foreach (LibraryClass method in ExtraLibraries.Items)
			{
				if (method.TryConvertMemberAccess(ref line, isStatement, settings, imports, lineIndex, name, dot + 1))
				{
					break;
				}
			}
		}
	}
	/// <summary>
	/// Scans dots from the end of the line backward. A rewrite at or after the current dot
	/// therefore leaves the positions of the earlier, still unvisited dots unchanged.
	/// </summary>
	public void ConvertTrailingMembers(ref string line, string context, bool isStatement, CodeConverter.Settings settings)
	{
		int dot = line.Length;

		while ((dot = CodeText.LastIndexOfCode(line, '.', dot - 1)) > -1)
		{
			if (App.IsCancelling)
				return;

			string name = Identifiers.ReadIdentifier(line, dot + 1);
			if (name.Length == 0)
				continue;

			bool converted = false;

			// Standard libraries get the first chance, and a successful conversion skips the extra
			// libraries for this dot.
			foreach (LibraryClass method in StandardLibraries.Items)
			{
				if (method.TryConvertTrailingMember(ref line, context, isStatement, settings, name, dot + 1))
				{
					converted = true;
					break;
				}
			}

			if (converted)
				continue;

			foreach (LibraryClass method in ExtraLibraries.Items)
			{
				if (method.TryConvertTrailingMember(ref line, context, isStatement, settings, name, dot + 1))
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Created once when the type is initialised, and the only instance, since the constructor is
	/// private.
	/// </summary>
	public static readonly LibraryLookup Instance = new LibraryLookup();
}
