/*
 * Lists the reports held in the shared Report.reports collection in a tree view and shows the
 * selected report in a property grid for editing. Init must run before the tree is used: it
 * creates the myTree helper over tvReports, sets the toolbar buttons, fills the tree and clears
 * the grid. Choosing a tree node looks the report up by the node's Name and hands it to the grid.
 * The Add button asks for a name, appends a new report with the next id and rebuilds the tree.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using newDB;
using Common;
using ObjectCollections;

namespace ObjectEditors
{
  /// <summary>
  /// UserControl
  /// </summary>
  public class ConfigureReportsControl : BaseFunctionScreen
  {
    /// <summary>
    /// SplitContainer
    /// </summary>
    private System.Windows.Forms.SplitContainer splitContainer1;

    /// <summary>
    /// PropertyGrid
    /// </summary>
    private System.Windows.Forms.PropertyGrid pgReports;

    /// <summary>
    /// TreeView
    /// </summary>
    private System.Windows.Forms.TreeView tvReports;

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.pgReports = new System.Windows.Forms.PropertyGrid();
      this.tvReports = new System.Windows.Forms.TreeView();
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
      this.splitContainer1.Panel1.Controls.Add(this.pgReports);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.tvReports);
      this.splitContainer1.Size = new System.Drawing.Size(402, 334);
      this.splitContainer1.SplitterDistance = 134;
      this.splitContainer1.TabIndex = 0;
      // 
      // pgReports
      // 
      this.pgReports.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pgReports.Location = new System.Drawing.Point(0, 0);
      this.pgReports.Name = "pgReports";
      this.pgReports.Size = new System.Drawing.Size(134, 334);
      this.pgReports.TabIndex = 0;
      // 
      // tvReports
      // 
      this.tvReports.BackColor = System.Drawing.Color.White;
      this.tvReports.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tvReports.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvReports.HideSelection = false;
      this.tvReports.Location = new System.Drawing.Point(0, 0);
      this.tvReports.Name = "tvReports";
      this.tvReports.Size = new System.Drawing.Size(264, 334);
      this.tvReports.TabIndex = 0;
      this.tvReports.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvReports_AfterSelect);
      // 
      // ConfigureReportsControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Name = "ConfigureReportsControl";
      this.Size = new System.Drawing.Size(402, 334);
      this.Leave += new System.EventHandler(this.ConfigureReportsControl_Leave);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    // Required designer variable.
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// ConfigureReportsControl Constructor
    /// </summary>
    public ConfigureReportsControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }


    /// <summary>
    /// myTree logic class
    /// </summary>
    public myTree tree = null;

    /// <summary>
    /// The current Report
    /// </summary>
    public Report currentReport = null;

    /// <summary>
    /// Init
    /// </summary>
    public override void Init()
    {
      // Must be created before RedrawTree, which calls tree.AddNode; tree is null until Init runs.
      tree = new myTree(tvReports, "");
      DrawMainButtons();

      RedrawTree();

      // Nothing is selected after a rebuild, so the grid is emptied as well.
      pgReports.SelectedObject = null;
    }

    /// <summary>
    /// DrawMainButtons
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
    /// RedrawTree
    /// </summary>
    public void RedrawTree()
    {
      tvReports.Nodes.Clear();
      foreach (Report r in Report.reports)
      {
        // The id string given here must become the node key, because tvReports_AfterSelect passes
        // e.Node.Name to Report.reports.FromID to find the report again.
        tree.AddNode("", r.id.ToString(), r.Name, "", "");
      }
      // Sorts the nodes by their text, so they appear by report name rather than in collection
      // order.
      tvReports.Sort();
    }

    /// <summary>
    /// ButtonClicked
    /// </summary>
    /// <param name="button"></param>
    public override void ButtonClicked(ToolStripButton button)
    {
      getString f;
      Report x;

      string s = button.Text;
      switch (s)
      {
        case "Add":
          f = new getString();
          f.txtString.Text = "";
          f.Text = "Enter new Report name";
          if (f.ShowDialog() == DialogResult.OK)
          {
            x = new Report();

            // The report is added to Report.reports before GetNextID is called. Its id and the
            // name typed in the dialog are set afterwards, and an empty name is accepted.
            Report.reports.Add(x);
            x.id = Report.reports.GetNextID();
            x.Name = f.txtString.Text;
            RedrawTree();
          }
          break;

        case "Remove":

          break;
      }
    }

    private void tvReports_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      if (e.Node == null)
        return;

      // The node's Name holds the report id as a string. The result of FromID is cast to Report
      // and also kept in currentReport.
      currentReport = (Report)Report.reports.FromID(e.Node.Name);
      pgReports.SelectedObject = currentReport;
    }
    private void ConfigureReportsControl_Leave(object sender, System.EventArgs e)
    {
    }

  }
}
