/*
 * Keeps two optional diagnostics of a conversion run, each switched on by a user setting that is
 * read again on every call. LogFile records each file stage with its elapsed time in the process
 * log, which ResetProcessLog deletes before a run. RecordLine keeps a rolling window of the latest
 * parsed lines plus where the newest came from, and WriteLastLines writes that window to its own
 * file and empties it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

internal static partial class ConversionLog
{
	/// <summary>
	/// With this cap the 101st recorded line drops the oldest one, so the written window never
	/// holds more than 100 lines.
	/// </summary>
	private const int MaxRecordedLines = 100;

	private readonly static string _lastLinesPath;
	private readonly static string _processLogPath;
	private static List<string> _recentLines = new List<string>();
	private static string _lastLocation = "";

	private const string RecordProcessSetting = "Record conversion process";
	private const string RecordLinesSetting = "Record last lines parsed";
	
	static ConversionLog()
	{
		_lastLinesPath = TorbeLio.ApplicationDataFolder + System.IO.Path.DirectorySeparatorChar + "last_lines_converted.txt";
		_processLogPath = TorbeLio.ApplicationDataFolder + System.IO.Path.DirectorySeparatorChar + "conversion_process.txt";
	}

	public static void ResetProcessLog()
	{
		if (System.IO.File.Exists(_processLogPath))
		{ //start of all conversion. Delete log file if present
			System.IO.File.Delete(_processLogPath);
		}
	}
	public static string LastLinesPath { get { return _lastLinesPath; } }
	public static string ProcessLogPath { get { return _processLogPath; } }

	public static bool RecordProcess
	{
		// Stored as lowercase text with a default of "false"; Convert.ToBoolean throws
		// FormatException if the stored value is not a boolean string.
		get { return Convert.ToBoolean(TorbeLio.GetUserValue(RecordProcessSetting, "false")); }
		set { TorbeLio.SetUserValue(RecordProcessSetting, value.ToString().ToLower()); }
	}
	public static bool RecordLastLines {
		get { return Convert.ToBoolean(TorbeLio.GetUserValue(RecordLinesSetting, "false")); }
		set { TorbeLio.SetUserValue(RecordLinesSetting, value.ToString().ToLower()); }
	}

	///<summary>
	///Records conversion process with file name, stage and elapsed time
	///</summary>
	public static void LogFile(string fileName, int elapsedMs, string stage)
	{
		if (RecordProcess)
		{
			// An empty file name is written as "snippet", giving for example "snippet - parse - 12
			// ms" followed by a line separator.
			Copyright_LorriVik_g645._g654(_processLogPath, (fileName.Length > 0 ? fileName : "snippet") + " - " + (stage) + " - " + elapsedMs + " ms" + Copyright_LorriVik_g1155.Copyright_LorriVik_g1160, System.Text.Encoding.UTF8);
		}
	}

	///<summary>
	///Records the current line and the location it came from
	///</summary>
	public static void RecordLine(string line, string stage, string fileName, bool recursive)
	{
		if (RecordLastLines)
		{
			if (fileName.Length > 0)
			{
				// Only the newest line's location is kept; each call overwrites it.
				_lastLocation = fileName + " - " + stage + (recursive ? "(recursive)" : "");
			}
			else
			{
				_lastLocation = "snippet - " + stage + (recursive ? "(recursive)" : "");
			}

			_recentLines.Add(line);
			//keep only the most recent lines
			if (_recentLines.Count > MaxRecordedLines)
			{
				_recentLines.RemoveAt(0);
			}
		}
	}
	public static void WriteLastLines()
	{
		if (RecordLastLines && _recentLines.Count > 0)
		{
			//write to file:
			string text = "";
			for (int i = 0; i < _recentLines.Count; ++i)
			{
				// Each line is preceded by a separator, so the text starts with one.
				text += Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + _recentLines[i];
			}
			text += Copyright_LorriVik_g1155.Copyright_LorriVik_g1160 + App._g16 + _lastLocation;
			Copyright_LorriVik_g645._g653(_lastLinesPath, text, System.Text.Encoding.UTF8);
			// Clearing means a later call with no new lines writes nothing and leaves the previous
			// file untouched.
			_recentLines.Clear(); //clean for next time
		}
	}
}
