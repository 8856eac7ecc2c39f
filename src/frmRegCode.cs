/*
 * Modal dialog that takes a registration code and an order number, checks them in a fixed order,
 * and reports whether registration finished. The constructor builds the controls and picks the
 * label text by whether a renewal is under way. It then blocks in ShowDialog. Only cmdOK_Click can
 * set the accepted flag, and the constructor copies that flag to its out parameter once the dialog
 * closes. The OK handler runs the local input checks first, then the App checks, then the license
 * step. It saves the registration only after every step passes.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

internal class frmRegCode : Form
{

	// This form purely for Premium edition.

	private bool accepted = false;

	private System.Windows.Forms.TextBox txtRegCode;
	private System.Windows.Forms.Label lblRegCode;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Label lblOrderNumber;
	private System.Windows.Forms.MaskedTextBox mskOrderNumber;
	private System.ComponentModel.Container components = null;

	public frmRegCode(Form owner, out bool registered)
	{
		InitializeComponent();

		if (App.IsRenewing)
		{
			lblRegCode.Text = "Enter your new &registration code:";
		}
		else
		{
			lblRegCode.Text = "Enter your &registration code:";
		}

		txtRegCode.Focus();

		// Blocks until the form closes, so the assignment below sees the final value of accepted.
		ShowDialog(owner);

		registered = accepted;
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
		this.txtRegCode = new System.Windows.Forms.TextBox();
		this.lblRegCode = new System.Windows.Forms.Label();
		this.cmdOK = new System.Windows.Forms.Button();
		this.cmdCancel = new System.Windows.Forms.Button();
		this.lblOrderNumber = new System.Windows.Forms.Label();
		this.mskOrderNumber = new System.Windows.Forms.MaskedTextBox();
		this.SuspendLayout();
		//
		//txtRegCode
		//
		this.txtRegCode.Location = new System.Drawing.Point(363, 10);
		this.txtRegCode.MaxLength = 21;
		this.txtRegCode.Name = "txtRegCode";
		this.txtRegCode.Size = new System.Drawing.Size(142, 22);
		this.txtRegCode.TabIndex = 2;
		//
		//lblRegCode
		//
		this.lblRegCode.Location = new System.Drawing.Point(12, 12);
		this.lblRegCode.Name = "lblRegCode";
		this.lblRegCode.Size = new System.Drawing.Size(337, 17);
		this.lblRegCode.TabIndex = 1;
		this.lblRegCode.Text = "Enter your &registration code:";
		//
		//cmdOK
		//
		this.cmdOK.Location = new System.Drawing.Point(350, 90);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(75, 26);
		this.cmdOK.TabIndex = 5;
		this.cmdOK.Text = "OK";
		this.cmdOK.UseVisualStyleBackColor = true;
		this.cmdOK.Click += new System.EventHandler(cmdOK_Click);
		//
		//cmdCancel
		//
		this.cmdCancel.DialogResult = DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(430, 90);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(75, 26);
		this.cmdCancel.TabIndex = 6;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.UseVisualStyleBackColor = true;
		this.cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
		//
		//lblOrderNumber
		//
		this.lblOrderNumber.Location = new System.Drawing.Point(12, 42);
		this.lblOrderNumber.Name = "lblOrderNumber";
		this.lblOrderNumber.Size = new System.Drawing.Size(287, 17);
		this.lblOrderNumber.TabIndex = 3;
		this.lblOrderNumber.Text = "Enter your &order number:";
		//
		//mskOrderNumber
		//
		this.mskOrderNumber.AllowPromptAsInput = false;
		this.mskOrderNumber.Location = new System.Drawing.Point(423, 40);
		this.mskOrderNumber.Mask = "00000";
		this.mskOrderNumber.Name = "mskOrderNumber";
		this.mskOrderNumber.Size = new System.Drawing.Size(82, 22);
		this.mskOrderNumber.TabIndex = 4;
		this.mskOrderNumber.Enter += new System.EventHandler(mskOrderNumber_Enter);
		this.mskOrderNumber.MouseUp += new System.Windows.Forms.MouseEventHandler(mskOrderNumber_MouseUp);
		//
		//frmRegCode
		//
		this.AcceptButton = this.cmdOK;
		this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdCancel;
		this.ClientSize = new System.Drawing.Size(516, 126);
		this.Controls.Add(this.mskOrderNumber);
		this.Controls.Add(this.lblOrderNumber);
		this.Controls.Add(this.cmdCancel);
		this.Controls.Add(this.cmdOK);
		this.Controls.Add(this.lblRegCode);
		this.Controls.Add(this.txtRegCode);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmRegCode";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Unlock the Premium Edition";
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion

	[System.Diagnostics.DebuggerHidden]
	private void cmdOK_Click(object sender, EventArgs e)
	{
		string regCode = RegCodeUtil.Normalize(txtRegCode.Text);
		if (regCode.Length == 0)
		{
			AppUI.DisplayMessageBox(this, "Enter your registration code.");
			txtRegCode.Focus();
			return;
		}
		// Rejects a code equal to the one already stored, so a renewal has to supply a different
		// code.
		if (regCode == App.RegistrationCode)
		{
			AppUI.DisplayMessageBox(this, "Enter the new registration code you received after purchasing.");
			txtRegCode.Focus();
			return;
		}
		string orderNumber = mskOrderNumber.Text.Trim();
		if (orderNumber.Length == 0)
		{
			AppUI.DisplayMessageBox(this, "Enter your order number.");
			mskOrderNumber.Focus();
			return;
		}
		// TryParse leaves 0 when the text is not a number. A failed parse and an all-zero entry
		// such as 00000 therefore both land in the branch below.
		int orderNumberValue = 0;
		int.TryParse(orderNumber, out orderNumberValue);
		if (orderNumberValue == 0)
		{
			AppUI.DisplayMessageBox(this, "The order number should be 4 or 5 digits.");
			mskOrderNumber.Focus();
			return;
		}
		// The bounds are inclusive: 9400 and 60000 pass, while 9399 and 60001 are rejected.
		if (orderNumberValue < 9400 || orderNumberValue > 60000)
		{
			AppUI.DisplayMessageBox(this, "Please check the order number you received after purchasing.");
			mskOrderNumber.Focus();
			return;
		}

		bool licenseAccepted;
		bool check;

		// The checksum, deactivation and order checks run in that order. Each failure returns
		// before the license step. The first two failures share one message that includes the
		// normalized code.
		if (!App.RegCodeChecksumIsValid(regCode, orderNumber))
		{
			AppUI.DisplayErrorMessage(this, MessageText.InvalidRegCode() + " (" + regCode + "). " + MessageText.ContactUs() + ".");
			return;
		}

		// Determine if it's deactivated:

		check = App.RegCodeIsDeactivated(regCode);
		if (check)
		{
			AppUI.DisplayErrorMessage(this, MessageText.InvalidRegCode() + " (" + regCode + "). " + MessageText.ContactUs() + ".");
			return;
		}

		// Determine if it's expired:

		check = App.OrderNumberAndRegCodeValid(orderNumber, regCode);
		if (!check)
		{
			AppUI.DisplayErrorMessage(this, MessageText.OrderExpired() + ". " + MessageText.ContactUs() + ".");
			return;
		}

		// Learns through the out parameter whether the license terms were accepted. If they were
		// not, this form stays open for another try.
		frmLicense licenseForm = new frmLicense(this, out licenseAccepted);
		if (licenseAccepted)
		{
			accepted = true;
			App.SaveRegistration(regCode, orderNumber);
			Close();
		}
		else
		{
			AppUI.DisplayMessageBox("You have not accepted the license terms.");
		}
	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	/// <summary>
	/// Both the Enter and MouseUp handlers put the caret at the first position of the five-digit
	/// mask, whether the field is reached by keyboard or by click.
	/// </summary>
	void mskOrderNumber_Enter(object sender, System.EventArgs e)
	{
		mskOrderNumber.SelectionStart = 0;
	}

	void mskOrderNumber_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		mskOrderNumber.SelectionStart = 0;
	}
}
