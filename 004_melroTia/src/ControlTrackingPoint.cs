/*
 * Scans reach doRecord by two routes: NewCode records at once when the function's AutoAdd is set,
 * and otherwise the Add button, which DrawMainButtons shows only when AutoAdd is off, records the
 * code in the box. doRecord picks a parser, fills an itemVal keyed by item names, checks the
 * system items, then switches the keys to ids and adds the code, the time and the parser name
 * before writing. Init must run before any scan; until then function is null, GetParser returns
 * null and every non-empty code is refused with a warning.
 */
using System;
using System.Windows.Forms;

using newDB;
using Common;
using ObjectCollections;
using ObjectEditors;

namespace melroTia
{
	/// <summary>
	/// Screen of a TrackingPoint function: each scanned code is parsed with the function's parser
	/// and recorded as a step of its object at this station, through the same cache records as the
	/// verify screen (data and dataFull), and listed on the screen, newest first. With AutoAdd on
	/// a scan is recorded at once; otherwise the Add button records the code in the code box.
	/// </summary>
	public class ControlTrackingPoint : BaseFunctionScreen
	{
		private System.ComponentModel.IContainer components = null;
		private GroupBox grpCode;
		public TextBox txtCode;
		private GroupBox grpSession;
		public ListView lvSteps;
		private ColumnHeader colTime;
		private ColumnHeader colID;
		private ColumnHeader colObject;
		private ColumnHeader colCode;

		public FunctionBase function = null;
		public Parser parser = null;

		public ControlTrackingPoint()
		{
			InitializeComponent();
		}

		public override bool doReSize()
		{
			return true;
		}

		public override void Init()
		{
			// The function is read once here, so a later change of FunctionBase.currentFunction is
			// not seen until Init runs again.
			function = FunctionBase.currentFunction;
			DrawMainButtons();
		}

		public void DrawMainButtons()
		{
			ClearButtons();
			// With AutoAdd on there is no Add button, because NewCode already records each scan.
			if (function != null && !function.AutoAdd)
				AddButton("Add", myConstants.folderImages + "add32.png");
			AddSeparator();
			AddButton("Log Off", myConstants.folderImages + "logoff32.png");
		}

		public override void ButtonClicked(ToolStripButton button)
		{
			switch (button.Text)
			{
				case "Add":
					doRecord();
					break;
			}
		}

		public override void NewCode(string code)
		{
			txtCode.Text = code;
			if (function != null && function.AutoAdd)
				doRecord();
		}

		public Parser GetParser()
		{
			Parser p = null;
			if (function == null) return p;
			// "None" leaves p null, so doRecord refuses every code; "Use Rules" picks a parser
			// from the code itself; any other value is looked up as a parser name.
			switch (function.DefaultParser)
			{
				case "None":
					break;
				case "Use Rules":
					p = Parser.Find(txtCode.Text);
					break;
				default:
					p = (Parser)Parser.list.FromName(function.DefaultParser);
					break;
			}
			return p;
		}

		/// <summary>
		/// Records the code in the code box. Returns false, with a message, when no parser reads it
		/// or the parsed record has no id.
		/// </summary>
		public bool doRecord()
		{
			string code = txtCode.Text;
			// An empty box returns false with no message, so Enter or Add on an empty box does
			// nothing.
			if (code == "") return false;

			parser = GetParser();
			if (parser == null)
			{
				MessageBox.Show("No parser for code: " + code, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			parser.Parse(code);
			itemVal record = new itemVal();
			parser.GetAllItems(ref record);

			if (!Item.CheckSystemItemsByName(ref record)) return false;

			// The record is still keyed by item names here, so the id and object type must be read
			// before ConvertNamesToID switches the keys to ids.
			string id = record.GetVal(Item.list.GetName(Item.SYSTEM_ITEM_ID));
			string objectType = record.GetVal(Item.list.GetName(Item.SYSTEM_ITEM_OBJECT_TYPE));
			DateTime now = DateTime.Now;

			Item.ConvertNamesToID(record);
			record.Add(((int)itemindex.Value.BarCode).ToString(), code);
			// The time is stored as the local DateTime's ticks, written as a decimal string.
			record.Add(((int)itemindex.Value.TransactionDate).ToString(), now.Ticks.ToString());
			record.Add(((int)itemindex.Value.DeviceMoniterID).ToString(), parser.Name);

			// The same record goes to both the full-data and the data cache tables.
			tableFullData table = new tableFullData();
			table.AddCacheRecord(record);
			tableData table2 = new tableData();
			table2.AddCacheRecord(record);

			ListViewItem lvi = new ListViewItem(now.ToShortDateString() + " " + now.ToLongTimeString());
			lvi.SubItems.Add(id);
			lvi.SubItems.Add(objectType);
			lvi.SubItems.Add(code);
			// Inserting at index 0 keeps the newest step at the top of the list.
			lvSteps.Items.Insert(0, lvi);

			// The box is cleared only on success; on a false return the code stays in the box for
			// another try.
			txtCode.Text = "";
			txtCode.Focus();
			return true;
		}

		private void txtCode_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Return)
			{
				// Marking the key as handled keeps the Return key from being processed further by
				// the text box.
				e.Handled = true;
				// With AutoAdd off, Enter only writes the box's own text back into it and records
				// nothing; Add must be pressed.
				NewCode(txtCode.Text);
			}
		}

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
			this.grpCode = new System.Windows.Forms.GroupBox();
			this.txtCode = new System.Windows.Forms.TextBox();
			this.grpSession = new System.Windows.Forms.GroupBox();
			this.lvSteps = new System.Windows.Forms.ListView();
			this.colTime = new System.Windows.Forms.ColumnHeader();
			this.colID = new System.Windows.Forms.ColumnHeader();
			this.colObject = new System.Windows.Forms.ColumnHeader();
			this.colCode = new System.Windows.Forms.ColumnHeader();
			this.grpCode.SuspendLayout();
			this.grpSession.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCode
			// 
			this.grpCode.Controls.Add(this.txtCode);
			this.grpCode.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpCode.Location = new System.Drawing.Point(0, 0);
			this.grpCode.Name = "grpCode";
			this.grpCode.Size = new System.Drawing.Size(550, 50);
			this.grpCode.TabIndex = 0;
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
			// grpSession
			// 
			this.grpSession.Controls.Add(this.lvSteps);
			this.grpSession.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpSession.Location = new System.Drawing.Point(0, 50);
			this.grpSession.Name = "grpSession";
			this.grpSession.Size = new System.Drawing.Size(550, 391);
			this.grpSession.TabIndex = 1;
			this.grpSession.TabStop = false;
			this.grpSession.Text = "Session";
			// 
			// lvSteps
			// 
			this.lvSteps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colTime,
			this.colID,
			this.colObject,
			this.colCode});
			this.lvSteps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvSteps.FullRowSelect = true;
			this.lvSteps.GridLines = true;
			this.lvSteps.Location = new System.Drawing.Point(3, 16);
			this.lvSteps.Name = "lvSteps";
			this.lvSteps.Size = new System.Drawing.Size(544, 372);
			this.lvSteps.TabIndex = 0;
			this.lvSteps.View = System.Windows.Forms.View.Details;
			// 
			// columns
			// 
			this.colTime.Text = "Time";
			this.colTime.Width = 130;
			this.colID.Text = "ID";
			this.colID.Width = 120;
			this.colObject.Text = "Object";
			this.colObject.Width = 100;
			this.colCode.Text = "Code";
			this.colCode.Width = 180;
			// 
			// ControlTrackingPoint
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpSession);
			this.Controls.Add(this.grpCode);
			this.Name = "ControlTrackingPoint";
			this.Size = new System.Drawing.Size(550, 441);
			this.grpCode.ResumeLayout(false);
			this.grpCode.PerformLayout();
			this.grpSession.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
