/*
 * Collects objects into an archive tree and saves them. Load builds the tree over tvObjects and
 * picks the first "Archive" function. InsertArchiveOject then sets the root node and loads records
 * already archived under it. Each code given to NewCode is parsed, and its id is looked up first
 * in the archive table, then in the data table, and failing both it becomes a new record built
 * from the current Item values; the record is added to the tree and queued in nodesAdded, as is
 * each node moved in by drag and drop. SaveAddedObjects stamps each queued record with user,
 * monitor and next step, then writes them all in one transaction. rootNodeID, code, parser and
 * nodesAdded are shared by all of these steps, so InsertArchiveOject has to run before codes
 * arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using ObjectCollections;
using Common;
using Object = ObjectCollections.Object;



namespace melroTia
{
    public partial class ControlArchiveAddObject : myClient
    {
        /// <summary>
        /// Held so the designer's Dispose can release any components placed in it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set at load and chosen again on every UpdateParser call, because a "Use Rules" choice
        /// depends on the current code.
        /// </summary>
        public Parser parser = null;
        /// <summary>
        /// The first FunctionBase whose Type is "Archive", found once at load; if there is none it
        /// stays null, and then no parser is ever chosen.
        /// </summary>
        public FunctionArchive function = null;
        /// <summary>
        /// The y position where parser rows begin; DrawFunctionItems moves it to just below its
        /// last row.
        /// </summary>
        public int yParserStart = 5;
        /// <summary>
        /// Number of controls on client after the function rows are drawn.
        /// </summary>
        public int functionControlItemCount = 0;
        public myTree tree = null;
        /// <summary>
        /// The last code passed to NewCode; while it is empty, UpdateParser does nothing.
        /// </summary>
        public string code = "";
        /// <summary>
        /// Name of the node given to InsertArchiveOject. It is written into field 11 of each record
        /// added here, and it is the fallback parent when a record's own parent key gives no node.
        /// </summary>
        public string rootNodeID = "";
        /// <summary>
        /// TreeNodes waiting to be saved. Entries come from UpdateParser and from drops, and the
        /// list is cleared only after a save succeeds.
        /// </summary>
        public ArrayList nodesAdded = new ArrayList();
        /// <summary>
        /// Cleared together with nodesAdded after a successful save.
        /// </summary>
        public ArrayList nodesRemoved = new ArrayList();

        public ControlArchiveAddObject()
        {
            InitializeComponent();          
        }

        /// <summary>
        /// Doubles each single quote so that the value can sit inside a quoted literal in the
        /// filter strings built below, e.g. O'Neil becomes O''Neil; null passes through as null.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Lays out one row per function item, using the x/y drawing cursor of the base class.
        /// Labels sit at x=5, with the label placed 3 pixels lower to line up with its input.
        /// Inputs sit at x=130, and rows are 30 apart. Starting from y=5, two items end with y and
        /// yParserStart at 65. Control types other than EditBox and DropDown get a label only.
        /// </summary>
        public void DrawFunctionItems()
        {
            if (function == null) return;

            y = 5;

            TextBox txt = null;
            ComboBox cb = null;
            Button btn = null;

            Item item;

            foreach (FunctionItem fItem in function.Items)
            {
                // The Item is found by the function item's id and cast directly.
                item = (Item)Item.list.FromID(fItem.itemID);
                x = 5;
                y += 3;
                AddLabel(item.Name, 120);
                y -= 3;
                x = 130;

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
            functionControlItemCount = client.Controls.Count;
        }

        /// <summary>
        /// Draws the parser's items in the same row layout, continuing from yParserStart so that
        /// they appear under the function rows. Each Item is found by name. Edit boxes and
        /// drop-downs get the txt_Leave and cb_Changed handlers, so the user's edits are written
        /// back into the Item values.
        /// </summary>
        public void DrawParserItems()
        {
            if (parser == null) return;

            y = yParserStart;

            TextBox txt = null;
            ComboBox cb = null;
            Button btn = null;

            Common.itemVal items = new Common.itemVal();

            parser.GetAllItems(ref items);
     
            for (int i = 0; i < items.Count(); i++)
            {
                Item item = (Item)Item.list.FromName(items.GetName(i));
                x = 5;
                y += 3;
                AddLabel(item.Name, 120);
                y -= 3;
                x = 130;

                switch (item.ControlType)
                {
                    case "EditBox":
                        txt = AddTextBox(item.Name, false, 140);
                        txt.Text = item.value;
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
        /// Setup runs only while tree is null, so a second Load keeps the tree and the queued
        /// nodes.
        /// </summary>
        private void ControlArchiveAddObject_Load(object sender, EventArgs e)
        {
            if (tree == null)
            {
                tree = new myTree(tvObjects, "/images/objects/");
                tree.ImageList = Object.imageList;

                foreach (FunctionBase fb in FunctionBase.list)
                {
                    if (fb.Type == "Archive")
                    {
                        function = (FunctionArchive)fb;
                        break;
                    }
                }

                // Item values are cleared before any code is parsed.
                Item.ResetItems();

                parser = GetParser();
            }   
        }

        /// <summary>
        /// Keeps the tree view filling all of the control below the tool strip.
        /// </summary>
        private void ControlArchiveAddObject_Resize(object sender, EventArgs e)
        {
            tvObjects.Left = 0;
            tvObjects.Top = tsWorkArea.Bottom;
            tvObjects.Height = this.Height - tsWorkArea.Height;
            tvObjects.Width = this.Width;            
        }

        /// <summary>
        /// Each call can add at most one node to the tree and to nodesAdded.
        /// </summary>
        public void NewCode(string code)
        {
            this.code = code;
            UpdateParser();
        }

        /// <summary>
        /// "None" gives no parser, "Use Rules" picks one by the current code, and anything else is
        /// taken as a parser name. Without a function there is no parser.
        /// </summary>
        public Parser GetParser()
        {
            Parser parser = null;

            if (function == null) return parser;

            switch (function.DefaultParser)
            {
                case "None":
                    // do nothing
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
        /// Turns the current code into one tree node. The parser's items are copied into Item
        /// values, and Item value 0 is taken as the object id. The three lookup branches differ
        /// only in where the record comes from: they each stamp fields 7, 8 and 11, build a display
        /// text, add the node under its parent or else under the root, and queue it for saving.
        /// </summary>
        public void UpdateParser()
        {
            // An empty code adds nothing and leaves the parser unchanged.
            if (code == "") return;
            

            string parentNodeKey = "";
            TreeNode node = null;
            Common.itemVal item = null;

            string objName = "";
            string valueToShow = "";
            Object o = null;

            parser = GetParser();

            if (parser != null)
            {
                parser.Parse(code);
                Common.itemVal parserItems = new itemVal();

                parser.GetAllItems(ref parserItems);

                foreach (Common.itemVal.itemval pItem in parserItems.list)
                {
                    // Every parsed item overwrites the Item value of the same name, so
                    // Item.GetValue and Item.GetRecord below see this code's values.
                    Item.SetValue(pItem.item, pItem.val);
                }

                string id = Item.GetValue(0);

                // An empty id ends the call without adding a node.
                if (id != "")
                {
                    // For id ABC the filter reads s0 = 'ABC', i.e. field 0 equals the id.
                    string filter = string.Format("s{0} = '{1}'", 0, 
                        SqlLiteral(Item.GetValue(0)));

                    // check this against saved items...
                    newDB.tableArchive arch = new newDB.tableArchive();
                    // Records already archived are checked first.
                    ArrayList items = arch.GetFilteredObjects(filter);

                    if (items.Count > 0)
                    {
                        // Only the first matching record is used.
                        item = (Common.itemVal)items[0];
                        item.SetVal(7.ToString(), parser.Name); // Template Name
                        item.SetVal(8.ToString(), code); // Template
                        // Field 11 ties the record to the current root node.
                        item.SetVal(11.ToString(), rootNodeID);

                        // set valueToShow
                        string id1 = item.GetVal(0.ToString()); 
                        objName = item.GetVal(1.ToString());
                        o = (Object)Object.list.FromName(objName);
                        // The node text defaults to the id. When the object type has a
                        // FieldFormat, its item names are turned into ids and then filled with
                        // this record's values.
                        valueToShow = id1;
                        if (o != null)
                        {
                            if(o.FieldFormat != ""){
                                string s = Item.ConvertNamesToID(o.FieldFormat);
                                valueToShow = item.ConvertIDsToValues(s);
                            }
                        }
                        
                        // Field 9 holds the key of the node that should become the parent.
                        parentNodeKey = item.GetVal(9); // Parent id
                        Item.CheckSystemItemsByID(ref item);
                        item.SetVal(5.ToString(), 
                            DateTime.Now.Ticks.ToString()); // used by Move Up/Down

                        // When AddNode returns null for the parent key, the record is added again
                        // under the root node.
                        node = tree.AddNode(parentNodeKey, id1, valueToShow, 
                            objName, item);

                        if (node == null)
                        {
                            node = tree.AddNode(rootNodeID, id1, valueToShow,
                                objName, item);
                        }

                        // Only nodes actually placed in the tree are queued for saving.
                        if (node !=null) nodesAdded.Add(node);
                        tvObjects.ExpandAll();
                    }
                    else
                    {
                        // look for id in the main full data list
                        newDB.tableData inArch = new newDB.tableData();
                        // Not archived yet, so the same id filter is tried against the data table.
                        items = inArch.GetFilteredObjects(filter);

                        if (items.Count > 0)
                        {
                            item = (Common.itemVal)items[0];
                            item.SetVal(7.ToString(), parser.Name); // Template Name
                            item.SetVal(8.ToString(), code); // Template
                            item.SetVal(11.ToString(), rootNodeID);

                            // set valueToShow
                            string id1 = item.GetVal(0.ToString());
                            objName = item.GetVal(1.ToString());
                            o = (Object)Object.list.FromName(objName);
                            valueToShow = id1;
                            if (o != null)
                            {
                                if (o.FieldFormat != "")
                                {
                                    string s = Item.ConvertNamesToID(o.FieldFormat);
                                    valueToShow = item.ConvertIDsToValues(s);
                                }
                            }

                            parentNodeKey = item.GetVal(9); // Parent id
                            Item.CheckSystemItemsByID(ref item);
                            item.SetVal(5.ToString(),
                                DateTime.Now.Ticks.ToString()); // used by Move Up/Down

                            node = tree.AddNode(parentNodeKey, id1, valueToShow,
                                objName, item);

                            if (node == null)
                            {
                                node = tree.AddNode(rootNodeID, id1, valueToShow,
                                    objName, item);
                            }

                            if (node != null) nodesAdded.Add(node);
                            tvObjects.ExpandAll();
                        }
                        else
                        {
                        
                            // a new object in the database as well as an archive
                            item = Item.GetRecord();
                            item.SetVal(7.ToString(), parser.Name); // Template Name
                            item.SetVal(8.ToString(), code); // Template
                            item.SetVal(11.ToString(), rootNodeID);

                            // set valueToShow
                            objName = item.GetVal(1.ToString());
                            o = (Object)Object.list.FromName(objName);
                            valueToShow = Item.GetValue(0); // item 0 hardcoded as the id!!!
                            if (o != null)
                            {
                                if (o.FieldFormat != "")
                                {
                                    string s = Item.ConvertNamesToID(o.FieldFormat);
                                    valueToShow = item.ConvertIDsToValues(s);
                                }
                            }

                            parentNodeKey = item.GetVal(9); // Parent id
                            Item.CheckSystemItemsByID(ref item);
                            item.SetVal(5.ToString(),
                                DateTime.Now.Ticks.ToString()); // used by Move Up/Down

                            // This branch keys the node by Item value 0, while the other two use
                            // field 0 of the stored record.
                            node = tree.AddNode(parentNodeKey, id, valueToShow,
                                objName, item);

                            if (node == null)
                            {
                                node = tree.AddNode(rootNodeID, id, valueToShow,
                                    objName, item);
                            }

                            if (node != null) nodesAdded.Add(node);
                            tvObjects.ExpandAll();
                        }
                    }
                }
            }
            else
            {
                // find template name from database

                newDB.tableArchiveConfig arhConfig = new newDB.tableArchiveConfig();
                // With no parser, the archive config table is searched for a record whose field 0
                // equals the code itself.
                string filter = string.Format("s{0} = '{1}'", 
                    0, SqlLiteral(code));
                ArrayList items = arhConfig.GetFilteredObjects(filter);

                if (items.Count > 0)
                {
                }
            }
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

        /// <summary>
        /// Stores the box's text as the Item value named after the box.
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
                // SelectedIndex is -1 when nothing is selected, and SelectedItem is then null, so
                // that case is skipped.
                if (cb.SelectedIndex > -1)
                {
                    Item.SetValue(cb.Name, cb.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// Makes tn the root of the tree and loads every archived record already filed under it. A
        /// node with an empty Name is rejected, and rootNodeID is then left unchanged.
        /// </summary>
        public void InsertArchiveOject(TreeNode tn)
        {
            if (tn.Name == "")
            {
                string s = "Error: Selected reference node does not have an id!" +
                    "\n\nPlease Cancel.";
                MessageBox.Show(s, "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                tree.Nodes.Add(tn);
                // From here on, records added by parsing or dropping are filed under this id.
                rootNodeID = tn.Name;

                // find out if records already in tree with this id!
                // Load these records...

                newDB.tableArchive arh = new newDB.tableArchive();

                // With root R1 the filter is s11 = 'R1', i.e. records whose field 11 names this
                // root.
                string filter = string.Format("s{0} = '{1}'", 11, 
                    SqlLiteral(rootNodeID));
                ArrayList items = arh.GetFilteredObjects(filter);

                // Loaded records are not put in nodesAdded, so saving does not write them again.
                foreach (itemVal item in items)
                {
                    string id = item.GetVal(0.ToString());
                    string valName = item.GetVal(1.ToString()); // Object Name (ie Vessel)
                    string valueToShow = id;
                    
                    Object o = (Object)Object.list.FromName(valName);

                    if(o != null && o.FieldFormat != "")
                    {
                        
                        string fieldFormat = o.FieldFormat;
                        fieldFormat =  Item.ConvertNamesToID(fieldFormat);
                        valueToShow = item.ConvertIDsToValues(fieldFormat);                     
                    }
                    

                    // this is used as the parent in the tree where we
                    // store the key (references to other nodes) for
                    // future parsing 
                    string key = item.GetVal(9); 

                    // add the record to the tree
                    TreeNode tn2 = tree.AddNode(key, item.GetVal(0), 
                        valueToShow, valName, item);

                    // if None it means it doesn't have a parent reference
                    // so we re-add it to the rootNode!
                    if (tn2 == null)
                    {
                        tree.AddNode(rootNodeID, item.GetVal(0), 
                            valueToShow, valName, item);
                    }
                }
                tvObjects.ExpandAll();
            }
        }

        /// <summary>
        /// Writes one node's record at once, without a transaction, using field 1 as the object
        /// type and field 0 as the id. ArchiveObject types go to the archive config table; other
        /// types go to the archive table and are removed from the data table. Every record is also
        /// added to the full data table.
        /// </summary>
        public void SaveNode(TreeNode tn)
        {
            // also used as an add-on to the list db
            // no transactions for this. Just straight forward
            // removes and inserts...

            Common.itemVal item = (Common.itemVal)tn.Tag;
            string objName = item.GetVal(1.ToString());
            string id = item.GetVal(0.ToString());

            ArchiveObject arh = (ArchiveObject)ArchiveObject.list.FromName(objName);

            if (arh != null)
            {
                newDB.tableArchiveConfig arhConfig = new newDB.tableArchiveConfig();
                arhConfig.AddRecord(item, id);
            }
            else
            {
                newDB.tableArchive arhConfig = new newDB.tableArchive();
                arhConfig.AddRecord(item, id);

                // remove from reference list/store
                newDB.tableData dta = new newDB.tableData();
                dta.RemoveRecord(id);

            }

            // all records, added (and removed) to the master archived list!
            newDB.tableFullData dtaArchived = new newDB.tableFullData();
            dtaArchived.AddRecord(item, id);
        }

        /// <summary>
        /// Saves in two passes. The first pass stamps each queued record with the logged-in user
        /// (field 6), the monitor name (field 3) and its next step (field 2). The second pass
        /// queues remove-then-add statements for all records and commits them as one transaction.
        /// It returns true when there is nothing to save or the commit succeeds.
        /// </summary>
        public bool SaveAddedObjects()
        {
            if (nodesAdded.Count == 0) return true;

            newDB.tableFullData dta = new newDB.tableFullData();

            // now prepare each node added!
            foreach (object o in nodesAdded)
            {
                TreeNode tn = (TreeNode)o;

                Common.itemVal item = (Common.itemVal)tn.Tag;

                // Data for Save process...
                item.SetVal(6.ToString(), Moniter.thisMoniter.loggedInUsername);
                item.SetVal(3.ToString(), Moniter.thisMoniter.Name);

                string id = item.GetVal(0.ToString());

                if (id != "")
                {
                    // get next step from list of objects

                    int nStep = -1;
                    bool doneError = false;
                    // GetNextStep returns -1 on failure. Answering Yes asks again; answering No
                    // leaves -1, which ends the save with false.
                    do
                    {
                        nStep = dta.GetNextStep(id);
                        if (nStep == -1)
                        {
                            string s = "Error getting nextStep - Retry?";
                            if (MessageBox.Show(s, "Error",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Error)
                                == DialogResult.No)
                            {
                                doneError = true;
                            }
                        }
                        else doneError = true;

                    } while (!doneError);

                    if (nStep == -1) return false;

                    // The step number is stored in field 2.
                    item.Add(2, nStep.ToString());

                }
                else
                {
                    string s = "Error getting nextStep - blank id";
                    MessageBox.Show(s, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // A blank id stops the whole save before any database write.
                    return false;
                }
            }

            // add all to db in one transaction
            newDB.table table = new newDB.table();

            bool success = false;

            // If the transaction cannot be started, success stays false and the error message is
            // shown.
            if (table.TransactStart())
            {
                success = true;

                foreach (object o in nodesAdded)
                {
                    TreeNode tn = (TreeNode)o;

                    Common.itemVal item = (Common.itemVal)tn.Tag;

                    // assume it exists below data list... and remove it to prepare!!
                    string objName = item.GetVal(1.ToString());
                    string id = item.GetVal(0.ToString());

                    ArchiveObject arh = (ArchiveObject)ArchiveObject.list.FromName(objName);

                    // remove and re-add records...
                    if (arh != null)
                    {
                        newDB.tableArchiveConfig arhConfig = new newDB.tableArchiveConfig();

                        // Removing before adding lets a record already stored under this id be
                        // replaced rather than duplicated.
                        if(!table.TransactAdd(arhConfig.GetSQLRemoveRecord(id)))
                        {
                            success = false;
                            break;
                        }

                        if (!table.TransactAdd(arhConfig.GetSQLAddRecord(item, id, false)))
                        {
                            success = false;
                            break;
                        }
                    }
                    else
                    {
                        newDB.tableArchive arhConfig = new newDB.tableArchive();

                        if (!table.TransactAdd(arhConfig.GetSQLRemoveRecord(id)))
                        {
                            success = false;
                            break;
                        }

                        if (!table.TransactAdd(arhConfig.GetSQLAddRecord(item, id, false)))
                        {
                            success = false;
                            break;
                        }

                        // remove from reference list/store
                        newDB.tableData dtaa = new newDB.tableData();

                        // Archived non-config records leave the data table, the same way SaveNode
                        // handles them.
                        if (!table.TransactAdd(dtaa.GetSQLRemoveRecord(id)))
                        {
                            success = false;
                            break;
                        }
                    }
                    
                    // all records, added (and removed) to the master archived list!
                    
                    if (!table.TransactAdd(dta.GetSQLAddRecord(item, id, false)))
                    {
                        success = false;
                        break;
                    }
                }
                // The commit runs only when every statement was queued, and its result decides
                // success.
                if(success) success = table.TransactionCommit();
            }
                
            // The lists are kept after a failure, so the same nodes can be saved again.
            if (success)
            {
                nodesAdded.Clear();
                nodesRemoved.Clear();
            }
            else
            {
                string s = "Problem saving changes...\n\nPlease check internet connection and try again.";
                MessageBox.Show(s, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return success;
        }

        /// <summary>
        /// Handles only Move drops. The dragged node is cloned, and the clone keeps the same Tag.
        /// The original is removed, and the record is then re-added like a parsed one: field 11 is
        /// set to the current root, the display text is rebuilt, the node goes under its parent or
        /// the root, and it is queued for saving.
        /// </summary>
        private void tvObjects_DragDrop(object sender, DragEventArgs e)
        {

            TreeNode dropNode = (TreeNode)e.Data.GetData(typeof(TreeNode));

            if(e.Effect == DragDropEffects.Move)
            {
                TreeNode newNode = (TreeNode)dropNode.Clone();
                dropNode.Remove();

                // update if a new one!!!
                Common.itemVal item = null;

                // A node whose Tag is null is removed and not re-added.
                if (newNode.Tag != null)
                {
                    item = (Common.itemVal) newNode.Tag;
                    item.SetVal(11.ToString(), rootNodeID);

                    // set valueToShow
                    string id = item.GetVal(0.ToString()); 
                    string objName = item.GetVal(1.ToString());
                    Object o = (Object)Object.list.FromName(objName);
                    string valueToShow = id;
                    if (o != null)
                    {
                        if (o.FieldFormat != "")
                        {
                            string s = Item.ConvertNamesToID(o.FieldFormat);
                            valueToShow = item.ConvertIDsToValues(s);
                        }
                    }

                    string parentNodeKey = item.GetVal(9); // Parent id
                    Item.CheckSystemItemsByID(ref item);
                    item.SetVal(5.ToString(),
                        DateTime.Now.Ticks.ToString()); // used by Move Up/Down

                    newNode = tree.AddNode(parentNodeKey, id, valueToShow, objName, item);

                    if (newNode == null)
                    {
                        newNode = tree.AddNode(rootNodeID, id, valueToShow,
                            objName, item);
                    }

                    if (newNode != null) nodesAdded.Add(newNode);
                    tvObjects.ExpandAll();
                }
            }
        }

        private void tvObjects_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts whatever effect the drag source allows, so a move offered by the source
            // reaches tvObjects_DragDrop.
            e.Effect = e.AllowedEffect;

        }

        private void tvObjects_ItemDrag(object sender, ItemDragEventArgs e)
        {

        }

        private void ControlArchiveAddObject_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }
    }
}
