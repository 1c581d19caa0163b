using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Common;
using melroTia;
using ObjectCollections;
using Xunit;

// The screens below work on the program's shared static state (item, template and function lists,
// the current station, the database connection), as do other parts' tests: run the tests one at a
// time so no two of them change that state together.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// melroTia's operator screens as the program joins them: the label screen filling the Session
	/// queue and the parser inputs of the verify screen.
	/// </summary>
	[Collection("ObjectCollections static lists")]
	public class MelroTiaTests
	{
		// The program's images (data/Images), needed by Moniter's status icons before its first use.
		public MelroTiaTests()
		{
			myConstants.folderImages = Path.Combine(Root, "data", "Images") + "/";
		}

		static string Root
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "LabWriter.slnx"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
				return dir;
			}
		}

		static string TempDir(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), name + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(dir);
			return dir;
		}

		// The developer start-up (syriRix): the starter configuration of data/Config is loaded, the
		// station and its sub-account are chosen and the operator is logged on to the function.
		static void StartUp(string function)
		{
			string cfg = TempDir("mtConfig");
			foreach (string f in Directory.GetFiles(Path.Combine(Root, "data", "Config")))
				File.Copy(f, cfg + Path.GetFileName(f));
			myConstants.folderConfig = cfg;
			myConstants.folderQueues = TempDir("mtQueues");

			myObjectBase.LoadLocalInfo();
			Moniter.LoadAll();
			Account.LoadAll();
			Moniter.thisMoniter = (Moniter)Moniter.list.FromID(myObjectBase.moniterID);
			Account.thisSubAccount = (SubAccount)Account.thisAccount.subAccounts.FromID(Moniter.thisMoniter.subAccountID);
			GeneralProperties.LoadAll();
			Item.LoadAll();
			Parser.LoadAll();
			Template.LoadAll();
			FunctionBase.LoadAll();
			Moniter.thisMoniter.loggedInUsername = "operator";
			FunctionBase.currentFunction = (FunctionBase)FunctionBase.list.FromName(function);
		}

		// The operator fills the label form and presses Add; the label screen puts one row per
		// label in the device's Session queue, carrying the record's Template and TimeStamp.
		[Fact]
		public void AddOnTheLabelScreenPutsARowInTheSessionQueue()
		{
			StartUp("Labels");
			Manage.InitToolBar(new ToolStrip());
			Form form = new Form();
			ControlMultiLabel screen = (ControlMultiLabel)Manage.GetFunctionScreen(Manage.CONTROL_MULTILABEL);
			form.Controls.Add(screen);
			try
			{
				screen.Init();
				ControlUserLabel label = screen.GetCurrentUserControl();
				Assert.NotNull(label);
				// The operator picks the hopper and outlet (nothing is chosen before a first save) and
				// types the case number.
				((ComboBox)label.GetControl("Hopper")).SelectedIndex = 0;
				((ComboBox)label.GetControl("Outlet")).SelectedIndex = 0;
				label.GetControl("CaseNo").Text = "H12-3456";
				Item.SetValue("CaseNo", "H12-3456");

				DateTime before = DateTime.Now.AddSeconds(-1);
				label.doAdd();

				// The grid shows the record's TimeStamp ticks as a date and time.
				itemVal row = ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_SESSION);
				Assert.NotNull(row);
				Assert.Equal("Case label", row.GetVal("Template"));
				Assert.InRange(DateTime.Parse(row.GetVal("TimeStamp")), before, DateTime.Now);
				Assert.Equal("H12-3456", row.GetVal("CaseNo").TrimEnd());
				Assert.Equal("Hopper1", row.GetVal("Hopper"));
			}
			finally
			{
				screen.CloseControl();
				form.Dispose();
			}
		}

		// A scanned code parsed by the function's parser is shown in the verify screen's
		// parser inputs, one read-only box per item holding the parsed value.
		[Fact]
		public void ParserClientShowsTheParsedItems()
		{
			Item.list.Clear();
			foreach (string name in new string[] { "Case", "Block" })
			{
				Item item = new Item();
				item.Name = name;
				item.id = 20 + Item.list.Count;
				Item.list.Add(item);
			}
			XmlDocument xd = new XmlDocument();
			xd.LoadXml("<parser><name>Case scan</name><id>0</id><processor><value></value><type>Code</type>" +
				"<processor><fieldIndex>0</fieldIndex><delimiter>,</delimiter><type>Delimited</type><processor><item>20</item><type>SetItem</type></processor></processor>" +
				"<processor><fieldIndex>1</fieldIndex><delimiter>,</delimiter><type>Delimited</type><processor><item>21</item><type>SetItem</type></processor></processor>" +
				"</processor></parser>");
			Parser parser = new Parser();
			parser.FromXML(xd.DocumentElement);
			Parser.list.Clear();
			Parser.list.Add(parser);
			Assert.True(parser.Parse("H12,A1"));

			Function function = new Function();
			function.defaultParser = "Case scan";
			Panel pnl = new Panel();
			myParserClient client = new myParserClient(pnl, function);

			TextBox box = (TextBox)client.GetControl("Block");
			Assert.Equal("A1", box.Text);
			Assert.True(box.ReadOnly);
			Assert.Equal("H12", client.GetControl("Case").Text);
		}
	}
}
