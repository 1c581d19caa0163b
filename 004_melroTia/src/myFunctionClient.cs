using System;
using System.Windows.Forms;

using Common;
using ObjectCollections;

namespace melroTia
{
	/// <summary>
	/// The function half of a screen's inputs, next to myParserClient: one row per item the
	/// function supplies (its FunctionItems), drawn on client, whose values go into a record.
	/// </summary>
	public class myFunctionClient : myClient
	{
		public Function function = null;

		public myFunctionClient(Control _client, Function _function)
		{
			if (_client != null)
				client = _client;
			function = _function;
		}

		public void Redraw(bool readOnly)
		{
			Clear();
			if (function == null) return;

			foreach (FunctionItem fi in function.Items)
			{
				Item item = (Item)Item.list.FromID(fi.itemID);
				if (item == null) continue;

				x = 5;
				y += 3;
				AddLabel(item.Name, 120);
				y -= 3;
				x = 130;
				switch (item.ControlType)
				{
					case "EditBox":
						TextBox txt = AddTextBox(item.Name, readOnly, 140);
						txt.Text = item.value;
						break;

					case "DropDown":
						if (readOnly)
						{
							txt = AddTextBox(item.Name, readOnly, 140);
							txt.Text = item.value;
						}
						else
							AddComboBox(item.Name, item.Data, item.value, 140);
						break;
				}
				y += 30;
			}
		}

		/// <summary>
		/// Adds the value shown for each function item to record, keyed by item name.
		/// </summary>
		public void GetValues(ref itemVal record)
		{
			if (function == null) return;

			foreach (FunctionItem fi in function.Items)
			{
				Item item = (Item)Item.list.FromID(fi.itemID);
				if (item == null) continue;

				Control ctrl = GetControl(item.Name);
				if (ctrl is ComboBox)
				{
					ComboBox cbo = (ComboBox)ctrl;
					if (cbo.SelectedItem != null)
						record.Add(item.Name, cbo.SelectedItem.ToString());
				}
				else if (ctrl != null)
					record.Add(item.Name, ctrl.Text);
			}
		}
	}
}
