/*
 * Holds application-wide settings in static fields and exposes them through instance properties
 * that a PropertyGrid can edit. The settings are saved as a flat "general" XML element: SaveAll
 * builds that element with ToXML and writes it to XMLFile, and LoadAll reads the file back through
 * FromXML. Every property wraps a static field, so any instance edits the one shared set of
 * values. When Version.Vers matches the version constant tested here, SaveAll also stores the XML
 * in newDB.tableConfig. In that case Sync copies the stored data into XMLSyncFile, either on
 * request or when tableConfig reports a change.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Common;
using newDB;

namespace ObjectCollections
{
	public class GeneralProperties
	{
		/// <summary>
		/// Inclusive bounds that the MaxPrintedQueueSize and MaxDeletedQueueSize setters clamp to.
		/// </summary>
		public const int MAX_QUEUE_SIZE = 1000;
		public const int MIN_QUEUE_SIZE = 100;

		public static bool allowTemplateSelection = true;
		public static bool lockAutoPrintOn = false;
		public static bool printToScreen = true;
		public static bool resetAutosAfterUserItemChange = true;
		public static bool allowFilter = true;
		public static bool showLabel = true;
		/// <summary>
		/// The default of 100 equals MIN_QUEUE_SIZE, so an unloaded setting already sits at the
		/// lower bound.
		/// </summary>
		private static int maxPrintedQueueSize = 100;
		private static int maxDeletedQueueSize = 100;
		public static string prefixSetItem = "";
		public static string prefixClickButton = "";

		/// <summary>
		/// Built by plain concatenation, so myConstants.folderConfig has to end with a path
		/// separator for the file to land inside that folder.
		/// </summary>
		public static string XMLFile
		{
			get
			{
				return myConstants.folderConfig + "general.xml";
			}
		}


		/// <summary>
		/// DisplayName, Category and Description only shape how a PropertyGrid labels, groups and
		/// explains the property; they do not change its behaviour.
		/// </summary>
		[DisplayName("Allow template selection")]
		[Category("Operation")]
		[Description("Enables/Disables the selection of templates in the user screen.")]
		public bool AllowTemplateSelection
		{
			get
			{
				return allowTemplateSelection;
			}
			// The warning dialog appears on every assignment, even when the value is unchanged.
			// FromXML writes the static field directly, so loading settings never shows it.
			set
			{
				allowTemplateSelection = value;
				string msg = "";
				if(allowTemplateSelection) msg = "You have allowed the user to change Templates.\n\nPlease note that the user must ensure that the correct Template is selected.";
				else msg = "You are NOT allowing the user to change templates.\n\nPlease ensure the correct template is selected.";
				MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		[Description("When enabled locks AutoPrint on. When disabled allows AutoPrint to be turned on and off by the user.")]
		[Category("Operation")]
		[DisplayName("Lock AutoPrint On")]
		public bool LockAutoPrintOn
		{
			get
			{
				return lockAutoPrintOn;
			}
			set
			{
				lockAutoPrintOn = value;
			}
		}

		
		[DisplayName("Print to Screen")]
		[Description("Show each label in a pop-up window instead of sending to the printer.")]
		[Category("Printer")]
		public bool PrintToScreen
		{
			get
			{
				return printToScreen;
			}
			set
			{
				printToScreen = value;
			}
		}

		[Description("If enabled, resets all autos 'To' values to their 'From' values when a user item is edited.")]
		[DisplayName("Reset Autos after user item change.")]
		[Category("Operation")]
		public bool ResetAutosAfterUserItemChange
		{
			get
			{
				return resetAutosAfterUserItemChange;
			}
			set
			{
				resetAutosAfterUserItemChange = value;
			}
		}

		
		[Category("Printer")]
		[DisplayName("Allow filter button")]
		[Description("Show/Hide a Filter button in the label queues. This enables you to edit a queue filter.")]
		public bool AllowFilter
		{
			get
			{
				return allowFilter;
			}
			set
			{
				allowFilter = value;
			}
		}

		[Description("Show/Hide a WYSIWYG image of each label directly in the queue.\n\nNote: On some systems switching this option off will lead to a performance increase.")]
		[DisplayName("Show true image of label in queue grids")]
		[Category("Printer")]
		public bool ShowLabel
		{
			get
			{
				return showLabel;
			}
			set
			{
				showLabel = value;
			}
		}

		[Category("Printer")]
		[Description("This is the maximum number of labels the Printed queue can contain. Adding labels when the queue is at maximum will cause the oldest labels to be permanently removed.\n\nNote: On some systems reducing this amount will lead to a performance increase.")]
		[DisplayName("Maximum Printed queue labels (max 1000)")]
		public int MaxPrintedQueueSize
		{
			get
			{
				return maxPrintedQueueSize;
			}
			// Out-of-range values are clamped rather than rejected: 50 becomes 100, 5000 becomes
			// 1000, and 500 is kept as is.
			set
			{
				maxPrintedQueueSize = value;
				if(maxPrintedQueueSize < MIN_QUEUE_SIZE) maxPrintedQueueSize = MIN_QUEUE_SIZE;
				else if(maxPrintedQueueSize > MAX_QUEUE_SIZE) maxPrintedQueueSize = MAX_QUEUE_SIZE;
			}
		}

		[DisplayName("Maximum Deleted queue labels (max 1000)")]
		[Description("This is the maximum number of labels the Deleted queue can contain. Adding labels when the queue is at maximum will cause the oldest labels to be permanently removed.\n\nNote: On some systems reducing this amount will lead to a performance increase.")]
		[Category("Printer")]
		public int MaxDeletedQueueSize
		{
			get
			{
				return maxDeletedQueueSize;
			}
			// Same clamping as MaxPrintedQueueSize, against the same shared MIN_QUEUE_SIZE and
			// MAX_QUEUE_SIZE.
			set
			{
				maxDeletedQueueSize = value;
				if(maxDeletedQueueSize < MIN_QUEUE_SIZE) maxDeletedQueueSize = MIN_QUEUE_SIZE;
				else if(maxDeletedQueueSize > MAX_QUEUE_SIZE) maxDeletedQueueSize = MAX_QUEUE_SIZE;
			}
		}

		[DisplayName("Prefix for a scanner SetItem command")]
		[Category("Barcode scanner control")]
		[Description("Enter a string that will precede a SetItem command in the form <prefix><item>=<value> in a barcode.\nFor example, if you set a prefix of '#SI' and you would like to set Hopper to 'H1' then enter the following into a barcode: '#SIHopper=H1'")]
		public string PrefixSetItem
		{
			get
			{
				return prefixSetItem;
			}
			set
			{
				prefixSetItem = value;
			}
		}

		[DisplayName("Prefix for a scanner ClickButton command")]
		[Category("Barcode scanner control")]
		[Description("Enter a string that will precede a ClickButton command in the form <prefix><buttonText> in a barcode.\nFor example, if you set a prefix of '#CB' and you would like to click the 'Add' button then enter the following into a barcode: '#CBAdd'")]
		public string PrefixClickButton
		{
			get
			{
				return prefixClickButton;
			}
			set
			{
				prefixClickButton = value;
			}
		}



        /// <summary>
        /// Target of Sync, kept in a "sync" subfolder so that a copy fetched from the database
        /// never overwrites XMLFile itself.
        /// </summary>
        public static string XMLSyncFile
        {
            get
            {
                return myConstants.folderConfig + "sync\\general.xml";
            }
        }


		/// <summary>
		/// Appends one child element per setting under xe. Booleans are written with ToString as
		/// "True" or "False", which Boolean.Parse in FromXML reads back. Element order does not
		/// matter, because FromXML matches elements by name.
		/// </summary>
		public static void ToXML(ref XmlDocument xd, ref XmlNode xe)
		{
			XmlNode xnode;
			
			xnode = xd.CreateNode(XmlNodeType.Element, "maxPrintedQueueSize", "");
			xnode.InnerText = maxPrintedQueueSize.ToString();
			xe.AppendChild(xnode);
			
			xnode = xd.CreateNode(XmlNodeType.Element, "maxDeletedQueueSize", "");
			xnode.InnerText = maxDeletedQueueSize.ToString();
			xe.AppendChild(xnode);
			
			xnode = xd.CreateNode(XmlNodeType.Element, "allowFilter", "");
			xnode.InnerText = allowFilter.ToString();
			xe.AppendChild(xnode);
			
			xnode = xd.CreateNode(XmlNodeType.Element, "showLabel", "");
			xnode.InnerText = showLabel.ToString();
			xe.AppendChild(xnode);
			
			xnode = xd.CreateNode(XmlNodeType.Element, "printToScreen", "");
			xnode.InnerText = printToScreen.ToString();
			xe.AppendChild(xnode);
			
			xnode = xd.CreateNode(XmlNodeType.Element, "allowTemplateSelection", "");
			xnode.InnerText = allowTemplateSelection.ToString();
			xe.AppendChild(xnode);
			
			xnode = xd.CreateNode(XmlNodeType.Element, "prefixSetItem", "");
			xnode.InnerText = prefixSetItem;
			xe.AppendChild(xnode);
			
			xnode = xd.CreateNode(XmlNodeType.Element, "prefixClickButton", "");
			xnode.InnerText = prefixClickButton;
			xe.AppendChild(xnode);
			
			xnode = xd.CreateNode(XmlNodeType.Element, "lockAutoPrintOn", "");
			xnode.InnerText = lockAutoPrintOn.ToString();
			xe.AppendChild(xnode);

			xnode = xd.CreateNode(XmlNodeType.Element, "resetAutosAfterUserItemChange", "");
			xnode.InnerText = resetAutosAfterUserItemChange.ToString();
			xe.AppendChild(xnode);
		}
		
		/// <summary>
		/// Elements with unknown names are ignored, and a setting with no element keeps its current
		/// value. A value that fails to parse is swallowed and leaves the previous value in place.
		/// </summary>
		public static void FromXML(XmlNode deviceNode)
		{
			foreach(XmlNode xn in deviceNode.ChildNodes)
			{
				switch(xn.Name)
				{
					case "resetAutosAfterUserItemChange":
						try {resetAutosAfterUserItemChange = Boolean.Parse(xn.InnerText);}
						catch{}
						break;
					case "lockAutoPrintOn":
						try {lockAutoPrintOn = Boolean.Parse(xn.InnerText);}
						catch{}
						break;

					case "allowTemplateSelection":
						try {allowTemplateSelection = Boolean.Parse(xn.InnerText);}
						catch{}
						break;
					case "printToScreen":
						try {printToScreen = Boolean.Parse(xn.InnerText);}
						catch{}
						break;

					// The parsed number is stored directly, bypassing the property setter, so the
					// MIN_QUEUE_SIZE to MAX_QUEUE_SIZE clamp is not applied to values loaded from
					// the file.
					case "maxPrintedQueueSize":
						try {maxPrintedQueueSize = int.Parse(xn.InnerText);}
						catch{}
						break;
					case "maxDeletedQueueSize":
						try {maxDeletedQueueSize = int.Parse(xn.InnerText);}
						catch{}
						break;

					case "allowFilter":
						try {allowFilter = Boolean.Parse(xn.InnerText);}
						catch{}
						break;
					case "showLabel":
						try {showLabel = Boolean.Parse(xn.InnerText);}
						catch{}
						break;
					case "prefixSetItem":
						prefixSetItem = xn.InnerText;
						break;
					case "prefixClickButton":
						prefixClickButton = xn.InnerText;
						break;
				}

			}
		}


        
        /// <summary>
        /// With force set, the change check is skipped and the stored data is fetched at once.
        /// Otherwise tableConfig.HasChanged is asked first. Returns true only when data was fetched
        /// and written to XMLSyncFile.
        /// </summary>
        public static bool Sync(bool force)
        {
            bool bHasChanged = force;
            if(!bHasChanged)
            {
                // Both results count: a false return ends Sync with false, and only when the ref
                // flag also comes back true is the data fetched. The creation time of XMLFile is
                // passed as ticks for comparison.
                bool hasChanged = newDB.tableConfig.HasChanged(newDB.tableConfig.DATA_TYPE_GENERAL, File.GetCreationTime(XMLFile).Ticks, ref bHasChanged);
                if(!hasChanged) return false;
            }

            if(bHasChanged)
            {
                string strData = "";
                if (newDB.tableConfig.GetData(newDB.tableConfig.DATA_TYPE_GENERAL, ref strData))
                {
                    UTF8Encoding asen = new UTF8Encoding();
                    // The fetched string is written as UTF-8 bytes, replacing any previous sync
                    // file.
                    File.WriteAllBytes(XMLSyncFile, asen.GetBytes(strData));
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Builds a fresh document each time, so the saved file holds exactly the current static
		/// values and nothing from a previous file.
		/// </summary>
		public static void SaveAll()
		{
            string strMsg;
            // In this version a save is refused, with a warning, unless tableInfo reports the lock
            // as held by this Moniter; nothing is written in that case.
            if (Version.Vers == Version.VERSION_TALVERIO)
            {
                if (!tableInfo.IsLockedByThisMoniter(Moniter.thisMoniter.id))
                {
                        strMsg = "Invalid Admin session - please log off.";
                        MessageBox.Show(strMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                }
            }
			XmlDocument xd = new XmlDocument();
			xd.PreserveWhitespace = true;
			
			XmlNode root = xd.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?", "");
			xd.AppendChild(root);
			
			XmlNode xe = xd.CreateNode(XmlNodeType.Element, "general", "");
			xd.AppendChild(xe);
			ToXML(ref xd, ref xe);
			xd.Save(XMLFile);
            // The database copy receives the same serialized text that was just saved to XMLFile.
            if (Version.Vers == Version.VERSION_TALVERIO)
                newDB.tableConfig.SetData(tableConfig.DATA_TYPE_GENERAL, xd.OuterXml);
		}
		
		/// <summary>
		/// Without a file the current static values, the field defaults on first run, stay in
		/// effect. Any read or parse exception is swallowed, so a damaged file leaves whatever
		/// values were applied before the failure.
		/// </summary>
		public static void LoadAll()
		{
			if(File.Exists(XMLFile))
			{
				try
				{
					XmlDocument xd = new XmlDocument();
				xd.PreserveWhitespace = true;
					xd.Load(XMLFile);
					XmlNodeList xnl = xd.GetElementsByTagName("general");
					// Only the first "general" element is read; any further ones are ignored.
					if(xnl.Count > 0) FromXML(xnl[0]);
				}
				catch{}
			}
		}
	}
}
