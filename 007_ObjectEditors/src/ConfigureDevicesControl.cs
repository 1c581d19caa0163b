/*
 * Shows configured devices in a tree, grouped under one root node per device type, and edits the
 * selected device in a property grid. Three type roots always appear, and Version.Vers adds more.
 * Each device of Moniter.thisMoniter goes under the root whose key equals its Type, with the key
 * "device" followed by its id. Selecting a device node shows it in the grid, stores it in
 * Moniter.selectedDevice and redraws the toolbar so type-specific buttons appear. Toolbar buttons
 * add or remove devices, search for or move a PrintMate, and test a barcode reader. Leaving or
 * closing the control saves through Moniter.SaveAll and clears selectedDevice.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using ObjectCollections;
using Common;

namespace ObjectEditors
{
    public class ConfigureDevicesControl : BaseFunctionScreen
    {
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PropertyGrid pgDevice;
        private System.Windows.Forms.TreeView tvDevices;
    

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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pgDevice = new System.Windows.Forms.PropertyGrid();
            this.tvDevices = new System.Windows.Forms.TreeView();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pgDevice);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tvDevices);
            this.splitContainer1.Size = new System.Drawing.Size(452, 311);
            this.splitContainer1.SplitterDistance = 150;
            this.splitContainer1.TabIndex = 0;
            // 
            // pgDevice
            // 
            this.pgDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgDevice.Location = new System.Drawing.Point(0, 0);
            this.pgDevice.Name = "pgDevice";
            this.pgDevice.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.pgDevice.Size = new System.Drawing.Size(150, 311);
            this.pgDevice.TabIndex = 0;
            this.pgDevice.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.pgDevice_SelectedGridItemChanged);
            this.pgDevice.SelectedObjectsChanged += new System.EventHandler(this.pgDevice_SelectedObjectsChanged);
            // 
            // tvDevices
            // 
            this.tvDevices.BackColor = System.Drawing.Color.White;
            this.tvDevices.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvDevices.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvDevices.ForeColor = System.Drawing.Color.Black;
            this.tvDevices.FullRowSelect = true;
            this.tvDevices.HideSelection = false;
            this.tvDevices.Location = new System.Drawing.Point(0, 0);
            this.tvDevices.Name = "tvDevices";
            this.tvDevices.Size = new System.Drawing.Size(298, 311);
            this.tvDevices.TabIndex = 0;
            this.tvDevices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvDevices_AfterSelect);
            // 
            // ConfigureDevicesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ConfigureDevicesControl";
            this.Size = new System.Drawing.Size(452, 311);
            this.Leave += new System.EventHandler(this.ConfigureDevicesControl_Leave);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            
        }

        private System.ComponentModel.IContainer components = null;
    
        /// <summary>
        /// Created in Init; RedrawTree needs it, so Init must run before any redraw.
        /// </summary>
        public ObjectCollections.myTree tree = null;
        private bool collapsed = false;

        public ConfigureDevicesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the toolbar from scratch on each call. Extra buttons depend on the grid
        /// object's exact runtime type, because GetType is compared for equality, so a subclass of
        /// either device type gets no extra buttons. Called from Init and again after each device
        /// node is selected.
        /// </summary>
        public void DrawMainButtons()
        {
            ToolStripButton button = null;

            ClearButtons();

            AddButton("Add", Common.myConstants.folderImages + "add32.png");
            AddButton("Remove", Common.myConstants.folderImages + "remove32.png");
            
            AddSeparator();

            if (pgDevice.SelectedObject != null)
            {
                if (pgDevice.SelectedObject.GetType() == typeof(ObjectCollections.DevicePrintMate))
                {
                    button = AddButton("Search", Common.myConstants.folderImages + "view32.png");
                    button.ToolTipText = "Search communications ports for this device";

                    button = AddButton("Transit", Common.myConstants.folderImages + "blank32x32.ico");
                    button.ToolTipText = "Move print head to transit location";

                    AddSeparator();
                }
                else if (pgDevice.SelectedObject.GetType() == typeof(ObjectCollections.DeviceBarcodeReader))
                {
                    AddButton("Test Device", Common.myConstants.folderImages + "rules32.png");
                    AddSeparator();
                }
            }

            AddButton("Save and LogOff", Common.myConstants.folderImages + "exitAndSave32.png");
        }

        #region Methods
        /// <summary>
        /// Clears both the grid and Moniter.selectedDevice, so no device stays selected from an
        /// earlier visit.
        /// </summary>
        public override void Init()
        {
            tree = new myTree(tvDevices, "");
            DrawMainButtons();
            RedrawTree();
            pgDevice.SelectedObject = null;
            Moniter.selectedDevice = null;
        }

        /// <summary>
        /// Dispatches on the clicked button's caption, which must match a text given to AddButton.
        /// </summary>
        public override void ButtonClicked(ToolStripButton button)
        {
            string textString;
            byte returnByte;
            TreeNode n;

            switch (button.Text)
            {
                case "Check Firmware":
                    MessageBox.Show("This command is currently in progress.");
                    break;

                case "Search":
                    PrintMate.Search();
                    break;

                case "Transit":
                    textString = "Move print head to transit location?";
                    if (MessageBox.Show(textString, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The command is sent only after Open succeeds, and Close runs after the
                        // command whether or not it reported success.
                        if (PrintMate.Open())
                        {
                            returnByte = 0;
                            // returnByte starts at 0 and is filled through the ref argument. Any
                            // value other than STATUS_OK is shown inside the error message.
                            PrintMate.SendCommandReturnByte(Common.Command.CMD_MOVE_TO_TRANSIT, 1000, ref returnByte);
                            if (returnByte != Common.Command.STATUS_OK)
                            {
                                textString = "PrintMate error [" + returnByte.ToString() + "]. Operation failed!";
                                MessageBox.Show(textString, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            PrintMate.Close();
                        }
                    }
                    break;
                case "Test Device":
                    if (pgDevice.SelectedObject != null)
                    {
                        if (pgDevice.SelectedObject.GetType() == typeof(ObjectCollections.DeviceBarcodeReader))
                        {
                            // Switches the reader's RunStatus off and waits 1000 ms on the UI
                            // thread before opening the modal test dialog. The earlier RunStatus
                            // is restored once the dialog closes.
                            ObjectCollections.DeviceBarcodeReader d = (ObjectCollections.DeviceBarcodeReader)pgDevice.SelectedObject;
                            bool oldState = d.RunStatus;
                            d.RunStatus = false;
                            System.Threading.Thread.Sleep(1000);
                            TestBarcode testBarcode = new TestBarcode(d);
                            testBarcode.ShowDialog();
                            d.RunStatus = oldState;
                        }
                    }
                    break;

                case "Add":
                    n = tvDevices.SelectedNode;
                    if (n != null)
                    {
                        // Adding works only when a type root is selected. The device is created
                        // from the root's text and its Type is set to that same text, so
                        // RedrawTree puts it back under that root. For example, selecting
                        // "PrintMate" creates a device of Type "PrintMate", keyed "device" plus
                        // its new id.
                        if (n.Parent == null)
                        {
                            getString dialog = new getString();

                            dialog.txtString.Text = "";
                            dialog.Text = "Enter new device name";
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                // Without a loaded monitor the entered name is discarded and
                                // nothing is added.
                                if (Moniter.thisMoniter != null)
                                {
                                    ObjectCollections.Device d = ObjectCollections.Device.CreateDeviceOfType(n.Text);

                                    Moniter.thisMoniter.devices.Add(d);
                                    d.id = Moniter.thisMoniter.devices.GetNextID();
                                    d.Name = dialog.txtString.Text;
                                    d.Type = n.Text;
                                    d.Create();

                                    RedrawTree();
                                }
                            }
                        }
                    }
                    break;

                case "Remove":
                    n = tvDevices.SelectedNode;
                    if (n != null)
                    {
                        // Only second-level nodes are devices. Substring(6) strips the "device"
                        // prefix from the key, so "device12" looks up id "12".
                        if (n.Parent != null && n.Parent.Parent == null)
                        {
                            ObjectCollections.Device device = (ObjectCollections.Device)Moniter.thisMoniter.devices.FromID(n.Name.Substring(6));
                            if (device != null)
                            {
                                textString = "Remove device: " + device.Name + "?";
                                if (MessageBox.Show(textString, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    // The node is removed directly rather than redrawn, then the
                                    // device leaves the collection and the change is saved at
                                    // once.
                                    tvDevices.Nodes.Remove(n);

                                    Moniter.thisMoniter.devices.Remove(device);

                                    Moniter.SaveAll();
                                }
                            }
                        }
                    }

                    break;

                case "Save":
                    break;
            }
        }

        /// <summary>
        /// Rebuilds all nodes: first the type roots, then one node per device attached to the root
        /// keyed by its Type.
        /// </summary>
        public void RedrawTree()
        {
            tvDevices.Nodes.Clear();

            tree.AddNode("", "BarcodeReader", "BarcodeReader", "", "");
            tree.AddNode("", "PrintMate", "PrintMate", "", "");
            tree.AddNode("", "SlideMate", "SlideMate", "", "");

            // The "full" value adds three more type roots, and the other listed value adds the
            // same three plus PDA. Any other value leaves only the three fixed roots.
            switch (ObjectCollections.Version.Vers)
            {
                case "full":
                    tree.AddNode("", "CassetteMicrowriter", "CassetteMicrowriter", "", "");
                    tree.AddNode("", "SlideMicrowriter", "SlideMicrowriter", "", "");
                    tree.AddNode("", "SlideLaserwriter", "SlideLaserwriter", "", "");
                    break;

                case "talverio":
                    tree.AddNode("", "CassetteMicrowriter", "CassetteMicrowriter", "", "");
                    tree.AddNode("", "SlideMicrowriter", "SlideMicrowriter", "", "");
                    tree.AddNode("", "SlideLaserwriter", "SlideLaserwriter", "", "");
                    tree.AddNode("", "PDA", "PDA", "", "");
                    break;
            }

            if (Moniter.thisMoniter != null)
            {
                foreach (ObjectCollections.Device d in Moniter.thisMoniter.devices)
                {
                    tree.AddNode(d.Type, "device" + d.id.ToString(), d.Name, "", "");
                }
                // Sorting orders nodes by text and happens only when a monitor is loaded.
                tvDevices.Sort();
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Clears the grid first. Selecting a type root leaves the grid empty without changing
        /// Moniter.selectedDevice or the toolbar.
        /// </summary>
        private void tvDevices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            pgDevice.SelectedObject = null;
            if (e.Node != null)
            {
                if (e.Node.Parent == null) //it's the root node
                {
                }
                else
                {
                    if (e.Node.Parent.Parent == null)
                    {
                        // Looks the device up by the node key minus its six-character "device"
                        // prefix, as Remove does.
                        pgDevice.SelectedObject = (ObjectCollections.Device)Moniter.thisMoniter.devices.FromID(e.Node.Name.Substring(6));
                        Moniter.selectedDevice = (ObjectCollections.Device)pgDevice.SelectedObject;
                        DrawMainButtons();
                    }
                }
            }
        }
        #endregion

        private void pgDevice_SelectedObjectsChanged(object sender, EventArgs e)
        {
            collapsed = true;
        }

        /// <summary>
        /// Collapses each expandable child of the newly selected grid item, so nested device
        /// properties start folded.
        /// </summary>
        private void pgDevice_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (e.NewSelection.GridItems.Count > 0)
            {
                foreach (GridItem gi in e.NewSelection.GridItems)
                {
                    if (gi.Expandable) gi.Expanded = false;
                }
            }
        }

        /// <summary>
        /// Saves and drops the shared device selection whenever focus leaves the control.
        /// </summary>
        private void ConfigureDevicesControl_Leave(object sender, EventArgs e)
        {
            Moniter.SaveAll();
            Moniter.selectedDevice = null;
        }

        /// <summary>
        /// Saves on close as well, in case the control closes without losing focus first.
        /// </summary>
        public override void CloseControl()
        {
            Moniter.SaveAll();
            Moniter.selectedDevice = null;
        }

    }

}
