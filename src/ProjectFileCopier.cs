/*
 * Copies project support files into a renamed project folder and rewrites their text for a switch
 * between C# and VB. CopyProjectFiles walks the source paths and builds each target path, creating
 * subfolders as needed. It reads each file together with its encoding, applies at most one
 * file-type rewrite chosen by name, replaces references to the old project folder, and writes the
 * result in the same encoding. CONFIG, WEBINFO, SHPROJ and PROJITEMS each rewrite a string passed
 * by ref, and WEBINFO also renames the target path and returns a URL. The direction comes from the
 * App flags. A file that cannot be read or written is reported to the user, and the loop moves on
 * to the next file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Windows.Forms;

internal static partial class ProjectFileCopier
{
    /// <summary>
    /// folderNames holds full source file paths, and subFolderNames is read at the same index, so
    /// it needs at least as many entries. url starts empty and only WEBINFO assigns it, so after
    /// the loop it holds the value from the last .webinfo file handled, or stays empty if there was
    /// none.
    /// </summary>
    public static void CopyProjectFiles(List<string> folderNames, string projectFolder_Renamed, string projectFolder, List<string> subFolderNames, out string url)
    {
        url = "";
        string fileName = "", newFilePath = "";
        for (int i = 0; i < folderNames.Count; i++)
        {
            // get the file name
            fileName = Path.GetFileName(folderNames[i]);
                    // An empty subfolder entry puts the file directly in projectFolder_Renamed.
                    // Otherwise, with a backslash separator, the renamed folder Out, the subfolder
                    // Props and the file a.resx give Out\Props\a.resx. The subfolder is created
                    // first so that the later write does not fail on a missing directory.
                    if (String.IsNullOrEmpty(subFolderNames[i]))
                        newFilePath = projectFolder_Renamed + Path.DirectorySeparatorChar + fileName;
                    else
                    {
                        string newSubfolder = projectFolder_Renamed + Path.DirectorySeparatorChar + subFolderNames[i];
                        newFilePath = newSubfolder + Path.DirectorySeparatorChar + fileName;

                        if (!Directory.Exists(newSubfolder))
                            Directory.CreateDirectory(newSubfolder);
                    }

            // make sure file is not read-only
            ProjectConversion.ProjectFileHelper.RemoveReadOnly(folderNames[i]);

                    // The encoding read here is passed to the write below, so the output keeps the
                    // source file's encoding.
                    string input = "";
                    Encoding fileEncoding;
                    try
                    {
                        TextFileIO.Read(folderNames[i], out input, out fileEncoding);
                    }
                    catch
                    {
                        UserMessages.ShowMessage("The file " + folderNames[i] + " could not be read. You'll have to copy this file manually.");
                        // Skips both the rewrites and the write, so no target file is created for
                        // an unreadable source.
                        continue;
                    }

                    #region File Type Specific Replacements

                    // Only the first matching branch runs. WEB.CONFIG is tested before .CONFIG, so
                    // a name matching both gets only the web.config conversion. Files matching no
                    // branch still get the folder replacement below and are copied.
                    if (StringMatching.MatchesAt(fileName, -1, "WEB.CONFIG", false, true, false))
                        ProjectConversion.ProjectFileHelper.ConvertWebConfig(ref input);
                    else if (StringMatching.MatchesAt(fileName, -1, ".CONFIG", false, true, false))
                        CONFIG(ref input);
                    else if (StringMatching.MatchesAt(fileName, -1, ".WEBINFO", false, true, false))
                        WEBINFO(ref input, out url, ref newFilePath, projectFolder, projectFolder_Renamed);
                    else if (StringMatching.MatchesAt(fileName, -1, ".XAML", false, true, false))
                    {
                        // The XAML conversion runs only when this switch is on, and it can change
                        // both fileName and newFilePath.
                        if (ProjectConversion.ProjectFileHelper.ConvertXaml)
                            ProjectConversion.ProjectFileHelper.ConvertXamlFile(ref input, ref fileName, ref newFilePath);
                    }
                    else if (StringMatching.MatchesAt(fileName, -1, ".USER", false, true, false))
                    {
                        // Tag names are swapped in whichever direction is set. If neither flag is
                        // set, the tags stay as they are. Each Replace is case-sensitive.
                        if (App.ConvertToCS)
                        {
                            input = input.Replace("<VisualBasic", "<CSHARP");
                            input = input.Replace("<EVisualBasic", "<ECSHARP");
                            input = input.Replace("</VisualBasic", "</CSHARP");
                            input = input.Replace("</EVisualBasic", "</ECSHARP");
                        }
                        else if (App.ConvertToVB)
                        {
                            input = input.Replace("<CSHARP", "<VisualBasic");
                            input = input.Replace("<ECSHARP", "<EVisualBasic");
                            input = input.Replace("</CSHARP", "</VisualBasic");
                            input = input.Replace("</ECSHARP", "</EVisualBasic");
                        }

                        // The else branch runs whenever ConvertToCS is false, so a.csdproj.user
                        // becomes a.vbdproj.user. Going to C#, a.vbdproj.user becomes
                        // a.csdproj.user. The dots on both sides limit the match to that whole
                        // segment.
                        newFilePath = StringMatching.ReplaceText(newFilePath, App.SourceProjectExtensionName, App.TargetProjectExtensionName, false, false, false);
                        if (App.ConvertToCS)
                            newFilePath = StringMatching.ReplaceText(newFilePath, ".vbdproj.", ".csdproj.", false, false, false);
                        else
                            newFilePath = StringMatching.ReplaceText(newFilePath, ".csdproj.", ".vbdproj.", false, false, false);
                    }
                    else if (StringMatching.MatchesAt(fileName, -1, ".RESX", false, true, false))
                    {
                        // string.Replace is case-sensitive, so two calls cover the spelling as
                        // given and the all-upper spelling.
                        input = input.Replace(App.SourceExtensionName, App.TargetExtensionName);
                        input = input.Replace(App.SourceExtensionName.ToUpper(), App.TargetExtensionName.ToUpper());
                    }
                    else if (StringSearch.EndsWithIgnoreCase(fileName, ".shproj"))
                        SHPROJ(ref input);
                    else if (StringSearch.EndsWithIgnoreCase(fileName, ".projitems"))
                        PROJITEMS(ref input);

                    // in some files there are references to the original project folder; this will convert these references to the new project folder
                    input = StringMatching.ReplaceText(input, projectFolder, projectFolder_Renamed, true, false, false);
                    // in *.user files these references contain forward slashes instead of back slashes -> convert these references
                    input = StringMatching.ReplaceText(input, projectFolder.Replace("\\", "/"), projectFolder_Renamed.Replace("\\", "/"), true, false, false);

                    #endregion

                    #region Write File

                    // Setting an existing target's attributes to Normal clears read-only, so the
                    // overwrite can succeed. A failed write is reported, and the loop continues
                    // with the next file.
                    try
                    {
                        if (File.Exists(newFilePath))
                            File.SetAttributes(newFilePath, FileAttributes.Normal);
                        TextFileIO.Write(newFilePath, input, fileEncoding);
                    }
                    catch
                    {
                        UserMessages.ShowMessage("The file " + folderNames[i] + " could not be written. You'll have to copy this file manually.");
                    }

                    #endregion
        }
    }

    /// <summary>
    /// Swaps the shared-project targets file name. Any run that is not converting to C# takes the
    /// else branch.
    /// </summary>
    public static void SHPROJ(ref string input)
    {
        if (App.ConvertToCS)
            input = input.Replace("Microsoft.CodeSharing.VisualBasic.targets", "Microsoft.CodeSharing.CSharp.targets");
        else
            input = input.Replace("Microsoft.CodeSharing.CSharp.targets", "Microsoft.CodeSharing.VisualBasic.targets");
    }

    /// <summary>
    /// Appending the double quote limits replacement to occurrences right before a quote, such as
    /// at the end of an attribute value, so the same text elsewhere is left alone. The second call
    /// covers the all-upper spelling.
    /// </summary>
    public static void PROJITEMS(ref string input)
    {
        input = input.Replace(App.SourceExtensionName + "\"", App.TargetExtensionName + "\"");
        input = input.Replace(App.SourceExtensionName.ToUpper() + "\"", App.TargetExtensionName.ToUpper() + "\"");
    }

    /// <summary>
    /// folderName is the original project folder and projectFolder_Renamed the new one. Only their
    /// last path segments are used, to rewrite localhost URLs.
    /// </summary>
    public static void WEBINFO(ref string input, out string url, ref string newFilePath, string folderName, string projectFolder_Renamed)
    {
        url = "";
        // Rewrites the project extension names in the text. The target path below is then renamed
        // the same way as in the .user branch of CopyProjectFiles.
        input = input.Replace(App.SourceProjectExtensionName, App.TargetProjectExtensionName);
        input = input.Replace(App.SourceProjectExtensionName.ToUpper(), App.TargetProjectExtensionName);
        if (App.ConvertToCS)
            input = input.Replace(".vbdproj", ".csdproj");
        else
            input = input.Replace(".csdproj", ".vbdproj");

        newFilePath = StringMatching.ReplaceText(newFilePath, App.SourceProjectExtensionName, App.TargetProjectExtensionName, false, false, false);
        if (App.ConvertToCS)
            newFilePath = StringMatching.ReplaceText(newFilePath, ".vbdproj.", ".csdproj.", false, false, false);
        else
            newFilePath = StringMatching.ReplaceText(newFilePath, ".csdproj.", ".vbdproj.", false, false, false);

        // The URL is the text between the first two double quotes after the marker. The value is
        // left empty unless the marker and both quotes are found.
        int startIndex = StringMatching.IndexOfText(input, "URLPath = ", 0, false, false);
        // if the 'URLPath' section was found -> replace the folder names in the 'Url' paths
        if (startIndex > 0)
        {
            // get the 'Url' path
            int urlPathIndex = input.IndexOf('"', startIndex);
            if (urlPathIndex > -1)
            {
                // The closing quote is searched from one character past the opening quote, so the
                // two indices never coincide.
                int endUrlPathIndex = input.IndexOf('"', urlPathIndex + 1);
                if (endUrlPathIndex > -1)
                {
                    // DirectoryInfo.Name gives the last path segment. If the original folder ends
                    // in Shop and the renamed one in ShopVB, every localhost/Shop/ becomes
                    // localhost/ShopVB/.
                    DirectoryInfo dirProject = new DirectoryInfo(folderName);
                    DirectoryInfo dirProductProject = new DirectoryInfo(projectFolder_Renamed);

                    // replace the the folder name of each 'Url' path
                    input = input.Replace("localhost/" + dirProject.Name + "/", "localhost/" + dirProductProject.Name + "/");
                    // The Replace above can change text lengths before the marker, so the indices
                    // are found again before the substring is taken. For example, a value reading
                    // localhost/ShopVB/default.aspx between the quotes is returned in url.
                    startIndex = StringMatching.IndexOfText(input, "URLPath = ", 0, false, false);
                    urlPathIndex = input.IndexOf('"', startIndex);
                    endUrlPathIndex = input.IndexOf('"', urlPathIndex + 1);

                    // get the 'Url' path
                    url = input.Substring(urlPathIndex + 1, endUrlPathIndex - urlPathIndex - 1);
                }
            }
        }
    }

    /// <summary>
    /// The branch is chosen by IsVBProduct and IsCSharpProduct, not by the ConvertTo flags, and
    /// nothing changes if neither is set. Each GUID is searched for as written and lower-cased, but
    /// the replacement is always written as given.
    /// </summary>
    public static void ReplaceProjectTypeGuids(ref string input)
    {
            if (App.IsVBProduct)
            {
                // Eight source GUIDs map to seven targets, because the first two both map to the
                // same replacement.
                input = input.Replace("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
                input = input.Replace("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}".ToLower(), "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
                input = input.Replace("{FAE04EC1-301F-11D3-BF4B-00C04F79EFBC}", "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
                input = input.Replace("{FAE04EC1-301F-11D3-BF4B-00C04F79EFBC}".ToLower(), "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
                input = input.Replace("{9A19103F-16F7-4668-BE54-9A1E7A4F7556}", "{778DAE3C-4631-46EA-AA77-85C1314464D9}");
                input = input.Replace("{9A19103F-16F7-4668-BE54-9A1E7A4F7556}".ToLower(), "{778DAE3C-4631-46EA-AA77-85C1314464D9}");
                input = input.Replace("{B69E3092-B931-443C-ABE7-7E7B65F2A37F}", "{BB063C12-22D6-4E50-A55F-F678D783E61D}");
                input = input.Replace("{B69E3092-B931-443C-ABE7-7E7B65F2A37F}".ToLower(), "{BB063C12-22D6-4E50-A55F-F678D783E61D}");
                input = input.Replace("{593B0543-81F6-4436-BA1E-4747859CAAE2}", "{EC05E597-79D4-47f3-ADA0-324C4F7C7484}");
                input = input.Replace("{593B0543-81F6-4436-BA1E-4747859CAAE2}".ToLower(), "{EC05E597-79D4-47f3-ADA0-324C4F7C7484}");
                input = input.Replace("{14822709-B5A1-4724-98CA-57A101D1B079}", "{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}");
                input = input.Replace("{14822709-B5A1-4724-98CA-57A101D1B079}".ToLower(), "{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}");
                input = input.Replace("{4D628B5B-2FBC-4AA6-8C16-197242AEB884}", "{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}");
                input = input.Replace("{4D628B5B-2FBC-4AA6-8C16-197242AEB884}".ToLower(), "{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}");
                input = input.Replace("{C089C8C0-30E0-4E22-80C0-CE093F111A43}", "{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}");
                input = input.Replace("{C089C8C0-30E0-4E22-80C0-CE093F111A43}".ToLower(), "{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}");
            }
            else if (App.IsCSharpProduct)
            {
                // This is the reverse of the branch above, with one pair fewer. The shared
                // replacement maps back only to the first GUID of the two that produced it.
                input = input.Replace("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}");
                input = input.Replace("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}".ToLower(), "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}");
                input = input.Replace("{778DAE3C-4631-46EA-AA77-85C1314464D9}", "{9A19103F-16F7-4668-BE54-9A1E7A4F7556}");
                input = input.Replace("{778DAE3C-4631-46EA-AA77-85C1314464D9}".ToLower(), "{9A19103F-16F7-4668-BE54-9A1E7A4F7556}");
                input = input.Replace("{BB063C12-22D6-4E50-A55F-F678D783E61D}", "{B69E3092-B931-443C-ABE7-7E7B65F2A37F}");
                input = input.Replace("{BB063C12-22D6-4E50-A55F-F678D783E61D}".ToLower(), "{B69E3092-B931-443C-ABE7-7E7B65F2A37F}");
                input = input.Replace("{EC05E597-79D4-47f3-ADA0-324C4F7C7484}", "{593B0543-81F6-4436-BA1E-4747859CAAE2}");
                input = input.Replace("{EC05E597-79D4-47f3-ADA0-324C4F7C7484}".ToLower(), "{593B0543-81F6-4436-BA1E-4747859CAAE2}");
                input = input.Replace("{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}", "{14822709-B5A1-4724-98CA-57A101D1B079}");
                input = input.Replace("{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}".ToLower(), "{14822709-B5A1-4724-98CA-57A101D1B079}");
                input = input.Replace("{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}", "{4D628B5B-2FBC-4AA6-8C16-197242AEB884}");
                input = input.Replace("{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}".ToLower(), "{4D628B5B-2FBC-4AA6-8C16-197242AEB884}");
                input = input.Replace("{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}", "{C089C8C0-30E0-4E22-80C0-CE093F111A43}");
                input = input.Replace("{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}".ToLower(), "{C089C8C0-30E0-4E22-80C0-CE093F111A43}");
            }
    }

    /// <summary>
    /// Rewrites the language and extension settings in a .config file. The defaultLanguage,
    /// language and extension attributes are each normalized the same way and then swapped, with a
    /// code provider swap in between.
    /// </summary>
    public static void CONFIG(ref string input)
    {
        // set the proper language names of the converted language
        string contentLanguageName, otherLanguageName;

        // contentLanguageName is the language expected in the source file (vb when converting to
        // C#), and otherLanguageName is the language that replaces it.
        if (App.ConvertToCS)
        {
            contentLanguageName = "vb";
            otherLanguageName = "c#";
        }
        else
        {
            contentLanguageName = "c#";
            otherLanguageName = "vb";
        }

        // Spaces around the equals sign are removed first so that the swaps below match a single
        // spelling. defaultLanguage = "vb" becomes defaultLanguage= "vb", then
        // defaultLanguage="vb", and then defaultLanguage="c#".
        input = StringMatching.ReplaceToken(input,
                                            "defaultLanguage =",
                                            "defaultLanguage=",
                                            true, false, false);
        input = StringMatching.ReplaceToken(input,
                                            "defaultLanguage= ",
                                            "defaultLanguage=",
                                            true, false, false);
        input = StringMatching.ReplaceToken(input,
                                            "defaultLanguage=\"" + contentLanguageName + "\"",
                                            "defaultLanguage=\"" + otherLanguageName + "\"",
                                            true, false, false);
        // Covers the unquoted form of the attribute value.
        input = StringMatching.ReplaceToken(input,
                                            "defaultLanguage=" + contentLanguageName,
                                            "defaultLanguage=" + otherLanguageName,
                                            true, false, false);
        if (App.ConvertToCS)
        {
            // If the target provider name already appears anywhere, the method returns here, and
            // the language and extension rewrites below are not applied.
            if (StringSearch.IndexOfIgnoreCase(input, "CSharpCodeProvider") > -1)
                return;

            // The qualified name is replaced before the bare one. In the other order,
            // VisualBasic.VBCodeProvider would first become VisualBasic.CSharpCodeProvider, and
            // the qualified pattern would no longer match.
            input = StringMatching.ReplaceToken(input, "VisualBasic.VBCodeProvider",
                                                "CSharp.CSharpCodeProvider",
                                                true, false, false);
            input = StringMatching.ReplaceToken(input, "VBCodeProvider",
                                                "CSharpCodeProvider",
                                                true, false, false);
        }
        else
        {
            if (StringSearch.IndexOfIgnoreCase(input, "VBCodeProvider") > -1)
                return;

            // Uses the same qualified-then-bare order as the branch above, in the other direction.
            input = StringMatching.ReplaceToken(input, "CSharp.CSharpCodeProvider",
                                                "VisualBasic.VBCodeProvider",
                                                true, false, false);
            input = StringMatching.ReplaceToken(input, "CSharpCodeProvider",
                                                "VBCodeProvider",
                                                true, false, false);
        }
        // The language attribute gets the same space removal and swap as defaultLanguage.
        input = StringMatching.ReplaceToken(input,
                                            "language =",
                                            "language=",
                                            true, false, false);
        input = StringMatching.ReplaceToken(input,
                                            "language= ",
                                            "language=",
                                            true, false, false);
        input = StringMatching.ReplaceToken(input,
                                            "language=\"" + contentLanguageName + "\"",
                                            "language=\"" + otherLanguageName + "\"",
                                            true, false, false);
        input = StringMatching.ReplaceToken(input,
                                            "language=" + contentLanguageName,
                                            "language=" + otherLanguageName,
                                            true, false, false);
        // Multi-name language lists are swapped as whole strings, in quoted and unquoted form. The
        // else branch covers every run that is not ConvertToVB.
        if (App.ConvertToVB)
        {
            input = StringMatching.ReplaceToken(input,
                                                "language=\"c#;cs;csharp\"",
                                                "language=\"vb;vbs;visualbasic;vbscript\"",
                                                true, false, false);
            input = StringMatching.ReplaceToken(input,
                                                "language=c#;cs;csharp",
                                                "language=vb;vbs;visualbasic;vbscript",
                                                true, false, false);
        }
        else
        {
            input = StringMatching.ReplaceToken(input,
                                                "language=\"vb;vbs;visualbasic;vbscript\"",
                                                "language=\"c#;cs;csharp\"",
                                                true, false, false);
            input = StringMatching.ReplaceToken(input,
                                                "language=vb;vbs;visualbasic;vbscript",
                                                "language=c#;cs;csharp",
                                                true, false, false);
        }
        // The extension attribute is normalized the same way, and then the source extension name
        // is swapped for the target one.
        input = StringMatching.ReplaceToken(input,
                                            "extension =",
                                            "extension=",
                                            true, false, false);
        input = StringMatching.ReplaceToken(input,
                                            "extension= ",
                                            "extension=",
                                            true, false, false);
        input = StringMatching.ReplaceToken(input,
                                            "extension=\"" + App.SourceExtensionName + "\"",
                                            "extension=\"" + App.TargetExtensionName + "\"",
                                            true, false, false);
        input = StringMatching.ReplaceToken(input,
                                            "extension=" + App.SourceExtensionName,
                                            "extension=" + App.TargetExtensionName,
                                            true, false, false);
    }
}
