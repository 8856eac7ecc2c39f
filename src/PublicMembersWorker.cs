/*
 * Runs a fixed sequence of conversion passes over source code and returns the final text. Run
 * either performs the work inline or on a shared BackgroundWorker while pumping UI messages.
 * App._g79 is set for the duration of the call. Every stage after preprocessing is followed by a
 * check of App._g84; when it is set, the work stops and an empty result is returned. Exceptions
 * from the worker are carried in WorkerArgs and rethrown on the caller.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.ExceptionServices;

static class PublicMembersWorker
{
    /// <summary>
    /// There is one shared worker, and RunWorkerAsync throws InvalidOperationException if it is
    /// started while still busy.
    /// </summary>
    private static BackgroundWorker _worker = new BackgroundWorker();
    static PublicMembersWorker()
    {
        _worker.WorkerReportsProgress = true;
        _worker.WorkerSupportsCancellation = true;
        _worker.DoWork += Worker_DoWorkCapturingError;
    }

    /// <summary>
    /// Catching here stores the exception for Run to rethrow. The inline path calls Worker_DoWork
    /// directly, so exceptions there propagate normally.
    /// </summary>
    private static void Worker_DoWorkCapturingError(object sender, DoWorkEventArgs e)
    {
        try
        {
            Worker_DoWork(sender, e);
        }
        catch (Exception ex)
        {
            ((PublicMembersWorker.WorkerArgs)e.Argument).Error = ex;
        }
    }

    private static void Worker_DoWork(object sender, DoWorkEventArgs e)
    {
        var args = e.Argument as PublicMembersWorker.WorkerArgs;
        App.Copyright_LorriVik_g1 = App._g7;

        string code = _g512._g527(args.SourceCode, out int _, true, args.Flag, args.Context,
                                   false);
        if (App._g84)
            return;
        App.Copyright_LorriVik_g1 = App._g8;

        if (code.Length > 0)
        {
            // Computed once from the preprocessed code and reused by every later pass.
            bool flag = _g579._g585(code);

            // The four passes run in this fixed order over the same code string.
            _g579._g645(code, _g578.TypesIndexersStaticsAndAssemblyBaseClassMembers, flag, args.Context, "");
            if (App._g84)
                return;

            _g579._g645(code, _g578.BaseClasses, flag, args.Context, "");
            if (App._g84)
                return;

            _g579._g645(code, _g578.Members, flag, args.Context, "");
            if (App._g84)
                return;

            _g579._g645(code, _g578.UserBaseClassMembers, flag, args.Context, "");
            if (App._g84)
                return;

            code = _g3884._g3909(code, false, false, null, flag, args.Context);
            if (App._g84)
                return;

            // Strips leading line breaks and trailing whitespace. If code was empty, Result stays
            // "".
            var result = _g3884._g3910(code, args.Context, args.Flag).TrimStart('\r', '\n').TrimEnd();
            args.SetResult(result);
        }
    }
    public static string Run(string sourceCode, bool flag, string context)
    {
        App._g79 = true;
        _g927._g944(sourceCode);
        _g3548._g3549._g147._g270();
        try
        {
            var args = new PublicMembersWorker.WorkerArgs(sourceCode, flag, context);
            if (_g3065._g3084)
                Worker_DoWork(null, new DoWorkEventArgs(args));
            else
            {
                _worker.RunWorkerAsync(args);
                // DoEvents keeps the UI responsive while the calling thread polls.
                while (_worker.IsBusy)
                {
                    Application.DoEvents();
                }
                if (args.Error != null)
                    ExceptionDispatchInfo.Capture(args.Error).Throw();
            }
            return args.Result;
        }
        finally
        {
            // Runs on success, cancellation and exceptions alike.
            App._g79 = false;
        }
    }

    /// <summary>
    /// Inputs are readonly; Error and Result are the only values the work writes back.
    /// </summary>
    private class WorkerArgs
    {
        public readonly string SourceCode;
        public readonly bool Flag;
        public readonly string Context;
        public Exception Error;
        public string Result { get; private set; } = "";
        public WorkerArgs(string sourceCode, bool flag, string context)
        {
            this.SourceCode = sourceCode;
            this.Flag = flag;
            this.Context = context;
        }
        public void SetResult(string result)
        {
            this.Result = result;
        }
    }
}
