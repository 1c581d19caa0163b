/*
 * Opened for one missing rack: the constructor puts the rack number in the message and preselects
 * an outlet. The OK click handler turns the checked radio button into SelectedOutlet, and the
 * button's DialogResult then closes the form. Cancel leaves SelectedOutlet at 1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObjectCollections
{
	/// <summary>
	/// Shown when the PrintMate reports that the collection rack for the printed cassette is
	/// missing (status 10 = rack 1, 11 = rack 2). The user picks the outlet, 1 to 3, where the
	/// cassette should be collected instead; SelectedOutlet holds that choice after OK.
	/// </summary>
	public class frmCollectionError : Form
	{
		private Label lblMessage;
		private RadioButton rbOutlet1;
		private RadioButton rbOutlet2;
		private RadioButton rbOutlet3;
		private Button btnOK;
		private Button btnCancel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// ControlBox is off, so the form closes only through OK or Cancel, with Enter and Esc
		/// mapped to them.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.rbOutlet1 = new System.Windows.Forms.RadioButton();
			this.rbOutlet2 = new System.Windows.Forms.RadioButton();
			this.rbOutlet3 = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(12, 12);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(268, 40);
			this.lblMessage.TabIndex = 0;
			// 
			// rbOutlet1
			// 
			this.rbOutlet1.Location = new System.Drawing.Point(12, 58);
			this.rbOutlet1.Name = "rbOutlet1";
			this.rbOutlet1.Size = new System.Drawing.Size(120, 20);
			this.rbOutlet1.TabIndex = 1;
			this.rbOutlet1.Text = "Outlet 1";
			// 
			// rbOutlet2
			// 
			this.rbOutlet2.Location = new System.Drawing.Point(12, 82);
			this.rbOutlet2.Name = "rbOutlet2";
			this.rbOutlet2.Size = new System.Drawing.Size(120, 20);
			this.rbOutlet2.TabIndex = 2;
			this.rbOutlet2.Text = "Outlet 2";
			// 
			// rbOutlet3
			// 
			this.rbOutlet3.Location = new System.Drawing.Point(12, 106);
			this.rbOutlet3.Name = "rbOutlet3";
			this.rbOutlet3.Size = new System.Drawing.Size(120, 20);
			this.rbOutlet3.TabIndex = 3;
			this.rbOutlet3.Text = "Outlet 3";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(205, 74);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 103);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// frmCollectionError
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 138);
			this.ControlBox = false;
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.rbOutlet1);
			this.Controls.Add(this.rbOutlet2);
			this.Controls.Add(this.rbOutlet3);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "frmCollectionError";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Collection Error";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 1-based outlet picked by the user (the caller subtracts 1 for the PrintMate).
		/// </summary>
		public int SelectedOutlet = 1;

		public frmCollectionError(int rackNum)
		{
			InitializeComponent();
			lblMessage.Text = "Collection rack " + rackNum.ToString() + " is missing.\nSelect the outlet to collect the cassette from:";
			// The outlet of the missing rack is offered first; outlet 3 has no rack sensor.
			switch (rackNum)
			{
				case 2:
					rbOutlet2.Checked = true;
					break;
				// Any rackNum other than 2 preselects outlet 1.
				default:
					rbOutlet1.Checked = true;
					break;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The three buttons share the form as their container, so at most one is checked. If
			// none is checked, the value falls back to 1.
			if (rbOutlet3.Checked) SelectedOutlet = 3;
			else if (rbOutlet2.Checked) SelectedOutlet = 2;
			else SelectedOutlet = 1;
		}
	}
}
