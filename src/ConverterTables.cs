/*
 * Declares static string-keyed tables: dictionaries from names to _g444 or _g583 values, ordered
 * name lists, name sets, a list of _g3144 entries, a flag and a separator array.
 */
using System.Collections.Generic;

internal static partial class ConverterTables
{
	/// <summary>
	/// The readonly modifier fixes only the reference, so entries in these dictionaries, lists and
	/// sets can still be added, replaced or removed.
	/// </summary>
	private static readonly Dictionary<string, _g444> _lookup1;
	private static readonly Dictionary<string, _g444> _lookup2;
	private static readonly Dictionary<string, _g444> _lookup3;
	private static readonly Dictionary<string, _g444> _lookup4;
	private static readonly Dictionary<string, _g444> _lookup5;
	private static readonly Dictionary<string, _g444> _lookup6;
	private static readonly Dictionary<string, _g444> _lookup7;
	private static readonly Dictionary<string, _g444> _lookup8;
	/// <summary>
	/// Lists keep insertion order and may hold a name more than once.
	/// </summary>
	private static readonly List<string> _names1;
	private static readonly List<_g3144> _entries;
	private static readonly List<string> _names2;
	private static readonly List<string> _names3;
	private static readonly List<string> _names4;
	private static readonly List<string> _names5;
	private static readonly List<string> _names6;
	/// <summary>
	/// Sets hold each name at most once and keep no order, so they suit membership checks rather
	/// than enumeration in a fixed sequence.
	/// </summary>
	private static readonly HashSet<string> _nameSet1;
	private static readonly HashSet<string> _nameSet2;
	private static readonly HashSet<string> _nameSet3;
	private static readonly HashSet<string> _nameSet4;
	private static readonly HashSet<string> _nameSet5;
	private static readonly HashSet<string> _nameSet6;
	private static readonly Dictionary<string, _g444> _lookup9;
	private static readonly Dictionary<string, _g583> _detailLookup1;
	private static readonly Dictionary<string, _g583> _detailLookup2;
	private static readonly Dictionary<string, _g583> _detailLookup3;
	private static readonly Dictionary<string, _g583> _detailLookup4;
	/// <summary>
	/// This is the only field not marked readonly, so it can change after type initialization; as a
	/// static bool it starts false.
	/// </summary>
	private static bool _initialized;
	private static readonly Dictionary<string, _g444> _lookup10;
	private static readonly List<string> _names7;
	private static readonly List<string> _names8;
	private static readonly List<string> _names9;
	private static readonly List<string> _names10;
	private static readonly List<string> _names11;
	private static readonly List<string> _names12;
	private static readonly List<string> _names13;
	private static readonly List<string> _names14;
	private static readonly List<string> _names15;
	private static readonly List<string> _names16;
	private static readonly List<string> _names17;
	/// <summary>
	/// The array's elements stay writable even though the field itself is readonly.
	/// </summary>
	private static readonly char[] _separators;
}
