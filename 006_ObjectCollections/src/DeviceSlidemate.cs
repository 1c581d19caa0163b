/*
 * Drives a slide printer that receives a raster image over a TCP/IP socket. Print checks a
 * hardware key through the native DDProtCheck call and takes the first configured TCPIP entry. It
 * then renders the label template and record into a byte stream with GetPslimBitmap, sends it, and
 * reads single status bytes, passing each to CheckPSlimError until that method says to stop. When
 * GeneralProperties.printToScreen is set, the image is shown in a dialog instead and nothing is
 * sent. The TCPIP entries are the only state written to and read from XML.
 */
using System;
using System.Collections.Generic;
using Common;
using _16_MM;
using System.Runtime.InteropServices; 
using System.Xml;
using newDB;


namespace ObjectCollections
{
    public class DeviceSlidemate : Device
    {
        /// <summary>
        /// Connection settings. Print uses only the first entry, and fromXML appends to this list
        /// without clearing it, so loading twice into one instance doubles the entries.
        /// </summary>
        private TCPIPCollection tcpips = new TCPIPCollection();
        private int maxQuantity = 100;

        #region key
        /* dongle stuff */
        public const int MY_SDSN = 11671;
        /// <summary>
        /// Values for dris.function; ProtCheck uses only PROTECTION_CHECK.
        /// </summary>
        public const int	PROTECTION_CHECK      = 1;
        public const int	EXECUTE_ALGORITHM     = 2;
        public const int	WRITE_DATA_AREA 		  = 3;
        public const int	READ_DATA_AREA		    = 4;
        public const int	ENCRYPT_USER_DATA		  = 5;
        public const int	DECRYPT_USER_DATA		  = 6;
        public const int	FAST_PRESENCE_CHECK	  = 7;
        
        /// <summary>
        /// Bit flags, each a distinct power of two so they can be OR-ed into dris.flags; ProtCheck
        /// passes no flags.
        /// </summary>
        public const int	DEC_ONE_EXEC	         =1;
        public const int	DEC_MANY_EXECS	       =2;
        public const int	START_NET_USER	       =4;
        public const int	STOP_NET_USER		       =8;
        public const int	USE_FUNCTION_ARGUMENT	 =16;
        public const int	CHECK_LOCAL_FIRST	     =32;
        public const int	CHECK_NETWORK_FIRST	   =64;
        public const int	USE_ALT_PROG_NAME	     =128;
 
        /// <summary>
        /// Native check routine. dris is marshalled in and back out so the call can fill in its
        /// result fields; ProtCheck passes null for the data buffer.
        /// </summary>
        [DllImport("dpwin32.dll", EntryPoint = "DDProtCheck")]
        public static extern int DDProtCheck([In, Out, MarshalAs(UnmanagedType.LPStruct)] DRIS dris, byte[] data);
        #endregion

        /// <summary>
        /// Read-only reference: callers change the collection's contents, not the instance, and the
        /// expandable converter lets the grid open it in place.
        /// </summary>
        [System.ComponentModel.Category("Inputs and Outputs"),
           System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public virtual TCPIPCollection TCPIPS
        {
            get { return this.tcpips; }
        }

        // options
        public int MaxQuantity
        {
            get { return this.maxQuantity; }
            set { this.maxQuantity = value; }
        }
        /// <summary>
        /// Returns 0 only when the native call returns 0, the serial read back equals MY_SDSN and
        /// ret_code is 0. A nonzero call result is reported through dris.DisplayError and returned
        /// as is. The other two failures show a message box and return -1. Print treats any nonzero
        /// result as no key.
        /// </summary>
        public static int ProtCheck() //Device Protection
        {
            int r;
            DRIS dris = new DRIS(); ;

            // The size field is set from the marshalled struct size after construction and before
            // DDProtCheck is called.
            dris.size = Marshal.SizeOf(dris);
            dris.function = PROTECTION_CHECK;

            dris.flags = 0;
            r = DDProtCheck(dris, null);
            if (r != 0 )
            {
                dris.DisplayError( r, dris.ext_err );
                return r;
            }
            else if( dris.sdsn != MY_SDSN )
            {
                System.Windows.Forms.MessageBox.Show( "Incorrect SDSN! Please modify your source code so that MY_SDSN is set to be your SDSN.", "Sample", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation );
                return -1;
            }
            else if( dris.ret_code != 0 ) 
            {
                System.Windows.Forms.MessageBox.Show( "Dinkey Dongle protection error", "DllSample", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation );
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Returns the first device whose Type is the slide printer type, or null when there is no
        /// monitor or no such device. A device with that Type that is not a DeviceSlidemate would
        /// make the cast throw InvalidCastException.
        /// </summary>
        public static DeviceSlidemate GetDevice()
        {
            if (Moniter.thisMoniter != null)
            {
                foreach (Device d in Moniter.thisMoniter.devices)
                {
                    if (d.Type == Device.DEVICE_TYPE_SLIDEMATE) return (DeviceSlidemate) d;
                }
            }
            return null;
        }//GetDevice()

        /// <summary>
        /// Writes each TCPIP entry directly under the device node in list order, with no wrapper
        /// element; this is why fromXML looks for TCPIP children directly.
        /// </summary>
        public override void toXML(ref XmlDocument xd, ref XmlNode xe)
        {
            foreach (TCPIP t in this.tcpips)
            {
                t.ToXML(ref xd, ref xe);
            }
        }

        /// <summary>
        /// Each TCPIP child becomes a new entry, added to the list before its own fields are read;
        /// Type is set to TCPIP ahead of FromXML.
        /// </summary>
        public override void fromXML(XmlNode deviceNode)
        {
            foreach (XmlNode node in deviceNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "TCPIP":
                        TCPIP t = new TCPIP();
                        this.tcpips.Add(t);
                        t.Type = "TCPIP";
                        t.FromXML(node);
                        break;
                    default: break;
                }//switch
            }//foreach
        }//fromXML

        /// <summary>
        /// Returns 0 on success and 1 when the key check fails, when there is no TCPIP entry, when
        /// the bitmap cannot be built or when the send fails. The key check runs first, so without
        /// a key nothing else is attempted.
        /// </summary>
        public int Print(lblTemplate template, itemVal record)
        {
            int ret = 1;
            string type = "";
            string print = "";

            /* call the dll to check the key */
            if (ProtCheck() != 0)
            {
                string m = "No dongle! cannot print to Slidemate.\n\nPlease contact your distributor.";
                System.Windows.Forms.MessageBox.Show(m, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return 1;
            }

            if (this.tcpips.Count == 0)
            {
                type = "Cannot find a TCPIP for Slidemate";
                System.Windows.Forms.MessageBox.Show(type, "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return 1;
            }
            // Only the first entry is used; further entries are kept in XML but ignored here.
            TCPIP tcpip = this.tcpips[0];

            byte[] bitmap = null;

            // get the bitmap as bytes
            if (!this.GetPslimBitmap(template , record , ref bitmap))
            {
                print = "Bitmap error.";
                type = "Error creating PSlim bitmap.";
            }
            else
            {
                // In screen mode, GetPslimBitmap has already shown the image and left bitmap null,
                // so the else branch reports success without sending.
                if (!GeneralProperties.printToScreen)
                {
                    mySocket mSocket = new mySocket();
                    // A failed send records the socket's error text but does not skip the status
                    // loop below.
                    if (!mSocket.Send(bitmap, tcpip.MachineIP, tcpip.Port))
                    {
                        // erorr
                        print = "PSlim communications error";
                        type = mSocket.error;
                    }
                    // check for errors!!


                    bool ok = false;

                    // Reads one status byte per pass. CheckPSlimError returns false for conditions
                    // the operator can clear, such as an open door, so the loop waits for the next
                    // byte. It returns true for success or for any other code, which ends the
                    // loop.
                    do
                    {
                        // messages will come back on all errors
                        byte message = (byte) 0xFF;
                        mSocket.Receive (ref message);
                        // check it -  false to keep looping          
                        ok = CheckPSlimError(message, type, print, ref ret);
                    }
                    while (!ok);
                    mSocket.Close();
                    // The loop exits only with ok true, so this turns a recorded send failure
                    // (non-empty print) into a return of 1 even if a status byte had set ret to 0.
                    if (ok && print.Length > 0) ret = 1;
                }
                else
                {
                    ret = 0;
                }
            }
            return ret;
        }//Print

        /// <summary>
        /// Draws template and record onto a 300 by 300 bitmap, then encodes it row by row. A blank
        /// row is a single 0; any other row is a byte count, that many packed bytes and 0x0D.
        /// Pixels are packed eight per byte with the leftmost pixel in the highest bit, so each row
        /// gives 37 full bytes plus one byte holding the last 4 pixels. Trailing bytes with no set
        /// pixel are dropped and leading ones are kept. Returns false only when Draw fails.
        /// </summary>
        public bool GetPslimBitmap(lblTemplate template, itemVal record, ref byte[] data)
        {
            myBitmap bitmap = new myBitmap(300, 300);
            if (!bitmap.Draw(template , record , true))
            {
                // error
                return false;
            }
            // Screen mode returns true without filling data, so callers must not read data in this
            // case.
            if (GeneralProperties.printToScreen)
            {
                ShowBitmap screen = new ShowBitmap(bitmap.b);
                screen.ShowDialog();
                return true;
            }
            List<byte> ret = new List<byte>();
            ret.Add(0x0B); // start of header - the whole image
            ret.Add(0x0D); // carriage return = the next 300 lines of image
            byte b = 0;
            byte shift = 7;
            List<byte> l = new List<byte>();
            for (int row = 0; row < 300; row++)
            {
                l.Clear();
                shift = 7;
                b = 0;

                byte first = 0xFF;  // first with a pixel
                byte last = 0xFF; // last with a pixel
                for (int col = 0; col < 300; col++)
                {
                    byte p = 0;
                    // Only pixels exactly equal to opaque black count as set; Color equality
                    // compares the ARGB value, so grey or antialiased pixels print as blank.
                    if (bitmap.b.GetPixel(col, row) == System.Drawing.Color.FromArgb(0, 0, 0)) 
                    {
                        p = 1;
                        // first and last record the index of the byte currently being filled,
                        // which equals l.Count because that byte is not yet added; first serves
                        // only to tell a blank row from a printed one.
                        if (first == 0xFF) first = (byte) l.Count;
                        last = (byte) l.Count;
					}
                    p <<= shift;
                    b |= p;
                    // After the eighth pixel the byte is complete: it is stored and the next byte
                    // starts again at bit 7.
                    if (shift == 0)
                    {
                        l.Add(b);
                        shift = 7;
                        b = 0;
                    }
                    else shift--;
                }
                // With 300 pixels, 296 fill 37 bytes and the remaining 4 sit in bits 7 to 4 of
                // this 38th byte; indices stay below 38, so the byte casts cannot overflow.
                l.Add(b);  // add any bits at the end that haven't been added 
                if (first == 0xFF)
                {
                    ret.Add(0); // blank line

                }
                else
                {
                    // Turns the last index into a count. A row whose only black pixels fall in
                    // columns 0 to 7 has last 0, so 1 byte is sent; a pixel in column 299 gives
                    // last 37, so all 38 bytes are sent.
                    last++;
                    ret.Add(last);// add the number of bytes in the row
                    // add the bytes of the row
                    for (byte c = 0; c < last; c++) ret.Add(l[(int)c]);
                    //add end of row char
                    ret.Add(0x0D); 
                }
            }
            ret.Add(0x0C); // end of page
            ret.Add(0x0E);  // screen output
            ret.Add(0x0F); // BACK (or END)
            // Copies the list into an array of exactly the right size, handed back through the ref
            // parameter.
            data = new byte[ret.Count];
            ret.CopyTo(data);
            return true;
        }//GetPSlimBitmap()

        //check the status byte from the PSlim for an error
        public bool CheckPSlimError(byte b, string message, string title, ref int ret)
        {
            bool shortMessage = false;
            bool stop = true;
            switch (b)
            {
                // Success: ret becomes 0, so no dialog is shown and polling stops.
                case 0: 
                    ret = 0;
                    break;
                case 1:
                    title = "Print too long.";
                    message = "Total print height has been exceeded, by using larger font sizes or barcodes on multiple lines.";
                    shortMessage = true;
                    break;
                case 2:
                    title = "Barcode exceeds printable area.";
                    message = "A line was configured to print barcode. The text scanned or typed for that particular line had more than nine characters.";
                    break;
                case 3: 
                    title = "Door open.";
                    message = "The door is open.\n\nPlease close the door and click OK.";
                    // Operator-recoverable: after the warning is dismissed, the caller keeps
                    // reading status bytes.
                    stop = false;
                    break;
                case 4: 
                    title = "No slide.";
                    message = "No slide in the stack or a slide is jammed in the stack";
                    stop = false;
                    break;
                case 5: 
                    title = "Position error.";
                    message = "Motor has lost steps during a move. ";
                    stop = false;
                    break;
                case 6: 
                    title = "Print head not up.";
                    message = "Print head didn’t return to its up position after finishing the print job or Print head didn’t return to its up position after checking for slide presence (prior to commencing to print).";
                    stop = false;
                    break;
                case 7: 
                    title = "Print head not down.";
                    message = "Something prevented the print head from touching the slide.";
                    stop = false;
                    break;
                case 8: 
                    title = "Failed to home.";
                    message = "Rear limit or Front limit not made during initialization.";
                    break;
                case 9: 
                    title = "Printer jam.";
                    message = "Rear limit not reached after printing the slide.";
                    stop = false;
                    break;
                case 10: 
                    title = "Output jam.";
                    message = "Forward limit not reached as the slide was about to be presented to operator.";
                    stop = false;
                    break;
                case 11: 
                    title = "Warning";
                    message = "Put back all slides and press OK";
                    break;
                case 12: 
                    title = "Warning";
                    message = "Load ribbon and press OK";
                    break;
                case 13: 
                    title = "Print too wide.";
                    message = "Characters in line don’t fit to print area. A print line will print 24 characters only if Small Font is used. If Medium or Large Font is chosen only a few characters will fit to print.";
                    shortMessage = true;
                    break;
                case 14: 
                    title = "Previou data not printed.";
                    message = "Auto Print is OFF and ENTER key was pressed twice in a row.";
                    shortMessage = true;
                    break;
                case 15: 
                    title = "Data buffer overflow.";
                    message = "More than 300 characters were inputted in text mode (via Keyboard, Network or USB)";
                    break;
                case 16: 
                    title = "Too much data for barcode.";
                    message = "The amount of data to render as a barcode has exceeded the maximum capacity. ";
                    break;
                case 17: 
                    title = "Barcode print out of bounds.";
                    message = "The size of the barcode will be outside the printable area limits.";
                    break;
                case 18: 
                    title = "Unrenderable character found in barcode.";
                    message = "Characters that require ALT button pressed to generate them cannot be rendered in a barcode (e.g OE, ‰, ®, ™ …).";
                    break;
                case 19: 
                    title = "Invalid config code.";
                    message = "The selected configuration code doesn’t match with the machine.";
                    break;
                case 21: 
                    title = "Corrupted data.";
                    message = "Page Start and/or Page End characters are missing in a raster image. ";
                    break;
                case 99: 
                    title = "Printer offline";
                    message = "Print data is sent when Pslim is not in Run mode.";
                    break;
                default: break;
            }
           
            // Checked after the switch, so code 0 has already cleared ret; any other code reaches
            // here with ret as the caller passed it.
            if (ret == 1)
            {
                if (shortMessage)
                {
                    message = message + "\n\nClick OK or Cancel";
                    // Choosing OK keeps polling for another status byte; Cancel leaves stop true
                    // and ends the job.
                    if (System.Windows.Forms.MessageBox.Show( message, title , System.Windows.Forms.MessageBoxButtons.OKCancel , System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK) stop = false;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(message, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            return stop;
        }

    }//DeviceSlidemate

}
