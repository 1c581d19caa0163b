using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// A kind of archive place or container (Site, Room, Cabinet, Drawer, Goods In...): its name
	/// is the type stored in archive records, ContainsObjects says whether objects can be filed
	/// in it (otherwise it only holds other archive places), and Image is its tree icon. Kept in
	/// one shared list, saved to archiveObjects.xml.
	/// </summary>
	public class ArchiveObject : myObjectBase
	{
		/// <summary>
		/// Display data of one archive node, kept as XML in the node's record: the name shown in
		/// the tree and whether objects can be filed in it.
		/// </summary>
		public class otherData
		{
			public string name = "";
			public bool containsObjects = false;

			public otherData()
			{
			}

			/// <summary>
			/// For example "&lt;otherData&gt;&lt;name&gt;Goods In&lt;/name&gt;&lt;containsObjects&gt;True&lt;/containsObjects&gt;&lt;/otherData&gt;".
			/// </summary>
			public string ToXML()
			{
				XmlDocument xd = new XmlDocument();
				XmlNode root = xd.CreateNode(XmlNodeType.Element,"otherData","");
				xd.AppendChild(root);

				XmlNode xn = xd.CreateNode(XmlNodeType.Element,"name","");
				xn.InnerText = name;
				root.AppendChild(xn);

				xn = xd.CreateNode(XmlNodeType.Element,"containsObjects","");
				xn.InnerText = containsObjects.ToString();
				root.AppendChild(xn);

				return xd.OuterXml;
			}

			/// <summary>
			/// Every field is reset first, so one otherData can be reused for many records. Text
			/// that is not XML is taken as the plain name.
			/// </summary>
			public void FromXML(string xml)
			{
				name = "";
				containsObjects = false;

				XmlDocument xd = new XmlDocument();
				try
				{
					xd.LoadXml(xml);
				}
				catch
				{
					name = xml;
					return;
				}

				foreach(XmlNode xn in xd.DocumentElement.ChildNodes)
				{
					switch(xn.Name)
					{
						case "name":
							name = xn.InnerText;
							break;
						case "containsObjects":
							try
							{
								containsObjects = bool.Parse(xn.InnerText);
							}
							catch {}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Path of the local archive object list; SaveAll writes it and LoadAll reads it.
		/// </summary>
		public static string XMLFile
		{
			get
			{
				return myConstants.folderConfig + "archiveObjects.xml";
			}
		}

		/// <summary>
		/// One shared list for the whole program.
		/// </summary>
		public static myCollectionBase list = new myCollectionBase();

		/// <summary>
		/// Images of the archive objects keyed by name; LoadAll fills it from the files in
		/// myTree.PATH_ARCHIVE_OBJECTS.
		/// </summary>
		public static myImageList imageList = new myImageList();

		private bool containsObjects = false;
		private string image = "";

		[Description("True if objects (slides, blocks...) can be filed in it; false if it only holds other archive places.")]
		public bool ContainsObjects
		{
			get{return containsObjects;}
			set{containsObjects = value;}
		}

		[Description("Image file (in images/archiveobjects) shown for it in the archive tree.")]
		public string Image
		{
			get{return image;}
			set{image = value;}
		}

		public ArchiveObject()
		{
		}

		public override void ToXML(ref XmlDocument xd,ref XmlNode archiveObjectsNode)
		{
			XmlNode xn;
			XmlNode objectNode;

			objectNode = xd.CreateNode(XmlNodeType.Element,"archiveObject","");
			archiveObjectsNode.AppendChild(objectNode);

			// Call base class to do first part.
			base.ToXML(ref xd,ref objectNode);

			xn = xd.CreateNode(XmlNodeType.Element,"containsObjects","");
			xn.InnerText = this.ContainsObjects.ToString();
			objectNode.AppendChild(xn);

			xn = xd.CreateNode(XmlNodeType.Element,"image","");
			xn.InnerText = this.Image;
			objectNode.AppendChild(xn);
		}

		public override void FromXML(XmlNode objectNode)
		{
			// Call base class to do first part.
			base.FromXML(objectNode);

			foreach(XmlNode xn in objectNode.ChildNodes)
			{
				switch(xn.Name)
				{
					case "containsObjects":
						// A value that is not a bool keeps the current one.
						try
						{
							ContainsObjects = bool.Parse(xn.InnerText);
						}
						catch {}
						break;
					case "image":
						Image = xn.InnerText;
						break;
				}
			}
		}

		/// <summary>
		/// In talverio mode saving needs this station to hold the admin lock, and the same XML also
		/// goes to the archive objects slot of the config table.
		/// </summary>
		public static void SaveAll()
		{
			if(Version.Vers == Version.VERSION_TALVERIO)
			{
				if(!newDB.tableInfo.IsLockedByThisMoniter(Moniter.thisMoniter.id))
				{
					string message = "Invalid Admin session - please log off.";
					MessageBox.Show(message,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					return;
				}
			}

			XmlDocument xd = new XmlDocument();
			XmlNode xn;
			XmlNode objectsNode;

			xd.PreserveWhitespace = true;

			xn = xd.CreateNode(XmlNodeType.XmlDeclaration,"?xml version='1.0'?","");
			xd.AppendChild(xn);

			objectsNode = xd.CreateNode(XmlNodeType.Element,"archiveObjects","");
			xd.AppendChild(objectsNode);

			foreach(ArchiveObject ao in list)
			{
				ao.ToXML(ref xd,ref objectsNode);
			}

			xd.Save(XMLFile);

			if(Version.Vers == Version.VERSION_TALVERIO)newDB.tableConfig.SetData(newDB.tableConfig.DATA_TYPE_ARCHIVE_OBJECT,xd.OuterXml);
		}

		/// <summary>
		/// The list is cleared first; a missing file leaves it empty and a parse error keeps the
		/// archive objects read before it. Each one's image is added to imageList under its name.
		/// </summary>
		public static void LoadAll()
		{
			list.Clear();

			if(File.Exists(XMLFile))
			{
				try
				{
					XmlDocument xd = new XmlDocument();
					ArchiveObject ao;

					xd.PreserveWhitespace = true;
					xd.Load(XMLFile);

					foreach(XmlNode objectNode in xd.GetElementsByTagName("archiveObject"))
					{
						ao = new ArchiveObject();
						ao.FromXML(objectNode);
						list.Add(ao);
					}
				}
				catch
				{
				}
			}

			imageList.path = myTree.PATH_ARCHIVE_OBJECTS;
			foreach(ArchiveObject ao in list)
			{
				imageList.AddIndex(ao.Image,ao.Name);
			}
		}
	}
}
