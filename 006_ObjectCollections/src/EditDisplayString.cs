/*
 * Dialog for editing a display string in which item references show as {Name} in the text box but
 * are kept in data in the form Item.ConvertIDToNames and Item.ConvertNamesToID translate between.
 * Callers call SetData before showing it and read data after an OK result. Cancel leaves data as
 * it was set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObjectCollections
{
    public class EditDisplayString : Form
    {
        private Button btnOK;
        private TextBox txtData;
        private Button btnCancel;
        private ListBox lstItems;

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
            this.btnOK = new System.Windows.Forms.Button();
            this.txtData = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lstItems = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(205, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtData
            // 
            this.txtData.BackColor = System.Drawing.Color.LightYellow;
            this.txtData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtData.Location = new System.Drawing.Point(12, 12);
            this.txtData.Multiline = true;
            this.txtData.Name = "txtData";
            this.txtData.Size = new System.Drawing.Size(268, 57);
            this.txtData.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(205, 199);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lstItems
            // 
            this.lstItems.FormattingEnabled = true;
            this.lstItems.Location = new System.Drawing.Point(12, 75);
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new System.Drawing.Size(187, 147);
            this.lstItems.TabIndex = 4;
            this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
            // 
            // EditDisplayString
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 231);
            this.ControlBox = false;
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtData);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "EditDisplayString";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Object Display Text";
            this.Load += new System.EventHandler(this.EditDisplayString_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        public string data = "";

        public EditDisplayString()
        {
            InitializeComponent();
            // The list offers every name in Item.list; picking one appends it in braces to the
            // text.
            lstItems.Items.AddRange(Item.list.GetAllNames());
        }

        public void SetData(string _data)
        { 
            data = _data;
            txtData.Text = Item.ConvertIDToNames(data);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The text is converted back to the stored form only on OK.
            data = Item.ConvertNamesToID(txtData.Text);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel carries DialogResult.Cancel, so closing here returns Cancel with data
            // untouched.
            Close();
        }

        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstItems.SelectedIndex > -1)
                txtData.Text += "{" + lstItems.SelectedItem.ToString() + "}";
        }

        private void EditDisplayString_Load(object sender, EventArgs e)
        {

        }


    }
}
