using System.Collections.Generic;
using System.Text;

// The small registries and line helpers the symbol passes (CodeDetails.AcquireCodeDetails, the
// main version's g405._g419) use under their readable names. No A1 class holds these stores, so
// they are written here from CodeDetails' calls; each is emptied by CodeDetails._g409.

/// <summary>The kind of project being converted (the designer and web site rules depend on it).</summary>
internal partial class ProjectTypes
{
    /// <summary>A web site: a folder with a web.config and no project file (CodeModel.IsWebSite).</summary>
    public const string WebSite = "WebSite";
    /// <summary>A web project (WebProjectSupport.IsWebProject).</summary>
    public const string WebProject = "WebProject";

    /// <summary>True when the code being converted belongs to a project of this kind.</summary>
    public static bool IsCurrentKind(string projectKind)
    {
        if (projectKind == WebSite)
        {
            return CodeModel.IsWebSite;
        }
        if (projectKind == WebProject)
        {
            return WebProjectSupport.IsWebProject;
        }
        return false;
    }

    /// <summary>
    /// A class whose designer part lives outside the C# code (a XAML file registered by
    /// ProjectConversion.RegisterXamlClass, _g1911._g1931) has its access and base type there.
    /// </summary>
    public static bool TryGetDesignerBase(string className, out string access, out string baseType)
    {
        return ProjectConversion.TryGetXamlClass(className, out access, out baseType);
    }
}

/// <summary>
/// One base-type relation the Types pass finds: the base as written, its short name, the type
/// that derives from it and the base's number of type arguments.
/// </summary>
internal partial class BaseTypeEntry
{
    public string Name { get; private set; }
    public string ShortName { get; private set; }
    public string DerivedType { get; private set; }
    public int Arity { get; private set; }

    public BaseTypeEntry(string name, string shortName, string derivedType, int arity)
    {
        Name = name;
        ShortName = shortName;
        DerivedType = derivedType;
        Arity = arity;
    }
}

/// <summary>A list of base-type relations, one per base and deriving type.</summary>
internal partial class BaseTypeList
{
    private readonly List<BaseTypeEntry> entries = new List<BaseTypeEntry>();

    public IReadOnlyList<BaseTypeEntry> Entries { get { return entries; } }

    public void Add(string name, string shortName, string derivedType, int arity)
    {
        foreach (BaseTypeEntry entry in entries)
        {
            if (entry.Name == name && entry.DerivedType == derivedType && entry.Arity == arity)
            {
                return;
            }
        }
        entries.Add(new BaseTypeEntry(name, shortName, derivedType, arity));
    }

    /// <summary>True when some type derives from a base of this name (full or short).</summary>
    public bool Contains(string name)
    {
        foreach (BaseTypeEntry entry in entries)
        {
            if (entry.Name == name || entry.ShortName == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The bases recorded for the type (by its short name), in declaration order.</summary>
    public List<BaseTypeEntry> GetBasesOf(string derivedType)
    {
        List<BaseTypeEntry> bases = new List<BaseTypeEntry>();
        foreach (BaseTypeEntry entry in entries)
        {
            if (entry.DerivedType == derivedType)
            {
                bases.Add(entry);
            }
        }
        return bases;
    }

    public void Clear()
    {
        entries.Clear();
    }
}

/// <summary>
/// The inheritance the symbol passes find: the base classes of the declared classes (the Types
/// pass; their assembly members are loaded for the conversion), every base type including base
/// interfaces, and the bases of types the code does not declare.
/// </summary>
internal partial class Inheritance
{
    private static readonly BaseTypeList baseClasses = new BaseTypeList();
    private static readonly BaseTypeList baseTypes = new BaseTypeList();
    private static readonly List<BaseTypeEntry> externalBases = new List<BaseTypeEntry>();

    /// <summary>Base classes of the declared classes.</summary>
    public static BaseTypeList BaseClasses { get { return baseClasses; } }
    /// <summary>Base classes and base interfaces of the declared types.</summary>
    public static BaseTypeList BaseTypes { get { return baseTypes; } }
    /// <summary>Bases recorded by the BaseClasses pass for types of unknown kind: name, type-argument text, arity.</summary>
    public static IReadOnlyList<BaseTypeEntry> ExternalBases { get { return externalBases; } }

    public static bool IsProjectType(string projectKind)
    {
        return ProjectTypes.IsCurrentKind(projectKind);
    }

    /// <summary>
    /// True when the type is declared in the code being converted or found in the framework or
    /// referenced assemblies.
    /// </summary>
    public static bool IsKnown(string typeName)
    {
        string name = StatementText.GetNameWithoutTypeArguments(typeName);
        if (TypeNames.IsDeclared(name) || TypeNames.IsDeclared(CharacterExtensionMethods.LastIdentifier(name)) || TypeRegistry.IsDeclaredTypeName(name))
        {
            return true;
        }
        string shortName = CharacterExtensionMethods.LastIdentifier(name);
        return _g537._g539.IsKnownTypeName(shortName) || _g537.Copyright_LorriVik_g540.IsKnownTypeName(shortName);
    }

    /// <summary>Records the base of a type whose kind is still unknown, once per base.</summary>
    public static void AddExternalBase(string baseName, string typeArgumentText, int arity)
    {
        foreach (BaseTypeEntry entry in externalBases)
        {
            if (entry.Name == baseName && entry.Arity == arity)
            {
                return;
            }
        }
        externalBases.Add(new BaseTypeEntry(baseName, typeArgumentText, TypeContext.ScopeName, arity));
    }

    public static void Clear()
    {
        baseClasses.Clear();
        baseTypes.Clear();
        externalBases.Clear();
    }
}

/// <summary>A static method found by the Types pass: callable as Type.Method(...) from anywhere.</summary>
internal partial class StaticMethodInfo
{
    public string Name { get; private set; }
    public string ScopeName { get; private set; }
    public bool IsProperty { get; private set; }
    public bool IsExtension { get; private set; }
    public bool IsFunction { get; private set; }
    public int MinArguments { get; private set; }
    public int MaxArguments { get; private set; }
    public bool IsPublic { get; private set; }
    public bool ReturnsArray { get; private set; }

    public StaticMethodInfo(string name, string scopeName, bool isProperty, bool isExtension, bool isFunction, int minArguments, int maxArguments, bool isPublic, bool returnsArray)
    {
        Name = name;
        ScopeName = scopeName;
        IsProperty = isProperty;
        IsExtension = isExtension;
        IsFunction = isFunction;
        MinArguments = minArguments;
        MaxArguments = maxArguments;
        IsPublic = isPublic;
        ReturnsArray = returnsArray;
    }
}

/// <summary>
/// What the passes know per scope (the qualified name of a type): the declared types and whether
/// they are public, their static methods, and the external base classes of types whose kind the
/// Types pass could not tell.
/// </summary>
internal static partial class ScopeIndex
{
    private static readonly Dictionary<string, bool> typeScopes = new Dictionary<string, bool>();
    private static readonly Dictionary<string, List<StaticMethodInfo>> staticMethodsByName = new Dictionary<string, List<StaticMethodInfo>>();
    private static readonly Dictionary<string, List<string>> baseClassesByScope = new Dictionary<string, List<string>>();

    public static void AddType(string scopeName, bool isPublic)
    {
        bool existing;
        if (typeScopes.TryGetValue(scopeName, out existing))
        {
            // A partial type is public when any part says so.
            typeScopes[scopeName] = existing || isPublic;
        }
        else
        {
            typeScopes.Add(scopeName, isPublic);
        }
    }

    public static bool IsTypeScope(string scopeName)
    {
        return typeScopes.ContainsKey(scopeName);
    }

    public static bool IsPublicType(string scopeName)
    {
        bool isPublic;
        return typeScopes.TryGetValue(scopeName, out isPublic) && isPublic;
    }

    public static void AddStaticMethod(string methodName, string scopeName, bool isProperty, bool isExtension, bool isFunction, int minArguments, int maxArguments, bool isPublic, bool returnsArray)
    {
        List<StaticMethodInfo> methods;
        if (!staticMethodsByName.TryGetValue(methodName, out methods))
        {
            methods = new List<StaticMethodInfo>();
            staticMethodsByName.Add(methodName, methods);
        }
        methods.Add(new StaticMethodInfo(methodName, scopeName, isProperty, isExtension, isFunction, minArguments, maxArguments, isPublic, returnsArray));
    }

    /// <summary>The static method of this name in the scope that takes this many arguments, or null.</summary>
    public static StaticMethodInfo FindStaticMethod(string methodName, string scopeName, int argumentCount)
    {
        List<StaticMethodInfo> methods;
        if (staticMethodsByName.TryGetValue(methodName, out methods))
        {
            foreach (StaticMethodInfo method in methods)
            {
                if ((scopeName.Length == 0 || method.ScopeName == scopeName || StringExtensions.EndsWithExact(method.ScopeName, "." + scopeName)) && argumentCount >= method.MinArguments && argumentCount <= method.MaxArguments)
                {
                    return method;
                }
            }
        }
        return null;
    }

    public static bool IsStaticMethod(string methodName)
    {
        return staticMethodsByName.ContainsKey(methodName);
    }

    public static void AddBaseClass(string scopeName, string baseName)
    {
        List<string> bases;
        if (!baseClassesByScope.TryGetValue(scopeName, out bases))
        {
            bases = new List<string>();
            baseClassesByScope.Add(scopeName, bases);
        }
        if (!bases.Contains(baseName))
        {
            bases.Add(baseName);
        }
    }

    public static List<string> GetBaseClasses(string scopeName)
    {
        List<string> bases;
        if (baseClassesByScope.TryGetValue(scopeName, out bases))
        {
            return bases;
        }
        return new List<string>();
    }

    public static void Clear()
    {
        typeScopes.Clear();
        staticMethodsByName.Clear();
        baseClassesByScope.Clear();
    }
}

/// <summary>The types each scanned file declares (emptied at the start of every pass).</summary>
internal static partial class FileTypes
{
    private static readonly Dictionary<string, List<string>> typesByFile = new Dictionary<string, List<string>>();

    public static void Add(string fileName, string typeName)
    {
        string key = fileName ?? "";
        List<string> types;
        if (!typesByFile.TryGetValue(key, out types))
        {
            types = new List<string>();
            typesByFile.Add(key, types);
        }
        if (!types.Contains(typeName))
        {
            types.Add(typeName);
        }
    }

    public static List<string> GetTypes(string fileName)
    {
        List<string> types;
        if (typesByFile.TryGetValue(fileName ?? "", out types))
        {
            return types;
        }
        return new List<string>();
    }

    public static bool IsDeclaredIn(string fileName, string typeName)
    {
        return GetTypes(fileName).Contains(typeName);
    }

    public static void Clear()
    {
        typesByFile.Clear();
    }
}

/// <summary>A declared method that returns an array: a call to it looks like array indexing.</summary>
internal partial class ArrayMethodInfo
{
    public string Name { get; private set; }
    public string ReturnType { get; private set; }
    public int MinArguments { get; private set; }
    public int MaxArguments { get; private set; }
    public bool IsProperty { get; private set; }

    public ArrayMethodInfo(int minArguments, int maxArguments, string name, string returnType, bool isProperty)
    {
        MinArguments = minArguments;
        MaxArguments = maxArguments;
        Name = name;
        ReturnType = returnType;
        IsProperty = isProperty;
    }
}

/// <summary>
/// The declared methods returning arrays, with the argument counts they accept, so "F(1)(2)" or
/// "F(1)" can be told apart from indexing an array field F.
/// </summary>
internal static partial class ArrayMethods
{
    private static readonly Dictionary<string, List<ArrayMethodInfo>> methodsByName = new Dictionary<string, List<ArrayMethodInfo>>();

    public static void Add(int minArguments, int maxArguments, string name, string returnType, bool isProperty)
    {
        List<ArrayMethodInfo> methods;
        if (!methodsByName.TryGetValue(name, out methods))
        {
            methods = new List<ArrayMethodInfo>();
            methodsByName.Add(name, methods);
        }
        methods.Add(new ArrayMethodInfo(minArguments, maxArguments, name, returnType, isProperty));
    }

    /// <summary>True when a declared array-returning method of this name takes this many arguments.</summary>
    public static bool IsArrayMethodCall(string name, int argumentCount)
    {
        List<ArrayMethodInfo> methods;
        if (methodsByName.TryGetValue(name, out methods))
        {
            foreach (ArrayMethodInfo method in methods)
            {
                if (argumentCount >= method.MinArguments && argumentCount <= method.MaxArguments)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool Contains(string name)
    {
        return methodsByName.ContainsKey(name);
    }

    public static void Clear()
    {
        methodsByName.Clear();
    }
}

/// <summary>Brace and body tests of the symbol passes.</summary>
internal static partial class BodyScanner
{
    /// <summary>A line that only closes a block: "}" possibly followed by ")", "," or ";".</summary>
    public static bool IsClosingBrace(string trimmedLine)
    {
        return trimmedLine.Length > 0 && trimmedLine[0] == '}' && trimmedLine.Substring(1).Trim(' ', '\t', ';', ')', ',').Length == 0;
    }

    /// <summary>
    /// True when a block follows the declaration: the next code line opens it ("{" on its own
    /// line, as the pre-pass leaves blocks), or the line ends in "=>" and the body continues on
    /// the next lines. Braces on the line itself ("int X { get; set; }") are no following block.
    /// </summary>
    public static bool HasInlineBody(string line, List<string> lines, int lineIndex)
    {
        if (StringExtensions.EndsWithExact(line.TrimEnd(), "=>"))
        {
            return true;
        }
        int next = NextCodeLine(lines, lineIndex);
        return next > -1 && lines[next].Trim().StartsWith("{", System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Marks the body of the declaration on lines[lineIndex] as consumed ("ignore"), so the pass
    /// does not read it: the block that starts on the line or on the next code line, up to its
    /// closing brace. The header line itself is kept.
    /// </summary>
    public static void MarkBody(List<string> lines, int lineIndex)
    {
        MarkBody(lines[lineIndex], lines, lineIndex);
    }

    /// <summary>Marks the body after the header text (the line as the pass has prepared it).</summary>
    private static void MarkBody(string header, List<string> lines, int lineIndex)
    {
        int depth = BraceBalance(header);
        int index = lineIndex + 1;
        if (StringFunctions.IndexOfOutsideStrings(header, '{', 0) == -1)
        {
            int next = NextCodeLine(lines, lineIndex);
            if (next == -1 || !lines[next].Trim().StartsWith("{", System.StringComparison.Ordinal))
            {
                return;
            }
            index = next;
        }
        else if (depth <= 0)
        {
            // The whole body stands on the header line.
            return;
        }
        for (; index < lines.Count; index++)
        {
            if (lines[index] == "ignore")
            {
                continue;
            }
            depth += BraceBalance(lines[index]);
            lines[index] = "ignore";
            if (depth <= 0)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Cuts the body off a declaration that has one ("{ ... }" or "=> ..."), leaving the bare
    /// header; body lines that follow are marked as consumed.
    /// </summary>
    public static void StripInlineBody(ref string line, List<string> lines, int lineIndex)
    {
        int arrowIndex = StringFunctions.IndexOfOutsideStrings(line, "=>", 0, true, true);
        int braceIndex = StringFunctions.IndexOfOutsideStrings(line, '{', 0);
        MarkBody(line, lines, lineIndex);
        int cut = arrowIndex > -1 && (braceIndex == -1 || arrowIndex < braceIndex) ? arrowIndex : braceIndex;
        if (cut > -1)
        {
            line = line.Substring(0, cut);
        }
        line = NameParser.TrimStatement(line);
    }

    private static int NextCodeLine(List<string> lines, int lineIndex)
    {
        for (int index = lineIndex + 1; index < lines.Count; index++)
        {
            string text = lines[index].Trim();
            if (text.Length == 0 || text == "ignore" || text.StartsWith(App.CommentToken, System.StringComparison.Ordinal) || text.StartsWith("#", System.StringComparison.Ordinal))
            {
                continue;
            }
            return index;
        }
        return -1;
    }

    private static int BraceBalance(string line)
    {
        return StringFunctions.CountChar(line, '{', false) - StringFunctions.CountChar(line, '}', false);
    }
}

/// <summary>Line preparation before a symbol pass classifies a line.</summary>
internal static partial class LinePreparer
{
    /// <summary>
    /// Takes out the converter's placeholder words, turns tabs into spaces and reduces runs of
    /// spaces outside string and character literals to one space.
    /// </summary>
    public static void Normalize(ref string line)
    {
        CodeText.RemoveApplicationSpecificText(ref line);
        StringBuilder result = new StringBuilder(line.Length);
        char quote = '\0';
        bool verbatim = false;
        for (int index = 0; index < line.Length; index++)
        {
            char ch = line[index];
            if (quote != '\0')
            {
                result.Append(ch);
                if (ch == quote)
                {
                    if (verbatim && index + 1 < line.Length && line[index + 1] == '"')
                    {
                        result.Append('"');
                        index++;
                    }
                    else if (verbatim || !IsEscaped(line, index))
                    {
                        quote = '\0';
                        verbatim = false;
                    }
                }
                continue;
            }
            if (ch == '"' || ch == '\'')
            {
                quote = ch;
                verbatim = ch == '"' && index > 0 && line[index - 1] == '@';
                result.Append(ch);
                continue;
            }
            if (ch == '\t')
            {
                ch = ' ';
            }
            if (ch == ' ' && result.Length > 0 && result[result.Length - 1] == ' ')
            {
                continue;
            }
            result.Append(ch);
        }
        line = result.ToString().TrimEnd();
    }

    /// <summary>
    /// Joins the following lines to a declaration whose round or square brackets are still open
    /// (a parameter list over several lines); the joined lines are marked consumed and their
    /// comments are added to the comment.
    /// </summary>
    public static void JoinContinuation(ref string line, List<string> lines, int lineIndex, ref string comment)
    {
        int next = lineIndex + 1;
        while (OpenBrackets(line) > 0 && next < lines.Count)
        {
            string text = lines[next];
            if (text == "ignore")
            {
                next++;
                continue;
            }
            string nextComment;
            text = text.TrimEnd('\r');
            NameParser.SplitComment(ref text, out nextComment, false);
            if (text.Trim() == "{" || text.Trim() == "}")
            {
                break;
            }
            line = line.TrimEnd() + " " + text.Trim();
            line = line.TrimEnd(';', ' ');
            if (nextComment != null && nextComment.Length > 0)
            {
                comment = comment == null || comment.Length == 0 ? nextComment : comment + " " + nextComment;
            }
            lines[next] = "ignore";
            next++;
        }
    }

    /// <summary>Removes the braces around enum members ("{ Red, Green }" gives "Red, Green").</summary>
    public static void StripEnumBraces(ref string line, out bool removedBraces)
    {
        removedBraces = false;
        int index;
        while ((index = StringFunctions.IndexOfOutsideStrings(line, '{', 0)) > -1)
        {
            line = line.Remove(index, 1);
            removedBraces = true;
        }
        while ((index = StringFunctions.IndexOfOutsideStrings(line, '}', 0)) > -1)
        {
            line = line.Remove(index, 1);
            removedBraces = true;
        }
        line = line.Trim().TrimEnd(';').Trim();
    }

    private static int OpenBrackets(string line)
    {
        return StringFunctions.CountChar(line, '(', false) - StringFunctions.CountChar(line, ')', false) + StringFunctions.CountChar(line, '[', false) - StringFunctions.CountChar(line, ']', false);
    }

    private static bool IsEscaped(string text, int index)
    {
        int backslashes = 0;
        for (int position = index - 1; position >= 0 && text[position] == '\\'; position--)
        {
            backslashes++;
        }
        return backslashes % 2 == 1;
    }
}
