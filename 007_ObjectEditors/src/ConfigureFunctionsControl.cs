/*
 * Lets the user browse and create functions in a two-level tree: fixed type nodes at the root,
 * each holding the functions of that type from FunctionBase.list, with the selected function shown
 * for editing in the property grid. Init must run first, since it builds the myTree wrapper that
 * RedrawTree uses. Selecting a function node turns its key back into an id and passes the function
 * to SetCurrentFunction, which fills the grid and the shared static currentFunction. All functions
 * are saved whenever the control loses focus or is closed.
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
	public class ConfigureFunctionsControl : BaseFunctionScreen
	{
		public static string[] deviceNames = null;

		private SplitContainer splitContainer1;
		private PropertyGrid pgFunctions;
		private TreeView tvFunctions;
		/// <summary>
		/// Static, so every instance of this control shares it; it keeps its last value when
		/// SetCurrentFunction is passed null.
		/// </summary>
		public static FunctionBase currentFunction = null;

		public myTree tree = null;

		/// <summary>
		/// Set when the grid gets a new object and cleared by the next grid item change, so the
		/// walk in pgFunctions_SelectedGridItemChanged runs once per new selection.
		/// </summary>
		private bool collapsed = false;

		private System.ComponentModel.IContainer components = null;

		#region ConstructorsDestructors
		public ConfigureFunctionsControl()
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
			tree = new myTree(tvFunctions, "");
			DrawMainButtons();
			RedrawTree();
			pgFunctions.SelectedObject = null;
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
					treeNode = tvFunctions.SelectedNode;
					if (treeNode == null) return;
					// Only a root (type) node can take a new function: its text is the type name
					// handed to CreateFunctionOfType and stored as the function's Type. With a
					// function node selected, nothing happens.
					if (treeNode.Parent == null)
					{
						getString myCmd = new getString();

						myCmd.txtString.Text = "";
						myCmd.Text = "Enter new function name";

						if (myCmd.ShowDialog() == DialogResult.OK)
						{

							FunctionBase fd = FunctionBaseCollection.CreateFunctionOfType(treeNode.Text);
							FunctionBase.list.Add(fd);
							fd.id = FunctionBase.list.GetNextID();
							fd.Name = myCmd.txtString.Text;
							((FunctionBase)fd).Type = treeNode.Text;
							// Redrawing places the new function under its type node, with key
							// "function" plus its id.
							RedrawTree();

						}
					}
					return;

				case "Remove":

					break;

			}

		}


		/// <summary>
		///     Redraws the Function Tree using the FunctionBase.list
		///     The tree structure is twolevel the 1st level are the function types.
		///     The second level is the list of functions belonging to that type.
		/// </summary>
		public void RedrawTree()
		{
			tvFunctions.Nodes.Clear();

			// Root keys equal the type names, which is how each function finds its parent through
			// fd.Type below.
			tree.AddNode("", "Archive", "Archive", "", "");
			tree.AddNode("", "Protocol", "Protocol", "", "");
			tree.AddNode("", "Reports", "Reports", "", "");
			tree.AddNode("", "Verify", "Verify", "", "");
			tree.AddNode("", "LabWriter", "LabWriter", "", "");
			tree.AddNode("", "Management", "Management", "", "");
			tree.AddNode("", "TrackingPoint", "TrackingPoint", "", "");
			tree.AddNode("", "Group", "Group", "", "");


			foreach (FunctionBase fd in FunctionBase.list)
			{
				tree.AddNode(fd.Type, "function" + fd.id, fd.Name, "", "");

			}

			// Sorting is by node text, so the type roots and the functions under them show
			// alphabetically, not in the order they were added.
			tvFunctions.Sort();

		}

		/// <summary>
		///     sets the currently selected function
		/// </summary>
		/// <param name="func"></param>
		public void SetCurrentFunction(FunctionBase func)
		{
			if (func != null)
			{
				pgFunctions.SelectedObject = func;
				currentFunction = func;
			}


		}

		#endregion

		#region treeEvents

		/// <summary>
		///     Changes the selected Function in accordance with the tree selection
		/// </summary>
		/// 
		private void tvFunctions_AfterSelect(object sender, TreeViewEventArgs e)
		{

			if (e.Node == null) return;
			if (e.Node.Parent == null)
			{

			}
			else if (e.Node.Parent.Parent == null)
			{
				// Only second-level nodes hold functions. Substring(8) strips the "function"
				// prefix from the key, so "function12" gives id "12".
				FunctionBase fd = (FunctionBase)FunctionBase.list.FromID(e.Node.Name.Substring(8));
				SetCurrentFunction(fd);
			}
		}

		private void pgFunctions_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{

			pgFunctions.Refresh();
		}

		private void pgFunctions_SelectedObjectsChanged(object sender, EventArgs e)
		{

			collapsed = true;


		}

		  

		private void pgFunctions_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{

			if (collapsed)
			{

				collapsed = false;
				if (e.NewSelection != null)
				{
					GridItem fx = e.NewSelection;

					// Climbs to the root grid item, then visits every item under it breadth-first,
					// using the list as a queue.
					while (fx.Parent != null)
					{
						fx = fx.Parent;
					}

					System.Collections.ArrayList al = new System.Collections.ArrayList();
					al.Add(fx);

					GridItem fx1 = null;

					while (al.Count > 0)
					{
						fx1 = (GridItem)al[0];
						al.RemoveAt(0);

						foreach (GridItem gi in fx1.GridItems) al.Add(gi);

					}



				}





			}
		}


		#endregion

		private void InitializeComponent()
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.pgFunctions = new System.Windows.Forms.PropertyGrid();
			this.tvFunctions = new System.Windows.Forms.TreeView();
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
			this.splitContainer1.Panel1.Controls.Add(this.pgFunctions);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tvFunctions);
			this.splitContainer1.Size = new System.Drawing.Size(503, 355);
			this.splitContainer1.SplitterDistance = 167;
			this.splitContainer1.TabIndex = 0;
			// 
			// pgFunctions
			// 
			this.pgFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgFunctions.Location = new System.Drawing.Point(0, 0);
			this.pgFunctions.Name = "pgFunctions";
			this.pgFunctions.Size = new System.Drawing.Size(167, 355);
			this.pgFunctions.TabIndex = 0;
			this.pgFunctions.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.pgFunctions_SelectedGridItemChanged);
			this.pgFunctions.SelectedObjectsChanged += new System.EventHandler(this.pgFunctions_SelectedObjectsChanged);
			this.pgFunctions.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgFunctions_PropertyValueChanged);
			// 
			// tvFunctions
			// 
			this.tvFunctions.BackColor = System.Drawing.Color.White;
			this.tvFunctions.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvFunctions.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvFunctions.FullRowSelect = true;
			this.tvFunctions.HideSelection = false;
			this.tvFunctions.Location = new System.Drawing.Point(0, 0);
			this.tvFunctions.Name = "tvFunctions";
			this.tvFunctions.Size = new System.Drawing.Size(332, 355);
			this.tvFunctions.TabIndex = 0;
			this.tvFunctions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFunctions_AfterSelect);
			// 
			// ConfigureFunctionsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "ConfigureFunctionsControl";
			this.Size = new System.Drawing.Size(503, 355);
			this.Leave += new System.EventHandler(this.ConfigureFunctionsControl_Leave);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Leaving the control and closing it both save every function.
		/// </summary>
		private void ConfigureFunctionsControl_Leave(object sender, EventArgs e)
		{
			FunctionBase.SaveAll();
		}

		public override void CloseControl()
		{
			FunctionBase.SaveAll();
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
