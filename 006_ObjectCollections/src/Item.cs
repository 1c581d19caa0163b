/*
 * Defines the data items of the program and keeps all of them in one static ItemCollection that
 * the static helpers share. Each item has a definition (data type, edit control, list data,
 * default, length, justification) and a current value. GetRecord and GetDefaultRecord copy every
 * item's value or default into an itemVal keyed by item id, and the Convert methods move records
 * and brace placeholders between ids and names. LoadAll fills the list from the items XML file and
 * SaveAll writes it back; in talverio mode SaveAll first requires the admin lock and also stores
 * the XML in the config table. Sync copies the config-table XML into a separate sync file when it
 * has changed or the copy is forced.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text;
using System.ComponentModel;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for Item.
	/// </summary>
	public class Item:myObjectBase
	{
		/// <summary>
		/// These are the fixed ids of the system items; the ID-based helpers use ToString of these
		/// numbers as record keys, such as "5" for the date-time entry.
		/// </summary>
		public const int SYSTEM_ITEM_ID			= 0;
		public const int SYSTEM_ITEM_OBJECT_TYPE	= 1;
		public const int SYSTEM_ITEM_STEP			= 2;
		public const int SYSTEM_ITEM_LOCATION		= 3;
		public const int SYSTEM_ITEM_PROCESS		= 4;
		public const int SYSTEM_ITEM_DATETIME		= 5;
		public const int SYSTEM_ITEM_USER			= 6;
		public const int SYSTEM_ITEM_PARSER			= 7;
		public const int SYSTEM_ITEM_DATA			= 8;
		public const int SYSTEM_ITEM_PARENT		= 9;
		public const int SYSTEM_ITEM_SUBACCOUNT	= 10;
		public const int SYSTEM_ITEM_ARCHIVE_PARENT	= 11;
		public const int SYSTEM_ITEM_GENERAL		= 12;
		/// <summary>
		/// Both paths are built by appending to myConstants.folderConfig, and the sync copy sits in
		/// a sync subfolder, so Sync does not write to the file LoadAll reads.
		/// </summary>
		public static string	XMLFile
		{
			get
			{
				return myConstants.folderConfig + "items.xml"; 
			}
		}
		public static string	XMLSyncFile
		{
			get
			{
				return myConstants.folderConfig + "sync\\items.xml"; 
			}
		}

		[Description("Sets the type of data this item contains.")]
		[TypeConverter(typeof(DataTypeConverter))]
		public string DataType
		{
			get{return dataType;}
			set{dataType = value;}
		}
		[TypeConverter(typeof(ControlTypeConverter))]
		[Description("Type of control used to edit this item.")]
		public string ControlType
		{
			get{return controlType;}
			set{controlType = value;}
		}
		public string[] Data
		{
			get{return data;}
			set{data = value;}
		}
		[Description("The value of this item if not previously set.")]
		public string DefaultVal
		{
			get{return defaultVal;}
			// Setting the default also overwrites the current value, so an item loaded from XML
			// starts with its value equal to the stored default.
			set{defaultVal = value; this.value = value;}
		}
		[Description("Maximum number of characters displayed or printed for this item.\n\nNote 1: -1 = No limit.\n\nNote 2: Overidden in print templates.")]
		public int Length
		{
			get{return length;}
			set{length = value;}
		}

		public const string MW_ITEM_TEMPLATE	= "sTemplate";
		public const string MW_ITEM_HOPPER	= "sHopper";
		public const string	ITEM_DATA_TYPE_STRING			= "String";
		public const string	ITEM_DATA_TYPE_SYSTEM			= "System";

		public const string	ITEM_CONTROL_TYPE_EDITBOX		= "EditBox";
		public const string	ITEM_CONTROL_TYPE_DROPDOWN		= "DropDown";
		public const string	ITEM_CONTROL_TYPE_NONE		= "None";

		public const string ITEMVAL_JUSTIFY_LEFT	= "Left";
		public const string ITEMVAL_JUSTIFY_CENTRE	= "Centre";
		public const string ITEMVAL_JUSTIFY_RIGHT	= "Right";

		[Description("Justification used to display or print this item.\n\nNote: Overidden in print templates.")]
		[TypeConverter(typeof(JustifyConverter))]
		public string Justify
		{
			get{return justify;}
			set{justify = value;}
		}
		
		/// <summary>
		/// A fresh item is string-typed, edited in an edit box, has no length limit (-1) and is
		/// left justified until FromXML or the grid changes it.
		/// </summary>
		private string dataType = Item.ITEM_DATA_TYPE_STRING;
		private string controlType = Item.ITEM_CONTROL_TYPE_EDITBOX;
		private string defaultVal = "";
		private int length = -1;
		private string justify = Item.ITEMVAL_JUSTIFY_LEFT;

		private string[] data;
		/// <summary>
		/// This is the item's current value, read and written by GetValue, SetValue, GetRecord and
		/// ResetItems.
		/// </summary>
		public string value = "";

        /// <summary>
        /// This is the single shared list of all items; every static helper in this class reads or
        /// changes this instance.
        /// </summary>
        public static ItemCollection list = new ItemCollection();

		public Item()
		{
		}

		/// <summary>
		/// Fills a record entry only when GetVal reads it as an empty string, so non-empty values
		/// already present are kept.
		/// </summary>
		public static void CheckSystemItem(ref itemVal record,string itemName,string val)
		{
			// Check the existing values are still valid.
			if(record.GetVal(itemName) == "")
				record.Add(itemName,val);
		}

		public static void CheckSystemItem(ref itemVal record,int itemID,string val)
		{
			// Check the existing values are still valid.
			if(record.GetVal(itemID.ToString()) == "")
				record.Add(itemID.ToString(),val);
		}

		/// <summary>
		/// Returns false after a message box when the id entry is empty. Otherwise it fills each
		/// empty system entry: date-time with the current tick count, location and user from the
		/// current station, process only while a function is active, step as "-1", and the
		/// sub-account name.
		/// </summary>
		public static bool CheckSystemItemsByID(ref itemVal record)
		{
			string s;
			s = record.GetVal(Item.SYSTEM_ITEM_ID.ToString());
			if(s == "")
			{
				s = "Error, ID is empty! Cannot save.";
				MessageBox.Show(s);

				return false;
			}
			else
			{
				CheckSystemItem(ref record,Item.SYSTEM_ITEM_DATETIME.ToString(),System.DateTime.Now.Ticks.ToString());  
				CheckSystemItem(ref record,Item.SYSTEM_ITEM_LOCATION.ToString(),Moniter.thisMoniter.Name); 
				if(FunctionBase.currentFunction != null)
					CheckSystemItem(ref record,Item.SYSTEM_ITEM_PROCESS.ToString(),FunctionBase.currentFunction.Name); 
				CheckSystemItem(ref record,Item.SYSTEM_ITEM_STEP.ToString(),"-1"); 
				CheckSystemItem(ref record,Item.SYSTEM_ITEM_SUBACCOUNT.ToString(),Account.thisSubAccount.Name); 
				CheckSystemItem(ref record,Item.SYSTEM_ITEM_USER.ToString(),Moniter.thisMoniter.loggedInUsername); 
				return true;
			}
		}

		/// <summary>
		/// Does the same check on a record keyed by item names, each key looked up through
		/// Item.list; unlike the ID version it fills no date-time entry.
		/// </summary>
		public static bool CheckSystemItemsByName(ref itemVal record)
		{
			string s;
			s = record.GetVal(Item.list.GetName(Item.SYSTEM_ITEM_ID));
			if(s == "")
			{
				s = "Error, ID is empty! Cannot save.";
				MessageBox.Show(s);

				return false;
			}
			else
			{
				CheckSystemItem(ref record,Item.list.GetName(Item.SYSTEM_ITEM_STEP),"-1"); 
				CheckSystemItem(ref record,Item.list.GetName(Item.SYSTEM_ITEM_LOCATION),Moniter.thisMoniter.Name); 
				if(FunctionBase.currentFunction != null)
					CheckSystemItem(ref record,Item.list.GetName(Item.SYSTEM_ITEM_PROCESS),FunctionBase.currentFunction.Name); 
				CheckSystemItem(ref record,Item.list.GetName(Item.SYSTEM_ITEM_USER),Moniter.thisMoniter.loggedInUsername); 
				CheckSystemItem(ref record,Item.list.GetName(Item.SYSTEM_ITEM_SUBACCOUNT),Account.thisSubAccount.Name); 

				return true;
			}
		}

		/// <summary>
		/// Example: an item with id 12 and data type System gives "sys12", any other data type
		/// gives "usr12", and an id not in the list gives an empty string.
		/// </summary>
		public static string GetFieldName(int id)
		{
			Item	i = (Item)Item.list.FromID(id);
			if(i != null)
			{
				switch(i.DataType)
				{
					case ITEM_DATA_TYPE_SYSTEM:
						return "sys" + id.ToString();
					default:
						return "usr" + id.ToString();
				}
			}
			
			return "";
		}
		
		/// <summary>
		/// Resolves the id to a name first; when no item has that name, nothing is set.
		/// </summary>
		public static void SetValue(int id,string val)
		{
			SetValue(Item.list.GetName(id),val);
		}

		public static void SetValue(string name,string val)
		{
			Item	i = (Item)Item.list.FromName(name);
			if(i != null)
			{
				i.value = val;
			}
		}

		public static string GetValue(int id)
		{
			return GetValue(Item.list.GetName(id));
		}

		/// <summary>
		/// Returns an empty string for an unknown name, the same result as for an item whose value
		/// is empty.
		/// </summary>
		public static string GetValue(string name)
		{
			Item	i = (Item)Item.list.FromName(name);
			if(i != null)
			{
				return i.value;
			}

			return "";
		}

		/// <summary>
		/// Rewrites each entry key in place from id text to item name. The first matching item
		/// wins, and keys with no match stay as they were.
		/// </summary>
		public static void ConvertIDToNames(itemVal record)
		{
			foreach(itemVal.itemval iv in record.list)
			{
				foreach(Item i in Item.list)
				{
					if(iv.item == i.id.ToString())
					{
						iv.item = i.Name;
						break;
					}
				}
			}
		}

		public static void ConvertNamesToID(itemVal record)
		{
			foreach(itemVal.itemval iv in record.list)
			{
				foreach(Item i in Item.list)
				{
					if(iv.item == i.Name)
					{
						iv.item = i.id.ToString();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Example: for an item with id 6 named User, "Hi {6}" becomes "Hi {User}"; braces around
		/// text that matches no item id are left alone.
		/// </summary>
		public static string ConvertIDToNames(string s)
		{
			string	search;
			string	replace;

			foreach(Item i in Item.list)
			{
				search = "{" + i.id + "}";
				replace = "{" + i.Name + "}";
				s = s.Replace(search,replace);
			}

			return s;
		}

		public static string ConvertNamesToID(string s)
		{
			string	search;
			string	replace;

			foreach(Item i in Item.list)
			{
				search = "{" + i.Name + "}";
				replace = "{" + i.id + "}";
				s = s.Replace(search,replace);
			}

			return s;
		}

		/// <summary>
		/// Replaces each {Name} placeholder with that item's current value; placeholders with
		/// unknown names stay in the text.
		/// </summary>
		public static string ConvertNamesToValues(string s)
		{
			string	search;
			string	replace;

			foreach(Item i in Item.list)
			{
				search = "{" + i.Name + "}";
				replace = i.value;
				s = s.Replace(search,replace);
			}

			return s;
		}

		public static itemVal GetRecord()
		{
			return GetRecord(true);
		}

		/// <summary>
		/// Adds every item's current value under its id. With setTimeStamp, SetVal then sets the
		/// date-time entry to the current tick count, replacing the item's own value.
		/// </summary>
		public static itemVal GetRecord(bool setTimeStamp)
		{
			itemVal record = new itemVal();

			foreach(Item i in Item.list)
				record.Add(i.id,i.value);

			// Check/Add the extra fields.
			if(setTimeStamp)record.SetVal(SYSTEM_ITEM_DATETIME.ToString(),System.DateTime.Now.Ticks.ToString());  

			return record;
		}		

		/// <summary>
		/// Has the same shape as GetRecord but is built from defaults and is always timestamped.
		/// </summary>
		public static itemVal GetDefaultRecord()
		{
			itemVal record = new itemVal();

			foreach(Item i in Item.list)
				record.Add(i.id,i.defaultVal);

			// Check/Add the extra fields.
			record.SetVal(SYSTEM_ITEM_DATETIME.ToString(),System.DateTime.Now.Ticks.ToString());  

			return record;
		}		

		public static void ResetItems()
		{
			foreach(Item i in Item.list)
			{
				i.value = i.defaultVal;
			}
		}

		/// <summary>
		/// In talverio mode the item's column is added to the data, full data and archive tables
		/// in that order; the first failure returns false before the list or file change, but
		/// tables already changed stay changed.
		/// </summary>
		public static bool AddItem(Item item)
		{
			if(Version.Vers == "talverio")
			{
				newDB.tableData		dataTable			= new newDB.tableData();
				if(!dataTable.AddItem(item.id))return false;

				newDB.tableFullData	fullDataTable		= new newDB.tableFullData();
				if(!fullDataTable.AddItem(item.id))return false;

				newDB.tableArchive	archiveTable		= new newDB.tableArchive();
				if(!archiveTable.AddItem(item.id))return false;
			}

			// The list is changed and saved only after all three table steps succeed. The result
			// does not reflect SaveAll, which can warn and write nothing while the item stays in
			// the list and true is returned.
			list.Add(item);
			SaveAll();

			return true;
		}

		public static bool RemoveItem(Item item)
		{
			if(Version.Vers == "talverio")
			{
				newDB.tableData		dataTable			= new newDB.tableData();
				if(!dataTable.RemoveItem(item.id))return false;

				newDB.tableFullData	fullDataTable		= new newDB.tableFullData();
				if(!fullDataTable.RemoveItem(item.id))return false;

				newDB.tableArchive	archiveTable		= new newDB.tableArchive();
				if(!archiveTable.RemoveItem(item.id))return false;
			}
			// Works like AddItem: any failing table step returns false with the list unchanged.
			list.Remove(item);
			SaveAll();
			
			return true;
		}

		public override void ToXML(ref XmlDocument xd,ref XmlNode itemsNode)
		{
			XmlNode xn;
			XmlNode itemNode;

			// The item builds its own item element under the passed items node, and then the base
			// class and the fields below fill it.
			itemNode = xd.CreateNode(XmlNodeType.Element,"item","");
			itemsNode.AppendChild(itemNode);

			// Call base class to do first part.	
			base.ToXML(ref xd,ref itemNode);
			
			// Add datatype.
			xn = xd.CreateNode(XmlNodeType.Element,"dataType","");
			xn.InnerText = this.DataType;
			itemNode.AppendChild(xn);

			xn = xd.CreateNode(XmlNodeType.Element,"controlType","");
			xn.InnerText = this.ControlType;
			itemNode.AppendChild(xn);

			// The userData element is written even when Data is null, and in that case it stays
			// empty.
			XmlNode userNode = xd.CreateNode(XmlNodeType.Element,"userData","");
			itemNode.AppendChild(userNode);
			if(this.Data != null)
			{
				foreach(string s in this.Data)
				{
					xn = xd.CreateNode(XmlNodeType.Element,"data","");
					xn.InnerText = s;
					userNode.AppendChild(xn);
				}
			}

			xn = xd.CreateNode(XmlNodeType.Element,"defaultVal","");
			xn.InnerText = this.DefaultVal;
			itemNode.AppendChild(xn);

			xn = xd.CreateNode(XmlNodeType.Element,"length","");
			xn.InnerText = this.Length.ToString();
			itemNode.AppendChild(xn);

			xn = xd.CreateNode(XmlNodeType.Element,"justify","");
			xn.InnerText = this.Justify;
			itemNode.AppendChild(xn);

		}

		public override void FromXML(System.Xml.XmlNode itemNode)
		{
			int	count;

			// Call base class to do first part.	
			base.FromXML(itemNode);

			foreach(XmlNode xn in itemNode.ChildNodes)
			{
				switch(xn.Name)
				{
					case "dataType":
						this.DataType = xn.InnerText;
						break;
					case "controlType":
						ControlType = xn.InnerText;
						break;
					case "userData":
						// The array is sized by all children of userData, including any non-data
						// nodes kept by PreserveWhitespace, so slots beyond the data count stay
						// null.
						this.Data = new string[xn.ChildNodes.Count];
						count = 0;
						foreach(XmlNode sn in xn.ChildNodes)
						{
							switch(sn.Name)
							{
								case "data":
									if(count < this.Data.Length)
									{
										Data[count] = sn.InnerText;
										count++;
									}
									break;
							}
						}
						break;
					case "defaultVal":
						DefaultVal = xn.InnerText;
						break;
					case "length":
						// Empty text keeps the current length; text that does not parse sets -1,
						// meaning no limit.
						if(xn.InnerText != "")
						{
							try
							{
								Length = int.Parse(xn.InnerText);
							}
							catch
							{
								Length = -1;
							}
						}
						break;
					case "justify":
						Justify = xn.InnerText;
						break;
				}
			}
		}

		public static bool	Sync(bool force)
		{
			// With force the change check is skipped. Otherwise HasChanged is given the items
			// file's creation time in ticks and sets doSync, and a false return from it ends the
			// method with false.
			bool	doSync = force;
			
			if(!doSync)
			{
				if(!newDB.tableConfig.HasChanged(13,new System.IO.FileInfo(XMLFile).CreationTime.Ticks,ref doSync))return false;
			}
			if(doSync)
			{
				string	returnDataString = "";
				
				// The config text for key 13 is written as UTF-8 bytes to the sync file, not to
				// XMLFile; true is returned only after that write.
				if(newDB.tableConfig.GetData(13,ref returnDataString))
				{
					UTF8Encoding utf8 = new UTF8Encoding();
					System.IO.File.WriteAllBytes(XMLSyncFile,utf8.GetBytes(returnDataString));
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// In talverio mode saving needs this station to hold the admin lock; without it a warning
		/// is shown and nothing is written, not even the local file.
		/// </summary>
		public static void SaveAll()
		{
			if(Version.Vers == "talverio")
			{
				// Check we are logged in as admin.
				if(!newDB.tableInfo.IsLockedByThisMoniter(Moniter.thisMoniter.id))
				{
					string		message = "Invalid Admin session - please log off.";

					MessageBox.Show(message,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					return;
				}
			}

			XmlDocument	xd = new XmlDocument();
			XmlNode	xn;
			XmlNode	itemsNode;

			// Whitespace is preserved both here and in LoadAll.
			xd.PreserveWhitespace = true;

			// Create and Add xml header
			xn = xd.CreateNode(XmlNodeType.XmlDeclaration,"?xml version='1.0'?","");
			xd.AppendChild(xn);

			itemsNode = xd.CreateNode(XmlNodeType.Element,"items","");
			xd.AppendChild(itemsNode);

			// Add tags
			foreach(Item item in list)
			{
				item.ToXML(ref xd,ref itemsNode);
			}

			// The local file is saved first. Then the same XML text is stored in the config table
			// under key 13, the key that HasChanged and GetData use in Sync.
			xd.Save(XMLFile);
			
			if(Version.Vers == "talverio")newDB.tableConfig.SetData(13,xd.OuterXml);
		}

		public static void LoadAll()
		{
			// The list is cleared first, so a missing or unreadable file leaves it empty; a parse
			// error partway keeps the items read before it, and a warning is shown.
			list.Clear();

			if(File.Exists(XMLFile))
			{
				// Open the xml file.
				try
				{
					XmlDocument	xd = new XmlDocument();
					Item				i;

					xd.PreserveWhitespace = true;
					xd.Load(XMLFile);
					
					// Matches item elements at any depth of the document; each is read into a new
					// Item and added in document order.
					XmlNodeList itemNodeList = xd.GetElementsByTagName("item");
					
					foreach(XmlNode itemNode in itemNodeList)
					{
						i = new Item();
						i.FromXML(itemNode);

						list.Add(i);
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show("Error loading items: " + ex.Message,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// The three nested converters mark their values as exclusive, so the property grid edits
		/// DataType, ControlType and Justify as drop-downs limited to these constants.
		/// </summary>
		internal class DataTypeConverter : StringConverter  
		{
			private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string [] 
			{ Item.ITEM_DATA_TYPE_STRING,
				Item.ITEM_DATA_TYPE_SYSTEM }
				);

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				return defaultVal;
			}
		}

		internal class ControlTypeConverter : StringConverter  
		{
			private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string [] 
			{ 
				Item.ITEM_CONTROL_TYPE_DROPDOWN,
				Item.ITEM_CONTROL_TYPE_EDITBOX,
				Item.ITEM_CONTROL_TYPE_NONE }
				);

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				return defaultVal;
			}
		}

		internal class JustifyConverter : StringConverter  
		{
			private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string [] 
			{ Item.ITEMVAL_JUSTIFY_LEFT,
				Item.ITEMVAL_JUSTIFY_CENTRE,
				Item.ITEMVAL_JUSTIFY_RIGHT }
				);

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				return defaultVal;
			}
		}
	}
}
