/*
 * The constructor fills the public fields either from the dropped node or from the node's Tag
 * record, then copies them into the controls. OK copies the controls back into the same fields,
 * which the caller reads after DialogResult.OK. For an existing node, OK itself also renames the
 * tree node and rewrites the XMLData of its Tag record. The quantity and first-unit controls are
 * shown only in numbered-units mode.
 */
using System;
using System.Windows.Forms;

using Common;
using newDB;
using ObjectCollections;

namespace melroTia
{
	/// <summary>
	/// Edits one archive node of the structure editor: its id, the name shown in the tree and
	/// whether objects can be filed in it. Its object type is the archive object it was made from.
	/// firstTime is a node just dropped from the archive object list (its Name is the archive object
	/// name); otherwise it is an existing node whose record is in its Tag, and OK writes the name
	/// back to the node. A node holding one template child (a cabinet with its drawer, a rack with
	/// its shelf) is a container of numbered units: type is then 1 and quantity units are made,
	/// numbered from startID.
	/// </summary>
	public class EditArchiveObject : Form
	{
		public const int TYPE_SINGLE = 0;
		public const int TYPE_NUMBERED_UNITS = 1;

		private System.ComponentModel.IContainer components = null;
		private Label lblID;
		private Label lblName;
		private Label lblObjectType;
		private Label lblQuantity;
		private Label lblStartID;
		public TextBox txtID;
		public TextBox txtName;
		public TextBox txtObjectType;
		public CheckBox chkContainsObjects;
		public NumericUpDown numQuantity;
		public TextBox txtStartID;
		private Button btnOK;
		private Button btnCancel;

		public string id = "";
		public string name = "";
		public string objectType = "";
		/// <summary>
		/// Units are numbered from 1 unless the user changes this.
		/// </summary>
		public string startID = "1";
		public bool containsObjects = false;
		public int quantity = 0;
		public int type = TYPE_SINGLE;

		private TreeNode tn = null;
		/// <summary>
		/// Decides both where the constructor reads its values and whether OK writes back to the
		/// node.
		/// </summary>
		private bool firstTime = true;

		public EditArchiveObject(TreeNode tn, bool firstTime)
		{
			InitializeComponent();
			this.tn = tn;
			this.firstTime = firstTime;

			itemVal record = myTree.GetTagRecord(tn);
			// A node without a Tag record is read like a new drop even when firstTime is false; OK
			// then renames it but, finding no record, writes no XMLData.
			if (firstTime || record == null)
			{
				objectType = tn.Name;
				name = tn.Text;
				ArchiveObject ao = (ArchiveObject)ArchiveObject.list.FromName(objectType);
				// When the lookup gives null, containsObjects stays false.
				if (ao != null) containsObjects = ao.ContainsObjects;
			}
			else
			{
				id = tn.Name;
				name = tn.Text;
				objectType = record.GetVal(((int)tableData.fields.Object).ToString());
				ArchiveObject.otherData od = new ArchiveObject.otherData();
				// For an existing node the flag comes from its stored XML, not from the archive
				// object, so later changes to the archive object do not reach it.
				od.FromXML(record.GetVal(((int)tableData.fields.XMLData).ToString()));
				containsObjects = od.containsObjects;
			}

			// Only a new drop can become numbered units; an existing node never shows quantity or
			// first unit ID.
			if (firstTime && tn.Nodes.Count == 1)
			{
				type = TYPE_NUMBERED_UNITS;
				quantity = 1;
			}

			txtID.Text = id;
			// The id can be typed only for a new node; an existing node keeps its Name as id.
			txtID.ReadOnly = !firstTime;
			txtName.Text = name;
			txtObjectType.Text = objectType;
			chkContainsObjects.Checked = containsObjects;
			numQuantity.Value = quantity;
			txtStartID.Text = startID;
			lblQuantity.Visible = numQuantity.Visible = (type == TYPE_NUMBERED_UNITS);
			lblStartID.Visible = txtStartID.Visible = (type == TYPE_NUMBERED_UNITS);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (txtID.Text.Trim() == "")
			{
				MessageBox.Show("Please enter an id.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			id = txtID.Text.Trim();
			name = txtName.Text;
			// A blank name falls back to the id, e.g. id "A1" with an empty name gives the node
			// text "A1".
			if (name == "") name = id;
			containsObjects = chkContainsObjects.Checked;
			quantity = (int)numQuantity.Value;
			// Taken as typed; it is not checked to be a number.
			startID = txtStartID.Text;

			if (!firstTime)
			{
				tn.Text = name;
				itemVal record = myTree.GetTagRecord(tn);
				if (record != null)
				{
					ArchiveObject.otherData od = new ArchiveObject.otherData();
					// od is freshly made, so the XMLData is replaced by one holding only the name
					// and the contains-objects flag.
					od.name = name;
					od.containsObjects = containsObjects;
					// The record is changed in place inside the node's Tag; nothing is written to
					// a table here.
					record.SetVal(((int)tableData.fields.XMLData).ToString(), od.ToXML());
				}
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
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
			this.lblID = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblObjectType = new System.Windows.Forms.Label();
			this.lblQuantity = new System.Windows.Forms.Label();
			this.lblStartID = new System.Windows.Forms.Label();
			this.txtID = new System.Windows.Forms.TextBox();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtObjectType = new System.Windows.Forms.TextBox();
			this.chkContainsObjects = new System.Windows.Forms.CheckBox();
			this.numQuantity = new System.Windows.Forms.NumericUpDown();
			this.txtStartID = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numQuantity)).BeginInit();
			this.SuspendLayout();
			// 
			// labels
			// 
			this.lblID.Location = new System.Drawing.Point(12, 15);
			this.lblID.Name = "lblID";
			this.lblID.Size = new System.Drawing.Size(100, 20);
			this.lblID.Text = "ID";
			this.lblName.Location = new System.Drawing.Point(12, 45);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(100, 20);
			this.lblName.Text = "Name";
			this.lblObjectType.Location = new System.Drawing.Point(12, 75);
			this.lblObjectType.Name = "lblObjectType";
			this.lblObjectType.Size = new System.Drawing.Size(100, 20);
			this.lblObjectType.Text = "Object type";
			this.lblQuantity.Location = new System.Drawing.Point(12, 135);
			this.lblQuantity.Name = "lblQuantity";
			this.lblQuantity.Size = new System.Drawing.Size(100, 20);
			this.lblQuantity.Text = "Quantity";
			this.lblStartID.Location = new System.Drawing.Point(12, 165);
			this.lblStartID.Name = "lblStartID";
			this.lblStartID.Size = new System.Drawing.Size(100, 20);
			this.lblStartID.Text = "First unit ID";
			// 
			// txtID
			// 
			this.txtID.Location = new System.Drawing.Point(120, 12);
			this.txtID.Name = "txtID";
			this.txtID.Size = new System.Drawing.Size(180, 20);
			this.txtID.TabIndex = 0;
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(120, 42);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(180, 20);
			this.txtName.TabIndex = 1;
			// 
			// txtObjectType
			// 
			this.txtObjectType.Location = new System.Drawing.Point(120, 72);
			this.txtObjectType.Name = "txtObjectType";
			this.txtObjectType.ReadOnly = true;
			this.txtObjectType.Size = new System.Drawing.Size(180, 20);
			this.txtObjectType.TabIndex = 2;
			// 
			// chkContainsObjects
			// 
			this.chkContainsObjects.Location = new System.Drawing.Point(120, 102);
			this.chkContainsObjects.Name = "chkContainsObjects";
			this.chkContainsObjects.Size = new System.Drawing.Size(180, 20);
			this.chkContainsObjects.TabIndex = 3;
			this.chkContainsObjects.Text = "Contains objects";
			// 
			// numQuantity
			// 
			this.numQuantity.Location = new System.Drawing.Point(120, 132);
			this.numQuantity.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.numQuantity.Name = "numQuantity";
			this.numQuantity.Size = new System.Drawing.Size(80, 20);
			this.numQuantity.TabIndex = 4;
			// 
			// txtStartID
			// 
			this.txtStartID.Location = new System.Drawing.Point(120, 162);
			this.txtStartID.Name = "txtStartID";
			this.txtStartID.Size = new System.Drawing.Size(180, 20);
			this.txtStartID.TabIndex = 5;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(144, 200);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(225, 200);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// EditArchiveObject
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(314, 237);
			this.Controls.Add(this.lblID);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblObjectType);
			this.Controls.Add(this.lblQuantity);
			this.Controls.Add(this.lblStartID);
			this.Controls.Add(this.txtID);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.txtObjectType);
			this.Controls.Add(this.chkContainsObjects);
			this.Controls.Add(this.numQuantity);
			this.Controls.Add(this.txtStartID);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditArchiveObject";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Archive Object";
			((System.ComponentModel.ISupportInitialize)(this.numQuantity)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
