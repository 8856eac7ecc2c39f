/*
 * Keeps lookup tables for one .NET assembly, built by walking its types with Mono.Cecil and
 * queried later while names are resolved. An instance is either a cache-mode placeholder that
 * knows only a filename and gets a shared AssemblyDefinition in ClearReferences, or a loaded one
 * whose constructor reads the assembly at once. Class records are kept twice: as a list per
 * emulated-namespace key for arity-aware generic matching, and in a flat index keyed by name plus
 * arity for exact lookups. Indexer properties, parameter-passing relations and per-class type
 * methods each have their own dictionary. Derived classes supply the expression-analysis methods
 * declared abstract here, and DotNetAssemblyClassUsageInfo adds tracking of which classes use
 * which.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Mono.Cecil;

namespace LorriVik_InstantVB
{
internal abstract class DotNetAssemblyInfo
{
    /// <summary>
    /// Set to true only by ClearReferences, and only on cache-mode instances.
    /// </summary>
    private bool checkedForCachedModels;
    protected bool modelsCached;
    /// <summary>
    /// True only for instances made by the name-only constructor.
    /// </summary>
    public readonly bool usingCache;
    public readonly string assemblyFilename;

    public abstract bool FunctionKindFromExpressionDotNet(string function, string expression, ref string outputType, ref string typeArguments, ref string kindAccessedThrough, string kindAccessibility,
                                                          out bool makePartialMethod);
    public abstract bool DotNetMethodReturnsVoid(string expression, string className, string methodName, int numParameters);
    public abstract bool DotNetFunctionKindFromExpression(string function, string expression, ref string outputType, ref string typeArguments, ref string kindAccessedThrough,
                                                          string kindAccessibility, out string overloadNumParameters, out string returnTypeForKind, out string isGenericKind,
                                                          bool returnTypeForConversion);
    
    /// <summary>
    /// Set only by ClearReferences, to whether the shared definition had already been loaded.
    /// </summary>
    public bool HasCachedModels {get; private set;}
    public AssemblyDefinition AssemblyDefinition {get; private set;}
    /// <summary>
    /// Keyed by the emulated-namespace string passed to AddClassMethodInfo; several records with
    /// different arities can share one key.
    /// </summary>
    private readonly Dictionary<string, List<CachedClassMethodInfo>> classMethodInfo = new Dictionary<string, List<CachedClassMethodInfo>>();
    /// <summary>
    /// Keyed by class name followed directly by arity, e.g. "Pair" with 2 gives "Pair2"; only the
    /// first record for a key is kept.
    /// </summary>
    private readonly Dictionary<string, CachedClassMethodInfo> classMethodInfoIndexed = new Dictionary<string, CachedClassMethodInfo>();
    /// <summary>
    /// Maps a callee class to every class passed to it, duplicates included; the companion set
    /// answers the callee-independent question directly.
    /// </summary>
    private readonly Dictionary<string, List<string>> classesAsParameters = new Dictionary<string, List<string>>();
    private readonly HashSet<string> classesEverPassedAsParameters = new HashSet<string>();
    /// <summary>
    /// Same layout as the two tables above, kept separately for parameters of overridden methods.
    /// </summary>
    private readonly Dictionary<string, List<string>> overriddenMethodClassesAsParameters = new Dictionary<string, List<string>>();
    private readonly HashSet<string> overriddenMethodClassesEverPassedAsParameters = new HashSet<string>();
    /// <summary>
    /// Indexer records grouped by class name; each entry in a list covers one arity and type-name
    /// combination.
    /// </summary>
    private readonly Dictionary<string, List<CachedDotNetProperty>> cachedDotNetProperties = new Dictionary<string, List<CachedDotNetProperty>>();
    /// <summary>
    /// Class name without embedded type-parameter numbers, then method name, then its record.
    /// </summary>
    protected readonly Dictionary<string, Dictionary<string, CachedAssemblyTypeMethod>> cachedAssemblyTypeMethods = new Dictionary<string, Dictionary<string, CachedAssemblyTypeMethod>>();
    public readonly bool useGenericsInDotNetMethodCache;

    /// <summary>
    /// No assembly is read here; AssemblyDefinition stays null until ClearReferences fetches the
    /// shared copy.
    /// </summary>
    protected DotNetAssemblyInfo(string assemblyName)
    {
      usingCache = true;
      this.assemblyFilename = assemblyName;
    }

    /// <summary>
    /// Reads the assembly now. On success the stored filename becomes the assembly's simple name
    /// rather than the path passed in; on failure foundAssembly is false and both the name and the
    /// definition stay null.
    /// </summary>
    protected DotNetAssemblyInfo(string assemblyFilename, bool useGenericsInDotNetMethodCache, out bool foundAssembly)
    {
      usingCache = false;
      
      AssemblyDefinition = DotNetReflection.GetAssemblyDefinition(assemblyFilename);
      
      if (AssemblyDefinition != null)
      {
        this.assemblyFilename = AssemblyDefinition.Name.Name;
        this.useGenericsInDotNetMethodCache = useGenericsInDotNetMethodCache;
        foundAssembly = true;
      }
      else
        foundAssembly = false;
    }

    /// <summary>
    /// Only cache-mode instances react: they pick up the shared AssemblyDefinition and record
    /// whether it was already loaded, so callers can tell if models exist. File-loaded instances
    /// are left unchanged.
    /// </summary>
    public void ClearReferences()
    {
      if (usingCache)
      {
        bool alreadyLoaded;
        AssemblyDefinition = DotNetReflection.GetCachedAssemblyDefinition(assemblyFilename, out alreadyLoaded);
        HasCachedModels = alreadyLoaded;
        checkedForCachedModels = true;
      }
    }

    public bool CheckedForCachedModels
    {
      get {return checkedForCachedModels;}
    }

    public bool UsingCache
    {
      get {return usingCache;}
    }

    public bool ModelsCached
    {
      get {return modelsCached;}
    }

    public string AssemblyFilename
    {
      get {return assemblyFilename;}
    }
    
    /// <summary>
    /// Exact name-plus-arity lookup through the flat index; on a miss the out value is null and the
    /// result is false.
    /// </summary>
    public bool ClassHasMethodNameParameterCount(string currentClass, int methodNameParameterCount, out List<string> methodParameterClasses)
    {
      CachedClassMethodInfo classMethodInfo = FindClassMethodInfo(currentClass, methodNameParameterCount);
      
      if (classMethodInfo != null)
      {
        methodParameterClasses = classMethodInfo.MethodParameterClasses;
        return true;
      }
      else
      {
        methodParameterClasses = null;
        return false;
      }
    }

    /// <summary>
    /// Same exact lookup as the overload above, but it yields the record's type-parameter entries
    /// instead of class names.
    /// </summary>
    public bool ClassHasMethodNameParameterCount(string currentClass, int methodNameParameterCount, out List<InstantVB_TypeParameter> methodParameterClassTypeParameters)
    {
      CachedClassMethodInfo classMethodInfo = FindClassMethodInfo(currentClass, methodNameParameterCount);
      
      if (classMethodInfo != null)
      {
        methodParameterClassTypeParameters = classMethodInfo.MethodParameterClassTypeParameters;
        return true;
      }
      else
      {
        methodParameterClassTypeParameters = null;
        return false;
      }
    }

    /// <summary>
    /// Creates the per-class map on first use. A later method whose name is already present for
    /// that class is ignored, so only the first overload by name is kept.
    /// </summary>
    public void AddCachedAssemblyTypeMethod(string className, CachedAssemblyTypeMethod typeMethod)
    {
      if (!cachedAssemblyTypeMethods.ContainsKey(className))
        cachedAssemblyTypeMethods.Add(className, new Dictionary<string, CachedAssemblyTypeMethod>());
      
      if (!cachedAssemblyTypeMethods[className].ContainsKey(typeMethod.MethodName))
        cachedAssemblyTypeMethods[className].Add(typeMethod.MethodName, typeMethod);
    }

    /// <summary>
    /// Stores one type under its emulated-namespace key, classifies its kind, attaches its
    /// interfaces and base type by name and arity, and then indexes it by class name plus arity.
    /// </summary>
    protected void AddClassMethodInfo(TypeDefinition type, string currentClass, string currentClassEmulatedNamespace, int currentClass_numTypeParameters, TypeReference baseType,
                                   List<InterfaceImplementation> interfaces)
    {
      if (!classMethodInfo.ContainsKey(currentClassEmulatedNamespace))
        classMethodInfo.Add(currentClassEmulatedNamespace, new List<CachedClassMethodInfo>());
      
      InstantVB_TypeKind kind;

      // Order matters: enums are value types and delegates are classes, so each is tested before
      // the broader check would claim it. Primitive value types get no kind.
      if (type.IsEnum)
        kind = InstantVB_TypeKind.EnumType;
      else if (type.IsValueType)
      {
        if (type.IsPrimitive)
          kind = InstantVB_TypeKind.None;
        else
          kind = InstantVB_TypeKind.DotNetStructType;
      }
      else if (type.IsInterface)
        kind = InstantVB_TypeKind.InterfaceType;
      else if (DotNetReflection.TypeIsDelegate(type, currentClassEmulatedNamespace))
        kind = InstantVB_TypeKind.TypeIsDelegate;
      else if (type.IsClass)
        kind = InstantVB_TypeKind.ClassType;
      else 
        kind = InstantVB_TypeKind.None;
       
      CachedClassMethodInfo info = new CachedClassMethodInfo(currentClass, currentClass_numTypeParameters, kind);
      classMethodInfo[currentClassEmulatedNamespace].Add(info);
      
      string interfaceClassName;
      
      if (interfaces != null && interfaces.Count > 0)
      {
        foreach (InterfaceImplementation interfaceImplementation in interfaces)
        {
          int interfaceClassNumTypeParameters;
          
          // A closed generic such as IEnumerable<int> counts its arguments (1), an open one counts
          // its declared parameters, and anything else counts 0.
          if (interfaceImplementation.InterfaceType.IsGenericInstance)
            interfaceClassNumTypeParameters = ((GenericInstanceType)interfaceImplementation.InterfaceType).GenericArguments.Count;
          else if (interfaceImplementation.InterfaceType.HasGenericParameters)
            interfaceClassNumTypeParameters = interfaceImplementation.InterfaceType.GenericParameters.Count;
          else
            interfaceClassNumTypeParameters = 0;

          string interfaceClassEmulatedNamespace; // unused
          
          DotNetReflection.GetTypeNameAndNamespace(interfaceImplementation.InterfaceType, out interfaceClassEmulatedNamespace, out interfaceClassName);
          info.AddInterfaceClass(interfaceClassName, interfaceClassNumTypeParameters);
        }
      }
      
      if (baseType != null)
      {
        int baseTypeNumTypeParameters;
          
        if (baseType.IsGenericInstance)
          baseTypeNumTypeParameters = ((GenericInstanceType)baseType).GenericArguments.Count;
        else if (baseType.HasGenericParameters)
          baseTypeNumTypeParameters = baseType.GenericParameters.Count;
        else
          baseTypeNumTypeParameters = 0;
        
        string baseClassEmulatedNamespace; // unused
        
        DotNetReflection.GetTypeNameAndNamespace(baseType, out baseClassEmulatedNamespace, out interfaceClassName);
        info.AddBaseClass(interfaceClassName, baseTypeNumTypeParameters);
      }
      
      // The key has no separator, so "Pair" with 2 type parameters gives "Pair2";
      // FindClassMethodInfo builds its key the same way.
      string infoClassMethodInfo = currentClass + currentClass_numTypeParameters.ToString();
      
      // A later type with the same key is still added to the namespace list, but the index keeps
      // pointing at the first one.
      if (!classMethodInfoIndexed.ContainsKey(infoClassMethodInfo))
        classMethodInfoIndexed.Add(infoClassMethodInfo, info);
    }

    /// <summary>
    /// Uses the arity-aware generic lookup and returns the matched record's interface-constrained
    /// type parameters, or null when no record matches.
    /// </summary>
    public HashSet<TypeParameterWithInterfaces> GetNamespaceParameterTypesWithInterfacesForClassMethod(string currentClass, int methodNameParameterCount)
    {
      CachedClassMethodInfo classMethodInfo = FindClassMethodInfo2(currentClass, methodNameParameterCount);
      
      if (classMethodInfo != null)
        return classMethodInfo.MethodParameterClassInterfaces;
      else
        return null;
    }

    /// <summary>
    /// Exact match only: the caller must pass the class name and arity in the same form that was
    /// used when indexing.
    /// </summary>
    public CachedClassMethodInfo FindClassMethodInfo(string currentClass, int methodNameParameterCount)
    {
      CachedClassMethodInfo classMethodInfo;
      
      if (classMethodInfoIndexed.TryGetValue(currentClass + methodNameParameterCount.ToString(), out classMethodInfo))
        return classMethodInfo;
      
      return null;
    }
    
    /// <summary>
    /// Strips embedded type-parameter numbers from the name to find the list, then lets
    /// GetMethodBaseGeneric pick the record that matches the full name and arity.
    /// </summary>
    private CachedClassMethodInfo FindClassMethodInfo2(string currentClass, int methodNameParameterCount)
    {
      string className = DataConverter._removeAnyEmbededTypeParameterNumbersFromName(currentClass);
      
      List<CachedClassMethodInfo> cachedClassMethodInfo;
      
      if (classMethodInfo.TryGetValue(className, out cachedClassMethodInfo))
        return ModMethodStatements.GetMethodBaseGeneric(currentClass, methodNameParameterCount, cachedClassMethodInfo);
      
      return null;
    }

    /// <summary>
    /// Public entry point to the same arity-aware lookup that the methods below use.
    /// </summary>
    public CachedClassMethodInfo FindGenericClassMethodInfo(string currentClass, int methodNameParameterCount)
    {
      return FindClassMethodInfo2(currentClass, methodNameParameterCount);
    }

    /// <summary>
    /// Returns an empty string, not null, when nothing matches.
    /// </summary>
    public string FindClassMethodTypeName(string currentClass, int methodNameParameterCount)
    {
      CachedClassMethodInfo cachedClassMethodInfo = FindClassMethodInfo2(currentClass, methodNameParameterCount);
      
      if (cachedClassMethodInfo != null)
        return cachedClassMethodInfo.TypeName;

      return "";
    }
    
    public bool DotNetClassHasMethodNameParameterCount(string currentClass, int methodNameParameterCount)
    {
      return FindClassMethodInfo2(currentClass, methodNameParameterCount) != null;
    }

    /// <summary>
    /// On a miss, typeName is set to an empty string.
    /// </summary>
    public bool DotNetClassHasMethodNameParameterCount(string currentClass, int methodNameParameterCount, out string typeName)
    {
      CachedClassMethodInfo cachedClassMethodInfo = FindClassMethodInfo2(currentClass, methodNameParameterCount);
      
      if (cachedClassMethodInfo != null)
      {
        typeName = cachedClassMethodInfo.TypeName;
        return true;
      }
      else
      {
        typeName = "";
        return false;
      }
    }

    /// <summary>
    /// True when any interface-constrained type parameter of the matched record has a name that
    /// matches parameterName under generic name matching. False when there is no record or no such
    /// list.
    /// </summary>
    public bool DotNetClassMethodHasInterfaceParameter(string dotNetClass, int methodNameParameterCount, string parameterName)
    {
      CachedClassMethodInfo classMethodInfo = FindClassMethodInfo2(dotNetClass, methodNameParameterCount);
      
      if (classMethodInfo != null && classMethodInfo.MethodParameterClassInterfaces != null)
      {
        foreach (TypeParameterWithInterfaces parameter in classMethodInfo.MethodParameterClassInterfaces)
        {
          if (ModMethodStatements.GenericTypeNameMatches(parameterName, parameter.TypeName))
            return true;
        }
      }
      
      return false;
    }
    
    /// <summary>
    /// With generics enabled, GetDictionaryTypeNames may replace both the name and the namespace
    /// before caching. Interfaces also have their inherited interfaces' indexers cached under the
    /// same class name, so an indexer declared on a base interface is found through the derived
    /// one.
    /// </summary>
    public void FindDotNetClass(TypeDefinition type, string currentClass, string currentClassEmulatedNamespace)
    {
      string currentClassTemporary, currentClassEmulatedNamespaceTemporary;
      
      if (useGenericsInDotNetMethodCache && DotNetReflection.GetDictionaryTypeNames(type, currentClass, currentClassEmulatedNamespace, out currentClassTemporary,
                                                                                    out currentClassEmulatedNamespaceTemporary))
      {
        currentClass = currentClassTemporary;
        currentClassEmulatedNamespace = currentClassEmulatedNamespaceTemporary;
      }
      
      FindDotNetClassOnlyClass(type, currentClass, currentClassEmulatedNamespace);
      
      if (type.IsInterface)
      {
        foreach (InterfaceImplementation interfaceType in DotNetReflection.GetInterfaces(type))
        {
          // A base interface that resolves to nothing, or throws while resolving, is skipped and
          // the rest are still processed.
          try
          {
            TypeDefinition interfaceTypeDefinition = interfaceType.InterfaceType.Resolve();
            
            if (interfaceTypeDefinition != null)
              FindDotNetClassOnlyClass(interfaceTypeDefinition, currentClass, currentClassEmulatedNamespace);
          }
          catch {}
        }
      }
    }
      
    /// <summary>
    /// Caches only parameterized properties (indexers) whose names appear among the type's getter
    /// and setter names, and whose accessor is public, protected or protected internal and not
    /// static.
    /// </summary>
    private void FindDotNetClassOnlyClass(TypeDefinition type, string className, string typeEmulatedNamespace)
    {
      List<string> methodNames = DotNetReflection.GetPropertyGetterAndSetterNames(type);
      
      if (methodNames.Count > 0)
      {
        foreach (PropertyDefinition propertyDefinition in DotNetReflection.GetDefinitionProperties(type))
        {
          if (propertyDefinition.HasParameters && methodNames.Contains(propertyDefinition.Name))
          {
            bool isGetter, isSetter;
        
            MethodDefinition methodDefinition = DotNetReflection.GetPropertyGetterOrSetterMethod(propertyDefinition, out isGetter, out isSetter);
          
            if (methodDefinition != null)
            {
              if (methodDefinition.IsPublic || methodDefinition.IsFamily || methodDefinition.IsFamilyOrAssembly)
              {
                if (!methodDefinition.IsStatic)
                {
                  AddCachedDotNetProperty(type, className, typeEmulatedNamespace, propertyDefinition);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Finds or creates the per-class record for this arity and type name, then appends one
    /// method-info entry that describes the indexer.
    /// </summary>
    private void AddCachedDotNetProperty(TypeDefinition type, string className, string typeEmulatedNamespace, PropertyDefinition propertyDefinition)
    {
      int currentClass_numTypeParameters;
      
      // A closed generic instance counts as arity 0 here, unlike in AddClassMethodInfo; only an
      // open generic definition contributes its parameter count.
      if (type.IsGenericInstance)
        currentClass_numTypeParameters = 0;
      else if (type.HasGenericParameters)
        currentClass_numTypeParameters = type.GenericParameters.Count;
      else
        currentClass_numTypeParameters = 0;
      
      int numParameters = propertyDefinition.Parameters.Count;

      string getterReturnType, getterReturnTypeNamespace, getterAccess;
      DotNetReflection.GetTypeNameNamespaceGenericTypeAccess(propertyDefinition.PropertyType, out getterReturnType, out getterReturnTypeNamespace, out getterAccess);

      string classKindType;

      // The return-type string joins name, namespace part and access part. With the
      // non-breaking-space option, the namespace part is marked and the access part loses its
      // generic cardinality suffix.
      if (App.UseNonBreakingSpaceInInstantVB)
        classKindType = getterReturnType + Utilities.NonBreakingSpaceRight(getterReturnTypeNamespace) + DataConverter._removeGenericTypeCardinality(getterAccess);
      else
        classKindType = getterReturnType + getterReturnTypeNamespace + getterAccess;

      // Add method info for the class containing the property.
      CachedDotNetProperty cachedDotNetProperty = null;
      
      List<CachedDotNetProperty> cachedProperties;
      
      if (!cachedDotNetProperties.TryGetValue(className, out cachedProperties))
      {
        cachedProperties = new List<CachedDotNetProperty>();
        cachedDotNetProperties.Add(className, cachedProperties);
      }
      else
      {
        foreach (CachedDotNetProperty property in cachedProperties)
        {
          // Records match on arity and on TypeName equal to typeEmulatedNamespace, so one class
          // name can hold several records.
          if (property.NumTypeParameters == currentClass_numTypeParameters && property.TypeName == typeEmulatedNamespace)
          {
            cachedDotNetProperty = property;
            break;
          }
        }
      }
      
      if (cachedDotNetProperty == null)
      {
        cachedDotNetProperty = new CachedDotNetProperty(typeEmulatedNamespace, currentClass_numTypeParameters);
        cachedProperties.Add(cachedDotNetProperty);
      }

      // The caller passes only properties that have parameters, so a last parameter always exists;
      // it is checked for being a params array.
      bool isParamArray = DotNetReflection.IsParamArray(propertyDefinition.Parameters[propertyDefinition.Parameters.Count - 1]);
      int returnTypeKind = DotNetReflection.GetClassKindFromType(propertyDefinition.PropertyType, type);
      
      cachedDotNetProperty.AddCachedMethodInfo(new InstantVB_CachedDotNetMethodInfo(propertyDefinition.Name, numParameters, numParameters, classKindType, returnTypeKind, isParamArray, false));
    }

    /// <summary>
    /// True only when the namespace key exists and GetMethodBaseGeneric finds a record for
    /// className at that arity.
    /// </summary>
    public bool DotNetFindCachedPropertyInClass(string className, string currentClassEmulatedNamespace, int namespace_numTypeParameters)
    {
      List<CachedDotNetProperty> cachedProperties;
      
      return cachedDotNetProperties.TryGetValue(currentClassEmulatedNamespace, out cachedProperties)
             && ModMethodStatements.GetMethodBaseGeneric(className, namespace_numTypeParameters, cachedProperties) != null;
    }

    /// <summary>
    /// Returns the matched record's method-info list, or null when the namespace key or the arity
    /// match is missing.
    /// </summary>
    public List<InstantVB_CachedDotNetMethodInfo> GetDotNetCachedPropertyMethods(string className, string currentClassEmulatedNamespace, int namespace_numTypeParameters)
    {
      List<CachedDotNetProperty> cachedProperties;
      
      if (cachedDotNetProperties.TryGetValue(currentClassEmulatedNamespace, out cachedProperties))
      {
        CachedDotNetProperty cachedDotNetProperty = ModMethodStatements.GetMethodBaseGeneric(className, namespace_numTypeParameters, cachedProperties);
        
        if (cachedDotNetProperty != null)
          return cachedDotNetProperty.cachedMethodInfo;
      }
      
      return null;
    }

    /// <summary>
    /// Derives the lookup key by trimming the generic cardinality from className, then behaves like
    /// GetDotNetCachedPropertyMethods, returning null on any miss.
    /// </summary>
    public List<InstantVB_CachedDotNetMethodInfo> DotNetFindCachedPropertyInClass(string className, int namespace_numTypeParameters)
    {
      string currentClassEmulatedNamespace = Scoping.TrimOffGenericTypeCardinality(className, -1);
      
      List<CachedDotNetProperty> cachedProperties;
      
      if (cachedDotNetProperties.TryGetValue(currentClassEmulatedNamespace, out cachedProperties))
      {
        CachedDotNetProperty cachedDotNetProperty = ModMethodStatements.GetMethodBaseGeneric(className, namespace_numTypeParameters, cachedProperties);
        
        if (cachedDotNetProperty != null)
          return cachedDotNetProperty.cachedMethodInfo;
      }
      
      return null;
    }
    
    /// <summary>
    /// Appends without checking for duplicates, so a pair added twice appears twice in the callee's
    /// list.
    /// </summary>
    public void AddClassAsParameter(string inputParameterClass, string calleeClass)
    {
      if (classesAsParameters.ContainsKey(calleeClass))
        classesAsParameters[calleeClass].Add(inputParameterClass);
      else
        classesAsParameters.Add(calleeClass, new List<string> {inputParameterClass});
      
      classesEverPassedAsParameters.Add(inputParameterClass);
    }

    /// <summary>
    /// Returns the first stored class for the callee that equals inputParameterClass or matches it
    /// as a generic name. typeName is that stored form, which may differ from the input.
    /// </summary>
    public bool DotNetClassEverPassedAsParameter(string inputParameterClass, string calleeClass, out string typeName)
    {
      List<string> values;
      
      if (classesAsParameters.TryGetValue(calleeClass, out values))
      {
        foreach (string value in values)
        {
          if (inputParameterClass == value || ModMethodStatements.GenericTypeNameMatches(inputParameterClass, value))
          {
            typeName = value;
            return true;
          } 
        }
      }
      
      typeName = "";
      return false;
    }

    /// <summary>
    /// Ignores the callee: true if the class was ever recorded for any callee.
    /// </summary>
    public bool DotNetClassEverPassedAsParameter(string inputParameterClass)
    {
      return classesEverPassedAsParameters.Contains(inputParameterClass);
    }

    public void AddClassPassedAsOverriddenMethodParameter(string inputParameterClass, string calleeClass)
    {
      if (overriddenMethodClassesAsParameters.ContainsKey(calleeClass))
        overriddenMethodClassesAsParameters[calleeClass].Add(inputParameterClass);
      else
        overriddenMethodClassesAsParameters.Add(calleeClass, new List<string> {inputParameterClass});
      
      overriddenMethodClassesEverPassedAsParameters.Add(inputParameterClass);
    }

    /// <summary>
    /// Works like DotNetClassEverPassedAsParameter, but over the overridden-method tables.
    /// </summary>
    public bool DotNetClassEverPassedAsOverriddenMethodParameter(string inputParameterClass, string calleeClass, out string typeName)
    {
      List<string> values;
      
      if (overriddenMethodClassesAsParameters.TryGetValue(calleeClass, out values))
      {
        foreach (string value in values)
        {
          if (inputParameterClass == value || ModMethodStatements.GenericTypeNameMatches(inputParameterClass, value))
          {
            typeName = value;
            return true;
          } 
        }
      }
      
      typeName = "";
      return false;
    }

    public bool EverPassedAsOverriddenMethodParameter(string inputParameterClass)
    {
      return overriddenMethodClassesEverPassedAsParameters.Contains(inputParameterClass);
    }

    /// <summary>
    /// Looks up by the class name with embedded type-parameter numbers removed, then checks the
    /// stored ClassName against the full name so a different arity does not match. Returns the
    /// return type plus its type arguments, or an empty string.
    /// </summary>
    public string GetCachedMethodReturnType(string className, string methodName)
    {
      string classNameOnly = DataConverter._removeAnyEmbededTypeParameterNumbersFromName(className);

      Dictionary<string, CachedAssemblyTypeMethod> typeMethods;
      CachedAssemblyTypeMethod typeMethod;
      
      if (cachedAssemblyTypeMethods.TryGetValue(classNameOnly, out typeMethods) && typeMethods.TryGetValue(methodName, out typeMethod)
          && ModMethodStatements.GenericTypeNameMatches(className, typeMethod.ClassName))
        return typeMethod.ReturnType + typeMethod.ReturnTypeArguments;
      
      return "";
    }

    /// <summary>
    /// True when the first character's code is above 122 ('z'), e.g. 'é' at 233. An empty name, or
    /// '_' at 95, gives false.
    /// </summary>
    public static bool InvalidCSharpVariableStartingNonAlphaOrNumChar(string name)
    {
      if (name.Length > 0)
      {
        if (Convert.ToInt32(name[0]) > 122)
          return true;
      }
      
      return false;
    }
}

/// <summary>
/// Adds, per user class, the list of classes it uses, plus a set of every class ever used by any
/// class.
/// </summary>
internal abstract class DotNetAssemblyClassUsageInfo : DotNetAssemblyInfo
{
    private readonly Dictionary<string, List<string>> classesUsed = new Dictionary<string, List<string>>();
    private readonly HashSet<string> classesEverUsed = new HashSet<string>();

    protected DotNetAssemblyClassUsageInfo(string assemblyName) : base(assemblyName)
    {
    }

    protected DotNetAssemblyClassUsageInfo(string assemblyFilename, bool useGenericsInDotNetMethodCache, out bool foundAssembly) : base(assemblyFilename, useGenericsInDotNetMethodCache, out foundAssembly)
    {
    }

    /// <summary>
    /// Duplicates are appended, not merged.
    /// </summary>
    public void AddClassUsage(string usedClass, string userClass)
    {
      List<string> values;
      
      if (classesUsed.TryGetValue(userClass, out values))
        values.Add(usedClass);
      else
        classesUsed.Add(userClass, new List<string> {usedClass});
      
      classesEverUsed.Add(usedClass);
    }

    public bool ClassEverUsed(string usedClass)
    {
      return classesEverUsed.Contains(usedClass);
    }

    /// <summary>
    /// True on exact equality or a generic name match against any class recorded for userClass;
    /// false if userClass recorded nothing.
    /// </summary>
    public bool ClassUsedBy(string usedClass, string userClass)
    {
      List<string> values;
      
      if (classesUsed.TryGetValue(userClass, out values))
      {
        foreach (string value in values)
        {
          if (usedClass == value)
            return true;
          
          if (ModMethodStatements.GenericTypeNameMatches(usedClass, value))
            return true;
        }
      }
      
      return false;
    }
}

/// <summary>
/// Result holder for GetPossiblePropertySetExpressionTypes: a type's namespace, name, arity,
/// generic parameters (null when not generic) and the cached operator methods found for it.
/// </summary>
internal class ClassNameAndTypeParameter
{
    public readonly string NamespaceName;
    public readonly string Name;
    public readonly int NumTypeParameters;
    public readonly Mono.Collections.Generic.Collection<GenericParameter> GenericTypeParameters;
    public readonly MethodDefinition[] Methods;
    
    public ClassNameAndTypeParameter(string namespaceName, string name, int numTypeParameters, Mono.Collections.Generic.Collection<GenericParameter> genericTypeParameters, MethodDefinition[] methods)
    {
      this.NamespaceName = namespaceName;
      this.Name = name;
      this.NumTypeParameters = numTypeParameters;
      this.GenericTypeParameters = genericTypeParameters;
      this.Methods = methods;
    }
}
}
