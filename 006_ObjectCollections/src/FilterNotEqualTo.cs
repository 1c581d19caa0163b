/*
 * Holds a left-hand SQL expression and a comparison value, turns them into a not-equal SQL
 * condition, and writes both to and reads both from child XML elements; the two properties are
 * shown through type converters.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for FilterNotEqualTo.
	/// </summary>
	public class FilterNotEqualTo : Filter
	{
		private string item = "";
		[TypeConverter(typeof(TemplateItemsConverter))]
		public string Item 
		{ 
			set
			{
				this.item = value; 
			}
			get
			{
				return(this.item);
			}
		}

		private string compareVal = "";
		[TypeConverter(typeof(QueueValuesConverter))]
		public string CompareVal 
		{ 
			set
			{
				this.compareVal = value; 
			}
			get
			{
				return(this.compareVal);
			}
		}

		#region SQL

		public override string getSQL()
		{
			// If either field is empty, no condition is produced.
			if(item == "" || compareVal == "") return("");
			// Single quotes in the value are doubled so it stays one SQL literal, e.g. O'Neil
			// gives Name <> 'O''Neil'; item is inserted as written.
			string sqlString = item + " <> '" + compareVal.Replace("'", "''") + "'";
			return(sqlString);
		}

		#endregion

		#region XML

		public override void toXML(ref XmlDocument xd, ref XmlNode xe)
		{

			XmlNode thisNode = xd.CreateNode(XmlNodeType.Element, "item", "");
			thisNode.InnerText = this.item;
			xe.AppendChild(thisNode);

			thisNode = xd.CreateNode(XmlNodeType.Element, "compareVal", "");
			thisNode.InnerText = this.compareVal;
			xe.AppendChild(thisNode);
		}

		public override void fromXML(XmlNode deviceNode)
		{
			// Child elements with other names are ignored, and a missing element leaves its field
			// unchanged.
			foreach(XmlNode n in deviceNode.ChildNodes)
			{
				switch(n.Name)
				{
					case "item":
						this.item = n.InnerText;
						break;
					case "compareVal":
						this.compareVal = n.InnerText;
						break;
				}
			}
		}

		#endregion
	}
}
