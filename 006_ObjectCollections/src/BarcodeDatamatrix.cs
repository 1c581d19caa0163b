using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using IDAutomation.Windows.Forms.DataMatrixBarcode;

namespace ObjectCollections
{
	/// <summary>
	/// Data Matrix settings. Encoding and Format hold names of the DataMatrix control's
	/// EncodingModes and PreferredFormats, which Barcode copies onto the control before drawing.
	/// </summary>
	public class BarcodeDatamatrix : BarcodeFormat
	{
		#region converters
		/// <summary>
		/// Limits the property grid to the encoding mode names, with no free text.
		/// </summary>
		internal class EncodingConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				return new StandardValuesCollection(Enum.GetNames(typeof(DataMatrixBarcode.EncodingModes)));
			}
		}

		/// <summary>
		/// Limits the property grid to the preferred format names, with no free text.
		/// </summary>
		internal class FormatConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				return new StandardValuesCollection(Enum.GetNames(typeof(DataMatrixBarcode.PreferredFormats)));
			}
		}
		#endregion

		private string encoding = DataMatrixBarcode.EncodingModes.Auto.ToString();
		private string format = DataMatrixBarcode.PreferredFormats.Auto.ToString();

		/// <summary>
		/// Size of one cell: centimetres for the drawn barcode (0.05 = half a millimetre); the
		/// PrintMate path rounds it to 1..3 printer dots.
		/// </summary>
		public float cellSize = 0.05F;

		[Category("DataMatrix"), Description("How the data is encoded."), TypeConverter(typeof(EncodingConverter))]
		public string Encoding
		{
			get { return encoding; }
			set { encoding = value; }
		}

		[Category("DataMatrix"), Description("Preferred symbol size and shape."), TypeConverter(typeof(FormatConverter))]
		public string Format
		{
			get { return format; }
			set { format = value; }
		}

		[Category("DataMatrix"), Description("Size of one cell in centimetres (PrintMate: dots per cell, 1 to 3).")]
		public float CellSize
		{
			get { return cellSize; }
			set { cellSize = value; }
		}

		public BarcodeDatamatrix()
		{
		}

		/// <summary>
		/// The cell size is written with the invariant culture, so a file moves between cultures.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{
			XmlNode node = xd.CreateNode(XmlNodeType.Element, Barcode.DATAMATRIX_ENCODING, "");
			node.InnerText = Encoding;
			itemNode.AppendChild(node);
			node = xd.CreateNode(XmlNodeType.Element, Barcode.DATAMATRIX_FORMAT, "");
			node.InnerText = Format;
			itemNode.AppendChild(node);
			node = xd.CreateNode(XmlNodeType.Element, Barcode.DATAMATRIX_MODULE_SIZE, "");
			node.InnerText = cellSize.ToString(CultureInfo.InvariantCulture);
			itemNode.AppendChild(node);
		}

		/// <summary>
		/// A cell size that fails to parse keeps its current value. Unknown elements are ignored.
		/// </summary>
		public override void FromXML(XmlNode itemNode)
		{
			foreach (XmlNode node in itemNode.ChildNodes)
			{
				switch (node.Name)
				{
					case Barcode.DATAMATRIX_ENCODING:
						Encoding = node.InnerText;
						break;
					case Barcode.DATAMATRIX_FORMAT:
						Format = node.InnerText;
						break;
					case Barcode.DATAMATRIX_MODULE_SIZE:
						try { cellSize = float.Parse(node.InnerText, CultureInfo.InvariantCulture); }
						catch { }
						break;
				}
			}
		}
	}
}
