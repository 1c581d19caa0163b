/*
 * Dialog that edits one contact record through input rows built from the Address template. The
 * constructor makes that template the shared current template and hosts a myClient inside the
 * panel; InitInputs then rebuilds one labelled row per Normal or ReadOnly field and fills the text
 * boxes from the record by item ID. Select copies a chosen contact's values into the record and
 * rebuilds the rows. OK writes text box contents back into the record and closes with
 * DialogResult.OK, and Print pushes the text into the shared Item values before printing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ObjectCollections;
using Common;

namespace melroTia
{
	/// <summary>
	/// Summary description for EditAddress.
	/// </summary>
	public class contactEdit : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Panel pnlAddress;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(contactEdit));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.pnlAddress = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(376, 357);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(376, 39);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 3;
            this.btnSelect.Text = "Select...";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(376, 97);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 4;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(376, 68);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(75, 23);
            this.btnNew.TabIndex = 5;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // pnlAddress
            // 
            this.pnlAddress.Location = new System.Drawing.Point(-1, 41);
            this.pnlAddress.Name = "pnlAddress";
            this.pnlAddress.Size = new System.Drawing.Size(371, 343);
            this.pnlAddress.TabIndex = 6;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(6, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(52, 32);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // contactEdit
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(456, 385);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pnlAddress);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "contactEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Address";
            this.Load += new System.EventHandler(this.EditAddress_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
		private System.ComponentModel.IContainer components = null;

		private myClient mc = new myClient();
		private itemVal record = null;
		
		public string subAccount = "";
		/// <summary>
		/// The record is kept in a field, so Select and OK change the same itemVal object the
		/// caller passed in.
		/// </summary>
		public contactEdit(ref itemVal record)
		{
			InitializeComponent();
			this.record = record;
			Template.currentTemplate = (Template) Template.list.FromName("Address");
			mc.client = pnlAddress;
			mc.Visible = false;

			InitInputs();
		}

		public void InitInputs()
		{
			// Without an Address template no rows are built.
			if (Template.currentTemplate == null) return;

			pnlAddress.Controls.Clear();
			pnlAddress.Controls.Add(mc);
			
			mc.y = 5;
			TextBox txt = null;
			ComboBox cb = null;
			Button button = null;

			foreach (field fld in Template.currentTemplate.fields)
			{
				if (fld.UserInput == "Normal" || fld.UserInput == "ReadOnly")
				{
					Item item = (Item) Item.list.FromID(fld.itemID);
					// Each row puts its label at x 5, dropped 3 pixels to line up with its control
					// at x 130, then moves down 30; the first row's control sits at y 5 and the
					// second at y 35.
					mc.x = 5;
					mc.y += 3;
					mc.AddLabel(item.Name, 120);				
					mc.y -= 3;
					mc.x = 130;
					switch (item.ControlType)
					{
						case "EditBox":
							txt = mc.AddTextBox(item.Name, false, 210);
							// The record is keyed by numeric item ID, so the item's name is turned
							// back into its ID to read the value.
							txt.Text = record.GetVal(Item.list.GetID(item.Name).ToString());
							if(fld.UserInput == "ReadOnly") txt.ReadOnly = true;
							break;
						case "DropDown":
							// Drop-downs start at the item's default value, not the record's
							// value.
							cb = mc.AddComboBox(item.Name, item.Data, item.DefaultVal, 210);
							break;
						default:
							break;
					}//endswitch

					mc.y += 30;
				}
			}
		}
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		
		private void EditAddress_Load(object sender, System.EventArgs e)
		{
		}
		
		private void btnSelect_Click(object sender, System.EventArgs e)
		{
            contactSelect ad = new contactSelect();
			if (ad.ShowDialog() == DialogResult.OK)
			{
				if (ad.selectedContact != null)
				{
					// Each record key is parsed as an item ID and its value is replaced by the
					// selected contact's value under that item's name; a key that fails to parse
					// or look up is skipped by the empty catch, and the Company value also becomes
					// the sub-account.
					foreach (itemVal.itemval i in record.list)
					{
						try
						{
							int id = int.Parse(i.item);
							string name = Item.list.GetName(id);
							ad.selectedContact.GetVal(name, ref i.val);
							if (name == "Company")
								subAccount = i.val;
						}
						catch
						{
						}
					}
					// Rebuilding the rows shows the copied values, since text boxes are filled
					// only when they are created.
					InitInputs();
				}
			}
		}
		
		private void btnNew_Click(object sender, System.EventArgs e)
		{
		}
		
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			//id the subaccount is the company name if no subaccount
			if (subAccount == "")
			{
				TextBox txt = (TextBox)mc.GetControl("Company");
				if (txt != null) subAccount = txt.Text;
			}

			// Copy the edited text back into the record. Keys are numeric item ids.
			foreach (itemVal.itemval i in record.list)
			{
				try
				{
					string name = Item.list.GetName(int.Parse(i.item));
					TextBox edit = mc.GetControl(name) as TextBox;
					// Only text boxes are read back, so entries without a matching text box keep
					// their earlier value.
					if (edit != null) i.val = edit.Text;
				}
				catch
				{
				}
			}

			DialogResult = DialogResult.OK;
			Close();
		}
		
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			if (Template.currentTemplate == null) return;

			foreach (field fld in Template.currentTemplate.fields)
			{
				if (fld.UserInput == "Normal" || fld.UserInput == "ReadOnly")
				{
					Item item = (Item) Item.list.FromName(fld.Name);
					if (item != null)
					{
						switch (item.ControlType)
						{
							case "EditBox":
								TextBox txt = (TextBox)mc.GetControl(item.Name);
								if (txt != null)
								{
									// Only text box values are pushed into the shared Item values,
									// which the print then reads back through Item.GetRecord.
									Item.SetValue(item.Name, txt.Text);			
								}
								break;
							case "DropDown":
								break;
							default:
								break;
						}//endswitch
					}
				}
			}
			Template.currentTemplate.doPrint(Item.GetRecord(), false);
		}
	}
}
