/*
 * Exposes four ReplacementMatcher members under numbered names. Each passes every argument, out
 * parameters included, in the same order to one named method and returns its result unchanged. The
 * aliases hold no state, so call order and side effects are those of the target methods.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The main version's numbered names (g842) for the members of ReplacementMatcher; each forwards to the member
/// that its number stands for.
/// </summary>
internal static partial class ReplacementMatcher
{
    /// <summary>
    /// Differs from _g844 only in also taking memberInfo and returning genericArguments through an
    /// out parameter.
    /// </summary>
    public static bool _g843(string line, string name, int position, _g1549 scope, bool isStatic, string declaringType, bool isGenericType, string alternativeTypeNames, out string qualifier, out string genericArguments, string typeContext, out int startIndex, out int endIndex, Copyright_LorriVik_g80 memberInfo, bool checkAssignment, _g841 codeKind)
    {
        return TryMatchMethodCall(line, name, position, scope, isStatic, declaringType, isGenericType, alternativeTypeNames, out qualifier, out genericArguments, typeContext, out startIndex, out endIndex, memberInfo, checkAssignment, codeKind);
    }
    public static bool _g844(string line, string name, int position, _g1549 scope, bool isStatic, string declaringType, bool isGenericType, string alternativeTypeNames, out string qualifier, string typeContext, out int startIndex, out int endIndex, bool checkAssignment, _g841 codeKind)
    {
        return TryMatchFieldOrProperty(line, name, position, scope, isStatic, declaringType, isGenericType, alternativeTypeNames, out qualifier, typeContext, out startIndex, out endIndex, checkAssignment, codeKind);
    }
    /// <summary>
    /// As C# requires of out parameters, hasIndex is assigned whenever IsMatchingSignature returns
    /// normally, whether the result is true or false.
    /// </summary>
    public static bool _g847(string expression, _g1548 memberKind, string name, int maxArguments, int minArguments, bool isParameterizedProperty, bool allowsExtraArguments, out bool hasIndex)
    {
        return IsMatchingSignature(expression, memberKind, name, maxArguments, minArguments, isParameterizedProperty, allowsExtraArguments, out hasIndex);
    }
    /// <summary>
    /// The one alias here that takes arraySuffix and has no line or position to search.
    /// </summary>
    public static bool _g848(_g1549 scope, string declaringType, bool isGenericType, string alternativeTypeNames, bool isStatic, string qualifier, string typeContext, _g841 codeKind, string arraySuffix)
    {
        return IsTypeMismatch(scope, declaringType, isGenericType, alternativeTypeNames, isStatic, qualifier, typeContext, codeKind, arraySuffix);
    }
}
