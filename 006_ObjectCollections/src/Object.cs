using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// An object type (a slide, a cassette, a block...): the name that records and parsers use
	/// as object type, the item format that labels a record of this type in trees, and the
	/// image file shown for it. Kept in one shared list, saved to objects.xml.
	/// </summary>
	public class Object : myObjectBase
	{
		/// <summary>
		/// Path of the local object list; SaveAll writes it and LoadAll reads it.
		/// </summary>
		public static string XMLFile
		{
			get
			{
				return myConstants.folderConfig + "objects.xml";
			}
		}

		/// <summary>
		/// One shared list for the whole program.
		/// </summary>
		public static ObjectCollection list = new ObjectCollection();

		/// <summary>
		/// Images of the object types keyed by object name; LoadAll fills it from the files in
		/// myTree.PATH_OBJECTS.
		/// </summary>
		public static myImageList imageList = new myImageList();

		private string fieldFormat = "";
		private string image = "";

		/// <summary>
		/// Item names in braces, e.g. "{ID} {Lot}"; callers turn the names into ids and then into
		/// the record's values.
		/// </summary>
		[Description("Text shown for an object of this type, with item names in braces, e.g. {ID}.")]
		public string FieldFormat
		{
			get{return fieldFormat;}
			set{fieldFormat = value;}
		}

		[Description("Image file (in images/objects) shown for objects of this type.")]
		public string Image
		{
			get{return image;}
			set{image = value;}
		}

		public Object()
		{
		}

		public override void ToXML(ref XmlDocument xd,ref XmlNode objectsNode)
		{
			XmlNode xn;
			XmlNode objectNode;

			objectNode = xd.CreateNode(XmlNodeType.Element,"object","");
			objectsNode.AppendChild(objectNode);

			// Call base class to do first part.
			base.ToXML(ref xd,ref objectNode);

			xn = xd.CreateNode(XmlNodeType.Element,"fieldFormat","");
			xn.InnerText = this.FieldFormat;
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
					case "fieldFormat":
						FieldFormat = xn.InnerText;
						break;
					case "image":
						Image = xn.InnerText;
						break;
				}
			}
		}

		/// <summary>
		/// In talverio mode saving needs this station to hold the admin lock, and the same XML also
		/// goes to the objects slot of the config table.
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

			objectsNode = xd.CreateNode(XmlNodeType.Element,"objects","");
			xd.AppendChild(objectsNode);

			foreach(Object o in list)
			{
				o.ToXML(ref xd,ref objectsNode);
			}

			xd.Save(XMLFile);

			if(Version.Vers == Version.VERSION_TALVERIO)newDB.tableConfig.SetData(newDB.tableConfig.DATA_TYPE_OBJECT,xd.OuterXml);
		}

		/// <summary>
		/// The list is cleared first; a missing file leaves it empty and a parse error keeps the
		/// objects read before it. Each object's image is added to imageList under its name.
		/// </summary>
		public static void LoadAll()
		{
			list.Clear();

			if(File.Exists(XMLFile))
			{
				try
				{
					XmlDocument xd = new XmlDocument();
					Object o;

					xd.PreserveWhitespace = true;
					xd.Load(XMLFile);

					foreach(XmlNode objectNode in xd.GetElementsByTagName("object"))
					{
						o = new Object();
						o.FromXML(objectNode);
						list.Add(o);
					}
				}
				catch
				{
				}
			}

			imageList.path = myTree.PATH_OBJECTS;
			foreach(Object o in list)
			{
				imageList.AddIndex(o.Image,o.Name);
			}
		}
	}
}
