// Stand-in for Neodynamic Barcode Professional for Windows Forms
// (Neodynamic.WinControls.BarcodeProfessional.BarcodeProfessional), with only the members the
// project calls. The symbol itself is encoded by ZXing.Net; the bar ratio, bearer bars, the added
// check digit and the human-readable text are drawn here from the property values.
// Sizes are in inches (BarWidth, BarHeight, BearerBarWidth, DataMatrixModuleSize) and turned
// into pixels with the dpi the image is asked for.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;

namespace Neodynamic.WinControls.BarcodeProfessional
{
	public class BarcodeProfessional : Control
	{
		/// <summary>Licence owner and key: kept, never checked.</summary>
		public static string LicenseOwner = "";
		public static string LicenseKey = "";

		/// <summary>Resolution of GetBarcodeImage() without a dpi: the screen.</summary>
		public const float ScreenDpi = 96f;

		private const string CODE39_CHARS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
		private const string CODABAR_CHARS = "0123456789-$:/.+ABCD";

		public Symbology Symbology { get; set; } = Symbology.Code128;
		public string Code { get; set; } = "";
		public int BarRatio { get; set; } = 3;
		public float BarHeight { get; set; } = 1f;
		public float BarWidth { get; set; } = 0.01f;
		public float BearerBarWidth { get; set; } = 0.05f;
		public BearerBarStyle BearerBarStyle { get; set; } = BearerBarStyle.None;
		public bool DisplayCode { get; set; } = true;
		public bool AddChecksum { get; set; } = false;
		public CodabarStartStopChar CodabarStartChar { get; set; } = CodabarStartStopChar.A;
		public CodabarStartStopChar CodabarStopChar { get; set; } = CodabarStartStopChar.A;
		public bool Pdf417Truncated { get; set; } = false;
		public int Pdf417Columns { get; set; } = 0;
		public int Pdf417Rows { get; set; } = 0;
		public Pdf417CompactionType Pdf417CompactionType { get; set; } = Pdf417CompactionType.Auto;
		public Pdf417ErrorCorrection Pdf417ErrorCorrectionLevel { get; set; } = Pdf417ErrorCorrection.Level2;
		public float DataMatrixModuleSize { get; set; } = 0.02f;
		public DataMatrixEncoding DataMatrixEncoding { get; set; } = DataMatrixEncoding.Auto;
		public DataMatrixFormat DataMatrixFormat { get; set; } = DataMatrixFormat.Auto;

		public BarcodeProfessional()
		{
		}

		public Image GetBarcodeImage()
		{
			return GetBarcodeImage(ScreenDpi);
		}

		/// <summary>
		/// Draws the barcode at dpi dots per inch. Returns null when Code cannot be encoded in the
		/// symbology (empty, letters in a numeric code, too long for a fixed size).
		/// </summary>
		public Image GetBarcodeImage(float dpi)
		{
			if (dpi <= 0)
				dpi = ScreenDpi;
			try
			{
				switch (Symbology)
				{
					case Symbology.PDF417:
						return DrawPdf417(dpi);
					case Symbology.DataMatrix:
						return DrawDataMatrix(dpi);
					default:
						return DrawLinear(dpi);
				}
			}
			catch (ArgumentException)
			{
				return null;
			}
			catch (WriterException)
			{
				return null;
			}
		}

		private static int Px(float inches, float dpi)
		{
			return Math.Max(1, (int)Math.Round(inches * dpi));
		}

		// ---- linear symbologies -------------------------------------------------------------

		/// <summary>
		/// The text handed to ZXing and the text shown under the bars, with the check character
		/// added when AddChecksum is set (Code 128 always carries its own).
		/// </summary>
		private void LinearContents(out BarcodeFormat format, out string contents, out string human)
		{
			string code = Code ?? "";
			switch (Symbology)
			{
				case Symbology.Code39:
					format = BarcodeFormat.CODE_39;
					contents = code;
					if (AddChecksum)
						contents += Code39Check(code);
					human = contents;
					break;
				case Symbology.Int2of5:
				case Symbology.Interleaved20f5:
					format = BarcodeFormat.ITF;
					contents = code;
					// The check digit makes the length even when the data is odd; an even count
					// of digits gets a leading zero first.
					if (AddChecksum && code.Length % 2 == 0)
						contents = "0" + contents;
					if (AddChecksum)
						contents += Mod10Check(contents);
					else if (contents.Length % 2 == 1)
						contents = "0" + contents;
					human = contents;
					break;
				case Symbology.Codabar:
					format = BarcodeFormat.CODABAR;
					string start = CodabarStartChar.ToString();
					string stop = CodabarStopChar.ToString();
					contents = code;
					if (AddChecksum)
						contents += CodabarCheck(start + code + stop);
					human = code;
					contents = start + contents + stop;
					break;
				default:
					format = BarcodeFormat.CODE_128;
					contents = code;
					human = code;
					break;
			}
			if (code.Length == 0)
				throw new ArgumentException("empty code");
		}

		/// <summary>Code 39 modulo 43 check character; only for codes in the basic character set.</summary>
		private static string Code39Check(string code)
		{
			int sum = 0;
			foreach (char c in code)
			{
				int v = CODE39_CHARS.IndexOf(c);
				if (v < 0)
					throw new ArgumentException("Code 39 check character needs the basic character set");
				sum += v;
			}
			return CODE39_CHARS[sum % 43].ToString();
		}

		/// <summary>Modulo 10 check digit, weights 3 and 1 from the right.</summary>
		private static string Mod10Check(string digits)
		{
			int sum = 0;
			int weight = 3;
			for (int i = digits.Length - 1; i >= 0; i--)
			{
				if (!char.IsDigit(digits[i]))
					throw new ArgumentException("Interleaved 2 of 5 takes digits only");
				sum += (digits[i] - '0') * weight;
				weight = 4 - weight;
			}
			return ((10 - sum % 10) % 10).ToString();
		}

		/// <summary>Codabar modulo 16 check character over start, data and stop.</summary>
		private static string CodabarCheck(string all)
		{
			int sum = 0;
			foreach (char c in all.ToUpperInvariant())
			{
				int v = CODABAR_CHARS.IndexOf(c);
				if (v < 0)
					throw new ArgumentException("not a Codabar character");
				sum += v;
			}
			return CODABAR_CHARS[(16 - sum % 16) % 16].ToString();
		}

		/// <summary>
		/// ZXing gives the symbol as modules; each run of bars or spaces is drawn again here, so
		/// a two-width code (Code 39, Interleaved 2 of 5, Codabar) gets BarRatio wide elements
		/// and Code 128 keeps its module multiples.
		/// </summary>
		private Image DrawLinear(float dpi)
		{
			BarcodeFormat format;
			string contents, human;
			LinearContents(out format, out contents, out human);

			BitMatrix m = new MultiFormatWriter().encode(contents, format, 0, 0, new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, 0 } });
			List<int> runs = new List<int>();
			bool last = !m[0, 0];
			for (int x = 0; x < m.Width; x++)
			{
				if (m[x, 0] != last)
				{
					runs.Add(0);
					last = m[x, 0];
				}
				runs[runs.Count - 1]++;
			}
			// runs[0] is a bar; bars and spaces alternate.
			bool twoWidths = format != BarcodeFormat.CODE_128;
			int narrowModules = int.MaxValue;
			foreach (int r in runs)
				narrowModules = Math.Min(narrowModules, r);
			int narrow = Px(BarWidth, dpi);
			int ratio = BarRatio < 2 ? 2 : BarRatio;

			int[] widths = new int[runs.Count];
			int barsWidth = 0;
			for (int i = 0; i < runs.Count; i++)
			{
				if (twoWidths)
					widths[i] = runs[i] > narrowModules ? narrow * ratio : narrow;
				else
					widths[i] = runs[i] * narrow;
				barsWidth += widths[i];
			}

			int quiet = 10 * narrow;
			int barHeight = Px(BarHeight, dpi);
			int bearer = BearerBarStyle == BearerBarStyle.None ? 0 : Px(BearerBarWidth, dpi);
			Font font = null;
			int textHeight = 0;
			if (DisplayCode)
			{
				font = new Font(FontFamily.GenericSansSerif, 8f * dpi / 72f, GraphicsUnit.Pixel);
				textHeight = (int)Math.Ceiling(font.GetHeight()) + 1;
			}

			int width = barsWidth + 2 * quiet;
			int height = barHeight + 2 * bearer + textHeight;
			if (BearerBarStyle == BearerBarStyle.Frame)
				width += 2 * bearer;
			int left = quiet + (BearerBarStyle == BearerBarStyle.Frame ? bearer : 0);

			Bitmap bmp = new Bitmap(width, height);
			bmp.SetResolution(dpi, dpi);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				int x = left;
				for (int i = 0; i < widths.Length; i++)
				{
					if (i % 2 == 0)
						g.FillRectangle(Brushes.Black, x, bearer, widths[i], barHeight);
					x += widths[i];
				}
				switch (BearerBarStyle)
				{
					case BearerBarStyle.HorizontalRules:
						g.FillRectangle(Brushes.Black, 0, 0, width, bearer);
						g.FillRectangle(Brushes.Black, 0, bearer + barHeight, width, bearer);
						break;
					case BearerBarStyle.Frame:
						g.FillRectangle(Brushes.Black, 0, 0, width, bearer);
						g.FillRectangle(Brushes.Black, 0, bearer + barHeight, width, bearer);
						g.FillRectangle(Brushes.Black, 0, 0, bearer, barHeight + 2 * bearer);
						g.FillRectangle(Brushes.Black, width - bearer, 0, bearer, barHeight + 2 * bearer);
						break;
				}
				if (font != null)
				{
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Center;
					g.DrawString(human, font, Brushes.Black, new RectangleF(0, barHeight + 2 * bearer, width, textHeight), sf);
					font.Dispose();
				}
			}
			return bmp;
		}

		// ---- two-dimensional symbologies ----------------------------------------------------

		/// <summary>
		/// PDF417 with one matrix row per symbol row; a module is BarWidth wide and a row
		/// BarRatio modules high. Two modules of quiet zone all round.
		/// </summary>
		private Image DrawPdf417(float dpi)
		{
			if (string.IsNullOrEmpty(Code))
				throw new ArgumentException("empty code");
			ZXing.PDF417.PDF417EncodingOptions o = new ZXing.PDF417.PDF417EncodingOptions();
			o.Margin = 0;
			o.AspectRatio = ZXing.PDF417.Internal.PDF417AspectRatio.A1;
			o.Compact = Pdf417Truncated;
			o.ErrorCorrection = (ZXing.PDF417.Internal.PDF417ErrorCorrectionLevel)(int)Pdf417ErrorCorrectionLevel;
			switch (Pdf417CompactionType)
			{
				case Pdf417CompactionType.Text: o.Compaction = ZXing.PDF417.Internal.Compaction.TEXT; break;
				case Pdf417CompactionType.Binary: o.Compaction = ZXing.PDF417.Internal.Compaction.BYTE; break;
				case Pdf417CompactionType.Numeric: o.Compaction = ZXing.PDF417.Internal.Compaction.NUMERIC; break;
				default: o.Compaction = ZXing.PDF417.Internal.Compaction.AUTO; break;
			}
			int minCols = Pdf417Columns > 0 ? Pdf417Columns : 1;
			int maxCols = Pdf417Columns > 0 ? Pdf417Columns : 30;
			int minRows = Pdf417Rows > 0 ? Pdf417Rows : 3;
			int maxRows = Pdf417Rows > 0 ? Pdf417Rows : 90;
			o.Dimensions = new ZXing.PDF417.Internal.Dimensions(minCols, maxCols, minRows, maxRows);

			BitMatrix m = new ZXing.PDF417.PDF417Writer().encode(Code, BarcodeFormat.PDF_417, 0, 0, o.Hints);
			int module = Px(BarWidth, dpi);
			int ratio = BarRatio < 1 ? 3 : BarRatio;
			return DrawMatrix(m, module, module * ratio, 2 * module, dpi);
		}

		/// <summary>Data Matrix with DataMatrixModuleSize square cells and one cell of quiet zone.</summary>
		private Image DrawDataMatrix(float dpi)
		{
			if (string.IsNullOrEmpty(Code))
				throw new ArgumentException("empty code");
			ZXing.Datamatrix.DatamatrixEncodingOptions o = new ZXing.Datamatrix.DatamatrixEncodingOptions();
			o.Margin = 0;
			o.SymbolShape = ZXing.Datamatrix.Encoder.SymbolShapeHint.FORCE_NONE;
			switch (DataMatrixEncoding)
			{
				case DataMatrixEncoding.ASCII: o.DefaultEncodation = ZXing.Datamatrix.Encoder.Encodation.ASCII; break;
				case DataMatrixEncoding.C40: o.DefaultEncodation = ZXing.Datamatrix.Encoder.Encodation.C40; break;
				case DataMatrixEncoding.Text: o.DefaultEncodation = ZXing.Datamatrix.Encoder.Encodation.TEXT; break;
				case DataMatrixEncoding.X12: o.DefaultEncodation = ZXing.Datamatrix.Encoder.Encodation.X12; break;
				case DataMatrixEncoding.EDIFACT: o.DefaultEncodation = ZXing.Datamatrix.Encoder.Encodation.EDIFACT; break;
				case DataMatrixEncoding.Base256: o.DefaultEncodation = ZXing.Datamatrix.Encoder.Encodation.BASE256; break;
			}
			if (DataMatrixFormat != DataMatrixFormat.Auto)
			{
				// Format_RxC: R rows by C columns.
				string[] rc = DataMatrixFormat.ToString().Substring("Format_".Length).Split('x');
				int rows = int.Parse(rc[0]);
				int cols = int.Parse(rc[1]);
				o.SymbolShape = rows == cols ? ZXing.Datamatrix.Encoder.SymbolShapeHint.FORCE_SQUARE : ZXing.Datamatrix.Encoder.SymbolShapeHint.FORCE_RECTANGLE;
				o.MinSize = new Dimension(cols, rows);
				o.MaxSize = new Dimension(cols, rows);
			}

			BitMatrix m = new ZXing.Datamatrix.DataMatrixWriter().encode(Code, BarcodeFormat.DATA_MATRIX, 0, 0, o.Hints);
			int module = Px(DataMatrixModuleSize, dpi);
			return DrawMatrix(m, module, module, module, dpi);
		}

		/// <summary>Draws each set cell of m as a cellWidth x cellHeight black block inside a white quiet zone.</summary>
		internal static Bitmap DrawMatrix(BitMatrix m, int cellWidth, int cellHeight, int quiet, float dpi)
		{
			Bitmap bmp = new Bitmap(m.Width * cellWidth + 2 * quiet, m.Height * cellHeight + 2 * quiet);
			bmp.SetResolution(dpi, dpi);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				for (int y = 0; y < m.Height; y++)
					for (int x = 0; x < m.Width; x++)
						if (m[x, y])
							g.FillRectangle(Brushes.Black, quiet + x * cellWidth, quiet + y * cellHeight, cellWidth, cellHeight);
			}
			return bmp;
		}
	}
}
