/*
 * Shows items in a tree with three fixed category roots and lets the user add, remove and edit
 * them through a property grid beside the tree. Init must run first, since it creates the myTree
 * wrapper. Add and Remove go through Item.AddItem and Item.RemoveItem. Only on success is the tree
 * rebuilt from Item.list; a failure shows an error box instead. Node keys are item ids as strings,
 * which is how selection and renaming find the item or node again. All items are saved when the
 * control loses focus or is closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common;
using System.Drawing.Imaging;
using ObjectCollections;


namespace ObjectEditors
{
	public class ConfigureItemsControl : BaseFunctionScreen
	{
		/// <summary>
		/// Keys of the three category root nodes; RedrawTree files each item under one of them.
		/// </summary>
		public const string ITEM_TYPE_SYSTEM = "system";
		public const string ITEM_TYPE_SYSTEM_CONFIGURABLE = "systemConfigurable";
		public const string ITEM_TYPE_USER = "user";

		private SplitContainer splitContainer1;
		private PropertyGrid pgItems;
		private TreeView tvItems;

		private System.ComponentModel.IContainer components = null;

		public myTree tree = null;

		#region constructorsDestructors
		public ConfigureItemsControl()
		{
			InitializeComponent();
		}

		#endregion

		#region utilitys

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

		/// <summary>
		///     Initializes the control
		/// </summary>
		public override void Init()
		{
			tree = new myTree(tvItems, "");
			DrawMainButtons();
			RedrawTree("");
			pgItems.SelectedObject = null;
		}

		/// <summary>
		///     Processes User Button Clicks
		/// </summary>
		/// <param name="button"></param>
		public override void ButtonClicked(ToolStripButton button)
		{
			getString myCmd;
			Item itm;
			string err;
			TreeNode treeNode;
			string s;

			switch (button.Text)
			{
				case "Add":
					myCmd = new getString();
					myCmd.txtString.Text = "";
					myCmd.Text = "Enter new Item name";
					if (myCmd.ShowDialog() == DialogResult.OK)
					{
						itm = new Item();
						itm.id = Item.list.GetNextID();
						itm.Name = myCmd.txtString.Text;
						// New items get data type "String", so RedrawTree always files them under
						// User Items.
						itm.DataType = "String";
						if (!Item.AddItem(itm))
						{
							err = "Could not add new item to database!";
							MessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

						}
						else RedrawTree("");


					}
					break;

				case "Remove":

					treeNode = tvItems.SelectedNode;
					if (treeNode == null) return;
					// Category roots have no parent and cannot be removed.
					if (treeNode.Parent == null) return;

					itm = (Item)Item.list.FromID(treeNode.Name);
					if (itm != null)
					{


						s = "Remove Item:" + itm.Name + "?";


						if (MessageBox.Show(s, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{

							if (!Item.RemoveItem(itm))
							{
								err = "Could not remove item from database!";
								MessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

							}
							else RedrawTree("");

						}
					}
					break;

			}

		}


		/// <summary>
		///     Redraws the Item Tree using the Item.list
		///     The tree structure is twolevel the 1st level are the categories.
		///     The second level is the list of items belonging to that category.
		/// </summary>
		public void RedrawTree(string currentTreeID)
		{
			TreeNode tmp = null;
			tvItems.Nodes.Clear();
			tree.AddNode("", ITEM_TYPE_SYSTEM, "System Items", "", "");
			tree.AddNode("", ITEM_TYPE_SYSTEM_CONFIGURABLE, "System Configurable Items", "", "");
			tree.AddNode("", ITEM_TYPE_USER, "User Items", "", "");


			// Items with DataType "System" go under System Items when ControlType is "None", and
			// under System Configurable Items for any other control type. Every other data type
			// falls through to User Items; for example, an item with DataType "String" lands
			// there.
			foreach (Item itm in Item.list)
			{

				switch (itm.DataType)
				{
					case "System":
						switch (itm.ControlType)
						{
							case "None":
								if (itm.id.ToString() == currentTreeID) tmp = tree.AddNode(ITEM_TYPE_SYSTEM, itm.id.ToString(), itm.Name, "", "");
								else tree.AddNode(ITEM_TYPE_SYSTEM, itm.id.ToString(), itm.Name, "", "");

								break;
							default:
								if (itm.id.ToString() == currentTreeID) tmp = tree.AddNode(ITEM_TYPE_SYSTEM_CONFIGURABLE, itm.id.ToString(), itm.Name, "", "");
								else tree.AddNode(ITEM_TYPE_SYSTEM_CONFIGURABLE, itm.id.ToString(), itm.Name, "", "");
								break;
						}
						// Without this, system items would also be added under User Items.
						continue;

				}
				if (itm.id.ToString() == currentTreeID) tmp = tree.AddNode(ITEM_TYPE_USER, itm.id.ToString(), itm.Name, "", "");
				else tree.AddNode(ITEM_TYPE_USER, itm.id.ToString(), itm.Name, "", "");

			}

			tvItems.Sort();
			tvItems.ExpandAll();
			// The node whose key equals currentTreeID is reselected after sorting and expanding,
			// so the grid follows it through tvItems_AfterSelect.
			if (tmp != null) tvItems.SelectedNode = tmp;
		}

		/// <summary>
		///     sets the currently selected item
		/// </summary>
		/// <param name="itm"></param>
		public void SetCurrentItem(Item itm)
		{
			if (itm != null)
			{
				pgItems.SelectedObject = itm;
			}


		}


		#endregion

		#region treeEvents

		/// <summary>
		///     Changes the selected Item in accordance with the tree selection
		/// </summary>
		/// 
		private void tvItems_AfterSelect(object sender, TreeViewEventArgs e)
		{

			if (e.Node == null) return;
			// Category nodes are looked up too, by their category key. SetCurrentItem leaves the
			// grid as it was when passed null.
			Item itm = (Item)Item.list.FromID(e.Node.Name);
			SetCurrentItem(itm);
		}

		private void pgItems_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			Item item = (Item)pgItems.SelectedObject;
			if (item != null)
			{
				// After an edit such as a rename, the node found by the item's id gets the new
				// name. It keeps its place until the next RedrawTree sorts again.
				TreeNode tmp = tree.GetNode(item.id.ToString());
				if (tmp != null)
				{
					tmp.Text = item.Name;
				}
			}
		}
		#endregion

		#region disposer

		private void ConfigureItemsControl_Leave(object sender, EventArgs e)
		{
			// Leaving the control and closing it both save every item.
			Item.SaveAll();
		}

		public override void CloseControl()
		{
			Item.SaveAll();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.pgItems = new System.Windows.Forms.PropertyGrid();
			this.tvItems = new System.Windows.Forms.TreeView();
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
			this.splitContainer1.Panel1.Controls.Add(this.pgItems);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tvItems);
			this.splitContainer1.Size = new System.Drawing.Size(503, 355);
			this.splitContainer1.SplitterDistance = 167;
			this.splitContainer1.TabIndex = 0;
			// 
			// pgItems
			// 
			this.pgItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgItems.Location = new System.Drawing.Point(0, 0);
			this.pgItems.Name = "pgItems";
			this.pgItems.Size = new System.Drawing.Size(167, 355);
			this.pgItems.TabIndex = 0;
			this.pgItems.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgItems_PropertyValueChanged);
			// 
			// tvItems
			// 
			this.tvItems.BackColor = System.Drawing.Color.White;
			this.tvItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvItems.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvItems.FullRowSelect = true;
			this.tvItems.HideSelection = false;
			this.tvItems.Location = new System.Drawing.Point(0, 0);
			this.tvItems.Name = "tvItems";
			this.tvItems.Size = new System.Drawing.Size(332, 355);
			this.tvItems.TabIndex = 0;
			this.tvItems.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvItems_AfterSelect);
			// 
			// ConfigureItemsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "ConfigureItemsControl";
			this.Size = new System.Drawing.Size(503, 355);
			this.Leave += new System.EventHandler(this.ConfigureItemsControl_Leave);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
