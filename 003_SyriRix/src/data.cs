/*
 * Holds the program's settings in static state, read from the text file talverio.inf in the
 * working directory. Load scans that file line by line. A <DATALINK>, <USER>, <TAB> or <FUNCTION>
 * line passes the open reader to that nested class's Load, which consumes its section and appends
 * a record to the class's static list. Any other line goes into the top-level store data.ldata.
 * Each nested class offers first-match lookup by name and a Set that updates an existing key or
 * adds it, and its Save methods write the same tag framing back to a StreamWriter.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;
using Common;

namespace SyriRix
{

    /// <summary>
    /// Static-only container; the ITEM_ constants below are string keys for stored items, and all
    /// members are shared by the whole process.
    /// </summary>
    public class data
    {

        //account data
        public const string ITEM_ACCOUNT_NAME = "accountname";
        public const string ITEM_ACCOUNT_PASS = "accountpass";

        //moniter data
        public const string ITEM_MONITER_NAME = "monitername";
        public const string ITEM_MONITER_SUB_ACCOUNT = "monitersubaccount";

        //barcode data
        public const string ITEM_BARCODE_PORT = "barcodeport";
        public const string ITEM_BARCODE_BAUD = "barcodebaud";
        public const string ITEM_BARCODE_DATA_BITS = "barcodedatabits";
        public const string ITEM_BARCODE_PARITY = "barcodeparity";
        public const string ITEM_BARCODE_STOP_BITS = "barcodestopbits";
        public const string ITEM_BARCODE_HANDSHAKE = "barcodehandshake";
        public const string ITEM_BARCODE_END = "barcodeend";
        /// <summary>
        /// Values for the ITEM_BARCODE_END item; DEF_BARCODE_END below defaults to the _CR one.
        /// </summary>
        public const string VAL_BARCODE_END_CR = "barcodeendcr";
        public const string VAL_BARCODE_END_FIXED = "barcodeendfixed";
        public const string VAL_BARCODE_END_TIMEOUT = "barcodeendtimeout";
        public const string ITEM_BARCODE_END_PAR = "barcodeendpar";
        public const string ITEM_BARCODE_CACHE = "barcodecache";
        public const string ITEM_BARCODE_RUN_STATUS = "barcoderunstatus";
        public const string ITEM_INPUT_CACHE = "inputcache";
        public const string ITEM_OUTPUT_CACHE = "outputcache";

        //misc data
        public const string ITEM_RUN_STATUS = "runstatus";
        /// <summary>
        /// Run status is stored as the strings "true" and "false" rather than as a bool, so compare
        /// against these constants.
        /// </summary>
        public const string VAL_RUN_STATUS_ON = "true";
        public const string VAL_RUN_STATUS_OFF = "false";

        //other misc
        //microwriter data

        public const string ITEM_CMW_MAX_QUANTITY = "cmwmaxqty";
        public const string ITEM_CMW_HOPPER1 = "cmwhopper1";
        public const string ITEM_CMW_HOPPER2 = "cmwhopper2";
        public const string ITEM_CMW_HOPPER3 = "cmwhopper3";
        public const string ITEM_CMW_HOPPER4 = "cmwhopper4";
        public const string ITEM_CMW_HOPPER5 = "cmwhopper5";
        public const string ITEM_CMW_HOPPER6 = "cmwhopper6";
        public const string ITEM_CMW_HOPPER = "cmwhopper";

        //barcode ports - these are standard windows strings
        public const string DEF_BARCODE_PORT = "1";
        /// <summary>
        /// Defaults are strings like every stored value, so they can be passed straight to Set.
        /// </summary>
        public const string DEF_BARCODE_BAUD = "9600";
        public const string DEF_BARCODE_DATA_BITS = "8";
        public const string DEF_BARCODE_PARITY = "None";
        public const string DEF_BARCODE_STOP_BITS = "1";
        public const string DEF_BARCODE_HANDSHAKE = "None";
        public const string DEF_BARCODE_END = data.VAL_BARCODE_END_CR;

        //user data
        public const string ITEM_USER_NAME = "username";
        public const string ITEM_USER_PASSWORD = "userpassword";
        public const string ITEM_USER_FUNCTIONS = "userfunctions";

        //register count
        public const string ITEM_CACHE_COUNTS = "cachecounts";

        //user tab types
        public const string TAB_NORMAL = "Normal";
        public const string TAB_BARCODE = "Barcode";
        public const string TAB_VERIFY = "Verify";
        public const string TAB_MICROWRITER = "Microwriter";
        public const string TAB_CONFIGURE = "Configure";

        //function types
        public const string FUNCTION_MICROWRITER = "FunctionMicrowriter";
       
        //microwriter data
        public const string ITEM_MW_TEMPLATE = "mwtemplate";
        public const string ITEM_MW_AUTO_ADD = "mwautoadd";
        public const string ITEM_MW_AUTO_PRINT = "mwautoprint";

        //datalink
        public const string ITEM_DATALINK_DIR = "dldir";
        public const string ITEM_DATALINK_NAME = "dlname";
        public const string ITEM_DATALINK_PARSER = "dlparser";

        //user setable item values
        public const string VAL_ON = "on";
        public const string VAL_OFF = "off";

        /// <summary>
        /// One data link record with three fixed fields, dir, name and parser, and no generic item
        /// store, so get and set recognise only the three ITEM_DATALINK_ keys.
        /// </summary>
        public class dataLinkData
        {
            public string dir = "";
            public string parser = "";
            public string name = "";
            public static ArrayList list = new ArrayList();

            /// <summary>
            /// Returns the text after the first '=', so "dldir=a=b" gives "a=b"; a line with no '='
            /// gives "". A null line, as returned at end of file, throws NullReferenceException.
            /// </summary>
            public static string getItemVal(string s)
            {
                int posSep = s.IndexOf("=");
                if (posSep > -1)
                    return s.Substring(posSep + 1);
                else
                    return "";
            }

            public static void Save(System.IO.StreamWriter sw)
            {
                foreach (data.dataLinkData d in dataLinkData.list)
                {
                    d.save(sw);
                }
            }

            /// <summary>
            /// Reads exactly four lines after the &lt;DATALINK&gt; tag. The dir, name and parser
            /// values are taken by position and the key before '=' is ignored, so the order must
            /// match save, which writes dir, name, parser.
            /// </summary>
            public static void Load(System.IO.StreamReader sr)
            {
                data.dataLinkData d = new data.dataLinkData();
                data.dataLinkData.list.Add(d);
                d.dir = dataLinkData.getItemVal(sr.ReadLine());
                d.name = dataLinkData.getItemVal(sr.ReadLine());
                d.parser = dataLinkData.getItemVal(sr.ReadLine());
                // Discards the line expected to be </DATALINK> so the loop in data.Load resumes at
                // the next section.
                sr.ReadLine();
            }

            /// <summary>
            /// The first record with a matching name answers; an unknown name or an unknown item
            /// gives "".
            /// </summary>
            public static string Get(string name, string item)
            {
                foreach (data.dataLinkData d in data.dataLinkData.list)
                {
                    if (d.name == name)
                        return d.get(item);
                }
                return "";
            }

            /// <summary>
            /// Does nothing when no record has this name; the break stops at the first match, so
            /// later records with the same name keep their values.
            /// </summary>
            public static void Set(string name, string item, string val)
            {
                foreach (data.dataLinkData d in data.dataLinkData.list)
                {
                    if (d.name == name)
                    {
                        d.set(item, val);
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes the whole section, including both tags, whereas functionData and tabData
            /// leave their tags to the static Save.
            /// </summary>
            public void save(System.IO.StreamWriter sw)
            {
                sw.WriteLine("<DATALINK>");
                sw.WriteLine("dldir=" + this.dir);
                sw.WriteLine("dlname=" + this.name);
                sw.WriteLine("dlparser=" + this.parser);
                sw.WriteLine("</DATALINK>");
            }

            public string get(string item)
            {
                switch (item)
                {
                    case data.ITEM_DATALINK_DIR:
                        return this.dir;
                    case data.ITEM_DATALINK_NAME:
                        return this.name;
                    case data.ITEM_DATALINK_PARSER:
                        return this.parser;
                }
                return "";
            }

            /// <summary>
            /// An item key other than the three ITEM_DATALINK_ keys is ignored without error.
            /// </summary>
            public void set(string item, string val)
            {
                switch (item)
                {
                    case data.ITEM_DATALINK_DIR:
                        this.dir = val;
                        break;
                    case data.ITEM_DATALINK_NAME:
                        this.name = val;
                        break;
                    case data.ITEM_DATALINK_PARSER:
                        this.parser = val;
                        break;
                }
            }
        }

        /// <summary>
        /// Record with a type, a name and a free-form item store; lookups identify a record by the
        /// pair of type and name.
        /// </summary>
        public class functionData
        {
            /// <summary>
            /// Header lines are written as type then name, the order Load reads them back.
            /// </summary>
            public static void Save(System.IO.StreamWriter sw)
            {
                foreach (data.functionData tb in data.functionData.list)
                {
                    sw.WriteLine("<FUNCTION>");
                    sw.WriteLine("type=" + tb.type);
                    sw.WriteLine("name=" + tb.name);
                    tb.save(sw);
                    sw.WriteLine("</FUNCTION>");
                }
            }

            /// <summary>
            /// Takes the text after '=' on the first two lines as type and name; a line without '='
            /// is used whole. Each further line up to &lt;/FUNCTION&gt; is stored raw in ldata. The
            /// loop's last ReadLine consumes the closing tag, which leaves the reader at the next
            /// section.
            /// </summary>
            public static void Load(System.IO.StreamReader sr)
            {
                string type = sr.ReadLine();
                int pos = type.IndexOf("=");
                if (pos > -1)
                    type = type.Substring(pos + 1);

                string name = sr.ReadLine();
                pos = name.IndexOf("=");
                if (pos > -1)
                    name = name.Substring(pos + 1);

                data.functionData tb = new data.functionData(type, name);
                data.functionData.list.Add(tb);
                for (string s = sr.ReadLine(); s != "</FUNCTION>"; s = sr.ReadLine())
                {
                    tb.ldata.AddItem(s);
                }
            }

            /// <summary>
            /// Both type and name must match; the first such record answers, and "" comes back when
            /// none does.
            /// </summary>
            public static string Get(string type, string name, string item)
            {
                foreach (data.functionData fd in data.functionData.list)
                {
                    if (fd.name == name && fd.type == type)
                        return fd.Get(item);
                }
                return "";
            }

            /// <summary>
            /// Unlike tabData.Set, a missing record for this type and function is created and
            /// appended, and the value is then set on it.
            /// </summary>
            public static void Set(string type, string function, string item, string val)
            {
                foreach (data.functionData fd in data.functionData.list)
                {
                    if (fd.name == function && fd.type == type)
                    {
                        fd.Set(item, val);
                        return;
                    }
                }
                // not been set up so create new functionData

                data.functionData t = new data.functionData(type, function);
                if (t != null)
                {
                    data.functionData.list.Add(t);
                    t.Set(item, val);
                }
            }

            /// <summary>
            /// Shared by all records; Load, Set, Get and Save all go through this list.
            /// </summary>
            public static ArrayList list = new ArrayList();
            public string name = "";
            public string type = "";
            private itemVal ldata = new itemVal();

            public functionData(string _type, string _name)
            {
                name = _name;
                type = _type;
            }

            public string Get(string item)
            {
                return ldata.GetVal(item);
            }

            /// <summary>
            /// Updates the key when itemVal already holds it, otherwise adds it.
            /// </summary>
            public void Set(string item, string val)
            {
                if (ldata.ItemExists(item))
                    ldata.SetVal(item, val);
                else
                    ldata.Add(item, val);
            }

            /// <summary>
            /// Writes each entry as returned by GetItem, one per line, with no tags; the static
            /// Save wraps these lines in &lt;FUNCTION&gt; and the header.
            /// </summary>
            public void save(System.IO.StreamWriter sw)
            {
                for (int i = 0; i < ldata.Count(); i++)
                    sw.WriteLine(ldata.GetItem(i));
            }
        }

        //tab data    
        public class tabData
        {
            /// <summary>
            /// Removes only the first tab with this name. The break is required: changing an
            /// ArrayList while foreach is enumerating it makes the next MoveNext throw
            /// InvalidOperationException.
            /// </summary>
            public static void Remove(string name)
            {
                foreach (data.tabData t in data.tabData.list)
                {
                    if (t.name == name)
                    {
                        data.tabData.list.Remove(t);
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes name before type, the reverse of functionData, and tabData.Load reads them in
            /// this order.
            /// </summary>
            public static void Save(System.IO.StreamWriter sw)
            {
                foreach (data.tabData tb in data.tabData.list)
                {
                    sw.WriteLine("<TAB>");
                    sw.WriteLine("name=" + tb.name);
                    sw.WriteLine("type=" + tb.type);
                    tb.save(sw);
                    sw.WriteLine("</TAB>");
                }
            }

            /// <summary>
            /// Same parsing as functionData.Load, but the header order is name then type and the
            /// section ends at &lt;/TAB&gt;.
            /// </summary>
            public static void Load(System.IO.StreamReader sr)
            {
                string name = sr.ReadLine();
                int pos = name.IndexOf("=");
                if (pos > -1)
                    name = name.Substring(pos + 1);

                string type = sr.ReadLine();
                pos = type.IndexOf("=");
                if (pos > -1)
                    type = type.Substring(pos + 1);

                data.tabData tb = new data.tabData(name, type);
                data.tabData.list.Add(tb);
                for (string s = sr.ReadLine(); s != "</TAB>"; s = sr.ReadLine())
                {
                    tb.ldata.AddItem(s);
                }
            }

            /// <summary>
            /// Returns the item from the first tab named tabname, skipping null entries in the
            /// list; "" when no tab matches.
            /// </summary>
            public static string Get(string tabname, string name)
            {
                for (int i = 0; i < data.tabData.list.Count; i++)
                {
                    data.tabData tb = (data.tabData)data.tabData.list[i];
                    if (tb != null)
                    {
                        if (tb.name == tabname)
                            return tb.Get(name);
                    }
                }
                return "";
            }

            /// <summary>
            /// Does nothing when no tab matches, so the tab must first exist, for example through
            /// data.NewTab or Load, before its items can be set.
            /// </summary>
            public static void Set(string tabname, string item, string val)
            {
                for (int i = 0; i < data.tabData.list.Count; i++)
                {
                    data.tabData tb = (data.tabData)data.tabData.list[i];
                    if (tb != null)
                    {
                        if (tb.name == tabname)
                        {
                            tb.Set(item, val);
                            return;
                        }
                    }
                }
            }

            /// <summary>
            /// Order in this list is the order Save writes and GetDeviceArray reports.
            /// </summary>
            public static ArrayList list = new ArrayList();
            public string name = "";
            public string type = "";
            private itemVal ldata = new itemVal();

            public tabData(string _name, string _type)
            {
                name = _name;
                type = _type;
            }

            public string Get(string name)
            {
                return ldata.GetVal(name);
            }

            public void Set(string item, string val)
            {
                if (ldata.ItemExists(item))
                    ldata.SetVal(item, val);
                else
                    ldata.Add(item, val);
            }

            public void save(System.IO.StreamWriter sw)
            {
                for (int i = 0; i < ldata.Count(); i++)
                    sw.WriteLine(ldata.GetItem(i));
            }
        }

        /// <summary>
        /// User record with no fixed fields; the user's name is just the ITEM_USER_NAME item in
        /// ldata.
        /// </summary>
        public class userData
        {
            /// <summary>
            /// Linear search on the stored ITEM_USER_NAME value; the first of several users with
            /// the same name wins, and null comes back when none matches.
            /// </summary>
            public static data.userData GetUser(string name)
            {
                foreach (data.userData u in data.userData.list)
                {
                    if (u.Get(data.ITEM_USER_NAME) == name)
                        return u;
                }
                return null;
            }

            /// <summary>
            /// Every line up to &lt;/USER&gt; goes into ldata unparsed, and the user joins the list
            /// only after the whole section is read.
            /// </summary>
            public static void Load(System.IO.StreamReader sr)
            {
                data.userData u = new data.userData();
                for (string s = sr.ReadLine(); s != "</USER>"; s = sr.ReadLine())
                {
                    u.ldata.AddItem(s);
                }
                data.userData.list.Add(u);
            }

            public static void Save(System.IO.StreamWriter sw)
            {
                foreach (data.userData u in data.userData.list)
                {
                    sw.WriteLine("<USER>");
                    u.save(sw);
                    sw.WriteLine("</USER>");
                }
            }

            public static ArrayList list = new ArrayList();
            public itemVal ldata = new itemVal();

            public string Get(string item)
            {
                return ldata.GetVal(item);
            }

            public void Set(string item, string val)
            {
                if (ldata.ItemExists(item))
                    ldata.SetVal(item, val);
                else
                    ldata.Add(item, val);
            }

            /// <summary>
            /// Adds a raw line to the store, the same way Load does for lines from the file.
            /// </summary>
            public void AddItem(string s)
            {
                ldata.AddItem(s);
            }

            public void save(System.IO.StreamWriter sw)
            {
                for (int i = 0; i < ldata.Count(); i++)
                    sw.WriteLine(ldata.GetItem(i));
            }
        }

        //members
        public static itemVal ldata = new itemVal();
        /// <summary>
        /// Set to true only when Load opened the file; it stays false when the file could not be
        /// opened.
        /// </summary>
        public static bool loaded = false;
        public static string password = "";
        public static string user = "";
        public static string function = "";
        public static int accountid = -1;
        public static string currentTab = "";

        //account settings
        public static string accountUsername = "";
        /// <summary>
        /// These account settings are the values Save places in its XML elements.
        /// </summary>
        public static string accountPassword = "";
        public static int accountID = -1;
        public static string moniterName = "";
        public static string moniterSubAccount = "";

        //static methods

        public static void Add(string item, string val)
        {
            // Adds without checking for an existing key; Set below is the method that updates an
            // existing one instead.
            data.ldata.Add(item, val);
        }

        public static string Get(string item)
        {
            return ldata.GetVal(item);
        }

        /// <summary>
        /// Updates the top-level store when the key is present, otherwise adds it through Add.
        /// </summary>
        public static void Set(string item, string val)
        {
            if (data.ldata.ItemExists(item))
                data.ldata.SetVal(item, val);
            else
                data.Add(item, val);
        }

        /// <summary>
        /// Any exception while opening the file is swallowed and leaves sr null, so the program
        /// starts with empty lists and loaded false.
        /// </summary>
        public static void Load()
        {
            System.IO.StreamReader sr = null;
            try
            {
                sr = System.IO.File.OpenText("talverio.inf");
            }
            catch (System.Exception)
            {
            }

            if (sr != null)
            {
                loaded = true;
                string s = null;
                // Each section loader receives the same reader and consumes its own section, so
                // the next ReadLine here sees the line after it; a null line ends the loop.
                do
                {
                    s = sr.ReadLine();
                    if (s != null)
                    {
                        switch (s)
                        {
                            case "<DATALINK>":
                                data.dataLinkData.Load(sr);
                                break;
                            case "<USER>":
                                data.userData.Load(sr);
                                break;
                            case "<TAB>":
                                data.tabData.Load(sr);
                                break;
                            case "<FUNCTION>":
                                data.functionData.Load(sr);
                                break;
                            default:
                                data.ldata.AddItem(s);
                                break;
                        }
                    }
                }
                while (s != null);
            }

            // Runs even when the file could not be opened, so ITEM_CACHE_COUNTS gets the value "3"
            // whenever no value for it was loaded.
            if (!data.ldata.ItemExists(data.ITEM_CACHE_COUNTS))
                data.Set(data.ITEM_CACHE_COUNTS, "3");
        }

        /// <summary>
        /// Builds an XML document in memory: a declaration, then a root element "moniter" with one
        /// child per account setting in the order username, password, ID, monitor name,
        /// sub-account, each holding its value as text, with accountID converted by ToString.
        /// Returns true.
        /// </summary>
        public static bool Save()
        {
            // XML item<1
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;
            XmlNode docNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?", "");
            xmlDoc.AppendChild(docNode);

            // Create the root element        
            XmlNode eleRoot = xmlDoc.CreateNode(XmlNodeType.Element, "moniter", "");
            xmlDoc.AppendChild(eleRoot);

            docNode = xmlDoc.CreateNode(XmlNodeType.Element, "accountUsername", "");
            docNode.InnerText = data.accountUsername;
            eleRoot.AppendChild(docNode);
            docNode = xmlDoc.CreateNode(XmlNodeType.Element, "accountPassword", "");
            docNode.InnerText = data.accountPassword;
            eleRoot.AppendChild(docNode);
            docNode = xmlDoc.CreateNode(XmlNodeType.Element, "accountID", "");
            docNode.InnerText = data.accountID.ToString();
            eleRoot.AppendChild(docNode);
            docNode = xmlDoc.CreateNode(XmlNodeType.Element, "moniterName", "");
            docNode.InnerText = data.moniterName;
            eleRoot.AppendChild(docNode);
            docNode = xmlDoc.CreateNode(XmlNodeType.Element, "moniterSubAccount", "");
            docNode.InnerText = data.moniterSubAccount;
            eleRoot.AppendChild(docNode);
            // XML item>1

            return true;
        }

        /// <summary>
        /// Returns one string per tab in list order; a tab named Main of type Barcode gives
        /// "name=Main|type=Barcode".
        /// </summary>
        public static ArrayList GetDeviceArray()
        {
            ArrayList list = new ArrayList();
            string item;
            foreach (data.tabData tb in data.tabData.list)
            {
                item = "name=" + tb.name;
                item += "|";
                item += "type=" + tb.type;
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Appends without checking for an existing tab of the same name; the lookups then find
        /// only the first.
        /// </summary>
        public static void NewTab(string name, string type)
        {
            data.tabData tb = new data.tabData(name, type);
            data.tabData.list.Add(tb);
        }

        /// <summary>
        /// These wrappers pass straight to the nested classes, so their rules apply: GetTab gives
        /// "" for an unknown tab, SetTab ignores one, and SetFunction creates the missing record.
        /// </summary>
        public static string GetTab(string tabname, string item)
        {
            return data.tabData.Get(tabname, item);
        }

        public static string GetFunction(string type, string name, string item)
        {
            return data.functionData.Get(type, name, item);
        }

        public static void SetTab(string tabname, string item, string val)
        {
            data.tabData.Set(tabname, item, val);
        }

        public static void SetFunction(string type, string name, string item, string val)
        {
            data.functionData.Set(type, name, item, val);
        }

        /// <summary>
        /// Removes only the first tab with this name.
        /// </summary>
        public static void RemoveTab(string name)
        {
            data.tabData.Remove(name);
        }

        /// <summary>
        /// The new user starts with an empty store and is already in the list, so GetUser finds it
        /// once its ITEM_USER_NAME item is set.
        /// </summary>
        public static data.userData NewUser()
        {
            data.userData u = new data.userData();
            data.userData.list.Add(u);
            return u;
        }

        public static bool UserExists(string name)
        {
            if (data.userData.GetUser(name) != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// False for an unknown user or when the stored ITEM_USER_PASSWORD value differs; the
        /// comparison is exact, case-sensitive string equality.
        /// </summary>
        public static bool VarifyUser(string name, string pass)
        {
            data.userData u = data.userData.GetUser(name);
            if (u != null)
            {
                if (u.Get(data.ITEM_USER_PASSWORD) == pass)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns "" when no user has this name.
        /// </summary>
        public static string GetUser(string name, string item)
        {
            data.userData u = data.userData.GetUser(name);
            if (u != null)
            {
                return u.Get(item);
            }
            else
                return "";
        }



        public static void SyncDevicesToTalverio()
        {
        }

        public static void SavePDAUsers()
        {
        }
    }
}
