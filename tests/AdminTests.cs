using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common;
using melroTia;
using ObjectCollections;
using ObjectEditors;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Session and admin jobs through the main form (logon, Setup password, change password,
	/// PrintMate service screens) and the admin tabs, on a copy of the starter configuration in
	/// which the operator has a second label function. The main form is built but not shown: its
	/// start-up steps are done here as startupTimer_Tick does them. Dialogs are answered by a timer.
	/// </summary>
	[Collection("ObjectCollections static lists")]
	public class AdminTests : IDisposable
	{
		string dir;
		SyriRix.syriRix main;

		public AdminTests()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "LabWriter.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
			myConstants.folderImages = Path.Combine(root, "data", "Images") + "/";
			dir = Path.Combine(Path.GetTempPath(), "admin" + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(dir);
			foreach (string f in Directory.GetFiles(Path.Combine(root, "data", "Config")))
				File.Copy(f, dir + Path.GetFileName(f));
			myConstants.folderConfig = myConstants.folderQueues = dir;
			myConstants.folderLanguage = dir + "Language/";
			File.WriteAllText(dir + "functions.xml", File.ReadAllText(dir + "functions.xml").Replace("</functions>",
				"<function><name>Labels 2</name><id>1</id><type>LabWriter</type></function></functions>"));
			File.WriteAllText(dir + "account.xml", File.ReadAllText(dir + "account.xml").Replace("</functionID>", "</functionID><functionID>1</functionID>"));
			Start();
		}

		// Apart from the constructor: Mono may load Moniter (and its status icons) when a method
		// that uses it is compiled.
		void Start()
		{
			myObjectBase.LoadLocalInfo();
			Moniter.LoadAll();
			Account.LoadAll();
			Moniter.thisMoniter = (Moniter)Moniter.list.FromID(myObjectBase.moniterID);
			Account.thisSubAccount = (SubAccount)Account.thisAccount.subAccounts.FromID(Moniter.thisMoniter.subAccountID);
			Synchronise.syncConfig.LoadConfig();
			// finishStart: the operator is logged on.
			Moniter.thisMoniter.loggedInUsername = "operator";
			((User)Account.thisSubAccount.users.FromName("operator")).LoadConfig();
			PrintMate.device = null;
			PrintMate.cp = null;
			main = new SyriRix.syriRix();
			// The form's start-up timer runs from its construction on; its steps are done here.
			((Timer)typeof(SyriRix.syriRix).GetField("startupTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)).Stop();
			ToolStrip ts = main.Controls.OfType<ToolStrip>().First();
			melroTia.Manage.InitToolBar(ts);
			myToolBar.ts = Moniter.tsMain = ts;
		}

		public void Dispose()
		{
			melroTia.Manage.ReleaseFunctionScreen();
			main.Dispose();
			Moniter.adminPassword = "Admin";
			Language.language = "";
			Language.Load();
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		// The next dialog that 'which' picks is handled by 'act' as soon as it is open.
		static void Answer(Func<Form, bool> which, Action<Form> act)
		{
			Timer t = new Timer { Interval = 100 };
			t.Tick += delegate
			{
				Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Visible && which(o));
				if (f != null) { t.Stop(); act(f); }
			};
			t.Start();
		}

		static void TypeIn(string text)
		{
			Answer(f => f is getString, f => { ((getString)f).txtString.Text = text; f.AcceptButton.PerformClick(); });
		}

		static void CloseBox(string caption)
		{
			Answer(f => f.Text == caption, f => f.Close());
		}

		static Control Find(Control c, string name)
		{
			return c.Controls.Find(name, true)[0];
		}

		// A click on the main form's toolbar button with this text: tsMain_ItemClicked routes it.
		static void Click(string text)
		{
			typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(myToolBar.ts, new object[] { new ToolStripItemClickedEventArgs(myToolBar.ts.Items.Cast<ToolStripItem>().First(i => i.Text == text)) });
		}

		// The Logon dialog's user and password pick the user; with two functions the picker
		// chooses the screen. A wrong password logs nobody on.
		[Fact]
		public void LogonPicksTheUserAndTheChosenFunction()
		{
			Answer(f => f is SyriRix.UserLogin, f => { ((SyriRix.UserLogin)f).txtUsername.Text = "operator"; ((SyriRix.UserLogin)f).txtPassword.Text = "bad"; f.AcceptButton.PerformClick(); });
			main.doKey("Logon");
			Assert.Null(main.bfs);

			Answer(f => f is SyriRix.getFunction, f => { ((SyriRix.getFunction)f).lstFunctions.SelectedItem = "Labels 2"; f.AcceptButton.PerformClick(); });
			main.doLogon("operator", "op");
			Assert.IsType<ControlMultiLabel>(main.bfs);
			Assert.Equal("Labels 2", FunctionBase.currentFunction.Name);
		}

		// The changed admin password is saved in moniter.xml and is then the Setup password (in any
		// case); the old one is refused. The admin screen's Save and LogOff, clicked on the main
		// form's toolbar, reopens the label screen.
		[Fact]
		public void ChangedAdminPasswordOpensAdminAndTheOldOneIsRefused()
		{
			Answer(f => f is ChangePassword, f => { Find(f, "txtPassword").Text = Find(f, "txtConfirm").Text = "Lab7"; f.AcceptButton.PerformClick(); });
			SyriRix.syriRix.doChangePassword();
			Moniter.adminPassword = "Admin";
			Moniter.LoadAll();
			Assert.Equal("Lab7", Moniter.adminPassword);

			TypeIn("admin");
			CloseBox("Warning");
			main.doKey("A1Setup");
			Assert.Equal(SyriRix.syriRix.MODE_NORMAL, main.mode);

			TypeIn("lab7");
			main.doKey("A1Setup");
			Assert.Equal(SyriRix.syriRix.MODE_ADMIN, main.mode);
			Assert.IsType<ConfigureGeneralControl>(main.bfs);

			Click("Save and LogOff");
			Assert.Equal(SyriRix.syriRix.MODE_NORMAL, main.mode);
			Assert.IsType<ControlMultiLabel>(main.bfs);
		}

		// Close, clicked on the label screen's toolbar, closes the screen and saves the operator's
		// settings before the main form is closed.
		[Fact]
		public void CloseOnTheToolbarSavesAndEnds()
		{
			main.doLogonToFunction(FunctionBase.list.FromName("Labels") as FunctionBase);
			File.Delete(dir + "userConfig_0_0.xml");
			Click("Close");
			Assert.Null(main.bfs);
			Assert.True(main.IsDisposed);
			Assert.True(File.Exists(dir + "userConfig_0_0.xml"));
		}

		// The PrintMate service screens without a PrintMate: the user screen opens after saying it
		// cannot read the settings; the engineer screen is not opened.
		[Fact]
		public void PrintMateScreensWithoutADevice()
		{
			TypeIn("engineer");
			CloseBox("Warning");
			main.doKey("A1Setup");
			Assert.Null(main.bfs);

			TypeIn("user");
			CloseBox("Error");
			main.doKey("A1Setup");
			Assert.IsType<ConfigurePrintMateUserControl>(main.bfs);
		}

		// With no PrintMate port the install assistant says so and hides itself, which the
		// main form waits for before going on.
		[Fact]
		public void InstallAssistantWithoutAPrintMateFinishes()
		{
			using (Form form = new Form())
			{
				ControlInstall ci = new ControlInstall(true);
				form.Controls.Add(ci);
				CloseBox("Warning");
				form.Show();
				for (int i = 0; i < 100 && ci.page != ControlInstall.PAGE_DONE; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
				Assert.Equal(ControlInstall.PAGE_DONE, ci.page);
				Assert.False(ci.Visible);
			}
		}

		// What is added on the Devices, Items and Parsers tabs is saved when the
		// tab closes and read back at the next start.
		[Fact]
		public void DeviceItemAndParserAddedOnTheirTabsAreSavedAndLoaded()
		{
			BaseFunctionScreen devices = ObjectEditors.Manage.GetFunctionScreen("controlConfigureDevices");
			devices.Init();
			TreeView tv = (TreeView)Find(devices, "tvDevices");
			tv.SelectedNode = tv.Nodes.Cast<TreeNode>().First(n => n.Text == "BarcodeReader");
			TypeIn("Scanner1");
			devices.ButtonClicked(new ToolStripButton("Add"));
			devices.CloseControl();

			BaseFunctionScreen items = ObjectEditors.Manage.GetFunctionScreen("controlConfigureItems");
			items.Init();
			TypeIn("Patient");
			items.ButtonClicked(new ToolStripButton("Add"));
			items.CloseControl();

			BaseFunctionScreen parsers = ObjectEditors.Manage.GetFunctionScreen("controlConfigureParsers");
			parsers.Init();
			Answer(f => f is AddParser, f => { Find(f, "txtName").Text = "CaseParser"; f.AcceptButton.PerformClick(); });
			parsers.ButtonClicked(new ToolStripButton("Add"));
			parsers.CloseControl();

			Moniter.LoadAll();
			Synchronise.syncConfig.LoadConfig();
			Moniter station = (Moniter)Moniter.list.FromID(myObjectBase.moniterID);
			Assert.Contains(station.devices.Cast<Device>(), d => d.Name == "Scanner1" && d.Type == "BarcodeReader");
			Assert.NotNull(Item.list.FromName("Patient"));
			Assert.NotNull(Parser.list.FromName("CaseParser"));
		}

		// A field added to the template on the Templates tab is in the saved template.
		[Fact]
		public void FieldAddedOnTheTemplatesTabIsSaved()
		{
			ConfigureTemplateControl screen = (ConfigureTemplateControl)ObjectEditors.Manage.GetFunctionScreen("controlConfigureTemplates");
			screen.Init();
			TreeView tv = (TreeView)typeof(ConfigureTemplateControl).GetField("tvTemplates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
			tv.SelectedNode = tv.Nodes[0];
			screen.SetCurrent(tv.SelectedNode); // as AfterSelect does
			Answer(f => f is SelectFromList, f => { ((ListBox)Find(f, "lstItems")).SelectedItem = "Hopper"; f.AcceptButton.PerformClick(); });
			// a mouse click on the fields toolbar's Add
			typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen.tsbFieldsAdd.Owner, new object[] { new ToolStripItemClickedEventArgs(screen.tsbFieldsAdd) });
			screen.CloseControl();

			Template.LoadAll();
			Template t = (Template)Template.list.FromName("Case label");
			Assert.Contains(t.fields.Cast<field>(), f => f.Name == "Hopper");
		}

		// A button text changed in the language editor is saved and is what Language gives
		// for it after loading.
		[Fact]
		public void LanguageEditorTextIsSavedAndLoaded()
		{
			Language.language = "english";
			Language.Load();
			Answer(f => f is SyriRix.LanguageEditor, f =>
			{
				DataGridView g = (DataGridView)Find(f, "dgvStrings");
				g.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_SETUP).Cells[1].Value = "Configure";
				((Button)Find(f, "btnOK")).PerformClick();
			});
			new SyriRix.LanguageEditor().ShowDialog();

			Assert.True(Language.Load());
			Assert.True(Language.IsLoaded);
			Assert.Equal("Configure", Language.GetVal(Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_SETUP));
		}

		// F2 lists the registered stations as "[id] name".
		[Fact]
		public void StationListShowsTheStation()
		{
			string[] shown = null;
			Answer(f => f is SyriRix.EditMoniters, f => { shown = ((ListBox)Find(f, "lstMoniters")).Items.Cast<object>().Select(o => o.ToString()).ToArray(); f.Close(); });
			new SyriRix.EditMoniters().ShowDialog();
			Assert.Equal(new string[] { "[0] Bench1" }, shown);
		}
	}
}
