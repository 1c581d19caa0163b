/*
 * Shows a PDF file in a form filled by a single PDFView control: the constructor builds the
 * controls and then opens the given path, and closing the form shuts the reader and disposes the
 * view.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SkySof;

namespace ObjectCollections
{
	public class PrintPreview : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private SkySof.PDFView pdfView;

		public string pdfFile = "";

		public PrintPreview(string _pdfFile)
		{
			InitializeComponent();
			pdfFile = _pdfFile;
			// Must come after InitializeComponent, since pdfView is only created there.
			pdfView.OpenPDF(pdfFile);
		}

		private void PrintPreview_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			pdfView.CloseReader();
			pdfView.Dispose();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
		#endregion
	}
}
