/*
 * Gathers shared helpers for a source-code conversion pass that works on program text held in
 * strings. A static list of collection type descriptors answers lookups by full or simplified
 * name, and list order decides which entry wins. A static set collects type names found after
 * KeywordTexts._asKeyword while Options._convertEnums is on, and a shared counter hands out
 * numbered temporary variable names until _resetCounter sets it back. The rewriting helpers take
 * the output text by ref, scan it for keywords or braces, splice changed text back in place, and
 * stop early once App._failed is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

internal static class Important
{
	public const string REASON_TO_IGNORE_CONSTANT = "ignore";

	public const string TEMP_IDENTIFIER_CHARS = "ZentraTempFlag_";
	/// <summary>
	/// Space-filled string of Limits.MAX_STMT_LENGTH characters, built in the static constructor
	/// and read or replaced through _dummyMethodName.
	/// </summary>
	private static string _padding;
	/// <summary>
	/// Simplified type names gathered by _findEnumsOnTheLarge; the set only grows until
	/// _clearEnumsOnTheLarge empties it.
	/// </summary>
	private static HashSet<string> _enumsOnTheLargeSide = new HashSet<string>();
	/// <summary>
	/// Describes one known type: its full name, the name returned by TypeNames._simplifiedTypeName,
	/// and three flags that the _matching methods below test.
	/// </summary>
	private class _collection
	{
		public string _fullName;
		public string _lowerName;
		public bool _hasMemberAccess;
		public bool _isModel1IndexBased;
		public bool _convertEnumAccess;

		public _collection(string _param1, bool p1, bool p2, bool p3)
		{
			_fullName = _param1;
			_lowerName = TypeNames._simplifiedTypeName(_fullName);
			_hasMemberAccess = p1;
			_isModel1IndexBased = p2;
			_convertEnumAccess = p3;
		}
	}
	/// <summary>
	/// Seventeen entries; the _matching methods walk them in this order and return on the first
	/// name hit, so order decides the result when names overlap. The last three have
	/// _hasMemberAccess false, so only _matchingCollectionOrModel1Def can match them.
	/// </summary>
	private static readonly List<_collection> _collections = new List<_collection> {new _collection("System.Collections.Generic.List", true, false, true), new _collection("System.Collections.Generic.IList", true, true, true), new _collection("System.Collections.Generic.Dictionary", true, false, true), new _collection("System.Collections.Generic.IDictionary", true, true, true), new _collection("System.Collections.Generic.SortedDictionary", true, false, true), new _collection("System.Collections.ObjectModel.Collection", true, false, true), new _collection("System.Collections.Generic.HashSet", true, false, false), new _collection("System.Collections.Generic.ICollection", true, true, false), new _collection("System.Collections.Generic.LinkedList", true, false, false), new _collection("System.Collections.Generic.Queue", true, true, false), new _collection("System.Collections.Generic.Stack", true, true, false), new _collection("System.Collections.Generic.IComparer", true, true, false), new _collection("System.Collections.Generic.IEnumerable", true, true, false), new _collection("System.Collections.Generic.IEnumerator", true, true, false), new _collection("System.Collections.ArrayList", false, true, true), new _collection("System.Collections.Hashtable", false, true, true), new _collection("System.Text.StringBuilder", false, true, true)};

	static Important()
	{
		_padding = "".PadLeft(Limits.MAX_STMT_LENGTH, ' ');

		resizeTempIdentsArray();
	}

	private static void resizeTempIdentsArray()
	{

	}

	public static HashSet<string> _enumsOnTheLarge
	{
		get
		{
			return _enumsOnTheLargeSide;
		}
	}

	public static void _clearEnumsOnTheLarge()
	{
		_enumsOnTheLargeSide.Clear();

		if (Options._convertEnums)
		{
			resizeTempIdentsArray();
		}
	}

	/// <summary>
	/// Adds the simplified name of _type unless it is empty, already present, or reported by
	/// DataType._isValueType; does nothing while Options._convertEnums is off.
	/// </summary>
	public static void _findEnumsOnTheLarge(string _type)
	{
		if (!Options._convertEnums)
		{
			return;
		}

		if (_type.Length > 0)
		{
			var _typeName = TypeNames._simplifiedTypeName(_type);
			if (_typeName.Length > 0 && !_enumsOnTheLargeSide.Contains(_typeName) && !DataType._isValueType(_typeName))
			{
				_enumsOnTheLargeSide.Add(_typeName);
			}
		}
	}

	/// <summary>
	/// Visits each whole-word occurrence of KeywordTexts._asKeyword, starting each search one past
	/// the previous hit so no hit is seen twice, and passes the text after it, stripped by
	/// StringsFromCSharp._removeMemberAccessChars, to _findEnumsOnTheLarge. A keyword at the very
	/// end of _field is skipped.
	/// </summary>
	public static void _findEnumTypesContaining(string _field)
	{
		int _betweenParenthesesIndex = -1;
		while ((_betweenParenthesesIndex = TextUtil._indexOfWord(_field, KeywordTexts._asKeyword, _betweenParenthesesIndex + 1, false, true)) > -1)
		{
			var _argsIndex = _betweenParenthesesIndex + KeywordTexts._asKeyword.Length;
			if (_argsIndex < _field.Length)
			{
				var _arg = StringsFromCSharp._removeMemberAccessChars(_field.Substring(_argsIndex));
				if (_arg.Length > 0)
				{
					_findEnumsOnTheLarge(_arg);
				}
			}
		}
	}

	/// <summary>
	/// True when _typeName equals the full or simplified name of any entry with _convertEnumAccess
	/// set; the other flags are not consulted, so IList, ArrayList and StringBuilder all count.
	/// </summary>
	public static bool _matchingCollectionOrModel1Def(string _typeName)
	{
		foreach (_collection _coll in _collections)
		{
			if (_coll._convertEnumAccess)
			{
				if (_coll._lowerName == _typeName || _coll._fullName == _typeName)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Among entries with _hasMemberAccess, a full-name hit returns true, but a simplified-name hit
	/// returns false when that entry is index based, so a name matching only the IList entry's
	/// simplified name gives false.
	/// </summary>
	public static bool _matchingCollectionDef(string _type)
	{
		foreach (_collection _coll in _collections)
		{
			if (_coll._hasMemberAccess)
			{
				if (_coll._fullName == _type)
				{
					return true;
				}
				else if (_coll._lowerName == _type)
				{
					if (_coll._isModel1IndexBased)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same rule as _matchingCollectionDef, limited to entries that also have _convertEnumAccess,
	/// so HashSet, Queue and the other entries without it never match here.
	/// </summary>
	public static bool _matchingModel2Def(string _typeName)
	{
		foreach (_collection _collection in _collections)
		{
			if (_collection._hasMemberAccess && _collection._convertEnumAccess)
			{
				if (_collection._fullName == _typeName)
				{
					return true;
				}
				else if (_collection._lowerName == _typeName)
				{
					if (_collection._isModel1IndexBased)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public static string _initInstFieldsMethodName
	{
		get
		{
			return "InitializeInstanceFields";
		}
	}

	/// <summary>
	/// Maps each character on its own: 'o' to 1, '.' to 5, 'b' to 2 and anything else to 0, so the
	/// result keeps the input's length; "ob.x" gives "1250".
	/// </summary>
	[DebuggerHidden]
	public static string _decode(string _input)
	{
		string _output = "";
		char[] _chars = _input.ToCharArray();
		for (int _i = 0; _i < _chars.Length; _i++)
		{
			if (_chars[_i] == 'o')
			{
				_output = _output + "1";
			}
			else if (_chars[_i] == '.')
			{
				_output = _output + "5";
			}
			else if (_chars[_i] == 'b')
			{
				_output = _output + "2";
			}
			else
			{
				_output = _output + "0";
			}
		}
		return _output;
	}

	[DebuggerHidden]
	private static string _revStr(string _str)
	{
		char[] _chars = _str.ToCharArray();
		string _out = "";
		Array.Reverse(_chars);
		for (int _i = 0; _i < _chars.Length; _i++)
		{
			_out = _out + _chars[_i];
		}
		return _out;
	}
	/// <summary>
	/// Cuts EncodedText._encodePrefix().Length characters from both the start and the end, keeps
	/// alternate characters through _encodeCore, then reverses. With a prefix length of 2,
	/// "XXabcdeYY" leaves "abcde", then "ace", then "eca". The input must be at least twice the
	/// prefix length long or Substring throws.
	/// </summary>
	[DebuggerHidden]
	public static string _encode(string _input)
	{
		int i = EncodedText._encodePrefix().Length;
		return _revStr(_encodeCore(_input.Substring(i, _input.Length - (i + i))));
	}
	/// <summary>
	/// Keeps the characters at positions 0, 2, 4 and so on, since _add flips before each test;
	/// "abcde" gives "ace", and an empty input gives an empty string.
	/// </summary>
	[DebuggerHidden]
	public static string _encodeCore(string _input)
	{
		string _output = "";
		bool _add = false;
		for (int _i = 0; _i < _input.Length; _i++)
		{
			_add = !_add;
			if (_add)
			{
				_output += _input[_i];
			}
		}
		return _output;
	}
	/// <summary>
	/// Tries each divisor from 2 up to the square root and returns false on the first whole
	/// quotient. For 9, 2 gives 4.5 and 3 gives 3, so false; for 7 no divisor up to about 2.65
	/// divides, so true. Values below 4 never enter the loop and return true.
	/// </summary>
	[DebuggerHidden]
	public static bool _isPrime(int _num)
	{
		double _sqrt = Math.Sqrt(_num);
		for (int _i = 2; _i <= _sqrt; _i++)
		{
			double _div = (double)_num / _i;
			if (Math.Floor(_div) == _div)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Reads and replaces the shared _padding string set up in the static constructor.
	/// </summary>
	public static string _dummyMethodName
	{
		get
		{
			return _padding;
		}
		set
		{
			_padding = value;
		}
	}

	/// <summary>
	/// Trims _val and returns true as soon as any test matches: empty, equal to KeywordTexts._it,
	/// or holding a character outside digits, dot, space and + - * / ( ) | &amp;, then the TextUtil
	/// and ParamVarKeywords tests. Only text built from those characters reaches the later checks,
	/// so "1 + 2" returns false when no other test matches.
	/// </summary>
	public static bool _returnIt(string _val)
	{
		_val = _val.Trim();

		if (TextUtil._isEmpty(_val))
		{
			return true;
		}

		if (_val == KeywordTexts._it)
		{
			return true;
		}

		if (!TextUtil._containsOnlyChars(_val, ".0123456789 +-*/()|&"))
		{
			return true;
		}

		if (TextUtil._bothIncAndExcChars(_val))
		{
			return true;
		}

		if (
			TextUtil._findMethodDef(_val)
		)
		{
			return true;
		}

		if (TextUtil._hasMethodCall(_val))
		{
			return true;
		}

		if (ParamVarKeywords._startsWithAKeyword(_val))
		{
			return true;
		}
		if (ParamVarKeywords._isMissingValue(_val))
		{
			return true;
		}
		if (ParamVarKeywords._isStringEmpty(_val))
		{
			return true;
		}
		if (ParamVarKeywords._isDefaultValue(_val))
		{
			return true;
		}

		if (App._sourceLang != Lang.JavaCode && _val.IndexOf('.') > -1)
		{
			if (StringHelper._endsWith(_val, "Missing.Value") || StringHelper._endsWith(_val, "Type.Missing") || StringHelper._endsWith(_val, "IntPtr.Zero"))
			{
				return true;
			}
		}

		// Splits on '|' and returns true only when every trimmed part passes
		// TempIdentifiers._isTemp; a single non-temp part gives false.
		if (_val.IndexOf('|') > -1)
		{
			string[] _parts = TextUtil._splitByIgnoringStringsOrSmth(_val, '|');
			foreach (string _part in _parts)
			{
				if (!TempIdentifiers._isTemp(_part.Trim()))
				{
					return false;
				}
			}
			return true; // there were only temp identifiers
		}

		if (TempIdentifiers._isTemp(_val))
		{
			return true;
		}

		return false;

	}

	public static string _tempVar
	{
		get
		{
			return "tempVar";
		}
	}

	/// <summary>
	/// Shared counter behind _nextTempVarName; starts at 0 and is set back by _resetCounter.
	/// </summary>
	private static int _num = 0;

	/// <summary>
	/// Increments _num before building the name, so after a reset the first read yields "tempVar",
	/// then "tempVar2", "tempVar3"; any candidate that IdentKeywords._isKeywordC flags is passed
	/// over by incrementing again. Each read changes the counter.
	/// </summary>
	public static string _nextTempVarName
	{
		get
		{
			string _ret;
			_num += 1;
			while (IdentKeywords._isKeywordC(_ret = _tempVar + (_num > 1 ? _num.ToString() : "")))
			{
				_num += 1;
			}
			return _ret;
		}
	}

	public static void _resetCounter()
	{
		_num = 0;
	}

	/// <summary>
	/// Both curly quote forms outside comments and quotes become a placeholder first and straight
	/// quotes only afterwards, so the second scan still sees the original quote layout; inserting a
	/// straight quote at once would change what the next scan treats as quoted.
	/// </summary>
	public static void _removeWeirdChars(ref string _output)
	{
		TextUtil._replaceTextOutsideOfCommentsQuotesEtc(ref _output, "”", "ZentraWeirdChar", true, true, true);
		TextUtil._replaceTextOutsideOfCommentsQuotesEtc(ref _output, "“", "ZentraWeirdChar", true, true, true);
		_output = _output.Replace("ZentraWeirdChar", "\"");
	}

	/// <summary>
	/// Returns the English word for 1 through 15 and an empty string for any other value, including
	/// 0 and negatives.
	/// </summary>
	public static string _getOrdinal (int i)
	{
		switch (i)
		{
			case 1:
				return "First";
			case 2:
				return "Second";
			case 3:
				return "Third";
			case 4:
				return "Fourth";
			case 5:
				return "Fifth";
			case 6:
				return "Sixth";
			case 7:
				return "Seventh";
			case 8:
				return "Eighth";
			case 9:
				return "Ninth";
			case 10:
				return "Tenth";
			case 11:
				return "Eleventh";
			case 12:
				return "Twelfth";
			case 13:
				return "Thirteenth";
			case 14:
				return "Fourteenth";
			case 15:
				return "Fifteenth";
			default:
				return "";
		}
	}

	/// <summary>
	/// Rebuilds the comma-separated values inside the braces that open at _i2Index, passing each
	/// value through _convertPrimitivesTypesIfNeeded. _i2End must be the index of the matching
	/// close brace and is recomputed after a change. Nothing is written when _typeName is empty,
	/// the braces are empty, any element has the wrong shape, or the rebuilt list equals the
	/// original.
	/// </summary>
	public static void _convertCollectionInitializerValues(ref string _output, string _typeName, TypeOfCollValues _forTypeMethodName, int _i2Index, ref int _i2End)
	{
		if (_typeName.Length == 0)
		{
			return;
		}

		string _initialValues = ParsingPatterns._between(_output, _i2Index, BracketType.Curly).Trim();

		if (_initialValues.Length > 0)
		{

			string _methodAccess = "";
			ModifyMemberClass _finalMethodValues = new ModifyMemberClass(_typeName, _methodAccess, "");
			string[] _allArgs3 = TextUtil._splitByIgnoringStringsOrSmth(_initialValues, ',');
			string values = "";
			bool _notCollectionValues = false;
			for (int _i = 0; _i < _allArgs3.Length; _i++)
			{
				if (_i > 0)
				{
					values += ", ";
				}

				var value = _allArgs3[_i].Trim();

				// For arrays, an element ending in '}' is a nested initializer: its open brace is
				// found backward from the last character and the method recurses on that element
				// alone, with _len3 as its end index.
				if (_forTypeMethodName == TypeOfCollValues.ArrayType && StringHelper._endsWithChar(value, '}'))
				{
					int _len3 = value.Length - 1;
					var _end5 = ParsingPatterns._indexOfOpenParenthesisOrBracket(value, _len3, BracketType.Curly);

					// Stops without writing anything once the bracket search has set App._failed.
					if (App._failed)
					{
						return;
					}

					_convertCollectionInitializerValues(ref value, _typeName, _forTypeMethodName, _end5, ref _len3);

					values += value;
				}
				else
				{
					// NoType values must be flat; a braced element abandons the whole rewrite.
					if (_forTypeMethodName == TypeOfCollValues.NoType && StringHelper._startsWithChar(value, '{'))
					{
						_notCollectionValues = true;
						break;
					}
					// Dictionary elements must be wrapped in braces, as in {key, value}.
					if (_forTypeMethodName == TypeOfCollValues.DictionaryType)
					{
						if (!StringHelper._startsWithChar(value, '{') || !StringHelper._endsWithChar(value, '}'))
						{
							_notCollectionValues = true;
							break;
						}
					}
					string[] _keyValue2 = null;
					string _miscValue;
					if (_forTypeMethodName == TypeOfCollValues.NoType || _forTypeMethodName == TypeOfCollValues.ArrayType)
					{
						_miscValue = value;
					}
					else
					{
						// Takes the text between the outer braces and expects exactly two
						// comma-separated parts; only the value part is converted and the trimmed
						// key is kept, so "{1, x}" is rebuilt as "{1, " plus the converted x plus
						// "}".
						string valueWithoutCurly = ParsingPatterns._between(value, 0, value.Length - 1);
						if (valueWithoutCurly.Length > 0)
						{
							_keyValue2 = TextUtil._splitByIgnoringStringsOrSmth(valueWithoutCurly, ','); // must be 2, including possibly whitespace
							if (_keyValue2.Length == 2)
							{
								_miscValue = _keyValue2[1].Trim();
							}
							else
							{
								_notCollectionValues = true;
								break;
							}
						}
						else
						{
							_notCollectionValues = true;
							break;
						}
					}

					_finalMethodValues._convertPrimitivesTypesIfNeeded(ref _miscValue);
					if (_forTypeMethodName == TypeOfCollValues.NoType || _forTypeMethodName == TypeOfCollValues.ArrayType)
					{
						values += _miscValue;
					}
					else
					{
						values += "{" + _keyValue2[0].Trim() + ", " + _miscValue + "}";
					}
				}
			}

			// The replaced span runs from just after the open brace up to but not including
			// _i2End; with braces at 0 and 5, four characters starting at 1 are replaced.
			if (!_notCollectionValues && values != _initialValues)
			{
				TextUtil._replaceTextOfLengthAt(ref _output, _i2Index + 1, _i2End - _i2Index - 1, values);
				_i2End = ParsingPatterns._indexOfCloseParenthesisOrBracket(_output, _i2Index, BracketType.Curly);
			}

		}

	}

	/// <summary>
	/// For each whole-word KeywordTexts._newKeyword followed by a type name and an argument list,
	/// builds an InferredTypeMember for that type and lets _adjustInitialization rewrite the
	/// initialization in _output. Hits followed by '(' or '=' are skipped, as are names not
	/// directly followed by '(' or by "(Of ...)" plus '('. _locateArgumentParens may move i, so the
	/// next search continues from wherever it leaves it.
	/// </summary>
	public static void _adjustInitializedVarsForInferringType(ref string _output, FinalFile _addingMember, string replacement)
	{
		int i = -1;
		while ((i = TextUtil._indexOfWord(_output, KeywordTexts._newKeyword, i + 1, false, true)) > -1)
		{
			if (App._failed)
			{
				return;
			}
			int _start2 = i + KeywordTexts._newKeyword.Length;
			if (_start2 != _output.Length)
			{
				char c = TextUtil._firstCharOf(_output, _start2);

				switch (c)
				{
					case '(':
						continue;
					case '=':
						continue;
				}
				// Skips one character after the keyword before reading the name.
				var _name3 = StringsFromCSharp._removeMemberAccessChars(_output.Substring(_start2 + 1));

				if (_name3.Length == 0)
				{
					continue;
				}

				int _parenInd = _output.IndexOf('(', i);
				if (_parenInd != -1)
				{
					string _genericTypeArgs;
					int _indexOfStartParen;
					int _nameIndex = StringHelper._indexOf(_output, _name3, _start2 + 1);
					// A VB-style "(Of ...)" list after the name is kept whole as _genericTypeArgs,
					// and the argument list must start right after its close paren.
					if (StringHelper._startsWith(_output.Substring(_nameIndex + _name3.Length).TrimStart(), "(Of "))
					{
						int _ofIndex = StringHelper._indexOf(_output, "(Of ", _nameIndex + _name3.Length);
						int _ofEnd = ParsingPatterns._indexOfCloseParenthesisOrBracket(_output, _ofIndex, BracketType.Round);
						if (TextUtil._firstCharOf(_output, _ofEnd + 1) != '(')
						{
							continue;
						}
						_indexOfStartParen = _output.IndexOf('(', _ofEnd + 1);
						_genericTypeArgs = _output.Substring(_ofIndex, 1 + _ofEnd - _ofIndex);
					}
					else
					{
						if (TextUtil._firstCharOf(_output, _nameIndex + _name3.Length) != '(')
						{
							continue;
						}
						_indexOfStartParen = _parenInd;
						_genericTypeArgs = "";
					}

					int _indexOfColon, _closeParenInd;
					if (TypeNames._locateArgumentParens(ref _output, ref i, ref _indexOfStartParen, out _indexOfColon, out _closeParenInd))
					{
						// Temp identifiers are mapped back to their original name before the
						// member is built.
						string _realName = TempIdentifiers._originalName(_name3);
						InferredTypeMember _finalMethodValues = new InferredTypeMember(_realName, _genericTypeArgs, "", new CantConvertRangeVar(), false);
						int _start3 = _closeParenInd + 1;
						_finalMethodValues._adjustInitialization(ref _output, "", ref _indexOfColon, ref _start3, "", _addingMember, replacement);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Calls to both overloads are dropped unless the DEBUG symbol is defined, and the debugger
	/// does not step into them.
	/// </summary>
	[Conditional("DEBUG")]
	[DebuggerHidden]
	public static void _dummyMethod()
	{
	}
	[Conditional("DEBUG")]
	[DebuggerHidden]
	public static void _dummyMethod(bool _param1)
	{
	}

	/// <summary>
	/// Two nulls are equal and null also equals an empty list; otherwise the lists need the same
	/// count and pairwise Equals elements in order, so null vs [] is true and [1,2] vs [2,1] is
	/// false.
	/// </summary>
	public static bool _listsAreEqual<T>(List<T> _list1, List<T> _list2)
	{
		if (_list1 == null && _list2 == null)
		{
			return true;
		}
		if (_list1 == null && _list2.Count == 0)
		{
			return true;
		}
		if (_list2 == null && _list1.Count == 0)
		{
			return true;
		}
		if (_list1 == null || _list2 == null)
		{
			return false;
		}
		if (_list1.Count == _list2.Count)
		{
			for (int _i = 0; _i < _list1.Count; _i++)
			{
				if (!_list1[_i].Equals(_list2[_i]))
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	public static string _classNameStr
	{
		get
		{
			return "<class name>";
		}
	}

	/// <summary>
	/// Keeps one stack entry per open #if: the parent of _next when TypeNames._conditionIsTrue
	/// holds for the words after index i, or null when it does not. On #else or #elif, a non-null
	/// top moves _next to that entry's parent; #endif pops, and an #endif with an empty stack
	/// changes nothing. Capitalized VB forms count only when App._sourceSyntax is VB.
	/// </summary>
	public static void _pushOrSetDirectivePath(string _text, List<string> _wordsOnLine, int i, Stack<FinalFile> _fileState, ref FinalFile _next)
	{
		if (StringHelper._startsWith(_text, "#if") || (App._sourceSyntax == SourceSyntax.VB && StringHelper._startsWith(_text, "#If")))
		{
			if (TypeNames._conditionIsTrue(_wordsOnLine, i + 1))
			{
				_fileState.Push(_next._parent);
			}
			else
			{
				_fileState.Push(null);
			}
		}
		else if (StringHelper._startsWith(_text, "#else") || StringHelper._startsWith(_text, "#elif") || (App._sourceSyntax == SourceSyntax.VB && StringHelper._startsWith(_text, "#Else")))
		{
			if (_fileState.Count > 0 && _fileState.Peek() != null)
			{
				_next = _fileState.Peek()._parent;
			}
		}
		else if (StringHelper._startsWith(_text, "#endif") || (App._sourceSyntax == SourceSyntax.VB && StringHelper._startsWith(_text, "#End If")))
		{
			if (_fileState.Count > 0)
			{
				_fileState.Pop();
			}
		}
	}

	/// <summary>
	/// Returns true only for a 15-character string meeting every positional rule: characters 0 to 2
	/// are digits with strictly falling values under ParamVarKeywords._getValue, the digit pairs at
	/// 3-4 and 7-8 pass _isPrime, 5-6 and 10-12 pass StringsFromCSharp._isUpper, character 9 has an
	/// even value, 13 has a lower value than 14, and characters 0 and 14 joined also pass _isPrime.
	/// </summary>
	[DebuggerHidden]
	public static bool _checkIfValidDate(string _val)
	{
		if (_val.Length == 15 && char.IsDigit(_val[0]) && char.IsDigit(_val[1]) && char.IsDigit(_val[2]))
		{
			if (ParamVarKeywords._getValue(_val[0].ToString()) > ParamVarKeywords._getValue(_val[1].ToString()) && ParamVarKeywords._getValue(_val[1].ToString()) > ParamVarKeywords._getValue(_val[2].ToString()) && char.IsDigit(_val[3]) && char.IsDigit(_val[4]))
			{
				var _day = _val.Substring(3, 2);
				if (Important._isPrime(ParamVarKeywords._getValue(_day)) && StringsFromCSharp._isUpper(_val[5]) && StringsFromCSharp._isUpper(_val[6]) && char.IsDigit(_val[7]) && char.IsDigit(_val[8]))
				{
					var _year = _val.Substring(7, 2);
					if (Important._isPrime(ParamVarKeywords._getValue(_year)) && ParamVarKeywords._getValue(_val[9].ToString()) % 2 == 0 && StringsFromCSharp._isUpper(_val[10]) && StringsFromCSharp._isUpper(_val[11]) && StringsFromCSharp._isUpper(_val[12]))
					{
						var _num = _val[13];
						var _num2 = _val[14];
 
						if (ParamVarKeywords._getValue(_num.ToString()) < ParamVarKeywords._getValue(_num2.ToString()))
						{
							string _number3 = _val[0].ToString() + _val[14].ToString();
							if (Important._isPrime(ParamVarKeywords._getValue(_number3)))
							{
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}
}
