/*
 * Shows the contacts of the current account and of each of its sub-accounts in one list, one row
 * per contact with the Contact kept in the row's Tag. OK or a double click reads that Tag into
 * selectedContact and closes with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

using ObjectCollections;

namespace melroTia
{
	/// <summary>
	/// Picks one of the account's contacts: those of the account itself and of each of its
	/// sub-accounts. OK (or a double click) returns the chosen row's contact in selectedContact,
	/// which stays null when nothing was chosen.
	/// </summary>
	public class contactSelect : Form
	{
		private System.ComponentModel.IContainer components = null;
		public ListView lvContacts;
		private ColumnHeader colAccount;
		private ColumnHeader colType;
		private ColumnHeader colCompany;
		private ColumnHeader colName;
		private ColumnHeader colTown;
		private Button btnOK;
		private Button btnCancel;

		public Contact selectedContact = null;

		public contactSelect()
		{
			// InitializeComponent must run first, because LoadContacts fills lvContacts, which it
			// creates.
			InitializeComponent();
			LoadContacts();
		}

		public void LoadContacts()
		{
			lvContacts.Items.Clear();
			if (Account.thisAccount == null) return;

			AddContacts(Account.thisAccount.Name, Account.thisAccount.Contacts);
			foreach (SubAccount sa in Account.thisAccount.subAccounts)
			{
				AddContacts(sa.Name, sa.Contacts);
			}
		}

		private void AddContacts(string owner, ContactCollection contacts)
		{
			if (contacts == null) return;

			foreach (Contact c in contacts)
			{
				ListViewItem lvi = new ListViewItem(owner);
				lvi.SubItems.Add(c.Type);
				lvi.SubItems.Add(c.Company);
				// Trim drops the joining space when one name part is empty, so "Ann" and "" show
				// "Ann".
				lvi.SubItems.Add((c.FirstName + " " + c.LastName).Trim());
				lvi.SubItems.Add(c.CityTown);
				lvi.Tag = c;
				lvContacts.Items.Add(lvi);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// MultiSelect is off, so at most one row is selected. With none, OK still closes with
			// DialogResult.OK and leaves selectedContact unchanged.
			if (lvContacts.SelectedItems.Count > 0)
				selectedContact = (Contact)lvContacts.SelectedItems[0].Tag;

			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void lvContacts_DoubleClick(object sender, EventArgs e)
		{
			btnOK_Click(sender, e);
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
			this.lvContacts = new System.Windows.Forms.ListView();
			this.colAccount = new System.Windows.Forms.ColumnHeader();
			this.colType = new System.Windows.Forms.ColumnHeader();
			this.colCompany = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colTown = new System.Windows.Forms.ColumnHeader();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvContacts
			// 
			this.lvContacts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvContacts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colAccount,
			this.colType,
			this.colCompany,
			this.colName,
			this.colTown});
			this.lvContacts.FullRowSelect = true;
			this.lvContacts.HideSelection = false;
			this.lvContacts.Location = new System.Drawing.Point(12, 12);
			this.lvContacts.MultiSelect = false;
			this.lvContacts.Name = "lvContacts";
			this.lvContacts.Size = new System.Drawing.Size(520, 260);
			this.lvContacts.TabIndex = 0;
			this.lvContacts.View = System.Windows.Forms.View.Details;
			this.lvContacts.DoubleClick += new System.EventHandler(this.lvContacts_DoubleClick);
			// 
			// columns
			// 
			this.colAccount.Text = "Account";
			this.colAccount.Width = 100;
			this.colType.Text = "Type";
			this.colType.Width = 70;
			this.colCompany.Text = "Company";
			this.colCompany.Width = 120;
			this.colName.Text = "Name";
			this.colName.Width = 120;
			this.colTown.Text = "City/Town";
			this.colTown.Width = 100;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(376, 282);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(457, 282);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// contactSelect
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(544, 319);
			this.Controls.Add(this.lvContacts);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "contactSelect";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Address";
			this.ResumeLayout(false);
		}
	}
}
