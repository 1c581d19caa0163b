/*
 * Holds one in-memory table named "data" inside a DataSet, plus three ArrayLists of per-row side
 * values read back by row position. A row is built in steps: OpenAddRow makes a detached row,
 * AddRowVal fills its columns, and CloseAddRow, CloseAddRowTop or InsertRow attaches it. The side
 * lists are filled by separate calls and are not tied to the table, so callers keep them in row
 * order; ClearRows empties all four together.
 */
using System;
using System.Data;
using System.Collections;

namespace CommonDB
	{
	public class MemDB
		{
		DataSet myDataSet;
		DataTable myTable;
		DataRow currentRow;
		int fieldPtr = 0;
		string tableName = "data";
		
		/// <summary>
		/// One string per row, read by position in GetHiddenVal; adding a table row does not add an
		/// entry here.
		/// </summary>
		ArrayList hiddenVals = new ArrayList();
		/// <summary>
		/// Holds long values from AddKeyVal and strings from AddRowKey alike; GetKeyVal returns
		/// either through ToString.
		/// </summary>
		ArrayList keys = new ArrayList();
		ArrayList keys1 = new ArrayList();

		public MemDB()
			{
			myDataSet = new DataSet("myDataSet");
			myTable = new DataTable(tableName);
			myDataSet.Tables.Add(myTable);
			}

		public string GetTableName()
			{
			return tableName;
			}

		public DataSet GetDataSet()
			{
			return myDataSet;
			}

		public void AddColumn(string name, Type datatype)
			{
			DataColumn id = new DataColumn(name, datatype);
			myTable.Columns.Add(id);
			}

		public void AddRowHiddenVal(string hval)
			{
			hiddenVals.Add(hval);
			}
		public void AddRowHiddenValIndex(string hval,int index)
			{
			hiddenVals.Insert(index,hval);
			}


		public string GetHiddenVal(int row)
			{
			// A row past the end gives an empty string; a negative row still throws from the
			// ArrayList indexer.
			if (row < hiddenVals.Count)
				return hiddenVals[row].ToString();
			return "";
			}

		public void AddKeyVal(long keyval)
			{
			keys.Add(keyval);
			}

		public void AddRowKey(string fval)
			{
			keys.Add(fval);
			}
		public void AddRowKey1(string fval)
			{
			keys1.Add(fval);
			}
		
		public string GetKeyVal(int row)
			{
			if (row < keys.Count)
				return keys[row].ToString();
			return "";
			}

		public string GetKey1Val(int row)
			{
			if (row < keys1.Count)
				return keys1[row].ToString();
			return "";
			}



		//start at a new row
		public void OpenAddRow()
			{
			// The row has the table's columns but is not in the table until a Close or Insert call
			// adds it.
			currentRow = myTable.NewRow();
			fieldPtr = 0;
			}

		public void InsertRow(int index)
			{
			// An index above the row count adds the row at the end.
			myTable.Rows.InsertAt(currentRow,index);
			}


		//finish adding the row to the table
		public void CloseAddRow()
			{
			myTable.Rows.Add(currentRow);
			}

		public void CloseAddRowTop()
			{
			myTable.Rows.InsertAt(currentRow,0);
			myTable.AcceptChanges();
			}


		public void AddRowVal(int index, string fval)
			{
			// The table converts the string to the column's type, so "abc" written to an Int32
			// column throws.
			currentRow[index] = fval;
			}

		public void AddRowVal(string fname, string fval)
			{
			currentRow[fname] = fval;
			}

		public void Reset()
			{
			myTable.Columns.Clear();
			ClearRows();
			}

		public void RemoveAt(int index)
			{
			// Only the table row goes; hiddenVals, keys and keys1 keep their entries at the old
			// positions.
			myTable.Rows.RemoveAt(index);
			myTable.AcceptChanges();
			}


		public virtual void ClearRows()
			{
			myTable.Rows.Clear();
			hiddenVals.Clear();
			keys.Clear();
			keys1.Clear();
			}

		public int GetRowCount()
			{
			return myTable.Rows.Count;
			}

		//returns value of field in row 
		public string GetFieldStringVal(string fname, int row)
			{
			return myTable.Rows[row][fname].ToString();
			}
		
		public string GetFieldStringVal(int index, int row)
			{
			return myTable.Rows[row][index].ToString();
			}

		public void SetFieldStringVal(string fname, int row, string fval)
			{
			myTable.Rows[row][fname] = fval;
			}
	
		public int GetColumnCount()
			{
			return myTable.Columns.Count;
			}

		public void GetFieldNames(ref ArrayList names)
			{
			names.Clear();
			for(int i=0;i<myTable.Columns.Count;i++)
				{
				names.Add(myTable.Columns[i].ColumnName);
				}
			}

		public virtual string GetColumnName(int index)
			{
			if(index < myTable.Columns.Count)
				return myTable.Columns[index].ColumnName;
			return "";
			}

		public void GetColumnValues(string fname, ref ArrayList values)
			{
			values.Clear();
			for(int index=0;index<myTable.Rows.Count;index++)
				{
				values.Add(GetFieldStringVal(fname,index));
				}
			}

		public void EndEdit(int row)
			{
			}



		public string GetValOfInCol(string name, string col, string valName)
			{
			// Scans in row order and returns the valName field of the first row whose col text
			// equals name exactly, or "" if none matches.
			for(int index=0;index<myTable.Rows.Count;index++)
				{
				if(GetFieldStringVal(col, index) == name)
					return GetFieldStringVal(valName, index);
				}
			return "";
			}






		}
	}
