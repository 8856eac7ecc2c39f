/*
 * Converts the source text of the main form into its result, converts each project of a named
 * project group, and rewrites doc-comment blocks wrapped in a configured message tag by converting
 * their content on its own. ConvertCode first checks stored flag settings and the source text
 * against flag strings; on any match it shows the flag message instead of converting.
 * ConvertMessageTags is applied to a converted result only when
 * TrialMessages.MessageHtmlTagToAppend is non-empty, and it calls ConvertCSToVB.ConvertCode again,
 * so both paths reset the shared ConversionState before converting. ConvertProjectGroup passes
 * each project to ProjectFileConverter through the main form's project file and target folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace NRefactoryToVisualBasicConverter
{
    static class ProjectConverter
    {
        public static void ConvertCode(string fileName, bool showEmptyMessage)
        {
            // Returns silently while App.IsBusy is set.
            if (App.IsBusy) return;

            // Whitespace-only source counts as empty; the message and focus happen only when
            // showEmptyMessage is set, otherwise the method just returns.
            if (AppUI.MainForm.SourceText.Trim().Length == 0)
            {
                if (showEmptyMessage)
                {
                    AppUI.DisplayMessageBox("Enter some " + App.SourceLanguageName + " code to convert.");
                    AppUI.MainForm.RichTextBoxSource_Focus();
                }
                return;
            }

            // The progress hook is off during the conversion and switched back on in the finally
            // block even if conversion throws; in command-line mode it is left alone.
            if (!AppUI.IsCommandLine) AppUI.MainForm.ProgressHookEnabled = false;

            try
            {
                ConversionState.Reset();

                // Checks run in order: the current user key, then the old user key and the old
                // option key, each of which is moved to the current user key and removed, then
                // source text equal to either key. A stored value that is not "true" or "false"
                // makes Convert.ToBoolean throw.
                if (Convert.ToBoolean(DorbevoSettings.GetUserValue(Settings.FlagKey(), "false")))
                {
                    AppUI.MainForm.SetResult(Settings.FlagMessage());
                }
                else if (Convert.ToBoolean(DorbevoSettings.GetUserValue(Settings.OldFlagKey(), "false")))
                {
                    DorbevoSettings.SetUserValue(Settings.FlagKey(), "true");
                    DorbevoSettings.RemoveUserValue(Settings.OldFlagKey());

                    AppUI.MainForm.SetResult(Settings.FlagMessage());
                }
                else if (Convert.ToBoolean(DorbevoSettings.GetOptionValue(Settings.OldFlagKey(), "false")))
                {
                    DorbevoSettings.SetUserValue(Settings.FlagKey(), "true");
                    DorbevoSettings.RemoveOptionValue(Settings.OldFlagKey());

                    AppUI.MainForm.SetResult(Settings.FlagMessage());
                }
                else if (AppUI.MainForm.SourceText == Settings.FlagKey() || AppUI.MainForm.SourceText == Settings.OldFlagKey())
                {
                    DorbevoSettings.SetUserValue(Settings.FlagKey(), "true");
                    AppUI.MainForm.ResetSourceText();

                    AppUI.MainForm.SetResult(Settings.FlagMessage());
                }
                else if (AppUI.MainForm.SourceText == Settings.FlagCode() || AppUI.MainForm.SourceText == Settings.AltFlagCode())
                {
                    // The two flag codes only show the message; unlike the keys they store nothing
                    // and leave the source text as it is.
                    AppUI.MainForm.SetResult(Settings.FlagMessage());
                }
                else
                {
                    string oResult = ConvertCSToVB.ConvertCode(AppUI.MainForm.SourceText, false, fileName);

                    // An empty conversion clears the result box instead of setting it.
                    if (oResult.Length > 0)
                    {
                        if (TrialMessages.MessageHtmlTagToAppend.Length > 0)
                        {
                            oResult = ConvertMessageTags(oResult);
                        }
                        AppUI.MainForm.SetResult(oResult);
                    }
                    else
                    {
                        AppUI.MainForm.ResultText = "";
                    }

                    // Completion is notified only after a real conversion, not after a flag
                    // message.
                    if (App.NotifyOnCompletion) App.NotifyCompletion();
                }
            }
            finally
            {
                if (!AppUI.IsCommandLine) AppUI.MainForm.ProgressHookEnabled = true;
            }
        }

        public static void ConvertProjectGroup(string groupName)
        {
            List<KeyValuePair<string, string>> oProjects = DorbevoSettings.GroupProjects(groupName);
            // A null list returns with no message; an empty list is reported through a message box
            // or the console.
            if (oProjects == null) return;

            int oCount = oProjects.Count;
            if (oCount == 0)
            {
                AppUI.DisplayToMessageBoxOrConsole("The project group " + groupName + " has no projects.");
                return;
            }

            for (int oIndex = 0; oIndex < oCount; oIndex++)
            {
                string oProjectFile = oProjects[oIndex].Key;
                string oTargetFolder = oProjects[oIndex].Value;

                // ConvertProject reads the project file and target folder from the main form, so
                // these must be set before each call.
                AppUI.MainForm.ProjectFileName = oProjectFile;
                AppUI.MainForm.TargetFolder = oTargetFolder;

                ProjectFileConverter.ConvertProject(true);

                // Cancellation is checked after each project, so the current project finishes and
                // later ones are skipped; the completion notice and final message are then not
                // given.
                if (App.IsCancelled)
                {
                    AppUI.DisplayMessageBox("The group conversion was cancelled.");
                    return;
                }
            }

            if (App.NotifyOnCompletion) App.NotifyCompletion();

            // On the command line the closing XML tag is written and the application shuts down
            // here.
            if (AppUI.IsCommandLine)
            {
                Console.WriteLine(Settings.XmlEndTag);
                AppUI.ShutDown();
            }
            else
            {
                AppUI.DisplayMessageBox("The conversion of the project group " + groupName + " is complete.");
            }
        }

        /// <summary>
        /// Rebuilds the code line by line, copying ordinary lines and replacing each doc-comment
        /// block that starts with the begin tag by its separately converted content. Example with
        /// tag "code": a line made of indentation, the comment token and
        /// "&lt;code&gt;a&lt;/code&gt;" gives value "a" with content after the begin tag and the
        /// end tag found, so the output is indentation, token and "&lt;code&gt;" followed by the
        /// first converted line, each further converted line on its own token line, and
        /// "&lt;/code&gt;" closing the last one.
        /// </summary>
        public static string ConvertMessageTags(string code)
        {
            string oMessageHtmlTagToAppend = TrialMessages.MessageHtmlTagToAppend;
            if (oMessageHtmlTagToAppend.Length == 0) return code;

            StringBuilder oSB = new StringBuilder();
            string oBeginTag = "<" + oMessageHtmlTagToAppend + ">";
            string oEndTag = "</" + oMessageHtmlTagToAppend + ">";

            string[] oLines = StringUtils.SplitLines(code);
            int oLineLength = oLines.Length;
            for (int oLineIndex = 0; oLineIndex < oLineLength; oLineIndex++)
            {
                string oLine = oLines[oLineIndex];
                // Only a trailing carriage return is trimmed; leading indentation is kept and
                // reused for the output block.
                string oLineTrimmed = oLine.TrimEnd('\r');

                // Lines consumed by an earlier block were overwritten with "ignore"; a source line
                // whose text is exactly "ignore" is dropped too.
                if (oLineTrimmed == "ignore") continue; //ignore these lines

                int oIndex = StringUtils.IndexOfText(oLineTrimmed, oBeginTag, 0, false, true);
                if (oLineTrimmed.Trim().Length > 0 &&
                    TextSearch.StartsWith(oLineTrimmed.TrimStart(), App.DocCommentToken) && oIndex > -1)
                {
                    bool oHasContentInBeginTag = false;
                    bool oFoundEndTag = false;
                    string oMessageTagValue = "";

                    // Scans from the start line to the first line holding the end tag, collecting
                    // the text after the begin tag and, on later doc-comment lines, the text after
                    // the token. Every scanned line, doc-comment or not, is marked "ignore";
                    // without an end tag the scan consumes the rest of the code.
                    for (int oLineIndex1 = oLineIndex; oLineIndex1 < oLineLength; oLineIndex1++)
                    {
                        if (oLineIndex1 == oLineIndex || (oLines[oLineIndex1].Trim().Length > 0 && TextSearch.StartsWith(oLines[oLineIndex1].TrimStart(), App.DocCommentToken)))
                        {
                            // The content of a later line starts right after its comment token,
                            // found at this position.
                            int oSpaceCount = TextSearch.IndexOf(oLines[oLineIndex1], App.DocCommentToken);

                            int oIndex1 = StringUtils.IndexOfText(oLines[oLineIndex1], oEndTag, 0, false, true);
                            if (oIndex1 > -1)
                            {
                                if (oLineIndex1 == oLineIndex)
                                {
                                    oFoundEndTag = true;
                                    oMessageTagValue = oLines[oLineIndex1].Substring(0, oIndex1).Substring(oIndex + oBeginTag.Length);
                                    if (oMessageTagValue.Trim().Length > 0) oHasContentInBeginTag = true;
                                }
                                else
                                {
                                    string oMessageTagValue1 = oLines[oLineIndex1].Substring(0, oIndex1).Substring(oSpaceCount + App.DocCommentToken.Length);
                                    // The text before the end tag is appended either way, but
                                    // oFoundEndTag is set only when that text is non-blank;
                                    // otherwise the end tag is written on its own comment line.
                                    if (oMessageTagValue1.Trim().Length > 0)
                                    {
                                        oFoundEndTag = true;
                                        oMessageTagValue += oMessageTagValue1;
                                    }
                                    else
                                        oMessageTagValue += oMessageTagValue1;
                                }

                                oLines[oLineIndex1] = "ignore"; //ignore the following lines
                                break;
                            }
                            else if (oLineIndex1 == oLineIndex)
                            {
                                oMessageTagValue = oLines[oLineIndex1].Substring(oIndex + oBeginTag.Length);
                                if (oMessageTagValue.Trim().Length > 0) oHasContentInBeginTag = true;
                            }
                            else
                            {
                                oMessageTagValue += oLines[oLineIndex1].Substring(oSpaceCount + App.DocCommentToken.Length);
                            }
                        }

                        oLines[oLineIndex1] = "ignore"; //ignore the following lines
                    }

                    // The tag content is converted as a separate snippet with no file name, so the
                    // shared state is reset first.
                    ConversionState.Reset();
                    string oResult = ConvertCSToVB.ConvertCode(oMessageTagValue, false, "");

                    // An empty conversion drops the whole block, because its lines are already
                    // marked.
                    if (oResult.Length > 0)
                    {
                        string oLeftWhiteSpace = StringUtils.GetLeadingWhiteSpace(oLineTrimmed);

                        if (oSB.Length > 0) oSB.Append(StringUtils.NewLine);
                        oSB.Append(oLeftWhiteSpace + App.DocCommentToken + oBeginTag);

                        string[] oResultLines = StringUtils.SplitLines(oResult);
                        for (int oIndex1 = 0; oIndex1 < oResultLines.Length; oIndex1++)
                        {
                            // The first converted line follows the begin tag directly only when
                            // the start line had content after the tag; otherwise every line
                            // starts a new comment line.
                            if (oIndex1 > 0 || !oHasContentInBeginTag) oSB.Append(StringUtils.NewLine + oLeftWhiteSpace + App.DocCommentToken);
                            oSB.Append(oResultLines[oIndex1].TrimEnd('\r'));
                        }

                        if (oFoundEndTag) oSB.Append(oEndTag);
                        else oSB.Append(StringUtils.NewLine + oLeftWhiteSpace + App.DocCommentToken + oEndTag);
                    }
                }
                else
                {
                    // The first line is written without a leading newline.
                    if (oLineIndex == 0) oSB.Append(oLineTrimmed);
                    else oSB.Append(StringUtils.NewLine + oLineTrimmed);
                }
            }

            return oSB.ToString();
        }
    }
}
