/*
 * A pipeline step that joins a fixed text to the value passing through, at its start or end. Its
 * two settings are saved as child elements of a new "processor" node and read back from one.
 * Process changes the string by reference and returns true. Once the step's display exists
 * (created), Process also shows the result in txtValue on a dark grey background.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Adds a fixed text before or after the text that reaches it.
	/// </summary>
	public class ProcessorAddText : Processor
	{
		public const string ADD_AT_START = "Start";
		public const string ADD_AT_END = "End";

		#region -- internal class AddAtConverter: for AddAt
		/// <summary>
		/// Limits the property grid to Start and End. Text loaded from XML is not checked against
		/// this list, and Process treats any value other than Start as End.
		/// </summary>
		internal class AddAtConverter : StringConverter
		{
			private static TypeConverter.StandardValuesCollection defaultVal = new TypeConverter.StandardValuesCollection(new string[] { ADD_AT_START, ADD_AT_END });
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				return defaultVal;
			}
		}
		#endregion

		private string text = "";
		private string addAt = ADD_AT_END;

		[Description("Text to add.")]
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		[Description("Where the text is added: at the Start or the End of the value."),
		 TypeConverter(typeof(AddAtConverter))]
		public string AddAt
		{
			get { return addAt; }
			set { addAt = value; }
		}

		public ProcessorAddText() : base(200, 45)
		{
			type = "AddText";
			Text = "";
			AddAt = ADD_AT_END;
		}

		public ProcessorAddText(XmlNode processor) : base(200, 45, processor)
		{
			type = "AddText";
			// Children are matched by element name, and any other element is skipped. A missing
			// text or addAt element keeps the field defaults of "" and End.
			foreach(XmlNode node in processor.ChildNodes)
			{
				switch(node.Name)
				{
					case "text":
						Text = node.InnerText;
						break;
					case "addAt":
						AddAt = node.InnerText;
						break;
				}
			}
		}

		public override void ToXML(ref XmlDocument xd, ref XmlNode _xn)
		{
			// The new processor element is attached to _xn first and then passed on to base.ToXML,
			// so the base class works on the same node.
			XmlNode processorNode = xd.CreateNode(XmlNodeType.Element, "processor", "");
			_xn.AppendChild(processorNode);

			XmlNode node = xd.CreateNode(XmlNodeType.Element, "text", "");
			node.InnerText = Text;
			processorNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "addAt", "");
			node.InnerText = AddAt;
			processorNode.AppendChild(node);

			node = xd.CreateNode(XmlNodeType.Element, "type", "");
			node.InnerText = type;
			processorNode.AppendChild(node);

			base.ToXML(ref xd, ref processorNode);
		}

		/// <summary>
		/// "Start" puts the text in front; any other AddAt value appends it. Never fails.
		/// </summary>
		public override bool Process(ref string s)
		{
			// Ordinal, case-sensitive test: "start" appends. For example, with text "X" and s
			// "12", Start gives "X12" and End gives "12X".
			if(addAt == ADD_AT_START)
				s = text + s;
			else
				s = s + text;
			if(created)
			{
				txtValue.Text = s;
				txtValue.BackColor = System.Drawing.Color.DarkGray;
			}
			return true;
		}
	}
}
