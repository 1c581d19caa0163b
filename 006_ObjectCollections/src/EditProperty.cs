/*
 * Provides a small fixed dialog for editing one numeric device property, stepping its value up or
 * down by an adjustable increment and optionally moving the matching motor after each change. The
 * constructor turns the property name into an ID through PrintMate. Every path that changes the
 * value (the up and down buttons, the arrow keys, leaving the value box, the Move button) funnels
 * into Move. Move picks a motor for that ID, sends any setup commands, and then sends a relative
 * move computed against the value left by the previous move. OK sends the final value as a
 * property command and closes the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for EditProperty.
	/// </summary>
	public class EditProperty : System.Windows.Forms.Form
	{
		/// <summary>
		/// ProcessCmdKey checks these Windows message codes so that only key-down messages step the
		/// value.
		/// </summary>
		private const int WM_KEYDOWN = 0x100;
		private const int WM_SYSKEYDOWN = 0x104;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnIncDown;
		private System.Windows.Forms.Button btnIncUp;
		private System.Windows.Forms.TextBox txtInc;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btnValueDown;
		private System.Windows.Forms.Button btnValueUp;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Button btnMove;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox chkMoveOnChange;
		private System.Windows.Forms.CheckBox chkAlwaysReset;
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditProperty));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnIncDown = new System.Windows.Forms.Button();
			this.btnIncUp = new System.Windows.Forms.Button();
			this.txtInc = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnValueDown = new System.Windows.Forms.Button();
			this.btnValueUp = new System.Windows.Forms.Button();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.btnMove = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.chkMoveOnChange = new System.Windows.Forms.CheckBox();
			this.chkAlwaysReset = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnIncDown);
			this.groupBox1.Controls.Add(this.btnIncUp);
			this.groupBox1.Controls.Add(this.txtInc);
			this.groupBox1.Location = new System.Drawing.Point(4, 103);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(164, 68);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Increment";
			// 
			// btnIncDown
			// 
			this.btnIncDown.Image = ((System.Drawing.Image)(resources.GetObject("btnIncDown.Image")));
			this.btnIncDown.Location = new System.Drawing.Point(119, 15);
			this.btnIncDown.Name = "btnIncDown";
			this.btnIncDown.Size = new System.Drawing.Size(37, 45);
			this.btnIncDown.TabIndex = 3;
			this.btnIncDown.UseVisualStyleBackColor = true;
			this.btnIncDown.Click += new System.EventHandler(this.btnIncDown_Click);
			// 
			// btnIncUp
			// 
			this.btnIncUp.Image = ((System.Drawing.Image)(resources.GetObject("btnIncUp.Image")));
			this.btnIncUp.Location = new System.Drawing.Point(77, 15);
			this.btnIncUp.Name = "btnIncUp";
			this.btnIncUp.Size = new System.Drawing.Size(37, 45);
			this.btnIncUp.TabIndex = 2;
			this.btnIncUp.UseVisualStyleBackColor = true;
			this.btnIncUp.Click += new System.EventHandler(this.btnIncUp_Click);
			// 
			// txtInc
			// 
			this.txtInc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtInc.Location = new System.Drawing.Point(9, 27);
			this.txtInc.Name = "txtInc";
			this.txtInc.Size = new System.Drawing.Size(62, 20);
			this.txtInc.TabIndex = 5;
			this.txtInc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtInc.Leave += new System.EventHandler(this.txtInc_Leave);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.btnValueDown);
			this.groupBox2.Controls.Add(this.btnValueUp);
			this.groupBox2.Controls.Add(this.txtValue);
			this.groupBox2.Location = new System.Drawing.Point(4, 12);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(319, 85);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Value";
			// 
			// btnValueDown
			// 
			this.btnValueDown.Image = ((System.Drawing.Image)(resources.GetObject("btnValueDown.Image")));
			this.btnValueDown.Location = new System.Drawing.Point(257, 16);
			this.btnValueDown.Name = "btnValueDown";
			this.btnValueDown.Size = new System.Drawing.Size(50, 60);
			this.btnValueDown.TabIndex = 1;
			this.btnValueDown.UseVisualStyleBackColor = true;
			this.btnValueDown.Click += new System.EventHandler(this.btnValueDown_Click);
			// 
			// btnValueUp
			// 
			this.btnValueUp.Image = ((System.Drawing.Image)(resources.GetObject("btnValueUp.Image")));
			this.btnValueUp.Location = new System.Drawing.Point(201, 16);
			this.btnValueUp.Name = "btnValueUp";
			this.btnValueUp.Size = new System.Drawing.Size(50, 60);
			this.btnValueUp.TabIndex = 0;
			this.btnValueUp.UseVisualStyleBackColor = true;
			this.btnValueUp.Click += new System.EventHandler(this.btnValueUp_Click);
			// 
			// txtValue
			// 
			this.txtValue.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtValue.Location = new System.Drawing.Point(9, 25);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(180, 39);
			this.txtValue.TabIndex = 4;
			this.txtValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtValue.Leave += new System.EventHandler(this.txtValue_Leave);
			// 
			// btnMove
			// 
			this.btnMove.Location = new System.Drawing.Point(205, 176);
			this.btnMove.Name = "btnMove";
			this.btnMove.Size = new System.Drawing.Size(50, 50);
			this.btnMove.TabIndex = 7;
			this.btnMove.Text = "Move";
			this.btnMove.UseVisualStyleBackColor = true;
			this.btnMove.Click += new System.EventHandler(this.btnMove_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(261, 176);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(50, 50);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// chkMoveOnChange
			// 
			this.chkMoveOnChange.AutoSize = true;
			this.chkMoveOnChange.Checked = true;
			this.chkMoveOnChange.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMoveOnChange.Location = new System.Drawing.Point(176, 118);
			this.chkMoveOnChange.Name = "chkMoveOnChange";
			this.chkMoveOnChange.Size = new System.Drawing.Size(107, 17);
			this.chkMoveOnChange.TabIndex = 6;
			this.chkMoveOnChange.Text = "Move on change";
			this.chkMoveOnChange.UseVisualStyleBackColor = true;
			// 
			// chkAlwaysReset
			// 
			this.chkAlwaysReset.AutoSize = true;
			this.chkAlwaysReset.Location = new System.Drawing.Point(176, 141);
			this.chkAlwaysReset.Name = "chkAlwaysReset";
			this.chkAlwaysReset.Size = new System.Drawing.Size(147, 17);
			this.chkAlwaysReset.TabIndex = 9;
			this.chkAlwaysReset.Text = "Always reset before move";
			this.chkAlwaysReset.UseVisualStyleBackColor = true;
			// 
			// EditProperty
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(327, 237);
			this.ControlBox = false;
			this.Controls.Add(this.chkAlwaysReset);
			this.Controls.Add(this.chkMoveOnChange);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnMove);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "EditProperty";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "EditProperty";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.EditProperty_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set once in the constructor; both switches in Move and the command sent by OK key on it.
		/// </summary>
		private byte propertyID = 0;
		private string propertyName = "";
		private string displayName = "";
		/// <summary>
		/// Holds the last parsed or computed value; OK and Move send this field, not the text box.
		/// </summary>
		public short value = 0;
		/// <summary>
		/// Stays true until the first Move. After that, the start-of-move branch runs again only
		/// when chkAlwaysReset is checked.
		/// </summary>
		private bool firstMove = true;
		/// <summary>
		/// Baseline left by the previous Move, so the next delta is only the change since then. It
		/// is stored negated for properties 0 to 22 and 36, and as-is for the rest.
		/// </summary>
		private int currentVal = 0;
		
		public EditProperty(string propertyName, short value, string displayName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.propertyName = propertyName;
			this.value = value;
			this.displayName = displayName;

			// Move and OK depend on this ID; names PrintMate does not map only matter through the
			// ID it returns.
			this.propertyID = PrintMate.PropertyIDFromName(propertyName);
		}

		private void EditProperty_Load(object sender, System.EventArgs e)
		{
			this.Text = "Edit " + displayName;
			this.txtValue.Text = this.value.ToString();
			// Every new dialog starts with an increment of 5, whatever was used last time.
			this.txtInc.Text = "5";
			btnValueUp.Focus();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Same value-setting command Move sends for properties 0 to 22: code 29, byte 3, the
			// property ID, then the value.
			Command c = new Command(29);
			c.Add(3);
			c.Add(propertyID);
			c.Add(value);

			// Hack for version 1
			if (PrintMate.Version == 1 && propertyID == 108)
			{
				// With version 1 and property 108 the dialog closes with OK without sending the
				// value.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else
			{
				PrintMate.doCommandWait(c);
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void btnIncUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				int val = int.Parse(txtInc.Text);
				val++;
				txtInc.Text = val.ToString();
			}
			catch {}
		}

		private void btnIncDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				int val = int.Parse(txtInc.Text);
				// The buttons never take the increment below zero; unparsable text is left as
				// typed.
				if (val > 0)
				{
					val--;
					txtInc.Text = val.ToString();
				}
			}
			catch {}
		}

		private void ValueUp()
		{
			try
			{
				// The text box is re-read first, so a typed number not yet committed by Leave
				// becomes the base. For example, text 100 with increment 5 gives 105. If the
				// increment fails to parse, value already holds the text's number but nothing is
				// shown or moved.
				value = short.Parse(txtValue.Text);
				value += short.Parse(txtInc.Text);
				txtValue.Text = value.ToString();
				if (chkMoveOnChange.Checked) Move();
			}
			catch {}
		}

		private void btnValueUp_Click(object sender, System.EventArgs e)
		{
			ValueUp();
		}

		private void txtInc_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = int.Parse(txtInc.Text);
				// Typed negative increments are clamped to 0 when focus leaves; unparsable text
				// stays.
				if (val < 0) txtInc.Text = "0";
			}
			catch {}
		}

		private void ValueDown()
		{
			try
			{
				value = short.Parse(txtValue.Text);
				value -= short.Parse(txtInc.Text);
				txtValue.Text = value.ToString();
				// Repaints the new number at once, before Move blocks on device commands.
				txtValue.Update();
				if (chkMoveOnChange.Checked) Move();
			}
			catch {}
		}

		private void btnValueDown_Click(object sender, System.EventArgs e)
		{
			ValueDown();
		}

		private void btnMove_Click(object sender, System.EventArgs e)
		{
			Move();
		}

		protected override bool ProcessCmdKey (ref Message msg, Keys keyData)
		{
			// Check for up / down key presses
			if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
			{
				// Returning true marks Up and Down as handled, so the focused control does not
				// also act on them; other keys go to the base class.
				switch(keyData)
				{
					case Keys.Down:
						ValueDown();
						return true;
					case Keys.Up:
						ValueUp();
						return true;
				}
			}

			// Pass on to base class
			return base.ProcessCmdKey (ref msg, keyData);
		}

		public void Move()
		{
			// Stays 0 unless a case below sets it, and a zero delta sends no motor command.
			int delta = 0;
			this.Cursor = Cursors.WaitCursor;
			Command c = null;
			// 255 marks IDs with no motor. Odd or unlisted IDs match neither switch and send
			// nothing.
			byte motorID = 255;

			switch (propertyID)
			{
				case 0:
				case 2:
				case 4:
				case 6:
				case 8:
				case 10:
				case 12:
				case 14:
				case 16:
				case 18:
				case 20:
				case 22:
					motorID = 6;
					break;
				case 26:
				case 28:
				case 66:
					motorID = 2;
					break;
				case 30:
				case 68:
				case 98:
					motorID = 1;
					break;
				case 32:
				case 34:
					motorID = 5;
					break;
				case 36:
				case 40:
				case 42:
				case 44:
				case 52:
				case 100:
					motorID = 0;
					break;
				case 46:
				case 48:
				case 50:
				case 54:
				case 56:
				case 58:
					motorID = 3;
					break;
				case 92:
					motorID = 7;
					break;
				case 94:
					motorID = 8;
					break;
				case 108:
				case 110:
				case 112:
				case 114:
				{
					if (PrintMate.Version == 1)
					{
						// The cursor is restored here because the early return skips the reset at
						// the end.
						this.Cursor = Cursors.Default;
						return;
					}
					motorID = 9;
				}
					break;
			}

			switch (propertyID)
			{
				// For property 0 the value is sent first; then the first move sends command 18 and
				// moves nothing.
				case 0:
				{
					c = new Command(29);
					c.Add(3);
					c.Add(propertyID);
					c.Add(value);
					PrintMate.doCommandWait(c);

					// Set start of move
                    if (firstMove || chkAlwaysReset.Checked)
					{
						firstMove = false;
						c = new Command(18);
						c.Add(0);
						PrintMate.doCommandWait(c);
						delta = 0;
					}
					else
					{
						// For example, a previous value of 10 left currentVal at -10; a new value
						// of 15 gives -15 - (-10) = -5.
						delta = -value - currentVal;
					}

					currentVal = -value;
				}
					break;

				case 2:
				case 4:
				case 6:
				case 8:
				case 10:
				case 12:
				case 14:
				case 16:
				case 18:
				case 20:
				case 22:
				{
					c = new Command(29);
					c.Add(3);
					c.Add(propertyID);
					// When property 86 is "2" value is set to the negated number in the text box
					// before it is sent, and that value is also kept for the delta below.
					short typed;
					if (PrintMate.properties.GetVal(86) == "2" && short.TryParse(txtValue.Text, out typed)) value = (short) -typed;	// Reverse direction of encoders
					c.Add(value);
					PrintMate.doCommandWait(c);

					// Set start of move
                    if (firstMove || chkAlwaysReset.Checked)
					{
						firstMove = false;
						c = new Command(18);
						c.Add(0);
						PrintMate.doCommandWait(c);
						c = new Command(17);
						c.Add(1);
						// The property ID halved, so property 6 sends 3.
						c.Add((byte) (propertyID / 2));
						PrintMate.doCommandWait(c);
						delta = 0;
					}
					else
					{
						delta = -value - currentVal;
					}

					currentVal = -value;
				}
					break;

				case 36:
				{
					// Set start of move
                    if (firstMove || chkAlwaysReset.Checked)
					{
						firstMove = false;
						c = new Command(52);
						c.Add(2);
						c.Add(motorID);
						c.Add(88);	// 'X'
						PrintMate.doCommandWait(c);
						c = new Command(24);
						c.Add(1);
						c.Add(motorID);
						PrintMate.doCommandWait(c);
						// Unlike properties 0 to 22, the first move here travels the whole negated
						// value rather than zero.
						delta = -value;
					}
					else
					{
						delta = -value - currentVal;
					}

					currentVal = -value;

					{
						// Sent after every move of property 36, first or not.
						c = new Command(52);
						c.Add(2);
						c.Add(motorID);
						c.Add(102);	// 'f'
						PrintMate.doCommandWait(c);
					}
				}
					break;

				case 26:
				case 28:
				case 30:
				case 32:
				case 34:
				case 40:
				case 42:
				case 44:
				case 46:
				case 48:
				case 50:
				case 52:
				case 54:
				case 56:
				case 58:
				case 66:
				case 68:
				case 92:
				case 94:
				case 98:
				case 100:
				case 108:
				case 110:
				case 112:
				case 114:
				{
					// Set start of move
                    if (firstMove || chkAlwaysReset.Checked)
					{
						firstMove = false;
						c = new Command(24);
						c.Add(1);
						c.Add(motorID);
						PrintMate.doCommandWait(c);
						// The first move travels the whole value; later ones move by the
						// difference. For example, currentVal 10 and value 15 give 5.
						delta = value;
					}
					else
					{
						delta = value - currentVal;
					}

					currentVal = value;
				}
					break;
			}

			// Do it
			if (motorID != 255)
			{
				if (delta != 0)
				{
					c = new Command(25);
					c.Add(3);
					c.Add(motorID);
					c.Add((short) delta);
					PrintMate.doCommandWait(c);
				}
			}
			
			this.Cursor = Cursors.Default;
		}

		private void txtValue_Leave(object sender, System.EventArgs e)
		{
			try
			{
				// Leaving the box commits the typed number and may move; unparsable text leaves
				// value and the motor unchanged.
				value = short.Parse(txtValue.Text);
				if (chkMoveOnChange.Checked) Move();
			}
			catch {}
		}
	}
}
