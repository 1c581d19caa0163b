/*
 * A small prompt dialog that the caller fills and reads through its public controls. OK and Cancel
 * close it only through their DialogResult settings, so no validation runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObjectEditors
{
	/// <summary>
	/// One-line input box. The caller sets Text (the question), may preset txtString, set its
	/// PasswordChar or disable it, and may show an icon in pb; after OK it reads txtString.Text.
	/// </summary>
	public class getString : Form
	{
		/// <summary>
		/// These two controls are public so the caller can set the icon, preset or mask the text,
		/// and read the answer.
		/// </summary>
		public PictureBox pb;
		public TextBox txtString;
		private Button btnOK;
		private Button btnCancel;

		private System.ComponentModel.IContainer components = null;

		public getString()
		{
			InitializeComponent();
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
			this.pb = new System.Windows.Forms.PictureBox();
			this.txtString = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pb)).BeginInit();
			this.SuspendLayout();
			// 
			// pb
			// 
			this.pb.Location = new System.Drawing.Point(12, 12);
			this.pb.Name = "pb";
			this.pb.Size = new System.Drawing.Size(32, 32);
			this.pb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pb.TabIndex = 3;
			this.pb.TabStop = false;
			// 
			// txtString
			// 
			this.txtString.Location = new System.Drawing.Point(56, 18);
			this.txtString.Name = "txtString";
			this.txtString.Size = new System.Drawing.Size(224, 20);
			this.txtString.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(124, 52);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 52);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// getString
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 87);
			this.Controls.Add(this.pb);
			this.Controls.Add(this.txtString);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "getString";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Enter";
			((System.ComponentModel.ISupportInitialize)(this.pb)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
