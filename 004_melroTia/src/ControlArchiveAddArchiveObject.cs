/*
 * A WinForms control for building a tree of archive objects (tvObjects) and queuing its changes to
 * be saved as one database transaction. Load picks the first "Archive" function and its parser.
 * InsertArchiveOject then puts a root node in the tree and sets rootNodeID. After that, each code
 * passed to NewCode is parsed and looked up in the data tables, and a node is added under that
 * root. Nodes dragged onto the tree, and edits and removals from the toolbar, are collected in
 * nodesAdded and nodesRemoved. SaveChanges writes them together and clears both lists only if the
 * commit succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using Common;
using newDB;
using ObjectCollections;

namespace melroTia
{
	public class ControlArchiveAddArchiveObject : myClient
	{

		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Chosen by GetParser from function.DefaultParser. It is null when that setting is "None"
        /// or no parser matches.
        /// </summary>
        public Parser parser = null;
        public FunctionArchive function = null;
        /// <summary>
        /// The y position where parser rows begin, set by DrawFunctionItems just below its last
        /// row. It stays 5 if there is no function or it has no items.
        /// </summary>
        public int yParserStart = 5;
        public int functionControlItemCount = 0;
        private TreeView tvObjects;
        public myTree tree = null;
        public string code = "";
        /// <summary>
        /// Name of the root node set by InsertArchiveOject. UpdateParser uses it as the Parent of
        /// every node it adds.
        /// </summary>
        public string rootNodeID = "";
        /// <summary>
        /// TreeNodes waiting to be written by SaveChanges. nodesRemoved holds only node names
        /// (ids), not nodes.
        /// </summary>
        public ArrayList nodesAdded = new ArrayList();
        public ArrayList nodesRemoved = new ArrayList();

        
		public ControlArchiveAddArchiveObject()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Lays out one row per function item: a label at x=5 (width 120) and an editor at x=130
        /// (width 140), with rows 30 px apart starting at y=5. The label sits 3 px lower to line up
        /// with the editor. With two items, rows start at y=5 and y=35, and yParserStart ends at
        /// 65. Unlike the parser rows, these editors have no handlers, so edits here are not
        /// written back to Item values.
        /// </summary>
        public void DrawFunctionItems()
        {
            if (function == null) return;
            y = 5;
            TextBox txt = null;
            ComboBox cb = null;
            Button bt = null;

            foreach (FunctionItem fi in function.Items)
            {
                Item item = (Item)Item.list.FromID(fi.itemID);
                x = 5;
                y+=3;
                AddLabel(item.Name, 120);
                y-=3;
                x = 130;
                // Control types other than "EditBox" and "DropDown" get only the label.
                switch (item.ControlType)
                {
                    case "EditBox":
                        txt = AddTextBox(item.Name, false, 140);
                        txt.Text = item.value;
                        break;

                    case "DropDown":
                        cb = AddComboBox(item.Name, item.Data, item.value, 140);
                        break;
                }
                y += 30;
                yParserStart = y;
            }
            // Records how many controls the function rows produced, counted before any parser rows
            // are added.
            functionControlItemCount = client.Controls.Count;
        }

        /// <summary>
        /// Draws one row for each item the parser reports, continuing below the function rows.
        /// DrawFunctionItems must run first, or yParserStart is still its default.
        /// </summary>
        public void DrawParserItems()
        {
            if (parser == null) return;
            y = yParserStart;
            TextBox txt = null;
            ComboBox cb = null;
            Button bt = null;

            itemVal valIn = new itemVal();
            parser.GetAllItems(ref valIn);            
                     
            for (int i = 0; i < valIn.Count(); i++)
            {
                Item item = (Item)Item.list.FromName(valIn.GetName(i));

                x = 5;
                y+=3;
                AddLabel(item.Name, 120);
                y-=3;
                x = 130;
                switch (item.ControlType)
                {
                    case "EditBox":
                        txt = AddTextBox(item.Name, false, 140);
                        txt.Text = item.value;
                        // Leaving the box copies its text into the matching Item value.
                        txt.Leave += new EventHandler(txt_Leave);
                        break;

                    case "DropDown":
                        cb = AddComboBox(item.Name, item.Data, item.value, 140);
                        cb.SelectedValueChanged += new EventHandler(cb_Changed);
                        break;
                }
                y += 30;
            }
        }

		/// <summary>
		/// Sets up the tree only once, while tree is still null, so a repeated Load does not reload
		/// images or reset Item values.
		/// </summary>
		private void ControlArchiveAddObject_Load(object sender, EventArgs e)
		{
            if (tree == null)
            {
                tree = new myTree(tvObjects, "/images/objects/");
                tree.ImageList = ObjectCollections.Object.imageList;
                tree.ImageList.path = "/images/archiveobjects/";

                // Registers one image per archive object, keyed by the object's name, so nodes can
                // show their object's image.
                foreach (ArchiveObject archObj in ArchiveObject.list)
                    tree.ImageList.AddIndex(archObj.Image, archObj.Name);

                // Takes the first function whose Type is "Archive". GetParser needs function to be
                // set.
                foreach (FunctionBase funcBase in FunctionBase.list)
                {
                    if (funcBase.Type == "Archive")
                    {
                        function = (FunctionArchive)funcBase;
                        break;
                    }
                }                

                Item.ResetItems();
                parser = GetParser();
            }
		}

		/// <summary>
		/// Keeps the tree filling the whole control below the toolbar.
		/// </summary>
		private void ControlArchiveAddObject_Resize(object sender, EventArgs e)
		{
			tvObjects.Left = 0;
            tvObjects.Top = tsWorkArea.Bottom;
            tvObjects.Height = this.Height - tsWorkArea.Height;
            tvObjects.Width = this.Width;
		}
		
		/// <summary>
		/// Stores the scanned code and runs it through the parser at once, which may add a node
		/// under rootNodeID.
		/// </summary>
		public void NewCode(string code)
		{
			this.code = code;
			UpdateParser();
		}

		/// <summary>
		/// "None" gives no parser, "Use Rules" lets Parser.Find choose one from the current code,
		/// and any other value is taken as a parser name.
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
					parser = (Parser)Parser.list.FromName(function.DefaultParser);
					break;
            }
			return parser;
		}
		
		/// <summary>
		/// Parses code into the shared Item values and uses the first item value as a record id. It
		/// tries tableArchive first, then tableData, and if neither has the id it builds a new
		/// record from the Item values. The record found or built is stamped with the logged-in
		/// user, the monitor name and rootNodeID as Parent, then added as a node under the root.
		/// Empty code does nothing.
		/// </summary>
		public void UpdateParser()
		{
			if (code == "")
				return;
			
			itemVal curRecord = null;
			string objectType = "";
			string moniterName = "";
			ObjectCollections.Object objTemp = null;
			
			parser = GetParser();
            if (parser != null)
            {
                parser.Parse(code);
                itemVal allItemVal = new itemVal();
                parser.GetAllItems(ref allItemVal);
                // Copies every parsed item into the shared Item values, so Item.GetValue and
                // Item.GetRecord below see this code's results.
                foreach (itemVal.itemval itemVal2 in allItemVal.list)
                    Item.SetValue(itemVal2.item, itemVal2.val);

                string diag_code_result = Item.GetValue(0);
                if (diag_code_result != "")
                {
                    // Single quotes are doubled so the id fits inside the quoted filter, e.g.
                    // O'Neil becomes O''Neil.
                    string strFilter = String.Format("s{0} = '{1}'", (int)tableArchiveConfig.fields._id, (Item.GetValue(0) ?? "").Replace("'", "''"));
                    tableArchive ta = new tableArchive();
                    ArrayList pArrList = ta.GetFilteredObjects(strFilter);
                    if (pArrList.Count > 0)
                    {
                        curRecord = (itemVal)pArrList[0];
                        curRecord.SetVal(((int)tableArchive.fields.Additional).ToString(), Moniter.thisMoniter.loggedInUsername);
                        curRecord.SetVal(((int)tableArchive.fields.Type).ToString(), Moniter.thisMoniter.Name);
                        curRecord.SetVal(((int)tableArchive.fields.Parent).ToString(), rootNodeID);
                        string strName = curRecord.GetVal(((int)tableArchive.fields.id).ToString());
                        moniterName = curRecord.GetVal(((int)tableArchive.fields.Object).ToString());
                        objTemp = (ObjectCollections.Object)ObjectCollections.Object.list.FromName(moniterName);
                        // The node text defaults to the record id. If the record's object defines
                        // a FieldFormat, the text is built from the record's field values in that
                        // format instead.
                        string strValue = strName;
                        if (objTemp != null)
                        {
                            if (objTemp.FieldFormat != "")
                            {
                                string strFormat = Item.ConvertNamesToID(objTemp.FieldFormat);
                                strValue = curRecord.ConvertIDsToValues(strFormat);
                            }
                        }
                        tree.AddNode(rootNodeID, strName, strValue, moniterName, curRecord);
                        tvObjects.ExpandAll();
                    }
                    else
                    {
                        tableData td = new tableData();
                        pArrList = td.GetFilteredObjects(strFilter);
                        if (pArrList.Count > 0)
                        {
                            curRecord = (itemVal)pArrList[0];
                            curRecord.SetVal(((int)tableData.fields.Additional).ToString(), Moniter.thisMoniter.loggedInUsername);
                            curRecord.SetVal(((int)tableData.fields.Type).ToString(), Moniter.thisMoniter.Name);
                            curRecord.SetVal(((int)tableData.fields.Parent).ToString(), rootNodeID);
                            string strName = curRecord.GetVal(((int)tableData.fields.id).ToString());
                            moniterName = curRecord.GetVal(((int)tableData.fields.Object).ToString());
                            objTemp = (ObjectCollections.Object)ObjectCollections.Object.list.FromName(moniterName);
                            string strValue = strName;
                            if (objTemp != null)
                            {
                                if (objTemp.FieldFormat != "")
                                {
                                    string strFormat = Item.ConvertNamesToID(objTemp.FieldFormat);
                                    strValue = curRecord.ConvertIDsToValues(strFormat);
                                }
                            }
                            tree.AddNode(rootNodeID, strName, strValue, moniterName, curRecord);
                            tvObjects.ExpandAll();

                        }
                        else
                        {
                            // No stored record matched, so a new one is built from the parsed Item
                            // values. Its node uses the parsed id as name and the first item value
                            // as default text.
                            curRecord = Item.GetRecord();
                            curRecord.SetVal(((int)tableData.fields.Additional).ToString(), Moniter.thisMoniter.loggedInUsername);
                            curRecord.SetVal(((int)tableData.fields.Type).ToString(), Moniter.thisMoniter.Name);
                            curRecord.SetVal(((int)tableData.fields.Parent).ToString(), rootNodeID);
                            moniterName = curRecord.GetVal(((int)tableData.fields.Object).ToString());
                            objTemp = (ObjectCollections.Object)ObjectCollections.Object.list.FromName(moniterName);
                            string strValue = Item.GetValue(0);
                            if (objTemp != null)
                            {
                                if (objTemp.FieldFormat != "")
                                {
                                    string strFormat = Item.ConvertNamesToID(objTemp.FieldFormat);
                                    strValue = curRecord.ConvertIDsToValues(strFormat);
                                }
                            }
                            tree.AddNode(rootNodeID, diag_code_result, strValue, moniterName, curRecord);
                            tvObjects.ExpandAll();

                        }
                    }

                }
            }
            else
            {
                tableArchiveConfig tac = new tableArchiveConfig();
                string strFilter = String.Format("s{0} = '{1}'", (int)tableArchiveConfig.fields._id, (code ?? "").Replace("'", "''"));
                ArrayList pArrList = tac.GetFilteredObjects(strFilter);
            }
		}

		public void ButtonClicked(ToolStripButton button)
		{
			string text = button.Text;
		}
		
		public void txt_Enter(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// Writes the edited text back to the Item value keyed by the box's Name.
		/// </summary>
		public void txt_Leave(object sender, EventArgs e)
		{
			TextBox txt = (TextBox)sender;
			if (txt != null)
			{
				Item.SetValue(txt.Name, txt.Text);
			}
		}
		
		public void cb_Changed(object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;
			if (cb != null)
			{
				// An index of -1 means nothing is selected, and no value is written.
				if (cb.SelectedIndex > -1)
				{
					Item.SetValue(cb.Name, cb.SelectedItem.ToString());
				}
			}
		}

		/// <summary>
		/// Adds a root or sub-tree to the tree and makes it the parent for nodes added by
		/// UpdateParser.
		/// </summary>
		public void InsertArchiveOject(TreeNode tnAO)
		{
			if (tnAO == null)
				return;

			if (tnAO.Parent == null)
			{
				// Runs backwards so removing a child does not shift the children still to be
				// checked.
				for (int i = tnAO.Nodes.Count - 1; i >= 0; i--)
				{
					TreeNode tn = tnAO.Nodes[i];
					if (tn.Tag != null)
					{
						// Remove all nodes which are functions, ie initial node is added by default
						itemVal itemVal = (itemVal)tn.Tag;
						string val = itemVal.GetVal((int)tableArchive.fields.Object);
						switch (val)
						{
							case "GoodsIn":
							case "GoodsOut":
							case "TransitIn":
							case "TransitOut":
								tnAO.Nodes.Remove(tn);
								break;
						}
					}
				}
			}
			tree.Nodes.Add(tnAO);
			rootNodeID = tnAO.Name;
			tvObjects.ExpandAll();
		}

		/// <summary>
		/// Writes a node and then, recursively, its whole sub-tree, parent before children. Nodes
		/// whose Object names a known ArchiveObject go to tableArchiveConfig. Other nodes go to
		/// tableArchive and are removed from tableData. Every node is also added to tableFullData.
		/// </summary>
		public void SaveNode(TreeNode tn)
		{
            itemVal mr = (itemVal)tn.Tag;
			string nodeID = mr.GetVal(((int)tableArchive.fields.id).ToString());
			string nodeName = mr.GetVal(((int)tableArchive.fields.Object).ToString());
			ArchiveObject archObjTemp = (ArchiveObject)ArchiveObject.list.FromName(nodeName);
			if (archObjTemp != null)
			{
				tableArchiveConfig tac = new tableArchiveConfig();
				tac.AddRecord(mr, nodeID);
			}
			else
			{
				tableArchive ta = new tableArchive();
				ta.AddRecord(mr, nodeID);
                tableData td = new tableData();
                td.RemoveRecord(nodeID);
			}

            tableFullData tfd = new tableFullData();
            tfd.AddRecord(mr, nodeID);

			foreach (TreeNode tnTemp in tn.Nodes)
				SaveNode(tnTemp);
		}

		/// <summary>
		/// Sends all queued additions and then all queued removals in one tableArchiveConfig
		/// transaction, stopping at the first failure. The commit is attempted only if every step
		/// succeeded. On failure both lists are kept, so a later call sends the same nodes again,
		/// and an error message is shown.
		/// </summary>
		public bool SaveChanges()
		{			
			bool result = false;
			tableArchiveConfig tac = new tableArchiveConfig();
			if (tac.TransactStart())
			{
				result = true;
				foreach (TreeNode tn in nodesAdded)
				{
					if (!tac.TransactAddRecord((itemVal)tn.Tag, tn.Name, true))
					{
						result = false;
						break;
					}
				}
				// Removals run only after every addition has succeeded.
				if (result)
				{
					foreach (string node in nodesRemoved)
					{
						if (!tac.TransactRemoveRecord(node))
						{
							result = false;
							break;
						}
					}
				}
			}
			if (result)
				result = tac.TransactionCommit();

			if (result)
			{
				nodesAdded.Clear();
				nodesRemoved.Clear();
			}
			else
            {
                string strMessage = "Problem saving changes...\n\nPlease check internet connection and try again.";
                MessageBox.Show(strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

			return result;
		}
		
        private void tvObjects_DragEnter(object sender, DragEventArgs e)
        {
			// Accepts any effect the source allows. DragDrop acts only on a Move.
			e.Effect = e.AllowedEffect;
        }
		
		/// <summary>
		/// Drops a copy of the dragged node onto the node under the pointer. Nothing happens if
		/// there is no node there. A node whose Tag is already an itemVal is re-parented: its
		/// record gets the new Parent, time, XML data and owner fields, it is queued with all its
		/// children, and the original node is removed. Any other node opens EditArchiveObject. On
		/// OK a new record is built; on cancel the copy is taken out again.
		/// </summary>
		private void tvObjects_DragDrop(object sender, DragEventArgs e)
		{
			TreeNode tn = (TreeNode)e.Data.GetData(typeof(TreeNode));
			if (e.Effect == DragDropEffects.Move)
			{
				TreeNode tnAt = tvObjects.GetNodeAt(tvObjects.PointToClient(new Point(e.X, e.Y)));
				if (tnAt != null)
				{
					TreeNode tnNew = (TreeNode)tn.Clone();
					tnAt.Nodes.Add(tnNew);
					tvObjects.SelectedNode = tnNew;
					tvObjects.ExpandAll();

					if ((tnNew.Tag != null) && (tnNew.Tag.GetType() == typeof(itemVal)))
					{
                        itemVal iv = (itemVal)tnNew.Tag;
						Item.ConvertNamesToID(iv);
						iv.Add(((int)tableData.fields.Parent), tnAt.Name);
				        // The current time is stored as DateTime ticks in string form.
				        iv.Add(((int)tableData.fields.Time), DateTime.Now.Ticks.ToString());
						ArchiveObject.otherData od = new ArchiveObject.otherData();
						od.name = tnNew.Text;
						od.containsObjects = false;
						iv.Add(((int)tableData.fields.XMLData), od.ToXML());
                        iv.Add(((int)tableData.fields.id), tnNew.Name);
                        iv.Add(((int)tableData.fields.Type), "Archive");
                        iv.Add(((int)tableData.fields.Function), function.Name);
						iv.Add(((int)tableData.fields.contStatus), "-1");
						iv.Add(((int)tableData.fields.SubAccount), Account.thisSubAccount.Name);
						iv.Add(((int)tableData.fields.Additional), Moniter.thisMoniter.loggedInUsername);

						AddAddedNode(tnNew);

						tn.Remove();
					}
					else
					{
						// Bring up add dropped object form
						EditArchiveObject eao = new EditArchiveObject(tnNew, true);
						if (eao.ShowDialog() == DialogResult.OK)
						{
							tnNew.Name = eao.id;
							tnNew.Text = eao.name;
							
							itemVal iv = new itemVal();
							tnNew.Tag = iv;
							nodesAdded.Add(tnNew);

							iv.Add(((int)tableData.fields.Parent), tnAt.Name);
							iv.Add(((int)tableData.fields.Lot), "");
			                iv.Add(((int)tableData.fields.Time), DateTime.Now.Ticks.ToString());
							ArchiveObject.otherData od = new ArchiveObject.otherData();
							od.name = eao.name;
							od.containsObjects = eao.containsObjects;
							iv.Add(((int)tableData.fields.XMLData), od.ToXML());
							iv.Add(((int)tableData.fields.id), eao.id);
			                iv.Add(((int)tableData.fields.Type), "Archive");
							iv.Add(((int)tableData.fields.Object), eao.objectType);
							iv.Add(((int)tableData.fields.Form), "");
							iv.Add(((int)tableData.fields.template), "");
                            iv.Add(((int)tableData.fields.Function), function.Name);
							iv.Add(((int)tableData.fields.contStatus), "-1");
							iv.Add(((int)tableData.fields.SubAccount), Account.thisSubAccount.Name);
							iv.Add(((int)tableData.fields.Additional), Moniter.thisMoniter.loggedInUsername);

							// For type 1, a node with exactly one child uses that child as a
							// template. The children are replaced by eao.quantity copies named
							// from eao.startID onward, each id advanced by AutoInc.Inc.
							// "CabinetDrawer" copies are typed "Drawer" and "RackShelf" copies
							// "Shelf". Other template names leave the type empty.
							if (eao.type == 1)
							{
                                    if (tnNew.Nodes.Count == 1)
                                    {
                                        TreeNode tnTemp = (TreeNode)tnNew.Nodes[0].Clone();
                                        tnNew.Nodes.Clear();
                                        string strMonName = "";
                                        switch (tnTemp.Name)
                                        {
                                            case "CabinetDrawer":
                                                strMonName = "Drawer";
                                                break;

                                            case "RackShelf":
                                                strMonName = "Shelf";
                                                break;
                                        }

                                        if (eao.quantity > 0)
                                        {
                                            // Add new drawers here
                                            AutoInc ai = new AutoInc();
                                            string nextID = eao.startID;
                                            for (int idx = 0; idx < eao.quantity; idx++)
                                            {
                                                TreeNode tnAdd = (TreeNode)tnTemp.Clone();
                                                tnNew.Nodes.Add(tnAdd);
                                                tnAdd.Name = nextID;
                                                tnAdd.Text = nextID;
                                                nodesAdded.Add(tnAdd);
                                                
                                                iv = new itemVal();
                                                tnAdd.Tag = iv;

                                                iv.Add(((int)tableData.fields.Parent), tnNew.Name);
                                                iv.Add(((int)tableData.fields.Lot), "");
                                                iv.Add(((int)tableData.fields.Time), DateTime.Now.Ticks.ToString());
                                                od = new ArchiveObject.otherData();
                                                od.name = tnAdd.Text;
                                                od.containsObjects = true;
                                                iv.Add(((int)tableData.fields.XMLData), od.ToXML());
                                                iv.Add(((int)tableData.fields.id), tnAdd.Name);
                                                iv.Add(((int)tableData.fields.Type), "Archive");
                                                iv.Add(((int)tableData.fields.Object), strMonName);
                                                iv.Add(((int)tableData.fields.Form), "");
                                                iv.Add(((int)tableData.fields.template), "");
                                                iv.Add(((int)tableData.fields.Function), function.Name);
                                                iv.Add(((int)tableData.fields.contStatus), "-1");
                                                iv.Add(((int)tableData.fields.SubAccount), Account.thisSubAccount.Name);
                                                iv.Add(((int)tableData.fields.Additional), Moniter.thisMoniter.loggedInUsername);
                                                ai.Inc(ref nextID);
                                            }
                                        }
                                    }
							}
						}
						else
						{
							tnAt.Nodes.Remove(tnNew);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Opens the edit dialog for the selected node. It returns true only when the user
		/// confirms, and false when nothing is selected.
		/// </summary>
		public bool EditObject(bool firstTime)
		{
            TreeNode tn = tvObjects.SelectedNode;
            if (tn != null)
            {
                EditArchiveObject eao = new EditArchiveObject(tn, firstTime);
                if (eao.ShowDialog() == DialogResult.OK)
                {                                        
                    return true;
                }                
			}
            return false;
        }
        
        private void tsbEdit_Click(object sender, EventArgs e)
        {
            // The Contains check keeps a node that is edited several times from being queued more
            // than once.
            if (EditObject(false) && !nodesAdded.Contains(tvObjects.SelectedNode))
                nodesAdded.Add(tvObjects.SelectedNode);
        }
		
		/// <summary>
		/// Queues the names of the node and all its descendants for removal, each parent before its
		/// children.
		/// </summary>
		public void AddRemoveNode(TreeNode tn)
		{
			nodesRemoved.Add(tn.Name);
			foreach (TreeNode tnTemp in tn.Nodes)
			{
				AddRemoveNode(tnTemp);
			}
		}
		
		/// <summary>
		/// Queues the node and every descendant, so a moved sub-tree is saved in full.
		/// </summary>
		public void AddAddedNode(TreeNode tn)
		{
			nodesAdded.Add(tn);
			foreach (TreeNode tnTemp in tn.Nodes)
			{
				AddAddedNode(tnTemp);
			}
		}
		
		/// <summary>
		/// Walks the sub-tree depth-first and returns false as soon as the database reports stored
		/// objects under any node in it.
		/// </summary>
		public bool CheckNodeEmpty(TreeNode tn, tableArchive ta)
		{
			bool containsArchiveObjects = false;
			// Check if node contains archive objects
			ta.ChildArchiveObjectsExist(tn.Name, ref containsArchiveObjects);
			if (containsArchiveObjects)
			{
				return false;
			}
			else
			{
				foreach (TreeNode tnTemp in tn.Nodes)
				{
					if (!CheckNodeEmpty(tnTemp, ta))
						return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// A node is removed only if its whole sub-tree holds no stored objects and the user
		/// confirms. Names are queued before the node leaves the tree, so that SaveChanges also
		/// deletes them.
		/// </summary>
		private void tsbRemove_Click(object sender, EventArgs e)
		{
			// Warn user if object contains objects
			TreeNode tn = tvObjects.SelectedNode;
			if (tn != null)
			{
                tableArchive ta = new tableArchive();
                if (CheckNodeEmpty(tn, ta))
                {
                    string message = "Remove selected object and all it's child objects?";
                    if (MessageBox.Show(message, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        AddRemoveNode(tn);
                        tn.Remove();
                    }
                }
                else
                { 
                    string message = "Cannot remove object.\n\nThis object or a child object contains TalveRio objects.";
                    MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
			}
		}
        private ToolStrip tsWorkArea;
        public ToolStripButton tsbFinish;
        private ToolStripButton tsbRemove;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbEdit;
        public ToolStripButton tsbCancel;

        /// <summary>
        /// Frees designer components before the base control's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. AllowDrop on tvObjects is what lets the DragEnter and DragDrop handlers
        /// run.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlArchiveAddArchiveObject));
            this.tvObjects = new System.Windows.Forms.TreeView();
            this.tsWorkArea = new System.Windows.Forms.ToolStrip();
            this.tsbEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCancel = new System.Windows.Forms.ToolStripButton();
            this.tsbFinish = new System.Windows.Forms.ToolStripButton();
            this.tsWorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvObjects
            // 
            this.tvObjects.AllowDrop = true;
            this.tvObjects.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvObjects.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvObjects.ForeColor = System.Drawing.Color.DimGray;
            this.tvObjects.HideSelection = false;
            this.tvObjects.Location = new System.Drawing.Point(49, 83);
            this.tvObjects.Name = "tvObjects";
            this.tvObjects.Size = new System.Drawing.Size(121, 97);
            this.tvObjects.TabIndex = 0;
            this.tvObjects.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvObjects_DragDrop);
            this.tvObjects.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvObjects_DragEnter);
            // 
            // tsWorkArea
            // 
            this.tsWorkArea.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsWorkArea.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbEdit,
            this.tsbRemove,
            this.toolStripSeparator1,
            this.tsbCancel,
            this.tsbFinish});
            this.tsWorkArea.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tsWorkArea.Location = new System.Drawing.Point(0, 0);
            this.tsWorkArea.Name = "tsWorkArea";
            this.tsWorkArea.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsWorkArea.Size = new System.Drawing.Size(321, 36);
            this.tsWorkArea.TabIndex = 6;
            this.tsWorkArea.Text = "toolStrip3";
            // 
            // tsbEdit
            // 
            this.tsbEdit.Image = ((System.Drawing.Image)(resources.GetObject("tsbEdit.Image")));
            this.tsbEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEdit.Name = "tsbEdit";
            this.tsbEdit.Size = new System.Drawing.Size(29, 33);
            this.tsbEdit.Text = "Edit";
            this.tsbEdit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbEdit.Click += new System.EventHandler(this.tsbEdit_Click);
            // 
            // tsbRemove
            // 
            this.tsbRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsbRemove.Image")));
            this.tsbRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.Size = new System.Drawing.Size(50, 33);
            this.tsbRemove.Text = "Remove";
            this.tsbRemove.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbRemove.ToolTipText = "Remove selected object";
            this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
            // 
            // tsbCancel
            // 
            this.tsbCancel.Image = ((System.Drawing.Image)(resources.GetObject("tsbCancel.Image")));
            this.tsbCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCancel.Name = "tsbCancel";
            this.tsbCancel.Size = new System.Drawing.Size(43, 33);
            this.tsbCancel.Text = "Cancel";
            this.tsbCancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbCancel.ToolTipText = "Cancel adding objects to archive";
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
            // ControlArchiveAddArchiveObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tsWorkArea);
            this.Controls.Add(this.tvObjects);
            this.Name = "ControlArchiveAddArchiveObject";
            this.Size = new System.Drawing.Size(321, 463);
            this.Load += new System.EventHandler(this.ControlArchiveAddObject_Load);
            this.Resize += new System.EventHandler(this.ControlArchiveAddObject_Resize);
            this.tsWorkArea.ResumeLayout(false);
            this.tsWorkArea.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
