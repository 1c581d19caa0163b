/*
 * Drives a PrintMate device over a serial link and keeps its numbered settings in a shared
 * in-memory table. Static helpers find the device entry and its first output ComPort, open it,
 * send short command frames and read the replies. A background search sends a status probe to each
 * serial port to learn which one answers. Settings are stored in the static properties table under
 * the decimal text of even ids 0 to 120: downloadProperties fills the table from the device,
 * uploadProperties writes it back, and SaveProperties and LoadProperties move it to and from XML
 * files. The instance properties show the same table in a property grid, so edits stay local until
 * an upload or SetProperty sends them.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;

namespace ObjectCollections
{	
	/// <summary>
	/// Connection state, the settings table and the version cache are all static. Every PrintMate
	/// instance therefore reads and writes the same values, and an instance exists only to give the
	/// property grid something to bind to.
	/// </summary>
	public class PrintMate
	{
        /// <summary>
        /// Values held by the version cache. VERSION_UNKNOWN means no version reply has been parsed
        /// yet, and the Version getter asks the device again while the cache holds it.
        /// </summary>
        public const int VERSION_UNKNOWN = -1;
        public const int VERSION_PM1 = 1;
        public const int VERSION_PM2 = 2;

        /// <summary>
        /// ClampMode exposes these two texts. The table stores them as "0" for Normal and "1" for
        /// SecureSette.
        /// </summary>
        public const string CLAMP_MODE_NORMAL = "Normal";
        public const string CLAMP_MODE_SECURE_SETTE = "SecureSette";

        /// <summary>
        /// Status bytes. doSearch and OK compare the device's reply to the 0x15 probe with PM_OK
        /// and PM_OFFLINE. PM_NOT_FOUND equals the zero that GetStatus starts from.
        /// </summary>
        public const int PM_NOT_FOUND = 0;
        public const int PM_OK = 1;
        public const int PM_OFFLINE = 2;

        // Rack (collection) command codes and the rack-type property id, cast to byte by callers.
        public enum commands : byte { PMC_ScrollRack = Common.Command.CMD_INDEX_COLLECTION, PMC_RackEjectLoad = Common.Command.CMD_EJECT_COLLECTION }
        /// <summary>
        /// Property id for the rack type, taken from Common.Command and cast to byte by callers,
        /// like the command codes above.
        /// </summary>
        public enum object_record : byte { PMOR_RackType = Common.Command.PROP_COLLECTION_PRESENT }

        /// <summary>
        /// Set only by the Version getter, and only after a version string parses.
        /// downloadProperties and uploadProperties read this field directly, so they see
        /// VERSION_UNKNOWN unless Version has been read before they run.
        /// </summary>
        static int version = VERSION_UNKNOWN;

		/// <summary>
		/// Shared settings table. Keys are the decimal text of property ids, for example id 0x74 is
		/// stored under "116", and values are numbers as text.
		/// </summary>
		public static Common.itemVal properties = new Common.itemVal();

		/// <summary>
		/// Both are filled lazily by GetDevice and GetComPort and then kept for later calls.
		/// doSearch rewrites cp.Port when it finds the device on another port.
		/// </summary>
		public static Device device = null;
		public static ComPort cp = null;

		public static string lastError = "";

		/// <summary>
		/// Written by the search thread and read by Search, always under foundPortLock.
		/// </summary>
		public static bool foundPort = false;
		public static object foundPortLock = new object();
		/// <summary>
		/// Set by Search before the thread starts. While it is true, doSearch shows no message
		/// boxes, progress updates or info dialog.
		/// </summary>
		public static bool quiet = false;
		public static object searchingLock = new object();
		/// <summary>
		/// True while doSearch runs. It is guarded by searchingLock so other threads can poll it to
		/// know when a search result is final.
		/// </summary>
		public static bool searching = false;
		/// <summary>
		/// Holds the most recent search thread. A new Search replaces the reference without waiting
		/// for the old thread.
		/// </summary>
		private static System.Threading.Thread threadPause = null;

		/// <summary>
		/// When set, doSearch first shows connection advice, and it clears the flag once a port is
		/// found.
		/// </summary>
		public static bool doUpload = false;
		public static string foundPortName = "";
		/// <summary>
		/// Last probe reply and port name seen by doSearch. Both are passed to the info dialog.
		/// </summary>
		public static byte foundStatus = 0;

		/// <summary>
		/// Runs on the background thread started by Search. It closes the current connection so its
		/// port can be probed, then opens each serial port at 19200 baud, sends the same 0x15, 0x00
		/// probe used by GetStatus and reads one byte. The first port that replies PM_OK or
		/// PM_OFFLINE becomes cp.Port. Failures on a port, such as an open error or a read timeout,
		/// are swallowed and the loop moves to the next port.
		/// </summary>
		public static void doSearch(object o)
		{
			// Set first so that a caller polling searching sees the search as busy before any port
			// is touched.
			lock(searchingLock)
			{
				searching = true;
			}

			// If we are doing an upload then the user had better have a PrintMate
			// connected so give him some advice
			if (doUpload && !quiet)
			{
				string txt = 
					"Please make check PrintMate for the following:\n\n" +
					"   It is connected with a USB lead.\n\n" + 
					"   Switched on.\n\n" +
					"   Displaying Ready.\n\n\n" +
					"If not, please correct and wait for PrintMate to reset and show Ready before clicking OK below.";
                MessageBox.Show(txt);
			}
			// Frees the port held by cp. Otherwise opening that same port below could fail and the
			// device would be missed.
			Close();

			// Cleared before probing, so a failed search reports false rather than a result from
			// an earlier search.
			lock(foundPortLock)
			{
				foundPort = false;
			}
			try
			{
				ArrayList ports = new ArrayList();

				string[] portNames = SerialPort.GetPortNames();
				foreach(string portName in portNames)
				{
                    // Objects are built for every port name first. That way the cleanup loop below
                    // can close all of them, including ports left open when the probe loop broke
                    // out early.
                    ports.Add(new SerialPort(portName, 19200));
				}

				foreach(object o1 in ports)
				{
					SerialPort port = (SerialPort)o1;

					try
					{
						if (port != null)
						{
							port.Open();

							if ( port.IsOpen == true )
							{
								port.Encoding = Encoding.GetEncoding(28591);
								// A port with nothing attached makes ReadByte time out after 500
								// ms. The exception is caught below, so each silent port delays
								// the search by about half a second.
								port.ReadTimeout = 500;

								byte[] cmd = {0x15, 0x00};
								// Status request: command 0x15 followed by a zero count byte, the
								// same frame GetStatus sends.
								port.Write(cmd, 0, cmd.Length);

								// We should get an answer if this is a PrintMAte!
                                foundStatus = Convert.ToByte(port.ReadByte());

                                // Any other reply byte, including PM_NOT_FOUND, means the port is
                                // skipped.
                                if (foundStatus == PM_OK || foundStatus == PM_OFFLINE)
								{
									foundPortName = port.PortName;

									if (!quiet)
									{
										Moniter.status.EndProgress();

                                        PrintMateInfo pmi = new PrintMateInfo(foundPortName, foundStatus);

                                        pmi.ShowDialog();

									}

									// Only the port name is copied to cp. The probing SerialPort
									// is closed in the cleanup loop, and later commands open cp
									// themselves.
									cp.Port = foundPortName;

									lock(foundPortLock)
									{
										foundPort = true;
									}
									// Stops at the first answering port, so if two devices answer,
									// the one on the port listed first wins.
									break;
								}
							}
						}

					}
					catch (Exception)
                    {
                    }

				}

				// Closes every probed port, found or not, with a 50 ms pause after each close.
				foreach(object o1 in ports)
				{
					SerialPort port = (SerialPort)o1;

					port.Close();
					System.Threading.Thread.Sleep(50);
				}

				bool found = false;
				lock(foundPortLock)
				{
					found = foundPort;
				}

				// The error box appears only after every port has been tried and none answered
				// with a valid status.
				if (!found)
				{
					if (!quiet)
					{
						Moniter.status.EndProgress();

						string txt = "Could not find a PrintMate device on any communications ports!";
                        MessageBox.Show(txt, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

				// doUpload is cleared only on success, so a failed search leaves the advice to be
				// shown again on the next search.
				if (doUpload && found)
				{
				    doUpload = false;
				}
			}
			catch
			{

			}

			// Reached on success and after the outer catch, so searching never stays true after a
			// search ends.
			lock(searchingLock)
			{
				searching = false;
			}
		}

		public static bool OK()
		{
			return OK(false);
		}

		/// <summary>
		/// Maps the probe reply to success or a warning. A missing or unopenable port gives status
		/// 0, which is PM_NOT_FOUND. This quiet parameter hides the static field of the same name,
		/// so it affects only this call.
		/// </summary>
		public static bool OK(bool quiet)
        { 
			// The default text covers reply bytes that match none of the cases below.
			string error = "PrintMate not found.";

			switch (GetStatus())
			{
				case PM_NOT_FOUND:
					error = "PrintMate not found";
					break;

				case PM_OFFLINE:
					error = "PrintMate Offline";
					break;

                case PM_OK:
                    return true;
			}

			// Only PM_OK returns true above. Every other outcome reaches this point and returns
			// false.
			if (!quiet)
			{
                MessageBox.Show(error, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return false;
        }

		/// <summary>
		/// Finds the first device whose Type is "PrintMate" in the monitor's device list and caches
		/// it. While none is found the field stays null and the next call searches again. The cast
		/// means a matching device must be a DevicePrintMate.
		/// </summary>
		public static DevicePrintMate GetDevice()
		{
			if (device == null) 
			{
				if (Moniter.thisMoniter != null)
				{
					foreach(Device d in Moniter.thisMoniter.devices)
					{
						if (d.Type == "PrintMate")
						{
							device = d;
							break;
						}
					}
				}
			}
			// A null device gives null, so callers must check the result before using it.
			return (DevicePrintMate)device;
		}

		/// <summary>
		/// Picks the first ComPort with Direction "Out" on the PrintMate device and caches it.
		/// Every helper below starts here and does nothing when this returns null.
		/// </summary>
		public static ComPort GetComPort()
		{
			if (cp == null) 
			{
				if (GetDevice() != null)
				{
					// Just grab the first available output port for now!
					foreach(ComPort p in device.ComPorts)
					{
						if (p.Direction == "Out")
						{
							cp = p;
							break;
						}
					}
				}
			}
			return cp;
        }

		/// <summary>
		/// Instance method. It opens the port only to read cp.lastError and then closes it again. A
		/// missing port and a failed open both give the same fixed message.
		/// </summary>
		public string GetLastError()
		{
			string retVal = "";
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					retVal = cp.lastError;
					cp.Close();
				}
				else retVal = "Cannot connect to PrintMate";
			}
			else retVal = "Cannot connect to PrintMate";
			return retVal;                       
		}

		/// <summary>
		/// Sends the 0x15 status probe with a 1000 ms timeout and closes the port. status starts at
		/// 0 (PM_NOT_FOUND), so the no-port and failed-open paths both report not found.
		/// </summary>
		public static int GetStatus()
        {
			byte status = 0;
            
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					byte[] cmd = {0x15, 0x00};
					cp.SendByte(cmd, 1000, ref status);
					cp.Close();
				}
			}

			return status;
        }

		/// <summary>
		/// Applies the same minute rule as Version to a DateTime. For example, 10:15 gives 2 and
		/// 10:45 gives 1.
		/// </summary>
		public static int GetDateVersion(DateTime dt)
		{
			// All I know is that the minute component of the date now determines the device version
			return dt.Minute < 30 ? 2 : 1;
		}
			
        /// <summary>
        /// Cached device version. While the cache is VERSION_UNKNOWN, every read sends a version
        /// query to the device. Any error in the query or parse is swallowed, so the value stays
        /// VERSION_UNKNOWN and the next read tries again.
        /// </summary>
        public static int Version
        {
			get
			{
				if (version == VERSION_UNKNOWN)
				{
					try
					{
						string strVersion = "";
						// GetFullVersion builds eight digits from four bytes, so characters 6 and
						// 7 are the last byte. For example, bytes 5, 3, 12, 45 give "05031245",
						// minute 45, which selects PM1. A last byte of 7 gives "07" and selects
						// PM2.
						if (GetFullVersion(ref strVersion))
						{
							// The minute component of the device_data build date now determines the device version
							int minute = Int32.Parse(strVersion.Substring(6,2));
							version = minute < 30 ? VERSION_PM2 : VERSION_PM1;
						}
					}
					catch 
					{
					}
				}
				return version;
			}
        }
        
        // Open the connection to PrintMate
		public static bool Open()
        { 
			// Returns the result of cp.Open(), or false when there is no output port.
			if (GetComPort() != null)
			{
				bool retVal = cp.Open();
				if (retVal)
				{
				}
				return retVal;
			}
			else return false;

        }

		// Close open connection
		public static bool Close()
		{
			// Returns true whenever a port object exists, whatever state the port was in.
			bool retVal = false;

			if (GetComPort() != null)
			{ 
				cp.Close(); 
				retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// Wraps a one-byte command as {command, 0} and reads a byte reply. Like the other send
		/// helpers it opens cp and leaves it open, so the caller must call Close when its sequence
		/// ends.
		/// </summary>
		public static bool SendCommandReturnByte(byte command, int timeout, ref byte returnByte)
        {
			bool retVal = false;
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					// The byte after the command code is a count: 0 when nothing follows, 1 before
					// one byte, and 3 before a property id plus a 16-bit value, as in SetProperty.
					byte[] cmd = {command, 0x00};
					retVal = cp.SendByte(cmd, timeout, ref returnByte);
				}
			}
			return retVal;
		}

		/// <summary>
		/// The caller supplies the whole frame, including the command code and count byte.
		/// </summary>
		public static bool SendCommandReturnByte(byte[] command, int timeout, ref byte returnByte)
		{
			bool retVal = false;
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					retVal = cp.SendByte(command, timeout, ref returnByte);
				}
			}
			return retVal;
        }

		/// <summary>
		/// Same as the byte version, but the reply is read into a short, which GetProperty and
		/// downloadProperties use for 16-bit settings.
		/// </summary>
		public static bool SendCommandReturnShort(byte command, int timeout, ref short returnShort)
        {
			bool retVal = false;
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					byte[] cmd = {command, 0x00};
					retVal = cp.SendByte(cmd, timeout, ref returnShort);
				}
			}
			return retVal;
		}

		public static bool SendCommandReturnShort(byte[] command, int timeout, ref short returnShort)
		{
			bool retVal = false;
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					retVal = cp.SendByte(command, timeout, ref returnShort);
				}
			}
			return retVal;
        }

		/// <summary>
		/// These small helpers send or read without framing and leave cp open. GetID,
		/// GetFullVersion and the others chain several of them and then call Close once.
		/// </summary>
		public static bool SendByte(byte b)
		{
			bool retVal = false;
			if (GetComPort() != null)
				if (cp.Open())
					retVal = cp.SendByte(b);
			return retVal;
		}

		public static bool SendCommand(byte command)
        {
			bool retVal = false;
			if (GetComPort() != null)
				if (cp.Open())
					retVal = cp.SendByte(command);
			return retVal;
        }

		public static bool SendCommand(byte[] command)
        {
			bool retVal = false;
			if (GetComPort() != null)
				if (cp.Open())
                    retVal = cp.SendByte(command);
			return retVal;
        }

		public static bool ReadBytes(int count, int timeout, ref byte[] ba)
        {
			bool retVal = false;
			if (GetComPort() != null)
				if (cp.Open())
					retVal = cp.ReadBytes(count, timeout, ref ba);
			return retVal;
        }

		/// <summary>
		/// Sends a prepared Command frame and waits up to 40 seconds for a byte reply. The reply
		/// value is discarded, so only the success flag reaches the caller.
		/// </summary>
		public static bool doCommandWait(Common.Command command)
        {
            byte returnByte = 0xFF;
            return SendCommandReturnByte(command.buffer, 40000, ref returnByte);
        }

		public static bool Search()
		{
			return Search(false);
		}

		/// <summary>
		/// Stores quiet for doSearch, then either warns that no output port exists or starts the
		/// search thread with a progress display that doSearch ends.
		/// </summary>
		public static bool Search(bool quiet)
		{
			PrintMate.quiet = quiet;

			// GetComPort must succeed before searching, because doSearch writes the found port
			// name into cp.
			ComPort prt = GetComPort();
            if (prt == null)
			{
				if (!PrintMate.quiet)
                {
					string txt = "Please add a ComPort to your device before searching";
                    if (MessageBox.Show(txt, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
                    }
				}
			}
			else
			{
				if (!PrintMate.quiet)
					Moniter.status.BeginProgress("Searching communications ports:");
				
				// The thread runs in the background, so it does not keep the application alive on
				// exit.
				threadPause = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(doSearch));
				threadPause.IsBackground = true;
				threadPause.Start(); 
            }

			// Search does not wait for the thread, so this value is whatever foundPort held at
			// that moment. Right after a start that is usually false, because doSearch clears it
			// first. A caller that needs this search's result must wait until searching is false.
			bool ret = false;
			lock(foundPortLock)
			{
				ret = foundPort;
            }

			return ret;
        }

		/// <summary>
		/// Writes one setting to the device with a 100 ms reply timeout and closes the port. It
		/// then stores the value in the cache even when the send failed.
		/// </summary>
		public static bool SetProperty(byte property, short val)
		{
			bool retVal = false;
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					// Frame: command 0x1D, count 3, the property id, then the 16-bit value.
					Common.Command cmd = new Common.Command(0x1D);
					cmd.Add((byte)3);
					cmd.Add(property);
					cmd.Add(val);
					byte returnByte = 0;
					retVal = SendCommandReturnByte(cmd.buffer, 100, ref returnByte);
					cp.Close();

					// Unsigned ids are cached as their ushort text, matching downloadProperties.
					// For example, a short of -536 is stored as "65000".
					string strVal = val.ToString();
					if (!Common.Command.IsPropertySigned(property))
						strVal = ((ushort)val).ToString();
					properties.SetVal(""+property, strVal);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Reads one setting with command 0x1E, count 1 and the id, waiting up to 1000 ms. It fills
		/// val but does not update the cache.
		/// </summary>
		public static bool GetProperty(byte property, ref short val)
		{
			bool retVal = false;
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					Common.Command cmd = new Common.Command(0x1E);
					cmd.Add((byte)1);
					cmd.Add(property);
					retVal = SendCommandReturnShort(cmd.buffer, 1000, ref val);
					cp.Close();
				}
			}
			return retVal;
		}

		/// <summary>
		/// Reads eight bytes after command 0x2E and treats byte i as the decimal digit at 10 to the
		/// power i. The result shows only whether the port opened, because the ReadBytes outcome is
		/// not checked.
		/// </summary>
		public static bool GetID(ref ulong id)
		{
			bool retVal = false;
			id = 0;
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					SendCommand(0x2e);
					SendByte(0);
					byte[] ba = new byte[8];
					ReadBytes(8, 10000, ref ba);
					Close();
					// For example, bytes 3, 2, 1, then zeros give 3 + 2×10 + 1×100 = 123.
					for (int i=0; i < 8; i++)
					{					
						UInt64 part = Convert.ToUInt64(ba[i]);
						UInt64 factor = Convert.ToUInt64(Math.Pow(10, i));
						id += part * factor;
					}
					retVal = true;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Command 0x30 with a zero count returns four bytes. Each is written as at least two
		/// digits, so 1, 2, 3, 4 give "01020304". The Version getter reads its minute from this
		/// string.
		/// </summary>
		public static bool GetFullVersion(ref string version)
		{
			bool rtn = false;
			version = "";
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					SendCommand(0x30);
					SendByte(0);
					byte[] ba = new byte[4];
					bool ok = ReadBytes(4, 10000, ref ba);
					Close();
					if (ok)
					{
					    try 
						{
							version = String.Format("{0}{1}{2}{3}", ba[0].ToString("00"), ba[1].ToString("00"), ba[2].ToString("00"), ba[3].ToString("00"));
						}
						catch (Exception)
						{
						}
						rtn = true;
					}
				}
			}
			return rtn;
		}

		/// <summary>
		/// Same four-byte, two-digit format as GetFullVersion, but for one axis: command 0x24 with
		/// count 1 and the axis number.
		/// </summary>
		public static bool GetFullAxisVersion(byte axis, ref string version)
		{
			bool rtn = false;
			version = "";
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					SendCommand(0x24);
					SendByte(1);
					SendByte(axis);
					byte[] ba = new byte[4];
					bool ok = ReadBytes(4, 10000, ref ba);
					Close();
					if (ok)
					{
					    try 
						{
							version = String.Format("{0}{1}{2}{3}", ba[0].ToString("00"), ba[1].ToString("00"), ba[2].ToString("00"), ba[3].ToString("00"));
						}
						catch (Exception)
						{
						}
						rtn = true;
					}
				}
			}
			return rtn;
		}

		/// <summary>
		/// Command 0x46 returns three bytes, which are turned into three characters with the system
		/// default encoding. The method returns true once the port opened, whatever was read.
		/// </summary>
		public static bool GetBootstrapVersion(ref string version)
		{
			version = "";
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					SendCommand(0x46);
					SendByte(0);
					byte[] ba = new byte[3];
					ReadBytes(3, 10000, ref ba);
					Close();
					char[] chars = System.Text.Encoding.Default.GetChars(ba);
					version = "" + chars[0] + chars[1] + chars[2];
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sends command 0x47 with a zero count. It returns true only when both bytes were sent,
		/// and closes the port either way.
		/// </summary>
		public static bool GotoBootstrap()
		{
			bool rtn = false;
			if (GetComPort() != null)
			{
				if (cp.Open())
				{
					if (SendCommand(0x47))
					{
						if (SendByte(0))
							rtn = true;
					}
					Close();
				}
			}
			return rtn;
		}

		// Download the properties from PrintMate
		public static bool downloadProperties()
		{
			// Clears the cache first, so a failed download leaves only the ids read before the
			// failure. It then requests every even id from 0 to max, which is 61 requests when max
			// is 120.
			properties.Clear();
			bool retVal = false;

			// PM1 has no printing offsets beyond 108 so don't bother to try asking for them
            int max = 120;
			// Checks the cached field without asking the device, so an unread version gives the
			// full range up to 120.
			if (version == VERSION_PM1)
			{
				max = 108;
			}

			// The loop stops at the first id that gets no reply. The result is true only when the
			// last id, max, was read.
			for (byte i=0; i <= max; i+=2)
			{
				Common.Command cmd = new Common.Command(0x1E);
				cmd.Add((byte)1);
				cmd.Add(i);
				short val = 0;
				if (SendCommandReturnShort(cmd.buffer, 1000, ref val))
				{
					// Unsigned ids are stored as ushort text, so a reply of -536 for an unsigned
					// id is cached as "65000".
					string strVal = val.ToString();
					if (!Common.Command.IsPropertySigned(i))
					{
						strVal = ((ushort)val).ToString();
					}
					properties.Add(""+i, strVal);
					if (i == max)
						retVal = true;
                }
				else
				{
					break;
				}
			}

			// The send helpers left the port open, so it is closed once here after all reads.
			Close();

			return retVal;
		}

		/// <summary>
		/// Sends every even id from 0 to max out of the cache with command 0x1D, waiting up to 10
		/// seconds for each reply. It stops at the first failure and returns true only when max was
		/// sent.
		/// </summary>
		public static bool uploadProperties()
		{
			bool retVal = false;

			// PM1 has no printing offsets beyond 108 so don't bother to upload them
            int max = 120;
			if (version == VERSION_PM1)
			{
				max = 108;
			}

			for (byte i=0; i <= max; i+=2)
			{
				Common.Command cmd = new Common.Command(0x1D);
				cmd.Add((byte)3);
				cmd.Add(i);
				


				// A missing value goes out as 0. Text that is not a number makes Parse throw, and
				// the exception leaves this method.
				string val = properties.GetVal(""+i);
				if (val == "")
					val = "0";

				// The signedness check picks the parse, so an unsigned value such as "65000"
				// parses as ushort and a signed one such as "-100" as short.
				if (Common.Command.IsPropertySigned(i))
				{
					short temp = Int16.Parse(val);
					cmd.Add(temp);
				}
				else
				{
					ushort temp = UInt16.Parse(val);
					cmd.Add(temp);
				}

				byte returnByte = 0;
				if (SendCommandReturnByte(cmd.buffer, 10000, ref returnByte))
				{
					if (i == max)
						retVal = true;
				}
				else
				{
					break;
				}
			}

			Close();

			return retVal;
		}

		/// <summary>
		/// Downloads from the device first, so the file shows the device's current values, not
		/// edits that were never uploaded. If any id fails to download, nothing is written and the
		/// result is false.
		/// </summary>
		public static bool SaveProperties(string fname)
		{
			if (downloadProperties())
			{
				string txt = properties.ToXML();
				if (txt != "")
				{
                     // PM2 files get an "ES" suffix. For example, "Default" becomes
                     // "DefaultES.xml". LoadProperties adds the same suffix to read it back.
                     if (Version == VERSION_PM2)
					{
						fname += "ES";
					} 
					// folderConfig is joined directly to the name, so it must already end with a
					// path separator.
					string path = Common.myConstants.folderConfig + fname + ".xml";
					System.IO.StreamWriter writer = System.IO.File.CreateText(path);
					if (writer != null)
					{
						writer.Write(txt);
						writer.Close();
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the XML file for the name, with "ES" added for PM2 as in SaveProperties, replaces
		/// the cache with it and uploads everything. It returns false when the file is missing,
		/// when the file has no single itemVal element, or when the upload fails.
		/// </summary>
		public static bool LoadProperties(string fname)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			// With no resolver, the document does not fetch external resources such as DTDs while
			// loading.
			doc.XmlResolver = null;
			doc.PreserveWhitespace = true;
			// Reading Version may query the device, and it must run before the path is built so
			// the right file is chosen.
			if (Version == VERSION_PM2)
			{
				fname += "ES";
			}
			string path = Common.myConstants.folderConfig + fname + ".xml";
			if (!System.IO.File.Exists(path))
				return false;
			else
			{
				doc.Load(path);
				// The cache is cleared before the element count is checked, so a file with zero or
				// several itemVal elements leaves the cache empty.
				properties.Clear();
				XmlNodeList nlist = doc.GetElementsByTagName("itemVal");
				if (nlist.Count == 1)
				{
					properties.FromXML(nlist[0]);
					if (uploadProperties())
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Maps a setting name to its even property id, or 0xFF for an unknown name. The ids match
		/// the decimal keys used by the properties below. For example, "ClampMode" gives 0x74,
		/// which is 116, the key ClampMode reads.
		/// </summary>
		public static byte PropertyIDFromName(string name)
		{
			PrintMate pm = new PrintMate();
			byte byteID = 0xFF;

			switch (name)
			{
				case "Hopper1Offset": { byteID = 0x00; break; }
				case "Hopper2Offset": { byteID = 0x02; break; }
				case "Hopper3Offset": { byteID = 0x04; break; }
				case "Hopper4Offset": { byteID = 0x06; break; }
				case "Hopper5Offset": { byteID = 0x08; break; }
				case "Hopper6Offset": { byteID = 0x0A; break; }
				case "Hopper7Offset": { byteID = 0x0C; break; }
				case "Hopper8Offset": { byteID = 0x0E; break; }
				case "Hopper9Offset": { byteID = 0x10; break; }
				case "Hopper10Offset": { byteID = 0x12; break; }
				case "Hopper11Offset": { byteID = 0x14; break; }
				case "Hopper12Offset": { byteID = 0x16; break; }
				case "PauseCassetteOnHeater": { byteID = 0x18; break; }
				case "XAxisOvershoot": { byteID = 0x1A; break; }
				case "MoveXStart": { byteID = 0x1C; break; }
				case "MoveYStart": { byteID = 0x1E; break; }
				case "MoveDispenseStart": { byteID = 0x20; break; }
				case "MoveDispenseEject": { byteID = 0x22; break; }
				case "MoveCassetteToSwitch": { byteID = 0x24; break; }
				case "PauseCassetteOntoConveyor": { byteID = 0x26; break; }
				case "MoveToOutlet1": { byteID = 0x28; break; }
				case "MoveToOutlet2": { byteID = 0x2A; break; }
				case "MoveToOutlet3": { byteID = 0x2C; break; }
				case "MoveFOLOutlet1": { byteID = 0x2E; break; }
				case "MoveFOLOutlet2": { byteID = 0x30; break; }
				case "MoveFOLOutlet3": { byteID = 0x32; break; }
				case "MoveConveyorHeaterToPrint": { byteID = 0x34; break; }
				case "MoveFOUOutlet1": { byteID = 0x36; break; }
				case "MoveFOUOutlet2": { byteID = 0x38; break; }
				case "MoveFOUOutlet3": { byteID = 0x3A; break; }
				case "PauseBeltToOutlet": { byteID = 0x3C; break; }
				case "PausePinOn": { byteID = 0x3E; break; }
				case "PauseMotorSettle": { byteID = 0x40; break; }
				case "TransitX": { byteID = 0x42; break; }
				case "TransitY": { byteID = 0x44; break; }
				case "PausePinOff": { byteID = 0x46; break; }
				case "PinHitCount": { byteID = 0x48; break; }
				case "TapeEncoderCount": { byteID = 0x4A; break; }
				case "XAxisDelay": { byteID = 0x4C; break; }
				case "PauseNextCassetteOutlet1": { byteID = 0x4E; break; }
				case "PauseNextCassetteOutlet2": { byteID = 0x50; break; }
				case "PauseNextCassetteOutlet3": { byteID = 0x52; break; }
				case "PauseFlipoverClearBelt": { byteID = 0x54; break; }
				case "ConveyorSpeedTop": { byteID = 0x58; break; }
				case "ConveyorSpeedHigh": { byteID = 0x5A; break; }
				case "Rack1Offset": { byteID = 0x5C; break; }
				case "Rack2Offset": { byteID = 0x5E; break; }
				case "CollectionPresent": { byteID = 0x60; break; }
				case "MoveSecondLineYAxis": { byteID = 0x62; break; }
				case "MoveCassetteFromSwitch": { byteID = 0x64; break; }
				case "ConveyorSpeedHeaterToPrint": { byteID = 0x66; break; }
				case "BackOffset1": { byteID = 0x68; break; }
				case "BackOffset2": { byteID = 0x6A; break; }
				case "ClampType1Overtravel": { byteID = 0x6C; break; }
				case "ClampType2Overtravel": { byteID = 0x6E; break; }
				case "ClampType1Offset": { byteID = 0x70; break; }
				case "ClampType2Offset": { byteID = 0x72; break; }
				case "ClampMode": { byteID = 0x74; break; }
				case "PauseClampPostRelease": { byteID = 0x76; break; }
				case "PauseClampOn": { byteID = 0x78; break; }
			}

			// Callers should treat 0xFF as not found, because it is not a key in the table.
			return byteID;

		}

		/// <summary>
		/// Resets the cached settings to version defaults and then uploads them all. Ids listed in
		/// the switch keep their current cached values; every other even id is first set to 0, and
		/// the branch below then fills in the named values.
		/// </summary>
		public void SetDefaults()
		{
			// Covers the same even ids, 0 to 120, that uploadProperties sends.
			for (byte b=0; b <= 120; b+=2)
			{
				switch (b)
				{
					// Hopper and rack offsets and several positions are kept as they are, so a
					// reset does not discard per-unit settings. If the cache has no value for one
					// of these ids, the upload sends 0.
					case 0x00:
					case 0x02:
					case 0x04:
					case 0x06:
					case 0x08:
					case 0x0A:
					case 0x0C:
					case 0x0E:
					case 0x10:
					case 0x12:
					case 0x14:
					case 0x16:
					case 0x1C:
					case 0x1E:
					case 0x20:
					case 0x2E:
					case 0x30:
					case 0x32:
					case 0x36:
					case 0x38:
					case 0x56:
					case 0x5C:
					case 0x5E:
						break;

					default:	
						properties.SetVal(""+b, ""+0);
						break;
				}
			}

			// Any version other than PM1, including VERSION_UNKNOWN after a failed query, gets the
			// second set of values.
			if (Version == VERSION_PM1)
			{
				ConveyorSpeedTop = 0;
				ConveyorSpeedHigh = 65000;
				CollectionPresent = false;
				MoveDispenseEject = 185;
				PauseCassetteOnHeater = 200;
				MoveCassetteToSwitch = 60;
				MoveCassetteFromSwitch = 0;
				// The later assignment wins, so PM1 ends with 3000.
				PauseCassetteOnHeater = 3000;
				// A number added to a string is written in decimal, so 0x4A becomes key "74", the
				// same key TapeEncoderCount uses. The same holds for 0x4C and "76" (XAxisDelay)
				// and 0x3c and "60" (PauseBeltToOutlet).
				properties.SetVal(""+0x4A, "80");
				ConveyorSpeedHeaterToPrint = 64000;
				MoveConveyorHeaterToPrint = 415;
				PinHitCount = 2;
				PausePinOn = 150;
				PausePinOff = 600;
				PauseMotorSettle = 800;
				properties.SetVal(""+0x4C, "750");
				MoveSecondLineYAxis = 174;
				PauseNextCassetteOutlet1 = 700;
				PauseNextCassetteOutlet2 = 800;
				PauseNextCassetteOutlet3 = 900;
				MoveToOutlet1 = 1135;
				MoveToOutlet2 = 1481;
				MoveToOutlet3 = 1812;
				properties.SetVal(""+0x3c, "100");
				PauseFlipoverClearBelt = 50;
				MoveFOUOutlet3 = 0;
				PauseCassetteOntoConveyor = 200;
				PauseFlipoverClearBelt = 50;
				BackOffset1 = 31;
				BackOffset2 = 31;
				ClampType1Offset = 220;
				ClampType1Overtravel = -100;
				ClampType2Offset = 400;
				ClampType2Overtravel = -100;
				ClampMode = CLAMP_MODE_NORMAL;
				PauseClampPostRelease = 500;
				PauseClampOn = 200;
			}
			else
			{
				ConveyorSpeedTop = 0;
				ConveyorSpeedHigh = 65000;
				CollectionPresent = false;
				MoveDispenseEject = 175;
				PauseCassetteOnHeater = 9000;
				MoveCassetteToSwitch = 60;
				MoveCassetteFromSwitch = 0;
				properties.SetVal(""+0x4A, "80");
				ConveyorSpeedHeaterToPrint = 64000;
                MoveConveyorHeaterToPrint = 434;
				PinHitCount = 2;
				PausePinOn = 100;
				PausePinOff = 800;
				PauseMotorSettle = 0;
				properties.SetVal(""+0x4C, "750");
				MoveSecondLineYAxis = -166;
				XAxisDelay = 715;
				PauseBeltToOutlet = 100;
				PauseNextCassetteOutlet1 = 800;
				PauseNextCassetteOutlet2 = 900;
				PauseNextCassetteOutlet3 = 900;
				XAxisOvershoot = 0;
				MoveToOutlet1 = 1130;
				MoveToOutlet2 = 1481;
				MoveToOutlet3 = 1812;
				properties.SetVal(""+0x3c, "100");
				PauseFlipoverClearBelt = 50;
				MoveFOLOutlet1 = -90;
				MoveFOLOutlet2 = -492;
				MoveFOLOutlet3 = -398;
				MoveFOUOutlet1 = -575;
				MoveFOUOutlet2 = -175;
				MoveFOUOutlet3 = 0;
				PauseCassetteOntoConveyor = 100;
				PauseFlipoverClearBelt = 200;
				BackOffset1 = 31;
				BackOffset2 = 31;
				ClampType1Offset = 220;
				ClampType1Overtravel = -100;
				ClampType2Offset = 395;
				ClampType2Overtravel = -100;
				ClampMode = CLAMP_MODE_NORMAL;
				PauseClampPostRelease = 300;
				PauseClampOn = 200;
			}

			// The result of the upload is ignored, so a failed send leaves the device unchanged
			// while the cache holds the defaults.
			uploadProperties();
		}

		#region Hooper Offsets
		
		#region Hopper1Offset
		/// <summary>
		/// Each property below reads and writes one key of the static table. Category and
		/// DisplayName control how the property grid groups and labels it. Setters change only the
		/// cache; nothing reaches the device until an upload or SetProperty.
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 01")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper1Offset
		{
			get 
			{
				// Key "0" is id 0x00. GetVal's text is parsed directly, so a key with no value
				// (empty text) makes Parse throw.
				return Int16.Parse(properties.GetVal("0"));
			}
			set
			{
				// The value is stored as decimal text, the form that uploadProperties parses back.
				properties.SetVal("0", value.ToString());
            }
		}
		#endregion

		#region Hopper2Offset
		/// <summary>
		/// Gets or sets the Hopper2Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 02")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper2Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("2"));
			}
			set
			{
				properties.SetVal("2", value.ToString());
			}
		}
		#endregion

		#region Hopper3Offset
		/// <summary>
		/// Gets or sets the Hopper3Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 03")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper3Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("4"));
			}
			set
			{
				properties.SetVal("4", value.ToString());
			}
		}
		#endregion

		#region Hopper4Offset
		/// <summary>
		/// Gets or sets the Hopper4Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 04")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper4Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("6"));
			}
			set
			{
				properties.SetVal("6", value.ToString());
			}
		}
		#endregion

		#region Hopper5Offset
		/// <summary>
		/// Gets or sets the Hopper5Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 05")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper5Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("8"));
			}
			set
			{
				properties.SetVal("8", value.ToString());
			}
		}
		#endregion

		#region Hopper6Offset
		/// <summary>
		/// Gets or sets the Hopper6Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 06")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper6Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("10"));
			}
			set
			{
				properties.SetVal("10", value.ToString());
			}
		}
		#endregion

		#region Hopper7Offset
		/// <summary>
		/// Gets or sets the Hopper7Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 07")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper7Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("12"));
			}
			set
			{
				properties.SetVal("12", value.ToString());
			}
		}
		#endregion

		#region Hopper8Offset
		/// <summary>
		/// Gets or sets the Hopper8Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]		
        [DisplayName("Hopper 08")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper8Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("14"));
			}
			set
			{
				properties.SetVal("14", value.ToString());
			}
		}
		#endregion

		#region Hopper9Offset
		/// <summary>
		/// Gets or sets the Hopper9Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 09")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper9Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("16"));
			}
			set
			{
				properties.SetVal("16", value.ToString());
			}
		}
		#endregion

		#region Hopper10Offset
		/// <summary>
		/// Gets or sets the Hopper10Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 10")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper10Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("18"));
			}
			set
			{
				properties.SetVal("18", value.ToString());
			}
		}
		#endregion

		#region Hopper11Offset
		/// <summary>
		/// Gets or sets the Hopper11Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 11")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper11Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("20"));
			}
			set
			{
				properties.SetVal("20", value.ToString());
			}
		}
		#endregion

		#region Hopper12Offset
		/// <summary>
		/// Gets or sets the Hopper12Offset property
		/// </summary>
		[CategoryAttribute("Hopper Offsets")]
		[DisplayName("Hopper 12")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Hopper12Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("22"));
			}
			set
			{
				properties.SetVal("22", value.ToString());
			}
		}
		#endregion
		
		#endregion

		#region Conveyor Speed
		
		#region ConveyorSpeedTop
		/// <summary>
		/// Gets or sets the ConveyorSpeedTop property
		/// </summary>
		[CategoryAttribute("Conveyor Speed")]
		[DisplayName("Top")]
		public ushort ConveyorSpeedTop
		{
			get 
			{
				// Key "88" is id 0x58. ushort speeds cover 0 to 65535, which includes the 65000
				// default set by SetDefaults.
				return UInt16.Parse(properties.GetVal("88"));
			}
			set
			{
				properties.SetVal("88", value.ToString());
			}
		}
		#endregion

		#region ConveyorSpeedHigh
		/// <summary>
		/// Gets or sets the ConveyorSpeedHigh property
		/// </summary>
		[CategoryAttribute("Conveyor Speed")]
		[DisplayName("High")]
		public ushort ConveyorSpeedHigh
		{
			get 
			{
				// Key "90" is id 0x5A, the id PropertyIDFromName gives for ConveyorSpeedHigh.
				return UInt16.Parse(properties.GetVal("90"));
			}
			set
			{
				properties.SetVal("90", value.ToString());
			}
		}
		#endregion

		#region ConveyorSpeedHeaterToPrint
		/// <summary>
		/// Gets or sets the ConveyorSpeedHeaterToPrint property
		/// </summary>
		[CategoryAttribute("Conveyor Speed")]
		[DisplayName("Heater to print")]
		public ushort ConveyorSpeedHeaterToPrint
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("102"));
			}
			set
			{
				properties.SetVal("102", value.ToString());
			}
		}
		#endregion

		#endregion

		#region Collection Mechanism

		#region CollectionPresent
		/// <summary>
		/// Gets or sets the CollectionPresent property
		/// </summary>
		[CategoryAttribute("Collection system")]
		[DisplayName("Present")]
		public bool CollectionPresent
		{
			get 
			{
				// Any stored number other than zero reads as true.
				if (Int16.Parse(properties.GetVal("96")) == 0)
					return false;
				return true;
			}
			set
			{
				// The setter writes to key "96", the decimal form of 0x60, which is the same key
				// the getter reads.
				if (value == true)
					properties.SetVal(""+0x60, "1");
				else
					properties.SetVal(""+0x60, "0");
			}
		}
		#endregion

		#region ConveyorRack1Offset
		/// <summary>
		/// Gets or sets the Rack1Offset property
		/// </summary>
		[CategoryAttribute("Collection system")]
        [DisplayName("Rack1 Offset")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Rack1Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("92"));
			}
			set
			{
				properties.SetVal("92", value.ToString());
			}
		}
		#endregion

		#region ConveyorRack2Offset
		/// <summary>
		/// Gets or sets the Rack2Offset property
		/// </summary>
		[CategoryAttribute("Collection system")]
        [DisplayName("Rack2 Offset")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short Rack2Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("94"));
			}
			set
			{
				properties.SetVal("94", value.ToString());
			}
		}
		#endregion

		#endregion

		#region Printing

		#region PinHitCount
		/// <summary>
		/// Gets or sets the PinHitCount property
		/// </summary>
		[CategoryAttribute("Printing")]
        [DisplayName("Pin hit count")]
		public ushort PinHitCount
		{
			get 
			{
				// Key "72" is id 0x48. SetDefaults sets 2 for both versions.
				return UInt16.Parse(properties.GetVal("72"));
			}
			set
			{
				properties.SetVal("72", value.ToString());
			}
		}
		#endregion

		#region PausePinOn
		/// <summary>
		/// Gets or sets the PausePinOn property
		/// </summary>
		[CategoryAttribute("Printing")]
        [DisplayName("Pause pin on")]
		public ushort PausePinOn
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("62"));
			}
			set
			{
				properties.SetVal("62", value.ToString());
			}
		}
		#endregion

		#region PausePinOff
		/// <summary>
		/// Gets or sets the PausePinOff property
		/// </summary>
		[CategoryAttribute("Printing")]
        [DisplayName("Pause pin off")]
		public ushort PausePinOff
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("70"));
			}
			set
			{
				properties.SetVal("70", value.ToString());
			}
		}
		#endregion

		#region PauseMotorSettle
		/// <summary>
		/// Gets or sets the PauseMotorSettle property
		/// </summary>
		[CategoryAttribute("Printing")]
        [DisplayName("Pause motor settle")]
		public ushort PauseMotorSettle
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("64"));
			}
			set
			{
				properties.SetVal("64", value.ToString());
			}
		}
		#endregion

		#region XAxisDelay
		/// <summary>
		/// Gets or sets the XAxisDelay property
		/// </summary>
		[CategoryAttribute("Printing")]
        [DisplayName("X Axis delay")]
		public ushort XAxisDelay
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("76"));
			}
			set
			{
				properties.SetVal("76", value.ToString());
			}
		}
		#endregion

		#region XAxisOvershoot
		/// <summary>
		/// Gets or sets the XAxisOvershoot property
		/// </summary>
		[CategoryAttribute("Printing")]
        [DisplayName("X Axis overshoot")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short XAxisOvershoot
		{
			get 
			{
				return Int16.Parse(properties.GetVal("26"));
			}
			set
			{
				properties.SetVal("26", value.ToString());
			}
		}
		#endregion

		#endregion

		#region Next cassette trigger pause

		#region PauseNextCassetteOutlet1
		/// <summary>
		/// Gets or sets the PauseNextCassetteOutlet1 property
		/// </summary>
		[CategoryAttribute("Next cassette trigger pause")]
		[DisplayName("Outlet1")]
		public ushort PauseNextCassetteOutlet1
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("78"));
			}
			set
			{
				properties.SetVal("78", value.ToString());
			}
		}
		#endregion

		#region PauseNextCassetteOutlet2
		/// <summary>
		/// Gets or sets the PauseNextCassetteOutlet2 property
		/// </summary>
		[CategoryAttribute("Next cassette trigger pause")]
		[DisplayName("Outlet2")]
		public ushort PauseNextCassetteOutlet2
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("80"));
			}
			set
			{
				properties.SetVal("80", value.ToString());
			}
		}
		#endregion

		#region PauseNextCassetteOutlet3
		/// <summary>
		/// Gets or sets the PauseNextCassetteOutlet3 property
		/// </summary>
		[CategoryAttribute("Next cassette trigger pause")]
		[DisplayName("Outlet3")]
		public ushort PauseNextCassetteOutlet3
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("82"));
			}
			set
			{
				properties.SetVal("82", value.ToString());
			}
		}
		#endregion

		#endregion

		#region Print sequence
					
		#region MoveXStart
		/// <summary>
		/// Gets or sets the MoveXStart property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move X Start")]
		[ReadOnly(true)]
		public short MoveXStart
		{
			// ReadOnly lets the grid show this value but not edit it. SetDefaults leaves its key
			// unchanged and uploads still send it.
			get 
			{
				return Int16.Parse(properties.GetVal("28"));
			}
			set
			{
				properties.SetVal("28", value.ToString());
			}
		}
		#endregion

		#region MoveYStart
		/// <summary>
		/// Gets or sets the MoveYStart property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move Y Start")]
		[ReadOnly(true)]
		public short MoveYStart
		{
			get 
			{
				return Int16.Parse(properties.GetVal("30"));
			}
			set
			{
				properties.SetVal("30", value.ToString());
			}
		}
		#endregion

		#region MoveDispenseEject
		/// <summary>
		/// Gets or sets the MoveDispenseEject property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move Dispense Eject")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveDispenseEject
		{
			get 
			{
				return Int16.Parse(properties.GetVal("34"));
			}
			set
			{
				properties.SetVal("34", value.ToString());
			}
		}
		#endregion

		#region PauseCassetteOntoConveyor
		/// <summary>
		/// Gets or sets the PauseCassetteOntoConveyor property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Pause cassette onto conveyor")]
		public ushort PauseCassetteOntoConveyor
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("38"));
			}
			set
			{
				properties.SetVal("38", value.ToString());
			}
		}
		#endregion

		#region MoveCassetteToSwitch
		/// <summary>
		/// Gets or sets the MoveCassetteToSwitch property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move cassette to switch")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveCassetteToSwitch
		{
			get 
			{
				return Int16.Parse(properties.GetVal("36"));
			}
			set
			{
				properties.SetVal("36", value.ToString());
			}
		}
		#endregion

		#region MoveCassetteFromSwitch
		/// <summary>
		/// Gets or sets the MoveCassetteFromSwitch property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move cassette from switch")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveCassetteFromSwitch
		{
			get 
			{
				return Int16.Parse(properties.GetVal("100"));
			}
			set
			{
				properties.SetVal("100", value.ToString());
			}
		}
		#endregion

		#region MoveFOLOutlet1
		/// <summary>
		/// Gets or sets the MoveFOLOutlet1 property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move FlipOver for load on outlet1")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveFOLOutlet1
		{
			get 
			{
				return Int16.Parse(properties.GetVal("46"));
			}
			set
			{
				properties.SetVal("46", value.ToString());
			}
		}
		#endregion

		#region MoveFOLOutlet2
		/// <summary>
		/// Gets or sets the MoveFOLOutlet2 property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move FlipOver for load on outlet2")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveFOLOutlet2
		{
			get 
			{
				return Int16.Parse(properties.GetVal("48"));
			}
			set
			{
				properties.SetVal("48", value.ToString());
			}
		}
		#endregion

		#region MoveFOLOutlet3
		/// <summary>
		/// Gets or sets the MoveFOLOutlet3 property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move FlipOver for load on outlet3")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveFOLOutlet3
		{
			get 
			{
				return Int16.Parse(properties.GetVal("50"));
			}
			set
			{
				properties.SetVal("50", value.ToString());
			}
		}
		#endregion

		#region PauseCassetteOnHeater
		/// <summary>
		/// Gets or sets the PauseCassetteOnHeater property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Pause cassette on heater")]
		public ushort PauseCassetteOnHeater
		{
			get 
			{
				// Key "24" is id 0x18. SetDefaults gives 3000 for PM1 and 9000 otherwise.
				return UInt16.Parse(properties.GetVal("24"));
			}
			set
			{
				properties.SetVal("24", value.ToString());
			}
		}
		#endregion

		#region TapeEncoderCount
		/// <summary>
		/// Gets or sets the TapeEncoderCount property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Tape encoder count")]
		public ushort TapeEncoderCount
		{
			get 
			{
				// Key "74" is id 0x4A. SetDefaults writes this key as raw text ("80") rather than
				// through this property.
				return UInt16.Parse(properties.GetVal("74"));
			}
			set
			{
				properties.SetVal("74", value.ToString());
			}
		}
		#endregion

		#region MoveConveyorHeaterToPrint
		/// <summary>
		/// Gets or sets the MoveConveyorHeaterToPrint property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move conveyor from heater to print")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveConveyorHeaterToPrint
		{
			get 
			{
				return Int16.Parse(properties.GetVal("52"));
			}
			set
			{
				// Signed positions such as this one can hold negative values, and upload parses
				// them as short when the id is signed.
				properties.SetVal("52", value.ToString());
			}
		}
		#endregion

		#region MoveSecondLineYAxis
		/// <summary>
		/// Gets or sets the MoveSecondLineYAxis property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move second line Y Axis")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveSecondLineYAxis
		{
			get 
			{
				return Int16.Parse(properties.GetVal("98"));
			}
			set
			{
				properties.SetVal("98", value.ToString());
			}
		}
		#endregion

		#region MoveDispenseStart
		/// <summary>
		/// Gets or sets the MoveDispenseStart property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move dispense start")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveDispenseStart
		{
			get 
			{
				return Int16.Parse(properties.GetVal("32"));
			}
			set
			{
				properties.SetVal("32", value.ToString());
			}
		}
		#endregion

		#region MoveToOutlet1
		/// <summary>
		/// Gets or sets the MoveToOutlet1 property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move to outlet1")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveToOutlet1
		{
			get 
			{
				return Int16.Parse(properties.GetVal("40"));
			}
			set
			{
				properties.SetVal("40", value.ToString());
			}
		}
		#endregion

		#region MoveToOutlet2
		/// <summary>
		/// Gets or sets the MoveToOutlet2 property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move to outlet2")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveToOutlet2
		{
			get 
			{
				return Int16.Parse(properties.GetVal("42"));
			}
			set
			{
				properties.SetVal("42", value.ToString());
			}
		}
		#endregion

		#region MoveToOutlet3
		/// <summary>
		/// Gets or sets the MoveToOutlet3 property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move to outlet3")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveToOutlet3
		{
			get 
			{
				return Int16.Parse(properties.GetVal("44"));
			}
			set
			{
				properties.SetVal("44", value.ToString());
			}
		}
		#endregion

		#region PauseBeltToOutlet
		/// <summary>
		/// Gets or sets the PauseBeltToOutlet property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Pause cassette belt to outlet")]
		public ushort PauseBeltToOutlet
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("60"));
			}
			set
			{
				properties.SetVal("60", value.ToString());
			}
		}
		#endregion

		#region PauseFlipoverClearBelt
		/// <summary>
		/// Gets or sets the PauseFlipoverClearBelt property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Pause flipover clear belt")]
		public ushort PauseFlipoverClearBelt
		{
			get 
			{
				return UInt16.Parse(properties.GetVal("84"));
			}
			set
			{
				properties.SetVal("84", value.ToString());
			}
		}
		#endregion

		#region MoveFOUOutlet1
		/// <summary>
		/// Gets or sets the MoveFOUOutlet1 property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move FlipOver for unload on outlet1")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveFOUOutlet1
		{
			get 
			{
				return Int16.Parse(properties.GetVal("54"));
			}
			set
			{
				properties.SetVal("54", value.ToString());
			}
		}
		#endregion

		#region MoveFOUOutlet2
		/// <summary>
		/// Gets or sets the MoveFOUOutlet2 property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move FlipOver for unload on outlet2")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveFOUOutlet2
		{
			get 
			{
				return Int16.Parse(properties.GetVal("56"));
			}
			set
			{
				properties.SetVal("56", value.ToString());
			}
		}
		#endregion

		#region MoveFOUOutlet3
		/// <summary>
		/// Gets or sets the MoveFOUOutlet3 property
		/// </summary>
		[CategoryAttribute("Print sequence")]
		[DisplayName("Move FlipOver for unload on outlet3")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short MoveFOUOutlet3
		{
			get 
			{
				return Int16.Parse(properties.GetVal("58"));
			}
			set
			{
				properties.SetVal("58", value.ToString());
			}
		}
		#endregion
		
		#endregion

		#region Clamp
		#region ClampType1Overtravel
		/// <summary>
		/// ClampType1 uses the Normal mode labels and ClampType2 the Secure Sette labels. ClampMode
		/// picks between the two modes.
		/// </summary>
		[CategoryAttribute("Clamp")]
		[DisplayName("Normal Overtravel")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short ClampType1Overtravel
		{
			get 
			{
				return Int16.Parse(properties.GetVal("108"));
			}
			set
			{
				properties.SetVal("108", value.ToString());
			}
		}
		#endregion
		#region ClampType2Overtravel
		[CategoryAttribute("Clamp")]
		[DisplayName("Secure Sette Overtravel")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short ClampType2Overtravel
		{
			get 
			{
				return Int16.Parse(properties.GetVal("110"));
			}
			set
			{
				properties.SetVal("110", value.ToString());
			}
		}
		#endregion
		#region ClampType1Offset
		[CategoryAttribute("Clamp")]
		[DisplayName("Normal Offset")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short ClampType1Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("112"));
			}
			set
			{
				properties.SetVal("112", value.ToString());
			}
		}
		#endregion
		#region ClampType2Offset
		[CategoryAttribute("Clamp")]
		[DisplayName("Secure Sette Offset")]
        [Editor(typeof(UIEditProperty), typeof(System.Drawing.Design.UITypeEditor))]
		public short ClampType2Offset
		{
			get 
			{
				return Int16.Parse(properties.GetVal("114"));
			}
			set
			{
				properties.SetVal("114", value.ToString());
			}
		}
		#endregion
        #region ClampMode
		/// <summary>
		/// The only getter that checks for a missing value. An empty or null entry gives empty text
		/// instead of throwing.
		/// </summary>
		[TypeConverter(typeof(ClampModeTypeConverter)), CategoryAttribute("Clamp")]
		public string ClampMode
		{
			get 
			{
				string val = properties.GetVal("116");
				if (val != null && val != "") 
				{
					// Only a stored 1 maps to SecureSette. Any other number, such as 0 or 2, reads
					// as Normal.
					if (Int16.Parse(val) == 1)
						return CLAMP_MODE_SECURE_SETTE;
					else
						return CLAMP_MODE_NORMAL;
				}
				return "";
			}
			set
			{
				// Any text other than the SecureSette constant, including empty text, stores "0"
				// (Normal).
				if (value == CLAMP_MODE_SECURE_SETTE)
					properties.SetVal("116", "1");
				else
					properties.SetVal("116", "0");
			}
		}
		#endregion
		#region PauseClampPostRelease
		[CategoryAttribute("Clamp")]
		[DisplayName("Pause Clamp Post Release")]
		public ushort PauseClampPostRelease
		{
			get 
			{
				// Key "118" is id 0x76. SetDefaults gives 500 for PM1 and 300 otherwise.
				return UInt16.Parse(properties.GetVal("118"));
			}
			set
			{
				properties.SetVal("118", value.ToString());
			}
		}
		#endregion
		#region PauseClampOn
		[CategoryAttribute("Clamp")]
		[DisplayName("Pause Clamp On")]
		public ushort PauseClampOn
		{
			get 
			{
				// Key "120" is the highest id, the last one downloadProperties and
				// uploadProperties handle when max is 120.
				return UInt16.Parse(properties.GetVal("120"));
			}
			set
			{
				properties.SetVal("120", value.ToString());
			}
		}
		#endregion
		#endregion

		#region Transit Bolt
		#region TransitX
		/// <summary>
		/// Gets or sets the TransitX property
		/// </summary>
		[CategoryAttribute("Transit bolt")]
		[DisplayName("X")]
		[Browsable(false)]
		public short TransitX
		{
			// Browsable(false) hides this from the property grid, but its key is still downloaded,
			// uploaded and saved like any other.
			get 
			{
				return Int16.Parse(properties.GetVal("66"));
			}
			set
			{
				properties.SetVal("66", value.ToString());
			}
		}
		#endregion
		#endregion

		#region Back Offset
		#region BackOffset1
		/// <summary>
		/// Gets or sets the BackOffset1 property
		/// </summary>
		[CategoryAttribute("Back Offset")]
		[DisplayName("Outlet 1")]
		[Browsable(false)]
		public short BackOffset1
		{
			// Hidden from the grid like TransitX. SetDefaults gives 31 for both versions, so a
			// reset still changes it.
			get 
			{
				return Int16.Parse(properties.GetVal("104"));
			}
			set
			{
				properties.SetVal("104", value.ToString());
			}
		}
		#endregion
		#region BackOffset2
		/// <summary>
		/// Gets or sets the BackOffset2 property
		/// </summary>
		[Browsable(false)]
		[DisplayName("Outlet 2")]
		[CategoryAttribute("Back Offset")]
		public short BackOffset2
		{
			get 
			{
				return Int16.Parse(properties.GetVal("106"));
			}
			set
			{
				properties.SetVal("106", value.ToString());
			}
		}
		#endregion
		#endregion
    }
}
