using Microsoft.Win32;
using System.Collections.Generic;

/// <summary>
/// The base class from which converted type classes inherit.
/// </summary>
internal class ConvertedTypeBase : CodeElement {
    /// <summary> Represents the name of the type. </summary>
    protected string typeName;

    /// <summary> Represents the number of generic parameters of the type. </summary>
    protected int genericParameterCount;

    /// <summary> Represents the namespace of the type. </summary>
    protected string namespaceName;

    /// <summary> Represents whether the type is generic. </summary>
    protected bool isGeneric;

    /// <summary> Represents the type parameters of the type. </summary>
    protected List<string> typeParameters;

    /// <summary> Represents the kind of the type. </summary>
    protected TypeKind typeKind;

    /// <summary> Represents the base type of the type. </summary>
    protected BaseTypeInfo baseType;

    /// <summary> Represents the other types the type derives from. </summary>
    protected List<BaseTypeInfo> implementedTypes;

    /// <summary>
    /// Gets the base type of the type.
    /// </summary>
    public BaseTypeInfo BaseTypeInfo {
        get { return baseType; }
    }

    /// <summary>
    /// Gets the type parameters of the type.
    /// </summary>
    public List<string> TypeParameters {
        get { return typeParameters; }
    }

    /// <summary>
    /// Gets the kind of the type.
    /// </summary>
    public TypeKind TypeKind {
        get { return typeKind; }
    }

    /// <summary>
    /// Gets whether the type is generic.
    /// </summary>
    public bool IsGeneric {
        get { return isGeneric; }
    }

    /// <summary>
    /// Gets the number of generic parameters of the type.
    /// </summary>
    public int GenericParameterCount {
        get { return genericParameterCount; }
    }

    /// <summary>
    /// Gets the name of the type.
    /// </summary>
    public string TypeName {
        get { return typeName; }
    }

    /// <summary>
    /// Gets the namespace of the type.
    /// </summary>
    public string NamespaceName {
        get { return namespaceName; }
    }

    /// <summary>
    /// Adds a type to the list of other types the type derives from.
    /// </summary>
    /// <param name="type">The type to be added.</param>
    public void AddImplementedType(BaseTypeInfo type) {
        // The list is created on first use, so ImplementedTypes stays null for a type with no
        // implemented types.
        if (implementedTypes == null)
            implementedTypes = new List<BaseTypeInfo>();
        implementedTypes.Add(type);
    }

    /// <summary>
    /// Gets the list of other types the type derives from.
    /// </summary>
    public List<BaseTypeInfo> ImplementedTypes {
        get { return implementedTypes; }
    }

    /// <summary>
    /// Adds the names of all types the type derives from to the given list.
    /// </summary>
    public void CollectAncestorTypes(List<string> typeNames) {
        if (implementedTypes == null)
            return;
        foreach (var type in implementedTypes) {
            // Only converted types found in the registry can be recursed into; the Contains check
            // stops repeated or cyclic inheritance from looping.
            var result = TypeRegistry.Find(type.Name, type.GenericParameterCount, out string resolvedName);
            if (result != null) {
                if (!typeNames.Contains(resolvedName)) {
                    typeNames.Add(resolvedName);
                    // With the hierarchy skip set, collection ends after the first resolved type,
                    // and later implemented types are not visited.
                    if (App.SkipTypeHierarchy)
                        return;
                    result.CollectAncestorTypes(typeNames);
                }
            } else //not one of the converted types, so we can't recurse through it
                typeNames.Add(type.Name);
        }
    }

    /// <summary>
    /// Sets the base type of the type.
    /// </summary>
    /// <param name="type">The base type.</param>
    public void SetBaseType(BaseTypeInfo type) {
        baseType = type;
    }

    /// <summary>
    /// Determines whether the named type is a converted enum.
    /// </summary>
    /// <param name="name">The name of the type to search for.</param>
    /// <returns>true if the type is a converted enum; otherwise false.</returns>
    public static bool IsConvertedEnum(string name) {
        // Names that fail the candidate check return false without a registry lookup.
        if (!TypeNameHelper.IsCandidate(name))
            return false;

        ConvertedType type;
        bool isEnum = TypeRegistry.TryGetType(name, out type) && type.typeKind == TypeKind.EnumType;
        return isEnum;
    }

    /// <summary>
    /// Sets the base type of the type currently being converted.
    /// </summary>
    /// <param name="baseTypeName">The name of the base type.</param>
    /// <param name="typeArguments">The type arguments of the base type.</param>
    public static void SetCurrentBaseType(string baseTypeName, string typeArguments) {
        ConvertedType current = TypeRegistry.CurrentType;
        if (current == null)
            return;
        // An empty base name leaves any earlier base type in place.
        if (baseTypeName.Length > 0) {
            string fullName = NameResolver.ResolveFullName(baseTypeName, GenericHelper.CountTypeArguments(typeArguments));
            current.baseType = new BaseTypeInfo(NameHelper.GetDisplayName(baseTypeName), baseTypeName, fullName, typeArguments);
        }
    }

    /// <summary>
    /// Determines whether the named type derives from the given base type.
    /// </summary>
    public static bool InheritsFrom(
        string name,
        int genericParameterCount,
        bool isGeneric,
        string baseTypeName,
        bool baseHasTypeArguments) {
        // A type naming itself as base counts as not inheriting, which also ends recursion on a
        // self-reference.
        if (name == baseTypeName)
            return false;

        ConvertedType type = TypeRegistry.Find(name, genericParameterCount);

        // The type must match on generic-ness, and its base on having type arguments, before names
        // are compared.
        if (type != null &&
            type.baseType != null &&
            type.isGeneric == isGeneric &&
            type.baseType.HasTypeArguments == baseHasTypeArguments) {
            // The match is tried in both argument orders, because NamesMatch may treat its two
            // arguments differently.
            if (NameResolver.NamesMatch(baseTypeName, type.baseType.FullName) ||
                NameResolver.NamesMatch(type.baseType.FullName, baseTypeName))
                return true;

            // Recursion climbs one level each call and stops when a base names the type itself,
            // when no registered type is found, or when the hierarchy skip is set.
            if (type.baseType.Name != name) //continue with the base type
            {
                if (App.SkipTypeHierarchy)
                    return false;
                return InheritsFrom(type.baseType.FullName, type.baseType.GenericParameterCount, type.baseType.HasTypeArguments, baseTypeName, baseHasTypeArguments);
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the base type of the named type.
    /// </summary>
    /// <param name="name">The name of the type.</param>
    /// <param name="genericParameterCount">The number of generic parameters of the type.</param>
    /// <returns>The base type, or null if the type is not found.</returns>
    public static BaseTypeInfo GetBaseType(string name, int genericParameterCount) {
        ConvertedType type = TypeRegistry.Find(name, genericParameterCount);
        if (type != null)
            return type.baseType;
        return null;
    }
}

/// <summary>
/// Represents an original and a converted form of a type.
/// </summary>
internal class TypeMapping {
    /// <summary> The type. </summary>
    public string Type;

    /// <summary> The original form. </summary>
    public string Original;

    /// <summary> The converted form. </summary>
    public string Converted;

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="original">The original form.</param>
    /// <param name="converted">The converted form.</param>
    public TypeMapping(string type, string original, string converted) {
        Type = type;
        Original = original;
        Converted = converted;
    }
}

/// <summary>
/// Represents detailed information about a base type.
/// </summary>
internal class BaseTypeInfo {
    public string DisplayName;
    public string Name;
    public string FullName;
    public string TypeArguments;
    public string VbTypeArguments;
    public bool HasTypeArguments;
    public int GenericParameterCount;
    public string SourceFile;

    public List<string> References;
    public List<string> Imports;

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="displayName">The display name of the type.</param>
    /// <param name="name">The name of the type.</param>
    /// <param name="fullName">The resolved full name of the type.</param>
    /// <param name="typeArguments">The type arguments of the type.</param>
    public BaseTypeInfo(string displayName, string name, string fullName, string typeArguments) {
        DisplayName = displayName;
        Name = name;
        FullName = fullName;
        // Example: "<int, string>" gives HasTypeArguments true, and the same text becomes "(Of
        // int, string)" in VbTypeArguments below.
        HasTypeArguments = typeArguments.Length > 0;
        GenericParameterCount = GenericHelper.CountTypeArguments(typeArguments);
        TypeArguments = typeArguments;
        VbTypeArguments = TypeArguments.Replace("<", "(Of ").Replace('>', ')');
        // Captures the file, the references and the imports at the moment of construction, so the
        // base type records where it was declared.
        SourceFile = ConversionState.CurrentFileName;
        References = ProjectInfo.ReferencedAssemblies;
        if (ConversionState.CurrentImports == null)
            Imports = null;
        else
            Imports = new List<string>(ConversionState.CurrentImports);
    }
}
