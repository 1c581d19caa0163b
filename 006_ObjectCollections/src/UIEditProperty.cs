/*
 * Provides a modal property-grid editor for short values that opens an EditProperty dialog, but
 * refuses hopper offset items that the current cassette configuration does not allow. The static
 * itemName and itemDisplayName choose which item is edited, so they must be set before the grid
 * calls EditValue. The cassette configuration is read from PrintMate.properties under
 * CassettePositionAddress each time a value is edited.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObjectCollections
{
    public class UIEditProperty : UITypeEditor
    {
        /// <summary>
        /// Shared by every instance. EditValue uses it both for the validity check and for the
        /// dialog. An empty or unlisted name counts as valid.
        /// </summary>
        public static string itemName = "";
        public static string itemDisplayName = "";

        private const byte CassettePositionAddress = 86;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            bool isValid = false;
            EditProperty frmEditProp;
            string sMsg;

            switch (itemName)
            {
                case "Hopper1Offset":
                case "Hopper2Offset":
                case "Hopper3Offset":
                case "Hopper4Offset":
                case "Hopper5Offset":
                case "Hopper6Offset":
                case "Hopper7Offset":
                case "Hopper8Offset":
                case "Hopper9Offset":
                case "Hopper10Offset":
                case "Hopper11Offset":
                case "Hopper12Offset":
                    // The stored value is compared as text: "2" allows hoppers 1 to 2, "6" allows
                    // hoppers 1 to 6, "12" allows all twelve. Any other value leaves isValid false
                    // for every hopper offset.
                    switch (PrintMate.properties.GetVal(CassettePositionAddress.ToString()))
                    {
                        case "2":
                            switch (itemName)
                            {
                                case "Hopper1Offset":
                                case "Hopper2Offset":
                                    isValid = true;
                                    break;
                            }
                            break;
                        case "6":
                            switch (itemName)
                            {
                                case "Hopper1Offset":
                                case "Hopper2Offset":
                                case "Hopper3Offset":
                                case "Hopper4Offset":
                                case "Hopper5Offset":
                                case "Hopper6Offset":
                                    isValid = true;
                                    break;
                            }
                            break;
                        case "12":
                            isValid = true;
                            break;
                    }
                    
                    break;
                default:
                    isValid = true;
                    break;
            }
            
            if (isValid)
            {
                // The value must be a boxed short, or this cast throws. The incoming value is
                // returned unchanged when the dialog is cancelled or the hopper is refused.
                frmEditProp = new EditProperty(itemName, (short)value, itemDisplayName);
                if (frmEditProp.ShowDialog() == DialogResult.OK)
                {
                    value = frmEditProp.value;
                }
            }
            else
            {
                sMsg = "Hopper not valid in this configuration!";
                MessageBox.Show(sMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return value;
        }
    }
}
