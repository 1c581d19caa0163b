// Stand-in for ADOX.CatalogClass (Microsoft ADO Ext. for DDL and Security, a COM library): Create
// makes the empty database named by the connection string's Data Source, a SQLite file for the
// OleDb replacement in stubs/OleDb. Like ADOX, an existing file is not overwritten.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace ADOX
{
	public class CatalogClass
	{
		public object Create(string connectString)
		{
			string path = System.Data.OleDb.OleDbConnection.DataSource(connectString);
			if (File.Exists(path))
				throw new IOException("Database already exists: " + path);
			SqliteConnection.CreateFile(path);
			return null;
		}
	}
}
