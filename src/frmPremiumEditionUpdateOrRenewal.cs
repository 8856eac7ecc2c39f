/// <summary>
/// Shows a modal notice from its own constructor, so creating the form blocks until the user closes
/// it. When the premium edition is renewable it reports the expiry and links to buying a new
/// subscription. Otherwise it links to the latest version and shows the due-date message. mUpdate
/// records which branch the constructor took, and the link handler reads it to decide what clicking
/// does. The "don't show again" box appears only on first run, and only then is its value saved on
/// Close.
/// </summary>
internal class frmPremiumEditionUpdateOrRenewal : System.Windows.Forms.Form {
    /// <summary>
    /// Set true in the renewable branch and false otherwise; the link handler keeps the dialog open
    /// when it is true and closes it when it is false.
    /// </summary>
    private bool mUpdate;
    private System.Windows.Forms.Button cmdClose;
    private System.Windows.Forms.LinkLabel linkUpdateOrRenewal;
    private System.Windows.Forms.Label lblCaption;
    private System.Windows.Forms.Label lblBuildDateOfUserVersion;
    private System.Windows.Forms.Label lblLatestBuildDate;
    private System.Windows.Forms.CheckBox chkBypassRenewalNotification;
    private System.Windows.Forms.Label lblDueForRenewalDate;
    private System.ComponentModel.Container components;
    public frmPremiumEditionUpdateOrRenewal(bool isFirstRun)
    {
        this.InitializeComponent();
        // cmdClose_Click saves this option only while it is visible, so on later runs the stored
        // setting is left alone.
        this.chkBypassRenewalNotification.Visible = isFirstRun;
        this.lblLatestBuildDate.Text = "The date of the latest available version is " + App.BuildDate + ".";
        this.lblBuildDateOfUserVersion.Text = "The date of the version you are using is " + App.BuildDateOfUserVersion + ".";
        //set up the caption and link according to whether
        //the user is renewing or updating

        if (App.IsPremiumEditionRenewable)
        {
            this.mUpdate = true;
            this.Text = App.ProductName + " Renewals";
            System.DateTime expirationDate = App.PremiumEditionExpirationDate;
            // MinValue stands for no known expiration date, so the caption falls back to wording
            // without a date.
            if (expirationDate != System.DateTime.MinValue)
            {
                if (App.IsPremiumEditionOneYearLicense)
                {
                    this.lblCaption.Text = "Your one-year license expired " + expirationDate.ToLongDateString() + " - purchase a new subscription at:";
                }
                else
                {
                    this.lblCaption.Text = "Your one year of updates and support expired " + expirationDate.ToLongDateString() + " - purchase a new subscription at:";
                }
            }
            else if (App.IsPremiumEditionOneYearLicense)
            {
                this.lblCaption.Text = "Your one-year license has expired - purchase a new subscription at:";
            }
            else
            {
                this.lblCaption.Text = "Your one year of updates and support has expired - purchase a new subscription at:";
            }
            this.linkUpdateOrRenewal.Text = WebPages.PurchaseNewSubscriptionURLString;
            // The due-date line applies only to the non-renewable branch, so it is hidden here.
            this.lblDueForRenewalDate.Visible = false;
        }
        else
        {
            this.mUpdate = false;

            this.Text = App.ProductName + " Updates";
            this.lblCaption.Text = "Install the latest version of " + App.ProductName + " at:";
            this.linkUpdateOrRenewal.Text = WebPages.InstallLatestVersionURLString;
            this.lblDueForRenewalDate.Text = App.PremiumEditionDueDateMessage;
        }
        // Every label must be filled before this call, because the dialog is shown and runs until
        // it closes within the constructor.
        this.ShowDialog(AppUI.MainForm);
    }
    protected override void Dispose(bool disposing)
       {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
       {
        this.cmdClose = new System.Windows.Forms.Button();
        this.linkUpdateOrRenewal = new System.Windows.Forms.LinkLabel();
        this.lblCaption = new System.Windows.Forms.Label();
        this.lblBuildDateOfUserVersion = new System.Windows.Forms.Label();
        this.lblLatestBuildDate = new System.Windows.Forms.Label();
        this.chkBypassRenewalNotification = new System.Windows.Forms.CheckBox();
        this.lblDueForRenewalDate = new System.Windows.Forms.Label();
        this.SuspendLayout();
        //
        //cmdClose
        //
        this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdClose.Location = new System.Drawing.Point(608, 149);
        this.cmdClose.Name = "cmdClose";
        this.cmdClose.Size = new System.Drawing.Size(75, 26);
        this.cmdClose.TabIndex = 8;
        this.cmdClose.Text = "Close";
        this.cmdClose.UseVisualStyleBackColor = true;
        this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
        //
        //linkUpdateOrRenewal
        //
        this.linkUpdateOrRenewal.Location = new System.Drawing.Point(12, 89);
        this.linkUpdateOrRenewal.Name = "linkUpdateOrRenewal";
        this.linkUpdateOrRenewal.Size = new System.Drawing.Size(671, 17);
        this.linkUpdateOrRenewal.TabIndex = 3;
        this.linkUpdateOrRenewal.TabStop = true;
        this.linkUpdateOrRenewal.Text = "<set at runtime>";
        this.linkUpdateOrRenewal.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkUpdateOrRenewal_LinkClicked);
        //
        //lblCaption
        //
        this.lblCaption.Location = new System.Drawing.Point(12, 68);
        this.lblCaption.Name = "lblCaption";
        this.lblCaption.Size = new System.Drawing.Size(671, 17);
        this.lblCaption.TabIndex = 2;
        this.lblCaption.Text = "<set at runtime>";
        //
        //lblBuildDateOfUserVersion
        //
        this.lblBuildDateOfUserVersion.Location = new System.Drawing.Point(12, 35);
        this.lblBuildDateOfUserVersion.Name = "lblBuildDateOfUserVersion";
        this.lblBuildDateOfUserVersion.Size = new System.Drawing.Size(671, 17);
        this.lblBuildDateOfUserVersion.TabIndex = 1;
        this.lblBuildDateOfUserVersion.Text = "<set at runtime>";
        //
        //lblLatestBuildDate
        //
        this.lblLatestBuildDate.Location = new System.Drawing.Point(12, 12);
        this.lblLatestBuildDate.Name = "lblLatestBuildDate";
        this.lblLatestBuildDate.Size = new System.Drawing.Size(671, 17);
        this.lblLatestBuildDate.TabIndex = 0;
        this.lblLatestBuildDate.Text = "<set at runtime>";
        //
        //chkBypassRenewalNotification
        //
        this.chkBypassRenewalNotification.Location = new System.Drawing.Point(12, 154);
        this.chkBypassRenewalNotification.Name = "chkBypassRenewalNotification";
        this.chkBypassRenewalNotification.Size = new System.Drawing.Size(394, 21);
        this.chkBypassRenewalNotification.TabIndex = 7;
        this.chkBypassRenewalNotification.Text = "Don\'t show this notification again";
        this.chkBypassRenewalNotification.UseVisualStyleBackColor = true;
        //
        //lblDueForRenewalDate
        //
        this.lblDueForRenewalDate.Location = new System.Drawing.Point(12, 122);
        this.lblDueForRenewalDate.Name = "lblDueForRenewalDate";
        this.lblDueForRenewalDate.Size = new System.Drawing.Size(671, 17);
        this.lblDueForRenewalDate.TabIndex = 6;
        this.lblDueForRenewalDate.Text = "<set at runtime>";
        //
        //frmPremiumEditionUpdateOrRenewal
        //
        this.AcceptButton = this.linkUpdateOrRenewal;
        this.AutoScaleDimensions = new System.Drawing.SizeF(120.0F, 120.0F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton = this.cmdClose;
        this.ClientSize = new System.Drawing.Size(694, 186);
        this.Controls.Add(this.lblDueForRenewalDate);
        this.Controls.Add(this.chkBypassRenewalNotification);
        this.Controls.Add(this.lblLatestBuildDate);
        this.Controls.Add(this.lblBuildDateOfUserVersion);
        this.Controls.Add(this.lblCaption);
        this.Controls.Add(this.linkUpdateOrRenewal);
        this.Controls.Add(this.cmdClose);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmPremiumEditionUpdateOrRenewal";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Renewals";
        this.ResumeLayout(false);
    }

    private void cmdClose_Click(object sender, System.EventArgs e)
       {
        if (this.chkBypassRenewalNotification.Visible)
        {
            UserSettings.DontShowUpdateOrRenewalNotification = this.chkBypassRenewalNotification.Checked;
        }
        this.Close();
    }

    private void linkUpdateOrRenewal_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
       {
        WebPages.LaunchWebPage(this.linkUpdateOrRenewal.Text);
        // In the branch where mUpdate is true the dialog stays open with the link marked visited;
        // otherwise it closes first and then goes to the registration page.
        if (this.mUpdate)
        {
            this.linkUpdateOrRenewal.LinkVisited = true;
        }
        else
        {
            this.Close();
            AppUI.GoToRegistrationPage();
        }
    }
}
