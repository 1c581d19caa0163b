using System;
using System.Windows.Forms;
using ObjectCollections;
using Common;

namespace ObjectEditors
{
	/// <summary>
	/// PrintMate service screen for production: the engineer screen plus the firmware upload
	/// (UploadFirmware), after which the settings are read again.
	/// </summary>
	public class ConfigurePrintMateProductionControl : ConfigurePrintMateEngineerControl
	{
		public ConfigurePrintMateProductionControl()
		{
			this.Name = "ConfigurePrintMateProductionControl";
		}

		protected override void AddServiceButtons()
		{
			base.AddServiceButtons();
			AddButton("Firmware", myConstants.folderImages + "blank32x32.ico");
		}

		public override void ButtonClicked(ToolStripButton button)
		{
			switch (button.Text)
			{
				case "Firmware":
					PrintMate.Close();
					UploadFirmware uf = new UploadFirmware();
					uf.ShowDialog();
					LoadSettings();
					break;
				default:
					base.ButtonClicked(button);
					break;
			}
		}
	}
}
