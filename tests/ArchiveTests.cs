using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common;
using melroTia;
using newDB;
using ObjectCollections;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Archive screen as the operator's Archive function opens it, on the starter
	/// configuration plus an Archive function, a "Slide scan" parser, the object type Slide, the
	/// archive objects Site and Drawer, and a fresh Access (SQLite) database made as run.sh makes it.
	/// </summary>
	[Collection("ObjectCollections static lists")]
	public class ArchiveTests : IDisposable
	{
		Form form = new Form();
		ControlArchive screen;

		public ArchiveTests()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "LabWriter.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
			myConstants.folderImages = Path.Combine(root, "data", "Images") + "/";
			string dir = Path.Combine(Path.GetTempPath(), "archive" + Guid.NewGuid().ToString("N")) + "/";
			string cfg = myConstants.folderConfig = dir + "Config/";
			Directory.CreateDirectory(cfg);
			foreach (string f in Directory.GetFiles(Path.Combine(root, "data", "Config")))
				File.Copy(f, cfg + Path.GetFileName(f));
			myConstants.folderQueues = dir;
			string item = "<item><name>{0}</name><id>{1}</id><dataType>String</dataType><controlType>EditBox</controlType></item>";
			File.WriteAllText(cfg + "items.xml", File.ReadAllText(cfg + "items.xml").Replace("</items>",
				string.Format(item, "ID", 0) + string.Format(item, "ObjectType", 1) + string.Format(item, "User", 6) + "</items>"));
			File.WriteAllText(cfg + "parsers.xml", "<parsers><parser><name>Slide scan</name><id>0</id><processor><type>Code</type>" +
				"<processor><fieldIndex>0</fieldIndex><delimiter>,</delimiter><type>Delimited</type><processor><item>0</item><type>SetItem</type></processor></processor>" +
				"<processor><objectType>Slide</objectType><type>SelectObjectType</type><processor><item>1</item><type>SetItem</type></processor></processor></processor></parser></parsers>");
			File.WriteAllText(cfg + "objects.xml", "<objects><object><name>Slide</name><id>0</id><fieldFormat>{ID}</fieldFormat></object><object><name>Pot</name><id>1</id><fieldFormat /></object></objects>");
			string ao = "<archiveObject><name>{0}</name><id>{1}</id><containsObjects>{2}</containsObjects></archiveObject>";
			File.WriteAllText(cfg + "archiveObjects.xml", "<archiveObjects>" + string.Format(ao, "Site", 0, "False") + string.Format(ao, "Drawer", 1, "True") + "</archiveObjects>");
			File.WriteAllText(cfg + "functions.xml", File.ReadAllText(cfg + "functions.xml").Replace("</functions>",
				"<function><name>Store</name><id>2</id><type>Archive</type><defaultParser>0</defaultParser></function></functions>"));
			File.WriteAllText(cfg + "moniterInfo.xml", File.ReadAllText(cfg + "moniterInfo.xml").Replace("/usr/share/Brimerel/LabWriter/", dir));
			OperatorScreensTests.StartUp();

			// run.sh's C# shell script, on this configuration
			string sh = File.ReadAllText(Path.Combine(root, "run.sh"));
			int start = sh.IndexOf("<<'EOF'\n") + 8;
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			ProcessStartInfo shell = new ProcessStartInfo("csharp", string.Join(" ", new[] { "Common", "CommonDB", "newDB", "ObjectCollections" }.Select(a => "-r:" + Path.Combine(bin, a + ".dll"))))
				{ UseShellExecute = false, RedirectStandardInput = true };
			using (Process p = Process.Start(shell))
			{
				p.StandardInput.Write("Common.myConstants.folderConfig = \"" + cfg + "\";\n" + sh.Substring(start, sh.IndexOf("\nEOF\n", start) - start) + "\n");
				p.StandardInput.Close();
				p.WaitForExit();
				Assert.Equal(0, p.ExitCode);
			}
		}

		public void Dispose()
		{
			Manage.ReleaseFunctionScreen();
			form.Dispose();
		}

		static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static void WaitFor(Func<bool> done)
		{
			for (int i = 0; i < 100 && !done(); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
			Assert.True(done());
		}

		// doLogonToFunction, then the operator selects the node id in the archive tree.
		// The first drawing seeds the account, site and goods/transit nodes.
		TreeView Select(string nodeID)
		{
			if (screen == null)
			{
				FunctionBase.currentFunction = (FunctionBase)FunctionBase.list.FromName("Store");
				screen = (ControlArchive)Manage.GetFunctionScreen(Manage.CONTROL_ARCHIVE);
				form.Size = new System.Drawing.Size(900, 600);
				form.Controls.Add(screen);
				form.Show();
				screen.Init();
			}
			else screen.RedrawArchive();
			TreeView tvMain = Get<TreeView>(screen, "tvMain");
			Timer redraw = Get<Timer>(screen, "timer1");
			WaitFor(() => !redraw.Enabled && tvMain.Nodes.Find(nodeID, true).Length > 0);
			tvMain.SelectedNode = tvMain.Nodes.Find(nodeID, true)[0];
			return tvMain;
		}

		// The next dialog the screen opens is answered by clicking its button with this text.
		static void Answer(string button)
		{
			Timer t = new Timer();
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					foreach (Control c in f.Controls)
						if (c is Button && c.Text == button) { t.Stop(); ((Button)c).PerformClick(); return; }
			};
			t.Start();
		}

		// The drawer BOX1 on the site, as the structure editor saves it.
		static void AddDrawer()
		{
			itemVal r = new itemVal();
			r.Add(Func.id, "BOX1"); r.Add(Func.ItemType, "Drawer"); r.Add(Func.ArchiveParent, "Main"); r.Add(Func.AttachmentDesc, "-1");
			r.Add(Func.ArchiveData, "<otherData><name>BOX1</name><containsObjects>True</containsObjects></otherData>");
			Assert.True(new tableArchiveConfig().AddRecord(r, "BOX1"));
		}

		// A toolbar button of the screen (or of its editor o) as the operator presses it: only when enabled.
		static void Press(object o, string button)
		{
			ToolStripButton b = Get<ToolStripButton>(o, button);
			Assert.True(b.Enabled, button);
			b.PerformClick();
		}

		// Packages: the screen's Add on the site's Goods Out makes one and a scan puts a slide in it;
		// Send moves it to the site's Transit In, where Unpack files the slide in Goods In.
		[Fact]
		public void PackageIsMadeSentAndUnpackedWithTheArchiveToolbar()
		{
			itemVal r = new itemVal();
			r.Add(Func.id, "S7"); r.Add(Func.ItemType, "Slide"); r.Add(Func.AttachmentDesc, "-1");
			Assert.True(new tableData().AddRecord(r, "S7"));

			Select("Main_GoodsOut");
			Answer("OK");
			Press(screen, "tsbMainAdd");
			screen.NewCode("S7");
			Get<ControlArchiveAddPackage>(screen, "caap").tsbFinish.PerformClick();
			string package = ((itemVal)new tableArchive().GetObjects("S7", Func.id, 0)[0]).GetVal(Func.ArchiveParent.ToString());

			Select(package);
			Answer("Yes");
			Press(screen, "tsbMainSend");
			Assert.Equal("Main_TransitIn", Select(package).SelectedNode.Parent.Name);
			Answer("Yes");
			Press(screen, "tsbUnpack");
			ControlArchiveUnpackPackage caup = Get<ControlArchiveUnpackPackage>(screen, "caup");
			TreeView tv = Get<TreeView>(caup, "tvObjects");
			tv.SelectedNode = tv.Nodes[0].Nodes[0];
			Press(caup, "tsbUnpack");
			caup.tsbFinish.PerformClick();

			Assert.Equal("Main_GoodsIn", ((itemVal)new tableArchive().GetObjects("S7", Func.id, 0)[0]).GetVal(Func.ArchiveParent.ToString()));
			Assert.Empty(new tableArchiveConfig().GetObjects(package, Func.id, 0));
		}

		// A Drawer dragged from the archive objects onto the site, given an id in its dialog and
		// saved with Finish, is a container of the site in the archive tree drawn again from the table.
		[Fact]
		public void ArchiveObjectAddedToTheSiteIsSavedAndReadBack()
		{
			TreeView tvMain = Select("Main");
			screen.ButtonClicked(new ToolStripButton("Edit"));
			ControlArchiveAddArchiveObject caaao = Get<ControlArchiveAddArchiveObject>(screen, "caaao");
			TreeView tv = Get<TreeView>(caaao, "tvObjects");
			TreeNode site = tv.Nodes[0];
			Timer answer = new Timer();
			answer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f is EditArchiveObject) { answer.Stop(); ((EditArchiveObject)f).txtID.Text = "DR1"; f.AcceptButton.PerformClick(); return; }
			};
			answer.Start();
			TreeNode dragged = new TreeNode("Drawer") { Name = "Drawer" };
			Point at = tv.PointToScreen(new Point(site.Bounds.X + 2, site.Bounds.Y + 2));
			typeof(ControlArchiveAddArchiveObject).GetMethod("tvObjects_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(caaao,
				new object[] { tv, new DragEventArgs(new DataObject(dragged), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move) });
			caaao.tsbFinish.PerformClick();

			WaitFor(() => tvMain.Nodes.Find("DR1", true).Length > 0);
			Assert.Equal("Main", tvMain.Nodes.Find("DR1", true)[0].Parent.Name);
		}

		// An unknown slide scanned into a drawer is filed with the user item (CaseNo) its parser
		// fills from the code.
		[Fact]
		public void UnknownCodeIsFiledWithTheUserItemItsParserFills()
		{
			File.WriteAllText(myConstants.folderConfig + "parsers.xml", File.ReadAllText(myConstants.folderConfig + "parsers.xml").Replace("<processor><objectType>",
				"<processor><fieldIndex>1</fieldIndex><delimiter>,</delimiter><type>Delimited</type><processor><item>40</item><type>SetItem</type></processor></processor><processor><objectType>"));
			Parser.LoadAll();
			Select("Main");
			AddDrawer();

			Select("BOX1");
			screen.ButtonClicked(new ToolStripButton("Edit"));
			screen.NewCode("U78,H3");
			Timer closer = new Timer();
			closer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Error").ToList()) f.Close(); };
			closer.Start();
			Get<ControlArchiveAddObject>(screen, "caao").tsbFinish.PerformClick();
			closer.Stop();

			itemVal filed = (itemVal)new tableArchive().GetObjects("U78", Func.id, 0).Cast<object>().Single();
			Assert.Equal("H3", filed.GetVal("40"));
		}

		// A work-in-progress slide scanned into a drawer and saved with Finish leaves the data
		// table, is listed under the drawer and has a history step.
		[Fact]
		public void ScannedObjectIsFiledInTheContainer()
		{
			Select("Main");
			AddDrawer();
			itemVal r = new itemVal();
			r.Add(Func.id, "S100"); r.Add(Func.ItemType, "Slide"); r.Add(Func.AttachmentDesc, "-1");
			Assert.True(new tableData().AddRecord(r, "S100"));

			Select("BOX1");
			screen.ButtonClicked(new ToolStripButton("Edit"));
			screen.NewCode("S100");
			Get<ControlArchiveAddObject>(screen, "caao").tsbFinish.PerformClick();

			TreeView tvObjects = Get<TreeView>(screen, "tvObjects");
			Assert.Single(tvObjects.Nodes.Find("S100", true));
			Assert.Empty(new tableData().GetFilteredObjects("s0 = 'S100'"));
			Assert.Single(new tableFullData().GetFilteredObjects("s0 = 'S100'"));
		}

		// An object whose type has no field format is listed under its container by its id.
		[Fact]
		public void ObjectWithNoFieldFormatIsListedByItsId()
		{
			Select("Main");
			AddDrawer();
			itemVal r = new itemVal();
			r.Add(Func.id, "P1"); r.Add(Func.ItemType, "Pot"); r.Add(Func.ArchiveParent, "BOX1"); r.Add(Func.AttachmentDesc, "-1");
			Assert.True(new tableArchive().AddRecord(r, "P1"));

			Select("BOX1");
			Assert.Equal("P1", Get<TreeView>(screen, "tvObjects").Nodes.Find("P1", true)[0].Text);
		}
	}
}
