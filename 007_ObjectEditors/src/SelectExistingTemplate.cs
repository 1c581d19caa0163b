/*
 * Modal picker that lists every template in Template.list whose DeviceType equals the type passed
 * to the constructor, each shown with a rendered preview. Double-clicking copies the selected
 * item's text into selectedTemplateName and closes the form, so the caller reads that field after
 * ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObjectCollections;
using Common;

namespace ObjectEditors
{
    public class SelectExistingTemplate : Form
    {
        System.Windows.Forms.ListView lvTemplates;
        string templateType;
        /// <summary>
        /// Stays "" if the form closes with no item selected.
        /// </summary>
        public string selectedTemplateName = "";

        #region Form Defined

        private System.ComponentModel.IContainer components = null;

        #endregion

        public SelectExistingTemplate(string templateType)
        {
            InitializeComponent();
            this.templateType = templateType;
        }

        /// <summary>
        /// Takes the first selected item, since MultiSelect is off. The form closes even when
        /// nothing is selected.
        /// </summary>
        private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lvTemplates.SelectedItems.Count > 0)
            {
                selectedTemplateName = lvTemplates.SelectedItems[0].Text;
            }
            this.Close();
        }

        /// <summary>
        /// Preview slots are 162×39 by default and 256×256 for "SlideMate". SlideMate previews are
        /// drawn at 300×300 and scaled down by the ImageList. Each match adds one image and one
        /// item whose image index is num, which keeps pictures and names aligned. A matching
        /// template of any type other than PrintMate or SlideMate adds nothing.
        /// </summary>
        private void SelectExistingTemplate_Load(object sender, EventArgs e)
        {
            ImageList imageList = new ImageList();
            imageList.ImageSize = new System.Drawing.Size(162, 39);
            if (templateType == "SlideMate")
            {
                imageList.ImageSize = new System.Drawing.Size(256, 256);
            }

            int num = 0;
            ObjectCollections.myBitmap mybmp;
            foreach (ObjectCollections.Template t in Template.list)
            {
                if (t.DeviceType == templateType)
                {
                    switch (t.DeviceType)
                    {
                        case "PrintMate":

                            mybmp = new ObjectCollections.myBitmap(162, 39);
                            mybmp.Draw(t, Color.White, false);
                            imageList.Images.Add(mybmp.b);
                            lvTemplates.Items.Add(t.Name, num);
                            num++;
                            break;

                        case "SlideMate":

                            mybmp = new ObjectCollections.myBitmap(300, 300);
                            mybmp.Draw(t, Color.White, false);
                            imageList.Images.Add(mybmp.b);
                            lvTemplates.Items.Add(t.Name, num);
                            num++;
                            break;
                    }
                }
            }
            lvTemplates.LargeImageList = imageList;
            lvTemplates.SmallImageList = imageList;

            // Preselects the first item so a double-click on the list picks something even before
            // the user clicks an entry.
            if (num > 0) lvTemplates.Items[0].Selected = true;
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
            this.lvTemplates = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // lvTemplates
            // 
            this.lvTemplates.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvTemplates.Location = new System.Drawing.Point(0, 0);
            this.lvTemplates.MultiSelect = false;
            this.lvTemplates.Name = "lvTemplates";
            this.lvTemplates.Size = new System.Drawing.Size(373, 307);
            this.lvTemplates.TabIndex = 1;
            this.lvTemplates.UseCompatibleStateImageBehavior = false;
            this.lvTemplates.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick);
            // 
            // SelectExistingTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 307);
            this.ControlBox = false;
            this.Controls.Add(this.lvTemplates);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SelectExistingTemplate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select template";
            this.Load += new System.EventHandler(this.SelectExistingTemplate_Load);
            this.ResumeLayout(false);

        }
    }

}
