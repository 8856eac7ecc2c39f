using System.Text;
using System.Collections.Generic;

internal static partial class ProjectConversionHelpers
{
	/// <summary>
	/// A handler right-hand side that starts with "AddressOf " or "(AddressOf " followed by this
	/// marker is always accepted as an event wire-up by
	/// TranslateHandlerOperatorAndFindEventWireups.
	/// </summary>
	public const string AnonymousMethodMarker = "AnonymousMethod";

	/// <summary>
	/// Scans the lines in order and stops at the first one that decides the answer. It returns
	/// false on a #Const, an attribute line, an access modifier, a static, readonly (but not ref
	/// readonly) or volatile field, or any other classified statement. It returns true on a
	/// code-block opener or a multi-line string piece. Empty input, or lines that decide nothing,
	/// give true.
	/// </summary>
	public static bool IsConvertibleToProperty(string Source)
	{
		List<string> lineList = new List<string>();
		lineList.AddRange(StringParser.ReadLines(Source));
		for (int index = 0; index < lineList.Count; index++)
		{
			string txt = lineList[index].TrimEnd('\r').Trim();
			// Lines of zero or one character, such as a lone "{" or "}", are skipped without
			// deciding anything.
			if (txt.Length > 1)
			{
				// Directives other than #Const, such as #region or #if, are ignored and scanning
				// goes on with the next line.
				if (txt[0] == '#')
				{
					if (StringExtensions.StartsWith(txt, "#Const"))
					{
						return false;
					}
				}
				else if (txt[0] == '[')
				{
					return false;
				}
				else if (!StringExtensions.StartsWith(txt, App.CommentMarker))
				{
					// The access-modifier test runs before the block test, so "public void M()"
					// returns false even when a block follows it.
					if (LineHasAccessModifier(txt))
					{
						return false;
					}
					else if (LineStartsCodeBlock(txt))
					{
						return true;
					}
					else
					{
						string comment;
						// The trailing comment is stripped first, so that text in it cannot change
						// the classification, for example a comment ending in a quote mark.
						StatementText.RemoveComment(ref txt, out comment, false);
						// An empty class name is passed, so LineIsMethod cannot match a
						// constructor by name here. followedByBlock picks which branch of
						// GetLineType is tried.
						CSharpStatements lineType = GetLineType(txt, LineAnalysis.LineIsFollowedByBlock(txt, lineList, index), "");
						if (lineType == CSharpStatements.FieldDeclaration)
						{
							if (StringParser.GetIndexOfWordAtLevel0(txt, AppLanguage.Static, 0, false, true) > -1)
							{
								return false;
							}
							else if (StringParser.GetIndexOfWordAtLevel0(txt, AppLanguage.ReadOnly, 0, false, true) > -1 && StringParser.GetIndexOfWordAtLevel0(txt, AppLanguage.Ref + " " + AppLanguage.ReadOnly, 0, false, true) == -1)
							{
								return false;
							}
							else if (StringParser.GetIndexOfWordAtLevel0(txt, "volatile", 0, false, true) > -1)
							{
								return false;
							}
						}
						else if (lineType == CSharpStatements.PreservedMultilineStringFieldInitializer)
						{
							return true;
						}
						else if (lineType != CSharpStatements.Other)
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}
	/// <summary>
	/// Normalizes the line, then tries a different ordered set of tests depending on whether a
	/// block follows. The first test that matches decides the kind, and Other is returned when none
	/// match. The order matters: for example, "abstract class Foo" followed by a block is a
	/// ClassHeader, because the class test comes first.
	/// </summary>
	public static CSharpStatements GetLineType(string line, bool followedByBlock, string className)
	{
		CodeText.RemoveApplicationSpecificText(ref line);
		CodeText.RemoveLeadingUnderscoresFromKeywords(ref line);
		if (followedByBlock)
		{
			if (StatementStartsClass(line))
			{
				return CSharpStatements.ClassHeader;
			}
			else if (StatementStartsStructure(line))
			{
				return CSharpStatements.StructureHeader;
			}
			else if (StatementStartsInterface(line))
			{
				return CSharpStatements.InterfaceHeader;
			}
			else if (LineIsExplicitlyImplementedEvent(line))
			{
				return CSharpStatements.ExplicitEventHeader;
			}
			else if (StatementStartsEnum(line))
			{
				return CSharpStatements.EnumHeader;
			}
			else if (StringExtensions.StartsWith(line.TrimStart((char[])null), AppLanguage.Namespace + " "))
			{
				return CSharpStatements.NamespaceStatement;
			}
			else if (LineIsMethod(line, className))
			{
				return CSharpStatements.MethodHeader;
			}
			else if (StringExtensions.EndsWith(line, "=>"))
			{
				return CSharpStatements.FieldDeclaration;
			}
		}
		else
		{
			// Without a following block, any line that holds the event keyword is a plain event
			// declaration.
			if (LineIsExplicitlyImplementedEvent(line))
			{
				return CSharpStatements.EventDeclaration;
			}
			else if (LineIsAbstractMethod(line))
			{
				return CSharpStatements.AbstractMethodHeader;
			}
			else if (LineIsPartialMethod(line))
			{
				return CSharpStatements.PartialMethodDefinition;
			}
			else if (LineIsShortHandProperty(line))
			{
				return CSharpStatements.ShortHandProperty;
			}
			else if (LineIsExternMethod(line))
			{
				return CSharpStatements.APIDeclaration;
			}
			else if (StatementStartsDelegate(line))
			{
				return CSharpStatements.DelegateDeclaration;
			}
			else if (StringExtensions.StartsWith(line.TrimStart((char[])null), "using "))
			{
				return CSharpStatements.UsingDirective;
			}
			else
			{
				// An '=' whose left side is a single qualified token is an assignment. For
				// "this.count = Next();" the left side "this.count" is one token, so the result is
				// Other. For "int count = Next();" the left side "int count" is two tokens, so
				// classification goes on.
				int equalsIndex = StringParser.GetIndexOfSymbolAtLevel0(line, '=', 0);
				if (equalsIndex > -1 && TokenParser.LastQualifiedToken(line.Substring(0, equalsIndex).Trim()) == line.Substring(0, equalsIndex).Trim())
				{
					return CSharpStatements.Other;
				}
				else
				{
					int leftParenthesisIndex = StringParser.GetIndexOfSymbolAtLevel0(line, '(', 0);
					// A type argument list the main pass already wrote "(Of T)" is part of a type
					// name, as "<T>" was, so "List(Of int) xs = ..." is still a declaration.
					while (leftParenthesisIndex > -1 && StringExtensions.StartsWith(line.Substring(leftParenthesisIndex), "(Of "))
					{
						// An unmatched "(Of" list sets the index to -1, so the line is then
						// handled as if it had no parenthesis at all.
						int typeArgumentsEnd = CSharpMethods.GetRightParenthesisOrBrace(line, leftParenthesisIndex, ParenthesisPair.Round);
						leftParenthesisIndex = typeArgumentsEnd == -1 ? -1 : StringParser.GetIndexOfSymbolAtLevel0(line, '(', typeArgumentsEnd + 1);
					}
					// With no call parenthesis, string pieces are told apart from fields. A line
					// that starts with '"', or with '+' but not "++", continues a multi-line
					// string. A line ending in '"' or '+' is a continuation when it has no '=' and
					// a field when it has one. For example, "string s = \"a\" +" is a
					// FieldDeclaration.
					if (leftParenthesisIndex == -1)
					{
						if (StringExtensions.StartsWith(line.TrimStart((char[])null), '"'))
						{
							return CSharpStatements.PreservedMultilineStringFieldInitializer;
						}
						else if (StringExtensions.StartsWith(line.TrimStart((char[])null), '+') && !StringExtensions.StartsWith(line.TrimStart((char[])null), "++"))
						{
							return CSharpStatements.PreservedMultilineStringFieldInitializer;
						}
						else if (StringExtensions.EndsWith(line.TrimEnd((char[])null), '"') || StringExtensions.EndsWith(line.TrimEnd((char[])null), '+'))
						{
							if (StringParser.GetIndexOfSymbolAtLevel0(line, '=', 0) == -1)
							{
								return CSharpStatements.PreservedMultilineStringFieldInitializer;
							}
							else
							{
								return CSharpStatements.FieldDeclaration;
							}
						}
						else if (TokenParser.LastQualifiedToken(line.TrimEnd(';', ' ')) == line.Trim().TrimEnd(';', ' '))
						{
							return CSharpStatements.Other;
						}
						else
						{
							return CSharpStatements.FieldDeclaration;
						}
					}
					else if (equalsIndex > -1 && equalsIndex < leftParenthesisIndex)
					{
						return CSharpStatements.FieldDeclaration;
					}
				}
			}
		}
		return CSharpStatements.Other;
	}
	/// <summary>
	/// Only class, struct, interface and enum headers count as type headers here. Delegate, event
	/// and namespace kinds give false.
	/// </summary>
	public static bool IsTypeHeader(CSharpStatements type)
	{
		switch (type)
		{
			case CSharpStatements.ClassHeader:
			case CSharpStatements.StructureHeader:
			case CSharpStatements.InterfaceHeader:
			case CSharpStatements.EnumHeader:
				return true;
			default:
				return false;
		}
	}
	/// <summary>
	/// Finds the class keyword, but rejects it when the nearest non-whitespace character before it
	/// is ':'. This keeps the constraint in "void M&lt;T&gt;() where T : class" from being taken as
	/// a class header.
	/// </summary>
	public static bool StatementStartsClass(string line)
	{
		int index = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Class, 0, false, true);
		if (index > -1)
		{
			if (index == 0 || StringParser.LastNonWhitespaceAtOrBefore(line, index - 1) != ':')
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Uses the same ':' test as StatementStartsClass, so "where T : struct" is not taken as a
	/// struct header.
	/// </summary>
	public static bool StatementStartsStructure(string line)
	{
		int index = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Struct, 0, false, true);
		if (index > -1)
		{
			if (index == 0 || StringParser.LastNonWhitespaceAtOrBefore(line, index - 1) != ':')
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Unlike the class and struct tests, there is no ':' check here, so any occurrence of the
	/// keyword counts.
	/// </summary>
	public static bool StatementStartsInterface(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Interface, 0, false, true) > -1)
		{
			return true;
		}
		return false;
	}
	public static bool StatementStartsEnum(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Enum, 0, false, true) > -1)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// True for any line that holds the event keyword. GetLineType maps this to ExplicitEventHeader
	/// when a block follows and to EventDeclaration when none does.
	/// </summary>
	public static bool LineIsExplicitlyImplementedEvent(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Event, 0, false, true) > -1)
		{
			return true;
		}
		return false;
	}
	public static bool StatementStartsDelegate(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Delegate, 0, false, true) > -1)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Needs the abstract keyword, and either no class keyword at all or a class keyword that is
	/// only a "where T : class" constraint. So "abstract class Shape" gives false, while "public
	/// abstract void Draw();" gives true.
	/// </summary>
	private static bool LineIsAbstractMethod(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Abstract, 0, false, true) > -1)
		{
			int classIndex = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Class, 0, false, true);
			if (classIndex == -1 || StringParser.LastNonWhitespaceAtOrBefore(line, classIndex - 1) == ':')
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Only requires the partial keyword with no class keyword. "partial void OnChanged();" gives
	/// true and "partial class Form1" gives false.
	/// </summary>
	private static bool LineIsPartialMethod(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Partial, 0, false, true) > -1 && StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Class, 0, false, true) == -1)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// The extern keyword must come before a call parenthesis. "static extern int GetTickCount();"
	/// qualifies, while a line with extern but no later '(' does not.
	/// </summary>
	private static bool LineIsExternMethod(string line)
	{
		int externIndex = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Extern, 0, false, true);
		if (externIndex > -1)
		{
			int leftParenthesisIndex = StringParser.GetIndexOfSymbolAtLevel0(line, '(', externIndex);
			if (leftParenthesisIndex > externIndex)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Used only when a block follows. With a parenthesis, an unmatched ')' gives false. When a
	/// single word comes before '(', a constructor or "~Name" matches the given class name. Without
	/// a class name, '~' gives true and a keyword opener such as "if(" gives false. Other single
	/// words also give true. With several words before '(', "else if" and a plain '=' give false,
	/// but an '=' inside an operator declaration is kept: "public static bool operator ==(A a, A
	/// b)" gives true. Without a parenthesis, a multi-word header such as a property gives true,
	/// and a single word gives false.
	/// </summary>
	public static bool LineIsMethod(string line, string className)
	{
		int leftParenthesisIndex = StringParser.GetIndexOfSymbolAtLevel0(line, '(', 0);
		if (leftParenthesisIndex > -1)
		{
			int rightParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(line, leftParenthesisIndex, ParenthesisPair.Round);
			if (rightParenthesisIndex == -1)
			{
				return false;
			}

			string beforeParenthesis = line.Substring(0, leftParenthesisIndex).Trim();
			if (beforeParenthesis.IndexOf(' ') == -1)
			{
				if (className.Length > 0)
				{
					if (beforeParenthesis == className)
					{
						return true;
					}
					else if (beforeParenthesis == "~" + className || beforeParenthesis == "~ " + className)
					{
						return true;
					}
				}
				else
				{
					if (StringExtensions.StartsWith(beforeParenthesis, '~'))
					{
						return true;
					}

					if (LineStartsCodeBlock(line))
					{
						return false;
					}
				}
				return true;
			}

			if (beforeParenthesis == AppLanguage.ElseIf)
			{
				return false;
			}
			if (beforeParenthesis.IndexOf('=') > -1 && StringExtensions.IndexOfText(beforeParenthesis, AppLanguage.Operator) == -1)
			{
				return false;
			}
			return true;
		}
		else
		{
			if (line.Trim().IndexOf(' ') == -1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	/// <summary>
	/// Looks for a second parenthesis after the first parameter list, as in "public Foo(int x) :
	/// base(x)", which gives true. If a where clause comes before that second '(', as in "void
	/// M&lt;T&gt;(T x) where T : new()", the '(' belongs to the constraint and the answer is false.
	/// A first '(' that opens "(Of" always gives false.
	/// </summary>
	public static bool HasConstructorInitializer(string line)
	{
		int leftParenthesisIndex = line.IndexOf('(');
		if (leftParenthesisIndex > -1)
		{
			if (StringExtensions.StartsWith(line.Substring(leftParenthesisIndex), "(Of "))
			{
				return false;
			}

			int rightParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(line, leftParenthesisIndex, ParenthesisPair.Round);
			if (rightParenthesisIndex > -1 && rightParenthesisIndex + 1 < line.Length)
			{
				int nextLeftParenthesisIndex = line.IndexOf('(', rightParenthesisIndex + 1);
				if (nextLeftParenthesisIndex > -1)
				{
					int whereIndex = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Where, rightParenthesisIndex + 1, false, true);
					if (whereIndex == -1 || whereIndex > nextLeftParenthesisIndex)
					{
						return true;
					}
				}
			}
		}

		return false;
	}
	/// <summary>
	/// Only a ref before the first '(' counts, so "ref int Find(int[] a)" gives true and "void
	/// M(ref int x)" gives false. With no parenthesis, as in a property or field, any ref word
	/// counts.
	/// </summary>
	public static bool DeclarationReturnsByRef(string line)
	{
		int leftParenthesisIndex = line.IndexOf('(');
		if (leftParenthesisIndex > -1)
		{
			string beforeParenthesis = line.Substring(0, leftParenthesisIndex);
			if (StringParser.GetIndexOfWordAtLevel0(beforeParenthesis, AppLanguage.Ref, 0, false, true) > -1)
			{
				return true;
			}
		}
		else
		{
			if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Ref, 0, false, true) > -1)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Removes the ref marker from a by-ref declaration or assignment and keeps the indentation.
	/// Each branch that changes the line adds the RefReturnLocalOrMethodCall message. For example,
	/// "    ref int r = ref a[0];" becomes "    int r = a[0];".
	/// </summary>
	public static void HandleRef(ref string line)
	{
		if (StringExtensions.StartsWith(line.TrimStart((char[])null), AppLanguage.Ref + " " + AppLanguage.ReadOnly))
		{
			// The leading "ref readonly " is cut off together with its trailing space, and then
			// both the spaced and unspaced "= ref" forms are reduced to "= ".
			line = StringParser.GetLeadingWhitespace(line) + line.TrimStart((char[])null).Substring((AppLanguage.Ref + " " + AppLanguage.ReadOnly + " ").Length);
			StringParser.ReplaceAtLevel0(ref line, "= ref ", "= ", false, false, true);
			StringParser.ReplaceAtLevel0(ref line, "=ref ", "= ", false, false, true);
			ProductionContext.AddMessage(ConversionMessageIDs.RefReturnLocalOrMethodCall);
			return;
		}
		else if (StringExtensions.StartsWith(line.TrimStart((char[])null), AppLanguage.Ref + " "))
		{
			line = StringParser.GetLeadingWhitespace(line) + line.TrimStart((char[])null).Substring((AppLanguage.Ref + " ").Length);
			StringParser.ReplaceAtLevel0(ref line, "= ref ", "= ", false, false, true);
			StringParser.ReplaceAtLevel0(ref line, "=ref ", "= ", false, false, true);
			ProductionContext.AddMessage(ConversionMessageIDs.RefReturnLocalOrMethodCall);
		}
		else
		{
			// When the line does not start with ref, only a "= ref " assignment is rewritten, as
			// in "r = ref b;" becoming "r = b;".
			int index = StringParser.GetIndexOfSymbolAtLevel0(line, "= " + AppLanguage.Ref + " ", 0, false, true);
			if (index > -1)
			{
				StringParser.ReplaceRange(ref line, index, ("= " + AppLanguage.Ref + " ").Length, "= ");
				ProductionContext.AddMessage(ConversionMessageIDs.RefReturnLocalOrMethodCall);
			}
		}
	}
	/// <summary>
	/// Does not change the line. A throw keyword with non-whitespace text before it, as in "var x =
	/// y ?? throw new E();", is a throw expression and adds the ThrowExpression message. A
	/// statement that starts with throw adds nothing.
	/// </summary>
	public static void TranslateThrow(string line)
	{
		int index = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Throw, 0, false, true);
		if (index > -1 && line.Substring(0, index).Trim().Length > 0)
		{
			ProductionContext.AddMessage(ConversionMessageIDs.ThrowExpression);
		}
	}
	/// <summary>
	/// Accepts either the This or the Me indexer spelling, so the test works whether or not the
	/// line has already been translated.
	/// </summary>
	public static bool StatementHasIndexer(string line)
	{
		bool hasIndexer = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.This + "[", 0, false, true) > -1;
		if (!hasIndexer)
		{
			hasIndexer = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Me + "[", 0, false, true) > -1;
		}
		return hasIndexer;
	}
	/// <summary>
	/// Decides whether a declaration returns a value. A line with void is false at once. Otherwise
	/// the text before the method name, after every occurrence of the access modifier is removed,
	/// is taken as the return type. It must be non-empty and not "~", so "public int Count(string
	/// s)" gives true and a destructor gives false. A line without a name or a '(' gives false.
	/// </summary>
	public static bool DeclarationIsFunction(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Void, 0, false, true) > -1)
		{
			return false;
		}
		CodeText.RemoveApplicationSpecificText(ref line);
		string funcName = GetMethodName(line);
		if (funcName.Length == 0)
		{
			return false;
		}
		string accessModifier = GetContainingAccessModifier(line);
		if (accessModifier.Length > 0)
		{
			line = line.Replace(accessModifier, "");
		}
		int leftParenthesisIndex = line.IndexOf('(');
		if (leftParenthesisIndex == -1)
		{
			return false;
		}
		int funcNameIndex = StringExtensions.IndexOfWord(line, funcName, leftParenthesisIndex);
		if (funcNameIndex == 0)
		{
			return false;
		}
		string typeDeclaration = line.Substring(0, funcNameIndex).Trim();
		if (typeDeclaration.Length > 0 && typeDeclaration != "~")
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Spaces are removed so that layout does not matter. "public int X { get; set; }" becomes
	/// "publicintX{get;set;}", which ends in "set;}" and so matches. An initializer form such as "{
	/// get; } = 5;" matches through "get;}=". Abstract lines and lines without ';' are rejected
	/// first.
	/// </summary>
	internal static bool LineIsShortHandProperty(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Abstract, 0, false, true) == -1 && line.IndexOf(';') > -1)
		{
			string lineNoSpaces = StringExtensions.RemoveSpaces(line);
			if (StringExtensions.EndsWith(lineNoSpaces, AppLanguage.Get + ";}") || StringExtensions.EndsWith(lineNoSpaces, AppLanguage.Set + ";}"))
			{
				return true;
			}
			else if (StringExtensions.IndexOfText(lineNoSpaces, AppLanguage.Get + ";}=") > -1 || StringExtensions.IndexOfText(lineNoSpaces, AppLanguage.Set + ";}=") > -1)
			{
				return true;
			}
		}
		return false;
	}
	public static bool StatementIsOperatorDeclaration(string line)
	{
		return StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Operator, 0, false, true) > -1;
	}
	/// <summary>
	/// The order matters. The two-word forms "protected internal" and "private protected" are
	/// tested before plain protected, internal and private, so "protected internal void M()"
	/// returns the pair and not "protected". Public is tested first. An empty string means no
	/// modifier was found.
	/// </summary>
	public static string GetContainingAccessModifier(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.PublicModifier, 0, false, true) > -1)
		{
			return AppLanguage.PublicModifier;
		}
		else if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.ProtectedModifier + " " + AppLanguage.InternalModifier, 0, false, true) > -1)
		{
			return AppLanguage.ProtectedModifier + " " + AppLanguage.InternalModifier;
		}
		else if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.PrivateModifier + " " + AppLanguage.ProtectedModifier, 0, false, true) > -1)
		{
			return AppLanguage.PrivateModifier + " " + AppLanguage.ProtectedModifier;
		}
		else if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.ProtectedModifier, 0, false, true) > -1)
		{
			return AppLanguage.ProtectedModifier;
		}
		else if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.InternalModifier, 0, false, true) > -1)
		{
			return AppLanguage.InternalModifier;
		}
		else if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.PrivateModifier, 0, false, true) > -1)
		{
			return AppLanguage.PrivateModifier;
		}
		return "";
	}
	public static bool LineHasAccessModifier(string line)
	{
		return StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.PublicModifier, 0, false, true) > -1 || StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.ProtectedModifier, 0, false, true) > -1 || StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.InternalModifier, 0, false, true) > -1 || StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.PrivateModifier, 0, false, true) > -1;
	}
	/// <summary>
	/// A member with no access modifier is grouped with the private ones.
	/// </summary>
	public static bool AccessModifierIsPrivateOrMissing(string line)
	{
		string accessModifier = GetContainingAccessModifier(line);
		if (accessModifier.Length == 0)
		{
			return true;
		}
		else if (accessModifier == AppLanguage.PrivateModifier)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Walks the top-level colons from left to right and stops at the first one that starts an
	/// inheritance list. A colon is skipped when the token before it is qualified (contains '.') or
	/// when the word before that token is where. For "class Foo&lt;T&gt; where T : class" the only
	/// colon follows "where T", so the result is -1. The result is -1 when no colon qualifies.
	/// </summary>
	public static int GetIndexOfInheritanceColon(string line)
	{
		int result = -1;
		while ((result = StringParser.GetIndexOfSymbolAtLevel0(line, ':', result + 1)) > -1)
		{
			string before = TokenParser.LastQualifiedToken(line.Substring(0, result));
			if (before.IndexOf('.') == -1 && TokenParser.LastToken(line.Substring(0, result - before.Length - 1)) != AppLanguage.Where)
			{
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// For "private int count = 0;" the last token before '=' is "count". Without '=', the trailing
	/// ';' is trimmed, so "event EventHandler Changed;" gives "Changed".
	/// </summary>
	public static string GetDeclaredName(string line)
	{
		int equalsIndex = StringParser.GetIndexOfSymbolAtLevel0(line, '=', 0);
		if (equalsIndex > -1)
		{
			return TokenParser.LastToken(line.Substring(0, equalsIndex));
		}
		string lineWithoutSemiColon = line;
		lineWithoutSemiColon = lineWithoutSemiColon.TrimEnd(';');
		return TokenParser.LastToken(lineWithoutSemiColon);
	}
	/// <summary>
	/// Takes the first token after the class keyword and its following space. Returns "" when the
	/// keyword is missing. GetStructName and the first GetInterfaceName work the same way with
	/// their own keywords.
	/// </summary>
	public static string GetClassName(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Class + " ", 0, false, true) > -1)
		{
			int index = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Class + " ", 0, false, true) + AppLanguage.Class.Length + 1;
			return TokenParser.FirstToken(line.Substring(index));
		}
		return "";
	}
	public static string GetStructName(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Struct + " ", 0, false, true) > -1)
		{
			int index = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Struct + " ", 0, false, true) + AppLanguage.Struct.Length + 1;
			return TokenParser.FirstToken(line.Substring(index));
		}
		return "";
	}
	public static string GetInterfaceName(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Interface + " ", 0, false, true) > -1)
		{
			int index = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Interface + " ", 0, false, true) + AppLanguage.Interface.Length + 1;
			return TokenParser.FirstToken(line.Substring(index));
		}
		return "";
	}
	/// <summary>
	/// isGeneric is true when the first non-whitespace character after the name is '&lt;'.
	/// </summary>
	public static string GetInterfaceName(string line, out bool isGeneric)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Interface + " ", 0, false, true) > -1)
		{
			int index = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Interface + " ", 0, false, true) + AppLanguage.Interface.Length + 1;
			string interfaceName = TokenParser.FirstToken(line.Substring(index));
			isGeneric = StringParser.FirstNonWhitespaceAtOrAfter(line, index + interfaceName.Length) == '<';
			return interfaceName;
		}
		isGeneric = false;
		return "";
	}
	/// <summary>
	/// Appends, and does not clear, one entry per top-level comma in the '&lt;...&gt;' list, each
	/// trimmed. For "&lt;K, V&gt;" the list gains "K" and "V". Variance words such as "out T" stay
	/// inside their entry.
	/// </summary>
	public static string GetInterfaceName(string line, out bool isGeneric, List<string> typeParameters)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Interface + " ", 0, false, true) > -1)
		{
			int index = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Interface + " ", 0, false, true) + AppLanguage.Interface.Length + 1;
			string interfaceName = TokenParser.FirstToken(line.Substring(index));
			if (StringParser.FirstNonWhitespaceAtOrAfter(line, index + interfaceName.Length) == '<')
			{
				isGeneric = true;
				int leftPointyIndex = line.IndexOf('<', index + interfaceName.Length);
				string typeParameterList = CSharpMethods.GetTextInParenthesisOrBrace(line, leftPointyIndex, ParenthesisPair.Angle).Trim();
				if (typeParameterList.Length > 0)
				{
					string[] typeParameterArray = StringParser.SplitAtLevel0(typeParameterList, ',');
					for (int typeParameterIndex = 0; typeParameterIndex < typeParameterArray.Length; typeParameterIndex++)
					{
						typeParameters.Add(typeParameterArray[typeParameterIndex].Trim());
					}
				}
			}
			else
			{
				isGeneric = false;
			}
			return interfaceName;
		}
		isGeneric = false;
		return "";
	}
	/// <summary>
	/// Returns the last token before the first top-level colon, or the last token of the whole line
	/// when there is no colon.
	/// </summary>
	public static string GetNameBeforeColon(string line)
	{
		int colonIndex = StringParser.GetIndexOfSymbolAtLevel0(line, ':', 0);
		if (colonIndex > -1)
		{
			return TokenParser.LastToken(line.Substring(0, colonIndex));
		}
		return TokenParser.LastToken(line);
	}
	/// <summary>
	/// Starts from the last ')' and its matching '('. A type argument list just before the '(' is
	/// skipped, so for "x = a.b.Run&lt;int&gt;(y)" the qualified token before "&lt;int&gt;" is
	/// returned. Returns "" when the line has no ')'.
	/// </summary>
	public static string GetQualifiedMethodName(string line)
	{
		int index = line.LastIndexOf(')');
		if (index == -1)
		{
			return "";
		}
		int funcNameIndex = CSharpMethods.GetMatchingLeftParenthesisOrBrace(line, index, ParenthesisPair.Round);
		if (StringParser.LastNonWhitespaceAtOrBefore(line, funcNameIndex - 1) == '>')
		{
			int typeArgListRightPointy = line.LastIndexOf('>', funcNameIndex - 1);
			int typeArgListLeftPointy = CSharpMethods.GetMatchingLeftParenthesisOrBrace(line, typeArgListRightPointy, ParenthesisPair.Angle);
			return TokenParser.LastQualifiedToken(line.Substring(0, typeArgListLeftPointy));
		}
		return TokenParser.LastQualifiedToken(line.Substring(0, funcNameIndex));
	}
	/// <summary>
	/// Uses the same position logic as GetQualifiedMethodName, but returns the angle-bracket list
	/// itself, brackets included, for example "&lt;int&gt;". Returns "" when the call has no such
	/// list.
	/// </summary>
	public static string GetTypeArgListOfMethod(string line)
	{
		int rightParenthesis = line.LastIndexOf(')');
		if (rightParenthesis == -1)
		{
			return "";
		}
		int funcNameIndex = CSharpMethods.GetMatchingLeftParenthesisOrBrace(line, rightParenthesis, ParenthesisPair.Round);
		if (StringParser.LastNonWhitespaceAtOrBefore(line, funcNameIndex - 1) == '>')
		{
			int typeArgListRightPointy = line.LastIndexOf('>', funcNameIndex - 1);
			int typeArgListLeftPointy = CSharpMethods.GetMatchingLeftParenthesisOrBrace(line, typeArgListRightPointy, ParenthesisPair.Angle);
			string typeArgList = line.Substring(typeArgListLeftPointy, 1 + typeArgListRightPointy - typeArgListLeftPointy);
			return typeArgList;
		}
		return "";
	}
	/// <summary>
	/// True when the line opens a statement block. The text before the first '(' must be exactly
	/// one of the listed keywords; "else if" must have a single space. Otherwise the trimmed line
	/// is tested for a leading get, set, do, else, try, catch, finally, add or remove, or for
	/// checked, unchecked or unsafe on its own. Lines shorter than two characters give false before
	/// those tests.
	/// </summary>
	public static bool LineStartsCodeBlock(string line)
	{
		int parenthesisIndex = line.IndexOf('(');
		if (parenthesisIndex > -1)
		{
			string statementCommand = line.Substring(0, parenthesisIndex).Trim();

			switch (statementCommand)
			{
				case "if":
				case "else if":
				case "for":
				case "foreach":
				case "while":
				case "switch":
				case "catch":
				case "using":
				case "lock":
				case "fixed":
					return true;
			}
		}

		string trimLine = line.Trim();
		if (trimLine.Length < 2)
		{
			return false;
		}

		// An accessor opens a block unless it is the short form: "get { return x; }" gives true
		// and "get;" gives false. Set follows the same rule.
		if (StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Get, false, true))
		{
			return !StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Get + ";", false, true);
		}
		else if (StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Set, false, true))
		{
			return !StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Set + ";", false, true);
		}
		else if (StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Do, false, true) || StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Else, false, true) || StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Try, false, true) || StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Catch, false, true) || StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Finally, false, true) || trimLine == "checked" || trimLine == "unchecked" || trimLine == "unsafe" || StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Add, false, true) || StringParser.BeginsNotInEscapedString(trimLine, AppLanguage.Remove, false, true))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Decides whether a "+=" or "-=" line wires an event handler, and returns true when it does.
	/// Any category other than AddHandlerStatement is treated as removal. One branch handles "op
	/// new Type(handler)" in four spacing forms; the other handles a plain right-hand side. When a
	/// StringBuilder is given, an unconfirmed match may add a message and a commented suggestion to
	/// it while still returning false.
	/// </summary>
	public static bool TranslateHandlerOperatorAndFindEventWireups(string line, TokenCategories handlerStatement, bool acceptSimpleHandlers, StringBuilder eventWireUpStatementsSB = null)
	{
		string op;
		if (handlerStatement == TokenCategories.AddHandlerStatement)
		{
			op = "+=";
		}
		else
		{
			op = "-=";
		}

		string method;
		if (handlerStatement == TokenCategories.AddHandlerStatement)
		{
			method = AppLanguage.AddHandlerString;
		}
		else
		{
			method = AppLanguage.RemoveHandlerString;
		}

		if (StringParser.GetIndexOfSymbolAtLevel0(line, op, 0, false, true) == -1)
		{
			return false;
		}
		int addHandlerIndex = StringParser.GetIndexOfSymbolAtLevel0(line, op + " " + AppLanguage.NewOperator, 0, false, true);
		if (addHandlerIndex == -1)
		{
			addHandlerIndex = StringParser.GetIndexOfSymbolAtLevel0(line, op + AppLanguage.NewOperator, 0, false, true);
		}
		if (addHandlerIndex == -1)
		{
			addHandlerIndex = StringParser.GetIndexOfSymbolAtLevel0(line, op + " (" + AppLanguage.NewOperator, 0, false, true);
		}
		if (addHandlerIndex == -1)
		{
			addHandlerIndex = StringParser.GetIndexOfSymbolAtLevel0(line, op + "(" + AppLanguage.NewOperator, 0, false, true);
		}
		if (addHandlerIndex > -1)
		{
			// Finds the new keyword after the operator and the first '(' after it. A leading "(Of
			// ...)" list is counted for its type arguments and skipped to reach the real argument
			// list; if that list is unmatched, the result is false.
			int newIndex = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.NewOperator, addHandlerIndex, false, true);
			int firstParenthesisIndex = line.IndexOf('(', newIndex);
			if (firstParenthesisIndex > -1)
			{
				int typeArgCount = 0;

				if (StringExtensions.StartsWith(line.Substring(firstParenthesisIndex), "(Of "))
				{
					int genericArgsRightParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(line, firstParenthesisIndex, ParenthesisPair.Round);
					if (genericArgsRightParenthesisIndex > -1)
					{
						string typeArgList = line.Substring(firstParenthesisIndex, 1 + genericArgsRightParenthesisIndex - firstParenthesisIndex);
						typeArgCount = CodeText.TypeParameterCount(typeArgList);
						firstParenthesisIndex = line.IndexOf('(', genericArgsRightParenthesisIndex + 1);
					}
					else
					{
						return false;
					}
				}

				int rightParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(line, firstParenthesisIndex, ParenthesisPair.Round);
				if (rightParenthesisIndex == -1)
				{
					// An unmatched argument parenthesis gives true here, not false.
					return true;
				}
				string methodName = CSharpMethods.GetTextInParenthesisOrBrace(line, firstParenthesisIndex, rightParenthesisIndex).Trim();
				if (methodName.Length > 0)
				{
					string eventName = line.Substring(0, addHandlerIndex).Trim();
					string eventType;
					string eventTypeArgList;
					string eventTypeRest;
					// When the left side's type is known to be a delegate, the line combines
					// delegates and is not an event wire-up, so the answer is false.
					if (TypeNames.TryGetVariableType(eventName, true, out eventType, out eventTypeArgList, out eventTypeRest) && Delegates.IsDelegateType(eventType, CodeText.TypeParameterCount(eventTypeArgList)))
					{
						return false;
					}
					// With acceptSimpleHandlers, a single constructor argument such as "new
					// EventHandler(OnClick)" is enough. Several top-level arguments go on to the
					// type and name checks.
					if (acceptSimpleHandlers && StringParser.SplitAtLevel0(methodName, ',').Length == 1)
					{
						return true;
					}

					int afterNewIndex = newIndex + AppLanguage.New.Length;
					string declType = TokenParser.FirstQualifiedToken(line.Substring(afterNewIndex));
					string extraTypeArgList = "";
					int declTypeIndex = StringExtensions.IndexOfText(line, declType, afterNewIndex);
					int declTypeEnd = declTypeIndex + declType.Length;
					// A '<...>' list after the created type replaces any type-argument count taken
					// from an "(Of" list. An unmatched '<' gives false.
					if (StringParser.FirstNonWhitespaceAtOrAfter(line, declTypeEnd) == '<')
					{
						int extraTypeArgListLeftPointy = line.IndexOf('<', declTypeEnd);
						int extraTypeArgListRightPointy = CSharpMethods.GetRightPointyBracket(line, extraTypeArgListLeftPointy);
						if (extraTypeArgListRightPointy > -1)
						{
							extraTypeArgList = line.Substring(extraTypeArgListLeftPointy, 1 + extraTypeArgListRightPointy - extraTypeArgListLeftPointy);
							typeArgCount = CodeText.TypeParameterCount(extraTypeArgList);
						}
						else
						{
							return false;
						}
					}

					// A known delegate type, a type name ending in "EventHandler", or a known
					// method name as the argument confirms the wire-up.
					if (Delegates.IsDelegateType(declType, typeArgCount) ||
						StringExtensions.EndsWith(declType, "EventHandler"))
					{
						return true;
					}
					else if (CodeModel.IsMethodName(methodName))
					{
						return true;
					}
					else
					{
						// Naming fallback based on the last token of the event name. A handler
						// ending with that token matches. For an event ending in "ed", the name
						// minus two or one letters is also tried: for "Loaded", "Load" matches
						// "HandleLoad"; for "Closed", "Close" matches "OnClose".
						string eventTypeLeadingWord = TokenParser.LastToken(eventName);
						if (StringExtensions.EndsWith(methodName, eventTypeLeadingWord))
						{
							return true;
						}
						else if (StringExtensions.EndsWith(eventTypeLeadingWord, "ed") && eventTypeLeadingWord.Length > 2 && (StringExtensions.EndsWith(methodName, eventTypeLeadingWord.Substring(0, eventTypeLeadingWord.Length - 2)) || StringExtensions.EndsWith(methodName, eventTypeLeadingWord.Substring(0, eventTypeLeadingWord.Length - 1))))
						{
							return true;
						}
					}
				}
			}
		}
		else
		{
			// Plain operator branch. There must be text after the operator. Any '=' earlier than
			// the operator's own '=' at addHandlerIndex + 1 means this is not a handler statement.
			addHandlerIndex = StringParser.GetIndexOfSymbolAtLevel0(line, op, 0, false, true);
			if (addHandlerIndex > -1 && addHandlerIndex + op.Length < line.Length)
			{
				if (line.IndexOf('=') < addHandlerIndex + 1)
				{
					return false;
				}
				string methodName = line.Substring(addHandlerIndex + op.Length).Trim();
				// A single token on the right, with acceptSimpleHandlers, or an
				// AnonymousMethodMarker method group, is accepted at once.
				if (acceptSimpleHandlers && TokenParser.IsSingleToken(methodName))
				{
					return true;
				}

				if (StringExtensions.StartsWith(methodName, "AddressOf " + AnonymousMethodMarker) || StringExtensions.StartsWith(methodName, "(AddressOf " + AnonymousMethodMarker))
				{
					return true;
				}

				string methodNameType = line.Substring(0, addHandlerIndex).Trim();

				string existingMethodNameType;
				string methodNameTypeArgList;
				string methodNameTypeRest;
				if (TypeNames.TryGetVariableType(methodNameType, true, out existingMethodNameType, out methodNameTypeArgList, out methodNameTypeRest) && Delegates.IsDelegateType(existingMethodNameType, CodeText.TypeParameterCount(methodNameTypeArgList)))
				{
					return false;
				}

				// A lambda on the right, or a parenthesized prefix such as a cast followed by a
				// lambda, is treated as a handler.
				if (Delegates.IsLambda(methodName))
				{
					return true;
				}

				if (StringExtensions.StartsWith(methodName, '('))
				{
					int closingParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(methodName, 0, ParenthesisPair.Round);
					if (closingParenthesisIndex > -1 && closingParenthesisIndex + 1 < methodName.Length)
					{
						string afterParenthesis = methodName.Substring(closingParenthesisIndex + 1).TrimStart((char[])null);
						if (Delegates.IsLambda(afterParenthesis))
						{
							return true;
						}
					}
				}

				// The rest applies only when the right side is a bare qualified name once trailing
				// ';', spaces and ')' are trimmed. A known method that is not also a variable
				// confirms the wire-up.
				string shortMethodName = TokenParser.FirstQualifiedToken(methodName);
				if (shortMethodName.Length > 0)
				{
					if (shortMethodName == methodName.TrimEnd(';', ' ', ')'))
					{
						if (CodeModel.IsMethodName(shortMethodName) && !CodeModel.IsVariableName(shortMethodName))
						{
							return true;
						}
						else if (eventWireUpStatementsSB != null && ProductionContext.IsMessageApplicable(ConversionMessageIDs.PossibleButUnconfirmedEventWireup) && !CodeModel.IsKeyword(shortMethodName))
						{
							string methodNameTypeTrimmed = line.Substring(0, addHandlerIndex).Trim();
							bool eventInMethodName = StringExtensions.EndsWith(methodNameTypeTrimmed, "Event");
							bool eventHandlerInMethodName = !eventInMethodName && StringExtensions.EndsWith(shortMethodName, "EventHandler");
							// Name heuristics: the left side ends with "Event", or the handler
							// ends with "EventHandler", or the handler contains a left side that
							// starts with "On". Separately from the other terms, a left side
							// containing ".On" always qualifies because of where the || falls.
							bool onInMethodNameType = !eventInMethodName && !eventHandlerInMethodName && shortMethodName.Contains(methodNameTypeTrimmed) && StringExtensions.StartsWith(methodNameTypeTrimmed, "On") || methodNameTypeTrimmed.Contains(".On");
							if (eventInMethodName || eventHandlerInMethodName || onInMethodNameType)
							{
								ProductionContext.AddMessage(eventWireUpStatementsSB, ConversionMessageIDs.PossibleButUnconfirmedEventWireup);
								string lhsString;
								string rhsString;
								bool foundTokens;
								int indexOfOperator;
								int operatorLength;
								Delegates.BinaryDelegateComponents(line, TokenCategories.AddHandlerStatement, out lhsString, out rhsString, out foundTokens, out indexOfOperator, out operatorLength);
								if (foundTokens)
								{
									// Appends a commented-out AddHandler or RemoveHandler line
									// with the same indentation. When BinaryDelegateComponents
									// reports no tokens, AddressOf is written before the right
									// side.
									eventWireUpStatementsSB.Append(StringParser.LineBreak + StringParser.GetLeadingWhitespace(line) + App.CommentMarker + method + " " + lhsString + ", " + rhsString);
								}
								else
								{
									eventWireUpStatementsSB.Append(StringParser.LineBreak + StringParser.GetLeadingWhitespace(line) + App.CommentMarker + method + " " + lhsString + ", " + AppLanguage.AddressOf + " " + rhsString);
								}
							}
						}
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Finds the '(' that opens the declaration's own parameter list, or -1 if there is none, if it
	/// is unmatched, or if cancellation is requested. In a short-hand property, anything from '='
	/// on is cut off first, so parentheses in the initializer are ignored. "(Of ...)" lists are
	/// stepped over. A list followed by another '(' is passed over unless a where clause follows
	/// it: for "public T Get&lt;T&gt;(int n) where T : new()" the "(int n)" list is kept.
	/// </summary>
	public static int GetIndexOfParameterList(string line)
	{
		if (LineIsShortHandProperty(line))
		{
			int equalsIndex = line.IndexOf('=');
			if (equalsIndex > -1)
			{
				line = line.Substring(0, equalsIndex).TrimEnd((char[])null);
			}
		}

		int leftParenthesisIndex = -1;
		while ((leftParenthesisIndex = StringParser.GetIndexOfSymbolAtLevel0(line, '(', leftParenthesisIndex + 1)) > -1)
		{
			if (App.CancellationRequested)
			{
				return -1;
			}
			if (StringExtensions.StartsWith(line.Substring(leftParenthesisIndex), "(Of "))
			{
				int rightParenthesisOfGenericArguments = CSharpMethods.GetRightParenthesisOrBrace(line, leftParenthesisIndex, ParenthesisPair.Round);
				// If the "(Of" list is unmatched, no parameter list can be found and -1 is returned.
				if (rightParenthesisOfGenericArguments == -1)
				{
					return -1;
				}
				leftParenthesisIndex = rightParenthesisOfGenericArguments;
				continue;
			}
			int rightParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(line, leftParenthesisIndex, ParenthesisPair.Round);
			if (rightParenthesisIndex == -1)
			{
				return -1;
			}
			if (rightParenthesisIndex < line.Length - 1)
			{
				int nextLeftParenthesisIndex = line.IndexOf('(', rightParenthesisIndex + 1);
				if (nextLeftParenthesisIndex > -1 && StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Where, rightParenthesisIndex + 1, false, true) == -1)
				{
					// Continuing from the ')' makes the next search start after this list.
					leftParenthesisIndex = rightParenthesisIndex;
					continue;
				}
			}
			// A '(' that sits inside a curly-brace scope, such as an accessor body on the same
			// line, is not accepted, and the search goes on.
			if (!CSharpMethods.IsInsideScope(line, leftParenthesisIndex, ParenthesisPair.Curly))
			{
				break;
			}
		}

		return leftParenthesisIndex;
	}
	/// <summary>
	/// Returns the trimmed text between the parameter parentheses found by GetIndexOfParameterList,
	/// or "" when there is no list or it is unmatched.
	/// </summary>
	public static string GetParameterList(string line)
	{
		int leftParenthesisIndex = GetIndexOfParameterList(line);
		if (leftParenthesisIndex > -1)
		{
			int rightParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(line, leftParenthesisIndex, ParenthesisPair.Round);
			if (rightParenthesisIndex > -1)
			{
				return CSharpMethods.GetTextInParenthesisOrBrace(line, leftParenthesisIndex, rightParenthesisIndex).Trim();
			}
		}
		return "";
	}
	/// <summary>
	/// Counts parameters and those without a default value. For "(int a, int b = 2)" the counts are
	/// 2 and 1, and "()" gives 0 and 0. Indexers are read from the text after "Me" inside square
	/// brackets. Other lines use the first '(' in the line, not GetIndexOfParameterList.
	/// "__arglist" counts as one required parameter.
	/// </summary>
	public static void CountParameters(string line, bool isIndexer, out int parameterCount, out int requiredParameterCount)
	{
		parameterCount = 0;
		requiredParameterCount = 0;
		string parameters = "";
		if (isIndexer)
		{
			int indexerIndex = StringExtensions.IndexOfText(line, "Me[");
			if (indexerIndex > -1)
			{
				int leftBracketIndex = indexerIndex + "Me".Length;
				if (leftBracketIndex > -1)
				{
					parameters = CSharpMethods.GetTextInParenthesisOrBrace(line, leftBracketIndex, ParenthesisPair.Square).Trim();
				}
			}
		}
		else
		{
			int leftParenthesisIndex = line.IndexOf('(');
			if (leftParenthesisIndex > -1)
			{
				parameters = CSharpMethods.GetTextInParenthesisOrBrace(line, leftParenthesisIndex, ParenthesisPair.Round).Trim();
			}
		}
		if (parameters.Length > 0)
		{
			if (parameters == "__arglist")
			{
				parameterCount = 1;
				requiredParameterCount = 1;
				return;
			}
			// Parameters are split at top-level commas, so a single parameter gives one element.
			if (parameters.Length > 0)
			{
				string[] parameterArray = StringParser.SplitAtLevel0(parameters, ',');
				parameterCount = parameterArray.Length;
				for (int index = 0; index < parameterArray.Length; index++)
				{
					// A leading attribute is removed before the '=' test, so "[Foo(Bar = 1)] int
					// x" is still counted as required.
					if (StringExtensions.StartsWith(parameterArray[index].TrimStart((char[])null), '['))
					{
						AttributeText.RemoveAttribute(ref parameterArray[index]);
					}
					if (parameterArray[index].IndexOf('=') == -1)
					{
						requiredParameterCount = requiredParameterCount + 1;
					}
				}
			}
		}
	}
	/// <summary>
	/// Both searches begin on the line after startIndex; how far they run is up to
	/// LineAnalysis.FindWordInFollowingLines. Each index is set by that call, whether or not the
	/// accessor was found.
	/// </summary>
	public static void FindAccessors(List<string> lines, int startIndex, out bool hasGetter, out bool hasSetter, out int getterLineIndex, out int setterLineIndex)
	{
		if (LineAnalysis.FindWordInFollowingLines(lines, AppLanguage.Get, startIndex + 1, false, false, out getterLineIndex, "", false))
		{
			hasGetter = true;
		}
		else
		{
			hasGetter = false;
		}
		if (LineAnalysis.FindWordInFollowingLines(lines, AppLanguage.Set, startIndex + 1, false, false, out setterLineIndex, "", false))
		{
			hasSetter = true;
		}
		else
		{
			hasSetter = false;
		}
	}
	/// <summary>
	/// Does nothing unless the CheckLambdaExpressions option is on. Any top-level "=&gt;" then adds
	/// the message and gives true.
	/// </summary>
	public static bool CheckForLambdaExpression(string line)
	{
		if (!ConversionOptions.CheckLambdaExpressions)
		{
			return false;
		}
		if (StringParser.GetIndexOfSymbolAtLevel0(line, "=>", 0, false, true) > -1)
		{
			ProductionContext.AddMessage(ConversionMessageIDs.LambdaExpressionsNotConvertedIfLocalsReferenced);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns "" for void methods, destructors, constructors and on cancellation. Leading
	/// modifiers are skipped repeatedly; each one found moves past its length plus one separator.
	/// Then the first qualified token is taken, with any '&lt;...&gt;' list, VB-style "(Of ...)"
	/// list or '[...]' suffix added, and attributes are removed. For example, "public static
	/// List&lt;int&gt;[] Get()" gives "List&lt;int&gt;[]". An unmatched bracket returns the part
	/// built so far.
	/// </summary>
	public static string GetReturnType(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Void, 0, false, true) > -1)
		{
			return "";
		}
		bool matched = true;
		string[] keywords = new string[] { AppLanguage.PublicModifier, AppLanguage.PrivateModifier, AppLanguage.InternalModifier, AppLanguage.ProtectedModifier, AppLanguage.Static, AppLanguage.Virtual, AppLanguage.Override, AppLanguage.Abstract, AppLanguage.Sealed, "async", AppLanguage.Unsafe };
		int prefixChars = StringParser.GetLeadingWhitespace(line).Length;
		while (matched)
		{
			if (App.CancellationRequested)
			{
				return "";
			}
			// Each pass tries every keyword and loops again while any of them matched, so
			// modifiers are skipped in any order, as in "static public".
			matched = false;
			for (int index = 0; index < keywords.Length; index++)
			{
				if (StringExtensions.StartsWith(line.Substring(prefixChars), keywords[index]))
				{
					prefixChars = prefixChars + keywords[index].Length + 1;
					matched = true;
				}
			}
			if (!matched)
			{
				break;
			}
		}
		if (StringParser.FirstNonWhitespaceAtOrAfter(line, prefixChars) == '~')
		{
			return "";
		}
		string txt = TokenParser.FirstQualifiedToken(line.Substring(prefixChars));
		int startIndex = StringExtensions.IndexOfText(line, txt, prefixChars);
		int endIndex = startIndex + txt.Length;
		if (StringParser.FirstNonWhitespaceAtOrAfter(line, endIndex) == '<')
		{
			int leftPointyBracketIndex = line.IndexOf('<', startIndex);
			int rightPointyBracketIndex = CSharpMethods.GetRightPointyBracket(line, leftPointyBracketIndex);
			if (rightPointyBracketIndex > -1)
			{
				endIndex = rightPointyBracketIndex + 1;
			}
			else
			{
				return line.Substring(startIndex, endIndex - startIndex).Trim();
			}
		}

		if (App.ConversionType == ConversionTypes.CSharpToVB && StringExtensions.StartsWith(line.Substring(endIndex).TrimStart((char[])null), "(Of "))
		{
			int typeArgListIndex = StringExtensions.IndexOfText(line, "(Of ", endIndex);
			int typeArgListRightParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(line, typeArgListIndex, ParenthesisPair.Round);
			if (typeArgListRightParenthesisIndex > -1)
			{
				endIndex = typeArgListRightParenthesisIndex + 1;
			}
			else
			{
				return line.Substring(startIndex, endIndex - startIndex).Trim();
			}
		}
		else if (StringParser.FirstNonWhitespaceAtOrAfter(line, endIndex) == '(')
		{
			return "";
		}

		if (StringExtensions.StartsWith(line.Substring(endIndex).TrimStart((char[])null), '['))
		{
			int leftBracket = line.IndexOf('[', endIndex);
			int rightBracketIndex = CSharpMethods.GetRightParenthesisOrBraceAtLevel0(line, leftBracket, ParenthesisPair.Square);
			if (rightBracketIndex > -1)
			{
				endIndex = rightBracketIndex + 1;
			}
			else
			{
				return line.Substring(startIndex, endIndex - startIndex).Trim();
			}
		}
		string returnType = line.Substring(startIndex, endIndex - startIndex).Trim();
		returnType = CodeText.RemoveAttributes(returnType);
		return returnType;
	}
	/// <summary>
	/// Without "get;" the property is write-only and the method returns at once. Otherwise, without
	/// "set;" it is read-only. For "{ get; }" the result is read-only, and for "{ get; set; }" both
	/// flags stay false.
	/// </summary>
	public static void GetShortHandPropertyAccess(string line, out bool isReadOnly, out bool isWriteOnly)
	{
		isReadOnly = false;
		isWriteOnly = false;
		string lineNoSpaces = StringExtensions.RemoveSpaces(line);
		if (!lineNoSpaces.Contains(AppLanguage.Get + ";"))
		{
			isWriteOnly = true;
			return;
		}
		if (!lineNoSpaces.Contains(AppLanguage.Set + ";"))
		{
			isReadOnly = true;
		}
	}
	/// <summary>
	/// Assumes the trimmed line begins with the namespace keyword; its length is cut off and the
	/// rest trimmed, so "namespace A.B" gives "A.B".
	/// </summary>
	public static string GetNamespaceName(string line)
	{
		return line.Trim().Substring(AppLanguage.Namespace.Length).Trim();
	}
	public static string GetMethodName(string line)
	{
		bool isQualified;
		string qualifier;
		return GetMethodName(line, out isQualified, out qualifier);
	}
	public static string GetMethodName(string line, out bool isQualified)
	{
		string qualifier;
		return GetMethodName(line, out isQualified, out qualifier);
	}
	/// <summary>
	/// Tries the forms in order. If a '(' comes before any '{', the last token before '(' is the
	/// name; for "void IDisposable.Dispose()" that is "Dispose", with isQualified true and
	/// qualifier "IDisposable". A line ending in '}' uses the text before its matching '{', and a
	/// ']' there means an indexer. A short-hand property uses the token before its '{'. A line
	/// ending in ']' is an indexer. Otherwise the last token is used. Indexers always return
	/// "get_Item".
	/// </summary>
	public static string GetMethodName(string line, out bool isQualified, out string qualifier)
	{
		isQualified = false;
		qualifier = "";
		CodeText.RemoveLeadingUnderscoresFromKeywords(ref line);
		int leftParenthesisIndex = line.IndexOf('(');
		int leftBraceIndex = line.IndexOf('{');
		if (leftParenthesisIndex > -1)
		{
			if (leftBraceIndex == -1 || leftParenthesisIndex < leftBraceIndex)
			{
				string name = TokenParser.LastToken(line.Substring(0, leftParenthesisIndex));
				string qualifiedName = TokenParser.LastQualifiedToken(line.Substring(0, leftParenthesisIndex));
				isQualified = name != qualifiedName;
				if (isQualified)
				{
					qualifier = qualifiedName.Substring(0, qualifiedName.Length - name.Length).TrimEnd('.');
				}
				return name;
			}
		}
		if (StringExtensions.EndsWith(line, '}'))
		{
			int blockStartIndex = CSharpMethods.GetMatchingLeftParenthesisOrBrace(line, line.Length - 1, ParenthesisPair.Curly);
			// In this branch isQualified is set, but qualifier keeps its "" value.
			string name = TokenParser.LastToken(line.Substring(0, blockStartIndex));
			string qualifiedName = TokenParser.LastQualifiedToken(line.Substring(0, blockStartIndex));
			isQualified = name != qualifiedName;
			if (StringExtensions.EndsWith(line.Substring(0, blockStartIndex).TrimEnd((char[])null), ']'))
			{
				return "get_Item";
			}
			return TokenParser.LastToken(line.Substring(0, blockStartIndex));
		}
		if (LineIsShortHandProperty(line))
		{
			int braceIndex = line.IndexOf('{');
			string name = TokenParser.LastToken(line.Substring(0, braceIndex));
			string qualifiedName = TokenParser.LastQualifiedToken(line.Substring(0, braceIndex));
			isQualified = name != qualifiedName;
			int rightBraceIndex = CSharpMethods.GetRightParenthesisOrBrace(line, braceIndex, ParenthesisPair.Curly);
			if (rightBraceIndex > -1)
			{
				line = line.Substring(0, braceIndex).TrimEnd(' ');
			}
			return TokenParser.LastToken(line);
		}
		if (StringExtensions.EndsWith(line, ']'))
		{
			// Only an explicit ".this[" indexer is qualified, with the token before it as
			// qualifier.
			int indexerIndex = StringParser.GetIndexOfSymbolAtLevel0(line, ".this[", 0, true, true);
			isQualified = indexerIndex > -1;
			if (isQualified)
			{
				qualifier = TokenParser.LastQualifiedToken(line.Substring(0, indexerIndex));
			}
			return "get_Item";
		}
		string lastName = TokenParser.LastToken(line);
		string lastQualifiedName = TokenParser.LastQualifiedToken(line);
		isQualified = lastName != lastQualifiedName;
		if (isQualified)
		{
			qualifier = lastQualifiedName.Substring(0, lastQualifiedName.Length - lastName.Length).TrimEnd('.');
		}
		return lastName;
	}
	/// <summary>
	/// Stack.ToArray lists items from the top of the stack down, so the first loop block found is
	/// the innermost. Switch blocks are passed over. A null or empty stack gives null.
	/// </summary>
	public static CodeBlock GetInnermostLoop(Stack<CodeBlock> blocks)
	{
		if (blocks != null && blocks.Count > 0)
		{
			CodeBlock[] blockArray = blocks.ToArray();
			for (int index = 0; index < blockArray.Length; index++)
			{
				switch (blockArray[index].BlockType)
				{
					case BlockTypes.DoWhileBlock:
					case BlockTypes.WhileBlock:
					case BlockTypes.ForBlock:
					case BlockTypes.ForEachBlock:
						return blockArray[index];
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Same walk as GetInnermostLoop, except that a switch block also stops the search.
	/// </summary>
	public static CodeBlock GetInnermostExitableBlock(Stack<CodeBlock> blocks)
	{
		if (blocks != null && blocks.Count > 0)
		{
			CodeBlock[] blockArray = blocks.ToArray();
			for (int index = 0; index < blockArray.Length; index++)
			{
				switch (blockArray[index].BlockType)
				{
					case BlockTypes.SwitchBlock:
					case BlockTypes.DoWhileBlock:
					case BlockTypes.WhileBlock:
					case BlockTypes.ForBlock:
					case BlockTypes.ForEachBlock:
						return blockArray[index];
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Splits a type header into name, type-parameter list, base types and constraints; parts that
	/// are absent stay "", and the name defaults to the whole header. With an inheritance colon,
	/// base types run up to a where clause, as in "Foo : Base, IBar", which gives name "Foo" and
	/// base types "Base, IBar". Without one, as in "Box&lt;T&gt; where T : struct", the colon is
	/// skipped by GetIndexOfInheritanceColon and the result is name "Box", type parameters
	/// "&lt;T&gt;" and constraints "where T : struct".
	/// </summary>
	public static void ParseTypeHeader(string header, out string typeName, out string typeParameters, out string baseTypes, out string constraints)
	{
		typeName = header;
		typeParameters = "";
		baseTypes = "";
		constraints = "";
		int colonIndex = GetIndexOfInheritanceColon(header);
		if (colonIndex > -1)
		{
			int whereIndex = StringParser.GetIndexOfWordAtLevel0(header, AppLanguage.Where, colonIndex, false, true);
			if (whereIndex > -1)
			{
				baseTypes = header.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
				constraints = header.Substring(whereIndex).Trim();
			}
			else
			{
				baseTypes = header.Substring(colonIndex + 1).Trim();
			}
			// A '>' just before the colon marks a generic header, and its matching '<' divides the
			// name from the type parameters.
			if (StringParser.LastNonWhitespaceAtOrBefore(header, colonIndex - 1) == '>')
			{
				int rightPointyIndex = header.LastIndexOf('>', colonIndex);
				int leftPointyIndex = CSharpMethods.GetMatchingLeftParenthesisOrBrace(header, rightPointyIndex, ParenthesisPair.Angle);
				if (leftPointyIndex > -1)
				{
					typeParameters = header.Substring(leftPointyIndex, 1 + rightPointyIndex - leftPointyIndex);
					typeName = header.Substring(0, leftPointyIndex).TrimEnd((char[])null);
				}
			}
			else
			{
				typeName = header.Substring(0, colonIndex).TrimEnd((char[])null);
			}
		}
		else
		{
			int leftPointyIndex = header.IndexOf('<');
			if (leftPointyIndex > -1)
			{
				int rightPointyIndex = CSharpMethods.GetRightPointyBracket(header, leftPointyIndex);
				if (rightPointyIndex > -1)
				{
					typeParameters = header.Substring(leftPointyIndex, 1 + rightPointyIndex - leftPointyIndex);
					if (rightPointyIndex < header.Length - 1)
					{
						typeName = header.Substring(0, leftPointyIndex).TrimEnd((char[])null);
						constraints = header.Substring(rightPointyIndex + 1).Trim();
					}
					else
					{
						typeName = header.Substring(0, leftPointyIndex);
					}
				}
			}
		}
	}
	/// <summary>
	/// Only for a class is the first base type a possible base class. If IsInterface rejects it, it
	/// becomes baseClass, split from its '&lt;...&gt;' list and arguments. Every other entry
	/// becomes an InheritedTypeInfo plus its raw declaration text. For "Base&lt;int&gt;,
	/// IDisposable" the result is baseClass "Base", baseClassTypeArgList "&lt;int&gt;" and one
	/// interface. All lists stay null when there are no base types.
	/// </summary>
	public static void ParseBaseTypes(string header, TypeDeclarationKinds declarationKind, out string baseClass, out List<InheritedTypeInfo> interfaces, out string baseClassTypeArgList, out List<string> baseClassTypeArguments, out List<string> interfaceDeclarations)
	{
		baseClass = "";
		interfaces = null;
		baseClassTypeArgList = "";
		baseClassTypeArguments = null;
		interfaceDeclarations = null;
		string typeName;
		string typeParameters;
		string baseTypes;
		string constraints;
		ParseTypeHeader(header, out typeName, out typeParameters, out baseTypes, out constraints);
		if (baseTypes.Length > 0)
		{
			interfaces = new List<InheritedTypeInfo>();
			interfaceDeclarations = new List<string>();
			string[] baseTypeArray = StringParser.SplitAtLevel0(baseTypes, ',');
			bool firstBaseTypeChecked = false;
			foreach (string baseType in baseTypeArray)
			{
				string trimmedBaseType = baseType.Trim();
				if (declarationKind == TypeDeclarationKinds.Class && !firstBaseTypeChecked)
				{
					firstBaseTypeChecked = true;
					string typeArgList = "";
					string baseTypeName = trimmedBaseType;
					if (StringExtensions.EndsWith(baseTypeName, '>'))
					{
						int leftPointyIndex = CSharpMethods.GetMatchingLeftParenthesisOrBrace(baseTypeName, baseTypeName.Length - 1, ParenthesisPair.Angle);
						if (leftPointyIndex > -1)
						{
							typeArgList = baseTypeName.Substring(leftPointyIndex);
							baseTypeName = baseTypeName.Substring(0, leftPointyIndex);
						}
					}
					int typeParameterCount = CodeText.TypeParameterCount(typeArgList);
					if (!IsInterface(baseTypeName, typeParameterCount))
					{
						baseClassTypeArgList = typeArgList;
						int pointyIndex = trimmedBaseType.IndexOf('<');
						if (pointyIndex > -1)
						{
							baseClassTypeArguments = CodeText.GetTypeArguments(trimmedBaseType);
							baseClass = trimmedBaseType.Substring(0, pointyIndex).TrimEnd((char[])null);
							continue;
						}
						baseClass = trimmedBaseType;
						continue;
					}
				}
				string interfaceName;
				string interfaceTypeArgList;
				CodeText.SplitGenericName(trimmedBaseType, out interfaceName, out interfaceTypeArgList);
				string interfaceKey = StatementText.GetNameWithoutTypeArguments(interfaceName);
				string interfaceFullName = TypeNames.GetFullName(interfaceName, CodeText.TypeParameterCount(interfaceTypeArgList));
				InheritedTypeInfo interfaceInfo = new InheritedTypeInfo(interfaceKey, interfaceName, interfaceFullName, interfaceTypeArgList);
				interfaces.Add(interfaceInfo);
				interfaceDeclarations.Add(trimmedBaseType);
			}
		}
	}
	/// <summary>
	/// Splits one parameter into its parts. A default value after an '=' outside round parentheses
	/// is taken off first, and the last qualified token is the name. "__arglist" is handled on its
	/// own. With allowTypeOnly, a lone token such as "int" is a type with an empty name. A trailing
	/// '*' marks a pointer, and a void pointer is mapped to the target object type with
	/// isVoidPointer set.
	/// </summary>
	public static void ParseParameter(string parameter, bool allowTypeOnly, out string parameterName, out string typeArgList, out string parameterType, out string arraySuffix, out string modifiers, out bool isVoidPointer, out string defaultValue, out bool isArgList)
	{
		int equalsIndex = parameter.IndexOf('=');
		if (equalsIndex > -1 && !CSharpMethods.IsInsideScope(parameter, equalsIndex, ParenthesisPair.Round))
		{
			defaultValue = parameter.Substring(equalsIndex + 1).Trim();
			parameter = parameter.Substring(0, equalsIndex).TrimEnd((char[])null);
		}
		else
		{
			defaultValue = "";
		}
		string lastToken = TokenParser.LastQualifiedToken(parameter);
		if (lastToken == "__arglist")
		{
			isArgList = true;
			parameterName = lastToken;
			parameterType = "__arglist";
			typeArgList = "";
			arraySuffix = "";
			modifiers = "";
			isVoidPointer = false;
			return;
		}
		isArgList = false;
		string typeText = parameter.Substring(0, parameter.Length - lastToken.Length).Trim();
		if (allowTypeOnly && typeText.Length == 0)
		{
			parameterName = "";
			typeText = parameter;
		}
		else
		{
			parameterName = lastToken;
		}
		bool isPointer;
		if (StringExtensions.EndsWith(typeText, '*'))
		{
			typeText = typeText.TrimEnd('*', ' ');
			isPointer = true;
		}
		else
		{
			isPointer = false;
		}
		typeArgList = "";
		// An "(Of ...)" list is moved to typeArgList unless a '.' follows it, as in "Outer(Of
		// T).Inner", where it belongs to a nested type name. "List(Of int)" gives typeArgList "(Of
		// int)" and type "List".
		int typeArgListIndex = StringParser.GetIndexOfSymbolAtLevel0(typeText, "(Of ", 0, false, true);
		if (typeArgListIndex > -1)
		{
			int typeArgListEnd = CSharpMethods.GetRightParenthesisOrBrace(typeText, typeArgListIndex, ParenthesisPair.Round);
			if (typeArgListEnd > -1 && (typeArgListEnd + 1 >= typeText.Length || StringParser.FirstNonWhitespaceAtOrAfter(typeText, typeArgListEnd + 1) != '.'))
			{
				typeArgList = typeText.Substring(typeArgListIndex, 1 + typeArgListEnd - typeArgListIndex);
				if (typeArgListEnd != typeText.Length - 1)
				{
					typeText = typeText.Substring(0, typeArgListIndex) + typeText.Substring(typeArgListEnd + 1);
				}
				else
				{
					typeText = typeText.Substring(0, typeArgListIndex);
				}
			}
		}
		if (isPointer && typeText == AppLanguage.Void)
		{
			isPointer = false;
			parameterType = StringParser.GetTargetTypeName(AppLanguage.Object);
			arraySuffix = "";
			isVoidPointer = true;
			modifiers = "";
		}
		else
		{
			string typeWithoutModifiers = LineAnalysis.RemoveParameterModifiers(typeText);
			int bracketIndex = typeWithoutModifiers.IndexOf('[');
			if (bracketIndex > -1)
			{
				arraySuffix = typeWithoutModifiers.Substring(bracketIndex);
				parameterType = typeWithoutModifiers.Substring(0, bracketIndex).Trim();
			}
			else
			{
				arraySuffix = "";
				parameterType = typeWithoutModifiers;
			}
			isVoidPointer = false;
			// Modifiers are whatever RemoveParameterModifiers removed from the front, worked out
			// from the length difference. An in modifier is rewritten to ref and adds the
			// InParameter message.
			modifiers = typeText.Substring(0, typeText.Length - typeWithoutModifiers.Length).Trim();
			if (modifiers == AppLanguage.In)
			{
				ProductionContext.AddMessage(ConversionMessageIDs.InParameter);
				modifiers = AppLanguage.Ref;
			}
		}
		if (isPointer)
		{
			parameterType = parameterType + "*";
		}
	}
	/// <summary>
	/// Type parameters become positional placeholders: typeParameterIndex 0 with no arguments and
	/// suffix "[]" gives "T0[]". A generic type whose genericTypeIndex is set gives
	/// "Name&lt;T0&gt;" plus the suffix. Any other type uses TypeNames.GetTypeKey, adds a "`" when
	/// it has type arguments, and then the suffix.
	/// </summary>
	public static string GetTypeSignature(string typeName, string typeArgList, string suffix, bool isTypeParameter, int typeParameterIndex, int genericTypeIndex)
	{
		if (isTypeParameter)
		{
			if (typeParameterIndex > -1 && typeArgList.Length == 0)
			{
				return "T" + typeParameterIndex.ToString() + suffix;
			}
			if (genericTypeIndex > -1 && typeArgList.Length > 0)
			{
				return typeName + "<T" + typeParameterIndex.ToString() + ">" + suffix;
			}
		}
		string signature = TypeNames.GetTypeKey(typeName);
		if (typeArgList.Length > 0)
		{
			signature += "`";
		}
		signature += suffix;
		return signature;
	}
	/// <summary>
	/// Entries are grouped under the name without type arguments. A match needs both the exact
	/// arity and an exact FullName, otherwise null. TypeDefinitionExists does the same test and
	/// returns a bool.
	/// </summary>
	public static TypeDefinition FindTypeDefinition(string typeName, int arity, Dictionary<string, List<TypeDefinition>> types)
	{
		string key = StatementText.GetNameWithoutTypeArguments(typeName);
		if (types.ContainsKey(key))
		{
			foreach (TypeDefinition type in types[key])
			{
				if (type.Arity == arity && type.FullName == typeName)
				{
					return type;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Same key lookup, but the choice among the listed entries is left to TypeNames.FindByArity;
	/// null when the key is missing.
	/// </summary>
	public static TypeDefinition FindTypeDefinitionByArity(string typeName, int arity, Dictionary<string, List<TypeDefinition>> types)
	{
		string key = StatementText.GetNameWithoutTypeArguments(typeName);
		if (types.ContainsKey(key))
		{
			return TypeNames.FindByArity<TypeDefinition>(typeName, arity, types[key]);
		}
		return null;
	}
	/// <summary>
	/// Like TypeDefinitionExists, but also accepts a FullName that TypeNames.NamesMatch considers
	/// equal.
	/// </summary>
	public static bool TypeDefinitionMatches(string typeName, int arity, Dictionary<string, List<TypeDefinition>> types)
	{
		string key = StatementText.GetNameWithoutTypeArguments(typeName);
		if (types.ContainsKey(key))
		{
			foreach (TypeDefinition type in types[key])
			{
				if (type.Arity == arity)
				{
					if (type.FullName == typeName || TypeNames.NamesMatch(typeName, type.FullName))
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	public static bool TypeDefinitionExists(string typeName, int arity, Dictionary<string, List<TypeDefinition>> types)
	{
		string key = StatementText.GetNameWithoutTypeArguments(typeName);
		if (types.ContainsKey(key))
		{
			foreach (TypeDefinition type in types[key])
			{
				if (type.Arity == arity && type.FullName == typeName)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Joins the parts with dots. "Add", 2, ["int", "string"] and an empty modifier signature give
	/// "Add.2.int.string.", with a trailing dot. A null type list gives "Add.2." plus the modifier
	/// signature.
	/// </summary>
	public static string BuildMethodKey(string methodName, int parameterCount, List<string> parameterTypes, string modifierSignature)
	{
		string key = methodName + "." + parameterCount.ToString();
		if (parameterTypes != null)
		{
			for (int index = 0; index < parameterTypes.Count; index++)
			{
				key = key + "." + parameterTypes[index];
			}
		}
		key = key + "." + modifierSignature;
		return key;
	}
	/// <summary>
	/// Puts the caller's arguments between the first '&lt;' and its matching '&gt;':
	/// "Base&lt;T0&gt;" with "int" gives "Base&lt;int&gt;". A value with no '&lt;' that starts with
	/// 'T' is replaced outright, and empty typeArguments leave the input unchanged.
	/// </summary>
	private static string ApplyTypeArguments(string baseTypeArguments, string typeArguments)
	{
		if (typeArguments.Length > 0)
		{
			int leftPointyIndex = baseTypeArguments.IndexOf('<');
			if (leftPointyIndex > -1)
			{
				int rightPointyIndex = CSharpMethods.GetRightPointyBracket(baseTypeArguments, leftPointyIndex);
				if (rightPointyIndex > -1)
				{
					StringParser.ReplaceRange(ref baseTypeArguments, leftPointyIndex + 1, rightPointyIndex - leftPointyIndex - 1, typeArguments);
				}
			}
			else if (StringExtensions.StartsWith(baseTypeArguments, 'T'))
			{
				baseTypeArguments = typeArguments;
			}
		}
		return baseTypeArguments;
	}
	/// <summary>
	/// Looks up a method signature on a type, then on its base types. The direct key is tried
	/// first. Failing that, each candidate with the same name and parameter count has its
	/// placeholders "T0", "T1" and so on replaced by the caller's argument keys, and is compared
	/// with the key again. Base types are searched in the project model (only when
	/// searchProjectTypes is set) and then in the framework and referenced catalogues, with the
	/// type arguments carried through ApplyTypeArguments.
	/// </summary>
	public static bool TryGetMethodSignature(bool searchProjectTypes, string typeName, string typeArguments, int arity, string methodName, int parameterCount, List<string> parameterTypes, string modifierSignature, out string declaringType, out string declaringTypeArguments, out List<string> signatureParameterTypes, out string signatureReturnType, bool excludeSameType, Dictionary<string, List<TypeDefinition>> types)
	{
		signatureParameterTypes = null;
		signatureReturnType = "";
		TypeDefinition type = FindTypeDefinitionByArity(typeName, arity, types);
		if (type == null)
		{
			declaringType = "";
			declaringTypeArguments = "";
			return false;
		}
		List<string> typeArgumentKeys = null;
		if (typeArguments.Trim().Length > 0)
		{
			typeArgumentKeys = new List<string>();
			string[] typeArgumentArray = StringParser.SplitAtLevel0(typeArguments, ',');
			foreach (string typeArgument in typeArgumentArray)
			{
				string trimmedTypeArgument = typeArgument.Trim();
				string argumentName;
				string argumentTypeArgList;
				string argumentSuffix;
				StatementText.SplitTypeName(trimmedTypeArgument, out argumentName, out argumentTypeArgList, out argumentSuffix);
				// Each argument is reduced to its type key plus "`" when it is generic, in the
				// same form GetTypeSignature writes into stored keys.
				typeArgumentKeys.Add(TypeNames.GetTypeKey(argumentName) + (argumentTypeArgList.Length > 0 ? "`" : ""));
			}
		}
		string methodKey = BuildMethodKey(methodName, parameterCount, parameterTypes, modifierSignature);
		Dictionary<string, MethodSignature> signatures = type.MethodSignatures;
		string matchingKey = "";
		if (signatures.ContainsKey(methodKey))
		{
			matchingKey = methodKey;
		}
		else if (typeArgumentKeys != null && typeArgumentKeys.Count > 0)
		{
			foreach (string candidateKey in signatures.Keys)
			{
				if (signatures[candidateKey].ParameterCount == parameterCount && signatures[candidateKey].MethodName == methodName)
				{
					string substitutedKey = candidateKey;
					for (int index = 0; index < typeArgumentKeys.Count; index++)
					{
						// An argument whose key is exactly "T" leaves its placeholder unchanged.
						if (typeArgumentKeys[index] != "T")
						{
							StringParser.ReplaceAtLevel0(ref substitutedKey, "T" + index.ToString(), typeArgumentKeys[index], true, false, true);
						}
					}
					if (methodKey == substitutedKey)
					{
						matchingKey = candidateKey;
						break;
					}
				}
			}
		}
		if (matchingKey.Length > 0 && signatures.ContainsKey(matchingKey))
		{
			declaringType = type.FullName;
			declaringTypeArguments = "";
			signatureParameterTypes = signatures[matchingKey].ParameterTypes;
			signatureReturnType = signatures[matchingKey].ReturnType;
			return true;
		}
		foreach (BaseTypeReference baseType in type.BaseTypes)
		{
			// Cancellation stops the base-type walk, and the method then returns false with empty
			// outputs.
			if (App.CancellationRequested)
			{
				break;
			}
			// With excludeSameType, a base entry with the same name and arity as the type being
			// searched is passed over. The nested calls always pass true.
			if (!excludeSameType || typeName != baseType.Name || arity != baseType.Arity)
			{
				string baseTypeArguments;
				if (baseType.TypeArguments.Length > 0)
				{
					baseTypeArguments = ApplyTypeArguments(baseType.TypeArguments, typeArguments);
				}
				else
				{
					baseTypeArguments = typeArguments;
				}
				if (searchProjectTypes && CodeModel.TryGetMethodSignature(baseType.Name, baseTypeArguments, baseType.Arity, methodName, parameterCount, parameterTypes, modifierSignature, out declaringType, out declaringTypeArguments, out signatureParameterTypes, out signatureReturnType, true))
				{
					declaringTypeArguments = ApplyTypeArguments(baseType.TypeArguments, typeArguments);
					return true;
				}
				if (ExternalTypes.Framework.TryGetMethodSignature(baseType.Name, baseTypeArguments, baseType.Arity, methodName, parameterCount, parameterTypes, modifierSignature, out declaringType, out declaringTypeArguments, out signatureParameterTypes, out signatureReturnType, true) || ExternalTypes.Referenced.TryGetMethodSignature(baseType.Name, baseTypeArguments, baseType.Arity, methodName, parameterCount, parameterTypes, modifierSignature, out declaringType, out declaringTypeArguments, out signatureParameterTypes, out signatureReturnType, true))
				{
					declaringTypeArguments = ApplyTypeArguments(baseType.TypeArguments, typeArguments);
					return true;
				}
			}
		}
		declaringType = "";
		declaringTypeArguments = "";
		return false;
	}
	/// <summary>
	/// Same walk as TryGetMethodSignature, but it tests member names only. declaringType is the
	/// FullName of the first type that lists the member; otherwise it is "" and the result is
	/// false.
	/// </summary>
	public static bool TypeHasMember(bool searchProjectTypes, string typeName, string memberName, int arity, out string declaringType, bool excludeSameType, Dictionary<string, List<TypeDefinition>> types)
	{
		TypeDefinition type = FindTypeDefinitionByArity(typeName, arity, types);
		if (type == null)
		{
			declaringType = "";
			return false;
		}
		if (type.MemberNames.Contains(memberName))
		{
			declaringType = type.FullName;
			return true;
		}
		foreach (BaseTypeReference baseType in type.BaseTypes)
		{
			if (App.CancellationRequested)
			{
				break;
			}
			if (!excludeSameType || typeName != baseType.Name || arity != baseType.Arity)
			{
				if (searchProjectTypes && CodeModel.TypeHasMember(baseType.Name, memberName, baseType.Arity, out declaringType, true))
				{
					return true;
				}
				if (ExternalTypes.Framework.TypeHasMember(baseType.Name, memberName, baseType.Arity, out declaringType, true) || ExternalTypes.Referenced.TypeHasMember(baseType.Name, memberName, baseType.Arity, out declaringType, true))
				{
					return true;
				}
			}
		}
		declaringType = "";
		return false;
	}
	/// <summary>
	/// awaitIndex must point at the await word. The word starts an await expression when the next
	/// non-whitespace character is a token character, as in "await Task.Delay(1)", or a '('
	/// followed by "New ". A line that ends right after await gives false.
	/// </summary>
	public static bool IsAwaitExpression(string line, int awaitIndex)
	{
		int afterAwaitIndex = awaitIndex + "await".Length;
		if (afterAwaitIndex < line.Length)
		{
			char nextChar = StringParser.FirstNonWhitespaceAtOrAfter(line, afterAwaitIndex);
			if (nextChar == '(')
			{
				int leftParenthesisIndex = line.IndexOf('(', afterAwaitIndex);
				if (leftParenthesisIndex + 1 < line.Length && StringExtensions.StartsWith(line.Substring(leftParenthesisIndex + 1).TrimStart((char[])null), "New "))
				{
					return true;
				}
			}
			else if (TokenParser.IsTokenCharacter(nextChar))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Returns the text between startIndex + 1 and the in word, so with startIndex on the '(' of
	/// "foreach (var item in items)" the result is "var item". The in word must follow startIndex;
	/// otherwise inIndex is -1 and Substring throws.
	/// </summary>
	public static string GetForEachVariable(string line, int startIndex, out int inIndex)
	{
		inIndex = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.In, startIndex, false, true);
		int variableStart = startIndex + 1;
		return line.Substring(variableStart, inIndex - variableStart).Trim();
	}
	/// <summary>
	/// Any top-level unsafe word adds the CSharpUnsafeCode message and gives true.
	/// </summary>
	public static bool CheckForUnsafeCode(string line)
	{
		if (StringParser.GetIndexOfWordAtLevel0(line, "unsafe", 0, false, true) > -1)
		{
			ProductionContext.AddMessage(ConversionMessageIDs.CSharpUnsafeCode);
			return true;
		}
		return false;
	}
	/// <summary>
	/// The name comes from GetDeclaredName, and the type is the text between the event keyword and
	/// the first whole-word occurrence of that name. "public event EventHandler Changed;" gives
	/// "Changed" and "EventHandler". eventType stays "" when there is no name or no event keyword.
	/// </summary>
	public static void GetEventNameAndType(string line, out string eventName, out string eventType)
	{
		eventName = GetDeclaredName(line);
		eventType = "";
		if (eventName.Length > 0)
		{
			int eventIndex = StringParser.GetIndexOfWordAtLevel0(line, AppLanguage.Event, 0, false, true);
			if (eventIndex > -1)
			{
				int eventNameIndex = StringExtensions.IndexOfWord(line, eventName);
				int typeStart = eventIndex + AppLanguage.Event.Length;
				eventType = line.Substring(typeStart, eventNameIndex - typeStart).Trim();
			}
		}
	}
	/// <summary>
	/// Sources are checked in order, and the first definite answer wins. The project model's
	/// interface answer comes first, and a declared non-interface type beats the catalogues. Last
	/// comes the naming pattern 'I' followed by an uppercase and then a non-uppercase letter:
	/// "IDisposable" passes, while "IOStream" and the two-letter "IO" do not.
	/// </summary>
	public static bool IsInterface(string typeName, int arity)
	{
		if (CodeModel.IsInterface(typeName, arity))
		{
			return true;
		}
		if (DeclaredTypes.IsNonInterfaceType(typeName, arity))
		{
			return false;
		}
		if (ExternalTypes.Referenced.IsInterface(typeName, arity))
		{
			return true;
		}
		if (ExternalTypes.Framework.IsInterface(typeName, arity))
		{
			return true;
		}
		string name = StatementText.GetNameWithoutTypeArguments(typeName);
		if (name.Length > 2 && StringExtensions.StartsWith(name, 'I') && char.IsUpper(name[1]) && !char.IsUpper(name[2]))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Detects tuple deconstruction: a leading "( ... )" followed by '=' but not "=&gt;", with at
	/// least one element. A space in the first element, as in "(int a, int b) = t", means
	/// declarations; "(a, b) = t" means assignments. "var (a, b) = t" is always treated as
	/// declarations. Each match adds its message and gives true.
	/// </summary>
	public static bool CheckForDeconstruction(string line)
	{
		if (StringExtensions.StartsWith(line.TrimStart((char[])null), '('))
		{
			int leftParenthesisIndex = line.IndexOf('(');
			int rightParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(line, leftParenthesisIndex, ParenthesisPair.Round);
			if (rightParenthesisIndex > -1 && rightParenthesisIndex + 1 < line.Length && StringParser.FirstNonWhitespaceAtOrAfter(line, rightParenthesisIndex + 1) == '=' && !StringExtensions.StartsWith(line.Substring(rightParenthesisIndex + 1).TrimStart((char[])null), "=>"))
			{
				string elements = CSharpMethods.GetTextInParenthesisOrBrace(line, leftParenthesisIndex, rightParenthesisIndex).Trim();
				if (elements.Length > 0)
				{
					string[] elementArray = StringParser.SplitAtLevel0(elements, ',');
					if (elementArray[0].Trim().Contains(" "))
					{
						ProductionContext.AddMessage(ConversionMessageIDs.DeconstructionDeclarations);
					}
					else
					{
						ProductionContext.AddMessage(ConversionMessageIDs.DeconstructionAssignments);
					}
					return true;
				}
			}
		}
		else if (StringExtensions.StartsWith(line.TrimStart((char[])null), "var") && StringParser.FirstNonWhitespaceAtOrAfter(line.TrimStart((char[])null), "var".Length) == '(')
		{
			int leftParenthesisIndex = line.IndexOf('(');
			int rightParenthesisIndex = CSharpMethods.GetRightParenthesisOrBrace(line, leftParenthesisIndex, ParenthesisPair.Round);
			if (rightParenthesisIndex > -1 && rightParenthesisIndex + 1 < line.Length && StringParser.FirstNonWhitespaceAtOrAfter(line, rightParenthesisIndex + 1) == '=' && !StringExtensions.StartsWith(line.Substring(rightParenthesisIndex + 1).TrimStart((char[])null), "=>"))
			{
				ProductionContext.AddMessage(ConversionMessageIDs.DeconstructionDeclarations);
				return true;
			}
		}
		return false;
	}
}
