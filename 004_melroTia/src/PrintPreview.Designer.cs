namespace melroTia
{
    partial class PrintPreview
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPreview));
            this.pdfView = new SkySof.PDFView();
            this.SuspendLayout();
            // 
            // pdfView
            // 
            this.pdfView.BackColor = System.Drawing.Color.AliceBlue;
            this.pdfView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pdfView.BackgroundImage")));
            this.pdfView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pdfView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfView.Location = new System.Drawing.Point(0, 0);
            this.pdfView.Name = "pdfView";
            this.pdfView.Path = null;
            this.pdfView.ReaderVersion = ((short)(1));
            this.pdfView.Size = new System.Drawing.Size(662, 487);
            this.pdfView.TabIndex = 1;
            // 
            // PrintPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(662, 487);
            this.Controls.Add(this.pdfView);
            this.Name = "PrintPreview";
            this.ShowIcon = false;
            this.Text = "Print Preview";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PrintPreview_FormClosing);
            this.ResumeLayout(false);
        }

        private SkySof.PDFView pdfView;
    }
}
