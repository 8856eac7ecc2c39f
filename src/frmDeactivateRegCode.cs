/*
 * Shows a modal dialog that, once the user confirms, turns the stored registration code into a
 * deactivation confirmation code. It displays that code in a read-only box and passes it to
 * App.Deactivate. The caller gets the outcome through the constructor's out parameter.
 */
using System;
using System.Windows.Forms;

internal class frmDeactivateRegCode : System.Windows.Forms.Form
{
	private System.Windows.Forms.Button cmdClose;
	private System.Windows.Forms.Button cmdDeactivate;
	private System.Windows.Forms.Label lblDeactivate;
	private System.ComponentModel.Container components = null;
	private System.Windows.Forms.TextBox txtDeactivationCode;
	private System.Windows.Forms.Label lblConfirmationCode;
	private bool deactivated;

	/// <summary>
	/// ShowDialog runs inside the constructor, so the constructor returns only after the dialog
	/// closes. wasDeactivated stays false unless cmdDeactivate_Click completed.
	/// </summary>
	public frmDeactivateRegCode(out bool wasDeactivated) : base()
	{
		InitializeComponent();

		ShowDialog(AppUI.MainForm);

		wasDeactivated = deactivated;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
			if (components != null)
				components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		cmdClose = new System.Windows.Forms.Button();
		cmdDeactivate = new System.Windows.Forms.Button();
		lblDeactivate = new System.Windows.Forms.Label();
		txtDeactivationCode = new System.Windows.Forms.TextBox();
		lblConfirmationCode = new System.Windows.Forms.Label();
		this.SuspendLayout();
		//
		//cmdClose
		//
		cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cmdClose.Location = new System.Drawing.Point(397, 88);
		cmdClose.Name = "cmdClose";
		cmdClose.Size = new System.Drawing.Size(75, 26);
		cmdClose.TabIndex = 4;
		cmdClose.Text = "Close";
		cmdClose.UseVisualStyleBackColor = true;
		cmdClose.Click += new System.EventHandler(cmdClose_Click);
		//
		//cmdDeactivate
		//
		cmdDeactivate.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
		cmdDeactivate.Location = new System.Drawing.Point(376, 10);
		cmdDeactivate.Name = "cmdDeactivate";
		cmdDeactivate.Size = new System.Drawing.Size(96, 26);
		cmdDeactivate.TabIndex = 1;
		cmdDeactivate.Text = "Deactivate";
		cmdDeactivate.UseVisualStyleBackColor = true;
		cmdDeactivate.Click += new System.EventHandler(cmdDeactivate_Click);
		//
		//lblDeactivate
		//
		lblDeactivate.Location = new System.Drawing.Point(12, 12);
		lblDeactivate.Name = "lblDeactivate";
		lblDeactivate.Size = new System.Drawing.Size(341, 17);
		lblDeactivate.TabIndex = 0;
		lblDeactivate.Text = "Deactivate the Premium Edition:";
		//
		//txtDeactivationCode
		//
		txtDeactivationCode.Location = new System.Drawing.Point(376, 45);
		txtDeactivationCode.MaxLength = 21;
		txtDeactivationCode.Name = "txtDeactivationCode";
		txtDeactivationCode.ReadOnly = true;
		txtDeactivationCode.Size = new System.Drawing.Size(96, 22);
		txtDeactivationCode.TabIndex = 3;
		txtDeactivationCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		//
		//lblConfirmationCode
		//
		lblConfirmationCode.Location = new System.Drawing.Point(12, 47);
		lblConfirmationCode.Name = "lblConfirmationCode";
		lblConfirmationCode.Size = new System.Drawing.Size(341, 17);
		lblConfirmationCode.TabIndex = 2;
		lblConfirmationCode.Text = "Deactivation confirmation code:";
		//
		//frmDeactivateRegCode
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(120.0f, 120.0f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = cmdClose;
		this.ClientSize = new System.Drawing.Size(485, 124);
		this.Controls.Add(lblConfirmationCode);
		this.Controls.Add(txtDeactivationCode);
		this.Controls.Add(lblDeactivate);
		this.Controls.Add(cmdDeactivate);
		this.Controls.Add(cmdClose);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmDeactivateRegCode";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Deactivate the Premium Edition";
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private void cmdClose_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	/// <summary>
	/// If the user declines, the dialog closes with deactivated still false.
	/// </summary>
	private void cmdDeactivate_Click(object sender, EventArgs e)
	{
		if (!AppUI.Confirm(AppUI.MainForm, "Deactivating will reset the converter to the Free Edition - are you sure?", true))
		{
			this.Close();
			return;
		}

		string productCode = App.RegistrationCode;

		string confirmationCode = "";

		// Characters from index 10 onward are shifted one step. Non-letters go down by one and '0'
		// wraps to '9'. Letters go up by one, with 'Z' and 'z' wrapping to 'A' and 'a'. For
		// example, "5b0Z" becomes "4c9A". A code of 10 characters or fewer yields an empty string.
		for (int h = 10; h < productCode.Length; h++)
		{
			char c;
			if (!CharUtils.IsLetter(productCode[h]))
			{
				if (productCode[h] == '0')
				{
					c = '9';
				}
				else
				{
					c = (char)(productCode[h] - 1);
				}
			}
			else if (productCode[h] == 'Z')
			{
				c = 'A';
			}
			else if (productCode[h] == 'z')
			{
				c = 'a';
			}
			else
			{
				c = (char)(productCode[h] + 1);
			}

			confirmationCode += c;
		}

		// Adds a suffix chosen by the form's ProductName. Names not listed here get no suffix.
		switch (this.ProductName)
		{
			case "Instant C#":
				confirmationCode += "-1";
				break;
			case "Instant VB":
				confirmationCode += "-2";
				break;
			case "C++ to C# Converter":
				confirmationCode += "-3";
				break;
			case "C++ to Java Converter":
				confirmationCode += "-4";
				break;
			case "C++ to VB Converter":
				confirmationCode += "-5";
				break;
			case "Java to C# Converter":
				confirmationCode += "-6";
				break;
			case "Java to C++ Converter":
				confirmationCode += "-7";
				break;
			case "Java to VB Converter":
				confirmationCode += "-8";
				break;
			case "C# to Java Converter":
				confirmationCode += "-9";
				break;
			case "C# to C++ Converter":
				confirmationCode += "-10";
				break;
			case "VB to Java Converter":
				confirmationCode += "-12";
				break;
			case "VB to C++ Converter":
				confirmationCode += "-13";
				break;
		}

		txtDeactivationCode.Text = confirmationCode;

		// Runs after the code is displayed, so the user still sees it afterwards.
		App.Deactivate(confirmationCode);

		deactivated = true;
	}
}
