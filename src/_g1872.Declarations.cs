using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The private steps of the main pass (_g1879) that no part of the engine held. Each one is written
/// from its call site in _g1872.cs and from its readable twin: ConversionPasses.cs (MainPass's
/// helpers), BlockStatementConverter.cs (the class header) and StatementConverter.Declarations.cs (interface
/// and structure headers, lambdas, Len, parameterless calls, resource names, AddressOf). The
/// "finished" out argument of the member steps means what the twins call "commented out": the line
/// was turned into a comment and goes out as it is, without the later conversion steps.
/// </summary>
internal static partial class _g1872
{
    /// <summary>
    /// A member header VB cannot declare is commented out: unsafe code, and (where refReturn is
    /// checked) a ref return, which also gets its note.
    /// </summary>
    private static bool CommentedOutUnconvertible(ref string line, bool refReturn)
    {
        if (refReturn && _g346._g359(line))
        {
            _g857._g873(Copyright_LorriVik_g855._g359);
            line = Copyright_LorriVik_g1315._g1331(line);
            return true;
        }
        if (_g346.Copyright_LorriVik_g400(line))
        {
            line = Copyright_LorriVik_g1315._g1331(line);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A delegate declaration (ConversionPasses.ConvertDelegate): the header is converted like a
    /// member header without a body, and "delegate" becomes "Delegate".
    /// </summary>
    private static void ConvertDelegate(ref string line, _g1882 state, List<string> lines, int index, StringBuilder output, ref string memberAttributes, out bool isExtension, out bool finished)
    {
        isExtension = false;
        finished = false;
        if (CommentedOutUnconvertible(ref line, false))
        {
            finished = true;
            return;
        }

        Copyright_LorriVik_g1010._g1028(Copyright_LorriVik_g1155._g1181(lines, index));
        state._g1901 = true;
        // The header is converted as a method's ("void" gives a Sub), then marked as a delegate.
        Copyright_LorriVik_g1155._g1186(ref line, Keywords.CSDelegate + " ", "", false, false, true);
        _g1738._g1756(ref line, lines, index, output, out _, state._g1903, false, false, false, out _, memberAttributes, null, "", 0, out _, false, null, out _, out isExtension, true, null, out _, out _);
        Copyright_LorriVik_g1010._g1029();
        memberAttributes = "";
        int function = Copyright_LorriVik_g1155._g1192(line, "Function ", 0, false, true);
        int sub = Copyright_LorriVik_g1155._g1192(line, "Sub ", 0, false, true);
        int keyword = function > -1 && (sub == -1 || function < sub) ? function : sub;
        if (keyword > -1)
        {
            line = line.Insert(keyword, "Delegate ");
        }
    }

    /// <summary>
    /// An external (API) declaration, which has no body: the matching End statement is returned in
    /// closingStatement and written after the line (ConversionPasses.ConvertApiDeclaration).
    /// </summary>
    private static void ConvertApiDeclaration(ref string line, List<string> lines, int index, StringBuilder output, _g1882 state, string originalAttributes, ref bool hasAttributes, ref string attributes, ref string memberAttributes, out bool isExtension, out string closingStatement, out bool finished)
    {
        isExtension = false;
        closingStatement = "";
        finished = false;
        if (_g346.Copyright_LorriVik_g400(line))
        {
            // The attributes go into the comment with the declaration, so they are not written
            // again above it.
            line = Copyright_LorriVik_g1315._g1331(Copyright_LorriVik_g1155._g1162(line) + originalAttributes + " " + line.TrimStart() + ";");
            hasAttributes = false;
            attributes = "";
            finished = true;
            return;
        }

        _g1846 blockKind;
        _g1738._g1756(ref line, lines, index, output, out blockKind, state._g1903, false, false, false, out _, memberAttributes, null, "", 0, out _, false, null, out _, out isExtension, false, null, out _, out _);
        memberAttributes = "";
        Copyright_LorriVik_g1155._g1186(ref line, Keywords.CSExtern + " ", "", false, false, true);
        closingStatement = ClosingStatement(blockKind, line);
    }

    /// <summary>
    /// An auto-property ("{ get; set; }"). When the get or set accessor has its own access, the
    /// property is expanded into a backing field and full accessors, written here; otherwise it
    /// stays a single-line property with its initializer (ConversionPasses.ConvertAutoProperty).
    /// </summary>
    private static void ConvertAutoProperty(ref string line, _g1882 state, StringBuilder output, List<string> lines, int index, bool hasAttributes, string attributes, ref string memberAttributes, out bool isExtension, out bool expanded, out bool finished)
    {
        isExtension = false;
        expanded = false;
        finished = false;
        if (CommentedOutUnconvertible(ref line, false))
        {
            finished = true;
            return;
        }

        int braceIndex = line.IndexOf('{');
        string accessors = braceIndex > -1 ? _g233._g234(line, braceIndex, _g231.Curly) : "";
        bool hasGetter = accessors.Contains("get;");
        bool hasSetter = accessors.Contains("set;");
        string getterAccess = hasGetter ? AccessorAccess(accessors, "get;") : "";
        string setterAccess = hasSetter ? AccessorAccess(accessors, "set;") : "";
        bool isStatic = Copyright_LorriVik_g1155._g1192(line, Keywords.CSStatic, 0, false, true) > -1;

        string propertyType;
        string propertyName;
        string initializer;
        _g1738._g1756(ref line, lines, index, output, out _, state._g1903, false, true, false, out propertyType, memberAttributes, state._g1908, state._g1906, state._g1907, out _, false, null, out propertyName, out isExtension, false, null, out initializer, out _);
        _g2191._g2231(ref line, lines, index, output, state._g1903, false, state);

        if (getterAccess.Length == 0 && setterAccess.Length == 0)
        {
            if (initializer != null && initializer.Length > 0)
            {
                line = line + initializer;
            }
            _g2191._g2227(ref line, state._g1903, false, state);
            return;
        }

        expanded = true;
        memberAttributes = "";
        string indent = Copyright_LorriVik_g1155._g1162(line);
        string unit = _g1561.Copyright_LorriVik_g1585;
        bool inModule = state._g1883.Count > 0 && state._g1883.Peek()._g1868;
        // The backing field is "private" plus the property name without '@': "@Value" gives
        // "privateValue".
        string backingField = "private" + (propertyName ?? "").TrimStart('@');
        string newLine = Copyright_LorriVik_g1155.Copyright_LorriVik_g1160;

        output.Append(newLine + indent + Keywords.VBPrivate + " " + (isStatic && !inModule ? Keywords.VBShared + " " : "") + backingField + " " + Keywords.VBAs + " " + propertyType + (initializer ?? ""));
        if (inModule)
        {
            Copyright_LorriVik_g1155._g1187(ref line, Keywords.VBShared + " ", "", false, false, true);
        }
        if (hasAttributes)
        {
            output.Append(newLine + indent + attributes + (_g1699._g1702 ? "" : " _"));
        }
        output.Append(newLine + line);
        if (hasGetter)
        {
            output.Append(newLine + indent + unit + (getterAccess.Length > 0 ? getterAccess + " " : "") + "Get");
            output.Append(newLine + indent + unit + unit + Keywords.VBReturn + " " + backingField);
            output.Append(newLine + indent + unit + Keywords.VBEndGet);
        }
        if (hasSetter)
        {
            string valueParameter = (_g1699.Copyright_LorriVik_g1700 ? "" : Keywords.VBByVal + " ") + Keywords.CSValue + " " + Keywords.VBAs + " " + propertyType;
            output.Append(newLine + indent + unit + (setterAccess.Length > 0 ? setterAccess + " " : "") + "Set(" + valueParameter + ")");
            output.Append(newLine + indent + unit + unit + backingField + " = " + Keywords.CSValue);
            output.Append(newLine + indent + unit + Keywords.VBEndSet);
        }
        output.Append(newLine + indent + Keywords.VBEndProperty);
    }

    /// <summary>The VB access of one auto-property accessor ("private get;" gives "Private").</summary>
    private static string AccessorAccess(string accessors, string accessor)
    {
        if (accessors.Contains("private protected " + accessor))
        {
            return Keywords.VBPrivate + " " + Keywords.VBProtected;
        }
        if (accessors.Contains(Keywords.CSPrivate + " " + accessor))
        {
            return Keywords.VBPrivate;
        }
        if (accessors.Contains(Keywords.CSProtected + " " + Keywords.CSInternal + " " + accessor))
        {
            return Keywords.VBProtected + " " + Keywords.VBFriend;
        }
        if (accessors.Contains(Keywords.CSProtected + " " + accessor))
        {
            return Keywords.VBProtected;
        }
        if (accessors.Contains(Keywords.CSInternal + " " + accessor))
        {
            return Keywords.VBFriend;
        }
        return "";
    }

    /// <summary>The End statement written after a member that has no body.</summary>
    private static string ClosingStatement(_g1846 blockKind, string line)
    {
        switch (blockKind)
        {
            case _g1846.SubBlock:
                return Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + Copyright_LorriVik_g1155._g1162(line) + Keywords.VBEndSub;
            case _g1846.FunctionBlock:
                return Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + Copyright_LorriVik_g1155._g1162(line) + Keywords.VBEndFunction;
            case _g1846.PropertyBlock:
                return Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + Copyright_LorriVik_g1155._g1162(line) + Keywords.VBEndProperty;
            default:
                return "";
        }
    }

    /// <summary>
    /// A class header (BlockStatementConverter.ConvertClassDeclaration): converts the header,
    /// turns a top-level static class into a Module (option _g1777._g1787) and the generated
    /// Properties.Resources class into a Module with its attributes, pushes the class block and the
    /// class (currentType), and leaves the Inherits and Implements lines in typeMembers for the
    /// caller to write after the header. A header that cannot be converted is commented out with
    /// its body.
    /// </summary>
    private static void ConvertClassDeclaration(ref string line, _g1882 state, ref _g1861 currentType, List<string> lines, int index, ref string typeMembers, List<string> implementationLines, ref bool hasAttributes, ref string attributes, ref bool typeHeaderHandled, out bool finished)
    {
        finished = false;
        _g252._g256();
        state._g1901 = true;
        if (_g346.Copyright_LorriVik_g400(line))
        {
            _g432._g437(ref line, lines, index);
            finished = true;
            return;
        }

        typeHeaderHandled = true;
        List<string> typeParameters;
        Dictionary<string, List<string>> constraints;
        _g756.Copyright_LorriVik_g785(line, out typeParameters, out constraints);
        int typeParameterCount = typeParameters != null ? typeParameters.Count : 0;
        string className = _g346.GetClassName(line);
        bool isStatic = Copyright_LorriVik_g1155._g1192(line, Keywords.CSStatic, 0, false, true) > -1;
        bool isTopLevel = state._g1883.Count == 0 || Copyright_LorriVik_g1010._g1019 && state._g1883.Count == 1;

        List<string> implementsList = new List<string>();
        List<string> interfaceNames = new List<string>();
        string baseType;
        string baseTypeArguments;
        bool isMustInherit;
        _g1738._g1746(ref line, className, typeParameterCount, implementsList, interfaceNames, isTopLevel, out baseType, out baseTypeArguments, out isMustInherit);

        string indent = Copyright_LorriVik_g1155._g1162(line);
        bool isModule = false;
        if (isTopLevel && isStatic && _g1777._g1787)
        {
            // The static class becomes a Module: its members are shared already.
            Copyright_LorriVik_g1155._g1187(ref line, Keywords.VBNotInheritable + " " + Keywords.VBClass, "Module", false, false, true);
            Copyright_LorriVik_g1155._g1187(ref line, Keywords.VBClass, "Module", false, false, true);
            if (className != "Partial")
            {
                Copyright_LorriVik_g1155._g1187(ref line, "Partial ", "", false, false, true);
            }
            isModule = true;
        }
        else if (className == "Resources" && (state.Copyright_LorriVik_g1900 == "Properties" || Copyright_LorriVik_g1155._g1191(state.Copyright_LorriVik_g1900, ".Properties", 0, false, true) > -1))
        {
            // The generated resources class lives in My.Resources as a module, with the
            // attributes the VB designer gives it.
            Copyright_LorriVik_g1155._g1187(ref line, Keywords.VBNotInheritable + " " + Keywords.VBClass, "Module", false, false, true);
            Copyright_LorriVik_g1155._g1187(ref line, Keywords.VBClass, "Module", false, false, true);
            isModule = true;
            string separator = ", _" + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160;
            attributes = attributes.Length > 0 ? attributes.TrimEnd('>') : "<";
            if (!attributes.Contains("DebuggerNonUserCodeAttribute"))
            {
                attributes = attributes + (attributes.Length > 1 ? separator : "") + indent + "Global.System.Diagnostics.DebuggerNonUserCodeAttribute()";
            }
            if (!attributes.Contains("CompilerGeneratedAttribute"))
            {
                attributes = attributes + (attributes.Length > 1 ? separator : "") + indent + "Global.System.Runtime.CompilerServices.CompilerGeneratedAttribute()";
            }
            if (!attributes.Contains("HideModuleNameAttribute"))
            {
                attributes = attributes + (attributes.Length > 1 ? separator : "") + indent + "Global.Microsoft.VisualBasic.HideModuleNameAttribute()";
            }
            attributes = attributes + ">";
            hasAttributes = true;
        }
        else if (isStatic)
        {
            // A static class that stays a class can not be created: it gets a private
            // constructor, written when its body's first line has been handled.
            state._g1904 = true;
        }

        _g1852 classBlock = new _g1852(_g1846.ClassBlock, indent, (Copyright_LorriVik_g1070)null);
        if (isModule)
        {
            // A static class written as a Module closes with End Module.
            classBlock._g1857 = "End Module";
        }
        state._g1884.Push(classBlock);
        currentType = new _g1861(className, baseType, isMustInherit, interfaceNames, false, indent, typeParameterCount);
        currentType._g1868 = isModule;
        state._g1883.Push(currentType);
        Copyright_LorriVik_g1010._g1043(className, typeParameters, constraints);
        Copyright_LorriVik_g1010._g1046(interfaceNames);
        // The member headers read the type's interfaces for their Implements clauses.
        state._g1908 = new List<string>(implementsList);

        if (baseType.Length > 0)
        {
            typeMembers = typeMembers + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + indent + _g1561.Copyright_LorriVik_g1585 + Keywords.VBInherits + " " + baseType + baseTypeArguments;
        }
        if (implementsList.Count > 0)
        {
            typeMembers = typeMembers + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + indent + _g1561.Copyright_LorriVik_g1585 + Keywords.VBImplements + " " + string.Join(", ", implementsList);
        }
    }

    /// <summary>
    /// A for header (ConversionPasses.ConvertForStatement): a counting loop becomes For ... Next,
    /// any other one its initializer and a While loop whose block keeps the step for its end.
    /// </summary>
    private static void ConvertForStatement(ref string line, _g1882 state, StringBuilder output, List<string> lines, int index)
    {
        bool closeBlocks = false;
        Copyright_LorriVik_g1645.Copyright_LorriVik_g1670(ref line, state, ref closeBlocks);
    }

    /// <summary>
    /// An interface header (StatementConverter.ConvertInterfaceDeclaration): the header is
    /// converted, the interface block pushed and its base interfaces left in typeMembers as the
    /// Inherits line.
    /// </summary>
    private static void ConvertInterfaceDeclaration(ref string line, _g1882 state, List<string> lines, int index, ref string typeMembers, out bool finished)
    {
        finished = false;
        state._g1901 = true;
        if (_g346.Copyright_LorriVik_g400(line))
        {
            _g432._g437(ref line, lines, index);
            finished = true;
            return;
        }

        List<string> typeParameters;
        Dictionary<string, List<string>> constraints;
        _g756.Copyright_LorriVik_g785(line, out typeParameters, out constraints);
        state._g1886 = true;
        string interfaceName = _g346.GetInterfaceName(line);
        bool isTopLevel = state._g1883.Count == 0 || Copyright_LorriVik_g1010._g1019 && state._g1883.Count == 1;

        string inheritsText;
        _g1738._g1748(ref line, isTopLevel, out inheritsText);
        string indent = Copyright_LorriVik_g1155._g1162(line);
        state._g1884.Push(new _g1852(_g1846.InterfaceBlock, indent, (Copyright_LorriVik_g1070)null));
        if (inheritsText.Length > 0)
        {
            typeMembers = typeMembers + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + indent + _g1561.Copyright_LorriVik_g1585 + inheritsText;
        }
        Copyright_LorriVik_g1010._g1043(interfaceName, typeParameters, constraints);
    }

    /// <summary>
    /// A structure header (StatementConverter.ConvertStructureDeclaration): the header is
    /// converted, the structure block and the structure (currentType) are pushed, and the
    /// implemented interfaces are left in typeMembers as the Implements line.
    /// </summary>
    private static void ConvertStructureDeclaration(ref string line, _g1882 state, ref _g1861 currentType, List<string> lines, int index, ref string typeMembers, out bool finished)
    {
        finished = false;
        _g252._g256();
        state._g1901 = true;
        if (_g346.Copyright_LorriVik_g400(line))
        {
            _g432._g437(ref line, lines, index);
            finished = true;
            return;
        }

        List<string> typeParameters;
        Dictionary<string, List<string>> constraints;
        _g756.Copyright_LorriVik_g785(line, out typeParameters, out constraints);
        string structName = _g346.GetStructName(line);
        bool isTopLevel = state._g1883.Count == 0 || Copyright_LorriVik_g1010._g1019 && state._g1883.Count == 1;

        List<string> implementsList = new List<string>();
        List<string> interfaceNames = new List<string>();
        _g1738._g1747(ref line, implementsList, interfaceNames, isTopLevel);
        string indent = Copyright_LorriVik_g1155._g1162(line);
        state._g1884.Push(new _g1852(_g1846.StructBlock, indent, (Copyright_LorriVik_g1070)null));

        currentType = new _g1861(structName, "", false, interfaceNames, true, indent, typeParameters != null ? typeParameters.Count : 0);
        state._g1883.Push(currentType);
        Copyright_LorriVik_g1010._g1043(structName, typeParameters, constraints);
        Copyright_LorriVik_g1010._g1046(interfaceNames);
        state._g1908 = new List<string>(implementsList);

        if (implementsList.Count > 0)
        {
            typeMembers = typeMembers + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + indent + _g1561.Copyright_LorriVik_g1585 + Keywords.VBImplements + " " + string.Join(", ", implementsList);
        }
    }

    /// <summary>
    /// Lambda arrows on the line (StatementConverter.ConvertLambdaArrows): "(a, b) => a + b"
    /// becomes "Function(a, b) a + b" and "x => y = x" becomes "Sub(x) y = x". The kind comes from
    /// the delegate being created (Action is a Sub, Func a Function), or else from the body: an
    /// assignment, increment or call of a Sub delegate is a Sub, anything else a Function. A lambda
    /// whose body goes on to later lines is left as it is. checkEvents: a statement that starts
    /// with an event or delegate (a local declaration) decides by that name too.
    /// </summary>
    private static void ConvertLambdaArrows(ref string line, bool checkEvents, _g1882 state)
    {
        int arrowStart = -1;
        while ((arrowStart = Copyright_LorriVik_g1155._g1191(line, "=>", arrowStart + 1, true, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }

            int arrowEnd = arrowStart + "=>".Length;
            // Nothing follows the arrow: the body continues on the next lines.
            if (arrowEnd == line.Length || line.Substring(arrowEnd).Trim().Length == 0)
            {
                return;
            }

            string lambdaKind = LambdaKindFromContext(line, arrowStart);
            if (lambdaKind.Length == 0 && checkEvents)
            {
                string firstName = _g786._g794(line.TrimStart());
                if (firstName == "Action" || Copyright_LorriVik_g1145._g1149(line.TrimStart(), "Action<") || Copyright_LorriVik_g1145._g1149(line.TrimStart(), "Action(Of "))
                {
                    lambdaKind = "Sub";
                }
                else if (firstName == "Func" || Copyright_LorriVik_g1145._g1149(line.TrimStart(), "Func<") || Copyright_LorriVik_g1145._g1149(line.TrimStart(), "Func(Of "))
                {
                    lambdaKind = "Function";
                }
            }
            if (lambdaKind.Length == 0)
            {
                lambdaKind = LambdaKindFromBody(line, arrowStart, arrowEnd);
            }

            if (Copyright_LorriVik_g1155._g1209(line, arrowStart - 1) == ')')
            {
                // "(a, b) =>": the span from the '(' through the arrow becomes "Function(a, b) ".
                int closeIndex = line.LastIndexOf(')', arrowStart);
                int openIndex = _g233._g239(line, closeIndex, _g231.Round);
                if (openIndex > -1)
                {
                    string parameters = line.Substring(openIndex + 1, closeIndex - openIndex - 1).Trim();
                    if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, openIndex), "async"))
                    {
                        // "async(" would run into the keyword written before the parameters.
                        line = line.Insert(openIndex, " ");
                        openIndex++;
                        arrowStart++;
                    }
                    string replacement = lambdaKind + "(" + parameters + ") ";
                    Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, openIndex, 2 + arrowStart - openIndex, replacement);
                    arrowStart = openIndex + replacement.Length - 1;
                }
            }
            else
            {
                // "x =>": the parameter and the arrow become "Function(x) ".
                string parameter = _g786._g791(line.Substring(0, arrowStart).TrimEnd());
                if (parameter.Length > 0)
                {
                    int parameterIndex = Copyright_LorriVik_g1145._g1154(line, parameter, arrowStart);
                    if (parameterIndex > 0 && Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line.Substring(0, parameterIndex), "async"))
                    {
                        line = line.Insert(parameterIndex, " ");
                        parameterIndex++;
                        arrowStart++;
                    }
                    if (parameterIndex > -1)
                    {
                        string replacement = lambdaKind + "(" + parameter + ") ";
                        Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, parameterIndex, 2 + arrowStart - parameterIndex, replacement);
                        arrowStart = parameterIndex + replacement.Length - 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The lambda kind fixed by the call or creation the lambda is an argument of: "new
    /// Action(...)" or "new Func(...)"; "" when the context does not decide.
    /// </summary>
    private static string LambdaKindFromContext(string line, int arrowIndex)
    {
        if (!_g233._g241(line, arrowIndex, _g231.Round))
        {
            return "";
        }
        int openIndex = _g233.Copyright_LorriVik_g235(line, arrowIndex, _g231.Round);
        if (openIndex <= 0)
        {
            return "";
        }
        string before = line.Substring(0, openIndex).TrimEnd();
        // Generic type arguments before the argument list: "new Func<int, bool>(" or
        // "New Func(Of Integer, Boolean)(".
        if (Copyright_LorriVik_g1145._g1148(before, '>'))
        {
            int genericOpen = _g233._g239(before, before.Length - 1, _g231.Angle);
            if (genericOpen > 0)
            {
                before = before.Substring(0, genericOpen).TrimEnd();
            }
        }
        else if (Copyright_LorriVik_g1145._g1148(before, ')'))
        {
            int genericOpen = _g233._g239(before, before.Length - 1, _g231.Round);
            if (genericOpen > 0 && Copyright_LorriVik_g1145._g1149(before.Substring(genericOpen), "(Of "))
            {
                before = before.Substring(0, genericOpen).TrimEnd();
            }
        }
        string typeName = _g786._g791(before);
        if (typeName.Length == 0)
        {
            return "";
        }
        string beforeType = before.Substring(0, before.Length - typeName.Length).TrimEnd();
        if (Copyright_LorriVik_g1155._g1168(beforeType, Keywords.CSNew, false, false) || Copyright_LorriVik_g1155._g1168(beforeType, Keywords.VBNew, false, true))
        {
            if (typeName == "Action" || typeName == "ThreadStart" || typeName == "EventHandler" || typeName == "MethodInvoker")
            {
                return "Sub";
            }
            if (typeName == "Func" || typeName == "Predicate" || typeName == "Comparison" || typeName == "Converter")
            {
                return "Function";
            }
        }
        return "";
    }

    /// <summary>
    /// The lambda kind read from its body: a Return, increment, decrement, assignment or compound
    /// assignment makes a Sub; any other expression (and an empty one) a Function.
    /// </summary>
    private static string LambdaKindFromBody(string line, int arrowStart, int arrowEnd)
    {
        string body = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(line, arrowEnd - 1, _g1306.None).Trim();
        if (body.Length == 0)
        {
            return "Function";
        }
        if (body == "await")
        {
            int awaitIndex = Copyright_LorriVik_g1155._g1192(line, "await", arrowEnd, false, true);
            if (awaitIndex > -1)
            {
                body = Copyright_LorriVik_g1315.Copyright_LorriVik_g1355(line, awaitIndex + "await".Length, _g1306.None).Trim();
            }
        }
        if (body == Keywords.CSReturn || body == Keywords.VBReturn)
        {
            return "Function";
        }
        if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(body, "++") || Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(body, "--")
            || Copyright_LorriVik_g1145._g1149(body, "++") || Copyright_LorriVik_g1145._g1149(body, "--"))
        {
            return "Sub";
        }
        if (Copyright_LorriVik_g1145._g1149(body, Keywords.CSThrow + " "))
        {
            return "Sub";
        }
        // What follows the first expression of the body: an assignment makes it a statement.
        string afterArrow = line.Substring(arrowEnd).Trim();
        if (afterArrow.Length > body.Length)
        {
            string rest = afterArrow.Substring(body.Length).TrimStart();
            if (Copyright_LorriVik_g1145._g1149(rest, "+=") || Copyright_LorriVik_g1145._g1149(rest, "-=") || Copyright_LorriVik_g1145._g1149(rest, "*=") || Copyright_LorriVik_g1145._g1149(rest, "/="))
            {
                return "Sub";
            }
            if (Copyright_LorriVik_g1145._g1147(rest, '=') && !Copyright_LorriVik_g1145._g1149(rest, "==") && !Copyright_LorriVik_g1145._g1149(rest, "=>"))
            {
                return "Sub";
            }
        }
        return "Function";
    }

    /// <summary>
    /// "x.Length" becomes "Len(x)" for a simple operand (StatementConverter.ConvertLengthProperty;
    /// option "Intrinsic VB methods", _g1777._g1786). ".Length(" and ".Length[" are left alone.
    /// </summary>
    private static void ConvertLengthProperty(ref string line)
    {
        int index = -1;
        while (index + 1 < line.Length && (index = Copyright_LorriVik_g1155._g1191(line, ".Length", index + 1, true, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            char next = Copyright_LorriVik_g1155._g1207(line, index + ".Length".Length);
            if (next == '(' || next == '[' || _g786._g787(next))
            {
                continue;
            }
            string operand = Copyright_LorriVik_g1315._g1354(line, index, _g1306.None);
            if (IsSimpleOperand(operand))
            {
                int start = Copyright_LorriVik_g1145._g1154(line, operand, index);
                if (start > -1 && start + operand.Length == index)
                {
                    Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, start, operand.Length + ".Length".Length, "Len(" + operand + ")");
                    index = start;
                }
            }
        }
    }

    /// <summary>
    /// Parameterless .NET string calls become the VB intrinsic functions of the engine's table
    /// (stringMethodMap: "x.Trim()" gives "Trim(x)", "x.ToUpper()" "UCase(x)", "x.ToString()"
    /// "CStr(x)"; StatementConverter.ConvertParameterlessMethodCalls). Only simple operands are
    /// wrapped.
    /// </summary>
    private static void ConvertParameterlessMethodCalls(ref string line)
    {
        foreach (KeyValuePair<string, string> method in stringMethodMap)
        {
            string call = "." + method.Key + "()";
            int index = -1;
            while (index + 1 < line.Length && (index = Copyright_LorriVik_g1155._g1191(line, call, index + 1, true, true)) > -1)
            {
                if (App._g21)
                {
                    return;
                }
                string operand = Copyright_LorriVik_g1315._g1354(line, index, _g1306.None);
                if (!IsSimpleOperand(operand))
                {
                    continue;
                }
                int start = Copyright_LorriVik_g1145._g1154(line, operand, index);
                if (start > -1 && start + operand.Length == index)
                {
                    Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, start, operand.Length + call.Length, method.Value + "(" + operand + ")");
                    index = start;
                }
            }
        }
    }

    /// <summary>An identifier, possibly qualified, with nothing else in it.</summary>
    private static bool IsSimpleOperand(string operand)
    {
        operand = operand.Trim();
        if (operand.Length == 0 || operand == Keywords.VBMe || operand == Keywords.CSThis)
        {
            return false;
        }
        foreach (string part in operand.Split('.'))
        {
            if (!_g786.Copyright_LorriVik_g790(part.TrimStart('@')))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Resource names (StatementConverter.AdjustResourceNames): VB embeds resources without the
    /// C# folder path, so "new ResourceManager("A.B.Strings", ...)" keeps only "Strings", and
    /// "GetManifestResourceStream("Root.x.png")" loses the root namespace.
    /// </summary>
    private static void AdjustResourceNames(ref string line, string rootNamespace)
    {
        if (Copyright_LorriVik_g1155._g1192(line, "ResourceManager", 0, false, true) > -1)
        {
            int creation = Copyright_LorriVik_g1155._g1191(line, Keywords.CSNew + " ResourceManager", 0, false, true);
            if (creation == -1)
            {
                creation = Copyright_LorriVik_g1155._g1191(line, Keywords.CSNew + " System.Resources.ResourceManager", 0, false, true);
            }
            if (creation == -1)
            {
                creation = Copyright_LorriVik_g1155._g1191(line, Keywords.CSNew + " global::System.Resources.ResourceManager", 0, false, true);
            }
            if (creation > -1)
            {
                int openIndex = line.IndexOf('(', creation);
                int closeIndex = openIndex > -1 ? _g233._g238(line, openIndex, _g231.Round) : -1;
                if (closeIndex > -1)
                {
                    string[] arguments = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(_g233._g234(line, openIndex, closeIndex), ',');
                    if (arguments.Length > 1)
                    {
                        string resourcesName = arguments[0].Trim();
                        if (Copyright_LorriVik_g1145._g1147(resourcesName, '"'))
                        {
                            int lastDot = resourcesName.LastIndexOf('.');
                            if (lastDot > -1)
                            {
                                string newArguments = "\"" + resourcesName.Substring(lastDot + 1);
                                for (int i = 1; i < arguments.Length; i++)
                                {
                                    newArguments += ", " + arguments[i].Trim();
                                }
                                Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, openIndex + 1, closeIndex - openIndex - 1, newArguments);
                            }
                        }
                    }
                }
            }
        }

        if (rootNamespace.Length > 0)
        {
            int streamIndex = Copyright_LorriVik_g1155._g1191(line, ".GetManifestResourceStream(", 0, false, true);
            if (streamIndex > -1)
            {
                int openIndex = line.IndexOf('(', streamIndex);
                if (openIndex > -1 && Copyright_LorriVik_g1145._g1149(line.Substring(openIndex + 1), "\"" + rootNamespace + "."))
                {
                    line = line.Remove(openIndex + 2, rootNamespace.Length + 1);
                }
            }
        }
    }

    /// <summary>
    /// A delegate created from a method name gets AddressOf (StatementConverter
    /// .InsertAddressOfInDelegateCreations): "new EventHandler(OnClick)" becomes "new
    /// EventHandler(AddressOf OnClick)", "new D(target, M)" "new D(target, AddressOf M)". Only
    /// types known as delegates are taken.
    /// </summary>
    private static void InsertAddressOfInDelegateCreations(ref string line)
    {
        bool inserted = false;
        int newIndex = -1;
        while ((newIndex = Copyright_LorriVik_g1155._g1192(line, Keywords.CSNew, newIndex + 1, false, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            int openIndex = line.IndexOf('(', newIndex);
            if (openIndex == -1)
            {
                return;
            }
            string typeName = _g786._g794(line.Substring(newIndex + Keywords.CSNew.Length).TrimStart());
            int typeIndex = typeName.Length > 0 ? Copyright_LorriVik_g1145._g1152(line, typeName, newIndex + Keywords.CSNew.Length) : -1;
            if (typeIndex == -1)
            {
                continue;
            }
            int typeEnd = typeIndex + typeName.Length;
            string typeArguments = "";
            int argumentsOpen = -1;
            if (openIndex == typeEnd || openIndex == typeEnd + 1)
            {
                argumentsOpen = openIndex;
            }
            if (Copyright_LorriVik_g1155._g1207(line, typeEnd) == '<')
            {
                int genericOpen = line.IndexOf('<', typeEnd);
                int genericClose = _g233._g238(line, genericOpen, _g231.Angle);
                if (genericClose > -1)
                {
                    typeArguments = line.Substring(genericOpen, 1 + genericClose - genericOpen);
                    argumentsOpen = Copyright_LorriVik_g1155._g1207(line, genericClose + 1) == '(' ? line.IndexOf('(', genericClose + 1) : -1;
                }
            }
            if (argumentsOpen == -1 || !_g2191.IsDelegate(typeName, _g756._g766(typeArguments)))
            {
                continue;
            }
            int argumentsClose = _g233._g238(line, argumentsOpen, _g231.Round);
            if (argumentsClose == -1)
            {
                continue;
            }
            string argumentsText = _g233._g234(line, argumentsOpen, argumentsClose);
            if (argumentsText.Trim().Length == 0)
            {
                continue;
            }
            string[] arguments = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(argumentsText, ',');
            if (arguments.Length == 1 && IsMethodName(arguments[0].Trim()))
            {
                line = line.Insert(argumentsOpen + 1, Keywords.VBAddressOf + " ");
                inserted = true;
            }
            else if (arguments.Length == 2 && arguments[0].Trim().IndexOf(' ') == -1 && IsMethodName(arguments[1].Trim()))
            {
                Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, argumentsOpen + 1, argumentsText.Length, arguments[0].Trim() + ", " + Keywords.VBAddressOf + " " + arguments[1].Trim());
                inserted = true;
            }
        }

        if (inserted)
        {
            // An AddressOf inside doubled parentheses "((AddressOf m))" loses one pair; the
            // closing one goes first so the opening index stays valid.
            int index = -1;
            while ((index = Copyright_LorriVik_g1155._g1191(line, "((" + Keywords.VBAddressOf, index + 1, true, true)) > -1)
            {
                if (App._g21)
                {
                    return;
                }
                int closeIndex = _g233._g238(line, index, _g231.Round);
                if (closeIndex > 0 && line.Substring(closeIndex - 1, 2) == "))")
                {
                    line = line.Remove(closeIndex, 1);
                    line = line.Remove(index, 1);
                }
            }
        }
    }

    /// <summary>A single word that can name a method (no keyword, literal or expression).</summary>
    private static bool IsMethodName(string text)
    {
        if (text.Length == 0 || text.IndexOf(' ') > -1 || text.IndexOf('(') > -1)
        {
            return false;
        }
        if (_g807._g819(text) || _g964._g966(text))
        {
            return false;
        }
        return IsSimpleOperand(text);
    }

    /// <summary>
    /// An abstract (or interface-like, bodiless) method header (ConversionPasses
    /// .ConvertAbstractMethod).
    /// </summary>
    private static void ConvertAbstractMethod(ref string line, _g1882 state, List<string> lines, int index, StringBuilder output, ref string memberAttributes, out bool isExtension, out bool finished)
    {
        isExtension = false;
        finished = false;
        if (CommentedOutUnconvertible(ref line, true))
        {
            finished = true;
            return;
        }

        Copyright_LorriVik_g1010._g1028(Copyright_LorriVik_g1155._g1181(lines, index));
        _g1738._g1756(ref line, lines, index, output, out _, state._g1903, true, false, false, out _, memberAttributes, state._g1908, state._g1906, state._g1907, out _, false, null, out _, out isExtension, false, null, out _, out _);
        Copyright_LorriVik_g1010._g1029();
        memberAttributes = "";
    }

    /// <summary>
    /// The defining declaration of a partial method (it has no body): it becomes a "Partial
    /// Private" member with its End statement in closingStatement (ConversionPasses
    /// .ConvertPartialMethod).
    /// </summary>
    private static void ConvertPartialMethod(ref string line, List<string> lines, int index, StringBuilder output, ref string memberAttributes, out bool isExtension, out string closingStatement, out bool finished)
    {
        isExtension = false;
        closingStatement = "";
        finished = false;
        if (CommentedOutUnconvertible(ref line, true))
        {
            finished = true;
            return;
        }

        Copyright_LorriVik_g1010._g1028(Copyright_LorriVik_g1155._g1181(lines, index));
        _g1846 blockKind;
        _g1738._g1756(ref line, lines, index, output, out blockKind, "", false, false, false, out _, memberAttributes, null, "", 0, out _, false, null, out _, out isExtension, false, null, out _, out _);
        Copyright_LorriVik_g1010._g1029();
        memberAttributes = "";
        Copyright_LorriVik_g1155._g1187(ref line, Keywords.CSPartial, Keywords.VBPartial + " " + Keywords.VBPrivate, false, false, true);
        closingStatement = ClosingStatement(blockKind, line);
    }

    /// <summary>
    /// A case label (ConversionPasses.ConvertCaseStatement): "case X:" becomes "Case X", and the
    /// case labels that directly follow are merged into it ("Case 1, 2"), their lines marked
    /// "ignore". When a default label follows, this line is dropped (handled) and the default's
    /// "Case Else" covers it.
    /// </summary>
    private static void ConvertCaseStatement(ref string line, _g1882 state, List<string> lines, int index, out bool handled)
    {
        handled = false;
        NoteCasePattern(line);
        // Leaving the previous case section ends the scope of its locals.
        _g2191._g472(state._g1884.Count);
        Copyright_LorriVik_g1155._g1186(ref line, Keywords.CSCase, "Case", false, false, true);
        line = line.TrimEnd(':', ' ');

        // Blank and comment lines between the labels are stepped over; any other line ends the
        // merge.
        for (int next = index + 1; next < lines.Count; next++)
        {
            string nextLine = lines[next].Trim();
            if (Copyright_LorriVik_g1155._g1167(nextLine, Keywords.CSCase, false, true))
            {
                string comment;
                Copyright_LorriVik_g1315._g1341(ref nextLine, out comment, false);
                NoteCasePattern(nextLine);
                line = line + ", " + nextLine.Substring(Keywords.CSCase.Length).Trim().TrimEnd(':', ' ');
                lines[next] = "ignore";
            }
            else
            {
                if (Copyright_LorriVik_g1145._g1146(nextLine) == Keywords.CSDefault + ":")
                {
                    handled = true;
                    return;
                }
                if (nextLine.Length > 0 && nextLine != "ignore" && !Copyright_LorriVik_g1145._g1149(nextLine, App.Copyright_LorriVik_g15))
                {
                    break;
                }
            }
        }
    }

    /// <summary>The notes for C# case patterns VB has no form for: "when" clauses and pattern variables.</summary>
    private static void NoteCasePattern(string caseLine)
    {
        string label = caseLine.Trim();
        if (Copyright_LorriVik_g1155._g1192(label, "when", 0, false, true) > -1)
        {
            _g857._g873(Copyright_LorriVik_g855.CaseWhenClause);
        }
        // "case Type name:" declares a pattern variable: two words before the colon, the first
        // one not a keyword or literal.
        string pattern = label.Length > Keywords.CSCase.Length ? label.Substring(Keywords.CSCase.Length).Trim().TrimEnd(':', ' ') : "";
        int whenIndex = Copyright_LorriVik_g1155._g1192(pattern, "when", 0, false, true);
        if (whenIndex > -1)
        {
            pattern = pattern.Substring(0, whenIndex).Trim();
        }
        string[] words = pattern.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && _g786.Copyright_LorriVik_g790(words[1]) && !_g964._g966(words[0]) && words[0].IndexOf('"') == -1 && words[0].IndexOf('\'') == -1)
        {
            _g857._g873(Copyright_LorriVik_g855.CasePatternVariable);
        }
    }

    /// <summary>
    /// Char comparisons (the counterpart of StatementConverter.ConvertCharComparisons): a char
    /// literal compared with "==" or "!=" keeps its "c" type character so that VB compares Chars,
    /// not Strings: "x == 'a'" is "x = "a"c".
    /// </summary>
    private static void ConvertCharComparisons(ref string line)
    {
        int index = -1;
        while ((index = Copyright_LorriVik_g1155._g1191(line, "'", index + 1, true, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            int end = Copyright_LorriVik_g1155._g1202(line, index);
            if (end == -1)
            {
                return;
            }
            string literal = line.Substring(index, end - index + 1);
            string value = literal.Substring(1, literal.Length - 2);
            string vbLiteral;
            if (value == "\\'")
            {
                vbLiteral = "\"'\"c";
            }
            else if (value == "\"" || value == "\\\"")
            {
                vbLiteral = "\"\"\"\"c";
            }
            else if (value.Length == 1)
            {
                vbLiteral = "\"" + value + "\"c";
            }
            else
            {
                // Escaped control characters are left to the char literal conversion.
                index = end;
                continue;
            }
            Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, index, literal.Length, vbLiteral);
            index += vbLiteral.Length - 1;
        }
    }

    /// <summary>
    /// String concatenation (the counterpart of LineConverter.ConvertStringConcatenation): a "+"
    /// next to a string literal joins strings, which VB writes with "&amp;".
    /// </summary>
    private static bool IsStringOperand(string operand)
    {
        operand = operand.Trim();
        if (operand.Length == 0 || !CharacterExtensionMethods.IsIdentifierStartCharacter(operand[0]))
            return false;
        string typeName, typeArguments, arraySuffix;
        return _g1378._g149(operand, true, out typeName, out typeArguments, out arraySuffix)
            && arraySuffix.Length == 0 && (typeName == "string" || typeName == "String" || typeName == "System.String");
    }

    private static void ConvertStringConcatenation(ref string line)
    {
        int index = -1;
        while ((index = Copyright_LorriVik_g1155._g1191(line, "+", index + 1, true, true)) > -1)
        {
            if (App._g21)
            {
                return;
            }
            char before = Copyright_LorriVik_g1155._g1209(line, index - 1);
            char after = Copyright_LorriVik_g1155._g1207(line, index + 1);
            // "+=", "++" and a sign are not concatenations.
            if (after == '=' || after == '+' || Copyright_LorriVik_g1155._g1209(line, index - 1) == '+' || (index + 1 < line.Length && line[index + 1] == '+'))
            {
                continue;
            }
            bool stringBefore = before == '"' && !Copyright_LorriVik_g1155.IsInString(line, index);
            bool stringAfter = after == '"' || (after == '$' || after == '@') && Copyright_LorriVik_g1155._g1207(line, Copyright_LorriVik_g1155.NextNonWhiteIndex(line, index + 1) + 1) == '"';
            // An operand whose type is known to be String also makes the '+' a concatenation.
            if (!stringBefore && !stringAfter)
            {
                stringBefore = IsStringOperand(ExpressionHelper.GetLeftPart(line, index, OperatorPrecedence.AdditiveOrHigher));
                stringAfter = !stringBefore && IsStringOperand(ExpressionHelper.GetRightPart(line, index, OperatorPrecedence.AdditiveOrHigher));
            }
            if (stringBefore || stringAfter)
            {
                Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, index, 1, "&");
            }
        }
    }

    /// <summary>
    /// "x -= handler" for an event (ConversionPasses.ConvertRemoveHandler) becomes "RemoveHandler
    /// x, AddressOf handler"; a handler that is itself an event or delegate, a lambda or an
    /// AddressOf is written as it is.
    /// </summary>
    private static void ConvertRemoveHandler(ref string line)
    {
        string eventName;
        string handler;
        if (SplitHandlerStatement(line, "-=", out eventName, out handler))
        {
            line = Copyright_LorriVik_g1155._g1162(line) + Keywords.VBRemoveHandler + " " + eventName + ", " + HandlerReference(handler);
        }
    }

    /// <summary>
    /// "x += handler" for an event (ConversionPasses.ConvertAddHandler) becomes "AddHandler x,
    /// AddressOf handler". Inside InitializeComponent the designer wire-ups are dropped with a note
    /// (VB wires them with Handles), and written is set so the line is not written. Inside a custom
    /// event's accessor the target is kept for its RaiseEvent part.
    /// </summary>
    private static void ConvertAddHandler(ref string line, _g1882 state, StringBuilder output, out bool written)
    {
        written = false;
        if (state.Copyright_LorriVik_g1890)
        {
            _g857._g873(Copyright_LorriVik_g855.InitializeComponentEventWireupsConvertedToHandles);
            _g857._g867(output);
            written = true;
            return;
        }

        string eventName;
        string handler;
        if (SplitHandlerStatement(line, "+=", out eventName, out handler))
        {
            if (state._g1892.Length > 0)
            {
                state._g1893 = eventName;
            }
            line = Copyright_LorriVik_g1155._g1162(line) + Keywords.VBAddHandler + " " + eventName + ", " + HandlerReference(handler);
        }
    }

    /// <summary>Splits "target op handler" at the operator outside strings and brackets.</summary>
    private static bool SplitHandlerStatement(string line, string op, out string eventName, out string handler)
    {
        eventName = "";
        handler = "";
        int index = Copyright_LorriVik_g1155._g1191(line, op, 0, true, true);
        while (index > -1 && (_g233._g241(line, index, _g231.Round) || _g233._g241(line, index, _g231.Square)))
        {
            index = Copyright_LorriVik_g1155._g1191(line, op, index + op.Length, true, true);
        }
        if (index == -1)
        {
            return false;
        }
        eventName = line.Substring(0, index).Trim();
        handler = line.Substring(index + op.Length).Trim().TrimEnd(';', ' ');
        return eventName.Length > 0 && handler.Length > 0;
    }

    /// <summary>
    /// The handler argument of AddHandler/RemoveHandler: "new EventHandler(M)" gives its method,
    /// a method name gets AddressOf, and an event or delegate variable, a lambda or an AddressOf
    /// stays as written.
    /// </summary>
    private static string HandlerReference(string handler)
    {
        if (Copyright_LorriVik_g1155._g1167(handler, Keywords.CSNew, false, true) || Copyright_LorriVik_g1155._g1167(handler, Keywords.VBNew, false, true))
        {
            int openIndex = handler.IndexOf('(');
            int closeIndex = openIndex > -1 ? _g233._g238(handler, openIndex, _g231.Round) : -1;
            if (closeIndex == handler.Length - 1)
            {
                string inner = _g233._g234(handler, openIndex, closeIndex).Trim();
                if (inner.Length > 0 && Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(inner, ',').Length == 1)
                {
                    handler = inner;
                }
            }
        }
        if (Copyright_LorriVik_g1155._g1167(handler, Keywords.VBAddressOf, false, true)
            || Copyright_LorriVik_g1155._g1167(handler, "Function", false, true) || Copyright_LorriVik_g1155._g1167(handler, "Sub", false, true)
            || Copyright_LorriVik_g1155._g1167(handler, "Async", false, true) || Copyright_LorriVik_g1155._g1191(handler, "=>", 0, true, true) > -1)
        {
            return handler;
        }
        if (IsSimpleOperand(handler) && !(_g2191._g2192(handler) || _g2191._g1256(handler)))
        {
            return Keywords.VBAddressOf + " " + handler;
        }
        return handler;
    }

    /// <summary>
    /// A using statement (ConversionPasses.ConvertUsingStatement): "using (null)" is dropped with
    /// its braces; otherwise the header becomes "Using x As T = expr" (or "Using expr") and the
    /// using block is pushed. handled is set when the line is not written.
    /// </summary>
    private static void ConvertUsingStatement(ref string line, _g1882 state, List<string> lines, int index, StringBuilder output, out bool handled)
    {
        handled = false;
        _g432._g481(lines, index);
        string compact = Copyright_LorriVik_g1145._g1146(line).TrimEnd(';');
        if (compact == "using(null)" || compact == "using(Nothing)")
        {
            int openLine = Copyright_LorriVik_g1315._g1346(lines, index + 1);
            if (openLine > -1 && lines[openLine].Trim() == "{")
            {
                int closeLine = MatchingBraceLine(lines, openLine);
                if (closeLine > -1)
                {
                    lines[openLine] = "ignore";
                    lines[closeLine] = "ignore";
                }
            }
            handled = true;
            return;
        }

        string indent = Copyright_LorriVik_g1155._g1162(line);
        int openIndex = line.IndexOf('(');
        int closeIndex = openIndex > -1 ? _g233._g238(line, openIndex, _g231.Round) : -1;
        if (closeIndex > -1)
        {
            string resource = _g233._g234(line, openIndex, closeIndex).Trim();
            string header;
            if (Copyright_LorriVik_g1315._g1358(resource, out _))
            {
                // A declaration: it is converted as a local declaration, and its "Dim" becomes
                // "Using".
                string declaration = indent + resource;
                int insertion = index;
                _g1738._g1743(ref declaration, state._g1903, state.Copyright_LorriVik_g1805, state._g1884.Count + 1, lines, ref insertion, state._g1891.Length > 0, new Dictionary<string, string>());
                header = declaration.Trim();
                if (Copyright_LorriVik_g1155._g1167(header, "Dim", false, true))
                {
                    header = header.Substring("Dim".Length).TrimStart();
                }
            }
            else
            {
                header = resource;
            }
            line = indent + "Using " + header + line.Substring(closeIndex + 1).TrimEnd(';', ' ');
        }
        else
        {
            Copyright_LorriVik_g1155._g1186(ref line, Keywords.CSUsing, "Using", false, false, true);
        }

        state._g1884.Push(new _g1852(_g1846.UsingBlock, indent, (Copyright_LorriVik_g1070)null));
    }

    /// <summary>The line of the brace that closes the brace line at openLine; -1 when none.</summary>
    private static int MatchingBraceLine(List<string> lines, int openLine)
    {
        int depth = 0;
        for (int i = openLine; i < lines.Count; i++)
        {
            string trimmed = lines[i].Trim();
            if (Copyright_LorriVik_g1145._g1147(trimmed, '{'))
            {
                depth++;
            }
            else if (Copyright_LorriVik_g1145._g1147(trimmed, '}'))
            {
                depth--;
                if (depth == 0)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// References to the generated Properties classes (the counterpart of
    /// LineConverter.ConvertMyNamespaceReferences): "Properties.Settings.Default" and
    /// "Properties.Resources" are reached through VB's My namespace. When the project's own
    /// Properties namespace was imported (propertiesImported), the unqualified "Settings.Default"
    /// and "Resources." are too.
    /// </summary>
    private static void ConvertMyNamespaceReferences(ref string line, _g1882 state, bool propertiesImported)
    {
        if (line.IndexOf('.') == -1)
        {
            return;
        }
        string rootNamespace = Copyright_LorriVik_g1080._g1087;
        if (rootNamespace.Length > 0)
        {
            Copyright_LorriVik_g1155._g1187(ref line, rootNamespace + ".Properties.Settings.Default", "My.Settings", true, false, true);
            Copyright_LorriVik_g1155._g1187(ref line, rootNamespace + ".Properties.Resources.", "My.Resources.", true, false, true);
        }
        Copyright_LorriVik_g1155._g1187(ref line, "Properties.Settings.Default", "My.Settings", true, false, true);
        Copyright_LorriVik_g1155._g1187(ref line, "Properties.Resources.", "My.Resources.", true, false, true);
        if (propertiesImported)
        {
            Copyright_LorriVik_g1155._g1187(ref line, "Settings.Default", "My.Settings", true, false, true);
            Copyright_LorriVik_g1155._g1187(ref line, "Resources.", "My.Resources.", true, false, true);
        }
    }

    /// <summary>
    /// A discard ("_ = x;", "var _ = x;"): VB has no discards, so the value is kept in a
    /// generated variable (the counterpart of LineConverter.ConvertDiscard).
    /// </summary>
    private static void ConvertDiscard(ref string line)
    {
        string indent = Copyright_LorriVik_g1155._g1162(line);
        string trimmed = line.Trim().TrimEnd(';', ' ');
        int equalsIndex = Copyright_LorriVik_g1155.IndexOfOutsideStrings(trimmed, '=', 0);
        if (equalsIndex == -1)
        {
            return;
        }
        string target = trimmed.Substring(0, equalsIndex).Trim();
        string value = trimmed.Substring(equalsIndex + 1).Trim();
        if (target == "_" || target == Keywords.CSVar + " _" || target == "Dorbevo_underscore" || target == Keywords.CSVar + " Dorbevo_underscore")
        {
            _g857._g873(Copyright_LorriVik_g855.UnderscoreDiscard);
            line = indent + "Dim tempVar = " + value;
        }
    }

    /// <summary>
    /// Compound assignments VB has no operator for (the counterpart of
    /// LineConverter.ConvertCompoundStatements): "x %= y" becomes "x = x Mod y", "x &amp;= y",
    /// "x |= y", "x ^= y" use And, Or and Xor, and "x ??= y" was written as an If by
    /// Copyright_LorriVik_g1685.
    /// </summary>
    private static void ConvertCompoundStatements(ref string line)
    {
        string[] operators = { "%=", "&=", "|=", "^=" };
        string[] vbOperators = { "Mod", Keywords.VBAnd, Keywords.VBOr, Keywords.VBXor };
        for (int i = 0; i < operators.Length; i++)
        {
            int index = Copyright_LorriVik_g1155._g1191(line, operators[i], 0, true, true);
            if (index > 0 && !_g233._g241(line, index, _g231.Round))
            {
                string target = line.Substring(0, index).Trim();
                string value = line.Substring(index + operators[i].Length).Trim();
                if (target.Length > 0 && value.Length > 0)
                {
                    line = Copyright_LorriVik_g1155._g1162(line) + target + " = " + target + " " + vbOperators[i] + " " + (Copyright_LorriVik_g1155.IndexOfOutsideStrings(value, ' ', 0) > -1 ? "(" + value + ")" : value);
                }
                return;
            }
        }
    }
}
