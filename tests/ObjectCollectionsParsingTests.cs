using System;
using System.Drawing;
using System.Xml;
using Common;
using ObjectCollections;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Scanned codes turned into item values by the parsers, the microwriter output and layout of a
	/// record, a label range's count, and barcode fields drawn for a label.
	/// </summary>
	public class ObjectCollectionsParsingTests
	{
		static XmlNode Node(string xml)
		{
			XmlDocument xd = new XmlDocument();
			xd.LoadXml(xml);
			return xd.DocumentElement;
		}

		static string P(string type, string settings, string children)
		{
			return "<processor>" + settings + "<type>" + type + "</type>" + children + "</processor>";
		}

		static string SetItem(int itemID)
		{
			return P("SetItem", "<item>" + itemID + "</item>", "");
		}

		static Parser LoadParser(string name, string processors)
		{
			Parser p = new Parser();
			p.FromXML(Node("<parser><name>" + name + "</name><id>0</id>" + P("Code", "<value></value>", processors) + "</parser>"));
			return p;
		}

		static void SetItems(params string[] names)
		{
			Item.list.Clear();
			for (int i = 0; i < names.Length; i++)
			{
				Item item = new Item();
				item.Name = names[i];
				item.id = 20 + i;
				Item.list.Add(item);
			}
		}

		// A scan is split into item values by the branches under the code processor: each branch
		// starts from the whole code and ends in a SetItem, saved by the item's id.
		[Fact]
		public void ParserSplitsAScanIntoItemValuesThroughEachTextProcessor()
		{
			SetItems("Case", "Block", "Stain", "Lab", "Slide");
			Parser p = LoadParser("Case scan",
				P("Delimited", "<fieldIndex>0</fieldIndex><delimiter>,</delimiter>", SetItem(20)) +
				P("Delimited", "<fieldIndex>1</fieldIndex><delimiter>,</delimiter>",
					P("Replace", "<find>-</find><replaceWith>/</replaceWith>", SetItem(21))) +
				P("Position", "<startPosition>0</startPosition><endPosition>2</endPosition>",
					P("AddText", "<text>-HE</text><addAt>End</addAt>", SetItem(22))) +
				P("Delimited", "<fieldIndex>2</fieldIndex><delimiter>,</delimiter>",
					P("AddText", "<text>LAB</text><addAt>Start</addAt>", SetItem(23))) +
				P("Delimited", "<fieldIndex>3</fieldIndex><delimiter>,</delimiter>",
					P("AutoPrefix", "<prefix>S</prefix>", SetItem(24))));

			// The saved form is read back to the same tree.
			XmlDocument xd = new XmlDocument();
			XmlNode root = xd.CreateElement("parsers");
			xd.AppendChild(root);
			p.ToXML(ref xd, ref root);
			p = new Parser();
			p.FromXML(root.FirstChild);

			itemVal iv = new itemVal();
			Assert.True(p.Parse("H12,A-1,7,S5"));
			p.GetAllItems(ref iv);
			Assert.Equal("Case=H12~Block=A/1~Stain=H1-HE~Lab=LAB7~Slide=S5", iv.toString());

			// The prefix is added only where the scan lacks it.
			iv.Clear();
			p.Parse("H12,A-1,7,5");
			p.GetAllItems(ref iv);
			Assert.Equal("S5", iv.GetVal("Slide"));
		}

		// A Combine value names items in braces; the SetItem under it is filled in from the items
		// the other branches found.
		[Fact]
		public void CombinedItemIsBuiltFromTheOtherItemsOfTheScan()
		{
			SetItems("Case", "Block", "Label");
			Parser p = LoadParser("Combined",
				P("Position", "<startPosition>0</startPosition><endPosition>3</endPosition>", SetItem(20)) +
				P("Position", "<startPosition>3</startPosition><endPosition>5</endPosition>", SetItem(21)) +
				P("Combine", "<value>{20}/{21}</value>", SetItem(22)));

			itemVal iv = new itemVal();
			p.Parse("H12B3");
			p.GetAllItems(ref iv);
			Assert.Equal("H12/B3", iv.GetVal("Label"));
		}

		// Parser.Find picks the parser whose Test ends in a TestResult of "True" for the code.
		[Fact]
		public void FindChoosesTheParserWhoseTestMatchesTheCode()
		{
			SetItems();
			string lengthTest = "<ifTrue>value=True</ifTrue><ifFalse>value=False</ifFalse><testType>EqualTo</testType><valueType>Length</valueType><value>{0}</value>";
			string textTest = "<ifTrue>value=True</ifTrue><ifFalse>value=False</ifFalse><testType>GreaterThan</testType><valueType>Text</valueType><value>M</value>";
			Parser.list.Clear();
			Parser.list.Add(LoadParser("Five", P("Test", string.Format(lengthTest, 5), P("TestResult", "<resultType>UseParser</resultType>", ""))));
			Parser.list.Add(LoadParser("Late", P("Test", textTest, P("TestResult", "<resultType>UseParser</resultType>", ""))));
			try
			{
				Assert.Equal("Five", Parser.Find("ABCDE").Name);
				Assert.Equal("Late", Parser.Find("XYZ").Name);
				Assert.Null(Parser.Find("ABC"));
			}
			finally
			{
				Parser.list.Clear();
			}
		}

		// A cassette microwriter gets "$", the fields by field order with their line and font
		// commands, the hopper, "^" and the barcode data, then a carriage return.
		[Fact]
		public void MicrowriterOutputOrdersFieldsAndAddsHopperAndBarcode()
		{
			DeviceCassetteMicrowriter dev = new DeviceCassetteMicrowriter();
			dev.Type = Device.DEVICE_TYPE_CASSETTE_MICROWRITER;
			for (int i = 0; i < 2; i++)
			{
				Hopper h = new Hopper();
				h.id = i;
				h.Name = "H" + (i + 1);
				dev.Hoppers.Add(h);
			}

			mwTemplate t = new mwTemplate();
			t.Name = "Cassette";
			t.fields.Add(MwField("Case", 1, mwField.POSITION_START_NEW_LINE, mwField.FONT3));
			t.fields.Add(MwField("Block", 0, mwField.POSITION_KEEP_WITH_LAST, mwField.FONT1));
			mwField code = MwField("Code", 2, mwField.POSITION_KEEP_WITH_LAST, mwField.FONT1);
			code.Barcode.Type = Barcode.BARCODE_DATAMATRIX;
			code.Barcode.Data = "{Code}";
			t.fields.Add(code);

			itemVal record = new itemVal();
			record.Add("Case", "ABC");
			record.Add("Block", "12");
			record.Add("Code", "XYZ");
			record.Add("Hopper", "H2");

			Template saved = Template.currentTemplate;
			Template.currentTemplate = t;
			try
			{
				Assert.Equal("$#412#N#2ABC#M#H2^XYZ\r", dev.GetMWOutput(record));
			}
			finally
			{
				Template.currentTemplate = saved;
			}
		}

		// Microwriter fields flow beside and under each other. A field with nothing to the left of
		// its probe point, or with no room beside the one before, goes under the lowest placed
		// field at the left edge.
		[Fact]
		public void MicrowriterLayoutPutsAFieldWithNoRoomUnderThePlacedFields()
		{
			mwTemplate t = new mwTemplate();
			int[] heights = { 10, 9, 5, 5, 6 };
			string[] positions = { mwField.POSITION_START_NEW_LINE, mwField.POSITION_KEEP_WITH_LAST,
				mwField.POSITION_START_NEW_LINE, mwField.POSITION_START_NEW_LINE, mwField.POSITION_KEEP_WITH_LAST };
			for (int i = 0; i < heights.Length; i++)
			{
				mwField f = MwField("F" + i, i, positions[i], mwField.FONT1);
				f.Barcode.Type = Barcode.BARCODE_DATAMATRIX;
				f.Barcode.Data = "{F" + i + "}";
				f.Width = 20;
				f.Height = heights[i];
				t.fields.Add(f);
			}

			System.Threading.Thread layout = new System.Threading.Thread(() => t.CalcPositions(200));
			layout.IsBackground = true;
			layout.Start();
			Assert.True(layout.Join(5000), "the layout never ends");
			Assert.Equal(new PointF(20, 9), new PointF(t.fields[2].Left, t.fields[2].Top));
			Assert.Equal(new PointF(0, 14), new PointF(t.fields[3].Left, t.fields[3].Top));
			Assert.Equal(new PointF(0, 19), new PointF(t.fields[4].Left, t.fields[4].Top));
		}

		// A label range counts its labels from From to To; with From cleared the count fails
		// instead of stepping for ever.
		[Fact]
		public void RangeCountFailsWhenFromIsEmpty()
		{
			AutoInc range = new AutoInc();
			range.txtFrom = new System.Windows.Forms.TextBox { Text = "" };
			range.txtTo = new System.Windows.Forms.TextBox { Text = "5" };
			int count = 0;
			System.Threading.Thread counting = new System.Threading.Thread(() => count = range.Count());
			counting.IsBackground = true;
			counting.Start();
			Assert.True(counting.Join(5000), "the count never ends");
			Assert.Equal(-1, count);
		}

		static mwField MwField(string name, int order, string position, string font)
		{
			mwField f = new mwField();
			f.Name = name;
			f.fieldOrder = order;
			f.Position = position;
			f.FontSize = font;
			f.CharLength = 0;
			return f;
		}

		// A barcode field of a label puts the item's value into its code and draws it; the drawn
		// Code128 and DataMatrix images read back as that value.
		[Fact]
		public void BarcodeFieldsDrawTheItemValueAsCode128AndDataMatrix()
		{
			SetItems("Case");
			Template t = Template.CreateTemplate("SlideMate");
			t.Name = "Slide label";
			lblField text = new lblField();
			text.Name = "Case";
			text.CharLength = 0;
			t.fields.Add(text);
			lblField c128 = BarcodeField("Code128");
			lblField dm = BarcodeField("DataMatrix");
			t.fields.Add(c128);
			t.fields.Add(dm);
			Template.list.Add(t);

			itemVal record = new itemVal();
			record.Add("Case", "H12-345");
			record.Add("Template", "Slide label");
			try
			{
				Bitmap b1 = c128.GetBitmap(record, Color.White, true, false, 300);
				Bitmap b2 = dm.GetBitmap(record, Color.White, true, false, 300);
				Assert.Equal("H12-345", Decode(b1, ZXing.BarcodeFormat.CODE_128));
				Assert.Equal("H12-345", Decode(b2, ZXing.BarcodeFormat.DATA_MATRIX));
			}
			finally
			{
				Template.list.Remove(t);
			}
		}

		static lblField BarcodeField(string type)
		{
			lblField f = new lblField();
			f.Name = type;
			f.Barcode.FromXML(Node("<barcode><type>" + type + "</type><properties/><data>{20}</data></barcode>"));
			return f;
		}

		static string Decode(Bitmap b, ZXing.BarcodeFormat format)
		{
			// A quiet zone is added round the drawn image, whose white border the field removes.
			Bitmap framed = new Bitmap(b.Width + 40, b.Height + 40);
			using (Graphics g = Graphics.FromImage(framed))
			{
				g.Clear(Color.White);
				g.DrawImageUnscaled(b, 20, 20);
			}
			ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
			reader.Options.PossibleFormats = new ZXing.BarcodeFormat[] { format };
			reader.Options.PureBarcode = false;
			reader.Options.TryHarder = true;
			ZXing.Result r = reader.Decode(framed);
			return r == null ? null : r.Text;
		}
	}
}
