/*
 * Reads connection settings from XML into one of two process-wide slots, data or system, picking
 * an Access-backed or SQL Server-backed subclass from the type element and letting that subclass
 * parse the rest of the node. The base class holds the two discriminator strings and reads and
 * writes them. The SQL subclass adds server address, credentials and catalog, builds connection
 * strings, and can create a per-user database together with a login that has access to it. Add
 * must run before anything reads connectionData or connectionSystem, since both start null.
 */
using System;
using System.Xml;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data;  
using ADOX;
using System.Data.OleDb;

namespace newDB
{
	public class ConnectionInfo
	{
		/// <summary>
		/// DATABASE_SYSTEM and DATABASE_DATA are the values expected in the databaseType element;
		/// the two TYPE constants are the values expected in the type element.
		/// </summary>
		public const string DATABASE_SYSTEM = "dbSystem";
		public const string DATABASE_DATA = "dbData";
		public const string DATABASE_TYPE_ACCESS = "dbTypeAccess";
		public const string DATABASE_TYPE_SQL = "dbTypeSQL";

		public string databaseType = "";
		public string type = "";

		/// <summary>
		/// Shared slots filled by Add. A later Add with the same databaseType replaces the earlier
		/// instance, and a slot stays null if no matching node was ever added.
		/// </summary>
		public static ConnectionInfo connectionData = null;
		public static ConnectionInfo connectionSystem = null;

		/// <summary>
		/// Only direct children are scanned, and a repeated element name keeps its last value.
		/// Combinations not listed below, such as dbData with an unrecognised type, leave both
		/// slots unchanged.
		/// </summary>
		public static void Add(XmlNode connectInfo)
		{
			string dbType = "";
			string _type = "";

			foreach (XmlNode node in connectInfo)
			{
                switch (node.Name)
                {
                    case "databaseType":
                        dbType = node.InnerText;
                        break;

                    case "type":
                        _type = node.InnerText;
                        break;

				}
			}

			// Example: databaseType dbSystem with type dbTypeSQL creates a ConnectionInfoSQL in
			// connectionSystem and hands it the same node to parse the remaining fields.
			switch (dbType)
			{
				case DATABASE_DATA:
					switch (_type)
					{
						case DATABASE_TYPE_ACCESS:
							connectionData = new ConnectionInfoAccess();
							connectionData.FromXML(connectInfo);
							break;

						case DATABASE_TYPE_SQL:
							connectionData = new ConnectionInfoSQL();
							connectionData.FromXML(connectInfo);
							break;
					}

					break;

				case DATABASE_SYSTEM:
					switch (_type)
					{
						case DATABASE_TYPE_ACCESS:
							connectionSystem = new ConnectionInfoAccess();
							connectionSystem.FromXML(connectInfo);
							break;

						case DATABASE_TYPE_SQL:
							connectionSystem = new ConnectionInfoSQL();
							connectionSystem.FromXML(connectInfo);
							break;
					}

					break;
			}
		}

		/// <summary>
		/// Appends type and then databaseType as child elements of itemNode; neither ref argument
		/// is reassigned.
		/// </summary>
		public virtual void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{
			XmlNode node;

			node = xd.CreateNode(XmlNodeType.Element, "type", "");
			node.InnerText = type;
			itemNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "databaseType", "");
			node.InnerText = databaseType;
			itemNode.AppendChild(node);
		}

        /// <summary>
        /// Reads only the two discriminators and ignores other children; a missing element keeps
        /// its previous value.
        /// </summary>
        public virtual void FromXML(XmlNode itemNode)
        {
            foreach (XmlNode node in itemNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "databaseType":
                        databaseType = node.InnerText;
                        break;

                    case "type":
                        type = node.InnerText;
                        break;
                }
            }
        }

		/// <summary>
		/// The base returns an empty string; subclasses supply the real connection string.
		/// </summary>
		public virtual string GetConnectString()
		{
			return "";
		}
	}

	public class ConnectionInfoSQL : ConnectionInfo
	{
        public bool GetNextClientID()
        {
            return true;
        }

		/// <summary>
		/// Calls the sp_addlogin system procedure over a new connection built from cs, passing
		/// login name, password and default database as nvarchar(128) inputs. Returns true only
		/// when both open and execute succeed; any exception yields false, and the connection is
		/// closed in every case.
		/// </summary>
		public bool AddLogin(string username, string password, string database, string cs)
		{
			bool result = false;
			string reason = "";

			SqlConnection con = new SqlConnection(cs);
			SqlCommand com = new SqlCommand("sp_addlogin", con);
			com.CommandType = CommandType.StoredProcedure;

			SqlParameter sp = new SqlParameter("@loginame", SqlDbType.NVarChar, 128);
			sp.Direction = ParameterDirection.Input;
			sp.Value = username;
			com.Parameters.Add(sp);

			sp = new SqlParameter("@passwd", SqlDbType.NVarChar, 128);
			sp.Direction = ParameterDirection.Input;
			sp.Value = password;
			com.Parameters.Add(sp);

			sp = new SqlParameter("@defdb", SqlDbType.NVarChar, 128);
			sp.Direction = ParameterDirection.Input;
			sp.Value = database;
			com.Parameters.Add(sp);

			try
			{
				con.Open();
				com.ExecuteNonQuery();
				result = true;
			}
			catch (Exception e)
			{
				reason = e.ToString();
			}
			finally
			{
				con.Close();
			}

			return result;
		}

		/// <summary>
		/// Same pattern as AddLogin but with sp_grantdbaccess, which maps the login to a user in
		/// whatever database cs connects to, so cs must name the target database.
		/// </summary>
		public bool GrantDBAccess(string username, string cs)
		{
			bool result = false;
			string reason = "";

			SqlConnection con = new SqlConnection(cs);
			SqlCommand com = new SqlCommand("sp_grantdbaccess", con);
			com.CommandType = CommandType.StoredProcedure;

			SqlParameter sp = new SqlParameter("@loginame", SqlDbType.NVarChar, 128);
			sp.Direction = ParameterDirection.Input;
			sp.Value = username;
			com.Parameters.Add(sp);

			try
			{
				con.Open();
				com.ExecuteNonQuery();
				result = true;
			}
			catch (Exception e)
			{
				reason = e.ToString();
			}
			finally
			{
				con.Close();
			}

			return result;
		}
  
		/// <summary>
		/// The name comes from userName, e.g. userName bob gives account_bob. The database is
		/// created through the admin connection string, then AddLogin and GrantDBAccess run against
		/// it. Because of the &amp;&amp;, GrantDBAccess runs only after AddLogin succeeds.
		/// databaseName and type are set on this object even when creation fails.
		/// </summary>
		public bool CreateDatabase()
        {
            databaseName = "account_" + userName;
            type = DATABASE_TYPE_SQL;
			
            bool result = false;
			SqlConnection cn = new SqlConnection();
			try
			{
				cn.ConnectionString = GetServerConnectString();

				string sql = string.Format("CREATE DATABASE {0}", databaseName);

				SqlCommand cmd = new SqlCommand(sql, cn);

				cn.Open();
				cmd.ExecuteNonQuery();
				// Closed before the follow-up calls, which open their own connections; closing
				// again in finally has no effect on an already closed SqlConnection.
				cn.Close();

				string cs = GetServerConnectString();

				// Appending Database= makes the login and grant procedures act on the new database
				// instead of the login's default one.
				cs = cs + ";Database=" + databaseName;

				result = AddLogin(userName, password, databaseName, cs)
					&& GrantDBAccess(userName, cs);
			}
			catch (Exception e)
			{
			}
			finally
			{
				// close connection
				cn.Close();
			}

			return result;
		}

		/// <summary>
		/// Uses the admin credentials without a catalog, and Connection Timeout=5 caps the connect
		/// wait at five seconds.
		/// </summary>
		public string GetServerConnectString()
		{
			return string.Format("data source={0};user id={1};password={2}; Connection Timeout=5", "203.0.113.10", adminUsername, adminPassword);
		}

		public string ipAddress = "";
		public string userName = "";
		public string password = "";
		public string databaseName = "";
		public string accountid = "";
        public string adminUsername = "sa";
        public string adminPassword = "<password>";

		/// <summary>
		/// Built from the fields FromXML fills: ipAddress, userName, password and databaseName
		/// become data source, user id, password and initial catalog.
		/// </summary>
		public override string GetConnectString()
		{
			return string.Format("data source={0};user id={1};password={2}; initial catalog={3}; Connection Timeout=5",
				ipAddress, userName, password, databaseName);
		}

		/// <summary>
		/// Calls the base first, then appends the four SQL-specific fields followed by databaseType
		/// and type.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{			
			base.ToXML(ref xd, ref itemNode);

			XmlNode node = xd.CreateNode(XmlNodeType.Element, "ipAddress", "");
			node.InnerText = ipAddress;
			itemNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "userName", "");
			node.InnerText = userName;
			itemNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "password", "");
			node.InnerText = password;
			itemNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "databaseName", "");
			node.InnerText = databaseName;
			itemNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "databaseType", "");
			node.InnerText = databaseType;
			itemNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "type", "");
			node.InnerText = type;
			itemNode.AppendChild(node);		
        }

		/// <summary>
		/// Reads every SQL field and both discriminators in one pass without calling the base.
		/// InitForTalverio runs only after the loop, so all other fields are already set, and only
		/// when accountid is non-empty.
		/// </summary>
		public override void FromXML(XmlNode itemNode)
		{
			foreach (XmlNode node in itemNode.ChildNodes)
			{
				switch (node.Name)
				{
					case "ipAddress":
						ipAddress = node.InnerText;
						break;

					case "userName":
						userName = node.InnerText;
						break;

					case "password":
						password = node.InnerText;
						break;

					case "databaseName":
						databaseName = node.InnerText;
						break;

					case "accountid":
						accountid = node.InnerText;
						break;

					case "databaseType":
						databaseType = node.InnerText;
						break;

					case "type":
						type = node.InnerText;
                        break;			  
				}
			}

			if (accountid != "")
			{
				InitForTalverio(accountid);
			}
		}

        public void InitForTalverio(string accountid)
        {
            
        }
    }

	/// <summary>
	/// Holds fixed connection values in its own fields instead of reading XML. Add never creates
	/// this class, and Database leaves connectInfo null for the talverioSystem type.
	/// </summary>
	public class ConnectionInfoTalverio : ConnectionInfo
	{
		public string ipAddress = "203.0.113.10";
		public string userName = "sa";
		public string password = "<password>";
		public string databaseName = "TalverioSystem";

		public override string GetConnectString()
		{
			return string.Format("data source={0};user id={1};password={2}; initial catalog={3}; Connection Timeout=5",
				ipAddress, userName, password, databaseName);
		}
	}
}
