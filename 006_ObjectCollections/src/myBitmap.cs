/*
 * Renders a label template into a bitmap, packs a 48-row strip of it into six byte banks, and
 * streams those banks to the PrintMate device. Draw sets b from the template, CreatePrintMateData
 * reads b into bank0 through bank5, and SendPrintMateData transmits the banks. These calls share
 * the public fields, so they must run in that order for the device to get the current image. The
 * overload that takes a hopper and an outlet also sends a head-move command after the data.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ObjectCollections
{
    public class myBitmap
    {
        private const byte CommandSetCommand = 13;
        private const byte CommandHopperHeadMove = 2;
        private const byte CommandSetDownload = 16;
        private const byte DownloadMicrowriterDataBuffer = 61;

        /// <summary>
        /// Replaced by the label bitmap on a successful Draw, while g keeps drawing onto the bitmap
        /// created in the constructor.
        /// </summary>
        public Bitmap b = null;
        public Graphics g = null;

        /// <summary>
        /// Each bank holds 255 bytes, but CreatePrintMateData fills only the first 240: three 8-row
        /// bands times 80 columns. bank0 to bank2 take rows 0 to 23 of column ranges 0 to 79, 80 to
        /// 159 and 160 to 239. bank3 to bank5 take rows 24 to 47 of the same column ranges.
        /// </summary>
        public byte[] bank0 = new byte[255];
        public byte[] bank1 = new byte[255];
        public byte[] bank2 = new byte[255];
        public byte[] bank3 = new byte[255];
        public byte[] bank4 = new byte[255];
        public byte[] bank5 = new byte[255];

        public myBitmap(int width, int height)
        {
            b = new Bitmap(width, height);
            g = Graphics.FromImage(b);
        }

        public myBitmap(int width, int height, Color color)
        {
            b = new Bitmap(width, height);
            g = Graphics.FromImage(b);
            // Fills the whole surface so the later colour remap is drawn over a known background.
            g.FillRectangle(new SolidBrush(color), new Rectangle(new Point(0, 0), b.Size));
        }
        
        public bool Draw(Template template, bool forPrint)
        {
            return Draw(template, Color.White, forPrint);
        }
        
        public bool Draw(Template template, Color bkColor, bool forPrint)
        {
            if (template == null) return false;

            // Exact type comparison, so subclasses of lblTemplate return false just as other
            // templates do.
            if (template.GetType() == typeof(lblTemplate))
            {
                lblTemplate lblTem = (lblTemplate)template;
                // The record comes from the template itself, unlike the overload that takes an
                // explicit record.
                b = lblTem.GetLabelBitmap(lblTem.GetRecord(), bkColor, forPrint);
                if (b != null)
                {
                    // Draw with background                                        
                    DrawMyBitmap(Color.White, bkColor, b);
                    return true;
                }
            }
            return false;
        }

        public bool Draw(Template template, Common.itemVal record, bool forPrint)
        {
            return Draw(template, record, Color.White, forPrint);
        }

        public bool Draw(Template template, Common.itemVal record, Color bkColor, bool forPrint)
        {
            if (template == null) return false;
            if (record == null) return false;

            if (template.GetType() == typeof(lblTemplate))
            {
                lblTemplate lblTem = (lblTemplate)template;
                b = lblTem.GetLabelBitmap(record, bkColor, forPrint);
                if (b != null)
                {
                    // Draw with background                                        
                    DrawMyBitmap(Color.White, bkColor, b);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws baseImage at the origin at its pixel size, turning only pixels exactly equal to
        /// oldColor into newColor. Draw uses it to turn white label pixels into the background
        /// colour.
        /// </summary>
        protected void DrawMyBitmap(Color oldColor, Color newColor, Bitmap baseImage)
        {
            ImageAttributes att = new ImageAttributes();
            ColorMap[] mapColors = { new ColorMap() };
            mapColors[0].OldColor = oldColor;
            mapColors[0].NewColor = newColor;
            att.SetRemapTable(mapColors);
            Rectangle r = new Rectangle(0, 0, baseImage.Width, baseImage.Height);
            g.DrawImage(baseImage, r, 0, 0, baseImage.Width, baseImage.Height, GraphicsUnit.Pixel, att);
        }

        public void CreatePrintMateData()
        {
            // The strip is always 48 rows high, whatever the height of b. Rows beyond b's height
            // are never drawn and do not match Color.Black.
            Bitmap bmap = new Bitmap(b.Width, 48);
            Graphics gr = Graphics.FromImage(bmap);
            gr.DrawImage(b, 0, 0);
            for (int i = 0; i < b.Width; i++)
            {
                // Walks from row 47 down so each source row j-9 is read before it is overwritten.
                // Rows 23 to 38 move down by 9 into rows 32 to 47, and rows 24 to 31 are blanked.
                // For example, row 47 gets row 38 before row 38 itself receives row 29.
                for (byte j = 47; j > 23; j--)
                {
                    if(j > 31) {
                        bmap.SetPixel(i, j, bmap.GetPixel(i, (int)(j-9)));
                    } else {
                        bmap.SetPixel(i, j, Color.White);
                    }
                }
            }

            int cnt0 = 0;
            int cnt1 = 0;
            int cnt2 = 0;
            int cnt3 = 0;
            int cnt4 = 0;
            int cnt5 = 0;

            // h steps through six 8-row bands, and w covers a fixed 240 columns. Columns past the
            // bitmap width produce zero bytes.
            for (int h = 0; h < 48; h = h + 8)
            {
                for (int w = 0; w < 240; w++)
                {
                    byte data = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        int x = w;
                        int y = h + i;
                        if (w < bmap.Width && (h + i) < bmap.Height)
                        {                            
                            // Only exact opaque black sets a bit, with the top row of the band as
                            // bit 0. Example: a black pixel at (85, 10) falls in band h=8 with
                            // i=2, adds 4 to its byte, and that byte lands in bank1 at index
                            // 80+5=85.
                            if (bmap.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
                            {
                                data = (byte)(data + (byte)(1 << i));
                            }
                        }
                    }

                    //bank0
                    if(w < 80) {
                        if (h < 24)
                        {                            
                            bank0[cnt0] = data;
                            cnt0++;
                        }
                        else
                        {                            
                            bank3[cnt3] = data;
                            cnt3++;
                        }
                    }
                    else
                    {
                        if (w < 160)
                        {
                            //bank1                                                    
                            if (h < 24)
                            {
                                bank1[cnt1] = data;
                                cnt1++;
                            }
                            else
                            {
                                bank4[cnt4] = data;
                                cnt4++;
                            }
                        }
                        else
                        {
                            //bank2                        
                            if (h < 24)
                            {
                                bank2[cnt2] = data;
                                cnt2++;
                            }
                            else
                            {
                                bank5[cnt5] = data;
                                cnt5++;
                            }
                        }
                       
                    }
                }
            }
        }

        /// <summary>
        /// Returns false if either Open fails. The bank transfer closes the port, so it has to be
        /// opened again before the head-move command. Convert.ToByte throws OverflowException when
        /// hopperIndex or outletIndex is outside 0 to 255.
        /// </summary>
        public bool SendPrintMateData(int hopperIndex, int outletIndex)
        {
            if (PrintMate.Open())
            {
                if (SendPrintMateData() && PrintMate.Open())
                {
                    Common.Command com = new Common.Command(CommandSetCommand);
                    com.Add(CommandHopperHeadMove);
                    com.Add(Convert.ToByte(hopperIndex));
                    com.Add(Convert.ToByte(outletIndex));
                    byte flag = 0;
                    // The byte read back into flag is not examined; success is reported once the
                    // command has been sent.
                    PrintMate.SendCommandReturnByte(com.buffer, Common.Command.COMMAND_WAIT_MILLIS_1S, ref flag);
                    // Closed here as well as in SendPrintMateData; the port is reopened after that
                    // first close so the head-move command can be sent.
                    PrintMate.Close();
                    return true;
                }
            }
            return false;
        }
            
        /// <summary>
        /// Does not open the port itself; the caller must have opened it. Each bank goes out as
        /// four 60-byte blocks, matching the 240 bytes CreatePrintMateData filled. Every block is
        /// preceded by the download command and a block number equal to bank index times 4 plus j,
        /// so the numbers run from 0 to 23. Example: bank3 with j=2 is sent as block 14 carrying
        /// bank3[120] to bank3[179].
        /// </summary>
        public bool SendPrintMateData()
        {
            int added;
            for (int j = 0; j < 4; j++)
            {
                Common.Command com = new Common.Command(CommandSetDownload);
                com.Add(DownloadMicrowriterDataBuffer);//send data
                PrintMate.SendCommand(com.buffer);
                PrintMate.SendByte(Convert.ToByte(j));                
                for (int i = 0; i < 60; i++)
                {
                    int n = j * 60 + i;
                    PrintMate.SendByte(bank0[n]);
                }
            }
            added = 4;
            for (int j = 0; j < 4; j++)
            {
                Common.Command com = new Common.Command(CommandSetDownload);
                com.Add(DownloadMicrowriterDataBuffer);//send data
                PrintMate.SendCommand(com.buffer);
                PrintMate.SendByte(Convert.ToByte(j + added));                
                for (int i = 0; i < 60; i++)
                {
                    int n = j * 60 + i;
                    PrintMate.SendByte(bank1[n]);
                }
            }
            
            for (int j = 0; j < 4; j++)
            {
                added = 8;
                Common.Command com = new Common.Command(CommandSetDownload);
                com.Add(DownloadMicrowriterDataBuffer);//send data
                PrintMate.SendCommand(com.buffer);
                PrintMate.SendByte(Convert.ToByte(j + added));                
                for (int i = 0; i < 60; i++)
                {
                    int n = j * 60 + i;
                    PrintMate.SendByte(bank2[n]);
                }
            }

            for (int j = 0; j < 4; j++)
            {
                added = 12;
                Common.Command com = new Common.Command(CommandSetDownload);
                com.Add(DownloadMicrowriterDataBuffer);//send data
                PrintMate.SendCommand(com.buffer);
                PrintMate.SendByte(Convert.ToByte(j + added));                
                for (int i = 0; i < 60; i++)
                {
                    int n = j * 60 + i;
                    PrintMate.SendByte(bank3[n]);
                }
            }

            for (int j = 0; j < 4; j++)
            {
                added = 16;
                Common.Command com = new Common.Command(CommandSetDownload);
                com.Add(DownloadMicrowriterDataBuffer);//send data
                PrintMate.SendCommand(com.buffer);
                PrintMate.SendByte(Convert.ToByte(j + added));                
                for (int i = 0; i < 60; i++)
                {
                    int n = j * 60 + i;
                    PrintMate.SendByte(bank4[n]);
                }
            }

            for (int j = 0; j < 4; j++)
            {
                added = 20;
                Common.Command com = new Common.Command(CommandSetDownload);
                com.Add(DownloadMicrowriterDataBuffer);//send data
                PrintMate.SendCommand(com.buffer);
                PrintMate.SendByte(Convert.ToByte(j + added));                
                for (int i = 0; i < 60; i++)
                {
                    int n = j * 60 + i;
                    PrintMate.SendByte(bank5[n]);
                }
            }

            // Always closes the port and returns true; individual send results are not checked.
            PrintMate.Close();
            return true;
        }    
    }
}
