using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal static partial class StandardLists
{
    /// <summary>
    /// This prefix marks the copied source line inside converted output.
    /// </summary>
    public const string HistoryLineTag = "ORIGINAL LINE: ";
    private static int noteCount = 0;
    private static int warningCount = 0;
    private static int todoCount = 0;
    private static bool commentsSuppressed = false;
    private static bool historyLineAdded = false;
    private static string historyLine = null;
    private static List<string> commentsAdded = new List<string>();
    private static HashSet<TodoConstants> todoItemsAdded = new HashSet<TodoConstants>();
    private static Dictionary<TodoConstants, CommentInfo> todoItems = new Dictionary<TodoConstants, CommentInfo>();
    public static Dictionary<TodoConstants, CommentInfo> TodoItems
    {
        get
        {
            return todoItems;
        }
    }

    static StandardLists()
    {
        StandardListsTFI.AddCommentInfoToDictionary(todoItems);
    }

    /// <summary>
    /// Returns true if t is a note, warning or todo comment and the next line is not a comment.
    /// </summary>
    public static bool IsConverterCommentBeforeCode(string t, List<string> lns, int CurrentIndex)
    {
        if (CurrentIndex + 1 < lns.Count && !StringCompare.StartsWithOrdinal(lns[CurrentIndex + 1].TrimStart(), App.Csc))
        {
            string z = t.TrimStart();
            if (StringCompare.StartsWithOrdinal(z, App.Csc))
            {
                // Only comments that start directly with a note, warning or to-do label after the
                // comment marker match. Other comments do not.
                if (StringCompare.StartsWithOrdinal(z, App.Csc + csharpCommentString.NoteCommentLabel) || StringCompare.StartsWithOrdinal(z, App.Csc + csharpCommentString.WarningCommentLabel) || StringCompare.StartsWithOrdinal(z, App.Csc + csharpCommentString.TodoCommentLabel))
                {
                    return true;
                }
            }
        }
        return false;
    }

    //number of note comments added.
    public static int Count
    {
        get
        {
            return noteCount;
        }
    }

    //number of warning comments added.
    public static int WarningCount
    {
        get
        {
            return warningCount;
        }
    }

    //number of todo comments added.
    public static int TodoCount
    {
        get
        {
            return todoCount;
        }
    }

    /// <summary>
    /// We won't add any more comments if set to PreserveHidden vLineCommentOption.
    /// </summary>
    public static bool AddCommentsNotHidden
    {
        // There is only a setter. It stores the value into commentsSuppressed directly, so
        // assigning false lets comments be added again and true stops every Add method.
        set
        {
            commentsSuppressed = value;
        }
    }

    //helper function that resets the counts to 0 at the beginning of the conversion.
    public static void ResetCommentCount()
    {
        noteCount = 0;
        warningCount = 0;
        todoCount = 0;
    }

    //helper function to clear the lists during the parsing pass of the conversion.
    public static void ClearCommentLists()
    {
        historyLineAdded = false;
        commentsAdded.Clear();
        todoItemsAdded.Clear();
    }

    //helper function to write all the comments to the stringBuilder
    public static void WriteCommentsToStringBuilder(StringBuilder sb)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.

        // Each comment goes on its own line. A newline comes first only when sb already has text,
        // so an empty builder gets no leading blank line.
        for (int i = 0; i < commentsAdded.Count; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append(StringFunctions.NewLine);
            }
            sb.Append(App.Csc + commentsAdded[i]);
        }
    }

    //helper method to write all the comments to the stringBuilder with a certain amount of leadspaces
    public static void WriteCommentsToStringBuilder(StringBuilder sb, string leadspaces)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.

        for (int i = 0; i < commentsAdded.Count; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append(StringFunctions.NewLine);
            }
            sb.Append(leadspaces + App.Csc + commentsAdded[i]);
        }
    }

    //helper method to write all the comments to the list
    public static void WriteCommentsToList(List<string> lns)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.

        for (int i = 0; i < commentsAdded.Count; i++)
        {
            lns.Add(App.Csc + commentsAdded[i]);
        }
    }

    //helper method to write all the comments to the list and get the count.
    public static void WriteCommentsToListIncrementCount(List<string> lns, int k, out int k_plus_Count)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            k_plus_Count = 0;
            return;
        } // We don't add these comments in the timing tests.

        k_plus_Count = k;
        // Each comment is inserted at k and k then moves forward, so the comments keep their
        // stored order in lns.
        for (int i = 0; i < commentsAdded.Count; i++)
        {
            k_plus_Count = k_plus_Count + 1;
            lns.Insert(k, App.Csc + commentsAdded[i]);
            k = k + 1;
        }
    }

    //helper method to write all the comments to the list
    public static void WriteCommentsToList(List<string> lns, int k)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.

        // Each comment is inserted at k and k then moves forward, so the stored order is kept.
        // Lines that were at or after k end up below the comments.
        for (int i = 0; i < commentsAdded.Count; i++)
        {
            lns.Insert(k, App.Csc + commentsAdded[i]);
            k = k + 1;
        }
    }

    /// <summary>
    /// Return true if TodoConstant is active in the Options menu, so we need to write the comment.
    /// </summary>
    public static bool IsCommentEnabled(TodoConstants tc)
    {
        return todoItems.ContainsKey(tc) ? Convert.ToBoolean(DorbevoSettings.GetOptionValue(CommentInfo.GetSettingName(tc), true.ToString())) : false;
    }

    //helper function to remove given comment from the stored comment lists.
    public static void RemoveTodoItem(TodoConstants tc)
    {
        if (todoItemsAdded.Contains(tc))
        {
            todoItemsAdded.Remove(tc);
        }
        string s = GetCommentString(todoItems[tc].CommentType, todoItems[tc].TestString);
        if (commentsAdded.Contains(s))
        {
            commentsAdded.Remove(s);
        }
    }

    //helper method to see if comment has been added.
    public static bool TodoItemExists(TodoConstants tc)
    {
        return todoItemsAdded.Contains(tc);
    }

    //helper function to add Todo items to our stored comment lists
    public static void AddTodoItem(TodoConstants tc)
    {
        AddTodoItem(tc, "");
    }

    /// <summary>
    /// A TestString containing "..." is a template that needs s to fill it. Plain text takes no s.
    /// A mismatch in either direction adds nothing. For example, a template "cannot convert ..."
    /// with s "Foo" gives "cannot convert Foo".
    /// </summary>
    public static void AddTodoItem(TodoConstants tc, string s)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        if (!IsCommentEnabled(tc))
        {
            return;
        }
        // The count is raised before the placeholder checks below, so it also rises when one of
        // them returns without adding a comment.
        IncrementCommentCount(todoItems[tc].CommentType);
        string z = GetCommentString(todoItems[tc].CommentType, todoItems[tc].TestString);
        if (s.Length == 0 && z.Contains("..."))
        {
            return;
        }
        if (s.Length > 0 && !z.Contains("..."))
        {
            return;
        }
        if (s.Length > 0)
        {
            z = z.Replace("...", s);
        }
        if (!commentsAdded.Contains(z))
        {
            commentsAdded.Add(z);
        }
        todoItemsAdded.Add(tc);
        if (todoItems[tc].AddHistoryLine)
        {
            TodoHistoryLine();
        }
    }

    public static void AddTodoItem(CommentType ct, string ts)
    {
        AddTodoItem(ct, ts, "");
    }

    public static void AddTodoItem(CommentType ct, string ts, string s)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        IncrementCommentCount(ct);
        string z = GetCommentString(ct, ts);
        if (s.Length == 0 && z.Contains("..."))
        {
            return;
        }
        if (s.Length > 0 && !z.Contains("..."))
        {
            return;
        }
        if (s.Length > 0)
        {
            z = z.Replace("...", s);
        }
        if (!commentsAdded.Contains(z))
        {
            commentsAdded.Add(z);
        }
    }

    //helper function to add Todo items to our out stringBuilders.
    public static void AddTodoItem(StringBuilder sb, TodoConstants tc)
    {
        AddTodoItem(sb, tc, "");
    }

    public static void AddTodoItem(StringBuilder sb, TodoConstants tc, string ts)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        if (!IsCommentEnabled(tc))
        {
            return;
        }
        IncrementCommentCount(todoItems[tc].CommentType);
        // The newline is appended before the placeholder checks. If one of them returns, sb keeps
        // a trailing line break with no comment after it.
        if (sb.Length > 0)
        {
            sb.Append(StringFunctions.NewLine);
        }
        string z = GetCommentString(todoItems[tc].CommentType, todoItems[tc].TestString);
        if (ts.Length == 0 && z.Contains("..."))
        {
            return;
        }
        if (ts.Length > 0 && !z.Contains("..."))
        {
            return;
        }
        if (ts.Length > 0)
        {
            z = z.Replace("...", ts);
        }
        sb.Append(App.Csc + z);
        if (todoItems[tc].AddHistoryLine)
        {
            TodoHistoryLine(sb); // Need to do this since we are writing to string builders, not lists of strings.
        }
    }

    public static void AddTodoItem(StringBuilder sb, CommentType ct, string ts)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        IncrementCommentCount(ct);
        if (sb.Length > 0)
        {
            sb.Append(StringFunctions.NewLine);
        }
        sb.Append(App.Csc + GetCommentString(ct, ts));
    }

    //helper function to add Todo items
    public static void AddTodoItem(List<string> comments, TodoConstants tc)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        if (!IsCommentEnabled(tc))
        {
            return;
        }
        IncrementCommentCount(todoItems[tc].CommentType);
        comments.Add(App.Csc + GetCommentString(todoItems[tc].CommentType, todoItems[tc].TestString));
        if (todoItems[tc].AddHistoryLine)
        {
            // ApplyAliases and the generic fix both rewrite historyLine itself, not a copy. Every
            // later reader sees the changed text.
            StringAliases.ApplyAliases(ref historyLine);
            if (App.LibraryMode_Integrated_Conversion == App.ConversionLibraryMode.VB2008_Constructs)
            {
                FixGenericCommentArguments();
            } // Always use left and right angle brackets <>, even if parentheses are preferred.
            // With the Remove option, trailing semicolons are stripped after trimming, so "x = 1;
            // " becomes "x = 1".
            if (App.OriginalLineSemicolons == App.SemicolonOption.Remove)
            {
                comments.Add(App.Csc + HistoryLineTag + historyLine.Trim().TrimEnd(';'));
            }
            else
            {
                comments.Add(App.Csc + HistoryLineTag + historyLine.Trim());
            }
        }
    }

    public static void AddTodoItem(List<string> comments, CommentType ct, string ts)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        IncrementCommentCount(ct);
        comments.Add(App.Csc + GetCommentString(ct, ts));
    }

    /// <summary>
    /// Add comment at specific index
    /// </summary>
    public static void AddTodoItem(List<string> comments, int k, TodoConstants tc)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        if (!IsCommentEnabled(tc))
        {
            return;
        }
        IncrementCommentCount(todoItems[tc].CommentType);
        comments.Insert(k, App.Csc + GetCommentString(todoItems[tc].CommentType, todoItems[tc].TestString));
    }

    public static void AddTodoItem(List<string> comments, int k, CommentType ct, string ts)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        IncrementCommentCount(ct);
        comments.Insert(k, App.Csc + GetCommentString(ct, ts));
    }

    //helper function to add Todo items
    //used for the out strings
    public static void AddTodoItem(ref string s, TodoConstants tc)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        if (!IsCommentEnabled(tc))
        {
            return;
        }
        IncrementCommentCount(todoItems[tc].CommentType);
        s += App.Csc + GetCommentString(todoItems[tc].CommentType, todoItems[tc].TestString);
    }

    public static void AddTodoItem(ref string s, CommentType ct, string ts)
    {
        if (ConversionTimer.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        IncrementCommentCount(ct);
        s += App.Csc + GetCommentString(ct, ts);
    }

    /// <summary>
    /// Any other comment type gives an empty string, which has no "..." and no label.
    /// </summary>
    private static string GetCommentString(CommentType ct, string ts)
    {
        switch (ct)
        {

            case CommentType.Note:
                {
                    return csharpCommentString.NoteCommentLabel + ts;
                }

            case CommentType.Warning:
                {
                    return csharpCommentString.WarningCommentLabel + ts;
                }

            case CommentType.ToDo:
                {
                    return csharpCommentString.TodoCommentLabel + ts;
                }
        }
        return "";
    }

    //helper function to count number of comments inserted.
    private static void IncrementCommentCount(CommentType ct)
    {
        switch (ct)
        {
            case CommentType.Note:
                {
                    noteCount = noteCount + 1;
                    break;
                }

            case CommentType.Warning:
                {
                    warningCount = warningCount + 1;
                    break;
                }

            case CommentType.ToDo:
                {
                    todoCount = todoCount + 1;
                    break;
                }
        }
    }

    //static string to use for history line
    public static string csharpHistoryLine
    {
        get
        {
            return historyLine;
        }
        set
        {
            historyLine = value;
        }
    }

    /// <summary>
    /// Add History Line, if it hasn't been added already or we are hiding it.
    /// </summary>
    public static void TodoHistoryLine()
    {
        // Unlike the AddTodoItem overloads, this does not check the timing-test flag, only
        // suppression.
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        // historyLineAdded keeps the source line to one copy per line. A null historyLine means
        // there is no line to record, and the flag stays false.
        if (!historyLineAdded && historyLine != null)
        {
            historyLineAdded = true;
            StringAliases.ApplyAliases(ref historyLine);
            if (App.LibraryMode_Integrated_Conversion == App.ConversionLibraryMode.VB2008_Constructs)
            {
                FixGenericCommentArguments();
            } // Always use left and right angle brackets <>, even if parentheses are preferred.
            if (App.OriginalLineSemicolons == App.SemicolonOption.Remove)
            {
                commentsAdded.Add(HistoryLineTag + historyLine.Trim().TrimEnd(';'));
            }
            else
            {
                commentsAdded.Add(HistoryLineTag + historyLine.Trim());
            }
        }
    }

    //helper function to add History Line.
    public static void TodoHistoryLine(StringBuilder sb)
    {
        if (commentsSuppressed)
        {
            return;
        } // We won't add any more comments if set to PreserveHidden vLineCommentOption.

        if (sb.Length > 0)
        {
            sb.Append(StringFunctions.NewLine);
        }
        StringAliases.ApplyAliases(ref historyLine);
        if (App.LibraryMode_Integrated_Conversion == App.ConversionLibraryMode.VB2008_Constructs)
        {
            FixGenericCommentArguments();
        } // Always use left and right angle brackets <>, even if parentheses are preferred.
        if (App.OriginalLineSemicolons == App.SemicolonOption.Remove)
        {
            sb.Append(App.Csc + HistoryLineTag + historyLine.Trim().TrimEnd(';'));
        }
        else
        {
            sb.Append(App.Csc + HistoryLineTag + historyLine.Trim());
        }
    }

    //helper function that corrects the angle brackets on Of T(comments to use the <> notation).
    private static void FixGenericCommentArguments()
    {
        int PositionInStatement = -1;

        // The next search starts one past the last match. When no closing bracket is found, the
        // match is left as it is and the loop still moves on, so it ends on any input.
        while ((PositionInStatement = StringFunctions.IndexOf(StandardLists.historyLine, "(Of ", PositionInStatement + 1, false, true)
            ) > -1)
        {
            // The closing bracket is looked up from the opening position before anything is
            // replaced, because the index is only valid in the unchanged string.
            int ClosingBracketIndex = CommonFunctions.CurlyBracketIndex(StandardLists.historyLine, PositionInStatement, CommonFunctions.IndexType.Round);
            if (ClosingBracketIndex > -1)
            {
                // The closing bracket is replaced first. Replacing the four-character "(Of " with
                // one character shifts every later index left by three, so ClosingBracketIndex
                // would then point at the wrong character.
                StringFunctions.ReplaceAt(ref StandardLists.historyLine, ClosingBracketIndex, 1, ">");
                StringFunctions.ReplaceAt(ref StandardLists.historyLine, PositionInStatement, "(Of ".Length, "<");
            }
        }
    }

    //helper function to remove comments. Used in extension methods.
    public static void RemoveComment(string s)
    {
        // Removing from a list ends its enumeration, so the loop must break straight after the
        // removal. Only the first comment containing s is removed.
        foreach (string i in commentsAdded)
        {
            if (i.Contains(s))
            {
                commentsAdded.Remove(i);
                break;
            }
        }
    }

    public static string ConversionCompletedMarker
    {
        get
        {
            return "Conversion completed.";
        }
    }

    [DebuggerHidden]
    public static string AddParenthesesAndCurlyBracketsString()
    {
        return StringObfuscation.Decode("ibsesrearwotgfeobsa ostichpte leesauc nootp ndrepzcihraoahrteumac redniot Methrtl ktwoanp fsoio sdaenrcertbndeo nerdbosce rneomidtsacrottsdilgeepra uerhnTTsid");
    }

    [DebuggerHidden]
    public static string CSC()
    {
        return StringObfuscation.Decode("yHClVmotMhk.ocPrnLtN");
    }

    [DebuggerHidden]
    public static string CheckedStatementString()
    {
        return StringObfuscation.Decode("uVRhRcOtyahmW NtnoOnJ XoLdc CeSdfoccu GnjoyiOttaCrotFsyiigJebrN idanPaO HrdeDbOmBusnE draeHdMrbog TemhgTyijv");
    }

    [DebuggerHidden]
    public static string ByRefAssignment()
    {
        return StringObfuscation.Decode("pOr.jcmnbId x,psunFojirtTuflDoiSo reWr2aowytufgo4Sa AenlbbFidgSnlaDTe c©xtUhygrirrRyopkopCgVon");
    }

    [DebuggerHidden]
    public static string OnErrorGoToStatement()
    {
        return StringObfuscation.Decode(OnErrorGoToStatementNIONE1());
    }

    [DebuggerHidden]
    public static string OnErrorGoToStatementNIONE1()
    {
        return "UmneSdOoHCl EgzeqRN JdwrNa dRndaKtGSQjCs";
    }

    [DebuggerHidden]
    public static string RewrittenAddHandler()
    {
        return StringObfuscation.Decode(RewrittenAddHandlerNIONE1());
    }

    [DebuggerHidden]
    public static string RewrittenAddHandlerNIONE1()
    {
        return "uyhrsenbPmGugNn GrkegdQrWOwnSH";
    }

    [DebuggerHidden]
    public static string RewrittenRemoveHandler()
    {
        return StringObfuscation.Decode(RewrittenRemoveHandlerNIONE1());
    }

    [DebuggerHidden]
    public static string RewrittenRemoveHandlerNIONE1()
    {
        return "XppyPrXtinwER DeQdToKCY KgfeFRh Ntvah ustkociiETxDfB";
    }

    [DebuggerHidden]
    public static string ConvertedObjectPropertyCast()
    {
        return StringObfuscation.Decode(ConvertedObjectPropertyCastNIONE1());
    }

    [DebuggerHidden]
    public static string ConvertedObjectPropertyCastNIONE1()
    {
        return "klaeSdKoqCf egbeBRi NdAeptUardmiBlGaTvznxIsXDs";
    }

    [DebuggerHidden]
    public static string ConvertedTernaryCast()
    {
        return StringObfuscation.Decode(ConvertedTernaryCastNIONE1());
    }

    [DebuggerHidden]
    public static string ConvertedTernaryCastNIONE1()
    {
        return "lkEeldfodCL pnpoViAtOaJvxiktlcOaHeYDxppb";
    }

    [DebuggerHidden]
    public static string ConvertedTernaryCast2()
    {
        return StringObfuscation.Decode(ConvertedTernaryCast2NIONE1());
    }

    [DebuggerHidden]
    public static string ConvertedTernaryCast2NIONE1()
    {
        return "Sochmcmtdiawpsp sltloihkehoP";
    }

    [DebuggerHidden]
    public static string ConvertedTernaryCast3()
    {
        return StringObfuscation.Decode(ConvertedTernaryCast3NIONE1());
    }

    [DebuggerHidden]
    public static string ConvertedTernaryCast3NIONE1()
    {
        return "iso?!riestjruebvpneoacq lswiphftz cetdiawmp soghkWehoP";
    }

    [DebuggerHidden]
    public static string ByRefCast()
    {
        return StringObfuscation.Decode("pOrsunFojirtTuflDoiSo reWr2aowytufgo4Sa AenlbbFidgSnlaDTe UtycrartRnoopCgVon");
    }

    [DebuggerHidden]
    public static string ReturnType()
    {
        return StringObfuscation.Decode("le#httrikws ddnevrmeoppmuait# wnbedembm dsnacha xnvoeigtsiadnEY sewehroFr eseifhttn dfaos rtrirmfiklf deanoiile bm#udmoipxratmj kedhaTObst");
    }

    [DebuggerHidden]
    public static string AddOpenAndCloseStatementsString()
    {
        return StringObfuscation.Decode("LbLebtCijsYbxeDwL CrzuuoJ RtViVssiPvp C,lnsoQiEtcixdFEO vmvuSiGmoemrePo WezhptA dontA perbOihrIcDsCbMupso aozTIUwz");
    }

    [DebuggerHidden]
    public static string StaticLocal()
    {
        return StringObfuscation.Decode("CXlnMoAiltriudDEK XePeYrWFd veKhbtu wrOotfm  tvuYpzttuEor hdVeowVoAlBlCaF deXhHtE pfzoR GdBnPEaptS");
    }

    [DebuggerHidden]
    public static string HiddenSharedVariableString()
    {
        return StringObfuscation.Decode("LBHnooHiTtaipdCEn weLeKrgFrvUk");
    }

    [DebuggerHidden]
    public static string HiddenStatement()
    {
        return StringObfuscation.Decode("BQ tmuUpMtRuMoW rnBoAiqsprAeavcnHoocn SsUtKiomiiblRJLe");
    }

    [DebuggerHidden]
    public static string HiddenMethod()
    {
        return StringObfuscation.Decode("AS tkedpapPianCsS prreYpc jsPeHnKiKlAODj");
    }

    [DebuggerHidden]
    public static string ConvertedType()
    {
        return StringObfuscation.Decode("W LeTlBiKfT OrjeWpD lsUeRnPiPlVTIY");
    }

    [DebuggerHidden]
    public static string InvocationCondition()
    {
        return StringObfuscation.Decode("rQJ7b6kALLDVl2f9K1nNcLP1Y6R2H4W9r Bo");
    }

    /// <summary>
    /// This is the placeholder that AddTodoItem replaces with the caller's text.
    /// </summary>
    [DebuggerHidden]
    public static string ElipsesString()
    {
        return "...";
    }

    /// <summary>
    /// Suppression is lifted first so that the failure comment is always written. With
    /// DoIsNotConverted set, it goes to the stored list together with the history line; otherwise
    /// it goes to cSharpCode.
    /// </summary>
    public static void AddExceptionToTodoList(StringBuilder cSharpCode, bool DoIsNotConverted, Exception e)
    {
        //helper function to add exception properly:
        if (App.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        AddCommentsNotHidden = false; // Comments are added again from here on.
        if (DoIsNotConverted == true)
        {
            AddTodoItem(CommentType.ToDo, "The following line could not be converted:");
            TodoHistoryLine();
        }
        else
        {
            AddTodoItem(cSharpCode, CommentType.ToDo, "The following line could not be converted:");
            // The raw source line is appended without the comment marker or HistoryLineTag, so it
            // appears as code and not as a comment.
            cSharpCode.Append(StringFunctions.NewLine + csharpHistoryLine);
        }
        return;
    }

    public static void AddIsNotConvertedComment(StringBuilder cSharpCode)
    {
        //helper function to add exception properly:
        if (App.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        AddCommentsNotHidden = false;        // Comments are added again from here on.
        // Suppression is lifted so that the to-do comment and raw source line below are always
        // written.
        AddTodoItem(cSharpCode, CommentType.ToDo, "The following line could not be converted:");
        cSharpCode.Append(StringFunctions.NewLine + csharpHistoryLine);
        return;
    }

    public static void AddExceptionToTodoList(StringBuilder cSharpCode)
    {
        //helper function to add exception properly:
        if (App.DoConversionTimingTest)
        {
            return;
        } // We don't add these comments in the timing tests.
        AddCommentsNotHidden = false;        // Comments are added again from here on.
        AddTodoItem(cSharpCode, CommentType.ToDo, "The following line could not be converted:");
        cSharpCode.Append(StringFunctions.NewLine + csharpHistoryLine);
        return;
    }
}
