/*
 * Dialog for editing a comma-separated sort order in which each entry is a field name followed by
 * ASC or DESC. The caller sets data before showing it. Load splits data into a checked list where
 * a checked row means DESC. The toolbar adds fields taken from Filter.filterItems and moves the
 * selected row, and OK joins the rows back into data with commas. The ItemCheck handler rewrites
 * an entry's suffix whenever its check changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ObjectCollections
{
    public class EditFilterOrder : Form
    {
        private ToolStrip tsMain;
        private ToolStripButton tsbAdd;
        private ToolStripButton tsbRemove;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbOK;
        private ToolStripButton tsbUp;
        private ToolStripButton tsbDown;
        private ToolStripSeparator toolStripSeparator2;
        private CheckedListBox lbItems;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditFilterOrder));
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUp = new System.Windows.Forms.ToolStripButton();
            this.tsbDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbOK = new System.Windows.Forms.ToolStripButton();
            this.lbItems = new System.Windows.Forms.CheckedListBox();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbRemove,
            this.toolStripSeparator1,
            this.tsbUp,
            this.tsbDown,
            this.toolStripSeparator2,
            this.tsbOK});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(292, 36);
            this.tsMain.TabIndex = 7;
            this.tsMain.Text = "toolStrip1";
            // 
            // tsbAdd
            // 
            this.tsbAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbAdd.Image")));
            this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Size = new System.Drawing.Size(30, 33);
            this.tsbAdd.Text = "Add";
            this.tsbAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbAdd.ToolTipText = "Add Filter Element";
            this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbRemove
            // 
            this.tsbRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsbRemove.Image")));
            this.tsbRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.Size = new System.Drawing.Size(50, 33);
            this.tsbRemove.Text = "Remove";
            this.tsbRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbRemove.ToolTipText = "Remove selected Filter Element";
            this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
            // 
            // tsbUp
            // 
            this.tsbUp.Image = ((System.Drawing.Image)(resources.GetObject("tsbUp.Image")));
            this.tsbUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUp.Name = "tsbUp";
            this.tsbUp.Size = new System.Drawing.Size(24, 33);
            this.tsbUp.Text = "Up";
            this.tsbUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbUp.ToolTipText = "Remove selected Filter Element";
            this.tsbUp.Click += new System.EventHandler(this.tsbUp_Click);
            // 
            // tsbDown
            // 
            this.tsbDown.Image = ((System.Drawing.Image)(resources.GetObject("tsbDown.Image")));
            this.tsbDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDown.Name = "tsbDown";
            this.tsbDown.Size = new System.Drawing.Size(38, 33);
            this.tsbDown.Text = "Down";
            this.tsbDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbDown.ToolTipText = "Remove selected Filter Element";
            this.tsbDown.Click += new System.EventHandler(this.tsbDown_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 36);
            // 
            // tsbOK
            // 
            this.tsbOK.Image = ((System.Drawing.Image)(resources.GetObject("tsbOK.Image")));
            this.tsbOK.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOK.Name = "tsbOK";
            this.tsbOK.Size = new System.Drawing.Size(25, 33);
            this.tsbOK.Text = "OK";
            this.tsbOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbOK.ToolTipText = "Exit Edit Filter";
            this.tsbOK.Click += new System.EventHandler(this.tsbOK_Click);
            // 
            // lbItems
            // 
            this.lbItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbItems.FormattingEnabled = true;
            this.lbItems.Location = new System.Drawing.Point(0, 36);
            this.lbItems.Name = "lbItems";
            this.lbItems.Size = new System.Drawing.Size(292, 229);
            this.lbItems.TabIndex = 9;
            this.lbItems.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbItems_ItemCheck);
            // 
            // EditFilterOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.ControlBox = false;
            this.Controls.Add(this.lbItems);
            this.Controls.Add(this.tsMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "EditFilterOrder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Filter Order";
            this.Load += new System.EventHandler(this.EditFilterOrder_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        public string data = "";

        public EditFilterOrder()
        {
            InitializeComponent();
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            SelectFromList sel = new SelectFromList();
            // Every new entry starts ascending, with " ASC" appended to the chosen field name.
            ArrayList orderNames = new ArrayList(Filter.filterItems); 
            sel.SetData(orderNames);
            sel.Text = "Select Order item";
            if (sel.ShowDialog() == DialogResult.OK)
            {
                lbItems.Items.Add(sel.GetVal() + " ASC");
            }
        }

        private void tsbRemove_Click(object sender, EventArgs e)
        {
        
        }

        private void tsbUp_Click(object sender, EventArgs e)
        {
            // Requiring an index above 0 excludes both the first row and no selection. The row
            // above is removed and reinserted at the selected index; with selection 2, row 1 moves
            // to 2 and the selected row moves up to 1.
            if(lbItems.SelectedIndex > 0)
            {
                int i = lbItems.SelectedIndex;
                string val = lbItems.Items[i - 1].ToString();
                lbItems.Items.RemoveAt(i - 1);
                lbItems.Items.Insert(i, val);
                // Rows that are removed and reinserted come back unchecked, so checks are
                // reapplied from the DESC text.
                UpdateCheckBoxes();
            }
        }

        private void tsbDown_Click(object sender, EventArgs e)
        {
            // Excludes no selection and the last row, which has nowhere to move.
            if (lbItems.SelectedIndex > -1 && lbItems.SelectedIndex < lbItems.Items.Count - 1)
            {
                int i = lbItems.SelectedIndex;
                string val = lbItems.Items[i].ToString();
                lbItems.Items.RemoveAt(i);
                lbItems.Items.Insert(i + 1, val);
                UpdateCheckBoxes();
            }
        }

        private void tsbOK_Click(object sender, EventArgs e)
        {
            // The order of rows in the list becomes the order written to data.
            ArrayList arrFinal = new ArrayList(lbItems.Items);

            data = Common.textParser.FromArray(arrFinal, ",");
            Close();
        }

        private void EditFilterOrder_Load(object sender, EventArgs e)
        {
            ArrayList arr = Common.textParser.ToArray(data, ",");
            lbItems.Items.AddRange(arr.ToArray());
            UpdateCheckBoxes();
        }

        private void UpdateCheckBoxes()
        {
            for (int i = 0; i < lbItems.Items.Count; i++)
            {
                string strVal = lbItems.Items[i].ToString();
                // Rows are only ever checked here, never unchecked. Checking raises ItemCheck,
                // which rewrites ASC to DESC and leaves text that already has DESC unchanged.
                if (strVal.IndexOf("DESC") != -1)
                    lbItems.SetItemChecked(i, true);
            }
        }

        private void lbItems_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string strVal = lbItems.Items[e.Index].ToString();
            if (e.NewValue == CheckState.Checked)
            {
                // String.Replace changes every occurrence within the entry, not just the trailing
                // suffix.
                strVal = strVal.Replace("ASC", "DESC");
            }
            else
            {
                strVal = strVal.Replace("DESC", "ASC");
            }

            lbItems.Items[e.Index] = strVal;
        }


    }
}
