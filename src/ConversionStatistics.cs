using System;

/// <summary>
/// The totals of one run (a project, a solution or a folder), for the history and the command
/// line's summary. The drivers reset it at the start of a run; the project code passes
/// (_g1911._g1928) add every batch of converted files with its code lines; the conversion notes
/// (notes, warnings and to-do items) are counted by the notes table (_g857), whose totals only grow,
/// so the run's share is the difference from the totals at the reset.
/// </summary>
internal static partial class ConversionStatistics
{
    private static int fileCount;
    private static int lineCount;
    private static int startNotes;
    private static int startTicks = Environment.TickCount;

    public static void Reset()
    {
        fileCount = 0;
        lineCount = 0;
        startNotes = NoteTotal;
        startTicks = Environment.TickCount;
        ClearFilePaths();
    }

    /// <summary>Adds converted code files and the code lines the pre-pass counted in them.</summary>
    public static void AddFiles(int files, int lines)
    {
        fileCount += files;
        lineCount += lines;
    }

    /// <summary>Adds code lines counted without converting (the folder walker's count).</summary>
    public static void AddLines(int lines)
    {
        lineCount += lines;
    }

    public static int FileCount { get { return fileCount; } }
    public static int LineCount { get { return lineCount; } }

    /// <summary>Conversion notes, warnings and to-do items added since the reset.</summary>
    public static int ProblemCount { get { return NoteTotal - startNotes; } }

    public static int ElapsedSeconds { get { return (Environment.TickCount - startTicks) / 1000; } }

    /// <summary>One line for the console: what was converted, how long it took, what is left to check.</summary>
    public static string Summary
    {
        get
        {
            return "Converted " + fileCount + (fileCount == 1 ? " file" : " files") + " (" + lineCount + (lineCount == 1 ? " line" : " lines") + ") to "
                + App.TargetLanguageName + " in " + ElapsedSeconds + (ElapsedSeconds == 1 ? " second" : " seconds") + "; "
                + ProblemCount + (ProblemCount == 1 ? " conversion note" : " conversion notes") + " to review.";
        }
    }

    private static int NoteTotal { get { return _g857._g861 + _g857._g862 + _g857._g863; } }
}
