/*
 * Gives FileUtilities two more type names through global aliases and adds numbered members that
 * pass their arguments unchanged to one FileUtilities member each. Callers using the numbered
 * names therefore get exactly the results of the named members.
 */
global using ElvaLin_g645 = LorriVik.FileUtilities;
global using Copyright_LorriVik_g645 = LorriVik.FileUtilities;
using System.Collections.Generic;
using System.Text;

namespace LorriVik
{
    /// <summary>
    /// The main version's numbered names (g645) for the members of FileUtilities; each forwards to the
    /// member that its number stands for.
    /// </summary>
    internal static partial class FileUtilities
    {
        /// <summary>
        /// Two overloads share this name. This one also hands back the encoding that ReadFile gives
        /// out.
        /// </summary>
        public static void _g652(string path, out string contents, out Encoding encoding)
        {
            ReadFile(path, out contents, out encoding);
        }
        public static void _g652(string path, out string contents)
        {
            ReadFile(path, out contents);
        }
        public static void _g653(string path, string contents, Encoding encoding)
        {
            WriteFile(path, contents, encoding);
        }
        public static void _g654(string path, string text, Encoding encoding)
        {
            AppendToFile(path, text, encoding);
        }
        public static void ElvaLin_g655(string inputPath, string outputPath)
        {
            CopyFile(inputPath, outputPath);
        }
        public static void _g656(string sourceFolder, string destinationFolder)
        {
            CopyFolder(sourceFolder, destinationFolder);
        }
        /// <summary>
        /// The caller's list is passed through as given, so GetFilesRecursively adds to that list
        /// rather than to a new one.
        /// </summary>
        public static void _g657(string folder, string searchPattern, List<string> files)
        {
            GetFilesRecursively(folder, searchPattern, files);
        }
        /// <summary>
        /// Arguments keep their order: fromPath, then toPath.
        /// </summary>
        public static string _g661(string fromPath, string toPath)
        {
            return GetRelativePath(fromPath, toPath);
        }
        public static string _g662(string basePath, string relativePath)
        {
            return GetAbsolutePath(basePath, relativePath);
        }
    }
}
