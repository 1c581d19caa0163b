/*
 * Keeps the single current account in static state and moves it between memory, a local XML file
 * and the config table. Setup builds a fresh account with one sub-account, creates the database
 * tables and seeds the config table with item, object and archive-object definitions. SaveAll
 * serialises thisAccount through ToXML, writes the file and, under the version check, copies the
 * same XML into the config table. LoadAll reads the file back through FromXML. Sync and SyncDirect
 * go the other way, pulling the table copy onto disk when it has changed or when forced.
 */
#region Using Directives

using System;
using System.Collections;
using System.Xml;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Common;
using newDB;

#endregion

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for Account.
	/// </summary>
	public class Account : myObjectBase
	{
		/// <summary>
		/// Process-wide current account and sub-account. LoadAll and CreateNewLocalAccount replace
		/// thisAccount, and SaveAll does nothing while it is null.
		/// </summary>
		public static Account thisAccount = null;
		public static SubAccount thisSubAccount = null;

		public static int IMG_INDEX_ACCOUNT = 0;
		public static int IMG_INDEX_SUB_ACCOUNT = 1;
		public static int IMG_INDEX_USER = 2;

		/// <summary>
		/// Built by plain concatenation, so myConstants.folderConfig must already end with a path
		/// separator.
		/// </summary>
		public static string XMLFile		
		{
			get
			{
				return myConstants.folderConfig + "account.xml";
			}		
		}

		/// <summary>
		/// Target of Sync, kept apart from XMLFile so a table copy can be written without replacing
		/// the live file; SyncDirect writes the live file instead.
		/// </summary>
		public static string XMLSyncFile
		{
			get
			{
				return myConstants.folderConfig + "sync\\account.xml";
			}			
		}

		//non-static
		public SubAccountCollection subAccounts = new SubAccountCollection();

		/// <summary>
		/// Starts empty and is filled by FromXML. ToXML still checks it and subAccounts for null,
		/// since subAccounts is a public field any caller can reassign.
		/// </summary>
		private ContactCollection contacts = new ContactCollection();
		private string password = "";

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ContactCollection Contacts
		{
			get
			{
				return contacts;
			}
		}

		public string Password
		{
			set
			{
				password = value;
			}
			get
			{
				return password;
			}
		}


		/// <summary>
		/// Writes the base fields into itemNode, then a password element, then one contact element
		/// per contact and one subAccount element per sub-account, each filled by that child's own
		/// ToXML. These element names must match the cases in FromXML, or the children are silently
		/// dropped on reload.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{
			base.ToXML(ref xd, ref itemNode);

			XmlNode passwordNode = xd.CreateNode(XmlNodeType.Element, "password", "");
			passwordNode.InnerText = this.Password;
			itemNode.AppendChild(passwordNode);

			if(contacts != null)
			{
				foreach(Contact c in contacts)
				{
					// The passwordNode variable is reused as the holder for each child element. It
					// is appended before the child fills it, so the child's content lands inside
					// its own element.
					passwordNode = xd.CreateNode(XmlNodeType.Element, "contact", "");
					itemNode.AppendChild(passwordNode);
					c.ToXML(ref xd, ref passwordNode);
				}
			}

			if(subAccounts != null)
			{
				foreach(SubAccount s in subAccounts)
				{
					passwordNode = xd.CreateNode(XmlNodeType.Element, "subAccount", "");
					itemNode.AppendChild(passwordNode);
					s.ToXML(ref xd, ref passwordNode);
				}
			}
		}

        /// <summary>
        /// Builds a new account with id 1, the given name and password, and one sub-account, then
        /// creates each table in turn. The first CreateTable that returns false ends the method
        /// with false. At that point thisAccount already holds the new account, and tables created
        /// earlier stay. On success it seeds the config-table definitions and returns true.
        /// </summary>
        public static bool CreateNewLocalAccount(string username, string subAccount, string password)
        {
            thisAccount = new Account();
            thisAccount.id = 1;
            thisAccount.Name = username;
            thisAccount.Password = password;
            SubAccount s = new SubAccount();
            // The sub-account joins the collection before GetNextID is asked for its id, so the id
            // comes from a collection that already contains it.
            thisAccount.subAccounts.Add(s);
            s.id = thisAccount.subAccounts.GetNextID();
            s.Name = subAccount;

                // The config table is created first because everything seeded below is written
                // into it through tableConfig.SetData.
                if (!tableConfig.CreateTable())
                {
                    return false;
                }

                tableInfo ti = new tableInfo();
                if (!ti.CreateTable())
                {
                    return false;
                }

                tableData td = new tableData();
                if (!td.CreateTable())
                {
                    return false;
                }

                tableFullData tfd = new tableFullData();
                if (!tfd.CreateTable())
                {
                    return false;
                }

                tableArchive ta = new tableArchive();
                if (!ta.CreateTable())
                {
                    return false;
                }

                tableArchiveConfig tac = new tableArchiveConfig();
                if (!tac.CreateTable())
                {
                    return false;
                }

                //custom xml items
                if (Version.Vers == "talverio")
                {
                    //create default item list;
                    int endItem = CreateSystemItems();
                    // Ids 0 to 12 are the System items, so this loop registers every item from 13
                    // up to, but not including, the value returned by CreateSystemItems in the
                    // data, full-data, archive and archive-config tables. With five contact item
                    // names the return is 34, so ids 13 to 33 are added: 21 items per table.
                    for (int i = 13; i < endItem; i++)
                    {
                        td.AddItem(i);
                        tfd.AddItem(i);
                        ta.AddItem(i);
                        tac.AddItem(i);
                    }
                }

                // These run whatever the version, so the object and archive-object lists are
                // seeded even when the item loop above is skipped.
                CreateObjectItems();
                CreateArchiveObjectItems();
                CreateDefaultTemplates();
                return(true);
        }

        /// <summary>
        /// Builds the item-definition XML, stores it in the config table and returns the next
        /// unused id. Ids 0 to 16 are fixed. Contact item names follow from 17, then Barcode,
        /// ContactID and PrintEndCollection, then the nine template items. With N contact names the
        /// last id is 28 + N and the return is 29 + N, which CreateNewLocalAccount uses as an
        /// exclusive bound.
        /// </summary>
        public static int CreateSystemItems()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>";
            xml += "<items>";
            xml += "<item><name>ID</name><id>0</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>ObjectType</name><id>1</id><dataType>System</dataType><controlType>DropDown</controlType><userData><data>Slide</data><data>Cassette</data><data>Tissue</data><data>Bone</data></userData><defaultVal>Cassette</defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>Step</name><id>2</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>Location</name><id>3</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>Process</name><id>4</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>TimeStamp</name><id>5</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>User</name><id>6</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>Parser</name><id>7</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>Data</name><id>8</id><dataType>System</dataType><controlType>DropDown</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>ParentID</name><id>9</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>SubAccount</name><id>10</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>ArchiveParent</name><id>11</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>General</name><id>12</id><dataType>System</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>Template</name><id>13</id><dataType>String</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>Hopper</name><id>14</id><dataType>String</dataType><controlType>DropDown</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>Collection</name><id>15</id><dataType>String</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            xml += "<item><name>Quantity</name><id>16</id><dataType>String</dataType><controlType>DropDown</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";

            // Names are inserted without escaping, so a contact item name must not contain XML
            // markup characters, or the stored document will not parse.
            string[] contactItemNames = ObjectCollections.Contact.GetAllItemNames();
            // Counting resumes right after the last fixed id, 16, so ids stay contiguous.
            int itemCount = 17;
            foreach(string cin in contactItemNames)
            {
                string itemName = cin;
                xml += "<item><name>" + itemName + "</name><id>" + itemCount + "</id><dataType>String</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
                itemCount++;
            }
            xml += "<item><name>Barcode</name><id>" + itemCount + "</id><dataType>String</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            itemCount++;
            xml += "<item><name>ContactID</name><id>" + itemCount + "</id><dataType>String</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
            itemCount++;
            xml += "<item><name>PrintEndCollection</name><id>" + itemCount + "</id><dataType>String</dataType><controlType>DropDown</controlType><userData><data>None</data><data>Index</data><data>Eject</data></userData><defaultVal>None</defaultVal><length>-1</length><justify>Left</justify></item>";
            itemCount++;

            ArrayList templateItems = new ArrayList();
            templateItems.Add("Prefix");
            templateItems.Add("CaseNo");
            templateItems.Add("SpecimenSuffix");
            templateItems.Add("BlockSuffix");
            templateItems.Add("SlideSuffix");
            templateItems.Add("VerifyID");
            templateItems.Add("VerifyResult");
            templateItems.Add("Outlet");
            templateItems.Add("Peer");
            foreach(object o in templateItems)
            {
                string itemName = (string)o;
                // Outlet is the only template item given a DropDown control; the rest get EditBox.
                if (itemName == "Outlet")
                {
                    xml += "<item><name>" + itemName + "</name><id>" + itemCount + "</id><dataType>String</dataType><controlType>DropDown</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
                }
                else
                {
                    xml += "<item><name>" + itemName + "</name><id>" + itemCount + "</id><dataType>String</dataType><controlType>EditBox</controlType><userData></userData><defaultVal></defaultVal><length>-1</length><justify>Left</justify></item>";
                }
                itemCount++;
            }
            xml += "</items>";
            // The whole item list is stored as one string under a single config key.
            tableConfig.SetData(13, xml);
            return(itemCount);
        }

        /// <summary>
        /// Stores a fixed list of seven object types, ids 0 to 6, each with an empty fieldFormat
        /// and an image file name, as one XML string under its own config key.
        /// </summary>
        public static void CreateObjectItems()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>";
            xml += "<objects>";
            xml += "<object><name>Bone</name><id>0</id><fieldFormat /><image>bone16.png</image></object>";
            xml += "<object><name>Cassette</name><id>1</id><fieldFormat /><image>cassette16.png</image></object>";
            xml += "<object><name>Pot</name><id>2</id><fieldFormat /><image>pot16.png</image></object>";
            xml += "<object><name>RequestForm</name><id>3</id><fieldFormat /><image>requestform16.png</image></object>";
            xml += "<object><name>Slide</name><id>4</id><fieldFormat /><image>slide16.png</image></object>";
            xml += "<object><name>SlideOrPot</name><id>5</id><fieldFormat /><image>slideorpot16.png</image></object>";
            xml += "<object><name>Tissue</name><id>6</id><fieldFormat /><image>tissue16.png</image></object>";
            xml += "</objects>";
            tableConfig.SetData(16, xml);
        }

        /// <summary>
        /// Same shape as CreateObjectItems but for fifteen archive-object types, ids 0 to 14, under
        /// a separate config key.
        /// </summary>
        public static void CreateArchiveObjectItems()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>";
            xml += "<archiveObjects>";
            xml += "<archiveObject><name>Box</name><id>0</id><fieldFormat /><image>box16.png</image></archiveObject>";
            xml += "<archiveObject><name>Bucket</name><id>1</id><fieldFormat /><image>bucket16.png</image></archiveObject>";
            xml += "<archiveObject><name>Cabinet</name><id>2</id><fieldFormat /><image>cabinet16.png</image></archiveObject>";
            xml += "<archiveObject><name>Package</name><id>3</id><fieldFormat /><image>package16.png</image></archiveObject>";
            xml += "<archiveObject><name>Drawer</name><id>4</id><fieldFormat /><image>drawer16.png</image></archiveObject>";
            xml += "<archiveObject><name>Rack</name><id>5</id><fieldFormat /><image>rack16.png</image></archiveObject>";
            xml += "<archiveObject><name>Room</name><id>6</id><fieldFormat /><image>room16.png</image></archiveObject>";
            xml += "<archiveObject><name>Shelf</name><id>7</id><fieldFormat /><image>shelf16.png</image></archiveObject>";
            xml += "<archiveObject><name>Site</name><id>8</id><fieldFormat /><image>site16.png</image></archiveObject>";
            xml += "<archiveObject><name>Stack</name><id>9</id><fieldFormat /><image>stack16.png</image></archiveObject>";
            xml += "<archiveObject><name>TransitIn</name><id>10</id><fieldFormat /><image>transitin16.png</image></archiveObject>";
            xml += "<archiveObject><name>TransitOut</name><id>11</id><fieldFormat /><image>transitout16.png</image></archiveObject>";
            xml += "<archiveObject><name>GoodsIn</name><id>12</id><fieldFormat /><image>GoodsIn16.png</image></archiveObject>";
            xml += "<archiveObject><name>GoodsOut</name><id>13</id><fieldFormat /><image>GoodsOut16.png</image></archiveObject>";
            xml += "<archiveObject><name>Account</name><id>14</id><fieldFormat /><image>AccountRoot16.png</image></archiveObject>";
            xml += "</archiveObjects>";
            tableConfig.SetData(18, xml);
        }
        
        /// <summary>
        /// Reads the base fields, then walks the direct children. A password element sets the
        /// password, and each subAccount or contact element becomes a new object that is added to
        /// its collection and then filled. Unknown element names are ignored. Existing children are
        /// not cleared, so calling this on a populated account appends duplicates; LoadAll avoids
        /// that by always using a fresh Account.
        /// </summary>
        public override void FromXML(XmlNode itemNode)
		{
			base.FromXML(itemNode);
			
			foreach(XmlNode n in itemNode.ChildNodes)
			{
				switch(n.Name)
				{
					case "password":
						this.Password = n.InnerText;
						break;
					case "subAccount":
						SubAccount s = new SubAccount();
						this.subAccounts.Add(s);
						s.FromXML(n);
						break;
					case "contact":
						Contact c = new Contact();
						this.contacts.Add(c);
						c.FromXML(n);
						break;
				}
			}
			return;
		}

		//static
		public static void SaveAll()
		{
            // With no current account there is nothing to write, and the file on disk is left as
            // it was.
            if (thisAccount == null) return;

            if (Version.Vers == "talverio")
            {
                // The lock check only runs when a monitor session exists. A mismatch shows a
                // warning and returns before any file or table write.
                if (Moniter.thisMoniter != null)
                {
                    bool ok = (tableInfo.IsLockedByThisMoniter(Moniter.thisMoniter.id));
                    if (!ok)
                    {
                        string message = "Invalid Admin session - please log off.";
                        MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            XmlDocument xd = new XmlDocument();
			xd.PreserveWhitespace = true;
			XmlNode decl = xd.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?", "");
			xd.AppendChild(decl);
			XmlNode accountsNode = xd.CreateNode(XmlNodeType.Element, "account", "");
			xd.AppendChild(accountsNode);
            // accountsNode is the root element itself, so the account's fields go directly under
            // account rather than inside a nested element. LoadAll relies on this by reading the
            // single account element.
            thisAccount.ToXML(ref xd, ref accountsNode);
            xd.Save(XMLFile);

            // The table copy is the exact string just saved, which is what Sync and SyncDirect
            // later pull back out.
            if (Version.Vers == "talverio")
                tableConfig.SetData(10, xd.OuterXml);
        }

        /// <summary>
        /// Replaces thisAccount only when the file exists, parses and holds exactly one account
        /// element; otherwise the previous value stays. Errors are swallowed, but a failure inside
        /// FromXML after the new account is assigned leaves that partly filled account in place.
        /// </summary>
        public static void LoadAll()
        {
            if (File.Exists(XMLFile))
            {
                try
                {
                    XmlDocument xd = new XmlDocument();
                    // Clearing the resolver stops the loader from fetching any external DTD or
                    // entity named in the file.
                    xd.XmlResolver = null;
                    xd.PreserveWhitespace = true;
                    xd.Load(XMLFile);
                    XmlNodeList accountsNode = xd.GetElementsByTagName("account");
                    if (accountsNode.Count == 1)
                    {
                        thisAccount = new Account();
                        if (thisAccount != null)
                            thisAccount.FromXML(accountsNode[0]);
                        return;
                    }
                }
                catch { }
            }
        }

		/// <summary>
		/// Copies the account XML from the config table into XMLSyncFile when forced, or when the
		/// table reports a change against the live file's creation time. It returns false if the
		/// change check itself fails, if nothing changed or if the table yields no data. It returns
		/// true only after the file is written.
		/// </summary>
		public static bool Sync(bool force)
		{
			bool changed = force;			
			if(!changed)
			{
				if(!tableConfig.HasChanged(10, File.GetCreationTime(Account.XMLFile).Ticks, ref changed))
				{
					return(false);
				}
			}

			if(changed)
			{
				string xml = "";
				if(tableConfig.GetData(10, ref xml))
				{
					// The bytes are the raw UTF-8 of the stored string. GetBytes adds no
					// byte-order mark, so the file starts directly with the XML text.
					UTF8Encoding encoder = new UTF8Encoding(false);
					File.WriteAllBytes(XMLSyncFile, encoder.GetBytes(xml));
					return(true);
				}
			}
			return(false);
		}

		/// <summary>
		/// Same as Sync except that it overwrites XMLFile itself, so the next LoadAll picks up the
		/// table version directly.
		/// </summary>
		public static bool SyncDirect(bool force)
		{
			bool changed = force;
			if(!changed)
			{
				if(!tableConfig.HasChanged(10, File.GetCreationTime(Account.XMLFile).Ticks, ref changed))
				{
					return(false);
				}
			}

			if(changed)
			{
				string xml = "";
				if(tableConfig.GetData(10, ref xml))
				{
					UTF8Encoding encoder = new UTF8Encoding(false);
					File.WriteAllBytes(XMLFile, encoder.GetBytes(xml));
					return(true);
				}
			}
			return(false);
		}


		/// <summary>
		/// Exact, case-sensitive string comparison of both name and password; both must match.
		/// </summary>
		public bool Authenticate(string _username, string _password)
		{
			if(this.Name == _username && this.Password == _password)
				return(true);
			return(false);
		}

		public static void CreateDefaultTemplates()
		{
		}

		public Account()
		{
		}
	}
}
