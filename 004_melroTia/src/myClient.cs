using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Common;
using ObjectCollections;

namespace melroTia
{
	/// <summary>
	/// Form builder: lays out rows of labels and inputs on the client control at a running x/y
	/// cursor. Each Add places one control at (x, y) and moves x past it by its width plus a
	/// 5 pixel gap, so a 120 pixel label at x 5 leaves x at 130, where callers put the input. Rows
	/// are moved on by the callers through y. Inputs are named after their item, so GetControl
	/// finds them by that name; labels and check boxes get the prefixes "lbl" and "chk".
	/// </summary>
	public class myClient : UserControl
	{
		public const int X_GAP = 5;
		public const int ROW_HEIGHT = 20;
		public const int BUTTON_WIDTH = 20;

		public int x = 5;
		public int y = 5;
		/// <summary>
		/// The control the rows are added to. It is the control itself until a caller points it at
		/// a panel of its own.
		/// </summary>
		public Control client = null;

		private LMControls controls = new LMControls();

		public myClient()
		{
			client = this;
		}

		/// <summary>
		/// Removes and disposes every control on client and puts the cursor back at the top left.
		/// </summary>
		public void Clear()
		{
			for (int i = client.Controls.Count - 1; i >= 0; i--)
			{
				Control ctrl = client.Controls[i];
				client.Controls.RemoveAt(i);
				ctrl.Dispose();
			}
			x = 5;
			y = 5;
		}

		private void Place(Control ctrl, int width)
		{
			ctrl.Location = new Point(x, y);
			ctrl.Width = width;
			client.Controls.Add(ctrl);
			x += width + X_GAP;
		}

		public void AddLabel(string text, int width)
		{
			AddLabel(text, width, false);
		}

		/// <summary>
		/// With withCheckBox the caption is a check box named "chk" + text, ticked (the row's value
		/// is used), which is returned; otherwise a plain label named "lbl" + text is added and null
		/// is returned.
		/// </summary>
		public CheckBox AddLabel(string text, int width, bool withCheckBox)
		{
			if (withCheckBox)
			{
				CheckBox chk = new CheckBox();
				chk.Name = "chk" + text;
				chk.Text = text;
				chk.Checked = true;
				chk.Height = ROW_HEIGHT;
				Place(chk, width);
				return chk;
			}

			Label lbl = new Label();
			lbl.Name = "lbl" + text;
			lbl.Text = text;
			lbl.Height = ROW_HEIGHT;
			Place(lbl, width);
			return null;
		}

		public TextBox AddTextBox(string name, bool readOnly, int width)
		{
			TextBox txt = new TextBox();
			txt.Name = name;
			txt.ReadOnly = readOnly;
			Place(txt, width);
			return txt;
		}

		/// <summary>
		/// A pick-only list holding data. selected is chosen when it is in the list; otherwise
		/// nothing is selected.
		/// </summary>
		public ComboBox AddComboBox(string name, string[] data, string selected, int width)
		{
			ComboBox cbo = new ComboBox();
			cbo.Name = name;
			cbo.DropDownStyle = ComboBoxStyle.DropDownList;
			if (data != null)
				cbo.Items.AddRange(data);
			if (selected != null && cbo.Items.Contains(selected))
				cbo.SelectedItem = selected;
			Place(cbo, width);
			return cbo;
		}

		public ComboBox AddComboBox(string name, ArrayList data, string selected, int width)
		{
			string[] list = new string[data == null ? 0 : data.Count];
			for (int i = 0; i < list.Length; i++)
				list[i] = data[i].ToString();
			return AddComboBox(name, list, selected, width);
		}

		/// <summary>
		/// One row for an auto-increment: a check box named "chk" + name (checked while the auto is
		/// in use), then the From input, a "&lt;" button, the To input and a "&gt;" button. The inputs
		/// are text boxes for a From-To auto and lists of IncList for a ThroughList auto; each half
		/// of width goes to one input. The controls are handed to the auto (txtFrom/txtTo or
		/// cbFrom/cbTo, btnFrom/btnTo) so its From and To read them. from and to, when not empty,
		/// are set as the first values.
		/// </summary>
		public CheckBox AddAutoInc(AutoInc ai, string from, string to, int width)
		{
			int half = width / 2;

			x = 5;
			y += 3;
			CheckBox chk = AddLabel(ai.name, 120, true);
			chk.Checked = ai.use;
			y -= 3;
			x = 130;

			if (ai.IncrementType == AutoInc.INC_FROM_TO)
			{
				ai.txtFrom = AddTextBox("txtFrom" + ai.name, false, half);
			}
			else
			{
				ai.cbFrom = AddComboBox("cbFrom" + ai.name, ai.IncList, "", half);
			}
			ai.btnFrom = AddButton("btnFrom" + ai.name, "<");

			if (ai.IncrementType == AutoInc.INC_FROM_TO)
			{
				ai.txtTo = AddTextBox("txtTo" + ai.name, false, half);
			}
			else
			{
				ai.cbTo = AddComboBox("cbTo" + ai.name, ai.IncList, "", half);
			}
			ai.btnTo = AddButton("btnTo" + ai.name, ">");

			if (from != "")
				ai.From = from;
			if (to != "")
				ai.To = to;

			return chk;
		}

		private Button AddButton(string name, string text)
		{
			Button btn = new Button();
			btn.Name = name;
			btn.Text = text;
			btn.Height = ROW_HEIGHT;
			Place(btn, BUTTON_WIDTH);
			return btn;
		}

		/// <summary>
		/// The first control on client with this name, depth first, or null.
		/// </summary>
		public Control GetControl(string name)
		{
			return controls.GetControl(client, name);
		}

		public void SetTextBoxText(string name, string text)
		{
			controls.SetTextBoxText(client, name, text);
		}
	}
}
