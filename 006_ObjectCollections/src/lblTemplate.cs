/*
 * Implements a label template that can be edited on a shared drawing panel and then printed. The
 * mouse handlers snap positions to the template grid, and they let the user move the selected
 * field or resize it by its left and right grips. The progress of a drag is kept in a static mode
 * value shared by all templates. Draw renders either the zoomed editing view or the unzoomed
 * label, and GetLabelBitmap cuts the label out of a full-size render. doPrint dispatches on
 * DeviceType. Its cassette printer path drives the device through a fixed sequence of commands and
 * turns each error status into a user dialog through CheckError.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using newDB;
using Common;
using Siberix.Report; 

namespace ObjectCollections
{
    /// <summary>
    /// Each overridden panel handler first checks that this instance is currentTemplate, so only
    /// the active template reacts when several instances exist.
    /// </summary>
    public class lblTemplate : Template
    {
        /// <summary>
        /// Side length, in panel pixels, of the grip squares. It is also used as padding when
        /// invalidating a field and when GetMaxDims sizes the draw area.
        /// </summary>
        public const int GRIP_SIZE = 6;
        public const int MIN_WIDTH = 10;
        public const int MIN_HEIGHT = 10;

        // modes
        public static int mode = MD_IDLE;
        /// <summary>
        /// The static mode field above and the static lastPoint are shared by every template
        /// instance. Mouse down sets a dragging mode, mouse move acts on it, and mouse up returns
        /// it to MD_IDLE.
        /// </summary>
        public const int MD_IDLE = 0;                //do nothing
        public const int MD_GRIP_DRAGGING_TOP  = 1;  //dragging top grip of a field
        public const int MD_GRIP_DRAGGING_BOTTOM = 2;  //dragging bottom grip of a field
        public const int MD_GRIP_DRAGGING_LEFT   = 3;  //dragging left grip of a field
        public const int MD_GRIP_DRAGGING_RIGHT  = 4;  //dragging right grip of a field
        public const int MD_FIELD_DRAGGING       = 5;  //moving a component without sizing it

        /// <summary>
        /// Last grid-snapped mouse position in zoomed panel pixels. Mouse move takes its step from
        /// this point and updates it only when the snapped position changes, so drags advance in
        /// whole grid steps.
        /// </summary>
        public static Point lastPoint = new Point(); //set to last point for comparison

        /// <summary>
        /// Post-print collection event codes, sent as the last byte of the collection commands in
        /// PrintPrintMate. CPE_NONE is used when the record has no recognised
        /// PostPrintCollectionEvent value.
        /// </summary>
        public const byte CPE_NONE = 1;
        public const byte CPE_INDEX = 2;
        public const byte CPE_EJECT = 3;

        public static Rectangle gripRectangle = new Rectangle(10,10,30,30);



        /// <summary>
        /// Overridden only to attach a type converter and make the property browsable in the
        /// property grid. Reads and writes pass straight to the base property.
        /// </summary>
        [TypeConverter(typeof(PrinterConverter))]
        [Browsable(true)]
        public override String DefaultPrinter
        {
            get
            {
                return base.DefaultPrinter;
            }
            set
            {
                base.DefaultPrinter = value;
            }
        }


        ArrayList images = new ArrayList();

        public lblTemplate()
        {
        }

        /// <summary>
        /// Returns the first field of currentTemplate, which need not be this instance, whose
        /// selected flag is set; returns null if there is none. The flag is set through
        /// SetSelected, while the mouse handlers take the selection from the property grid's
        /// SelectedObject instead.
        /// </summary>
        public static lblField GetSelectedField()
        {
            foreach (lblField fld in currentTemplate.fields)
            {
                if (fld.selected) return fld;
            }
            return null;
        }

        /// <summary>
        /// Ends any move or resize started in panel_MouseDown. MD_IDLE has no case, so the cursor
        /// that mouse move picked while hovering is kept.
        /// </summary>
        public override void panel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (currentTemplate != this)
                return;

            switch (mode)
            {
                case MD_GRIP_DRAGGING_TOP:
                case MD_GRIP_DRAGGING_BOTTOM:
                case MD_GRIP_DRAGGING_LEFT:
                case MD_GRIP_DRAGGING_RIGHT:
                case MD_FIELD_DRAGGING:
                {
                    panel.Cursor = Cursors.Default;
                    mode = MD_IDLE;
                    break;
                }
            }
        }

        /// <summary>
        /// Starts an edit. It first tests the selected field's left and right grips and snaps the
        /// grabbed edge to the grid at once. Only if no grip was hit, leaving mode at MD_IDLE, does
        /// it hit-test all fields to select and start moving one. A click on empty space clears the
        /// selection.
        /// </summary>
        public override void panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (currentTemplate != this)
                return;

            //change origianl (0,0) to location of last gridline.
            lastPoint = GetNearestPoint(e.Location, false);
            
            
            //clicking on grip forces sizing of field
            lblField fld = (lblField) field.propertyGrid.SelectedObject;
            // The property grid's SelectedObject is cast to lblField, so it must hold a field or
            // null here.
            if (fld != null)
            {
                //check corner grip sizing first
                if (fld.GetLeftGrip().Contains(e.Location))
                {
                    // At 0 or 180 degrees the grips sit on the horizontal ends. At other rotations
                    // the field's width runs vertically, so the same grip works on TopZoomed and a
                    // vertical sizing cursor is shown.
                    if (fld.Rotation == 0 || fld.Rotation == 180)
                    {
                        panel.Cursor = Cursors.SizeWE;
                        Point p1 = new Point(fld.LeftZoomed, 0);
                        Point p2 = GetNearestPoint(p1, false);
                        if (p2 != p1)
                        {
                            // Moves the left edge onto the grid line by changing LeftZoomed only,
                            // so the right edge moves with it. Example with a grid step of 10: a
                            // left edge at 27 snaps to 30, and LeftZoomed grows by 3.
                            fld.LeftZoomed += p2.X - p1.X;
                            // The clear margin is one grid step in panel pixels, which covers the
                            // area the field occupied before the snap.
                            InvalidateField(fld, Convert.ToInt32(currentTemplate.gridSnap * Template.zoom));
                        }
                    }
                    else
                    {
                        panel.Cursor = Cursors.SizeNS;
                        Point p1 = new Point(0, fld.TopZoomed);
                        Point p2 = GetNearestPoint(p1, false);
                        if (p2 != p1)
                        {
                            fld.TopZoomed -= p2.Y - p1.Y;
                            InvalidateField(fld, Convert.ToInt32(currentTemplate.gridSnap * Template.zoom));
                        }
                    }
                       
                    // The mode is set even when no snap was needed, so the mouse moves that follow
                    // resize from the left around a fixed right edge.
                    mode = MD_GRIP_DRAGGING_LEFT;
                }
                else
                {
                    if (fld.GetRightGrip().Contains(e.Location))
                    {
                        if (fld.Rotation == 0 || fld.Rotation == 180)
                        {
                            panel.Cursor = Cursors.SizeWE;
                            // The right edge is LeftZoomed plus WidthZoomed. Snapping it changes
                            // only the width and keeps the left edge fixed.
                            Point p1 = new Point(fld.LeftZoomed + fld.WidthZoomed, 0);
                            Point p2 = GetNearestPoint(p1, false);
                            if (p2 != p1)
                            {
                                fld.WidthZoomed += p2.X - p1.X;
                                // If snapping left the unzoomed width below 1, the width is reset
                                // to one grid step so the field keeps a usable size.
                                if (fld.Width < 1.0F) fld.Width = gridSnap;
                                InvalidateField(fld, Convert.ToInt32(currentTemplate.gridSnap * Template.zoom));
                            }
                        }
                        else
                        {
                            panel.Cursor = Cursors.SizeNS;
                            // For rotated fields the width runs downward from TopZoomed, so the
                            // far end is TopZoomed plus WidthZoomed, and the Y distance to the
                            // grid line is added to the width.
                            Point p1 = new Point(0, fld.TopZoomed + fld.WidthZoomed);
                            Point p2 = GetNearestPoint(p1, false);
                            if (p2 != p1)
                            {
                                fld.WidthZoomed += p2.Y - p1.Y;
                                if (fld.Width < 1.0F) fld.Width = gridSnap;
                                InvalidateField(fld, Convert.ToInt32(currentTemplate.gridSnap * Template.zoom));
                            }
                        }
                        
                        mode = MD_GRIP_DRAGGING_RIGHT;
                    }
                }
            }
            //check whether we clicked in a field
            if (mode == MD_IDLE)
            {
                // Hit test in field-list order. The first field that contains the click wins, so
                // where fields overlap, the earlier one in the list is picked.
                bool clicked = false;
                foreach (lblField f in fields)
                {
                    if (f.Contains(e.Location))
                    {
                        clicked = true;
                        field.propertyGrid.SelectedObject = f;

                        // Snaps the field's snap point, not its corner, to the grid and moves the
                        // whole field by the same offset, so clicking a field also aligns it.
                        Point p1 = f.GetSnapPointZoomed();
                        Point p2 = GetNearestPoint(p1, false);
                        //move origianl shape
                        if (p2 != p1)
                        {
                            f.LeftZoomed += p2.X - p1.X;
                            f.TopZoomed += p2.Y - p1.Y;
                            InvalidateField(f, Convert.ToInt32(currentTemplate.gridSnap * Template.zoom));
                        }
                        // Stops at the first hit so that only one field is selected and moved.
                        break;
                    }
                }
                // A hit starts a move with the move cursor. A miss clears the property grid, and
                // because Draw reads the highlight from that grid, the next paint shows no grips
                // or highlight.
                if (clicked == true)
                {
                    panel.Cursor = Cursors.SizeAll;
                    mode = MD_FIELD_DRAGGING;
                }
                else
                {
                    //nothing was clicked so unselect all fields.
                    field.propertyGrid.SelectedObject = null;
                    mode = MD_IDLE;
                }
            }
        }

        /// <summary>
        /// Convenience overload that rounds both coordinates with Convert.ToInt32, ties to even,
        /// before snapping.
        /// </summary>
        public Point GetNearestPoint(float x, float y, bool actualSize)
        {
            return GetNearestPoint(new Point(Convert.ToInt32(x), Convert.ToInt32(y)),actualSize);
        }

        /// <summary>
        /// Integer overload; it only wraps the coordinates in a Point.
        /// </summary>
        public Point GetNearestPoint(int x, int y, bool actualSize)
        {
            return GetNearestPoint(new Point(x, y), actualSize);
        }

        /// <summary>
        /// Single-axis counterpart of GetNearestPoint. It rounds dim to the nearest multiple of the
        /// grid step, which is gridSnap times the zoom, or times 1 when actualSize is true. The
        /// step always comes from currentTemplate, not from this instance.
        /// </summary>
        public int GetNearestDim(int dim, bool actualSize)
        {
            float zm = Template.zoom;
            if (actualSize) zm = 1.0F;

            float sp = (Template.currentTemplate.gridSnap) * zm;
            int n = Convert.ToInt32(dim / sp);
            float p = dim - n * sp;
            if (p > sp / 2) n++;
            n = Convert.ToInt32(n * sp);
            return n;
        }

        /// <summary>
        /// Rounds each coordinate to the nearest grid line. The step sp is currentTemplate.gridSnap
        /// times the zoom, or times 1 for actualSize. Convert.ToInt32 rounds the quotient to the
        /// nearest whole step with ties to even. With sp 10: X 27 gives 2.7, which rounds to 3, so
        /// the result is 30; X 24 gives 20; X 25 gives 2.5, which rounds to 2, so the result is 20;
        /// X 35 gives 40. gridSnap must be positive, because a zero step makes the quotient
        /// infinite or NaN, and Convert.ToInt32 throws on that.
        /// </summary>
        public Point GetNearestPoint(Point p, bool actualSize)
        {
            //take account of zoom
            float zm = Template.zoom;
            if (actualSize) zm = 1.0F;

            Point ap = new Point();
            float sp = (Template.currentTemplate.gridSnap) * zm;
            int n = Convert.ToInt32(p.X / sp);
            float r = p.X - n * sp;
            if (r > sp / 2) n++;
            // The position n times sp is rounded again, so with a fractional step such as 2.5,
            // consecutive grid lines land on 3, 5, 8, 10 and so on.
            ap.X = Convert.ToInt32(n * sp);

            n = Convert.ToInt32(p.Y / sp);
            r = p.Y - n * sp;
            if (r > sp / 2) n++;
            ap.Y = Convert.ToInt32(n * sp);

            return ap;
        }


        /// <summary>
        /// Invalidates the field's zoomed area, widened on each side by the given clear margins
        /// plus GRIP_SIZE, with 5 extra pixels, so that the area a move or resize left behind is
        /// repainted too. Fields at 90 or 270 degrees swap width and height. Example: Left 20, zoom
        /// 2, width_px 30 and margin 10 give x = 40 - 10 - 6 = 24 and width 60 + 2 * 16 + 5 = 97.
        /// </summary>
        public override void InvalidateField(lblField fld, int clrx, int clry)
        {
            //Also invalidate around grips hence -1
            int w = Convert.ToInt32(fld.size.width_px * Template.zoom);
            int h = Convert.ToInt32(fld.size.height_px * Template.zoom);
            // Rotated by a quarter turn, the field covers height_px horizontally and width_px
            // vertically.
            if (fld.Rotation == 90 || fld.Rotation == 270)
            {
                int t = w;
                w = h;
                h = t;
            }
            Rectangle r = new Rectangle(Convert.ToInt32(fld.Left * Template.zoom) - clrx - GRIP_SIZE, Convert.ToInt32(fld.Top * Template.zoom) - clry - GRIP_SIZE, w + (2 * (clrx + GRIP_SIZE)) + 5, h + (2 * (clry + GRIP_SIZE)) + 5);
            Template.panel.Invalidate(r, false);

        }
        /// <summary>
        /// Tighter variant without clear margins. It covers the zoomed field plus one pixel and a
        /// grip-sized border, which is enough for the grips drawn around the selected field.
        /// </summary>
        public override void InvalidateField(lblField fld)
        {
            //Also invalidate around grips hence -1
            int w = Convert.ToInt32(fld.size.width_px * Template.zoom) + 1;
            int h = Convert.ToInt32(fld.size.height_px * Template.zoom) + 1;
            if (fld.Rotation == 90 || fld.Rotation == 270)
            {
                int t = w;
                w = h;
                h = t;
            }

            // The rectangle starts GRIP_SIZE pixels left of and above the zoomed position, so
            // grips drawn outside the field are included.
            Rectangle r = new Rectangle(Convert.ToInt32(fld.Left * Template.zoom) - GRIP_SIZE, Convert.ToInt32(fld.Top * Template.zoom) - GRIP_SIZE, w + (2 * GRIP_SIZE), h + (2 * GRIP_SIZE));
            Template.panel.Invalidate(r, false);
        }

        /// <summary>
        /// Converts mouse movement into grid steps. The position is snapped, nothing happens until
        /// the snapped point differs from lastPoint, and then the signed step drives the move or
        /// resize of the current mode.
        /// </summary>
        public override void panel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (currentTemplate != this)
                return;
            //check change in moving direction so that gripping is easier
            //i.e. if your moving the mouse left and right slightly on the grip, this will
            //mean when you move left it might not register as a change, this code checks direction to get round this
            Point currentMousePoint = GetNearestPoint(e.Location, false);

            // Absolute step sizes, used later as clear margins for InvalidateField so that the
            // area a resize gives up is repainted.
            int dx = currentMousePoint.X - lastPoint.X;
            if (dx < 0) dx = -dx;
            int dy = currentMousePoint.Y - lastPoint.Y;
            if (dy < 0) dy = -dy;

            //in an edit mouse must have moved
            if (lastPoint == currentMousePoint) return;

            // Signed step since the last registered position. lastPoint is updated before the
            // switch, so the next event measures from this snapped point whatever the mode does.
            int dXnow = currentMousePoint.X - lastPoint.X;
            int dYnow = currentMousePoint.Y - lastPoint.Y;
            lastPoint = currentMousePoint;

            switch (mode)
            {
                // In idle mode only the cursor changes. Barcode fields get no sizing cursor over
                // their grips, and Draw does not paint grips for them either. Over any field the
                // hand cursor is shown, elsewhere the default. With no selected field the cursor
                // is left as it is.
                case MD_IDLE:
                    //change cursor for sizing fields
                    lblField fld = (lblField) field.propertyGrid.SelectedObject;
                    if (fld != null)
                    {
                        Rectangle r = fld.GetLeftGrip();
                        if (!(fld.Barcode.IsBarcode()) && r.Contains(e.Location))
                        {
                            if (fld.Rotation == 0 || fld.Rotation == 180)
                                panel.Cursor = Cursors.SizeWE;
                            else
                                panel.Cursor = Cursors.SizeNS;
                        }
                        else
                        {
                            r = fld.GetRightGrip();
                            if (!(fld.Barcode.IsBarcode()) && r.Contains(e.Location))
                            {
                                if (fld.Rotation == 0 || fld.Rotation == 180)
                                    panel.Cursor = Cursors.SizeWE;
                                else
                                    panel.Cursor = Cursors.SizeNS;
                            }
                            else
                            {
                                //check for cursor over another field
                                lblField fld2 = null;
                                foreach (lblField f in fields)
                                {
                                    if (f.Contains(e.Location))
                                    {
                                        fld2 = f;
                                        break;
                                    }
                                }
                                if (fld2 != null)
                                {
                                    // The cursor is assigned only when it differs, so hovering
                                    // does not reassign it on every move event.
                                    if (panel.Cursor != Cursors.Hand)
                                        panel.Cursor = Cursors.Hand;
                                }
                                else
                                {
                                    if (panel.Cursor != Cursors.Default)
                                        panel.Cursor = Cursors.Default;
                                }
                            }
                        }
                    }
                    break;

                // Moves the selected field by the step on each axis independently. An axis is
                // skipped when the new left or top would not be greater than 0, or when the far
                // edge plus the grip size and 5 pixels would reach the parent's client width or
                // height. Example: parent width 400, field at 300 with width 80, step +20: 320 +
                // 80 + 6 + 5 = 411, so X stays and only Y may move.
                case MD_FIELD_DRAGGING:
                    fld = (lblField)field.propertyGrid.SelectedObject;
                    if (fld != null)
                    {
                        // Invalidating before and after the change repaints both the old and the
                        // new location.
                        InvalidateField(fld);
                        {
                            int n = fld.LeftZoomed + dXnow;
                            int m = fld.TopZoomed + dYnow;

                            

                            // have to check if moving this field will move it outside of the containers parent.
                            Rectangle par = panel.Parent.ClientRectangle;
                            int rx = n + fld.WidthZoomed + GRIP_SIZE  + 5;
                            if (n > 0 && rx < par.Width)
                                fld.LeftZoomed += dXnow;
                            int py = par.Height;
                            int by = m + fld.HeightZoomed + GRIP_SIZE + 5;
                            if (m > 0 && by < py )
                                fld.TopZoomed += dYnow;

                        }
                        InvalidateField(fld);
                    }
                    break;

                // A left-grip resize keeps the opposite edge fixed. The new start n is clamped to
                // leave at least min panel pixels, min being the zoom rounded to an int; then
                // width and start are set from the fixed edge. Example at zoom 2 with LeftZoomed
                // 40 and WidthZoomed 60: the hinge is 100, a step of +70 gives n 110, clamped to
                // 98, so the width becomes 2 and the left 98. Fields not at 0 or 180 degrees do
                // the same along Y with TopZoomed.
                case MD_GRIP_DRAGGING_LEFT:
                    fld = (lblField)field.propertyGrid.SelectedObject;
                    if (fld != null)
                    {
                        int min = Convert.ToInt32(Template.zoom);
                        float os = fld.Width;
                        if (fld.Rotation == 0 || fld.Rotation == 180)
                        {
                            //hinge point is right border of this field
                            int hr = fld.LeftZoomed + fld.WidthZoomed;
                            int n = fld.LeftZoomed + dXnow;
                            if (n > hr - min)
                                n = hr - min;
                            fld.WidthZoomed = hr - n;
                            fld.LeftZoomed = n;
                        }
                        else
                        {
                            //hinge point is right border of this field
                            int hr = fld.TopZoomed + fld.WidthZoomed;
                            int n = fld.TopZoomed + dYnow;
                            if (n > hr - min)
                                n = hr - min;
                            fld.WidthZoomed = hr - n;
                            fld.TopZoomed = n;
                        }

                        // Repaints only when the unzoomed width really changed, using the absolute
                        // step as margin to cover the area that was given up.
                        if (fld.Width != os)
                            InvalidateField(fld, dx, dy);
                    }
                    break;

                // A right-grip resize adds the step along the field's width axis: X at 0 or 180
                // degrees, Y otherwise. It then clamps the zoomed width to at least the zoom
                // rounded to an int, so dragging past the left edge leaves a field about one
                // unzoomed unit wide.
                case MD_GRIP_DRAGGING_RIGHT:
                    fld = (lblField)field.propertyGrid.SelectedObject;
                    if (fld != null)
                    {
                        int min = Convert.ToInt32(Template.zoom);
                        float os = fld.Width;
                        if (fld.Rotation == 0 || fld.Rotation == 180)
                            fld.WidthZoomed += dXnow;
                        else
                            fld.WidthZoomed += dYnow;
                        if (fld.WidthZoomed < min) fld.WidthZoomed = min;
                        if (fld.Width != os)
                            InvalidateField(fld, dx, dy);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Draws the whole template to one bitmap so that the label can be sent to the printer as one image.
        /// </summary>
        public System.Drawing.Bitmap GetLabelBitmap(itemVal record, Color bkCol, bool forPrint)
        {
            //first we build one BIG bitmap of all the fields and use cloned rect to cut the whole label from the larger bitmap.
            Point point = GetMaxDims();
            // The full-size bitmap reaches from the origin to the furthest template or field edge,
            // so parts of fields outside the label can still be drawn without clipping errors.
            Bitmap bitmap = new Bitmap(point.X, point.Y);
            Graphics g = Graphics.FromImage(bitmap);
            
            // A template with this exact name is rendered from a fixed image file placed at the
            // template's Left and Top instead of from its fields. If the file is missing,
            // Image.FromFile throws.
            if (this.Name == "PMLifeTest")
            {
                Image image = Image.FromFile("images/PMLifeTest.bmp");
                g.DrawImage(image, this.Left, this.Top);
            }
            else
                this.Draw(g, record, true, bkCol, forPrint); 

            Bitmap labelBmp = new Bitmap(this.Width, this.Height);
            Graphics labelG = Graphics.FromImage(labelBmp);

            // GetMaxDims includes Left + Width and Top + Height, so this rectangle lies inside the
            // big bitmap as long as Left and Top are not negative; otherwise Clone throws.
            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(this.Left, this.Top, this.Width, this.Height);
            System.Drawing.Imaging.PixelFormat pixelFormat = bitmap.PixelFormat;

            // The clone keeps the source pixel format and holds only the label area, so field
            // parts drawn outside it are dropped.
            labelBmp = bitmap.Clone(rectangle, pixelFormat); 
            return labelBmp;
        }

        /// <summary>
        /// Renders the template in one of two modes. With label true it uses unzoomed coordinates,
        /// fills the template rectangle with bkCol and draws every field image at its own Left and
        /// Top. With label false it draws the zoomed editing view: a light gray area with grid
        /// dots, the unselected fields, then the selected field again in the highlight colour with
        /// its grips and a cross at its snap point.
        /// </summary>
        public void Draw(System.Drawing.Graphics g, itemVal record, bool label, System.Drawing.Color bkCol, bool forPrint)
        {
            // draw the bounding box
            int w = Width;
            int h = Height;

            if (label == false)
            {
                w = WidthZoomed;
                h = HeightZoomed;

                Bitmap bl = new Bitmap(w, h);
                Graphics lg = Graphics.FromImage(bl);
                lg.FillRectangle(Brushes.LightGray, 0, 0, w, h);

                // draw the grid
                Pen pen = new Pen(Color.Yellow, 1);

                float sp = gridSpacing;
                sp *= Template.zoom;
                // The grid dots use gridSpacing, while snapping uses gridSnap, so dots and snap
                // positions coincide only when the two values agree.
                int iSp = Convert.ToInt32(sp);
                
                //have to make sure when there's a scroll bar, the first gridline will be visible
                //we do this like so:
                Point q = GetNearestPoint(new Point(w, h), false);
                // offX and offY measure how far the snapped far corner lies beyond the area. Each
                // dot is shifted back by that amount, and dots that fall outside the bitmap are
                // skipped. Example with step 10 and width 95: q.X is 100, offX is 5, so the first
                // dot at -5 is skipped and dots appear at 5, 15 and so on.
                int offX = q.X - w;
                int offY = q.Y - h;

                //draw graticule
                for (int i = 0; i < w; i += iSp)
                {
                    for (int j = 0; j < h; j += iSp)
                    {
                        int x = i - offX;
                        int y = j - offY;
                        if (x >= 0 && x < bl.Width && y >= 0 && y < bl.Height)
                            bl.SetPixel(x, y, System.Drawing.Color.Salmon);
                    }
                }

                // The grid bitmap is placed at the zoomed template position, so it lines up with
                // the zoomed fields drawn next.
                g.DrawImageUnscaled(bl, LeftZoomed, TopZoomed);
            }
            else
            {
                //draw box when prining
                g.FillRectangle(new SolidBrush(bkCol), Left, Top, Width, Height);
                g.DrawRectangle(new Pen(bkCol), Left, Top, Width, Height);
            }


            //EITHER DRAW THE LABEL OR THE RACK LAYOUT
            foreach (object o in fields)
            {
                lblField fld = (lblField)o;
                Image I = null;
                
                //the printmate printer and the slideMate printer require different resolutions to match
                //the LCD field pixel widths.....so let's do it twice. Hope that there's not too much of a speed trade off.
                switch (this.DeviceType)
                {
                    // One device type requests field bitmaps at 180 and another at 300, matching
                    // its print resolution. Any other type uses the field's own label bitmap.
                    case "PrintMate":
                        I = fld.GetBitmap(record, bkCol, label, forPrint, 180);
                        break;
                    case "SlideMate":
                        I = fld.GetBitmap(record, bkCol, label, forPrint, 300);
                        break;
                    default:
                        I = fld.GetLabelBitmap(record, bkCol, label, forPrint);
                        break;
                }

                // Label output draws every field that has an image at its unzoomed position. The
                // editing view skips the selected field here and draws it last with the highlight,
                // so it appears above the others. Fields without an image are skipped in both
                // modes.
                if (label == true && I != null)
                {
                    Point p = new Point(Convert.ToInt32(fld.Left), Convert.ToInt32(fld.Top));
                    g.DrawImage(I, p);
                }
                else
                {
                    Point p = new Point(fld.LeftZoomed, fld.TopZoomed);
                    if ((field.propertyGrid != null))
                    {
                        if (fld != field.propertyGrid.SelectedObject)
                        {
                            if (I != null)
                                g.DrawImage(I, p);
                        }
                    }
                }
            }
            
            //HIGHLIGHT SELECTED FIELD
            if (!label && field.propertyGrid.SelectedObject != null)
            {
                // The selected field is drawn again with SystemColors.Highlight as its background.
                // If no image comes back, the method returns before drawing the grips and the snap
                // cross.
                lblField fld = (lblField)field.propertyGrid.SelectedObject;
                Image I = null;

                //the printmate printer and the slideMate printer require different resolutions to match
                //the LCD field pixel widths.....so let's do it twice. Hope that there's not too much of a speed trade off.

                switch (this.DeviceType)
                {
                    case "PrintMate":
                        I = fld.GetBitmap(record, SystemColors.Highlight, label, forPrint, 180);
                        break;
                    case "SlideMate":
                        I = fld.GetBitmap(record, SystemColors.Highlight, label, forPrint, 300);
                        break;
                    default:
                        I = fld.GetLabelBitmap(record, SystemColors.Highlight, label, forPrint);
                        break;
                }
                if (I == null) return;
                g.DrawImage(I, fld.LeftZoomed, fld.TopZoomed);
                
                //& grip rectangles becuase they are difficulkt to set when an image is overwritten.
                if (!fld.Barcode.IsBarcode())
                {
                    // Grips are painted after the image so the field bitmap does not cover them;
                    // barcode fields get none.
                    g.FillRectangle(Brushes.DarkBlue, fld.GetLeftGrip());
                    g.FillRectangle(Brushes.DarkBlue, fld.GetRightGrip());
                }
                

                //gridlines
                PointF p = (PointF)fld.GetSnapPointZoomed();
                // The snap-point cross has arms as long as the zoom rounded to an int. At zoom 3
                // each arm is 3 pixels; below zoom 0.5 the length rounds to 0.
                float zm = Template.zoom;
                int iSp = Convert.ToInt32(zm);
                Pen pen2 = new Pen(Color.Yellow);
                g.DrawLine(pen2, p.X - iSp, p.Y, p.X + iSp, p.Y);
                g.DrawLine(pen2, p.X, p.Y - iSp, p.X, p.Y + iSp);
                
            }
        }

        /// <summary>
        /// Repaints the editing view on each paint event. InitPage sets the page pixel size for the
        /// device type, ResizeDrawArea sizes the panel to the zoomed extent of the template and its
        /// fields, and Draw renders on white using the record from GetRecord.
        /// </summary>
        public override void panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (currentTemplate == null) return;
            if (currentTemplate != this) return;

            Graphics g = e.Graphics;
            float zm = Template.zoom;
            InitPage();
            ResizeDrawArea(zm);
            Draw(g, GetRecord(), false, Color.White, false);
        }

        /// <summary>
        /// Builds a single-page report the size of the template, with millimetres converted to
        /// points, and places each field on it. Barcode fields become images generated from the
        /// parsed record data at the device resolution, with white borders removed. Other fields
        /// become black text of the formatted record value in the field's font. dX and dY are zero
        /// offsets added to every position.
        /// </summary>
        private Siberix.Report.Report createPDF(itemVal record)
        {
            float dX = 0.0f;
            float dY = 0.0f;
            
            Siberix.Report.Report report = new Siberix.Report.Report();
            Siberix.Report.Section.ISection section = report.AddSection();
            Siberix.Report.Section.IPage page = section.AddPage(new PageSize(Siberix.Utils.Converter.MillimetersToPoints(this.width_mm) + dX, Siberix.Utils.Converter.MillimetersToPoints(this.height_mm) + dY));
            page.Spacings.All = 0.0f;
            page.Paddings.All = 0.0f;
            
            float top, left;
            string data;
            foreach (lblField fld in fields)
            {
                // Field positions are shifted 10 pixels up and left before conversion to points.
                top = fld.Location.point.Y - 10;
                left = fld.location.point.X - 10;

                if (fld.Barcode.IsBarcode())
                {
                    data = fld.Barcode.GetParsedData(record);

                    float cellSize = 0;
                    // Only DataMatrix barcodes supply a cell size. If the cast throws, the
                    // exception is swallowed and cellSize stays 0, which is passed on to GetImage.
                    try
                    {
                        switch (fld.Barcode.Type)
                        {
                            case "DataMatrix":
                                BarcodeDatamatrix bc = (BarcodeDatamatrix)fld.Barcode.bf;
                                cellSize = bc.cellSize;
                                break;
                        }
                    }
                    catch
                    {

                    }

                    // -1 is passed as the resolution for any device type other than the two
                    // listed.
                    int res = -1;
                    switch (this.DeviceType)
                    {
                        case "PrintMate":
                            res = 180;
                            break;
                        case "SlideMate":
                            res = 300;
                            break;
                    }

                    Bitmap bitmap = (Bitmap) fld.Barcode.GetImage(data, cellSize, res);
                    
                   

                    fld.RemoveBorders(ref bitmap, Color.White);

                    page.AddImage(new Siberix.Graphics.Image(bitmap), Siberix.Utils.Converter.PixelsToPoints(left) + dX, Siberix.Utils.Converter.PixelsToPoints(top) + dY);
                }
                else
                {
                    // The record value is looked up by the field's Name and run through the
                    // field's FormatVal before it becomes text.
                    data = fld.FormatVal(record.GetVal(fld.Name));
                    
                    Siberix.Report.Text.IText text = page.AddText(Siberix.Utils.Converter.PixelsToPoints(left) + dX, Siberix.Utils.Converter.PixelsToPoints(top) + dY);
                    Siberix.Graphics.Font font = new Siberix.Graphics.Font(fld.Font);
                    Siberix.Graphics.Brush brush = Siberix.Graphics.Brushes.Black;
                    Siberix.Report.Text.Style style = new Siberix.Report.Text.Style(font, brush);
                    text.AddContent(data, style);
                    text.Spacings.All = 0.0f;
                    text.Paddings.All = 0.0f;

                    
                    
                }
            }
            return report;
        }

        public bool PrintPDF(string printerName, itemVal record)
        {
            bool ok = false;
            Siberix.Report.Report report = createPDF(record);
            try
            {
                Siberix.Graphics.Image image = new Siberix.Graphics.Image(300, 300);
                System.Drawing.Image drawImage = image.ToNative();

                ok = true;
            }
            catch (Exception)
            {
                MessageBox.Show("Error with printer: " + printerName);
            }
            return ok;
        }

        /// <summary>
        /// Clears the selected flag on every field of this template, then lets fld mark itself. fld
        /// must not be null.
        /// </summary>
        public void SetSelected(lblField fld)
        {
            foreach (lblField f in this.fields)
                f.selected = false;
            fld.SetSelected();
        }

        /// <summary>
        /// Turns a device status byte into an operation code: 0 carries on, 1 stops printing, 3
        /// redoes the current label. Status 1 is success and returns 0 silently. Status 0 is a
        /// timeout, shown as an error, and returns 1. Before printing, Retry gives 3 and Cancel
        /// gives 1; after printing, Yes gives 0, No gives 3 and Cancel gives 1.
        /// </summary>
        public int CheckError(byte status, bool prePrint)
        {
            // The device connection is closed first, which is why PrintPrintMate calls Open again
            // before each later command.
            PrintMate.Close();
            
            int opStatus = 0;
            string msg = "";
            string msg2 = "\nRemove all cassettes from conveyor before continuing\n";
            
            switch (status)
            {
                //ok
                case 1: break;

                //timeout
                case 0:
                    // The timeout returns 1 directly, because the dialog section below runs only
                    // for statuses above 1.
                    msg = "Operation timed out!";
                    System.Windows.Forms.MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    opStatus = 1;
                    break;

                //No Rack1 found
                case 10:
                    msg = "No Rack 1 found";
                    msg += "\n\nCassette ejected from outlet 3";
                    msg += "\n\nPlease load new Rack 1";
                    msg += "\n";
                    break;

                //No Rack2 found
                case 11:
                    msg = "No Rack 2 found";
                    msg += "\n\nCassette ejected from outlet 3";
                    msg += "\n\nPlease load new Rack 2";
                    msg += "\n";
                    break;

                //no cassette
                case 2:
                    msg = "No Cassette!";
                    msg += "\n\nPlease check the following:";
                    msg += "\n\n  o Hopper empty";
                    msg += "\n\n  o Cassette stuck in hopper";
                    msg += "\n\n  o Cassette stuck in guide";
                    msg += msg2;
                    msg += "\n";
                    break;

                //no conveyor
                case 3:
                    msg = "Could not reset Conveyor!";
                    msg += "\n\nPlease open lid and check the following:";
                    msg += "\n\n  o Object or cassette jammed on conveyor";
                    msg += msg2;
                    break;

                //no PrintHeady
                case 4:
                    msg = "Could not reset Print Head Y!";
                    msg += "\n\nPlease open lid and check the following:";
                    msg += "\n\n  o Transit lock should be removed";
                    break;

                //no PrintHeadx
                case 5:
                    msg = "Could not reset Print Head X!";
                    msg += "\n\nPlease open lid and check the following:";
                    msg += "\n\n  o Transit lock should be removed";
                    break;

                //no FO
                case 6:
                    msg = "Could not reset Flip Over!";
                    msg += "\n\nPlease open lid and check the following:";
                    msg += "\n\n  o Obstruction preventing flip over movement";
                    msg += "\n\n  o Cassette stuck in flip over";
                    msg += msg2;
                    break;

                //no Tape
                case 7:
                    msg = "Error with Tape!";
                    msg += "\n\nPlease check the following:";
                    msg += "\n\n  o Tape roll finished";
                    msg += "\n\n  o Tape correctly fitted";
                    msg += msg2;
                    break;

                //no Dispense Arm
                case 8:
                    msg = "Could not reset Dispense Arm!";
                    msg += "\n\nPlease check the following:";
                    msg += "\n\n  o Hopper fitted correctly";
                    msg += "\n\n  o Carousel in correct position";
                    msg += "\n\n  o Obstruction inside hopper";
                    msg += msg2;
                    break;

                //no Carousel
                case 9:
                    msg = "Error with Carousel!";
                    msg += "\n\nPlease check the following:";
                    msg += "\n\n  o Correct position";
                    msg += "\n\n  o Obstruction inside hopper";
                    msg += msg2;
                    break;

                //no Clamp
                case 13:
                    msg = "Error with Clamp!";
                    msg += "\n\nPlease check the following:";
                    msg += "\n\n  o Obstruction under clamp";
                    msg += msg2;
                    break;
            }

            // Only codes above 1 reach a dialog. Codes with no case above get just the choice
            // lines, with no problem message before them.
            if (status > 1)
            {
                // Closing the RetryCancel box with its close button returns Cancel, which maps to
                // 1.
                if (prePrint)
                {
                    msg += "\n\n\n   Retry  - If you would like to start this label again.";
                    msg += "\n   Cancel - To stop printing.";
                    if (System.Windows.Forms.MessageBox.Show(msg,
                          "PrintMate problem...", MessageBoxButtons.RetryCancel,
                          MessageBoxIcon.Warning) ==
                          DialogResult.Cancel)
                        opStatus = 1;
                    else
                        opStatus = 3;
                }
                else
                {
                    msg += "\n\n\n   Yes    - To continue printing next label.";
                    msg += "\n   No     - If you would like to start this label again.";
                    msg += "\n   Cancel - To stop printing.";
                    switch (System.Windows.Forms.MessageBox.Show(msg,
                                "PrintMate problem...", MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Warning))
                    {
                        case DialogResult.Cancel:
                            opStatus = 1;
                            break;

                        case DialogResult.No:
                            opStatus = 3;
                            break;

                        case DialogResult.Yes:
                            opStatus = 0;
                            break;
                    }
                }
            }
            return opStatus;
        }


        /// <summary>
        /// Prints one cassette and returns 0 on success, 1 to stop, 3 to redo the label, 2 when the
        /// device or its connection is unavailable, or 4 as described further down. The steps run
        /// in a fixed order: render the label into a 240 by 48 bitmap, choose hopper, next hopper
        /// and outlet from the record, send the pick command until it reports 1, send the image
        /// data, send a queue command if needed, then wait for collection and let CheckError
        /// decide.
        /// </summary>
        public int PrintPrintMate(itemVal record, bool lastCassette)
        {
            // 2 is the result for every early exit before a print is attempted: no device, a
            // failed Draw, or a device that does not report OK.
            int rc = 2;

            DevicePrintMate dev = PrintMate.GetDevice();
            if (dev != null)
            {
                //One bitmap with 2 64 channel heads and that's wide enough to cover a 38mm long cassette. (6mm-44mm from reader)
                myBitmap b = new myBitmap(240, 48);//pixels so 240 mms * 0.2mm (5 lines/mm) resolution, - 48 is guess work.
                
                if (!b.Draw(this, record, true)) return rc;
                if (YFlip)
                {
                    b.b.RotateFlip(RotateFlipType.Rotate180FlipX);
                    b.b.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }

                //if printing to screen then display and exit
                if (GeneralProperties.printToScreen)
                {
                    // A screen preview replaces the whole device sequence and counts as success.
                    ShowBitmap bitmapDisplay = new ShowBitmap(b.b);
                    bitmapDisplay.ShowDialog();
                    rc = 0;
                }
                else
                {
                    // A device that does not report OK returns 2 before any hopper is chosen.
                    if (!PrintMate.OK()) return rc;

                    //identify the selected hopper:

                    int hopperIndex = dev.GetHopperIndex(record.GetVal("Hopper"));
                    // original keeps the hopper index exactly as found in the record, possibly -1,
                    // so substitute hoppers can be rejected when they lead back to it.
                    int original = hopperIndex;
                    int outletIndex = dev.GetOutletIndex(record.GetVal("Outlet"));

                    //set to default values if not found
                    if (hopperIndex < 0) hopperIndex = 0;
                    // A hopper or outlet name that was not found falls back to index 0.
                    if (outletIndex < 0) outletIndex = 0;

                    //set next hopper, ignore if this is last cassette and return this as hopper 100 (ioncluding out of range errors)
                    int nextHopper = 100;
                    // nextHopper 100 means no next hopper. It stays 100 for the last cassette,
                    // when the record has no NextHopper entry, when the name is unknown, or when
                    // the named hopper is empty and no different similar hopper exists.
                    if (!lastCassette && record.Exists("NextHopper"))
                    {
                        nextHopper = dev.GetHopperIndex(record.GetVal("NextHopper"));
                        if (nextHopper < 0) nextHopper = 100;
                        if (dev.HopperEmpty(nextHopper))
                        {
                            int result = dev.GetNextSimilarHopperIndex(nextHopper);
                            if (result == -1 || result == original)
                            {
                                nextHopper = 100;//don't nat same as hopper 1 so hopper swap will refuse to treat the cassette as changing hoppers.
                            }
                            else
                                nextHopper = result;

                        }
                    }

                    //loop while hopper is missing or timeout set when do not want to terminate
                    bool terminate = false;//this is when it's all good to terminate out of the loops
                    // numErrors gives one free retry for status 2. The first 2 sets it to 0, and
                    // the same hopper is tried again. A second consecutive 2 marks the hopper
                    // empty and switches to a similar one, resetting the count to 1.
                    int numErrors = 1;//1 is OK, 2 for empty cassette
                    byte opStatus = 0;//returned from printmate
                    // Loops until the device reports status 1. A status that is neither 1 nor 2
                    // leaves the loop only when the user chooses Cancel; Retry sends command 39
                    // again. If the device cannot be opened, the loop ends and 2 is returned.
                    do
                    {
                        // Check hopper not empty, this sets not initialised error (no connection) so not interfering with retries - that only works on cassette empty bit
                        if (dev.HopperEmpty(hopperIndex))
                        {
                            //hopper error  - do the same as for no cassette - check another is avail
                            int result = dev.GetNextSimilarHopperIndex(hopperIndex);
                            // With no different similar hopper, CheckError(2, true) shows the
                            // no-cassette dialog. In prePrint mode it returns 1 or 3, so this
                            // branch ends the method, after first sending command 60 to version 2
                            // devices.
                            if (result == -1 || result == original)
                            {
                                //no error and there is no similar cassette - so exit displaying hopper full error
                                rc = CheckError(2, true);
                                if (rc != 0)
                                {
                                    if (PrintMate.Open() && PrintMate.Version == 2)
                                    {
                                        byte status = 255;
                                        PrintMate.SendCommandReturnByte((byte)60, 1000, ref status);
                                    }
                                    return rc;
                                }
                            }
                            else
                                hopperIndex = result;
                        }

                        //print can return error 1 for empty hopper 2
                        if (PrintMate.Open())
                        {
                            // Pick command: byte 3 followed by the hopper, next hopper and outlet
                            // indices, each converted to a byte, with a 15 second wait.
                            // Convert.ToByte throws for an index above 255.
                            Command c = new Command((byte)39);
                            c.Add((byte)3);
                            c.Add(Convert.ToByte(hopperIndex));
                            c.Add(Convert.ToByte(nextHopper));//if optNext == 0 then there is no next
                            c.Add(Convert.ToByte(outletIndex));
                            PrintMate.SendCommandReturnByte(c.buffer, 15000, ref opStatus);
                            if (opStatus == 1)
                                terminate = true;
                            else
                            {
                                if (opStatus == 2)
                                {
                                    if (numErrors == 1)
                                        numErrors--;
                                    else
                                    {
                                        //mark the hopper as empty
                                        dev.SetHopperEmpty(hopperIndex);
                                        //get a new one and retry
                                        int result = dev.GetNextSimilarHopperIndex(hopperIndex);
                                        // Same exhaustion rule as before the loop: a substitute
                                        // that is -1 or equals the original hopper counts as none.
                                        // dev.Refill is called and the user decides.
                                        if (result == -1 || result == original)
                                        {
                                            //no other similar hopper available so abort
                                            dev.Refill();
                                            rc = CheckError(2, true);

                                            if (rc != 0)
                                            {
                                                if (PrintMate.Open() && PrintMate.Version == 2)
                                                {
                                                    byte status = 255;
                                                    PrintMate.SendCommandReturnByte((byte)60, 1000, ref status);
                                                }
                                                PrintMate.Close();
                                                return rc;
                                            }
                                        }
                                        else
                                        {
                                            //if this one was staged then stage the next one instead
                                            if (nextHopper == hopperIndex)
                                            {
                                                // If the exhausted hopper was also the staged next
                                                // hopper, the staged one becomes the substitute, and
                                                // command 50 reports it without the reply being
                                                // checked.
                                                nextHopper = result;
                                                //display error non blocking
                                                //"Cassette holder N filled from holder M"
                                                Common.Command cmd3 = new Command((byte)50);
                                                cmd3.Add((byte)1);
                                                cmd3.Add(Convert.ToByte(nextHopper));
                                                byte hs = 0;
                                                PrintMate.SendCommandReturnByte(cmd3.buffer, 5000, ref hs);
                                                //not going to deal with a return code of anything other than error 255
                                            }
                                            hopperIndex = result;
                                            // Reset so the new hopper again gets one free retry.
                                            numErrors = 1;
                                        }
                                    }
                                }
                                else
                                {
                                    //do not want to return 0 unless opStatus == 1
                                    rc = CheckError(opStatus, true);//CheckError will check for timeout as status 0 is timout
                                    // CheckError runs with prePrint true, so both Retry (3) and
                                    // Cancel (1) are nonzero and the method returns here; a
                                    // timeout (0) returns 1. Version 2 devices receive command 60
                                    // first.
                                    if (rc != 0)
                                    {
                                        if (PrintMate.Open() && PrintMate.Version == 2)
                                        {
                                            byte status = 255;
                                            PrintMate.SendCommandReturnByte((byte)60, 1000, ref status);
                                        }
                                        PrintMate.Close();
                                        return rc;
                                    }
                                }

                            }
                        }
                        else
                        {
                            // If the connection cannot be opened inside the loop, the method gives
                            // up with 2.
                            PrintMate.Close();
                            return 2;
                        }

                    } while (!terminate);

                    // Same part two
                    // Create a data stream from the bitmap1 and send it to the device
                    //
                    b.CreatePrintMateData();
                    // Image data is built from the bitmap and sent. A failed send returns 1.
                    if (PrintMate.Open())
                    {
                        if (!b.SendPrintMateData())
                        {
                            PrintMate.Close();
                            return 1;
                        }
                    }
                    

                    // When more cassettes follow but the device queue is not printing, command 44
                    // is sent and its status checked with prePrint. resetPrintTimer then
                    // suppresses the return value 4 further down.
                    bool resetPrintTimer = false;
                    if (!lastCassette)
                    {
                        // queues.GetQueue is keyed by the device name. Without a queue, no command
                        // 44 is sent.
                        queues q = queues.GetQueue(dev.Name);
                        if (q != null)
                            if (!q.Printing)
                            {
                                resetPrintTimer = true;
                                if (PrintMate.Open())
                                {
                                    opStatus = 0;
                                    PrintMate.SendCommandReturnByte((byte)44, 10000, ref opStatus);
                                    rc = CheckError(opStatus, true);
                                    if (rc != 0)
                                    {
                                        PrintMate.Close();
                                        return rc;
                                    }
                                }
                            }

                    }
                    

                    // A record value of Index or Eject selects the event byte. Any other value, or
                    // no entry, leaves CPE_NONE.
                    byte postPrintCollectionEvent = CPE_NONE;
                    if (record.Exists("PostPrintCollectionEvent")) {
                        string val = record.GetVal("PostPrintCollectionEvent");
                       switch (val)
                       {
                           case "Index": postPrintCollectionEvent = CPE_INDEX; break;
                           case "Eject": postPrintCollectionEvent = CPE_EJECT; break;
                       }
                    }
                    

                    //NEXT WAIT FOR THE CASSETTE TO REACH THE LAST SENSOR, IF THE CASSETTE FALL WITH OUT PRINTING IT 
                    opStatus = 0;
                    if (PrintMate.Open())
                    {
                        // Collection wait: byte 2, the outlet index and the event byte, with a 60
                        // second timeout because the cassette is still being printed.
                        Command c = new Command((byte)38);
                        c.Add((byte)2);
                        c.Add(Convert.ToByte(outletIndex));
                        c.Add(postPrintCollectionEvent);
                        //The cassette is printing, then it expects another 3+ sec to clear the light gate!
                        PrintMate.SendCommandReturnByte(c.buffer, 60000, ref opStatus);
                        // Status 10 or 11 means the rack was not found, as the CheckError messages
                        // show. The user picks an outlet in a dialog and collection is retried
                        // there. If the dialog is not confirmed, the original status goes to
                        // CheckError.
                        if (opStatus == 10 || opStatus == 11) //rack1 is returned as error 10, rack2 as error 11!
                        {
                            int rackNum = 1;
                            if (opStatus == 11) rackNum = 2;
                            frmCollectionError frm = new frmCollectionError(rackNum);
                            if (frm.ShowDialog() == DialogResult.OK)
                            {
                                // The dialog numbers outlets 1 to 3 and the device numbers them 0
                                // to 2, so dialog outlet 2 becomes index 1.
                                outletIndex = frm.SelectedOutlet - 1; //display code is 1-3, but code is 0-2. 3rd position cannot access rack 3 sensor. have to use 2

                                // Command 53 is sent only for the first two outlets; the third
                                // gets only the retry command 56.
                                if (outletIndex == 0 || outletIndex == 1)
                                {
                                    //turn of rack exists checks.
                                    c = new Command((byte)53);
                                    c.Add((byte)1);
                                    c.Add(Convert.ToByte(outletIndex));
                                    PrintMate.SendCommandReturnByte(c.buffer, 30000, ref opStatus);
                                }
                                //try waiting for selected outlet from selected rack
                                //rescue the cassette
                                c = new Command((byte)56);
                                c.Add((byte)2);
                                c.Add(Convert.ToByte(outletIndex));
                                c.Add(postPrintCollectionEvent);
                                //The cassette is printing, then it expects another 3+ sec to clear the light gate!
                                PrintMate.SendCommandReturnByte(c.buffer, 30000, ref opStatus);
                            }
                        }
                        // Checked with prePrint false, so the user may choose Yes to continue (0),
                        // No to redo the label (3) or Cancel (1). Any nonzero result returns after
                        // command 60 on version 2 devices.
                        rc = CheckError(opStatus, false);
                        if (rc != 0)
                        {
                            if (PrintMate.Open() && PrintMate.Version == 2)
                            {
                                byte status = 255;
                                PrintMate.SendCommandReturnByte((byte)60, 1000, ref status);
                            }
                            PrintMate.Close();
                            return rc;
                        }
                        //If at the last cassette then return code 4 to query device so that it can keep sending cassettes until empty
                        if (!lastCassette && !resetPrintTimer)
                        {
                            // Returns 4 when more cassettes follow, no queue command was sent
                            // earlier, and the device queue is not printing. doPrint treats 4 like
                            // 0 when caching.
                            queues q = queues.GetQueue(dev.Name);
                            if (q != null)
                                if (!q.Printing)
                                {
                                    return 4;
                                }
                        }
                    }
                    // Reaching here means the cassette was collected and CheckError returned 0.
                    rc = 0;
                }
            }
            // Screen previews and successful prints also end here, with the connection closed.
            PrintMate.Close();
            return rc;
        }


        public static void errorLog(string s)
        {
        }

        /// <summary>
        /// Sends to the device named by DeviceType and returns its code; unknown types return 1. A
        /// Windows printer named "PrintMate" goes through the cassette path. On result 0 or 4 with
        /// SendToTalveRio set, non-barcode values are formatted for display and the record is
        /// cached together with its tracking ID, parent ID and type entries.
        /// </summary>
        public override int doPrint(itemVal record, bool lastCassette)
        {
            // The default result 1 covers unknown device types, an empty default printer after the
            // warning, and any other printer name.
            int rc = 1;
            switch (DeviceType)
            {
                case "PrintMate":
                    {
                        rc = PrintPrintMate(record, lastCassette);
                        break;
                    }

                // The other device type renders and prints through its own device object. Without
                // a device the result stays 1.
                case "SlideMate":
                    {
                        rc = 1;
                        DeviceSlidemate dev = DeviceSlidemate.GetDevice();
                        if (dev != null)
                        {
                            rc = dev.Print(this, record);
                        }
                        break;
                    }

                case "WindowsPrinter":
                    {
                        string defaultPrinter = DefaultPrinter;
                        switch (defaultPrinter)
                        {
                            // An empty printer name only warns. The result stays 1, so nothing is
                            // cached.
                            case "":
                                {
                                    string s = "Please select a windows printer for this template!";
                                    MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    break;
                                }

                            case "PrintMate":
                                {
                                    rc = PrintPrintMate(record, lastCassette);
                                    break;
                                }
                        }
                        break;
                    }
            }

            // Caching runs for 0 and also for 4, so a print that asks the caller to query the
            // device is still recorded.
            if (rc == 0 ||
                rc == 4)
            {
                if (SendToTalveRio)
                {
                    // The record is converted to names so that fields.FromName can find each
                    // entry's field. Entries without a matching field, and barcode fields, keep
                    // their raw value. The record is converted back before the extra entries are
                    // added.
                    Item.ConvertIDToNames(record);

                    foreach (Common.itemVal.itemval i in record.list)
                    {
                        field f = (field)fields.FromName(i.item);
                        if (f != null)
                        if (!f.Barcode.IsBarcode())
                            i.val = f.FormatVal(i.val);
                    }

                    Item.ConvertNamesToID(record);

                    //add TalveRioID, TalverioParentID and ObjectType
                    //first convert IDs to the calibration values, store in a Common.Item
                    string ltID = Item.ConvertNamesToID(TalveRioID);
                    // Each of the three configured ID expressions is converted from names to IDs,
                    // then filled with values from the record. The results are added under the
                    // numeric enum keys written as strings.
                    ltID = record.ConvertIDsToValues(ltID);
                    record.Add(((int)itemVal.TALVERIO.ID).ToString(), ltID);

                    ltID = Item.ConvertNamesToID(TalveRioParentID);
                    ltID = record.ConvertIDsToValues(ltID);
                    record.Add(((int)itemVal.TALVERIO.PID).ToString(), ltID);

                    ltID = Item.ConvertNamesToID(TalverioObjectType);
                    ltID = record.ConvertIDsToValues(ltID);
                    record.Add(((int)itemVal.TALVERIO.TP).ToString(), ltID);
                    CacheDirectory.SaveToTalveRioCache(record);
                }
            }
            return rc;
        }

        /// <summary>
        /// Returns the unzoomed extent needed to show the template and every field: the largest
        /// right and bottom edges plus GRIP_SIZE, so grips on the far edge stay inside. Fields at
        /// 90 or 270 degrees use Left + Height and Top + Width because their sides are swapped.
        /// Example: a template at 10 with width 100 and a field whose Right is 130 give nx 130,
        /// then 136.
        /// </summary>
        public Point GetMaxDims()
        {
            float nx = Left + Width;
            float ny = Top + Height;

            foreach (lblField f in fields)
            {
                
                float x = f.Right  ;
                float y = f.Bottom ;

                if (f.Rotation == 90 || f.Rotation == 270)
                {
                    x = f.Left   + f.Height;
                    y = f.Top    + f.Width ;
                }

                if (nx < x) nx = x;
                if (ny < y) ny = y;
                
            }
            nx += GRIP_SIZE;
            ny += GRIP_SIZE;
            return new Point(Convert.ToInt32(nx), Convert.ToInt32(ny));
        }
        

        /// <summary>
        /// Sizes the shared panel to the zoomed extent so that scrolling reaches every field. Does
        /// nothing before the panel exists.
        /// </summary>
        public override void ResizeDrawArea(float zoom)
        {
            if (Template.panel == null) return;
            Point p = GetMaxDims();
            Template.panel.Width = Convert.ToInt32(p.X * zoom);
            Template.panel.Height = Convert.ToInt32(p.Y * zoom);
        }

        /// <summary>
        /// Sets the page size in pixels for the listed device types. For any other type the page
        /// keeps its current size.
        /// </summary>
        public override void InitPage()
        {
            switch (this.DeviceType)
            {
                case "PrintMate": // Header Y and X size in mm 
   
                    this.page.width_px = (float)162;  // 32.5  mm (must be multiple of 8) * 5 lines/mm
                    this.page.height_px = (float)39;  // (Cassette height) 8.0 mm * 5 lines/mm
                    break;
                case "SlideLaserwriter":
                    this.page.width_px = (float)150;
                    this.page.height_px = (float)108;
                    break;
                case "SlideMate":
                    this.page.width_px = (float)300;
                    this.page.height_px = (float)300;
                    break;
                default:
                    break;
            }
        }
        
        
      
    }
}
