/*
 * Shows a tree of archive objects below a toolbar and fills it from parsed code. NewCode stores
 * the text. UpdateParser picks a parser through GetParser, copies every parsed item into the
 * shared Item values, and looks up the first item's value first in the archive table, then in the
 * data table, and otherwise takes the record from Item.GetRecord; the result becomes a node under
 * rootNodeID. RedrawObjects rebuilds the tree from archive rows whose key 11 holds the given
 * node's name, the same key UpdateParser stamps with rootNodeID. The tree field is created on
 * Load, and both UpdateParser and RedrawObjects call it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using ObjectCollections;
using Common;
using newDB;
using Object = ObjectCollections.Object;


namespace melroTia
{
	public class ControlArchiveLTObjectSrc : myClient
	{
        private System.Windows.Forms.TreeView tvObjects;
        private System.Windows.Forms.ToolStrip tsWorkArea;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent() {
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
            this.tsWorkArea.Text = "toolStrip3";
            // 
            // ControlArchiveLTObjectSrc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tsWorkArea);
            this.Controls.Add(this.tvObjects);
            this.Name = "ControlArchiveLTObjectSrc";
            this.Size = new System.Drawing.Size(321, 255);
            this.Load += new System.EventHandler(this.ControlArchiveAddObject_Load);
            this.Resize += new System.EventHandler(this.ControlArchiveAddObject_Resize);
            this.ResumeLayout(false);

        }
		#endregion
		private System.ComponentModel.IContainer components = null;
				
		public Parser parser = null;
		public FunctionArchive function = null;
		public int yParserStart = 5;
		public int functionControlItemCount = 0;
		public myTree tree = null;
		public string code = "";
		public string rootNodeID = "";

		public ControlArchiveLTObjectSrc()
		{
			InitializeComponent();
		}
		private void ControlArchiveAddObject_Load(object sender, System.EventArgs e)
		{
			// The tree wrapper is built only once, so a second Load keeps the existing nodes; each
			// archive object's image is registered under its name, the same name later passed to
			// AddNode as objectName.
			if (tree == null)
			{
				tree = new myTree(tvObjects, "/images/objects/");
				tree.ImageList = Object.imageList;
				tree.ImageList.path = "/images/archiveobjects/";
				foreach (ArchiveObject obj in ArchiveObject.list)
				{
					tree.ImageList.AddIndex(obj.Image, obj.Name);
				}
			}
		}
		
		private void ControlArchiveAddObject_Resize(object sender, System.EventArgs e)
		{
			// Fills the area below the toolbar; with the default 321x255 size and a 36-high
			// toolbar the tree is 321 wide and 219 high.
			tvObjects.Left = 0;
			tvObjects.Top = tsWorkArea.Bottom;
			tvObjects.Height = Height - tsWorkArea.Height;
			tvObjects.Width = Width;
		}
	
		/// <summary>
		/// Doubles single quotes so a value can sit inside the quoted filter strings below, e.g.
		/// O'Neil becomes O''Neil; null stays null.
		/// </summary>
		private static string EscapeSqlValue(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		public void NewCode(string code)
		{
			this.code = code;
		}
		
		/// <summary>
		/// A DefaultParser of "None" yields null, "Use Rules" lets Parser.Find choose one from the
		/// current code, and any other text is looked up as a parser name, which may also yield
		/// null.
		/// </summary>
		public Parser GetParser()
		{
			Parser parser = null;
			switch (function.DefaultParser)
			{
				case "None":
					break;
				case "Use Rules":
					parser = Parser.Find(code);
					break;
				default:
					parser = (Parser) Parser.list.FromName(function.DefaultParser);
					break;
			}//endswitch
			return parser;
		}
		
		public void UpdateParser()
		{
			// Nothing is parsed until NewCode has supplied text.
			if (code == "")
				return;
			
			//look for an object to build from
			itemVal record = null;
			string objectName = "";
			string str = "";
			Object obj = null;

			parser = GetParser();
			if (parser != null)
			{
				parser.Parse(this.code);
				
				//Read all the parser items
				itemVal itemvals = new itemVal();
				parser.GetAllItems(ref itemvals);
				// Every parsed value is stored in the shared Item values before the lookup, so
				// Item.GetValue(0) and Item.GetRecord below see this parse.
				foreach(itemVal.itemval iv in itemvals.list)
				{
					Item.SetValue(iv.item, iv.val);
				}
				
				//locate an object based on the first item
				string code = Item.GetValue(0);
				// An empty first item means no node is added.
				if (code != "")
				{
					//look for an exisiting arhive record
					string where = string.Format("s{0} = '{1}'", 0, EscapeSqlValue(Item.GetValue(0)));
					tableArchive tArchive = new tableArchive();
					ArrayList list = tArchive.GetFilteredObjects(where);
					if (list.Count > 0)
					{
						record = (itemVal) list[0];
                        // Key 11 ties the record to the current root node; RedrawObjects filters
                        // on the same key.
                        record.SetVal(11.ToString(), rootNodeID);
						
						str = record.GetVal(0.ToString());
						objectName = record.GetVal(1.ToString());
						obj = (Object)Object.list.FromName(objectName);
						str = record.GetVal(0.ToString());
						if (obj != null)
						{	
							// The label defaults to the record's key 0; when the object has a
							// FieldFormat, its item names are turned into IDs and then into this
							// record's values.
							if (obj.FieldFormat != "")
							{
								string fieldFormat = Item.ConvertNamesToID(obj.FieldFormat);				
								str = record.ConvertIDsToValues(fieldFormat);	
							}
						}
						tree.AddNode(rootNodeID, record.GetVal(0), str, objectName, record);
						tvObjects.ExpandAll();
					}
					else
					{
						//look for an exisiting data record
						tableData tData = new tableData();
						list = tData.GetFilteredObjects(where);
						if (list.Count > 0)
						{
							record = (itemVal) list[0];
                            record.SetVal(11.ToString(), rootNodeID);

							str = record.GetVal(0.ToString());
							objectName = record.GetVal(1.ToString());
							obj = (Object)Object.list.FromName(objectName);
							str = record.GetVal(0.ToString());
							if (obj != null)
							{	
								if (obj.FieldFormat != "")
								{
									string fieldFormat = Item.ConvertNamesToID(obj.FieldFormat);				
									str = record.ConvertIDsToValues(fieldFormat);	
								}
							}
							tree.AddNode(rootNodeID, record.GetVal(0), str, objectName, record);
							tvObjects.ExpandAll();
						}
						else
						{
							//locate or create a new item
							record = Item.GetRecord();
                            record.SetVal(11.ToString(), rootNodeID);
							
							objectName = record.GetVal(1.ToString());
							obj = (Object)Object.list.FromName(objectName);
							str = Item.GetValue(0);
							if (obj != null)
							{	
								if (obj.FieldFormat != "")
								{
									string fieldFormat = Item.ConvertNamesToID(obj.FieldFormat);				
									str = record.ConvertIDsToValues(fieldFormat);	
								}
							}
							tree.AddNode(rootNodeID, code, str, objectName, record);
							tvObjects.ExpandAll();

						}
					}
				}
			}
			else
			{
				// With no parser, the code itself is looked up by key 0 in the archive config
				// table.
				tableArchiveConfig tableArchiveConfig = new tableArchiveConfig();
				string where = string.Format("s{0} = '{1}'", 0, EscapeSqlValue(code));
				ArrayList list = tableArchiveConfig.GetFilteredObjects(where);
				if (list.Count > 0)
				{
					record = (itemVal) list[0];
				}
			}
		}

		public void ButtonClicked(ToolStripButton button)
		{
 
		}
				
		public void txt_Enter(object sender, System.EventArgs e)
		{
		
		}

		public void txt_Leave(object sender, System.EventArgs e)
		{
			// The control's name is used as the Item name, so leaving a box writes its text to
			// that item.
			TextBox txt = (TextBox)sender;
			if (txt != null)
			{
				Item.SetValue(txt.Name, txt.Text);			
			}
			
		}

		public void cb_Changed(object sender, System.EventArgs e)
		{
            ComboBox cb = (ComboBox)sender;
            if (cb != null)
            {
                // Nothing is stored while no entry is selected, when SelectedIndex is -1.
                if (cb.SelectedIndex > -1)
                {
                    Item.SetValue(cb.Name, cb.SelectedItem.ToString());
                }
            }
		}
		
		public void RedrawObjects(TreeNode node)
		{
			// The tree is cleared first, so a null node or one with an empty name leaves it empty.
			tvObjects.Nodes.Clear();
			if (node == null) return;
			string rootId = node.Name;
			if (rootId == "") return;
			
			//get the root nodes child nodes desplay those!
			//build the archive
			tableArchive tableArchive = new tableArchive();
			string where = string.Format("s{0} = '{1}'", 11, EscapeSqlValue(rootId));
			ArrayList list = tableArchive.GetFilteredObjects(where);
			foreach (itemVal itemval in list)
			{
				string str = itemval.GetVal(0.ToString());
				string objectName = itemval.GetVal(1.ToString());
				Object obj = (Object)Object.list.FromName(objectName);
				if (obj != null && obj.FieldFormat != "")
				{
					string fieldFormat = obj.FieldFormat;
					fieldFormat = Item.ConvertNamesToID(fieldFormat);				
					str = itemval.ConvertIDsToValues(fieldFormat);				
				}
				// Key 9 names the parent node; when AddNode returns null for that parent, the row
				// is added at top level instead.
				string parentID = itemval.GetVal(9);
				TreeNode t = tree.AddNode(parentID, itemval.GetVal(0), str, 
					objectName, itemval);
				if (t == null)
				{
					tree.AddNode("", itemval.GetVal(0), str, 
						objectName, itemval);
				}
 			}

			tvObjects.ExpandAll();
		}

		private void tvObjects_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Only left-button drags start, and only as a move.
			if (e.Button == MouseButtons.Left)
				DoDragDrop(e.Item, DragDropEffects.Move);
		}
		private void tvObjects_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = e.AllowedEffect;
		}

	}
}
