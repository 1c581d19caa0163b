/*
 * Represents a label on a template that draws either formatted text or a barcode into a bitmap. It
 * saves its font, position, size, text and rotation to XML and reads them back, and it supports
 * hit-testing, two resize grips and a snap point that depends on justification and rotation. The
 * font is held twice: in the Font property and in the primitive font fields. FromXML fills the
 * primitive fields, so InitFont must run afterwards to rebuild Font, and FromXML does this as its
 * last step. Rotation affects Contains, both grips, the snap point and the final RotateBitmap step
 * of both render methods. Both render methods also write WidthZoomed and HeightZoomed as a side
 * effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.Management;
using Common;
using Neodynamic.WinControls.BarcodeProfessional;

namespace ObjectCollections
{
  public class lblField : field
  {
    /// <summary>
    /// ToXML and FromXML use only ITEM_LOCATION_X and ITEM_LOCATION_Y as element names; the font,
    /// width, height, text and rotation elements are written with literal names.
    /// </summary>
    public const string ITEM_FONT_FAMILY                    = "fontFamily";
    public const string ITEM_FONT_SIZE                      = "fontSize";
    public const string ITEM_FONT_STYLE                     = "fontStyle";
    public const string ITEM_FONT_GRAPHICS_UNIT             = "fontGraphicsUnit";
    public const string ITEM_FONT_CHAR_SET                  = "fontCharSet";
    public const string ITEM_FONT_VERTICAL_FONT             = "fontVerticalFont";
    public const string ITEM_LOCATION_X                     = "locationx";
    public const string ITEM_LOCATION_Y                     = "locationy";
    public const string ITEM_SIZE_WIDTH                     = "sizeWidth";
    public const string ITEM_SIZE_HEIGHT                    = "sizeHeight";
    public const string ITEM_FIELD_TEXT                     = "fieldText";

    /// <summary>
    /// These fields are a primitive copy of the font. FromXML writes into them and InitFont turns
    /// them back into Font, so Font reflects a loaded value only after InitFont has run.
    /// </summary>
    private string fontFamily                               = "";
    private float fontSize                                  = 0;
    private int fontStyle                                   = 0;
    private int fontGraphicsUnit                            = 0;
    private byte fontCharSet                                = 0;
    private bool fontVerticalFont                           = false;
    /// <summary>
    /// The render methods choose the highlight by comparing this object with the property grid's
    /// selected object, not by reading this flag.
    /// </summary>
    public  bool selected                                   = false;
    /// <summary>
    /// Degrees clockwise; the code has cases for 0, 90, 180 and 270. Any other value is treated as
    /// sideways by Contains, leaves the grips unrotated, gives a snap point of (0,0) and leaves
    /// bitmaps unrotated.
    /// </summary>
    private int rotation                                    = 0;
    /// <summary>
    /// Applies to Rotation: the property grid offers 0, 90, 180 and 270 but still accepts other
    /// typed integers, because the converter's list is not exclusive.
    /// </summary>
    [TypeConverter(typeof(RotationConverter))]

    public int Rotation
    {
      get{ return rotation; }
      set{ rotation         = value; }
    }

    /// <summary>
    /// Copies the Font set up by the base constructor into the primitive fields, so Init's call to
    /// InitFont rebuilds an equivalent Font. Font.Name would throw if the base left Font null.
    /// </summary>
    public lblField() :base()
    {
      fontFamily = Font.Name;
      fontSize = Font.Size;
      fontStyle = (int)Font.Style;
      fontGraphicsUnit = (int)Font.Unit;
      fontCharSet = Font.GdiCharSet;
      fontVerticalFont = Font.GdiVerticalFont;

      Init();
    }

    /// <summary>
    /// Resets position to (5,5) and size to 30 by 10 in the base class's units, then rebuilds Font.
    /// Rotation and text are left unchanged.
    /// </summary>
    public void Init()
    {
      location.X              = 5;
      location.Y              = 5;
      size.Width              = 30;
      size.Height             = 10;
      InitFont();
    }

    /// <summary>
    /// Hit test in zoomed coordinates. For 90 and 270 the rectangle's width and height are swapped
    /// to match the rotated bitmap. For example, a label 40 wide and 10 tall at rotation 90 tests a
    /// box 10 wide and 40 tall anchored at (LeftZoomed, TopZoomed).
    /// </summary>
    public bool Contains(Point p)
    {
      Rectangle r;

      if (Rotation == 0 || Rotation == 180)
        r = new Rectangle(LeftZoomed, TopZoomed, WidthZoomed, HeightZoomed);
      else
        r = new Rectangle(LeftZoomed, TopZoomed, HeightZoomed, WidthZoomed);

      return r.Contains(p);
    }

    public void SetSelected()
    {
      selected = true;
    }

    /// <summary>
    /// The base writes its elements first. This method then appends a &lt;font&gt; element with six
    /// children, followed by location, width, height, text and rotation as direct children of
    /// itemNode. Font values come from the Font property, not the primitive fields. Numbers are
    /// formatted here and parsed in FromXML using the current culture.
    /// </summary>
    public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
    {
      int  x;
      base.ToXML(ref xd, ref itemNode);
      // font settings
      XmlNode fontNode    = xd.CreateNode(XmlNodeType.Element, "font","");
      itemNode.AppendChild(fontNode);

      XmlNode fontFamilyNode  = xd.CreateNode(XmlNodeType.Element, "family","");fontFamilyNode.InnerText = Font.Name;
      fontNode.AppendChild(fontFamilyNode);
      
      XmlNode fontSizeNode  = xd.CreateNode(XmlNodeType.Element, "size","");fontSizeNode.InnerText = Font.Size.ToString();
      fontNode.AppendChild(fontSizeNode);

      XmlNode fontStyleNode  = xd.CreateNode(XmlNodeType.Element, "style","");
      // Enums are stored as their integer values; for example, Bold combined with Italic is
      // written as 3.
      x = (int)Font.Style;
      fontStyleNode.InnerText = x.ToString();
      fontNode.AppendChild(fontStyleNode);

      XmlNode fontGraphicsUnitNode  = xd.CreateNode(XmlNodeType.Element, "graphicsUnit","");
      x = (int)Font.Unit;
      fontGraphicsUnitNode.InnerText = x.ToString();
      fontNode.AppendChild(fontGraphicsUnitNode);

      XmlNode fontCharSetNode  = xd.CreateNode(XmlNodeType.Element, "charSet","");fontCharSetNode.InnerText = Font.GdiCharSet.ToString();
      fontNode.AppendChild(fontCharSetNode);

      XmlNode fontVerticalFontNode  = xd.CreateNode(XmlNodeType.Element, "verticalFont","");
      // bool.ToString gives "True" or "False", both of which bool.Parse in FromXML accepts.
      fontVerticalFontNode.InnerText = Font.GdiVerticalFont.ToString();
      fontNode.AppendChild(fontVerticalFontNode);

      // label settings
      XmlNode locxNode        = xd.CreateNode(XmlNodeType.Element, ITEM_LOCATION_X,"");locxNode.InnerText = location.X.ToString();
      itemNode.AppendChild(locxNode);
      
      XmlNode locyNode        = xd.CreateNode(XmlNodeType.Element, ITEM_LOCATION_Y,"");locyNode.InnerText = location.Y.ToString();
      itemNode.AppendChild(locyNode);

      // Width and height are read through the Size property, while the location values above come
      // from the location field.
      XmlNode widthNode       = xd.CreateNode(XmlNodeType.Element, "width","");widthNode.InnerText = this.Size.Width.ToString();
      itemNode.AppendChild(widthNode);

      XmlNode heightNode      = xd.CreateNode(XmlNodeType.Element, "height","");heightNode.InnerText = this.Size.Height.ToString();
      itemNode.AppendChild(heightNode);

      // InnerText escapes XML special characters, so any text round-trips.
      XmlNode textNode        = xd.CreateNode(XmlNodeType.Element, "text","");textNode.InnerText = Text;
      itemNode.AppendChild(textNode);

      XmlNode rotationNode        = xd.CreateNode(XmlNodeType.Element, "rotation","");rotationNode.InnerText = Rotation.ToString();
      itemNode.AppendChild(rotationNode);
    }

    /// <summary>
    /// The base reads its elements first, then each child is matched by name. Unknown names are
    /// ignored and element order does not matter. Every numeric parse has an empty catch, so a
    /// missing or malformed value keeps whatever the field already held. Font values land in the
    /// primitive fields and only reach Font through InitFont at the end.
    /// </summary>
    public override void FromXML(XmlNode itemNode)
    {
      base.FromXML(itemNode);

      foreach (XmlNode node in itemNode.ChildNodes)
      {
        switch(node.Name)
        {

        case "font":
          foreach (XmlNode child in node.ChildNodes)
          {
            switch(child.Name)
            {
                case "family":	      fontFamily =  child.InnerText;           break;
                // For example, a size of "abc" leaves fontSize at the value copied in the
                // constructor.
                case "size":	        try{ fontSize =  float.Parse(child.InnerText); }catch{}   break;
              	case "style":	        try{ fontStyle = int.Parse(child.InnerText); }catch{} break;
              	case "graphicsUnit":  try{ fontGraphicsUnit = int.Parse(child.InnerText); }catch{} break;
              	case "charSet":	      try{ fontCharSet = byte.Parse(child.InnerText); }catch{}  break;
              	case "verticalFont":	try{ fontVerticalFont = bool.Parse(child.InnerText); }catch{}  break;
            }
          }
          break; // font ends here

        // label params
        case ITEM_LOCATION_X:   try{Location.X = float.Parse(node.InnerText);}catch{} break;
        case ITEM_LOCATION_Y:   try{Location.Y = float.Parse(node.InnerText);}catch{} break;
        case "width":           try{Size.Width = float.Parse(node.InnerText);}catch{} break;
        case "height":          try{Size.Height = float.Parse(node.InnerText);}catch{} break;
        // Taken as is; an empty element gives an empty string.
        case "text":            Text = node.InnerText;                    break;
        case "rotation":        try{Rotation = int.Parse(node.InnerText);}catch{} break;
        }
      }
      // Makes the parsed font fields take effect. If no <font> element was present, the fields
      // still hold the current font's values and Font is rebuilt unchanged.
      InitFont();
    }

    public void InitFont()
    {
      // The Font constructor throws ArgumentException when the size is zero or negative, so a
      // stored size of "0" fails here rather than in the parse above.
      Font = new Font(fontFamily, fontSize, (FontStyle)fontStyle,(GraphicsUnit)fontGraphicsUnit, fontCharSet, fontVerticalFont);
    }

    /// <summary>
    /// Side length, in zoomed pixels, of each square resize grip.
    /// </summary>
    public const int GRIP_SIZE = 6;

    /// <summary>
    /// At 0 or 180, the grip sits just outside the left edge, centred on Middle. At 90 or 270 it
    /// moves to just above the top edge, centred on Left+Height/2. For example, Left=10, Middle=15,
    /// zoom 2 gives x=20-6=14 and y=30-3=27, producing Rect(14,27,6,6). GRIP_SIZE/2 is integer
    /// division, giving 3.
    /// </summary>
    public Rectangle GetLeftGrip()
    {
      int left = Convert.ToInt32(Left*Template.zoom) - GRIP_SIZE;
      int middle = Convert.ToInt32(Middle*Template.zoom) - GRIP_SIZE/2;

      if (Rotation == 90 || Rotation == 270)
      {
        middle = Convert.ToInt32(Top*Template.zoom) - GRIP_SIZE;
        left = Convert.ToInt32((Left+(Height/2))*Template.zoom) - GRIP_SIZE/2;
      }
      return new Rectangle(left, middle, GRIP_SIZE, GRIP_SIZE);
    }

    /// <summary>
    /// This mirrors the left grip, but the grip starts exactly at the Right edge (or at Top+Width
    /// when rotated) with no offset. For example, Right=40 at zoom 2 gives x=80.
    /// </summary>
    public Rectangle GetRightGrip()
    {
      int left = Convert.ToInt32(Right*Template.zoom);
      int middle = Convert.ToInt32(Middle*Template.zoom) - GRIP_SIZE/2;

      if (Rotation == 90 || Rotation == 270)
      {
        middle = Convert.ToInt32((Top+Width)*Template.zoom);
        left = Convert.ToInt32((Left+(Height/2))*Template.zoom) - GRIP_SIZE/2;
      }
      return new Rectangle(left, middle, GRIP_SIZE, GRIP_SIZE);
    }
    
    /// <summary>
    /// Convert.ToInt32 on a float rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    public Point GetSnapPointZoomed()
    {
      PointF p = GetSnapPoint();
      return new Point(Convert.ToInt32(p.X * Template.zoom), Convert.ToInt32(p.Y * Template.zoom));
    }
    /// <summary>
    /// Returns, in unzoomed units, the point of the label's rotated bounding box that corresponds
    /// to its justification anchor. Rotation is clockwise, so at 90 and 270 the box is Height wide
    /// and Width tall. For example, left/top at rotation 180 lands on (Left+Width, Top+Height),
    /// because the top-left corner ends up bottom-right. Any unmatched justification or rotation
    /// returns (0,0).
    /// </summary>
    public PointF GetSnapPoint()
    {
      float left  = 0;
      float top   = 0;
      float halfWidth  = Width/2;
      float halfHeight = Height/2;
      
      switch(JustifyHorizontal)
      {
        case JUSTIFY_LEFT:
          switch(JustifyVertical)
          {
            case JUSTIFY_TOP:
              // At 90 the original top-left corner turns to the top-right of a box Height wide,
              // giving (Left+Height, Top).
              switch(Rotation)
              {
                case 0:
                  left  = Left;
                  top   = Top;
                break;
                case 90:
                  left  = Left+Height;
                  top   = Top;
                break;
                case 180:
                  left  = Left+Width;
                  top   = Top+Height;
                break;
                case 270:
                  left  = Left;
                  top   = Top+Width;
                break;
              }
            break;
            case JUSTIFY_MIDDLE:
              // The left edge's midpoint turns onto the top edge at 90 and onto the bottom edge at
              // 270, which is why the x coordinate uses halfHeight in those two cases.
              switch(Rotation)
              {
                case 0:
                  left  = Left;
                  top   = Top+halfHeight;
                break;
                case 90:
                  left  = Left+halfHeight;
                  top   = Top;
                break;
                case 180:
                  left  = Left+Width;
                  top   = Top+halfHeight;
                break;
                case 270:
                  left  = Left+halfHeight;
                  top   = Top+Width;
                break;
              }
            break;
            case JUSTIFY_BOTTOM:
              switch(Rotation)
              {
                case 0:
                  left  = Left;
                  top   = Top+Height;
                break;
                case 90:
                  left  = Left;
                  top   = Top;
                break;
                case 180:
                  left  = Left+Width;
                  top   = Top;
                break;
                case 270:
                  left  = Left+Height;
                  top   = Top+Width;
                break;
              }
            break;
          }
        break;

        case JUSTIFY_CENTRE:
          switch(JustifyVertical)
          {
            case JUSTIFY_TOP:
              switch(Rotation)
              {
                case 0:
                  left  = Left+halfWidth;
                  top   = Top;
                break;
                case 90:
                  left  = Left+Height;
                  top   = Top+halfWidth;
                break;
                case 180:
                  left  = Left+halfWidth;
                  top   = Top+Height;
                break;
                case 270:
                  left  = Left;
                  top   = Top+halfWidth;
                break;
              }
            break;
            case JUSTIFY_MIDDLE:
              // The centre stays the centre at every angle; only which half-extent goes on which
              // axis changes with rotation.
              switch(Rotation)
              {
                case 0:
                  left  = Left+halfWidth;
                  top   = Top+halfHeight;
                break;
                case 90:
                  left  = Left+halfHeight;
                  top   = Top+halfWidth;
                break;
                case 180:
                  left  = Left+halfWidth;
                  top   = Top+halfHeight;
                break;
                case 270:
                  left  = Left+halfHeight;
                  top   = Top+halfWidth;
                break;
              }
            break;
            case JUSTIFY_BOTTOM:
              switch(Rotation)
              {
                case 0:
                  left  = Left+halfWidth;
                  top   = Top+Height;
                break;
                case 90:
                  left  = Left;
                  top   = Top+halfWidth;
                break;
                case 180:
                  left  = Left+halfWidth;
                  top   = Top;
                break;
                case 270:
                  left  = Left+Height;
                  top   = Top+halfWidth;
                break;
              }
            break;
          }
        break;

        case JUSTIFY_RIGHT:
          switch(JustifyVertical)
          {
            case JUSTIFY_TOP:
              switch(Rotation)
              {
                case 0:
                  left  = Left+Width;
                  top   = Top;
                break;
                case 90:
                  left  = Left+Height;
                  top   = Top+Width;
                break;
                case 180:
                  left  = Left;
                  top   = Top+Height;
                break;
                case 270:
                  left  = Left;
                  top   = Top;
                break;
              }
            break;
            case JUSTIFY_MIDDLE:
              // The right edge turns onto the bottom edge at 90 and onto the top edge at 270.
              switch(Rotation)
              {
                case 0:
                  left  = Left+Width;
                  top   = Top+halfHeight;
                break;
                case 90:
                  left  = Left+halfHeight;
                  top   = Top+Width;
                break;
                case 180:
                  left  = Left;
                  top   = Top+halfHeight;
                break;
                case 270:
                  left  = Left+halfHeight;
                  top   = Top;
                break;
              }
            break;
            case JUSTIFY_BOTTOM:
              switch(Rotation)
              {
                case 0:
                  left  = Left+Width;
                  top   = Top+Height;
                break;
                case 90:
                  left  = Left;
                  top   = Top+Width;
                break;
                case 180:
                  left  = Left;
                  top   = Top;
                break;
                case 270:
                  left  = Left+Height;
                  top   = Top;
                break;
              }
            break;
          }
        break;

      }

      return new PointF(left, top);
    }

    /// <summary>
    /// Renders the label for one record. A barcode is fetched as an image, scaled by zoom with
    /// nearest-neighbour sampling, has its white pixels recoloured to the background and is then
    /// rotated. Text is measured, drawn, passed to RemoveBorders, placed within the label width
    /// according to horizontal justification and then rotated. Returns null if the barcode image is
    /// null.
    /// </summary>
    public override Bitmap GetBitmap(itemVal record, Color bakCol, bool actualSize, bool forPrint, int resolution)
    {
      // The highlight colour is used only when this label is the property grid's selected object
      // and actualSize is false.
      Color collBackCol = SystemColors.Highlight;
      float thisZoom  = Template.zoom;
      // actualSize renders at 1:1 regardless of zoom and also turns off the selection highlight.
      if (actualSize)
        thisZoom = 1;
      // In the text path, width is the box the text is justified within; the barcode path replaces
      // it with the barcode's scaled size.
      float f_w       = size.width_px * thisZoom;
      float f_h       = size.height_px * thisZoom;
      int  width      = Convert.ToInt32(f_w);
      int  height     = Convert.ToInt32(f_h);
      Bitmap b        = null;
      string strDisp  = "";

      if (Barcode.IsBarcode())
      {
        bool bPrintMate = false;
        // The device check applies only to DataMatrix. The record's "Template" value names a
        // template, which is looked up in Template.list.
        if (Barcode.Type == "DataMatrix")
        {
          string strTemplate = record.GetVal("Template");
          if (strTemplate != null && strTemplate != "")
          {
            Template t = (Template)Template.list.FromName(strTemplate);

            if (t != null)
            {
              switch(t.DeviceType)
              {
              case "PrintMate":
                bPrintMate     = true;
                break;
              }
            }
          }
        }
        Bitmap barBmp  = null;
        // The resolution argument is used only when the image is not taken at one pixel per cell.
        if (bPrintMate)
          barBmp = (Bitmap)Barcode.GetImage1PixelPerCell(record);
        else
          barBmp = (Bitmap)Barcode.GetImage(record, resolution);

        if (barBmp != null)
        {
          if (bPrintMate)  // data matrix code that is printed as is
          {
            // make the cells bigger!
            BarcodeDatamatrix b2 = (BarcodeDatamatrix)Barcode.bf;    
            int iCellSize = Convert.ToInt32(b2.cellSize);  
            // A cell size outside 1..3 becomes 1, which gives one-pixel cells with one-pixel gaps
            // and doubles each dimension.
            if (iCellSize <1 || iCellSize > 3) iCellSize = 1;  
            double w  = barBmp.Width;  
            w *= (iCellSize+1);    
            double h = barBmp.Height;  
            h *= (iCellSize+1);   
           
            // Convert.ToInt16 throws OverflowException if either dimension exceeds 32767.
            Bitmap barBmp2 = new Bitmap((int)Convert.ToInt16(w), (int)Convert.ToInt16(h));  
            Graphics gCells = Graphics.FromImage(barBmp2);  
            gCells.FillRectangle(Brushes.White, 0f, 0f, (float)w, (float)h);  
           
            int xPos = 0;  
            int yPos = 0;  
            for (int y=0; y<barBmp.Height; y++)
            {
              xPos = 0;

              for (int x=0; x<barBmp.Width; x++)
              {
                // Any pixel that is not exactly white counts as a dark cell, including grey ones.
                if (barBmp.GetPixel(x, y).ToArgb() != System.Drawing.Color.White.ToArgb())
                {
                  for (int yy=0; yy<iCellSize; yy++)
                  {
                    for (int xx=0; xx<iCellSize; xx++)
                    {
                      barBmp2.SetPixel(xPos+xx, yPos+yy, Color.Black);
                    }
                  }
                }
                xPos+=(iCellSize+1);
              }
              yPos+=(iCellSize+1);
            }
            barBmp = barBmp2;
          }
          // For example, a 50x50 barcode at zoom 1.5 becomes 75x75. Nearest-neighbour sampling
          // keeps module edges hard instead of blending them.
          width = Convert.ToInt32(barBmp.Width*thisZoom);
          height = Convert.ToInt32(barBmp.Height*thisZoom);
          b = new Bitmap(width, height);
          Graphics g = Graphics.FromImage(b);
          Rectangle r = new Rectangle(0,0,width-1,height-1);
          g.FillRectangle(new SolidBrush(Color.White), r);
          g.DrawRectangle(new Pen(Color.White), r);

          GraphicsUnit units = GraphicsUnit.Pixel;
          // GetBounds returns each bitmap's full pixel rectangle, so DrawImage stretches the whole
          // source onto the whole destination.
          RectangleF r1 = barBmp.GetBounds(ref units);
          RectangleF r2 = b.GetBounds(ref units);

          g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
          g.DrawImage(barBmp, r2, r1, GraphicsUnit.Pixel);
          RemoveBorders(ref b);
          // These zoomed sizes are measured after RemoveBorders has modified b.
          WidthZoomed = b.Width;
          HeightZoomed  = b.Height;
          // replace the white pixels in the bitmap with the background colour
          if (!actualSize && this == (lblField)field.propertyGrid?.SelectedObject) bakCol = collBackCol;
          for (int y=0; y<b.Height; y++)
          {
            for (int x=0; x<b.Width; x++)
            {
              // Only exact white is replaced, so every white module and margin pixel takes the
              // background colour. This is done pixel by pixel with GetPixel and SetPixel.
              if (b.GetPixel(x, y).ToArgb() == Color.White.ToArgb()) b.SetPixel(x, y, bakCol);
            }
          }
        }
      }
      else
      {
        // This 1x1 bitmap exists only to obtain a Graphics object for measuring; it is replaced
        // once the text size is known.
        b = new Bitmap(1,1);
        Graphics g = Graphics.FromImage(b);


        strDisp = FormatVal(record.GetVal(Name));

        // The font size is scaled by zoom. The charset and vertical flag come from the primitive
        // fields, not from font itself as in GetLabelBitmap.
        Font f2 = new Font(font.FontFamily, font.Size*thisZoom, font.Style,font.Unit, fontCharSet, fontVerticalFont);
        g.PageUnit = GraphicsUnit.Pixel;
        SizeF size = g.MeasureString(strDisp, f2);
        int w = Convert.ToInt32(size.Width);
        int h = Convert.ToInt32(size.Height);
        // A Bitmap with a zero dimension throws, so empty text still produces a 1x1 image.
        if (w == 0) w = 1;
        if (h == 0) h = 1;
        b = new Bitmap(w, h);
        g = Graphics.FromImage(b);
        Rectangle r = new Rectangle(0,0,w,h);
        bool bIsSelected  = false;
        if (!actualSize && this == (lblField)field.propertyGrid?.SelectedObject) bIsSelected = true;

        Color textCol = Color.Black;

        if (bIsSelected)
        {
          g.FillRectangle(new SolidBrush(collBackCol), r); g.DrawRectangle(new Pen(collBackCol), r);
          bakCol = collBackCol;
          textCol = SystemColors.HighlightText;
        }
        else
        {
          g.FillRectangle(new SolidBrush(bakCol), r); g.DrawRectangle(new Pen(bakCol), r);
        }
        // Single-bit grid fitting draws with no anti-aliased edge pixels, so each pixel is either
        // text colour or background.
        if (actualSize)
          g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

        // GenericTypographic draws without the default padding around the string.
        StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
        g.DrawString(strDisp, f2, new SolidBrush(textCol), r, sf);

        // Text that is empty or all spaces skips RemoveBorders and keeps its measured size.
        if (strDisp.Replace(" ", "") != "")
          RemoveBorders(ref b, bakCol);

        // here we will go and do the horizontal justification
        HeightZoomed = b.Height;
        // The justification canvas is the label width. For example, with width 100 and text 60
        // wide, centre gives an offset of 20 and right gives 40. With text 120 wide and right
        // justification the offset is -20, which cuts off the leftmost 20 pixels. Bitmap throws if
        // the rounded width is 0.
        Bitmap b2            = new Bitmap(width, b.Height);
        Graphics  g2          = Graphics.FromImage(b2);
        Rectangle r5          = new Rectangle(new Point(0, 0), b2.Size);
        if (bIsSelected)
        {
          g2.FillRectangle(new SolidBrush(collBackCol), r5);
          g2.DrawRectangle(new Pen(collBackCol), r5);
        }
        else
        {
          g2.FillRectangle(new SolidBrush(bakCol), r5);
          g2.DrawRectangle(new Pen(bakCol), r5);
        }
        int horDiff       = 0;

        switch(JustifyHorizontal)
        {
          case JUSTIFY_LEFT:
            break;
          case JUSTIFY_CENTRE:
            horDiff = ((width) - b.Width) / 2;
            break;
          case JUSTIFY_RIGHT:
            horDiff = (width) - b.Width;
            break;
        }

        g2.DrawImageUnscaled(b, horDiff, 0);
        // Rotating after justification keeps alignment along the direction the text runs.
        RotateBitmap(ref b2);
        return b2;
      }
      RotateBitmap(ref b);
      return b;
    }

    /// <summary>
    /// Follows the same steps as GetBitmap, except for the barcode resolution: it comes from the
    /// template's device type (180 for PrintMate, 300 for SlideMate, otherwise -1), and DataMatrix
    /// images are never expanded into cells. The text font also takes its charset and vertical flag
    /// from font.
    /// </summary>
    public Bitmap GetLabelBitmap(itemVal record, Color bakCol, bool actualSize, bool forPrint)
    {
      Color collBackCol = SystemColors.Highlight;
      float thisZoom  = Template.zoom;
      if (actualSize)
        thisZoom = 1;
      float f_w       = size.width_px * thisZoom;
      float f_h       = size.height_px * thisZoom;
      int  width      = Convert.ToInt32(f_w);
      int  height     = Convert.ToInt32(f_h);
      Bitmap b        = null;
      string strDisp  = "";

      if (Barcode.IsBarcode())
      {
        // The catch swallows a failed cast when Barcode.bf is not a BarcodeDatamatrix.
        float encodingCell   = 0;
        try
        {
          switch(Barcode.Type)
          {
            case "DataMatrix":
              BarcodeDatamatrix dm = (BarcodeDatamatrix)Barcode.bf;
              encodingCell = dm.cellSize;
              break;
          }
        }
        catch{}
        // -1 is passed through unchanged to Barcode.GetImage when there is no template name, the
        // name is not found or the device type is not listed.
        int resolution  = -1;
        string strTemplate = record.GetVal("Template");
        if (strTemplate != null && strTemplate != "")
        {
          Template t = (Template)Template.list.FromName(strTemplate);
          if (t != null)
          {
            switch(t.DeviceType)
            {
            case "PrintMate":
              resolution     = 180;
              break;
            case "SlideMate":
              resolution     = 300;
              break;
            }
          }
        }
        Bitmap barBmp  = (Bitmap)Barcode.GetImage(record, resolution);

        if (barBmp != null)
        {
          width = Convert.ToInt32(barBmp.Width*thisZoom);
          height = Convert.ToInt32(barBmp.Height*thisZoom);
          b = new Bitmap(width, height);
          Graphics g = Graphics.FromImage(b);
          Rectangle r = new Rectangle(0,0,width-1,height-1);
          g.FillRectangle(new SolidBrush(Color.White), r);
          g.DrawRectangle(new Pen(Color.White), r);

          GraphicsUnit units = GraphicsUnit.Pixel;
          RectangleF r1 = barBmp.GetBounds(ref units);
          RectangleF r2 = b.GetBounds(ref units);

          g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
          g.DrawImage(barBmp, r2, r1, GraphicsUnit.Pixel);
          RemoveBorders(ref b);
          WidthZoomed = b.Width;
          HeightZoomed  = b.Height;
          // replace the white pixels in the bitmap with the background colour
          if (!actualSize && this == (lblField)field.propertyGrid?.SelectedObject) bakCol = collBackCol;
          for (int y=0; y<b.Height; y++)
          {
            for (int x=0; x<b.Width; x++)
            {
              if (b.GetPixel(x, y).ToArgb() == Color.White.ToArgb()) b.SetPixel(x, y, bakCol);
            }
          }
        }
      }
      else
      {
        b = new Bitmap(1,1);
        Graphics g = Graphics.FromImage(b);


        strDisp = FormatVal(record.GetVal(Name));

        // Unlike GetBitmap, the charset and vertical flag are read from font itself rather than
        // from the primitive fields.
        Font f2 = new Font(font.FontFamily, font.Size*thisZoom, font.Style,font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        g.PageUnit = GraphicsUnit.Pixel;
        SizeF size = g.MeasureString(strDisp, f2);
        int w = Convert.ToInt32(size.Width);
        int h = Convert.ToInt32(size.Height);
        if (w == 0) w = 1;
        if (h == 0) h = 1;
        b = new Bitmap(w, h);
        g = Graphics.FromImage(b);
        Rectangle r = new Rectangle(0,0,w,h);
        bool bIsSelected  = false;
        if (!actualSize && this == (lblField)field.propertyGrid?.SelectedObject) bIsSelected = true;

        Color textCol = Color.Black;

        if (bIsSelected)
        {
          g.FillRectangle(new SolidBrush(collBackCol), r); g.DrawRectangle(new Pen(collBackCol), r);
          bakCol = collBackCol;
          textCol = SystemColors.HighlightText;
        }
        else
        {
          g.FillRectangle(new SolidBrush(bakCol), r); g.DrawRectangle(new Pen(bakCol), r);
        }
        if (actualSize)
          g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

        StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
        g.DrawString(strDisp, f2, new SolidBrush(textCol), r, sf);

        if (strDisp.Replace(" ", "") != "")
          RemoveBorders(ref b, bakCol);

        // here we will go and do the horizontal justification
        HeightZoomed = b.Height;
        Bitmap b2            = new Bitmap(width, b.Height);
        Graphics  g2          = Graphics.FromImage(b2);
        Rectangle r5          = new Rectangle(new Point(0, 0), b2.Size);
        if (bIsSelected)
        {
          g2.FillRectangle(new SolidBrush(collBackCol), r5);
          g2.DrawRectangle(new Pen(collBackCol), r5);
        }
        else
        {
          g2.FillRectangle(new SolidBrush(bakCol), r5);
          g2.DrawRectangle(new Pen(bakCol), r5);
        }
        int horDiff       = 0;

        switch(JustifyHorizontal)
        {
          case JUSTIFY_LEFT:
            break;
          case JUSTIFY_CENTRE:
            horDiff = ((width) - b.Width) / 2;
            break;
          case JUSTIFY_RIGHT:
            horDiff = (width) - b.Width;
            break;
        }

        g2.DrawImageUnscaled(b, horDiff, 0);
        RotateBitmap(ref b2);
        return b2;
      }
      RotateBitmap(ref b);
      return b;
    }

    /// <summary>
    /// Rotates in place, clockwise; at 90 and 270 the bitmap's width and height swap. A null
    /// bitmap, or any rotation other than 90, 180 or 270, leaves it as it is.
    /// </summary>
    public void RotateBitmap(ref Bitmap bmp)
    {
      if (bmp == null) return;

      switch(Rotation)
      {
      case 90:
        bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
        break;
      case 180:
        bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
        break;
      case 270:
        bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
        break;
      }
      return;
    }
  }

    #region rotation type editor

  /// <summary>
  /// Gives Rotation a drop-down of the four right angles in a property grid.
  /// GetStandardValuesExclusive returns false, so typed integers outside the list are still
  /// accepted and passed to Rotation without a check.
  /// </summary>
  class RotationConverter : Int32Converter
  {
    /// <summary>
    /// A single static list is shared by every use of the converter.
    /// </summary>
    private static TypeConverter.StandardValuesCollection defaultRotation = new StandardValuesCollection(new int[] { 0, 90, 180, 270});

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return false;
    }

    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      return defaultRotation;
     }

  }
    #endregion
}
