using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;


/// <summary>
/// Static state shared by the whole conversion. ClearFile resets the per-file lists, and
/// ClearConversion resets the rest.
/// </summary>
internal static partial class ImportRegistry
{
	/// <summary>
	/// Keys use "." separators. AddName and HasNamespace convert "::" for C++ so both spellings
	/// meet on one key.
	/// </summary>
	private static Dictionary<string, _g957> _namespaces = new Dictionary<string, _g957>(); //we use import name with "." instead of "::"

	private static _g957 _globalNames = new _g957(); //names registered without a namespace
	private static List<string> _usedQualifications = new List<string>(); //file scope, will be cleared after every file
	private static List<Copyright_LorriVik_g1110> _pendingImports = new List<Copyright_LorriVik_g1110>(); //file scope list of possible imports
	private static List<string> _addedImports = new List<string>(); //imports added for the end of file

	public static void ClearFile() //called after conversion of every file. Cleans file info only
	{
		_usedQualifications.Clear();
		_pendingImports.Clear();
	}
	///<summary>
	///Called after conversion. Removes non-language imports.
	///</summary>
	public static void ClearConversion()
	{
		_addedImports.Clear(); //addons import list

		_globalNames = new _g957(); //process-scope imports - used only during conversion 

		// Java and C++ targets keep nothing. Other targets keep only names that _g1149 matches
		// against the four prefixes below.
		if (App._g43 == Copyright_LorriVik_g0.JavaCode || App._g43 == Copyright_LorriVik_g0.CPlusCode)
		{
			_namespaces.Clear(); //remove project-scope imports
			return;
		}

		HashSet<string> removeImports = new HashSet<string>();
		foreach (string importName in _namespaces.Keys)
		{
			if (!Copyright_LorriVik_g1145._g1149(importName, "System") && !Copyright_LorriVik_g1145._g1149(importName, "Microsoft.Win32") && !Copyright_LorriVik_g1145._g1149(importName, "Microsoft.VisualBasic") && !Copyright_LorriVik_g1145._g1149(importName, "Microsoft.SqlServer")) //only language namespaces are kept
			{
				// The keys are collected first because removing from the dictionary inside its own
				// foreach throws InvalidOperationException.
				removeImports.Add(importName); //adding is separated because of enumeration
			}
		}
		foreach (string importName in removeImports)
		{
			_namespaces.Remove(importName);
		}
	}
	public static bool HasNamespace(string namespaceName)
	{
		if (App._g43 == Copyright_LorriVik_g0.CPlusCode)
		{
			return _namespaces.ContainsKey(namespaceName.Replace("::", "."));
		}
		else if (App._g42 == Copyright_LorriVik_g0.CPlusCode)
		{
			// For C++ source and a non-Java target, a "System." prefix is also tried. For example,
			// "IO::File" also matches a key "System.IO.File".
			return _namespaces.ContainsKey(namespaceName.Replace("::", ".")) || (App._g43 != Copyright_LorriVik_g0.JavaCode && _namespaces.ContainsKey("System." + namespaceName.Replace("::", ".")));
		}
	    else
		{
			return _namespaces.ContainsKey(namespaceName);
		}
	}
	public static void AddName(string namespaceName, string name)
	{
		// A null or empty namespace puts the name in the global set, which ClearConversion
		// replaces.
		if (namespaceName == null || namespaceName.Length == 0)
		{
			_globalNames._g958(name);
			return;
		}

		if (App._g43 == Copyright_LorriVik_g0.CPlusCode)
		{
			namespaceName = namespaceName.Replace("::", ".");
			name = name.Replace("::", ".");
		}

		if (!_namespaces.ContainsKey(namespaceName))
		{
			_namespaces.Add(namespaceName, new _g957());
		}
		_namespaces[namespaceName]._g958(name);
	}
	public static bool TryGetName(string name, string namespaceName, out string translated)
	{
		// namespaceName must not be null, because Dictionary.ContainsKey throws on a null key.
		if (_namespaces.ContainsKey(namespaceName) && _namespaces[namespaceName]._g961(name))
		{
			translated = _namespaces[namespaceName]._g963(name); //translated reference
			return true;
		}
		translated = "";
		return false;
	}
	public static bool TryGetGlobalName(string name, out string translated)
	{
		if (_globalNames._g961(name))
		{
			translated = _globalNames._g963(name);
			return true;
		}
		translated = "";
		return false;
	}
	public static List<string> GetNamespacesContaining(string name) 
	{ //return list of namespaces containing the name
		List<string> names = new List<string>();
		foreach (string nspaceName in _namespaces.Keys)
		{
			if (_namespaces[nspaceName]._g961(name))
			{
				names.Add(nspaceName);
			}
		}
		return names;
	} 

	public static void AddImport(string namespaceName)
	{ //add import for end of file
		if (!_addedImports.Contains(namespaceName))
		{
			_addedImports.Add(namespaceName);
		}
	}
	/// <summary>
	/// Returns true only on the two fallback paths below, either outer namespace plus class or a
	/// bare class.
	/// </summary>
	public static bool TryRegisterReference(string reference, bool repeated, out string namespaceName)
	{ //save info about <namespace>.<class>. Does not add to file
	  //import info will be added at the very end, when (and if) this reference is needed
		namespaceName = "";
		string @namespace, translatedName;
		_g756.Copyright_LorriVik_g770(reference, out @namespace, out translatedName);
		bool nspaceFound = false;
		if (!_namespaces.ContainsKey(@namespace))
		{//cannot find exactly that namespace
			// For example, "A.B.C" is retried as namespace "A.B" with class "C".
			int lastIndex = @namespace.LastIndexOf('.'); //using namespace of outer class
			if (lastIndex > -1)
			{
				string tryNamespace = @namespace.Substring(0, lastIndex);
				if (_namespaces.ContainsKey(tryNamespace))
				{
					nspaceFound = true;
					namespaceName = tryNamespace; //mark namespace as found anyway
					string className = @namespace.Substring(lastIndex + 1);
					if (_namespaces[tryNamespace]._g961(className))
					{
						int line = _g756._g766(translatedName);
						Copyright_LorriVik_g1110 item = new Copyright_LorriVik_g1110(className, translatedName, repeated, _g1122._g1126(tryNamespace, _g756._g766(translatedName), className), LookupMembers(tryNamespace, line, className), tryNamespace);
						// The item is queued only when _g1111 holds, but true is returned either
						// way.
						if (item._g1111)
						{//available
							_pendingImports.Add(item);
						}
						return true;
					}
				}
			}
			// When the outer namespace exists but lacks the class, this path is skipped. The
			// method then returns false while namespaceName stays set.
			if (!nspaceFound)
			{
				int line = _g756._g766(translatedName);
				if (!Copyright_LorriVik_g1145._g1149(@namespace, "System") && _g1242.Copyright_LorriVik_g1250(@namespace, line))
				{ //pure class reference - no namespace
					Copyright_LorriVik_g1110 item = new Copyright_LorriVik_g1110(@namespace, translatedName, repeated, _g1122._g1126("", line, @namespace), LookupMembers("", line, @namespace), "");
					if (item._g1111)
					{
						_pendingImports.Add(item);
					}
					return true;
				}
			}
		} //namespace
		return false; //found nothing!
	}
	public static void RegisterQualification(string reference, bool repeated, out bool alreadyUsed, out bool qualified, out string namespaceName)
	{
		alreadyUsed = false;

		//qualification info save
		qualified = TryRegisterReference(reference, repeated, out namespaceName);

		// Repeated references skip all bookkeeping, and alreadyUsed stays false.
		if (!repeated) //do these checks only the first time
		{
			if (qualified)
			{
				// Both the namespace and the full reference are recorded, so a later reference in
				// the same namespace reports alreadyUsed.
				if (_usedQualifications.Contains(namespaceName))
				{
					alreadyUsed = true;
					return;
				} //already we are using these qualified names

				// A bare class reference yields an empty namespaceName, which is not recorded.
				if (namespaceName.Length > 0)
				{
					_usedQualifications.Add(namespaceName);
				}
				if (!_usedQualifications.Contains(reference))
				{
					_usedQualifications.Add(reference);
				}
			}
			else
			{
				if (_usedQualifications.Contains(reference))
				{
					alreadyUsed = true;
					return;
				} //already we are using these qualified names
				_usedQualifications.Add(reference);
			}
		}
	}
	public static void RegisterQualification(string reference)
	{
		bool repeated, qualified;
		string outer_identifier;
		RegisterQualification(reference, false, out repeated, out qualified, out outer_identifier);
	}
	public static void RegisterQualification(string reference, out bool qualified)
	{
		bool repeated;
		string outer_identifier;
		RegisterQualification(reference, false, out repeated, out qualified, out outer_identifier);
	}
	public static void RemoveQualification(string reference)
	{ //always read from last to first
		// Only one occurrence is removed, and it is the most recently added.
		for (int i = (_usedQualifications.Count - 1); i >= 0; --i)
		{
			if (_usedQualifications[i] == reference)
			{ //removes only the first one from the end
				_usedQualifications.RemoveAt(i);
				return;
			}
		}
	}
	public static bool IsUsed(string reference)
	{
		if (_usedQualifications.Contains(reference))
		{
			return true;
		}
		if (_addedImports.Contains(reference))
		{
			return true;
		}
		return false;
	}
	public static bool HasAny
	{ //returns True if list contains something
		get
		{
			return _usedQualifications.Count > 0 || _addedImports.Count > 0; //imports and qualifications
		}
	}
	/// <summary>
	/// Builds a new list on each call: qualifications first, then added imports not already
	/// present. Callers cannot change the registry through it.
	/// </summary>
	public static List<string> UsedQualifications
	{ //returns list of used qualifications
		get
		{
			List<string> qualifs = new List<string>();
			if (_usedQualifications != null)
			{
				qualifs.AddRange(_usedQualifications.AsEnumerable());
			}
			if (_addedImports != null)
			{
				foreach (string addon in _addedImports)
				{
					if (!qualifs.Contains(addon))
					{
						qualifs.Add(addon);
					}
				}
			}
			return qualifs;
		}
	}
	/// <summary>
	/// Produces the same content as UsedQualifications.
	/// </summary>
	public static List<string> Imports
	{ //return list of imports
		get
		{
			List<string> qualifs = new List<string>();
			if (_usedQualifications != null)
			{
				qualifs.AddRange(_usedQualifications.AsEnumerable());
			}
			if (_addedImports != null)
			{
				foreach (string addon in _addedImports)
				{
					if (!qualifs.Contains(addon))
					{
						qualifs.Add(addon);
					}
				}
			}
			return qualifs;
		}
	}

	private static List<string> LookupMembers(string namespaceName, int line, string className)
	{
		return _g912._g916(namespaceName, line, className);
	}
	//modify imported references - this method does not add imports, it changes them
	public static void ApplyImports(ref string text, bool flag)
	{
		// Items run in registration order, and each may rewrite text, so later items see earlier
		// edits.
		for (int i = 0; i < _pendingImports.Count; ++i)
		{
			_pendingImports[i]._g503(ref text, flag);
		}
	}
	public static void ApplyInstanceImports(ref string text)
	{
		for (int i = 0; i < _pendingImports.Count; ++i)
		{
			_pendingImports[i]._g504(ref text);
		}
	}
}
