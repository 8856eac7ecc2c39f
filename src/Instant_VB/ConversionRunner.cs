/*
 * Runs one code conversion, either from the main form or in the mode flagged by
 * IsolationHelper.CoreConvertCalled, and saves its output. Run is the shared path. It raises the
 * shared IsolationHelper.IsConverting flag and validates settings. It then calls Convert inline in
 * CoreConvert mode, or on a background task while it keeps pumping Windows Forms messages.
 * ConvertSample and ConvertSnippet check that flag and return at once while a conversion is in
 * progress. Otherwise they build a CodeConverter, pass it to Run and show its ConvertedCode in the
 * main form. SaveResults writes converted text to disk, first renaming any existing file to a
 * backup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace Instant_VB
{
    internal static class ConversionRunner
    {
        /// <summary>
        /// Holds the converter most recently passed to Run; it is set before conversion starts and
        /// is not cleared afterwards.
        /// </summary>
        private static CodeConverter CurrentConverter;

        /// <summary>
        /// Runs the given converter to completion and returns only after it finishes; IsConverting
        /// stays true for that whole time, including while the UI keeps handling events.
        /// </summary>
        public static void Run(CodeConverter Converter)
        {
            IsolationHelper.IsConverting = true;
            try
            {
                string OptionWarnings;
                // Option warnings are shown inside the try block, so IsConverting is
                // already set by this point. If Validate throws, the flag is still cleared.
                ConverterBase.Instance.Settings.Validate(out OptionWarnings);
                // Validate reports all warnings as one string, and an empty string means nothing
                // is shown.
                if (OptionWarnings.Length > 0)
                {
                    MessageBoxFunctions.DisplayWarning(OptionWarnings);
                }
                DesignerFunctions.PrepareConversion();
                CurrentConverter = Converter;
                // In CoreConvert mode Convert runs synchronously on the calling thread and the
                // method returns at once; the finally block still clears IsConverting.
                if (IsolationHelper.CoreConvertCalled)
                {
                    CurrentConverter.Convert();
                    return;
                }
                // Otherwise the conversion runs on a thread-pool task so the UI thread is free to
                // keep processing messages.
                Task ConversionTask = new Task(new Action(CurrentConverter.Convert));
                ConversionTask.Start();
                // Polls every 10 ms and calls Application.DoEvents so the form repaints and takes
                // input during conversion; this reentrancy is why the entry points check
                // IsConverting before starting another run.
                while (! ConversionTask.IsCompleted)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                // The task has already completed, so Wait does not block; it rethrows any
                // exception from Convert wrapped in an AggregateException, so a failed conversion
                // surfaces here.
                ConversionTask.Wait();
            }
            finally
            {
                IsolationHelper.IsConverting = false;
            }
        }

        /// <summary>
        /// Saves Results to FileName and asks for a name when FileName is empty; whitespace-only
        /// results are never saved.
        /// </summary>
        public static void SaveResults(string FileName, string Results)
        {
            if (Results.Trim().Length == 0)
            {
                MessageBoxFunctions.DisplayInformation("There are no conversion results to save at this time");
                return;
            }
            if (FileName.Length == 0)
            {
                // The dialog filters on the target extension and opens in the last save folder;
                // cancelling gives an empty name and nothing is written.
                string Extension = App.TargetFileExtension;
                FileName = IsolationHelper.ShowSaveFileDialog("Save " + App.TargetLanguage + " Results", App.TargetLanguage + " Code Files (*" + Extension + ")|*" + Extension + "|All Files (*.*)|*.*", Extension, UserSettings.LastSaveFolder, "", IsolationHelper.MainForm);
                if (FileName.Length == 0)
                {
                    return;
                }
            }
            // An existing file is never overwritten. It is renamed to FileName.bak, or, if that
            // exists, to the first free FileName.bak1, .bak2 and so on. For example, with out.vb,
            // out.vb.bak and out.vb.bak1 present, the old out.vb becomes out.vb.bak2.
            if (File.Exists(FileName))
            {
                if (! File.Exists(FileName + ".bak"))
                {
                    File.Move(FileName, FileName + ".bak");
                }
                else
                {
                    int BackupNumber = 1;
                    while (File.Exists(FileName + ".bak" + BackupNumber.ToString()))
                    {
                        BackupNumber++;
                    }
                    File.Move(FileName, FileName + ".bak" + BackupNumber.ToString());
                }
            }
            // Remembers the folder so the next save dialog starts there.
            UserSettings.LastSaveFolder = Path.GetDirectoryName(FileName);
            // Bare LF is turned into CRLF. Text that already has CRLF keeps a single CR.
            TextFileHandling.Write(FileName, Results.Trim().Replace("\r\n", "\n").Replace("\n", "\r\n"), new UTF8Encoding(TextFileHandling.WriteByteOrderMark));
            // In CoreConvert mode a save ends the application after printing the completion
            // message to the console.
            if (IsolationHelper.CoreConvertCalled)
            {
                Console.WriteLine(InstantVBHelpers.CompletionMessage);
                Application.Exit();
                return;
            }
        }

        /// <summary>
        /// Converts a built-in sample; ShowInEditor decides whether the sample source and its
        /// result are put into the main form.
        /// </summary>
        public static void ConvertSample(bool ShowInEditor, Sample SampleToConvert)
        {
            if (IsolationHelper.IsConverting)
            {
                return;
            }
            string SourceCode, TargetCode;
            Samples.GetSourceAndTarget(SampleToConvert, out SourceCode, out TargetCode);
            // Notes from any earlier conversion are cleared before this one begins.
            ConversionNotes.Clear();
            App.SetBusy(true);
            // Busy state is set before the try so the finally always clears it, even when the
            // converter throws.
            try
            {
                CodeConverter Converter = new CodeConverter(SourceCode, true, "");
                Run(Converter);
                string ConvertedCode = Converter.ConvertedCode;
                if (ShowInEditor)
                {
                    IsolationHelper.MainForm.SourceCode = SourceCode;
                    IsolationHelper.MainForm.DisplayConvertedCode(ConvertedCode);
                }
            }
            finally
            {
                App.SetBusy(false);
            }
        }

        /// <summary>
        /// Converts the source text held by the main form; ShowMessages controls only whether
        /// messages and focus changes happen, not whether the method returns early.
        /// </summary>
        public static void ConvertSnippet(string SourceFileName, string TargetFileName, bool ShowMessages)
        {
            if (IsolationHelper.IsConverting)
            {
                return;
            }
            // Whitespace-only source stops here, before busy state or the convert button are
            // touched.
            if (IsolationHelper.MainForm.SourceCode.Trim().Length == 0)
            {
                if (ShowMessages)
                {
                    MessageBoxFunctions.DisplayInformation("Enter some " + App.SourceLanguage + " code to convert.");
                    IsolationHelper.MainForm.FocusSourceCode();
                }
                return;
            }
            // For C# or VB conversions, a quick search of the whole text only gates a line-by-line
            // check. That check skips comment lines, strips trailing comments and ignores matches
            // inside strings, so a directive mentioned in a comment or string literal does not
            // stop the conversion.
            if (App.ConvertsCSharp || App.ConvertsVB)
            {
                if (StringFunctions.IndexOf(IsolationHelper.MainForm.SourceCode, "page language") > -1 || StringFunctions.IndexOf(IsolationHelper.MainForm.SourceCode, "script language") > -1)
                {
                    CommentHandler.Init();
                    List<string> Lines = new List<string>(LineFunctions.SplitIntoLines(IsolationHelper.MainForm.SourceCode));
                    for (int Index = 0; Index < Lines.Count; Index++)
                    {
                        string Line = Lines[Index].Trim();
                        if (Line.Length != 0 && ! StringFunctions.StartsWith(Line, CommentHandler.CommentMarker))
                        {
                            string Comment;
                            CommentHandler.RemoveComment(ref Line, out Comment);
                            if (LineFunctions.IndexOfOutsideStrings(Line, "page language", 0, false) > -1 || LineFunctions.IndexOfOutsideStrings(Line, "script language", 0, false) > -1)
                            {
                                if (ShowMessages)
                                {
                                    MessageBoxFunctions.DisplayInformation("ASP.NET script is not converted by " + App.ProductName + ".");
                                }
                                return;
                            }
                        }
                    }
                }
            }
            App.SetBusy(true);
            // The convert button is disabled only outside CoreConvert mode, and the finally block
            // re-enables it under the same condition.
            if (! IsolationHelper.CoreConvertCalled)
            {
                IsolationHelper.MainForm.ConvertButtonEnabled = false;
            }
            try
            {
                ConversionNotes.Clear();
                // While conversion is blocked, the blocked message replaces the output and no
                // converter is created.
                if (App.ConversionBlocked)
                {
                    IsolationHelper.MainForm.DisplayConvertedCode(SpecialInputs.GetBlockedMessage());
                    return;
                }
                // An exact match of either block command switches the app into the blocked state
                // and refreshes the title; the query commands show the same message without
                // changing any state.
                if (IsolationHelper.MainForm.SourceCode == SpecialInputs.GetBlockCommand() || IsolationHelper.MainForm.SourceCode == SpecialInputs.GetBlockCommandAlternative())
                {
                    App.BlockConversion();
                    IsolationHelper.MainForm.RefreshTitle();
                    IsolationHelper.MainForm.DisplayConvertedCode(SpecialInputs.GetBlockedMessage());
                    return;
                }
                if (IsolationHelper.MainForm.SourceCode == SpecialInputs.GetQueryCommand() || IsolationHelper.MainForm.SourceCode == SpecialInputs.GetQueryCommandAlternative())
                {
                    IsolationHelper.MainForm.DisplayConvertedCode(SpecialInputs.GetBlockedMessage());
                    return;
                }
                CodeConverter Converter = new CodeConverter(IsolationHelper.MainForm.SourceCode, false, SourceFileName);
                Run(Converter);
                string ConvertedCode = Converter.ConvertedCode;
                // An empty result clears the target pane instead of going through
                // DisplayConvertedCode.
                if (ConvertedCode.Length > 0)
                {
                    IsolationHelper.MainForm.DisplayConvertedCode(ConvertedCode);
                }
                else
                {
                    IsolationHelper.MainForm.TargetCode = "";
                }
                // Messages queued during conversion are shown only when the setting asks for them.
                if (App.ShowNotesAfterConversion)
                {
                    MessageBoxFunctions.ShowPendingMessages();
                }
            }
            finally
            {
                App.SetBusy(false);
                if (! IsolationHelper.CoreConvertCalled)
                {
                    IsolationHelper.MainForm.ConvertButtonEnabled = true;
                }
            }
        }
    }
}
