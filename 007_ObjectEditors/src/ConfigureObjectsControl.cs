/*
 * Lists every object from Object.list as a flat set of root nodes, keyed by id and labelled by
 * name, and edits the selected one in a property grid. Init must run first: it creates the myTree
 * wrapper with the object images folder and Object.imageList. Add creates an object with the next
 * id and a typed name. Remove asks for confirmation, then drops the object from the list and saves
 * at once. All objects are also saved when the control loses focus or is closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common;
using System.Drawing.Imaging;
using ObjectCollections;
using Object = ObjectCollections.Object;


namespace ObjectEditors
{
	public class ConfigureObjectsControl : BaseFunctionScreen
	{
		private SplitContainer splitContainer1;
		private PropertyGrid pgObjects;
		private TreeView tvObjects;

		private System.ComponentModel.IContainer components = null;

		public myTree tree = null;

		#region constructorsDestructors
		public ConfigureObjectsControl()
		{
			InitializeComponent();
		}

		#endregion
		#region utilitys

		/// <summary>
		///     Initializes the control
		/// </summary>
		public override void Init()
		{
			tree = new myTree(tvObjects, "/images/objects/");
			tree.ImageList = Object.imageList;
			DrawMainButtons();
			RedrawTree();
			pgObjects.SelectedObject = null;
		}

		/// <summary>
		///     draws the Main Configure Control buttons:
		///     Add
		///     Remove
		///     ___________
		///     Save and LogOff
		///     
		/// </summary>
		public void DrawMainButtons()
		{
			ClearButtons();
			AddButton("Add", myConstants.folderImages + "add32.png");
			AddButton("Remove", myConstants.folderImages + "remove32.png");
			AddSeparator();
			AddButton("Save and LogOff", myConstants.folderImages + "exitAndSave32.png");
		}


		public void RedrawTree()
		{
			tvObjects.Nodes.Clear();

			foreach (Object obj in Object.list)
			{
				// The node key is the id as a string, which both Remove and tvObjects_AfterSelect
				// use to find the object again.
				tree.AddNode("", obj.id.ToString(), obj.Name, obj.Name, "");

			}
			tvObjects.Sort();
		}

		/// <summary>
		///     Processes User Button Clicks
		/// </summary>
		/// <param name="button"></param>
		public override void ButtonClicked(ToolStripButton button)
		{
			TreeNode treeNode;
			switch (button.Text)
			{
				case "Add":
					getString s = new getString();
					s.txtString.Text = "";
					s.Text = "Enter new Object name";

					if (s.ShowDialog() == DialogResult.OK)
					{

						Object o = new Object();
						Object.list.Add(o);
						o.id = Object.list.GetNextID();
						o.Name = s.txtString.Text;
						currentObject = o;
						RedrawTree();

					}
					break;
				case "Remove":
					treeNode = tvObjects.SelectedNode;
					if (treeNode == null) return;

					// Lookup is by the node's id key, not by its text (the name), so objects with
					// the same name stay distinct.
					Object objToRemove = (Object)Object.list.FromID(treeNode.Name.ToString());

					if (objToRemove != null)
					{
						string s1;
						s1 = "Remove Object:" + objToRemove.Name + "?";


						if (MessageBox.Show(s1, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							Object.list.Remove(objToRemove);
							// Saved right away, not only when leaving the control.
							Object.SaveAll();
							RedrawTree();
						}
					}
					break;

			}

		}

		/// <summary>
		/// Set by Add and by tree selection; after a selection it is the object shown in the grid.
		/// </summary>
		public Object currentObject = null;

		private void tvObjects_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The grid is cleared first, then filled with the object found for the node's key.
			pgObjects.SelectedObject = null;

			if (e.Node != null )
			{
				currentObject = (Object)Object.list.FromID(e.Node.Name.ToString());
				pgObjects.SelectedObject = currentObject;
			}
		}

		#endregion

		private void InitializeComponent()
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.pgObjects = new System.Windows.Forms.PropertyGrid();
			this.tvObjects = new System.Windows.Forms.TreeView();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.pgObjects);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tvObjects);
			this.splitContainer1.Size = new System.Drawing.Size(433, 268);
			this.splitContainer1.SplitterDistance = 144;
			this.splitContainer1.TabIndex = 0;
			// 
			// pgObjects
			// 
			this.pgObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgObjects.Location = new System.Drawing.Point(0, 0);
			this.pgObjects.Name = "pgObjects";
			this.pgObjects.Size = new System.Drawing.Size(144, 268);
			this.pgObjects.TabIndex = 0;
			// 
			// tvObjects
			// 
			this.tvObjects.BackColor = System.Drawing.Color.White;
			this.tvObjects.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvObjects.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvObjects.HideSelection = false;
			this.tvObjects.Location = new System.Drawing.Point(0, 0);
			this.tvObjects.Name = "tvObjects";
			this.tvObjects.Size = new System.Drawing.Size(285, 268);
			this.tvObjects.TabIndex = 0;
			this.tvObjects.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvObjects_AfterSelect);
			// 
			// ConfigureObjectsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "ConfigureObjectsControl";
			this.Size = new System.Drawing.Size(433, 268);
			this.Leave += new System.EventHandler(this.ConfigureObjectsControl_Leave);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private void ConfigureObjectsControl_Leave(object sender, EventArgs e)
		{
			// Leaving the control and closing it both save every object.
			Object.SaveAll();
		}

		public override void CloseControl()
		{
			Object.SaveAll();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
