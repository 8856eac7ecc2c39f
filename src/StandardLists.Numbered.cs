/*
 * Gives StandardLists a second set of member names, each a one-line pass-through to a
 * StandardLists member that takes the same arguments, so both spellings reach the same lists and
 * state. Nothing here stores data. The shared csharpHistoryLine field is reached through _g877.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The main version's numbered names (g857) for the members of StandardLists; each forwards to the
/// member that its number stands for (checked at the call sites).
/// </summary>
internal static partial class StandardLists
{
    /// <summary>
    /// Computed on every read, so the value follows later additions and clears instead of being a
    /// snapshot.
    /// </summary>
    public static int _g861 { get { return Count; } }
    public static int _g862 { get { return WarningCount; } }
    public static int _g863 { get { return TodoCount; } }
    public static void _g866()
    {
        ClearCommentLists();
    }
    public static void _g867(StringBuilder sb)
    {
        WriteCommentsToStringBuilder(sb);
    }
    public static void _g867(StringBuilder sb, string leadspaces)
    {
        WriteCommentsToStringBuilder(sb, leadspaces);
    }
    public static void _g873(TodoConstants tc)
    {
        AddTodoItem(tc);
    }
    public static void _g873(TodoConstants tc, string s)
    {
        AddTodoItem(tc, s);
    }
    public static void _g874(StringBuilder sb, TodoConstants tc)
    {
        AddTodoItem(sb, tc);
    }
    public static void _g874(StringBuilder sb, TodoConstants tc, string ts)
    {
        AddTodoItem(sb, tc, ts);
    }
    /// <summary>
    /// Passing s by ref hands the caller's own variable to AddTodoItem, so any change made to the
    /// string there is seen by the caller.
    /// </summary>
    public static void _g876(ref string s, TodoConstants tc)
    {
        AddTodoItem(ref s, tc);
    }
    public static string _g877
    {
        get { return csharpHistoryLine; }
        set { csharpHistoryLine = value; }
    }
    public static string _g882()
    {
        return CSC();
    }
    public static void _g909(StringBuilder cSharpCode, bool doIsNotConverted, Exception e)
    {
        AddExceptionToTodoList(cSharpCode, doIsNotConverted, e);
    }
    public static void Copyright_LorriVik_g910(StringBuilder cSharpCode)
    {
        AddIsNotConvertedComment(cSharpCode);
    }
}
