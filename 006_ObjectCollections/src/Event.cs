/*
 * Holds a protocol event's type name and enabled flag for display in a property grid, and writes
 * both to XML after the base object's own elements; the ExpandableObjectConverter lets the grid
 * open an event as a nested set of properties.
 */
using System.Xml;
using System.ComponentModel;
using ObjectCollections;

namespace ObjectCollections
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Event : myObjectBase
    {
        public const string EVENT_PROTOCOL = "Protocol";

        public string EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }
        
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public override string ToString()
        {
            return "Protocol event.";
        }

        public override void ToXML(ref XmlDocument xd, ref XmlNode eventNode)
        {
            base.ToXML(ref xd, ref eventNode);
            XmlNode xn;
            xn = xd.CreateNode(XmlNodeType.Element, "eventType", "");
            xn.InnerText = EventType;
            eventNode.AppendChild(xn);

            xn = xd.CreateNode(XmlNodeType.Element, "enabled", "");
            // bool.ToString writes "True" or "False".
            xn.InnerText = Enabled.ToString();
            eventNode.AppendChild(xn);
        }

        /// <summary>
        /// New events start with type "Protocol" and disabled.
        /// </summary>
        private string eventType = EVENT_PROTOCOL;

        private bool enabled = false;
    }
}
