/*
 * Shows a given bitmap in a fixed-border window with an OK button that closes it. On each Paint,
 * the window resizes its client area to fit the bitmap plus margins and the button, moves the
 * button to the bottom-right corner and draws the bitmap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace ObjectCollections
{
	public class ShowBitmap : Form
	{
		private Button btnOK;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
            {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnOK = new Button();
			this.SuspendLayout();
			this.btnOK.Location = new System.Drawing.Point(205, 127);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;	
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.AcceptButton = this.btnOK;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 162);
			this.ControlBox = false;
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ShowBitmap";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Show Bitmap";	
			this.Load += new System.EventHandler(this.ShowBitmap_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ShowBitmap_Paint);
			this.ResumeLayout(false);
		}
		private System.ComponentModel.IContainer components = null;
		private Bitmap b = null;

		public ShowBitmap(Bitmap b)
		{
			this.InitializeComponent();
			this.b = b;
		}

		private void ShowBitmap_Load(object sender, EventArgs e)
		{
		}

		private void ShowBitmap_Paint(object sender, PaintEventArgs e)
		{
			// Example: a 100×50 bitmap with a 23-pixel button gives a 120×103 client area.
			this.SetClientSizeCore(this.b.Width + 20, this.b.Height + this.btnOK.Height + 30);
			this.btnOK.Top = this.ClientRectangle.Bottom - this.btnOK.Height - 10  + 2;
			this.btnOK.Left = this.ClientRectangle.Width - this.btnOK.Width - 10;

			Graphics g = e.Graphics;
			
			int x = (this.ClientRectangle.Width - this.b.Width) / 2;
			int y = (this.ClientRectangle.Height - this.b.Height) / 2;
			// Moves the bitmap up from the vertical centre to leave room for the button below it.
			y -= this.btnOK.Height - 10;

			g.DrawImage(this.b, new Point(x, y));
		}

		void btnOK_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
