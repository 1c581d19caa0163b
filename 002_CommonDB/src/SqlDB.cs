/*
 * Wraps ADO.NET access in two classes with the same methods, myDB over SqlClient and myAccessDB
 * over OleDb. A query runs as Open(sql), then MoveNext per row with Get calls reading the current
 * row, then Close, which releases the reader, connection and any transaction held in fields.
 * Getters return false on failure and keep the exception text in errorString for GetError. Execute
 * runs one statement on its own connection, while TransactionStart, repeated TransactionAdd and
 * TransactionCommit run several on one connection. myDB shares one static connection string across
 * instances; myAccessDB keeps one per instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace CommonDB
	{
	/// <summary>
	/// Reader, command, connection and transaction live in fields, so one instance serves one query
	/// or one transaction at a time; a new Open, Execute or TransactionStart overwrites them.
	/// </summary>
	public class myDB
		{

		protected SqlConnection sqlConn;
		protected SqlCommand sqlComm;
		protected SqlDataReader sqlRead;

		protected SqlTransaction sqlTrans;   // transaction
		public string errorString;
		/// <summary>
		/// Static, so every myDB, including those built without arguments, connects with the string
		/// most recently set by the string constructor or CanConnect(string).
		/// </summary>
		public static string connectString = "";
		/// <summary>
		/// isConnected and setConnected lock on this object, so reads and writes of the flag from
		/// several threads do not interleave; CanConnect, Open and Execute never change the flag.
		/// </summary>
		static myConnected myconnected = new myConnected();
		public static bool isConnected()
			{
			bool result = false;
			lock(myconnected)
				{
				result = myconnected.connected;
				}
			return result;
			}

		public static void setConnected(bool f)
			{
			lock(myconnected)
				{
				myconnected.connected = f;
				}
			}

		public myDB()
			{
			}

		public myDB(int i)
			{
			}

		public myDB(string _connectString)
			{
			sqlConn = null;
			sqlComm = null;
			sqlRead = null;
			sqlTrans = null;
			// Writes the shared static, so instances created earlier also switch to this
			// connection string.
			connectString = _connectString;
			}

		public string GetError()
			{
			return errorString;
			}

		public static bool CanConnect(string _connectString)
			{
			// Also replaces the shared string used by later Open and Execute calls on every
			// instance.
			connectString = _connectString;
			return CanConnect();
			}

		// check out access to the database
		public static bool CanConnect() 
			{
			// Any exception from Open counts as failure; the test connection is local and is
			// disposed either way.
			bool connected = true;

			SqlConnection sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectString;
	  
			try 
	  			{
				sqlConn.Open();
	  			} 
			catch (Exception) 
	   			{
				connected = false;
	   			}

			if (connected)
		    	sqlConn.Close();

			sqlConn.Dispose();
			return connected;
			}
	  


		// Opens the database and creates a data reader, which can be used in MoveNext.
		// Should remember to close the reader afterwards.
		public bool Open(string sql)
			{
			bool result = true;

			errorString = "";

			// Fields from a previous Open are overwritten, so call Close before reusing the
			// instance.
			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectString;

			sqlComm = new SqlCommand(sql, sqlConn);

			try 
	  			{
	  			sqlConn.Open();
				sqlRead = sqlComm.ExecuteReader();
	  			} 
			catch (Exception e) 
	   			{
				// The connection may already be open when ExecuteReader throws; sqlConn stays set
				// so Close can still release it.
				errorString = e.ToString();
				result = false;
	   			}
			return result;
			}



		public void Close()
			{
			// Each resource is released only if present and its field is then set to null, so a
			// second Close does nothing.
			if(sqlRead != null)
				{
				if(!sqlRead.IsClosed)
					sqlRead.Close();
				sqlRead = null;
				}

			if(sqlConn != null)
				{
				if(sqlConn.State == System.Data.ConnectionState.Open)
					sqlConn.Close();
				sqlConn.Dispose();
				sqlConn = null;
				}

			// Disposed after the connection closes; TransactionCommit has already committed or
			// rolled back before it calls Close.
			if(sqlTrans != null)
				{
				sqlTrans.Dispose();
				sqlTrans = null;
				}
			}


		// read the next record from the database
		// from the reader
		public bool MoveNext(ref bool result) 
			{
			// The return value says whether Read ran without an exception, and result whether a
			// row is now current: at the end of the rows this gives true with result false, an
			// exception gives false for both, and a closed reader gives false without touching
			// errorString.
			bool retval = false;
			result = false;

			if(!sqlRead.IsClosed)
				{
				try 
	  				{
	  				result = sqlRead.Read();
					retval = true;
					} 
				catch (Exception e) 
					{
					errorString = e.ToString();
					retval = false;
					}
				}
			return retval;
			}

		// read the next record from the database
		// from the reader
		public bool MoveNext() 
			{
			// False covers both the end of the rows and an error; errorString stays empty only at
			// the end of the rows.
			bool result = false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try 
	  				{
	  				result = sqlRead.Read();
					} 
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "MoveNext - Reader is null";
			return result;
			}


		
		public bool GetString(int index, ref string s)
			{
			bool result = false;

			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					// Throws, and so returns false, when the field is NULL or not a string column.
					s = sqlRead.GetString(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetString - Reader is closed";

			return result;

			}

		public bool GetGuid(int index, ref string s)
			{
			bool result = false;

			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					// Formatted in the default form of 32 hex digits in hyphenated groups.
					Guid gid = sqlRead.GetGuid(index);
					s = gid.ToString();
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetGuid - Reader is closed";

			return result;

			}

		
		public bool GetString(string fname, ref string s)
			{
			bool result = false;
			errorString = "";
			int index = -1;

			if(!sqlRead.IsClosed)
				{
				try
					{
					// A missing name throws here, leaving index at -1 so the method returns false
					// with the exception text.
					index = sqlRead.GetOrdinal(fname);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetString - Reader is closed";

			// On success the index overload's result is returned, and that overload clears
			// errorString again.
			if(index != -1)
				return GetString(index, ref s);

			return result;
			}

		public bool GetLong(string fname, ref long li)
			{
			bool result = false;
			errorString = "";
			int index = -1;

			if(!sqlRead.IsClosed)
				{
				try
					{
					index = sqlRead.GetOrdinal(fname);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetLong - Reader is closed";

			if(index != -1)
				return GetLong(index, ref li);

			return result;
			}


		/// <summary>
		/// Int columns are read as Int32 and formatted, and every other type goes to GetString.
		/// Either read fails, returning false, on DBNull or on a type it cannot read.
		/// </summary>
		public bool GetStringForce(string fname, ref string s)
			{
			bool result = false;
			errorString = "";
			int index = -1;
			string data;
			int val;

			if(!sqlRead.IsClosed)
				{
				try
					{
					index = sqlRead.GetOrdinal(fname);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetString - Reader is closed";

			if(index != -1)
				{
				// SQL Server reports its own type names here; for an int column holding 42, s
				// becomes "42".
				data = sqlRead.GetDataTypeName(index);
				if(data == "int" || data == "integer")
					{
					try
						{
						val = sqlRead.GetInt32(index);
						s = string.Format("{0}", val);
						return true;
						}
					catch (Exception e) 
						{
						errorString = e.ToString();
						return false;
						}
					}
				else
					{
					return GetString(index, ref s);
					}
				}
			return result;
			}

		/// <summary>
		/// This overload does not check whether the reader is closed. A DBNull int field returns
		/// false, as GetString does.
		/// </summary>
		public bool GetStringForce(int index, ref string s)
			{
			bool result = false;
			errorString = "";
			int val;

			// An index of -1 returns false with errorString empty.
			if(index != -1)
				{
				string data = sqlRead.GetDataTypeName(index);
				switch(data)
					{
					case "int":
					case "integer":
						try
							{
							val = sqlRead.GetInt32(index);
							s = string.Format("{0}", val);
							result = true;
							}
						catch (Exception e) 
							{
							errorString = e.ToString();
							result = false;
							}
						break;

					default:
						result = GetString(index, ref s);
						break;
					}
				}
			return result;
			}

		public bool GetInt(int index, ref int i)
			{
			bool result = false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					// GetInt32 performs no conversion, so smallint, bigint or decimal columns make
					// this return false.
					i = sqlRead.GetInt32(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetInt - Reader is closed";

			return result;

			}

		public bool GetDateTime(int index, ref DateTime dt)
			{
			bool result = false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					dt = sqlRead.GetDateTime(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetDateTime - Reader is closed";

			return result;

			}

		public bool GetInt(string fname, ref int i)
			{
			bool result = false;
			errorString = "";
			int index = -1;

			if(!sqlRead.IsClosed)
				{
				try
					{
					index = sqlRead.GetOrdinal(fname);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetInt - Reader is closed";

			if(index != -1)
				return GetInt(index, ref i);

			return result;
			}


		public bool GetLong(int index, ref long l)
			{
			bool result = false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					// Likewise needs a bigint column; an int column returns false.
					l = sqlRead.GetInt64(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetLong - Reader is closed";

			return result;

			}

		public bool GetDouble(int index, ref double d)
			{
			bool result = false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					// Needs a float column; real or decimal columns return false.
					d = sqlRead.GetDouble(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetDouble - Reader is closed";

			return result;

			}

		 
		// perform updates, inserts and deletes
		public bool Execute(string sql)
			{
			// The affected-row count is dropped; use the other overload to read it.
			int rowsAffected = 0;
			return Execute(sql, ref rowsAffected);
			}

		public int GetNextIndex(string table, string field)
			{
			int highest = -1;

			// For example table "orders" and field "id" give "SELECT MAX(id) FROM orders".
			string sql = string.Format("SELECT MAX({0}) FROM {1}", field, table);

			if(Open(sql))
			{
			if(MoveNext())
				{
				GetInt(0, ref highest);
				}
			Close();
			}

			// If the query fails, returns no row, or MAX is NULL on an empty table, GetInt leaves
			// highest at -1 and the result is 0; a MAX of 41 gives 42.
			highest++;
			return highest;

			}

		public bool Execute(string sql, ref int rowsAffected)
			{
			bool result = false;

			errorString = "";

			// Uses the shared fields, and Close in the finally block also closes any reader or
			// transaction this instance holds, so Execute ends a query or transaction in progress
			// on the same object.
			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectString;

			sqlComm = new SqlCommand(sql, sqlConn);
			try 
				{
				sqlConn.Open();
				// ExecuteNonQuery returns the rows changed by INSERT, UPDATE or DELETE and -1 for
				// other statements.
				rowsAffected = sqlComm.ExecuteNonQuery();
				result = true;
				} 
			catch (Exception e) 
				{
				errorString = e.ToString();
				}
			finally
				{
				Close();
				}

			return result;
			}

		/// <summary>
		/// The connection stays open until TransactionCommit or Close; errorString is not cleared
		/// here, so read it only after a false return.
		/// </summary>
		public bool TransactionStart()
			{

			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectString;

			try
				{
				sqlConn.Open();
				}
			catch (Exception e) 
				{
				errorString = e.ToString();
				return false;
				}

			sqlComm = new SqlCommand();
			// Binding the command to this transaction makes every later TransactionAdd statement
			// run inside it.
			sqlTrans = sqlConn.BeginTransaction();

			sqlComm.Connection = sqlConn;
			sqlComm.Transaction = sqlTrans;

			return true;
			}

		public bool TransactionAdd(string sql)
			{
			// When sqlComm is null the statement is skipped and true is still returned.
			if(sqlComm != null)
				{
				try
					{
					sqlComm.CommandText = sql;
					// A failing statement returns false but leaves the transaction open; nothing
					// is rolled back here.
					sqlComm.ExecuteNonQuery();
					} 
				catch (Exception e) 
					{
					errorString = e.ToString();
					return false;
					}
				}
			return true;
			}

		// commit the transaction
		public bool TransactionCommit()
			{
			errorString = "";

			bool result = false;
			// With no transaction, returns false with errorString empty and does not call Close.
			if(sqlTrans != null)
				{
				try
					{
					sqlTrans.Commit();
					result = true;
					}
				catch (Exception e) 
					{
					// If Rollback itself throws, the finally block still closes the connection and
					// that exception reaches the caller.
					sqlTrans.Rollback();
					errorString = e.ToString();
					result = false;
					}
				finally
					{
					Close();
					}
				}
			return result;
			}

		public bool GetFieldNum(ref long num)
			{
			bool result = false;

			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					// Counts the columns of the current result set, before or after MoveNext.
					num = sqlRead.FieldCount;
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetFieldNum - Reader is closed";

			return result;
			}

		public bool GetFieldInfo(int index, ref string fname, ref Type dtype) 
			{
			bool result = false;

			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					fname = sqlRead.GetName(index);
					// GetFieldType gives the .NET type, such as Int32 for an int column, in the
					// form MemDB.AddColumn accepts.
					dtype = sqlRead.GetFieldType(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetFieldNum - Reader is closed";

			return result;
			}



		}

	/// <summary>
	/// Same flow as myDB over OleDb, with the connection string held per instance and no shared
	/// connected flag.
	/// </summary>
	public class myAccessDB
		{

		protected System.Data.OleDb.OleDbConnection sqlConn;
		protected System.Data.OleDb.OleDbCommand sqlComm;
		protected System.Data.OleDb.OleDbDataReader sqlRead;

		protected System.Data.OleDb.OleDbTransaction sqlTrans;   // transaction

		public string errorString;
		public string connectString = "";

		public myAccessDB()
			{
			}

		public myAccessDB(string _connectString)
			{
			sqlConn = null;
			sqlComm = null;
			sqlRead = null;
			sqlTrans = null;
			connectString = _connectString;
			}

		public string GetError()
			{
			return errorString;
			}


		// check out access to the database
		public bool CanConnect() 
			{
			// An instance method, so it tests this object's connectString rather than a shared
			// one.
			bool connected = true;

			sqlConn = new System.Data.OleDb.OleDbConnection();
			sqlConn.ConnectionString = connectString;
	  
			try 
	  			{
				sqlConn.Open();
	  			} 
			catch (Exception) 
	   			{
				connected = false;
	   			}

			if (connected)
		    	sqlConn.Close();

			sqlConn.Dispose();
			return connected;
			}
	  


		// Opens the database and creates a data reader, which can be used in MoveNext.
		// Should remember to close the reader afterwards.
		public bool Open(string sql)
			{
			bool result = true;
			errorString = "";

			sqlConn = new System.Data.OleDb.OleDbConnection();
			sqlConn.ConnectionString = connectString;

			sqlComm = new System.Data.OleDb.OleDbCommand(sql, sqlConn);

			try 
	  			{
	  			sqlConn.Open();
				sqlRead = sqlComm.ExecuteReader();
	  			} 
			catch (Exception e) 
	   			{
				errorString = e.ToString();
				result = false;
	   			}
			return result;
			}



		public void Close()
			{
			if(sqlRead != null)
				{
				if(!sqlRead.IsClosed)
					sqlRead.Close();
				sqlRead = null;
				}

			if(sqlConn != null)
				{
				if(sqlConn.State == System.Data.ConnectionState.Open)
					sqlConn.Close();

				sqlConn.Dispose();
				sqlConn = null;
				}

			if(sqlTrans != null)
				{
				// Only the reference is dropped; TransactionCommit commits or rolls back before
				// calling Close.
				sqlTrans = null;
				}
			}


		// read the next record from the database
		// from the reader
		public bool MoveNext() 
			{
			bool result=false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try 
	  				{
	  				result = sqlRead.Read();
					} 
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else errorString = "MoveNext - Reader is null";
			return result;
			}

		
		public bool GetString(int index, ref string s)
			{
			bool result = false;

			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					s = sqlRead.GetString(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetString - Reader is closed";

			return result;

			}

		public bool GetGuid(int index, ref string s)
			{
			bool result = false;

			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					Guid gid = sqlRead.GetGuid(index);
					s = gid.ToString();
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetGuid - Reader is closed";

			return result;

			}

		
		public bool GetString(string fname, ref string s)
			{
			bool result = false;
			errorString = "";
			int index = -1;

			if(!sqlRead.IsClosed)
				{
				try
					{
					index = sqlRead.GetOrdinal(fname);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetString - Reader is closed";

			if(index != -1)
				return GetString(index, ref s);

			return result;
			}

		public bool GetLong(string fname, ref long li)
			{
			bool result = false;
			errorString = "";
			int index = -1;

			if(!sqlRead.IsClosed)
				{
				try
					{
					index = sqlRead.GetOrdinal(fname);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetLong - Reader is closed";

			if(index != -1)
				return GetLong(index, ref li);

			return result;
			}


		public bool GetStringForce(string fname, ref string s)
			{
			bool result = false;
			errorString = "";
			int index = -1;
			string data;
			int val;

			if(!sqlRead.IsClosed)
				{
				try
					{
					index = sqlRead.GetOrdinal(fname);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetString - Reader is closed";

			if(index != -1)
				{
				data = sqlRead.GetDataTypeName(index);
				// OleDb reports OLE DB type names, so a 4-byte integer column shows up as
				// "DBTYPE_I4".
				if(data == "int" || data == "integer" || data == "DBTYPE_I4")
					{
					// Not wrapped in try, so an exception from GetInt32, such as on a NULL field,
					// reaches the caller instead of filling errorString.
					val = sqlRead.GetInt32(index);
					s = string.Format("{0}", val);
					return true;
					}
				else
					{
					return GetString(index, ref s);
					}
				}
			return result;
			}

		public bool GetStringForce(int index, ref string s)
			{
			bool result = false;
			errorString = "";
			int val;

			if(index != -1)
				{
				string data = sqlRead.GetDataTypeName(index);
				switch(data)
					{
					case "int":
					case "integer":
					case "DBTYPE_I4":
						// As in the name overload, exceptions from GetInt32 here reach the caller.
						val = sqlRead.GetInt32(index);
						s = string.Format("{0}", val);
						result = true;
						break;

					default:
						result = GetString(index, ref s);
						break;
					}
				}
			return result;
			}

		public bool GetInt(int index, ref int i)
			{
			bool result = false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					// OleDb GetInt32 performs no conversion either, so only 4-byte integer columns
					// succeed.
					i = sqlRead.GetInt32(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetInt - Reader is closed";

			return result;

			}

		public bool GetDateTime(int index, ref DateTime dt)
			{
			bool result = false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					dt = sqlRead.GetDateTime(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetDateTime - Reader is closed";

			return result;

			}

		public bool GetInt(string fname, ref int i)
			{
			bool result = false;
			errorString = "";
			int index = -1;

			if(!sqlRead.IsClosed)
				{
				try
					{
					index = sqlRead.GetOrdinal(fname);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetInt - Reader is closed";

			if(index != -1)
				return GetInt(index, ref i);

			return result;
			}


		public bool GetLong(int index, ref long l)
			{
			bool result = false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					l = sqlRead.GetInt64(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetLong - Reader is closed";

			return result;

			}

		public bool GetDouble(int index, ref double d)
			{
			bool result = false;
			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					d = sqlRead.GetDouble(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetDouble - Reader is closed";

			return result;

			}

		 
		// perform updates, inserts and deletes
		public bool Execute(string sql)
			{
			int rowsAffected = 0;
			return Execute(sql, ref rowsAffected);
			}

		public int GetNextIndex(string table, string field)
			{
			int highest = -1;

			string sql = string.Format("SELECT MAX({0}) FROM {1}", field, table);

			if(Open(sql))
			{
			if(MoveNext())
				{
				GetInt(0, ref highest);
				}
			Close();
			}

			// Same arithmetic as myDB: no row or a NULL MAX gives 0, a MAX of 41 gives 42.
			highest++;
			return highest;
			}

		public bool Execute(string sql, ref int rowsAffected)
			{
			bool result = false;

			errorString = "";

			sqlConn = new System.Data.OleDb.OleDbConnection();
			sqlConn.ConnectionString = connectString;

			sqlComm = new System.Data.OleDb.OleDbCommand(sql, sqlConn);
			try 
				{
				sqlConn.Open();
				rowsAffected = sqlComm.ExecuteNonQuery();
				result = true;
				} 
			catch (Exception e) 
				{
				errorString = e.ToString();
				}
			finally
				{
				// As in myDB, this Close also ends any reader or transaction the instance holds.
				Close();
				}

			return result;
			}

		public bool TransactionStart()
			{

			sqlConn = new System.Data.OleDb.OleDbConnection();
			sqlConn.ConnectionString = connectString;

			try
				{
				sqlConn.Open();
				}
			catch (Exception e) 
				{
				errorString = e.ToString();
				return false;
				}

			sqlComm = new System.Data.OleDb.OleDbCommand();
			sqlTrans = sqlConn.BeginTransaction();

			sqlComm.Connection = sqlConn;
			sqlComm.Transaction = sqlTrans;

			return true;
			}

		public bool TransactionAdd(string sql)
			{
			if(sqlComm != null)
				{
				try
					{
					sqlComm.CommandText = sql;
					sqlComm.ExecuteNonQuery();
					} 
				catch (Exception e) 
					{
					errorString = e.ToString();
					return false;
					}
				}
			return true;
			}

		// commit the transaction
		public bool TransactionCommit()
			{
			errorString = "";

			bool result = false;
			if(sqlTrans != null)
				{
				try
					{
					sqlTrans.Commit();
					result = true;
					}
				catch (Exception e) 
					{
					// If Rollback throws, the finally block still runs Close and the exception
					// reaches the caller.
					sqlTrans.Rollback();
					errorString = e.ToString();
					result = false;
					}
				finally
					{
					Close();
					}
				}
			return result;
			}

		public bool GetFieldNum(ref long num)
			{
			bool result = false;

			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					num = sqlRead.FieldCount;
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetFieldNum - Reader is closed";

			return result;
			}

		public bool GetFieldInfo(int index, ref string fname, ref Type dtype) 
			{
			bool result = false;

			errorString = "";

			if(!sqlRead.IsClosed)
				{
				try
					{
					fname = sqlRead.GetName(index);
					dtype = sqlRead.GetFieldType(index);
					result = true;
					}
				catch (Exception e) 
					{
					errorString = e.ToString();
					result = false;
					}
				}
			else
				errorString = "GetFieldNum - Reader is closed";

			return result;
			}



		}
	/// <summary>
	/// Wraps one boolean in an object so myDB can lock on it while reading or writing; a bool value
	/// cannot itself be a lock target.
	/// </summary>
	public class myConnected
		{
		public bool connected = false;
		public myConnected()
			{
			}
		}



	}
