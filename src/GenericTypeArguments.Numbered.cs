/*
 * Gives GenericTypeArguments a second name through a global alias and adds members to the class
 * that pass their arguments straight to its readable members. Every result comes back unchanged,
 * and every ref and out argument is written by the target member.
 */
global using _g756 = GenericTypeArguments;
using System;
using System.Collections.Generic;

/// <summary>
/// The main version's numbered names (g756) for the members of GenericTypeArguments; each forwards to the member
/// that its number stands for.
/// </summary>
internal static partial class GenericTypeArguments
{
    /// <summary>
    /// Method type arguments come first here, in the same order as MatchTypeArguments.
    /// </summary>
    public static GenericArgumentMatch _g758(Type[] methodArguments, Type[] classArguments, string name, string typeArguments, string suffix)
    {
        return MatchTypeArguments(methodArguments, classArguments, name, typeArguments, suffix);
    }
    /// <summary>
    /// Of the two BuildTypeArguments overloads, this one reads only the span of text from start to
    /// end.
    /// </summary>
    public static string _g759(string text, int start, int end, List<ParameterCandidate> candidates)
    {
        return BuildTypeArguments(text, start, end, candidates);
    }
    /// <summary>
    /// Of the two BuildTypeArguments overloads, this one works from a whole name.
    /// </summary>
    public static string _g759(string name, List<ParameterCandidate> candidates)
    {
        return BuildTypeArguments(name, candidates);
    }
    /// <summary>
    /// The ref arguments keep any changes TrySubstituteTypeArguments makes, so callers see the
    /// substituted name, argument list and suffix.
    /// </summary>
    public static bool Copyright_LorriVik_g760(string classTypeArguments, GenericArgumentMatch match, string methodTypeArguments, ref string name, ref string typeArguments, ref string suffix)
    {
        return TrySubstituteTypeArguments(classTypeArguments, match, methodTypeArguments, ref name, ref typeArguments, ref suffix);
    }
    /// <summary>
    /// This member takes classArguments before methodArguments, the reverse of _g758, so callers
    /// must not swap them between the two.
    /// </summary>
    public static bool _g761(System.Reflection.ParameterInfo parameter, string name, string typeArguments, string suffix, Type[] classArguments, Type[] methodArguments, out int classArgumentIndex, out int classArrayArgumentIndex, out int methodArgumentIndex, out int methodArrayArgumentIndex)
    {
        return MatchParameterGenericArgument(parameter, name, typeArguments, suffix, classArguments, methodArguments, out classArgumentIndex, out classArrayArgumentIndex, out methodArgumentIndex, out methodArrayArgumentIndex);
    }
    public static bool _g764(List<string> typeParameters, string name, string typeArguments, out int index, out int arrayIndex)
    {
        return FindTypeParameter(typeParameters, name, typeArguments, out index, out arrayIndex);
    }
    public static int _g766(string text)
    {
        return CountTypeArguments(text);
    }
    public static void Copyright_LorriVik_g770(string text, out string name, out string typeArguments)
    {
        SplitTypeName(text, out name, out typeArguments);
    }
    public static string _g771(string text)
    {
        return CSharpToVb(text);
    }
    public static string _g773(string text)
    {
        return GetLastTypeArgument(text);
    }
    /// <summary>
    /// Both out values are assigned by GetMethodTypeParametersWithConstraints.
    /// </summary>
    public static void Copyright_LorriVik_g785(string text, out List<string> typeParameters, out Dictionary<string, List<string>> dict)
    {
        GetMethodTypeParametersWithConstraints(text, out typeParameters, out dict);
    }
}
