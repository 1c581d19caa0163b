/*
 * Dialog for editing the auto settings of a list of fields, grouped into auto groups. The
 * constructor puts each field's non-null ai into agc and prepares each group's order. It then
 * builds a tree with group nodes at the root, AutoInc items under the groups, and AutoLink nodes
 * whose children are their AutoInc members. Every node's Tag holds its object, and the type checks
 * in the handlers depend on it. The toolbar buttons and drag and drop change the tree and the
 * matching group or link lists (abc.list, aic.list) together. The property grid edits whatever Tag
 * is selected, and OK saves the current template and closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObjectEditors
{
  /// <summary>
  /// Edit Autos Form
  /// </summary>
  public class EditAutos : System.Windows.Forms.Form
  {
    private System.Windows.Forms.ImageList imageList1;

    /// <summary>
    /// Changed flag for summary
    /// </summary>

    public bool changed = false;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolStrip tsMain;
    private System.Windows.Forms.ToolStripButton tsbAdd;
    private System.Windows.Forms.ToolStripButton tsbRemove;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton tsbUp;
    private System.Windows.Forms.ToolStripButton tsbDown;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton tsbOK;
    private System.Windows.Forms.PropertyGrid pgAutos;
    private System.Windows.Forms.TreeView tvAutos;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="autos">List of fields</param>

    public EditAutos(ArrayList autos)
    {
      InitializeComponent();
      // Mono draws a Transparent strip black, under the black button texts.
      if (Type.GetType("Mono.Runtime") != null) tsMain.BackColor = SystemColors.Control;

      // agc is cleared before the fields are read; a field whose ai is null is left out.
      agc.list.Clear();
      foreach (ObjectCollections.field f in autos)
      {
        if (f.ai != null)
          agc.Add(f.ai);
      }

      foreach (ObjectCollections.AutoGroup ag in agc.list)
      {
        // Each group's orders are set up before GetGroupItems is used below to list its items.
        ag.InitOrders();
      }

      tvAutos.Nodes.Clear();
      // The Normal group node is always created first, even when no field belongs to it. Its Tag
      // is a new AutoGroup until the Normal group from agc, if there is one, replaces it below.
      TreeNode tngroup = new TreeNode("Normal");
      tngroup.Name = "Normal";
      tngroup.Tag = new ObjectCollections.AutoGroup("Normal");
      tvAutos.Nodes.Add(tngroup);
      foreach (ObjectCollections.AutoGroup ag in agc.list)
      {
        // Groups other than Normal each get a new root node, added in agc.list order after the
        // Normal node.
        if (ag.name != "Normal")
        {
          tngroup = new TreeNode(ag.name);
          tngroup.Name = ag.name;
          tngroup.Tag = ag;
          tvAutos.Nodes.Add(tngroup);
        }
        else
        {
          // The search covers the whole tree. When exactly one node is named Normal, it becomes
          // tngroup and takes the real group as its Tag.
          TreeNode[] ff = tvAutos.Nodes.Find("Normal", true);
          if (ff.Length == 1)
          {
            tngroup = ff[0];
            tngroup.Tag = ag;
          }
        }

        // An AutoInc becomes a direct child of its group node. An AutoLink becomes a node whose
        // children are the AutoInc items in its aic list.
        ObjectCollections.AutoBaseCollection abc = ag.GetGroupItems();
        foreach (ObjectCollections.AutoBase ab in abc.list)
        {
          if (ab.GetType() == typeof(ObjectCollections.AutoInc))
          {
            TreeNode fi = new TreeNode(ab.name);
            fi.Name = ab.name;
            fi.Tag = ab;
            tngroup.Nodes.Add(fi);

          }
          else if (ab.GetType() == typeof(ObjectCollections.AutoLink))
          {
            ObjectCollections.AutoLink al = (ObjectCollections.AutoLink)ab;
            TreeNode tnLink = null;
            // An existing link node with the same name under this group is reused, so AutoLink
            // entries that share a name put all their items under one node.
            TreeNode[] ff = tngroup.Nodes.Find(al.name, true);
            if (ff.Length == 1)
              tnLink = ff[0];
            else
            {
              tnLink = new TreeNode(al.name);
              tnLink.Name = al.name;
              tnLink.Tag = al;
              tngroup.Nodes.Add(tnLink);
            }
            foreach (ObjectCollections.AutoInc aic in al.aic.list)
            {
              TreeNode fi = new TreeNode(aic.name);
              fi.Name = aic.name;
              fi.Tag = aic;
              tnLink.Nodes.Add(fi);
            }

          }
        }
      }

      tvAutos.ExpandAll();

    }
    /// <summary>
    /// Auto groups of the fields
    /// </summary>
    private ObjectCollections.AutoGroupCollection agc = new ObjectCollections.AutoGroupCollection();
    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing"></param>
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

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditAutos));
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.tsMain = new System.Windows.Forms.ToolStrip();
      this.tsbAdd = new System.Windows.Forms.ToolStripButton();
      this.tsbRemove = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbUp = new System.Windows.Forms.ToolStripButton();
      this.tsbDown = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbOK = new System.Windows.Forms.ToolStripButton();
      this.pgAutos = new System.Windows.Forms.PropertyGrid();
      this.tvAutos = new System.Windows.Forms.TreeView();
      this.tsMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "");
      this.imageList1.Images.SetKeyName(1, "");
      this.imageList1.Images.SetKeyName(2, "");
      // 
      // tsMain
      // 
      this.tsMain.BackColor = System.Drawing.Color.Transparent;
      this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbRemove,
            this.toolStripSeparator1,
            this.tsbUp,
            this.tsbDown,
            this.toolStripSeparator2,
            this.tsbOK});
      this.tsMain.Location = new System.Drawing.Point(0, 0);
      this.tsMain.Name = "tsMain";
      this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
      this.tsMain.Size = new System.Drawing.Size(409, 36);
      this.tsMain.TabIndex = 8;
      this.tsMain.Text = "toolStrip1";
      // 
      // tsbAdd
      // 
      this.tsbAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbAdd.Image")));
      this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbAdd.Name = "tsbAdd";
      this.tsbAdd.Size = new System.Drawing.Size(30, 33);
      this.tsbAdd.Text = "Add";
      this.tsbAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.tsbAdd.ToolTipText = "Add a Group";
      this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
      // 
      // tsbRemove
      // 
      this.tsbRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsbRemove.Image")));
      this.tsbRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbRemove.Name = "tsbRemove";
      this.tsbRemove.Size = new System.Drawing.Size(50, 33);
      this.tsbRemove.Text = "Remove";
      this.tsbRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.tsbRemove.ToolTipText = "Remove selected Filter Group";
      this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
      // 
      // tsbUp
      // 
      this.tsbUp.Image = ((System.Drawing.Image)(resources.GetObject("tsbUp.Image")));
      this.tsbUp.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbUp.Name = "tsbUp";
      this.tsbUp.Size = new System.Drawing.Size(24, 33);
      this.tsbUp.Text = "Up";
      this.tsbUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.tsbUp.ToolTipText = "Move selected auto up";
      this.tsbUp.Click += new System.EventHandler(this.tsbUp_Click);
      // 
      // tsbDown
      // 
      this.tsbDown.Image = ((System.Drawing.Image)(resources.GetObject("tsbDown.Image")));
      this.tsbDown.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbDown.Name = "tsbDown";
      this.tsbDown.Size = new System.Drawing.Size(38, 33);
      this.tsbDown.Text = "Down";
      this.tsbDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.tsbDown.ToolTipText = "Move selected auto down";
      this.tsbDown.Click += new System.EventHandler(this.tsbDown_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 36);
      // 
      // tsbOK
      // 
      this.tsbOK.Image = ((System.Drawing.Image)(resources.GetObject("tsbOK.Image")));
      this.tsbOK.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbOK.Name = "tsbOK";
      this.tsbOK.Size = new System.Drawing.Size(25, 33);
      this.tsbOK.Text = "OK";
      this.tsbOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.tsbOK.ToolTipText = "Exit Edit Filter";
      this.tsbOK.Click += new System.EventHandler(this.tsbOK_Click);
      // 
      // pgAutos
      // 
      this.pgAutos.Location = new System.Drawing.Point(190, 39);
      this.pgAutos.Name = "pgAutos";
      this.pgAutos.Size = new System.Drawing.Size(217, 236);
      this.pgAutos.TabIndex = 9;
      // 
      // tvAutos
      // 
      this.tvAutos.AllowDrop = true;
      this.tvAutos.HideSelection = false;
      this.tvAutos.Location = new System.Drawing.Point(2, 39);
      this.tvAutos.Name = "tvAutos";
      this.tvAutos.Size = new System.Drawing.Size(185, 236);
      this.tvAutos.TabIndex = 10;
      this.tvAutos.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvAutos_DragDrop);
      this.tvAutos.DragOver += new System.Windows.Forms.DragEventHandler(this.tvAutos_DragOver);
      this.tvAutos.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvAutos_AfterSelect);
      this.tvAutos.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvAutos_ItemDrag);
      // 
      // EditAutos
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(409, 278);
      this.ControlBox = false;
      this.Controls.Add(this.tvAutos);
      this.Controls.Add(this.pgAutos);
      this.Controls.Add(this.tsMain);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Name = "EditAutos";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Edit Autos";
      this.Load += new System.EventHandler(this.EditAutos_Load);
      this.tsMain.ResumeLayout(false);
      this.tsMain.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private void EditAutos_Load(object sender, System.EventArgs e)
    {
      
    }

    private void tsbAdd_Click(object sender, System.EventArgs e)
    {
      // This branch is taken only when an AutoInc node directly under a group is selected; that
      // item is turned into a link. Any other selection, or none, adds a new group instead.
      if (tvAutos.SelectedNode != null && tvAutos.SelectedNode.Tag.GetType() == typeof(ObjectCollections.AutoInc) &&
        tvAutos.SelectedNode.Parent != null && tvAutos.SelectedNode.Parent.Tag.GetType() == typeof(ObjectCollections.AutoGroup))
      {
        ObjectCollections.AutoGroup ag = (ObjectCollections.AutoGroup)tvAutos.SelectedNode.Parent.Tag;
        ObjectCollections.AutoInc ai = (ObjectCollections.AutoInc)tvAutos.SelectedNode.Tag;
        getString f = new getString();
        f.Text = "Enter Auto Link name";

        if (f.ShowDialog() == DialogResult.OK)
        {
          // The selected node itself becomes the link node: its text and Tag change to the new
          // AutoLink, and a new child node carries the item.
          TreeNode tnNew = new TreeNode(ai.name);
          tnNew.Tag = ai;
          ObjectCollections.AutoLink al = new ObjectCollections.AutoLink(f.txtString.Text);
          // The link takes the item's Order and the item's link is set to the link name, so the
          // item keeps its place as the link's first member.
          al.Order = ai.Order;
          ai.link = al.name;
          tvAutos.SelectedNode.Text = al.name;
          tvAutos.SelectedNode.Tag = al;
          tvAutos.SelectedNode.Nodes.Add(tnNew);
          al.aic.list.Add(ai);
        
          // In the group's list the link is appended and the item removed, so the link goes to the
          // end of abc.list rather than to the item's index.
          ag.abc.list.Add(al);
          ag.abc.list.Remove(ai);

        }
      }
      else
      {
        getString f = new getString();
        f.Text = "Enter Auto Group name";

        if (f.ShowDialog() == DialogResult.OK)
        {
          // The new group exists only as this root node's Tag; agc is not changed here.
          TreeNode tnNew = new TreeNode(f.txtString.Text);
          tnNew.Tag = new ObjectCollections.AutoGroup(f.txtString.Text);
          tvAutos.Nodes.Add(tnNew);
        }
      }
      tvAutos.ExpandAll();
    }

    private void tsbRemove_Click(object sender, System.EventArgs e)
    {
      TreeNode ti = tvAutos.SelectedNode;

      if (ti != null && ti.Tag != null)
      {
        string ss;
        // Any node with children is refused first. Groups and links can only be removed once they
        // are empty.
        if (ti.Nodes.Count != 0)
        {
          ss = "Selected item not empty!";
          MessageBox.Show(ss, "Warning",
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else if (tvAutos.SelectedNode.Tag.GetType() == typeof(ObjectCollections.AutoInc))
        {
          // AutoInc nodes are never removed here; the message sends the user to the item's Auto
          // property instead.
          ss = "Cannot remove items here!\n\nTo remove an item, edit the items property and set Auto off.";
          MessageBox.Show(ss, "Warning",
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else if (ti.Tag.GetType() == typeof(ObjectCollections.AutoGroup))
        {
          if (ti.Text == "Normal")
          {
            ss = "Cannot remove this Auto group!";
            MessageBox.Show(ss, "Warning",
              MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
          }
          tvAutos.Nodes.Remove(ti);
          // The group is found in agc by the node text; a group added through tsbAdd is not in
          // agc, so Get can return null.
          ObjectCollections.AutoGroup ag = agc.Get(ti.Text);
          if (ag != null)
            agc.list.Remove(ag);
        }
        else if (ti.Tag.GetType() == typeof(ObjectCollections.AutoLink))
        {
          // An empty link node is removed from the tree only; its group's abc.list still holds the
          // AutoLink.
          tvAutos.Nodes.Remove(ti);
        }
      }
    }

    private void tsbUp_Click(object sender, System.EventArgs e)
    {
      if (tvAutos.SelectedNode != null)
      {
        TreeNode tn = tvAutos.SelectedNode;
        TreeNode tnparent = tn.Parent;
        int index = tn.Index;

        // Only items directly under a group, and not already first, can move. Items inside a link
        // do not move.
        if (tnparent != null && tnparent.Tag.GetType() == typeof(ObjectCollections.AutoGroup) &&
            index > 0)
        {
          tnparent.Nodes.Remove(tn);
          tnparent.Nodes.Insert(index - 1, tn);
          tvAutos.SelectedNode = tn;

          // After the move, index - 1 holds the moved node and index holds the one it passed. For
          // example, moving the node at 2 puts it at 1, so ab1 is the moved item and ab2 is the
          // item now at 2. Swap then applies the same exchange to the group.
          ObjectCollections.AutoBase ab1 = (ObjectCollections.AutoBase)tnparent.Nodes[index - 1].Tag;
          ObjectCollections.AutoBase ab2 = (ObjectCollections.AutoBase)tnparent.Nodes[index].Tag;
          ObjectCollections.AutoGroup ti = (ObjectCollections.AutoGroup)tnparent.Tag;
          ti.Swap(ab1, ab2);
        }
      }
    }

    private void tsbDown_Click(object sender, System.EventArgs e)
    {
      if (tvAutos.SelectedNode != null)
      {
        TreeNode tn = tvAutos.SelectedNode;
        TreeNode tnparent = tn.Parent;
        int index = tn.Index;

        // The mirror of tsbUp_Click: the selected node must sit directly under a group and must
        // not be the last child.
        if (tnparent != null && tnparent.Tag.GetType() == typeof(ObjectCollections.AutoGroup) &&
            index < tnparent.Nodes.Count - 1)
        {
          tnparent.Nodes.Remove(tn);
          tnparent.Nodes.Insert(index + 1, tn);
          tvAutos.SelectedNode = tn;

          // After the move, index holds the node that was passed and index + 1 holds the moved
          // node, and the group swaps the two.
          ObjectCollections.AutoBase ab1 = (ObjectCollections.AutoBase)tnparent.Nodes[index].Tag;
          ObjectCollections.AutoBase ab2 = (ObjectCollections.AutoBase)tnparent.Nodes[index + 1].Tag;
          ObjectCollections.AutoGroup ti = (ObjectCollections.AutoGroup)tnparent.Tag;
          ti.Swap(ab1, ab2);
        }
      }
    }

    private void tsbOK_Click(object sender, System.EventArgs e)
    {
      // Only Template.currentTemplate is saved; agc itself is not written.
      ObjectCollections.Template.currentTemplate.Save();
      Close();
    }

    private void tvAutos_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      if (e.Node != null)
      {
        // The grid edits the node's Tag object in place, whether it is a group, a link or an item.
        pgAutos.SelectedObject = e.Node.Tag;
      }
      else
        pgAutos.SelectedObject = null;
    }

    private void tvAutos_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        TreeNode tn = (TreeNode)e.Item;
        // Only AutoInc nodes can be dragged, and only with the left mouse button, always as a
        // move.
        if (tn.Tag != null && tn.Tag.GetType() == typeof(ObjectCollections.AutoInc))
        {
          this.DoDragDrop(e.Item, DragDropEffects.Move);
        }
      }  

    }

    private void tvAutos_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
    {
      Point p = new Point(e.X, e.Y);
      // The drop coordinates are in screen space and must be converted to tree client space before
      // GetNodeAt can find the target.
      p = tvAutos.PointToClient(p);
      TreeNode dropNode = tvAutos.GetNodeAt(p);

      if (dropNode != null)
      {
        TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));

        if (node != null)
        {
          // The target must be a group or a link and must not be the item's current parent, so a
          // drop onto an item or back onto its own parent does nothing.
          if ((dropNode.Tag.GetType() != typeof(ObjectCollections.AutoInc))  &&
              node.Parent != dropNode)
          {
            ObjectCollections.AutoGroup SourceGroup = null;
            ObjectCollections.AutoLink SourceLink = null;
            if (node.Parent.Tag != null)
            {
              if (node.Parent.Tag.GetType() == typeof(ObjectCollections.AutoGroup))
                SourceGroup = (ObjectCollections.AutoGroup)node.Parent.Tag;
              else if (node.Parent.Tag.GetType() == typeof(ObjectCollections.AutoLink))
                SourceLink = (ObjectCollections.AutoLink)node.Parent.Tag;

            }
            ObjectCollections.AutoGroup DestGroup = null;
            ObjectCollections.AutoLink DestLink = null;
            if (dropNode.Tag.GetType() == typeof(ObjectCollections.AutoGroup))
              DestGroup = (ObjectCollections.AutoGroup)dropNode.Tag;
            else if (dropNode.Tag.GetType() == typeof(ObjectCollections.AutoLink))
              DestLink = (ObjectCollections.AutoLink)dropNode.Tag;

            ObjectCollections.AutoInc SourceItem = (ObjectCollections.AutoInc)node.Tag;

           if (SourceItem != null)
            {
              // Removes the node from whichever parent holds it before it is added under the drop
              // target.
              tvAutos.Nodes.Remove(node);
              dropNode.Nodes.Add(node);
              tvAutos.ExpandAll();
                
              // The item is taken out of its source group or link list before it joins the
              // destination, so it is listed in only one place.
              if (SourceGroup != null)
                SourceGroup.abc.list.Remove(node.Tag);
              else if (SourceLink != null)
                SourceLink.aic.list.Remove(node.Tag);
              if (DestGroup != null)
              {
                // When dropped on a group, the item gets that group's name and its next order, and
                // its link is cleared.
                SourceItem.group = DestGroup.name;
                SourceItem.Order = DestGroup.GetNextOrder();
                SourceItem.link = "";
                DestGroup.abc.list.Add(SourceItem);
              }
              else if (DestLink != null)
              {
                // When dropped on a link, the group name comes from the link node's parent. The
                // item takes the link's Order, so all members of a link share one position.
                ObjectCollections.AutoGroup gg = (ObjectCollections.AutoGroup)dropNode.Parent.Tag;
                SourceItem.group = gg.name;
                SourceItem.link = DestLink.name;
                SourceItem.Order = DestLink.Order;
                DestLink.aic.list.Add(SourceItem);
              }
            
            }
          }
        }
      }
    }

    private void tvAutos_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
    {
      Point p = new Point(e.X, e.Y);
      p = tvAutos.PointToClient(p);
      TreeNode dropNode = tvAutos.GetNodeAt(p);

      if (dropNode != null)
      {
        // Item nodes never accept a drop. The move effect is shown only when the target is not the
        // dragged node's own parent, which matches the check in tvAutos_DragDrop.
        if (dropNode.Tag.GetType() == typeof(ObjectCollections.AutoInc))
          e.Effect = DragDropEffects.None;
        else
        {
          TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
          if (node != null && node.Parent != dropNode)
            e.Effect = DragDropEffects.Move;
        }
      }
    }
  }
}
