/*
 * Windows Forms screen for editing label templates and their fields. The template being edited is
 * held in the static ObjectCollections.Template.currentTemplate, which the edit handlers read and
 * change. Init must run first: it creates the field toolbar buttons and fills tvTemplates from the
 * template list, either flat or as root, group and template nodes when Version.Vers selects
 * grouping. Selecting a template node runs SetCurrent, which loads the template grid, rebuilds the
 * field toolbar and calls UpdateFieldList to sort fields into Normal, Barcode and Auto nodes.
 * Selecting a field shows it in pgField. Toolbar handlers dispatch on button Text, change the
 * shared objects, then call Redraw, and they persist through Save on edits or SaveAll when the
 * control is left or closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using ObjectCollections;
using Size = System.Drawing.Size;

namespace ObjectEditors
{
    /// <summary>
    /// Screen for configuring label templates and their fields.
    /// </summary>
    public class ConfigureTemplateControl : BaseFunctionScreen
    {        
        /// <summary>
        /// Tag strings that mark each tvTemplates node kind. Handlers compare Tag.ToString()
        /// against them, so a node added to tvTemplates without one of these Tags falls through
        /// every case. The root kind exists only in the grouped layout that Init builds.
        /// </summary>
        public const string TREE_TAG_ROOT = "root";
        public const string TREE_TAG_GROUP = "group";
        public const string TREE_TAG_TEMPLATE = "template";

        public const string AUTO_STRING = "---------- Auto's ---------";   

        #region Private variables
        private System.Windows.Forms.GroupBox grpFields;
        private GroupBox grpTemplates;
        private ToolStrip tsTemplates;
        private ToolStripButton tsbTemplatesAdd;
        private ToolStripButton tsbTemplatesRemove;
        private ToolStripButton tsbTemplatesPrint;
        private ToolStrip tsFields;
        private PropertyGrid pgField;
        private SplitContainer splitContainer1;

        private SplitContainer splitContainer3;
        private SplitContainer splitContainer4;
        private TreeView tvTemplates;
        private ToolStripButton tsbTemplatesUp;
        private ToolStripButton tsbTemplatesDown;
        private Panel pnlDrawArea;
        private SplitContainer splitTemplates;
        private PropertyGrid pgTemplate;
        private TreeView tvFields;
        private ToolStrip tsDraw;
        private ToolStripTextBox tbGridResolution;
        private ToolStripTextBox tbGridSnapResolution;
        private ToolStripComboBox tscbZoom;
        private Panel pnlLayout;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbPreview;
        private ToolStripButton tsbInsertImage;
        private ToolStripLabel toolStripLabel1;
        private ToolStripLabel toolStripLabel2;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel toolStripLabel3;
        private ToolStripButton tsbExport;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton tsbImport;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Public variables
        /// <summary>
        /// Toolbar buttons that LoadButtons creates during Init. They stay null until then, and
        /// SetCurrent adds them to the strips, so SetCurrent depends on Init having run first.
        /// </summary>
        public ToolStripButton tsbTemplatesPage = null;
        //
        public ToolStripButton tsbFieldsAdd = null;
        public ToolStripButton tsbFieldsRemove = null;
        public ToolStripButton tsbFieldsOrder = null;
        public ToolStripButton tsbFieldsUp = null;
        public ToolStripButton tsbFieldsDown = null;        
        public ToolStripDropDownButton tsddbFieldsLength = null;
        public ToolStripDropDownButton tsddbFieldsUse = null;
        public ToolStripButton tsbFieldsCode = null;
        public ToolStripButton tsbFieldsAuto = null;
                
        public ToolStripDropDownButton tsddbCassetteJustify = null;
        public ToolStripDropDownButton tsddbCassetteFontSize = null;
        public ToolStripDropDownButton tsddbCassettePosition = null;

        public ToolStripDropDownButton tsddbSlideJustify = null;
        public ToolStripDropDownButton tsddbSlideFontSize = null;
        public ToolStripDropDownButton tsddbSlidePosition = null;

        public bool regenerateFieldButtons = false;
        
        #endregion

        #region Public methods
        /// <summary>
        /// ConfigureTemplateControl constructor.
        /// </summary>
        public ConfigureTemplateControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Mono draws a Transparent strip black, under the black button texts.
            if (Type.GetType("Mono.Runtime") != null)
                tsDraw.BackColor = tsFields.BackColor = tsTemplates.BackColor = SystemColors.Control;

            //specific to talverio
            ObjectCollections.field.propertyGrid = pgField;
            // Template Up and Down reorder within groups, and groups exist only for talverio, so
            // the buttons are removed otherwise.
            if (ObjectCollections.Version.Vers != "talverio")
            {
                tsTemplates.Items.Remove(tsbTemplatesUp);
                tsTemplates.Items.Remove(tsbTemplatesDown);
            }

        }

        /// <summary>
        /// Create a new ToolStrip Button
        /// </summary>
        /// <param name="tsb"></param>
        /// <param name="text"></param>
        /// <param name="image"></param>
        public void LoadButton(ref ToolStripButton tsb, string text, string image)
        {            
            // An empty image name gives a text-only button. Otherwise the image is loaded from
            // Common.myConstants.folderImages joined directly to the name, e.g. the folder
            // followed by "Add16.png". Because tsb is passed by ref, the caller's field receives
            // the new instance.
            if (image != "")
                tsb = new ToolStripButton(text, Image.FromFile(Common.myConstants.folderImages + image));
            else
                tsb = new ToolStripButton(text);
            tsb.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            tsb.TextImageRelation = TextImageRelation.ImageAboveText;
            tsb.Text = text;
        }

        /// <summary>
        /// Create a new ToolStrip DropDown Button
        /// </summary>
        /// <param name="tsddb"></param>
        /// <param name="tsdd"></param>
        /// <param name="text"></param>
        public ToolStripDropDownButton LoadDropDownButton(ref ToolStripDropDownButton tsddb, ToolStripDropDown tsdd, string text)
        {
            // Assigns the caller's field through ref and also returns the same instance, so either
            // can be used. The given drop-down becomes the button's menu.
            tsddb = new ToolStripDropDownButton(text);
            tsddb.DropDown = tsdd;
            tsddb.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            tsddb.TextImageRelation = TextImageRelation.ImageAboveText;
            tsddb.Text = text;
            return tsddb;
        }

        /// <summary>
        /// Builds the field toolbar buttons and syncs the zoom box. Their Text values are the keys
        /// that tsFields_ItemClicked and tsTemplates_ItemClicked switch on, so renaming a label
        /// changes which case runs for it.
        /// </summary>
        public void LoadButtons()
        {
            // The Page button exists only for talverio. SetCurrent adds it to the toolbar for
            // label templates only.
            if (ObjectCollections.Version.Vers == "talverio")
                LoadButton(ref tsbTemplatesPage, "Page", "page16.png");

            LoadButton(ref tsbFieldsAdd, "Add", "Add16.png");
            LoadButton(ref tsbFieldsRemove, "Remove", "remove16.png");
            LoadButton(ref tsbFieldsOrder, "Autos", "order16.png");
            LoadButton(ref tsbFieldsUp, "Up", "up16.png");
            LoadButton(ref tsbFieldsDown, "Down", "down16.png");
            
            // Template.zoom is a factor while the combo lists percentages, so 2.0 becomes 200 and
            // selects "200%". When the selection changes, tscbZoom_SelectedIndexChanged parses
            // that text back into the same factor.
            float z = ObjectCollections.Template.zoom;
            z = z * 100;
            tscbZoom.SelectedItem = z.ToString() + "%";
        }


        private void position_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripDropDownMenu menu = (ToolStripDropDownMenu)sender;
            ToolStripDropDownButton tsddb = null;
            if (menu.Text == "Cassette")
                tsddb = tsddbCassettePosition;
            else
                tsddb = tsddbSlidePosition;
            switch (e.ClickedItem.Text)
            {
                case "KeepWithLast":
                    break;
                case "StartNewLine":
                    break;
            }
        }

        private void dropDown_DropDownClosed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears the main button bar kept by the base screen and puts a single save-and-log-off
        /// button on it, with its image taken from the shared image folder.
        /// </summary>
        public void DrawMainButtons()
        {
            ClearButtons();
            AddButton("Save and LogOff", Common.myConstants.folderImages + "exitAndSave32.png");
        }
              
        /// <summary>
        /// The button (only one in this context) has been pressed
        /// </summary>
        /// <param name="button"></param>
        public override void ButtonClicked(ToolStripButton button)
        {
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Runs setup in a fixed order. The buttons come first so SetCurrent can later add them,
        /// then the template view panel, then the tree rebuilt from the list that Template.LoadAll
        /// fills. Clearing tvTemplates before rebuilding keeps a repeated Init from duplicating
        /// nodes.
        /// </summary>
        public override void Init()
        {
            LoadButtons();
            DrawMainButtons();
            ObjectCollections.Template.InitViewArea(pnlLayout);

            tvTemplates.Nodes.Clear();
            // Fits the template tree and grid under the template toolbar before nodes are added.
            ResizeTemplatesList();
            ObjectCollections.Template.LoadAll();

            // The grouped layout is a Groups root, then group nodes, then template nodes. With no
            // templates at all only the root is shown, and the method returns before ExpandAll.
            if (ObjectCollections.Version.Vers == "talverio")
            {
                TreeNode tn = new TreeNode("Groups");
                tn.Tag = (object)TREE_TAG_ROOT;
                tvTemplates.Nodes.Add(tn);

                if (ObjectCollections.Template.list.Count == 0)
                    return;
                ArrayList groups = new ArrayList(ObjectCollections.Template.GetGroups());
                // Group names are sorted with the default string comparer. Templates inside a
                // group keep the order GetGroupsTemplates returns.
                groups.Sort();
                foreach (string s in groups)
                {
                    TreeNode tngrp = new TreeNode(s);
                    tngrp.Tag = (object)TREE_TAG_GROUP;
                    tn.Nodes.Add(tngrp);
                    string[] templates = ObjectCollections.Template.GetGroupsTemplates(s);
                    if (templates != null && templates.Length > 0)
                    {
                        foreach (string t in templates)
                        {
                            string name = t;
                            TreeNode tn3 = new TreeNode(name);
                            tn3.Tag = (object)TREE_TAG_TEMPLATE;
                            tngrp.Nodes.Add(tn3);
                        }
                    }
                }
            }
            else
            {
                // In the flat layout each template is a root node. The node whose name matches
                // currentTemplate is selected, which raises AfterSelect and so runs SetCurrent for
                // that template again.
                if (ObjectCollections.Template.list.Count > 0)
                {
                    foreach (string s in ObjectCollections.Template.list.GetAllNames())
                    {
                        string name = s;
                        TreeNode tn3 = new TreeNode(name);
                        tn3.Tag = (object)TREE_TAG_TEMPLATE;
                        tvTemplates.Nodes.Add(tn3);
                        if (ObjectCollections.Template.currentTemplate != null)
                        {
                            if (ObjectCollections.Template.currentTemplate.Name == name)
                            tvTemplates.SelectedNode = tn3;
                        }
                    }
                }
            }
            tvTemplates.ExpandAll();
        }

        /// <summary>
        /// Only acts when a template is current. In the flat layout it sets width_px and height_px
        /// from the DeviceType and repaints Template.panel. Device types not listed keep their size
        /// and are not repainted here.
        /// </summary>
        public void SetViewPanelSize()
        {
            if (ObjectCollections.Template.currentTemplate == null)
                return;
            // For talverio the pixel size is not recomputed here, only repainted.
            if (ObjectCollections.Version.Vers != "talverio")
            {
                switch (ObjectCollections.Template.currentTemplate.DeviceType)
                {
                    case "PrintMate":
                        {
                            // Integer arithmetic: 108 * 3 / 2 is 162 pixels wide by 39 high. The
                            // next group gets 100 * 3 / 2 = 150 by 72 * 3 / 2 = 108, and the last
                            // group 300 by 300.
                            ObjectCollections.Template.currentTemplate.width_px = 108 * 3 / 2;
                            ObjectCollections.Template.currentTemplate.height_px = 39;
                            ObjectCollections.Template.panel.Invalidate();
                            break;
                        }
                    case "SlideLaserwriter":
                    case "WindowsPrinter":
                        {
                            ObjectCollections.Template.currentTemplate.width_px = 100 * 3 / 2;
                            ObjectCollections.Template.currentTemplate.height_px = 72 * 3 / 2;
                            ObjectCollections.Template.panel.Invalidate();
                            break;
                        }

                    case "SlideMate":
                        {
                            ObjectCollections.Template.currentTemplate.width_px = 300;
                            ObjectCollections.Template.currentTemplate.height_px = 300;
                            ObjectCollections.Template.panel.Invalidate();
                            break;
                        }
                }
            }
            else
            {
                ObjectCollections.Template.panel.Invalidate();
            }
        }

        /// <summary>
        /// The single repaint entry point that handlers call after edits. Because it forwards to
        /// SetViewPanelSize, each repaint in the flat layout also resets the pixel size for the
        /// listed device types.
        /// </summary>
        public void Redraw()
        {
            SetViewPanelSize();
        }

        /// <summary>
        /// Looks up the template named by the selected tvTemplates node and casts it to mwTemplate
        /// or lblTemplate according to DeviceType. No selection, no template of that name, or a
        /// DeviceType in neither list gives null. SetCurrent and the field Add case assign the
        /// result to currentTemplate, so a null here clears the current template.
        /// </summary>
        public Template GetTemplate()
        {
            TreeNode tn = tvTemplates.SelectedNode;
            if (tn != null)
            {
                Template t = Template.Get(tn.Text);
                if (t != null)
                {
                    switch (t.DeviceType)
                    {
                        case "CassetteMicrowriter":
                        case "SlideOnDemandLaserwriter":
                        case "SlideMicrowriter":                        
                            return (mwTemplate)t;
                        case "PrintMate":
                        case "WindowsPrinter":
                        case "SlideLaserwriter":
                        case "SlideMate":                        
                            return (lblTemplate)t;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the selected node's Tag only when its runtime type is exactly lblField or
        /// mwField. The Normal, Barcode and Auto category nodes carry no Tag and give null, and so
        /// would a subclass of either type.
        /// </summary>
        public field GetField()
        {
            TreeNode tn = tvFields.SelectedNode;
            if ((tn != null) && (tn.Tag != null) && ((tn.Tag.GetType() == typeof(lblField) || (tn.Tag.GetType() == typeof(mwField)))))
                return (field)tn.Tag;
            else
                return null;
        }


        /// <summary>
        /// The buttons on the main drawing area have been pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsTemplates_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Dispatch is by the clicked button's Text. The designer's Add, Remove, Up, Down and
            // Print buttons and the Page button from LoadButtons are told apart only by their
            // labels. Export and Import match no case here and act through their own Click
            // handlers.
            ToolStripButton tsb = (ToolStripButton)e.ClickedItem;

            switch (tsb.Text)
            {
                case "Up":
                    {
                        TreeNode tn = tvTemplates.SelectedNode;
                        if (tn != null)
                        {
                            if (tn.Tag.ToString() == TREE_TAG_TEMPLATE)
                            {
                                // Moves the template up one place in its group. Swap exchanges
                                // groupOrder i with i - 1 in the data, and the node is reinserted
                                // at index i - 1, so order 2 moves to index 1. Tree position and
                                // groupOrder must stay in step for this to work, and a template at
                                // 0 stays put. currentTemplate is the selected node's template
                                // because selecting it ran SetCurrent.
                                int i = ObjectCollections.Template.currentTemplate.groupOrder;
                                if (i > 0)
                                {
                                    ObjectCollections.Template.currentTemplate.Swap(i - 1);
                                    TreeNode tnP = tn.Parent;
                                    tnP.Nodes.Remove(tn);
                                    tnP.Nodes.Insert(i - 1, tn);
                                    tvTemplates.SelectedNode = tn;
                                }
                            }
                        }
                        break;
                    }
                case "Down":
                    {
                        TreeNode tn = tvTemplates.SelectedNode;
                        if (tn != null)
                        {
                            if (tn.Tag.ToString() == TREE_TAG_TEMPLATE)
                            {
                                // cnt counts the group's templates, so the last one (i = cnt - 1)
                                // cannot move down. Otherwise groupOrder is swapped with i + 1 and
                                // the node is reinserted at that index; for example i = 1 in a
                                // group of 3 moves to 2.
                                int cnt = tn.Parent.Nodes.Count;
                                int i = ObjectCollections.Template.currentTemplate.groupOrder;
                                if (i < cnt - 1)
                                {
                                    ObjectCollections.Template.currentTemplate.Swap(i + 1);
                                    TreeNode tnP = tn.Parent;
                                    tnP.Nodes.Remove(tn);
                                    tnP.Nodes.Insert(i + 1, tn);
                                    tvTemplates.SelectedNode = tn;
                                }
                            }
                        }
                        break;
                    }
                case "Remove":
                    {
                        TreeNode tn = tvTemplates.SelectedNode;
                        if (tn != null)
                        {
                            switch (tn.Tag.ToString())
                            {
                                case TREE_TAG_GROUP:
                                    {
                                        // A group counts as non-empty when GetNextGroupOrder
                                        // returns more than 0 for its name. Only an empty group's
                                        // node is removed, and nothing besides that tree node is
                                        // changed for the group here.
                                        if (ObjectCollections.Template.GetNextGroupOrder(tn.Text) > 0)
                                        {
                                            string msg1 = "Group is not empty!";
                                            MessageBox.Show(msg1, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        else
                                        {
                                            tvTemplates.Nodes.Remove(tn);
                                        }
                                        break;
                                    }
                                case TREE_TAG_TEMPLATE:
                                    {
                                        string msg = "Remove template: " + tn.Text + "?";
                                        if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                        {
                                            // Removal acts on currentTemplate, which is the
                                            // selected node's template because SetCurrent ran when
                                            // it was selected. After the template leaves the list
                                            // and the tree, currentTemplate is cleared, and the
                                            // following Redraw does nothing since no template is
                                            // current.
                                            if (ObjectCollections.Template.currentTemplate != null)
                                            {
                                                ObjectCollections.Template.list.Remove(ObjectCollections.Template.currentTemplate);
                                                tvTemplates.Nodes.Remove(tn);
                                                ObjectCollections.Template.currentTemplate = null;
                                                Redraw();
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                        break;
                    }

                case "Print":
                    if (ObjectCollections.Template.currentTemplate != null)
                    {
                        // Copies the field values into item values, fetches an item record,
                        // converts its IDs to names and adds the template name under "Template"
                        // before printing. doPrint reports success as 0; codes 1 and 2 map to the
                        // printer and label-creation messages below.
                        ObjectCollections.Template.currentTemplate.UpdateFieldToItemValues();
                        Common.itemVal item = ObjectCollections.Item.GetRecord();
                        ObjectCollections.Item.ConvertIDToNames(item);
                        item.Add("Template", ObjectCollections.Template.currentTemplate.Name);
                        int ret = ObjectCollections.Template.currentTemplate.doPrint(item, false);
                        if (ret != 0)
                        {
                            string msg = "";
                            switch (ret)
                            {
                                case 1:
                                    {
                                        msg = "Error! Printer error";
                                        break;
                                    }
                                case 2:
                                    {
                                        msg = "Error! Could not create label";
                                        break;
                                    }
                            }
                            MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    break;
                case "Page":
                    if (ObjectCollections.Template.currentTemplate != null)
                    {
                        // EditLabelPage receives currentTemplate by ref, so the dialog can replace
                        // the static reference itself. The template is saved and redrawn only when
                        // the dialog returns OK.
                        EditLabelPage elp = new EditLabelPage(ref ObjectCollections.Template.currentTemplate);
                        if (elp.ShowDialog() == DialogResult.OK)
                        {
                            ObjectCollections.Template.currentTemplate.Save();
                            Redraw();
                        }
                    }
                    break;
                case "Add":
                    
                    //only if talverio:
                    if (ObjectCollections.Version.Vers != "talverio")
                    {
                        // In the flat layout a new template always goes at the tree root with an
                        // empty group name.
                        AddNewTemplate(tvTemplates.Nodes, "");
                        return;
                    }

                    TreeNode tntm = tvTemplates.SelectedNode;
                    if (tntm == null)
                        return;
                    // In the grouped layout the selected node decides what happens. The root adds
                    // a group, a group adds a template inside it, and a template node does
                    // nothing.
                    switch (tntm.Tag.ToString())
                    {
                        case TREE_TAG_ROOT:
                        {
                            //add new group
                            getString objGetString = new getString();
                            objGetString.Text = "Enter group name";
                            if (objGetString.ShowDialog() == DialogResult.OK)
                            {
                                // The name is added only when IsGroupUnique accepts it; a rejected
                                // name closes without a message. The new group goes under the
                                // single root Nodes[0] and is selected, and nothing besides the
                                // tree node is stored for it here.
                                if (ObjectCollections.Template.IsGroupUnique(objGetString.txtString.Text))
                                {
                                    TreeNode tn = new TreeNode(objGetString.txtString.Text);
                                    tn.Tag = (object)TREE_TAG_GROUP;
                                    tvTemplates.Nodes[0].Nodes.Add(tn);
                                    tvTemplates.SelectedNode = tn;
                                }
                            }
                            break;
                        }
                        case TREE_TAG_GROUP:
                        {
                            string group = tntm.Text;
                            AddNewTemplate(tntm.Nodes, group);
                            break;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Asks NewTemplate for a name and device type and rejects a name already in Template.list.
        /// It then builds the object through CreateTemplate, fills it, adds a node under the given
        /// collection and selects that node. Cancel, or a null from CreateTemplate, leaves the list
        /// and tree unchanged.
        /// </summary>
        public void AddNewTemplate(TreeNodeCollection nodes, string group)
        {
            NewTemplate nt = new NewTemplate();

            if (nt.ShowDialog() == DialogResult.OK)
            {
                string name = ((NewTemplate)nt).name;
                if (ObjectCollections.Template.list.NameExists(name))
                {
                    MessageBox.Show("Template: " + name + " already created!");
                    return;
                }

                ObjectCollections.Template t = ObjectCollections.Template.CreateTemplate(nt.type);
                if (t != null)
                {
                    // A base template is copied by writing it to XML and reading that into the new
                    // object. Name, id, group and groupOrder are assigned later, so the values
                    // that came from the copied XML are replaced.
                    if (((NewTemplate)nt).basedOnTemplateName != "")
                    {
                        Template template = (Template)ObjectCollections.Template.list.FromName(((NewTemplate)nt).basedOnTemplateName);
                        if (template != null)
                        {
                            string xmlString = template.ToXMLString();
                            t.FromXMLString(xmlString);
                        }
                    }
                    else
                    {
                        // With no base template the device type is set directly and given a
                        // default size in millimetres, width then height, e.g. 28.0 by 7.5. The
                        // last device type is sized in pixels instead, at 300 by 300.
                        t.DeviceType = nt.type;
                        switch (nt.type)
                        {
                            case "CassetteMicrowriter":
                            case "SlideLaserwriter":
                                {
                                    t.width_mm = 28.0f;
                                    t.height_mm = 7.5f;
                                    break;
                                }
                            case "SlideOnDemandLaserwriter":
                            case "SlideMicrowriter":
                                {
                                    t.width_mm = 25.0f;
                                    t.height_mm = 18.0f;
                                    break;
                                }

                            case "PrintMate":
                            case "WindowsPrinter":
                                {
                                    t.width_mm = 60.0f;
                                    t.height_mm = 29.0f;
                                    break;
                                }
                            case "SlideMate":
                                {
                                    t.width_px = 300;
                                    t.height_px = 300;
                                    break;
                                }
                        }
                    }

                    TreeNode tn = new TreeNode(name);
                    tn.Tag = (object)TREE_TAG_TEMPLATE;
                    nodes.Add(tn);

                    // t joins the list before its id, name, group and order are set. groupOrder
                    // ends up one below what GetNextGroupOrder(group) returns at that moment, so 3
                    // becomes 2.
                    ObjectCollections.Template.list.Add(t);
                    t.id = ObjectCollections.Template.list.GetNextID();
                    t.Name = name;
                    t.group = group;
                    t.groupOrder = ObjectCollections.Template.GetNextGroupOrder(group);
                    t.groupOrder--;
                    // Saved before the node is selected. Setting SelectedNode raises AfterSelect,
                    // and SetCurrent finds the template again through Template.Get by the node
                    // text, so the name must already be set on t.
                    t.Save();
                    tvTemplates.SelectedNode = tn;
                }
            }
        }

        /// <summary>
        /// The buttons on the fields tabstripe are clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsFields_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Dispatch is by the Text given in LoadButtons. The separator that SetCurrent adds has
            // no Text and matches no case.
            switch (e.ClickedItem.Text)
            {
                case "Autos":
                {
                    if (ObjectCollections.Template.currentTemplate == null)
                        return;
                    // EditAutos opens only when the template has auto fields. The list is then
                    // rebuilt so any changed order shows.
                    ArrayList autoFieldNames = ObjectCollections.Template.currentTemplate.GetAutoFields();
                    if (autoFieldNames.Count > 0)
                    {
                        EditAutos ea = new EditAutos(autoFieldNames);
                        ea.ShowDialog();
                        UpdateFieldList();
                    }

                    break;
                }
                case "Up":
                {
                    if (ObjectCollections.Template.currentTemplate == null)
                        return;

                    if (tvFields.SelectedNode != null)
                    {
                        if (tvFields.SelectedNode.PrevNode != null)
                        {
                            // Swaps fieldOrder with the previous sibling and rebuilds the list,
                            // which sorts by fieldOrder, so orders 1 and 2 trade places. A
                            // category node has no Tag, so the cast yields null and reading
                            // fieldOrder throws; the empty catch turns that into no change.
                            try
                            {
                                field f = (field)tvFields.SelectedNode.Tag;
                                field fb = (field)tvFields.SelectedNode.PrevNode.Tag;
                                int o = f.fieldOrder;
                                f.fieldOrder = fb.fieldOrder;
                                fb.fieldOrder = o;
                                UpdateFieldList();
                                Redraw();
                            }
                            catch { }

                        }
                    }
                    break;
                }
                case "Down":
                {
                    if (ObjectCollections.Template.currentTemplate == null)
                        return;

                    if (tvFields.SelectedNode != null)
                    {
                        if (tvFields.SelectedNode.NextNode != null)
                        {
                            // Same swap as Up, but with the next sibling. The last node in a
                            // category has no NextNode and does not move.
                            try
                            {
                                field f = (field)tvFields.SelectedNode.Tag;
                                field fb = (field)tvFields.SelectedNode.NextNode.Tag;
                                int o = f.fieldOrder;
                                f.fieldOrder = fb.fieldOrder;
                                fb.fieldOrder = o;
                                UpdateFieldList();
                                Redraw();
                            }
                            catch { }

                        }
                    }
                    break;
                }
                case "Remove":
                {
                    if (ObjectCollections.Template.currentTemplate != null)
                    {
                        ObjectCollections.field field = GetField();
                        if (field != null)
                        {
                            string msg = "Remove field: " + field.Name;
                            if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // Before anything is removed, every barcode field on the template
                                // is scanned for the placeholder "{" + itemID + "}" in its Data,
                                // e.g. "{7}" for item 7. A match blocks the removal with a
                                // warning, so no barcode is left pointing at a missing field.
                                foreach (ObjectCollections.field label in ObjectCollections.Template.currentTemplate.fields)
                                {
                                    if (label.Barcode.IsBarcode())
                                    {
                                        if (label.Barcode.Data.IndexOf("{" + field.itemID + "}") > -1)
                                        {
                                            msg = "Cannot remove field: " + field.Name + "\n\nThis field is being used in barcode field: " + label.Name;
                                            MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }
                                // The removal is saved immediately, and the tree node is dropped
                                // directly instead of rebuilding the list. The field grid is
                                // cleared because its object is no longer on the template.
                                ObjectCollections.Template.currentTemplate.Remove(field);
                                ObjectCollections.Template.currentTemplate.Save();
                                tvFields.SelectedNode.Remove();
                                pgField.SelectedObject = null;
                                Redraw();
                            }
                        }
                    }
                    break;
                }
                case "Add":
                    {
                    // currentTemplate is refreshed from the tree selection first. A cleared or
                    // unknown selection leaves it null, and then this case does nothing.
                    ObjectCollections.Template.currentTemplate = GetTemplate();
                    if (ObjectCollections.Template.currentTemplate != null)
                    {
                        SelectFromList sfl = new SelectFromList();
                        sfl.SetTitle("Select field");
                        sfl.SetData(ObjectCollections.Item.list.GetAllNames());
                        if (sfl.ShowDialog() == DialogResult.OK)
                        {
                            field f = null;
                            // The field class follows the template's DeviceType, in the same two
                            // groups that GetTemplate uses. A type in neither group leaves f null,
                            // and nothing is added.
                            switch (ObjectCollections.Template.currentTemplate.DeviceType)
                            {
                                case "CassetteMicrowriter":
                                case "SlideOnDemandLaserwriter":
                                case "SlideMicrowriter":
                                {
                                    ObjectCollections.mwField fld = new mwField();
                                    fld.id = ObjectCollections.Template.currentTemplate.fields.GetNextID();
                                    fld.Name = sfl.GetVal();
                                    fld.itemID = ObjectCollections.Item.list.GetID(fld.Name);
                                    // Using the current field count puts the new field last: with
                                    // 4 fields it gets order 4.
                                    fld.fieldOrder = ObjectCollections.Template.currentTemplate.fields.Count;
                                    f = fld;
                                    break;
                                }
                                case "PrintMate":
                                case "WindowsPrinter":
                                case "SlideLaserwriter":
                                case "SlideMate":
                                {
                                    lblField fld = new lblField();
                                    fld.id = ObjectCollections.Template.currentTemplate.fields.GetNextID();
                                    fld.Name = sfl.GetVal();
                                    fld.itemID = ObjectCollections.Item.list.GetID(fld.Name);
                                    fld.fieldOrder = ObjectCollections.Template.currentTemplate.fields.Count;
                                    fld.Text = fld.Name;
                                    // Label fields start below and to the right of the template
                                    // outline, stepped by 3 for each existing field so successive
                                    // new fields are offset. With 2 fields, Top is template Top +
                                    // Height + 9 and Left is template Left + 6.
                                    fld.Top = (float)(ObjectCollections.Template.currentTemplate.Top + ObjectCollections.Template.currentTemplate.Height + 3 + (ObjectCollections.Template.currentTemplate.fields.Count * 3));
                                    fld.Left = (float)(ObjectCollections.Template.currentTemplate.Left + (ObjectCollections.Template.currentTemplate.fields.Count * 3));
                                    f = fld;
                                    break;
                                }
                            }
                            if (f != null)
                            {
                                // The list is rebuilt, then the new field is found by name; this
                                // works because AddFieldsToNode sets each node's Name to its text.
                                // It is selected only on exactly one match, so a name already
                                // present on the template leaves the selection unchanged.
                                ObjectCollections.Template.currentTemplate.fields.Add(f);

                                UpdateFieldList();
                                TreeNode[] tns = tvFields.Nodes.Find(f.Name, true);
                                if (tns.Length == 1)
                                    tvFields.SelectedNode = tns[0];

                            }
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Reacts to one edited field property, identified by its grid label. Redraw and Save then
        /// run for every property, including a Name edit that was reverted.
        /// </summary>
        private void pgField_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            switch (e.ChangedItem.Label)
            {
                case "Name":
                {
                    string msg = "An Item name cannot be changed here!";
                    MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // The rename is undone by writing OldValue back, because the tree and the
                    // field lookups locate field nodes by this name.
                    field f = (field)pgField.SelectedObject;
                    f.Name = e.OldValue.ToString();
                break;
                }
                case "Font":
                    break;
                case "Auto":
                {
                    field fld = (field)pgField.SelectedObject;
                    // Turning Auto on creates an AutoInc once, copying the name and CharLength.
                    // Its Order is one above the highest Order among the other auto fields: others
                    // at 0 and 2 give 3, and no others gives -1 + 1 = 0. A field that already has
                    // an AutoInc keeps it.
                    if (fld.Auto == "Yes")
                    {
                        if (fld.ai == null)
                        {
                            fld.ai = new AutoInc();
                            fld.ai.name = fld.Name;
                            fld.ai.length = fld.CharLength;
                            int order = -1;
                            foreach (field f in ObjectCollections.Template.currentTemplate.fields)
                            {
                                if ((f.Auto == "Yes") && (f.ai != null) && (f != fld))
                                {
                                    if (f.ai.Order > order)
                                        order = f.ai.Order;
                                }
                            }
                            order++;
                            fld.ai.Order = order;
                        }
                    }
                    else
                    {
                        // Turning Auto off renumbers the fields in Nodes[0], which UpdateFieldList
                        // always fills with the Normal category, to their tree positions, and
                        // gives this field the next number. With 3 Normal nodes they become 0, 1
                        // and 2 and this field becomes 3, which places it last. Its AutoInc is
                        // then dropped.
                        TreeNode tnMain = tvFields.Nodes[0];
                        if (tnMain != null)
                        {
                            foreach (TreeNode tn in tnMain.Nodes)
                            {
                                field f = (field)tn.Tag;
                                if (f != null)
                                {
                                    //reset the field order
                                    f.fieldOrder = tn.Index;
                                }
                            }
                            fld.fieldOrder = tnMain.Nodes.Count;
                        }
                        fld.ai = null;
                    }
                    UpdateFieldList();
                    break;
                }
                case "CharLength":
                {
                    field fld = (field)pgField.SelectedObject;
                    // Keeps the AutoInc length in step with CharLength, but only while the field
                    // is an auto field that has one.
                    if (fld.Auto == "Yes")
                    {
                        if (fld.ai != null)
                            fld.ai.length = fld.CharLength;
                    }
                    break;
               }
            }
            Redraw();
            if (ObjectCollections.Template.currentTemplate != null)
                ObjectCollections.Template.currentTemplate.Save();
        }
        
        private void grpFields_Paint(object sender, PaintEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Places splitTemplates between the template toolbar and the bottom of the group box, 1
        /// pixel from the left and 3 pixels narrower than the client area. It runs from Init and on
        /// every resize of grpTemplates.
        /// </summary>
        public void ResizeTemplatesList()
        {
            splitTemplates.Left = 1;
            splitTemplates.Top = tsTemplates.Bottom;
            splitTemplates.Width = grpTemplates.ClientRectangle.Width - 3;
            splitTemplates.Height = grpTemplates.ClientRectangle.Bottom - tsTemplates.Bottom;

        }
        private void grpTemplates_Resize(object sender, EventArgs e)
        {
            ResizeTemplatesList();
        }

        private void tvTemplates_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
           
        }

        public void SetCurrent(TreeNode tn)
        {
                // The template comes from GetTemplate, which reads tvTemplates.SelectedNode. Both
                // property grids are cleared first so neither keeps showing objects from the
                // previous template.
                pgTemplate.SelectedObject = null;
                pgField.SelectedObject = null;
                ObjectCollections.Template.currentTemplate = GetTemplate();
            if (ObjectCollections.Template.currentTemplate != null)
            {
                // get the template grid settings into textboxes
                tbGridResolution.Text = ObjectCollections.Template.currentTemplate.gridSpacing.ToString();
                tbGridSnapResolution.Text = ObjectCollections.Template.currentTemplate.gridSnap.ToString();

                //remove regular buttons
                tsFields.Items.Clear();
                switch (ObjectCollections.Template.currentTemplate.DeviceType)
                {
                    case "CassetteMicrowriter":
                    case "SlideOnDemandLaserwriter":
                    case "SlideMicrowriter":
                    {
                        pgTemplate.SelectedObject = (mwTemplate)ObjectCollections.Template.currentTemplate;
                        tsTemplates.Items.Remove(tsbTemplatesPage);

                        tsFields.Items.Add(tsbFieldsAdd);
                        tsFields.Items.Add(tsbFieldsRemove);
                        tsFields.Items.Add(tsbFieldsUp);
                        tsFields.Items.Add(tsbFieldsDown);
                        tsFields.Items.Add(new ToolStripSeparator());
                        tsFields.Items.Add(tsbFieldsOrder);
                        // With the drawing toolbar disabled, grid spacing, snap, zoom and preview
                        // are unavailable while a template of this group is current.
                        tsDraw.Enabled = false;
                        break;
                    }
                    case "PrintMate":
                    case "WindowsPrinter":
                    case "SlideLaserwriter":
                    case "SlideMate":
                    {
                        pgTemplate.SelectedObject = (lblTemplate)ObjectCollections.Template.currentTemplate;

                        if (ObjectCollections.Version.Vers == "talverio")
                            tsTemplates.Items.Add(tsbTemplatesPage);

                        tsFields.Items.Add(tsbFieldsAdd);
                        tsFields.Items.Add(tsbFieldsRemove);
                        tsFields.Items.Add(tsbFieldsUp);
                        tsFields.Items.Add(tsbFieldsDown);
                        tsFields.Items.Add(new ToolStripSeparator());
                        tsFields.Items.Add(tsbFieldsOrder);
                        tsDraw.Enabled = true;

                            break;
                    }
                }
                // Redraw runs whether or not a template was found. It returns early when
                // currentTemplate is null.
                UpdateFieldList();
               }

            Redraw();
        }

        /// <summary>
        /// Moves the entries of fields into tn in ascending fieldOrder by repeatedly picking the
        /// minimum, so the caller's list is emptied. Only a strictly lower order replaces the pick,
        /// so ties keep list order: orders 2, 0, 0 add the first 0, then the second 0, then 2.
        /// </summary>
        public void AddFieldsToNode(TreeNode tn, ArrayList fields)
        {
            while (fields.Count > 0)
            {
                ObjectCollections.field p = (ObjectCollections.field)fields[0];  // first, but might not have lowest fieldOrder!
                int order = p.fieldOrder;
                foreach (ObjectCollections.field s in fields)  //sweep through all others
                {
                    if (s.fieldOrder < order)   // if this object's field order is lower
                    {
                        p = s;
                        order = s.fieldOrder;
                    }
                }
                TreeNode tnF = new TreeNode(p.Name);
                tnF.Name = tnF.Text; //for talverio sorting
                tnF.Tag = (object)p;
                tn.Nodes.Add(tnF);
                fields.Remove(p);
            }
        }

        /// <summary>
        /// Rebuilds tvFields as three categories added in a fixed order, Normal, Barcode and Auto,
        /// so Nodes[0] is always Normal. Normal holds non-barcode fields whose Auto is "No",
        /// Barcode holds every barcode field, and Auto holds non-barcode fields whose Auto is "Yes"
        /// and that have an AutoInc. Does nothing without a current template.
        /// </summary>
        public void UpdateFieldList()
        {
            if (ObjectCollections.Template.currentTemplate == null)
                return;
            // The selected node's text is kept so the same field can be selected again after the
            // rebuild.
            string tnn = "";
            if (tvFields.SelectedNode != null)
                tnn = tvFields.SelectedNode.Text;
            tvFields.Nodes.Clear();

            TreeNode tn;
            ArrayList list;

            tn = new TreeNode("Normal");            
            tvFields.Nodes.Add(tn);
            list = new ArrayList();
            foreach (ObjectCollections.field f in ObjectCollections.Template.currentTemplate.fields)
            {
                if (f != null)
                {
                    if ((f.Auto=="No") && (!f.Barcode.IsBarcode()))
                        list.Add(f);
                }
            }
            AddFieldsToNode(tn, list);

            tn = new TreeNode("Barcode");
            tvFields.Nodes.Add(tn);
            list.Clear();
            foreach (ObjectCollections.field f in ObjectCollections.Template.currentTemplate.fields)
            {
                if (f != null)
                {
                    if (f.Barcode.IsBarcode())
                        list.Add(f);
                }
            }
            AddFieldsToNode(tn, list);

            tn = new TreeNode("Auto");            
            tvFields.Nodes.Add(tn);
            list.Clear();
            foreach (ObjectCollections.field f in ObjectCollections.Template.currentTemplate.fields)
            {
                if (f.Auto == "Yes")
                {
                    if (f.ai == null)
                        f.Auto = "No";
                }
                if (f != null)
                {
                    if ((f.Auto == "Yes") && (!f.Barcode.IsBarcode()))
                        list.Add(f);
                }
            }

            // The Auto category is ordered by AutoInc Order using the same minimum-pick as
            // AddFieldsToNode, so Orders 1 and 0 add the 0 first.
            while (list.Count > 0)
            {
                ObjectCollections.field p = (ObjectCollections.field)list[0];  // first, but might not have lowest fieldOrder!
                int order = p.ai.Order;
                foreach (ObjectCollections.field s in list)  //sweep through all others
                {
                    if (s.ai != null)
                    {
                        if ((p.ai != null) && (s.ai.Order < order))   // if this object's field order is lower
                        {
                            p = s;
                            order = s.ai.Order;
                        }
                    }
                }
                TreeNode tnF = new TreeNode(p.Name);
                tnF.Name = tnF.Text; //for talverio sorting
                tnF.Tag = (object)p;
                tn.Nodes.Add(tnF);
                list.Remove(p);
            }

            // The earlier selection is restored by name with AfterSelect detached. This keeps
            // tvFields_AfterSelect from reassigning pgField.SelectedObject, which would move focus
            // and redraw through pgField_SelectedObjectsChanged.
            TreeNode[] tns = tvFields.Nodes.Find(tnn, true);
            if (tns.Length > 0)
            {
                tvFields.AfterSelect -= tvFields_AfterSelect;
                tvFields.SelectedNode = tns[0];
                tvFields.AfterSelect += tvFields_AfterSelect;
            }
            tvFields.ExpandAll();
        }

        #region Private methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose call, not when running
            // from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        private void pnlDrawArea_Paint(object sender, PaintEventArgs e)
        {

        }

        private void pnlLabel_Paint(object sender, PaintEventArgs e)
        {

        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureTemplateControl));
            grpFields = new GroupBox();
            splitContainer3 = new SplitContainer();
            splitContainer1 = new SplitContainer();
            tvFields = new TreeView();
            pgField = new PropertyGrid();
            tsDraw = new ToolStrip();
            toolStripLabel1 = new ToolStripLabel();
            tbGridResolution = new ToolStripTextBox();
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripLabel2 = new ToolStripLabel();
            tbGridSnapResolution = new ToolStripTextBox();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripLabel3 = new ToolStripLabel();
            tscbZoom = new ToolStripComboBox();
            tsbInsertImage = new ToolStripButton();
            tsbPreview = new ToolStripButton();
            pnlDrawArea = new Panel();
            pnlLayout = new Panel();
            tsFields = new ToolStrip();
            grpTemplates = new GroupBox();
            splitTemplates = new SplitContainer();
            tvTemplates = new TreeView();
            pgTemplate = new PropertyGrid();
            tsTemplates = new ToolStrip();
            tsbTemplatesAdd = new ToolStripButton();
            tsbTemplatesRemove = new ToolStripButton();
            tsbTemplatesUp = new ToolStripButton();
            tsbTemplatesDown = new ToolStripButton();
            tsbTemplatesPrint = new ToolStripButton();
            splitContainer4 = new SplitContainer();
            tsbExport = new ToolStripButton();
            tsbImport = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            grpFields.SuspendLayout();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            tsDraw.SuspendLayout();
            pnlDrawArea.SuspendLayout();
            grpTemplates.SuspendLayout();
            splitTemplates.Panel1.SuspendLayout();
            splitTemplates.Panel2.SuspendLayout();
            splitTemplates.SuspendLayout();
            tsTemplates.SuspendLayout();
            splitContainer4.Panel1.SuspendLayout();
            splitContainer4.Panel2.SuspendLayout();
            splitContainer4.SuspendLayout();
            SuspendLayout();
            // 
            // grpFields
            // 
            grpFields.BackColor = Color.Transparent;
            grpFields.Controls.Add(splitContainer3);
            grpFields.Controls.Add(tsFields);
            grpFields.Dock = DockStyle.Fill;
            grpFields.Location = new Point(0, 0);
            grpFields.Name = "grpFields";
            grpFields.Size = new Size(611, 534);
            grpFields.TabIndex = 20;
            grpFields.TabStop = false;
            grpFields.Text = "Fields";
            grpFields.Paint += grpFields_Paint;
            // 
            // splitContainer3
            // 
            splitContainer3.Dock = DockStyle.Fill;
            splitContainer3.Location = new Point(3, 16);
            splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            splitContainer3.Panel1.Controls.Add(splitContainer1);
            // 
            // splitContainer3.Panel2
            // 
            splitContainer3.Panel2.BackColor = Color.Transparent;
            splitContainer3.Panel2.Controls.Add(tsDraw);
            splitContainer3.Panel2.Controls.Add(pnlDrawArea);
            splitContainer3.Panel2.Resize += splitContainer3_Panel2_Resize;
            splitContainer3.Size = new Size(605, 515);
            splitContainer3.SplitterDistance = 215;
            splitContainer3.TabIndex = 22;
            // 
            // splitContainer1
            // 
            splitContainer1.BorderStyle = BorderStyle.FixedSingle;
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.BackColor = Color.White;
            splitContainer1.Panel1.Controls.Add(tvFields);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(pgField);
            splitContainer1.Size = new Size(215, 515);
            splitContainer1.SplitterDistance = 129;
            splitContainer1.TabIndex = 21;
            // 
            // tvFields
            // 
            tvFields.Dock = DockStyle.Fill;
            tvFields.HideSelection = false;
            tvFields.Location = new Point(0, 0);
            tvFields.Name = "tvFields";
            tvFields.Size = new Size(213, 127);
            tvFields.TabIndex = 19;
            tvFields.AfterSelect += tvFields_AfterSelect;
            // 
            // pgField
            // 
            pgField.BackColor = SystemColors.ControlLight;
            pgField.Dock = DockStyle.Fill;
            pgField.HelpBackColor = SystemColors.ControlLight;
            pgField.Location = new Point(0, 0);
            pgField.Name = "pgField";
            pgField.Size = new Size(213, 380);
            pgField.TabIndex = 22;
            pgField.SelectedGridItemChanged += pgField_SelectedGridItemChanged;
            pgField.SelectedObjectsChanged += pgField_SelectedObjectsChanged;
            pgField.Leave += pgField_Leave;
            pgField.PropertyValueChanged += pgField_PropertyValueChanged;
            // 
            // tsDraw
            // 
            tsDraw.BackColor = Color.Transparent;
            tsDraw.GripStyle = ToolStripGripStyle.Hidden;
            tsDraw.Items.AddRange(new ToolStripItem[] { toolStripLabel1, tbGridResolution, toolStripSeparator2, toolStripLabel2, tbGridSnapResolution, toolStripSeparator1, toolStripLabel3, tscbZoom, tsbInsertImage, tsbPreview });
            tsDraw.LayoutStyle = ToolStripLayoutStyle.Flow;
            tsDraw.Location = new Point(0, 0);
            tsDraw.Name = "tsDraw";
            tsDraw.RenderMode = ToolStripRenderMode.System;
            tsDraw.Size = new Size(386, 36);
            tsDraw.TabIndex = 19;
            tsDraw.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Padding = new Padding(0, 6, 0, 0);
            toolStripLabel1.Size = new Size(66, 19);
            toolStripLabel1.Text = "Grid Spacing";
            // 
            // tbGridResolution
            // 
            tbGridResolution.Name = "tbGridResolution";
            tbGridResolution.Size = new Size(30, 21);
            tbGridResolution.Leave += tbGridResolution_Leave;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 23);
            // 
            // toolStripLabel2
            // 
            toolStripLabel2.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Padding = new Padding(0, 6, 0, 0);
            toolStripLabel2.Size = new Size(53, 19);
            toolStripLabel2.Text = "Grid Snap";
            // 
            // tbGridSnapResolution
            // 
            tbGridSnapResolution.Name = "tbGridSnapResolution";
            tbGridSnapResolution.Size = new Size(30, 21);
            tbGridSnapResolution.Leave += tbGridSnapResolution_Leave;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 23);
            // 
            // toolStripLabel3
            // 
            toolStripLabel3.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripLabel3.Name = "toolStripLabel3";
            toolStripLabel3.Padding = new Padding(0, 6, 0, 0);
            toolStripLabel3.Size = new Size(33, 19);
            toolStripLabel3.Text = "Zoom";
            // 
            // tscbZoom
            // 
            tscbZoom.AutoSize = false;
            tscbZoom.Items.AddRange(new object[] { "75%", "100%", "125%", "150%", "175%", "200%", "300%", "400%" });
            tscbZoom.Name = "tscbZoom";
            tscbZoom.Size = new Size(65, 21);
            tscbZoom.Text = "200%";
            tscbZoom.SelectedIndexChanged += tscbZoom_SelectedIndexChanged;
            tscbZoom.Click += tscbZoom_Click;
            // 
            // tsbInsertImage
            // 
            tsbInsertImage.Image = (Image)resources.GetObject("tsbInsertImage.Image");
            tsbInsertImage.ImageTransparentColor = Color.Magenta;
            tsbInsertImage.Name = "tsbInsertImage";
            tsbInsertImage.Size = new Size(73, 33);
            tsbInsertImage.Text = "Insert Image";
            tsbInsertImage.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbInsertImage.Visible = false;
            // 
            // tsbPreview
            // 
            tsbPreview.Image = (Image)resources.GetObject("tsbPreview.Image");
            tsbPreview.ImageTransparentColor = Color.Magenta;
            tsbPreview.Name = "tsbPreview";
            tsbPreview.Size = new Size(49, 33);
            tsbPreview.Text = "Preview";
            tsbPreview.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbPreview.Click += tsbPreview_Click;
            // 
            // pnlDrawArea
            // 
            pnlDrawArea.AutoScroll = true;
            pnlDrawArea.BackColor = Color.Gray;
            pnlDrawArea.BorderStyle = BorderStyle.FixedSingle;
            pnlDrawArea.Controls.Add(pnlLayout);
            pnlDrawArea.Location = new Point(0, 37);
            pnlDrawArea.Name = "pnlDrawArea";
            pnlDrawArea.Size = new Size(315, 349);
            pnlDrawArea.TabIndex = 0;
            pnlDrawArea.Paint += pnlDrawArea_Paint;
            pnlDrawArea.Resize += pnlDrawArea_Resize;
            // 
            // pnlLayout
            // 
            pnlLayout.Location = new Point(62, 88);
            pnlLayout.Name = "pnlLayout";
            pnlLayout.Size = new Size(200, 100);
            pnlLayout.TabIndex = 0;
            // 
            // tsFields
            // 
            tsFields.BackColor = Color.Transparent;
            tsFields.GripStyle = ToolStripGripStyle.Hidden;
            tsFields.LayoutStyle = ToolStripLayoutStyle.Flow;
            tsFields.Location = new Point(3, 16);
            tsFields.Name = "tsFields";
            tsFields.RenderMode = ToolStripRenderMode.System;
            tsFields.Size = new Size(605, 0);
            tsFields.TabIndex = 21;
            tsFields.Text = "toolStrip1";
            tsFields.ItemClicked += tsFields_ItemClicked;
            // 
            // grpTemplates
            // 
            grpTemplates.BackColor = Color.Transparent;
            grpTemplates.Controls.Add(splitTemplates);
            grpTemplates.Controls.Add(tsTemplates);
            grpTemplates.Dock = DockStyle.Fill;
            grpTemplates.Location = new Point(0, 0);
            grpTemplates.Name = "grpTemplates";
            grpTemplates.Size = new Size(237, 534);
            grpTemplates.TabIndex = 19;
            grpTemplates.TabStop = false;
            grpTemplates.Text = "Templates";
            grpTemplates.Resize += grpTemplates_Resize;
            // 
            // splitTemplates
            // 
            splitTemplates.Location = new Point(56, 187);
            splitTemplates.Name = "splitTemplates";
            splitTemplates.Orientation = Orientation.Horizontal;
            // 
            // splitTemplates.Panel1
            // 
            splitTemplates.Panel1.Controls.Add(tvTemplates);
            // 
            // splitTemplates.Panel2
            // 
            splitTemplates.Panel2.Controls.Add(pgTemplate);
            splitTemplates.Size = new Size(150, 341);
            splitTemplates.SplitterDistance = 170;
            splitTemplates.TabIndex = 20;
            // 
            // tvTemplates
            // 
            tvTemplates.BorderStyle = BorderStyle.None;
            tvTemplates.Dock = DockStyle.Fill;
            tvTemplates.FullRowSelect = true;
            tvTemplates.HideSelection = false;
            tvTemplates.Location = new Point(0, 0);
            tvTemplates.Name = "tvTemplates";
            tvTemplates.Size = new Size(150, 170);
            tvTemplates.TabIndex = 19;
            tvTemplates.AfterSelect += tvTemplates_AfterSelect;
            tvTemplates.NodeMouseClick += tvTemplates_NodeMouseClick;
            // 
            // pgTemplate
            // 
            pgTemplate.BackColor = SystemColors.ControlLight;
            pgTemplate.Dock = DockStyle.Fill;
            pgTemplate.HelpBackColor = SystemColors.ControlLight;
            pgTemplate.Location = new Point(0, 0);
            pgTemplate.Name = "pgTemplate";
            pgTemplate.Size = new Size(150, 167);
            pgTemplate.TabIndex = 0;
            pgTemplate.SelectedGridItemChanged += pgTemplate_SelectedGridItemChanged;
            // 
            // tsTemplates
            // 
            tsTemplates.BackColor = Color.Transparent;
            tsTemplates.GripStyle = ToolStripGripStyle.Hidden;
            tsTemplates.Items.AddRange(new ToolStripItem[] { tsbTemplatesAdd, tsbTemplatesRemove, tsbTemplatesUp, tsbTemplatesDown, tsbTemplatesPrint, toolStripSeparator3, tsbExport, tsbImport });
            tsTemplates.LayoutStyle = ToolStripLayoutStyle.Flow;
            tsTemplates.Location = new Point(3, 16);
            tsTemplates.Name = "tsTemplates";
            tsTemplates.RenderMode = ToolStripRenderMode.System;
            tsTemplates.Size = new Size(231, 69);
            tsTemplates.TabIndex = 18;
            tsTemplates.Text = "toolStrip1";
            tsTemplates.ItemClicked += tsTemplates_ItemClicked;
            // 
            // tsbTemplatesAdd
            // 
            tsbTemplatesAdd.BackColor = Color.Transparent;
            tsbTemplatesAdd.Font = new Font("Tahoma", 8.25F);
            tsbTemplatesAdd.Image = (Image)resources.GetObject("tsbTemplatesAdd.Image");
            tsbTemplatesAdd.ImageScaling = ToolStripItemImageScaling.None;
            tsbTemplatesAdd.ImageTransparentColor = Color.Magenta;
            tsbTemplatesAdd.Name = "tsbTemplatesAdd";
            tsbTemplatesAdd.Size = new Size(30, 33);
            tsbTemplatesAdd.Text = "Add";
            tsbTemplatesAdd.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // tsbTemplatesRemove
            // 
            tsbTemplatesRemove.BackColor = Color.Transparent;
            tsbTemplatesRemove.Font = new Font("Tahoma", 8.25F);
            tsbTemplatesRemove.Image = (Image)resources.GetObject("tsbTemplatesRemove.Image");
            tsbTemplatesRemove.ImageScaling = ToolStripItemImageScaling.None;
            tsbTemplatesRemove.ImageTransparentColor = Color.Magenta;
            tsbTemplatesRemove.Margin = new Padding(0);
            tsbTemplatesRemove.Name = "tsbTemplatesRemove";
            tsbTemplatesRemove.Size = new Size(50, 33);
            tsbTemplatesRemove.Text = "Remove";
            tsbTemplatesRemove.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // tsbTemplatesUp
            // 
            tsbTemplatesUp.BackColor = Color.Transparent;
            tsbTemplatesUp.Font = new Font("Tahoma", 8.25F);
            tsbTemplatesUp.Image = (Image)resources.GetObject("tsbTemplatesUp.Image");
            tsbTemplatesUp.ImageTransparentColor = Color.Magenta;
            tsbTemplatesUp.Margin = new Padding(0);
            tsbTemplatesUp.Name = "tsbTemplatesUp";
            tsbTemplatesUp.Size = new Size(24, 33);
            tsbTemplatesUp.Text = "Up";
            tsbTemplatesUp.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // tsbTemplatesDown
            // 
            tsbTemplatesDown.BackColor = Color.Transparent;
            tsbTemplatesDown.Font = new Font("Tahoma", 8.25F);
            tsbTemplatesDown.Image = (Image)resources.GetObject("tsbTemplatesDown.Image");
            tsbTemplatesDown.ImageTransparentColor = Color.Magenta;
            tsbTemplatesDown.Margin = new Padding(0);
            tsbTemplatesDown.Name = "tsbTemplatesDown";
            tsbTemplatesDown.Size = new Size(38, 33);
            tsbTemplatesDown.Text = "Down";
            tsbTemplatesDown.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // tsbTemplatesPrint
            // 
            tsbTemplatesPrint.BackColor = Color.Transparent;
            tsbTemplatesPrint.Font = new Font("Tahoma", 8.25F);
            tsbTemplatesPrint.Image = (Image)resources.GetObject("tsbTemplatesPrint.Image");
            tsbTemplatesPrint.ImageTransparentColor = Color.Magenta;
            tsbTemplatesPrint.Margin = new Padding(0);
            tsbTemplatesPrint.Name = "tsbTemplatesPrint";
            tsbTemplatesPrint.Size = new Size(33, 33);
            tsbTemplatesPrint.Text = "Print";
            tsbTemplatesPrint.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // splitContainer4
            // 
            splitContainer4.BackColor = Color.Transparent;
            splitContainer4.Dock = DockStyle.Fill;
            splitContainer4.Location = new Point(0, 0);
            splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            splitContainer4.Panel1.Controls.Add(grpTemplates);
            // 
            // splitContainer4.Panel2
            // 
            splitContainer4.Panel2.Controls.Add(grpFields);
            splitContainer4.Size = new Size(852, 534);
            splitContainer4.SplitterDistance = 237;
            splitContainer4.TabIndex = 21;
            // 
            // tsbExport
            // 
            tsbExport.BackColor = Color.Transparent;
            tsbExport.Font = new Font("Tahoma", 8.25F);
            tsbExport.Image = (Image)resources.GetObject("tsbExport.Image");
            tsbExport.ImageTransparentColor = Color.Magenta;
            tsbExport.Margin = new Padding(0);
            tsbExport.Name = "tsbExport";
            tsbExport.Size = new Size(43, 33);
            tsbExport.Text = "Export";
            tsbExport.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbExport.Click += tsbExport_Click;
            // 
            // tsbImport
            // 
            tsbImport.BackColor = Color.Transparent;
            tsbImport.Font = new Font("Tahoma", 8.25F);
            tsbImport.Image = (Image)resources.GetObject("tsbImport.Image");
            tsbImport.ImageTransparentColor = Color.Magenta;
            tsbImport.Margin = new Padding(0);
            tsbImport.Name = "tsbImport";
            tsbImport.Size = new Size(43, 33);
            tsbImport.Text = "Import";
            tsbImport.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbImport.Click += tsbImport_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 23);
            // 
            // ConfigureTemplateControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(236, 233, 216);
            Controls.Add(splitContainer4);
            Margin = new Padding(0);
            Name = "ConfigureTemplateControl";
            Size = new Size(852, 534);
            Load += ConfigureTemplateControl_Load;
            VisibleChanged += ConfigureTemplateControl_VisibleChanged;
            Leave += ConfigureTemplateControl_Leave;
            KeyDown += ConfigureTemplateControl_KeyDown;
            grpFields.ResumeLayout(false);
            grpFields.PerformLayout();
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            splitContainer3.Panel2.PerformLayout();
            splitContainer3.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            tsDraw.ResumeLayout(false);
            tsDraw.PerformLayout();
            pnlDrawArea.ResumeLayout(false);
            grpTemplates.ResumeLayout(false);
            grpTemplates.PerformLayout();
            splitTemplates.Panel1.ResumeLayout(false);
            splitTemplates.Panel2.ResumeLayout(false);
            splitTemplates.ResumeLayout(false);
            tsTemplates.ResumeLayout(false);
            tsTemplates.PerformLayout();
            splitContainer4.Panel1.ResumeLayout(false);
            splitContainer4.Panel2.ResumeLayout(false);
            splitContainer4.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Arrow keys nudge the lblField shown in pgField by one gridSnap step. Returning true
        /// consumes the key, so it does not also move the tree or grid selection. An mwField, or no
        /// field at all, lets the key through to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // will not work without a current template
            if (ObjectCollections.Template.currentTemplate == null)
                return false;

            if ((msg.Msg == 0x100)||(msg.Msg == 0x104))//WM_KEYDOWN, WM_SYSKEYDOWN
            { 
                switch (keyData)
                {
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Right:
                    case Keys.Down:
                    {
                        if (pgField.SelectedObject != null)
                        {
                            if (pgField.SelectedObject.GetType() == typeof(ObjectCollections.lblField))
                            {
                                lblField lf = (lblField)pgField.SelectedObject;
                                switch (keyData)
                                {
                                    case Keys.Left: lf.Left -= ObjectCollections.Template.currentTemplate.gridSnap; break;
                                    case Keys.Up: lf.Top -= ObjectCollections.Template.currentTemplate.gridSnap; break;
                                    case Keys.Right: lf.Left += ObjectCollections.Template.currentTemplate.gridSnap; break;
                                    case Keys.Down: lf.Top += ObjectCollections.Template.currentTemplate.gridSnap; break;
                                }
                                // The repaint margin is the snap step converted to screen pixels:
                                // gridSnap 5 at zoom 2.0 gives 10, rounded by Convert.ToInt32.
                                int gs = Convert.ToInt32(ObjectCollections.Template.currentTemplate.gridSnap * ObjectCollections.Template.zoom);
                                ObjectCollections.Template.currentTemplate.InvalidateField(lf, gs);
                                return true;
                            }
                        }
                        break;
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Saves every template when the screen closes; leaving the control does the same below.
        /// </summary>
        public override void CloseControl()
        {
            Template.SaveAll();
	    }

        private void ConfigureTemplateControl_Leave(object sender, EventArgs e)
        {
            Template.SaveAll();
        }

        /// <summary>
        /// Only template nodes make a template current. Root and group nodes leave currentTemplate
        /// as it was, so buttons such as Print and Page still act on the last template selected.
        /// </summary>
        private void tvTemplates_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                string s = e.Node.Tag.ToString();
                switch(s)
                {
                    case TREE_TAG_ROOT:
                        break;
                    case TREE_TAG_GROUP:
                        break;
                    case TREE_TAG_TEMPLATE:
                    {
                        SetCurrent(e.Node);
                        break;
                    }
                }
            }
        }

        private void ConfigureTemplateControl_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void ConfigureTemplateControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows the selected field in pgField, cast according to the template's DeviceType as in
        /// GetTemplate. A category node, or no current selection in the template tree, clears the
        /// grid.
        /// </summary>
        private void tvFields_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ObjectCollections.Template t = GetTemplate();
            ObjectCollections.field f = GetField();
           
            if ((f != null) && (t != null))
            {
                switch (t.DeviceType)
                {
                    case "CassetteMicrowriter":
                    case "SlideOnDemandLaserwriter":
                    case "SlideMicrowriter":
                        {
                            pgField.SelectedObject = (mwField)f;
                            break;
                        }
                    case "PrintMate":
                    case "WindowsPrinter":
                    case "SlideLaserwriter":
                    case "SlideMate":
                        {
                            pgField.SelectedObject = (lblField)f;
                            break;
                        }
                }
            }
            else
                pgField.SelectedObject = null;
        }

        /// <summary>
        /// Keeps the draw area directly below the drawing toolbar while that toolbar is visible,
        /// across the full panel width. The height is the split container's height minus the
        /// toolbar height.
        /// </summary>
        private void splitContainer3_Panel2_Resize(object sender, EventArgs e)
        {
            pnlDrawArea.Left = 0;
            if (tsDraw.Visible)
                pnlDrawArea.Top = tsDraw.Bottom;
            else
                pnlDrawArea.Top = 0;
            pnlDrawArea.Width = splitContainer3.Panel2.Width;
            pnlDrawArea.Height = splitContainer3.Height - tsDraw.Height;
        }

        /// <summary>
        /// Items look like "200%": the last character is cut off, "200" is parsed and divided by
        /// 100, and 2.0 is stored in Template.zoom. The panel is then resized if a template is
        /// current.
        /// </summary>
        private void tscbZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            ToolStripComboBox zcb = (ToolStripComboBox)sender;
            if (zcb.SelectedIndex > -1)
            {
                string x = zcb.SelectedItem.ToString();
                x = x.Substring(0, x.Length-1);
                ObjectCollections.Template.zoom = float.Parse(x);
                ObjectCollections.Template.zoom /= 100;
                if (ObjectCollections.Template.currentTemplate != null)
                {
                    SetViewPanelSize();
                }
            }
        }


        private void tbGridResolution_Leave(object sender, EventArgs e)
        {
            if (ObjectCollections.Template.currentTemplate == null)
                return;
            try
            {
                // Only whole numbers are taken; 0 or a negative value becomes 1, and the box is
                // set to "1". A non-number is ignored by the empty catch, and the template keeps
                // its spacing. Redraw runs only when the value actually changes.
                int i = int.Parse(tbGridResolution.Text);
                if (i <= 0)
                {
                    i = 1;
                    tbGridResolution.Text = "1";

                }
                if (ObjectCollections.Template.currentTemplate.gridSpacing != i)
                {
                    ObjectCollections.Template.currentTemplate.gridSpacing = i;
                    Redraw();
                }
            }

            catch { }
        }

        private void tbGridSnapResolution_Leave(object sender, EventArgs e)
        {
            if (ObjectCollections.Template.currentTemplate == null)
                return;
            try
            {
                // The template value is set before it is checked, so 0 or a negative value is
                // stored briefly and then forced to 1. There is no redraw, because the snap is
                // read only when arrow keys move a field in ProcessCmdKey.
                ObjectCollections.Template.currentTemplate.gridSnap = int.Parse(tbGridSnapResolution.Text);
                if (ObjectCollections.Template.currentTemplate.gridSnap <= 0)
                {
                    ObjectCollections.Template.currentTemplate.gridSnap = 1;
                    tbGridSnapResolution.Text = "1";
                }
            }
            catch { }
        }
        private void tscbZoom_Click(object sender, EventArgs e)
        {

        }

        private void ConfigureTemplateControl_KeyDown(object sender, KeyEventArgs e)
        {
            MessageBox.Show("here");
        }

        /// <summary>
        /// Pins the layout panel to the top-left corner of the scrollable draw area after each
        /// resize.
        /// </summary>
        private void pnlDrawArea_Resize(object sender, EventArgs e)
        {
            pnlDrawArea.Left = 0;
            if (tsDraw.Visible)
                pnlDrawArea.Top = tsDraw.Bottom;
            else
                pnlDrawArea.Top = 0;
            pnlLayout.Left = 0;
            pnlLayout.Top = 0;
        }

        private void tsbPreview_Click(object sender, EventArgs e)
        {
            // Preview opens only when a template is current.
            if (ObjectCollections.Template.currentTemplate != null)
            {
                Preview p = new Preview();
                p.ShowDialog();
            }
        }

        private void pgField_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (e.OldSelection != null)
            {
                // Leaving the Barcode row rebuilds the list, because IsBarcode decides whether a
                // field sits under Barcode or under Normal or Auto.
                if (e.OldSelection.Label == "Barcode")
                {
                    UpdateFieldList();
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Leaving the field grid rebuilds the list and redraws, so the tree and the drawing
        /// reflect whatever was changed in the grid.
        /// </summary>
        private void pgField_Leave(object sender, EventArgs e)
        {
            UpdateFieldList();
            Redraw();
        }

        private void tsbGridSpace_Click(object sender, EventArgs e)
        {

        }

        private void tsbGridSnap_Click(object sender, EventArgs e)
        {

        }
        private void pgField_SelectedObjectsChanged(object sender, EventArgs e)
        {
            if (ObjectCollections.Template.currentTemplate == null)
                return;
            // Keeps the tree selection in step with the grid. The node is found by field name, so
            // with several same-named nodes the first one wins, and the tree takes focus. A null
            // object clears the tree selection.
            field f = (field)pgField.SelectedObject;
            if (f != null)
            {
                TreeNode[] tns = tvFields.Nodes.Find(f.Name, true);
                if (tns.Length > 0)
                {
                    tvFields.SelectedNode = tns[0];
                    tvFields.Focus();
                }
            }
            else
                tvFields.SelectedNode = null;
            Redraw();
        }

        private void pgTemplate_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (e.OldSelection != null)
            {
                // Leaving the template grid's Barcode row repaints the template view.
                if (e.OldSelection.Label == "Barcode")
                    Redraw();
            }

        }


        private void tsbExport_Click(object sender, EventArgs e)
        {
            if (ObjectCollections.Template.currentTemplate == null)
                return;
            // An OpenFileDialog with CheckFileExists off acts as the save prompt. It defaults to
            // the template's name and adds .xml when no extension is typed. WriteAllText
            // overwrites an existing file, and any write error is shown in a message box instead
            // of being thrown.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.Title = "Enter filename to export current template to...";
            openFileDialog1.DefaultExt = "xml";
            openFileDialog1.AddExtension = true;
            openFileDialog1.CheckFileExists = false;
            openFileDialog1.Filter = "Template files (*.xml)|*.xml|All files (*.*)|*.*";
            openFileDialog1.FileName = ObjectCollections.Template.currentTemplate.Name;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    System.IO.File.WriteAllText(openFileDialog1.FileName, ObjectCollections.Template.currentTemplate.ToXMLString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void tsbImport_Click(object sender, EventArgs e)
        {
            // Reads a template XML file, asks for a name, builds a template of the matching class
            // and adds it to the list and tree. Any read or parse error lands in the catch and is
            // shown; an empty file does nothing.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.Title = "Select filename of template to import...";
            openFileDialog1.DefaultExt = "xml";
            openFileDialog1.AddExtension = false;
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.Filter = "Template files (*.xml)|*.xml|All files (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string xmlString = System.IO.File.ReadAllText(openFileDialog1.FileName);
                    if (xmlString != "")
                    {
                        //use the imported file name as template name default
                        int i = openFileDialog1.FileName.LastIndexOf("\\");
                        // The default name is the text after the last backslash with its last four
                        // characters cut, so labels\Blue.xml gives Blue. A file name shorter than
                        // four characters throws and ends in the catch below.
                        string name = openFileDialog1.FileName.Substring(i+1);
                        name = name.Substring(0, name.Length - 4);

                        getString gstr = new getString();
                        
                        gstr.txtString.Text = name;
                        gstr.Text = "Enter imported template name...";
                        if (gstr.ShowDialog() == DialogResult.OK)
                        {
                            name = gstr.txtString.Text;

                            // The uniqueness check runs on the name as edited in the prompt, not
                            // on the file name.
                            if (ObjectCollections.Template.list.NameExists(name))
                            {
                                MessageBox.Show("Template: " + name + " already exists!");
                                return;
                            }

                            // Imports are read first into an lblTemplate, then rebuilt as the
                            // class matching the XML's DeviceType. The node
                            // is added at the tree root, not under a group node.
                            ObjectCollections.Template t = new lblTemplate();

                            t.FromXMLString(xmlString);
                            ObjectCollections.Template typed = ObjectCollections.Template.CreateTemplate(t.DeviceType);
                            if (typed != null)
                            {
                                typed.FromXMLString(xmlString);
                                t = typed;
                            }

                            TreeNode tn = new TreeNode(name);
                            tn.Tag = (object)TREE_TAG_TEMPLATE;
                            tvTemplates.Nodes.Add(tn);
                            ObjectCollections.Template.list.Add(t);
                            t.id = ObjectCollections.Template.list.GetNextID();
                            t.Name = name;
                            // The group comes from the imported XML. groupOrder ends up one below
                            // what GetNextGroupOrder returns once t is in the list, matching
                            // AddNewTemplate.
                            t.groupOrder = ObjectCollections.Template.GetNextGroupOrder(t.group);
                            t.groupOrder--;
                            t.Save();
                            tvTemplates.SelectedNode = tn;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from reading the file or parsing the XML are shown here, and the list
                    // and tree are left as they were before the failing step.
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
