/*
 * A Windows Forms screen that checks scanned codes against a reference value, one session at a
 * time. Init binds the current FunctionVerify, draws the toolbar, attaches a parser client to the
 * parser panel and builds the session tree's images. A code arrives through NewCode or is typed
 * and checked with the Check button; doCheck finds a parser for it, reads its items into record
 * and looks up the verify object by table name. The first accepted scan of a session sets
 * reference and a tree node with Pass and Fail children, and later scans are compared against it
 * and filed under one of them. The fields reference, referenceID, passNode, failNode and record
 * carry state between scans until doRestart clears it.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using newDB;
using Common;
using ObjectCollections;
using ObjectEditors;
using Object = ObjectCollections.Object;

namespace melroTia
{
    public class ControlVerify : BaseFunctionScreen
    {
        private System.Windows.Forms.GroupBox grpSession;
        private System.Windows.Forms.GroupBox grpInputs;
        private System.Windows.Forms.GroupBox grpParser;
        private System.Windows.Forms.Panel pnlParser;
        private System.Windows.Forms.GroupBox grpDevice;
        private System.Windows.Forms.TextBox txtFunction;
        private System.Windows.Forms.GroupBox grpCode;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.GroupBox grpResult;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TreeView tvList;
        private System.Windows.Forms.TextBox txtPassFail;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FunctionVerify function = null;
        public Parser parser = null;
        public myParserClient parserClient = null;
        /// <summary>
        /// Filled by parser.GetAllItems on each check and cleared at the end of a check that finds
        /// a verify object.
        /// </summary>
        public itemVal record = new itemVal();
        /// <summary>
        /// Both icons are loaded from paths relative to the working directory when the control is
        /// constructed.
        /// </summary>
        public Icon iconPass = new Icon("images/verifyPass.ico");
        public Icon iconFail = new Icon("images/verifyFail.ico");
        /// <summary>
        /// Compare value of the session's first scan; while it is empty, the next scan that matches
        /// a verify object becomes the reference.
        /// </summary>
        public string reference = "";
        /// <summary>
        /// Monitor name, a dash and the tick count when the reference was set; written into the
        /// transaction item of each record saved in the session.
        /// </summary>
        public string referenceID = "";
        TreeNode referenceNode = null;
        /// <summary>
        /// Object names in the order their images were added, so position i here is image index i
        /// in tvList.ImageList.
        /// </summary>
        public ArrayList objectImageListIndex = new ArrayList();
        /// <summary>
        /// These two nodes are reattached under each new reference node; doRestart replaces them
        /// with clones.
        /// </summary>
        TreeNode passNode = new TreeNode("Pass");
        TreeNode failNode = new TreeNode("Fail");

        /// <summary>
        /// True only while the failure message box is open, so NewCode ignores codes arriving
        /// during that time.
        /// </summary>
        public bool showingFail = false;

        public ControlVerify()
            : base()
        {
            InitializeComponent();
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
            this.grpSession = new System.Windows.Forms.GroupBox();
            this.tvList = new System.Windows.Forms.TreeView();
            this.grpInputs = new System.Windows.Forms.GroupBox();
            this.grpParser = new System.Windows.Forms.GroupBox();
            this.pnlParser = new System.Windows.Forms.Panel();
            this.grpDevice = new System.Windows.Forms.GroupBox();
            this.txtFunction = new System.Windows.Forms.TextBox();
            this.grpCode = new System.Windows.Forms.GroupBox();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.grpResult = new System.Windows.Forms.GroupBox();
            this.txtPassFail = new System.Windows.Forms.TextBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.grpSession.SuspendLayout();
            this.grpInputs.SuspendLayout();
            this.grpParser.SuspendLayout();
            this.grpDevice.SuspendLayout();
            this.grpCode.SuspendLayout();
            this.grpResult.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSession
            // 
            this.grpSession.Controls.Add(this.tvList);
            this.grpSession.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSession.Location = new System.Drawing.Point(0, 0);
            this.grpSession.Name = "grpSession";
            this.grpSession.Size = new System.Drawing.Size(248, 184);
            this.grpSession.TabIndex = 4;
            this.grpSession.TabStop = false;
            this.grpSession.Text = "Session";
            // 
            // tvList
            // 
            this.tvList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvList.Location = new System.Drawing.Point(3, 16);
            this.tvList.Name = "tvList";
            this.tvList.Size = new System.Drawing.Size(242, 165);
            this.tvList.TabIndex = 0;
            // 
            // grpInputs
            // 
            this.grpInputs.Controls.Add(this.grpParser);
            this.grpInputs.Controls.Add(this.grpDevice);
            this.grpInputs.Controls.Add(this.grpCode);
            this.grpInputs.Location = new System.Drawing.Point(3, 3);
            this.grpInputs.Name = "grpInputs";
            this.grpInputs.Size = new System.Drawing.Size(289, 518);
            this.grpInputs.TabIndex = 3;
            this.grpInputs.TabStop = false;
            this.grpInputs.Text = "Inputs";
            // 
            // grpParser
            // 
            this.grpParser.Controls.Add(this.pnlParser);
            this.grpParser.Location = new System.Drawing.Point(6, 131);
            this.grpParser.Name = "grpParser";
            this.grpParser.Size = new System.Drawing.Size(277, 187);
            this.grpParser.TabIndex = 3;
            this.grpParser.TabStop = false;
            this.grpParser.Text = "Parser Items";
            // 
            // pnlParser
            // 
            this.pnlParser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParser.Location = new System.Drawing.Point(3, 16);
            this.pnlParser.Name = "pnlParser";
            this.pnlParser.Size = new System.Drawing.Size(271, 168);
            this.pnlParser.TabIndex = 0;
            // 
            // grpDevice
            // 
            this.grpDevice.Controls.Add(this.txtFunction);
            this.grpDevice.Location = new System.Drawing.Point(6, 75);
            this.grpDevice.Name = "grpDevice";
            this.grpDevice.Size = new System.Drawing.Size(277, 50);
            this.grpDevice.TabIndex = 4;
            this.grpDevice.TabStop = false;
            this.grpDevice.Text = "Function";
            // 
            // txtFunction
            // 
            this.txtFunction.BackColor = System.Drawing.SystemColors.Control;
            this.txtFunction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFunction.Location = new System.Drawing.Point(9, 16);
            this.txtFunction.Name = "txtFunction";
            this.txtFunction.ReadOnly = true;
            this.txtFunction.Size = new System.Drawing.Size(255, 20);
            this.txtFunction.TabIndex = 0;
            // 
            // grpCode
            // 
            this.grpCode.Controls.Add(this.txtCode);
            this.grpCode.Location = new System.Drawing.Point(6, 19);
            this.grpCode.Name = "grpCode";
            this.grpCode.Size = new System.Drawing.Size(277, 50);
            this.grpCode.TabIndex = 2;
            this.grpCode.TabStop = false;
            this.grpCode.Text = "Code";
            // 
            // txtCode
            // 
            this.txtCode.BackColor = System.Drawing.Color.LightYellow;
            this.txtCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCode.Location = new System.Drawing.Point(9, 16);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(255, 20);
            this.txtCode.TabIndex = 0;
            this.txtCode.Leave += new System.EventHandler(this.txtCode_Leave);
            // 
            // grpResult
            // 
            this.grpResult.Controls.Add(this.txtPassFail);
            this.grpResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpResult.Location = new System.Drawing.Point(0, 0);
            this.grpResult.Name = "grpResult";
            this.grpResult.Size = new System.Drawing.Size(248, 180);
            this.grpResult.TabIndex = 5;
            this.grpResult.TabStop = false;
            this.grpResult.Text = "Result";
            // 
            // txtPassFail
            // 
            this.txtPassFail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPassFail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPassFail.Font = new System.Drawing.Font("Microsoft Sans Serif", 40F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPassFail.ForeColor = System.Drawing.Color.White;
            this.txtPassFail.Location = new System.Drawing.Point(3, 16);
            this.txtPassFail.Multiline = true;
            this.txtPassFail.Name = "txtPassFail";
            this.txtPassFail.Size = new System.Drawing.Size(242, 161);
            this.txtPassFail.TabIndex = 0;
            this.txtPassFail.Text = "Pass";
            this.txtPassFail.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Location = new System.Drawing.Point(298, 3);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.grpSession);
            this.splitContainer2.Panel2.Controls.Add(this.grpResult);
            this.splitContainer2.Size = new System.Drawing.Size(248, 368);
            this.splitContainer2.SplitterDistance = 184;
            this.splitContainer2.TabIndex = 6;
            // 
            // ControlVerify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.grpInputs);
            this.Name = "ControlVerify";
            this.Size = new System.Drawing.Size(782, 535);
            this.Load += new System.EventHandler(this.ControlVerify_Load);
            this.Resize += new System.EventHandler(this.ControlVerify_Resize);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ControlVerify_KeyPress);
            this.grpSession.ResumeLayout(false);
            this.grpInputs.ResumeLayout(false);
            this.grpParser.ResumeLayout(false);
            this.grpDevice.ResumeLayout(false);
            this.grpDevice.PerformLayout();
            this.grpCode.ResumeLayout(false);
            this.grpCode.PerformLayout();
            this.grpResult.ResumeLayout(false);
            this.grpResult.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public override bool doReSize()
        {
            return true;
        }

        /// <summary>
        /// The Check button is left out when AutoAdd is set, because NewCode then runs doCheck
        /// itself.
        /// </summary>
        public void DrawMainButtons()
        {
            ClearButtons();

            if (!function.AutoAdd)
                AddButton("Check", myConstants.folderImages + "check32.png");

            AddButton("Restart", myConstants.folderImages + "restart32.png");
            AddSeparator();
            AddButton("View", myConstants.folderImages + "view32.png");
            AddButton("History", myConstants.folderImages + "history32.png");
            AddSeparator();
            AddButton("Log Off", myConstants.folderImages + "logoff32.png");

        }

        public override void Init()
        {
            // The cast throws InvalidCastException if the current function is not a
            // FunctionVerify.
            function = (FunctionVerify)FunctionVerify.currentFunction;
            DrawMainButtons();
            txtFunction.Text = function.Name;
            parserClient = new myParserClient(this.pnlParser);
            parserClient.function = function;
            InitSessionArea();
        }

        public void InitSessionArea()
        {
            tvList.ImageList = new ImageList();
            Image img;
            // An object whose image fails to load is skipped without adding its name, which keeps
            // objectImageListIndex aligned with the images.
            foreach (Object o in Object.list)
            {
                try
                {
                    img = Image.FromFile("images/objects/" + o.Image);
                    tvList.ImageList.Images.Add(img);
                    objectImageListIndex.Add(o.Name);
                }
                catch (Exception) { }
            }
            // Pass and fail icons go after the object images, so each index is Count - 1 right
            // after its add; with three object images, pass is 3 and fail is 4.
            tvList.ImageList.Images.Add(this.iconPass);
            passNode.ImageIndex = tvList.ImageList.Images.Count - 1;
            tvList.ImageList.Images.Add(this.iconFail);
            failNode.ImageIndex = tvList.ImageList.Images.Count - 1;

            ClearResult();
        }

        public void ClearResult()
        {
        }

        /// <summary>
        /// On failure a modal message box blocks until dismissed, and showingFail stays true for
        /// that time.
        /// </summary>
        public void ShowResult(bool pass)
        {
            if (pass)
            {
                sounds.DoSound(3);
                txtPassFail.BackColor = Color.Green;
                txtPassFail.Text = "Pass";
            }
            else
            {
                showingFail = true;
                sounds.DoSound(4);
                txtPassFail.BackColor = Color.Red;
                txtPassFail.Text = "Fail";
                MessageBox.Show("Please correct and retry.", "Verify Failed!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                showingFail = false;
            }
        }

        public override void ButtonClicked(ToolStripButton button)
        {
            // Only Check and Restart are acted on here.
            switch (button.Text)
            {
                case "Check":
                    doCheck();
                    break;
                case "Restart":
                    doRestart();
                    break;
            }
        }



        private void ControlVerify_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The split container stretches to the right edge with a 3 pixel bottom margin, and the
        /// input groups follow its bottom edge, leaving 7 pixels under the parser group.
        /// </summary>
        private void ControlVerify_Resize(object sender, EventArgs e)
        {
            splitContainer2.Width = this.ClientRectangle.Width - splitContainer2.Left;
            splitContainer2.Height = this.ClientRectangle.Height - 3;

            this.grpInputs.Height = splitContainer2.Bottom - grpInputs.Top;
            grpParser.Height = grpInputs.Bottom - grpParser.Top - 7;
        }

        /// <summary>
        /// The old pass and fail nodes stay attached under the previous reference node in the tree,
        /// so fresh clones are made; Clear drops the children the clone copied.
        /// </summary>
        public void doRestart()
        {
            reference = "";
            referenceNode = null;
            passNode = (TreeNode)passNode.Clone();
            passNode.Nodes.Clear();
            failNode = (TreeNode)failNode.Clone();
            failNode.Nodes.Clear();
        }

        /// <summary>
        /// Linear search by name; returns -1 when the object's image was not loaded.
        /// </summary>
        public int GetObjectImageIndex(string objectName)
        {
            for (int i = 0; i < objectImageListIndex.Count; i++)
            {
                if (objectImageListIndex[i].ToString() == objectName)
                    return i;
            }

            return -1;
        }

        public void ResetParser()
        {
            parser = null;
            parserClient.Clear();
        }
        public void doCheck()
        {
            // An empty code is ignored without showing any result.
            if (txtCode.Text == "")
                return;

            bool passed = false;

            parser = Parser.Find(txtCode.Text);

            if (parser != null)
            {
                parserClient.parser = parser;
                grpParser.Text = "Parser: " + parser.Name + " inputs";
                parserClient.Redraw(true);
                parser.GetAllItems(ref record);

                // The verify object is chosen by the record's value for the item named at the
                // Table index.
                string objName = record.GetVal(Item.list.GetName((int)itemindex.Value.Table));
                VerifyObject el = (VerifyObject)function.VerifyObjects.FromName(objName);

                if (el != null)
                {
                    // A verify object with Restart set starts a new session, so this scan becomes
                    // the reference.
                    if (el.Restart)
                        doRestart();

                    string obNames;
                    if (reference == "")
                    {
                        reference = record.GetVal(el.CompareItem);
                        // An empty compare value returns before anything is saved or shown,
                        // leaving reference empty for the next scan.
                        if (reference == "")
                        {
                            MessageBox.Show("The compare value is empty - so cannot use as a reference!");
                            return;
                        }

                        referenceID = Moniter.thisMoniter.Name;
                        referenceID += "-";
                        referenceID += DateTime.Now.Ticks.ToString();

                        // The reference scan is stored with the result "reference" rather than
                        // Pass or Fail.
                        record.Add(el.ResultItem, "reference");
                        Object ob = (Object)Object.list.FromName(objName);
                        if (ob != null)
                        {
                            // The node text comes from the object's field format and falls back to
                            // the container ID value when that gives an empty string.
                            obNames = Item.ConvertNamesToValues(ob.FieldFormat);
                            if (obNames == "")
                            {
                                obNames = record.GetVal(Item.list.GetName((int)itemindex.Value.ContainerID));
                            }

                            referenceNode = new TreeNode();
                            referenceNode.ImageIndex = GetObjectImageIndex(ob.Name);
                            referenceNode.Text = obNames;
                            // Each new reference node goes to the top of the tree and takes the
                            // current pass and fail nodes as children.
                            tvList.Nodes.Insert(0, referenceNode);
                            referenceNode.Nodes.Add(passNode);
                            referenceNode.Nodes.Add(failNode);
                            passed = true;
                        }
                    }
                    else
                    {
                        // Exact string comparison: with reference "A12", a scanned value "A12 "
                        // fails.
                        string value = record.GetVal(el.CompareItem);
                        string res = "";
                        if (value == reference)
                        {
                            res = "Pass";
                            passed = true;
                        }
                        else
                            res = "Fail";

                        record.Add(el.ResultItem, res);
                        Object ob = (Object)Object.list.FromName(objName);

                        if (ob != null)
                        {
                            obNames = Item.ConvertNamesToValues(ob.FieldFormat);
                            if (obNames == "")
                            {
                                obNames = record.GetVal(Item.list.GetName((int)itemindex.Value.ContainerID));
                            }

                            TreeNode node = new TreeNode();
                            node.ImageIndex = GetObjectImageIndex(ob.Name);
                            node.Text = obNames;

                            // The newest result is inserted at the top of its group.
                            if (res == "Pass")
                                passNode.Nodes.Insert(0, node);
                            else
                                failNode.Nodes.Insert(0, node);
                        }
                    }

                    // The record is saved only when the system item check passes; names are
                    // converted to IDs before the numeric keys for barcode, date and device are
                    // added.
                    if (Item.CheckSystemItemsByName(ref record))
                    {
                        record.Add(function.TransactionItem, this.referenceID);
                        Item.ConvertNamesToID(record);

                        record.Add(((int)itemindex.Value.BarCode).ToString(), this.txtCode.Text);
                        record.Add(((int)itemindex.Value.TransactionDate).ToString(), DateTime.Now.Ticks.ToString());
                        record.Add(((int)itemindex.Value.DeviceMoniterID).ToString(), parser.Name);

                        // The same record is cached in both tables.
                        tableFullData table = new tableFullData();
                        table.AddCacheRecord(record);
                        tableData table2 = new tableData();
                        table2.AddCacheRecord(record);
                    }

                    // A pass is shown here; a failure is shown below, after the tree is expanded.
                    if (passed)
                        ShowResult(true);

                    // Record, code box and parser are reset only when a verify object was found.
                    record.Clear();
                    this.txtCode.Text = "";
                    ResetParser();
                }
            }
            else
            {
                parserClient.Clear();
                grpParser.Text = "Parser inputs";
            }

            tvList.ExpandAll();

            // Passed stays false when no parser or verify object is found, when the object is
            // missing from Object.list, or when the compare values differ.
            if (!passed)
            {
                ShowResult(false);
            }

            txtCode.Focus();
        }

        public override void NewCode(string code)
        {
            // Codes arriving while the failure box is open are dropped; with AutoAdd set, each
            // accepted code is checked at once.
            if (!showingFail)
            {
                txtCode.Text = code;
                if (function.AutoAdd)
                    doCheck();
            }

        }

        private void ControlVerify_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void txtCode_Leave(object sender, EventArgs e)
        {
        }


    }
}
