using System.Collections.Generic;

internal static partial class ConversionEngine
{
	private static System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();

	/// <summary>
	/// Maps .NET string method names to VB built-in functions; Trim keeps its name.
	/// </summary>
	private readonly static Dictionary<string, string> stringMethodMap = new Dictionary<string, string>{{"Trim", "Trim"}, {"TrimStart", "LTrim"}, {"TrimEnd", "RTrim"}, {"ToUpper", "UCase"}, {"ToLower", "LCase"}, {"ToString", "CStr"}};

	static ConversionEngine()
	{
		// Both flags must be set before use: BackgroundWorker throws InvalidOperationException on
		// ReportProgress or CancelAsync when they are false.
		worker.WorkerReportsProgress = true;
		worker.WorkerSupportsCancellation = true;
		worker.DoWork += new System.ComponentModel.DoWorkEventHandler(_g1870);
	}

	public static string Convert(string sourceCode, bool option)
	{return _g1879(sourceCode, true, false, null, option, "");}
}
