/*
 * Holds the file location and OleDb provider of an Access database and builds its connection
 * string from them. It can create the database file through an ADOX catalog. It also saves and
 * restores both settings as XML child elements after the base class's own.
 */
using System;
using ADOX;

namespace newDB
{
	/// <summary>
	/// Summary description for ConnectionInfoAccess.
	/// </summary>
	public class ConnectionInfoAccess : ConnectionInfo
	{
		public bool CreateDatabase()
		{
			type = DATABASE_TYPE_ACCESS;
			bool result = false;

			CatalogClass cat = new CatalogClass();

			try
			{
				// GetConnectString ends with a semicolon so this key can be appended, e.g.
				// Provider=Microsoft.Jet.OLEDB.4.0; Data Source=db.mdb;Jet OLEDB:Engine Type=5;.
				// Any exception from Create is swallowed and only false is returned.
				string cs = string.Format("{0}Jet OLEDB:Engine Type=5;", GetConnectString());
				
				cat.Create(cs);

				result = true;
			}
			catch(Exception)
			{
			}

			cat = null;

			return result;
		}
		
		public string dbPath = "";
		public string provider = "Microsoft.Jet.OLEDB.4.0";

		public override string GetConnectString()
		{
			return string.Format("Provider={0}; Data Source={1};", provider, dbPath);
		}

		public override void ToXML(ref System.Xml.XmlDocument xd, ref System.Xml.XmlNode itemNode)
		{
			base.ToXML (ref xd, ref itemNode);
			System.Xml.XmlNode node;
			node = xd.CreateNode(System.Xml.XmlNodeType.Element, "dbPath", "");
			node.InnerText = dbPath;
			itemNode.AppendChild(node);

			node = xd.CreateNode(System.Xml.XmlNodeType.Element, "provider", "");
			node.InnerText = provider;
			itemNode.AppendChild(node);
		}

		public override void FromXML(System.Xml.XmlNode itemNode)
		{
			base.FromXML (itemNode);

			// Unknown children are ignored, and a missing element leaves that field's current
			// value in place.
			foreach(System.Xml.XmlNode child in itemNode.ChildNodes)
			{
				switch(child.Name)
				{
					case "dbPath":
						dbPath = child.InnerText;
						break;
					case "provider":
						provider = child.InnerText;
						break;
				}
			}

		}
	}
}
