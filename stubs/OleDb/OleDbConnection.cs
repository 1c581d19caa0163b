// Stand-in for System.Data.OleDb.OleDbConnection (Microsoft Access through the Jet/ACE OLE DB
// provider, which Mono does not implement). Only the members AccessDB and CommonDB.myAccessDB call.
// The SQL goes to SQLite through Mono.Data.Sqlite; the connection string's Data Source names the
// SQLite file. Compiled into the assemblies that use it so it wins over Mono's System.Data.OleDb.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : IDisposable
	{
		internal SqliteConnection conn;
		public string ConnectionString = "";

		public ConnectionState State
		{
			get { return conn == null ? ConnectionState.Closed : conn.State; }
		}

		// The Data Source of an OLE DB connection string as a SQLite file path. Native SQLite opens the
		// file itself, so Windows separators are mapped here (MONO_IOMAP does not reach it).
		internal static string DataSource(string connectString)
		{
			DbConnectionStringBuilder b = new DbConnectionStringBuilder();
			b.ConnectionString = connectString;
			object path;
			if (!b.TryGetValue("Data Source", out path) || Convert.ToString(path) == "")
				throw new ArgumentException("No Data Source in the connection string.");
			string s = Convert.ToString(path);
			if (Path.DirectorySeparatorChar != '\\')
				s = s.Replace('\\', Path.DirectorySeparatorChar);
			return s;
		}

		internal static SqliteConnection Connect(string path)
		{
			SqliteConnectionStringBuilder b = new SqliteConnectionStringBuilder();
			b.DataSource = path;
			b.Version = 3;
			b.FailIfMissing = true;
			// Mono's builder knows no WAL value, while SqliteConnection.Open sets whatever mode the
			// string names (Delete if none, which would need the file to itself on every open).
			return new SqliteConnection(b.ConnectionString + ";Journal Mode=WAL");
		}

		/// <summary>
		/// Like Access, a missing database file fails instead of being made. MSysObjects, the Access
		/// catalogue, is answered from SQLite's own (Type 1 = local table). The file is kept in WAL
		/// mode so that, as in Access, a reader left open on one connection does not block a write
		/// on another (tableInfo.GetNextPackageID updates while its reader is still open).
		/// </summary>
		public void Open()
		{
			if (conn != null) conn.Dispose();
			conn = Connect(DataSource(ConnectionString));
			conn.Open();
			using (SqliteCommand c = conn.CreateCommand())
			{
				c.CommandText = "CREATE TEMP VIEW IF NOT EXISTS MSysObjects AS SELECT name COLLATE NOCASE AS Name, 1 AS Type FROM main.sqlite_master WHERE type = 'table'";
				c.ExecuteNonQuery();
			}
		}

		public void Close()
		{
			if (conn != null) conn.Close();
		}

		public void Dispose()
		{
			if (conn != null) conn.Dispose();
			conn = null;
		}

		public OleDbTransaction BeginTransaction()
		{
			return new OleDbTransaction(conn.BeginTransaction());
		}
	}
}
