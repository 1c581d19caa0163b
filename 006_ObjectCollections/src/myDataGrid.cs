/*
 * Shows a queue of records in a grid bound to a DataTable named "data", saves that table to an XML
 * file named after the caption, and lets users edit cells, including through drop-down lists.
 * Records arrive as itemVal pairs keyed by item name. AddRecord maps each table column to the
 * Template named in the record and inserts the row at index 0, so the table holds the newest
 * record first. Load must run before editing works: it reads the file, redraws labels, applies the
 * logged-in user's saved column layout, binds and sorts the grid, hooks the edit events and only
 * then clears Loading. The TimeStamp column is the primary key, and its DateTime values are how
 * rows are matched between the grid, the table and the callers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Holds the caption label, the grid, the DataSet with its single table, and the DataView the
	/// grid is bound to; filtering and sorting act on the view and leave the table's row order as
	/// inserted.
	/// </summary>
	public class myDataGrid : System.Windows.Forms.UserControl
	{
		private object gridLock = new object();

		public const int GRID_PAUSE_MS = 50;
		private object loadingLock = new object();
		/// <summary>
		/// Starts true, so dgv_CellValueChanged and UpdateGridChanges do nothing until Load sets it
		/// false at its end.
		/// </summary>
		private bool loading = true;
		public bool Loading
		{
			get
			{
				lock (loadingLock)
				{
					return loading;
				}
			}
			set
			{
				lock (loadingLock)
				{
					loading = value;
				}
			}
		}

		private object threadLoadingLock = new object();
		private bool threadLoading = true;
		public bool ThreadLoading
		{
			get
			{
				lock (threadLoadingLock)
				{
					return threadLoading;
				}
			}
			set
			{
				lock (threadLoadingLock)
				{
					threadLoading = value;
				}
			}
		}
		/// <summary>
		/// Turned on by a header click or a column width change; until then, column reordering is
		/// not written to the user's view.
		/// </summary>
		public bool canSave = false;

		public int RowCount
		{
			get { return dgv.RowCount; }
		}

		public int ColumnCount
		{
			get { return dgv.ColumnCount; }
		}
		private DataSet ds = new DataSet();
		private DataTable dt = new DataTable("data");
		/// <summary>
		/// The table's default view; the grid is bound to this, so SetFilter and SetOrder change
		/// what the grid shows without touching dt.
		/// </summary>
		DataView dv = null;

		public Bitmap bitmapWhite = null;

		/// <summary>
		/// Key used to find both the user's saved GridView and the Device in the monitor's device
		/// list.
		/// </summary>
		private string deviceName = "";
		public string DeviceName
		{
			get { return deviceName; }
			set { deviceName = value; }
		}


		public string Title
		{
			get { return lblCaption.Text; }
			set { lblCaption.Text = value; }
		}

		public bool ReadOnly
		{
			get { return dgv.ReadOnly; }
			set { dgv.ReadOnly = value;}
		}



		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Loads white.bmp from the images folder and makes its white pixels transparent; a missing
		/// file makes the Bitmap constructor throw, so the control cannot be created without it.
		/// </summary>
		public myDataGrid()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			dgvPublic = dgv;

			string picFile = Common.myConstants.folderImages + "white.bmp";
			bitmapWhite = new Bitmap(picFile);
			bitmapWhite.MakeTransparent(Color.White);

			// The table must belong to ds because Save and Load read and write the whole DataSet
			// as XML.
			ds.Tables.Add(dt);
			dv = dt.DefaultView;
		}

		/// <summary>
		/// The emptied table is written to the file at once, so the cleared queue persists.
		/// </summary>
		public void Clear()
		{
			dt.Clear();
			Save();
		}

		public void ToTop()
		{
			if (dgv.RowCount > 0 && dgv.Rows[0].Cells.Count > 0)
			{
				dgv.FirstDisplayedCell = dgv.Rows[0].Cells[0];
			}
		}

		/// <summary>
		/// A column whose name already exists is ignored. A "TimeStamp" column becomes the primary
		/// key, which lets GetRow and RemoveRecord use Rows.Find with a DateTime; inserting a
		/// second row with the same timestamp then throws a constraint error.
		/// </summary>
		public void AddColumn(string name,Type type)
		{
			if (dt.Columns[name] == null)
			{
				DataColumn dc = new DataColumn(name,type);
				dt.Columns.Add(dc);
				if (name == "TimeStamp")
				{
					DataColumn[] pk = new DataColumn[1];
					pk[0] = dc;
					dt.PrimaryKey = pk;
				}
			}
		}

		public string GetItemNameFromColumn(DataColumn dc, Template template)
		{
			return GetItemNameFromColumn(dc.Caption, template);
		}

		/// <summary>
		/// The fixed names pass through unchanged. Any other name is read as a number from its
		/// fifth character on, minus one, and used as an index into the template's fields: "Item3"
		/// gives 3, then 2, so fields[2].Name; an index past the field count gives "". A null
		/// template gives "", and a name that does not fit this pattern makes Substring or
		/// int.Parse throw.
		/// </summary>
		public string GetItemNameFromColumn(string colName, Template template)
		{
			if (template != null)
			{
				switch (colName)
				{
					case "Label":
					case "Template":
					case "Hopper":
					case "Outlet":
					case "TimeStamp":
					case "PostPrintCollectionEvent":
						break;
					default:
						int num = int.Parse(colName.Substring(4));
						num--;
						if (num < template.fields.Count)
							colName = template.fields[num].Name;
						else
							colName = "";
						break;
				}
				return colName;
			}
			return "";
		}


		/// <summary>
		/// Same mapping as GetItemNameFromColumn, taking the column by its ordinal in dt; with a
		/// null template it returns the raw column name instead of "".
		/// </summary>
		public string GetColumnName(int index, Template template)
		{
			string colName = dt.Columns[index].ColumnName;
			if (template != null)
			{
				switch (colName)
				{
					case "Label":
					case "Template":
					case "Hopper":
					case "Outlet":
					case "TimeStamp":
					case "PostPrintCollectionEvent":
						break;
					default:
						int Num = int.Parse(colName.Substring(4));
						Num--;
						if (Num < template.fields.Count)
						{
							colName = template.fields[Num].Name;
						}
						else
						{
							colName = "";
						}
						break;
				}
			}
			return colName;
		}


		/// <summary>
		/// Returns the first device whose Type equals the template's DeviceType and is one of the
		/// five writer types; any other match, or no match, gives null.
		/// </summary>
		public DeviceMicrowriter GetMicrowriterDevice(Template template)
		{
			if (template == null)
				return null;
			foreach (Device device in Moniter.thisMoniter.devices)
			{
				if (device.Type == template.DeviceType)
				{
					switch (device.Type)
					{
						case "CassetteMicrowriter":
						case "PrintMate":
						case "SlideLaserwriter":
						case "SlideMicrowriter":
						case "SlideOnDemandLaserwriter":
							return (DeviceMicrowriter)(object)device;
					}
				}
			}
			return null;
		}

		public void AddRecord(itemVal record)
		{
			AddRecord(record, true);
		}

		/// <summary>
		/// A record whose Template name is not found is dropped without error. Columns that map to
		/// "" (template has fewer fields) stay null, and Label is skipped because UpdateLabel fills
		/// it below.
		/// </summary>
		public void AddRecord(itemVal record, bool save)
		{
			string templateName = record.GetVal("Template");
			Template template = ((Template)(Template.list.FromName(templateName)));

			if (template == null)
				return;

			DataRow temprow = dt.NewRow();

			string colName;
			foreach (DataColumn dc in dt.Columns)
			{
				colName = GetColumnName(dc.Ordinal, template);
				if (colName != "" && colName != "Label")
				{
					if (colName == "TimeStamp")
					{
						// TimeStamp travels as a tick count string; "0" would become
						// DateTime.MinValue. A non-numeric value throws.
						long timestamp = long.Parse(record.GetVal(colName));
						temprow[dc] = new DateTime(timestamp);
					}
					else
					{
						string val = record.GetVal(colName);
						temprow[dc] = val;
					}
				}
			}

			//at the top of the list
			dt.Rows.InsertAt(temprow, 0);

			// The label bitmap is drawn after insertion, once the row has its Hopper and other
			// values.
			this.UpdateLabel(temprow, template);

			if (save)
				Save();
		}

		/// <summary>
		/// Counts grid columns, in collection order rather than display order, that come before
		/// "Item1"; if there is no "Item1" the result is the full column count.
		/// </summary>
		public int GetFixedFieldNum()
		{
			int ret = 0;
			if (dgv.ColumnCount > 0)
			{
				foreach (DataGridViewColumn dgcol in dgv.Columns)
				{
					if (dgcol.Name == "Item1")
					{
						break;
					}
					ret++;
				}
			}
			return ret;
		}

		/// <summary>
		/// Copies values by position, so the source row must have the same column layout as dt. No
		/// label is drawn for the new row.
		/// </summary>
		public void AddRecord(DataRow dr, bool save)
		{
			DataRow temprow = dt.NewRow();

			temprow.ItemArray = dr.ItemArray;
			dt.Rows.InsertAt(temprow, 0);
			if (save)
				Save();
		}

		/// <summary>
		/// Item IDs are turned into names first, because column mapping and lookups work by name.
		/// </summary>
		public void AddRecord()
		{
			itemVal record = Item.GetRecord(false);
			Item.ConvertIDToNames(record);
			AddRecord(record);
		}

		/// <summary>
		/// Scans every row for the smallest tick count rather than trusting row order, then removes
		/// that row without saving.
		/// </summary>
		public void RemoveOldestRecord()
		{
			if (dt.Rows.Count > 0)
			{
				DataRow oldestrow = dt.Rows[0];
				DateTime oldesttime = (DateTime)oldestrow["TimeStamp"];
				foreach (DataRow dr in dt.Rows)
				{
					if (((DateTime)dr["TimeStamp"]).Ticks < oldesttime.Ticks)
					{
						oldestrow = dr;
						oldesttime = (DateTime)dr["TimeStamp"];
					}
				}
				dt.Rows.Remove(oldestrow);
			}
		}

		private delegate void delRemoveRecord(DateTime dtime, bool save);
		/// <summary>
		/// Calls from other threads are re-run on the grid's thread through Invoke. A timestamp
		/// with no row leaves the table and file unchanged.
		/// </summary>
		public void RemoveRecord(DateTime dtime, bool save)
		{
			lblTemplate.errorLog("500");
			DataRow dr;
			if (this.dgv.InvokeRequired)
			{
				lblTemplate.errorLog("501");
				dgv.Invoke(new delRemoveRecord(RemoveRecord), new object[] { dtime, save });
			}
			else
			{
				lblTemplate.errorLog("502");
				dr = dt.Rows.Find(dtime);
				if (dr != null)
				{
					lblTemplate.errorLog("503");
					dt.Rows.Remove(dr);
					lblTemplate.errorLog("504");
					if (save)
					{
						lblTemplate.errorLog("505");
						Save();
					}
				}
			}
			lblTemplate.errorLog("506");
		}


		/// <summary>
		/// An empty or DBNull Template cell (DBNull.ToString gives "") yields null.
		/// </summary>
		public Template GetTemplate(DataRow dr)
		{
			string templateName = dr["Template"].ToString();
			if (templateName == null || templateName == "")
				return null;
			return ((Template)(Template.list.FromName(templateName)));
		}

		/// <summary>
		/// Relies on AddRecord inserting at index 0, so the last table row is the oldest; this uses
		/// table order, not the grid's sorted order.
		/// </summary>
		public itemVal GetOldestRecord()
		{
			if (dt.Rows.Count > 0)
			{
				DataRow temprow = dt.Rows[dt.Rows.Count - 1];
				if (temprow != null)
					return GetRecord(temprow);
			}
			return null;
		}

		/// <summary>
		/// Needs at least two rows; returns the record just before the oldest.
		/// </summary>
		public itemVal GetOldestRecordButOne()
		{
			if (dt.Rows.Count > 1)
			{
				DataRow temprow = dt.Rows[dt.Rows.Count - 2];
				if (temprow != null)
					return GetRecord(temprow);
			}
			return null;
		}


		/// <summary>
		/// Null when the row has no known template. Label and columns that map to "" are left out.
		/// A DBNull cell is not null, so it is added with an empty string value.
		/// </summary>
		public itemVal GetRecord(DataRow dr)
		{
			itemVal ret = null;
			Template template = GetTemplate(dr);

			if (template != null)
			{
				ret = new itemVal();

				string itemName;
				foreach (DataColumn dc in dt.Columns)
				{
					if (dc.Caption != "Label")
					{
						if (dr[dc] != null)
						{
							itemName = GetItemNameFromColumn(dc, template);
							if (itemName != "")
								ret.Add(itemName, dr[dc].ToString());
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Looks up the grid column by name; -1 when the grid has no columns or no such column.
		/// </summary>
		public int GetColumnIndex(string columnName)
		{
			int ret = -1;
			if (dgv.ColumnCount > 0)
			{
				DataGridViewColumn dgcol = dgv.Columns[columnName];
				if (dgcol != null)
					ret = dgcol.Index;
			}
			return ret;
		}

		public DataRow GetRow(DateTime dtime)
		{
			return dt.Rows.Find(dtime);
		}

		/// <summary>
		/// TimeStamp comes back as a tick count string, the same form AddRecord parses, so values
		/// round-trip. The row index is into dt.Rows, not the sorted or filtered grid.
		/// </summary>
		public string GetCellVal(string columnName, int row)
		{
			if (dt.Columns[columnName] != null)
			{
				if (columnName == "TimeStamp")
				{
					DateTime dtime = (DateTime)dt.Rows[row][columnName];
					return dtime.Ticks.ToString();
				}
				else
					return dt.Rows[row][columnName].ToString();
			}
			return null;
		}
		/// <summary>
		/// Null when the row index is past the table; the column index is not checked.
		/// </summary>
		public string GetCellVal(int col, int row)
		{
			if (row < dt.Rows.Count)
				if (dt.Columns[col].Caption == "TimeStamp")
				{
					DateTime dtime = (DateTime)dt.Rows[row][col];
					return dtime.Ticks.ToString();
				}
				else
					return dt.Rows[row][col].ToString();
			return null;
		}

		public void SelectAll()
		{
			// Mono's SelectAll selects only the cells; the queue moves read SelectedRows.
			foreach (DataGridViewRow row in dgv.Rows) row.Selected = true;
		}

		/// <summary>
		/// Returns each selected row's TimeStamp value, the key used by GetRow, rather than grid
		/// indexes, so the list stays valid after sorting.
		/// </summary>
		public ArrayList GetSelectedRows()
		{
			ArrayList lst = new ArrayList();
			if (dgv.SelectedRows.Count > 0)
			{
				foreach (DataGridViewRow dgRow in dgv.SelectedRows)
					lst.Add(dgRow.Cells["TimeStamp"].Value);
			}
			return lst;
		}

		public ArrayList GetAllRows()
		{
			ArrayList lst = new ArrayList();
			foreach (DataGridViewRow dgRow in dgv.Rows)
				lst.Add(dgRow.Cells["TimeStamp"].Value);
			return lst;
		}

		#region Events

		/// <summary>
		/// Places the grid under the caption, overlapping its border by one pixel, and fills the
		/// rest of the control.
		/// </summary>
		private void myDataGrid_Resize(object sender, System.EventArgs e)
		{
			dgv.Left = 0;
			dgv.Top = lblCaption.Bottom - 1;
			dgv.Width = this.Width;
			dgv.Height = this.Height - lblCaption.Height + 1;


		}
		public bool inEdit = false;

		/// <summary>
		/// Selecting the edited row makes ChangeAllHilitedCellValues include it. The new value is
		/// then copied to every selected row, changes are accepted, and the file is saved.
		/// </summary>
		private void dgv_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if (Loading)
				return;
			DataGridViewCell cell = null;
			if (e.RowIndex < dgv.RowCount && e.ColumnIndex < dgv.ColumnCount)
			{
				cell = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex];
				if (cell != null)
				{
					dgv.Rows[e.RowIndex].Selected = true;
					ChangeAllHilitedCellValues(cell.ColumnIndex, cell.Value.ToString());
					UpdateChanges();
					Save();
				}
			}
		}


		/// <summary>
		/// The row index is into the table and the column index is a table ordinal; the column's
		/// mapped item name is then looked up in the Item list.
		/// </summary>
		public Item GetColumnItem(int row, int column)
		{
			string tempName = GetCellVal("Template", row);

			if (tempName != null)
			{
				Template template = ((Template)(Template.list.FromName(tempName)));

				if (template != null)
				{
					string itemName = GetColumnName(column, template);
					return (Item)Item.list.FromName(itemName);

				}
			}
			return null;
		}

		/// <summary>
		/// For drop-down items, a ComboBox is laid over the cell and opened. Its left edge is the
		/// row header width plus the widths of all columns shown before this one, less the
		/// horizontal scroll: headers 41 and two earlier columns of 100 give 241, then +1. Its top
		/// is the header height plus the heights of the rows above.
		/// </summary>
		private void dgv_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
		{
			inEdit = true;

			Item item = GetColumnItem(e.RowIndex, e.ColumnIndex);

			// GetColumnItem returns null for a column with no matching Item, and such a column
			// gets no drop-down.
			if (item != null && item.ControlType == "DropDown")
			{

				DataGridViewCell cell = null;
				ComboBox cb = null;

				if (e.RowIndex < dgv.RowCount && e.ColumnIndex < dgv.ColumnCount)
				{
					cell = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex];
					if (cell != null)
					{
						int left = dgv.RowHeadersWidth;
						foreach (DataGridViewColumn dgc in dgv.Columns)
						{
							if (dgc.DisplayIndex < cell.OwningColumn.DisplayIndex)
								left += dgc.Width;
						}
						int top = dgv.ColumnHeadersHeight;
						for (int i = 0; i < cell.RowIndex; i++)
							top += dgv.Rows[i].Height;
						cb = new ComboBox();
						cb.Width = dgv.Columns[cell.ColumnIndex].Width - 1;
						cb.Height = dgv.Rows[cell.RowIndex].Height;
						dgv.Controls.Add(cb);
						cb.Tag = cell;
						cb.Left = left - dgv.HorizontalScrollingOffset + 1;
						cb.Top = top + 1;
						cb.FlatStyle = FlatStyle.Flat;
					}


				}

				// Hopper and Outlet lists come from the device for the row's template; every other
				// drop-down uses the item's own Data values.
				switch (item.Name)
				{
					case "Hopper":
					case "Outlet":
						{
							string templateName = GetCellVal("Template", e.RowIndex);
							if (templateName != null)
							{
								Template template = ((Template)(Template.list.FromName(templateName)));
								if (template != null)
								{
									DeviceMicrowriter dev = GetMicrowriterDevice(template);
									if (dev != null)
									{
										if (item.Name == "Hopper")
											cb.Items.AddRange(dev.Hoppers.GetAllNames());
										else
											cb.Items.AddRange(dev.Outlets.GetAllNames());
									}
								}
							}
						}
						break;
					default:
						cb.Items.AddRange(item.Data);
						break;
				}
				cb.SelectedItem = cell.Value.ToString();
				cb.DroppedDown = true;
				// All three events go to cb_Changed, so picking a value, closing the list or
				// leaving the box each commits and removes the combo.
				cb.SelectedValueChanged += new EventHandler(cb_Changed);
				cb.DropDownClosed += new EventHandler(cb_Changed);
				cb.Leave += new EventHandler(cb_Changed);
			}
		}

		/// <summary>
		/// Maps a grid row, which may be sorted or filtered, to its index in dt by comparing
		/// TimeStamp ticks; -1 when not found.
		/// </summary>
		public int GetDSRow(int row)
		{
			if (row < dgv.RowCount)
			{
				if (dgv.Rows[row].Cells["TimeStamp"] != null)
				{
					DateTime dtime = (DateTime)dgv.Rows[row].Cells["TimeStamp"].Value;

					if (dt != null)
					{
						int idx = 0;
						foreach (DataRow dr in dt.Rows)
						{
							DateTime dtime2 = (DateTime)dr["TimeStamp"];
							if (dtime.Ticks == dtime2.Ticks)
								return idx;
							idx++;
						}
					}
				}
			}
			return -1;
		}

		public void ChangeAllHilitedCellValues(int col, string val)
		{
			ArrayList times = GetSelectedRows();
			// Rows without a timestamp are dropped first; walking backwards keeps RemoveAt from
			// shifting items not yet checked.
			for (int i = times.Count - 1; i >= 0; i--)
			{
				if (times[i] == null)
					times.RemoveAt(i);
			}

			// Each changed row has its label and barcode rebuilt and is then deselected.
			foreach (DateTime dtime in times)
			{
				DataRow dr = GetRow(dtime);
				if (dr != null)
				{
					dr[col] = val;
					UpdateLabel(dr);
					UpdateAnyBarcode(dr);
					SelectRow(dtime, false);
				}
			}
		}

		/// <summary>
		/// For each record field that is a barcode, its data is built from the whole record and
		/// written into the first column that maps to "Barcode"; empty barcode data leaves the cell
		/// as it was.
		/// </summary>
		public void UpdateAnyBarcode(DataRow dr)
		{
			Template template = GetTemplate(dr);
			if (template == null)
				return;
			itemVal iv = GetRecord(dr);
			foreach (itemVal.itemval ival in iv.list)
			{
				@field field = (@field)(object)template.fields.FromName(ival.item);
				if (field != null)
				{
					if (field.Barcode.IsBarcode())
					{
						string barcodeData = field.Barcode.GetParsedData(iv);
						if (barcodeData != "")
						{
							//update barcode cell
							for (int coli = 0; coli < dgv.Columns.Count; coli++)
							{
								string colName = GetColumnName(coli, template);
								if (colName == "Barcode")
								{
									dr[coli] = barcodeData;
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the selection of the first grid row whose TimeStamp equals the given value.
		/// </summary>
		public void SelectRow(DateTime dtime, bool select)
		{
			foreach (DataGridViewRow dgRow in dgv.Rows)
			{
				DateTime dtime2 = (DateTime)dgRow.Cells["TimeStamp"].Value;
				if (dtime2 == dtime)
				{
					dgRow.Selected = select;
					break;
				}
			}
		}

		/// <summary>
		/// Can run up to three times for one combo. Writing cell.Value and then EndEdit commits the
		/// choice, which raises CellValueChanged and so spreads and saves it.
		/// </summary>
		public void cb_Changed(object sender, EventArgs e)
		{
			ComboBox cb = ((ComboBox)sender);
			DataGridViewCell cell = ((DataGridViewCell)(cb.Tag));

			if (cell != null && cb.SelectedItem != null)
			{
				cell.Value = cb.SelectedItem.ToString();
			}
			cb.Visible = false;
			dgv.Controls.Remove(cb);
			dgv.EndEdit();

		}

		/// <summary>
		/// A click on the top-left header cell clears the selection and restores newest-first
		/// order.
		/// </summary>
		private void dgv_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex == -1 && e.RowIndex == -1)
			{
				dgv.ClearSelection();
				dgv.Sort(dgv.Columns["TimeStamp"], ListSortDirection.Descending);
			}
		}

		#endregion Events

		#region Storage

		/// <summary>
		/// Writes one "row" element per record whose template is known, with one child element per
		/// item name. Empty values are left out, so FromXML restores them as missing. Item names
		/// become element names, so a name that is not a valid XML name makes CreateNode throw.
		/// </summary>
		public void ToXML(ref XmlDocument xd, ref XmlNode mainNode)
		{
			itemVal record = null;
			XmlNode rows;
			XmlNode item;

			foreach (DataRow dr in dt.Rows)
			{
				record = GetRecord(dr);
				if (record != null)
				{
					rows = xd.CreateNode(XmlNodeType.Element, "row", "");
					mainNode.AppendChild(rows);

					item = null;

					foreach (itemVal.itemval iv in record.list)
					{
						if (iv.item != null
							&& iv.item != ""
							&& iv.val != "")
						{
							item = xd.CreateNode(XmlNodeType.Element, iv.item, "");
							item.InnerText = iv.val;
							rows.AppendChild(item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Elements other than "row" are skipped. Each row goes through AddRecord without saving;
		/// since each one is inserted at index 0, rows A then B in the document end up as B, A in
		/// the table.
		/// </summary>
		public void FromXML(XmlNode mainNode)
		{
			itemVal record;

			foreach (XmlNode rows in mainNode.ChildNodes)
			{
				switch (rows.Name)
				{
					case "row":
						{
							record = new itemVal();
							foreach (XmlNode item in rows.ChildNodes)
								record.Add(item.Name, item.InnerText);
						}
						break;
					default:
						continue;
				}
				AddRecord(record, false);

			}
		}
		/// <summary>
		/// Creates the queues folder if needed. The caption becomes the file name with spaces as
		/// underscores and slashes removed: "Queue 1/A" gives "Queue_1A.xml".
		/// </summary>
		public string XMLFile
		{
			get
			{
				string folder = myConstants.folderQueues;
				if (!Directory.Exists(folder))
					Directory.CreateDirectory(folder);
				string temp = lblCaption.Text.Replace(" ", "_");
				temp = temp.Replace("/", "");
				temp = temp.Replace("\\", "");
				folder = folder + temp + ".xml";
				return folder;
			}
		}

		public void Save()
		{
			// Works on a copy so the Label column of bitmaps is left out of the file while the
			// grid keeps showing labels.
			DataSet ds2 = ds.Copy();
			if (ds2.Tables[0].Columns["Label"] != null)
				ds2.Tables[0].Columns.Remove("Label");

			ds2.WriteXml(XMLFile);
		}

		public void Load()
		{
			Loading = true;
			if (File.Exists(XMLFile))
				try
				{
					// A file that fails to read is ignored, and the grid starts with whatever was
					// read.
					ds.ReadXml(XMLFile);
				}
				catch { }

			// Labels are not saved, so they are redrawn for every loaded row.
			foreach (DataRow dr in dt.Rows)
				this.UpdateLabel(dr);

			GridView view = null;
			User user = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);
			if (user != null)
				view = (GridView)user.views.FromName(deviceName);
			if (view != null)
			{
				// Captions are gathered first because SetOrdinal reorders dt.Columns, which would
				// disturb a loop over that collection.
				ArrayList cols = new ArrayList();
				foreach (DataColumn dc2 in dt.Columns)
					cols.Add(dc2.Caption);
				foreach (string colName in cols)
				{
					DataColumn col = dt.Columns[colName];

					GridViewColumn gridcol = (GridViewColumn)view.list.FromName(colName);
					if (gridcol != null)
					{
						if (gridcol.index < dt.Columns.Count)
							col.SetOrdinal(gridcol.index);
					}
				}
			}

			// Row height is set per device type when labels are shown, so the drawn label fits;
			// other types keep the default height.
			if (GeneralProperties.showLabel)
			{
				Device dev = (Device)Moniter.thisMoniter.devices.FromName(deviceName);
				if (dev != null)
				{
					switch (dev.Type)
					{
						case "PrintMate":
							dgv.RowTemplate.Height = 40;
							break;
						case "SlideLaserwriter":
						case "SlideMicrowriter":
							dgv.RowTemplate.Height = 109;
							break;
						case "SlideMate":
							dgv.RowTemplate.Height = 300;
							break;
						default:
							break;
					}
				}
			}

			SafeBinding();

			DataGridViewColumn col2 = dgv.Columns["TimeStamp"];
			if (col2 != null)
				SafeSort(col2, ListSortDirection.Descending);

			ApplyFormat();

			updateQuantity(dt.Rows.Count);

			// Handlers are attached only after binding, sorting and formatting, so the setup above
			// raises none of these events into this class.
			dgv.CellBeginEdit += new DataGridViewCellCancelEventHandler(dgv_CellBeginEdit);
			dgv.CellClick += new DataGridViewCellEventHandler(dgv_CellClick);
			dgv.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(dgv_ColumnHeaderMouseClick);
			dgv.ColumnDisplayIndexChanged += new DataGridViewColumnEventHandler(dgv_ColumnDisplayIndexChanged);
			dgv.CellValueChanged += new DataGridViewCellEventHandler(dgv_CellValueChanged);
			dgv.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgv_ColumnWidthChanged);
			dgv.ColumnSortModeChanged += new DataGridViewColumnEventHandler(dgv_ColumnSortModeChanged);
			dgv.CellLeave += new DataGridViewCellEventHandler(dgv_CellLeave);
			UpdateOutletColors();
			Loading = false;
		}
		#endregion Storage
		private delegate void dlgSafeBinding();
		/// <summary>
		/// Binds the view on the grid's thread, calling back through Invoke from other threads.
		/// </summary>
		public void SafeBinding()
		{
			if (dgv.InvokeRequired)
			{
				dgv.Invoke(new dlgSafeBinding(SafeBinding));
			}
			else
			{
				dgv.DataSource = dv;
			}
		}

		private delegate void dlgSafeSort(DataGridViewColumn dgvcol, ListSortDirection lsdir);
		/// <summary>
		/// Sorts on the grid's thread, calling back through Invoke from other threads.
		/// </summary>
		public void SafeSort(DataGridViewColumn dgvcol, ListSortDirection lsdir)
		{
			if (dgv.InvokeRequired)
			{
				dgv.Invoke(new dlgSafeSort(SafeSort), new object[] { dgvcol, lsdir });
			}
			else
			{
				dgv.Sort(dgvcol, ListSortDirection.Descending);
			}
		}

		#region Formatting
		/// <summary>
		/// Skipped while loading. Creates a GridView for this device under the logged-in user if
		/// none exists, then copies the grid's current layout into it.
		/// </summary>
		public void UpdateGridChanges()
		{
			if (Loading)
				return;
			string username = Moniter.thisMoniter.loggedInUsername;
			User grp = (User)Account.thisSubAccount.users.FromName(username);

			if (grp != null)
			{
				GridView view = (GridView)grp.views.FromName(deviceName);
				if (view == null)
				{
					view = new GridView();
					view.Name = deviceName;
					grp.views.Add(view);
				}

				if (view != null)
				{
					view.Update(dgv);
				}
			}
		}

		private void dgv_ColumnWidthChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
		{
			canSave = true;
			this.UpdateGridChanges();
		}

		/// <summary>
		/// Display order changes are stored only once canSave has been set by a width change or
		/// header click.
		/// </summary>
		private void dgv_ColumnDisplayIndexChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
		{
			if (canSave)
				this.UpdateGridChanges();

		}

		private delegate void delUpdateQuantity(int qty);
		/// <summary>
		/// The parent must be a TabPage. The tab text keeps everything up to and including the
		/// first colon and appends the count: "Queue: 12" with 5 becomes "Queue:5"; with no colon
		/// the text becomes just "5".
		/// </summary>
		public void updateQuantity(int qty)
		{
			TabPage parent = (TabPage)Parent;
			if (parent != null)
			{
				if (parent.InvokeRequired)
				{
					parent.Invoke(new delUpdateQuantity(updateQuantity), new object[] { qty });
				}
				else
				{
					int startNum = parent.Text.IndexOf(":");
					string startStr = parent.Text.Substring(0, startNum + 1);
					parent.Text = startStr + qty.ToString();
				}
			}
		}

		public global::System.Windows.Forms.DataGridView dgvPublic = null;


		/// <summary>
		/// Ends any open edit, then disposes the grid and the DataSet; any exception during this is
		/// swallowed.
		/// </summary>
		public void Close()
		{
			try
			{
				if (dgv.IsCurrentCellInEditMode)
					dgv.EndEdit();
				if (!dgv.IsDisposed)
					dgv.Dispose();
				ds.Dispose();
			}
			catch (Exception)
			{
			}
		}

		public void UpdateLabel(DataRow dr)
		{
			UpdateLabel(dr, GetTemplate(dr));
		}


		/// <summary>
		/// Starts from a blank 240 by 48 bitmap. For writer devices the hopper's color is used and,
		/// when labels are shown, a full label is drawn for four of the five types; SlideMate draws
		/// on white. The bitmap is stored only if the row's table has a Label column.
		/// </summary>
		public void UpdateLabel(DataRow dr, Template template)
		{
			if (template == null)
				return;

			Color color = Color.White;

			myBitmap mbmp = new myBitmap(240, 48, color);;
			switch (template.DeviceType)
			{
				case "CassetteMicrowriter":
				case "PrintMate":
				case "SlideLaserwriter":
				case "SlideMicrowriter":
				case "SlideOnDemandLaserwriter":
					{
						string hopper = dr["Hopper"].ToString();
						if (hopper != null)
						{
							if (hopper != "")
							{

								DeviceMicrowriter dev = GetMicrowriterDevice(template);

								if (dev != null)
								{
									Hopper hopp = (Hopper)dev.Hoppers.FromName(hopper);
									if (hopp != null)
										color = hopp.Color;

									switch (dev.Type)
									{
										case "PrintMate":
										case "SlideLaserwriter":
										case "SlideMicrowriter":
										case "CassetteMicrowriter":
											if (GeneralProperties.showLabel)
											{
												mbmp = new myBitmap(template.Width, template.Height);
												mbmp.Draw(template, this.GetRecord(dr), color, false);
											}
											break;
										default:
											break;
									}
								}
							}
						}
					}
					break;
				case "SlideMate":
					if(GeneralProperties.showLabel)
					{
						mbmp = new myBitmap(template.Width, template.Height);
						mbmp.Draw(template, this.GetRecord(dr),color, false);
					}
					break;
				default:
					break;
			}
			if(dr.Table.Columns.Contains("Label"))
			{
				dr["Label"] = mbmp.b;
			}

		}

		private delegate Color delGetOutletColor(int row);
		/// <summary>
		/// Defaults to white; reads Template and Outlet from the grid row and returns the color of
		/// the first outlet of the matching device with that name.
		/// </summary>
		public Color GetOutletColor(int row)
		{
			Color color = Color.White;
			if (dgv.InvokeRequired)
			{
				color = (Color)dgv.Invoke(new delGetOutletColor(GetOutletColor), new object[] { row });
			}
			else
			{

				DataGridViewCellCollection cells = dgv.Rows[row].Cells;

				string templateName = cells["Template"].Value.ToString();
				string outletName = cells["Outlet"].Value.ToString();
				if (templateName != null)
				{
					Template template = ((Template)(Template.list.FromName(templateName)));

					if (template != null)
					{
						DeviceMicrowriter dev = GetMicrowriterDevice(template);
						if (dev != null)
						{
							foreach (Outlet outlet in dev.Outlets)
							{
								if (outlet.Name == outletName)
								{
									color = outlet.Color;
									break;
								}
							}
						}
					}
				}
			}
			return color;
		}


		private delegate void delApplyFormat();
		/// <summary>
		/// Applies saved column widths, matching grid columns to the user's view by name, and
		/// aligns Label cells to the top left so the bitmap is not centered.
		/// </summary>
		public void ApplyFormat()
		{
			if (dgv.InvokeRequired)
			{
				dgv.Invoke(new delApplyFormat(ApplyFormat));
			}
			else
			{

				GridView view = null;
				User user = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);
				if (user != null)
					view = (GridView)user.views.FromName(deviceName);

				if (view != null)
				{
					if (dgv.ColumnCount > 0)
					{
						foreach (DataGridViewColumn dgcol in dgv.Columns)
						{
							GridViewColumn gridcol = (GridViewColumn)view.list.FromName(dgcol.Name);
							if (gridcol != null)
								dgcol.Width = gridcol.width;

							if (dgcol.Name == "Label")
							{
								dgcol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
							}
						}
					}
				}

				if (dgv.RowCount > 0)
				{
					foreach (DataGridViewRow dgRow in dgv.Rows)
					{
						foreach (DataGridViewCell dgCell in dgRow.Cells)
						{
							if (dgCell.OwningColumn.Name == "Label")
								dgCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
						}
					}
				}
			}
		}

		private void dgv_ColumnSortModeChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
		{
		}


		private void dgv_ColumnHeaderMouseClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{

			canSave = true;
		}

		#endregion Formatting

		#region Searching

		/// <summary>
		/// Returns each distinct value in the column matching this caption, in first-seen table
		/// order; null for an empty table or empty name.
		/// </summary>
		public string[] GetColumnValues(string columnName)
		{
			if (dt.Rows.Count == 0)
				return null;

			if (columnName == "")
				return null;

			ArrayList list = new ArrayList();
			int idx = 0;
			while (dt.Columns[idx].Caption != columnName) idx++;
			string colVal;
			foreach (DataRow dr in dt.Rows)
			{
				colVal = dr[idx].ToString();
				if (!list.Contains(colVal))
					list.Add(colVal);
			}
			return ((string[])list.ToArray(typeof(string)));
		}

		/// <summary>
		/// Takes a DataView RowFilter expression; only the grid is filtered, so methods using table
		/// indexes still see every row.
		/// </summary>
		public void SetFilter(string filterString)
		{
			dv.RowFilter = filterString;
		}
		public void SetOrder(string orderString)
		{
			dv.Sort = orderString;
		}

		/// <summary>
		/// Gives the last table row's timestamp, the oldest given AddRecord's insert order; dtime
		/// is left unchanged when the table is empty.
		/// </summary>
		public bool GetOldestRecordKey(ref DateTime dtime)
		{
			int CNO = dt.Rows.Count;
			if (CNO > 0)
			{
				DataRow dr = dt.Rows[CNO - 1];
				if (dr != null)
				{
					dtime = (DateTime)dr["TimeStamp"];
					return true;
				}
			}
			return false;
		}
		#endregion Searching


		private delegate void delUpdateChanges();
		/// <summary>
		/// AcceptChanges marks every row unchanged, then the grid is repainted if visible.
		/// </summary>
		public void UpdateChanges()
		{
			if (dgv.InvokeRequired)
				this.Invoke(new delUpdateChanges(UpdateChanges));
			else
			{
				dt.AcceptChanges();
				if (dgv.Visible)
					dgv.Update();
			}
		}

		private void dgv_CellLeave(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// Update the cell before leaving it because if the cell being left 
			// is not changed, the value of the cell stays null. 
			if (dgv.IsCurrentCellDirty)
			{
				dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].EditedFormattedValue;
			}
		}

		/// <summary>
		/// The tooltip names the template field behind the column, or says the item is not used
		/// when the column maps to nothing.
		/// </summary>
		private void dgv_CellToolTipTextNeeded(object sender, System.Windows.Forms.DataGridViewCellToolTipTextNeededEventArgs e)
		{
			if (e.RowIndex > -1 && e.ColumnIndex > -1)
			{
				if (dgv.Rows[e.RowIndex].Cells["TimeStamp"].Value != null)
				{
					DateTime dtime = (DateTime)dgv.Rows[e.RowIndex].Cells["TimeStamp"].Value;
					DataRow dr;
					Template template;
					dr = GetRow(dtime);
					if (dr != null)
					{
						template = GetTemplate(dr);
						if (template != null)
							e.ToolTipText = GetItemNameFromColumn(dgv.Columns[e.ColumnIndex].Name, template);
						if (e.ToolTipText == "")
							e.ToolTipText = "Item not used in this Template";
					}
				}
			}
		}

		/// <summary>
		/// Colors the Outlet cell of one grid row; does nothing if there is no Outlet column.
		/// </summary>
		public void UpdateOutletColors(int row)
		{
			int col = GetColumnIndex("Outlet");
			if (col < 0) return;
			dgv.Rows[row].Cells[col].Style.BackColor = this.GetOutletColor(row);
		}

		/// <summary>
		/// Colors the Outlet cell of every grid row from its outlet's color.
		/// </summary>
		public void UpdateOutletColors()
		{
			int col = GetColumnIndex("Outlet");
			if (col < 0) return;
			foreach (DataGridViewRow dgRow in dgv.Rows)
			{
				dgRow.Cells[col].Style.BackColor = this.GetOutletColor(dgRow.Index);
			}
		}

		private void dgv_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
		}

		public void UnSelect()
		{
			dgv.ClearSelection();
		}

		#region Designer
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private System.Windows.Forms.DataGridView dgv;
		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label label1;


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dgv = new System.Windows.Forms.DataGridView();
			this.lblCaption = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
			this.SuspendLayout();
			// 
			// dgv
			// 
			this.dgv.AllowUserToAddRows = false;
			this.dgv.AllowUserToDeleteRows = false;
			this.dgv.AllowUserToOrderColumns = true;
			this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgv.Location = new System.Drawing.Point(0, 139);
			this.dgv.Name = "dgv";
			this.dgv.Size = new System.Drawing.Size(389, 104);
			this.dgv.TabIndex = 0;
			this.dgv.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgv_RowsAdded);
			this.dgv.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dgv_CellToolTipTextNeeded);
			// 
			// lblCaption
			// 
			this.lblCaption.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.lblCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCaption.Location = new System.Drawing.Point(0, 0);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(389, 20);
			this.lblCaption.TabIndex = 1;
			this.lblCaption.Text = "label1";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Trebuchet MS", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.CornflowerBlue;
			this.label1.Location = new System.Drawing.Point(12, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(169, 27);
			this.label1.TabIndex = 2;
			this.label1.Text = "Loading data...";
			// 
			// myDataGrid
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.dgv);
			this.Controls.Add(this.label1);
			this.Name = "myDataGrid";
			this.Size = new System.Drawing.Size(389, 299);
			this.Resize += new System.EventHandler(this.myDataGrid_Resize);
			((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
