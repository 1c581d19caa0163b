/*
 * Holds one report definition: filters, fields, header, footer, logo, type and a bag of other
 * named items. AddAllItems loads it from an id, a name and a ~-separated list of key=value
 * entries, routing each key to the filters, the fields or the bag. GetSQL turns the active filters
 * into one AND-joined condition. ParseSystemItems fills date, time and user placeholders in text.
 * A static ReportCollection is shared across all reports.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Common;

namespace ObjectCollections
{
    public class Report : myObjectBase
    {
		public const string TABLE_REPORTS = "reports";
		
        /// <summary>
        /// Placeholder names, written in text as {sysDate}, {sysTime} and {sysUser} for
        /// ParseSystemItems.
        /// </summary>
        public const string SYS_DATE = "sysDate";
        public const string SYS_TIME = "sysTime";
        public const string SYS_USER = "sysUser";


        // general items
        public const string ITEM_REPORT_ID = "reportid";
        public const string ITEM_REPORT_NAME = "reportname";
        public const string ITEM_HEADER = "header";    // header to use when printing
        public const string ITEM_FOOTER = "footer";    // footer to use when printing
        public const string ITEM_TYPE = "type";

        public const string ITEM_FIELDS = "fields";
        public const string ITEM_FILTERS = "filters";
		public const string ITEM_LOGO = "logo";

		public const string ITEM_FUNCTION = "function";


        [TypeConverter(typeof(ExpandableObjectConverter))]
        public virtual FilterCollection Filters
        {
 	        get { return filters; }
        }
        public virtual ReportFieldCollection Fields
        {
 	        get { return fields; }
        }

		public string Header
		{
			get{ return header; }
			set{ header = value; }
		}
		public string Logo
		{
			get{ return logo; }
			set{ logo = value; }
		}
		public string Footer
		{
			get{ return footer; }
			set{ footer = value; }
		}




		public const string REPORT_TYPE_SIMPLE = "Simple";
		public const string REPORT_TYPE_VERIFY = "Verify";
		public const string REPORT_TYPE_USER_SCANS = "UserScans";
		/// <summary>
		/// Unlike Contact's converter, these values are exclusive, so a grid offers only Simple,
		/// Verify and UserScans to choose from.
		/// </summary>
		internal class ReportTypeConverter : System.ComponentModel.StringConverter 
		{
			private static TypeConverter.StandardValuesCollection defaultVal = 
				new TypeConverter.StandardValuesCollection(
						new string[] { REPORT_TYPE_SIMPLE, REPORT_TYPE_VERIFY, REPORT_TYPE_USER_SCANS});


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
		[TypeConverter(typeof(ReportTypeConverter))]
		public string Type
		{
			get{ return type; }
			set{ type = value; }
		}



		/// <summary>
		/// Bag for reportid, reportname and every loaded key other than fields and filters; GetItem
		/// reads it back.
		/// </summary>
		private itemVal properties = new itemVal();

		/// <summary>
		/// Public fields that the Filters and Fields properties also return, so both routes reach
		/// the same collections.
		/// </summary>
		public FilterCollection filters = new FilterCollection();
		public ReportFieldCollection fields = new ReportFieldCollection();

		private string header = "";
		private string logo = "";
		private string footer = "";
		private string type = REPORT_TYPE_SIMPLE;

		/// <summary>
		/// Reads DateTime.Now once, so the date and time come from the same instant; both use the
		/// current culture's short formats.
		/// </summary>
		public Common.itemVal GetAllSystemItems(string user)
		{
			itemVal iv = new itemVal();
			DateTime now = DateTime.Now;
			iv.Add(SYS_DATE, now.ToShortDateString());
			iv.Add(SYS_TIME, now.ToShortTimeString());
			iv.Add(SYS_USER, user);

			return iv;
		}
		/// <summary>
		/// Replaces each {key} in s with its value, e.g. "Printed by {sysUser}" with user "admin"
		/// becomes "Printed by admin". Braces holding other names are left as they are.
		/// </summary>
		public string ParseSystemItems(string s, string user)
		{
			itemVal iv = GetAllSystemItems(user);
			for(int t=0; t<iv.list.Count; t++)
			{
				string fld = "{" + iv.GetItem(t) + "}";
				string val = iv.GetVal(t);
				s = s.Replace(fld, val);
			}
			return s;
		}
		/// <summary>
		/// Joins, with AND and in collection order, the non-empty SQL of every filter whose On is
		/// true. Filters yielding "a=1", "" and "b=2" give "a=1 AND b=2", and no active filters
		/// give an empty string.
		/// </summary>
		public string GetSQL()
		{
			string sql = "";
			string rc;
			foreach(Filter rf in filters)
			{
				if(rf.On)
				{
					rc = rf.getSQL();
					if(rc != "")
					{
						if(sql != "")
							sql += " AND ";
						sql += rc;
					}
				}
			}
			return sql;
		}
		/// <summary>
		/// Adds one new default ReportField to fields for each entry in the list textParser.ToArray
		/// produces from info.
		/// </summary>
		public void AddFields(string info)
		{
			// i.e. 'itemcode|itemtype'
			ArrayList list = textParser.ToArray(info, "|");
			ReportField rf;
			foreach(string s in list)
			{ 
				rf = new ReportField();
				fields.Add(rf);
			}
		}
		public void AddFilters(string info)
		{
		}
		/// <summary>
		/// Expects vals to hold at least three entries: the id, the name and the ~-separated item
		/// string. Fewer entries raise ArgumentOutOfRangeException from the ArrayList.
		/// </summary>
		public void AddAllItems(ArrayList vals)
		{
			properties.Add(ITEM_REPORT_ID, vals[0].ToString());
			properties.Add(ITEM_REPORT_NAME, vals[1].ToString());
			
			// Split the item up.
			// i.e. from 'items=fields=...~filters=...~'
			ArrayList itemsArray = textParser.ToArray(vals[2].ToString(), "~");
			ArrayList keyvalArray;
			string key, val;
			foreach(string s in itemsArray)
			{
				// split key=val
				keyvalArray = textParser.ToArray(s, "=");
				// Entries that do not split into exactly two parts are skipped without notice.
				if(keyvalArray.Count == 2)
				{
					key = (string)keyvalArray[0];
					val = (string)keyvalArray[1];
					switch(key)
					{
                        case ITEM_FILTERS:
                            AddFilters(val);
                            break;
                        case ITEM_FIELDS:
                            AddFields(val);
                            break;
						default:
							AddItem(key, val);
							break;
					}
				}
			}

		}
        public void AddItem(string item, string val)
        {
            properties.Add(item,val);
        }

        public string GetItem(string item)
        {
            return properties.GetVal(item);
        }
		public static void LoadAll(string currentDir)
		{
		}
		/// <summary>
		/// Static, so one ReportCollection is shared by all Report instances and exists before any
		/// is created.
		/// </summary>
		public static ReportCollection reports = new ReportCollection();
    }
}
