/*
 * A modal picker that lists each monitor in Moniter.list as a root node, with that monitor's
 * devices as child nodes, and writes the chosen ids into the DeviceLocation given to the
 * constructor. Selecting a device node stores its parent's name as the monitor id and its own name
 * as the device id. Pressing OK instead sets both ids to zero. Either way the dialog closes with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for EditDeviceLocation.
	/// </summary>
	public class EditDeviceLocation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button txtOK;
		private System.Windows.Forms.TreeView tvDevices;
		/// <summary>
		/// The caller's location object; the handlers below write their result into it rather than
		/// returning it.
		/// </summary>
		private DeviceLocation dl = null;
		public myTree tree = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public EditDeviceLocation(ref DeviceLocation _dl)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			dl = _dl;

			//construct tree
			tree = new myTree(tvDevices,"");
		}

		private void EditDeviceLocation_Load(object sender, System.EventArgs e)
		{
			foreach (Moniter mon in Moniter.list)
			{
				// Monitors go in as root nodes (empty parent key), and each device goes under its
				// monitor's id, giving a tree exactly two levels deep.
				tree.AddNode("",mon.id.ToString(),mon.Name,"","");
				foreach (Device dev in mon.devices)
				{
					tree.AddNode(mon.id.ToString(),dev.id.ToString(),dev.Name,"","");
				}
			}
		}

		private void txtOK_Click(object sender, System.EventArgs e)
		{
			// OK without a device selection clears the location to monitor 0, device 0, but still
			// reports DialogResult.OK.
			dl.moniterID = 0;
			dl.deviceID = 0;
			this.DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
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
			this.txtOK = new System.Windows.Forms.Button();
			this.tvDevices = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// txtOK
			// 
			this.txtOK.Location = new System.Drawing.Point(205, 231);
			this.txtOK.Name = "txtOK";
			this.txtOK.Size = new System.Drawing.Size(75, 23);
			this.txtOK.TabIndex = 0;
			this.txtOK.Text = "OK";
			this.txtOK.UseVisualStyleBackColor = true;
			this.txtOK.Click += new System.EventHandler(this.txtOK_Click);
			// 
			// tvDevices
			// 
			this.tvDevices.Location = new System.Drawing.Point(12, 12);
			this.tvDevices.Name = "tvDevices";
			this.tvDevices.Size = new System.Drawing.Size(268, 213);
			this.tvDevices.TabIndex = 1;
			this.tvDevices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvDevices_AfterSelect);
			// 
			// EditDeviceLocation
			// 
			this.AcceptButton = this.txtOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.ControlBox = false;
			this.Controls.Add(this.tvDevices);
			this.Controls.Add(this.txtOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "EditDeviceLocation";
			this.Text = "Edit Device Location";
			this.Load += new System.EventHandler(this.EditDeviceLocation_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void tvDevices_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode tn = e.Node;
			if (tn == null)
				return;
			// Only device nodes have a parent, so clicking a monitor node changes nothing.
			// Selecting a device commits the choice and closes the form at once.
			if (tn.Parent != null)
			{
				// int.Parse throws unless both node names are integer text.
				dl.moniterID = int.Parse(tn.Parent.Name);
				dl.deviceID = int.Parse(tn.Name);
				this.DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
