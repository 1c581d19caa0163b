using System;
using Siberix.Utils;

// These classes store the data associated with the UI files.  
// The program is split between the UI display portion and the
// actual data class portion.  These are the classes that store
// the underlying UI data.  Conversion between the UI of printer
// coordinates is also stored in these classes.

namespace ObjectCollections
{
    /// <summary>
    /// Summary description for Page.
    /// </summary>
    public class Page
    {
        // Physical page size.  Changing these fields only changes
        // the size in the UI.  The conversion methods only concern it-
        // self with how to convert between pixel and printer units.
        public float width_px=100, height_px=100;

        public Page()
        {
        }

        // Conversion routines.
        public static float MillimetersToPixels(float mm)
        {
            // Converts through points: 25.4 mm is one inch, or 72 points. The pixel count then
            // depends on the converter's resolution.
            float points = Siberix.Utils.Converter.MillimetersToPoints(mm);
            return Siberix.Utils.Converter.PointsToPixels(points);
        }

        public static float PixelsToMillimeters(float pixels)
        {
            float points = Siberix.Utils.Converter.PixelsToPoints(pixels);
            return Siberix.Utils.Converter.PointsToMillimeters(points);
        }

        public void SetWidth_mm(float width_mm)
        {
            width_px = MillimetersToPixels(width_mm);
        }

        /// <summary>
        /// Values are kept in pixels, so a millimetre round trip can come back with float rounding.
        /// </summary>
        public float GetWidth_mm()
        {
            return PixelsToMillimeters(width_px);
        }

        public void SetHeight_mm(float height_mm)
        {
            height_px = MillimetersToPixels(height_mm);
        }

        public float GetHeight_mm()
        {
            return PixelsToMillimeters(height_px);
        }

        public void ToXML(ref System.Xml.XmlDocument xd, ref System.Xml.XmlNode itemNode)
        {
            System.Xml.XmlNode subNode = xd.CreateNode(System.Xml.XmlNodeType.Element, "width", "");
            // Stored as pixels in current-culture format. FromXML parses with the same culture, so
            // files read under another decimal separator may fail.
            subNode.InnerText = width_px.ToString();
            itemNode.AppendChild(subNode);

            subNode = xd.CreateNode(System.Xml.XmlNodeType.Element, "height", "");
            subNode.InnerText = height_px.ToString();
            itemNode.AppendChild(subNode);
        }

        public void FromXML(System.Xml.XmlNode itemNode)
        {
            foreach(System.Xml.XmlNode subNode in itemNode.ChildNodes)
            {
                switch(subNode.Name)
                {
                    case "width":
                        try
                        {
                            // An unparseable value leaves the previous size, 100 by default.
                            width_px = float.Parse(subNode.InnerText);
                        }
                        catch{}
                        break;
                    case "height":
                        try
                        {
                            height_px = float.Parse(subNode.InnerText);
                        }
                        catch{}
                        break;
                }
            }
        }
    }
}
