using System.Collections.Generic;
using System.Text;

/// <summary>
/// The main version's numbered names (g346) for the members of ProjectConversionHelpers; each
/// forwards to the member that its number stands for. Numbering is shift 0 (348
/// IsConvertibleToProperty ... 397 BuildMethodKey). TryGetMethodSignature and TypeHasMember keep
/// the numbers of the same-named members of the assembly model (_g175, _g176), so they take no
/// number here and the members after them move down by two: 400 CheckForUnsafeCode (one line,
/// member declarations, note added inside) and 402 CheckForDeconstruction (one statement line).
/// </summary>
internal static partial class ProjectConversionHelpers
{
    /// <summary>True when the text is bare statements (a method body) rather than type members.</summary>
    public static bool _g348(string source)
    {
        return IsConvertibleToProperty(source);
    }
    public static StatementKind _g349(string line, bool followedByBlock, string className)
    {
        return GetLineType(line, followedByBlock, className);
    }
    public static bool _g357(string line, string className)
    {
        return LineIsMethod(line, className);
    }
    public static bool _g359(string line)
    {
        return DeclarationReturnsByRef(line);
    }
    public static void Copyright_LorriVik_g360(ref string line)
    {
        HandleRef(ref line);
    }
    public static void _g361(string line)
    {
        TranslateThrow(line);
    }
    public static string _g369(string line)
    {
        return GetDeclaredName(line);
    }
    public static bool _g377(string line, HandlerStatementType handlerStatement, bool acceptSimpleHandlers, StringBuilder eventWireUpStatementsSB = null)
    {
        return TranslateHandlerOperatorAndFindEventWireups(line, handlerStatement, acceptSimpleHandlers, eventWireUpStatementsSB);
    }
    public static int _g378(string line)
    {
        return GetIndexOfParameterList(line);
    }
    public static bool _g382(string line)
    {
        return CheckForLambdaExpression(line);
    }
    public static _g1852 _g387(Stack<_g1852> blocks)
    {
        return GetInnermostLoop(blocks);
    }
    public static _g1852 _g388(Stack<_g1852> blocks)
    {
        return GetInnermostExitableBlock(blocks);
    }
    public static string _g392(string typeName, string typeArgList, string suffix, bool isTypeParameter, int typeParameterIndex, int genericTypeIndex)
    {
        return GetTypeSignature(typeName, typeArgList, suffix, isTypeParameter, typeParameterIndex, genericTypeIndex);
    }
    public static _g1885._g1817 _g394(string typeName, int arity, Dictionary<string, List<_g1885._g1817>> types)
    {
        return FindTypeDefinitionByArity(typeName, arity, types);
    }
    public static bool Copyright_LorriVik_g395(string typeName, int arity, Dictionary<string, List<_g1885._g1817>> types)
    {
        return TypeDefinitionMatches(typeName, arity, types);
    }
    public static bool _g396(string typeName, int arity, Dictionary<string, List<_g1885._g1817>> types)
    {
        return TypeDefinitionExists(typeName, arity, types);
    }
    public static string _g397(string methodName, int parameterCount, List<string> parameterTypes, string modifierSignature)
    {
        return BuildMethodKey(methodName, parameterCount, parameterTypes, modifierSignature);
    }
    public static bool Copyright_LorriVik_g175(bool searchProjectTypes, string typeName, string typeArguments, int arity, string methodName, int parameterCount, List<string> parameterTypes, string modifierSignature, out string declaringType, out string declaringTypeArguments, out List<string> signatureParameterTypes, out string signatureReturnType, bool excludeSameType, Dictionary<string, List<_g1885._g1817>> types)
    {
        return TryGetMethodSignature(searchProjectTypes, typeName, typeArguments, arity, methodName, parameterCount, parameterTypes, modifierSignature, out declaringType, out declaringTypeArguments, out signatureParameterTypes, out signatureReturnType, excludeSameType, types);
    }
    public static bool _g176(bool searchProjectTypes, string typeName, string memberName, int arity, out string declaringType, bool excludeSameType, Dictionary<string, List<_g1885._g1817>> types)
    {
        return TypeHasMember(searchProjectTypes, typeName, memberName, arity, out declaringType, excludeSameType, types);
    }
    public static bool Copyright_LorriVik_g400(string line)
    {
        return CheckForUnsafeCode(line);
    }
    public static bool _g402(string line)
    {
        return CheckForDeconstruction(line);
    }
}
