using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ObjectCollections
{
	/// <summary>
	/// Property-grid editor for ComPort.Mode, the list of record/code end delimiters. Each line of
	/// the dialog is one entry: a named end mode (CarriageReturn, Timeout), "(CR)", "(LF)", or text
	/// whose first character is the delimiter. Clicking a standard entry appends it as a new line.
	/// </summary>
	class UIEditDelimeter : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Form frm = new Form();
			TextBox txtModes = new TextBox();
			ListBox lstStandard = new ListBox();
			Button btnOK = new Button();
			Button btnCancel = new Button();

			txtModes.BackColor = Color.LightYellow;
			txtModes.BorderStyle = BorderStyle.FixedSingle;
			txtModes.Location = new Point(12, 12);
			txtModes.Multiline = true;
			txtModes.ScrollBars = ScrollBars.Vertical;
			txtModes.Size = new System.Drawing.Size(160, 150);
			txtModes.TabIndex = 0;

			lstStandard.Location = new Point(180, 12);
			lstStandard.Size = new System.Drawing.Size(100, 95);
			lstStandard.TabIndex = 1;
			lstStandard.Items.AddRange(new object[] { "(CR)", "(LF)", ComPort.BARCODE_END_CR, ComPort.BARCODE_END_TIMEOUT });
			lstStandard.SelectedIndexChanged += delegate(object sender, EventArgs e)
			{
				if (lstStandard.SelectedIndex > -1)
				{
					if (txtModes.Text != "" && !txtModes.Text.EndsWith("\r\n"))
						txtModes.Text += "\r\n";
					txtModes.Text += lstStandard.SelectedItem.ToString();
					lstStandard.SelectedIndex = -1;
				}
			};

			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(205, 110);
			btnOK.Size = new System.Drawing.Size(75, 23);
			btnOK.TabIndex = 2;
			btnOK.Text = "OK";

			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(205, 139);
			btnCancel.Size = new System.Drawing.Size(75, 23);
			btnCancel.TabIndex = 3;
			btnCancel.Text = "Cancel";

			frm.CancelButton = btnCancel;
			frm.ClientSize = new System.Drawing.Size(292, 174);
			frm.ControlBox = false;
			frm.Controls.Add(txtModes);
			frm.Controls.Add(lstStandard);
			frm.Controls.Add(btnOK);
			frm.Controls.Add(btnCancel);
			frm.FormBorderStyle = FormBorderStyle.FixedSingle;
			frm.StartPosition = FormStartPosition.CenterScreen;
			frm.Text = "Delimiter";

			string[] modes = value as string[];
			if (modes != null)
				txtModes.Text = String.Join("\r\n", modes);

			if (frm.ShowDialog() == DialogResult.OK)
			{
				// Empty lines are dropped: an empty entry has no first character to use.
				ArrayList a = new ArrayList();
				foreach (string line in txtModes.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None))
				{
					if (line != "")
						a.Add(line);
				}
				value = (string[])a.ToArray(typeof(string));
			}
			frm.Dispose();
			return value;
		}
	}
}
