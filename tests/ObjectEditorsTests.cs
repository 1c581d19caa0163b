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
	/// The General admin tab, built by name by ObjectEditors.Manage, saving its settings.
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
