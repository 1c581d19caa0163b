/*
 * A filter that turns a chosen item name and a comparison value into a SQL greater-than condition
 * and stores both as XML elements. Two property-grid converters supply the choices for each field.
 */
using System;
using System.Xml;
using Common;

namespace ObjectCollections
{
    public class FilterGreaterThan : Filter
    {
        public FilterGreaterThan()
        {
        }

        private string item = "";
        [
            System.ComponentModel.TypeConverter(typeof(TemplateItemsConverter))
        ]
        public string Item
        {
            get { return this.item; }
            set { this.item = value; }
        }
        private string compareVal = "";
        [
            System.ComponentModel.TypeConverter(typeof(QueueValuesConverter))
        ]
        public string CompareVal
        {
            get { return this.compareVal; }
            set { this.compareVal = value; }
        }
        /// <summary>
        /// Returns an empty string when either field is empty. The value is quoted as a string
        /// literal with single quotes doubled, while the item is inserted unquoted: item qty with
        /// value it's gives qty &gt; 'it''s'.
        /// </summary>
        public override string getSQL()
        {
            if (this.item == "" || this.compareVal == "") return "";
            string s = this.item + " > '" + this.compareVal.Replace("'", "''") + "'";
            return s;
        }
        public override void toXML(ref XmlDocument xd, ref XmlNode xe)
        {
            XmlNode node = xd.CreateNode(XmlNodeType.Element, "item", "");
            node.InnerText = this.item;
            xe.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, "compareVal", "");
            node.InnerText = this.compareVal;
            xe.AppendChild(node);
        }
        /// <summary>
        /// Reads only the item and compareVal children; a missing one leaves the current value.
        /// </summary>
        public override void fromXML(XmlNode deviceNode)
        {
            foreach (XmlNode node in deviceNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "item": this.item = node.InnerText;
                        break;
                    case "compareVal": this.compareVal = node.InnerText;
                        break;
                }
            }
        }
    }

}
