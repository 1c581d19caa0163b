/*
 * Wraps a serial port as a configurable input/output device. The property-grid settings (port,
 * baud, data bits, parity, stop bits, handshake, end-of-record delimiters and timeout) are kept as
 * plain strings and ints, saved and loaded by toXML/fromXML, and turned into a
 * System.IO.Ports.SerialPort only when Create runs. Open reuses a port that is already open and
 * otherwise calls Create, and each send and read helper calls Open first, so the port is opened on
 * demand. Incoming data is polled either through MoniterRecord, which splits buffered bytes on
 * delimiters and saves each record to a cache directory, or through MoniterCode, which reads one
 * code once the byte count stops growing. The helpers catch exceptions from reading, writing and
 * opening, store the message in lastError and return false.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Text;
using System.Collections;
using System.Threading;

namespace ObjectCollections
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ComPort:InputOutput
    {
        /// <summary>
        /// Port name handed to SerialPort in Create, for example "COM1".
        /// </summary>
        private string port = "COM1";
        /// <summary>
        /// Name of the parent device's CacheDirectory that MoniterRecord saves decoded records
        /// into.
        /// </summary>
        private string direction = "Out";

        [TypeConverter(typeof(DirectionComPortTypeConverter))]
        public override string Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        [TypeConverter(typeof(PortTypeConverter))]
        [Category("Port Settings")]
        [Description("Port number.")]
        public string Port
        {
            get { return port; }
            set { port = value; }
        }

        private int baud = 9600;
        [Category("Port Settings")]
        [Description("Port baud rate.")]
        public int Baud
        {
            get { return baud; }
            set { baud = value; }
        }

        private int dataBits = 8;
        [Category("Port Settings")]
        [Description("Port number of dataBits.")]
        public int DataBits
        {
            get { return dataBits; }
            set { dataBits = value; }
        }

        private string parity = "None";
        [Category("Port Settings")]
        [TypeConverter(typeof(ParityTypeConverter))]
        [Description("Port parity.")]
        public string Parity
        {
            get { return parity; }
            set { parity = value; }
        }

        private string stopBits = STOPBITS_ONE;
        [Category("Port Settings")]
        [TypeConverter(typeof(StopBitsTypeConverter))]
        [Description("Port number of stopBits.")]
        public string StopBits
        {
            get { return stopBits; }
            set { stopBits = value; }
        }

        private string handshake = HANDSHAKE_NONE;
        [Category("Port Settings")]
        [TypeConverter(typeof(HandshakeTypeConverter))]
        [Description("Port handshake type.")]
        public string Handshake
        {
            get { return handshake; }
            set { handshake = value; }
        }

        private System.IO.Ports.SerialPort serialPort = null;
        private Thread	 moniterPortThread = null;
        /// <summary>
        /// Holds the message of the last caught exception; helpers that clear it at entry leave it
        /// empty on success.
        /// </summary>
        public string lastError = "";

        private string[] mode;
        /// <summary>
        /// Each entry selects one end-of-record delimiter: "(CR)" or "CarriageReturn" for byte 13,
        /// "(LF)" for byte 10, and any other string for its first character. MoniterRecord uses
        /// every entry; MoniterCode uses only the first.
        /// </summary>
        [Category("Code or Record end detection")]
        [Description("Method used to detect the end of a scanned code or received record.")]
        [System.ComponentModel.Editor(typeof(UIEditDelimeter), typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayName("Delimiter")]
        public string[] Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public const string BARCODE_END_CR = "CarriageReturn";
        public const string BARCODE_END_TIMEOUT = "Timeout";

        /// <summary>
        /// Milliseconds MoniterCode sleeps between reads in Timeout mode; 0 means it only yields
        /// once before checking for more bytes.
        /// </summary>
        private int timeout = 0;
        [Category("Code or Record end detection")]
        [Description("if Mode is 'Timeout' then if no further characters are received during Timeout milliseconds the end of a scanned code or record is assumed.")]
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        /// <summary>
        /// Guards code so Code can be read and written from different threads without a torn
        /// update.
        /// </summary>
        private object codeLock = new object();
        private string code = "";
        public virtual string Code
        {
            set
            {
                lock(this.codeLock)
                {
                    this.code = value;
                }
            }
            get
            {
                lock (this.codeLock)
                {
                    return this.code;
                }
            }
        }

        public System.IO.Ports.SerialPort GetSerialPort()
        {
            return serialPort;
        }

        public const string PARITY_EVEN = "Even";
        public const string PARITY_MARK = "Mark";
        public const string PARITY_NONE = "None";
        public const string PARITY_ODD = "Odd";
        public const string PARITY_SPACE = "Space";

        public const string STOPBITS_ONE = "1";
        public const string STOPBITS_ONE_POINT_FIVE = "1.5";
        public const string STOPBITS_TWO = "2";

        public const string HANDSHAKE_NONE = "None";
        public const string HANDSHAKE_REQUEST_TO_SEND = "RTS";
        public const string HANDSHAKE_XON_XOFF = "XON/XOFF";
        public const string HANDSHAKE_BOTH = "Both";

        /// <summary>
        /// Bytes received but not yet ended by a delimiter; they stay here between MoniterRecord
        /// calls until a delimiter arrives.
        /// </summary>
        public ArrayList rawData = new ArrayList();
        /// <summary>
        /// Byte count seen on the previous MoniterCode poll; -1 means no count is pending.
        /// </summary>
        public int lastBytesToRead = -1;

        public ComPort():base()
        {
            Type = IO_COM_PORT;
        }

        /// <summary>
        /// Must be called after Open, since it uses serialPort directly. Returns false on every
        /// path; records are delivered only as saved files.
        /// </summary>
        public bool MoniterRecord(Device parentDevice)
        {
            //get raw data and remove 0s
            if (this.serialPort.BytesToRead > 0)
            {
                byte[] data = new byte[this.serialPort.BytesToRead];
                this.serialPort.Read(data, 0, data.Length);
                rawData.AddRange(data);
                // Walks backwards so RemoveAt does not shift the bytes still to be checked; zero
                // bytes never reach a record.
                for (int x = rawData.Count - 1; x >= 0; x--)
                {
                    if (Convert.ToByte(rawData[x]) == 0)
                        rawData.RemoveAt(x);
                }

                //build delimeter
                ArrayList delms = new ArrayList();
                // A null Mode yields no delimiters, so bytes keep piling up in rawData and nothing
                // is decoded.
                foreach (string ds in this.Mode ?? new string[0])
                {
                    switch (ds)
                    {
                        case "(CR)":
                        case BARCODE_END_CR:
                            delms.Add((byte)13);
                            break;
                        case "(LF)":
                            delms.Add((byte)10);
                            break;
                        default:
                            delms.Add(Convert.ToByte(ds[0]));
                            break;
                    }
                }

                if (delms.Count > 0)
                {
                    //decode raw data
                    bool ret = true;
                    // Each pass cuts at most one record from the front of rawData and repeats
                    // while one was found. Example with delimiter 13 and rawData "AB",13,"C": the
                    // first pass saves "AB" and leaves "C"; the second finds no delimiter, so ret
                    // ends false and "C" waits for the next call.
                    do
                    {
                        if (rawData.Count == 0)
                            break;
                        //find position of delimeter
                        for (int x = 0; x < rawData.Count; x++)
                        {
                            ret = false;
                            for (int y = 0; y < delms.Count; y++)
                            {
                                if (Convert.ToByte(rawData[x]) == Convert.ToByte(delms[y]))
                                {
                                    ret = true;
                                    break;
                                }
                            }
                            if (ret)
                            {
                                // Bytes before the delimiter become characters one to one; the
                                // delimiter itself is not part of the record.
                                string code = "";
                                for (int y = 0; y < x; y++)
                                {
                                    code = code + Convert.ToChar(rawData[y]);
                                }
                                // Removes the record and its delimiter together, so a delimiter at
                                // position 0 just drops that byte.
                                rawData.RemoveRange(0, x + 1);	// remove record

                                // Records that are empty or only whitespace are discarded, which
                                // also absorbs the empty piece between a CR and a following LF.
                                if(code != "" && code.Trim() != "")
                                {
                                    // A record is saved only if the device has a cache directory
                                    // named after Direction; otherwise it is dropped. The file
                                    // name is the current tick count.
                                    CacheDirectory dir = (CacheDirectory)parentDevice.CacheDirectorys.FromName(this.Direction);
                                    if (dir != null)
                                    {
                                        dir.SaveFile(code, DateTime.Now.Ticks.ToString());
                                        Thread.Sleep(1);
                                    }
                                }
                                break;
                            }
                        }
                    } while (ret);
                }
            }
            return false;	//all okay
        }

        /// <summary>
        /// Needs at least two polls per code: the first stores BytesToRead, and only a later poll
        /// that sees the same count reads the data. Example: poll 1 sees 5 bytes and stores 5; poll
        /// 2 sees 7 and stores 7; poll 3 sees 7 and reads. Returns true only when a read threw.
        /// </summary>
        public bool MoniterCode(ref string code, ref bool newCode)
        {
            newCode = false;
            code = "";
            bool error = false;
            if (this.serialPort.BytesToRead > 0)
            {					
                if (this.serialPort.BytesToRead == this.lastBytesToRead)
                {
                    this.lastBytesToRead  = -1;
                    // With no Mode, or a first Mode that matches no case, the pending count is
                    // still reset and nothing is read, so the bytes stay buffered.
                    if(this.Mode != null && this.Mode.Length > 0)
                    {
                        switch(this.Mode[0])	//use only first mode
                        {
                            case BARCODE_END_CR:
                            case "(CR)":
                            case "CR":
                                try
                                {
                                    // ReadLine stops at the NewLine "\r" that Create sets. If no
                                    // CR arrives within ReadTimeout, it throws and the error
                                    // branch records it.
                                    code = this.serialPort.ReadLine();
                                    // Drops anything received after the first line, so only one
                                    // code is returned per read.
                                    this.serialPort.DiscardInBuffer();
                                    newCode = true;

                                    //remove control characters
                                    string clean = "";
                                    foreach (char ch in code)
                                    {
                                        if (!char.IsControl(ch))
                                            clean += ch.ToString();
                                    }
                                    code = clean;
                                }
								catch (System.Exception Err)
                                {
                                    this.lastError = Err.Message;
                                    error = true;
                                }
                                break;

                            case BARCODE_END_TIMEOUT:
                                try
                                {
                                    // Keeps reading and sleeping Timeout ms until a sleep passes
                                    // with no new bytes; everything gathered counts as one code.
                                    code = code + this.serialPort.ReadExisting();
                                    // Waits Timeout ms and keeps reading while more arrives; once
                                    // nothing more arrived the code counts as complete.
                                    Thread.Sleep(Timeout);	
                                    while (this.serialPort.BytesToRead > 0)
                                    {
                                        code = code + this.serialPort.ReadExisting();
                                        Thread.Sleep(Timeout);
                                    }
                                    if (this.serialPort.BytesToRead == 0)
                                    {
									    newCode = true;
                                    }
                                }
                                catch (System.Exception Err)
                                {
                                    this.lastError = Err.Message;
                                    error = true;
                                }
                            break;
                        }
                    }
                }
                else
                {
                    this.lastBytesToRead = this.serialPort.BytesToRead;
                }
            }
            return error;
        }

        /// <summary>
        /// An already open port is kept with its current settings; property changes take effect
        /// only after Close or Create.
        /// </summary>
        public bool Open()
        {
            if (this.serialPort != null && this.serialPort.IsOpen == true)
                return true;
			
			return this.Create();
        }

        public void Close()
        {
            if (this.serialPort != null)
            {
                if (this.serialPort.IsOpen)
                {
                    this.serialPort.Close();
                    Thread.Sleep(10);
                }
                this.serialPort.Dispose();
                this.serialPort = null;
            }
        }

        /// <summary>
        /// Always disposes any existing port and builds a new one from the current properties.
        /// Returns false, with lastError set, if opening throws.
        /// </summary>
        public bool Create()
        {
            this.Close();
            this.lastError = "";
            this.serialPort = new System.IO.Ports.SerialPort(this.Port);
            // Code page 28591 is ISO-8859-1, which maps bytes 0–255 one to one onto characters for
            // ReadLine, ReadExisting and WriteLine.
            this.serialPort.Encoding = Encoding.GetEncoding(28591);
            // Sets the terminator that ReadLine in MoniterCode waits for and that WriteString
            // appends.
            this.serialPort.NewLine = "\r";
			this.serialPort.ReadTimeout = 5000;
			
            this.serialPort.PortName = this.Port;
            this.serialPort.BaudRate = this.Baud;
			
            // A Parity, StopBits or Handshake string that matches none of the constants leaves the
            // SerialPort default in place.
            switch (this.Parity)
            {
                case PARITY_EVEN:
                    try
                    {
                        this.serialPort.Parity = System.IO.Ports.Parity.Even;
                    }
                    catch (Exception)
                    {
                    }
                    break;
                case PARITY_MARK:
                    // Mark is mapped to Parity.Mark.
                    this.serialPort.Parity = System.IO.Ports.Parity.Mark;
                    break;
                case PARITY_NONE:
                    this.serialPort.Parity = System.IO.Ports.Parity.None;
                    break;
                case PARITY_ODD:
                    this.serialPort.Parity = System.IO.Ports.Parity.Odd;
                    break;
                case PARITY_SPACE:
                    this.serialPort.Parity = System.IO.Ports.Parity.Space;
                    break;
            }
			
            switch (this.StopBits)
            {
                case STOPBITS_ONE:
                    this.serialPort.StopBits = System.IO.Ports.StopBits.One;
                    break;
                case STOPBITS_ONE_POINT_FIVE:
                    this.serialPort.StopBits = System.IO.Ports.StopBits.OnePointFive;
                    break;
                case STOPBITS_TWO:
                    this.serialPort.StopBits = System.IO.Ports.StopBits.Two;
                    break;
            }
            this.serialPort.DataBits = this.DataBits;
            switch (this.Handshake)
            {
                case HANDSHAKE_NONE:
                    this.serialPort.Handshake = System.IO.Ports.Handshake.None;
                    break;
                case HANDSHAKE_REQUEST_TO_SEND:
                    this.serialPort.Handshake = System.IO.Ports.Handshake.RequestToSend;
                    break;
                case HANDSHAKE_XON_XOFF:
                    this.serialPort.Handshake = System.IO.Ports.Handshake.XOnXOff;
                    break;
                case HANDSHAKE_BOTH:
                    this.serialPort.Handshake = System.IO.Ports.Handshake.RequestToSendXOnXOff;
                    break;
            }
			
			try
			{
            	this.serialPort.Open();
			}
			catch (Exception ex)
			{
				this.lastError = ex.Message;
				return false;
			}
			
		    // Turns DTR on only after a successful open; some serial devices use this signal to
		    // detect a connected host.
		    if (this.serialPort.IsOpen)
				this.serialPort.DtrEnable = true;					
	
		   return this.serialPort.IsOpen ;
        }

        public override string ToString()
        {
            return IO_COM_PORT;
        }

        /// <summary>
        /// Child elements with unknown names are ignored. Numbers that fail to parse keep the
        /// previous value.
        /// </summary>
        public override void fromXML(XmlNode deviceNode)
        {
            foreach (XmlNode nd in deviceNode.ChildNodes)
            {
                switch (nd.Name)
                {
                    case "port":			Port = nd.InnerText;					break;
                    case "baud":			try { Baud = int.Parse(nd.InnerText); } catch { }break;
                    case "dataBits":		try{DataBits = int.Parse(nd.InnerText);} catch { }break;
                    case "parity":			Parity = nd.InnerText;					break;
                    case "stopBits":		StopBits = nd.InnerText;				break;
                    case "handshake":		Handshake = nd.InnerText;				break;
                    // Each endMode element appends one entry to the existing Mode array, so
                    // entries come out in document order and follow any Mode already set.
                    case "endMode":
                        {
                            int len = 1;
                            if(Mode != null)
                                len += Mode.Length;
                            string[] m = new string[len];
                            int x = 0;
                            if(Mode != null)
                            {
                                foreach(string s in Mode)
                                {
                                    m[x] = s;
                                    x++;
                                }
                            }
                            m[x] = nd.InnerText;
                            Mode = m;	
                        }
                        break;
                    case "endTimeout":
                        try{Timeout = int.Parse(nd.InnerText);}catch{}
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one endMode element per Mode entry, which fromXML reassembles into the same
        /// array; a null Mode writes none.
        /// </summary>
        public override void toXML(ref XmlDocument xd, ref XmlNode xe)
        {
            XmlNode n;
            n = xd.CreateNode(XmlNodeType.Element, "port", "");
            n.InnerText = Port;
            xe.AppendChild(n);

            n = xd.CreateNode(XmlNodeType.Element, "baud", "");
            n.InnerText = Baud.ToString();
            xe.AppendChild(n);

            n = xd.CreateNode(XmlNodeType.Element, "dataBits", "");
            n.InnerText = DataBits.ToString();
            xe.AppendChild(n);

            n = xd.CreateNode(XmlNodeType.Element, "parity", "");
            n.InnerText = Parity;
            xe.AppendChild(n);

            n = xd.CreateNode(XmlNodeType.Element, "stopBits", "");
            n.InnerText = StopBits;
            xe.AppendChild(n);

            n = xd.CreateNode(XmlNodeType.Element, "handshake", "");
            n.InnerText = Handshake;
            xe.AppendChild(n);

            if(Mode != null)
            {
                foreach(string s in Mode)
                {
                    n = xd.CreateNode(XmlNodeType.Element, "endMode", "");
                    n.InnerText = s;
                    xe.AppendChild(n);
                }
            }

            n = xd.CreateNode(XmlNodeType.Element, "endTimeout", "");
            n.InnerText = Timeout.ToString();
            xe.AppendChild(n);
        }

        //public functions

        public bool SendByte(byte b)
        {
            return this.SendByte(new byte[] { b});
        }

        /// <summary>
        /// Sends one byte and waits up to timeout ms for a one-byte reply.
        /// </summary>
        public bool SendByte(byte b, int timeout, ref byte retb)
        {
			return this.SendByte(new byte[] { b} , timeout, ref retb);
        }

        public bool SendByte(byte b, int timeout, ref short retShort)
        {
			return this.SendByte(new byte[] {b}, timeout, ref retShort);
        }

        /// <summary>
        /// Writes the raw bytes without a terminator, opening the port first if needed. Returns
        /// false when the open or the write fails.
        /// </summary>
        public bool SendByte(byte[] ba)
        {
			lastError = "";
            bool ret = false;
            if (this.Open())
            {
                try
                {
                    this.serialPort.Write(ba, 0, ba.Length);
                    ret = true;
                }
                catch (System.Exception Err)
                {
                    this.lastError = Err.Message;
                }
            }
            return ret;
        }

        /// <summary>
        /// True only if the write succeeds and a reply byte arrives within timeout ms; the reply is
        /// left in retb.
        /// </summary>
        public bool SendByte(byte[] ba, int timeout, ref byte retb)
        {
            bool ret = false;
            if (this.SendByte(ba))
            {
                if (this.ReadByte(ref retb, timeout))
                    ret = true;
            }
            return ret;
        }

        public bool SendByte(byte[] ba, int timeout, ref short retShort)
        {
            bool ret = false;
            if (this.SendByte(ba))
            {
                if (this.ReadShort(ref retShort, timeout))
                    ret = true;
            }
            return ret;
        }

        public int BytesToRead()
        {
            if (this.Open())
            {
                return this.serialPort.BytesToRead;
            }
            else
                return 0;
        }

        /// <summary>
        /// WriteLine appends the "\r" NewLine set in Create.
        /// </summary>
        public bool WriteString(string s)
        {
			lastError = "";
            bool ret = false;
            if (this.Open())
            {
                try
                {
                    this.serialPort.WriteLine(s);
                    ret = true;
                }
                catch (System.Exception Err)
                {
                    this.lastError = Err.Message;
                }
            }
            return ret;
        }

        /// <summary>
        /// A timeout of -1 is SerialPort's infinite timeout, so this call blocks until a byte
        /// arrives.
        /// </summary>
        public bool ReadByte(ref byte b)
        {
            return this.ReadByte(ref b, -1);
        }

        /// <summary>
        /// Changes ReadTimeout only for this read and then sets it back to -1, which replaces the
        /// 5000 ms that Create set.
        /// </summary>
        public bool ReadByte(ref byte b, int timeout)
        {
            lastError = "";
            bool ret = false;
            if (this.Open())
            {
                try
                {
                    this.serialPort.ReadTimeout = timeout;
                    b = Convert.ToByte(this.serialPort.ReadByte());
                    ret = true;
                }
                catch (System.Exception Err)
                {			
                    this.lastError = Err.Message;
                }
            }
            this.serialPort.ReadTimeout = -1;
            return ret;

        }

        /// <summary>
        /// Fills ba[0] to ba[count-1] one byte at a time, so ba must hold at least count bytes.
        /// Each byte has its own timeout, and a timeout partway through leaves the bytes already
        /// read in ba.
        /// </summary>
        public bool ReadBytes(int count, int timeout, ref byte[] ba)
        {
            lastError = "";
            bool ret = false;
            if (this.Open())
            {
                try
                {
                    this.serialPort.ReadTimeout = timeout;
                    int x = 0;
                    do
                    {
                        ba[x] = Convert.ToByte(this.serialPort.ReadByte());
                        x++;
                    } while (x != count);
                    ret = true;
                }
                catch (System.Exception Err)
                {
                    this.lastError = Err.Message;
                }
                this.serialPort.ReadTimeout = -1;
            }
            return ret;
        }

        public bool ReadShort(ref short ui)
        {
            return ReadShort(ref ui, -1);
        }

        /// <summary>
        /// Reads two bytes with the first as the high byte. Example: 0x12 then 0x34 gives 0x1200 +
        /// 0x34 = 0x1234 (4660); the cast to short makes a first byte of 0x80 or more negative.
        /// </summary>
        public bool ReadShort(ref short ui, int timeout)
        {
            lastError = "";
            bool ret = false;
            if (this.Open())
            {
                byte[] ba = new byte[2];
                if (ReadBytes(2, timeout, ref ba))
                {
                    ui = ba[0];
                    ui = (short)(ui << 8);
                    ui = (short)(ui + ba[1]);
                    ret = true;
                }

            }
            this.serialPort.ReadTimeout = -1;
            return ret;
        }
    }

    /// <summary>
    /// Offers the parity constants as a drop-down in the property grid.
    /// </summary>
    class ParityTypeConverter : StringConverter
	{
		static StandardValuesCollection defaultVal = new StandardValuesCollection(
			new string[]{
							ComPort.PARITY_EVEN,
							ComPort.PARITY_MARK,
							ComPort.PARITY_NONE,
							ComPort.PARITY_ODD,
							ComPort.PARITY_SPACE});

		public override bool GetStandardValuesSupported(
				ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returning false lets the user type a value outside the list; Create then ignores such a
		/// value.
		/// </summary>
		public override bool GetStandardValuesExclusive(
				ITypeDescriptorContext context)
		{
			return false;
		}

		public override StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
		{
			return defaultVal;
		}
	}

	/// <summary>
	/// Offers the stop-bit constants as a non-exclusive drop-down, matching the strings Create
	/// maps.
	/// </summary>
	class StopBitsTypeConverter : StringConverter
	{
		static StandardValuesCollection defaultVal = new StandardValuesCollection(
			new string[]{
							ComPort.STOPBITS_ONE,
							ComPort.STOPBITS_ONE_POINT_FIVE,
							ComPort.STOPBITS_TWO});

		public override bool GetStandardValuesSupported(
				ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(
				ITypeDescriptorContext context)
		{
			return false;
		}

		public override StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
		{
			return defaultVal;
		}
	}
}
