/*
 * Runs SQL Server work through ADO.NET SqlClient behind the Database base class's bool-returning
 * interface, keeping exception text in errorString instead of throwing. Most calls build a new
 * SqlConnection from connectInfo's connect string: Execute and checkConnected close it before
 * returning, while Open leaves the connection and reader open so MoveNext and the Get methods can
 * walk rows until Close. TransactStart keeps a connection, command and transaction in the shared
 * fields for TransactAdd calls until TransactionCommit commits or rolls back and closes.
 * updateState copies the connection's open state into the base class's connected flag after these
 * steps.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlTypes;
using System.Text;


namespace newDB
{
	public class SQLDB : Database
	{
		/// <summary>
		/// These fields are shared by every call on the instance, and each new call replaces them,
		/// so an instance holds one open reader or transaction at a time.
		/// </summary>
		protected SqlConnection sqlConn;
		protected SqlCommand sqlComm;
		protected SqlDataReader sqlRead;
		protected SqlTransaction sqlTrans;

		/// <summary>
		/// All four start null, and Close skips any field that is still null.
		/// </summary>
		public SQLDB(string _type) : base(_type)
		{
			sqlConn = null;
			sqlComm = null;
			sqlRead = null;
			sqlTrans = null;
		}
		
		/// <summary>
		/// Sets the flag true only when a connection exists and is Open; a null, closed or broken
		/// connection gives false.
		/// </summary>
		public void updateState()
		{
			// update connected status
			if (sqlConn != null && sqlConn.State == System.Data.ConnectionState.Open) SetConnected(true);
			else SetConnected(false);					
		}
			
		/// <summary>
		/// Runs a probe query against a table named test and returns true only if both the open and
		/// the reader succeed. Exceptions are swallowed and errorString is not touched.
		/// </summary>
		public override bool checkConnected()
		{
			bool result = false;
	
			// specify query
			string qu = String.Format("SELECT * FROM test");

			// create SQL command
			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectInfo.GetConnectString();
			sqlComm = new SqlCommand(qu,sqlConn);			

			// Try and open DB
			try
			{
				sqlConn.Open();
				sqlRead = sqlComm.ExecuteReader();
				result = true;
			}
			catch (Exception)
			{
			}

			// This runs while the connection may still be open, so the connected flag follows
			// whether Open succeeded, even when ExecuteReader failed.
			updateState();
			sqlConn.Close();
			base.checkConnected();

			return result;
		}

		
		/// <summary>
		/// Needs isConnected; an unknown tableType matches no case and returns true without running
		/// anything. Within a case, the first failed Execute returns false.
		/// </summary>
		public override bool CreateTable(string tableType)
		{
			if (isConnected())
			{
				string qu;
				
				switch (tableType)
				{
					case TABLE_TYPE_USER_CONFIG:
					qu = "CREATE TABLE " + tableType + " (ssubaccountid int, suserid int, sdata text)";				
					if (!Execute(qu)) return false;
					break;
					
					case TABLE_TYPE_CONFIG:
					qu = "CREATE TABLE " + tableType + " (stimestamp bigint, stype int, sdata text)";				
					if (!Execute(qu)) return false;
					break;
							
					case TABLE_TYPE_INFO:
					qu = "CREATE TABLE " + tableType + " (sitem varchar(max), sint int, sstring varchar(max))";				
					if (!Execute(qu)) return false;

					// add new Package ID code
					qu = String.Format("INSERT INTO {0} VALUES('packageID', 1, '')", tableType);
					// Seeds the info table with a packageID row whose sint is 1. If this insert
					// fails, the table stays created but the method reports false.
					if (!Execute(qu)) return false;

					break;

					// The literal "data" shares the 13-column layout with the three named types.
					case "data":
					case TABLE_TYPE_DATA_FULL:
					case TABLE_TYPE_ARCHIVE:
					case TABLE_TYPE_ARCHIVE_CONFIG:
					// create query
					qu = "CREATE TABLE " + tableType + " (";

					// Builds s0..s12, where s2 is int, s5 is bigint and the rest are varchar(max).
					// Only s0 has no leading comma, which keeps the list valid, e.g. "(s0
					// varchar(max),s1 varchar(max),s2 int,...,s12 varchar(max))".
					for (int i=0; i<13; i++)
					{
						switch (i)
						{
							case 0: qu = qu + "s" + i.ToString() + " varchar(max)"; break;
							case 2: qu = qu + ",s" + i.ToString() + " int"; break;
							case 5: qu = qu + ",s" + i.ToString() + " bigint"; break;
							default: qu = qu + ",s" + i.ToString() + " varchar(max)"; break;
						}
					}
					qu += ")";
					if (!Execute(qu)) return false;
					break;
					
				}

				return true;
			}
			else return false;
		}
		
		/// <summary>
		/// On success the connection and reader stay open for MoveNext and the Get methods, and the
		/// caller must call Close. On failure the connection is closed here after updateState.
		/// </summary>
		public override bool Open(String sql)
		{
			if (!isConnected()) return false;
			
			bool result = true;
			
			// reset error string
			errorString = "";
			
			// create SQL command
			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectInfo.GetConnectString();
			sqlComm = new SqlCommand(sql,sqlConn);			
			
			// open connection to database
			try{ 
				sqlConn.Open();
				sqlRead = sqlComm.ExecuteReader();
			}
			catch(Exception e)
			{
				errorString = e.ToString();
				result = false;
			}
			updateState();
			if (!result) sqlConn.Close();

			return result;
		}

		/// <summary>
		/// Releases the reader before the connection and then the transaction. Each field is set to
		/// null, so a second Close does nothing.
		/// </summary>
		public override void Close()
		{
			// close reader and connection (both may be null in some cases)
			if (sqlRead != null)
			{
				if (!sqlRead.IsClosed) sqlRead.Close();
				sqlRead = null;
			}
			
			// clean up
			if (sqlConn != null)
			{
				sqlConn.Close();
				sqlConn.Dispose();
				sqlConn = null;
			}
			
			if (sqlTrans != null)
			{
				sqlTrans.Dispose();
				sqlTrans = null;
			}
		}
		
		/// <summary>
		/// Needs a prior successful Open, because sqlRead is used without a null check. ok false
		/// means an error; ok true with result false means no more rows. A closed reader gives
		/// false for both and leaves errorString unchanged.
		/// </summary>
		public override bool MoveNext(ref bool result)
		{
			bool ok = false;
		
			// reset result
			result = false;
		
			// make sure read to read
			if (!sqlRead.IsClosed) 
			{
				try
				{
					result = sqlRead.Read();
					ok = true;
				}
				catch (Exception e)
				{
					errorString = e.ToString();
					ok = false;
				}
			}
			updateState();

			return ok;
		}

		/// <summary>
		/// Each statement gets its own short-lived connection. The finally block records the state
		/// and closes the connection whether or not the statement threw.
		/// </summary>
		public override bool Execute(string sql)
		{
			if (!isConnected()) return false;
			
			bool ok = false;
			
			// reset error string
			errorString = "";

			// create SQL command
			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectInfo.GetConnectString();
			sqlComm = new SqlCommand(sql,sqlConn);			

			try
			{
				// open connection to database
				sqlConn.Open();
				
				// execute query
				sqlComm.ExecuteNonQuery();
				ok = true;
			}
			catch(Exception e)
			{
				errorString = e.ToString();
			}
			finally
			{
				updateState();
				sqlConn.Close();
			}

			return ok;
		}
		
		/// <summary>
		/// rowsChanged stays 0 when the statement fails. ExecuteNonQuery gives -1 for statements
		/// other than INSERT, UPDATE and DELETE.
		/// </summary>
		public override bool Execute(string sql, ref int rowsChanged)
		{
			if (!isConnected()) return false;
			
			rowsChanged = 0;
			bool ok = false;
			
			// reset error string
			errorString = "";

			// create SQL command
			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectInfo.GetConnectString();
			sqlComm = new SqlCommand(sql,sqlConn);			

			try
			{
				// open connection to database
				sqlConn.Open();
				
				// execute query
				rowsChanged = sqlComm.ExecuteNonQuery();
				ok = true;
			}
			catch(Exception e)
			{
				errorString = e.ToString();
			}
			finally
			{
				updateState();
				sqlConn.Close();
			}

			return ok;
		}
		
		/// <summary>
		/// Builds a server-level connect string, appends the database name, and adds the user to
		/// the db_owner role in that database.
		/// </summary>
		public void Test()
		{
			ConnectionInfoSQL ci = new ConnectionInfoSQL();
			
			ci.ipAddress = "203.0.113.10";
			ci.adminUsername = "sa";
			ci.adminPassword = "<admin-password>";
			
			ci.userName = "sampleuser";
			ci.password = "<password>";
			ci.databaseName = "sampledb";

			string cs = ci.GetServerConnectString();
			cs = cs + ";Database=" + ci.databaseName;
			
			AddRoleMember(ci.userName, cs);
		}
		
		/// <summary>
		/// Uses the given connect string instead of connectInfo and skips the isConnected check.
		/// Each argument goes to sp_addlogin as an NVarChar(128) parameter.
		/// </summary>
		public bool AddLogin(string username, string password, string database, string cs)
		{
			bool ok = false;
			
			// reset error string
			errorString = "";

			// create SQL command
			sqlConn = new SqlConnection(cs);
			sqlComm = new SqlCommand("sp_addlogin", sqlConn);
			sqlComm.CommandType = CommandType.StoredProcedure;
			
		    SqlParameter parameter1 = new SqlParameter("@loginame", SqlDbType.NVarChar, 128);
		    parameter1.Direction = ParameterDirection.Input;
		    parameter1.Value = username;
		    sqlComm.Parameters.Add(parameter1);
		    
		    SqlParameter parameter2 = new SqlParameter("@passwd", SqlDbType.NVarChar, 128);
		    parameter2.Direction = ParameterDirection.Input;
		    parameter2.Value = password;
		    sqlComm.Parameters.Add(parameter2);
		    
		    SqlParameter parameter3 = new SqlParameter("@defdb", SqlDbType.NVarChar, 128);
		    parameter3.Direction = ParameterDirection.Input;
		    parameter3.Value = database;
		    sqlComm.Parameters.Add(parameter3);
		    
			try
			{
				// open connection to database
				sqlConn.Open();
				
				// execute query
				sqlComm.ExecuteNonQuery();
				ok = true;
			}
			catch(Exception e)
			{
				errorString = e.ToString();
			}
			finally
			{
				// Close also releases sqlTrans, so running this between TransactStart and
				// TransactionCommit drops the held transaction.
				Close();
			}

			return ok;
		}

		/// <summary>
		/// The role name is fixed at db_owner, so only the member varies.
		/// </summary>
		public bool AddRoleMember(string username, string cs)
		{
			bool ok = false;
			
			// reset error string
			errorString = "";

			// create SQL command
			sqlConn = new SqlConnection(cs);
			sqlComm = new SqlCommand("sp_addrolemember", sqlConn);
			sqlComm.CommandType = CommandType.StoredProcedure;
			
		    SqlParameter p1 = new SqlParameter("@rolename", SqlDbType.NVarChar, 128);
		    p1.Direction = ParameterDirection.Input;
		    p1.Value = "db_owner";
		    sqlComm.Parameters.Add(p1);
		    
		    SqlParameter p2 = new SqlParameter("@membername", SqlDbType.NVarChar, 128);
		    p2.Direction = ParameterDirection.Input;
		    p2.Value = username;
		    sqlComm.Parameters.Add(p2);

			try
			{
				// open connection to database
				sqlConn.Open();
				
				// execute query
				sqlComm.ExecuteNonQuery();
				ok = true;
			}
			catch(Exception e)
			{
				errorString = e.ToString();
			}
			finally
			{
				Close();
			}

			return ok;
		}
		
		/// <summary>
		/// Maps the login into the database that cs selects, then closes through Close like the
		/// other stored-procedure helpers.
		/// </summary>
		public bool GrantDBAccess(string username, string cs)
		{
			bool ok = false;
			
			// reset error string
			errorString = "";

			// create SQL command
			sqlConn = new SqlConnection(cs);
			sqlComm = new SqlCommand("sp_grantdbaccess", sqlConn);
			sqlComm.CommandType = CommandType.StoredProcedure;
			
		    SqlParameter parameter1 = new SqlParameter("@loginame", SqlDbType.NVarChar, 128);
		    parameter1.Direction = ParameterDirection.Input;
		    parameter1.Value = username;
		    sqlComm.Parameters.Add(parameter1);

			try
			{
				// open connection to database
				sqlConn.Open();
				
				// execute query
				sqlComm.ExecuteNonQuery();
				ok = true;
			}
			catch(Exception e)
			{
				errorString = e.ToString();
			}
			finally
			{
				Close();
			}

			return ok;
		}

		
		/// <summary>
		/// object_id gives null when no object has that name, and the CASE turns this into 1 or 0.
		/// Any exception gives false with errorString left empty.
		/// </summary>
		public override bool TableExists(String tableName)
		{
			bool result = false;
			if (!isConnected()) return result;
		
			// reset error string
			errorString = "";

			// create SQL command
			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectInfo.GetConnectString();
			sqlComm = new SqlCommand("SELECT case when object_id(@tablename)is not null then 1 else 0 end", sqlConn);
			sqlComm.CommandType = CommandType.Text;
			// The name is passed as a parameter, not joined into the SQL text.
			sqlComm.Parameters.Add(new SqlParameter("@tablename", tableName));

			try
			{
				// open connection to database
				sqlConn.Open();
				
				// The CASE yields an int, so the cast to Int32 matches the scalar's type.
				int exists = (Int32)sqlComm.ExecuteScalar();

				sqlConn.Close();
				if (exists == 1) result = true;
			}
			catch(Exception)
			{
			}

			return result;
		}

		/// <summary>
		/// GetString throws on a NULL or non-string column; that case is caught, stored in
		/// errorString, and returns false.
		/// </summary>
		public override bool GetString(int index, ref string s)
		{
			bool result = false;
			
			// reset error string
			errorString = "";

			if (!sqlRead.IsClosed) 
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
			else errorString = "GetString - Reader is closed";
			updateState();

			return result;
		}
		
		/// <summary>
		/// GetOrdinal throws for an unknown column name, which leaves index at -1 and gives false.
		/// A found index goes to the index overload, which resets errorString and calls updateState
		/// itself.
		/// </summary>
		public override bool GetString(String fname, ref string s)
		{
			bool res = false;
			
			// reset error string
			errorString = "";
			int index = -1;

			if (!sqlRead.IsClosed) 
			{
				try
				{
					index = sqlRead.GetOrdinal(fname);
					res = true;
				}
				catch (Exception e)
				{
					errorString = e.ToString();
					res = false;
				}
			}
			else errorString = "GetString - Reader is closed";
			if (index != -1) return GetString(index, ref s);

			updateState();

			return res;
		}
		
		/// <summary>
		/// Gives the column count of the current result set when the reader is open.
		/// </summary>
		public override bool GetColCount(ref int count)
		{
			bool result = false;
			
			// reset error string
			errorString = "";

			if (!sqlRead.IsClosed) 
			{
				try
				{
					count = sqlRead.FieldCount;
					result = true;
				}
				catch (Exception e)
				{
					errorString = e.ToString();
					result = false;
				}
			}
			else errorString = "GetColCount - Reader is closed";
			updateState();

			return result;
		}
		
		/// <summary>
		/// Gives the column name at index; an out-of-range index is caught and returns false.
		/// </summary>
		public override bool GetColName(int index, ref string name)
		{
			bool result = false;
			
			// reset error string
			errorString = "";

			if (!sqlRead.IsClosed) 
			{
				try
				{
					name = sqlRead.GetName(index);
					result = true;
				}
				catch (Exception e)
				{
					errorString = e.ToString();
					result = false;
				}
			}
			else errorString = "GetColName - Reader is closed";
			updateState();

			return result;
		}

		/// <summary>
		/// Copies up to o.Length values of the current row into o and returns how many were copied.
		/// There is no closed-reader check, so exceptions reach the caller.
		/// </summary>
		public override int GetRecord(object[] o)
		{
			return sqlRead.GetValues(o);
		}

		/// <summary>
		/// GetInt64 does not convert, so the column must be bigint, such as s5 in the data tables.
		/// A NULL throws and returns false.
		/// </summary>
		public override bool GetLong(int index, ref Int64 val)
		{
			bool result = false;

			// reset error string
			errorString = "";

			if (!sqlRead.IsClosed)
			{
				try
				{
					val = sqlRead.GetInt64(index);
					result = true;
				}
				catch (Exception e)
				{
					errorString = e.ToString();
					result = false;
				}
			}
			else errorString = "GetLong - Reader is closed";
			updateState();

			return result;
		}

		/// <summary>
		/// A NULL value returns false with errorString empty, while a type error returns false with
		/// the exception text. For example, s2 in a data table holds an int.
		/// </summary>
		public override bool GetInt(int index, ref int i)
		{
			bool result = false;

			// reset error string
			errorString = "";
			
			if (!sqlRead.IsClosed) 
			{
				try
				{
					if (!sqlRead.IsDBNull(index))
					{
						i = sqlRead.GetInt32(index);
						result = true;
					}
				}
				catch (Exception e)
				{
					errorString = e.ToString();
					result = false;
				}
			}
			else errorString = "GetInt - Reader is closed";
			updateState();

			return result;
		}
		
		/// <summary>
		/// Same name lookup and delegation as GetString by name.
		/// </summary>
		public override bool GetInt(String fname, ref int i)
		{
			bool res = false;

			// reset error string
			errorString = "";
			int index = -1;

			if (!sqlRead.IsClosed)
			{
				try
				{
					index = sqlRead.GetOrdinal(fname);
					res = true;
				}
				catch (Exception e)
				{
					errorString = e.ToString();
					res = false;
				}
			}
			else errorString = "GetInt - Reader is closed";
			if (index != -1) return GetInt(index, ref i);

			updateState();

			return res;
		}

		public override void UpdateDatabase()
		{
			// Creates the user config table only when it is missing, so repeated calls are
			// harmless.
			if (!TableExists(TABLE_TYPE_USER_CONFIG)) CreateTable(TABLE_TYPE_USER_CONFIG);
			
			tableInfo tableInf = new tableInfo();
			
			tableInf.CreateItem("adminLock");
		}
		
		/// <summary>
		/// Does not check isConnected. On an open failure it returns false with no transaction
		/// started; otherwise the connection stays open and one command is bound to the new
		/// transaction.
		/// </summary>
		public override bool TransactStart()
		{
			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectInfo.GetConnectString();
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
			sqlTrans = sqlConn.BeginTransaction();
			sqlComm.Connection = sqlConn;
			sqlComm.Transaction = sqlTrans;
			
			return true;
		}
	
		/// <summary>
		/// Each statement reuses the same command inside the transaction. With no command it
		/// returns true and runs nothing. After a failure the transaction is left open for the
		/// caller to commit.
		/// </summary>
		public override bool TransactAdd(string sql)
		{
			if (sqlComm != null)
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
		
		/// <summary>
		/// Returns false when no transaction is held. A failed Commit is rolled back, and Close
		/// always releases the transaction and connection.
		/// </summary>
		public override bool TransactionCommit()
		{
			// reset error string
			errorString = "";
			bool result = false;
			
			if (sqlTrans != null)
			{
				try
				{
					sqlTrans.Commit();
					result = true;
				}
				catch (Exception e)
				{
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
	}
}
