static class _g152
{
	/// <summary>
	/// For example, ("List", 1) gives "List-1".
	/// </summary>
	private static string ComposeKey (string name, int arity)
	{
		return name + "-" + arity;
	}

	private static void SplitKey (string key, out string name, out int arity)
	{
		// A key with no '-' is read as the whole name with arity 0; int.Parse throws if the text
		// after the '-' is not an integer.
		int separatorIndex = key.IndexOf('-');
		if (separatorIndex > -1)
		{
			name = key.Substring(0, separatorIndex);
			arity = int.Parse(key.Substring(separatorIndex + 1));
		}
		else
		{
			name = key;
			arity = 0;
		}
	}

	private static bool IsExtensionContainer (System.Type type)
	{
		return _g537._g547(type) && !type.IsGenericType && !type.IsNested;
	}

	#region PublicMethods
	public static void _g154 (_g1733 owner, System.Type type, string name, int arity)
	{
		if (!IsExtensionContainer(type))
			return;

		foreach (System.Reflection.CustomAttributeData attr in type.GetCustomAttributesData())
		{
			// The break at the end of this block stops the scan after the first matching type
			// attribute, so the methods are read only once.
			if (attr.AttributeType == typeof(System.Runtime.CompilerServices.ExtensionAttribute))
			{
				System.Reflection.MethodInfo[] methods = type.GetMethods(_g537._g574);
				for (int index = 0; index < methods.Length; index++)
				{
					if (!_g537._g577(methods[index]))
					{
						foreach (System.Reflection.CustomAttributeData attr2 in methods[index].GetCustomAttributesData())
						{
							if (attr2.AttributeType == typeof(System.Runtime.CompilerServices.ExtensionAttribute))
							{
								System.Reflection.ParameterInfo[] parameters = methods[index].GetParameters();
								// This break leaves the attribute loop, so a method with no
								// parameters is skipped.
								if (parameters == null || parameters.Length == 0)
									break;
								string extendedTypeName, genericArguments, ignored;
								_g537._g563(parameters[0].ParameterType, out extendedTypeName, out genericArguments, out ignored);

								int genericCount = 0;
								// The count stays 0 when there are no generic arguments.
								if (genericArguments.Length > 0)
								{
									genericCount = _g756._g766(genericArguments);
								}

								string key = ComposeKey(extendedTypeName, genericCount);
								if (!_g153.ContainsKey(owner))
								{
									_g153.Add(owner, new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Reflection.MethodInfo>>());
								}

								if (!_g153[owner].ContainsKey(key))
								{
									_g153[owner].Add(key, new System.Collections.Generic.List<System.Reflection.MethodInfo>());
								}

								_g153[owner][key].Add(methods[index]);
								// Stopping here files each method only once, even if it carries
								// more than one matching attribute.
								break;
							}
						}
					}
				}
				break;
			}
		}
	}

	public static bool Copyright_LorriVik_g155 (string key, System.Type type, string name, int arity)
	{
		string memberKey = ComposeKey(name, arity);
		// For example, key "List-1" with ("Add", 2) records "Add-2" and calls _g548 with ("List",
		// 1). A repeat of the same call returns false, whatever the first result was.
		if (!checkedKeys.ContainsKey(key))
		{
			checkedKeys.Add(key, new System.Collections.Generic.HashSet<string>());
		}
		else if (checkedKeys[key].Contains(memberKey))
		{
			return false;
		}

		checkedKeys[key].Add(memberKey);
		string keyName;
		int keyArity;
		SplitKey(key, out keyName, out keyArity);
		return _g537._g548(type, name, arity, keyName, keyArity);
	}
	#endregion

	#region Variables
	/// <summary>
	/// Calling _g154 twice for the same type appends its methods again.
	/// </summary>
	public static System.Collections.Generic.Dictionary<_g1733, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Reflection.MethodInfo>>> _g153 = new System.Collections.Generic.Dictionary<_g1733, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Reflection.MethodInfo>>>();
	private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<string>> checkedKeys = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<string>>();
	#endregion
}
