/*
 * Shows the reference list as a modal dialog from inside the constructor, so the caller has
 * okayToContinue as soon as the object exists. FillList makes one row per problem and keeps the
 * problem in the row's Tag. Locate, or a double-click on a row, opens a file picker for the
 * selected row. A picked file that loads is recorded three times: in the problem's ResolvedPath,
 * in the stored last path, and in the row's Location column. The list is the caller's own, not a
 * copy, so the caller sees those changes after the dialog closes.
 */
global using _g679 = AssemblyResolutionForm;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// The assembly-resolution dialog of a project run (the main version's g679). It lists the
/// references the project driver could not resolve and lets the user locate each assembly file.
/// A located file is loaded for this run and kept in the settings (TorbeLio.
/// SetLastResolvedAssemblyPath), so LastResolvedAssemblyPath finds it on the next run. Continue
/// converts with what was found; Cancel stops the project conversion (okayToContinue = false).
/// The dialog is shown modally by its constructor, as the driver expects.
/// </summary>
internal partial class AssemblyResolutionForm : Form
{
    private readonly string projectFolder;
    private readonly List<_g1077> problems;
    private ListView lvReferences;
    private Button btnLocate;
    private Button btnContinue;
    private Button btnCancel;
    private Label lblInfo;

    public AssemblyResolutionForm(IWin32Window owner, string projectFolder, string projectName, List<_g1077> requiredAssemblies, ref bool okayToContinue)
    {
        this.projectFolder = projectFolder;
        problems = requiredAssemblies;
        InitializeComponent(projectName);
        FillList();
        DialogResult result = owner == null ? ShowDialog() : ShowDialog(owner);
        // Only a Cancel result stops the conversion: Continue returns OK, while Esc or closing the
        // window both return Cancel.
        okayToContinue = result != DialogResult.Cancel;
    }

    private void InitializeComponent(string projectName)
    {
        Text = "Unresolved References";
        Font = new Font("Segoe UI", 9F);
        FormBorderStyle = FormBorderStyle.Sizable;
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(640, 360);
        MinimumSize = new Size(480, 280);

        lblInfo = new Label();
        lblInfo.Location = new Point(12, 9);
        lblInfo.Size = new Size(616, 48);
        lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblInfo.Text = "The following references of " + projectName + " could not be located. Locate each assembly file, "
            + "or continue without it: code that uses types from a missing assembly is converted without their type information.";

        lvReferences = new ListView();
        lvReferences.Location = new Point(12, 60);
        lvReferences.Size = new Size(616, 250);
        lvReferences.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        lvReferences.View = View.Details;
        lvReferences.FullRowSelect = true;
        lvReferences.MultiSelect = false;
        lvReferences.HideSelection = false;
        lvReferences.Columns.Add("Reference", 200);
        lvReferences.Columns.Add("Kind", 110);
        lvReferences.Columns.Add("Location", 300);
        lvReferences.SelectedIndexChanged += (sender, e) => UpdateButtons();
        lvReferences.DoubleClick += (sender, e) => LocateSelected();

        btnLocate = new Button();
        btnLocate.Text = "&Locate...";
        btnLocate.Size = new Size(100, 28);
        btnLocate.Location = new Point(12, 320);
        btnLocate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnLocate.Click += (sender, e) => LocateSelected();

        btnContinue = new Button();
        btnContinue.Text = "C&ontinue";
        btnContinue.Size = new Size(100, 28);
        btnContinue.Location = new Point(422, 320);
        btnContinue.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnContinue.DialogResult = DialogResult.OK;

        btnCancel = new Button();
        btnCancel.Text = "Cancel";
        btnCancel.Size = new Size(100, 28);
        btnCancel.Location = new Point(528, 320);
        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.DialogResult = DialogResult.Cancel;

        AcceptButton = btnContinue;
        CancelButton = btnCancel;
        Controls.Add(lblInfo);
        Controls.Add(lvReferences);
        Controls.Add(btnLocate);
        Controls.Add(btnContinue);
        Controls.Add(btnCancel);
    }

    private void FillList()
    {
        lvReferences.Items.Clear();
        foreach (_g1077 problem in problems)
        {
            // An empty AssemblyName marks a project reference. The problem's constructor turns
            // null into "", so testing the length is enough; AssemblyName "" with ProjectName
            // "Core" shows as Project.
            string kind = problem.AssemblyName.Length == 0 ? "Project" : (problem.IsComReference ? "COM" : "Assembly");
            ListViewItem item = new ListViewItem(new string[] { problem.ReferenceName, kind, problem.ResolvedPath.Length > 0 ? problem.ResolvedPath : "(not found)" });
            item.Tag = problem;
            lvReferences.Items.Add(item);
        }
        // Selects the first row so Locate works at once; with no rows, UpdateButtons leaves Locate
        // disabled.
        if (lvReferences.Items.Count > 0)
            lvReferences.Items[0].Selected = true;
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        btnLocate.Enabled = lvReferences.SelectedItems.Count == 1;
    }

    private void LocateSelected()
    {
        if (lvReferences.SelectedItems.Count != 1)
            return;
        ListViewItem item = lvReferences.SelectedItems[0];
        _g1077 problem = (_g1077)item.Tag;

        using (OpenFileDialog dialog = new OpenFileDialog())
        {
            dialog.Title = "Locate " + problem.AssemblyFileName;
            dialog.Filter = "Assemblies (*.dll;*.exe)|*.dll;*.exe|All files (*.*)|*.*";
            // For a COM reference named Excel, the picker proposes Interop.Excel.dll.
            dialog.FileName = problem.AssemblyFileName;
            string lastPath = TorbeLio.LastResolvedAssemblyPath(projectFolder, problem.ReferenceName);
            // The remembered file's folder is used only while it still exists; otherwise the
            // project folder is used, and if that is gone too, the picker's own default.
            if (lastPath.Length > 0 && Directory.Exists(Path.GetDirectoryName(lastPath)))
                dialog.InitialDirectory = Path.GetDirectoryName(lastPath);
            else if (Directory.Exists(projectFolder))
                dialog.InitialDirectory = projectFolder;
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            bool loaded;
            _g537._g557(dialog.FileName, problem.ReferenceName, null, out loaded, problem.IsComReference);
            // A file that does not load leaves the problem, the stored path and the row unchanged.
            if (!loaded)
            {
                AppUI.DisplayMessageBox(this, "The file " + dialog.FileName + " could not be loaded as an assembly.");
                return;
            }
            problem.ResolvedPath = dialog.FileName;
            TorbeLio.SetLastResolvedAssemblyPath(projectFolder, problem.ReferenceName, dialog.FileName);
            item.SubItems[2].Text = dialog.FileName;
        }
    }
}
