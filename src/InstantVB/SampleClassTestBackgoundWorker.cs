/*
 * Runs a sample conversion of the source text and returns the finished result as a string.
 * SampleClassTest packs its inputs into a Data_ object and gives it to one shared
 * BackgroundWorker, then pumps UI messages until the worker finishes. In auto-run mode it calls
 * the worker handler directly on the calling thread instead. The handler makes the first
 * conversion pass and several CodeAnalysis passes, then post-processes and stores the text on the
 * Data_ object. SampleClassTest reads that text back once the handler is done.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace InstantVB
{
    internal class SampleClassTestBackgoundWorker
    {
        static BackgroundWorker Worker = new BackgroundWorker();

        /// <summary>
        /// A static constructor runs once, before the first use of the class, so DoWork gets a
        /// single handler no matter how many conversions follow.
        /// </summary>
        static SampleClassTestBackgoundWorker()
        {
            Worker.WorkerReportsProgress = true;
            Worker.WorkerSupportsCancellation = true;
            Worker.DoWork += new DoWorkEventHandler(SampleClassTestBackgoundWorker_DoWork);
        }

        /// <summary>
        /// Checks App.mFormClosing after every costly step and returns early if it is set.
        /// CSharpConversions then keeps its initial "", so the caller receives an empty string.
        /// </summary>
        static void SampleClassTestBackgoundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Data_ data = e.Argument as Data_;

            // Marks the thread as background only while the first conversion pass runs, and
            // switches back to foreground before the analysis passes.
            App.CurrentThreading = App.BackgroundThread;

            string vbCode;
            int linesConverted;
            vbCode = Converter.SampleMethod(data.Source, out linesConverted, true, data.importAndQuotedVBRequested, data.stackTrace, false);
            if (App.mFormClosing)
                return;

            App.CurrentThreading = App.ForegroundThread;
            // An empty first-pass result skips all later passes, so CSharpConversions stays "".
            if (vbCode.Length > 0)
            {
                bool classConversion = CodeAnalysis.IsAClass(vbCode);
                // The same text goes through four passes, one for each IC_Other category, in this
                // fixed order. The return values are not assigned to vbCode.
                CodeAnalysis.AddImportsDeclarationsStatementsCSharpComments(vbCode, IC_Other.TypesIndexersStaticsAndAssemblyBaseClassMembers, classConversion, data.stackTrace, "");
                if (App.mFormClosing)
                    return;
                CodeAnalysis.AddImportsDeclarationsStatementsCSharpComments(vbCode, IC_Other.BaseClasses, classConversion, data.stackTrace, "");
                if (App.mFormClosing)
                    return;
                CodeAnalysis.AddImportsDeclarationsStatementsCSharpComments(vbCode, IC_Other.Members, classConversion, data.stackTrace, "");
                if (App.mFormClosing)
                    return;
                CodeAnalysis.AddImportsDeclarationsStatementsCSharpComments(vbCode, IC_Other.UserBaseClassMembers, classConversion, data.stackTrace, "");
                if (App.mFormClosing)
                    return;

                vbCode = PostProcessing.StringAndCharacterReplace(vbCode, false, false, null, classConversion, data.stackTrace);
                if (App.mFormClosing)
                    return;

                // Leading newlines and trailing whitespace are trimmed so the result starts at its
                // first line of code.
                data.SetCSharpConversions(PostProcessing.AddImportStatements(vbCode, data.stackTrace, data.importAndQuotedVBRequested).TrimStart('\n', '\r').TrimEnd());
            }
        }

        public static string SampleClassTest(string Source, bool commentedCSharpRequested, string stackTrace)
        {
            App.mConvertingSampleVariety = true;
            SourceAnalysis.SourceCodeIsVariety(Source);
            ConversionState.Current.ImportsTypes.Clear();
            try
            {
                Data_ data = new Data_(Source, commentedCSharpRequested, stackTrace);
                // When auto-running, the handler runs synchronously with a null sender, so nothing
                // runs in the background.
                if (MainForm.AutoRunning)
                    SampleClassTestBackgoundWorker_DoWork(null, new DoWorkEventArgs(data));
                else
                {
                    // The worker is static and shared, and RunWorkerAsync throws
                    // InvalidOperationException if it is still busy. The DoEvents loop keeps the
                    // UI responsive while this method blocks until the handler returns.
                    Worker.RunWorkerAsync(data);
                    while (Worker.IsBusy)
                        Application.DoEvents();
                }

                return data.CSharpConversions;
            }
            finally
            {
                // The finally block resets the sample-conversion flag however the try block ends.
                App.mConvertingSampleVariety = false;
            }
        }

        /// <summary>
        /// Holds the inputs going into the handler and the result coming out. The result can only
        /// be written through SetCSharpConversions.
        /// </summary>
        private class Data_
        {
            public string Source { get; private set; }
            public bool importAndQuotedVBRequested { get; private set; }
            public string stackTrace { get; private set; }
            public string CSharpConversions { get; private set; } = "";
            public Data_(string Source, bool importAndQuotedVBRequested, string stackTrace)
            {
                this.Source = Source;
                this.importAndQuotedVBRequested = importAndQuotedVBRequested;
                this.stackTrace = stackTrace;
            }

            public void SetCSharpConversions(string value)
            {
                CSharpConversions = value;
            }
        }
    }
}
