/*
 * A modal dialog edits a Barcode object in place. The constructor loads the barcode's data into
 * the text box and selects its type, and that selection puts the matching options object into the
 * property grid. OK writes the data and type back and, when the barcode belongs to a lblField,
 * resizes that label to the rendered barcode image. UIEditBarcode opens the dialog from a
 * PropertyGrid and saves the current template when the dialog closes with OK. The dialog and its
 * caller share one Barcode instance, so no copy step is needed to see the edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using System.Net.Sockets;

using System.IO.Ports;
using Common;

namespace ObjectCollections
{
    public partial class EditBarcode : Form
    {
        /// <summary>
        /// Shared with the caller; every handler below reads and writes this same instance.
        /// </summary>
        public Barcode barcode = null;
        public EditBarcode(ref Barcode _barcode)
        {
            InitializeComponent();
            // Must be assigned before cbType.SelectedItem is set below, because that selection
            // raises SelectedIndexChanged, whose handler reads barcode.bf.
            barcode = _barcode;

            txtData.Text = Item.ConvertIDToNames(barcode.Data);

            cbType.Items.Clear();

            cbType.Items.Add("DataMatrix");
            cbType.Items.Add("Code128");
            cbType.Items.Add("Code39");
            cbType.Items.Add("Interleaved2of5");
            cbType.Items.Add("Codabar");
            cbType.Items.Add("PDF417");
            // If barcode.Type is not one of the six names, SelectedIndex stays -1 and the first
            // entry, DataMatrix, is chosen, which raises the change handler again.
            cbType.SelectedItem = barcode.Type;
            if (cbType.SelectedIndex == -1)
                cbType.SelectedIndex = 0;
        }

        private void EditBarcode_Load(object sender, EventArgs e)
        {

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no type selected, the dialog stays open after the prompt.
            if (cbType.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a type!");
                return;
            }
            else
                if (txtData.Text == "")
                {
                    // An empty data box clears barcode.Data and returns at once: the type is not
                    // written, no label is resized and DialogResult is not set, so the dialog
                    // stays open.
                    barcode.Data = "";
                    return;
                }

            // The stored data is the text after Item.ConvertNamesToID; the text may hold {name}
            // tokens appended by btnAdd_Click.
            barcode.Data = Item.ConvertNamesToID(txtData.Text);
            barcode.Type = cbType.SelectedItem.ToString();

            // Each branch resizes the parent label to the barcode image. The Code128, Code39,
            // Interleaved2of5, Codabar and PDF417 branches are identical, while DataMatrix also
            // needs a current template and a device-dependent scale.
            if (barcode.Type == "Code128")
            {
                // The exact type comparison rejects subclasses of lblField; for any other parent
                // the label sizes are left as they are.
                if (barcode.parentField != null && barcode.parentField.GetType() == typeof(lblField))
                {
                    lblField l = (lblField)barcode.parentField;
                    // The label's own text is rendered, or its Name when the text is empty;
                    // barcode.Data is not used for sizing.
                    string barText = l.Text;
                    if (barText == "")
                        barText = l.Name;

                    Image image = barcode.GetBarcodeProfessionalImage(barText, 0);
                    if (image != null)
                    {
                        // InvalidateField is called once with the old size and once after the
                        // resize, so it receives the label in both states.
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                        l.Width = image.Width;
                        l.Height = image.Height;
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                    }
                }
            }
            else if (barcode.Type == "Code39")
            {
                if (barcode.parentField != null && barcode.parentField.GetType() == typeof(lblField))
                {
                    lblField l = (lblField)barcode.parentField;
                    string barText = l.Text;
                    if (barText == "")
                        barText = l.Name;

                    Image image = barcode.GetBarcodeProfessionalImage(barText, 0);
                    if (image != null)
                    {
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                        l.Width = image.Width;
                        l.Height = image.Height;
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                    }
                }
            }
            else if (barcode.Type == "Interleaved2of5")
            {
                if (barcode.parentField != null && barcode.parentField.GetType() == typeof(lblField))
                {
                    lblField l = (lblField)barcode.parentField;
                    string barText = l.Text;
                    if (barText == "")
                        barText = l.Name;

                    Image image = barcode.GetBarcodeProfessionalImage(barText, 0);
                    if (image != null)
                    {
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                        l.Width = image.Width;
                        l.Height = image.Height;
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                    }
                }
            }
            else if (barcode.Type == "Codabar")
            {
                if (barcode.parentField != null && barcode.parentField.GetType() == typeof(lblField))
                {
                    lblField l = (lblField)barcode.parentField;
                    string barText = l.Text;
                    if (barText == "")
                        barText = l.Name;

                    Image image = barcode.GetBarcodeProfessionalImage(barText, 0);
                    if (image != null)
                    {
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                        l.Width = image.Width;
                        l.Height = image.Height;
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                    }
                }
            }
            else if (barcode.Type == "PDF417")
            {
                if (barcode.parentField != null && barcode.parentField.GetType() == typeof(lblField))
                {
                    lblField l = (lblField)barcode.parentField;
                    string barText = l.Text;
                    if (barText == "")
                        barText = l.Name;

                    Image image = barcode.GetBarcodeProfessionalImage(barText, 0);
                    if (image != null)
                    {
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                        l.Width = image.Width;
                        l.Height = image.Height;
                        Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                    }
                }
            }
            else if (barcode.Type == "DataMatrix")
            {
                if (barcode.parentField != null && barcode.parentField.GetType() == typeof(lblField))
                {
                    lblField l = (lblField)barcode.parentField;
                    string barText = l.Text;
                    if (barText == "")
                        barText = l.Name;

                    // The DataMatrix branch needs a current template, because the scale comes from
                    // that template's DeviceType.
                    if (Template.currentTemplate != null)
                    {
                        // PrintMate gives 180 and SlideMate gives 300; any other device keeps -1,
                        // which is passed to GetImage unchanged.
                        int scale = -1;
                        switch (Template.currentTemplate.DeviceType)
                        {
                            case "PrintMate":
                                scale = 180;
                                break;
                            case "SlideMate":
                                scale = 300;
                                break;
                            default:
                                break;
                        }
                        
                        
                        Image image = barcode.GetImage( barText, scale);
                        if (image != null)
                        {
                            Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                            l.Width = image.Width;
                            l.Height = image.Height;
                            Template.currentTemplate.InvalidateField((lblField)barcode.parentField, 10);
                        }
                    }
                }
            }
            
            // Reached only when the data is non-empty. Closing with OK is what makes UIEditBarcode
            // save the template.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Keeps barcode.bf in step with the chosen type. An options object of another class is
        /// replaced by a new one with default settings, and one of the right class is kept with its
        /// settings; the grid then shows it. barcode.bf must not be null here. The replacement
        /// happens at once, so it remains even if the dialog is later cancelled.
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbType.SelectedIndex == -1)
                return;
            switch (cbType.SelectedItem.ToString())
            {
                case "DataMatrix":
                    if (barcode.bf.GetType() != typeof(BarcodeDatamatrix))
                        barcode.bf = new BarcodeDatamatrix();
                    pgOptions.SelectedObject = barcode.bf;
                    break;
                case "Code128":
                    if (barcode.bf.GetType() != typeof(BarcodeCode128))
                        barcode.bf = new BarcodeCode128();
                    pgOptions.SelectedObject = barcode.bf;
                    break;
                case "Code39":
                    if (barcode.bf.GetType() != typeof(BarcodeCode39))
                        barcode.bf = new BarcodeCode39();
                    pgOptions.SelectedObject = barcode.bf;
                    break;
                case "Interleaved2of5":
                    if (barcode.bf.GetType() != typeof(BarcodeInterleaved20f5))
                        barcode.bf = new BarcodeInterleaved20f5();
                    pgOptions.SelectedObject = barcode.bf;
                    break;
                case "Codabar":
                    if (barcode.bf.GetType() != typeof(BarcodeCodabar))
                        barcode.bf = new BarcodeCodabar();
                    pgOptions.SelectedObject = barcode.bf;
                    break;
                case "PDF417":
                    if (barcode.bf.GetType() != typeof(BarcodePDF417))
                        barcode.bf = new BarcodePDF417();
                    pgOptions.SelectedObject = barcode.bf;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Lists the names of all fields in the current template and appends the picked name in
        /// braces; for example, picking Weight turns "A" into "A{Weight}". Without a current
        /// template, nothing happens.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            SelectFromList sfl = new SelectFromList();
            if (Template.currentTemplate != null)
            {
                System.Collections.ArrayList fields = new System.Collections.ArrayList();
                foreach (field f in Template.currentTemplate.fields)
                {

                    fields.Add(f.Name);
                }
                sfl.SetData(fields);
                sfl.SetTitle("Select data field:");
                if (sfl.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtData.Text = txtData.Text + "{" + sfl.GetVal() + "}";
                }
            }
        }

        /// <summary>
        /// btnCancel also carries DialogResult.Cancel, so ShowDialog returns Cancel and
        /// UIEditBarcode skips the save.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {

        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtData.Text = "";
        }
    }
    /// <summary>
    /// Lets a PropertyGrid edit a Barcode property through the modal EditBarcode dialog.
    /// </summary>
    class UIEditBarcode : System.Drawing.Design.UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// The Barcode is edited in place and the same object is returned, so the grid keeps its
        /// reference. The template is saved only on OK. With no current template, no dialog is
        /// shown and the value is returned untouched.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Barcode b = (Barcode)value;
            if (Template.currentTemplate != null)
            {
                EditBarcode ec1 = new EditBarcode(ref b);
                if (ec1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Template.currentTemplate.Save();
                }
            }
            return value;
        }
    }
}
