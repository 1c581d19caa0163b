/*
 * Builds barcode images from a template field's data pattern and saves barcode settings to XML. It
 * also defines a barcode-reader device and a property-grid converter for that device's outlet
 * choice. A Barcode holds a type name, a data pattern with {id} tags, and a format object bf whose
 * concrete class follows the type. GetParsedData fills in the tags from a record or from the
 * global item list, and GetImage sends the text either to the shared static DataMatrixBarcode
 * control or to the format object or a new BarcodeProfessional control. The static control is
 * reconfigured on every DataMatrix render, and calls to it are moved onto its owning thread with
 * Invoke. DeviceBarcodeReader exposes one barcode COM port and an outlet filter whose choices
 * OutletTypeConverter collects from the first PrintMate device in the monitor.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using IDAutomation.Windows.Forms.DataMatrixBarcode;
using Neodynamic.WinControls.BarcodeProfessional;
using System.Xml;
using laser;
using System.ComponentModel;
using Common;

namespace ObjectCollections
{
    /// <summary>
    /// Barcode settings for one field: the Type string picks both the rendering path and the
    /// concrete class of bf. Type must match one of the BARCODE_ constants exactly; any other value
    /// renders nothing.
    /// </summary>
    [TypeConverter(typeof(BarcodeConverter))]
    public class Barcode
    {
        // Defaults
        public const string	BARCODE_DATAMATRIX = "DataMatrix";
        public const string	BARCODE_CODE128	   = "Code128";
        public const string	BARCODE_CODE39	   = "Code39";
        public const string	BARCODE_INTERLEAVED2of5 = "Interleaved2of5";
        public const string	BARCODE_CODABAR	   = "Codabar";
        public const string	BARCODE_PDF417	   = "PDF417";

        public const string DATAMATRIX_ENCODING		= "datamatrixEncoding";
        public const string DATAMATRIX_FORMAT		= "datamatrixFormat";
        public const string DATAMATRIX_MODULE_SIZE	= "datamatrixModuleSize";

        // Object Layout Designer - datamatrix dll only runs on main thread
        public static DataMatrixBarcode datamatrix = new DataMatrixBarcode();
        /// <summary>
        /// These delegates let GetImage and GetImage1PixelPerCell re-enter themselves through the
        /// static control's Invoke when called from another thread.
        /// </summary>
        private delegate Image delGetImage(string s, double cellSize, int resolution);
        private delegate Image delGetImage1PixelPerCell(string s);

        public string Type
        {
            get { return type; }    
            set { type = value; }
        }
        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// The owning field, set by the constructor.
        /// </summary>
        public field parentField = null;

        private string type = "";
        private string data = "";		// {1} {2}
        /// <summary>
        /// The bf format object is replaced in FromXML by a type-specific subclass. The DataMatrix
        /// and 1D paths cast it to BarcodeDatamatrix or Barcode1D, so it must match Type.
        /// </summary>
        private itemVal options = new itemVal();
        public BarcodeFormat bf = new BarcodeFormat();

        // Dll Datamatrix - Resolution of the printer
        // Only call RefreshPrinterDPI() if it has changed
        int Previous_Resolution = -999;

        public Barcode(field parentField)
        {
            // The static BarcodeProfessional license properties are set again by every instance's
            // constructor before any image is drawn.
            this.parentField = parentField;
			// Neodynamic Component License
			BarcodeProfessional.LicenseOwner = "Example Company-Ultimate Edition-Developer License";
			BarcodeProfessional.LicenseKey   = "YOUR_LICENSE_KEY";
        }

        /// <summary>
        /// A barcode counts as present only when both a usable type and a non-empty data pattern
        /// are set; the type "None" is treated the same as an empty type.
        /// </summary>
        public bool IsBarcode()
        {
            if (type == "" || type == "None" || data == "")
                return false;
            return true;
        }

        /// <summary>
        /// Looks up the template named in the record's "Template" value. It returns null when that
        /// value is null or empty; otherwise it returns whatever Template.list.FromName yields,
        /// cast to Template.
        /// </summary>
        public Template GetTemplate(itemVal record)
        {
            string name = record.GetVal("Template");
            if (name != null && name != "")
            {
                return (Template)(Template.list.FromName(name));
            }
            return null;
        }

        /// <summary>
        /// Replaces each {id} tag in the stored pattern with the matching record value, formatted
        /// by the same-named field of the record's template. A tag stays literal when the record
        /// has no template name, the template isn't found, or the template has no field of that
        /// name.
        /// </summary>
        public string GetParsedData(itemVal record)
        {
			string data = this.data;

            // Parse item tags
            foreach (itemVal.itemval tiv in record.list)
            {
                // The tag uses the item's id from Item.list, not its name. For example, an item
                // with id 3 produces the tag "{3}".
                string tag = "{" + Item.list.GetID(tiv.item) + "}";

				// The presence test reads the stored pattern, not the working copy. A tag that
				// first appears inside a substituted value is therefore not replaced.
				if (this.data.IndexOf(tag) > -1)
                {
					string templateName = record.GetVal("Template");
					if (templateName != null && templateName != "")
					{
						Template t = (Template)Template.list.FromName(templateName);
						if (t != null)
						{
							field tf = (field)t.fields.FromName(tiv.item);
							if (tf != null)
							{
								data = data.Replace(tag, tf.FormatValBarcode(tiv.val));
							}

						}
					}
                }
            }

			return data;

        }

        /// <summary>
        /// Fills every item tag from the global item list. For example, with the pattern "{1}-{2}"
        /// and items 1 and 2 holding "A" and "B", the result is "A-B".
        /// </summary>
        public string GetParsedData(Template template)
        {
			string data = this.data;

            // Parse item tags
            foreach (Item item in Item.list)
            {
				string val = item.value;
				// With a template, the value comes from the field of the same name, formatting its
				// unformatted value. Without a template, or without a matching field, the item's
				// raw value is used.
				if (template != null)
				{
					field f = (field)template.fields.FromName(item.Name);
					if (f != null)
					{
						val = f.FormatValBarcode(f.unformattedValue);
					}
				}

				data = data.Replace("{" + item.id + "}", val);
            }

			return data;
        }

        /// <summary>
        /// Parses the record into the final text, then renders it at the given resolution.
        /// </summary>
        public Image GetImage(itemVal record, int resolution)
        {
            return GetImage(GetParsedData(record), resolution);
        }

        public static void Init()
        {
            DataMatrixBarcode datamatrix = new DataMatrixBarcode();
        }

        /// <summary>
        /// Picks the renderer by Type. DataMatrix uses the cell size from bf; the 1D and PDF417
        /// types hand off to bf as Barcode1D. An unknown Type, a failed cast or any exception
        /// thrown while rendering returns null.
        /// </summary>
        public Image GetImage(string s, int resolution)
        {
            try
            {
                switch (Type)
                {
                    case BARCODE_DATAMATRIX:
                        {
                            BarcodeDatamatrix dm = (BarcodeDatamatrix)bf;
                            double cellSize = dm.cellSize;

                            return GetImage(s, cellSize, resolution);
                        }
                    case BARCODE_CODE128:
                    case BARCODE_CODE39:
                    case BARCODE_INTERLEAVED2of5:
                    case BARCODE_CODABAR:
                    case BARCODE_PDF417:
                        {
                            Barcode1D barcode = (Barcode1D)bf;
                            return barcode.GetImage(s, resolution);
                        }
                }
            }
            catch { }
            return null;
        }

        public Image GetImage1PixelPerCell(itemVal record)
        {
            return GetImage1PixelPerCell(GetParsedData(record));
        }
        /// <summary>
        /// Renders a DataMatrix with the shared static control, always at screen resolution with a
        /// custom DPI of 1 and a fixed X dimension. This path doesn't call ResetText, so other
        /// control settings remain from the previous render.
        /// </summary>
        public Image GetImage1PixelPerCell(string s)
        {
			// Threaded Exception Handling
			if (datamatrix.InvokeRequired)
            {
                // When called off the control's thread, this re-invokes the same method on that
                // thread and returns its result.
                delGetImage1PixelPerCell del = new delGetImage1PixelPerCell(GetImage1PixelPerCell);
                return (Image)datamatrix.Invoke(del, new object[] { s });
            }
            else
            {
                SetSymbology(ref datamatrix);
                datamatrix.DataToEncode = s;
                datamatrix.Resolution = DataMatrixBarcode.Resolutions.ResolutionScreen;
                datamatrix.ResolutionCustomDPI = 1;
                datamatrix.XDimensionCM = "0.001";
                Bitmap bmp = datamatrix.BMPPicture;
                return bmp;
            }
        }

        // Values Used for Barcode Professional 2 Dll
        public Image GetImage(string s, double cellSize, int resolution)
        {
            // Every type other than DataMatrix goes through the BarcodeProfessional path, with the
            // cell size narrowed to float; the resolution is not used there.
            if (Type != BARCODE_DATAMATRIX)
                return GetBarcodeProfessionalImage(s, (float)cellSize);
            else
            {
				// Threaded Exception Handling
                if (datamatrix.InvokeRequired)
                {
                    delGetImage del = new delGetImage(GetImage);
                    return (Image)datamatrix.Invoke(del, new object[] { s, (double)cellSize, resolution });
                }
                else
                {
					// Settings on the shared control persist between calls. Each render therefore
					// sets symbology, data, resolution and X dimension again before reading the
					// bitmap.
					datamatrix.ResetText();
                    SetSymbology(ref datamatrix);
                    datamatrix.DataToEncode = s;
                    // A resolution of -1 lets the control use the printer's DPI. Any other value
                    // becomes a custom DPI; for example, 300 gives a custom DPI of 300.
                    if (resolution == -1)	// Auto
                        datamatrix.Resolution = DataMatrixBarcode.Resolutions.ResolutionPrinterDPI;
                    else
                    {
                        datamatrix.Resolution = DataMatrixBarcode.Resolutions.ResolutionCustom;
                        datamatrix.ResolutionCustomDPI = resolution;
                    }
                    // The control takes the X dimension in centimetres as text with a dot decimal.
                    // Under a culture that writes 0.05 as "0,05", the comma is swapped to give
                    // "0.05".
                    string cs = cellSize.ToString().Replace(',', '.');
                    datamatrix.XDimensionCM = cs;
                    // RefreshPrinterDPI runs only when the resolution differs from the last one
                    // this instance used. Previous_Resolution starts at -999, so the first render
                    // refreshes unless -999 itself is passed.
                    if (resolution != Previous_Resolution)
                    {
                        datamatrix.RefreshPrinterDPI();
                        Previous_Resolution = resolution;
                    }
                    // The bitmap is read only after all properties are set, because the control
                    // builds it from its current settings.
                    Bitmap bmp = datamatrix.BMPPicture;
                    return bmp;
                }
            }
        }

        public Image GetBarcodeProfessionalImage(itemVal record, float cellSize)
        {
            return GetBarcodeProfessionalImage(GetParsedData(record), cellSize);
        }

        /// <summary>
        /// Renders with a new BarcodeProfessional control each call, so unlike the DataMatrix path
        /// no state is shared between renders. A cell size of 0 is treated as 1.
        /// </summary>
        public Image GetBarcodeProfessionalImage(string val, float cellSize)
        {
            if (cellSize == 0)
                cellSize = 1;

            BarcodeProfessional bp = new BarcodeProfessional();
            // A Type outside the listed cases leaves the symbology at the control's default and
            // still draws the data.
            switch (Type)
            {
                case BARCODE_CODE128:
                    bp.Symbology = Symbology.Code128;
                    break;                              
                case BARCODE_CODE39:                    
                    bp.Symbology = Symbology.Code39;
                    break;                              
                case BARCODE_INTERLEAVED2of5:           
                    bp.Symbology = Symbology.Int2of5;
                    break;                              
                case BARCODE_CODABAR:                   
                    bp.Symbology = Symbology.Codabar;
                    break;                              
                case BARCODE_PDF417:                    
                    bp.Symbology = Symbology.PDF417;
                    break;

                case BARCODE_DATAMATRIX:
                    {
                        bp.Symbology = Symbology.DataMatrix;

                        // Datamatrix Properties Dialog
                        BarcodeDatamatrix dm = (BarcodeDatamatrix)bf;

                        // Encoding
                        switch ((DataMatrixBarcode.EncodingModes)enumValFromName(dm.Encoding,typeof(DataMatrixBarcode.EncodingModes)))
                        {
                            case DataMatrixBarcode.EncodingModes.ASCII:
                                bp.DataMatrixEncoding = DataMatrixEncoding.ASCII;
                                break;

                            case DataMatrixBarcode.EncodingModes.Auto:
                                bp.DataMatrixEncoding = DataMatrixEncoding.Auto;
                                break;

                            case DataMatrixBarcode.EncodingModes.C40:
                                bp.DataMatrixEncoding = DataMatrixEncoding.C40;
                                break;

                            case DataMatrixBarcode.EncodingModes.Text:
                                bp.DataMatrixEncoding = DataMatrixEncoding.Text;
                                break;

                            case DataMatrixBarcode.EncodingModes.Base256:
                                bp.DataMatrixEncoding = DataMatrixEncoding.Base256;
                                break;
                        }

                        // Auto
                        bp.DataMatrixFormat = DataMatrixFormat.Auto;
                        switch ((DataMatrixBarcode.PreferredFormats)enumValFromName(dm.Format,typeof(DataMatrixBarcode.PreferredFormats)))
                        {
							case DataMatrixBarcode.PreferredFormats.Shape8x18:
								bp.DataMatrixFormat = DataMatrixFormat.Format_8x18;
								break;

							case DataMatrixBarcode.PreferredFormats.Shape8x32:
								bp.DataMatrixFormat = DataMatrixFormat.Format_8x32;
								break;

							case DataMatrixBarcode.PreferredFormats.Shape10x10:
								bp.DataMatrixFormat = DataMatrixFormat.Format_10x10;
                                break;

                            case DataMatrixBarcode.PreferredFormats.Shape12x12:
								bp.DataMatrixFormat = DataMatrixFormat.Format_12x12;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape12x26:
								bp.DataMatrixFormat = DataMatrixFormat.Format_12x26;
								break;

							case DataMatrixBarcode.PreferredFormats.Shape12x36:
								bp.DataMatrixFormat = DataMatrixFormat.Format_12x36;
								break;

							case DataMatrixBarcode.PreferredFormats.Shape14x14:
								bp.DataMatrixFormat = DataMatrixFormat.Format_14x14;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape16x16:
								bp.DataMatrixFormat = DataMatrixFormat.Format_16x16;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape16x36:
								bp.DataMatrixFormat = DataMatrixFormat.Format_16x36;
								break;

							case DataMatrixBarcode.PreferredFormats.Shape16x48:
								bp.DataMatrixFormat = DataMatrixFormat.Format_16x48;
								break;

							case DataMatrixBarcode.PreferredFormats.Shape18x18:
								bp.DataMatrixFormat = DataMatrixFormat.Format_18x18;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape20x20:
								bp.DataMatrixFormat = DataMatrixFormat.Format_20x20;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape22x22:
								bp.DataMatrixFormat = DataMatrixFormat.Format_22x22;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape24x24:
								bp.DataMatrixFormat = DataMatrixFormat.Format_24x24;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape26x26:
								bp.DataMatrixFormat = DataMatrixFormat.Format_26x26;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape32x32:
								bp.DataMatrixFormat = DataMatrixFormat.Format_32x32;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape36x36:
								bp.DataMatrixFormat = DataMatrixFormat.Format_36x36;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape40x40:
								bp.DataMatrixFormat = DataMatrixFormat.Format_40x40;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape44x44:
								bp.DataMatrixFormat = DataMatrixFormat.Format_44x44;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape48x48:
								bp.DataMatrixFormat = DataMatrixFormat.Format_48x48;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape52x52:
								bp.DataMatrixFormat = DataMatrixFormat.Format_52x52;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape64x64:
								bp.DataMatrixFormat = DataMatrixFormat.Format_64x64;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape72x72:
								bp.DataMatrixFormat = DataMatrixFormat.Format_72x72;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape80x80:
								bp.DataMatrixFormat = DataMatrixFormat.Format_80x80;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape88x88:
								bp.DataMatrixFormat = DataMatrixFormat.Format_88x88;
								break;

							case DataMatrixBarcode.PreferredFormats.Shape96x96:
								bp.DataMatrixFormat = DataMatrixFormat.Format_96x96;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape104x104:
								bp.DataMatrixFormat = DataMatrixFormat.Format_104x104;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape120x120:
								bp.DataMatrixFormat = DataMatrixFormat.Format_120x120;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape132x132:
								bp.DataMatrixFormat = DataMatrixFormat.Format_132x132;
                                break;

							case DataMatrixBarcode.PreferredFormats.Shape144x144:
								bp.DataMatrixFormat = DataMatrixFormat.Format_144x144;
                                break;
                        }

                        // The module size scales with the cell size: a cell size of 25 gives 0.25,
                        // and the 0-to-1 substitution above gives 0.01.
                        bp.DataMatrixModuleSize = 0.01f * cellSize;
                        break;
                    }
            }

            bp.Code = val;

			Image img = bp.GetBarcodeImage();
			return img;
        }

        public void ProcessImage(Image img)
        {

        }
        /// <summary>
        /// Returns the numeric value of the first member of enumType whose name exactly matches the
        /// given name (case-sensitive), or 0 when none matches, including when the name is null.
        /// The loop reads each value as int, so enumType must have an int-compatible underlying
        /// type.
        /// </summary>
        public int enumValFromName(string name, Type enumType)
        {
            foreach (int v in Enum.GetValues(enumType))
            {
                if (name == Enum.GetName(enumType,v))
                {
                    return v;
                }
            }
            return 0;
        }

        /// <summary>
        /// Copies the DataMatrix encoding and preferred format named in bf onto the given control;
        /// for any other Type it changes nothing. Unknown names become enum value 0.
        /// </summary>
        public void SetSymbology(ref DataMatrixBarcode dm)
        {
            switch (Type)
            {
                case BARCODE_DATAMATRIX:
                    {
                        BarcodeDatamatrix dmInto = (BarcodeDatamatrix)bf;
                        dm.EncodingMode = (DataMatrixBarcode.EncodingModes)enumValFromName(dmInto.Encoding, typeof(DataMatrixBarcode.EncodingModes));
                        dm.PreferredFormat = (DataMatrixBarcode.PreferredFormats)enumValFromName(dmInto.Format, typeof(DataMatrixBarcode.PreferredFormats));
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the type, then a properties element filled in by bf, then the data pattern, as
        /// child elements of itemNode. FromXML reads back these same element names.
        /// </summary>
        public void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
        {
            // Type
            XmlNode n = xd.CreateNode(XmlNodeType.Element, "type", "");
            n.InnerText = Type;
            itemNode.AppendChild(n);

            // Properties
            n = xd.CreateNode(XmlNodeType.Element, "properties", "");
            itemNode.AppendChild(n);
            bf.ToXML(ref xd, ref n);

            // Data
            n = xd.CreateNode(XmlNodeType.Element, "data", "");
            n.InnerText = Data;
            itemNode.AppendChild(n);
        }

        /// <summary>
        /// Reads the type in a first pass so it is known before "properties" is handled, whatever
        /// order the child elements are in. If no type element is present, the current Type is
        /// kept.
        /// </summary>
        public void FromXML(XmlNode itemNode)
        {
            foreach (XmlNode n in itemNode.ChildNodes)
            {
                switch (n.Name)
                {
                    case "type":
                        Type = n.InnerText;
                        break;
                }
            }
            foreach (XmlNode n in itemNode.ChildNodes)
            {
                switch (n.Name)
                {
                    case "properties":
                        // A new format object matching the type is created before its properties
                        // are loaded. With an unrecognised type, bf keeps its current object,
                        // which then reads the properties itself.
                        switch (Type)
                        {
                            case BARCODE_DATAMATRIX:
                                bf = new BarcodeDatamatrix();
                                break;
                            case BARCODE_CODE128:
                                bf = new BarcodeCode128();
                                break;
                            case BARCODE_CODE39:
                                bf = new BarcodeCode39();
                                break;
                            case BARCODE_INTERLEAVED2of5:
                                bf = new BarcodeInterleaved20f5();
                                break;
                            case BARCODE_PDF417:
                                bf = new BarcodePDF417();
                                break;
                            case BARCODE_CODABAR:
                                bf = new BarcodeCodabar();
                                break;
                        }

                        bf.FromXML(n);
                        break;

                    // Data
                    case "data":
                        Data = n.InnerText;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Subclass of Function that adds only an empty parameterless constructor.
    /// </summary>
    class FunctionProtocol : Function
    {
        public FunctionProtocol()
        {
          
        }
    }

    /// <summary>
    /// Device for a barcode reader, using a single barcode COM port and an optional outlet filter.
    /// Only the outlet is saved to and loaded from XML here.
    /// </summary>
    public class DeviceBarcodeReader : Device
    {


		/// <summary>
		/// Hidden from the property grid and always null, so this device reports no cache
		/// directories.
		/// </summary>
		[Browsable(false)]
        public override CacheDirectoryCollection CacheDirectorys
        {
			get { return null; }
        }

		/// <summary>
		/// Hidden from the property grid; it returns the base collection unchanged.
		/// </summary>
		[Browsable(false)]
		public override ComPortCollection ComPorts
		{
			get { return base.ComPorts; }
		}
 
        // Only used to limit scans
        [TypeConverter(typeof(OutletTypeConverter))]
        public string Outlet 
        {
            get { return outlet; }
            set { outlet = value; }
        }
        string outlet = "Any";

		/// <summary>
		/// Creates the port on first access: if the collection is empty, a ComPortBarcode is added,
		/// and the first entry is returned cast to ComPortBarcode.
		/// </summary>
		public ComPortBarcode ComPort
		{
			get
			{
				if (ComPorts.Count == 0)
					ComPorts.Add(new ComPortBarcode());
				return (ComPortBarcode)ComPorts[0];
			}
		}

        public DeviceBarcodeReader()
        {

            // Reading ComPort here creates the barcode port, and its mode is set to a single "CR"
            // entry.
            ComPortBarcode comPort = this.ComPort;
            if (comPort != null)
            {
                comPort.Mode = new string[1];
                comPort.Mode[0] = "CR";
            }

        }

        /// <summary>
        /// Returns the port only when exactly one exists, otherwise null.
        /// </summary>
        public ComPort GetComPort()
        {
            if (ComPorts.Count == 1)
                return ComPorts[0];
            return null;
        }

        public override void toXML(ref XmlDocument xd, ref XmlNode xe)
        {
            // Outlet
            XmlNode n = xd.CreateNode(XmlNodeType.Element, "outlet", "");
            n.InnerText = Outlet;
            xe.AppendChild(n);
        }
        /// <summary>
        /// Takes the text of the first "outlet" child and stops. Without one, Outlet keeps its
        /// default "Any".
        /// </summary>
        public override void fromXML(XmlNode deviceNode)
        {
            foreach (XmlNode n in deviceNode.ChildNodes)
            {
                if (n.Name == "outlet")
                {
                    Outlet = n.InnerText;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Drop-down list for Outlet: only the listed values are allowed, and the list is rebuilt each
    /// time it is requested.
    /// </summary>
    class OutletTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// "Any" always comes first. The outlets of the first device whose type is exactly
        /// DevicePrintMate come next, and a subclass instance is skipped by this exact type check.
        /// With no monitor instance, "Any" is the only choice.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList a = new ArrayList();
            a.Add("Any");

            if (Moniter.thisMoniter != null)
            {
                foreach (Device d in Moniter.thisMoniter.devices)
                {
                    // Search for PrintMate
                    if (d.GetType() == typeof(DevicePrintMate))
                    {
                        DevicePrintMate pm = (DevicePrintMate)d;
                        a.AddRange((ICollection)pm.GetOutlets());
                        break;
                    }
                }
            }

            return new TypeConverter.StandardValuesCollection((ICollection)a.ToArray(typeof(string)));
        }
    }

}
