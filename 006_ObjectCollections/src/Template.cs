/*
 * Keeps the label and slide templates: each one has its fields, a page size, a group position and
 * some export settings, and all of them live in the shared static list. LoadAll reads XMLFile,
 * builds each entry through CreateTemplate from its deviceType, and fills it with FromXML. SaveAll
 * writes the whole list back through ToXML, and in the "talverio" version it also stores that XML
 * in the database table that Sync copies out to XMLSyncFile. InitViewArea must set the static
 * panel before templates are built, because the constructor hooks the panel's paint and mouse
 * events only when panel is set. The static zoom scales all on-screen geometry.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Data;
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Drawing.Printing;
using laser;

using Common;

namespace ObjectCollections
{
    public class Template : myObjectBase
    {
        public const string SYS_TEMPLATE = "__systemplate";
        public const string SYS_DEVICE = "__sysdevice";
        public const string SYS_DEVICE_TYPE = "__sysdevicetype";
        public const string SYS_HOPPER = "__syshopper";
        /// <summary>
        /// Held as names in memory. ToXML turns it into IDs with Item.ConvertNamesToID, and FromXML
        /// turns it back with Item.ConvertIDToNames; TalveRioID and TalveRioParentID work the same
        /// way.
        /// </summary>
        [ DisplayName("ObjectType"),Category("TalveRio"), Editor(typeof(UIEditCombineTemplateItems), typeof(UITypeEditor))]
        public string TalverioObjectType
        {
            get { return talverioObjectType; }
            set { talverioObjectType = value; }
        }
        [DisplayName("ID"),Category("TalveRio"), Editor(typeof(UIEditCombineTemplateItems), typeof(UITypeEditor))]
        public string TalveRioID
        {
            get { return talveRioID; }
            set { talveRioID = value; }
        }
        [DisplayName("ParentID"),Category("TalveRio"), Editor(typeof(UIEditCombineTemplateItems), typeof(UITypeEditor))]
        public string TalveRioParentID
        {
            get { return talveRioParentID; }
            set { talveRioParentID = value; }
        }
        /// <summary>
        /// Saved as the "sendToTalverio" element. If the stored text does not parse as a bool, the
        /// value stays as it was, which is false for a new template.
        /// </summary>
        [DisplayName("Send"),Category("TalveRio"),Description("Set this true to send a successful print to TalveRio")]
        public bool SendToTalveRio
        {
            get { return sendToTalverio; }
            set { sendToTalverio = value; }
        }
        /// <summary>
        /// Saved as "yflip"; text that does not parse as a bool leaves it at false.
        /// </summary>
        [Description("Vertical Flip")]
        public bool YFlip { get{return yFlip;}set{yFlip=value;}}
        /// <summary>
        /// The draw origin is a fixed 10 unscaled pixels; LeftZoomed and TopZoomed multiply it by
        /// the static zoom, so 10 at zoom 2.0 gives 20.
        /// </summary>
        [Browsable(false)]
        public int Left { get { return 10; } }
        [Browsable(false)]
        public int LeftZoomed { get { return System.Convert.ToInt32(Left * zoom); } }
        [Browsable(false)]
        public int Top { get { return 10; } }
        [Browsable(false)]
        public int TopZoomed { get { return System.Convert.ToInt32(Top * zoom); } }
        [Browsable(false)]
        public int Width { get { return width_px; } set { width_px = value; } }
        /// <summary>
        /// The setter divides by zoom with float division and rounds half to even. At zoom 2.0,
        /// setting 301 gives 150.5, which stores 150 and reads back as 300, so odd screen sizes
        /// lose a pixel.
        /// </summary>
        [Browsable(false)]
        public int WidthZoomed { get { float f = width_px * zoom; return System.Convert.ToInt32(f); } set { width_px = System.Convert.ToInt32(value / zoom); } }
        [Browsable(false)]
        public int Height { get { return height_px; } set { height_px = value; } }
        [Browsable(false)]
        public int HeightZoomed { get { float f = height_px * zoom; return System.Convert.ToInt32(f); } set { height_px = System.Convert.ToInt32(value / zoom); } }

        /// <summary>
        /// Both default to 5 and are saved with the template; text that is not an integer on load
        /// keeps the 5.
        /// </summary>
        public int gridSpacing = 5;
        public int gridSnap = 5;

        private string talverioObjectType = "";
        private string talveRioID = "";
        private string talveRioParentID = "";
        private bool sendToTalverio = false;
        private bool yFlip = false;

        static public string XMLFile { get { return Common.myConstants.folderConfig + "templates.xml"; } }
        static public string XMLSyncFile { get { return Common.myConstants.folderConfig + "sync\\templates.xml"; } }

        /// <summary>
        /// FromXML fills this collection and sets each field's templateID to this template's id;
        /// AddField also appends to it.
        /// </summary>
        public fieldCollection fields = new fieldCollection();
        /// <summary>
        /// groupOrder is this template's slot within group. GetGroupsTemplates uses it directly as
        /// an array index, so orders are expected to run 0..count-1 within a group.
        /// </summary>
        public string group = "";
        public int groupOrder = 0;
        public Page page = new Page();


        public object templateLock = new object();

        [ReadOnly(true)]
        public override string Name { get { return base.Name; } set { base.Name = value; } }



        private string deviceType = "";
        [ReadOnly(true)]
        public string DeviceType { get { return deviceType; } set { deviceType = value; } }

        /// <summary>
        /// The size is kept only in page. Width and Height wrap these properties, so width_px and
        /// Width always agree; the float page value is rounded to int when read.
        /// </summary>
        [Browsable(false)]
        public int width_px { get { return System.Convert.ToInt32(page.width_px); } set { page.width_px = value; } }
        [Browsable(false)]
        public float width_mm { get { return page.GetWidth_mm(); } set { page.SetWidth_mm(value); } }
        [Browsable(false)]
        public int height_px { get { return System.Convert.ToInt32(page.height_px); } set { page.height_px = value; } }
        [Browsable(false)]
        public float height_mm { get { return page.GetHeight_mm(); } set { page.SetHeight_mm(value); } }


        /// <summary>
        /// True for the whole of LoadAll. It goes back to false afterwards even when parsing fails,
        /// because that catch swallows the error.
        /// </summary>
        public static bool loading = false;

        public static Template currentTemplate = null;

        private string defaultPrinter = "";
        [Browsable(false)]
        public virtual string DefaultPrinter { get { return defaultPrinter; } set { defaultPrinter = value; } }

        /// <summary>
        /// The single static registry. Get, AddField, the group helpers and SaveAll all search or
        /// write this list.
        /// </summary>
        public static templateCollection list = new templateCollection();

        public static Panel panel = null;

        /// <summary>
        /// Handlers attach only if panel is already set, so templates built before InitViewArea
        /// never get panel events. LoadAll removes these handlers from the old templates before it
        /// clears the list.
        /// </summary>
        public Template()
        {
            if (panel != null)
            {
                panel.Paint += new PaintEventHandler(panel_Paint);
                panel.MouseMove += new MouseEventHandler(panel_MouseMove);
                panel.MouseDown += new MouseEventHandler(panel_MouseDown);
                panel.MouseUp += new MouseEventHandler(panel_MouseUp);
            }
        }


        /// <summary>
        /// One entry per field, keyed by field name and holding the field text, plus a "Template"
        /// entry with this template's Name.
        /// </summary>
        public itemVal GetRecord()
        {
            itemVal val = new itemVal();
            foreach (field f in fields)
                val.Add(f.Name, f.Text);
            val.Add("Template", Name);
            return val;
        }


        /// <summary>
        /// Swaps fieldOrder between every field at order1 and every field at order2. When the two
        /// are equal, the first branch reassigns the same value, so nothing changes.
        /// </summary>
        public void SwapFields(int order1, int order2)
        {
            foreach (field f in fields)
            {
                if (f.fieldOrder == order1)
                    f.fieldOrder = order2;
                else
                    if (f.fieldOrder == order2)
                        f.fieldOrder = order1;
            }
            Save();
        }
        /// <summary>
        /// Chooses the subclass from the device type string and returns null for any other string.
        /// "CassetteMicrowriterMarkII" is not matched here, so LoadAll renames it to "PrintMate"
        /// before calling this.
        /// </summary>
        public static Template CreateTemplate(string deviceType)
        {
            Template template = null;
            switch (deviceType)
            {
                case "CassetteMicrowriter":
                case "SlideOnDemandLaserwriter":
                case "SlideMicrowriter":
                    template = new mwTemplate();
                    template.deviceType = deviceType;
                    break;
                case "PrintMate":
                case "WindowsPrinter":
                case "SlideLaserwriter":
                case "SlideMate":
                    template = new lblTemplate();
                    template.deviceType = deviceType;
                    break;
            }
            return template;
        }

        /// <summary>
        /// The base versions print nothing and just return 1.
        /// </summary>
        public virtual int doPrint(Common.itemVal record, bool lastCassette)
        { return 1; }
        public virtual int doPrint(ArrayList records, bool lastCassette)
        { return 1; }

        /// <summary>
        /// Copies each field's Text into Item under that field's itemID.
        /// </summary>
        public void UpdateFieldToItemValues()
        {
            foreach (field f in fields)
                Item.SetValue(f.itemID, f.Text);
            
        }

        #region events

        /// <summary>
        /// Empty in the base class; these are the methods the constructor attaches to the shared
        /// panel.
        /// </summary>
        public virtual void panel_MouseUp(object sender, MouseEventArgs e)
        {
        }

        public virtual void panel_MouseDown(object sender, MouseEventArgs e)
        {
        }

        public virtual void panel_MouseMove(object sender, MouseEventArgs e)
        {

        }

        public virtual void panel_Paint(object sender, PaintEventArgs e)
        {

        }

        public void ReloadFields()
        {
        }


        
        /// <summary>
        /// Takes the field out of the collection, then clears every control on the shared panel;
        /// panel must be set or this throws.
        /// </summary>
        public virtual void Remove(field lfld)
        {
            fields.Remove(lfld);
            panel.Controls.Clear();

        }

        public void SortAutos()
        {

        }

        public ArrayList GetAutos()
        {
            ArrayList ias = new ArrayList();
            return ias;
        }

        /// <summary>
        /// Counts only fields whose Auto is exactly "Yes" (case-sensitive), the same test
        /// GetAutoFields uses.
        /// </summary>
        public int GetAutoCount()
        {
            int i = 0;
            foreach (field f in fields)
            {
                if (f.Auto == "Yes") i++;
            }
            return i;
        }

        /// <summary>
        /// Linear search that returns the first field whose Name matches exactly, or null.
        /// </summary>
        public field GetField(string fieldName)
        {
            foreach (field f in fields)
            {
                if (f.Name == fieldName)
                    return f;
            }
            return null;
        }

        /// <summary>
        /// Builds a line of four double-quoted values: item, val, the fixed "-1" and this
        /// template's id. For example, item "A", val "B" and id 7 give "A","B","-1","7".
        /// </summary>
        public string CreateFileLine(string item, string val)
        {
            string in_line = "\"" + item + "\"";
            in_line += ",\"" + val + "\"";
            in_line += ",\"" + "-1" + "\"";
            in_line += ",\"" + id + "\"";
            return in_line;
        }
        public void Save()
        {

        }

        /// <summary>
        /// First template in list with that exact Name, or null; the int overload matches on id
        /// instead.
        /// </summary>
        static public Template Get(string templateName)
        {
            foreach (Template t in list)
            {
                if (t.Name == templateName)
                    return t;
            }
            return null;
        }

        static public Template Get(int templateID)
        {
            foreach (Template t in list)
            {
                if (t.id == templateID)
                    return t;
            }

            return null;
        }

        static public void GetAll()
        {

        }

        /// <summary>
        /// Finds the owning template by the field's templateID; if none exists, the field is not
        /// added anywhere.
        /// </summary>
        static public void AddField(field lfld)
        {
            Template t = Template.Get(lfld.templateID);
            if (t != null)
                t.fields.Add(lfld);
        }

        /// <summary>
        /// Largest field count of any template in list, or 0 when the list is empty.
        /// </summary>
        static public int getMaxFields()
        {
            int max = 0;
            foreach (Template temp in list)
            {
                if (temp.fields.Count > max)
                    max = temp.fields.Count;
            }
            return max;
        }

        public virtual void sortFieldOrder()
        {

        }

        public virtual void ResizeDrawArea(float zoom)
        {
        }

        /// <summary>
        /// One zoom shared by every template, read by all the *Zoomed properties.
        /// </summary>
        static public float zoom = 2.0f;

        /// <summary>
        /// Must run before templates are created or loaded, so that the constructor can attach
        /// handlers to this panel.
        /// </summary>
        static public void InitViewArea(Panel _panel)
        {
            panel = _panel;
        }

        

        public void Remove(string accountID, string dir)
        {
        }

        /// <summary>
        /// Distinct group names in list order, found with ArrayList.Contains, which compares
        /// strings by value. The empty string appears as a group if any template has no group.
        /// </summary>
        static public string[] GetGroups()
        {
            ArrayList newlist = new ArrayList();
            foreach (Template temp in list)
            {
                if (!newlist.Contains(temp.group))
                    newlist.Add(temp.group);
            }
            string[] strArr = new string[newlist.Count];
            int i = 0;
            foreach (string newgroup in newlist)
            {
                strArr[i] = newgroup;
                i++;
            }
            return strArr;
        }

        /// <summary>
        /// Counts the templates already in the group. That count is the next free groupOrder and is
        /// also the array size in GetGroupsTemplates.
        /// </summary>
        static public int GetNextGroupOrder(string group)
        {
            int order = 0;
            foreach (Template temp in list)
            {
                if (temp.group == group) order++;
            }
            return order;
        }

        /// <summary>
        /// Places names by groupOrder and returns null for a group with no templates. If a group
        /// holds orders 0 and 2, count is 2: names[0] is set, order 2 is out of range and dropped,
        /// and names[1] stays null.
        /// </summary>
        static public string[] GetGroupsTemplates(string group)
        {
            int count = GetNextGroupOrder(group);
            if (count == 0) return null;
            string[] names = new string[count];
            foreach (Template temp in list)
            {
                if (temp.group == group)
                    if (temp.groupOrder < count)
                        names[temp.groupOrder] = temp.Name;
            }

            return names;
        }

        /// <summary>
        /// Swaps groupOrder only among templates in the given group, and calls Save on each
        /// template it changes.
        /// </summary>
        static public void Swap(string group, int order1, int order2)
        {
            foreach (Template temp in list)
            {
                if (temp.group == group)
                {
                    if (temp.groupOrder == order1)
                    {
                        temp.groupOrder = order2;
                        temp.Save();
                    }
                    else
                        if (temp.groupOrder == order2)
                        {
                            temp.groupOrder = order1;
                            temp.Save();
                        }
                }
            }
        }
        /// <summary>
        /// Moves this template to the given slot in its own group; whichever template held that
        /// slot takes this one's old order.
        /// </summary>
        public void Swap(int order)
        {
            Swap(group, groupOrder, order);
        }

        public ArrayList GetAutoFields()
        {
            ArrayList p = new ArrayList();
            foreach (field f in fields)
            {
                if (f.Auto == "Yes") p.Add(f);
            }
            return p;
        }

        public void AutoChanged(field f)
        {
        }

        public void SwapAutoOrder(int order1, int order2)
        {

        }

        /// <summary>
        /// For each field, replaces every "{id}" placeholder with that field's formatted record
        /// value, in field order. For example, "X{3}" becomes "X" followed by
        /// FormatVal(record.GetVal(3)). A value that contains a later field's placeholder gets
        /// replaced as well.
        /// </summary>
        public string ParseBarcodeData(string barcodeData, itemVal record)
        {
            string rep;
            string val;
            foreach (field f in fields)
            {
                rep = "{" + f.id + "}";
                val = f.FormatVal(record.GetVal(f.id));
                barcodeData = barcodeData.Replace(rep, val);
            }

            return barcodeData;
        }

        /// <summary>
        /// True only when no template in list uses this group yet; IsUnique does the same test for
        /// template names.
        /// </summary>
        static public bool IsGroupUnique(string group)
        {
            foreach (Template temp in list)
                if (temp.group == group)
                    return false;
            return true;
        }

        static public bool IsUnique(string templateName)
        {
            foreach (Template temp in list)
                if (temp.Name == templateName)
                    return false;
            return true;
        }
        #endregion

        #region xml

        /// <summary>
        /// The base part is written first, then the elements in a fixed order. deviceType goes
        /// first because FromXML needs it before any "field" element to pick the field class. Each
        /// field node is appended first and then filled by the field itself.
        /// </summary>
        public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
        {
            base.ToXML(ref xd, ref itemNode);

            XmlNode node = xd.CreateNode(XmlNodeType.Element, "deviceType", "");
            node.InnerText = DeviceType;
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "talverioObjectType", "");
            node.InnerText = Item.ConvertNamesToID(this.talverioObjectType);
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "sendToTalverio", "");
            node.InnerText = this.sendToTalverio.ToString();
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "talverioid", "");
            node.InnerText = Item.ConvertNamesToID(this.talveRioID);
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "talverioparentid", "");
            node.InnerText = Item.ConvertNamesToID(this.talveRioParentID);
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "defaultPrinter", "");
            node.InnerText = defaultPrinter;
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "group", "");
            node.InnerText = group;
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "groupOrder", "");
            node.InnerText = groupOrder.ToString();
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "gridSpacing", "");
            node.InnerText = gridSpacing.ToString();
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "gridSnap", "");
            node.InnerText = gridSnap.ToString();
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "page", "");
            page.ToXML(ref xd, ref node);
            itemNode.AppendChild(node);

            node = xd.CreateNode(XmlNodeType.Element, "yflip", "");
            node.InnerText = YFlip.ToString();
            itemNode.AppendChild(node);

            foreach (field f in fields)
            {
                node = xd.CreateNode(XmlNodeType.Element, "field", "");
                itemNode.AppendChild(node);
                f.ToXML(ref xd, ref node);
            }
        }

        /// <summary>
        /// Reads child elements by name and skips unknown ones. Numbers or bools that fail to parse
        /// keep their earlier values, and the old "CassetteMicrowriterMarkII" type is renamed to
        /// "PrintMate".
        /// </summary>
        public override void FromXML(XmlNode itemNode)
        {
            base.FromXML(itemNode);

            field f;

            foreach (XmlNode node in itemNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "deviceType":
                        deviceType = node.InnerText;
                        if (deviceType == "CassetteMicrowriterMarkII")
                            deviceType = "PrintMate";
                        break;
                    case "defaultPrinter":
                        defaultPrinter = node.InnerText;
                        break;
                    case "talverioObjectType":
                        talverioObjectType = Item.ConvertIDToNames(node.InnerText);
                        break;
                    case "talverioid":
                        talveRioID = Item.ConvertIDToNames(node.InnerText);
                        break;
                    case "talverioparentid":
                        talveRioParentID = Item.ConvertIDToNames(node.InnerText);
                        break;
                    case "sendToTalverio":
                        try
                        {
                            sendToTalverio = bool.Parse(node.InnerText);
                        }
                        catch { }
                        break;
                    case "group":
                        group = node.InnerText;
                        break;
                    case "groupOrder":
                        try
                        {
                            groupOrder = int.Parse(node.InnerText);
                        }
                        catch { }
                        break;
                    case "gridSpacing":
                        try
                        {
                            gridSpacing = int.Parse(node.InnerText);
                        }
                        catch { }
                        break;
                    case "gridSnap":
                        try
                        {
                            gridSnap = int.Parse(node.InnerText);
                        }
                        catch { }
                        break;
                    case "yflip":
                        try
                        {
                            yFlip = bool.Parse(node.InnerText);
                        }
                        catch { }
                        break;
                    case "page":
                        page.FromXML(node);
                        break;
                    case "field":
                        // The field class depends on DeviceType at the moment this element is
                        // read, so fields that come before deviceType, or that have an unknown
                        // type, are skipped. Fields are appended to the existing collection, which
                        // is not cleared here.
                        f = null;
                        switch (DeviceType)
                        {
                            case "CassetteMicrowriter":
                            case "SlideOnDemandLaserwriter":
                            case "SlideMicrowriter":
                                f = new mwField();
                                break;
                            case "SlideLaserwriter":
                            case "PrintMate":
                            case "CassetteMicrowriterMarkII":
                            case "WindowsPrinter":
                            case "SlideMate":
                                f = new lblField();
                                break;

                        }
                        if (f != null)
                        {
                            // The field joins the collection and gets templateID before its own
                            // FromXML runs.
                            fields.Add(f);
                            f.templateID = id;
                            f.FromXML(node);
                        }
                        break;
                }
            }// loop
            // Called only after every child element has been read, so overrides see the full page
            // and field set.
            InitPage();
            
        }

        public virtual void InitPage()
        {

        }

        

        /// <summary>
        /// Unless forced, asks the config table whether the template data has changed, passing the
        /// creation time of XMLFile in ticks; that call may also set sync through the ref. It
        /// returns true only when database data was written to XMLSyncFile, not to XMLFile.
        /// </summary>
        public static bool Sync( bool force)
        {
            bool sync = force;

            // If HasChanged returns true but leaves sync false, the method goes on and returns
            // false at the end.
            if (!sync)
                if (!newDB.tableConfig.HasChanged(newDB.tableConfig.DATA_TYPE_TEMPLATE, File.GetCreationTime(XMLFile).Ticks, ref sync))
                    return false;

            if (sync)
            {
                string config = "";
                if (newDB.tableConfig.GetData(newDB.tableConfig.DATA_TYPE_TEMPLATE, ref config))
                {
                    System.Text.UTF8Encoding utf8 = new UTF8Encoding();
                    // GetBytes writes the UTF-8 text with no byte-order mark.
                    File.WriteAllBytes(Template.XMLSyncFile, utf8.GetBytes(config));
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// In the talverio version, saving is refused unless this monitor holds the table lock, so
        /// two admin sessions cannot overwrite each other's templates in the shared database. The
        /// file is written before the database copy, and the database gets the same XML text.
        /// </summary>
        static public void SaveAll()
        {
            
            if (Version.Vers == "talverio")
            {
                if (!newDB.tableInfo.IsLockedByThisMoniter(Moniter.thisMoniter.id))
                {
                    string msg = "Invalid Admin session - please log off.";
                    MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            

            // Rebuilds the whole file from list: a "templates" root with one "template" element
            // per entry, the same element name LoadAll searches for.
            XmlDocument xd = new XmlDocument();
            xd.PreserveWhitespace = true;
            XmlNode newnode = xd.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?", "");
            xd.AppendChild(newnode);

            XmlNode rootNode = xd.CreateNode(XmlNodeType.Element, "templates", "");
            xd.AppendChild(rootNode);
            XmlNode itemNode;
            foreach (Template ctemplate in list)
            {
                itemNode = xd.CreateNode(XmlNodeType.Element, "template", "");
                rootNode.AppendChild(itemNode);
                ctemplate.ToXML(ref xd, ref itemNode);
            }
            // Replaces XMLFile completely, so templates missing from list disappear from disk.
            xd.Save(XMLFile);

            if (Version.Vers == "talverio")
            newDB.tableConfig.SetData(newDB.tableConfig.DATA_TYPE_TEMPLATE, xd.OuterXml);
            
        }

        /// <summary>
        /// Serializes only this template, with a "template" root element.
        /// </summary>
        public string ToXMLString()
        {
            XmlDocument xd = new XmlDocument();
            xd.PreserveWhitespace = true;
            XmlNode node = xd.CreateNode(XmlNodeType.Element, "template", "");
            xd.AppendChild(node);
            ToXML(ref xd, ref node);
            return xd.OuterXml;
        }
        /// <summary>
        /// Applies the XML only when it contains exactly one "template" element; otherwise nothing
        /// changes. Malformed XML throws from LoadXml.
        /// </summary>
        public void FromXMLString(string xml)
        {
            XmlDocument xd = new XmlDocument();
            xd.PreserveWhitespace = true;
            xd.LoadXml(xml);
            XmlNodeList nlist = xd.GetElementsByTagName("template");
            if (nlist.Count == 1)
            {
                FromXML(nlist[0]);
                
            }
        }


        /// <summary>
        /// Rebuilds list from XMLFile. The handlers of the old templates are removed first so they
        /// stop painting and getting mouse events; the new templates' constructors attach their
        /// own. A missing file leaves list empty.
        /// </summary>
        static public void LoadAll()
        {
            loading = true;
            if (panel != null)
            {
                foreach (Template old in list)
                {
                    panel.Paint -= new PaintEventHandler(old.panel_Paint);
                    panel.MouseMove -= new MouseEventHandler(old.panel_MouseMove);
                    panel.MouseDown -= new MouseEventHandler(old.panel_MouseDown);
                    panel.MouseUp -= new MouseEventHandler(old.panel_MouseUp);
                }
            }
            list.Clear();
            if (File.Exists(XMLFile))
            {

                try
                {
                    XmlDocument xd = new XmlDocument();
                    xd.PreserveWhitespace = true;
                    xd.Load(XMLFile);

                    XmlNodeList nlist = xd.GetElementsByTagName("template");

                    string type;
                    Template template;
                    foreach (XmlNode node in nlist)
                    {
                        type = "";
                        // Only the first deviceType child is used to pick the subclass before the
                        // full FromXML parse.
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            if (node2.Name == "deviceType")
                            {
                                type = node2.InnerText;
                                break;
                            }
                        }
                        if (type == "CassetteMicrowriterMarkII")
                            type = "PrintMate";
                        
                        template = CreateTemplate(type);
                        if (template != null)
                        {
                            // Added to list before FromXML. An exception on a later template keeps
                            // the ones already loaded and stops the loop, since the catch ends it.
                            list.Add(template);
                            template.FromXML(node);
                        }
                        
                    }
                }
                catch (Exception)
                {
                }
            }
            loading = false;
        }

        #endregion

        #region printing stuff
        /// <summary>
        /// Queries WMI Win32_Printer for an exact, case-sensitive name match and invokes
        /// setDefaultPrinter on it. It returns true once the call is made, whatever result that
        /// method returns, and false if no printer matches.
        /// </summary>
        public bool SetAsDefaultPrinter(string printerName)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");

            foreach (ManagementObject printer in searcher.Get())
            {
                if (printer != null)
                {
                    if (printer["name"].ToString() == printerName)
                    {
                        printer.InvokeMethod("setDefaultPrinter", null);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the name of the first printer whose WMI Default property is true, or an empty
        /// string if none is.
        /// </summary>
        public string GetDefaultPrinter()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");

            bool def = false;
            foreach (ManagementObject printer in searcher.Get())
            {
                if (printer != null)
                {
                    def = (bool)printer["Default"];
                    if (def)
                        return printer["name"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// The overloads pass their values down, so the one-argument form ends up calling the
        /// three-argument form with 0 for both offsets; the base three-argument version is empty.
        /// </summary>
        public virtual void InvalidateField(lblField fld)
        {
            InvalidateField(fld, 0);
        }

        public virtual void InvalidateField(lblField fld, int clr)
        {
            InvalidateField(fld, clr, clr);
        }

        public virtual void InvalidateField(lblField fld, int clrx, int clry)
        {
        }
        #endregion
    }
}
