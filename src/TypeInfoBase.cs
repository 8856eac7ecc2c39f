/*
 * Holds a type name split into base name, generic suffix and array suffix, plus facts derived from
 * it about arrays, indexed generic collections and indexers, and uses them to work out what type
 * an indexing or element access produces. InitializeIndexerInfo fills either the collection
 * element type or the indexer return type. GetIndexedType and TryGetElementType then read those
 * fields while walking an expression. The static helpers route a name through settings, alias
 * tables, known types and the source and referenced type registries. The static _resolvingIndexer
 * flag is shared by every instance while an indexer return type is being built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

internal class TypeInfoBase
{
	protected TypeLookupSettings _settings;
	protected bool _isArray;
	protected int _arrayRank;
	protected TypeInfo _arrayElementType;
	protected bool _isGeneric;
	protected bool _isIndexedCollection;
	protected TypeInfo _collectionElementType;
	protected List<IndexerSignature> _signatures;
	protected TypeInfo _indexerReturnType;
	/// <summary>
	/// Set only while an indexer return type whose short name matches this type's name is being
	/// constructed, so any InitializeIndexerInfo call made meanwhile skips the indexer branch.
	/// </summary>
	private static bool _resolvingIndexer;
	protected string _typeName = "";
	protected string _genericSuffix = "";
	protected string _arraySuffix = "";

	/// <summary>
	/// When the next non-space character at position is '[', consumes that bracket group and
	/// returns the type it yields, appending the consumed text to indexedText and moving position
	/// past the closing bracket; kind reports which of the three cases matched. In the array case
	/// position is advanced whenever a closing bracket is found, even if the rank check then fails
	/// and null is returned.
	/// </summary>
	protected TypeInfo GetIndexedType(ref string expression, ref string indexedText, ref int position, out IndexedTypeKind kind)
	{
		kind = IndexedTypeKind.None;
		if (_isArray)
		{
			if (position < expression.Length && StringUtil.NextNonSpaceChar(expression, position) == '[')
			{
				int st = expression.IndexOf('[', position);
				char pf = StringUtil.NextNonSpaceChar(expression, st + 1);
				// Brackets that open with ']', ',' or another '[' (such as "[]" or "[,]") are not
				// treated as element access.
				if (pf != ']' && pf != ',' && pf != '[')
				{
					int end;
					int ends = BracketUtil.FindClosingAtRank(expression, st, BracketKind.Square, _arrayRank, out end);
					if (ends > -1)
					{
						position = ends + 1;
						// Only when the reported end value equals _arrayRank does the group count
						// as an element access.
						if (end == _arrayRank)
						{
							// The array case appends from the '[' itself, while the other two
							// cases append from position and so keep any leading spaces.
							indexedText = indexedText + expression.Substring(st, 1 + ends - st);
							if (_arrayElementType != null)
							{
								kind = IndexedTypeKind.ArrayTypeTraits;
								return _arrayElementType;
							}
							return null;
						}
					}
				}
			}
		}
		else if (_isIndexedCollection)
		{
			// An indexed collection with no known element type yields null without consuming any
			// text.
			if (_collectionElementType == null)
			{
				return null;
			}
			if (position < expression.Length && StringUtil.NextNonSpaceChar(expression, position) == '[')
			{
				int st = expression.IndexOf('[', position);
				int ends = BracketUtil.FindClosing(expression, st, BracketKind.Square);
				if (ends > -1)
				{
					indexedText = indexedText + expression.Substring(position, 1 + ends - position);
					position = ends + 1;
					kind = IndexedTypeKind.GenericTypeWithIndexer;
					return _collectionElementType;
				}
			}
		}
		else if (_indexerReturnType != null && position < expression.Length && StringUtil.NextNonSpaceChar(expression, position) == '[')
		{
			int st = expression.IndexOf('[', position);
			// Empty brackets "[]" are not treated as a call to the indexer.
			if (StringUtil.NextNonSpaceChar(expression, st + 1) != ']')
			{
				int ends = BracketUtil.FindClosing(expression, st, BracketKind.Square);
				if (ends > -1)
				{
					indexedText = indexedText + expression.Substring(position, 1 + ends - position);
					position = ends + 1;
					kind = IndexedTypeKind.NonGenericTypeWithIndexer;
					return _indexerReturnType;
				}
			}
		}
		return null;
	}

	public bool TryResolveType(string name, out string resolvedTypeName, out string resolvedGenericSuffix, out string resolvedArraySuffix)
	{
		if (_settings.ResolveBySimpleName || _settings.ResolveByNamespace)
		{
			string simpleName = "";
			string @namespace = "";
			if (_settings.ResolveByNamespace && name.IndexOf('.') > -1)
			{
				@namespace = TypeParser.GetNamespace(name);
			}
			else if (_settings.ResolveBySimpleName)
			{
				simpleName = TypeNameUtil.GetSimpleName(name);
			}
			string typeName = _typeName;
			string genericSuffix = _genericSuffix;
			string arraySuffix = _arraySuffix;
			if (TypeNameUtil.TryResolve(simpleName, _settings, @namespace, ref typeName, ref genericSuffix, ref arraySuffix))
			{
				resolvedTypeName = typeName;
				resolvedGenericSuffix = genericSuffix;
				resolvedArraySuffix = arraySuffix;
				return true;
			}
		}
		resolvedTypeName = "";
		resolvedGenericSuffix = "";
		resolvedArraySuffix = "";
		return false;
	}

	/// <summary>
	/// With a generic suffix, the type becomes an indexed collection whose element type is built
	/// from its type arguments. Nested Enumerator, KeyCollection or ValueCollection types, empty
	/// type arguments, and arguments starting with '(' are rejected. Without a suffix, a generic
	/// type with indexer signatures gets its indexer return type from the first signature instead.
	/// Both new TypeInfo objects get fresh default settings, and flag is passed through to them.
	/// </summary>
	protected void InitializeIndexerInfo(bool flag)
	{
		string genericSuffix = _genericSuffix;
		if (genericSuffix.Length > 0)
		{
			_isIndexedCollection = CollectionTypes.HasIndexer(_typeName);
			if (_isIndexedCollection)
			{
				// A suffix ending in ".KeyCollection" names a nested type of the collection, not
				// the collection itself, so it has no element indexer.
				if (TextMatch.EndsWith(genericSuffix, ".Enumerator") || TextMatch.EndsWith(genericSuffix, ".KeyCollection") || TextMatch.EndsWith(genericSuffix, ".ValueCollection"))
				{
					_isIndexedCollection = false;
					return;
				}
				string typeName = TypeNameUtil.GetTypeArguments(genericSuffix);
				if (typeName.Length == 0)
				{
					_isIndexedCollection = false;
					return;
				}
				if (TextMatch.StartsWithChar(typeName, '('))
				{
					_isIndexedCollection = false;
					return;
				}
				_isGeneric = true;
				string baseName;
				string suffix;
				string arraySuffix;
				TypeParser.SplitTypeNameStrict(typeName, out baseName, out suffix, out arraySuffix);
				_collectionElementType = new TypeInfo(baseName, suffix, arraySuffix, new TypeLookupSettings(), flag);
				return;
			}
		}
		else if (_isGeneric && !_resolvingIndexer && _signatures != null)
		{
			string bt;
			string dp;
			string dd;
			// Only the first indexer signature decides the return type.
			TypeParser.SplitTypeName(_signatures[0].ReturnType, out bt, out dp, out dd);
			string n = TypeParser.GetShortName(bt);
			// For example, with _typeName "N.Item" and a return type whose short name is "Item",
			// the flag is set before the nested TypeInfo is built.
			_resolvingIndexer = _typeName == n || TextMatch.EndsWith(_typeName, "." + n);
			try
			{
				NormalizeTypeParts(ref dp, ref dd);
				string mappedName = TypeNameMapper.MapTypeName(bt);
				_indexerReturnType = new TypeInfo(mappedName, dp, dd, new TypeLookupSettings(), flag);
			}
			finally
			{
				// Reset in finally so that an exception during construction cannot leave every
				// later instance skipping indexer setup.
				_resolvingIndexer = false;
			}
		}
	}

	public bool IsGeneric
	{
		get
		{
			return _isGeneric;
		}
	}

	public string TypeName
	{
		get
		{
			return _typeName;
		}
	}

	public bool IsArray
	{
		get
		{
			return _isArray;
		}
	}

	public string ArraySuffix
	{
		get
		{
			return _arraySuffix;
		}
	}

	public string GenericSuffix
	{
		get
		{
			return _genericSuffix;
		}
	}

	public bool IsCollectionElementGeneric
	{
		get
		{
			return _collectionElementType != null && _collectionElementType._isGeneric;
		}
	}

	/// <summary>
	/// Arrays return their own name and generic suffix with the array suffix dropped. Types with a
	/// generic suffix take the element type from their type arguments, peeling one level per
	/// trailing index group in expression. Other generic types use the indexer only when useIndexer
	/// is set. Outputs are empty strings when false is returned.
	/// </summary>
	public bool TryGetElementType(string expression, bool useIndexer, out string elementTypeName, out string elementGenericSuffix, out string elementArraySuffix)
	{
		if (_isArray)
		{
			elementTypeName = _typeName;
			elementGenericSuffix = _genericSuffix;
			elementArraySuffix = "";
			return true;
		}
		if (_genericSuffix.Length > 0)
		{
			string typeName = TypeNameUtil.GetTypeArguments(_genericSuffix);
			if (typeName.Length > 0)
			{
				try
				{
					int dimensionCount = 1;
					if (TextMatch.EndsWithChar(expression, ']'))
					{
						int begin = BracketUtil.FindLastOpening(expression, expression.Length - 1, BracketKind.Square);
						if (begin > -1)
						{
							string indexing = expression.Substring(begin);
							// Each "][" adds a level; if the text found is "[0][1]", the count is
							// 2 and the type arguments are unwrapped twice.
							dimensionCount = 1 + StringUtil.CountOccurrences(indexing, "][", false, false, true);
						}
					}

					if (dimensionCount == 1)
					{
						// Java sources are split with the strict parser, and every other language
						// uses the lenient one.
						if (App.SourceLanguage == CodeLanguage.JavaCode)
						{
							TypeParser.SplitTypeNameStrict(typeName, out elementTypeName, out elementGenericSuffix, out elementArraySuffix);
						}
						else
						{
							TypeParser.SplitTypeName(typeName, out elementTypeName, out elementGenericSuffix, out elementArraySuffix);
						}
					}
					else
					{
						elementTypeName = "";
						elementGenericSuffix = "";
						elementArraySuffix = "";
						string currentType = typeName;
						for (int i = 1; i <= dimensionCount; i++)
						{
							if (App.SourceLanguage == CodeLanguage.JavaCode)
							{
								TypeParser.SplitTypeNameStrict(currentType, out elementTypeName, out elementGenericSuffix, out elementArraySuffix);
							}
							else
							{
								TypeParser.SplitTypeName(currentType, out elementTypeName, out elementGenericSuffix, out elementArraySuffix);
							}
							// Between levels the next type is the same name without its array
							// suffix when one was present, or else its own type arguments. The
							// loop stops early when neither exists, which leaves the last split as
							// the result.
							if (i < dimensionCount)
							{
								if (elementArraySuffix.Length > 0)
								{
									currentType = elementTypeName + elementGenericSuffix;
								}
								else
								{
									if (elementGenericSuffix.Length <= 0)
									{
										break;
									}
									currentType = TypeNameUtil.GetTypeArguments(elementGenericSuffix);
								}
							}
						}
					}
					return true;
				}
				catch
				{
					// If parsing throws, the raw type-argument text becomes the element name and
					// true is still returned.
					elementTypeName = typeName;
					elementGenericSuffix = "";
					elementArraySuffix = "";
					return true;
				}
			}
		}
		else if (useIndexer && _isGeneric)
		{
			string indexArguments = "";
			// The last character is read directly, so expression must be non-empty on this path.
			// Arguments come from a trailing [...] or (...) group.
			if (expression[expression.Length - 1] == ']')
			{
				int ends = BracketUtil.FindOpening(expression, expression.Length - 1, BracketKind.Square);
				indexArguments = BracketUtil.GetContents(expression, ends, BracketKind.Square).Trim();
			}
			else if (expression[expression.Length - 1] == ')')
			{
				int ends = BracketUtil.FindOpening(expression, expression.Length - 1, BracketKind.Round);
				indexArguments = BracketUtil.GetContents(expression, ends, BracketKind.Round).Trim();
			}

			if (indexArguments.Length > 0)
			{
				// A known indexer return type wins. Otherwise the first signature whose parameter
				// count equals the number of top-level comma-separated arguments is used; "a, f(b,
				// c)" counts as two.
				if (_indexerReturnType != null)
				{
					elementTypeName = _indexerReturnType._typeName;
					elementGenericSuffix = _indexerReturnType._genericSuffix;
					elementArraySuffix = "";
					return true;
				}
				string[] indices = StringUtil.SplitOutsideBrackets(indexArguments, ',');
				if (_signatures != null)
				{
					foreach (IndexerSignature oSignature in _signatures)
					{
						if (oSignature.ParameterCount == indices.Length)
						{
							elementTypeName = oSignature.ReturnType;
							elementGenericSuffix = "";
							elementArraySuffix = "";
							return true;
						}
					}
				}
			}
		}
		elementTypeName = "";
		elementGenericSuffix = "";
		elementArraySuffix = "";
		return false;
	}

	/// <summary>
	/// Replaces typeName with the mapped base name of its alias and, if the alias is generic,
	/// replaces genericSuffix with the normalized suffix. An alias whose type arguments equal
	/// typeName itself, such as T aliased to W&lt;T&gt;, is rejected and both values are left
	/// unchanged.
	/// </summary>
	public static bool TryResolveAlias(ref string typeName, ref string genericSuffix)
	{
		string aliasedType = AliasTable.GetAliasedType(typeName);
		if (aliasedType.Length > 0)
		{
			string baseName;
			string suffix;
			string arraySuffix;
			TypeParser.SplitTypeName(aliasedType, out baseName, out suffix, out arraySuffix);
			if (suffix.Length <= 0 || (typeName != TypeNameUtil.GetTypeArguments(suffix)))
			{
				typeName = TypeNameMapper.MapTypeName(baseName);
				if (suffix.Length > 0)
				{
					genericSuffix = TypeNameUtil.NormalizeGenericSuffix(suffix);
				}
				return true;
			}
		}
		return false;
	}

	public static void NormalizeTypeParts(ref string genericSuffix, ref string arraySuffix)
	{
		genericSuffix = TypeNameUtil.NormalizeGenericSuffix(genericSuffix);
		arraySuffix = TypeParser.NormalizeArraySuffix(arraySuffix);
	}

	/// <summary>
	/// Tries each source in turn and stops at the first hit. Qualified names, "System." names,
	/// known types and referenced-registry types set fullName; an alias sets alias; a
	/// source-registry type sets projectTypeName. If nothing matches, all outputs stay empty or
	/// null.
	/// </summary>
	public static void LookupType(bool isQualified, string typeName, int scope, out AliasEntry alias, out string fullName, out string projectTypeName)
	{
		alias = null;
		fullName = "";
		projectTypeName = "";
		if (isQualified)
		{
			fullName = typeName;
			return;
		}

		// For performance reasons, we will only do this if it's not a fully qualified type name like System.xxxxxxx:
		if (TextMatch.StartsWith(typeName, "System."))
		{
			fullName = typeName;
			return;
		}

		string st = KnownTypes.GetFullName(typeName);
		if (st.Length > 0)
		{
			fullName = st;
			return;
		}

		if (TypeAliases.TryGetAlias(typeName, scope, out alias))
		{
			return;
		}

		string found = TypeRegistry.SourceTypes.FindType(typeName, scope);
		if (found.Length > 0)
		{
			projectTypeName = found;
			return;
		}
		found = TypeRegistry.ReferencedTypes.FindType(typeName, scope);
		if (found.Length > 0)
		{
			fullName = found;
		}
	}
}
