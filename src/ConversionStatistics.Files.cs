using System.Collections.Generic;
using System.IO;

/// <summary>
/// The code files of the run and the files they were converted to, in the same order, for the
/// compare and remaining-messages windows. The project code passes (_g1911._g1928) add each batch
/// they wrote; the drivers' reset clears them.
/// </summary>
internal static partial class ConversionStatistics
{
    private static readonly List<string> originalFiles = new List<string>();
    private static readonly List<string> convertedFiles = new List<string>();

    public static List<string> OriginalFiles { get { return originalFiles; } }
    public static List<string> ConvertedFiles { get { return convertedFiles; } }

    /// <summary>
    /// Adds code files that were converted into targetFolder, each under its relative folder, at
    /// the path the project code passes wrote it to.
    /// </summary>
    public static void AddFilePaths(List<string> files, List<string> relativeFolders, string targetFolder)
    {
        for (int i = 0; i < files.Count; i++)
        {
            originalFiles.Add(files[i]);
            convertedFiles.Add(ProjectConverter.GetOutputFilePath(Path.GetFileName(files[i]), targetFolder, relativeFolders[i], false));
        }
    }

    private static void ClearFilePaths()
    {
        originalFiles.Clear();
        convertedFiles.Clear();
    }
}
