/*
 * FunctionBase holds a function's type string, auto-add flag, events and default parser id, and
 * reads and writes them as child elements of a function XML node. The static members keep the
 * in-memory function list and persist it to functions.xml. LoadAll builds each entry through
 * FunctionBaseCollection.CreateFunctionOfType, based on the element's type child, and then lets it
 * read itself. SaveAll writes the list back, and for the "talverio" version it also stores the XML
 * in the config table; Sync copies that table's XML to a separate sync file. Function adds
 * function items and a reset-after-add flag, and calls the base serializer first so the base
 * elements are read and written before its own.
 */
using System;
using Common;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using newDB;
using System.ComponentModel;
using System.Data;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for FunctionBase.
	/// </summary>
	public class FunctionBase : myObjectBase
	{
		public string Type = "";

		private bool			autoAdd = true;
		private EventCollection events = new EventCollection();
		/// <summary>
		/// The parser is kept as an id. It is looked up from the parser list when each instance is
		/// constructed, so the result depends on what that list holds at that moment.
		/// </summary>
		private int defaultParserID = Parser.list.GetID("Use Rules");

		#region parentChild

		/// <summary>
		/// LoadAll reads this path and SaveAll writes it.
		/// </summary>
		public static string XMLFile {get{return myConstants.folderConfig + "functions.xml";}}
		/// <summary>
		/// Sync writes here. It never overwrites XMLFile.
		/// </summary>
		public static string XMLSyncFile{get{return myConstants.folderConfig + "sync\\functions.xml";}}

		public bool AutoAdd
		{
			get{return autoAdd;}
			set{autoAdd = value;}
		}

		/// <summary>
		/// Lets a property grid expand the event collection in place.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public EventCollection Events 
		{ 
			get{ return events;} 
		}

		[TypeConverter(typeof(ParserTypeConverter))]
		[System.ComponentModel.Description("This functions default parser.")]
		public virtual string DefaultParser
		{
			// The name shown in the grid is translated to and from the stored id through
			// Parser.list on every get and set.
			get{return Parser.list.GetName(defaultParserID);}
			set{defaultParserID = Parser.list.GetID(value);}
		}

		public static FunctionBase currentFunction = null;
		public static FunctionBaseCollection list = new FunctionBaseCollection();
		public FunctionBase(){}

		#endregion

		/// <summary>
		/// Each event still at id -1 first gets the collection's next id, so every written event
		/// element carries an id. Element order is: base elements, type, autoAdd, defaultParser
		/// written as the numeric id, then one event element per event.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{
			//assign ids to any events that do not have ids
			foreach (object obj in events)
			{
				Event evt = (Event)obj;
				if (evt.id == -1)
					evt.id = events.GetNextID();
			}
			
			base.ToXML(ref xd, ref itemNode);

			XmlNode node = xd.CreateNode(XmlNodeType.Element,"type","");
			node.InnerText = this.Type;
			itemNode.AppendChild(node);
			
			node = xd.CreateNode(XmlNodeType.Element,"autoAdd","");
			node.InnerText = this.AutoAdd.ToString();
			itemNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element,"defaultParser","");
			node.InnerText = defaultParserID.ToString();
			itemNode.AppendChild(node);

			foreach (object obj in events)
			{
				Event evt = (Event)obj;
				node = xd.CreateNode(XmlNodeType.Element,"event","");
				itemNode.AppendChild(node);
				evt.ToXML(ref xd, ref node);
			}
		}

		/// <summary>
		/// Child elements with other names are ignored here. Bad autoAdd or defaultParser text is
		/// swallowed, so the previous value stays. Each event element adds to the existing
		/// collection, so reading into an already-loaded instance appends duplicates.
		/// </summary>
		public override void FromXML(System.Xml.XmlNode itemNode)
		{
			base.FromXML(itemNode);
			foreach (XmlNode node in itemNode.ChildNodes)
			{
				switch(node.Name)
				{
					case "type":
						this.Type = node.InnerText;
						break;
					case "autoAdd":
						try{this.AutoAdd = bool.Parse(node.InnerText);}catch{}
						break;
					case "event":
						Event evt = new Event();
						// The event joins the collection before reading its own content.
						this.events.Add(evt);
						evt.FromXML(node);
						break;
					case "defaultParser":
						try{defaultParserID = int.Parse(node.InnerText);}catch{}
						break;
				}
			}
		}

		#region static

		/// <summary>
		/// Returns true only when fresh XML was fetched and written to the sync file. Without
		/// force, the change check uses the creation time of XMLFile: when HasChanged returns
		/// false, or leaves update false, nothing is fetched.
		/// </summary>
		public static bool Sync(bool force)
		{
			bool update = force;

			if (!update)
			{
				//test for newer file
				if (!tableConfig.HasChanged(newDB.tableConfig.DATA_TYPE_FUNCTION,File.GetCreationTime(XMLFile).Ticks,ref update))
					return false;
			}

			if (update)
			{
				string xml = "";
				if (tableConfig.GetData(tableConfig.DATA_TYPE_FUNCTION,ref xml))
				{
					// UTF-8 encoding keeps non-ASCII characters intact.
					System.Text.UTF8Encoding ae = new System.Text.UTF8Encoding();
					File.WriteAllBytes(XMLSyncFile,ae.GetBytes(xml));
					return true;
				}
			}
			return false;
		}


		static public void SaveAll()
		{
			// For talverio, saving requires this monitor to hold the admin lock; otherwise
			// nothing is written.
			if ((Version.Vers == "talverio") && (!tableInfo.IsLockedByThisMoniter(Moniter.thisMoniter.id)))
			{
				string str = "Invalid Admin session - please log off.";
				// Nothing is written, locally or to the table, while the lock is missing.
				MessageBox.Show(str,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			

			XmlDocument xd = new XmlDocument();
			xd.PreserveWhitespace = true;//don't cause flag update if csv list order changes

			// The XML declaration goes first, then the single functions root.
			XmlNode xn = xd.CreateNode(XmlNodeType.XmlDeclaration,"?xml version='1.0'?","");
			xd.AppendChild(xn);
			XmlNode mainNode = xd.CreateNode(XmlNodeType.Element,"functions","");
			xd.AppendChild(mainNode);

			// Functions are written in list order, one function element each.
			foreach(FunctionBase fb in list)
			{
				XmlNode itemNode = xd.CreateNode(XmlNodeType.Element,"function","");
				mainNode.AppendChild(itemNode);
				fb.ToXML(ref xd, ref itemNode);
			}
			
			xd.Save(XMLFile);

			// The local file is saved first, and for talverio the same XML is then stored in the
			// config table.
			if (Version.Vers == "talverio")
				tableConfig.SetData(tableConfig.DATA_TYPE_FUNCTION,xd.OuterXml);
		}

		static public void LoadAll()
		{
			// Cleared first, so a missing or unreadable file leaves the list empty. A function
			// that fails to parse does not stop the remaining functions from loading.
			list.Clear();
			if (File.Exists(XMLFile)) 
			{
				try 
				{
					XmlDocument xd = new XmlDocument();
					// With no resolver, external resources such as DTDs referenced by the file are
					// not fetched while loading.
					xd.XmlResolver = null;
					xd.PreserveWhitespace = true;//don't cause flag update if csv list order changes
					xd.Load(XMLFile);
					// Matches function elements at any depth, not only direct children of the
					// root.
					XmlNodeList nl = xd.GetElementsByTagName("function");
					foreach(XmlNode node in nl) 
					{
						//Creates a FunctionItem and add to Cassette
						FunctionBase thisFunction = null;
						//Get Type
						foreach(XmlNode node1 in node.ChildNodes) 
						{
							// Only the first type child decides the class. An unknown type makes
							// the factory return null, and that element is skipped entirely.
							if ( node1.Name == "type") 
							{
								thisFunction = FunctionBaseCollection.CreateFunctionOfType(node1.InnerText);
								break;
							}
						}

						//Add to List
						if (thisFunction != null) 
						{
							// The function joins the list before it is read. If FromXML throws, it
							// stays in the list with whatever fields were read before the failure.
							list.Add(thisFunction);
							try{thisFunction.FromXML(node);}catch{}
						}
					}
				} 
				catch{}
			}
		}

		#endregion
	}

	
	/// <summary>
	/// A concrete function that carries function items. Its constants name tables, item keys and
	/// type strings. The TYPE_ strings are the values stored in the type element, and
	/// CreateFunctionOfType maps six of them to subclasses.
	/// </summary>
	public class Function : FunctionBase
	{
		public const string TABLE_FUNCTIONS = "functions";
		public const string TABLE_FUNCTION_EVENTS = "functionEvents";
		public const string TABLE_FUNCTION_ITEMS = "functionItems";

		public const string ITEM_NAME = "Name";
		public const string ITEM_TYPE = "Type";
		public const string ITEM_DEAULT_PARSER = "DefaultParser";
		public const string ITEM_ITEM = "Item";
		public const string ITEM_AUTO_ADD = "AutoAdd";
		public const string ITEM_TRANSACTION_ITEM = "TransactionItem";
		public const string ITEM_DEVICE = "Device";
		public const string ITEM_RESET_AFTER_ADD = "ResetAfterAdd";
		public const string ITEM_MONITER = "Moniter";

		public const string TYPE_PROTOCOL = "Protocol";
		public const string TYPE_ARCHIVE = "Archive";
		public const string TYPE_VERIFY = "Verify";
		public const string TYPE_REPORTS = "Reports";
		public const string TYPE_MANAGEMENT = "Management";
		public const string TYPE_GROUP = "Group";
		public const string TYPE_TRACKING_POINT = "TrackingPoint";
		public const string TYPE_LABWRITER = "LabWriter";

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public virtual FunctionItemCollection Items 
		{
			get {return fitems;}
		}

		/// <summary>
		/// Exposed through Items and serialized as functionItem elements.
		/// </summary>
		private FunctionItemCollection	fitems = new FunctionItemCollection();
		private bool					resetAfterAdd = false;

		public virtual bool ResetAfterAdd
		{
			get{return resetAfterAdd;}
			set{resetAfterAdd = value;}
		}

		public string defaultParser = "";
		public string transactionItem = "";
		public string moniter = "";
		public string account = "";

		public Function(){}

		#region serialize

		/// <summary>
		/// Items still at id -1 get the next id before anything is written. The base elements come
		/// first, then resetAfterAdd, then one functionItem element per item, in collection order.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{
			//assign ids to any items that do not have ids
			foreach (object obj in this.Items)
			{
				FunctionItem fitem = (FunctionItem)obj;
				if (fitem.id == -1)
					fitem.id = this.Items.GetNextID();
			}

			base.ToXML(ref xd, ref itemNode);

			XmlNode node = xd.CreateNode(XmlNodeType.Element,"resetAfterAdd","");
			node.InnerText = this.resetAfterAdd.ToString();
			itemNode.AppendChild(node);

			foreach (object obj in fitems)
			{
				FunctionItem fitem = (FunctionItem)obj;
				node = xd.CreateNode(XmlNodeType.Element,"functionItem","");
				itemNode.AppendChild(node);
				fitem.ToXML(ref xd, ref node);
			}
		}

		public override void FromXML(System.Xml.XmlNode itemNode)
		{
			// The base pass and this pass walk the same children, and each ignores the names the
			// other handles.
			base.FromXML(itemNode);
			
			foreach (XmlNode node in itemNode.ChildNodes)
			{
				switch(node.Name)
				{
					case "resetAfterAdd":
						// Not guarded: a bad value throws, which LoadAll catches before moving
						// on to the next function.
						this.resetAfterAdd = bool.Parse(node.InnerText);
						break;
					case "functionItem":
						// Added before reading, like events in the base class, so reading twice
						// appends duplicate items.
						FunctionItem itm = new FunctionItem();
						this.Items.Add(itm);
						itm.FromXML(node);
						break;
				}
			}
		}
		#endregion

	}



	#region not implementable function types

	/// <summary>
	/// Adds nothing to Function, and the factory never creates it.
	/// </summary>
	class FunctionBarcodeScanner : Function
	{
		public FunctionBarcodeScanner()
		{
		}
	}

	#endregion
}
