/*
 * Draws a field as a row of fixed-width character cells in one of four pixel font sizes, and
 * positions it with a cursor that all instances share. Init, which the constructor runs, measures
 * each font from a rendered 'A'. Height, Width and GetBitmap need those measured sizes, so they
 * read correctly only after Init. SetPosition and SetPositionToCurrent place a field and move the
 * shared cursor to its right edge, so the next field lands beside it. ToXML and FromXML add
 * position, font size and text to the data the base class saves and loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using System.Drawing.Drawing2D;
using Common;

namespace ObjectCollections
{
	public class mwField : field
	{
		/// <summary>
		/// Shared drawing cursor for every field; resetDrawingCursor puts it back to the origin
		/// before a new layout pass.
		/// </summary>
		public static int cx = 0;
		public static int cy = 0;
		public const double UNIT_POS_PIXELS = 290;
		public const double UNIT_POS_MM = 24.5;
		public const double UNIT_POS_PIXELS_TO_MM = 24.5 / 290;
		public const double Y_OFFSET = -12.5;
		public const double Y_MARGIN_PERCENT = 10.0;
		public const int SLIDE_MARGIN = 0;

		public const string ITEM_POSITION = "position";
		public const string ITEM_FONT_SIZE = "fontSize";
		public const string ITEM_FIELD_ORDER = "fieldOrder";

		public const string POSITION_KEEP_WITH_LAST = "KeepWithLast";
		public const string POSITION_START_NEW_LINE = "StartNewLine";

		public const string FONT4 = "Biggest";
		public const string FONT3 = "Big";
		public const string FONT2 = "Small";
		public const string FONT1 = "Smallest";

		/// <summary>
		/// One font size plus its spacing rule: every character uses a cell of the measured size,
		/// and a gap of gap pixels separates neighbouring cells.
		/// </summary>
		public class myFont
		{
			public Font font
			{
				get { return f;}
			}
			public int gap = 0;
			private Font f = null;
			public System.Drawing.Size size = new System.Drawing.Size();
			
			public myFont(float fontSize, int gap)
			{
				f = new Font("Arial", fontSize, GraphicsUnit.Pixel);
				this.gap = gap;
			}

			/// <summary>
			/// For example, with a 15 px cell and a gap of 2, five characters take 5*15 + 4*2 = 83
			/// px. A count of zero gives -gap.
			/// </summary>
			public int getWidth(int charNum)
			{
				return (charNum * size.Width) + ((charNum - 1) * gap);
			}

			public int getWidth(string s)
			{
				return getWidth(s.Length);
			}
		}
		myFont font1 = null;	// Smallest
		myFont font2 = null;	// Small
		myFont font3 = null;	// Big
		myFont font4 = null;	// Biggest

		/// <summary>
		/// These are pixel sizes, because myFont builds its Font with GraphicsUnit.Pixel.
		/// </summary>
		float size1 = 23;
		float size2 = 27;
		float size3 = 34;
		float size4 = 56;

		public bool newLine = false;
		public Rectangle currentPos = new Rectangle(0, 0, 0, 0);
		public String val = "";

		private string position = POSITION_KEEP_WITH_LAST;
		[TypeConverter(typeof(PositionConverter))]
		public string Position
		{
		    get { return position; }
		    set { position = value; }
		}

		private string fontSize = FONT1;
		[TypeConverter(typeof(FontConverter))]
		public string FontSize
		{
		    get { return fontSize; }
		    set { fontSize = value; }
		}

		public bool selected = false;
		public int border = 1;

		[Browsable(false)]
		public override float Height
		{
			// For text fields the height is worked out again from the chosen font on every read
			// and stored in size.height_px, so a value set earlier does not last. Barcode fields
			// keep the stored value.
			get
			{
                if(Barcode.IsBarcode())
                {

                } else
                {
                    myFont mf = null;
                    switch (FontSize)
                    {
                        case mwField.FONT1:
                            mf = font1;
                            break;
                        case mwField.FONT2:
                            mf = font2;
                            break;
                        case mwField.FONT3:
                            mf = font3;
                            break;
                        case mwField.FONT4:
                            mf = font4;
                            break;
                    }

                    size.height_px = mf.size.Height + (2 * border);
                }
				return size.height_px;
			}
			set
			{
				size.height_px = value;
			}
		}

		[Browsable(false)]
		public override float Width
		{
			// Width is based on CharLength slots, not on the current text, so a field stays the
			// same width whatever value it shows.
			get
			{
                if (Barcode.IsBarcode())
                {

                }
                else
                {
                    myFont mf = null;
                    switch (FontSize)
                    {
                        case mwField.FONT1:
                            mf = font1;
                            break;
                        case mwField.FONT2:
                            mf = font2;
                            break;
                        case mwField.FONT3:
                            mf = font3;
                            break;
                        case mwField.FONT4:
                            mf = font4;
                            break;
                    }

                    size.width_px = mf.getWidth(CharLength) + (2 * border);
                }

				return size.width_px;
			}
			set
			{
				size.width_px = value;
			}
		}

		/// <summary>
		/// Hiding these inherited properties from the property grid leaves only the settings this
		/// field uses visible there.
		/// </summary>
		[Browsable(false)]
		public override String JustifyVertical
		{
			get
			{
				return base.JustifyVertical;
			}
			set
			{
				base.JustifyVertical = value;
			}
		}

		[Browsable(false)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}

		[Browsable(false)]
		public override Location Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		[Browsable(false)]
		public override Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
			}
		}

		public mwField()
		{
			Init();
		}

		public Bitmap PrintCharacter(char c, myFont f, Color foreColor, Color bakColor)
		{
			Bitmap result = null;
			Graphics gImg = null;
			Rectangle rect;

			// A space has nothing to measure, so it gets a blank bitmap exactly one cell in size.
			if (c == ' ')
			{
				result = new Bitmap(f.size.Width, f.size.Height);
				gImg = Graphics.FromImage(result);
				rect = new Rectangle(0, 0, result.Width, result.Height);
				gImg.FillRectangle(new SolidBrush(bakColor), rect);
			}
			else
			{
				// Measure size
				result = new Bitmap(1, 1);
				// A 1x1 bitmap only supplies a Graphics object for measuring. The real bitmap is
				// made once the glyph size is known.
				gImg = Graphics.FromImage(result);
				gImg.PageUnit = GraphicsUnit.Pixel;
				SizeF m = gImg.MeasureString(c.ToString(), f.font);
				// Create character image
				result = new Bitmap(Convert.ToInt32(m.Width), Convert.ToInt32(m.Height));
				gImg = Graphics.FromImage(result);
				rect = new Rectangle(0, 0, Convert.ToInt32(m.Width), Convert.ToInt32(m.Height));
				gImg.FillRectangle(new SolidBrush(bakColor), rect);
				StringFormat fr = new StringFormat(StringFormat.GenericTypographic);

				gImg.DrawString(c.ToString(), f.font, new SolidBrush(foreColor), rect, fr);

				// The size of the returned bitmap is whatever RemoveBorders leaves, and
				// MeasureFont records that size as the cell size.
				RemoveBorders(ref result, bakColor);
			}
			return result;
		}

		public void MeasureFont(myFont mf)
		{
			// The 'A' glyph sets the cell size that every character of this font uses.
			Bitmap bit = PrintCharacter('A', mf, Color.Black, Color.White);
			mf.size.Width = bit.Width;
			mf.size.Height = bit.Height;
		}

		public void Init()
		{
			font1 = new myFont(size1, 2);
			font2 = new myFont(size2, 3);
			font3 = new myFont(size3, 4);
			font4 = new myFont(size4, 4);
			MeasureFont(font1);
			MeasureFont(font2);
			MeasureFont(font3);
			MeasureFont(font4);

			// The default field is five characters wide.
			CharLength = 5;
		}

		public static void resetDrawingCursor()
		{
			cx = 0;
			cy = 0;
		}

		public bool isLeftMost()
		{
			if (Left == 0)
				return true;
			else
				return false;
		}

		public bool canFit(mwField lfld)
		{
			// True when this field is no taller than lfld.
			if (lfld.Height < this.Height)
				return false;
			else
				return true;
		}

		public bool canFit(mwField leftlfld, mwField rightlfld, int panelWidth)
		{
			// True when this field fits in the height that leftlfld has beyond rightlfld.
			if ((leftlfld.Height - rightlfld.Height) < this.Height)
				return false;
			else
				return true;
		}

		public void SetPosition(int _x, int _y)
		{
			Left = _x;
			Top = _y;

			// Moves the cursor to this field's right edge and top, so that SetPositionToCurrent
			// puts the next field directly to its right.
			cx = right();
			cy = Convert.ToInt32(Top);
		}

		public void SetPositionToCurrent()
		{
			Left = cx;
			Top = cy;

			// cy does not change, so fields placed one after another stay on one row.
			cx = right();
		}

		public int right()
		{
			return Convert.ToInt32(Left) + Convert.ToInt32(Width);
		}

		public int bottom()
		{
			return Convert.ToInt32(Top) + Convert.ToInt32(Height);
		}

		public bool Contains(Point p, float zoom)
		{
			// The bounds are scaled by zoom, so p is in the coordinates of the zoomed view.
			int l = Convert.ToInt32(Left * zoom);
			int t = Convert.ToInt32(Top * zoom);
			int w = Convert.ToInt32(Width * zoom);
			int h = Convert.ToInt32(Height * zoom);

			Rectangle r = new Rectangle(l, t, w, h);
			return r.Contains(p);
		}

		public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{
			base.ToXML(ref xd, ref itemNode);

			// <position>
			XmlNode optNode = xd.CreateNode(XmlNodeType.Element, ITEM_POSITION, "");
			optNode.InnerText = Position;
			itemNode.AppendChild(optNode);

			// <fontSize>
			optNode = xd.CreateNode(XmlNodeType.Element, mwField.ITEM_FONT_SIZE, "");
			optNode.InnerText = FontSize;
			itemNode.AppendChild(optNode);

			// <text>
			optNode = xd.CreateNode(XmlNodeType.Element, "text", "");
			optNode.InnerText = Text;
			itemNode.AppendChild(optNode);
		}

		public override void FromXML(XmlNode itemNode)
		{
			// Child elements the switch does not name are left to the base class. If a name
			// appears more than once, the last one wins.
			base.FromXML(itemNode);

			foreach (XmlNode opt in itemNode.ChildNodes)
			{
				switch (opt.Name)
				{
					case ITEM_POSITION:
						Position = opt.InnerText;
						break;

					case ITEM_FONT_SIZE:
						// Writes the backing field directly, the same as the setter would.
						fontSize = opt.InnerText;
						break;

					case "text":
						Text = opt.InnerText;
						break;
				}
			}
		}

		public override Bitmap GetBitmap(itemVal record, Color bakCol, bool actualSize, bool forPrint, int resolution)
		{
			Color selCol = SystemColors.Highlight;

			float zoom = Template.zoom;
			if (actualSize)
				zoom = 1.0f;

			float width = size.width_px * zoom;
			float height = size.height_px * zoom;
			int w = Convert.ToInt32(width);
			int h = Convert.ToInt32(height);

			Bitmap result = null;
			String val = "";

            if (Barcode.IsBarcode())
            {
                // Height and Width are taken from the generated image, so layout and hit-testing
                // match the barcode's real size.
                result = (Bitmap)Barcode.GetImage("12345", 6);
                RemoveBorders(ref result);
                Height = result.Height;
                Width = result.Width;
            }
            else
            {

                myFont mf = null;
                switch (FontSize)
                {
                    case mwField.FONT1:
                        mf = font1;
                        break;
                    case mwField.FONT2:
                        mf = font2;
                        break;
                    case mwField.FONT3:
                        mf = font3;
                        break;
                    case mwField.FONT4:
                        mf = font4;
                        break;
                }

                // The record value is looked up by the field's Name and formatted before drawing.
                val = FormatVal(record.GetVal(Name));

                // The bitmap holds CharLength cells plus a border on each side. This is the same
                // size the Width and Height getters report.
                result = new Bitmap(mf.getWidth(CharLength)+(2*border), mf.size.Height+(2*border));
                Graphics g = Graphics.FromImage(result);

                // The rectangle is one pixel smaller than the bitmap because DrawRectangle draws
                // one pixel past its width and height. The full size would clip the right and
                // bottom edges.
                Rectangle rect = new Rectangle(0, 0, result.Width-1, result.Height-1);
                Color dd = bakCol;
                Color brdCol = Color.DarkGray;
                // The field shown in the property grid is drawn in highlight colours.
                if (this == (mwField)propertyGrid.SelectedObject)
                {
                    dd = selCol;
                    brdCol = SystemColors.HighlightText;
                }
                g.FillRectangle(new SolidBrush(dd), rect);

                Pen pen = new Pen(Color.Black);
                pen.DashStyle = DashStyle.Dot;
                g.DrawRectangle(pen, rect);

                int xOffs = 0;
                switch (JustifyHorizontal)
                {
                    case JUSTIFY_LEFT:
                        break;

                    case JUSTIFY_CENTRE:
                        // For example, with a 15 px cell and a gap of 2, a box of 85 px and a
                        // value "AB" that needs 2*15 + 2 = 32 px give (85 - 32) / 2 = 26.
                        xOffs = (result.Width - (mf.getWidth(val))) / 2;
                        break;

                    case JUSTIFY_RIGHT:
                        xOffs = result.Width - (mf.getWidth(val));
                        break;
                }

                foreach (char c in val)
                {
                    Bitmap bit = PrintCharacter(c, mf, brdCol, dd);
                    // Despite its name, yOffs centres each glyph horizontally inside its cell,
                    // since a trimmed glyph can be narrower than the cell.
                    int yOffs = (mf.size.Width - bit.Width) / 2;
                    g.DrawImageUnscaled(bit, xOffs + yOffs+border, border);

                    // Every character moves the pen forward by one cell plus the gap, whatever its
                    // own glyph width, so the text is monospaced.
                    xOffs += mf.size.Width + mf.gap;
                }
            }
			return result;
		}
	}
}
