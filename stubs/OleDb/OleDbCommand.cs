// Stand-in for System.Data.OleDb.OleDbCommand (see OleDbConnection.cs): runs the SQL as written on
// the SQLite connection, in the command's transaction when one is set.
using System;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbCommand : IDisposable
	{
		public string CommandText = "";
		public OleDbConnection Connection;
		public OleDbTransaction Transaction;

		public OleDbCommand()
		{
		}

		public OleDbCommand(string sql, OleDbConnection connection)
		{
			CommandText = sql;
			Connection = connection;
		}

		// Access's Memo is a text column; SQLite would give that type name NUMERIC affinity and turn
		// text such as '007' into the number 7, so table definitions declare it as Text there.
		internal static string ToSqlite(string sql)
		{
			if (Regex.IsMatch(sql, @"^\s*(CREATE|ALTER)\s+TABLE\b", RegexOptions.IgnoreCase))
				sql = Regex.Replace(sql, @"\bMemo\b", "Text", RegexOptions.IgnoreCase);
			return sql;
		}

		SqliteCommand Make()
		{
			if (Connection == null || Connection.conn == null || Connection.State != ConnectionState.Open)
				throw new InvalidOperationException("The connection is not open.");
			SqliteCommand c = Connection.conn.CreateCommand();
			c.CommandText = ToSqlite(CommandText);
			if (Transaction != null) c.Transaction = Transaction.trans;
			return c;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand c = Make())
				return c.ExecuteNonQuery();
		}

		public OleDbDataReader ExecuteReader()
		{
			SqliteCommand c = Make();
			return new OleDbDataReader(c, c.ExecuteReader());
		}

		public void Dispose()
		{
		}
	}
}
