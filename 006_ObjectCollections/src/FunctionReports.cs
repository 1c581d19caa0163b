/*
 * Holds the settings of a report function: header, logo and footer text, a report type that
 * defaults to the Simple constant, and a collection of report fields. The properties only store
 * values and check nothing.
 */
using System.Windows;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace ObjectCollections
{
	public class FunctionReports : FunctionBase
	{
	
		public string Header
		{
			get{return header;}set{header = value;}
		}
		
		public string Logo
		{
			get{return logo;}set{logo = value;}
		}
		
		public string Footer
		{
			get{return footer;}set{footer = value;}
		}

		public string ReportType
		{
			get{return reportType;}set{reportType = value;}
		}

		public const string REPORT_TYPE_SIMPLE = "Simple";
		public const string REPORT_TYPE_VERIFY = "Verfiy";
		public const string REPORT_TYPE_USERSCANS = "UserScans";
		
		public ReportFieldCollection fields = new ReportFieldCollection();

		private string header = "";
		private string logo = "";
		private string footer = "";
		private string reportType = REPORT_TYPE_SIMPLE;
	}
}
