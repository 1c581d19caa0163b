namespace melroTia
{
    partial class ControlArchiveAddObject
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlArchiveAddObject));
            this.tvObjects = new System.Windows.Forms.TreeView();
            this.tsWorkArea = new System.Windows.Forms.ToolStrip();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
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
            this.tvObjects.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvObjects_ItemDrag);
            // 
            // tsWorkArea
            // 
            this.tsWorkArea.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsWorkArea.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton2,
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
            // toolStripButton2
            // 
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(50, 33);
            this.toolStripButton2.Text = "Remove";
            this.toolStripButton2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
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
            // ControlArchiveAddObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tsWorkArea);
            this.Controls.Add(this.tvObjects);
            this.Name = "ControlArchiveAddObject";
            this.Size = new System.Drawing.Size(321, 255);
            this.Load += new System.EventHandler(this.ControlArchiveAddObject_Load);
            this.Resize += new System.EventHandler(this.ControlArchiveAddObject_Resize);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ControlArchiveAddObject_DragEnter);
            this.tsWorkArea.ResumeLayout(false);
            this.tsWorkArea.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TreeView tvObjects;
        private System.Windows.Forms.ToolStrip tsWorkArea;
        public System.Windows.Forms.ToolStripButton tsbFinish;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        public System.Windows.Forms.ToolStripButton tsbCancel;
    }
}
