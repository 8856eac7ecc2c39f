/*
 * Rewrites the non-code files of a converted project (config, web info, XAML, user, resource,
 * shared-project and solution files) so they match the resulting language, and registers the note
 * text used for constructs that cannot be converted. ModifyLinesForAllConvertedFiles reads each
 * file with its encoding and picks one rewrite by the file's ending. It then replaces the source
 * directory with the result directory and writes the text to a matching path under the result
 * directory. Conversion direction and extensions come from shared App settings, and each file
 * handled is recorded in ProjectFileConverter.UsedFilesAfterConversion. GeneralInconvertibleItems
 * fills a shared dictionary that maps each incompatibility type to its message and note type.
 */
using System; using System.Collections.Generic;
using System.Collections; using System.Linq; using System.Text;
using System.IO; using System.Diagnostics; using System.Windows.Forms;

/// <summary>
/// Stateless helpers that take their conversion direction from App.OriginalLanguage,
/// App.ResultingLanguage and the App extension settings rather than from parameters, so those
/// settings must be set before any call.
/// </summary>
internal static class ConversionDriver
{
    /// <summary>
    /// Processes resultingCSharpFiles in order, and takes the subdirectory at the same index from
    /// originalFileSubdirectories, so that list needs at least as many entries. One file's failure
    /// does not stop the loop. pathForResultingStoryboard ends up as the URL path from the last
    /// .WEBINFO file handled, or empty if there is none.
    /// </summary>
    public static void ModifyLinesForAllConvertedFiles(List<string> resultingCSharpFiles, string resultingSourceCodeDirectory, string sourceCodeDirectory, 
        List<string> originalFileSubdirectories, out string pathForResultingStoryboard)
    {
        // Gives the out parameter a value even when the list is empty or holds no .WEBINFO file.
        pathForResultingStoryboard = "";

        // Both values are overwritten on every pass; the XAML and USER branches may change them by
        // ref before the write.
        string resultingCSharpFile = "", resultingCSharpFilePath = "";
        for (int i = 0; i < resultingCSharpFiles.Count; i++)
        {
            // Only the file name is kept; the destination path is rebuilt under the result
            // directory below.
            resultingCSharpFile = Path.GetFileName(resultingCSharpFiles[i]);

            // If there is no subdirectory, output the file to the resulting directory; otherwise, keep the same subdirectory path.
            string subdir = originalFileSubdirectories[i];
            if (string.IsNullOrEmpty(subdir))
                resultingCSharpFilePath = resultingSourceCodeDirectory + Path.DirectorySeparatorChar + resultingCSharpFile;
            else
            {
                // With subdirectory "Forms", result directory R and file A.resx, the destination
                // becomes R, separator, Forms, separator, A.resx, using the platform's directory
                // separator.
                string resultingSubdirectory = resultingSourceCodeDirectory + Path.DirectorySeparatorChar + subdir;
                resultingCSharpFilePath = resultingSubdirectory + Path.DirectorySeparatorChar + resultingCSharpFile;

                // The subdirectory must exist before the write further down;
                // Directory.CreateDirectory also creates any missing parent directories.
                if (!Directory.Exists(resultingSubdirectory))
                    Directory.CreateDirectory(resultingSubdirectory);
            }

            // The uppercased path is recorded before the read, so a file that later fails to read
            // or write is still added.
            ProjectFileConverter.UsedFilesAfterConversion.Add(resultingCSharpFiles[i].ToUpper());

            // The out parameters below assign the text and encoding; the catch path leaves the
            // loop before the encoding is used.
            string convertedText = "";
            Encoding encoding;
            try
            {
                // Retain the original file encoding.
                FileUtilities.ReadFileTextAndEncoding(resultingCSharpFiles[i], out convertedText, out encoding);
            }
            catch
            {
                // On a read failure the user is told, and nothing is written for this file.
                AppUI.DisplayToMessageBoxOrConsole("The file " + resultingCSharpFiles[i] + " could not be accessed. You'll have to copy and modify this file manually.");
                continue;
            }

            // Only one branch runs per file. WEB.CONFIG is tested before .CONFIG because a
            // web.config name also ends in .CONFIG and would otherwise get the general config
            // rewrite.
            if (StringHelper.EndsWith(resultingCSharpFile, "WEB.CONFIG", true, false))
                ProjectFileConverter.MakeRequiredChangesToWebConfigFile(ref convertedText);
            else if (StringHelper.EndsWith(resultingCSharpFile, ".CONFIG", true, false))
                MakeRequiredChangesToConfigFile(ref convertedText);
            else if (StringHelper.EndsWith(resultingCSharpFile, ".WEBINFO", true, false))
                MakeRequiredChangesToWebInfoFile(ref convertedText, out pathForResultingStoryboard, ref resultingCSharpFilePath, sourceCodeDirectory, resultingSourceCodeDirectory);
            else if (StringHelper.EndsWith(resultingCSharpFile, ".XAML", true, false))
            {
                // When WPF conversion is off, XAML text is left alone here but still gets the
                // directory replacement below.
                if (ConversionOptions.ConvertWPFProjects)
                    ProjectFileConverter.MakeRequiredChangesToXAMLFile(ref convertedText, ref resultingCSharpFile, ref resultingCSharpFilePath);
            }
            else if (StringHelper.EndsWith(resultingCSharpFile, ".USER", true, false))
            {
                // Tags are swapped in both directions depending on the original language. If the
                // language is neither of the two, the text is unchanged.
                if (App.OriginalLanguage == ProgrammingLanguage.VisualBasicNET)
                {
                    // The E-prefixed tags need their own replacements because "<VisualBasic" is
                    // not a substring of "<EVisualBasic".
                    convertedText = convertedText.Replace("<VisualBasic", "<CSHARP");
                    convertedText = convertedText.Replace("<EVisualBasic", "<ECSHARP");
                    convertedText = convertedText.Replace("</VisualBasic", "</CSHARP");
                    convertedText = convertedText.Replace("</EVisualBasic", "</ECSHARP");
                }
                else if (App.OriginalLanguage == ProgrammingLanguage.CSharpCode)
                {
                    convertedText = convertedText.Replace("<CSHARP", "<VisualBasic");
                    convertedText = convertedText.Replace("<ECSHARP", "<EVisualBasic");
                    convertedText = convertedText.Replace("</CSHARP", "</VisualBasic");
                    convertedText = convertedText.Replace("</ECSHARP", "</EVisualBasic");
                }

                // The destination path, not the text, is renamed here, so the written user file's
                // name follows the project extension of the resulting language.
                StringHelper.ReplaceOutsideOfStringsAndRegions(ref resultingCSharpFilePath, App.OriginalProjectExtension, App.ResultingProjectExtension, false, false, false);
                // The dotted pattern only matches the name as a middle segment of the path, such
                // as a name followed by a further extension.
                if (App.OriginalLanguage == ProgrammingLanguage.VisualBasicNET)
                    StringHelper.ReplaceOutsideOfStringsAndRegions(ref resultingCSharpFilePath, ".vbdproj.", ".csdproj.", false, false, false);
                else
                    StringHelper.ReplaceOutsideOfStringsAndRegions(ref resultingCSharpFilePath, ".csdproj.", ".vbdproj.", false, false, false);
            }
            else if (StringHelper.EndsWith(resultingCSharpFile, ".RESX", true, false))
            {
                // Only exact-case and fully uppercased occurrences of the extension are replaced;
                // mixed-case forms stay as they are.
                convertedText = convertedText.Replace(App.OriginalProgrammingLanguageExtension, App.ResultingProgrammingLanguageExtension);
                convertedText = convertedText.Replace(App.OriginalProgrammingLanguageExtension.ToUpper(), App.ResultingProgrammingLanguageExtension.ToUpper());
            }
            else if (StringFunctions.EndsWith(resultingCSharpFile, ".shproj"))
                MakeRequiredChangesToSHPROJFile(ref convertedText);
            else if (StringFunctions.EndsWith(resultingCSharpFile, ".projitems"))
                MakeRequiredChangesToPROJITEMSFile(ref convertedText);

            // Runs for every file that was read, whatever its type, after the type-specific
            // rewrite. Absolute source-directory paths inside the text are pointed at the result
            // directory.
            StringHelper.ReplaceOutsideOfStringsAndRegions(ref convertedText, sourceCodeDirectory, resultingSourceCodeDirectory, true, false, false);
            // Repeats the replacement with backslashes turned into forward slashes, so a path
            // written as a/b in the text is matched as well as a\b.
            StringHelper.ReplaceOutsideOfStringsAndRegions(ref convertedText, sourceCodeDirectory.Replace("\\", "/"), resultingSourceCodeDirectory.Replace("\\", "/"), true, false, false);

            try
            {
                // Resets the attributes of an existing destination file, for example read-only, so
                // that overwriting it is not blocked.
                if (File.Exists(resultingCSharpFilePath))
                    File.SetAttributes(resultingCSharpFilePath, FileAttributes.Normal);
                // Writes with the encoding read earlier, so the output keeps the input file's
                // encoding.
                FileUtilities.WriteTextToFileWithEncoding(resultingCSharpFilePath, convertedText, encoding);
            }
            catch
            {
                // A write failure is reported and the loop moves on to the next file.
                AppUI.DisplayToMessageBoxOrConsole("The file " + resultingCSharpFiles[i] + " could not be converted. You'll have to copy and modify this file manually.");
            }
        }
    }

    // Switch the language-specific targets import of the SHPROJ file.
    public static void MakeRequiredChangesToSHPROJFile(ref string fileText)
    {
        // Any original language other than VB takes the C#-to-VB replacement below.
        if (App.OriginalLanguage == ProgrammingLanguage.VisualBasicNET)
        {
            fileText = fileText.Replace("Microsoft.CodeSharing.VisualBasic.targets", "Microsoft.CodeSharing.CSharp.targets");
            return;
        }
        fileText = fileText.Replace("Microsoft.CodeSharing.CSharp.targets", "Microsoft.CodeSharing.VisualBasic.targets");
    }

    // Convert the quoted source file extensions in the PROJITEMS file.
    public static void MakeRequiredChangesToPROJITEMSFile(ref string fileText)
    {
        // The trailing quote limits the replacement to attribute values that end in the extension,
        // so the same letters elsewhere in a name are left alone.
        fileText = fileText.Replace(App.OriginalProgrammingLanguageExtension + "\"", App.ResultingProgrammingLanguageExtension + "\"");
        // Covers fully uppercased extensions; mixed-case ones are not matched.
        fileText = fileText.Replace(App.OriginalProgrammingLanguageExtension.ToUpper() + "\"", App.ResultingProgrammingLanguageExtension.ToUpper() + "\"");
    }

    // Return the URL path of the project given in the 'URLPath' entry.
    public static void MakeRequiredChangesToWebInfoFile(ref string fileText, out string fileUrlPath, ref string fileDestinationLocalSystemPath, string sourceCodeDirectory, string resultingSourceCodeDirectory)
    {
        // Stays empty when the text has no URLPath entry or no complete quoted value after it.
        fileUrlPath = "";

        // Replace the project file extensions.
        fileText = fileText.Replace(App.OriginalProjectExtension, App.ResultingProjectExtension);
        // The uppercased original extension is also replaced, and the replacement written is the
        // resulting extension as given.
        fileText = fileText.Replace(App.OriginalProjectExtension.ToUpper(), App.ResultingProjectExtension);

        // These text replacements have no dots around the name, so every occurrence in the text
        // changes. The path replacements below need a dot on each side.
        if (App.OriginalLanguage == ProgrammingLanguage.VisualBasicNET)
            fileText = fileText.Replace(".vbdproj", ".csdproj");
        else
            fileText = fileText.Replace(".csdproj", ".vbdproj");
        
        // Apply the same changes to the destination file path.
        StringHelper.ReplaceOutsideOfStringsAndRegions(ref fileDestinationLocalSystemPath, App.OriginalProjectExtension, App.ResultingProjectExtension, false, false, false);
        if (App.OriginalLanguage == ProgrammingLanguage.VisualBasicNET)
            StringHelper.ReplaceOutsideOfStringsAndRegions(ref fileDestinationLocalSystemPath, ".vbdproj.", ".csdproj.", false, false, false);
        else
            StringHelper.ReplaceOutsideOfStringsAndRegions(ref fileDestinationLocalSystemPath, ".csdproj.", ".vbdproj.", false, false, false);

        // Get the URL path.
        int indexOfURLPath = StringHelper.Find(fileText, "URLPath = ", 0, false, false);
        // The entry must be found past the very start of the text for the URL to be read.
        if (indexOfURLPath > 0)
        {
            // The quote search starts at the entry, so the first quote after "URLPath = " opens
            // the value and the next quote closes it.
            int iQuoteOpen = StringFunctions.IndexOf(fileText, "\"", indexOfURLPath);
            if (iQuoteOpen > -1)
            {
                int iQuoteClose = StringFunctions.IndexOf(fileText, "\"", iQuoteOpen + 1);
                if (iQuoteClose > -1)
                {
                    // DirectoryInfo.Name is the last segment of each directory path and is used as
                    // the virtual directory name in the URL.
                    DirectoryInfo sourceCodeDirInfo = new DirectoryInfo(sourceCodeDirectory);
                    DirectoryInfo resultSourceCodeDirInfo = new DirectoryInfo(resultingSourceCodeDirectory);
                    // If the source directory ends in Old and the result ends in New, every
                    // "localhost/Old/" in the text becomes "localhost/New/".
                    fileText = fileText.Replace("localhost/" + sourceCodeDirInfo.Name + "/", "localhost/" + resultSourceCodeDirInfo.Name + "/");
                    // The replacement can change the text length before the entry, so the entry
                    // and both quotes are found again rather than reusing the old indices.
                    indexOfURLPath = StringHelper.Find(fileText, "URLPath = ", 0, false, false);
                    iQuoteOpen = StringFunctions.IndexOf(fileText, "\"", indexOfURLPath);
                    iQuoteClose = StringFunctions.IndexOf(fileText, "\"", iQuoteOpen + 1);
                    // The substring leaves out both quotes: with the opening quote at 10 and the
                    // closing one at 14, it starts at 11 with length 3.
                    fileUrlPath = fileText.Substring(iQuoteOpen + 1, iQuoteClose - iQuoteOpen - 1);
                }
            }
        }
    }

    // Replace the project type GUIDs in solution files.
    public static void MakeRequiredChangesToProjectSolutionFile(ref string fileText)
    {
        // "C#" -> "VB"
        if (App.OriginalLanguage == ProgrammingLanguage.CSharpCode && App.ResultingLanguage == ProgrammingLanguage.VisualBasicNET)
        {
            // Each GUID is matched in the form shown and in lowercase. The output is always the
            // form shown. No target GUID in this branch is also a source here, so the order of the
            // replacements does not change the result.
            fileText = fileText.Replace("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
            fileText = fileText.Replace("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}".ToLower(), "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
            // Two different source GUIDs map to the same target, so the reverse branch restores
            // only the first of them.
            fileText = fileText.Replace("{FAE04EC1-301F-11D3-BF4B-00C04F79EFBC}", "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
            fileText = fileText.Replace("{FAE04EC1-301F-11D3-BF4B-00C04F79EFBC}".ToLower(), "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
            fileText = fileText.Replace("{B69E3092-B931-443C-ABE7-7E7B65F2A37F}", "{BB063C12-22D6-4E50-A55F-F678D783E61D}");
            fileText = fileText.Replace("{B69E3092-B931-443C-ABE7-7E7B65F2A37F}".ToLower(), "{BB063C12-22D6-4E50-A55F-F678D783E61D}");
            fileText = fileText.Replace("{593B0543-81F6-4436-BA1E-4747859CAAE2}", "{EC05E597-79D4-47f3-ADA0-324C4F7C7484}");
            fileText = fileText.Replace("{593B0543-81F6-4436-BA1E-4747859CAAE2}".ToLower(), "{EC05E597-79D4-47f3-ADA0-324C4F7C7484}");
            fileText = fileText.Replace("{14822709-B5A1-4724-98CA-57A101D1B079}", "{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}");
            fileText = fileText.Replace("{14822709-B5A1-4724-98CA-57A101D1B079}".ToLower(), "{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}");
            fileText = fileText.Replace("{4D628B5B-2FBC-4AA6-8C16-197242AEB884}", "{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}");
            fileText = fileText.Replace("{4D628B5B-2FBC-4AA6-8C16-197242AEB884}".ToLower(), "{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}");
            // Returning here keeps the reverse branch from running on text that has just been
            // rewritten.
            return;
        }
        // "VB" -> "C#"
        if (App.OriginalLanguage == ProgrammingLanguage.VisualBasicNET
            && App.ResultingLanguage == ProgrammingLanguage.CSharpCode)
        {
            // Runs only for the VB-to-C# pair. Any other pair of languages, including the same
            // language on both sides, leaves the text unchanged.
            fileText = fileText.Replace("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}");
            fileText = fileText.Replace("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}".ToLower(), "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}");
            fileText = fileText.Replace("{BB063C12-22D6-4E50-A55F-F678D783E61D}", "{B69E3092-B931-443C-ABE7-7E7B65F2A37F}");
            fileText = fileText.Replace("{BB063C12-22D6-4E50-A55F-F678D783E61D}".ToLower(), "{B69E3092-B931-443C-ABE7-7E7B65F2A37F}");
            fileText = fileText.Replace("{EC05E597-79D4-47f3-ADA0-324C4F7C7484}", "{593B0543-81F6-4436-BA1E-4747859CAAE2}");
            fileText = fileText.Replace("{EC05E597-79D4-47f3-ADA0-324C4F7C7484}".ToLower(), "{593B0543-81F6-4436-BA1E-4747859CAAE2}");
            fileText = fileText.Replace("{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}", "{14822709-B5A1-4724-98CA-57A101D1B079}");
            fileText = fileText.Replace("{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}".ToLower(), "{14822709-B5A1-4724-98CA-57A101D1B079}");
            fileText = fileText.Replace("{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}", "{4D628B5B-2FBC-4AA6-8C16-197242AEB884}");
            fileText = fileText.Replace("{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}".ToLower(), "{4D628B5B-2FBC-4AA6-8C16-197242AEB884}");
        }
    }

    /// <summary>
    /// Rewrites the language names, the CodeDOM provider type names and the file extensions in
    /// config text. Each attribute's spacing is normalised first so that one pattern matches. If
    /// the text already names the resulting language's provider, the method returns early and
    /// leaves the language and extension attributes untouched.
    /// </summary>
    public static void MakeRequiredChangesToConfigFile(ref string fileText)
    {
        // Lowercase short names used in the language attributes; the original language picks the
        // direction.
        string originalLanguage, resultingLanguage;
        if (App.OriginalLanguage == ProgrammingLanguage.VisualBasicNET)
        {
            originalLanguage = "vb";
            resultingLanguage = "c#";
        }
        else
        {
            originalLanguage = "c#";
            resultingLanguage = "vb";
        }

        // Remove spaces around the equal sign.
        StringHelper.ReplaceAllOccurrences(ref fileText, "defaultLanguage =", "defaultLanguage=", true, false, false);
        // Together with the line above, this removes one space on each side of '=', so
        // "defaultLanguage = \"vb\"" becomes "defaultLanguage=\"vb\"" and then matches the next
        // replacement. Wider spacing is not normalised.
        StringHelper.ReplaceAllOccurrences(ref fileText, "defaultLanguage= ", "defaultLanguage=", true, false, false);

        // The quoted form is replaced first; the unquoted pattern that follows cannot match a
        // value that starts with a quote.
        StringHelper.ReplaceAllOccurrences(ref fileText, "defaultLanguage=\"" + originalLanguage + "\"", "defaultLanguage=\"" + resultingLanguage + "\"", true, false, false);
        StringHelper.ReplaceAllOccurrences(ref fileText, "defaultLanguage=" + originalLanguage, "defaultLanguage=" + resultingLanguage, true, false, false);

        // Use the CodeDOM provider of the resulting language.
        if (App.OriginalLanguage == ProgrammingLanguage.VisualBasicNET)
        {
            // Text that already names the C# provider is taken as converted, so the language and
            // extension rewrites below are skipped too.
            if (StringFunctions.IndexOf(fileText, "CSharpCodeProvider") > -1) // Already the expected format.
                return;
            // The namespace-qualified name is replaced before the bare one. Otherwise
            // "VisualBasic.VBCodeProvider" would become "VisualBasic.CSharpCodeProvider" and keep
            // the old namespace.
            StringHelper.ReplaceAllOccurrences(ref fileText, "VisualBasic.VBCodeProvider", "CSharp.CSharpCodeProvider", true, false, false);
            StringHelper.ReplaceAllOccurrences(ref fileText, "VBCodeProvider", "CSharpCodeProvider", true, false, false);
        }
        else
        {
            // Same early return for the other direction, when the VB provider is already named.
            if (StringFunctions.IndexOf(fileText, "VBCodeProvider") > -1) // Already the expected format.
                return;
            // Qualified name first, for the same reason as in the VB branch.
            StringHelper.ReplaceAllOccurrences(ref fileText, "CSharp.CSharpCodeProvider", "VisualBasic.VBCodeProvider", true, false, false);
            StringHelper.ReplaceAllOccurrences(ref fileText, "CSharpCodeProvider", "VBCodeProvider", true, false, false);
        }

        // Remove spaces around the equal sign.
        StringHelper.ReplaceAllOccurrences(ref fileText, "language =", "language=", true, false, false);
        // Collapses one space on each side of '=' so the language replacements below match.
        StringHelper.ReplaceAllOccurrences(ref fileText, "language= ", "language=", true, false, false);

        // Single-language values, quoted and then unquoted, as for defaultLanguage.
        StringHelper.ReplaceAllOccurrences(ref fileText, "language=\"" + originalLanguage + "\"", "language=\"" + resultingLanguage + "\"", true, false, false);
        StringHelper.ReplaceAllOccurrences(ref fileText, "language=" + originalLanguage, "language=" + resultingLanguage, true, false, false);

        if (App.OriginalLanguage == ProgrammingLanguage.CSharpCode)
        {
            // Swaps the whole semicolon-separated list of language aliases, in quoted and unquoted
            // form; the direction follows the original language.
            StringHelper.ReplaceAllOccurrences(ref fileText, "language=\"c#;cs;csharp\"", "language=\"vb;vbs;visualbasic;vbscript\"", true, false, false);
            StringHelper.ReplaceAllOccurrences(ref fileText, "language=c#;cs;csharp", "language=vb;vbs;visualbasic;vbscript", true, false, false);
        }
        else
        {
            StringHelper.ReplaceAllOccurrences(ref fileText, "language=\"vb;vbs;visualbasic;vbscript\"", "language=\"c#;cs;csharp\"", true, false, false);
            StringHelper.ReplaceAllOccurrences(ref fileText, "language=vb;vbs;visualbasic;vbscript", "language=c#;cs;csharp", true, false, false);
        }

        // Remove spaces around the equal sign.
        StringHelper.ReplaceAllOccurrences(ref fileText, "extension =", "extension=", true, false, false);
        // Collapses one space on each side of '=' so the extension replacements match.
        StringHelper.ReplaceAllOccurrences(ref fileText, "extension= ", "extension=", true, false, false);

        // Uses the App extension values as given, in quoted and then unquoted form.
        StringHelper.ReplaceAllOccurrences(ref fileText, "extension=\"" + App.OriginalProgrammingLanguageExtension + "\"", "extension=\"" + App.ResultingProgrammingLanguageExtension + "\"", true, false, false);
        StringHelper.ReplaceAllOccurrences(ref fileText, "extension=" + App.OriginalProgrammingLanguageExtension, "extension=" + App.ResultingProgrammingLanguageExtension, true, false, false);
    }
}

/// <summary>
/// Registers the message text and note type for incompatibilities that do not belong to the three
/// handler groups called first.
/// </summary>
internal static class GeneralInconvertibleItems
{
    /// <summary>
    /// Fills the caller's dictionary in place. Dictionary.Add throws if a key is already present,
    /// so no type added here may also be added by the three handlers, and a dictionary may only be
    /// filled once.
    /// </summary>
    public static void AddGeneralItems(Dictionary<IncompatibilityType, InconvertibleItemInformation> inconvertibleItemInformation)
    {
        HandlerForInconvertibleItemsRequiringArrays.FillDictionary(inconvertibleItemInformation);
        HandlerForInconvertibleItemsWithoutOtherSignificantKeywords.FillDictionary(inconvertibleItemInformation);
        HandlerForInconvertibleItemsWithOtherSignificantKeywords.FillDictionary(inconvertibleItemInformation);

        // Each entry pairs a message ending in a colon with a note type and a flag passed through
        // unchanged; the message is presumably followed by the affected code.
        inconvertibleItemInformation.Add(IncompatibilityType.NoEquivalentToInterfaceDefaultMethods, new InconvertibleItemInformation(
        "There is no equivalent in VB to C# default interface methods:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.NoEquivalentToInterfaceStaticMethods, new InconvertibleItemInformation(
        "There is no equivalent in VB to C# static interface methods:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.NoEquivalentToInterfacePrivateMethods, new InconvertibleItemInformation(
        "There is no equivalent in VB to C# private interface methods:", ConversionNoteType.ToDo, false));
        // App.ProductName is read when the dictionary is filled, so the product name in these
        // messages is fixed at that point.
        inconvertibleItemInformation.Add(IncompatibilityType.PossibleButUnconfirmedEventWireup, new InconvertibleItemInformation(
        "The following is a possible conversion of the following statement, but " + App.ProductName + " cannot confirm that the left side is an event or that the right side is a method:", ConversionNoteType.Note, true));
        inconvertibleItemInformation.Add(IncompatibilityType.UnderscoreDiscard, new InconvertibleItemInformation(
        "Underscore 'discards' are not converted by " + App.ProductName + ":", ConversionNoteType.ToDo, true));
        inconvertibleItemInformation.Add(IncompatibilityType.MethodHasOverloadWhichDiffersOnlyInParameterByRef, new InconvertibleItemInformation(
        "VB does not allow method overloads which differ only in parameter ByVal/ByRef:", ConversionNoteType.ToDo, true));
        inconvertibleItemInformation.Add(IncompatibilityType.EventWithNonVoidDelegateType, new InconvertibleItemInformation(
        "VB does not allow events to be declared with a delegate type that has a return type:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.ValueTypeComparedWithNull, new InconvertibleItemInformation(
        "VB does not allow comparing non-nullable value types with 'null' - they are never equal to 'null':", ConversionNoteType.Warning, true));
        inconvertibleItemInformation.Add(IncompatibilityType.InitializeComponentEventWireupsConvertedToHandles, new InconvertibleItemInformation(
        "The following InitializeComponent event wireup was converted to a 'Handles' clause:", ConversionNoteType.Note, true));
        inconvertibleItemInformation.Add(IncompatibilityType.NoEquivalentToSizeOf, new InconvertibleItemInformation(
        "There is no VB equivalent to 'sizeof':", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.VBDoesNotAllowAliasingInterfaces, new InconvertibleItemInformation(
        "VB does not allow aliasing interfaces:", ConversionNoteType.Note, false));
        inconvertibleItemInformation.Add(IncompatibilityType.ObjectInitializerHasNoEquivalentPriorToVB10, new InconvertibleItemInformation(
        "This type of object initializer has no direct VB equivalent prior to VB10:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.CannotAssignToEventsInEventDeclaration, new InconvertibleItemInformation(
        "VB does not allow assigning to events in the event declaration:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.ConstructorDeclaredOutsideOfClass, new InconvertibleItemInformation(
        "The following constructor is declared outside of its associated class:", ConversionNoteType.Warning, true));
        inconvertibleItemInformation.Add(IncompatibilityType.GenericOperators, new InconvertibleItemInformation(
        "Generic operators are not available in VB:", ConversionNoteType.ToDo, true));
        inconvertibleItemInformation.Add(IncompatibilityType.GenericIndexers, new InconvertibleItemInformation(
        "Generic indexers are not available in VB:", ConversionNoteType.ToDo, true));
        inconvertibleItemInformation.Add(IncompatibilityType.GenericProperties, new InconvertibleItemInformation(
        "Generic properties are not available in VB:", ConversionNoteType.ToDo, true));
        inconvertibleItemInformation.Add(IncompatibilityType.NoEquivalentToPreprocessorError, new InconvertibleItemInformation(
        "There is no equivalent to #error in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.NoEquivalentToPreprocessorWarning, new InconvertibleItemInformation(
        "There is no equivalent to #warning in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.NoEquivalentToPreprocessorLine, new InconvertibleItemInformation(
        "There is no equivalent to #line in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.NoEquivalentToVoidPointerType, new InconvertibleItemInformation(
        "There is no equivalent to the 'void*' type in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.NoEquivalentToArglistKeyword, new InconvertibleItemInformation(
        "There is no equivalent to the undocumented C# '__arglist' keyword in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.FixedBlock, new InconvertibleItemInformation(
        "There is no equivalent to a 'fixed' block in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.ExternAlias, new InconvertibleItemInformation(
        "There is no equivalent to 'extern alias' in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.NonSerializedAttributeOnEvents, new InconvertibleItemInformation(
        "The 'NonSerialized' attribute cannot be used on events in VB:", ConversionNoteType.Note, false));
        inconvertibleItemInformation.Add(IncompatibilityType.FixedSizeBuffers, new InconvertibleItemInformation(
        "Fixed-size buffers aren't available in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.DifferentFormatsForEmbeddedResourceNames, new InconvertibleItemInformation(
        "VB & C# use different formats for embedded resource names. You may need to adjust references to these names:", ConversionNoteType.Warning, false));
        inconvertibleItemInformation.Add(IncompatibilityType.StackAlloc, new InconvertibleItemInformation(
        "There is no equivalent to 'stackalloc' in VB:", ConversionNoteType.ToDo, false));
        // The Object-for-dynamic note and the Option Strict Off note below are separate entries
        // and are added independently.
        inconvertibleItemInformation.Add(IncompatibilityType.SubstitutedObjectForDynamic, new InconvertibleItemInformation(
        "In the following line, " + App.ProductName + " substituted 'Object' for 'dynamic' - this will work in VB with Option Strict Off:", ConversionNoteType.Note, false));
        inconvertibleItemInformation.Add(IncompatibilityType.OptionStrictOffForDynamicTyping, new InconvertibleItemInformation(
        "'Option Strict Off' is used here since dynamic typing is used:", ConversionNoteType.Note, false));
        inconvertibleItemInformation.Add(IncompatibilityType.CheckedBlock, new InconvertibleItemInformation(
        "There is no equivalent to a 'checked' block in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.UncheckedBlock, new InconvertibleItemInformation(
        "There is no equivalent to an 'unchecked' block in VB:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.BitwiseOperatorsAppliedToNullableTypes, new InconvertibleItemInformation(
        "VB does not support usage of the bitwise operators on nullable types:", ConversionNoteType.ToDo, false));
        inconvertibleItemInformation.Add(IncompatibilityType.OverloadingIncrementOperator, new InconvertibleItemInformation(
        "There is no equivalent to overloading the '++' operator in VB:", ConversionNoteType.ToDo, false));
        // The decrement entry completes the pair with the increment entry above; each operator has
        // its own incompatibility type.
        inconvertibleItemInformation.Add(IncompatibilityType.OverloadingDecrementOperator, new InconvertibleItemInformation(
        "There is no equivalent to overloading the '--' operator in VB:", ConversionNoteType.ToDo, false));
    }
}
