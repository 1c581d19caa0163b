/*
 * Keeps the list of moniter records that the program loads from and saves to an XML file in the
 * config folder, and copies that file to and from a shared config table. LoadAll reads the file
 * into the static list, with each Moniter.FromXML filling its fields and devices. SaveAll runs the
 * checks that depend on Version.Vers, renumbers device and hopper ids, writes the whole list back,
 * and for one version also stores the XML text in the table. Sync and SyncDirect pull the stored
 * XML from the table into a local file when a change is reported. The class also holds static
 * fields shared by all moniters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text;

using Common;


namespace ObjectCollections
{
    /// <summary>
    /// Typed wrapper over myCollectionBase whose indexer casts the stored items back to Moniter.
    /// </summary>
    public class MoniterCollection : myCollectionBase
    {
        public Moniter this[int index]
        {
            get
            {
                // An index at or past the end returns a fresh, empty Moniter that is not added to
                // the list, so callers never get null. A negative index passes this check and goes
                // on to List.
                if (index < List.Count)
                    return (Moniter)List[index];

                return new Moniter();
            }
        }
    }

    public class Moniter : myObjectBase
    {
        /// <summary>
        /// Both paths are built on myConstants.folderConfig; the sync copy goes in its "sync"
        /// subfolder.
        /// </summary>
        public static string XMLFile
        {
            get
            {
                return myConstants.folderConfig + "moniter.xml";
            }
        }
        public static string XMLSyncFile
        {
            get
            {
                return myConstants.folderConfig + "sync\\moniter.xml";
            }
        }
        /// <summary>
        /// Writes the table copy of the moniter XML to XMLSyncFile and returns true only when a
        /// file was written. When force is false, HasChanged compares the table entry with the
        /// creation ticks of XMLFile (not of the sync file) and may set sync through the ref
        /// argument. If it returns false, nothing is written.
        /// </summary>
        public static bool Sync(bool force)
        {
            bool sync = force;
            string data;
            UTF8Encoding enc;

            if (sync == false)
            {
                if (newDB.tableConfig.HasChanged(11, File.GetCreationTime(XMLFile).Ticks, ref sync) == false)
                    return false;
            }

            if (sync)
            {
                data = "";
                // GetData fills data by reference. When it fails, no file is written and the
                // method returns false.
                if (newDB.tableConfig.GetData(11, ref data))
                {
                    enc = new UTF8Encoding();
                    File.WriteAllBytes(Moniter.XMLSyncFile, enc.GetBytes(data));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps as Sync, but it overwrites the live XMLFile that LoadAll reads, not the sync
        /// copy.
        /// </summary>
        public static bool SyncDirect(bool force)
        {
            bool sync = force;
            string data;
            UTF8Encoding enc;

            if (sync == false)
            {
                if (newDB.tableConfig.HasChanged(11, File.GetCreationTime(XMLFile).Ticks, ref sync) == false)
                    return false;
            }

            if (sync)
            {
                data = "";
                if (newDB.tableConfig.GetData(11, ref data))
                {
                    enc = new UTF8Encoding();
                    File.WriteAllBytes(Moniter.XMLFile, enc.GetBytes(data));
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// The in-memory list that LoadAll refills and SaveAll writes out.
        /// </summary>
        public static MoniterCollection list = new MoniterCollection();
        /// <summary>
        /// SaveAll reads thisMoniter.id in the version-locked branch, so it must be set before
        /// saving in that version.
        /// </summary>
        public static Moniter thisMoniter = null;

        /// <summary>
        /// Stays -1 unless a subAccountID element parses as an int.
        /// </summary>
        public int subAccountID = -1;
        public string accountUsername = "";
        public string accountPassword = "";
        public string loggedInUsername = "";

        public DeviceCollection devices = new DeviceCollection();

        /// <summary>
        /// Set by LoadAll just before each FromXML call. After loading it still refers to the last
        /// moniter read.
        /// </summary>
        public static Moniter loadingMoniter = null;

        public static string build = "15090901";

        public static myStatus status = new myStatus();
        public static ToolStrip tsMain = null;
        public static object tsMainLock = new object();

        public static Device selectedDevice = null;


        /// <summary>
        /// These static values, and adminPassword below, are shared by every moniter. FromXML
        /// overwrites them for each moniter it reads, so the last moniter in the file decides their
        /// values.
        /// </summary>
        public static string passwordEngineer = "engineer";
        public static string passwordUser = "user";

        public static string prefixSetItem = "";
        public static string prefixClickButton = "";

        public static string adminPassword = "Admin";


        public Moniter()
        {
            ;
        }



        // all equipment is listed in config/moniter.xml
        //
        public static void LoadAll()
        {
            XmlDocument xd;
            XmlNodeList xnList;
            Moniter m;

            // The list is cleared first, so a missing or unreadable file leaves it empty rather
            // than stale.
            list.Clear();

            xd = new XmlDocument();
            xd.PreserveWhitespace = true;

            if (File.Exists(XMLFile))
            {
                // Any exception during load or parse is swallowed. Moniters already added before
                // the failure stay in the list.
                try
                {
                    xd.Load(XMLFile);
                    xnList = xd.GetElementsByTagName("moniter");
                    foreach (XmlNode xn in xnList)
                    {
                        m = new Moniter();
                        list.Add(m);

                        // get the id first so the Update for the device works 
                        foreach (XmlNode node in xn)
                        {
                            if (node.Name == "id")
                            {
                                try
                                {
                                    // An id that does not parse leaves m.id at its default, and
                                    // loading continues.
                                    m.id = int.Parse(node.InnerText);
                                }
                                catch { }
                                break;
                            }
                        }

                        loadingMoniter = m;
                        m.FromXML(xn); 
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public static void SaveAll()
        {
            string s;

            // In this version, saving stops with a warning unless the table lock belongs to this
            // moniter's id.
            if (Version.Vers == "talverio")
            {
                if (newDB.tableInfo.IsLockedByThisMoniter(thisMoniter.id) == false)
                {
                    s = "Invalid Admin session - please log off.";
                    System.Windows.Forms.MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            Moniter m;
            Device dev;
            DevicePrintMate pm;
            bool dev_reset;

            // In the "basic" version each PrintMate is trimmed before saving. One warning is shown
            // for each device that was changed.
            if (Version.Vers == "basic")
            {
                // basic can only have 1 comport and no CacheDirectorys on PrintMate's
                foreach (Moniter m2 in list)
                {
                    m = m2;
                    foreach (Device e2 in m.devices)
                    {
                        dev = e2;
                        switch (dev.Type)
                        {
                            case "PrintMate":
                                pm = (DevicePrintMate)dev;

                                dev_reset = false;
                                // The loop runs down to index 1 and keeps index 0. For example,
                                // with 3 ports it removes indices 2 and 1, leaving one port.
                                for (int i = pm.ComPorts.Count - 1; i > 0; i--)
                                {
                                    pm.ComPorts.RemoveAt(i);
                                    dev_reset = true;
                                }

                                if (pm.CacheDirectorys.Count > 0)
                                {
                                    pm.CacheDirectorys.Clear();
                                    dev_reset = true;
                                }

                                if (dev_reset)
                                {
                                    s = "LabWriter Basic does not allow more than 1 ComPort or any CacheDirectorys to be saved.";
                                    System.Windows.Forms.MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }

                                break;
                        }
                    }
                }
            }

            XmlDocument xd;
            XmlNode node1, node2;

            xd = new XmlDocument();
            xd.PreserveWhitespace = true;

            node1 = xd.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?" , "");
            xd.AppendChild(node1);

            node2 = xd.CreateNode(XmlNodeType.Element, "moniters", "");
            xd.AppendChild(node2);

			DeviceMicrowriter d;
            foreach (Moniter m2 in list)
            {
                m = m2;
                // Ids are renumbered before serialising, so the ids written match the current
                // order of devices and hoppers.
                m.devices.UpdateIDs();

				foreach (Device e2 in m.devices)
				{
					dev = e2;
                    switch (dev.Type)
                    {
                        case "CassetteMicrowriter":
                        case "PrintMate":
                        case "SlideLaserwriter":
                        case "SlideMicrowriter":
                        case "SlideOnDemandLaserwriter":
							// Each of these device types is treated as DeviceMicrowriter so its
							// hopper ids can be renumbered too.
							d = (DeviceMicrowriter)dev;
                            d.Hoppers.UpdateIDs();
							break;
					}
				}

                m.ToXML(ref xd, ref node2);
            }

            // The file is written before the table update. If SetData then fails, the local file
            // still holds the new content.
            xd.Save(XMLFile);
            if (Version.Vers == "talverio")
                newDB.tableConfig.SetData(11, xd.OuterXml);
        }

        public override void FromXML(XmlNode moniterNode)
        {
            // The base class reads its own fields first. The loop below then picks out only this
            // class's element names and ignores any other name.
            base.FromXML(moniterNode);

            foreach (XmlNode node in moniterNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "subAccountID":
                        try
                        {
                            subAccountID = int.Parse(node.InnerText);
                        }
                        catch { }
                        break;
                    case "adminPassword":
                        // Assigns a static field, so it affects all moniters, not just this one.
                        adminPassword = node.InnerText;
                        break;
                    case "accountUsername":
                        accountUsername = node.InnerText;
                        break;
                    case "accountPassword":
                        accountPassword = node.InnerText;
                        break;
                    case "accountID":
                        try
                        {
                            accountID = int.Parse(node.InnerText);
                        }
                        catch { }
                        break;
                    case "device":
                        devices.FromXML(node);
                        break;
                    case "passwordEngineer":
                        passwordEngineer = node.InnerText;
                        break;
                    case "passwordUser":
                        passwordUser = node.InnerText;
                        break;
                }
            }
        }

        public override void ToXML(ref XmlDocument xd, ref XmlNode monitersNode)
        {
            XmlNode mNode = xd.CreateNode(XmlNodeType.Element, "moniter", "");
            // mNode is attached to the parent before base.ToXML, so the base fields are written
            // first inside the same element.
            monitersNode.AppendChild(mNode);

            XmlNode thisNode = null;

            base.ToXML(ref xd, ref mNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "subAccountID", "");
            thisNode.InnerText = subAccountID.ToString();
            mNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "accountUsername", "");
            thisNode.InnerText = accountUsername;
            mNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "accountPassword", "");
            thisNode.InnerText = accountPassword;
            mNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "accountID", "");
            thisNode.InnerText = accountID.ToString();
            mNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "passwordEngineer", "");
            thisNode.InnerText = passwordEngineer;
            mNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "passwordUser", "");
            thisNode.InnerText = passwordUser;
            mNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "adminPassword", "");
            thisNode.InnerText = adminPassword;
            mNode.AppendChild(thisNode);

            // Devices are written last, after all the scalar fields. FromXML matches by element
            // name, so the order does not matter when reading back.
            devices.ToXML(ref xd, ref mNode);
        }
    }
}
