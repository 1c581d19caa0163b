/*
 * A pipeline step that replaces every case-sensitive occurrence of one text with another in the
 * value passing through. It saves and loads its two settings as child elements of a "processor"
 * node. Process always returns true and, once the display exists, shows the result.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Replaces every occurrence of one text with another in the text that reaches it.
	/// </summary>
	public class ProcessorReplace : Processor
	{
		private string find = "";
		private string replaceWith = "";

		[Description("Text to look for (case-sensitive).")]
		public string Find
		{
			get { return find; }
			set { find = value; }
		}

		[Description("Text put in place of every occurrence found. Leave empty to remove it.")]
		public string ReplaceWith
		{
			get { return replaceWith; }
			set { replaceWith = value; }
		}

		public ProcessorReplace() : base(200, 45)
		{
			type = "Replace";
			Find = "";
			ReplaceWith = "";
		}

		public ProcessorReplace(XmlNode processor) : base(200, 45, processor)
		{
			type = "Replace";
			// Only find and replaceWith are read; a missing element leaves that setting at "".
			foreach(XmlNode node in processor.ChildNodes)
			{
				switch(node.Name)
				{
					case "find":
						Find = node.InnerText;
						break;
					case "replaceWith":
						ReplaceWith = node.InnerText;
						break;
				}
			}
		}

		public override void ToXML(ref XmlDocument xd, ref XmlNode _xn)
		{
			XmlNode processorNode = xd.CreateNode(XmlNodeType.Element, "processor", "");
			_xn.AppendChild(processorNode);

			XmlNode node = xd.CreateNode(XmlNodeType.Element, "find", "");
			node.InnerText = Find;
			processorNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "replaceWith", "");
			node.InnerText = ReplaceWith;
			processorNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "type", "");
			node.InnerText = type;
			processorNode.AppendChild(node);

			base.ToXML(ref xd, ref processorNode);
		}

		/// <summary>
		/// With an empty Find the text passes through unchanged. Never fails.
		/// </summary>
		public override bool Process(ref string s)
		{
			// String.Replace throws ArgumentException for an empty search text, so an empty Find
			// leaves the value unchanged. It matches left to right without overlap: "aaa" with
			// Find "aa" and ReplaceWith "b" gives "ba", and "A-B-C" with "-" and "" gives "ABC".
			if(find != "")
				s = s.Replace(find, replaceWith);
			if(created)
			{
				txtValue.Text = s;
				txtValue.BackColor = System.Drawing.Color.DarkGray;
			}
			return true;
		}
	}
}
