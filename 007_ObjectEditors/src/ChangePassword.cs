/*
 * The OK handler refuses an empty first entry, then any entry that differs from the confirmation,
 * warning and keeping the dialog open each time. Otherwise it sets the OK result and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObjectEditors
{
	/// <summary>
	/// Asks for the new administrator password twice. OK closes only when both entries match and
	/// are not empty; the caller then reads Password.
	/// </summary>
	public class ChangePassword : Form
	{
		private Label lblPassword;
		private Label lblConfirm;
		private TextBox txtPassword;
		private TextBox txtConfirm;
		private Button btnOK;
		private Button btnCancel;

		private System.ComponentModel.IContainer components = null;

		public ChangePassword()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns the box as it stands, even after Cancel; only an OK result means the checks
		/// passed.
		/// </summary>
		public string Password
		{
			get { return txtPassword.Text; }
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (txtPassword.Text == "")
			{
				MessageBox.Show("Please enter a password!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Compared exactly as typed, so a trailing space makes the entries differ.
			if (txtPassword.Text != txtConfirm.Text)
			{
				MessageBox.Show("The passwords do not match!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblConfirm = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.txtConfirm = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(12, 15);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(90, 13);
			this.lblPassword.Text = "New password";
			// 
			// lblConfirm
			// 
			this.lblConfirm.Location = new System.Drawing.Point(12, 41);
			this.lblConfirm.Name = "lblConfirm";
			this.lblConfirm.Size = new System.Drawing.Size(90, 13);
			this.lblConfirm.Text = "Confirm";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(108, 12);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(172, 20);
			this.txtPassword.TabIndex = 0;
			// 
			// txtConfirm
			// 
			this.txtConfirm.Location = new System.Drawing.Point(108, 38);
			this.txtConfirm.Name = "txtConfirm";
			this.txtConfirm.PasswordChar = '*';
			this.txtConfirm.Size = new System.Drawing.Size(172, 20);
			this.txtConfirm.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(124, 70);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 70);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ChangePassword
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 105);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.lblConfirm);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.txtConfirm);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangePassword";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Change Admin Password";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
