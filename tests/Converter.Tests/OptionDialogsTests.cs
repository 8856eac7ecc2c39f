/*
 * Opens each options dialog in code, checks its first value, changes it and clicks OK, then
 * converts something to see the change take effect. Options that the command-line program must
 * honour are checked through CommandLineTests.RunProgram; the rest convert a snippet in a window
 * from Ui.NewWindow. Each test puts its option back in a finally block, since the value is stored
 * and later tests read it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Each options dialog shows the stored value, saves a change through its OK button, and the next
/// conversion follows it.
/// </summary>
public class OptionDialogsTests
{
    /// <summary>Clicks a dialog's button as the user does, with the dialog on screen.</summary>
    private static void Click(Form form, string button)
    {
        // PerformClick has no effect on a button that cannot be selected, as on a hidden form, so
        // the dialog is shown first.
        if (!form.Visible)
            form.Show();
        Ui.Find<Button>(form, button).PerformClick();
    }

    private static string NewFolder()
    {
        // A random name under the temp path gives each test a folder of its own.
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public void FileEncodingChoiceDecidesHowFilesAreReadAndWhetherABomIsWritten()
    {
        try
        {
            Ui.Run(() =>
            {
            using (FileEncodingOptionsForm dialog = new FileEncodingOptionsForm(false))
            {
                // The stored defaults are expected: the UTF-8 BOM box ticked and the first input
                // encoding selected.
                Assert.True(Ui.Find<CheckBox>(dialog, "chkIncludeUtf8Bom").Checked);
                Assert.Equal(0, Ui.Find<ComboBox>(dialog, "cboInputEncoding").SelectedIndex);
                // The second input encoding in the list is chosen and the BOM box cleared, both
                // saved when OK is clicked.
                Ui.Find<ComboBox>(dialog, "cboInputEncoding").SelectedIndex = 1;
                Ui.Find<CheckBox>(dialog, "chkIncludeUtf8Bom").Checked = false;
                Click(dialog, "cmdOK");
            }
            });
            string folder = NewFolder();
            string input = Path.Combine(folder, "input.cs"), output = Path.Combine(folder, "output.vb");
            // The source is written in code page 1252, where é is a single byte that is not valid
            // UTF-8 on its own, so the program must read it with the chosen encoding to keep it.
            File.WriteAllBytes(input, Encoding.GetEncoding(1252).GetBytes("class A\n{\n    string s = \"caf\u00e9\";\n}\n"));
            CommandLineTests.RunProgram(input, output);
            byte[] bytes = File.ReadAllBytes(output);
            // A UTF-8 BOM starts with the byte 0xEF, so any other first byte shows the BOM was
            // left out.
            Assert.NotEqual(0xEF, bytes[0]);
            // A throwing UTF8Encoding rejects invalid bytes, so this decode succeeds only if the
            // output is valid UTF-8.
            Assert.Contains("Private s As String = \"caf\u00e9\"", new UTF8Encoding(false, true).GetString(bytes));
        }
        finally
        {
            // The defaults the test found at the start are put back for later tests and runs.
            LorriVik.FileUtilities.InputFileEncodingDefault = LorriVik.FileUtilities.Utf8CodePage;
            LorriVik.FileUtilities.IncludeUtf8Bom = true;
        }
    }

    /// <summary>
    /// Runs the steps of a dialog session: each step acts on the dialog of its type when that
    /// dialog is the top one; any other dialog (a message box) is closed and its text kept.
    /// </summary>
    private sealed class Steps : IDisposable
    {
        /// <summary>
        /// Steps run in the order they were added, each paired with the one form type it may act
        /// on.
        /// </summary>
        private readonly Queue<KeyValuePair<Type, Action<Form>>> steps = new Queue<KeyValuePair<Type, Action<Form>>>();
        /// <summary>
        /// Form types left open when no step matches; any other modal form is treated as a message,
        /// read and closed.
        /// </summary>
        private readonly Type[] dialogs;
        public readonly List<string> Messages = new List<string>();

        public Steps(params Type[] dialogs)
        {
            this.dialogs = dialogs;
            // Next runs each time the message loop goes idle, including inside a modal dialog's
            // loop, until Dispose removes it.
            Application.Idle += Next;
        }

        public void Add<T>(Action<Form> step) where T : Form
        {
            steps.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), step));
        }

        private void Next(object sender, EventArgs e)
        {
            // The last modal form found in OpenForms is taken as the top one; with no modal form
            // the idle pass does nothing.
            Form top = null;
            foreach (Form form in Application.OpenForms)
                if (form.Modal)
                    top = form;
            if (top == null)
                return;
            // A step runs only when its type equals the top form's type exactly; otherwise it
            // stays queued for a later idle pass.
            if (steps.Count > 0 && steps.Peek().Key == top.GetType())
            {
                Action<Form> step = steps.Dequeue().Value;
                // The step is dequeued at once, so a later idle pass cannot run it twice, and
                // BeginInvoke runs it after the Idle handler returns, where it may open another
                // modal dialog.
                top.BeginInvoke((MethodInvoker)(() => step(top)));
            }
            else if (Array.IndexOf(dialogs, top.GetType()) < 0)
            {
                // Every non-public string field of the form is read and kept as message text.
                foreach (System.Reflection.FieldInfo field in top.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                    if (field.FieldType == typeof(string))
                        Messages.Add(field.GetValue(top) as string);
                // Closing the message lets the code that showed it carry on.
                top.Close();
            }
        }

        public void Dispose()
        {
            Application.Idle -= Next;
        }
    }

    [Fact]
    public void ProjectGroupMadeInTheDialogConvertsFromTheCommandLine()
    {
        string folder = NewFolder();
        string project = Path.Combine(folder, "Demo.csproj");
        File.WriteAllText(project, "<Project Sdk=\"Microsoft.NET.Sdk\">\n  <PropertyGroup>\n    <TargetFramework>net48</TargetFramework>\n  </PropertyGroup>\n</Project>\n");
        File.WriteAllText(Path.Combine(folder, "Shape.cs"), "namespace Demo\n{\n    public class Shape\n    {\n        public int Sides { get; set; }\n    }\n}\n");
        string output = folder + "-vb";
        // A random suffix, with its dot removed, gives a group name that no earlier run has
        // stored.
        string groupName = "Group" + Path.GetRandomFileName().Replace(".", "");
        List<string> messages = null;
        Ui.Run(() =>
        {
        using (Steps steps = new Steps(typeof(frmProjectGroup), typeof(frmAddGroupProject)))
        using (frmProjectGroups groups = new frmProjectGroups())
        {
            // The three steps follow the order the dialogs open: the group dialog opens the
            // add-project dialog, then the group dialog is named and confirmed.
            steps.Add<frmProjectGroup>(dialog => Click(dialog, "cmdAddProject"));
            steps.Add<frmAddGroupProject>(dialog =>
            {
                Ui.Find<TextBox>(dialog, "txtSourceProject").Text = project;
                Ui.Find<TextBox>(dialog, "txtConvertedProjectFolder").Text = output;
                Click(dialog, "cmdOK");
            });
            steps.Add<frmProjectGroup>(dialog =>
            {
                Ui.Find<TextBox>(dialog, "txtGroup").Text = groupName;
                Click(dialog, "cmdOK");
            });
            // The queued steps run inside the modal loop this click starts, so the call returns
            // only after the dialog has closed.
            Click(groups, "cmdAddGroup");
            Assert.Contains(groupName, Ui.Find<ListBox>(groups, "lsbGroups").Items.Cast<string>());

            // A second group under the same name is refused with the dialog's message.
            steps.Add<frmProjectGroup>(dialog =>
            {
                Ui.Find<TextBox>(dialog, "txtGroup").Text = groupName;
                Click(dialog, "cmdOK");
            });
            // After the duplicate name is refused the group dialog is still the top form, so a
            // second step cancels it.
            steps.Add<frmProjectGroup>(dialog => Click(dialog, "cmdCancel"));
            Click(groups, "cmdAddGroup");
            // The message list is kept in a local so it can be checked after Ui.Run and after
            // steps is disposed.
            messages = steps.Messages;
            groups.Close();
        }
        });
        Assert.Contains("There is already a group with this name.", messages);
        // The program is given only the group name and is expected to write the project into the
        // folder set in the dialog.
        CommandLineTests.RunProgram(groupName);
        Assert.True(File.Exists(Path.Combine(output, "Demo.vbproj")));
        Assert.Contains("Public Property Sides As Integer", File.ReadAllText(Path.Combine(output, "Shape.vb")));
    }

    [Fact]
    public void AssumedAssemblyLetsASnippetKnowItsTypes()
    {
        // Until an assembly declaring Form is assumed, f.Text is not known to be a string, so the
        // expected output keeps (0); once System.Windows.Forms is added it uses Chars(0).
        const string snippet = "class A\n{\n    char First(System.Windows.Forms.Form f)\n    {\n        return f.Text[0];\n    }\n}";
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain window = Ui.NewWindow())
        {
            try
            {
                Assert.Contains("Return f.Text(0)", Ui.ConvertSnippet(window, snippet, ""));
                using (frmSnippetAssemblies dialog = new frmSnippetAssemblies())
                {
                    // System.Xml is expected among the default assemblies, and
                    // System.Windows.Forms is added as an extra one.
                    Assert.Contains("System.Xml", Ui.Find<TextBox>(dialog, "txtDefaultAssemblies").Text);
                    Ui.Find<TextBox>(dialog, "txtAdditionalAssemblies").Text = "System.Windows.Forms";
                    Click(dialog, "cmdOK");
                }
                Assert.Contains("Return f.Text.Chars(0)", Ui.ConvertSnippet(window, snippet, ""));
            }
            finally
            {
                // Clearing the stored lines drops the added assembly for later tests.
                ConverterSettings.SnippetAssemblyLines = "";
            }
        }
        });
    }

    [Fact]
    public void AssumedNamespaceLetsASnippetResolveAType()
    {
        // Match is written without a namespace, so m.Value is only known as a string, and the
        // indexer only becomes Chars(0), once System.Text.RegularExpressions is assumed.
        const string snippet = "class A\n{\n    char First(Match m)\n    {\n        return m.Value[0];\n    }\n}";
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain window = Ui.NewWindow())
        {
            try
            {
                Assert.Contains("Return m.Value(0)", Ui.ConvertSnippet(window, snippet, ""));
                using (frmSnippetNamespaces dialog = new frmSnippetNamespaces())
                {
                    CheckedListBox defaults = Ui.Find<CheckedListBox>(dialog, "DefaultNamespaces");
                    // System.Text is expected checked by default; the regular expressions
                    // namespace is typed in as an extra.
                    Assert.Contains("System.Text", defaults.CheckedItems.Cast<object>());
                    Ui.Find<TextBox>(dialog, "txtAdditionalNamespaces").Text = "System.Text.RegularExpressions";
                    Click(dialog, "cmdOK");
                }
                Assert.Contains("Return m.Value.Chars(0)", Ui.ConvertSnippet(window, snippet, ""));
            }
            finally
            {
                // Clearing SnippetOptionLines drops the added namespace for later tests.
                ConverterSettings.SnippetOptionLines = "";
            }
        }
        });
    }

    [Fact]
    public void TextAddedToTheTopOfFilesStartsAConvertedFile()
    {
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain window = Ui.NewWindow())
        {
            try
            {
                using (frmAdditionsAndOmissions dialog = new frmAdditionsAndOmissions())
                {
                    // The box starts empty; the text typed in is saved by OK and removed again in
                    // finally.
                    Assert.Equal("", Ui.Find<TextBox>(dialog, "txtAddToTopOfFiles").Text);
                    Ui.Find<TextBox>(dialog, "txtAddToTopOfFiles").Text = "' Converted for the team";
                    Click(dialog, "cmdOK");
                }
                // Unlike the other snippet conversions in this class, this one passes a file path
                // instead of an empty string.
                string vb = Ui.ConvertSnippet(window, "class A\n{\n}", Path.Combine(Path.GetTempPath(), "A.cs"));
                Assert.StartsWith("' Converted for the team", vb);
            }
            finally
            {
                TorbeLio.RemoveOptionValue("Add to top of files");
            }
        }
        });
    }

    [Fact]
    public void RecordingTheProcessWritesTheLogThatTheDialogShows()
    {
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain window = Ui.NewWindow())
        {
            try
            {
                using (frmDiagnostics dialog = new frmDiagnostics())
                {
                    // Recording starts off; ticking the box and clicking OK turns it on for the
                    // conversion that follows.
                    Assert.False(Ui.Find<CheckBox>(dialog, "chkRecordProcessByFileAndTime").Checked);
                    Ui.Find<CheckBox>(dialog, "chkRecordProcessByFileAndTime").Checked = true;
                    Click(dialog, "cmdOK");
                }
                Ui.ConvertSnippet(window, "class A\n{\n}", "");
                using (frmDiagnostics dialog = new frmDiagnostics())
                {
                    Assert.True(Ui.Find<CheckBox>(dialog, "chkRecordProcessByFileAndTime").Checked);
                    // A reopened dialog shows the box still ticked and a log of the conversion
                    // just run, expected to contain "snippet - MP".
                    Assert.Contains("snippet - MP", Ui.Find<TextBox>(dialog, "txtLastConversionProcess").Text);
                }
            }
            finally
            {
                // Recording is switched off through ConversionLog directly rather than through the
                // dialog.
                ConversionLog.RecordProcess = false;
            }
        }
        });
    }
}
