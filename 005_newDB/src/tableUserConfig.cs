/*
 * Stores one text value per sub-account and user in the userConfig table. All callers share one
 * static Database, which Init creates on first use from the system connection info.
 */
using System;

namespace newDB
{
	/// <summary>
	/// Summary description for tableUserConfig.
	/// </summary>
	public class tableUserConfig
	{
		static public Database db = null;

		static public string	sql = "";

		static public bool Init()
		{
			if(db == null && ConnectionInfo.connectionSystem != null)
			{
				// The exact runtime type picks the backend; any other type leaves db null, and
				// Init returns false.
				if(ConnectionInfo.connectionSystem.GetType() == typeof(ConnectionInfoAccess))
				{
					db = new AccessDB("system");
				}
				else
					if(ConnectionInfo.connectionSystem.GetType() == typeof(ConnectionInfoSQL))
				{
					db = new SQLDB("system");
				}

				if(db == null) return false;
			}

			// False when no system connection info is set and db is still null.
			return db != null;
		}

		static public bool CreateTable()
		{
			if(!Init()) return false;

			if(!db.TableExists("userConfig"))
				return db.CreateTable("userConfig");
			else
				return true;
		}

		public static bool SetData(int subAccountID, int userID, string data)
		{
			if(!Init()) return false;
			
			bool result = false;
			string safeData = data == null ? data : data.Replace("'", "''");
			sql = string.Format(@"UPDATE {0} SET sdata = '{1}' WHERE ssubaccountid = {2} AND suserid = {3}",
				"userConfig", safeData, subAccountID, userID);

			int rowsChanged = 0;
			if(db.Execute(sql, ref rowsChanged))
			{
				// Any count other than exactly one leads to an INSERT of (subAccountID, userID,
				// data). A failed UPDATE returns false and inserts nothing.
				if(rowsChanged == 1)
				{
					result = true;
				}
				else
				{
					sql = string.Format(@"INSERT INTO {0} VALUES({1}, {2}, '{3}')",
						"userConfig", subAccountID, userID, safeData);

					result = db.Execute(sql);
				}
			}
			return result;
		}

		public static bool GetData(int subAccountID, int userID, ref string data)
		{
			bool res = false;

			if(!Init()) return res;
			if(!db.TableExists("userConfig")) return false;

			sql = string.Format(@"SELECT sdata FROM {0} WHERE ssubaccountid = {1} AND suserid = {2}", 
				"userConfig", subAccountID, userID);

			if(db.Open(sql))
			{
				// True means the query ran, not that a row was found; without a row, data keeps
				// its value.
				res = true;
				bool noResults = false;
				if(db.MoveNext(ref noResults))
				{
					if(noResults)
					{
						db.GetString("sdata", ref data);
					}
				}
				db.Close();
			}

			return res;
		}
	}
}
