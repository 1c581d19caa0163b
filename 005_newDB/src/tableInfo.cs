/*
 * Reads and writes named rows of the info table, each holding an item name, an integer and a
 * string, through the shared db that Init prepares. SetInfo and GetInfo store and fetch one row by
 * name, and CreateItem adds a blank row once. GetNextPackageID and GetNextID hand out counters by
 * reading a row's sint and then incrementing it. A string value can carry a whole XML record built
 * by ToXML and read back by FromXML; IsLockedByThisMoniter relies on this for the adminLock row.
 */
using System;
using System.Xml;

namespace newDB
{
	/// <summary>
	/// Summary description for tableInfo.
	/// </summary>
	public class tableInfo : table
	{
		public const string INFO_ADMIN_LOCK = "adminLock";

		/// <summary>
		/// Doubles single quotes so a value like it's becomes it''s and stays inside its SQL
		/// literal; null passes through unchanged.
		/// </summary>
		static string EscapeSql(string s)
		{
			return s == null ? s : s.Replace("'", "''");
		}

		static public string ToXML(string infoItem, Common.itemVal record)
		{
			XmlDocument xmlDoc = new XmlDocument();

			xmlDoc.PreserveWhitespace = true;

			XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?", "");
			xmlDoc.AppendChild(xmlNode);

			XmlNode mainNode = xmlDoc.CreateNode(XmlNodeType.Element, infoItem, "");
			xmlDoc.AppendChild(mainNode);

			// Each pair becomes one child element, e.g. infoItem adminLock with moniterID=3 gives
			// <adminLock><moniterID>3</moniterID></adminLock>.
			foreach(Common.itemVal.itemval item in record.list)
			{
				xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, item.item, "");
				xmlNode.InnerText = item.val;
				mainNode.AppendChild(xmlNode);
			}

			return xmlDoc.OuterXml;
		}

		static public Common.itemVal FromXML(string infoItem, string xmlString)
		{
			XmlDocument xmlDoc = new XmlDocument();

			xmlDoc.PreserveWhitespace = true;
			// With no resolver, external entities or DTDs named in the string are not fetched.
			xmlDoc.XmlResolver = null;

			xmlDoc.LoadXml(xmlString);
			XmlNodeList nodes = xmlDoc.GetElementsByTagName(infoItem);
			
			// Any result other than exactly one element named infoItem gives null.
			if(nodes.Count == 1)
			{
				Common.itemVal ret = new Common.itemVal();
				foreach(XmlNode node in nodes[0].ChildNodes)
				{
					ret.Add(node.Name, node.InnerText);
				}
				return ret;
			}
			else return null;
		}

		public static bool IsLockedByThisMoniter(int moniterID)
		{
			tableInfo info = new tableInfo();

			int	iItem = -1;
			string sItem = "";

			if(info.GetInfo(INFO_ADMIN_LOCK, ref iItem, ref sItem))
			{
				// The lock counts only when sint is 1 and sstring holds the XML record.
				if(iItem == 1 && sItem != "")
				{
					Common.itemVal val = FromXML(INFO_ADMIN_LOCK, sItem);
					int id = (int)val.GetVal("moniterID", typeof(int));
					
					if(id == moniterID)
						return true;
				}
			}
			return false;
		}

		public void CreateItem(string item)
		{
			if(!Init()) return;
			// The flag becomes true when the SELECT returns a row; a blank row with sint 0 is
			// inserted only when none came back.
			bool noResults = false;
			sql = string.Format("SELECT sitem FROM info WHERE sitem = '{0}'", EscapeSql(item));

			if(db.Open(sql))
			{
				db.MoveNext(ref noResults);
				db.Close();
			}
			if(!noResults)
			{
				sql = string.Format("INSERT INTO info VALUES('{0}',0,'')", EscapeSql(item));
				db.Execute(sql);
			}
		}
		public tableInfo() : base()
		{
			tableType = "info";
		}

		public bool SetInfo(string infoItem, int iItem, string sItem)
		{
			if(!Init()) return false;


			sql = string.Format("SELECT * FROM info WHERE sitem = '{0}'", EscapeSql(infoItem));

			bool noResults = false;

			if(db.Open(sql))
			{
				if(!db.MoveNext(ref noResults))
				{
					db.Close();
					return false;
				}
			}
			db.Close();

			// A found row is updated; otherwise a new row is inserted. A failed SELECT also leads
			// to the INSERT, because the flag stays false.
			if(noResults)
			{
				sql = string.Format("UPDATE info SET sint = {0}, sstring = '{1}' WHERE sitem = '{2}'",
					iItem, EscapeSql(sItem), EscapeSql(infoItem));
			}
			else
			{
				sql = string.Format("INSERT INTO info VALUES ('{0}',{1},'{2}')",
					EscapeSql(infoItem), iItem, EscapeSql(sItem));
			}

			return (db.Execute(sql));
		}

		public bool GetInfo(string infoItem, ref int iItem, ref string sItem)
		{
			bool noResults = false;

			if(!Init()) return noResults;

			sql = string.Format("SELECT * FROM info WHERE sitem = '{0}'", EscapeSql(infoItem));

			if(db.Open(sql))
			{
				if(db.MoveNext(ref noResults))
				{
					if(noResults)
					{
						db.GetInt("sint", ref iItem);
						db.GetString("sstring", ref sItem);
					}
				}
				db.Close();
			}

			// Returns true only when the row exists; otherwise iItem and sItem keep the caller's
			// values.
			return noResults;
		}

		public int GetNextPackageID()
		{
			if(!Init()) return -1;

			int result = -1;

			sql = "SELECT sint FROM info WHERE sitem = 'packageID'";


			if(db.Open(sql))
			{
				bool noResults = false;
				
				if(db.MoveNext(ref noResults))
				{
					if(noResults)
					{
						db.GetInt(0, ref result);
					}
				}

				// The old value is returned and the stored one raised, e.g. sint 5 returns 5 and
				// leaves 6. A missing row returns -1.
				sql = string.Format("UPDATE {0} SET sint = sint+1 WHERE sitem = 'packageID'", tableType);
				db.Execute(sql);

				db.Close();
			}

			return result;
		}

		public int GetNextID()
		{
			if(!Init()) return -1;

			int result = -1;

			sql = "SELECT sint FROM info WHERE sitem = 'ID'";


			if(db.Open(sql))
			{
				bool noResults = false;
				
				if(db.MoveNext(ref noResults))
				{
					if(noResults)
					{
						db.GetInt(0, ref result);
					}
				}

				sql = string.Format("UPDATE {0} SET sint = sint+1 WHERE sitem = 'ID'", tableType);
				db.Execute(sql);

				db.Close();
			}

			return result;
		}
	}
}
