/*
 * Checks whether the firmware hex files in the program folder are newer than the firmware on the
 * connected printer, for both the System and the Axis parts. On load, the control picks the newest
 * matching file for the machine's generation and reads the printer's version through PrintMate. It
 * then turns both eight-digit versions into dates and compares them. Each tick label stays visible
 * when that part is up to date and is hidden when it needs updating. GetStatus and the message
 * text are derived from those two tick flags, so they only mean something after Load has run.
 */
using System;
using System.IO;
using Common;

using ObjectCollections;

namespace melroTia
{
	public class installStep3 : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Codes returned by GetStatus; STATUS_BOTH equals STATUS_SYSTEM plus STATUS_AXIS.
		/// </summary>
		public const int STATUS_OK = 0;
		public const int STATUS_SYSTEM = 1;
		public const int STATUS_AXIS = 2;
		public const int STATUS_BOTH = 3;

		private System.Windows.Forms.Label txtSearching;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtSystemPrinter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSystemFile;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtAxisPrinter;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtAxisFile;
		private System.Windows.Forms.Label picSystemTick;
		private System.Windows.Forms.Label picAxisTick;
		private System.Windows.Forms.Label txtNext;
		public System.Windows.Forms.Button btnNext = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Keeps the host's Next button so Load can hide it when the user declines to continue.
		/// </summary>
		public installStep3(System.Windows.Forms.Button btnNext)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			this.btnNext = btnNext;
		}

		private void installStep3_Load(object sender, System.EventArgs e)
		{
			// Reused as the ref buffer for both printer version queries.
			string version = "";

			txtSystemFile.Text = this.GetSystemFileVersion();
			
			// If the printer does not report a version, the System tick is hidden, meaning an
			// update is needed.
			if(PrintMate.GetFullVersion(ref version))
			{
				this.txtSystemPrinter.Text = version;

				try
				{
					DateTime printerDate = this.GetDateTime(this.txtSystemPrinter.Text);
					DateTime fileDate = this.GetDateTime(this.txtSystemFile.Text);

					// Make sure that we are not replacing equipment. 
					string sMessage = "";
					// The file's generation is inferred from its date through
					// PrintMate.GetDateVersion and compared with the connected machine's. Only the
					// Colorflex and Platinum cases are checked; any other machine version gives no
					// warning.
					switch ( (MachineVersion) PrintMate.Version )
					{
						case MachineVersion.Colorflex :
							if ( (MachineVersion)PrintMate.GetDateVersion(fileDate) == MachineVersion.Platinum )
								sMessage = "Possible error: The PMSYS hex file appears to be for a later PrintMate model.\n\nContinue?";
							break;
						case MachineVersion.Platinum :
							if ( (MachineVersion)PrintMate.GetDateVersion(fileDate) == MachineVersion.Colorflex )
								sMessage = "Possible error: The PMSYS hex file appears to be for an earlier PrintMate model.\n\nContinue?";
							break;
					}
					if ( sMessage != "" )
					{
						if ( System.Windows.Forms.MessageBox.Show(sMessage, "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No )
						{
							// Answering No returns before the Axis check, so the Axis fields stay
							// empty and txtNext stays hidden.
							this.btnNext.Visible = false;
							return;
						}
					}
					
					// A later file date means newer firmware is available; equal dates keep the
					// tick.
					if(fileDate.Ticks > printerDate.Ticks)
						this.picSystemTick.Visible = false;
				}
				catch
				{
					// Any parse failure, including an empty file version when no file matched,
					// counts as needing an update.
					this.picSystemTick.Visible = false;
				}
			}
			else
				this.picSystemTick.Visible = false;
				
			
			this.txtAxisFile.Text = this.GetAxisFileVersion();
			
			if(PrintMate.GetFullAxisVersion(GetSystemChannel.CHANNEL_PILOT, ref version))
			{
				this.txtAxisPrinter.Text = version;

				// Unlike the System check, a parse failure here leaves the Axis tick visible.
				try
				{
					DateTime printerDate = this.GetDateTime(this.txtAxisPrinter.Text);
					DateTime fileDate = this.GetDateTime(this.txtAxisFile.Text);

					if(fileDate.Ticks > printerDate.Ticks)
						this.picAxisTick.Visible = false;
				}
				catch
				{
				}
			}
			else
				this.picAxisTick.Visible = false;

			// When both ticks stay visible, the designer text saying the firmware is OK is shown
			// unchanged.
			if(this.picSystemTick.Visible == false && this.picAxisTick.Visible == false)
			{
				this.txtNext.Text = "Need to update System and Axis firmware. Click Next to continue...";
			}
			else if(this.picSystemTick.Visible == false)
				this.txtNext.Text = "Need to update System firmware. Click Next to continue...";
			else if(this.picAxisTick.Visible == false)
				this.txtNext.Text = "Need to update Axis firmware. Click Next to continue...";

			this.txtNext.Visible = true;
		}

		#region Utility functions

		/// <summary>
		/// Reads only the tick visibility set by Load, so it reports STATUS_OK if called before
		/// Load.
		/// </summary>
		public int GetStatus()
		{
			if(this.picSystemTick.Visible == false && this.picAxisTick.Visible == false)
			{
				return STATUS_BOTH;
			}
			else if(this.picSystemTick.Visible == false)
				return STATUS_SYSTEM;
			else if(this.picAxisTick.Visible == false)
				return STATUS_AXIS;
			return STATUS_OK;
		}

		public DateTime GetDateTime(string vers)
		{
			
			// Expects digits in the form DDMMYY followed by two digits used as minutes. For
			// example, "15031207" gives 15 March 2012 at 00:07. Short or non-numeric input, or an
			// invalid date, throws.
			int day = int.Parse(vers.Substring(0, 2));
			int month = int.Parse(vers.Substring(2, 2));
			int year = int.Parse(vers.Substring(4, 2)) + 2000;
			int minutes = int.Parse(vers.Substring(6, 2));

			return new DateTime(year, month, day, 0, minutes, 0);
		}

		public DateTime GetDateTimeFromPath(string filename)
		{
			
			// The eight characters after the last underscore are taken as the version. For
			// "PMSYS_15031207.hex" that is "15031207".
			int pos = filename.LastIndexOf("_");

			if(pos != -1)
			{
				try
				{
					string vers = filename.Substring(pos + 1, 8);
					int day = int.Parse(vers.Substring(0, 2));
					int month = int.Parse(vers.Substring(2, 2));
					int year = int.Parse(vers.Substring(4, 2)) + 2000;
					int minutes = int.Parse(vers.Substring(6, 2));

					return new DateTime(year, month, day, 0, minutes, 0);
				}
				catch
				{
				}
			}
			// A default DateTime has zero ticks, the same as DateTime.MinValue, so unparsable
			// files never win the scans below.
			return new DateTime();
		}

		public int Is_PMES_File(string filename)
		{
			int val = 0;

			try
			{
				// Takes the text between the first underscore and the next dot and parses its
				// second-to-last character. For "PMSYS_15031237.hex" that is '3', which returns 1;
				// "15031207" gives '0', which returns 0. Any failure returns -1.
				val = int.Parse(filename.Split('_')[1].Split('.')[0].ToCharArray()[filename.Split('_')[1].Split('.')[0].ToCharArray().Length - 2].ToString());
			}
			catch
			{
				return -1;
			}

			if(val >= 3)
			{
				return 1;
			}
			return 0;
		}

		public string GetSystemFileVersion()
		{
			string systemFile = "";
			string preColorFile = "";
			string postColorFile = "";
			
			// Keeps the latest-dated file in each class, judged by its last-underscore suffix. The
			// comparison is strict, so on equal dates the first file listed wins, and files
			// classed -1 are ignored.
			string[] errorLogFiles = Directory.GetFiles(myConstants.folderProgramRoot, "PMSYS_*");

			if(errorLogFiles.Length > 0)
			{
				DateTime precolorFirmDate = DateTime.MinValue;
				DateTime postcolorFirmDate = DateTime.MinValue;
				int postColorInt = -1;

				for(int i = 0; i < errorLogFiles.Length; i++)
				{
					DateTime temp = this.GetDateTimeFromPath(errorLogFiles[i]);

					postColorInt = Is_PMES_File(errorLogFiles[i]);

					if(postColorInt == 1)
					{
						if(temp.Ticks > postcolorFirmDate.Ticks)
						{
							postcolorFirmDate = temp;
							postColorFile = errorLogFiles[i];
						}
					}
					else if(postColorInt == 0)
					{
						if(temp.Ticks > precolorFirmDate.Ticks)
						{
							precolorFirmDate = temp;
							preColorFile = errorLogFiles[i];
						}
					}
				}
			}

			// Colorflex uses the files classed 0; every other machine version uses those classed
			// 1.
			if(((MachineVersion)PrintMate.Version == MachineVersion.Colorflex))
			{
				systemFile = preColorFile;
			}
			else 
			{
				systemFile = postColorFile;
			}

			int pos = systemFile.LastIndexOf("_");

			// The substring cannot run short, because a file is only chosen after its
			// eight-character suffix parsed as a date.
			if(pos != -1)
				return systemFile.Substring(pos + 1, 8);
			return "";
		}

		public string GetAxisFileVersion()
		{
			string systemFile = "";
			string preColorFile = "";
			string postColorFile = "";

			// Same selection as GetSystemFileVersion, applied to PMAXIS_ files.
			string[] errorLogFiles = Directory.GetFiles(myConstants.folderProgramRoot, "PMAXIS_*");

			if(errorLogFiles.Length > 0)
			{
				DateTime precolorFirmDate = DateTime.MinValue;
				DateTime postcolorFirmDate = DateTime.MinValue;
				int postColorInt = -1;

				for(int i = 0; i < errorLogFiles.Length; i++)
				{
					DateTime temp = this.GetDateTimeFromPath(errorLogFiles[i]);

					postColorInt = Is_PMES_File(errorLogFiles[i]);

					if(postColorInt == 1)
					{
						if(temp.Ticks > postcolorFirmDate.Ticks)
						{
							postcolorFirmDate = temp;
							postColorFile = errorLogFiles[i];
						}
					}
					else if(postColorInt == 0)
					{
						if(temp.Ticks > precolorFirmDate.Ticks)
						{
							precolorFirmDate = temp;
							preColorFile = errorLogFiles[i];
						}
					}
				}
			}

			if(((MachineVersion)PrintMate.Version == MachineVersion.Colorflex))
			{
				systemFile = preColorFile;
			}
			else 
			{
				systemFile = postColorFile;
			}

			int pos = systemFile.LastIndexOf("_");

			if(pos != -1)
				return systemFile.Substring(pos + 1, 8);
			return "";

		}

		public string GetSystemVersion()
		{
			// Returns what Load displayed, which is empty before Load or when no file matched.
			return this.txtSystemFile.Text;
		}


		public string GetAxisVersion()
		{
			return this.txtAxisFile.Text;
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtSearching = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.txtSystemFile = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtSystemPrinter = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtAxisPrinter = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtAxisFile = new System.Windows.Forms.TextBox();
			this.picSystemTick = new System.Windows.Forms.Label();
			this.picAxisTick = new System.Windows.Forms.Label();
			this.txtNext = new System.Windows.Forms.Label();
			this.groupBox4.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtSearching
			// 
			this.txtSearching.AutoSize = true;
			this.txtSearching.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSearching.ForeColor = System.Drawing.Color.Black;
			this.txtSearching.Location = new System.Drawing.Point(52, 46);
			this.txtSearching.Name = "txtSearching";
			this.txtSearching.Size = new System.Drawing.Size(224, 15);
			this.txtSearching.TabIndex = 16;
			this.txtSearching.Text = "Checking if firmware needs updating...";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.picSystemTick);
			this.groupBox4.Controls.Add(this.label2);
			this.groupBox4.Controls.Add(this.txtSystemPrinter);
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Controls.Add(this.txtSystemFile);
			this.groupBox4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox4.Location = new System.Drawing.Point(151, 103);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(348, 55);
			this.groupBox4.TabIndex = 21;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "System Version";
			// 
			// txtSystemFile
			// 
			this.txtSystemFile.BackColor = System.Drawing.Color.White;
			this.txtSystemFile.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtSystemFile.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSystemFile.Location = new System.Drawing.Point(41, 20);
			this.txtSystemFile.Name = "txtSystemFile";
			this.txtSystemFile.ReadOnly = true;
			this.txtSystemFile.Size = new System.Drawing.Size(75, 15);
			this.txtSystemFile.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(6, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(30, 15);
			this.label1.TabIndex = 22;
			this.label1.Text = "File:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(145, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(46, 15);
			this.label2.TabIndex = 24;
			this.label2.Text = "Printer:";
			// 
			// txtSystemPrinter
			// 
			this.txtSystemPrinter.BackColor = System.Drawing.Color.White;
			this.txtSystemPrinter.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtSystemPrinter.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSystemPrinter.Location = new System.Drawing.Point(200, 20);
			this.txtSystemPrinter.Name = "txtSystemPrinter";
			this.txtSystemPrinter.ReadOnly = true;
			this.txtSystemPrinter.Size = new System.Drawing.Size(75, 15);
			this.txtSystemPrinter.TabIndex = 23;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.picAxisTick);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.txtAxisPrinter);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.txtAxisFile);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(151, 173);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(348, 55);
			this.groupBox1.TabIndex = 22;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Axis Version";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.ForeColor = System.Drawing.Color.Black;
			this.label3.Location = new System.Drawing.Point(145, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(46, 15);
			this.label3.TabIndex = 24;
			this.label3.Text = "Printer:";
			// 
			// txtAxisPrinter
			// 
			this.txtAxisPrinter.BackColor = System.Drawing.Color.White;
			this.txtAxisPrinter.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtAxisPrinter.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtAxisPrinter.Location = new System.Drawing.Point(200, 20);
			this.txtAxisPrinter.Name = "txtAxisPrinter";
			this.txtAxisPrinter.ReadOnly = true;
			this.txtAxisPrinter.Size = new System.Drawing.Size(75, 15);
			this.txtAxisPrinter.TabIndex = 23;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.ForeColor = System.Drawing.Color.Black;
			this.label4.Location = new System.Drawing.Point(6, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(30, 15);
			this.label4.TabIndex = 22;
			this.label4.Text = "File:";
			// 
			// txtAxisFile
			// 
			this.txtAxisFile.BackColor = System.Drawing.Color.White;
			this.txtAxisFile.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtAxisFile.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtAxisFile.Location = new System.Drawing.Point(41, 20);
			this.txtAxisFile.Name = "txtAxisFile";
			this.txtAxisFile.ReadOnly = true;
			this.txtAxisFile.Size = new System.Drawing.Size(75, 15);
			this.txtAxisFile.TabIndex = 0;
			// 
			// picSystemTick
			// 
			this.picSystemTick.AutoSize = true;
			this.picSystemTick.Font = new System.Drawing.Font("Wingdings", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(2)));
			this.picSystemTick.ForeColor = System.Drawing.Color.SteelBlue;
			this.picSystemTick.Location = new System.Drawing.Point(291, 11);
			this.picSystemTick.Name = "picSystemTick";
			this.picSystemTick.Size = new System.Drawing.Size(40, 36);
			this.picSystemTick.TabIndex = 23;
			this.picSystemTick.Text = "ü";
			// 
			// picAxisTick
			// 
			this.picAxisTick.AutoSize = true;
			this.picAxisTick.Font = new System.Drawing.Font("Wingdings", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(2)));
			this.picAxisTick.ForeColor = System.Drawing.Color.SteelBlue;
			this.picAxisTick.Location = new System.Drawing.Point(291, 11);
			this.picAxisTick.Name = "picAxisTick";
			this.picAxisTick.Size = new System.Drawing.Size(40, 36);
			this.picAxisTick.TabIndex = 25;
			this.picAxisTick.Text = "ü";
			// 
			// txtNext
			// 
			this.txtNext.AutoSize = true;
			this.txtNext.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtNext.ForeColor = System.Drawing.Color.Black;
			this.txtNext.Location = new System.Drawing.Point(267, 293);
			this.txtNext.Name = "txtNext";
			this.txtNext.Size = new System.Drawing.Size(219, 15);
			this.txtNext.TabIndex = 23;
			this.txtNext.Text = "Firmware OK. Click Next to continue...";
			this.txtNext.Visible = false;
			// 
			// installStep3
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.txtNext);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.txtSearching);
			this.Name = "installStep3";
			this.Size = new System.Drawing.Size(650, 330);
			this.Load += new System.EventHandler(this.installStep3_Load);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
