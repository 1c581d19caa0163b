/*
 * A fixed-size dialog reporting which serial port a PrintMate answered on and what status byte it
 * gave. The constructor builds the controls, then fills both labels from its arguments. The two
 * known status codes get their own wording, and any other byte is shown as its number. OK is the
 * accept button and closes the dialog with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObjectCollections
{
	/// <summary>
	/// Shown when the port search finds a PrintMate: tells the user which serial port it answered
	/// on and whether it reported itself online (PrintMate.PM_OK) or offline (PrintMate.PM_OFFLINE).
	/// </summary>
	public class PrintMateInfo : Form
	{
		private Label lblPort;
		private Label lblStatus;
		private Button btnOK;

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
			this.lblPort = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(12, 12);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(268, 20);
			this.lblPort.TabIndex = 0;
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(12, 36);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(268, 40);
			this.lblStatus.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(205, 80);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// PrintMateInfo
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 113);
			this.ControlBox = false;
			this.Controls.Add(this.lblPort);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "PrintMateInfo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PrintMate found";
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;

		public PrintMateInfo(string portName, byte status)
		{
			// Must run first: the labels only exist after InitializeComponent, so setting their
			// text earlier would throw a NullReferenceException.
			InitializeComponent();
			lblPort.Text = "PrintMate found on port " + portName + ".";
			switch (status)
			{
				case PrintMate.PM_OK:
					lblStatus.Text = "Status: online.";
					break;
				case PrintMate.PM_OFFLINE:
					lblStatus.Text = "Status: offline. Please check the PrintMate shows Ready.";
					break;
				// An unknown status byte is shown as a decimal number, for example 7 gives
				// "Status: 7.".
				default:
					lblStatus.Text = "Status: " + status.ToString() + ".";
					break;
			}
		}
	}
}
