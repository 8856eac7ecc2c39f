using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

internal class frmSharedSplash : Form
{

	//This form used in both editions.

	private System.Windows.Forms.PictureBox picLogo;
	private System.Windows.Forms.Label lblRegistrationCodeLabel;
	private System.Windows.Forms.Label lblProductAndVersion;
	private System.Windows.Forms.Button cmdClose;
	private System.Windows.Forms.Label lblCopyright;
	private System.Windows.Forms.Label lblWarning;
	private System.Windows.Forms.Label lblBuildDate;
	private System.Windows.Forms.TextBox txtRegCode;
	private System.Windows.Forms.TextBox txtOrderNumber;
	private System.Windows.Forms.Label lblOrderNumberLabel;
	private System.Windows.Forms.Label lblDueForRenewalDate;
	private System.ComponentModel.Container components = null;

	public frmSharedSplash(Form owner, bool isAboutBox)
	{
		InitializeComponent();

		lblCopyright.Text = "Copyright © " + EUAText.CopyrightYearRange + " Example Corp.";

		lblBuildDate.Text = "Version date: " + App.BuildDate;

		// Remove the build portion of the converter's version string:
		int lastDot = 0;
		string version = Application.ProductVersion;
		lastDot = version.LastIndexOf('.');
		version = version.Substring(0, lastDot);

		if (App.IsFreeEdition)
		{
			// Free edition:

			lblProductAndVersion.Text = App.ProductName + " - Free Edition (version " + version + ")";

			lblRegistrationCodeLabel.Visible = false;
			txtRegCode.Visible = false;
			lblDueForRenewalDate.Visible = false;

			// In the free edition the order-number row shows whichever of the expired order number
			// or the deactivation code is present, preferring the order number. With neither
			// present the row is hidden.
			if (App.OrderNumber.Length > 0)
			{
				lblOrderNumberLabel.Text = "Expired order number:";
				txtOrderNumber.Text = App.OrderNumber;
				txtOrderNumber.SelectionStart = 0;
			}
			else if (App.DeactivationCode.Length > 0)
			{
				lblOrderNumberLabel.Text = "Deactivation code:";
				txtOrderNumber.Text = App.DeactivationCode;
				txtOrderNumber.SelectionStart = 0;
			}
			else
			{
				lblOrderNumberLabel.Visible = false;
				txtOrderNumber.Visible = false;
			}
		}
		else
		{
			// Premium edition:

			lblProductAndVersion.Text = App.ProductName + " - Premium Edition (version " + version + ")";
			// Premium shows the stored code. The order-number row is hidden when no order number
			// is stored, and the renewal text appears only in the About box.
			txtRegCode.Text = App.RegistrationCode;
			txtRegCode.SelectionStart = 0;
			if (App.OrderNumber.Length > 0)
			{
				txtOrderNumber.Text = App.OrderNumber;
			}
			else
			{
				lblOrderNumberLabel.Visible = false;
				txtOrderNumber.Visible = false;
			}
			if (isAboutBox)
			{
				lblDueForRenewalDate.Text = App.RenewalDueText;
			}
			else
			{
				lblDueForRenewalDate.Visible = false;
			}
		}

		if (isAboutBox)
		{
			Text = "About " + App.ProductName;
			TopMost = false;
			if (App.IsFreeEdition)
			{
				// The label was hidden.  Move the buttons up to make it look nicer:
				int heightReduction = lblDueForRenewalDate.Height;
				cmdClose.Top -= heightReduction;
				lblCopyright.Top -= heightReduction;
				Height -= heightReduction;
			}
			ShowDialog(owner);
		}
		else
		{
			Text = "Loading " + App.ProductName + "...";

			TopMost = true;
			ControlBox = false;
			cmdClose.Visible = false;

			int heightReduction = cmdClose.Height;
			if (App.IsFreeEdition)
			{
				heightReduction = heightReduction + lblDueForRenewalDate.Height;
				lblCopyright.Top -= lblDueForRenewalDate.Height;
			}
			Height -= heightReduction;

			// Show returns immediately, so Refresh forces the splash to paint before control goes
			// back to the caller.
			Show();
			Refresh();
		}
	}


	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	#region " Windows Form Designer generated code "

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSharedSplash));
		this.picLogo = new System.Windows.Forms.PictureBox();
		this.lblRegistrationCodeLabel = new System.Windows.Forms.Label();
		this.lblProductAndVersion = new System.Windows.Forms.Label();
		this.cmdClose = new System.Windows.Forms.Button();
		this.lblCopyright = new System.Windows.Forms.Label();
		this.lblWarning = new System.Windows.Forms.Label();
		this.lblBuildDate = new System.Windows.Forms.Label();
		this.txtRegCode = new System.Windows.Forms.TextBox();
		this.txtOrderNumber = new System.Windows.Forms.TextBox();
		this.lblOrderNumberLabel = new System.Windows.Forms.Label();
		this.lblDueForRenewalDate = new System.Windows.Forms.Label();
		((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
		this.SuspendLayout();
		//
		//picLogo
		//
		this.picLogo.Image = (System.Drawing.Image)resources.GetObject("picLogo.Image");
		this.picLogo.Location = new System.Drawing.Point(12, 12);
		this.picLogo.Name = "picLogo";
		this.picLogo.Size = new System.Drawing.Size(185, 163);
		this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
		this.picLogo.TabIndex = 0;
		this.picLogo.TabStop = false;
		//
		//lblRegistrationCodeLabel
		//
		this.lblRegistrationCodeLabel.Location = new System.Drawing.Point(315, 187);
		this.lblRegistrationCodeLabel.Name = "lblRegistrationCodeLabel";
		this.lblRegistrationCodeLabel.Size = new System.Drawing.Size(164, 17);
		this.lblRegistrationCodeLabel.TabIndex = 4;
		this.lblRegistrationCodeLabel.Text = "Registration code:";
		//
		//lblProductAndVersion
		//
		this.lblProductAndVersion.Location = new System.Drawing.Point(206, 17);
		this.lblProductAndVersion.Name = "lblProductAndVersion";
		this.lblProductAndVersion.Size = new System.Drawing.Size(419, 17);
		this.lblProductAndVersion.TabIndex = 0;
		this.lblProductAndVersion.Text = "<set at runtime>";
		//
		//cmdClose
		//
		this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdClose.Location = new System.Drawing.Point(550, 302);
		this.cmdClose.Name = "cmdClose";
		this.cmdClose.Size = new System.Drawing.Size(75, 26);
		this.cmdClose.TabIndex = 10;
		this.cmdClose.Text = "Close";
		this.cmdClose.UseVisualStyleBackColor = true;
		this.cmdClose.Click += new System.EventHandler(cmdClose_Click);
		//
		//lblCopyright
		//
		this.lblCopyright.Location = new System.Drawing.Point(12, 279);
		this.lblCopyright.Name = "lblCopyright";
		this.lblCopyright.Size = new System.Drawing.Size(613, 17);
		this.lblCopyright.TabIndex = 9;
		this.lblCopyright.Text = "Copyright <year range> Example Corp.";
		//
		//lblWarning
		//
		this.lblWarning.Location = new System.Drawing.Point(206, 43);
		this.lblWarning.Name = "lblWarning";
		this.lblWarning.Size = new System.Drawing.Size(419, 132);
		this.lblWarning.TabIndex = 1;
		this.lblWarning.Text = resources.GetString("lblWarning.Text");
		//
		//lblBuildDate
		//
		this.lblBuildDate.Location = new System.Drawing.Point(12, 189);
		this.lblBuildDate.Name = "lblBuildDate";
		this.lblBuildDate.Size = new System.Drawing.Size(285, 17);
		this.lblBuildDate.TabIndex = 3;
		this.lblBuildDate.Text = "<set at runtime>";
		//
		//txtRegCode
		//
		this.txtRegCode.Location = new System.Drawing.Point(484, 185);
		this.txtRegCode.MaxLength = 21;
		this.txtRegCode.Name = "txtRegCode";
		this.txtRegCode.ReadOnly = true;
		this.txtRegCode.Size = new System.Drawing.Size(141, 22);
		this.txtRegCode.TabIndex = 5;
		this.txtRegCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		//
		//txtOrderNumber
		//
		this.txtOrderNumber.Location = new System.Drawing.Point(484, 213);
		this.txtOrderNumber.MaxLength = 21;
		this.txtOrderNumber.Name = "txtOrderNumber";
		this.txtOrderNumber.ReadOnly = true;
		this.txtOrderNumber.Size = new System.Drawing.Size(141, 22);
		this.txtOrderNumber.TabIndex = 7;
		this.txtOrderNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		//
		//lblOrderNumberLabel
		//
		this.lblOrderNumberLabel.Location = new System.Drawing.Point(315, 215);
		this.lblOrderNumberLabel.Name = "lblOrderNumberLabel";
		this.lblOrderNumberLabel.Size = new System.Drawing.Size(164, 17);
		this.lblOrderNumberLabel.TabIndex = 6;
		this.lblOrderNumberLabel.Text = "Order number:";
		//
		//lblDueForRenewalDate
		//
		this.lblDueForRenewalDate.Location = new System.Drawing.Point(12, 253);
		this.lblDueForRenewalDate.Name = "lblDueForRenewalDate";
		this.lblDueForRenewalDate.Size = new System.Drawing.Size(613, 17);
		this.lblDueForRenewalDate.TabIndex = 8;
		this.lblDueForRenewalDate.Text = "<set at runtime>";
		//
		//frmSharedSplash
		//
		this.AcceptButton = this.cmdClose;
		this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdClose;
		this.ClientSize = new System.Drawing.Size(635, 338);
		this.Controls.Add(this.lblDueForRenewalDate);
		this.Controls.Add(this.txtOrderNumber);
		this.Controls.Add(this.lblOrderNumberLabel);
		this.Controls.Add(this.txtRegCode);
		this.Controls.Add(this.lblBuildDate);
		this.Controls.Add(this.lblRegistrationCodeLabel);
		this.Controls.Add(this.lblProductAndVersion);
		this.Controls.Add(this.cmdClose);
		this.Controls.Add(this.lblCopyright);
		this.Controls.Add(this.lblWarning);
		this.Controls.Add(this.picLogo);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmSharedSplash";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion

	private void cmdClose_Click(object sender, EventArgs e)
	{
		Close();
	}
}
