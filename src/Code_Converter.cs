/*
 * Converts a solution and its project-related files between Visual Basic and C#, with the
 * direction taken from the App flags. Read_Projects_In_Solution rewrites solution text line by
 * line. It swaps language names, project extensions and project type GUIDs, and fills two parallel
 * lists: the original quoted project paths and the sub-directories they move to.
 * Write_All_Converted_Files then reads each file and applies a rewrite chosen by its file-name
 * suffix. It replaces the old root directory with the new one and writes the result under the new
 * root, using the sub-directory list at the same index. Converter loads source files into a
 * dictionary keyed by output path, runs seven ordered passes over all of them, and only then
 * writes them out.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;

/// <summary>
/// Static helpers with no fields of their own; every method reads the App direction flags and
/// extensions, and several also feed Conversion_Manager.Instance, so their results depend on that
/// shared state being set first.
/// </summary>
public static class Code_Converter
{

    public static void Read_Projects_In_Solution(ref string pSolution_Text, List<string> pProject_Paths, List<string> pNew_Sub_Dirs)
    {
        StringBuilder SB = new StringBuilder();
        string[] Lines = String_Functions.Split(pSolution_Text);
        for (int I = 0; I <= Lines.GetUpperBound(0); I++)
        {
            // TrimEnd drops trailing whitespace, so rewritten lines never keep trailing spaces
            // even when nothing else changes.
            string Line = Lines[I].TrimEnd();
            // Kept unchanged so the catch block can emit the line exactly as it was read,
            // discarding any partial rewrite.
            string Original_Line = Line;

            try
            {
                // The language-name swap runs on every line, not only project lines, so a heading
                // such as one containing "Visual Basic" becomes "Visual C#" when converting to C#.
                if (App.IN_VB2CS)
                {
                    Line = Line.Replace("Visual Basic", "Visual C#");
                }
                else
                {
                    Line = Line.Replace("Visual C#", "Visual Basic");
                }

                // Only project entries are handled further; every other line passes through after
                // the name swap alone.
                if (NC.StartsWith(NC.Trim(Line), "Project(\"{"))
                {
                    string Ext = App.IN_PROJECT_EXTENSION;
                    // Searches for the extension followed by a closing quote, so a match marks the
                    // end of a quoted path rather than an extension that appears elsewhere in the
                    // line.
                    int Ext_Index = NC.IndexOf(Line, Ext + "\"");
                    // When the configured extension is absent, a second extension chosen by
                    // direction is tried before the line is given up as having no project path.
                    if (Ext_Index == -1)
                    {
                        if (App.IN_VB2CS)
                        {
                            Ext = ".vbdproj";
                        }
                        else
                        {
                            Ext = ".csdproj";
                        }

                        Ext_Index = NC.IndexOf(Line, Ext + "\"");
                    }

                    if (Ext_Index > -1)
                    {
                        // Keeps the text from the opening quote of the path up to and including
                        // the closing quote after the extension, so the first and last characters
                        // are the quotes that the next line strips.
                        int Path_Start = Line.LastIndexOf('"', Ext_Index);
                        // For a line like Project("{...}") = "App", "..\App\App.vbproj", "{...}"
                        // with Ext = ".vbproj", LastIndexOf finds the quote just before ..\ and
                        // the length reaches the quote after the extension, giving
                        // "..\App\App.vbproj" with both quotes.
                        string Project_Path = String_Functions.Nuke_Funny_Chars(Line.Substring(Path_Start, Ext_Index + Ext.Length + 1 - Path_Start));

                        // get the path in between quotes
                        string Quoted_Project_Path = Project_Path.Substring(1, Project_Path.Length - 2);


                        int Arrow_Index;

                        {
                            // The backslash form is tried first, then the forward-slash form; -1
                            // after both means the path holds neither prefix.
                            Arrow_Index = NC.Position_Of(Quoted_Project_Path, "..\\");
                            if (Arrow_Index == -1)
                            {
                                Arrow_Index = NC.Position_Of(Quoted_Project_Path, "../");
                            }
                        }

                        string New_Project_Path;

                        if (Arrow_Index > -1)
                        {
                            // With the option off, the line is written as it stands after the name
                            // swap, and nothing is added to the lists or passed through
                            // Update_Project_Ids for it.
                            if (!Options.Solution_Options.Update_Project_References)
                            {
                                // don't update the project references - leave them alone
                                SB.Append("\r\n" + Line);
                                continue;
                            }
                            // Removes the text up to and including the matched prefix; both
                            // prefixes are three characters long, so one length works for either.
                            // For "..\App\App.vbproj" with Arrow_Index 0, the result is
                            // "App\App.vbproj".
                            New_Project_Path = Quoted_Project_Path.Substring(Arrow_Index + "..\\".Length);
                        }
                        else
                        {
                            New_Project_Path = Quoted_Project_Path;
                        }

                        if (App.IN_VB2CS)
                        {
                            // The path ends with Ext because the substring above stopped right
                            // after it, so cutting Ext.Length characters removes exactly the
                            // extension; "vb" becomes "cs" inside Ext, so ".vbproj" gives
                            // ".csproj" and ".vbdproj" gives ".csdproj".
                            New_Project_Path = New_Project_Path.Substring(0, New_Project_Path.Length - Ext.Length) + Ext.Replace("vb", "cs");
                        }
                        else
                        {
                            New_Project_Path = New_Project_Path.Substring(0, New_Project_Path.Length - Ext.Length) + Ext.Replace("cs", "vb");
                        }

                        // string.Replace swaps every occurrence of the old quoted path in the
                        // line, not just the one found above.
                        Line = Line.Replace(Quoted_Project_Path, New_Project_Path);

                        string New_Sub_Dir;
                        // The sub-directory is everything before the last backslash, or before the
                        // last forward slash if there is none. "App\App.csproj" gives "App", and a
                        // bare "App.csproj" gives an empty string, meaning the project goes
                        // directly under the new root.
                        int Slash_Index = New_Project_Path.LastIndexOf('\\');
                        if (Slash_Index == -1)
                        {
                            Slash_Index = New_Project_Path.LastIndexOf('/');
                        }

                        if (Slash_Index == -1)
                        {
                            New_Sub_Dir = "";
                        }
                        else
                        {
                            New_Sub_Dir = New_Project_Path.Substring(0, Slash_Index);
                        }

                        // The list keeps the original, unconverted path, while the sub-directory
                        // comes from the rewritten one; callers rely on both lists growing
                        // together.
                        pProject_Paths.Add(Quoted_Project_Path);
                        pNew_Sub_Dirs.Add(New_Sub_Dir);

                        // The GUID swap is applied only to project lines, so type GUIDs elsewhere
                        // in the solution text are left alone.
                        Update_Project_Ids(ref Line);
                    }
                }

                // The first line gets no leading CRLF, so the joined text does not start with a
                // blank line.
                if (I == 0)
                {
                    SB.Append(Line);
                }
                else
                {
                    SB.Append("\r\n" + Line);
                }
            }
            catch
            {
                // Any exception while rewriting a line falls back to the untouched line, so one
                // bad entry does not stop the rest of the solution from being processed.
                SB.Append("\r\n" + Original_Line);
            }
        }

        // Replaces the caller's text only after every line has been processed.
        pSolution_Text = SB.ToString();
    }

    /// <summary>
    /// File_Paths and pNew_Sub_Dirs are read by the same index, so pNew_Sub_Dirs needs at least as
    /// many entries. pOld is the source root replaced in every file's text, and pNew is the output
    /// root. OUT_Project_Directory stays "" unless a .webinfo file sets it; a later .webinfo file
    /// overwrites an earlier value.
    /// </summary>
    public static void Write_All_Converted_Files(List<string> File_Paths, string pNew, string pOld, List<string> pNew_Sub_Dirs, out string OUT_Project_Directory)
    {
        OUT_Project_Directory = "";
        string File_Name = "";
        string New_Path = "";

        for (int I = 0; I <= File_Paths.Count - 1; I++)
        {
            File_Name = Path.GetFileName(File_Paths[I]);

            string Sub_Dir = pNew_Sub_Dirs[I];
            // A null or empty sub-directory places the file directly under pNew.
            if (Sub_Dir == null || Sub_Dir.Length == 0)
            {
                New_Path = pNew + Path.DirectorySeparatorChar + File_Name;
            }
            else
            {
                string New_Sub_Dir = pNew + Path.DirectorySeparatorChar + Sub_Dir;
                New_Path = New_Sub_Dir + Path.DirectorySeparatorChar + File_Name;

                // Directory.CreateDirectory also creates any missing parent folders, so nested
                // sub-directories such as "A\B" work.
                if (!Directory.Exists(New_Sub_Dir))
                {
                    Directory.CreateDirectory(New_Sub_Dir);
                }
            }

            // Runs before the read, so parse types are updated even for a file that is then
            // skipped as unreadable.
            Conversion_Manager.Instance.Update_File_Parse_Types(File_Paths[I]);

            string File_Contents = "";

            Encoding File_Encoding;

            try
            {
                File_IO.Read_File(File_Paths[I], out File_Contents, out File_Encoding);
            }
            catch
            {
                // An unreadable file is skipped silently and nothing is written for it.
                continue;
            }

            // The WEB.CONFIG test must come before the .CONFIG test, because web.config also ends
            // with .config and would otherwise get the general config rewrite instead.
            if (String_Functions.EndsWith(File_Name, -1, "WEB.CONFIG", false, true, false))
            {
                Conversion_Manager.Instance.Update_Web_Config(ref File_Contents);
            }
            else if (String_Functions.EndsWith(File_Name, -1, ".CONFIG", false, true, false))
            {
                Update_EXE_Config(ref File_Contents);
            }
            else if (String_Functions.EndsWith(File_Name, -1, ".WEBINFO", false, true, false))
            {
                // This branch may rename New_Path and sets OUT_Project_Directory from the file's
                // URL path entry.
                Update_Web_Info(ref File_Contents, out OUT_Project_Directory, ref New_Path, pOld, pNew);
            }
            else if (String_Functions.EndsWith(File_Name, -1, ".XAML", false, true, false))
            {
                // XAML is rewritten only when Convert_XAML is set; the call can change both the
                // file name and the output path.
                if (Conversion_Manager.Instance.Convert_XAML)
                {
                    Conversion_Manager.Instance.Update_XAML(ref File_Contents, ref File_Name, ref New_Path);
                }
            }
            else if (String_Functions.EndsWith(File_Name, -1, ".USER", false, true, false))
            {
                // Swaps the language tag prefixes in both directions; if neither direction flag is
                // set, the contents are left unchanged.
                if (App.IN_VB2CS)
                {
                    File_Contents = File_Contents.Replace("<VisualBasic", "<CSHARP");
                    File_Contents = File_Contents.Replace("<EVisualBasic", "<ECSHARP");
                    File_Contents = File_Contents.Replace("</VisualBasic", "</CSHARP");
                    File_Contents = File_Contents.Replace("</EVisualBasic", "</ECSHARP");
                }
                else if (App.IN_CS2VB)
                {
                    File_Contents = File_Contents.Replace("<CSHARP", "<VisualBasic");
                    File_Contents = File_Contents.Replace("<ECSHARP", "<EVisualBasic");
                    File_Contents = File_Contents.Replace("</CSHARP", "</VisualBasic");
                    File_Contents = File_Contents.Replace("</ECSHARP", "</EVisualBasic");
                }

                // Renames the output file so a per-user file that follows its project, for example
                // one ending in the project extension plus ".user", takes the new project
                // extension.
                New_Path = String_Functions.Replace_NC_Word_Bound(New_Path, App.IN_PROJECT_EXTENSION, App.OUT_PROJECT_EXTENSION, false, false, false);
                if (App.IN_VB2CS)
                {
                    New_Path = String_Functions.Replace_NC_Word_Bound(New_Path, ".vbdproj.", ".csdproj.", false, false, false);
                }
                else
                {
                    New_Path = String_Functions.Replace_NC_Word_Bound(New_Path, ".csdproj.", ".vbdproj.", false, false, false);
                }
            }
            else if (String_Functions.EndsWith(File_Name, -1, ".RESX", false, true, false))
            {
                // string.Replace is case-sensitive, so only the original and fully upper-case
                // spellings of the source extension are changed; mixed-case spellings are left as
                // they are.
                File_Contents = File_Contents.Replace(App.IN_EXTENSION, App.OUT_EXTENSION);
                File_Contents = File_Contents.Replace(App.IN_EXTENSION.ToUpper(), App.OUT_EXTENSION.ToUpper());
            }
            else if (NC.EndsWith(File_Name, ".shproj"))
            {
                Update_SHPROJ(ref File_Contents);
            }
            else if (NC.EndsWith(File_Name, ".projitems"))
            {
                Update_PROJITEMS(ref File_Contents);
            }

            // Every file, whatever its type, has the old root path replaced with the new one,
            // first in backslash form and then in forward-slash form. For example, pOld
            // "C:\src\App" is also matched as "C:/src/App".
            File_Contents = String_Functions.Replace_NC_Word_Bound(File_Contents, pOld, pNew, true, false, false);
            File_Contents = String_Functions.Replace_NC_Word_Bound(File_Contents, pOld.Replace("\\", "/"), pNew.Replace("\\", "/"), true, false, false);

            try
            {
                // this will throw if it already exists and can't be edited
                if (File.Exists(New_Path))
                {
                    // Resetting the attributes clears a read-only flag so the existing output file
                    // can be overwritten.
                    File.SetAttributes(New_Path, FileAttributes.Normal);
                }
                // Writes back with the encoding found on read; any failure here is swallowed, and
                // the loop goes on to the next file.
                File_IO.Write_File(New_Path, File_Contents, File_Encoding);
            }
            catch { }
        }
    }

    /// <summary>
    /// Swaps the shared-project targets file name; any direction other than VB to C# is treated as
    /// C# to VB.
    /// </summary>
    public static void Update_SHPROJ(ref string pText)
    {
        if (App.IN_VB2CS)
        {
            pText = pText.Replace("Microsoft.CodeSharing.VisualBasic.targets", "Microsoft.CodeSharing.CSharp.targets");
        }
        else
        {
            pText = pText.Replace("Microsoft.CodeSharing.CSharp.targets", "Microsoft.CodeSharing.VisualBasic.targets");
        }
    }

    /// <summary>
    /// Only extensions directly followed by a quote are replaced. If IN_EXTENSION were ".vb", then
    /// Include="Foo.vb" would change while a name like "Foo.vbx" would not.
    /// </summary>
    public static void Update_PROJITEMS(ref string pText)
    {
        pText = pText.Replace(App.IN_EXTENSION + "\"", App.OUT_EXTENSION + "\"");
        pText = pText.Replace(App.IN_EXTENSION.ToUpper() + "\"", App.OUT_EXTENSION.ToUpper() + "\"");
    }

    /// <summary>
    /// Converts the project extensions in the text and in New_Path, rewrites the localhost folder
    /// name from the old root to the new one, and returns the quoted URL path value in
    /// Project_Directory, or "" when no such value is found.
    /// </summary>
    public static void Update_Web_Info(ref string pText, out string Project_Directory, ref string New_Path, string pOld, string pNew)
    {
        Project_Directory = "";

        pText = pText.Replace(App.IN_PROJECT_EXTENSION, App.OUT_PROJECT_EXTENSION);
        pText = pText.Replace(App.IN_PROJECT_EXTENSION.ToUpper(), App.OUT_PROJECT_EXTENSION);

        if (App.IN_VB2CS)
        {
            pText = pText.Replace(".vbdproj", ".csdproj");
        }
        else
        {
            pText = pText.Replace(".csdproj", ".vbdproj");
        }

        // The output file is renamed the same way as per-user files, so the file name carries the
        // new project extension.
        New_Path = String_Functions.Replace_NC_Word_Bound(New_Path, App.IN_PROJECT_EXTENSION, App.OUT_PROJECT_EXTENSION, false, false, false);
        if (App.IN_VB2CS)
        {
            New_Path = String_Functions.Replace_NC_Word_Bound(New_Path, ".vbdproj.", ".csdproj.", false, false, false);
        }
        else
        {
            New_Path = String_Functions.Replace_NC_Word_Bound(New_Path, ".csdproj.", ".vbdproj.", false, false, false);
        }

        int URLPath_Index = String_Functions.IndexOf_NC(pText, "URLPath = ", 0, false, false);
        // Only a "URLPath = " found after position 0 is handled, and both quotes must exist before
        // anything is rewritten or returned.
        if (URLPath_Index > 0)
        {
            int First_Quote_Index = pText.IndexOf('"', URLPath_Index);
            if (First_Quote_Index > -1)
            {
                int Second_Quote_Index = pText.IndexOf('"', First_Quote_Index + 1);
                if (Second_Quote_Index > -1)
                {
                    // DirectoryInfo.Name is the last folder segment, so pOld "C:\src\OldSite" and
                    // pNew "D:\out\NewSite" turn "localhost/OldSite/" into "localhost/NewSite/".
                    DirectoryInfo OLD_DIR = new DirectoryInfo(pOld);
                    DirectoryInfo NEW_DIR = new DirectoryInfo(pNew);

                    pText = pText.Replace("localhost/" + OLD_DIR.Name + "/", "localhost/" + NEW_DIR.Name + "/");

                    // Read after the localhost rewrite, using indexes taken again from the
                    // rewritten text.
                    URLPath_Index = String_Functions.IndexOf_NC(pText, "URLPath = ", 0, false, false);
                    First_Quote_Index = pText.IndexOf('"', URLPath_Index);
                    Second_Quote_Index = pText.IndexOf('"', First_Quote_Index + 1);
                    // Takes the text strictly between the two quotes, so the returned value
                    // excludes the quote characters.
                    Project_Directory = pText.Substring(First_Quote_Index + 1, Second_Quote_Index - First_Quote_Index - 1);
                }
            }
        }
    }

    /// <summary>
    /// Maps each project type GUID to its counterpart for the current direction, replacing both the
    /// given spelling and its all-lower-case form; mixed-case spellings are not matched. Going to
    /// VB, both FAE04EC0 and FAE04EC1 map to the same VB GUID, while going to C# that VB GUID maps
    /// back only to FAE04EC0. With neither flag set, the text is unchanged.
    /// </summary>
    public static void Update_Project_Ids(ref string pText)
    {
        if (App.IN_CS2VB)
        {
            //"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}" -- CSharp
            //"{F184B08F-C81C-45F6-A57F-5ABD9991F28F}" -- Visual Basic
            pText = pText.Replace("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
            // The lower-case source is replaced with the upper-case target, so a GUID written in
            // lower case comes out in upper case.
            pText = pText.Replace("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}".ToLower(), "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
            pText = pText.Replace("{FAE04EC1-301F-11D3-BF4B-00C04F79EFBC}", "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
            pText = pText.Replace("{FAE04EC1-301F-11D3-BF4B-00C04F79EFBC}".ToLower(), "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");

            // "{9A19103F-16F7-4668-BE54-9A1E7A4F7556}" -- CSharp
            // "{778DAE3C-4631-46EA-AA77-85C1314464D9}" -- Visual Basic
            pText = pText.Replace("{9A19103F-16F7-4668-BE54-9A1E7A4F7556}", "{778DAE3C-4631-46EA-AA77-85C1314464D9}");
            pText = pText.Replace("{9A19103F-16F7-4668-BE54-9A1E7A4F7556}".ToLower(), "{778DAE3C-4631-46EA-AA77-85C1314464D9}");

            // "{B69E3092-B931-443C-ABE7-7E7B65F2A37F}" -- CSharp
            // "{BB063C12-22D6-4E50-A55F-F678D783E61D}" -- Visual Basic
            pText = pText.Replace("{B69E3092-B931-443C-ABE7-7E7B65F2A37F}", "{BB063C12-22D6-4E50-A55F-F678D783E61D}");
            pText = pText.Replace("{B69E3092-B931-443C-ABE7-7E7B65F2A37F}".ToLower(), "{BB063C12-22D6-4E50-A55F-F678D783E61D}");

            // "{593B0543-81F6-4436-BA1E-4747859CAAE2}" -- CSharp
            // "{EC05E597-79D4-47f3-ADA0-324C4F7C7484}" -- Visual Basic
            pText = pText.Replace("{593B0543-81F6-4436-BA1E-4747859CAAE2}", "{EC05E597-79D4-47f3-ADA0-324C4F7C7484}");
            pText = pText.Replace("{593B0543-81F6-4436-BA1E-4747859CAAE2}".ToLower(), "{EC05E597-79D4-47f3-ADA0-324C4F7C7484}");

            // "{14822709-B5A1-4724-98CA-57A101D1B079}" -- CSharp
            // "{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}" -- Visual Basic
            pText = pText.Replace("{14822709-B5A1-4724-98CA-57A101D1B079}", "{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}");
            pText = pText.Replace("{14822709-B5A1-4724-98CA-57A101D1B079}".ToLower(), "{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}");

            // "{4D628B5B-2FBC-4AA6-8C16-197242AEB884}" -- CSharp
            // "{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}" -- Visual Basic
            pText = pText.Replace("{4D628B5B-2FBC-4AA6-8C16-197242AEB884}", "{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}");
            pText = pText.Replace("{4D628B5B-2FBC-4AA6-8C16-197242AEB884}".ToLower(), "{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}");

            // "{C089C8C0-30E0-4E22-80C0-CE093F111A43}" -- CSharp
            // "{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}" -- Visual Basic
            pText = pText.Replace("{C089C8C0-30E0-4E22-80C0-CE093F111A43}", "{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}");
            pText = pText.Replace("{C089C8C0-30E0-4E22-80C0-CE093F111A43}".ToLower(), "{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}");
        }
        else if (App.IN_VB2CS)
        {
            //"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}" -- CSharp
            //"{F184B08F-C81C-45F6-A57F-5ABD9991F28F}" -- Visual Basic
            pText = pText.Replace("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}");
            pText = pText.Replace("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}".ToLower(), "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}");

            // "{9A19103F-16F7-4668-BE54-9A1E7A4F7556}" -- CSharp
            // "{778DAE3C-4631-46EA-AA77-85C1314464D9}" -- Visual Basic
            pText = pText.Replace("{778DAE3C-4631-46EA-AA77-85C1314464D9}", "{9A19103F-16F7-4668-BE54-9A1E7A4F7556}");
            pText = pText.Replace("{778DAE3C-4631-46EA-AA77-85C1314464D9}".ToLower(), "{9A19103F-16F7-4668-BE54-9A1E7A4F7556}");

            // "{B69E3092-B931-443C-ABE7-7E7B65F2A37F}" -- CSharp
            // "{BB063C12-22D6-4E50-A55F-F678D783E61D}" -- Visual Basic
            pText = pText.Replace("{BB063C12-22D6-4E50-A55F-F678D783E61D}", "{B69E3092-B931-443C-ABE7-7E7B65F2A37F}");
            pText = pText.Replace("{BB063C12-22D6-4E50-A55F-F678D783E61D}".ToLower(), "{B69E3092-B931-443C-ABE7-7E7B65F2A37F}");

            // "{593B0543-81F6-4436-BA1E-4747859CAAE2}" -- CSharp
            // "{EC05E597-79D4-47f3-ADA0-324C4F7C7484}" -- Visual Basic
            pText = pText.Replace("{EC05E597-79D4-47f3-ADA0-324C4F7C7484}", "{593B0543-81F6-4436-BA1E-4747859CAAE2}");
            pText = pText.Replace("{EC05E597-79D4-47f3-ADA0-324C4F7C7484}".ToLower(), "{593B0543-81F6-4436-BA1E-4747859CAAE2}");

            // "{14822709-B5A1-4724-98CA-57A101D1B079}" -- CSharp
            // "{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}" -- Visual Basic
            pText = pText.Replace("{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}", "{14822709-B5A1-4724-98CA-57A101D1B079}");
            pText = pText.Replace("{D59BE175-2ED0-4C54-BE3D-CDAA9F3214C8}".ToLower(), "{14822709-B5A1-4724-98CA-57A101D1B079}");

            // "{4D628B5B-2FBC-4AA6-8C16-197242AEB884}" -- CSharp
            // "{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}" -- Visual Basic
            pText = pText.Replace("{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}", "{4D628B5B-2FBC-4AA6-8C16-197242AEB884}");
            pText = pText.Replace("{68B1623D-7FB9-47D8-8664-7ECEA3297D4F}".ToLower(), "{4D628B5B-2FBC-4AA6-8C16-197242AEB884}");

            // "{C089C8C0-30E0-4E22-80C0-CE093F111A43}" -- CSharp
            // "{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}" -- Visual Basic
            pText = pText.Replace("{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}", "{C089C8C0-30E0-4E22-80C0-CE093F111A43}");
            pText = pText.Replace("{DB03555F-0C8B-43BE-9FF9-57896B3C5E56}".ToLower(), "{C089C8C0-30E0-4E22-80C0-CE093F111A43}");
        }
    }

    /// <summary>
    /// Runs in order: normalize and swap defaultLanguage, swap the code provider name, then
    /// normalize and swap the language lists and the extension attribute. If the target provider
    /// name is already present, the method returns after the defaultLanguage step, leaving the
    /// language and extension attributes as they were.
    /// </summary>
    public static void Update_EXE_Config(ref string pText)
    {
        string From_Language;
        string To_Language;

        if (App.IN_VB2CS)
        {
            From_Language = "vb";
            To_Language = "c#";
        }
        else
        {
            From_Language = "c#";
            To_Language = "vb";
        }

        // Collapsing one space on either side of "=" lets the following swaps match a single
        // spelling. For example, defaultLanguage = "vb" becomes defaultLanguage="vb" and then
        // defaultLanguage="c#" when converting to C#.
        pText = String_Functions.Replace_NC(pText, "defaultLanguage =",
                                       "defaultLanguage=", true, false, false);
        pText = String_Functions.Replace_NC(pText, "defaultLanguage= ",
                                       "defaultLanguage=", true, false, false);
        pText = String_Functions.Replace_NC(pText, "defaultLanguage=\"" +
            From_Language + "\"", "defaultLanguage=\"" + To_Language + "\"", true, false, false);
        // Covers the unquoted value form after the quoted form has been handled.
        pText = String_Functions.Replace_NC(pText, "defaultLanguage=" +
                                          From_Language, "defaultLanguage=" + To_Language, true, false, false);

        if (App.IN_VB2CS)
        {
            // An existing C# provider ends the method here, so the language and extension rewrites
            // further down never run for this text.
            if (NC.Find_Index(pText, "CSharpCodeProvider") > -1)
            {
                // -1 is not found
                // >=0 is the position it was found in

                return;
            }

            // The qualified name goes first; the bare-name replacement then catches only the
            // occurrences left over, since the converted qualified name no longer contains the old
            // bare name.
            pText = String_Functions.Replace_NC(pText, "VisualBasic.VBCodeProvider", "CSharp.CSharpCodeProvider", true,
                                                              false, false);
            pText = String_Functions.Replace_NC(pText, "VBCodeProvider", "CSharpCodeProvider", true, false, false);
        }
        else
        {
            if (NC.Find_Index(pText, "VBCodeProvider") > -1)
            {
                // -1 is not found
                // >=0 is the position it was found in

                return;
            }


            pText = String_Functions.Replace_NC(pText, "CSharp.CSharpCodeProvider", "VisualBasic.VBCodeProvider", true,
                                                              false, false);
            pText = String_Functions.Replace_NC(pText, "CSharpCodeProvider", "VBCodeProvider", true, false, false);
        }

        // Same normalize-then-swap sequence as for defaultLanguage, applied to the language
        // attribute.
        pText = String_Functions.Replace_NC(pText, "language =", "language=", true,
                                       false, false);
        pText = String_Functions.Replace_NC(pText, "language= ", "language=", true,
                                       false, false);
        pText = String_Functions.Replace_NC(pText, "language=\"" + From_Language + "\"",
                                       "language=\"" + To_Language + "\"", true, false, false);
        pText = String_Functions.Replace_NC(pText, "language=" + From_Language,
                                       "language=" + To_Language, true, false, false);

        if (App.IN_CS2VB)
        {
            // Swaps the whole semicolon-separated language list, in quoted and unquoted forms.
            pText = String_Functions.Replace_NC(pText, "language=\"c#;cs;csharp\"", "language=\"vb;vbs;visualbasic;vbscript\"",
                                            true, false, false);
            pText = String_Functions.Replace_NC(pText, "language=c#;cs;csharp", "language=vb;vbs;visualbasic;vbscript", true,
                                            false, false);
        }
        else
        {
            pText = String_Functions.Replace_NC(pText, "language=\"vb;vbs;visualbasic;vbscript\"", "language=\"c#;cs;csharp\"",
                                            true, false, false);
            pText = String_Functions.Replace_NC(pText, "language=vb;vbs;visualbasic;vbscript", "language=c#;cs;csharp", true,
                                            false, false);
        }

        // Same pattern for the extension attribute, using the App source and output file
        // extensions.
        pText = String_Functions.Replace_NC(pText, "extension =", "extension=", true, false, false);
        pText = String_Functions.Replace_NC(pText, "extension= ", "extension=", true, false, false);
        pText = String_Functions.Replace_NC(pText, "extension=\"" + App.IN_EXTENSION + "\"",
                                       "extension=\"" + App.OUT_EXTENSION + "\"", true, false, false);
        pText = String_Functions.Replace_NC(pText, "extension=" + App.IN_EXTENSION, "extension=" + App.OUT_EXTENSION, true,
                                       false, false);
    }

    /// <summary>
    /// Returns false only when no web.config is found; otherwise it returns true even if no file
    /// yields anything. Namespaces go to the global namespace list, framework and standard
    /// assemblies go to the framework references, and resolved paths of other assemblies go into
    /// REF_LIST, which is always a new list.
    /// </summary>
    public static bool Read_Web_Config_References(string pDirectory, out List<string> REF_LIST)
    {
        REF_LIST = new List<string>();
        List<string> WConfig_Files = new List<string>();
        File_IO.Find_Files(pDirectory, "web.config", WConfig_Files);

        if (WConfig_Files.Count > 0)
        {
            // get the assemblies
            foreach (string WConfig_File in WConfig_Files)
            {
                // Checked again because a found file could be gone before it is read.
                if (System.IO.File.Exists(WConfig_File))
                {
                    string File_Contents;
                    File_IO.Read_File(WConfig_File, out File_Contents);

                    var Namespace_Index = -1;
                    // Each search starts one character past the last match, so the loop moves
                    // forward and ends when IndexOf_NC returns -1; the first search starts at 0.
                    while ((Namespace_Index =
                        String_Functions.IndexOf_NC(
                            File_Contents, "add namespace=\"", Namespace_Index + 1, false, false)
                        ) > -1)
                    {
                        // Value_Index points at the opening quote, and dropping the first and last
                        // characters of the token strips the quotes: a token "System.Web" with its
                        // quotes gives System.Web. This loop is outside the try, so an exception
                        // here leaves the method.
                        int Value_Index = Namespace_Index + "add namespace=".Length;
                        var Namespace = String_Functions.First_Token(File_Contents.Substring(Value_Index));

                        Namespace =
                            Namespace.Substring(1, Namespace.Length - 2);

                        Conversion_Manager.Instance.Add_To_Global_Namespaces(Namespace);
                    }

                    // Any exception ends the assembly scan for this file only; references already
                    // added are kept, and the next file is still read.
                    try
                    {
                        int Assembly_Index = -1;
                        while ((Assembly_Index = String_Functions.IndexOf_NC(File_Contents,
                            "add assembly=\"", Assembly_Index + 1, false, false)) > -1)
                        {
                            int Add_Index = Assembly_Index + "add assembly=".Length;
                            string Assembly = String_Functions.First_Token(File_Contents.Substring(Add_Index));
                            Assembly = Assembly.Substring(1, Assembly.Length - 2);

                            // The public key token is removed before the framework and standard
                            // checks, which take the name by ref and may change it, while the
                            // resolver below gets the full assembly string.
                            string Without_PublicKeyToken = Standard_Names.Strip_PublicKeyToken(Assembly);

                            if (Standard_Names.Is_Framework_Assembly(ref Without_PublicKeyToken) ||
                                Standard_Names.Is_Standard_Assembly(ref Without_PublicKeyToken))
                            {
                                Conversion_Manager.Instance.Add_To_Framework_References(Without_PublicKeyToken);
                            }
                            else if (Standard_Names.Is_Resolvable(Assembly))
                            {
                                string Path;
                                Path = "";
                                Reference_Manager.Instance.Resolver.Resolve(Assembly,
                                    false, ref Path, true);
                                // A path is added only when the resolver filled one in and
                                // references are not set to be skipped.
                                if (Path.Length > 0 &&
                                    !Options.Reference_Options.Skip_References)
                                {
                                    REF_LIST.Add(Path);
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            return true;
        }
        return false;
    }
}

/// <summary>
/// Holds one key with its value and encoding, all fixed at construction.
/// </summary>
internal sealed class OUT_Data
{
    private readonly string Content_Key;
    private readonly string Content_Value;
    private readonly string Content_Encoding;

    public OUT_Data(string pContent, string pValue, string pEncoding)
    {
        Content_Key = pContent;
        Content_Value = pValue;
        Content_Encoding = pEncoding;
    }

    /// <summary>
    /// Matches by string ==, which is ordinal and case-sensitive; on a miss both out values are set
    /// to "" and false is returned.
    /// </summary>
    public bool Try_Get(string pKey, out string pValue, out string Encoding)
    {
        if (Content_Key == pKey)
        {
            pValue = Content_Value;
            Encoding = Content_Encoding;
            return true;
        }
        else
        {
            pValue = "";
            Encoding = "";
            return false;
        }
    }

}

/// <summary>
/// Converts a fixed set of source files in place in memory and writes the results. The file list
/// and sub-directory list are parallel by index. Set_Progress must be called before Run, because
/// Run calls Report on the progress objects without null checks.
/// </summary>
public sealed class Converter
{
    private IProgress<string> Progress_Update_OneShot;
    private IProgress<string> Progress_Update_Message;
    private IProgress<int> Progress_Update_Bar;
    private IProgress<int> Progress_Report_Max;
    private readonly List<string> File_Paths;
    private readonly List<string> New_Sub_Dirs;
    private readonly string New_Directory;
    private readonly bool Recursive;

    /// <summary>
    /// Added to during the first pass and never reset, so running Run twice counts the same classes
    /// twice.
    /// </summary>
    public int Total_Class_Count { get; private set; }

    public Converter(bool pRecursive, List<string> pFile_Paths, string pNew, List<string> pNew_Sub_Dirs)
    {
        Recursive = pRecursive;
        File_Paths = pFile_Paths;
        New_Directory = pNew;
        New_Sub_Dirs = pNew_Sub_Dirs;
    }

    public void Set_Progress(IProgress<string> pProgress_Update_OneShot, IProgress<string> pProgress_Update_Message, IProgress<int> pProgress_Update_Bar, IProgress<int> pProgress_Report_Max)
    {
        this.Progress_Update_OneShot = pProgress_Update_OneShot;
        this.Progress_Update_Message = pProgress_Update_Message;
        this.Progress_Update_Bar = pProgress_Update_Bar;
        this.Progress_Report_Max = pProgress_Report_Max;
    }



    public int File_Count
    {
        get { return File_Paths.Count; }
    }

    /// <summary>
    /// Reads every file into the dictionary, keyed by the output path built from its file name and
    /// sub-directory. Two inputs that map to the same output path leave only the later one. A read
    /// failure is not caught, so it propagates out of Run.
    /// </summary>
    private void Load_Contents(Dictionary<string, File_Content> pLocked_Contents)
    {
        for (int I = 0; I <= File_Paths.Count - 1; I++)
        {
            string File_Text;
            Encoding Encoding;
            File_IO.Read_File(File_Paths[I], out File_Text, out Encoding);

            string OUTPUT_Path = Path.GetFileName(File_Paths[I]);

            var Val =
                Conversion_Manager.Instance.Get_Output_Path(OUTPUT_Path,
                    New_Directory, New_Sub_Dirs[I], true);

            // Source path and output path are both kept, so later passes can name the output file
            // while conversion calls still get the source path.
            pLocked_Contents[Val] = new File_Content(File_Text, Encoding, File_Paths[I], Val);

            // Parse types are updated while the ParseTypes_Monitor window opened in Run is active.
            Conversion_Manager.Instance.Update_File_Parse_Types(File_Paths[I]);
        }
    }

    /// <summary>
    /// Runs seven passes, each finishing for every file before the next begins, then writes all
    /// files. A cancel check after each file returns at once and writes nothing. A cancel during
    /// the first pass also skips ParseTypes_Monitor.End.
    /// </summary>
    public void Run()
    {
        ParseTypes_Monitor.Begin();

        Dictionary<string, File_Content> Locked_Contents = new Dictionary<string, File_Content>();
        Load_Contents(Locked_Contents);


        //"First pass"
        Progress_Update_OneShot.Report("First pass");

        // CI starts at -1, so the bar receives a 1-based count: 1 for the first file, up to the
        // file count.
        int CI = -1;
        foreach (var metadata_object_key in Locked_Contents.Keys)
        {
            CI = CI + 1;
            Progress_Update_Message.Report(Locked_Contents[metadata_object_key].Display_Name);
            Progress_Update_Bar.Report(CI + 1);

            int Expected_Class_Count = 0;
            // The first pass replaces each text with its Convert_Text result and adds the expected
            // class count to Total_Class_Count.
            Locked_Contents[metadata_object_key].Set_Text(
                File_Converter.Convert_Text
                    (Locked_Contents[metadata_object_key].Text, out Expected_Class_Count, false, false,
                     Locked_Contents[metadata_object_key].Source_Path, false));

            Total_Class_Count = Total_Class_Count + Expected_Class_Count;

            if (App.IS_CANCELLED)
            {
                return;
            }
        }

        // The parse-type window covers loading and the first pass only; the remaining passes run
        // after it is closed.
        ParseTypes_Monitor.End();

        //"Second pass"
        Progress_Update_OneShot.Report("Second pass");

        CI = -1;
        foreach (var metadata_object_key in Locked_Contents.Keys)
        {
            CI = CI + 1;
            Progress_Update_Message.Report(Locked_Contents[metadata_object_key].Display_Name);
            Progress_Update_Bar.Report(CI + 1);

            // Passes two to five call Update_File, each with a different LSTRING_FILE selection;
            // the stored text is not replaced by these passes.
            WHOLE_CONVERSIONS.Update_File(Locked_Contents[metadata_object_key].Text,
                LSTRING_FILE.TypesIndexersStaticsAndAssemblyBaseClassMembers, false,
                Path.GetFileName(Locked_Contents[metadata_object_key].Output_Path), "");


            if (App.IS_CANCELLED)
            {
                return;
            }
        }

        //"Third pass"
        Progress_Update_OneShot.Report("Third pass");

        CI = -1;
        foreach (var metadata_object_key in Locked_Contents.Keys)
        {
            CI = CI + 1;
            Progress_Update_Message.Report(Locked_Contents[metadata_object_key].Display_Name);
            Progress_Update_Bar.Report(CI + 1);

            WHOLE_CONVERSIONS.Update_File(Locked_Contents[metadata_object_key].Text,
                LSTRING_FILE.BaseClasses, false, Path.GetFileName(Locked_Contents[metadata_object_key].Output_Path), "");

            if (App.IS_CANCELLED)
            {
                return;
            }
        }

        //"Fourth pass"
        Progress_Update_OneShot.Report("Fourth pass");

        CI = -1;
        foreach (var metadata_object_key in Locked_Contents.Keys)
        {
            CI = CI + 1;
            Progress_Update_Message.Report(Locked_Contents[metadata_object_key].Display_Name);
            Progress_Update_Bar.Report(CI + 1);

            WHOLE_CONVERSIONS.Update_File(Locked_Contents[metadata_object_key].Text,
                LSTRING_FILE.Members, false, Path.GetFileName(Locked_Contents[metadata_object_key].Output_Path), "");

            if (App.IS_CANCELLED)
            {
                return;
            }
        }

        //"Fifth pass"
        Progress_Update_OneShot.Report("Fifth pass");

        CI = -1;
        foreach (var metadata_object_key in Locked_Contents.Keys)
        {
            CI = CI + 1;
            Progress_Update_Message.Report(Locked_Contents[metadata_object_key].Display_Name);
            Progress_Update_Bar.Report(CI + 1);

            WHOLE_CONVERSIONS.Update_File(Locked_Contents[metadata_object_key].Text,
                LSTRING_FILE.UserBaseClassMembers, false,
                Path.GetFileName(Locked_Contents[metadata_object_key].Output_Path), "");

            if (App.IS_CANCELLED)
            {
                return;
            }
        }

        //"Sixth pass"
        Progress_Update_OneShot.Report("Sixth pass");

        CI = -1;
        foreach (var metadata_object_key in Locked_Contents.Keys)
        {
            CI = CI + 1;
            Progress_Update_Message.Report(Locked_Contents[metadata_object_key].Display_Name);
            Progress_Update_Bar.Report(CI + 1);

            // The sixth pass stores the loop rewrite result as the file's new text.
            Locked_Contents[metadata_object_key].Set_Text(Final_Conversions.Update_Loops(
                Locked_Contents[metadata_object_key].Text, false, false, false,
                Path.GetFileName(Locked_Contents[metadata_object_key].Output_Path)));

            if (App.IS_CANCELLED)
            {
                return;
            }
        }

        //"Seventh pass"
        Progress_Update_OneShot.Report("Seventh pass");

        CI = -1;
        foreach (var metadata_object_key in Locked_Contents.Keys)
        {
            CI = CI + 1;
            Progress_Update_Message.Report(Locked_Contents[metadata_object_key].Display_Name);
            Progress_Update_Bar.Report(CI + 1);

            // The seventh pass stores the statics rewrite result, passing the original source
            // path.
            Locked_Contents[metadata_object_key].Set_Text(Final_Conversions.Update_Statics(
                Locked_Contents[metadata_object_key].Text, Locked_Contents[metadata_object_key].Source_Path,
                false));

            if (App.IS_CANCELLED)
            {
                return;
            }
        }

        // Files are written only after all seven passes, with leading CR and LF characters trimmed
        // and the encoding found on read.
        foreach (var metadata_object_key in Locked_Contents.Keys)
        {
            File_IO.Write_File(Locked_Contents[metadata_object_key].Output_Path,
                Locked_Contents[metadata_object_key].Text.TrimStart('\n', '\r'),
                Locked_Contents[metadata_object_key].File_Encoding);
        }
    }
}
