/*
 * Runs a timer-driven firmware update wizard for an attached device. On the first tick, Start
 * compares the version in the newest PMSYS_ and PMAXIS_ hex file names with what the device
 * reports, and then picks the first mode. Each later tick does one step, sets mode and restarts
 * the timer, until MODE_FINISH shows endMessage and closes the form. A system update saves device
 * properties, uploads through the bootstrap, waits for a reset and restores the properties; an
 * axis update sends one hex image to nine modules in turn. Both paths parse the hex file into the
 * shared datalist/datastat buffers and stream them out in 64-byte blocks, with dataptr tracking
 * the position.
 */
namespace ObjectCollections
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	public class UploadFirmware : System.Windows.Forms.Form
	{

		/// <summary>
		/// Set by UploadSystemSoftware from the bootstrap version; when true, the system SendBlock
		/// reads each block back and compares it.
		/// </summary>
		public bool verify=false;
		/// <summary>
		/// Values for mode, dispatched by timer1_Tick; the switch only needs them to be distinct.
		/// </summary>
		public const int MODE_START=0;
		public const int MODE_SYSTEM_UPLOAD=1;
		public const int MODE_START_RESET_PM_AFTER_SYSTEM_UPLOAD=2;
		public const int MODE_WAIT_FOR_RESET_AFTER_SYSTEM_UPLOAD=3;
		public const int MODE_FINISH=4;
		public const int MODE_START_AXIS_UPLOAD=6;
		public const int MODE_AXIS_UPLOAD=7;
		public const int MODE_START_SYSTEM_UPLOAD=8;
		public const int MODE_SAVE_PROPERTIES=9;
		public const int MODE_RESTORE_PROPERTIES=10;
		public const int MODE_FINAL_RESET=11;
		/// <summary>
		/// Image bytes parsed from a hex file, one entry per address, starting at the address
		/// dataptr held when LoadHex ran. Being static, both buffers are shared by every instance
		/// of the form.
		/// </summary>
		private static ArrayList datalist = new ArrayList();
		/// <summary>
		/// Parallel to datalist: 1 where the byte came from a data record, 0 where it is gap
		/// padding; both senders emit 255 for padding entries.
		/// </summary>
		private static ArrayList datastat = new ArrayList();
		/// <summary>
		/// ParseHex skips data records whose address exceeds this; both upload paths set it to
		/// 65535, which no four-digit hex address can exceed.
		/// </summary>
		public long maxCode = 30720;
		private System.Windows.Forms.CheckBox chkSystem;
		private System.Windows.Forms.CheckBox chkAxis;
		private System.Windows.Forms.GroupBox grpInfo;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progress1;
		private System.Windows.Forms.ProgressBar progress2;
		private System.Windows.Forms.TextBox txtSystemVersion;
		private System.Windows.Forms.TextBox txtAxisVersion;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Does double duty: while parsing it is the next address to fill, and after loading it is
		/// reset to 0 and becomes the index of the next datalist byte to send.
		/// </summary>
		private int dataptr = 0;
		/// <summary>
		/// Consecutive verification failures for the current block; it is only displayed and does
		/// not end the retry loop.
		/// </summary>
		public int retrycount=0;

		/// <summary>
		/// Current step of the wizard; because the designer enables timer1, the first tick runs
		/// Start.
		/// </summary>
		private int mode = MODE_START;
		private bool uploadAxis=false;
		private bool uploadSystem=false;
		/// <summary>
		/// Shown by MODE_FINISH; failing steps overwrite it, so the final dialog reports the last
		/// message set.
		/// </summary>
		private string endMessage="PrintMate firmware updated.";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Device address of the first axis block; uploadAxisSoftware also parses from here, so
		/// datalist index 0 lines up with it.
		/// </summary>
		public ushort startAddress=0x600;

		public UploadFirmware()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Picks the PMSYS_ file with the latest creation time in the program folder and returns
		/// the eight characters after its last underscore, e.g. PMSYS_12345678.hex gives 12345678.
		/// Returns an empty string when no file matches; fewer than eight characters after the
		/// underscore make Substring throw.
		/// </summary>
		public string GetSystemFileVersion()
		{
			string[] fileNames;
			fileNames = System.IO.Directory.GetFiles(Common.myConstants.folderProgramRoot,"PMSYS_*");
			if(fileNames.Length>0)
			{
				int pos;
				string newFileName=fileNames[0];
				System.DateTime newCreation = System.IO.File.GetCreationTime(newFileName);
				System.DateTime nextCreation;
				for(int i=1;i<fileNames.Length;i++)
				{
					nextCreation=System.IO.File.GetCreationTime(fileNames[i]);
					// Strictly greater, so on equal creation times the file listed first wins.
					if(nextCreation.Ticks>newCreation.Ticks)
					{
						newFileName=fileNames[i];
						newCreation=nextCreation;
					}
				}

				pos = newFileName.LastIndexOf("_");
				if(pos!=-1)
				{
					return(newFileName.Substring(pos+1,8));
				}
			}
			return("");
		}

		/// <summary>
		/// Same selection as GetSystemFileVersion, applied to PMAXIS_ files.
		/// </summary>
		public string GetAxisFileVersion()
		{
			string[] fileNames;
			fileNames = System.IO.Directory.GetFiles(Common.myConstants.folderProgramRoot,"PMAXIS_*");
			if(fileNames.Length>0)
			{
				int pos;
				string newFileName=fileNames[0];
				System.DateTime newCreation = System.IO.File.GetCreationTime(newFileName);
				System.DateTime nextCreation;
				for(int i=1;i<fileNames.Length;i++)
				{
					nextCreation=System.IO.File.GetCreationTime(fileNames[i]);
					if(nextCreation.Ticks>newCreation.Ticks)
					{
						newFileName=fileNames[i];
						newCreation=nextCreation;
					}
				}

				pos = newFileName.LastIndexOf("_");
				if(pos!=-1)
				{
					return(newFileName.Substring(pos+1,8));
				}
			}
			return("");
		}

		/// <summary>
		/// Reads eight digits as two-digit day, month and year, plus a fourth pair that lands in
		/// the minutes slot, e.g. 25120314 becomes day 25, month 12, year 3, minute 14. The result
		/// is only compared with another value built the same way. Non-digits, fewer than eight
		/// characters or an invalid day or month throw.
		/// </summary>
		public DateTime GetDateTime(string vers)
		{
			int dd,mm,yy,hh;
			dd = int.Parse(vers.Substring(0,2));
			mm = int.Parse(vers.Substring(2,2));
			yy = int.Parse(vers.Substring(4,2));
			hh = int.Parse(vers.Substring(6,2));
			return new DateTime(yy,mm,dd,0,hh,0);
		}

		private void UploadFirmware_Load(object sender, System.EventArgs e)
		{
			// Placeholders until Start fills in the file versions.
			txtSystemVersion.Text="????????";
			txtAxisVersion.Text="????????";

		}

		/// <summary>
		/// For each firmware kind, finds the file version, asks the device for its version, and
		/// marks an upload as needed when the device cannot answer or the file is newer. A missing
		/// file sets endMessage and leaves that kind skipped.
		/// </summary>
		private void Start()
		{
			txtStatus.Text="Retrieving system file version...";
			txtSystemVersion.Text=GetSystemFileVersion();
			uploadSystem=false;
			switch(txtSystemVersion.Text)
			{
				case "":
					endMessage="Error! Cannot find file PMSYS_xxxxxxxx.hex";
					break;
				default:
					txtStatus.Text="Retrieving system version...";
					string s="";
					// Any failure to read the device version forces the upload rather than
					// skipping it.
					if(PrintMate.GetFullVersion(ref s))
					{
						System.DateTime fileDate,systemDate;
	
						systemDate=GetDateTime(s);
						fileDate=GetDateTime(txtSystemVersion.Text);

						if(fileDate.Ticks>systemDate.Ticks)
							uploadSystem=true;
					
					}
					else
					{
						uploadSystem=true;
					}
					break;
			}
		


			txtStatus.Text="Retrieving axis file version...";
			txtAxisVersion.Text=GetAxisFileVersion();
			uploadAxis=false;
			switch(txtAxisVersion.Text)
			{
				case "":
					endMessage="Error! Cannot find file PMAXIS_xxxxxxxx.hex";
					break;
				default:

					txtStatus.Text="Retrieving axis version...";
					string s="";
					// Only module 6 is queried, yet the decision covers all nine modules the axis
					// upload writes. A reply that isn't eight characters long also forces the
					// upload, since GetDateTime needs eight digits.
					if(PrintMate.GetFullAxisVersion((byte)6,ref s))
					{
						if(s.Length!=8)
							uploadAxis=true;
						else
						{
							System.DateTime fileDate,axisDate;
	
							axisDate=GetDateTime(s);
							fileDate=GetDateTime(txtAxisVersion.Text);
							if(fileDate.Ticks>axisDate.Ticks)
								uploadAxis=true;
						}
					
					}
					else
					{
						uploadAxis=true;
					}
					break;
		
			
			}

			// A tick in a disabled check box marks firmware that is already current; the upload
			// steps tick it on success.
			if(!uploadSystem && txtSystemVersion.Text!="")chkSystem.Checked=true;
			if(!uploadAxis && txtAxisVersion.Text!="")chkAxis.Checked=true;

			// The system upload goes first; after it, MODE_RESTORE_PROPERTIES moves on to the axis
			// upload when uploadAxis is set.
			if(uploadSystem)
			{
				mode=MODE_START_SYSTEM_UPLOAD;
			}
			else
			{
				if(uploadAxis)
				{
					mode=MODE_START_AXIS_UPLOAD;
				}
				else
				{
					mode=MODE_FINISH;
					// A missing file keeps its error message.
					if(txtSystemVersion.Text!="" && txtAxisVersion.Text!="")
						endMessage="PrintMate firmware is up to date.";
				}
			}
			timer1.Start();
		}

		/// <summary>
		/// Writes one 64-byte block through the bootstrap. Returns 0 on success, -1 when no reply
		/// byte arrives within 1000 ms or the read-back fails, and -2 when the read-back differs.
		/// It consumes up to 64 bytes of datalist from dataptr, so a caller retrying a block must
		/// rewind dataptr first.
		/// </summary>
		private int SendBlock(uint blocknum,bool retrying)
		{
			PrintMate.SendCommand((byte)68);
			PrintMate.SendByte(68);
			byte[] block = new byte[68];
			int n=0;

			// Block addresses start at 0x400; e.g. blocknum 2 gives 0x480, sent low byte first as
			// 0x80, 0x04, 0x00.
			uint adr = (uint)0x400 + blocknum * 64;
			block[n]=Convert.ToByte(adr&0xff);n++;
			adr>>=8;
			block[n]=Convert.ToByte(adr&0xff);n++;
			adr>>=8;
			block[n]=Convert.ToByte(adr&0xff);n++;


			int cnt=0;
			// Progress advances one step per byte only on the first attempt, so a retried block
			// isn't counted twice.
			while(dataptr<datalist.Count && cnt<64)
			{
				if(datastat[dataptr].ToString()=="1")block[n]=Convert.ToByte(datalist[dataptr]);
				else block[n]=255;
				if(!retrying && progress1!=null)
				{
					progress1.Value+=1;
				}
				n++;
				dataptr++;
				cnt++;
			}
			// The last block is padded to a full 64 bytes with 255.
			while(cnt<64)
			{
				block[n]=255;
				n++;
				if(!retrying && progress1!=null)
				{
					progress1.Value+=1;
				}
				cnt++;
			}
			// Final byte of the 68: three address bytes, 64 data bytes and this zero.
			block[n]=0;

			PrintMate.cp.SendByte(block);


			byte b1=0;
			// Only the arrival of a byte within 1000 ms is checked; its value isn't examined.
			if(!PrintMate.cp.ReadByte(ref b1,1000))
				return -1;

			System.Threading.Thread.Sleep(20);

			// Requests the 64 bytes at the same address and compares them with block[3] through
			// block[66].
			if(verify)
			{
				byte[] block2 = new byte [68];
				PrintMate.SendCommand((byte)67);
				PrintMate.SendByte(3);
					adr = (uint)0x400 + blocknum * 64;
					PrintMate.SendByte(Convert.ToByte(adr&0xff));
					adr>>=8;
					PrintMate.SendByte(Convert.ToByte(adr&0xff));
					adr>>=8;
					PrintMate.SendByte(Convert.ToByte(adr&0xff));
				if(!PrintMate.ReadBytes(64,10000,ref block2))
					return -1;
				for(int i=0;i<64;i++)
				{
					if(block[3+i]!=block2[i])
					{
						return -2;
					}

				}
			}
			return 0;
		}

		/// <summary>
		/// Handles one Intel HEX line. Only data records (type 00) with a nonzero length are used;
		/// other record types, including extended address records, are ignored, and the checksum
		/// isn't read.
		/// </summary>
		private void ParseHex(string s)
		{
			if(s.Length==0 || s[0]!=':')
				return;

			int recordLength,recordType;
			int data;
			recordLength=int.Parse(s.Substring(1,2),System.Globalization.NumberStyles.AllowHexSpecifier);
			if(recordLength>0)
			{
				recordType=int.Parse(s.Substring(7,2),System.Globalization.NumberStyles.AllowHexSpecifier);
				if(recordType==0)
				{
					// The 16-bit record address. Bytes are appended in file order, so datalist
					// index i holds address (initial dataptr + i) only while records run in
					// ascending order.
					long adr = long.Parse(s.Substring(3,4),System.Globalization.NumberStyles.AllowHexSpecifier);
					if(adr>maxCode)
					{
						return;
					}
					// Gaps are filled with 255 flagged 0; e.g. with dataptr at 0x404 and a record
					// at 0x406, two padding entries come before the record's bytes.
					while(dataptr<adr)
					{
						datalist.Add(255);
						datastat.Add(0);
						dataptr++;
					}

					for(int i=0;i<recordLength;i++)
					{
						data=int.Parse(s.Substring(9+i*2,2),System.Globalization.NumberStyles.AllowHexSpecifier);
						datalist.Add(data);
						datastat.Add(1);
						dataptr++;
					}
				}
			}
		}
		/// <summary>
		/// Clears both buffers, then parses the file line by line. Returns false when the file
		/// doesn't exist; read errors throw. Callers set dataptr and maxCode first, because
		/// ParseHex reads them.
		/// </summary>
		private  bool LoadHex(string filename)
		{
			bool done=false;
			datalist.Clear();
			datastat.Clear();
			if(System.IO.File.Exists(filename))
			{
				System.IO.StreamReader file = System.IO.File.OpenText(filename);
				if (file != null)
				{
					string line = file.ReadLine();
					while (line != null)
					{
						ParseHex(line);
						line = file.ReadLine();
					}

					file.Close();
					done=true;
				}
			}
			return done;
		}


		/// <summary>
		/// Needs the port to open, the device to enter bootstrap and a parsable bootstrap version;
		/// any of these failing, or an exception inside the try, yields false.
		/// </summary>
		public bool UploadSystemSoftware()
		{
			bool ok=false;
			if(PrintMate.GetComPort()!=null && PrintMate.cp.Open())
			{
				txtStatus.Text="PrintMate goto bootstrap";
				txtStatus.Update();

				if(PrintMate.GotoBootstrap())
				{
					string s="";
					if(PrintMate.GetBootstrapVersion(ref s))
					{
						double d=0;
						try
						{
							d=double.Parse(s);
							verify=false;
							// Read-back verification is used only for bootstrap versions 1.6 and
							// above.
							if(d>=1.6)
								verify=true;
							dataptr=0x400; // 1K in can not be written
							maxCode=65535;
							string hexFile="PMSYS_"+txtSystemVersion.Text+".hex";
							hexFile=Common.myConstants.folderProgramRoot+hexFile;
							if(!LoadHex(hexFile))return false;
							dataptr=0;
							uint blockNum=0;

							if(progress1!=null)
							{
								// Rounded one block past the data: 130 bytes give (2+1)*64 = 192,
								// exactly what three blocks add, while 128 bytes stop the bar at
								// 128 of 192, so the bar never overflows.
								progress1.Maximum=(datalist.Count/64+1)*64;
								progress1.Minimum=0;
								progress1.Visible=true;
							}
							txtStatus.Text="Uploading...";
							txtStatus.Update();
							bool retrying=false;
							int retryPos=dataptr;
							retrycount=0;

							while(dataptr<datalist.Count)
							{
								// On -2, dataptr returns to the start of the failed block and the
								// block is resent with progress frozen; there is no retry limit.
								switch(SendBlock(blockNum,retrying))
								{
									case -1:
										if(progress1!=null)
										{
											progress1.Value=0;
											progress1.Visible=false;
										}
										txtStatus.Text="Upload failed";
										txtStatus.Update();
										PrintMate.Close();
										return false;
									case 0:
										retrycount=0;
										txtStatus.Text="Uploading...";
										txtStatus.Update();
										retryPos=dataptr;
										retrying=false;
										blockNum++;
										break;
									case -2:
										retrycount++;
										txtStatus.Text="Retrying:"+retrycount.ToString();
										txtStatus.Update();
										dataptr=retryPos;
										retrying=true;
										break;
								}
							}
							PrintMate.Close();
							if(progress1!=null)
							{
								progress1.Value=0;
								progress1.Visible=false;
							}
							txtStatus.Text="Uploading complete";
							txtStatus.Update();
							ok=true;
						}
						catch
						{
						}
					}
				}
			}
			return ok;

		}

		/// <summary>
		/// Uploads to nine modules in the fixed order shown and stops at the first failure.
		/// progress1 counts finished modules while progress2 tracks bytes within one module.
		/// </summary>
		public bool UploadAxisSoftware()
		{
			progress1.Visible=true;
			progress1.Maximum=9;
			progress1.Minimum=0;
			progress1.Value=0;
			progress1.Update();


			txtStatus.Text="Updating Axis 1...";
			txtStatus.Update();

			if (uploadAxisSoftware((byte)7))
			{
				progress1.Value+=1;
				txtStatus.Text="Updating Axis 2...";
				txtStatus.Update();
				if (uploadAxisSoftware((byte)8))
				{
					progress1.Value+=1;
					txtStatus.Text="Updating Conveyor...";
					txtStatus.Update();
					if (uploadAxisSoftware((byte)0))
					{
						progress1.Value+=1;
						txtStatus.Text="Updating Dispense Arm...";
						txtStatus.Update();
						if (uploadAxisSoftware((byte)5))
						{
							progress1.Value+=1;
							txtStatus.Text="Updating Carousel...";
							txtStatus.Update();
							if (uploadAxisSoftware((byte)6))
							{
								progress1.Value+=1;
								txtStatus.Text="Updating Flipover...";
								txtStatus.Update();
								if (uploadAxisSoftware((byte)3))
								{
									progress1.Value+=1;
									txtStatus.Text="Updating PrintHead X...";
									txtStatus.Update();
									if (uploadAxisSoftware((byte)2))
									{
										progress1.Value+=1;
										txtStatus.Text="Updating PrintHead Y...";
										txtStatus.Update();
										if (uploadAxisSoftware((byte)1))
										{
											progress1.Value+=1;
											
											txtStatus.Text="Updating Tape...";
											txtStatus.Update();
											if (uploadAxisSoftware((byte)4))
											{
												progress1.Visible=false;
												progress2.Visible=false;
												return true;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Reloads the axis hex file for each module, parsing from startAddress. It then sends
		/// blocks with the same retry rule as the system upload: -1 aborts, and -2 rewinds dataptr
		/// to retryPos and resends.
		/// </summary>
		public bool uploadAxisSoftware(byte moduleID)
		{
			dataptr=startAddress;
			maxCode=65535;
			string hexFile="PMAXIS_"+txtAxisVersion.Text+".hex";

			hexFile=Common.myConstants.folderProgramRoot+hexFile;
			if(!LoadHex(hexFile))return false;
			dataptr=0;
			ushort blockNum=0;

			if(progress2!=null)
			{
				progress2.Maximum=(datalist.Count/64+1)*64;
				progress2.Minimum=0;
			}

			bool retrying=false;
			ushort retryPos=(ushort)dataptr;
			retrycount=0;

			while(dataptr<datalist.Count)
			{
				switch(SendBlock(blockNum,retrying,moduleID))
				{
					case -1:
						if(progress2!=null)
						{
							progress2.Value=0;
							progress2.Visible=false;
						}
						MessageBox.Show("Upload failed!");
						return false;
					case 0:
						retrycount=0;
						retryPos=(ushort)dataptr;
						retrying=false;
						blockNum++;
						break;
					case -2:
						retrycount++;
						dataptr=retryPos;
						retrying=true;
						break;
				}
			}

			if(progress2!=null)
			{
				progress2.Value=0;
			}
			return true;
		}

		/// <summary>
		/// Opens the port for each block and closes it on every later exit. Writes 64 bytes for
		/// moduleID at startAddress + blocknum*64, then always reads them back and compares.
		/// Convert.ToUInt16 throws once the address passes 65535, e.g. blocknum 1000 gives 0x600 +
		/// 64000 = 65536.
		/// </summary>
		private int SendBlock(ushort blocknum,bool retrying,byte moduleID)
		{
			if(!PrintMate.Open()) return -1;

			Common.Command c = new Common.Command((byte)34);
			c.Add((byte)67);
			c.Add(moduleID);
			c.Add(Convert.ToUInt16(startAddress+blocknum*64));


			int i=0;
			while(dataptr<datalist.Count && i<64)
			{
				if(datastat[dataptr].ToString()=="1")c.Add(Convert.ToByte(datalist[dataptr]));
				else c.Add((byte)255);

				if(!retrying && progress2!=null)
				{
					progress2.Value+=1;
				}
				dataptr++;
				i++;
			}
			while(i<64)
			{
				c.Add((byte)255);
				if(!retrying && progress2!=null)
				{
					progress2.Value+=1;
				}
				i++;
			}

			byte b = 0;
			// Waits up to 2000 ms for one reply byte; its value isn't checked.
			if(!PrintMate.SendCommandReturnByte(c.buffer,2000,ref b))
			{
				PrintMate.Close();
				MessageBox.Show("Error writing block");
				return -1;
			}

			Common.Command c2 = new Common.Command((byte)35);
			c2.Add((byte)3);
			c2.Add(moduleID);
			c2.Add(Convert.ToUInt16(startAddress+blocknum*64));
			if(!PrintMate.SendCommand(c2.buffer))
			{
				PrintMate.Close();
				MessageBox.Show("Error reading block");
				return -1;
			}
			byte[] block2=new byte[64];
			if(PrintMate.ReadBytes(64,1000,ref block2))
			{
				for(int n=0;n<64;n++)
				{
					if(c.buffer[5+n]!=block2[n])
					{
						PrintMate.Close();
						MessageBox.Show("Error verifying block");
						return -2;
					}

				}
				PrintMate.Close();
			}
			else
			{
				PrintMate.Close();
				MessageBox.Show("Error reading block");
				return -1;
			}

			return 0;
		}
		/// <summary>
		/// Stops the timer before each step, because steps show message boxes and run long uploads
		/// whose message loops would otherwise deliver more ticks and re-enter. Every case except
		/// MODE_FINISH restarts the timer after setting the next mode.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Stop();
			switch(mode)
			{
				case MODE_START:
					Start();
					break;
				case MODE_SAVE_PROPERTIES:
					// Device properties are saved before the system upload and written back in
					// MODE_RESTORE_PROPERTIES.
					if(PrintMate.SaveProperties("PrintMateRaw"))
						mode=MODE_SYSTEM_UPLOAD;
					else
					{
						endMessage="Failed to save properties...";
						mode=MODE_FINISH;
					}
					timer1.Start();
					break;

				case MODE_SYSTEM_UPLOAD:
					if(UploadSystemSoftware())
					{
						chkSystem.Checked=true;
						MessageBox.Show("PrintMate firmware updated.\n\nPlease switch PrintMate off and on again for the new firmware to take effect.\n\nThen click OK.");
						mode=MODE_WAIT_FOR_RESET_AFTER_SYSTEM_UPLOAD;
					}
					else
					{
						endMessage="System upload failed!";
						mode=MODE_FINISH;
					}
					timer1.Start();
					break;

				case MODE_WAIT_FOR_RESET_AFTER_SYSTEM_UPLOAD:
					txtStatus.Text="Waiting for PrintMate to reset...";
					txtStatus.Update();
					System.Threading.Thread.Sleep(3000);
					Common.Command c = new Common.Command((byte)49);
					c.Add((byte)0);
					byte reply=0;
					// Waits up to 60 s for the device to answer after the power cycle; the result
					// is ignored and the flow continues either way.
					PrintMate.SendCommandReturnByte(c.buffer, 60000,ref reply);
					PrintMate.Close();
					mode=MODE_RESTORE_PROPERTIES;
					timer1.Start();
					break;
				case MODE_RESTORE_PROPERTIES:
					PrintMate.LoadProperties("PrintMateRaw");
					txtStatus.Text="PrintMate properties uploaded.";
					txtStatus.Update();

					if(uploadAxis)
					{
						mode=MODE_START_AXIS_UPLOAD;
					}
					else
					{
						MessageBox.Show("PrintMate properties uploaded.\n\nPlease switch PrintMate off and on again for the new properties to take effect.\n\nThen click OK.");
						mode=MODE_FINAL_RESET;
					}
					timer1.Start();
					break;

				case MODE_FINISH:
					MessageBox.Show(endMessage);
					Close();
					break;
				case MODE_FINAL_RESET:
					txtStatus.Text="Waiting for PrintMate to reset...";
					txtStatus.Update();
					System.Threading.Thread.Sleep(3000);
					// Same reset wait as after the system upload, reusing c and reply declared in
					// that earlier case of the same switch.
					c = new Common.Command((byte)49);
					c.Add((byte)0);
					reply=0;
					PrintMate.SendCommandReturnByte(c.buffer, 60000,ref reply);
					PrintMate.Close();
					mode=MODE_FINISH;
					timer1.Start();
					break;
				case MODE_START_AXIS_UPLOAD:
					grpInfo.Text="Axis Firmware";

					progress1.Visible=true;
					progress2.Visible=true;

					txtStatus.Text="Waiting to upload PMAXIS_"+txtAxisVersion.Text+".hex";
					txtStatus.Update();
					// The user must restart the device into programming mode by hand; only a Yes
					// in the next dialog lets the upload proceed.
					MessageBox.Show("Please switch PrintMate off.\n\nWait 5 seconds.\n\nSwitch PrintMate back on whilst pressing the top left 'Enter' key on the PrintMate LCD panel.","Instruction",MessageBoxButtons.OK,MessageBoxIcon.Information);
					if(MessageBox.Show("Confirm the PrintMate LCD is showing 'Programming Mode'","Confirm",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
					{
						mode=MODE_AXIS_UPLOAD;
					}
					else
					{
						endMessage="PrintMate not in programming mode";
						mode=MODE_FINISH;
					}
					timer1.Start();
					break;
				case MODE_AXIS_UPLOAD:
					if(UploadAxisSoftware())
					{
						chkAxis.Checked=true;
						MessageBox.Show("PrintMate firmware updated.\n\nPlease switch PrintMate off and on again for the new firmware to take effect.\n\nThen click OK.");
						mode=MODE_FINAL_RESET;
					}
					else
					{
						endMessage="Failed to upload Axis firmware";
						mode=MODE_FINISH;
					}
					timer1.Start();
					break;
				// System path order: this confirmation, then MODE_SAVE_PROPERTIES,
				// MODE_SYSTEM_UPLOAD, the reset wait and MODE_RESTORE_PROPERTIES.
				case MODE_START_SYSTEM_UPLOAD:
					txtStatus.Text="Waiting to upload PMSYS_"+txtSystemVersion.Text+".hex";
					MessageBox.Show("Please switch PrintMate off.\n\nWait 5 seconds.\n\nSwitch PrintMate back on whilst pressing the top left 'Enter' key on the PrintMate LCD panel.","Instruction",MessageBoxButtons.OK,MessageBoxIcon.Information);
					if(MessageBox.Show("Confirm the PrintMate LCD is showing 'Programming Mode'","Confirm",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
					{
						mode=MODE_SAVE_PROPERTIES;
					}
					else
					{
						endMessage="PrintMate not in programming mode";
						mode=MODE_FINISH;
					}
					timer1.Start();
					break;
			}
		}



		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.chkSystem = new System.Windows.Forms.CheckBox();
			this.chkAxis = new System.Windows.Forms.CheckBox();
			this.grpInfo = new System.Windows.Forms.GroupBox();
			this.progress2 = new System.Windows.Forms.ProgressBar();
			this.progress1 = new System.Windows.Forms.ProgressBar();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtSystemVersion = new System.Windows.Forms.TextBox();
			this.txtAxisVersion = new System.Windows.Forms.TextBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.grpInfo.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkSystem
			// 
			this.chkSystem.AutoSize = true;
			this.chkSystem.Enabled = false;
			this.chkSystem.Location = new System.Drawing.Point(12, 148);
			this.chkSystem.Name = "chkSystem";
			this.chkSystem.Size = new System.Drawing.Size(102, 17);
			this.chkSystem.TabIndex = 0;
			this.chkSystem.Text = "System firmware";
			this.chkSystem.UseVisualStyleBackColor = true;
			// 
			// chkAxis
			// 
			this.chkAxis.AutoSize = true;
			this.chkAxis.Enabled = false;
			this.chkAxis.Location = new System.Drawing.Point(12, 177);
			this.chkAxis.Name = "chkAxis";
			this.chkAxis.Size = new System.Drawing.Size(87, 17);
			this.chkAxis.TabIndex = 1;
			this.chkAxis.Text = "Axis firmware";
			this.chkAxis.UseVisualStyleBackColor = true;
			// 
			// grpInfo
			// 
			this.grpInfo.Controls.Add(this.progress2);
			this.grpInfo.Controls.Add(this.progress1);
			this.grpInfo.Controls.Add(this.txtStatus);
			this.grpInfo.Controls.Add(this.label1);
			this.grpInfo.Location = new System.Drawing.Point(12, 201);
			this.grpInfo.Name = "grpInfo";
			this.grpInfo.Size = new System.Drawing.Size(351, 126);
			this.grpInfo.TabIndex = 2;
			this.grpInfo.TabStop = false;
			this.grpInfo.Text = "System firmware";
			// 
			// progress2
			// 
			this.progress2.Location = new System.Drawing.Point(10, 91);
			this.progress2.Name = "progress2";
			this.progress2.Size = new System.Drawing.Size(325, 23);
			this.progress2.TabIndex = 3;
			this.progress2.Visible = false;
			// 
			// progress1
			// 
			this.progress1.Location = new System.Drawing.Point(10, 62);
			this.progress1.Name = "progress1";
			this.progress1.Size = new System.Drawing.Size(325, 23);
			this.progress1.TabIndex = 2;
			this.progress1.Visible = false;
			// 
			// txtStatus
			// 
			this.txtStatus.Location = new System.Drawing.Point(50, 24);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.Size = new System.Drawing.Size(285, 20);
			this.txtStatus.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(37, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Status";
			// 
			// txtSystemVersion
			// 
			this.txtSystemVersion.Location = new System.Drawing.Point(120, 146);
			this.txtSystemVersion.Name = "txtSystemVersion";
			this.txtSystemVersion.ReadOnly = true;
			this.txtSystemVersion.Size = new System.Drawing.Size(93, 20);
			this.txtSystemVersion.TabIndex = 3;
			// 
			// txtAxisVersion
			// 
			this.txtAxisVersion.Location = new System.Drawing.Point(120, 175);
			this.txtAxisVersion.Name = "txtAxisVersion";
			this.txtAxisVersion.ReadOnly = true;
			this.txtAxisVersion.Size = new System.Drawing.Size(93, 20);
			this.txtAxisVersion.TabIndex = 4;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(12, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(335, 39);
			this.label2.TabIndex = 5;
			this.label2.Text = "Please follow any instructions and wait until this dialog box closes automatically" +
				".";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(7, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(335, 33);
			this.label3.TabIndex = 6;
			this.label3.Text = "Please do NOT turn PrintMate off unless instructed to by this update procedure.";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.ForeColor = System.Drawing.Color.Red;
			this.groupBox1.Location = new System.Drawing.Point(12, 43);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(351, 91);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Warning";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(7, 49);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(335, 33);
			this.label4.TabIndex = 7;
			this.label4.Text = "Even if a progress bar appears to freeze please allow dialog box to close automat" +
				"ically.";
			// 
			// UploadFirmware
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(375, 340);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtAxisVersion);
			this.Controls.Add(this.txtSystemVersion);
			this.Controls.Add(this.grpInfo);
			this.Controls.Add(this.chkAxis);
			this.Controls.Add(this.chkSystem);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "UploadFirmware";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Update PrintMate firmware";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.UploadFirmware_Load);
			this.grpInfo.ResumeLayout(false);
			this.grpInfo.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
