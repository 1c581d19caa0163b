/*
 * A less-than filter on one item, which builds an SQL condition from its two settings and stores
 * them as XML child elements.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace ObjectCollections
{
    public class FilterLessThan : Filter
    {
        [TypeConverterAttribute(typeof(TemplateItemsConverter))]
        public string Item
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }
        string item = "";

        [TypeConverterAttribute(typeof(QueueValuesConverter))]
        public string CompareVal
        {
            get
            {
                return compareVal;
            }
            set
            {
                compareVal = value;
            }
        }
        string compareVal = "";

        /// <summary>
        /// Returns an empty string when either setting is empty. Otherwise the value is wrapped in
        /// single quotes with inner quotes doubled, so item Weight and value it's give: Weight &lt;
        /// 'it''s'.
        /// </summary>
        public override string getSQL()
        {
            if (item == "" || compareVal == "")
                return "";
            else
            {
                string temp = item + " < '" + compareVal.Replace("'", "''") + "'";
                return temp;
            }
        }
        public override void toXML(ref System.Xml.XmlDocument xd, ref System.Xml.XmlNode xe)
        {
            System.Xml.XmlNode xn = xd.CreateNode(XmlNodeType.Element, "item", "");
            xn.InnerText = item;
            xe.AppendChild(xn);

            xn = xd.CreateNode(XmlNodeType.Element, "compareVal", "");
            xn.InnerText = compareVal;
            xe.AppendChild(xn);
        }
        /// <summary>
        /// Unknown child elements are ignored, and a missing element keeps the current value.
        /// </summary>
        public override void fromXML(System.Xml.XmlNode deviceNode)
        {
            foreach (System.Xml.XmlNode xr in deviceNode.ChildNodes)
            {
                switch (xr.Name)
                {
                    case "item":
                        this.item = xr.InnerText;
                        break;
                    case "compareVal":
                        compareVal = xr.InnerText;
                        break;
                }
            }

        }
        public FilterLessThan() { }
    }
}
