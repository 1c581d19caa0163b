/*
 * Builds a tree of the archive objects in ArchiveObject.list, once, when the control first loads,
 * and lets the user drag its nodes out. Each object whose name extends no other object's name
 * becomes a root node; each one whose name does extend another's is placed under the longest such
 * name. Nodes carry no record, only the object's name. The tree view fills the space below the
 * toolbar whenever the control is resized.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using ObjectCollections;
using Common;

namespace melroTia
{
	/// <summary>
	/// Source pane of the archive structure editor (the twin of ControlArchiveLTObjectSrc, which
	/// feeds objects to ControlArchiveAddObject): lists the archive objects (rooms, cabinets,
	/// racks...) to be dragged onto ControlArchiveAddArchiveObject. Its nodes carry no record, so a
	/// drop there opens EditArchiveObject for the new node. An archive object whose name extends
	/// another one's (CabinetDrawer after Cabinet, RackShelf after Rack) is the unit template of
	/// that one and is listed as its only child.
	/// </summary>
	public class ControlArchiveAObjectSrc : myClient
	{
		private System.Windows.Forms.TreeView tvObjects;
		private System.Windows.Forms.ToolStrip tsWorkArea;
		private System.ComponentModel.IContainer components = null;

		public myTree tree = null;

		public ControlArchiveAObjectSrc()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void ControlArchiveAObjectSrc_Load(object sender, System.EventArgs e)
		{
			// The tree is built on the first Load only, and RedrawObjects uses tree, so it must
			// not be called before Load has run.
			if (tree == null)
			{
				tree = new myTree(tvObjects, "/images/objects/");
				tree.ImageList = ObjectCollections.Object.imageList;
				tree.ImageList.path = "/images/archiveobjects/";
				foreach (ArchiveObject obj in ArchiveObject.list)
				{
					tree.ImageList.AddIndex(obj.Image, obj.Name);
				}
				RedrawObjects();
			}
		}

		/// <summary>
		/// The archive object another one's name starts with, the longest such, or null.
		/// </summary>
		public static ArchiveObject GetTemplateParent(ArchiveObject ao)
		{
			ArchiveObject parent = null;
			foreach (ArchiveObject p in ArchiveObject.list)
			{
				// Example: given Cabinet, CabinetDrawer and CabinetDrawerTray, the parent of
				// CabinetDrawerTray is CabinetDrawer, because it is longer than Cabinet. Empty
				// names never count as a parent, and an equal name is never a parent, since the
				// name must be strictly longer.
				if (p != ao && p.Name != "" && ao.Name.Length > p.Name.Length && ao.Name.StartsWith(p.Name))
				{
					if (parent == null || p.Name.Length > parent.Name.Length)
						parent = p;
				}
			}
			return parent;
		}

		public void RedrawObjects()
		{
			tvObjects.Nodes.Clear();

			// Units are held back until every root has been added, so a unit's parent node can
			// exist before the unit is placed under it.
			ArrayList units = new ArrayList();
			foreach (ArchiveObject ao in ArchiveObject.list)
			{
				if (GetTemplateParent(ao) == null)
					tree.AddNode("", ao.Name, ao.Name, ao.Name, null);
				else
					units.Add(ao);
			}
			foreach (ArchiveObject ao in units)
			{
				ArchiveObject parent = GetTemplateParent(ao);
				// When AddNode returns null for the parent's name, the unit is listed as a root
				// instead.
				if (tree.AddNode(parent.Name, ao.Name, ao.Name, ao.Name, null) == null)
					tree.AddNode("", ao.Name, ao.Name, ao.Name, null);
			}
			// Sorting runs after every node is added, so the order shown does not depend on the
			// order of ArchiveObject.list.
			tvObjects.Sort();
		}

		private void ControlArchiveAObjectSrc_Resize(object sender, System.EventArgs e)
		{
			tvObjects.Left = 0;
			tvObjects.Top = tsWorkArea.Bottom;
			tvObjects.Height = Height - tsWorkArea.Height;
			tvObjects.Width = Width;
		}

		private void tvObjects_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Only a left-button drag starts a drop; the TreeNode itself is the data and is
			// offered as Move.
			if (e.Button == MouseButtons.Left)
				DoDragDrop(e.Item, DragDropEffects.Move);
		}

		private void tvObjects_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = e.AllowedEffect;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.tvObjects = new System.Windows.Forms.TreeView();
			this.tsWorkArea = new System.Windows.Forms.ToolStrip();
			this.SuspendLayout();
			// 
			// tvObjects
			// 
			this.tvObjects.AllowDrop = true;
			this.tvObjects.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvObjects.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvObjects.ForeColor = System.Drawing.Color.DimGray;
			this.tvObjects.Location = new System.Drawing.Point(49, 83);
			this.tvObjects.Name = "tvObjects";
			this.tvObjects.Size = new System.Drawing.Size(121, 97);
			this.tvObjects.TabIndex = 0;
			this.tvObjects.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvObjects_DragEnter);
			this.tvObjects.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvObjects_ItemDrag);
			// 
			// tsWorkArea
			// 
			this.tsWorkArea.AutoSize = false;
			this.tsWorkArea.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsWorkArea.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.tsWorkArea.Location = new System.Drawing.Point(0, 0);
			this.tsWorkArea.Name = "tsWorkArea";
			this.tsWorkArea.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tsWorkArea.Size = new System.Drawing.Size(321, 36);
			this.tsWorkArea.TabIndex = 6;
			this.tsWorkArea.Text = "Archive Objects";
			// 
			// ControlArchiveAObjectSrc
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tsWorkArea);
			this.Controls.Add(this.tvObjects);
			this.Name = "ControlArchiveAObjectSrc";
			this.Size = new System.Drawing.Size(321, 255);
			this.Load += new System.EventHandler(this.ControlArchiveAObjectSrc_Load);
			this.Resize += new System.EventHandler(this.ControlArchiveAObjectSrc_Resize);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
