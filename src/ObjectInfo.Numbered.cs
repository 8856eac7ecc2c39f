global using _g1378 = ObjectInfo;
using System.Collections.Generic;

/// <summary>
/// The main version's numbered names (g1378) for the members of ObjectInfo; each forwards to the member
/// that its number stands for. The public fields count from 1379 (1386 = Int32Methods); the number
/// runs one ahead of the declaration order from IsIntegerOrNullableInteger to the IntPtr tests (1402,
/// 1404, 1407, 1408), is back in step at GetType (1418) and three behind at the end (IsAssignableTo
/// 1426, FindByTypeName 1428, TypeNamesMatch 1430). The cache reset and the expression type lookup
/// carry the names the main version gives its reset and type-split members (_g257, _g149).
/// </summary>
internal static partial class ObjectInfo
{
    public static HashSet<string> _g1386 { get { return Int32Methods; } }

    public static bool _g1394(BasicType type)
    {
        return IsIntegerType(type);
    }
    public static bool _g1394(string typeName)
    {
        return IsIntegerType(typeName);
    }

    public static bool _g1396(string typeName)
    {
        return IsNullable(typeName);
    }

    public static bool _g1402(string typeName, string typeArguments)
    {
        return IsIntegerOrNullableInteger(typeName, typeArguments);
    }

    public static bool _g1404(string typeName, string typeArguments)
    {
        return IsCharOrNullableChar(typeName, typeArguments);
    }

    public static bool _g1407(string typeName, string typeArguments)
    {
        return IsIntPtrOrNullableIntPtr(typeName, typeArguments);
    }

    public static bool _g1408(string typeName, string typeArguments)
    {
        return IsUIntPtrOrNullableUIntPtr(typeName, typeArguments);
    }

    public static string _g1416(string typeName)
    {
        return GetVisualBasicDataTypeNameFromJavaCSharpOrC_CPlus(typeName);
    }

    public static BasicType _g1418(string typeName)
    {
        return GetType(typeName);
    }

    public static BasicType _g1419(string typeName)
    {
        return GetAdvancedType(typeName);
    }

    public static string _g1422(BasicType type)
    {
        return GetOutputLanguageTypeString(type);
    }

    public static bool _g1426(string expression, VariableInfo target)
    {
        return IsAssignableTo(expression, target);
    }

    public static T _g1428<T>(string name, int genericCount, List<T> items) where T : NamedElement
    {
        return FindByTypeName<T>(name, genericCount, items);
    }

    public static bool Copyright_LorriVik_g1430(string name, string candidate)
    {
        return TypeNamesMatch(name, candidate);
    }

    public static bool _g149(string expression, bool lookUpMembers, out string typeName, out string typeArguments, out string arraySuffix)
    {
        return GetExpressionTypeInfo(expression, lookUpMembers, out typeName, out typeArguments, out arraySuffix);
    }

    public static void _g257()
    {
        ClearCache();
    }
}
