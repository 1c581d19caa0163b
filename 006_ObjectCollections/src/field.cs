/*
 * Represents one field of a label template: its fixed text, padding, justification, leading-zero
 * suppression and user-input mode, plus a pixel position and size that can also be read or set
 * scaled by the shared Template.zoom. FormatVal and FormatValBarcode turn a supplied value into
 * fixed-length text, one for the printed label and one for the barcode, and differ only in which
 * suppression setting applies. ToXML writes the settings as child elements after the base class's
 * own output, and FromXML reads them back by element name. Setting Auto consults
 * Template.currentTemplate and notifies it. The RemoveBorders overloads crop blank margins from a
 * rendered bitmap.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ObjectCollections;


namespace ObjectCollections
{
	//===========================================================================================================
	//===========================================================================================================
	//===========================================================================================================
	//===========================================================================================================
	//===========================================================================================================
	public class field : myObjectBase
	{
		/// <summary>
		/// Values for the code field, which ToXML writes and FromXML reads as plain integer text.
		/// </summary>
		public const int CODE_NONE           = 1;
		public const int CODE_2D             = 2;
		/// <summary>
		/// AUTO_ON is the only value that triggers the template check in the Auto setter and lets
		/// ToXML write the autoProperties element.
		/// </summary>
		public const string AUTO_ON          = "Yes";
		public const string AUTO_OFF         = "No";
		/// <summary>
		/// ITEM_AUTO and ITEM_CODE name the elements that ToXML and FromXML use for auto and code;
		/// the other settings use literal element names in those methods.
		/// </summary>
		public const string ITEM_LTNAME      = "ltname";
		public const string ITEM_AUTO        = "auto";
		public const string ITEM_CODE        = "code";
		public const string ITEM_ORDER       = "order";
		public const string ITEM_NAME        = "name";
		public const string ITEM_PADCHAR     = "padchar";
		public const string ITEM_CHAR_LENGTH = "charlength";
		public const string ITEM_BARCODE_SYMBOLOGY = "barcodeSymbology";
		public const string ITEM_BARCODE_DATA      = "barcodeData";
		public const string ITEM_BARCODE_OPTIONS   = "barcodeOptions";
		public const string ITEM_JUSTIFY     = "justify";
		/// <summary>
		/// Compared by exact string in the FormatVal switches; a horizontal value that matches none
		/// of Left, Centre or Right gets no padding at all.
		/// </summary>
		public const string JUSTIFY_LEFT     = "Left";
		public const string JUSTIFY_CENTRE   = "Centre";
		public const string JUSTIFY_RIGHT    = "Right";
		public const string JUSTIFY_TOP      = "Top";
		public const string JUSTIFY_MIDDLE   = "Middle";
		public const string JUSTIFY_BOTTOM   = "Bottom";
		public const string PAD_CHAR_BARCODE_NULL = "null";
		public const string PAD_CHAR_BARCODE_SPACE = "space";
		public const string PAD_CHAR_BARCODE_ZERO = "0";
		/// <summary>
		/// Barcode affects only FormatValBarcode, Label affects only FormatVal, All affects both
		/// and None affects neither.
		/// </summary>
		public const string SLZ_NONE = "None";
		public const string SLZ_BARCODE = "Barcode";
		public const string SLZ_LABEL = "Label";
		public const string SLZ_ALL = "All";
		/// <summary>
		/// Hidden and ReadOnly make both format methods discard the supplied value and use Text
		/// instead.
		/// </summary>
		public const string FLD_NORMAL = "Normal";
		public const string FLD_READ_ONLY = "ReadOnly";
		public const string FLD_HIDDEN = "Hidden";

		//statics
		public static SizeF charSize1 = new SizeF();                        //For field edit in template creator
		public static SizeF charSize2 = new SizeF();                        //For field edit in template creator
		public static SizeF charSize3 = new SizeF();                        //For laser text size 
		public static SizeF charSize4 = new SizeF();						//For laser barcode size 

		//Barcode related
		private Barcode barcode = null;
		/// <summary>
		/// Backs Text; this is the value both format methods use when UserInput is Hidden or
		/// ReadOnly.
		/// </summary>
		private string fieldText = "";
		/// <summary>
		/// Changes made through the Auto property go through the template check; FromXML also sets
		/// it through the property.
		/// </summary>
		private string auto = AUTO_OFF;
		/// <summary>
		/// Defaults of -1; ToXML and FromXML round-trip itemID and fieldOrder, but templateID is
		/// not written by this class.
		/// </summary>
		public int templateID = -1;
		public int code = CODE_NONE;
		public int itemID = -1;
		public int fieldOrder = -1;
		public string unformattedValue = "";
		public bool placed = false;
		/// <summary>
		/// Auto-increment settings. The Auto setter counts each field whose ai is not null, and
		/// FromXML builds a new one from autoProperties and sets its length to CharLength.
		/// </summary>
		public AutoInc ai = null;

		//Text related
		private string padChar = " ";
		/// <summary>
		/// Holds one of the SLZ_ strings; SuppressLeadingZeros and FromXML assign it as given.
		/// </summary>
		private string suppressLeadingZeros = SLZ_NONE;
		private string justifyHorizontal = JUSTIFY_LEFT;
		private string justifyVertical = JUSTIFY_TOP;
		/// <summary>
		/// Default of 25 characters; a value of 0 makes both format methods return their input
		/// unchanged.
		/// </summary>
		private int charLength = 25;
		/// <summary>
		/// Holds one of the FLD_ strings and is compared against FLD_HIDDEN and FLD_READ_ONLY in
		/// the format methods.
		/// </summary>
		private string userInput = FLD_NORMAL;

		//Position & size related
		public Location location = new Location();
		public Size size = new Size();
		/// <summary>
		/// Default font for a new field; Font replaces the whole object rather than changing it.
		/// </summary>
		public System.Drawing.Font font = new System.Drawing.Font("Arial", 12);

		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public field()
		{
			// Created here so Barcode is non-null from the start; ToXML and FromXML call into it
			// without a null check.
			barcode = new Barcode(this);
		}

		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public string Text
		{
			get { return fieldText; }
			set
			{
				// The value is only assigned when it differs; nothing else happens on a change.
				if (value != fieldText)
				{
					fieldText = value;
				}
			}
		}

		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public string PadChar
		{
			get { return padChar; }
			set
			{
				padChar = value;
			}
		}


		[TypeConverter(typeof(SuppressLeadingZeroConverter))]
		[Description("Remove leading zeroes from either Barcode or Label only or All.")]
		public string SuppressLeadingZeros 
		{
			get { return suppressLeadingZeros; }
			set
			{
				suppressLeadingZeros = value;
			}
		}


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		[Editor(typeof(UIEditBarcode), typeof(UITypeEditor))]
		public Barcode Barcode
		{
			get { return barcode; }
			set { barcode = value; }
		}

		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		[TypeConverter(typeof(AutoConverter))]
		public string Auto
		{
			get
			{
				return auto;
			}
			set
			{
				// With no current template the value is stored directly. With one, setting Yes
				// outside loading scans the template's fields and is refused with a warning if any
				// auto-increment field has groupIncOnSameCode set. Setting No is never refused.
				if (Template.currentTemplate != null)
				{
					bool result = true;
					// Template.loading skips the check, so values read by FromXML are accepted. In
					// files written by ToXML the auto element comes before autoProperties, so this
					// field's ai has not been read yet when FromXML sets Auto.
					if (!Template.loading && value == AUTO_ON)
					{
						int autoCount = 0;
						bool incSameCode = false;

						// The loop includes this field, so its own ai with groupIncOnSameCode set
						// also blocks the change.
						foreach (field f in Template.currentTemplate.fields)
						{
							if (f.ai != null)
							{
								if (f.ai.groupIncOnSameCode) incSameCode = true;
								autoCount++;
							}
						}

						// For example, if one field's ai has groupIncOnSameCode true, setting Yes
						// on any field shows the warning, and auto keeps its old value.
						if (incSameCode)
						{
							string msg = "Cannot add more than 1 Auto when IncrementOnSameCode is true";
							MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							result = false;
						}
					}
					if (result)
					{
						auto = value;
						// AutoChanged is called after the assignment, so the template sees the new
						// value.
						Template.currentTemplate.AutoChanged(this);
					}
				}
				else auto = value;
			}
		}

		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		[Category("Justify")]
		[TypeConverter(typeof(JustifyHorizontalConverter))]
		[DisplayName("Horizontal")]
		public string JustifyHorizontal
		{
			get { return justifyHorizontal; }
			set
			{
				justifyHorizontal = value;
			}
		}


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		[Category("Justify")]
		[TypeConverter(typeof(JustifyVerticalConverter))]
		[DisplayName("Vertical")]
		public virtual string JustifyVertical
		{
			get { return justifyVertical; }
			set
			{
				justifyVertical = value;
			}
		}


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		[TypeConverter(typeof(CharLengthConverter))]
		public int CharLength
		{
			get { return charLength; }
			set
			{
				charLength = value;
			}
		}


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		[TypeConverter(typeof(UserInputConverter))]
		public string UserInput
		{
			get 
			{ 
				return userInput; 
			}
			set
			{ 
				userInput = value;
			}
		}




		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		[Browsable(false)]
		public virtual int CentreHorizontal
		{
			// Always 0 at this level; virtual so a derived field can report its own value.
			get { return 0; }
		}
		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public virtual Location Location
		{
			// Location and Size hand out the objects themselves, so changing their members moves
			// or resizes this field directly.
			get { return location; }
			set { location = value; }
		}
		public virtual Size Size
		{
			get { return size; }
			set { size = value; }
		}


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		[Browsable(false)]
		public float Left
		{
			// Left, Top, Width and Height are raw pixels with no zoom applied.
			get { return location.x_px; }
			set { location.x_px = value; }
		}
		[Browsable(false)]
		public virtual int LeftZoomed
		{
			get
			{
				// Converts to screen pixels by multiplying by Template.zoom, and Convert.ToInt32
				// rounds halves to even. For example, x_px 10.25 at zoom 2 gives 20.5, which
				// becomes 20, and x_px 10.75 gives 21.5, which becomes 22.
				float px = location.x_px;
				float zpx = px * Template.zoom;
				return System.Convert.ToInt32(zpx);
			}
			set
			{
				// The setter divides by Template.zoom, so 21 at zoom 2 stores 10.5. A get followed
				// by a set can shift the position by up to half a zoomed pixel.
				float zpx = (float)value;
				float px = zpx / Template.zoom;
				location.x_px = px;
			}
		}
		[Browsable(false)]
		public virtual float Top
		{
			get { return location.y_px; }
			set { location.y_px = value; }
		}
		[Browsable(false)]
		public virtual int TopZoomed
		{
			get
			{
				// Same scaling and rounding as LeftZoomed, applied to y_px.
				float px = location.y_px;
				float zpx = px * Template.zoom;
				return System.Convert.ToInt32(zpx);
			}
			set
			{
				float zpx = (float)value;
				float px = zpx / Template.zoom;
				location.y_px = px;
			}
		}
		[Browsable(false)]
		public virtual float Right
		{
			// Derived from position plus size. For example, x 10 and width 30 give Right 40 and
			// Centre 25.
			get { return location.x_px + size.width_px; }
		}
		[Browsable(false)]
		public virtual float Bottom
		{
			get { return location.y_px + size.height_px; }
		}
		[Browsable(false)]
		public virtual float Width
		{
			get { return size.width_px; }
			set { size.width_px = value; }
		}
		[Browsable(false)]
		public virtual int WidthZoomed
		{
			get
			{
				// Width and height scale the same way as the position, so zoomed edges can differ
				// by a pixel from a zoomed left plus a zoomed width.
				float px = size.width_px;
				float zpx = px * Template.zoom;
				return System.Convert.ToInt32(zpx);
			}
			set
			{
				float zpx = (float)value;
				float px = zpx / Template.zoom;
				size.width_px = px;
			}
		}
		[Browsable(false)]
		public virtual float Height
		{
			get { return size.height_px; }
			set { size.height_px = value; }
		}
		[Browsable(false)]
		public virtual int HeightZoomed
		{
			get
			{
				float px = size.height_px;
				float zpx = px * Template.zoom;
				return System.Convert.ToInt32(zpx);
			}
			set
			{
				float zpx = (float)value;
				float px = zpx / Template.zoom;
				size.height_px = px;
			}
		}
		[Browsable(false)]
		public virtual float Centre
		{
			// Midpoints in unzoomed pixels; Middle is y plus half the height.
			get { return location.x_px + (size.width_px / 2); }
		}
		[Browsable(false)]
		public virtual float Middle
		{
			get { return location.y_px + (size.height_px / 2); }
		}

		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public virtual System.Drawing.Font Font
		{
			get { return font; }
			set { font = value; }
		}


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public string FormatVal(string val)
		{
			// UserInput and userInput hold the same value. For Hidden or ReadOnly fields the
			// caller's value is ignored and the fixed Text is formatted instead.
			if (UserInput == FLD_HIDDEN || userInput == FLD_READ_ONLY) val = Text;

			// With no length set, padding, truncation and zero suppression are all skipped.
			if(CharLength == 0)
				return val;

			// A value that is too long loses leading zeros first, if Label or All is set, and is
			// then cut at the end. For example, with CharLength 4 and "000123456", Label gives
			// "123456" and then "1234", while None gives "0001".
			if(val.Length > CharLength)                              //If the value sent is longer than the label length, truncate!
			{
				if(suppressLeadingZeros == SLZ_ALL || suppressLeadingZeros == SLZ_LABEL)
					while(val.Length > 0 && val[0] == '0') val = val.Substring(1);
				
				if(val.Length > CharLength)                          //If still too long trim end
					val = val.Substring(0, CharLength);
			}
			else
			{
				// Values at or under CharLength are padded according to JustifyHorizontal. The
				// checks on padChar and PadCharConverted test the same string.
				string PadCharConverted = PadChar;
				if (padChar != "")
				{
					if (PadCharConverted.Length > 0)
					{

						switch (JustifyHorizontal)
						{
							// Appends pad characters, for example "ab" with length 5 and pad "*"
							// gives "ab***".
							case JUSTIFY_LEFT:
								while (val.Length < CharLength)
									val += PadCharConverted;
								break;
							case JUSTIFY_CENTRE:
								// Puts the floor of half the shortfall on the left and the rest on
								// the right, so an odd extra pad lands on the right. For example,
								// "abc" with CharLength 8 gives start 2, which yields "  abc" and
								// then "  abc   ".
								int start = (CharLength - val.Length) / 2;
								for (int i = 0; i < start; i++)
									val = PadCharConverted + val;
								while (val.Length < CharLength) val += PadCharConverted;
								break;
							// Prepends pad characters, for example "42" with length 5 and pad "0"
							// gives "00042".
							case JUSTIFY_RIGHT:
								while (val.Length < CharLength)
									val = PadCharConverted + val;
								break;
						}
					}
				}
				else
				{
					// An empty pad character means no padding; surrounding white space is trimmed
					// instead, so the result can be shorter than CharLength.
					val = val.Trim();
				}

				// Zero suppression runs after padding, so padding zeros are removed too. For
				// example, "42" right-justified with pad "0" becomes "00042" and then "42" under
				// Label or All.
				if(suppressLeadingZeros == SLZ_ALL || suppressLeadingZeros == SLZ_LABEL)
					while(val.Length > 0 && val[0] == '0') val = val.Substring(1);
			}
			return val;
		}


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public string FormatValBarcode(string val)
		{
			// Same steps as FormatVal, except that leading zeros are removed only for Barcode or
			// All.
			if (UserInput == FLD_HIDDEN || userInput == FLD_READ_ONLY) val = Text;

			if(CharLength == 0)
				return val;

			if(val.Length > CharLength)                              //If the value sent is longer than the label length, truncate!
			{
				if(suppressLeadingZeros == SLZ_ALL || suppressLeadingZeros == SLZ_BARCODE)
					while(val.Length > 0 && val[0] == '0') val = val.Substring(1);
				
				// As in FormatVal, zeros are stripped before the cut. For example, with CharLength
				// 3 and "00987", Barcode gives "987", while Label or None gives "009".
				if(val.Length > CharLength)                          //If still too long trim end
					val = val.Substring(0, CharLength);
			}
			else
			{
				// Unlike FormatVal, this branch has no separate length test; an empty PadChar
				// again means the value is trimmed rather than padded.
				if (PadChar != "")
				{
					switch (JustifyHorizontal)
					{
						case JUSTIFY_LEFT:
							while (val.Length < CharLength)
								val += PadChar;
							break;
						case JUSTIFY_CENTRE:
							// Same split as FormatVal: for example, "7" with CharLength 4 gives
							// start 1, so " 7" and then " 7  ".
							int start = (CharLength - val.Length) / 2;
							for (int i = 0; i < start; i++)
								val = PadChar + val;
							while (val.Length < CharLength) val += PadChar;
							break;
						case JUSTIFY_RIGHT:
							while (val.Length < CharLength)
								val = PadChar + val;
							break;
					}
				}
				else
				{
					val = val.Trim();
				}
				// As in FormatVal, this runs after padding, so zero padding added on the left is
				// stripped again when Barcode or All is set.
				if(suppressLeadingZeros == SLZ_ALL || suppressLeadingZeros == SLZ_BARCODE)
					while(val.Length > 0 && val[0] == '0') val = val.Substring(1);
			}
			return val;
		}

		#region xml
		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{
			// The base class writes its elements first, then this class appends its own in a fixed
			// order. FromXML matches by name, so that order matters only where noted there.
			base.ToXML(ref xd, ref itemNode);

			//Auto
			XmlNode node1 = xd.CreateNode(XmlNodeType.Element, ITEM_AUTO, "");
			node1.InnerText = this.Auto;
			itemNode.AppendChild(node1);

			// Auto Properties
			if (this.Auto == AUTO_ON && ai != null)
			{
				XmlNode node2 = xd.CreateNode(XmlNodeType.Element, "autoProperties", "");
				ai.ToXML(ref xd, ref node2);
				itemNode.AppendChild(node2);
			}


			//Code type
			node1 = xd.CreateNode(XmlNodeType.Element, ITEM_CODE, "");
			// Written as the integer text, for example "2" for CODE_2D.
			node1.InnerText = code.ToString();
			itemNode.AppendChild(node1);

			// Justify horizontal
			node1 = xd.CreateNode(XmlNodeType.Element, "justifyHorizontal", "");
			node1.InnerText = this.JustifyHorizontal;
			itemNode.AppendChild(node1);

			// Justify vertical
			node1 = xd.CreateNode(XmlNodeType.Element, "justifyVertical", "");
			node1.InnerText = this.JustifyVertical;
			itemNode.AppendChild(node1);

			// suppress leading zeroes
			node1 = xd.CreateNode(XmlNodeType.Element, "suppressLeadingZeros", "");
			node1.InnerText = suppressLeadingZeros;
			itemNode.AppendChild(node1);

			// Pad char
			node1 = xd.CreateNode(XmlNodeType.Element, "padChar", "");
			node1.InnerText = this.PadChar;
			itemNode.AppendChild(node1);

			// CharLength
			node1 = xd.CreateNode(XmlNodeType.Element, "charLength", "");
			node1.InnerText = this.CharLength.ToString();
			itemNode.AppendChild(node1);

			// UserInput
			node1 = xd.CreateNode(XmlNodeType.Element, "userInput", "");
			node1.InnerText = this.UserInput.ToString();
			itemNode.AppendChild(node1);

			// Barcode stuff
			node1 = xd.CreateNode(XmlNodeType.Element, "barcode", "");
			// Barcode writes its own children inside the "barcode" element.
			this.Barcode.ToXML(ref xd, ref node1);
			itemNode.AppendChild(node1);

			//Item ID
			node1 = xd.CreateNode(XmlNodeType.Element, "itemID", "");
			node1.InnerText = itemID.ToString();
			itemNode.AppendChild(node1);

			//Field order
			node1 = xd.CreateNode(XmlNodeType.Element, "fieldOrder", "");
			node1.InnerText = fieldOrder.ToString();
			itemNode.AppendChild(node1);

		}


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public override void FromXML(XmlNode itemNode)
		{
			// The base class reads first, then each child is handled by name. Unknown names are
			// ignored, and a missing element leaves the current value in place.
			base.FromXML(itemNode);

			foreach (XmlNode node in itemNode.ChildNodes)
			{
				switch (node.Name)
				{
					case ITEM_AUTO:
						// Goes through the Auto setter, so AutoChanged runs when a current
						// template exists; the loading flag decides whether the warning check
						// runs.
						this.Auto = node.InnerText;
						break;
					case "autoProperties":
						// Each autoProperties element replaces ai with a fresh AutoInc.
						ai = new AutoInc();
						ai.FromXML(node);
						break;

					case ITEM_CODE:
						try
						{
							// A parse failure is swallowed and code keeps its previous value.
							code = int.Parse(node.InnerText);
						}
						catch
						{ }
						break;

					case "justifyHorizontal":
						this.JustifyHorizontal = node.InnerText;
						break;

					case "justifyVertical":
						this.JustifyVertical = node.InnerText;
						break;

					case "padChar":
						this.PadChar = node.InnerText;
						break;

					case "suppressLeadingZeros":
						suppressLeadingZeros = node.InnerText;
						break;

					case "charLength":
						try
						{
							// A value such as "abc" is ignored, leaving CharLength at its previous
							// value, which is 25 on a new field.
							this.CharLength = int.Parse(node.InnerText);
						}
						catch
						{ }
						break;

					case "userInput":
						this.UserInput = node.InnerText;
						break;

					case "barcode":
						// Fills the Barcode object created in the constructor rather than
						// replacing it.
						this.Barcode.FromXML(node);
						break;

					case "itemID":
						try
						{
							itemID = int.Parse(node.InnerText);
						}
						catch
						{ }
						break;

					case "fieldOrder":
						try
						{
							fieldOrder = int.Parse(node.InnerText);
						}
						catch
						{ }
						break;
				}
			}
			// Runs after every child is read, so ai.length matches CharLength whichever of the two
			// elements came first.
			if (ai != null)
				ai.length = this.CharLength;
		}
		#endregion xml


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public void RemoveBorders(ref System.Drawing.Bitmap bmp, System.Drawing.Color bakCol)
		{
			// A margin row or column is one where every pixel equals bakCol by ARGB value. Rows
			// are scanned from the top and bottom and columns from the left and right until one
			// holds another colour, and that band is copied into a new bitmap.
			int width = bmp.Width;
			int height = bmp.Height;
			//Find out how high blank at top
			int blankHeightTop = 0;
			for (int y = 0; y < height; y++)
			{
				int x = 0;
				for (x = 0; x < width; x++)
					if (bmp.GetPixel(x, y).ToArgb() != bakCol.ToArgb())
						break;
				if (x < width)
					break;      //Break out of y
				else
					blankHeightTop++;
			}

			// A fully blank image returns unchanged; continuing would give a height of 0, and the
			// Bitmap constructor throws on that.
			if (blankHeightTop == height)       //all blank?
				return;

			//Find out how high blank at bottom
			int blankHeightBot = 0;
			// At least one pixel differs at this point, so the opposing scans stop before they
			// meet and the new width and height are both at least 1.
			for (int y = height - 1; y >= 0; y--)
			{
				int x = 0;
				for (x = 0; x < width; x++)
					if (bmp.GetPixel(x, y).ToArgb() != bakCol.ToArgb())
						break;
				if (x < width)
					break;      //Break out of y
				else
					blankHeightBot++;
			}

			//Find out how wide blank at left
			int blankWidthLeft = 0;
			for (int x = 0; x < width; x++)
			{
				int y = 0;
				for (y = 0; y < height; y++)
					if (bmp.GetPixel(x, y).ToArgb() != bakCol.ToArgb())
						break;
				if (y < height)
					break;      //Break out of x
				else
					blankWidthLeft++;
			}


			//Find out how wide blank at right
			int blankWidthRight = 0;
			for (int x = width - 1; x >= 0; x--)
			{
				int y = 0;
				for (y = 0; y < height; y++)
					if (bmp.GetPixel(x, y).ToArgb() != bakCol.ToArgb())
						break;
				if (y < height)
					break;      //Break out of x
				else
					blankWidthRight++;
			}

			// For example, a 10x8 image with content at x 2 to 6 and y 1 to 5 gives left 2, right
			// 3, top 1 and bottom 2, so the crop is 5x5.
			int newWidth = width - blankWidthLeft - blankWidthRight;
			int newHeight = height - blankHeightTop - blankHeightBot;


			// The cropped copy replaces the caller's reference through ref; the original Bitmap
			// object is not changed.
			Bitmap newBmp = new Bitmap(newWidth, newHeight);
			Graphics newGfx = Graphics.FromImage(newBmp);
			// The source rectangle starts at the left and top margins and has the same size as the
			// destination, so pixels are copied without scaling.
			newGfx.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, newWidth, newHeight),
							blankWidthLeft, blankHeightTop, newWidth, newHeight, GraphicsUnit.Pixel);
			bmp = newBmp;
		}


		//===========================================================================================================
		//===========================================================================================================
		//===========================================================================================================
		public void RemoveBorders(ref System.Drawing.Bitmap bmp)
		{
			// Here content means pixels that are exactly Color.Black by ARGB value; every other
			// colour, including near-black, counts as margin. Otherwise this overload works like
			// the one above.
			int width = bmp.Width;
			int height = bmp.Height;
			//Find out how high blank at top
			int blankHeightTop = 0;
			for (int y = 0; y < height; y++)
			{
				int x = 0;
				for (x = 0; x < width; x++)
					if (bmp.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
						break;
				if (x < width)
					break;      //Break out of y
				else
					blankHeightTop++;
			}

			// An image with no black pixels is returned unchanged, which avoids creating a
			// zero-size bitmap.
			if (blankHeightTop == height)       //all blank?
				return;

			//Find out how high blank at bottom
			int blankHeightBot = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				int x = 0;
				for (x = 0; x < width; x++)
					if (bmp.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
						break;
				if (x < width)
					break;      //Break out of y
				else
					blankHeightBot++;
			}

			//Find out how wide blank at left
			int blankWidthLeft = 0;
			for (int x = 0; x < width; x++)
			{
				int y = 0;
				for (y = 0; y < height; y++)
					if (bmp.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
						break;
				if (y < height)
					break;      //Break out of x
				else
					blankWidthLeft++;
			}


			//Find out how wide blank at right
			int blankWidthRight = 0;
			for (int x = width - 1; x >= 0; x--)
			{
				int y = 0;
				for (y = 0; y < height; y++)
					if (bmp.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
						break;
				if (y < height)
					break;      //Break out of x
				else
					blankWidthRight++;
			}

			// As in the other overload, the margins are subtracted from each side to give the size
			// of the black content's bounding box.
			int newWidth = width - blankWidthLeft - blankWidthRight;
			int newHeight = height - blankHeightTop - blankHeightBot;


			Bitmap newBmp = new Bitmap(newWidth, newHeight);
			Graphics newGfx = Graphics.FromImage(newBmp);
			newGfx.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, newWidth, newHeight),
							blankWidthLeft, blankHeightTop, newWidth, newHeight, GraphicsUnit.Pixel);
			bmp = newBmp;
		}


		//============================================================================
		//============================================================================
		//============================================================================
		public virtual Bitmap GetBitmap(Common.itemVal record, Color bakCol, bool actualSize, bool forPrint, int resolution)
		{
			// Returns null at this level; derived field types can override it to render, so
			// callers must handle a null result.
			return null;
		}


		/// <summary>
		/// Static, so every field shares one grid reference; it starts as null and nothing in this
		/// class assigns it.
		/// </summary>
		public static System.Windows.Forms.PropertyGrid propertyGrid = null;
	}


}
