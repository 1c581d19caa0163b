using System;
using System.ComponentModel;
using System.Globalization;

namespace ObjectCollections
{
    /// <summary>
    /// Shows a Size as "Width, Height" in millimetres and reads the same form back, the twin of
    /// LocationConverter.
    /// </summary>
    class SizeConverter : ExpandableObjectConverter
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
                    int comma = text.IndexOf(',');
                    // As for Location, only whole numbers parse; anything else falls through to
                    // base.ConvertFrom.
                    if (comma > -1)
                    {
                        string strW = text.Substring(0, comma);
                        string strH = text.Substring(comma + 1);
                        Size size = new Size();
                        size.Width = int.Parse(strW);
                        size.Height = int.Parse(strH);
                        return size;
                    }
                }
                catch { }
            }
            return base.ConvertFrom(context, info, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is Size)
            {
                Size size = (Size)value;
                return size.Width.ToString() + ", " + size.Height.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }

    /// <summary>
    /// Size of a field: kept in pixels, shown and set in millimetres through the page resolution.
    /// </summary>
    [TypeConverter(typeof(SizeConverter))]
    public class Size
    {
        public float width_px = 0F;
        public float height_px = 0F;

        public float Width
        {
            get { return Page.PixelsToMillimeters(width_px); }
            set { width_px = Page.MillimetersToPixels(value); }
        }

        public float Height
        {
            get { return Page.PixelsToMillimeters(height_px); }
            set { height_px = Page.MillimetersToPixels(value); }
        }
    }
}
