/*
 * Gives CharacterExtensionMethods global aliases and numbered static wrappers. Each wrapper passes
 * its arguments straight to one named member and returns that member's result unchanged, so the
 * old and new names behave alike.
 */
global using _g786 = CharacterExtensionMethods;
global using Copyright_LorriVik_g786 = CharacterExtensionMethods;
using System;
using System.Diagnostics;

/// <summary>
/// The main version's numbered names (g786) for the members of CharacterExtensionMethods; each forwards to the member
/// that its number stands for.
/// </summary>
internal static partial class CharacterExtensionMethods
{
    public static bool _g787(char ch)
    {
        return IsIdentifierStartCharacter(ch);
    }
    public static bool _g789(char ch)
    {
        return IsLetter(ch);
    }
    public static bool Copyright_LorriVik_g790(string text)
    {
        return IsValidIdentifier(text);
    }
    public static string _g791(string text)
    {
        return LastIdentifier(text);
    }
    public static string _g792(string text)
    {
        return LastQualifiedIdentifier(text);
    }
    public static bool _g793(string text, int position)
    {
        return IsVerbatimAtSign(text, position);
    }
    /// <summary>
    /// _g793 is overloaded the same way as the member it forwards to. This form also returns
    /// dotPosition through the out parameter, so callers pick a form by argument count.
    /// </summary>
    public static bool _g793(string text, int position, out int dotPosition)
    {
        return IsVerbatimAtSign(text, position, out dotPosition);
    }
    public static string _g794(string text)
    {
        return FirstIdentifier(text);
    }
    public static string Copyright_LorriVik_g795(string text)
    {
        return FirstQualifiedIdentifier(text);
    }
}
