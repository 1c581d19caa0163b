/*
 * Wraps a barcode rendering control so barcode settings can be edited in a property grid and saved
 * to and restored from XML. BarcodeFormat supplies empty ToXML/FromXML hooks. Barcode1D owns one
 * control instance and routes its properties, image rendering and XML elements through it.
 * BarcodePDF417 switches that instance to PDF417 and adds its own settings, calling the base
 * serializer first. The two converters turn the PDF417 string properties into fixed drop-down
 * lists of enum names.
 */
using System;
using System.Drawing;
using System.Xml;

namespace ObjectCollections
{
    /// <summary>
    /// Base with no state; both XML hooks do nothing, so a plain BarcodeFormat writes no elements
    /// and ignores whatever node it is given.
    /// </summary>
    public class BarcodeFormat
    {
        public virtual void ToXML(ref XmlDocument xd, ref XmlNode itemNode) { }
        public virtual void FromXML(XmlNode itemNode) { }
    }

    public class Barcode1D : BarcodeFormat
    {
        /// <summary>
        /// Element names written by ToXML and matched case-sensitively by FromXML; renaming one
        /// means previously saved files no longer fill that setting.
        /// </summary>
        public const string ITEM_BAR_RATIO = "BarRatio";
        public const string ITEM_BAR_HEIGHT = "BarHeight";
        public const string ITEM_BAR_WIDTH = "BarWidth";
        public const string ITEM_DISPLAY_CODE = "DisplayCode";

        public Barcode1D()
        {
        }

        /// <summary>
        /// The single control instance behind every property here. All getters and setters read and
        /// write it directly, so values live only in bp and there is no separate backing field to
        /// keep in step.
        /// </summary>
        public Neodynamic.WinControls.BarcodeProfessional.BarcodeProfessional bp = new Neodynamic.WinControls.BarcodeProfessional.BarcodeProfessional();

        /// <summary>
        /// Category attributes only group the properties in a property grid; they have no effect on
        /// rendering.
        /// </summary>
        [
            System.ComponentModel.Category("Dimensions")
        ]
        public int BarRatio
        {
            get { return this.bp.BarRatio; }
            set { this.bp.BarRatio = value; }
        }
        [
            System.ComponentModel.Category("Dimensions")
        ]
        public virtual float BarHeight
        {
            get { return this.bp.BarHeight; }
            set { this.bp.BarHeight = value; }
        }
        [
            System.ComponentModel.Category("Dimensions")
        ]
        public virtual float BarWidth
        {
            get { return this.bp.BarWidth; }
            set { this.bp.BarWidth = value; }
        }
        [
            System.ComponentModel.Category("DisplayCode")
        ]
        public virtual bool DisplayCode
        {
            get { return this.bp.DisplayCode; }
            set { this.bp.DisplayCode = value; }
        }
        /// <summary>
        /// Sets the text to encode on the shared control before rendering, so that code stays on bp
        /// after the call; the int resolution is widened to float for GetBarcodeImage.
        /// </summary>
        public Image GetImage(string code, int resolution)
        {
            this.bp.Code = code;
            return this.bp.GetBarcodeImage((float)resolution);
        }

        /// <summary>
        /// Appends four child elements under itemNode in a fixed order. Numbers are written with
        /// ToString in the current culture and FromXML parses them the same way, so a file read
        /// under a culture with a different decimal separator may be misread or rejected. Booleans
        /// are written as True or False.
        /// </summary>
        public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
        {
            XmlNode node = xd.CreateNode(XmlNodeType.Element, ITEM_BAR_RATIO, "");
            node.InnerText = this.BarRatio.ToString();
            itemNode.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, ITEM_BAR_HEIGHT, "");
            node.InnerText = this.BarHeight.ToString();
            itemNode.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, ITEM_BAR_WIDTH, "");
            node.InnerText = this.BarWidth.ToString();
            itemNode.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, ITEM_DISPLAY_CODE, "");
            node.InnerText = this.DisplayCode.ToString();
            itemNode.AppendChild(node);
        }

        /// <summary>
        /// Walks every child of itemNode once. Unknown element names are skipped, a value that
        /// fails to parse is swallowed and leaves the current setting untouched, a missing element
        /// keeps the current value, and if a name appears twice the later element wins.
        /// </summary>
        public override void FromXML(XmlNode itemNode)
        {
            foreach (XmlNode node in itemNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case ITEM_BAR_RATIO:
                        try { this.BarRatio = int.Parse(node.InnerText); }
                        catch { }
                        break;
                    case ITEM_BAR_HEIGHT:
                        try { this.BarHeight = float.Parse(node.InnerText); }
                        catch { }
                        break;
                    case ITEM_BAR_WIDTH:
                        try { this.BarWidth = float.Parse(node.InnerText); }
                        catch { }
                        break;
                    case ITEM_DISPLAY_CODE:
                        try { this.DisplayCode = bool.Parse(node.InnerText); }
                        catch { }
                        break;
                    default: break;
                }
            }
        }
    }

    /// <summary>
    /// PDF417 variant: reuses the inherited control and XML handling and keeps its extra settings
    /// in the same control instance.
    /// </summary>
    class BarcodePDF417 : Barcode1D
    {
        public const string ITEM_PDF417_COMPACTION_TYPE = "PDF417CompactionType";
        public const string ITEM_PDF417_ERROR_CORRECTION_LEVEL = "PDF417ErrorCorrectionLevel";
        public const string ITEM_PDF417_ROWS = "PDF417Rows";
        public const string ITEM_PDF417_COLUMNS = "PDF417Columns";
        public const string ITEM_PDF417_TRUNCATED = "PDF417Truncated";

        /// <summary>
        /// Sets the symbology on bp first, then applies default settings through the properties, so
        /// a fresh instance serializes these defaults until FromXML overwrites them. The enum
        /// defaults are assigned by name, going through the same Enum.Parse path the property grid
        /// uses.
        /// </summary>
        public BarcodePDF417()
        {
            this.bp.Symbology = Neodynamic.WinControls.BarcodeProfessional.Symbology.PDF417;
            this.BarRatio = 3;
            this.BarWidth = 0.01f;
            this.Columns = 2;
            this.CompactionType = Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.Pdf417CompactionType), Neodynamic.WinControls.BarcodeProfessional.Pdf417CompactionType.Auto);
            this.ErrorCorrectionLevel = Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.Pdf417ErrorCorrection), Neodynamic.WinControls.BarcodeProfessional.Pdf417ErrorCorrection.Level1);
            this.Rows = 0;
            this.Truncated = true;
        }

        /// <summary>
        /// Overrides only the getter so the property can carry Browsable(false) and drop out of the
        /// property grid; the inherited setter still applies, and the base ToXML/FromXML still
        /// write and read BarHeight.
        /// </summary>
        [
            System.ComponentModel.Browsable(false)
        ]
        public override float BarHeight
        {
            get { return base.BarHeight; }
        }

        /// <summary>
        /// Exposes the control's enum as its name. The getter uses Enum.GetName; the setter uses
        /// Enum.Parse, which is case-sensitive here and throws on a name that is not in the enum,
        /// so the converter's list holds exactly the names that parse.
        /// </summary>
        [
            System.ComponentModel.Category("PDF417"),
            System.ComponentModel.TypeConverter(typeof(CompactionTypeConverter))
        ]
        public string CompactionType
        {
            get { return Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.Pdf417CompactionType), this.bp.Pdf417CompactionType); }
            set { this.bp.Pdf417CompactionType = (Neodynamic.WinControls.BarcodeProfessional.Pdf417CompactionType)Enum.Parse(typeof(Neodynamic.WinControls.BarcodeProfessional.Pdf417CompactionType), value); }
        }
        [
            System.ComponentModel.Category("PDF417"),
            System.ComponentModel.TypeConverter(typeof(ErrorCorrectionTypeConverter))
        ]
        public string ErrorCorrectionLevel
        {
            get { return Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.Pdf417ErrorCorrection), this.bp.Pdf417ErrorCorrectionLevel); }
            set { this.bp.Pdf417ErrorCorrectionLevel = (Neodynamic.WinControls.BarcodeProfessional.Pdf417ErrorCorrection)Enum.Parse(typeof(Neodynamic.WinControls.BarcodeProfessional.Pdf417ErrorCorrection), value); }
        }
        /// <summary>
        /// Passed straight through to bp, with no range check in this class.
        /// </summary>
        [
            System.ComponentModel.Category("PDF417")
        ]
        public int Rows
        {
            get { return this.bp.Pdf417Rows; }
            set { this.bp.Pdf417Rows = value; }
        }
        /// <summary>
        /// Passed straight through to bp, with no range check in this class.
        /// </summary>
        [
            System.ComponentModel.Category("PDF417")
        ]
        public int Columns
        {
            get { return this.bp.Pdf417Columns; }
            set { this.bp.Pdf417Columns = value; }
        }
        [
            System.ComponentModel.Category("PDF417")
        ]
        public bool Truncated
        {
            get { return this.bp.Pdf417Truncated; }
            set { this.bp.Pdf417Truncated = value; }
        }
        /// <summary>
        /// Overridden only to hide the property from the grid; both accessors defer to the base,
        /// which still serializes it.
        /// </summary>
        [
            System.ComponentModel.Browsable(false)
        ]
        public override bool DisplayCode
        {
            get { return base.DisplayCode; }
            set { base.DisplayCode = value; }
        }

        /// <summary>
        /// Writes the four base elements first, then the five PDF417 elements, all as siblings
        /// under the same itemNode.
        /// </summary>
        public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
        {
            base.ToXML(ref xd , ref itemNode);
            XmlNode node = xd.CreateNode(XmlNodeType.Element, ITEM_PDF417_COMPACTION_TYPE, "");
            node.InnerText = this.CompactionType.ToString();
            itemNode.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, ITEM_PDF417_ERROR_CORRECTION_LEVEL, "");
            node.InnerText = this.ErrorCorrectionLevel;
            itemNode.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, ITEM_PDF417_ROWS, "");
            node.InnerText = this.Rows.ToString();
            itemNode.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, ITEM_PDF417_COLUMNS, "");
            node.InnerText = this.Columns.ToString();
            itemNode.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, ITEM_PDF417_TRUNCATED, "");
            node.InnerText = this.Truncated.ToString();
            itemNode.AppendChild(node);
        }

        /// <summary>
        /// Reads in two passes over the same children: the base pass sets the shared settings and
        /// ignores the PDF417 names, then this loop sets the PDF417 ones and ignores the rest.
        /// </summary>
        public override void FromXML(XmlNode itemNode)
        {
            base.FromXML(itemNode);
            foreach (XmlNode node in itemNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case ITEM_PDF417_COMPACTION_TYPE:
                        // This assignment has no try block, so a name that Enum.Parse rejects
                        // propagates out of FromXML and any later children are not read.
                        this.CompactionType = node.InnerText;
                        break;
                    case ITEM_PDF417_ERROR_CORRECTION_LEVEL:
                        try { this.ErrorCorrectionLevel = node.InnerText; }
                        catch { }
                        break;
                    case ITEM_PDF417_ROWS:
                        try { this.Rows = int.Parse(node.InnerText); }
                        catch { }
                        break;
                    case ITEM_PDF417_COLUMNS:
                        try { this.Columns = int.Parse(node.InnerText); }
                        catch { }
                        break;
                    case ITEM_PDF417_TRUNCATED:
                        try { this.Truncated = bool.Parse(node.InnerText); }
                        catch { }
                        break;
                    default: break;
                }
            }
        }
    }

    /// <summary>
    /// Marks the standard values as supported and exclusive, so a property grid shows a closed
    /// drop-down of the enum's names instead of free text. The list is rebuilt from Enum.GetNames
    /// on each request and so follows the enum.
    /// </summary>
    class CompactionTypeConverter : System.ComponentModel.StringConverter
    {
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context) { return true; }
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context) { return true; }
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(Enum.GetNames(typeof(Neodynamic.WinControls.BarcodeProfessional.Pdf417CompactionType)));
        }
    }
    /// <summary>
    /// Same closed drop-down as CompactionTypeConverter, listing the error-correction enum names.
    /// </summary>
    class ErrorCorrectionTypeConverter : System.ComponentModel.StringConverter
    {
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context) { return true; }
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context) { return true; }
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(Enum.GetNames(typeof(Neodynamic.WinControls.BarcodeProfessional.Pdf417ErrorCorrection)));
        }
    }


}
