/*
 * A dialog that shows a template's page width and height in two spin boxes and copies them back
 * into that same template object only when OK is pressed. The constructor must run
 * InitializeComponent first, because it reads each box's Minimum and Maximum to fit the stored
 * sizes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObjectCollections;

namespace ObjectEditors
{
	/// <summary>
	/// Edits the page size of a template in millimetres. OK writes both sizes into the template;
	/// Cancel leaves it unchanged.
	/// </summary>
	public class EditLabelPage : Form
	{
		private Template template = null;

		private Label lblWidth;
		private Label lblHeight;
		private NumericUpDown nudWidth;
		private NumericUpDown nudHeight;
		private Button btnOK;
		private Button btnCancel;

		private System.ComponentModel.IContainer components = null;

		public EditLabelPage(ref Template t)
		{
			InitializeComponent();

			// The stored reference is the caller's own object, so btnOK_Click changes it in place.
			// Cancel closes through its DialogResult without touching it.
			template = t;
			this.Text = "Page - " + t.Name;
			nudWidth.Value = ToRange(nudWidth, t.width_mm);
			nudHeight.Value = ToRange(nudHeight, t.height_mm);
		}

		/// <summary>
		/// Rounds to one decimal, matching DecimalPlaces, then clamps to the box's range (1 to
		/// 1000), because assigning Value outside that range throws. Example: 1234.56 becomes
		/// 1234.6 and then 1000, and 0.04 becomes 0.0 and then 1.
		/// </summary>
		private static decimal ToRange(NumericUpDown nud, float val)
		{
			decimal d = (decimal)Math.Round(val, 1);
			if (d < nud.Minimum) d = nud.Minimum;
			if (d > nud.Maximum) d = nud.Maximum;
			return d;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			template.width_mm = (float)nudWidth.Value;
			template.height_mm = (float)nudHeight.Value;
			DialogResult = DialogResult.OK;
			Close();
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
			this.lblWidth = new System.Windows.Forms.Label();
			this.lblHeight = new System.Windows.Forms.Label();
			this.nudWidth = new System.Windows.Forms.NumericUpDown();
			this.nudHeight = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// lblWidth
			// 
			this.lblWidth.Location = new System.Drawing.Point(12, 15);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(90, 13);
			this.lblWidth.Text = "Width (mm)";
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(12, 41);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(90, 13);
			this.lblHeight.Text = "Height (mm)";
			// 
			// nudWidth
			// 
			this.nudWidth.DecimalPlaces = 1;
			this.nudWidth.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.nudWidth.Location = new System.Drawing.Point(108, 12);
			this.nudWidth.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.nudWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudWidth.Name = "nudWidth";
			this.nudWidth.Size = new System.Drawing.Size(90, 20);
			this.nudWidth.TabIndex = 0;
			this.nudWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// nudHeight
			// 
			this.nudHeight.DecimalPlaces = 1;
			this.nudHeight.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.nudHeight.Location = new System.Drawing.Point(108, 38);
			this.nudHeight.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.nudHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudHeight.Name = "nudHeight";
			this.nudHeight.Size = new System.Drawing.Size(90, 20);
			this.nudHeight.TabIndex = 1;
			this.nudHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(42, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(123, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// EditLabelPage
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(212, 107);
			this.Controls.Add(this.lblWidth);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.nudWidth);
			this.Controls.Add(this.nudHeight);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditLabelPage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Page";
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
