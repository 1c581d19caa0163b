/*
 * A WinForms control that shows one archive package as the root of a tree, with the package's
 * contents as its children, and lets the user move those children and write them back to the
 * archive tables. InsertPackage makes the package node the root and loads as children the
 * tableArchive rows whose column 11 holds the package name. Dragging a node onto the tree or
 * pressing Unpack moves it to a new parent and rewrites its column 11 to that parent's name.
 * SaveNode and SavePackage then walk the tree and store each node's itemVal record. Node Tags
 * carry those records, and node 0 is always treated as the package.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using newDB;
using ObjectCollections;
using Common;

namespace melroTia
{
    public class ControlArchiveUnpackPackage : myClient
    {
        /// <summary>
        /// Tree that `tree` wraps; its first root node is treated as the package by the drop,
        /// unpack and contact code.
        /// </summary>
        private System.Windows.Forms.TreeView tvObjects;
        private System.Windows.Forms.ToolStrip tsWorkArea;
        public System.Windows.Forms.ToolStripButton tsbFinish;
        private ToolStripButton tsbUnpack;
        private ToolStripSeparator toolStripSeparator3;

        /// <summary>
        /// Public and set from outside; while it stays null, DrawParserItems draws nothing.
        /// </summary>
        public Parser parser = null;
        public FunctionArchive function = null;
        /// <summary>
        /// Top offset for the first parser row; rows then step down 30 pixels each.
        /// </summary>
        public int yParserStart = 5;
        public int functionControlItemCount = 0;
        public myTree tree = null;
        /// <summary>
        /// Target parent for Unpack; while it is null, pressing Unpack does nothing.
        /// </summary>
        public TreeNode packageGoodsInNode = null;
        public TreeNode packageTransitInNode = null;
        /// <summary>
        /// Holds the package record's column 11 value, captured by SavePackage just before saving.
        /// </summary>
        private string destID = "";
        private System.ComponentModel.IContainer components = null;

        public ControlArchiveUnpackPackage()
        {
            InitializeComponent();

            // The image list comes from ObjectCollections.Object.imageList. Its path is pointed at
            // the archive-object folder before each ArchiveObject's image is registered under its
            // name.
            tree = new myTree(tvObjects, "/images/objects/");
            tree.ImageList = ObjectCollections.Object.imageList;
            tree.ImageList.path = "/images/archiveobjects/";
            foreach (ArchiveObject o in ArchiveObject.list)
            {
                tree.ImageList.AddIndex(o.Image, o.Name);
            }
            // Keeps the first function whose Type is "Archive" and casts it to FunctionArchive;
            // stays null if there is none.
            foreach (FunctionBase f in FunctionBase.list)
            {
                if (f.Type == "Archive")
                {
                    this.function = (FunctionArchive)f;
                    break;
                }
            }

            Item.ResetItems();
        }

        /// <summary>
        /// Adds the package as a root node, then builds one child per tableArchive row that links
        /// to it. For a package named O'Neil the filter becomes s11 = 'O''Neil', because doubling
        /// the quote keeps the name inside the SQL literal.
        /// </summary>
        public void InsertPackage(TreeNode tnPackage)
        {
            tree.Nodes.Add(tnPackage);

            tableArchive tablearchive = new tableArchive();
            string sqlFilter = string.Format("s{0} = '{1}'", 11, tnPackage.Name.Replace("'", "''"));
            System.Collections.ArrayList tableList = tablearchive.GetFilteredObjects(sqlFilter);
            foreach (itemVal r in tableList)
            {
                // Column 0 holds the node key and default label; column 1 holds the object type
                // name used for formatting and the image.
                string formatData = r.GetVal(0.ToString());
                string objectName = r.GetVal(1.ToString());
                ObjectCollections.Object obj = (ObjectCollections.Object)ObjectCollections.Object.list.FromName(objectName);
                // If the object type is unknown or has no field format, the raw column 0 text is shown
                // as the node label instead of the formatted fields.
                if (obj != null && obj.FieldFormat != "")
                {
                    string items = obj.FieldFormat;
                    items = Item.ConvertNamesToID(items);
                    formatData = r.ConvertIDsToValues(items);
                }

                // The parent is found by the package node's name, and the row record is handed to
                // the new node so later moves and saves can reach it.
                TreeNode tnChild = tree.AddNode(tnPackage.Name, r.GetVal(0), formatData, objectName, r);
            }
        }

        // print the parser items.
        public void DrawParserItems()
        {
            if (parser == null) return;
            this.y = yParserStart;
            // x is declared in the control

            System.Windows.Forms.TextBox edit = null;
            System.Windows.Forms.ComboBox cb = null;
            System.Windows.Forms.Button btn = null;

            itemVal list = new itemVal();
            parser.GetAllItems(ref list);
            for (int i = 0; i < list.Count(); i++)
            {
                Item item = (Item)Item.list.FromName(list.GetName(i));

                // print the class name
                this.x = 5;
                // Moves the label down 3 pixels to line up with the editor, then restores y so the
                // editor sits at the row's own height.
                y += 3;
                AddLabel(item.Name, 120);
                y -= 3;

                this.x = 120 + 10;
                switch (item.ControlType)
                {
                    case "EditBox":
                        edit = AddTextBox(item.Name, false, 140);
                        edit.Text = item.value;
                        edit.Leave += new EventHandler(this.txt_Leave);
                        break;

                    case "DropDown":
                        cb = AddComboBox(item.Name, item.Data, item.value, 140);
                        cb.SelectedValueChanged += new EventHandler(this.cb_Changed);
                        break;
                }

                // next line
                this.y += 30;
            }
        }

        private void ControlArchiveUnpackObject_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the tree filling the control below the toolbar; the height is reduced by the
        /// toolbar height so the tree is not clipped.
        /// </summary>
        private void ControlArchiveUnpackObject_Resize(object sender, EventArgs e)
        {
            tvObjects.Left = 0;
            tvObjects.Top = tsWorkArea.Bottom;
            tvObjects.Height = Height - tsWorkArea.Height;
            tvObjects.Width = Width;
        }

        public void NewCode(string code)
        {
        }

        public Parser GetParser()
        {
            Parser p = null;
            return p;
        }

        public void UpdateParser()
        {
        }

        public void ButtonClicked(ToolStripButton button)
        {
            switch (button.Text)
            {
                case "Add":
                    break;
            }
        }

        public void txt_Enter(object sender, EventArgs e)
        {
        }

        public void txt_Leave(object sender, EventArgs e)
        {
        }

        public void cb_Changed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Accepts whatever effect the drag source allows; only a Move is acted on in DragDrop.
        /// </summary>
        private void tvObjects_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Expects the dragged data to be a TreeNode and re-parents it under the package root.
        /// </summary>
        private void tvObjects_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode tn = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (e.Effect == DragDropEffects.Move)
            {
                // remove the node from the original.
                tn.Remove();

                // Add the node to the Package. It is always 1st parent
                if (tvObjects.Nodes.Count > 0)
                {
                    TreeNode tnPackage = (TreeNode)tvObjects.Nodes[0];
                    tnPackage.Nodes.Add(tn);

                    // Point the record at the package
                    itemVal r = myTree.GetTagRecord(tn);
                    // Column 11 is the parent link, so after this change InsertPackage would list
                    // the record under this package.
                    if (r != null)
                    {
                        r.SetVal(11.ToString(), tnPackage.Name);
                    }
                    tvObjects.ExpandAll();
                }
            }
        }

        private void grpAddObjects_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the root node's Tag as a Contact, or null when the tree is empty.
        /// </summary>
        public Contact GetPackageContact()
        {
            if (tvObjects.Nodes.Count > 0)
                return (Contact)tvObjects.Nodes[0].Tag;
            return null;
        }

        /// <summary>
        /// Edits the root record in a contactEdit dialog and keeps the edited record only if the
        /// user confirms with OK.
        /// </summary>
        private void tsbAddress_Click(object sender, EventArgs e)
        {
            if (tree.Nodes.Count > 0)
            {
                itemVal o = (itemVal)tree.Nodes[0].Tag;
                contactEdit dlg = new contactEdit(ref o);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    tree.Nodes[0].Tag = o;
                }
            }
        }

        /// <summary>
        /// Chooses the target table by column 1: a name found in ArchiveObject.list goes to
        /// tableArchiveConfig, anything else to tableArchive. Every node is also written to
        /// tableFullData. Children are saved after their parent, depth-first.
        /// </summary>
        public void SaveNode(TreeNode tn)
        {
            itemVal r = (itemVal)tn.Tag;
            string name = r.GetVal(1.ToString());
            string nodeName = r.GetVal(0.ToString());
            ArchiveObject o = (ArchiveObject)ArchiveObject.list.FromName(name);
            if (o != null)
            {
                tableArchiveConfig tablearchiveconfig = new tableArchiveConfig();
                tablearchiveconfig.AddRecord(r, nodeName);
            }
            else
            {
                tableArchive tablearchive = new tableArchive();
                tablearchive.AddRecord(r, nodeName);
            }
            tableFullData tablefulldata = new tableFullData();
            tablefulldata.AddRecord(r, nodeName);

            foreach (TreeNode n in tn.Nodes) SaveNode(n);
        }

        /// <summary>
        /// Saves the whole package through SaveNode's recursion, starting from the root; an empty
        /// tree saves nothing.
        /// </summary>
        public void SavePackage()
        {
            if (tree.Nodes.Count > 0)
            {
                // Save the Package
                TreeNode tn = tree.Nodes[0];
                itemVal r = (itemVal)tn.Tag;
                destID = r.GetVal(11.ToString());
                SaveNode(tn);
            }
        }

        /// <summary>
        /// Moves the selected node, other than the package root, under packageGoodsInNode. It
        /// relinks column 11 to that node and saves the moved node and its subtree at once.
        /// </summary>
        private void tsbUnpack_Click(object sender, EventArgs e)
        {
            TreeNode tn = tvObjects.SelectedNode;
            if (tn != null)
            {
                if (tn != tvObjects.Nodes[0])
                {
                    if (packageGoodsInNode != null)
                    {
                        tn.Remove();
                        itemVal r = (itemVal)tn.Tag;
                        if (r != null)
                        {
                            packageGoodsInNode.Nodes.Add(tn);
                            r.SetVal(11.ToString(), packageGoodsInNode.Name);
                            SaveNode(tn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases designer-created components before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar with the Unpack and Finish buttons, and sets the tree to accept drops
        /// and route them to the drag handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlArchiveUnpackPackage));
            this.tvObjects = new System.Windows.Forms.TreeView();
            this.tsWorkArea = new System.Windows.Forms.ToolStrip();
            this.tsbUnpack = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFinish = new System.Windows.Forms.ToolStripButton();
            this.tsWorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvObjects
            // 
            this.tvObjects.AllowDrop = true;
            this.tvObjects.BackColor = System.Drawing.Color.Ivory;
            this.tvObjects.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvObjects.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.tvObjects.Location = new System.Drawing.Point(12, 91);
            this.tvObjects.Name = "tvObjects";
            this.tvObjects.Size = new System.Drawing.Size(306, 211);
            this.tvObjects.TabIndex = 0;
            this.tvObjects.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvObjects_DragDrop);
            this.tvObjects.DragOver += new System.Windows.Forms.DragEventHandler(this.tvObjects_DragOver);
            // 
            // tsWorkArea
            // 
            this.tsWorkArea.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsWorkArea.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbUnpack,
            this.toolStripSeparator3,
            this.tsbFinish});
            this.tsWorkArea.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tsWorkArea.Location = new System.Drawing.Point(0, 0);
            this.tsWorkArea.Name = "tsWorkArea";
            this.tsWorkArea.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsWorkArea.Size = new System.Drawing.Size(321, 36);
            this.tsWorkArea.TabIndex = 5;
            this.tsWorkArea.Text = "toolStrip3";
            // 
            // tsbUnpack
            // 
            this.tsbUnpack.Image = ((System.Drawing.Image)(resources.GetObject("tsbUnpack.Image")));
            this.tsbUnpack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUnpack.Name = "tsbUnpack";
            this.tsbUnpack.Size = new System.Drawing.Size(46, 33);
            this.tsbUnpack.Text = "Unpack";
            this.tsbUnpack.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbUnpack.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbUnpack.Click += new System.EventHandler(this.tsbUnpack_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 36);
            // 
            // tsbFinish
            // 
            this.tsbFinish.Image = ((System.Drawing.Image)(resources.GetObject("tsbFinish.Image")));
            this.tsbFinish.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFinish.Name = "tsbFinish";
            this.tsbFinish.Size = new System.Drawing.Size(38, 33);
            this.tsbFinish.Text = "Finish";
            this.tsbFinish.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbFinish.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbFinish.ToolTipText = "Save added objects and finish";
            // 
            // ControlArchiveUnpackPackage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tsWorkArea);
            this.Controls.Add(this.tvObjects);
            this.Name = "ControlArchiveUnpackPackage";
            this.Size = new System.Drawing.Size(321, 463);
            this.Load += new System.EventHandler(this.ControlArchiveUnpackObject_Load);
            this.Resize += new System.EventHandler(this.ControlArchiveUnpackObject_Resize);
            this.tsWorkArea.ResumeLayout(false);
            this.tsWorkArea.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
