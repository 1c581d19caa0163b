/*
 * A modal pick-one dialog. Both SetData overloads replace the list contents. OK stays disabled
 * until an entry is selected. OK and a double click share one handler, which only closes with
 * DialogResult.OK when something is selected. Cancel and Escape close with DialogResult.Cancel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObjectCollections
{
	/// <summary>
	/// Lets the user pick one entry of a list. The caller fills the list with SetData, may set a
	/// prompt with SetTitle, and after OK reads the choice with GetVal. OK (or a double click)
	/// needs a selected entry.
	/// </summary>
	public class SelectFromList : Form
	{
		private Label lblTitle;
		private ListBox lstItems;
		private Button btnOK;
		private Button btnCancel;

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
			this.lblTitle = new System.Windows.Forms.Label();
			this.lstItems = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(12, 9);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(268, 17);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "";
			// 
			// lstItems
			// 
			this.lstItems.FormattingEnabled = true;
			this.lstItems.Location = new System.Drawing.Point(12, 29);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size(187, 199);
			this.lstItems.TabIndex = 1;
			this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
			this.lstItems.DoubleClick += new System.EventHandler(this.btnOK_Click);
			// 
			// btnOK
			// 
			this.btnOK.Enabled = false;
			this.btnOK.Location = new System.Drawing.Point(205, 29);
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
			this.btnCancel.Location = new System.Drawing.Point(205, 58);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// SelectFromList
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 240);
			this.ControlBox = false;
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lstItems);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "SelectFromList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Select";
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;

		public SelectFromList()
		{
			InitializeComponent();
		}

		public void SetData(ArrayList data)
		{
			lstItems.Items.Clear();
			// Entries are shown through ToString, and GetVal returns that same text.
			lstItems.Items.AddRange(data.ToArray());
		}

		public void SetData(string[] data)
		{
			lstItems.Items.Clear();
			lstItems.Items.AddRange(data);
		}

		/// <summary>
		/// The prompt shown above the list; the window caption (Text) stays separate.
		/// </summary>
		public void SetTitle(string title)
		{
			lblTitle.Text = title;
		}

		/// <summary>
		/// The chosen entry, or "" when nothing is selected.
		/// </summary>
		public string GetVal()
		{
			if (lstItems.SelectedIndex > -1)
				return lstItems.SelectedItem.ToString();
			return "";
		}

		private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnOK.Enabled = (lstItems.SelectedIndex > -1);
		}

		/// <summary>
		/// btnOK has no DialogResult of its own, so this handler sets it. A double click on the
		/// empty part of the list, with nothing selected, leaves the dialog open.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (lstItems.SelectedIndex > -1)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
