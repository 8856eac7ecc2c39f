/*
 * Shows a modal notice with a caller-supplied message, the edition name, a purchase prompt and a
 * link to the purchase page. The constructor shows the dialog itself, owned by the main form when
 * there is one. It returns only after Close or Escape dismisses the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

class frmFreeEditionNag : Form
{
    private Button cmdClose;
    private LinkLabel linkPurchasePage;
    private Label lblPurchase;
    private Label lblMessage;
    private System.ComponentModel.Container components;
    public frmFreeEditionNag(string message)
    {
        InitializeComponent();
        Text = App.ProductName + " " + EditionInfo.GetEditionName();
        lblPurchase.Text = EditionInfo.GetPurchasePrompt() + ":";
        linkPurchasePage.Text = WebLinks.PurchasePageUrl;
        lblMessage.Text = message;

        if(AppUI.MainForm != null)
            ShowDialog(AppUI.MainForm);
        else
            ShowDialog();
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        this.lblMessage = new System.Windows.Forms.Label();
        this.cmdClose = new System.Windows.Forms.Button();
        this.linkPurchasePage = new System.Windows.Forms.LinkLabel();
        this.lblPurchase = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // lblMessage
        // 
        this.lblMessage.Location = new System.Drawing.Point(12, 12);
        this.lblMessage.Name = "lblMessage";
        this.lblMessage.Size = new System.Drawing.Size(540, 36);
        this.lblMessage.TabIndex = 0;
        this.lblMessage.Text = "<set at runtime>";
        // 
        // cmdClose
        // 

        this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdClose.Location = new System.Drawing.Point(477, 113);
        this.cmdClose.Name = "cmdClose";
        this.cmdClose.Size = new System.Drawing.Size(75, 26);
        this.cmdClose.TabIndex = 3;
        this.cmdClose.Text = "Close";
        this.cmdClose.UseVisualStyleBackColor = true;
        this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
        // 
        // linkPurchasePage
        // 
        this.linkPurchasePage.Location = new System.Drawing.Point(12, 76);
        this.linkPurchasePage.Name = "linkPurchasePage";
        this.linkPurchasePage.Size = new System.Drawing.Size(540, 17);
        this.linkPurchasePage.TabIndex = 2;
        this.linkPurchasePage.TabStop = true;
        this.linkPurchasePage.Text = "<set at runtime>";
        this.linkPurchasePage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPurchasePage_LinkClicked);
        // 
        // lblPurchase
        // 
        this.lblPurchase.Location = new System.Drawing.Point(12, 55);
        this.lblPurchase.Name = "lblPurchase";
        this.lblPurchase.Size = new System.Drawing.Size(540, 17);
        this.lblPurchase.TabIndex = 1;
        this.lblPurchase.Text = "<set at runtime>";
        // 
        // frmFreeEditionNag
        // 
        this.AcceptButton = this.cmdClose;
        this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton = this.cmdClose;
        this.ClientSize = new System.Drawing.Size(563, 150);
        this.Controls.Add(this.lblPurchase);
        this.Controls.Add(this.linkPurchasePage);
        this.Controls.Add(this.cmdClose);
        this.Controls.Add(this.lblMessage);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmFreeEditionNag";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "<set at runtime>";
        this.ResumeLayout(false);

    }

    #endregion

    private void cmdClose_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void linkPurchasePage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        linkPurchasePage.LinkVisited = true;
        // The link text itself is the address that gets opened, so it must hold the full page
        // address set in the constructor.
        WebLinks.OpenWebPage(linkPurchasePage.Text);
    }
}
