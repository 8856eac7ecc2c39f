/*
 * Shows the licence terms modally from inside the constructor and returns, through the out
 * parameter, whether I Accept was clicked; Decline or closing the window leaves it false.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// The Premium Edition's licence terms, shown before a registration is saved; the constructor
/// shows them modally and reports whether the user accepted them.
/// </summary>
internal class frmLicense : Form
{
	private RichTextBox rtbLicense;
	private Button cmdAccept;
	private Button cmdDecline;
	private bool accepted;

	public frmLicense(Form owner, out bool licenseAccepted)
	{
		InitializeComponent();
		AppUI.DisplayLicenseText(rtbLicense, App.ProductName, "Premium Edition");

		ShowDialog(owner);

		licenseAccepted = accepted;
	}

	private void InitializeComponent()
	{
		this.rtbLicense = new RichTextBox();
		this.cmdAccept = new Button();
		this.cmdDecline = new Button();
		this.SuspendLayout();
		this.rtbLicense.Location = new System.Drawing.Point(12, 12);
		this.rtbLicense.Size = new System.Drawing.Size(560, 300);
		this.rtbLicense.ReadOnly = true;
		this.rtbLicense.TabIndex = 0;
		this.cmdAccept.Location = new System.Drawing.Point(376, 322);
		this.cmdAccept.Size = new System.Drawing.Size(95, 26);
		this.cmdAccept.TabIndex = 1;
		this.cmdAccept.Text = "I &Accept";
		this.cmdAccept.UseVisualStyleBackColor = true;
		this.cmdAccept.Click += new EventHandler(cmdAccept_Click);
		this.cmdDecline.DialogResult = DialogResult.Cancel;
		this.cmdDecline.Location = new System.Drawing.Point(477, 322);
		this.cmdDecline.Size = new System.Drawing.Size(95, 26);
		this.cmdDecline.TabIndex = 2;
		this.cmdDecline.Text = "I &Decline";
		this.cmdDecline.UseVisualStyleBackColor = true;
		this.AcceptButton = this.cmdAccept;
		this.CancelButton = this.cmdDecline;
		this.ClientSize = new System.Drawing.Size(584, 360);
		this.Controls.Add(this.rtbLicense);
		this.Controls.Add(this.cmdAccept);
		this.Controls.Add(this.cmdDecline);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmLicense";
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = App.ProductName + " License";
		this.ResumeLayout(false);
	}

	private void cmdAccept_Click(object sender, EventArgs e)
	{
		accepted = true;
		Close();
	}
}
