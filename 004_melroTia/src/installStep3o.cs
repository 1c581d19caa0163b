/*
 * Uploads a firmware hex file to ten modules in turn, as a wizard page whose Next button stays
 * disabled until the upload ends. Load starts a timer whose single tick runs UploadAxisSoftware
 * and records STATUS_OK or STATUS_FAIL. For each module, LoadHex parses the file into parallel
 * lists of byte values and present-flags. uploadAxisSoftware then sends these in 64-byte blocks
 * through SendBlock, which writes each block, reads it back and compares it. The field dataptr is
 * shared: it tracks the address while parsing and the send position while uploading, so loading
 * must finish before sending starts.
 */
namespace melroTia {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class installStep3o : System.Windows.Forms.UserControl {
        public const int STATUS_OK = 0;
        public const int STATUS_FAIL = 1;

        private System.Windows.Forms.Label txtNext;
        private System.Windows.Forms.Timer timer1;
        public System.Windows.Forms.Button btnNext = null;
        /// <summary>
        /// Stays STATUS_OK until the timer tick stores the upload result; GetStatus returns it.
        /// </summary>
        public int status = STATUS_OK;
        private System.Windows.Forms.ProgressBar progress1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtStatus;
        public bool verify = false;
        /// <summary>
        /// Data records whose start address is above this are skipped by ParseHex.
        /// uploadAxisSoftware sets it to 65535 before every load.
        /// </summary>
        public long maxCode = 30720;
        private System.Windows.Forms.ProgressBar progress2;
        /// <summary>
        /// During parsing, the next device address to fill. During sending, the index of the next
        /// datalist entry to send.
        /// </summary>
        private int dataptr = 0;
        public int retrycount = 0;
        /// <summary>
        /// datalist holds byte values and datastat holds the parallel flags: 1 means the byte came
        /// from the file, 0 means it is gap filler. Entry 0 belongs at device address startAddress.
        /// </summary>
        private System.Collections.ArrayList datalist = new System.Collections.ArrayList();
        private System.Collections.ArrayList datastat = new System.Collections.ArrayList();
        public string versionAxis = "";
        /// <summary>
        /// Device address of datalist[0]; block n is written to startAddress + n * 64.
        /// </summary>
        public UInt16 startAddress = 0x600;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblStep4Text;
        private System.Windows.Forms.Label lblStep1;
        private System.Windows.Forms.Label lblStep1Text;
        private System.Windows.Forms.Label lblStep3Text;
        private System.Windows.Forms.Label lblStep2;
        private System.Windows.Forms.Label lblStep3;

        private System.ComponentModel.IContainer components = null;

        public installStep3o(System.Windows.Forms.Button btnNext,string versionAxis) {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.btnNext = btnNext;
            this.versionAxis = versionAxis;
        }
        public int GetStatus() {
            return status;
            }
        private void timer1_Tick(object sender, System.EventArgs e) {
            // Stopped first so the upload runs once. Next is re-enabled whether the upload passed
            // or failed.
            timer1.Stop();
            // upload
            if (UploadAxisSoftware()) {
                status = STATUS_OK;
            }
            else {
                status = STATUS_FAIL;
            }
            btnNext.Enabled = true;
            txtNext.Visible = true;
        }

        /// <summary>
        /// Uploads modules in the fixed order 7, 8, 0, 5, 6, 3, 2, 1, 4, 9, advancing progress1 by
        /// one per module out of 10. It stops at the first failure, leaving txtStatus naming the
        /// module that failed.
        /// </summary>
        public bool UploadAxisSoftware() {
            progress1.Maximum = 10;
            progress1.Minimum = 0;
            progress1.Value = 0;
            progress1.Update();
            txtStatus.Text = "Updating Axis 1...";
            txtStatus.Update();
            if (uploadAxisSoftware(7)) {
                progress1.Value += 1;
                txtStatus.Text = "Updating Axis 2...";
                txtStatus.Update();
                if (uploadAxisSoftware(8)) {
                    progress1.Value += 1;
                    txtStatus.Text = "Updating Conveyor...";
                    txtStatus.Update();
                    if (uploadAxisSoftware(0)) {
                        progress1.Value += 1;
                        txtStatus.Text = "Updating Dispense Arm...";
                        txtStatus.Update();
                        if (uploadAxisSoftware(5)) {
                            progress1.Value += 1;
                            txtStatus.Text = "Updating Carousel...";
                            txtStatus.Update();
                            if (uploadAxisSoftware(6)) {
                                progress1.Value += 1;
                                txtStatus.Text = "Updating Flipover...";
                                txtStatus.Update();
                                if (uploadAxisSoftware(3)) {
                                    progress1.Value += 1;
                                    txtStatus.Text = "Updating PrintHead X...";
                                    txtStatus.Update();
                                    if (uploadAxisSoftware(2)) {
                                        progress1.Value += 1;
                                        txtStatus.Text = "Updating PrintHead Y...";
                                        txtStatus.Update();
                                        if (uploadAxisSoftware(1)) {
                                            progress1.Value += 1;
                                            txtStatus.Text = "Updating Tape...";
                                            txtStatus.Update();
                                            if (uploadAxisSoftware(4)) {
                                                progress1.Value += 1;
                                                txtStatus.Text = "Updating Clamp...";
                                                txtStatus.Update();
                                                if (uploadAxisSoftware(9)) {
                                                    progress1.Value += 1;
                                                    txtStatus.Text = "Update complete.";
                                                    txtStatus.Update();
                                                    return true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// The same hex file is reloaded for every module, so each call rebuilds datalist from
        /// scratch before sending.
        /// </summary>
        public bool uploadAxisSoftware(byte moduleID) {
            // Starting at startAddress means ParseHex pads only the gap above that address, not
            // from address 0.
            dataptr = startAddress;
            maxCode = 65535;
            string filename = "PMAXIS_" + versionAxis + ".hex";
            filename = Common.myConstants.folderProgramRoot + filename;
            if (!LoadHex(filename))
                return false;
            // Resets the shared cursor from a parse address to a send index.
            dataptr = 0;
            UInt16 blocknum = 0;
            if (progress2 != null) {
                // Rounded up to whole blocks. For example, 130 bytes gives (2 + 1) * 64 = 192,
                // which matches three blocks of 64 progress steps.
                progress2.Maximum = (datalist.Count / 64 + 1) * 64;
                progress2.Minimum = 0;
                }
            // attempt to write and verify
            bool retrying = false;
            // Index where the current block began, so a failed verify can resend that same block.
            UInt16 blocklast = (UInt16)(dataptr);
            retrycount = 0;
            // Each SendBlock call advances dataptr by up to 64, and the loop ends once every
            // parsed byte has been sent and verified.
            while (dataptr < this.datalist.Count) {
                int sendresult = SendBlock(blocknum, retrying, moduleID);
                switch (sendresult) {
                    case -1: {// fail
                            if (progress2 != null) {
                                progress2.Value = 0;
                                progress2.Visible = false;
                                }
                            MessageBox.Show("Upload failed!");
                            return false;
                        }
                    case 0: {// OK
                            retrycount = 0;
                            blocklast = (UInt16)(dataptr);
                            retrying = false;
                            blocknum++;
                        }
                        break;
                    // Rewinds to the block start and keeps blocknum, so the same device address is
                    // rewritten. retrying stops progress2 from counting the block twice.
                    case -2: {// retry
                            retrycount++;
                            dataptr = blocklast;
                            retrying = true;
                        }
                        break;
                    }
                }
            if (progress2 != null) {
                progress2.Value = 0;
                }
            return true;
            }

        /// <summary>
        /// Returns 0 when the block is sent, -1 on a send or open error, and -2 when the read-back
        /// differs. The port is opened and closed for each block.
        /// </summary>
        private int SendBlock(UInt16 blocknum, bool retrying, byte moduleID) {
            //Program Write
            if (!ObjectCollections.PrintMate.Open())
                return -1;
            Common.Command cmdw = new Common.Command((byte)34);
            cmdw.Add((byte)0x43); //'C'
            cmdw.Add(moduleID);
            // For example, block 2 goes to 0x600 + 128 = 0x680.
            cmdw.Add(Convert.ToUInt16(startAddress + blocknum * 64));
            int lastByteToSend = 0;
            while (dataptr < datalist.Count && lastByteToSend < 64) {
                // Addresses the file did not cover are sent as 0xFF.
                if (datastat[dataptr].ToString() == "1") {
                    cmdw.Add(Convert.ToByte((datalist[dataptr])));
                    }
                else {
                    cmdw.Add((byte)0xFF);
                    }
                if (!retrying && progress2 != null)
                    progress2.Value += 1;
                dataptr++;
                lastByteToSend++;
                }
            // Pads the last, short block with 0xFF so every write carries exactly 64 data bytes.
            while (lastByteToSend < 64) {
                cmdw.Add((byte)0xFF);
                if (!retrying && progress2 != null)
                    progress2.Value += 1;
                lastByteToSend++;
                }
            Byte s = 0;
            if (!ObjectCollections.PrintMate.SendCommandReturnByte(cmdw.buffer, 2000, ref s)) {
                ObjectCollections.PrintMate.Close();
                MessageBox.Show("Error writing block");
                return -1;
                }
            //Program read
            Common.Command cmdrr = new Common.Command((byte)35);
            cmdrr.Add((byte)3);
            cmdrr.Add(moduleID);
            cmdrr.Add(Convert.ToUInt16(startAddress + blocknum * 64));
            if (!ObjectCollections.PrintMate.SendCommand(cmdrr.buffer)) {
                ObjectCollections.PrintMate.Close();
                MessageBox.Show("Error reading block");
                return -1;
                }
            Byte[] x = new Byte[64];
            if (ObjectCollections.PrintMate.ReadBytes(64, 1000, ref x)) {
                for (int i = 0; i < 64; i++) {
                    // Index 5 is taken as where the 64 data bytes start in cmdw.buffer, so each
                    // byte read back is compared with the byte just sent.
                    if (cmdw.buffer[i + 5] != x[i]) {
                        ObjectCollections.PrintMate.Close();
                        MessageBox.Show("Error verifying block");
                        return -2; //retry
                        }
                    }
                ObjectCollections.PrintMate.Close();
                }
            return 0; //no retry needed
            }

        /// <summary>
        /// Parses one Intel HEX line: the count is at characters 1-2, the address at 3-6, the
        /// record type at 7-8 and the data from 9. Only non-empty type-0 data records are used;
        /// other records, including extended-address records, are skipped, so only the 16-bit
        /// address field places data.
        /// </summary>
        private void ParseHex(string s) {
            // : 00 0000 01 FF
            if (s.Length == 0 || s[0] != ':')
                return;
            int bytes = int.Parse(s.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            if (bytes > 0) {
                int rectyp = int.Parse(s.Substring(7, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                if (rectyp == 0) {
                    long addr = long.Parse(s.Substring(3, 4), System.Globalization.NumberStyles.AllowHexSpecifier);
                    if (addr > maxCode) {
                        return;
                        }
                    // Fills gaps with flagged 0xFF bytes. For example, with dataptr at 0x600 and a
                    // record at 0x610, 16 fillers are added first. A record below dataptr gets no
                    // padding and is appended at the current position.
                    while (dataptr < addr) {
                        datalist.Add(0xFF);
                        datastat.Add(0);
                        dataptr++;
                        }
                    int b;
                    for (int i = 0; i < bytes; i++) {
                        b = int.Parse(s.Substring(9 + i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                        datalist.Add(b);
                        datastat.Add(1);
                        dataptr++;
                        }
                    }
                }
            }
        /// <summary>
        /// Returns false when the file does not exist, leaving both lists empty.
        /// </summary>
        private bool LoadHex(string filename) {
            bool r = false;
            datalist.Clear();
            datastat.Clear();
            if (System.IO.File.Exists(filename)) {
                System.IO.StreamReader hex = System.IO.File.OpenText(filename);
                if (hex != null) {
                    string s = hex.ReadLine();
                    while (s != null) {
                        ParseHex(s);
                        s = hex.ReadLine();
                        }
                    hex.Close();
                    r = true;
                    }
                }
            return r;
            }
        private void installStep3o_Load(object sender, System.EventArgs e) {
            // Next stays disabled from the moment the page loads until the timer tick finishes the
            // upload.
            btnNext.Enabled = false;
            timer1.Start();
            }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                    }
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.txtNext = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.progress1 = new System.Windows.Forms.ProgressBar();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.progress2 = new System.Windows.Forms.ProgressBar();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblStep4Text = new System.Windows.Forms.Label();
            this.lblStep1 = new System.Windows.Forms.Label();
            this.lblStep1Text = new System.Windows.Forms.Label();
            this.lblStep3Text = new System.Windows.Forms.Label();
            this.lblStep2 = new System.Windows.Forms.Label();
            this.lblStep3 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtNext
            // 
            this.txtNext.AutoSize = true;
            this.txtNext.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNext.ForeColor = System.Drawing.Color.Black;
            this.txtNext.Location = new System.Drawing.Point(489, 308);
            this.txtNext.Name = "txtNext";
            this.txtNext.Size = new System.Drawing.Size(139, 15);
            this.txtNext.TabIndex = 23;
            this.txtNext.Text = "Click Next to continue...";
            this.txtNext.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // progress1
            // 
            this.progress1.Location = new System.Drawing.Point(6, 19);
            this.progress1.Name = "progress1";
            this.progress1.Size = new System.Drawing.Size(355, 23);
            this.progress1.TabIndex = 25;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.progress2);
            this.groupBox2.Controls.Add(this.txtStatus);
            this.groupBox2.Controls.Add(this.progress1);
            this.groupBox2.Location = new System.Drawing.Point(142, 148);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(367, 125);
            this.groupBox2.TabIndex = 26;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Uploading axis firmware";
            // 
            // progress2
            // 
            this.progress2.Location = new System.Drawing.Point(6, 48);
            this.progress2.Name = "progress2";
            this.progress2.Size = new System.Drawing.Size(355, 23);
            this.progress2.TabIndex = 27;
            // 
            // txtStatus
            // 
            this.txtStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStatus.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtStatus.Location = new System.Drawing.Point(6, 86);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(355, 14);
            this.txtStatus.TabIndex = 26;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lblStep4Text);
            this.groupBox1.Controls.Add(this.lblStep1);
            this.groupBox1.Controls.Add(this.lblStep1Text);
            this.groupBox1.Controls.Add(this.lblStep3Text);
            this.groupBox1.Controls.Add(this.lblStep2);
            this.groupBox1.Controls.Add(this.lblStep3);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(6, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(644, 111);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Update Axis firmware";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.LightGray;
            this.label2.Location = new System.Drawing.Point(101, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 50);
            this.label2.TabIndex = 13;
            this.label2.Text = "Confirm Program Mode";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.LightGray;
            this.label4.Location = new System.Drawing.Point(101, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 19);
            this.label4.TabIndex = 12;
            this.label4.Text = "ii";
            // 
            // lblStep4Text
            // 
            this.lblStep4Text.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStep4Text.ForeColor = System.Drawing.Color.DarkGray;
            this.lblStep4Text.Location = new System.Drawing.Point(288, 46);
            this.lblStep4Text.Name = "lblStep4Text";
            this.lblStep4Text.Size = new System.Drawing.Size(70, 50);
            this.lblStep4Text.TabIndex = 7;
            this.lblStep4Text.Text = "Apply new firmware";
            // 
            // lblStep1
            // 
            this.lblStep1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStep1.ForeColor = System.Drawing.Color.LightGray;
            this.lblStep1.Location = new System.Drawing.Point(8, 23);
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.Size = new System.Drawing.Size(70, 19);
            this.lblStep1.TabIndex = 0;
            this.lblStep1.Text = "i";
            // 
            // lblStep1Text
            // 
            this.lblStep1Text.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStep1Text.ForeColor = System.Drawing.Color.LightGray;
            this.lblStep1Text.Location = new System.Drawing.Point(8, 46);
            this.lblStep1Text.Name = "lblStep1Text";
            this.lblStep1Text.Size = new System.Drawing.Size(70, 50);
            this.lblStep1Text.TabIndex = 1;
            this.lblStep1Text.Text = "Printer in Program Mode";
            // 
            // lblStep3Text
            // 
            this.lblStep3Text.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStep3Text.ForeColor = System.Drawing.Color.Black;
            this.lblStep3Text.Location = new System.Drawing.Point(194, 46);
            this.lblStep3Text.Name = "lblStep3Text";
            this.lblStep3Text.Size = new System.Drawing.Size(70, 50);
            this.lblStep3Text.TabIndex = 5;
            this.lblStep3Text.Text = "Upload Axis firmware";
            // 
            // lblStep2
            // 
            this.lblStep2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStep2.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblStep2.Location = new System.Drawing.Point(194, 23);
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.Size = new System.Drawing.Size(70, 19);
            this.lblStep2.TabIndex = 2;
            this.lblStep2.Text = "iii";
            // 
            // lblStep3
            // 
            this.lblStep3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStep3.ForeColor = System.Drawing.Color.DarkGray;
            this.lblStep3.Location = new System.Drawing.Point(287, 23);
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.Size = new System.Drawing.Size(70, 19);
            this.lblStep3.TabIndex = 4;
            this.lblStep3.Text = "iv";
            // 
            // installStep3o
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.txtNext);
            this.Name = "installStep3o";
            this.Size = new System.Drawing.Size(650, 330);
            this.Load += new System.EventHandler(this.installStep3o_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
