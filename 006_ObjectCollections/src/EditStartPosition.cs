/*
 * Lets the user nudge a start position on X and Y, moving the device with each change, and saves
 * the result as properties 28 and 30 on OK. Load reads the saved values and moves both axes to
 * them. The arrow buttons change the text boxes and call MoveX or MoveY. Those convert the target
 * into a relative offset against the last position sent and issue command 25. Toggle adds a fixed
 * width and a loaded height to the targets and moves again.
 */
namespace ObjectCollections
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Common;

	/// <summary>
	/// Summary description for EditStartPosition.
	/// </summary>
	public class EditStartPosition : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkAlwaysReset;
		private System.Windows.Forms.CheckBox chkMoveOnChange;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnToggle;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btnValueXDown;
		private System.Windows.Forms.Button btnValueXUp;
		private System.Windows.Forms.TextBox txtValueX;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnIncDown;
		private System.Windows.Forms.Button btnIncUp;
		private System.Windows.Forms.TextBox txtInc;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnValueYDown;
		private System.Windows.Forms.Button btnValueYUp;
		private System.Windows.Forms.TextBox txtValueY;
		private System.Windows.Forms.Button btnMove;

		/// <summary>
		/// Only the Version 1 path reads these; each is cleared after its axis's first reset move.
		/// </summary>
		private bool firstXMove = true;
		private bool firstYMove = true;
		/// <summary>
		/// Last target sent for each axis, including any width or height offset from the toggle;
		/// MoveX and MoveY subtract it to get the next relative offset.
		/// </summary>
		private short currentXVal = 0;
		private short currentYVal = 0;
		private bool atTopLeft = true;
		private short width = 0;
		private short height = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public EditStartPosition()
		{
			InitializeComponent();
		}

		private void EditStartPosition_Load(object sender, System.EventArgs e)
		{
			// Width and height stay 0 without a current template, so Toggle then moves nothing; an
			// unparsable property 98 also leaves height at 0.
			if (Template.currentTemplate != null)
			{
				width = 167;
				try
				{
					height = Int16.Parse(PrintMate.properties.GetVal(((byte)98).ToString()));
				}
				catch
				{
				}
			}

			txtInc.Text = "5";
			txtValueX.Text = PrintMate.properties.GetVal(((byte)28).ToString());
			txtValueY.Text = PrintMate.properties.GetVal(((byte)30).ToString());

			// On Version 1 the saved values count as the current position. Other versions send
			// command 57 and start from 0, so the first move goes the whole distance.
			if (PrintMate.Version == 1)
			{
				try
				{
					currentXVal = Int16.Parse(txtValueX.Text);
					currentYVal = Int16.Parse(txtValueY.Text);
				}
				catch
				{
				}
			}
			else
			{
				Command command = new Command((byte)57);
				command.Add((byte)0);	// Same Axis
				PrintMate.doCommandWait(command);
				currentXVal = 0;
				currentYVal = 0;
			}

			MoveX();
			MoveY();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// X is stored before Y is parsed, so a bad Y keeps the dialog open with X already
				// saved.
				short xVal = Int16.Parse(txtValueX.Text);
				PrintMate.SetProperty(28, xVal);
				short yVal = Int16.Parse(txtValueY.Text);
				PrintMate.SetProperty(30, yVal);
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
			catch
			{
			}
		}

		private void btnIncUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				int val = Int32.Parse(txtInc.Text);
				val++;
				txtInc.Text = val.ToString();
			}
			catch
			{
			}
		}

		private void btnIncDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				int val = Int32.Parse(txtInc.Text);
				// Stops at 0, so the step never goes negative; there is no upper limit.
				if (val > 0)
				{
					val--;
					txtInc.Text = val.ToString();
				}
			}
			catch
			{
			}
		}

		private void btnValueXUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				short val = Int16.Parse(txtValueX.Text);
				// Bad text in either box throws and leaves the value and device unchanged.
				val += Int16.Parse(txtInc.Text);
				txtValueX.Text = val.ToString();
				// Repaints the new value before MoveX blocks on the device.
				txtValueX.Update();
				if (chkMoveOnChange.Checked) MoveX();
			}
			catch
			{
			}
		}

		private void btnValueXDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				short val = Int16.Parse(txtValueX.Text);
				val -= Int16.Parse(txtInc.Text);
				txtValueX.Text = val.ToString();
				txtValueX.Update();
				if (chkMoveOnChange.Checked) MoveX();
			}
			catch
			{
			}
		}

		public void MoveX()
		{
			int offset = 0;
			this.Cursor = Cursors.WaitCursor;
			Common.Command command = null;

			short printX = 0;
			try
			{
				// Unparsable text moves to 0.
				printX = Int16.Parse(txtValueX.Text);
			}
			catch
			{
			}
			// With the toggle off top-left, a value of 20 targets 20 + 167 = 187.
			if (!atTopLeft) printX += width;
			if(PrintMate.Version == 1)
				{
			
				// A reset (command 24, second byte 2) makes the whole target the offset. Otherwise
				// only the change is sent: from 10 to 15 the offset is 5.
				if (firstXMove || chkAlwaysReset.Checked)
				{
					firstXMove = false;
					command = new Command((byte)24);
					command.Add((byte)1);
					command.Add((byte)2);
					PrintMate.doCommandWait(command);

					offset = printX;
				}
				else
				{
					offset = printX - currentXVal;
				}
			}
			else //only using base 0 for printhead v2 rewinders. so first move and move on change equal amounts and are the same direction
			{
				offset = printX - currentXVal;
			}
			// Updated even when no command is sent, so the next offset is measured from this
			// target.
			currentXVal = printX; //first move is from 0 to whatever
			if (offset != 0) //move on change is pointless to do if offset is zero
			{

				command = new Command((byte)25);
				command.Add((byte)3);
				command.Add((byte)2);
				// The int offset is narrowed to Int16 for the command.
				command.Add((Int16)offset);

				PrintMate.doCommandWait(command);
			}
			this.Cursor = Cursors.Default;
		}

		public void MoveY()
		{
			int offset = 0;
			this.Cursor = Cursors.WaitCursor;
			Common.Command command = null;

			short printY = 0;
			try
			{
				printY = Int16.Parse(txtValueY.Text);
			}
			catch
			{
			}
			// Same as MoveX, but it uses the loaded height and axis byte 1.
			if (!atTopLeft) printY += height;
			if(PrintMate.Version == 1)
			{

			if (firstYMove || chkAlwaysReset.Checked)
			{
				firstYMove = false;
				command = new Command((byte)24);
				command.Add((byte)1);
				command.Add((byte)1);
				PrintMate.doCommandWait(command);

				offset = printY;
			}
				
			else
			{
				offset = printY - currentYVal;
			}
				
			}
			else//only using base 0 for printhead v2 rewinders. so first move and move on change equal amounts and are the same direction
			{
				offset = printY - currentYVal;
			}
			currentYVal = printY;
			if (offset != 0) //move on change is pointless to do if offset is zero
			{

				command = new Command((byte)25);
				command.Add((byte)3);
				command.Add((byte)1);
				command.Add((Int16)offset);

				PrintMate.doCommandWait(command);
			}
			this.Cursor = Cursors.Default;
		}

		private void btnValueYUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				short val = Int16.Parse(txtValueY.Text);
				val += Int16.Parse(txtInc.Text);
				txtValueY.Text = val.ToString();
				txtValueY.Update();
				if (chkMoveOnChange.Checked) MoveY();
			}
			catch
			{
			}
		}

		private void btnValueYDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				short val = Int16.Parse(txtValueY.Text);
				val -= Int16.Parse(txtInc.Text);
				txtValueY.Text = val.ToString();
				txtValueY.Update();
				if (chkMoveOnChange.Checked) MoveY();
			}
			catch
			{
			}
		}

		private void btnToggle_Click(object sender, System.EventArgs e)
		{
			// Both axes move again, so the offset is added or removed at once, measured from
			// currentXVal and currentYVal.
			atTopLeft = !atTopLeft;
			MoveX();
			MoveY();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditStartPosition));
			this.chkAlwaysReset = new System.Windows.Forms.CheckBox();
			this.chkMoveOnChange = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnToggle = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btnValueYDown = new System.Windows.Forms.Button();
			this.btnValueYUp = new System.Windows.Forms.Button();
			this.txtValueY = new System.Windows.Forms.TextBox();
			this.btnValueXDown = new System.Windows.Forms.Button();
			this.btnValueXUp = new System.Windows.Forms.Button();
			this.txtValueX = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnIncDown = new System.Windows.Forms.Button();
			this.btnIncUp = new System.Windows.Forms.Button();
			this.txtInc = new System.Windows.Forms.TextBox();
			this.btnMove = new System.Windows.Forms.Button();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkAlwaysReset
			// 
			this.chkAlwaysReset.AutoSize = true;
			this.chkAlwaysReset.Location = new System.Drawing.Point(177, 211);
			this.chkAlwaysReset.Name = "chkAlwaysReset";
			this.chkAlwaysReset.Size = new System.Drawing.Size(147, 17);
			this.chkAlwaysReset.TabIndex = 15;
			this.chkAlwaysReset.Text = "Always reset before move";
			this.chkAlwaysReset.UseVisualStyleBackColor = true;
			// 
			// chkMoveOnChange
			// 
			this.chkMoveOnChange.AutoSize = true;
			this.chkMoveOnChange.Checked = true;
			this.chkMoveOnChange.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMoveOnChange.Location = new System.Drawing.Point(177, 188);
			this.chkMoveOnChange.Name = "chkMoveOnChange";
			this.chkMoveOnChange.Size = new System.Drawing.Size(107, 17);
			this.chkMoveOnChange.TabIndex = 12;
			this.chkMoveOnChange.Text = "Move on change";
			this.chkMoveOnChange.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(223, 254);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(100, 50);
			this.btnOK.TabIndex = 14;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnToggle
			// 
			this.btnToggle.Location = new System.Drawing.Point(7, 254);
			this.btnToggle.Name = "btnToggle";
			this.btnToggle.Size = new System.Drawing.Size(100, 50);
			this.btnToggle.TabIndex = 13;
			this.btnToggle.Text = "Toggle";
			this.btnToggle.UseVisualStyleBackColor = true;
			this.btnToggle.Click += new System.EventHandler(this.btnToggle_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.btnValueYDown);
			this.groupBox2.Controls.Add(this.btnValueYUp);
			this.groupBox2.Controls.Add(this.txtValueY);
			this.groupBox2.Controls.Add(this.btnValueXDown);
			this.groupBox2.Controls.Add(this.btnValueXUp);
			this.groupBox2.Controls.Add(this.txtValueX);
			this.groupBox2.Location = new System.Drawing.Point(7, 7);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(319, 160);
			this.groupBox2.TabIndex = 11;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Value";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(3, 95);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(33, 32);
			this.label2.TabIndex = 9;
			this.label2.Text = "Y";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(6, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 32);
			this.label1.TabIndex = 8;
			this.label1.Text = "X";
			// 
			// btnValueYDown
			// 
			this.btnValueYDown.Image = ((System.Drawing.Image)(resources.GetObject("btnValueYDown.Image")));
			this.btnValueYDown.Location = new System.Drawing.Point(264, 86);
			this.btnValueYDown.Name = "btnValueYDown";
			this.btnValueYDown.Size = new System.Drawing.Size(50, 60);
			this.btnValueYDown.TabIndex = 6;
			this.btnValueYDown.UseVisualStyleBackColor = true;
			this.btnValueYDown.Click += new System.EventHandler(this.btnValueYDown_Click);
			// 
			// btnValueYUp
			// 
			this.btnValueYUp.Image = ((System.Drawing.Image)(resources.GetObject("btnValueYUp.Image")));
			this.btnValueYUp.Location = new System.Drawing.Point(207, 86);
			this.btnValueYUp.Name = "btnValueYUp";
			this.btnValueYUp.Size = new System.Drawing.Size(50, 60);
			this.btnValueYUp.TabIndex = 5;
			this.btnValueYUp.UseVisualStyleBackColor = true;
			this.btnValueYUp.Click += new System.EventHandler(this.btnValueYUp_Click);
			// 
			// txtValueY
			// 
			this.txtValueY.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtValueY.Location = new System.Drawing.Point(38, 92);
			this.txtValueY.Name = "txtValueY";
			this.txtValueY.Size = new System.Drawing.Size(162, 39);
			this.txtValueY.TabIndex = 7;
			this.txtValueY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnValueXDown
			// 
			this.btnValueXDown.Image = ((System.Drawing.Image)(resources.GetObject("btnValueXDown.Image")));
			this.btnValueXDown.Location = new System.Drawing.Point(263, 19);
			this.btnValueXDown.Name = "btnValueXDown";
			this.btnValueXDown.Size = new System.Drawing.Size(50, 60);
			this.btnValueXDown.TabIndex = 1;
			this.btnValueXDown.UseVisualStyleBackColor = true;
			this.btnValueXDown.Click += new System.EventHandler(this.btnValueXDown_Click);
			// 
			// btnValueXUp
			// 
			this.btnValueXUp.Image = ((System.Drawing.Image)(resources.GetObject("btnValueXUp.Image")));
			this.btnValueXUp.Location = new System.Drawing.Point(206, 19);
			this.btnValueXUp.Name = "btnValueXUp";
			this.btnValueXUp.Size = new System.Drawing.Size(50, 60);
			this.btnValueXUp.TabIndex = 0;
			this.btnValueXUp.UseVisualStyleBackColor = true;
			this.btnValueXUp.Click += new System.EventHandler(this.btnValueXUp_Click);
			// 
			// txtValueX
			// 
			this.txtValueX.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtValueX.Location = new System.Drawing.Point(38, 25);
			this.txtValueX.Name = "txtValueX";
			this.txtValueX.Size = new System.Drawing.Size(162, 39);
			this.txtValueX.TabIndex = 4;
			this.txtValueX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnIncDown);
			this.groupBox1.Controls.Add(this.btnIncUp);
			this.groupBox1.Controls.Add(this.txtInc);
			this.groupBox1.Location = new System.Drawing.Point(7, 173);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(164, 68);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Increment";
			// 
			// btnIncDown
			// 
			this.btnIncDown.Image = ((System.Drawing.Image)(resources.GetObject("btnIncDown.Image")));
			this.btnIncDown.Location = new System.Drawing.Point(122, 15);
			this.btnIncDown.Name = "btnIncDown";
			this.btnIncDown.Size = new System.Drawing.Size(37, 45);
			this.btnIncDown.TabIndex = 3;
			this.btnIncDown.UseVisualStyleBackColor = true;
			this.btnIncDown.Click += new System.EventHandler(this.btnIncDown_Click);
			// 
			// btnIncUp
			// 
			this.btnIncUp.Image = ((System.Drawing.Image)(resources.GetObject("btnIncUp.Image")));
			this.btnIncUp.Location = new System.Drawing.Point(79, 15);
			this.btnIncUp.Name = "btnIncUp";
			this.btnIncUp.Size = new System.Drawing.Size(37, 45);
			this.btnIncUp.TabIndex = 2;
			this.btnIncUp.UseVisualStyleBackColor = true;
			this.btnIncUp.Click += new System.EventHandler(this.btnIncUp_Click);
			// 
			// txtInc
			// 
			this.txtInc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtInc.Location = new System.Drawing.Point(9, 25);
			this.txtInc.Name = "txtInc";
			this.txtInc.Size = new System.Drawing.Size(62, 20);
			this.txtInc.TabIndex = 5;
			this.txtInc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnMove
			// 
			this.btnMove.Location = new System.Drawing.Point(115, 254);
			this.btnMove.Name = "btnMove";
			this.btnMove.Size = new System.Drawing.Size(100, 50);
			this.btnMove.TabIndex = 16;
			this.btnMove.Text = "Move";
			this.btnMove.UseVisualStyleBackColor = true;
			// 
			// EditStartPosition
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(333, 316);
			this.ControlBox = false;
			this.Controls.Add(this.btnMove);
			this.Controls.Add(this.chkAlwaysReset);
			this.Controls.Add(this.chkMoveOnChange);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnToggle);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "EditStartPosition";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Edit Start Position";
			this.Load += new System.EventHandler(this.EditStartPosition_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
