/*
 * Shows session records in a WinForms DataGrid bound to the table inherited from MemDB. Column
 * names are translated through the template of the record being added: "Template", "Hopper" and
 * "Outlet" stay as they are, and the rest map to template fields, so row values are looked up by
 * field name. AddRecord(itemVal) also keeps each record as a string, and Redraw uses those strings
 * to clear and rebuild the rows. The selection helpers work on grid row indexes.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Common;
using CommonDB;
using ObjectCollections;
using ObjectEditors;

namespace melroTia
{
	public class sessionGrid: MemDB
	{
		public System.Windows.Forms.DataGrid	dg = null;
		public System.Collections.ArrayList		records = new ArrayList();
		public ObjectCollections.Template template = null;
		public sessionGrid(System.Windows.Forms.DataGrid _dgSession)
		{
			dg = _dgSession;
			dg.SetDataBinding(GetDataSet(), GetTableName());
		}
		public int Count()
		{ return GetRowCount();}
		public void ClearRowsAndData()
		{
			ClearRows();
		}
		public void AddRecord(itemVal record)
		{
			// Inserting at 0 keeps the newest string first. Redraw walks the list from its end, so
			// it replays records in the order they were added.
			records.Insert(0, record.toString());
			addRecord(record);
		}
		public void addRecord(itemVal record)
		{
			string tn = record.GetVal("Template");
            // Stored in the field because GetColumnName reads it while the loop below builds the
            // row.
            template = (ObjectCollections.Template)ObjectCollections.Template.list.FromName(tn);

			// With no template, the method returns before a row is opened, so nothing is added.
			if (template == null) return;
			OpenAddRow();
			string v = "";
			string val = "";
			// i and k advance together, so the value for column k goes into slot k.
			for(int i=0, k=0; k < GetColumnCount(); k++)
			{
					string name = this.GetColumnName(k);
					val = record.GetVal(name);
					AddRowVal(i,val);
					i++;
			}
			CloseAddRowTop();
		}


			
		public void AddRecordDirect()
		{
			// No template lookup happens here, so column names use whatever template the last
			// addRecord left. Like AddRecord(), this adds nothing to records, so a Redraw drops
			// the row.
			itemVal record = Item.GetRecord();
			Item.ConvertIDToNames(record);
			OpenAddRow();
			string v = "";
			string val = "";
			for(int i=0, k=0;k<GetColumnCount();k++)
			{
				string name = this.GetColumnName(k);
				val = record.GetVal(name);
				AddRowVal(i,val);
				i++;
			}
			CloseAddRowTop();
		}
		public void AddRecord()
		{
			itemVal record = Item.GetRecord();
			Item.ConvertIDToNames(record);
			addRecord(record);
		}
		public void Remove(int index)
		{
			RemoveAt(index);
		}
		public void Redraw()
		{
			ClearRows();
			itemVal record = null;
			for(int i=records.Count-1; i>=0;i--)
			{
				record = new itemVal();
				record.fromString((string)records[i]);
				addRecord(record);
			}
		}
		public override string  GetColumnName(int index)
		{
			string colname = base.GetColumnName(index);
			if (template != null)
			{
				switch(colname)
				{
					case "Template": 
					case "Hopper": 
					case "Outlet": 
						break;
					default:
						// Skips the first four characters and parses the rest as a 1-based number.
						// For example, a remaining "3" selects template.fields[2].
						int i = int.Parse(colname.Substring(4));
						i--;
						colname  = template.fields[i].Name;
						break;
				}
			}
			return colname;
		}
		public itemVal GetRecord(int row)
		{
			itemVal _record = new itemVal();
			// A row at or beyond the row count gives an empty record instead of a lookup.
			if (row < GetRowCount())
			{
				for(int i=0; i<GetColumnCount(); i++)
				{
					string name = GetColumnName(i);
					string val = GetFieldStringVal(i,row);
					_record.Add(name, val);
				}
			}
			return _record;
		}
		public void SelectAll()
		{
			for(int i=0; i<Count(); i++) dg.Select(i);
		}
		public void ClearAll()
		{
			for(int i=0; i<Count(); i++) dg.UnSelect(i);
		}
		public ArrayList GetSelectedRows()
		{
			ArrayList al = new ArrayList();
			for(int i=0; i<Count(); i++)
			{
				if (dg.IsSelected(i)) al.Add(i);
			}
			// Reversing puts the highest index first. In that order, removing rows one at a time
			// leaves the indexes still to be removed valid.
			al.Reverse();
			return al;
		}
		public void RemoveSelected()
		{
			ArrayList al = GetSelectedRows();
			if (al != null)
			{
			}
		}

		public void SetColumnHeader(string name)
		{}

	}
}
