using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObjectCollections;
using Common;

namespace ObjectEditors
{
	/// <summary>
	/// PrintMate service screen for the engineer: every category of settings (calibration), the
	/// choice of which PrintMate device of this station is serviced (EditDeviceLocation) and the
	/// reset to the factory defaults.
	/// </summary>
	public class ConfigurePrintMateEngineerControl : ConfigurePrintMateUserControl
	{
		public ConfigurePrintMateEngineerControl()
		{
			this.Name = "ConfigurePrintMateEngineerControl";
			pgPrintMate.BrowsableAttributes = new AttributeCollection(new Attribute[] { BrowsableAttribute.Yes });
		}

		protected override void AddServiceButtons()
		{
			AddSeparator();
			AddButton("Device", myConstants.folderImages + "blank32x32.ico");
			AddButton("Defaults", myConstants.folderImages + "blank32x32.ico");
		}

		public override void ButtonClicked(ToolStripButton button)
		{
			switch (button.Text)
			{
				case "Device":
					SelectDevice();
					break;
				case "Defaults":
					if (printMate == null) return;
					string s = "Reset the PrintMate settings to their defaults?";
					if (MessageBox.Show(s, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						Cursor.Current = Cursors.WaitCursor;
						printMate.SetDefaults();
						Cursor.Current = Cursors.Default;
						pgPrintMate.Refresh();
					}
					break;
				default:
					base.ButtonClicked(button);
					break;
			}
		}

		/// <summary>
		/// Only a PrintMate of this station can be serviced; the choice replaces the device and port
		/// PrintMate talks to, and the settings are read from it.
		/// </summary>
		public void SelectDevice()
		{
			DeviceLocation dl = new DeviceLocation();
			EditDeviceLocation edl = new EditDeviceLocation(ref dl);
			if (edl.ShowDialog() != DialogResult.OK) return;

			Device d = null;
			if (Moniter.thisMoniter != null && dl.moniterID == Moniter.thisMoniter.id)
				d = (Device)Moniter.thisMoniter.devices.FromID(dl.deviceID);
			if (d == null || d.Type != "PrintMate")
			{
				string s = "Please select a PrintMate of this station!";
				MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			PrintMate.Close();
			PrintMate.device = d;
			PrintMate.cp = null;
			LoadSettings();
		}
	}
}
