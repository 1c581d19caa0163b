/*
 * A screen that pairs a tab control of per-template label editors (ControlUserLabel) on the left
 * with one visible device queue panel on the right, filling the remaining width. Init stores the
 * current function and builds the toolbar, and the Groups combo box's handler then builds the tabs
 * and template buttons. ButtonClicked either acts here (PrintMate rack index and eject, the cache
 * toggle, redraw) or forwards the click to the editor in the selected tab. Scanned codes go
 * through CheckCommand first, so a code carrying the click prefix presses a toolbar item instead
 * of reaching the editor. Queue panels are shared static state guarded by queLock, and UpdateQueue
 * repoints currentQueue whenever tabs change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObjectCollections;

namespace melroTia
{
    /// <summary>
    /// Per-user settings are read and written through user and keyed by function.id, so both must
    /// be set (constructor and Init) before any option property or toolbar code runs.
    /// </summary>
    public class ControlMultiLabel : ObjectEditors.BaseFunctionScreen
    {
        /// <summary>
        /// Each page holds at most one ControlUserLabel as Controls[0], and AddTab stores the
        /// page's Template in its Tag for UpdateQueue.
        /// </summary>
        private System.Windows.Forms.TabControl tabMultiLabel;

        /// <summary>
        /// The Print button made by DrawMainButtons; AddTab hands this same instance to every tab's
        /// editor.
        /// </summary>
        private ToolStripButton startStop = null;

        public User user = null;
        public FunctionLabWriter function = null;

        public ControlUserLabel currentUserControl = null;
        /// <summary>
        /// Recreated on every DrawMainButtons call; CloseControl saves its selection as the
        /// "templateGroup" option so the next draw can restore it.
        /// </summary>
        public ToolStripComboBox tscb = null;
        /// <summary>
        /// Its icon is swapped by SetMoniterCache to show whether the cache is running.
        /// </summary>
        private ToolStripButton tsMoniterCache = null;
        /// <summary>
        /// CanCache reports this button's Enabled state, and the cache toggle passes it to the
        /// editor's SetAutoAdd.
        /// </summary>
        private ToolStripButton tsbAutoAdd = null;

        /// <summary>
        /// A stored "autoAdd" option overrides the function's default; only the exact text "True"
        /// (Boolean.TrueString) reads as true, so a stored "true" or "yes" reads as false.
        /// </summary>
        public bool AutoAdd
        {
            get
            {
                string value = user.GetFunctionOption(function.id, "autoAdd");
                if (value != null)
                {
                    if (value == System.Boolean.TrueString)
                        return true;
                    else
                        return false;
                }
                else
                    return function.AutoAdd;
            }
            set
            {
                // bool.ToString writes "True" or "False", which is the form the getter compares
                // against.
                user.SetFunctionOption(function.id, "autoAdd", value.ToString());
            }
        }
        /// <summary>
        /// Same scheme as AutoAdd with the "autoPrint" option: stored "True" is true, any other
        /// stored text is false, and no stored value falls back to function.AutoPrint.
        /// </summary>
        public bool AutoPrint
        {
            get
            {
                string value = user.GetFunctionOption(function.id, "autoPrint");
                if (value != null)
                {
                    if (value == System.Boolean.TrueString)
                        return true;
                    else
                        return false;
                }
                else
                    return function.AutoPrint;
            }
            set
            {
                user.SetFunctionOption(function.id, "autoPrint", value.ToString());
            }
        }

        /// <summary>
        /// The queue of the selected tab's device, set by UpdateQueue; every static helper below
        /// does nothing (or returns null) while it is null.
        /// </summary>
        public static queues currentQueue = null;
        /// <summary>
        /// Shared lock guarding all access to queue panels from these static helpers and from
        /// ResizeQueue.
        /// </summary>
        public static object queLock = new object();

        /// <summary>
        /// Adds the queue's columns in a fixed order and then loads it, so columns must exist
        /// before Load. A WindowsPrinter template gives TimeStamp, Template, Item1..ItemN; a
        /// PrintMate template gives TimeStamp, Template, Label, Hopper, Outlet,
        /// PostPrintCollectionEvent, Item1..ItemN; any other type omits PostPrintCollectionEvent.
        /// </summary>
        static public queues LoadQueue(queues que, Template template)
        {
            // The queue is disabled before the lock is taken, and this method does not enable it
            // again.
            que.Enabled = false;
            lock (queLock)
            {
                que.AddColumn("TimeStamp");
                que.AddColumn("Template");
                switch (template.DeviceType)
                {
                    case "WindowsPrinter":
                        break;
                    default:
                        que.AddColumn("Label");
                        que.AddColumn("Hopper");
                        que.AddColumn("Outlet");
                        break;
                }
                switch (template.DeviceType)
                {
                    case "PrintMate":
                        que.AddColumn("PostPrintCollectionEvent");
                        break;
                    default:
                        break;
                }
                // Item columns are numbered from 1: if getMaxFields returns 3 the columns are
                // Item1, Item2 and Item3.
                for (int i = 0; i < Template.getMaxFields(); i++)
                {
                    int num = i + 1;
                    string col = "Item" + num.ToString();
                    que.AddColumn(col);
                }
                que.Load();
            }
            return que;
        }
        static public void closeQueues()
        {
            lock (queLock)
            {
                queues.CloseQueues();
            }
        }

        /// <summary>
        /// Returns the first visible queue child; ShowQueue hides every other queue before showing
        /// one, so normally at most one qualifies. Returns null when none is visible.
        /// </summary>
        public queues GetCurrentQueue()
        {
            foreach (System.Windows.Forms.Control ctrl in this.Controls)
            {
                if (ctrl.GetType() == typeof(queues))
                    if (ctrl.Visible == true)
                        return (queues)ctrl;
            }
            return null;
        }

        /// <summary>
        /// UpdateQueue treats a null result as "no queue yet for this device" and creates one.
        /// </summary>
        public static queues GetQueue(string deviceName)
        {
            lock (queLock)
            {
                return queues.GetQueue(deviceName);
            }
        }
        public static void ToTop(int queueTab)
        {
            if (currentQueue != null)
            {
                lock (queLock)
                {
                    currentQueue.ToTop(queueTab);
                }
            }
        }
        /// <summary>
        /// queueTab is passed through unchanged; the call is skipped when no queue is current.
        /// </summary>
        public static void AddRecord(int queueTab)
        {
            if (currentQueue != null)
            {
                lock (queLock)
                {
                    currentQueue.AddRecord(queueTab);
                }
            }
        }
        /// <summary>
        /// Returns null both when no queue is current and whenever the queue itself yields null.
        /// </summary>
        public static Common.itemVal GetBottomRecord(int queueTab)
        {
            Common.itemVal itm = null;
            if (currentQueue != null)
            {
                lock (queLock)
                {
                    itm = currentQueue.GetOldestRecord(queueTab);
                }
            }
            return itm;
        }

        public static void MoveBottomRecordTo(int srcQueueTab, int destQueueTab)
        {
            if (currentQueue != null)
            {
                lock (queLock)
                {
                    currentQueue.MoveBottomRecordTo(srcQueueTab, destQueueTab);
                }
            }
        }

        /// <summary>
        /// The user is looked up by the logged-in name here, before Init, because the option
        /// properties and DrawMainButtons read it.
        /// </summary>
        public ControlMultiLabel()
            : base()
        {
            InitializeComponent();

            user = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);
        }
        /// <summary>
        /// Saves the combo selection, closes every tab's editor, then closes all queues under
        /// queLock; the editors are closed before the queues they may be using.
        /// </summary>
        public override void CloseControl()
        {
            // Needs tscb, which exists only after DrawMainButtons has run.
            if (tscb.SelectedIndex > -1)
                user.SetFunctionOption(function.id, "templateGroup", tscb.SelectedItem.ToString());

            foreach (TabPage tabPg in tabMultiLabel.TabPages)
            {
                if (tabPg.Controls.Count > 0)
                {
                    // An exact type match, so only plain ControlUserLabel pages are closed here.
                    if (tabPg.Controls[0].GetType() == typeof(ControlUserLabel))
                    {
                        ControlUserLabel userCtrl = (ControlUserLabel)tabPg.Controls[0];
                        if (userCtrl != null)
                        {
                            userCtrl.CloseControl();
                        }
                    }
                }
            }
            closeQueues();
        }
        public override bool CanLogon()
        {
            return true;
        }

        public void LoadButtons()
        {
        }

        public override bool doReSize()
        {
            return true;
        }

        /// <summary>
        /// Starts or stops the cache directory, swaps the button icon, and persists "cacheOn" so
        /// the next DrawMainButtons restores the same state.
        /// </summary>
        public override void SetMoniterCache(bool val)
        {
            CacheDirectory.SetCacheRunning(val);
            if (val)
                tsMoniterCache.Image = System.Drawing.Image.FromFile(Common.myConstants.folderImages + @"autoAddOn32.png");
            else
                tsMoniterCache.Image = System.Drawing.Image.FromFile(Common.myConstants.folderImages + @"autoAddOff32.png");
            user.SetFunctionOption(function.id, "cacheOn", val.ToString());
        }

        /// <summary>
        /// Clears and rebuilds the whole toolbar. Each button uses a key starting with "A1":
        /// without a loaded language the shown text is the key minus its first two characters, and
        /// the tooltip key is the key plus " tt". The full key goes into Name so ButtonClicked can
        /// dispatch regardless of translation.
        /// </summary>
        public void DrawMainButtons()
        {
            ClearButtons();
            ToolStripButton button = null;
            string butText = "";
            string butToolTip = "";

            butText = "A1Add";
            // For example "A1Add" becomes "Add" when no language is loaded.
            butText = butText.Substring(2);
            butToolTip = butText;
            if (Language.IsLoaded)
            {
                butText = Language.GetVal("A1Add");
                butToolTip = Language.GetVal("A1Add tt");
            }
            button = AddButton(butText, Common.myConstants.folderImages + @"add32.png");
            button.ToolTipText = butToolTip;
            button.Name = "A1Add";

            butText = "A1Auto Add";
            butText = butText.Substring(2);
            butToolTip = butText;
            if (Language.IsLoaded)
            {
                butText = Language.GetVal("A1Auto Add");
                butToolTip = Language.GetVal("A1Auto Add tt");
            }
            // The icon reflects the effective AutoAdd value, stored or default.
            if (AutoAdd)
                tsbAutoAdd = AddButton(butText, Common.myConstants.folderImages + @"autoAddOn32.png");
            else
                tsbAutoAdd = AddButton(butText, Common.myConstants.folderImages + @"autoAddOff32.png");
            tsbAutoAdd.ToolTipText = butToolTip;
            tsbAutoAdd.Name = "A1Auto Add";

            butText = "A1Cache";
            butText = butText.Substring(2);
            butToolTip = butText;
            if (Language.IsLoaded)
            {
                butText = Language.GetVal("A1Cache");
                butToolTip = Language.GetVal("A1Cache tt");
            }
            // Drawing also applies the stored cache state: "True" starts the cache, and any other
            // or missing value stops it.
            if (user.GetFunctionOption(function.id, "cacheOn") == System.Boolean.TrueString)
            {
                tsMoniterCache = AddButton(butText, Common.myConstants.folderImages + @"autoAddOn32.png");
                CacheDirectory.SetCacheRunning(true);
            }
            else
            {
                tsMoniterCache = AddButton(butText, Common.myConstants.folderImages + @"autoAddOff32.png");
                CacheDirectory.SetCacheRunning(false);
            }
            tsMoniterCache.ToolTipText = butToolTip;
            tsMoniterCache.Name = "A1Cache";

            AddSeparator();

            butText = "A1Print";
            butText = butText.Substring(2);
            butToolTip = butText;
            if (Language.IsLoaded)
            {
                butText = Language.GetVal("A1Print");
                butToolTip = Language.GetVal("A1Print tt");
            }
            startStop = AddButton(butText, Common.myConstants.folderImages + @"print32.png");
            startStop.ToolTipText = butToolTip;
            startStop.Name = "A1Print";

            // The lock forces AutoPrint on and persists it before the icon is chosen; the button
            // is then disabled below so it cannot be turned off.
            if (GeneralProperties.lockAutoPrintOn)
                AutoPrint = true;

            butText = "A1Auto Print";
            butText = butText.Substring(2);
            butToolTip = butText;
            if (Language.IsLoaded)
            {
                butText = Language.GetVal("A1Auto Print");
                butToolTip = Language.GetVal("A1Auto Print tt");
            }
            if (AutoPrint)
                button = AddButton(butText, Common.myConstants.folderImages + @"autoprinton32.png");
            else
                button = AddButton(butText, Common.myConstants.folderImages + @"autoprintOff32.png");
            button.ToolTipText = butToolTip;
            button.Name = "A1Auto Print";

            if (GeneralProperties.lockAutoPrintOn)
                button.Enabled = false;

            AddSeparator();

            // Becomes true only when PrintMate opens and reports rack type 1; the rack Index and
            // Eject buttons then take the place of Show.
            bool isScrollViewer = false;
            if (PrintMate.Open())
            {
                Int16 supported = 0;
                // If the property read fails, no rack buttons are added and CollectionPresent is
                // left unchanged.
                if (PrintMate.GetProperty((byte)PrintMate.object_record.PMOR_RackType, ref supported))
                {
                    if (supported == 1)
                    {
                        // On the first draw no queue may exist yet, so the flag is set only on an
                        // existing current queue.
                        if (currentQueue != null)
                            currentQueue.CollectionPresent = true;
                        isScrollViewer = true;
                        butText = "A1Index 1";
                        butText = butText.Substring(2);
                        butToolTip = butText;
                        if (Language.IsLoaded)
                        {
                            butText = Language.GetVal("A1Index 1");
                            butToolTip = Language.GetVal("A1Index 1 tt");
                        }
                        // ButtonClicked maps the "1" buttons to axis 7 and the "2" buttons to axis
                        // 8.
                        button = AddButton(butText, Common.myConstants.folderImages + @"left32.png");
                        button.ToolTipText = butToolTip;
                        button.Name = "A1Index 1";

                        butText = "A1Index 2";
                        butText = butText.Substring(2);
                        butToolTip = butText;
                        if (Language.IsLoaded)
                        {
                            butText = Language.GetVal("A1Index 2");
                            butToolTip = Language.GetVal("A1Index 2 tt");
                        }
                        button = AddButton(butText, Common.myConstants.folderImages + @"left32.png");
                        button.ToolTipText = butToolTip;
                        button.Name = "A1Index 2";

                        butText = "A1Eject 1";
                        butText = butText.Substring(2);
                        butToolTip = butText;
                        if (Language.IsLoaded)
                        {
                            butText = Language.GetVal("A1Eject 1");
                            butToolTip = Language.GetVal("A1Eject 1 tt");
                        }
                        button = AddButton(butText, Common.myConstants.folderImages + @"back32.png");
                        button.ToolTipText = butToolTip;
                        button.Name = "A1Eject 1";

                        butText = "A1Eject 2";
                        butText = butText.Substring(2);
                        butToolTip = butText;
                        if (Language.IsLoaded)
                        {
                            butText = Language.GetVal("A1Eject 2");
                            butToolTip = Language.GetVal("A1Eject 2 tt");
                        }
                        button = AddButton(butText, Common.myConstants.folderImages + @"back32.png");
                        button.ToolTipText = butToolTip;
                        button.Name = "A1Eject 2";

                    }
                    else
                    {
                        if (currentQueue != null)
                            currentQueue.CollectionPresent = false;
                    }

                }
                // Close is called only when Open succeeded.
                PrintMate.Close();
            }
            // Without a rack, Show is offered; clicking it redraws the toolbar, which queries
            // PrintMate again.
            if (!isScrollViewer)
            {
                butText = "A1Show";
                butText = butText.Substring(2);
                butToolTip = butText;
                if (Language.IsLoaded)
                {
                    butText = Language.GetVal("A1Show");
                    butToolTip = Language.GetVal("A1Show tt");
                }
                button = AddButton(butText, Common.myConstants.folderImages + @"view32.png");
                button.ToolTipText = butToolTip;
                button.Name = "A1Show";
            }
            AddSeparator();

            tscb = AddComboBox("Groups");
            // In talverio mode the combo lists this function's template groups; otherwise it
            // lists single templates, each opening one tab.
            if (ObjectCollections.Version.Vers != "talverio")
            {
                // Outside talverio the combo lists every template name, and selecting one opens a
                // single tab for it.
                tscb.Items.AddRange(Template.list.GetAllNames());
            }
            else
            {
                // With no groups the combo stays empty, nothing is selected below, and no tabs are
                // built.
                if (function.Groups.Count > 0)
                {
                    tscb.Items.AddRange(function.Groups.GetAllNames());
                }
            }
            // When template selection is not allowed, the combo is disabled but still fills and
            // selects, so tabs are still built.
            if (!GeneralProperties.allowTemplateSelection)
                tscb.Enabled = false;
            else
                tscb.Enabled = true;

            // The handler is attached before the selection is set below, so that assignment fires
            // it and builds the tabs.
            tscb.SelectedIndexChanged += new System.EventHandler(this.cbGroups_SelectedIndexChanged);
            if (tscb.Items.Count > 0)
            {
                string savedGroup = user.GetFunctionOption(function.id, "templateGroup");
                if (savedGroup != null && savedGroup != "")
                {
                    // When the saved name is not among the items the selection stays at -1, and
                    // the first item is chosen instead.
                    tscb.SelectedItem = savedGroup;
                    if (tscb.SelectedIndex == -1)
                        tscb.SelectedIndex = 0;
                }
                else
                    tscb.SelectedIndex = 0;
            }
            AddSeparator();

            // Setup and Close appear only outside talverio; talverio gets a single Log Off button.
            if (ObjectCollections.Version.Vers != "talverio")
            {
                butText = "A1Setup";
                butText = butText.Substring(2);
                butToolTip = butText;
                if (Language.IsLoaded)
                {
                    butText = Language.GetVal("A1Setup");
                    butToolTip = Language.GetVal("A1Setup tt");
                }
                button = AddButton(butText, Common.myConstants.folderImages + @"rules32.png");
                button.ToolTipText = butToolTip;
                button.Name = "A1Setup";

                butText = "A1Close";
                butText = butText.Substring(2);
                butToolTip = butText;
                if (Language.IsLoaded)
                {
                    butText = Language.GetVal("A1Close");
                    butToolTip = Language.GetVal("A1Close tt");
                }
                button = AddButton(butText, Common.myConstants.folderImages + @"exit32.png");
                button.ToolTipText = butToolTip;
                button.Name = "A1Close";
            }
            else
            {
                // No Name is set here, so ButtonClicked falls back to the Text "Log Off" and
                // returns without doing anything.
                button = AddButton("Log Off", Common.myConstants.folderImages + @"logoff32.png");
            }
        }
        /// <summary>
        /// function must be set first because DrawMainButtons reads function.id and
        /// function.Groups.
        /// </summary>
        public override void Init()
        {
            function = (FunctionLabWriter)FunctionBase.currentFunction;
            DrawMainButtons();
        }
        /// <summary>
        /// When called from another thread it re-invokes itself on the tab control's UI thread.
        /// Returns the selected page's first control if it is a ControlUserLabel, and null for no
        /// selection, an empty page, or another control type.
        /// </summary>
        public ControlUserLabel GetCurrentUserControl()
        {
            if (this.tabMultiLabel.InvokeRequired)
                return (ControlUserLabel)this.tabMultiLabel.Invoke(new dlgGetCurrentUserControl(GetCurrentUserControl));
            else
            {
                TabPage page = this.tabMultiLabel.SelectedTab;
                if (page != null)
                {
                    if (page.Controls.Count > 0)
                    {
                        if (page.Controls[0] is ControlUserLabel)
                            return (ControlUserLabel)page.Controls[0];
                    }
                }
            }
            return null;
        }
        private delegate ControlUserLabel dlgGetCurrentUserControl();

        /// <summary>
        /// The dispatch key is the button's Name when it is non-empty, otherwise its Text; for
        /// example template buttons named "T1" are matched by the 'T' check further down.
        /// </summary>
        public override void ButtonClicked(ToolStripButton button)
        {
            string buttonText = button.Text;
            if (button.Name != null)
                if (button.Name != "")
                buttonText = button.Name;
            switch (buttonText)
            {
                // The setup button is disabled for the length of the blocking PrintMate call and
                // enabled again afterwards. Axis 7 selects collection 0.
                case "A1Index 1":
                    queues.enableSetupButton(false);
                    CollectionIndex(7);
                    queues.enableSetupButton(true);
                    return;
                // Axis 8 selects collection 1.
                case "A1Index 2":
                    queues.enableSetupButton(false);
                    CollectionIndex(8);
                    queues.enableSetupButton(true);
                    return;
                case "A1Eject 1":
                    queues.enableSetupButton(false);
                    CollectionLoadEject(7);
                    queues.enableSetupButton(true);
                    return;
                case "A1Eject 2":
                    queues.enableSetupButton(false);
                    CollectionLoadEject(8);
                    queues.enableSetupButton(true);
                    return;
                case "A1Show":
                    DrawMainButtons();
                    return;
                // Turning the cache on also forces auto-add on in the selected tab's editor;
                // turning it off leaves auto-add as it is.
                case "A1Cache":
                    if (CacheDirectory.GetCacheRunning())
                    {
                        SetMoniterCache(false);
                    }
                    else
                    {
                        SetMoniterCache(true);
                        ControlUserLabel userCtrl = GetCurrentUserControl();
                        if (userCtrl != null)
                            userCtrl.SetAutoAdd(true, tsbAutoAdd);
                    }
                    return;
                // Auto-add cannot be switched off while the cache runs; switching it on is always
                // forwarded to the editor.
                case "A1Auto Add":
                    {
                        ControlUserLabel userCtrl = GetCurrentUserControl();

                        if (userCtrl != null)
                        {
                            if (AutoAdd)
                            {
                                if (CacheDirectory.GetCacheRunning())
                                {
                                    string warn = "Cache is running. Cannot turn AutoAdd off.";
                                    MessageBox.Show(warn, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            userCtrl.ButtonClicked(button);
                        }
                    }
                    return;
                // These act on the selected tab's editor and are dropped when no editor is
                // selected.
                case "A1Add":
                case "Remove":
                case "Remove All":
                case "A1Print":
                case "A1Stop":
                case "A1Auto Print":
                    {
                        ControlUserLabel userCtrl = GetCurrentUserControl();
                        if (userCtrl != null)
                            userCtrl.ButtonClicked(button);
                    }
                    return;
                case "Log Off":
                    return;
            }

            // Template buttons have Text "T" plus a number ("T1", "T2") and carry the template
            // name in Tag; a click toggles that template's tab.
            if (button.Text[0] == 'T')
            {
                // we are a template button. We need to check if we have already added
                // a template by this name. If we have, we remove it. otherwise we add it.


                bool bFoundTab = false;

                // Check for existing tabs.
                foreach (object obj in tabMultiLabel.TabPages)
                {
                    TabPage page = (TabPage)obj;
                    // Pages are named like "T1:name", so only the character after 'T' is compared
                    // with the button's.
                    if (page.Text[1] == button.Text[1])
                    {
                        bFoundTab = true;
                        break;
                    }
                }
                // For Text "T2" and Tag "Cassette" this gives "T2:Cassette".
                string tabName = button.Text + ":" + button.Tag.ToString();
                // An existing tab is removed only when its full name matches; if only the number
                // matched, nothing is added or removed.
                if (bFoundTab)
                {
                    foreach (object obj in tabMultiLabel.TabPages)
                    {
                        TabPage page = (TabPage)obj;
                        if (page.Text == tabName)
                        {
                            tabMultiLabel.TabPages.Remove(page);
                            break;
                        }
                    }
                }
                else
                {
                    // No tab found. Add New.

                    AddTab(tabName, button.Tag.ToString());
                }

                // Re-evaluated after any add or remove so currentQueue follows whatever tab is now
                // selected.
                UpdateQueue();
            }
        }

        /// <summary>
        /// The page is added before the template lookup, so an unknown template leaves an empty
        /// page with no Tag, which UpdateQueue ignores. The new page is always the last one.
        /// </summary>
        public void AddTab(string tabName, string templateName)
        {
            tabMultiLabel.TabPages.Add(tabName);

            Template template = Template.Get(templateName);
            if (template == null)
                return;

            TabPage tabPage = tabMultiLabel.TabPages[tabMultiLabel.TabPages.Count - 1];
            if (tabPage != null)
            {
                // Each editor shares the combo and the Print button, and sends its scanned codes
                // back through CheckCommand so prefixed command codes work inside any tab.
                ControlUserLabel ctrl = new ControlUserLabel(template, tscb);
                ctrl.startStop = startStop;
                ctrl.CheckButton_Delegate = new ControlUserLabel.CheckButton_CallBackType(CheckCommand);
                tabPage.Controls.Add(ctrl);
                // UpdateQueue reads this Tag to choose the device queue.
                tabPage.Tag = template;
            }
        }

        /// <summary>
        /// This is a combobox for grouping templates.
        /// </summary>
        private void cbGroups_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Any selection disposes every editor (Closing, then Dispose) and every page, removes
            // the template buttons, and rebuilds from the new selection.
            ToolStripComboBox cb = (ToolStripComboBox)sender;
            if (cb.SelectedIndex > -1)
            {
                foreach (TabPage tabPg in tabMultiLabel.TabPages)
                {
                    if (tabPg.Controls.Count > 0)
                    {
                        if (tabPg.Controls[0].GetType() == typeof(ControlUserLabel))
                        {
                            ControlUserLabel userCtrl = (ControlUserLabel)tabPg.Controls[0];
                            userCtrl.Closing();
                            userCtrl.Dispose();
                        }
                    }
                    tabPg.Dispose();
                }
                tabMultiLabel.TabPages.Clear();
                ClearTButtons();

                // In talverio mode each template in the selected group gets a numbered button and
                // tab: a group with templates A and B yields buttons T1 and T2 and tabs "T1:A" and
                // "T2:B".
                if (ObjectCollections.Version.Vers == "talverio")
                {
                    // Add Tabs for templates!
                    string group = cb.SelectedItem.ToString();
                    string[] templates = Template.GetGroupsTemplates(group);

                    int count = 1;
                    if (templates != null)
                    {
                        foreach (string template in templates)
                        {
                            string tabText = "T" + count.ToString();
                            string tabName = tabText + ":" + template;

                            ToolStripButton button = AddButton(tabText, Common.myConstants.folderImages + @"template32.png", 7 + count);
                            button.Tag = template;
                            count++;
                            AddTab(tabName, button.Tag.ToString());
                        }
                    }
                }
                else
                {
                    // Outside talverio the selected item is a single template, used as both the
                    // tab name and the template name.
                    AddTab(cb.SelectedItem.ToString(), cb.SelectedItem.ToString());
                }

                UpdateQueue();
                // The editors' static changing flag is cleared only after the rebuild and the
                // queue update are finished.
                ControlUserLabel.ChangingTemplate = false;
            }
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabMultiLabel = new System.Windows.Forms.TabControl();
            this.SuspendLayout();

            // 
            // tabMultiLabel
            // 
            this.tabMultiLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabMultiLabel.Location = new System.Drawing.Point(0, 0);
            this.tabMultiLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.tabMultiLabel.Name = "tabMultiLabel";
            this.tabMultiLabel.Padding = new System.Drawing.Point(0, 0);
            this.tabMultiLabel.SelectedIndex = 0;
            this.tabMultiLabel.Size = new System.Drawing.Size(380, 406);
            this.tabMultiLabel.TabIndex = 0;
            this.tabMultiLabel.SelectedIndexChanged +=new EventHandler(tabMultiLabel_SelectedIndexChanged);
            this.tabMultiLabel.KeyDown +=new KeyEventHandler(tabMultiLabel_KeyDown);
            this.Controls.Add(this.tabMultiLabel);
            // 
            // ControlMultiLabel
            // 
            this.Name = "ControlMultiLabel";
            this.Size = new System.Drawing.Size(803, 406);
            this.Resize += new EventHandler(ControlMultiLabel_Resize);
            this.KeyDown += new KeyEventHandler(ControlMultiLabel_KeyDown);

            this.ResumeLayout(false);
        } // end Disign generated method InitializeComponent

        public void SortLanguage()
        {
        }

        public void HandleClickButton(string code)
        {
            int st = ObjectCollections.GeneralProperties.prefixClickButton.Length;
            string sub = code.Substring(st, code.Length - st);
            foreach (ToolStripItem it in ObjectEditors.myToolBar.ts.Items)
            {
                if (it.GetType() == typeof(ToolStripButton))
                {
                    // Buttons are matched by Text, not Name, so the code must use the displayed
                    // and possibly translated caption.
                    if (it.Text == sub)
                    {
                        ButtonClicked((ToolStripButton)it);
                        break;
                    }
                }
                if (it.GetType() == typeof(ToolStripComboBox))
                {
                    int pos = code.IndexOf("=");
                    // A code without '=' ends the whole search at the first combo box reached, so
                    // buttons placed after it are never checked.
                    if (pos == -1) return;
                    string dataName = code.Substring(st, pos - st);
                    string dataVal = code.Substring(pos + 1);
                    if (it.Name == dataName)
                    {
                        ToolStripComboBox cb = (ToolStripComboBox)it;
                        cb.SelectedItem = dataVal;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and handles the code only when a prefix is configured and the code starts
        /// with it; otherwise the caller passes the code on as data.
        /// </summary>
        public bool CheckCommand(string code)
        {
            if (ObjectCollections.GeneralProperties.prefixClickButton != "")
            {
                if (code.IndexOf(ObjectCollections.GeneralProperties.prefixClickButton) == 0)
                {
                    HandleClickButton(code);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each NewCode overload does nothing when no tab editor is selected, and command codes are
        /// consumed here instead of reaching the editor.
        /// </summary>
        public override void NewCode(string code, bool ignoreLastScan)
        {
            ControlUserLabel userCtrl = GetCurrentUserControl();
            if (userCtrl != null)
            {
                if (!CheckCommand(code))
                    userCtrl.NewCode(code, ignoreLastScan);
            }
        } // end method Newcode

        public override void NewCode(string code)
        {
            ControlUserLabel userCtrl = GetCurrentUserControl();
            if (userCtrl != null)
            {
                if (!CheckCommand(code))
                    userCtrl.NewCode(code);
            }
        }
        public override void NewCode(string code, string parserName)
        {
            ControlUserLabel userCtrl = GetCurrentUserControl();
            if (userCtrl != null)
            {
                if (!CheckCommand(code))
                    userCtrl.NewCode(code, parserName);

            }
        }

        /// <summary>
        /// Places every registered queue to the right of the tab control and fills the rest of this
        /// control; at width 803 with a 380-wide tab control at x = 0, a queue sits at left 380
        /// with width 423.
        /// </summary>
        public void ResizeQueue()
        {
            foreach (queues que in queues.list)
            {
                lock (queLock)
                {
                    que.Left = this.tabMultiLabel.Right;
                    que.Top = 0;
                    que.Width = this.Width - this.tabMultiLabel.Width;
                    que.Height = this.Height;
                }
            }
        }

        private void ControlMultiLabel_Resize(object sender, EventArgs e)
        {
            ResizeQueue();
        }

        /// <summary>
        /// Falls back to the first page when none is selected. The device comes from the template's
        /// DeviceType: hardware types use the first monitored device of that Type, and
        /// WindowsPrinter uses its default printer or "default". Any other type leaves the device
        /// empty and shows a message.
        /// </summary>
        private void UpdateQueue()
        {
            TabPage page = this.tabMultiLabel.SelectedTab;
            if (page == null)
            {
                if (tabMultiLabel.TabPages.Count > 0)
                    page = (TabPage)tabMultiLabel.TabPages[0];
            }
            if (page == null)
                return;
            if (page.Tag != null)
            {
                Template template = (Template)page.Tag;
                if (template != null)
                {
                    string device = "";
                    switch (template.DeviceType)
                    {
                        case "CassetteMicrowriter":
                        case "PrintMate":
                        case "SlideLaserwriter":
                        case "SlideMicrowriter":
                        case "SlideOnDemandLaserwriter":
                        case "SlideMate":
                            foreach (Device dev in Moniter.thisMoniter.devices)
                            {
                                if (dev.Type == template.DeviceType)
                                {
                                    device = dev.Name;
                                    break;
                                }
                            }
                            break;
                        case "WindowsPrinter":
                            device = template.DefaultPrinter;
                            if (device == "")
                                device = "default";
                            break;
                    }
                    if (device == "")
                    {
                        // currentQueue keeps its previous value in this case.
                        MessageBox.Show("Cannot find device queue for template: " + template.Name);
                    }
                    else
                    {

                        queues que = GetQueue(device);

                        if (que == null)
                        {
                            // A new queue is registered, added and shown, sized like ResizeQueue
                            // does, and then given its columns by LoadQueue.
                            que = new queues(device);
                            queues.Add(que);
                            ShowQueue(que);

                            que.Location = new System.Drawing.Point(424, 0);
                            que.TabIndex = 1;
                            que.Name = device;

                            que.Left = this.tabMultiLabel.Right;
                            que.Top = 0;
                            que.Width = this.Width - this.tabMultiLabel.Width;
                            que.Height = this.Height;
                            LoadQueue(que, template);
                        }

                        if (que != null)
                        {
                            ShowQueue(que);
                        }
                        // Set after showing, so the static helpers now act on this device's queue.
                        currentQueue = que;
                    }
                }
            }
        }

        /// <summary>
        /// Hides every queue child, adds the given one if it is not yet a child, and shows it,
        /// leaving exactly one queue visible.
        /// </summary>
        private void ShowQueue(queues queues)
        {
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                if (control.GetType() == typeof(queues))
                {
                    control.Visible = false;
                }
            }
            if (!this.Controls.Contains(queues))
                this.Controls.Add(queues);
            queues.Visible = true;
        }
        private void tabMultiLabel_SelectedIndexChanged(object sender,System.EventArgs e)
        {
            UpdateQueue();
        }

        /// <summary>
        /// F3, after a Yes, wipes the logged-in user's views and function options and saves; this
        /// local user is a fresh lookup, separate from the field. F4 opens ShowAutos only when a
        /// current template exists.
        /// </summary>
        private void tabMultiLabel_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F3:
                    if (Moniter.thisMoniter.loggedInUsername != "")
                    {
                        User user = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);
                        if (user != null)
                        {
                            string warn = "Clear all configuration for current user?";
                            if (MessageBox.Show(warn, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                user.views.Clear();
                                user.functionOptions.Clear();
                                user.SaveConfig();
                            }
                        }
                    }
                    break;
                case Keys.F4:
                    if (Template.currentTemplate != null)
                    {
                        ShowAutos autos = new ShowAutos();
                        autos.ShowDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// Needs tsbAutoAdd, so DrawMainButtons must have run.
        /// </summary>
        public override bool CanCache()
        {
            return tsbAutoAdd.Enabled;
        }

        public override void SetOutlet(string outlet)
        {
            ControlUserLabel userCtrl = GetCurrentUserControl();
            if (userCtrl != null)
                userCtrl.SetOutlet(outlet);
        }

        /// <summary>
        /// Axis 8 selects collection 1 and any other axis collection 0. Sends ScrollRack with bytes
        /// 1 and the collection number, using 500 * 120 = 60000 as the wait value. A reply other
        /// than 1 reports that no rack was found; if Open fails nothing happens and nothing is
        /// shown.
        /// </summary>
        public void CollectionIndex(Int16 axis)
        {
            byte collectionNum = 0;
            if (axis == 8)
                collectionNum = 1;
            if (ObjectCollections.PrintMate.Open())
            {
                Common.Command cmd = new Common.Command((byte)PrintMate.commands.PMC_ScrollRack);
                cmd.Add((byte)1);
                cmd.Add(collectionNum);
                byte ans = 0;
                ObjectCollections.PrintMate.SendCommandReturnByte(cmd.buffer, (Int32)500 * (Int32)120, ref ans);
                ObjectCollections.PrintMate.Close();

                if (ans != 1)
                {
                    string err = "Error no Rack found!";
                    MessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Same axis-to-collection mapping as CollectionIndex but sends RackEjectLoad, and the
        /// reply byte is not checked.
        /// </summary>
        public void CollectionLoadEject(byte axis)
        {
            if (ObjectCollections.PrintMate.Open())
            {
                byte ans = 0;
                byte collectionNum = 0;
                if (axis == 8)
                    collectionNum = 1;
                Common.Command cmd = new Common.Command((byte)PrintMate.commands.PMC_RackEjectLoad);
                cmd.Add((byte)1);
                cmd.Add(collectionNum);
                ObjectCollections.PrintMate.SendCommandReturnByte(cmd.buffer, (Int32)500 * (Int32)120, ref ans);
                ObjectCollections.PrintMate.Close();
            }
        }

        /// <summary>
        /// Ctrl+Shift+F5 opens a password dialog, and the new admin password is stored and saved
        /// only when the dialog returns OK.
        /// </summary>
        private void ControlMultiLabel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Shift)
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        ObjectEditors.ChangePassword pwd = new ObjectEditors.ChangePassword();
                        if (pwd.ShowDialog() == DialogResult.OK)
                        {
                            Moniter.adminPassword = pwd.Password;
                            Moniter.SaveAll();
                        }
                        break;
                }
            }
        }
    } // end class ControlMultiLabel
} // end namespace melroTia
