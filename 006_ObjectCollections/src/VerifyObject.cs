using System.ComponentModel;
using System.Xml;

namespace ObjectCollections
{
	/// <summary>
	/// How a verify function checks scans of one object type (its Name is the object type): the
	/// value of CompareItem is compared with the reference scan's, and "Pass"/"Fail" (or
	/// "reference") is written under ResultItem. Restart makes each scan of this type start a
	/// new session with itself as reference.
	/// </summary>
	public class VerifyObject : myObjectBase
	{
		private string compareItem = "";
		private string resultItem = "";
		private bool restart = false;

		[Description("Object type this entry applies to.")]
		[TypeConverter(typeof(ProcessorSelectObject.ObjectTypeConverter))]
		public override string Name
		{
			get{return base.Name;}
			set{base.Name = value;}
		}

		[Description("Item whose value must match the reference scan.")]
		[TypeConverter(typeof(ItemConverter))]
		public string CompareItem
		{
			get{return compareItem;}
			set{compareItem = value;}
		}

		[Description("Item that receives the result: reference, Pass or Fail.")]
		[TypeConverter(typeof(ItemConverter))]
		public string ResultItem
		{
			get{return resultItem;}
			set{resultItem = value;}
		}

		[Description("A scan of this object type starts a new session and becomes the reference.")]
		public bool Restart
		{
			get{return restart;}
			set{restart = value;}
		}

		public VerifyObject()
		{
		}

		public override void ToXML(ref XmlDocument xd, ref XmlNode verifyNode)
		{
			base.ToXML(ref xd, ref verifyNode);

			XmlNode n = xd.CreateNode(XmlNodeType.Element, "compareItem", "");
			n.InnerText = CompareItem;
			verifyNode.AppendChild(n);

			n = xd.CreateNode(XmlNodeType.Element, "resultItem", "");
			n.InnerText = ResultItem;
			verifyNode.AppendChild(n);

			n = xd.CreateNode(XmlNodeType.Element, "restart", "");
			n.InnerText = Restart.ToString();
			verifyNode.AppendChild(n);
		}

		public override void FromXML(XmlNode verifyNode)
		{
			base.FromXML(verifyNode);

			foreach(XmlNode n in verifyNode.ChildNodes)
			{
				switch(n.Name)
				{
					case "compareItem":
						CompareItem = n.InnerText;
						break;
					case "resultItem":
						ResultItem = n.InnerText;
						break;
					case "restart":
						// A value that is not a bool keeps the current one.
						try
						{
							Restart = bool.Parse(n.InnerText);
						}
						catch {}
						break;
				}
			}
		}
	}
}
