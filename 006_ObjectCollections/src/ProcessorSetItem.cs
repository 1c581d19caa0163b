using System;
using System.Xml;
using System.ComponentModel;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Sets an item to the text that reaches it. The text passes on unchanged to the children, and
	/// Parser.GetAllItems reads Item and value to fill the record.
	/// </summary>
	public class ProcessorSetItem : Processor
	{
		private string item = "";

		[Description("The item set to the value that reaches this processor."),
		 TypeConverter(typeof(ItemConverter))]
		public string Item
		{
			get { return item; }
			set { item = value; }
		}

		public ProcessorSetItem() : base(200, 45)
		{
			type = "SetItem";
			Item = "";
		}

		public ProcessorSetItem(XmlNode processor) : base(200, 45, processor)
		{
			type = "SetItem";
			foreach(XmlNode node in processor.ChildNodes)
			{
				switch(node.Name)
				{
					case "item":
						// The item is stored by id so a renamed item keeps its place; a text that is
						// not an id is kept as the name.
						int id;
						if(int.TryParse(node.InnerText, out id)) Item = ObjectCollections.Item.list.GetName(id);
						else Item = node.InnerText;
						break;
				}
			}
		}

		public override void ToXML(ref XmlDocument xd, ref XmlNode _xn)
		{
			XmlNode processorNode = xd.CreateNode(XmlNodeType.Element, "processor", "");
			_xn.AppendChild(processorNode);

			XmlNode node = xd.CreateNode(XmlNodeType.Element, "item", "");
			int id = ObjectCollections.Item.list.GetID(Item);
			node.InnerText = (id > -1) ? id.ToString() : Item;
			processorNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "type", "");
			node.InnerText = type;
			processorNode.AppendChild(node);

			base.ToXML(ref xd, ref processorNode);
		}

		/// <summary>
		/// Keeps the incoming text as the item's value and passes it on unchanged; never fails.
		/// </summary>
		public override bool Process(ref string s)
		{
			value = s;
			if(created)
				txtValue.Text = item + "=" + value;
			return true;
		}
	}
}
