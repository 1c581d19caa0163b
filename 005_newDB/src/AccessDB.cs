/*
 * Runs SQL against an Access database file through OleDb, using the Jet connection string built by
 * ConnectionInfoAccess. One connection, command, reader and transaction are held in fields and
 * reused by every method, so calls follow a fixed order. For queries, call Open, then MoveNext and
 * the Get readers, then Close. For single statements, call Execute on its own. For batches, call
 * TransactStart, then TransactAdd, then TransactionCommit. Execute and TransactionCommit end by
 * calling Close, which releases whatever those fields hold at that moment. Failures are caught and
 * kept as text in errorString, and methods report them by returning false.
 */
using System;
using System.Data;
using System.Data.OleDb;


namespace newDB
{
	/// <summary>
	/// Summary description for AccessDB.
	/// </summary>
	public class AccessDB : Database
	{
		/// <summary>
		/// Each of Open, Execute and TransactStart overwrites these with new objects, so starting
		/// one operation drops the references held for any earlier one.
		/// </summary>
		protected OleDbCommand		sqlComm;
		protected OleDbConnection	sqlConn;
		protected OleDbDataReader	sqlRead;
		protected OleDbTransaction	sqlTrans;
		
		protected ConnectionInfoAccess cia = null;

		public AccessDB(string _type) : base(_type)
		{
			sqlConn = null; sqlComm = null; sqlRead = null; sqlTrans = null;
			
			// The base class's connection info is cast here, so construction throws
			// InvalidCastException when that object is some other type.
			cia = (ConnectionInfoAccess)connectInfo;
		}

		/// <summary>
		/// Prepares a connection and a command for sql without opening the connection or running
		/// anything.
		/// </summary>
		public void SetupConnection(string sql)
		{
			sqlConn = new OleDbConnection();
			sqlConn.ConnectionString = cia.GetConnectString();

			sqlComm = new OleDbCommand(sql, sqlConn);
		}
		
		public override bool Open(string sql)
		{
			bool result = true;

			errorString = "";

			sqlConn = new OleDbConnection();
			sqlConn.ConnectionString = cia.GetConnectString();

			sqlComm = new OleDbCommand(sql, sqlConn);

			try
			{
				// On success the connection and reader stay open for MoveNext and the Get methods
				// until Close is called.
				sqlConn.Open();
				sqlRead = sqlComm.ExecuteReader();
			}
			catch(Exception ex)
			{
				errorString = ex.ToString();
				result = false;
			}
			// On failure the connection is closed here, so the caller gets false with errorString
			// set and nothing left open.
			if (!result) sqlConn.Close();
			return result;
		}

		public override void Close()
		{
			// The reader is closed before its connection, and the transaction is disposed last.
			// Each field is nulled, so a second Close, or a Close after a failed step, skips
			// objects already released.
			if(sqlRead != null)
			{
				if(!sqlRead.IsClosed)
					sqlRead.Close();
				sqlRead = null;
			}

			if(sqlConn != null)
			{
				sqlConn.Close();
				sqlConn.Dispose();
				sqlConn = null;
			}
			if(sqlTrans != null)
			{
				sqlTrans.Dispose();
				sqlTrans = null;
			}
		}
		
		/// <summary>
		/// result tells whether a row was read; the return value tells whether reading ran without
		/// an exception. This needs the reader from a successful Open. On a closed reader both are
		/// false and errorString is left unchanged.
		/// </summary>
		public override bool MoveNext(ref bool result)
		{
			bool res = false;

			result = false;
			if(!sqlRead.IsClosed)
			{
				try
				{
					result = sqlRead.Read();
					res = true;
				}
				catch(Exception ex)
				{
					errorString = ex.ToString();

					res = false;
				}
			}

			return res;
		}

		/// <summary>
		/// Opens its own connection for a statement that returns no rows. Because the fields are
		/// shared, the finally Close also releases any reader or transaction they hold at that
		/// point.
		/// </summary>
		public override bool Execute(string sql)
		{
			bool result = false;
			errorString = "";

			sqlConn = new OleDbConnection();
			sqlConn.ConnectionString = cia.GetConnectString();

			sqlComm = new OleDbCommand(sql, sqlConn);
			sqlComm.CommandText = sql;

			try
			{
				sqlConn.Open();

				sqlComm.ExecuteNonQuery();
				result = true;
			}
			catch(Exception ex)
			{
				errorString = ex.ToString();
			}
			finally
			{
				Close();
			}
			return result;
		}
		
		/// <summary>
		/// Works like Execute(string) but also reports ExecuteNonQuery's affected-row count;
		/// rowsChanged stays 0 when the statement fails.
		/// </summary>
		public override bool Execute(string sql, ref int rowsChanged)
		{
			rowsChanged = 0;
			bool result = false;
			errorString = "";

			sqlConn = new OleDbConnection();
			sqlConn.ConnectionString = cia.GetConnectString();

			sqlComm = new OleDbCommand(sql, sqlConn);

			try
			{
				sqlConn.Open();
				
				rowsChanged = sqlComm.ExecuteNonQuery();

				result = true;
			}
			catch(Exception ex)
			{
				errorString = ex.ToString();
			}
			finally
			{
				Close();
			}
			return result;
		}

		public override bool GetInt(int index, ref int i)
		{
			bool result = false;
			errorString = "";
			if(!sqlRead.IsClosed)
			{
				try
				{
					// The column is read as a 16-bit integer and widened, which matches the
					// SmallInt and Short columns CreateTable makes. A column of another type makes
					// GetInt16 throw, and the method returns false.
					i = Convert.ToInt32(sqlRead.GetInt16(index));
					result = true;
				}
				catch(Exception ex)
				{
					errorString = ex.ToString();
					result = false;
				}
			}
			else errorString = "GetInt - Reader is closed";
			return result;
		}
		
		public override bool GetInt(string fname, ref int i)
		{
			bool result = false;
			errorString = "";
			int index = -1;
			if(!sqlRead.IsClosed)
			{
				try
				{
					// A name missing from the result leaves index at -1, so the method returns
					// false with errorString set. Otherwise it delegates to GetInt(int) and
					// returns that result.
					index = sqlRead.GetOrdinal(fname);
					result = true;
				}
				catch(Exception ex)
				{
					errorString = ex.ToString();
					result = false;
				}
			}
			else errorString = "GetInt - Reader is closed";

			if(index == -1) return result;
			else return GetInt(index, ref i);
		}

		public override bool GetDouble(int index, ref double d)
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
				catch(Exception ex)
				{
					errorString = ex.ToString();
					result = false;
				}
			}
			else errorString = "GetDouble - Reader is closed";
			return result;
		}

		public override bool GetLong(int index, ref Int64 val)
		{
			bool result = false;
			errorString = "";
			if(!sqlRead.IsClosed)
			{
				try
				{
					val = sqlRead.GetInt64(index);
					result = true;
				}
				catch(Exception ex)
				{
					errorString = ex.ToString();
					result = false;
				}
			}
			else errorString = "GetLong - Reader is closed";
			return result;
		}

		/// <summary>
		/// As SQLDB: the connection stays open for the whole transaction and every TransactAdd
		/// reuses the one command, which carries the transaction as OleDb requires.
		/// TransactionCommit releases them.
		/// </summary>
		public override bool TransactStart()
		{
			sqlConn = new OleDbConnection();
			sqlConn.ConnectionString = cia.GetConnectString();
			try
			{
				sqlConn.Open();
			}
			catch(Exception ex)
			{
				errorString = ex.ToString();
				return false;
			}
			sqlComm = new OleDbCommand();
			sqlTrans = sqlConn.BeginTransaction();
			sqlComm.Connection = sqlConn;
			sqlComm.Transaction = sqlTrans;

			return true;
		}

		public override bool TransactAdd(string sql)
		{
			// Without a successful TransactStart there is no command, so the statement is skipped
			// and true is returned. A failed statement returns false but leaves the transaction
			// open, so TransactionCommit or Close must still follow.
			if(sqlComm != null)
			{
				try
				{
					sqlComm.CommandText = sql;
					sqlComm.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					errorString = ex.ToString();
					return false;
				}
			}
			return true;
		}

		public override bool TransactionCommit()
		{
			errorString = "";
			bool result = false;

			// When no transaction was started, the method returns false and does not call Close.
			if(sqlTrans != null)
			{
				try
				{
					sqlTrans.Commit();
					result = true;
				}
				catch(Exception ex)
				{
					// A failed commit rolls back every TransactAdd statement before finally
					// releases the connection.
					sqlTrans.Rollback();
					errorString = ex.ToString();
					result = false;
				}
				finally
				{
					Close();
				}
			}
			return result;
		}

		public override int GetRecord(object[] o)
		{
			// Copies the current row into o, up to its length, and returns the number of values
			// copied; the row must first be positioned by MoveNext.
			return (sqlRead.GetValues(o));
		}

		public override bool GetString(int index, ref string s)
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
				catch(Exception ex)
				{
					errorString = ex.ToString();
					result = false;
				}
			}
			else errorString = "GetString - Reader is closed";
			return result;
		}
		public override bool GetString(string fname, ref string s)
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
				catch(Exception ex)
				{
					errorString = ex.ToString();
					result = false;
				}
			}
			else errorString = "GetString - Reader is closed";

			if(index == -1) return result;
			else return GetString(index, ref s);
		}



		/// <summary>
		/// Each known table type is built with Access column types; an unknown tableType creates
		/// nothing and still returns true.
		/// </summary>
		public override bool CreateTable(string tableType)
		{
			string sql;

			switch(tableType)
			{
				case TABLE_TYPE_CONFIG:
					sql = "CREATE TABLE " + tableType + " (stimestamp Double, stype Short, sdata Memo)";
					if(!Execute(sql)) return false;
					break;

				case TABLE_TYPE_INFO:
					sql = "CREATE TABLE " + tableType + " (sitem Text, sint SmallInt, sstring Memo)";
					if(!Execute(sql)) return false;
					// The info table is seeded with a packageID row whose sint starts at 1;
					// tableInfo.GetNextPackageID reads and increments this counter.
					sql = string.Format("INSERT INTO {0} VALUES('packageID', 1, '')", tableType);
					if(!Execute(sql)) return false;
					break;

				case "data":
				case TABLE_TYPE_DATA_FULL:
				case TABLE_TYPE_ARCHIVE:
				case TABLE_TYPE_ARCHIVE_CONFIG:
					// Builds s0..s12 as Memo except s2 as SmallInt and s5 as Double, e.g. CREATE
					// TABLE data (s0 Memo,s1 Memo,s2 SmallInt,s3 Memo,s4 Memo,s5 Double,...,s12
					// Memo). Only i = 0 gets no leading comma.
					sql = "CREATE TABLE "+tableType+" (";
					for(int i=0; i<13; i++)
					{
						switch(i)
						{
							case 0:
								sql += "s" + i + " Memo";
								break;
							case 2:
								sql += ",s" + i + " SmallInt";
								break;
							case 5:
								sql += ",s" + i + " Double";
								break;
							default:
								sql += ",s" + i + " Memo";
								break;
						}
					}
					sql += ")";

					if(!Execute(sql)) return false;
					break;
			}
			return true;
		}

		public override bool GetColName(int index, ref string name)
		{
			bool result = false;
			errorString = "";
			if(!sqlRead.IsClosed)
			{
				try
				{
					name = sqlRead.GetName(index);
					result = true;
				}
				catch(Exception ex)
				{
					errorString = ex.ToString();
					result = false;
				}
			}
			else errorString = "GetColName - Reader is closed";
			return result;
		}
		
		public override bool GetColCount(ref int count)
		{
			bool result = false;
			errorString = "";
			if(!sqlRead.IsClosed)
			{
				try
				{
					count = sqlRead.FieldCount;
					result = true;
				}
				catch(Exception ex)
				{
					errorString = ex.ToString();
					result = false;
				}
			}
			else errorString = "GetColCount - Reader is closed";
			return result;
		}

		public override bool TableExists(string tableName)
		{
			bool result = false;

			// Looks the name up among MSysObjects rows of Type 1, with quotes doubled so a name
			// like it's stays one literal.
			string sql = string.Format(@"SELECT MSysObjects.Name, MSysObjects.Type FROM MSysObjects
					WHERE (MSysObjects.Name='{0}') AND (MSysObjects.Type=1)",
				tableName == null ? tableName : tableName.Replace("'", "''"));

			if(Open(sql))
			{
				// MoveNext sets result to whether a row came back, so a failed Open or read leaves
				// it false. Close runs only when Open succeeded, because Open already closes on
				// failure.
				MoveNext(ref result);
				Close();
			}

			return result;

		}
	}
}
