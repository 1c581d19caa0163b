/*
 * Filter whose SQL is a single order string, edited through UIEditFilterOrder and stored as one
 * orderItems XML element.
 */
using System.Net.Sockets;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Common;


namespace ObjectCollections
{
	public class FilterOrderBy : Filter
	{
		public FilterOrderBy(){}
		private string orderItems;

		[Editor(typeof(UIEditFilterOrder), typeof(UITypeEditor))]
		public string OrderItems
		{
			set{ orderItems = value; }
			get{ return orderItems; }
		}


		/// <summary>
		/// Returns OrderItems verbatim, with no ORDER BY added and no checks; it is null until set.
		/// </summary>
		public override string getSQL ()
		{
			string sql = orderItems;
			return sql;
		}
		public override void toXML(ref System.Xml.XmlDocument xd, ref System.Xml.XmlNode xe)
		{
			XmlNode xn = xd.CreateNode(XmlNodeType.Element, "orderItems", "");
			xn.InnerText = this.orderItems;
			xe.AppendChild(xn);
		}
		/// <summary>
		/// Only an orderItems child is read. Other elements are ignored, a missing one keeps the
		/// current value, and a repeated one leaves the last.
		/// </summary>
		public override void fromXML(System.Xml.XmlNode deviceNode)
		{
			foreach(System.Xml.XmlNode xn in deviceNode.ChildNodes)
			{
				switch (xn.Name)
				{
					case "orderItems":
						this.orderItems = xn.InnerText;
						break;
				}
			}
		}
	}
}
