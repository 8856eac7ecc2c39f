/*
 * Caches public or protected static operator methods of extendable, non-generic, top-level types,
 * grouped by assembly and by the type of their first parameter. Later it finds the groups whose
 * parameter type matches a given type. There are two parallel sets of caches, and the
 * DotNetReflection file-mode or project-mode flag picks one both when storing and when searching,
 * with file mode checked first. Groups are keyed by a "name-arity" string, and nothing here ever
 * removes entries from the static dictionaries.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Mono.Cecil;

namespace LorriVik_InstantVB
{
static class DotNetAssemblyCache
{
    /// <summary>
    /// For example, "Vector" with 2 gives "Vector-2".
    /// </summary>
    private static string GetStringForUniqueId(string name, int genericParameterCardinality)
    {
        return name + "-" + genericParameterCardinality.ToString();
    }
    
    /// <summary>
    /// Splits at the first hyphen: "Vector-2" gives ("Vector", 2), and a string with no hyphen
    /// gives arity 0. Non-numeric text after the hyphen makes int.Parse throw.
    /// </summary>
    private static void GetStringForUniqueIdReverse(string nameAndCardinality, out string name, out int genericParameterCardinality)
    {
      int hyphenPos = nameAndCardinality.IndexOf('-');
      
      if (hyphenPos > -1)
      {
        name = nameAndCardinality.Substring(0, hyphenPos);
        genericParameterCardinality = int.Parse(nameAndCardinality.Substring(hyphenPos + 1));
      }
      else
      {
        name = nameAndCardinality;
        genericParameterCardinality = 0;
      }
    }
    
    /// <summary>
    /// True for extendable types that are neither generic definitions nor nested; CacheOperators
    /// continues only when this holds.
    /// </summary>
    private static bool CantCacheProperties(TypeDefinition definition)
    {
      return DotNetReflection.IsExtendableDotNetClass(definition) && !definition.HasGenericParameters && !definition.IsNested;
    }

    public static void CacheOperators(AssemblyInfo basicAssemblyInfo, TypeDefinition type)
    {
      if (!CantCacheProperties(type))
        return;
      
      if (DotNetReflection.HasOperatorMethodsDefined(type))
      {
        List<MethodDefinition> methodDefinitions = DotNetReflection.GetMethodDefinitions(type);
        
        for (int i = 0; i < methodDefinitions.Count; i++)
        {
          if (methodDefinitions[i].IsPublic || methodDefinitions[i].IsFamily || methodDefinitions[i].IsFamilyOrAssembly)
          {
            if (!methodDefinitions[i].IsConstructor && methodDefinitions[i].IsStatic && DotNetReflection.IsOperatorMethod(methodDefinitions[i]))
            {
              Mono.Collections.Generic.Collection<ParameterDefinition> parameters = methodDefinitions[i].Parameters;
              
              if (parameters == null || parameters.Count == 0)
                break;
              
              string name, typeParameters, access;
              // Operators are grouped by their first parameter's type, whose arity comes from the
              // type-parameter text and is 0 when that text is empty.
              DotNetReflection.GetTypeNameNamespaceGenericTypeAccess(parameters[0].ParameterType, out name, out typeParameters, out access);
              
              int numParameters = typeParameters.Length > 0 ? Utilities.GetNumberOfTypeParametersForGetIdParameter(typeParameters) : 0;
              
              string uniqueID = GetStringForUniqueId(name, numParameters);
              
              // If neither mode flag is set, the method is not stored anywhere.
              if (DotNetReflection._isFileVersion)
              {
                if (!_nonRecordPropertyCache.ContainsKey(basicAssemblyInfo))
                  _nonRecordPropertyCache.Add(basicAssemblyInfo, new Dictionary<string, List<MethodDefinition>>());
                
                if (!_nonRecordPropertyCache[basicAssemblyInfo].ContainsKey(uniqueID))
                  _nonRecordPropertyCache[basicAssemblyInfo].Add(uniqueID, new List<MethodDefinition>());
                
                _nonRecordPropertyCache[basicAssemblyInfo][uniqueID].Add(methodDefinitions[i]);
              }
              else if (DotNetReflection._isProjectVersion)
              {
                if (!_recordPropertyCache.ContainsKey(basicAssemblyInfo))
                  _recordPropertyCache.Add(basicAssemblyInfo, new Dictionary<string, List<MethodDefinition>>());
                
                if (!_recordPropertyCache[basicAssemblyInfo].ContainsKey(uniqueID))
                  _recordPropertyCache[basicAssemblyInfo].Add(uniqueID, new List<MethodDefinition>());
                
                _recordPropertyCache[basicAssemblyInfo][uniqueID].Add(methodDefinitions[i]);
              }
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Maps an assembly to the "name-arity" of an operator's first parameter type, and that to the
    /// operator methods. File mode fills the first dictionary, project mode the second.
    /// </summary>
    private static readonly Dictionary<AssemblyInfo, Dictionary<string, List<MethodDefinition>>> _nonRecordPropertyCache = new Dictionary<AssemblyInfo, Dictionary<string, List<MethodDefinition>>>();
    private static readonly Dictionary<AssemblyInfo, Dictionary<string, List<MethodDefinition>>> _recordPropertyCache = new Dictionary<AssemblyInfo, Dictionary<string, List<MethodDefinition>>>();
    /// <summary>
    /// For each cached key, holds the "namespace.name-arity" strings of the types already checked
    /// against it.
    /// </summary>
    private static readonly Dictionary<string, HashSet<string>> _nonProjectFilePropertyGetterCache = new Dictionary<string, HashSet<string>>();
    private static readonly Dictionary<string, HashSet<string>> _projectFilePropertyGetterCache = new Dictionary<string, HashSet<string>>();

    public static List<ClassNameAndTypeParameter> GetPossiblePropertySetExpressionTypes(TypeDefinition type)
    {
      // Returns null for extendable types, for an empty namespace result, when neither mode flag
      // is set, or on an abort request; otherwise returns a list that may be empty.
      if (DotNetReflection.IsExtendableDotNetClass(type))
        return null;
      
      string name, namespaceName;
      DotNetReflection.GetTypeNameAndNamespace(type, out name, out namespaceName);
      
      if (namespaceName.Length == 0)
        return null;
      
      Mono.Collections.Generic.Collection<GenericParameter> genericTypeParameters;
      int typeParameterCount;
      
      if (type.HasGenericParameters)
      {
        genericTypeParameters = type.GenericParameters;
        typeParameterCount = type.GenericParameters.Count;
      }
      else
      {
        genericTypeParameters = null;
        typeParameterCount = 0;
      }
      
      string uniqueValue = null;
      Dictionary<AssemblyInfo, Dictionary<string, List<MethodDefinition>>> cache;
      
      if (DotNetReflection._isFileVersion)
        cache = _nonRecordPropertyCache;
      else if (DotNetReflection._isProjectVersion)
        cache = _recordPropertyCache;
      else
        return null;
      
      List<ClassNameAndTypeParameter> propertySetExpressionTypes = new List<ClassNameAndTypeParameter>();
      
      foreach (AssemblyInfo key in cache.Keys)
      {
        if (App._abort)
          return null;
        
        // Only assemblies currently in the user assembly list are searched.
        if (ConversionSettings.UserAssemblies.ContainsAssembly(key))
        {
          foreach (string typeAndNumTypeParameters in cache[key].Keys)
          {
            if (App._abort)
              return null;
            
            // Built once per call, on the first key actually visited.
            if (uniqueValue == null)
              uniqueValue = GetStringForUniqueId(namespaceName + "." + name, typeParameterCount);
            
            // Check if type-parameter-specific setter has already been added.
            HashSet<string> list = null;
            
            // Each cached key is checked against a given type and arity only once per
            // process; repeat calls skip keys already seen for it.
            if (DotNetReflection._isFileVersion)
            {
              if (!_nonProjectFilePropertyGetterCache.TryGetValue(typeAndNumTypeParameters, out list))
              {
                list = new HashSet<string>();
                _nonProjectFilePropertyGetterCache.Add(typeAndNumTypeParameters, list);
              }
              else if (list.Contains(uniqueValue))
                continue;
            }
            else if (DotNetReflection._isProjectVersion)
            {
              if (!_projectFilePropertyGetterCache.TryGetValue(typeAndNumTypeParameters, out list))
              {
                list = new HashSet<string>();
                _projectFilePropertyGetterCache.Add(typeAndNumTypeParameters, list);
              }
              else if (list.Contains(uniqueValue))
                continue;
            }
            
            // list is always assigned at this point, because a call with neither mode flag already
            // returned null above.
            list.Add(uniqueValue);
            
            string className;
            int classNumTypeParameters;
            
            GetStringForUniqueIdReverse(typeAndNumTypeParameters, out className, out classNumTypeParameters);
            
            // On the first matching key in an assembly, its methods are copied into the result and
            // that assembly's remaining keys are skipped.
            if (DotNetReflection.ExtendableTypeMatches(type, namespaceName, typeParameterCount, className, classNumTypeParameters))
            {
              MethodDefinition[] methodDefinitions = cache[key][typeAndNumTypeParameters].ToArray();
              
              propertySetExpressionTypes.Add(new ClassNameAndTypeParameter(namespaceName, name, typeParameterCount, genericTypeParameters, methodDefinitions));
              break;
            }
          }
        }
      }
      
      return propertySetExpressionTypes;
    }
}
}
