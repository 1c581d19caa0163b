using System;
using System.Xml;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Puts a prefix in front of the text that reaches it when the text does not already start
	/// with it, so codes scanned with and without the prefix come out the same.
	/// </summary>
	public class ProcessorAutoPrefix : Processor
	{
		private string prefix = "";

		[Description("Prefix added to a value that does not already start with it.")]
		public string Prefix
		{
			get { return prefix; }
			set { prefix = value; }
		}

		public ProcessorAutoPrefix() : base(200, 45)
		{
			type = "AutoPrefix";
			Prefix = "";
		}

		public ProcessorAutoPrefix(XmlNode processor) : base(200, 45, processor)
		{
			type = "AutoPrefix";
			foreach(XmlNode node in processor.ChildNodes)
			{
				switch(node.Name)
				{
					case "prefix":
						Prefix = node.InnerText;
						break;
				}
			}
		}

		public override void ToXML(ref XmlDocument xd, ref XmlNode _xn)
		{
			XmlNode processorNode = xd.CreateNode(XmlNodeType.Element, "processor", "");
			_xn.AppendChild(processorNode);

			XmlNode node = xd.CreateNode(XmlNodeType.Element, "prefix", "");
			node.InnerText = Prefix;
			processorNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "type", "");
			node.InnerText = type;
			processorNode.AppendChild(node);

			base.ToXML(ref xd, ref processorNode);
		}

		/// <summary>
		/// An empty value stays empty (nothing was scanned). Never fails.
		/// </summary>
		public override bool Process(ref string s)
		{
			if(s != "" && !s.StartsWith(prefix, StringComparison.Ordinal))
				s = prefix + s;
			if(created)
			{
				txtValue.Text = s;
				txtValue.BackColor = System.Drawing.Color.DarkGray;
			}
			return true;
		}
	}
}
