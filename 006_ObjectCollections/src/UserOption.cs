/*
 * Key/value option pair serialized as "option" and "value" child elements of a node the caller
 * supplies; subclasses extend both methods to add their own fields.
 */
using System.Xml;
using Common;


namespace ObjectCollections
{
	public class UserOption
	{
        /// <summary>
        /// Known option keys; nothing here checks Option against them.
        /// </summary>
        public const string USER_OPTION_AUTO_ADD = "autoAdd";
        public const string USER_OPTION_AUTO_PRINT = "autoPrint";
        public const string USER_OPTION_TEMPLATE_GROUP = "templateGroup";

        public const string USER_OPTION_CACHE_ON = "cacheOn";


		private string option = "";
		public string Option
		{
			get
			{
				return option;
			}
			set
			{
				option = value;
			}
		}

		private string value = "";
		public string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}
		
		public virtual void FromXML(XmlNode mainNode)
		{
			// Unknown elements are ignored, a missing element leaves its field as it was (empty by
			// default), and a repeated element keeps the last text.
			foreach(XmlNode node in mainNode.ChildNodes)
			{
				switch(node.Name)
				{
					case "option":
						option = node.InnerText;
						break;
					case "value":
						value = node.InnerText;
						break;
				}
			}
		}

		/// <summary>
		/// Appends straight into itemNode with no wrapper element.
		/// </summary>
		public virtual void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{
			XmlNode xnode;
			xnode = xd.CreateNode(XmlNodeType.Element, "option", "");
			xnode.InnerText = option;
			itemNode.AppendChild(xnode);

			xnode = xd.CreateNode(XmlNodeType.Element, "value", "");
			xnode.InnerText = value;
			itemNode.AppendChild(xnode);
		}
	}
}
