/*
 * Runs SQL against SQL Server through SqlClient, taking the connection string from its own
 * connectInfoTalverio field rather than the base connection info. Like AccessDB, it keeps one
 * connection, command, reader and transaction in fields. Queries go Open, MoveNext, Close. Single
 * statements use Execute, which closes everything afterwards. Batches go TransactStart,
 * TransactAdd, TransactionCommit. Errors are caught, stored as text in errorString and reported by
 * returning false.
 */
using System;
using System.Data.SqlClient;

namespace newDB
{
	/// <summary>
	/// Summary description for TalveRioDB.
	/// </summary>
	internal class TalverioDB : Database
	{
		protected SqlConnection		sqlConn;
		protected SqlCommand		sqlComm;
		protected SqlDataReader		sqlRead;
		protected SqlTransaction	sqlTrans;
		/// <summary>
		/// Created at construction; every method that connects reads its connection string from
		/// this object.
		/// </summary>
		public ConnectionInfoTalverio connectInfoTalverio = new ConnectionInfoTalverio();

		public TalverioDB(string type) : base(type)
		{
			// All connection details come from connectInfoTalverio, not the base connection info.
			sqlConn = null; sqlComm = null; sqlRead = null; sqlTrans = null;
		}

		public override bool Open(string sql)
		{
			bool result = true;

			errorString = "";

			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectInfoTalverio.GetConnectString();

			sqlComm = new SqlCommand(sql, sqlConn);

			try
			{
				sqlConn.Open();
				// On success the reader and connection stay open until Close. On failure only
				// errorString and the false result report it, and Close still releases the
				// connection.
				sqlRead = sqlComm.ExecuteReader();
			}
			catch(Exception ex)
			{
				errorString = ex.ToString();
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Closes the reader before the connection, disposes the transaction last and nulls each
		/// field, so repeated calls skip whatever is already released.
		/// </summary>
		public override void Close()
		{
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

		public override bool Execute(string sql)
		{
			bool result = false;
			errorString = "";

			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = connectInfoTalverio.GetConnectString();

			sqlComm = new SqlCommand(sql, sqlConn);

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
				// Releases every shared field, including a reader left from Open or a pending
				// transaction.
				Close();
			}
			return result;
		}
		
		public override bool TransactStart()
		{
			sqlConn		 = new SqlConnection();
			sqlConn.ConnectionString = connectInfoTalverio.GetConnectString();

			try
			{
				sqlConn.Open();
			}
			catch(Exception ex)
			{
				errorString = ex.ToString();
				return false;
			}

			sqlComm = new SqlCommand();
			sqlTrans = sqlConn.BeginTransaction();
			sqlComm.Connection  = sqlConn;
			sqlComm.Transaction = sqlTrans;

			return true;
		}
		
		public override bool TransactAdd(string sql)
		{
			// A null command means TransactStart did not succeed, so the statement is skipped and
			// true is returned.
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

			// Without a transaction the method returns false and leaves the connection untouched.
			if(sqlTrans != null)
			{
				try
				{
					sqlTrans.Commit();
					result = true;
				}
				catch(Exception ex)
				{
					// The rollback rolls back all the previous execute operations.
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
	}
}
