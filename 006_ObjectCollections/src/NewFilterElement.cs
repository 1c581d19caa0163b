/*
 * Dialog that adds a named filter element to the grid view of a queue. The constructor fills the
 * type list from Filter.GetAllFilterTypes. OK first trims and checks the name, then looks up the
 * view and rejects a name already in use. After that it creates, numbers and adds the filter. On
 * success, elementName holds the new name and the dialog closes with OK. If any check fails, a
 * message is shown and the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObjectCollections
{
	/// <summary>
	/// Adds a filter element to the logged-in user's view of a queue. The user gives a name and a
	/// filter type; OK creates the filter (Filter.CreateFilter), adds it to that view's filters
	/// and leaves its name in elementName for EditFilter to list. The view is found the same way
	/// EditFilter finds it: the user's GridView named after the queue's device.
	/// </summary>
	public class NewFilterElement : Form
	{
		private Label lblName;
		private TextBox txtName;
		private Label lblType;
		private ComboBox cbType;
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
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblType = new System.Windows.Forms.Label();
			this.cbType = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(12, 15);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(60, 17);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(78, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(202, 20);
			this.txtName.TabIndex = 1;
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(12, 42);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(60, 17);
			this.lblType.TabIndex = 2;
			this.lblType.Text = "Type";
			// 
			// cbType
			// 
			this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.Location = new System.Drawing.Point(78, 39);
			this.cbType.Name = "cbType";
			this.cbType.Size = new System.Drawing.Size(202, 21);
			this.cbType.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(124, 70);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 70);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// NewFilterElement
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 103);
			this.ControlBox = false;
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.cbType);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "NewFilterElement";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "New Filter Element";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components = null;
		private queues que = null;
		public string elementName = "";

		public NewFilterElement(queues que)
		{
			InitializeComponent();
			this.que = que;
			cbType.Items.AddRange(Filter.GetAllFilterTypes());
			// Preselects equal-to, so OK has a type even if the user never opens the list.
			cbType.SelectedItem = Filter.FILTER_TYPE_EQUAL_TO;
		}

		private GridView GetView()
		{
			// The view belongs to the user whose name the monitor holds as logged in; if no such
			// user exists, there is no view.
			User user = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);
			if (user == null)
				return null;
			return (GridView)user.views.FromName(que.deviceName);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string name = txtName.Text.Trim();
			if (name == "")
			{
				MessageBox.Show("Please enter a name for the filter element.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			GridView gdv = GetView();
			if (gdv == null)
			{
				MessageBox.Show("Error, cannot find view: " + que.deviceName);
				return;
			}

			// Filter elements are found by name (EditFilter's list), so a name may be used once.
			if (gdv.filter.filters.NameExists(name))
			{
				MessageBox.Show("A filter element named " + name + " already exists.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			Filter f = Filter.CreateFilter(cbType.SelectedItem.ToString());
			// The id comes from the view's own filter list and is taken before the filter is added
			// to it.
			f.id = gdv.filter.filters.GetNextID();
			f.Name = name;
			gdv.filter.filters.Add(f);

			// Set only on this path, so elementName stays empty unless the dialog ends with OK.
			elementName = name;
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
