/*
 * Provides a WinForms screen for editing parsers and the chain of processors each one runs. A tree
 * lists the parsers in Parser.list. Selecting one puts its root processor into the static
 * Processor.codeProcessor, and the Paint handler of pnlMain lays out every processor panel from
 * that root and draws arrows between them. Static state on Processor (codeProcessor,
 * currentProcessor, pg) is shared with the processors themselves, so Init must run before editing.
 * Edits and resets start a 500 ms one-shot timer, which refreshes the code processor and
 * reprocesses the parser. Leaving or closing the screen saves all parsers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using ObjectCollections;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;


namespace ObjectEditors
{
  /// <summary>
  /// Extends BaseFunctionScreen. Parsers are added and removed through the base class buttons
  /// routed to ButtonClicked, and processors through the local tsProcessor tool strip.
  /// </summary>
  public class ConfigureParsersControl:BaseFunctionScreen
  {
    /// <summary>
    /// Holds timer1, which is created with this container, so Dispose also disposes the timer.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.PropertyGrid pgParsers;
    private System.Windows.Forms.TreeView tvParsers;
    private System.Windows.Forms.SplitContainer splitContainer2;
    private System.Windows.Forms.Panel pnlMain;
    private System.Windows.Forms.ToolStrip tsProcessor;
    private System.Windows.Forms.ToolStripButton tsbRemove;
    private System.Windows.Forms.ToolStripButton tsbAdd;
    private System.Windows.Forms.Panel pnlParser;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton tsbCodeReset;
    private System.Windows.Forms.Timer timer1;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: on the left, the parser tree sits above the property grid; on the right,
    /// the tool strip sits above the auto-scrolling pnlParser. pnlParser holds pnlMain, which
    /// DrawProcessor grows so that the scroll bars cover all panels.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureParsersControl));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.splitContainer2 = new System.Windows.Forms.SplitContainer();
      this.tvParsers = new System.Windows.Forms.TreeView();
      this.pgParsers = new System.Windows.Forms.PropertyGrid();
      this.pnlParser = new System.Windows.Forms.Panel();
      this.pnlMain = new System.Windows.Forms.Panel();
      this.tsProcessor = new System.Windows.Forms.ToolStrip();
      this.tsbAdd = new System.Windows.Forms.ToolStripButton();
      this.tsbRemove = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbCodeReset = new System.Windows.Forms.ToolStripButton();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.splitContainer2.Panel1.SuspendLayout();
      this.splitContainer2.Panel2.SuspendLayout();
      this.splitContainer2.SuspendLayout();
      this.pnlParser.SuspendLayout();
      this.tsProcessor.SuspendLayout();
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
      this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
      this.splitContainer1.Panel2.Controls.Add(this.pnlParser);
      this.splitContainer1.Panel2.Controls.Add(this.tsProcessor);
      this.splitContainer1.Size = new System.Drawing.Size(823, 540);
      this.splitContainer1.SplitterDistance = 273;
      this.splitContainer1.TabIndex = 0;
      // 
      // splitContainer2
      // 
      this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer2.Location = new System.Drawing.Point(0, 0);
      this.splitContainer2.Name = "splitContainer2";
      this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer2.Panel1
      // 
      this.splitContainer2.Panel1.Controls.Add(this.tvParsers);
      // 
      // splitContainer2.Panel2
      // 
      this.splitContainer2.Panel2.Controls.Add(this.pgParsers);
      this.splitContainer2.Size = new System.Drawing.Size(273, 540);
      this.splitContainer2.SplitterDistance = 269;
      this.splitContainer2.TabIndex = 1;
      // 
      // tvParsers
      // 
      this.tvParsers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.tvParsers.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvParsers.HideSelection = false;
      this.tvParsers.Location = new System.Drawing.Point(0, 0);
      this.tvParsers.Name = "tvParsers";
      this.tvParsers.Size = new System.Drawing.Size(273, 269);
      this.tvParsers.TabIndex = 0;
      this.tvParsers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvParsers_AfterSelect);
      // 
      // pgParsers
      // 
      this.pgParsers.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pgParsers.Location = new System.Drawing.Point(0, 0);
      this.pgParsers.Name = "pgParsers";
      this.pgParsers.PropertySort = System.Windows.Forms.PropertySort.NoSort;
      this.pgParsers.Size = new System.Drawing.Size(273, 267);
      this.pgParsers.TabIndex = 0;
      this.pgParsers.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgParsers_PropertyValueChanged);
      // 
      // pnlParser
      // 
      this.pnlParser.AutoScroll = true;
      this.pnlParser.Controls.Add(this.pnlMain);
      this.pnlParser.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlParser.Location = new System.Drawing.Point(0, 36);
      this.pnlParser.Name = "pnlParser";
      this.pnlParser.Size = new System.Drawing.Size(546, 504);
      this.pnlParser.TabIndex = 2;
      // 
      // pnlMain
      // 
      this.pnlMain.Location = new System.Drawing.Point(0, 0);
      this.pnlMain.Name = "pnlMain";
      this.pnlMain.Size = new System.Drawing.Size(49, 40);
      this.pnlMain.TabIndex = 0;
      this.pnlMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMain_Paint);
      // 
      // tsProcessor
      // 
      this.tsProcessor.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tsProcessor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbRemove,
            this.toolStripSeparator1,
            this.tsbCodeReset});
      this.tsProcessor.Location = new System.Drawing.Point(0, 0);
      this.tsProcessor.Name = "tsProcessor";
      this.tsProcessor.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.tsProcessor.Size = new System.Drawing.Size(546, 36);
      this.tsProcessor.TabIndex = 1;
      this.tsProcessor.Text = "toolStrip1";
      this.tsProcessor.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsProcessor_ItemClicked);
      // 
      // tsbAdd
      // 
      this.tsbAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
      this.tsbAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbAdd.Image")));
      this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbAdd.Name = "tsbAdd";
      this.tsbAdd.Size = new System.Drawing.Size(33, 33);
      this.tsbAdd.Text = "Add";
      this.tsbAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      // 
      // tsbRemove
      // 
      this.tsbRemove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
      this.tsbRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsbRemove.Image")));
      this.tsbRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbRemove.Name = "tsbRemove";
      this.tsbRemove.Size = new System.Drawing.Size(58, 33);
      this.tsbRemove.Text = "Remove";
      this.tsbRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
      // 
      // tsbCodeReset
      // 
      this.tsbCodeReset.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
      this.tsbCodeReset.Image = ((System.Drawing.Image)(resources.GetObject("tsbCodeReset.Image")));
      this.tsbCodeReset.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbCodeReset.Name = "tsbCodeReset";
      this.tsbCodeReset.Size = new System.Drawing.Size(44, 33);
      this.tsbCodeReset.Text = "Reset";
      this.tsbCodeReset.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.tsbCodeReset.ToolTipText = "Reset code";
      this.tsbCodeReset.Click += new System.EventHandler(this.tsbCodeReset_Click);
      // 
      // timer1
      // 
      this.timer1.Interval = 500;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // ConfigureParsersControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Name = "ConfigureParsersControl";
      this.Size = new System.Drawing.Size(823, 540);
      this.Leave += new System.EventHandler(this.ConfigureParsersControl_Leave);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.Panel2.PerformLayout();
      this.splitContainer1.ResumeLayout(false);
      this.splitContainer2.Panel1.ResumeLayout(false);
      this.splitContainer2.Panel2.ResumeLayout(false);
      this.splitContainer2.ResumeLayout(false);
      this.pnlParser.ResumeLayout(false);
      this.tsProcessor.ResumeLayout(false);
      this.tsProcessor.PerformLayout();
      this.ResumeLayout(false);

    }


    /// <summary>
    /// Layout constants in pixels for DrawProcessor. For example, a first-level child at index 1 is
    /// placed at Top = 60 * (1 + 1) + 5 = 125.
    /// </summary>
    public const int Y_MARGIN = 5;
    public const int X_MARGIN = 5;
    public const int Y_STEP = 60;
    public const int X_GAP = 20;

    /// <summary>
    /// Wraps tvParsers. Its ImageList supplies the icon for each parser's object type.
    /// </summary>
    public myTree tree = null;
    /// <summary>
    /// The parser currently selected in the tree, or null. Remove and Init clear it.
    /// </summary>
    public Parser currentParser = null;
    public ConfigureParsersControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The "Add" and "Remove" texts must match the case labels in ButtonClicked, which switches on
    /// button text.
    /// </summary>
    public void DrawMainButtons()
    {
        this.ClearButtons();
        this.AddButton("Add", Common.myConstants.folderImages + "add32.png");
        this.AddButton("Remove", Common.myConstants.folderImages + "remove32.png");
        AddSeparator();
        this.AddButton("Save and LogOff", Common.myConstants.folderImages + "exitAndSave32.png");
    }

    /// <summary>
    /// Resets created on each root processor and its direct children so their panels are built
    /// again on the next paint. Deeper descendants are recreated only if DrawProcessor finds their
    /// panel disposed.
    /// </summary>
    public override void Init()
    {
        Processor.pg = pgParsers;
        tree = new myTree(tvParsers, "");
        tree.ImageList = ObjectCollections.Object.imageList;

        DrawMainButtons();
        foreach (Parser p in Parser.list)
        {
            if (p.rootProcessor != null)
            {
                ((Processor)p.rootProcessor).created = false;     // to recreate all the processors
                foreach (Processor proc in ((Processor)p.rootProcessor).children)
                {
                    proc.created = false;
                }
            }
        }

        // An empty id selects no node, and the grid and code processor are cleared so the panel
        // paints empty.
        RedrawTree("");

        pgParsers.SelectedObject = null;

        Processor.codeProcessor = null;
        pnlMain.Invalidate();
    }
    /// <summary>
    /// Needs a current processor to attach to. The chosen type name is mapped to a new processor
    /// instance, which is appended under the current one, made current and shown. The parser is
    /// then reprocessed so the new step gets output.
    /// </summary>
    public void AddProcessor()
    {
        if (Processor.currentProcessor == null)
        {
            MessageBox.Show("Please select a processor to add to!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else
        {
            SelectFromList sfl = new SelectFromList();
            ArrayList list = new ArrayList();
            list.Add("Delimited");
            list.Add("SetItem");
            list.Add("Combine");
            list.Add("Position");
            list.Add("Replace");
            list.Add("Test");
            list.Add("TestResult");
            list.Add("AddText");
            list.Add("SelectObjectType");

            sfl.SetData(list);
            sfl.SetTitle("Select a Processor type");
            // Cancelling the dialog, or a name with no matching case, leaves p null and changes
            // nothing.
            if (sfl.ShowDialog() == DialogResult.OK)
            {
                Processor p = null;
                switch (sfl.GetVal())
                {
                    case "Delimited":
                        p = new ProcessorDelimited();
                        break;
                    case "SetItem":
                        p = new ProcessorSetItem();
                        break;
                    case "Combine":
                        p = new ProcessorCombine();
                        break;
                    case "Position":
                        p = new ProcessorPosition();
                        break;
                    case "Replace":
                        p = new ProcessorReplace();
                        break;
                    case "Test":
                        p = new ProcessorTest();
                        break;
                    case "TestResult":
                        p = new ProcessorTestResult();
                        break;
                    case "AddText":
                        p = new ProcessorAddText();
                        break;
                    case "SelectObjectType":
                        p = new ProcessorSelectObject();
                        break;
                }
                if (p != null)
                {
                    Processor.currentProcessor.AddProcessor(p);

                    pnlMain.Controls.Add(p.panel);
                    Processor.SetCurrent(p);
                    pnlMain.Invalidate();

                    if (currentParser != null) currentParser.Process(true);
                }
            }
        }
    }
    /// <summary>
    /// Splices the current processor out of the chain. Its first child takes its place at the same
    /// index in the parent's children, and the first child or else the parent becomes current. For
    /// example, with parent children [A, B] and A holding [C, D], removing A gives [C, B], and D
    /// leaves the chain with A.
    /// </summary>
    public void RemoveProcessor()
    {
        // The code processor is the root of the chain and is never removed. A current processor
        // without a parent is a root and is left in place.
        if (Processor.currentProcessor != Processor.codeProcessor && Processor.currentProcessor != null && Processor.currentProcessor.parentProcessor != null)
        {
            Processor myProc = Processor.currentProcessor;
            Processor pProc = myProc.parentProcessor;
            Processor childProc = null;
            if (myProc.children.Count > 0) childProc = (Processor)Processor.currentProcessor.children[0];
            // The index is read before Remove so the promoted child goes into the same slot.
            int index = pProc.children.IndexOf(myProc);
            pProc.children.Remove(myProc);

            if (childProc != null)
            {
                childProc.parentProcessor = pProc;
                pProc.children.Insert(index, childProc);
            }

            // Clearing the children detaches the removed processor from the child that has just
            // been moved to the parent.
            myProc.children.Clear();
            pnlMain.Controls.Remove(myProc.panel);
            if (childProc != null)
                Processor.SetCurrent(childProc);
            else
                Processor.SetCurrent(pProc);

            pnlMain.Invalidate();
        }
    }
    /// <summary>
    /// Handles the parser-level Add and Remove buttons. Add builds a new Parser with a fresh
    /// ProcessorCode root, copies another parser's content if one was chosen, assigns an id and
    /// name, and selects and processes it.
    /// </summary>
    public override void ButtonClicked(ToolStripButton button)
    {
        switch (button.Text)
        {
            case "Add":
                AddParser AP = new AddParser();
                if (AP.ShowDialog() == DialogResult.OK)
                {
                    Parser p = new Parser();
                    if (p != null)
                    {
                        Parser.list.Add(p);
                        p.rootProcessor = new ProcessorCode();

                        if (AP.parserBasedOn != "")
                        {
                            Parser copy = (Parser)Parser.list.FromName(AP.parserBasedOn);
                            if (copy != null)
                            {
                                // Copies the chosen parser by serialising it into a scratch
                                // document under a "parsers" element and reading its first child
                                // back into the new parser.
                                XmlDocument doc = new XmlDocument();
                                doc.PreserveWhitespace = true;
                                XmlNode root = doc.CreateNode(XmlNodeType.Element, "parsers", "");
                                doc.AppendChild(root);
                                copy.ToXML(ref doc, ref root);
                                p.FromXML(root.ChildNodes[0]);
                            }
                        }

                        // The id and name are set after FromXML, so any values read from the copy
                        // are replaced.
                        p.id = Parser.list.GetNextID();
                        p.Name = AP.parserName;

                        tvParsers.SelectedNode = tree.GetNode(p.id.ToString());

                        // Rebuilds the tree with the new id so its node can be selected. The lines
                        // after it then set the current parser and code processor directly.
                        RedrawTree(p.id.ToString());
                        
                        currentParser = p;
                        Processor.codeProcessor = currentParser.rootProcessor;
                        Processor.SetCurrent(Processor.codeProcessor);
                        pnlMain.Controls.Clear();
                        pnlMain.Invalidate();

                        currentParser.Process(true);
                    }

                }
                break;
            case "Remove":
                TreeNode tn = tvParsers.SelectedNode;
                if (tn != null)
                {
                    // Looks the parser up by the node's Name as an id, while tvParsers_AfterSelect
                    // looks it up by the node's Text as a name.
                    Parser p = (Parser)Parser.list.FromID(tn.Name);
                    if (p != null)
                    {
                        string text = "Remove Parser:" + p.Name + "?";
                        if (MessageBox.Show(text, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Parser.list.Remove(p);
                            RedrawTree("");

                            currentParser = null;
                            Processor.codeProcessor = null;
                            pnlMain.Controls.Clear();
                            pnlMain.Invalidate();
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Rebuilds every node from Parser.list and leaves out parsers named "None" or "Use Rules". The
    /// node for currentTreeID is selected only if currentTreeNode is still set after the loop.
    /// </summary>
    public void RedrawTree(string currentTreeID)
    {
        TreeNode currentTreeNode = null;
        tvParsers.Nodes.Clear();

        foreach (Parser p in Parser.list)
        {
  
            if (p.Name != "None" && p.Name!="Use Rules")
            {
                currentTreeNode =tree.AddNode("",p.id.ToString(), p.Name, "", "");
                string t = p.GetParserObjectType();
                // An empty object type leaves the node's default image.
                if (t != "")
                {
                    currentTreeNode.ImageIndex = tree.ImageList.GetIndex(t);
                }

                if (currentTreeID != p.id.ToString()) currentTreeNode = null;
            }
        }
        tvParsers.Sort();
        if (currentTreeNode != null) tvParsers.SelectedNode = currentTreeNode;
    }
    /// <summary>
    /// A null item is ignored, so the grid keeps showing whatever it showed before.
    /// </summary>
    public void SetCurrentItem(Item itm)
    {
        if (itm!= null)
        {
            this.pgParsers.SelectedObject = itm;
        }
    }
    /// <summary>
    /// Draws an elbow from start straight along start's X to end's Y, then across to end, with a
    /// filled arrowhead whose base is 9 px left of the tip. For example, start (25,45) and end
    /// (50,90) bend at (25,90).
    /// </summary>
    public void DrawArrow(Graphics g, Point start, Point end)
    {
        Pen p = new Pen(Color.Black,2);

        Point mid = new Point(start.X , end.Y);
        g.DrawLine(p, start, mid);
        g.DrawLine(p, mid, end);

        Point[] points = new Point[4];
        points[0] = new Point(end.X-9, end.Y-6);
        points[1] = new Point(end.X-9,end.Y+5);
        points[2] = end;
        points[3] = new Point(end.X, end.Y - 1);

        g.FillPolygon(Brushes.Black, points);
    }
    /// <summary>
    /// Creates the panel if needed and places it. The root goes at (5,5). A first-level child is
    /// stacked below at Left 50, with its arrow running down from X 25 under the parent. A deeper
    /// child sits at its parent's Top, X_GAP to its right; with a parent Right of 150 it starts at
    /// 170.
    /// </summary>
    void DrawProcessor(Graphics g, Processor p)
    {
        // A disposed panel means the processor must be built again, so created is reset before
        // Create is called.
        if (p.panel != null && (p.panel.Disposing || p.panel.IsDisposed)) p.created = false; // catches if the processor has been removed
     
        if (p.Create())     // only adds the panel if has been destroyed
        {
                pnlMain.Controls.Add(p.panel);
        }
        else
        {
            if (!pnlMain.Controls.Contains(p.panel)) pnlMain.Controls.Add(p.panel);

        }
        if (p.parentProcessor == null)
        {
            p.panel.Left = X_MARGIN;
            p.panel.Top = Y_MARGIN;
        }
        else
        {
            Point start = Point.Empty;
            if (p.parentProcessor.parentProcessor == null)
            {
                p.panel.Top = Y_STEP * (p.parentProcessor.GetIndex(p)+1) + Y_MARGIN;
                p.panel.Left = 50;
                start.X = 25;
                start.Y = p.parentProcessor.panel.Bottom;
            }
            else
            {
                p.panel.Top = p.parentProcessor.panel.Top;
                p.panel.Left = p.parentProcessor.panel.Right + X_GAP;
                start.X = p.parentProcessor.panel.Right;
                start.Y = p.parentProcessor.panel.Top+p.parentProcessor.panel.Height/2;
            }

            Point end = new Point(p.panel.Left, p.panel.Top + p.panel.Height/2);
            DrawArrow(g, start, end);
        }

        // pnlMain only grows, so that pnlParser's auto-scroll reaches the farthest panel.
        if (pnlMain.Width < p.panel.Right) pnlMain.Width = p.panel.Right;
        if (pnlMain.Height < p.panel.Bottom) pnlMain.Height = p.panel.Bottom;
    }
    /// <summary>
    /// Depth-first order, so a parent is always placed before its children, whose positions are
    /// read from the parent's panel.
    /// </summary>
    void drawProcessors(Graphics g, Processor p)
    {
        DrawProcessor(g, p);
        foreach (Processor child in p.children) drawProcessors(g, child);
    }
    /// <summary>
    /// Layout happens during painting: panels are added and moved here, not when the chain changes.
    /// </summary>
    private void pnlMain_Paint(object sender, PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        pnlMain.BackColor = Color.White;

        if (Processor.codeProcessor != null) drawProcessors(g, Processor.codeProcessor);
    }
    private void pgParsers_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
        // Only an edit to "Value" while the code processor is current updates the parser's
        // originalCode, which is the text Reset restores. Other edits only trigger
        // Processor.Process.
        if (e.ChangedItem.Label == "Value")     // code has been changed
        {
            if (Processor.currentProcessor.GetType() == typeof(ProcessorCode)) // code changed
            {
                if (Processor.codeProcessor != null) Processor.codeProcessor.ShowValue();   // just in case

                if (currentParser != null) currentParser.originalCode = e.ChangedItem.Value.ToString();
            }
        }
        Processor.Process();
    }
    private void tsProcessor_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        // tsbCodeReset also raises this event with the text "Reset"; no case matches it here
        // because its Click handler does the reset.
        switch (e.ClickedItem.Text)
        {
            case "Add":
                AddProcessor();
                break;
            case "Remove":
                string text = "Remove selected processor?";
                if (MessageBox.Show(text, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    RemoveProcessor();
                }
                break;

        }
    }

    /// <summary>
    /// Drops the previous parser's panels, loads the parser named by the node text, and puts its
    /// originalCode into the code processor. Processing is deferred to the timer tick.
    /// </summary>
    private void tvParsers_AfterSelect(object sender, TreeViewEventArgs e)
    {
        pnlMain.Controls.Clear();
        if (currentParser != null)
        {
            Processor.codeProcessor = null;
            Processor.SetCurrent(null);
            pnlMain.Controls.Clear();
        }
        currentParser = (Parser)Parser.list.FromName(e.Node.Text);
        if (currentParser != null)
        {
            Processor.codeProcessor = currentParser.rootProcessor;
            if (Processor.codeProcessor != null)
            {
                Processor.codeProcessor.Value = currentParser.originalCode;
            }

            Processor.SetCurrent(Processor.codeProcessor);
        }
        pnlMain.Invalidate();

        timer1.Start();

    }

    /// <summary>
    /// Restores the code processor's value to the parser's originalCode, then reprocesses through
    /// the timer.
    /// </summary>
    private void tsbCodeReset_Click(object sender, EventArgs e)
    {
        if (Processor.codeProcessor != null && currentParser !=null)
            Processor.codeProcessor.Value = currentParser.originalCode;
        timer1.Start();
    }

    /// <summary>
    /// Saving on Leave and on CloseControl means that moving away from the screen keeps changes.
    /// </summary>
    private void ConfigureParsersControl_Leave(object sender, EventArgs e)
    {
        Parser.SaveAll();
    }

    public override void CloseControl()
    {
        Parser.SaveAll();
    }
    /// <summary>
    /// Writes the text straight into the code processor's text box; nothing happens when no parser
    /// is loaded.
    /// </summary>
    public override void NewCode(string code)
    {
        if (Processor.codeProcessor != null) ((Processor)Processor.codeProcessor).txtValue.Text = code;
    }

    /// <summary>
    /// Acts as a one-shot delay: the timer is stopped first so processing runs once per Start.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e)
    {
        
        timer1.Stop();
        if (Processor.codeProcessor != null) Processor.codeProcessor.ShowValue();   // just in case

        if (currentParser != null) currentParser.Process(true);

    }

  }
}
