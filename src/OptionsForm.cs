using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The Options window: the categories of OptionCategories in a tree on the left and, on the
/// right, the dialog of the selected category (OptionCategories.CreateForm) hosted as a child.
/// Each category dialog keeps its own OK and Cancel: OK saves its options, and after either the
/// category is shown again with the stored values. Close ends the window. The last category chosen
/// is selected again next time ("Last option tab").
/// </summary>
internal class OptionsForm : Form
{
    internal TreeView tvwCategories;
    private Panel pnlCategory;
    private Button cmdClose;
    private bool closing;

    /// <summary>The hosted dialog of the selected category (null for none).</summary>
    internal Form CategoryForm { get; private set; }

    public OptionsForm()
    {
        InitializeComponent();
        foreach (CategoryItem item in OptionCategories.Categories)
        {
            // A tree shows its text as it is, so the doubled ampersand of a control text is shown as one.
            TreeNode node = new TreeNode(item.Category.Replace("&&", "&"));
            node.Tag = item;
            tvwCategories.Nodes.Add(node);
        }
        int last = ConverterSettings.LastOptionTab;
        tvwCategories.SelectedNode = tvwCategories.Nodes[last >= 0 && last < tvwCategories.Nodes.Count ? last : 0];
    }

    private void tvwCategories_AfterSelect(object sender, TreeViewEventArgs e)
    {
        ConverterSettings.LastOptionTab = e.Node.Index;
        ShowCategory();
    }

    private void ShowCategory()
    {
        if (CategoryForm != null)
        {
            CategoryForm.FormClosed -= CategoryForm_FormClosed;
            pnlCategory.Controls.Remove(CategoryForm);
            CategoryForm.Dispose();
        }
        CategoryForm = OptionCategories.CreateForm(((CategoryItem)tvwCategories.SelectedNode.Tag).Category);
        if (CategoryForm == null)
        {
            return;
        }
        CategoryForm.TopLevel = false;
        CategoryForm.FormBorderStyle = FormBorderStyle.None;
        Size size = CategoryForm.Size;
        this.ClientSize = new Size(tvwCategories.Width + Math.Max(size.Width, 400), Math.Max(size.Height, 300) + cmdClose.Height + 16);
        CategoryForm.Dock = DockStyle.Fill;
        CategoryForm.FormClosed += CategoryForm_FormClosed;
        pnlCategory.Controls.Add(CategoryForm);
        CategoryForm.Show();
    }

    /// <summary>The category's OK or Cancel closed it: show it again as stored.</summary>
    private void CategoryForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        if (!closing)
        {
            BeginInvoke((MethodInvoker)ShowCategory);
        }
    }

    private void OptionsForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        closing = true;
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        tvwCategories = new TreeView();
        tvwCategories.Dock = DockStyle.Left;
        tvwCategories.Width = 330;
        tvwCategories.HideSelection = false;
        tvwCategories.AfterSelect += tvwCategories_AfterSelect;
        pnlCategory = new Panel();
        pnlCategory.Dock = DockStyle.Fill;
        cmdClose = new Button();
        cmdClose.Text = "Close";
        cmdClose.Size = new Size(90, 26);
        cmdClose.Dock = DockStyle.Right;
        cmdClose.DialogResult = DialogResult.Cancel;
        Panel pnlButtons = new Panel();
        pnlButtons.Dock = DockStyle.Bottom;
        pnlButtons.Height = cmdClose.Height + 16;
        pnlButtons.Padding = new Padding(8);
        pnlButtons.Controls.Add(cmdClose);
        this.Controls.Add(pnlCategory);
        this.Controls.Add(tvwCategories);
        this.Controls.Add(pnlButtons);
        this.CancelButton = cmdClose;
        this.ClientSize = new Size(960, 560);
        this.MinimizeBox = false;
        this.Name = "OptionsForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Options";
        this.FormClosing += OptionsForm_FormClosing;
        this.ResumeLayout(false);
    }
}
