/*
 * A borderless panel standing for one lblField on a layout surface; the user can drag it, and its
 * pixels can be read back as a 1-bit bitmap. MouseDown starts a drag and selects the field in the
 * form's lstFields list, MouseMove moves the panel and writes the new position into fld.Location,
 * and MouseUp ends the drag. The three handlers share the dragging flag and lastPoint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObjectCollections;

namespace ObjectCollections
{
    public partial class fieldPanel : Panel
    {
        /// <summary>
        /// GDI GetPixel returns a COLORREF, in which 0 is black.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern int GetPixel(IntPtr hdc, int x, int y);

        public Color borderColor = Color.LightGray;

        public lblField fld = null;

        public bool dragging = false;

        private Point lastPoint=new Point();

        public fieldPanel(lblField _fld)
        {
            fld = _fld;
            this.MouseDown += new MouseEventHandler(fieldPanel_MouseDown);
            this.MouseUp += new MouseEventHandler(fieldPanel_MouseUp);
            this.MouseMove += new MouseEventHandler(fieldPanel_MouseMove);
            BorderStyle = BorderStyle.None;
            this.Cursor = Cursors.Hand;     // set default field object cursor to Hand to make it easier to select
            this.Padding = Padding.Empty;
            this.Margin = Padding.Empty;
        }

        public void Redraw()
        {
            Redraw(this.CreateGraphics(),false);
        }

        /// <summary>
        /// Packs an 80 by 24 pixel area column by column, three bytes per column, with bit j of
        /// each byte holding row dataY + j, so data needs at least 240 bytes; black pixels set
        /// bits. For example, a black pixel at x 2, y 10 sets bit 2 of data[7].
        /// </summary>
        public void GetBitmap(ref Byte[] data)
        {
            Graphics g = this.CreateGraphics();
            int H = 24;
            int position = 0;
            for (int x = 0; x < 80; ++x)
            {
                Byte data_x = 0;
                for (int dataY = 0; dataY < 24; dataY += 8)
                {
                    data_x = Convert.ToByte(0);
                    for (int j = 0; j < 8; ++j)
                    {
                        if (dataY + j < H)
                        {
                            int p = GetPixel(g.GetHdc(), x, dataY + j);
                            g.ReleaseHdc();
                            if( p == 0 ) 
                                data_x |= Convert.ToByte(1 << j);
                        }
                    }
                    data[position++] = data_x;
                }
            }
        }

        private void fieldPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging == true)
            {
                // Mouse coordinates are relative to the panel, so dx and dy measure the move away
                // from the grab point.
                int dx = e.X - lastPoint.X;
                int dy = e.Y - lastPoint.Y;

                int max_x = this.Parent.Width;
                int max_y = this.Parent.Height;

                int start = this.Left + dx;
                // Each axis is checked on its own, so a move that would cross the parent's edge is
                // dropped on that axis while the other axis can still move.
                if (start + this.Width <= max_x && start >= 0)
                {
                    // This keeps lastPoint at the grab offset, because moving the panel by dx
                    // shifts the next event's coordinates back by dx. For example, grabbed at X 10
                    // with an event at X 15, dx is 5, the panel moves 5 right and lastPoint.X
                    // stays 10.
                    lastPoint.X = e.X - dx;
                    this.Left += dx;
                    fld.Location.x_px = this.Left;
                }
                int vstart = this.Top + dy;
                if (vstart + this.Height <= max_y && vstart >= 0)
                {
                    lastPoint.Y = e.Y - dy;
                    this.Top += dy;
                    fld.Location.y_px = this.Top;
                }
            }
        }

        public void fieldPanel_MouseDown(object sender, MouseEventArgs e)
        {
            dragging = true;

            lastPoint.X = e.X;
            lastPoint.Y = e.Y;

            // select the clicked field in the field list
            Control[] ctrls = this.TopLevelControl.Controls.Find("lstFields", true);
            // Find searched every descendant of the top-level control; the first match is cast to
            // ListBox and the field's Name is set as its selected item.
            if (ctrls.Length > 0 && ctrls[0] != null)
            {
                ListBox subCtrl = (ListBox)ctrls[0];
                subCtrl.SelectedItem = fld.Name;
            }
        }

        private void fieldPanel_MouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
        }

    }
}
