using System.Collections.Generic;
using System.Text;

// The helper names that ProjectConversionHelpers.cs (and CodeDetails.cs) use for helpers already in
// the tree (shared_names.md §3.1b, §3.2): each member forwards to the member doing the same thing.

/// <summary>
/// Handler statements the line classifier looks for (the main version's _g344): "+=" subscribes a
/// handler, "-=" removes one.
/// </summary>
internal enum HandlerStatementType
{
    AddHandlerStatement,
    RemoveHandlerStatement
}

/// <summary>String search and edit helpers outside string literals (StringFunctions).</summary>
internal static partial class StringParser
{
    public static string LineBreak { get { return StringFunctions.NewLine; } }

    public static string[] ReadLines(string text)
    {
        return StringFunctions.SplitLines(text);
    }
    public static int GetIndexOfWordAtLevel0(string text, string word, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, word, start, anywhere, matchCase);
    }
    public static int GetIndexOfSymbolAtLevel0(string text, char symbol, int start)
    {
        return StringFunctions.IndexOfOutsideStrings(text, symbol, start);
    }
    public static int GetIndexOfSymbolAtLevel0(string text, string symbol, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, symbol, start, anywhere, matchCase);
    }
    /// <summary>'\0' when only whitespace lies at or before index.</summary>
    public static char LastNonWhitespaceAtOrBefore(string text, int index)
    {
        if (index < 0)
        {
            return '\0';
        }
        return StringFunctions.PreviousNonWhiteChar(text, index);
    }
    public static char FirstNonWhitespaceAtOrAfter(string text, int index)
    {
        return StringFunctions.NextNonWhiteChar(text, index);
    }
    public static string GetLeadingWhitespace(string text)
    {
        return StringFunctions.LeadingWhitespace(text);
    }
    public static void ReplaceAtLevel0(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }
    public static void ReplaceRange(ref string text, int start, int length, string replacement)
    {
        StringFunctions.ReplaceAt(ref text, start, length, replacement);
    }
    public static string[] SplitAtLevel0(string text, char separator)
    {
        return StringFunctions.SplitOutsideGroups(text, separator);
    }
    /// <summary>True when the separator occurs outside brackets and string literals.</summary>
    public static bool ContainsAtLevel0(string text, string separator)
    {
        if (separator.Length == 1)
        {
            return StringFunctions.SplitOutsideGroups(text, separator[0]).Length > 1;
        }
        return StringFunctions.IndexOfOutsideStrings(text, separator, 0, true, true) > -1;
    }
    public static bool BeginsNotInEscapedString(string text, string word, bool anywhere, bool matchCase)
    {
        return StringFunctions.StartsWithWord(text, word, anywhere, matchCase);
    }
    /// <summary>The target-language spelling of a source type keyword, e.g. "object" gives "Object".</summary>
    public static string GetTargetTypeName(string typeName)
    {
        return _g1378._g1416(typeName);
    }
}

/// <summary>Identifier ("token") helpers (CharacterExtensionMethods).</summary>
internal static partial class TokenParser
{
    public static string LastToken(string text)
    {
        return CharacterExtensionMethods.LastIdentifier(text);
    }
    public static string LastQualifiedToken(string text)
    {
        return CharacterExtensionMethods.LastQualifiedIdentifier(text);
    }
    public static string FirstToken(string text)
    {
        return CharacterExtensionMethods.FirstIdentifier(text);
    }
    public static string FirstQualifiedToken(string text)
    {
        return CharacterExtensionMethods.FirstQualifiedIdentifier(text);
    }
    public static bool IsSingleToken(string text)
    {
        return CharacterExtensionMethods.IsValidIdentifier(text);
    }
    public static bool IsTokenCharacter(char ch)
    {
        return CharacterExtensionMethods.IsIdentifierCharacter(ch);
    }
}

/// <summary>Bracket matching (DelimiterHelper).</summary>
internal static partial class CSharpMethods
{
    public static int GetRightParenthesisOrBrace(string text, int openIndex, BracketType kind)
    {
        if (kind == BracketType.Angle)
        {
            return DelimiterHelper.FindClosingAngle(text, openIndex);
        }
        return DelimiterHelper.FindClosing(text, openIndex, kind);
    }
    public static int GetRightParenthesisOrBraceAtLevel0(string text, int openIndex, BracketType kind)
    {
        return GetRightParenthesisOrBrace(text, openIndex, kind);
    }
    public static int GetMatchingLeftParenthesisOrBrace(string text, int closeIndex, BracketType kind)
    {
        return DelimiterHelper.FindOpening(text, closeIndex, kind);
    }
    public static int GetRightPointyBracket(string text, int openIndex)
    {
        return DelimiterHelper.FindClosingAngle(text, openIndex);
    }
    public static string GetTextInParenthesisOrBrace(string text, int openIndex, BracketType kind)
    {
        return DelimiterHelper.GetDelimitedContent(text, openIndex, kind);
    }
    public static string GetTextInParenthesisOrBrace(string text, int openIndex, int closeIndex)
    {
        return DelimiterHelper.GetDelimitedContent(text, openIndex, closeIndex);
    }
    public static bool IsInsideScope(string text, int index, BracketType kind)
    {
        return DelimiterHelper.IsWithinDelimiters(text, index, kind);
    }
}

/// <summary>The keyword text of both languages (CSharpVisualBasic.Keywords).</summary>
internal static partial class AppLanguage
{
    public static string Abstract { get { return Keywords.CSAbstract; } }
    public static string Add { get { return Keywords.CSAdd; } }
    public static string AddHandlerString { get { return Keywords.VBAddHandler; } }
    public static string AddressOf { get { return Keywords.VBAddressOf; } }
    public static string Catch { get { return Keywords.CSCatch; } }
    public static string Class { get { return Keywords.CSClass; } }
    public static string Delegate { get { return Keywords.CSDelegate; } }
    public static string Do { get { return Keywords.CSDo; } }
    public static string Else { get { return Keywords.CSElse; } }
    public static string ElseIf { get { return Keywords.CSElseIf; } }
    public static string Enum { get { return Keywords.CSEnum; } }
    public static string Event { get { return Keywords.CSEvent; } }
    public static string Extern { get { return Keywords.CSExtern; } }
    public static string Finally { get { return Keywords.CSFinally; } }
    public static string Get { get { return Keywords.CSGet; } }
    public static string In { get { return Keywords.CSIn; } }
    public static string Interface { get { return Keywords.CSInterface; } }
    public static string InternalModifier { get { return Keywords.CSInternal; } }
    public static string Me { get { return Keywords.VBMe; } }
    public static string Namespace { get { return Keywords.CSNamespace; } }
    /// <summary>
    /// Handler lines reach the classifier after their expressions were converted (generic lists
    /// already read "(Of ...)"), so object creation is spelled the VB way there.
    /// </summary>
    public static string New { get { return Keywords.VBNew; } }
    public static string NewOperator { get { return Keywords.VBNew; } }
    public static string Object { get { return Keywords.CSObject; } }
    public static string Operator { get { return Keywords.CSOperator; } }
    public static string Override { get { return Keywords.CSOverride; } }
    public static string Partial { get { return Keywords.CSPartial; } }
    public static string PrivateModifier { get { return Keywords.CSPrivate; } }
    public static string ProtectedModifier { get { return Keywords.CSProtected; } }
    public static string PublicModifier { get { return Keywords.CSPublic; } }
    public static string ReadOnly { get { return Keywords.CSReadOnly; } }
    public static string Ref { get { return Keywords.CSRef; } }
    public static string Remove { get { return Keywords.CSRemove; } }
    public static string RemoveHandlerString { get { return Keywords.VBRemoveHandler; } }
    public static string Sealed { get { return Keywords.CSSealed; } }
    public static string Set { get { return Keywords.CSSet; } }
    public static string Static { get { return Keywords.CSStatic; } }
    public static string Struct { get { return Keywords.CSStruct; } }
    public static string This { get { return Keywords.CSThis; } }
    public static string Throw { get { return Keywords.CSThrow; } }
    public static string Try { get { return Keywords.CSTry; } }
    /// <summary>The C# unsafe modifier (the keyword list has no field for it).</summary>
    public const string Unsafe = "unsafe";
    public static string Virtual { get { return Keywords.CSVirtual; } }
    public static string Void { get { return Keywords.CSVoid; } }
    public static string Where { get { return Keywords.CSWhere; } }
}

/// <summary>Statement text helpers: comments and type-argument lists.</summary>
internal static partial class StatementText
{
    public static void RemoveComment(ref string line, out string comment, bool alternate)
    {
        Copyright_LorriVik_g1315._g1341(ref line, out comment, alternate);
    }
    /// <summary>The name without its type-argument list, in either spelling: "List&lt;T&gt;" and "List(Of T)" give "List".</summary>
    public static string GetNameWithoutTypeArguments(string typeName)
    {
        string name = typeName;
        GenericTypeArguments.RemoveTypeArguments(ref name);
        int ofIndex = name.IndexOf("(Of ", System.StringComparison.Ordinal);
        if (ofIndex > -1)
        {
            name = name.Substring(0, ofIndex);
        }
        return name.Trim();
    }
    /// <summary>
    /// Splits a type into its name, its type-argument list and a trailing array suffix, e.g.
    /// "List&lt;int&gt;[]" gives "List", "&lt;int&gt;" and "[]".
    /// </summary>
    public static void SplitTypeName(string typeText, out string name, out string typeArguments, out string arraySuffix)
    {
        string text = typeText.Trim();
        arraySuffix = "";
        while (StringExtensions.EndsWith(text, ']'))
        {
            int openIndex = DelimiterHelper.FindOpening(text, text.Length - 1, BracketType.Square);
            if (openIndex < 1)
            {
                break;
            }
            arraySuffix = text.Substring(openIndex) + arraySuffix;
            text = text.Substring(0, openIndex).TrimEnd();
        }
        GenericTypeArguments.SplitTypeName(text, out name, out typeArguments);
    }
}

/// <summary>Line-list helpers (ExpressionHelper, the statement helper _g432).</summary>
internal static partial class LineAnalysis
{
    /// <summary>True when the statement opens a block: a brace on the line or on the next code line.</summary>
    public static bool LineIsFollowedByBlock(string line, List<string> lines, int index)
    {
        return _g432._g441(line, lines, index);
    }
    /// <summary>
    /// Looks for the word at the start of the code lines after startIndex, up to the end of the
    /// enclosing block; lineIndex is the line where it was found, or -1.
    /// </summary>
    public static bool FindWordInFollowingLines(List<string> lines, string word, int startIndex, bool anywhere, bool matchCase, out int lineIndex, string stopWord, bool stopAtFirst)
    {
        lineIndex = -1;
        int depth = 0;
        bool entered = false;
        for (int index = startIndex; index < lines.Count; index++)
        {
            if (App.CancelRequested)
            {
                return false;
            }
            string text = lines[index].Trim();
            if (text.Length == 0 || text == "ignore")
            {
                continue;
            }
            if (stopWord.Length > 0 && StringFunctions.StartsWithWord(text, stopWord, anywhere, matchCase))
            {
                return false;
            }
            if (depth <= 1 && StringFunctions.StartsWithWord(text, word, anywhere, matchCase))
            {
                lineIndex = index;
                return true;
            }
            depth += StringFunctions.CountChar(text, '{', false) - StringFunctions.CountChar(text, '}', false);
            entered = entered || depth > 0;
            // The search ends with the block it entered: the words of the next member are not looked at.
            if (depth < 0 || (entered && depth == 0) || (stopAtFirst && depth == 0 && index > startIndex))
            {
                return false;
            }
        }
        return false;
    }
    /// <summary>Drops the parameter modifiers (ref, out, in, params, this) before the type.</summary>
    public static string RemoveParameterModifiers(string typeText)
    {
        string text = typeText.Trim();
        string[] modifiers = { Keywords.CSRef, Keywords.CSOut, Keywords.CSIn, Keywords.CSParams, Keywords.CSThis, Keywords.CSReadOnly };
        bool removed = true;
        while (removed)
        {
            removed = false;
            foreach (string modifier in modifiers)
            {
                if (StringFunctions.StartsWithWord(text, modifier, false, true))
                {
                    text = text.Substring(modifier.Length).TrimStart();
                    removed = true;
                }
            }
        }
        return text;
    }
}

/// <summary>The conversion notes (StandardLists).</summary>
internal static partial class ProductionContext
{
    public static void AddMessage(ConversionIssue id)
    {
        StandardLists.AddTodoItem(id);
    }
    public static void AddMessage(StringBuilder output, ConversionIssue id)
    {
        StandardLists.AddTodoItem(output, id);
    }
    public static bool IsMessageApplicable(ConversionIssue id)
    {
        return StandardLists.IsCommentEnabled(id);
    }
}

/// <summary>Attribute removal (AttributeHelper).</summary>
internal static partial class AttributeText
{
    /// <summary>Removes the leading attribute groups, e.g. "[In] int x" gives "int x".</summary>
    public static void RemoveAttribute(ref string text)
    {
        if (StringExtensions.StartsWith(text.TrimStart(), '['))
        {
            // Only the leading groups: the brackets of an array type after them ("[In] int[] a")
            // stay.
            string attributeList, attributeName, attributeArguments;
            bool hasAttribute;
            DeclarationParser.StripAttributes(ref text, out attributeList, out attributeName, out hasAttribute, out attributeArguments);
        }
    }
    public static void Remove(ref string line)
    {
        RemoveAttribute(ref line);
    }
}

/// <summary>Type-name helpers (ObjectInfo, the symbol passes' type registry).</summary>
internal static partial class TypeNames
{
    public static bool TryGetVariableType(string expression, bool lookUpMembers, out string typeName, out string typeArguments, out string arraySuffix)
    {
        return _g1378._g149(expression, lookUpMembers, out typeName, out typeArguments, out arraySuffix);
    }
    public static T FindByArity<T>(string typeName, int arity, List<T> items) where T : NamedElement
    {
        return _g1378._g1428<T>(typeName, arity, items);
    }
    public static bool NamesMatch(string name, string candidate)
    {
        return _g1378.Copyright_LorriVik_g1430(name, candidate);
    }
    /// <summary>
    /// The key a type has in a method signature: its last name part without type arguments, so
    /// "System.Collections.Generic.List&lt;T&gt;" and "List(Of T)" both give "List".
    /// </summary>
    public static string GetTypeKey(string typeName)
    {
        return CharacterExtensionMethods.LastIdentifier(StatementText.GetNameWithoutTypeArguments(typeName));
    }
    /// <summary>The full name of a type declared in the converted code, or the name as given.</summary>
    public static string GetFullName(string typeName, int arity)
    {
        TypeDetails details = TypeRegistry.FindType(typeName, arity);
        if (details != null)
        {
            return details.FullName;
        }
        return typeName;
    }
}

/// <summary>Delegate and lambda tests over the symbol passes' delegate table (CodeDetails).</summary>
internal static partial class Delegates
{
    public static bool IsDelegateType(string typeName, int arity)
    {
        return CodeDetails.IsDelegate(typeName, arity);
    }
    /// <summary>
    /// True for a lambda or anonymous method: a parameter list ("x", "(a, b)" or nothing) followed
    /// by "=>", an anonymous "delegate", or a VB lambda opener (Function, Sub, optionally Async).
    /// </summary>
    public static bool IsLambda(string text)
    {
        string trimmed = text.Trim();
        if (StringExtensions.StartsWithExact(trimmed, "=>"))
        {
            return true;
        }
        string[] openers = { "Function", "Sub", "async Function", "async Sub", "Async Function", "Async Sub", Keywords.CSDelegate };
        string unwrapped = trimmed.TrimStart('(').TrimStart();
        foreach (string opener in openers)
        {
            if (StringFunctions.StartsWithWord(unwrapped, opener, false, true))
            {
                return true;
            }
        }
        int arrowIndex = StringFunctions.IndexOfOutsideStrings(trimmed, "=>", 0, true, true);
        if (arrowIndex > 0)
        {
            string parameters = trimmed.Substring(0, arrowIndex).Trim();
            if (StringFunctions.StartsWithWord(parameters, "async", false, true))
            {
                parameters = parameters.Substring("async".Length).Trim();
            }
            if (CharacterExtensionMethods.IsValidIdentifier(parameters))
            {
                return true;
            }
            if (StringExtensions.StartsWith(parameters, '(') && DelimiterHelper.FindClosing(parameters, 0, BracketType.Round) == parameters.Length - 1)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Splits "target += handler" (or "-=") into its two sides. foundTokens is true when the
    /// handler is already a delegate (a lambda, an AddressOf or a New delegate creation), so no
    /// AddressOf needs to be put before it.
    /// </summary>
    public static void BinaryDelegateComponents(string line, HandlerStatementType kind, out string lhs, out string rhs, out bool foundTokens, out int indexOfOperator, out int operatorLength)
    {
        string op = kind == HandlerStatementType.AddHandlerStatement ? "+=" : "-=";
        operatorLength = op.Length;
        indexOfOperator = StringFunctions.IndexOfOutsideStrings(line, op, 0, true, true);
        if (indexOfOperator == -1)
        {
            lhs = "";
            rhs = "";
            foundTokens = false;
            return;
        }
        lhs = line.Substring(0, indexOfOperator).Trim();
        rhs = line.Substring(indexOfOperator + op.Length).Trim().TrimEnd(';', ' ');
        string unwrapped = rhs.TrimStart('(').TrimStart();
        foundTokens = IsLambda(rhs) || StringFunctions.StartsWithWord(unwrapped, Keywords.VBAddressOf, false, true) || StringFunctions.StartsWithWord(unwrapped, Keywords.VBNew, false, true) || StringFunctions.StartsWithWord(unwrapped, Keywords.CSNew, false, true);
    }
}

/// <summary>
/// The user's code: its symbol table (_g2191, filled by the symbol passes through MemberRegistry
/// and TypeRegistry) and keyword test (VariousModule).
/// </summary>
internal static partial class CodeModel
{
    public static bool IsInterface(string typeName, int arity)
    {
        return _g2191._g172(typeName, arity);
    }
    public static bool TryGetMethodSignature(string typeName, string typeArguments, int arity, string methodName, int parameterCount, List<string> parameterTypes, string modifierSignature, out string declaringType, out string declaringTypeArguments, out List<string> signatureParameterTypes, out string signatureReturnType, bool excludeSameType)
    {
        return _g2191.Copyright_LorriVik_g175(typeName, typeArguments, arity, methodName, parameterCount, parameterTypes, modifierSignature, out declaringType, out declaringTypeArguments, out signatureParameterTypes, out signatureReturnType, excludeSameType);
    }
    public static bool TypeHasMember(string typeName, string memberName, int arity, out string declaringType, bool excludeSameType)
    {
        return _g2191._g176(typeName, memberName, arity, out declaringType, excludeSameType);
    }
    /// <summary>A local variable (_g1256) or a field (_g1258) of the code being converted.</summary>
    public static bool IsVariableName(string name)
    {
        return _g2191._g1256(name) || _g2191._g1258(name);
    }
    /// <summary>A method declared in the code being converted (recorded by the Members pass).</summary>
    public static bool IsMethodName(string name)
    {
        return MemberRegistry.IsMethod(name);
    }
    public static bool IsKeyword(string name)
    {
        return VariousModule.IsSourceKeyword(name);
    }
}

/// <summary>The two assembly sets: the framework (g540) and the referenced assemblies (_g539).</summary>
internal static partial class ExternalTypes
{
    public static AssemblyTypeSet Framework { get { return new AssemblyTypeSet(_g537.Copyright_LorriVik_g540); } }
    public static AssemblyTypeSet Referenced { get { return new AssemblyTypeSet(_g537._g539); } }
}

/// <summary>Types declared in the converted code (the symbol passes' registry).</summary>
internal static partial class DeclaredTypes
{
    /// <summary>True for a declared class, struct or enum with this name and arity.</summary>
    public static bool IsNonInterfaceType(string typeName, int arity)
    {
        TypeDetails details = TypeRegistry.FindType(typeName, arity);
        return details != null && details.Category != TypeKind.InterfaceType && details.Category != TypeKind.None;
    }
}

/// <summary>Conversion options the readable files read that the option classes do not hold.</summary>
internal static partial class ConversionOptions
{
    /// <summary>Lambdas are checked (and noted) unless the user turned it off.</summary>
    public static bool CheckLambdaExpressions
    {
        get { return System.Convert.ToBoolean(TorbeLio.GetOptionValue("Check lambda expressions", "true")); }
        set { TorbeLio.SetOptionValue("Check lambda expressions", value.ToString()); }
    }
}

/// <summary>
/// One assembly set (_g156) seen through the names ProjectConversionHelpers gives it: each member
/// forwards to the numbered member of the set, or of its loaders (_g1733), that does the same.
/// </summary>
internal partial class AssemblyTypeSet
{
    private readonly _g156 types;

    public AssemblyTypeSet(_g156 types)
    {
        this.types = types;
    }
    public bool IsInterface(string typeName, int arity)
    {
        return types._g172(typeName, arity);
    }
    public bool TryGetMethodSignature(string typeName, string typeArguments, int arity, string methodName, int parameterCount, List<string> parameterTypes, string modifierSignature, out string declaringType, out string declaringTypeArguments, out List<string> signatureParameterTypes, out string signatureReturnType, bool excludeSameType)
    {
        foreach (_g1733 loader in types.Loaders)
        {
            if (loader.Copyright_LorriVik_g175(typeName, typeArguments, arity, methodName, parameterCount, parameterTypes, modifierSignature, out declaringType, out declaringTypeArguments, out signatureParameterTypes, out signatureReturnType, excludeSameType))
            {
                return true;
            }
        }
        declaringType = "";
        declaringTypeArguments = "";
        signatureParameterTypes = null;
        signatureReturnType = "";
        return false;
    }
    public bool TypeHasMember(string typeName, string memberName, int arity, out string declaringType, bool excludeSameType)
    {
        return types._g176(typeName, memberName, arity, out declaringType, excludeSameType);
    }
}
