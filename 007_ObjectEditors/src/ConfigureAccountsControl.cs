/*
 * Lets the user browse and edit an account hierarchy. A tree view shows one fixed root node, one
 * node for each sub-account of Account.thisAccount under it, and that sub-account's users under
 * each sub-account node. Selecting a node puts the matching object in the property grid and
 * records currentSubAccount, which the Add button then uses to decide where a new user goes. Node
 * keys are the account, sub-account and user ids joined with "~". Init must run before RedrawTree,
 * since it creates the tree helper, and leaving or closing the control saves through
 * Account.SaveAll.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObjectCollections;
using Common;

namespace ObjectEditors
{
    public class ConfigureAccountsControl : BaseFunctionScreen
    {
        /// <summary>
        /// Used as both the key and the text of the root node, and as the parent key for every
        /// sub-account node.
        /// </summary>
        public const string MAIN_ACCOUNT = "Main Account";
        public const string SUB_ACCOUNT = "SubAccount";
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PropertyGrid pgAccount;
        private System.Windows.Forms.TreeView tvAccounts;
        private System.Windows.Forms.ImageList ilTree;
    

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureAccountsControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pgAccount = new System.Windows.Forms.PropertyGrid();
            this.tvAccounts = new System.Windows.Forms.TreeView();
            this.ilTree = new System.Windows.Forms.ImageList(this.components);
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
            this.splitContainer1.Panel1.Controls.Add(this.pgAccount);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tvAccounts);
            this.splitContainer1.Size = new System.Drawing.Size(420, 305);
            this.splitContainer1.SplitterDistance = 140;
            this.splitContainer1.TabIndex = 0;
            // 
            // pgAccount
            // 
            this.pgAccount.BackColor = System.Drawing.SystemColors.Control;
            this.pgAccount.CommandsBackColor = System.Drawing.SystemColors.Control;
            this.pgAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgAccount.Location = new System.Drawing.Point(0, 0);
            this.pgAccount.Name = "pgAccount";
            this.pgAccount.Size = new System.Drawing.Size(140, 305);
            this.pgAccount.TabIndex = 0;
            this.pgAccount.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.pgAccount_SelectedGridItemChanged);
            this.pgAccount.SelectedObjectsChanged += new System.EventHandler(this.pgAccount_SelectedObjectsChanged);
            // 
            // tvAccounts
            // 
            this.tvAccounts.BackColor = System.Drawing.Color.White;
            this.tvAccounts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvAccounts.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvAccounts.ForeColor = System.Drawing.Color.Black;
            this.tvAccounts.HideSelection = false;
            this.tvAccounts.ImageIndex = 0;
            this.tvAccounts.ImageList = this.ilTree;
            this.tvAccounts.Indent = 19;
            this.tvAccounts.Location = new System.Drawing.Point(0, 0);
            this.tvAccounts.Name = "tvAccounts";
            this.tvAccounts.SelectedImageIndex = 0;
            this.tvAccounts.Size = new System.Drawing.Size(276, 305);
            this.tvAccounts.TabIndex = 0;
            this.tvAccounts.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvAccounts_AfterSelect);
            // 
            // ilTree
            // 
            this.ilTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTree.ImageStream")));
            this.ilTree.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTree.Images.SetKeyName(0, "accountRoot16.png");
            this.ilTree.Images.SetKeyName(1, "subaccountRoot16.png");
            this.ilTree.Images.SetKeyName(2, "user16.png");
            // 
            // ConfigureAccountsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ConfigureAccountsControl";
            this.Size = new System.Drawing.Size(420, 305);
            this.Leave += new System.EventHandler(this.ConfigureAccountsControl_Leave);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            
        }

        /// <summary>
        /// Owns ilTree, so disposing this container in Dispose also releases the tree images.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    
        /// <summary>
        /// Created in Init; RedrawTree and tvAccounts_AfterSelect dereference it, so both need Init
        /// to have run first.
        /// </summary>
        public ObjectCollections.myTree tree = null;
        /// <summary>
        /// Set by tvAccounts_AfterSelect for a sub-account node or for a user node (its parent
        /// sub-account), and reset to null for the root. Add reads it to decide which sub-account
        /// gets a new user.
        /// </summary>
        public ObjectCollections.SubAccount currentSubAccount = null;


        #region Constructors
        public ConfigureAccountsControl()
        {
            InitializeComponent();

        }

        #endregion

        #region Methods
        /// <summary>
        /// Binds a fresh tree helper to tvAccounts, rebuilds the toolbar, rebuilds the tree with no
        /// user selected, and empties the grid.
        /// </summary>
        public override void Init()
        {
            tree = new ObjectCollections.myTree(tvAccounts, "");

            DrawMainButtons();

            RedrawTree("");
            pgAccount.SelectedObject = null;
        }

        public void DrawMainButtons()
        {
            ClearButtons();

            AddButton("Add", Common.myConstants.folderImages + "add32.png");
            AddButton("Remove", Common.myConstants.folderImages + "remove32.png");

            AddSeparator();

            AddButton("Save and LogOff", Common.myConstants.folderImages + "exitAndSave32.png");
        }

        /// <summary>
        /// Rebuilds every node from the account model. For example, with account id 1, sub-account
        /// id 2 and user id 5, the keys are "1~2" and "1~2~5", and passing "1~2~5" as selectedID
        /// makes that user the selected node. Only a value equal to some user key selects anything.
        /// </summary>
        public void RedrawTree(string selectedID)
        {
            // Clearing first means each redraw reflects the current model; no old nodes survive.
            tvAccounts.Nodes.Clear();
            TreeNode rootNode = tree.AddNode("", MAIN_ACCOUNT, MAIN_ACCOUNT, "", "");
            rootNode.ImageIndex = ObjectCollections.Account.IMG_INDEX_ACCOUNT;
            rootNode.SelectedImageIndex = ObjectCollections.Account.IMG_INDEX_ACCOUNT;

            TreeNode selectedNode = null;
            // With no loaded account, the tree holds only the root node.
            if (ObjectCollections.Account.thisAccount != null)
            {
                foreach (ObjectCollections.SubAccount subAccount in ObjectCollections.Account.thisAccount.subAccounts)
                {
                    string subAccountRootKey = Account.thisAccount.id.ToString() + "~" + subAccount.id.ToString();
                    TreeNode subAccountRootNode = tree.AddNode(MAIN_ACCOUNT, subAccountRootKey, subAccount.Name, "", "");
                    subAccountRootNode.ImageIndex = ObjectCollections.Account.IMG_INDEX_SUB_ACCOUNT;
                    subAccountRootNode.SelectedImageIndex = ObjectCollections.Account.IMG_INDEX_SUB_ACCOUNT;

                    foreach (ObjectCollections.User user in subAccount.users)
                    {
                        string userKey = Account.thisAccount.id.ToString() + "~" + subAccount.id.ToString() + "~" + user.id.ToString();
                        // Both branches build the same node; the matching one is only remembered
                        // so it can be selected after sorting.
                        if (userKey == selectedID)
                        {
                            selectedNode = tree.AddNode(subAccountRootKey, userKey, user.Name, "", "");
                            selectedNode.ImageIndex = ObjectCollections.Account.IMG_INDEX_USER;
                            selectedNode.SelectedImageIndex = ObjectCollections.Account.IMG_INDEX_USER;
                        }
                        else
                        {
                            TreeNode userNode = tree.AddNode(subAccountRootKey, userKey, user.Name, "", "");
                            userNode.ImageIndex = ObjectCollections.Account.IMG_INDEX_USER;
                            userNode.SelectedImageIndex = ObjectCollections.Account.IMG_INDEX_USER;
                        }
                    }
                }
            }

            // Sorting orders sibling nodes by their text, so sub-accounts and users appear by name
            // rather than by insertion order.
            tvAccounts.Sort();
            // Setting SelectedNode raises AfterSelect, which loads that user into the grid and
            // sets currentSubAccount.
            if (selectedNode != null) tvAccounts.SelectedNode = selectedNode;
            rootNode.Expand();
        }

        /// <summary>
        /// Dispatches on the button's text, so each case must match a caption passed to AddButton
        /// in DrawMainButtons.
        /// </summary>
        public override void ButtonClicked(ToolStripButton button)
        {
            TreeNode n = null;
            getString dialog;
            ObjectCollections.SubAccount sa;
            ObjectCollections.User u;
            string newUserKey;

            switch (button.Text)
            {
                case "Add":
                    n = tvAccounts.SelectedNode;
                    if (n != null)
                    {
                        // Tree depth tells the node kind: a node without a parent is the root, and
                        // a node whose parent has no parent is a sub-account.
                        if (n.Parent == null) //it's the root node
                        {
                            dialog = new getString();

                            dialog.txtString.Text = "";
                            dialog.Text = "Enter new SubAccount name";
                            dialog.pb.Image = Image.FromFile(myConstants.folderImages + "subaccountRoot32.png");
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                sa = new ObjectCollections.SubAccount();
                                // The new sub-account is added and named, then given an id from
                                // the collection's GetNextID. The tree is then redrawn with no
                                // user selected.
                                Account.thisAccount.subAccounts.Add(sa);
                                sa.Name = dialog.txtString.Text;
                                sa.id = Account.thisAccount.subAccounts.GetNextID();

                                RedrawTree("");
                            }
                        }
                        else if (n.Parent.Parent == null) 
                        {
                            // Relies on AfterSelect having set currentSubAccount when this
                            // sub-account node was selected.
                            if( currentSubAccount != null)
                            {
                                dialog = new getString();

                                dialog.txtString.Text = "";
                                dialog.Text = "Enter new " + currentSubAccount.Name + " user";
                                dialog.pb.Image = Image.FromFile(myConstants.folderImages + "user32.png");
                                if (dialog.ShowDialog() == DialogResult.OK)
                                {
                                    u = new ObjectCollections.User();
                                    currentSubAccount.users.Add(u);
                                    u.id = currentSubAccount.users.GetNextID();
                                    u.Name = dialog.txtString.Text;

                                    // Built exactly like the user keys in RedrawTree, so the
                                    // redraw selects the newly added user.
                                    newUserKey = Account.thisAccount.id.ToString() + "~" + currentSubAccount.id.ToString() + "~" + u.id.ToString();
                                    RedrawTree(newUserKey);
                                }

                            }
                        }
                    }

                    break;

                case "Remove":
                    n = tvAccounts.SelectedNode;
                    if (n != null)
                    {

                    }
                    break;
            }
        }

        #endregion

        #region Event Handlers

        private void pgAccount_SelectedObjectsChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Collapses every expandable child of the newly selected grid item, so its nested
        /// properties start folded.
        /// </summary>
        private void pgAccount_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (e.NewSelection.GridItems.Count > 0)
            {
                foreach (GridItem gi in e.NewSelection.GridItems) if (gi.Expandable) gi.Expanded = false;
            }
        }

        /// <summary>
        /// Clears the grid first, so a node whose object cannot be resolved leaves the grid empty.
        /// The root shows the whole account, and a sub-account node is resolved from its own name.
        /// A user node resolves its sub-account from the parent node's name, then the user from its
        /// own name.
        /// </summary>
        private void tvAccounts_AfterSelect(object sender, TreeViewEventArgs e)
        {

            pgAccount.SelectedObject = null;
            if (e.Node != null)
            {
                currentSubAccount = null;
                if (e.Node.Parent == null) //it's the root node
                {
                    pgAccount.SelectedObject = ObjectCollections.Account.thisAccount;

                }
                else if (e.Node.Parent.Parent == null)
                {
                    currentSubAccount = (ObjectCollections.SubAccount)Account.thisAccount.subAccounts.FromID(tree.GetNodeID(e.Node.Name));
                    pgAccount.SelectedObject = currentSubAccount;
                }
                else if (e.Node.Parent.Parent.Parent == null) //subAccount user
                {
                    currentSubAccount = (ObjectCollections.SubAccount)Account.thisAccount.subAccounts.FromID(tree.GetNodeID(e.Node.Parent.Name));
                    if (currentSubAccount != null)
                    {
                        pgAccount.SelectedObject = (ObjectCollections.User)currentSubAccount.users.FromID(tree.GetNodeID(e.Node.Name));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Saves all account data whenever focus leaves the control.
        /// </summary>
        private void ConfigureAccountsControl_Leave(object sender, EventArgs e)
        {
            Account.SaveAll();
        }


        /// <summary>
        /// Saves on close as well, in case the control closes without losing focus first.
        /// </summary>
        public override void CloseControl()
        {
            Account.SaveAll();
        }
    }

    /// <summary>
    /// Static holder for a status bar. sb stays null until Init is called with the bar to share.
    /// </summary>
    public class myStatusBar
    {
        public static StatusBar sb = null;

        public static void Init(StatusBar _sb)
        {
            sb = _sb;
        }

    }

}
