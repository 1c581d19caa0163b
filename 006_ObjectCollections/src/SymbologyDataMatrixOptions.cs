/*
 * A fixed-size dialog for DataMatrix options that can list the library's encoding mode names and a
 * chosen set of preferred-format names as string arrays. Closing via OK reports DialogResult.OK to
 * a ShowDialog caller, while Cancel relies on the Cancel button's own DialogResult.
 */
using System;
using System.Windows.Forms;
using IDAutomation.Windows.Forms.DataMatrixBarcode;

namespace ObjectCollections
{
    public partial class SymbologyDataMatrixOptions : Form
    {
        public SymbologyDataMatrixOptions(ref Barcode _barcode)
        {
            InitializeComponent();
        }


        /// <summary>
        /// Enum.GetNames yields every EncodingModes member name, so this list follows the library's
        /// enum with no edits here.
        /// </summary>
        public string[] GetEncodings()
        {
            string[] me;
            me = Enum.GetNames(typeof(IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.EncodingModes ));
            return me;
        }

        public string[] GetFormats()
        {
            string[] me;
            int i;

            // The array size must match the twelve assignments below: one more assignment throws
            // IndexOutOfRangeException, and one fewer leaves a null entry.
            me = new string[12];
            i = 0;
            // i is post-incremented, so entries fill slots 0 through 11 in this order, with Auto
            // first.
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.Auto.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.C40.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.Square.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.Rectangular.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.AutoRect.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.SquareRect.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.Rect8x18.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.Rect8x32.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.Rect12x26.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.Rect12x36.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.Rect16x36.ToString();
            me[i++] = IDAutomation.Windows.Forms.DataMatrixBarcode.DataMatrixBarcode.PreferredFormats.Rect16x48.ToString();
            return me;
        }

        private void SymbologyDataMatrixOptions_Load ( object sender, EventArgs e )
        {
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets a ShowDialog caller see OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // A ShowDialog caller receives Cancel because the designer sets that DialogResult on
            // this button.
            this.Close();
        }
    }
}
