/*
 * Three global aliases give ExpressionHelper extra names that every file of the project can use.
 * Each static method here passes its arguments unchanged to one named ExpressionHelper method and
 * returns that method's result, so these wrappers keep no state and need no call order. Out and
 * ref parameters are passed straight through, so the target method writes directly into the
 * caller's variables.
 */
global using Copyright_LorriVik_g1315 = ExpressionHelper;
global using ElvaLin_g1315 = ExpressionHelper;
global using _g1315 = ExpressionHelper;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The main version's numbered names (g1315) for the members of ExpressionHelper; each forwards to the member
/// that its number stands for.
/// </summary>
internal static partial class ExpressionHelper
{
    public static int _g1324(string pNewOutput, int pIndex, string pFind, out string pFound)
    {
        // Both the returned position and pFound come from PosAfterIndex; the wrapper adds no
        // checks of its own.
        return PosAfterIndex(pNewOutput, pIndex, pFind, out pFound);
    }
    public static void Copyright_LorriVik_g1325(string pKnownLine, out string pLine, out string sRight, out string sLen)
    {
        // The three out values are assigned by GetCodeBeforeInits itself, so they hold exactly
        // what that method sets.
        GetCodeBeforeInits(pKnownLine, out pLine, out sRight, out sLen);
    }
    public static void _g1326(string pKnownLine, out string pLine, out string sRight, out string sHasParent)
    {
        GetCodeBeforeLayer2(pKnownLine, out pLine, out sRight, out sHasParent);
    }
    public static string _g1331(string cp)
    {
        return Getsp(cp);
    }
    public static bool _g1333(string pKnownLine, List<string> pExpression, ref int pSig, string opWrd)
    {
        // pSig is passed by ref, so any change HandInitKey makes to it is seen by the caller.
        return HandInitKey(pKnownLine, pExpression, ref pSig, opWrd);
    }
    public static void ElvaLin_g1335(ref string pNewOutput, string sInferModif)
    {
        // The caller's string is rewritten in place through the ref parameter.
        AddCommonModifier(ref pNewOutput, sInferModif);
    }
    public static void _g1336(ref string pNewOutput, string sInferModif)
    {
        AddCommonModifierEdit(ref pNewOutput, sInferModif);
    }
    public static string _g1338(string cpName)
    {
        return TfName(cpName);
    }
    public static void _g1341(ref string pLine, out string pComment, bool pAlt = false)
    {
        // The default pAlt is applied where this wrapper is called, not taken from
        // SeparateComment, so the two defaults must be kept equal if either changes.
        SeparateComment(ref pLine, out pComment, pAlt);
    }
    public static bool _g1343(List<string> pLines, int pStart)
    {
        return HasPreprocessorElse(pLines, pStart);
    }
    /// <summary>
    /// This overload is told apart from the one above only by its two out parameters, in the same
    /// way as the two HasPreprocessorElse overloads.
    /// </summary>
    public static bool _g1343(List<string> pLines, int pStart, out int pElseLine, out int pElifLine)
    {
        return HasPreprocessorElse(pLines, pStart, out pElseLine, out pElifLine);
    }
    public static int _g1344(List<string> pLines, int pStart)
    {
        return NextCodeLine(pLines, pStart);
    }
    public static int _g1346(List<string> pLines, int pStart)
    {
        return NextCodeLineSkipBranches(pLines, pStart);
    }
    public static int _g1348(List<string> pLines, int pStart)
    {
        return PrevCodeLine(pLines, pStart);
    }
    public static string _g1354(string pText, int pIndex, Precedence pPrecedence = Precedence.None)
    {
        // Precedence.None is this wrapper's own default and is compiled into its callers, so it
        // must be changed together with GetLeftPart's default.
        return GetLeftPart(pText, pIndex, pPrecedence);
    }
    public static string Copyright_LorriVik_g1355(string pText, int pIndex, Precedence pPrecedence = Precedence.None)
    {
        return GetRightPart(pText, pIndex, pPrecedence);
    }
    public static bool _g1358(string pLine, out bool pIsCast)
    {
        return IsSimpleDeclaration(pLine, out pIsCast);
    }
    public static string _g1361(string pText)
    {
        return RemoveOuterParens(pText);
    }
    public static bool _g1362(string pText)
    {
        return NeedsParens(pText);
    }
    public static string _g1363(string pText)
    {
        return SquareToRound(pText);
    }
    public static BlockType _g1368(string pLine)
    {
        return GetBlockType(pLine);
    }
    public static void _g1369(ref string pLine, BlockType pType, StringBuilder pOutput, string pStatement, List<string> pLines, int pIndex, ref bool pChanged, string pLoopStatement = "")
    {
        // pLoopStatement has its own default here, which is passed on explicitly rather than left
        // to PrependBlock's default.
        PrependBlock(ref pLine, pType, pOutput, pStatement, pLines, pIndex, ref pChanged, pLoopStatement);
    }
    public static void Copyright_LorriVik_g1370(ref string pLine, BlockType pType, List<string> pLines, int pIndex, string pStatement, string pReturnType, ref bool pChanged, bool pAddElse = true)
    {
        // pAddElse defaults to true here and is always passed on, so AppendToBlock's own default
        // is never used through this wrapper.
        AppendToBlock(ref pLine, pType, pLines, pIndex, pStatement, pReturnType, ref pChanged, pAddElse);
    }
    public static string _g1371(Stack<string> pParts)
    {
        return JoinQualified(pParts);
    }
    public static string _g1372(string pName)
    {
        return GetQualifier(pName);
    }
    public static string _g1373(string pLine, int pIndex)
    {
        return GetCallTarget(pLine, pIndex);
    }
}
