/*
 * Stores one grid column's display position and width. It writes them as index and width children
 * of a GridViewColumn element after the base fields, and reads them back from children of the same
 * names.
 */
using System;
using System.Xml;

namespace ObjectCollections
{
    public class GridViewColumn : myObjectBase
    {
        /// <summary>
        /// These defaults hold until XML or GridView.Update supplies values.
        /// </summary>
        public int index = -1;

        public int width = 50;

        public override void ToXML(ref XmlDocument xd, ref XmlNode parentNode)
        {
            XmlNode gridColumn = xd.CreateNode(XmlNodeType.Element, "GridViewColumn", "");
            parentNode.AppendChild(gridColumn);
            base.ToXML(ref xd, ref gridColumn);
            XmlNode node = xd.CreateNode(XmlNodeType.Element, "index", "");
            node.InnerText = index.ToString();
            gridColumn.AppendChild(node);
            node = xd.CreateNode(XmlNodeType.Element, "width", "");
            node.InnerText = width.ToString();
            gridColumn.AppendChild(node);
        }

        public override void FromXML(XmlNode parentNode)
        {
            base.FromXML(parentNode);

            foreach (XmlNode node in parentNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "index":
                        // A value that fails to parse is ignored and the current value stays, so a
                        // width of "abc" leaves 50.
                        try { index = Int32.Parse(node.InnerText); }
                        catch { }
                        break;
                    case "width":
                        try { width = Int32.Parse(node.InnerText); }
                        catch { }
                        break;
                }
            }
        }
    }
}
