/*
 * Provides a provider-neutral database facade plus two table helpers built on it. Database holds a
 * shared connected flag and takes its ConnectionInfo from the static slots that ConnectionInfo.Add
 * fills; its query, cursor and transaction members report failure here, and the helpers
 * instantiate AccessDB or SQLDB in its place. tableConfig is a static key/value store in the
 * system database's config table, keyed by integer type. table works on one data-database table
 * named by tableType: it lazily creates the matching Database subclass, builds SQL text, and turns
 * result rows into Common.itemVal objects named after their columns without the leading letter.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;

namespace newDB
{
	public class Database
	{
        /// <summary>
        /// Static, so every Database instance shares one flag; reads and writes both go through
        /// connectedLock.
        /// </summary>
        private static bool connected = false;
        public static object connectedLock = new Object();

        public string errorString;
        public const string TYPE_DATA = "data";
        public const string TYPE_SYSTEM = "system";
        public const string TYPE_TALVERIO_SYSTEM = "talverioSystem";

        public const string TABLE_TYPE_CONFIG = "config";
        public const string TABLE_TYPE_DATA = "data";
        public const string TABLE_TYPE_DATA_FULL = "dataFull";
        public const string TABLE_TYPE_ARCHIVE = "archive";
        public const string TABLE_TYPE_ARCHIVE_CONFIG = "archiveConfig";
        public const string TABLE_TYPE_INFO = "info";
        public const string TABLE_TYPE_USER_CONFIG = "userConfig";

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null passes through unchanged.
        /// </summary>
        internal static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public bool isConnected()
        {
            bool result = false;

            lock (connectedLock)
            {
                result = connected;
            }

            return result;
        }

        public void SetConnected(bool _connected)
        {
            lock (connectedLock)
            {
                connected = _connected;

                if (_connected == false)
                {
                }
            }
        }

		/// <summary>
		/// Calls UpdateDatabase only when the shared flag is set, and in this class returns false
		/// either way.
		/// </summary>
		public virtual bool checkConnected()
		{
            if(isConnected() == true)
            {
                UpdateDatabase();
            }

			return false;
		}

		public virtual void UpdateDatabase()
		{

		}		

		public ConnectionInfo connectInfo = null;		

		/// <summary>
		/// Copies whichever static slot matches _type at construction time, so a later
		/// ConnectionInfo.Add does not affect this instance. talverioSystem and unknown types leave
		/// connectInfo null.
		/// </summary>
		public Database(string _type)
		{
			switch (_type)
			{
				case TYPE_DATA:
					connectInfo = ConnectionInfo.connectionData;
					break;

				case TYPE_SYSTEM:
                    connectInfo = ConnectionInfo.connectionSystem;
					break;
							
				case TYPE_TALVERIO_SYSTEM:					
					break;
			}			
		}

		/// <summary>
		/// The members below form the cursor interface that tableConfig and table use: Open runs a
		/// query, MoveNext reports through its ref argument whether a row is current, the Get
		/// methods read that row, and Close ends it.
		/// </summary>
		public virtual bool CreateTable(string tableType)
		{
            return false;
		}

		public virtual bool Open(string sql)
		{
			return false;
		}

		public virtual void Close()
		{
		}

		public virtual bool MoveNext(ref bool result)
		{
			return false;
		}

		public virtual bool Execute(string sql)
		{
			return false;
		}

		public virtual bool Execute(string sql, ref int rowsChanged)
		{
			return false;
		}

		public virtual bool GetString(int index, ref string s)
		{
			return false;
		}

		public virtual bool GetString(string fname, ref string s)
		{
			return false;
		}

		public virtual bool GetDouble(int index, ref double d)
		{
			return false;
		}

		public virtual bool GetInt(int index, ref int i)
		{
			return false;
		}

		public virtual bool GetInt(string fname, ref int i)
		{
			return false;
		}

		public virtual bool GetColName(int index, ref string name)
		{
			return false;
		}

		public virtual bool GetColCount(ref int count)
		{
			return false;
		}

		public virtual int GetRecord(object [] o)
		{
			return -1;
		}

        public virtual bool TableExists(string tableName)
        {
            return false;
        }
		
		public virtual bool GetLong(int index, ref long val)
		{
			return false;
		}
	
		/// <summary>
		/// table drives these in order: TransactStart, then TransactAdd for each statement, then
		/// TransactionCommit.
		/// </summary>
		public virtual bool TransactStart()
		{
			return false;
		}

		public virtual bool TransactAdd(string sql)
		{
			return false;
		}

		public virtual bool TransactionCommit()
		{			
			return false;
		}
	}

	/// <summary>
	/// One string per integer key in the system database's config table; the DATA_TYPE constants
	/// are those keys.
	/// </summary>
	public class tableConfig
	{
		public const int DATA_TYPE_ACCOUNT = 10;
		public const int DATA_TYPE_MONITER = 11;
		public const int DATA_TYPE_TEMPLATE = 12;
		public const int DATA_TYPE_ITEM = 13;
		public const int DATA_TYPE_PARSER = 14;
		public const int DATA_TYPE_FUNCTION = 15;
		public const int DATA_TYPE_OBJECT = 16;
		public const int DATA_TYPE_REPORT = 17;
		public const int DATA_TYPE_ARCHIVE_OBJECT = 18;
		public const int DATA_TYPE_GENERAL = 19;

		/// <summary>
		/// Shared across all callers and created once by Init; sql keeps the text of the last
		/// statement built.
		/// </summary>
		public static Database db = null;		

		public static string sql = "";

		/// <summary>
		/// Creates db once, as AccessDB or SQLDB according to the runtime type of connectionSystem.
		/// Returns false while connectionSystem is null or of another type, and true for every call
		/// after db exists.
		/// </summary>
		public static bool Init()
		{
			if (db == null && ConnectionInfo.connectionSystem != null)
			{
				if (ConnectionInfo.connectionSystem.GetType() == typeof(ConnectionInfoAccess))
				{
					db = new AccessDB(Database.TYPE_SYSTEM);
				}
				else if (ConnectionInfo.connectionSystem.GetType() == typeof(ConnectionInfoSQL))
				{
					db = new SQLDB(Database.TYPE_SYSTEM);
				}

				if (db == null) return false;
			}

			return db != null;
		}

		public static bool CreateTable()
		{
			if (!Init()) return false;

			return db.CreateTable(Database.TABLE_TYPE_CONFIG);
		}

		public static bool SetData(int dataType, string data)
		{
			if (!Init()) return false;

			bool result = false;
			long timestamp = DateTime.Now.Ticks;
			
			// Acts as an upsert: an UPDATE changing exactly one row counts as success. Any other
			// count, such as 0 for a new key, falls through to an INSERT with positional values in
			// the order timestamp, type, data. Example: SetData(12, "x") with no row for 12
			// inserts (ticks, 12, 'x').
			sql = string.Format("UPDATE {0} SET stimestamp = {1}, sdata = '{2}' WHERE stype = {3}",
				Database.TABLE_TYPE_CONFIG, timestamp, Database.EscapeSql(data), dataType);

			int rowsChanged = 0;
			// If the UPDATE itself fails, no INSERT is tried and false is returned.
			if (db.Execute(sql, ref rowsChanged))
			{
				if (rowsChanged == 1)
				{
					result = true;
				}
				else
				{
					// add new entry
					sql = string.Format("INSERT INTO {0} VALUES({1}, {2}, '{3}')",
						Database.TABLE_TYPE_CONFIG, timestamp, dataType, Database.EscapeSql(data));

					result = db.Execute(sql);
				}
			}
			
			return result;
		}

		/// <summary>
		/// Returns true whenever the query opens, even when no row exists; data then keeps the
		/// caller's value, so callers should preset it.
		/// </summary>
		public static bool GetData(int dataType, ref string data)
		{
			if (!Init()) return false;

			bool result = false;

			sql = string.Format("SELECT sdata FROM {0} WHERE stype = {1}",
				Database.TABLE_TYPE_CONFIG, dataType);

			if (db.Open(sql))
			{
				result = true;
				
				bool moveResult = false;
				if (db.MoveNext(ref moveResult))
				{
					if (moveResult)
					{
						db.GetString("sdata", ref data);
					}
				}

				db.Close();
			}

			return result;
		}

		public static bool HasChanged(int dataType, long timestamp, ref bool result)
		{								
            result = true;

            return true;
		}
	}

	/// <summary>
	/// Columns are named s0, s1 and so on; the queries below use s0 as the record id, s2 as a step
	/// number and s5 as a timestamp.
	/// </summary>
	public class table
	{
		protected Database db = null;
		public string sql = "";
		public string tableType = "";

		public Database GetDB()
		{
			if (!Init()) return null;

			return db;
		}

		/// <summary>
		/// Same lazy creation as tableConfig.Init, but per instance and driven by connectionData.
		/// </summary>
		protected bool Init()
		{
			if (db == null && ConnectionInfo.connectionData != null)
			{
				if (ConnectionInfo.connectionData.GetType() == typeof(ConnectionInfoAccess))
				{
					db = new AccessDB(Database.TYPE_DATA);
				}

				if (ConnectionInfo.connectionData.GetType() == typeof(ConnectionInfoSQL))
				{
					db = new SQLDB(Database.TYPE_DATA);
				}

				if (db == null) return false;
			}

			return db != null;
		}

		public bool CreateTable()
		{
			if (!Init()) return false;

			return db.CreateTable(tableType);
		}

		/// <summary>
		/// Example: id 7 on table data gives ALTER TABLE data ADD s7 varchar(max) on SQL Server, or
		/// a Memo column on Access.
		/// </summary>
		public bool AddItem(int id)
		{
			if (!Init()) return false;

			string sql = "";

			if (ConnectionInfo.connectionData.GetType() == typeof(ConnectionInfoAccess))
			{
				sql = string.Format("ALTER TABLE " + tableType + " ADD s{0} Memo", id);
			}
			else
			{
				sql = string.Format("ALTER TABLE " + tableType + " ADD s{0} varchar(max)", id);
			}
			return db.Execute(sql);
		}

		public bool RemoveItem(int id)
		{
			if (!Init()) return false;
			
			string sql = string.Format("ALTER TABLE " + tableType + " DROP COLUMN s{0}", id);
			return db.Execute(sql);
		}

		public bool RemoveRecord(string id)
		{
			if (!Init()) return false;
			
			string sql = string.Format("DELETE FROM {0} WHERE s0 = '{1}'", tableType, Database.EscapeSql(id));
			return db.Execute(sql);
		}

		/// <summary>
		/// Only the data and dataFull tables are cached. Each record is written as
		/// cache\&lt;tableType&gt;\_&lt;ticks&gt;.xml under the current directory, so the file name
		/// depends on the clock. Directory creation sits outside the try, so its failures
		/// propagate, while write failures are ignored.
		/// </summary>
		public void AddCacheRecord(Common.itemVal record)
		{
			string cacheDir = "";

			switch (tableType)
			{
				case Database.TABLE_TYPE_DATA:
				case Database.TABLE_TYPE_DATA_FULL:
					break;

				default:
					return;
			}

			cacheDir = System.IO.Directory.GetCurrentDirectory() + "\\cache\\" + tableType;

			if (!System.IO.Directory.Exists(cacheDir))
				System.IO.Directory.CreateDirectory(cacheDir);

			try
			{
				string filename = "_" + DateTime.Now.Ticks.ToString() + ".xml";

				cacheDir = cacheDir + "\\" + filename;

				System.IO.StreamWriter i = System.IO.File.CreateText(cacheDir);

				if (i != null)
				{
					i.Write(record.ToXML());
					i.Close();
				}

				// wait is required for some reason
				System.Threading.Thread.Sleep(10);
			}
			catch (System.Exception)
			{
			}
		}

		public bool TransactStart()
		{
			if (!Init()) return false;
			
			return db.TransactStart();
		}

		/// <summary>
		/// Neither this nor TransactionCommit calls Init, so TransactStart must have run on this
		/// instance first or db is null.
		/// </summary>
		public bool TransactAdd(string sql)
		{ 
			return db.TransactAdd(sql);
		}

		public bool TransactionCommit()
		{		
			return db.TransactionCommit();
		}

		/// <summary>
		/// Also stores the statement in the sql field.
		/// </summary>
		public string GetSQLRemoveRecord(string id)
		{
			return sql = string.Format("DELETE FROM {0} WHERE s0 = '{1}'", tableType, Database.EscapeSql(id));
		}
		
		public bool TransactRemoveRecord(string id)
		{			
			string sql = GetSQLRemoveRecord(id);
			return db.TransactAdd(sql);
		}

		/// <summary>
		/// With getNextID set, column 2 is overwritten with the next step that a new tableFullData
		/// reports for sid. Throws ArgumentException instead of returning a bad statement.
		/// </summary>
		public string GetSQLAddRecord(Common.itemVal record, string sid, bool getNextID)
		{
			if (getNextID)
			{
				tableFullData fullDB = new tableFullData();
				int newStep = fullDB.GetNextStep(sid);
				record.SetVal("2", newStep.ToString());
			}

			string insertSql = "";
			if (!TryGetSQLInsert(record, ref insertSql))
				throw new ArgumentException("Invalid record field name or numeric value.", "record");

			return insertSql;
		}

		/// <summary>
		/// Lists only fields with non-empty values; names must be all digits and become column s
		/// plus the name. Columns 2 and 5 are parsed as invariant integers and written unquoted,
		/// everything else is escaped and quoted. Example: {0:"a1", 2:"3", 4:""} on table data
		/// gives INSERT INTO data (s0,s2) VALUES ('a1',3).
		/// </summary>
		private bool TryGetSQLInsert(Common.itemVal record, ref string insertSql)
		{
			string colString = "";
			string dataString = "";

			for (int i = 0; i < record.Count(); i++)
			{
				string name = record.GetName(i);
				string val = record.GetVal(i);

				if (val != "")
				{
					if (!IsColumnNumber(name))
						return false;

					if (colString != "")
						colString += ",";

					colString += "s" + name;

					if (dataString != "")
						dataString += ",";

					if (name == "5" || name == "2")
					{
						long number;
						if (!long.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
							return false;

						dataString += number.ToString(CultureInfo.InvariantCulture);
					}
					else
					{
						dataString += "'" + Database.EscapeSql(val) + "'";
					}
				}
			}

			insertSql = string.Format("INSERT INTO " + tableType + " ({0}) VALUES ({1})", colString, dataString);
			return true;
		}

		/// <summary>
		/// True only for a non-empty string of ASCII digits, so every built column name is s
		/// followed by digits.
		/// </summary>
		private static bool IsColumnNumber(string name)
		{
			if (string.IsNullOrEmpty(name))
				return false;

			foreach (char c in name)
			{
				if (c < '0' || c > '9')
					return false;
			}

			return true;
		}

		/// <summary>
		/// For the data, archive and archiveConfig tables, the delete is queued before the insert
		/// inside the same transaction; other tables get only the insert.
		/// </summary>
		public bool TransactAddRecord(Common.itemVal record, string sid, bool getNextID)
		{
			// delete item with that id if already exists

			switch (tableType)
			{
				case Database.TABLE_TYPE_DATA:
				case Database.TABLE_TYPE_ARCHIVE:
				case Database.TABLE_TYPE_ARCHIVE_CONFIG:
					if (!TransactRemoveRecord(sid))
						return false;
					break;
			}

			string sql = GetSQLAddRecord(record, sid, getNextID);			
			return db.TransactAdd(sql);
		}

		/// <summary>
		/// Unlike TransactAddRecord, the delete and insert run immediately as separate statements,
		/// and an invalid field makes it return false instead of throwing.
		/// </summary>
		public bool AddRecord(Common.itemVal record, string sid)
		{
			if (!Init()) return false;


			// delete item with that id if already exists

			switch (tableType)
			{
				case Database.TABLE_TYPE_DATA:
				case Database.TABLE_TYPE_ARCHIVE:
				case Database.TABLE_TYPE_ARCHIVE_CONFIG:
					if (!RemoveRecord(sid))
						return false;
					break;
			}

            // A step is assigned only when column 2 is empty or -1. Example: existing steps up to
            // 4 for sid give 5.
            if (record.GetVal("2") == "" ||
                record.GetVal("2") == "-1")
            {
                int newStep = GetNextStep(sid);
                record.SetVal("2", newStep.ToString());
            }

			string insertSql = "";
			if (!TryGetSQLInsert(record, ref insertSql))
				return false;

			sql = insertSql;
			return db.Execute(sql);
		}

		public void ClearTable()
		{
			if (!Init()) return;

			sql = string.Format("DELETE FROM {0}", tableType);
			db.Execute(sql);
		}

		/// <summary>
		/// Reads position 5 of the current row: Access yields a double, rounded to long by
		/// Convert.ToInt64, and SQL Server a long. Returns an empty string when the read fails.
		/// </summary>
		private string getTimestamp()
		{
			string timestamp = "";

			if (ConnectionInfo.connectionData.GetType() == typeof(ConnectionInfoAccess))
			{
				double doub = 0;
				if (db.GetDouble(5, ref doub))
				{
					timestamp = Convert.ToInt64(doub).ToString();
				}
			}
			else // sql
			{
				long longTemp = 0;
				if (db.GetLong(5, ref longTemp))
				{
					timestamp = longTemp.ToString();
				}
			}

			return timestamp;
		}

		/// <summary>
		/// Selects rows whose column s&lt;archiveParentID&gt; equals archiveParent, ordered by s5.
		/// recordNum is reassigned to the column count before it is used.
		/// </summary>
		public ArrayList GetObjects(string archiveParent, int archiveParentID, int recordNum)
		{
			if (!Init()) return null;

			ArrayList aList = new ArrayList();

			sql = string.Format("SELECT * FROM {0} WHERE s{1} = '{2}' ORDER BY s5", tableType, archiveParentID, Database.EscapeSql(archiveParent));

			if (db.Open(sql))
			{	
				recordNum = -1;
				db.GetColCount(ref recordNum);

				bool moveResult = true;

				// Reads rows until MoveNext reports through moveResult that no row is current.
				do
				{
					if (db.MoveNext(ref moveResult))
					{
						if (moveResult)
						{
							Common.itemVal i = new Common.itemVal();

							for (int j = 0; j < recordNum; j++)
							{
								string name = "";
								db.GetColName(j, ref name);
								// Drops the first character of the column name, so s5 becomes item
								// name 5.
								name = name.Substring(1);

								string dataResult = "";

								// Position, not name, selects the reader: position 2 as int,
								// position 5 through getTimestamp, and the rest as strings.
								switch (j)
								{
									case 2: // int
										int intRes = -1;
										db.GetInt(j, ref intRes);

										dataResult = intRes.ToString();
										break;

									case 5: // timestamp
										dataResult = getTimestamp();
										break;

									default:
										db.GetString(j, ref dataResult);
										break;
								}

								i.Add(name, dataResult);
							}

							aList.Add(i);
						}
					}
				}

				while (moveResult);

				db.Close();
			}

			return aList;
		}

		/// <summary>
		/// The return value says whether the query opened and the first MoveNext succeeded; result
		/// says whether any row has s11 equal to parentID.
		/// </summary>
		public bool ChildArchiveObjectsExist(string parentID, ref bool result)
		{
			bool success = false;

			if (!Init()) return success;

			sql = string.Format("SELECT * FROM {0} WHERE s11 = '{1}'", tableType, Database.EscapeSql(parentID));

			if (db.Open(sql))
			{
				success = db.MoveNext(ref result);
				db.Close();
			}

			return success;
		}

		/// <summary>
		/// filter is inserted as raw SQL after WHERE, so callers must escape any values in it. An
		/// empty filter returns all rows ordered by s5 descending.
		/// </summary>
		public ArrayList GetFilteredObjects(string filter)
		{
			if (!Init()) return null;

			if (filter != "")
				filter = "WHERE " + filter;				
			else
				filter = "ORDER BY s5 DESC";

			ArrayList aList = new ArrayList();

			sql = string.Format("SELECT * FROM {0} {1}", tableType, filter);

			if (db.Open(sql))
			{
				int count = -1;
				db.GetColCount(ref count);

				// Both arrays are sized once from the column count and reused for every row;
				// column names are read only on the first row and then cached in cols.
				string[] cols = new string[count];
				object[] record = new object[count];

				bool moveFirst = true;

				bool moveResult = true;

				do
				{
					if (db.MoveNext(ref moveResult))
					{
						if (moveResult)
						{
							Common.itemVal i = new Common.itemVal();

							// Loads the whole row into record, so the loop reads values from the
							// array; position 5 still goes through getTimestamp, which reads the
							// cursor.
							db.GetRecord(record); 

							for (int j = 0; j < count; j++)
							{	
								string name = "";
								if (moveFirst)
								{
									db.GetColName(j, ref name);
									name = name.Substring(1);
									cols[j] = name;
								}
								else
									name = cols[j];

								string val = "";

								// DBNull fields become empty strings. Unboxing needs the exact
								// boxed type, so position 2 is read as short on Access and int
								// otherwise, and every other column except 5 must hold a string.
								if (record[j] != System.DBNull.Value)
								{

								
									switch (j)
									{
										case 2: // idStep int							
											if (ConnectionInfo.connectionData.GetType() == typeof(ConnectionInfoAccess))
											{
												short temp = (short)record[j];
												val = temp.ToString();
											}
											else
											{
												int temp = (int)record[j];
												val = temp.ToString();
											}
											break;

										case 5: // timestamp
											val = getTimestamp();
											break;

										default:
											val = (string)record[j];
											break;
									}
								}

								i.AddNoCheck(name, val);                                
							}

							aList.Add(i);
							moveFirst = false;
						}
					}
				}

				while (moveResult);

				db.Close();
			}

			return aList;
		}

		/// <summary>
		/// Same query and row shape as GetFilteredObjects, but each column is read through the
		/// typed cursor getters, starting from -1 for position 2 and an empty string otherwise.
		/// </summary>
		public ArrayList GetFilteredObjects1(string filter)
		{
			if (!Init()) return null;

			if (filter != "")
				filter = "WHERE " + filter;				
			else
				filter = "ORDER BY s5 DESC";

			ArrayList aList = new ArrayList();

			sql = string.Format("SELECT * FROM {0} {1}", tableType, filter);

			if (db.Open(sql))
			{
				int count = -1;
				db.GetColCount(ref count);

				string[] cols = new string[count];

				bool moveFirst = true;

				bool moveResult = true;

				do
				{
					if (db.MoveNext(ref moveResult))
					{
						if (moveResult)
						{
							Common.itemVal i = new Common.itemVal();

							for (int j = 0; j < count; j++)
							{	
								string name = "";
								if (moveFirst)
								{
									db.GetColName(j, ref name);
									name = name.Substring(1);
									cols[j] = name;
								}
								else
									name = cols[j];

								string val = "";
								switch (j)
								{
									case 2: // int							
										int intTemp = -1;
										db.GetInt(j, ref intTemp);

										val = intTemp.ToString();
										break;

									case 5: // timestamp
										val = getTimestamp();
										break;

									default:
										db.GetString(j, ref val);
										break;
								}

                                i.AddNoCheck(name, val);
							}

							aList.Add(i);
							moveFirst = false;
						}
					}
				}

				while (moveResult);

				db.Close();
			}

			return aList;
		}

		public bool TableExists(string tableName)
		{
			if (!Init()) return false;

			return db.TableExists(tableName);
		}

		/// <summary>
		/// Returns MAX(s2)+1 over dataFull rows with s0 equal to sid, e.g. a maximum of 4 gives 5.
		/// If GetInt leaves newStep at -1 the result is 0; if the query does not open, -1.
		/// </summary>
		public int GetNextStep(string sid)
		{
			if (!Init()) return -1;

			int newStep = -1;

			string sql = string.Format("SELECT MAX(s{0}) FROM {1} WHERE s0 = '{2}'",
                2, 
				Database.TABLE_TYPE_DATA_FULL, Database.EscapeSql(sid));

			if (db.Open(sql))
			{
				bool result = false;

				if (db.MoveNext(ref result))
				{
					if (result)
					{
						db.GetInt(0, ref newStep);
					}
				}

				newStep++;

				db.Close();
			}

			return newStep;
		}

		public bool IsIDUnique(string id)
		{
			ArrayList temp = new ArrayList();
			temp.Add(id);
			return IsIDListUnique(temp);
		}

		/// <summary>
		/// Builds a quoted, escaped IN list and reports unique when the query returns no row;
		/// returns false when the query does not open.
		/// </summary>
		public bool IsIDListUnique(ArrayList idList)
		{
			if (!Init()) return false;

			bool uniqueID = false;

			string idString = "";

			foreach (string s in idList)
			{
				if (idString != "")
					idString += ",";

				idString += "'" + Database.EscapeSql(s) + "'";
			}

			sql = string.Format("SELECT * FROM {0} WHERE s0 IN ({1})",
				tableType, idString);

			if (db.Open(sql))
			{
				db.MoveNext(ref uniqueID);
				uniqueID = !uniqueID;

				db.Close();
			}

			return uniqueID;
		}
	}
}
