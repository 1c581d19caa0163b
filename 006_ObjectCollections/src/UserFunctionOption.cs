/*
 * Extends a user option with a function ID. It is written as its own "userFunctionOption" element
 * that holds the base option and value elements plus a "functionID" element.
 */
using System.Xml;
using Common;


namespace ObjectCollections
{
	public class UserFunctionOption : UserOption
	{
		private int functionID = -1;
		public int FunctionID
		{
			get
			{
				return functionID;
			}
			set
			{
				functionID = value;
			}
		}
		
		/// <summary>
		/// Expects the "userFunctionOption" element itself, the node ToXML creates, not its parent.
		/// </summary>
		public override void FromXML(XmlNode mainNode)
		{
			base.FromXML (mainNode);
			foreach(XmlNode node in mainNode.ChildNodes)
			{
				switch(node.Name)
				{
					case("functionID"):
						// Text that fails to parse leaves the ID unchanged, -1 if it was never
						// set.
						try
						{
							functionID = int.Parse(node.InnerText);
						}
						catch{}
						break;
				}
			}
		}

		public override void ToXML (ref XmlDocument xd, ref XmlNode itemNode)
		{
			XmlNode myNode;
			myNode = xd.CreateNode(XmlNodeType.Element, "userFunctionOption", "");
			itemNode.AppendChild(myNode);
			base.ToXML (ref xd, ref myNode);

			XmlNode xnode;
			xnode = xd.CreateNode(XmlNodeType.Element, "functionID", "");
			xnode.InnerText = functionID.ToString();
			myNode.AppendChild(xnode);
		}
	}
}
