using System;
using System.Data;
using System.IO;
using System.Xml;
using Common;
using ObjectCollections;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Configuration kept by ObjectCollections: a user's grid view filter turned into the queue
	/// grid's row filter and sort, and templates and items saved to the config folder and loaded
	/// back.
	/// </summary>
	[Collection("ObjectCollections static lists")]
	public class ObjectCollectionsConfigTests
	{
		// The program's images (data/Images), needed by Moniter's status icons, which saving reaches.
		public ObjectCollectionsConfigTests()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "LabWriter.slnx"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			myConstants.folderImages = Path.Combine(dir, "data", "Images") + "/";
		}

		static XmlNode Node(string xml)
		{
			XmlDocument xd = new XmlDocument();
			xd.LoadXml(xml);
			return xd.DocumentElement;
		}

		static string F(string name, string type, bool on, string settings)
		{
			return "<filter><name>" + name + "</name><id>0</id><filterType>" + type + "</filterType><on>" + on + "</on>" + settings + "</filter>";
		}

		// The queue grids (queues.SetFilter) take a user's saved view for the device and set its
		// filter clause as the DataView RowFilter and its order clause as the Sort.
		[Fact]
		public void SavedViewFilterSelectsAndSortsTheQueueRows()
		{
			GridView view = new GridView();
			view.FromXML(Node("<GridView><name>PrintMate</name><id>0</id>" +
				F("a", "EqualTo", true, "<item>Template</item><compareVal>O'Neil</compareVal>") +
				F("b", "NotEqualTo", true, "<item>Hopper</item><compareVal>H2</compareVal>") +
				F("c", "EqualTo", false, "<item>Hopper</item><compareVal>H1</compareVal>") +
				F("d", "EqualTo", true, "<item>Outlet</item><compareVal></compareVal>") +
				F("e", "OrderBy", true, "<orderItems>Quantity DESC</orderItems>") +
				"</GridView>"));

			string filter = view.filter.GetSQL(Filter.SQL_FILTER_ONLY);
			string order = view.filter.GetSQL(Filter.SQL_ORDER_ONLY);
			Assert.Equal("(Template = 'O''Neil') AND (Hopper <> 'H2')", filter);
			Assert.Equal("Quantity DESC", order);

			DataTable dt = new DataTable();
			dt.Columns.Add("Template");
			dt.Columns.Add("Hopper");
			dt.Columns.Add("Quantity", typeof(int));
			dt.Rows.Add("O'Neil", "H1", 1);
			dt.Rows.Add("O'Neil", "H2", 5);
			dt.Rows.Add("Other", "H1", 7);
			dt.Rows.Add("O'Neil", "H3", 3);
			DataView dv = new DataView(dt);
			dv.RowFilter = filter;
			dv.Sort = order;
			Assert.Equal(2, dv.Count);
			Assert.Equal("H3", dv[0]["Hopper"]);
			Assert.Equal("H1", dv[1]["Hopper"]);
		}

		// Items and templates are saved to the config folder by SaveAll and read back by LoadAll
		// as the program does at start-up; a template keeps item references by id in the file
		// and by name in memory. With no parsers file yet, LoadAll makes the None and Use Rules
		// parsers.
		[Fact]
		public void TemplateAndItemsSurviveSaveAndLoad()
		{
			string oldConfig = myConstants.folderConfig;
			string dir = Path.Combine(Path.GetTempPath(), "ocConfig" + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(dir);
			myConstants.folderConfig = dir;
			try
			{
				Item.list.Clear();
				Item lot = new Item();
				Item.list.Add(lot);
				lot.id = 7;
				lot.Name = "Lot";
				lot.DataType = Item.ITEM_DATA_TYPE_STRING;
				lot.ControlType = Item.ITEM_CONTROL_TYPE_DROPDOWN;
				lot.Data = new string[] { "L1", "L2" };
				lot.DefaultVal = "L2";
				lot.Length = 6;
				Item.SaveAll();

				Template.list.Clear();
				Template t = Template.CreateTemplate("WindowsPrinter");
				t.DeviceType = "WindowsPrinter";
				t.width_mm = 60.0f;
				t.height_mm = 29.0f;
				Template.list.Add(t);
				t.id = Template.list.GetNextID();
				t.Name = "Block label";
				t.TalveRioID = "{Lot}";
				lblField fld = new lblField();
				fld.id = t.fields.GetNextID();
				fld.Name = "Lot";
				fld.itemID = Item.list.GetID(fld.Name);
				fld.Text = "Lot";
				fld.Size.Width = 20;
				fld.Size.Height = 4;
				t.fields.Add(fld);
				Template.SaveAll();

				Assert.Contains("<talverioid>{7}</talverioid>", File.ReadAllText(dir + "templates.xml"));

				Item.list.Clear();
				Template.list.Clear();
				Item.LoadAll();
				Template.LoadAll();

				Item lot2 = (Item)Item.list.FromName("Lot");
				Assert.Equal(7, lot2.id);
				Assert.Equal(Item.ITEM_CONTROL_TYPE_DROPDOWN, lot2.ControlType);
				Assert.Equal(new string[] { "L1", "L2" }, lot2.Data);
				Assert.Equal("L2", lot2.value);
				Assert.Equal(6, lot2.Length);

				Template t2 = (Template)Template.list.FromName("Block label");
				Assert.IsType<lblTemplate>(t2);
				Assert.Equal("{Lot}", t2.TalveRioID);
				Assert.Equal(60.0f, t2.width_mm, 1);
				lblField fld2 = (lblField)t2.fields[0];
				Assert.Equal("Lot", fld2.Name);
				Assert.Equal(7, fld2.itemID);
				Assert.Equal(20.0f, fld2.Size.Width, 1);
				Assert.Equal(4.0f, fld2.Size.Height, 1);

				Parser.LoadAll();
				Assert.True(Parser.list.NameExists(Parser.PARSER_NONE) && Parser.list.NameExists(Parser.PARSER_RULES));
			}
			finally
			{
				myConstants.folderConfig = oldConfig;
				Item.list.Clear();
				Template.list.Clear();
				Parser.list.Clear();
				Directory.Delete(dir, true);
			}
		}
	}
}
