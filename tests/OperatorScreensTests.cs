using System;
using System.IO;
using System.Windows.Forms;
using Common;
using melroTia;
using newDB;
using BaseFunctionScreen = ObjectEditors.BaseFunctionScreen;
using myToolBar = ObjectEditors.myToolBar;
using ObjectCollections;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The operator screens of melroTia as the program opens them (Manage.GetFunctionScreen from the
	/// function's type), on the starter configuration plus a hand-written Verify and
	/// TrackingPoint function, a parser "ID,CaseNo" for Slide objects and the Access database.
	/// </summary>
	[Collection("ObjectCollections static lists")]
	public class OperatorScreensTests : IDisposable
	{
		string cwd = Environment.CurrentDirectory;
		Form form = new Form();

		public OperatorScreensTests()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "LabWriter.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
			myConstants.folderImages = Path.Combine(root, "data", "Images") + "/";
			string dir = Path.Combine(Path.GetTempPath(), "opScreens" + Guid.NewGuid().ToString("N")) + "/";
			// The program's folder (Main makes it the current directory): images/verifyPass.ico etc.
			Directory.CreateDirectory(dir + "images");
			foreach (string f in new string[] { "verifyPass.ico", "verifyFail.ico" })
				File.Copy(Path.Combine(root, "art", "blank.ico"), dir + "images/" + f);
			Environment.CurrentDirectory = dir;
			Directory.CreateDirectory(dir + "Config");
			foreach (string f in Directory.GetFiles(Path.Combine(root, "data", "Config")))
				File.Copy(f, dir + "Config/" + Path.GetFileName(f));
			string cfg = myConstants.folderConfig = dir + "Config/";
			myConstants.folderQueues = dir;
			string item = "<item><name>{0}</name><id>{1}</id><dataType>String</dataType><controlType>EditBox</controlType></item>";
			File.WriteAllText(cfg + "items.xml", File.ReadAllText(cfg + "items.xml").Replace("</items>",
				string.Format(item, "ID", 0) + string.Format(item, "ObjectType", 1) + string.Format(item, "User", 6) +
				string.Format(item, "Result", 41) + string.Format(item, "Session", 42) + "</items>"));
			File.WriteAllText(cfg + "parsers.xml", "<parsers><parser><name>Slide scan</name><id>0</id><processor><type>Code</type>" +
				"<processor><testType>GreaterThan</testType><valueType>Length</valueType><value>0</value><ifTrue>value=True</ifTrue><type>Test</type><processor><type>TestResult</type></processor></processor>" +
				"<processor><fieldIndex>0</fieldIndex><delimiter>,</delimiter><type>Delimited</type><processor><item>0</item><type>SetItem</type></processor></processor>" +
				"<processor><fieldIndex>1</fieldIndex><delimiter>,</delimiter><type>Delimited</type><processor><item>40</item><type>SetItem</type></processor></processor>" +
				"<processor><objectType>Slide</objectType><type>SelectObjectType</type><processor><item>1</item><type>SetItem</type></processor></processor></processor></parser></parsers>");
			File.WriteAllText(cfg + "objects.xml", "<objects><object><name>Slide</name><id>0</id><fieldFormat>{ID}</fieldFormat></object></objects>");
			File.WriteAllText(cfg + "functions.xml", File.ReadAllText(cfg + "functions.xml").Replace("</functions>",
				"<function><name>Check</name><id>1</id><type>Verify</type><autoAdd>False</autoAdd><transactionItemID>42</transactionItemID>" +
				"<verifyObject><name>Slide</name><id>0</id><compareItem>CaseNo</compareItem><resultItem>Result</resultItem></verifyObject></function>" +
				"<function><name>Point</name><id>3</id><type>TrackingPoint</type><autoAdd>False</autoAdd><defaultParser>0</defaultParser></function></functions>")
				.Replace("<defaultParser>-1", "<defaultParser>0"));
			File.WriteAllText(cfg + "moniterInfo.xml", File.ReadAllText(cfg + "moniterInfo.xml").Replace("/usr/share/Brimerel/LabWriter/", dir));

			StartUp();
		}

		// syriRix start-up (startupTimer_Tick, finishStart) for the operator; a method of its own so
		// Moniter's status icons load after folderImages is set.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void StartUp()
		{
			myObjectBase.LoadLocalInfo();
			Moniter.LoadAll();
			Account.LoadAll();
			Moniter.thisMoniter = (Moniter)Moniter.list.FromID(myObjectBase.moniterID);
			Account.thisSubAccount = (SubAccount)Account.thisAccount.subAccounts.FromID(Moniter.thisMoniter.subAccountID);
			Synchronise.syncConfig.LoadConfig();
			Moniter.thisMoniter.loggedInUsername = "operator";
			Manage.InitToolBar(new ToolStrip());
		}

		public void Dispose()
		{
			Manage.ReleaseFunctionScreen();
			form.Dispose();
			Environment.CurrentDirectory = cwd;
		}

		// doLogonToFunction: the screen for the function's type is built, made current and Init'ed.
		BaseFunctionScreen Open(string function, string screenName)
		{
			FunctionBase.currentFunction = (FunctionBase)FunctionBase.list.FromName(function);
			BaseFunctionScreen screen = Manage.GetFunctionScreen(screenName);
			form.Controls.Add(screen);
			screen.Init();
			return screen;
		}

		static Control Find(Control screen, string name)
		{
			return screen.Controls.Find(name, true)[0];
		}

		static void WaitFor(Func<bool> done)
		{
			for (int i = 0; i < 100 && !done(); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
			Assert.True(done());
		}

		// A scan through the function's parser fills the label form; with Auto Add on it is queued.
		[Fact]
		public void ScanOnTheLabelScreenFillsAndAddsTheLabel()
		{
			ControlMultiLabel screen = (ControlMultiLabel)Open("Labels", Manage.CONTROL_MULTILABEL);
			ControlUserLabel label = screen.GetCurrentUserControl();
			((ComboBox)label.GetControl("Hopper")).SelectedIndex = 0;
			((ComboBox)label.GetControl("Outlet")).SelectedIndex = 0;
			screen.AutoAdd = true;
			string template = "";
			label.NewCode("S1,H12-77", ref template);

			Assert.Equal("H12-77", label.GetControl("CaseNo").Text.TrimEnd());
			Assert.Equal("H12-77", ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_SESSION).GetVal("CaseNo").TrimEnd());
			screen.CloseControl();
		}

		// On the first use of the function (no saved options) the form keeps its preselected hopper;
		// a set-item scan fills a combo left empty; the print-state timer ends with the form.
		[Fact]
		public void LabelFormKeepsItsDefaultsAndTakesASetItemScan()
		{
			((User)Account.thisSubAccount.users.FromName("operator")).functionOptions.Clear();
			ControlMultiLabel screen = (ControlMultiLabel)Open("Labels", Manage.CONTROL_MULTILABEL);
			ControlUserLabel label = screen.GetCurrentUserControl();
			Assert.Equal(0, ((ComboBox)label.GetControl("Hopper")).SelectedIndex);
			ComboBox outlet = (ComboBox)label.GetControl("Outlet");
			outlet.SelectedIndex = -1;
			label.HandleSetItem("Outlet=Outlet1");
			Assert.Equal("Outlet1", outlet.SelectedItem);
			screen.CloseControl();
			label.Dispose();
			Assert.False(label.tmrCheckPrinting.Enabled);
		}

		// A Session row moved to the Print queue; the operator's Auto Add choice is
		// kept in the user's config file and read back at the next logon.
		[Fact]
		public void QueueRowMovesToPrintAndUserSettingIsKept()
		{
			ControlMultiLabel screen = (ControlMultiLabel)Open("Labels", Manage.CONTROL_MULTILABEL);
			ControlUserLabel label = screen.GetCurrentUserControl();
			((ComboBox)label.GetControl("Hopper")).SelectedIndex = 0;
			((ComboBox)label.GetControl("Outlet")).SelectedIndex = 0;
			label.GetControl("CaseNo").Text = "H1";
			Item.SetValue("CaseNo", "H1");
			label.doAdd();
			queues q = ControlMultiLabel.currentQueue;
			Assert.Equal(1, q.session.RowCount);
			form.Show();
			q.tbSession.SelectedIndex = queues.TAB_SESSION;
			q.session.SelectAll();
			Assert.Single(q.GetCurrentSelected());
			q.ToPrint();
			WaitFor(() => q.GetRowCount(queues.TAB_PRINT) == 1 && q.session.RowCount == 0);

			screen.AutoAdd = true;
			screen.user.threadSaveConfig();
			screen.CloseControl();
			User user = (User)Account.thisSubAccount.users.FromName("operator");
			user.functionOptions.Clear();
			user.LoadConfig();
			WaitFor(() => user.GetFunctionOption(0, "autoAdd") == "True");
		}

		// A toolbar button as the main form hands it to the screen (tsMain_ItemClicked).
		static void Click(BaseFunctionScreen screen, string text)
		{
			foreach (ToolStripItem it in myToolBar.ts.Items)
				if (it.Text == text) { screen.ButtonClicked((ToolStripButton)it); return; }
			Assert.True(false, text);
		}

		// On the verify screen the first scan is the reference, a scan with the same CaseNo passes,
		// another fails (the fail box is closed as the operator would).
		[Fact]
		public void VerifyScansPassAndFailAgainstTheReference()
		{
			ControlVerify screen = (ControlVerify)Open("Check", Manage.CONTROL_VERIFY);
			Timer ok = new Timer();
			ok.Tick += delegate { foreach (Form f in Application.OpenForms) if (f != form) { f.Close(); break; } };
			ok.Start();
			foreach (string code in new string[] { "S1,H5", "S2,H5", "S3,H6" })
			{
				screen.NewCode(code);
				Click(screen, "Check");
			}
			ok.Stop();
			TreeNode reference = ((TreeView)Find(screen, "tvList")).Nodes[0];
			Assert.Equal("S1", reference.Text);
			Assert.Equal("S2", reference.Nodes[0].Nodes[0].Text);
			Assert.Equal("S3", reference.Nodes[1].Nodes[0].Text);
			Assert.Equal("Fail", Find(screen, "txtPassFail").Text);
			Assert.Equal(3, Directory.GetFiles("cache/dataFull").Length);
		}

		// The View button's filter (the operator's records) lists the data table's record.
		[Fact]
		public void ViewListsTheOperatorsRecord()
		{
			Assert.True(((ConnectionInfoAccess)ConnectionInfo.connectionData).CreateDatabase());
			Assert.True(new tableData().CreateTable());
			itemVal r = new itemVal();
			r.Add("0", "S9");
			r.Add("1", "Slide");
			r.Add("6", "operator");
			Assert.True(new tableData().AddRecord(r, "S9"));

			FunctionBase.currentFunction = (FunctionBase)FunctionBase.list.FromName("Check");
			BaseFunctionScreen screen = Manage.GetFunctionScreen(Manage.CONTROL_VIEWGRID);
			screen.SetFilter(string.Format("s{0} = '{1}' ORDER BY s5 DESC", (int)ControlViewGrid.t_fields.user_name, "operator"));
			screen.SetMode(ControlViewGrid.VIEW_MODE_VIEW);
			form.Controls.Add(screen);
			screen.Init();
			TreeView tv = (TreeView)Find(screen, "tvView");
			WaitFor(() => tv.Nodes.Count == 1);
			Assert.Equal("S9", tv.Nodes[0].Text);
		}

		// A scan recorded at the tracking point is listed and cached as a step of its object.
		[Fact]
		public void TrackingPointRecordsAScan()
		{
			ControlTrackingPoint screen = (ControlTrackingPoint)Open("Point", Manage.CONTROL_TRACKING_POINT);
			screen.NewCode("S4,H8");
			Click(screen, "Add");
			ListViewItem step = screen.lvSteps.Items[0];
			Assert.Equal("S4", step.SubItems[1].Text);
			Assert.Equal("Slide", step.SubItems[2].Text);
			Assert.Contains("<s8>S4,H8</s8>", File.ReadAllText(Directory.GetFiles("cache/data")[0]));
		}
	}
}
