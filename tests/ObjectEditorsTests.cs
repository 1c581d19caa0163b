using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Common;
using ObjectCollections;
using ObjectEditors;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The admin screens: built by name by ObjectEditors.Manage, drawing their buttons on the
	/// shared toolbar, and the General tab saving its settings.
	/// </summary>
	[Collection("ObjectCollections static lists")]
	public class ObjectEditorsTests
	{
		// The program's images (data/Images), needed by Moniter's status icons.
		public ObjectEditorsTests()
		{
			DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (d != null && !Directory.Exists(Path.Combine(d.FullName, "data/Images")))
				d = d.Parent;
			if (d != null)
				myConstants.folderImages = Path.Combine(d.FullName, "data/Images") + "/";
		}

		// A mouse click on the toolbar raises ItemClicked with the item, as this does.
		class ClickStrip : ToolStrip
		{
			public void Click(ToolStripItem item)
			{
				OnItemClicked(new ToolStripItemClickedEventArgs(item));
			}
		}

		class ClickedGeneral : ConfigureGeneralControl
		{
			public ToolStripButton clicked = null;
			public override void ButtonClicked(ToolStripButton button)
			{
				clicked = button;
				base.ButtonClicked(button);
			}
		}

		// The main form asks the factory for the admin tab and PrintMate screens by these names.
		// (The Accounts screen is left out: its designer image list has no images under Mono.)
		[Fact]
		public void FactoryBuildsTheScreenForEachName()
		{
			Assert.IsType<ConfigureGeneralControl>(Manage.GetFunctionScreen("controlConfigureGeneral"));
			Assert.IsType<ConfigureDevicesControl>(Manage.GetFunctionScreen("controlConfigureDevices"));
			Assert.IsType<ConfigureTemplateControl>(Manage.GetFunctionScreen("controlConfigureTemplates"));
			Assert.IsType<ConfigureItemsControl>(Manage.GetFunctionScreen("controlConfigureItems"));
			Assert.IsType<ConfigureParsersControl>(Manage.GetFunctionScreen("controlConfigureParsers"));
			Assert.IsType<ConfigureFunctionsControl>(Manage.GetFunctionScreen("controlConfigureFunctions"));
			Assert.IsType<ConfigureReportsControl>(Manage.GetFunctionScreen("controlConfigureReports"));
			Assert.IsType<ConfigureObjectsControl>(Manage.GetFunctionScreen("controlConfigureObjects"));
			Assert.IsType<ConfigureArchiveObjectsControl>(Manage.GetFunctionScreen("controlConfigureArchiveObjects"));
			Assert.IsType<ConfigurePrintMateUserControl>(Manage.GetFunctionScreen("controlConfigurePrintmate"));
			Assert.IsType<ConfigurePrintMateEngineerControl>(Manage.GetFunctionScreen("controlConfigurePrintmateEngineer"));
			Assert.IsType<ConfigurePrintMateProductionControl>(Manage.GetFunctionScreen("controlConfigurePrintmateProduction"));
			Assert.Null(Manage.GetFunctionScreen("controlVerify"));
		}

		// A screen's Init draws its buttons on the shared ToolStrip; a click, routed as the main
		// form does (Name, else Text), reaches the screen's ButtonClicked. "Save and LogOff" keeps
		// no Name so the main form logs off; the main "Close" gets the key "A1Close" doKey knows.
		[Fact]
		public void ScreenButtonsGoOnTheToolStripAndClicksReachTheScreen()
		{
			ClickStrip ts = new ClickStrip();
			myToolBar.Init(ts);
			ClickedGeneral screen = new ClickedGeneral();
			string routed = null;
			ts.ItemClicked += delegate(object s, ToolStripItemClickedEventArgs e)
			{
				routed = e.ClickedItem.Name != "" ? e.ClickedItem.Name : e.ClickedItem.Text;
				screen.ButtonClicked((ToolStripButton)e.ClickedItem);
			};

			screen.Init();

			ToolStripButton b = (ToolStripButton)Assert.Single(ts.Items);
			Assert.Equal("Save and LogOff", b.Text);
			ts.Click(b);
			Assert.Same(b, screen.clicked);
			Assert.Equal("Save and LogOff", routed);

			myToolBar.AddButton("Close", "");
			ts.Click(ts.Items[1]);
			Assert.Equal("A1Close", routed);
		}

		// The General tab's grid edits GeneralProperties; closing the screen saves general.xml,
		// which LoadAll reads back at start-up.
		[Fact]
		public void GeneralTabSettingIsSavedAndLoadedBack()
		{
			string oldConfig = myConstants.folderConfig;
			string dir = Path.Combine(Path.GetTempPath(), "oeConfig" + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(dir);
			myConstants.folderConfig = dir;
			try
			{
				ConfigureGeneralControl screen = (ConfigureGeneralControl)Manage.GetFunctionScreen("controlConfigureGeneral");
				PropertyGrid pg = (PropertyGrid)screen.Controls[0];
				PropertyDescriptor pd = TypeDescriptor.GetProperties(pg.SelectedObject)["PrefixClickButton"];
				pd.SetValue(pg.SelectedObject, "#CB");
				screen.CloseControl();

				GeneralProperties.prefixClickButton = "";
				GeneralProperties.LoadAll();
				Assert.Equal("#CB", GeneralProperties.prefixClickButton);
			}
			finally
			{
				GeneralProperties.prefixClickButton = "";
				myConstants.folderConfig = oldConfig;
				Directory.Delete(dir, true);
			}
		}
	}
}
