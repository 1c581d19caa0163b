using System;
using System.Drawing;
using System.Windows.Forms;
using ObjectCollections;

namespace ObjectEditors
{
	/// <summary>
	/// Static holder of the application's one ToolStrip, set by the main form, used by every screen
	/// to draw its buttons. Same helper names as Common.LMToolBar, but over a ToolStrip.
	/// </summary>
	public class myToolBar
	{
		public static ToolStrip ts = null;

		/// <summary>
		/// Language ids of the main toolbar buttons. A button whose text is one of these ids minus
		/// its two-character prefix gets the id as its Name, so the main form matches it by Name
		/// (for example "Close" becomes "A1Close"); any other button keeps an empty Name and is
		/// matched by its text.
		/// </summary>
		private static string[] buttonIDs = new string[] {
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_ADD,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_AUTO_ADD,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_CACHE,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_PRINT,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_PRINT_STOP,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_AUTO_PRINT,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_SETUP,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_CLOSE,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_SAVE_LOGOFF,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_INDEX_1,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_INDEX_2,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_EJECT_1,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_EJECT_2,
			Language.ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_SHOW
		};

		public static void Init(ToolStrip _ts)
		{
			ts = _ts;
		}

		public static ToolStripButton AddButton(string buttonText, string iconPath)
		{
			if (ts == null) return null;

			ToolStripButton tsb = NewButton(buttonText, iconPath);
			ts.Items.Add(tsb);
			return tsb;
		}

		/// <summary>
		/// Inserts at index; an index past the end appends.
		/// </summary>
		public static ToolStripButton AddButton(string buttonText, string iconPath, int index)
		{
			if (ts == null) return null;

			ToolStripButton tsb = NewButton(buttonText, iconPath);
			if (index < 0) index = 0;
			if (index > ts.Items.Count) index = ts.Items.Count;
			ts.Items.Insert(index, tsb);
			return tsb;
		}

		/// <summary>
		/// Text and image above each other, like the old toolbar. An image that fails to load
		/// leaves the button without one.
		/// </summary>
		private static ToolStripButton NewButton(string buttonText, string iconPath)
		{
			ToolStripButton tsb = new ToolStripButton(buttonText);
			tsb.Tag = iconPath;	// the image path: ControlUserLabel.ToggleAutoAdd/ToggleAutoPrint read it to swap on/off
			tsb.TextImageRelation = TextImageRelation.ImageAboveText;
			tsb.ImageScaling = ToolStripItemImageScaling.None;
			if (iconPath != "")
			{
				try
				{
					tsb.Image = Image.FromFile(iconPath);
				}
				catch (Exception) { }
			}
			string id = "A1" + buttonText;
			if (Array.IndexOf(buttonIDs, id) >= 0)
				tsb.Name = id;
			return tsb;
		}

		public static ToolStripComboBox AddComboBox(string name)
		{
			if (ts == null) return null;

			ToolStripComboBox tscb = new ToolStripComboBox(name);
			tscb.DropDownStyle = ComboBoxStyle.DropDownList;
			ts.Items.Add(tscb);
			return tscb;
		}

		public static bool AddSeparator()
		{
			if (ts == null) return false;

			ts.Items.Add(new ToolStripSeparator());
			return true;
		}

		public static void ClearButtons()
		{
			if (ts == null) return;

			// Mono keeps a removed host's control (and its focus); a ToolStripTextBox then paints without its strip and throws
			foreach (ToolStripItem it in ts.Items) if (it is ToolStripControlHost) ((ToolStripControlHost)it).Control.Dispose();
			ts.Items.Clear();
		}

		/// <summary>
		/// Removes only the template buttons "T1", "T2" ..., which carry their template name in Tag.
		/// </summary>
		public static void ClearTButtons()
		{
			if (ts == null) return;

			for (int i = ts.Items.Count - 1; i >= 0; i--)
			{
				ToolStripItem it = ts.Items[i];
				if (it is ToolStripButton && it.Tag != null && it.Text.Length > 1 && it.Text[0] == 'T' && Char.IsDigit(it.Text[1]))
					ts.Items.RemoveAt(i);
			}
		}
	}
}
