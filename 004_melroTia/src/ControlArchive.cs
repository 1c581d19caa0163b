/*
 * Shows an archive as two trees: on the left, archive configuration records such as the account,
 * its sites with their Transit and Goods nodes, and packages; on the right, the objects stored
 * under the selected left node. Init sets up the tree helpers once and starts a short timer. The
 * timer's tick reloads every record from tableArchiveConfig, seeds a default account layout when
 * the table is empty, and rebuilds the left tree through the static treeItem list. Selecting a
 * left node enables Add, Send and Unpack according to the node's kind, then reloads the right tree
 * from tableArchive. Editor controls are opened in pnlInput or splitEdit and kept in the caao,
 * caap, caup, caaao, caaos and caltos fields until their Finish or Cancel handler closes them;
 * codes typed in the toolbar go to whichever editor is open, or are parsed to find and select a
 * matching archive node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common;
using newDB;
using ObjectCollections;
using ObjectEditors;

namespace melroTia
{
	/// <summary>
	/// Summary description for ControlArchive.
	/// </summary>
	public class ControlArchive : BaseFunctionScreen
	{
        /// <summary>
        /// Owns the image lists and the timer created in InitializeComponent, and is disposed with
        /// this control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TreeView tvMain;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TreeView tvObjects;
		private SplitContainer scPackage = new SplitContainer();
		private TreeView tvPackage = null;
		private ImageList ilPagination;
		private Panel pnlInput;
		private Timer timer1;
		private String draggedItemSite = "";
		private System.Windows.Forms.ToolStrip tsMain;
		private System.Windows.Forms.ToolStripButton tsbMainAdd;
		private System.Windows.Forms.ToolStripButton tsbMainAddress;
		private System.Windows.Forms.ToolStrip tsObjectView;
        /// <summary>
        /// Wrapper around tvMain. It stays null until the first Init, which is how Init tells that
        /// one-time setup has not yet run.
        /// </summary>
        private myTree mtvMain = null;
        private myTree mtvObjects = null;

		/// <summary>
		/// Flat copy of one configuration record, with its parent, id, display XML and item type
		/// pulled out so the tree can be built from parent links. The static list holds every
		/// record from the last rebuild, and done marks items already placed in the tree so none is
		/// added twice.
		/// </summary>
		public class treeItem
		{
			/// <summary>
			/// The item is appended to the shared list before its fields are filled, and every
			/// field is read from the record by its Func name.
			/// </summary>
			public static void Add(Common.itemVal record)
			{
				treeItem p = new treeItem();
				list.Add(p);
				p.record = record;
				p.parent = record.GetVal(Func.ArchiveParent.ToString());
				p.id = record.GetVal(Func.id.ToString());
				p.text = record.GetVal(Func.ArchiveData.ToString());
				p.objectType = record.GetVal(Func.ItemType.ToString());
			}

			/// <summary>
			/// Linear scan of the shared list. An item whose parent id matches no other loaded
			/// item, including an empty parent, counts as having no parent and so becomes a root.
			/// </summary>
			public bool HasParent()
			{
				foreach (treeItem testItem in list)
				{
					if (testItem != this)
					{
						if (testItem.id == parent)
						{
							return true;
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Linear scan: true if any other item names this item's id as its parent.
			/// </summary>
			public bool HasChildren()
			{
				foreach (treeItem testItem in list)
				{
					if (testItem != this)
					{
						if (testItem.parent == id)
						{
							return true;
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Compares ids only. An item is never treated as its own child, even when its id
			/// equals its parent.
			/// </summary>
			public bool IsChildOf(treeItem ti)
			{
				if (ti != this)
				{
					if (ti.id == parent)
					{
						return true;
					}
				}
				return false;
			}

			public Common.itemVal record = null;
			public string parent = "";
			public string id = "";
			public string text = "";
			public string objectType = "";
			public bool done = false;
			/// <summary>
			/// Static, so it is shared by every ControlArchive. timer1_Tick clears it before each
			/// reload, which also drops the old done flags.
			/// </summary>
			public static ArrayList list = new ArrayList();
		};

		public class PackageNode
		{
			public Common.itemVal record = null;
			public Contact contact = null;
		}

		/// <summary>
		/// Name of the node last selected in either tree, returned by GetSelectedID.
		/// </summary>
		public string selectedID = "";
		/// <summary>
		/// Each editor field is non-null only while that editor is open. RedrawObjects and NewCode
		/// test these fields to decide where work is routed.
		/// </summary>
		private ControlArchiveAddObject caao = null;
		private ControlArchiveAddPackage caap = null;
		private ControlArchiveUnpackPackage caup = null;
		private ControlArchiveAddArchiveObject caaao = null;
		private ControlArchiveLTObjectSrc caltos = null;
		private ControlArchiveAObjectSrc caaos = null;
		private System.Windows.Forms.ToolStripButton tsbLogOff = null;
		private System.Windows.Forms.ToolStripButton tsbMainSend;
		private System.Windows.Forms.ToolStripButton tsbUnpack;
		private System.Windows.Forms.ImageList imageList1;
		private ToolStripTextBox codeTextBox = null;
		private FunctionBase function = null;
		private SplitContainer splitEdit;

		public void buildSingleFromToMenu(MenuItem mu)
		{
		}

		public void buildAddSubMenu(ref ToolBarButton tbb)
		{
		}

		/// <summary>
		/// Rebuilds the shared toolbar from scratch. The order matters: EnableMainToolbar toggles
		/// every item before the "Code" label, so Edit, WIP, History and their separators are
		/// switched on and off, while the code box, Add and Log Off are left as they are.
		/// </summary>
		public void DrawMainButtons()
		{
			ToolStripButton tsb = null;

            ClearButtons();

			AddButton("Edit", Common.myConstants.folderImages + "edit32.png");
            AddSeparator();
            tsb = AddButton("WIP", Common.myConstants.folderImages + "view32.png");
            tsb.ToolTipText = "View Work In Progress";
			AddButton("History", Common.myConstants.folderImages + "history32.png");
            AddSeparator();
			ToolStripLabel tsl = new ToolStripLabel("Code");
            myToolBar.ts.Items.Add(tsl);
            
			codeTextBox = new ToolStripTextBox();
			codeTextBox.BorderStyle = BorderStyle.FixedSingle;
			codeTextBox.BackColor = Color.LightYellow;
            codeTextBox.Size = new System.Drawing.Size(200, 23);
            // Keeps the box at its 200-pixel width even when it holds no text.
            codeTextBox.TextBox.MinimumSize = codeTextBox.Size;	// Mono sizes a ToolStripTextBox to its text: empty, it had no width
            myToolBar.ts.Items.Add(codeTextBox);

			tsb = AddButton("Add", Common.myConstants.folderImages + "add32.png");
            // Reads function, so Init must assign function before it calls this method.
            if (function.AutoAdd == true) tsb.Enabled = false;
            AddSeparator();
			// Kept so the object editors can disable Log Off while they are open.
			tsbLogOff = AddButton("Log Off", Common.myConstants.folderImages + "logoff32.png");
			
		}

		public ControlArchive()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlArchive));
			this.tvMain = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tsMain = new System.Windows.Forms.ToolStrip();
			this.tsbMainAdd = new System.Windows.Forms.ToolStripButton();
			this.tsbMainAddress = new System.Windows.Forms.ToolStripButton();
			this.tsbMainSend = new System.Windows.Forms.ToolStripButton();
			this.tsbUnpack = new System.Windows.Forms.ToolStripButton();
			this.splitEdit = new System.Windows.Forms.SplitContainer();
			this.tsObjectView = new System.Windows.Forms.ToolStrip();
			this.pnlInput = new System.Windows.Forms.Panel();
			this.tvObjects = new System.Windows.Forms.TreeView();
			this.ilPagination = new System.Windows.Forms.ImageList(this.components);
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tsMain.SuspendLayout();
			this.splitEdit.SuspendLayout();
			this.SuspendLayout();
			// 
			// tvMain
			// 
			this.tvMain.AllowDrop = true;
			this.tvMain.BackColor = System.Drawing.Color.White;
			this.tvMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvMain.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvMain.ForeColor = System.Drawing.Color.DimGray;
			this.tvMain.HideSelection = false;
			this.tvMain.ImageIndex = 6;
			this.tvMain.ImageList = this.imageList1;
			this.tvMain.Location = new System.Drawing.Point(-4, 87);
			this.tvMain.Name = "tvMain";
			this.tvMain.SelectedImageIndex = 0;
			this.tvMain.Size = new System.Drawing.Size(278, 456);
			this.tvMain.TabIndex = 0;
			this.tvMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvMain_DragDrop);
			this.tvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMain_AfterSelect);
			this.tvMain.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvMain_DragEnter);
			this.tvMain.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvMain_ItemDrag);
			this.tvMain.DragOver += new System.Windows.Forms.DragEventHandler(this.tvMain_DragOver);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "accountRoot16.png");
			this.imageList1.Images.SetKeyName(1, "accountRoot16.png");
			this.imageList1.Images.SetKeyName(2, "accountRoot16.png");
			this.imageList1.Images.SetKeyName(3, "accountRoot16.png");
			this.imageList1.Images.SetKeyName(4, "accountRoot16.png");
			this.imageList1.Images.SetKeyName(5, "accountRoot16.png");
			this.imageList1.Images.SetKeyName(6, "accountRoot16.png");
			this.imageList1.Images.SetKeyName(7, "accountRoot16.png");
			// 
			// splitContainer1
			// 
			this.splitContainer1.BackColor = System.Drawing.Color.DarkGray;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Left;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.tsMain);
			this.splitContainer1.Panel1.Controls.Add(this.tvMain);
			this.splitContainer1.Panel1.Resize += new System.EventHandler(this.splitContainer1_Panel1_Resize);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.BackColor = System.Drawing.Color.Transparent;
			this.splitContainer1.Panel2.Controls.Add(this.splitEdit);
			this.splitContainer1.Panel2.Controls.Add(this.tsObjectView);
			this.splitContainer1.Panel2.Controls.Add(this.pnlInput);
			this.splitContainer1.Panel2.Controls.Add(this.tvObjects);
			this.splitContainer1.Panel2.Resize += new System.EventHandler(this.splitContainer1_Panel2_Resize);
			this.splitContainer1.Size = new System.Drawing.Size(820, 546);
			this.splitContainer1.SplitterDistance = 311;
			this.splitContainer1.SplitterWidth = 2;
			this.splitContainer1.TabIndex = 2;
			// 
			// tsMain
			// 
			this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsbMainAdd,
				this.tsbMainAddress,
				this.tsbMainSend,
				this.tsbUnpack});
			this.tsMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.tsMain.Location = new System.Drawing.Point(0, 0);
			this.tsMain.Name = "tsMain";
			this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tsMain.Size = new System.Drawing.Size(311, 36);
			this.tsMain.TabIndex = 1;
			this.tsMain.Text = "toolStrip1";
			// 
			// tsbMainAdd
			// 
			this.tsbMainAdd.Enabled = false;
			this.tsbMainAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbMainAdd.Image")));
			this.tsbMainAdd.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.tsbMainAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbMainAdd.Name = "tsbMainAdd";
			this.tsbMainAdd.Size = new System.Drawing.Size(30, 33);
			this.tsbMainAdd.Text = "Add";
			this.tsbMainAdd.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.tsbMainAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tsbMainAdd.ToolTipText = "Add package";
			this.tsbMainAdd.Click += new System.EventHandler(this.tsbMainAdd_Click);
			// 
			// tsbMainAddress
			// 
			this.tsbMainAddress.Enabled = false;
			this.tsbMainAddress.Image = ((System.Drawing.Image)(resources.GetObject("tsbMainAddress.Image")));
			this.tsbMainAddress.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbMainAddress.Name = "tsbMainAddress";
			this.tsbMainAddress.Size = new System.Drawing.Size(50, 33);
			this.tsbMainAddress.Text = "Address";
			this.tsbMainAddress.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.tsbMainAddress.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tsbMainAddress.ToolTipText = "Edit package address";
			// 
			// tsbMainSend
			// 
			this.tsbMainSend.Enabled = false;
			this.tsbMainSend.Image = ((System.Drawing.Image)(resources.GetObject("tsbMainSend.Image")));
			this.tsbMainSend.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbMainSend.Name = "tsbMainSend";
			this.tsbMainSend.Size = new System.Drawing.Size(35, 33);
			this.tsbMainSend.Text = "Send";
			this.tsbMainSend.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tsbMainSend.Click += new System.EventHandler(this.tsbMainSend_Click);
			// 
			// tsbUnpack
			// 
			this.tsbUnpack.Enabled = false;
			this.tsbUnpack.Image = ((System.Drawing.Image)(resources.GetObject("tsbUnpack.Image")));
			this.tsbUnpack.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbUnpack.Name = "tsbUnpack";
			this.tsbUnpack.Size = new System.Drawing.Size(46, 33);
			this.tsbUnpack.Text = "Unpack";
			this.tsbUnpack.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.tsbUnpack.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tsbUnpack.Click += new System.EventHandler(this.tsbUnpack_Click);
			// 
			// splitEdit
			// 
			this.splitEdit.BackColor = System.Drawing.Color.DarkGray;
			this.splitEdit.Location = new System.Drawing.Point(217, 319);
			this.splitEdit.Name = "splitEdit";
			// 
			// splitEdit.Panel2
			// 
			this.splitEdit.Panel2.Resize += new System.EventHandler(this.splitEdit_Panel2_Resize);
			this.splitEdit.Size = new System.Drawing.Size(229, 176);
			this.splitEdit.SplitterDistance = 75;
			this.splitEdit.SplitterWidth = 2;
			this.splitEdit.TabIndex = 4;
			this.splitEdit.Visible = false;
			// 
			// tsObjectView
			// 
			this.tsObjectView.AutoSize = false;
			this.tsObjectView.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsObjectView.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.tsObjectView.Location = new System.Drawing.Point(0, 0);
			this.tsObjectView.Name = "tsObjectView";
			this.tsObjectView.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tsObjectView.Size = new System.Drawing.Size(507, 36);
			this.tsObjectView.TabIndex = 5;
			this.tsObjectView.Text = "toolStrip1";
			this.tsObjectView.DragEnter += new System.Windows.Forms.DragEventHandler(this.tsObjectView_DragEnter);
			// 
			// pnlInput
			// 
			this.pnlInput.BackColor = System.Drawing.SystemColors.Control;
			this.pnlInput.Location = new System.Drawing.Point(316, 87);
			this.pnlInput.Name = "pnlInput";
			this.pnlInput.Size = new System.Drawing.Size(104, 100);
			this.pnlInput.TabIndex = 3;
			this.pnlInput.Visible = false;
			// 
			// tvObjects
			// 
			this.tvObjects.AllowDrop = true;
			this.tvObjects.BackColor = System.Drawing.Color.White;
			this.tvObjects.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvObjects.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvObjects.ForeColor = System.Drawing.Color.DimGray;
			this.tvObjects.HideSelection = false;
			this.tvObjects.Indent = 19;
			this.tvObjects.Location = new System.Drawing.Point(0, 0);
			this.tvObjects.Name = "tvObjects";
			this.tvObjects.Size = new System.Drawing.Size(167, 546);
			this.tvObjects.TabIndex = 1;
			this.tvObjects.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvObjects_AfterSelect);
			this.tvObjects.DragEnter += new System.Windows.Forms.DragEventHandler(this.tsObjectView_DragEnter);
			this.tvObjects.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvObjects_ItemDrag);
			// 
			// ilPagination
			// 
			this.ilPagination.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPagination.ImageStream")));
			this.ilPagination.TransparentColor = System.Drawing.Color.Transparent;
			this.ilPagination.Images.SetKeyName(0, "pageHome.ico");
			this.ilPagination.Images.SetKeyName(1, "pagPrev.ico");
			this.ilPagination.Images.SetKeyName(2, "pagNext.ico");
			this.ilPagination.Images.SetKeyName(3, "pagEnd.ico");
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ControlArchive
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.splitContainer1);
			this.Name = "ControlArchive";
			this.Size = new System.Drawing.Size(871, 546);
			this.Resize += new System.EventHandler(this.ControlArchive_Resize);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.tsMain.ResumeLayout(false);
			this.tsMain.PerformLayout();
			this.splitEdit.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The first call builds both tree wrappers, registers every archive object image under its
		/// name, and queues the first rebuild. Every call then refreshes the current function and
		/// redraws the toolbar.
		/// </summary>
		public override void Init()
		{
			if (mtvMain == null)
			{
                // The designer gives splitEdit a fixed position; docking makes it fill Panel2
                // whenever it is shown.
                splitEdit.Dock = DockStyle.Fill;

                mtvMain = new myTree(tvMain, "/images/objects/");
                mtvMain.ImageList = ObjectCollections.Object.imageList;
                // Sets the image path to the archive object images before each ArchiveObject image
                // is indexed under its Name, so left-tree nodes can find their icon by item type.
                mtvMain.ImageList.path = "/images/archiveobjects/";

                foreach (ArchiveObject ao in ArchiveObject.list)
                {
                    mtvMain.ImageList.AddIndex(ao.Image, ao.Name);
                }

                mtvObjects = new myTree(tvObjects, "/images/objects/");
                mtvObjects.ImageList = ObjectCollections.Object.imageList;

				// Only starts the timer. The tree is filled on a later tick, after Init has
				// returned and function has been set, which AddSystemNode depends on.
				RedrawArchive();
			}

			// Must run before DrawMainButtons, which reads function.AutoAdd.
			function = ObjectCollections.FunctionBase.currentFunction;

			DrawMainButtons();
		}
		public void RedrawArchive()
		{
			RedrawArchiveConfig();
		}
		/// <summary>
		/// Defers the rebuild to a tick 100 ms later on the UI thread, so the current event handler
		/// finishes first. The tick stops the timer, so each start gives a single rebuild.
		/// </summary>
		public void RedrawArchiveConfig()
		{
			timer1.Interval = 100;
			timer1.Start();
		}

		/// <summary>
		/// Depth-first: every unplaced item whose parent equals ti's id becomes a node under tn,
		/// and the method then recurses into it. Each child is marked done before the recursion, so
		/// a cycle of parent ids cannot recurse without end.
		/// </summary>
		public void AddChildren(TreeNode tn, treeItem ti)
		{
            ArchiveObject.otherData oData;
			foreach (treeItem child in treeItem.list)
			{
				if (child.IsChildOf(ti))
				{
					if (child.done)
					{
						continue;
					}
                    oData = new ArchiveObject.otherData();
                    // The display name comes from the XML stored in ArchiveData, not from the
                    // record's id.
                    oData.FromXML(child.text);
                    TreeNode ftn = mtvMain.createNode(child.id, oData.name, child.objectType, child.record);
                    tn.Nodes.Add(ftn);
					child.done = true;
					if (child.HasChildren()) AddChildren(ftn, child);
				}
			}
		}
		/// <summary>
		/// Builds a complete configuration record with fixed defaults (ObjectType "Archive", the
		/// current time in ticks as ModTime, AttachmentDesc "-1") and stores it under thisID, with
		/// parentID as its archive parent.
		/// </summary>
		public void AddSystemNode(string parentID, string thisID, string objectType, string xml, string subAccount)
		{
			Common.itemVal val = new Common.itemVal();
			val.Add(Func.ArchiveParent, parentID);
			val.Add(Func.ObjectData, "");
			val.Add(Func.ModTime, DateTime.Now.Ticks.ToString());
			val.Add(Func.ArchiveData, xml);
			val.Add(Func.id, thisID);
			val.Add(Func.ObjectType, "Archive");
			val.Add(Func.ItemType, objectType);
			val.Add(Func.CallingItem, "");
			val.Add(Func.ObjectName, "");
			// Needs function to be set. Init sets it before the deferred first tick can call this
			// method.
			val.Add(Func.FunctionName, function.Name);
			val.Add(Func.AttachmentDesc, "-1");
			val.Add(Func.SubAccount, subAccount);
			val.Add(Func.Ref, "");

			tableArchiveConfig tac = new tableArchiveConfig();
			tac.AddRecord(val, thisID);
		}

		/// <summary>
		/// Stops the timer first so the rebuild runs once. It then reloads all configuration
		/// records and rebuilds tvMain from scratch.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Stop();
			Cursor.Current = Cursors.WaitCursor;

			tvMain.Nodes.Clear();

			tableArchiveConfig tac = new tableArchiveConfig();
			ArrayList list = tac.GetFilteredObjects("");

			// An empty table gets seeded. The account root has parent ""; each sub-account gets a
			// Site under the root with four children. For a sub-account "North" the ids are North,
			// North_TransitIn, North_TransitOut, North_GoodsIn and North_GoodsOut.
			if (list.Count == 0)
			{
				string rootId = Account.thisAccount.Name;
				ArchiveObject.otherData oData = new ArchiveObject.otherData();

				oData.name = "Main Account";
				oData.containsObjects = false;
				AddSystemNode("", Account.thisAccount.Name, "Account", oData.ToXML(), "");

				foreach (SubAccount sa in Account.thisAccount.subAccounts)
				{
					oData.name = sa.Name;
					// oData is reused, so containsObjects stays true for the four Transit and
					// Goods children. Only the account root is stored with false.
					oData.containsObjects = true;

					AddSystemNode(rootId, sa.Name, "Site", oData.ToXML(), sa.Name);

					oData.name = "Transit In";
					AddSystemNode(sa.Name, sa.Name + "_TransitIn", "TransitIn", oData.ToXML(), sa.Name);

					oData.name = "Transit Out";
					AddSystemNode(sa.Name, sa.Name + "_TransitOut", "TransitOut", oData.ToXML(), sa.Name);

					oData.name = "Goods In";
					AddSystemNode(sa.Name, sa.Name + "_GoodsIn", "GoodsIn", oData.ToXML(), sa.Name);

					oData.name = "Goods Out";
					AddSystemNode(sa.Name, sa.Name + "_GoodsOut", "GoodsOut", oData.ToXML(), sa.Name);
				}
				// Reloads so the seeded records are read back exactly as stored.
				list = tac.GetFilteredObjects("");
			}

			treeItem.list.Clear();
			// Walks the records backwards, so treeItem.list holds them in reverse table order. The
			// Sort at the end removes the effect of this order on what is shown.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				Common.itemVal tacRec = (Common.itemVal)list[i];
				treeItem.Add(tacRec);
			}
			TreeNode tn = null;
			ArchiveObject.otherData oData1 = new ArchiveObject.otherData();
			foreach (treeItem ti in treeItem.list)
			{
				if (ti.done)
				{
					continue;
				}
				// Roots are the items whose parent id matches no loaded record. Their descendants
				// are attached through AddChildren.
				if (ti.HasParent() == false)
				{
                    oData1.FromXML(ti.text);
                    tn = mtvMain.createNode("", oData1.name, ti.objectType,ti.record);
                    mtvMain.Nodes.Add(tn);
					ti.done = true;
					if (ti.HasChildren()) AddChildren(tn, ti);
				}
			}

			Cursor.Current = Cursors.Default;
			// Sorts every level by node text, so sibling order does not depend on the order
			// records were loaded.
			tvMain.Sort();

		}

		public override bool doReSize()
		{
			return true;
		}

		/// <summary>
		/// Climbs from tn through its parents and returns the Name of the first node whose tag type
		/// is "Site". It returns "" when it reaches the top or a node with no tag.
		/// </summary>
		public string getSite(TreeNode tn)
		{
			while (tn != null)
			{
				TreeNodeData tnd = (TreeNodeData)tn.Tag;
				if (tnd != null)
				{
					if (tnd.type == "Site") return tn.Name;
					tn = tn.Parent;
				}
				else
				{
					break;
				}

			}
			return "";
		}
		private void tvMain_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Set the drag node and initiate the DragDrop
			if (e.Button == MouseButtons.Left)
			{
				TreeNode tn = (TreeNode)e.Item;
				// Left-button drags start a move that carries the TreeNode itself, which
				// tvMain_DragDrop reads back by type.
				DoDragDrop(e.Item, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// After confirmation, moves the dragged node under the node beneath the pointer. A drop
		/// onto itself or onto one of its own descendants is refused. Only the view changes here;
		/// nothing is written to tableArchiveConfig, so a later RedrawArchive shows the stored
		/// layout again.
		/// </summary>
		private void tvMain_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Get the node underneath the mouse.
			Point MyPoint = tvMain.PointToClient(new Point(e.X, e.Y));
			TreeNode TargetNode = tvMain.GetNodeAt(MyPoint);
			// Get the node that was dragged.
			TreeNode NewNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
			if (TargetNode == null) return;

			if (!(NewNode.Equals(TargetNode)))
			{
				// Drop it as a child node of the underlying node.
				if (ContainsNode(NewNode, TargetNode) == false)
				{
					string s = string.Format("Move {0} to {1}?", NewNode.Text, TargetNode.Text);
					if (MessageBox.Show(s, "Confirm", 
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) 
					{
						// The node is re-parented only for a Move effect, but the target is
						// expanded after either choice.
						if (e.Effect == DragDropEffects.Move)
						{
							//  Remove the drag node from its current location.
							//  Add it to the TargetNode.
							NewNode.Remove();
							TargetNode.Nodes.Add(NewNode);
						}
						TargetNode.Expand(); // Show the dropped node.
					}
				}
			}
		}

		/// <summary>
		/// True when node1 is a strict ancestor of node2, found by walking up node2's parents;
		/// recursion depth equals tree depth. For Account &gt; North &gt; North_GoodsOut,
		/// ContainsNode(Account, North_GoodsOut) is true.
		/// </summary>
		private bool ContainsNode(TreeNode node1, TreeNode node2)
		{
			if (node2.Parent == null) return false;
			if (node2.Parent.Equals(node1)) return true;
			return ContainsNode(node1, node2.Parent);
		}

		private void tvMain_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
		}

		
		/// <summary>
		/// Drops are accepted only while the package editor is open, and only over nodes of the
		/// current sub-account that are not one of the six system kinds. Anywhere else, the effect
		/// keeps the value it arrived with.
		/// </summary>
		private void tvMain_DragEnter(object sender, DragEventArgs e)
		{
			if (caap == null) return;

			Point targetPoint = tvMain.PointToClient(new Point(e.X, e.Y));
			TreeNode tn = tvMain.GetNodeAt(targetPoint);
			if (tn != null)
			{
				itemVal tag = (itemVal)tn.Tag;
				if (tag.GetVal(Func.SubAccount.ToString()) == Account.thisSubAccount.Name)
				{
					switch (tag.GetVal(Func.ItemType.ToString()))
					{
						case "GoodsIn":
						case "GoodsOut":
						case "TransitIn":
						case "TransitOut":
						case "Account":
						case "Site":
							break;
						default:
							e.Effect = e.AllowedEffect;
							break;
					}
				}
			}
		}

		public override void CheckTalverioCache()
		{
			bool ProcessAlerts = false;
		}

		/// <summary>
		/// While an archive-object editor is open, the right tree is left alone. While the object
		/// source is open, it redraws from the selected node instead. Otherwise tvObjects is
		/// rebuilt from the tableArchive records whose ArchiveParent equals the selected node's
		/// Name.
		/// </summary>
		public void RedrawObjects()
		{
			if (caaao != null) return;
			if (caaos != null) return;
			if (caltos != null)
			{
				caltos.RedrawObjects(tvMain.SelectedNode);
				return;
			}

			tvObjects.Nodes.Clear();

			if (tvMain.SelectedNode == null) return;

			string parentID = tvMain.SelectedNode.Name;
			if (parentID == "") return;

			tableArchive tar = new tableArchive();
			// The filter reads "s" plus the field name, then the quoted value. A parent id such as
			// O'Neil becomes 'O''Neil'.
			string filter = string.Format("s{0} = '{1}'", Func.ArchiveParent, QuoteFilterValue(parentID));
			ArrayList objectlist = tar.GetFilteredObjects(filter);

			bool done; //flag to exit the while loop when done
			// Repeated passes: each pass tries to hang every remaining record under its
			// CallingItem. AddNode returns null while that parent is not yet in the tree. Placed
			// records are removed, and passes continue while a pass placed at least one, so a
			// child listed before its parent is attached on a later pass.
			do
			{
				done = false;
				for (int i = objectlist.Count - 1; i >= 0; i--)
				{
					Common.itemVal tarRec = (Common.itemVal)objectlist[i];
					string archiveID = tarRec.GetVal(Func.id.ToString());
					string fn = tarRec.GetVal(Func.ItemType.ToString());

					ObjectCollections.Object obj = (ObjectCollections.Object)ObjectCollections.Object.list.FromName(fn);
					string val = archiveID;
					// With a field format, the node text is built from the record's values;
					// otherwise the node shows the record id.
					if (obj != null && obj.FieldFormat != "")
					{
						string format = obj.FieldFormat;
						format = ObjectCollections.Item.ConvertNamesToID(format);
						val = tarRec.ConvertIDsToValues(format);
					}

					string parent = tarRec.GetVal(Func.CallingItem);
					TreeNode tn = mtvObjects.AddNode(parent, tarRec.GetVal(Func.id), val, fn, tarRec);
					if (tn != null)
					{
						objectlist.RemoveAt(i);
						done = true;
					}
					// Fallback for a record whose parent is not in the tree: if another remaining
					// record calls this one, and no other remaining record has this one's parent
					// id, it is added as a root so its callers can attach. For example, A calls a
					// missing X and B calls A, so A becomes a root and B attaches on the next
					// pass.
					if (tn == null) //didn't find parent
					{
						for (int j = objectlist.Count - 1; j >= 0; j--)
						{
							if (i == j) continue;
							Common.itemVal tarRec1 = (Common.itemVal)objectlist[j];
							string irn = tarRec1.GetVal(Func.CallingItem.ToString());
							if (irn == archiveID)
							{
								bool found = false;
								for (int k = objectlist.Count - 1; k >= 0; k--)
								{
									if (k == i) continue;
									if (k == j) continue;
									Common.itemVal tarRec2 = (Common.itemVal)objectlist[k];
									string id = tarRec2.GetVal(Func.id.ToString());
									if (id == parent)
									{
										found = true;
										break;
									}
								}
								if (!found)
								{
									tn = mtvObjects.AddNode("", tarRec.GetVal(Func.id), val, fn, tarRec);
									objectlist.RemoveAt(i);
									done = true;
									break;
								}
							}
						}
					}
				}
			} while (done);

			// Records still left after the passes (missing parents with no dependants, or parent
			// cycles) are added as roots so none is dropped.
			for (int i = objectlist.Count - 1; i >= 0; i--)
			{
				Common.itemVal tarRec = (Common.itemVal)objectlist[i];
				string val = tarRec.GetVal(Func.id.ToString());
				string fn = tarRec.GetVal(Func.ItemType.ToString());

				ObjectCollections.Object obj = (ObjectCollections.Object)ObjectCollections.Object.list.FromName(fn);
				if (obj != null && obj.FieldFormat != "")
				{
					string format = obj.FieldFormat;
					format = ObjectCollections.Item.ConvertNamesToID(format);
					val = tarRec.ConvertIDsToValues(format);
				}

				TreeNode tn = mtvObjects.AddNode("", tarRec.GetVal(Func.id), val, fn, tarRec);
			}
			tvObjects.ExpandAll();
		}
		/// <summary>
		/// Doubles single quotes so the value stays inside the quoted filter literal; null gives
		/// "".
		/// </summary>
		private static string QuoteFilterValue(string value)
		{
			if (value == null) return "";
			return value.Replace("'", "''");
		}
		/// <summary>
		/// Matches the node's display text, not its item type.
		/// </summary>
		private bool IsGoodsOut(TreeNode tn)
		{
			if (tn.Text == "Goods Out") return true;
			return false;
		}
		/// <summary>
		/// True only for a "Goods Out" node directly under a node whose text is the current
		/// sub-account's name, as Site nodes are named when seeded.
		/// </summary>
		private bool IsGoodsOutInThisSubAccount(TreeNode tn)
		{
			if (IsGoodsOut(tn))
			{
				if (tn.Parent != null)
				{
					if (tn.Parent.Text == Account.thisSubAccount.Name) return true;
				}
			}
			return false;
		}
		private bool IsTransitIn(TreeNode tn)
		{
			if (tn.Text == "Transit In") return true;
			return false;
		}
		/// <summary>
		/// True for a Package-type node directly under a "Goods Out" node.
		/// </summary>
		private bool IsPackageGoodsIn(TreeNode tn)
		{
			if (tn != null)
			{
				if (tn.Parent != null && IsGoodsOut(tn.Parent))
				{
					if (tn.Tag != null)
					{
						Common.itemVal tag = (Common.itemVal)tn.Tag;
						if (tag.GetVal(Func.ItemType.ToString()) == "Package") return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// True for a Package-type node directly under a "Transit In" node.
		/// </summary>
		private bool IsPackageTransitIn(TreeNode tn)
		{
			if (tn != null)
			{
				if (tn.Parent != null && IsTransitIn(tn.Parent))
				{
					if (tn.Tag != null)
					{
						Common.itemVal tag = (Common.itemVal)tn.Tag;
						if (tag.GetVal(Func.ItemType.ToString()) == "Package") return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Add is enabled only on this sub-account's Goods Out node, Send only on a package under
		/// Goods Out, and Unpack only on a package under Transit In. The right tree is then
		/// reloaded for the new selection.
		/// </summary>
		private void tvMain_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode tn = tvMain.SelectedNode;

			selectedID = tn.Name;
			tsbMainAdd.Enabled = IsGoodsOutInThisSubAccount(tn);
			tsbMainSend.Enabled = IsPackageGoodsIn(tn);
			tsbUnpack.Enabled = IsPackageTransitIn(tn);
			RedrawObjects();
		}

		/// <summary>
		/// Fills Panel2 below the object toolbar.
		/// </summary>
		private void splitContainer1_Panel2_Resize(object sender, EventArgs e)
		{
			tvObjects.Left = 0;
			tvObjects.Top = tsObjectView.Bottom;
			tvObjects.Height = splitContainer1.Height - tsObjectView.Height;
			tvObjects.Width = splitContainer1.Panel2.Width;
		}
		/// <summary>
		/// Helper editors in pnlInput are kept at the panel's height, but only while splitEdit is
		/// visible.
		/// </summary>
		public void resizeControl()
		{
			splitContainer1.Width = this.Width;

			if (splitEdit.Visible)
			{
				if (caap != null) caap.Height = pnlInput.Height;
				if (caup != null) caup.Height = pnlInput.Height;
				if (caaao != null) caaao.Height = pnlInput.Height;
			}
		}

		private void ControlArchive_Resize(object sender, EventArgs e)
		{
			resizeControl();
		}

		/// <summary>
		/// Fills Panel1 below the left toolbar.
		/// </summary>
		private void splitContainer1_Panel1_Resize(object sender, EventArgs e)
		{
			tvMain.Left = 0;
			tvMain.Top = tsMain.Bottom;
			tvMain.Height = splitContainer1.Height - tsMain.Height;
			tvMain.Width = splitContainer1.Panel1.Width;
		}

		private void splitEdit_Panel2_Resize(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Acts only on a GoodsOut node. The proposed package name is the first three letters of
		/// the sub-account in upper case, then the year, then the next package id padded to five
		/// digits: next 42 gives "NOR", the four-digit year, then "00042".
		/// </summary>
		private void tsbMainAdd_Click(object sender, EventArgs e)
		{
			TreeNode tn = tvMain.SelectedNode;
			if (tn != null)
			{
				itemVal tag = (itemVal)tn.Tag;
				string parent = tag.GetVal(Func.ItemType.ToString());
				switch (parent)
				{
					case "GoodsOut":
						getString getPackage = new getString();
						getPackage.Text = "Add new package?";
						// The text box is disabled, so the user can only accept or reject the
						// generated name.
						getPackage.txtString.Enabled = false;
						getPackage.txtString.Text = Account.thisSubAccount.Name.Substring(0, 3).ToUpper();
						getPackage.txtString.Text += System.DateTime.Now.Year.ToString();
						tableInfo ti = new tableInfo();
						int next = ti.GetNextPackageID(); //Adding the package locks the id
						bool locked = false;
						getPackage.txtString.Text += next.ToString("00000");
						if (getPackage.ShowDialog() == DialogResult.OK)
						{
							// ShowAddPackage creates caap, so it must run before CreatePackage.
							ShowAddPackage(true);
							caap.CreatePackage(getPackage.txtString.Text, tn.Name);
						}
						break;
				}
			}
		}

		/// <summary>
		/// After confirmation, finds the Goods In node of the sub-account stored on the package's
		/// parent (its Transit In node). It opens the unpack editor, gives it both nodes, and moves
		/// the package node out of tvMain into the editor. If no Goods In node is found, nothing
		/// changes.
		/// </summary>
		private void tsbUnpack_Click(object sender, EventArgs e)
		{
			TreeNode tn = tvMain.SelectedNode;
			if (tn != null)
			{
				string confirm = "Unpack package: " + tn.Name;
				if (MessageBox.Show(confirm, "Confirm",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					if (tn.Parent != null)
					{
						itemVal typeName = (itemVal)tn.Parent.Tag; //This site's transitin goodsout parent
						if (typeName != null)
						{
							string account = typeName.GetVal(Func.SubAccount.ToString());
							TreeNode goodsIn = mtvMain.GetNodeText("Goods In", account);
							if (goodsIn != null)
							{
								ShowUnpackPackage(true);
								caup.packageTransitInNode = tn.Parent;
								caup.packageGoodsInNode = goodsIn;

								tn.Remove();
								caup.InsertPackage(tn);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// When the editor's tree holds exactly one node, that package's configuration record is
		/// removed by its Name. Otherwise the first node is moved back under the remembered Transit
		/// In node. The editor is closed in both cases.
		/// </summary>
		public void UnpackPackageFinished(object sender, EventArgs e)
		{
			TreeNode package = null;
			if (caup.tree.Nodes.Count == 1)
			{
				package = caup.tree.Nodes[0];
				if (package != null)
				{
					tableArchiveConfig tac = new tableArchiveConfig();
					tac.RemoveRecord(package.Name);
				}
			}
			else
			{
				package = caup.tree.Nodes[0];
				caup.tree.Nodes.Remove(package);
				caup.packageTransitInNode.Nodes.Add(package);
			}
			ShowUnpackPackage(false);
		}
		
		/// <summary>
		/// Showing creates a new editor each time, wires its Finish button and sizes pnlInput to
		/// it. It also disables the main toolbar items before "Code" and the left strip, so no
		/// other action can start. Hiding disposes the editor and re-enables both.
		/// </summary>
		public void ShowUnpackPackage(bool show)
		{
			if (show)
			{
				caup = new ControlArchiveUnpackPackage();
				caup.tsbFinish.Click += new EventHandler(UnpackPackageFinished);
				pnlInput.Controls.Add(caup);
				pnlInput.Width = caup.Width;
				pnlInput.Visible = true;
				resizeControl();
				EnableMainToolbar(false);
				tsMain.Enabled = false;
			}
			else
			{
				pnlInput.Visible = false;
				pnlInput.Controls.Clear();
				if (caup != null)
				{
					caup.Dispose();
					caup = null;
				}
				resizeControl();
				EnableMainToolbar(true);
				tsMain.Enabled = true;
			}
		}

		/// <summary>
		/// Shared with tvObjects: a drop is allowed only while the object editor is open and the
		/// pointer is over a node.
		/// </summary>
		private void tsObjectView_DragEnter(object sender, DragEventArgs e)
		{
			if (caao == null) return;

			Point targetPoint = tvObjects.PointToClient(new Point(e.X, e.Y));
			TreeNode tn = tvObjects.GetNodeAt(targetPoint);
			if (tn != null)
			{
				e.Effect = e.AllowedEffect;
			}
		}

		private void tvObjects_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// Set the drag node and initiate the DragDrop
			if (e.Button == MouseButtons.Left)
			{
				TreeNode tn = (TreeNode)e.Item;
				DoDragDrop(e.Item, DragDropEffects.Move);
			}
		}

		private void tvObjects_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (tvObjects.SelectedNode != null)
                selectedID = tvObjects.SelectedNode.Name;
		}

        /// <summary>
        /// Toggles items from the first one up to, but not including, the "Code" label. The loop
        /// depends on DrawMainButtons having added that label, because the label is what ends it.
        /// </summary>
        public void EnableMainToolbar(bool enabled)
        {
            for (int i = 0; myToolBar.ts.Items[i].Text != "Code"; i++)
            {
                myToolBar.ts.Items[i].Enabled = enabled;
            }
        }

		/// <summary>
		/// Dispatches on the button's text. "Add" passes the typed code on instead of creating a
		/// package.
		/// </summary>
		public override void ButtonClicked(ToolStripButton button)
		{
			switch (button.Text)
			{
				case "Add":
					NewCode(codeTextBox.Text);
					break;
				case "Edit":
					TreeNode node = tvMain.SelectedNode;
					if (node != null)
					{
						itemVal iVal = (itemVal)node.Tag;
						if (iVal != null)
						{
							string archiveName = iVal.GetVal(Func.ItemType.ToString());
							if (archiveName != null)
							{
								// The node's item type picks its ArchiveObject. Types that contain
								// objects open the object editor; the rest open the archive-object
								// editor. Each editor receives a clone of the node and its
								// subtree, so editing does not alter tvMain.
								ArchiveObject ao = (ArchiveObject)ArchiveObject.list.FromName(archiveName);
								if (ao != null)
								{
									if (ao.ContainsObjects)
									{
										ShowAddObject(true);
										TreeNode childtn = (TreeNode)node.Clone();
										caao.InsertArchiveOject(childtn);
									}
									else
									{
										ShowAddArchiveObject(true);
										TreeNode childtn = (TreeNode)node.Clone();
										caaao.InsertArchiveOject(childtn);
									}
								}
							}
						}
					}
					break;
				case "Search":
					break;
				case "History":
					break;
				case "Remove":
					break;
				case "Move":
					TreeNode objNode = tvMain.SelectedNode;
					if (objNode != null)
					{
						itemVal iVal = (itemVal)objNode.Tag;
						string archiveName = iVal.GetVal(Func.ItemType.ToString());
						switch (archiveName)
						{
							// A GoodsOut node asks for a package name. Other container types open
							// the object editor with no node inserted.
							case "GoodsOut":
								getString getPackage = new getString();
								getPackage.Text = "Enter new package name.";
								if (getPackage.ShowDialog() == DialogResult.OK)
								{
									ShowAddPackage(true);
									caap.CreatePackage(getPackage.txtString.Text, objNode.Name);
								}
								break;
							default:
								ArchiveObject ao = (ArchiveObject)ArchiveObject.list.FromName(archiveName);
								if (ao != null)
								{
									if (ao.ContainsObjects)
									{
										ShowAddObject(true);
									}
									else
									{
									}
								}
								break;
						}
					}
					break;
				case "View":
					break;
			}
		}

		/// <summary>
		/// splitEdit replaces the object tree and its toolbar, with the object source on the left
		/// and the object editor on the right. Log Off stays disabled while the pair is shown.
		/// Hiding disposes whichever of the pair is still referenced.
		/// </summary>
		public void ShowAddObject(bool show)
		{
            if (tsbLogOff != null)
                tsbLogOff.Enabled = !show;
			if (show)
			{
				caltos = new ControlArchiveLTObjectSrc();
				splitEdit.Panel1.Controls.Add(caltos);
				caltos.Dock = DockStyle.Fill;

				caao = new ControlArchiveAddObject();
				caao.tsbFinish.Click += new EventHandler(AddObjectFinished);
				caao.tsbCancel.Click += new EventHandler(AddObjectCancelled);
				splitEdit.Panel2.Controls.Add(caao);
				caao.Dock = DockStyle.Fill;
				splitEdit.Visible = true;
				tvObjects.Visible = false;
				tsObjectView.Visible = false;
			}
			else
			{
				splitEdit.Visible = false;
				splitEdit.Panel1.Controls.Clear();
				splitEdit.Panel2.Controls.Clear();
				tvObjects.Visible = true;
				tsObjectView.Visible = true;
				if (caltos != null)
				{
					caltos.Dispose();
					caltos = null;
				}
				if (caao != null)
				{
					caao.Dispose();
					caao = null;
				}
			}
			resizeControl();
		}
		/// <summary>
		/// Same layout as ShowAddObject, using the archive-object source and editor.
		/// </summary>
		public void ShowAddArchiveObject(bool show)
		{
            if (tsbLogOff != null)
                tsbLogOff.Enabled = !show;
            if (show)
			{
				caaos = new ControlArchiveAObjectSrc();
				splitEdit.Panel1.Controls.Add(caaos);
				caaos.Dock = DockStyle.Fill;

				caaao = new ControlArchiveAddArchiveObject();
				caaao.tsbFinish.Click += new EventHandler(AddArchiveObjectFinished);
				caaao.tsbCancel.Click += new EventHandler(AddArchiveObjectCancelled);
				splitEdit.Panel2.Controls.Add(caaao);
				caaao.Dock = DockStyle.Fill;
				splitEdit.Visible = true;
				tvObjects.Visible = false;
				tsObjectView.Visible = false;
			}
			else
			{
				splitEdit.Visible = false;
				splitEdit.Panel1.Controls.Clear();
				splitEdit.Panel2.Controls.Clear();
				tvObjects.Visible = true;
				tsObjectView.Visible = true;
				if (caaos != null)
				{
					caaos.Dispose();
					caaos = null;
				}
				if (caaao != null)
				{
					caaao.Dispose();
					caaao = null;
				}
			}
			resizeControl();
		}

		/// <summary>
		/// Sending moves the package by changing its parent to its sub-account's Transit In node
		/// (the sub-account plus "_TransitIn") and storing the record again under the same id. A
		/// record with no sub-account is not changed, but the tree is still redrawn.
		/// </summary>
		private void tsbMainSend_Click(object sender, EventArgs e)
		{
			TreeNode objNode = tvMain.SelectedNode;
			if (objNode != null)
			{
				itemVal iVal = (itemVal)objNode.Tag;
				if (iVal != null)
				{
					string confirm = "Send package: " + iVal.GetVal(Func.ArchiveData.ToString());
					if (MessageBox.Show(confirm, "Confirm",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						string account = iVal.GetVal(Func.SubAccount.ToString());
						if (account != "")
						{
							string itmetype = account + "_TransitIn";
							iVal.SetVal(Func.ArchiveParent.ToString(), itmetype);
							tableArchiveConfig tac = new tableArchiveConfig();
							string id = iVal.GetVal(Func.id.ToString());
							tac.AddRecord(iVal, id);
							tsbMainAddress.Enabled = false;
							tsbMainSend.Enabled = false;
						}
						RedrawArchive();
						tvObjects.Nodes.Clear();
					}
				}
			}
		}
		/// <summary>
		/// Saves the package, closes its editor, then rebuilds the left tree so the new package
		/// appears.
		/// </summary>
		public void AddPackageFinished(object sender, EventArgs e)
		{
            if (caap != null) 
			{
				caap.SavePackage();
				ShowAddPackage(false);
				RedrawArchive();
			}
		}

		public void ShowAddPackage(bool show)
		{
			if (show)
			{
				caap = new ControlArchiveAddPackage();
				caap.tsbFinish.Click += new EventHandler(AddPackageFinished);
				pnlInput.Controls.Add(caap);
				pnlInput.Width = caap.Width;
				pnlInput.Visible = true;
				resizeControl();
				EnableMainToolbar(false);
				tsMain.Enabled = false;
			}
			else
			{
				pnlInput.Visible = false;
				pnlInput.Controls.Clear();
				if (caap != null)
				{
					caap.Dispose();
					caap = null;
				}
				resizeControl();
				EnableMainToolbar(true);
				tsMain.Enabled = true;
			}
		}
		//Used for copying from archive
		private void CopyToarchiveRecursive(TreeNode tn, string archiveID)
		{
			itemVal tiRec = myTree.GetTagRecord(tn);

			if (tiRec != null)
			{
				Item.ConvertNamesToID(tiRec);
				tiRec.SetVal(Func.ArchiveParent.ToString(), archiveID);
				string id = tiRec.GetVal(Func.id.ToString());
				tableArchiveConfig tac = new tableArchiveConfig();
				tac.AddRecord(tiRec, id);
			}
			foreach (TreeNode tnChild in tn.Nodes)
			{
				CopyToarchiveRecursive(tnChild, archiveID);
			}
		}

		//Used for copying from archive
		private void CopyToarchive(TreeNode tnSource, string archiveID)
		{
			if (tnSource == null) return;

			CopyToarchiveRecursive(tnSource, archiveID);
		}
		//Used for moving within archive
		private void CopyToarchiveRecursive(TreeNode tn)
		{
			itemVal tiRec = myTree.GetTagRecord(tn);

			if (tiRec != null)
			{
				tableArchiveConfig tac = new tableArchiveConfig();
				Item.ConvertNamesToID(tiRec);
				string id = tiRec.GetVal(Func.id.ToString());
				tac.RemoveRecord(id);
				tac.AddRecord(tiRec, id);
			}
			foreach (TreeNode tnChild in tn.Nodes)
			{
				CopyToarchiveRecursive(tnChild);
			}
		}

		//Used for moving within archive
		private void CopyToarchive(TreeNode tnSource)
		{
			if (tnSource == null) return;

			CopyToarchiveRecursive(tnSource);
		}
		//Used for moving within archive
		private void CopyToarchiveRecursiveNewID(TreeNode tn)
		{
			itemVal tiRec = myTree.GetTagRecord(tn);

			if (tiRec != null)
			{
				tableArchiveConfig tac = new tableArchiveConfig();
				Item.ConvertNamesToID(tiRec);
				string id = tiRec.GetVal(Func.id.ToString());
				id = "_" + id;
				tiRec.SetVal(Func.id.ToString(), id);
				tac.AddRecord(tiRec, id);
			}
			foreach (TreeNode tnChild in tn.Nodes)
			{
				CopyToarchiveRecursiveNewID(tnChild);
			}
		}

		//Used for moving within archive
		private void CopyToarchiveNewID(TreeNode tnSource)
		{
			if (tnSource == null) return;

			CopyToarchiveRecursive(tnSource);
		}

        public override string GetSelectedID()
        {
            return selectedID;
        }

        /// <summary>
        /// Fails when nothing is selected or the selected node's text is "root", and shows a
        /// warning in that case.
        /// </summary>
        public bool ParentOK()
        {
            bool ret = true;

            TreeNode tn = tvMain.SelectedNode;
            if (tn == null)
            {
                ret = false;
            }
            else
            {
                if (tn.Text == "root")
                {
                    ret = false;
                }
            }
            if (ret == false)
            {
                MessageBox.Show("Please select an Archive Object", "Warning!", MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning);
            }
            return ret;
        }

		public void AddObjectFinished(object sender, EventArgs e)
		{
			if (caao != null)
			{
				// If saving fails, the editor stays open so the user can correct it.
				if (!caao.SaveAddedObjects()) return;
			}
			caao = null;
			caltos = null;
			ShowAddObject(false);
			// Runs after the editor fields are cleared, so it rebuilds tvObjects instead of
			// handing the work to caltos.
			RedrawObjects();
		}
		/// <summary>
		/// After confirmation, closes the object editor without saving and reloads the object tree.
		/// </summary>
		public void AddObjectCancelled(object sender, EventArgs e)
		{
			string confirm = "Exit Adding to Archive and lose any changes you have made";
			if (MessageBox.Show(confirm, "Warning",
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				caao = null;
				caltos = null;
				ShowAddObject(false);
				RedrawObjects();
			}
		}
		/// <summary>
		/// After confirmation, closes the archive-object editor without saving and rebuilds the
		/// left tree.
		/// </summary>
		public void AddArchiveObjectCancelled(object sender, EventArgs e)
		{
			string confirm = "Exit Adding to Archive and lose any changes you have made";
			if (MessageBox.Show(confirm, "Warning",
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				caaos = null;
				caaao = null;
				ShowAddArchiveObject(false);
				RedrawArchive();
			}
		}
		/// <summary>
		/// If saving fails, the editor stays open. On success, the editor closes and the left tree
		/// is rebuilt so the changes show.
		/// </summary>
		public void AddArchiveObjectFinished(object sender, EventArgs e)
		{
			if (caaao != null)
			{
				if (!caaao.SaveChanges()) return;
			}
			caaao = null;
			caaos = null;
			ShowAddArchiveObject(false);
			RedrawArchive();
		}
		/// <summary>
		/// A non-empty code that does not start with '*' goes to the first open editor, in the
		/// order object, unpack, package; with no editor open it is parsed. An empty code, or one
		/// starting with '*', selects the left node matching the whole text, star included.
		/// </summary>
		public override void NewCode(string code)
		{
            codeTextBox.Text = code;
            if (code.Length > 0 && code[0] != '*')
            {
                if (caao != null)
                {
                    caao.NewCode(code);
                }
                else if (caup != null)
                {
                    caup.NewCode(code);
                }
                else if (caap != null)
                {
                    caap.NewCode(code);
                }
                else
                    UpdateParser();
                return;
            }

            TreeNode tn = mtvMain.GetNode(codeTextBox.Text);
            if (tn != null)
            {
                tvMain.SelectedNode = tn;
            }
        }
		/// <summary>
		/// "None" gives null; "Use Rules" picks the parser matching the typed code; any other value
		/// names the parser, which is null if no parser has that name.
		/// </summary>
		public Parser GetParser()
		{
			Parser parser = null;
			switch (function.DefaultParser)
			{
				case "None":
					break;
				case "Use Rules":
					//Find the rule
					parser = Parser.Find(codeTextBox.Text);
					break;
				default:
					parser = (Parser)Parser.list.FromName(function.DefaultParser);
					break;
			}
			return parser;
		}
		/// <summary>
		/// Parses the code into the shared Item values, then looks up the first value in the
		/// archive table under field s0. For each match, the left node named by its ArchiveParent
		/// is selected and then the object node named by the value, so with several matches the
		/// last one wins. With no match, or no parser, the left node matching the code is selected.
		/// </summary>
		public void UpdateParser()
		{
			if (codeTextBox.Text == "") return;

			Parser parser = GetParser();
			if (parser != null)
			{
				parser.Parse(codeTextBox.Text);

				Common.itemVal iVal = new Common.itemVal();
				parser.GetAllItems(ref iVal);
				foreach (Common.itemVal.itemval val in iVal.list)
				{
					Item.SetValue(val.item, val.val);
				}

				//get the value for the first box
				string input = Item.GetValue(0);

				//Is this code currently in the archive?
				if (input != "")
				{
					tableArchive ta = new tableArchive();
					string filter = string.Format("s{0} = '{1}'", 0, QuoteFilterValue(input));
					ArrayList al = ta.GetFilteredObjects(filter);
					if (al.Count > 0)
					{
						foreach (Common.itemVal val in al)
						{
							string accountid = val.GetVal(Func.ArchiveParent.ToString());
							TreeNode tn = mtvMain.GetNode(accountid);
							if (tn != null)
							{
								// Setting SelectedNode raises AfterSelect, which reloads
								// tvObjects, so the object lookup that follows searches the fresh
								// objects.
								tvMain.SelectedNode = tn;
                                if (tvMain.Nodes.Count > 0)
                                {
                                    tn = mtvObjects.GetNode(input);
                                    if (tn != null)
                                        tvObjects.SelectedNode = tn;
                                }
							}
						}
					}
					else
					{
						TreeNode tn = mtvMain.GetNode(codeTextBox.Text);
						if (tn != null)
						{
							tvMain.SelectedNode = tn;
						}
					}
				}
			}
			else
			{
				TreeNode tn = mtvMain.GetNode(codeTextBox.Text);
				if (tn != null)
				{
					tvMain.SelectedNode = tn;
				}
			}
		}
	}
}
