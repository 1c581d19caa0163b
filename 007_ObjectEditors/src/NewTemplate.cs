/*
 * A dialog that collects a new template's name and device type, and optionally the name of an
 * existing template of that type to copy. The type list depends on the program version. Changing
 * the type clears any copy source, and OK checks the name before filling the public fields the
 * caller reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObjectCollections;

namespace ObjectEditors
{
	/// <summary>
	/// Asks for the name and device type of a new template, and optionally an existing template of
	/// that type to copy (picked with SelectExistingTemplate). After OK the caller reads name, type
	/// and basedOnTemplateName ("" when the template starts empty).
	/// </summary>
	public class NewTemplate : Form
	{
		public string name = "";
		public string type = "";
		public string basedOnTemplateName = "";

		private Label lblName;
		private Label lblType;
		private Label lblBasedOn;
		private TextBox txtName;
		private ComboBox cboType;
		private TextBox txtBasedOn;
		private Button btnBasedOn;
		private Button btnOK;
		private Button btnCancel;

		private System.ComponentModel.IContainer components = null;

		public NewTemplate()
		{
			InitializeComponent();

			// The same printer types the Devices tab offers in this version.
			cboType.Items.Add("PrintMate");
			cboType.Items.Add("SlideMate");
			// Only the "full" and "talverio" version strings add the three extra types. Any other
			// value offers just the first two.
			switch (ObjectCollections.Version.Vers)
			{
				case "full":
				case "talverio":
					cboType.Items.Add("CassetteMicrowriter");
					cboType.Items.Add("SlideMicrowriter");
					cboType.Items.Add("SlideLaserwriter");
					break;
			}
			// Selecting the first entry here fires cboType_SelectedIndexChanged. That only clears
			// the still-empty copy choice.
			cboType.SelectedIndex = 0;
		}

		/// <summary>
		/// A copy must be of the chosen type, so changing the type drops the choice.
		/// </summary>
		private void cboType_SelectedIndexChanged(object sender, EventArgs e)
		{
			basedOnTemplateName = "";
			txtBasedOn.Text = "";
		}

		private void btnBasedOn_Click(object sender, EventArgs e)
		{
			// The picker lists only templates of the type currently chosen, so the copy source
			// always matches the type.
			SelectExistingTemplate set = new SelectExistingTemplate(cboType.SelectedItem.ToString());
			set.ShowDialog();
			// Takes selectedTemplateName as the picker leaves it, whichever way that dialog was
			// closed.
			basedOnTemplateName = set.selectedTemplateName;
			txtBasedOn.Text = basedOnTemplateName;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// A blank or whitespace-only name keeps the dialog open, and none of the public fields
			// change.
			if (txtName.Text.Trim() == "")
			{
				MessageBox.Show("Please enter a template name!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The name is stored trimmed, so "  A  " becomes "A".
			name = txtName.Text.Trim();
			type = cboType.SelectedItem.ToString();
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
			this.lblType = new System.Windows.Forms.Label();
			this.lblBasedOn = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.txtBasedOn = new System.Windows.Forms.TextBox();
			this.btnBasedOn = new System.Windows.Forms.Button();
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
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(12, 42);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(70, 13);
			this.lblType.Text = "Type";
			// 
			// lblBasedOn
			// 
			this.lblBasedOn.Location = new System.Drawing.Point(12, 69);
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
			// cboType
			// 
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.Location = new System.Drawing.Point(88, 39);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(192, 21);
			this.cboType.TabIndex = 1;
			this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
			// 
			// txtBasedOn
			// 
			this.txtBasedOn.Location = new System.Drawing.Point(88, 66);
			this.txtBasedOn.Name = "txtBasedOn";
			this.txtBasedOn.ReadOnly = true;
			this.txtBasedOn.Size = new System.Drawing.Size(160, 20);
			this.txtBasedOn.TabStop = false;
			// 
			// btnBasedOn
			// 
			this.btnBasedOn.Location = new System.Drawing.Point(254, 65);
			this.btnBasedOn.Name = "btnBasedOn";
			this.btnBasedOn.Size = new System.Drawing.Size(26, 22);
			this.btnBasedOn.TabIndex = 2;
			this.btnBasedOn.Text = "...";
			this.btnBasedOn.UseVisualStyleBackColor = true;
			this.btnBasedOn.Click += new System.EventHandler(this.btnBasedOn_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(124, 100);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 100);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// NewTemplate
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 135);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lblBasedOn);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.cboType);
			this.Controls.Add(this.txtBasedOn);
			this.Controls.Add(this.btnBasedOn);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewTemplate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "New Template";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
