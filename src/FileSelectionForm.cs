/*
 * Shows the code files of a run as a checked folder tree and remembers which files the user
 * unchecked. The constructor turns every path into a full path, builds the tree, and checks all
 * files except the remembered exclusions. It then shows the dialog modally and, on OK, rewrites
 * the exclusions for these files. Checking a node cascades down through SetCheck, and folder
 * checks are recomputed upward by UpdateFolderChecks. The settingChecks field keeps these
 * code-made changes from re-entering the AfterCheck handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// The file picker of the project and folder runs ("Select files..."): the code files of the
/// folder in a checked tree (FileTree). The files the user unchecks are excluded from the
/// following project and folder runs (IsExcluded), until the user picks again. The dialog is shown
/// modally by its constructor, as Conversion.SelectFilesToConvert expects.
/// </summary>
internal partial class FileSelectionForm : Form
{
    /// <summary>
    /// The set is static, so it is shared by every dialog for the rest of the process. Its
    /// ignore-case comparer matches paths that differ only in letter case.
    /// </summary>
    private static readonly HashSet<string> excludedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The user unchecked this file in the picker: the runs do not convert it.</summary>
    public static bool IsExcluded(string filePath)
    {
        // When the set is empty, the Count test skips GetFullPath. Otherwise the full path lets a
        // relative path match a stored full path.
        return excludedFiles.Count > 0 && excludedFiles.Contains(Path.GetFullPath(filePath));
    }

    /// <summary>The files the user unchecked (full paths).</summary>
    public static List<string> ExcludedFiles
    {
        // Returns a copy, so callers cannot change the remembered set.
        get { return new List<string>(excludedFiles); }
    }

    private readonly List<string> files;
    private TreeView tvFiles;
    private Button btnSelectAll;
    private Button btnClearAll;
    private Button btnOK;
    private Button btnCancel;
    private Label lblInfo;
    /// <summary>
    /// True while code, not the user, is changing checks; TvFiles_AfterCheck ignores those events.
    /// </summary>
    private bool settingChecks;

    public FileSelectionForm(IWin32Window owner, List<string> listOfFiles)
    {
        files = new List<string>();
        foreach (string file in listOfFiles)
            files.Add(Path.GetFullPath(file));
        InitializeComponent();

        if (files.Count == 0)
        {
            AppUI.DisplayMessageBox("No " + App.SourceLanguageName + " code files were found.");
            // Returns before ShowDialog, so the dialog is never shown and the exclusions stay as
            // they were.
            return;
        }

        // The tree object is not kept; it only fills tvFiles. The exclusion test below compares
        // node.FullPath with full file paths, which works because PathSeparator is set to the
        // directory separator.
        new FileTree(tvFiles, CommonFolder(files), files);
        // The order matters: check everything, uncheck the remembered files, then derive each
        // folder's check from its files.
        SetChecks(tvFiles.Nodes, true);
        foreach (TreeNode node in FileNodes(tvFiles.Nodes))
        {
            if (excludedFiles.Contains(node.FullPath))
                SetCheck(node, false);
        }
        UpdateFolderChecks(tvFiles.Nodes);

        if ((owner == null ? ShowDialog() : ShowDialog(owner)) == DialogResult.OK)
        {
            // Only this dialog's files are cleared first, so exclusions made for other folders
            // survive; Cancel leaves the set untouched.
            foreach (string file in files)
                excludedFiles.Remove(file);
            foreach (TreeNode node in FileNodes(tvFiles.Nodes))
            {
                if (!node.Checked)
                    excludedFiles.Add(node.FullPath);
            }
        }
    }

    private void InitializeComponent()
    {
        Text = "Select Files to Convert";
        Font = new Font("Segoe UI", 9F);
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(520, 480);
        MinimumSize = new Size(380, 300);

        lblInfo = new Label();
        lblInfo.Location = new Point(12, 9);
        lblInfo.Size = new Size(496, 34);
        lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblInfo.Text = "Unchecked files are left out of the next project and folder conversions.";

        tvFiles = new TreeView();
        tvFiles.Location = new Point(12, 46);
        tvFiles.Size = new Size(496, 384);
        tvFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        tvFiles.CheckBoxes = true;
        tvFiles.PathSeparator = Path.DirectorySeparatorChar.ToString();
        tvFiles.AfterCheck += TvFiles_AfterCheck;

        btnSelectAll = new Button();
        btnSelectAll.Text = "Select &All";
        btnSelectAll.Size = new Size(90, 28);
        btnSelectAll.Location = new Point(12, 440);
        btnSelectAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnSelectAll.Click += (sender, e) => SetChecks(tvFiles.Nodes, true);

        btnClearAll = new Button();
        btnClearAll.Text = "&Clear All";
        btnClearAll.Size = new Size(90, 28);
        btnClearAll.Location = new Point(108, 440);
        btnClearAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnClearAll.Click += (sender, e) => SetChecks(tvFiles.Nodes, false);

        btnOK = new Button();
        btnOK.Text = "OK";
        btnOK.Size = new Size(90, 28);
        btnOK.Location = new Point(322, 440);
        btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnOK.DialogResult = DialogResult.OK;

        btnCancel = new Button();
        btnCancel.Text = "Cancel";
        btnCancel.Size = new Size(90, 28);
        btnCancel.Location = new Point(418, 440);
        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.DialogResult = DialogResult.Cancel;

        AcceptButton = btnOK;
        CancelButton = btnCancel;
        Controls.Add(lblInfo);
        Controls.Add(tvFiles);
        Controls.Add(btnSelectAll);
        Controls.Add(btnClearAll);
        Controls.Add(btnOK);
        Controls.Add(btnCancel);
    }

    /// <summary>The deepest folder that holds every file: the root of the tree.</summary>
    private static string CommonFolder(List<string> paths)
    {
        // Requires at least one path; the constructor returns before this call when the list is
        // empty.
        string common = Path.GetDirectoryName(paths[0]);
        foreach (string path in paths)
        {
            // Example: for C:\a\b\x.cs and C:\a\c\y.cs, common starts as C:\a\b. C:\a\c neither
            // equals it nor starts with C:\a\b\, so it climbs to C:\a and stops. Adding the
            // separator keeps C:\ab from counting as inside C:\a. On different drives the parent
            // becomes null, which turns into "" and ends the loop.
            while (common.Length > 0 && !(Path.GetDirectoryName(path) == common || Path.GetDirectoryName(path).StartsWith(common.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal)))
            {
                string parent = Path.GetDirectoryName(common);
                common = parent ?? "";
            }
        }
        return common.TrimEnd(Path.DirectorySeparatorChar);
    }

    /// <summary>File nodes carry an empty tag (FileTree), folder nodes a folder key.</summary>
    private static bool IsFileNode(TreeNode node)
    {
        // A null tag is not treated as a file node.
        return node.Tag != null && node.Tag.ToString().Length == 0;
    }

    private static IEnumerable<TreeNode> FileNodes(TreeNodeCollection nodes)
    {
        foreach (TreeNode node in nodes)
        {
            if (IsFileNode(node))
                yield return node;
            foreach (TreeNode child in FileNodes(node.Nodes))
                yield return child;
        }
    }

    private void SetChecks(TreeNodeCollection nodes, bool check)
    {
        foreach (TreeNode node in nodes)
            SetCheck(node, check);
    }

    /// <summary>Checks or unchecks a node and everything under it.</summary>
    private void SetCheck(TreeNode node, bool check)
    {
        // The previous flag value is restored rather than cleared, so the inner calls made while
        // recursing do not switch off suppression for the outer call.
        bool wasSetting = settingChecks;
        settingChecks = true;
        node.Checked = check;
        foreach (TreeNode child in node.Nodes)
            SetCheck(child, check);
        settingChecks = wasSetting;
    }

    /// <summary>A folder is checked while any file under it is.</summary>
    private bool UpdateFolderChecks(TreeNodeCollection nodes)
    {
        bool anyChecked = false;
        foreach (TreeNode node in nodes)
        {
            // Children are settled before their folder, so the result works upward: a folder with
            // one checked file is checked, and a folder with no checked files, or with no files at
            // all, is unchecked.
            bool isChecked = IsFileNode(node) ? node.Checked : UpdateFolderChecks(node.Nodes);
            if (!IsFileNode(node) && node.Checked != isChecked)
            {
                // Without the flag, AfterCheck would cascade the folder's new state down onto its
                // files.
                settingChecks = true;
                node.Checked = isChecked;
                settingChecks = false;
            }
            anyChecked |= isChecked;
        }
        return anyChecked;
    }

    private void TvFiles_AfterCheck(object sender, TreeViewEventArgs e)
    {
        if (settingChecks)
            return;
        // A user check on a folder first sets every node below it the same way, and then all
        // folder checks are recomputed from the files.
        SetCheck(e.Node, e.Node.Checked);
        UpdateFolderChecks(tvFiles.Nodes);
    }
}

/// <summary>The path helpers FileTree.cs names PathHelper (FileUtilities).</summary>
internal partial class FileTree
{
    private static partial class PathHelper
    {
        public static string GetDirectory(string filePath)
        {
            return FileUtilities.GetFolderPath(filePath);
        }
        public static string GetFileName(string filePath)
        {
            return FileUtilities.GetFileName(filePath);
        }
    }
}
