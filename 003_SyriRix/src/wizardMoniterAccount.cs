/*
 * A multi-page Windows Forms wizard that either connects to an existing account or creates a new
 * one, then adds a named moniter under one of that account's sub accounts. An existing account can
 * be a local Access file or a remote SQL Server picked by a key. Each step is a TabPage in
 * tabMain. btnNext_Click switches on the selected page's Text: it validates the page through a
 * Check method, then picks the next page and pushes the page it leaves onto tabHistory so
 * btnBack_Click can pop it. The steps build the static ConnectionInfo.connectionSystem and
 * connectionData objects one piece at a time, and later Check methods cast and fill objects that
 * earlier steps created, so page order matters. Every successful path syncs and loads the Account
 * and Moniter collections and fills the sub account list; doNewMoniter then saves the moniter, and
 * the wizard closes with OK, or with Cancel from a failure page.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;                  // added to the project, to be able to access database

using System.IO;                    // to be able to access text files
using System.Data.OleDb;            // to be able to access Microsoft Access databases.

using Common;
using newDB;
using Synchronise;
using ObjectCollections;

using LicenceProtector;

namespace SyriRix
{
	/// <summary>
	/// Wizard for adding a new Moniter based on a different machine.
	/// </summary>
    
	public class wizardMoniterAccount : System.Windows.Forms.Form
	{
		/// <summary>
		/// Hosts every wizard page as a TabPage. Each page's Text is set to its field name in
		/// InitializeComponent, and that Text is the key btnNext_Click and btnBack_Click switch on,
		/// so changing a page's Text without changing the matching case labels breaks navigation.
		/// </summary>
		private melroTia.WizardPages tabMain;
		private System.Windows.Forms.TabPage tabExistingLocalAccountConnect;
		private System.Windows.Forms.TabPage tabExistingOrNewAccount;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtELAUsername;
		private System.Windows.Forms.RadioButton rdoExistingAccount;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rdoNewAccount;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabPage tabLocalAccountFail;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TabPage tabTalverioConnect;
		private System.Windows.Forms.TabPage tabExistingRemoteAccountConnect;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TabPage tabNewAccount;
		private System.Windows.Forms.Panel panel8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TabPage tabExistingAccountConnection;
		private System.Windows.Forms.Panel panel9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TabPage tabRemoteAccountFail;
		private System.Windows.Forms.Panel panel10;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox txtELAPassword;
		private System.Windows.Forms.TextBox txtELADBPath;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Button btnNewMoniterEdit;
		private System.Windows.Forms.Label label18;
		/// <summary>
		/// btnNext_Click reads txtKeyR1 to choose a credential set and compares txtKeyR4 with
		/// "create" to decide whether to create an account before syncing.
		/// </summary>
		private System.Windows.Forms.TextBox txtKeyR4;
		private System.Windows.Forms.TextBox txtKeyR3;
		private System.Windows.Forms.TextBox txtKeyR2;
		private System.Windows.Forms.TextBox txtKeyR1;
		private System.Windows.Forms.TextBox txtNewAccountPassword;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox txtNewAccountUsername;
		private System.Windows.Forms.RadioButton rdoExistingAccountConnectionRemote;
		private System.Windows.Forms.RadioButton rdoExistingAccountConnectionLocal;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TabPage tabNewAdminDBSQLData;
		private System.Windows.Forms.TabPage tabNewMoniter;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.ComboBox cbMoniterSubAccount;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox txtMoniterName;
		private System.Windows.Forms.TabPage tabNewAccountLocalFail;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Panel panel11;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TextBox txtNewAccountSubAccount;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.TabPage tabNewMoniterFail;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Panel panel12;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.TabPage tabNewMoniterOK;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Panel panel13;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.TabPage tabNewDBAccessSystem;
		private System.Windows.Forms.TabPage tabNewDBSQLData;
		private System.Windows.Forms.Panel panel14;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.TextBox txtAccessSystemPath;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Panel panel15;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Button btnAccessSystemEdit;
		private System.Windows.Forms.TabPage tabDBCombination;
		private System.Windows.Forms.Panel panel16;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.Label label36;
		/// <summary>
		/// These six buttons sit in three group boxes. groupBox1 holds the System row, groupBox2
		/// the Data row and groupBox3 the System-and-Data row. By their positions, the LA buttons
		/// sit under the Access column, rdoRSData under SQL Server, and rdoLSystem and rdoLBoth
		/// under the third column. Exclusion is automatic only inside one group box, so the Click
		/// handlers enforce the rules across rows.
		/// </summary>
		private System.Windows.Forms.RadioButton rdoRSData;
		private System.Windows.Forms.RadioButton rdoLSystem;
		private System.Windows.Forms.RadioButton rdoLABoth;
		private System.Windows.Forms.RadioButton rdoLAData;
		private System.Windows.Forms.RadioButton rdoLASystem;
		private System.Windows.Forms.RadioButton rdoLBoth;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TabPage tabNewDBAccessData;
		private System.Windows.Forms.Button tabAccessDataBrowse;
		private System.Windows.Forms.TextBox txtAccessDataPath;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.Panel panel17;
		private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox textBox9;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.TextBox textBox10;
        private System.Windows.Forms.Panel panel18;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.TextBox txtKey4;
        private System.Windows.Forms.TextBox txtKey3;
        private System.Windows.Forms.TextBox txtKey2;
        private System.Windows.Forms.TextBox txtKey1;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtSQLIPAddress;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.TextBox txtSQLAdminUsername;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.TextBox txtSQLAdminPassword;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox txtSQLUsername;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox txtSQLPassword;
        private System.Windows.Forms.TextBox txtSQLDatabase;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TabPage tabNewLTDBDetails;
        private System.Windows.Forms.TextBox txtLTUsername;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Panel panel20;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.TextBox txtLTPassword;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel19;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label44;
		private System.Windows.Forms.TabPage tabNewDBAccessBoth;
		private System.Windows.Forms.Button tabAccessBothBrowse;
		private System.Windows.Forms.TextBox txtAccessBothPath;
		private System.Windows.Forms.Label label55;
		private System.Windows.Forms.Panel panel21;
		private System.Windows.Forms.Label label56;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on explicit disposal; the base call runs on
			// both paths so the form's own resources are freed.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardMoniterAccount));
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label50 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.textBox10 = new System.Windows.Forms.TextBox();
            this.panel18 = new System.Windows.Forms.Panel();
            this.label52 = new System.Windows.Forms.Label();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.panel19 = new System.Windows.Forms.Panel();
            this.label38 = new System.Windows.Forms.Label();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.tabMain = new melroTia.WizardPages();
            this.tabExistingOrNewAccount = new System.Windows.Forms.TabPage();
            this.rdoNewAccount = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.rdoExistingAccount = new System.Windows.Forms.RadioButton();
            this.tabDBCombination = new System.Windows.Forms.TabPage();
            this.label34 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rdoLBoth = new System.Windows.Forms.RadioButton();
            this.rdoLABoth = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdoLAData = new System.Windows.Forms.RadioButton();
            this.rdoRSData = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdoLSystem = new System.Windows.Forms.RadioButton();
            this.rdoLASystem = new System.Windows.Forms.RadioButton();
            this.label43 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.panel16 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.tabNewDBAccessSystem = new System.Windows.Forms.TabPage();
            this.btnAccessSystemEdit = new System.Windows.Forms.Button();
            this.txtAccessSystemPath = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.panel15 = new System.Windows.Forms.Panel();
            this.label33 = new System.Windows.Forms.Label();
            this.tabNewDBAccessData = new System.Windows.Forms.TabPage();
            this.tabAccessDataBrowse = new System.Windows.Forms.Button();
            this.txtAccessDataPath = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.panel17 = new System.Windows.Forms.Panel();
            this.label48 = new System.Windows.Forms.Label();
            this.tabNewDBAccessBoth = new System.Windows.Forms.TabPage();
            this.tabAccessBothBrowse = new System.Windows.Forms.Button();
            this.txtAccessBothPath = new System.Windows.Forms.TextBox();
            this.label55 = new System.Windows.Forms.Label();
            this.panel21 = new System.Windows.Forms.Panel();
            this.label56 = new System.Windows.Forms.Label();
            this.tabNewAdminDBSQLData = new System.Windows.Forms.TabPage();
            this.txtSQLIPAddress = new System.Windows.Forms.TextBox();
            this.label59 = new System.Windows.Forms.Label();
            this.txtSQLAdminUsername = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label61 = new System.Windows.Forms.Label();
            this.label60 = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.txtSQLAdminPassword = new System.Windows.Forms.TextBox();
            this.tabNewDBSQLData = new System.Windows.Forms.TabPage();
            this.txtSQLUsername = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.panel14 = new System.Windows.Forms.Panel();
            this.label29 = new System.Windows.Forms.Label();
            this.txtSQLPassword = new System.Windows.Forms.TextBox();
            this.txtSQLDatabase = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.tabNewLTDBDetails = new System.Windows.Forms.TabPage();
            this.txtLTUsername = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.panel20 = new System.Windows.Forms.Panel();
            this.label47 = new System.Windows.Forms.Label();
            this.txtLTPassword = new System.Windows.Forms.TextBox();
            this.label53 = new System.Windows.Forms.Label();
            this.tabNewAccount = new System.Windows.Forms.TabPage();
            this.txtNewAccountSubAccount = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtNewAccountPassword = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.txtNewAccountUsername = new System.Windows.Forms.TextBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.tabTalverioConnect = new System.Windows.Forms.TabPage();
            this.txtKey4 = new System.Windows.Forms.TextBox();
            this.txtKey3 = new System.Windows.Forms.TextBox();
            this.txtKey2 = new System.Windows.Forms.TextBox();
            this.txtKey1 = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.tabExistingLocalAccountConnect = new System.Windows.Forms.TabPage();
            this.btnNewMoniterEdit = new System.Windows.Forms.Button();
            this.txtELADBPath = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtELAPassword = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.txtELAUsername = new System.Windows.Forms.TextBox();
            this.tabLocalAccountFail = new System.Windows.Forms.TabPage();
            this.label18 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.tabExistingRemoteAccountConnect = new System.Windows.Forms.TabPage();
            this.txtKeyR4 = new System.Windows.Forms.TextBox();
            this.txtKeyR3 = new System.Windows.Forms.TextBox();
            this.txtKeyR2 = new System.Windows.Forms.TextBox();
            this.txtKeyR1 = new System.Windows.Forms.TextBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.tabExistingAccountConnection = new System.Windows.Forms.TabPage();
            this.rdoExistingAccountConnectionRemote = new System.Windows.Forms.RadioButton();
            this.rdoExistingAccountConnectionLocal = new System.Windows.Forms.RadioButton();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.tabRemoteAccountFail = new System.Windows.Forms.TabPage();
            this.label11 = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.tabNewMoniter = new System.Windows.Forms.TabPage();
            this.cbMoniterSubAccount = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtMoniterName = new System.Windows.Forms.TextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.tabNewAccountLocalFail = new System.Windows.Forms.TabPage();
            this.label22 = new System.Windows.Forms.Label();
            this.panel11 = new System.Windows.Forms.Panel();
            this.label23 = new System.Windows.Forms.Label();
            this.tabNewMoniterFail = new System.Windows.Forms.TabPage();
            this.label25 = new System.Windows.Forms.Label();
            this.panel12 = new System.Windows.Forms.Panel();
            this.label26 = new System.Windows.Forms.Label();
            this.tabNewMoniterOK = new System.Windows.Forms.TabPage();
            this.label27 = new System.Windows.Forms.Label();
            this.panel13 = new System.Windows.Forms.Panel();
            this.label28 = new System.Windows.Forms.Label();
            this.panel18.SuspendLayout();
            this.panel19.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabExistingOrNewAccount.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabDBCombination.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel16.SuspendLayout();
            this.tabNewDBAccessSystem.SuspendLayout();
            this.panel15.SuspendLayout();
            this.tabNewDBAccessData.SuspendLayout();
            this.panel17.SuspendLayout();
            this.tabNewDBAccessBoth.SuspendLayout();
            this.panel21.SuspendLayout();
            this.tabNewAdminDBSQLData.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tabNewDBSQLData.SuspendLayout();
            this.panel14.SuspendLayout();
            this.tabNewLTDBDetails.SuspendLayout();
            this.panel20.SuspendLayout();
            this.tabNewAccount.SuspendLayout();
            this.panel8.SuspendLayout();
            this.tabTalverioConnect.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tabExistingLocalAccountConnect.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabLocalAccountFail.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabExistingRemoteAccountConnect.SuspendLayout();
            this.panel6.SuspendLayout();
            this.tabExistingAccountConnection.SuspendLayout();
            this.panel9.SuspendLayout();
            this.tabRemoteAccountFail.SuspendLayout();
            this.panel10.SuspendLayout();
            this.tabNewMoniter.SuspendLayout();
            this.panel7.SuspendLayout();
            this.tabNewAccountLocalFail.SuspendLayout();
            this.panel11.SuspendLayout();
            this.tabNewMoniterFail.SuspendLayout();
            this.panel12.SuspendLayout();
            this.tabNewMoniterOK.SuspendLayout();
            this.panel13.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(403, 312);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            this.btnBack.Enabled = false;
            this.btnBack.Location = new System.Drawing.Point(241, 312);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 2;
            this.btnBack.Text = "Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(322, 312);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(10, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(280, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "Add Single object or use From - To";
            this.label2.UseCompatibleTextRendering = true;
            // 
            // textBox8
            // 
            this.textBox8.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.textBox8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox8.Location = new System.Drawing.Point(150, 180);
            this.textBox8.Name = "textBox8";
            this.textBox8.ReadOnly = true;
            this.textBox8.Size = new System.Drawing.Size(193, 20);
            this.textBox8.TabIndex = 27;
            // 
            // label49
            // 
            this.label49.Location = new System.Drawing.Point(71, 176);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(58, 44);
            this.label49.TabIndex = 26;
            this.label49.Text = "Name and location:";
            // 
            // textBox9
            // 
            this.textBox9.BackColor = System.Drawing.Color.LightYellow;
            this.textBox9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox9.Location = new System.Drawing.Point(150, 148);
            this.textBox9.Name = "textBox9";
            this.textBox9.Size = new System.Drawing.Size(193, 20);
            this.textBox9.TabIndex = 25;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(349, 178);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(59, 23);
            this.button2.TabIndex = 28;
            this.button2.Text = "Browse...";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(71, 152);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(56, 13);
            this.label50.TabIndex = 24;
            this.label50.Text = "Password:";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(71, 119);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(58, 13);
            this.label51.TabIndex = 22;
            this.label51.Text = "Username:";
            // 
            // textBox10
            // 
            this.textBox10.BackColor = System.Drawing.Color.LightYellow;
            this.textBox10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox10.Location = new System.Drawing.Point(150, 115);
            this.textBox10.Name = "textBox10";
            this.textBox10.Size = new System.Drawing.Size(193, 20);
            this.textBox10.TabIndex = 21;
            // 
            // panel18
            // 
            this.panel18.BackColor = System.Drawing.Color.White;
            this.panel18.Controls.Add(this.label52);
            this.panel18.Location = new System.Drawing.Point(1, 0);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(483, 60);
            this.panel18.TabIndex = 20;
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label52.ForeColor = System.Drawing.Color.Blue;
            this.label52.Location = new System.Drawing.Point(10, 23);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(381, 23);
            this.label52.TabIndex = 0;
            this.label52.Text = "Enter new System access database details...";
            this.label52.UseCompatibleTextRendering = true;
            // 
            // textBox5
            // 
            this.textBox5.BackColor = System.Drawing.Color.LightYellow;
            this.textBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox5.Location = new System.Drawing.Point(184, 149);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(193, 20);
            this.textBox5.TabIndex = 38;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(124, 182);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(56, 13);
            this.label12.TabIndex = 41;
            this.label12.Text = "Password:";
            // 
            // panel19
            // 
            this.panel19.BackColor = System.Drawing.Color.White;
            this.panel19.Controls.Add(this.label38);
            this.panel19.Location = new System.Drawing.Point(1, 0);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(483, 60);
            this.panel19.TabIndex = 10;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label38.ForeColor = System.Drawing.Color.Blue;
            this.label38.Location = new System.Drawing.Point(10, 23);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(350, 23);
            this.label38.TabIndex = 0;
            this.label38.Text = "Enter new SQL server database details...";
            this.label38.UseCompatibleTextRendering = true;
            // 
            // textBox6
            // 
            this.textBox6.BackColor = System.Drawing.Color.LightYellow;
            this.textBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox6.Location = new System.Drawing.Point(184, 179);
            this.textBox6.Name = "textBox6";
            this.textBox6.Size = new System.Drawing.Size(193, 20);
            this.textBox6.TabIndex = 39;
            // 
            // textBox7
            // 
            this.textBox7.BackColor = System.Drawing.Color.LightYellow;
            this.textBox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox7.ForeColor = System.Drawing.Color.Black;
            this.textBox7.Location = new System.Drawing.Point(184, 118);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new System.Drawing.Size(193, 20);
            this.textBox7.TabIndex = 4;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(122, 152);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(58, 13);
            this.label39.TabIndex = 40;
            this.label39.Text = "Username:";
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(95, 121);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(85, 13);
            this.label44.TabIndex = 37;
            this.label44.Text = "Database name:";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabExistingOrNewAccount);
            this.tabMain.Controls.Add(this.tabDBCombination);
            this.tabMain.Controls.Add(this.tabNewDBAccessSystem);
            this.tabMain.Controls.Add(this.tabNewDBAccessData);
            this.tabMain.Controls.Add(this.tabNewDBAccessBoth);
            this.tabMain.Controls.Add(this.tabNewAdminDBSQLData);
            this.tabMain.Controls.Add(this.tabNewDBSQLData);
            this.tabMain.Controls.Add(this.tabNewLTDBDetails);
            this.tabMain.Controls.Add(this.tabNewAccount);
            this.tabMain.Controls.Add(this.tabTalverioConnect);
            this.tabMain.Controls.Add(this.tabExistingLocalAccountConnect);
            this.tabMain.Controls.Add(this.tabLocalAccountFail);
            this.tabMain.Controls.Add(this.tabExistingRemoteAccountConnect);
            this.tabMain.Controls.Add(this.tabExistingAccountConnection);
            this.tabMain.Controls.Add(this.tabRemoteAccountFail);
            this.tabMain.Controls.Add(this.tabNewMoniter);
            this.tabMain.Controls.Add(this.tabNewAccountLocalFail);
            this.tabMain.Controls.Add(this.tabNewMoniterFail);
            this.tabMain.Controls.Add(this.tabNewMoniterOK);
            this.tabMain.Location = new System.Drawing.Point(-4, -1);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(493, 307);
            this.tabMain.TabIndex = 0;
            // 
            // tabExistingOrNewAccount
            // 
            this.tabExistingOrNewAccount.Controls.Add(this.rdoNewAccount);
            this.tabExistingOrNewAccount.Controls.Add(this.panel1);
            this.tabExistingOrNewAccount.Controls.Add(this.rdoExistingAccount);
            this.tabExistingOrNewAccount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabExistingOrNewAccount.Location = new System.Drawing.Point(4, 22);
            this.tabExistingOrNewAccount.Name = "tabExistingOrNewAccount";
            this.tabExistingOrNewAccount.Padding = new System.Windows.Forms.Padding(3);
            this.tabExistingOrNewAccount.Size = new System.Drawing.Size(485, 281);
            this.tabExistingOrNewAccount.TabIndex = 1;
            this.tabExistingOrNewAccount.Text = "tabExistingOrNewAccount";
            this.tabExistingOrNewAccount.UseVisualStyleBackColor = true;
            // 
            // rdoNewAccount
            // 
            this.rdoNewAccount.AutoSize = true;
            this.rdoNewAccount.Location = new System.Drawing.Point(182, 163);
            this.rdoNewAccount.Name = "rdoNewAccount";
            this.rdoNewAccount.Size = new System.Drawing.Size(100, 17);
            this.rdoNewAccount.TabIndex = 2;
            this.rdoNewAccount.Text = "A new account.";
            this.rdoNewAccount.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(483, 60);
            this.panel1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(10, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(439, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Which account do you want to add this moniter to?";
            this.label1.UseCompatibleTextRendering = true;
            // 
            // rdoExistingAccount
            // 
            this.rdoExistingAccount.AutoSize = true;
            this.rdoExistingAccount.Checked = true;
            this.rdoExistingAccount.Location = new System.Drawing.Point(182, 124);
            this.rdoExistingAccount.Name = "rdoExistingAccount";
            this.rdoExistingAccount.Size = new System.Drawing.Size(121, 17);
            this.rdoExistingAccount.TabIndex = 0;
            this.rdoExistingAccount.TabStop = true;
            this.rdoExistingAccount.Text = "An existing account.";
            this.rdoExistingAccount.UseVisualStyleBackColor = true;
            // 
            // tabDBCombination
            // 
            this.tabDBCombination.Controls.Add(this.label34);
            this.tabDBCombination.Controls.Add(this.groupBox3);
            this.tabDBCombination.Controls.Add(this.groupBox2);
            this.tabDBCombination.Controls.Add(this.groupBox1);
            this.tabDBCombination.Controls.Add(this.label43);
            this.tabDBCombination.Controls.Add(this.label42);
            this.tabDBCombination.Controls.Add(this.label41);
            this.tabDBCombination.Controls.Add(this.label40);
            this.tabDBCombination.Controls.Add(this.label37);
            this.tabDBCombination.Controls.Add(this.label36);
            this.tabDBCombination.Controls.Add(this.panel16);
            this.tabDBCombination.Location = new System.Drawing.Point(4, 22);
            this.tabDBCombination.Name = "tabDBCombination";
            this.tabDBCombination.Size = new System.Drawing.Size(485, 281);
            this.tabDBCombination.TabIndex = 16;
            this.tabDBCombination.Text = "tabDBCombination";
            this.tabDBCombination.UseVisualStyleBackColor = true;
            // 
            // label34
            // 
            this.label34.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label34.Location = new System.Drawing.Point(8, 78);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(71, 18);
            this.label34.TabIndex = 26;
            this.label34.Text = "Database";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rdoLBoth);
            this.groupBox3.Controls.Add(this.rdoLABoth);
            this.groupBox3.Location = new System.Drawing.Point(132, 203);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(319, 39);
            this.groupBox3.TabIndex = 25;
            this.groupBox3.TabStop = false;
            // 
            // rdoLBoth
            // 
            this.rdoLBoth.AutoSize = true;
            this.rdoLBoth.Location = new System.Drawing.Point(266, 17);
            this.rdoLBoth.Name = "rdoLBoth";
            this.rdoLBoth.Size = new System.Drawing.Size(14, 13);
            this.rdoLBoth.TabIndex = 22;
            this.rdoLBoth.UseVisualStyleBackColor = true;
            this.rdoLBoth.Click += new System.EventHandler(this.rdoLBoth_Click);
            // 
            // rdoLABoth
            // 
            this.rdoLABoth.AutoSize = true;
            this.rdoLABoth.Location = new System.Drawing.Point(32, 17);
            this.rdoLABoth.Name = "rdoLABoth";
            this.rdoLABoth.Size = new System.Drawing.Size(14, 13);
            this.rdoLABoth.TabIndex = 15;
            this.rdoLABoth.UseVisualStyleBackColor = true;
            this.rdoLABoth.Click += new System.EventHandler(this.rdoLABoth_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdoLAData);
            this.groupBox2.Controls.Add(this.rdoRSData);
            this.groupBox2.Location = new System.Drawing.Point(132, 157);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(319, 39);
            this.groupBox2.TabIndex = 24;
            this.groupBox2.TabStop = false;
            // 
            // rdoLAData
            // 
            this.rdoLAData.AutoSize = true;
            this.rdoLAData.Location = new System.Drawing.Point(32, 17);
            this.rdoLAData.Name = "rdoLAData";
            this.rdoLAData.Size = new System.Drawing.Size(14, 13);
            this.rdoLAData.TabIndex = 14;
            this.rdoLAData.UseVisualStyleBackColor = true;
            this.rdoLAData.Click += new System.EventHandler(this.rdoLAData_Click);
            // 
            // rdoRSData
            // 
            this.rdoRSData.AutoSize = true;
            this.rdoRSData.Location = new System.Drawing.Point(151, 17);
            this.rdoRSData.Name = "rdoRSData";
            this.rdoRSData.Size = new System.Drawing.Size(14, 13);
            this.rdoRSData.TabIndex = 20;
            this.rdoRSData.UseVisualStyleBackColor = true;
            this.rdoRSData.Click += new System.EventHandler(this.rdoRSData_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdoLSystem);
            this.groupBox1.Controls.Add(this.rdoLASystem);
            this.groupBox1.Location = new System.Drawing.Point(132, 111);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(319, 39);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            // 
            // rdoLSystem
            // 
            this.rdoLSystem.AutoSize = true;
            this.rdoLSystem.Location = new System.Drawing.Point(266, 17);
            this.rdoLSystem.Name = "rdoLSystem";
            this.rdoLSystem.Size = new System.Drawing.Size(14, 13);
            this.rdoLSystem.TabIndex = 19;
            this.rdoLSystem.UseVisualStyleBackColor = true;
            this.rdoLSystem.Click += new System.EventHandler(this.rdoLSystem_Click);
            // 
            // rdoLASystem
            // 
            this.rdoLASystem.AutoSize = true;
            this.rdoLASystem.Location = new System.Drawing.Point(32, 17);
            this.rdoLASystem.Name = "rdoLASystem";
            this.rdoLASystem.Size = new System.Drawing.Size(14, 13);
            this.rdoLASystem.TabIndex = 13;
            this.rdoLASystem.UseVisualStyleBackColor = true;
            this.rdoLASystem.Click += new System.EventHandler(this.rdoLASystem_Click);
            // 
            // label43
            // 
            this.label43.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label43.Location = new System.Drawing.Point(8, 212);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(118, 26);
            this.label43.TabIndex = 11;
            this.label43.Text = "System and Data";
            // 
            // label42
            // 
            this.label42.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label42.Location = new System.Drawing.Point(8, 168);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(75, 23);
            this.label42.TabIndex = 10;
            this.label42.Text = "Data";
            // 
            // label41
            // 
            this.label41.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label41.Location = new System.Drawing.Point(8, 122);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(92, 23);
            this.label41.TabIndex = 9;
            this.label41.Text = "System";
            // 
            // label40
            // 
            this.label40.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label40.Location = new System.Drawing.Point(364, 78);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(79, 19);
            this.label40.TabIndex = 8;
            this.label40.Text = "Talverio";
            this.label40.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label37
            // 
            this.label37.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label37.Location = new System.Drawing.Point(246, 78);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(80, 18);
            this.label37.TabIndex = 5;
            this.label37.Text = "SQL Server";
            this.label37.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label36
            // 
            this.label36.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label36.Location = new System.Drawing.Point(141, 78);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(56, 18);
            this.label36.TabIndex = 4;
            this.label36.Text = "Access";
            this.label36.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel16
            // 
            this.panel16.BackColor = System.Drawing.Color.White;
            this.panel16.Controls.Add(this.label7);
            this.panel16.Location = new System.Drawing.Point(1, 0);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(483, 60);
            this.panel16.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.Blue;
            this.label7.Location = new System.Drawing.Point(10, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(456, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "Select a database combination for your new account.";
            this.label7.UseCompatibleTextRendering = true;
            // 
            // tabNewDBAccessSystem
            // 
            this.tabNewDBAccessSystem.Controls.Add(this.btnAccessSystemEdit);
            this.tabNewDBAccessSystem.Controls.Add(this.txtAccessSystemPath);
            this.tabNewDBAccessSystem.Controls.Add(this.label31);
            this.tabNewDBAccessSystem.Controls.Add(this.panel15);
            this.tabNewDBAccessSystem.Location = new System.Drawing.Point(4, 22);
            this.tabNewDBAccessSystem.Name = "tabNewDBAccessSystem";
            this.tabNewDBAccessSystem.Size = new System.Drawing.Size(485, 281);
            this.tabNewDBAccessSystem.TabIndex = 13;
            this.tabNewDBAccessSystem.Text = "tabNewDBAccessSystem";
            this.tabNewDBAccessSystem.UseVisualStyleBackColor = true;
            // 
            // btnAccessSystemEdit
            // 
            this.btnAccessSystemEdit.Location = new System.Drawing.Point(349, 140);
            this.btnAccessSystemEdit.Name = "btnAccessSystemEdit";
            this.btnAccessSystemEdit.Size = new System.Drawing.Size(59, 23);
            this.btnAccessSystemEdit.TabIndex = 3;
            this.btnAccessSystemEdit.Text = "Browse...";
            this.btnAccessSystemEdit.UseVisualStyleBackColor = true;
            this.btnAccessSystemEdit.Click += new System.EventHandler(this.btnAccessSystemEdit_Click);
            // 
            // txtAccessSystemPath
            // 
            this.txtAccessSystemPath.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.txtAccessSystemPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAccessSystemPath.Location = new System.Drawing.Point(150, 142);
            this.txtAccessSystemPath.Name = "txtAccessSystemPath";
            this.txtAccessSystemPath.ReadOnly = true;
            this.txtAccessSystemPath.Size = new System.Drawing.Size(193, 20);
            this.txtAccessSystemPath.TabIndex = 27;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(71, 138);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(58, 44);
            this.label31.TabIndex = 26;
            this.label31.Text = "Name and location:";
            // 
            // panel15
            // 
            this.panel15.BackColor = System.Drawing.Color.White;
            this.panel15.Controls.Add(this.label33);
            this.panel15.Location = new System.Drawing.Point(1, 0);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(483, 60);
            this.panel15.TabIndex = 20;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label33.ForeColor = System.Drawing.Color.Blue;
            this.label33.Location = new System.Drawing.Point(10, 23);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(381, 23);
            this.label33.TabIndex = 0;
            this.label33.Text = "Enter new System access database details...";
            this.label33.UseCompatibleTextRendering = true;
            // 
            // tabNewDBAccessData
            // 
            this.tabNewDBAccessData.Controls.Add(this.tabAccessDataBrowse);
            this.tabNewDBAccessData.Controls.Add(this.txtAccessDataPath);
            this.tabNewDBAccessData.Controls.Add(this.label45);
            this.tabNewDBAccessData.Controls.Add(this.panel17);
            this.tabNewDBAccessData.Location = new System.Drawing.Point(4, 22);
            this.tabNewDBAccessData.Name = "tabNewDBAccessData";
            this.tabNewDBAccessData.Size = new System.Drawing.Size(485, 281);
            this.tabNewDBAccessData.TabIndex = 17;
            this.tabNewDBAccessData.Text = "tabNewDBAccessData";
            this.tabNewDBAccessData.UseVisualStyleBackColor = true;
            // 
            // tabAccessDataBrowse
            // 
            this.tabAccessDataBrowse.Location = new System.Drawing.Point(349, 140);
            this.tabAccessDataBrowse.Name = "tabAccessDataBrowse";
            this.tabAccessDataBrowse.Size = new System.Drawing.Size(59, 23);
            this.tabAccessDataBrowse.TabIndex = 3;
            this.tabAccessDataBrowse.Text = "Browse...";
            this.tabAccessDataBrowse.UseVisualStyleBackColor = true;
            this.tabAccessDataBrowse.Click += new System.EventHandler(this.tabAccessDataBrowse_Click);
            // 
            // txtAccessDataPath
            // 
            this.txtAccessDataPath.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.txtAccessDataPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAccessDataPath.Location = new System.Drawing.Point(150, 142);
            this.txtAccessDataPath.Name = "txtAccessDataPath";
            this.txtAccessDataPath.ReadOnly = true;
            this.txtAccessDataPath.Size = new System.Drawing.Size(193, 20);
            this.txtAccessDataPath.TabIndex = 0;
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(71, 138);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(58, 44);
            this.label45.TabIndex = 34;
            this.label45.Text = "Name and location:";
            // 
            // panel17
            // 
            this.panel17.BackColor = System.Drawing.Color.White;
            this.panel17.Controls.Add(this.label48);
            this.panel17.Location = new System.Drawing.Point(1, 0);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(483, 60);
            this.panel17.TabIndex = 29;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label48.ForeColor = System.Drawing.Color.Blue;
            this.label48.Location = new System.Drawing.Point(10, 23);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(358, 23);
            this.label48.TabIndex = 0;
            this.label48.Text = "Enter new Data access database details...";
            this.label48.UseCompatibleTextRendering = true;
            // 
            // tabNewDBAccessBoth
            // 
            this.tabNewDBAccessBoth.Controls.Add(this.tabAccessBothBrowse);
            this.tabNewDBAccessBoth.Controls.Add(this.txtAccessBothPath);
            this.tabNewDBAccessBoth.Controls.Add(this.label55);
            this.tabNewDBAccessBoth.Controls.Add(this.panel21);
            this.tabNewDBAccessBoth.Location = new System.Drawing.Point(4, 22);
            this.tabNewDBAccessBoth.Name = "tabNewDBAccessBoth";
            this.tabNewDBAccessBoth.Size = new System.Drawing.Size(485, 281);
            this.tabNewDBAccessBoth.TabIndex = 19;
            this.tabNewDBAccessBoth.Text = "tabNewDBAccessBoth";
            this.tabNewDBAccessBoth.UseVisualStyleBackColor = true;
            // 
            // tabAccessBothBrowse
            // 
            this.tabAccessBothBrowse.Location = new System.Drawing.Point(349, 140);
            this.tabAccessBothBrowse.Name = "tabAccessBothBrowse";
            this.tabAccessBothBrowse.Size = new System.Drawing.Size(59, 23);
            this.tabAccessBothBrowse.TabIndex = 36;
            this.tabAccessBothBrowse.Text = "Browse...";
            this.tabAccessBothBrowse.UseVisualStyleBackColor = true;
            this.tabAccessBothBrowse.Click += new System.EventHandler(this.tabAccessBothBrowse_Click);
            // 
            // txtAccessBothPath
            // 
            this.txtAccessBothPath.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.txtAccessBothPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAccessBothPath.Location = new System.Drawing.Point(150, 142);
            this.txtAccessBothPath.Name = "txtAccessBothPath";
            this.txtAccessBothPath.ReadOnly = true;
            this.txtAccessBothPath.Size = new System.Drawing.Size(193, 20);
            this.txtAccessBothPath.TabIndex = 35;
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(71, 138);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(58, 44);
            this.label55.TabIndex = 38;
            this.label55.Text = "Name and location:";
            // 
            // panel21
            // 
            this.panel21.BackColor = System.Drawing.Color.White;
            this.panel21.Controls.Add(this.label56);
            this.panel21.Location = new System.Drawing.Point(1, 0);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(483, 60);
            this.panel21.TabIndex = 37;
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label56.ForeColor = System.Drawing.Color.Blue;
            this.label56.Location = new System.Drawing.Point(10, 23);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(315, 23);
            this.label56.TabIndex = 0;
            this.label56.Text = "Enter new Access database details...";
            this.label56.UseCompatibleTextRendering = true;
            // 
            // tabNewAdminDBSQLData
            // 
            this.tabNewAdminDBSQLData.Controls.Add(this.txtSQLIPAddress);
            this.tabNewAdminDBSQLData.Controls.Add(this.label59);
            this.tabNewAdminDBSQLData.Controls.Add(this.txtSQLAdminUsername);
            this.tabNewAdminDBSQLData.Controls.Add(this.panel4);
            this.tabNewAdminDBSQLData.Controls.Add(this.label60);
            this.tabNewAdminDBSQLData.Controls.Add(this.label62);
            this.tabNewAdminDBSQLData.Controls.Add(this.txtSQLAdminPassword);
            this.tabNewAdminDBSQLData.Location = new System.Drawing.Point(4, 22);
            this.tabNewAdminDBSQLData.Name = "tabNewAdminDBSQLData";
            this.tabNewAdminDBSQLData.Size = new System.Drawing.Size(485, 281);
            this.tabNewAdminDBSQLData.TabIndex = 8;
            this.tabNewAdminDBSQLData.Text = "tabNewAdminDBSQLData";
            this.tabNewAdminDBSQLData.UseVisualStyleBackColor = true;
            // 
            // txtSQLIPAddress
            // 
            this.txtSQLIPAddress.BackColor = System.Drawing.Color.LightYellow;
            this.txtSQLIPAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSQLIPAddress.Location = new System.Drawing.Point(184, 118);
            this.txtSQLIPAddress.Name = "txtSQLIPAddress";
            this.txtSQLIPAddress.Size = new System.Drawing.Size(193, 20);
            this.txtSQLIPAddress.TabIndex = 1;
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(120, 121);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(60, 13);
            this.label59.TabIndex = 36;
            this.label59.Text = "IP address:";
            // 
            // txtSQLAdminUsername
            // 
            this.txtSQLAdminUsername.BackColor = System.Drawing.Color.LightYellow;
            this.txtSQLAdminUsername.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSQLAdminUsername.Location = new System.Drawing.Point(184, 149);
            this.txtSQLAdminUsername.Name = "txtSQLAdminUsername";
            this.txtSQLAdminUsername.Size = new System.Drawing.Size(193, 20);
            this.txtSQLAdminUsername.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.White;
            this.panel4.Controls.Add(this.label61);
            this.panel4.Location = new System.Drawing.Point(1, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(483, 60);
            this.panel4.TabIndex = 38;
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label61.ForeColor = System.Drawing.Color.Blue;
            this.label61.Location = new System.Drawing.Point(14, 23);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(359, 23);
            this.label61.TabIndex = 0;
            this.label61.Text = "Enter existing SQL Server admin details...";
            this.label61.UseCompatibleTextRendering = true;
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Location = new System.Drawing.Point(93, 182);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(87, 13);
            this.label60.TabIndex = 31;
            this.label60.Text = "Admin password:";
            // 
            // label62
            // 
            this.label62.AutoSize = true;
            this.label62.Location = new System.Drawing.Point(92, 152);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(88, 13);
            this.label62.TabIndex = 30;
            this.label62.Text = "Admin username:";
            // 
            // txtSQLAdminPassword
            // 
            this.txtSQLAdminPassword.BackColor = System.Drawing.Color.LightYellow;
            this.txtSQLAdminPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSQLAdminPassword.Location = new System.Drawing.Point(184, 179);
            this.txtSQLAdminPassword.Name = "txtSQLAdminPassword";
            this.txtSQLAdminPassword.PasswordChar = '*';
            this.txtSQLAdminPassword.Size = new System.Drawing.Size(193, 20);
            this.txtSQLAdminPassword.TabIndex = 3;
            this.txtSQLAdminPassword.UseSystemPasswordChar = true;
            // 
            // tabNewDBSQLData
            // 
            this.tabNewDBSQLData.Controls.Add(this.txtSQLUsername);
            this.tabNewDBSQLData.Controls.Add(this.label30);
            this.tabNewDBSQLData.Controls.Add(this.panel14);
            this.tabNewDBSQLData.Controls.Add(this.txtSQLPassword);
            this.tabNewDBSQLData.Controls.Add(this.txtSQLDatabase);
            this.tabNewDBSQLData.Controls.Add(this.label32);
            this.tabNewDBSQLData.Controls.Add(this.label35);
            this.tabNewDBSQLData.Location = new System.Drawing.Point(4, 22);
            this.tabNewDBSQLData.Name = "tabNewDBSQLData";
            this.tabNewDBSQLData.Size = new System.Drawing.Size(485, 281);
            this.tabNewDBSQLData.TabIndex = 14;
            this.tabNewDBSQLData.Text = "tabNewDBSQLData";
            this.tabNewDBSQLData.UseVisualStyleBackColor = true;
            // 
            // txtSQLUsername
            // 
            this.txtSQLUsername.BackColor = System.Drawing.Color.LightYellow;
            this.txtSQLUsername.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSQLUsername.Location = new System.Drawing.Point(184, 149);
            this.txtSQLUsername.Name = "txtSQLUsername";
            this.txtSQLUsername.Size = new System.Drawing.Size(193, 20);
            this.txtSQLUsername.TabIndex = 38;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(124, 182);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(56, 13);
            this.label30.TabIndex = 41;
            this.label30.Text = "Password:";
            // 
            // panel14
            // 
            this.panel14.BackColor = System.Drawing.Color.White;
            this.panel14.Controls.Add(this.label29);
            this.panel14.Location = new System.Drawing.Point(1, 0);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(483, 60);
            this.panel14.TabIndex = 10;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.ForeColor = System.Drawing.Color.Blue;
            this.label29.Location = new System.Drawing.Point(10, 23);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(350, 23);
            this.label29.TabIndex = 0;
            this.label29.Text = "Enter new SQL server database details...";
            this.label29.UseCompatibleTextRendering = true;
            // 
            // txtSQLPassword
            // 
            this.txtSQLPassword.BackColor = System.Drawing.Color.LightYellow;
            this.txtSQLPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSQLPassword.Location = new System.Drawing.Point(184, 179);
            this.txtSQLPassword.Name = "txtSQLPassword";
            this.txtSQLPassword.Size = new System.Drawing.Size(193, 20);
            this.txtSQLPassword.TabIndex = 39;
            // 
            // txtSQLDatabase
            // 
            this.txtSQLDatabase.BackColor = System.Drawing.Color.LightYellow;
            this.txtSQLDatabase.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSQLDatabase.ForeColor = System.Drawing.Color.Black;
            this.txtSQLDatabase.Location = new System.Drawing.Point(184, 118);
            this.txtSQLDatabase.Name = "txtSQLDatabase";
            this.txtSQLDatabase.Size = new System.Drawing.Size(193, 20);
            this.txtSQLDatabase.TabIndex = 4;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(122, 152);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(58, 13);
            this.label32.TabIndex = 40;
            this.label32.Text = "Username:";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(95, 121);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(85, 13);
            this.label35.TabIndex = 37;
            this.label35.Text = "Database name:";
            // 
            // tabNewLTDBDetails
            // 
            this.tabNewLTDBDetails.Controls.Add(this.txtLTUsername);
            this.tabNewLTDBDetails.Controls.Add(this.label46);
            this.tabNewLTDBDetails.Controls.Add(this.panel20);
            this.tabNewLTDBDetails.Controls.Add(this.txtLTPassword);
            this.tabNewLTDBDetails.Controls.Add(this.label53);
            this.tabNewLTDBDetails.Location = new System.Drawing.Point(4, 22);
            this.tabNewLTDBDetails.Name = "tabNewLTDBDetails";
            this.tabNewLTDBDetails.Size = new System.Drawing.Size(485, 281);
            this.tabNewLTDBDetails.TabIndex = 18;
            this.tabNewLTDBDetails.Text = "tabNewLTDBDetails";
            this.tabNewLTDBDetails.UseVisualStyleBackColor = true;
            // 
            // txtLTUsername
            // 
            this.txtLTUsername.BackColor = System.Drawing.Color.LightYellow;
            this.txtLTUsername.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLTUsername.Location = new System.Drawing.Point(184, 131);
            this.txtLTUsername.Name = "txtLTUsername";
            this.txtLTUsername.Size = new System.Drawing.Size(193, 20);
            this.txtLTUsername.TabIndex = 45;
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(124, 164);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(56, 13);
            this.label46.TabIndex = 48;
            this.label46.Text = "Password:";
            // 
            // panel20
            // 
            this.panel20.BackColor = System.Drawing.Color.White;
            this.panel20.Controls.Add(this.label47);
            this.panel20.Location = new System.Drawing.Point(1, 0);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(483, 60);
            this.panel20.TabIndex = 43;
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label47.ForeColor = System.Drawing.Color.Blue;
            this.label47.Location = new System.Drawing.Point(10, 23);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(347, 23);
            this.label47.TabIndex = 0;
            this.label47.Text = "Enter new Talverio database details...";
            this.label47.UseCompatibleTextRendering = true;
            // 
            // txtLTPassword
            // 
            this.txtLTPassword.BackColor = System.Drawing.Color.LightYellow;
            this.txtLTPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLTPassword.Location = new System.Drawing.Point(184, 161);
            this.txtLTPassword.Name = "txtLTPassword";
            this.txtLTPassword.Size = new System.Drawing.Size(193, 20);
            this.txtLTPassword.TabIndex = 46;
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(122, 134);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(58, 13);
            this.label53.TabIndex = 47;
            this.label53.Text = "Username:";
            // 
            // tabNewAccount
            // 
            this.tabNewAccount.Controls.Add(this.txtNewAccountSubAccount);
            this.tabNewAccount.Controls.Add(this.label24);
            this.tabNewAccount.Controls.Add(this.txtNewAccountPassword);
            this.tabNewAccount.Controls.Add(this.label8);
            this.tabNewAccount.Controls.Add(this.label19);
            this.tabNewAccount.Controls.Add(this.txtNewAccountUsername);
            this.tabNewAccount.Controls.Add(this.panel8);
            this.tabNewAccount.Location = new System.Drawing.Point(4, 22);
            this.tabNewAccount.Name = "tabNewAccount";
            this.tabNewAccount.Size = new System.Drawing.Size(485, 281);
            this.tabNewAccount.TabIndex = 5;
            this.tabNewAccount.Text = "tabNewAccount";
            this.tabNewAccount.UseVisualStyleBackColor = true;
            // 
            // txtNewAccountSubAccount
            // 
            this.txtNewAccountSubAccount.BackColor = System.Drawing.Color.LightYellow;
            this.txtNewAccountSubAccount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNewAccountSubAccount.Location = new System.Drawing.Point(180, 150);
            this.txtNewAccountSubAccount.Name = "txtNewAccountSubAccount";
            this.txtNewAccountSubAccount.Size = new System.Drawing.Size(193, 20);
            this.txtNewAccountSubAccount.TabIndex = 13;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(102, 154);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(72, 13);
            this.label24.TabIndex = 19;
            this.label24.Text = "Sub Account:";
            // 
            // txtNewAccountPassword
            // 
            this.txtNewAccountPassword.BackColor = System.Drawing.Color.LightYellow;
            this.txtNewAccountPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNewAccountPassword.Location = new System.Drawing.Point(180, 182);
            this.txtNewAccountPassword.Name = "txtNewAccountPassword";
            this.txtNewAccountPassword.Size = new System.Drawing.Size(193, 20);
            this.txtNewAccountPassword.TabIndex = 15;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(102, 186);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "Password:";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(102, 122);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(38, 13);
            this.label19.TabIndex = 13;
            this.label19.Text = "Name:";
            // 
            // txtNewAccountUsername
            // 
            this.txtNewAccountUsername.BackColor = System.Drawing.Color.LightYellow;
            this.txtNewAccountUsername.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNewAccountUsername.Location = new System.Drawing.Point(180, 118);
            this.txtNewAccountUsername.Name = "txtNewAccountUsername";
            this.txtNewAccountUsername.Size = new System.Drawing.Size(193, 20);
            this.txtNewAccountUsername.TabIndex = 12;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.White;
            this.panel8.Controls.Add(this.label9);
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(483, 60);
            this.panel8.TabIndex = 2;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.Blue;
            this.label9.Location = new System.Drawing.Point(10, 23);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(287, 23);
            this.label9.TabIndex = 0;
            this.label9.Text = "Enter new local account details...";
            this.label9.UseCompatibleTextRendering = true;
            // 
            // tabTalverioConnect
            // 
            this.tabTalverioConnect.Controls.Add(this.txtKey4);
            this.tabTalverioConnect.Controls.Add(this.txtKey3);
            this.tabTalverioConnect.Controls.Add(this.txtKey2);
            this.tabTalverioConnect.Controls.Add(this.txtKey1);
            this.tabTalverioConnect.Controls.Add(this.panel5);
            this.tabTalverioConnect.Location = new System.Drawing.Point(4, 22);
            this.tabTalverioConnect.Name = "tabTalverioConnect";
            this.tabTalverioConnect.Size = new System.Drawing.Size(485, 281);
            this.tabTalverioConnect.TabIndex = 3;
            this.tabTalverioConnect.Text = "tabTalverioConnect";
            this.tabTalverioConnect.UseVisualStyleBackColor = true;
            // 
            // txtKey4
            // 
            this.txtKey4.BackColor = System.Drawing.Color.LightYellow;
            this.txtKey4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKey4.Location = new System.Drawing.Point(322, 142);
            this.txtKey4.Name = "txtKey4";
            this.txtKey4.Size = new System.Drawing.Size(70, 20);
            this.txtKey4.TabIndex = 11;
            // 
            // txtKey3
            // 
            this.txtKey3.BackColor = System.Drawing.Color.LightYellow;
            this.txtKey3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKey3.Location = new System.Drawing.Point(246, 142);
            this.txtKey3.Name = "txtKey3";
            this.txtKey3.Size = new System.Drawing.Size(70, 20);
            this.txtKey3.TabIndex = 10;
            // 
            // txtKey2
            // 
            this.txtKey2.BackColor = System.Drawing.Color.LightYellow;
            this.txtKey2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKey2.Location = new System.Drawing.Point(170, 142);
            this.txtKey2.Name = "txtKey2";
            this.txtKey2.Size = new System.Drawing.Size(70, 20);
            this.txtKey2.TabIndex = 9;
            // 
            // txtKey1
            // 
            this.txtKey1.BackColor = System.Drawing.Color.LightYellow;
            this.txtKey1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKey1.Location = new System.Drawing.Point(94, 142);
            this.txtKey1.Name = "txtKey1";
            this.txtKey1.Size = new System.Drawing.Size(70, 20);
            this.txtKey1.TabIndex = 8;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.White;
            this.panel5.Controls.Add(this.label5);
            this.panel5.Location = new System.Drawing.Point(1, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(483, 60);
            this.panel5.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.Blue;
            this.label5.Location = new System.Drawing.Point(10, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(362, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "Please enter your Talverio account key.";
            this.label5.UseCompatibleTextRendering = true;
            // 
            // tabExistingLocalAccountConnect
            // 
            this.tabExistingLocalAccountConnect.Controls.Add(this.btnNewMoniterEdit);
            this.tabExistingLocalAccountConnect.Controls.Add(this.txtELADBPath);
            this.tabExistingLocalAccountConnect.Controls.Add(this.label17);
            this.tabExistingLocalAccountConnect.Controls.Add(this.txtELAPassword);
            this.tabExistingLocalAccountConnect.Controls.Add(this.label15);
            this.tabExistingLocalAccountConnect.Controls.Add(this.label14);
            this.tabExistingLocalAccountConnect.Controls.Add(this.panel2);
            this.tabExistingLocalAccountConnect.Controls.Add(this.txtELAUsername);
            this.tabExistingLocalAccountConnect.Location = new System.Drawing.Point(4, 22);
            this.tabExistingLocalAccountConnect.Name = "tabExistingLocalAccountConnect";
            this.tabExistingLocalAccountConnect.Padding = new System.Windows.Forms.Padding(3);
            this.tabExistingLocalAccountConnect.Size = new System.Drawing.Size(485, 281);
            this.tabExistingLocalAccountConnect.TabIndex = 0;
            this.tabExistingLocalAccountConnect.Text = "tabExistingLocalAccountConnect";
            this.tabExistingLocalAccountConnect.UseVisualStyleBackColor = true;
            // 
            // btnNewMoniterEdit
            // 
            this.btnNewMoniterEdit.Location = new System.Drawing.Point(347, 181);
            this.btnNewMoniterEdit.Name = "btnNewMoniterEdit";
            this.btnNewMoniterEdit.Size = new System.Drawing.Size(48, 23);
            this.btnNewMoniterEdit.TabIndex = 12;
            this.btnNewMoniterEdit.Text = "Edit...";
            this.btnNewMoniterEdit.UseVisualStyleBackColor = true;
            this.btnNewMoniterEdit.Click += new System.EventHandler(this.btnNewMoniterEdit_Click);
            // 
            // txtELADBPath
            // 
            this.txtELADBPath.BackColor = System.Drawing.Color.LightYellow;
            this.txtELADBPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtELADBPath.Location = new System.Drawing.Point(150, 183);
            this.txtELADBPath.Name = "txtELADBPath";
            this.txtELADBPath.Size = new System.Drawing.Size(193, 20);
            this.txtELADBPath.TabIndex = 11;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(90, 185);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(56, 13);
            this.label17.TabIndex = 10;
            this.label17.Text = "Database:";
            // 
            // txtELAPassword
            // 
            this.txtELAPassword.BackColor = System.Drawing.Color.LightYellow;
            this.txtELAPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtELAPassword.Location = new System.Drawing.Point(150, 150);
            this.txtELAPassword.Name = "txtELAPassword";
            this.txtELAPassword.Size = new System.Drawing.Size(193, 20);
            this.txtELAPassword.TabIndex = 6;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(90, 152);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(56, 13);
            this.label15.TabIndex = 5;
            this.label15.Text = "Password:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(90, 120);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(58, 13);
            this.label14.TabIndex = 4;
            this.label14.Text = "Username:";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.label3);
            this.panel2.Location = new System.Drawing.Point(0, -1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(483, 60);
            this.panel2.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Location = new System.Drawing.Point(10, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(319, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "Enter existing local account details...";
            this.label3.UseCompatibleTextRendering = true;
            // 
            // txtELAUsername
            // 
            this.txtELAUsername.BackColor = System.Drawing.Color.LightYellow;
            this.txtELAUsername.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtELAUsername.Location = new System.Drawing.Point(150, 118);
            this.txtELAUsername.Name = "txtELAUsername";
            this.txtELAUsername.Size = new System.Drawing.Size(193, 20);
            this.txtELAUsername.TabIndex = 1;
            // 
            // tabLocalAccountFail
            // 
            this.tabLocalAccountFail.Controls.Add(this.label18);
            this.tabLocalAccountFail.Controls.Add(this.panel3);
            this.tabLocalAccountFail.Location = new System.Drawing.Point(4, 22);
            this.tabLocalAccountFail.Name = "tabLocalAccountFail";
            this.tabLocalAccountFail.Size = new System.Drawing.Size(485, 281);
            this.tabLocalAccountFail.TabIndex = 2;
            this.tabLocalAccountFail.Text = "tabLocalAccountFail";
            this.tabLocalAccountFail.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(116, 143);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(252, 13);
            this.label18.TabIndex = 3;
            this.label18.Text = "Could not connect to database. Click \'Back\' to retry.";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.label4);
            this.panel3.Location = new System.Drawing.Point(0, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(489, 60);
            this.panel3.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Blue;
            this.label4.Location = new System.Drawing.Point(10, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(296, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "Failed to connect to local account!";
            this.label4.UseCompatibleTextRendering = true;
            // 
            // tabExistingRemoteAccountConnect
            // 
            this.tabExistingRemoteAccountConnect.Controls.Add(this.txtKeyR4);
            this.tabExistingRemoteAccountConnect.Controls.Add(this.txtKeyR3);
            this.tabExistingRemoteAccountConnect.Controls.Add(this.txtKeyR2);
            this.tabExistingRemoteAccountConnect.Controls.Add(this.txtKeyR1);
            this.tabExistingRemoteAccountConnect.Controls.Add(this.panel6);
            this.tabExistingRemoteAccountConnect.Location = new System.Drawing.Point(4, 22);
            this.tabExistingRemoteAccountConnect.Name = "tabExistingRemoteAccountConnect";
            this.tabExistingRemoteAccountConnect.Size = new System.Drawing.Size(485, 281);
            this.tabExistingRemoteAccountConnect.TabIndex = 4;
            this.tabExistingRemoteAccountConnect.Text = "tabExistingRemoteAccountConnect";
            this.tabExistingRemoteAccountConnect.UseVisualStyleBackColor = true;
            // 
            // txtKeyR4
            // 
            this.txtKeyR4.BackColor = System.Drawing.Color.LightYellow;
            this.txtKeyR4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKeyR4.Location = new System.Drawing.Point(321, 142);
            this.txtKeyR4.Name = "txtKeyR4";
            this.txtKeyR4.Size = new System.Drawing.Size(70, 20);
            this.txtKeyR4.TabIndex = 6;
            // 
            // txtKeyR3
            // 
            this.txtKeyR3.BackColor = System.Drawing.Color.LightYellow;
            this.txtKeyR3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKeyR3.Location = new System.Drawing.Point(245, 142);
            this.txtKeyR3.Name = "txtKeyR3";
            this.txtKeyR3.Size = new System.Drawing.Size(70, 20);
            this.txtKeyR3.TabIndex = 5;
            // 
            // txtKeyR2
            // 
            this.txtKeyR2.BackColor = System.Drawing.Color.LightYellow;
            this.txtKeyR2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKeyR2.Location = new System.Drawing.Point(169, 142);
            this.txtKeyR2.Name = "txtKeyR2";
            this.txtKeyR2.Size = new System.Drawing.Size(70, 20);
            this.txtKeyR2.TabIndex = 4;
            // 
            // txtKeyR1
            // 
            this.txtKeyR1.BackColor = System.Drawing.Color.LightYellow;
            this.txtKeyR1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKeyR1.Location = new System.Drawing.Point(93, 142);
            this.txtKeyR1.Name = "txtKeyR1";
            this.txtKeyR1.Size = new System.Drawing.Size(70, 20);
            this.txtKeyR1.TabIndex = 3;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.White;
            this.panel6.Controls.Add(this.label6);
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(483, 60);
            this.panel6.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.Blue;
            this.label6.Location = new System.Drawing.Point(10, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(308, 23);
            this.label6.TabIndex = 0;
            this.label6.Text = "Please enter your new account key.";
            this.label6.UseCompatibleTextRendering = true;
            // 
            // tabExistingAccountConnection
            // 
            this.tabExistingAccountConnection.Controls.Add(this.rdoExistingAccountConnectionRemote);
            this.tabExistingAccountConnection.Controls.Add(this.rdoExistingAccountConnectionLocal);
            this.tabExistingAccountConnection.Controls.Add(this.panel9);
            this.tabExistingAccountConnection.Location = new System.Drawing.Point(4, 22);
            this.tabExistingAccountConnection.Name = "tabExistingAccountConnection";
            this.tabExistingAccountConnection.Size = new System.Drawing.Size(485, 281);
            this.tabExistingAccountConnection.TabIndex = 6;
            this.tabExistingAccountConnection.Text = "tabExistingAccountConnection";
            this.tabExistingAccountConnection.UseVisualStyleBackColor = true;
            // 
            // rdoExistingAccountConnectionRemote
            // 
            this.rdoExistingAccountConnectionRemote.AccessibleName = "";
            this.rdoExistingAccountConnectionRemote.AutoSize = true;
            this.rdoExistingAccountConnectionRemote.Location = new System.Drawing.Point(208, 168);
            this.rdoExistingAccountConnectionRemote.Name = "rdoExistingAccountConnectionRemote";
            this.rdoExistingAccountConnectionRemote.Size = new System.Drawing.Size(69, 17);
            this.rdoExistingAccountConnectionRemote.TabIndex = 8;
            this.rdoExistingAccountConnectionRemote.Text = "Remotely";
            this.rdoExistingAccountConnectionRemote.UseVisualStyleBackColor = true;
            // 
            // rdoExistingAccountConnectionLocal
            // 
            this.rdoExistingAccountConnectionLocal.AccessibleName = "";
            this.rdoExistingAccountConnectionLocal.AutoSize = true;
            this.rdoExistingAccountConnectionLocal.Checked = true;
            this.rdoExistingAccountConnectionLocal.Location = new System.Drawing.Point(208, 118);
            this.rdoExistingAccountConnectionLocal.Name = "rdoExistingAccountConnectionLocal";
            this.rdoExistingAccountConnectionLocal.Size = new System.Drawing.Size(58, 17);
            this.rdoExistingAccountConnectionLocal.TabIndex = 7;
            this.rdoExistingAccountConnectionLocal.TabStop = true;
            this.rdoExistingAccountConnectionLocal.Text = "Locally";
            this.rdoExistingAccountConnectionLocal.UseVisualStyleBackColor = true;
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.White;
            this.panel9.Controls.Add(this.label10);
            this.panel9.Location = new System.Drawing.Point(0, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(483, 60);
            this.panel9.TabIndex = 2;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.Blue;
            this.label10.Location = new System.Drawing.Point(10, 23);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(396, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Is existing account based locally or remotely?";
            this.label10.UseCompatibleTextRendering = true;
            // 
            // tabRemoteAccountFail
            // 
            this.tabRemoteAccountFail.Controls.Add(this.label11);
            this.tabRemoteAccountFail.Controls.Add(this.panel10);
            this.tabRemoteAccountFail.Location = new System.Drawing.Point(4, 22);
            this.tabRemoteAccountFail.Name = "tabRemoteAccountFail";
            this.tabRemoteAccountFail.Size = new System.Drawing.Size(485, 281);
            this.tabRemoteAccountFail.TabIndex = 7;
            this.tabRemoteAccountFail.Text = "tabRemoteAccountFail";
            this.tabRemoteAccountFail.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(116, 134);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(252, 13);
            this.label11.TabIndex = 5;
            this.label11.Text = "Could not connect to database. Click \'Back\' to retry.";
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.White;
            this.panel10.Controls.Add(this.label13);
            this.panel10.Location = new System.Drawing.Point(0, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(483, 60);
            this.panel10.TabIndex = 4;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.ForeColor = System.Drawing.Color.Blue;
            this.label13.Location = new System.Drawing.Point(10, 23);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(317, 23);
            this.label13.TabIndex = 0;
            this.label13.Text = "Failed to connect to remote account!";
            this.label13.UseCompatibleTextRendering = true;
            // 
            // tabNewMoniter
            // 
            this.tabNewMoniter.Controls.Add(this.cbMoniterSubAccount);
            this.tabNewMoniter.Controls.Add(this.label21);
            this.tabNewMoniter.Controls.Add(this.label20);
            this.tabNewMoniter.Controls.Add(this.txtMoniterName);
            this.tabNewMoniter.Controls.Add(this.panel7);
            this.tabNewMoniter.Location = new System.Drawing.Point(4, 22);
            this.tabNewMoniter.Name = "tabNewMoniter";
            this.tabNewMoniter.Size = new System.Drawing.Size(485, 281);
            this.tabNewMoniter.TabIndex = 9;
            this.tabNewMoniter.Text = "tabNewMoniter";
            this.tabNewMoniter.UseVisualStyleBackColor = true;
            // 
            // cbMoniterSubAccount
            // 
            this.cbMoniterSubAccount.BackColor = System.Drawing.Color.LightYellow;
            this.cbMoniterSubAccount.FormattingEnabled = true;
            this.cbMoniterSubAccount.Location = new System.Drawing.Point(189, 165);
            this.cbMoniterSubAccount.Name = "cbMoniterSubAccount";
            this.cbMoniterSubAccount.Size = new System.Drawing.Size(193, 21);
            this.cbMoniterSubAccount.TabIndex = 17;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(102, 168);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(69, 13);
            this.label21.TabIndex = 16;
            this.label21.Text = "SubAccount:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(102, 132);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(76, 13);
            this.label20.TabIndex = 15;
            this.label20.Text = "Moniter Name:";
            // 
            // txtMoniterName
            // 
            this.txtMoniterName.BackColor = System.Drawing.Color.LightYellow;
            this.txtMoniterName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMoniterName.Location = new System.Drawing.Point(189, 130);
            this.txtMoniterName.Name = "txtMoniterName";
            this.txtMoniterName.Size = new System.Drawing.Size(193, 20);
            this.txtMoniterName.TabIndex = 14;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.White;
            this.panel7.Controls.Add(this.label16);
            this.panel7.Location = new System.Drawing.Point(1, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(483, 60);
            this.panel7.TabIndex = 8;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.ForeColor = System.Drawing.Color.Blue;
            this.label16.Location = new System.Drawing.Point(10, 23);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(201, 23);
            this.label16.TabIndex = 0;
            this.label16.Text = "Enter moniter details...";
            this.label16.UseCompatibleTextRendering = true;
            // 
            // tabNewAccountLocalFail
            // 
            this.tabNewAccountLocalFail.Controls.Add(this.label22);
            this.tabNewAccountLocalFail.Controls.Add(this.panel11);
            this.tabNewAccountLocalFail.Location = new System.Drawing.Point(4, 22);
            this.tabNewAccountLocalFail.Name = "tabNewAccountLocalFail";
            this.tabNewAccountLocalFail.Size = new System.Drawing.Size(485, 281);
            this.tabNewAccountLocalFail.TabIndex = 10;
            this.tabNewAccountLocalFail.Text = "tabNewAccountLocalFail";
            this.tabNewAccountLocalFail.UseVisualStyleBackColor = true;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(114, 141);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(249, 13);
            this.label22.TabIndex = 5;
            this.label22.Text = "Could not create the database. Click \'Back\' to retry.";
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.Color.White;
            this.panel11.Controls.Add(this.label23);
            this.panel11.Location = new System.Drawing.Point(-2, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(489, 60);
            this.panel11.TabIndex = 4;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.ForeColor = System.Drawing.Color.Blue;
            this.label23.Location = new System.Drawing.Point(10, 23);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(260, 23);
            this.label23.TabIndex = 0;
            this.label23.Text = "Failed to create local account!";
            this.label23.UseCompatibleTextRendering = true;
            // 
            // tabNewMoniterFail
            // 
            this.tabNewMoniterFail.Controls.Add(this.label25);
            this.tabNewMoniterFail.Controls.Add(this.panel12);
            this.tabNewMoniterFail.Location = new System.Drawing.Point(4, 22);
            this.tabNewMoniterFail.Name = "tabNewMoniterFail";
            this.tabNewMoniterFail.Size = new System.Drawing.Size(485, 281);
            this.tabNewMoniterFail.TabIndex = 11;
            this.tabNewMoniterFail.Text = "tabNewMoniterFail";
            this.tabNewMoniterFail.UseVisualStyleBackColor = true;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(124, 141);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(236, 13);
            this.label25.TabIndex = 7;
            this.label25.Text = "Moniter name already exists. Click \'Back\' to retry.";
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.Color.White;
            this.panel12.Controls.Add(this.label26);
            this.panel12.Location = new System.Drawing.Point(-2, 0);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(489, 60);
            this.panel12.TabIndex = 6;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label26.ForeColor = System.Drawing.Color.Blue;
            this.label26.Location = new System.Drawing.Point(10, 23);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(215, 23);
            this.label26.TabIndex = 0;
            this.label26.Text = "Failed to create moniter!";
            this.label26.UseCompatibleTextRendering = true;
            // 
            // tabNewMoniterOK
            // 
            this.tabNewMoniterOK.Controls.Add(this.label27);
            this.tabNewMoniterOK.Controls.Add(this.panel13);
            this.tabNewMoniterOK.Location = new System.Drawing.Point(4, 22);
            this.tabNewMoniterOK.Name = "tabNewMoniterOK";
            this.tabNewMoniterOK.Size = new System.Drawing.Size(485, 281);
            this.tabNewMoniterOK.TabIndex = 12;
            this.tabNewMoniterOK.Text = "tabNewMoniterOK";
            this.tabNewMoniterOK.UseVisualStyleBackColor = true;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(49, 141);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(386, 13);
            this.label27.TabIndex = 9;
            this.label27.Text = "This moniter has been created and added to account. Click \'Finish\' to continue...";
            // 
            // panel13
            // 
            this.panel13.BackColor = System.Drawing.Color.White;
            this.panel13.Controls.Add(this.label28);
            this.panel13.Location = new System.Drawing.Point(-2, 0);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(489, 60);
            this.panel13.TabIndex = 8;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.ForeColor = System.Drawing.Color.Blue;
            this.label28.Location = new System.Drawing.Point(10, 23);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(79, 23);
            this.label28.TabIndex = 0;
            this.label28.Text = "Success!";
            this.label28.UseCompatibleTextRendering = true;
            // 
            // wizardMoniterAccount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 341);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.tabMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "wizardMoniterAccount";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Moniter Wizard";
            this.Load += new System.EventHandler(this.wizardMoniterAccount_Load);
            this.panel18.ResumeLayout(false);
            this.panel18.PerformLayout();
            this.panel19.ResumeLayout(false);
            this.panel19.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.tabExistingOrNewAccount.ResumeLayout(false);
            this.tabExistingOrNewAccount.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabDBCombination.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel16.ResumeLayout(false);
            this.panel16.PerformLayout();
            this.tabNewDBAccessSystem.ResumeLayout(false);
            this.tabNewDBAccessSystem.PerformLayout();
            this.panel15.ResumeLayout(false);
            this.panel15.PerformLayout();
            this.tabNewDBAccessData.ResumeLayout(false);
            this.tabNewDBAccessData.PerformLayout();
            this.panel17.ResumeLayout(false);
            this.panel17.PerformLayout();
            this.tabNewDBAccessBoth.ResumeLayout(false);
            this.tabNewDBAccessBoth.PerformLayout();
            this.panel21.ResumeLayout(false);
            this.panel21.PerformLayout();
            this.tabNewAdminDBSQLData.ResumeLayout(false);
            this.tabNewAdminDBSQLData.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.tabNewDBSQLData.ResumeLayout(false);
            this.tabNewDBSQLData.PerformLayout();
            this.panel14.ResumeLayout(false);
            this.panel14.PerformLayout();
            this.tabNewLTDBDetails.ResumeLayout(false);
            this.tabNewLTDBDetails.PerformLayout();
            this.panel20.ResumeLayout(false);
            this.panel20.PerformLayout();
            this.tabNewAccount.ResumeLayout(false);
            this.tabNewAccount.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.tabTalverioConnect.ResumeLayout(false);
            this.tabTalverioConnect.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.tabExistingLocalAccountConnect.ResumeLayout(false);
            this.tabExistingLocalAccountConnect.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tabLocalAccountFail.ResumeLayout(false);
            this.tabLocalAccountFail.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabExistingRemoteAccountConnect.ResumeLayout(false);
            this.tabExistingRemoteAccountConnect.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.tabExistingAccountConnection.ResumeLayout(false);
            this.tabExistingAccountConnection.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.tabRemoteAccountFail.ResumeLayout(false);
            this.tabRemoteAccountFail.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.tabNewMoniter.ResumeLayout(false);
            this.tabNewMoniter.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.tabNewAccountLocalFail.ResumeLayout(false);
            this.tabNewAccountLocalFail.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.tabNewMoniterFail.ResumeLayout(false);
            this.tabNewMoniterFail.PerformLayout();
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.tabNewMoniterOK.ResumeLayout(false);
            this.tabNewMoniterOK.PerformLayout();
            this.panel13.ResumeLayout(false);
            this.panel13.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Container for designer components. It stays null unless something assigns it, which is
        /// why Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// A history of the last control.
        /// </summary>
        /// Used to go back to previous tabs.

        public ArrayList tabHistory = new ArrayList();

        /// <summary>
        /// Constructor.
        /// </summary>

        public wizardMoniterAccount()
        {
            // Must run first: it creates tabMain and all its pages, wires the button and radio
            // Click handlers, and leaves Back disabled until the first Next.
            InitializeComponent();
            // Set here rather than in the designer code, so it has to follow InitializeComponent,
            // which creates tabMain.
            tabMain.Multiline = true;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closes at once without saving anything; no DialogResult is assigned on this path.
            Close();
        }

        /// <summary>
        /// Runs in two passes over the selected page's Text. The first switch validates the page
        /// through its Check method and returns on failure before anything is pushed to history.
        /// The second pushes the current page onto tabHistory and selects the next page, often
        /// creating or filling the static ConnectionInfo objects on the way. Pages with no case in
        /// the first switch have no input check.
        /// </summary>
        private void btnNext_Click(object sender, System.EventArgs e)
        {
            // Locals reused by several cases below; they start null and are assigned only in the
            // branch that needs them.
            newDB.ConnectionInfoAccess connectionInfoAccess = null;
            newDB.ConnectionInfoSQL connectionInfoSQL = null;
            newDB.ConnectionInfoAccess systemInfoAccess = null;

			String oldText;
			oldText = tabMain.SelectedTab.Text;

            // *********** Do error checking here. *********** 
            switch(tabMain.SelectedTab.Text)
			{
                // Each Check method also copies the page's fields into the ConnectionInfo objects,
                // so it must run before the navigation switch moves on and later steps read those
                // objects.
                case "tabNewDBAccessSystem":
                    if (!this.CheckAccessSystemDetails())
                        return;
                    break;

                case "tabNewDBAccessData":
                    if (!this.CheckAccessDataDetails())
                        return;
                    break;

                case "tabNewDBAccessBoth":
                    if (!this.CheckAccessBothDetails())
                        return;
                    break;

                case "tabNewAdminDBSQLData":
                    if (!this.CheckAdminSQLDataDetails())
                        return;
                    break;

                case "tabNewDBSQLData":
                    if (!this.CheckSQLDataDetails())
                        return;
                    break;

                case "tabNewLTDBDetails":
                    if (!this.CheckLTDBDetails())
                        return;
                    break;

                case "tabNewAccount":
                    if (!this.CheckNewAccountDetails())
                        return;
                    break;

                default:
                    break;
			} 

			// ********** The usual wizard navigation here ************
			tabHistory.Add(tabMain.SelectedTab);
			oldText = tabMain.SelectedTab.Text;
            switch(tabMain.SelectedTab.Text)
			{
				// Existing accounts go to the local-or-remote choice and new accounts to the
				// database combination page. Back is enabled from here on, since a page now sits
				// in history.
				case "tabExistingOrNewAccount":
                    if(rdoExistingAccount.Checked)
                    {
                        tabMain.SelectedTab = tabExistingAccountConnection;
                    }
                    else
                    {
                        tabMain.SelectedTab = tabDBCombination;
                    }
					btnBack.Enabled = true;
					break;

                // Accepts either combined option, or one System plus one Data option. Inside the
                // parentheses && binds tighter than ||, so the test reads (no System) || (no
                // Data). With rdoLSystem and rdoLAData it gives false || false and passes; with
                // rdoLSystem alone it gives false || true and the warning appears.
                case "tabDBCombination":                   
                    // first make sure something is selected                                                           
                    if (!rdoLABoth.Checked && !rdoLBoth.Checked && (!rdoLASystem.Checked && !rdoLSystem.Checked || (!rdoLAData.Checked && !rdoRSData.Checked)))
                    {

                        // This page was already pushed to tabHistory before the switch, so the
                        // failure path pops it again; otherwise Back would return to this same
                        // page.
                        string message = "Please select a System and Data database!";
                        MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                        // Remove the previous tab from history, to avoid going back to last page even though
                        // a DB is not selected!!
                        tabHistory.RemoveAt(tabHistory.Count - 1);

                        return;                                                
                    }
                    else
                    {
                        // Fresh local objects; only connectionInfoSQL is used further in this
                        // case, for the InitForTalverio calls on the SQL paths.
                        connectionInfoAccess = new ConnectionInfoAccess();
                        connectionInfoSQL = new ConnectionInfoSQL();
                    }

                    // Access System leads to tabNewDBAccessSystem, and from there Next always goes
                    // to tabNewDBAccessData, whose Data object is created on that step.
                    if (rdoLASystem.Checked) // Access system
                    {                                              
                        ConnectionInfo.connectionSystem = new ConnectionInfoAccess();
                        tabMain.SelectedTab = tabNewDBAccessSystem;                        
                    }
                    else if (rdoLABoth.Checked) // Access for Both
                    {
                        // Both objects are created now. CheckAccessBothDetails later writes the
                        // single chosen path into both, and the tabNewAccount step copies provider
                        // and type from System to Data.
                        ConnectionInfo.connectionSystem = new ConnectionInfoAccess();
                        ConnectionInfo.connectionData = new ConnectionInfoAccess();
                        tabMain.SelectedTab = tabNewDBAccessBoth;
                    }
                    else if(rdoLSystem.Checked) // SQL Server System with Talverio
                    {                                                
                        // Only the System object is created here. The Data object is made after
                        // tabNewLTDBDetails, depending on whether rdoLAData or rdoRSData is set.
                        ConnectionInfo.connectionSystem = new ConnectionInfoSQL();
                        connectionInfoSQL.InitForTalverio("trial");
                        tabMain.SelectedTab = tabNewLTDBDetails;                        
                    }
                    else if (rdoLBoth.Checked) // SQL Server for Both with Talverio
                    {
                        connectionInfoSQL.InitForTalverio("trial");

                        ConnectionInfo.connectionSystem = new ConnectionInfoSQL();
                        ConnectionInfo.connectionData = new ConnectionInfoSQL();

                        tabMain.SelectedTab = tabNewLTDBDetails;                        
                    }

                    break;


                // Reached only after CheckAccessSystemDetails has stored the path. The Data object
                // is created here so CheckAccessDataDetails on the next page has an Access object
                // to cast and fill.
                case "tabNewDBAccessSystem":
                    ConnectionInfo.connectionData = new ConnectionInfoAccess();
                    tabMain.SelectedTab = tabNewDBAccessData;
                    break;
                
                // Both Access routes end on the account details page, as does the SQL System route
                // with Access Data.
                case "tabNewDBAccessData":
                case "tabNewDBAccessBoth":
                    tabMain.SelectedTab = tabNewAccount;
                    break;

                case "tabNewLTDBDetails":
                    // On the rdoLSystem route the Data object has not been created by the earlier
                    // steps, so the Data choice decides the next page. With rdoLBoth it was
                    // created on the combination page, and the wizard goes straight to account
                    // details.
                    if (ConnectionInfo.connectionData == null && rdoLSystem.Checked) // SQL Server System with Talverio
                    {
                        if (rdoLAData.Checked) // Access Data
                        {
                            ConnectionInfo.connectionData = new ConnectionInfoAccess();
                            tabMain.SelectedTab = tabNewDBAccessData;                                
                        }
                        else if(rdoRSData.Checked) // SQL Server Data
                        {
                            // SQL Server Data first needs the server's admin details. The new
                            // database's name and credentials follow on tabNewDBSQLData.
                            ConnectionInfo.connectionData = new ConnectionInfoSQL();
                            tabMain.SelectedTab = tabNewAdminDBSQLData;                                    
                        }
                    }
                    else
                    {
                        tabMain.SelectedTab = tabNewAccount;
                    }

                    break;

                case "tabNewAdminDBSQLData":
                    tabMain.SelectedTab = tabNewDBSQLData;
                    break;


                case "tabNewDBSQLData":
                    // On the SQL Data route connectionData was created before the admin page, so
                    // this first branch is the one that leads to account details; the other
                    // branches apply only when it is still null.
                    if(ConnectionInfo.connectionData != null)
                    {                       
                        tabMain.SelectedTab = tabNewAccount;                        
                    }
                    else if (rdoLAData.Checked) // Access Data
                    {
                        ConnectionInfo.connectionData = new ConnectionInfoAccess();
                        tabMain.SelectedTab = tabNewDBAccessData;
                    }
                    else if (rdoRSData.Checked) // SQL Server Data
                    {
                        tabMain.SelectedTab = tabNewAdminDBSQLData;
                    }
                    else
                    {
                        tabMain.SelectedTab = tabNewAccount;
                    }
                  
                    break;

                // AT THIS POINT EITHER TABNEWDBACCESSSYSTEM, TABNEWDBACCESSDATA, TABNEWDBACCESSBOTH, TABNEWADMINDBSQLDATA or TABDBSQLDATA
                // HAS BEEN SELECTED - NOW NEED TO CREATE THE DATABASE!
                case "tabNewAccount":
                    
                    // Creates the System database first. If CreateDatabase returns false the case
                    // breaks and the wizard stays on this page.
                    if (ConnectionInfo.connectionSystem.GetType() == typeof(ConnectionInfoAccess)) // Microsoft Access
                    {
                        connectionInfoAccess = (ConnectionInfoAccess)ConnectionInfo.connectionSystem;

                        if (!connectionInfoAccess.CreateDatabase())
                        {
                            break;
                        }

                        connectionInfoAccess.databaseType = "dbSystem";
                    }
                    else // SQL Server
                    {
                        connectionInfoSQL = (ConnectionInfoSQL)ConnectionInfo.connectionSystem;

                        // SQL Server System databases are named after the new account, so the
                        // username "clinic" gives "clinic_system".
                        connectionInfoSQL.databaseName = this.txtNewAccountUsername.Text + "_system";

                        if (!connectionInfoSQL.CreateDatabase())
                        {
                            break;
                        }

                        connectionInfoSQL.databaseType = "dbSystem";
                    }

                    // The Data side depends on the combination chosen. With rdoLABoth it reuses
                    // the System file by copying dbPath, provider and type, so no second Access
                    // file is created; otherwise a separate Access database is created. A SQL
                    // Server Data object is only tagged here, and no database is created for it in
                    // this step.
                    if (ConnectionInfo.connectionData.GetType() == typeof(ConnectionInfoAccess)) // Microsoft Access
                    {
                        connectionInfoAccess = (ConnectionInfoAccess)ConnectionInfo.connectionData;

                        // Check if using single Access DB connection string
                        if (this.rdoLABoth.Checked)
                        {
                            systemInfoAccess = (ConnectionInfoAccess)ConnectionInfo.connectionSystem;
                            connectionInfoAccess.dbPath = systemInfoAccess.dbPath;
                            connectionInfoAccess.provider = systemInfoAccess.provider;
                            connectionInfoAccess.type = systemInfoAccess.type;
                        }
                        else
                        {
                            if (!connectionInfoAccess.CreateDatabase())
                            {
                                break;
                            }                        
                        }

                        connectionInfoAccess.databaseType = "dbData";
                    }
                    else // SQL Server
                    {
                        connectionInfoSQL = (ConnectionInfoSQL)ConnectionInfo.connectionData;
                        connectionInfoSQL.databaseType = "dbData";
                    }

                    // Account creation and syncing run only once both databases are in place. Each
                    // step must succeed for the next to run, and any false result leaves the
                    // wizard on this page.
                    if (ObjectCollections.Account.CreateNewLocalAccount(this.txtNewAccountUsername.Text, this.txtNewAccountSubAccount.Text, this.txtNewAccountPassword.Text))
                    {
                        // Saved before SyncDirect runs, so the new account is written before the
                        // sync.
                        ObjectCollections.Account.SaveAll();
                        if (ObjectCollections.Account.SyncDirect(true))
                        {
                            if (ObjectCollections.Account.thisAccount != null)
                            {
                                if (ObjectCollections.Moniter.SyncDirect(true))
                                {
                                    ObjectCollections.Moniter.LoadAll(); //So changes are not overwritten
                                    // Fills the sub account list that doNewMoniter requires a
                                    // selection from, using the account just made current.
                                    cbMoniterSubAccount.Items.AddRange(ObjectCollections.Account.thisAccount.subAccounts.GetAllNames());
                                    tabMain.SelectedTab = tabNewMoniter;
                                }
                            }
                        }
                    }
                    break;            
                       
				// doNewMoniter selects the result page itself, so this case returns straight away.
				case "tabNewMoniter":
					doNewMoniter();
					return;


				case "tabNewAccountDBAccess": // need to create the account
                    
                    // On success, moves to the moniter page with Back disabled and Next labelled
                    // Create. On failure, shows the local failure page with Next labelled Finish,
                    // because that page's Next closes the wizard.
                    if (this.NewSystemAccountCreate())
                    {
                        tabMain.SelectedTab = tabNewMoniter;
                        btnBack.Enabled = false;
                        btnNext.Text = "Create";
                    }
                    else
                    {
                        tabMain.SelectedTab = tabNewAccountLocalFail;
                        btnNext.Text = "Finish";
                    }
					break;

				

				// Next becomes Connect, since the next click on either connect page performs the
				// connection.
				case "tabExistingAccountConnection":
                    if(rdoExistingAccountConnectionRemote.Checked)
                    {
                        tabMain.SelectedTab = tabExistingRemoteAccountConnect;
                    }
                    else
                    {
                        tabMain.SelectedTab = tabExistingLocalAccountConnect;
                    }
					btnNext.Text = "Connect";
					break;


				// The failure pages share one exit: Next closes the wizard with Cancel, so the
				// caller can tell no moniter was added.
				case "tabLocalAccountFail":
				case "tabRemoteAccountFail":
                case "tabNewAccountLocalFail":
                case "tabNewMoniterFail":

                    // Finish
                    DialogResult = DialogResult.Cancel;
					Close();
					break;


                case "tabExistingLocalAccountConnect":

                    #region Create a new Access DB connection and authenticate

                    // doLocalAccountConnect selects either the moniter page or the local failure
                    // page itself. On an empty field it returns with the page unchanged.
                    doLocalAccountConnect();
                    #endregion
                    
                    break;             


                case "tabExistingRemoteAccountConnect":


                    // The five strings start empty, so any txtKeyR1 value other than "1" to "4"
                    // leaves both connections without a user name or password, and Authenticate is
                    // then called with empty strings.
                    String moniterTableNames = "";
                    String databasePassword = "";
                    String systemTableNames = "";
                    String email = "";
                    String password = "";

                    // Only the first key box picks the credential set. Each case fills the same
                    // five strings, which then feed both connection objects and the Authenticate
                    // call.
                    switch (txtKeyR1.Text)
                    {
                        case "1":
                            moniterTableNames = "siteone";
                            databasePassword = "PASSWORD_PLACEHOLDER";
                            systemTableNames = "siteone";
                            email = "siteone";
                            password = "PASSWORD_PLACEHOLDER";
                            break;

                        case "2":
                            moniterTableNames = "sitetwonew";
                            databasePassword = "PASSWORD_PLACEHOLDER_2";
                            systemTableNames = "sitetwo_db";
                            email = "sitetwo";
                            password = "PASSWORD_PLACEHOLDER";
                            break;

                        case "3":
                            moniterTableNames = "sitethree";
                            databasePassword = "PASSWORD_PLACEHOLDER";
                            systemTableNames = "account_sitethree";
                            email = "sitethree";
                            password = "PASSWORD_PLACEHOLDER";
                            break;

                        case "4":
                            moniterTableNames = "sitefour";
                            databasePassword = "PASSWORD_PLACEHOLDER";
                            systemTableNames = "sitefour_db";
                            email = "sitefour";
                            password = "PASSWORD_PLACEHOLDER";
                            break;
                    }

                    //***************************
                    // Connect to remote DB
                    //***************************

                    ConnectionInfoSQL systemInfoSQL = new ConnectionInfoSQL();
                    // System and Data get identical SQL settings, so both name the same database
                    // on the same server and differ only in databaseType.
                    ConnectionInfo.connectionSystem = systemInfoSQL;

                    systemInfoSQL.databaseType = "dbSystem";
                    systemInfoSQL.type = "dbTypeSQL";
                    systemInfoSQL.userName = moniterTableNames;
                    systemInfoSQL.password = databasePassword;
                    systemInfoSQL.databaseName = systemTableNames;
                    systemInfoSQL.ipAddress = "203.0.113.10";

                    // Check Data data base settings
                    ConnectionInfoSQL dataInfoSQL = new ConnectionInfoSQL();
                    ConnectionInfo.connectionData = dataInfoSQL;

                    dataInfoSQL.databaseType = "dbData";
                    dataInfoSQL.type = "dbTypeSQL";
                    dataInfoSQL.userName = moniterTableNames;
                    dataInfoSQL.password = databasePassword;
                    dataInfoSQL.databaseName = systemTableNames;
                    dataInfoSQL.ipAddress = "203.0.113.10";

                    // The type was set to dbTypeSQL just above, so on this path
                    // SQLDB("data").checkConnected() runs every time.
                    if (ConnectionInfo.connectionData.type == "dbTypeSQL")
                    {
                        newDB.SQLDB SQLDB = new newDB.SQLDB("data");
                        SQLDB.checkConnected();
                    }

                    
                    // With "create" in the fourth key box, an account is first made from the
                    // chosen user name and password. An adminLock entry with flag 1 is then
                    // written, holding the current moniter's id (or "-1" when none is set) and the
                    // current time, before the accounts are saved.
                    if (this.txtKeyR4.Text == "create")//this is for new test account only.
                    {
                        // Create a new admin that access can currently find.
                        if (ObjectCollections.Account.CreateNewLocalAccount(systemInfoSQL.userName, "MainHospital", systemInfoSQL.password))
                        {
                                // Create admin lock in database!
                                // get moniterID
                                Common.itemVal keyValues = new Common.itemVal();
                                if (ObjectCollections.Moniter.thisMoniter != null)
                                    keyValues.Add("moniterID", ObjectCollections.Moniter.thisMoniter.id.ToString());
                                else
                                    keyValues.Add("moniterID", "-1");

                                keyValues.Add("timestamp", System.DateTime.Now.ToString());

                                // imports should be okay now
                                string infoString = newDB.tableInfo.ToXML("adminLock", keyValues);
                                newDB.tableInfo lockInfo = new newDB.tableInfo();                            
                                lockInfo.SetInfo("adminLock", 1, infoString);
                            
                            ObjectCollections.Account.SaveAll();
                        }
                    }

                    // From here the path matches the local connect: sync and reload accounts,
                    // authenticate with the selected email and password, sync and reload moniters,
                    // fill the sub account list, then show the moniter page with Back off and Next
                    // labelled Create. Any false result breaks out and the wizard stays on this
                    // page.
                    if (ObjectCollections.Account.SyncDirect(true))
                    {
                        ObjectCollections.Account.LoadAll(); //So changes are not overwritten
                        if (ObjectCollections.Account.thisAccount != null)
                        {
                            if (ObjectCollections.Account.thisAccount.Authenticate(email, password))
                            {
                                if (ObjectCollections.Moniter.SyncDirect(true))
                                {
                                    ObjectCollections.Moniter.LoadAll();
                                    cbMoniterSubAccount.Items.AddRange(ObjectCollections.Account.thisAccount.subAccounts.GetAllNames());
                                    tabMain.SelectedTab = tabNewMoniter;
                                    btnBack.Enabled = false;
                                    btnNext.Text = "Create";
                                }
                            }
                        }
                    }
                    break;


                case "tabNewAccountRemote":
                    break;


                // The success page's Next, labelled Finish by doNewMoniter, closes the wizard with
                // OK.
                case "tabNewMoniterOK":
                    DialogResult = DialogResult.OK;
                    Close();
                    break;

                default:
                    break;
            }
        }
        

        /// <summary>
        /// Pops the most recently pushed page and shows it. History holds pages in the order they
        /// were left, so repeated Back walks the path in reverse; an empty history does nothing.
        /// </summary>
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            if (tabHistory.Count == 0) return;

            int last = tabHistory.Count - 1;
            TabPage tabPage = (TabPage)tabHistory[last];
            tabHistory.RemoveAt(last);

            switch(tabPage.Text)
            {
                // Returning to the first page disables Back again, since nothing lies behind it.
                case "tabExistingOrNewAccount":
                    this.btnBack.Enabled = false;
                    break;

                default:
                    
                    break;
            }

            // Next's label is not reset here, so a label such as Connect set on the way forward
            // stays until a later step changes it.
            tabMain.SelectedTab = tabPage;
        }


        private void wizardMoniterAccount_Load(object sender, System.EventArgs e)
        {
        }


        #region Boolean Functions
        /************************ 
        * Boolean Functions 
        ************************/

        
        public bool TextBoxOK(TextBox tb,string message)
        {
            // Only an exactly empty string fails; text made of spaces passes. On failure the
            // warning is shown and focus moves to the box so the user can fill it.
            if(tb.Text == "")
            {
                MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tb.Focus();
                return false;
            }
            else
                return true;
        }
        #endregion

        public void InitSingleStart()
        {
         
        }


        private void btnNewMoniterEdit_Click(object sender, System.EventArgs e)
        {

            // OpenFileDialog can change the process working directory when RestoreDirectory is
            // left at its default of false, so the directory is saved here and restored after the
            // dialog.
            string oldDir = System.IO.Directory.GetCurrentDirectory();

            
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
			// Only .mdb files are listed, and CheckFileExists keeps its default, so an existing
			// file must be picked here, unlike with the new-database browse buttons.
			openFileDialog1.Filter = "Access files (*.mdb)|*.mdb";

			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				txtELADBPath.Text = openFileDialog1.FileName;
			}

            System.IO.Directory.SetCurrentDirectory(oldDir);
        }

        /// <summary>
        /// Checks username, sub account and password in that order, then creates the Access System
        /// database only when no file exists at dbPath. An existing file, a failed creation, or any
        /// failed account or sync step returns false. On success the account is created, saved and
        /// synced, moniters are reloaded and the sub account list is filled, in the same order as
        /// the tabNewAccount case.
        /// </summary>
        public bool NewSystemAccountCreate()
        {
            

            if (!this.TextBoxOK(this.txtNewAccountUsername, "Please enter a Username"))
                return false;

            if (!this.TextBoxOK(this.txtNewAccountSubAccount, "Please enter a Sub Account"))
                return false;

            if (!this.TextBoxOK(this.txtNewAccountPassword, "Please enter a Password"))
            return false;

                // Expects connectionSystem to be a ConnectionInfoAccess, and the cast is direct.
                newDB.ConnectionInfoAccess connectionInfoAccess = (newDB.ConnectionInfoAccess)newDB.ConnectionInfo.connectionSystem;
                if (connectionInfoAccess != null)
                {

                    if (!System.IO.File.Exists(connectionInfoAccess.dbPath))
                    {
                        if (!connectionInfoAccess.CreateDatabase())
                        {
                            return false;
                        }

                        if (ObjectCollections.Account.CreateNewLocalAccount(this.txtNewAccountUsername.Text, this.txtNewAccountSubAccount.Text, this.txtNewAccountPassword.Text))
                        {
                            ObjectCollections.Account.SaveAll();
                            if (ObjectCollections.Account.SyncDirect(true))
                            {
                                if (ObjectCollections.Account.thisAccount != null)
                                {
                                    if (ObjectCollections.Moniter.SyncDirect(true))
                                    {
                                        ObjectCollections.Moniter.LoadAll(); //So changes are not overwritten
                                        cbMoniterSubAccount.Items.AddRange(ObjectCollections.Account.thisAccount.subAccounts.GetAllNames());
                                        return true;
                                    }
                                }
                            }
                       }
                   }
              }

                        return false;
        }

        /// <summary>
        /// Checks username, password and database path in that order. Each empty field shows a
        /// warning, takes focus and returns with the page unchanged.
        /// </summary>
        public void doLocalAccountConnect()
        {
            string username; string password; string getco;

            username = txtELAUsername.Text;
            if (username == "")
            {
                getco = "Please enter an account username!";
                MessageBox.Show(getco, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtELAUsername.Focus();
                return;
            }
            password = txtELAPassword.Text;
            if (password == "")
            {
                getco = "Please enter an account password!";
                MessageBox.Show(getco, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtELAPassword.Focus();
                return;
            }
            getco = txtELADBPath.Text;
            if (getco == "")
            {
                getco = "Please select a database path!";
                MessageBox.Show(getco, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtELADBPath.Focus();
                return;
            }

            // Both the System and Data objects point at the same chosen .mdb file, and only
            // databaseType tells them apart.
            if (System.IO.File.Exists(getco))
            {
                #region Create a new Access DB connection and authenticate

                newDB.ConnectionInfoAccess connectionInfoAccess = new newDB.ConnectionInfoAccess();
                ConnectionInfo.connectionSystem = connectionInfoAccess;
                connectionInfoAccess.dbPath = getco;
                connectionInfoAccess.databaseType = "dbSystem";
                connectionInfoAccess.type = "dbTypeAccess";

                newDB.ConnectionInfoAccess dataConnectionInfoAccess = new newDB.ConnectionInfoAccess();
                ConnectionInfo.connectionData = dataConnectionInfoAccess;
                dataConnectionInfoAccess.dbPath = getco;
                dataConnectionInfoAccess.databaseType = "dbData";
                dataConnectionInfoAccess.type = "dbTypeAccess";

                // Every step must succeed to reach the moniter page and return. Any failure falls
                // through to the failure page below, and so does a missing file after its message.
                if (ObjectCollections.Account.SyncDirect(true))
                {
                    ObjectCollections.Account.LoadAll(); //So changes are not overwritten
                    if (ObjectCollections.Account.thisAccount != null)
                    {
                        if (ObjectCollections.Account.thisAccount.Authenticate(username, password))
                        {
                            if (ObjectCollections.Moniter.SyncDirect(true))
                            {
                                ObjectCollections.Moniter.LoadAll(); //So changes are not overwritten
                                cbMoniterSubAccount.Items.AddRange(ObjectCollections.Account.thisAccount.subAccounts.GetAllNames());
                                tabMain.SelectedTab = tabNewMoniter;
                                btnBack.Enabled = false;
                                btnNext.Text = "Create";
                                return;
                            }
                        }
                    }
                }
                #endregion
            }
            else
            {
                // Shown without a title or icon; the code then continues to the failure page.
                MessageBox.Show("Database file does not exist: " + getco);
            }

            // Next becomes Finish because the failure page's Next closes the wizard with Cancel.
            tabMain.SelectedTab = tabLocalAccountFail;
            btnNext.Text = "Finish";                
        }

        
        /// <summary>
        /// Checks the name and the sub account selection. A name already in Moniter.list leads to
        /// tabNewMoniterFail. Otherwise a new moniter is added to the list, given the next id and
        /// its sub account's id, made current and saved. Its id is also stored in myObjectBase and
        /// saved locally.
        /// </summary>
        public void doNewMoniter()
        {
            if (!this.TextBoxOK(this.txtMoniterName, "Please enter a moniter name"))
                return;

            string subName = "";
            // SelectedItem is null when nothing is picked; an item whose text is empty is refused
            // the same way.
            if ((this.cbMoniterSubAccount.SelectedItem == null) || (this.cbMoniterSubAccount.SelectedItem.ToString() == ""))
            {
                string getco = "Please select a subAccount!";
                MessageBox.Show(getco, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                cbMoniterSubAccount.Focus();
                return;
            }
            else
            {
                subName = this.cbMoniterSubAccount.SelectedItem.ToString();

                if (!ObjectCollections.Moniter.list.NameExists(this.txtMoniterName.Text))
                {
                    //New moniter instance
                    ObjectCollections.Moniter newMoniter = new ObjectCollections.Moniter();
                    // The moniter joins the list before GetNextID is called, and its id is set
                    // afterwards; keep this order in mind when changing either call.
                    ObjectCollections.Moniter.list.Add(newMoniter);

                    newMoniter.id = ObjectCollections.Moniter.list.GetNextID();
                    newMoniter.Name = this.txtMoniterName.Text;
                    // Maps the selected sub account name back to its id on the current account.
                    newMoniter.subAccountID = ObjectCollections.Account.thisAccount.subAccounts.GetID(subName);

                    ObjectCollections.Moniter.thisMoniter = newMoniter;

                    // Create admin lock in database!
                    // get moniterID
                    Common.itemVal keyValues = new Common.itemVal();
                    if (ObjectCollections.Moniter.thisMoniter != null)
                        keyValues.Add("moniterID", ObjectCollections.Moniter.thisMoniter.id.ToString());
                    else
                        keyValues.Add("moniterID", "-1");

                    keyValues.Add("timestamp", System.DateTime.Now.ToString());
                    
                    // imports should be okay now
                    string infoString = newDB.tableInfo.ToXML("adminLock", keyValues); 
                    newDB.tableInfo lockInfo = new newDB.tableInfo();
                    // The lock is written with flag 1 before SaveAll and DoSync. The same info
                    // string is written again with flag 0 after DoSync returns, so the lock spans
                    // both the save and the sync.
                    lockInfo.SetInfo("adminLock", 1, infoString);

                    ObjectCollections.Moniter.SaveAll();

                    // Records the new moniter's id on myObjectBase and saves it locally, so later
                    // runs can find it.
                    ObjectCollections.myObjectBase.moniterID = newMoniter.id;
                    ObjectCollections.myObjectBase.SaveLocalInfo();


                    // The result page and the Finish label are set before DoSync runs.
                    tabMain.SelectedTab = tabNewMoniterOK;
                    btnNext.Text = "Finish";
                    btnBack.Enabled = false;

                    // Runs the synchronisation while the lock written above is still set to 1.
                    Synchronise.syncConfig.DoSync();

                    // Remove admin lock in database!
                    lockInfo.SetInfo("adminLock", 0, infoString);
                }
                else
                {
                    // A duplicate name goes to the failure page, whose Next closes with Cancel.
                    // Nothing is added to the list on this path.
                    tabMain.SelectedTab = tabNewMoniterFail;
                    btnNext.Text = "Finish";
                }
            }
        }

        #region DB Choice Checkings

        /// <summary>
        /// Writes the one chosen path into both the System and Data objects, which the combination
        /// step created as Access objects. The file itself is created later, on tabNewAccount.
        /// </summary>
        public bool CheckAccessBothDetails()
        {
            if (!this.TextBoxOK(this.txtAccessBothPath, "Please select a database name"))
                return false;
            else
            {
                newDB.ConnectionInfoAccess connectionInfoAccess = (newDB.ConnectionInfoAccess)newDB.ConnectionInfo.connectionSystem;
                connectionInfoAccess.dbPath = this.txtAccessBothPath.Text;

                connectionInfoAccess = (newDB.ConnectionInfoAccess)newDB.ConnectionInfo.connectionData;
                connectionInfoAccess.dbPath = this.txtAccessBothPath.Text;
                                
                return true;
            }
        }

        /// <summary>
        /// CheckFileExists is off so a new file name can be typed, DefaultExt adds .mdb when the
        /// name has no extension, and RestoreDirectory keeps the working directory unchanged.
        /// </summary>
        private void tabAccessBothBrowse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = false;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.DefaultExt = "mdb";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.txtAccessBothPath.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Stores the path on the System object; tabNewDBAccessSystem is reached only after the
        /// combination step has made that object an Access one.
        /// </summary>
        public bool CheckAccessSystemDetails()
        {
            if (!this.TextBoxOK(this.txtAccessSystemPath, "Please select a database name"))
                return false;
            else
            {
                newDB.ConnectionInfoAccess connectionInfoAccess = (newDB.ConnectionInfoAccess)newDB.ConnectionInfo.connectionSystem;
                connectionInfoAccess.dbPath = this.txtAccessSystemPath.Text;
                
                return true;
            }
        }

        /// <summary>
        /// Same dialog settings as the other new-database browse buttons: a name that does not
        /// exist yet is allowed, and .mdb is added when no extension is typed.
        /// </summary>
        private void btnAccessSystemEdit_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = false;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.DefaultExt = "mdb";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.txtAccessSystemPath.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Stores the path on the Data object, which was created just before this page was shown.
        /// </summary>
        public bool CheckAccessDataDetails()
        {
            if (!this.TextBoxOK(this.txtAccessDataPath, "Please select a database name"))
                return false;
            else
            {
                newDB.ConnectionInfoAccess connectionInfoAccess = (newDB.ConnectionInfoAccess)newDB.ConnectionInfo.connectionData;
                connectionInfoAccess.dbPath = this.txtAccessDataPath.Text;
                
                return true;
            }
        }

        /// <summary>
        /// The path box is read-only, so this button is the only way to fill it.
        /// </summary>
        private void tabAccessDataBrowse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = false;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.DefaultExt = "mdb";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.txtAccessDataPath.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Checks the IP address, admin username and admin password in that order, then stores them
        /// on the Data object, which was created as SQL Server just before this page was shown.
        /// </summary>
        public bool CheckAdminSQLDataDetails()
        {
            if (!this.TextBoxOK(this.txtSQLIPAddress, "Please enter an IP address"))
                return false;           
            else if (!this.TextBoxOK(this.txtSQLAdminUsername, "Please enter the admin Username"))
                    return false;
            else if (!this.TextBoxOK(this.txtSQLAdminPassword, "Please enter the admin Password"))
                    return false;
            else
            {
                newDB.ConnectionInfoSQL connectionInfoSQL = (newDB.ConnectionInfoSQL)newDB.ConnectionInfo.connectionData;
                connectionInfoSQL.ipAddress = this.txtSQLIPAddress.Text;
                connectionInfoSQL.adminUsername = this.txtSQLAdminUsername.Text;
                connectionInfoSQL.adminPassword = this.txtSQLAdminPassword.Text;

                return true;
            }
        }

        /// <summary>
        /// Stores the username and password on the System object. With rdoLBoth they go on the Data
        /// object too, since on that route both objects were created as SQL Server on the
        /// combination page.
        /// </summary>
        public bool CheckLTDBDetails()
        {
            if (!this.TextBoxOK(this.txtLTUsername, "Please enter a Username"))
                return false;
            else if (!this.TextBoxOK(this.txtLTPassword, "Please enter a Password"))
            {
                return false;
            }
            else
            {
                newDB.ConnectionInfoSQL connectionInfoSQL = null;
                if (this.rdoLSystem.Checked || this.rdoLBoth.Checked)
                    connectionInfoSQL = (newDB.ConnectionInfoSQL)newDB.ConnectionInfo.connectionSystem;

                connectionInfoSQL.userName = this.txtLTUsername.Text;
                connectionInfoSQL.password = this.txtLTPassword.Text;

                if (this.rdoLBoth.Checked)
                {
                    connectionInfoSQL = (newDB.ConnectionInfoSQL)newDB.ConnectionInfo.connectionData;
                    connectionInfoSQL.userName = this.txtLTUsername.Text;
                    connectionInfoSQL.password = this.txtLTPassword.Text;
                }

                return true;
            }
        }

        /// <summary>
        /// Stores the new database's name, username and password on the Data object, completing the
        /// settings begun on the admin page.
        /// </summary>
        public bool CheckSQLDataDetails()
        {
            if (!this.TextBoxOK(this.txtSQLDatabase, "Please enter your new Database name"))
                return false;
            else if (!this.TextBoxOK(this.txtSQLUsername, "Please enter your new database Username"))
                return false;
            else if (!this.TextBoxOK(this.txtSQLPassword, "Please enter your new database Password"))
                    return false;
            else
            {
                newDB.ConnectionInfoSQL connectionInfoSQL = (newDB.ConnectionInfoSQL)newDB.ConnectionInfo.connectionData;
                connectionInfoSQL.databaseName = this.txtSQLDatabase.Text;
                connectionInfoSQL.userName = this.txtSQLUsername.Text;
                connectionInfoSQL.password = this.txtSQLPassword.Text;

                return true;
            }
        }

        /// <summary>
        /// Checks the password before the sub account, unlike NewSystemAccountCreate, so the first
        /// empty field reported can differ between the two.
        /// </summary>
        public bool CheckNewAccountDetails()
        {
            if (!this.TextBoxOK(this.txtNewAccountUsername, "Please enter a Username"))
                return false;
            else if (!this.TextBoxOK(this.txtNewAccountPassword, "Please enter a Password"))
                    return false;
            else if (!this.TextBoxOK(this.txtNewAccountSubAccount, "Please enter a SubAccount"))
                    return false;
            else
                return true;
        }

        #region Radio button click events

        /// <summary>
        /// Picking Access System while SQL Server Data is set is undone with a warning, leaving the
        /// button unchecked. Otherwise both combined options are cleared, because a per-row choice
        /// cannot coexist with them.
        /// </summary>
        private void rdoLASystem_Click(object sender, System.EventArgs e)
        {
            if (this.rdoLASystem.Checked)
            {
                if (this.rdoRSData.Checked)
                {
                    string getco = "Can only have Access System with Access Data!";
                    MessageBox.Show(getco, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.rdoLASystem.Checked = false;
                    return;
                }


                this.ClearBoth();
            } 
        }

        /// <summary>
        /// Choosing a single Data database rules out the combined options.
        /// </summary>
        private void rdoLAData_Click(object sender, System.EventArgs e)
        {
            if (this.rdoLAData.Checked)
            {
                this.ClearBoth();
            }
        }

        /// <summary>
        /// Clears all four per-row options. The other combined button shares groupBox3, so it
        /// clears automatically, leaving only this button set.
        /// </summary>
        private void rdoLABoth_Click(object sender, System.EventArgs e)
        {
            if (this.rdoLABoth.Checked)
            {
                this.ClearAll();
            }
        }

        /// <summary>
        /// The same Access System rule as in rdoLASystem_Click, enforced from the Data side.
        /// </summary>
        private void rdoRSData_Click(object sender, System.EventArgs e)
        {
            if (this.rdoRSData.Checked)
            {
                if (this.rdoLASystem.Checked)
                {
                    string getco = "Cannot have SQL Server Data with Access System!";
                    MessageBox.Show(getco, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.rdoRSData.Checked = false;
                    return;
                }

                this.ClearBoth();
            }
        }

        private void rdoLSystem_Click(object sender, System.EventArgs e)
        {
            if (this.rdoLSystem.Checked)
            {
                this.ClearBoth();
            }
        }

        /// <summary>
        /// Same as rdoLABoth_Click, for the other combined option.
        /// </summary>
        private void rdoLBoth_Click(object sender, System.EventArgs e)
        {
            if (this.rdoLBoth.Checked)
            {
                this.ClearAll();
            }
        }

        #endregion

        /// <summary>
        /// Clears both combined options in groupBox3.
        /// </summary>
        public void ClearBoth()
        {
            this.rdoLABoth.Checked = false;
            this.rdoLBoth.Checked = false;
        }

        /// <summary>
        /// Clears the System row in groupBox1 and the Data row in groupBox2.
        /// </summary>
        public void ClearAll()
        {
            this.rdoLASystem.Checked = false;
            this.rdoLAData.Checked = false;
            this.rdoRSData.Checked = false;
            this.rdoLSystem.Checked = false;
        }

        #endregion  
    }
}
