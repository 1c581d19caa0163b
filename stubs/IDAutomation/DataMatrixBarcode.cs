// Stand-in for the IDAutomation Data Matrix Forms Control
// (IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode), with only the members the
// project calls. The symbol is encoded by ZXing.Net and drawn here: every cell is XDimensionCM
// centimetres at the chosen resolution, never less than one pixel, with no quiet zone.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;
using ZXing.Datamatrix;
using ZXing.Datamatrix.Encoder;

namespace IDAutomation.Windows.Forms.DataMatrixBarcode
{
	public class DataMatrixBarcode : Control
	{
		public enum Resolutions
		{
			ResolutionScreen,
			ResolutionPrinterDPI,
			ResolutionCustom
		}

		public enum EncodingModes
		{
			Auto,
			ASCII,
			C40,
			Text,
			Base256
		}

		/// <summary>Square and rectangular choices, then the fixed sizes, rows x columns.</summary>
		public enum PreferredFormats
		{
			Auto,
			C40,
			Square,
			Rectangular,
			AutoRect,
			SquareRect,
			Shape10x10,
			Shape12x12,
			Shape14x14,
			Shape16x16,
			Shape18x18,
			Shape20x20,
			Shape22x22,
			Shape24x24,
			Shape26x26,
			Shape32x32,
			Shape36x36,
			Shape40x40,
			Shape44x44,
			Shape48x48,
			Shape52x52,
			Shape64x64,
			Shape72x72,
			Shape80x80,
			Shape88x88,
			Shape96x96,
			Shape104x104,
			Shape120x120,
			Shape132x132,
			Shape144x144,
			Shape8x18,
			Shape8x32,
			Shape12x26,
			Shape12x36,
			Shape16x36,
			Shape16x48,
			Rect8x18,
			Rect8x32,
			Rect12x26,
			Rect12x36,
			Rect16x36,
			Rect16x48
		}

		/// <summary>Screen resolution, and the printer resolution used when no printer answers.</summary>
		public const int ScreenDpi = 96;
		public const int DefaultPrinterDpi = 300;

		public string DataToEncode { get; set; } = "";
		/// <summary>Cell size in centimetres, as text with a decimal point.</summary>
		public string XDimensionCM { get; set; } = "0.06";
		public Resolutions Resolution { get; set; } = Resolutions.ResolutionPrinterDPI;
		public int ResolutionCustomDPI { get; set; } = DefaultPrinterDpi;
		public EncodingModes EncodingMode { get; set; } = EncodingModes.Auto;
		public PreferredFormats PreferredFormat { get; set; } = PreferredFormats.Auto;

		private int printerDpi = DefaultPrinterDpi;

		public DataMatrixBarcode()
		{
		}

		/// <summary>
		/// Reads the resolution of the default printer again. With no printer installed the
		/// resolution stays at DefaultPrinterDpi.
		/// </summary>
		public void RefreshPrinterDPI()
		{
			try
			{
				System.Drawing.Printing.PrinterSettings ps = new System.Drawing.Printing.PrinterSettings();
				if (ps.IsValid && ps.DefaultPageSettings.PrinterResolution.X > 0)
					printerDpi = ps.DefaultPageSettings.PrinterResolution.X;
			}
			catch
			{
			}
		}

		/// <summary>The symbol for DataToEncode with the current settings.</summary>
		public Bitmap BMPPicture
		{
			get
			{
				int dpi;
				switch (Resolution)
				{
					case Resolutions.ResolutionCustom: dpi = ResolutionCustomDPI; break;
					case Resolutions.ResolutionPrinterDPI: dpi = printerDpi; break;
					default: dpi = ScreenDpi; break;
				}
				if (dpi <= 0)
					dpi = ScreenDpi;

				double cm = double.Parse(XDimensionCM, CultureInfo.InvariantCulture);
				int cell = Math.Max(1, (int)Math.Round(cm / 2.54 * dpi));

				BitMatrix m = Encode();
				Bitmap bmp = new Bitmap(m.Width * cell, m.Height * cell);
				bmp.SetResolution(dpi, dpi);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.White);
					for (int y = 0; y < m.Height; y++)
						for (int x = 0; x < m.Width; x++)
							if (m[x, y])
								g.FillRectangle(Brushes.Black, x * cell, y * cell, cell, cell);
				}
				return bmp;
			}
		}

		/// <summary>One matrix cell per BitMatrix bit, from ZXing.</summary>
		private BitMatrix Encode()
		{
			DatamatrixEncodingOptions o = new DatamatrixEncodingOptions();
			o.Margin = 0;
			o.SymbolShape = SymbolShapeHint.FORCE_NONE;
			switch (EncodingMode)
			{
				case EncodingModes.ASCII: o.DefaultEncodation = Encodation.ASCII; break;
				case EncodingModes.C40: o.DefaultEncodation = Encodation.C40; break;
				case EncodingModes.Text: o.DefaultEncodation = Encodation.TEXT; break;
				case EncodingModes.Base256: o.DefaultEncodation = Encodation.BASE256; break;
			}
			switch (PreferredFormat)
			{
				case PreferredFormats.Auto:
					break;
				case PreferredFormats.C40:
					o.DefaultEncodation = Encodation.C40;
					break;
				case PreferredFormats.Square:
				case PreferredFormats.SquareRect:
					o.SymbolShape = SymbolShapeHint.FORCE_SQUARE;
					break;
				case PreferredFormats.Rectangular:
				case PreferredFormats.AutoRect:
					o.SymbolShape = SymbolShapeHint.FORCE_RECTANGLE;
					break;
				default:
					{
						// ShapeRxC / RectRxC: R rows by C columns.
						string name = PreferredFormat.ToString();
						string[] rc = name.Substring(name.StartsWith("Shape") ? 5 : 4).Split('x');
						int rows = int.Parse(rc[0]);
						int cols = int.Parse(rc[1]);
						o.SymbolShape = rows == cols ? SymbolShapeHint.FORCE_SQUARE : SymbolShapeHint.FORCE_RECTANGLE;
						o.MinSize = new Dimension(cols, rows);
						o.MaxSize = new Dimension(cols, rows);
						break;
					}
			}
			return new DataMatrixWriter().encode(DataToEncode ?? "", BarcodeFormat.DATA_MATRIX, 0, 0, o.Hints);
		}
	}
}
