/*
 * The constructor fills the list once, so the rows show the AutoInc values as they were when the
 * form opened; reopening gives fresh values. OK only closes the form, and its DialogResult is OK.
 */
using System;
using System.Windows.Forms;

using ObjectCollections;

namespace melroTia
{
	/// <summary>
	/// F4 on the label screen: lists the auto-increment fields of the current template with their
	/// current From and To, how they step and what happens after Add. Read only.
	/// </summary>
	public class ShowAutos : Form
	{
		private System.ComponentModel.IContainer components = null;
		public ListView lvAutos;
		private ColumnHeader colName;
		private ColumnHeader colFrom;
		private ColumnHeader colTo;
		private ColumnHeader colType;
		private ColumnHeader colAfterAdd;
		private Button btnOK;

		public ShowAutos()
		{
			InitializeComponent();
			LoadAutos();
		}

		/// <summary>
		/// One row per field of Template.currentTemplate that is auto with an AutoInc; nothing when
		/// there is no current template.
		/// </summary>
		public void LoadAutos()
		{
			lvAutos.Items.Clear();
			// Without a template the title stays "Autos" and the list is empty.
			if (Template.currentTemplate == null) return;

			Text = "Autos: " + Template.currentTemplate.Name;
			foreach (field f in Template.currentTemplate.fields)
			{
				// Auto must equal "Yes" exactly, case included; a field marked auto but without an
				// AutoInc is left out.
				if (f.Auto == "Yes" && f.ai != null)
				{
					ListViewItem lvi = new ListViewItem(f.Name);
					lvi.SubItems.Add(f.ai.From);
					lvi.SubItems.Add(f.ai.To);
					lvi.SubItems.Add(f.ai.IncrementType);
					lvi.SubItems.Add(f.ai.AfterAdd);
					lvAutos.Items.Add(lvi);
				}
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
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
			this.lvAutos = new System.Windows.Forms.ListView();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colFrom = new System.Windows.Forms.ColumnHeader();
			this.colTo = new System.Windows.Forms.ColumnHeader();
			this.colType = new System.Windows.Forms.ColumnHeader();
			this.colAfterAdd = new System.Windows.Forms.ColumnHeader();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvAutos
			// 
			this.lvAutos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvAutos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colName,
			this.colFrom,
			this.colTo,
			this.colType,
			this.colAfterAdd});
			this.lvAutos.FullRowSelect = true;
			this.lvAutos.GridLines = true;
			this.lvAutos.Location = new System.Drawing.Point(12, 12);
			this.lvAutos.Name = "lvAutos";
			this.lvAutos.Size = new System.Drawing.Size(460, 200);
			this.lvAutos.TabIndex = 0;
			this.lvAutos.View = System.Windows.Forms.View.Details;
			// 
			// columns
			// 
			this.colName.Text = "Name";
			this.colName.Width = 110;
			this.colFrom.Text = "From";
			this.colFrom.Width = 80;
			this.colTo.Text = "To";
			this.colTo.Width = 80;
			this.colType.Text = "Increment";
			this.colType.Width = 85;
			this.colAfterAdd.Text = "After Add";
			this.colAfterAdd.Width = 100;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(397, 222);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ShowAutos
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(484, 259);
			this.Controls.Add(this.lvAutos);
			this.Controls.Add(this.btnOK);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "ShowAutos";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Autos";
			this.ResumeLayout(false);
		}
	}
}
