/*
 * The constructor fills the based-on list with "(none)" followed by every parser name and selects
 * "(none)". OK fills the two fields, sets the OK result and closes only after the name passes its
 * checks. A refused name leaves the dialog open, and Cancel leaves both fields empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObjectCollections;

namespace ObjectEditors
{
	/// <summary>
	/// Asks for the name of a new parser and optionally an existing parser to copy. After OK the
	/// caller reads parserName and parserBasedOn ("" for an empty parser).
	/// </summary>
	public class AddParser : Form
	{
		public string parserName = "";
		public string parserBasedOn = "";

		private const string BASED_ON_NONE = "(none)";

		private Label lblName;
		private Label lblBasedOn;
		private TextBox txtName;
		private ComboBox cboBasedOn;
		private Button btnOK;
		private Button btnCancel;

		private System.ComponentModel.IContainer components = null;

		public AddParser()
		{
			InitializeComponent();

			// Index 0 is always "(none)", so btnOK_Click treats any index above 0 as a real
			// parser.
			cboBasedOn.Items.Add(BASED_ON_NONE);
			cboBasedOn.Items.AddRange(Parser.list.GetAllNames());
			cboBasedOn.SelectedIndex = 0;
		}

		/// <summary>
		/// The name must be new, since the parsers are found by name.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Trimming makes "  a " and "a" the same name and refuses a name of only spaces.
			string s = txtName.Text.Trim();
			if (s == "")
			{
				MessageBox.Show("Please enter a parser name!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if (Parser.list.NameExists(s))
			{
				MessageBox.Show("Parser: " + s + " already created!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			parserName = s;
			parserBasedOn = "";
			if (cboBasedOn.SelectedIndex > 0)
				parserBasedOn = cboBasedOn.SelectedItem.ToString();
			// OK carries no DialogResult of its own, so the result is set here only after the
			// checks.
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.lblBasedOn = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.cboBasedOn = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(12, 15);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(70, 13);
			this.lblName.Text = "Name";
			// 
			// lblBasedOn
			// 
			this.lblBasedOn.Location = new System.Drawing.Point(12, 42);
			this.lblBasedOn.Name = "lblBasedOn";
			this.lblBasedOn.Size = new System.Drawing.Size(70, 13);
			this.lblBasedOn.Text = "Based on";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(88, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(192, 20);
			this.txtName.TabIndex = 0;
			// 
			// cboBasedOn
			// 
			this.cboBasedOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboBasedOn.Location = new System.Drawing.Point(88, 39);
			this.cboBasedOn.Name = "cboBasedOn";
			this.cboBasedOn.Size = new System.Drawing.Size(192, 21);
			this.cboBasedOn.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(124, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// AddParser
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 107);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblBasedOn);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.cboBasedOn);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddParser";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add Parser";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
