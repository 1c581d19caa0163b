using System;
using System.Windows.Forms;

namespace ObjectEditors
{
	/// <summary>
	/// Base of every function screen and configuration screen. The main form holds the current
	/// screen as a BaseFunctionScreen, calls Init after adding it, hands it the toolbar clicks
	/// (ButtonClicked) and scanned codes (NewCode), and CloseControl before removing it. The
	/// toolbar helpers draw the screen's buttons on the shared ToolStrip in myToolBar.ts.
	/// </summary>
	public class BaseFunctionScreen : UserControl
	{
		/// <summary>
		/// Shown by the main form after "Logon error: " when CanLogon refuses.
		/// </summary>
		public string logonError = "";

		public BaseFunctionScreen()
		{
		}

		#region Screen life
		public virtual void Init()
		{
		}

		public virtual void CloseControl()
		{
		}

		/// <summary>
		/// Screens accept a logon unless they say otherwise.
		/// </summary>
		public virtual bool CanLogon()
		{
			return true;
		}

		/// <summary>
		/// Only a screen that takes input from the cache directories answers true.
		/// </summary>
		public virtual bool CanCache()
		{
			return false;
		}

		/// <summary>
		/// True when the main form should size the screen to its client area on resize.
		/// </summary>
		public virtual bool doReSize()
		{
			return false;
		}

		public virtual void checkSize()
		{
		}
		#endregion

		#region Input
		public virtual void ButtonClicked(ToolStripButton button)
		{
		}

		public virtual void NewCode(string code)
		{
		}

		public virtual void NewCode(string code, bool ignoreLastScan)
		{
			NewCode(code);
		}

		public virtual void NewCode(string code, string parserName)
		{
			NewCode(code);
		}

		public virtual void SetOutlet(string outlet)
		{
		}

		public virtual void SetFilter(string filter)
		{
		}

		public virtual void SetMode(string mode)
		{
		}

		/// <summary>
		/// "" when nothing is selected.
		/// </summary>
		public virtual string GetSelectedID()
		{
			return "";
		}

		public virtual void SetMoniterCache(bool val)
		{
		}

		public virtual void CheckTalverioCache()
		{
		}
		#endregion

		#region Toolbar
		public ToolStripButton AddButton(string buttonText, string iconPath)
		{
			return myToolBar.AddButton(buttonText, iconPath);
		}

		public ToolStripButton AddButton(string buttonText, string iconPath, int index)
		{
			return myToolBar.AddButton(buttonText, iconPath, index);
		}

		public ToolStripComboBox AddComboBox(string name)
		{
			return myToolBar.AddComboBox(name);
		}

		public bool AddSeparator()
		{
			return myToolBar.AddSeparator();
		}

		public void ClearButtons()
		{
			myToolBar.ClearButtons();
		}

		public void ClearTButtons()
		{
			myToolBar.ClearTButtons();
		}
		#endregion
	}
}
