/*
 * A window that renders Template.currentTemplate into a bitmap when it loads and sizes itself to
 * fit the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObjectCollections;

namespace ObjectEditors
{
	/// <summary>
	/// Shows the current template drawn with the current item values, as it would be printed, at
	/// its page size in pixels.
	/// </summary>
	public class Preview : Form
	{
		private PictureBox pbPreview;

		private System.ComponentModel.IContainer components = null;

		public Preview()
		{
			InitializeComponent();
		}

		private void Preview_Load(object sender, EventArgs e)
		{
			Template t = Template.currentTemplate;
			// With no current template the window stays empty at its designer size of 320 by 200.
			if (t == null) return;

			this.Text = "Preview - " + t.Name;
			myBitmap mybmp = new myBitmap(t.width_px, t.height_px);
			mybmp.Draw(t, Color.White, false);
			pbPreview.Image = mybmp.b;
			// The client area is at least 150 by 50 plus a 20-pixel border. For example, a 100 by
			// 30 page gives 170 by 70, with the image centred on gray.
			this.ClientSize = new System.Drawing.Size(Math.Max(t.width_px, 150) + 20, Math.Max(t.height_px, 50) + 20);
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
			this.pbPreview = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// pbPreview
			// 
			this.pbPreview.BackColor = System.Drawing.Color.Gray;
			this.pbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbPreview.Location = new System.Drawing.Point(0, 0);
			this.pbPreview.Name = "pbPreview";
			this.pbPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbPreview.TabIndex = 0;
			this.pbPreview.TabStop = false;
			// 
			// Preview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(320, 200);
			this.Controls.Add(this.pbPreview);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Preview";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Preview";
			this.Load += new System.EventHandler(this.Preview_Load);
			((System.ComponentModel.ISupportInitialize)(this.pbPreview)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
