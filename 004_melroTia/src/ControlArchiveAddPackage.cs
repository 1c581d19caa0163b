using System;
using System.Collections;
using System.Windows.Forms;

using newDB;
using ObjectCollections;
using Common;

namespace melroTia
{
	/// <summary>
	/// Builds a package on a Goods Out node (the twin of ControlArchiveUnpackPackage): the package
	/// is the root of a tree and the objects scanned or dragged in are its children. SavePackage
	/// writes the package as an archive node under its Goods Out node and files each object in it
	/// (column ArchiveParent = the package), with a history row per object.
	/// </summary>
	public class ControlArchiveAddPackage : myClient
	{
		private System.Windows.Forms.TreeView tvObjects;
		private System.Windows.Forms.ToolStrip tsWorkArea;
		public System.Windows.Forms.ToolStripButton tsbFinish;
		private ToolStripButton tsbRemove;
		private ToolStripSeparator toolStripSeparator3;

		public Parser parser = null;
		public FunctionArchive function = null;
		public myTree tree = null;
		public string code = "";
		private System.ComponentModel.IContainer components = null;

		public ControlArchiveAddPackage()
		{
			InitializeComponent();

			tree = new myTree(tvObjects, "/images/objects/");
			tree.ImageList = ObjectCollections.Object.imageList;
			tree.ImageList.path = "/images/archiveobjects/";
			foreach (ArchiveObject o in ArchiveObject.list)
			{
				tree.ImageList.AddIndex(o.Image, o.Name);
			}
			// Only the first function whose Type is "Archive" is kept; if none exists, function
			// stays null and codes are looked up as they are.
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
		/// Starts the tree with the package record: an archive node of type "Package" named name,
		/// under the node nodeName (the Goods Out node it is made on), in this sub-account.
		/// </summary>
		public void CreatePackage(string name, string nodeName)
		{
			tree.Nodes.Clear();

			ArchiveObject.otherData oData = new ArchiveObject.otherData();
			oData.name = name;
			oData.containsObjects = true;

			itemVal val = new itemVal();
			val.Add(Func.ArchiveParent, nodeName);
			val.Add(Func.ObjectData, "");
			val.Add(Func.ModTime, DateTime.Now.Ticks.ToString());
			val.Add(Func.ArchiveData, oData.ToXML());
			val.Add(Func.id, name);
			val.Add(Func.ObjectType, "Archive");
			val.Add(Func.ItemType, "Package");
			val.Add(Func.CallingItem, "");
			val.Add(Func.ObjectName, "");
			val.Add(Func.FunctionName, function == null ? "" : function.Name);
			val.Add(Func.AttachmentDesc, "-1");
			val.Add(Func.SubAccount, Account.thisSubAccount.Name);
			val.Add(Func.Ref, "");

			tree.AddNode("", name, name, "Package", val);
		}

		/// <summary>
		/// "None" gives no parser, and "Use Rules" picks one that matches the current code. Any
		/// other value is taken as a parser name.
		/// </summary>
		public Parser GetParser()
		{
			Parser p = null;
			if (function == null) return p;
			switch (function.DefaultParser)
			{
				case "None":
					break;
				case "Use Rules":
					p = Parser.Find(code);
					break;
				default:
					p = (Parser)Parser.list.FromName(function.DefaultParser);
					break;
			}
			return p;
		}

		/// <summary>
		/// The first record with this id in the archive table, then in the data table, or null.
		/// </summary>
		public itemVal FindRecord(string id)
		{
			tableArchive ta = new tableArchive();
			ArrayList list = ta.GetObjects(id, Func.id, 0);
			if (list != null && list.Count > 0) return (itemVal)list[0];

			tableData td = new tableData();
			list = td.GetObjects(id, Func.id, 0);
			if (list != null && list.Count > 0) return (itemVal)list[0];
			return null;
		}

		/// <summary>
		/// Puts the object of a scanned code in the package. With a parser the code is parsed and
		/// its first item is the object id; an object not stored anywhere yet is made from the
		/// parsed item values. Without a parser the code itself is the id of a stored object.
		/// </summary>
		public void NewCode(string code)
		{
			this.code = code;
			if (code == "" || tree.Nodes.Count == 0) return;

			string objectID = code;
			itemVal record = null;

			parser = GetParser();
			if (parser != null)
			{
				parser.Parse(code);
				itemVal itemvals = new itemVal();
				parser.GetAllItems(ref itemvals);
				foreach (itemVal.itemval iv in itemvals.list)
				{
					Item.SetValue(iv.item, iv.val);
				}
				objectID = Item.GetValue(0);
				if (objectID == "") return;

				record = FindRecord(objectID);
				if (record == null)
				{
					record = Item.GetRecord();
					record.Add(Func.id, objectID);
				}
			}
			else
			{
				record = FindRecord(objectID);
				if (record == null) return;
			}

			AddToPackage(objectID, record);
		}

		/// <summary>
		/// Adds (or moves) the node of an object under the package and points its record at the
		/// package.
		/// </summary>
		public TreeNode AddToPackage(string objectID, itemVal record)
		{
			TreeNode tnPackage = tree.Nodes[0];
			TreeNode old = tree.GetNode(objectID);
			if (old != null && old != tnPackage) old.Remove();

			record.Add(Func.ArchiveParent, tnPackage.Name);

			string objectName = record.GetVal(Func.ItemType.ToString());
			string text = objectID;
			ObjectCollections.Object obj = (ObjectCollections.Object)ObjectCollections.Object.list.FromName(objectName);
			if (obj != null && obj.FieldFormat != "")
			{
				text = record.ConvertIDsToValues(Item.ConvertNamesToID(obj.FieldFormat));
			}
			TreeNode tn = tree.AddNode(tnPackage.Name, objectID, text, objectName, record);
			tvObjects.ExpandAll();
			return tn;
		}

		/// <summary>
		/// An object is filed in the archive table (and leaves the work-in-progress data table), an
		/// archive object goes to the archive config table; each gets a history row with a new
		/// step. Children are saved after their parent.
		/// </summary>
		public void SaveNode(TreeNode tn)
		{
			itemVal r = (itemVal)tn.Tag;
			string id = tn.Name;
			string name = r.GetVal(Func.ItemType.ToString());

			r.Add(Func.AttachmentDesc, "-1");
			ArchiveObject o = (ArchiveObject)ArchiveObject.list.FromName(name);
			if (o != null)
			{
				tableArchiveConfig tac = new tableArchiveConfig();
				tac.AddRecord(r, id);
			}
			else
			{
				tableArchive ta = new tableArchive();
				ta.AddRecord(r, id);
				tableData td = new tableData();
				td.RemoveRecord(id);
			}
			tableFullData tfd = new tableFullData();
			tfd.AddRecord(r, id);

			foreach (TreeNode n in tn.Nodes) SaveNode(n);
		}

		/// <summary>
		/// Writes the package node to the archive config table, then its contents.
		/// </summary>
		public void SavePackage()
		{
			if (tree.Nodes.Count > 0)
			{
				TreeNode tn = tree.Nodes[0];
				itemVal r = (itemVal)tn.Tag;
				tableArchiveConfig tac = new tableArchiveConfig();
				tac.AddRecord(r, tn.Name);

				foreach (TreeNode n in tn.Nodes) SaveNode(n);
			}
		}

		private void tsbRemove_Click(object sender, EventArgs e)
		{
			TreeNode tn = tvObjects.SelectedNode;
			// The package root itself cannot be removed.
			if (tn != null && tvObjects.Nodes.Count > 0 && tn != tvObjects.Nodes[0])
				tn.Remove();
		}

		private void ControlArchiveAddPackage_Resize(object sender, EventArgs e)
		{
			tvObjects.Left = 0;
			tvObjects.Top = tsWorkArea.Bottom;
			tvObjects.Height = Height - tsWorkArea.Height;
			tvObjects.Width = Width;
		}

		private void tvObjects_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = e.AllowedEffect;
		}

		private void tvObjects_DragDrop(object sender, DragEventArgs e)
		{
			TreeNode tn = (TreeNode)e.Data.GetData(typeof(TreeNode));
			if (e.Effect == DragDropEffects.Move && tn != null && tvObjects.Nodes.Count > 0)
			{
				itemVal r = myTree.GetTagRecord(tn);
				if (r != null)
				{
					tn.Remove();
					TreeNode tnPackage = tvObjects.Nodes[0];
					tnPackage.Nodes.Add(tn);
					r.Add(Func.ArchiveParent, tnPackage.Name);
					tvObjects.ExpandAll();
				}
			}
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
			this.tvObjects = new System.Windows.Forms.TreeView();
			this.tsWorkArea = new System.Windows.Forms.ToolStrip();
			this.tsbRemove = new System.Windows.Forms.ToolStripButton();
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
			this.tvObjects.HideSelection = false;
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
			this.tsbRemove,
			this.toolStripSeparator3,
			this.tsbFinish});
			this.tsWorkArea.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.tsWorkArea.Location = new System.Drawing.Point(0, 0);
			this.tsWorkArea.Name = "tsWorkArea";
			this.tsWorkArea.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tsWorkArea.Size = new System.Drawing.Size(321, 36);
			this.tsWorkArea.TabIndex = 5;
			this.tsWorkArea.Text = "Package";
			// 
			// tsbRemove
			// 
			this.tsbRemove.Name = "tsbRemove";
			this.tsbRemove.Size = new System.Drawing.Size(50, 33);
			this.tsbRemove.Text = "Remove";
			this.tsbRemove.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.tsbRemove.ToolTipText = "Take the selected object out of the package";
			this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 36);
			// 
			// tsbFinish
			// 
			this.tsbFinish.Name = "tsbFinish";
			this.tsbFinish.Size = new System.Drawing.Size(38, 33);
			this.tsbFinish.Text = "Finish";
			this.tsbFinish.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.tsbFinish.ToolTipText = "Save the package and finish";
			// 
			// ControlArchiveAddPackage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.tsWorkArea);
			this.Controls.Add(this.tvObjects);
			this.Name = "ControlArchiveAddPackage";
			this.Size = new System.Drawing.Size(321, 463);
			this.Resize += new System.EventHandler(this.ControlArchiveAddPackage_Resize);
			this.tsWorkArea.ResumeLayout(false);
			this.tsWorkArea.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
