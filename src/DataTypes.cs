/*
 * Translates C# type names into VB type names and classifies type names for the rest of the
 * converter. Keyword names go through CSharpToVBTypes. A few short names that are ambiguous in VB
 * get qualified through AmbiguousSystemTypes, but only when the source does not declare a type of
 * that name. Reference-type and value-type checks try built-in types first, then known lists, then
 * SourceTypeCatalog, then ReferencedTypeCatalog. ConvertTypeName can set DynamicWasSubstituted and
 * add to UsedTypes as side effects.
 */
using System;
using System.Collections.Generic;

internal static class DataTypes
{
	
	private static bool dynamicWasSubstituted;
	public static bool DynamicWasSubstituted
	{
		get
		{
			return dynamicWasSubstituted;
		}
		// Assigning true calls ConversionNotes.Add on every assignment, while assigning false only
		// clears the flag.
		set
		{
			dynamicWasSubstituted = value;
			if (value)
			{
				ConversionNotes.Add(ConversionNote.SubstitutedObjectForDynamic);
			}
		}
	}
	
	/// <summary>
	/// Rewrites each whole-word C# keyword in the text with its VB name, so "int x" becomes
	/// "Integer x".
	/// </summary>
	public static string ReplaceCSharpTypeKeywords(string text)
	{
		foreach (KeyValuePair<string, string> item in CSharpToVBTypes)
		{
			text = StringHelper.ReplaceWholeWord(text, item.Key, item.Value, true, true);
		}
		return text;
	}
	/// <summary>
	/// Reverse lookup over CSharpToVBTypes, compared with exact, case-sensitive string equality, so
	/// "Integer" yields "int" and "System.IntPtr" yields "nint". Any name that is not a value in
	/// the table returns an empty string.
	/// </summary>
	public static string GetCSharpKeywordForVBType(string vbTypeName)
	{
		foreach (string key in CSharpToVBTypes.Keys)
		{

			if (vbTypeName == CSharpToVBTypes[key])
			{
				return key;
			}
		}
		return "";
	}
	
	/// <summary>
	/// Works on the text in place through the ref parameter, so a cancel still leaves the rewrites
	/// made so far.
	/// </summary>
	public static void QualifyAmbiguousSystemTypes(ref string text)
	{
		Dictionary<string, string> SystemTypesDictionary = AmbiguousSystemTypes;
		foreach (string key in SystemTypesDictionary.Keys)
		{
			// The cheap substring check skips keys that are absent from the text. The catalog
			// check keeps a type of the same name declared in the source, such as a class called
			// Module, from being qualified.
			if (TextSearch.IndexOf(text, key) > -1 && !SourceTypeCatalog.Instance.IsDeclaredType(key))
			{
				int pos = -1;
				// The loop re-scans from pos + 1 after each hit; a replacement lengthens the text,
				// so later positions shift, but the search always restarts past the last hit.
				// Each unqualified whole-word match is rewritten in place; qualified ones are kept.
				while ((pos = StringHelper.IndexOfWholeWord(text, key, pos + 1, true)) > -1)
				{
					if (App.CancelRequested)
					{
						return;
					}
					// A name that already sits inside a dotted name, as in System.Enum, is left as
					// it is.
					if (!CodeText.IsPartOfQualifiedName(text, pos, key, false))
					{
						text = text.Substring(0, pos) + SystemTypesDictionary[key] + text.Substring(pos + key.Length);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// String and Object return true and every other built-in type returns false. For any other
	/// name, known value types are ruled out first, then the known class lists and catalogs are
	/// tried in turn. A name found nowhere returns false, so it is neither a reference type nor a
	/// value type here.
	/// </summary>
	public static bool IsReferenceType(string typeName)
	{
		switch (CodeText.GetBuiltInType(typeName))
		{
			case BuiltInType.String:
			case BuiltInType.Object:
				return true;
			case BuiltInType.None:
				if (CodeText.IsKnownValueType(typeName))
				{
					return false;
				}
				if (KnownClassTypes.IsClass(typeName))
				{
					return true;
				}
				if (SourceTypeCatalog.Instance.IsDeclaredType(typeName) && !SourceTypeCatalog.Instance.IsStructure(typeName) && !SourceTypeCatalog.Instance.IsEnum(typeName))
				{
					return true;
				}
				if (ReferencedTypeCatalog.Instance.IsClass(typeName))
				{
					return true;
				}
				return false;
			default:
				return false;
		}
	}
	public static bool IsValueType(string typeName)
	{
		switch (CodeText.GetBuiltInType(typeName))
		{
			case BuiltInType.String:
			case BuiltInType.Object:
				return false;
			case BuiltInType.None:
				if (CodeText.IsKnownValueType(typeName))
				{
					return true;
				}
				if (SourceTypeCatalog.Instance.IsStructure(typeName) || SourceTypeCatalog.Instance.IsEnum(typeName))
				{
					return true;
				}
				if (ReferencedTypeCatalog.Instance.IsStructure(typeName))
				{
					return true;
				}
				if (ReferencedTypeCatalog.Instance.IsEnum(typeName))
				{
					return true;
				}
				return false;
			default:
				// Every built-in type other than String and Object counts as a value type.
				return true;
		}
	}
	public static bool IsXNamespace(string typeName)
	{
		if (typeName == "XNamespace" || typeName == "System.Xml.Linq.XNamespace")
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only the listed short or fully qualified spellings match; any other spelling returns false.
	/// </summary>
	public static bool IsSpecialReferenceType(string typeName)
	{
		switch (typeName)
		{
			default:
				return false;
			case "Uri":
			case "System.Uri":
			case "MethodBase":
			case "XName":
			case "System.Xml.Linq.XName":
			case "Type":
			case "System.Type":
			case "IDictionary":
			case "System.Reflection.MethodBase":
			case "System.Collections.IDictionary":
				return true;
		}
	}
	public static bool IsXElement(string typeName)
	{
		if (typeName == "XElement" || typeName == "System.Xml.Linq.XElement")
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The source catalog is checked first, then the referenced catalog; true from either is
	/// enough.
	/// </summary>
	public static bool IsKnownType(string typeName, int genericParameterCount)
	{
		if (SourceTypeCatalog.Instance.IsKnownType(typeName, genericParameterCount))
		{
			return true;
		}
		if (ReferencedTypeCatalog.Instance.IsKnownType(typeName, genericParameterCount))
		{
			return true;
		}
		return false;
	}
	public static bool IsKnownInterface(string typeName, int genericParameterCount)
	{
		if (SourceTypeCatalog.Instance.IsKnownInterface(typeName, genericParameterCount))
		{
			return true;
		}
		if (ReferencedTypeCatalog.Instance.IsKnownInterface(typeName, genericParameterCount))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// "var" calls OptionInfer.Require and then continues through the lookups below. A keyword
	/// match returns early without being recorded in UsedTypes.
	/// </summary>
	public static string ConvertTypeName(string typeName)
	{
		if (typeName == CSharpKeywords.Var)
		{
			OptionInfer.Require();
		}
		if (CSharpToVBTypes.TryGetValue(typeName, out string vbKeyword))
		{
			return vbKeyword;
		}
		string converted;
		// "dynamic" becomes Object and raises the substitution note through the property setter.
		if (typeName == "dynamic")
		{
			converted = "Object";
			DynamicWasSubstituted = true;
		}
		else if (AmbiguousSystemTypes.ContainsKey(typeName) && !SourceTypeCatalog.Instance.IsDeclaredType(typeName))
		{
			converted = AmbiguousSystemTypes[typeName];
		}
		else
		{
			converted = typeName;
		}
		// An empty name is never recorded.
		if (converted.Length > 0 && App.CollectUsedTypes)
		{
			UsedTypes.Add(converted);
		}
		return converted;
	}
	public static bool IsNonGenericCollectionType(string typeName)
	{
		if (typeName == "ArrayList" || typeName == "Hashtable" || typeName == "Queue" || typeName == "Stack" || typeName == "StringCollection")
		{
			return true;
		}
		return false;
	}
	
	public static string GetFrameworkTypeName(string typeName)
	{
		// A "::" separator becomes "." before the lookup.
		typeName = typeName.Replace("::", ".");
		switch (typeName)
		{
			// VB keyword names map to their framework names; for example, "UInteger" yields
			// "UInt32". All other names are handled by FrameworkTypeNames.Get.
			default:
				return FrameworkTypeNames.Get(typeName);
			case "Short":
				return "Int16";
			case "Integer":
				return "Int32";
			case "Long":
				return "Int64";
			case "UShort":
				return "UInt16";
			case "UInteger":
				return "UInt32";
			case "ULong":
				return "UInt64";
		}
	}
	
	/// <summary>
	/// Short names that get qualified in output unless the source declares them. Both
	/// QualifyAmbiguousSystemTypes and ConvertTypeName use this table.
	/// </summary>
	private static readonly Dictionary<string, string> AmbiguousSystemTypes = new Dictionary<string, string>()
	{
		{
			"Delegate",
			"System.Delegate"
		},
		{
			"Assembly",
			"System.Reflection.Assembly"
		},
		{
			"Module",
			"System.Reflection.Module"
		},
		{
			"Enum",
			"System.Enum"
		}
	};
	/// <summary>
	/// Every value is distinct, so the reverse lookup finds at most one key. nint and nuint map to
	/// qualified framework names instead of VB keywords.
	/// </summary>
	private static readonly Dictionary<string, string> CSharpToVBTypes = new Dictionary<string, string>()
	{
		{
			"int",
			"Integer"
		},
		{
			"double",
			"Double"
		},
		{
			"string",
			"String"
		},
		{
			"bool",
			"Boolean"
		},
		{
			"object",
			"Object"
		},
		{
			"short",
			"Short"
		},
		{
			"long",
			"Long"
		},
		{
			"decimal",
			"Decimal"
		},
		{
			"float",
			"Single"
		},
		{
			"char",
			"Char"
		},
		{
			"byte",
			"Byte"
		},
		{
			"sbyte",
			"SByte"
		},
		{
			"ushort",
			"UShort"
		},
		{
			"uint",
			"UInteger"
		},
		{
			"ulong",
			"ULong"
		},
		{
			"nint",
			"System.IntPtr"
		},
		{
			"nuint",
			"System.UIntPtr"
		}
	};
}
