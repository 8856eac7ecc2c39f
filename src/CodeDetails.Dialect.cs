using System.Collections.Generic;
using System.Text;

// The helper names CodeDetails.cs uses for helpers already in the tree: each member forwards to
// the member doing the same thing (shared_names.md §3.1b, §3.2, §3.3, §3.7).

/// <summary>The line classifier of the symbol passes (ProjectConversionHelpers).</summary>
internal static partial class Declarations
{
    public static StatementKind Classify(string line, bool followedByBlock, string className)
    {
        return ProjectConversionHelpers.GetLineType(line, followedByBlock, className);
    }
    public static string GetAccessModifier(string line)
    {
        return ProjectConversionHelpers.GetContainingAccessModifier(line);
    }
    public static bool HasExplicitAccess(string line)
    {
        return ProjectConversionHelpers.LineHasAccessModifier(line);
    }
    public static string GetClassName(string line)
    {
        return ProjectConversionHelpers.GetClassName(line);
    }
    public static string GetStructName(string line)
    {
        return ProjectConversionHelpers.GetStructName(line);
    }
    public static string GetInterfaceName(string line, out bool isGeneric, List<string> typeParameters)
    {
        return ProjectConversionHelpers.GetInterfaceName(line, out isGeneric, typeParameters);
    }
    public static string GetMethodName(string line)
    {
        return ProjectConversionHelpers.GetMethodName(line);
    }
    /// <summary>A delegate's name is the name before its parameter list.</summary>
    public static string GetDelegateName(string line)
    {
        return ProjectConversionHelpers.GetMethodName(line);
    }
    /// <summary>The name after the enum keyword, e.g. "public enum Color : byte" gives "Color".</summary>
    public static string GetEnumName(string line)
    {
        int index = StringFunctions.IndexOfOutsideStrings(line, Keywords.CSEnum, 0, false, true);
        if (index == -1)
        {
            return "";
        }
        return CharacterExtensionMethods.FirstIdentifier(line.Substring(index + Keywords.CSEnum.Length).TrimStart());
    }
    public static string GetNamespaceName(string line)
    {
        return ProjectConversionHelpers.GetNamespaceName(line);
    }
    public static string GetReturnType(string line)
    {
        return ProjectConversionHelpers.GetReturnType(line);
    }
    /// <summary>
    /// The range of argument counts a method header accepts, as the symbol passes record it
    /// (CodeDetails passes minimum first, then maximum): the required parameters and all
    /// parameters. With paramArrayIsOpen set, a "params" parameter leaves the maximum open
    /// (int.MaxValue), as such a method takes any number of arguments.
    /// </summary>
    public static void CountParameters(string line, bool paramArrayIsOpen, out int minimumCount, out int maximumCount)
    {
        bool hasParamArray;
        DeclarationParser.CountParameters(line, out minimumCount, out maximumCount, out hasParamArray);
        if (paramArrayIsOpen && hasParamArray)
        {
            maximumCount = int.MaxValue;
        }
    }
    public static bool IsEventDeclaration(string line)
    {
        return ProjectConversionHelpers.LineIsExplicitlyImplementedEvent(line);
    }
    public static void ParseEvent(string line, out string eventName, out string eventType)
    {
        ProjectConversionHelpers.GetEventNameAndType(line, out eventName, out eventType);
    }
    public static void ParseInheritance(string header, TypeKind declarationKind, out string baseClass, out List<BaseTypeInfo> interfaces, out string baseClassTypeArgList, out List<string> baseClassTypeArguments, out List<string> interfaceDeclarations)
    {
        ProjectConversionHelpers.ParseBaseTypes(header, declarationKind, out baseClass, out interfaces, out baseClassTypeArgList, out baseClassTypeArguments, out interfaceDeclarations);
    }
    public static bool IsAbstract(string line)
    {
        return StringFunctions.IndexOfOutsideStrings(line, Keywords.CSAbstract, 0, false, true) > -1;
    }
    public static bool IsExtern(string line)
    {
        return StringFunctions.IndexOfOutsideStrings(line, Keywords.CSExtern, 0, false, true) > -1;
    }
    public static bool IsIndexer(string line)
    {
        return ProjectConversionHelpers.StatementHasIndexer(line);
    }
    /// <summary>True when the declared return type is an array, e.g. "int[] F()".</summary>
    public static bool HasArrayReturn(string line)
    {
        return StringExtensions.EndsWith(ProjectConversionHelpers.GetReturnType(line), ']');
    }
    /// <summary>True when the line subscribes (or removes) an event handler.</summary>
    public static bool IsStatement(string line, StatementKind kind, bool acceptSimpleHandlers, StringBuilder eventWireUpStatements)
    {
        HandlerStatementType handlerKind = kind == StatementKind.AddHandlerStatement ? HandlerStatementType.AddHandlerStatement : HandlerStatementType.RemoveHandlerStatement;
        return ProjectConversionHelpers.TranslateHandlerOperatorAndFindEventWireups(line, handlerKind, acceptSimpleHandlers, eventWireUpStatements);
    }
}

/// <summary>Ordinal start and end tests (StringExtensions).</summary>
internal static partial class TextEdges
{
    public static bool StartsWithText(string text, string start)
    {
        return StringExtensions.StartsWithExact(text, start);
    }
    public static bool StartsWithChar(string text, char start)
    {
        return StringExtensions.StartsWith(text, start);
    }
    public static bool EndsWithText(string text, string end)
    {
        return StringExtensions.EndsWithExact(text, end);
    }
    public static bool EndsWithChar(string text, char end)
    {
        return StringExtensions.EndsWith(text, end);
    }
}

/// <summary>Word search outside string literals (StringFunctions), type-name comparison (ObjectInfo).</summary>
internal static partial class TextSearch
{
    public static int IndexOfWord(string text, string word, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, word, start, anywhere, matchCase);
    }
    public static bool StartsWithWord(string text, string word, bool anywhere, bool matchCase)
    {
        return StringFunctions.StartsWithWord(text, word, anywhere, matchCase);
    }
    public static string[] Split(string text, char separator)
    {
        return StringFunctions.SplitOutsideGroups(text, separator);
    }
    public static bool EqualsQualified(string name, string candidate)
    {
        return _g1378.Copyright_LorriVik_g1430(name, candidate);
    }
}

/// <summary>Name helpers (CharacterExtensionMethods, ExpressionHelper).</summary>
internal static partial class NameParser
{
    public static string Unqualified(string name)
    {
        return CharacterExtensionMethods.LastIdentifier(name);
    }
    public static void SplitComment(ref string line, out string comment, bool alternate)
    {
        Copyright_LorriVik_g1315._g1341(ref line, out comment, alternate);
    }
    /// <summary>A bodiless declaration without its terminating semicolon.</summary>
    public static string TrimStatement(string line)
    {
        return line.TrimEnd().TrimEnd(';').TrimEnd();
    }
}

/// <summary>Identifier tests (CharacterExtensionMethods).</summary>
internal static partial class Identifiers
{
    /// <summary>A possibly qualified, possibly generic type name: every dotted part is an identifier.</summary>
    public static bool IsValidTypeName(string typeName)
    {
        string name = StatementText.GetNameWithoutTypeArguments(typeName);
        if (name.Length == 0)
        {
            return false;
        }
        foreach (string part in name.Split('.'))
        {
            if (!CharacterExtensionMethods.IsValidIdentifier(part.Trim()))
            {
                return false;
            }
        }
        return true;
    }
}

/// <summary>Type-parameter lists (GenericTypeArguments).</summary>
internal static partial class TypeParameters
{
    public static void Parse(string line, out List<string> typeParameters, out Dictionary<string, List<string>> constraints)
    {
        GenericTypeArguments.GetTypeParametersWithConstraints(line, out typeParameters, out constraints);
    }
    public static int CountTypeArguments(string typeArgumentList)
    {
        return GenericTypeArguments.CountTypeArguments(typeArgumentList);
    }
    public static List<string> GetTypeParameters(string line)
    {
        return GenericTypeArguments.GetDeclaredTypeParameters(line);
    }
}

/// <summary>Lookups by type name (ObjectInfo).</summary>
internal static partial class NameLookup
{
    public static T Find<T>(string name, Dictionary<string, T> items)
    {
        return ObjectInfo.FindByTypeName<T>(name, items);
    }
    public static T Find<T>(string name, int arity, List<T> items) where T : NamedElement
    {
        return _g1378._g1428<T>(name, arity, items);
    }
    public static bool Matches(string name, string candidate)
    {
        return _g1378.Copyright_LorriVik_g1430(name, candidate);
    }
    /// <summary>The CLR-style name of a generic type, e.g. "List" with 1 gives "List`1".</summary>
    public static string GenericName(string name, int typeArgumentCount)
    {
        return typeArgumentCount > 0 ? name + "`" + typeArgumentCount.ToString() : name;
    }
    /// <summary>The underlying type of an enum from its keyword, e.g. "byte".</summary>
    public static IntrinsicType ParseIntegralType(string typeName)
    {
        return _g1378._g1418(typeName);
    }
}

/// <summary>The symbol passes' timing and line trace (ConversionLog).</summary>
internal static partial class ConversionLog
{
    public static void TraceLine(string line, string stage, string fileName, bool recursive)
    {
        RecordLine(line, stage, fileName, recursive);
    }
    public static void LogTiming(string fileName, int elapsedMs, string stage)
    {
        LogFile(fileName, elapsedMs, stage);
    }
}

/// <summary>Type names collected while the collect flag (g1010._g1019) is set (_g1561._g1571).</summary>
internal static partial class CollectedNames
{
    public static void Add(string name)
    {
        _g1561._g1571(name);
    }
}

/// <summary>The per-line state the main pass resets before each line (_g252._g257).</summary>
internal static partial class LineState
{
    public static void Reset()
    {
        _g252._g257();
    }
}

/// <summary>
/// The type, namespace and method scope while the symbol passes scan (Copyright_LorriVik_g1010),
/// plus what the passes note about the type being read.
/// </summary>
internal static partial class TypeContext
{
    /// <summary>The qualified name of the innermost open type: namespace and nested types.</summary>
    public static string ScopeName { get { return Copyright_LorriVik_g1010.Copyright_LorriVik_g1060; } }
    public static string NamespaceName { get { return Copyright_LorriVik_g1010._g1058; } }
    public static int NamespaceDepth { get { return Copyright_LorriVik_g1010.Copyright_LorriVik_g1050; } }
    /// <summary>While set, type names are collected (g1010._g1019).</summary>
    public static bool CollectTypeNames { get { return Copyright_LorriVik_g1010._g1019; } }
    /// <summary>True while a symbol pass runs.</summary>
    public static bool IsAcquiring { get; set; }
    /// <summary>The file the scanned lines come from.</summary>
    public static string FileName { get; set; } = "";
    /// <summary>The base class of the type header just read.</summary>
    public static string BaseClassName { get; set; } = "";
    /// <summary>The base class's type arguments of the type header just read.</summary>
    public static List<string> BaseTypeArguments { get; set; }
    /// <summary>The generic arity of BaseClassName.</summary>
    public static int BaseClassArity { get; private set; }

    public static void Reset()
    {
        Copyright_LorriVik_g1010.Copyright_LorriVik_g1025();
        BaseClassName = "";
        BaseClassArity = 0;
        BaseTypeArguments = null;
    }
    public static string CurrentTypeName()
    {
        return Copyright_LorriVik_g1010._g1053();
    }
    public static void PushType(string name, List<string> typeParameters, Dictionary<string, List<string>> constraints)
    {
        Copyright_LorriVik_g1010._g1043(name, typeParameters, constraints);
    }
    public static void PopType()
    {
        Copyright_LorriVik_g1010._g1049();
    }
    public static void PushNamespace(string namespaceName)
    {
        Copyright_LorriVik_g1010._g1051(namespaceName);
    }
    public static void PopNamespace()
    {
        Copyright_LorriVik_g1010._g1052();
    }
    /// <summary>Opens a member: its method type parameters come into scope.</summary>
    public static void EnterMember(string declaration)
    {
        Copyright_LorriVik_g1010._g1028(declaration);
    }
    public static void ExitMember()
    {
        Copyright_LorriVik_g1010._g1029();
    }
    /// <summary>The base class and implemented interfaces become the open type's related types.</summary>
    public static void SetImplementedTypes(List<string> typeNames)
    {
        Copyright_LorriVik_g1010._g1046(typeNames);
    }
    public static void SetBaseClass(string baseName, int arity)
    {
        BaseClassName = baseName;
        BaseClassArity = arity;
    }
}

/// <summary>Whether the symbol passes are scanning (no conversion output is made meanwhile).</summary>
internal partial class ConversionState
{
    public static bool IsPreScanning { get; set; }
}

/// <summary>The names of the types declared in the code being converted (filled by the Types pass).</summary>
internal static partial class TypeNames
{
    private static readonly HashSet<string> declaredTypeNames = new HashSet<string>();

    public static void Add(string typeName)
    {
        declaredTypeNames.Add(typeName);
    }
    public static bool IsDeclared(string typeName)
    {
        return declaredTypeNames.Contains(typeName);
    }
    public static void Clear()
    {
        declaredTypeNames.Clear();
    }
}

/// <summary>A delegate declared in the code: its name, return type and parameter list.</summary>
internal partial class DelegateInfo : NamedElement
{
    public string Name { get; private set; }
    public string ReturnType { get; private set; }
    public string Parameters { get; private set; }
    /// <summary>The number of generic type parameters.</summary>
    public int Arity { get; private set; }
    int NamedElement.ScopeIndex { get { return Arity; } }

    public DelegateInfo(string name, string returnType, string parameters, int arity)
    {
        Name = name;
        ReturnType = returnType;
        Parameters = parameters;
        Arity = arity;
    }
}

/// <summary>Something found by its name.</summary>
internal partial class NamedItem
{
    public string Name { get; private set; }

    public NamedItem(string name)
    {
        Name = name;
    }
}

/// <summary>An open type body while a pass scans: the brace depth inside it.</summary>
internal partial class TypeBlock
{
    public int Depth;
}

/// <summary>An open namespace body while a pass scans: the brace depth inside it.</summary>
internal partial class NamespaceBlock
{
    public int Depth;
}

/// <summary>The method whose body the Members pass is reading.</summary>
internal partial class MethodDetails
{
    public string Name { get; private set; }
    /// <summary>Set when the body holds a yield statement (an iterator).</summary>
    public bool HasYield;

    public MethodDetails(string name)
    {
        Name = name;
    }
}

/// <summary>
/// A base class or implemented interface of a type: the name as written, its short name, its
/// generic name ("List`1") and its type-argument list.
/// </summary>
internal partial class BaseTypeInfo
{
    public string ShortName { get; private set; }
    public string Name { get; private set; }
    public string GenericName { get; private set; }
    public string TypeArguments { get; private set; }
    public int TypeArgumentCount { get { return GenericTypeArguments.CountTypeArguments(TypeArguments); } }

    public BaseTypeInfo(string shortName, string name, string genericName, string typeArguments)
    {
        ShortName = shortName;
        Name = name;
        GenericName = genericName;
        TypeArguments = typeArguments;
    }
}
