/*
 * Two Processor subclasses that each set a fixed type name, expose one string setting to a
 * property grid and store it in XML. ProcessorTestResult records the incoming string and shows it
 * with its result type, while ProcessorSelectObject replaces the string with the chosen object
 * type name. Each has a default constructor and one that reads its setting from a processor
 * element after the base constructor has run. Each ToXML writes a processor element holding its
 * setting and type, then lets the base class add its own children there. Their nested converters
 * turn the setting into a fixed drop-down list.
 */
using System;
using System.Windows.Forms;
using ObjectCollections;
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel;
using Common;

namespace ObjectCollections
{
    public class ProcessorTestResult : Processor
#region TestResult objects and converter
	{
        public const string RESULT_TYPE_USE_PARSER = "UseParser";
        public const string RESULT_TYPE_PARSER_INVALID = "ParserInvalid";

        #region -- internal class ResultConverter: for ResultType 
        /// <summary>
        /// Returning true for both supported and exclusive makes the grid show a drop-down that
        /// accepts only the two listed values.
        /// </summary>
        internal class ResultConverter : StringConverter
        {
            private static TypeConverter.StandardValuesCollection defaultVal = new TypeConverter.StandardValuesCollection(new string[] { RESULT_TYPE_USE_PARSER, RESULT_TYPE_PARSER_INVALID });
            public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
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

        [Description("Result type"),
         TypeConverter(typeof(ResultConverter))]
  		public string ResultType
		{
			get { return resultType; }
			set { resultType = value; }
		}
		private string resultType = "";

        #endregion

		public ProcessorTestResult() : base(200, 45)
		{
            type = "TestResult";
            // The default constructor starts with UseParser, while the XML constructor leaves
            // resultType empty when no resultType child is present.
            ResultType = RESULT_TYPE_USE_PARSER;
		}

		public ProcessorTestResult(XmlNode processor) : base(200, 45, processor)
		{
            type = "TestResult";
			// Unknown child elements are ignored; if resultType appears more than once, the last
			// one wins.
			foreach (XmlNode node in processor.ChildNodes)
			{
				switch (node.Name)
				{
					case "resultType":
						ResultType = node.InnerText;
						break;
				}
			}
		}

		public override void ToXML (ref XmlDocument xd, ref XmlNode _xn)
		{
			XmlNode processorNode = xd.CreateNode(XmlNodeType.Element, "processor", "");
			_xn.AppendChild(processorNode);

			XmlNode node = xd.CreateNode(XmlNodeType.Element, "resultType", "");
			node.InnerText = ResultType;
			processorNode.AppendChild(node);
			node = xd.CreateNode(XmlNodeType.Element, "type", "");
			node.InnerText = type;
			processorNode.AppendChild(node);
            // Base content goes inside the new processor element, after resultType and type.
            base.ToXML(ref xd, ref processorNode);
		}

        public override Boolean Process(ref String s )
        {
            // The string passed in is left unchanged; it is only stored and, when created is set,
            // shown as for example "UseParser=42" for input "42".
            value = s;
            if (created)
                txtValue.Text = resultType + "=" + value;
            return (true);
        }

	}

    public class ProcessorSelectObject : Processor
    {
        [Description("The object type name."),
        TypeConverter(typeof(ObjectTypeConverter))]
        public string ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }
        private string objectType = "";

        public ProcessorSelectObject()
            : base(200, 45)
        {
            type = "SelectObjectType";
            ObjectType = "";
        }

        public ProcessorSelectObject(XmlNode processor)
            : base(200, 45, processor)
        {
            type = "SelectObjectType";
            foreach (XmlNode node in processor.ChildNodes)
            {
                switch (node.Name)
                {
                    case "objectType":
                        ObjectType = node.InnerText;
                        break;
                }
            }
        }

        public override void ToXML(ref XmlDocument xd, ref XmlNode _xn)
        {
            XmlNode processorNode = xd.CreateNode(XmlNodeType.Element, "processor", "");
            _xn.AppendChild(processorNode);

            XmlNode node = xd.CreateNode(XmlNodeType.Element, "objectType", "");
            node.InnerText = ObjectType;
            processorNode.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, "type", "");
            node.InnerText = type;
            processorNode.AppendChild(node);
            base.ToXML(ref xd, ref processorNode);
        }

        public override Boolean Process(ref String s)
        {
            // The incoming string is discarded and replaced with the selected type name, so the
            // next step always receives that name.
            s = objectType;
            if (created)
                txtValue.Text = s;
            return (true);
        }

        #region Help request handler

        private void HelpRequested(object sender, HelpEventArgs hlpevent)
        {
        }
        #endregion

        #region -- internal class ObjectTypeConverter: for ObjectType
        internal class ObjectTypeConverter : StringConverter
        {
            public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
            {
                return true;
            }
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // The list is built on every call from Object.list.GetAllNames(), so it reflects
                // the names present when the drop-down opens.
                return new TypeConverter.StandardValuesCollection(Object.list.GetAllNames());
            }
        }
        #endregion

    }
}
