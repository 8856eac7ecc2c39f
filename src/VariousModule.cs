/*
 * Holds keyword, directive and cast-operator tables for C#, VB.NET, C++ and Java, and answers
 * lookups against them. The static constructor fills the tables once. VB.NET lookups go through a
 * lowercased copy so they ignore case, while the other languages match exactly. The source and
 * target properties pick a table from App.SourceLanguage and App.TargetLanguage each time they are
 * read, but the cast-operator set is built only from the languages set when the class is first
 * used. Two line rewriters use these tables: EscapeAtKeywords turns '@'-prefixed words into
 * bracketed or bare words, and RemoveAtKeywordPrefixes strips '@' before keywords and then always
 * passes the line to FormattingModule.FormatCSharpDeclares.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static partial class VariousModule
{
	/// <summary>
	/// Lowercased copy of every VB keyword, filled together with _vbKeywords by LoadVBKeywords;
	/// case-insensitive VB checks lowercase the word and look it up here.
	/// </summary>
	private static HashSet<string> _vbKeywordsLowerCase;
	/// <summary>
	/// VB keywords in their written casing, used for exact-case checks and exposed through
	/// VBCaseSensitiveKeywords.
	/// </summary>
	private static HashSet<string> _vbKeywords;
	/// <summary>
	/// Directive lists are handed out by GetDirectives as the shared list itself, so a change made
	/// through SourceDirectives or TargetDirectives affects every later reader.
	/// </summary>
	private static List<string> _vbDirectives;
	/// <summary>
	/// Compared with exact casing like every set here, so "Select" is found but "select" is not.
	/// </summary>
	private static HashSet<string> _vbKeywordsNotUsedInCS;
	private static HashSet<string> _csKeywords;
	private static List<string> _csDirectives;
	/// <summary>
	/// Kept apart from _csKeywords, so IsCSKeyword("select") is false while
	/// IsCSQueryKeyword("select") is true.
	/// </summary>
	private static HashSet<string> _csQueryKeywords;
	private static HashSet<string> _cppKeywords;
	private static List<string> _cppDirectives;
	private static HashSet<string> _javaKeywords;
	/// <summary>
	/// Holds only the entries for the languages that were source or target when the static
	/// constructor ran; changing App languages later does not alter it.
	/// </summary>
	private static HashSet<string> _castOperators;

	/// <summary>
	/// Runs once, before the first use of any member, and reads App.SourceLanguage and
	/// App.TargetLanguage at that moment. Every set uses the default string comparer, which is
	/// ordinal and case-sensitive.
	/// </summary>
	static VariousModule()
	{
		_vbKeywordsLowerCase = new HashSet<string>();
		_vbKeywords = new HashSet<string>();
		_vbDirectives = new List<string>();
		_vbKeywordsNotUsedInCS = new HashSet<string>();
		_csKeywords = new HashSet<string>();
		_csDirectives = new List<string>();
		_csQueryKeywords = new HashSet<string>();
		_cppKeywords = new HashSet<string>();
		_cppDirectives = new List<string>();
		_javaKeywords = new HashSet<string>();
		_castOperators = new HashSet<string>();

		// A HashSet ignores duplicate adds, so with C++ source and C# target "sizeof" is stored
		// only once.
		if (App.SourceLanguage == Language.CPlusCode || App.TargetLanguage == Language.CPlusCode)
		{
			_castOperators.Add("sizeof");
		}

		if (App.SourceLanguage == Language.CSharpCode || App.TargetLanguage == Language.CSharpCode)
		{
			_castOperators.Add("typeof");
			_castOperators.Add("sizeof");
		}

		// These VB conversion words match only in this exact casing, so IsCastOperator("ctype") is
		// false even though IsVBKeyword("ctype") is true.
		if (App.SourceLanguage == Language.VBNET || App.TargetLanguage == Language.VBNET)
		{
			_castOperators.Add("GetType");
			_castOperators.Add("CType");
			_castOperators.Add("DirectCast");
			_castOperators.Add("TryCast");
			_castOperators.Add("CBool");
			_castOperators.Add("CByte");
			_castOperators.Add("CChar");
			_castOperators.Add("CDate");
			_castOperators.Add("CDec");
			_castOperators.Add("CDbl");
			_castOperators.Add("CInt");
			_castOperators.Add("CLng");
			_castOperators.Add("CObj");
			_castOperators.Add("CSByte");
			_castOperators.Add("CShort");
			_castOperators.Add("CSng");
			_castOperators.Add("CStr");
			_castOperators.Add("CUInt");
			_castOperators.Add("CULng");
			_castOperators.Add("CUShort");
		}

		_csDirectives.Add("#if");
		_csDirectives.Add("#else");
		_csDirectives.Add("#elif");
		_csDirectives.Add("#endif");
		_csDirectives.Add("#define");
		_csDirectives.Add("#line");
		_csDirectives.Add("#undef");
		_csDirectives.Add("#error");
		_csDirectives.Add("#warning");
		_csDirectives.Add("#region");
		_csDirectives.Add("#endregion");

		_vbDirectives.Add("#If");
		_vbDirectives.Add("#Else");
		_vbDirectives.Add("#ElseIf");
		// The block-ending entries include a space, so a line only matches them in the two-word
		// form.
		_vbDirectives.Add("#End If");
		_vbDirectives.Add("#Const");
		_vbDirectives.Add("#Region");
		_vbDirectives.Add("#End Region");

		_cppDirectives.Add("#if");
		_cppDirectives.Add("#ifdef");
		_cppDirectives.Add("#ifndef");
		_cppDirectives.Add("#else");
		_cppDirectives.Add("#elif");
		_cppDirectives.Add("#endif");
		_cppDirectives.Add("#include");
		_cppDirectives.Add("#define");
		_cppDirectives.Add("#undef");
		_cppDirectives.Add("#pragma once");
		_cppDirectives.Add("#pragma region");
		_cppDirectives.Add("#pragma endregion");

		_csQueryKeywords.Add("ascending");
		_csQueryKeywords.Add("by");
		_csQueryKeywords.Add("descending");
		_csQueryKeywords.Add("equals");
		_csQueryKeywords.Add("from");
		_csQueryKeywords.Add("group");
		_csQueryKeywords.Add("in");
		_csQueryKeywords.Add("into");
		_csQueryKeywords.Add("join");
		_csQueryKeywords.Add("let");
		_csQueryKeywords.Add("on");
		_csQueryKeywords.Add("orderby");
		_csQueryKeywords.Add("select");
		_csQueryKeywords.Add("where");

		_vbKeywordsNotUsedInCS.Add("Aggregate");
		_vbKeywordsNotUsedInCS.Add("Ascending");
		_vbKeywordsNotUsedInCS.Add("Average");
		_vbKeywordsNotUsedInCS.Add("By");
		_vbKeywordsNotUsedInCS.Add("Count");
		_vbKeywordsNotUsedInCS.Add("Descending");
		_vbKeywordsNotUsedInCS.Add("Distinct");
		_vbKeywordsNotUsedInCS.Add("Equals");
		_vbKeywordsNotUsedInCS.Add("From");
		_vbKeywordsNotUsedInCS.Add("Group");
		_vbKeywordsNotUsedInCS.Add("In");
		_vbKeywordsNotUsedInCS.Add("Into");
		_vbKeywordsNotUsedInCS.Add("Join");
		_vbKeywordsNotUsedInCS.Add("Let");
		_vbKeywordsNotUsedInCS.Add("Max");
		_vbKeywordsNotUsedInCS.Add("Min");
		_vbKeywordsNotUsedInCS.Add("On");
		_vbKeywordsNotUsedInCS.Add("Order");
		_vbKeywordsNotUsedInCS.Add("Select");
		_vbKeywordsNotUsedInCS.Add("Skip");
		_vbKeywordsNotUsedInCS.Add("Sum");
		_vbKeywordsNotUsedInCS.Add("Take");
		_vbKeywordsNotUsedInCS.Add("Where");
		_vbKeywordsNotUsedInCS.Add("While");

		_javaKeywords.Add("abstract");
		_javaKeywords.Add("assert");
		_javaKeywords.Add("boolean");
		_javaKeywords.Add("break");
		_javaKeywords.Add("byte");
		_javaKeywords.Add("case");
		_javaKeywords.Add("catch");
		_javaKeywords.Add("char");
		_javaKeywords.Add("class");
		_javaKeywords.Add("const");
		_javaKeywords.Add("continue");
		_javaKeywords.Add("default");
		_javaKeywords.Add("do");
		_javaKeywords.Add("double");
		_javaKeywords.Add("else");
		_javaKeywords.Add("enum");
		_javaKeywords.Add("extends");
		_javaKeywords.Add("false");
		_javaKeywords.Add("final");
		_javaKeywords.Add("finally");
		_javaKeywords.Add("float");
		_javaKeywords.Add("for");
		_javaKeywords.Add("goto");
		_javaKeywords.Add("if");
		_javaKeywords.Add("implements");
		_javaKeywords.Add("import");
		_javaKeywords.Add("instanceof");
		_javaKeywords.Add("int");
		_javaKeywords.Add("interface");
		_javaKeywords.Add("long");
		_javaKeywords.Add("native");
		_javaKeywords.Add("new");
		_javaKeywords.Add("null");
		_javaKeywords.Add("package");
		_javaKeywords.Add("private");
		_javaKeywords.Add("protected");
		_javaKeywords.Add("public");
		_javaKeywords.Add("return");
		_javaKeywords.Add("short");
		_javaKeywords.Add("static");
		_javaKeywords.Add("strictfp");
		_javaKeywords.Add("super");
		_javaKeywords.Add("switch");
		_javaKeywords.Add("synchronized");
		_javaKeywords.Add("this");
		_javaKeywords.Add("throw");
		_javaKeywords.Add("throws");
		_javaKeywords.Add("true");
		_javaKeywords.Add("transient");
		_javaKeywords.Add("try");
		_javaKeywords.Add("var");
		_javaKeywords.Add("void");
		_javaKeywords.Add("volatile");
		_javaKeywords.Add("while");

		_csKeywords.Add("abstract");
		_csKeywords.Add("as");
		_csKeywords.Add("base");
		_csKeywords.Add("bool");
		_csKeywords.Add("break");
		_csKeywords.Add("byte");
		_csKeywords.Add("case");
		_csKeywords.Add("catch");
		_csKeywords.Add("char");
		_csKeywords.Add("checked");
		_csKeywords.Add("class");
		_csKeywords.Add("const");
		_csKeywords.Add("continue");
		_csKeywords.Add("decimal");
		_csKeywords.Add("default");
		_csKeywords.Add("delegate");
		_csKeywords.Add("do");
		_csKeywords.Add("double");
		_csKeywords.Add("else");
		_csKeywords.Add("enum");
		_csKeywords.Add("event");
		_csKeywords.Add("explicit");
		_csKeywords.Add("extern");
		_csKeywords.Add("false");
		_csKeywords.Add("finally");
		_csKeywords.Add("fixed");
		_csKeywords.Add("float");
		_csKeywords.Add("for");
		_csKeywords.Add("foreach");
		_csKeywords.Add("goto");
		_csKeywords.Add("if");
		_csKeywords.Add("implicit");
		_csKeywords.Add("in");
		_csKeywords.Add("int");
		_csKeywords.Add("interface");
		_csKeywords.Add("internal");
		_csKeywords.Add("is");
		_csKeywords.Add("lock");
		_csKeywords.Add("long");
		_csKeywords.Add("namespace");
		_csKeywords.Add("new");
		_csKeywords.Add("null");
		_csKeywords.Add("object");
		_csKeywords.Add("operator");
		_csKeywords.Add("out");
		_csKeywords.Add("override");
		_csKeywords.Add("params");
		_csKeywords.Add("private");
		_csKeywords.Add("protected");
		_csKeywords.Add("public");
		_csKeywords.Add("readonly");
		_csKeywords.Add("ref");
		_csKeywords.Add("return");
		_csKeywords.Add("sbyte");
		_csKeywords.Add("sealed");
		_csKeywords.Add("short");
		_csKeywords.Add("sizeof");
		_csKeywords.Add("stackalloc");
		_csKeywords.Add("static");
		_csKeywords.Add("string");
		_csKeywords.Add("struct");
		_csKeywords.Add("switch");
		_csKeywords.Add("this");
		_csKeywords.Add("throw");
		_csKeywords.Add("true");
		_csKeywords.Add("try");
		_csKeywords.Add("typeof");
		_csKeywords.Add("uint");
		_csKeywords.Add("ulong");
		_csKeywords.Add("unchecked");
		_csKeywords.Add("unsafe");
		_csKeywords.Add("ushort");
		_csKeywords.Add("using");
		_csKeywords.Add("var");
		_csKeywords.Add("virtual");
		_csKeywords.Add("void");
		_csKeywords.Add("volatile");
		_csKeywords.Add("while");

		// Each VB keyword goes through LoadVBKeywords so that both casing sets stay in step; a
		// word added only with _vbKeywords.Add would be invisible to IsVBKeyword.
		LoadVBKeywords("AddHandler");
		LoadVBKeywords("AddressOf");
		LoadVBKeywords("Alias");
		LoadVBKeywords("And");
		LoadVBKeywords("AndAlso");
		LoadVBKeywords("As");
		LoadVBKeywords("Boolean");
		LoadVBKeywords("ByRef");
		LoadVBKeywords("Byte");
		LoadVBKeywords("ByVal");
		LoadVBKeywords("Call");
		LoadVBKeywords("Case");
		LoadVBKeywords("Catch");
		LoadVBKeywords("CBool");
		LoadVBKeywords("CByte");
		LoadVBKeywords("CChar");
		LoadVBKeywords("CDate");
		LoadVBKeywords("CDec");
		LoadVBKeywords("CDbl");
		LoadVBKeywords("Char");
		LoadVBKeywords("CInt");
		LoadVBKeywords("Class");
		LoadVBKeywords("CLng");
		LoadVBKeywords("CObj");
		LoadVBKeywords("Const");
		LoadVBKeywords("Continue");
		LoadVBKeywords("CSByte");
		LoadVBKeywords("CShort");
		LoadVBKeywords("CSng");
		LoadVBKeywords("CStr");
		LoadVBKeywords("CType");
		LoadVBKeywords("CUInt");
		LoadVBKeywords("CULng");
		LoadVBKeywords("CUShort");
		LoadVBKeywords("Date");
		LoadVBKeywords("Decimal");
		LoadVBKeywords("Declare");
		LoadVBKeywords("Default");
		LoadVBKeywords("Delegate");
		LoadVBKeywords("Dim");
		LoadVBKeywords("DirectCast");
		LoadVBKeywords("Do");
		LoadVBKeywords("Double");
		LoadVBKeywords("Each");
		LoadVBKeywords("Else");
		LoadVBKeywords("ElseIf");
		LoadVBKeywords("End");
		LoadVBKeywords("EndIf");
		LoadVBKeywords("Enum");
		LoadVBKeywords("Erase");
		LoadVBKeywords("Error");
		LoadVBKeywords("Event");
		LoadVBKeywords("Exit");
		LoadVBKeywords("False");
		LoadVBKeywords("Finally");
		LoadVBKeywords("For");
		LoadVBKeywords("Friend");
		LoadVBKeywords("Function");
		LoadVBKeywords("Get");
		LoadVBKeywords("GetType");
		LoadVBKeywords("Global");
		LoadVBKeywords("GoSub");
		LoadVBKeywords("GoTo");
		LoadVBKeywords("Handles");
		LoadVBKeywords("If");
		LoadVBKeywords("Implements");
		LoadVBKeywords("Imports");
		LoadVBKeywords("In");
		LoadVBKeywords("Inherits");
		LoadVBKeywords("Integer");
		LoadVBKeywords("Interface");
		LoadVBKeywords("Is");
		LoadVBKeywords("IsNot");
		LoadVBKeywords("Let");
		LoadVBKeywords("Lib");
		LoadVBKeywords("Like");
		LoadVBKeywords("Long");
		LoadVBKeywords("Loop");
		LoadVBKeywords("Me");
		LoadVBKeywords("Mod");
		LoadVBKeywords("Module");
		LoadVBKeywords("MustInherit");
		LoadVBKeywords("MustOverride");
		LoadVBKeywords("MyBase");
		LoadVBKeywords("MyClass");
		LoadVBKeywords("Namespace");
		LoadVBKeywords("Narrowing");
		LoadVBKeywords("New");
		LoadVBKeywords("Next");
		LoadVBKeywords("Not");
		LoadVBKeywords("Nothing");
		LoadVBKeywords("NotInheritable");
		LoadVBKeywords("NotOverridable");
		LoadVBKeywords("Object");
		LoadVBKeywords("Of");
		LoadVBKeywords("On");
		LoadVBKeywords("Operator");
		LoadVBKeywords("Option");
		LoadVBKeywords("Optional");
		LoadVBKeywords("Or");
		LoadVBKeywords("OrElse");
		LoadVBKeywords("Overloads");
		LoadVBKeywords("Overridable");
		LoadVBKeywords("Overrides");
		LoadVBKeywords("ParamArray");
		LoadVBKeywords("Partial");
		LoadVBKeywords("Private");
		LoadVBKeywords("Property");
		LoadVBKeywords("Protected");
		LoadVBKeywords("Public");
		LoadVBKeywords("RaiseEvent");
		LoadVBKeywords("ReadOnly");
		LoadVBKeywords("ReDim");
		LoadVBKeywords("REM");
		LoadVBKeywords("RemoveHandler");
		LoadVBKeywords("Resume");
		LoadVBKeywords("Return");
		LoadVBKeywords("SByte");
		LoadVBKeywords("Select");
		LoadVBKeywords("Set");
		LoadVBKeywords("Shadows");
		LoadVBKeywords("Shared");
		LoadVBKeywords("Short");
		LoadVBKeywords("Single");
		LoadVBKeywords("Static");
		LoadVBKeywords("Step");
		LoadVBKeywords("Stop");
		LoadVBKeywords("String");
		LoadVBKeywords("Structure");
		LoadVBKeywords("Sub");
		LoadVBKeywords("SyncLock");
		LoadVBKeywords("Then");
		LoadVBKeywords("Throw");
		LoadVBKeywords("To");
		LoadVBKeywords("True");
		LoadVBKeywords("Try");
		LoadVBKeywords("TryCast");
		LoadVBKeywords("TypeOf");
		LoadVBKeywords("UInteger");
		LoadVBKeywords("ULong");
		LoadVBKeywords("UShort");
		LoadVBKeywords("Using");
		LoadVBKeywords("Variant");
		LoadVBKeywords("Wend");
		LoadVBKeywords("When");
		LoadVBKeywords("While");
		LoadVBKeywords("Widening");
		LoadVBKeywords("With");
		LoadVBKeywords("WithEvents");
		LoadVBKeywords("WriteOnly");
		LoadVBKeywords("Xor");

		_cppKeywords.Add("alignas");
		_cppKeywords.Add("alignof");
		_cppKeywords.Add("and");
		_cppKeywords.Add("and_eq");
		_cppKeywords.Add("asm");
		_cppKeywords.Add("auto");
		_cppKeywords.Add("bitand");
		_cppKeywords.Add("bitor");
		_cppKeywords.Add("bool");
		_cppKeywords.Add("_Bool");
		_cppKeywords.Add("break");
		_cppKeywords.Add("case");
		_cppKeywords.Add("catch");
		_cppKeywords.Add("char");
		_cppKeywords.Add("class");
		_cppKeywords.Add("compl");
		_cppKeywords.Add("_Complex");
		_cppKeywords.Add("concept");
		_cppKeywords.Add("const");
		_cppKeywords.Add("const_cast");
		_cppKeywords.Add("consteval");
		_cppKeywords.Add("constexpr");
		_cppKeywords.Add("continue");
		_cppKeywords.Add("decltype");
		_cppKeywords.Add("default");
		_cppKeywords.Add("delete");
		_cppKeywords.Add("do");
		_cppKeywords.Add("double");
		_cppKeywords.Add("dynamic_cast");
		_cppKeywords.Add("else");
		_cppKeywords.Add("enum");
		_cppKeywords.Add("explicit");
		_cppKeywords.Add("export");
		_cppKeywords.Add("extern");
		_cppKeywords.Add("false");
		_cppKeywords.Add("final");
		_cppKeywords.Add("float");
		_cppKeywords.Add("for");
		_cppKeywords.Add("friend");
		_cppKeywords.Add("goto");
		_cppKeywords.Add("if");
		_cppKeywords.Add("_Imaginary");
		_cppKeywords.Add("inline");
		_cppKeywords.Add("int");
		_cppKeywords.Add("long");
		_cppKeywords.Add("mutable");
		_cppKeywords.Add("namespace");
		_cppKeywords.Add("new");
		_cppKeywords.Add("noexcept");
		_cppKeywords.Add("not");
		_cppKeywords.Add("not_eq");
		_cppKeywords.Add("nullptr");
		_cppKeywords.Add("operator");
		_cppKeywords.Add("or");
		_cppKeywords.Add("or_eq");
		_cppKeywords.Add("override");
		_cppKeywords.Add("private");
		_cppKeywords.Add("protected");
		_cppKeywords.Add("public");
		_cppKeywords.Add("register");
		_cppKeywords.Add("reinterpret_cast");
		_cppKeywords.Add("requires");
		_cppKeywords.Add("restrict");
		_cppKeywords.Add("return");
		_cppKeywords.Add("short");
		_cppKeywords.Add("signed");
		_cppKeywords.Add("sizeof");
		_cppKeywords.Add("static");
		_cppKeywords.Add("static_assert");
		_cppKeywords.Add("static_cast");
		_cppKeywords.Add("struct");
		_cppKeywords.Add("switch");
		_cppKeywords.Add("template");
		_cppKeywords.Add("this");
		_cppKeywords.Add("thread_local");
		_cppKeywords.Add("throw");
		_cppKeywords.Add("true");
		_cppKeywords.Add("try");
		_cppKeywords.Add("typedef");
		_cppKeywords.Add("typeid");
		_cppKeywords.Add("typename");
		_cppKeywords.Add("union");
		_cppKeywords.Add("unsigned");
		_cppKeywords.Add("using");
		_cppKeywords.Add("virtual");
		_cppKeywords.Add("void");
		_cppKeywords.Add("volatile");
		_cppKeywords.Add("wchar_t");
		_cppKeywords.Add("while");
		_cppKeywords.Add("xor");
		_cppKeywords.Add("xor_eq");
	}

	/// <summary>
	/// Stores the word twice, e.g. "AndAlso" goes into _vbKeywords as "AndAlso" and into
	/// _vbKeywordsLowerCase as "andalso".
	/// </summary>
	private static void LoadVBKeywords(string keyword)
	{
		_vbKeywordsLowerCase.Add(keyword.ToLower());
		_vbKeywords.Add(keyword);
	}

	public static bool IsJavaKeyword(string word)
	{
		return _javaKeywords.Contains(word);
	}

	/// <summary>
	/// Ignores case by lowercasing before the lookup, so "DIM" becomes "dim" and is found. A null
	/// word throws on ToLower.
	/// </summary>
	public static bool IsVBKeyword(string word)
	{
		return _vbKeywordsLowerCase.Contains(word.ToLower());
	}

	/// <summary>
	/// Exact-case match only: "Dim" is true, "dim" is false.
	/// </summary>
	public static bool IsVBCaseSensitiveKeyword(string word)
	{
		return _vbKeywords.Contains(word);
	}

	public static bool IsVBKeywordNotUsedInCS(string word)
	{
		return _vbKeywordsNotUsedInCS.Contains(word);
	}

	public static bool IsCSKeyword(string word)
	{
		return _csKeywords.Contains(word);
	}

	public static bool IsCSQueryKeyword(string word)
	{
		return _csQueryKeywords.Contains(word);
	}

	public static bool IsCPPKeyword(string word)
	{
		return _cppKeywords.Contains(word);
	}

	public static bool IsCastOperator(string word)
	{
		return _castOperators.Contains(word);
	}

	/// <summary>
	/// VB words are lowercased first; other languages match exactly. For a language with no table
	/// GetKeywords returns null, and the Contains call then throws NullReferenceException.
	/// </summary>
	private static bool IsKeyword(string word, Language language)
	{
		if (language == Language.VBNET)
		{
			return _vbKeywordsLowerCase.Contains(word.ToLower());
		}

		return GetKeywords(language).Contains(word);
	}

	/// <summary>
	/// Returns the shared set itself, not a copy. For VB this is the lowercased set, so callers
	/// that enumerate it see only lowercase words. It returns null for any language other than
	/// these four.
	/// </summary>
	private static HashSet<string> GetKeywords(Language language)
	{
		if (language == Language.CPlusCode)
		{
			return _cppKeywords;
		}

		if (language == Language.CSharpCode)
		{
			return _csKeywords;
		}

		if (language == Language.JavaCode)
		{
			return _javaKeywords;
		}

		if (language == Language.VBNET)
		{
			return _vbKeywordsLowerCase;
		}

		return null;
	}

	/// <summary>
	/// Java has no directive list and gets null, the same as any unlisted language, so callers must
	/// check for null before using the result.
	/// </summary>
	private static List<string> GetDirectives(Language language)
	{
		if (language == Language.CPlusCode)
		{
			return _cppDirectives;
		}

		if (language == Language.CSharpCode)
		{
			return _csDirectives;
		}

		if (language == Language.VBNET)
		{
			return _vbDirectives;
		}

		if (language == Language.JavaCode)
		{
			return null;
		}

		return null;
	}

	/// <summary>
	/// The VB source is checked case-insensitively. Any other source needs an exact match in its
	/// table, and a source language without a table throws on the null set.
	/// </summary>
	public static bool IsSourceKeyword(string word)
	{
		if (App.SourceLanguage == Language.VBNET)
		{
			return _vbKeywordsLowerCase.Contains(word.ToLower());
		}

		return SourceKeywords.Contains(word);
	}

	public static bool IsTargetKeyword(string word)
	{
		if (App.TargetLanguage == Language.VBNET)
		{
			return _vbKeywordsLowerCase.Contains(word.ToLower());
		}

		return TargetKeywords.Contains(word);
	}

	/// <summary>
	/// Re-evaluated on every read, so it follows changes to App.SourceLanguage. For VB it yields
	/// lowercase words.
	/// </summary>
	public static HashSet<string> SourceKeywords
	{
		get
		{
			return GetKeywords(App.SourceLanguage);
		}
	}

	/// <summary>
	/// Exposes the internal set itself, so any change made to it also changes
	/// IsVBCaseSensitiveKeyword.
	/// </summary>
	public static HashSet<string> VBCaseSensitiveKeywords
	{
		get
		{
			return _vbKeywords;
		}
	}

	/// <summary>
	/// Re-evaluated on every read. It is null when the target language has no keyword table.
	/// </summary>
	public static HashSet<string> TargetKeywords
	{
		get
		{
			return GetKeywords(App.TargetLanguage);
		}
	}

	public static List<string> SourceDirectives
	{
		get
		{
			return GetDirectives(App.SourceLanguage);
		}
	}

	public static List<string> TargetDirectives
	{
		get
		{
			return GetDirectives(App.TargetLanguage);
		}
	}

	/// <summary>
	/// Walks each '@' in the line from left to right and, for each one, either wraps the following
	/// word in brackets or just drops the '@'. It then turns doubled bracketed pairs back into one
	/// bare word followed by one bracketed word.
	/// </summary>
	public static void EscapeAtKeywords(ref string line)
	{
		int index = -1;

		// Each search starts one past the position handled last. After a removal, the character
		// that slides into that position is therefore not looked at again.
		while ((index = SupportingModules.InString(line, '@', index + 1)) > -1)
		{
			// When App.SuccessfulMessageBoxOutput is set, returns at once and leaves the rest of
			// the line untouched.
			if (App.SuccessfulMessageBoxOutput)
			{
				return;
			}

			// An '@' that is the last character has nothing after it; the scan ends and keeps that
			// '@'.
			if (index + 1 == line.Length)
			{
				return;
			}

			// Whatever WeirdTrim returns from all the text after '@' is treated as the word. Its
			// length decides how many characters are replaced below.
			string atPlusKeyword = SourceCodeModule.WeirdTrim(line.Substring(index + 1));

			// Inside text that IsInsideString reports as string content, only the VBArrayKeyword
			// word (in any case) is bracketed, and any other word just loses its '@'.
			if (SourceCodeModule.IsInsideString(line, index))
			{
				if (String.Equals(atPlusKeyword, StringConstants.VBArrayKeyword, StringComparison.OrdinalIgnoreCase))
				{
					// Trailing spaces are removed by RightTrim and then trailing dots, so text
					// such as "X.@word" compares "X" against the two enumerable names.
					string precedingText = SourceCodeModule.RightTrim(line.Substring(0, index));

					string without_At = precedingText.TrimEnd('.');

					// The bounds check guards the read of the character right after the word. When
					// that character is '(' and the word follows EnumerableFullName or
					// EnumerableName, only the '@' is dropped, which leaves a plain call instead
					// of a bracketed name.
					if (index + 1 + atPlusKeyword.Length < line.Length && line[index + 1 + atPlusKeyword.Length] == '(')
					{
						if (without_At == StringConstants.EnumerableFullName || without_At == StringConstants.EnumerableName)
						{
							line = line.Remove(index, 1);
							continue;
						}
					}

					// Replaces 1 + length characters, the '@' and the word, with "[word]"; for a
					// four-letter word, five characters become six.
					SupportingModules.ReplaceIgnoreCaseInPreserveCase(ref line, index, 1 + atPlusKeyword.Length, "[" + atPlusKeyword + "]");
				}
				else
				{
					line = line.Remove(index, 1);
				}
			}
			else if (IsSourceKeyword(atPlusKeyword))
			{
				SupportingModules.ReplaceIgnoreCaseInPreserveCase(ref line, index, 1 + atPlusKeyword.Length, "[" + atPlusKeyword + "]");
			}
			else
			{
				// Any other word just loses its prefix, so "@name" becomes "name".
				line = line.Remove(index, 1);
			}
		}

		// Once two bracketed words sit next to each other, each replacement below unbrackets the
		// first of an identical pair: "[X] [X]" becomes "X [X]" for the collection, dictionary,
		// array-as and list words. All but the collection word are lowercased with TheLower first.
		if (SupportingModules.InString(line, "] [", 0, false, true) > -1)
		{
			SupportingModules.ReplaceTheString(ref line, "[" + StringConstants.VBCollection + "] [" + StringConstants.VBCollection + "]", StringConstants.VBCollection + " [" + StringConstants.VBCollection + "]", false, false, true);
			SupportingModules.ReplaceTheString(ref line, "[" + SupportingModules.TheLower(StringConstants.VBDictionaryKeyword) + "] [" + SupportingModules.TheLower(StringConstants.VBDictionaryKeyword) + "]", SupportingModules.TheLower(StringConstants.VBDictionaryKeyword) + " [" + SupportingModules.TheLower(StringConstants.VBDictionaryKeyword) + "]", false, false, true);
			SupportingModules.ReplaceTheString(ref line, "[" + SupportingModules.TheLower(StringConstants.VBArrayAsKeyword) + "] [" + SupportingModules.TheLower(StringConstants.VBArrayAsKeyword) + "]", SupportingModules.TheLower(StringConstants.VBArrayAsKeyword) + " [" + SupportingModules.TheLower(StringConstants.VBArrayAsKeyword) + "]", false, false, true);
			SupportingModules.ReplaceTheString(ref line, "[" + SupportingModules.TheLower(StringConstants.VBListKeyword) + "] [" + SupportingModules.TheLower(StringConstants.VBListKeyword) + "]", SupportingModules.TheLower(StringConstants.VBListKeyword) + " [" + SupportingModules.TheLower(StringConstants.VBListKeyword) + "]", false, false, true);
		}
	}

	/// <summary>
	/// Removes '@' before target-language keywords and then before source-language keywords,
	/// choosing the replacement method by target language. It always finishes by passing the line
	/// to FormattingModule.FormatCSharpDeclares, even when the line had no '@'.
	/// </summary>
	public static void RemoveAtKeywordPrefixes(ref string line)
	{
		if (line.IndexOf('@') > -1)
		{
			// With a C# target this pass is skipped, and only source keywords are unprefixed
			// below.
			if (App.TargetLanguage != Language.CSharpCode)
			{
				if (App.TargetLanguage == Language.VBNET)
				{
					// For a VB target TargetKeywords is the lowercased set, so each match copies
					// the word's text from the line and writes it back without the '@', which
					// keeps its original casing. The loop variable holds target-language words
					// whatever its name says.
					foreach (string VBKeyword in TargetKeywords)
					{
						int index = -1;

						// After each replacement the keyword starts at index, so searching from
						// index + 1 moves past it and the loop cannot match it again.
						while ((index = SupportingModules.InString(line, "@" + VBKeyword, index + 1, true, false)) > -1)
						{
							string keyword = line.Substring(index + 1, VBKeyword.Length);
							SupportingModules.ReplaceIgnoreCaseInPreserveCase(ref line, index, 1 + VBKeyword.Length, keyword);
						}
					}
				}
				else
				{
					// For the remaining targets (C++ or Java) one replace call per keyword swaps
					// "@word" for the word. A target with no keyword table makes TargetKeywords
					// null, and the foreach then throws.
					foreach (string VBKeyword in TargetKeywords)
					{
						SupportingModules.ReplaceIgnoreCaseInPreserveCase(ref line, "@" + VBKeyword, VBKeyword, true, true, true);
					}
				}
			}

			// Runs only if an '@' is still left after the target pass. It applies the same two
			// methods to the source-language keywords.
			if (line.IndexOf('@') > -1)
			{
				if (App.TargetLanguage == Language.VBNET)
				{
					// Despite its name, the loop variable holds the keywords of whatever the
					// source language is; a VB source yields lowercase words here.
					foreach (string CSharpKeyword in SourceKeywords)
					{
						int index = -1;

						while ((index = SupportingModules.InString(line, "@" + CSharpKeyword, index + 1, true, false)) > -1)
						{
							string keyword = line.Substring(index + 1, CSharpKeyword.Length);
							SupportingModules.ReplaceIgnoreCaseInPreserveCase(ref line, index, 1 + CSharpKeyword.Length, keyword);
						}
					}
				}
				else
				{
					foreach (string CSharpKeyword in SourceKeywords)
					{
						SupportingModules.ReplaceIgnoreCaseInPreserveCase(ref line, "@" + CSharpKeyword, CSharpKeyword, true, true, true);
					}
				}

				// With a Java target, any doubled "@@" left over is then collapsed to a single
				// '@'.
				if (App.TargetLanguage == Language.JavaCode)
				{
					SupportingModules.ReplaceIgnoreCaseInPreserveCase(ref line, "@@", "@", true, true, true);
				}
			}
		}

		// Reached on every call, whether or not the line contained an '@'.
		FormattingModule.FormatCSharpDeclares(ref line);
	}
}
