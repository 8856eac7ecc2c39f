/*
 * Rewrites one C# member header line in place as a VB declaration, and reports through out
 * parameters the block it opens, its return type, its name and any statements that must start its
 * body. _g1756 splits the trimmed line into an expression body, an accessor list, a head, a
 * bracketed parameter list and a tail. It then peels the modifiers off the head and branches on
 * four shapes: indexer, operator, method-like and property. The private helpers serve that path:
 * ConvertParameters and ConvertTypeParameters rewrite the bracketed lists, BodyYields and
 * FollowingAccessors read ahead in lines after lineIndex, and ImplementedMember supplies
 * Implements clauses. RegisterParameters runs only when registerParameters is set, before any
 * other conversion.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static partial class _g1738
{
    /// <summary>
    /// Converts a member header (method, constructor, destructor, operator, property or indexer)
    /// to its VB form: "public static int Add(int a, int b = 1)" becomes "Public Shared Function
    /// Add(ByVal a As Integer, Optional ByVal b As Integer = 1) As Integer". blockType tells the
    /// block the header opens, returnType the VB return type ("" for a Sub), memberName the name.
    /// A constructor initializer ": base(x)" comes back in extra as "MyBase.New(x)".
    /// </summary>
    public static void _g1756(ref string line, List<string> lines, int lineIndex, StringBuilder output, out _g1846 blockType, string currentType, bool inModule, bool isAutoProperty, bool isInterfaceMember, out string returnType, string attributes, List<string> baseTypes, string typeParameters, int typeParameterCount, out bool unsupported, bool registerParameters, List<string> renamedParameters, out string memberName, out bool isExtension, bool isPartial, Dictionary<string, string> renames, out string extra, out Copyright_LorriVik_g1550 memberInfo)
    {
        // A header that matches none of the later shapes keeps these defaults: a Sub with no
        // return type, no name, no extra statements and a null memberInfo.
        blockType = _g1846.SubBlock;
        returnType = "";
        unsupported = false;
        memberName = "";
        isExtension = false;
        extra = "";
        memberInfo = null;

        // Every rebuilt declaration starts with this indent, so the VB line stays at the original
        // column.
        string indent = StringFunctions.LeadingWhitespace(line);
        string text = line.Trim();
        string body = "";
        // Whichever of "=>" and "{" comes first decides the split. In "int X => new Y { }" the
        // arrow is first, so the brace belongs to the body and no accessor list is taken.
        int arrow = StringFunctions.IndexOfOutsideStrings(text, "=>", 0, true, true);
        int braceStart = StringFunctions.IndexOfOutsideStrings(text, '{', 0);
        if (arrow > -1 && (braceStart == -1 || arrow < braceStart))
        {
            // From "int Add(int a, int b) => a + b;" the body is "a + b", without its trailing
            // semicolon.
            body = text.Substring(arrow + 2).Trim().TrimEnd(';', ' ');
            text = text.Substring(0, arrow).Trim();
        }
        string accessorText = "";
        if (braceStart > -1 && (arrow == -1 || braceStart < arrow))
        {
            // accessorText keeps the brace and all that follows it, including a property
            // initializer as in "{ get; set; } = 5".
            accessorText = text.Substring(braceStart);
            text = text.Substring(0, braceStart).Trim();
        }
        // A bodiless header such as an interface or abstract method ends in ';', and that
        // semicolon would otherwise end up in tail.
        text = text.TrimEnd(';', ' ');

        // the parameter list: round brackets, or square ones for an indexer
        int open = -1;
        bool isIndexer = false;
        // An indexer is "this" followed by '['. A leading "this" on an extension parameter is
        // followed by a type name instead, so it does not match here.
        int thisIndex = StringFunctions.IndexOfWord(text, Keywords.CSThis, 0, false, true);
        if (thisIndex > -1 && StringFunctions.NextNonWhiteChar(text, thisIndex + Keywords.CSThis.Length) == '[')
        {
            isIndexer = true;
            open = text.IndexOf('[', thisIndex);
        }
        else
        {
            int depth = 0;
            // Finds the first '(' outside angle brackets. In "Func<int, (int, int)> Get()" the
            // tuple inside "<>" is skipped and the '(' of Get is taken.
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '<') depth++;
                else if (text[i] == '>') depth--;
                else if (text[i] == '(' && depth <= 0)
                {
                    // A type argument list already written "(Of T)" is part of a name, not the
                    // parameter list.
                    if (text.Substring(i + 1).TrimStart().StartsWith("Of ", StringComparison.Ordinal))
                    {
                        // Jumps past the whole "(Of ...)" group so that the search resumes after
                        // it.
                        int typeArgumentsClose = DelimiterHelper.FindClosing(text, i, _g231.Round);
                        if (typeArgumentsClose > i)
                        {
                            i = typeArgumentsClose;
                            continue;
                        }
                    }
                    open = i;
                    break;
                }
            }
        }
        // close stays -1 when no list was found; otherwise the matching bracket of the same kind
        // is searched for.
        int close = open > -1 ? DelimiterHelper.FindClosing(text, open, isIndexer ? _g231.Square : _g231.Round) : -1;
        // For "public static int Add(int a, int b = 1)": head is "public static int Add",
        // parameters is "int a, int b = 1" and tail is "". For a constructor, tail holds an
        // initializer such as ": base(x)".
        string head = open > -1 ? text.Substring(0, open).Trim() : text;
        string parameters = close > open && open > -1 ? text.Substring(open + 1, close - open - 1) : "";
        string tail = close > -1 ? text.Substring(close + 1).Trim() : "";
        // Parameters are registered from the raw C# text, before ConvertParameters rewrites it.
        if (registerParameters && parameters.Trim().Length > 0)
        {
            RegisterParameters(parameters, currentType);
        }

        // modifiers
        string[] modifierWords = new string[] { "public", "private", "protected", "internal", "static", "virtual", "override", "abstract", "sealed", "new", "extern", "unsafe", "async", "readonly", "partial", "implicit", "explicit" };
        string modifiers = "";
        bool found = true;
        // Passes repeat until one finds nothing, because C# modifiers come in any order. With
        // "static public int F", the first pass takes "static" and the second takes "public".
        while (found)
        {
            found = false;
            foreach (string word in modifierWords)
            {
                if (StringFunctions.StartsWithWord(head, word, false, true))
                {
                    modifiers += word + " ";
                    head = head.Substring(word.Length).TrimStart();
                    found = true;
                }
            }
        }
        // Pointer parameters or the unsafe modifier flag the member as unsupported, but the
        // conversion still goes on.
        if (modifiers.Contains("unsafe") || parameters.IndexOf('*') > -1)
            unsupported = true;
        // Each collected word carries a trailing space, so these tests with a space match whole
        // words.
        bool isStatic = modifiers.Contains("static ");
        bool isImplicit = modifiers.Contains("implicit ");
        bool isExplicit = modifiers.Contains("explicit ");
        // implicit and explicit are dropped here; the operator branch turns them into Widening or
        // Narrowing.
        string vbModifiers = modifiers.Replace("implicit ", "").Replace("explicit ", "");
        ConvertModifiers(ref vbModifiers, false, vbModifiers.Length > 0);
        vbModifiers = vbModifiers.Trim();
        bool hasAccess = vbModifiers.Contains("Public") || vbModifiers.Contains("Private") || vbModifiers.Contains("Protected") || vbModifiers.Contains("Friend");
        // Interface members get no modifiers at all. Other members with no access word become
        // Private, as in C#, except Overrides members, which get nothing added.
        if (isInterfaceMember)
            vbModifiers = "";
        else if (!hasAccess && !vbModifiers.Contains("Overrides"))
            vbModifiers = ("Private " + vbModifiers).Trim();
        // VB module members are shared implicitly, and Shared is not allowed there.
        if (inModule)
            StringFunctions.ReplaceWord(ref vbModifiers, "Shared", "", false, false, true);
        // Removing words can leave double spaces, which are collapsed here.
        vbModifiers = vbModifiers.Replace("  ", " ").Trim();
        string prefix = indent + (vbModifiers.Length > 0 ? vbModifiers + " " : "");

        string declaration;
        if (isIndexer)
        {
            string type = head.Substring(0, thisIndex > head.Length ? head.Length : head.Length).Trim();
            // For "public int this[int i]", head after the modifiers is "int this", so the type is
            // "int".
            int thisInHead = StringFunctions.IndexOfWord(head, Keywords.CSThis, 0, false, true);
            if (thisInHead > -1)
                type = head.Substring(0, thisInHead).Trim();
            returnType = _g1823._g1839(type);
            memberName = "Item";
            blockType = _g1846.PropertyBlock;
            // A VB indexer is the default property Item, so Default goes before the access
            // modifiers. ReadOnly/WriteOnly is decided from the accessor list on this line, or
            // else from the lines that follow.
            declaration = indent + "Default " + prefix.TrimStart() + "Property Item(" + ConvertParameters(parameters, renamedParameters, out isExtension) + ") As " + returnType;
            ReadOnlyWriteOnly(accessorText.Length > 0 ? accessorText : FollowingAccessors(lines, lineIndex), ref declaration);
        }
        else if (StringFunctions.IndexOfWord(head, "operator", 0, false, true) > -1)
        {
            int opIndex = StringFunctions.IndexOfWord(head, "operator", 0, false, true);
            string type = head.Substring(0, opIndex).Trim();
            // For a conversion such as "implicit operator Money(decimal d)", the type is empty and
            // symbol is "Money", which becomes the CType return type.
            string symbol = head.Substring(opIndex + "operator".Length).Trim();
            blockType = _g1846.OperatorBlock;
            string converted = ConvertParameters(parameters, renamedParameters, out isExtension);
            if (isImplicit || isExplicit)
            {
                returnType = _g1823._g1839(symbol);
                memberName = "CType";
                declaration = prefix + (isImplicit ? "Widening" : "Narrowing") + " Operator CType(" + converted + ") As " + returnType;
            }
            else
            {
                returnType = _g1823._g1839(type);
                memberName = symbol;
                string vbSymbol = symbol;
                // Operators missing from the switch, such as +, -, * or <, keep their C# spelling.
                switch (symbol)
                {
                    case "==": vbSymbol = "="; break;
                    case "!=": vbSymbol = "<>"; break;
                    case "%": vbSymbol = "Mod"; break;
                    case "!": vbSymbol = "Not"; break;
                    case "&": vbSymbol = "And"; break;
                    case "|": vbSymbol = "Or"; break;
                    case "^": vbSymbol = "Xor"; break;
                    case "true": vbSymbol = "IsTrue"; break;
                    case "false": vbSymbol = "IsFalse"; break;
                    // VB cannot overload ++ or --, so the declaration is still built but the
                    // member is flagged as unsupported.
                    case "++": case "--": unsupported = true; break;
                }
                declaration = prefix + "Operator " + vbSymbol + "(" + converted + ") As " + returnType;
            }
        }
        else if (open > -1)
        {
            // For "List<T> Map<T>", the type list "<T>" is stripped first, so name is "Map",
            // typeParameterList is "<T>" and type is "List<T>".
            string name = CharacterExtensionMethods.LastIdentifier(StripTypeParameters(head, out string typeParameterList));
            // Math.Max keeps the substring length at zero or more.
            string type = head.Substring(0, Math.Max(0, head.Length - name.Length - typeParameterList.Length)).Trim();
            memberName = name;
            string converted = ConvertParameters(parameters, renamedParameters, out isExtension);
            // tail is passed by ref so that its where clauses are consumed into the Of list.
            string ofList = typeParameterList.Length > 0 ? ConvertTypeParameters(typeParameterList, ref tail) : "";
            // A destructor always becomes the same Finalize override, whatever its modifiers.
            if (name.StartsWith("~", StringComparison.Ordinal) || head.StartsWith("~", StringComparison.Ordinal))
            {
                memberName = "Finalize";
                declaration = indent + "Protected Overrides Sub Finalize()";
                blockType = _g1846.SubBlock;
            }
            else if (type.Length == 0 && (name == currentType || currentType.Length == 0))
            {
                memberName = "New";
                blockType = _g1846.SubBlock;
                // A static constructor keeps only the indent and Shared, dropping every other
                // modifier.
                if (isStatic)
                    prefix = indent + "Shared ";
                declaration = prefix + "Sub New(" + converted + ")";
                // ": base(x, y)" gives "MyBase.New(x, y)"; any other target, such as this, gives
                // "Me.New(...)". tail is cleared even when no '(' follows.
                if (tail.StartsWith(":", StringComparison.Ordinal))
                {
                    string initializer = tail.Substring(1).Trim();
                    int argsOpen = initializer.IndexOf('(');
                    if (argsOpen > -1)
                    {
                        string target = initializer.Substring(0, argsOpen).Trim();
                        string arguments = initializer.Substring(argsOpen);
                        extra = (target == "base" ? "MyBase" : "Me") + ".New" + arguments;
                    }
                    tail = "";
                }
            }
            else if (type == "void")
            {
                blockType = _g1846.SubBlock;
                declaration = prefix + "Sub " + name + ofList + "(" + converted + ")";
            }
            else
            {
                blockType = _g1846.FunctionBlock;
                returnType = _g1823._g1839(type);
                // A body with "yield" makes an iterator.
                declaration = prefix + (BodyYields(lines, lineIndex) ? "Iterator " : "") + "Function " + name + ofList + "(" + converted + ") As " + returnType;
            }
            // The Extension attribute goes ahead of the modifiers, right after the indent.
            if (isExtension)
                declaration = indent + "<System.Runtime.CompilerServices.Extension> " + declaration.TrimStart();
        }
        else
        {
            // a property: "Type Name"
            string name = CharacterExtensionMethods.LastIdentifier(head);
            // For "public string Name", the head after the modifiers is "string Name", giving type
            // "string".
            string type = head.Substring(0, head.Length - name.Length).Trim();
            memberName = name;
            returnType = _g1823._g1839(type);
            blockType = _g1846.PropertyBlock;
            string initializer = "";
            // The initializer is taken only from an '=' after the first '}'. So "set { x = value;
            // }" yields no initializer, while "{ get; } = 5" yields "5".
            int equals = StringFunctions.IndexOfOutsideStrings(accessorText, '=', 0);
            if (equals > -1 && accessorText.IndexOf('}') < equals)
                initializer = accessorText.Substring(equals + 1).Trim().TrimEnd(';', ' ');
            // An auto property converts to a single VB line, so it opens no block.
            if (isAutoProperty || IsAutoAccessorList(accessorText))
            {
                declaration = prefix + "Property " + name + " As " + returnType + (initializer.Length > 0 ? " = " + initializer : "");
                ReadOnlyWriteOnly(accessorText, ref declaration);
                blockType = _g1846.NoBlock;
            }
            else
            {
                // A property with accessor bodies gets "()" and stays a PropertyBlock, whose
                // accessors are read from this line or the lines that follow.
                declaration = prefix + "Property " + name + "() As " + returnType;
                ReadOnlyWriteOnly(accessorText.Length > 0 ? accessorText : FollowingAccessors(lines, lineIndex), ref declaration);
            }
            // The replacement works only because the declaration still holds prefix directly
            // before "Property ".
            if (body.Length > 0)
            {
                // expression-bodied property: read-only
                declaration = declaration.Replace(prefix + "Property ", prefix + "ReadOnly Property ");
            }
        }

        // interface implementations: "IFoo.Bar" names
        int dot = memberName.LastIndexOf('.');
        // An explicit implementation "IFoo.Bar" is declared as Bar with " Implements IFoo.Bar"
        // appended.
        if (dot > -1)
        {
            string implemented = memberName;
            memberName = memberName.Substring(dot + 1);
            declaration = declaration.Replace(implemented, memberName) + " Implements " + implemented;
        }
        else if (!isInterfaceMember && baseTypes != null && memberName.Length > 0
            && (blockType == _g1846.FunctionBlock || blockType == _g1846.SubBlock || blockType == _g1846.PropertyBlock || blockType == _g1846.NoBlock))
        {
            // Only Functions, Subs and properties are looked up in the base types. isProperty is
            // true for property blocks and auto properties.
            string implemented = ImplementedMember(baseTypes, memberName, blockType != _g1846.FunctionBlock && blockType != _g1846.SubBlock);
            if (implemented.Length > 0)
                declaration = declaration + " Implements " + implemented;
        }
        // renames is keyed by the final short name, so it applies after any "IFoo." part is
        // removed.
        if (renames != null && renames.TryGetValue(memberName, out string newName))
        {
            declaration = StringFunctions.WithWordReplaced(declaration, memberName, newName, false, false, true);
            memberName = newName;
        }
        // An expression body becomes the body's statement, put after any constructor initializer
        // on a new line. "void Log(string s) => Write(s)" gives "Write(s)", and "int Add(...) => a
        // + b" gives "Return a + b".
        if (body.Length > 0 && (blockType == _g1846.FunctionBlock || blockType == _g1846.SubBlock || blockType == _g1846.OperatorBlock))
        {
            // an expression body becomes a one-statement block
            string statement = blockType == _g1846.SubBlock ? body : "Return " + body;
            extra = (extra.Length > 0 ? extra + StringFunctions.NewLine : "") + statement;
        }
        else if (body.Length > 0 && blockType == _g1846.PropertyBlock)
        {
            // Properties have no initializer extra, so this assignment replaces nothing.
            extra = "Return " + body;
        }
        // Attributes go on the same line, ahead of the declaration, with the original indent put
        // back.
        line = (attributes != null && attributes.Trim().Length > 0 ? indent + attributes.Trim() + " " + declaration.TrimStart() : declaration);
    }

    /// <summary>
    /// "IFoo.Bar" when one of the type's interfaces (VB names, "IFoo(Of T)") declares the member:
    /// an interface of the code, or a library interface of the loaded assemblies.
    /// </summary>
    private static string ImplementedMember(List<string> interfaces, string memberName, bool isProperty)
    {
        // The first interface that declares the member wins, so the order of the list decides
        // ties.
        foreach (string vbName in interfaces)
        {
            string name = vbName.Trim();
            int open = name.IndexOf('(');
            // For "IFoo(Of T, U)", the text after '(' becomes "Of T, U" once the ')' is trimmed;
            // dropping "Of" leaves " T, U", which splits into an arity of 2.
            int arity = open > -1 ? StringFunctions.SplitOutsideGroups(name.Substring(open + 1).TrimEnd(')').Substring(2).Trim(), ',').Length : 0;
            string shortName = open > -1 ? name.Substring(0, open) : name;
            string declaring;
            // Both _g2191 checks run first, before any loader set is asked.
            if (_g2191.DeclaresInterfaceMember(shortName, arity, memberName) || _g2191._g176(shortName, memberName, arity, out declaring, false))
                return name + "." + memberName;
            // Next come the two loader sets. Properties are checked with _g176 and a final true
            // argument, and methods are checked through each loader's DeclaresMethod, which
            // receives no arity.
            foreach (_g156 set in new _g156[] { _g537._g539, _g537.Copyright_LorriVik_g540 })
            {
                if (isProperty)
                {
                    if (set._g176(shortName, memberName, arity, out declaring, true))
                        return name + "." + memberName;
                }
                else
                {
                    foreach (_g1733 loader in set.Loaders)
                    {
                        if (loader.DeclaresMethod(shortName, memberName))
                            return name + "." + memberName;
                    }
                }
            }
        }
        // An empty result means no Implements clause is added.
        return "";
    }

    private static bool IsAutoAccessorList(string accessorText)
    {
        // "{ private set; get; }" compacts to "{privateset;get;}" and, after the removals below,
        // to "{set;get;}".
        string compact = StringExtensions.TrimAndRemoveSpaces(accessorText);
        int end = compact.IndexOf('}');
        if (end == -1)
            return false;
        compact = compact.Substring(0, end + 1);
        compact = compact.Replace("private", "").Replace("protected", "").Replace("internal", "").Replace("init", "set");
        // Only these three shapes count. "{set;}" on its own, or any list with bodies, is not an
        // auto property.
        return compact == "{get;set;}" || compact == "{get;}" || compact == "{set;get;}";
    }

    /// <summary>
    /// "ReadOnly" or "WriteOnly" goes before Property when the accessor list has only get or set.
    /// </summary>
    private static string ReadOnlyWriteOnly(string accessorText, ref string declaration)
    {
        // With no accessor text, the declaration is left unchanged.
        if (accessorText.Length == 0)
            return "";
        bool hasGet = StringFunctions.IndexOfWord(accessorText, "get", 0, false, true) > -1;
        // An init accessor counts as a setter.
        bool hasSet = StringFunctions.IndexOfWord(accessorText, "set", 0, false, true) > -1 || StringFunctions.IndexOfWord(accessorText, "init", 0, false, true) > -1;
        int property = declaration.IndexOf("Property ", StringComparison.Ordinal);
        if (property == -1)
            return "";
        // When both accessors or neither are found, the declaration stays a plain Property.
        if (hasGet && !hasSet)
            declaration = declaration.Insert(property, "ReadOnly ");
        else if (hasSet && !hasGet)
            declaration = declaration.Insert(property, "WriteOnly ");
        return "";
    }

    /// <summary>Whether the body that follows the header holds a yield statement.</summary>
    private static bool BodyYields(List<string> lines, int lineIndex)
    {
        if (lines == null)
            return false;
        // The body must open with "{" at the start of the line this call returns. Otherwise no
        // iterator is assumed.
        int open = Copyright_LorriVik_g1315._g1344(lines, lineIndex + 1);
        if (open == -1 || !lines[open].Trim().StartsWith("{", StringComparison.Ordinal))
            return false;
        // Depth counts every brace on each line. The scan stops once the braces opened from the
        // body's first line are all closed again.
        int depth = 0;
        for (int i = open; i < lines.Count; i++)
        {
            string trimmed = lines[i].Trim();
            // Only a line that begins with the word yield is detected.
            if (StringFunctions.StartsWithWord(trimmed, "yield", false, true))
                return true;
            foreach (char ch in trimmed)
            {
                if (ch == '{') depth++;
                else if (ch == '}') depth--;
            }
            if (depth <= 0)
                break;
        }
        return false;
    }

    /// <summary>
    /// The accessor keywords of a property whose body follows on the next lines: the words that
    /// open the statements directly inside its braces ("get", "private set", ...).
    /// </summary>
    private static string FollowingAccessors(List<string> lines, int lineIndex)
    {
        if (lines == null)
            return "";
        int open = Copyright_LorriVik_g1315._g1344(lines, lineIndex + 1);
        if (open == -1 || !lines[open].Trim().StartsWith("{", StringComparison.Ordinal))
            return "";
        StringBuilder accessors = new StringBuilder();
        int depth = 0;
        for (int i = open; i < lines.Count; i++)
        {
            string trimmed = lines[i].Trim();
            // Depth is tested before the line's own braces are counted. The opening "{" line
            // (depth 0) and lines inside accessor bodies (depth 2 or more) are skipped, so "get {
            // return x; }" and "private set" are kept.
            if (depth == 1 && trimmed.Length > 0 && trimmed[0] != '{' && trimmed[0] != '}')
                accessors.Append(trimmed).Append(' ');
            foreach (char ch in trimmed)
            {
                if (ch == '{') depth++;
                else if (ch == '}') depth--;
            }
            if (depth <= 0)
                break;
        }
        return accessors.ToString();
    }

    private static string StripTypeParameters(string head, out string typeParameterList)
    {
        typeParameterList = "";
        string trimmed = head.TrimEnd();
        if (trimmed.EndsWith(">", StringComparison.Ordinal))
        {
            // open must be above 0, so a head made only of "<...>" is not split.
            int open = DelimiterHelper.FindGenericOpen(trimmed, trimmed.Length - 1);
            if (open > 0)
            {
                typeParameterList = trimmed.Substring(open);
                return trimmed.Substring(0, open);
            }
        }
        // the main pass has already written "<T>" as "(Of T)"
        int ofOpen = trimmed.EndsWith(")", StringComparison.Ordinal) ? trimmed.LastIndexOf("(Of ", StringComparison.Ordinal) : -1;
        if (ofOpen > 0 && DelimiterHelper.FindClosing(trimmed, ofOpen, _g231.Round) == trimmed.Length - 1)
        {
            typeParameterList = trimmed.Substring(ofOpen);
            return trimmed.Substring(0, ofOpen);
        }
        return trimmed;
    }

    /// <summary>
    /// "&lt;T, U&gt;" with "where T : class, new()" in tail gives "(Of T As {Class, New}, U)".
    /// </summary>
    private static string ConvertTypeParameters(string typeParameterList, ref string tail)
    {
        // Drops the outer delimiters: "<T, U>" gives "T, U", and "(Of T, U)" gives "Of T, U", then
        // "T, U".
        string inner = typeParameterList.Substring(1, typeParameterList.Length - 2);
        if (inner.StartsWith("Of ", StringComparison.Ordinal))
            inner = inner.Substring(3);
        Dictionary<string, string> constraints = new Dictionary<string, string>();
        int where;
        // Each pass cuts one where clause out of tail, so the loop ends once none is left.
        while ((where = StringFunctions.IndexOfWord(tail, "where", 0, false, true)) > -1)
        {
            int next = StringFunctions.IndexOfWord(tail, "where", where + 5, false, true);
            // A clause runs from just after this "where" up to the next one, or to the end of
            // tail.
            string clause = next > -1 ? tail.Substring(where + 5, next - where - 5) : tail.Substring(where + 5);
            int colon = clause.IndexOf(':');
            if (colon > -1)
            {
                string name = clause.Substring(0, colon).Trim();
                List<string> items = new List<string>();
                foreach (string part in StringFunctions.SplitOutsideGroups(clause.Substring(colon + 1), ','))
                {
                    string item = part.Trim();
                    if (item == "class") items.Add("Class");
                    else if (item == "struct") items.Add("Structure");
                    else if (item == "new()") items.Add("New");
                    else if (item.Length > 0 && item != "notnull" && item != "unmanaged") items.Add(_g1823._g1839(item));
                }
                // One item gives " As Class". Several give " As {Class, New}". A clause with no
                // items adds nothing.
                if (items.Count == 1) constraints[name] = " As " + items[0];
                else if (items.Count > 1) constraints[name] = " As {" + string.Join(", ", items) + "}";
            }
            tail = next > -1 ? tail.Substring(0, where) + tail.Substring(next) : tail.Substring(0, where);
        }
        StringBuilder result = new StringBuilder("(Of ");
        string[] names = StringFunctions.SplitOutsideGroups(inner, ',');
        for (int i = 0; i < names.Length; i++)
        {
            string name = names[i].Trim();
            string variance = "";
            // A variance word becomes In or Out and is removed before the constraint lookup, which
            // uses the bare name.
            if (name.StartsWith("in ", StringComparison.Ordinal)) { variance = "In "; name = name.Substring(3).Trim(); }
            else if (name.StartsWith("out ", StringComparison.Ordinal)) { variance = "Out "; name = name.Substring(4).Trim(); }
            if (i > 0) result.Append(", ");
            result.Append(variance + name + (constraints.TryGetValue(name, out string constraint) ? constraint : ""));
        }
        result.Append(")");
        return result.ToString();
    }

    /// <summary>
    /// "int a, ref string b, params object[] c, int d = 1" becomes "ByVal a As Integer, ByRef b As
    /// String, ByVal ParamArray c As Object(), Optional ByVal d As Integer = 1". A leading "this"
    /// marks an extension method.
    /// </summary>
    /// <summary>
    /// The member's parameters become locals of the symbol table, so a field of the same name is
    /// renamed only where "this." reaches it.
    /// </summary>
    private static void RegisterParameters(string parameters, string currentType)
    {
        // Strips each parameter the same way ConvertParameters does (default, attribute, modifier
        // words), so the name and type are found alike.
        foreach (string raw in StringFunctions.SplitOutsideGroups(parameters, ','))
        {
            string part = raw.Trim();
            int equals = StringFunctions.IndexOfOutsideStrings(part, '=', 0);
            if (equals > -1)
                part = part.Substring(0, equals).Trim();
            if (part.StartsWith("[", StringComparison.Ordinal))
            {
                int attributeEnd = DelimiterHelper.FindClosing(part, 0, _g231.Square);
                if (attributeEnd > -1)
                    part = part.Substring(attributeEnd + 1).Trim();
            }
            bool byRef = false;
            // Each word is tested once, in this order, so "ref readonly int x" loses both words.
            foreach (string word in new string[] { "this", "ref", "out", "in", "params", "readonly" })
            {
                if (StringFunctions.StartsWithWord(part, word, false, true))
                {
                    part = part.Substring(word.Length).Trim();
                    byRef = byRef || word == "ref" || word == "out";
                }
            }
            string name = CharacterExtensionMethods.LastIdentifier(part);
            string type = part.Substring(0, part.Length - name.Length).Trim();
            // The name is registered without '@', and byRef records ref or out.
            if (name.Length > 0)
                _g2191._g2206(name.TrimStart('@'), false, false, true, currentType, type, 0, false, false, "", "", true, "", false, false, byRef);
        }
    }

    private static string ConvertParameters(string parameters, List<string> renamedParameters, out bool isExtension)
    {
        isExtension = false;
        StringBuilder result = new StringBuilder();
        string[] parts = StringFunctions.SplitOutsideGroups(parameters, ',');
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i].Trim();
            if (part.Length == 0)
                continue;
            string attribute = "";
            if (part.StartsWith("[", StringComparison.Ordinal))
            {
                int attributeEnd = DelimiterHelper.FindClosing(part, 0, _g231.Square);
                if (attributeEnd > -1)
                {
                    attribute = "<" + part.Substring(1, attributeEnd - 1).Trim() + "> ";
                    part = part.Substring(attributeEnd + 1).Trim();
                }
            }
            string defaultValue = "";
            int equals = StringFunctions.IndexOfOutsideStrings(part, '=', 0);
            if (equals > -1)
            {
                defaultValue = part.Substring(equals + 1).Trim();
                part = part.Substring(0, equals).Trim();
                // "null", "default" and "default(T)" all become Nothing.
                if (defaultValue == "null" || defaultValue.StartsWith("default", StringComparison.Ordinal))
                    defaultValue = "Nothing";
            }
            string passing = "ByVal ";
            bool paramArray = false;
            foreach (string word in new string[] { "this", "ref", "out", "in", "params", "readonly" })
            {
                if (StringFunctions.StartsWithWord(part, word, false, true))
                {
                    part = part.Substring(word.Length).Trim();
                    // "this" marks an extension only on the first parameter; anywhere else it is
                    // just removed.
                    if (word == "this" && i == 0) isExtension = true;
                    else if (word == "ref" || word == "out") passing = "ByRef ";
                    else if (word == "params") paramArray = true;
                }
            }
            string name = CharacterExtensionMethods.LastIdentifier(part);
            string type = part.Substring(0, part.Length - name.Length).Trim();
            name = name.TrimStart('@');
            // Parts that are empty are skipped, so a comma is added only after something has been
            // written.
            if (i > 0 && result.Length > 0)
                result.Append(", ");
            // The pieces go in a fixed order: attribute, Optional, ByVal or ByRef, ParamArray,
            // name, As type, default. So "params object[] c" gives "ByVal ParamArray c As ..."
            // with the type from _g1823._g1839, and a part with no type gets no As clause.
            result.Append(attribute + (defaultValue.Length > 0 ? "Optional " : "") + passing + (paramArray ? "ParamArray " : "") + name + (type.Length > 0 ? " As " + _g1823._g1839(type) : "") + (defaultValue.Length > 0 ? " = " + defaultValue : ""));
        }
        return result.ToString();
    }
}
