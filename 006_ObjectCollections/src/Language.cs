/*
 * Holds the user-interface strings for the current language in a static lookup table, loaded from
 * and saved to an XML file named after Language.language in the language folder. The constants are
 * lookup keys, each starting with a two-character group prefix. Load replaces the table from the
 * file, GetVal reads it with a fallback, and Add and Save change and write it. All of them share
 * the same static state, so language must be set before Load or Save to pick the file.
 */
using System;
using Common;
using System.IO;
using System.Xml;

namespace ObjectCollections
{
    public class Language
    {
        /// <summary>
        /// Part of the file name; XMLFile reads it on every access, so changing it redirects later
        /// Load and Save calls.
        /// </summary>
        public static string language = "";

        //Main screen
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_ADD = "A1Add";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_ADD_TOOLTIP = "A1Add tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_AUTO_ADD = "A1Auto Add";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_AUTO_ADD_TOOLTIP = "A1Auto Add tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_CACHE = "A1Cache";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_CACHE_TOOLTIP = "A1Cache tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_PRINT = "A1Print";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_PRINT_TOOLTIP = "A1Print tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_PRINT_STOP = "A1Stop";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_PRINT_STOP_TOOLTIP = "A1Stop tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_AUTO_PRINT = "A1Auto Print";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_AUTO_PRINT_TOOLTIP = "A1Auto Print tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_SETUP = "A1Setup";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_SETUP_TOOLTIP = "A1Setup tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_CLOSE = "A1Close";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_CLOSE_TOOLTIP = "A1Close tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_SAVE_LOGOFF = "A1Save and Logoff";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_SAVE_LOGOFF_TOOLTIP = "A1Save and Logoff tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_INDEX_1 = "A1Index 1";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_INDEX_1_TOOLTIP = "A1Index 1 tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_INDEX_2 = "A1Index 2";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_INDEX_2_TOOLTIP = "A1Index 2 tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_EJECT_1 = "A1Eject 1";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_EJECT_1_TOOLTIP = "A1Eject 1 tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_EJECT_2 = "A1Eject 2";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_EJECT_2_TOOLTIP = "A1Eject 2 tt";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_SHOW = "A1Show";
        public const string ID_USER_SCREEN_MAIN_TOOLSTRIP_COLLECTION_SHOW_TOOLTIP = "A1Show tt";
        //template editor
        public const string ID_USER_SCREEN_TEMPLATE_TABS_GROUP_INPUTS = "A2Inputs";
        public const string ID_USER_SCREEN_TEMPLATE_TABS_GROUP_CODE = "A2Code";
        public const string ID_USER_SCREEN_TEMPLATE_TABS_GROUP_ITEMS = "A2Items";
        //queue editor
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_SELECT_ALL = "A3Select All";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_SELECT_ALL_TOOLTIP = "A3Select All tt";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_REMOVE = "A3Remove";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_REMOVE_TOOLTIP = "A3Remove tt";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_TOPRINT = "A3ToPrint";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_TOPRINT_TOOLTIP = "A3ToPrint tt";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_TOSESSION = "A3ToSession";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_TOSESSION_TOOLTIP = "A3ToSession tt";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_INDEX_COLLECTION = "A3IndexCollection";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_INDEX_COLLECTION_TOOLTIP = "A3IndexCollection tt";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_EJECT_COLLECTION = "A3EjectCollection";
        public const string ID_USER_SCREEN_QUE_TOOLSTRIP_EJECT_COLLECTION_TOOLTIP = "A3EjectCollection tt";
        public const string ID_USER_SCREEN_QUE_TAB_SESSION = "A4Session";
        public const string ID_USER_SCREEN_QUE_TAB_SESSION_TOOLTIP = "A4Session tt";
        public const string ID_USER_SCREEN_QUE_TAB_PRINT = "A4Print";
        public const string ID_USER_SCREEN_QUE_TAB_PRINT_TOOLTIP = "A4Print tt";
        public const string ID_USER_SCREEN_QUE_TAB_PRINTED = "A4Printed";
        public const string ID_USER_SCREEN_QUE_TAB_PRINTED_TOOLTIP = "A4Printed tt";
        public const string ID_USER_SCREEN_QUE_TAB_DELETED = "A4Deleted";
        public const string ID_USER_SCREEN_QUE_TAB_DELETED_TOOLTIP = "A4Deleted tt";

        
        //the xml file     
        static public string XMLFile
        {
            // Plain concatenation of folder, language and .xml; with language en the file is the
            // folder path followed by en.xml.
            get { return myConstants.folderLanguage + language + ".xml"; }
        }
        //the xml directory 
        static public string XMLDirectory
        {
            get { return myConstants.folderLanguage; }
        }
        public const string ITEM_LANGUAGE = "language";

        /// <summary>
        /// Shared by every caller. Load clears it before reading, so a failed load leaves it empty
        /// rather than holding the previous language.
        /// </summary>
        static private itemVal strings = new itemVal();
        static private bool loaded = false;
        static public bool IsLoaded
        {
            get { return loaded; }
        }
        /// <summary>
        /// Returns false when the file is missing or reading throws, leaving the table cleared and
        /// IsLoaded false. Returns true once the file parses, but IsLoaded turns true only if a
        /// document element was found and read. Whitespace is kept, and with XmlResolver null no
        /// external resources such as a DTD are fetched.
        /// </summary>
        static public bool Load()
        {
            strings.Clear();
            loaded = false;
            if (File.Exists(XMLFile))
            {
                try 
                {
                    XmlDocument doc = new XmlDocument();
                    doc.PreserveWhitespace = true;
                    doc.XmlResolver = null;
                    doc.Load(XMLFile);
                    // The document element is taken as the root, whatever precedes it in the file.
                    if (doc.DocumentElement != null)
                    {
                        strings.FromXMLLanguage(doc.DocumentElement);
                        loaded = true;
                    }
                    return true;
                }
                catch (Exception) { }
            }
            return false;
        }
        // save the file
        static public void Save()
        {
            // Creates the folder if needed, then File.CreateText replaces any existing file with
            // the full table. Every exception is swallowed, so callers cannot tell whether the
            // write happened.
            try
            {
                if (!Directory.Exists(XMLDirectory))
                {
                    Directory.CreateDirectory(XMLDirectory);
                }
                StreamWriter sw = File.CreateText(XMLFile);
                sw.Write(strings.ToXMLLanguage());
                sw.Close();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// When the lookup gives an empty string, the key itself is returned with its first two
        /// characters dropped: A1Add gives Add, and A3Select All tt gives Select All tt. A key of
        /// exactly two characters yields an empty string, and a one-character key is returned
        /// whole.
        /// </summary>
        static public string GetVal(string item)
        {
            string val = strings.GetVal(item);
            if (val == "")
            {
                val = item;
                if (val.Length > 1) val = val.Substring(2);
            }
            return val;
        }
        /// <summary>
        /// Changes only the in-memory table; Save must be called to write it to the file.
        /// </summary>
        static public void Add(string item, string val)
        {
            strings.Add(item, val);
        }
    }
}
