/*
 * These tests drive the Options window in-process and then check that a conversion follows what
 * was saved. Each test opens a category with OpenCategory, changes a control, and saves with
 * ClickOK; ToggleAndSave does all three for check-box settings. The test then converts text with
 * ConvertSnippet, or runs the program on temporary files, and inspects the VB output. The settings
 * are shared static state, so each test writes back in finally every value it changed. Window work
 * runs inside Ui.Run, while the command-line runs happen after it returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The Options window and its categories: each category opens in the window with the stored
/// values, its OK saves a change, and a conversion afterwards follows it.
/// </summary>
public class OptionsTests
{
    private static string ConvertSnippet(string code)
    {
        // The Dialogs object and the window are both disposed when the call returns, so nothing
        // created for one conversion outlives it.
        using (Dialogs dialogs = new Dialogs())
        using (frmMain form = Ui.NewWindow())
        {
            return Ui.ConvertSnippet(form, code, "");
        }
    }

    /// <summary>Opens the Options window on a category, as a click on its node does.</summary>
    private static OptionsForm OpenCategory(string category)
    {
        OptionsForm options = new OptionsForm();
        options.Show();
        // Single throws when no node, or more than one node, has this text, so a renamed category
        // fails here rather than later.
        options.tvwCategories.SelectedNode = options.tvwCategories.Nodes.Cast<TreeNode>().Single(n => n.Text == category);
        // DoEvents lets the selection handlers run, so CategoryForm already holds the chosen
        // category when this returns.
        Application.DoEvents();
        return options;
    }

    /// <summary>Clicks the category's OK; the window then shows the category again as stored.</summary>
    private static void ClickOK(OptionsForm options)
    {
        // After OK the window shows a fresh instance of the category, so NotSame fails if the
        // category form was not replaced.
        Form saved = options.CategoryForm;
        Ui.Find<Button>(options.CategoryForm, "cmdOK").PerformClick();
        Application.DoEvents();
        Assert.NotSame(saved, options.CategoryForm);
    }

    /// <summary>
    /// Opens a category, checks that a check box shows the stored value, turns it over and saves
    /// with the category's OK; the category shown again has the saved value.
    /// </summary>
    private static void ToggleAndSave(string category, string checkBoxName, bool stored)
    {
        using (OptionsForm options = OpenCategory(category))
        {
            CheckBox box = Ui.Find<CheckBox>(options.CategoryForm, checkBoxName);
            Assert.Equal(stored, box.Checked);
            box.Checked = !stored;
            ClickOK(options);
            // The box is looked up again because the old one belongs to the replaced category
            // form.
            Assert.Equal(!stored, Ui.Find<CheckBox>(options.CategoryForm, checkBoxName).Checked);
        }
    }

    [Fact]
    public void OptionsMenuOpensTheWindowOnTheChosenCategory()
    {
        Ui.Run(() =>
        {
        using (frmMain form = Ui.NewWindow())
        {
            form.Show();
            string[] categories = null;
            Form shown = null;
            // Clicking the Options menu item does not return until the window closes, so the
            // checks run from an Idle handler that waits for the window to appear.
            EventHandler drive = null;
            drive = (s, e) =>
            {
                OptionsForm options = Application.OpenForms.Cast().OfType<OptionsForm>().FirstOrDefault();
                if (options == null)
                    return;
                // The handler is unhooked first so it acts only once, even though Idle keeps
                // firing after the window closes.
                Application.Idle -= drive;
                categories = options.tvwCategories.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                options.tvwCategories.SelectedNode = options.tvwCategories.Nodes[1];
                shown = options.CategoryForm;
                options.Close();
            };
            Application.Idle += drive;
            form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "&Options").PerformClick();
            // The category names write a literal ampersand as "&&", so they are unescaped before
            // being compared with the node texts.
            Assert.Equal(OptionCategories.Categories.Select(c => c.Category.Replace("&&", "&")), categories);
            Assert.IsType<frmNewLineOptions>(shown);
            Assert.Equal(1, ConverterSettings.LastOptionTab);
        }
        });
    }

    [Fact]
    public void CodeFormattingIndentSizeIndentsTheCodeOfTheNextRun()
    {
        // A stored value of 6 lets the test tell the window's initial value apart from the reset
        // value of 4.
        ConverterSettings.TabSize = 6;
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string input = Path.Combine(folder, "input.cs"), output = Path.Combine(folder, "output.vb");
        // The input indents with tabs, so the expected output's spaces can only come from the
        // saved settings.
        File.WriteAllText(input, "class C\n{\n\tvoid M()\n\t{\n\t\tint i = 0;\n\t}\n}\n");
        try
        {
            Ui.Run(() =>
            {
            using (OptionsForm options = OpenCategory("Code Formatting Options"))
            {
                NumericUpDown indent = Ui.Find<NumericUpDown>(options.CategoryForm, "numTabSize");
                Assert.Equal(6, indent.Value);
                Ui.Find<RadioButton>(options.CategoryForm, "optSpaces").Checked = true;
                indent.Value = 2;
                ClickOK(options);
                Assert.Equal(2, Ui.Find<NumericUpDown>(options.CategoryForm, "numTabSize").Value);
                // OK with a renaming token that is no identifier saves nothing, and Cancel then
                // leaves the indent as stored.
                using (new Dialogs())
                {
                    Ui.Find<NumericUpDown>(options.CategoryForm, "numTabSize").Value = 3;
                    Ui.Find<TextBox>(options.CategoryForm, "txtRenamingToken").Text = "";
                    Ui.Find<Button>(options.CategoryForm, "cmdOK").PerformClick();
                    Ui.Find<Button>(options.CategoryForm, "cmdCancel").PerformClick();
                }
                // The stored setting is read here, not the control, so the failed OK and the
                // Cancel are proven to have left 2 in place.
                Assert.Equal(2, ConverterSettings.TabSize);
            }
            });
            // The program runs outside Ui.Run and sees only what the window saved.
            CommandLineTests.RunProgram(input, output);
            string vb = File.ReadAllText(output).Replace("\r", "");
            Assert.Contains("\n  Private Sub M()\n    Dim i As Integer = 0\n  End Sub", vb);
        }
        finally
        {
            // Both values are written back because the test saved an indent of 2 and chose spaces.
            ConverterSettings.TabSize = 4;
            ConverterSettings.LeadingWhiteSpaceTabs = true;
        }
    }

    [Fact]
    public void NewLineOptionBreaksLongConditions()
    {
        Ui.Run(() =>
        {
        try
        {
            // The stored value is false, so this switches breaking on.
            ToggleAndSave("New Line Options", "chkBreakControlStructures", false);
            string vb = ConvertSnippet("if (first > 0 && second > 0)\n{\n    first = second;\n}\n");
            Assert.DoesNotContain("If first > 0 AndAlso second > 0 Then", vb);
            // The whole condition is absent from any single line, but its tail is present, so the
            // line was broken before AndAlso.
            Assert.Contains("AndAlso second > 0 Then", vb);
        }
        finally
        {
            ConverterSettings.BreakLongConditions = false;
        }
        });
    }

    [Fact]
    public void CustomReplacementIsAppliedToTheVBOutput()
    {
        Ui.Run(() =>
        {
        try
        {
            using (Dialogs dialogs = new Dialogs())
            using (OptionsForm options = OpenCategory("Custom String Replacements"))
            {
                // The add dialog: OK with no find text gets its message, then a rule is entered.
                int step = 0;
                // Drive is handed each dialog; returning false leaves non-replacement forms alone,
                // and step sequences the two passes through the add dialog.
                dialogs.Drive = form =>
                {
                    if (!(form is frmAddEditCustomReplacement))
                        return false;
                    if (step == 0)
                    {
                        step = 1;
                        Ui.Find<Button>(form, "cmdOK").PerformClick();
                    }
                    else if (step == 1 && dialogs.Texts.Count > 0)
                    {
                        step = 2;
                        Ui.Find<TextBox>(form, "txtFind").Text = "Console.WriteLine";
                        Ui.Find<TextBox>(form, "txtReplacement").Text = "Debug.Print";
                        Ui.Find<Button>(form, "cmdOK").PerformClick();
                    }
                    return true;
                };
                Ui.Find<Button>(options.CategoryForm, "cmdAddCustomReplacment").PerformClick();
                Assert.Contains(dialogs.Texts, t => t.Contains("Enter the text to find"));
                ClickOK(options);
                // SubItems[2] of the first row holds the find text of the rule just added.
                Assert.Equal("Console.WriteLine", Ui.Find<ListView>(options.CategoryForm, "lsvReplacements").Items[0].SubItems[2].Text);
            }
            Assert.Contains("Debug.Print(1)", ConvertSnippet("Console.WriteLine(1);"));
            // A regex rule whose pattern does not parse is told of once, not once for each line.
            TorbeLio.StringReplacementsList.Add(new System.Collections.Generic.KeyValuePair<string, string>("(open", "x@True@True@False@False@False@False@True"));
            // Reload is called after every change to the list, here and again in finally.
            _g1137.Reload();
            using (Dialogs dialogs = new Dialogs())
            {
                // The snippet has three lines, so a message raised once per line would appear
                // three times and fail Single.
                ConvertSnippet("int a = 1;\nint b = 2;\nint c = 3;");
                Assert.Single(dialogs.Texts, t => t.Contains("(open caused an exception"));
            }
        }
        finally
        {
            TorbeLio.StringReplacementsList.Clear();
            _g1137.Reload();
        }
        });
    }

    [Fact]
    public void ProjectLevelImportsOffLeavesThemOutOfTheProject()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        // The project lists one compile item, so the converted project should list exactly
        // Shape.vb.
        File.WriteAllText(Path.Combine(folder, "Demo.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\">\n  <PropertyGroup>\n    <TargetFramework>net48</TargetFramework>\n  </PropertyGroup>\n  <ItemGroup>\n    <Compile Include=\"Shape.cs\" />\n  </ItemGroup>\n</Project>\n");
        File.WriteAllText(Path.Combine(folder, "Shape.cs"), "namespace Demo\n{\n    public class Shape\n    {\n    }\n}\n");
        try
        {
            Ui.Run(() =>
            {
            // The stored value is true, so this turns project-level imports off.
            ToggleAndSave("Project Conversion Options", "chkAddProjectLevelImports", true);
            });
            // The output goes to a sibling folder named with a "-vb" suffix, which the next line
            // reads from.
            CommandLineTests.RunProgram(Path.Combine(folder, "Demo.csproj"), folder + "-vb");
            string project = File.ReadAllText(Path.Combine(folder + "-vb", "Demo.vbproj"));
            Assert.Contains("<Compile Include=\"Shape.vb\" />", project);
            Assert.DoesNotContain("<Import Include=", project);
        }
        finally
        {
            ConversionOptions.AddProjectLevelImports = true;
        }
    }

    [Fact]
    public void MessageSwitchedOffIsNotWritten()
    {
        Ui.Run(() =>
        {
        const string message = "The following line uses invalid syntax";
        try
        {
            Assert.Contains(message, ConvertSnippet("int x = 1 +"));
            using (OptionsForm options = OpenCategory("Conversion Message Options"))
            {
                CheckedListBox list = Ui.Find<CheckedListBox>(options.CategoryForm, "MessageList");
                int index = list.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith(message));
                Assert.True(list.GetItemChecked(index));
                list.SetItemChecked(index, false);
                ClickOK(options);
                // The same index is reused on the new category form, which relies on the list
                // keeping its order.
                Assert.False(Ui.Find<CheckedListBox>(options.CategoryForm, "MessageList").GetItemChecked(index));
            }
            Assert.DoesNotContain(message, ConvertSnippet("int x = 1 +"));
        }
        finally
        {
            // The stored value is removed rather than set, which returns the message to its
            // default state.
            TorbeLio.RemoveOptionValue(ConversionMessage.GetSettingName(ConversionIssue.InvalidSyntax));
        }
        });
    }

    [Fact]
    public void StaticClassStaysAClassWhenModulesAreOff()
    {
        Ui.Run(() =>
        {
        try
        {
            // The stored value is true, so this turns the conversion of static classes to modules
            // off.
            ToggleAndSave("Miscellaneous Options", "chkConvertStaticClassesToModules", true);
            string vb = ConvertSnippet("public static class Helper\n{\n    public static int Two()\n    {\n        return 2;\n    }\n}\n");
            Assert.Contains("NotInheritable Class Helper", vb);
            Assert.DoesNotContain("Module Helper", vb);
        }
        finally
        {
            ConversionOptions.ConvertStaticClassesToModules = true;
        }
        });
    }
}
