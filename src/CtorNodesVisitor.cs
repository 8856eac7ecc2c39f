/*
 * Holds data about declarations found during conversion: delegates, events, method signatures,
 * base types and type declarations. TypeDeclaration collects member names and MethodSignature
 * objects keyed by signature, so a repeated signature is stored only once. MethodSignature builds
 * its VB parameter-list and argument-list text once, in its constructor, from the ParameterData
 * list. EventDeclaration is filled in stages: it is constructed, then marked referenced, then
 * given handlers, and optionally given the VB lines of a private Sub that raises the event.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The list arguments are stored by reference, so the caller's Parameters and DefaultValues lists
/// are shared with this object.
/// </summary>
internal sealed class DelegateDeclaration : DeclarationBase {
    public readonly bool IsFunction;
    public readonly int ParameterCount;
    public readonly int RequiredParameterCount;
    public readonly List<ParameterData> Parameters;
    public readonly List<string> DefaultValues;
    public readonly string ReturnType;

    public string Name { get; private set; }
    public int LineIndex { get; private set; }

    
    public DelegateDeclaration(string name, bool isFunction, string returnType, int lineIndex, int parameterCount, int requiredParameterCount, List<ParameterData> parameters, List<string> defaultValues) 
    {
        Name = name;
        LineIndex = lineIndex;
        IsFunction = isFunction;
        ParameterCount = parameterCount;
        RequiredParameterCount = requiredParameterCount;
        Parameters = parameters;
        DefaultValues = defaultValues;
        ReturnType = returnType;
    }
}

internal sealed class EventDeclaration {
    public readonly string Name;
    public readonly string DelegateType;
    public readonly bool IsStatic;
    public readonly bool HasImplementsClause;
    public readonly string ImplementsClause;

    public string HandlerName { get; private set; }
    public bool HasRaiseMethod { get; private set; }
    public List<string> RaiseMethodLines { get; private set; }
    public bool IsReferenced { get; private set; }
    public List<string> Handlers { get; private set; } = new List<string>();

    public readonly bool IsCustom;
    public readonly bool IsShadowing;
    public readonly AccessLevel Access;

    
    public EventDeclaration(string name, string delegateType, bool isReferenced, string handlerName, bool isStatic, string implementsClause, bool isCustom, bool isShadowing, AccessLevel access)
    {
        Name = name;
        DelegateType = delegateType;
        IsReferenced = isReferenced;
        HandlerName = handlerName;
        IsStatic = isStatic;
        ImplementsClause = implementsClause;
        // implementsClause must not be null, or the Length access throws. An empty string marks an
        // event that has no implements clause.
        HasImplementsClause = ImplementsClause.Length > 0;
        IsCustom = isCustom;
        IsShadowing = isShadowing;
        Access = access;
    }

    /// <summary>
    /// MemberwiseClone shares reference fields, so without these two assignments the copy and the
    /// original would append to the same Handlers list. Both lists are replaced with what
    /// ListHelper.Copy returns. RaiseMethodLines is still null here if CreateRaiseMethod never
    /// finished.
    /// </summary>
    public EventDeclaration Copy {
        get {
            EventDeclaration copy = (EventDeclaration)MemberwiseClone();
            copy.RaiseMethodLines = ListHelper.Copy(RaiseMethodLines);
            copy.Handlers = ListHelper.Copy(Handlers);
            return copy;
        }
    }

    public void MarkReferenced() 
    {
        IsReferenced = true;
    }

    /// <summary>
    /// Unlike AddHandler, this also replaces HandlerName. In both methods the handler text is
    /// appended, and duplicate handlers are kept.
    /// </summary>
    public void SetHandler(string handlerName, string handler)
    {
        HandlerName = handlerName;
        Handlers.Add(handler);
    }

    public void AddHandler(string handler)
    {
        Handlers.Add( handler);
    }

    /// <summary>
    /// Builds a four-line private Sub whose body raises eventName, using the argument text found in
    /// the parentheses at startIndex in declaration. Each part, split on commas outside brackets,
    /// becomes "ByVal &lt;part&gt; As &lt;type&gt;&lt;type arguments&gt;&lt;array suffix&gt;". If
    /// any part fails to split, the method returns early and leaves RaiseMethodLines and
    /// HasRaiseMethod as they were. With empty parentheses, the Sub gets "()" and RaiseEvent
    /// receives "()".
    /// </summary>
    public void CreateRaiseMethod(string declaration, int startIndex, string eventName, string methodName) 
    {
        string parameters = "(";
        string arguments = TextHelper.GetParenthesizedText( declaration,  startIndex);
        if (arguments.Length > 0) {
            string[] parts =  SplitHelper.SplitOutsideBrackets(arguments, ',');
            for (int index = 0; index < parts.Length; index++)
            {
                if (index > 0) {
                    parameters += ", ";
                }
                parameters += "ByVal ";
                string part = parts[index].Trim();
                parameters += part;
                string typeName;
                string typeArguments;
                string arraySuffix;
                if (TypeParser.TrySplitDeclaration( part, out typeName, out typeArguments, out arraySuffix, false)) {
                    parameters = parameters + " As " + typeName + typeArguments + arraySuffix;
                } else {
                    return;
                }
            }
        }
        parameters += ")";
        RaiseMethodLines = new List<string>();
        RaiseMethodLines.Add(CodeFormatting.Indent + "'This method was added to allow the '" + eventName + "' event to be raised from the nested class:");
        RaiseMethodLines.Add(CodeFormatting.Indent + "Private Sub " + methodName + parameters);
        // RaiseEvent receives the original argument text unchanged, not names rebuilt from the
        // parameter parts.
        RaiseMethodLines.Add(CodeFormatting.Indent + CodeFormatting.Indent + "RaiseEvent " + eventName + "(" + arguments + ")");
        RaiseMethodLines.Add(CodeFormatting.Indent + "End Sub");
        // This is set only after all four lines exist, so a true HasRaiseMethod means
        // RaiseMethodLines is filled.
        HasRaiseMethod = true;

    }
}

internal sealed class MethodSignature
{
    public readonly string Name;
    public readonly int ParameterCount;
    public readonly List<ParameterData> Parameters;
    public readonly List<string> DefaultValues;
    public readonly string ReturnType;
    public readonly bool IsConstructor;
    public readonly bool IsStatic;
    public readonly bool IsExtension;
    public readonly bool IsIndexer;
    public readonly bool IsFunction;
    public readonly string TypeParameters;
    public readonly string ParameterList = "";
    public readonly string ArgumentList = "";
    
    public MethodSignature(string name, List<ParameterData> parameters, string returnType, bool isConstructor, bool isStatic, bool isExtension, string typeParameters)
    {
        Name = name;
        Parameters = parameters;
        ReturnType = returnType;
        IsConstructor = isConstructor;
        IsStatic = isStatic;
        IsExtension = isExtension;
        // Only the exact name "get_Item" marks a signature as an indexer.
        IsIndexer = Name == "get_Item";
        // A constructor is never a function. Otherwise, any non-empty return type other than
        // "Void" makes the method a function, so both "" and "Void" give a Sub. A null returnType
        // throws.
        IsFunction = !IsConstructor && (returnType.Length > 0 && returnType != "Void");
        TypeParameters = typeParameters;
        // With null parameters, ParameterCount is 0, DefaultValues stays null, and both list
        // strings stay "".
        if (Parameters == null) {
            ParameterCount = 0;
            return;
        }
        ParameterCount = Parameters.Count;
        DefaultValues = new List<string>();
        for (int index = 0; index < Parameters.Count; index++)
        {
            if (index > 0) {
                ArgumentList += ", ";
                ParameterList += ", ";
            }
            ArgumentList += Parameters[index].Name;
            // One default is added per parameter, including empty ones, so DefaultValues lines up
            // index by index with Parameters.
            DefaultValues.Add(Parameters[index].DefaultValue);
            if (Parameters[index].IsOptional) 
            {
                ParameterList += "Optional ";
            }
            if (Parameters[index].IsByRef) 
            {
                ParameterList += VBKeywords.ByRef;
            } else {
                ParameterList += VBKeywords.ByVal;
            }
            string vbType = TypeNameConverter.Convert(Parameters[index].TypeName);
            ParameterList = ParameterList + " " + Parameters[index].Name + " " + VBKeywords.As + " " + vbType + Parameters[index].TypeArguments + Parameters[index].ArraySuffix;
            // A default is written only for an optional parameter with a non-empty DefaultValue.
            // For example, an optional x with default 5 ends its entry with " = 5".
            if (Parameters[index].IsOptional && Parameters[index].DefaultValue.Length > 0) {
                ParameterList = ParameterList + " = " + Parameters[index].DefaultValue;
            }
        }
    }
}

internal sealed class InheritedType
{
    public readonly string Name;
    public readonly string FullName;
    public readonly int LineIndex;

    public InheritedType(string name, string fullName, int lineIndex) 
    {
        Name = name;
        FullName = fullName;
        LineIndex = lineIndex;
    }
}

internal sealed class TypeDeclaration : DeclarationBase {
    public readonly List<InheritedType> BaseTypes;

    public int LineIndex { get; private set; }
    public string Name { get; private set; }
    public HashSet<string> MemberNames { get; private set; } = new HashSet<string>();
    public Dictionary<string, MethodSignature> Methods { get; private set; } = new Dictionary<string, MethodSignature>();

    
    public TypeDeclaration(string name, List<InheritedType> baseTypes, int lineIndex) 
    {
        Name = name;
        BaseTypes = baseTypes;
        LineIndex = lineIndex;
    }

    /// <summary>
    /// A name that is already present is ignored, so MemberNames holds each name only once.
    /// </summary>
    public void AddMemberName(string memberName)
    {
        if (!MemberNames.Contains(memberName)) {
            MemberNames.Add(memberName);
        }
    }

    /// <summary>
    /// The key is built only from name, type parameter count, parameter types and return type. The
    /// first signature with a given key is kept, and later ones with the same key are dropped even
    /// if their other arguments differ.
    /// </summary>
    public void AddMethod(string name, int typeParameterCount, List<string> parameterTypes, string returnType,  List<ParameterData> parameters, bool isConstructor, bool isStatic, bool isExtension, string typeParameters) 
    {
        string key = SignatureHelper.GetSignatureKey( name,  typeParameterCount,  parameterTypes,  returnType);
        if (!Methods.ContainsKey(key)) {
            Methods.Add(key, new MethodSignature(name,  parameters,  returnType,  isConstructor,  isStatic,  isExtension,  typeParameters));
        }
    }
}
