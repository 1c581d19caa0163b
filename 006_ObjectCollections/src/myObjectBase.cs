/*
 * Gives named objects an integer id and XML read and write of those two fields. Static methods
 * load and save a local settings file holding moniterID and connection entries. LoadLocalInfo and
 * SaveLocalInfo share the same path and element names, so a saved file loads back.
 */
namespace ObjectCollections
{
	using System.Xml;
	using Common;

	public class myObjectBase
	{
		private static string XMLFileInfo {get{return myConstants.folderConfig+"moniterInfo.xml";}}

		/// <summary>
		/// Stays -1 until set in code or read by FromXML.
		/// </summary>
		public int id=-1;
		private string name="";
		public static int accountID=-1;
		public static int moniterID=-1;

		public myObjectBase()
		{
            
		}
		public virtual string  Name
		{
			get
			{
				return name;
			}
			set
			{
				name=value;
			}
		}
		/// <summary>
		/// Resets moniterID to -1 first, so a missing file, a file without exactly one localInfo
		/// element, or an unparseable value all leave it at -1. Each connection child is handed to
		/// newDB.ConnectionInfo.Add.
		/// </summary>
		public static void LoadLocalInfo()
		{
			moniterID=-1;

			XmlDocument doc=new XmlDocument();
			doc.PreserveWhitespace=true;
            if (System.IO.File.Exists(XMLFileInfo))
            {
                doc.Load(XMLFileInfo);
                XmlNodeList singles = doc.GetElementsByTagName("localInfo");
                if (singles.Count == 1)
                {
                    foreach (XmlNode n in singles[0].ChildNodes)
                    {
                        switch (n.Name)
                        {
                            case "moniterID":
                                try
                                {
                                    moniterID = int.Parse(n.InnerText);
                                }
                                catch { }
                                break;
                            case "connection":
                                newDB.ConnectionInfo.Add(n);
                                break;
                        }
                    }
                }
            }
		}
		/// <summary>
		/// Rewrites the file from scratch: declaration, localInfo root and moniterID, then one
		/// connection element for each of connectionData and connectionSystem that isn't null.
		/// </summary>
		public static void SaveLocalInfo()
		{
			XmlNode n;

			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			n=doc.CreateNode(XmlNodeType.XmlDeclaration,"?xml version='1.0'?","");
			doc.AppendChild(n);
			XmlNode root;
			root = doc.CreateNode(XmlNodeType.Element, "localInfo", "");
			doc.AppendChild(root);

			n=doc.CreateNode(XmlNodeType.Element,"moniterID","");
			n.InnerText=moniterID.ToString();
			root.AppendChild(n);


			if(newDB.ConnectionInfo.connectionData!=null)
			{
				n=doc.CreateNode(XmlNodeType.Element,"connection","");
				newDB.ConnectionInfo.connectionData.ToXML(ref doc,ref n);
				root.AppendChild(n);
			}
			if(newDB.ConnectionInfo.connectionSystem!=null)
			{
				n=doc.CreateNode(XmlNodeType.Element,"connection","");
				newDB.ConnectionInfo.connectionSystem.ToXML(ref doc,ref n);
				root.AppendChild(n);
			}

			doc.Save(XMLFileInfo);
		}
		/// <summary>
		/// Reads name and id children and ignores other elements; an unparseable id keeps its
		/// current value. Name goes through the virtual property, so overrides apply.
		/// </summary>
		public virtual void FromXML(XmlNode parentNode)
		{
			{
				foreach(XmlNode n in parentNode.ChildNodes)
				{
					switch(n.Name)
					{
						case "name":
							Name=n.InnerText;
							break;
						case "id":
							try
							{
								id = int.Parse(n.InnerText);
							}
							catch {}
							break;
					}
				}
			}
		}

        /// <summary>
        /// Appends name and id as children of the given node, the pair FromXML reads back.
        /// </summary>
        public virtual void ToXML(ref XmlDocument xd, ref XmlNode moniterNode)
        {
            XmlNode n = null;

            n = xd.CreateNode(XmlNodeType.Element, "name", "");
            n.InnerText = Name;
            moniterNode.AppendChild(n);


            n = xd.CreateNode(XmlNodeType.Element, "id", "");
            n.InnerText = id.ToString();
            moniterNode.AppendChild(n);

        }
	}
}
