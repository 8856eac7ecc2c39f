internal class frmFreeEditionUpdateOrPurchase : System.Windows.Forms.Form {
  private System.Windows.Forms.Button cmdClose;
  private System.Windows.Forms.LinkLabel linkPurchasePage;
  private System.Windows.Forms.Label lblPurchase;
  private System.Windows.Forms.Label lblFreeEdition;
  private System.Windows.Forms.LinkLabel linkUpdate;
  private System.Windows.Forms.Label lblLatestBuildDate;
  private System.Windows.Forms.Label lblBuildDateOfUserVersion;

  /// <summary> 
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.Container components;

  public frmFreeEditionUpdateOrPurchase(bool updateAvailable) : base() {

    //This call is required by the Windows Form Designer.
    InitializeComponent();

    //Add any initialization after the InitializeComponent() call

    this.Text = App.ProductName + " Free Edition";
    lblLatestBuildDate.Text = "The date of the latest available version is " + App.LatestVersionDateString + ".";
    lblBuildDateOfUserVersion.Text = "The date of the version you are using is " + App.CurrentVersionDateString + ".";

    if ((updateAvailable)) {
      lblFreeEdition.Text = "A newer version of the Free Edition is available:";
    }
    else {
      lblFreeEdition.Text = "Install the latest version of the Free Edition:";
    }

    linkUpdate.Text = Links.FreeEditionUpdateLink;
    lblPurchase.Text = "Subscribe to the Premium Edition of " + App.ProductName + ":";
    linkPurchasePage.Text = Links.PurchasePageLink;

    if (AppUI.MainForm != null) {
      ShowDialog(AppUI.MainForm);
    }
    else {
      ShowDialog();
    }
  }

  //Form overrides dispose to clean up the component list.
  protected override void Dispose(bool disposing) {
    if (disposing) {
      if (components != null) {
        components.Dispose();
      }
    }
    base.Dispose(disposing);
  }

  //NOTE: The following procedure is required by the Windows Form Designer
  //It can be modified using the Windows Form Designer.  
  //Do not modify it using the code editor.

  private void InitializeComponent() {
    this.lblFreeEdition = new System.Windows.Forms.Label();
    this.cmdClose = new System.Windows.Forms.Button();
    this.linkPurchasePage = new System.Windows.Forms.LinkLabel();
    this.lblPurchase = new System.Windows.Forms.Label();
    this.linkUpdate = new System.Windows.Forms.LinkLabel();
    this.lblLatestBuildDate = new System.Windows.Forms.Label();
    this.lblBuildDateOfUserVersion = new System.Windows.Forms.Label();
    this.SuspendLayout();
    // 
    // lblFreeEdition
    // 
    this.lblFreeEdition.Location = new System.Drawing.Point(12, 68);
    this.lblFreeEdition.Name = "lblFreeEdition";
    this.lblFreeEdition.Size = new System.Drawing.Size(671, 17);
    this.lblFreeEdition.TabIndex = 2;
    this.lblFreeEdition.Text = "<set at runtime>";
    // 
    // cmdClose
    // 
    this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.cmdClose.Location = new System.Drawing.Point(608, 169);
    this.cmdClose.Name = "cmdClose";
    this.cmdClose.Size = new System.Drawing.Size(75, 26);
    this.cmdClose.TabIndex = 6;
    this.cmdClose.Text = "Close";
    this.cmdClose.UseVisualStyleBackColor = true;
    this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
    // 
    // linkPurchasePage
    // 
    this.linkPurchasePage.Location = new System.Drawing.Point(12, 143);
    this.linkPurchasePage.Name = "linkPurchasePage";
    this.linkPurchasePage.Size = new System.Drawing.Size(671, 17);
    this.linkPurchasePage.TabIndex = 5;
    this.linkPurchasePage.TabStop = true;
    this.linkPurchasePage.Text = "<set at runtime>";
    this.linkPurchasePage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkPurchasePage_LinkClicked);
    // 
    // lblPurchase
    // 
    this.lblPurchase.Location = new System.Drawing.Point(12, 122);
    this.lblPurchase.Name = "lblPurchase";
    this.lblPurchase.Size = new System.Drawing.Size(671, 17);
    this.lblPurchase.TabIndex = 4;
    this.lblPurchase.Text = "Subscribe to the Premium Edition of ...";
    // 
    // linkUpdate
    // 
    this.linkUpdate.Location = new System.Drawing.Point(12, 89);
    this.linkUpdate.Name = "linkUpdate";
    this.linkUpdate.Size = new System.Drawing.Size(671, 17);
    this.linkUpdate.TabIndex = 3;
    this.linkUpdate.TabStop = true;
    this.linkUpdate.Text = "<set at runtime>";
    this.linkUpdate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkUpdate_LinkClicked);
    // 
    // lblLatestBuildDate
    // 
    this.lblLatestBuildDate.Location = new System.Drawing.Point(12, 12);
    this.lblLatestBuildDate.Name = "lblLatestBuildDate";
    this.lblLatestBuildDate.Size = new System.Drawing.Size(671, 17);
    this.lblLatestBuildDate.TabIndex = 0;
    this.lblLatestBuildDate.Text = "<set at runtime>";
    // 
    // lblBuildDateOfUserVersion
    // 
    this.lblBuildDateOfUserVersion.Location = new System.Drawing.Point(12, 35);
    this.lblBuildDateOfUserVersion.Name = "lblBuildDateOfUserVersion";
    this.lblBuildDateOfUserVersion.Size = new System.Drawing.Size(671, 17);
    this.lblBuildDateOfUserVersion.TabIndex = 1;
    this.lblBuildDateOfUserVersion.Text = "<set at runtime>";
    // 
    // frmFreeEditionUpdateOrPurchase
    // 
    this.AcceptButton = this.cmdClose;
    this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    this.BackColor = System.Drawing.SystemColors.Control;
    this.CancelButton = this.cmdClose;
    this.ClientSize = new System.Drawing.Size(694, 205);
    this.Controls.Add(this.lblLatestBuildDate);
    this.Controls.Add(this.lblBuildDateOfUserVersion);
    this.Controls.Add(this.linkUpdate);
    this.Controls.Add(this.lblPurchase);
    this.Controls.Add(this.linkPurchasePage);
    this.Controls.Add(this.cmdClose);
    this.Controls.Add(this.lblFreeEdition);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "frmFreeEditionUpdateOrPurchase";
    this.ShowInTaskbar = false;
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    this.Text = "<set at runtime>";
    this.ResumeLayout(false);
  }
  private void cmdClose_Click(object sender, System.EventArgs e) {
    Close();
  }
  private void linkPurchasePage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
    linkPurchasePage.LinkVisited = true;
    Links.OpenWebsiteInBrowser(Links.PurchasePageLink);
  }

  private void linkUpdate_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
    Links.OpenWebsiteInBrowser(Links.FreeEditionUpdateLink);
    Close();
    AppUI.QuitButton_Click();
  }
}
