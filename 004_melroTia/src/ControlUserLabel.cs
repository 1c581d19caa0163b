/*
 * A Windows Forms control that builds an input panel for one label template and turns scanned or
 * typed codes into label records. The constructor finds the template's device, reads its hopper,
 * outlet and quantity limits, and calls InitInputs. InitInputs creates the input rows and then
 * restores saved values through LoadItems. NewCode handles command codes, runs a parser that fills
 * the inputs, may switch to another template through the toolbar combo box, and calls doAdd when
 * auto-add is on. doAdd writes one or more records through AddRecord and moves the auto-increment
 * ranges on. The parsing flag makes the edit handlers do nothing while UpdateParser writes into
 * the controls, and static lock-guarded properties hold template-change state shared by all
 * instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using Common;
using ObjectCollections;
using System.Data.SqlClient;
using System.Threading;


namespace melroTia {
/// <summary>
/// The layout cursor x and y, the client panel and the row helpers (AddLabel, AddTextBox,
/// AddComboBox, AddAutoInc, GetControl) come from the base class.
/// </summary>
public class ControlUserLabel :  myClient {

	/// <summary>
	/// Signature of the hook CheckCommand falls back to; returning true marks the code as a
	/// command, so NewCode neither parses nor adds it.
	/// </summary>
	public delegate bool CheckButton_CallBackType(string Code);
	/// <summary>
	/// Static state is shared by every instance, and each value has its own lock so readers on
	/// other threads see a consistent value.
	/// </summary>
	private static bool changingTemplate = false;
	private static object changingTemplateLock = new object();
	private static object templateChangedLock = new object();
	private static bool templateChanged = false;
	private static object templateCodeLock = new object();
	private static string templateCode = "";
	private static string parserName = "";

	public static bool ChangingTemplate
	{
		get { lock (changingTemplateLock) { return changingTemplate; } }
		// Any real change, true to false included, sets TemplateChanged; nothing here clears it
		// again.
		set { lock (changingTemplateLock) { if (changingTemplate != value) TemplateChanged = true;  changingTemplate = value; } }
	}

	public static bool TemplateChanged
	{
		get { lock (templateChangedLock) { return templateChanged; } }
		set { lock (templateChangedLock) { templateChanged = value; } }
	}

	public static string TemplateCode
	{
		get { lock (templateCodeLock) { return templateCode; } }
		set { lock (templateCodeLock) { templateCode = value; } }
	}

	public static string ParserName
	{
		// Guarded by the same lock as TemplateCode rather than a lock of its own.
		get { lock (templateCodeLock) { return parserName; } }
		set { lock (templateCodeLock) { parserName = value; } }
	}

	private System.ComponentModel.IContainer components = null;

	/// <summary>
	/// Must be assigned before any code reaches CheckCommand, which calls it with no null check.
	/// </summary>
	public CheckButton_CallBackType CheckButton_Delegate = null;

	/// <summary>
	/// Polled every 250 ms to keep the Print/Stop toolbar button in step with the queue state.
	/// </summary>
	public System.Windows.Forms.Timer tmrCheckPrinting = new System.Windows.Forms.Timer();

	public const int TAB_SESSION = 0;
	public const int TAB_PRINT = 1;
	public const int TAB_PRINTED = 2;
	public const int TAB_DELETED = 3;

	/// <summary>
	/// Item index where UpdateParser stores the active parser's name.
	/// </summary>
	public const int USER_BUTTON_INDEX = 7;

	/// <summary>
	/// The toggle methods compare these against the button Tag after ToUpper, so they must stay
	/// upper case.
	/// </summary>
	private const string IMG_ON = "AUTOADDON32.PNG";
	private const string IMG_OFF = "AUTOADDOFF32.PNG";
	private const string IMG_PON = "AUTOPRINTON32.PNG";
	private const string IMG_POFF = "AUTOPRINTOFF32.PNG";

	public ToolStripButton startStop = null;
	public ToolStripComboBox tscb = null;
	public User user = null;
	public FunctionLabWriter function = null;
	public Parser parser = null;
	public Device device = null;
	public Template template = null;
	/// <summary>
	/// Auto-increment groups built from the template's auto fields; InitInputs rebuilds them from
	/// scratch.
	/// </summary>
	public AutoGroupCollection abc = new AutoGroupCollection();
	/// <summary>
	/// True only while UpdateParser writes parsed values into the controls; the edit handlers
	/// return early while it is set.
	/// </summary>
	public bool parsing = false;
	/// <summary>
	/// Code text of the previous add; doAdd compares against it to choose between new-code and
	/// same-code increment rules.
	/// </summary>
	public string lastCode = "";
	public int deviceMaxQuantity = 0;
	public string [] deviceHoppers = null;
	public string [] deviceOutlets = null;
	public bool changed = false;
	/// <summary>
	/// Value a control held when it gained focus; TextLeave compares against it to detect a real
	/// edit.
	/// </summary>
	public string fromText = "";
	public Image imgEdit = null;
	public Image imgForward = null;
	public Image imgBack = null;
	public int sameCodeCount = 0;
	private System.Windows.Forms.GroupBox grpItems;
	private System.Windows.Forms.Panel pnlItems;
	private System.Windows.Forms.GroupBox grpInputs;
	private System.Windows.Forms.GroupBox grpCode;
	private TextBox txtCode;
	private System.Windows.Forms.Timer tmrTemplateChange;
	/// <summary>
	/// Read by tmrTemplateChange_Tick to resubmit a code with its parser name.
	/// </summary>
	private string retryAfterTemplateChangeCode = "";
	private string retryAfterTemplateChangeParserName = "";



	/// <summary>
	/// tmrCheckPrinting is not created through the components container, so it has to be disposed
	/// here separately.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		if (disposing) tmrCheckPrinting.Dispose();
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer layout: a code box above a scrolling item panel inside one group box;
	/// tmrTemplateChange is set to 50 ms but is not started here.
	/// </summary>
	private void InitializeComponent() {
		this.components = new System.ComponentModel.Container();
		this.grpItems = new System.Windows.Forms.GroupBox();
		this.pnlItems = new System.Windows.Forms.Panel();
		this.grpInputs = new System.Windows.Forms.GroupBox();
		this.grpCode = new System.Windows.Forms.GroupBox();
		this.txtCode = new System.Windows.Forms.TextBox();
		this.tmrTemplateChange = new System.Windows.Forms.Timer(this.components);
		this.grpItems.SuspendLayout();
		this.grpInputs.SuspendLayout();
		this.grpCode.SuspendLayout();
		this.SuspendLayout();
		// 
		// grpItems
		// 
		this.grpItems.Controls.Add(this.pnlItems);
		this.grpItems.Location = new System.Drawing.Point(6, 75);
		this.grpItems.Name = "grpItems";
		this.grpItems.Size = new System.Drawing.Size(360, 421);
		this.grpItems.TabIndex = 0;
		this.grpItems.TabStop = false;
		this.grpItems.Text = "Items";
		// 
		// pnlItems
		// 
		this.pnlItems.AutoScroll = true;
		this.pnlItems.Dock = System.Windows.Forms.DockStyle.Fill;
		this.pnlItems.Location = new System.Drawing.Point(3, 16);
		this.pnlItems.Name = "pnlItems";
		this.pnlItems.Size = new System.Drawing.Size(354, 402);
		this.pnlItems.TabIndex = 0;
		// 
		// grpInputs
		// 
		this.grpInputs.Controls.Add(this.grpItems);
		this.grpInputs.Controls.Add(this.grpCode);
		this.grpInputs.Location = new System.Drawing.Point(0, 0);
		this.grpInputs.Margin = new System.Windows.Forms.Padding(0);
		this.grpInputs.Name = "grpInputs";
		this.grpInputs.Padding = new System.Windows.Forms.Padding(0);
		this.grpInputs.Size = new System.Drawing.Size(407, 518);
		this.grpInputs.TabIndex = 1;
		this.grpInputs.TabStop = false;
		this.grpInputs.Text = "Inputs";
		// 
		// grpCode
		// 
		this.grpCode.Controls.Add(this.txtCode);
		this.grpCode.Location = new System.Drawing.Point(6, 19);
		this.grpCode.Name = "grpCode";
		this.grpCode.Size = new System.Drawing.Size(360, 50);
		this.grpCode.TabIndex = 2;
		this.grpCode.TabStop = false;
		this.grpCode.Text = "Code";
		// 
		// txtCode
		// 
		this.txtCode.BackColor = System.Drawing.Color.LightYellow;
		this.txtCode.Location = new System.Drawing.Point(9, 18);
		this.txtCode.Name = "txtCode";
		this.txtCode.Size = new System.Drawing.Size(340, 20);
		this.txtCode.TabIndex = 0;
		this.txtCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCode_KeyPress);
		// 
		// tmrTemplateChange
		// 
		this.tmrTemplateChange.Interval = 50;
		this.tmrTemplateChange.Tick += new System.EventHandler(this.tmrTemplateChange_Tick);
		// 
		// ControlUserLabel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.SystemColors.ControlLight;
		this.Controls.Add(this.grpInputs);
		this.Name = "ControlUserLabel";
		this.Size = new System.Drawing.Size(783, 539);
		this.Load += new System.EventHandler(this.ControlUserLabel_Load);
		this.Leave += new System.EventHandler(this.ControlUserLabel_Leave);
		this.Resize += new System.EventHandler(this.UserLabelControl_Resize);
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ControlUserLabel_KeyDown);
		this.grpItems.ResumeLayout(false);
		this.grpInputs.ResumeLayout(false);
		this.grpCode.ResumeLayout(false);
		this.grpCode.PerformLayout();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Linear scan of the monitor's devices that returns the first match by type, or null when none
	/// matches.
	/// </summary>
	public Device FindFirstOfType(string deviceType)
	{
		foreach (Device d in Moniter.thisMoniter.devices) {
			if (d.Type == deviceType) return d;
		}

		return null;
	}

	/// <summary>
	/// Order matters: InitializeComponent creates pnlItems before it becomes client, and device
	/// data must be read before InitInputs lays out rows that depend on it.
	/// </summary>
	public ControlUserLabel(Template _template, ToolStripComboBox _tscb)		{
	    // The InitializeComponent() call is required for Windows Forms designer support.
		InitializeComponent();
		tscb = _tscb;

		grpInputs.Dock = System.Windows.Forms.DockStyle.Fill;

		// The logged-in user holds the per-function options that AutoAdd, AutoPrint, SaveItems and
		// LoadItems read and write.
		user = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);

		// Image.FromFile throws if any of these images is missing from the images folder.
		imgEdit = Image.FromFile(myConstants.folderImages + "edit16.png");

		imgForward = Image.FromFile(myConstants.folderImages + "forward16.png");

		imgBack = Image.FromFile(myConstants.folderImages + "back16.png");

		client = pnlItems;
		this.Dock = DockStyle.Fill;
		template = _template;
		// Publishes the template statically as well as keeping it on the instance.
		Template.currentTemplate = _template;
		function = (FunctionLabWriter)FunctionBase.currentFunction;

		// Locate device

		if (template.DeviceType != "WindowsPrinter") {
			device = FindFirstOfType(template.DeviceType);

			// Returning here leaves the inputs unbuilt and the printing timer unstarted.
			if (device == null)	{
				string s = "Cannot find any devices of type: " + template.DeviceType;
				MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		}

		DeviceCassetteMicrowriter dcmw;
		DeviceSlideLaserwriter dslw;
		DevicePrintMate dpm;
		DeviceSlideMicrowriter dsmw;
		DeviceSlidemate dsm;

		// Fills hopper, outlet and quantity limits by device type; for example WindowsPrinter gets
		// 10 quantity choices and no hoppers. A type not listed keeps deviceMaxQuantity at 0, so
		// the Quantity box gets no entries.
		switch (template.DeviceType) {
			case "CassetteMicrowriter":
				dcmw = (DeviceCassetteMicrowriter)device;
				deviceHoppers = dcmw.GetHoppers(false);
				deviceMaxQuantity = dcmw.MaxQuantity;
				break;

			case "WindowsPrinter":
				deviceMaxQuantity = 10;
				break;

			case "SlideLaserwriter":
				dslw = (DeviceSlideLaserwriter)device;
				deviceHoppers = dslw.GetHoppers(false);
				deviceOutlets = dslw.GetOutlets();
				deviceMaxQuantity = dslw.MaxQuantity;
				break;

			case "PrintMate":
				dpm = (DevicePrintMate)device;
				// PrintMate is refilled before its hoppers are read.
				dpm.Refill();
				deviceHoppers = dpm.GetHoppers(false);
				deviceOutlets = dpm.GetOutlets();
				deviceMaxQuantity = dpm.MaxQuantity;
				break;

			case "SlideMicrowriter":
			case "SlideOnDemandLaserwriter":
				dsmw = (DeviceSlideMicrowriter)device;
				deviceHoppers = dsmw.GetHoppers(false);
				deviceMaxQuantity = dsmw.MaxQuantity;
				break;

			case "SlideMate":
				dsm = (DeviceSlidemate)device;
				deviceMaxQuantity = dsm.MaxQuantity;
				break;
		}

		// Runs after the switch because it reads deviceHoppers, deviceOutlets and
		// deviceMaxQuantity.
		InitInputs();

		tmrCheckPrinting.Interval = 250;
		tmrCheckPrinting.Start();
		tmrCheckPrinting.Tick += new EventHandler(tmrCheckPrinting_Tick);
	}

	/// <summary>
	/// Swaps the shared toolbar button between Stop and Print each tick, depending on whether the
	/// queues report printing.
	/// </summary>
	private void tmrCheckPrinting_Tick(object sender, EventArgs e)
	{
		if (queues.GetPrinting())
			SetStopPrint();
		else
			SetToPrint();
	}

	/// <summary>
	/// Takes a snapshot of the control's value on focus. It is skipped during parsing so
	/// programmatic writes don't replace the snapshot.
	/// </summary>
	public void TextEnter(object sender)
	{
		if (parsing)
			return;

		// An exact type test, so a TextBox subclass falls into the ComboBox branch and records "".
		if (sender.GetType() == typeof(TextBox)) {
			TextBox txt = (TextBox)sender;
			fromText = txt.Text;
		} else {
			ComboBox cb = sender as ComboBox;
			fromText = (cb != null && cb.SelectedItem != null) ? cb.SelectedItem.ToString() : "";
		}
	}

	public void txt_Enter(object sender, EventArgs e)
	{
		TextEnter(sender);
	}

	public void txt_Leave(object sender, EventArgs e)
	{
		TextLeave(sender);
	}

	/// <summary>
	/// Turns an edit into item and auto-range updates. The item name is the control name with any
	/// txtFrom, txtTo, cbFrom or cbTo prefix removed, and b is false for the To side; for example
	/// "txtToBatch" gives n "Batch" and b false, while a plain box named after its item keeps its
	/// name.
	/// </summary>
	public void TextLeave(object sender)
	{
		if (parsing)
			return;

		Control ctrl = (Control)sender;
		TextBox cTB = null;
		ComboBox cCB = null;
		string s = "";
		string n = "";
		bool b = true;

		if (sender.GetType() == typeof(TextBox)) {
			cTB = (TextBox)sender;
			s = cTB.Text;
			n = cTB.Name;

			if (n.IndexOf("txtFrom") == 0) n = n.Replace("txtFrom", "");
			else if (n.IndexOf("txtTo") == 0) {
				b = false;
				n = n.Replace("txtTo", "");
			}
		} else {
			cCB = sender as ComboBox;
			// A combo box with no selection is ignored entirely.
			if (cCB != null && cCB.SelectedItem != null) {
				s = cCB.SelectedItem.ToString();
				n = cCB.Name;

				if (n.IndexOf("cbFrom") == 0) n = n.Replace("cbFrom", "");
				else if (n.IndexOf("cbTo") == 0) {
					b = false;
					n = n.Replace("cbTo", "");
				}
			} else return;
		}

		AutoInc ai = abc.GetAutoInc(n);

		// Controls with no active auto range fall through to the plain-item branch.
		if (ai != null && ai.use) {
			// Input longer than the range width is cut; with length 4, "12345" becomes "1234" and
			// focus goes back to the box.
			if (s.Length > ai.length) {
				s = s.Substring(0, ai.length);
				if (cTB != null) cTB.Text = s;
				ctrl.Focus();
			}

			if (b)
			{
				// A changed From collapses the range to one value (To equals From), then saves,
				// recomputes quantity and reparses.
				if (fromText != s)
				{
					// Make toStart and fromStart match start and end of new string - use wherever From has changed
					ai.fromStart = ai.From;
					Item.SetValue(n, ai.fromStart);
					ai.To = ai.From; ai.toStart = ai.To; changed = true;

					SaveItems();
                                        UpdateQuantityFromTo();
					UpdateParser();
				}

				// For a linked range, every other member of the link takes the same From and is
				// also collapsed to a single value.
				if (ai.link != "")
				{
					AutoGroup grpA = abc.Get(ai.group);
					
					if (grpA != null) {
						foreach (AutoBase ab in grpA.abc.list) {
							if (ab.name == ai.link) {
								AutoLink al = (AutoLink)ab;

								foreach (AutoInc ai2 in al.aic.list) {
									if (ai2 != ai) {
										// Make toStart and fromStart match start and end of new string - use wherever From has changed
										ai2.From = ai.From; ai2.fromStart = ai2.From;
										Item.SetValue(n, ai2.fromStart);
										ai2.To = ai2.From; ai2.toStart = ai2.To; changed = true;
									}
								}

								break;
							}
						}
					}
				}
			} else {	// TO
				// Four To cases: equal to From only refreshes quantity; empty From takes To's
				// value; empty To takes From's value; otherwise To is checked to lie at or above
				// From. Only the last case reparses.
				string saveFrom = ai.From;

				string sAfter = s;

				ai.toStart = s;
				ai.fromStart = ai.From;

				if (saveFrom == sAfter)
				{
					UpdateQuantityFromTo();
				}
				else if (saveFrom == "")
				{
					// To specified, From not specified
					ai.From = sAfter;
				}
				else if (sAfter == "")
				{
					ai.To = saveFrom;
				}
				else
				{
					// Check ai.To >= ai.From
					bool got = false;

					// Steps a copy of To down with Dec until it equals From. The loop stops when
					// Dec returns true or the copy becomes empty; if From was never met, To
					// collapses to From and focus returns to the box.
					while (!ai.Dec(ref sAfter) && sAfter != "")
					{
						if (saveFrom == sAfter)
						{
							got = true;
							break;
						}
					}

					if (!got)
					{
						ai.To = ai.From;
						ctrl.Focus();
					}

					UpdateQuantityFromTo();
					UpdateParser();
				}
			}

		} else {
			// Plain item: only a real change is stored, and the global setting may then reset
			// every range's To back to its From.
			if (fromText != s)
			{
				Item.SetValue(n, s); changed = true;

				if (GeneralProperties.resetAutosAfterUserItemChange)
					abc.SetAllTosToFrom();

				UpdateQuantityFromTo();
				UpdateParser();
			}
		}
	}

	/// <summary>
	/// Both arrow buttons move the To end of the range: the From button steps To down and the To
	/// button steps it up. The item name comes from the button name with the btnFrom or btnTo
	/// prefix removed.
	/// </summary>
	public void btn_Click(object sender, EventArgs e)
	{
		Button btn = (Button)sender;

		bool isFrom = true;
		string n = btn.Name;

		if (n.IndexOf("btnFrom") == 0) n = n.Replace("btnFrom", "");
		else if (n.IndexOf("btnTo") == 0) {
			n = n.Replace("btnTo", "");
			isFrom = false;
		}

		AutoInc ai = abc.GetAutoInc(n);

		if (ai != null) {
			if (isFrom) {
                                // An empty To is seeded from From first; if From is empty too,
                                // nothing is stepped.
                                if (ai.To == "") ai.To = ai.From;

				if (ai.To != "")
				{
					ai.DecTo();
					ai.toStart = ai.To;
				}

				// Linked ranges step their To the same way so the members stay in line.
				if (ai.link != "") {
					AutoGroup aG = abc.Get(ai.group);
					if (aG != null) {
						foreach (AutoBase ab in aG.abc.list) {
							if (ab.name == ai.link) {
								AutoLink aL = (AutoLink)ab;
								
								foreach (AutoInc ai2 in aL.aic.list) {
									if (ai2 != ai)
									{
                                                                                if (ai2.To == "") ai2.To = ai2.From;

										if (ai2.To != "")
										{
											ai2.DecTo();
											ai2.toStart = ai2.To;
										}
									}
								}

								break;
							}
						}
					}
				}
			} else {
                                if (ai.To == "") ai.To = ai.From;

				if (ai.To != "")
				{
					ai.IncTo();
					ai.toStart = ai.To;
					ai.fromStart = ai.From;
				}

				if (ai.link != "") {
					AutoGroup aG = abc.Get(ai.group);
					if (aG != null) {
						foreach (AutoBase ab in aG.abc.list) {
							if (ab.name == ai.link) {
								AutoLink aL = (AutoLink)ab;
								
								foreach (AutoInc ai2 in aL.aic.list) {
									if (ai2 != ai)
									{
                                                                                if (ai2.To == "") ai2.To = ai2.From;

										if (ai2.To != "")
										{
											ai2.IncTo();
											ai2.toStart = ai2.To;
										}
									}
								}

								break;
							}
						}
					}
				}
			}

			UpdateQuantityFromTo();
			UpdateParser();
		}
	}

	/// <summary>
	/// The combo's name is the item name. A change to Quantity is stored but does not recompute
	/// quantity or reparse.
	/// </summary>
	public void cb_Changed(object sender, EventArgs e)
	{
		if (parsing)
			return;

		ComboBox cb = (ComboBox)sender;
		if (cb != null && cb.SelectedItem != null) {
			Item.SetValue(cb.Name, cb.SelectedItem.ToString()); changed = true;

			if (cb.Name != "Quantity")
			{
				UpdateQuantityFromTo();
				UpdateParser();
			}
		}
	}

	/// <summary>
	/// When auto ranges exist, the Quantity box shows the number of labels they produce and is
	/// locked above 1; for example a count of 5 shows "5" disabled, and a count of 1 leaves it open
	/// for the user. doAdd reads this Enabled state to pick its counting rule.
	/// </summary>
	public void UpdateQuantityFromTo()
	{
		if (abc.HasGotAutos()) {
			ComboBox cb = (ComboBox)GetControl("Quantity");
			if (cb == null) return;

			int quant = abc.GetCount();
			cb.Text = quant.ToString();


			if (quant > 1) cb.Enabled = false;
			else cb.Enabled = true;
		}
	}

	/// <summary>
	/// Lays out rows 30 pixels apart, each a label at x 5 and an input at x 130. The order is
	/// Hopper (not for WindowsPrinter or SlideMate), Outlet (PrintMate and SlideLaserwriter only),
	/// Quantity, function items, ordered non-auto fields, then auto ranges. After that LoadItems
	/// restores saved values, and list ranges left empty take their first entry.
	/// </summary>
	public void InitInputs()
	{
		if (function == null || template == null ) return;

		y = 5;
		abc.list.Clear();

		TextBox txt = null;
		ComboBox cbo = null;
		Button btn = null;
		CheckBox chk = null;

		if (template.DeviceType != "WindowsPrinter" && template.DeviceType != "SlideMate") {
			x = 5; y += 3;
			chk = AddLabel("Hopper", 120, true);
			chk.Checked = false;
			chk.Enabled = false;
			chk.CheckedChanged += new System.EventHandler(chk_CheckedChanged);
			chk.Click += new System.EventHandler(chk_Click);
			y -= 3;
			x = 130;

			string index = "";
			// deviceHoppers must be set for every device type reaching here; the constructor sets
			// it for the microwriter, laserwriter and PrintMate types.
			if (deviceHoppers.GetLength(0) > 0) index = deviceHoppers[0];

			cbo = AddComboBox("Hopper", deviceHoppers, index, 140);
			
			// Makes sure a hopper is selected when the combo has items but none matched.
			if (cbo.Items.Count > 0 && cbo.SelectedIndex == -1) 
				cbo.SelectedIndex = 0;
			
			cbo.SelectedValueChanged += new System.EventHandler(this.cb_Changed);
			y += 30;

			switch (template.DeviceType) {
				case "PrintMate":
				case "SlideLaserwriter":
					x = 5; y += 3;
					chk = AddLabel("Outlet", 120, true);
					chk.Checked = false;
					chk.Enabled = false;
					chk.CheckedChanged += new System.EventHandler(chk_CheckedChanged);
					chk.Click += new System.EventHandler(chk_Click);
					y -= 3;
					x = 130;

					// Requires at least one outlet, since the first one is taken as the default.
					cbo = AddComboBox("Outlet", deviceOutlets, deviceOutlets[0], 140);
					cbo.SelectedValueChanged += new System.EventHandler(this.cb_Changed);
					y += 30;
					break;
			}
		}

		// Add Quantity

		x = 5; y += 3;
		chk = AddLabel("Quantity", 120, true);
		chk.Checked = false;
		chk.Enabled = false;
		chk.CheckedChanged += new System.EventHandler(chk_CheckedChanged);
		chk.Click += new System.EventHandler(chk_Click);
		y -= 3;
		x = 130;
		ArrayList al = new ArrayList();
		// Offers "1" up to deviceMaxQuantity; the DropDown style still lets any number be typed,
		// which GetQuantity parses.
		for (int i = 1; i <= deviceMaxQuantity; i++) al.Add(i.ToString());
		cbo = AddComboBox("Quantity", al, "1", 140);
		cbo.SelectedValueChanged += new System.EventHandler(this.cb_Changed);
		cbo.DropDownStyle = ComboBoxStyle.DropDown;
		y += 30;

		foreach (FunctionItem fi in function.Items)
		{
			Item i = (Item)Item.list.FromID(fi.itemID);

			x = 5; y += 3;
			chk = AddLabel(i.Name, 120, true);
			chk.CheckedChanged += new System.EventHandler(chk_CheckedChanged);
			chk.Click += new System.EventHandler(chk_Click);
			y -= 3;
			x = 130;

			switch (i.ControlType) {
				case "EditBox":
					txt = AddTextBox(i.Name, false, 140);
					txt.Text = i.DefaultVal;
					txt.Leave += new EventHandler(txt_Leave);
					txt.Enter += new EventHandler(txt_Enter);
					Item.SetValue(i.Name, i.DefaultVal);
					break;

				case "DropDown":
					cbo = AddComboBox(i.Name, i.Data, i.DefaultVal, 140);
					cbo.SelectedValueChanged += new System.EventHandler(this.cb_Changed);
					Item.SetValue(i.Name, i.DefaultVal);
					break;
			}

			// Move y down
			y += 30;
		}

		// Fields - place input and readonly fields that are not auto, by fieldOrder

		ArrayList afieldOrder = new ArrayList();

		// Get all non-auto input and readonly fields

		foreach (field f in template.fields) {
			if (f.UserInput == "Normal" || f.UserInput == "ReadOnly") {
				// Auto fields are excluded here; they get their own range rows further down.
				if (f.Auto == "No" && f.ai == null)
					afieldOrder.Add(f);
			}
		}

		// Now sort them

		ArrayList fOrdered = new ArrayList();

		// Selection sort by fieldOrder: the smallest remaining order is picked each pass, and ties
		// keep the earlier field because the test is strict; orders 3, 1, 2 come out 1, 2, 3.
		while (afieldOrder.Count > 0) {
			field f_min = (field)afieldOrder[0];

			foreach (field f in afieldOrder) {
				if (f.fieldOrder < f_min.fieldOrder)
					f_min = f;
			}

			fOrdered.Add(f_min);
			afieldOrder.Remove(f_min);
		}

		foreach (field f in fOrdered) {
			Item i = (Item)Item.list.FromID(f.itemID);

			// Fields whose item can't be found get no row.
			if (i == null) {
				continue;
			}

			x = 5; y += 3;
			chk = AddLabel(i.Name, 120, true);
			chk.CheckedChanged += new System.EventHandler(chk_CheckedChanged);
			chk.Click += new System.EventHandler(chk_Click);
			y -= 3;
			x = 130;

			switch (i.ControlType) {
				case "EditBox":
					txt = AddTextBox(i.Name, false, 140);
					txt.Leave += new EventHandler(txt_Leave);
					txt.Enter += new EventHandler(txt_Enter);
					Item.SetValue(i.Name, i.DefaultVal);

					// A read-only field shows the template's fixed text instead of the item
					// default, and the item value is set again with that text.
					if (f.UserInput == "ReadOnly") {
						i.DefaultVal = f.Text;
						txt.ReadOnly = true;		// Need thi otherwise visible edit box scrolls
					}

					Item.SetValue(i.Name, i.DefaultVal);
					txt.Text = i.DefaultVal;
					break;

				case "DropDown":
					cbo = AddComboBox(i.Name, i.Data, i.DefaultVal, 140);
					cbo.SelectedValueChanged += new System.EventHandler(this.cb_Changed);
					Item.SetValue(i.Name, i.DefaultVal);
					break;
			}

			// Move y down
			y += 30;
		}

		// Create AutoIncs

		abc.list.Clear();

		foreach (field f in template.fields)
		{
			if (f.Auto == "Yes" && f.ai != null) {
				abc.Add(f.ai);
			}
		}

		// InitOrders runs on every group before any group's items are read for layout.
		foreach (AutoGroup ag in abc.list)
			ag.InitOrders();

		foreach (AutoGroup ag in abc.list) {
			AutoBaseCollection agi = ag.GetGroupItems();

			// A standalone range gets one row; a link gets a row for its first member only, and
			// the other members follow it through the link handling in TextLeave and btn_Click.
			foreach (AutoBase ab in agi.list) {
				if (ab.GetType() == typeof(AutoInc)) {
					AutoInc ai = (AutoInc)ab;

					chk = AddAutoInc(ai, "", "", 140);
					chk.CheckedChanged += new System.EventHandler(chk_CheckedChanged);

					if (ai.IncrementType == "IncFromTo") {
						txt = ai.txtFrom;
						txt.Leave += new EventHandler(txt_Leave);
						txt.Enter += new EventHandler(txt_Enter);
						
						txt = ai.txtTo;
						txt.Leave += new EventHandler(txt_Leave);
						txt.Enter += new EventHandler(txt_Enter);
					} else {
						cbo = ai.cbFrom;
						cbo.Leave += new EventHandler(txt_Leave);
						
						cbo = ai.cbTo;
						cbo.Leave += new EventHandler(txt_Leave);
					}

					btn = ai.btnFrom;
					btn.Click += new System.EventHandler(btn_Click);
					btn = ai.btnTo;
					btn.Click += new System.EventHandler(btn_Click);

					// Move y down
					y += 30;
				} else if (ab.GetType() == typeof(AutoLink)) {
					AutoLink aLink = (AutoLink)ab;

					bool got = false;

                                        Icon imgLink = new Icon(myConstants.folderImages + "chain.ico");

					foreach (AutoInc ai in aLink.aic.list) {
						if (!got) {
							chk = AddAutoInc(ai, "", "", 140);
							chk.CheckedChanged += new System.EventHandler(chk_CheckedChanged);

							if (ai.IncrementType == "IncFromTo") {
								txt = ai.txtFrom;
								txt.Leave += new EventHandler(txt_Leave);
								txt.Enter += new EventHandler(txt_Enter);

								txt = ai.txtTo;
								txt.Leave += new EventHandler(txt_Leave);
								txt.Enter += new EventHandler(txt_Enter);
							} else {
								cbo = ai.cbFrom;
								cbo.Leave += new EventHandler(txt_Leave);
								
								cbo = ai.cbTo;
								cbo.Leave += new EventHandler(txt_Leave);
							}

							btn = ai.btnFrom;
							btn.Click += new System.EventHandler(btn_Click);
							btn = ai.btnTo;
							btn.Click += new System.EventHandler(btn_Click);

							// Move y down
							y += 30;
							got = true;
						}
					}
				}
			}

		}

		// Must come after every control exists, because restored values are found by control name.
		LoadItems();

		// Now make sure From and/or To's are set - if increment through list, may have been cleared - set it to first item instead

		foreach (AutoGroup ag in abc.list) {
			foreach (AutoBase ab in ag.abc.list) {
				if (ab.GetType() == typeof(AutoInc)) {
					AutoInc ai = (AutoInc)ab;

					// A ThroughList range with an empty From starts at the first list entry with
					// To equal to From, and the change is pushed to the item, the quantity and the
					// parser.
					if (ai.IncrementType == "ThroughList") {
						if (ai.From == "") {
							if (ai.IncList.Length > 0) {

								ai.From = ai.IncList[0]; 
								ai.fromStart = ai.From;
                                                                Item.SetValue(ai.name, ai.fromStart);
								ai.To = ai.From; ai.toStart = ai.To;
								UpdateQuantityFromTo();
								UpdateParser();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The checkbox name is "chk" followed by the field name, so Substring(3) gives the field. Any
	/// exception in the lookup or cast is swallowed, and the click then changes nothing.
	/// </summary>
	private void chk_CheckedChanged(object sender, EventArgs e)
	{
		try
		{
			CheckBox chk = (CheckBox)sender;
			string shortName = chk.Name.Substring(3);
			field f = (field)template.fields.FromName(shortName);

			// Locate AutoInc
			if (f.Auto == "Yes" && f.ai != null)
			{
				// An unticked range stops counting toward the label quantity.
				f.ai.use = chk.Checked;

				UpdateQuantityFromTo();
			}
		} catch {
		}
	}

	private void chk_Click(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Builds one record in the static item store and queues it. Order: timestamp, template, hopper
	/// and outlet, non-barcode fields, then barcodes, then an overlap check before queuing.
	/// </summary>
	public void AddRecord(System.DateTime dt)	{
		// Set Time Stamp - as it takes a while for the code to get run - parsers may create Date and Time fields that will be 
		// different to those in other scans in a quantity run, so we have to ensure they are all equal using this
		Item.SetValue("TimeStamp", dt.Ticks.ToString());

		// Save the defaults
		Item.SetValue("Template", template.Name);

		Template.currentTemplate = template;
		ComboBox cbo;

		switch (template.DeviceType) {
			case "WindowsPrinter":
			case "SlideMate":
				break;

			case "PrintMate":
			case "SlideLaserwriter":
				cbo = (ComboBox)GetControl("Hopper");
				// Assumes a hopper is selected; doAdd checks this before adding.
				if (cbo != null) Item.SetValue("Hopper", cbo.SelectedItem.ToString());

				cbo = (ComboBox)GetControl("Outlet");
				if (cbo != null) {
					// A missing outlet stops the add before any field value is written, so no
					// record is queued.
					if (cbo.SelectedIndex == -1) {
						string s = "Please select an outlet.";
						MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					Item.SetValue("Outlet", cbo.SelectedItem.ToString());
				}
				break;

			default:
				cbo = (ComboBox)GetControl("Hopper");
				if (cbo != null) {
					Item.SetValue("Hopper", cbo.SelectedItem.ToString());
				}

				break;
		}

		// Get fields data - non-barcode

		foreach (field f in template.fields) {
			if (!f.Barcode.IsBarcode()) {
				CheckBox chk = (CheckBox)GetControl("chk" + f.Name);

                                // An unticked field is written as empty; a field without a
                                // checkbox counts as ticked.
                                if (chk != null && !chk.Checked) {
					Item.SetValue(f.Name, "");
				} else {
					f.unformattedValue = "";

					// Auto fields use the range's current From as their value.
					if (f.Auto == "Yes" && f.ai != null) {
						// Use start only (i.e. we already moved item along, so use old start instead)
						f.unformattedValue = f.ai.From;
					} else {
						Control ctrl = GetControl(f.Name);

						if (ctrl != null) {
							if (ctrl.GetType() == typeof(ComboBox)) {
								cbo = (ComboBox)ctrl;
								if (cbo.SelectedIndex > -1)
									f.unformattedValue = cbo.SelectedItem.ToString();
							} else if (ctrl.GetType() == typeof(TextBox)) {
								TextBox txt = (TextBox)ctrl;
								f.unformattedValue = txt.Text;
							}
						}
					}

					Item.SetValue(f.Name, f.FormatVal(f.unformattedValue));
				}
			}
		}

		// Now do barcodes

		foreach (field f in template.fields) {
			// Barcodes are filled only after all the other fields have been written.
			if (f.Barcode.IsBarcode()) {

				string unformattedData = f.Barcode.GetParsedData(template);
				Item.SetValue(f.Name, unformattedData);
			}
		}

		// Check for overlap

		if (IsOverlapped()) {			
			string s = "Fields are overlapping!\n\nThis label will NOT be added to the Session or Print queue.";
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		} else {
			// Add to session or to print queue

			if (AutoPrint) {
				ControlMultiLabel.AddRecord(1);
			} else {
				ControlMultiLabel.AddRecord(0);
				ControlMultiLabel.ToTop(0);
			}
		}

		System.Threading.Thread.Sleep(50);	// A short delay so TimeStamp and RecordNumber won't be repeated
	}


	/// <summary>
	/// Builds the current record, renders each field to get its size, and reports true on the first
	/// pair of boxes that overlap. Templates that are not lblTemplate always pass.
	/// </summary>
	public bool IsOverlapped()
	{
		Common.itemVal iv = Item.GetRecord(true);
		Item.ConvertIDToNames(iv);

		string templateName = iv.GetVal("Template");
		Template t = (Template)Template.list.FromName(templateName);

		if (t is lblTemplate)
		{
			List<System.Drawing.RectangleF> aField = new List<System.Drawing.RectangleF>();
			Bitmap bmpTest = null;

			foreach (lblField f in t.fields)
			{
				switch (t.DeviceType)
				{
					case "PrintMate":
						bmpTest = f.GetBitmap(iv, Color.White, true, false, 180);
						break;

					case "SlideMate":
						bmpTest = f.GetBitmap(iv, Color.White, true, false, 300);
						break;

					default:
						bmpTest = f.GetLabelBitmap(iv, Color.White, false, true);
						break;
				}

				// For any rotation other than 0 or 180 the bitmap's sides are swapped; a 50 by 20
				// field turned 90 degrees takes a 20 by 50 box.
				if (f.Rotation == 0 || f.Rotation == 180)
					aField.Add(new System.Drawing.RectangleF(f.Left, f.Top, bmpTest.Width, bmpTest.Height));
				else
					aField.Add(new System.Drawing.RectangleF(f.Left, f.Top, bmpTest.Height, bmpTest.Width));
			}

			// We now have the rectangles (ignoring yaxis, angle)

			// Now check if any rectangles intersect

			int index = 0;
			foreach (lblField f in t.fields) {
				System.Drawing.RectangleF r1 = aField[index];

				// Every pair is tested, in both directions; RectangleF.IntersectsWith uses strict
				// comparisons, so boxes that only touch edges don't count.
				for (int other = 0; other < aField.Count; other++)
				{
					if (other != index)
					{
						if (aField[other].IntersectsWith(r1))
							return true;
					}
				}

				index++;
			}
		}

		return false;
	}


	/// <summary>
	/// Calls itself again on the UI thread when needed. Returns -1 for a missing box, empty text or
	/// text int.Parse rejects such as "abc", so the add loop then runs zero times.
	/// </summary>
	public int GetQuantity()
	{
		int quant = -1;

		ComboBox cbo = (ComboBox)GetControl("Quantity");
		if (cbo != null) {
			if (cbo.InvokeRequired) return (int)cbo.Invoke(new delGetQuantity(GetQuantity));
			if (cbo.Text != "") {
				try {
					quant = int.Parse(cbo.Text);
				} catch {
				}
			}
		}

		return quant;
	}

	/// <summary>
	/// Adds GetQuantity records, each with a fresh timestamp, and steps the "OnEachLabel" ranges
	/// after each one; a quantity of 3 gives three records and three steps. The parser is refreshed
	/// once at the end.
	/// </summary>
	public void AddQuantityRecords(bool incTo)
	{
		DateTime dt = DateTime.Now;

		int quant = GetQuantity();

		for (int i = 0; i < quant; i++)
		{
			AddRecord(System.DateTime.Now);
						
			abc.IncFrom("OnEachLabel");
		}

		UpdateParser();
	}

	private delegate int delGetQuantity();

	private delegate int delGetHopperSelectedIndex();

	private delegate string delGetHopperSelectedItem();

	public void doAdd()
	{
		doAdd(false);
	}

	/// <summary>
	/// Marshals to the UI thread when needed; -1 means no Hopper box or no selection.
	/// </summary>
	public int GetHopperSelectedIndex()
	{
		ComboBox cbo = (ComboBox)GetControl("Hopper");
		if (cbo != null) {
			if (cbo.InvokeRequired) return (int)cbo.Invoke(new delGetHopperSelectedIndex(GetHopperSelectedIndex));
			return cbo.SelectedIndex;
		} else
			return -1;
	}

	private delegate void delSetHopperFocus();

	public void SetHopperFocus()
	{
		ComboBox cbo = (ComboBox)GetControl("Hopper");
		if (cbo != null) {
			if (cbo.InvokeRequired) cbo.Invoke(new delSetHopperFocus(SetHopperFocus));
			else cbo.Focus();
		}
	}

	/// <summary>
	/// Assumes a selection; doAdd checks the index before calling this.
	/// </summary>
	public string GetHopperSelectedItem()
	{
		ComboBox cbo = (ComboBox)GetControl("Hopper");
		if (cbo != null) {
			if (cbo.InvokeRequired)
				return (string)cbo.Invoke(new delGetHopperSelectedItem(GetHopperSelectedItem));
			return cbo.SelectedItem.ToString();
		} else
			return "";
	}

	/// <summary>
	/// Checks the hopper, then adds according to the code. An empty or new code with an open
	/// Quantity box uses the typed quantity; a locked box resets the ranges and uses their count. A
	/// repeated code either steps the ranges and adds one label or adds the quantity again.
	/// Afterwards each range applies its after-add rule.
	/// </summary>
	public void doAdd(bool ignoreLastScan)
	{
		string hopper = "";

		switch (template.DeviceType) {
			case "WindowsPrinter":
			case "SlideMate":
				break;

			default:
				ComboBox cboHopper = (ComboBox)GetControl("Hopper");

				if (cboHopper == null) return;

				// A device with hoppers needs one selected; otherwise the user is warned and focus
				// moves to the box.
				if (GetHopperSelectedIndex() == -1) {
					string s = "Please select a hopper!";
					MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.SetHopperFocus();
					return;
				}
				
				hopper = GetHopperSelectedItem();
				break;
		}

		ComboBox cboQuantity = (ComboBox)GetControl("Quantity");

		if (cboQuantity == null) return;

		string thisCode = txtCode.Text;

		if (thisCode == "") {
			// Add as normal - no point checking increment on same barcode rules, as we don't know what the barcode is

			sameCodeCount = 0;

			// Open means the ranges yield at most one label, so the typed quantity applies.
			if (cboQuantity.Enabled) {
				AddQuantityRecords(true);
			} else {
				abc.Reset();
				AddQuantityRecords(false);
			}
		} else {
			if (thisCode != lastCode) {
				// This is a different label - use increment rules that satisfy all this

				sameCodeCount = 0;

				if (cboQuantity.Enabled) {
					AddQuantityRecords(!abc.IncrementOnSameCode());
				} else {
					abc.Reset();
					AddQuantityRecords(false);
				}
			} else {
				sameCodeCount ++;

				// This is the same label
				// Add but use rules for this context
				
				if (abc.IncrementOnSameCode()) {
					abc.IncTos("OnEachLabel");
					abc.IncFrom("OnEachLabel");
					AddRecord(System.DateTime.Now);
				}
				else
					AddQuantityRecords(false);
			}
		}

		lastCode = thisCode;
		changed = false;

		// Linked members get their after-add rule applied individually as well.
		foreach (AutoGroup ag in abc.list) {
			foreach (AutoBase ab in ag.abc.list) {
				if (ab.GetType() == typeof(AutoInc)) CheckAfterAdd((AutoInc)ab); 
				else if (ab.GetType() == typeof(AutoLink))
				{
					AutoLink al = (AutoLink)ab;
					foreach (AutoInc ai in al.aic.list) CheckAfterAdd(ai);
				}
			}
		}

		UpdateQuantityFromTo();
	}


	/// <summary>
	/// Any AfterAdd value not listed leaves the range as it is. doIncFromAndTo steps To and then
	/// moves From up to it, so the next range starts as a single value.
	/// </summary>
	public void CheckAfterAdd(AutoInc ai)
	{
		switch (ai.AfterAdd)
		{
			case "doNothing":
				return;

			case "doResetFrom":
				ai.ResetFrom();
				break;

			case "doResetFromAndTo":
				ai.ResetFromAndTo();
				break;

			case "doIncFromAndTo":
				ai.IncTo();
				ai.toStart = ai.To;
				ai.From = ai.To;
				ai.fromStart = ai.From;
				break;
		}
	}

	private delegate void dlgSetToPrint();

	/// <summary>
	/// Marshals through the button's owner when needed. The button Name is what ButtonClicked
	/// dispatches on, so it is set together with the localized or plain caption.
	/// </summary>
	public void SetToPrint()
	{
		if (startStop != null && startStop.Owner != null)
		{
			if (startStop.Owner.InvokeRequired)
			{
				startStop.Owner.Invoke(new dlgSetToPrint(SetToPrint));
				return;
			}

			startStop.Name = "A1Print";
			if (!Language.IsLoaded)
			{
				startStop.Text = "Print";
				startStop.ToolTipText = "Print";
			}
			else 
			{
				startStop.Text = Language.GetVal("A1Print");
				startStop.ToolTipText = Language.GetVal("A1Print tt");
			}
		}
	}


	private delegate void dlgSetStopPrint();

	public void SetStopPrint()
	{
		if (startStop != null && startStop.Owner != null)
		{
			if (startStop.Owner.InvokeRequired)
			{
				startStop.Owner.Invoke(new dlgSetStopPrint(SetStopPrint));
				return;
			}

			startStop.Name = "A1Stop";
			if (!Language.IsLoaded)
			{
				startStop.Text = "Stop";
				startStop.ToolTipText = "Stop";
			}
			else
			{
				startStop.Text = Language.GetVal("A1Stop");
				startStop.ToolTipText = Language.GetVal("A1Stop tt");
			}
		}
	}

	/// <summary>
	/// The Tag must hold a string image path. It switches to the off image when the Tag already
	/// contains the on image name, and otherwise to the on image; if the file is missing, neither
	/// image nor Tag changes.
	/// </summary>
	public void ToggleAutoAdd(ToolStripButton button)
	{
		string s = (string)button.Tag;
		s = s.ToUpper();

		if (s.IndexOf(IMG_ON) == -1) s = IMG_ON;
		else s = IMG_OFF;

		s = myConstants.folderImages + s;

		if (File.Exists(s))
		{
			button.Image = Image.FromFile(s);
			button.Tag = s;
		}
	}

	public void ToggleAutoPrint(ToolStripButton button)
	{
		string s = (string)button.Tag;
		s = s.ToUpper();

		if (s.IndexOf(IMG_PON) == -1) s = IMG_PON;
		else s = IMG_POFF;

		s = myConstants.folderImages + s;

		if (File.Exists(s))
		{
			button.Image = Image.FromFile(s);
			button.Tag = s;
		}
	}

	/// <summary>
	/// Does nothing when the flag already matches, so the image is toggled only on a real change.
	/// </summary>
	public void SetAutoAdd(bool f, ToolStripButton tsb)
	{
		if (f == AutoAdd)
			return;

		ToggleAutoAdd(tsb);
		AutoAdd = f;
	}

	/// <summary>
	/// A per-user, per-function option overrides the function's default. Only the stored text
	/// "True" reads as true, which bool.ToString produces in the setter.
	/// </summary>
	public bool AutoAdd {
		get {
			string stored = user.GetFunctionOption(function.id, "autoAdd");
			if (stored != null) {
				if (stored == "True") return true;
				else return false;
			}

			return function.AutoAdd;
		}

		set {
			user.SetFunctionOption(function.id, "autoAdd", value.ToString());
		}
	}

	public bool AutoPrint {
		get {
			string stored = user.GetFunctionOption(function.id, "autoPrint");
			if (stored != null) {
				if (stored == "True") return true;
				else return false;
			}

			return function.AutoPrint;
		}

		set {
			user.SetFunctionOption(function.id, "autoPrint", value.ToString());
		}
	}

	public void ButtonClicked(ToolStripButton button)
	{
		string s = button.Text;
		if (button.Name != null) s = button.Name;
		
		// Dispatches on Name when it is set, otherwise on Text.
		switch (s) {
			case "A1Auto Add":
				{	
					SetAutoAdd(!AutoAdd, button);
					break;
				}

			case "A1Auto Print":
				{
					// Unlike auto-add, this flips the image and the stored flag with no equality
					// check.
					ToggleAutoPrint(button);
					AutoPrint = !AutoPrint;
					break;
				}

			case "A1Add":
				{
					txtCode.Focus();
					this.doAdd();
					break;
				}

			case "A1Print":
				{
					// Name is flipped at once; the polling timer later sets the caption from the
					// actual queue state.
					queues.SetPrinting(true);
					button.Name = "A1Stop";
					break;
				}

			case "A1Stop":
				{
					queues.SetPrinting(false);
					button.Name = "A1Print";
					break;
				}
		}
	}

	public void NewCode(string code)
	{
		this.NewCode(code, false);
	}

	public void NewCode(string code, bool ignoreLastScan)
	{
		this.NewCode(code, "", ignoreLastScan);
	}

	/// <summary>		Parse / add a code using the named parser	</summary>
	/// <param name="code">									The code to parse / add				</param>
	/// <param name="parserName">						The parser to use to parse the code	</param>
	/// <returns>void</returns>
	public void NewCode(string code, string parserName)
	{
		this.NewCode(code, parserName, false);
	}

	/// <summary>		Parse / add a code using the named parser	</summary>
	/// <param name="code">									The code to parse / add				</param>
	/// <param name="parserName">						The parser to use to parse the code	</param>
	/// <param name="ignoreLastScan">				If true, consecutive scans are considered different		</param>
	/// <returns>void</returns>
	public void NewCode(string code, string parserName, bool ignoreLastScan)
	{
		string newTemplate = "";

		this.NewCode(code, parserName, ignoreLastScan, ref newTemplate);
	}

	/// <summary>		Parse / add a code using the named parser	</summary>
	/// <param name="code">									The code to parse / add				</param>
	/// <param name="parserName">						The parser to use to parse the code	</param>
	/// <param name="newTemplate">					Fill with template name if one is specified in code		</param>
	/// <returns>void</returns>
	public void NewCode(string code, string parserName, ref string newTemplate)
	{
		this.NewCode(code, parserName, false, ref newTemplate);
	}

	private delegate void delSetCodeText(string txt);

	/// <summary>
	/// Marshals to the UI thread when needed.
	/// </summary>
	public void SetCodeText(string txt)
	{
		if (txtCode.InvokeRequired)
		{
			txtCode.Invoke(new delSetCodeText(SetCodeText), new object[] {txt});
			return;
		}
		else txtCode.Text = txt;
	}

	/// <summary>		Parse / add a code using the named parser	</summary>
	/// <param name="code">									The code to parse / add				</param>
	/// <param name="parserName">						The parser to use to parse the code	</param>
	/// <param name="ignoreLastScan">				If true, consecutive scans are considered different		</param>
	/// <param name="newTemplate">					Fill with template name if one is specified in code		</param>
	/// <returns>void</returns>
	public void NewCode(string code, string parserName, bool ignoreLastScan, ref string newTemplate) {
		// Main entry for codes from other sources: commands are consumed first, then the code is
		// shown, parsed and possibly added. Only a new code can switch templates; a switch returns
		// before any add.
		if (template == null) return;

		if (this.CheckCommand(code))
			return;

		SetCodeText(code);

		// An empty code is shown but not parsed or added.
		if (code == "") return;

		if (txtCode.Text != lastCode) {
			// A new code starts the auto ranges again from their saved starts.
			abc.Reset();
			parser = (Parser)Parser.list.FromName(parserName);
			newTemplate = "";
			UpdateParser(ref newTemplate);

			if (newTemplate != "" && newTemplate != template.Name) {
				ChangeTemplate(newTemplate);
				return;
			}
		} else {
			parser = (Parser)Parser.list.FromName(parserName);
			newTemplate = "";
			UpdateParser(ref newTemplate);
		}

		if (AutoAdd) doAdd(ignoreLastScan);
	}

	/// <summary>
	/// "None" gives no parser, "Use Rules" picks one by matching the current code text, and any
	/// other value is taken as a parser name.
	/// </summary>
	public Parser GetParser() {
		Parser parser = null;

		switch (function.DefaultParser) {
			case "None":
				break;

			case "Use Rules":
				parser = Parser.Find(txtCode.Text);
				break;

			default:
				parser = (Parser)Parser.list.FromName(function.DefaultParser);
				break;
		}

		return parser;
	}

	/// <summary>
	/// Parses once just to read a Template item. If the code names another template, only
	/// newTemplate is set and the fields stay untouched; otherwise the full UpdateParser runs and
	/// parses again.
	/// </summary>
	public void UpdateParser(ref string newTemplate)
	{
		if (parsing) return;

		if (parser != null) {
			parser.Parse(txtCode.Text);

			itemVal iv = new itemVal();

			parser.GetAllItems(ref iv);

			string someTemplate = iv.GetVal("Template");

			if (someTemplate != "" && someTemplate != template.Name)
			{
				newTemplate = someTemplate;
			}
			else UpdateParser();
		}
	}

	/// <summary>		Takes a code and updates all fields		</summary>
	/// <returns>void</returns>
	public void UpdateParser() {
		// Uses the current parser once and then clears it, so later calls from edit handlers do
		// nothing until NewCode sets a parser again.
		if (parsing) return;

		if (parser != null) {
			Item.SetValue(USER_BUTTON_INDEX, parser.Name);

			// Set before any control is written, so the Enter, Leave and change handlers those
			// writes trigger return early.
			parsing = true;
			parser.Parse(txtCode.Text);

			itemVal ivParsed = new itemVal();

			parser.GetAllItems(ref ivParsed);

			for (int j = 0; j < ivParsed.Count(); j++) {
				string name = ivParsed.GetName(j);
				string val = ivParsed.GetVal(j);

				switch (name) {
					// An outlet must match exactly; otherwise the user is warned and the first
					// outlet is chosen.
					case "Outlet":
						ComboBox cboO = (ComboBox)GetControl("Outlet");
						if (cboO != null) {
							cboO.SelectedIndex = -1;

							if (cboO.Items.Contains(val)) {
								cboO.SelectedItem = val;
							} else {
								string sErr = "Cannot find outlet: " + val;
								MessageBox.Show(sErr, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
								cboO.SelectedIndex = 0;
							}

						}
						break;

				case "Hopper":
							ComboBox cboH = (ComboBox)GetControl("Hopper");
							if (cboH != null) {
								cboH.SelectedIndex = -1;

								// H1 to H9 and HA to HC map, in any case, to hopper positions 0 to
								// 11 when that many exist; "h3" with four hoppers selects index 2.
								// A code past the end, such as "H5" with four hoppers, falls
								// through to the name match below.
								switch (val.ToUpper())
								{
									case "H1":
										if (cboH.Items.Count > 0) cboH.SelectedIndex = 0;
										break;

									case "H2":
										if (cboH.Items.Count > 1) cboH.SelectedIndex = 1;
										break;

									case "H3":
										if (cboH.Items.Count > 2) cboH.SelectedIndex = 2;
										break;

									case "H4":
										if (cboH.Items.Count > 3) cboH.SelectedIndex = 3;
										break;

									case "H5":
										if (cboH.Items.Count > 4) cboH.SelectedIndex = 4;
										break;

									case "H6":
										if (cboH.Items.Count > 5) cboH.SelectedIndex = 5;
										break;

									case "H7":
										if (cboH.Items.Count > 6) cboH.SelectedIndex = 6;
										break;

									case "H8":
										if (cboH.Items.Count > 7) cboH.SelectedIndex = 7;
										break;

									case "H9":
										if (cboH.Items.Count > 8) cboH.SelectedIndex = 8;
										break;
									case "HA":
										if (cboH.Items.Count > 9) cboH.SelectedIndex = 9;
										break;
									case "HB":
										if (cboH.Items.Count > 10) cboH.SelectedIndex = 10;
										break;
									case "HC":
										if (cboH.Items.Count > 11) cboH.SelectedIndex = 11;
										break;
								}

								if (cboH.SelectedIndex == -1) {
									if (cboH.Items.Contains(val))
										cboH.SelectedItem = val;
									else {
										string sErr = "Cannot find hopper: " + val;
										MessageBox.Show(sErr, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
										cboH.SelectedIndex = 0;
									}
								}
							}
						break;

					default:

						// This item is stored unformatted; any other name is formatted by the
						// template field of that name, if one exists.
						if (name == "PostPrintCollectionEvent") {
							Item i2 = (Item)Item.list.FromName(name);
							if (i2 != null) i2.value = val;
						} else {
							field f = (field)template.fields.Get(name);
							if (f != null) {
								val = f.FormatVal(val);
							}
						}

						// Fill in editbox / dropdown

						foreach (field f in template.fields) {
							if (f.Name == name) {
								Item i = (Item)Item.list.FromName(name);

								if (i != null) {
									i.value = val;

									switch (i.ControlType) {
										case "EditBox":
											TextBox txt = (TextBox)GetControl(i.Name);
											if (txt != null) txt.Text = val;
											break;

										case "DropDown":
											ComboBox cbo = (ComboBox)GetControl(i.Name);
											if (cbo != null)
												cbo.SelectedItem = val;
											break;
									}
								}

							}
						}

						break;
				}
			}

			parser = null;
			parsing = false;
		}
	}

	/// <summary>
	/// Stretches the item group down to 7 pixels above the bottom of the inputs group.
	/// </summary>
	private void UserLabelControl_Resize(object sender, EventArgs e)
	{
		grpItems.Height = grpInputs.Bottom - grpItems.Top - 7;
	}

	/// <summary>
	/// Enter in the code box submits it through the function's default parser.
	/// </summary>
	private void txtCode_KeyPress(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\r') {
			string s = "";
			this.NewCode(txtCode.Text, ref s);
		}
	}

	/// <summary>
	/// Device settings saved and restored alongside the template fields.
	/// </summary>
	public ArrayList GetOtherItems()
	{
		ArrayList al = new ArrayList();

		al.Add("Hopper");
		al.Add("Outlet");

		return al;
	}

	/// <summary>
	/// Saves values as per-user, per-function options. Auto fields store four keys each; field
	/// "Batch" gives "from_Batch", "fromStart_Batch", "to_Batch" and "toStart_Batch".
	/// </summary>
	public void SaveItems()
	{
		if (template != null) {
			
			ArrayList otherItems = GetOtherItems();
			foreach (string s in otherItems) {
				SaveItem(s);
			}

			foreach (field f in template.fields) {
				if (f.Auto == "Yes" && f.ai != null) {
					// Use start only (i.e. we already moved item along, so use old start instead)

					user.SetFunctionOption(function.id, "from_" + f.Name, f.ai.From);
					user.SetFunctionOption(function.id, "fromStart_" + f.Name, f.ai.fromStart);
					user.SetFunctionOption(function.id, "to_" + f.Name, f.ai.To);
					user.SetFunctionOption(function.id, "toStart_" + f.Name, f.ai.toStart);
				} else {
					SaveItem(f.Name);
				}
			}
		}
	}

	/// <summary>
	/// Fields with no control are skipped; a combo box with no selection saves "".
	/// </summary>
	public void SaveItem(string itemName)
	{
		Control ctrl = GetControl(itemName);
		if (ctrl != null) {
			string s = "";

			if (ctrl.GetType() == typeof(TextBox)) {
				TextBox txt = (TextBox)ctrl;
				s = txt.Text;
			} else if (ctrl.GetType() == typeof(ComboBox)) {
				ComboBox cbo = (ComboBox)ctrl;
				if (cbo != null && cbo.SelectedItem != null) s = cbo.SelectedItem.ToString();
			}

			user.SetFunctionOption(function.id, itemName, s);
		}
	}

	/// <summary>
	/// A null option means nothing was stored, so the current value stays. Ends by refreshing
	/// quantity and the parser.
	/// </summary>
	public void LoadItems()
	{
		ArrayList otherItems = GetOtherItems();
		string loaded;

		foreach (string s in otherItems) {
			loaded = s;
			LoadItem(s);
		}

		if (template != null) {
			foreach (field f in template.fields) {
				if (f.Auto == "Yes" && f.ai != null) {
					// Use start only (i.e. we already moved item along, so use old start instead)
					loaded = user.GetFunctionOption(function.id, "from_" + f.Name);
					if (loaded != null) f.ai.From = loaded;

					loaded = user.GetFunctionOption(function.id, "fromStart_" + f.Name);
					if (loaded != null) f.ai.fromStart = loaded;

					loaded = user.GetFunctionOption(function.id, "to_" + f.Name);
					if (loaded != null) f.ai.To = loaded;

					loaded = user.GetFunctionOption(function.id, "toStart_" + f.Name);
					if (loaded != null) f.ai.toStart = loaded;
				}
				else
					LoadItem(f.Name);
			}
		}

		UpdateQuantityFromTo();
		UpdateParser();
	}


	public void LoadItem(string itemName)
	{
		Control ctrl = GetControl(itemName);
		string loaded = user.GetFunctionOption(function.id, itemName);

		if (ctrl != null && loaded != null) {
			if (ctrl.GetType() == typeof(TextBox)) {
				TextBox txt = (TextBox)ctrl;
				// Read-only boxes keep their template text instead of a saved value.
				if (!txt.ReadOnly) txt.Text = loaded;
			} else if (ctrl.GetType() == typeof(ComboBox)) {
				ComboBox cbo = (ComboBox)ctrl;
				if (cbo != null) cbo.SelectedItem = loaded;
			}
		}
	}

	public void CloseControl()
	{
		SaveItems();
	}

	private void ControlUserLabel_Leave(object sender, EventArgs e)
	{
		
	}

	/// <summary>
	/// Only an outlet already in the list can be selected; anything else is ignored.
	/// </summary>
	public void SetOutlet(string outlet)
	{
		ComboBox cboOutlet = (ComboBox)GetControl("Outlet");
		if (cboOutlet != null) {
			if (cboOutlet.Items.Contains(outlet))
				cboOutlet.SelectedItem = outlet;
		}
	}

	private void ControlUserLabel_Load(object sender, EventArgs e)
	{
		if (ObjectCollections.Language.IsLoaded)
		{
			grpInputs.Text = Language.GetVal("A2Inputs");
			grpCode.Text = Language.GetVal("A2Code");
			grpItems.Text = Language.GetVal("A2Items");
		}
	}

	/// <summary>
	/// Stops first so each start of the timer resubmits the stored code once.
	/// </summary>
	private void tmrTemplateChange_Tick(object sender, EventArgs e)
	{
		tmrTemplateChange.Stop();
		this.NewCode(retryAfterTemplateChangeCode, retryAfterTemplateChangeParserName);
	}

	/// <summary>
	/// Only templates listed in the toolbar combo box are switched to. The static flag and the
	/// current code are set before the selection changes, so anything reacting to that change can
	/// already read them.
	/// </summary>
	public void ChangeTemplate(string newTemplateName)
	{
		if (tscb != null) {
			if (tscb.Items.Contains(newTemplateName)) {
				ChangingTemplate = true;
				TemplateCode = txtCode.Text;

				tscb.SelectedItem = newTemplateName;
			}
		}
	}

	/// <summary>
	/// The code is the set-item prefix, an item name, "=" and a value; with prefix "#S", "#SLot=42"
	/// sets item "Lot" to "42". TextEnter and TextLeave wrap the write so it goes through the same
	/// change detection as a user edit.
	/// </summary>
	public void HandleSetItem(string code)
	{
		int pos = code.IndexOf("=");
		if (pos == -1) return;

		int start = GeneralProperties.prefixSetItem.Length;

		string item = code.Substring(start, pos - start);
		string val = code.Substring(pos + 1);

		Control ctrl = GetControl(item);
		if (ctrl != null) {
			TextEnter(ctrl);

			if (ctrl.GetType() == typeof(TextBox)) {
				TextBox txt = (TextBox)ctrl;
				txt.Text = val;
			} else if (ctrl.GetType() == typeof(ComboBox)) {
				ComboBox cbo = (ComboBox)ctrl;
				cbo.SelectedItem = val;
			} else if (ctrl.GetType() == typeof(ListBox)) {
				ListBox lb = (ListBox)ctrl;
				lb.SelectedItem = val;
			}

			TextLeave(ctrl);
		}
	}

	/// <summary>
	/// An empty set-item prefix turns that command off; other codes go to CheckButton_Delegate.
	/// </summary>
	public bool CheckCommand(string code)
	{
		if (GeneralProperties.prefixSetItem != "")
		{
			if (code.IndexOf(GeneralProperties.prefixSetItem) == 0) {
				HandleSetItem(code);
				return true;
			}
		}

		return this.CheckButton_Delegate(code);
	}

	/// <summary>		Parse / add a code using the function's default parser	</summary>
	/// <param name="code">									The code to parse / add						</param>
	/// <param name="newTemplate">					Fill with template name if one is specified in code		</param>
	/// <returns>void</returns>
	public void NewCode(string code, ref string newTemplate)
	{
		if (template == null) return;

		if (this.CheckCommand(code))
			return;

		txtCode.Text = code;
		if (txtCode.Text == "") return;

		if (txtCode.Text != lastCode) {
			abc.Reset();
			parser = GetParser();
			UpdateParser(ref newTemplate);

			if (newTemplate != "") {
				ChangeTemplate(newTemplate);
				return;
			}
		} else {
			parser = GetParser();
			UpdateParser(ref newTemplate);
		}

		if (AutoAdd) doAdd();
	}

	/// <summary>
	/// Disposes every input row, clears the ranges, then disposes the panel and this control and
	/// destroys its handle; the control can't be used afterwards.
	/// </summary>
	public void Closing()
	{
		foreach (Control ctrl in client.Controls)
		{
			ctrl.Dispose();
		}

		client.Controls.Clear();
		abc.list.Clear();

		this.client.Dispose();
		this.Dispose();
		this.DestroyHandle();
	}
	private void ControlUserLabel_KeyDown(object sender, KeyEventArgs e)
	{
		
	}

}
}
