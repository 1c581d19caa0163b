/*
 * A dialog that opens a barcode reader's serial port when it loads and polls it on a timer every
 * 100 ms. Each new code is appended to a list. Closing the dialog stops the timer before the port
 * is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObjectCollections;

namespace ObjectEditors
{
	/// <summary>
	/// Test of a barcode reader: opens the reader's port with its current settings and lists every
	/// code it reads, the way the scanner thread reads it (ComPort.MoniterCode), until closed. The
	/// caller stops the reader's normal use while the dialog is open.
	/// </summary>
	public class TestBarcode : Form
	{
		private DeviceBarcodeReader device = null;
		private ComPort cp = null;

		private Label lblPort;
		private ListBox lstCodes;
		private Button btnClose;
		private Timer tmrRead;

		private System.ComponentModel.IContainer components = null;

		public TestBarcode(DeviceBarcodeReader device)
		{
			InitializeComponent();
			this.device = device;
		}

		private void TestBarcode_Load(object sender, EventArgs e)
		{
			this.Text = "Test Device - " + device.Name;
			cp = device.ComPort;
			if (cp.Open())
			{
				lblPort.Text = "Port " + cp.Port + " open: scan a barcode.";
				tmrRead.Enabled = true;
			}
			else
			{
				lblPort.Text = "Cannot open port " + cp.Port + ": " + cp.lastError;
				// Clearing cp leaves the timer off and tells FormClosing not to close a port that
				// never opened.
				cp = null;
			}
		}

		private void tmrRead_Tick(object sender, EventArgs e)
		{
			string code = "";
			bool newCode = false;
			// A true return is treated as a read error. The label shows lastError, and the timer
			// keeps polling on later ticks.
			if (cp.MoniterCode(ref code, ref newCode))
			{
				lblPort.Text = "Read error: " + cp.lastError;
				return;
			}
			if (newCode)
			{
				lstCodes.Items.Add(code);
				// Selecting the last entry keeps the newest code in view as the list grows.
				lstCodes.SelectedIndex = lstCodes.Items.Count - 1;
			}
		}

		/// <summary>
		/// The port is closed again so the scanner thread can open it when the reader runs.
		/// </summary>
		private void TestBarcode_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The timer is stopped first so no tick can poll the port after it closes.
			tmrRead.Enabled = false;
			if (cp != null)
				cp.Close();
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
			this.components = new System.ComponentModel.Container();
			this.lblPort = new System.Windows.Forms.Label();
			this.lstCodes = new System.Windows.Forms.ListBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.tmrRead = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(12, 9);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(268, 30);
			this.lblPort.Text = "";
			// 
			// lstCodes
			// 
			this.lstCodes.Location = new System.Drawing.Point(12, 42);
			this.lstCodes.Name = "lstCodes";
			this.lstCodes.Size = new System.Drawing.Size(268, 160);
			this.lstCodes.TabIndex = 1;
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(205, 210);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// tmrRead
			// 
			this.tmrRead.Interval = 100;
			this.tmrRead.Tick += new System.EventHandler(this.tmrRead_Tick);
			// 
			// TestBarcode
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(292, 245);
			this.Controls.Add(this.lblPort);
			this.Controls.Add(this.lstCodes);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TestBarcode";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Test Device";
			this.Load += new System.EventHandler(this.TestBarcode_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TestBarcode_FormClosing);
			this.ResumeLayout(false);
		}
	}
}
