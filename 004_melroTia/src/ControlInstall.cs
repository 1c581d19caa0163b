using System;
using System.Windows.Forms;

using Common;
using ObjectCollections;

namespace melroTia
{
	/// <summary>
	/// Installation assistant shown at start-up when the program is asked to look for a
	/// PrintMate (arguments SearchUSB / noCheck). It searches the serial ports for the printer;
	/// unless noCheck is set it then shows the firmware check page (installStep3) and, when the
	/// axis firmware is older than the newest PMAXIS file, the axis upload page (installStep3o);
	/// older system firmware is updated with the UploadFirmware dialog. When it is done it hides
	/// itself, which is what the main form waits for.
	/// </summary>
	public class ControlInstall : UserControl
	{
		public const int PAGE_SEARCH = 0;
		public const int PAGE_CHECK = 1;
		public const int PAGE_AXIS = 2;
		public const int PAGE_DONE = 3;

		private System.ComponentModel.IContainer components = null;
		private Label lblTitle;
		private Label lblStatus;
		private Panel pnlPage;
		public Button btnNext;
		public Button btnSkip;
		private Timer tmrSearch;

		public bool noCheck = false;
		public int page = PAGE_SEARCH;
		public installStep3 step3 = null;
		public installStep3o step3o = null;

		public ControlInstall(bool noCheck)
		{
			InitializeComponent();
			this.noCheck = noCheck;
		}

		private void ControlInstall_Load(object sender, EventArgs e)
		{
			lblStatus.Text = "Searching for a PrintMate...";
			btnNext.Enabled = false;
			// Marked as searching before the search thread starts, so the first tick cannot
			// read the state of an earlier search; without a port no thread runs.
			if (PrintMate.GetComPort() != null)
			{
				lock (PrintMate.searchingLock)
				{
					PrintMate.searching = true;
				}
			}
			PrintMate.Search();
			tmrSearch.Start();
		}

		/// <summary>
		/// Waits for the background search to end, then goes on to the firmware check or finishes.
		/// </summary>
		private void tmrSearch_Tick(object sender, EventArgs e)
		{
			bool searching;
			lock (PrintMate.searchingLock)
			{
				searching = PrintMate.searching;
			}
			if (searching) return;
			tmrSearch.Stop();

			bool found;
			lock (PrintMate.foundPortLock)
			{
				found = PrintMate.foundPort;
			}

			if (!found)
			{
				lblStatus.Text = "No PrintMate found.";
				Finish();
				return;
			}

			lblStatus.Text = "PrintMate found on " + PrintMate.foundPortName + ".";
			if (noCheck)
			{
				Finish();
				return;
			}
			ShowCheck();
		}

		public void ShowPage(Control ctrl)
		{
			pnlPage.Controls.Clear();
			if (ctrl != null)
			{
				ctrl.Dock = DockStyle.Fill;
				pnlPage.Controls.Add(ctrl);
			}
		}

		public void ShowCheck()
		{
			page = PAGE_CHECK;
			btnNext.Enabled = true;
			btnNext.Visible = true;
			step3 = new installStep3(btnNext);
			ShowPage(step3);
		}

		/// <summary>
		/// Next on the check page updates what it found out of date; Next on the axis page (enabled
		/// once the upload has run) finishes.
		/// </summary>
		private void btnNext_Click(object sender, EventArgs e)
		{
			switch (page)
			{
				case PAGE_CHECK:
					int status = step3.GetStatus();
					if (status == installStep3.STATUS_SYSTEM || status == installStep3.STATUS_BOTH)
					{
						// The upload dialog brings system and axis firmware up to date.
						UploadFirmware upload = new UploadFirmware();
						upload.ShowDialog();
						Finish();
					}
					else if (status == installStep3.STATUS_AXIS)
					{
						page = PAGE_AXIS;
						btnNext.Enabled = false;
						step3o = new installStep3o(btnNext, step3.GetAxisFileVersion());
						ShowPage(step3o);
					}
					else
						Finish();
					break;

				default:
					Finish();
					break;
			}
		}

		/// <summary>
		/// Leaves the assistant at any page without updating anything.
		/// </summary>
		private void btnSkip_Click(object sender, EventArgs e)
		{
			Finish();
		}

		public void Finish()
		{
			page = PAGE_DONE;
			tmrSearch.Stop();
			Visible = false;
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.pnlPage = new System.Windows.Forms.Panel();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnSkip = new System.Windows.Forms.Button();
			this.tmrSearch = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(600, 36);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "PrintMate installation";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblStatus
			// 
			this.lblStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblStatus.Location = new System.Drawing.Point(0, 36);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(600, 24);
			this.lblStatus.TabIndex = 1;
			// 
			// pnlPage
			// 
			this.pnlPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlPage.Location = new System.Drawing.Point(0, 62);
			this.pnlPage.Name = "pnlPage";
			this.pnlPage.Size = new System.Drawing.Size(600, 330);
			this.pnlPage.TabIndex = 2;
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Location = new System.Drawing.Point(513, 400);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 28);
			this.btnNext.TabIndex = 3;
			this.btnNext.Text = "Next";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnSkip
			// 
			this.btnSkip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSkip.Location = new System.Drawing.Point(432, 400);
			this.btnSkip.Name = "btnSkip";
			this.btnSkip.Size = new System.Drawing.Size(75, 28);
			this.btnSkip.TabIndex = 4;
			this.btnSkip.Text = "Skip";
			this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
			// 
			// tmrSearch
			// 
			this.tmrSearch.Interval = 250;
			this.tmrSearch.Tick += new System.EventHandler(this.tmrSearch_Tick);
			// 
			// ControlInstall
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlPage);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnSkip);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lblTitle);
			this.Name = "ControlInstall";
			this.Size = new System.Drawing.Size(600, 440);
			this.Load += new System.EventHandler(this.ControlInstall_Load);
			this.ResumeLayout(false);
		}
	}
}
