/*
 * Runs the main window of the program. At start-up it picks an edition, loads the language, local
 * and account configuration, then either shows an install control or logs the default user
 * straight into their first function. One "function screen" held in bfs fills the client area at a
 * time. Logon, the admin tabs, toolstrip clicks and key shortcuts swap that screen, and
 * bfsWindows/bfsPtr keep a small back stack for grid views. Background threads poll COM ports,
 * barcode readers and cache folders, and pass every received code to bfs on the UI thread through
 * Invoke, under bfsLock. Closing the form aborts those threads.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

using System.Runtime.InteropServices;

using Common;
using ObjectCollections;
using ObjectEditors;
using melroTia;
using newDB;

using Version = ObjectCollections.Version;

namespace SyriRix
{
	/// <summary>
	/// Summary description for syriRix.
	/// </summary>
	public class syriRix : Form
	{
		/// <summary>
		/// The private version field picks one of these. The constructor maps it to the lowercase
		/// Version.Vers string that the rest of the form switches on. The form also compares
		/// Version.Vers with "talverio" and "unknown", values this constructor never sets.
		/// </summary>
		public const string VERS_BASIC = "Basic";
		public const string VERS_DEVELOPER = "Developer";
		public const string VERS_FULL = "Full";

		/// <summary>
		/// The mode value steers behaviour. With MODE_ADMIN, doResize sizes the configuration tab
		/// control instead of bfs, and doLogoff and "A1Close" save the selected admin tab before
		/// leaving.
		/// </summary>
		public const string MODE_NORMAL = "normal";
		public const string MODE_ADMIN = "admin";

		public const string BTN_ONLINE_TEXT = "Connect";
		public const string BTN_OFFLINE_TEXT = "Disconnect";

		public const string WEB = "www.tracking-site.example";

		/// <summary>
		/// SaveAdminTab and InitConfigTab switch on the selected TabPage's Text. These strings must
		/// therefore match the Text values given to the pages in InitializeComponent exactly.
		/// </summary>
		public const string TAB_CONFIGURE_GENERAL = "General";
		public const string TAB_CONFIGURE_TALVERIO = "TalveRio";
		public const string TAB_CONFIGURE_COMMUNICATIONS = "Communications";
		public const string TAB_CONFIGURE_DEVICES = "Devices";
		public const string TAB_CONFIGURE_TEMPLATES = "Templates";
		public const string TAB_CONFIGURE_ITEMS = "Items";
		public const string TAB_CONFIGURE_PARSERS = "Parsers";
		public const string TAB_CONFIGURE_FUNCTIONS = "Functions";
		public const string TAB_CONFIGURE_OBJECTS = "Objects";
		public const string TAB_CONFIGURE_ARCHIVE_OBJECTS = "Archive Objects";
		public const string TAB_CONFIGURE_ACCOUNTS = "Accounts";
		public const string TAB_CONFIGURE_REPORTS = "Reports";
	
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageListConnect;
		private System.Windows.Forms.Timer tmrSync;
		private System.Windows.Forms.ImageList imgButtons;
		private System.Windows.Forms.Timer tmrConnect;
		public System.Windows.Forms.Timer tmrMoniter;
        private System.Windows.Forms.Button btnHidden;
		private System.Windows.Forms.TabControl tabConfigure;
		private System.Windows.Forms.TabPage tbpConfigureDevices;
		private System.Windows.Forms.TabPage tbpConfigureTemplates;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private ToolStrip tsMain;
		private ImageList ilFilters;
		private TabPage tbpConfigureItems;
		private TabPage tbpConfigureParsers;
		private TabPage tbpConfigureFunctions;
		private TabPage tbpConfigureObjects;
		private TabPage tbpConfigureAccounts;
		private TabPage tbpConfigureReports;
		private TabPage tbpConfigureArchiveObjects;
        private ImageList imageListAdminTab;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox4;
        private PictureBox pictureBox5;
        private PictureBox pictureBox6;
        private PictureBox pictureBox7;
        private PictureBox pictureBox8;
        private PictureBox pictureBox9;
        private Panel pnlSplash;
        private Label lblName;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label label9;
        private Label label8;
        private Label label10;
        private TabPage tbpConfigureGeneral;
        /// <summary>
        /// InitializeComponent enables this timer with a 200 ms interval. Its first tick stops it
        /// and runs the whole start-up sequence, so loading and dialogs happen once the message
        /// loop is running rather than inside the constructor.
        /// </summary>
        private System.Windows.Forms.Timer startupTimer;
        /// <summary>
        /// Polls every 500 ms while the install control ci is visible. Once ci is hidden, the tick
        /// removes it and calls finishStart.
        /// </summary>
        private System.Windows.Forms.Timer tmrInstalled;
	  
        /// <summary>
        /// While this is true, the constructor skips both licence checks whatever edition is
        /// selected.
        /// </summary>
        public bool timeout = true;
        public DateTime timeoutDate = new DateTime(2009, 6, 01);
		/// <summary>
		/// Set from the command line in Main before the form exists. When searchUSB is true,
		/// start-up shows ControlInstall and passes noCheck to it.
		/// </summary>
		public static bool searchUSB = false;
		public static bool noCheck = false;
		public static Common.LMToolBar lmToolBar = null;
        public static bool online = false;
		/// <summary>
		/// Created only when searchUSB is set. tmrInstalled keeps waiting until this control is no
		/// longer visible.
		/// </summary>
		public melroTia.ControlInstall ci = null;
        /// <summary>
        /// Decides which case of the constructor's edition switch runs, and so what Version.Vers
        /// becomes.
        /// </summary>
        private string version = VERS_DEVELOPER;

		/// <summary>
		/// Captured in startupTimer_Tick before any function screen resizes the window. doLogoff
		/// restores the window's bounds and caption from these values when it tears a screen down.
		/// </summary>
		public Rectangle		originalPosition = new Rectangle();
		public string			originalTitle = "";

		/// <summary>
		/// Only the code-delivery paths (NewCacheCode and NewBarcodeCode) take this lock around
		/// their use of bfs. They run on the UI thread through Invoke, so the lock orders them
		/// against each other while a screen consumes a code.
		/// </summary>
		public object bfsLock = new object();
		/// <summary>
		/// The function screen currently shown, or null while the splash panel is up. The worker
		/// threads read it to decide whether codes can be delivered and whether the
		/// device-configuration screen is open.
		/// </summary>
		public BaseFunctionScreen	bfs = null;
		/// <summary>
		/// Back stack of earlier screens. bfsPtr is the number pushed. "View", "WIP" and "History"
		/// store the current screen at bfsPtr and increment it, and "Back" decrements it and
		/// restores that entry while bfsPtr &gt; 0.
		/// </summary>
		public BaseFunctionScreen[]	bfsWindows = new BaseFunctionScreen[10];
		public int					bfsPtr = 0;

        public int syncCounter = 0;
        public int connectCounter = 0;

        public object cachingLock = new object();
        public bool caching = false;

        public string userName = "";
        public string accountName = "";
        public string monitorName = "";
        public string config = "";
        public string comString = "";
        public string mode = MODE_NORMAL;

        public int fileCount = 0;
        public int sameCounts = 0;
        public int totalCounts = 40;

		//LabWriter CODE
		public System.Windows.Forms.Timer newCodeTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Written by the cache-directory thread with the last record line it read, just before
		/// that line is handed to NewCacheCode.
		/// </summary>
		public string newCode = "";
		public string newCodeParserName = "";

		#region LabWriter cacheThread variables
		public CacheDirectory	newCodeCache = null;
		public string			newCodeFilename = "";
		#endregion
		//LabWriter CODE

		#region threads
		Thread threadMoniterBarcodeReader = null;
		/// <summary>
		/// All created in startupTimer_Tick and started later by doStartMonitoring or finishStart.
		/// FormClosed aborts the four monitoring threads.
		/// </summary>
		Thread threadMoniterCacheDirectories = null;
		Thread threadMoniterSQLCacheDirectories = null;
		Thread threadMoniterDB = null;
		Thread threadMoniterComPorts = null;
		Thread threadInstall = null;
		Thread threadStartMonitoring = null;
		#endregion

        private object statusBarLock = new object();

		public syriRix()
		{
			// If a licence check fails, Close() runs before InitializeComponent. On a form with no
			// window handle yet, this disposes the form, and Main checks IsDisposed so
			// Application.Run is skipped and the program ends.
			switch(version)
			{
			case VERS_BASIC:
                Version.Vers = "basic";
                if (!timeout)
                {
                    if (!protectMeBasic())
                    {
                        Close();
                        return;
                    }
                }
				break;
			case VERS_DEVELOPER:
                Version.Vers = "developer";
                if (!timeout)
                {
                    if (!protectMeDeveloper())
                    {
                        Close();
                        return;
                    }
                }
                break;
			case VERS_FULL:
                Version.Vers = "full";
				break;
			default:
				break;
			}

            // finishStart and doLogoff look up this user name in the current sub-account as the
            // default user whose first function opens automatically.
            Version.user = "operator";

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(syriRix));
			this.tmrMoniter = new System.Windows.Forms.Timer(this.components);
			this.imageListConnect = new System.Windows.Forms.ImageList(this.components);
			this.tmrSync = new System.Windows.Forms.Timer(this.components);
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.imgButtons = new System.Windows.Forms.ImageList(this.components);
			this.tabConfigure = new System.Windows.Forms.TabControl();
            this.tbpConfigureGeneral = new System.Windows.Forms.TabPage();
            this.tbpConfigureDevices = new System.Windows.Forms.TabPage();
            this.tbpConfigureTemplates = new System.Windows.Forms.TabPage();
            this.tbpConfigureItems = new System.Windows.Forms.TabPage();
            this.tbpConfigureParsers = new System.Windows.Forms.TabPage();
            this.tbpConfigureFunctions = new System.Windows.Forms.TabPage();
            this.tbpConfigureObjects = new System.Windows.Forms.TabPage();
            this.tbpConfigureAccounts = new System.Windows.Forms.TabPage();
            this.tbpConfigureReports = new System.Windows.Forms.TabPage();
            this.tbpConfigureArchiveObjects = new System.Windows.Forms.TabPage();
            this.imageListAdminTab = new System.Windows.Forms.ImageList(this.components);
            this.tmrConnect = new System.Windows.Forms.Timer(this.components);
            this.btnHidden = new System.Windows.Forms.Button();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.ilFilters = new System.Windows.Forms.ImageList(this.components);
            this.pnlSplash = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.startupTimer = new System.Windows.Forms.Timer(this.components);
            this.tmrInstalled = new System.Windows.Forms.Timer(this.components);
            this.tabConfigure.SuspendLayout();
            this.pnlSplash.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // tmrMoniter
            // 
            this.tmrMoniter.Enabled = true;
            this.tmrMoniter.Tick += new System.EventHandler(this.tmrMoniter_Tick);
            // 
            // imageListConnect
            // 
            this.imageListConnect.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListConnect.ImageStream")));
            this.imageListConnect.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListConnect.Images.SetKeyName(0, "");
            this.imageListConnect.Images.SetKeyName(1, "");
            // 
            // tmrSync
            // 
            this.tmrSync.Interval = 1000;
            this.tmrSync.Tick += new System.EventHandler(this.tmrSync_Tick);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ImageIndex = 0;
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.Text = "Boo";
            // 
            // imgButtons
            // 
            this.imgButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgButtons.ImageStream")));
            this.imgButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgButtons.Images.SetKeyName(0, "");
            // 
            // tabConfigure
            // 
            this.tabConfigure.Controls.Add(this.tbpConfigureGeneral);
            this.tabConfigure.Controls.Add(this.tbpConfigureDevices);
            this.tabConfigure.Controls.Add(this.tbpConfigureTemplates);
            this.tabConfigure.Controls.Add(this.tbpConfigureItems);
            this.tabConfigure.Controls.Add(this.tbpConfigureParsers);
            this.tabConfigure.Controls.Add(this.tbpConfigureFunctions);
            this.tabConfigure.Controls.Add(this.tbpConfigureObjects);
            this.tabConfigure.Controls.Add(this.tbpConfigureAccounts);
            this.tabConfigure.Controls.Add(this.tbpConfigureReports);
            this.tabConfigure.Controls.Add(this.tbpConfigureArchiveObjects);
            this.tabConfigure.ImageList = this.imageListAdminTab;
            this.tabConfigure.ItemSize = new System.Drawing.Size(58, 21);
            this.tabConfigure.Location = new System.Drawing.Point(514, 460);
            this.tabConfigure.Margin = new System.Windows.Forms.Padding(0);
            this.tabConfigure.Name = "tabConfigure";
            this.tabConfigure.SelectedIndex = 0;
            this.tabConfigure.Size = new System.Drawing.Size(565, 453);
            this.tabConfigure.TabIndex = 0;
            this.tabConfigure.Visible = false;
            this.tabConfigure.SelectedIndexChanged += new System.EventHandler(this.tabConfigure_SelectedIndexChanged);
            this.tabConfigure.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabConfigure_KeyDown);
            // 
            // tbpConfigureGeneral
            // 
            this.tbpConfigureGeneral.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.tbpConfigureGeneral.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureGeneral.Margin = new System.Windows.Forms.Padding(0);
            this.tbpConfigureGeneral.Name = "tbpConfigureGeneral";
            this.tbpConfigureGeneral.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureGeneral.TabIndex = 11;
            this.tbpConfigureGeneral.Text = "General";
            // 
            // tbpConfigureDevices
            // 
            this.tbpConfigureDevices.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureDevices.Name = "tbpConfigureDevices";
            this.tbpConfigureDevices.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureDevices.TabIndex = 2;
            this.tbpConfigureDevices.Text = "Devices";
            this.tbpConfigureDevices.UseVisualStyleBackColor = true;
            // 
            // tbpConfigureTemplates
            // 
            this.tbpConfigureTemplates.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureTemplates.Name = "tbpConfigureTemplates";
            this.tbpConfigureTemplates.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureTemplates.TabIndex = 3;
            this.tbpConfigureTemplates.Text = "Templates";
            this.tbpConfigureTemplates.UseVisualStyleBackColor = true;
            // 
            // tbpConfigureItems
            // 
            this.tbpConfigureItems.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureItems.Name = "tbpConfigureItems";
            this.tbpConfigureItems.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureItems.TabIndex = 4;
            this.tbpConfigureItems.Text = "Items";
            this.tbpConfigureItems.UseVisualStyleBackColor = true;
            // 
            // tbpConfigureParsers
            // 
            this.tbpConfigureParsers.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureParsers.Name = "tbpConfigureParsers";
            this.tbpConfigureParsers.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureParsers.TabIndex = 5;
            this.tbpConfigureParsers.Text = "Parsers";
            this.tbpConfigureParsers.UseVisualStyleBackColor = true;
            // 
            // tbpConfigureFunctions
            // 
            this.tbpConfigureFunctions.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureFunctions.Name = "tbpConfigureFunctions";
            this.tbpConfigureFunctions.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureFunctions.TabIndex = 6;
            this.tbpConfigureFunctions.Text = "Functions";
            this.tbpConfigureFunctions.UseVisualStyleBackColor = true;
            // 
            // tbpConfigureObjects
            // 
            this.tbpConfigureObjects.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureObjects.Name = "tbpConfigureObjects";
            this.tbpConfigureObjects.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureObjects.TabIndex = 7;
            this.tbpConfigureObjects.Text = "Objects";
            this.tbpConfigureObjects.UseVisualStyleBackColor = true;
            // 
            // tbpConfigureAccounts
            // 
            this.tbpConfigureAccounts.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureAccounts.Name = "tbpConfigureAccounts";
            this.tbpConfigureAccounts.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureAccounts.TabIndex = 8;
            this.tbpConfigureAccounts.Text = "Accounts";
            this.tbpConfigureAccounts.UseVisualStyleBackColor = true;
            // 
            // tbpConfigureReports
            // 
            this.tbpConfigureReports.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureReports.Name = "tbpConfigureReports";
            this.tbpConfigureReports.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureReports.TabIndex = 9;
            this.tbpConfigureReports.Text = "Reports";
            this.tbpConfigureReports.UseVisualStyleBackColor = true;
            // 
            // tbpConfigureArchiveObjects
            // 
            this.tbpConfigureArchiveObjects.Location = new System.Drawing.Point(4, 25);
            this.tbpConfigureArchiveObjects.Name = "tbpConfigureArchiveObjects";
            this.tbpConfigureArchiveObjects.Size = new System.Drawing.Size(557, 424);
            this.tbpConfigureArchiveObjects.TabIndex = 10;
            this.tbpConfigureArchiveObjects.Text = "Archive Objects";
            this.tbpConfigureArchiveObjects.UseVisualStyleBackColor = true;
            // 
            // imageListAdminTab
            // 
            this.imageListAdminTab.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAdminTab.ImageStream")));
            this.imageListAdminTab.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListAdminTab.Images.SetKeyName(0, "template16.png");
            // 
            // tmrConnect
            // 
            this.tmrConnect.Tick += new System.EventHandler(this.tmrConnect_Tick);
            // 
            // btnHidden
            // 
            this.btnHidden.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHidden.Location = new System.Drawing.Point(514, 5);
            this.btnHidden.Name = "btnHidden";
            this.btnHidden.Size = new System.Drawing.Size(21, 23);
            this.btnHidden.TabIndex = 20;
            this.btnHidden.Text = "button1";
            this.btnHidden.Visible = false;
            this.btnHidden.Click += new System.EventHandler(this.btnHidden_Click);
            // 
            // tsMain
            // 
            this.tsMain.AutoSize = false;
            this.tsMain.BackColor = System.Drawing.Color.Transparent;
            this.tsMain.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsMain.Size = new System.Drawing.Size(792, 60);
            this.tsMain.TabIndex = 21;
            this.tsMain.Text = "toolStrip1";
            this.tsMain.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsMain_ItemClicked);
            // 
            // ilFilters
            // 
            this.ilFilters.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFilters.ImageStream")));
            this.ilFilters.TransparentColor = System.Drawing.Color.Transparent;
            this.ilFilters.Images.SetKeyName(0, "filterOn.ico");
            this.ilFilters.Images.SetKeyName(1, "filterOff.ico");
            // 
            // pnlSplash
            // 
            this.pnlSplash.BackColor = System.Drawing.Color.White;
            this.pnlSplash.Controls.Add(this.label10);
            this.pnlSplash.Controls.Add(this.label9);
            this.pnlSplash.Controls.Add(this.label8);
            this.pnlSplash.Controls.Add(this.label7);
            this.pnlSplash.Controls.Add(this.label6);
            this.pnlSplash.Controls.Add(this.label5);
            this.pnlSplash.Controls.Add(this.label4);
            this.pnlSplash.Controls.Add(this.label3);
            this.pnlSplash.Controls.Add(this.label2);
            this.pnlSplash.Controls.Add(this.lblName);
            this.pnlSplash.Controls.Add(this.pictureBox9);
            this.pnlSplash.Controls.Add(this.pictureBox7);
            this.pnlSplash.Controls.Add(this.pictureBox8);
            this.pnlSplash.Controls.Add(this.pictureBox6);
            this.pnlSplash.Controls.Add(this.pictureBox2);
            this.pnlSplash.Controls.Add(this.pictureBox5);
            this.pnlSplash.Controls.Add(this.pictureBox1);
            this.pnlSplash.Controls.Add(this.pictureBox4);
            this.pnlSplash.Controls.Add(this.pictureBox3);
            this.pnlSplash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSplash.Location = new System.Drawing.Point(0, 60);
            this.pnlSplash.Name = "pnlSplash";
            this.pnlSplash.Size = new System.Drawing.Size(792, 469);
            this.pnlSplash.TabIndex = 31;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label10.Location = new System.Drawing.Point(461, 72);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(32, 17);
            this.label10.TabIndex = 40;
            this.label10.Text = "(c)";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Verdana", 15F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label9.Location = new System.Drawing.Point(433, 342);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(107, 25);
            this.label9.TabIndex = 39;
            this.label9.Text = "Protocol";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Verdana", 15F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label8.Location = new System.Drawing.Point(433, 285);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(155, 25);
            this.label8.TabIndex = 38;
            this.label8.Text = "Management";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Verdana", 15F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label7.Location = new System.Drawing.Point(433, 228);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(124, 25);
            this.label7.TabIndex = 37;
            this.label7.Text = "LabWriter";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Verdana", 15F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label6.Location = new System.Drawing.Point(433, 171);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 25);
            this.label6.TabIndex = 36;
            this.label6.Text = "Archive";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Verdana", 15F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label5.Location = new System.Drawing.Point(161, 342);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(123, 25);
            this.label5.TabIndex = 35;
            this.label5.Text = "Reporting";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Verdana", 15F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label4.Location = new System.Drawing.Point(161, 285);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(168, 25);
            this.label4.TabIndex = 34;
            this.label4.Text = "TrackingPoint";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Verdana", 15F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label3.Location = new System.Drawing.Point(161, 228);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 25);
            this.label3.TabIndex = 33;
            this.label3.Text = "Group";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Verdana", 15F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label2.Location = new System.Drawing.Point(161, 171);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 25);
            this.label2.TabIndex = 32;
            this.label2.Text = "Verify";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("Verdana", 30F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblName.Location = new System.Drawing.Point(201, 72);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(244, 48);
            this.lblName.TabIndex = 31;
            this.lblName.Text = "LabWriter";
            // 
            // pictureBox9
            // 
            this.pictureBox9.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9.Image")));
            this.pictureBox9.Location = new System.Drawing.Point(123, 171);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(32, 32);
            this.pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox9.TabIndex = 30;
            this.pictureBox9.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(123, 342);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(32, 32);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox7.TabIndex = 28;
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
            this.pictureBox8.Location = new System.Drawing.Point(123, 285);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(32, 32);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox8.TabIndex = 29;
            this.pictureBox8.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(395, 342);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(32, 32);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox6.TabIndex = 27;
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(395, 228);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 32);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 23;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(395, 285);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(32, 32);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox5.TabIndex = 26;
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(95, 46);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 100);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 22;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(123, 228);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(32, 32);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox4.TabIndex = 25;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(395, 171);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(32, 32);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 24;
            this.pictureBox3.TabStop = false;
            // 
            // startupTimer
            // 
            this.startupTimer.Enabled = true;
            this.startupTimer.Interval = 200;
            this.startupTimer.Tick += new System.EventHandler(this.startupTimer_Tick);
            // 
            // tmrInstalled
            // 
            this.tmrInstalled.Interval = 500;
            this.tmrInstalled.Tick += new System.EventHandler(this.tmrInstalled_Tick);
            // 
            // syriRix
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(792, 529);
            this.Controls.Add(this.tabConfigure);
            this.Controls.Add(this.pnlSplash);
            this.Controls.Add(this.btnHidden);
            this.Controls.Add(this.tsMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "syriRix";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SyriRix (build 040208-00) ";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.SizeChanged += new System.EventHandler(this.syriRix_SizeChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.syriRix_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.syriRix_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.syriRix_KeyDown);
            this.tabConfigure.ResumeLayout(false);
            this.pnlSplash.ResumeLayout(false);
            this.pnlSplash.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
        static void Main(string[] args)
        {
            // Counts every process with this executable's process name, this one included. A count
            // above one means another copy is already running, and this copy quits before creating
            // any window.
            string procName = Process.GetCurrentProcess().ProcessName;
            Process[] processes = Process.GetProcessesByName(procName);
            if (processes.Length > 1)
            {
                MessageBox.Show("This application is already running.");
                return;
            }
            // Relative file paths opened later then resolve against the executable's folder, not
            // the folder the program was launched from.
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			// Arguments are matched case-sensitively. Unknown ones are ignored, and when both
			// known ones appear, the later one decides the three flags.
			if (args.Length > 0)
			{
				foreach(string s in args)
				{
					switch(s)
					{
						// Starts with all three flags in the "no search" state. Only a Yes answer
						// turns on searchUSB and PrintMate.doUpload and clears noCheck, so No
						// means start-up skips the install control.
						case "SearchUSB":
							noCheck = true;
							searchUSB = false;
							ObjectCollections.PrintMate.doUpload = false;
							string question = "Would you like LabWriter to search for a PrintMate printer?";
							if (MessageBox.Show(question, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								noCheck = false;
								searchUSB = true;
								ObjectCollections.PrintMate.doUpload = true;
							}
                            break;
						// Turns on searching and uploading without asking, and also sets noCheck,
						// which is passed on to ControlInstall.
						case "noCheck":
							noCheck = true;
							searchUSB = true;
							ObjectCollections.PrintMate.doUpload = true;
							break;
					}
				}
            }

			// The culture is fixed to en-US for the application and the UI thread, so parsing and
			// DateTime.ToString (used for the admin lock timestamp) give the same results on any
			// machine locale.
			Application.EnableVisualStyles();
			CultureInfo ci = new CultureInfo("en-US");
			Application.CurrentCulture = ci;
			Thread.CurrentThread.CurrentCulture = ci;
			Thread.CurrentThread.CurrentUICulture = ci;

			// The constructor may already have closed, and so disposed, the form after a failed
			// licence check. Running a disposed form would throw.
			syriRix moniter = new syriRix();
			if (moniter != null && moniter.IsDisposed == false) Application.Run(moniter);
		}

		/// <summary>
		/// Resets the shared toolbar to only the logon and close buttons, which is the state used
		/// before anyone is logged on. Clicks on them arrive in tsMain_ItemClicked, which
		/// dispatches by the item's Name, or its Text when Name is empty.
		/// </summary>
		private void ShowToolBarButtons()
		{
			myToolBar.ts = this.tsMain;
			myToolBar.ClearButtons();

			myToolBar.AddButton("Logon", myConstants.folderImages + "logon32.png");

			myToolBar.AddSeparator();

			myToolBar.AddButton("Close", myConstants.folderImages + "exit32.png");
        }

        public void InitialiseBasicVersion()
        {
        }

		public bool CheckCanRun()
		{
            return true;
		}
		
		/// <summary>
		/// Shows the wait cursor until startupTimer_Tick resets it at the end of a successful
		/// start-up.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			startupTimer.Start();
        }

        public string GetTitle()
        {
            return "Brimerel Scientific LabWriter  V4.6";
        }

        /// <summary>
        /// Reads the language name from the first line of language.txt in the config folder. If the
        /// file is missing, it first writes "english" there. All file errors are swallowed, so on
        /// any failure Language.language keeps its previous value and Language.Load is not called.
        /// </summary>
        public void SortLanguage()
        {
            string fname = myConstants.folderConfig + "language.txt";
            // Creating the default first means the read below normally finds a file even on a
            // fresh install.
            if (!System.IO.File.Exists(fname))
            {
                //default settings
                try
                {
                    System.IO.StreamWriter sw = System.IO.File.CreateText(fname);
                    if (sw != null)
                    {
                        sw.WriteLine("english");
                        sw.Close();
                    }
                }
                catch { }
            }
            // An empty or missing first line leaves the current language untouched.
            if (System.IO.File.Exists(fname))
            {
                //read settings
                try
                {
                    System.IO.StreamReader sw = System.IO.File.OpenText(fname);
                    string theLang = sw.ReadLine();
                    sw.Close();

                    if (theLang != null && theLang != "")
                    {
                        Language.language = theLang;
                        if (Language.Load()) { }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs the real start-up once. Every failure path shows a message and calls Close. On
        /// success it either hands over to the install control or calls finishStart.
        /// </summary>
        private void startupTimer_Tick(object sender, System.EventArgs e)
        {
            // Stopping first matters because the message boxes and the wizard below pump messages,
            // and a running timer would tick again and repeat the whole sequence.
            startupTimer.Stop();

            SortLanguage();

            // The threads are only created here. Background threads do not keep the process alive
            // after the form closes.
            threadMoniterBarcodeReader =
                new Thread(new ParameterizedThreadStart(doMoniterBarcodeReader));
            threadMoniterBarcodeReader.IsBackground = true;

            threadMoniterCacheDirectories =
                new Thread(new ParameterizedThreadStart(doMoniterCacheDirectories));
            threadMoniterCacheDirectories.IsBackground = true;

            threadMoniterSQLCacheDirectories =
                new Thread(new ParameterizedThreadStart(doMoniterSQLCacheDirectories));
            threadMoniterSQLCacheDirectories.IsBackground = true;

            threadMoniterComPorts =
                new Thread(new ParameterizedThreadStart(doMoniterComPorts));
            threadMoniterComPorts.IsBackground = true;

            threadInstall =
                new Thread(new ParameterizedThreadStart(doInstallThread));
            threadInstall.IsBackground = false;

            threadStartMonitoring =
                new Thread(new ParameterizedThreadStart(doStartMonitoring));
            threadStartMonitoring.IsBackground = true;

            // Registers tsMain with the shared toolbar helpers, so later AddButton and
            // ClearButtons calls affect this form's toolstrip.
            melroTia.Manage.InitToolBar(tsMain);
            Moniter.tsMain = this.tsMain;
            // Mono draws a Transparent strip black, under the black button texts.
            if (Type.GetType("Mono.Runtime") != null) tsMain.BackColor = SystemColors.Control;

            // Not under Mono: there the check also stops the message boxes the PrintMate search thread
            // shows (PrintMate.doSearch), which Windows allows, and ends the program.
            Control.CheckForIllegalCrossThreadCalls = Type.GetType("Mono.Runtime") == null;

            // "unknown" is the one edition value that stops start-up here. Every other value
            // proceeds.
            if (Version.Vers == "unknown")
            {
                string s = "Cannot determine Version.\n\nPlease contact Brimerel.\n\nwww.labwriter-support.example";
                MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Close();
            }
            else
            {
                this.Text = GetTitle();

                // The status bar is docked at the bottom. ReSizeConfigureTab, doResize and doKey
                // all subtract its height when they size screens.
                Moniter.status.Dock = DockStyle.Bottom;
                this.Controls.Add(Moniter.status);
                Moniter.status.ShowPanels = true;

                // Sets the first connection indicator: 2 for "talverio" and 4 for every other
                // edition.
                switch (Version.Vers)
                {
                    case "talverio":
                        Moniter.status.SetConnectStatus(2);
                        break;
                    default:
                        Moniter.status.SetConnectStatus(4);
                        break;
                }

                mode = MODE_NORMAL;
                // The captured bounds and caption are what doLogoff restores later.
                originalPosition = new Rectangle(this.Left, this.Top, this.Width, this.Height);
                originalTitle = this.Text;

                // LoadLocalInfo supplies myObjectBase.moniterID. A value of -1 means no monitor is
                // configured locally yet.
                myObjectBase.LoadLocalInfo();

                // With no local monitor, "talverio" runs the account wizard, and cancelling it
                // closes the program. Other editions only call InitialiseBasicVersion.
                if (myObjectBase.moniterID == -1)
                {
                    switch (Version.Vers)
                    {
                        case "talverio":
                            wizardMoniterAccount wiz = new wizardMoniterAccount();
                            if (wiz.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                            {
                                Close();
                                return;
                            }
                            break;
                        default:
                            InitialiseBasicVersion();
                            break;
                    }
                }
                else
                {
                    // For "talverio" with an SQL connection, the database connection is checked
                    // and configuration synchronised from it before monitors and accounts are
                    // loaded. Other editions load from local data only.
                    if (Version.Vers == "talverio")
                    {
                        if (ConnectionInfo.connectionData.type == "dbTypeSQL")
                        {
                            SQLDB db = new SQLDB("data");
                            db.checkConnected();
                        }

                        Moniter.status.BeginProgress("Updating from database");
                        Synchronise.syncConfig.DoSync();
                        Moniter.status.EndProgress();
                    }

                    Moniter.LoadAll();
                    Account.LoadAll();
                }

                // Every later step depends on Moniter.thisMoniter, so a failed lookup ends the
                // program.
                Moniter.thisMoniter = (Moniter)Moniter.list.FromID(myObjectBase.moniterID);
                if (Moniter.thisMoniter == null)
                {
                    MessageBox.Show("Error! Cannot load Moniter!");
                    Close();
                    return;
                }
                // The sub-account is chosen by the monitor's subAccountID. finishStart and
                // doLogoff assume this lookup succeeded.
                if (Account.thisAccount != null)
                {
                    Account.thisSubAccount = (SubAccount)Account.thisAccount.subAccounts.FromID(Moniter.thisMoniter.subAccountID);
                }

                // Only "talverio" fills the three status panels, with the account, the monitor and
                // the user, in panels 0, 1 and 2.
                switch (Version.Vers)
                {
                    case "talverio":
                        {
                            string s = "Account: ";
                            s += Account.thisAccount.Name;
                            s += ("." + Account.thisSubAccount.Name);
                            Moniter.status.SetText(s, 0);

                            s = "Moniter: ";
                            s += Moniter.thisMoniter.Name;
                            Moniter.status.SetText(s, 1);

                            Moniter.status.SetText("User: none", 2);

                            break;
                        }
                    default:
                        break;
                }

                // Loads the rest of the configuration, behind a progress indicator on the status
                // bar.
                Moniter.status.BeginProgress("Loading Configuration:");
                Synchronise.syncConfig.LoadConfig();
                Moniter.status.EndProgress();

                ShowToolBarButtons();

                tmrMoniter.Interval = 250;
                tmrMoniter.Enabled = true;

                this.Cursor = Cursors.Default;
                // In search mode the toolbar and splash are hidden and ControlInstall fills the
                // form. finishStart is then deferred until tmrInstalled sees the control hidden.
                if (searchUSB)
                {
                    tsMain.Visible = false;
                    pnlSplash.Visible = false;
                    ci = new ControlInstall(noCheck);
                    ci.Dock = DockStyle.Fill;
                    this.Controls.Add(ci);
                    tmrInstalled.Start();
                }
                else
                    finishStart();
            }
        }

        /// <summary>
        /// Completes start-up after any install step and must run only once, because it starts
        /// threadStartMonitoring and a thread can be started only once. The three known editions
        /// auto-log the default user into that user's first function before monitoring starts. Any
        /// other edition starts monitoring directly.
        /// </summary>
        public void finishStart()
        {
            switch (Version.Vers)
            {
                case "basic":
                case "full":
                case "developer":
                    // The loop removes pages from the end so the remaining indices stay valid.
                    // With the ten designer pages, it removes indices 9 down to 5, leaving
                    // General, Devices, Templates, Items and Parsers.
                    for (int i = tabConfigure.TabPages.Count - 1; i >= int.Parse("5"); i--)
                    {
                        tabConfigure.TabPages.RemoveAt(i);
                    }
                    
                    // Account.thisSubAccount must be set by this point. A missing default user, a
                    // user with no functions or an unknown function each end the program with a
                    // message.
                    User user = (User)Account.thisSubAccount.users.FromName(Version.user);
                    if (user == null)
                    {
                        string s = "Could not find User.\n\nPlease contact Brimerel.\n\nwww.labwriter-support.example";
                        MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Close();
                        return;
                    }

                    // Only the first entry in the user's function list is opened automatically.
                    if (user.Functions.Count == 0)
                    {
                        string s = "No user functions.\n\nPlease contact Brimerel.\n\nwww.labwriter-support.example";
                        MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Close();
                        return;
                    }

                    // Looked up by the name stored in the user's function entry, in the global
                    // function list.
                    FunctionBase fb = (FunctionBase)FunctionBase.list.FromName(user.Functions[0].Name);
                    if (fb == null)
                    {
                        string s = "Could not find Function.\n\nPlease contact Brimerel.\n\nwww.labwriter-support.example";
                        MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Close();
                        return;
                    }

                    // The logged-in name is set before the screen opens, so the user's
                    // configuration and the status text refer to this user.
                    Moniter.thisMoniter.loggedInUsername = user.Name;
                    user.LoadConfig();
                    doLogonToFunction(fb);

                    // Returning here keeps the shared Start call below from running a second time
                    // for these editions.
                    threadStartMonitoring.Start(null);                  
                    
                    return;
            }
            // Reached by editions other than the three listed, with no automatic logon.
            threadStartMonitoring.Start(null);
        }
        
        /// <summary>
        /// Runs on its own background thread. It waits until the multi-label queue and its four
        /// lists have finished loading, then starts the device and cache threads and checks the
        /// printer. If ControlMultiLabel.currentQueue stays null, the loop keeps polling and none
        /// of the later threads start.
        /// </summary>
        public void doStartMonitoring(object obj)
        {
            System.Threading.Thread.Sleep(1000);

            //LabWriter CODE
            //WAIT FOR VIEWS TO LOAD!!!
            bool waiting = false;
            // Each pass sleeps one second before checking, so the earliest exit is about two
            // seconds after the thread starts.
            while (!waiting)
            {
                System.Threading.Thread.Sleep(1000);

                if(melroTia.ControlMultiLabel.currentQueue != null)
                {
                    if (melroTia.ControlMultiLabel.currentQueue.session.Loading == false &&
					melroTia.ControlMultiLabel.currentQueue.print.Loading == false &&
                        melroTia.ControlMultiLabel.currentQueue.printed.Loading == false &&
                        melroTia.ControlMultiLabel.currentQueue.deleted.Loading == false)
                    {
                        waiting = true;
                    }
                }
            }
            //LabWriter CODE

            DeviceBarcodeReader dbr = GetBarcodeReader();
            // The barcode thread starts only when a device of type "BarcodeReader" exists and its
            // COM port is found. Start is called on that port only if Create succeeds.
            if (dbr != null)
            {
                ComPort cp = dbr.GetComPort();
                if (cp != null)
                {
                    if (cp.Create())
                        cp.Start();
                    threadMoniterBarcodeReader.Start((object)dbr);
                }
            }

            // The cache-directory thread always runs. The SQL cache thread runs only for
            // "talverio".
            threadMoniterCacheDirectories.Start(null);
            if(Version.Vers == "talverio")
                threadMoniterSQLCacheDirectories.Start(null);
            // Starting a thread twice throws, and that exception is swallowed here.
            try
            {
                threadMoniterComPorts.Start(null);
            }
            catch { }

            //LabWriter CODE
            if (ObjectCollections.PrintMate.Open())
            {
                //check for collection unit
                short c=0;
                // A successful read that returns 1 sets CollectionPresent on the current queue.
                // Any other value, or a failed read, leaves the flag as it was.
                if (ObjectCollections.PrintMate.GetProperty(96, ref c))
                {
                    if (c == 1)
                    {
                        if (melroTia.ControlMultiLabel.currentQueue != null)
                            melroTia.ControlMultiLabel.currentQueue.CollectionPresent = true;
                    }
                } 
            }
            //LabWriter CODE
        }

        /// <summary>
        /// The timer is stopped on entry and restarted while the install control is still visible,
        /// so the form keeps polling at 500 ms without overlapping ticks.
        /// </summary>
        private void tmrInstalled_Tick(object sender, System.EventArgs e)
        {
            tmrInstalled.Stop();
            // When ci is null, the wait ends at once and start-up continues.
            if (ci != null && ci.Visible)
            {
                tmrInstalled.Start();
                return;
            }

            // The install control is removed from the form before the toolbar returns and the
            // default user is logged on.
            this.Controls.Remove(ci);
            tsMain.Visible = true;

            finishStart();
        }

        public void doInstallThread(object obj)
        {
        }

		/// <summary>
		/// Returns the first device of the current monitor whose Type is "BarcodeReader", cast to
		/// DeviceBarcodeReader. It returns null when there is no monitor or no such device.
		/// </summary>
		public DeviceBarcodeReader GetBarcodeReader()
		{
			if (Moniter.thisMoniter != null)
			{
				foreach(Device d in Moniter.thisMoniter.devices)
				{
					if (d.Type == "BarcodeReader")
					{
						return (DeviceBarcodeReader)d;
					}
				}
			}
			return null;
		}

        /// <summary>
        /// Imports one cached XML record into the database. The file is deleted only after a
        /// successful insert. When the insert or the step lookup fails, the database is marked
        /// disconnected and the status set to 1, and the file stays for the SQL cache thread to
        /// retry. A file with zero or several itemVal elements is neither imported nor deleted.
        /// </summary>
        public void doCacheFile(string tableType, string fileName)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(fileName);

            // Exactly one itemVal element is required. Its field "0" is used both as the client ID
            // and as the key for GetNextStep.
            System.Xml.XmlNodeList xnl = doc.GetElementsByTagName("itemVal");
            if (xnl.Count == 1)
            {
                itemVal val = new itemVal();
                val.FromXML(xnl[0]);
                string clientID = val.GetVal("0");

                tableFullData tfd = new tableFullData();
                // A result of -1 signals failure. Any other value is written into field "2" before
                // the record is inserted.
                int vId = tfd.GetNextStep(val.GetVal("0"));
                // Marking the database disconnected makes the SQL cache loop stop importing and
                // switch to its reconnect countdown.
                if (vId == -1)
                {
                    Database db = tfd.GetDB();
                    db.SetConnected(false);
                    Moniter.status.SetConnectStatus(1);
                }
                else
                {
                    // For example, a step of 7 stores "7" in field "2" of the record before the
                    // insert.
                    val.SetVal("2", vId.ToString());

                    // tableType selects the table. "data" inserts into tableData, "dataFull" into
                    // the tableFullData instance already used for the step, and any other value
                    // does nothing.
                    switch (tableType)
                    {
                        case "data":
                            {
                                tableData td = new tableData();
                                if (td.AddRecord(val, clientID))
                                {
                                    System.IO.File.Delete(fileName);
                                }
                                else
                                {
                                    Database db = td.GetDB();
                                    db.SetConnected(false);
                                    Moniter.status.SetConnectStatus(1);
                                }
                                break;
                            }
                        case "dataFull":
                            {
                                if (tfd.AddRecord(val, clientID))
                                {
                                    System.IO.File.Delete(fileName);
                                }
                                else
                                {
                                    Database db = tfd.GetDB();
                                    db.SetConnected(false);
                                    Moniter.status.SetConnectStatus(1);
                                }
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Background loop that feeds cached files to the database once per second. It shows the
        /// connection state, attempts a reconnect on a countdown while offline, and while online
        /// imports at most one file from each of the "data" and "dataFull" cache folders per pass.
        /// A fresh database object is taken every pass and closed at the end of it.
        /// </summary>
        public void doMoniterSQLCacheDirectories(object obj)
        {
            // Countdown in passes of about one second. Because it is decremented before it is
            // tested, starting from 10 it first goes below zero on the eleventh pass, so
            // reconnects or idle re-checks happen about every 11 seconds.
            int ctr = 10;

            while (true)
            {
                System.Threading.Thread.Sleep(1000);

                tableData td = new tableData();
                newDB.Database db = td.GetDB();
                if (db == null)
                {
                    continue;
                }

                // Status 3 is shown while connected and 1 while not, refreshed every pass.
                if (db.isConnected())
                    Moniter.status.SetConnectStatus(3);
                else
                    Moniter.status.SetConnectStatus(1);

                // Counts down on every pass, whether or not the database is connected.
                ctr--;
                // While offline, nothing is imported. Only when the countdown runs out is a real
                // connection check made, showing status 2 during the attempt and then 3 or 1.
                if (!db.isConnected())
                {
                    if (ctr < 0)
                    {
                        ctr = 10;
                        Moniter.status.SetConnectStatus(2);
                        if (db.checkConnected())
                            Moniter.status.SetConnectStatus(3);
                        else
                            Moniter.status.SetConnectStatus(1);
                    }
                    db.Close();
                    continue;
                }

                // isBusy records whether a file was imported this pass. An idle pass is what
                // allows the periodic connectivity re-check below.
                bool isBusy = false;
                string dir = myConstants.folderCache + "data";
                if (System.IO.Directory.Exists(dir))
                {
                    string[] files = System.IO.Directory.GetFiles(dir);
                    if (files.Length > 0)
                    {
                        doCacheFile("data", files[0]);
                        isBusy = true;
                    }
                }

                dir = myConstants.folderCache + "dataFull";
                if (System.IO.Directory.Exists(dir))
                {
                    string[] files = System.IO.Directory.GetFiles(dir);
                    if (files.Length > 0)
                    {
                        doCacheFile("dataFull", files[0]);
                        isBusy = true;
                    }
                }

                // Files are taken as files[0], one per folder per pass. For example, 30 files in
                // "data" take at least 30 passes, roughly 30 seconds, to clear.
                if (!isBusy && ctr < 0)
                {
                    ctr = 10;
                    if (!db.checkConnected())
                        Moniter.status.SetConnectStatus(1);
                }
                // Closed at the end of every pass, because a new database object is taken at the
                // top of the next one.
                db.Close();
            }
        }


		/// <summary>
		/// Background loop over the monitor's cache directories. After a start-up check, it
		/// repeatedly forwards template changes to the current screen and reads one record line
		/// from the first file of each inbound cache, handing it to NewCacheCode. A record is
		/// removed only once it has been delivered.
		/// </summary>
		public void doMoniterCacheDirectories(object obj)
		{
            System.Threading.Thread.Sleep(2000);

			// For each running device, only the first missing directory is reported; the device's
			// RunStatus is then cleared. The message box is shown from this worker thread and
			// blocks the scan until it is dismissed.
			foreach (Device d in Moniter.thisMoniter.devices)
			{
				if (d.CacheDirectorys != null)
                {
					foreach (CacheDirectory cd in d.CacheDirectorys)
					{
						if (d.RunStatus && !System.IO.Directory.Exists(cd.Path))
                        {
							string s = string.Format("CacheDirectory:{0} in device:{1} does not exist!\n\nCaching on this device will now be stopped!", cd.Name, d.Name);
							MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							d.RunStatus = false;
							break;
						}
					}
				}
			}

            // Gives the function screen time to appear before caching begins.
            System.Threading.Thread.Sleep(5000);

			while (true)
			{
				// While a template change is in progress, the loop just waits in 250 ms steps, so
				// no cached codes are delivered in the meantime.
				while (melroTia.ControlUserLabel.ChangingTemplate)
				{
					System.Threading.Thread.Sleep(250);
				}
				System.Threading.Thread.Sleep(250);
				// The flag is cleared and the template code pushed only when a screen exists. If
				// bfs is null, the flag stays set and is retried on later passes, while caching
				// proceeds as normal.
				if (melroTia.ControlUserLabel.TemplateChanged)
				{
					if (bfs != null)
					{
						melroTia.ControlUserLabel.TemplateChanged = false;
						NewCode(melroTia.ControlUserLabel.TemplateCode, melroTia.ControlUserLabel.ParserName, true);
						continue;
					}
				}

				// Each device and cache directory gets a 1 ms sleep, which keeps this loop from
				// holding a CPU core.
				if (CacheDirectory.GetCacheRunning())
				{
					foreach (Device d in Moniter.thisMoniter.devices)
					{
						System.Threading.Thread.Sleep(1);

                        if (d.RunStatus == false) continue;
						
						if(d.CacheDirectorys != null)
                        {
							foreach (CacheDirectory cd in d.CacheDirectorys)
							{
								System.Threading.Thread.Sleep(1);

								// Unlike the start-up check, a directory that disappears later
								// switches the device off without any message.
								if (!System.IO.Directory.Exists(cd.Path))
								{
									d.RunStatus = false;
									break;
								}

								// Only "In" and "To TalveRio" caches are read. "Out" caches are
								// skipped here.
								switch (cd.Direction)
								{
									case "In":
                                    case "To TalveRio":
										{
											// A null list ends processing of this directory for
											// this pass. Only the first file returned is read.
											ArrayList fileList = cd.GetFiles(true);
											if (fileList == null) break;
											string fname = "";
											if (fileList != null)
											{
												fname = (string)fileList[0];
												if (fname != "")
												{
													// One record line is read per file per pass. An
													// empty string means nothing is left to deliver from
													// that file.
													newCode = cd.GetNextRecordLine(fname);
													if (newCode != "")
													{
                                                        // On success the record is removed so it is not read
                                                        // again. On failure with no screen, or a screen that
                                                        // cannot cache, the record stays and is retried next
                                                        // pass. The device is switched off only when a
                                                        // screen that can cache rejected the code.
                                                        if (NewCacheCode(newCode, fname, cd))
                                                        {
                                                            cd.RemoveRecord(fname);
                                                        }
                                                        else
                                                            if (bfs != null && bfs.CanCache())
                                                            {
                                                                d.RunStatus = false;
                                                                string s = "An input cache has received an error and has been turned off.\n\nPlease go to Admin, repair the fault and reset the cache RunStatus to true.";
                                                                MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                            }

													}
												}
											}
											break;
										}
									case "Out":
										break;
								}
							}
						}
					}
				}
            }
        }
        
		/// <summary>
		/// Called from the cache thread when the template changes. Invoke runs this same method on
		/// the UI thread and blocks the caller until it finishes.
		/// </summary>
		public void NewCode(string code, string parserName, bool ignoreLastScan)
		{
			// An empty parserName passes the raw code together with ignoreLastScan. With a parser
			// name, the code goes to the parser-aware overload, and ignoreLastScan is not passed
			// on. bfs must be non-null on this path.
			if (this.InvokeRequired)
			{
				delNewCode i = new delNewCode(NewCode);
				object[] o = new object[3];
				o[0] = code;
				o[1] = parserName;
				o[2] = ignoreLastScan;
				this.Invoke(i, o);
			}
			else
				if (parserName == "")
					bfs.NewCode(code, ignoreLastScan);
				else
				{
					bfs.NewCode(code, parserName);
				}
		}

        /// <summary>
        /// Delivers one cached record and returns true only when it was consumed. The cache thread
        /// removes the record only on true. Off the UI thread, the call is re-run there through
        /// Invoke; if that throws, the error is shown and false returned, so the record is kept.
        /// </summary>
        public bool NewCacheCode(string code, string fname, CacheDirectory cd)
        {
            // Empty values or a missing cache directory are rejected before any marshalling.
            if (code == "" || fname == "" || cd == null) return false;

            bool retVal = false;

			// The first time through, the guard has already run on the worker thread, so the
			// invoked call repeats it on the UI thread.
			if (this.InvokeRequired)
			{
				try
				{
					delNewCacheCode i = new delNewCacheCode(NewCacheCode);
					object[] o = new object[3];
					o[0] = code;
					o[1] = fname;
					o[2] = cd;
					retVal = (bool)this.Invoke(i, o);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					return false;
				}
			}
			else
			{
				if(code != "" && cd != null)
				{
					// Cleared before every record, so a parser name from an earlier record cannot
					// carry over when this one is passed on raw.
					melroTia.ControlUserLabel.ParserName = "";

					switch(cd.Direction)
					{
						// An "In" cache needs a screen that reports CanCache. Otherwise the result
						// stays false and the record waits for a later pass.
						case "In":
						{
							// Taken so that a barcode delivered at the same time cannot interleave
							// with this record's use of bfs.
							lock (bfsLock)
							{
								if (bfs != null)
								{
									if (bfs.CanCache())
                                    {
                                        // Command codes skip parsing and go to the screen as they
                                        // are, whatever parser the cache names.
                                        if (IsCommand(code))
                                        {
                                            bfs.NewCode(code);
                                            retVal = true;
                                        }
                                        else
                                        switch (cd.Parser)
                                        {
                                            case "":
                                            case "None":
                                                bfs.NewCode(code);
                                                retVal = true;
                                                break;
                                            // Parser.Find chooses a parser from the code itself.
                                            // When none matches, the message is shown and false
                                            // returned, and the caller then switches the device's
                                            // cache off.
                                            case "Use Rules":
                                                {
                                                    Parser p = Parser.Find(code);
                                                    if (p != null)
                                                    {
                                                        melroTia.ControlUserLabel.ParserName = p.Name;
                                                        bfs.NewCode(code, p.Name);
                                                        retVal = true;
                                                    }
                                                    else
                                                    {
                                                        string s1 = "Cannot find a Parser for: " + code + "\n\nSwitching this Cache off!";
														MessageBox.Show(s1, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                    }
                                                    break;
                                                }
                                            default:
                                                {
                                                    melroTia.ControlUserLabel.ParserName = cd.Parser;
                                                    bfs.NewCode(code, cd.Parser);
                                                    retVal = true;
                                                    break;
                                                }
                                        }
                                    }
								}
							}
							break;
						}
                        // A "To TalveRio" cache does not need a screen. The code is parsed and
                        // saved for upload. With no parser, "None", or a parser that cannot be
                        // found, the result stays false and the message is shown.
                        case "To TalveRio":
                            switch (cd.Parser)
                            {
                                case "":
                                case "None":
                                    break;
                                case "Use Rules":
                                    Parser p = Parser.Find(code);
                                    if (p != null)
                                    {
                                        CacheCodeToTalveRio(code, p);
                                        retVal = true;
                                    }
                                    break;
                                default:
                                    {
                                        Parser parser = (Parser)Parser.list.FromName(cd.Parser);
                                        if (parser != null)
                                        {
                                            CacheCodeToTalveRio(code, parser);
                                            retVal = true;
                                        }
                                        break;
                                    }
                            }
                            // Shown on the UI thread. Switching the device off is left to the
                            // cache thread, which does it only when a screen that can cache
                            // exists.
                            if (!retVal)
                            {
                                string s1 = "Cannot find a Parser for: " + code + "\n\nSwitching this Cache off!";
                                MessageBox.Show(s1, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }

				            break;
					}
				}
			}
			return retVal;
		}

        /// <summary>
        /// Parse must run before GetAllItems, because the items are collected from the parser's
        /// state after that parse. The resulting item set is written to the upload cache.
        /// </summary>
        public void CacheCodeToTalveRio(string code, Parser p)
        {
            p.Parse(code);
            Common.itemVal iv = new Common.itemVal();
            p.GetAllItems(ref iv);
            CacheDirectory.SaveToTalveRioCache(iv);
        }

		/// <summary>
		/// Background loop, every 100 ms, that keeps the non-barcode input ports of running devices
		/// open and reads their records. While the device-configuration screen is shown, the ports
		/// are closed once and left alone, so that screen can use them. They are reopened when
		/// another screen replaces it.
		/// </summary>
		public void doMoniterComPorts(object _dbr)
		{
            try
            {
                bool oldBarcodeReader = false;
                bool newBarcodeReader = false;
                bool barcodeReaderSet = true;

                while (true)
                {
                    System.Threading.Thread.Sleep(100);
                    if (Moniter.thisMoniter == null) continue;

                    // oldBarcodeReader remembers whether the device-configuration screen was
                    // showing, and newBarcodeReader is set for exactly one pass after that
                    // changes. A null bfs leaves both unchanged.
                    if (bfs != null)
                    {
                        if (bfs.GetType() == typeof(ConfigureDevicesControl))
                        {
                            if (oldBarcodeReader == false)
                            {
                                oldBarcodeReader = true;
                                newBarcodeReader = true;
                            }
                        }
                        else
                        {
                            if (oldBarcodeReader == true)
                            {
                                oldBarcodeReader = false;
                                newBarcodeReader = true;
                            }
                        }
                    }
                    // For example, when the user opens the device screen, oldBarcodeReader becomes
                    // true, newBarcodeReader true, and barcodeReaderSet false, so every port is
                    // closed that pass. Later passes do nothing until the screen is left. On
                    // leaving, barcodeReaderSet becomes true again and monitoring resumes.
                    if (newBarcodeReader)
                        barcodeReaderSet = !oldBarcodeReader;


                    foreach (Device d in Moniter.thisMoniter.devices)
                    {
                        System.Threading.Thread.Sleep(1);
                        foreach (ComPort cp in d.ComPorts)
                        {
                            System.Threading.Thread.Sleep(1);

                            // Barcode ports belong to the barcode thread, output ports are never
                            // read, and devices whose RunStatus is false are skipped.
                            if (cp.GetType() == typeof(ComPortBarcode)) continue;

                            if (cp.Direction == "Out") continue;

                            if (d.RunStatus == false) continue;
                            // MoniterRecord is called only when Open succeeds. Open is attempted
                            // on every pass, so a port that failed to open is retried about every
                            // 100 ms.
                            if (barcodeReaderSet)
                            {
                                if (cp.Open())
                                    cp.MoniterRecord(d);
                            }
                            else
                            {
                                if (newBarcodeReader)
                                    cp.Close();
                            }
                        }
                    }
                    // Cleared after each pass, so a close happens only on the pass where the
                    // screen changed.
                    newBarcodeReader = false;
                }
            }
            catch (ThreadAbortException)
            {
            }
        }

		/// <summary>
		/// Same loop and the same device-screen gating as doMoniterComPorts, but only for
		/// ComPortBarcode ports. Each code read is delivered through NewBarcodeCode, which blocks
		/// this thread until the UI thread has handled it. ThreadAbortException is caught so the
		/// Abort calls in FormClosed end the loop quietly.
		/// </summary>
		public void doMoniterBarcodeReader(object _dbr)
		{
            try
            {
                bool oldBarcodeReader = false;
                bool newBarcodeReader = false;
                bool barcodeReaderSet = true;

                while (true)
                {
                    System.Threading.Thread.Sleep(100);
                    if (Moniter.thisMoniter == null) continue;

                    if (bfs != null)
                    {
                        if (bfs.GetType() == typeof(ConfigureDevicesControl))
                        {
                            if (oldBarcodeReader == false)
                            {
                                oldBarcodeReader = true;
                                newBarcodeReader = true;
                            }
                        }
                        else
                        {
                            if (oldBarcodeReader == true)
                            {
                                oldBarcodeReader = false;
                                newBarcodeReader = true;
                            }
                        }
                    }
                    if (newBarcodeReader)
                        barcodeReaderSet = !oldBarcodeReader;

                    foreach (Device d in Moniter.thisMoniter.devices)
                    {
                        System.Threading.Thread.Sleep(1);
                        foreach (ComPort cp in d.ComPorts)
                        {
                            System.Threading.Thread.Sleep(1);

                            // The reverse of the COM-port thread's filter: only barcode ports are
                            // handled here, and their Direction is not checked.
                            if (cp.GetType() != typeof(ComPortBarcode)) continue;

                            if (d.RunStatus == false) continue;
                            if (barcodeReaderSet)
                            {
                                if (cp.Open())
                                {
                                    bool bCode = false;
                                    string s = "";
                                    // MoniterCode fills s and sets bCode only when a complete code
                                    // was read. Nothing is delivered otherwise.
                                    cp.MoniterCode(ref s, ref bCode);
                                    if (bCode)
                                    {
                                        NewBarcodeCode(s, cp, (DeviceBarcodeReader)d);
                                    }
                                }
                            }
                            else
                            {
                                if (newBarcodeReader)
                                    cp.Close();
                            }
                        }
                    }
                    newBarcodeReader = false;
                }
            }
            catch (ThreadAbortException)
            {
            }
        }


		/// <summary>
		/// These signatures must match NewBarcodeCode, NewCacheCode and NewCode exactly, because
		/// Invoke calls those methods through them with the arguments packed in object arrays.
		/// </summary>
		private delegate bool delNewBarcodeCode(string code, ComPort cp, DeviceBarcodeReader device);

        private delegate bool delNewCacheCode(string code, string fname, CacheDirectory cd);

		private delegate void delNewCode(string code, string parserName, bool ignoreLastScan);

        /// <summary>
        /// A code counts as a command when it starts with either configured prefix. Each empty
        /// prefix is skipped, which matters because IndexOf("") returns 0 and would match every
        /// code. For example, with prefixSetItem "#S", code "#SQTY=3" gives IndexOf 0, so it is a
        /// command.
        /// </summary>
        public bool IsCommand(string code)
        {
            bool isCommand = false;
            // String IndexOf here uses the current culture, which Main fixes to en-US.
            if(GeneralProperties.prefixSetItem != "")
            {
                if (code.IndexOf(GeneralProperties.prefixSetItem) == 0)
                    isCommand = true;
            }
            if (GeneralProperties.prefixClickButton != "")
            {
                if(code.IndexOf(GeneralProperties.prefixClickButton) == 0)
                    isCommand = true;
            }
            return isCommand;
        }

		/// <summary>
		/// Delivers a scanned code on the UI thread and returns true when it was consumed. The
		/// barcode thread ignores the result. With no screen open, a quick-logon code logs a user
		/// on. Otherwise the code goes to bfs under bfsLock, either raw as a command or through the
		/// port's parser.
		/// </summary>
		public bool NewBarcodeCode(string code, ComPort cp, DeviceBarcodeReader device)
		{
            bool retVal = false;
			// Invoke blocks the reader thread until the UI thread has finished, so a modal message
			// shown there also stops scanning.
			if (this.InvokeRequired)
			{
				delNewBarcodeCode i = new delNewBarcodeCode(NewBarcodeCode);
				object[] o = new object[3];
				o[0] = code;
				o[1] = cp;
				o[2] = device;
				retVal = (bool)this.Invoke(i, o);
			}
			else
            {
                if (code != "" && cp != null)
                {
                    //check for logon
                    string userName = "";
                    string password = "";

                    // Quick logon applies only while no screen is open. IsQuickLogon fills in the
                    // user name and password on a match.
                    if (bfs == null && Account.thisSubAccount != null && Account.thisSubAccount.IsQuickLogon(code, ref userName, ref password))
                    {
                        doLogon(userName, password);
                        retVal = true;
                    }
                    else
                    {
                        // If bfs is null and the code is not a quick logon, the code is dropped
                        // and false returned.
                        lock (bfsLock)
                        {
                            if (bfs != null)
                            {
                                if (IsCommand(code))
                                {
                                    bfs.NewCode(code);
                                }
                                else
                                {
                                    // A device outlet of "Any" or empty leaves the screen's outlet
                                    // unchanged. Any other value is set before the code is
                                    // delivered.
                                    switch (device.Outlet)
                                    {
                                        case "Any":
                                        case "":
                                            break;
                                        default:
                                            bfs.SetOutlet(device.Outlet);
                                            break;
                                    }
                                    // The port's Parser setting decides the path: empty or "None"
                                    // delivers the code raw, "Use Rules" finds a parser from the
                                    // code, and any other value is taken as a parser name.
                                    switch (cp.Parser)
                                    {
                                        case "":
                                        case "None":
                                            bfs.NewCode(code);
                                            retVal = true;
                                            break;
                                        // When no parser matches, the user is warned and the code
                                        // dropped. Unlike the cache path, nothing is switched off.
                                        case "Use Rules":
                                            {
                                                Parser p = Parser.Find(code);
                                                if (p != null)
                                                {
                                                    bfs.NewCode(code, p.Name);
                                                    retVal = true;
                                                    break;
                                                }
                                                string s1 = "Cannot find a Parser for: " + code;
                                                MessageBox.Show(s1, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                break;
                                            }
                                        default:
                                            {
                                                bfs.NewCode(code, cp.Parser);
                                                retVal = true;
                                                break;
                                            }
                                    }
                                }
                            }
                        }
                    }
                }
            }
			return retVal;
        }

		private void btnQuit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void AddToGrid(string data)
		{
		}

		public void InitOnConnection()
		{
		}

		/// <summary>
		/// Copies function, account, cache-count and monitor details into the Info fields before a
		/// configuration editor is initialised.
		/// </summary>
		public void UpdateInfoToControls()
		{
			Info.Function.name			= data.function;
			Info.Function.accountid		= data.accountid.ToString();

			// An empty value leaves Info.Cache.counts unchanged. A non-numeric value makes
			// int.Parse throw.
			string s = data.Get("cachecounts");
			if (s != "") Info.Cache.counts = int.Parse(s);

			Info.Moniter.name			= data.Get("monitername");
			Info.Moniter.subAccount		= data.Get("monitersubaccount");
		}

		/// <summary>
		/// Hides the splash panel so the function screen added next is not covered by it.
		/// </summary>
		public void InitControls()
		{
            pnlSplash.Visible = false;
		}

		public void CloseControls()
		{
		}

		/// <summary>
		/// Requires bfs to be set. When the screen refuses logon, its logonError text is shown and
		/// false returned.
		/// </summary>
		public bool CheckLogonOK()
		{
			if (!bfs.CanLogon())
			{
				string s = "Logon error: " + bfs.logonError;
				MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Order matters. currentFunction is set before the screen's Init runs, and doResize runs
		/// after the screen is added so it is positioned inside the form.
		/// </summary>
		public void InitScreen(string title, FunctionBase function)
		{
            // Static, so other code can see which function is open.
            FunctionBase.currentFunction = function;

			InitControls();
			this.Text = title;
			this.Controls.Add(bfs);
			bfs.Init();
            // Sizes the new screen. In admin mode it resizes the configuration tab instead.
            doResize();
		}

        /// <summary>
        /// Opens the screen that matches the function's Type and shows it. It returns false only
        /// when an opened screen refuses logon, in which case the screen is not added to the form.
        /// A null function, an unknown Type or a null screen still return true.
        /// </summary>
        public bool doLogonToFunction(FunctionBase function)
        {
            if (function != null)
            {
                // Every type except "LabWriter" gets a fixed caption. "LabWriter" uses GetTitle.
                switch (function.Type)
                {
                    case "TrackingPoint":
                        bfs = melroTia.Manage.GetFunctionScreen("controlTrackingPoint");
                        if (bfs != null)
                        {
                            if (!CheckLogonOK()) return false;
                            InitScreen("TalveRio Tracking Point", function);
                        }
                        break;
                    case "LabWriter":
                        bfs = melroTia.Manage.GetFunctionScreen("controlMultiLabel");
                        if (bfs != null)
                        {
                            if (!CheckLogonOK()) return false;
                            InitScreen(GetTitle(), function);
                        }
                        break;
                    case "Verify":
                        bfs = melroTia.Manage.GetFunctionScreen("controlVerify");
                        if (bfs != null)
                        {
                            if (!CheckLogonOK()) return false;
                            InitScreen("TalveRio Verify", function);
                        }
                        break;
                    case "Archive":
                        bfs = melroTia.Manage.GetFunctionScreen("controlArchive");
                        if (bfs != null)
                        {
                            if (!CheckLogonOK()) return false;
                            InitScreen("TalveRio Archive", function);
                        }
                        break;
                }
            }
            // A true result here does not mean a screen was shown.
            return true;
        }

		/// <summary>
		/// Tries the credentials in a fixed order: the PrintMate configuration logon, then every
		/// user of every sub-account of the current account, then the admin unlock, and last the
		/// admin logon. Each later check runs only if no earlier one succeeded. Any success updates
		/// the user panel on the status bar.
		/// </summary>
		public void doLogon(string username, string password)
		{
			bool logonOK = false;
            // The fixed configuration logon also needs PrintMate.OK(). If that fails, the method
            // returns at once, before any other credential check.
            if (username  == "printmate" && password == "pass")
            {
                if (!ObjectCollections.PrintMate.OK()) return;
                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigurePrintmate");
                if (bfs != null)
                {
                    InitControls();
                    this.Text = "Configure Printmate";
                    this.Controls.Add(bfs);
                    bfs.Init();

                    // Raising Width or Height raises SizeChanged, which already calls doResize.
                    // The explicit call is needed only when the window was big enough and nothing
                    // changed.
                    bool resetSize = true;

                    if (this.Width < 800)
                    {
                        this.Width = 800;
                        resetSize = false;
                    }
                    if (this.Height < 650)
                    {
                        this.Height = 650;
                        resetSize = false;
                    }

                    // For example, a 792-pixel-wide window is widened to 800 and resized through
                    // the event, while a 1024 × 768 window keeps its size and is resized here.
                    if (resetSize)
                        doResize();
                }
                logonOK = true;
            }

			// The first user whose name and password match is used. Account.thisSubAccount is
			// switched to that user's sub-account even if opening a function then fails.
			if (!logonOK && Account.thisSubAccount != null)
			{
                foreach (SubAccount sa in Account.thisAccount.subAccounts)
                {
                    foreach (User user in sa.users)
                    {
                        if (user.Name == username && user.Password == password)
                        {
                            Account.thisSubAccount = sa;
                            Moniter.thisMoniter.loggedInUsername = username;
                            // A user with no functions matches but leaves logonOK false, so the
                            // search continues in the remaining sub-accounts and the later
                            // credential checks still run.
                            switch (user.Functions.Count)
                            {
                                case 0:
                                    break;
                                case 1:
                                    user.LoadConfig();
                                    FunctionBase fb = (FunctionBase)FunctionBase.list.FromID(user.Functions[0].functionID);
                                    doLogonToFunction(fb);
                                    logonOK = true;
                                    break;
                                // With several functions, the user picks one from a dialog.
                                // Cancelling leaves logonOK false.
                                default:
                                    getFunction gf = new getFunction();
                                    gf.lstFunctions.Items.AddRange(user.Functions.GetAllNames());
                                    if (gf.ShowDialog() == DialogResult.OK)
                                    {
                                        FunctionName fname = (FunctionName)user.Functions.FromName(gf.lstFunctions.SelectedItem.ToString());
                                        if (fname != null)
                                        {
                                            user.LoadConfig();
                                            fb = (FunctionBase)FunctionBase.list.FromID(fname.functionID);
                                            doLogonToFunction(fb);
                                            logonOK = true;
                                        }
                                    }
                                    break;
                            }
                            break;
                        }
                    }
                    // Stops the search after the first sub-account in which logon succeeded.
                    if (logonOK)
                    {
                        break;
                    }
                }
			}

            //unlock admin
            if (!logonOK && username == "unlock" && password == "pass")
            {
                // Only "talverio" keeps an admin lock, and it is cleared by writing state 0 with
                // empty details. Other editions do nothing here, and logonOK stays false.
                if (Version.Vers == "talverio")
                {
                    tableInfo ti = new newDB.tableInfo();
                    if (ti.SetInfo("adminLock", 0, ""))
                    {
                        MessageBox.Show("Admin successfully unlocked.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("Admin could not be unlocked - please try again later.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }

            //admin
            if (!logonOK && username == Moniter.adminPassword && password == "pass")
            {
                // The admin logon compares the typed user name with Moniter.adminPassword, and
                // checks the password against a fixed value.
                if (Version.Vers == "talverio")
                {
                    int lockState = -1;
                    string lockDetails = "";

                    newDB.tableInfo ti = new newDB.tableInfo();
                    ti.GetInfo("adminLock", ref lockState, ref lockDetails);
                    // A state of -1 means the lock could not be read, 1 means another session
                    // holds it, and any other state lets this monitor take it. Admin opens only if
                    // writing the lock succeeds.
                    switch (lockState)
                    {
                        case -1:
                            {
                                string s = "Please ensure that you are connected to the internet to enter Admin";
                                MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            }
                        case 1:
                            {
                                Common.itemVal iv = tableInfo.FromXML("adminLock", lockDetails);
                                int monid = (int)iv.GetVal("moniterID", typeof(int));
                                string s = "locked out";
                                MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                break;
                            }
                        // The lock records this monitor's ID and the time. doLogoff clears it only
                        // when tableInfo reports it as held by this monitor.
                        default:
                            {
                                //set lock
                                Common.itemVal iv = new Common.itemVal();
                                iv.Add("moniterID", Moniter.thisMoniter.id.ToString());
                                iv.Add("timestamp", DateTime.Now.ToString());
                                lockDetails = tableInfo.ToXML("adminLock", iv);
                                if (ti.SetInfo("adminLock", 1, lockDetails))
                                    logonOK = true;
                                break;
                            }
                    }
                }
                else
                    logonOK = true;

                // SelectedIndex is set first. Setting it in code also raises SelectedIndexChanged
                // and so InitConfigTab, and the explicit call below then builds the first tab's
                // editor.
                if (logonOK)
                {
                    tabConfigure.SelectedIndex = 0;
                    mode = MODE_ADMIN;
                    tabConfigure.Visible = true;
                    ReSizeConfigureTab();
                    InitConfigTab();
                }
			}

			// Updates status panel 2 with the logged-in user after any successful logon.
			if (logonOK)
			{
				Moniter.status.SetText("User :" + Moniter.thisMoniter.loggedInUsername, 2);
			}
		}

        /// <summary>
        /// Saves the collection edited on the named admin tab. Devices saves the monitors, because
        /// devices belong to a monitor. Reports has nothing to save, and unknown names are ignored.
        /// </summary>
        public void SaveAdminTab(string tabName)
        {
            switch (tabName)
            {
                case TAB_CONFIGURE_GENERAL:
                    GeneralProperties.SaveAll();
                    break;
                // Saving happens only here, on logoff or close. Switching admin tabs does not call
                // it.
                case TAB_CONFIGURE_DEVICES:
                    Moniter.SaveAll();
                    break;
                case TAB_CONFIGURE_TEMPLATES:
                    Template.SaveAll();
                    break;
                case TAB_CONFIGURE_ITEMS:
                    Item.SaveAll();
                    break;
                case TAB_CONFIGURE_PARSERS:
                    Parser.SaveAll();
                    break;
                case TAB_CONFIGURE_FUNCTIONS:
                    FunctionBase.SaveAll();
                    break;
                case TAB_CONFIGURE_OBJECTS:
                    ObjectCollections.Object.SaveAll();
                    break;
                case TAB_CONFIGURE_ACCOUNTS:
                    Account.SaveAll();
                    break;
                case TAB_CONFIGURE_REPORTS:
                    break;
                case TAB_CONFIGURE_ARCHIVE_OBJECTS:
                    ObjectCollections.ArchiveObject.SaveAll();
                    break;
            }
        }

		/// <summary>
		/// Ends the current session. It saves the user's configuration and, in admin mode, the
		/// selected tab. For non-"talverio" editions it reopens the default user's first function
		/// instead of returning to the splash. Otherwise it disposes the screen, restores the
		/// window and releases any admin lock held by this monitor.
		/// </summary>
		public void doLogoff()
		{
            // Assumes Account.thisSubAccount and Moniter.thisMoniter are set, as start-up
            // guarantees before any logon.
            User user = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);
            if (user != null)
                user.SaveConfig();
            
            bool releaseLockedAdmin = false;
            bool releaseLockedFunction = false;

            // Leaving one of the three PrintMate configuration screens outside "talverio" returns
            // to the default function.
            if (Version.Vers != "talverio")
            {
                if (bfs.GetType() == typeof(ConfigurePrintMateProductionControl) ||
                    bfs.GetType() == typeof(ConfigurePrintMateEngineerControl) ||
                    bfs.GetType() == typeof(ConfigurePrintMateUserControl))
                    releaseLockedFunction = true;
            }

			// In admin mode the open tab is saved first. "talverio" then frees the database lock
			// only if this monitor holds it, while other editions go back to the default function.
			switch (mode)
			{
				case MODE_ADMIN:
					SaveAdminTab(tabConfigure.TabPages[tabConfigure.SelectedIndex].Text);
                    switch (Version.Vers)
                    {
                        case "talverio":
                            if (newDB.tableInfo.IsLockedByThisMoniter(Moniter.thisMoniter.id))
                                releaseLockedAdmin = true;
                            break;
                        default:
                            releaseLockedFunction = true;
                            break;
                    }
                    break;
			}

			mode = MODE_NORMAL;
            
            // Returns early once the default function is open, so the splash, toolbar reset and
            // status-text reset below are skipped on this path.
            if (releaseLockedFunction)
            {
                if (bfs != null)
                {
                    bfs.CloseControl();
                    this.Controls.Remove(bfs);
                    bfs.Dispose();
                    bfs = null;
                    melroTia.Manage.ReleaseFunctionScreen();
                }

                // The same default user that finishStart logs on at start-up.
                User defaultUser = (User)Account.thisSubAccount.users.FromName(Version.user);
                if (defaultUser != null && defaultUser.Functions.Count != 0)
                {
                    FunctionBase fb = (FunctionBase)FunctionBase.list.FromName(defaultUser.Functions[0].ToString());
                    if (fb != null)
                    {
                        tabConfigure.Visible = false;
                        doLogonToFunction(fb);
                        mode = MODE_NORMAL;
                        return;
                    }
                }
            }

            // Restoring the start-up bounds and caption undoes any resizing done for the closed
            // screen.
            if (bfs != null)
            {
                bfs.CloseControl();
                this.Controls.Remove(bfs);
                bfs.Dispose();
                bfs = null;
                melroTia.Manage.ReleaseFunctionScreen();

                this.Left = originalPosition.Left;
                this.Top = originalPosition.Top;
                this.Width = originalPosition.Width;
                this.Height = originalPosition.Height;
                this.Text = originalTitle;
            }

            this.WindowState = FormWindowState.Normal;
            tabConfigure.Visible = false;
            pnlSplash.Visible = true;

			ShowToolBarButtons();

            // Written only after the screen is gone, so another monitor can take admin once this
            // one has logged off.
            if (releaseLockedAdmin)
            {
                newDB.tableInfo ti = new newDB.tableInfo();
                ti.SetInfo("adminLock", 0, "");
            }

            Moniter.status.SetText("User: none", 2);
		}
        
        /// <summary>
        /// Acts on a toolbar key name passed on from tsMain_ItemClicked. It covers the setup
        /// password dialog, forced synchronisation, logon, logoff and close. Each branch that opens
        /// a new screen first disposes and releases the current one outside "talverio".
        /// </summary>
        public void doKey(string key)
        {
            switch (key)
            {
                case "A1Setup":
                    {
                        getString gs = new getString();
                        gs.Text = "Enter Password";
                        gs.txtString.PasswordChar = '*';

                        if (gs.ShowDialog() == DialogResult.OK)
                        {
                            // The typed text is compared in upper case, so all passwords are
                            // case-insensitive. For example, "AdminLan" opens the language editor.
                            string sOut = gs.txtString.Text.ToUpper();

                            if (gs.txtString.Text.ToUpper() == Moniter.passwordUser.ToUpper())
                                sOut = "@@USER";

                            else if (gs.txtString.Text.ToUpper() == Moniter.passwordEngineer.ToUpper())
                                sOut = "@@ENGINEER";
                        
                            // The check is against sOut, not the typed text. A text that already
                            // matched the user or engineer password has become "@@USER" or
                            // "@@ENGINEER", so those two win when passwords coincide.
                            if(sOut == Moniter.adminPassword.ToUpper())
                                sOut = "@@ADMIN";

                            // Besides the three mapped roles, a fixed literal case opens the
                            // production screen and "ADMINLAN" opens the language editor. Anything
                            // else is rejected with a warning.
                            switch (sOut)
                            {
                                case "adminlan":
                                case "ADMINLAN":
                                    {
                                        LanguageEditor le = new LanguageEditor();
                                        le.ShowDialog();
                                        break;
                                    }
                                // Outside "talverio" the open function screen is closed first, so
                                // admin editing never runs alongside it.
                                case "@@ADMIN":
                                    if (Version.Vers != "talverio")
                                    {
                                        if (bfs != null)
                                        {
                                            bfs.CloseControl();
                                            this.Controls.Remove(bfs);
                                            bfs.Dispose();
                                            bfs = null;
                                            melroTia.Manage.ReleaseFunctionScreen();
                                        }
                                    }
                                    tabConfigure.SelectedIndex = 0;
                                    mode = MODE_ADMIN;
                                    tabConfigure.Visible = true;
                                    ReSizeConfigureTab();
                                    InitConfigTab();
                                    break;
                                // The engineer, production and user screens all require
                                // PrintMate.OK(), and silently do nothing when it fails.
                                case "@@ENGINEER":
                                    if (!ObjectCollections.PrintMate.OK()) return;
                                    if (Version.Vers != "talverio")
                                    {
                                        if (bfs != null)
                                        {
                                            bfs.CloseControl();
                                            this.Controls.Remove(bfs);
                                            ((Component)bfs).Dispose();
                                            bfs = null;
                                            melroTia.Manage.ReleaseFunctionScreen();
                                        }
                                    }
                                    bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigurePrintmateEngineer");
                                    if (bfs != null)
                                    {
                                        bfs.Top = this.tsMain.Height;
                                        bfs.Left = 0;
                                        bfs.Width = this.ClientSize.Width;
                                        // The height is raised to 650 before bfs.Height is
                                        // computed, so the screen uses the enlarged client area.
                                        // It fills the space between the toolstrip and the status
                                        // bar.
                                        if (this.Height < 650)
                                            this.Height = 650;
                                        bfs.Height = this.ClientSize.Height - this.tsMain.Height - Moniter.status.Height;
                                        InitControls();
                                        this.Text = "Configure Printmate - Engineer";
                                        this.Controls.Add(bfs);
                                        bfs.Init();
                                    }
                                    break;
                                // Same sequence as the engineer case, but it opens the production
                                // configuration screen.
                                case "MWMKIIP":
                                    if (!ObjectCollections.PrintMate.OK()) return;
                                    if (Version.Vers != "talverio")
                                    {
                                        if (bfs != null)
                                        {
                                            bfs.CloseControl();
                                            this.Controls.Remove(bfs);
                                            ((Component)bfs).Dispose();
                                            bfs = null;
                                            melroTia.Manage.ReleaseFunctionScreen();
                                        }
                                    }
                                    bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigurePrintmateProduction");
                                    if (bfs != null)
                                    {
                                        bfs.Top = this.tsMain.Height;
                                        bfs.Left = 0;
                                        bfs.Width = this.ClientSize.Width;
                                        if (this.Height < 650)
                                            this.Height = 650;
                                        bfs.Height = this.ClientSize.Height - this.tsMain.Height - Moniter.status.Height;
                                        InitControls();
                                        this.Text = "Configure Printmate - Production";
                                        this.Controls.Add(bfs);
                                        bfs.Init();
                                    }
                                    break;
                                case "@@USER":
                                    if (Version.Vers != "talverio")
                                    {
                                        if (bfs != null)
                                        {
                                            bfs.CloseControl();
                                            this.Controls.Remove(bfs);
                                            ((Component)bfs).Dispose();
                                            bfs = null;
                                            melroTia.Manage.ReleaseFunctionScreen();
                                        }
                                    }
                                    bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigurePrintmate");
                                    if (bfs != null)
                                    {
                                        bfs.Top = this.tsMain.Height;
                                        bfs.Left = 0;
                                        bfs.Width = this.ClientSize.Width;
                                        if (this.Height < 650)
                                            this.Height = 650;
                                        bfs.Height = this.ClientSize.Height - this.tsMain.Height - Moniter.status.Height;
                                        InitControls();
                                        this.Text = "Configure Printmate - User";
                                        this.Controls.Add(bfs);
                                        bfs.Init();
                                    }
                                    break;
                                default:
                                    {
                                        string s = "Unrecognised password!";
                                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        break;
                                    }
                            }
                        }
                        break;
                    }
                // After confirmation, configuration is synchronised for the current account and
                // the program closes.
                case "Synchronise":
                    {
                        string s = "Force synchronise and exit Moniter?";
                        if (MessageBox.Show(s, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Synchronise.syncConfig.doSyncConfig(data.accountid.ToString());
                            Close();
                        }
                        break;
                    }
                // The logon dialog's user name and password go through doLogon's full order of
                // checks.
                case "Logon":
                    {
                        data.user = "";
                        data.function = "";
                        UserLogin userLogin = new UserLogin();
                        if (userLogin.ShowDialog() == DialogResult.OK)
                        {
                            doLogon(userLogin.txtUsername.Text, userLogin.txtPassword.Text);
                        }
                    }
                    break;
                case "Log Off":
                case "Logoff":
                case "Save and LogOff":
                    doLogoff();
                    break;
                // Outside "talverio" the screen is disposed and, in admin mode, the open tab
                // saved. The logged-in user's configuration is saved on a thread. Close then still
                // passes through FormClosing.
                case "A1Close":
                    {
                        if (Version.Vers != "talverio")
                        {
                            if (bfs != null)
                            {
                                bfs.CloseControl();
                                this.Controls.Remove(bfs);
                                bfs.Dispose();
                                bfs = null;
                                melroTia.Manage.ReleaseFunctionScreen();
                                // The tab is saved after the admin editor was disposed.
                                if (mode == MODE_ADMIN)
                                {
                                    this.SaveAdminTab(tabConfigure.TabPages[tabConfigure.SelectedIndex].Text);
                                    mode = MODE_NORMAL;
                                }
                            }
                            User u = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);
                            if(u != null)
                                u.threadSaveConfig();
                        }
                        // FormClosing can cancel this close.
                        Close();
                        break;
                    }
            }

        }

		private void tmrConnect_Tick(object sender, System.EventArgs e)
		{
			tmrConnect.Enabled = false;
		}

		private void btnHidden_Click(object sender, System.EventArgs e)
		{
		}

		public bool CheckConfigSync()
		{
			return false;
		}

		private void tmrSync_Tick(object sender, System.EventArgs e)
		{
			tmrSync.Enabled = false;
		}

        private void tmrMoniter_Tick(object sender, System.EventArgs e)
        {
            tmrMoniter.Enabled = false;
        }

		/// <summary>
		/// Builds the editor for the selected admin tab and shows it docked inside that tab. The
		/// previous editor is cleared from the page and replaced, without being saved or released
		/// here.
		/// </summary>
		public void InitConfigTab()
        {
            // The dispatch uses the tab's visible Text, which must equal one of the TAB_CONFIGURE
            // constants.
            string tabName = tabConfigure.TabPages[tabConfigure.SelectedIndex].Text;
            switch (tabName)
            {
                case TAB_CONFIGURE_GENERAL:
                case TAB_CONFIGURE_DEVICES:
                case TAB_CONFIGURE_TEMPLATES:
                case TAB_CONFIGURE_ITEMS:
                case TAB_CONFIGURE_PARSERS:
                case TAB_CONFIGURE_FUNCTIONS:
                case TAB_CONFIGURE_OBJECTS:
                case TAB_CONFIGURE_ARCHIVE_OBJECTS:
                case TAB_CONFIGURE_ACCOUNTS:
                case TAB_CONFIGURE_REPORTS:
                    string s = "";
                    switch (tabName)
                    {
                        case TAB_CONFIGURE_GENERAL:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureGeneral");
                                s = "Configure General";
                                break;
                            }
                        case TAB_CONFIGURE_DEVICES:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureDevices");
                                s = "Configure Devices";
                                break;
                            }
                        case TAB_CONFIGURE_TEMPLATES:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureTemplates");
                                s = "Template Editor";
                                break;
                            }
                        case TAB_CONFIGURE_ITEMS:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureItems");
                                s = "Configure Items";
                                break;
                            }
                        case TAB_CONFIGURE_PARSERS:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureParsers");
                                s = "Configure Parsers";
                                break;
                            }
                        case TAB_CONFIGURE_FUNCTIONS:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureFunctions");
                                s = "Configure Functions";
                                break;
                            }
                        case TAB_CONFIGURE_ACCOUNTS:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureAccounts");
                                s = "Configure Accounts";
                                break;
                            }
                        case TAB_CONFIGURE_REPORTS:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureReports");
                                s = "Configure Reports";
                                break;
                            }
                        case TAB_CONFIGURE_OBJECTS:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureObjects");
                                s = "Configure Objects";
                                break;
                            }
                        case TAB_CONFIGURE_ARCHIVE_OBJECTS:
                            {
                                bfs = ObjectEditors.Manage.GetFunctionScreen("controlConfigureArchiveObjects");
                                s = "Configure Archive Objects";
                                break;
                            }
                    }

                    if (bfs != null)
                    {
                        this.Text = s;
                            
                        UpdateInfoToControls();
                        // Clearing first means each tab page holds only the editor just created.
                        tabConfigure.SelectedTab.Controls.Clear();
                        bfs.Dock = DockStyle.Fill;
                        tabConfigure.SelectedTab.Controls.Add(bfs);
                        bfs.Init();
                    }
                    break;
            }
        }

		/// <summary>
		/// Also fires when code changes SelectedIndex, which is how logon and doKey rebuild the
		/// first tab.
		/// </summary>
		private void tabConfigure_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			InitConfigTab();
		}

		/// <summary>
		/// While queues.QueuesEnabled is false every close is cancelled, including the Close calls
		/// in the start-up error paths and after forced synchronisation.
		/// </summary>
		private void syriRix_FormClosing(object sender, FormClosingEventArgs e)
		{
            if (!queues.QueuesEnabled)
            {
                e.Cancel = true;
            }
        }

		/// <summary>
		/// Runs only after closing was allowed. It releases the screen and then stops the worker
		/// threads.
		/// </summary>
		private void syriRix_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (bfs != null)
			{
                bfs.CloseControl();
                this.Controls.Remove(bfs);
                ((Component)bfs).Dispose();
                bfs = null;
                melroTia.Manage.ReleaseFunctionScreen();
			}
			// Thread.Abort raises ThreadAbortException in each worker loop. The COM-port and
			// barcode loops catch it and end quietly.
			threadMoniterComPorts.Abort();
			threadMoniterBarcodeReader.Abort();
			threadMoniterCacheDirectories.Abort();
            threadMoniterSQLCacheDirectories.Abort();
		}

		/// <summary>
		/// Dispatches toolbar clicks. The key is the item's Name, or its Text when Name is empty.
		/// With a screen open, the navigation keys are handled here and unknown buttons go to the
		/// screen. Every other key, and every key while no screen is open, is passed to doKey.
		/// </summary>
		private void tsMain_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
            string item = e.ClickedItem.Text;
            // Named items are matched by Name even when their visible text differs, for example
            // after translation.
            if(e.ClickedItem.Name != "")
                item = e.ClickedItem.Name;

			// With no screen open, every click, navigation keys included, is passed straight to
			// doKey.
			if (bfs != null)
			{
				string s, s1;
				switch (item)
				{
					case "A1Setup":
					case "Logon":
					case "A1Close":
                    case "Log Off":
				    case "Save and LogOff":

						//pass these through
						break;
					// Pops the previous screen, adds it back and calls Init again. The screen
					// being left is removed but not disposed.
					case "Back":
						if (bfsPtr > 0)
						{
							// With bfsPtr at 0, the click does nothing and doKey is not called.
							Controls.Remove(bfs);
							melroTia.Manage.ReleaseFunctionScreen();
							bfsPtr--;
							bfs = bfsWindows[bfsPtr];
							melroTia.Manage.SetCurrent(bfs);
							Controls.Add(bfs);
							bfs.Init();
							doResize();
						}
						return;

					// Pushes the current screen and opens a grid view in "view" mode.
					case "View":
						bfsWindows[bfsPtr] = bfs;
						bfsPtr++;
						Controls.Remove(bfs);
						melroTia.Manage.ReleaseFunctionScreen();
						bfs = null;
						bfs = melroTia.Manage.GetFunctionScreen("controlViewGrid");
						if (bfs != null)
						{
							s = "";
							if (item == "View")
							{
								// The user name is escaped by doubling quotes. For example, with
								// the name O'Neil and a user_name field number of n, the filter
								// reads s{n} = 'O''Neil' ORDER BY s5 DESC.
								s = string.Format("s{0} = '{1}' ORDER BY s5 DESC", (int)melroTia.ControlViewGrid.t_fields.user_name, Moniter.thisMoniter.loggedInUsername.Replace("'", "''"));
                            }
							bfs.SetFilter(s);
							bfs.SetMode("view");
							Controls.Add(bfs);
							bfs.Init();
							doResize();
						}
						break;

					case "WIP":
						bfsWindows[bfsPtr] = bfs;
						bfsPtr++;
						Controls.Remove(bfs);
						melroTia.Manage.ReleaseFunctionScreen();
						bfs = null;
						bfs = melroTia.Manage.GetFunctionScreen("controlViewGrid");
						if (bfs != null)
						{
							s = "";

							bfs.SetFilter(s);
							bfs.SetMode("view");
							Controls.Add(bfs);
							bfs.Init();
							doResize();
						}
						break;
                    // Needs a selected ID from the current screen. With none, it warns and nothing
                    // is pushed. Otherwise it opens the grid in "history" mode, filtered by
                    // work_id with the same quote escaping.
                    case "History":
                        {
                            s1 = bfs.GetSelectedID();
                            if (s1 == "")
                            {
                                string s2 = "Please select an object!";
                                MessageBox.Show(s2, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                bfsWindows[bfsPtr] = bfs;
                                bfsPtr++;
                                Controls.Remove(bfs);
                                melroTia.Manage.ReleaseFunctionScreen();
                                bfs = null;
                                bfs = melroTia.Manage.GetFunctionScreen("controlViewGrid");
                                if (bfs != null)
                                {
                                    s = string.Format("s{0} = '{1}' ORDER BY s5 DESC", (int)melroTia.ControlViewGrid.t_fields.work_id, s1.Replace("'", "''"));
                                    bfs.SetFilter(s);
                                    bfs.SetMode("history");
                                    Controls.Add(bfs);
                                    bfs.Init();
                                    doResize();
                                }
                            }
                        break;
                        }
                    // Only ToolStripButton items reach the screen. Other item types are ignored,
                    // and doKey is not called.
                    default:
                        if(e.ClickedItem.GetType() == typeof(ToolStripButton))
                            bfs.ButtonClicked((ToolStripButton)(e.ClickedItem));
                        return;
				}
			}
			// Reached for the pass-through keys, after View, WIP or History, and whenever no
			// screen is open.
			doKey(item);
		}

        /// <summary>
        /// Fills the client area between the toolstrip and the status bar.
        /// </summary>
        public void ReSizeConfigureTab()
        {
            tabConfigure.Left = 0;
            tabConfigure.Top = this.tsMain.Height;
            tabConfigure.Width = this.ClientRectangle.Width;
            // For example, a 529-pixel-high client area with a 60-pixel toolstrip leaves 469
            // pixels minus the status bar height.
            tabConfigure.Height = this.ClientRectangle.Height - this.tsMain.Height - Moniter.status.Height;
        }

		/// <summary>
		/// In admin mode only the configuration tab is sized. Otherwise bfs is placed below the
		/// toolstrip and above the status bar, but only when its doReSize returns true.
		/// </summary>
		public void doResize()
		{
			switch (mode)
			{
				case MODE_ADMIN:
                    ReSizeConfigureTab();
					return;
			}

			if (bfs != null)
			{
				// A screen that returns false keeps its own size and position.
				if (bfs.doReSize())
				{
					bfs.Left = 0;
					bfs.Top = this.tsMain.Bottom;
					bfs.Width = this.ClientRectangle.Width;
					bfs.Height = this.ClientRectangle.Height - bfs.Top - Moniter.status.Height;
				}
			}
		}

		private void syriRix_SizeChanged(object sender, System.EventArgs e)
		{
			doResize();
		}

		/// <summary>
		/// Handles keyboard shortcuts: Ctrl+Shift+F5 changes the admin password, F2 edits monitors,
		/// F3 clears the logged-in user's saved views and options, and F4 shows the autos dialog
		/// when a template is current.
		/// </summary>
		private void syriRix_KeyDown(object sender, KeyEventArgs e)
		{
			// The modifier check applies only to F5. F2, F3 and F4 below react with or without
			// Ctrl or Shift.
			if (e.Control && e.Shift)
			{
				switch (e.KeyCode)
				{
					case Keys.F5:
						doChangePassword();
						e.Handled = true;
						break;
				}
			}

			// Handled with or without modifiers, since this switch checks only the key code.
			switch(e.KeyCode)
			{
				case Keys.F2:
					if (Version.Vers != "unknown")
					{
                        EditMoniters de = new EditMoniters();
                        de.ShowDialog();
                    }
					break;

				// Clearing needs a logged-on user found in the current sub-account and a Yes
				// confirmation. The cleared state is saved at once.
				case Keys.F3:
					if (Moniter.thisMoniter.loggedInUsername != "")
					{
						User u = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);
						if (u != null)
						{
							string s = "Clear all configuration for current user?";
							if (MessageBox.Show(s, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								u.views.Clear();
								u.functionOptions.Clear(); 
								u.SaveConfig();
							}
						}
					}
					break;

				case Keys.F4:
					if (Template.currentTemplate != null)
					{
						melroTia.ShowAutos sa = new melroTia.ShowAutos();
						sa.ShowDialog();
					}
					break;
			}

		}

        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        [DllImport("dpwin32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int DDProtCheck(
                                    [In, Out, MarshalAs(UnmanagedType.LPStruct)]
										  DRIS dris,
										  Byte[] data);
  
        /// <summary>
        /// The basic licence check always succeeds.
        /// </summary>
        private bool protectMeBasic()
        {
            return true;
       }

        /// <summary>
        /// Returns true only when PrepareAndCheck returns 0. An exception while setting up or
        /// checking the licence is shown to the user and counts as a failure. Quit is called on the
        /// licence object before returning.
        /// </summary>
        private bool protectMeDeveloper()
        {
            bool licOk = false;
            LicenceProtector.LicProtectorEasyGo260 prot = null;
            int procResult = 0;
            string message = "";
            string cc = "YOUR_ACCESS_KEY";
 
            try
            {
                prot = new LicenceProtector.LicProtectorEasyGo260Class();

                prot.SecurityLevel = 1;
                prot.SetLanguage(20000);

                prot.SetRegisterHelp("", "", "", "", "", "", "");

                prot.SetRegisterSettings("cdc.jpg", false, true, "John Sample", "LabWriterDeveloper", true, true, "register@registration.example", true, "+00 000 0000000",
                    true, "Support", "Your registration information is sent to our Activation Center. Please allow 1 to 2 business days to send an unlock key.", 3, "", "",
        "YOUR-REGISTRATION-KEY", "");

                // The check uses a licence file named for the edition. Any detail text comes back
                // through message.
                procResult = (int) prot.PrepareAndCheck("LabWriterDeveloper.lic", cc, "YOUR_PRODUCT_ID", "", true,
                        false, ref message);

                // Every non-zero result counts as a failure.
                if (procResult == 0)
                {
                    licOk = true;
                }
            }
            catch (System.Exception caeError)
            {
                // After an error, licOk stays false, so the constructor closes the form.
                MessageBox.Show("Error validating licence: " + caeError.Message, "LabWriter Developer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            

            string s = "Returncode: " + procResult.ToString() + ". " + prot.GetErrorMessage((LicenceProtector.LPStatusEasyGo260)procResult);

            // Quit runs whether the check passed or failed.
            prot.Quit();

            return licOk;
        }

        /// <summary>
        /// Saves the new admin password with all monitors, since the admin logon compares the user
        /// name field with Moniter.adminPassword. Cancelling the dialog changes nothing.
        /// </summary>
        public static void doChangePassword()
        {
            ChangePassword cp = new ChangePassword();
            if (cp.ShowDialog() == DialogResult.OK)
            {
                Moniter.adminPassword = cp.Password;
                Moniter.SaveAll();
            }

        }

        /// <summary>
        /// Ctrl+F5 without Shift changes the password only in admin mode. The form's own handler
        /// covers Ctrl+Shift+F5.
        /// </summary>
        private void tabConfigure_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && !e.Shift)
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        if (mode == MODE_ADMIN)
                            doChangePassword();
                        break;
                }
            }
        }
	}	

}
