/*
 * Shows a filtered set of records either as a flat grid or as a parent/child tree on a function
 * screen with toolbar buttons. Init hides both views and starts a one-shot timer. Its tick builds
 * the grid columns and the tree helper on the first run only, then calls Redraw. Redraw loads
 * records for the current mode, rebuilds the static treeItem.list and draws the active view. The
 * toolbar toggle switches between RedrawGrid, which reads the cached data list, and RedrawTree,
 * which reads treeItem.list. Clicks in either view set selectedID, which GetSelectedID hands back.
 */
namespace melroTia {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ObjectEditors;
    using ObjectCollections;
    using Common;
    using System.Data.SqlClient;
    using newDB;

    public class ControlViewGrid : BaseFunctionScreen {

        public const string VIEW_TYPE_GRID = "Grid";
        public const string VIEW_TYPE_TREE = "Tree";
        public const string VIEW_MODE_VIEW = "view";
        public const string VIEW_MODE_HISTORY = "history";

        /// <summary>
        /// Column ids (s&lt;id&gt;) of the data tables the grid filters on: the system item ids.
        /// </summary>
        public enum t_fields {
            work_id = Item.SYSTEM_ITEM_ID,
            user_name = Item.SYSTEM_ITEM_USER
        }

        /// <summary>
        /// Wraps dgView. Its columns are added lazily on the first timer tick, one per entry of
        /// Item.list, so GetColumnCount() stays 0 until then.
        /// </summary>
        public sessionGrid session = null;
        public string filter = "";
        public string viewType = VIEW_TYPE_TREE;
        /// <summary>
        /// Records loaded by the last Redraw. RedrawGrid reads this list again when the toolbar
        /// toggles back to the grid, so toggling does not reload.
        /// </summary>
        private ArrayList data = null;
        public string mode = "";
        private System.Windows.Forms.DataGrid dgView;
        private System.Windows.Forms.TreeView tvView;
        public myTree tree = null;
        /// <summary>
        /// Set by tree selection (the node's Name) or by a grid click (the record value under key
        /// 0). It stays as it was when a click lands outside any row.
        /// </summary>
        public string selectedID = "";
        private Image imgGrid = null;
        private Image imgTree = null;
        private System.Windows.Forms.ToolStripButton tsbGridTree = null;
        private System.Windows.Forms.Timer timer1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Both toggle images are loaded once here and swapped onto the toggle button later;
        /// Image.FromFile throws if either file is absent.
        /// </summary>
        public ControlViewGrid() {
            InitializeComponent();
            session = new sessionGrid(dgView);
            imgGrid = System.Drawing.Image.FromFile(Common.myConstants.folderImages + "grid32.png");
            imgTree = System.Drawing.Image.FromFile(Common.myConstants.folderImages + "tree32.png");
            }
        public override void SetFilter(string filter) {
            this.filter = filter;
            }
        /// <summary>
        /// History mode forces the grid view. DrawMainButtons adds no toggle button in that mode,
        /// so history can only be shown as a grid.
        /// </summary>
        public override void SetMode(string mode) {
            this.mode = mode;
            switch (mode) {
                case VIEW_MODE_HISTORY: {
                        viewType = VIEW_TYPE_GRID;
                    }
                    break;
                }
            }
        public override string GetSelectedID() {
            return selectedID;
            }
        /// <summary>
        /// The toggle button is labelled with the view it switches to, not the one showing. In tree
        /// view it reads "Grid", and ButtonClicked dispatches on that text.
        /// </summary>
        public void DrawMainButtons() {
            ClearButtons();
            ToolStripButton tsb;
            tsb = this.AddButton("Back", Common.myConstants.folderImages + "back32.png");
            if (this.mode == VIEW_MODE_VIEW)
                tsb = this.AddButton("History", Common.myConstants.folderImages + "history32.png");
            if (this.mode != VIEW_MODE_HISTORY) {
                AddSeparator();
                switch (this.viewType) {
                    case VIEW_TYPE_TREE: {
                            tsbGridTree = this.AddButton(VIEW_TYPE_GRID, "");
                            tsbGridTree.Image = imgGrid;
                        }
                        break;
                    case VIEW_TYPE_GRID: {
                            tsbGridTree = this.AddButton(VIEW_TYPE_TREE, "");
                            tsbGridTree.Image = imgTree;
                        }
                        break;
                    }
                }
            AddSeparator();
            tsb = this.AddButton("Log Off", Common.myConstants.folderImages + "logoff32.png");
            }

        /// <summary>
        /// Only the two view-type labels are handled here; a button with any other text does
        /// nothing in this method.
        /// </summary>
        public override void ButtonClicked(System.Windows.Forms.ToolStripButton button) {
            String txt = (string)button.Text;
            switch (txt) {
                case VIEW_TYPE_GRID: {
                        RedrawGrid();
                        viewType = VIEW_TYPE_GRID;
                        // tsbGridTree and button are the same toggle button, so its text and image
                        // flip together to offer the opposite view.
                        tsbGridTree.Text = VIEW_TYPE_TREE;
                        button.Image = imgTree;
                        }
                    break;
                case VIEW_TYPE_TREE: {
                        RedrawTree();
                        viewType = VIEW_TYPE_TREE;
                        tsbGridTree.Text = VIEW_TYPE_GRID;
                        button.Image = imgGrid;
                        }
                    break;
                }
            }
        public override bool doReSize() {
            return true;
            }
        /// <summary>
        /// Drawing is deferred to timer1 so the screen and wait cursor appear first. Redraw sets
        /// the cursor back to Default when it finishes.
        /// </summary>
        public override void Init() {
            this.Parent.Cursor = Cursors.WaitCursor;
            checkSize();
            dgView.Visible = false;
            tvView.Visible = false;
            DrawMainButtons();
            timer1.Start();
            }

        private void timer1_Tick(object sender, System.EventArgs e) {
            // Stopped first so the tick runs only once per Init.
            timer1.Stop();
            // The columns and the tree are created together on the first tick only. Every later
            // Init reuses them, and tree stays null before that tick.
            if (session.GetColumnCount() == 0) {
                foreach (Item i in Item.list) {
                    session.AddColumn(i.Name, typeof(string));
                    }
                tree = new myTree(tvView, "/images/objects/");
                tree.ImageList = ObjectCollections.Object.imageList;
            }
            Redraw();
        }

        public void Redraw() {
            // View mode reads tableData and history mode reads tableFullData, both with the same
            // filter. Any other mode leaves data unchanged.
            switch (mode) {
                case VIEW_MODE_VIEW: {
                        tableData t = new tableData();
                        data = t.GetFilteredObjects(filter);
                        break;
                    }
                case VIEW_MODE_HISTORY: {
                        tableFullData t = new tableFullData();
                        data = t.GetFilteredObjects(filter);
                        break;
                    }
                }
            // treeItem.list is static and shared by every instance, so it is cleared and rebuilt
            // from data on each redraw.
            treeItem.list.Clear();
            foreach (itemVal iv in data) {
                treeItem.Add(iv);
                }
            switch (viewType) {
                case VIEW_TYPE_GRID: {
                        RedrawGrid();
                    }
                    break;
                case VIEW_TYPE_TREE: {
                        RedrawTree();
                    }
                    break;
                }
            this.Parent.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Depth-first: each item whose parent id equals ti.id is added under that parent, then its
        /// own children are added. Every level scans the whole list.
        /// </summary>
        public void AddChildren(treeItem ti) {
            foreach (treeItem t in treeItem.list) {
                if (t.IsChildOf(ti)) {
                    tree.AddNode(t.parent, t.id, t.text, t.objectType, t.record);
                    AddChildren(t);
                    }
                }
        }
        /// <summary>
        /// Roots are items whose parent id matches no other item's id, including an empty parent.
        /// For example, with A (parent ""), B (parent A) and C (parent X, absent), A and C become
        /// roots and B goes under A.
        /// </summary>
        public void RedrawTree() {
            dgView.Visible = false;
            tvView.Visible = true;
            tvView.Dock = System.Windows.Forms.DockStyle.Fill;
            tvView.Nodes.Clear();
            TreeNode n = null;

            foreach (treeItem ti in treeItem.list) {
                if (!ti.HasParent()) {
                    n = tree.AddNode("", ti.id, ti.text, ti.objectType, ti.record);
                    // draw the children
                    AddChildren(ti);
                    }
                }
            }

        /// <summary>
        /// Builds one row per record and one cell per Item in Item.list order, looking up each
        /// value by the item's id as a string.
        /// </summary>
        public void RedrawGrid() {
            dgView.Dock = System.Windows.Forms.DockStyle.Fill;
            tvView.Visible = false;
            dgView.Visible = true;
            session.ClearRows();
            string val;
            long lVal;
            DateTime d;
            foreach (itemVal g in data) {
                session.OpenAddRow();
                foreach (Item i in Item.list) {
                    val = g.GetVal(i.id.ToString());
                    // Item id 5 holds DateTime ticks as text and is shown as a short date and
                    // time. An empty value is left as is; a non-numeric one makes Int64.Parse
                    // throw.
                    if (i.id == 5 && val != "") {
                        lVal = Int64.Parse(val);
                        d = new DateTime(lVal);
                        val = d.ToShortDateString() + " " + d.ToShortTimeString();
                        }
                    session.AddRowVal(i.Name, val);
                    }
                session.CloseAddRow();
                }
            }
        #region resize
        public override void checkSize() {
            // Fills the parent; the views themselves are docked to Fill when drawn.
            this.Width = this.Parent.Width;
            this.Height = this.Parent.Height;
            }
        #endregion resize
        private void tvView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
            if (tvView.SelectedNode != null) {
                selectedID = tvView.SelectedNode.Name;
                }
        }

        /// <summary>
        /// HitTest gives Row -1 outside data rows, such as on a header or empty area, and those
        /// clicks are ignored.
        /// </summary>
        private void dgView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            DataGrid.HitTestInfo hti = dgView.HitTest(new Point(e.X, e.Y));
            int col = hti.Column;
            int row = hti.Row;
            if (row > -1) {
                Common.itemVal record = session.GetRecord(row);
                selectedID = record.GetVal(0);
                }
            }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                    }
                }
            base.Dispose(disposing);
            }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.dgView = new System.Windows.Forms.DataGrid();
            this.tvView = new System.Windows.Forms.TreeView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgView)).BeginInit();
            this.SuspendLayout();
            // 
            // dgView
            // 
            this.dgView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgView.CaptionVisible = false;
            this.dgView.DataMember = "";
            this.dgView.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgView.Location = new System.Drawing.Point(21, 41);
            this.dgView.Name = "dgView";
            this.dgView.Size = new System.Drawing.Size(172, 260);
            this.dgView.TabIndex = 0;
            this.dgView.Visible = false;
            this.dgView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgView_MouseUp);
            // 
            // tvView
            // 
            this.tvView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvView.Location = new System.Drawing.Point(266, 118);
            this.tvView.Name = "tvView";
            this.tvView.Size = new System.Drawing.Size(197, 208);
            this.tvView.TabIndex = 1;
            this.tvView.Visible = false;
            this.tvView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvView_AfterSelect);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ControlViewGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tvView);
            this.Controls.Add(this.dgView);
            this.Name = "ControlViewGrid";
            this.Size = new System.Drawing.Size(550, 441);
            ((System.ComponentModel.ISupportInitialize)(this.dgView)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// One record flattened for tree building: its own id, parent id, object type and display
        /// text, all read from fixed record keys.
        /// </summary>
        public class treeItem {
            public static ArrayList list = new ArrayList();
            public itemVal record = null;
            public string parent = "";
            public string id = "";
            public string text = "";
            public string objectType = "";
            /// <summary>
            /// Reads key "9" as the parent id, "0" as the id and "1" as the object type. The label
            /// defaults to the id. When the type is known and has a non-empty FieldFormat, that
            /// format's field names are mapped to ids and filled from the record.
            /// </summary>
            public static void Add(itemVal record) {
                treeItem ti = new treeItem();
                treeItem.list.Add(ti);
                ti.record = record;
                ti.parent = record.GetVal(9.ToString());
                ti.id = record.GetVal(0.ToString());
                ti.objectType = record.GetVal(1.ToString());
                ObjectCollections.Object o = (ObjectCollections.Object)ObjectCollections.Object.list.FromName(ti.objectType);
                ti.text = ti.id;
                if (o != null) {
                    if (o.FieldFormat != "") {
                        String idList = Item.ConvertNamesToID(o.FieldFormat);
                        ti.text = record.ConvertIDsToValues(idList);
                        }
                    }
                }
            /// <summary>
            /// True when some other item's id equals this item's parent. An item naming itself as
            /// parent does not count, so it is drawn as a root.
            /// </summary>
            public bool HasParent() {
                foreach (treeItem t in treeItem.list) {
                    if (t != this) {
                        if (t.id == this.parent) {
                            return true;
                            }
                        }
                    }
                return false;
                }
            public bool IsChildOf(treeItem ti) {
                if (ti != this) {
                    if (ti.id == this.parent) {
                        return true;
                        }
                    }
                return false;
                }
            }
        }
    }
