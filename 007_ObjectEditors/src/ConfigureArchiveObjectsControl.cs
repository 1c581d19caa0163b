/*
 * Shows the archive objects in a tree next to a property grid, where the user adds, removes and
 * edits them, and can also rebuild the archive configuration table with a generated test layout.
 * Init must run before anything else, because it creates the tree wrapper that RedrawTree uses.
 * Selecting a node looks up its object by id and puts it in the grid for editing. Toolbar clicks
 * arrive in ButtonClicked and are matched by button text. ResetArchive empties the table and then
 * calls AddTempArchive, which builds the layout through AddTempNode; the counter and sub-account
 * name fields carry state between those calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObjectCollections;
using newDB;
using Common;

namespace ObjectEditors
{
    public partial class ConfigureArchiveObjectsControl : BaseFunctionScreen
    {
        /// <summary>
        /// Created in Init and used by RedrawTree, so RedrawTree must not run before Init.
        /// </summary>
        public myTree tree = null;
        /// <summary>
        /// Holds the object last selected or added; AfterSelect sets it to the result of FromID for
        /// the clicked node.
        /// </summary>
        public ArchiveObject currentObject=null;
        /// <summary>
        /// Counter for the generated node ids; AddTempArchive resets it to zero at the start of
        /// each rebuild.
        /// </summary>
        int tempArchiveID = 0;
        /// <summary>
        /// Written into every generated record, and part of the Transit ids; it stays empty for the
        /// Account node.
        /// </summary>
        string tempSubAccountName = "";

        public ConfigureArchiveObjectsControl()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            tree = new myTree(tvObjects, "/images/archiveobjects/");
            tree.ImageList = ArchiveObject.imageList;

            DrawMainButtons();
            RedrawTree();
            pgObjects.SelectedObject = null;
        }
        public void DrawMainButtons()
        {
            ClearButtons();
            AddButton("Add", myConstants.folderImages + "add32.png");
            AddButton("Remove", myConstants.folderImages + "remove32.png");
            AddSeparator();
            AddButton("ResetArchive", myConstants.folderImages + "blank32x32.ico");
            AddSeparator();
            AddButton("Save and LogOff", myConstants.folderImages + "exitAndSave32.png");
        }

        public void RedrawTree()
        {
            // The tree is cleared first, so redrawing it never leaves duplicate nodes.
            tvObjects.Nodes.Clear();
            foreach (ArchiveObject obj in ArchiveObject.list)
            {
                tree.AddNode("", obj.id.ToString(), obj.Name, obj.Name, "");
            }
            // Sort orders the nodes by their text, so the user sees the objects by name and not in
            // list order.
            tvObjects.Sort();
        }
        public override void ButtonClicked(ToolStripButton button)
        {
            switch (button.Text)
            {
                case "Add":
                    getString getObjectName = new getString();
                    getObjectName.txtString.Text = "";
                    getObjectName.Text = "Enter new Object name";
                    if (getObjectName.ShowDialog() == DialogResult.OK)
                    {
                        ArchiveObject newObject = new ArchiveObject();
                        ArchiveObject.list.Add(newObject);
                        newObject.id = ArchiveObject.list.GetNextID();
                        // The name is not checked for being empty or a duplicate; Remove finds
                        // objects by the node's id, so duplicate names do not change which one
                        // is removed.
                        newObject.Name = getObjectName.txtString.Text;
                        currentObject = newObject;
                        RedrawTree();
                    }

                    break;
                case "Remove":
                    TreeNode selected = tvObjects.SelectedNode;
                    if (selected == null)
                        return;

                    // Looked up by the node's Name, which holds the id, as selection does.
                    ArchiveObject a = (ArchiveObject)ArchiveObject.list.FromID(selected.Name.ToString());
                    if (a != null)
                    {
                        string msg = "Remove ArchiveObject:" + a.Name + "?";
                        if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            ArchiveObject.list.Remove(a);
                            // Remove saves at once, while an added object is only saved on Leave
                            // or CloseControl.
                            ArchiveObject.SaveAll();
                            RedrawTree();
                        }
                    }
                    break;

                case "ResetArchive":
                    string msg1 = "Clear Archive and all objects and recreate test Archive for each sub-account?";
                    if (MessageBox.Show(msg1, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        tableArchiveConfig t = new tableArchiveConfig();
                        // Clearing comes first, so afterwards the table holds only the generated
                        // records; ArchiveObject.list is left unchanged.
                        t.ClearTable();
                        AddTempArchive();
                        Cursor.Current = Cursors.Default;
                    }
                    break;
            }
        }
        private void tvObjects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            pgObjects.SelectedObject = null;
            if (e.Node != null)
            {
                currentObject = (ArchiveObject)ArchiveObject.list.FromID(e.Node.Name.ToString());
                pgObjects.SelectedObject = currentObject;
            }
        }

        /// <summary>
        /// Writes one archiveConfig record and returns its id, so callers can pass it on as the
        /// parent of child nodes. Transit types get a fixed id for each sub-account, for example
        /// "archive_TransitIn_" followed by the sub-account name. Every other type takes the
        /// counter: with tempArchiveID at 3 the id is "archive3", and the counter moves on to 4.
        /// </summary>
        public string AddTempNode(string parentID, string imageType,string text)
        {
            string id = "archive";
            switch (imageType)
            {
                case "TransitIn":
                case "TransitOut":
                    id = id + "_" + imageType + "_" + tempSubAccountName;
                    break;
                default:
                    id = id + tempArchiveID.ToString();
                    tempArchiveID++;
                    break;
            }
            itemVal newVal = new itemVal();
            newVal.Add(archiveConfigCol.colParentID, parentID);
            newVal.Add(archiveConfigCol.colNodeID, id);
            newVal.Add(archiveConfigCol.colNodeType, "Archive");
            newVal.Add(archiveConfigCol.colObject, imageType);
            newVal.Add(archiveConfigCol.colDescription, "");
            newVal.Add(archiveConfigCol.colSubAccountName, tempSubAccountName);
            newVal.Add(archiveConfigCol.colUniqueName, "");
            // Each record's unique number is the current time in ticks, written as a string.
            newVal.Add(archiveConfigCol.colUniqueNumber, DateTime.Now.Ticks.ToString());
            newVal.Add(archiveConfigCol.colText, text);
            tableArchiveConfig t = new tableArchiveConfig();
            t.AddRecord(newVal, id);
            return id;
        }
        /// <summary>
        /// Builds the fixed test layout under one Site id: Goods and Transit nodes, then a lab room
        /// and an archive room.
        /// </summary>
        public void addTempArchive(string id)
        {
            string temp = "";
            string temp2 = "";

            AddTempNode(id, "GoodsIn", "Goods In");
            AddTempNode(id, "GoodsOut", "Goods Out");
            AddTempNode(id, "TransitIn", "Transit In");
            AddTempNode(id, "TransitOut", "Transit Out");

            // add Lab
            temp = AddTempNode(id, "Room","Histology Lab");
            temp2 = AddTempNode(temp, "Cabinet","R_C1");
            // i runs from 100 to 104, which gives five drawers, R_D100 to R_D104.
            for (int i=100;i<105;i++)
                AddTempNode(temp2, "Drawer", "R_D" + i.ToString());
            temp2 = AddTempNode(temp, "Cabinet","R_C2");
            // Fourteen drawers, R_DB100 to R_DB113.
            for (int i = 100; i < 114; i++)
                AddTempNode(temp2, "Drawer", "R_DB" + i.ToString());

            // add archive
            temp = AddTempNode(id, "Room","Tissue Archive");
            temp2 = AddTempNode(temp, "Rack", "R_R1");
            AddTempNode(temp2, "Shelf", "R_PATH1");
            AddTempNode(temp2, "Shelf", "R_PATH2");
            temp2 = AddTempNode(temp, "Rack", "R_R2");
            AddTempNode(temp2, "Shelf", "R_R31");
            AddTempNode(temp2, "Shelf", "R_R32");
            temp2 = AddTempNode(temp, "Rack", "R_R3");
            // Five buckets, R_B01 to R_B05, whose parent is the room id held in temp.
            for (int i = 1; i < 6; i++)
                AddTempNode(temp, "Bucket", "R_B0" + i.ToString());


        }
        public void AddTempArchive()
        {
            // The Account node is written with counter 0 and an empty sub-account name, so its id
            // is "archive0".
            tempArchiveID = 0;
            tempSubAccountName = "";
            // add archive test objects
            string temp = AddTempNode("", "Account", "Main Account");
            string temp2;
            foreach (SubAccount sub in Account.thisAccount.subAccounts)
            {
                // This is set before the Site node is added, so the Site and all its children
                // carry the sub-account's name.
                tempSubAccountName = sub.Name;
                temp2 = AddTempNode(temp, "Site", sub.Name);
                addTempArchive(temp2);
            }
        }
        private void ConfigureArchiveObjectsControl_Leave(object sender, EventArgs e)
        {
            // Leaving the control saves every archive object, which keeps grid edits and newly
            // added objects.
            ArchiveObject.SaveAll();
        }

        public override void CloseControl()
        {
            ArchiveObject.SaveAll();
        }
    }
}
