/*
 * Configures a shared background worker that records any error when it completes, and forwards
 * source code plus an option flag to _g1879.
 */
using System.Collections.Generic;

internal static partial class _g1872
{
	private static System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker();
	private static System.Exception WorkerError;

	/// <summary>
	/// Pairs .NET string method names with Visual Basic function names, such as TrimStart with
	/// LTrim.
	/// </summary>
	private readonly static Dictionary<string, string> stringMethodMap = new Dictionary<string, string>{{"Trim", "Trim"}, {"TrimStart", "LTrim"}, {"TrimEnd", "RTrim"}, {"ToUpper", "UCase"}, {"ToLower", "LCase"}, {"ToString", "CStr"}};

	static _g1872()
	{
		Worker.WorkerReportsProgress = true;
		Worker.WorkerSupportsCancellation = true;
		Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(Worker_DoWork);
		// Overwrites WorkerError on each completion; e.Error is null when the run threw nothing.
		Worker.RunWorkerCompleted += (sender, e) => WorkerError = e.Error;
	}

	public static string _g1878(string sourceCode, bool option)
	{return _g1879(sourceCode, true, false, null, option, "");}
}
