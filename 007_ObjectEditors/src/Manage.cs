/*
 * Maps each screen-name constant to a newly built configuration control. Callers pass one of the
 * constants below and get a BaseFunctionScreen, or null for any other string. The class holds no
 * state, so the constructor does nothing and every member is static.
 */
using System.Windows.Forms;

namespace ObjectEditors
{
	/// <summary>
	/// Builds the configuration screens by name, the twin of melroTia.Manage for the admin tabs and
	/// the PrintMate service screens.
	/// </summary>
	public class Manage
	{
		public Manage()
		{
		}
		/// <summary>
		/// These strings are both the case labels of GetFunctionScreen and the names callers pass.
		/// Changing a value changes the name every caller must use. Two constants with the same
		/// value would not compile as separate case labels.
		/// </summary>
		public const string CONTROL_CONFIGURE_GENERAL = "controlConfigureGeneral";
		public const string CONTROL_CONFIGURE_DEVICES = "controlConfigureDevices";
		public const string CONTROL_CONFIGURE_TEMPLATES = "controlConfigureTemplates";
		public const string CONTROL_CONFIGURE_ITEMS = "controlConfigureItems";
		public const string CONTROL_CONFIGURE_PARSERS = "controlConfigureParsers";
		public const string CONTROL_CONFIGURE_FUNCTIONS = "controlConfigureFunctions";
		public const string CONTROL_CONFIGURE_ACCOUNTS = "controlConfigureAccounts";
		public const string CONTROL_CONFIGURE_REPORTS = "controlConfigureReports";
		public const string CONTROL_CONFIGURE_OBJECTS = "controlConfigureObjects";
		public const string CONTROL_CONFIGURE_ARCHIVE_OBJECTS = "controlConfigureArchiveObjects";
		public const string CONTROL_CONFIGURE_PRINTMATE = "controlConfigurePrintmate";
		public const string CONTROL_CONFIGURE_PRINTMATE_ENGINEER = "controlConfigurePrintmateEngineer";
		public const string CONTROL_CONFIGURE_PRINTMATE_PRODUCTION = "controlConfigurePrintmateProduction";

		/// <summary>
		/// Every call builds a new screen; an unknown name returns null.
		/// </summary>
		public static BaseFunctionScreen GetFunctionScreen(string screenName)
		{
			// Matching is exact and case-sensitive. "ControlConfigureGeneral" matches no case, and
			// a null screenName also reaches the final return.
			switch (screenName)
			{
				case CONTROL_CONFIGURE_GENERAL:
					return new ConfigureGeneralControl();
				case CONTROL_CONFIGURE_DEVICES:
					return new ConfigureDevicesControl();
				case CONTROL_CONFIGURE_TEMPLATES:
					return new ConfigureTemplateControl();
				case CONTROL_CONFIGURE_ITEMS:
					return new ConfigureItemsControl();
				case CONTROL_CONFIGURE_PARSERS:
					return new ConfigureParsersControl();
				case CONTROL_CONFIGURE_FUNCTIONS:
					return new ConfigureFunctionsControl();
				case CONTROL_CONFIGURE_ACCOUNTS:
					return new ConfigureAccountsControl();
				case CONTROL_CONFIGURE_REPORTS:
					return new ConfigureReportsControl();
				case CONTROL_CONFIGURE_OBJECTS:
					return new ConfigureObjectsControl();
				case CONTROL_CONFIGURE_ARCHIVE_OBJECTS:
					return new ConfigureArchiveObjectsControl();
				case CONTROL_CONFIGURE_PRINTMATE:
					return new ConfigurePrintMateUserControl();
				case CONTROL_CONFIGURE_PRINTMATE_ENGINEER:
					return new ConfigurePrintMateEngineerControl();
				case CONTROL_CONFIGURE_PRINTMATE_PRODUCTION:
					return new ConfigurePrintMateProductionControl();
			}
			// Callers must test for null before adding the screen anywhere.
			return null;
		}
	}
}
