/*
 * Stores a point in pixels while exposing X and Y in millimetres through the Page conversions. A
 * converter lets the property grid show and edit the point as "X, Y". point rounds the stored
 * pixel values to integers for drawing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace ObjectCollections
{
    class LocationConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            if (t == typeof(string))
                return true;
            return base.CanConvertFrom(context, t);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            if (value is string)
            {
                try
                {
                    string text = (string)value;
                    // The text is split at the first comma: "10, 20" gives "10" and " 20", and
                    // int.Parse accepts the leading space. The setters then convert the
                    // millimetres to pixels.
                    int comma = text.IndexOf(',');
                    if (comma > -1)
                    {
                        string strX = text.Substring(0, comma);
                        string strY = text.Substring(comma + 1);
                        Location loc = new Location();
                        loc.X = int.Parse(strX);
                        loc.Y = int.Parse(strY);
                        return loc;
                    }
                }
                catch { }
            }
            return base.ConvertFrom(context, info, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is Location)
            {
                Location loc = (Location)value;
                // X and Y are floats, so the output can contain decimals, while ConvertFrom
                // accepts integers only.
                return loc.X.ToString() + ", " + loc.Y.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }

    [TypeConverter(typeof(LocationConverter))]
    public class Location
    {
        public float x_px = 0F;
        public float y_px = 0F;

        [Browsable(false)]
        public Point point
        {
            get
            {
                // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 becomes
                // 2 and 3.5 becomes 4.
                int x = Convert.ToInt32(x_px);
                int y = Convert.ToInt32(y_px);
                return new Point(x, y);
            }
        }

        public float X
        {
            get { return Page.PixelsToMillimeters(x_px); }
            set { x_px = Page.MillimetersToPixels(value); }
        }

        public float Y
        {
            get { return Page.PixelsToMillimeters(y_px); }
            set { y_px = Page.MillimetersToPixels(value); }
        }
    }
}
