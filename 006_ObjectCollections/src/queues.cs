/*
 * Shows one device's records in four grids (Session, Print, Printed and Deleted), each reached
 * through a tab page and guarded by its own lock object, and moves records between them by their
 * DateTime key. A move first copies the row into the target grid and then removes it from the
 * source grid. A static list of every registered control lets callers look a queue up by device
 * name, enable or close all of them, and switch printing on or off. The constructor wires up the
 * grids and starts a polling thread that watches the Printing flag and prints from the Print grid,
 * moving finished records to Printed. Load must then be called to fill the grids, and Close stops
 * them and aborts that thread. Calls that arrive on worker threads are passed to the UI thread
 * through Invoke and the private delegates.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;
using System.Windows.Forms;

namespace ObjectCollections
{
    /// <summary>
    /// A user control for one device. It isn't added to the static list on construction, so callers
    /// must pass each instance to Add before GetQueue, EnableQueues, SetPrinting or CloseQueues can
    /// reach it.
    /// </summary>
    public class queues : System.Windows.Forms.UserControl
    {   
        /// <summary>
        /// These queue numbers equal the tab page indexes in tabSession and the int queue arguments
        /// taken by the methods below, which use the literal values 0 to 3.
        /// </summary>
        public const int TAB_SESSION = 0;
        public const int TAB_PRINT = 1;
        public const int TAB_PRINTED = 2;
        public const int TAB_DELETED = 3;

        /// <summary>
        /// Each delegate matches a method that re-invokes itself through it when called off the UI
        /// thread, so that control access happens on the thread that owns the control.
        /// </summary>
        private delegate void delUpdateQueueQuantity(int queue);
        private delegate void delAddDRRecord(int queue, DataRow dr, bool save);
        private delegate void delAddRecord(int queue, Common.itemVal record);
        private delegate void delRemoveRecord(int queue, DateTime dtime, bool save);
        private delegate void delAddButton(string btn, System.Drawing.Image img);
        private delegate int delGetCurrentTab();
        private delegate void delSetTabVisible(bool f);
        private delegate void delEnableButtons(bool enabled);
        private delegate void delEnableTabs(bool enabled);
		private delegate void delEnableSetupButton(bool enabled);
		private delegate void delSetPrintText(string text);
        private delegate void delShowCollectionButtons(bool show);
        private delegate void delSetTab(int tabIndex);
		private delegate void delEnableQue(queues que,bool enable);
        private delegate void delSetCollectionPresent(bool present);
		/// <summary>
		/// These images are filled in the constructor only when their files exist; otherwise they
		/// stay null and the toolbar buttons built from them have no picture.
		/// </summary>
		public System.Drawing.Image imgForward = null;
        public System.Drawing.Image imgBack = null;
        public System.Drawing.Image imgEject = null;
        public System.Drawing.Image imgIndex = null;
        /// <summary>
        /// Becomes true at the end of threadLoad, after all four grids have loaded.
        /// </summary>
        public bool loaded=false;
        /// <summary>
        /// Points to the same TabControl as tabSession; most methods below read the selected tab
        /// through this field.
        /// </summary>
        public System.Windows.Forms.TabControl tbSession = null;
        
        /// <summary>
        /// Grid accesses in this class are wrapped in a lock on the lock object declared just after
        /// each grid field.
        /// </summary>
        public myDataGrid session = null;
        public object sessionLock = new object();

        public myDataGrid print = null;
        public object printLock = new object();

        public myDataGrid printed = null;
        public object printedLock = new object();

        public myDataGrid deleted = null;
        public object deletedLock = new object();
        private bool collectionPresent = false;

        /// <summary>
        /// Raised by many blocks while they hold printLock and lowered before the lock is released,
        /// so other code can see whether a guarded Print-grid call is in progress.
        /// </summary>
        public bool inPrintLock = false;
        private object printingLock = new object();
        private bool printing = false;
        
        /// <summary>
        /// Reads and writes go through printingLock because the UI, SetPrinting and the polling
        /// thread all touch this flag.
        /// </summary>
        public bool Printing 
        { 
            get
            {
                lock (printingLock)
                {
                    return printing;
                }
            }
            set
            {
                lock (printingLock)
                {
                    printing = value;
                }
            }
        }
        
        /// <summary>
        /// Linear search of the registered queues; returns the first one whose deviceName matches
        /// exactly, or null when none does.
        /// </summary>
        public static queues GetQueue(String deviceName)
        {
            foreach (queues q in queues.list)
            {
                if (q.deviceName == deviceName) return (q);
            }
            return (null);
        }

        /// <summary>
        /// Registry shared by all instances; ArrayList gives no synchronisation of its own.
        /// </summary>
        public static ArrayList list = new ArrayList();
        /// <summary>
        /// Holds the last value passed to EnableQueues.
        /// </summary>
        public static bool QueuesEnabled = false;
        /// <summary>
        /// Close shuts each queue's grids and aborts its printing thread, Dispose then releases the
        /// control, and the list is emptied so GetQueue no longer finds them.
        /// </summary>
        public static void CloseQueues()
        {
            foreach (queues q in queues.list)
            {
                q.Close();
                q.Dispose();
            }
            list.Clear();
        }
        /// <summary>
        /// Sets Enabled on every registered control, marshalled per control, then records the value
        /// in QueuesEnabled.
        /// </summary>
        public static void EnableQueues(bool enable)
        {
            foreach (queues q in queues.list)
            {
                queues.EnableQue(q, enable);
            }
            queues.QueuesEnabled = enable;
        }

        /// <summary>
        /// When called off que's UI thread, this re-enters itself through Invoke with the same
        /// arguments so that Enabled is set on the owning thread.
        /// </summary>
        public static void EnableQue(queues que, bool enable)
        {
            if (que.InvokeRequired)
            {
                delEnableQue del = new delEnableQue(EnableQue);
                que.Invoke(del, new object[] { que, enable });
            }
            else
            {
                que.Enabled = enable;
            }
        }

        public static void Add(queues que)
        {
            queues.list.Add(que);
        }
        
        /// <summary>
        /// Each queue's polling thread notices the change on its next pass, about 250 ms later.
        /// </summary>
        public static void SetPrinting(bool on)
        {
            foreach (queues q in queues.list)
            {
                q.Printing = on;
            }
        }
        /// <summary>
        /// True when at least one registered queue is printing; false for an empty list.
        /// </summary>
        public static bool GetPrinting()
        {
            foreach (queues q in queues.list)
            {
                if (q.Printing) return (true);
            }
            return (false);
        }
        /// <summary>
        /// Created and started at the end of the constructor and aborted in Close.
        /// </summary>
        private System.Threading.Thread threadDoPrinting=null;
        /// <summary>
        /// Its tick handler is hooked in the constructor; once running, it restarts itself until
        /// the Session grid reports it is no longer loading, then shows the Print tab and loads the
        /// Print grid.
        /// </summary>
        private System.Windows.Forms.Timer waitTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Used as the lookup key in GetQueue, in the grid titles, to find the filter view in
        /// SetFilter and to find the device type in doBackgroundPrinting.
        /// </summary>
        public String deviceName="";
        private System.Windows.Forms.ToolStrip tsSession;
        private System.Windows.Forms.ToolStripButton tsbGridFilter;
        private System.Windows.Forms.ToolStripSeparator tssGridFilter;
        private System.Windows.Forms.ToolStripButton tsbGridSelectAll;
        private System.Windows.Forms.ToolStripButton tsbGridRemove;
        private System.Windows.Forms.ToolStripSeparator sepLast;
        private System.Windows.Forms.TabControl tabSession;
        private System.Windows.Forms.TabPage tbpSession;
        private System.Windows.Forms.TabPage tbpPrint;
        private System.Windows.Forms.TabPage tbpPrinted;
        private System.Windows.Forms.TabPage tbpDeleted;
        private myDataGrid mdgSession;
        private myDataGrid mdgPrint;
        private myDataGrid mdgPrinted;
        private myDataGrid mdgDeleted;
        public object quantityLock = new object();
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Build order: the designer controls are created, the toolbar and images are set up, the
        /// four grids are taken from the tab pages, the Print tab is selected and the printing
        /// thread is started. The grids are left empty until Load is called.
        /// </summary>
        public queues(String deviceName)
        {
            InitializeComponent();
            // Mono draws a Transparent strip black, under the black button texts.
            if (Type.GetType("Mono.Runtime") != null) tsSession.BackColor = System.Drawing.SystemColors.Control;

            // Only these two buttons are localised here; the tab texts below are always read
            // through Language.GetVal.
            if (Language.IsLoaded)
            {
                this.tsbGridSelectAll.Text = Language.GetVal("A3Select All");
                this.tsbGridSelectAll.ToolTipText = Language.GetVal("A3Select All tt");
                this.tsbGridRemove.Text = Language.GetVal("A3Remove");
                this.tsbGridRemove.ToolTipText = Language.GetVal("A3Remove tt");
            }
            this.deviceName = deviceName;

            waitTimer.Tick+=new EventHandler(waitTimer_Tick);

            // Walks the items backwards so that RemoveAt does not shift any item still to be
            // visited. tsi is taken before the removal, so both name checks test the same item.
            if (!GeneralProperties.allowFilter)
            {
                for (int i = this.tsSession.Items.Count - 1; i >= 0; i--)
                {
                    System.Windows.Forms.ToolStripItem tsi = this.tsSession.Items[i];
                    if (tsi.Name == "tsbGridFilter") this.tsSession.Items.RemoveAt(i);
                    if (tsi.Name == "tssGridFilter") this.tsSession.Items.RemoveAt(i);
                }
            }
            
            // grid16.png must exist. FromFile throws when the file is missing, whereas the guarded
            // loads below skip absent files and leave the field null.
            this.tsbGridSelectAll.Image = System.Drawing.Image.FromFile(Common.myConstants.folderImages + "grid16.png");

            String path = Common.myConstants.folderImages + "forward16.png";
            if (System.IO.File.Exists(path)) this.imgForward = System.Drawing.Image.FromFile(path);
            path = Common.myConstants.folderImages + "back16.png";
            if (System.IO.File.Exists(path)) this.imgBack = System.Drawing.Image.FromFile(path);
            path = Common.myConstants.folderImages + "forward16.png";
            if (System.IO.File.Exists(path)) this.imgIndex = System.Drawing.Image.FromFile(path);
            path = Common.myConstants.folderImages + "back32.png";
            if (System.IO.File.Exists(path)) this.imgEject = System.Drawing.Image.FromFile(path);
            
            this.tbSession = this.tabSession;
            this.tbSession.ShowToolTips = true;
            // Each label ends in ":" so that UpdateQueueQuantity can later append the row count,
            // for example "Print:12".
            this.tbSession.TabPages[0].Text = Language.GetVal("A4Session")+":";
            this.tbSession.TabPages[0].ToolTipText = Language.GetVal("A4Session tt");
            this.tbSession.TabPages[1].Text = Language.GetVal("A4Print")+":";
            this.tbSession.TabPages[1].ToolTipText = Language.GetVal("A4Print tt");
            this.tbSession.TabPages[2].Text = Language.GetVal("A4Printed")+":";
            this.tbSession.TabPages[2].ToolTipText = Language.GetVal("A4Printed tt");
            this.tbSession.TabPages[3].Text = Language.GetVal("A4Deleted") + ":";
            this.tbSession.TabPages[3].ToolTipText = Language.GetVal("A4Deleted tt");
            // The cast relies on each grid being the first and only control on its tab page, as
            // set up in InitializeComponent.
            lock (sessionLock)
            {
                this.session = (ObjectCollections.myDataGrid)this.tabSession.TabPages[0].Controls[0];
                this.session.Title = this.deviceName + " Session";
                this.session.DeviceName = this.deviceName;
				// Grid data errors are shown to the user in a message box instead of the grid's
				// default error handling.
				this.session.dgvPublic.DataError += new DataGridViewDataErrorEventHandler(dgv_DataError);
			}
			lock (printLock)
            {
                inPrintLock = true;
                this.print = (ObjectCollections.myDataGrid)this.tabSession.TabPages[1].Controls[0];
                this.print.Title = this.deviceName + " Print";
                this.print.DeviceName = this.deviceName;
				this.print.dgvPublic.DataError += new DataGridViewDataErrorEventHandler(dgv_DataError);
				inPrintLock = false;
			}
			lock (printedLock)
            {
                this.printed = (ObjectCollections.myDataGrid)this.tabSession.TabPages[2].Controls[0];
                this.printed.Title = this.deviceName + " Printed";
                this.printed.DeviceName = this.deviceName;
				this.printed.dgvPublic.DataError += new DataGridViewDataErrorEventHandler(dgv_DataError);
			}
			lock (deletedLock)
            {
                this.deleted = (ObjectCollections.myDataGrid)this.tabSession.TabPages[3].Controls[0];
                this.deleted.Title = this.deviceName + " Deleted";
                this.deleted.DeviceName = this.deviceName;
				this.deleted.dgvPublic.DataError += new DataGridViewDataErrorEventHandler(dgv_DataError);
			}

            // Adds the Session-tab buttons after sepLast; the handler call below removes them
            // again when it rebuilds the toolbar for the Print tab.
            InitSessionGridButtons();

            // The designer selects the Session tab, so the control starts on the Print tab
            // instead.
            tbSession.SelectedTab = tbSession.TabPages[1];
            // Called directly so that the toolbar buttons and outlet colours match the Print tab
            // whether or not setting SelectedTab raised the event.
            tabSession_SelectedIndexChanged(null, null);
            // The thread is not marked IsBackground, so it keeps the process running until Close
            // aborts it.
            threadDoPrinting = new Thread(new ThreadStart(doBackgroundPrinting));
            threadDoPrinting.Start();
        }

		private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			MessageBox.Show("Data error! " + e.Exception.Message);
		}

		/// <summary>
		/// Returns the Session grid's RowCount, read under sessionLock, not a column count.
		/// </summary>
		public int GetColumnCount()
        {
            int columnCount = 0;
            lock (sessionLock)
            {
                columnCount = this.session.RowCount;
            }
            return (columnCount);
        }
        /// <summary>
        /// The column type comes from the name: "Label" gets Image, "TimeStamp" gets DateTime and
        /// every other name gets String. The column is added to all four grids, so they keep the
        /// same columns in the same order when rows are copied between them.
        /// </summary>
        public void AddColumn(String columnName)
        {
            Type t = typeof(String);
            if (columnName == "Label") t = typeof(System.Drawing.Image);
            if (columnName == "TimeStamp") t = typeof(DateTime);
            lock (sessionLock)
            {
                this.session.AddColumn(columnName, t);
            }
            lock (printLock)
            {
                inPrintLock = true;
                this.print.AddColumn(columnName, t);
                inPrintLock = false;
            }
            lock (printedLock)
            {
                this.printed.AddColumn(columnName, t);
            }
            lock (deletedLock)
            {
                this.deleted.AddColumn(columnName, t);
            }
        }
        /// <summary>
        /// Only queues 0 and 1 are handled; other numbers are ignored.
        /// </summary>
        public void ToTop(int queue)
        {
            switch (queue)
            {
                case 0:
                    lock (sessionLock)
                    {
                        this.session.ToTop();
                    }
                    break;
                case 1:
                    lock (printLock)
                    {
                        inPrintLock = true;
                        this.print.ToTop();
                        inPrintLock = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Re-enters itself on the UI thread through Invoke when needed. Printed and Deleted are
        /// kept within their size limit by dropping the oldest rows before adding. For example,
        /// with a limit of 100 and 100 rows, one row is removed, leaving 99, and the add brings the
        /// count back to 100. Only the Printed branch calls UpdateChanges when save is true, and
        /// only it refreshes outlet colours.
        /// </summary>
        public void AddDRRecord(int queue, DataRow dr, bool save)
        {           
            if (this.InvokeRequired)
            {
                delAddDRRecord del = new delAddDRRecord(AddDRRecord);
                this.Invoke(del, new object[] {queue,dr,save});
            }
            else
            {
                
                switch (queue)
                {
                    case 0:
                        lock (sessionLock)
                        {
                            this.session.AddRecord(dr, save);
                            UpdateQueueQuantity(queue);
                        }
                        break;
                    case 1:
                        lock (printLock)
                        {
                            inPrintLock = true;
                            this.print.AddRecord(dr, save);
                            UpdateQueueQuantity(queue);
                            inPrintLock = false;
                        }
                        break;
                    case 2:
                        lock (printedLock)
                        {
                            // A new GeneralProperties object is created on each call to read the
                            // current size limit.
                            GeneralProperties generalProperties = new GeneralProperties();
                            while (this.printed.RowCount >= generalProperties.MaxPrintedQueueSize)
                            {
                                this.printed.RemoveOldestRecord();
                            }
                            this.printed.AddRecord(dr, save);
                            if (save) this.printed.UpdateChanges();
                            UpdateQueueQuantity(queue);
                            if (this.printed.Visible) this.printed.UpdateOutletColors();
                        }
                        break;
                    case 3:
                        lock (deletedLock)
                        {
                            GeneralProperties generalProperties = new GeneralProperties();
                            while (this.deleted.RowCount >= generalProperties.MaxDeletedQueueSize)
                            {
                                this.deleted.RemoveOldestRecord();
                            }
                            this.deleted.AddRecord(dr, save);
                            UpdateQueueQuantity(queue);
                        }
                        break;
                }
            }
            
        }

        /// <summary>
        /// Builds the record from Item.GetRecord(true), turns its IDs into names, then adds it
        /// through the overload below.
        /// </summary>
        public void AddRecord(int que)
        {
            Common.itemVal record = Item.GetRecord(true);
            Item.ConvertIDToNames(record);
            AddRecord(que,record);
        }
        
        /// <summary>
        /// Same dispatch as AddDRRecord, but for itemVal records. Every branch except Print takes
        /// its lock with lock; Print polls instead.
        /// </summary>
        public void AddRecord(int queue, Common.itemVal record)
        {     
            if (this.InvokeRequired)
            {
                delAddRecord del = new delAddRecord(AddRecord);
                this.Invoke(del, new object[] { queue, record });
            }
            else
            {
                switch (queue)
                {
                    case 0:
                        {
                            lock (sessionLock)
                            {
                                this.session.AddRecord(record);
                                UpdateQueueQuantity(queue);
                                if (this.session.Visible) this.session.UpdateOutletColors(0);
                            }
                            break;
                        }
                    case 1:
                        {
                            while (true)
                            {
                                // Waits up to 20 ms for printLock, then sleeps 20 ms and tries
                                // again, until the lock is taken. This branch does not set
                                // inPrintLock.
                                if (Monitor.TryEnter(printLock, 20) == true)
                                {
                                    try
                                    {
                                        this.print.AddRecord(record);
                                        UpdateQueueQuantity(queue);
                                        if (this.print.Visible) this.print.UpdateOutletColors(0);
                                    }
                                    finally
                                    {
                                        // Releasing the lock in finally means an exception in the
                                        // grid calls cannot leave printLock held.
                                        Monitor.Exit(printLock);
                                    }
                                    break;
                                }
                                else Thread.Sleep(20);
                            }
                            break;
                        }
                    case 2:
                        {
                            lock (printedLock)
                            {
                                GeneralProperties generalProperties = new GeneralProperties();
                                while (this.printed.RowCount >= generalProperties.MaxPrintedQueueSize)
                                {
                                    this.printed.RemoveOldestRecord();
                                }
                                this.printed.AddRecord(record);
                                UpdateQueueQuantity(queue);
                                if (this.printed.Visible) this.printed.UpdateOutletColors(0);
                            }
                            break;
                        }
                    case 3:
                        {
                            lock (deletedLock)
                            {
                                GeneralProperties generalProperties = new GeneralProperties();
                                while (this.deleted.RowCount >= generalProperties.MaxDeletedQueueSize)
                                {
                                    this.deleted.RemoveOldestRecord();
                                }
                                this.deleted.AddRecord(record);
                                UpdateQueueQuantity(queue);
                                if (this.deleted.Visible) this.deleted.UpdateOutletColors(0);
                            }
                            break;
                        }
                }
            }
        }
        
        /// <summary>
        /// Looks up a row by its DateTime key under the queue's lock; returns null for a queue
        /// number outside 0 to 3.
        /// </summary>
        public DataRow GetRow(int queue,DateTime dtime)
        {
            DataRow dr = null;
            switch (queue)
            {
                case 0:
                    lock (sessionLock)
                    {
                        dr = this.session.GetRow(dtime);
                    }
                    break;
                case 1:
                    lock (printLock)
                    {
                        inPrintLock = true;
                        dr = this.print.GetRow(dtime);
                        inPrintLock = false;
                    }
                    break;
                case 2:
                    lock (printedLock)
                    {
                        dr = this.printed.GetRow(dtime);
                    }
                    break;
                case 3:
                    lock (deletedLock)
                    {
                        dr = this.deleted.GetRow(dtime);
                    }
                    break;
            }
            return (dr);
        }
        
        /// <summary>
        /// Sets the tab caption to the localised name plus ":" and the row count, for example
        /// "Deleted:7", falling back to English when no language is loaded. It reads RowCount
        /// without taking a lock and sets control text, so callers here call it from inside the
        /// UI-thread branch while already holding that grid's lock.
        /// </summary>
        public void UpdateQueueQuantity(int queue)
        {
            String text = "";
            String tooltip = "";
            switch (queue)
            {
                case 0:
                    
                    text = "Session";
                    tooltip = text;
                    if (Language.IsLoaded)
                    {
                        text = Language.GetVal("A4Session");
                        tooltip = Language.GetVal("A4Session tt");
                    }
                    this.tbSession.TabPages[0].Text = text + ":" + this.session.RowCount.ToString();
                    this.tbSession.TabPages[0].ToolTipText = tooltip;
                    break;
                case 1:
                    text = "Print";
                    tooltip = text;
                    if (Language.IsLoaded)
                    {
                        text = Language.GetVal("A4Print");
                        tooltip = Language.GetVal("A4Print tt");
                    }
                    this.tbSession.TabPages[1].Text = text + ":" + this.print.RowCount.ToString();
                    this.tbSession.TabPages[1].ToolTipText = tooltip;
                    break;
                case 2:
                    text = "Printed";
                    tooltip = text;
                    if (Language.IsLoaded)
                    {
                        text = Language.GetVal("A4Printed");
                        tooltip = Language.GetVal("A4Printed tt");
                    }
                    this.tbSession.TabPages[2].Text = text + ":" + this.printed.RowCount.ToString();
                    this.tbSession.TabPages[2].ToolTipText = tooltip;
                    break;
                case 3:
                    text = "Deleted";
                    tooltip = text;
                    if (Language.IsLoaded)
                    {
                        text = Language.GetVal("A4Deleted");
                        tooltip = Language.GetVal("A4Deleted tt");
                    }
                    this.tbSession.TabPages[3].Text = text + ":" + this.deleted.RowCount.ToString();
                    this.tbSession.TabPages[3].ToolTipText = tooltip;
                    break;
            }
        }
        /// <summary>
        /// Marshals to the UI thread like AddDRRecord, then removes the row with the given key
        /// under the queue's lock and refreshes the tab count. The lblTemplate.errorLog calls write
        /// numbered markers before the lock is taken and after each step inside it.
        /// </summary>
        public void RemoveRecord(int queue, DateTime dtime,bool save)
        {
            if (this.InvokeRequired)
            {
                delRemoveRecord del = new delRemoveRecord(RemoveRecord);
                this.Invoke(del, new object[] {queue,dtime,save});
            }
            else
            {
                switch (queue)
                {
                    case 0:
                        lblTemplate.errorLog("30");
                        lock (sessionLock)
                        {
                            lblTemplate.errorLog("10");
                            this.session.RemoveRecord(dtime,save);
                            lblTemplate.errorLog("11");
                            UpdateQueueQuantity(queue);
                            lblTemplate.errorLog("12");
                        }
                        break;
                    case 1:
                        lblTemplate.errorLog("31");
                        lock (printLock)
                        {
                            inPrintLock = true;
                            lblTemplate.errorLog("13");
                            this.print.RemoveRecord(dtime,save);
                            lblTemplate.errorLog("14");
                            UpdateQueueQuantity(queue);
                            lblTemplate.errorLog("15");
                            inPrintLock = false;
                        }
                        break;
                    case 2:
                        lblTemplate.errorLog("32");
                        lock (printedLock)
                        {
                            lblTemplate.errorLog("16");
                            this.printed.RemoveRecord(dtime,save);
                            lblTemplate.errorLog("17");
                            UpdateQueueQuantity(queue);
                            lblTemplate.errorLog("18");
                        }
                        break;
                    case 3:
                        lblTemplate.errorLog("33");
                        lock (deletedLock)
                        {
                            lblTemplate.errorLog("19");
                            this.deleted.RemoveRecord(dtime,save);
                            lblTemplate.errorLog("20");
                            UpdateQueueQuantity(queue);
                            lblTemplate.errorLog("21");
                        }
                        break;
                }
            }
        }
        
        /// <summary>
        /// Only the Print queue is supported. The oldest key is written to dtime and true is
        /// returned; for other queue numbers, false is returned without touching dtime.
        /// </summary>
        public Boolean GetOldestRecordKey(int queue,ref DateTime dtime)
        {
            switch (queue)
            {
                case 1:
                    lock (printLock)
                    {
                        inPrintLock = true;
                        if (this.print.GetOldestRecordKey(ref dtime) == true)
                        {
                            inPrintLock = false;
                            return (true);
                        }
                        inPrintLock = false;
                    }
                    break;
            }
            return (false);
        }
        /// <summary>
        /// Only the Print queue is counted; every other number gives 0.
        /// </summary>
        public int GetRowCount(int queue)
        {
            int rowCount;
            switch (queue)
            {
                case 1:
                    lock (printLock)
                    {
                        rowCount = this.print.RowCount;
                    }
                    break;
                default:
                    rowCount = 0;
                    break;
            }
            return (rowCount);
        }
        /// <summary>
        /// Only the Print queue is supported; other numbers give null. The printing loop uses the
        /// result to fill NextHopper for the record being printed.
        /// </summary>
        public Common.itemVal GetOldestRecordButOne(int queue)
        {
            Common.itemVal record = null;
            switch (queue)
            {
                case 1:
                    lock (printLock)
                    {
                        inPrintLock = true;
                        record = this.print.GetOldestRecordButOne();
                        inPrintLock = false;
                    }
                    break;
            }
            return (record);
        }
        /// <summary>
        /// Returns null for a queue number outside 0 to 3.
        /// </summary>
        public Common.itemVal GetOldestRecord(int queue)
        {
            Common.itemVal record=null;
            switch (queue)
            {
                case 0:
                    lock (sessionLock)
                    {
                        record = this.session.GetOldestRecord();
                    }
                    break;
                case 1:
                    lock (printLock)
                    {
                        inPrintLock = true;
                        record = this.print.GetOldestRecord();
                        inPrintLock = false;
                    }
                    break;
                case 2:
                    lock (printedLock)
                    {
                        record = this.printed.GetOldestRecord();
                    }
                    break;
                case 3:
                    lock (deletedLock)
                    {
                        record = this.deleted.GetOldestRecord();
                    }
                    break;

            }
            return (record);
        }
        /// <summary>
        /// The row is added to the destination before it is removed from the source, so at no step
        /// is it missing from both grids. Each step takes only one grid lock, and AddDRRecord and
        /// RemoveRecord run on the UI thread, so a worker-thread caller waits for each step to
        /// finish.
        /// </summary>
        public void MoveRecordTo(int srcQueue,int destQueue,DateTime dtime,bool save)
        {
            System.Data.DataRow dr;

            dr = GetRow(srcQueue, dtime); 
            AddDRRecord(destQueue,dr,save);
            lblTemplate.errorLog("100");
            RemoveRecord(srcQueue, dtime,save);
            lblTemplate.errorLog("200");
        }
        /// <summary>
        /// Since GetOldestRecordKey only handles queue 1, this moves a record only when srcQueue is
        /// 1 and the Print grid has a row; otherwise it does nothing. The move is saved.
        /// </summary>
        public void MoveBottomRecordTo(int srcQueue, int destQueue)
        {
            DateTime bottomKey;
            bottomKey = new DateTime();
            if (GetOldestRecordKey(srcQueue, ref bottomKey))
            {
                MoveRecordTo(srcQueue, destQueue, bottomKey,true);
            }
        }

        /// <summary>
        /// Keeps the tab control filling the whole width below the toolbar.
        /// </summary>
        private void queues_Resize(object sender, EventArgs e)
        {
            this.tabSession.Left = 0;
            this.tabSession.Top = this.tsSession.Bottom;
            this.tabSession.Width = this.Width;
            this.tabSession.Height = this.Height - this.tsSession.Height;
        }

        /// <summary>
        /// The getter reads the field directly. The setter runs on the UI thread by re-assigning
        /// the property through an anonymous delegate passed to Invoke.
        /// </summary>
        public bool CollectionPresent
        {
            get
            {
                return (this.collectionPresent);
            }
            set
            {
                // The start-up thread (syriRix.doStartMonitoring) sets it too.
                if (this.InvokeRequired)
                {
                    delSetCollectionPresent del = new delSetCollectionPresent(delegate(bool present) { CollectionPresent = present; });
                    this.Invoke(del, new object[] { value });
                }
                else
                {
                    this.collectionPresent = value;
                    // Finds sepLast, removes every item after it and rebuilds the Session buttons
                    // only when the Session tab is current, so that the collection buttons appear
                    // or disappear at once. If sepLast is missing, i ends at Count and nothing is
                    // removed.
                    int i = 0;
                    for (i = 0; i < this.tsSession.Items.Count; i++)
                    {
                        if (this.tsSession.Items[i].Name == "sepLast")
                        {
                            break;
                        }
                    }
                    for (int n = tsSession.Items.Count - 1; n > i; n--) tsSession.Items.RemoveAt(n);
                    if (GetCurrentTab() == 0) InitSessionGridButtons();
                }
            }
        }

        /// <summary>
        /// Appends buttons without clearing first; callers remove the items after sepLast
        /// beforehand. The Index and Eject buttons are added only when a collection is present.
        /// </summary>
        public void InitSessionGridButtons()
        {
            AddButton("ToPrint", this.imgForward);
            if (this.collectionPresent)
            {
                AddButton("IndexCollection", this.imgBack);
                AddButton("EjectCollection", this.imgEject);
            }
        }

        /// <summary>
        /// The dialog is modal, so SetFilter applies whatever it saved once it closes.
        /// </summary>
        private void tsbGridFilter_Click(object sender, EventArgs e)
        {
            EditFilter dlg = new EditFilter(this);
            dlg.ShowDialog();
            SetFilter();
        }
        /// <summary>
        /// Finds the logged-in user and that user's view named after this device; if either is
        /// missing, nothing changes. Otherwise the same filter and sort SQL from the view is
        /// applied to all four grids, each under its own lock, and visible grids are recoloured.
        /// </summary>
        public void SetFilter()
        {
            User user = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);
            if (user != null)
            {
                GridView view = (GridView)user.views.FromName(deviceName);
                if (view != null)
                {
                    lock (sessionLock)
                    {
                        this.session.SetFilter(view.filter.GetSQL("filterOnly"));
                        this.session.SetOrder(view.filter.GetSQL("orderOnly"));
                        if (this.session.Visible) this.session.UpdateOutletColors();
                    }
                    lock (printLock)
                    {
                        inPrintLock=true;
                        this.print.SetFilter(view.filter.GetSQL("filterOnly"));
                        this.print.SetOrder(view.filter.GetSQL("orderOnly"));
                        if (this.print.Visible) this.print.UpdateOutletColors();
                        inPrintLock =false;
                    }
                    lock (printedLock)
                    {
                        this.printed.SetFilter(view.filter.GetSQL("filterOnly"));
                        this.printed.SetOrder(view.filter.GetSQL("orderOnly"));
                        if (this.printed.Visible) this.printed.UpdateOutletColors();
                    }
                    lock (deletedLock)
                    {
                        this.deleted.SetFilter(view.filter.GetSQL("filterOnly"));
                        this.deleted.SetOrder(view.filter.GetSQL("orderOnly"));
                        if (this.deleted.Visible) this.deleted.UpdateOutletColors();
                    }
                }
            }
        }

        /// <summary>
        /// Acts on whichever tab is selected; with no valid selection nothing happens.
        /// </summary>
        private void tsbGridSelectAll_Click(object sender, EventArgs e)
        {
            switch (this.tbSession.SelectedIndex)
            {
                case 0:
                   lock (sessionLock)
                   {
                        this.session.SelectAll();
                   }
                   break;
                case 1:
                    lock (printLock)
                    {
                        inPrintLock = true;
                        this.print.SelectAll();
                        inPrintLock = false;
                    }
                    break;
                case 2:
                    lock (printedLock)
                    {
                        this.printed.SelectAll();
                    }
                    break;
                case 3:
                    lock (deletedLock)
                    {
                        this.deleted.SelectAll();
                    }
                    break;
            }
        }
        /// <summary>
        /// Always reads the Print grid's selection, whatever tab is shown; the printing thread uses
        /// it at the start of a print run.
        /// </summary>
        public ArrayList GetCurrentSelectedForPrint()
        {

            ArrayList selected = null;
            lock (printLock)
            {
                inPrintLock = true;
                selected = this.print.GetSelectedRows();
                inPrintLock = false;
            }
            return (selected);
        }
        /// <summary>
        /// Uses the current tab, fetched through Invoke when needed, and returns null if no tab
        /// index from 0 to 3 is selected. The callers here treat the items as DateTime row keys.
        /// </summary>
        public ArrayList GetCurrentSelected()
        {
            
            ArrayList selected=null;
            switch (GetCurrentTab())
            {
                case 0:
                    lock (sessionLock)
                    {
                        selected = this.session.GetSelectedRows();
                    }
                    break;
                case 1:
                    lock (printLock)
                    {
                        inPrintLock = true;
                        selected = this.print.GetSelectedRows();
                        inPrintLock = false;
                    }
                    break;
                case 2:
                    lock (printedLock)
                    {
                        selected = this.printed.GetSelectedRows();
                    }
                    break;
                case 3:
                    lock (deletedLock)
                    {
                        selected = this.deleted.GetSelectedRows();
                    }
                    break;
            }
            return (selected);
        }
        /// <summary>
        /// Calls Save and then UpdateChanges on the chosen grid under its lock; the move threads
        /// call this once per affected queue after moving rows with save set to false.
        /// </summary>
        public void Save(int que)
        {
            switch (que)
            {
                case 0:
                    lock (sessionLock)
                    {
                        this.session.Save();
                        this.session.UpdateChanges();
                    }
                    break;
                case 1:
                    lock (printLock)
                    {
                        inPrintLock = true;
                        this.print.Save();
                        this.print.UpdateChanges();
                        inPrintLock = false;
                    }
                    break;
                case 2:
                    lock (printedLock)
                    {
                        this.printed.Save();
                        this.printed.UpdateChanges();
                    }
                    break;
                case 3:
                    lock (deletedLock)
                    {
                        this.deleted.Save();
                        this.deleted.UpdateChanges();
                    }
                    break;
            }
        }

        /// <summary>
        /// Asks for confirmation only when something is selected; GridRemove then does the work off
        /// the UI thread.
        /// </summary>
        private void tsbGridRemove_Click(object sender, EventArgs e)
        {
            ArrayList selected = GetCurrentSelected();
            if (selected.Count > 0)
            {
                String mess="Remove selected rows?";
                if (MessageBox.Show(mess, "Confirm", MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    GridRemove(selected);
                }
            }
        }
        /// <summary>
        /// The tabs are hidden while the worker runs so the grids can't be changed mid-operation;
        /// the worker shows them again and ends the progress display.
        /// </summary>
        public void GridRemove(ArrayList selected)
        {
            this.SetTabVisible(false);
            Moniter.status.BeginProgress("Removing selected rows:");
            Thread thr = new Thread(new ParameterizedThreadStart(threadGridRemove));
            thr.IsBackground = true;
            thr.Start(selected);
        }
        public void SetTabVisible(bool f)
        {
            if (this.tabSession.InvokeRequired)
            {
                delSetTabVisible del = new delSetTabVisible(SetTabVisible);
                this.Invoke(del, new object[] { f});
            }
            else
            {
                this.tabSession.Visible = f;
            }

        }
        /// <summary>
        /// On the Session, Print or Printed tab, each selected row moves to Deleted; on the Deleted
        /// tab, rows are removed outright. For example, removing 3 rows from Print makes 3 unsaved
        /// moves to Deleted and then saves Print and Deleted once each. The tab index is read once,
        /// through Invoke, before the loop.
        /// </summary>
        private void threadGridRemove(object _selected)
        {
            ArrayList selected = (ArrayList)_selected;
            int tab = GetCurrentTab();
            if (selected.Count > 0)
            {
                foreach (DateTime dtime in selected)
                {
                    if (tab != 3) MoveRecordTo(tab, 3, dtime,false);
                    else RemoveRecord(tab, dtime,false);
                }
                if (tab != 3) Save(tab);
                Save(3);
            }
            Moniter.status.EndProgress();
            this.SetTabVisible(true);
        }
        /// <summary>
        /// Invoke returns the delegate's result, so a worker thread receives the UI thread's
        /// SelectedIndex as an int.
        /// </summary>
        public int GetCurrentTab()
        {
            if (this.tbSession.InvokeRequired) return ((int)this.Invoke(new delGetCurrentTab(GetCurrentTab)));
            else return (this.tbSession.SelectedIndex);
        }
        /// <summary>
        /// btn must be one of the four names in the switch. Without a loaded language, the text is
        /// the resource key minus its "A3" prefix, for example "A3ToPrint".Substring(2) gives
        /// "ToPrint". The button's Name is set to the full key.
        /// </summary>
        public void AddButton(String btn, System.Drawing.Image img)
        {
            if (this.tbSession.InvokeRequired)
            {
                delAddButton del = new delAddButton(AddButton);
                this.Invoke(del, new object[] {btn,img});
            }
            else
            {
                System.Windows.Forms.ToolStripButton tsb=null;
                String toolTipText = "";
                String adjbtn = "";
                switch (btn)
                {
                    case "IndexCollection":
                        adjbtn = "A3IndexCollection".Substring(2);
                        toolTipText = adjbtn;
                        if (Language.IsLoaded)
                        {
                            adjbtn = Language.GetVal("A3IndexCollection");
                            toolTipText = Language.GetVal("A3IndexCollection tt");
                        }
                        tsb = new System.Windows.Forms.ToolStripButton(adjbtn,
                            img,
                            new System.EventHandler(this.tsbIndexCollection_Click));
                        tsb.Name = "A3IndexCollection";
                        break;
                    case "EjectCollection":
                        adjbtn = "A3EjectCollection".Substring(2);
                        toolTipText = adjbtn;
                        if (Language.IsLoaded)
                        {
                            adjbtn = Language.GetVal("A3EjectCollection");
                            toolTipText = Language.GetVal("A3EjectCollection tt");
                        }
                        tsb = new System.Windows.Forms.ToolStripButton(adjbtn,
                            img,
                            new System.EventHandler(this.tsbEjectCollection_Click));
                        tsb.Name = "A3EjectCollection";
                        break;
                    case "ToPrint":
                         adjbtn = "A3ToPrint".Substring(2);
                         toolTipText = adjbtn;
                         if (Language.IsLoaded)
                         {
                             adjbtn = Language.GetVal("A3ToPrint");
                             toolTipText = Language.GetVal("A3ToPrint tt");
                         }
                         tsb = new System.Windows.Forms.ToolStripButton(adjbtn,
                             img,
                             new System.EventHandler(this.tsbToPrint_Click));
                         tsb.Name = "A3ToPrint";
                        break;
                    case "ToSession":
                         adjbtn = "A3ToSession".Substring(2);
                         toolTipText = adjbtn;
                         if (Language.IsLoaded)
                         {
                             adjbtn = Language.GetVal("A3ToSession");
                             toolTipText = Language.GetVal("A3ToSession tt");
                         }
                         tsb = new System.Windows.Forms.ToolStripButton(adjbtn,
                             img,
                             new System.EventHandler(this.tsbToSession_Click));
                         tsb.Name = "A3ToSession";
                        break;
                }
                // The button is appended after sepLast, where the rebuilding code expects dynamic
                // buttons to be.
                tsb.ToolTipText = toolTipText;
                this.tsSession.Items.Add(tsb);
                tsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
                tsb.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            }
        }
        
        /// <summary>
        /// Drops every toolbar item after sepLast, then adds the move buttons for the newly
        /// selected tab and refreshes that grid's outlet colours. Session gets ToPrint plus any
        /// collection buttons, Print gets ToSession, and Printed and Deleted get both.
        /// </summary>
        private void tabSession_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = 0;
            for (i = 0; i < this.tsSession.Items.Count; i++)
            {
                if (this.tsSession.Items[i].Name == "sepLast")
                {
                    break;
                }
            }
            for (int n = tsSession.Items.Count - 1; n > i; n--) tsSession.Items.RemoveAt(n);
            switch (this.tabSession.SelectedIndex)
            {
                case 0:
                    InitSessionGridButtons();
                    lock (sessionLock)
                    {
                        this.session.UpdateOutletColors();
                    }
                    break;
                case 1:
                    AddButton("ToSession", this.imgBack);
                    lock (printLock)
                    {
                        this.print.UpdateOutletColors();
                    }
                    break;
                case 2:
                    AddButton("ToPrint", this.imgBack);
                    AddButton("ToSession", this.imgBack);
                    lock (printedLock)
                    {
                        this.printed.UpdateOutletColors();
                    }
                    break;
                case 3:
                    AddButton("ToPrint", this.imgBack);
                    AddButton("ToSession", this.imgBack);
                    lock (deletedLock)
                    {
                        this.deleted.UpdateOutletColors();
                    }
                    break;
            }
        }
        /// <summary>
        /// Same pattern as GridRemove: the tabs are hidden, progress starts and a background thread
        /// does the move.
        /// </summary>
        public void ToSession()
        {
            SetTabVisible(false);
            Moniter.status.BeginProgress("Moving selected rows to Session:");
            Thread thr = new Thread(new ThreadStart(threadToSession));
            thr.IsBackground = true;
            thr.Start();
        }
        /// <summary>
        /// Selected keys and the current tab are fetched through Invoke from this worker; rows move
        /// to Session with save false, then the source queue and Session are saved once each.
        /// </summary>
        private void threadToSession()
        {
            ArrayList selected = GetCurrentSelected();
            int tab = GetCurrentTab();
            if (selected.Count > 0)
            {
                foreach (DateTime dtime in selected) MoveRecordTo(tab, 0, dtime,false);
                Save(tab);
                Save(0);
            }
            Moniter.status.EndProgress();
            SetTabVisible(true);
        }
        private void tsbToSession_Click(object sender, EventArgs e)
        {
            ToSession();
        }

        public void ToPrint()
        {
            SetTabVisible(false);
            Moniter.status.BeginProgress("Moving selected rows to Print:");
            Thread thr = new Thread(new ThreadStart(threadToPrint));
            thr.IsBackground = true;
            thr.Start();
        }
        /// <summary>
        /// Same as threadToSession but the target is the Print queue; with 5 rows selected on
        /// Session, that means 5 unsaved moves, then Save(0) and Save(1).
        /// </summary>
        private void threadToPrint()
        {
            ArrayList selected = GetCurrentSelected();
            int tab = GetCurrentTab();
            if (selected.Count > 0)
            {
                foreach (DateTime dtime in selected) MoveRecordTo(tab, 1, dtime,false);
                Save(tab);
                Save(1);
            }
            Moniter.status.EndProgress();
            SetTabVisible(true);
        }
        private void tsbToPrint_Click(object sender, EventArgs e)
        {
            ToPrint();
        }
        /// <summary>
        /// Works only on the Session tab and only when exactly one row is selected; it marks that
        /// row's PostPrintCollectionEvent column as "Index", which must exist in the grid's table.
        /// The selection is always cleared afterwards.
        /// </summary>
        private void tsbIndexCollection_Click(object sender, EventArgs e)
        {
            if (this.tabSession.SelectedIndex == 0)
            {
                lock (sessionLock)
                {
                    ArrayList selected = this.session.GetSelectedRows();
                    if (selected.Count == 1)
                    {
                        DataRow dr = this.session.GetRow((DateTime)selected[0]);
                        dr["PostPrintCollectionEvent"] = "Index";
                    }
                    this.session.UnSelect();
                }
            }
        }
        /// <summary>
        /// Same rule as the Index button, but the row is marked with "Eject".
        /// </summary>
        private void tsbEjectCollection_Click(object sender, EventArgs e)
        {
            if (this.tabSession.SelectedIndex == 0)
            {
                lock (sessionLock)
                {
                    ArrayList selected = this.session.GetSelectedRows();
                    if (selected.Count == 1)
                    {
                        DataRow dr = this.session.GetRow((DateTime)selected[0]);
                        dr["PostPrintCollectionEvent"] = "Eject";
                    }
                    this.session.UnSelect();
                }
            }
        }

        /// <summary>
        /// Runs threadLoad on the caller's own thread; no thread is started here.
        /// </summary>
        public void Load()
        {
            threadLoad();
        }

        /// <summary>
        /// Marshals to the UI thread, then changes the selected tab, which raises
        /// SelectedIndexChanged and rebuilds the toolbar.
        /// </summary>
        public void SetTab(int tabIndex)
        {
            if (tbSession.InvokeRequired)
            {
                delSetTab del = new delSetTab(SetTab);
                this.Invoke(del, tabIndex);
            }
            else
                tbSession.SelectedIndex=tabIndex;
        }
        /// <summary>
        /// Runs under User.locked. It initialises the barcode engine, creates each tab page's
        /// controls and applies the user's filter before loading the grids in the order Deleted,
        /// Printed, Print, Session. It then marks this queue loaded and enables every registered
        /// queue, not just this one.
        /// </summary>
        private void threadLoad()
        {
            lock (User.locked)
            {
                Moniter.status.SetText("Initialising datamatrix engine:", 0);
                ObjectCollections.Barcode.Init();
                Moniter.status.SetText("Loading queues:", 0);
                foreach (TabPage tp in tbSession.TabPages) tp.CreateControl();
                this.SetFilter();
                lock (deletedLock)
                {
                    this.deleted.Load();
                }
                lock (printedLock)
                {
                    this.printed.Load();
                }
                lock (printLock)
                {
                    inPrintLock = true;
                    this.print.Load();
                    inPrintLock=false;
                }
                lock (sessionLock)
                {
                    this.session.Load();
                }
                
                this.loaded = true;
            }
            Moniter.status.EndProgress();
            queues.EnableQueues(true);
        }

        /// <summary>
        /// Each grid is closed under its own lock, then the printing thread is aborted;
        /// doBackgroundPrinting catches the resulting ThreadAbortException and ends.
        /// </summary>
        public void Close()
        {
            lock (sessionLock)
            {
                this.session.Close();
            }
            lock (printLock)
            {
				inPrintLock = true;
				this.print.Close();
                inPrintLock = false;
            }
            lock (printedLock)
            {
                this.printed.Close();
            }
            lock (deletedLock)
            {
                this.deleted.Close();
            }
            if (threadDoPrinting != null) threadDoPrinting.Abort();
        }
        /// <summary>
        /// Polls until the Session grid has finished loading, then shows the Print tab and loads
        /// the Print grid.
        /// </summary>
        private void waitTimer_Tick(System.Object sender, System.EventArgs e)
        {
            if (!this.session.Loading)
            {
                waitTimer.Stop();
                this.tbSession.SelectedIndex=1;
                this.print.Load();
            }
            else this.waitTimer.Start();
        }
		/// <summary>
		/// The null checks let this run before the constructor has assigned the grid fields.
		/// </summary>
		public void Clear()
		{
			lock (sessionLock)
			{
				if (this.session != null) this.session.Clear();
			}
			lock (printLock)
			{
				inPrintLock = true;
				if (this.print != null) this.print.Clear();
                inPrintLock=false;
			}
			lock (printedLock)
			{
				if (this.printed != null) this.printed.Clear();
			}
			lock (deletedLock)
			{
				if (this.deleted != null) this.deleted.Clear();
			}
		}
        
        /// <summary>
        /// Reads SelectedIndex directly, so it must be called on the UI thread; returns null when
        /// no tab from 0 to 3 is selected.
        /// </summary>
        public String[] GetColumnValues(String columnName)
        {
            switch (this.tabSession.SelectedIndex)
            {
                case 0:
                    lock (sessionLock)
                    {
                        return (this.session.GetColumnValues(columnName));
                    }
                case 1:
                    lock (printLock)
                    {
                        return (this.print.GetColumnValues(columnName));
                    }
                case 2:
                    lock (printedLock)
                    {
                        return (this.printed.GetColumnValues(columnName));
                    }
                case 3:
                    lock (deletedLock)
                    {
                        return (this.deleted.GetColumnValues(columnName));
                    }
                default:
                    return (null);
            }
        }

        /// <summary>
        /// Enables or disables the whole toolbar; the printing loop turns it off around each print.
        /// </summary>
        public void enableButtons(bool enabled)
        {
            if (this.tsSession.InvokeRequired)
            {
                delEnableButtons del = new delEnableButtons(enableButtons);
                this.tsSession.Invoke(del, new object[] {enabled});
            }
            else
            {
                this.tsSession.Enabled = enabled;
            }
        }

        public void ShowCollectionButtons(bool show)
        {
            if (this.tsSession.InvokeRequired)
            {
                delShowCollectionButtons del = new delShowCollectionButtons(enableButtons);
                this.tsSession.Invoke(del, new object[] { show });
            }
            else
            {
            }
        }

        /// <summary>
        /// Enables or disables the whole tab control; the printing loop turns it off around each
        /// print.
        /// </summary>
        public void enableTabs(bool enabled)
        {
            if (this.tabSession.InvokeRequired)
            {
                delEnableTabs del = new delEnableTabs(enableTabs);
                this.tabSession.Invoke(del, new object[] {enabled});
            }
            else
            {
                this.tabSession.Enabled = enabled;
            }
        }

        /// <summary>
        /// Does nothing until Moniter.tsMain and its lock exist. On the UI thread, under
        /// tsMainLock, it searches the main toolbar and all its children for each of seven named
        /// items and changes Enabled only where it differs, then repaints once.
        /// </summary>
        public static void enableSetupButton(bool enabled)
        {
            if (Moniter.tsMain == null) return;
            if (Moniter.tsMainLock == null) return;
            if (Moniter.tsMain.InvokeRequired)
            {
                delEnableSetupButton del = new delEnableSetupButton(enableSetupButton);
                Moniter.tsMain.Invoke(del, new object[] { enabled });
            }
            else
            {
                lock (Moniter.tsMainLock)
                {
                    System.Windows.Forms.ToolStripItem[] tsi = Moniter.tsMain.Items.Find("A1Setup", true);
                    if (tsi.Length > 0)
                    {
                        if (tsi[0].Enabled != enabled) tsi[0].Enabled = enabled;
                    }
                    tsi = Moniter.tsMain.Items.Find("A1Close", true);
                    if (tsi.Length > 0)
                    {
                        if (tsi[0].Enabled != enabled) tsi[0].Enabled = enabled;
                    }
                    tsi = Moniter.tsMain.Items.Find("A1Index 1", true);
                    if (tsi.Length > 0)
                    {
                        if (tsi[0].Enabled != enabled) tsi[0].Enabled = enabled;
                    }
                    tsi = Moniter.tsMain.Items.Find("A1Index 2", true);
                    if (tsi.Length > 0)
                    {
                        if (tsi[0].Enabled != enabled) tsi[0].Enabled = enabled;
                    }
                    tsi = Moniter.tsMain.Items.Find("A1Eject 1", true);
                    if (tsi.Length > 0)
                    {
                        if (tsi[0].Enabled != enabled) tsi[0].Enabled = enabled;
                    }
                    tsi = Moniter.tsMain.Items.Find("A1Eject 2", true);
                    if (tsi.Length > 0)
                    {
                        if (tsi[0].Enabled != enabled) tsi[0].Enabled = enabled;
                    }
                    tsi = Moniter.tsMain.Items.Find("A1Show", true);
                    if (tsi.Length > 0)
                    {
                        if (tsi[0].Enabled != enabled) tsi[0].Enabled = enabled;
                    }
                    Moniter.tsMain.Refresh();
                }
            }
        }

        /// <summary>
        /// Sets the main toolbar's A1Print item text, on the UI thread and under tsMainLock; does
        /// nothing until the toolbar and its lock exist.
        /// </summary>
        public void setPrintText(string text)
        {
            if (Moniter.tsMain == null) return;
            if (Moniter.tsMainLock == null) return;
            if (Moniter.tsMain.InvokeRequired)
            {
                delSetPrintText del = new delSetPrintText(setPrintText);
                Moniter.tsMain.Invoke(del, new object[] { text });
            }
            else
            {
                lock (Moniter.tsMainLock)
                {
                    System.Windows.Forms.ToolStripItem[] tsi = Moniter.tsMain.Items.Find("A1Print", true);
                    if (tsi.Length > 0) tsi[0].Text = text;
                }
            }
        }

        /// <summary>
        /// Runs for the life of the control, polling every 250 ms. The device type is looked up
        /// once at start; an unknown device gives "" and uses the template path. IsPrinting holds
        /// the flag seen on the previous pass, so a change to true or false is handled once.
        /// </summary>
        public void doBackgroundPrinting()
        {
            ArrayList allSelected = new ArrayList();
            bool IsPrinting = Printing;
            String selectedDeviceType = "";
            Device selectedDevice=(Device)Moniter.thisMoniter.devices.FromName(deviceName);
            if (selectedDevice!=null) selectedDeviceType = selectedDevice.Type;
            try
            {
                while (true)
                {
                    Thread.Sleep(250);
                    // A SlideLaserwriter queue hands its Print grid and lock to LaserWriter, but
                    // only while none is set there yet.
                    if (selectedDeviceType == "SlideLaserwriter")
                    {
                        if (LaserWriter.print == null)
                        {
                            LaserWriter.print = this.print;
                            LaserWriter.printLock = printLock;
                        }
                    }
                    // The selection is cleared on every pass, so it is used only on the pass where
                    // printing starts.
                    allSelected.Clear();
                    // When printing has just stopped, the template path re-enables the main setup
                    // buttons and the laser path stops laser printing. The template path then
                    // waits for the next pass, while the laser path goes on to report the stopped
                    // state below.
                    if (!Printing)
                    {
                        if (IsPrinting)
                        {
                            IsPrinting = Printing;
                            if (selectedDeviceType != "SlideLaserwriter") enableSetupButton(true);
                            else LaserWriter.StopLaserPrinting();
                        }
                        if (selectedDeviceType != "SlideLaserwriter") continue;
                    }
                    else
                    {
                        // When printing has just started, the setup buttons are disabled and the
                        // Print grid's selection is taken as the work list.
                        if (IsPrinting == false)
                        {
                            enableSetupButton(false);
                            allSelected = GetCurrentSelectedForPrint();
                        }
                        IsPrinting = Printing;
                    }
                    // While printing, the laser writer receives the selected rows on the first
                    // pass and every Print-grid row on each later pass, since allSelected is
                    // cleared at the top of every pass.
                    if (selectedDeviceType == "SlideLaserwriter")
                    {
                        LaserWriter.ManageLaserPrinting(Printing);
                        if (!Printing) continue;
                        if (allSelected.Count > 0) LaserWriter.SendRecordsToLaserWriter(allSelected);
                        else
                        {
                            ArrayList ar = new ArrayList();
                            // This takes printLock, the same lock other code uses to guard the
                            // Print grid.
                            lock (printLock)
                            {
                                ar = print.GetAllRows();
                            }
                            LaserWriter.SendRecordsToLaserWriter(ar);
                        }
                    }
                    else
                    {
                        // Keeps printing until record is null. IsSecondPrintCycleInRecord is reset
                        // each time this block starts and, once set by result 4, stays set for the
                        // rest of the run.
                        Common.itemVal record = null;
                        bool IsSecondPrintCycleInRecord = false;
                        do
                        {
                            Thread.Sleep(1);
                            // Selection mode: always prints the first key in the list and removes
                            // it once it is moved. With 3 keys each returning 0, the third move
                            // empties the list, Printing goes false, the Print text is restored
                            // and the loop ends.
                            if (allSelected.Count > 0)
                            {
                                lock (printLock)
                                {
                                    inPrintLock = true;
                                    DataRow dr = this.print.GetRow((DateTime)allSelected[0]);
                                    record = this.print.GetRecord(dr);
                                    inPrintLock = false;

                                }
                                if (record != null)
                                {
                                    enableButtons(false);
                                    enableTabs(false);
                                    String tem = record.GetVal("Template");
                                    Template template = (Template)Template.list.FromName(tem);
                                    if (template != null)
                                    {
                                        // The result decides what happens next: 0 moves the record
                                        // to Printed, 3 leaves everything as it is so the same
                                        // record is printed again, 4 moves it and sets the
                                        // second-cycle flag, and any other value clears Printing.
                                        // The next outer pass then sees printing has stopped and
                                        // re-enables the setup buttons.
                                        int result = template.doPrint(record, IsSecondPrintCycleInRecord);

                                        switch (result)
                                        {
                                            case 0: //Record complete
                                                MoveRecordTo(1, 2, (DateTime)allSelected[0], true);
                                                allSelected.RemoveAt(0);
                                                if (allSelected.Count == 0)
                                                {
                                                    Printing = false;
                                                    setPrintText(Language.GetVal("A1Print"));
                                                }
                                                if (!Printing) record = null;
                                                break;
                                            case 3:
                                                break; //Record incomplete;
                                            case 4: //Record incomplete, second print cycle will occur
                                                MoveRecordTo(1, 2, (DateTime)allSelected[0], true);
                                                allSelected.RemoveAt(0);
                                                IsSecondPrintCycleInRecord = true;
                                                if (allSelected.Count == 0)
                                                {
                                                    Printing = false;
                                                    setPrintText(Language.GetVal("A1Print"));
                                                    record = null;
                                                }
                                                break;
                                            default: //Stop Printing
                                                record = null;
                                                Printing = false;
                                                break;
                                        }
                                    }
                                    enableTabs(true);
                                    enableButtons(true);
                                }
                            }
                        else
                        {
                            // Oldest-first mode: prints the oldest Print record and, when a next
                            // record exists, adds its Hopper value to the current record as
                            // NextHopper.
                            record = this.GetOldestRecord(1);
                            Common.itemVal recordBut1 = this.GetOldestRecordButOne(1);
                            if (record != null)
                            {
                                enableButtons(false);
                                enableTabs(false);
                                String tem = record.GetVal("Template");
                                Template template = (Template)Template.list.FromName(tem);
                                if (template != null)
                                {
                                    if (recordBut1 != null)
                                    {
                                        DevicePrintMate device = PrintMate.GetDevice();
                                        record.Add("NextHopper", recordBut1.GetVal("Hopper"));
                                    }
                                    // Result 0 or 4 moves the oldest record to Printed, so the
                                    // next iteration takes the following one. Printing stops when
                                    // the grid runs out of records, when Printing has been
                                    // switched off, or on any result other than 0, 3 or 4.
                                    int result = template.doPrint(record, IsSecondPrintCycleInRecord);

                                    switch (result)
                                    {
                                        case 0: // Record complete
                                            MoveBottomRecordTo(1, 2);
                                            if (!Printing)
                                                record = null;
                                            break;
                                        case 3:
                                            break;
                                        case 4: // Record incomplete, second print cycle will occur
                                            MoveBottomRecordTo(1, 2);
                                            IsSecondPrintCycleInRecord = true;
                                            break;
                                        default: // Stop Printing
                                            record = null;
                                            Printing = false;
                                            break;
                                    }
                                }
                                enableTabs(true);
                                enableButtons(true);
                            }
                        }
                        } while (record != null);
                    }
                }
            }
            catch (System.Threading.ThreadAbortException) { }
        }

        /// <summary>
        /// Releases the designer's component container before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The toolbar starts with Filter, a separator, Select All, Remove and sepLast, and the
        /// rest is added at run time after sepLast. Each grid starts with Loading set to true.
        /// Session is the only editable grid, and Print is the only one that accepts drops.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(queues));
            this.tsSession = new System.Windows.Forms.ToolStrip();
            this.tsbGridFilter = new System.Windows.Forms.ToolStripButton();
            this.tssGridFilter = new System.Windows.Forms.ToolStripSeparator();
            this.tsbGridSelectAll = new System.Windows.Forms.ToolStripButton();
            this.tsbGridRemove = new System.Windows.Forms.ToolStripButton();
            this.sepLast = new System.Windows.Forms.ToolStripSeparator();
            this.tabSession = new System.Windows.Forms.TabControl();
            this.tbpSession = new System.Windows.Forms.TabPage();
            this.mdgSession = new ObjectCollections.myDataGrid();
            this.tbpPrint = new System.Windows.Forms.TabPage();
            this.mdgPrint = new ObjectCollections.myDataGrid();
            this.tbpPrinted = new System.Windows.Forms.TabPage();
            this.mdgPrinted = new ObjectCollections.myDataGrid();
            this.tbpDeleted = new System.Windows.Forms.TabPage();
            this.mdgDeleted = new ObjectCollections.myDataGrid();
            this.tsSession.SuspendLayout();
            this.tabSession.SuspendLayout();
            this.tbpSession.SuspendLayout();
            this.tbpPrint.SuspendLayout();
            this.tbpPrinted.SuspendLayout();
            this.tbpDeleted.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsSession
            // 
            this.tsSession.AutoSize = false;
            this.tsSession.BackColor = System.Drawing.Color.Transparent;
            this.tsSession.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsSession.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbGridFilter,
            this.tssGridFilter,
            this.tsbGridSelectAll,
            this.tsbGridRemove,
            this.sepLast});
            this.tsSession.Location = new System.Drawing.Point(0, 0);
            this.tsSession.Name = "tsSession";
            this.tsSession.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsSession.Size = new System.Drawing.Size(601, 36);
            this.tsSession.TabIndex = 6;
            this.tsSession.Text = "toolStrip1";
            // 
            // tsbGridFilter
            // 
            this.tsbGridFilter.Image = ((System.Drawing.Image)(resources.GetObject("tsbGridFilter.Image")));
            this.tsbGridFilter.Name = "tsbGridFilter";
            this.tsbGridFilter.Size = new System.Drawing.Size(35, 33);
            this.tsbGridFilter.Text = "Filter";
            this.tsbGridFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbGridFilter.Click += new System.EventHandler(this.tsbGridFilter_Click);
            // 
            // tssGridFilter
            // 
            this.tssGridFilter.Name = "tssGridFilter";
            this.tssGridFilter.Size = new System.Drawing.Size(6, 36);
            // 
            // tsbGridSelectAll
            // 
            this.tsbGridSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbGridSelectAll.Image")));
            this.tsbGridSelectAll.Name = "tsbGridSelectAll";
            this.tsbGridSelectAll.Size = new System.Drawing.Size(54, 33);
            this.tsbGridSelectAll.Text = "Select All";
            this.tsbGridSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbGridSelectAll.Click += new System.EventHandler(this.tsbGridSelectAll_Click);
            // 
            // tsbGridRemove
            // 
            this.tsbGridRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsbGridRemove.Image")));
            this.tsbGridRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGridRemove.Name = "tsbGridRemove";
            this.tsbGridRemove.Size = new System.Drawing.Size(50, 33);
            this.tsbGridRemove.Text = "Remove";
            this.tsbGridRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbGridRemove.Click += new System.EventHandler(this.tsbGridRemove_Click);
            // 
            // sepLast
            // 
            this.sepLast.Name = "sepLast";
            this.sepLast.Size = new System.Drawing.Size(6, 36);
            // 
            // tabSession
            // 
            this.tabSession.Controls.Add(this.tbpSession);
            this.tabSession.Controls.Add(this.tbpPrint);
            this.tabSession.Controls.Add(this.tbpPrinted);
            this.tabSession.Controls.Add(this.tbpDeleted);
            this.tabSession.Location = new System.Drawing.Point(3, 39);
            this.tabSession.Name = "tabSession";
            this.tabSession.SelectedIndex = 0;
            this.tabSession.Size = new System.Drawing.Size(539, 316);
            this.tabSession.TabIndex = 5;
            this.tabSession.SelectedIndexChanged += new System.EventHandler(this.tabSession_SelectedIndexChanged);
            // 
            // tbpSession
            // 
            this.tbpSession.Controls.Add(this.mdgSession);
            this.tbpSession.ImageIndex = 1;
            this.tbpSession.Location = new System.Drawing.Point(4, 22);
            this.tbpSession.Name = "tbpSession";
            this.tbpSession.Size = new System.Drawing.Size(531, 290);
            this.tbpSession.TabIndex = 0;
            this.tbpSession.Text = "Session";
            this.tbpSession.UseVisualStyleBackColor = true;
            // 
            // mdgSession
            // 
            this.mdgSession.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdgSession.Loading = true;
            this.mdgSession.Location = new System.Drawing.Point(0, 0);
            this.mdgSession.Name = "mdgSession";
            this.mdgSession.ReadOnly = false;
            this.mdgSession.Size = new System.Drawing.Size(531, 290);
            this.mdgSession.TabIndex = 0;
            this.mdgSession.Title = "Session";
            // 
            // tbpPrint
            // 
            this.tbpPrint.Controls.Add(this.mdgPrint);
            this.tbpPrint.Location = new System.Drawing.Point(4, 22);
            this.tbpPrint.Name = "tbpPrint";
            this.tbpPrint.Size = new System.Drawing.Size(531, 290);
            this.tbpPrint.TabIndex = 1;
            this.tbpPrint.Text = "Print";
            this.tbpPrint.UseVisualStyleBackColor = true;
            // 
            // mdgPrint
            // 
            this.mdgPrint.AllowDrop = true;
            this.mdgPrint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdgPrint.Loading = true;
            this.mdgPrint.Location = new System.Drawing.Point(0, 0);
            this.mdgPrint.Name = "mdgPrint";
            this.mdgPrint.ReadOnly = true;
            this.mdgPrint.Size = new System.Drawing.Size(531, 290);
            this.mdgPrint.TabIndex = 1;
            this.mdgPrint.Title = "Print";
            // 
            // tbpPrinted
            // 
            this.tbpPrinted.Controls.Add(this.mdgPrinted);
            this.tbpPrinted.Location = new System.Drawing.Point(4, 22);
            this.tbpPrinted.Name = "tbpPrinted";
            this.tbpPrinted.Size = new System.Drawing.Size(531, 290);
            this.tbpPrinted.TabIndex = 2;
            this.tbpPrinted.Text = "Printed";
            this.tbpPrinted.UseVisualStyleBackColor = true;
            // 
            // mdgPrinted
            // 
            this.mdgPrinted.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdgPrinted.Loading = true;
            this.mdgPrinted.Location = new System.Drawing.Point(0, 0);
            this.mdgPrinted.Name = "mdgPrinted";
            this.mdgPrinted.ReadOnly = true;
            this.mdgPrinted.Size = new System.Drawing.Size(531, 290);
            this.mdgPrinted.TabIndex = 1;
            this.mdgPrinted.Title = "Printed";
            // 
            // tbpDeleted
            // 
            this.tbpDeleted.Controls.Add(this.mdgDeleted);
            this.tbpDeleted.Location = new System.Drawing.Point(4, 22);
            this.tbpDeleted.Name = "tbpDeleted";
            this.tbpDeleted.Size = new System.Drawing.Size(531, 290);
            this.tbpDeleted.TabIndex = 3;
            this.tbpDeleted.Text = "Deleted";
            this.tbpDeleted.UseVisualStyleBackColor = true;
            // 
            // mdgDeleted
            // 
            this.mdgDeleted.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdgDeleted.Loading = true;
            this.mdgDeleted.Location = new System.Drawing.Point(0, 0);
            this.mdgDeleted.Name = "mdgDeleted";
            this.mdgDeleted.ReadOnly = true;
            this.mdgDeleted.Size = new System.Drawing.Size(531, 290);
            this.mdgDeleted.TabIndex = 1;
            this.mdgDeleted.Title = "Deleted";
            // 
            // queues
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tsSession);
            this.Controls.Add(this.tabSession);
            this.Name = "queues";
            this.Size = new System.Drawing.Size(601, 406);
            this.Resize += new System.EventHandler(this.queues_Resize);
            this.tsSession.ResumeLayout(false);
            this.tsSession.PerformLayout();
            this.tabSession.ResumeLayout(false);
            this.tbpSession.ResumeLayout(false);
            this.tbpPrint.ResumeLayout(false);
            this.tbpPrinted.ResumeLayout(false);
            this.tbpDeleted.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
