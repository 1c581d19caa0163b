// Stand-in for System.Data.OleDb.OleDbDataReader (see OleDbConnection.cs): reads a SQLite result.
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// Passes each call through to the SQLite data reader and keeps the command that made it; Close
	/// also disposes that command, so the reader owns it.
	/// </summary>
	public class OleDbDataReader : IDisposable
	{
		SqliteCommand comm;
		SqliteDataReader read;

		internal OleDbDataReader(SqliteCommand c, SqliteDataReader r)
		{
			comm = c;
			read = r;
		}

		public bool IsClosed { get { return read.IsClosed; } }
		public int FieldCount { get { return read.FieldCount; } }

		public bool Read() { return read.Read(); }

		public void Close()
		{
			read.Close();
			comm.Dispose();
		}

		public void Dispose() { Close(); }

		public string GetString(int i) { return read.GetString(i); }
		public Guid GetGuid(int i) { return read.GetGuid(i); }
		public short GetInt16(int i) { return read.GetInt16(i); }
		public int GetInt32(int i) { return read.GetInt32(i); }
		public long GetInt64(int i) { return read.GetInt64(i); }
		public double GetDouble(int i) { return read.GetDouble(i); }
		public DateTime GetDateTime(int i) { return read.GetDateTime(i); }
		public int GetValues(object[] values) { return read.GetValues(values); }
		public string GetName(int i) { return read.GetName(i); }
		public int GetOrdinal(string name) { return read.GetOrdinal(name); }
		public string GetDataTypeName(int i) { return read.GetDataTypeName(i); }
		public Type GetFieldType(int i) { return read.GetFieldType(i); }
	}
}
