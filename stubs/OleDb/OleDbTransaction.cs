// Stand-in for System.Data.OleDb.OleDbTransaction (see OleDbConnection.cs): a SQLite transaction.
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbTransaction : IDisposable
	{
		internal SqliteTransaction trans;

		internal OleDbTransaction(SqliteTransaction t)
		{
			trans = t;
		}

		public void Commit()
		{
			trans.Commit();
		}

		public void Rollback()
		{
			trans.Rollback();
		}

		// A transaction still pending is rolled back; after Commit or a closed connection nothing is left.
		public void Dispose()
		{
			if (trans.Connection != null && trans.Connection.State == ConnectionState.Open)
				trans.Dispose();
		}
	}
}
